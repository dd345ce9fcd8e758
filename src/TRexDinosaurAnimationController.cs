/// <summary>
/// The T. rex plays the same clips as the compsognathus: idle, walk, run, attack, hurt, death and
/// eat player, with a ragdoll on death.
/// </summary>
public class TRexDinosaurAnimationController : CompsognathusDinosaurAnimationController
{
}
