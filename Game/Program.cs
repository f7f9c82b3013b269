// The start: the Unity player's part and no more. It registers the scene "game", loads it, and
// plays it from typed commands, one a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        GameScene.Register();
        Engine.LoadScene("game");
        Commands.Run(Console.In);
        PlayerPrefs.Save();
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
            case "show": Engine.Print(GameScene.Describe()); break;
            default: throw new CommandError("unknown command " + w[0]);
        }
    }

    static GameObject Find(string path)
    {
        var g = GameObject.Find(path);
        if (g == null) throw new CommandError("no active object " + path);
        return g;
    }

    /// <summary>What a UI button's onClick does: a public method of a component, with one argument at most.</summary>
    static void Click(string[] w)
    {
        if (w.Length < 4 || w.Length > 5) throw new CommandError("click PATH COMPONENT METHOD [ARG]");
        var c = Find(w[1]).GetComponent(w[2]) ?? throw new CommandError(w[1] + " has no " + w[2]);
        var methods = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == w[3] && m.GetParameters().Length == w.Length - 4).ToList();
        foreach (var m in methods)
        {
            object[] args = new object[0];
            if (w.Length == 5 && !TryArg(w[4], m.GetParameters()[0].ParameterType, out args)) continue;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            return;
        }
        throw new CommandError(w[2] + " has no public " + w[3] + " taking " + (w.Length == 5 ? "'" + w[4] + "'" : "nothing"));
    }
    static bool TryArg(string s, Type t, out object[] args)
    {
        args = null;
        object v = null;
        if (t == typeof(int) && int.TryParse(s, out var i)) v = i;
        else if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) v = f;
        else if (t == typeof(string)) v = s;
        // An object to show may be hidden: below an active root it is found by its path.
        else if (t == typeof(GameObject)) v = GameObject.Find(s) ?? GameObject.Find(s.Split('/')[0])?.transform.Find(s.Substring(s.IndexOf('/') + 1))?.gameObject;
        if (v == null) return false;
        args = new[] { v };
        return true;
    }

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
