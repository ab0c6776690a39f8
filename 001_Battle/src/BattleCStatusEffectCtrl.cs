/*
 * Shows a series of status-change text effects one after another at a fixed position. Each effect
 * spawns a new instance of in-game UI entry 194 and sets its sprite from the effect id. Initialize
 * shows the first entry at once, and Update shows the next one every half second. The component
 * destroys its own GameObject when there is only one entry, or once the index reaches the last
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

// ステータス変化文字の順次表示
public class BattleCStatusEffectCtrl : brivovio.TBmonoBehaviour {
    protected GameObject _stEffect;
    protected TBtime _time;
    /// <summary>
    /// Index into _fAnim of the effect most recently shown. It is also used to name the spawned
    /// font object.
    /// </summary>
    public int _fCurrentDisp;
    public List<int> _fAnim;
    public Vector3 DispPos;
    protected STATE_PHASE _statePhase = STATE_PHASE.NONE;

    /// <summary>
    /// Awake leaves the phase at UPDATE, so Update starts working as soon as Initialize has filled
    /// the list.
    /// </summary>
    private void Awake() {
        _time = new TBtime();
        _statePhase = STATE_PHASE.INIT;
        _fAnim = new List<int>();
        _statePhase = STATE_PHASE.UPDATE;
        DispPos = default(Vector3);
    }

    /// <summary>
    /// Needs at least one id, since _fAnim[0] throws on an empty list.
    /// </summary>
    public void Initialize(Vector3 dispPos, List<int> anims) {
        DispPos = dispPos;
        _fAnim.AddRange(anims);
        _fCurrentDisp = 0;
        CreateFontEffectStatus(DispPos, _fAnim[0]);
        if (_fAnim.Count > 1) {
            _time.StartTime();
        } else {
            Destroy(gameObject);
        }
    }

    public void Update() {
        if (_statePhase == STATE_PHASE.UPDATE && _fAnim.Count > 0) {
            _time.Update();
            // For example, with three ids, ids[0] is shown at Initialize and ids[1] after 0.5s.
            // After 1.0s the index becomes 2, which is at least Count - 1, so Destroy is queued,
            // but ids[2] is still created because Destroy takes effect later.
            if (_time.GetTime() > 0.5f) {
                _fCurrentDisp++;
                if (_fCurrentDisp >= _fAnim.Count - 1) {
                    Destroy(gameObject);
                }
                CreateFontEffectStatus(DispPos, _fAnim[_fCurrentDisp]);
                _time.StartTime();
            }
        }
    }

    public void setActive(bool active) {
        gameObject.SetActive(active);
    }

    public void CreateFontEffectStatus(Vector3 pos, int effectId) {
        GameObject obj = UIMgr.BattleUIManager.Instance.SearchInGameUIInstatiate(194, false);
        obj.transform.position = pos;
        GameObject font = obj.transform.Find("Font_Status_001").gameObject;
        font.GetComponent<UISprite>().spriteName = g_db.UnitStatusTextEffect.get_fontEffectSpriteName(effectId);
        // Produces names such as "Font_Status_000" and "Font_Status_001" from the current index,
        // padded to three digits.
        font.name = "Font_Status_" + _fCurrentDisp.ToString("D3");
        UITweener[] tweeners = font.GetComponents<UITweener>();
        // Each tween is rewound before playing, so a reused instance animates from its start.
        foreach (UITweener tween in tweeners) {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    protected enum STATE_PHASE : int {
        NONE = -1,
        INIT = 0,
        UPDATE = 1,
        FINALIZE = 2,
    }
}
