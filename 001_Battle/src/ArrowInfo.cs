/// <summary>The attack arrows drawn between units and their reserved targets: shown or hidden (dialogs hide them), and all stopped at a wave's end.</summary>
public static class ArrowInfo
{
	public static bool isVisible = true;
	public static int stopCount;

	public static void SetVisible(bool visible) { isVisible = visible; }

	/// <summary>Every unit's arrows are dropped.</summary>
	public static void StopAll()
	{
		stopCount++;
		if (Battle.ObjectList.Instance == null) return;
		foreach (Battle.ObjectBase o in Battle.ObjectList.Instance.GetObjects()) o.ClearArrows();
	}
}
