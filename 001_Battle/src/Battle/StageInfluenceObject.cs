/*
 * Models a stage object whose rules are looked up by a parameter label in the
 * g_db.StageInfluenceParam table. The label and grid coordinates are fixed at creation, while the
 * alive flag, pass count and effect visibility change during battle. The static FixDataBase
 * helpers answer rule questions from the label and their arguments alone: entering, passing,
 * penetrating, tolerance, whether a pass notice applies, and whether the object dies. The instance
 * methods forward to these helpers with the stored FixData. PassedNotice ties them together: a
 * matching notice on a live object raises passedCount, then a chance roll on the per-count alive
 * table may call Dead(), and each state change re-runs DisplayEffectByData so the effect follows
 * the flags.
 */
using System;
using UnityEngine;
using LitJson;
using Random = System.Random;
using Module = System.Reflection.Module;


namespace Battle{
    [Serializable]
    public class StageInfluenceObject{
        [Serializable] //ステータスに表示する内容
        public struct ObjectData{
            public FixData fixData;
            public UniqueData uniqueData;
            /// <summary>
            /// passedCount defaults to 0 for new objects; ConvertJsonData passes the saved count
            /// instead.
            /// </summary>
            public ObjectData(int stageInfluenceParamLabel, int x, int y, int passedCount = 0){ //生成時に固定される値
                fixData = FixData.InitializeData(stageInfluenceParamLabel);
                uniqueData = new UniqueData(x, y, passedCount);
            }
            /// <summary>
            /// Checks the stored coordinates against the label's creatable range, with no side
            /// effects.
            /// </summary>
            public bool IsCreateOnGridRange(){ return FixDataBase.IsCreateOnGridRange(fixData, uniqueData.gridMapX, uniqueData.gridMapY); }
        }
        
        [Serializable] //生成後に固定できない値
        public struct UniqueData{
            /// <summary>
            /// New data starts with alive false and isDisplayEffect true, so no effect is played
            /// until Alive() is called.
            /// </summary>
            public UniqueData(int x, int y, int passedCount = 0){
                gridMapX = x; gridMapY = y;
                this.passedCount = passedCount;
                isDisplayEffect = true;
                alive = false;
            }
            public int gridMapX, gridMapY;
            public bool alive;
            public int passedCount;
            public bool isDisplayEffect;

            /// <summary>
            /// Maps gridMapX to X and gridMapY to Z with Y fixed at 0; for example (3, 5) gives (3,
            /// 0, 5).
            /// </summary>
            public UnityEngine.Vector3 GetGridPos(){ return new UnityEngine.Vector3(gridMapX, 0, gridMapY); }
        }
        
        [Serializable] //生成時に固定される値
        public struct FixData{
            /// <summary>
            /// Only the label is set; every other rule is read from the database by this label when
            /// it is needed.
            /// </summary>
            public static FixData InitializeData(int stageInfluenceParamLabel){
                return new FixData{ stageInfluenceParamLabel = stageInfluenceParamLabel };
            }

            public int stageInfluenceParamLabel; //影響を与えるオブジェクトのパラメータ用ラベル
            
        }
        
        /// <summary>
        /// Key names written by ExportJsonData and read back by ConvertJsonData; both sides must
        /// use the same string, or saved data no longer loads.
        /// </summary>
        private struct JSON_KEY { //セーブで使用
            public const string INFLUENCE_PARAM_LABEL = "StageInfluenceParamLabel";
            public const string GRIDMAP_X = "GridMapX";
            public const string GRIDMAP_Y = "GridMapY";
            public const string PASSED_COUNT = "PassedCount";
        }
        
        /// <summary>
        /// DisplayEffectON checks TBeffect.IsValid on this handle to avoid starting a second effect
        /// for the same object.
        /// </summary>
        private TBeffect.Handle effectPlayHandle; //エフェクトハンドル(再生・停止に使用)

        
        [SerializeField] public ObjectData _objectData;
        public static class FixDataBase { //外部からデータを参照する場合に使用
            public enum CanDoType{ //FIXDataで行動できるか判定する際に使用
                Enter,
                Pass,
                Penetrate,
            };

            public enum TeamTypeInPassed{ //FIXDataで影響を与えるチームを指定
                ALL,
                Player,Enemy
            };
            public enum PassedTypeInPassed{ //FIXDataで影響を与えるタイミングを指定
                TurnStartPhase,
                ConfirmStatePhase1,
            };

