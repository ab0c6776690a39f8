/*
 * Types the two lines of a boss warning dialog one character at a time: first the text1 label,
 * then text2. It advances one step each time the accumulated time passes 0.1s. Typing starts only
 * after EndCall_TwennAlpha has been called once, and a second call destroys the dialog.
 * SetAlertText must be called before typing starts, since Update reads both strings. After both
 * strings are shown it waits three more steps and then sets _isEnd.
 */
using UnityEngine;

// ボス出現警告（文字送り表示）
public class BossAlertDlg : MonoBehaviour {
    protected const float WAIT_SPEED = 0.1f;
    protected const float TEXTEND_WAIT_TIME = 0.3f;
    protected string _text1;
    protected string _text2;
    protected float _prevTimer;
    protected float _addTime;
    protected UILabel _text1Label;
    protected int strIndex1;
    protected UILabel _text2Label;
    protected int strIndex2;
    protected bool _loadEnd;
    public bool _isEnd;
    /// <summary>
    /// Counted in typing steps, not seconds, so the end wait lasts about three step intervals.
    /// </summary>
    protected int _textEndWait = 3;

    public void SetAlertText(string text1, string text2) {
        _text1 = text1;
        _text2 = text2;
    }

    private void Start() {
        strIndex1 = 0;
        strIndex2 = 0;
        Transform label = transform.Find("Win_BossAlertDialog/Win_Dialog_Set/Label_ChrName_001");
        if (label != null) {
            _text1Label = label.GetComponent<UILabel>();
        }
        label = transform.Find("Win_BossAlertDialog/Win_Dialog_Set/Label_BossName_001");
        if (label != null) {
            _text2Label = label.GetComponent<UILabel>();
        }
        _addTime = 0f;
        _prevTimer = Time.time;
        _isEnd = false;
    }

    private void Update() {
        if (_loadEnd) {
            // _prevTimer is refreshed only while _loadEnd is true, so the first frame after it
            // turns true adds all the time since Start, and the first character appears at once.
            _addTime += Time.time - _prevTimer;
            if (_addTime > WAIT_SPEED) {
                // The accumulator is reset instead of reduced, so at most one character is added
                // per frame.
                _addTime = 0f;
                if (strIndex1 < _text1.Length) {
                    _text1Label.text = _text1.Substring(0, ++strIndex1);
                } else if (strIndex2 < _text2.Length) {
                    _text2Label.text = _text2.Substring(0, ++strIndex2);
                } else if (_textEndWait > 0) {
                    _textEndWait--;
                } else {
                    _isEnd = true;
                }
            }
            _prevTimer = Time.time;
        }
    }

    public void EndCall_TwennAlpha() {
        if (!_loadEnd) {
            _loadEnd = true;
        } else {
            Destroy(gameObject);
        }
    }
}
