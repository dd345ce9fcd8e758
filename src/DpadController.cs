/*
 * Turns touches near the screen's bottom-left corner into a movement vector for the player. Start
 * places the move pad for several known screen sizes and scales the touch region from a 960 by 640
 * base. Each frame, the first finger to land in the region is latched by finger id; its drag from
 * the landing point is clamped to 30 pixels per axis, scaled into the -1 to 1 range, sent to the
 * InputController and shown by moving the joystick graphic. Lifting that finger, or having no
 * touches, clears the latch and recentres the stick.
 */
using UnityEngine;

public class DpadController : MonoBehaviour
{
    public InputController Delegate;
    public GameObject DpadJoyStick;
    public GameObject MovePad;

    /// <summary>
    /// Top-right corner of the touch region in pixels, scaled in DefineRegion; MINX and MINY keep
    /// their default zero, so the region starts at the screen's bottom-left corner.
    /// </summary>
    private float MAXX = 200.0f;
    private float MAXY = 200.0f;
    private Vector3 _initialPosition;
    private Vector3 _currentPosition;
    private Vector3 _offset;
    private Vector3 _clampedOffset;
    private Touch _touch;
    private Vector3 _touchPosition;

    private float MINX ;
    private float MINY;

    private int _touchCount;
    private bool _isFingerLatched;
    /// <summary>
    /// One args instance is reused for every move notification, so receivers get the same object
    /// each frame.
    /// </summary>
    private PlayerMovedEventArgs _playerMovedArgs;
    private Vector3 _initialDpadJoyStickPosition;
    /// <summary>
    /// Drag distance in pixels that counts as full deflection on each axis; it is not scaled by
    /// screen resolution.
    /// </summary>
    private float MAXOFFSET = 30.0f;
    private bool _isDpadActive = true;
    /// <summary>
    /// How far, in local units, the joystick graphic moves at full deflection.
    /// </summary>
    private float DPAD_MAXIMUM_DISTANCE = 10.0f;

    /// <summary>
    /// Shows the pad again and returns the stick graphic to its rest position.
    /// </summary>
    public void Enable()
    {
        _isDpadActive = true;
        MovePad.SetActiveRecursively(true);
        DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition;
    }

    public void Disable()
    {
        _isDpadActive = false;
        MovePad.SetActiveRecursively(false);
    }
    private float BASE_RESOLUTION_X = 960.0f;
    private float BASE_RESOLUTION_Y = 640.0f;

    private float _resolutionFactorX = 1.0f;
    private float _resolutionFactorY = 1.0f;
    /// <summary>
    /// Finger id of the latched touch, or -1 when no finger is latched.
    /// </summary>
    private int _lastFingerId = -1;

    /// <summary>
    /// Scales the region corner by the screen's ratio to the 960 by 640 base: on a 1280 by 720
    /// screen MAXX becomes 200 × 1.333 ≈ 266.7 and MAXY becomes 200 × 1.125 = 225. It multiplies in
    /// place, so it must run only once.
    /// </summary>
    private void DefineRegion()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        _resolutionFactorX = screenWidth / BASE_RESOLUTION_X;
        _resolutionFactorY = screenHeight / BASE_RESOLUTION_Y;

