/// <summary>
/// Device kinds from iPad 0 to PC 3; SpriteResizer targets use these.
/// </summary>
public enum DeviceType
{
	iPad = 0,
	AndroidPhone,
	AndroidTablet,
	PC
};
