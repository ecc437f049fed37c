// The start: does Unity's part. Builds the scenes, runs frames and passes on the player's typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    /// <summary>
    /// Invariant culture, used for every float parse and format here, so a decimal point is always
    /// read as "." whatever the machine's locale; "1.5" stays 1.5 even where the local decimal mark
    /// is a comma.
    /// </summary>
    static readonly CultureInfo C = CultureInfo.InvariantCulture;

    /// Clears the engine, registers the scenes and loads the game scene.
    public static void Start()
    {
        Engine.Reset();
        // The scene builders are passed as method groups and are not called here, so registering
        // builds no objects.
        Engine.RegisterScene("game", Scenes.Game);
        Engine.RegisterScene("menu", Scenes.Menu);
        Engine.LoadScene("game");
    }

    public static void Main()
    {
        Start();
        string line;
        // The loop ends at end of input (ReadLine returns null) or on a line that trims to "quit",
        // so "  quit " also stops it; every other line goes through Run.
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Any failing command (too few arguments, a bad number, a missing object or member) is
            // printed as one error line and the loop goes on. A null result prints nothing.
            try { var r = Run(line); if (r != null) System.Console.WriteLine(r); }
            catch (Exception e) { System.Console.WriteLine("error: " + e.Message); }
        }
        Application.Quit();
    }

    /// <summary>
    /// A token is either a double-quoted run, kept whole with its spaces and then stripped of its
    /// quotes, or a run without whitespace. So `get "My Obj" Text.text` gives get, My Obj,
    /// Text.text. An unclosed quote, as in `"abc`, matches the second pattern and is trimmed to
    /// abc.
    /// </summary>
    static string[] Split(string line) =>
        System.Text.RegularExpressions.Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();

    /// <summary>
    /// A null lookup becomes an exception naming the path, so no command goes on with a missing
    /// object.
    /// </summary>
    static GameObject Find(string path) => Engine.FindPath(path, true) ?? throw new Exception("no object " + path);

    /// Runs one command; returns what it shows, if anything.
    public static string Run(string line)
    {
        var a = Split(line);
        // A blank or all-whitespace line has no tokens and does nothing.
        if (a.Length == 0) return null;
        // Arguments are read by position without a count check. A missing one throws an index
        // error, which Main reports.
        switch (a[0])
        {
            case "frames": Engine.Frames(int.Parse(a[1])); return null;
            case "click": Click(Find(a[1]), a[2], a.Length > 3 ? a[3] : null); return null;
            case "tap": Tap(Find(a[1])); return null;
            // For example `move Player 1.5 0 -2` sets that world position. The three floats are
            // parsed with the invariant culture.
            case "move": Find(a[1]).transform.position = new Vector3(float.Parse(a[2], C), float.Parse(a[3], C), float.Parse(a[4], C)); return null;
            case "axis": CrossPlatformInputManager.SetAxis(a[1], float.Parse(a[2], C)); return null;
            // The key must match a KeyCode member name exactly, with the same case, for example
            // Space.
            case "key": Input.Press(Enum.Parse<KeyCode>(a[1])); return null;
            case "show": return Show();
            case "get": return Get(Find(a[1]), a[2]);
            default: throw new Exception("unknown command " + a[0]);
        }
    }

    /// <summary>
    /// Gathers every Text under each root that is enabled, active in the hierarchy, not at zero x
    /// scale and not empty. Each one becomes a line "path: text", with the text's own line breaks
    /// turned into " | ". Zero x scale counts as hidden, so a button shrunk to zero scale is left
    /// out.
    /// </summary>
    public static string Show() => string.Join("\n", Engine.Roots.ToList()
        .SelectMany(r => r.GetComponentsInChildren<Text>())
        .Where(t => t.enabled && t.gameObject.activeInHierarchy && t.transform.lossyScale.x != 0 && t.text != "")
        .Select(t => Engine.PathOf(t.gameObject) + ": " + t.text.Replace("\n", " | ")));

    /// <summary>
    /// The conditional has the lowest precedence, so ?? belongs to the component branch.
    /// "GameObject" selects the object itself; any other name is a component type name, and a
    /// missing component throws.
    /// </summary>
    static object Target(GameObject g, string type) =>
        type == "GameObject" ? g : (object)g.GetComponent(type) ?? throw new Exception("no " + type + " on " + g.name);

    static void Click(GameObject g, string call, string arg)
    {
        var parts = call.Split('.');
        var target = Target(g, parts[0]);
        // Takes the first public method with that name that has no parameters when there is no
        // argument, or exactly one parameter when there is. If none matches, First throws
        // InvalidOperationException.
        var m = target.GetType().GetMethods().First(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        var args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
        var r = m.Invoke(target, args);
        // A method that returns IEnumerator is run as a coroutine on the same component. The cast
        // requires the target to be a MonoBehaviour.
        if (r is IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
    }

    /// <summary>
    /// Strings pass through unchanged. Bool and int are parsed as written, float with the invariant
    /// culture, and enums by member name. Any other type is read as an object path through Find;
    /// the object itself is returned for GameObject, otherwise its component of that type, which
    /// can be null.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return bool.Parse(s);
        if (t == typeof(int)) return int.Parse(s);
        if (t == typeof(float)) return float.Parse(s, C);
        if (t.IsEnum) return Enum.Parse(t, s);
        var o = Find(s);
        return t == typeof(GameObject) ? o : o.GetComponent(t);
    }

    public static void Tap(GameObject g)
    {
        // Uses the same visibility test as Show, so tapping an inactive or zero-scaled object
        // silently does nothing.
        if (!g.activeInHierarchy || g.transform.lossyScale.x == 0) return;
        var data = new PointerEventData();
        var b = g.GetComponent<Button>();
        // Handlers run in a fixed order: the Button's onClick if it is interactable, then
        // EventTrigger PointerDown entries, then pointer-down handlers, then click handlers. All
        // of them receive one shared event data object.
        if (b != null && b.interactable) b.onClick.Invoke();
        // Matching trigger entries are copied to a list before any callback runs.
        foreach (var e in g.GetComponents<EventTrigger>().SelectMany(t => t.triggers).Where(e => e.eventID == EventTriggerType.PointerDown).ToList())
            e.callback.Invoke(data);
        foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
    }

    /// A field or property looked at in the inspector: "Component.field", deeper with ".", "name[N]" for an element.
    public static string Get(GameObject g, string path)
    {
        var parts = path.Split('.');
        object v = Target(g, parts[0]);
        foreach (var p in parts.Skip(1))
        {
            string n = p; int idx = -1;
            int b = p.IndexOf('[');
            // "name[N]" needs a name before the bracket (b > 0). The index is the text between '['
            // and the last character, so "toys[3]" gives n = "toys" and idx = 3.
            if (b > 0) { n = p.Substring(0, b); idx = int.Parse(p.Substring(b + 1, p.Length - b - 2)); }
            var t = v.GetType();
            // A field, public or not and instance or static, is tried first; a public property is
            // used only when no field has the name. A name that is neither throws, and Main
            // reports it.
            var f = t.GetField(n, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            v = f != null ? f.GetValue(v) : t.GetProperty(n).GetValue(v);
            // The element is read through IList, so arrays and List<T> both work.
            if (idx >= 0) v = ((IList)v)[idx];
        }
        return Format(v);
    }

    /// <summary>
    /// Arms are tried in order. String comes before IEnumerable because a string is also
    /// enumerable, and IDictionary before IEnumerable for the same reason. Floats keep at most two
    /// decimals: 0.333f gives "0.33" and 2f gives "2". Nested collections are formatted
    /// recursively.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        string s => s,
        float f => f.ToString("0.##", C),
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => v.ToString()
    };
}
