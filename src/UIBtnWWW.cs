/*
 * A button that opens URL in a browser when pressed. Base input handling runs first. Then, if the
 * control is enabled and visible and the event matches whenToInvoke, DoURL is scheduled by name
 * after delay seconds.
 */
using UnityEngine;

[AddComponentMenu ("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
	public string URL;
	
	public override void OnInput( ref POINTER_INFO ptr )
	{
		if( deleted )
			return;
		
		// Let the button take care of its on-input processing
		base.OnInput( ref ptr );

		if( !m_controlIsEnabled || IsHidden() )
			return;
		
		if ( ptr.evt == whenToInvoke )
			Invoke( "DoURL", delay );
	}
	
	// Go to the specified URL address
	protected void DoURL()
	{
		// Without network reachability the press does nothing.
		if(Application.internetReachability != NetworkReachability.NotReachable)
			Application.OpenURL(URL);
	}
	

	public override void Copy( SpriteRoot s )
	{
		Copy( s, ControlCopyFlags.All );
	}
	
	public override void Copy( SpriteRoot s, ControlCopyFlags flags )
	{
		// Call the base class' Copy() method
		base.Copy( s, flags );
		
		// Base settings are always copied; URL is copied only when the source is a UIBtnWWW and
		// the Settings flag is set.
		if( !(s is UIBtnWWW) )
			return;
		UIBtnWWW t = (UIBtnWWW)s;
		
		// Copy the UIBtnWWW-specific settings over
		if( (flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings )
		{
			URL = t.URL;
		}
	}
	
	/// <summary>
	/// Creates a new Weblink Button object.
	/// </summary>
	public static UIBtnWWW Create( string name, Vector3 pos )
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		return (UIBtnWWW) go.AddComponent(typeof(UIBtnWWW));
	}
	
	public static UIBtnWWW Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIBtnWWW) go.AddComponent(typeof(UIBtnWWW));
	}
}
