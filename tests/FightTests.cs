/*
 * Drives missions through World and Game commands and checks fighting, loot and consumables on the
 * scene objects it finds there. Mission builds a mission directly, while Stocked clicks through
 * the map, shop and schedule screens so the hero arrives with bought items equipped. Until steps
 * frames one Game.Step at a time until a condition holds or its time budget runs out. It never
 * fails by itself, so each test asserts afterwards. Nearest and Reachable aim taps only at enemies
 * the A* graph connects to the hero, and Strikes counts hits from weapon wear.
 */
using System;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;

/// <summary>Fighting, loot and consumables through the mission the host builds, then the rules they rest on.</summary>
public class FightTests {
    /// <summary>
    /// Builds the given mission and looks the player up only afterwards, so the returned hero
    /// belongs to the scene just built.
    /// </summary>
    static PrototypePlayer Mission(int mission) {
        World.Mission(mission);
        return World.Find<PrototypePlayer>();
    }

    /// <summary>A hero on mission 1 with these shop items bought (one click each) and equipped; the cheat first unlocks every item.</summary>
    static PrototypePlayer Stocked(params int[] items) {
        World.HeroOnMap();
        World.Do("key M", "key C", "click Canvasmanager.ClickMissionSelectButton", "click Canvasmanager.HideTutorialBox", "click Canvasmanager.SwitchATab 3");
        // Distinct groups the purchases per item: each item is selected once, bought once for
        // every time it appears in items, then equipped once. For items {22, 22} that is one
        // select, two buys and one equip.
        foreach (int i in items.Distinct())
            World.Do(new[] { "click Canvasmanager.ClickAShopItem " + i }.Concat(items.Where(x => x == i).Select(x => "click Canvasmanager.ClickABuyButton")).Concat(new[] { "click Canvasmanager.ClickAnEquipButton" }).ToArray());
        // Both schedule sliders are set to 0 before Continue, and the 16-second wait comes before
        // the last tutorial box is hidden and the player is looked up.
        World.Do("click Canvasmanager.DisplayMenu 9", "click Canvasmanager.HideTutorialBox", "slider TimeScheduleScreen.missionSlider 0",
            "slider TimeScheduleScreen.learnSidejobSlider 0", "click TimeScheduleScreen.ButtonContinue", "wait 16", "click Canvasmanager.HideTutorialBox");
        return World.Find<PrototypePlayer>();
    }

    /// <summary>
    /// done is checked before the first frame, so a condition that already holds costs no frames.
    /// On timeout the loop just returns.
    /// </summary>
    static void Until(Func<bool> done, float seconds) {
        for (float t = 0f; t < seconds && !done(); t += Game.Step) Game.Frames(1);
    }

    /// <summary>
    /// IsPathPossible only checks whether the two nodes are connected on the graph, without
    /// computing a path. The hero side takes the nearest node, and the target side takes the node
    /// the graph reports at point.
    /// </summary>
    static bool Reachable(PrototypePlayer hero, Vector3 point) {
        return PathUtilities.IsPathPossible(AstarPath.active.GetNearest(hero.transform.position).node, AstarPath.active.graph.GetNodeAt(point));
    }

    /// <summary>The nearest enemy of that tag the hero can walk to.</summary>
    static PrototypeEnemy Nearest(PrototypePlayer hero, string tag) {
        // First throws when no enemy with the tag is reachable, so the test fails at setup instead
        // of tapping an unreachable spot.
        return UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>().Where(e => e.CompareTag(tag) && Reachable(hero, e.transform.position))
            .OrderBy(e => Vector3.Distance(e.transform.position, hero.transform.position)).First();
    }

    /// <summary>
    /// Only x and z are sent, because taps address the floor plane. Invariant formatting keeps the
    /// dot separator under any locale, for example "tap -6.5 0" rather than "tap -6,5 0".
    /// </summary>
    static string Tap(Vector3 p) { return FormattableString.Invariant($"tap {p.x} {p.z}"); }

