/*
 * Holds one quest row's values, serializable so the fields appear in the inspector. The
 * constructor that takes REM_STRUCT_quest_info copies the server values. It looks up the group,
 * term type, post and browse types and link text from the g_db tables, keyed by quest id or by the
 * looked-up group. Both constructors set the fixed ElementObject width and height, so every row
 * has the same size in the height total kept by the scroll manager.
 */
using System;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	[Serializable]
	internal class DATA : Scroll.DATA
	{
		[SerializeField]
		private int _id;
		[SerializeField]
		private int _questId;
		[SerializeField]
		private int _questGroup;
		[SerializeField]
		private int _state;
		[SerializeField]
		private int _isShowShortage;
		[SerializeField]
		private int _shortage;
		[SerializeField]
		private int _goalAmount;
		[SerializeField]
		private int _dispatchCondition;
		[SerializeField]
		private string _postText = string.Empty;
		[SerializeField]
		private int _termType;
		[SerializeField]
		private int _browseCondition;
		[SerializeField]
		private bool _isNew;
		/// <summary>
		/// These three fields have no SerializeField, so Unity serialization skips them.
		/// </summary>
		private int _dispOrder;
		private DateTime _endDate;
		private int _receiveDate;

		public int id
		{
			get { return this._id; }
			private set { this._id = value; }
		}

		public int questId
		{
			get { return this._questId; }
			private set { this._questId = value; }
		}

		public int questGroup
		{
			get { return this._questGroup; }
			private set { this._questGroup = value; }
		}

		public int state
		{
			get { return this._state; }
			private set { this._state = value; }
		}

		private int isShowShortage
		{
			get { return this._isShowShortage; }
			set { this._isShowShortage = value; }
		}

		/// <summary>
		/// Any nonzero show_shortage value turns on the progress text.
		/// </summary>
		public bool isShowNorma
		{
			get { return this.isShowShortage != 0; }
		}

		public int shortage
		{
			get { return this._shortage; }
			private set { this._shortage = value; }
		}

		public int goalAmount
		{
			get { return this._goalAmount; }
			private set { this._goalAmount = value; }
		}

		/// <summary>
		/// Without shortage display, state 1 gives an empty gauge and any other state a full one.
		/// With it, the goal comes from the QuestParam table, not from goalAmount; e.g. goal 10 and
		/// shortage 4 give (10 - 4) / 10 = 0.6.
		/// </summary>
		public float gaugeAmount
		{
			get
			{
				if (this.isShowShortage == 0)
				{
					return this.state == 1 ? 0f : 1f;
				}
				else
				{
					int goalAmount = g_db.QuestParam.get_goalAmount(this.questId);
					return (float)(goalAmount - this.shortage) / (float)goalAmount;
				}
			}
		}

		public int dispatchCondition
		{
			get { return this._dispatchCondition; }
			private set { this._dispatchCondition = value; }
		}

		public int termType
		{
			get { return this._termType; }
			private set { this._termType = value; }
		}

		public int browseCondition
		{
			get { return this._browseCondition; }
			private set { this._browseCondition = value; }
		}

		public string postText
		{
			get { return this._postText; }
			private set { this._postText = value; }
		}

		public int dispOrder
		{
			get { return this._dispOrder; }
			private set { this._dispOrder = value; }
		}

		public int receiveDate
		{
			get { return this._receiveDate; }
			private set { this._receiveDate = value; }
		}

		public bool isNew
		{
			get { return this._isNew; }
			private set { this._isNew = value; }
		}

		public DateTime endDate
		{
			get { return this._endDate; }
			private set { this._endDate = value; }
		}

		public DATA()
		{
			this._questId = 0;
			this._state = 0;
			this._isShowShortage = 0;
			this._shortage = 0;
			this._goalAmount = 0;
			this._dispatchCondition = 0;
			this._termType = 0;
			// DateTime.MinValue marks "no end date"; ElementObject shows no remaining-time text
			// for it.
			this._endDate = DateTime.MinValue;

            this.SetWidth(ElementObject.WIDTH);
            this.SetHeight(ElementObject.HEIGHT);
		}

		public DATA(REM_STRUCT_quest_info p)
		{
			this._questId = p.quest_id;
			// Group is looked up from the quest id and then keys the QuestType lookups below, so
			// it must be set before them.
			this._questGroup = g_db.QuestParam.get_questTypeLabel(this.questId);
			this._state = p.state;
			this._isShowShortage = p.show_shortage;
			this._shortage = p.shortage;
			this._goalAmount = p.goal_amount;
			// Only the value 1 counts as new.
			this.isNew = p.is_new == 1;
			this.dispOrder = p.disp_order;
			this._dispatchCondition = g_db.QuestType.get_postType(this.questGroup);
			this._termType = g_db.QuestParam.get_termType(this.questId);
			this._browseCondition = g_db.QuestType.get_browseType(this.questGroup);
			int lnk_index = 0;
			// Takes the group's first link entry (index 0).
			this._postText = g_db.QuestType.get_browseURL(this.questGroup, lnk_index);
			// An end_date of 0 becomes MinValue (no deadline); any other value is converted from
			// Unix time.
			this._endDate = (p.end_date == 0) ? DateTime.MinValue : Common.UnixTime.FromUnixTime(p.end_date);
			this._receiveDate = p.receive_date;

            this.SetWidth(ElementObject.WIDTH);
            this.SetHeight(ElementObject.HEIGHT);
		}
	}
}
