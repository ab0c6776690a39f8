/*
 * Turns a long press on a battle button into switching the user input manager to auto mode.
 * OnPress records each press and release, and Update repeats actionHoldPress every interval
 * seconds while the button is held. Each call made during an active battle counts holdCount down.
 * When the count reaches zero, the button is released, the count is reset to 5 and
 * ChangeAuto(true) is called.
 */
using UnityEngine;
using Battle;
using UserInput;
using GridInput;

namespace UserInput
{
    public class HoldPressBtn : MonoBehaviour
    {
        [SerializeField]
        bool isHold;
        [SerializeField]
        float interval = 0.1f;
        float nextActionTime;
        [SerializeField]
        int holdCount;

        public bool IsPressed { get; private set; }

        private UIImageButton _uiButton;

        // Use this for initialization
        void Start()
        {
            IsPressed = false;
            _uiButton = gameObject.GetComponent<UIImageButton>();
        }

        // Update is called once per frame
        void Update()
        {
            if(_uiButton == null)
            {
                return;
            }
            if(!_uiButton.isEnabled)
            {
                // A disabled button cancels any hold in progress, so counting starts over once the
                // button is enabled again.
                holdCount = 5;
                IsPressed = false;
                return;
            }
            if (IsPressed)
            {
                if (nextActionTime < Time.realtimeSinceStartup)
                {
                    // Uses real time, so the repeat rate does not follow Time.timeScale.
                    nextActionTime = Time.realtimeSinceStartup + interval;
                    actionHoldPress();
                }
            }
        }

        // ボタンが押された（離された）とき呼ばれる
        private void OnPress(bool isPress)
        {
            if (isPress != IsPressed)
            { //押し間違い防止
                holdCount = 5;
            }
            IsPressed = isPress;
            nextActionTime = Time.realtimeSinceStartup + interval; ;
            if (isPress)
            {
                if (isHold)
                {
                    actionHoldPress();
                }
            }
        }

        // ボタンが押された場合のアクションを起こす
        private void actionHoldPress()
        {
            if (!Battle.MissionDatabase.Instance.IsBattleActive)
            {
                return;
            }
            // With holdCount 5 and interval 0.1, an isHold press counts once right away and Update
            // counts the other four, so auto starts about 0.4 seconds in. Without isHold it takes
            // about 0.5 seconds.
            if (holdCount>0)
            {
                holdCount--;
                if (holdCount <= 0)
                {
                    holdCount = 5;
                    IsPressed = false;
                    TBsingletonMonoBehaviour<UserInputMgr>.Instance.ChangeAuto(true);
                }
                return;
            }
        }
    }
}
