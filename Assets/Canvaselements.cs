/// <summary>
/// Menu and level numbers shared by the screens that switch menus or levels through
/// Canvasmanager.
/// </summary>
public static class Canvaselements {
	// Canvasmanager.DisplayMenu numbers.
	public const int MENU_SELECTOR = 1;
	public const int MENU_ENDSCREEN_TIMESCHEDULE = 13;

	// Canvasmanager.SwitchToLevel number of the mission level with the clock.
	public const int LEVEL_TUNE = 1;
}
