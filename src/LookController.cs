/*
 * Each UpdateLook call claims at most one finger, the first touch that begins outside the dpad
 * corner, and follows that finger until it ends. Disable drops the claimed finger, so a touch that
 * is in progress is forgotten.
 */
using UnityEngine;

/// <summary>
/// Turns the touches that the dpad does not own into look and tap events: a drag changes the look
/// direction by the finger's movement, a short touch that hardly moved is a tap.
/// </summary>
public class LookController
{
    public InputController Delegate;

    /// <summary>
    /// The dpad corner is 200 by 200 pixels at a 960 by 640 base and scales with the screen. At
    /// 1136 by 640, touches with x up to about 236.7 and y up to 200 belong to the dpad.
    /// </summary>
    private const float DPAD_REGION = 200.0f;
    private const float BASE_RESOLUTION_X = 960.0f;
    private const float BASE_RESOLUTION_Y = 640.0f;
    private const float TAP_MAXIMUM_MOVE = 10.0f;
    private const float LOOK_UNIT = 30.0f; // pixels of a unit of look, the dpad's MAXOFFSET

    private bool _isLookActive = true;
    private int _lookFingerId = -1;
    private Vector2 _lookStartPosition;
    private bool _isDragging;

    public void Enable()
    {
        _isLookActive = true;
    }

    public void Disable()
    {
        _isLookActive = false;
        _lookFingerId = -1;
    }

    public void UpdateLook()
    {
        if (!_isLookActive)
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            // The claim comes before the finger filter, so a touch that began and was claimed in
            // this same pass falls through to the phase checks.
            if (touch.phase == TouchPhase.Began && _lookFingerId == -1 && !IsInsideDpadRegion(touch.position))
            {
                _lookFingerId = touch.fingerId;
                _lookStartPosition = touch.position;
                _isDragging = false;
            }

            if (touch.fingerId != _lookFingerId)
            {
                continue;
            }

            if (touch.phase == TouchPhase.Moved)
            {
                // Once the finger has gone more than 10 pixels from its start, the touch stays a
                // drag even if the finger comes back.
                _isDragging |= (touch.position - _lookStartPosition).magnitude > TAP_MAXIMUM_MOVE;
                LookDirectionChangedEventArgs lookArgs = new LookDirectionChangedEventArgs();
                // Look events are sent for every move, even within tap distance. A 15-pixel move
                // gives a look change of 0.5.
                lookArgs.LookDirection = touch.deltaPosition * (1 / LOOK_UNIT);
                Delegate.OnLookDirectionChanged(lookArgs);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (!_isDragging)
                {
                    TapEventArgs tapArgs = new TapEventArgs();
                    tapArgs.TapPoint = touch.position;
                    Delegate.OnTapped(tapArgs);
                }
                _lookFingerId = -1;
            }
        }
    }

    private bool IsInsideDpadRegion(Vector2 point)
    {
        return point.x <= DPAD_REGION * Screen.width / BASE_RESOLUTION_X &&
               point.y <= DPAD_REGION * Screen.height / BASE_RESOLUTION_Y;
    }
}
