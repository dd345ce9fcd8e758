/// <summary>
/// Dialog kinds, of which OK, value 0, is the only one.
/// </summary>
public enum DialogType
{
	OK = 0
};
