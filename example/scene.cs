// The engine's part (not game code): loads the placeholder scene with the game's managers and HUD,
// gives it the content a scene would hold, runs frames, and answers `tap` and `screen`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class scene
{
    // Fields that hold runtime state rather than scene content stay null, as in the saved scene.
    static readonly HashSet<Type> runtime_types = new HashSet<Type> { typeof(boat), typeof(pin), typeof(marina), typeof(fish), typeof(prop), typeof(waypoint), typeof(aquarium_fish) };

    // Parts of a boat point back at the boat they are built in.
    static readonly HashSet<string> back_references = new HashSet<string> { "cull_sensor.boat", "davit.parent_boat", "pickup_sensor.boat" };

    // Fields the game sets at runtime: the fitted davit's rig, and a pin's pop-up while the map shows it.
    static readonly HashSet<string> runtime_fields = new HashSet<string> { "boat_controls.davit_rig", "pin.pop_up" };

    static bool runtime_state(FieldInfo f)
    {
        if (back_references.Contains(f.DeclaringType.Name + "." + f.Name)) return false;
        if (runtime_fields.Contains(f.DeclaringType.Name + "." + f.Name)) return true;
        if (runtime_types.Contains(f.FieldType)) return true;
        if (f.FieldType == typeof(boat_point) && f.DeclaringType != typeof(sensor_dock)) return true;
        return typeof(ScriptableObject).IsAssignableFrom(f.FieldType) && f.FieldType.Namespace == null;
    }

    public static void load(string save_folder, int seed = 1)
    {
        EngineHost.reset();
        SceneBuilder.clear();
        Application.persistentDataPath = save_folder;
        UnityEngine.Random.InitState(seed);
        SceneBuilder.skip = runtime_state;
        EngineHost.begin_load();

        var gm = SceneBuilder.build<GameManager>();
        SceneBuilder.build<ui_hud>();
        SceneBuilder.build<DataManager>();
        SceneBuilder.build<SaveManager>();
        SceneBuilder.build<CareerManager>();
        SceneBuilder.build<FishingManager>();
        SceneBuilder.build<ZoneManager>();
        SceneBuilder.build<ObjectManager>();
        SceneBuilder.build<AudioManager>();
        SceneBuilder.build<exp_manager>();
        SceneBuilder.build<MobileServicesManager>();
        SceneBuilder.build<loading>();
        content.add(gm);

        EngineHost.end_load();
        settle();
    }

    /// Runs a second of frames, then on until no coroutine is left running but those started in the last half
    /// second and no clip has an event still to fire, or for ten seconds of game time at most.
    public static void settle()
    {
        for (int i = 0; i < 300; i++)
        {
            EngineHost.frame();
            if (i >= 30 && EngineHost.running_coroutines(15) == 0 && !EngineHost.animating()) break;
        }
    }

    /// Calls a public method on the scene's object of that type, as the button wired to it would.
    public static object tap(string type_name, string method, string argument = null)
    {
        var type = typeof(GameManager).Assembly.GetType(type_name) ?? throw new ArgumentException("no component type " + type_name);
        var all = UnityEngine.Object.FindObjectsOfType(type, true).Cast<Component>().ToList();
        var target = all.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? all.FirstOrDefault() ?? throw new ArgumentException("no " + type_name + " in the scene");
        var candidates = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == method).ToList();
        MethodInfo m = null;
        object[] args = null;
        // Of the overloads taking that many arguments, the first the argument converts to; a method that needs
        // several arguments takes them separated by spaces.
        var tries = argument == null ? new[] { new string[0] } : argument.Contains(' ') ? new[] { new[] { argument }, argument.Split(' ') } : new[] { new[] { argument } };
        foreach (var words in tries)
        {
            foreach (var x in candidates.Where(x => x.GetParameters().Length >= words.Length && x.GetParameters().Count(p => !p.IsOptional) <= words.Length))
            {
                try { args = x.GetParameters().Select((p, i) => i < words.Length ? convert(words[i], p.ParameterType) : p.DefaultValue).ToArray(); m = x; break; }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is IndexOutOfRangeException) { }
            }
            if (m != null) break;
        }
        if (m == null) throw new ArgumentException(type_name + " has no public method " + method + " taking " + (argument == null ? "no argument" : "the argument " + argument));
        object result;
        try { result = m.Invoke(target, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); result = null; }
        if (result is System.Collections.IEnumerator e2) ((MonoBehaviour)target).StartCoroutine(e2);
        settle();
        return result;
    }

    static object convert(string value, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, value);
        // A drag or press event: the pointer's screen position as "x,y".
        if (typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(t))
        {
            var xy = value.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(xy[0], xy[1]), pressPosition = new Vector2(xy[0], xy[1]) };
        }
        if (t == typeof(string)) return value;
        if (t == typeof(Color)) { var c = value.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Color(c[0], c[1], c[2], c.Length > 3 ? c[3] : 1f); }
        if (t == typeof(Vector2)) { var v = value.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); return new Vector2(v[0], v[1]); }
        // An object the button is wired to: the scene's object of that name (an active one first), or a data asset of that name.
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            return UnityEngine.Object.FindObjectsOfType(t, true).Where(o => o.name == value)
                    .OrderBy(o => !(o is Component c ? c.gameObject : o as GameObject)?.activeInHierarchy ?? false).FirstOrDefault()
                ?? System.IO.Directory.GetDirectories(Resources.root).Select(d => Resources.Load(System.IO.Path.GetFileName(d) + "/" + value, t)).FirstOrDefault(o => o != null)
                ?? throw new ArgumentException("no " + t.Name + " named " + value);
        return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// The menu shown, then the text of every active text element and the active buttons, in scene order.
    public static List<string> screen()
    {
        var lines = new List<string> { "menu: " + ui_hud.instance.menu_state };
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            var t = go.GetComponent<TMP_Text>();
            if (t != null) { if (t.enabled && !string.IsNullOrWhiteSpace(t.text)) lines.Add(go.name + ": " + t.text.Replace("\n", " / ")); }
            else if (go.name.StartsWith("button") || go.name.Contains("_button")) lines.Add("[" + go.name + "]");
        }
        return lines;
    }
}
