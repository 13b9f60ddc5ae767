using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One inventory entry: wear for weapons and armor, charges and cooldown for consumables, and its
/// state in the shop.
/// </summary>
public class Item : MonoBehaviour {
	public enum ItemType {Weapon, Armor, Consumable, Vanity};
	public ItemType myType;
	public enum ConsumableGameStatus {Ready, Cooldown, Used};
	public ConsumableGameStatus myConsumableStatus;

	public string myID;
	public string publicName;

	public int myTier;
	public int abilityATKmod;
	public int abilityDEFmod;
	public int defaultPrice;

	public int maxDurability;
	public int curDurability;
	public int durabilityUse;
	public bool infiniteDurability;

	public int ammount;
	public int maxAmmount = 1;

	[Header("Consumable Variables")]
	public ConsumableType myConsumType;
	public int itemBonus;
	public int itemTime;
	public float coolDownOnUse;
	public enum ConsumableType {Health, Attack, Defense, Speed, Visibility, Home, Door, All, CardFind};

	[Header("Visuals")]
	public Texture2D myVisual;
	public Sprite myShopVisual;
	public string detailDescription = "No description";

	public ItemShopStatus MyShopStatus {get;private set;}
	public static event System.Action OnKeyCard;
	public event System.Action OnStateChanged;
	public static event System.Action OnEquipping;

	public enum ItemShopStatus {Hidden, Locked, Buyable, New, Used, Destroyed, Equiped, Bought};

	/// <summary>
	/// Every item starts each scene at full durability, so wear is not carried across scenes by
	/// this field.
	/// </summary>
	public void Start()
	{
		curDurability = maxDurability; //make sure we have a value in this
	}

	/// <summary>
	/// Static events outlive this object, so both subscriptions are dropped here or they would call
	/// into a destroyed item.
	/// </summary>
	public void OnDestroy()
	{
		EndScreen.OnEndingMission -= CalculateNewState;
		DoorOpener.OnKeyCardOpened -= ConsumableUsed;
	}

	public void SetShopStatus(object sender, ItemShopStatus newState)
	{
		MyShopStatus = newState;
		// Only an equipped item reacts to the end of a mission; any other state unsubscribes
		// again.
		if(newState == ItemShopStatus.Equiped)
		{
			EndScreen.OnEndingMission += CalculateNewState;
			if(OnEquipping != null)
				OnEquipping();
		}
		else
		{
			EndScreen.OnEndingMission -= CalculateNewState;
		}

		if(OnStateChanged != null)
			OnStateChanged();
	}

	public void Use()
	{
		if(myType == ItemType.Consumable)
		{
			// Nothing is spent while cooling down or with no charges left.
			if(myConsumableStatus != ConsumableGameStatus.Cooldown && ammount > 0)
			{
				if(myConsumType == ConsumableType.Door)
				{
					if(OnKeyCard != null)
					{
						// The charge is taken only when a door confirms it opened, not when the
						// card is shown; with no listener on OnKeyCard nothing happens. A card
						// shown again still listens once.
						DoorOpener.OnKeyCardOpened -= ConsumableUsed;
						DoorOpener.OnKeyCardOpened += ConsumableUsed; // event to know when to consume the consumable after 'this' has subscribe to the event OnKeyCard(our event dispatcher like "PlayerMessenger)
						OnKeyCard(); //alert nearby door openers
					}
				}
				else
				{
					ConsumableUsed();
				}
				
			}
		}
		else
		{
			if(!infiniteDurability)
			{
				// Clamped at zero so a large durabilityUse cannot push durability negative.
				curDurability = Mathf.Max(curDurability-durabilityUse, 0);	
				CalculateNewState();
			}
		}
	}

	private void ConsumableUsed()
	{
		// The last charge marks the item Used and runs no cooldown.
		ammount--;
		if(ammount > 0)
			StartCoroutine(Cooldown());
		else
			myConsumableStatus = ConsumableGameStatus.Used;
		
		if(myConsumType == ConsumableType.Door && ammount < 0)
		{
			ammount = 0;
		}

		if(myConsumType == ConsumableType.Door)
		{
			// Unsubscribing after the first opening keeps one card from being charged for several
			// doors.
			DoorOpener.OnKeyCardOpened -= ConsumableUsed; // unsubscribe from event, so only one consuambels can unlock the door
		}
	}

	public void Repair()
	{
		curDurability = maxDurability;
		if(MyShopStatus != ItemShopStatus.Equiped)
			SetShopStatus(this, ItemShopStatus.New);
	}

	/// <summary>
	/// Parameterless form so it can be attached to EndScreen.OnEndingMission.
	/// </summary>
	public void CalculateNewState()
	{
		CalculateNewState(false);
	}
	public void CalculateNewState(bool isDeequipping)
	{
		//check which state we should set or change
		if(curDurability == maxDurability) //the item is new
		{
			//make sure we only change there, where we are not on. So deequipping is okay, but changing pages isnt allowed
			if(isDeequipping || MyShopStatus != ItemShopStatus.Equiped) 
				SetShopStatus(this, ItemShopStatus.New);
			return;
		}
		// A broken item loses its slot even while equipped and the standard items are equipped in
		// its place.
		if(curDurability <= 0) //its destroyed
		{
			SetShopStatus(this, ItemShopStatus.Destroyed);
			SaveGame.instance.EquipStandardItems();

			return;
		}
		if(curDurability < maxDurability) //the item was used
		{
			if(isDeequipping || MyShopStatus != ItemShopStatus.Equiped)
				SetShopStatus(this, ItemShopStatus.Used);
		}
	}
	public IEnumerator Cooldown()
	{
		myConsumableStatus = ConsumableGameStatus.Cooldown;
		yield return new WaitForSeconds(coolDownOnUse);
		myConsumableStatus = ConsumableGameStatus.Ready;
	}
}
