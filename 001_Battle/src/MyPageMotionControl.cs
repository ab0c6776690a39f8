/*
 * Drives a character Animator through the MOT_STATE motions and keeps the right-hand weapon object
 * and blinking in step with them. InitializeState only stores a pose. Start finds the weapon
 * objects, gets the BlinkController and ModelObject from the parent, and then applies the stored
 * pose. ChangeMotionState sets the animator parameters and hands off to PlayState. PlayState
 * cross-fades to the named state, toggles the weapon and restores blinking. anim must already be
 * assigned, serialized or through SetMotionControl, before Start runs.
 */
using UnityEngine;
using Common.Unit;
using Battle;

public class MyPageMotionControl : MonoBehaviour
{
	/// <summary>
	/// Each value is cast to the animator's "state" integer, so the order is significant: MT_WAIT
	/// is 0 and MT_TRAINING_02 is 14.
	/// </summary>
	public enum MOT_STATE
	{
		MT_WAIT = 0,
		MT_WALK,
		MT_RUN,
		MT_SLEEP,
		MT_GUNCARE,
		MT_SALUTE_WAIT,
		MT_SALUTE,
		MT_WAIT_03,
		MT_WAIT_04,
		MT_TALK_01,
		MT_TALK_02,
		MT_TALK_03,
		MT_STRETCH,
		MT_TRAINING_01,
		MT_TRAINING_02,
		MT_MAX,
	};

	[SerializeField]
	Animator				anim;
	GameObject				handLMyweapon;
	GameObject				handRMyweapon;
	MOT_STATE				curState;
	int						pickUpArm;
	BlinkController			blink;
	ModelObject				objType;

	public void SetMotionControl( Animator anim )
	{
		this.anim = anim;
	}

	/// <summary>
	/// The pose is only applied in Start, so calling this after Start changes nothing until
	/// ChangeMotionState is called.
	/// </summary>
	public void InitializeState( MOT_STATE state, int arm )
	{
		curState = state;
		pickUpArm = arm;
	}

	void Start ()
	{
		handLMyweapon = UT.SearchObject( gameObject, "L_Myweapon");
		if (null != handLMyweapon) { handLMyweapon.SetActive( false );}

		handRMyweapon = UT.SearchObject( gameObject, "R_Myweapon");
		if (null != handRMyweapon) { handRMyweapon.SetActive( false );}

		Transform parent = this.transform.parent;
		blink = parent.GetComponent<BlinkController>();
		objType = parent.GetComponent<ModelObject>();

		// 初期姿勢設定
		ChangeMotionState( curState, pickUpArm);
	}

	void Update ()
	{
		// 前のモーションで持っていた武器が戻される前に次のモーションに切り替わったときに
		// 手から武器が離れてなくて手もみあげが反応しなくなる問題を修正
		if (null != anim)
		{
			// Checked every frame, so the right-hand weapon is hidden as soon as the base layer
			// reaches GunCare01c, whatever motion was last requested.
			if( anim.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.GunCare01c") )
			{
				if (null != handRMyweapon && true == handRMyweapon.activeSelf)
				{
					handRMyweapon.SetActive( false );
				}
			
			}
		}
	}

	public void ChangeMotionState( MOT_STATE state, int arm )
	{
		MOT_STATE	next = state;
		bool	leftmot = false;

		// talk card時、左右を判断させる。
		// ※talk cardは全部で３種類
		if(  (next == MOT_STATE.MT_TALK_01) ||
			 (next == MOT_STATE.MT_TALK_02) ||
			 (next == MOT_STATE.MT_TALK_03)
			)
		{
			// Arm 1 means left and any other value means right, the same rule PlayState uses to
			// pick the Talk state names.
			leftmot = (arm == 1) ? true : false;
		}
		else if (next != MOT_STATE.MT_GUNCARE)
		{
			// Talk and gun-care motions leave gunEnd unchanged, and every other motion resets it.
			anim.SetBool("gunEnd", false );
		}

		anim.SetBool("leftmot", leftmot);
		anim.SetInteger("state", (int)next);
		anim.enabled = true;
		PlayState (next, arm);

	}
	private void PlayState( MOT_STATE motion, int arm )
	{
		MOT_STATE type = motion;
		string state = string.Empty;
		switch( type )
		{
		case MOT_STATE.MT_WAIT:
			state = "WaitState01";
			break;
		case MOT_STATE.MT_WALK:
			state = "Walk01";
			break;
		case MOT_STATE.MT_RUN:
			state = "Run01";
			break;
		case MOT_STATE.MT_SLEEP:
			state = "Sleep01";
			if( blink != null )
			{
				// Sleep switches to texture id 3 and stops blinking, but only when a
				// BlinkController was found on the parent.
				objType.SetTextureId( 3 );
				blink.isBlinkEnabled = false;
			}
			break;
		case MOT_STATE.MT_TALK_01:
			if ( arm == 1 ) { state = "Talk01_l"; }
			else {  state = "Talk01_r"; }
			break;
		case MOT_STATE.MT_GUNCARE:
			state = "GunCare01a";
			break;

		case MOT_STATE.MT_SALUTE_WAIT:
			state = "WaitState02";
			break;
		case MOT_STATE.MT_SALUTE:
			state = "Salute01";
			break;
		case MOT_STATE.MT_WAIT_03:
			state = "WaitState03";
			break;
		case MOT_STATE.MT_WAIT_04:
			state = "WaitState04";
			break;
		case MOT_STATE.MT_TALK_02:
			if ( arm == 1 ) { state = "Talk02_l"; }
			else {  state = "Talk02_r"; }
			break;
		case MOT_STATE.MT_TALK_03:
			if ( arm == 1 ) { state = "Talk03_l"; }
			else {  state = "Talk03_r"; }
			break;
		case MOT_STATE.MT_STRETCH:
			state = "Stretch01";
			break;
		case MOT_STATE.MT_TRAINING_01:
			state = "Training01";
			break;
		case MOT_STATE.MT_TRAINING_02:
			state = "Training02";
			break;
		}

		anim.SetInteger("state", (int)motion);
		// Uses a transition of 0.1 of the target state's length; the state name comes from the
		// switch above.
		anim.CrossFade(state, 0.1f);

		// A visible weapon is hidden for any motion except gun care, and a hidden one is shown
		// only for gun care.
		if (null != handRMyweapon && true == handRMyweapon.activeSelf)
		{
			if (motion != MOT_STATE.MT_GUNCARE) { handRMyweapon.SetActive( false );}
		}
		else if (null != handRMyweapon && motion == MOT_STATE.MT_GUNCARE) { handRMyweapon.SetActive( true );}

		if ( null != blink )
		{
			// Leaving sleep restores texture 0 and turns blinking back on; for example, Sleep
			// followed by Walk takes this branch.
			if( false == blink.isBlinkEnabled && motion != MOT_STATE.MT_SLEEP)
			{
				objType.SetTextureId( 0 );
				blink.isBlinkEnabled = true;
			}
		}
	}
}
