/*
 * Drives the inventory panel: Start caches one InventoryDisplayItem per slot object,
 * LoadInventoryFromGameState copies counts from the shared GameState into those slots and marks
 * which are available, and DisplayInventory rebuilds the visible strip before sliding the panel
 * in. The strip holds only available items, laid out ITEM_OFFSET apart from the camera's x, and
 * the item sitting exactly at the camera's x is the selection that the use button reports. Next
 * and previous shift every item by one offset with a timed animation, and a timestamp gate ignores
 * a new step until the previous one has had time to finish. AddInventoryItem and
 * RemoveInventoryItem edit GameState counts directly and rebuild the strip whenever an item gains
 * or loses its place in it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Start must run before LoadInventoryFromGameState, RefreshInventory or add and remove, because it
/// builds the slot array and the available list that they all index.
/// </summary>
public class InventoryController : MonoBehaviour {
    public AudioController _audioController;

    /// <summary>
    /// Raised through OnInventorySelected when the use button is pressed; InventoryDismissed is
    /// raised through OnInventoryPanelDismissed when the inventory button is pressed.
    /// </summary>
    public event InventorySelectedEventHandler InventorySelected;
    public event InventoryDismissEventHandler InventoryDismissed;

    public GameObject InventoryScreen;
    public GameObject DimScreen;
    public UIButton NextButton;
    public UIButton PrevButton;
    public GameState InventoryGameStateRef;
    public PackedSprite InventoryBackground;
    public GameObject InventoryButton;

    public Transform GUICamera;
    public GameObject[] InventoryItemGameObjectList;

    private bool _isScreenVisible;
    /// <summary>
    /// Slots in the same order as InventoryItemGameObjectList, and slot i pairs with
    /// GameState.Inventory[i] (0 Club through 8 the broadhead arrow), an order that load, add and
    /// remove all hard-code.
    /// </summary>
    private InventoryDisplayItem[] _inventoryItemList;
    /// <summary>
    /// Available slots currently in the strip, kept in slot order, so its first and last entries
    /// mark the two ends that navigation checks.
    /// </summary>
    private ArrayList _availableInventoryItemList;
    /// <summary>
    /// Type of the item last found exactly under the camera, which UseButtonSelected reports.
    /// </summary>
    private InventoryItemType _selectedItemType;
    /// <summary>
    /// False while a step is animating; each step records _startTime, and the next press reopens
    /// the gate only once more than _animationDelay + 0.1 s (0.6 s) of real time has passed.
    /// </summary>
    private bool _isNavigationEnabled;
    private float _startTime, _endTime, _duration;
    /// <summary>
    /// Spacing between strip items and also the half-width of the visible window: a bar stays shown
    /// only when its x is within camera x ± 80.
    /// </summary>
    private const float ITEM_OFFSET = 80;
    private const float _animationDelay = 0.5f;

    /// <summary>
    /// Relative moves of exactly one slot, left for next and right for previous, matching
    /// ITEM_OFFSET.
    /// </summary>
    private Vector3 _nextMovingVector = new Vector3(-ITEM_OFFSET, 0, 0);
    private Vector3 _previousMovingVector = new Vector3(ITEM_OFFSET, 0, 0);
    

	// Use this for initialization
	void Start () {
        // The panel starts inactive and is shown only by DisplayInventory.
        InventoryScreen.SetActiveRecursively(false);
        _isNavigationEnabled = true;
        _selectedItemType = InventoryItemType.Club;

        _inventoryItemList = new InventoryDisplayItem[InventoryItemGameObjectList.Length];
        for (int i = 0; i < InventoryItemGameObjectList.Length; i++)
        {
            // Each slot object is expected to carry an InventoryDisplayItem, since the next lines
            // use its fields.
            InventoryDisplayItem item = (InventoryDisplayItem)InventoryItemGameObjectList[i].GetComponent(typeof(InventoryDisplayItem));
            _inventoryItemList[i] = item;
            // Hides the bar of any slot whose scene position lies outside the visible window.
            SetVisibilityForItem(item.InventoryProgressBar, item.transform.position);
        }

        // Only at these two exact screen sizes do the inventory button and background get fixed
        // sizes; every other size keeps the values set in the scene.
        if ((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536))
        {
            InventoryButton.GetComponent<UIActionBtn>().width = 69;
            InventoryBackground.width = 260;
            InventoryBackground.height = 121;
        }
        
		// Created here, so RefreshInventory must not run before Start.
		_availableInventoryItemList = new ArrayList ();
        _isScreenVisible = false;
	}

    /// <summary>
    /// Does nothing when no GameState is assigned; otherwise it needs at least nine slots and nine
    /// GameState entries, and slot i takes the count of entry i.
    /// </summary>
    public void LoadInventoryFromGameState()
    {
        if (InventoryGameStateRef != null)
        {
            // Club
            _inventoryItemList[0].ItemData = new InventoryItem(InventoryItemType.Club, InventoryGameStateRef.Inventory[0].Count);
            // Rock
            _inventoryItemList[1].ItemData = new InventoryItem(InventoryItemType.Rock, InventoryGameStateRef.Inventory[1].Count);
            // Spear
            _inventoryItemList[2].ItemData = new InventoryItem(InventoryItemType.Spear, InventoryGameStateRef.Inventory[2].Count);
            // Healing Herb
            _inventoryItemList[3].ItemData = new InventoryItem(InventoryItemType.HealingHerb, InventoryGameStateRef.Inventory[3].Count);
            // Scent Killer
            _inventoryItemList[4].ItemData = new InventoryItem(InventoryItemType.ScentKiller, InventoryGameStateRef.Inventory[4].Count);
            // Bow
            _inventoryItemList[5].ItemData = new InventoryItem(InventoryItemType.Bow, InventoryGameStateRef.Inventory[5].Count);
            // Normal Arrow
            _inventoryItemList[6].ItemData = new InventoryItem(InventoryItemType.RageArrow, InventoryGameStateRef.Inventory[6].Count);
            // Premium Arrow
            _inventoryItemList[7].ItemData = new InventoryItem(InventoryItemType.RagePremiumFireTipArrow, InventoryGameStateRef.Inventory[7].Count);
            // Broadhead Arrow
            _inventoryItemList[8].ItemData = new InventoryItem(InventoryItemType.RageBroadHeadTipArrow, InventoryGameStateRef.Inventory[8].Count);

            // Club and Bow slots show a blank label instead of a number.
            _inventoryItemList[0].Count.Text = " ";             // Club
            _inventoryItemList[1].Count.Text = _inventoryItemList[1].ItemData.Count.ToString();         // Rock
            _inventoryItemList[2].Count.Text = _inventoryItemList[2].ItemData.Count.ToString();         // Spear
            _inventoryItemList[3].Count.Text = _inventoryItemList[3].ItemData.Count.ToString();         // Healing Herb
            _inventoryItemList[4].Count.Text = _inventoryItemList[4].ItemData.Count.ToString();         // Scent Killer
            _inventoryItemList[5].Count.Text = " ";             // Bow
            _inventoryItemList[6].Count.Text = _inventoryItemList[6].ItemData.Count.ToString();         // Normal Arrow
            _inventoryItemList[7].Count.Text = _inventoryItemList[7].ItemData.Count.ToString();         // Premium Arrow
            _inventoryItemList[8].Count.Text = _inventoryItemList[8].ItemData.Count.ToString();         // Broadhead Arrow

            // A slot is available only with a positive count, and the Bow slot never is; for
            // example Rock at 0 is left out and Spear at 3 is kept.
            for (int i = 0; i < _inventoryItemList.Length; i++ )
            {
                if (_inventoryItemList[i].ItemData.Count > 0 && _inventoryItemList[i].InventoryItemType != InventoryItemType.Bow)
                {
                    _inventoryItemList[i].IsAvailable = true;
                }
                else
                {
                    _inventoryItemList[i].IsAvailable = false;
                }
            }
        }
    }

    /// <summary>
    /// The null check lets the event fire safely when nothing has subscribed.
    /// </summary>
    protected void OnInventorySelected(InventorySelectedEventArgs eventArgs)
    {
        if (InventorySelected != null)
        {
            InventorySelected(this, eventArgs);
        }
    }

    protected void OnInventoryPanelDismissed(InventoryDismissEventArgs eventArgs)
    {
        if (InventoryDismissed != null)
        {
            InventoryDismissed(this, eventArgs);
        }
    }

    /// <summary>
    /// Rebuilds the strip before the panel appears, so it always opens at the first available item,
    /// then slides the panel to (0, 0, -15) over 0.3 s.
    /// </summary>
    public void DisplayInventory()
    {
        StopCoroutine("HideInventoryScreenWithDelay");
        RefreshInventory();
        _isScreenVisible = true;
        DimScreen.SetActiveRecursively(true);
        InventoryScreen.SetActiveRecursively(true);
        AnimatePosition.Do(InventoryScreen, EZAnimation.ANIM_MODE.To, new Vector3(0, 0,-15.0f), EZAnimation.linear, 0.3f, 0, null, null);
    }

    /// <summary>
    /// Slides the panel up to y 135 over 0.3 s and deactivates it only after _animationDelay, so
    /// the slide can play out; the flag clears at once and is what UseButtonSelected reports.
    /// </summary>
    public void HideInventory()
    {
        AnimatePosition.Do(InventoryScreen, EZAnimation.ANIM_MODE.To, new Vector3(0, 135, -15.0f), EZAnimation.linear, 0.3f, 0, null, null);
        DimScreen.SetActiveRecursively(false);
        StartCoroutine("HideInventoryScreenWithDelay"); 
        _isScreenVisible = false;
    }

    #region Private Helper Methods
    /// <summary>
    /// Gathers available non-Bow slots, hides bar and count for the rest, then places the gathered
    /// ones from the camera's x in steps of ITEM_OFFSET, which resets scrolling. Example with
    /// camera x 0 and Club, Rock, Spear available: they go to 0, 80 and 160, Spear's bar is hidden
    /// because 160 &gt; 80, and Club becomes the selection.
    /// </summary>
    private void RefreshInventory()
    {
        // Collect and add items in the list        
        _availableInventoryItemList.Clear();
		for (int i = 0; i < _inventoryItemList.Length; i++) {
            if (_inventoryItemList[i].IsAvailable && _inventoryItemList[i].InventoryItemType != InventoryItemType.Bow )
            {
                _availableInventoryItemList.Add(_inventoryItemList[i]);
                if (_inventoryItemList[i].InventoryItemType != InventoryItemType.Club)
                {
                    // The Club slot never has its count shown.
                    _inventoryItemList[i].Count.Hide(false);
                }
            }
			else                //remove item from the list
            {
                _inventoryItemList[i].InventoryProgressBar.Hide(true);
                _inventoryItemList[i].Count.Hide(true);
            }                
		}

        // Refresh the x position of the items.
        float startPosition = GUICamera.position.x;
        for (int i = 0; i < _availableInventoryItemList.Count; i++)
        {
            InventoryDisplayItem item = (InventoryDisplayItem)_availableInventoryItemList[i];
            Vector3 position = item.transform.position;
            position.x = startPosition;
            item.transform.position = position;
            startPosition = startPosition + ITEM_OFFSET;
            SetVisibilityForItem(item.InventoryProgressBar, item.transform.position);
            // The count label follows its bar: hidden outside the window, and shown inside it for
            // everything but Club.
            if (item.InventoryProgressBar.IsHidden())
            {
                item.Count.Hide(true);
            }
            else if (item.InventoryItemType != InventoryItemType.Club)
            {
                item.Count.Hide(false);
            }
            // Only the item at exactly the camera's x becomes the selection; when the strip is
            // empty, _selectedItemType keeps its previous value.
            SetCurrentSelectedItem(item, position);
        }

        // With a single item both arrows are disabled; otherwise Next is enabled and Prev
        // disabled, since the strip always restarts at its first item.
        if (_availableInventoryItemList.Count == 1)
        {
            NextButton.controlIsEnabled = false;
            NextButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
            PrevButton.controlIsEnabled = false;
            PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
        }
        else
        {
            NextButton.controlIsEnabled = true;
            NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
            PrevButton.controlIsEnabled = false;
            PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
        }
        
    }

    /// <summary>
    /// Maps the type to its slot and an increment (Club 0, Rock and Spear 10, Healing Herb and
    /// Scent Killer 1, arrows 10), adds the increment to the GameState count and updates the label;
    /// for example Rock at 5 becomes 15.
    /// </summary>
    public void AddInventoryItem(InventoryItemType item)
    {        
        int itemIndex = -1;
        int itemValue = 0;

        switch (item)
        {
            case InventoryItemType.Club:
                itemIndex = 0;
                itemValue = 0;
                break;
            case InventoryItemType.Rock:
                itemIndex = 1;
                itemValue = 10;
                break;
            case InventoryItemType.Spear:
                itemIndex = 2;
                itemValue = 10;
                break;
            case InventoryItemType.HealingHerb:
                itemIndex = 3;
                itemValue = 1;
                break;
            case InventoryItemType.ScentKiller:
                itemIndex = 4;
                itemValue = 1;
                break;
            case InventoryItemType.Bow:
                itemIndex = 6;
                itemValue = 15;
                break;
            case InventoryItemType.RageArrow:
                itemIndex = 6;
                itemValue = 10;
                break;
            case InventoryItemType.RagePremiumFireTipArrow:
                itemIndex = 7;
                itemValue = 10;
                break;
            case InventoryItemType.RageBroadHeadTipArrow:
                itemIndex = 8;
                itemValue = 10;
                break;
        }

        // Gaining the Bow marks slot 5 available and sets its GameState count to 1.
        if (item == InventoryItemType.Bow)
        {
            _inventoryItemList[5].IsAvailable = true;
            InventoryGameStateRef.Inventory[5].Count = 1;
        }

        // An item appearing for the first time rebuilds the strip, which also resets scrolling and
        // the selection; its label is updated afterwards.
        if (!_inventoryItemList[itemIndex].IsAvailable)
        {
            _inventoryItemList[itemIndex].IsAvailable = true;
            RefreshInventory();
        }

        InventoryGameStateRef.Inventory[itemIndex].Count += itemValue;
        
        // The Club label is cleared rather than given a number.
        if (_inventoryItemList[itemIndex].InventoryItemType != InventoryItemType.Club)
        {
            _inventoryItemList[itemIndex].Count.Text = InventoryGameStateRef.Inventory[itemIndex].Count.ToString();
        }
        else
        {
            _inventoryItemList[itemIndex].Count.Text = string.Empty;
        }
    }
    
    /// <summary>
    /// Uses up one of the item in GameState; a Club is never used up. When a count reaches zero the
    /// slot is marked unavailable and the strip is rebuilt, for example a Healing Herb going from 1
    /// to 0 drops out and the selection returns to the first item.
    /// </summary>
    public void RemoveInventoryItem(InventoryItemType item)
    {
        int itemIndex = -1;

        switch (item)
        {
            case InventoryItemType.Club:
                itemIndex = 0;
                break;
            case InventoryItemType.Rock:
                itemIndex = 1;
                break;
            case InventoryItemType.Spear:
                itemIndex = 2;
                break;
            case InventoryItemType.HealingHerb:
                itemIndex = 3;
                break;
            case InventoryItemType.ScentKiller:
                itemIndex = 4;
                break;
            case InventoryItemType.RageArrow:
                itemIndex = 6;
                break;
            case InventoryItemType.RagePremiumFireTipArrow:
                itemIndex = 7;
                break;
            case InventoryItemType.RageBroadHeadTipArrow:
                itemIndex = 8;
                break;
        }

        // Reads ItemData, which LoadInventoryFromGameState sets, so loading must happen before any
        // removal.
        if (_inventoryItemList[itemIndex].ItemData.ItemType != InventoryItemType.Club)
        {
            InventoryGameStateRef.Inventory[itemIndex].Count--;
            if (InventoryGameStateRef.Inventory[itemIndex].Count == 0)
            {
                _inventoryItemList[itemIndex].IsAvailable = false;
                RefreshInventory(); 
            }
            _inventoryItemList[itemIndex].Count.Text = InventoryGameStateRef.Inventory[itemIndex].Count.ToString();
        }
    }

    /// <summary>
    /// Started by name from HideInventory; waits _animationDelay (0.5 s) before deactivating the
    /// panel.
    /// </summary>
    private IEnumerator HideInventoryScreenWithDelay()
    {
        yield return new WaitForSeconds(_animationDelay);
        InventoryScreen.SetActiveRecursively(false);
    }

    #endregion

  
    #region Event Handlers

    /// <summary>
    /// Plays the click and raises InventoryDismissed; the panel itself is not hidden here.
    /// </summary>
    private void InventoryButtonSelected()
    {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        InventoryDismissEventArgs eventArgs = new InventoryDismissEventArgs();
        OnInventoryPanelDismissed(eventArgs);
    }
   
    /// <summary>
    /// The window is inclusive: with the camera at x 0, a bar at 80 stays shown and one at 160 is
    /// hidden.
    /// </summary>
    private void SetVisibilityForItem(UIProgressBar itemProgressBar, Vector3 position)
    {
        if ((position.x < (GUICamera.position.x - ITEM_OFFSET)) || (position.x > (GUICamera.position.x + ITEM_OFFSET)))
        {            
            itemProgressBar.Hide(true);
        }
        else
        {            
            itemProgressBar.Hide(false);
        }
    }

    /// <summary>
    /// Exact float equality, so layout and step targets must land precisely on the camera's x for
    /// an item to be selected.
    /// </summary>
    private void SetCurrentSelectedItem(InventoryDisplayItem item, Vector3 position)
    {
        if (position.x == (GUICamera.position.x))
        {
            _selectedItemType = item.InventoryItemType;
            item.InventoryProgressBar.Value = 100.0f;
        }
        else
        {
            item.InventoryProgressBar.Value = 0.0f;
        }
    }

    /// <summary>
    /// Moves the strip one slot left while the last item is still at least one offset right of the
    /// camera. Visibility and selection use the target positions (x − 80) immediately while the
    /// transforms animate over 0.5 s; for example with the camera at 0 and items at 0, 80, 160, the
    /// targets become −80, 0, 80, so Rock is selected and Club's bar is hidden.
    /// </summary>
    private void NextButtonSelected()
    {
        _audioController.PlaySound(AudioClipItem.ButtonClick);

        // Presses that come during the gate interval play the click but move nothing.
        if (!_isNavigationEnabled)
        {
            _endTime = Time.realtimeSinceStartup;
            _duration = _endTime - _startTime;
            if (_duration > (_animationDelay + 0.1f))
            {
                _isNavigationEnabled = true;
            }
        }

        if (_isNavigationEnabled)
        {
            NextButton.controlIsEnabled = true;
            NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
            _isNavigationEnabled = false;
            _startTime = Time.realtimeSinceStartup;
            // Assumes the strip holds at least one item.
            InventoryDisplayItem lastItem = (InventoryDisplayItem)_availableInventoryItemList[_availableInventoryItemList.Count - 1];
            if (lastItem.transform.position.x >= (GUICamera.position.x + ITEM_OFFSET))
            {
                for (int i = 0; i < _availableInventoryItemList.Count; i++)
                {
                    InventoryDisplayItem item = (InventoryDisplayItem)_availableInventoryItemList[i];
                    Vector3 position = item.transform.position;
                    position.x -= ITEM_OFFSET;
                    AnimatePosition.Do(item.gameObject, EZAnimation.ANIM_MODE.By, _nextMovingVector, EZAnimation.linear, _animationDelay, 0, null, null);
                    SetVisibilityForItem(item.InventoryProgressBar, position);
                    if (item.InventoryProgressBar.IsHidden())
                    {
                        item.Count.Hide(true);
                    }
                    else
                    {
                        item.Count.Hide(false);
                    }
                    SetCurrentSelectedItem(item, position);
                }
                // Disables Next once the last item's transform is exactly one offset right of the
                // camera.
                if (lastItem.transform.position.x == (GUICamera.position.x + ITEM_OFFSET))
                {                    
                    NextButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
                    NextButton.controlIsEnabled = false;
                }
            }
        }

        // Prev is re-enabled after every press, including ignored ones.
        PrevButton.controlIsEnabled = true;
        PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
    }

    /// <summary>
    /// Mirror of NextButtonSelected: shifts the strip one slot right while the first item is still
    /// at least one offset left of the camera, using target positions x + 80 for visibility and
    /// selection.
    /// </summary>
    private void PreviousButtonSelected()
    {        
        _audioController.PlaySound(AudioClipItem.ButtonClick);

        if (!_isNavigationEnabled)
        {
            _endTime = Time.realtimeSinceStartup;
            _duration = _endTime - _startTime;
            if (_duration > (_animationDelay + 0.1f))
            {
                _isNavigationEnabled = true;
            }
        }

        if (_isNavigationEnabled)
        {
            PrevButton.controlIsEnabled = true;
            PrevButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
            _isNavigationEnabled = false;
            _startTime = Time.realtimeSinceStartup;
            InventoryDisplayItem firstItem = (InventoryDisplayItem)_availableInventoryItemList[0];
            if (firstItem.transform.position.x <= (GUICamera.position.x - ITEM_OFFSET))
            {
                for (int i = 0; i < _availableInventoryItemList.Count; i++)
                {
                    InventoryDisplayItem item = (InventoryDisplayItem)_availableInventoryItemList[i];
                    Vector3 position = item.transform.position;
                    position.x += ITEM_OFFSET;
                    AnimatePosition.Do(item.gameObject, EZAnimation.ANIM_MODE.By, _previousMovingVector, EZAnimation.linear, _animationDelay, 0, null, null);
                    SetVisibilityForItem(item.InventoryProgressBar, position);
                    if (item.InventoryProgressBar.IsHidden())
                    {
                        item.Count.Hide(true);
                    }
                    else
                    {
                        item.Count.Hide(false);
                    }
                    SetCurrentSelectedItem(item, position);
                }
                if (firstItem.transform.position.x == (GUICamera.position.x - ITEM_OFFSET))
                {                                        
                    PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
                    PrevButton.controlIsEnabled = false;
                }
            }
            else
            {
                PrevButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
            }
            
        }

        // Next is re-enabled after every press.
        NextButton.controlIsEnabled = true;
        NextButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
        
      
    }

    /// <summary>
    /// Reports the selected type and whether the panel was visible; only Healing Herb and Scent
    /// Killer are used up here, one per press, after the event has been raised.
    /// </summary>
    private void UseButtonSelected()
    {
        _audioController.PlaySound(AudioClipItem.ButtonClick);
        InventorySelectedEventArgs eventArgs = new InventorySelectedEventArgs();
        eventArgs.IsScreenVisible = _isScreenVisible;
        eventArgs.SelectedInventory = _selectedItemType;
        OnInventorySelected( eventArgs );

        if (_selectedItemType == InventoryItemType.HealingHerb || _selectedItemType == InventoryItemType.ScentKiller)
        {
            RemoveInventoryItem(_selectedItemType);
        }
    }    
    

    #endregion

}

/// <summary>
/// Holder for one selected item type, settable after construction.
/// </summary>
public class InventorySelectedEventArgss
{
    private InventoryItemType _selectedItem;

    public InventorySelectedEventArgss( )
	{
	} 

    public InventoryItemType SelectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            _selectedItem = value;
        }
    }
}

/// <summary>
/// Holder for one purchased item type, settable after construction.
/// </summary>
public class ItemPurchasedEventArgs
{
    private InventoryItemType _purchasedItem;

    public ItemPurchasedEventArgs()
    {
    }

    public InventoryItemType PurchasedItem
    {
        get
        {
            return _purchasedItem;
        }
        set
        {
            _purchasedItem = value;
        }
    }
}
