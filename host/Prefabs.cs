using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The prefabs the scenes hand to their scripts, made as assets outside the scene: the six enemy
/// kinds and the ten bosses with their inspector values, their shots (bullets, mines, rockets,
/// lasers) and effects, the coin pile, and the spawn points.
/// </summary>
public static class Prefabs {
    // Name, hit points, attack, defence and style: M close, C close with a charge that drops mines,
    // S close with an area strike, B bullets at range, R bullets and rockets, L bullets and a laser,
    // P the spider (bullets, nearly invisible, moves on after its hits). Ranged kinds fight close in close.
    static readonly string[] enemyKinds = { "Drone 8 3 0 B", "TinyRobo 10 2 0 M", "ShieldBot 16 3 2 M", "Bouncer 18 4 1 C", "Samurai 20 5 2 S", "TitanJR 24 5 2 R" };
    static readonly string[] bossKinds = { "BouncerBoss 40 5 1 C", "Droneking 50 6 2 B", "Safebuster 60 7 2 S", "TitanJRBoss 70 8 3 R", "Spider 80 8 3 P",
        "Titan 90 9 4 C", "HydraTank 100 10 4 B", "Ultratron 110 11 5 L", "MissRocket 120 12 5 R", "DrVioletta 140 13 6 L" };

    static GameObject[] enemies, bosses;
    static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

    public static GameObject[] Enemies() {
        if (enemies == null || enemies.Any(e => e == null))
            enemies = Engine.Asset(() => enemyKinds.Select((k, i) => Enemy(k, "ENE" + (i + 1), false)).ToArray());
        return enemies;
    }

    public static GameObject[] Bosses() {
        if (bosses == null || bosses.Any(e => e == null))
            bosses = Engine.Asset(() => bossKinds.Select(k => Enemy(k, "BSS", true)).ToArray());
        return bosses;
    }

    /// <summary>A prefab made once per world.</summary>
    static GameObject Asset(string name, System.Func<GameObject> make) {
        GameObject go;
        if (!assets.TryGetValue(name, out go) || go == null) assets[name] = go = Engine.Asset(make);
        return go;
    }

    /// <summary>A particle effect (explosion, muzzle flash, sparks) that removes itself after its time.</summary>
    public static GameObject Effect(string name, float seconds = 2f) {
        return Asset(name, () => {
            GameObject go = new GameObject(name);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<DestroyMeTimed>().timer = seconds;
            return go;
        });
    }

    /// <summary>A pile of coins, as enemies and chests drop it; its trigger reaches the hero's body from the enemies' height.</summary>
    public static GameObject Coins() {
        return Asset("Coins", () => {
            GameObject go = new GameObject("Coins");
            go.tag = "RWR";
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.center = new Vector3(0f, 1f, 0f);
            sphere.radius = 1f;
            LootPile pile = go.AddComponent<LootPile>();
            pile.theLootPile = Enumerable.Range(0, 10).Select(i => Child(go, "Coin" + i)).ToArray();
            pile.blobShadow = Child(go, "Shadow").transform;
            pile.sourceArray = new[] { go.AddComponent<AudioSource>() };
            return go;
        });
    }

    /// <summary>A shot: a small trigger with a kinematic body, so it meets walls and fighters alike.</summary>
    static GameObject Shot(string name, float radius, Transform parent = null) {
        GameObject go = new GameObject(name);
        go.tag = "BLT";
        go.transform.SetParent(parent, false);
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go;
    }

    static GameObject Bullet(string name, float radius) {
        return Asset(name, () => {
            GameObject go = Shot(name, radius);
            go.AddComponent<BulletShot>().hitParticles = Effect("Sparks");
            return go;
        });
    }

    /// <summary>A volley placed on the hero: three rockets that fall one after another from above.</summary>
    static GameObject Rockets() {
        return Asset("Rockets", () => {
            GameObject go = new GameObject("Rockets");
            go.AddComponent<RocketShotMain>().hitParticles = Effect("Explosion");
            go.AddComponent<DestroyMeTimed>().timer = 4f;
            for (int i = 0; i < 3; i++) {
                GameObject rocket = Shot("Rocket" + i, 0.4f, go.transform);
                rocket.transform.localPosition = new Vector3(0f, 12f, 0f);
                rocket.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                RocketShotSingle single = rocket.AddComponent<RocketShotSingle>();
                single.hitParticles = Effect("Explosion");
                single.startdelay = 0.5f + 0.4f * i;
                single.flyspeed = 20f;
            }
            return go;
        });
    }

    /// <summary>A laser beam. Colliders here are axis-aligned, so the beam's volume is the square it sweeps in front of its origin.</summary>
    static GameObject Laser() {
        return Asset("Laser", () => {
            GameObject go = new GameObject("Laser");
            go.tag = "BLT";
            BoxCollider beam = go.AddComponent<BoxCollider>();
            beam.isTrigger = true;
            beam.center = new Vector3(0f, 0f, 4f);
            beam.size = new Vector3(8f, 2f, 8f);
            go.AddComponent<LaserShot>().hitParticles = Effect("Sparks");
            return go;
        });
    }

