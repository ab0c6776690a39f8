using UnityEngine;
using Battle;
using Debug = UnityEngine.Debug;

//バトルシーンで使用する影響処理用オブジェクトマネージャー
public class BattleStageInfluenceManager : Battle.StageInfluenceManager {
}
