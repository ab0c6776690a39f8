/*
 * Plays a mission's prologue or epilogue scenario. Initialization creates a fresh load queue and
 * UI asset loader, picks the start label from the main object's scenario mode, starts it, and
 * queues the files, characters and assets to load. When the scenario ends, it notifies the main
 * object, unloads each queued id not in the exclusion list, then frees unused assets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;
using Common.Menu.MultiLoad;

namespace Scenario
{
	/// <summary>
	/// プロローグ・エピローグを再生するシナリオモード
	/// </summary>
	public class ViewScenarioMode : ScenarioModeBase
	{
		/// <summary>
		/// Filled only in ScenarioInitialize and read by ReleaseData, so release must not run
		/// before initialization.
		/// </summary>
		private List<int> _excludeLoadThumbId;

		#region インスタンス取得
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ViewScenarioMode() : base()
		{
		}
		#endregion // インスタンス取得

		#region ScenarioModeBaseの仮想関数オーバーライド
		/// <summary>
		/// シナリオシーンの初期化
		/// </summary>
		public override void ScenarioInitialize()
		{
			// Release時のアンロード対象外IDを登録
			_excludeLoadThumbId = new List<int>();
			_excludeLoadThumbId.Add(341);
			_excludeLoadThumbId.Add(342);
			_excludeLoadThumbId.Add(343);
			_excludeLoadThumbId.Add(352);
			_excludeLoadThumbId.Add(353);

			//--- 基底の最小限とキャラ・UIのロードキューだけを指定する場合はfalse
			LoadInitialize = false;

			// ロードキューを初期化
			_loadDataQue = new Queue<int>();
			_uiAssetLoad = new UIAssetLoad();
			_uiAssetLoad.Initialize();

			// 初期化段階まで
			_state = STORY_STATE.INIT;

			// シナリオ開始ラベルを設定
			if (m_MainPtr._scenarioModeState == StageScenario.SCENARIO_MODE.PROLOGUE)
			{
				this._scenarioLabel = g_db.MissionBattleParam.Prologue(this._missionId);
			}
			else if (m_MainPtr._scenarioModeState == StageScenario.SCENARIO_MODE.EPILOGUE)
			{
				this._scenarioLabel = g_db.MissionBattleParam.Epilogue(this._missionId);
			}
			// If the mode is neither PROLOGUE nor EPILOGUE, the label keeps whatever value it
			// already had.
			m_scenario.StartLabel(this._scenarioLabel, this);
			CheckLoadFile(false);
			// Passes true only in prologue mode.
			CheckLoadChara(m_MainPtr._scenarioModeState == StageScenario.SCENARIO_MODE.PROLOGUE);
			CheckLoadQue(); // 今回のロード対象
		}

		/// <summary>
		/// シナリオシーン終了時の呼び出し関数
		/// </summary>
		protected override void ScenarioEndEvent()
		{
			// シナリオ終了を通知
			m_MainPtr.ScenarioViewEnd();
			// シナリオを終了します
			ReleaseData();
		}

		/// <summary>
		/// データ類のアンロード
		/// </summary>
		protected override void ReleaseData()
		{
			int[] loadQue = _loadDataQue.ToArray();
			for (int i = 0; i < loadQue.Length; ++i)
			{
				// An id queued twice is unloaded once for each occurrence.
				if (!_excludeLoadThumbId.Contains(loadQue[i]))
				{
					// サムネイルのアンロード
					AttractInput.AttractUserInput.Singleton.GetUIBundle().TextureListUnload(loadQue[i]);
					// テロップ画像のアンロード
					AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(loadQue[i]);
				}
			}

			// Runs after the per-id unloads so the dropped textures and bundle objects can be
			// reclaimed.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		#endregion // ScenarioModeBaseの仮想関数オーバーライド
	}
}
