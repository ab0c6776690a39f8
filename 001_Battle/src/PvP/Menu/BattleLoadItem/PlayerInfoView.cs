/*
 * Fills one side's player panel on the battle loading screen. Start finds the name label and three
 * number groups and sets the fixed texts; SetupPlayerData then writes a name and three numbers.
 */
using Common;
using UnityEngine;

namespace PvP.Menu.BattleLoadItem {
	class PlayerInfoView : BaseUIComponent {
		private readonly static FixedMessageData[] FIXED_MESSAGE_DATAS = new[] {
			new FixedMessageData( "Label_Battle", 415 ),
			new FixedMessageData( "Label_Win", 416 ),
			new FixedMessageData( "Label_Defense", 416 )
		};

		private Type    mType;
		private UILabel mPlayerLabel;

		private GameObject mObject1;
		private GameObject mObject2;
		private GameObject mObject3;

		public PlayerInfoView() { }

		public static PlayerInfoView CreateComponent( GameObject gameObject, Type type ) {
			var component = gameObject.AddComponent<PlayerInfoView>();
			component.Initialzie( type );
			return component;
		}

		private PlayerInfoView Initialzie( Type type ) {
			mType = type;
			return this;
		}

		protected override System.Collections.IEnumerator Start() {
			var obj = SearchObject( gameObject, "Label_Player" );
			mPlayerLabel = obj.GetComponent<UILabel>();

			// ATTACKER picks the first record message; any other type, NONE included, gets the
			// second.
			var temp1 = mType == Type.ATTACKER ? 491 : 492;
			var data = new FixedMessageData( "Label_Record", temp1 );

			SetupFixedMessage( ref data );

			mObject1 = SearchObject( gameObject, "Num_Record02_Set" );
			mObject2 = SearchObject( gameObject, "Num_Record03_Set" );
			mObject3 = SearchObject( gameObject, "Num_Record01_Set" );

			SetupFixedMessageArray( FIXED_MESSAGE_DATAS );

			IsReady = true;
			yield break;
		}

		/// <summary>
		/// Call this only after IsReady, because the label and number groups are found in Start.
		/// The values map out of order: value1 goes to Num_Record02_Set, value2 to
		/// Num_Record03_Set, and value3 to Num_Record01_Set, which alone is passed 5 instead of 4.
		/// </summary>
		public void SetupPlayerData( string playerName, int value1, int value2, int value3 ) {
			mPlayerLabel.text = playerName;

			SetNumber( mObject1, value1, 4, "Main_Num01_" );
			SetNumber( mObject2, value2, 4, "Main_Num01_" );
			SetNumber( mObject3, value3, 5, "Main_Num01_" );
		}

		public enum Type {
			NONE     = 0,
			ATTACKER = 1,
			DEFENDER = 2,
		}
	}
}
