/*
 * Data types for the inventory panel: InventoryItem pairs an item type with a count, and
 * InventoryDisplayItem is the scene component for one strip slot, holding its type, availability
 * flag, progress bar, count label and loaded InventoryItem. Two event argument types carry the
 * use-button selection and the panel dismissal.
 */
using System;
using UnityEngine;

/// <summary>
/// Help class for Inventory Controller
/// </summary>
public class InventoryItem 
{
    private InventoryItemType _itemType;
    private int _count;

    /// <summary>
    /// The count is an int stored by value, so later GameState changes made by the controller do
    /// not reach it.
    /// </summary>
    public InventoryItem( InventoryItemType inventoryItemType , int count )
    {
        _itemType = inventoryItemType;
        _count = count;
    }

    public int Count
    {
        get
        {
            return _count;
        }
        set
        {
            _count = value;
        }
    }

    public InventoryItemType ItemType
    {
        get
        {
            return _itemType;
        }

        set
        {
            _itemType = value;
        }
    }
}

/// <summary>
/// Inventory data object, used to display items present in inventory.
/// </summary>
public class InventoryDisplayItem : MonoBehaviour
{
    /// <summary>
    /// Set in the scene and used for the Bow and Club checks, separately from ItemData.ItemType.
    /// </summary>
    public InventoryItemType InventoryItemType;
    /// <summary>
    /// Controls whether the slot takes part in the strip; the controller sets it on load, add and
    /// remove.
    /// </summary>
    public bool IsAvailable;
    public UIProgressBar InventoryProgressBar;
    public SpriteText Count;
    /// <summary>
    /// Null until LoadInventoryFromGameState assigns it.
    /// </summary>
    private InventoryItem _itemData;

    public InventoryItem ItemData
    {
        get
        {
            return _itemData;
        }
        set
        {
            _itemData = value;
        }
    }
}

/// <summary>
/// Event notification data, when item is selected from the inventory screen
/// </summary>
public class InventorySelectedEventArgs  
{
    private bool _isScreenVisible;
    private InventoryItemType _selectedInventory;

    public InventorySelectedEventArgs()
    {
    }

    /// <summary>
    /// Property that determines whether the inventory screen was visible.
    /// By default all in-game screen are dismissed, when item is selected from inventory and displayed on screen.
    /// Property is used to determines whether to make the game state to be active or inactive.
    /// </summary>
    public bool IsScreenVisible
    {
        get
        {
            return _isScreenVisible;
        }
        set
        {
            _isScreenVisible = value;
        }
    }

    /// <summary>
    /// Get or Set selected Inventory 
    /// </summary>
    public InventoryItemType SelectedInventory
    {
        get
        {
            return _selectedInventory;
        }
        set
        {
            _selectedInventory = value;
        }
    }
}

/// <summary>
/// The only argument type here that derives from EventArgs; it carries no data.
/// </summary>
public class InventoryDismissEventArgs : EventArgs  
{
    public InventoryDismissEventArgs()
    {
    }
}
