// The host: it does what Unity does when it loads a scene and a player touches the screen. It builds
// the scenes' objects (Scenes.cs), runs the frame loop on game time and reads one command a line:
//   call [Object:]Component.method [args]   a button's OnClick or an animation event
//   trace G I N                             a finger over the letter tiles, then lifted
//   wait S                                  S seconds of frames
//   show                                    the screens and every visible label
//   quit
// After each command it prints what changed on screen. Debug output goes to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    const float FrameTime = 1f / 30f;
    static bool quitting;
    static List<string> lastScreen = new List<string>();

    public static int Main(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "game-data");
        bool online = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--online") online = true;
            else if (args[i] == "--close-videos-early") AppLovin.UserClosesEarly = true;
            else if (args[i] == "--seed") UnityEngine.Random.Source = new System.Random(int.Parse(args[++i]));
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = Path.GetFullPath(data);
        // No outside network: online, the web is the loopback stand-in; offline, a closed port.
        WebStandIn web = online ? new WebStandIn() : null;
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + (web != null ? web.Port : 9));
        Engine.SceneBuilder = Scenes.Build;
        Engine.QuitHandler = () => { Console.WriteLine("application quit"); quitting = true; };
        Engine.UrlHandler = url => Console.WriteLine("opened " + url);

        Scenes.Build("Intro");
        RunFrames(1);
        lastScreen = Snapshot();
        string line;
        while (!quitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try
            {
                if (!Run(line)) break;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("error: " + inner.Message);
                Debug.LogError(inner);
            }
            PrintChanges();
        }
        Engine.Quit();
        web?.Dispose();
        return 0;
    }

    static bool Run(string line)
    {
        string[] words = Words(line);
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                RunFrames((int)Math.Ceiling(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / FrameTime));
                return true;
            case "show":
                lastScreen = Snapshot();
                foreach (string s in lastScreen) Console.WriteLine(s);
                return true;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                RunFrames(1);
                return true;
            case "trace":
                Trace(words.Skip(1).ToArray());
                return true;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return true;
        }
    }

    /// <summary>Splits a command into words; "double quotes" keep spaces inside one word.</summary>
    static string[] Words(string line)
    {
        var words = new List<string>();
        var parts = line.Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1) words.Add(parts[i]);
            else words.AddRange(parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        return words.ToArray();
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count && !quitting; i++) Engine.Frame(FrameTime);
    }

    /// <summary>The active components of a type, the newest last; "Object:Type" keeps those on or under that object.</summary>
    static List<Component> Find(string target)
    {
        string objectName = null, typeName = target;
        int colon = target.IndexOf(':');
        if (colon > 0) { objectName = target.Substring(0, colon); typeName = target.Substring(colon + 1); }
        var found = new List<Component>();
        foreach (GameObject root in Roots())
            foreach (Component c in root.GetComponentsInChildren<Component>())
                if (c.GetType().Name == typeName && (objectName == null || Above(c.transform, objectName)))
                    found.Add(c);
        return found;
    }

    static bool Above(Transform t, string name)
    {
        for (; t != null; t = t.parent) if (t.gameObject.name == name) return true;
        return false;
    }

    static IEnumerable<GameObject> Roots()
    {
        return Engine.Roots();
    }

    static void Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        string method = target.Substring(dot + 1);
        string type = target.Substring(0, dot);
        int index = -1;
        if (type.Contains('#'))
        {
            index = int.Parse(type.Substring(type.IndexOf('#') + 1));
            type = type.Substring(0, type.IndexOf('#'));
        }
        List<Component> found = Find(type);
        if (found.Count == 0) throw new Exception("no active " + type);
        // The newest instance, or with "#k" the k-th in hierarchy order.
        Component component = index >= 0 ? found[index] : found[found.Count - 1];
        MethodInfo m = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length == Math.Min(args.Length, 1) ? 0 : 1).First();
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            if (ps[i].ParameterType == typeof(string)) values[i] = i == ps.Length - 1 ? string.Join(" ", args.Skip(i)) : args[i];
            else if (i < args.Length) values[i] = Convert.ChangeType(args[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            else values[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
        }
        object result = m.Invoke(component, values);
        if (result is System.Collections.IEnumerator routine && component is MonoBehaviour mb) mb.StartCoroutine(routine);
    }

    /// <summary>A finger down on the first tile, over the others, then lifted.</summary>
    static void Trace(string[] letters)
    {
        var used = new List<WordManager>();
        Input.MouseHeld = true;
        WordManager previous = null;
        foreach (string letter in letters)
        {
            // A tile not yet in this trace, else the same tile again (tracing back over it).
            List<WordManager> tiles = Find("WordManager").Cast<WordManager>().Where(w => w.gameObject.name == letter).ToList();
            WordManager tile = tiles.FirstOrDefault(w => !used.Contains(w)) ?? tiles.FirstOrDefault();
            if (tile == null) throw new Exception("no tile " + letter);
            var data = new PointerEventData { position = tile.transform.position };
            if (previous == null) tile.OnPointerDown(data);
            else
            {
                previous.OnDrag(data);
                tile.OnPointerEnter(data);
            }
            used.Add(tile);
            previous = tile;
            RunFrames(1);
        }
        Input.MouseHeld = false;
        if (previous != null) previous.OnPointerUp(new PointerEventData());
        RunFrames(1);
    }

    /// <summary>The screens (active children of the main panel) and every visible label.</summary>
    static List<string> Snapshot()
    {
        var lines = new List<string>();
        GameObject main = GameManager.instance != null ? GameManager.instance.MainPanel : null;
        if (main == null) return lines;
        lines.Add("screens: " + string.Join(", ", main.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name)));
        AudioSource music = AudioManager.instance != null ? AudioManager.instance.GetComponent<AudioSource>() : null;
        if (music != null && music.clip != null) lines.Add("music: " + music.clip.name + (music.isPlaying ? " playing" : " stopped"));
        AudioSource tick = AudioManager.instance != null ? AudioManager.instance.timedWordaudioSource : null;
        if (tick != null && tick.clip != null) lines.Add("tick: " + tick.clip.name + (tick.isPlaying ? " playing" : " stopped") + " at volume " + tick.volume);
        // The friends' reward popups stand on their own panel, beside the main one.
        foreach (TMP_Text label in main.GetComponentsInChildren<TMP_Text>().Concat(GameManager.instance.RewardsPanel.GetComponentsInChildren<TMP_Text>()))
            if (label.enabled && !string.IsNullOrEmpty(label.text) && Shown(label.transform)) lines.Add(PathOf(label.transform, Above(label.transform, "MainPanel") ? main.transform : main.transform.parent) + ": " + label.text + Off(label.transform));
        foreach (UnityEngine.UI.Image bar in main.GetComponentsInChildren<UnityEngine.UI.Image>())
            if (bar.FillSet) lines.Add(PathOf(bar.transform, main.transform) + ": fill " + bar.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        foreach (UnityEngine.UI.Text label in main.GetComponentsInChildren<UnityEngine.UI.Text>())
            if (label.enabled && !string.IsNullOrEmpty(label.text) && Shown(label.transform)) lines.Add(PathOf(label.transform, main.transform) + ": " + label.text);
        GameObject board = GameObject.Find("GameBoard(Clone)");
        if (board != null)
        {
            GameControll game = board.GetComponent<GameControll>();
            // The word slots, a letter shown once its text is scaled up or a found or hint clip played on it.
            lines.Add("board: " + string.Join(" | ", game.wordBoard.transform.Cast<Transform>().Select(row => string.Join(" ",
                row.GetComponentsInChildren<WordContainer>().Select(w => "[" + string.Join(" ",
                    w.GetComponentsInChildren<WordScript>().Select(Slot)) + "]")))));
            if (game.connectingPanel != null)
                lines.Add("wheel: " + string.Join(" ", game.connectingPanel.transform.Cast<Transform>().Select(tile =>
                    tile.gameObject.name + "@" + Mathf.RoundToInt(tile.localPosition.x) + "," + Mathf.RoundToInt(tile.localPosition.y))));
        }
        return lines;
    }

    /// <summary>
    /// A letter slot: its letter once the game shows it (text scaled up, or a found or hint clip
    /// played on it), "_" while hidden, "." for an unused slot; then $ for a coin, ~ for the
    /// silkworm, ! for a timer on it.
    /// </summary>
    static string Slot(WordScript l)
    {
        string shown = l.isEmpty ? "." : Shown(l.letterText.transform) || l.GetComponent<Animator>().Played.Any(c => c == "WordsAnimation" || c == "Hint") ? l.letterText.text : "_";
        return shown + (l.coinWords && l.coinWords.activeSelf && l.coinWords.GetComponent<CoinClaim>().coinImage.activeSelf ? "$" : "")
            + (l.silkwormwords && l.silkwormwords.activeSelf && l.silkwormwords.GetComponent<SilkWormClaim>().SilkwormImage.activeSelf ? "~" : "")
            + (l.timer && l.timer.activeSelf ? "!" : "");
    }

    /// <summary>" (off)" for the label of a button that cannot be pressed.</summary>
    static string Off(Transform t)
    {
        UnityEngine.UI.Button button = t.GetComponent<UnityEngine.UI.Button>();
        return button != null && (!button.enabled || !button.interactable) ? " (off)" : "";
    }

    /// <summary>False when the label or a parent is scaled to nothing.</summary>
    static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent) if (t.localScale.x == 0 || t.localScale.y == 0) return false;
        return true;
    }

    static string PathOf(Transform t, Transform root)
    {
        var names = new List<string>();
        for (; t != null && t != root; t = t.parent) names.Insert(0, t.gameObject.name);
        return string.Join("/", names);
    }

    static int heard;

    static void PrintChanges()
    {
        for (; heard < AudioSource.History.Count; heard++) Console.WriteLine("sound: " + AudioSource.History[heard]);
        List<string> now = Snapshot();
        foreach (string s in lastScreen.Except(now)) Console.WriteLine("- " + s);
        foreach (string s in now.Except(lastScreen)) Console.WriteLine("+ " + s);
        lastScreen = now;
    }
}
