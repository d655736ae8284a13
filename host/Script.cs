// The player's input: runs a script of lines (scene, wait, key, touch, click, press, choose,
// activate, deactivate, call, platform, network, show) against the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a text script against the engine. Start resets the engine and registers the scenes; it must
/// come before Run, because Run loads scenes through those registrations. Run skips blank and
/// comment lines, splits each remaining line into words and hands them to Do. Do acts on named
/// objects and then advances one frame for input-like lines. Screen renders the loaded scene's
/// texts and, in GamePlay, the board as text for the show line.
/// </summary>
public static class Script
{
    // A fresh world: every stand-in reset, the scenes registered, the ad-server stand-in on.
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        WWW.handler = new Stubs.AdServer(ZALDATO.ZALDATOData.zaldatoURL);
    }

    public static void Run(IEnumerable<string> lines)
    {
        foreach (var raw in lines)
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Runs of spaces collapse, so extra spacing between words does not matter.
            var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // While no scene has loaded, any first line other than scene loads Loading first, so a
            // script may open with a wait or key line.
            if (Application.loadedLevelName == null && word[0] != "scene") Engine.LoadScene("Loading");
            Do(word);
        }
    }

    static void Do(string[] word)
    {
        // The target is null for a one-word line, so a bare "wait" fails when float.Parse is given
        // null.
        string target = word.Length > 1 ? word[1] : null;
        // Cases that return take no frame of their own. Cases that break fall through to
        // Engine.Frame, so one frame sees the input.
        switch (word[0])
        {
            case "scene": Engine.LoadScene(target); return;
            case "wait": Engine.Run(Number(target)); return;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(target)); break;
            case "touch":
                var touch = new Touch { position = ScreenPoint(target), phase = Enum.Parse<TouchPhase>(word[2]) };
                // A fourth word gives a hold time, divided by Engine.step and rounded. If step
                // were 0.02, a hold of 0.1 gives 5: four frames in this loop and the fifth after
                // the switch. With no fourth word, i starts at 1 and the loop does not run.
                for (int i = word.Length > 3 ? Mathf.RoundToInt(Number(word[3]) / Engine.step) : 1; i > 1; i--)
                {
                    Input.touches = new[] { touch };
                    Engine.Frame();
                }
                Input.touches = new[] { touch };
                break;
            case "click":
                var ray = Camera.main.ScreenPointToRay(ScreenPoint(target));
                var hit = Physics2D.Raycast(ray.origin, ray.direction);
                if (!hit) throw new ArgumentException("Nothing to click at " + target);
                // DontRequireReceiver means a collider whose object has no OnMouseDown or
                // OnMouseUp is hit without error.
                hit.collider.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                hit.collider.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                break;
            // The third word names the method to send to; an optional fourth word is passed to it
            // as a string argument.
            case "press": Find(target).SendMessage(word[2], word.Length > 3 ? word[3] : null); break;
            case "choose":
                var dropdown = Find(target).GetComponent<Dropdown>();
                dropdown.value = int.Parse(word[2]);
                dropdown.captionText.text = dropdown.options[dropdown.value];
                // The value and caption are set before the listener runs, so the action sees the
                // new choice.
                dropdown.onValueChanged?.Invoke(dropdown.value);
                break;
            case "activate": Find(target).SetActive(true); break;
            case "deactivate": Find(target).SetActive(false); break;
            case "call": Call(target, word.Skip(2).ToArray()); break;
            case "platform": Application.platform = Enum.Parse<RuntimePlatform>(target); return;
            case "network":
                // Only the word off takes the network down; any other word brings it back.
                WWW.offline = target == "off";
                Application.internetReachability = WWW.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return;
            case "show": Console.Write(Screen()); return;
            default: throw new ArgumentException("Unknown script line: " + string.Join(" ", word));
        }
        Engine.Frame();
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse the same on any system locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("No object named " + name);

    // The screen point over the middle of the object's collider.
    static Vector2 ScreenPoint(string name)
    {
        var go = Find(name);
        // The object must have a BoxCollider2D; the point aims at the collider's offset from the
        // object's position.
        return Camera.main.WorldToScreenPoint(go.transform.position + (Vector3)go.GetComponent<BoxCollider2D>().offset);
    }

    // A public static method of the game's code, with int, float, bool or string arguments.
    static void Call(string target, string[] args)
    {
        // The name is split at the last dot, so "ZALDATO.ZALDATOScripts.X" looks up the type
        // "ZALDATO.ZALDATOScripts" and the method "X".
        int dot = target.LastIndexOf('.');
        var type = typeof(GameController).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("No type " + target);
        // Takes the first static method with that name whose parameters beyond the given arguments
        // are all optional; First throws when none matches.
        var method = type.GetMethods().First(m => m.IsStatic && m.Name == target.Substring(dot + 1) && m.GetParameters().Length >= args.Length
            && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        // Each word is converted to its parameter's type. Parameters left out get Type.Missing,
        // which Invoke replaces with their default values.
        var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : Type.Missing).ToArray();
        try
        {
            var result = method.Invoke(null, values);
            if (method.ReturnType != typeof(void)) Console.WriteLine("=> " + result);
        }
        catch (System.Reflection.TargetInvocationException e) { Console.WriteLine("[exception] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
    }

    // The scene's name, each active object's UI texts, and in GamePlay the board (# settled, @ falling).
    public static string Screen()
    {
        var text = new StringBuilder("== " + Application.loadedLevelName + "\n");
        // Only enabled Text components on objects active in the hierarchy are listed, in the order
        // of Engine.All.
        foreach (var label in Engine.All.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled))
            text.Append(label.name + ": " + label.text + "\n");
        // Stops both for a null field and for a destroyed GridManager, which Unity's object bool
        // test reports as false.
        if (Managers.Grid == null || !Managers.Grid) return text.ToString();
        var falling = new HashSet<(int, int)>();
        if (Managers.Game.currentShape != null)
            foreach (Transform block in Managers.Game.currentShape.transform)
                if (block.GetComponent<SpriteRenderer>() != null)
                    falling.Add((Mathf.RoundToInt(block.position.x), Mathf.RoundToInt(block.position.y)));
        // Rows are printed from the top down, so the board reads upright: 25 lines of 10 cells
        // between bars, with a settled block winning over a falling one.
        for (int y = Managers.Grid.gameGridcol[0].row.Length - 1; y >= 0; y--)
            text.Append("|" + string.Concat(Enumerable.Range(0, Managers.Grid.gameGridcol.Length).Select(x =>
                Managers.Grid.gameGridcol[x].row[y] != null ? '#' : falling.Contains((x, y)) ? '@' : '.')) + "|\n");
        return text.ToString();
    }
}
