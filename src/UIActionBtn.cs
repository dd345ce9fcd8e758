/*
 * An EZ GUI button that sets the UI manager's ray state before the normal UIButton input handling.
 * With repeat set, the ray stays active while the button is in its active state, so it can fire
 * again without a release. Otherwise the ray becomes momentary on the invoking event. The Create
 * overloads hide the base ones so that they return this type.
 */
using UnityEngine;

/// <summary>
/// A simple "Action Button" class, which possesses a feature that allows
/// it to be pushed down repeatedly by the mouse without releasing the mouse button.
/// </summary>
[AddComponentMenu ("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
  public override void OnInput( ref POINTER_INFO ptr )
  {
    if( deleted ) return;

      // Disabled or hidden buttons get only the base handling and never change the ray state.
      if( !m_controlIsEnabled || IsHidden() )
      {
        base.OnInput( ref ptr );
        return;
      }
			
			// In repeat mode, only control the ray here if the button is active. If it is
			// inactive, the ray is already in active mode and it should stay in active mode.
			// The case here should only happen when the cursor has moved off the button and
			// the button is now inactive, yet this OnInput() is still getting called.
			if( repeat )
				UIManager.instance.RayActive = controlState == CONTROL_STATE.ACTIVE ?
					UIManager.RAY_ACTIVE_STATE.Active : UIManager.instance.RayActive;
			// Not in repeat mode; pause the ray when the input event is the one that invokes the button.
			else if ( ptr.evt == whenToInvoke )
			{
				UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
			}
			
      base.OnInput( ref ptr );
  }

	/// <summary>
	/// Creates a new Action Button object.
	/// </summary>
	public static new UIActionBtn Create( string name, Vector3 pos )
	{
		// The new GameObject holds only this component, placed at pos.
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		return (UIActionBtn) go.AddComponent(typeof(UIActionBtn));
	}
	
	/// <summary>
	/// Creates a new Action Button object and gives it a Quaternion rotation.
	/// </summary>
	public static new UIActionBtn Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIActionBtn) go.AddComponent(typeof(UIActionBtn));
	}
}
