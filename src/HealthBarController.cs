/*
 * Fills a world-space health bar from a 0–100 value and, while IsVisibleToCamera is set, turns it
 * toward the main camera every half second; Start hides the bar.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour {
    private UIProgressBar _healthProgressBar;
    public bool IsVisibleToCamera = false;
    private Camera _mainCamera;
    private float _lookAtTimer;
    private float _health;
    public GameObject HealthBar;
    
    /// <summary>
    /// Looks up the progress bar on every call, so this also works before Start has run; a health
    /// of 50 gives 50 / 100f = 0.5.
    /// </summary>
    public void SetHealth(int health) {
        _healthProgressBar = (UIProgressBar) HealthBar.GetComponent(typeof(UIProgressBar));
        _healthProgressBar.Value = health / 100f;
    }

    public void ShowHealthBar() {
        _healthProgressBar.Hide(false);
    }

    public void HideHealthBar() {
        _healthProgressBar.Hide(true);
    }

    private void Start () {
        _mainCamera = Camera.mainCamera;
        _healthProgressBar = (UIProgressBar) HealthBar.GetComponent(typeof(UIProgressBar));
        HideHealthBar();
    }

    private void FaceCamera() {
        // Aims at a point one unit against the camera's forward direction, so the bar's forward
        // axis points back toward the camera, using the camera's up vector.
        transform.LookAt((transform.position + _mainCamera.transform.forward * -1f), _mainCamera.transform.rotation * Vector3.up);
    }

    private void Update() {
        if (IsVisibleToCamera) {
            // Re-aims only once the timer reaches 0.5 seconds and then restarts it, rather than
            // every frame.
            if (_lookAtTimer >= 0.5f) {
                FaceCamera();
                _lookAtTimer = 0f;                
            } else {
                _lookAtTimer += Time.deltaTime;
            }
        }
    }
}
