/*
 * Builds the item pool as child objects of parent, in a fixed order that MenuScene relies on: shop
 * button i stands for pool entry i, and the calculator's lists keep this order. The starter weapon
 * and armour come first, then ten tiers of each, then ten consumables and three capes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item pool's inspector values: weapons and armour per tier, a consumable of every kind and
/// the capes. Each item object is named after its id, as PlayerGraphicsManager reads the name.
/// </summary>
public static class Items {
    /// <summary>
    /// Tier t takes type number (t - 1) mod 4, so tiers 1, 5 and 9 are WTG, tiers 2, 6 and 10 are
    /// WTT, and so on.
    /// </summary>
    static readonly string[] weaponTypes = { "WTG", "WTT", "WTS", "WTH" };

    public static Item[] Build(Transform parent) {
        List<Item> pool = new List<Item>();
        pool.Add(Gear(parent, "WE_WTG_00", Item.ItemType.Weapon, 1, 20, 1));
        // Price is 50 per tier and the bonus is tier plus one, so tier 3 gives WE_WTS_03 at 150
        // with an attack bonus of 4.
        for (int tier = 1; tier <= 10; tier++)
            pool.Add(Gear(parent, "WE_" + weaponTypes[(tier - 1) % 4] + "_" + tier.ToString("00"), Item.ItemType.Weapon, tier, 50 * tier, 1 + tier));
        pool.Add(Gear(parent, "AR_STA_00", Item.ItemType.Armor, 1, 20, 1));
        for (int tier = 1; tier <= 10; tier++)
            pool.Add(Gear(parent, "AR_STA_" + tier.ToString("00"), Item.ItemType.Armor, tier, 50 * tier, 1 + tier));
        // The arguments after the kind are tier, price, bonus and time. CO_HEA_01 has bonus 10 and
        // time 0, while CO_ATK_01 has bonus 2 and time 10.
        pool.Add(Consumable(parent, "CO_HEA_01", Item.ConsumableType.Health, 1, 10, 10, 0));
        pool.Add(Consumable(parent, "CO_HEA_05", Item.ConsumableType.Health, 5, 30, 30, 0));
        pool.Add(Consumable(parent, "CO_ATK_01", Item.ConsumableType.Attack, 2, 15, 2, 10));
        pool.Add(Consumable(parent, "CO_DEF_01", Item.ConsumableType.Defense, 2, 15, 2, 10));
        pool.Add(Consumable(parent, "CO_SPD_01", Item.ConsumableType.Speed, 3, 15, 2, 10));
        pool.Add(Consumable(parent, "CO_ALL_01", Item.ConsumableType.All, 6, 40, 2, 10));
        pool.Add(Consumable(parent, "CO_VIS_01", Item.ConsumableType.Visibility, 4, 25, 0, 8));
        pool.Add(Consumable(parent, "CO_HOM_01", Item.ConsumableType.Home, 3, 20, 0, 3));
        pool.Add(Consumable(parent, "CO_DOR_01", Item.ConsumableType.Door, 2, 20, 0, 0));
        pool.Add(Consumable(parent, "CO_CRD_01", Item.ConsumableType.CardFind, 4, 20, 0, 10));
        // Capes come at tiers 2, 5 and 8 and cost 100, 250 and 400. They carry no stat bonus and
        // have infinite durability.
        foreach (int tier in new[] { 2, 5, 8 }) {
            Item cape = Make(parent, "VA_CAP_" + tier.ToString("00"), Item.ItemType.Vanity, tier, 50 * tier);
            cape.infiniteDurability = true;
            pool.Add(cape);
        }
        return pool.ToArray();
    }

    static Item Make(Transform parent, string id, Item.ItemType type, int tier, int price) {
        GameObject go = new GameObject(id);
        go.transform.SetParent(parent, false);
        Item item = go.AddComponent<Item>();
        // The object name, myID and publicName all carry the id.
        item.myID = id;
        item.publicName = id;
        item.myType = type;
        item.myTier = tier;
        item.defaultPrice = price;
        item.maxDurability = 100;
        item.curDurability = 100;
        // Every item gets a sprite named "item " plus its id, which Game.Show prints whenever the
        // picture is visible.
        item.myShopVisual = new Sprite("item " + id);
        return item;
    }

    static Item Gear(Transform parent, string id, Item.ItemType type, int tier, int price, int bonus) {
        Item item = Make(parent, id, type, tier, price);
        item.durabilityUse = 2;
        // Weapons put the bonus on attack and armour puts it on defence; both use durabilityUse 2.
        if (type == Item.ItemType.Weapon) item.abilityATKmod = bonus; else item.abilityDEFmod = bonus;
        return item;
    }

    static Item Consumable(Transform parent, string id, Item.ConsumableType kind, int tier, int price, int bonus, int time) {
        Item item = Make(parent, id, Item.ItemType.Consumable, tier, price);
        item.myConsumType = kind;
        item.itemBonus = bonus;
        item.itemTime = time;
        item.coolDownOnUse = 2f;
        // Consumables stack to three and have infinite durability.
        item.maxAmmount = 3;
        item.infiniteDurability = true;
        return item;
    }
}
