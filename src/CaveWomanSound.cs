/// <summary>
/// Cave woman sound kinds: Idle 0, Hurt 1, Death 2.
/// </summary>
public enum CaveWomanSound
{
	Idle = 0,
	Hurt,
	Death
};
