/*
 * Shows the player rank-up result dialog. Start builds the dialog canvas and belt effect, then on
 * the next frame fills in the rank, maximum AP and maximum friend count from before and after the
 * battle, plays the intro tweens and starts a timer. Update then moves through a small state
 * machine: when the intro ends it spawns an effect under 2DUI/dlgPanel, waits for a tap or Escape,
 * plays the outro tweens, and when those end destroys the canvas, this object and the effect.
 * Initialize must run before Start reaches the rank reads after its one-frame yield, because they
 * use mBtlResUser.
 */
using UnityEngine;
using System.Collections;
using brivovio;

public class Result_PlayerRankUp : TBmonoBehaviour
{
    public enum RESULT_PLAYERRANK
    {
        NONE = 0,
        INIT,
        UPDATE,
        END,
    };

    /// <summary>
    /// Current phase; Update does nothing while it is NONE, which holds from Initialize until Start
    /// finishes and again after teardown.
    /// </summary>
    private RESULT_PLAYERRANK tbvRank;
    private GameObject tbvCanvas;
    protected int _levelUpValue;
    /// <summary>
    /// Shared by the intro (INIT) and outro (END) waits; StartTime is given a tween duration and
    /// Signal reports when it has passed.
    /// </summary>
    private TBtime mTbtimer;
    private REM_DATA_battle_result_user mBtlResUser;
    /// <summary>
    /// Created when UPDATE is entered, and destroyed together with the canvas in END.
    /// </summary>
    private GameObject mMot;

    public void Initialize(GameObject target, int levelUpValue, REM_DATA_battle_result_user btlResUser)
    {
        _levelUpValue = levelUpValue;
        mBtlResUser = btlResUser;

        tbvRank = RESULT_PLAYERRANK.NONE;
    }

    private IEnumerator Start()
    {
        AttractInput.AttractUserInput.Singleton.Load();

        mTbtimer = new TBtime();

        tbvCanvas = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( _74_CONTENTBASE.NEWRANK_001 );

        // ベルト
        GameObject beltobj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent( _74_CONTENTBASE.EFFECT_TARGET_034 );
        GameObject beltbb = AttractInput.AttractUserInput.Singleton.SearchObject(tbvCanvas, "BB_Belt_Set03");
        // Parenting this way keeps the world position, so local position and scale are reset to
        // pin the belt to the anchor.
        beltobj.transform.parent = beltbb.transform;
        beltobj.transform.localPosition = Vector3.zero;
        beltobj.transform.localScale = Vector3.one;


        yield return null;

        AttractInput.AttractUserInput.Singleton.SettingRodinFont(tbvCanvas);

        // Set01 slots show the values before the battle and Set02 slots the values after; the AP
        // and friend caps are looked up from each rank.
        int beforeRank = mBtlResUser.before.getUserInfo().rank;
        SetRank(beforeRank);

        int beforeAP = g_db.UserParam.get_apMax( beforeRank );
        SetAPMax(beforeAP);

        int beforeFriend = g_db.UserParam.get_friendMax( beforeRank );
        SetFriendMax(beforeFriend);

        int afterRank = mBtlResUser.after.getUserInfo().rank;
        SetNextRank(afterRank);

        int afterAP = g_db.UserParam.get_apMax( afterRank );
        SetNextAPMax(afterAP);

        int afterFriend = g_db.UserParam.get_friendMax( afterRank );
        SetNextFriendMax(afterFriend);

        tbvRank = RESULT_PLAYERRANK.INIT;

        // The returned tween duration drives the timer, so INIT lasts exactly as long as the intro
        // animation.
        float fAnimTime = UIToolCommon.PlayAllChildTween(tbvCanvas, true, false, 1);
        mTbtimer.StartTime(fAnimTime);

        AttractInput.AttractUserInput.Singleton.StopLoading();
    }

