/*
 * Plays the stegosaurus animations through the legacy Animation component, cross-fading each state
 * with its own fade length. Attack and Hurt run on higher layers restricted to BonesToBeMixed, so
 * they blend over the walk or run cycle. On death, MakeRagdoll hides the model and spawns a
 * ragdoll. The Freeze and DestroyRagdoll coroutines, started by name, later stop its physics and
 * remove it. Reset stops both coroutines and destroys the ragdoll.
 */
using UnityEngine;
using System.Collections;

public class StegosaurusDinosaurAnimationController : DinosaurAnimationController
{
    #region Local Defines
    /// <summary>
    /// Cross-fade durations in seconds; the attack blends in fastest, at 0.2.
    /// </summary>
    const float _kFadeLengthIdle = 1f;
    const float _kFadeLengthWalk = 1f;
    const float _kFadeLengthRun = 0.5f;
    const float _kFadeLengthAttack = 0.2f;
    const float _kFadeLengthHurt = 0.5f;
    const float _kFadeLengthDeath = 0.5f;
    #endregion
    #region Local Members
    GameObject _ragdoll;
    #endregion
    #region DinosaurController Implementation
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
        DinosaurGameObject.animation.CrossFade(_kAnimRun, _kFadeLengthRun);
    }
    
    /// <summary>
    /// Layer 5 is above the default layer 0. Recursive mixing transforms limit the attack to the
    /// listed bones and their children, while the other bones keep playing locomotion.
    /// </summary>
    public override void Attack()
    {
        DinosaurGameObject.animation[_kAnimAttack].layer = 5;
        for (int i = 0; i < BonesToBeMixed.Length; i++)
        {
            DinosaurGameObject.animation[_kAnimAttack].AddMixingTransform(BonesToBeMixed[i], true);
        }
        DinosaurGameObject.animation.CrossFade(_kAnimAttack, _kFadeLengthAttack);
    }
    
    public override void EatPlayer()
    {
        DinosaurGameObject.animation.CrossFade(_kAnimIdle, _kFadeLengthIdle);
    }
    
    /// <summary>
    /// Layer 6 sits above the attack's layer 5, so a hurt overrides an attack on the bones they
    /// share.
    /// </summary>
    public override void Hurt()
    {
        DinosaurGameObject.animation[_kAnimHurt].layer = 6;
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
    
    public override void Reset()
    {
        StopCoroutine("Freeze");
        StopCoroutine("DestroyRagdoll");
        Destroy(RagdollInstance);

    }
    #endregion
    #region DinosaurAnimationController Implementation
    /// <summary>
    /// Only the Walk and Run clip speeds can be changed; any other state is ignored.
    /// </summary>
    public override void SetSpeed(DinosaurWanderState dinosaurWanderState, float speed)
    {
        switch(dinosaurWanderState)
        {
            case DinosaurWanderState.Walk:
                DinosaurGameObject.animation[_kAnimWalk].speed = speed;
                break;
            case DinosaurWanderState.Run:
                DinosaurGameObject.animation[_kAnimRun].speed = speed;
                break;
        }
    }
    
    public override void Stop()
    {
        DinosaurGameObject.animation.Stop();
    }

    /// <summary>
    /// After 5 seconds, makes every rigidbody in the ragdoll kinematic, which stops its physics and
    /// leaves it in the pose it has reached.
    /// </summary>
    IEnumerator Freeze()
    {
        yield return new WaitForSeconds(5.0f);
        Rigidbody[] rigidBodies = RagdollInstance.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigidBodies.Length; i++) {
            rigidBodies[i].isKinematic = true;
        }
    }
    
    IEnumerator DestroyRagdoll(float time)
    {
        yield return new WaitForSeconds(time);
        if(RagdollInstance != null)
        {
            Destroy(RagdollInstance);
        }
    }
    
    /// <summary>
    /// An existing ragdoll is reused. A new one is spawned at the model's position and rotation.
    /// The model is then deactivated so only the ragdoll shows, and the ragdoll is destroyed after
    /// 30 seconds.
    /// </summary>
    public override void MakeRagdoll(Vector3 direction, Quaternion ragdollRotation)
    {
        if(RagdollInstance == null)
        {
            RagdollInstance = (GameObject)Instantiate(DinosaurRagDoll, DinosaurGameObject.transform.position, DinosaurGameObject.transform.rotation);
        }

        if (RagdollInstance != null) {
            DinosaurGameObject.SetActiveRecursively(false);
            StartCoroutine("Freeze");
            
            StartCoroutine ("DestroyRagdoll", 30f);
        }
        
    }
    #endregion
}
