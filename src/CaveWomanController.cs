/*
 * Tracks a cave woman's health from 100 down, turning each weapon hit into a fixed loss. Each hit
 * updates the health bar and plays a hurt or death sound, and death fires the Killed event. A
 * trigger detector calls the notify methods to show or hide the bar. Start must run before Spawn
 * or SufferDamage, since both use the health bar controller it caches.
 */
using UnityEngine;

public delegate void CaveWomanKilledEventHandler(CaveWomanController sender, CaveWomanKilledEventArgs eventArgs);

public class CaveWomanController : MonoBehaviour
{
    public GameObject HealthBarGameObject;
    public Vector3 CurrentPosition;
    public CaveWomanAudioController CaveWomanAudioController;

    public event CaveWomanKilledEventHandler Killed;

    private HealthBarController _healthBarController;
    private int _health = 0;
    private bool _isHealthBarVisible;
    public CaveWomanPlayerDetector _caveWomanPlayerDetector;
    private CaveWomanAnimationController _caveWomanAnimationController;

    private void Start()
    {
        // Requires a HealthBarController on HealthBarGameObject and a CaveWomanAnimationController
        // on this same object.
        _healthBarController = (HealthBarController)HealthBarGameObject.GetComponent(typeof(HealthBarController));
        _caveWomanAnimationController = GetComponent<CaveWomanAnimationController>();

        _health = 100;

        _healthBarController.SetHealth(_health);
    }

    public void StartAnimation()
    {
    }

    /// <summary>
    /// Restores full health and moves her. Reactivating the model after a death is done separately
    /// by Reset.
    /// </summary>
    public void Spawn(Vector3 point)
    {
        _health = 100;
        _healthBarController.SetHealth(_health);
        this.transform.position = point;
    }

    public void SufferDamage(  InventoryItemType weapon)
    {
        // Hits after health reaches zero are ignored, so the death sequence and Killed run once
        // per life.
        if (_health > 0)
        {
            int loss = 0;
            // For example, three Spear hits take 100 to 10 and a Club hit then reaches 0 and
            // kills. Weapon types not listed cost nothing but still play the hurt sound.
            switch (weapon)
            {
                case InventoryItemType.Club:
                    loss = 10;
                    break;
                case InventoryItemType.Rock:
                    loss = 20;
                    break;
                case InventoryItemType.Spear:
                    loss = 30;
                    break;
                case InventoryItemType.RageArrow:
                    loss = 40;
                    break;

                case InventoryItemType.RageBroadHeadTipArrow:
                    loss = 60;
                    break;
                case InventoryItemType.RagePremiumFireTipArrow:
                    loss = 50;
                    break;
            }
            // Health can go below zero, for example 10 minus 60 gives -50, and that value is
            // passed to the health bar as is.
            _health = _health - loss;

            _healthBarController.SetHealth(_health);

            if (_health <= 0)
            {
                _caveWomanAnimationController.Death();

                CaveWomanAudioController.PlaySound(CaveWomanSound.Death);

                CaveWomanKilledEventArgs eventArgs = new CaveWomanKilledEventArgs();
                OnKilled(eventArgs);
            }
            else
            {
                CaveWomanAudioController.PlaySound(CaveWomanSound.Hurt);
            }
        }
    }

    public void OnKilled(CaveWomanKilledEventArgs eventArgs)
    {
        // The check lets a death happen with no subscribers.
        if (Killed != null)
        {
            Killed(this, eventArgs);
        }
    }

    #region Player Detection Methods

    public void NotifyPlayerDetected()
    {
        this.ShowHealthBar();
    }

    public void NotifyPlayerDetectionEnded()
    {
        this.HideHealthBar();
    }

    public void ShowHealthBar()
    {
        _healthBarController.ShowHealthBar();
        _isHealthBarVisible = true;
    }

    public void HideHealthBar()
    {
        _healthBarController.HideHealthBar();
        _isHealthBarVisible = false;
    }

    #endregion

    public void Reset()
    {
        _caveWomanAnimationController.Reset();
    }

    public void SetSfxVolume(float volume)
    {
        // Sets the volume on the AudioSource attached to the audio controller's own object.
        this.CaveWomanAudioController.audio.volume = volume;
    }
}
