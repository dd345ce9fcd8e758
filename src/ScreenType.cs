/// <summary>
/// Screen kinds numbered by implicit increment, from HelpScreen at 1 to StatsScreen at 3.
/// </summary>
public enum ScreenType{
	HelpScreen = 1,
	SettingsScreen,
	StatsScreen
};
