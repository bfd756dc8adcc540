// The host example: does the Unity player's part for FightCorpse and no more. It makes the main
// object with GameMain on it (what the first scene holds), runs the engine stand-in's frame loop,
// prints the screen as text and takes a player's input as typed lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Main;

/// <summary>
/// Runs a console loop in which each command acts on the object tree, runs the engine loop and then
/// reprints the screen. Every answer except help therefore ends with a fresh screen dump.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again for any unknown command. PATH is matched by FindByPath,
    /// while NAME for touch goes to GameObject.Find.
    /// </summary>
    const string Help = "commands: show | click PATH | touch NAME | hold PATH SECONDS DX DY | type PATH TEXT | key KEYCODE | wait SECONDS | quit";

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // The i + 1 bound makes sure a value follows --data. If the flag repeats, the last value
        // wins, so --data a --data b leaves b.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") EngineLoop.DataFolder = args[i + 1];

        // The main object is made before the loop first runs, as the first scene would hold it.
        // Run gets the same seconds value that the wait command passes.
        new GameObject("Main").AddComponent<GameMain>();
        EngineLoop.Run(1f);
        Console.WriteLine(Help);
        PrintScreen();

        string line;
        // HasQuit is tested before each read, so a quit seen during the last Run ends the loop
        // without waiting for input. End of input, where ReadLine gives null, also ends it.
        while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines are skipped with no echo or screen print, so parts[0] always exists
            // below.
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            // The split gives at most three parts: the command, the path and the rest kept whole.
            // So "type Win/Name hello world" types "hello world", and "hold Win/Btn 0.5 10 -3"
            // leaves "0.5 10 -3" for parsing.
            string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "show":
                    break;
                case "click":
                    GameObject target = parts.Length > 1 ? FindByPath(parts[1]) : null;
                    // A missing path and a Click that reports false both print the message, and a
                    // second still runs either way.
                    if (target == null || !UICamera.Click(target)) Console.WriteLine("nothing to click at " + (parts.Length > 1 ? parts[1] : ""));
                    EngineLoop.Run(1f);
                    break;
                case "touch":
                    // touch looks the object up by bare name, turns its world position into a
                    // screen point with the main camera and taps there, so it needs Camera.main.
                    GameObject thing = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                    if (thing == null || Camera.main == null) Console.WriteLine("nothing to touch at " + (parts.Length > 1 ? parts[1] : ""));
                    else FingerGestures.Tap(Camera.main.WorldToScreenPoint(thing.transform.position));
                    EngineLoop.Run(1f);
                    break;
                case "hold":
                    GameObject pressed = parts.Length > 1 ? FindByPath(parts[1]) : null;
                    // Tokens that fail invariant-culture parsing become NaN and are dropped, so
                    // exactly three numbers must parse. "0.5 10 x" leaves two and prints the usage
                    // line. Unlike the other commands, hold calls no Run afterwards.
                    float[] hold = (parts.Length > 2 ? parts[2] : "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.NaN).Where(f => !float.IsNaN(f)).ToArray();
                    if (hold.Length != 3) Console.WriteLine("hold PATH SECONDS DX DY");
                    else if (!UICamera.Hold(pressed, hold[0], new Vector2(hold[1], hold[2]))) Console.WriteLine("nothing to hold at " + parts[1]);
                    break;
                case "type":
                    GameObject field = parts.Length > 1 ? FindByPath(parts[1]) : null;
                    // Searching the children lets PATH name a container of the input rather than
                    // the input itself.
                    UIInput input = field != null ? field.GetComponentInChildren<UIInput>() : null;
                    if (input == null) Console.WriteLine("no input at " + (parts.Length > 1 ? parts[1] : ""));
                    else input.value = parts.Length > 2 ? parts[2] : string.Empty;
                    EngineLoop.Run(0.1f);
                    break;
                case "key":
                    KeyCode key;
                    // Parsing ignores case, so "key escape" matches KeyCode.Escape. Enum.TryParse
                    // also accepts a numeric string.
                    if (parts.Length > 1 && Enum.TryParse(parts[1], true, out key)) EngineLoop.PressKey(key);
                    else Console.WriteLine("unknown key");
                    EngineLoop.Run(1f);
                    break;
                case "wait":
                    float seconds;
                    // Invariant culture keeps "0.5" readable whatever the machine locale. A bad
                    // number prints the usage line and runs nothing.
                    if (parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) EngineLoop.Run(seconds);
                    else Console.WriteLine("wait SECONDS");
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    // continue skips the screen print, so an unknown command is answered with help
                    // only.
                    Console.WriteLine(Help);
                    continue;
            }
            // Checked before printing so that nothing is dumped after quit.
            if (EngineLoop.HasQuit) break;
            PrintScreen();
        }
        Console.WriteLine("quit");
        return 0;
    }

    /// <summary>The active object whose path from the root ends with the given path.</summary>
    public static GameObject FindByPath(string path)
    {
        // Leading and trailing slashes are dropped, so "/Win/Btn/" and "Win/Btn" match alike.
        path = path.Trim('/');
        // Returns the first hit in depth-first order over active objects, so an earlier root or
        // earlier child wins; it returns null when nothing matches.
        foreach (GameObject go in AllActive())
        {
            string full = PathOf(go, null);
            // Matches the whole path or a suffix that starts at a segment, so "Btn" matches
            // "Win/Btn" but not "Win/OkBtn".
            if (full == path || full.EndsWith("/" + path)) return go;
        }
        return null;
    }

    static IEnumerable<GameObject> AllActive()
    {
        // ToList takes a copy of the roots, so the lazy walk does not enumerate the live
        // collection while callers act between items.
        foreach (GameObject root in EngineLoop.RootObjects.ToList())
            foreach (GameObject go in Walk(root))
                yield return go;
    }

    static IEnumerable<GameObject> Walk(GameObject go)
    {
        // An inactive object ends the walk for its whole subtree, because its children are only
        // reached through it. Order is the parent first, then its children by index.
        if (go == null || !go.activeSelf) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (GameObject child in Walk(go.transform.GetChild(i).gameObject))
                yield return child;
    }

    /// <summary>
    /// Joins names upward with "/" and stops before top, or at the root when top is null. Label
    /// under Btn under Win, with top Win, gives "Btn/Label".
    /// </summary>
    static string PathOf(GameObject go, GameObject top)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null && t.gameObject != top; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }

    static void PrintScreen()
    {
        Console.Write(Screen());
    }

    /// <summary>
    /// Each open window with its labels and the objects that take a click; and the other HUD objects on the windows'
    /// panel (a character's head texts, SmallTip lines), with their labels.
    /// </summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        // Shows the class name of the current scene, or "-" when there is no manager or scene yet.
        string scene = MainManager.Instance != null && MainManager.Instance.CurentSence != null ? MainManager.Instance.CurentSence.GetType().Name : "-";
        text.AppendLine("== screen (t=" + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "s, scene " + scene + ") ==");
        foreach (GameObject go in AllActive())
        {
            // A section starts at each object that has a BaseWindow or sits directly under the HUD
            // windows panel. Other objects are reached only inside a section.
            if (go.GetComponent<BaseWindow>() == null && (go.transform.parent == null || go.transform.parent.gameObject != BrateLix.HUD.HUDManager.windowsPanel)) continue;
            text.AppendLine("[" + go.name + "]");
            List<string> buttons = new List<string>();
            foreach (GameObject child in Walk(go))
            {
                // Only the nested window's own line is skipped. Its descendants still print here,
                // and the outer loop also gives it its own section.
                if (child != go && child.GetComponent<BaseWindow>() != null) continue;
                // Paths are relative to the section: Label under Btn under window Win prints as
                // "Win/Btn/Label", which FindByPath accepts.
                string rel = child == go ? go.name : go.name + "/" + PathOf(child, go);
                UILabel label = child.GetComponent<UILabel>();
                // Colour tags of six hex digits and [-] are removed, and line breaks become " / ",
                // so "[ff0000]HP[-]\n10" prints as "HP / 10".
                if (label != null && !string.IsNullOrEmpty(label.text)) text.AppendLine("  " + rel + ": " + System.Text.RegularExpressions.Regex.Replace(label.text, @"\[[0-9a-fA-F]{6}\]|\[-\]", "").Replace("\r", "").Replace("\n", " / "));
                UISprite sprite = child.GetComponent<UISprite>();
                if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) text.AppendLine("  " + rel + " (sprite): " + sprite.spriteName);
                UITexture texture = child.GetComponent<UITexture>();
                if (texture != null && texture.mainTexture != null) text.AppendLine("  " + rel + " (texture): " + texture.mainTexture.name);
                UIInput input = child.GetComponent<UIInput>();
                if (input != null) text.AppendLine("  " + rel + " (input): " + input.value);
                // Objects with a UIEventListener or UIButton are gathered as the click targets
                // listed at the end of the section.
                if (child.GetComponent<UIEventListener>() != null || child.GetComponent<UIButton>() != null) buttons.Add(rel);
            }
            if (buttons.Count > 0) text.AppendLine("  buttons: " + string.Join("  ", buttons));
        }
        return text.ToString();
    }
}