    /// <summary>The hero's strikes so far: each wears the weapon once.</summary>
    static int Strikes() {
        Item weapon = GameManager.instance.MainWeapon;
        // Integer division of the worn durability by the wear per strike: max 100, current 94 and
        // use 2 give (100 - 94) / 2 = 3 strikes.
        return (weapon.maxDurability - weapon.curDurability) / weapon.durabilityUse;
    }

    [Fact]
    public void TappedEnemyIsStruckOnArrivalThenOnTheBeatWhileWeaponAndArmourWear() {
        PrototypePlayer hero = Mission(0);
        PrototypeEnemy robo = Nearest(hero, "ENE2");
        BattleMetronom beat = BattleMetronom.instance;
        // Expected damage per strike is the hero's attack plus its bonus, less the robot's
        // defence. For example atk 5, bonus 1 and def 2 give 4.
        int hit = hero.atk + hero.ATKBonus - robo.def, hp = robo.hitPoints;
        World.Do(Tap(robo.transform.position));
        Until(() => !hero.moving, 20);
        // The moment the walk ends anchors the check that the first strike follows within half a
        // second, at no more than reach from the robot.
        float arrived = Time.time;
        Until(() => Strikes() == 1, 2);
        Assert.InRange(Time.time - arrived, 0f, 0.5f);
        Assert.InRange(Vector3.Distance(hero.transform.position, robo.transform.position), 0f, hero.reach);
        Assert.Equal(hp - hit, robo.hitPoints);
        Assert.Contains("gameMenuTexts8: 98", Game.Show());
        Until(() => Strikes() == 3, 5);
        // After the third strike the beat's tact is expected at a quarter of taktFrequenz,
        // compared to one decimal place.
        Assert.Equal(beat.taktFrequenz / 4f, beat.tact, 1);
        float third = Time.time;
        Until(() => Strikes() == 4, 3);
        // The fourth strike lands one whole taktFrequenz after the third, so the strikes now
        // follow the beat period.
        Assert.Equal(beat.taktFrequenz, Time.time - third, 1);
        Until(() => hero.hitPoints < hero.maxHitPoints, 4);
        Item armour = GameManager.instance.MainArmor;
        // A single enemy hit must already have worn the armour by at least one durabilityUse.
        Assert.InRange(armour.curDurability, 0, armour.maxDurability - armour.durabilityUse);
        Assert.Contains("gameMenuTexts9: " + armour.curDurability, Game.Show());
        // Unity's overloaded == makes a destroyed object compare equal to null, so this waits for
        // the robot's death.
        Until(() => robo == null, 10);
        Assert.True(robo == null);
    }

    [Fact]
    public void DroneShootsFromAfarThenFightsCloseAndDiesIntoItsCoinPiles() {
        PrototypePlayer hero = Mission(0);
        Vector3 spot = Vector3.zero;
        // For each ENE1 drone, tries points 6.5 units away at rotations of 0, 25 and -25 degrees
        // about the vertical axis, and stops at the first drone with a reachable point. spot is
        // assigned inside Any, so it ends up holding that reachable point.
        PrototypeEnemy drone = UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>().Where(e => e.CompareTag("ENE1")).First(e => new[] { 0f, 25f, -25f }
            .Select(a => e.transform.position + Quaternion.Euler(0f, a, 0f) * new Vector3(-6.5f, 0f, 0f)).Any(p => Reachable(hero, spot = p)));
        World.Do(Tap(spot));
        // Waits until a BulletShot started by this drone exists, so the drone is seen firing from
        // range before the hero is hurt.
        Until(() => UnityEngine.Object.FindObjectsOfType<BulletShot>().Any(b => b.initiator == drone.gameObject), 20);
        Until(() => hero.hitPoints < hero.maxHitPoints, 3);
        Assert.True(hero.hitPoints < hero.maxHitPoints);
        World.Do(Tap(drone.transform.position));
        Vector3 last = drone.transform.position;
        // Keeps the drone's last live position every frame, because the transform can't be read
        // once it is destroyed. The coin piles are then counted within 1.5 of that point.
        Until(() => { if (drone) last = drone.transform.position; return drone == null; }, 30);
        Assert.True(drone == null);
        Assert.Equal(FactSheet.EnemyRewardPiles[0], UnityEngine.Object.FindObjectsOfType<LootPile>().Count(l => Vector3.Distance(l.transform.position, last) < 1.5f));
    }

