using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Runs the player (the start) on a script, as a player does, and returns what it printed. Also the
/// helpers the tests share: scripts, saves written and read in-process, and reading screen listings.
/// </summary>
public class PlayerRun
{
	/// <summary>A fresh data folder: a new install.</summary>
	public string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public Dictionary<string, string> env = new Dictionary<string, string>();

	public PlayerRun() { }

	/// <summary>A new install whose save is a fresh game as setup leaves it.</summary>
	public PlayerRun(Action<GameData> setup) { WithSave(dataDir, false, setup); }

	/// <summary>Starts the player on the script file (its standard output read; its errors too, if asked).</summary>
	Process start(string file, bool errors)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" \"" + file + "\"");
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = errors;
		psi.Environment["GAME_DATA_DIR"] = dataDir;
		foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
		return Process.Start(psi);
	}

	public string run(params string[] script)
	{
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, script);
		using (Process p = start(file, true))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			File.Delete(file);
			return output + err.Result;
		}
	}

	/// <summary>Plays the script, then the phone's system ends the player (killed: no quit, so nothing saves on the way out); returns what it printed until then.</summary>
	public static string RunThenKill(PlayerRun run, params string[] script)
	{
		string file = Path.GetTempFileName();
		File.WriteAllLines(file, script.Concat(new[] { "wait 60" }));
		StringBuilder output = new StringBuilder();
		using (Process p = run.start(file, false)) {
			string line;
			while ((line = p.StandardOutput.ReadLine()) != null && line != "> wait 60") {
				output.AppendLine(line);
			}
			if (!p.HasExited) {
				p.Kill(true);
			}
			p.WaitForExit();
		}
		File.Delete(file);
		return output.ToString();
	}

	/// <summary>The start of a new install's script: the title's new info closed.</summary>
	public static readonly string[] CLOSE_INFO = { "wait 1", "click ・Close:有効", "wait 0.5" };

	/// <summary>From a new install's title to the farm (tap to start, then wait that many seconds), then the rest.</summary>
	public static string[] ToFarm(string wait, params string[] then)
	{
		return CLOSE_INFO.Concat(new[] { "click ・タッチ", "wait " + wait }).Concat(then).ToArray();
	}

	/// <summary>A new game (the namekos need the scene's camera to exist).</summary>
	public static GameData NewGame()
	{
		if (null == GameObject.Find("Main Camera")) {
			new GameObject("Main Camera");
		}
		typeof(GameData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return GameData.getInstance();
	}

	/// <summary>Runs f on the GameData of the given data folder: a fresh game (load: the saved one), saved after.</summary>
	public static GameData WithSave(string dataDir, bool load, Action<GameData> f)
	{
		string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		try {
			GameData g = NewGame();
			if (load) {
				// the player (another process) wrote the file: make the preferences read it again
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.GetTempPath());
				PlayerPrefs.HasKey(string.Empty);
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
				new DataSave().load();
			}
			if (f != null) {
				f(g);
				new DataSave().save();
			}
			return g;
		} finally {
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		}
	}

	/// <summary>The game the install's save holds.</summary>
	public static GameData Saved(PlayerRun run) { return WithSave(run.dataDir, true, null); }

	/// <summary>The screen listings in the output: each with what the player printed after it, or (alone) up to its end.</summary>
	public static string[] Screens(string output, bool alone = false)
	{
		return output.Split("--- screen:").Skip(1).Select(s => alone ? s.Substring(0, s.IndexOf("--- end ---")) : s).ToArray();
	}

	/// <summary>The dialog's text on a screen (null: none).</summary>
	public static string Text(string screen)
	{
		Match m = Regex.Match(screen, "^text canvasText: \"(.*)\"$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>
	/// The number drawn by digit quads: the lines that match quads (the quad's x its first group, its
	/// uv's u the second) between x from and to, read left to right, a digit being (u - u0) / width.
	/// </summary>
	public static string Digits(string screen, string quads, double u0, double width, int from = int.MinValue, int to = int.MaxValue)
	{
		return string.Concat(Regex.Matches(screen, quads, RegexOptions.Multiline)
			.Select(m => new { x = int.Parse(m.Groups[1].Value), d = (int)Math.Round((double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - u0) / width) })
			.Where(q => from <= q.x && q.x <= to).OrderBy(q => q.x).Select(q => q.d));
	}
}
