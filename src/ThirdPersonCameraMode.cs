/*
 * Third-person camera modes: OrbitalCam at 0 and FixedCam, implicitly, at 1.
 */
using UnityEngine;

public enum ThirdPersonCameraMode
{
	 OrbitalCam = 0, 
	 FixedCam
}
