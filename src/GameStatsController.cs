/*
 * Shows the saved cumulative statistics on a stats screen, counting each figure up from zero
 * before settling on the exact stored values. DisplayStats reloads the game state, shows the
 * screen and starts CalculateSteps. CalculateSteps works out a per-step increment for each figure
 * and, after a three second pause, sets _isTransition. Update then calls UpdateUIElements about
 * fifty times, ten per second. Once the five seconds have passed, Update rewrites every field from
 * the stored state on each frame until HideStats clears the flag.
 */
using UnityEngine;
using System.Collections;
using System;
public class GameStatsController :MonoBehaviour {

	#region PublicMembers
	public GameObject GameStatsScreen;
	public GameObject CloseButton;
	public AudioController _audioController;
	public UIProgressBar RatingsProgressBar;
	public UIProgressBar LevelsProgressBar;
	public SpriteText KillsValue;
	public SpriteText AccuracyValue;
	public SpriteText StealthValue;
	public SpriteText TimeValue;
	public SpriteText PointsValue;
	#endregion PublicMembers

	#region PrivateMembers
	GameState _gameState;
	float _pointsStep;
	float _killsStep;
	double _secondsStep;
	float _accuracyStep;
	float _stealthStep;
	float _ratingsStep;
	float _transitionTime;
	/// <summary>
	/// Frame time not yet spent on a step. Update runs at most one step per frame, so when a frame
	/// takes longer than 0.1 s the surplus stays here and is used on later frames.
	/// </summary>
	float _stepTime;
	float _levelsStep;
	float _displayPoints;
	float _displayKills;
	int _displayTime;
	float _displayAccuracy;
	float _displayStealth;
	float _displayRatings;
	float _displayLevels;
	int _levelsCompleted;
	/// <summary>
	/// Set by CalculateSteps after its delay and cleared by HideStats; Update does nothing while it
	/// is false.
	/// </summary>
	bool _isTransition;
	float STATSANIMTIME = 5f;
	#endregion PrivateMembers

	#region PublicEvents
	public event ScreenDismissedEventHandler ScreenDismissed;
	#endregion PublicEvents

	#region MonoBehaviours
	/// <summary>
	/// Moves the close button only at the seven listed screen sizes; any other size keeps the
	/// placement set up in the scene.
	/// </summary>
	void Start() {
		if (Screen.width == 480 && Screen.height == 320) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(430, -20, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1024 && Screen.height == 768) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(950, -40, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1136 && Screen.height == 640) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(1050, -40, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 2048 && Screen.height == 1536) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(1900, -80, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 854 && Screen.height == 480) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(800, -20, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 1280 && Screen.height == 720) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(1200, -30, 10, 10);
			screenPlacement.PositionOnScreen();
		}

