/// <summary>
/// The in-game HUD counters, numbered by the Canvasmanager.SetGameMenuText case that formats each
/// one. Cases 0 and 3 count up, so they hold the money that grows during a mission.
/// </summary>
public enum TextType {
	total_money_spent = 0,
	money_spent_shop = 1,
	total_money_spent_level = 2,
	money_gained_new = 3,
	money_gained_total = 4,
	monster_loot = 5,
	loot_chest = 6,
	playerhealth = 7,
	gun_durability = 8,
	armor_durability = 9,
	money_gained_from_last = 10,
	money_gained_from_til_last = 11,
	time = 12,
	quickItem2 = 13,
	quickItem1 = 14,
	repaircost1 = 15,
	repaircost2 = 16
}
