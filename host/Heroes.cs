using System.Reflection;
using UnityEngine;

/// <summary>
/// The hero's model as the scripts expect it: a male and a female body with an animator, suit,
/// head, cape and five hair styles each (the hero's models also carry PlayerEventManager and the
/// attack clip), and weapon models tagged by type with one child per
/// level tagged "W" plus the level. Art is absent; the parts only carry their renderers.
/// </summary>
public static class Heroes {
    static readonly string[] weaponTypes = { "WTG", "WTT", "WTS", "WTH" };

    /// <summary>A hero with PrototypePlayer and PlayerGraphicsManager, as on the menus and in a mission.</summary>
    public static PrototypePlayer Player(string name, Transform parent, bool menu) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        PrototypePlayer player = go.AddComponent<PrototypePlayer>();
        PlayerGraphicsManager graphics = go.AddComponent<PlayerGraphicsManager>();
        player.menuActive = menu;
        player.PGM = graphics;
        player.preBufferTimes = new float[] { 0.3f, 0.3f, 0.3f, 0.3f };
        graphics.thePlayerScript = player;
        player.thisSeeker = go.AddComponent<Seeker>();
        player.myAstarMovement = go.AddComponent<AIPath>();
        Body(go, player, graphics);
        player.theAnimation = player.playerAnimatorMale;
        foreach (Animator animator in new[] { player.playerAnimatorMale, player.playerAnimatorFemale }) {
            animator.gameObject.AddComponent<PlayerEventManager>().pp = player;
            Fighting.HeroClips(animator);
        }
        foreach (string type in weaponTypes) {
            GameObject weapon = new GameObject(type);
            weapon.tag = type;
            weapon.transform.SetParent(go.transform, false);
            for (int level = 0; level <= 10; level++) {
                GameObject model = new GameObject(type + level.ToString("00"));
                model.tag = "W" + level.ToString("00");
                model.transform.SetParent(weapon.transform, false);
                model.AddComponent<MeshRenderer>().enabled = false;
            }
        }
        return player;
    }

    /// <summary>The planner's working hero: HeroJob on the same body.</summary>
    public static HeroJob Worker(string name, Transform parent) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(false);
        HeroJob job = go.AddComponent<HeroJob>();
        Body(go, job);
        return job;
    }

    static void Body(GameObject go, params Component[] scripts) {
        foreach (string gender in new[] { "Male", "Female" }) {
            GameObject model = new GameObject("Model" + gender);
            model.transform.SetParent(go.transform, false);
            Animator animator = model.AddComponent<Animator>();
            GameObject suit = Part("Suit" + gender, model.transform);
            suit.AddComponent<SkinnedMeshRenderer>();
            GameObject head = Part("Head" + gender, model.transform);
            head.AddComponent<MeshRenderer>();
            GameObject cape = Part("Cape" + gender, model.transform);
            cape.AddComponent<SkinnedMeshRenderer>().enabled = false;
            GameObject[] hairs = new GameObject[5];
            for (int i = 0; i < hairs.Length; i++) {
                hairs[i] = Part("Hair" + gender + i, model.transform);
                hairs[i].SetActive(false);
            }
            foreach (Component script in scripts) {
                Set(script, "playerModel" + gender, model);
                Set(script, "playerAnimator" + gender, animator);
                Set(script, "suitModel" + gender, suit);
                Set(script, "headModel" + gender, head);
                Set(script, "capeModel" + gender, cape);
                Set(script, "hairModels" + gender, hairs);
            }
        }
    }

    static GameObject Part(string name, Transform parent) {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static void Set(Component script, string field, object value) {
        FieldInfo f = script.GetType().GetField(field);
        if (f != null) f.SetValue(script, value);
    }
}
