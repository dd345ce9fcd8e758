/// <summary>
/// Audio clip names, with ButtonClick as 0 and the rest numbered in order.
/// </summary>
public enum AudioClipItem
{
	ButtonClick = 0,
	GameMusic,
	GameOver,
	GameComplete,
	MenuMusic
};
