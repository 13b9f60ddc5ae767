/*
 * Holds four item pools and builds visiblePool, which lists the non-hidden items of one pool
 * ordered by tier. UpdateLevel sets weapon visibility from the player's tier.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
    public Item[] weaponPool;
    public Item[] armorPool;
    public Item[] consumablePool;
    public Item[] vanityPool;

    public Item[] visiblePool;

    public Pools selectedPool;
    public enum Pools : int { WeaponPool = 0, ArmorPool = 1, ConsumablePool = 2, VanityPool = 3 }

    public void Start() {
        MakeVisibleArray((int)Pools.WeaponPool);
    }

  

    /// <summary>
    /// A weapon more than one tier above the player becomes Hidden, and one exactly one tier above
    /// becomes Locked. At tier 2, a tier 4 weapon is Hidden and a tier 3 weapon Locked, while
    /// Hidden or Locked weapons of tier 2 or lower become Buyable and other statuses stay as they
    /// are.
    /// </summary>
    public void UpdateLevel(int tier) {
        for(int i = 0; i < weaponPool.Length; i++) {
            if(tier+1 < weaponPool[i].myTier) {
                weaponPool[i].SetShopStatus(this, Item.ItemShopStatus.Hidden);
            }
            else if(tier < weaponPool[i].myTier) {
                weaponPool[i].SetShopStatus(this, Item.ItemShopStatus.Locked);
            }
            else if(tier >= weaponPool[i].myTier ) {
                if(weaponPool[i].MyShopStatus == Item.ItemShopStatus.Hidden || weaponPool[i].MyShopStatus == Item.ItemShopStatus.Locked) {
                    weaponPool[i].SetShopStatus(this, Item.ItemShopStatus.Buyable);
                }
                
            }
        }
    }

    public void MakeVisibleArray(int desiredPool) {
        Item[] currentPool = null;

        switch (desiredPool) {
            case (int)Pools.WeaponPool: currentPool = weaponPool; break;
            case (int)Pools.ArmorPool: currentPool = armorPool; break;
            case (int)Pools.ConsumablePool: currentPool = consumablePool; break;
            case (int)Pools.VanityPool: currentPool = vanityPool; break;
        }
        int count = 0;
        for(int i = 0; i < currentPool.Length; i++) {
            if(currentPool[i].MyShopStatus != Item.ItemShopStatus.Hidden) {
                count++;
            }
        }


        // Working on a copy lets picked items be set to null without changing the pool itself.
        Item[] placeholder = new Item[currentPool.Length];

        for(int i = 0; i < currentPool.Length; i++) {
            placeholder[i] = currentPool[i];
        }

        visiblePool = new Item[count];
        // Each slot of visiblePool scans the copy for an item below tierCount, and tierCount rises
        // after each full pass that finds nothing. Lower tiers therefore come first, with pool
        // order breaking ties: tiers [2, 1, 1] give indices 1, 2, 0.
        int tierCount = 1;
        for(int j = 0; j < count; j++) {
            int thisRoundTestedI = 0;
            while(visiblePool[j] == null) {
                if(thisRoundTestedI >= placeholder.Length) {
                    thisRoundTestedI = 0;
                    tierCount++;
                }
                if(placeholder[thisRoundTestedI] != null&& placeholder[thisRoundTestedI].myTier < tierCount && placeholder[thisRoundTestedI].MyShopStatus != Item.ItemShopStatus.Hidden) {
                    print("found object");
                    visiblePool[j] = placeholder[thisRoundTestedI];
                    placeholder[thisRoundTestedI] = null;
                }
                thisRoundTestedI++;
            }
        }
    }

    public void BuyItem(string uniqueID) {
        for(int p = 0; p < 4; p++) {
            Item[] currentPool = null;

            switch (p) {
                case (int)Pools.WeaponPool: currentPool = weaponPool; break;
                case (int)Pools.ArmorPool: currentPool = armorPool; break;
                case (int)Pools.ConsumablePool: currentPool = consumablePool; break;
                case (int)Pools.VanityPool: currentPool = vanityPool; break;
            }
            for(int i = 0; i < currentPool.Length; i++) {
                if(currentPool[i].myID == uniqueID) {
                    break;
                }
            }
        }
    }
}
