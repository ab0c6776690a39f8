using UnityEngine;
using Battle;

//バトルシーンで使用する影響処理用オブジェクトマネージャー
public class BattleStageInfluenceManager : Battle.StageInfluenceManager {
}
