/*
 * Builds a whole mission scene in code: global objects for the rhythm, the game state, pathfinding
 * and music, then the elevator, the player, the camera rig, the vignette and the health-bar
 * canvas, and last a LevelBuilder. The builder's prefab pools come from the private factory
 * methods below. Build wires each reference while it creates the objects, so the metronom exists
 * before the player, and the player exists before GameManager and the camera take it. The tutorial
 * flag adds only a TutorialManager and changes nothing else. Every segment shares the three lane
 * positions in lanes, so its walls and exits line up with the next piece.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, a mission, and scene 3, the same mission named "Tutorial" with its TutorialManager:
/// LevelBuilder with its segment, bridge, chest, exit, vending-machine and enemy prefabs, the
/// player, the camera, the elevator, the event system and the health-bar canvas. Layers: the floor lies on layer 10
/// and the enemies on 11, both in GameManager's tap mask.
/// </summary>
public static class MissionScene {
    /// <summary>
    /// Floor pieces and enemies are sorted into these layers so a single layer mask can pick both
    /// out of a tap.
    /// </summary>
    public const int FloorLayer = 10, EnemyLayer = 11;
    public const float SegmentWidth = 24f;
    /// <summary>
    /// Z positions of lanes 0, 1 and 2, running north to south; Segment uses the index as the lane
    /// number.
    /// </summary>
    static readonly float[] lanes = { 6f, 0f, -6f };

    public static void Build(bool tutorial) {
        // Built first because Player stores it and hands it the hit effect.
        BattleMetronom metronom = new GameObject("BattleMetronom").AddComponent<BattleMetronom>();
        metronom.gameObject.tag = "MET";
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        // GameManager gets one AudioSource, attached to its own object.
        gm.sourceArray = new[] { gm.gameObject.AddComponent<AudioSource>() };
        gm.walkTexture = new Texture2D(1, 1) { name = "walk" };
        gm.attackTexture = new Texture2D(1, 1) { name = "attack" };
        AstarPath astar = new GameObject("AstarPath").AddComponent<AstarPath>();
        LevelMusik music = new GameObject("LevelMusik").AddComponent<LevelMusik>();
        music.musicPlayer = music.gameObject.AddComponent<AudioSource>();
        music.music = new[] { new AudioClip { name = "track 1" }, new AudioClip { name = "track 2" }, new AudioClip { name = "track 3" } };
        // Only the tutorial variant gets this object; the rest of the scene is identical for both.
        if (tutorial) new GameObject("TutorialManager").AddComponent<TutorialManager>();

        // The elevator the hero comes out of, and the point he walks out to.
        GameObject elevator = Solid("Elevator", null, new Vector3(-6f, 0f, 0f), new Vector3(3f, 2f, 3f), true);
        elevator.tag = "ELV";
        Elevator lift = elevator.AddComponent<Elevator>();
        lift._myAnim = Clips(elevator, "OpenElevator");
        GameObject target = new GameObject("ElevatorTarget");
        target.tag = "ELT";
        target.transform.position = new Vector3(-1f, 0f, 0f);
        lift._exitTarget = elevator.transform;

        // The hero starts at the elevator's position, inside its trigger box, so he appears to
        // step out of it.
        PrototypePlayer player = Player(metronom, elevator.transform.position);
        gm.thePlayer = player.transform;
        gm.thePlayerScript = player;

        GameObject cameraParent = new GameObject("CameraParent");
        cameraParent.tag = "CameraParent";
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographicSize = 12f;
        cam.AddComponent<Screenshake>();
        // With worldPositionStays false, the camera's offset below is measured from the rig, 20
        // units above it, so dragging or following moves the rig and the camera comes along.
        cam.transform.SetParent(cameraParent.transform, false);
        cam.transform.localPosition = new Vector3(0f, 20f, 0f);
        DragCamera drag = cameraParent.AddComponent<DragCamera>();
        drag.boundaries = new Vector4(-20f, 0f, -8f, 8f);
        drag.target = player.transform;
        gm.dg = drag;

        GameObject vignette = new GameObject("Vignette");
        vignette.tag = "VIG";
        Clips(vignette, "Vignette");

        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        GameObject canvas = new GameObject("HealthBars", typeof(RectTransform));
        canvas.tag = "HBP";
        HealthBarManager bars = canvas.AddComponent<HealthBarManager>();
        // The three UI prefabs share the Bar factory and differ only in component type and name.
        bars.barPrefab = Engine.Asset(() => Bar<UIHealthBar>("EnemyBar"));
        bars.playerBarPrefab = Engine.Asset(() => Bar<UIHealthBar>("PlayerBar"));
        bars.cardPrefab = Engine.Asset(() => Bar<UICardVis>("KeyCard"));

        LevelBuilder builder = new GameObject("LevelBuilder").AddComponent<LevelBuilder>();
        builder.inGame = true;
        builder.astarMechanic = astar;
        builder.segmentWidth = SegmentWidth;
        builder.startObject = new GameObject("Level");
        builder.doorColorsEditor = new[] { Color.red, Color.green, Color.blue };
        builder.createDoorChance = 30f;
        Engine.Asset(() => {
            // The start piece has no entrances and opens only its middle exit, so every level
            // leaves the start through lane 1.
            builder.startPool = new[] { Segment("Start", 0, new[] { false, false, false }, new[] { false, true, false }, 0, false) };
            builder.levelSegmentPool = new[] {
                Segment("Hall", 1, new[] { true, true, true }, new[] { true, true, true }, 5, false),
                Segment("Fork", 2, new[] { false, true, false }, new[] { true, false, true }, 5, true),
                Segment("Join", 4, new[] { true, false, true }, new[] { false, true, false }, 5, true),
                Segment("Bend", 5, new[] { true, true, false }, new[] { false, true, true }, 5, false),
                Segment("Turn", 6, new[] { false, true, true }, new[] { true, true, false }, 5, false),
                Segment("Funnel", 7, new[] { true, true, true }, new[] { false, true, false }, 5, true) };
            // The arena opens only its middle entrance and has no exits, which ends the level;
            // with zero spawns it gets no vending spot and no ordinary enemy points, only the boss
            // spawner.
            builder.endArenaPool = new[] { Segment("Arena", 0, new[] { false, true, false }, new[] { false, false, false }, 0, false) };
            builder.bridgesPool = new[] { Bridge() };
            builder.chestPool = new[] { Chest() };
            builder.emergencyPool = new[] { Emergency() };
            builder.vendingMachinePrefab = Vending();
        });
        // These read the prefab pools assigned in the block above, so they must come after it;
        // each entry is the LevelSegment of the prefab at the same index.
        builder.startScriptsPool = builder.startPool.Select(s => s.GetComponent<LevelSegment>()).ToArray();
        builder.levelSegmentScriptsPool = builder.levelSegmentPool.Select(s => s.GetComponent<LevelSegment>()).ToArray();
        builder.endArenaScriptsPool = builder.endArenaPool.Select(s => s.GetComponent<LevelSegment>()).ToArray();
    }

    /// <summary>A box with a collider: solid (a wall, a door) or a trigger.</summary>
    static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size, bool trigger) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Floor(string name, Transform parent, Vector3 position, Vector3 size) {
        GameObject go = Solid(name, parent, position, size, false);
        // Gives the piece its floor tag and the layer that the tap mask tests.
        go.tag = "FLR";
        go.layer = FloorLayer;
        return go;
    }

    /// <summary>A legacy Animation with clips of one second, the first one its default.</summary>
    static Animation Clips(GameObject go, params string[] names) {
        Animation anim = go.AddComponent<Animation>();
        // Each clip is an empty one-second clip stored under the given name.
        foreach (string n in names) anim.AddClip(new AnimationClip { length = 1f }, n);
        anim.clip = anim.clips[0];
        return anim;
    }

    static PrototypePlayer Player(BattleMetronom metronom, Vector3 position) {
        PrototypePlayer player = Heroes.Player("Player", null, false);
        GameObject go = player.gameObject;
        go.tag = "PLR";
        go.transform.position = position;
        player.theMetronom = metronom;
        player.rvoController = go.AddComponent<Pathfinding.RVO.RVOController>();
        // Only the enemy stop distance is set here; the movement starts with endReachedNormal,
        // which keeps its existing value.
        player.endReachedEnemy = 1.5f;
        player.myAstarMovement.endReachedDistance = player.endReachedNormal;
        metronom.effects = new[] { Prefabs.Effect("Hit") };
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 1f, 0f);
        go.AddComponent<Rigidbody>().isKinematic = true;
        // The dictionary passes player.maxLoot as the size for lootplaces; the loop below lays out
        // whatever array results.
        Ui.Fill(player, go.transform, null, new Dictionary<string, int> { { "lootplaces", player.maxLoot } });
        // Detaching the quads keeps them in world space, so they do not move or turn with the
        // player.
        player.moveQuad.SetParent(null);
        player.attackQuad.SetParent(null);
        player.moveQuad.gameObject.AddComponent<MeshRenderer>();
        // Parks the move marker far from the level until it is first placed.
        player.moveQuad.position = new Vector3(1000f, 0.1f, 1000f);
        player.attackQuad.gameObject.AddComponent<MeshRenderer>();
        player.invisibleHeadMale.SetActive(false);
        player.invisibleHeadFemale.SetActive(false);
        player.coinDummy = Prefabs.Coins();
        // Three places per row: i % 3 - 1 gives x = -1, 0, 1, and the integer division moves each
        // new row one unit back, so i = 0 to 2 sit at z = -1.5 and i = 3 to 5 at z = -2.5.
        for (int i = 0; i < player.lootplaces.Length; i++) player.lootplaces[i].localPosition = new Vector3(i % 3 - 1f, 0f, -1.5f - i / 3);
        return player;
    }

    /// <summary>A floating bar: a slider over two images, placed on screen above its target.</summary>
    static T Bar<T>(string name) where T : UICardVis {
        GameObject go = new GameObject(name, typeof(RectTransform));
        T bar = go.AddComponent<T>();
        // The root was created with a RectTransform, so this cast holds.
        bar.myRect = (RectTransform)go.transform;
        bar.mySlider = go.AddComponent<Slider>();
        bar.sliderBack = Ui.Picture("Back", go.transform);
        bar.sliderFront = Ui.Picture("Front", go.transform);
        bar.barColors = new[] { Color.red, Color.yellow, Color.green };
        return bar;
    }

    /// <summary>
    /// A square piece of floor, lanes 0 to 2 from north to south; a wall closes each lane's
    /// entrance and exit until a bridge opens it. Middle pieces carry a chest spot, an
    /// emergency spot, enemy spawn points, a spot for the vending machine and, some, a wall block
    /// in the middle; the arena carries the boss spawner.
    /// </summary>
    static GameObject Segment(string name, int nr, bool[] entrances, bool[] exits, int spawns, bool block) {
        GameObject go = new GameObject(name);
        LevelSegment seg = go.AddComponent<LevelSegment>();
        seg.segmentNr = nr;
        seg.segEntrances = entrances;
        seg.segExits = exits;
        // The floor is 20 square, running from -10 to 10 on x and z; the walls below sit at x =
        // ±9.5, on its west and east edges.
        Floor("Floor", go.transform, Vector3.zero, new Vector3(20f, 0.2f, 20f));
        // One wall per lane at the west edge, centred on the lane's z and 4 wide, so it blocks
        // exactly that lane; index i matches entrances[i].
        seg.wallEntrances = lanes.Select((z, i) => Solid("WallIn" + i, go.transform, new Vector3(-9.5f, 1f, z), new Vector3(1f, 2f, 4f), false)).ToArray();
        // Same as the entrance walls but on the east edge, matching exits[i].
        seg.wallExits = lanes.Select((z, i) => Solid("WallOut" + i, go.transform, new Vector3(9.5f, 1f, z), new Vector3(1f, 2f, 4f), false)).ToArray();
        // Fork, Join and Funnel pass true and get this 4 by 8 block in the centre, which covers
        // lane 1 across its middle.
        if (block) Solid("Block", go.transform, new Vector3(0f, 1f, 0f), new Vector3(4f, 2f, 8f), false);
        seg.myChest = new GameObject("ChestSpot");
        seg.myChest.transform.SetParent(go.transform, false);
        seg.myChest.transform.localPosition = new Vector3(-4f, 0f, 8f);
        seg.myEmergencySpot = new GameObject("EmergencySpot");
        seg.myEmergencySpot.transform.SetParent(go.transform, false);
        seg.myEmergencySpot.transform.localPosition = new Vector3(4f, 0f, -8.5f);
        // Only pieces with enemy spawns get a vending spot, so the start and the arena, both with
        // zero spawns, have none.
        if (spawns > 0) {
            GameObject spot = new GameObject("VendingSpot");
            spot.tag = "VendingMachine";
            spot.transform.SetParent(go.transform, false);
            spot.transform.localPosition = new Vector3(-6f, 0f, -8f);
        }
        List<GameObject> points = new List<GameObject>();
        // Only the piece named exactly "Arena" gets a boss spawner, and it is added ahead of the
        // enemy points.
        if (name == "Arena") points.Add(Prefabs.BossSpawn(go.transform));
        // Points step 3 along x from -6 and alternate sides: for spawns = 5 they are (-6, 7), (-3,
        // -7), (0, 7), (3, -7), (6, 7).
        for (int i = 0; i < spawns; i++) points.Add(Prefabs.EnemySpawn(go.transform, new Vector3(-6f + 3f * i, 0f, i % 2 == 0 ? 7f : -7f)));
        seg.enemySpawns = points.ToArray();
        return go;
    }

    /// <summary>A bridge over the gap to the next piece, with a door that stays hidden unless the builder activates it.</summary>
    static GameObject Bridge() {
        GameObject go = new GameObject("Bridge");
        Floor("Floor", go.transform, new Vector3(2f, 0f, 0f), new Vector3(6f, 0.2f, 4f));
        BridgeDoor door = go.AddComponent<BridgeDoor>();
        // The door collider sits on the same x as the bridge floor's centre, so while active it
        // blocks the whole 4-wide lane.
        door.myDoor = Solid("Door", go.transform, new Vector3(2f, 1f, 0f), new Vector3(1f, 2f, 4f), false);
        GameObject frame = new GameObject("DoorFrame");
        frame.transform.SetParent(go.transform, false);
        frame.AddComponent<MeshRenderer>();
        door.myDoorVis = new GameObject("DoorVis");
        door.myDoorVis.transform.SetParent(frame.transform, false);
        door.myDoorVis.AddComponent<MeshRenderer>();
        Clips(door.myDoorVis, "OpenDoor");
        // A trigger box west of the door, 2 wide on x, that carries the DoorOpener.
        door.myDoorOpener = Solid("DoorOpener", go.transform, new Vector3(-0.5f, 1f, 0f), new Vector3(2f, 2f, 4f), true);
        door.myDoorOpener.AddComponent<DoorOpener>();
        // The key prefab is a standalone trigger with no parent, so it does not sit inside the
        // bridge.
        GameObject key = Solid("Key", null, Vector3.zero, new Vector3(1.5f, 4f, 1.5f), true);
        key.AddComponent<MeshRenderer>();
        key.AddComponent<DoorKey>();
        door.keyPrefab = key;
        return go;
    }

    static GameObject Chest() {
        GameObject go = Solid("Chest", null, Vector3.zero, new Vector3(2f, 2f, 2f), true);
        LootChest chest = go.AddComponent<LootChest>();
        chest.openanim = Clips(go, "Open");
        chest.loot = Prefabs.Coins();
        // Three loot places in one row at x = -1, 0 and 1, two units toward -z from the chest's
        // centre.
        chest.lootplaces = Enumerable.Range(0, 3).Select(i => {
            Transform place = new GameObject("LootPlace" + i).transform;
            place.SetParent(go.transform, false);
            place.localPosition = new Vector3(i - 1f, 0f, -2f);
            return place;
        }).ToArray();
        return go;
    }

    static GameObject Emergency() {
        GameObject go = Solid("EmergencyExit", null, Vector3.zero, new Vector3(3f, 2f, 3f), true);
        EmergencyExit exit = go.AddComponent<EmergencyExit>();
        exit._myAnim = Clips(go, "OpenEmergency");
        // The exit target is the exit's own transform, so the target point is the exit's position.
        exit._exitTarget = go.transform;
        return go;
    }

    static GameObject Vending() {
        GameObject go = Solid("VendingMachine", null, Vector3.zero, new Vector3(3f, 2f, 3f), true);
        VendingMachine machine = go.AddComponent<VendingMachine>();
        // itemIDs and prices are parallel arrays: the health item costs 15, the attack and defence
        // items 20 each.
        machine.itemIDs = new[] { "CO_HEA_01", "CO_ATK_01", "CO_DEF_01" };
        machine.prices = new[] { 15, 20, 20 };
        return go;
    }
}
