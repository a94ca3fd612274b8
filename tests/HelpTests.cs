/*
 * Each test starts the player as a separate process, feeds it a script of waits, clicks, keys and
 * "screen" dumps, and then checks its printed output, the install's prefs.txt and the requests the
 * server stub logged. Installs that point GAME_SERVER at one stub share a server, so a backup made
 * by one install can be restored by another. A port with nothing listening makes the servers
 * unreachable. Saves are edited by rewriting the prefs.txt slot lines and recomputing their header
 * sum and CRC through FileIo, so the game still loads them. Screens(output) splits the output at
 * each listing, so screen indexes follow the order of "screen" commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// The help screen (guides, menus, links, backup and restore through the server stand-in) and the
/// title's info page and user registration, played through the player.
/// </summary>
public class HelpTests
{
	// A new install: close the new info, start, decline the farm's guide, open the help tab.
	static readonly string[] FIRST_TO_HELP = { "wait 1", "click ・Close:有効", "wait 0.3", "click ・タッチ", "wait 1.2",
		"click ・いいえ:有効", "wait 0.8", "click ・ＯＫ:有効", "wait 0.8", "click ・解説:有効", "wait 1.2" };
	// A later run of the same install: no new info, no guide question.
	static readonly string[] AGAIN_TO_HELP = { "wait 1", "click ・タッチ", "wait 1.2", "click ・解説:有効", "wait 1.2" };
	static readonly string[] BACKUP = { "click ・TELVOTRO_Backup:有効", "wait 0.8" };
	/// <summary>
	/// Save, then OK and two Yes dialogs; the last click has no wait after it, so each caller
	/// appends its own wait before reading the result.
	/// </summary>
	static readonly string[] SAVE = { "click ・TELVOTRO_Save:有効", "wait 0.8", "click ・ＯＫ:有効", "wait 0.8",
		"click ・はい:有効", "wait 0.8", "click ・はい:有効" };
	static readonly string[] OK = { "click ・ＯＫ:有効", "wait 0.8" };
	/// <summary>
	/// The dialog text is printed with its newline as the two characters backslash and n. Groups 1
	/// to 3 are the id's digit triples and 4 to 6 the password's quads; callers join them with or
	/// without the dots and dashes as they need.
	/// </summary>
	static readonly Regex ID_PW = new Regex(@"ID: (\d{3})\.(\d{3})\.(\d{3})\\nPassword: (\w{4})-(\w{4})-(\w{4})");

	/// <summary>
	/// Flattens the parts in order, so the shared step arrays and inline steps can be combined into
	/// one script.
	/// </summary>
	static string[] Script(params IEnumerable<string>[] parts) { return parts.SelectMany(p => p).ToArray(); }

	/// <summary>Restore: confirm, type the six fields (id 9 digits, password 12 characters), send; a screen at each step.</summary>
	static string[] Restore(string id, string password)
	{
		List<string> s = new List<string> { "click ・TELVOTRO_Restore:有効", "wait 0.8", "screen", "click ・はい:有効", "wait 0.8", "screen" };
		// With i = 0..2 the id gives characters 0-2, 3-5 and 6-8 and the password 0-3, 4-7 and
		// 8-11, so id needs at least 9 characters and password 12, or Substring throws. The id is
		// passed without its dots.
		for (int i = 0; i < 3; i++) {
			s.Add("type InputField_ID" + (i + 1) + " " + id.Substring(i * 3, 3));
			s.Add("type InputField_PASS" + (i + 1) + " " + password.Substring(i * 4, 4));
		}
		// The third screen, the restore's result, is taken 4 seconds after sending.
		s.AddRange(new[] { "click ・はい:有効", "wait 4", "screen" });
		return s.ToArray();
	}

	/// <summary>
	/// A fresh data folder whose player talks to the given stub, so several installs in one test
	/// share its users and backups.
	/// </summary>
	static PlayerRun Install(Stubs.ServerStub server)
	{
		PlayerRun run = new PlayerRun();
		run.env["GAME_SERVER"] = "127.0.0.1:" + server.Port;
		return run;
	}

	/// <summary>A port nothing listens on: the servers are unreachable.</summary>
	static string DeadServer()
	{
		// Starting and then stopping a stub yields a port that was free a moment ago and now has
		// no listener.
		Stubs.ServerStub s = Stubs.ServerStub.Start();
		s.Stop();
		return "127.0.0.1:" + s.Port;
	}

	/// <summary>The words of the install's first save slot.</summary>
	static List<uint> SaveWords(PlayerRun run)
	{
		// Single throws unless exactly one line holds slot 1's words. Values follow a tab and an
		// "s" prefix, which the Substring skips.
		string line = File.ReadAllLines(Path.Combine(run.dataDir, "prefs.txt")).Single(l => l.StartsWith("SaveData1_d\t"));
		return line.Substring("SaveData1_d\ts".Length).Split(',').Select(uint.Parse).ToList();
	}

	/// <summary>Changes both save slots of an install, with their sum and CRC, as the game writes them.</summary>
	static void EditSave(PlayerRun run, Action<List<uint>> change)
	{
		string file = Path.Combine(run.dataDir, "prefs.txt");
		List<string> lines = File.ReadAllLines(file).ToList();
		// Both slots get the same edit, so whichever slot the game loads has the change.
		foreach (string slot in new[] { "SaveData1", "SaveData2" }) {
			int d = lines.FindIndex(l => l.StartsWith(slot + "_d\t")), h = lines.FindIndex(l => l.StartsWith(slot + "_h\t"));
			// slot.Length + 4 skips "_d" or "_h", the tab and the "s"; for "SaveData1" the words
			// start at index 13.
			List<uint> words = lines[d].Substring(slot.Length + 4).Split(',').Select(uint.Parse).ToList();
			change(words);
			// Only header fields 4 and 5, the sum and CRC of the edited words, are replaced; the
			// other header fields are kept.
			string[] header = lines[h].Substring(slot.Length + 4).Split(',');
			header[4] = FileIo.sumWithData(words).ToString();
			header[5] = FileIo.crc32(words).ToString();
			lines[d] = slot + "_d\ts" + string.Join(",", words);
			lines[h] = slot + "_h\ts" + string.Join(",", header);
		}
		File.WriteAllLines(file, lines);
	}

	/// <summary>Backs up the given bytes as a new user of the server, as the game's API does; returns id and password.</summary>
	static string[] Upload(Stubs.ServerStub server, byte[] save)
	{
		HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + server.Port) };
		// Posts, blocks on the result and returns the "entities" element of the JSON reply.
		Func<string, HttpContent, JsonElement> post = (path, content) =>
			JsonDocument.Parse(http.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result).RootElement.GetProperty("entities");
		// Registers a user, then asks for upload parameters with its token, posts the bytes as a
		// multipart form with the returned fields to the returned url, and completes the upload,
		// which returns the password.
		JsonElement user = post("/api/telvotro_user", new FormUrlEncodedContent(new Dictionary<string, string> { { "game_id", "702" } }));
		var token = new FormUrlEncodedContent(new Dictionary<string, string> { { "telvotro_token", user.GetProperty("telvotro_token").GetString() } });
		JsonElement upload = post("/api/data/upload_params", token);
		MultipartFormDataContent form = new MultipartFormDataContent();
		foreach (JsonProperty f in upload.GetProperty("fields").EnumerateObject()) form.Add(new StringContent(f.Value.GetString()), f.Name);
		form.Add(new ByteArrayContent(save), "file", "file.dat");
		Assert.True(http.PostAsync(upload.GetProperty("url").GetString(), form).Result.IsSuccessStatusCode);
		token = new FormUrlEncodedContent(new Dictionary<string, string> { { "telvotro_token", user.GetProperty("telvotro_token").GetString() } });
		return new[] { user.GetProperty("telvotro_user_id").GetInt32().ToString(), post("/api/data/upload_complete", token).GetProperty("password").GetString() };
	}

	[Fact]
	public void FirstRun_RegistersAUser_ALaterRunDoesNot()
	{
		PlayerRun run = new PlayerRun();
		// The first run registers a user; a second run of the same data folder must not.
		Assert.Contains("[server] POST /api/telvotro_user?game_id=702", run.run("wait 1.5"));
		Assert.Matches(@"Release_UserId\ts\d{9}", File.ReadAllText(Path.Combine(run.dataDir, "prefs.txt")));
		Assert.Contains("Release_TelvotroToken\ts", File.ReadAllText(Path.Combine(run.dataDir, "prefs.txt")));
		Assert.DoesNotContain("/api/telvotro_user", run.run("wait 1.5"));
	}

	[Fact]
	public void Info_NewPageOpensAtOnce_BackCloseInfoEscape_HiddenWithoutServer()
	{
		const string PAGE = "[webview] show https://info.example/hd_1/info_en.html";
		PlayerRun run = new PlayerRun();
		string output = run.run("wait 1", "click ・Back:有効", "wait 0.3", "click ・Close:有効", "wait 0.3", "screen",
			"click ・Info:有効", "wait 0.3", "key Escape", "wait 0.3");
		// The new info page opens by itself, Back shows it again instead of closing, Close closes
		// it, and the Info button opens it until Escape closes it: three shows of PAGE.
		Assert.Equal(new[] { "show", "show", "closed", "show", "closed" },
			Regex.Matches(output, @"^\[webview\] (show|closed)", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
		Assert.Equal(3, Regex.Matches(output, Regex.Escape(PAGE)).Count);
		Assert.Contains("・Info:有効", output);
		// the same key again: not opened at once
		Assert.DoesNotContain("[webview]", run.run("wait 1", "screen"));

		// With the server unreachable the title has no Info button, and tapping still reaches the
		// farm.
		PlayerRun offline = new PlayerRun();
		offline.env["GAME_SERVER"] = DeadServer();
		output = offline.run("wait 1", "screen", "click ・タッチ", "wait 1");
		Assert.DoesNotContain("・Info:有効", output);
		Assert.Contains("[scene] Scene_mode00", output);
	}

	[Fact]
	public void Guides_EachShowsItsPages_AndCloses()
	{
		string output = new PlayerRun().run(Script(FIRST_TO_HELP, new[] { "click ・あそびかた:有効", "wait 0.8",
			"click ・栽培の説明:有効", "wait 0.8", "screen", "click ・戻る/判定", "wait 0.8",
			"click ・じいの説明:有効", "wait 0.8", "screen", "key Escape", "wait 0.8",
			"click ・図鑑の説明:有効", "wait 0.8", "screen", "click ・戻る/判定", "wait 0.8", "screen" }));
		// Three guide pages and then the help menu after the last guide closes; the second guide
		// is closed with Escape instead of the back button.
		string[] screens = Screens(output);
		Assert.Equal(4, screens.Length);
		foreach (string s in screens.Take(3)) {
			Assert.Contains("tex=mode03/tutorial_en", s);
			Assert.Contains("・戻る/判定 x=0 y=-412", s);
		}
		Assert.Contains("・栽培の説明:選択 x=0", screens[0]);
		Assert.Contains("・じいの説明:選択 x=0", screens[1]);
		Assert.Contains("・図鑑の説明:選択 x=0", screens[2]);
		Assert.DoesNotContain("tutorial", screens[3]);
		Assert.Contains("・栽培の説明:有効 x=0", screens[3]);
		// the banner ad hides under each guide and comes back
		string help = output.Substring(output.LastIndexOf("[scene] Scene_mode03"));
		Assert.Equal(new[] { "hidden", "shown", "hidden", "shown", "hidden", "shown" },
			Regex.Matches(help, @"\[ad\] banner (\w+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void Menus_OpenAndReturn_EscapeGoesToTheFarm_TabsLeave()
	{
		string output = new PlayerRun().run(Script(FIRST_TO_HELP, new[] {
			"click ・あそびかた:有効", "wait 0.8", "screen", "click ・メニュー戻る:有効", "wait 1.2",
			"click ・TELVOTRO_Backup:有効", "wait 0.8", "screen", "click ・メニュー戻る:有効", "wait 1.2",
			"click ・リンク:有効", "wait 0.8", "screen", "click ・メニュー戻る:有効", "wait 1.2", "screen",
			"key Escape", "wait 1", "click ・解説:有効", "wait 1.2", "click ・お店:有効", "wait 1" }));
		string[] screens = Screens(output);
		string[][] menus = { new[] { "栽培の説明", "じいの説明", "図鑑の説明" }, new[] { "TELVOTRO_Save", "TELVOTRO_Restore" },
			new[] { "なめぱら", "Nameko_Twitter", "BW_Twitter", "BW_Facebook" }, new[] { "あそびかた", "TELVOTRO_Backup", "リンク" } };
		// Screens 0 to 2 are the submenus, each with a back button; screen 3 is the top menu,
		// without one.
		for (int i = 0; i < 4; i++) {
			foreach (string b in menus[i]) Assert.Contains("・" + b + ":有効 x=0 ", screens[i]);
			Assert.Equal(i < 3, screens[i].Contains("・メニュー戻る:有効"));
		}
		// While a submenu is open, the top menu's buttons sit off to the side at x=-640.
		Assert.Contains("・あそびかた:有効 x=-640 ", screens[0]);
		string scenes = string.Join(",", Regex.Matches(output, @"\[scene\] (\w+)").Select(m => m.Groups[1].Value));
		// Escape leaves help for the farm, the help tab returns, and the shop tab leaves for
		// Scene_mode01.
		Assert.EndsWith("Scene_mode03,Scene_mode00,Scene_mode03,Scene_mode01", scenes);
	}

	[Fact]
	public void Links_OpenTheirPages()
	{
		string output = new PlayerRun().run(Script(FIRST_TO_HELP, new[] { "click ・リンク:有効", "wait 0.8",
			"click ・なめぱら:有効", "wait 0.3", "click ・Nameko_Twitter:有効", "wait 0.3",
			"click ・BW_Twitter:有効", "wait 0.3", "click ・BW_Facebook:有効", "wait 0.3" }));
		// The four link pages, in the order they were clicked.
		Assert.Equal(new[] {
			"http://portal.example/?utm_source=namekoHD_a&utm_medium=app&utm_campaign=namekoHD_a",
			"https://twitter.com/example_game", "https://twitter.com/TalrotoGames", "https://www.facebook.com/talrotogames" },
			Regex.Matches(output, @"^\[open url\] (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void Backup_SendsTheSave_ShowsAndMailsIdAndPassword_OnceAnHour_NothingToRestoreAfter()
	{
		string output = new PlayerRun().run(Script(FIRST_TO_HELP, BACKUP, new[] { "screen" }, SAVE, new[] { "wait 0.5", "screen", "wait 4.5", "screen",
			"click ・メール:有効", "wait 0.5", "click ・とじる:有効", "wait 0.8", "key Escape", "wait 1", "click ・解説:有効", "wait 1.2" },
			BACKUP, new[] { "screen" }, SAVE, new[] { "wait 1", "screen" }, OK, new[] { "click ・TELVOTRO_Restore:有効", "wait 0.8", "screen" }));
		// Screens: 0 the empty backup menu, 1 sending, 2 the result, 3 the menu again later, 4 the
		// refused second backup, 5 restore with nothing to restore.
		string[] screens = Screens(output);
		Assert.Contains("text canvasText: \"\"", screens[0]);
		Assert.Matches("\"(Checking|Sending) your game...\"", screens[1]);
		Assert.Contains("・プログレス x=0 y=0", screens[1]);
		Match m = ID_PW.Match(screens[2]);
		Assert.True(m.Success, screens[2]);
		// Rebuilt with the dots and dashes the dialog and the mail show.
		string id = m.Groups[1].Value + "." + m.Groups[2].Value + "." + m.Groups[3].Value;
		string pw = m.Groups[4].Value + "-" + m.Groups[5].Value + "-" + m.Groups[6].Value;
		Assert.Contains("Backup complete!\\nID: " + id + "\\nPassword: " + pw, screens[2]);
		Assert.Contains("[server] POST /upload", output);
		Assert.Contains("[open url] mailto:?subject=My%20mushroom%20farm%20backup&body=Backup%20ID%3A%20" + id + "%0APassword%3A%20" + pw, output);
		// back in the help screen later: the current ID and password show, a second backup is refused
		Assert.Contains("text canvasText: \"Backup ID: " + id + "\\nPassword: " + pw + "\"", screens[3]);
		Assert.Contains("You backed up less than an hour ago.", screens[4]);
		// Only the first backup completes.
		Assert.Single(Regex.Matches(output, @"\[server\] POST /api/data/upload_complete"));
		Assert.Contains("There is nothing to restore.", screens[5]);
	}

	[Fact]
	public void Backup_WithTheServerDown_SaysSo()
	{
		PlayerRun run = new PlayerRun();
		run.env["GAME_SERVER"] = DeadServer();
		// Skip(3) drops the new-info steps, since without a server no info page opens; the leading
		// wait is put back.
		string output = run.run(Script(new[] { "wait 1" }, FIRST_TO_HELP.Skip(3), BACKUP, SAVE, new[] { "wait 3", "screen" }));
		Assert.Contains("Could not reach the server.", output.Split("--- screen:").Last());
	}

	[Fact]
	public void Restore_OnAnotherInstall_BringsBackTheGame_ThenThereIsNothingToRestore()
	{
		Stubs.ServerStub server = Stubs.ServerStub.Start();
		try {
			PlayerRun a = Install(server);
			a.run(FIRST_TO_HELP);
			// the backed-up game: money 12345, species 1..3 found, the second light bought and in use
			EditSave(a, w => {
				// The flag blocks are counted from the end of the words: with 200 words, born =
				// 200 - 175 = 25 and item = 86.
				int born = w.Count - 13 - 61 - 40 - 61, item = born + 61;
				w[1] = 12345;
				w[17] = 15;
				w[item + 15] = 2;
				for (int t = 1; t <= 3; t++) w[born + t] = 2;
			});
			List<uint> backedUp = SaveWords(a);
			Match m = ID_PW.Match(a.run(Script(AGAIN_TO_HELP, BACKUP, SAVE, new[] { "wait 5", "screen" })));
			Assert.True(m.Success);
			// Joined without separators, as Restore types them field by field.
			string id = m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value;
			string pw = m.Groups[4].Value + m.Groups[5].Value + m.Groups[6].Value;

			PlayerRun b = Install(server);
			// A second install on the same server. Screens: 0 the confirmation, 1 the input
			// fields, 2 the result.
			string output = b.run(Script(FIRST_TO_HELP, BACKUP, Restore(id, pw), OK, new[] { "wait 1" }));
			string[] screens = Screens(output);
			Assert.Contains("Restoring replaces the game\\non this device with the backup.", screens[0]);
			Assert.Contains("Enter the ID and the password\\nof your backup.", screens[1]);
			// The four one-character texts are the two dots between the id fields and the two
			// dashes between the password fields.
			Assert.Equal(4, Regex.Matches(screens[1], "canvasText: \"[.-]\"").Count);
			Assert.Contains(server.Requests, r => r.Method == "GET" && r.Path.StartsWith("/download/"));
			// the id, password and token go to the API over https only (the game logs each URL)
			Assert.DoesNotContain("http://api.example", output);
			Assert.Contains("Your game is restored!", screens[2]);
			Assert.Contains("[scene] Scene_title", output.Substring(output.IndexOf("Your game is restored!")));
			List<uint> restored = SaveWords(b);
			int n = restored.Count, bornAt = n - 13 - 61 - 40 - 61;
			Assert.Equal(new uint[] { 12345, 15 }, new[] { restored[1], restored[17] });
			// The 101 words from the born block through the item block must equal the backed-up
			// ones.
			Assert.Equal(backedUp.Skip(bornAt).Take(61 + 40), restored.Skip(bornAt).Take(61 + 40));

			// later: the farm has the restored light, and the restored flag survived leaving the help screen
			output = b.run(Script(AGAIN_TO_HELP.Take(3), new[] { "screen" }, AGAIN_TO_HELP.Skip(3), BACKUP,
				new[] { "click ・TELVOTRO_Restore:有効", "wait 0.8", "screen" }));
			Assert.Contains("tex=mode00/plant/p_light_02", output);
			Assert.Contains("There is nothing to restore.", output.Split("--- screen:").Last());
		} finally {
			server.Stop();
		}
	}

	[Fact]
	public void Restore_RefusesAWrongPasswordAndADamagedDownload()
	{
		Stubs.ServerStub server = Stubs.ServerStub.Start();
		try {
			// An uploaded file that is not a save, so its download fails the restore's check.
			string[] damaged = Upload(server, Encoding.ASCII.GetBytes("not a save, 27 bytes long.!"));
			// an install whose registration never finished (a user id, no token): the restore registers first
			PlayerRun run = Install(server);
			// Only a user id and no token, so the restore must register first.
			Directory.CreateDirectory(run.dataDir);
			File.WriteAllText(Path.Combine(run.dataDir, "prefs.txt"), "Release_UserId\ts123456789\n");
			string output = run.run(Script(FIRST_TO_HELP, BACKUP, Restore(damaged[0], "abcdabcdabcd"), OK,
				Restore(damaged[0], damaged[1]), OK, new[] { "click ・TELVOTRO_Restore:有効", "wait 0.8", "screen" }));
			// Screens 0 to 2 are the wrong-password attempt, 3 to 5 the damaged download, and 6
			// the restore menu afterwards, still offering a restore.
			string[] screens = Screens(output);
			Assert.Contains("The ID or the password is wrong.", screens[2]);
			Assert.Contains("The backup data is damaged", screens[5]);
			Assert.Contains("Restoring replaces the game", screens[6]);
			// One url request for each of the two restore attempts.
			Assert.Equal(2, server.Requests.Count(r => r.Path.StartsWith("/api/data/url?")));
		} finally {
			server.Stop();
		}
	}
}
