/// <summary>
/// Enemy kinds: Dinosaur 0, EvilCaveman 1, CaveWomen 2.
/// </summary>
public enum EnemyType
{
	Dinosaur = 0,
	EvilCaveman,
	CaveWomen
};
