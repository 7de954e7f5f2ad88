// Runs the game through the host's commands from a fresh start: a new GAME_DATA folder, a new
// engine world and new game singletons, with everything printed kept for the test to read.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>A new session; without start, files can be put into DataPath before Begin.</summary>
    public Session(bool start = true)
    {
        Environment.SetEnvironmentVariable("GAME_DATA", DataPath);
        Console.SetOut(output);
        if (start) Begin();
    }

    public void Begin()
    {
        Engine.Reset();
        ResetStatic(typeof(GameFacade), "_globalValues", null);
        ResetStatic(typeof(AchievmentController), "_instance", Activator.CreateInstance(typeof(AchievmentController), true));
        ResetStatic(typeof(torvazo.controllers.SpecialMission.WarZoneSpecialMission), "_instance", null);
        ResetStatic(typeof(SoundController), "_instance", null);
        Program.Start();
    }

    static void ResetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) Program.Execute(command);
        return output.ToString().Substring(from);
    }

    public string Output { get { return output.ToString(); } }

    public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
    public static bool Active(string name) { return GameObject.Find(name) != null; }

    /// <summary>Opens the menu (unlocked unless told), then starts the level and plays until the level is running.</summary>
    public void StartLevel(string location, int level, bool unlock = true)
    {
        GameFacade.globalValues.unlockVersion = unlock;
        Run("wait 3.2", "tap Menu InitLocationBtn", "tap Menu InitLevelType " + location, "tap Menu LoadLevel " + level, "wait 3.2", "step");
    }

    /// <summary>The screen point of a world point, through the main camera.</summary>
    public static string Screen(Vector3 world)
    {
        Camera camera = Camera.main;
        float size = camera.orthographicSize, aspect = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
        float x = ((world.x - camera.transform.position.x) / (2 * size * aspect) + 0.5f) * UnityEngine.Screen.width;
        float y = ((world.y - camera.transform.position.y) / (2 * size) + 0.5f) * UnityEngine.Screen.height;
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} {1:0}", x, y);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("GAME_DATA", null);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
