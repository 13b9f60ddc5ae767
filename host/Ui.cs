using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out UI objects the way the editor would: named nodes, labels, pictures and buttons whose
/// OnClick calls a public method, and fills a script's empty UI fields with objects named after
/// them.
/// </summary>
public static class Ui {
    /// <summary>What each button's OnClick does, as "Type.Method arg", for `show`.</summary>
    public static readonly Dictionary<Button, string> Bindings = new Dictionary<Button, string>();

    public static GameObject Node(string name, Transform parent, bool active = true) {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static Text Label(string name, Transform parent, string locID = null, string text = "") {
        Text t = Node(name, parent).AddComponent<Text>();
        t.text = text;
        if (locID != null) t.gameObject.AddComponent<LocalizeThis>().myID = locID;
        return t;
    }

    public static Image Picture(string name, Transform parent, string sprite = null) {
        Image image = Node(name, parent).AddComponent<Image>();
        if (sprite != null) image.sprite = new Sprite(sprite);
        return image;
    }

    /// <summary>A button with a localized label whose OnClick calls target.method(arg).</summary>
    public static Button Press(string name, Transform parent, string locID, Component target, string method, object arg = null) {
        GameObject go = Node(name, parent);
        Button b = go.AddComponent<Button>();
        b.targetGraphic = go.AddComponent<Image>();
        if (locID != null) Label("Label", go.transform, locID);
        if (target != null) Bind(b, target, method, arg);
        return b;
    }

    public static void Bind(Button b, Component target, string method, object arg = null) {
        b.onClick.AddListener(() => Call(target, method, arg));
        string call = target.GetType().Name + "." + method + (arg == null ? string.Empty : " " + arg);
        Bindings[b] = Bindings.ContainsKey(b) ? Bindings[b] + "; " + call : call;
    }

    public static void Call(Component target, string method, object arg) {
        MethodInfo m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        try { m.Invoke(target, arg == null ? new object[0] : new[] { arg }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    /// <summary>
    /// Gives every empty UI field of the script (Text, Image, Button, Toggle, Slider, ScrollRect,
    /// GameObject, RectTransform, Transform, Sprite, and arrays of them) an object named after the
    /// field, under the parent named for it in `parents` (else `parent`); arrays get `lengths[field]`
    /// elements.
    /// </summary>
    public static void Fill(Component script, Transform parent, Dictionary<string, Transform> parents = null, Dictionary<string, int> lengths = null) {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            if (f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
            object value = f.GetValue(script);
            Transform at = parents != null && parents.ContainsKey(f.Name) ? parents[f.Name] : parent;
            if (f.FieldType.IsArray) {
                Type element = f.FieldType.GetElementType();
                if (value != null && ((Array)value).Length > 0 || !Makes(element)) continue;
                int n = lengths != null && lengths.ContainsKey(f.Name) ? lengths[f.Name] : 0;
                Array array = Array.CreateInstance(element, n);
                for (int i = 0; i < n; i++) array.SetValue(Make(element, f.Name + i, at), i);
                f.SetValue(script, array);
            } else if (value == null && Makes(f.FieldType)) {
                f.SetValue(script, Make(f.FieldType, f.Name, at));
            }
        }
    }

    static readonly Type[] made = { typeof(Text), typeof(Image), typeof(Button), typeof(Toggle), typeof(Slider), typeof(ScrollRect), typeof(GameObject), typeof(RectTransform), typeof(Transform), typeof(Sprite), typeof(ParticleSystem) };
    static bool Makes(Type t) { return made.Contains(t); }

    static object Make(Type t, string name, Transform parent) {
        if (t == typeof(Sprite)) return new Sprite(name);
        if (t == typeof(Text)) return Label(name, parent);
        if (t == typeof(Image)) return Picture(name, parent);
        if (t == typeof(Button)) return Press(name, parent, null, null, null);
        GameObject go = Node(name, parent);
        if (t == typeof(GameObject)) return go;
        if (t == typeof(RectTransform) || t == typeof(Transform)) return go.transform;
        return go.AddComponent(t);
    }
}