        MAXX *= _resolutionFactorX;
        MAXY *= _resolutionFactorY;
        Debug.Log("In DPadController, MAXX:" + MAXX + " MAXY:" + MAXY);

    }

	void Start()
	{
      
        // For these exact resolutions the move pad's placement rectangle is replaced and
        // reapplied; any other size keeps the rectangle it already has.
        if (Screen.width == 480 && Screen.height == 320)
        {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(60,85,355,60);
            ezScreenPlacement.PositionOnScreen();
        }

        else if (Screen.width == 1024 && Screen.height == 768)
        {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(120, 160 ,780, 60);
            ezScreenPlacement.PositionOnScreen();
        }

        else if (Screen.width == 2048 && Screen.height == 1536)
        {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(250,290,1578 , 60);
            ezScreenPlacement.PositionOnScreen();
        }

        else if (Screen.width == 854 && Screen.height == 480)
        {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(95,110,660,50);
            ezScreenPlacement.PositionOnScreen();
        }

       else if (Screen.width == 800 && Screen.height == 480)
       {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(100,110,616,50);
            ezScreenPlacement.PositionOnScreen();
       }

      else if (Screen.width == 960 && Screen.height ==  540)
      {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(100,120,740,50);
            ezScreenPlacement.PositionOnScreen();
      }

      else if(Screen.width == 1280 && Screen.height == 720)
      {
            EZScreenPlacement ezScreenPlacement = (EZScreenPlacement)MovePad.GetComponent(typeof(EZScreenPlacement));
            ezScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(130,160,1020,50);
            ezScreenPlacement.PositionOnScreen();
      }

        DefineRegion();
        // The stick's rest position is captured here and restored whenever the finger lifts or the
        // pad is re-enabled.
        _initialDpadJoyStickPosition = DpadJoyStick.transform.localPosition;
        _playerMovedArgs = new PlayerMovedEventArgs();
	}
	
	// Update is called once per frame
	void Update ()
    {
        UpdateDpadMobile();
	}
	
	private void UpdateDpadMobile()
    {
        if (_isDpadActive)
        {

            _touchCount = Input.touchCount;
            // _touch still holds the last touch read in the previous frame, so a finger that ended
            // then recentres the stick now.
            if (_touch.phase == TouchPhase.Ended)
            {
                DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition;
            }

            if (_touchCount == 0)
            {
                //Finger is not touching any where on the screen 
                ResetTouchInfo();
                return;
            }

            for (int i = 0; i < _touchCount; i++)
            {

                _touch = Input.GetTouch(i);
                _touchPosition = _touch.position;

                // A touch inside the region latches only when no finger is already latched, so a
                // second finger on the pad is ignored until the first lifts.
                if (IsInsideRegion(MINX, MINY, MAXX, MAXY, _touchPosition))
                {
                    if (_lastFingerId == -1 || _lastFingerId != _touch.fingerId)
                    {
                        if (!_isFingerLatched)
                        {
                            _lastFingerId = _touch.fingerId;
                            _initialPosition = _touchPosition;
                            _isFingerLatched = true;
                        }
                    }
                }

                // The latched finger keeps steering after it slides out of the region, because
                // only its id is checked here. Example: a drag of 45 pixels right and 15 down
                // clamps to 30 and -15, giving (1, -0.5), so the stick sits at its rest position
                // plus (10, -5).
                if (_isFingerLatched && _lastFingerId == _touch.fingerId)
                {
                    _currentPosition = _touchPosition;
                    _offset = _currentPosition - _initialPosition;

                    _clampedOffset.x = Mathf.Clamp(_offset.x, -MAXOFFSET, MAXOFFSET) / MAXOFFSET;
                    _clampedOffset.y = Mathf.Clamp(_offset.y, -MAXOFFSET, MAXOFFSET) / MAXOFFSET;

                    if (_clampedOffset.sqrMagnitude >= 0)
                    {
                        _playerMovedArgs.PositionDelta = _clampedOffset;
                        DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition +
                                                                    (_clampedOffset * DPAD_MAXIMUM_DISTANCE);
                        Delegate.OnPlayerMoved(_playerMovedArgs);
                    }

                    // The latched finger has lifted: free the latch for the next finger on the pad.
                    if (_touch.phase == TouchPhase.Ended)
                    {
                        ResetTouchInfo();
                        DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition;
                    }
                }
            }
        }

	}
    


    /// <summary>
    /// Uses the same latch-and-clamp scheme with the mouse: it first sends the Horizontal and
    /// Vertical axis values, then, while the left button is held, sends the drag offset and zeroes
    /// the offsets after each frame.
    /// </summary>
    private void UpdateDpadMouse()   //Currently not being used. Will be used while developing on PC.
    {
        if (_isDpadActive)
        {
            float verticalAxisValue = Input.GetAxis("Vertical");//get old Input System Manager's vertical axis to mimic the Joy Stick.
            float horizontalAxisValue = Input.GetAxis("Horizontal");

            _clampedOffset.x = horizontalAxisValue;
            _clampedOffset.y = verticalAxisValue;

            if (_clampedOffset.sqrMagnitude > 0)
            {
                _playerMovedArgs.PositionDelta = _clampedOffset;
                DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition + (_clampedOffset * DPAD_MAXIMUM_DISTANCE);
                Delegate.OnPlayerMoved(_playerMovedArgs);

            }


            if (Input.GetMouseButtonUp(0))
            {
                //Finger is not touching any where on the screen 
                ResetTouchInfo();
                DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition;
            }


            else if (Input.GetMouseButton(0))
            {
                _touchPosition = Input.mousePosition;

                if (IsInsideRegion(MINX, MINY, MAXX, MAXY, _touchPosition) && !_isFingerLatched)
                {
                    _initialPosition = _touchPosition;
                    _isFingerLatched = true;
                }

                if (_isFingerLatched)
                {
                    _currentPosition = _touchPosition;
                    _offset = _currentPosition - _initialPosition;

                    _clampedOffset.x = Mathf.Clamp(_offset.x, -MAXOFFSET, MAXOFFSET) / MAXOFFSET;
                    _clampedOffset.y = Mathf.Clamp(_offset.y, -MAXOFFSET, MAXOFFSET) / MAXOFFSET;

                    if (_clampedOffset.sqrMagnitude > 0)
                    {
                        _playerMovedArgs.PositionDelta = _clampedOffset;
                        DpadJoyStick.transform.localPosition = _initialDpadJoyStickPosition + (_clampedOffset * DPAD_MAXIMUM_DISTANCE);
                        Delegate.OnPlayerMoved(_playerMovedArgs);

                    }
                    ResetOffset();
                }
            }

        }
    }

    /// <summary>
    /// Inclusive bounds test on both axes, so a point exactly on an edge counts as inside.
    /// </summary>
    private bool IsInsideRegion(float minX, float minY, float maxX, float maxY, Vector2 point)
    {
        if (point.x >= minX && point.x <= maxX &&
            point.y >= minY && point.y <= maxY)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the latch and every stored position so the next touch in the region starts a fresh
    /// drag.
    /// </summary>
    private void ResetTouchInfo()
    {
        _isFingerLatched = false;
        _lastFingerId = -1;
        _initialPosition = _currentPosition = _clampedOffset = _offset = Vector3.zero;
    }

    /// <summary>
    /// Zeroes the drag offsets but keeps the latch and the landing point.
    /// </summary>
    public void ResetOffset()
    {
        _offset = _currentPosition = _clampedOffset = Vector3.zero;
    }
}
