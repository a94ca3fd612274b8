/*
 * Plays debug builds of the game through the player and checks what it prints: screen listings,
 * share and server lines, and the save left behind. DebugRun turns the debug switch on in the
 * run's environment, Labels reads button labels out of one screen listing, and Screens (from
 * PlayerRun) splits the output into one listing per "screen" command. The dialog test builds its
 * expected texts from the English localization table and compares them, in order, to the dialog
 * text seen on each screen. A plain PlayerRun serves as the release build for comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// Debug builds (GAME_DEBUG=1), played through the player: the tilt menu and its buttons, the
/// title's dialog test, and the staging servers. The save the buttons write is read back here.
/// </summary>
[Collection("GameData")]
public class DebugTests
{
	static PlayerRun DebugRun()
	{
		PlayerRun run = new PlayerRun();
		// Setting GAME_DEBUG to "1" in the run's environment is what makes the tilt menu and the
		// staging addresses appear; the release checks below use a PlayerRun without it.
		run.env["GAME_DEBUG"] = "1";
		return run;
	}

	/// <summary>The labels of the menu's buttons in a screen listing.</summary>
	static string[] Labels(string screen)
	{
		// Multiline makes ^ and $ match at each line, so every line of the form text Text: "..."
		// gives one label, in listing order; with no menu shown the result is an empty array.
		return Regex.Matches(screen, "^text Text: \"(.*)\"$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void Menu_ShowsOnTilt_ItsButtonsWork_AndHidesOnTheNextTilt()
	{
		// Five screens in order: before any tilt, menu open, after the button clicks, after a
		// second tilt 1 with no tilt -1 between, and after tilt -1 then tilt 1, when the menu is
		// hidden again and the last click on bt_SNS finds nothing.
		string output = DebugRun().run("wait 1", "screen", "tilt 1", "screen",
			"click bt_Disp_Memory", "click bt_SNS", "click bt_Orientation", "click bt_Rare_Up", "click bt_Rare_normal",
			"click bt_Check_Local", "screen",
			"tilt 1", "screen", "tilt -1", "tilt 1", "screen", "click bt_SNS", "quit");
		// s[i] is the listing of the i-th "screen" command in the script.
		string[] s = Screens(output, true);
		Assert.Empty(Labels(s[0]));
		Assert.Equal(new[] { "Before_Comp", "Before_fullComp", "Add_NP", "Rare_Up", "Rare_normal", "Dialog_Test",
			"English", "Disp_Memory", "SNS", "Orientation" }, Labels(s[1]));
		Assert.Contains("Use / Total", s[1]);
		// A share line with nothing after "[share] " comes from the bt_SNS click; \r? lets the
		// check pass with either line ending.
		Assert.Matches(@"(?m)^\[share\] \r?$", output);
		Assert.DoesNotContain("Use / Total", s[2]);
		// After bt_Orientation the last button's label reads "Portrait" in place of "Orientation".
		Assert.Equal("Portrait", Labels(s[2]).Last());
		Assert.Equal(10, Labels(s[3]).Length);		// held face up: no second toggle
		Assert.Empty(Labels(s[4]));
		Assert.Contains("[player] no object bt_SNS", output);
		Assert.DoesNotContain("[exception]", output);
	}

	[Fact]
	public void DebugBuild_UsesStagingWithBasicAuth_AndTheDebugInfo_ReleaseDoesNot()
	{
		string debug = DebugRun().run("wait 1.5", "quit");
		// Basic authentication sends Base64 of the ASCII "user:password" pair, so the expected
		// header is built the same way.
		string auth = Convert.ToBase64String(Encoding.ASCII.GetBytes("YOUR_BASIC_AUTH_USER:YOUR_BASIC_AUTH_PASSWORD"));
		Assert.Contains("https://info-debug.example/hd_1/1_and_en.txt", debug);
		Assert.Contains("https://staging.api.example/api/telvotro_user?game_id=702", debug);
		Assert.Contains("[server] POST /api/telvotro_user?game_id=702 auth=Basic " + auth, debug);

		// The release run also tilts and takes a screen, to show that tilting opens no menu there.
		string release = new PlayerRun().run("wait 1.5", "tilt 1", "screen", "quit");
		Assert.Contains("https://info.example/hd_1/1_and_en.txt", release);
		Assert.Contains("https://api.example/api/telvotro_user?game_id=702", release);
		// The $ anchor makes sure nothing, such as an auth= part, follows the release POST.
		Assert.Matches(@"(?m)^\[server\] POST /api/telvotro_user\?game_id=702\r?$", release);
		Assert.Empty(Labels(Screens(release, true)[0]));
	}

	[Fact]
	public void SaveButtons_WriteTheSave_AndAddNpAddsToTheMoney()
	{
		PlayerRun run = DebugRun();
		// Both runs share one PlayerRun and so one data directory; Saved reads back the save the
		// buttons wrote.
		run.run("wait 1", "tilt 1", "click bt_Before_Comp", "click bt_Add_NP", "quit");
		GameData g = Saved(run);
		// The total is the value Before_Comp wrote plus what Add_NP added, so Add_NP adds to the
		// money and does not replace it.
		Assert.Equal(999999 + 50000, g.money);
		// bornFlag has 61 entries; Before_Comp sets indices 2 to 30 to 1 and leaves 0, 1 and 31 to
		// 60 at 0.
		Assert.Equal(Enumerable.Range(0, 61).Select(n => 2 <= n && n <= 30 ? 1 : 0), g.bornFlag);
		Assert.Equal(new[] { 0, 0, 1122, 33445, 58989, 12222, 81212, 53434, 56554, 59988, 10011, 1, 1 }, g.cropFlag.Take(13));
		Assert.Equal(new[] { 1, 0 }, new[] { g.cropFlag[30], g.cropFlag[31] });
		Assert.Equal(Enumerable.Range(0, 34).Select(n => n == 0 || n == 4 || n == 14 || n == 24 ? 2 : 1), g.itemFlag.Take(34));
		Assert.Equal(new[] { 0, 4, 14, 24, 18, 0 }, new[] { g.woodType, g.humiType, g.lightType, g.heatType, g.growStep, g.gameFlag[4] });

		// The second run starts from the save the first one left, so the checks below show what
		// fullComp overwrites and what it keeps.
		run.run("wait 1", "tilt 1", "click bt_Before_fullComp", "quit");
		g = Saved(run);
		// Exactly 999999 again: fullComp sets the money rather than adding to it.
		Assert.Equal(999999, g.money);
		Assert.Equal(Enumerable.Range(0, 61).Select(n => 2 <= n ? 1 : 0), g.bornFlag);
		Assert.Equal(new[] { 1122, 1, 1, 1 }, new[] { g.cropFlag[2], g.cropFlag[1], g.cropFlag[31], g.cropFlag[60] });	// found before: kept
		Assert.Equal(1, g.gameFlag[4]);
	}

	/// <summary>
	/// Localization keys in the order the dialog test must show their texts; entries 18 to 20 are
	/// the ones whose progress bar the test checks.
	/// </summary>
	static readonly string[] DIALOG_TABLE = {
		"mode00.後で読む", "mode00.再度読む", "mode01.後で読む", "mode01.再度読む", "mode02.後で読む", "mode02.再度読む",
		"title.アプリ終了", "mode03.通信エラー", "mode03.保存データは１時間", "mode03.保存注意１", "mode03.保存注意２",
		"mode03.保存データ作成完了", "mode03.保存失敗", "mode03.復元成功", "mode03.復元上書注意", "mode03.復元入力エラー",
		"mode03.復元不要", "mode03.復元失敗", "mode03.データ確認中", "mode03.復元中", "mode03.送信中", "mode03.ＢＧＳ",
		"mode03.ＢＧＳ現在のＩＤとＰＷ", "comm.RetryDownload", "comm.DestroyDownloadData",
	};

	/// <summary>
	/// Drops consecutive repeats, so that a text seen on several screens in a row counts once; for
	/// a, a, b, a it yields a, b, a.
	/// </summary>
	static IEnumerable<string> Collapsed(IEnumerable<string> texts)
	{
		string last = null;
		foreach (string t in texts) {
			if (t != last) yield return t;
			last = t;
		}
	}

	[Fact]
	public void DialogTest_ShowsEachTextInTurn_ProgressBarsFill_ThenEnds()
	{
		string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "string", "en", "Localizable.txt"));
		string[] expected = DIALOG_TABLE.Select(k => {
			// The lazy group stops at the first quote followed by a semicolon, so each key's value
			// is read up to the end of its own entry; a missing key fails the test with its name.
			Match m = Regex.Match(table, "\"" + Regex.Escape(k) + "\" = \"(.*?)\";");
			Assert.True(m.Success, "no text for " + k);
			// string.Format fills placeholders {0} to {5} with fixed values; a text with fewer
			// placeholders just ignores the rest.
			return string.Format(m.Groups[1].Value, "123", "456", "789", "asAf", "qNer", "zUOv");
		}).ToArray();

		// The tilt -1 and tilt 1 after Dialog_Test hide the menu again, as the menu test shows, so
		// that only the dialog remains for the loop to click.
		List<string> script = new List<string> { "wait 1", "tilt 1", "click bt_Disp_Memory", "click bt_Dialog_Test", "tilt -1", "tilt 1" };
		// 36 rounds of wait, screen and button click, more than the 25 table entries, so that each
		// dialog is seen and closed and the run gets past the last one.
		for (int i = 0; i < 36; i++) {
			script.AddRange(new[] { "wait 0.7", "screen", "click ・戻る／ダイアログ:有効" });
		}
		script.AddRange(new[] { "wait 1", "screen", "quit" });
		string[] s = Screens(DebugRun().run(script.ToArray()), true);

		// Takes the first canvasText line that isn't a lone full-width space and gives null when
		// there is none, so screens without a dialog drop out below.
		Func<string, string> dialogText = screen => Regex.Matches(screen, "^text canvasText: \"(.+)\"$", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).FirstOrDefault(t => t != "　");
		// Both sides are collapsed, so the check is on the order of the texts and not on how many
		// screens each stayed up.
		Assert.Equal(Collapsed(expected), Collapsed(s.Select(dialogText).Where(t => t != null)));
		foreach (string progress in new[] { expected[18], expected[19], expected[20] }) {
			// the bar's width while the dialog is open (scale y 1): it fills up
			float[] fill = s.Where(x => dialogText(x) == progress)
				.Select(x => Regex.Match(x, @"^※プログレスバーFront x=\S+ y=\S+ tex=\S+ a=\S+(?: scale=([0-9.]+),([0-9.]+))?\r?$", RegexOptions.Multiline))
				.Where(m => m.Success && (!m.Groups[2].Success || m.Groups[2].Value == "1.00"))
				.Select(m => m.Groups[1].Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 1f).ToArray();
			// At least one screen must catch the bar part filled, strictly between 0 and 1.
			Assert.Contains(fill, x => 0 < x && x < 1);
			// Sorting must not reorder the widths: across the screens, in order, the bar never
			// shrinks.
			Assert.Equal(fill.OrderBy(x => x), fill);
		}
		// The last screen, a second after the final click, shows no dialog.
		Assert.Null(dialogText(s.Last()));
	}
}
