/*
 * A scene component for mission debugging: its public fields hold mission, stage, aging, seed,
 * unit, level and replay settings meant to be set in the inspector. Its public methods let a debug
 * caller skip to a wave, force a mission clear or force a failure through Battle.PhaseStarter.
 */
using Battle.DebugSystem;
using Battle.DebugSystem.Multi.DebugLogger;
using Battle;
using brivovio;
using LitJson;
using unit;

namespace DebugFlagInScene
{
    public class MissionDebugFlagInScene : TBmonoBehaviour
    {
        public int debugMissionId = 0;

        public AgingMode		agingMode;
        public int				_randamSeed;

        public bool isCanUseRetryData = false;

        public bool _inspectorInput = false;

        public int				debugPlayerUnitAssignPattermId = 1;
        public string			debugPlayerUnitAssignPattermId_text = string.Empty;

        public string			debugMissionId_text		= string.Empty;
        public string			debugMissionStr_text	= string.Empty;
        public string			debugStageId_text		= string.Empty;
        public string			debugAgingFlag_text		= string.Empty;

        public string			replayJsonString		= string.Empty;

		public int				_unit1	= 1;
		public int				_unit2	= 2;
		public int				_unit3	= 3;
		public int				_unit4	= 4;
		public int				_unit5	= 5;
		public int				_unit6	= 6;
		/// <summary>
		/// One level per unit slot, six entries listed in the same order as _unit1 to _unit6.
		/// </summary>
		public int[]			_unitLevels = new int[] {1, 1, 1, 1, 1, 1};

        public int waveNo = 1;

        private void Awake()
        {
        }

        private void OnDestroy()
        {
        }

        private void Update()
        {
        }

        /// <summary>
        /// 指定したウエーブまでスキップします。
        /// </summary>
        public void JumpWave (int wave)
        {
            // Pending input, received attacks and arrows are cleared and every input path is
            // switched off before the skip, so nothing left over from the current wave is
            // processed while PhaseStarter jumps ahead.
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.Clear();
            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.ClearAttackReciveAll();
            TBsingletonMonoBehaviour<unit.UnitManager>.Instance.AllClearArrows ();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.ButtonDisable ();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.canUserInput = false;
            TBsingletonMonoBehaviour<UserInput.UserInputMgr> .Instance.DisableCanUserInputEnable();
		    TBsingletonMonoBehaviour<UserInput.UserInputMgr> .Instance.UserInputDisable();
		    TBsingletonMonoBehaviour<UserInput.UserInputMgr> .Instance.DisableBackKeyControl();
            // wave is passed through unchecked, so any range handling happens inside
            // PhaseStarter.SkipWave.
            Battle.PhaseStarter.SkipWave (wave);
        }

        /// <summary>
        /// ミッションをクリアにします。
        /// </summary>
        public void MissionClear ()
        {
            // Delegates directly; unlike JumpWave, user input is not cleared or disabled first.
            Battle.PhaseStarter.MissionClear();
        }

        /// <summary>
        /// ミッションを失敗にします。
        /// </summary>
        public void MissionFailed ()
        {
            Battle.PhaseStarter.MissionFailed();
        }
    }
}
