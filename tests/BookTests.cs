using System;
using System.Linq;
using Xunit;
using static PlayerRun;

/// <summary>
/// The book (Scene_mode02), played as a player does: title, farm, then the book tab. Each install
/// starts from a save with the farm's tutorial (and, unless a test says otherwise, the book's) done.
/// </summary>
[Collection("GameData")]
public class BookTests
{
	static readonly string[] TO_BOOK = ToFarm("1.5", "click ・図鑑:有効", "wait 1.5");

	static string[] Book(params string[] script) { return TO_BOOK.Concat(script).ToArray(); }

	/// <summary>An install whose save has the given born flags (index = species), completion stage and book tutorial flag.</summary>
	static PlayerRun Install(int[] born, int stage = 0, int tutorial = 1, Action<GameData> setup = null)
	{
		return new PlayerRun(g => {
			g.setGameFlagAtIndex(1, 1);
			g.setGameFlagAtIndex(3, tutorial);
			g.setGameFlagAtIndex(4, stage);
			for (int type = 1; type < born.Length; type++) {
				g.setBornFlagAtIndex(type, born[type]);
			}
			if (setup != null) {
				setup(g);
			}
		});
	}

	/// <summary>Born flags for species 1..60: the first found ones at flag, the rest unknown.</summary>
	static int[] Found(int count, int flag = 2)
	{
		return Enumerable.Range(0, 61).Select(t => 1 <= t && t <= count ? flag : 0).ToArray();
	}

	/// <summary>The harvest count in the open details: the digit quads on screen, left to right (digit n at u 0.5 + n/64).</summary>
	static string Harvest(string screen)
	{
		return Digits(screen, @"^_NMesh_Texture_is_number_1 x=(-?\d+) .* uv=([0-9.]+),", 0.5, 1.0 / 64, -319, 319);
	}

	static int Count(string screen, string start) { return screen.Split('\n').Count(l => l.StartsWith(start)); }

	[Fact]
	public void Enter_ShowsSixAPage_FoundUnknownNew_PagesAndCompletion()
	{
		int[] born = Found(3);
		born[1] = 1;
		string output = Install(born).run(Book("screen", "quit"));
		string s = Screens(output).Last();
		Assert.Contains("Scene_mode02", s);
		Assert.All(Enumerable.Range(1, 6), i => Assert.Contains("なめこ_" + i + ":サムネイル:本体 x=" + ((i - 1) % 3 - 1) * 160 + " y=" + (i <= 3 ? 162 : -78)
			+ " tex=nameko/en/nameko0" + (i == 1 ? "1a" : "" + i) + "_en", s));
		// found ones show their name, unknown ones don't; only the new one carries NEW
		Assert.Contains("なめこ_3:名前 ", s);
		Assert.DoesNotContain("なめこ_4:名前 ", s);
		Assert.Single(s.Split('\n'), l => l.Contains(":NEW "));
		Assert.Contains("なめこ_1:NEW ", s);
		// one digit for the page total (5); 3 of the first 30 is 10 %: two digits
		Assert.Equal(1, Count(s, "_REP_01 x=14 y=306 "));
		Assert.Equal(2, Count(s, "CompParNum_"));
	}

	[Fact]
	public void Arrows_PageRound_FivePagesBeforeTheBookIsExpanded()
	{
		string[] s = Screens(Install(Found(3)).run(Book("click ・←:有効", "wait 0.5", "screen", "click ・→:有効", "wait 0.5", "screen", "click ・→:有効", "wait 0.5", "screen", "quit")));
		Assert.Contains("なめこ_1:サムネイル:本体 x=-160 y=162 tex=nameko/en/nameko25_en", s[0]);
		Assert.Contains("なめこ_6:サムネイル:本体 x=160 y=-78 tex=nameko/en/nameko30_en", s[0]);
		Assert.Contains("なめこ_1:サムネイル:本体 x=-160 y=162 tex=nameko/en/nameko01a_en", s[1]);
		Assert.Contains("なめこ_1:サムネイル:本体 x=-160 y=162 tex=nameko/en/nameko07_en", s[2]);
	}

	[Fact]
	public void Expanded_TenPages_CompletionOutOfSixty()
	{
		string[] s = Screens(Install(Found(3), 2).run(Book("screen", "click ・←:有効", "wait 0.5", "screen", "quit")));
		// two digits for the page total (10); 3 of 60 is 5 %: one digit
		Assert.Equal(1, Count(s[0], "_REP_01 x=0 y=306 "));
		Assert.Equal(1, Count(s[0], "_REP_01 x=28 y=306 "));
		Assert.Equal(1, Count(s[0], "CompParNum_"));
		Assert.Contains("なめこ_1:サムネイル:本体 x=-160 y=162 tex=nameko/en/nameko55_en", s[1]);
		Assert.Contains("なめこ_6:サムネイル:本体 x=160 y=-78 tex=nameko/en/nameko60_en", s[1]);
	}

