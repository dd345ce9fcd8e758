/*
 * Forwards an object tagged Hero entering or leaving this trigger to the assigned
 * PlayerController. While no PlayerController is assigned, both events are ignored.
 */
using UnityEngine;

public class UnderWaterDetector : MonoBehaviour
{
    public PlayerController Delegate;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero" && Delegate != null)
        {
            this.Delegate.NotifyUnderWaterEnter();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Hero" && Delegate != null)
        {
            this.Delegate.NotifyUnderWaterExit();
        }
    }
}
