using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// The shop (Scene_mode01), played as a player does: title, farm, then the shop tab. Each install
/// starts from a save with the farm's tutorial done.
/// </summary>
[Collection("GameData")]
public class ShopTests
{
	static readonly string[] TO_SHOP = ToFarm("2", "click ・お店:有効", "wait 2");
	static readonly string[] TO_FARM = ToFarm("2", "screen");

	static string[] Shop(params string[] script) { return TO_SHOP.Concat(script).ToArray(); }

	/// <summary>An install whose save has this money, species 1..found and the shop's tutorial seen; setup changes the rest.</summary>
	static PlayerRun Install(int money, int found, Action<GameData> setup = null)
	{
		return new PlayerRun(g => {
			g.setMoney(money);
			g.setGameFlagAtIndex(1, 1);
			g.setGameFlagAtIndex((int)Def.FLAG.P_TUTORIAL2, 1);
			for (int type = 1; type <= found; type++) {
				g.setBornFlagAtIndex(type, 1);
			}
			g.grade_check(0);
			if (setup != null) {
				setup(g);
			}
		});
	}

	/// <summary>
	/// The number drawn at row y between x from and to: its digit quads read left to right, a digit
	/// being its column in common_number.json (0.03125 wide).
	/// </summary>
	static string Number(string screen, int y, int from, int to)
	{
		return Digits(screen, @"^_REP_01 x=(-?\d+) y=" + y + @" .* uv=([0-9.]+),", 0, 0.03125, from, to);
	}

	/// <summary>For each of the four slots on screen, which of the item's marks show: "" (none), "lock", "bought", "bought+in use".</summary>
	static string[] Slots(string screen)
	{
		return Enumerable.Range(1, 4).Select(n => {
			string at = "・商品_" + n + ":";
			if (!Regex.IsMatch(screen, "^" + at + "・商品枠 x=-?96 ", RegexOptions.Multiline)) {
				return "-";
			}
			string[] marks = { "ロック", "購入済み", "使用中" };
			return string.Join("+", marks.Where(m => Regex.IsMatch(screen, "^" + at + "・" + m + " x=-?96 ", RegexOptions.Multiline)));
		}).ToArray();
	}

	[Fact]
	public void Enter_ShowsMoneyAndRank_AndLocksTheConsumablesNotUsableNow()
	{
		// the drug has run out since its pair was closed; the life support still runs; no mold
		PlayerRun run = Install(1234, 8, g => { g.setItemFlagAtIndex(34, 0); g.setItemFlagAtIndex(35, 0); g.keepType = 36; g.setKeepTime(600); });
		string[] s = Screens(run.run(Shop("screen", "click ・消耗品:有効", "wait 1.2", "screen", "click ・→:有効", "wait 0.3", "screen")));
		Assert.Contains("Scene_mode01", s[0]);
		Assert.Equal("1234", Number(s[0], -304, -400, 0));
		Assert.Equal("4", Number(s[0], -304, 0, 400));		// 8 species reach the steps 0, 4, 6, 7
		Assert.Equal(new[] { "", "", "ロック", "ロック" }, Slots(s[1]));
		Assert.Equal(new[] { "ロック", "-", "-", "-" }, Slots(s[2]));
	}

