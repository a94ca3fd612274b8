/*
 * Drives the farm scene through the player: each test prepares a save with Install, whose callback
 * edits the GameData and then moves every save date back by the hours given, so the game sees that
 * much time gone by on entry. Farm adds a test's commands after the shared route from the title,
 * and the screen listings are read back through helpers that pull the money digits, the nameko
 * picture positions and counts of printed lines. Saved and WithSave read or change the save
 * between runs in-process. The last two tests skip the player and drive the number, nameko mesh
 * and sprite classes directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>
/// The farm (Scene_mode00), played through the player from the title. Saves are written and read
/// in-process through DataSave; time passes by moving every date of the save back. Its number and
/// nameko meshes, and the sprites, are also driven in-process.
/// </summary>
[Collection("GameData")]
public class FarmTests
{
	/// <summary>
	/// Built once and shared; Farm copies it with each test's commands added, so tests never change
	/// it.
	/// </summary>
	static readonly string[] TO_FARM = ToFarm("1.5");

	static string[] Farm(params string[] script) { return TO_FARM.Concat(script).ToArray(); }

	/// <summary>An install whose save left hoursAway ago (tutorial seen unless said); setup changes the rest.</summary>
	static PlayerRun Install(double hoursAway, Action<GameData> setup = null, bool tutorialSeen = true)
	{
		// The callback runs on the GameData of the save this run starts from.
		return new PlayerRun(g => {
			// Game flag 1 records whether the tutorial was seen; a first-visit test wants it 0 so
			// the guide is offered.
			g.setGameFlagAtIndex(1, tutorialSeen ? 1 : 0);
			if (setup != null) {
				setup(g);
			}
			TimeSpan t = TimeSpan.FromHours(hoursAway);
			// The dates are moved after setup so anything setup starts, such as food, ages too:
			// Install(2.5) with food 2 leaves its feedDate two and a half hours back.
			g.gameDate -= t; g.bornDate -= t; g.moldDate -= t; g.feedDate -= t; g.goneDate -= t;
		});
	}

	/// <summary>Grown namekos of these types (negative: special) in slots 1.., none born for a while.</summary>
	static Action<GameData> Grown(params int[] types)
	{
		return g => {
			for (int i = 0; i < types.Length; i++) {
				GameDataNameko n = (GameDataNameko)g.namekoItems[i];
				// A negative type gives a special nameko: -4 becomes type 4 with effect 1. mode 1
				// marks it grown, and deadDate an hour ahead keeps it from withering during the
				// test.
				n.type = Math.Abs(types[i]); n.mode = 1; n.effect = types[i] < 0 ? 1 : 0;
				n.bornDate = DateTime.Now; n.deadDate = DateTime.Now.AddHours(1);
			}
		};
	}

	/// <summary>The money drawn at (-96, -156) leftwards: each digit quad's column in common_number.json.</summary>
	static string Money(string screen)
	{
		// Matches each digit quad drawn at y=-156 and reads its x and the u of its texture
		// coordinates, which Digits (from PlayerRun) turns into the digits shown.
		return Digits(screen, @"^_common_number x=(-?\d+) y=-156 .* uv=([0-9.]+),", 0.001, 0.03125);
	}

	/// <summary>The nameko pictures drawn on the log: the y of each quad's centre.</summary>
	static int[] Namekos(string screen)
	{
		// One match per nameko picture, so the array length is how many namekos the log shows and
		// each value is one picture's y.
		return Regex.Matches(screen, @"^_NMesh_Texture_is_nameko_1 x=-?\d+ y=(-?\d+) ", RegexOptions.Multiline)
			.Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	/// <summary>
	/// Escape makes the text count literally, so brackets and slashes in printed lines need no
	/// regex quoting.
	/// </summary>
	static int Count(string output, string text) { return Regex.Matches(output, Regex.Escape(text)).Count; }

	[Fact]
	public void Enter_ShowsMoneyEquipmentAndFoodLeft_AndPaysTheNamekoBeingPicked()
	{
		// The slot-0 nameko is in mode 2, being picked, as the farm is entered; the money then
		// shows 120 against the 100 saved, 20 paid for it on entry.
		PlayerRun run = Install(1.5, g => {
			g.setMoney(100); g.heatType = 25; g.humiType = 6; g.lightType = 23; g.setFeedType(2);
			GameDataNameko n = (GameDataNameko)g.namekoItems[0];
			n.type = 3; n.mode = 2;
		});
		string screen = Screens(run.run(Farm("screen"))).Single();
		Assert.Equal("120", Money(screen));
		Assert.Contains("画像 x=0 y=100 tex=mode00/plant/p_wood_01a ", screen);
		Assert.Contains("・保温器 x=-230 y=-110 tex=mode00/plant/p_heater_02 ", screen);
		Assert.Contains("・加湿器 x=230 y=-110 tex=mode00/plant/p_humidifier_03 ", screen);
		Assert.Contains("・照明器 x=-240 y=300 tex=mode00/plant/p_light_10 ", screen);
		Assert.Contains("hi_eff01 x=-230 y=-43 ", screen);
		Assert.Contains("hu_eff00 x=230 y=-110 ", screen);
		Assert.Contains("l_eff09 x=-240 y=300 ", screen);
		// Food 2 lasts three hours, as the food test notes, so 1.5 hours away leaves just under
		// half: 0.49.
		Assert.Matches(@"※ゲージ x=-6 y=-156 .* scale=0\.49,1\.00", screen);
		Assert.Contains("・なめこさん x=-36", screen);
		Assert.Contains("・フード_2:選択", screen);
		GameData saved = Saved(run);
		// Paying for the type 3 nameko also marks type 3 as born and as cropped in the save.
		Assert.Equal(new[] { 1, 1 }, new[] { saved.bornFlagAtIndex(3), saved.cropFlagAtINdex(3) });
	}

	[Fact]
	public void Growth_NamekosFillTheSlots_GrowThenIdle_AndCanBePicked()
	{
		// Only the first four commands of TO_FARM are used, followed by the test's own waits, so
		// the first screen is taken while namekos are still growing.
		string output = Install(2).run(TO_FARM.Take(4).Concat(new[] { "wait 0.8", "screen", "wait 1.5", "screen", "click ※なめこ_27" }).ToArray());
		string[] screens = Screens(output);
		// a grown nameko stands 52 above its slot (the picture 12 below to 116 above); growing ones are smaller
		int[] rows = { 200, 100, 0 };
		// At least one picture sits outside every grown band (50 to 56 above a row) and above -20,
		// that is, a nameko still growing.
		Assert.Contains(Namekos(screens[0]), y => rows.All(r => y < r + 50 || y > r + 56) && y > -20);
		// After the second wait all 27 slots hold a grown nameko.
		Assert.Equal(27, Namekos(screens[1]).Length);
		Assert.All(Namekos(screens[1]), y => Assert.Contains(rows, r => r + 50 <= y && y <= r + 56));
		// The pick sound has to be the line printed right after the echoed click, so the click is
		// answered at once.
		Assert.Contains("> click ※なめこ_27\n[sound] sound/se004", output);
	}

	[Fact]
	public void Harvest_PaysThePrice_TwiceForASpecial_CountsTheCrop_AndADragPicksEach()
	{
		PlayerRun run = Install(0, Grown(3, -4, 5));
		// The money after each screen: 0 before the first pick is paid, 20 for the type 3, then
		// 130 once the drag has picked the special type 4 and the type 5 too.
		string output = run.run(Farm("click ※なめこ_01", "wait 0.8", "screen", "wait 1.4", "screen",
			"drag ※なめこ_02 ※なめこ_03", "wait 2.3", "screen", "click ※なめこ_01", "wait 0.2"));
		string[] screens = Screens(output);
		Assert.Contains("_NMesh_Texture_is_nameko_2 ", screens[0]);		// flying off the log
		Assert.Equal(new[] { "0", "20", "130" }, screens.Select(Money));
		// The final click on the emptied first slot makes no fourth pick sound.
		Assert.Equal(3, Count(output, "[sound] sound/se004"));			// the empty slot is not picked again
		Assert.Equal(3, Count(output, "[sound] sound/se005"));
		GameData saved = Saved(run);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { 3, 4, 5 }.Select(saved.cropFlagAtINdex));
	}

	[Fact]
	public void NewSpecies_ShowsTheBannerAbout3s_AndItsButtonOpensTheBook()
	{
		// Type 3 is marked born beforehand, so picking it (slot 2) shows no banner, while types 7
		// and 9 are new.
		PlayerRun run = Install(0, g => { Grown(7, 3, 9)(g); g.setBornFlagAtIndex(3, 1); });
		string output = run.run(Farm("click ※なめこ_02", "wait 2.2", "screen", "click ※なめこ_01", "wait 2.2", "screen", "wait 3.5", "screen",
			"click ※なめこ_03", "wait 2.2", "click NewNamekoDiscoverButton", "wait 1"));
		string[] screens = Screens(output);
		Assert.Contains("NewNamekoDiscoverBar x=1000 ", screens[0]);		// type 3 was known
		// Picking the new type 7 brings the banner on screen at x=0; after 3.5 more seconds the
		// third screen finds it gone again.
		Assert.Contains("NewNamekoDiscoverBar x=0 y=330 ", screens[1]);
		Assert.Contains("NewNamekoDiscoverButton x=0 y=330 ", screens[1]);
		Assert.Contains("NewNamekoDiscoverBar x=1000 ", screens[2]);
		// The button on the banner for type 9 loads the book scene.
		Assert.Contains("[scene] Scene_mode02", output);
	}

	[Fact]
	public void Food_AsksToBuy_YesBuysWithMoney_RefusesWithout_NoChangesNothing()
	{
		// Starts with 60 money: food 1 is refused for lack of money, and food 2 is bought once the
		// first offer of it is declined.
		PlayerRun run = Install(0, g => g.setMoney(60));
		string output = run.run(Farm("click ・フード_1:有効", "wait 1", "screen", "click ・はい:有効", "wait 1", "screen", "click ・ＯＫ:有効", "wait 1",
			"click ・フード_2:有効", "wait 1", "click ・いいえ:有効", "wait 1", "screen",
			"click ・フード_2:有効", "wait 1", "click ・はい:有効", "wait 1", "screen", "click ・フード_2:選択", "wait 1", "screen"));
		string[] s = Screens(output);
		Assert.StartsWith("Super food: 120.", Text(s[0]));
		Assert.Equal("You don't have enough money\\nfor this food.", Text(s[1]));
		// The money stays 60 through the refusal and the "no" and drops to 10 after buying food 2,
		// a price of 50.
		Assert.Equal(new[] { "60", "60", "60", "10" }, s.Take(4).Select(Money));
		Assert.Contains("・×", s[2]);
		Assert.Contains("・フード_2:有効", s[2]);
		Assert.Contains("・フード_2:選択", s[3]);
		Assert.DoesNotContain("・フード_2:有効", s[3]);
		Assert.Matches(@"※ゲージ .* scale=0\.99,1\.00", s[3]);			// 3 hours less the moment since
		Assert.StartsWith("Good food is in use.", Text(s[4]));			// choosing it again asks again
		Assert.Equal(2, Saved(run).feedType);
	}

	[Fact]
	public void FoodTexts_EachKeyGetsItsWholeText_ThoughTheRepeatComesFirstAndHoldsASemicolonAndAnEquals()
	{
		// Works in-process: the save is loaded without a player, and the lookups below read the
		// table registered here.
		GameData g = WithSave(new PlayerRun().dataDir, false, null);
		TextAsset table = new TextAsset();
		// m_Text is private, so it is set by reflection to give the asset its content.
		typeof(TextAsset).GetField("m_Text", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(table,
			"\"mode00.フード1_re\" = \"Super food is in use; buy it again = 3 new hours?\";\n\"mode00.フード1\" = \"Super food: 120.\\nBuy it?\";\n");
		// Registered under the path the text lookup uses for the current language, so
		// getTargetString reads this table.
		g.cacheTextAsset.addFix("string/" + LocalizeUtil.localizeSelectString() + "/Localizable", table);
		// The table holds a backslash and n; the lookup returns a real line break in its place.
		Assert.Equal("Super food: 120.\nBuy it?", TextUtil.getTargetString("mode00.フード1"));
		Assert.Equal("Super food is in use; buy it again = 3 new hours?", TextUtil.getTargetString("mode00.フード1_re"));
	}

	[Fact]
	public void FoodGauge_RunsDownWithTheFoodsTime_AndTheFoodRunsOut()
	{
		// 2.5 of food 2's three hours gone leaves 0.5 / 3, about 0.167, and the moment the run
		// takes brings it to 0.16.
		string half = Install(2.5, g => g.setFeedType(2)).run(Farm("screen"));
		Assert.Matches(@"※ゲージ x=-6 y=-156 .* scale=0\.16,1\.00", half);
		// 3.1 hours is past the food's three, so the gauge goes, the × shows in its place, food 2
		// can be bought again and the save's feedType is 0.
		PlayerRun run = Install(3.1, g => g.setFeedType(2));
		string gone = run.run(Farm("screen"));
		Assert.DoesNotContain("※ゲージ", gone);
		Assert.Contains("・× x=-36", gone);
		Assert.DoesNotContain("・なめこさん", gone);
		Assert.Contains("・フード_2:有効", gone);
		Assert.Equal(0, Saved(run).feedType);
	}

	[Fact]
	public void Mold_ComesWithTime_TapsClearIt_AndTheNoticeShowsTheFirstTimeOnly()
	{
		PlayerRun run = Install(9.2);
		// Six taps on each of the three mold spots, 18 clicks in all; only two molds are there, so
		// the taps on the third do nothing.
		string[] taps = Enumerable.Range(1, 3).SelectMany(n => Enumerable.Repeat("click ・カビ_" + n + ":本体", 6)).ToArray();
		string output = run.run(Farm(new[] { "screen", "click ・ＯＫ:有効", "wait 1" }.Concat(taps).Concat(new[] { "wait 0.3", "screen" }).ToArray()));
		string[] s = Screens(output);
		Assert.Equal("Mold is growing on the log!\\nTap the mold to clear it.", Text(s[0]));
		Assert.Contains("画像 x=0 y=100 tex=mode00/plant/p_wood_01b ", s[0]);
		Assert.Equal(2, Regex.Matches(s[0], @"^・カビ_\d:本体 x=(-150|0|150) y=-30 ", RegexOptions.Multiline).Count);
		Assert.Equal(2, Count(output, "[sound] sound/se007"));			// each mold goes at its sixth tap
		// Two molds times five taps before the one that clears them gives 10.
		Assert.Equal(10, Count(output, "[sound] sound/se006"));
		Assert.DoesNotContain(":本体", s[1]);
		Assert.Contains("画像 x=0 y=100 tex=mode00/plant/p_wood_01a ", s[1]);

		// Moves the mold and game dates back another nine hours so mold comes again on the next
		// visit; the notice must not show this time.
		WithSave(run.dataDir, true, g => { g.moldDate -= TimeSpan.FromHours(9); g.gameDate -= TimeSpan.FromHours(9); });
		string again = Screens(run.run(Farm("screen"))).Single();
		Assert.Contains("tex=mode00/plant/p_wood_01b ", again);
		Assert.Null(Text(again));
	}

	[Fact]
	public void Tutorial_FirstVisitOffersTheGuide_YesShowsThePages_NotOfferedAgain()
	{
		PlayerRun run = new PlayerRun();
		// The drag from TutorialMeshMan to ・モード scrolls the guide; ・戻る/判定 closes it and brings the
		// closing notice.
		string output = run.run(Farm("screen", "click ・はい:有効", "wait 1.2", "screen", "drag TutorialMeshMan ・モード", "wait 0.3", "screen",
			"click ・戻る/判定", "wait 1.2", "screen", "click ・ＯＫ:有効", "wait 1"));
		string[] s = Screens(output);
		Assert.Equal("Welcome to your mushroom farm!\\nRead the guide?", Text(s[0]));
		Assert.Contains("_NMesh_Texture_is_tutorial x=0 y=17 tex=mode03/tutorial_en a=1.00 uv=0.000,0.000", s[1]);
		Assert.Contains("・戻る/判定", s[1]);
		Assert.Contains("_NMesh_Texture_is_tutorial x=0 y=17 tex=mode03/tutorial_en a=1.00 uv=0.313,", s[2]);	// scrolled on to page 2
		Assert.DoesNotContain("_NMesh_Texture_is_tutorial", s[3]);
		Assert.Equal("You can read it again\\nany time from the Help tab.", Text(s[3]));
		// A second run on the same data offers no guide, so the first visit saved that it was
		// seen.
		Assert.Null(Text(Screens(run.run(Farm("wait 0.5", "screen"))).Single()));
	}

	[Fact]
	public void Tutorial_NoSaysItCanBeReadLater()
	{
		string output = new PlayerRun().run(Farm("click ・いいえ:有効", "wait 1", "screen", "click ・ＯＫ:有効", "wait 1", "screen"));
		string[] s = Screens(output);
		Assert.Equal("You can read the guide later\\nfrom the Help tab.", Text(s[0]));
		// After OK the notice's button is gone from the screen.
		Assert.DoesNotContain("・ＯＫ:有効", s[1]);
		Assert.DoesNotContain("_NMesh_Texture_is_tutorial", output);
	}

	[Fact]
	public void BookExpanded_TheNoticeShowsOnce()
	{
		// Game flag 4 set to 1 brings the book notice on entry; once it has been shown the save
		// holds 2 and a later visit shows nothing.
		PlayerRun run = Install(0, g => g.setGameFlagAtIndex(4, 1));
		// key Escape leaves the farm, which saves, so the flag change is in the save read below.
		string first = run.run(Farm("screen", "click ・ＯＫ:有効", "wait 1", "key Escape", "wait 1.5"));
		Assert.Equal("The book has expanded!\\nNew kinds of namekos can grow now.", Text(Screens(first).Single()));
		Assert.Equal(2, Saved(run).gemeFlagAtIndex(4));
		Assert.Null(Text(Screens(run.run(Farm("screen"))).Single()));
	}

	[Fact]
	public void Share_HandsTextAndUrlToTheShare_AndInputComesBackWhenItEnds()
	{
		// The click on slot 1 while the share is open picks nothing; after the wait input is back,
		// slot 2 is picked, the second click on it finds it empty, and the share button works
		// again.
		string output = Install(0, Grown(3, 3)).run(Farm("click ・ＳＮＳボタン", "wait 0.2", "click ※なめこ_01", "wait 1.2",
			"click ※なめこ_02", "wait 2.2", "click ※なめこ_02", "click ・ＳＮＳボタン", "wait 0.2"));
		Assert.Equal(2, Count(output, "[share] I'm growing namekos on my mushroom farm! https://farm.example/app"));
		Assert.Single(Regex.Matches(output, Regex.Escape("[sound] sound/se004")));		// only ※なめこ_02, once
	}

	[Fact]
	public void Tabs_SaveAndLoadTheirScene_EscapeSavesAndGoesToTheTitle()
	{
		// Each pair is the tab (or Escape) that leaves the farm and the scene that must load after
		// it.
		foreach (string[] tab in new[] { new[] { "お店", "Scene_mode01" }, new[] { "図鑑", "Scene_mode02" }, new[] { "解説", "Scene_mode03" }, new[] { "Escape", "Scene_title" } }) {
			PlayerRun run = Install(0, Grown(3));
			string leave = tab[0] == "Escape" ? "key Escape" : "click ・" + tab[0] + ":有効";
			string output = RunThenKill(run, Farm("click ※なめこ_01", "wait 0.3", leave, "wait 1.5"));
			Assert.Contains("[scene] " + tab[1], output);
			// Each leave saves, whatever the scene it goes to.
			Assert.Equal(20, Saved(run).money);			// the nameko being picked is paid on the way out
		}
	}

	[Fact]
	public void Pause_Saves_AndInputWaitsHalfASecondOnResume()
	{
		PlayerRun run = Install(0, Grown(3, 5, 5));
		// The click right after resume, within half a second, is ignored: one pick sound and 20
		// money from the first pick only.
		string output = RunThenKill(run, Farm("click ※なめこ_01", "wait 2.2", "pause", "resume", "click ※なめこ_02", "wait 0.3"));
		Assert.Single(Regex.Matches(output, Regex.Escape("[sound] sound/se004")));
		Assert.Equal(20, Saved(run).money);
		// After 0.6 seconds the same slot-2 click is answered at once.
		output = run.run(Farm("pause", "resume", "wait 0.6", "click ※なめこ_02"));
		Assert.Contains("> click ※なめこ_02\n[sound] sound/se004", output);
	}

	/// <summary>A number manager on the digits of common_number.json, as the farm sets it up (in-process).</summary>
	static PMNumberManager Numbers(string name)
	{
		// The anim data is read from common_number.json at a scale of 2.0, on a blank texture;
		// getInstance then returns the manager initialize set up.
		PMNumberManager.InitParam p = new PMNumberManager.InitParam { name = name, shader = Shader.Find("Shader/RaTransVerCol"), texture = new Texture(), animData = new RaAnimData() };
		p.animData.initializeFromJson(((TextAsset)Resources.Load("common_number", typeof(TextAsset))).text, 2.0f);
		PMNumberManager.initialize(-50, new List<PMNumberManager.InitParam> { p });
		return PMNumberManager.getInstance();
	}

	[Fact]
	public void Meshes_RemovedDigitsStopDrawing_AndAFailedAddGetsNoSpritesHandle()
	{
		PMNumberManager numbers = Numbers("digits-removed");
		Mesh digits = GameObject.Find("_digits-removed").GetComponent<MeshFilter>().sharedMesh;
		// One digit sprite gives one quad, six triangle indices after update; removeAll and
		// another update leave the mesh empty.
		numbers.add("D_1", Vector2.zero, 0, 1);
		numbers.update(0);
		Assert.Equal(6, digits.triangles.Length);
		numbers.removeAll();
		numbers.update(0);
		Assert.Empty(digits.triangles);

		// A single nameko texture named "nameko", so an add with any other name has nothing to
		// draw.
		NamekoMeshManager.initialize(Shader.Find("Shader/RaTransVerCol"), new List<NamekoMeshManager.InitParam> { new NamekoMeshManager.InitParam { name = "nameko", texture = new Texture() } }, -300, 999999);
		NamekoMeshManager namekos = NamekoMeshManager.getInstance(0);
		// The failed add must not get the same handle as a real one.
		Assert.NotEqual(namekos.add("no such texture"), namekos.add("nameko"));
	}

	[Fact]
	public void Sprites_AnEndStopsPlayOnce_ACloneDrawsEachAnimInItsOwnMesh_DestroyFreesMeshes_AChildTurnsWithItsParent()
	{
		int ends = 0;
		// The end callback counts calls; it returns false.
		RaAnimSprite sprite = Numbers("digits-sprite").createEffectSprite("D_1", "sprite", e => { ends++; return false; }, null, 0);
		sprite.play("D_1", true);
		sprite.update(0.2f);			// more than three frame times past the one-frame digit
		Assert.Equal(1, ends);
		// A single end call and the sprite no longer playing show that a non-looping play stops at
		// its end.
		Assert.False(sprite.isPlay());

		Texture other = new Texture();
		RaAnimData data = new RaAnimData();
		// A small anim set with one anim, X, added on its own texture so the clone can be seen
		// drawing it.
		data.initializeFromJson("{\"h\":{\"fr\":30},\"ai\":{\"X\":{\"f\":1}},\"ci\":{\"X\":[{\"1\":[\"M\",1,-9,-12,9,-12,-9,12,9,12,0,1,0,1,100]}]}}", 1.0f);
		sprite.addAnim(Shader.Find("Shader/RaTransVerCol"), data, other);
		sprite.clone("sprite-clone", null, null).play("X", true);
		// The clone has one child renderer per anim; exactly one is enabled while X plays, and it
		// must draw with the texture X was added with.
		Renderer shown = GameObject.Find("sprite-clone").transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>()).Single(r => r.enabled);
		Assert.Same(other, shown.sharedMaterial.mainTexture);

		RaSimpleSprite parent = new RaSimpleSprite("simple-parent"), child = new RaSimpleSprite("simple-child");
		child.initialize(Shader.Find("Shader/RaTransVerCol"), new Texture(), 10, 10, 0, 0.5f, 0.5f, 0, 0, 1, 1);
		Mesh mesh = GameObject.Find("simple-child").GetComponent<MeshFilter>().sharedMesh;
		Material material = GameObject.Find("simple-child").GetComponent<Renderer>().sharedMaterial;
		// The parent is turned first; addChild must carry the turn over, giving the child a world
		// z of 90.
		GameObject.Find("simple-parent").transform.localEulerAngles = new Vector3(0, 0, 90);
		parent.addChild(child, true);
		Assert.Equal(90, GameObject.Find("simple-child").transform.eulerAngles.z, 3);
		child.destroy();
		// The frame lets the destruction take effect; a destroyed mesh and material then compare
		// equal to null.
		PlayerLoop.frame();
		Assert.True(mesh == null && material == null);
	}
}
