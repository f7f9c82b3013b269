using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game as the start does, on a fresh save folder and fresh statics, and drives it
/// through the start's command reader. Everything it prints is kept in Log.
/// </summary>
public static class Play
{
    public static StringBuilder Log = new StringBuilder();
    public static string Folder;

    /// <summary>A first launch: new save folder, statics as at process start, scene "game" (or an example) loaded.</summary>
    public static StageMaker Launch(string lang = "en_US.UTF-8", Action<string> beforeLoad = null, string scene = "game")
    {
        Folder = Path.Combine(Path.GetTempPath(), "stairs-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Environment.SetEnvironmentVariable("LANG", lang);
        PlayerPrefs.Reload();
        foreach (var t in new[] { typeof(MainMenuVariables), typeof(UserInformation), typeof(surveyManager) })
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        UnityEngine.Random.InitState(1);
        Log.Clear();
        Engine.Output = line => Log.AppendLine(line);
        beforeLoad?.Invoke(Folder);
        Program.Load(scene);
        Engine.Settle();
        Xunit.Assert.DoesNotContain("exception:", Log.ToString());
        return scene == "game" ? Stage : null;
    }

    /// <summary>Runs the start's commands, one a line, and returns what they printed; no script may throw.</summary>
    public static string Run(string commands)
    {
        int from = Log.Length;
        Commands.Run(new StringReader(commands.Replace("; ", "\n")));
        var printed = Log.ToString(from, Log.Length - from);
        Xunit.Assert.DoesNotContain("exception:", printed);
        return printed;
    }

    public static StageMaker Stage => GameObject.Find("StageManager").GetComponent<StageMaker>();
    public static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();

    /// <summary>Answers the next n steps rightly, one key a frame.</summary>
    public static void Climb(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.PressKey(Stage.BoolSheet[0] ? KeyCode.LeftArrow : KeyCode.RightArrow);
            Engine.Step();
        }
    }
}
