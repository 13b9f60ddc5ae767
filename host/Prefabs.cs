using System.Linq;
using UnityEngine;

/// <summary>
/// The prefabs the scenes hand to their scripts, made as assets outside the scene: the six enemy
/// kinds and the ten bosses with their inspector values.
/// </summary>
public static class Prefabs {
    // Hit points, attack and defence per enemy kind (ENE1 to ENE6) and per boss.
    static readonly int[,] enemyStats = { { 10, 2, 0 }, { 14, 3, 1 }, { 12, 3, 0 }, { 18, 4, 2 }, { 16, 4, 1 }, { 24, 5, 2 } };

    static GameObject[] enemies, bosses;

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

    static GameObject Enemy(string name, string tag, int hitPoints, int atk, int def) {
        GameObject go = new GameObject(name);
        go.tag = tag;
        PrototypeEnemy enemy = go.AddComponent<PrototypeEnemy>();
        enemy.hitPoints = hitPoints;
        enemy.atk = atk;
        enemy.def = def;
        return go;
    }
}
