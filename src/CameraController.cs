/*
 * Positions the player camera every frame in one of three modes; because it runs in LateUpdate, it
 * places the camera after all Update calls for that frame have moved the player. SwitchToMode or
 * TransitionGameCamera sets the mode and the flags that LateUpdate reads. For Orbit, an orbit flag
 * makes the camera circle the target. For third person, a pull-back distance grows over time. For
 * first person, an iTween move runs first, then a look-only phase. Start and SwitchToMode read the
 * transforms of PlayerGameObject and CameraGameObject, so both must be assigned. DisableCamera and
 * EnableCamera pause and resume this per-frame placement.
 */
using UnityEngine;

/// <summary>
/// Picks the camera behavior: FirstPerson pins the camera to an offset on the player, ThirdPerson
/// trails behind and above it, and Orbit circles it.
/// </summary>
public enum CameraViewType
{
    FirstPerson,
    ThirdPerson,
    Orbit
}

public class CameraController : MonoBehaviour
{

    public bool IsEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }
    public Vector3 FirstPersonPosition
    {
        get { return _firstPersonPosition; }
        set { _firstPersonPosition = value; }
    }
    public GameObject PlayerGameObject;
    public GameObject CameraGameObject;
    public float FirstPersonDistance;
    public float ThirdPersonDistance;
    public float OrbitDistance = 10.0f;
    public float FirstPersonHeight = 1.8f;
    public float ThirdPersonHeight = 4.0f;
    /// <summary>
    /// Added to the look-at height, so the default -2.5 with ThirdPersonHeight 4 aims the camera
    /// 1.5 units above the target's origin.
    /// </summary>
    public float PitchAngle = -2.5f;
    public float YawAngle;
    private Transform mtarget;

    /// <summary>
    /// Set only by TransitionGameCamera; while true, LateUpdate circles the target and skips every
    /// other mode.
    /// </summary>
    private bool deathOrbit = false;
    private bool _isFirstPersonTransition = false;
    /// <summary>
    /// Fraction per second used by the yaw LerpAngle, so 1.0 closes the remaining yaw gap at
    /// roughly one full gap per second, slowing as it nears.
    /// </summary>
    private float rotationDamping = 1.0f;
    private float damping = 10.0f;

    /// <summary>
    /// Orbit angle in radians, fed to Sin and Cos in the orbit branch.
    /// </summary>
    private float theta = 0.0f;
    private Vector3 angles;
    private float x = 0.0f;
    private float y = 0.0f;
    private float currentYawRotationAngle;
    private float wantedYawRotationAngle;
    private Transform mTransform = null;
    private bool _isEnabled = true;
    private CameraViewType _currentCameraView = CameraViewType.FirstPerson;
    private bool _isInThirdPersonTransition = false;
    private float _currentTransitionDistance = 0;
    private bool _isTransitionAnimation = false;
    private Vector3 _firstPersonPosition = Vector3.zero;

    // Use this for initialization
    private void Start()
    {
        mTransform = this.CameraGameObject.transform;
        mtarget = this.PlayerGameObject.transform;
        // The resulting offset is local to the player and is applied with TransformPoint on each
        // first-person frame.
        this.CalculateFirstPersonPosition(this.FirstPersonHeight, this.FirstPersonDistance);
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // While disabled, nothing here moves the camera, so it keeps its last pose.
        if (!this.IsEnabled)
        {
            return;
        }

        if (this.deathOrbit)
        {
            // Advances 0.02 radians each frame; at theta 0 the camera sits OrbitDistance behind
            // the target along world -z and ThirdPersonHeight above it.
            this.theta += 0.02f;
            this.mTransform.position = new Vector3(mtarget.position.x - OrbitDistance * Mathf.Sin(this.theta), mtarget.position.y + ThirdPersonHeight,
                                                   mtarget.position.z - OrbitDistance * Mathf.Cos(this.theta));
            this.mTransform.LookAt(new Vector3(mtarget.position.x, mtarget.position.y + ThirdPersonHeight + PitchAngle, mtarget.position.z));
        }
        else if (mtarget != null)
        {
            float distanceToPlayer = 0.0f;
            // An animated switch grows the pull-back distance from 1 at 6 units per second; a
            // non-animated switch clears the flag on the first frame, so the full
            // ThirdPersonDistance is used at once.
            if (this._isInThirdPersonTransition == true)
            {
                if (this._isTransitionAnimation == true)
                {
                    _currentTransitionDistance += 6.0f * Time.deltaTime;
                    distanceToPlayer = _currentTransitionDistance;
                }
                else
                {
                    this._isInThirdPersonTransition = false;
                }

                // For example, with ThirdPersonDistance 5 the distance passes 5 after about 0.67
                // seconds; the flag then clears and the reset to 1 prepares the next transition.
                if (this._currentTransitionDistance > ThirdPersonDistance)
                {
                    this._isInThirdPersonTransition = false;
                    this._currentTransitionDistance = 1.0f;
                }
            }

            // LerpAngle takes the short way around 360, so a current yaw of 350 and a wanted yaw
            // of 10 move through 0 rather than back through 180.
            wantedYawRotationAngle = mtarget.eulerAngles.y + YawAngle;
            currentYawRotationAngle = mTransform.eulerAngles.y;
            currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0.0f, currentYawRotationAngle, 0.0f);

            if (this._currentCameraView == CameraViewType.FirstPerson)
            {
                if (this._isFirstPersonTransition == true)
                {
                    // The look-only phase ends once the camera is farther from the target than the
                    // absolute first-person distance; until then only its facing is set here.
                    if (Vector3.Distance(mTransform.position, mtarget.position) > Mathf.Abs(FirstPersonDistance))
                    {
                        _isFirstPersonTransition = false;
                    }

                    this.mTransform.LookAt(new Vector3(mtarget.position.x, mtarget.position.y + FirstPersonHeight + PitchAngle, mtarget.position.z + OrbitDistance));
                }
                else
                {
                    // Snaps the camera to the player's local offset and copies the player's full
                    // rotation, so there is no smoothing in first person.
                    mTransform.position = mtarget.transform.TransformPoint(FirstPersonPosition);
                    mTransform.eulerAngles = new Vector3(mtarget.eulerAngles.x, mtarget.eulerAngles.y, mtarget.eulerAngles.z);
                }
            }
            else
            {
                // Starts at the target, then backs off along the smoothed yaw and replaces the
                // height; in this order the target's pitch and roll never reach the camera.
                this.mTransform.position = this.mtarget.position;
                if (this._currentCameraView == CameraViewType.ThirdPerson && this._isInThirdPersonTransition == false)
                {
                    distanceToPlayer = this.ThirdPersonDistance;
                }

                // With yaw 0 and distance 5, this moves the camera 5 units along world -z from the
                // target.
                this.mTransform.position -= currentRotation * Vector3.forward * distanceToPlayer;

                float cameraHeight = this.mtarget.position.y + this.ThirdPersonHeight;

                this.mTransform.position = new Vector3(this.mTransform.position.x, cameraHeight, this.mTransform.position.z);
                this.mTransform.LookAt(new Vector3(mtarget.position.x, mtarget.position.y + ThirdPersonHeight + PitchAngle, mtarget.position.z));
            }
        }
    }

    private static float ClampAngle(float yawAngle, float min, float max)
    {
        if (yawAngle < -360.0f)
        {
            yawAngle += 360.0f;
        }

        if (yawAngle > 360.0f)
        {
            yawAngle -= 360.0f;
        }

        return Mathf.Clamp(yawAngle, min, max);
    }

    /// <summary>
    /// Re-reads both transforms so it works even if called before Start runs; the mode is stored
    /// again by TransitionGameCamera.
    /// </summary>
    public void SwitchToMode(CameraViewType cameraView, bool animate)
    {
        this._currentCameraView = cameraView;

        if (mTransform == null)
            mTransform = CameraGameObject.transform;

        mtarget = PlayerGameObject.transform;

        this.TransitionGameCamera(cameraView, animate);
    }

    public void SetUpOrbitCam(float orbitDistance, float thirdPersonHeight, float pitchAngle)
    {
        this.OrbitDistance = orbitDistance;
        this.ThirdPersonHeight = thirdPersonHeight;
        this.PitchAngle = pitchAngle;
    }

    /// <summary>
    /// The animate flag sets both the iTween duration (1 second or 0) and whether the third- and
    /// first-person transition phases run in LateUpdate.
    /// </summary>
    public void TransitionGameCamera(CameraViewType cameraView, bool animate)
    {
        this._currentCameraView = cameraView;
        float animateDuration = 0f;
        if (animate == true)
        {
            animateDuration = 1.0f;
            _isTransitionAnimation = true;
        }
        else
        {
            animateDuration = 0.0f;
            _isTransitionAnimation = false;
        }

        switch (cameraView)
        {
            case CameraViewType.ThirdPerson:
                this.deathOrbit = false;
                this._isInThirdPersonTransition = true;
                this._currentTransitionDistance = 1.0f;
                break;
            case CameraViewType.FirstPerson:
                // The offset is added along world axes, ignoring the player's rotation, while
                // LateUpdate later places the camera with TransformPoint.
                Vector3 destinationPosition = PlayerGameObject.transform.position;
                destinationPosition = destinationPosition + this.FirstPersonPosition;
                this.deathOrbit = false;
                if (animate == true)
                {
                    this._isFirstPersonTransition = true;
                }

                // With animate false the duration is 0.
                iTween.MoveTo(CameraGameObject, iTween.Hash("position", destinationPosition, "time", animateDuration, "islocal", false));
                iTween.RotateTo(CameraGameObject, iTween.Hash("rotation", Vector3.zero, "time", animateDuration, "islocal", false));
                break;
            case CameraViewType.Orbit:
                this.deathOrbit = true;
                this._isInThirdPersonTransition = false;
                this._currentTransitionDistance = 1.0f;
                break;
        }
    }

    /// <summary>
    /// Uses the arguments, not the fields of the same name, to build the local offset (0, height,
    /// distance).
    /// </summary>
    public void CalculateFirstPersonPosition(float FirstpersonHeight, float FirstPersonDistance)
    {
        this.FirstPersonPosition = new Vector3(0, FirstpersonHeight, FirstPersonDistance);
    }

    public void DisableCamera()
    {
        this.IsEnabled = false;
    }

    public void EnableCamera()
    {
        this.IsEnabled = true;
    }
}
