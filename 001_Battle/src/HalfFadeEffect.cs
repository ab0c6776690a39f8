/*
 * Builds a black, semi-transparent sprite that covers either its own widget rectangle or the whole
 * 2DUI panel, and keeps its alpha in step with _alphaValue. Start replaces the object's UIWidget
 * with a UISprite that uses the Com_White sprite from an instantiated atlas prefab, tinted black.
 */
using UnityEngine;

// 半透明の黒いフェード
public class HalfFadeEffect : MonoBehaviour {
    public float _alphaValue;
    public int _depthValue;
    public bool _baseRect;
    protected UITexture _uiTex;
    protected UISprite _sprite;

    private void Start() {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        UIPanel panel = GameObject.Find("2DUI").GetComponent<UIPanel>();
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        _sprite = gameObject.AddComponent<UISprite>();
        string atlasPath = "2D/InGame/Atlases/Ingame_Cur001";
        GameObject atlasObj = Object.Instantiate(Resources.Load(atlasPath, typeof(GameObject))) as GameObject;
        UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
        _sprite.atlas = atlas;
        _sprite.spriteName = "Com_White";
        _sprite.color = new Color(0f, 0f, 0f, _alphaValue);
        int width = 0;
        int height = 0;
        // With _baseRect and a widget, the size comes from the widget's local corners and the
        // sprite takes the widget's depth. Otherwise the size is the panel clip width and the
        // root's manual height, each plus 30, centred on the panel. For example, a clip width of
        // 1280 gives 1310.
        if (_baseRect && widget != null) {
            width = (int)(widget.localCorners[3].x - widget.localCorners[0].x);
            height = (int)(widget.localCorners[2].y - widget.localCorners[0].y);
            _depthValue = widget.depth;
        } else {
            width = (int)(panel.baseClipRegion.z + 30f);
            height = root.manualHeight + 30;
            transform.position = panel.transform.position;
        }
        // The widget is removed only after its corners and depth have been read.
        Destroy(widget);
        _sprite.depth = _depthValue;
        _sprite.width = width;
        _sprite.height = height;
        _sprite.SetDirty();
    }

    private void FixedUpdate() {
        // Reapplied every physics step, so later changes to _alphaValue show up on the sprite.
        _sprite.color = new Color(0f, 0f, 0f, _alphaValue);
    }
}
