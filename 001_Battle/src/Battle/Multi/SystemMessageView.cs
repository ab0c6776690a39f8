using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle.Multi.SystemMessageViewItem;

namespace Battle.Multi
{
	/// <summary>
	/// Battle Message Viewer.
	/// </summary>
	public class SystemMessageView : BattleBehaviour
	{
		List<SystemMessageData>		_messageList	= new List<SystemMessageData>();
		MessageObject		_srcMessageObject;
		SystemMessageData		_playMessage	= SystemMessageData.NONE;
		bool _isActive	= false;
		float				_waitViewNone;

		static SystemMessageView	m_Instance = null;
		static readonly string		WAIT_BATTLE_MESSAGE = "戦闘中です…　　　　　　　　　　戦闘中です…　　　　　　　　　　戦闘中です…　　　　　　　　　　";
		static readonly SystemMessageData	WAIT_BATTLE_MESSAGE_DATA = new SystemMessageData( 0, g_db.BattleMultiTelopMessage.get_message(0), -1 );
		/// <summary>
		/// Sorts the higher ngWordEventID first; ties go to the earlier serverUnixTime. Example: ids 3
		/// and 1 give rhs-lhs = -2, so the id-3 entry comes first.
		/// </summary>
		static Comparison< SystemMessageData > s_messageComparison = ( SystemMessageData lhs , SystemMessageData rhs ) => {
			var priority = ( rhs.ngWordEventID - lhs.ngWordEventID );
			if ( priority != 0 )
				return priority;

			return lhs.serverUnixTime - rhs.serverUnixTime;
		};

		public static SystemMessageView Instance { get { return m_Instance; } }

