using UnityEngine;

public class TrapController : MonoBehaviour
{
    private bool _isActivated;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hero" && !_isActivated)
        {
            PlayerController playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));
            playerController.NotifyPlayerSteppedOnTrap(this);
        }
    }

    public void ActivateTrap()
    {
        _isActivated = true;
        if (animation != null)
        {
            animation.Play();
        }
    }
}
