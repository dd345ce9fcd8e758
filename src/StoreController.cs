using System;
using UnityEngine;

public class StoreController : MonoBehaviour
{
	public GameObject StoreScreen;
	public SpriteText DinoBonesText;
	/// <summary>One buy button for each item in StoreItems, in that order.</summary>
	public UIButton[] ItemButtons;
	public AudioController _audioController;

	/// <summary>What the store sells, its price in dino bones and the level from which it is sold.</summary>
	public static readonly InventoryItemType[] StoreItems = {
		InventoryItemType.Rock, InventoryItemType.Spear, InventoryItemType.HealingHerb, InventoryItemType.ScentKiller,
		InventoryItemType.Bow, InventoryItemType.RageArrow, InventoryItemType.RagePremiumFireTipArrow, InventoryItemType.RageBroadHeadTipArrow };
	static readonly int[] Prices = { 100, 500, 400, 1000, 3000, 200, 600, 400 };
	static readonly int[] SoldFromLevel = { 1, 1, 1, 2, 3, 3, 4, 4 };

	private GameState _gameState;

	public event ItemPurchasedEventHandler ItemPurchased;
	public event StoreDissmissedEventHandler StoreDissmissed;

	public GameState GameState
	{
		get { return _gameState; }
		set { _gameState = value; }
	}

	void Start()
	{
		StoreScreen.SetActiveRecursively(false);
	}

	public void DisplayStore()
	{
		StoreScreen.SetActiveRecursively(true);
		UpdateStoreForLevel();
		checkLock();
	}

	public void HideStore()
	{
		StoreScreen.SetActiveRecursively(false);
	}

	/// <summary>Shows the dino bones and only the items that the current level sells.</summary>
	public void UpdateStoreForLevel()
	{
		DinoBonesText.Text = _gameState.DinoBonesTotal.ToString();
		for (int i = 0; i < StoreItems.Length; i++)
		{
			ItemButtons[i].Hide(!IsSold(i));
		}
	}

	/// <summary>Disables the items that can't be bought now.</summary>
	public void checkLock()
	{
		for (int i = 0; i < StoreItems.Length; i++)
		{
			bool canBuy = IsSold(i) && _gameState.DinoBonesTotal >= Prices[i];
			ItemButtons[i].controlIsEnabled = canBuy;
			ItemButtons[i].SetState((int)(canBuy ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED));
		}
	}

	bool IsSold(int index)
	{
		return _gameState.LevelCompleted + 1 >= SoldFromLevel[index];
	}

	/// <summary>Takes the item's price in dino bones and hands the item on; checkLock keeps what can't be bought disabled.</summary>
	void BuySelected(InventoryItemType itemType)
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		_gameState.DinoBonesTotal -= Prices[Array.IndexOf(StoreItems, itemType)];
		ItemPurchasedEventArgs eventArgs = new ItemPurchasedEventArgs();
		eventArgs.PurchasedItem = itemType;
		if (ItemPurchased != null) {ItemPurchased(this, eventArgs);}
	}

	void RockButtonSelected() { BuySelected(InventoryItemType.Rock); }
	void SpearButtonSelected() { BuySelected(InventoryItemType.Spear); }
	void HealingHerbButtonSelected() { BuySelected(InventoryItemType.HealingHerb); }
	void ScentKillerButtonSelected() { BuySelected(InventoryItemType.ScentKiller); }
	void BowButtonSelected() { BuySelected(InventoryItemType.Bow); }
	void RageArrowButtonSelected() { BuySelected(InventoryItemType.RageArrow); }
	void RagePremiumFireTipArrowButtonSelected() { BuySelected(InventoryItemType.RagePremiumFireTipArrow); }
	void RageBroadHeadTipArrowButtonSelected() { BuySelected(InventoryItemType.RageBroadHeadTipArrow); }

	void CloseButtonSelected()
	{
		_audioController.PlaySound(AudioClipItem.ButtonClick);
		if (StoreDissmissed != null) {StoreDissmissed(this, EventArgs.Empty);}
	}
}
