using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu 14: the goods of the vending machine the hero walked into, with name, price and the
/// count the hero owns. A buy is booked as spent in the level; leaving resumes the mission.
/// </summary>
public class SmallShopScreen : MonoBehaviour {

	public static SmallShopScreen Instance { get; private set; }

	public Text[] goodsNames;
	public Text[] goodsPrices;
	public Text[] goodsCounts;

	private VendingMachine currentMachine;

	void Awake () {
		Instance = this;
	}

	public void SetUpStore (VendingMachine themachine) {
		currentMachine = themachine;
		ShowGoods();
	}

	/// <summary>
	/// Like the big shop's buy button, a buy needs money that covers the price; the bought item goes
	/// into a quick slot. BuyFromVending refuses a full stack, so only what it booked is shown as spent.
	/// </summary>
	public void ButtonBuy (int slot) {
		SaveGame sg = SaveGame.instance;
		int price = currentMachine.prices[slot];
		if (sg.playermoney >= price) {
			int spentBefore = sg.SpentInLevel;
			sg.BuyFromVending(currentMachine.itemIDs[slot], price);
			sg.EquipAConsumable(currentMachine.itemIDs[slot]);
			GameManager.instance.RegisterMoneyLoss(sg.SpentInLevel - spentBefore);
		}
		ShowGoods();
		RefreshQuickSlots();
	}

	public void ButtonLeave () {
		RefreshQuickSlots();
		GameManager.instance.BackToGame();
	}

	private void ShowGoods () {
		for (int i = 0; i < currentMachine.itemIDs.Length; i++) {
			Item theItem = FindItem(currentMachine.itemIDs[i]);
			goodsNames[i].text = Localization.LocalizationManager.getLocalizedString(theItem.myID, "---");
			goodsPrices[i].text = string.Empty + currentMachine.prices[i] + ".-";
			goodsCounts[i].text = theItem.ammount + "/" + theItem.maxAmmount;
		}
	}

	/// <summary>
	/// The quick slots and their counters are read again from the equipped consumables.
	/// </summary>
	private void RefreshQuickSlots () {
		GameManager.instance.UpdateItems();
		Canvasmanager.instance.SetUpConsumables();
	}

	/// <summary>
	/// Same lookup as SaveGame's: with several matches the last one wins.
	/// </summary>
	private Item FindItem (string id) {
		Item found = null;
		for (int i = 0; i < SaveGame.instance.itempool.Length; i++) {
			if (SaveGame.instance.itempool[i].myID == id) {
				found = SaveGame.instance.itempool[i];
			}
		}
		return found;
	}
}
