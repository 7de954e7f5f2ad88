// The start: plays the engine's part. It registers the scenes and assets, loads Splash, runs
// frames and reads commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game from a text command stream: Start registers scenes and assets, loads Splash and
/// steps one frame, and Main then passes each line of standard input to Execute. Commands advance
/// frames, feed touch, mouse and key input to Input, send a button's message to a named object, or
/// print the active hierarchy through Show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Reading stops at end of input, where ReadLine returns null, or when Execute returns
        // false for quit.
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
    }

    public static void Start()
    {
        Scenes.Register();
        // Both registrations come before Splash is loaded, so that scene's builder can already
        // find the prefab paths.
        Prefabs.Register();
        Engine.LoadScene("Splash");
        Engine.Step();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
        // "step   3" gives ["step", "3"].
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "step":
                // "step" alone runs one frame, "step 5" runs five, and a count of 0 or less runs
                // none.
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--) Engine.Step();
                break;
            case "wait":
                // Seconds become frames at 30 per second, rounded up: "wait 0.5" runs 15 steps and
                // "wait 0.01" runs 1.
                for (int i = (int)Math.Ceiling(Number(words[1]) * 30); i > 0; i--) Engine.Step();
                break;
            case "tap":
                GameObject target = GameObject.Find(words[1]);
                // The button is looked up by the full message, so "tap Menu LoadLevel 3" looks for
                // the button noted with "LoadLevel 3"; if none is noted, the message is still
                // sent.
                Behaviour button = Build.OnScreenButton(string.Join(" ", words.Skip(2)));
                if (target == null) Console.WriteLine("no active object " + words[1]);
                else if (button != null && !button.enabled) Console.WriteLine("button " + button.transform.parent.name + "/" + button.name + " is disabled");
                else
                {
                    // A check box shows its new state, then sends the message, as the kit's does.
                    if (button is tk2dUICheckBoxControl) ((tk2dUICheckBoxControl)button).StateChange(words[2].EndsWith("On"));
                    // Only the first word after the message is passed as its argument, as a
                    // string, or null when there is none.
                    target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                }
                break;
            case "touch":
                Input.SetTouch(int.Parse(words[1]), Number(words[2]), Number(words[3]));
                break;
            case "lift":
                Input.Lift(int.Parse(words[1]));
                break;
            case "click":
                Input.Click(Number(words[1]), Number(words[2]));
                break;
            case "key":
                // The key is given by its KeyCode name, such as "key Space".
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "unkey":
                Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "show":
                // The name is joined back from the remaining words, so it may hold spaces; with no
                // name, every active root is printed.
                string name = string.Join(" ", words.Skip(1));
                GameObject root = name.Length > 0 ? GameObject.Find(name) : null;
                if (name.Length > 0 && root == null) Console.WriteLine("no active object " + name);
                else foreach (GameObject go in root != null ? new[] { root } : Engine.Roots().Where(r => r.activeSelf).ToArray()) Show(go, "");
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>An active object and its active children: texts, positions, disabled parts, colours.</summary>
    static void Show(GameObject go, string indent)
    {
        Vector3 p = go.transform.position;
        // The "0.##" format drops trailing zeros, so a position of (1.5, 0) prints as "(1.5, 0)".
        string text = indent + go.name + string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null) text += " \"" + mesh.text.Replace("\n", " ") + "\"";
        foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => !b.enabled)) text += " [" + b.GetType().Name + " disabled]";
        tk2dUICheckBoxControl box = go.GetComponent<tk2dUICheckBoxControl>();
        if (box != null && box.IsOn) text += " [on]";
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        // The colour is printed only when it differs from opaque white.
        if (sprite != null && (sprite.color.r != 1 || sprite.color.g != 1 || sprite.color.b != 1 || sprite.color.a != 1)) text += " " + sprite.color;
        Console.WriteLine(text);
        // Only children that are active themselves are walked, and each level adds two spaces of
        // indent.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, indent + "  ");
    }
}
