/*
 * Base scroll-list element for unit icons. Initialize stores an index, a selector and a click
 * callback, and IconData is read by casting the base data to UnitIcon.DATA. Status and selected
 * type live in local serialized fields and are also copied into the icon data. Their setters, like
 * SetSelectIndex, push the updated data to the selector through SetViewData whenever one is
 * assigned. SetupData stores the data through the base class, then calls the overridable
 * UpdateIconData hook so subclasses can refresh visuals. Subclasses override ElementType to report
 * their kind.
 */
using UnityEngine;
using System;

namespace composeScene.Layout
{
	internal class IconElementObject : Common.Menu.Scroll.ElementObject
	{
		
		[Serializable]
		public enum SelectedType
		{
    NONE = -1,
    NOT_SELECTED,       //! 非選択
    SELECTED,       //! 選択
		}
		
		[Serializable]
		public enum Type
		{
			NONE = -1,          //! 無し
			REMOVE,
			UNIT_COMPOSE,
			BUILD_UP_BASE,
			BUILD_UP_MATERIAL,
			EVOLUTION,
			UNIT_OVERVIEW,
			PVP_BATTLE
		}
		
		[Serializable]
		public enum Status
		{
			NONE = -1,          //! 無し
			PASSIVE,       //! 特に機能していない
			FREE,          //! 空いている
			SELECTED       //! すでに選択されている（アイコンの点滅など）
		}

		[SerializeField] protected IconSelector _selector = null;

		protected IconElementClickMethod _clickCallback = null;
		
		/// <summary>
		/// Both fields start at NONE until SetSelected or a subclass sets them. IsFree, IsSelected
		/// and IsPassive read _status, not the copy held in the icon data.
		/// </summary>
		[SerializeField] protected IconSelectedType _selectedType = IconSelectedType.NONE;
		[SerializeField] protected IconStatus _status = IconStatus.NONE;

		/// <summary>
		/// Stays -1 until Initialize runs; RemoveButton passes -1 itself.
		/// </summary>
		protected int _index = -1;

		/// <summary>
		/// この要素のタイプを取得
		/// </summary>
		public virtual int ElementType
		{
			get
			{
				// IconScrollManage compares ElementType with the data's DataType when it reuses
				// pooled elements, so subclasses override this base value of -1.
				return -1;
			}
		}

		/// <summary>
		/// アイコンのデータを取得
		/// </summary>
		public UnitIcon.DATA IconData
		{
			get {
				// This cast reads whatever SetupData last stored, so members that dereference
				// IconData need data to be set first.
				return (UnitIcon.DATA)_data;
			}
		}

		/// <summary>
		/// 使用されているアイコンの挙動を取得
		/// </summary>
		protected IconSelectorType selectorType
		{
			get
			{
				return IconData.IconSelectorType;
			}
		}

		/// <summary>
		/// 指定のサブ・ペインで使用できるか
		/// </summary>
		public bool Passable
		{
			get
			{
				return IconData.enableSubPane;
			}
		}

		protected IconSelectedType selectedType
		{
			get
			{
				return _selectedType;
			}
			set
			{
				_selectedType = value;
				// The icon data keeps the same value as the field so the selector's view, built
				// from IconData, shows the change.
				IconData.IconSelectedType = value;

				if (_selector != null)
				{
					_selector.SetViewData(IconData);
				}
			}
		}

		protected IconStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;

				IconData.IconStatus = value;
				if (_selector != null)
				{
					_selector.SetViewData(IconData);
				}
			}
		}

		/// <summary>
		/// Returns this so creation code can chain AddComponent and Initialize and cast the result,
		/// as RemoveButton.CreateObject does.
		/// </summary>
		protected IconElementObject Initialize(int index, IconSelector selector, IconElementClickMethod callback)
		{
			_index = index;
			_selector = selector;
			_clickCallback = callback;

			return this;
		}

		protected virtual void OnClickButton()
		{
		}

		/// <summary>
		/// データ情報の設定
		/// </summary>
		public override void SetupData(Common.Menu.Scroll.DATA data)
		{
			base.SetupData(data);

			// The base call must come first so UpdateIconData sees the newly stored IconData.
			UpdateIconData();
		}

		/// <summary>
		/// 画像情報などの切り替え
		/// </summary>
		public virtual void UpdateIconData()
		{
		}

		/// <summary>
		/// 選択された要素番号の切り替え
		/// </summary>
		public virtual void SetSelectIndex(int index)
		{
			IconData.subIndex = index;

			if (_selector != null)
			{
				_selector.SetViewData(IconData);
			}
		}

		/// <summary>
		/// 選択された配列の番号を取得
		/// </summary>
		public int GetSubIndex()
		{
			return IconData.subIndex;
		}

		public virtual void SetSelected(bool flag)
		{
			// SetSelected(true) gives SELECTED/SELECTED; false gives FREE/NOT_SELECTED, so a
			// deselected icon counts as free, not passive. Each setter calls SetViewData, so the
			// selector is updated twice.
			status = (flag) ? IconStatus.SELECTED : IconStatus.FREE;
			selectedType = (flag) ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;
		}

		public virtual bool IsFree()
		{
			return (_status == IconStatus.FREE);
		}

		public virtual bool IsSelected()
		{
			return (_status == IconStatus.SELECTED);
		}

		public virtual bool IsPassive()
		{
			return (_status == IconStatus.PASSIVE);
		}

		protected UnitIconSetter GetIconSetter()
		{
			// An existing UnitIconSetter is reused; one is added and initialized only on the first
			// call for this game object.
			UnitIconSetter IconSetter = gameObject.GetComponent<UnitIconSetter>();

			if (IconSetter == null)
			{
				IconSetter = gameObject.AddComponent<UnitIconSetter>();
				IconSetter.Initialize();
			}

			return IconSetter;
		}
	}
}
