/*
 * A one-shot timer that the owner must drive by calling Step each frame; it adds Time.deltaTime
 * only while started.
 */
using UnityEngine;

public class UpdateBasedTimer  {
  private float _duration, _elapsedTime;

  public event TimerFiredEventHandler TimerFired;

  private bool _isEnabled;

  public UpdateBasedTimer () {
  }

  public float Duration {
    get { return _duration; }
    set { _duration = value; }
  }

  public void Step() {
    if(!_isEnabled) { return; }
    
    _elapsedTime += Time.deltaTime;

    // Stopping first zeroes the elapsed time, so a handler may call StartTimer for a fresh run; a
    // zero Duration fires on the first Step.
    if(_elapsedTime >= _duration) {
      StopTimer();
      OnTimerFired(System.EventArgs.Empty);
    }
  }

  public void StartTimer() {
    _isEnabled = true;
  }

  public void StopTimer() {
    _isEnabled = false;
    _elapsedTime = 0;
  }

  protected void OnTimerFired(System.EventArgs args) {
    if(TimerFired != null) {
      TimerFired(this, args);
    }
  }
}
