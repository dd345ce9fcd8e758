/*
 * Plays a flying dinosaur's animations through the shared DinosaurAnimationController interface.
 * Walk and Run both cross-fade to the same "Fly" clip, attack and eating play on higher animation
 * layers, and Idle, Hurt and SetSpeed do nothing. MakeRagdoll swaps the live model for a ragdoll,
 * freezes its bodies after five seconds and destroys it after thirty. Reset stops both timers and
 * destroys any ragdoll.
 */
using UnityEngine;
using System.Collections;

public class PterodactylDinosaurAnimationController : DinosaurAnimationController
{
    // Animation parameters

    // How long the animations should blend
    private const float _kFadeLengthWalk = 1.0f;
    /// <summary>
    /// Fade lengths are CrossFade blend times in seconds.
    /// </summary>
    private const float _kFadeLengthAttack = 0.2f;
    private const float _kFadeLengthHurt = 0.5f;
    private const float _kFadeLengthDeath = 0.1f;
    private const float _kFadeLengthEat = 0.2f;
    // Private reference to the instantiated ragdoll
    private GameObject _ragdoll = null;

    public override void Idle()
    {
    }

    public override void Walk()
    {
        DinosaurGameObject.animation.CrossFade("Fly", _kFadeLengthWalk);
    }

    public override void Run()
    {
        DinosaurGameObject.animation.CrossFade("Fly", _kFadeLengthWalk);
    }

    public override void Attack()
    {
        // Layer 5 lets the attack clip override base-layer clips such as Fly while it plays.
        DinosaurGameObject.animation[_kAnimAttack].layer = 5;
        DinosaurGameObject.animation.CrossFade(_kAnimAttack, _kFadeLengthAttack);
    }
    //reason for eliminating this function is we are simplifying the player hit functionality.
    public override void Hurt()
    {
    }

    public override void Death(Vector3 direction)
    {
        DinosaurGameObject.animation.CrossFade(_kAnimDeath, _kFadeLengthDeath);
    }

    public override void Reset()
    {
        // Coroutines started by name are stopped by the same name. Stopping them first keeps an
        // old timer from freezing or destroying the ragdoll after reset.
        StopCoroutine("Freeze");
        StopCoroutine("DestroyRagdoll");
        Destroy(_ragdoll);
    }

    public override void SetSpeed(DinosaurWanderState dinosaurWanderState, float speed)
    {
        switch (dinosaurWanderState)
        {
            case DinosaurWanderState.Walk:
                break;

            case DinosaurWanderState.Run:
                break;
        }
    }

    public override void Stop()
    {
        DinosaurGameObject.animation.Stop();
    }

    /// <summary>
    /// After five seconds every child rigidbody turns kinematic, so the ragdoll stops simulating
    /// and holds its fallen pose.
    /// </summary>
    IEnumerator Freeze()
    {
        yield return new WaitForSeconds(5);

        Rigidbody[] rigidBodies = _ragdoll.GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < rigidBodies.Length; i++)
        {
            rigidBodies[i].isKinematic = true;
        }
    }

    IEnumerator DestroyRagdoll(float time)
    {
        yield return new WaitForSeconds(time);

        if (_ragdoll != null)
        {
            Destroy(_ragdoll);
        }
    }


    public override void MakeRagdoll(Vector3 direction, Quaternion ragdollRotation)
    {
        // Only one ragdoll exists per controller; repeated calls reuse it and start both timers
        // again.
        if (_ragdoll == null)
        {
            _ragdoll = (GameObject)Instantiate(DinosaurRagDoll, DinosaurGameObject.transform.position, ragdollRotation);
            RagdollInstance = _ragdoll;
        }

        if (_ragdoll != null)
        {
            // Hides the whole animated model so only the ragdoll is seen.
            DinosaurGameObject.SetActiveRecursively(false);

            StartCoroutine("Freeze");

            // 30 is the delay in seconds before the ragdoll is destroyed.
            StartCoroutine("DestroyRagdoll", 30f);
        }
    }

    public override void EatPlayer()
    {
        // Lowers the model 2.25 units before the eat clip, which plays on layer 7, above the
        // attack layer.
        DinosaurGameObject.transform.position = new Vector3(DinosaurGameObject.transform.position.x, 
                                                                DinosaurGameObject.transform.position.y - (2.25f), 
                                                                DinosaurGameObject.transform.position.z);
        DinosaurGameObject.animation[_kAnimEatPlayer].layer = 7;
        DinosaurGameObject.animation.CrossFade(_kAnimEatPlayer, _kFadeLengthEat);
    }

    IEnumerator SwitchToStopWithDelay(float time)
    {
        yield return new WaitForSeconds(time);

        DinosaurGameObject.animation.Stop();
    }
}
