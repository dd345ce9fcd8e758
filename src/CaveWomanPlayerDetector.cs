/*
 * Forwards trigger entries and exits by colliders tagged Hero to the assigned cave woman
 * controller. It does nothing while Delegate is unset.
 */
using UnityEngine;

public class CaveWomanPlayerDetector : MonoBehaviour
{
    public CaveWomanController Delegate;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero" && Delegate != null)
        {
            this.Delegate.NotifyPlayerDetected();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Hero" && this.Delegate != null)
        {
            this.Delegate.NotifyPlayerDetectionEnded();
        }
    }
}