    /// <summary>An enemy spawn point facing the level's entrance: the enemy lands in a capsule when the camera comes near.</summary>
    public static GameObject EnemySpawn(Transform segment, Vector3 position) {
        GameObject go = Child(segment.gameObject, "EnemySpawn");
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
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

    /// <summary>The arena's boss spawn point, facing the entrance, with the spots (tag SPP) the spider moves between.</summary>
    public static GameObject BossSpawn(Transform arena) {
        GameObject go = Child(arena.gameObject, "BossSpawn");
        go.transform.localPosition = new Vector3(4f, 0f, 0f);
        go.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        BossSpawner spawner = go.AddComponent<BossSpawner>();
        spawner.capsule = Child(go, "Capsule");
        spawner.theEnemies = Bosses();
        spawner.baseEnemies = Enemies();
        foreach (Vector3 spot in new[] { new Vector3(6f, 0f, 2f), new Vector3(-6f, 0f, 2f), new Vector3(6f, 0f, 10f), new Vector3(-6f, 0f, 10f) }) {
            GameObject place = Child(go, "SpiderSpot");
            place.tag = "SPP";
            place.transform.localPosition = spot;
        }
        return go;
    }

    static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>An enemy or boss of a kind above: the body on layer 11, its view cone and range, its model's animator and event manager, its origins, shots and effects.</summary>
    static GameObject Enemy(string kind, string tag, bool boss) {
        string[] k = kind.Split(' ');
        char style = k[4][0];
        GameObject go = new GameObject(k[0]);
        go.tag = tag;
        go.layer = MissionScene.EnemyLayer;
        PrototypeEnemy enemy = go.AddComponent<PrototypeEnemy>();
        enemy.hitPoints = int.Parse(k[1]);
        enemy.atk = int.Parse(k[2]);
        enemy.def = int.Parse(k[3]);
        enemy.spAtk = 2 * enemy.atk;
        enemy.spd = 3;
        enemy.reach = 2f;
        enemy.preBufferTimes = new[] { 0.3f, 0.3f, 0.3f };
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 1.5f, 0f);
        body.height = 3f;
        go.AddComponent<Seeker>();
        AIPath walker = go.AddComponent<AIPath>();
        walker.endReachedDistance = 1.5f;
        walker.targetReached = true;
        go.AddComponent<Pathfinding.RVO.RVOController>();
        enemy.myField = Child(go, "FieldOfView").AddComponent<drawFieldOfView>();
        enemy.rangeSphere = Child(go, "RangeSphere").transform;
        enemy.rangeSphere.localScale = Vector3.one * (boss ? 20f : 16f);
        GameObject model = Child(go, "Model");
        enemy.theAnimation = model.AddComponent<Animator>();
        Fighting.EnemyClips(enemy.theAnimation, style, Effect("Charge", 10f));
        enemy.soundScript = model.AddComponent<EnemyEventManager>();
        enemy.soundScript.parentObject = go;
        for (int i = 0; i < 6; i++) go.AddComponent<AudioSource>();
        enemy.reward = Coins();
        enemy.explosionEffect = Effect("Explosion");
        enemy.specialLocation = new[] { Child(go, "EffectSpot0", 0f, 1f, 1.5f).transform, Child(go, "EffectSpot1", 0f, 1f, 3f).transform };
        enemy.specialCharge = 1;
        if (style == 'C') {
            enemy.hasSpecial = true;
            enemy.spSpdMultiplier = 3;
            enemy.minePrefab = Bullet("Mine", 0.6f);
            enemy.mineOrigin = Child(go, "MineOrigin", 0f, 1.1f, -1f).transform;
            enemy.mineAmount = 3;
            enemy.mineInterval = 0.25f;
        }
        if (style == 'S') {
            enemy.hasSpecial = true;
            enemy.specialEffect1 = Effect("Slash");
            enemy.specialEffect2 = Effect("Shockwave");
        }
        if ("BRLP".IndexOf(style) < 0) return go;
        enemy.isRanged = true;
        enemy.metronomChargeRanged = 2;
        enemy.bulletSpeed = 8f;
        enemy.bulletPrefab = Bullet("Bullet", 0.3f);
        enemy.muzzleEffect = Effect("Muzzle");
        enemy.bulletOrigin = Child(go, "BulletOrigin", 0.3f, 1.8f, 0.6f).transform;
        enemy.laserOrigin = Child(go, "LaserOrigin", 0f, 1.8f, 0.6f).transform;
        go.AddComponent<LineRenderer>();
        if (boss || style == 'L') enemy.bulletOrigin2 = Child(go, "BulletOrigin2", -0.3f, 1.8f, 0.6f).transform;
        if (boss) {
            enemy.bulletsAmount = 3;
            enemy.bulletSpread = 15f;
            enemy.bulletXRotation = -15f;
        }
        if (style == 'R') {
            enemy.hasRangedSpecial = true;
            enemy.rocketPrefab = Rockets();
            enemy.rocketEffect = Effect("Launch");
            enemy.rocketOrigin = Child(go, "RocketOrigin", 0f, 2.5f, 0f).transform;
        }
        if (style == 'L') {
            enemy.hasRangedSpecial = true;
            enemy.laserPrefab = Laser();
            enemy.laserEffect = Effect("LaserFlash");
        }
        if (style == 'P') {
            enemy.noClose = true;
            enemy.transparentMat = new Material { name = "SpiderSkin", color = Color.white };
            enemy.alphaTime = 2.5f;
        }
        return go;
    }
}