	[Fact]
	public void Details_OpenOnAFoundOne_ShowHarvestCount_ClearNew_Share_BackAndEscapeClose()
	{
		int[] born = Found(2);
		born[1] = 1;
		PlayerRun run = Install(born, 0, 1, g => g.setCropFlagAtIndex(1, 12));
		string output = run.run(Book("click ※なめこ_3", "wait 1", "screen", "click ※なめこ_1", "wait 1", "screen", "click ・ＳＮＳボタン", "wait 1.5",
			"click ・戻る:有効", "wait 1", "screen", "click ※なめこ_2", "wait 1", "screen", "key Escape", "wait 1", "screen", "quit"));
		string[] s = Screens(output);
		// an unknown one opens nothing; no share button while closed
		Assert.DoesNotContain("_NMesh_Texture_is_nameko_1", s[0]);
		Assert.DoesNotContain("・ＳＮＳボタン ", s[0]);
		// species 1: its picture, 12 harvested (digits 1 and 2), NEW gone, share button
		Assert.Matches(@"_NMesh_Texture_is_nameko_1 x=\S+ y=\S+ tex=nameko/en/nameko01a_en", s[1]);
		Assert.Equal("12", Harvest(s[1]));
		Assert.DoesNotContain("なめこ_1:NEW ", s[1]);
		Assert.Contains("・ＳＮＳボタン ", s[1]);
		Assert.Contains("[share] Look at the namekos I found for my nameko book! https://farm.example/app", output);
		Assert.DoesNotContain("_NMesh_Texture_is_nameko_1", s[2]);
		Assert.Matches(@"_NMesh_Texture_is_nameko_1 x=\S+ y=\S+ tex=nameko/en/nameko02_en", s[3]);
		// the back key closes the details and stays in the book
		Assert.DoesNotContain("_NMesh_Texture_is_nameko_1", s[4]);
		Assert.Contains("Scene_mode02", s[4]);
		Assert.DoesNotContain("[scene] ", output.Split("> key Escape")[1]);
	}

	[Fact]
	public void Complete_WithTheFirstThirty_SaysSoAndExpandsTheBook_Once()
	{
		string[] s = Screens(Install(Found(30)).run(Book("wait 0.5", "screen", "click ・ＯＫ:有効", "wait 1", "click ・コンプリート", "wait 1.5", "click ・ＯＫ:有効", "wait 1.2",
			"screen", "click ・ＯＫ:有効", "wait 1.2", "click ・栽培:有効", "wait 1.5", "click ・図鑑:有効", "wait 1.5", "screen", "quit")));
		Assert.Contains("・コンプリート x=0 y=0 ", s[0]);
		Assert.Contains("text canvasText: \"Complete!\\nYou found the first 30 kinds of namekos!\"", s[0]);
		Assert.Contains("text canvasText: \"You can see the completion screen again\\nwith Complete on the title screen.\"", s[1]);
		// back in the book: ten pages, 30 of 60 is 50 %, no event again
		Assert.Equal(1, Count(s[2], "_REP_01 x=28 y=306 "));
		Assert.Equal(2, Count(s[2], "CompParNum_"));
		Assert.DoesNotContain("canvasText", s[2]);
	}

	[Fact]
	public void FullComplete_WithAllSixty_BannerOpensItsUrl_BackEndsIt_Once()
	{
		string output = Install(Found(60), 2).run(Book("wait 0.5", "screen", "click ・ＯＫ:有効", "wait 1", "click ・フルコンプ", "wait 1.5", "screen",
			"click ・図鑑クリアバナー:有効", "wait 1.5", "click ・フルコンブ戻る選択", "wait 1", "key Escape", "wait 1.5", "click ・図鑑:有効", "wait 1.5", "screen", "quit"));
		string[] s = Screens(output);
		Assert.Contains("・フルコンプ x=0 y=0 ", s[0]);
		Assert.Contains("text canvasText: \"Full complete!\\nYou found all 60 kinds of namekos!\"", s[0]);
		Assert.Contains("・図鑑クリアバナー:有効 ", s[1]);
		Assert.Contains("・フルコンブ戻る有効 ", s[1]);
		Assert.Single(output.Split('\n'), l => l.StartsWith("[open url] "));
		// back ends it: the back key leaves for the farm as usual, and the event is not played again
		Assert.Contains("[scene] Scene_mode00", output);
		Assert.Contains("Scene_mode02", s[2]);
		Assert.DoesNotContain("canvasText", s[2]);
	}