	[Fact]
	public void Categories_ShowFourItemsAPage_PagesGoRound_BackReturns_EscapeAtTheTopGoesToTheFarm()
	{
		string[] menu = { "原木", "加湿器", "保温器", "照明器", "消耗品" };
		string[] script = menu.SelectMany(m => new[] { "click ・" + m + ":有効", "wait 1.2", "screen", "click ・戻る:有効", "wait 1" })
			.Concat(new[] { "click ・加湿器:有効", "wait 1.2", "click ・←:有効", "wait 0.3", "click ・商品_3:・商品枠", "wait 0.5", "screen", "click ・→:有効", "wait 0.3", "screen",
				"click ・→:有効", "wait 0.3", "screen", "key Escape", "wait 1", "screen", "key Escape", "wait 1" }).ToArray();
		string output = Install(0, 0).run(Shop(script));
		string[] s = Screens(output);
		// items on the first page and the page count of each category
		Assert.Equal(new[] { "4/1", "4/3", "4/3", "4/3", "4/2" }, s.Take(5).Select(x => Slots(x).Count(v => v != "-") + "/" + Number(x, 286, 100, 200)));
		Assert.All(s.Take(5), x => Assert.Equal("1", Number(x, 286, 0, 100)));
		// ← from the first page goes to the last (two humidifiers), → from the last to the first
		Assert.Equal("3", Number(s[5], 286, 0, 100));
		Assert.Equal(new[] { "ロック", "ロック", "-", "-" }, Slots(s[5]));
		Assert.Null(Text(s[5]));							// the empty third slot still has its collider: nothing happens
		Assert.Equal("1", Number(s[6], 286, 0, 100));
		Assert.Equal(new[] { "購入済み+使用中", "", "ロック", "ロック" }, Slots(s[6]));
		Assert.Equal("2", Number(s[7], 286, 0, 100));
		// the back key closes the items and the top menu is back; at the top it goes to the farm
		Assert.Contains("・加湿器:有効 x=0 ", s[8]);
		Assert.Equal(new[] { "-", "-", "-", "-" }, Slots(s[8]));
		Assert.Contains("[scene] Scene_mode00", s[8]);
	}

	[Fact]
	public void Items_LockedTellsTheSpeciesNeeded_DevelopBuysAndEquips_WithoutMoneyRefuses_EquippedIsNotSoldAgain()
	{
		string output = Install(300, 0).run(Shop("click ・加湿器:有効", "wait 1.2",
			"click ・商品_3:・商品枠", "wait 0.5", "screen", "click ・ＯＫ:有効", "wait 0.8",
			"click ・商品_2:・商品枠", "wait 0.5", "screen", "click ・ＯＫ:有効", "wait 0.8", "screen",
			"click ・はい:有効", "wait 0.8", "screen", "click ・はい:有効", "wait 0.8", "screen", "click ・ＯＫ:有効", "wait 0.8",
			"click ・商品_2:・商品枠", "wait 0.5", "screen",
			"click ・戻る:有効", "wait 1", "click ・保温器:有効", "wait 1.2",
			"click ・商品_2:・商品枠", "wait 0.5", "click ・ＯＫ:有効", "wait 0.8", "click ・はい:有効", "wait 0.8", "screen",
			"click ・ＯＫ:有効", "wait 0.8", "screen", "click ・栽培:有効", "wait 1.5", "screen"));
		string[] s = Screens(output);
		Assert.Equal("Locked.\\nFind 4 kinds of namekos\\nto unlock this item.", Text(s[0]));
		Assert.StartsWith("Humidifier.", Text(s[1]));
		Assert.Equal("Develop this item?", Text(s[2]));
		// Yes: 240 paid, the item bought, then asked to use it
		Assert.Equal("Developed!\\nUse it now?", Text(s[3]));
		Assert.Equal("60", Number(s[3], -304, -400, 0));
		Assert.Equal(new[] { "購入済み+使用中", "購入済み", "ロック", "ロック" }, Slots(s[3]));
		Assert.Equal("The equipment is set.", Text(s[4]));
		Assert.Equal(new[] { "購入済み", "購入済み+使用中", "ロック", "ロック" }, Slots(s[4]));
		// the item in use: no dialog
		Assert.Null(Text(s[5]));
		// a heater for 240 with 60 left
		Assert.Equal("You don't have enough money.", Text(s[6]));
		Assert.Equal("60", Number(s[7], -304, -400, 0));
		Assert.Equal(new[] { "購入済み+使用中", "", "ロック", "ロック" }, Slots(s[7]));
		Assert.Matches("(?m)^・加湿器 .* tex=mode00/plant/p_humidifier_02 ", s[8]);
	}

