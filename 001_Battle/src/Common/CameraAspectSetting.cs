/*
 * Runs once when its camera wakes. It compares the screen's height/width ratio with a band from
 * 9:16 to 10:16. When the ratio falls outside that band, it shrinks the camera viewport to a
 * centred 9:16 box and sets up a skybox background camera to fill the bars. The component then
 * removes itself.
 */
using UnityEngine;

namespace Common
{
    public class CameraAspectSetting : MonoBehaviour
    {
        const float baseAspectX = 9f;
        const float baseAspectY = 16f;
        const float base1 = baseAspectX / baseAspectY;
        const float base2 = (baseAspectX + 1f) / baseAspectY;

        void Awake()
        {
            Camera _this = gameObject.GetComponent<Camera>();
            float sH = Screen.height;
            float sW = Screen.width;
            float AspectVal = sH / sW;

            // Ratios are compared as floored hundredths: base1 gives 56 and base2 gives 62. A
            // 1920x1080 screen (0.5625, which floors to 56) is therefore left as it is.
            int baseVal1 = (int)(Mathf.Floor(base1 * 100f));
            int baseVal2 = (int)(Mathf.Floor(base2 * 100f));
            int nowAspectVal = (int)(Mathf.Floor(AspectVal * 100f));

            Debug.Log("Now AspectVal :" + nowAspectVal + " base1 :" + baseVal1 + " base2 : " + baseVal2);

            Debug.Log("Screen Height :" + Screen.height + "  Screnn Width :" + Screen.width);
            Debug.Log("Screen CurHeight :" + Screen.currentResolution.height + "  Screen CurWidth :" + Screen.currentResolution.width);

            if (baseVal1 > nowAspectVal || nowAspectVal > baseVal2)
            {
                CreateBackgroundCamera();

                if (base1 > AspectVal)
                {
                    // A ratio below base1 narrows the viewport. For example, 2400x1080 gives 0.45
                    // / 0.5625 = 0.8 of the width, starting at x = 0.1.
                    float scaleHeight = AspectVal / base1;
                    Rect rect = new Rect((1.0f - scaleHeight) * 0.5f, 0.0f, scaleHeight, 1.0f);
                    _this.rect = rect;
                    Debug.Log("Height Change Aspect : " + scaleHeight);
                }
                else
                {
                    // Otherwise the height is cut. For example, 1024x768 gives 0.5625 / 0.75 =
                    // 0.75 of the height, starting at y = 0.125.
                    float scaleWidth = base1 / AspectVal;
                    Rect rect = new Rect(0.0f, (1.0f - scaleWidth) * 0.5f, 1.0f, scaleWidth);
                    _this.rect = rect;
                    Debug.Log("Wide Change Aspect : " + scaleWidth);
                }
            }

            GameObject.Destroy(this);
        }

        void CreateBackgroundCamera()
        {
            GameObject _backcam = GameObject.Find("Background Color Camera");

            // An existing background camera, which survives scene loads, is reused and only has
            // its skybox material reapplied.
            if (_backcam != null)
            {
                Material sky = Resources.Load("2D/Atlases/SkyBoxmaterial") as Material;
                RenderSettings.skybox = sky;
                return;
            }


            _backcam = new GameObject("Background Color Camera");
            DontDestroyOnLoad(_backcam);
            Camera newCamera = _backcam.AddComponent<Camera>();

            newCamera.depth = -99.0f;   /// 背景カメラは最背面でロードが終わってから描写する。
            newCamera.fieldOfView = 90f;
            newCamera.farClipPlane = 1.1f;
            newCamera.nearClipPlane = 1.0f;
            // With an empty culling mask this camera draws no objects, only its skybox clear,
            // behind cameras of higher depth.
            newCamera.cullingMask = 0;
            newCamera.depthTextureMode = DepthTextureMode.None;
            newCamera.backgroundColor = Color.white;
            newCamera.renderingPath = RenderingPath.VertexLit;
            newCamera.clearFlags = CameraClearFlags.Skybox;
            newCamera.useOcclusionCulling = false;

            Material skybox = Resources.Load("2D/Atlases/SkyBoxmaterial") as Material;
            Debug.Log("mat name :" + skybox.name);
            RenderSettings.skybox = skybox;
        }
    }
}
