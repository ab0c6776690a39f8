/*
 * Holds one present-box entry converted from a REM_STRUCT_present_data record plus a base time,
 * and formats it for display. The constructor copies the raw fields, builds the title text once
 * through Converter.GetTitleMessage, converts the Unix timestamps and fixes the row size. mesDate
 * then gives a relative age for unreceived entries or a timestamp for received ones.
 */
using System;
using Common;
using Common.Menu.Scroll;
using Common.Item;
using UnityEngine;


namespace PresentBox
{
	[Serializable]
	internal class DATA : Common.Menu.Scroll.DATA
	{
		[SerializeField]
		private string _mes_title = string.Empty;
		private int _uid;
		private int _item_type;
		private int _item_id;
		private int _amount;
		private string _main_message;
		private DateTime _base_time;
		private DateTime _created_time;
		private DateTime _received_time;
		private bool _received;
		public DATA(REM_STRUCT_present_data data, DateTime base_time) : base()
		{
			this.uid = data.uid;
			this._item_type = data.type;
			this._item_id = data.id;
			this.amount = data.amount;
			// The title is built once and stored as a string, so it does not follow later changes
			// to the g_db tables.
			this._mes_title = Common.Item.Converter.GetTitleMessage(this._item_type, this._item_id, this.amount);
			this._main_message = data.main_message;
			this._base_time = base_time;
			this._created_time = UnixTime.FromUnixTime(data.created);
			this._received = false;
			// A received value of 0 means the entry is not yet received, and receivedTime then
			// keeps its default value.
			if (data.received != 0)
			{
				this._received_time = UnixTime.FromUnixTime(data.received);
				this._received = true;
			}
			// These values match ElementObject's WIDTH and HEIGHT constants.
			this.SetWidth(686f);
			this.SetHeight(104f);
		}
		public int uid
		{
			get
			{
				return this._uid;
			}
			private set
			{
				this._uid = value;
			}
		}
		public int itemType
		{
			get
			{
				return this._item_type;
			}
			private set
			{
				this._item_type = value;
			}
		}
		public int itemID
		{
			get
			{
				return this._item_id;
			}
			private set
			{
				this._item_id = value;
			}
		}
		public int amount
		{
			get
			{
				return this._amount;
			}
			private set
			{
				this._amount = value;
			}
		}
		public string mesTitle
		{
			get
			{
				return this._mes_title;
			}
			private set
			{
				this._mes_title = value;
			}
		}
		public string mainMessage
		{
			get
			{
				return this._main_message;
			}
			private set
			{
				this._main_message = value;
			}
		}
		private DateTime baseTime
		{
			get
			{
				return this._base_time;
			}
			set
			{
				this._base_time = value;
			}
		}
		private DateTime createdTime
		{
			get
			{
				return this._created_time;
			}
			set
			{
				this._created_time = value;
			}
		}
		public DateTime receivedTime
		{
			get
			{
				return this._received_time;
			}
			private set
			{
				this._received_time = value;
			}
		}
		public bool received
		{
			get
			{
				return this._received;
			}
			private set
			{
				this._received = value;
			}
		}
		public string mesDate
		{
			get
			{
				string result = string.Empty;
				// The age is the base time minus the creation time, shown in the largest whole
				// unit and truncated: 90 minutes gives TotalHours 1.5, so "1時間前". A creation time
				// after the base time makes every total negative, so it falls through to the
				// seconds branch and is clamped to 0.
				TimeSpan timeSpan = this.baseTime.Subtract(this.createdTime);
				if (!this.received)
				{
					if (timeSpan.TotalDays >= 1.0)
					{
						int num = (int)timeSpan.TotalDays;
						result = num.ToString() + "日前";
					}
					else if (timeSpan.TotalHours >= 1.0)
					{
						int num2 = (int)timeSpan.TotalHours;
						result = num2.ToString() + "時間前";
					}
					else if (timeSpan.TotalMinutes >= 1.0)
					{
						int num3 = (int)timeSpan.TotalMinutes;
						result = num3.ToString() + "分前";
					}
					else
					{
						int num4 = (int)timeSpan.TotalSeconds;
						if (num4 < 0)
						{
							num4 = 0;
						}
						result = num4.ToString() + "秒前";
					}
				}
				else
				{
					// Received entries show month, day, hour and minute without zero padding, for
					// example 3月5日9時7分.
					result = string.Concat(new object[]
					{
						this.receivedTime.Month,
						"月",
						this.receivedTime.Day,
						"日",
						this.receivedTime.Hour,
						"時",
						this.receivedTime.Minute,
						"分"
					});
				}
				return result;
			}
		}
	}
}
