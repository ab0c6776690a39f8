using Network = ZALVANO.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DBDefine;
using Enum = System.Enum;
using Object = System.Object;

using UnitAttribute = CharacterProfileDefine.Attribute;
using UnitCategory = CharacterProfileDefine.UnitCategory;

/// <summary>
/// TBL_DataBase
/// </summary>
public static class g_db
{
	public static DBaccessor.UIParam_accessor UIParam = new DBaccessor.UIParam_accessor();
	public static DBaccessor.UILoadItem_accessor UILoadItem = new DBaccessor.UILoadItem_accessor();
	public static DBaccessor.UIMessageTable_accessor UIMessageTable = new DBaccessor.UIMessageTable_accessor();
	public static DBaccessor.SoundFileGroup_accessor SoundFileGroup = new DBaccessor.SoundFileGroup_accessor();
	public static DBaccessor.SoundFile_accessor SoundFile = new DBaccessor.SoundFile_accessor();
	public static DBaccessor.EffectFileGroup_accessor EffectFileGroup = new DBaccessor.EffectFileGroup_accessor();
	public static DBaccessor.EffectFile_accessor EffectFile = new DBaccessor.EffectFile_accessor();
	public static DBaccessor.DownloadTipsTable_accessor DownloadTipsTable = new DBaccessor.DownloadTipsTable_accessor();
	public static DBaccessor.DownloadVoiceTable_accessor DownloadVoiceTable = new DBaccessor.DownloadVoiceTable_accessor();
	public static DBaccessor.UnitParam_accessor UnitParam = new DBaccessor.UnitParam_accessor();
	public static DBaccessor.UnitType_accessor UnitType = new DBaccessor.UnitType_accessor();
	public static DBaccessor.BulletParam_accessor BulletParam = new DBaccessor.BulletParam_accessor();
	public static DBaccessor.StageObjectParam_accessor StageObjectParam = new DBaccessor.StageObjectParam_accessor();
	public static DBaccessor.UnitGrowthPattern_accessor UnitGrowthPattern = new DBaccessor.UnitGrowthPattern_accessor();
	public static DBaccessor.WeaponParam_accessor WeaponParam = new DBaccessor.WeaponParam_accessor();
	public static DBaccessor.WeaponAtkRangeParam_accessor WeaponAtkRangeParam = new DBaccessor.WeaponAtkRangeParam_accessor();
	public static DBaccessor.AtkType_accessor AtkType = new DBaccessor.AtkType_accessor();
	public static DBaccessor.MissionBattleParam_accessor MissionBattleParam = new DBaccessor.MissionBattleParam_accessor();
	public static DBaccessor.MissionUnitParam_accessor MissionUnitParam = new DBaccessor.MissionUnitParam_accessor();
	public static DBaccessor.MissionUnitLayoutParam_accessor MissionUnitLayoutParam = new DBaccessor.MissionUnitLayoutParam_accessor();
	public static DBaccessor.TerrainObjectParam_accessor TerrainObjectParam = new DBaccessor.TerrainObjectParam_accessor();
	public static DBaccessor.SkillParam_accessor SkillParam = new DBaccessor.SkillParam_accessor();
	public static DBaccessor.SkillAtkRangeParam_accessor SkillAtkRangeParam = new DBaccessor.SkillAtkRangeParam_accessor();
	public static DBaccessor.BattleAdjustmentParam_accessor BattleAdjustmentParam = new DBaccessor.BattleAdjustmentParam_accessor();
	public static DBaccessor.BattleMultiTimerParam_accessor BattleMultiTimerParam = new DBaccessor.BattleMultiTimerParam_accessor();
	public static DBaccessor.StageParam_accessor StageParam = new DBaccessor.StageParam_accessor();
	public static DBaccessor.UnitAssetBundleDependenciesData_accessor UnitAssetBundleDependenciesData = new DBaccessor.UnitAssetBundleDependenciesData_accessor();
	public static DBaccessor.UnitModelRelatedParam_accessor UnitModelRelatedParam = new DBaccessor.UnitModelRelatedParam_accessor();
	public static DBaccessor.UserParam_accessor UserParam = new DBaccessor.UserParam_accessor();
	public static DBaccessor.ItemParam_accessor ItemParam = new DBaccessor.ItemParam_accessor();
	public static DBaccessor.SkillType_accessor SkillType = new DBaccessor.SkillType_accessor();
	public static DBaccessor.AbilityParam_accessor AbilityParam = new DBaccessor.AbilityParam_accessor();
	public static DBaccessor.CharacterProfile_accessor CharacterProfile = new DBaccessor.CharacterProfile_accessor();
	public static DBaccessor.GunEmissionType_accessor GunEmissionType = new DBaccessor.GunEmissionType_accessor();
	public static DBaccessor.UnitCategory_accessor UnitCategory = new DBaccessor.UnitCategory_accessor();
	public static DBaccessor.ChallengeType_accessor ChallengeType = new DBaccessor.ChallengeType_accessor();
	public static DBaccessor.MissionChallengeParam_accessor MissionChallengeParam = new DBaccessor.MissionChallengeParam_accessor();
	public static DBaccessor.MyPageUnitParam_accessor MyPageUnitParam = new DBaccessor.MyPageUnitParam_accessor();
	public static DBaccessor.EvolutionType_accessor EvolutionType = new DBaccessor.EvolutionType_accessor();
	public static DBaccessor.MyPageMotionPattern_accessor MyPageMotionPattern = new DBaccessor.MyPageMotionPattern_accessor();
	public static DBaccessor.UnitEffectParam_accessor UnitEffectParam = new DBaccessor.UnitEffectParam_accessor();
	public static DBaccessor.MotionType_accessor MotionType = new DBaccessor.MotionType_accessor();
	public static DBaccessor.CallAnimationStateParam_accessor CallAnimationStateParam = new DBaccessor.CallAnimationStateParam_accessor();
	public static DBaccessor.AnimatorAssignMotionTypeParam_accessor AnimatorAssignMotionTypeParam = new DBaccessor.AnimatorAssignMotionTypeParam_accessor();
	public static DBaccessor.ShopParam_accessor ShopParam = new DBaccessor.ShopParam_accessor();
	public static DBaccessor.AnimatorTypeAssignTable_accessor AnimatorTypeAssignTable = new DBaccessor.AnimatorTypeAssignTable_accessor();
	public static DBaccessor.AnimatorType_accessor AnimatorType = new DBaccessor.AnimatorType_accessor();
	public static DBaccessor.WeaponAnimatorType_accessor WeaponAnimatorType = new DBaccessor.WeaponAnimatorType_accessor();
	public static DBaccessor.UnitActionCommand_accessor UnitActionCommand = new DBaccessor.UnitActionCommand_accessor();
	public static DBaccessor.UnitAIParam_accessor UnitAIParam = new DBaccessor.UnitAIParam_accessor();
	public static DBaccessor.WeaponCategory_accessor WeaponCategory = new DBaccessor.WeaponCategory_accessor();
	public static DBaccessor.MissionMainScenario_accessor MissionMainScenario = new DBaccessor.MissionMainScenario_accessor();
	public static DBaccessor.ScenaripParam_accessor ScenaripParam = new DBaccessor.ScenaripParam_accessor();
	public static DBaccessor.UnitStatusParam_accessor UnitStatusParam = new DBaccessor.UnitStatusParam_accessor();
	public static DBaccessor.WaveActionEffectParam_accessor WaveActionEffectParam = new DBaccessor.WaveActionEffectParam_accessor();
	public static DBaccessor.ObjectParameterLabel_accessor ObjectParameterLabel = new DBaccessor.ObjectParameterLabel_accessor();
	public static DBaccessor.MissionStageBGType_accessor MissionStageBGType = new DBaccessor.MissionStageBGType_accessor();
	public static DBaccessor.WaveActionSettingParam_accessor WaveActionSettingParam = new DBaccessor.WaveActionSettingParam_accessor();
	public static DBaccessor.StageInfluenceParam_accessor StageInfluenceParam = new DBaccessor.StageInfluenceParam_accessor();
	public static DBaccessor.SkillCategory_accessor SkillCategory = new DBaccessor.SkillCategory_accessor();
	public static DBaccessor.CommonAbsoluteGridRange_accessor CommonAbsoluteGridRange = new DBaccessor.CommonAbsoluteGridRange_accessor();
	public static DBaccessor.CommonKeyValue_accessor CommonKeyValue = new DBaccessor.CommonKeyValue_accessor();
	public static DBaccessor.UnitBlinkParam_accessor UnitBlinkParam = new DBaccessor.UnitBlinkParam_accessor();
	public static DBaccessor.BattleMessageDialogParam_accessor BattleMessageDialogParam = new DBaccessor.BattleMessageDialogParam_accessor();
	public static DBaccessor.CommonRelativeGridRange_accessor CommonRelativeGridRange = new DBaccessor.CommonRelativeGridRange_accessor();
	public static DBaccessor.BattleLightSettingType_accessor BattleLightSettingType = new DBaccessor.BattleLightSettingType_accessor();
	public static DBaccessor.HealBoxType_accessor HealBoxType = new DBaccessor.HealBoxType_accessor();
	public static DBaccessor.DropHealItemParam_accessor DropHealItemParam = new DBaccessor.DropHealItemParam_accessor();
	public static DBaccessor.CameraMotion_accessor CameraMotion = new DBaccessor.CameraMotion_accessor();
	public static DBaccessor.UnitStatusTextEffect_accessor UnitStatusTextEffect = new DBaccessor.UnitStatusTextEffect_accessor();
	public static DBaccessor.LoginBonusReardList_accessor LoginBonusReardList = new DBaccessor.LoginBonusReardList_accessor();
	public static DBaccessor.UIBuildInSoundTable_accessor UIBuildInSoundTable = new DBaccessor.UIBuildInSoundTable_accessor();
	public static DBaccessor.CommonErrorValue_accessor CommonErrorValue = new DBaccessor.CommonErrorValue_accessor();
	public static DBaccessor.CharacterLoadList_accessor CharacterLoadList = new DBaccessor.CharacterLoadList_accessor();
	public static DBaccessor.MissionMultiChatFixedPhrase_accessor MissionMultiChatFixedPhrase = new DBaccessor.MissionMultiChatFixedPhrase_accessor();
	public static DBaccessor.BattleTutorialParam_accessor BattleTutorialParam = new DBaccessor.BattleTutorialParam_accessor();
	public static DBaccessor.PvPMissionParam_accessor PvPMissionParam = new DBaccessor.PvPMissionParam_accessor();
	public static DBaccessor.PvPClassParam_accessor PvPClassParam = new DBaccessor.PvPClassParam_accessor();
	public static DBaccessor.PvPRestraintPattern_accessor PvPRestraintPattern = new DBaccessor.PvPRestraintPattern_accessor();
	public static DBaccessor.PvPGimmickParam_accessor PvPGimmickParam = new DBaccessor.PvPGimmickParam_accessor();
	public static DBaccessor.GuildLogFormatHistory_accessor GuildLogFormatHistory = new DBaccessor.GuildLogFormatHistory_accessor();
	public static DBaccessor.GuildLogFormatPvP_accessor GuildLogFormatPvP = new DBaccessor.GuildLogFormatPvP_accessor();
	public static DBaccessor.QuestParam_accessor QuestParam = new DBaccessor.QuestParam_accessor();
	public static DBaccessor.QuestType_accessor QuestType = new DBaccessor.QuestType_accessor();
	public static DBaccessor.TrapParam_accessor TrapParam = new DBaccessor.TrapParam_accessor();
	public static DBaccessor.DebugPlayerUnitAssignParam_accessor DebugPlayerUnitAssignParam = new DBaccessor.DebugPlayerUnitAssignParam_accessor();
	public static DBaccessor.DebugAttackLoggerLabels_accessor DebugAttackLoggerLabels = new DBaccessor.DebugAttackLoggerLabels_accessor();
	public static DBaccessor.BattleDebugCommand_accessor BattleDebugCommand = new DBaccessor.BattleDebugCommand_accessor();
	public static DBaccessor.UnAttributeType_accessor UnAttributeType = new DBaccessor.UnAttributeType_accessor();
	public static DBaccessor.OutGameTutorialParam_accessor OutgameTutorialParam = new DBaccessor.OutGameTutorialParam_accessor();
	public static DBaccessor.ChatStampParam_accessor ChatStampParam = new DBaccessor.ChatStampParam_accessor();
	public static DBaccessor.ChatStampCategory_accessor ChatStampCategory = new DBaccessor.ChatStampCategory_accessor();
	public static DBaccessor.LoginBonusLimitedRewardList_accessor LoginBonusLimitedRewardList = new DBaccessor.LoginBonusLimitedRewardList_accessor();
	public static DBaccessor.EventCategoryType_accessor EventCategoryType = new DBaccessor.EventCategoryType_accessor();
    public static DBaccessor.BattleMultiTelopMessage_accessor BattleMultiTelopMessage = new DBaccessor.BattleMultiTelopMessage_accessor();
    public static DBaccessor.LoadingTipsParam_accessor LoadingTipsParam = new DBaccessor.LoadingTipsParam_accessor();

