/// <summary>
/// Destroys its own GameObject when EndAnimation is called.
/// </summary>
public class FontStatusAnimControl : UIAnimationControl {

    public void EndAnimation() {
        Destroy(gameObject);
    }
}