    private void Update()
    {
        // Ticked every frame, even in NONE, so Signal sees the elapsed time.
        mTbtimer.Update();

        switch (tbvRank)
        {
            case RESULT_PLAYERRANK.NONE:
                break;
            case RESULT_PLAYERRANK.INIT:
                if (mTbtimer.Signal()) 
                {
                    tbvRank = RESULT_PLAYERRANK.UPDATE;

                    mMot = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent( _74_CONTENTBASE.EFFECT_TARGET_021 );
                    GameObject obj = GameObject.Find( "2DUI/dlgPanel" );
                    // Holds the effect's local position, not its scale; it is saved before
                    // reparenting and restored after, so the same offset applies relative to
                    // dlgPanel.
                    Vector3 scale = mMot.transform.localPosition;
                    mMot.transform.parent = obj.transform;
                    mMot.transform.localScale = Vector3.one;
                    mMot.transform.localPosition = scale;

                }
                break;
            case RESULT_PLAYERRANK.UPDATE:
                Vector2 tapPos = new Vector2();
                bool bInputOK = false;
                // Escape counts as a tap, so either input dismisses the dialog.
                if (TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false))
                {
                    bInputOK = true;
                }
                if( TBinput.GetTap(0, ref tapPos) || bInputOK ) 
                {
                    TBaudio.Play( AUDIO_TABLE.DECIDE_SE_000 );

                    float fAnimTime = UIToolCommon.PlayAllChildTween(tbvCanvas, true, false, 2);
                    mTbtimer.StartTime(fAnimTime);
                    
                    // Switching to END straight away stops later taps from restarting the outro.
                    tbvRank = RESULT_PLAYERRANK.END;
                }
                break;
            case RESULT_PLAYERRANK.END:
                if (mTbtimer.Signal()) 
                {
                    Destroy(tbvCanvas);
                    Destroy(gameObject);

                    // Unity's bool conversion is false for a null or destroyed object, so this
                    // skips an effect that is already gone.
                    if ((bool)mMot) 
                    {
                        Destroy(mMot);
                    }

                    // Destroy is deferred to the end of the frame, so resetting the state stops
                    // any further work here.
                    tbvRank = RESULT_PLAYERRANK.NONE;
                }
                break;
            default:
                break;
        }
    }

    void FontSetting()
    {
        AttractInput.AttractUserInput.Singleton.SettingRodinFont(tbvCanvas);
    }

    /// <summary>
    /// 数値の差し替え処理
    /// </summary>
    /// <param name="tr">SpriteObjectの親</param>
    /// <param name="searchObj">親の子オブジェクトの検索名</param>
    /// <param name="addspritenamelabel">イメージ名</param>
    /// <param name="num">変更する数値</param>
    /// <param name="reverseflg">印字反転</param>
    void SetUserRankUpNum(Transform tr, string[] searchObj, string addspritenamelabel, int num, bool reverseflg)
    {
        // Digit values are placed into the slots in searchObj order; a slot that gets no digit is
        // hidden.
        int[] array = AttractInput.AttractUserInput.Singleton.NumberNumData(num);

        int numIndex = 0;
        int numRate = 1;
        if (reverseflg)
        {
            // Reversed mode walks the array from the end. With a two-element array, the normal
            // order fills 001 with array[0] and 010 with array[1] and hides 100, while the
            // reversed order fills 100 with array[1] and 010 with array[0] and hides 001.
            numIndex = array.Length - 1;
            numRate = -1;
        }

        for (int i = 0; i < searchObj.Length; ++i)
        {
            Transform t = tr.Find(searchObj[i]);
            // A slot missing from the hierarchy is skipped without using up a digit.
            if (null != t)
            {
                // An empty digit array still shows a single 0 in the first listed slot; every
                // other slot is hidden because numIndex is out of range.
                if( array.Length == 0 && i == 0 ) 
                {
                    t.GetComponent<UISprite>().spriteName = string.Format(addspritenamelabel, 0);
                }
                else if (numIndex < array.Length && numIndex > -1)
                {
                    // The format pads the digit to three places, e.g. 7 gives "Num_General01_007".
                    t.GetComponent<UISprite>().spriteName = string.Format(addspritenamelabel, array[numIndex]);
                    numIndex += numRate;
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetRank( int rank )
    {
        // All six setters need tbvCanvas, which Start creates. The before-value setters list slots
        // ones-first, and the after-value setters list them hundreds-first with reverse set.
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_Rank_Set01/Num_Rank_Set01");
        string[] searchObj = { "Num_Rank_001", "Num_Rank_010", "Num_Rank_100" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", rank, false);
    }

    public void SetNextRank(int num)
    {
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_Rank_Set01/Num_Rank_Set02");
        string[] searchObj = { "Num_Rank_100", "Num_Rank_010", "Num_Rank_001" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", num, true);
    }

    public void SetAPMax(int ap)
    {
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_MaxAP_Set01/Num_MaxAP_Set01");
        string[] searchObj = { "Num_MaxAP_001", "Num_MaxAP_010", "Num_MaxAP_100" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", ap, false);
    }

    public void SetNextAPMax(int ap)
    {
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_MaxAP_Set01/Num_MaxAP_Set02");
        string[] searchObj = { "Num_MaxAP_100", "Num_MaxAP_010", "Num_MaxAP_001" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", ap, true);
    }

    public void SetFriendMax(int fm)
    {
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_MaxFriend_Set01/Num_Friend_Set01");
        string[] searchObj = { "Num_Friend_001", "Num_Friend_010", "Num_Friend_100" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", fm, false);
    }

    public void SetNextFriendMax(int fm)
    {
        Transform tr = tbvCanvas.transform.Find("Dialog_Set01/Win_MaxFriend_Set01/Num_Friend_Set02");
        string[] searchObj = { "Num_Friend_100", "Num_Friend_010", "Num_Friend_001" };
        SetUserRankUpNum(tr, searchObj, "Num_General01_{0:000}", fm, true);
    }
}
