/// <summary>
/// Places in the app where AdsManager is asked to show ads.
/// </summary>
public enum Location
{
	MainMenu,
	Garage,
	Preview,
	Pause,
	MissionEnd,
	Quit,
	MoreGames
}