		/// <summary>
		/// Creates the object.
		/// </summary>
		/// <returns>The object.</returns>
		public static SystemMessageView CreateObject()
		{
			if( UIMgr.BattleUIManager.Instance.INGameUIResident2() )
			{
				GameObject pObj = UIMgr.BattleUIManager.Instance.SearchInGameUI( 323 );

				if( pObj == null )
					return null;

				pObj.SetActive( true );

				return pObj.AddComponent<SystemMessageView>();
			}
			return null;
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		void Awake()
		{
			// Only one instance is kept; a later component destroys itself and leaves the first as
			// Instance.
			if( m_Instance != null )
			{
				UnityEngine.Object.Destroy( this );
				return;
			}

			m_Instance = this;
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		void OnEnable()
		{
			if( m_Instance == null )
				m_Instance = this;

			// Re-enabling after Start re-applies the mode, so the view hides again outside MULTI.
			if( _updateInitialized )
				Initialize( BattleDataInfo.InitBattleDataInfo.battleMode );
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		void OnDisable()
		{
			// Only the current instance clears the queue, so a duplicate being disabled cannot
			// wipe the live one.
			if( m_Instance == this )
			{
				SetActive( false );
				_messageList.Clear();
				m_Instance = null;
			}
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		/// <returns>The start.</returns>
		IEnumerator Start ()
		{
			// Start runs before Update uses _srcMessageObject, and _updateInitialized is set last
			// so Update stays idle until the label exists.
			GameObject pObject = SearchObject( gameObject, "Label_SysMes" );

			_srcMessageObject = pObject.AddComponent<MessageObject>();

			UIMgr.BattleUIManager.Instance.SettingRodinFont( gameObject );

			Initialize( BattleDataInfo.InitBattleDataInfo.battleMode );
			
			_updateInitialized = true;
			yield break;
		}
		/// <summary>
		/// Initialize the specified mode.
		/// </summary>
		/// <param name="mode">Mode.</param>
		public void Initialize(Mode mode)
		{
			SetActive( mode == Mode.MULTI );
			gameObject.SetActive( mode == Mode.MULTI );
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		protected void Update()
		{
			if( !_updateInitialized || !_isActive )
				return;

			// MessageID 0 means nothing is showing.
			if( _playMessage.serverUnixTime != 0 )
			{
				if( !_srcMessageObject.IsPlaying() )
				{
					// Time -1 marks a looping message: it repeats until something is queued, then
					// goes back into the queue and the head is shown.
					if( _playMessage.loopCount == -1 )
					{
						if( _messageList.Count > 0 )
						{
							RegisterMessage( ref _playMessage );
							ShowMessagePeek();
						}
						else
							ShowMessage( _playMessage );
					}
					else{
						// Time counts finished plays, not seconds: a message with Time 3 plays
						// three times, then the next queued one is shown.
						if( --_playMessage.loopCount <= 0 )
						{
							_playMessage = SystemMessageData.NONE;
							ShowMessagePeek();
						}
						else
							ShowMessage( _playMessage );
					}
				}

				// The idle timer only grows while nothing is showing; any shown message resets it.
				_waitViewNone = 0;
			}
			else
			{
				_waitViewNone += RealTime.deltaTime;

				// After more than 5 seconds of real time with nothing showing, the waiting notice
				// is played.
				if( _waitViewNone > 5.0f )
					ShowMessage( WAIT_BATTLE_MESSAGE_DATA );
			}
		}
		/// <summary>
		/// Registers the default message.
		/// </summary>
		public void RegisterDefaultMessage()
		{
			// ClearMessage runs first because it calls Remove on the playing entry before the list
			// is emptied.
			ClearMessage();
			_messageList.Clear();
			// Priority 1, message 0, looping, shown at once while active; otherwise it is queued.
			RegisterMessage( 1, 0, -1, true );
		}
		/// <summary>
		/// Registers the message.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="message_id">Message ID.</param>
		public void RegisterMessage( int priority, int message_id, int time = 0, bool is_exec = true )
		{
			string message = g_db.BattleMultiTelopMessage.get_message(message_id);

			RegisterMessage( priority, message, time, is_exec );
		}
		/// <summary>
		/// Registers the message.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="message">Message.</param>
		public void RegisterMessage( int priority, string message, int time = 0, bool is_exec = true )
		{
			// While active, an exec message replaces the current one at once, whatever its
			// priority; otherwise it is queued in priority order.
			if( _isActive && is_exec )
			{
				ShowMessage( new SystemMessageData( priority, message, time ) );
			}
			else
			{
				_messageList.Add( new SystemMessageData( priority, message, time ) );
				// The list is re-sorted on each add so index 0 is always the next message to show.
				_messageList.Sort( s_messageComparison );
			}
		}
		/// <summary>
		/// Registers the message.
		/// </summary>
		/// <param name="data">Data.</param>
		void RegisterMessage( ref SystemMessageData data)
		{
			RegisterMessage( data.ngWordEventID, data.systemMessageString, data.loopCount, false );
		}

		/// <summary>
		/// Clears the message.
		/// </summary>
		public void ClearMessage()
		{
			if( _playMessage.serverUnixTime != 0 )
				_messageList.Remove( _playMessage );

			_srcMessageObject.Reset();
			_playMessage = SystemMessageData.NONE;
		}
		/// <summary>
		/// Shows the message peek.
		/// </summary>
		void ShowMessagePeek()
		{
			// An empty queue leaves _playMessage as it is.
			if( _messageList.Count > 0 )
			{
				ShowMessage( _messageList[0] );
				// The head is removed only after it has been handed to ShowMessage.
				_messageList.Remove( _messageList[0] );
			}
		}

		/// <summary>
		/// Shows the message.
		/// </summary>
		/// <param name="data">Data.</param>
		void ShowMessage( SystemMessageData data )
		{
			_srcMessageObject.Play( data.systemMessageString );
			_playMessage = data;
		}

		/// <summary>
		/// Sets the active.
		/// </summary>
		/// <param name="flag">If set to <c>true</c> flag.</param>
		public void SetActive( bool flag )
		{
			_isActive = flag;
		}
	}
}

internal class MultiSystemMessageView : MonoBehaviour
{
}
