/// <summary>The face panels' slot roll at the battle start (StartSlot) and after a continue (StartSlot2): the state the panels read.</summary>
public static class SlotManager
{
	public static bool isSlotStarted;
	public static int slotCount;

	public static void StartSlot() { isSlotStarted = true; slotCount = 1; }

	public static void StartSlot2() { isSlotStarted = true; slotCount = 2; }
}
