/*
 * Drives the title scene through PlayerRun scripts of waits, clicks, key presses and screen dumps,
 * then checks the text the run prints: object alphas, button states, scene loads, web view and
 * opened URLs. Helpers pull alpha values out of the listings and seed a save with a completion
 * stage and found species. The last tests skip the player and read layout XML in-process through
 * ReadProcessXml and SceneWorkUtil. Those tests check number parsing under another culture, motion
 * curve values and how nested models are parented.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;
using static PlayerRun;

/// <summary>
/// The title screen and its dialog, played through the player. Each install is new, so the
/// server's info opens the web view at once; most scripts close it first.
/// </summary>
[Collection("GameData")]
public class TitleTests
{
	/// <summary>
	/// CLOSE_INFO comes from PlayerRun and is put before the given steps, so the script runs after
	/// the info view is dismissed.
	/// </summary>
	static string Play(PlayerRun run, params string[] script) { return run.run(CLOSE_INFO.Concat(script).ToArray()); }

	/// <summary>The alpha of the named object in each screen listing, in order (absent: not drawn).</summary>
	static float[] Alphas(string output, string name)
	{
		// Multiline anchors each match to one listing line that starts with the name; the greedy
		// x=.* makes the group take the last a= value on that line, and InvariantCulture keeps the
		// dot as the decimal point.
		return Regex.Matches(output, "^" + Regex.Escape(name) + " x=.* a=([0-9.]+)$", RegexOptions.Multiline)
			.Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
	}

	/// <summary>An install whose save has the book's completion stage 2 and species 1..found.</summary>
	static PlayerRun InstallWithSave(int found)
	{
		// InstallWithSave(60) sets born flags for species 1 to 60, while 59 leaves species 60
		// unset; found 0 sets only the completion flag.
		return new PlayerRun(g => {
			g.setGameFlagAtIndex(GameData.GAME_FLAG_NO.COMPLETE_BUTTON, 2);
			for (int type = 1; type <= found; type++) {
				g.setBornFlagAtIndex(type, 1);
			}
		});
	}

	[Fact]
	public void Start_FadesIn_ShowsNewInfo_BlinksTouch_HidesBanner_AndSavesAFreshGame()
	{
		PlayerRun run = new PlayerRun();
		// Four screen commands: one at 0.03 s, mid fade, and three after the info is closed, 0.2 s
		// apart.
		string output = run.run("wait 0.03", "screen", "wait 1", "click ・Close:有効", "wait 0.5",
			"screen", "wait 0.2", "screen", "wait 0.2", "screen");
		float[] cover = Alphas(output, "blackSpriteFade");
		// one frame into the fade-in the cover is still mostly black, then it is gone
		Assert.InRange(cover[0], 0.51f, 1.0f);
		// Skip(1) leaves the three later listings, all of which must show the cover fully
		// transparent.
		Assert.Equal(new float[] { 0, 0, 0 }, cover.Skip(1));
		Assert.Contains("[ad] banner hidden", output);
		Assert.Contains("[webview] show https://info.example/hd_1/info_en.html", output);
		Assert.Contains("[webview] closed", output);
		// Distinct over the touch prompt's alphas across the listings must give at least two
		// different values.
		Assert.True(Alphas(output, "・タッチ").Distinct().Count() > 1, "touch to start blinks");
		Assert.DoesNotContain("・Complete:有効", output);
		// The run's prefs.txt must name SaveData1_d once the fresh game is saved.
		Assert.Contains("SaveData1_d", File.ReadAllText(Path.Combine(run.dataDir, "prefs.txt")));
	}

	[Fact]
	public void TapToStart_FadesOut_AndLoadsTheFarm()
	{
		string output = Play(new PlayerRun(), "click ・タッチ", "wait 0.1", "screen", "wait 1");
		// Single: the one screen, 0.1 s after the tap, must show the cover partly drawn.
		Assert.InRange(Alphas(output, "blackSpriteFade").Single(), 0.01f, 1.0f);
		Assert.Contains("[scene] Scene_mode00", output);
	}

	[Fact]
	public void Complete_ShowsTheCompleteThenTheFullComplete_TheButtonsComeBack_AndTheSaveSurvivesARestart()
	{
		PlayerRun run = InstallWithSave(60);
		string output = Play(run, "screen", "click ・Complete:有効", "wait 1", "screen",
			"click ・コンプ", "wait 1", "screen", "click ・フルコンプ", "wait 1", "screen", "click ・タッチ", "wait 1");
		// Indexes follow the screen commands: before the click, after it, after the コンプ tap and
		// after the フルコンプ tap.
		string[] screens = Screens(output, true);
		Assert.Contains("・Complete:有効", screens[0]);
		Assert.Contains("・Complete:選択", screens[1]);
		Assert.Equal(1.0f, Alphas(screens[1], "・コンプ").Single());
		Assert.DoesNotContain("・コンプ ", screens[2]);
		Assert.Equal(1.0f, Alphas(screens[2], "・フルコンプ").Single());
		Assert.DoesNotContain("・フルコンプ", screens[3]);
		Assert.Contains("・Complete:有効", screens[3]);
		Assert.Contains("[scene] Scene_mode00", output);

		// the second start finds the save (and no new info)
		Assert.Contains("・Complete:有効", run.run("wait 1", "screen"));
	}

	[Fact]
	public void Complete_WithSpeciesMissing_EndsAfterTheComplete()
	{
		// With 59 species, the tap on ・コンプ closes the dialog instead of moving on, and the
		// MoreGames click shows the title buttons work again.
		string output = Play(InstallWithSave(59), "click ・Complete:有効", "wait 1", "click ・コンプ", "wait 1", "screen",
			"click ・MoreGames:有効", "wait 0.5");
		string screen = Screens(output, true).Single();
		Assert.DoesNotContain("・コンプ", screen);
		Assert.Contains("・Complete:有効", screen);
		Assert.Contains("[open url]", output);
	}

	[Fact]
	public void MoreGamesAndReview_OpenTheirPages_AndTheButtonsWorkAgain()
	{
		// MoreGames is clicked twice and Review once, hence two store-search URLs and one
		// app-details URL. The first screen comes right after the first click, while the button
		// still shows its selected state.
		string output = Play(new PlayerRun(), "click ・MoreGames:有効", "screen", "wait 0.5", "click ・Review:有効", "wait 0.5",
			"click ・MoreGames:有効", "wait 0.5", "screen");
		string[] screens = Screens(output, true);
		Assert.Contains("・MoreGames:選択", screens[0]);
		Assert.Contains("・MoreGames:有効", screens[1]);
		Assert.Contains("・Review:有効", screens[1]);
		Assert.Equal(2, Regex.Matches(output, @"\[open url\] https://play.google.com/store/search\?").Count);
		Assert.Single(Regex.Matches(output, @"\[open url\] https://play.google.com/store/apps/details\?"));
		Assert.DoesNotContain("[scene] Scene_mode00", output);
	}

	[Fact]
	public void BackKey_AsksToQuit_NoGoesOn_YesQuits()
	{
		// Escape opens the quit prompt and いいえ closes it. A MoreGames click then shows the title
		// is live, and a second Escape with はい quits. The last screen command then yields no
		// listing, so only two are counted.
		string output = Play(new PlayerRun(), "key Escape", "wait 1", "screen", "click ・いいえ:有効", "wait 1", "screen",
			"click ・MoreGames:有効", "wait 0.5", "key Escape", "wait 1", "click ・はい:有効", "wait 1", "screen");
		string[] screens = Screens(output, true);
		Assert.Contains("text canvasText: \"Quit the game?\"", screens[0]);
		Assert.Contains("・はい:有効", screens[0]);
		Assert.Contains("・いいえ:有効", screens[0]);
		Assert.DoesNotContain("・はい:有効", screens[1]);
		Assert.DoesNotContain("Quit the game?", screens[1]);
		Assert.Contains("[open url]", output);
		Assert.Equal(2, screens.Length);
		Assert.DoesNotContain("[scene] Scene_mode00", output);
	}

	/// <summary>A layout read as the scenes read it (in-process); its sprite models go into sprites.</summary>
	static ReadProcessXml Read(XmlElement root, Hashtable sprites)
	{
		ReadProcessXml read = new ReadProcessXml();
		// A null root reads the title's own layout through parseXml, and a given element lets
		// tests feed hand-made XML. The f/ prefix appears on image paths, as the f/b check shows.
		read.splitLayoutModel("f/", sprites, root ?? read.parseXml("layout/layout_title"));
		return read;
	}

	static XmlElement Layout(string sprite, string keys, string comment = "")
	{
		XmlDocument d = new XmlDocument();
		// Model m has joint a with a two-key Smooth curve. comment is inserted at several depths,
		// so reading must pass over comment nodes; keys is the key list text.
		d.LoadXml("<layout><sprite>" + sprite + "</sprite><motion>" + comment + "<model name=\"m\" max_position=\"7.5\" min_position=\"0\" anime_frame=\"5\" enable=\"1\" edge_type=\"0\">"
			+ comment + "<joint bind_name=\"a\">" + comment + "<curve evalute=\"13\"><animation><keyframes>" + comment + "<count>2</count><interpolation>Smooth</interpolation><keys>"
			+ keys + "</keys></keyframes></animation></curve></joint></model></motion></layout>");
		return d.DocumentElement;
	}

	/// <summary>
	/// Takes the first curve of the first joint of the named motion model.
	/// </summary>
	static MotionCurve Curve(ReadProcessXml read, string model) { return new SceneWorkUtil().searchMotionItems(read.motionItems, model).m_JointArray[0].curves[0]; }

	[Fact]
	public void Layout_IsReadAsWritten_InACommaDecimalLocale_WithComments_AndImagesOfOtherTypes()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, so a culture-bound parse of 7.5 or 0.2 would fail;
		// finally restores the culture for other tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Hashtable sprites = new Hashtable();
			ReadProcessXml read = Read(Layout("<model name=\"s\"><image><new type=\"font\" path=\"a\"/><new type=\"texture\" path=\"b.png\"/></image><layer>"
				+ "<new type=\"root\" name=\"root\" visible=\"true\" scale=\"1,1\" rotation=\"0\" filter=\"0\" calc=\"0\" material=\"1,1,1,1\" translation=\"0,0,0\" rectangle=\"-27.5,-24,55,48\"/></layer></model>",
				"0 1 0 0 Smooth 7.5 0.2 0 0 Smooth", "<!-- note -->"), sprites);
			Hashtable model = (Hashtable)sprites["s"];
			// The font entry comes first and the texture second, read back as f/b without .png.
			Assert.Equal("f/b", ((ArrayList)model["path"])[1]);
			// The rectangle's x of -27.5 comes back as -55, twice the written value.
			Assert.Equal(-55f, ((float[])((Hashtable)model["root"])["rectangle"])[0]);
			MotionModel motion = (MotionModel)read.motionItems[0];
			// 1.5 equals max_position 7.5 divided by anime_frame 5.
			Assert.Equal(1.5f, motion.m_ValueArray[0].deltaValue);
			MotionKey key = Curve(read, "m").keys[1];
			// Each key is five fields; the second key's first two are position 7.5 and value 0.2.
			Assert.Equal(new[] { 7.5f, 0.2f }, new[] { key.position, key.paramValue });
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	/// <summary>
	/// In the hand-made curve, position 5 is half way from 0 to 10, where a straight line would
	/// give 0.5; the expected value is 0.625.
	/// </summary>
	[Fact]
	public void MotionCurves_FollowTheirKeysTangents()
	{
		// the blink's flat keys ease out of 1 towards 0.2: a quarter of the way it has fallen 0.125, not a line's 0.2
		Assert.Equal(0.875, Curve(Read(null, new Hashtable()), "タッチ点滅").valueAtPosition(5), 3);
		// leaving 0 with an out tangent of 2 and arriving at 1 flat
		Assert.Equal(0.625, Curve(Read(Layout("", "0 0 0 2 Smooth 10 1 0 0 Smooth"), new Hashtable()), "m").valueAtPosition(5), 3);
	}

	[Fact]
	public void NestedModels_HangUnderTheirNodes()
	{
		Hashtable sprites = new Hashtable();
		Read(null, sprites);
		SceneWorkUtil work = new SceneWorkUtil();
		// The nodes are built from the title's sprites and then linked.
		work.createGameObjectAuto(sprites, "レイアウト", true);
		work.appliesHierarchy(work.nodeObjectArray);
		// The parent name and the childNode entry are both checked, so the link must hold in both
		// directions.
		NodeObject root = work.seatchNodeObject(work.nodeObjectArray, "root:・MoreGames");
		Assert.Equal("※MoreGames", root.parent);
		Assert.Contains(root, work.seatchNodeObject(work.nodeObjectArray, "※MoreGames").childNode.Cast<NodeObject>());
	}
}
