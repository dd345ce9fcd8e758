/// <summary>
/// Nine dinosaur states numbered in order, from Idle 0 to Dead 8.
/// </summary>
public enum DinosaurState
{
	Idle = 0,
	Wander,
	Sense,
	Chase,
	Attack,
	EatPlayer,
	Flee,
	Fly,
	Dead
};