    [Fact]
    public void RocketBossHurtsTheHeroWithTheRocketsItSpawned() {
        PrototypePlayer hero = Mission(3);
        World.OpenDoors();
        PrototypeEnemy boss = UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>().Single(e => e.CompareTag("BSS"));
        // Hero defence plus its bonus is made equal to the boss's atk, so plain hits do no damage.
        // spAtk is set 4 higher, so the expected loss is spAtk - atk = 4, which can only come from
        // the rockets.
        hero.def = boss.atk - hero.DEFBonus;
        boss.spAtk = boss.atk + 4;
        World.Do(Tap(boss.transform.position + new Vector3(-7.5f, 0f, 0f)));
        Until(() => UnityEngine.Object.FindObjectOfType<RocketShotMain>() != null, 40);
        Until(() => hero.hitPoints < hero.maxHitPoints, 3);
        Assert.Equal(hero.maxHitPoints - (boss.spAtk - boss.atk), hero.hitPoints);
    }

    [Fact]
    public void EnemyBarFollowsItsHitPointsAndGoesWithIt() {
        PrototypePlayer hero = Mission(0);
        PrototypeEnemy robo = Nearest(hero, "ENE2");
        // Single also asserts that exactly one bar follows the robot.
        UIHealthBar bar = UnityEngine.Object.FindObjectsOfType<UIHealthBar>().Single(b => b.target == robo.transform);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<UIHealthBar>(), b => b.target == hero.transform);
        World.Do(Tap(robo.transform.position));
        Until(() => robo.hitPoints < 10, 20);
        Assert.Equal(robo.hitPoints, bar.mySlider.value);
        Until(() => robo == null, 20);
        // Unity destroys objects at the end of a frame, so one more frame passes before the bar is
        // checked.
        Game.Frames(1);
        Assert.True(bar == null);
    }

    [Fact]
    public void CoinsOfADeadEnemyGoToTheEnemyMoneyWhenWalkedOver() {
        PrototypePlayer hero = Mission(0);
        PrototypeEnemy robo = Nearest(hero, "ENE2");
        World.Do(Tap(robo.transform.position));
        Until(() => robo == null, 30);
        // The if skips piles destroyed by an earlier walk. Each tap gets 2 seconds to collect its
        // pile.
        foreach (LootPile pile in UnityEngine.Object.FindObjectsOfType<LootPile>()) if (pile) World.Do(Tap(pile.transform.position), "wait 2");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LootPile>());
        Assert.Equal(FactSheet.EnemyRewards[1], GameManager.instance.newmoneyEnemies);
        // The money text is zero-padded to three digits, so 7 would show as 007.
        Assert.Equal(FactSheet.EnemyRewards[1].ToString("000"), Canvasmanager.instance.gameMenuTexts[5].text);
    }

    [Theory]
    [InlineData(22, 1)]
    [InlineData(24, 2)]
    [InlineData(25, 1)]
    [InlineData(26, 1)]
    [InlineData(27, 1)]
    [InlineData(28, 1)]
    [InlineData(29, 1)]
    [InlineData(31, 1)]
    public void QuickSlotUsesItsConsumableUntilItIsEmpty(int shopItem, int copies) {
        PrototypePlayer hero = Stocked(Enumerable.Repeat(shopItem, copies).ToArray());
        Item item = GameManager.instance.itemInSlot1;
        int atk = hero.atk, def = hero.def, spd = hero.spd;
        World.Do("click Canvasmanager.UseAnItem 1");
        // One use takes one copy, so a single copy leaves 0.
        Assert.Equal(copies - 1, item.ammount);
        int boost = item.itemBonus;
        switch (item.myConsumType) {
            case Item.ConsumableType.Health: Assert.Equal(hero.maxHitPoints, hero.hitPoints); break;
            case Item.ConsumableType.Attack: Assert.Equal(atk + boost, hero.atk); break;
            case Item.ConsumableType.Defense: Assert.Equal(def + boost, hero.def); break;
            // Speed is checked on the movement component's float speed rather than on hero.spd.
            case Item.ConsumableType.Speed: Assert.Equal((float)(spd + boost), hero.myAstarMovement.speed); break;
            case Item.ConsumableType.All: Assert.Equal(new[] { atk, def, spd }.Select(v => v + boost), new[] { hero.atk, hero.def, hero.spd }); break;
            case Item.ConsumableType.Visibility: Assert.Contains(" invisible", Game.Show()); break;
            // CardFind requires each card enemy's card to target that enemy's own transform.
            case Item.ConsumableType.CardFind: Assert.All(hero.cardEnemies, e => Assert.Same(e.transform, e.GetComponent<PrototypeEnemy>().myCard.target)); break;
        }
        if (copies > 1) {
            // A second use while the bonus runs is ignored, and so is its timer: the next bonus
            // lasts its own time.
            Game.Wait(item.itemTime / 2f);
            World.Do("click Canvasmanager.UseAnItem 1");
            Assert.Equal(1, item.ammount);
            // Only atk is compared. The only data row with two copies is item 24.
            Assert.Equal(atk + boost, hero.atk);
            // The first use is itemTime + 0.5 in the past by now, so its bonus has ended and the
            // third use starts a fresh one that is still running half an itemTime later.
            Game.Wait(item.itemTime / 2f + 0.5f);
            World.Do("click Canvasmanager.UseAnItem 1");
            Game.Wait(item.itemTime / 2f);
            Assert.Equal(atk + boost, hero.atk);
        }
        // itemTime + 0.5 after the last use, every timed bonus has run out, so stats and
        // invisibility must be back to their starting values.
        Game.Wait(item.itemTime + 0.5f);
        Assert.Equal(new[] { atk, def, spd }, new[] { hero.atk, hero.def, hero.spd });
        Assert.False(hero.isInvisible);
        // A Home item ends the mission, so there is no slot left to check.
        if (item.myConsumType == Item.ConsumableType.Home) {
            Assert.Contains("[menus: 13 EndScreen]", Game.Show());
            return;
        }
        // Spends any copy that is left, so the slot is empty: its button shows off and a further
        // click is refused.
        if (item.ammount > 0) World.Do("click Canvasmanager.UseAnItem 1");
        Assert.Contains("(Canvasmanager.UseAnItem 1) off", Game.Show());
        Assert.Equal("That button is off.\n", World.Do("click Canvasmanager.UseAnItem 1"));
    }

    [Fact]
    public void KeyCardShownAwayFromDoorsIsSpentOnceByTheOpenerItIsShownIn() {
        Stocked(30, 30);
        Item card = GameManager.instance.itemInSlot1;
        // Two uses away from any door leave both cards.
        World.Do("click Canvasmanager.UseAnItem 1", "click Canvasmanager.UseAnItem 1");
        Assert.Equal(2, card.ammount);
        // Takes the door with the lowest x. After walking to its opener for 6 seconds, one use
        // spends exactly one card.
        Transform opener = UnityEngine.Object.FindObjectsOfType<BridgeDoor>().OrderBy(d => d.transform.position.x).First().myDoorOpener.transform;
        World.Do(Tap(opener.position), "wait 6", "click Canvasmanager.UseAnItem 1");
        Assert.Equal(1, card.ammount);
    }

    [Fact]
    public void HerosDeathEndsTheMission() {
        PrototypePlayer hero = Mission(0);
        PrototypeEnemy robo = Nearest(hero, "ENE2");
        World.Do(Tap(robo.transform.position));
        // Hit points drop to 1 after the tap so the next hit kills the hero. Enemy money is set to
        // 9, yet the end screen is expected to show 0 for it.
        hero.hitPoints = 1;
        GameManager.instance.newmoneyEnemies = 9;
        Until(() => hero.hitPoints <= 0, 10);
        Assert.Equal(GameManager.GameStatus.ending, GameManager.instance.myState);
        Game.Wait(6.5f);
        Assert.Contains("[menus: 13 EndScreen]", Game.Show());
        Assert.Contains("moneyFromEnemiesText: 0.–", Game.Show());
    }

    [Fact]
    public void BossOfAHigherMissionIsScaledByItsMedalsAndBringsItsAdds() {
        Mission(1);
        int medals = SaveGame.instance.missionmedals[1];
        // The medal count minus one, clamped to the table, picks the scale. 0 or 1 medals use
        // entry 0, 3 medals use entry 2, and counts past the end use the last entry.
        float scale = FactSheet.BossMedalProgression[Mathf.Clamp(medals - 1, 0, FactSheet.BossMedalProgression.Length - 1)];
        PrototypeEnemy boss = UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>().Single(e => e.CompareTag("BSS"));
        PrototypeEnemy kind = Prefabs.Bosses()[1].GetComponent<PrototypeEnemy>();
        // Stats are the prefab values times scale, rounded to the nearest int: 40 hit points at
        // scale 1.25 give 50.
        Assert.Equal(Mathf.RoundToInt(kind.hitPoints * scale), boss.hitPoints);
        Assert.Equal(Mathf.RoundToInt(kind.atk * scale), boss.atk);
        Assert.Equal(2, boss.transform.parent.GetComponentsInChildren<PrototypeEnemy>().Count(e => e != boss));
    }

    // The rules the jobs rest on.

    [Fact]
    public void DamageIsAttackLessDefenceAndNeverBelowZero() {
        PrototypePlayer hero = Mission(0);
        PrototypeEnemy robo = Nearest(hero, "ENE2");
        int hp = robo.hitPoints;
        // With defence 3, a hit of 1 leaves the hit points unchanged rather than raising them, and
        // a hit of 5 takes 5 - 3 = 2.
        robo.def = 3;
        robo.MetronomSaysHit(1);
        Assert.Equal(hp, robo.hitPoints);
        robo.MetronomSaysHit(5);
        Assert.Equal(hp - 2, robo.hitPoints);
        // A hit equal to the hero's total defence leaves it at full health.
        hero.MetronomSaysHit(hero.def + hero.DEFBonus);
        Assert.Equal(hero.maxHitPoints, hero.hitPoints);
    }

    [Fact]
    public void TheBeatGivesThePlayerSlotZeroAndThreeEnemiesASlotEach() {
        PrototypePlayer hero = Mission(0);
        BattleMetronom beat = BattleMetronom.instance;
        // Takes up to four enemies that don't hold a slot yet.
        GameObject[] enemies = UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>().Select(e => e.gameObject).Where(e => !beat.battleSlotObjects.Contains(e)).Take(4).ToArray();
        Assert.Same(hero.gameObject, beat.battleSlotObjects[0]);
        Assert.True(beat.AskMetronomForEnemySlot(enemies[0], hero.gameObject));
        // An enemy already in a slot is refused a second one.
        Assert.False(beat.AskMetronomForEnemySlot(enemies[0], hero.gameObject));
        int free = beat.battleSlotObjects.Count(o => o == null);
        // Later requests succeed only while null slots remain. With 2 free, enemies 1 and 2 get
        // slots and enemy 3 is refused.
        for (int i = 1; i < 4; i++) Assert.Equal(i <= free, beat.AskMetronomForEnemySlot(enemies[i], hero.gameObject));
        beat.ActorDied(enemies[0]);
        Assert.DoesNotContain(enemies[0], beat.battleSlotObjects);
    }
}