		else if (Screen.width == 800 && Screen.height == 480) {
			EZScreenPlacement screenPlacement = CloseButton.GetComponent(typeof(EZScreenPlacement)) as EZScreenPlacement;

			screenPlacement.rectRelativeTo.relativeRectangle = new Rect(746, -20, 10, 10);
			screenPlacement.PositionOnScreen();
		}
		_gameState = PersistenceManager.LoadGameState();
	}

	void Update () {
		// Ten steps a second, whatever the frame rate: the count takes STATSANIMTIME seconds.
		if (_isTransition && _transitionTime < STATSANIMTIME && (_stepTime += Time.deltaTime) >= 0.1f) {
			UpdateUIElements ();
			_transitionTime+=0.1f;
			_stepTime -= 0.1f;
		}

		// After the count this block writes the exact stored values on every frame, so float drift
		// in the running sums (a total that ends at 6.9999 would show 6 kills) does not stay on
		// screen. Points, accuracy and stealth are truncated here, while the running count rounds
		// them.
		if (_isTransition && _transitionTime >= STATSANIMTIME){
			KillsValue.Text = _gameState.CumulativeLevelStats.NumberOfKills.ToString ();
			PointsValue.Text = ((int)_gameState.CumulativeLevelStats.Points).ToString ();
			AccuracyValue.Text = ((int)_gameState.CumulativeLevelStats.Accuracy).ToString () + "%";
			StealthValue.Text = ((int)_gameState.CumulativeLevelStats.Stealth).ToString () + "%";
			LevelsProgressBar.Value = _gameState.LevelCompleted/5.0f;
			
			int rating = (int)(_gameState.CumulativeLevelStats.Rating * 100);

			// Rounds the rating percent up to the next multiple of ten. A rating of 0.73 gives 73,
			// then 73 - 3 + 10 = 80, so the bar settles at 0.8; zero and exact multiples such as
			// 70 are left unchanged.
			if(rating > 0 && rating % 10 != 0){
				rating = rating - rating % 10 + 10;
			}
			
			RatingsProgressBar.Value = rating/100.0f;
			// Whole seconds only; TimeSpan prints them padded, so 3725 s shows as 01:02:05, unlike
			// the unpadded running count.
			TimeSpan time = TimeSpan.FromSeconds((int)_gameState.CumulativeLevelStats.TimeTaken);
			TimeValue.Text = time.ToString ();
		}
	}
	#endregion MonoBehaviours

	#region Methods

	/// <summary>
	/// StartCoroutine runs CalculateSteps up to its first yield at once, so the steps come from the
	/// state just loaded; the counters and texts are then reset to zero.
	/// </summary>
	public void DisplayStats(){
		_gameState = PersistenceManager.LoadGameState();
		GameStatsScreen.SetActiveRecursively(true);
		StartCoroutine("CalculateSteps");
		_displayPoints=0;
		_displayKills=0;
		_displayRatings=0;
		_displayStealth=0;
		_displayTime=0;
		_displayLevels=0;
		_displayAccuracy=0;

		KillsValue.Text = _displayKills.ToString();
		AccuracyValue.Text = _displayAccuracy.ToString()+"%";
		StealthValue.Text = _displayStealth.ToString()+"%";
		TimeValue.Text = "00:00:00";
		PointsValue.Text = _displayPoints.ToString();
		RatingsProgressBar.Value = _displayRatings;
		LevelsProgressBar.Value = 0f;
	}


	/// <summary>
	/// With the flag cleared, Update stops at once, and the next DisplayStats waits its full three
	/// seconds before counting again.
	/// </summary>
	public void HideStats(){
		GameStatsScreen.SetActiveRecursively(false);
		_isTransition = false;
		_transitionTime = 0f;
	}

	void CloseButtonSelected(){
		_audioController.PlaySound (AudioClipItem.ButtonClick);
		ScreenDismissedEventArgs eventArgs = new ScreenDismissedEventArgs ();
		eventArgs.DismissedScreen = ScreenType.StatsScreen;
		OnScreenDismissed (eventArgs);
	}

	protected void OnScreenDismissed(ScreenDismissedEventArgs eventArgs){
		if (ScreenDismissed != null) {
						ScreenDismissed (this, eventArgs);
				}
	}

	/// <summary>
	/// Each step is the stored value divided by 50, the number of 0.1 s steps in STATSANIMTIME, so
	/// fifty additions reach the total: 120 points gives 2.4 a step. The time step is kept at one
	/// second or more because UpdateUIElements adds it as a whole number, and a smaller step would
	/// add nothing.
	/// </summary>
	IEnumerator CalculateSteps(){
		_killsStep = _gameState.CumulativeLevelStats.NumberOfKills/ (STATSANIMTIME * 10);
		_accuracyStep = _gameState.CumulativeLevelStats.Accuracy/ (STATSANIMTIME * 10);
		_stealthStep = _gameState.CumulativeLevelStats.Stealth/ (STATSANIMTIME * 10);
		_pointsStep = _gameState.CumulativeLevelStats.Points/ (STATSANIMTIME * 10);
		_secondsStep = _gameState.CumulativeLevelStats.TimeTaken/ (STATSANIMTIME * 10);
		
		if(_secondsStep < 1){
			_secondsStep = 1;
		}

		_ratingsStep = _gameState.CumulativeLevelStats.Rating/ (STATSANIMTIME * 10);
		// Divided by 250 rather than 50, so fifty steps reach LevelCompleted / 5, the fraction
		// Update sets at the end: 3 levels gives 0.012 a step and a bar of 0.6.
		_levelsStep = _gameState.LevelCompleted/ (STATSANIMTIME * 50);
		_transitionTime = 0f;
		yield return new UnityEngine.WaitForSeconds(3);
		_isTransition = true;
	}

	void UpdateUIElements(){
		_displayKills += _killsStep;
		int kills = (int)_displayKills;
		KillsValue.Text = kills.ToString();
		AccuracyValue.Text = string.Format("{0:0.#}",(_displayAccuracy += _accuracyStep))+"%";
		StealthValue.Text = string.Format("{0:0.#}",(_displayStealth += _stealthStep))+"%";
		// The cast drops the fraction of the step. With TimeTaken 125 the step is 2.5 but only 2
		// is added, so the count reaches 100 and the final block in Update shows the true time.
		_displayTime += (int)_secondsStep;

		// Stops updating the time text once the count passes the stored time. This happens when
		// the one second minimum is larger than the real step: with TimeTaken 20 the text stops at
		// 20. The text here is unpadded, so 3725 s shows as 1:2:5.
		if(_displayTime <= _gameState.CumulativeLevelStats.TimeTaken){
			TimeValue.Text = (_displayTime/3600).ToString()+":"+(_displayTime%3600/60).ToString()+":"+(_displayTime%60).ToString();
		}

		PointsValue.Text = string.Format("{0:0.}",(_displayPoints += _pointsStep));
		RatingsProgressBar.Value = _displayRatings += _ratingsStep;
		LevelsProgressBar.Value = _displayLevels += _levelsStep;
	}
	#endregion Methods
}
