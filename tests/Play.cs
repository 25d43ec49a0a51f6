// Runs the built example as a player would: a process of its own on a data folder, fed commands.
using System;
using System.Diagnostics;
using System.IO;
using Google;
using UnityEngine;

public static class Play
{
    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the game on the folder, sends the commands (then quit) and returns what it printed.</summary>
    public static string Run(string data, string commands, params string[] options)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        foreach (string option in options) start.ArgumentList.Add(option);
        using (Process process = Process.Start(start))
        {
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120000)) process.Kill();
            return output;
        }
    }

    /// <summary>A data folder whose save puts the front level at the given cluster and level.</summary>
    public static string At(int cluster, int level, int chips = 100)
    {
        string data = NewData();
        Save(data, new CloudData { chips = chips, currentCluster = "Cluster " + cluster, currentLevel = level.ToString() });
        return data;
    }

    /// <summary>From the start to the board of a level: Play, the cluster, the level, the end of the loading clip.</summary>
    public static string ToLevel(int cluster, int level)
    {
        return "wait 10; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; "
            + "call PanelManager.addLevelsPanel \"Cluster " + cluster + "\"; wait 1; call \"Level " + level + ":Level.startaftrbtnanim\"; wait 2; "
            + "call GameBoard(Clone):PanelManager.removeLoaginAfterAnim; wait 2";
    }

    /// <summary>The word slots of a board line, each a list of its letter slots.</summary>
    public static System.Collections.Generic.List<string[]> Slots(string board)
    {
        var words = new System.Collections.Generic.List<string[]>();
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(board, @"\[([^\]]*)\]"))
            words.Add(m.Groups[1].Value.Split(' '));
        return words;
    }

    /// <summary>The index of the first word slot holding the mark.</summary>
    public static int WordWith(string board, string mark)
    {
        return Slots(board).FindIndex(w => System.Array.Exists(w, l => l.Contains(mark)));
    }

    /// <summary>"#k" of the first letter of a word slot: letters count across the board in order.</summary>
    public static int FirstLetter(string board, int word)
    {
        int index = 0;
        for (int i = 0; i < word; i++) index += Slots(board)[i].Length;
        return index;
    }

    /// <summary>What each show printed, in order.</summary>
    public static System.Collections.Generic.List<string> Shows(string output)
    {
        var shows = new System.Collections.Generic.List<string>();
        foreach (string line in output.Split('\n'))
        {
            if (line.StartsWith("screens:")) shows.Add("");
            if (shows.Count > 0 && !line.StartsWith("+ ") && !line.StartsWith("- ")) shows[shows.Count - 1] += line.TrimEnd('\r') + "\n";
        }
        return shows;
    }

    /// <summary>The last line that starts with the prefix.</summary>
    public static string Last(string output, string prefix)
    {
        string found = null;
        foreach (string line in output.Split('\n'))
            if (line.TrimStart('+', ' ').StartsWith(prefix)) found = line.TrimStart('+', ' ').TrimEnd('\r');
        return found;
    }

    public static CloudData Saved(string data)
    {
        return JsonUtility.FromJson<CloudData>(File.ReadAllText(Path.Combine(data, "Save.json")));
    }

    public static void Save(string data, CloudData record)
    {
        File.WriteAllText(Path.Combine(data, "Save.json"), JsonUtility.ToJson(record));
    }

    /// <summary>Marks every tutorial step as done, as a player past them has it.</summary>
    public static string NoTutorials(string data)
    {
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"false\":\"true\",\"TUT1_1\":\"true\",\"TUT1_2\":\"true\"}");
        return data;
    }

    public static string Prefs(string data)
    {
        return File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
    }
}
