using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The prefabs the scenes hand to their scripts, made as assets outside the scene: the six enemy
/// kinds and the ten bosses with their inspector values, the coin pile, and the spawn points.
/// </summary>
public static class Prefabs {
    // Hit points, attack and defence per enemy kind (ENE1 to ENE6).
    static readonly int[,] enemyStats = { { 10, 2, 0 }, { 14, 3, 1 }, { 12, 3, 0 }, { 18, 4, 2 }, { 16, 4, 1 }, { 24, 5, 2 } };

    static GameObject[] enemies, bosses;
    static GameObject coins;

    public static GameObject[] Enemies() {
        if (enemies == null || enemies.Any(e => e == null))
            enemies = Engine.Asset(() => Enumerable.Range(0, 6).Select(i => Enemy("Enemy" + (i + 1), "ENE" + (i + 1), enemyStats[i, 0], enemyStats[i, 1], enemyStats[i, 2])).ToArray());
        return enemies;
    }

    public static GameObject[] Bosses() {
        if (bosses == null || bosses.Any(e => e == null))
            bosses = Engine.Asset(() => Enumerable.Range(1, 10).Select(i => Enemy("Boss" + i, "BSS", 30 + 10 * i, 3 + i, 1 + i / 2)).ToArray());
        return bosses;
    }

    /// <summary>A pile of coins, as enemies and chests drop it.</summary>
    public static GameObject Coins() {
        if (coins == null) coins = Engine.Asset(() => {
            GameObject go = new GameObject("Coins");
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            LootPile pile = go.AddComponent<LootPile>();
            pile.theLootPile = Enumerable.Range(0, 10).Select(i => Child(go, "Coin" + i)).ToArray();
            pile.blobShadow = Child(go, "Shadow").transform;
            pile.sourceArray = new[] { go.AddComponent<AudioSource>() };
            return go;
        });
        return coins;
    }

    /// <summary>An enemy spawn point: the enemy lands in a capsule when the camera comes near.</summary>
    public static GameObject EnemySpawn(Transform segment, Vector3 position) {
        GameObject go = Child(segment.gameObject, "EnemySpawn");
        go.transform.localPosition = position;
        EnemySpawner spawner = go.AddComponent<EnemySpawner>();
        spawner.capsule = Child(go, "Capsule");
        spawner.capsule.transform.localPosition = new Vector3(0f, 30f, 0f);
        spawner.theExplosion = Child(go, "Explosion");
        spawner.theImpact = Child(go, "Impact");
        spawner.smoke1 = Child(go, "Smoke");
        spawner.fire1 = Child(go, "Fire");
        spawner.theEnemies = Enemies();
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>The arena's boss spawn point.</summary>
    public static GameObject BossSpawn(Transform arena) {
        GameObject go = Child(arena.gameObject, "BossSpawn");
        go.transform.localPosition = new Vector3(4f, 0f, 0f);
        BossSpawner spawner = go.AddComponent<BossSpawner>();
        spawner.capsule = Child(go, "Capsule");
        spawner.theEnemies = Bosses();
        spawner.baseEnemies = Enemies();
        return go;
    }

    static GameObject Child(GameObject parent, string name) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Enemy(string name, string tag, int hitPoints, int atk, int def) {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.layer = MissionScene.EnemyLayer;
        PrototypeEnemy enemy = go.AddComponent<PrototypeEnemy>();
        enemy.hitPoints = hitPoints;
        enemy.atk = atk;
        enemy.def = def;
        enemy.spd = 3;
        enemy.preBufferTimes = new[] { 0.3f, 0.3f };
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        go.AddComponent<Seeker>();
        go.AddComponent<AIPath>().endReachedDistance = 1.5f;
        go.AddComponent<Pathfinding.RVO.RVOController>();
        enemy.myField = Child(go, "FieldOfView").AddComponent<drawFieldOfView>();
        enemy.rangeSphere = Child(go, "RangeSphere").transform;
        enemy.rangeSphere.localScale = Vector3.one * 16f;
        GameObject model = Child(go, "Model");
        enemy.theAnimation = model.AddComponent<Animator>();
        enemy.soundScript = model.AddComponent<EnemyEventManager>();
        enemy.soundScript.parentObject = go;
        for (int i = 0; i < 6; i++) go.AddComponent<AudioSource>();
        enemy.reward = Coins();
        enemy.explosionEffect = Child(go, "Explosion");
        enemy.explosionEffect.SetActive(false);
        Ui.Fill(enemy, go.transform, null, new Dictionary<string, int> { { "specialLocation", 1 } });
        Object.DestroyImmediate(enemy.player.gameObject);
        enemy.player = null;
        return go;
    }
}
