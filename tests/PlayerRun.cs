using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the player (the start) on a script, as a player does, and returns what it printed.</summary>
public class PlayerRun
{
    /// <summary>A fresh data folder: a new install.</summary>
    public string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public Dictionary<string, string> env = new Dictionary<string, string>();

    public string run(params string[] script)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, script);
        ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + file + "\"");
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;
        psi.Environment["GAME_DATA_DIR"] = dataDir;
        foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
        using (Process p = Process.Start(psi))
        {
            var err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            File.Delete(file);
            return output + err.Result;
        }
    }
}
