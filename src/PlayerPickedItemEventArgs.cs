/*
 * Holds the picked inventory item type. It derives from MonoBehaviour, so it is a component and
 * not an EventArgs subclass.
 */
using UnityEngine;

public class PlayerPickedItemEventArgs : MonoBehaviour {
	private InventoryItemType _pickedItemType;

	public InventoryItemType PickedItemType
	{
		get
		{
			return _pickedItemType;
		}
		set
		{
			_pickedItemType = value;
		}
	}
}
