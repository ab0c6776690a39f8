/// <summary>
/// ギミック用のガチャタグオブジェクト
/// </summary>
public class GimmickGachaTagObject : LayoutEffect.GachaTagObject
{
	/// <summary>
	/// Adds no behaviour of its own; everything comes from GachaTagObject.
	/// </summary>
	public GimmickGachaTagObject()
	{
	}
}
