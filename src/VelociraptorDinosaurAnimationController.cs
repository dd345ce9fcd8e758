/*
 * Drives a dinosaur's Animation component by cross-fading named clips, with a fade length chosen
 * for each action. Attack and Hurt move their clip to a higher layer and limit it to
 * BonesToBeMixed, so it blends over the locomotion clip. On death, MakeRagdoll hides the live
 * object, pushes a ragdoll copy, then starts coroutines that make its bodies kinematic after five
 * seconds and destroy it after thirty. Reset stops both coroutines by name and destroys the
 * ragdoll instance.
 */
#region Using Directives

using System.Collections;
using UnityEngine;

#endregion

public class VelociraptorDinosaurAnimationController : DinosaurAnimationController
{
    #region Constants

    /// <summary>
    /// Cross-fade durations in seconds passed to CrossFade; a short value such as 0.1 for death
    /// switches clips almost at once.
    /// </summary>
    private const float _kFadeLengthIdle = 1.0f;
    private const float _kFadeLengthWalk = 0.5f;
    private const float _kFadeLengthRun = 0.5f;
    private const float _kFadeLengthAttack = 0.2f;
    private const float _kFadeLengthHurt = 0.5f;
    private const float _kFadeLengthDeath = 0.1f;

    #endregion

    #region Member Variables

    private GameObject _ragdoll;

    #endregion

    #region Behavior

    public override void Idle()
    {
        DinosaurGameObject.animation.CrossFade(_kAnimIdle, _kFadeLengthIdle);
    }

    public override void Walk()
    {
        DinosaurGameObject.animation.CrossFade(_kAnimWalk, _kFadeLengthWalk);
    }

    public override void Run()
    {
        // The run clip starts at double speed here; SetSpeed can later overwrite this with the
        // dinosaur's actual speed.
        DinosaurGameObject.animation[_kAnimRun].speed = 2.0f;
        DinosaurGameObject.animation.CrossFade(_kAnimRun, _kFadeLengthRun);
    }

    public override void Attack()
    {
        // Make the animation use a higher layer. By doing this we make sure only this animation is blended with the animations already playing.
        DinosaurGameObject.animation[_kAnimAttack].layer = 5;
        // AddMixingTransform with recursive true also takes in each bone's children; the loop runs
        // on every Attack call.
        for (int i = 0; i < BonesToBeMixed.Length; i++)
        {
            DinosaurGameObject.animation[_kAnimAttack].AddMixingTransform(BonesToBeMixed[i], true);
        }

        DinosaurGameObject.animation.CrossFade(_kAnimAttack, _kFadeLengthAttack);
    }

    public override void Hurt()
    {
        // Make the animation use a higher layer. By doing this we make sure only this animation is blended with the animations already playing.
        DinosaurGameObject.animation[_kAnimHurt].layer = 6;
        // Layer 6 is above the attack's layer 5, so on the mixed bones a hurt clip takes
        // precedence over an attack.
        for (int i = 0; i < BonesToBeMixed.Length; i++)
        {
            DinosaurGameObject.animation[_kAnimHurt].AddMixingTransform(BonesToBeMixed[i], true);
        }

        DinosaurGameObject.animation.CrossFade(_kAnimHurt, _kFadeLengthHurt);
    }

    public override void Death(Vector3 direction)
    {
        DinosaurGameObject.animation.CrossFade(_kAnimDeath, _kFadeLengthDeath);
    }

    public override void EatPlayer()
    {
        // Reuses the run fade length, since there is no separate eat constant.
        DinosaurGameObject.animation.CrossFade(_kAnimEatPlayer, _kFadeLengthRun);
    }

    /// <summary>
    ///     Reset the animation controller
    /// </summary>
    public override void Reset()
    {
        // Coroutines are stopped by their string names, which matches how MakeRagdoll starts them,
        // so a pending freeze or destroy cannot act on a later ragdoll.
        StopCoroutine("Freeze");
        StopCoroutine("DestroyRagdoll");
        Destroy(RagdollInstance);
    }

    /// <summary>
    ///     Set speed of animation according to actual speed of dino
    /// </summary>
    /// <param name="dinosaurWanderState"></param>
    /// <param name="speed"></param>
    public override void SetSpeed(DinosaurWanderState dinosaurWanderState, float speed)
    {
        // Only Walk and Run clip speeds follow the movement speed; any other wander state leaves
        // clip speeds unchanged.
        switch (dinosaurWanderState)
        {
            case DinosaurWanderState.Walk:
                DinosaurGameObject.animation[_kAnimWalk].speed = speed;
                break;
            case DinosaurWanderState.Run:
                DinosaurGameObject.animation[_kAnimRun].speed = speed;
                break;
        }
    }

    /// <summary>
    /// Stops all animations.
    /// </summary>
    public override void Stop()
    {
        DinosaurGameObject.animation.Stop();
    }

    #endregion

    #region Private Functions

    private IEnumerator Freeze()
    {
        yield return new WaitForSeconds(5.0f);

        // After the delay, making every child body kinematic stops physics from moving the ragdoll
        // any further.
        Rigidbody[] rigidBodies = RagdollInstance.GetComponentsInChildren<Rigidbody>();

        for (int index = 0; index < rigidBodies.Length; index++)
        {
            rigidBodies[index].isKinematic = true;
        }
    }

    private IEnumerator DestroyRagdoll(float time)
    {
        yield return new WaitForSeconds(time);

        if (RagdollInstance != null)
        {
            Destroy(RagdollInstance);
        }
    }

    public override void MakeRagdoll(Vector3 direction, Quaternion ragdollRotation)
    {
        // The ragdoll is created only once; a second call reuses the existing instance and applies
        // another impulse.
        if (RagdollInstance == null)
        {
            RagdollInstance =
                (GameObject) Instantiate(DinosaurRagDoll, DinosaurGameObject.transform.position,
                                         DinosaurGameObject.transform.rotation);
        }

        if (RagdollInstance != null)
        {
            DinosaurGameObject.SetActiveRecursively(false);

            RagdollRoot ragdollRoot = (RagdollRoot) RagdollInstance.GetComponent(typeof (RagdollRoot));
            // The impulse is the direction scaled by 20; for example, a direction of (0,0,1) gives
            // (0,0,20), applied instantly to the root bone.
            ragdollRoot.RagdollRootBone.AddForce(direction*20.0f, ForceMode.Impulse);
            StartCoroutine("Freeze");
            // The 30-second delay is passed as the coroutine argument; DestroyRagdoll checks for
            // null because the instance may already be gone.
            StartCoroutine("DestroyRagdoll", 30f);
        }
    }

    #endregion
}
