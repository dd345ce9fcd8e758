/// <summary>
/// Where a trap is placed: a spawn point like the player's, copying its position and rotation at Start.
/// </summary>
public class TrapSpawnPoint : PlayerSpawnPoint
{
}