	[Fact]
	public void FullComplete_BackKeyDuringIt_GoesToTheTitle()
	{
		string output = Install(Found(60), 2).run(Book("wait 0.5", "click ・ＯＫ:有効", "wait 1", "key Escape", "wait 0.2", "quit"));
		Assert.Contains("[scene] Scene_title", output.Split("> key Escape")[1].Split("> wait")[0]);
	}

	[Fact]
	public void TabsAndBackKey_SaveAndLeave()
	{
		PlayerRun run = Install(Found(1, 1));
		string first = RunThenKill(run, Book("click ※なめこ_1", "wait 1", "click ・戻る:有効", "wait 1", "click ・お店:有効", "wait 1.5"));
		Assert.Contains("[scene] Scene_mode01", first);
		string output = run.run(Book("screen", "key Escape", "wait 1.5", "click ・図鑑:有効", "wait 1.5", "click ・解説:有効", "wait 1.5", "quit"));
		// the NEW cleared before leaving was saved on the way out
		Assert.Contains("なめこ_1:名前 ", Screens(output)[0]);
		Assert.DoesNotContain("なめこ_1:NEW ", Screens(output)[0]);
		string after = output.Split("> key Escape")[1];
		Assert.Equal(new[] { "Scene_mode00", "Scene_mode02", "Scene_mode03" }, after.Split('\n').Where(l => l.StartsWith("[scene] ")).Select(l => l.Substring(8).Trim()));
	}

	[Fact]
	public void Tutorial_OfferedOnTheFirstVisit_LaterSaysTheBooksText_NotOfferedAgain()
	{
		string[] s = Screens(Install(Found(1), 0, 0).run(Book("wait 0.5", "screen", "click ・いいえ:有効", "wait 1.2", "screen", "click ・ＯＫ:有効", "wait 1",
			"click ・栽培:有効", "wait 1.5", "click ・図鑑:有効", "wait 2", "screen", "quit")));
		Assert.Contains("text canvasText: \"Welcome to the nameko book!\\nRead how the book works?\"", s[0]);
		Assert.Contains("text canvasText: \"You can read about the book later\\nfrom the Help tab.\"", s[1]);
		Assert.Contains("Scene_mode02", s[2]);
		Assert.DoesNotContain("canvasText", s[2]);
	}

	[Fact]
	public void Tutorial_Read_ShowsTheBooksPage_ThenSaysItCanBeReadAgain()
	{
		string[] s = Screens(Install(Found(1), 0, 0).run(Book("wait 0.5", "click ・はい:有効", "wait 1.5", "screen", "click ・戻る/判定", "wait 1.5", "screen", "quit")));
		// the picture book's page of the guide
		Assert.Matches(@"_NMesh_Texture_is_tutorial x=\S+ y=\S+ tex=mode03/tutorial_en a=1.00 uv=0.625,0.563", s[0]);
		Assert.DoesNotContain("_NMesh_Texture_is_tutorial", s[1]);
		Assert.Contains("text canvasText: \"You can read about the book again\\nany time from the Help tab.\"", s[1]);
	}

	[Fact]
	public void DiscoveryBanner_OnTheFarm_OpensTheBookOnThatSpecies()
	{
		PlayerRun run = Install(Found(0), 0, 1, g => {
			GameDataNameko n = (GameDataNameko)g.namekoItems[0];
			n.type = 16; n.mode = 1; n.bornDate = DateTime.Now.AddMinutes(-30); n.deadDate = DateTime.Now.AddHours(5);
		});
		string[] farm = TO_BOOK.Take(5).ToArray();
		string[] s = Screens(run.run(farm.Concat(new[] { "click ※なめこ_01", "wait 3.5", "click NewNamekoDiscoverButton", "wait 1.5", "screen", "quit" }).ToArray()));
		// page 3 (13..18), species 16 in the fourth place, new
		Assert.Contains("Scene_mode02", s[0]);
		Assert.Contains("なめこ_1:サムネイル:本体 x=-160 y=162 tex=nameko/en/nameko13_en", s[0]);
		Assert.Contains("なめこ_4:NEW ", s[0]);
		Assert.Contains("なめこ_4:名前 x=-160 y=-152 tex=nameko/en/nameko16_en", s[0]);
	}
}