            /// <summary>
            /// Values are tied to TeamTypeInPassed so that casting to int compares directly with
            /// the database field; ALL is left out, so a notice always names one side.
            /// </summary>
            public enum TeamTypeInPassedNotice{ //パスを通知する際使用、所属陣営を記録する
                Player = TeamTypeInPassed.Player,
                Enemy = TeamTypeInPassed.Enemy,
            };
            /// <summary>
            /// Shares its numeric values with PassedTypeInPassed for the same direct int comparison
            /// in IsPassed.
            /// </summary>
            public enum PassedTypeInPassedNotice{ //パスを通知する際使用、処理が行われたタイミングを記録する
                TurnStartPhase = PassedTypeInPassed.TurnStartPhase,
                ConfirmStatePhase1 = PassedTypeInPassed.ConfirmStatePhase1,
            };

            public static int GetEffectLabel(FixData fixData)
            { //FIXDataからエフェクトラベルを取得する
                return g_db.StageInfluenceParam.get_effectLabel(fixData.stageInfluenceParamLabel);
            }
            public static bool IsCreateOnGridRange(FixData fixData, int x, int y){ //所定の座標で生成可能か判定する
                // The table stores the range as a single int, which AbsoluteGridRange turns into
                // the set of allowed cells.
                int value = g_db.StageInfluenceParam.get_gridRangeCanCcreate(fixData.stageInfluenceParamLabel);
                Common.AbsoluteGridRange absoluteGridRange = new Common.AbsoluteGridRange(value);

                return  absoluteGridRange.IsActive(x, y);
            }
            public static bool IsHaveTolerance(FixData fixData, ObjectBase objectBase){ //特性耐性を持っているか判定する
                // Walks every feature slot of the label's tolerance array and skips slots holding
                // UnKnown; the rest index the object's featureTable, and the first nonzero entry
                // returns true, so one shared feature is enough.
                for (int i = 0; i < (int)ObjectBase.FeatureType.Max; i++){
                    int key_value = g_db.StageInfluenceParam.get_toleranceAry(fixData.stageInfluenceParamLabel, i);
                    if (key_value != FeatureTypeSet.FeatureKeyValue.UnKnown){ //FeatureType
                        int object_keyvalue =  objectBase.featureTable[key_value];
                        if (object_keyvalue != 0){
                            return true; //耐性を持っている
                        }
                    }
                }
                return false; //持っていない(判定外)
            }
            
