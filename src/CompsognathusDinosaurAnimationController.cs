using System.Collections;
using UnityEngine;

public class CompsognathusDinosaurAnimationController : DinosaurAnimationController
{
    private GameObject _ragdoll;

    //fade length used for the different animations
    private const float _kFadeLengthIdle = 1.0f;
    private const float _kFadeLengthWalk = 0.5f;
    private const float _kFadeLengthRun = 0.5f;
    private const float _kFadeLengthAttack = 0.2f;
    private const float _kFadeLengthHurt = 0.5f;
    private const float _kFadeLengthDeath = 0.1f;

    public override void Idle()
    {
        //do an animation cross fade to idle animation
        DinosaurGameObject.animation.CrossFade(_kAnimIdle, _kFadeLengthIdle);
    }

    public override void Walk()
    {
        //do an animation cross fade to walk animation
        DinosaurGameObject.animation.CrossFade(_kAnimWalk, _kFadeLengthWalk);
    }

    public override void Run()
    {
        //do an animation cross fade to run animation
        DinosaurGameObject.animation.CrossFade(_kAnimRun, _kFadeLengthRun);
    }

    public override void Attack()
    {
        //set the layer to higher priority
        DinosaurGameObject.animation[_kAnimAttack].layer = 5;
        for (int index = 0; index < BonesToBeMixed.Length; index++)
        {
            //add the bones to mix
            DinosaurGameObject.animation[_kAnimAttack].AddMixingTransform(BonesToBeMixed[index], true);
        }
        //do an animation cross fade to attack animation
        DinosaurGameObject.animation.CrossFade(_kAnimAttack, _kFadeLengthAttack);
    }

    public override void Hurt()
    {
        //set the layer to higher priority
        DinosaurGameObject.animation[_kAnimHurt].layer = 6;
        for (int index = 0; index < BonesToBeMixed.Length; index++)
        {
            //add the bones to mix
            DinosaurGameObject.animation[_kAnimHurt].AddMixingTransform(BonesToBeMixed[index], true);
        }
        //do an animation cross fade to hurt animation
        DinosaurGameObject.animation.CrossFade(_kAnimHurt, _kFadeLengthHurt);
    }

    public override void Death(Vector3 direction)
    {
        //do an animation cross fade to death animation
        DinosaurGameObject.animation.CrossFade(_kAnimDeath, _kFadeLengthDeath);
    }

    public override void EatPlayer()
    {
        //do an animation cross fade to eat player animation
        DinosaurGameObject.animation.CrossFade(_kAnimEatPlayer, _kFadeLengthWalk);
    }

    public override void Reset()
    {
        StopCoroutine("Freeze");
        StopCoroutine("DestroyRagdoll");
        Destroy(RagdollInstance);
    }

    public override void SetSpeed(DinosaurWanderState dinosaurWanderState, float speed)
    {
        //set the speed of walk and run according to the dino state


        switch (dinosaurWanderState)
        {
            case DinosaurWanderState.Walk:
                {
                    DinosaurGameObject.animation[_kAnimWalk].speed = speed;
                    break;
                }


            case DinosaurWanderState.Run:
                {
                    DinosaurGameObject.animation[_kAnimRun].speed = speed;
                    break;
                }
        }
    }

    public override void Stop()
    {
        DinosaurGameObject.animation.Stop();
    }


    IEnumerator Freeze()
    {
        //wait untill the hurt animation is done
        yield return new WaitForSeconds(5);
        //loop thru the rigidbody components contained in the ragdoll
        //and freeze their motion
        Rigidbody[] rigidBodies = RagdollInstance.GetComponentsInChildren<Rigidbody>();

        for (int index = 0; index < rigidBodies.Length; index++)
        {
            rigidBodies[index].isKinematic = true;
        }
    }


    IEnumerator DestroyRagdoll(float time)
    {
        //once the dinosaur is dead
        //it waits for specified amount of time and
        //destroys the dinosaur ragdoll
        yield return new WaitForSeconds(time);

        if (RagdollInstance != null)
        {
            Destroy(RagdollInstance);
        }
    }

    public override void MakeRagdoll(Vector3 direction, Quaternion ragdollRotation)
    {
        //if the ragdoll game object is not instantiated
        //create and instantiate it
        if (RagdollInstance == null)
            RagdollInstance = (GameObject)Instantiate(DinosaurRagDoll, this.DinosaurGameObject.transform.position, ragdollRotation);

        if (RagdollInstance != null)
        {
            //deactivate the dinosaur game object
            DinosaurGameObject.SetActiveRecursively(false);

            StartCoroutine("Freeze");
            StartCoroutine("DestroyRagdoll", 30f);
        }
    }
}
