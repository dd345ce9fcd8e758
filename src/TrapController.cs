/*
 * Reports an object tagged Hero entering this trap's trigger to the scene's PlayerController, and
 * plays the trap's default animation when ActivateTrap is called.
 */
using UnityEngine;

public class TrapController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero")
        {
            PlayerController playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));
            playerController.NotifyPlayerSteppedOnTrap(this);
        }
    }

    public void ActivateTrap()
    {
        animation.Play();
    }
}
