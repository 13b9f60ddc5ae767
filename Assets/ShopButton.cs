/*
 * Shows one shop item as a UI button in one of three visual groups: for sale, owned or equipped,
 * chosen from the item's shop status. Refresh reads that status, and SwitchState hides all three
 * groups before it fills in and shows the group for the new state. New and Used share
 * SetButtonToBought. After the first draw in Start, the item's state-change event drives Refresh.
 * ShowEquiped forces the equipped look until the next Refresh, and selection only toggles the
 * selector object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour {
	public Button theButton;
	
	public GameObject availableParent;
	public Image availableItemVisual;
	public Image availableItemBackground;
	public Text availableItemName;
	public Text availableItemPrice;
	public Image lockedOverlay;
	public Text lockedText;
	public Image[] availabilityArray;
	
	public GameObject boughtParent;
	public Image boughtItemVisual;
	public Image boughtItemBackground;
	public Text boughtItemName;
	public RectTransform boughtDurabilityBar;
    public Text boughtDurabilityValue;
    /// <summary>
    /// Width the durability bars reach at full durability; both the bought bar and the equipped bar
    /// scale from it.
    /// </summary>
    public float durabilityBarMax;
    public Image destroyedOverlay;
    public Text destroyedText;
	
	public GameObject equipedParent;
	public Image equipedItemVisual;
	public Image equipedItemBackground;
	public Text equipedItemName;
	public RectTransform equipedDurabilityBar;
	public Text equipedDurabilityValue;



	public GameObject consumableDisplay;
	public Text consumableAmmount;
	public GameObject theSelector;

	/// <summary>
	/// Multiplies defaultPrice in every price text; at 1.0 prices show unchanged.
	/// </summary>
	public float priceModifier = 1.0f;
	/// <summary>
	/// How many availability pips, counted from the start of availabilityArray, are drawn fully
	/// opaque; the rest are drawn at half alpha.
	/// </summary>
	public int availabilityModifier = 4;
	public int playerLevel = 6;

	public Item myItemReference;

	/// <summary>
	/// Subscribes in Awake so state changes are caught from the start; if no reference is set by
	/// then, the button never listens to its item.
	/// </summary>
	public void Awake () {
		if (myItemReference != null) {
			myItemReference.OnStateChanged += Refresh;
		}
	}

	/// <summary>
	/// Removes the handler so the item's event no longer calls Refresh on a destroyed button.
	/// </summary>
	public void OnDestroy () {
		if (myItemReference != null) {
			myItemReference.OnStateChanged -= Refresh;
		}
	}

	/// <summary>
	/// Draws the first state; later redraws come from the item's event.
	/// </summary>
	void Start () {
		Refresh();
	}

	public void Refresh () {
		SwitchState(myItemReference.MyShopStatus);
	}

    /// <summary>
    /// Shows the equipped group whatever the item's own status is; the next Refresh puts the item's
    /// real status back on screen.
    /// </summary>
    public void ShowEquiped() {
		SwitchState(Item.ItemShopStatus.Equiped);
    }

    /// <summary>
    /// Every call starts with all three groups hidden, so going from any state to any other leaves
    /// only the new state's group visible. Locked and Buyable share the for-sale group and differ
    /// only in whether the button is clickable, the price suffix and the lock overlay.
    /// </summary>
    void SwitchState (Item.ItemShopStatus newState) {
		availableParent.SetActive(false);
		boughtParent.SetActive(false);
		equipedParent.SetActive(false);
		gameObject.SetActive(newState != Item.ItemShopStatus.Hidden);

		switch(newState) {
		// Deactivating the whole object stops it from being laid out; a later SwitchState call
		// from outside, such as a state-change event, shows it again.
		case Item.ItemShopStatus.Hidden:
			theButton.enabled = false;
			gameObject.SetActive(false);
			break;
		case Item.ItemShopStatus.Locked:
			theButton.enabled = false;
			availableParent.SetActive(true);
			availableItemVisual.sprite = myItemReference.myShopVisual;
			availableItemBackground.enabled = true;

			availableItemName.text = Localization.LocalizationManager.getLocalizedString(myItemReference.myID, "---") + "";
			availableItemPrice.text = (myItemReference.defaultPrice * priceModifier) + ("");
			// Pips below availabilityModifier are opaque and the rest are half transparent: with
			// five pips and the default 4, indices 0 to 3 get alpha 1 and index 4 gets alpha 0.5.
			for (int i  = 0; i < availabilityArray.Length; i++) {
				availabilityArray[i].enabled = true;
				if (i < availabilityModifier) {
					availabilityArray[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				} else {
					availabilityArray[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				}
			}
			destroyedOverlay.gameObject.SetActive(false);
			destroyedOverlay.enabled = false;
			destroyedText.enabled = false;

			lockedOverlay.gameObject.SetActive(true);
			lockedOverlay.enabled = true;
			lockedText.enabled = true;
			lockedText.text = Localization.LocalizationManager.getLocalizedString("M3_2_Shop_Desc9", "---");
			// The localized lock message holds a ## placeholder that is replaced by the item's
			// tier, so tier 3 turns ## into 3.
			string stringToEdit = lockedText.text;
			stringToEdit = stringToEdit.Replace("##", myItemReference.myTier + "");
			lockedText.text = stringToEdit;

			if (myItemReference.myType == Item.ItemType.Consumable) {
				if (consumableDisplay != null) {
					consumableDisplay.SetActive(false);
				}
			}
			break;
		case Item.ItemShopStatus.Buyable:
			theButton.enabled = true;
			availableParent.SetActive(true);
			availableItemVisual.sprite = myItemReference.myShopVisual;
			availableItemBackground.enabled = true;
			
			availableItemName.text = Localization.LocalizationManager.getLocalizedString(myItemReference.myID, "---") + "";
			// Same price as in the locked case but with the .- suffix, so 120 with priceModifier
			// 1.0 reads 120.-.
			availableItemPrice.text = (myItemReference.defaultPrice * priceModifier) + (".-"); 
			for (int i  = 0; i < availabilityArray.Length; i++) {
				availabilityArray[i].enabled = true;
				if (i < availabilityModifier) {
					availabilityArray[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				} else {
					availabilityArray[i].color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				}
			}
			destroyedOverlay.gameObject.SetActive(false);
			destroyedOverlay.enabled = false;
			destroyedText.enabled = false;

			lockedOverlay.gameObject.SetActive(false);
			lockedOverlay.enabled = false;
			lockedText.enabled = false;

				if (myItemReference.myType == Item.ItemType.Consumable) {
					if (consumableDisplay != null) {
						consumableDisplay.SetActive(false);
					}
				}
			break;
		// New and Used look the same; both fill the bought group.
		case Item.ItemShopStatus.New:
			SetButtonToBought();
		break;
		case Item.ItemShopStatus.Used:
			SetButtonToBought();
			break;
		case Item.ItemShopStatus.Destroyed:
			theButton.enabled = true;
			boughtParent.SetActive(true);

			boughtItemVisual.sprite = myItemReference.myShopVisual;
			boughtItemBackground.enabled = true;
			boughtItemName.text = Localization.LocalizationManager.getLocalizedString(myItemReference.myID,"---") + "";
			
			// Durability as a percentage: max 40 and current 10 give 25, shown as 25% and a bar a
			// quarter of durabilityBarMax wide.
			float itemDurability = (100.0f / myItemReference.maxDurability) * myItemReference.curDurability;
			boughtDurabilityValue.text = Mathf.FloorToInt(itemDurability) + "%";
			boughtDurabilityBar.sizeDelta = new Vector2((durabilityBarMax / (100.0f)) * (itemDurability), boughtDurabilityBar.sizeDelta.y);

            // Destroyed reuses the bought group and differs from New and Used by showing the
            // destroyed overlay and its text.
            destroyedOverlay.gameObject.SetActive(true);
            destroyedOverlay.enabled = true;
            destroyedText.enabled = true;
			destroyedText.text = Localization.LocalizationManager.getLocalizedString("M10_Calculator_Desc11", "---");

			lockedOverlay.gameObject.SetActive(false);
			lockedOverlay.enabled = false;
			lockedText.enabled = false;

			if (myItemReference.myType == Item.ItemType.Consumable) {
				if (consumableDisplay != null) {
					consumableDisplay.SetActive(true);
					consumableAmmount.text = myItemReference.ammount.ToString("0");
				}
			}
			break;
		case Item.ItemShopStatus.Equiped:
			theButton.enabled = true;
			equipedParent.SetActive(true);

			equipedItemVisual.sprite = myItemReference.myShopVisual;
			equipedItemBackground.enabled = true;
			equipedItemName.text = Localization.LocalizationManager.getLocalizedString(myItemReference.myID,"---") + "";
			
			// Consumables have no durability, so the bar is hidden and the value text shows the
			// price instead.
			if (myItemReference.myType != Item.ItemType.Consumable) {
				equipedDurabilityBar.gameObject.SetActive(true);
				float itemDurabilityE = (100.0f / myItemReference.maxDurability) * myItemReference.curDurability;
				equipedDurabilityValue.text = Mathf.FloorToInt(itemDurabilityE) + "%";
				equipedDurabilityBar.sizeDelta = new Vector2((durabilityBarMax / (100.0f)) * (itemDurabilityE), equipedDurabilityBar.sizeDelta.y);
			} else {
				equipedDurabilityBar.gameObject.SetActive(false);

				equipedDurabilityValue.text = (myItemReference.defaultPrice * priceModifier) + (".-"); 
			}

            destroyedOverlay.gameObject.SetActive(false);
            destroyedOverlay.enabled = false;
            destroyedText.enabled = false;

            lockedOverlay.gameObject.SetActive(false);
			lockedOverlay.enabled = false;
			lockedText.enabled = false;
			
			if (myItemReference.myType == Item.ItemType.Consumable) {
				if (consumableDisplay != null) {
					consumableDisplay.SetActive(true);
					consumableAmmount.text = myItemReference.ammount.ToString("0");
				}
			}
			break;
		}
	}
    /// <summary>
    /// Fills the bought group for New and Used with the same layout as the equipped case. It hides
    /// the destroyed and lock overlays so neither carries over from an earlier state.
    /// </summary>
    void SetButtonToBought()
    {
        theButton.enabled = true;
        boughtParent.SetActive(true);

        boughtItemVisual.sprite = myItemReference.myShopVisual;
        boughtItemBackground.enabled = true;
        boughtItemName.text = Localization.LocalizationManager.getLocalizedString(myItemReference.myID, "---") + "";

        if (myItemReference.myType != Item.ItemType.Consumable)
        {
			boughtDurabilityBar.gameObject.SetActive(true);
            float itemDurability = (100.0f / myItemReference.maxDurability) * myItemReference.curDurability;
			boughtDurabilityValue.text = Mathf.FloorToInt(itemDurability) + "%";
			boughtDurabilityBar.sizeDelta = new Vector2((durabilityBarMax / (100.0f)) * (itemDurability), boughtDurabilityBar.sizeDelta.y);
        }
        else {
			boughtDurabilityBar.gameObject.SetActive(false);

			boughtDurabilityValue.text = (myItemReference.defaultPrice * priceModifier) + (".-");
        }

        destroyedOverlay.gameObject.SetActive(false);
        destroyedOverlay.enabled = false;
        destroyedText.enabled = false;

        lockedOverlay.gameObject.SetActive(false);
        lockedOverlay.enabled = false;
        lockedText.enabled = false;

        if (myItemReference.myType == Item.ItemType.Consumable)
        {
            if (consumableDisplay != null)
            {
                consumableDisplay.SetActive(true);
                // The "0" format prints the amount as a whole number.
                consumableAmmount.text = myItemReference.ammount.ToString("0");
            }
        }

    }

	/// <summary>
	/// Selection only toggles the highlight object and leaves the shown state as it is.
	/// </summary>
	public void ReceiveSelection () {
		theSelector.SetActive(true);
	}

	public void LeaveSelection () {
		theSelector.SetActive(false);
	}
}
