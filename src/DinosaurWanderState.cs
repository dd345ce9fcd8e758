/// <summary>
/// Two dinosaur wander paces: Walk is 0 and Run is 1.
/// </summary>
public enum DinosaurWanderState
{
	Walk = 0,
	Run
};
