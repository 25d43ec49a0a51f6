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

    public static CloudData Saved(string data)
    {
        return JsonUtility.FromJson<CloudData>(File.ReadAllText(Path.Combine(data, "Save.json")));
    }

    public static void Save(string data, CloudData record)
    {
        File.WriteAllText(Path.Combine(data, "Save.json"), JsonUtility.ToJson(record));
    }

    public static string Prefs(string data)
    {
        return File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
    }
}
