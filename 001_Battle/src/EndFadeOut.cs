using UnityEngine;

/**********************************************************
 * @brief アウトゲームでの時間帯演出のフェードスクリプト
 * @file EndFadeOut.cs
 * @data 2016-03-18
 ***********************************************************/

/// <summary>
/// フェードのクラス
/// </summary>
public class EndFadeOut : MonoBehaviour
{
    /// <summary>
    /// 終了コールバック用デレクター
    /// </summary>
    public delegate void CallEndTw();
    /// <summary>
    /// Only one callback is held; SetCall replaces any earlier one.
    /// </summary>
    CallEndTw endTween_ = null;

    /// <summary>
    /// コールバック用デレクターにセットする
    /// </summary>
    public void SetCall(CallEndTw a)
    {
        endTween_ = a;
    }

    /// <summary>
    /// コールバック
    /// </summary>
    public void TweenFinished()
    {
        //セットされていたらコールバックする.
        if (endTween_ != null)
        {
            // The callback runs before the destroy, so it can still reach these objects.
            endTween_();
        }

        // Destroys the parent, not this object, so the whole fade hierarchy goes and this object
        // with it. This assumes a parent exists; a root object would throw here.
        Transform parentObj = this.transform.parent;
        Destroy(parentObj.gameObject);
    }

    /// <summary>
    /// モンスターを見せる用のTween終了
    /// </summary>
    public void MonitorTweenFinished()
    {
        //セットされていたらコールバックする.
        if (endTween_ != null)
        {
            endTween_();
        }

        // Unlike TweenFinished, this removes only this object and leaves the parent in place.
        Destroy(this.gameObject);
    }
}
