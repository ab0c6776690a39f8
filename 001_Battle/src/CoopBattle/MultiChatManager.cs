/*
 * Keeps a singleton record of fixed-phrase chat messages sent and received in co-op battle.
 * CreateInstance finds or creates the named GameObject and adds this component, whose Awake claims
 * the static instance. RegisterSentData and RegisterReceiveData append to their list, set
 * IsUpdated, which only callers clear, and then fire subscribed notifications; the send path first
 * passes an optional confirm callback. Send only forwards the phrase to CoopBattleCmdAccess and
 * allows two outstanding sends until SubstractSendCount lowers the count.
 */
using System.Collections.Generic;

using UnityEngine;

namespace CoopBattle
{
	public class MultiChatManager : MonoBehaviour
	{
		/// <summary>
		/// メッセージデータ
		/// </summary>
		public struct MESSAGE_DATA
		{
			public int playerId;
			public int fixedPhraseId;
			public string messageText;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="pid">プレイヤーID</param>
			/// <param name="fpId">定型文ID</param>
			public MESSAGE_DATA(int pid, int fpId)
			{
				this.playerId = pid;
				this.fixedPhraseId = fpId;
				// Text is looked up once when the struct is built, not on each read.
				this.messageText = g_db.MissionMultiChatFixedPhrase.get_text(fpId);
			}
		}

		private const string GAMEOBJECT_NAME = "MultiChatManager";

		private static MultiChatManager m_instance;

		/// <summary>
		/// Sends not yet released by SubstractSendCount; Send refuses once it reaches 2.
		/// </summary>
		private int m_sendCount;

		private List<MESSAGE_DATA> m_sendMessage = new List<MESSAGE_DATA>();

		private List<MESSAGE_DATA> m_receivedMessage = new List<MESSAGE_DATA>();

		private bool m_IsUpdated;

		private MultiChatManager.IsCanSendMethod m_canSendMethod;

		private event MultiChatManager.SendMethod _sendMethodEvent;

		private event MultiChatManager.ReceiveMethod _receiveMethodEvent;

		public static MultiChatManager Instance
		{
			get
			{
				return m_instance;
			}
		}

		public static MultiChatManager CreateInstance()
		{
			if(m_instance == null)
			{
				GameObject gameObject = GameObject.Find(GAMEOBJECT_NAME);
				if(gameObject == null)
				{
					gameObject = new GameObject(GAMEOBJECT_NAME);
				}

				if(m_instance == null)
				{
					// Unity runs Awake inside AddComponent for an active GameObject, which is what
					// sets m_instance before the return below.
					gameObject.AddComponent<MultiChatManager>();
				}
			}
			return MultiChatManager.m_instance;
		}

		public bool IsUpdated
		{
			get
			{
				return this.m_IsUpdated;
			}
			set
			{
				this.m_IsUpdated = value;
			}
		}
		
		private void Awake()
		{
			// A second component removes only itself, not its GameObject, leaving the first
			// instance in place.
			if(m_instance != null)
			{
				UnityEngine.Object.Destroy(this);
				return;
			}
			m_instance = this;
		}

		/// <summary>
		/// 送信したデータのリスト
		/// </summary>
		public MESSAGE_DATA[] SendList
		{
			get
			{
				// Returns a copy, so callers cannot alter the stored list.
				return this.m_sendMessage.ToArray();
			}
		}

		/// <summary>
		/// 受信したデータのリスト
		/// </summary>
		public MESSAGE_DATA[] ReceivedList
		{
			get
			{
				return this.m_receivedMessage.ToArray();
			}
		}

		/// <summary>
		/// 送信リストにデータを登録
		/// </summary>
		/// <param name="playerId">プレイヤーID</param>
		/// <param name="fixedPhraseId">定型文ID</param>
		/// <returns>送信できなかったらfalse</returns>
		public bool RegisterSentData(int playerId, int fixedPhraseId)
		{
			// With no confirm callback registered every send is accepted; a rejection returns
			// before anything is stored or notified.
			if(this.m_canSendMethod != null && this.m_canSendMethod(playerId) == false)
			{
				return false;
			}

			this.m_sendMessage.Add(new MESSAGE_DATA(playerId, fixedPhraseId));

			this.IsUpdated = true;

			//通知処理を呼び出し
			if(this._sendMethodEvent != null)
			{
				// Subscribers run after the list and flag are updated, so they can read the new
				// entry from SendList.
				this._sendMethodEvent(playerId, fixedPhraseId);
			}
			return true;
		}

		/// <summary>
		/// 受信リストにデータを登録
		/// </summary>
		/// <param name="playerId">プレイヤーID</param>
		/// <param name="fixedPhraseId">定型文ID</param>
		public void RegisterReceiveData(int playerId, int fixedPhraseId)
		{
			this.m_receivedMessage.Add(new MESSAGE_DATA(playerId, fixedPhraseId));
			this.IsUpdated = true;

			//通知処理を呼び出し
			if(this._receiveMethodEvent != null)
			{
				this._receiveMethodEvent(playerId, fixedPhraseId);
			}
		}

		/// <summary>
		/// 送信時の通知処理を追加
		/// </summary>
		/// <param name="method"></param>
		public void RegisterSendMethod(MultiChatManager.SendMethod method)
		{
			this._sendMethodEvent += method;
		}

		/// <summary>
		/// 受信時の通知処理を追加
		/// </summary>
		/// <param name="method"></param>
		public void RegisterReceiveMethod(MultiChatManager.ReceiveMethod method)
		{
			this._receiveMethodEvent += method;
		}
		
		/// <summary>
		/// 送信可能か確認する処理を追加
		/// </summary>
		/// <param name="method"></param>
		public void RegisterConfirmSendMethod(MultiChatManager.IsCanSendMethod method)
		{
			// Assignment replaces any earlier callback, unlike the += used for notifications;
			// passing null removes the check.
			this.m_canSendMethod = method;
		}

		/// <summary>
		/// 送信
		/// </summary>
		public void Send(int fixedPhraseId)
		{
			if (this.m_sendCount >= 2)
			{
				return;
			}
			
			CoopBattle.CoopBattleCmdAccess.SendChatMessage(fixedPhraseId);
			// The count rises only after SendChatMessage returns; two sends without a release make
			// the third call return without sending.
			this.m_sendCount++;
		}

		/// <summary>
		/// 送信可能数減少
		/// </summary>
		public void SubstractSendCount()
		{
			if (this.m_sendCount > 0)
			{
				this.m_sendCount--;
			}
		}


		public delegate bool IsCanSendMethod(int playerId);

		public delegate void SendMethod(int playerId, int fixedPhraseId);

		public delegate void ReceiveMethod(int playerId, int fixedPhraseId);
	}
}
