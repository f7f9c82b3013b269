// The start: the Unity player's part and no more. It registers the scene "game" (or the example
// scene named on the command line in its place), loads it, and plays it from typed commands, one
// a line (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        var scene = args.Length > 0 ? args[0] : "game";
        if (scene != "game" && !Examples.Scenes.ContainsKey(scene))
        {
            Console.Error.WriteLine($"no scene {scene}: the examples are {string.Join(", ", Examples.Scenes.Keys)}");
            return;
        }
        Load(scene);
        Commands.Run(Console.In);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers the scene "game" (index 0), or an example scene in its place, so that a reload
    /// the scripts ask for rebuilds it, and loads it.
    /// </summary>
    public static void Load(string scene)
    {
        Engine.RegisterScene("game", scene == "game" ? GameScene.Build : Examples.Scenes[scene]);
        Engine.LoadScene("game");
    }
}

/// <summary>Reads the start's commands and hands them to the engine and the scripts.</summary>
public static class Commands
{
    public static void Run(TextReader input)
    {
        string line;
        Engine.Settle();
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            if (line == "quit") return;
            try { Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (CommandError e) { Engine.Print("? " + e.Message); }
            if (Engine.Quitting) return;
            Engine.Settle();
        }
    }

    class CommandError : Exception { public CommandError(string m) : base(m) { } }

    static void Do(string[] w)
    {
        switch (w[0])
        {
            case "right": Engine.PressKey(KeyCode.RightArrow); Engine.Step(); break;
            case "left": Engine.PressKey(KeyCode.LeftArrow); Engine.Step(); break;
            case "wait":
                if (w.Length != 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0)
                    throw new CommandError("wait takes seconds: wait S");
                Engine.Run(s);
                break;
            case "click": Click(w); Engine.Step(); break;
            case "down": case "up": case "exit":
                if (w.Length != 2) throw new CommandError(w[0] + " takes a path");
                Engine.Pointer(Find(w[1]), w[0]); Engine.Step();
                break;
            case "drag": Drag(w); break;
            // Leaving, focus goes before the pause; coming back, focus returns first.
            case "pause": Engine.ApplicationEvent("OnApplicationFocus", false); Engine.ApplicationEvent("OnApplicationPause", true); Engine.Step(); break;
            case "resume": Engine.ApplicationEvent("OnApplicationFocus", true); Engine.ApplicationEvent("OnApplicationPause", false); Engine.Step(); break;
            case "show": Engine.Print(w.Length == 1 ? GameScene.Describe() : Show(Find(string.Join(" ", w.Skip(1))).transform)); break;
            default: throw new CommandError("unknown command " + w[0]);
        }
    }

    static GameObject Find(string path)
    {
        var g = GameObject.Find(path);
        if (g == null) throw new CommandError("no active object " + path);
        return g;
    }

    /// <summary>
    /// What a UI button's onClick does, or another script's call: a public method of a component,
    /// with its arguments. A method that returns a coroutine is started as one.
    /// </summary>
    static void Click(string[] w)
    {
        if (w.Length < 4) throw new CommandError("click PATH COMPONENT METHOD [ARG...]");
        var c = Find(w[1]).GetComponent(w[2]) ?? throw new CommandError(w[1] + " has no " + w[2]);
        var methods = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == w[3] && m.GetParameters().Length == w.Length - 4).ToList();
        foreach (var m in methods)
        {
            var args = m.GetParameters().Select((p, i) => Arg(w[4 + i], p.ParameterType)).ToArray();
            if (args.Contains(null)) continue;
            try { if (m.Invoke(c, args) is IEnumerator co && c is MonoBehaviour mb) mb.StartCoroutine(co); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            return;
        }
        throw new CommandError(w[2] + " has no public " + w[3] + " taking " + (w.Length > 4 ? "'" + string.Join(" ", w.Skip(4)) + "'" : "nothing"));
    }
    static object Arg(string s, Type t)
    {
        object v = null;
        if (t == typeof(int) && int.TryParse(s, out var i)) v = i;
        else if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) v = f;
        else if (t == typeof(string)) v = s;
        // An object to show may be hidden: below an active root it is found by its path.
        else if (t == typeof(GameObject)) v = GameObject.Find(s) ?? GameObject.Find(s.Split('/')[0])?.transform.Find(s.Substring(s.IndexOf('/') + 1))?.gameObject;
        return v;
    }

    /// <summary>
    /// What the screen shows of an object and its active children, one a line: the path, the world
    /// position, and text, image, mesh, particles, packed rects or map data where it has them.
    /// </summary>
    static string Show(Transform root)
    {
        var lines = root.GetComponentsInChildren<Transform>().Select(t =>
        {
            string path = t.name;
            for (var p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            var g = t.gameObject;
            var s = path + " " + V(t.position);
            if (g.GetComponent<Text>() is Text text) s += " text \"" + text.text.Replace("\n", "\\n") + "\"";
            if (g.GetComponent<TextMesh>() is TextMesh tm) s += " text \"" + tm.text.Replace("\n", "\\n") + "\"";
            if (g.GetComponent<Image>() is Image i) s += $" image {i.sprite?.name ?? "none"} fill {N(i.fillAmount)} alpha {N(i.color.a)}";
            if (g.GetComponent<MeshFilter>()?.sharedMesh is Mesh m)
                s += " mesh " + m.name + (m.colors.Length > 0 ? " colours " + string.Join(" ", m.colors.Select(c => $"({N(c.r)}, {N(c.g)}, {N(c.b)})")) : "");
            if (g.GetComponent<ParticleSystem>() is ParticleSystem ps) s += " particles " + N(ps.emission.rateOverTime.constant);
            if (g.GetComponent<TextureAtlas>()?.rects is Rect[] r)
                s += " rects " + string.Join(" ", r.Select(x => $"({N(x.x)}, {N(x.y)}, {N(x.width)}, {N(x.height)})"));
            if (g.GetComponent<MapData>() is MapData d && d.AnswerSheet?.Count > 0)
                s += $" answers {d.AnswerSheet.Count}: " + string.Join(" ", d.AnswerSheet);
            return s;
        });
        return string.Join("\n", lines);
    }
    static string N(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);
    static string V(Vector3 v) => $"({N(v.x)}, {N(v.y)}, {N(v.z)})";

    /// <summary>Pointer down, the ScrollRect's content moved by DX, pointer up.</summary>
    static void Drag(string[] w)
    {
        if (w.Length != 3 || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var dx))
            throw new CommandError("drag PATH DX");
        var g = Find(w[1]);
        var rect = g.GetComponent<ScrollRect>() ?? throw new CommandError(w[1] + " has no ScrollRect");
        Engine.Pointer(g, "down");
        Engine.Step();
        rect.content.anchoredPosition += new Vector2(dx, 0);
        Engine.Step();
        Engine.Pointer(g, "up");
        Engine.Step();
    }
}
