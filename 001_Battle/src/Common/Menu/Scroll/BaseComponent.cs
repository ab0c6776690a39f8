/*
 * A base class for the scroll UI components, holding initialized and active flags that subclasses
 * check before doing work, plus static helpers. These helpers search a hierarchy by name, attach a
 * label setter through a subtree and rewrite the numeric suffix of a sprite name.
 */
using UnityEngine;
using System.Collections;



namespace Common.Menu.Scroll
{

	public class BaseComponent : MonoBehaviour
	{
		[SerializeField] protected bool _initialized = false;
		[SerializeField] protected bool _active = false;

		/// <summary>
		/// Depth-first, pre-order search that tests go itself first and returns the first match. It
		/// returns null if nothing in the subtree has that name.
		/// </summary>
		public static GameObject SearchObject( GameObject go, string name )
		{
			Transform tra = go.transform;
			if( tra.name.Equals( name ) )
			{
				return tra.gameObject;
			}
			
			for( int i = 0; i < tra.childCount; ++i )
			{
				Transform childTra = tra.GetChild( i );
				if( childTra != null )
				{
					GameObject result = SearchObject( childTra.gameObject, name );
					if( result != null )
					{
						return result;
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Recurses over go and all its descendants.
		/// </summary>
		protected static void AttachFont( GameObject go )
		{
			if( go != null )
			{
				UILabel[] labels = go.GetComponents<UILabel>();
				if( labels != null )
				{
					go.AddComponent<composeScene.ComposeLabelSetter>();
				}
				
				Transform tra = go.transform;
				for( int i = 0; i < tra.childCount; ++i )
				{
					AttachFont( tra.GetChild( i ).gameObject );
				}
			}
		}

		/// <summary>
		/// Swaps the last digitCount characters of the sprite name for num zero-padded to that
		/// width. For example, "num_000" with num 7 and digitCount 3 uses format "D03" and becomes
		/// "num_007", while a num with more digits is written in full. The name must be at least
		/// digitCount long or Remove throws.
		/// </summary>
		protected static void SetupSpriteNum( UISprite sprite, int num, int digitCount = 3)
		{
			string s = sprite.spriteName;
			s = s.Remove( s.Length - digitCount, digitCount );
			string format = string.Format( "D0{0}", digitCount );
			sprite.spriteName = s + num.ToString( format );
		}

		public bool initialized
		{
			get{ return _initialized; }
			set{ _initialized = value; }
		}
		/// <summary>
		/// The default Start marks the component ready immediately; subclasses override it to do
		/// their own setup first.
		/// </summary>
		protected virtual IEnumerator Start(){
			_initialized = true;
			yield break;
		}
		public virtual void SetActive( bool active ){
			_active = active;
		}
		public virtual bool IsActive(){
			return _active;
		}
	}

}
