/*
 * Lays out, shows and hides the in-game HUD, and turns its button presses into events for other
 * code. Start places the attack, jump, options, inventory and map buttons and the life and goal
 * bars for a few exact screen resolutions, then hides the whole HUD until DisplayHUD runs. The
 * options, inventory and map handlers share the _isMutexButtonInUse flag, so one press blocks the
 * rest until UnLockMutexButtonGroup is called. Health and goal bars are refreshed from GameState
 * only when their update methods are called. Update drains the spray and breath bars every frame
 * while the scent-killer or underwater flag is set.
 */
using System;
using System.Collections;
using System.Timers;
using UnityEngine;

/// <summary>
/// Signature of the AttackSelected event, which this class raises with EventArgs.Empty when the
/// attack button is chosen.
/// </summary>
public delegate void AttackSelectedEventHandler(object sender, EventArgs eventArgs);

/// <summary>
/// Start dereferences nearly every inspector reference below (buttons, bars, tints, Player,
/// HUDScreen), so these must be assigned before the scene starts.
/// </summary>
public class HUDController : MonoBehaviour {
#region VARIABLE DECLARATION
    public event OptionSelectedEventHandler OptionsSelected;
    public event InventorySelectedEventHandler InventorySelected;
    public event MapSelectedEventHandler MapSelected;
    public event AttackSelectedEventHandler AttackSelected;
    public event JumpSelectedEventHandler JumpSelected;
    /// <summary>
    /// Full-duration values for the two timed effects; EnableSprayEffect divides _sprayActiveTime
    /// by SPRAY_TIME_MAX, so a fresh reset gives the spray bar 20 / 20 = 1.
    /// </summary>
    private float SPRAY_TIME_MAX = 20.0f;
    private float _sprayActiveTime = 20.0f;
    private float BREATH_TIME_MAX = 20.0f;
    private float _breathActiveTime = 20.0f;
    /// <summary>
    /// Amount per second that Update removes from the spray and breath bars; a bar starting at 1
    /// loses 0.05 each second and reaches 0 after 1 / 0.05 = 20 seconds.
    /// </summary>
    private float PROGRESSBAR_STEP = 0.05f;
    public UIProgressBar LifeBar;
    public UIProgressBar GoalBar;
    public AudioController _audioController;
    public GameObject PlayerControl;
    public SpriteText GoalText;
    public GameObject DimScreen;
    public GameObject SprayEffect;
    public UIProgressBar InvisiSprayBar;
    public GameObject Player;
    /// <summary>
    /// Set by EnableSprayEffect and StartScentKillerMode, cleared by StopScentKillerMode; while
    /// true, Update drains InvisiSprayBar.
    /// </summary>
    private bool _isSprayActive;
    public GameObject underWaterEffect;
    public PackedSprite UnderwaterTint;
    public PackedSprite ScentKillerTint;
    public UIProgressBar breathMeter;
    /// <summary>
    /// Set by EnableUnderWaterEffect(true) and StartUnderwaterMode, cleared by
    /// EnableUnderWaterEffect(false) and StopUnderwaterMode; while true, Update drains breathMeter.
    /// </summary>
    private bool _isunderWater;
    public GameObject HUDScreen;
    public GameObject OptionButton;
    public GameObject InventoryButton;
    public GameObject MapButton;
    public GameObject AttackButton;
    public GameObject JumpButton;
    public GameObject CrossHair;
    public GameObject HurtFlash;
    public MapController _mapController;
    public InventoryController _inventoryController;
    public StoreController _storeController;
    private Vector2 moveDirection;
    private float _displayLife;
    private float _displayGoal;
    private float _currentHealth;
    /// <summary>
    /// Whole-number goal percentage; UpdateGoalLevel truncates GameState.GoalPercentage into it, so
    /// 42.9 is kept as 42.
    /// </summary>
    private int _currentGoal;
    private int _targetGoal = 100;
    private Vector3 PlayerInitialPosition;
    public GameState GameState;
    /// <summary>
    /// True while one of the options, inventory or map screens holds the button group; in this
    /// class only UnLockMutexButtonGroup clears it, so until that runs every further press of those
    /// three buttons returns at once.
    /// </summary>
    private bool _isMutexButtonInUse;
#endregion

#region STARTUP FUNCTION
    /// <summary>
    /// Runs once before the first frame: applies resolution-specific placement, then hides the jump
    /// button and the HUD and resets the displayed values.
    /// </summary>
    private void Start() {
#region BUTTON POSITION CONFIGURATION
 // Each branch needs an exact width and height match, so any other resolution (for example 1334 x
 // 750) skips every branch and keeps the placement already set on the objects.
 if (Screen.width == 480 && Screen.height == 320) {
            // In every branch the attack and jump buttons get a rectangle at the same spot
            // (identical everywhere except 854 x 480, where they differ slightly); this works
            // because DisplayAttackButton and ShowJumpButton each deactivate the other button
            // first.
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(60, 85, 355, 60);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(60, 85, 355, 60);
            scriptJump.PositionOnScreen();
            
            // Options, map and inventory sit at the left edge, right edge and bottom middle of the
            // screen; at 480 x 320 the options button is at x 12 with y 160 (half of 320),
            // inventory at x 240 (half of 480) and map at x 468 (480 minus 12).
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(12, 160, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(240, 308, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(468, 168, 10, 10);
            script.PositionOnScreen();
            
            // The life bar and goal bar receive the same rectangle in every branch, so they occupy
            // one place on screen.
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(20, 305, 400, 40);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(20, 305, 400, 40);
            script.PositionOnScreen();
            
        } else if (Screen.width == 1024 && Screen.height == 768) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(120, 160, 780, 60);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(120, 160, 780, 60);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(22, 384, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(512, 746, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(1002, 384, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(40, 710, 840, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(40, 710, 840, 10);
            script.PositionOnScreen();

        } else if (Screen.width == 1136 && Screen.height == 640) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(133, 135, 865, 50);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(133, 135, 865, 50);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(24, 320, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(568, 620, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(1112, 320, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(44, 592, 932, 50);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(44, 592, 932, 50);
            script.PositionOnScreen();

            // Only the 1136 x 640, 854 x 480, 800 x 480, 960 x 540 and 1280 x 720 branches set a
            // width on the hurt flash and the two tint sprites; the other branches leave their
            // widths as they are.
            PackedSprite packedSpriteComponent = HurtFlash.GetComponent<PackedSprite>();
            packedSpriteComponent.width = 360;
            UnderwaterTint.width = 360;
            ScentKillerTint.width = 360;

        } else if (Screen.width == 2048 && Screen.height == 1536) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(250, 290, 1550, 60);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(250, 290, 1550, 60);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(44, 768, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(1024, 1492, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(2004, 768, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(80, 1420, 1680, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(80, 1420, 1680, 10);
            script.PositionOnScreen();
        } else if (Screen.width == 854 && Screen.height == 480) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(95, 110, 660, 50);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(100, 110, 670, 50);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(16, 240, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(427, 463, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(837, 252, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(30, 450, 730, 40);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(30, 450, 730, 40);
            script.PositionOnScreen();

            PackedSprite packedSpriteComponent = HurtFlash.GetComponent<PackedSprite>();
            packedSpriteComponent.width = 358;
            UnderwaterTint.width = 358;
            ScentKillerTint.width = 358;
        } else if (Screen.width == 800 && Screen.height == 480) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(100, 110, 616, 50);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(100, 110, 616, 50);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(16, 240, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(400, 463, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(783, 252, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(30, 450, 676, 40);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(30, 450, 676, 40);
            script.PositionOnScreen();
            
            // This resolution uses 340 rather than the 358 or 360 used by the other wide branches.
            PackedSprite packedSpriteComponent = HurtFlash.GetComponent<PackedSprite>();
            packedSpriteComponent.width = 340;
            UnderwaterTint.width = 340;
            ScentKillerTint.width = 340;
        } else if (Screen.width == 960 && Screen.height == 540) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(125, 120, 720, 50);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(125, 120, 720, 50);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(16, 270, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(480, 525, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(940, 270, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(40, 506, 810, 40);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(40, 506, 810, 40);
            script.PositionOnScreen();
            
            PackedSprite packedSpriteComponent = HurtFlash.GetComponent<PackedSprite>();
            packedSpriteComponent.width = 360;
            UnderwaterTint.width = 360;
            ScentKillerTint.width = 360;
        } else if (Screen.width == 1280 && Screen.height == 720) {
            EZScreenPlacement scriptAttack = (EZScreenPlacement) AttackButton.GetComponent(typeof(EZScreenPlacement));
            scriptAttack.rectRelativeTo.relativeRectangle = new Rect(130, 160, 1020, 50);
            scriptAttack.PositionOnScreen();

            EZScreenPlacement scriptJump = (EZScreenPlacement) JumpButton.GetComponent(typeof(EZScreenPlacement));
            scriptJump.rectRelativeTo.relativeRectangle = new Rect(130, 160, 1020, 50);
            scriptJump.PositionOnScreen();
            
            EZScreenPlacement script = (EZScreenPlacement) OptionButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(16, 360, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) InventoryButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(640, 700, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) MapButton.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(1260, 360, 10, 10);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) LifeBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(50, 660, 1090, 40);
            script.PositionOnScreen();
            
            script = (EZScreenPlacement) GoalBar.GetComponent(typeof(EZScreenPlacement));
            script.rectRelativeTo.relativeRectangle = new Rect(50, 660, 1090, 40);
            script.PositionOnScreen();
            
            PackedSprite packedSpriteComponent = HurtFlash.GetComponent<PackedSprite>();
            packedSpriteComponent.width = 360;
            UnderwaterTint.width = 360;
            ScentKillerTint.width = 360;
        }
#endregion
        
        // Runs after layout for every resolution: the jump button starts hidden and the whole HUD
        // stays inactive until DisplayHUD is called.
        JumpButton.SetActiveRecursively(false);
        PlayerInitialPosition = Player.transform.position;
        HUDScreen.SetActiveRecursively(false);
        _displayLife = 0;
        // _displayLife was just set to 0, so this stores (int)(100 * 0) = 0.
        _currentHealth = (int)(100 * _displayLife);
        _displayGoal = 0;
        _currentGoal = 0;
        // The breath meter starts full; StopUnderwaterMode sets it back to this same value of 1.
        breathMeter.Value = 1;
    }

#endregion

    /// <summary>
    /// Test-and-set on the shared flag: the first caller gets true and holds the group, and any
    /// later caller gets false until UnLockMutexButtonGroup runs.
    /// </summary>
    public bool LockMutexButtonGroup() {
        if (_isMutexButtonInUse) {
            return false;
        } else {
            _isMutexButtonInUse = true;
            return true;
        }
    }
    
    /// <summary>
    /// Releases the button group; returns false, and changes nothing, when the group was not held.
    /// </summary>
    public bool UnLockMutexButtonGroup() {
        if (_isMutexButtonInUse) {
            _isMutexButtonInUse = false;
            return true;
        } else {
            return false;
        }
    }

    #region HUD INIT
        /// <summary>
        /// Brings the HUD up: buttons first, then the screen, then the hurt flash is switched off
        /// in case activating HUDScreen turned it on, then the bars are refreshed from GameState.
        /// </summary>
        public void DisplayHUD() {
            ShowButtons();
            HUDScreen.SetActiveRecursively(true);
            HurtFlash.SetActiveRecursively(false);
            UpdateHealthLevel();
            // When GameState.LevelCompleted is 4 the goal bar and text are hidden instead of
            // refreshed; ResetHUD calls ShowGoalbar to bring them back.
            if (GameState.LevelCompleted != 4) {
                UpdateGoalLevel();
            } else {
                HideGoalbar();
            }
            // The jump button always starts hidden here; the attack button is left in whatever
            // state it already has.
            HideJumpButton();
            PlayerControl.SetActiveRecursively(true);
        }

        /// <summary>
        /// Reverses DisplayHUD, including switching off the player controls object.
        /// </summary>
        public void HideHUD() {
            HUDScreen.SetActiveRecursively(false);
            HideButtons();
            PlayerControl.SetActiveRecursively(false);
        }

        /// <summary>
        /// Activates the options, inventory and map buttons through ShowButtonsWithDelay.
        /// </summary>
        public void ShowButtons() {
            StartCoroutine("ShowButtonsWithDelay");
            ShowButtonsWithDelay();
        }

        /// <summary>
        /// Affects only the options, inventory and map buttons; attack, jump and the cross-hair are
        /// handled by their own methods.
        /// </summary>
        public void HideButtons(){
            OptionButton.SetActiveRecursively(false);
            InventoryButton.SetActiveRecursively(false);
            MapButton.SetActiveRecursively(false);
        }

        public void HideInventory() {
            InventoryButton.SetActiveRecursively(false);
        }

        public void ShowInventory(){
            InventoryButton.SetActiveRecursively(true);
        }

        private void ShowButtonsWithDelay(){
            OptionButton.SetActiveRecursively(true);
            InventoryButton.SetActiveRecursively(true);
            MapButton.SetActiveRecursively(true);          
        }

        /// <summary>
        /// Raises AttackSelected synchronously when at least one handler is attached.
        /// </summary>
        protected void OnAttackSelected(EventArgs eventArgs) {
            if (AttackSelected != null) {
                AttackSelected(this, eventArgs);
            }
        }
    #endregion

    #region UPDATE LIFELEVEL & GOALLEVEL
        /// <summary>
        /// _currentHealth is a float, so a GameState.Health of 75 gives 75 / 100 = 0.75 rather than
        /// an integer result of 0.
        /// </summary>
        public void UpdateHealthLevel() {
            _currentHealth = GameState.Health;
            LifeBar.Value = _currentHealth / 100;
        }

        /// <summary>
        /// The cast to float before dividing keeps the fraction; a GoalPercentage of 42.9 becomes
        /// 42, the bar shows 0.42 and the text reads "GOAL-42/100%".
        /// </summary>
        public void UpdateGoalLevel() {
            _currentGoal = (int)GameState.GoalPercentage;
            GoalBar.Value = (float)_currentGoal / 100;
            GoalText.Text = "GOAL-" + _currentGoal + "/100%";
        }
    #endregion


    #region SPECIAL EFFECTS


        /// <summary>
        /// Passing false does nothing; true switches the spray effect on, marks it active for
        /// Update and refills its bar to 20 / 20 = 1.
        /// </summary>
        public void EnableSprayEffect(bool enable){
            if (enable) {
                SprayEffect.SetActiveRecursively(true );
                _isSprayActive = true;
                _sprayActiveTime = SPRAY_TIME_MAX;
                InvisiSprayBar.Value = _sprayActiveTime / SPRAY_TIME_MAX;
            }
        }

        /// <summary>
        /// True only acts when not already underwater, so repeated calls while submerged leave the
        /// draining breath meter alone; false clears the state and resets the timer but leaves
        /// breathMeter at its current value, unlike StopUnderwaterMode.
        /// </summary>
        public void EnableUnderWaterEffect(bool enable){
            if (enable) {
                if (!_isunderWater) {
                    underWaterEffect.SetActiveRecursively(true);
                    _breathActiveTime = BREATH_TIME_MAX;
                    breathMeter.Value = _breathActiveTime;
                    _isunderWater = true;
                }
            } else {
                underWaterEffect.SetActiveRecursively(false);
                _breathActiveTime = BREATH_TIME_MAX;
                _isunderWater = false;
            }
        }


    #endregion

    /// <summary>
    /// Ends both timed effects and restores the goal bar that DisplayHUD hides when LevelCompleted
    /// is 4.
    /// </summary>
    public void ResetHUD(){
        StopScentKillerMode();
        StopUnderwaterMode();
        ShowGoalbar();
    }

    public void EnableControls(bool enable) {
    }

    /// <summary>
    /// Unlike the options, inventory and map handlers, the attack press takes no button-group lock
    /// and plays no click sound.
    /// </summary>
    private void AttackButtonSelected() {
        OnAttackSelected(EventArgs.Empty);
    }

    /// <summary>
    /// Runs once per frame from Update; at 60 frames per second each call removes about 0.0167 *
    /// 0.05, roughly 0.00083, so a full bar lasts about 20 seconds.
    /// </summary>
    private void UpdateSprayActive(bool sprayEnable) {
        if (sprayEnable) {
            InvisiSprayBar.Value -= Time.deltaTime * PROGRESSBAR_STEP;
        }
    }

    /// <summary>
    /// Same per-frame drain as UpdateSprayActive, applied to the breath meter.
    /// </summary>
    private void UpdateUnderWater(bool isUnderWater) {
        if (isUnderWater) {
            breathMeter.Value -= Time.deltaTime * PROGRESSBAR_STEP;
        }
    }

    /// <summary>
    /// The lock is taken before anything else, so a double tap or a press on inventory or map while
    /// this screen is open returns without sound or event; this handler alone also hides the attack
    /// button.
    /// </summary>
    public void OptionsButtonSelected() {
        if(!LockMutexButtonGroup()) {
            return;
        }
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        HideButtons();
        HideAttackButton();
        OptionsSelectedEventArgs options = new OptionsSelectedEventArgs();
        options.IsScreenVisible = false;
        OnOptionsSelected(options);
    }
    
    /// <summary>
    /// Same pattern as the options handler, but the attack button is left showing.
    /// </summary>
    public void InventoryButtonSelected() {
        if(!LockMutexButtonGroup()) {
            return;
        }
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        HideButtons();
        InventorySelectedEventArgs inventory = new InventorySelectedEventArgs();
        inventory.IsScreenVisible = false;
        OnInventorySelected(inventory);
    }
    
    /// <summary>
    /// Same pattern as the inventory handler, raising MapSelected instead.
    /// </summary>
    public void MapButtonSelected()  {
        if(!LockMutexButtonGroup()) {
            return;
        }
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        HideButtons();
        MapSelectedEventArgs map = new MapSelectedEventArgs();
        map.IsScreenVisible = false;
        OnMapSelected(map);
    }
    
    /// <summary>
    /// Checks each flag so that only the active effects drain their bars, every frame.
    /// </summary>
    private void Update () {
        if(_isSprayActive) {
            UpdateSprayActive(_isSprayActive);
        }
        if(_isunderWater) {
            UpdateUnderWater(_isunderWater);
        }
    }
    
    /// <summary>
    /// Each of these raisers calls its handlers synchronously, and only when at least one is
    /// attached.
    /// </summary>
    protected void OnOptionsSelected(OptionsSelectedEventArgs eventArgs) {
        if (OptionsSelected != null) {
            OptionsSelected(this, eventArgs);
        }
    }
    
    protected void OnInventorySelected(InventorySelectedEventArgs eventArgs)  {
        if (InventorySelected != null) {
            InventorySelected(this, eventArgs);
        }
    }
    
    protected void OnMapSelected(MapSelectedEventArgs eventArgs)  {
        if (MapSelected != null) {
            MapSelected(this, eventArgs);
        }
    }

    /// <summary>
    /// Does not refill breathMeter, so the meter drains from whatever value it already has; Start
    /// and StopUnderwaterMode leave it at 1.
    /// </summary>
    public void StartUnderwaterMode() {
        _isunderWater = true;
        underWaterEffect.SetActiveRecursively(true);
    }

    /// <summary>
    /// Refills the breath meter to 1, ready for the next dive.
    /// </summary>
    public void StopUnderwaterMode() {
        _isunderWater = false;
        underWaterEffect.SetActiveRecursively(false);
        breathMeter.Value = 1;
    }

    /// <summary>
    /// Unlike StartUnderwaterMode, this refills its bar to 1 on every call.
    /// </summary>
    public void StartScentKillerMode() {
        _isSprayActive = true;
        SprayEffect.SetActiveRecursively(true);
        InvisiSprayBar.Value = 1f;
    }

    /// <summary>
    /// Resets the timer but leaves InvisiSprayBar at its drained value until the next start refills
    /// it.
    /// </summary>
    public void StopScentKillerMode() {
        _isSprayActive = false;
        SprayEffect.SetActiveRecursively(false);
        _sprayActiveTime = SPRAY_TIME_MAX;
    }

    /// <summary>
    /// Enable and Disable change only whether the button accepts input, while HideAttackButton and
    /// DisplayAttackButton change whether it is active at all.
    /// </summary>
    public void EnableAttackButton() {
        AttackButton.GetComponent<UIButton>().controlIsEnabled = true;
    }

    public void DisableAttackButton() {
       AttackButton.GetComponent<UIButton>().controlIsEnabled = false;
    }

    public void HideAttackButton() {
        AttackButton.SetActiveRecursively(false);
    }

    /// <summary>
    /// The jump button is deactivated first, because both buttons are placed at the same spot.
    /// </summary>
    public void DisplayAttackButton() {
        if (JumpButton.active) {
            JumpButton.SetActiveRecursively(false);
        }
        AttackButton.SetActiveRecursively(true);
    }

    /// <summary>
    /// Turns the attack button off in both ways, waits the given seconds, then restores it, which
    /// also hides the jump button if it was shown in the meantime; overlapping calls run
    /// independently, so an earlier one can bring the button back before a later one's wait ends.
    /// </summary>
    private IEnumerator HideAttackButtonForSecondsHelper(float time) {
        DisableAttackButton();
        HideAttackButton();
        yield return new WaitForSeconds(time);
        EnableAttackButton();
        DisplayAttackButton();
    }

    public void HideAttackButtonForSeconds(float time) {
        StartCoroutine(HideAttackButtonForSecondsHelper(time));
    }

    /// <summary>
    /// Mirror of DisplayAttackButton: the attack button is deactivated so the two never show
    /// together.
    /// </summary>
    public void ShowJumpButton() {
        if (AttackButton.active) {
            AttackButton.SetActiveRecursively(false);
        }
        JumpButton.SetActiveRecursively(true);
    }

    public void HideJumpButton() {
        JumpButton.SetActiveRecursively(false);
    }

    /// <summary>
    /// Raises JumpSelected with EventArgs.Empty, with no lock or click sound.
    /// </summary>
    private void JumpButtonSelected() {
        OnJumpSelected(EventArgs.Empty);          
    }
    
    protected void OnJumpSelected(EventArgs args) {
        if (JumpSelected != null) {
            JumpSelected(this, args);
        }
    }

    public void HideCrossHair() {
        CrossHair.SetActiveRecursively(false);
    }

    public void ShowCrossHair() {
        CrossHair.SetActiveRecursively(true);
    }

    /// <summary>
    /// Bar and text are always hidden and shown together.
    /// </summary>
    public void HideGoalbar() {
        GoalBar.gameObject.SetActiveRecursively(false);
        GoalText.gameObject.SetActiveRecursively(false); 
    }

    public void ShowGoalbar() {
        GoalBar.gameObject.SetActiveRecursively(true);
        GoalText.gameObject.SetActiveRecursively(true); 
    }

    /// <summary>
    /// Each call starts its own 0.25-second timer, so calls at 0 and 0.2 seconds both end when the
    /// first timer fires at 0.25, and the second flash lasts only 0.05 seconds.
    /// </summary>
    public void ShowHurtFlash(){
        HurtFlash.SetActiveRecursively(true);
        StartCoroutine("HurtFlashTimer");
     }

    /// <summary>
    /// Started by name from ShowHurtFlash; turns the flash off a quarter second after it began.
    /// </summary>
    private IEnumerator HurtFlashTimer() {
        yield return new WaitForSeconds(0.25f);
        HurtFlash.SetActiveRecursively(false);
    }
}
