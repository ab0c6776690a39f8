/*
 * Finds the two digit sprites under this object when Start runs. SetTimeValue then splits a time
 * into digits with NumberNumData and rewrites the end of each sprite's name so it shows that
 * digit.
 */
namespace Battle.UIItem
{
	using System.Collections.Generic;
	using UnityEngine;

	internal class TimerView : BattleBehaviour
	{
		static readonly string[] PivotNames =
		{
			"Num_10",
			"Num_0"
		};

		const int ArrayLen = 2;

		UnityEngine.GameObject[] _pivotObjects = new UnityEngine.GameObject[ArrayLen];

		public static TimerView CreateObject(UnityEngine.GameObject baseObject)
		{
			TimerView component = baseObject.AddComponent<TimerView>();

			return component;
		}

		private void Start()
		{
			for (int i = 0; i < ArrayLen; i++)
			{
				// Start must have run before SetTimeValue, because until then the slots are null.
				this._pivotObjects[i] = BattleBehaviour.SearchObject(base.gameObject, PivotNames[i]);
			}

			this.initialized = true;
		}

		public void SetTimeValue(int time)
		{
			int[] rankingLabelNums = UIMgr.BattleUIManager.Instance.NumberNumData(time);
			int num = 0;

			for (int i = 1; i >= 0; i--)
			{
				if (i < rankingLabelNums.Length)
				{
					num = rankingLabelNums[i];
				}
				else
				{
					// A time with fewer digits than slots shows 0 in each missing slot.
					num = 0;
				}

				this.SetupSpriteNumber(this._pivotObjects[i].GetComponent<UISprite>(), num, 3);
			}
		}

		void SetupSpriteNumber(UISprite spr, int num, int zeros = 3)
		{
			string text = spr.spriteName;
			// Strips the last zeros characters and appends num, zero-padded to that width. A name
			// ending 005 with num 7 and zeros 3 becomes ...007.
			text = text.Remove(text.Length - zeros, zeros);
			string text2 = string.Format("D0{0}", zeros);
			spr.spriteName = text + num.ToString(text2);

			return;
		}

		public void SetActive(bool arg)
		{
			base.gameObject.SetActive(arg);
		}
	}
}
