/*
 * Runs the game without a player. Boot resets the engine and the button bindings, loads prefs,
 * registers the four scenes and loads the menu with its GUI. Run turns one text command into key
 * presses, taps, drags, button clicks or control changes, then advances frames at the fixed Step.
 * Show turns what is visible into text lines, and adds a list of mission objects while a
 * PLR-tagged hero exists. Click finds buttons through the call strings in Ui.Bindings, so it only
 * sees buttons registered since the last Boot, and Quit writes the prefs back only when Boot was
 * given a file.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes, runs the frames and carries out the typed commands.
/// </summary>
public static class Game {
    /// <summary>
    /// Fixed frame time of one thirtieth of a second. Wait turns seconds into frames with it,
    /// rounding up, so 0.05 s gives ceil(1.5) = 2 frames.
    /// </summary>
    public const float Step = 1f / 30f;
    /// <summary>
    /// Set by Boot. When it is null the prefs stay in memory only, and Quit then writes nothing.
    /// </summary>
    static string prefsFile;

    public static bool Quitting { get { return Engine.QuitRequested; } }

    /// <summary>A fresh world with the prefs of that file (null: kept in memory), at scene 0.</summary>
    public static void Boot(string prefs) {
        // The engine is reset and the old bindings are dropped first, so Click cannot match a
        // button left over from the previous world.
        Engine.Reset();
        Ui.Bindings.Clear();
        prefsFile = prefs;
        if (prefs != null) PlayerPrefs.Load(prefs);
        // Scenes 0 and 2 are both the menu, and only scene 0 builds the persistent GUI root. Scene
        // 3 is the mission built in tutorial mode.
        Engine.RegisterScene(0, "Menu", () => MenuScene.Build(true));
        Engine.RegisterScene(2, "Menu", () => MenuScene.Build(false));
        Engine.RegisterScene(1, "Mission", () => MissionScene.Build(false));
        Engine.RegisterScene(3, "Tutorial", () => MissionScene.Build(true));
        Engine.LoadScene(0);
        // The menu gets three frames before Boot returns, so the first command meets a scene that
        // has already run.
        Frames(3);
    }

    public static void Quit() {
        if (prefsFile != null) PlayerPrefs.Write(prefsFile);
    }

    public static void Frames(int n) {
        // Checked before every frame, so once a quit is requested the remaining frames of a
        // command are skipped.
        for (int i = 0; i < n && !Quitting; i++) Engine.Frame(Step);
    }

    public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Step)); }

    /// <summary>Carries out one command line; returns what it prints.</summary>
    public static string Run(string line) {
        // Anything after '#' is dropped, so a script line can carry a comment. A line that is
        // blank or holds only a comment returns an empty string.
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return string.Empty;
        // A missing word (index out of range), an unparsable number or key name, or a failed cast
        // lands in the catch. It comes back as a "Cannot do that" line instead of stopping the
        // run.
        try {
            switch (w[0]) {
                // show, quit, wait and click return at once and skip the five frames at the end;
                // click runs its own five.
                case "show": return Show();
                case "quit": Application.Quit(); return string.Empty;
                case "wait": Wait(Number(w[1])); return string.Empty;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                // The words after the method are joined back with spaces as its argument, so
                // "click DisplayMenu 7" looks for a button bound to "DisplayMenu 7".
                case "click": return Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                // The target is Type.field: "slider TimeScheduleScreen.missionSlider 0.5" sets
                // that slider of the active planner to 0.5. For toggle, only the word "on"
                // switches it on; anything else switches it off.
                case "slider": ((Slider)Control(w[1])).value = Number(w[2]); break;
                case "toggle": ((Toggle)Control(w[1])).isOn = w[2] == "on"; break;
                // The command gives world x and z. After one frame the mouse goes back to the
                // screen centre, so the tap position does not linger.
                case "tap": Tap(new Vector3(Number(w[1]), 0f, Number(w[2]))); Frames(1); Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); break;
                case "drag": Drag(new Vector2(Number(w[1]), Number(w[2])), new Vector2(Number(w[3]), Number(w[4]))); break;
                default: return "Unknown command: " + w[0] + "\n";
            }
        } catch (Exception e) {
            return "Cannot do that: " + line.Trim() + " (" + e.Message + ")\n";
        }
        Frames(5);
        return string.Empty;
    }

    /// <summary>
    /// Invariant culture keeps "0.5" meaning one half whatever the machine's locale is.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static Type GameType(string name) {
        // Matched by simple name in the game's assembly. With two types of the same name in
        // different namespaces, the first one found wins.
        Type t = typeof(Canvasmanager).Assembly.GetTypes().FirstOrDefault(x => x.Name == name);
        if (t == null) throw new ArgumentException("no type " + name);
        return t;
    }

    /// <summary>The active, enabled component of that type.</summary>
    static Component Active(Type t) {
        // Subclasses match too. A Behaviour must also be enabled, while other components count
        // whenever their object is active in the hierarchy. The first match in scene-object order
        // wins.
        Component c = Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>())
            .FirstOrDefault(x => t.IsInstanceOfType(x) && (!(x is Behaviour) || ((Behaviour)x).enabled));
        if (c == null) throw new InvalidOperationException("no active " + t.Name);
        return c;
    }

    /// <summary>Presses the button on the screen whose OnClick calls that method.</summary>
    static string Click(string target, string arg) {
        // A binding holding several calls separated by ';' matches on its first call, so a creator
        // button bound to ClickACreatorButton and then TempSaveCreation is clicked by its first
        // call. The b check drops destroyed buttons, only buttons active in the hierarchy count,
        // and the first match in the dictionary wins.
        string call = target + (arg == null ? string.Empty : " " + arg);
        Button pressed = Ui.Bindings.Keys.FirstOrDefault(b => b && b.gameObject.activeInHierarchy && (Ui.Bindings[b] == call || Ui.Bindings[b].StartsWith(call + ";")));
        if (pressed == null) return "No such button on the screen.\n";
        // A matching button that is disabled or not interactable reports itself as off and is not
        // pressed.
        if (!pressed.enabled || !pressed.interactable) return "That button is off.\n";
        pressed.onClick.Invoke();
        Frames(5);
        return string.Empty;
    }

    static Component Control(string target) {
        // The part before the dot names the component type and the part after it names a public
        // field; a target without a dot throws, which Run reports. The field's value must itself
        // be a Component, and Run then casts it to Slider or Toggle.
        string[] parts = target.Split('.');
        Component c = Active(GameType(parts[0]));
        FieldInfo f = c.GetType().GetField(parts[1]);
        if (f == null) throw new ArgumentException("no field " + target);
        return (Component)f.GetValue(c);
    }

    /// <summary>A touch that ends over the world point.</summary>
    static void Tap(Vector3 world) {
        Camera cam = Camera.main;
        if (cam == null) throw new InvalidOperationException("no camera");
        // The world point is projected through the main camera. One ended touch with a single tap
        // is queued at that screen spot, and the mouse is placed there too.
        Vector3 screen = cam.WorldToScreenPoint(world);
        Input.mousePosition = screen;
        Input.AddTouch(new Touch { position = screen, phase = TouchPhase.Ended, tapCount = 1 });
    }

    /// <summary>A mouse drag across the screen, over a few frames; the mouse axes follow it.</summary>
    static void Drag(Vector2 from, Vector2 to) {
        // The drag takes twelve frames in all. Frame 0 presses at from, frames 1 to 10 hold while
        // moving a tenth of the way each, and frame 11 releases at to, since Lerp clamps i/steps
        // above 1.
        const int steps = 10;
        for (int i = 0; i <= steps + 1; i++) {
            Input.mousePosition = Vector2.Lerp(from, to, i / (float)steps);
            Input.SetMouse(0, i == 0, i > 0 && i <= steps, i > steps);
            if (i > 0 && i <= steps) {
                // On each held frame the axis gets a tenth of the pixel distance scaled by 0.1, so
                // a 100-pixel drag to the right gives Mouse X of 1 on each of ten frames.
                Input.SetAxis("Mouse X", (to.x - from.x) / steps * 0.1f);
                Input.SetAxis("Mouse Y", (to.y - from.y) / steps * 0.1f);
            }
            Engine.Frame(Step);
        }
    }

    /// <summary>What the player sees: the open menus, active texts, pictures and buttons.</summary>
    public static string Show() {
        StringBuilder sb = new StringBuilder();
        Canvasmanager cm = Canvasmanager.instance;
        if (cm) {
            // Open menus are listed as index and name from MenuScene.Menus, where the index is the
            // number DisplayMenu takes; "[menus: 5 Game]" means the HUD is up.
            var open = Enumerable.Range(0, cm.theMenus.Length).Where(i => cm.theMenus[i].gameObject.activeSelf).Select(i => i + " " + MenuScene.Menus[i]);
            sb.AppendLine("[menus: " + string.Join(", ", open) + "]");
        }
        // Only active root objects are walked. The mission block follows only while an object
        // tagged PLR exists.
        foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf)) Walk(root.transform, sb);
        if (GameObject.FindWithTag("PLR") != null) Level(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Positions print as x and z with one decimal; the height is left out.
    /// </summary>
    static string At(Component c) { return "at " + c.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture) + " " + c.transform.position.z.ToString("0.0", CultureInfo.InvariantCulture); }

    /// <summary>In a mission: the player, enemies, boss, loot, chests, keys, doors, exits and the vending machine.</summary>
    static void Level(StringBuilder sb) {
        GameManager gm = GameManager.instance;
        sb.AppendLine("[mission: " + gm.myState + ", camera " + At(Camera.main) + "]");
        PrototypePlayer player = GameObject.FindWithTag("PLR").GetComponent<PrototypePlayer>();
        // The move marker is listed only while its x is below 999.
        sb.AppendLine("player " + At(player) + " hp " + player.hitPoints + "/" + player.maxHitPoints + " atk " + player.atk + " def " + player.def + " spd " + player.spd + (player.isInvisible ? " invisible" : string.Empty)
            + (player.moveQuad.position.x < 999f ? ", marker " + At(player.moveQuad) : string.Empty));
        // "(Clone)" is cut from instantiated names. Enemies tagged BSS print as boss, and "key"
        // marks one carrying a card.
        foreach (PrototypeEnemy e in UnityEngine.Object.FindObjectsOfType<PrototypeEnemy>())
            sb.AppendLine((e.CompareTag("BSS") ? "boss " : "enemy ") + e.name.Replace("(Clone)", string.Empty) + " " + e.tag + " " + At(e) + " hp " + e.hitPoints + " " + e.myState + (e.hasCard ? " key" : string.Empty) + (e.isInvisible ? " invisible" : string.Empty));
        // Only visuals with a target are listed. Health bars print as slider value over maximum,
        // and other card visuals print as card.
        foreach (UICardVis bar in UnityEngine.Object.FindObjectsOfType<UICardVis>().Where(b => b.target != null))
            sb.AppendLine((bar is UIHealthBar ? "bar " + bar.target.name.Replace("(Clone)", string.Empty) + " " + bar.mySlider.value + "/" + bar.mySlider.maxValue : "card " + bar.target.name.Replace("(Clone)", string.Empty)));
        foreach (LootChest c in UnityEngine.Object.FindObjectsOfType<LootChest>()) sb.AppendLine("chest " + At(c));
        foreach (LootPile l in UnityEngine.Object.FindObjectsOfType<LootPile>()) sb.AppendLine("coins " + At(l) + " x" + l.coinCount);
        foreach (Reward r in UnityEngine.Object.FindObjectsOfType<Reward>()) sb.AppendLine("coin " + At(r) + " " + r.myValue);
        foreach (DoorKey k in UnityEngine.Object.FindObjectsOfType<DoorKey>()) sb.AppendLine("key " + At(k));
        // A door prints only while the parent of its visual is active. It reads closed while its
        // door object is active.
        foreach (BridgeDoor d in UnityEngine.Object.FindObjectsOfType<BridgeDoor>().Where(d => d.myDoorVis.transform.parent.gameObject.activeSelf))
            sb.AppendLine("door " + At(d.myDoor.transform) + (d.myDoor.activeSelf ? " closed" : " open"));
        foreach (Elevator e in UnityEngine.Object.FindObjectsOfType<Elevator>()) sb.AppendLine("elevator " + At(e));
        foreach (EmergencyExit e in UnityEngine.Object.FindObjectsOfType<EmergencyExit>()) sb.AppendLine("emergency exit " + At(e));
        foreach (VendingMachine v in UnityEngine.Object.FindObjectsOfType<VendingMachine>()) sb.AppendLine("vending machine " + At(v));
    }

    static void Walk(Transform t, StringBuilder sb) {
        // An inactive object, or a graphic with zero alpha, ends the walk for its whole subtree.
        if (!t.gameObject.activeSelf) return;
        Graphic graphic = t.GetComponent<Graphic>();
        if (graphic != null && graphic.color.a == 0f) return;
        Text text = t.GetComponent<Text>();
        // Newlines in texts print as " / ", so each text stays on one output line.
        if (text != null && text.enabled && text.text.Length > 0) sb.AppendLine(t.name + ": " + text.text.Replace("\n", " / "));
        Image image = t.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null) sb.AppendLine(t.name + " [" + image.sprite.name + "]" + (image.color.a < 1f ? " faded" : string.Empty));
        // The width of the two progress bars is divided by 1.72, so a width of 86 prints 50%.
        if (image != null && Canvasmanager.instance && (image == Canvasmanager.instance.notenSchnittProgress || image == Canvasmanager.instance.nebenJobProgress))
            sb.AppendLine(t.name + ": bar " + (image.rectTransform.sizeDelta.x / 1.72f).ToString("0.#") + "%");
        HistoryBar bar = t.GetComponent<HistoryBar>();
        // A history bar prints its positive height as up when that is above zero, otherwise its
        // negative height as down. It prints nothing when both heights are zero.
        if (bar != null && bar.positiveBar.rectTransform.sizeDelta.y + bar.negativeBar.rectTransform.sizeDelta.y > 0f)
            sb.AppendLine(t.name + ": bar " + (bar.positiveBar.rectTransform.sizeDelta.y > 0f ? "up " + bar.positiveBar.rectTransform.sizeDelta.y.ToString("0.#") : "down " + bar.negativeBar.rectTransform.sizeDelta.y.ToString("0.#")) + "%");
        PlayerGraphicsManager hero = t.GetComponent<PlayerGraphicsManager>();
        if (hero != null && SaveGame.instance) sb.AppendLine("hero " + t.name + ": " + Looks(t));
        HeroJob worker = t.GetComponent<HeroJob>();
        if (worker != null && SaveGame.instance) sb.AppendLine("hero " + t.name + ": " + Looks(t) + ", job " + worker.checkJobType);
        Button button = t.GetComponent<Button>();
        string binding;
        // Buttons print their call string in parentheses, then "off" when they cannot be clicked,
        // then their label.
        if (button != null && Ui.Bindings.TryGetValue(button, out binding))
            sb.AppendLine("(" + binding + ")" + (button.enabled && button.interactable ? string.Empty : " off") + (Label(t) == null ? string.Empty : " " + Label(t)));
        // Label children are skipped because they were printed with their button, and so are a
        // history bar's picture children.
        foreach (Transform child in t.children()) if (child.name != "Label" && (bar == null || child.GetComponent<Image>() == null)) Walk(child, sb);
    }

    /// <summary>
    /// The hero's visible looks: which body and hair are shown, and the skin tone of its save: the
    /// chooser's heroes 0 and 1 stand for slots 0 and 1, the others for the current slot.
    /// </summary>
    static string Looks(Transform hero) {
        // The hero counts as male when ModelMale is active. Hair is the first active of the five
        // hair parts, and with none active it reports 0.
        bool male = hero.Find("ModelMale").gameObject.activeSelf;
        Transform model = hero.Find(male ? "ModelMale" : "ModelFemale");
        int hair = Enumerable.Range(0, 5).FirstOrDefault(i => model.Find("Hair" + (male ? "Male" : "Female") + i).gameObject.activeSelf);
        // The slot is the hero's index in Canvasmanager.menuHero. Indexes 0 and 1 read those save
        // slots, while 2, 3 and -1 (not a menu hero, or no Canvasmanager) read the current slot.
        int slot = Canvasmanager.instance ? Array.IndexOf(Canvasmanager.instance.menuHero, hero.gameObject) : -1;
        return (male ? "male" : "female") + ", hair " + hair + ", skin " + SaveGame.instance.GetSkinColor(slot == 0 || slot == 1 ? slot : SaveGame.instance.CurrentSaveSlot);
    }

    static string Label(Transform button) {
        Transform label = button.Find("Label");
        // Returns null when there is no active child named Label. A Label child must carry a Text
        // component.
        return label == null || !label.gameObject.activeSelf ? null : label.GetComponent<Text>().text;
    }

    /// <summary>
    /// Copies the direct children into an array before Walk visits them.
    /// </summary>
    static Transform[] children(this Transform t) { return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
}