	[Fact]
	public void Equipping_SetsTheLogHeaterAndLight_SeenOnTheFarm()
	{
		// bought before, not in use: the log that needs 7 species, the second heater and light
		string[] script = new[] { "原木", "保温器", "照明器" }.SelectMany(m => new[] { "click ・" + m + ":有効", "wait 1.2",
			"click ・商品_2:・商品枠", "wait 0.5", "click ・ＯＫ:有効", "wait 0.8", "screen", "click ・はい:有効", "wait 0.8",
			"click ・ＯＫ:有効", "wait 0.8", "screen", "click ・戻る:有効", "wait 1" }).ToArray();
		string[] s = Screens(Install(0, 7, g => { g.setItemFlagAtIndex(1, 2); g.setItemFlagAtIndex(25, 2); g.setItemFlagAtIndex(15, 2); })
			.run(Shop(script.Concat(new[] { "click ・栽培:有効", "wait 1.5", "screen" }).ToArray())));
		for (int i = 0; i < 6; i += 2) {
			Assert.Equal("Switch to this equipment?", Text(s[i]));
			Assert.Equal(new[] { "購入済み", "購入済み+使用中" }, Slots(s[i + 1]).Take(2));
		}
		Assert.Matches("(?m)^画像 .* tex=mode00/plant/p_wood_02a ", s[6]);
		Assert.Matches("(?m)^・保温器 .* tex=mode00/plant/p_heater_02 ", s[6]);
		Assert.Matches("(?m)^・照明器 .* tex=mode00/plant/p_light_02 ", s[6]);
	}

	[Fact]
	public void Consumables_AskThenTakeThePrice_StartTheirTime_KillTheMold_AndRefuseWhenActiveOrNoMold()
	{
		PlayerRun run = Install(5000, 0, g => { g.moldStep = 1; g.setMoldItemIndex(0, 0.5f); g.setGameFlagAtIndex(5, 1); });
		string[] buy = { "wait 0.5", "click ・ＯＫ:有効", "wait 0.8", "click ・はい:有効", "wait 0.8" };
		string[] refuse = { "wait 0.5", "screen", "click ・ＯＫ:有効", "wait 0.8" };
		string[] s = Screens(run.run(Shop(new[] { "click ・消耗品:有効", "wait 1.2",
			"click ・商品_1:・商品枠", "wait 0.5", "screen", "click ・ＯＫ:有効", "wait 0.8", "screen", "click ・いいえ:有効", "wait 0.8", "screen",
			"click ・商品_1:・商品枠" }.Concat(buy).Concat(new[] { "screen", "click ・商品_2:・商品枠" }).Concat(refuse)
			.Concat(new[] { "click ・商品_3:・商品枠" }).Concat(buy).Concat(new[] { "screen", "click ・商品_4:・商品枠" }).Concat(refuse)
			.Concat(new[] { "click ・→:有効", "wait 0.3", "click ・商品_1:・商品枠" }).Concat(buy).Concat(new[] { "screen", "click ・商品_1:・商品枠" }).Concat(refuse)
			.Concat(new[] { "click ・栽培:有効", "wait 1.5", "screen" }).ToArray())));
		Assert.Equal("Nutrient.\\nIt works for 60 minutes.", Text(s[0]));
		Assert.Equal("It costs money.\\nBuy and use it?", Text(s[1]));
		// No: nothing taken
		Assert.Equal("5000", Number(s[2], -304, -400, 0));
		Assert.Equal(new[] { "", "", "", "" }, Slots(s[2]));
		// the nutrient: 800, both nutrients locked while it works
		Assert.Equal("4200", Number(s[3], -304, -400, 0));
		Assert.Equal(new[] { "ロック", "ロック", "", "" }, Slots(s[3]));
		Assert.Equal("This is already working.\\nYou can't use another one yet.", Text(s[4]));
		// the half-day life support: 250, both locked
		Assert.Equal("3950", Number(s[5], -304, -400, 0));
		Assert.Equal(new[] { "ロック", "ロック", "ロック", "ロック" }, Slots(s[5]));
		Assert.Equal("This is already working.\\nYou can't use another one yet.", Text(s[6]));
		// the mold slayer: 30, then no mold left to kill
		Assert.Equal("3920", Number(s[7], -304, -400, 0));
		Assert.Equal(new[] { "ロック", "-", "-", "-" }, Slots(s[7]));
		Assert.Equal("There is no mold on the log.\\nYou don't need this now.", Text(s[8]));
		// the farm shows the drink and the life support working, and a clean log
		Assert.Matches("(?m)^・ドリンク ", s[9]);
		Assert.Matches("(?m)^・生命維持装置 ", s[9]);
		Assert.Matches("(?m)^画像 .* tex=mode00/plant/p_wood_01a ", s[9]);
	}

