/*
 * Places and drives the end-of-game panels: a success screen with menu and stats buttons, and a
 * failure screen with restart and menu buttons. On start it repositions all four buttons and, for
 * some resolutions, resizes the three result sprites, matching only a fixed set of exact screen
 * sizes. The scene controller calls the Show and Hide methods. Each button handler plays a click,
 * disables the other button on the same panel, and raises one of three events that the scene
 * controller subscribes to. Each Show call turns a panel's buttons back on.
 */
using System;
using UnityEngine;

public class GameOverMessageController : MonoBehaviour
{
	/// <summary>
	/// Panel shown on a win, with WinnerScreenMenuButton and WinnerScreenStatsButton on it.
	/// </summary>
	public GameObject SuccessScreen;
	public AudioController _audioController;
	/// <summary>
	/// Panel shown on a loss, with RestartButton and MenuButton on it.
	/// </summary>
	public GameObject FailureScreen;
	/// <summary>
	/// Only its x position is read, so a shown panel is centred horizontally on this camera.
	/// </summary>
	public Transform GUICamera;
	public GameObject MenuButton;
	public GameObject RestartButton;
	public GameObject WinnerScreenMenuButton;
	public GameObject WinnerScreenStatsButton;
	public PackedSprite WinnerImage;
	public PackedSprite LoserImage;
	public PackedSprite LoserBackGround;

