/*
 * Swaps the live cave woman for a ragdoll when she dies, pushes the ragdoll sideways, and removes
 * it either after a 30 second timer or when Reset reactivates the original model. Both coroutine
 * calls use the method name as a string, which lets Reset stop the pending removal with
 * StopCoroutine.
 */
using UnityEngine;
using System.Collections;

public class CaveWomanAnimationController : MonoBehaviour
{
    private GameObject _caveWomanRagdollGameObject;
    public GameObject CaveWomanGameObject;
    public GameObject CaveWomanRagdollGameObject;

    private IEnumerator DestroyRagdoll(float time)
    {
        yield return new WaitForSeconds(time);
        if (_caveWomanRagdollGameObject != null)
        {
            Destroy(_caveWomanRagdollGameObject);
        }
    }

    /// <summary>
    /// Trigger the Idle animation.
    /// </summary>
    public void Idle()
    {
        CaveWomanGameObject.animation.Play("idle");
    }

    /// <summary>
    /// Trigger the Death animation.
    /// </summary>
    public void Death()
    {
        // The ragdoll copies the model's position and rotation. The prefab must carry a
        // RagdollRoot component, since its root bone receives the impulse.
        _caveWomanRagdollGameObject = (GameObject)Instantiate(CaveWomanRagdollGameObject, CaveWomanGameObject.transform.position, CaveWomanGameObject.transform.rotation);
        RagdollRoot ragDollRootBone = (RagdollRoot)_caveWomanRagdollGameObject.GetComponent(typeof(RagdollRoot));
        _caveWomanRagdollGameObject.transform.parent = transform;

        // The original model is hidden, not destroyed, so Reset can bring it back.
        CaveWomanGameObject.SetActiveRecursively(false);

        // An impulse of 15 along the ragdoll's own right axis knocks the body sideways as it
        // appears.
        ragDollRootBone.RagdollRootBone.AddForce(_caveWomanRagdollGameObject.transform.right * 15.0f, ForceMode.Impulse);

        StartCoroutine("DestroyRagdoll", 30f);
    }

    /// <summary>
    /// Reset the cave woman
    /// </summary>
    public void Reset()
    {
        CaveWomanGameObject.SetActiveRecursively(true);

        if (_caveWomanRagdollGameObject != null)
        {
            StopCoroutine("DestroyRagdoll");
            Destroy(_caveWomanRagdollGameObject);
        }
    }

    /// <summary>
    /// Stop all animations.
    /// </summary>
    public void Stop()
    {
        CaveWomanGameObject.animation.Stop();
    }
}
