/*
 * Entry point of the boot scene. Start disposes any running attract input, and Update hands
 * control to CommonMoveScene to load the scene named in _bootSceneName. Unity runs Start before
 * the first Update, so the disposal always comes before the switch.
 */
using UnityEngine;

using P01GameUtility.SceneManage;
using brivovio;
using Common.Customize.Gesture;
using Common.Menu;

namespace boot
{
    public class BootMain : TBmonoBehaviour
    {
        //--------------------------------------------------

        public string _bootSceneName;

        //--------------------------------------------------

        void Awake()
        {
        }

        // same as void Start() for MonoBehaviour
        void Start()
        {
            if( AttractInput.AttractUserInput.Singleton != null ) {
                AttractInput.AttractUserInput.Singleton.DisposeAttract();
            }
        }

        void Update()
        {
            CommonMoveScene.MoveScene( _bootSceneName );
        }
    }
}
