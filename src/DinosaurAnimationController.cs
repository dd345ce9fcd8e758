/*
 * Abstract base for per-species dinosaur animation. It shares the clip names, which must match
 * clips on the Animation component, along with the ragdoll prefab, the bones used for layered
 * mixing, and the live ragdoll instance that subclasses create and destroy.
 */
using UnityEngine;

public abstract class DinosaurAnimationController : MonoBehaviour
{
    //animation name/state constants
    protected const string _kAnimIdle = "Idle";
    protected const string _kAnimWalk = "Walk";
    protected const string _kAnimRun = "Run";
    protected const string _kAnimAttack = "Attack";
    protected const string _kAnimHurt = "Hurt";
    protected const string _kAnimDeath = "Death";
    protected const string _kAnimEatPlayer = "EatPlayer";

    public GameObject DinosaurGameObject;
    public GameObject DinosaurRagDoll = null;
    /// <summary>
    /// Bones that layered clips mix onto; the first also locates the rig root.
    /// </summary>
    public Transform[] BonesToBeMixed;
    public GameObject RagdollInstance = null;

    public abstract void Idle();
    public abstract void Walk();
    public abstract void Run();
    public abstract void Attack();
    public abstract void Hurt();
    public abstract void Death(Vector3 Direction);
    public abstract void MakeRagdoll(Vector3 Direction, Quaternion Rotation);
    public abstract void SetSpeed(DinosaurWanderState dinosaurWanderState, float speed);
    public abstract void Reset();
    public abstract void Stop();
    public abstract void EatPlayer();

    public Transform GetRootTransform()
    {
        // Requires at least one bone, and the first must have a parent; that parent is returned as
        // the root.
        return BonesToBeMixed[0].transform.parent.transform;
    }
}