	[Fact]
	public void Tutorial_IsOfferedOnTheFirstVisit_YesShowsTheShopGuide_NoSaysLater_NotOfferedAgain()
	{
		Action<GameData> firstVisit = g => g.setGameFlagAtIndex((int)Def.FLAG.P_TUTORIAL2, 0);
		string[] s = Screens(Install(0, 0, firstVisit).run(Shop("screen", "click ・はい:有効", "wait 1", "screen", "click ・戻る/判定", "wait 1.5", "screen",
			"click ・ＯＫ:有効", "wait 0.8", "click ・栽培:有効", "wait 2", "click ・お店:有効", "wait 2", "screen")));
		Assert.Equal("Welcome to the shop!\\nRead how the shop works?", Text(s[0]));
		Assert.Contains("_NMesh_Texture_is_tutorial x=0 y=17 tex=mode03/tutorial_en a=1.00 uv=0.625,0.000", s[1]);	// the shop's page
		Assert.Equal("You can read it again\\nany time from the Help tab.", Text(s[2]));
		Assert.DoesNotMatch("(?m)^_NMesh_Texture_is_tutorial ", s[2]);
		Assert.Contains("Scene_mode01", s[3]);
		Assert.Null(Text(s[3]));
		s = Screens(Install(0, 0, firstVisit).run(Shop("click ・いいえ:有効", "wait 0.8", "screen")));
		Assert.Equal("You can read it later\\nfrom the Help tab.", Text(s[0]));
	}

	[Fact]
	public void LeavingByATab_Pause_AndQuit_SaveTheShop_WhileAKillRightAfterDoesNot()
	{
		// the second humidifier is bought; setting it to use saves nothing by itself
		string[] equip = Shop("click ・加湿器:有効", "wait 1.2", "click ・商品_2:・商品枠", "wait 0.5", "click ・ＯＫ:有効", "wait 0.8",
			"click ・はい:有効", "wait 0.8", "click ・ＯＫ:有効", "wait 0.8");
		string[][] ends = { new[] { "click ・栽培:有効", "wait 1.5" }, new[] { "pause" }, new[] { "quit" }, new string[0] };
		PlayerRun[] runs = ends.Select(e => Install(0, 0, g => g.setItemFlagAtIndex(5, 2))).ToArray();
		System.Threading.Tasks.Parallel.For(0, ends.Length, i => {
			if (ends[i].Contains("quit")) {
				runs[i].run(equip.Concat(ends[i]).ToArray());
			} else {
				RunThenKill(runs[i], equip.Concat(ends[i]).ToArray());
			}
		});
		string[] farms = new string[ends.Length];
		System.Threading.Tasks.Parallel.For(0, ends.Length, i => farms[i] = runs[i].run(TO_FARM));
		Assert.Equal(new[] { "02", "02", "02", "01" }, farms.Select(f => Regex.Match(f, "(?m)^・加湿器 .* tex=mode00/plant/p_humidifier_(..) ").Groups[1].Value));
	}
}
