/*
 * Runs a help screen whose pages are panels of a UIPanelManager, with Next, Previous and Close
 * buttons. Start places the three buttons for eight exact screen sizes. DisplayHelp activates the
 * pages, jumps to the first panel and disables Previous. The Next and Previous handlers move the
 * panel manager and enable or disable each button according to whether the move happened. HideHelp
 * resets to the first panel, hides everything and re-enables Next, and CloseButtonSelected raises
 * ScreenDismissed so the subscriber can close the screen.
 */
using UnityEngine;
public class HelpController :MonoBehaviour{

	#region PublicMembers
	public AudioController _audioController;
	/// <summary>
	/// Parent of the help panels; HideHelp tests its active state, and DisplayHelp and HideHelp
	/// switch it on and off.
	/// </summary>
	public GameObject HelpPages;
	public GameObject HelpTitle;
	public GameObject HelpPage1;
	public GameObject HelpPage2;
	public GameObject HelpPage3;
	/// <summary>
	/// Its MoveForward and MoveBack results decide which navigation buttons are usable.
	/// </summary>
	public UIPanelManager HelpManager;

	public UIButton NextButton;
	public UIButton PrevButton;
	public UIButton CloseButton;


	#endregion PublicMembers

	#region PublicEvents
	public event ScreenDismissedEventHandler ScreenDismissed;
	#endregion PublicEvents

	#region MonoBehaviours
	/// <summary>
	/// Each branch matches one exact resolution. It gives Next and Previous the same rectangle, a
	/// strip starting near the left edge and spanning most of the width (at 480x320, x 40 with
	/// width 400 ends at 440), and puts Close near the right edge. Sizes that are not listed keep
	/// the placements set in the scene.
	/// </summary>
	void Start(){
		if (Screen.width == 480 && Screen.height == 320) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -275, 400, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -275, 400, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(430, -20, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1024 && Screen.height == 768) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -670, 940, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -670, 940, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(950, -40, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1136 && Screen.height == 640) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -560, 1040, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -560, 1040, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(1050, -40, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 2048 && Screen.height == 1536) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(80, -1340, 1880, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(80, -1340, 1880, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(1900, -80, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 854 && Screen.height == 480) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -420, 780, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -420, 780, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(800, -20, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 800 && Screen.height == 480) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -420, 720, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(40, -420, 720, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(746, -20, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 960 && Screen.height == 540) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(50, -470, 864, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(50, -470, 864, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(896, -30, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1280 && Screen.height == 720) {
			EZScreenPlacement nextButtonScreenPlacement = NextButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			nextButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(60, -620, 1170, 10);
			nextButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement prevButtonScreenPlacement = PrevButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			prevButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(60, -620, 1170, 10);
			prevButtonScreenPlacement.PositionOnScreen();
			EZScreenPlacement closeButtonScreenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;
			closeButtonScreenPlacement.rectRelativeTo.relativeRectangle = new Rect(1200, -30, 10, 10);
			closeButtonScreenPlacement.PositionOnScreen();
		}
	}
	#endregion MonoBehaviours

	#region Methods
	/// <summary>
	/// HelpPages is activated first, then panel 0 is brought in without a transition. Previous
	/// starts disabled, both as a control and in its drawn state, because the first page has
	/// nothing before it. Next is left as HideHelp last set it.
	/// </summary>
	public void DisplayHelp(){
		HelpPages.SetActiveRecursively(true);
		HelpManager.BringInImmediate(0, UIPanelManager.MENU_DIRECTION.Auto);
		CloseButton.Hide(false);
		NextButton.Hide(false);
		PrevButton.Hide(false);
		HelpPage1.SetActiveRecursively(true);
		HelpTitle.SetActiveRecursively(true);
		PrevButton.controlIsEnabled =false;
		PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
	}

	/// <summary>
	/// This can be called while help is hidden, as the scene controller does when it switches to
	/// another sub-screen; the active check then skips the panel reset and hiding. Next is
	/// re-enabled either way, because NextButtonSelected may have disabled it and DisplayHelp does
	/// not restore it.
	/// </summary>
	public void HideHelp(){
		if(HelpPages.active){
			HelpManager.BringInImmediate(0, UIPanelManager.MENU_DIRECTION.Auto);
			CloseButton.Hide(true);
			NextButton.Hide(true);
			PrevButton.Hide(true);
			HelpTitle.SetActiveRecursively(false);
			HelpPage1.SetActiveRecursively(false);
			HelpPage2.SetActiveRecursively(false);
			HelpPage3.SetActiveRecursively(false);
		}
		NextButton.controlIsEnabled = true;
		NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		HelpPages.SetActiveRecursively(false);
	}

	/// <summary>
	/// Unlike the stats screen, this also declines to raise the event when the arguments are null.
	/// </summary>
	protected void OnScreenDismissed(ScreenDismissedEventArgs eventArgs){
		if (ScreenDismissed != null && eventArgs != null) {
						ScreenDismissed (this, eventArgs);
				}
	}

	/// <summary>
	/// Whether MoveForward moved decides Next's state, so Next becomes disabled after a press that
	/// could not advance. Previous is always enabled afterwards.
	/// </summary>
	public void NextButtonSelected(){
		_audioController.PlaySound (AudioClipItem.ButtonClick);
		bool moved= HelpManager.MoveForward();
		if(moved){
			NextButton.controlIsEnabled =true;
			NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		}else{
			NextButton.controlIsEnabled =false;
			NextButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
		}
		PrevButton.controlIsEnabled =true;
		PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
	}

	/// <summary>
	/// Mirrors NextButtonSelected: a MoveBack that does not move disables Previous, and Next is
	/// always re-enabled.
	/// </summary>
	public void PreviousButtonSelected(){
		_audioController.PlaySound (AudioClipItem.ButtonClick);
		bool moved = HelpManager.MoveBack();
		if(moved){
			PrevButton.controlIsEnabled =true;
			PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		}else{
			PrevButton.controlIsEnabled =false;
			PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
		}
		NextButton.controlIsEnabled = true;
		NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
	}

	/// <summary>
	/// Reports HelpScreen as dismissed but does not hide anything itself; the scene controller
	/// calls HideHelp after its delay.
	/// </summary>
	void CloseButtonSelected(){
		_audioController.PlaySound (AudioClipItem.ButtonClick);
		ScreenDismissedEventArgs eventArgs = new ScreenDismissedEventArgs ();
		eventArgs.DismissedScreen = ScreenType.HelpScreen;
		OnScreenDismissed (eventArgs);
	}


	#endregion Methods
}