            public static bool IsCanEnter(FixData fixData, ObjectBase objectBase){ //オブジェクトが侵入可能か判定する
                int index = (int)CanDoType.Enter;
                // Unconditional permission is tested first. The tolerance branch runs only when it
                // is zero, and it also needs the tolerance-only permission. Example: canDo 0, the
                // object holds a listed feature, canDoByToleranc 1 gives true.
                if (g_db.StageInfluenceParam.get_canDo(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //侵入可能(耐性持ち関係なく)
                }
                else if (IsHaveTolerance(fixData, objectBase)
                    && g_db.StageInfluenceParam.get_canDoByToleranc(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //侵入可能(かつオブジェクトに耐性あり)
                }
                
                return false; //侵入不可
            }
            
            public static bool IsCanPass(FixData fixData, ObjectBase objectBase){ //オブジェクトが通過可能か判定する
                // Same two-step rule as IsCanEnter, read from the Pass column.
                int index = (int)CanDoType.Pass;
                if (g_db.StageInfluenceParam.get_canDo(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //通過可能(耐性持ち関係なく)
                }
                else if (IsHaveTolerance(fixData, objectBase)
                         && g_db.StageInfluenceParam.get_canDoByToleranc(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //通過可能(かつオブジェクトに耐性あり)
                }
                
                return false; //通過不可
            }
            public static bool IsCanPenetrate(FixData fixData, ObjectBase objectBase, int targetFieldType){ //オブジェクトが貫通可能か判定する
                // Same two-step rule as IsCanEnter with the Penetrate column, plus a third case
                // below.
                int index = (int)CanDoType.Penetrate;
                if (g_db.StageInfluenceParam.get_canDo(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //貫通可能(耐性持ち関係なく)
                }
                else if (IsHaveTolerance(fixData, objectBase)
                         && g_db.StageInfluenceParam.get_canDoByToleranc(fixData.stageInfluenceParamLabel, index) != 0){
                    return true; //貫通可能(かつオブジェクトに耐性あり)
                }
                else if (targetFieldType == (int)global::FieldType.Object_StageInfluence){
                    // A target whose field type is itself a stage influence object is always
                    // penetrable, whatever the table or tolerance says.
                    return true;
                }
                
                return false; //貫通不可
            }
            
            public static bool IsPassed(FixData fixData, TeamTypeInPassedNotice teamType, PassedTypeInPassedNotice passedType){ //パスを通知する際使用、所属陣営やタイミングが合っていればパスする
                bool teamTypeFlag = false;
                // The team matches when the table names this exact side or names ALL.
                if ((int)teamType == g_db.StageInfluenceParam.get_teamTypeInPassed(fixData.stageInfluenceParamLabel)){
                    teamTypeFlag = true;
                }
                else if (g_db.StageInfluenceParam.get_teamTypeInPassed(fixData.stageInfluenceParamLabel) == (int)TeamTypeInPassed.ALL){
                    teamTypeFlag = true;
                }
                
                // Timing must also match exactly; a team match alone still returns false.
                if (teamTypeFlag && (int)passedType == g_db.StageInfluenceParam.get_passedTypeInPassed(fixData.stageInfluenceParamLabel)){
                    return true;
                }
                
                return false;
            }

            public static bool IsDeadIfPassedNotice(FixData fixData, int passedCount){ //パスされた回数から次死ぬかを判定する
                // The alive table is indexed by passedCount-1 and only indexes below 8 are read;
                // from a count of 9 upward percent stays 0, so the object is reported dead.
                int percent = 0; //0~100
                if (passedCount-1 < 8){
                    percent = g_db.StageInfluenceParam.get_aliveAry(fixData.stageInfluenceParamLabel, passedCount-1);
                }
                
                // 0 and 100 decide the result without drawing a random number.
                if (percent == 0){ //0パーセント
                    return true;
                }
                else if (percent == 100){ //100パーセント
                    return false;
                }
                
                // 0~100でランダムに取得
                int rnd = SystemInfomation.CalculateRandom(100, string.Empty);
                // percent is the survival chance: with percent 30, a draw of 10 survives, and a
                // draw of 30 or more dies.
                if (percent > rnd){ //抽選した値が生存確率を超えるなら生存する
                    return false;
                }
                
                return true;
            }
        }

        /// <summary>
        /// For data built by the ObjectData constructor alive is false, so this first refresh takes
        /// the stop branch and nothing plays until Alive().
        /// </summary>
        public StageInfluenceObject(ObjectData objectData){ //初期化と、インスタンス作成時の処理
            _objectData = objectData;
            Initialize();
        }
        public void Initialize(){
            // エフェクトインスタンスに登録
            DisplayEffectByData();
        }
        
        /// <summary>
        /// Alive and Dead only flip the flag and refresh the effect; passedCount is left untouched.
        /// </summary>
        public void Alive(){ //生存状態にする
            _objectData.uniqueData.alive = true;
            DisplayEffectByData();
        }
        public void Dead(){ //死亡状態にする
            _objectData.uniqueData.alive = false;
            DisplayEffectByData();
        }
        public bool IsAlive(){ //生存状態か
            return _objectData.uniqueData.alive;
        }
        
        /// <summary>
        /// Single refresh point, called after every change of alive state.
        /// </summary>
        public void DisplayEffectByData(){ //演出を表示するか
            if (_objectData.uniqueData.isDisplayEffect){
                DisplayEffectON();
            }
            else{
                DisplayEffectOFF();
            }
        }
        
        private void DisplayEffectON(){ //生存状態ならエフェクトを表示
            _objectData.uniqueData.isDisplayEffect = true;

            if (_objectData.uniqueData.alive){ //生存状態
                // Returning here keeps a live object that is refreshed again from stacking a
                // second effect.
                if (TBeffect.IsValid(effectPlayHandle)){ //既にエフェクトを表示しているなら
                    return; //一旦何もしない
                }
                
                int effectLabel = FixDataBase.GetEffectLabel(_objectData.fixData);
                // Played at GetWorldPos(), so the grid manager instance must exist whenever a live
                // object refreshes with display on.
                effectPlayHandle = TBeffect.Play(effectLabel, GetWorldPos(), Quaternion.identity, -1f, null); //エフェクトを再生
            }
            else{ //死亡状態
                TBeffect.ClearStop(effectPlayHandle); //エフェクトを停止
            }
        }
        private void DisplayEffectOFF(){ //演出を非表示にする
            // Stores the off choice; while the flag stays false, later Alive() or Dead() calls
            // also keep the effect stopped.
            _objectData.uniqueData.isDisplayEffect = false;
            TBeffect.ClearStop(effectPlayHandle); //エフェクトを停止
        }
        
        /// <summary>
        /// Dead objects keep their count unchanged; the current count is returned either way.
        /// </summary>
        public int Passed(){ //パスされた記録をカウントする
            if (_objectData.uniqueData.alive){ //生存状態ならカウントする
                _objectData.uniqueData.passedCount++;
            }
            return _objectData.uniqueData.passedCount;
        }

        #region
        //座標取得
        //グリッド
        public int GetGridMapX(){
            return _objectData.uniqueData.gridMapX;
        }
        public int GetGridMapY(){
            return _objectData.uniqueData.gridMapY;
        }
        public Vector3 GetGridPos(){
            return new Vector3((float)_objectData.uniqueData.gridMapX, 0, (float)_objectData.uniqueData.gridMapY);
        }
        //ワールド
        public Vector3 GetWorldPos(){ //ワールド座標を取得する
            Vector3 worldPos;
            // Converts the grid position through the GridManager singleton and returns the out
            // value as given.
            GridInput.GridManager.Instance.GetGridMapToWorldPos(GetGridPos(), out worldPos);
            return worldPos;
        }
        #endregion
        
        public bool IsHaveTolerance(ObjectBase objectBase){ //耐性を持っているか判定する
            return FixDataBase.IsHaveTolerance(_objectData.fixData, objectBase);
        }
        
        public bool IsCanEnter(ObjectBase objectBase){ //オブジェクトが侵入可能か判定する
            return FixDataBase.IsCanEnter(_objectData.fixData, objectBase);
        }
        public bool IsCanPass(ObjectBase objectBase){ //オブジェクトが通過可能か判定する
            return FixDataBase.IsCanPass(_objectData.fixData, objectBase);
        }
        public bool IsCanPenetrate(ObjectBase objectBase, int targetFieldType){ //オブジェクトが貫通可能か判定する
            return FixDataBase.IsCanPenetrate(_objectData.fixData, objectBase, targetFieldType);
        }

        /// <summary>
        /// The count is raised first and the death check uses the new count, so the first matching
        /// notice reads alive-table entry 0. A notice with the wrong team or timing, or on a dead
        /// object, changes nothing.
        /// </summary>
        public void PassedNotice(FixDataBase.TeamTypeInPassedNotice teamType, FixDataBase.PassedTypeInPassedNotice passedType){ //パスを通知する
            if (IsPassed(teamType, passedType)){ //パスの条件(所属陣営・発生タイミング)に合っているなら
                if (IsAlive()){ //生存状態の場合
                    Passed(); //カウントする
                    if (FixDataBase.IsDeadIfPassedNotice(_objectData.fixData, _objectData.uniqueData.passedCount)) Dead(); //次カウント時に死ぬかを判定する(死ぬ)
                }
            }
        }
        
        public bool IsPassed(FixDataBase.TeamTypeInPassedNotice teamType, FixDataBase.PassedTypeInPassedNotice passedType){ //パスを通知する際使用、所属陣営やタイミングが合っていればパスする
            return FixDataBase.IsPassed(_objectData.fixData, teamType, passedType);
        }
        
        /// <summary>
        /// Only the label, coordinates and passedCount are written; alive and isDisplayEffect are
        /// not saved.
        /// </summary>
        public JsonData ExportJsonData(){ //セーブを作成する
            //JSON作成
            JsonData json = new JsonData();
            
            Common.JsonParser.SetDataToJsonData(ref json, JSON_KEY.INFLUENCE_PARAM_LABEL, _objectData.fixData.stageInfluenceParamLabel);
            Common.JsonParser.SetDataToJsonData(ref json, JSON_KEY.GRIDMAP_X, GetGridMapX());
            Common.JsonParser.SetDataToJsonData(ref json, JSON_KEY.GRIDMAP_Y, GetGridMapY());
            Common.JsonParser.SetDataToJsonData(ref json, JSON_KEY.PASSED_COUNT, _objectData.uniqueData.passedCount);
            
            return json;
        }
        
        /// <summary>
        /// Each key is read and cast to int; restored data comes back with alive false and
        /// isDisplayEffect true, as set by the UniqueData constructor.
        /// </summary>
        public static ObjectData ConvertJsonData(JsonData json){ //ロード画面から復元する
            //ロード
            var objectData = new ObjectData(
                (int)json[JSON_KEY.INFLUENCE_PARAM_LABEL],
                (int)json[JSON_KEY.GRIDMAP_X],
                (int)json[JSON_KEY.GRIDMAP_Y],
                (int)json[JSON_KEY.PASSED_COUNT]
            );
            return objectData; //ioデータを返す
        }
    }
}