	// Use this for initialization
	void Start()
	{	
		if ((Screen.width == 480) && (Screen.height == 320)) 
		{		
			EZScreenPlacement screenPlacementScript;
			
			// Setting relativeRectangle alone moves nothing; PositionOnScreen must follow each
			// assignment for the new rectangle to take effect. Every button must carry an
			// EZScreenPlacement component, or the cast yields null and the next line throws.
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(55, 30, 370, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(55, 30, 370, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(55, 30, 370, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(55, 30, 370, 10);
			screenPlacementScript.PositionOnScreen();			
		}
		else if ((Screen.width == 1024) && (Screen.height == 768)) 
		{ 		
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(125, 50, 770, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(125, 50, 770, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(125, 50, 770, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(125, 50, 770, 10);
			screenPlacementScript.PositionOnScreen();						
		}
		else if ((Screen.width == 1136) && (Screen.height == 640)) 
		{
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(107, 50, 919, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(107, 50, 919, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(107, 50, 919, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(107, 50, 919, 10);
			screenPlacementScript.PositionOnScreen();	
			
			// Only some branches resize the sprites (1136x640, 854x480, 800x480, 960x540,
			// 1280x720); the rest leave their widths as set in the scene.
			WinnerImage.width = 360;
			LoserImage.width = 360;
			LoserBackGround.width = 360;
		}
		else if ((Screen.width == 2048) && (Screen.height == 1536)) 
		{	
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(250, 100, 1540, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(250, 100, 1540, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(250, 100, 1540, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(250, 100, 1540, 10);
			screenPlacementScript.PositionOnScreen();			
		}
		else if ((Screen.width == 854) && (Screen.height == 480)) 
		{			
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 30, 680, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 30, 680, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 30, 680, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 30, 680, 10);
			screenPlacementScript.PositionOnScreen();	
			
			WinnerImage.width = 360;
			LoserImage.width = 360;
			LoserBackGround.width = 360;
		}
		else if ((Screen.width == 800) && (Screen.height == 480))
		{
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 40, 620, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 40, 620, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 40, 620, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(90, 40, 620, 10);
			screenPlacementScript.PositionOnScreen();	
			
			// In this branch the background is set 7 units wider than the two result images (340
			// against 333); in the other resizing branches all three get 360.
			WinnerImage.width = 333;
			LoserImage.width = 333;
			LoserBackGround.width = 340;
		}
		else if ((Screen.width == 960) && (Screen.height == 540))
		{
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(100, 45, 765, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(100, 45, 765, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(100, 45, 765, 10);
			screenPlacementScript.PositionOnScreen();
			
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(100, 45, 765, 10);
			screenPlacementScript.PositionOnScreen();		
			
			WinnerImage.width = 360;
			LoserImage.width = 360;
			LoserBackGround.width = 360;
		}
		
		else if ((Screen.width == 1280) && (Screen.height == 720))
		{	
			EZScreenPlacement screenPlacementScript;
			
			screenPlacementScript = (EZScreenPlacement) MenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(120, 50, 1035, 10);
			screenPlacementScript.PositionOnScreen();	
		
			screenPlacementScript = (EZScreenPlacement) RestartButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(120, 50, 1035, 10);
			screenPlacementScript.PositionOnScreen();
		
			screenPlacementScript = (EZScreenPlacement) WinnerScreenMenuButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(120, 50, 1035, 10);
			screenPlacementScript.PositionOnScreen();
			
			screenPlacementScript = (EZScreenPlacement) WinnerScreenStatsButton.GetComponent(typeof(EZScreenPlacement));
			screenPlacementScript.rectRelativeTo.relativeRectangle = new Rect(120, 50, 1035, 10);
			screenPlacementScript.PositionOnScreen();	
			
			WinnerImage.width = 360;
			LoserImage.width = 360;
			LoserBackGround.width = 360;
		}
	}
	
	public void ShowSuccessScreen()
	{
		// The panel is moved before activation so that it first appears at the camera's current x,
		// with y 0 and z -1.
		SuccessScreen.transform.position = new Vector3(GUICamera.position.x, 0, -1);
		SuccessScreen.SetActiveRecursively(true);
		// Re-enables both buttons, since a previous selection on this panel may have disabled one
		// of them.
		WinnerScreenMenuButton.GetComponent<UIButton>().controlIsEnabled = true;
		WinnerScreenStatsButton.GetComponent<UIButton>().controlIsEnabled = true;
	}

	public void ShowFailureScreen()
	{
		// Same placement as the success panel: camera x, y 0, z -1.
		FailureScreen.transform.position = new Vector3(GUICamera.position.x, 0, -1);
		FailureScreen.SetActiveRecursively(true);	
		// Turns both failure-panel buttons back on after an earlier restart or menu choice turned
		// one off.
		RestartButton.GetComponent<UIButton>().controlIsEnabled = true;
		MenuButton.GetComponent<UIButton>().controlIsEnabled = true;
	}
	
	/// <summary>
	/// Deactivates the panel and all its children; the buttons' enabled flags stay as they were
	/// until the next Show call.
	/// </summary>
	public void HideSuccessScreen()
	{
		SuccessScreen.SetActiveRecursively(false);
	}	
	
	public void HideFailureScreen()
	{
		FailureScreen.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Disables the menu button beside it before raising the event, so the failure panel cannot
	/// send a second choice while the restart is handled.
	/// </summary>
	public void RestartButtonSelected ()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		MenuButton.GetComponent<UIButton>().controlIsEnabled = false;
		OnRestartSelected(EventArgs.Empty); 
	}
	
	/// <summary>
	/// The event is raised only when it has a subscriber; with none, selecting restart only plays
	/// the click and disables the menu button.
	/// </summary>
	protected void OnRestartSelected (EventArgs eventArgs)
	{
		if (RestartSelected != null) {RestartSelected(this, eventArgs);}
	}
	 
	/// <summary>
	/// This one handler serves the menu buttons on both panels, so it works out which panel is up
	/// from whether RestartButton is active. If it is, the failure panel is showing and restart is
	/// disabled. Otherwise the success panel is assumed, and the stats button is disabled.
	/// </summary>
	public void MenuButtonSelected() 
	{ 
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		
		if (RestartButton.active) {RestartButton.GetComponent<UIButton>().controlIsEnabled = false;}
		else {WinnerScreenStatsButton.GetComponent<UIButton>().controlIsEnabled = false;}
		
		OnMenuSelected(EventArgs.Empty);	
	} 
	
	protected void OnMenuSelected (EventArgs eventArgs)
	{ 
		if (MenuSelected != null) {MenuSelected(this, eventArgs);}
	}
	
	/// <summary>
	/// Disables the success panel's menu button first, so only the stats choice goes through.
	/// </summary>
	public void StatsButtonSelected()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		WinnerScreenMenuButton.GetComponent<UIButton>().controlIsEnabled = false;		
		OnStatsSelected(EventArgs.Empty);	
	}
	
	protected void OnStatsSelected(EventArgs eventArgs)
	{
		if (StatsSelected != null) {StatsSelected (this, eventArgs);}
	}
		
	/// <summary>
	/// Subscribed by the scene controller's Start; the handlers run synchronously, inside the
	/// button callbacks above.
	/// </summary>
	public event RestartSelectedEventHandler RestartSelected;
	public event StatsSelectedEventHandler StatsSelected;
	public event MenuSelectedEventHandler MenuSelected;
}
