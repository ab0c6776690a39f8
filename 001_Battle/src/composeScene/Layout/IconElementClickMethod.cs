/*
 * Delegate type with no return value that receives one UnitIcon.DATA argument.
 */
namespace composeScene.Layout
{
	public delegate void IconElementClickMethod(UnitIcon.DATA data);
}
