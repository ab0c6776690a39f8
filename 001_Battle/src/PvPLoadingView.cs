/*
 * Declares PvPLoadingView, an empty subclass that inherits all of LoadingView's behaviour.
 */
using PvP.Menu;

class PvPLoadingView : LoadingView {
	public PvPLoadingView() { }
}
