/// <summary>
/// Six evil caveman AI states, from Idle 0 to Dead 5.
/// </summary>
public enum EvilCaveManAIState
{
	Idle = 0,
	Patrol,
	Chase,
	ShortRangeAttack,
	LongRangeAttack,
	Dead
};
