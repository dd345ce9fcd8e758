/*
 * Connects touch input to game events. Start turns on multitouch, makes this object the Delegate
 * of the dpad and look controllers, and public raisers OnPlayerMoved, OnLookDirectionChanged and
 * OnTapped forward to the three events only when a handler is attached. Each frame, while
 * _isInputControllerActive is true, Update calls UpdateLook. SetupControls enables both
 * controllers for the first-person view and disables them for the third-person and orbit views.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
    public event PlayerMovedEventHandler PlayerMoved;   
    public event LookDirectionChangedEventHandler LookDirectionChanged;   
    public event TappedEventHandler Tapped;   

    private LookController _lookController;
    public DpadController _dpadController;
    private Vector3 InitialDpadPosition;
    private CharacterController _character;
    private Vector3 _moveDirection;
    private CameraViewType _currentCameraView;
    private bool _isInputControllerActive = true;
    

    #region RESUME CODE
    public void Enable() {
        _lookController.Enable();
        _dpadController.Enable();
    }

    public void Disable() {
        _lookController.Disable();
        _dpadController.Disable();
    }

    /// <summary>
    /// Creates the look controller on first use, so Start and any earlier caller receive the same
    /// instance.
    /// </summary>
    public LookController getLookController() {
        if (_lookController == null) {
            _lookController = new LookController();
        }
        return _lookController;
    }
    #endregion


    private void Start () {
        Input.multiTouchEnabled = true;         

        // _dpadController comes from the inspector and must be assigned, while the look controller
        // is created here.
        _dpadController.Delegate = this;
        _lookController = getLookController();
        _lookController.Delegate = this;
    }

    

    public void OnPlayerMoved( PlayerMovedEventArgs eventArgs ) {
        if( PlayerMoved != null ) {
            PlayerMoved( this, eventArgs );
        }
    }

    public void OnLookDirectionChanged( LookDirectionChangedEventArgs eventArgs ) {
        if( LookDirectionChanged != null ) {
            LookDirectionChanged( this, eventArgs );
        }
    }   

    public void OnTapped( TapEventArgs eventArgs ) {
        if( Tapped != null ) {
            Tapped( this, eventArgs );
        }
    }
    
    private void Update () {
        if(_isInputControllerActive) {
            _lookController.UpdateLook();
        }
    }

    /// <summary>
    /// Records the view type first; any enum value other than the three listed matches no case and
    /// leaves both controllers as they were.
    /// </summary>
    public void SetupControls(CameraViewType cameraType) {
        _currentCameraView = cameraType;
        switch(_currentCameraView) {
            case CameraViewType.FirstPerson:
                Enable();
                break;
            case CameraViewType.ThirdPerson:
                Disable();
                break;
            case CameraViewType.Orbit:
                Disable();
                break;
        }
    }
    
    private void OnGUI() {

    }
}
