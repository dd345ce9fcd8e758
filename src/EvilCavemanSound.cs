/// <summary>
/// Five evil caveman sound kinds, from Idle 0 to Death 4.
/// </summary>
public enum EvilCavemanSound
{
	Idle = 0,
	AttackBoulder,
	AttackClub,
	Hurt,
	Death
};
