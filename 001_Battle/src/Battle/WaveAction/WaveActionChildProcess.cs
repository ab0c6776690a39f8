/*
 * Drives a wave transition as a chain of child processes. The initialize process waits one frame
 * and hands over to the sequence process, which hands over to the finalize process, and that one
 * destroys its own GameObject. The sequence process runs timed stages read from
 * WaveActionSubPhase.actionParamData, each a TBtime loop yielding once per frame: show the
 * mission-start or wave-move UI, move the player platoon out, speed it up and scroll the
 * background, play and end the move effect, then bring in the next wave's units. MoveObjectPack is
 * the per-frame helper that offsets a set of units by the background's scroll distance and raises
 * IsEnd; the sequence waits on it, the platoon and the UI before moving on.
 */
using UnityEngine;
using System.Collections;
using System;
using Battle;
using Random = System.Random;

namespace Battle.WaveAction
{
	//----------------------------------------------

	//スフィア取得アクションサブフェーズ初期化処理子プロセス

	//アクションサブフェーズ初期化子プロセスのリストに登録して開始してください。
	//----------------------------------------------

	public class InitializeNowWaveDataChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		protected override System.Collections.IEnumerator Run()
		{
			//第1波数初期化同期開始までの待機
			yield return null;

			//同期開始合図
			//次に進める
			CreateNextChildProcessAndDestroyThisChildProcess<NowWaveSequenceChildProcess>();
				
		}//Func_Run() ends
	}//InitializeNowWaveDataChildProcess ends

	//----------------------------------------------

	//第1波数カメラシーケンス子プロセス

	//アクションサブフェーズ初期化子プロセスから開始できます。
	//----------------------------------------------

	public class NowWaveSequenceChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		/// <summary>
		/// Only one of these two UI fields is set, chosen by _subPhaseType; the other stays null.
		/// </summary>
		private WaveAction.MissionStart.MissionStartUI missionStartUI;
		private WaveAction.WaveMove.WaveMoveUI waveMoveUI;
		/// <summary>
		/// Kept as fields so Cancel can clean them up if the sequence is stopped partway through.
		/// </summary>
		private MovePlayerPlatoon movePlayerPlatoon;
		private MoveObjectPack moveObjectPack;

		protected override System.Collections.IEnumerator Run()
		{
			//同期開始までの待機
			yield return null;
			
			// Holds every wait duration and speed used in the stages below.
			var subPhaseParam = WaveActionSubPhase.actionParamData;
			
			// On the last wave the BGM is stopped before any stage starts.
			if(_childProcessCommonData._accessor.WaveNumber == _childProcessCommonData._accessor.waveMax){
				brivovio.TBaudio.Stop(_childProcessCommonData._accessor.bgmHandle);
			}
			
			var waitTimer = new TBtime();
			waitTimer.StartTime();
			
			// Each wait loop uses <=, so it runs until the timer passes the configured time;
			// calling StartTime again before each loop measures every stage from its own start.
			while (waitTimer.GetTime() <= subPhaseParam.waitTimeFromInitToUIStart){
				waitTimer.Update();
				yield return null;
			}

			//UIを作成
			if (_subPhaseType == WaveActionSubPhase.SubPhaseType.MISSION_START){
				missionStartUI = WaveAction.MissionStart.MissionStartUI.CreateGameObjectWithScript(
						_childProcessCommonData._accessor.uiRoot, 
						_childProcessCommonData._accessor.WaveNumber,
						_childProcessCommonData._accessor.waveMax
				);
			}
			else if(_subPhaseType == WaveActionSubPhase.SubPhaseType.WAVE_MOVE){
				waveMoveUI = WaveAction.WaveMove.WaveMoveUI.CreateGameObjectWithScript(
						_childProcessCommonData._accessor.uiRoot, 
						_childProcessCommonData._accessor.WaveNumber,
						_childProcessCommonData._accessor.waveMax
				);
			}

			waitTimer.StartTime();
			while (waitTimer.GetTime() <= subPhaseParam.waitTimeFromUIStartToPlayerUnitMoveStart){
				waitTimer.Update();
				yield return null;
			}

			//自軍部隊を取得
			ObjectBase[] playerUnits = _childProcessCommonData._accessor.objectList.SearchObjects<ObjectBase>(
					(int)ObjectBase.Category.PLAYER, true, false, false
			);
			// playerUnits are the PLAYER objects found at this point; only these get their info
			// hidden here and shown again later.
			movePlayerPlatoon = MovePlayerPlatoon.CreateGameObjectWithScript(playerUnits, _childProcessCommonData);
			
			foreach (var playerUnit in playerUnits){
				playerUnit.HideUnitInfo(); //ステータス非表示
			}
			movePlayerPlatoon.SetSpeed(subPhaseParam.playerUnitMoveSpeedFromDisplayOut); //遅い速度で左に移動
			
			waitTimer.StartTime();
			while (waitTimer.GetTime() <= subPhaseParam.waitTimeFromPlayerUnitMoveStartToChangePslayerUnitMoveSpeed){
				waitTimer.Update();
				yield return null;
			}
			
			//ステージ背景を移動開始
			if (_subPhaseType == WaveActionSubPhase.SubPhaseType.MISSION_START){
				// Only MISSION_START starts the background scroll at this point.
				_childProcessCommonData._accessor.stageBG.MoveStart(StageBGManager.MoveDir.LEFT, WaveActionSubPhase.actionParamData.stgeBGMoveSpeed);
			}
			
			//自軍部隊の速度を加速
			movePlayerPlatoon.SetSpeed(subPhaseParam.changePlayerUnitMoveSpeed);

			waitTimer.StartTime();
			while (waitTimer.GetTime() <= subPhaseParam.waitTimeFromChangePslayerUnitMoveSpeedToMoveEffectStart){
				waitTimer.Update();
				yield return null;
			}

			//移動演出開始
			var moveEffectPlay = MoveEffectPlay.CreateGameObjectWithScript(_childProcessCommonData);
			// A separate timer times the move effect; the >= check runs before the yield, so the
			// loop can end on the frame the time is reached.
			var timer = new TBtime();
			timer.StartTime();
			while (true){
				timer.Update();
					
				if (timer.GetTime() >= subPhaseParam.waitTimeFromMoveEffectStartToMoveEffectEnd){ //移動演出の時間が経過したら
					break; //演出終了
				}
				yield return null;
			}
			//移動演出終了
			moveEffectPlay.CreateEnd(subPhaseParam.addTimeMoveEffect); //waveで使われているエフェクトを削除する
				
			waitTimer.StartTime();
			while (waitTimer.GetTime() <= subPhaseParam.waitTimeFromMoveEffectEndToSetStageBGMoveEnd){
				waitTimer.Update();
				yield return null;
			}
			// The pack created next shifts its units one ground width ahead at creation, and moves
			// them only once stageBG reports IsSetMoveEnd.
			_childProcessCommonData._accessor.stageBG.MoveEnd(2);
			
			//議題波数でプレイヤー側ユニットを表示させる
			moveObjectPack = MoveObjectPack.CreateGameObjectWithScript(
					MoveObjectPack.MoveObjectPackType.NOW_WAVE_MOVE, 
					_childProcessCommonData._objectBaseAryInAfterWave, 
					_childProcessCommonData
			);
			
			//ステージ背景が移動し終わるまで待機
			while (true){
				// Both conditions are needed: the background must have been told to end and must
				// also have stopped.
				if (_childProcessCommonData._accessor.stageBG.IsMove() == false
					&& _childProcessCommonData._accessor.stageBG.IsSetMoveEnd()){ //移動が終了したら
					break;
				}
				yield return null;
			}

			// Barriers are shown for the next wave's units, not for playerUnits.
			foreach (var playerUnit in _childProcessCommonData._objectBaseAryInAfterWave){
				playerUnit.ShowBarrier();
			}
			
			//UI終了
			if (_subPhaseType == WaveActionSubPhase.SubPhaseType.MISSION_START){
				// After this flag is set, the wait further down ends only once this UI object is
				// gone.
				missionStartUI.SetStageBgMoveEnd(); //移動終了フラグ
				
			}
			else if(_subPhaseType == WaveActionSubPhase.SubPhaseType.WAVE_MOVE){
				waveMoveUI.SetStageBgMoveEnd(); //移動終了フラグ
			}
			
			//次波数の自軍部隊が出現するまで待機
			while(!moveObjectPack.IsEnd()){
				yield return null;
			}
			
			// Destroying the pack stops its Update from shifting the units any further.
			moveObjectPack.DestroySelfGameObject();
			
			//自軍部隊のステータスを表示
			foreach (var playerUnit in playerUnits){
				playerUnit.ShowUnitInfo(); 
			}
			
			//自軍部隊左退散子プロセス終了まで待機
			while (!movePlayerPlatoon.IsEnd()){
				yield return null;
			}
			movePlayerPlatoon.DestroySelfGameObject();
			
			
			//UI終了まで待機
			if (_subPhaseType == WaveActionSubPhase.SubPhaseType.MISSION_START){
				// Unity's overloaded null check becomes true once the UI's object has been
				// destroyed, so this waits for the UI to remove itself.
				while (missionStartUI != null){
					yield return null;
				}
			}
			else if(_subPhaseType == WaveActionSubPhase.SubPhaseType.WAVE_MOVE){
				while (waveMoveUI != null){
					yield return null;
				}
			}
			
			//新たに出現するオブジェクトはステージ背景の移動に便乗させない
			foreach (var playerUnit in playerUnits){
				playerUnit.UpdatePosition();
			}
			
			//次に進める
			CreateNextChildProcessAndDestroyThisChildProcess<FinalizeNowWaveDataChildProcess>();
		}//Func_Run() ends

		/// <summary>
		/// Cleans up whichever helpers exist, then defers to the base Cancel.
		/// </summary>
		public override void Cancel()
		{
			if (waveMoveUI != null){
				waveMoveUI.Cancel();
			}
			if (movePlayerPlatoon != null){
				movePlayerPlatoon.DestroySelfGameObject();
			}
			if (moveObjectPack != null){
				moveObjectPack.Cancel();
			}

			base.Cancel();
		}//Cancel() ends
	}//NowWaveSequenceChildProcess ends
	
	//----------------------------------------------

	//第1波数削除子プロセス

	//第1波数カメラシーケンス子プロセスから開始できます。
	//----------------------------------------------
	public class FinalizeNowWaveDataChildProcess : WaveActionSubPhaseItem.ChildProcess
	{
		/// <summary>
		/// Ends the chain: no next process is created, and this process's GameObject is destroyed
		/// after one frame.
		/// </summary>
		protected override System.Collections.IEnumerator Run()
		{
			//同期開始までの待機
			yield return null;
			
			//削除
			Destroy(this.gameObject);
		}//Func_Run() ends
	}//FinalizeNowWaveDataChildProcess ends

	//再生用オブジェクト
	public class MoveObjectPack : MonoBehaviour
	{
		public enum MoveObjectPackType
		{
			BEFORE_WAVE_MOVE,
			NOW_WAVE_MOVE,
		}

		/// <summary>
		/// Initialize runs inside this call, so the starting positions are shifted before the
		/// component's first Update.
		/// </summary>
		public static MoveObjectPack CreateGameObjectWithScript(
			MoveObjectPackType type,
			ObjectBase[] objectBaseInfo,
			WaveActionSubPhaseItem.ChildProcessCommonData childProcessCommonData
		)
		{
			GameObject gameObject = new GameObject("MoveObjectPack");
			MoveObjectPack script = gameObject.AddComponent<MoveObjectPack>();
			
			script.Initialize(type, objectBaseInfo, childProcessCommonData);
			return script;
		}
		
		/// <summary>
		/// Set by the update for the chosen type and never cleared.
		/// </summary>
		private bool isEnd_Internal = false;
		private MoveObjectPackType moveObjectPackType;
		private ObjectBase[] objectBaseInfo;
		private WaveActionSubPhaseItem.ChildProcessCommonData childProcessCommonData; 
		
		public void DestroySelfGameObject(){
			Destroy(gameObject);
		}

		public void Initialize(MoveObjectPackType moveObjectPackType, ObjectBase[] objectBaseInfo, WaveActionSubPhaseItem.ChildProcessCommonData childProcessCommonData)
		{
			this.moveObjectPackType = moveObjectPackType;
			this.objectBaseInfo = objectBaseInfo;
			this.childProcessCommonData = childProcessCommonData;
			
			SetInitPositon();
		}

		public void Cancel(){
			DestroySelfGameObject();
		}

		public bool IsEnd(){
			return isEnd_Internal;
		}

		public void SetInitPositon()
		{
			// Only NOW_WAVE_MOVE is pre-shifted: each unit moves one ground width further along X,
			// so a unit at x 2 with ground width 20 starts at x 22.
			if (moveObjectPackType == MoveObjectPackType.NOW_WAVE_MOVE){
				for (int i = 0; i < objectBaseInfo.Length; i++){
					//初期座標をステージ頭に変更する
					var currentPosition = objectBaseInfo[i].GetWorldPosition();
					objectBaseInfo[i].SetPosition(currentPosition + new Vector3(childProcessCommonData._accessor.stageBG.GetCurrentBGGroundSizeX(), 0, 0));
				}
			}
		}

		private void Update()
		{
			// Runs every frame while the component exists, so the owner must destroy it to stop
			// the movement.
			switch (moveObjectPackType)
			{
				case MoveObjectPackType.BEFORE_WAVE_MOVE:
					Updata_BEFORE_WAVE_MOVE();
					break;

				case MoveObjectPackType.NOW_WAVE_MOVE:
					Updata_NOW_WAVE_MOVE();
					break;

				default:
					break;
			}
		}

		public void Updata_BEFORE_WAVE_MOVE()
		{
			StageBGManager stageBGManager = childProcessCommonData._accessor.stageBG;
			for (int i = 0; i < objectBaseInfo.Length; i++){
				var currentPosition = objectBaseInfo[i].GetWorldPosition();
				// Each frame adds the background's distance from its start to the unit's current
				// X; dead units are left where they are.
				Vector3 nextPosition = currentPosition + new Vector3(stageBGManager.GetDistanceXFromStart(), 0, 0);

				if(!objectBaseInfo[i].isDead){
					objectBaseInfo[i].SetPosition(nextPosition);
				}
			}

			//背景がスタートするまで移動しあ
			if (stageBGManager.GetNormalizedDistanceXFromStart() <= -1.0f)
			{
				// IsEnd turns true once the normalized distance reaches -1 or below, but the units
				// keep being moved each frame until the pack is destroyed.
				isEnd_Internal = true;
			}
		}

		public void Updata_NOW_WAVE_MOVE()
		{
			StageBGManager stageBGManager = childProcessCommonData._accessor.stageBG;
			
			// Does nothing until the background has been told to end its move.
			if (stageBGManager.IsSetMoveEnd())
			{
				for (int i = 0; i < objectBaseInfo.Length; i++){
					var currentPosition = objectBaseInfo[i].GetWorldPosition();
					// Each frame subtracts the remaining distance to the end from the current X,
					// pulling the pre-shifted units back toward the stage.
					Vector3 nextPosition = currentPosition - new Vector3(stageBGManager.GetDistanceXToEnd(), 0, 0);
					objectBaseInfo[i].SetPosition(nextPosition);
				}

				//エンドまで移動しあ
				if (!stageBGManager.IsMove())
				{
					// The pack reports the end once the background has stopped moving.
					isEnd_Internal = true;
				}
			}
		}


	}//MoveObjectPack class ends
}
