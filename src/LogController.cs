/*
 * LogDetector turns character controller collisions into stepped-on and stepped-off log
 * notifications for a PlayerController, while LogController starts its BridgeController's log
 * movement when the log comes into view and stops it when the log goes out of view.
 */
using UnityEngine;
using System;

public class LogController : MonoBehaviour 
{	
	public BridgeController BridgeController;

	void OnBecameVisible()
	{
		BridgeController.StartMoving();
	}

	void OnBecameInvisible()
	{
		BridgeController.StopMoving();
	}
}

public class LogDetector : MonoBehaviour
{
	public PlayerController Delegate;
	/// <summary>
	/// Tag a collider must carry to count as a log.
	/// </summary>
	static string _strTagLog = "Log"; 
	private bool _isNotificationsDisabled;

	public bool IsNotificationsDisabled {
		get {
			return _isNotificationsDisabled;
		}
		set {
			_isNotificationsDisabled = value;
		}
	}

	/// <summary>
	/// Counts as stepping on only when moving almost straight down (y &lt; −0.9) onto a surface
	/// facing almost straight up (normal y &gt; 0.9), and passes along the log's transform; a side
	/// hit on a log or touching anything without the tag reports stepping off.
	/// </summary>
	void OnControllerColliderHit(ControllerColliderHit hit) {

		// While the flag is set, collisions send no notifications at all.
		if (_isNotificationsDisabled) {
			return;
		}

		if (hit.gameObject.CompareTag (_strTagLog)) 
		{	
			if( hit.moveDirection.y < -0.9f && hit.normal.y > 0.9f)
			{
				Delegate.NotifyPlayerSteppedOnLog(hit.transform);
			}
			else
			{
				Delegate.NotifyPlayerSteppedOutLog();
			}
		}  
		else
		{
			Delegate.NotifyPlayerSteppedOutLog();
		}
	}
}