    private const string ObjectName = "DBChecker";
    private static bool m_isInitializeEnd = false;
    private static bool m_isLoding = false;

    public static bool IsInitializeEnd
    {
        get { return m_isInitializeEnd; }
        private set { m_isInitializeEnd = value; }
    }

    public static bool IsLoading
    {
        get { return m_isLoding; }
        private set { m_isLoding = value; }
    }

	private struct ReadMode
	{
		public const int RESOURCES = 0x01;
		public const int STREAMING = 0x02;
		public const int DEBUG = 0x04;
		public const int ALL = RESOURCES | STREAMING | DEBUG;
	}

	// 読み込み対象テーブル一覧
	private static ACCESSOR_DATA[] AccessorDataList
	{
		get
		{
			return new ACCESSOR_DATA[]
			{
				new ACCESSOR_DATA(SoundFileGroup, "SoundFileGroup", ReadMode.STREAMING),
				new ACCESSOR_DATA(SoundFile, "SoundFile", ReadMode.STREAMING),
				new ACCESSOR_DATA(DownloadTipsTable, "DownloadTipsTable", ReadMode.RESOURCES),
				new ACCESSOR_DATA(DownloadVoiceTable, "DownloadVoiceTable", ReadMode.RESOURCES),
				new ACCESSOR_DATA(CommonKeyValue, "CommonKeyValue", ReadMode.STREAMING),
				new ACCESSOR_DATA(CommonErrorValue, "CommonErrorValue", ReadMode.RESOURCES),
				new ACCESSOR_DATA(LoadingTipsParam, "LoadingTipsParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UIParam, "UIParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UILoadItem, "UILoadItem", ReadMode.RESOURCES),
				new ACCESSOR_DATA(UIMessageTable, "UIMessageTable", ReadMode.RESOURCES),
				new ACCESSOR_DATA(UIBuildInSoundTable, "UIBuildInSoundTable", ReadMode.RESOURCES),
				new ACCESSOR_DATA(OutgameTutorialParam, "OutgameTutorialParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(ChatStampParam, "ChatStampParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(ChatStampCategory, "ChatStampCategory", ReadMode.STREAMING),
				new ACCESSOR_DATA(EffectFileGroup, "EffectFileGroup", ReadMode.STREAMING),
				new ACCESSOR_DATA(EffectFile, "EffectFile", ReadMode.STREAMING),
				new ACCESSOR_DATA(UserParam, "UserParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(ItemParam, "ItemParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(ScenaripParam, "ScenaripParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionMainScenario, "MissionMainScenario", ReadMode.STREAMING),
				new ACCESSOR_DATA(LoginBonusReardList, "LoginBonusReardList", ReadMode.STREAMING),
				new ACCESSOR_DATA(LoginBonusLimitedRewardList, "LoginBonusLimitedRewardList", ReadMode.STREAMING),
				new ACCESSOR_DATA(MyPageUnitParam, "MyPageUnitParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(MyPageMotionPattern, "MyPageMotionPattern", ReadMode.RESOURCES),
				new ACCESSOR_DATA(ShopParam, "ShopParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitType, "UnitType", ReadMode.STREAMING),
				new ACCESSOR_DATA(AtkType, "AtkType", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitGrowthPattern, "UnitGrowthPattern", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnAttributeType, "UnAttributeType", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitParam, "UnitParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitCategory, "UnitCategory", ReadMode.RESOURCES),
				new ACCESSOR_DATA(CharacterProfile, "CharacterProfile", ReadMode.STREAMING),
				new ACCESSOR_DATA(StageObjectParam, "StageObjectParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(TerrainObjectParam, "TerrainObjectParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitModelRelatedParam, "UnitModelRelatedParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitAssetBundleDependenciesData, "UnitAssetBundleDependenciesData", ReadMode.STREAMING),
				new ACCESSOR_DATA(MotionType, "MotionType", ReadMode.STREAMING),
				new ACCESSOR_DATA(AnimatorTypeAssignTable, "AnimatorTypeAssignTable", ReadMode.STREAMING),
				new ACCESSOR_DATA(AnimatorType, "AnimatorType", ReadMode.STREAMING),
				new ACCESSOR_DATA(AnimatorAssignMotionTypeParam, "AnimatorAssignMotionTypeParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(CallAnimationStateParam, "CallAnimationStateParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitEffectParam, "UnitEffectParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(ObjectParameterLabel, "ObjectParameterLabel", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitStatusParam, "UnitStatusParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitStatusTextEffect, "UnitStatusTextEffect", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitBlinkParam, "UnitBlinkParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(EvolutionType, "EvolutionType", ReadMode.STREAMING),
				new ACCESSOR_DATA(UnitActionCommand, "UnitActionCommand", ReadMode.RESOURCES),
				new ACCESSOR_DATA(UnitAIParam, "UnitAIParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(AbilityParam, "AbilityParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(WeaponCategory, "WeaponCategory", ReadMode.STREAMING),
				new ACCESSOR_DATA(WeaponParam, "WeaponParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(WeaponAnimatorType, "WeaponAnimatorType", ReadMode.STREAMING),
				new ACCESSOR_DATA(WeaponAtkRangeParam, "WeaponAtkRangeParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(GunEmissionType, "GunEmissionType", ReadMode.STREAMING),
				new ACCESSOR_DATA(BulletParam, "BulletParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(SkillParam, "SkillParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(SkillType, "SkillType", ReadMode.STREAMING),
				new ACCESSOR_DATA(SkillCategory, "SkillCategory", ReadMode.STREAMING),
				new ACCESSOR_DATA(SkillAtkRangeParam, "SkillAtkRangeParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(BattleAdjustmentParam, "BattleAdjustmentParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(BattleMultiTimerParam, "BattleMultiTimerParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(BattleMultiTelopMessage, "BattleMultiTelopMessage", ReadMode.STREAMING),
				new ACCESSOR_DATA(CommonAbsoluteGridRange, "CommonAbsoluteGridRange", ReadMode.STREAMING),
				new ACCESSOR_DATA(CommonRelativeGridRange, "CommonRelativeGridRange", ReadMode.STREAMING),
				new ACCESSOR_DATA(CameraMotion, "CameraMotion", ReadMode.RESOURCES),
				new ACCESSOR_DATA(BattleLightSettingType, "BattleLightSettingType", ReadMode.RESOURCES),
				new ACCESSOR_DATA(BattleMessageDialogParam, "BattleMessageDialogParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(BattleTutorialParam, "BattleTutorialParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionBattleParam, "MissionBattleParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionUnitLayoutParam, "MissionUnitLayoutParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionMultiChatFixedPhrase, "MissionMultiChatFixedPhrase", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionUnitParam, "MissionUnitParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(CharacterLoadList, "CharacterLoadList", ReadMode.STREAMING),
				new ACCESSOR_DATA(StageParam, "StageParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(ChallengeType, "ChallengeType", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionChallengeParam, "MissionChallengeParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(PvPMissionParam, "PvPMissionParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(PvPClassParam, "PvPClassParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(PvPRestraintPattern, "PvPRestraintPattern", ReadMode.STREAMING),
				new ACCESSOR_DATA(PvPGimmickParam, "PvPGimmickParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(MissionStageBGType, "MissionStageBGType", ReadMode.STREAMING),
				new ACCESSOR_DATA(StageInfluenceParam, "StageInfluenceParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(HealBoxType, "HealBoxType", ReadMode.RESOURCES),
				new ACCESSOR_DATA(DropHealItemParam, "DropHealItemParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(WaveActionEffectParam, "WaveActionEffectParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(WaveActionSettingParam, "WaveActionSettingParam", ReadMode.RESOURCES),
				new ACCESSOR_DATA(GuildLogFormatHistory, "GuildLogFormatHistory", ReadMode.STREAMING),
				new ACCESSOR_DATA(GuildLogFormatPvP, "GuildLogFormatPvP", ReadMode.STREAMING),
				new ACCESSOR_DATA(QuestType, "QuestType", ReadMode.STREAMING),
				new ACCESSOR_DATA(QuestParam, "QuestParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(EventCategoryType, "EventCategoryType", ReadMode.STREAMING),
				new ACCESSOR_DATA(TrapParam, "TrapParam", ReadMode.STREAMING),
				new ACCESSOR_DATA(DebugPlayerUnitAssignParam, "DebugPlayerUnitAssignParam", ReadMode.DEBUG),
				new ACCESSOR_DATA(DebugAttackLoggerLabels, "DebugAttackLoggerLabels", ReadMode.DEBUG),
				new ACCESSOR_DATA(BattleDebugCommand, "BattleDebugCommand", ReadMode.DEBUG),
			};
		}
	}

	[System.Serializable]
	private class ACCESSOR_DATA
	{
		public DBaccessor.AccessorBase accessor;
		public string dbName;
		public int readModeMask;
		[SerializeField]
		private string m_url;

		public ACCESSOR_DATA(DBaccessor.AccessorBase accessor, string dbName, int readModeMask)
		{
			this.accessor = accessor;
			this.dbName = dbName;
			this.readModeMask = readModeMask;

			switch (readModeMask)
			{
				case ReadMode.RESOURCES:
					m_url = string.Format("table/{0}", dbName);
					break;
				case ReadMode.STREAMING:
					m_url = string.Format("{0}/table/{1}.bytes", Application.persistentDataPath, dbName);
					if (!m_url.Contains("://")) {
						m_url = string.Format("file://{0}", m_url);
					}
					break;
				case ReadMode.DEBUG:
					m_url = string.Format("{0}/Debug/table/{1}.bytes", Application.streamingAssetsPath, dbName);
					if (!m_url.Contains("://")) {
						m_url = string.Format("file://{0}", m_url);
					}
					break;
				default:
                    m_url = string.Empty;
					break;
			}
		}

		public string m_URL
		{
			get { return m_url; }
		}
	}

    private class DBLoader : MonoBehaviour
    {
        [SerializeField]
        private ACCESSOR_DATA m_data;
        [SerializeField]
        private float m_loadTime;

        private DBDebugLogger log;

		private int m_interval;

        void Update()
        {
            if (!IsLoading)
                return;

            m_loadTime += RealTime.deltaTime;
        }

        public void Load(int mode, DBDebugLogger log)
        {
            IsLoading = true;
            this.log = log;
            StartCoroutine(LoadAccessor(mode));
        }

        // 全てのテーブル読み込み
        private IEnumerator LoadAccessor(int mode)
        {
			ACCESSOR_DATA[] array = AccessorDataList;

			for (int i = 0; i < array.Length; i++) {
				var data = array[i];
				if ((data.readModeMask & mode) != 0) {
					m_data = data;
					yield return StartCoroutine (LoadDB (data));
				}
			}

			IsLoading = false;
        }

        // テーブル読み込み
        private IEnumerator LoadDB(ACCESSOR_DATA data)
        {
            byte[] buff = null;
            TextAsset asset = null;

            WWW www;
            float loadStartTime;
            double loadTime;
            bool result;

            loadStartTime = m_loadTime;
            switch (data.readModeMask)
            {
                case ReadMode.RESOURCES:
                    asset = Resources.Load<TextAsset>(data.m_URL);
                    if (asset != null)
                        buff = asset.bytes;
                    break;
                case ReadMode.STREAMING:
                    www = new WWW(data.m_URL);
                    using (www)
                    {
                        yield return www;
                        buff = www.bytes;
                    }
                    break;
                case ReadMode.DEBUG:
                    www = new WWW(data.m_URL);
                    using (www)
                    {
                        yield return www;
                        buff = www.bytes;
                    }
                    break;
                default:
                    CDebugCtrl.Warning("不正な readModeMask です : " + data.dbName);
                    yield break;
            }
            loadTime = m_loadTime - loadStartTime;

			buff = data.accessor.DecodeCompressedTable( buff );

            result = data.accessor.loadFromBytes(buff);
            if (log != null)
                log.Register(data, result, (float)loadTime);
            #if !UNITY_FLASH
            yield break;
            #endif
        }
    }

    private class DBDebugLogger : MonoBehaviour
    {
        [SerializeField]
        private List<RESULT_LIST> resultsSuccess = new List<RESULT_LIST>();
        [SerializeField]
        private List<RESULT_LIST> resultsFailure = new List<RESULT_LIST>();

        private static readonly string FILE_PATH;
        private const string FILE_NAME = "/db_log.txt";

        public void Register(ACCESSOR_DATA data, bool result, float time)
        {
            RESULT_DATA resultData = new RESULT_DATA();
            resultData.readMode = data.readModeMask;
            resultData.dbName = data.dbName;
            resultData.path = data.m_URL;
            resultData.success = result;
            resultData.time = time;

            var list = GetList(data.readModeMask, result);
            list.Register(resultData);

            ExportLog(string.Format("{0} : {1}", resultData.path, resultData.success));
        }

        private RESULT_LIST GetList(int readModeMask, bool result)
        {
            string mode = readModeMask.ToString();
            List<RESULT_LIST> removeList;
            if (result)
            {
                removeList = resultsSuccess;
            }
            else
            {
                removeList = resultsFailure;
            }

            foreach (var data in removeList)
            {
                if (data.readModeText == mode)
                {
                    return data;
                }
            }

            RESULT_LIST list = new RESULT_LIST(readModeMask);
            removeList.Add(list);
            return list;
        }

        [System.Serializable]
        private struct RESULT_LIST
        {
            public string readModeText;
            public List<RESULT_DATA> list;

            public RESULT_LIST(int readModeMask)
            {
                readModeText = readModeMask.ToString();
                list = new List<RESULT_DATA>();
            }

            public void Register(RESULT_DATA data)
            {
                list.Add(data);
            }
        }

        [System.Serializable]
        private struct RESULT_DATA
        {
            public string dbName;
            public string path;
            public int readMode;
            public float time;
            public bool success;
        }

        static DBDebugLogger()
        {
            FILE_PATH = Application.persistentDataPath + FILE_NAME;
        }

        private void ExportLog(string log)
        {
            string buff = string.Empty;
            if (Common.FileManage.Load(FILE_PATH, ref buff))
            {
                buff += "\n";
            }
            buff += string.Format("{0}", log);
            Common.FileManage.Save(FILE_PATH, buff);
        }
    }

	/// <summary>
	/// Initializes all table accessor
	/// </summary>
	public static void Initialize()
	{
        g_dbCheck.Initialize();
		Load(ReadMode.ALL);
        IsInitializeEnd = true;
	}

    private static void Load(int a)
    {
        // DBローダ用オブジェクトの生成.
        GameObject dbLoader = GameObject.Find(ObjectName);
        if (dbLoader == null) {
            dbLoader = new GameObject(ObjectName);
            GameObject.DontDestroyOnLoad(dbLoader);
        }

        DBDebugLogger _logger = dbLoader.AddComponent<DBDebugLogger>();

        // ローダー用コンポーネントのアタッチ.
        var _loader = dbLoader.AddComponent<DBLoader>();

        // ローダーの初期化処理を実行.
        _loader.Load(a, _logger);
    }

	/// <summary>
	/// 通常リソースから読み込み
	/// </summary>
	public static void LoadFromResources()
	{
        Load(ReadMode.RESOURCES);
	}

	/// <summary>
	/// DLCリソースから読み込み
	/// </summary>
	public static void LoadFromStreamingAssets()
	{
        Load(ReadMode.STREAMING);
	}

	/// <summary>
	/// デバッグ用リソースから読み込み
	/// </summary>
	public static void LoadFromDebugResources()
	{
        Load(ReadMode.DEBUG);
	}
}
