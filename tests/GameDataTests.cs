/*
 * Checks GameData's time-driven rules and its save round trip in-process. The static constructor
 * gives the tests a data folder of their own unless one is set. Pass moves every game and nameko
 * date back by a span and then calls secUpDate, so elapsed time is applied exactly as if the
 * player had been away; Harvest empties the slots and passes 90 minutes to refill them, which the
 * species test uses to draw namekos by the thousand. The save tests write through DataSave, read
 * back into a fresh game from NewGame, and corrupt one PlayerPrefs slot to check the fallback.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>
/// GameData's rules and the save that keeps them. Time passes by moving every date of the game
/// back, as if the player had been away that long.
/// </summary>
[Collection("GameData")]
public class GameDataTests
{
	static GameDataTests()
	{
		// Only when unset, so a folder chosen outside wins; the process id keeps runs going at the
		// same time apart.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR"))) {
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "gamedata-tests-" + Environment.ProcessId));
		}
	}

	static void Pass(GameData g, TimeSpan t, ArrayList effects = null)
	{
		// Dates first, then secUpDate, which is the step that sees the elapsed time; the nameko
		// dates move too so their age matches the game's.
		g.gameDate -= t; g.bornDate -= t; g.moldDate -= t; g.feedDate -= t; g.goneDate -= t;
		foreach (GameDataNameko n in g.namekoItems) { n.bornDate -= t; n.deadDate -= t; }
		g.secUpDate(effects);
	}

	static GameDataNameko[] Namekos(GameData g) { return g.namekoItems.Cast<GameDataNameko>().ToArray(); }
	static int Born(GameData g) { return Namekos(g).Count(n => n.type != 0); }
	static float[] Molds(GameData g) { return g.moldItems.Cast<float>().ToArray(); }

	/// <summary>Clears the slots and lets enough time pass for all of them to fill again.</summary>
	static GameDataNameko[] Harvest(GameData g)
	{
		// Type 0 empties a slot; bornDate is reset so the 90 minutes count from now and, as the
		// summary states, are enough to fill all slots.
		foreach (GameDataNameko n in g.namekoItems) { n.type = 0; }
		g.bornDate = DateTime.Now;
		Pass(g, TimeSpan.FromMinutes(90));
		return Namekos(g);
	}

	[Fact]
	public void TimePassing_NamekosAppearAndGrow_MoldComes_FoodRunsOut()
	{
		GameData g = NewGame();
		g.setFeedType(1);
		Pass(g, TimeSpan.FromMinutes(30));
		GameDataNameko[] born = Namekos(g).Where(n => n.type != 0).ToArray();
		Assert.NotEmpty(born);
		Assert.All(born, n => { Assert.Equal(0, n.mode); Assert.InRange(n.type, 1, 30); Assert.True(n.bornDate < n.deadDate && n.bornDate <= DateTime.Now); });
		Assert.Equal(1, g.feedType);
		Assert.Equal(0, g.moldStep);

		foreach (GameDataNameko n in born) { n.mode = 1; }	// the farm grows them
		Pass(g, TimeSpan.FromDays(1));
		// After a day the grown namekos have withered, the 27 slots have filled again, the food is
		// gone and mold has come.
		Assert.DoesNotContain(Namekos(g), n => n.type != 0 && n.mode == 1);	// withered, slots refilled
		Assert.Equal(27, Born(g));
		Assert.All(Namekos(g), n => Assert.True(n.deadDate > DateTime.Now));
		Assert.Equal(0, g.feedType);
		Assert.NotEqual(0, g.moldStep);
		Assert.Contains(Molds(g), m => m > 0f);
	}

	static void SetEveryField(GameData g, DateTime d)
	{
		// A distinct value per field, dates apart by distinct ticks and doubles with many digits,
		// so a swapped pair of fields or any lost precision shows up after loading.
		g.money = 12345; g.growStep = 7; g.feedType = 3; g.woodType = 2; g.lightType = 17; g.heatType = 29; g.humiType = 8;
		g.moldStep = 2; g.drugType = 35; g.keepType = 37; g.isTelvotroRestored = 1;
		g.gameDate = d.AddTicks(1); g.feedDate = d.AddTicks(2); g.goneDate = d.AddTicks(3); g.bornDate = d.AddTicks(4);
		g.woodDate = d.AddTicks(5); g.moldDate = d.AddTicks(6); g.lastServerBackUp = d.AddTicks(7);
		g.deadTime = 1.0 / 3.0; g.drugTime = 59.98333333333; g.keepTime = 1234.56789;
		GameDataNameko n = Namekos(g)[5];
		n.image = 2; n.type = 1; n.mode = 1; n.effect = 1; n.bornDate = d.AddTicks(8); n.deadDate = d.AddTicks(9);
		g.setMoldItemIndex(0, 0.5f); g.setMoldItemIndex(2, 0.25f);
		g.setGameFlagAtIndex(5, 1); g.setBornFlagAtIndex(60, 2); g.setItemFlagAtIndex(39, 1); g.setCropFlagAtIndex(60, 99);
		g.telvotroDistgameDate = 11; g.telvotroDistfeedDate = 12; g.telvotroDistgoneDate = 13; g.telvotroDistbornDate = 14; g.telvotroDistmoldDate = 15;
	}

	[Fact]
	public void SaveThenLoad_GivesEveryFieldBack()
	{
		GameData g = NewGame();
		DataSave save = new DataSave();		// made before the changes: readGameData must pick them all up
		DateTime d = new DateTime(2020, 1, 2, 3, 4, 5);
		SetEveryField(g, d);
		GameData expected = g;
		// readGameData copies the current GameData into the save object, including the changes
		// made after it was created.
		save.readGameData();
		save.save();

		// NewGame resets the game; load must then bring every field back into it.
		g = NewGame();
		new DataSave().load();
		Assert.Equal(new object[] { 12345, 7, 3, 2, 17, 29, 8, 2, 35, 37, 1 },
			new object[] { g.money, g.growStep, g.feedType, g.woodType, g.lightType, g.heatType, g.humiType, g.moldStep, g.drugType, g.keepType, g.isTelvotroRestored });
		Assert.Equal(Enumerable.Range(1, 7).Select(i => d.AddTicks(i)),
			new[] { g.gameDate, g.feedDate, g.goneDate, g.bornDate, g.woodDate, g.moldDate, g.lastServerBackUp });
		Assert.Equal(new[] { 1.0 / 3.0, 59.98333333333, 1234.56789 }, new[] { g.deadTime, g.drugTime, g.keepTime });
		GameDataNameko n = Namekos(g)[5];
		// The slot index comes back as well: slot 5 reads 5.
		Assert.Equal(new object[] { 5, 2, 1, 1, 1, d.AddTicks(8), d.AddTicks(9) }, new object[] { n.index, n.image, n.type, n.mode, n.effect, n.bornDate, n.deadDate });
		Assert.Equal(new[] { 0.5f, 0f, 0.25f }, Molds(g));
		Assert.Equal(expected.gameFlag, g.gameFlag);
		Assert.Equal(expected.bornFlag, g.bornFlag);
		Assert.Equal(expected.itemFlag, g.itemFlag);
		Assert.Equal(expected.cropFlag, g.cropFlag);
		Assert.Equal(new long[] { 11, 12, 13, 14, 15 },
			new[] { g.telvotroDistgameDate, g.telvotroDistfeedDate, g.telvotroDistgoneDate, g.telvotroDistbornDate, g.telvotroDistmoldDate });
	}

	[Fact]
	public void Load_FallsBackToSlot2_WhenSlot1IsCorrupt()
	{
		GameData g = NewGame();
		g.setMoney(777);
		g.timingSave();
		// Slot 2's text is kept to check below that loading from it leaves it untouched.
		string slot2 = PlayerPrefs.GetString("SaveData2_d");
		string[] words = PlayerPrefs.GetString("SaveData1_d").Split(',');
		words[1] = (uint.Parse(words[1]) + 1).ToString();	// the money word: the sum and CRC no longer match
		PlayerPrefs.SetString("SaveData1_d", string.Join(",", words));

		g = NewGame();
		new DataSave().load();
		// Slot 1 fails its checks, so the money comes from slot 2.
		Assert.Equal(777, g.money);
		Assert.Equal(slot2, PlayerPrefs.GetString("SaveData2_d"));
	}

	[Fact]
	public void Births_ComeFasterWithFoodAndBetterEquipment()
	{
		int[] births = new int[3];
		for (int i = 0; i < 3; i++) {
			GameData g = NewGame();
			if (1 == i) { g.setFeedType(1); }
			// The third case raises humidity, light and heat equipment together, with no food.
			if (2 == i) { g.humiType = 13; g.lightType = 23; g.heatType = 33; }
			Pass(g, TimeSpan.FromMinutes(20));
			births[i] = Born(g);
		}
		// Strictly more births in each case over the same 20 minutes; the message shows the three
		// counts if not.
		Assert.True(0 < births[0] && births[0] < births[1] && births[1] < births[2], string.Join(",", births));
	}

	[Fact]
	public void Species_FollowTheEquipment_TheBookStage_AndTheRareRate()
	{
		GameData g = NewGame();
		for (int i = 0; i < 20; i++) {
			Assert.All(Harvest(g), n => Assert.Contains(n.type, new[] { 1, 3 }));	// the cheapest only
		}

		// Top equipment, with food set each round, allows every type from 1 to 30.
		g.woodType = 3; g.humiType = 13; g.lightType = 23; g.heatType = 33;
		for (int i = 0; i < 40; i++) {
			g.setFeedType(1);
			Assert.All(Harvest(g), n => Assert.InRange(n.type, 1, 30));		// 31..60 after the first book
		}

		// Book stage 2 and the raised rare rate let types 31 to 60 appear as well.
		g.setGameFlagAtIndex(4, 2);
		g.DebugRareRateUp();
		int[] seen = new int[61];
		int special = 0;
		for (int i = 0; i < 400; i++) {
			g.setFeedType(1);
			foreach (GameDataNameko n in Harvest(g)) {
				seen[n.type]++;
				special += n.effect;
				// Only type 1 gets another picture, and then below 4.
				Assert.True(n.image == 0 || (n.type == 1 && n.image < 4));
			}
		}
		Assert.All(Enumerable.Range(1, 60), t => Assert.True(seen[t] > 0, "species " + t));
		// 400 harvests of 27 namekos at 1 in 32 give about 400 * 27 / 32 = 337 specials; the range
		// allows half to double, 168 to 674.
		Assert.InRange(special, 400 * 27 / 32 / 2, 400 * 27 / 32 * 2);		// 1 in SPECIAL_EFFECT_RATE
	}

	[Fact]
	public void Withering_WaitsForLifeSupport_SparesPicking_AndHidesTheEffect()
	{
		GameData g = NewGame();
		// Births a month ahead keep the slots from filling during the test.
		g.bornDate = DateTime.Now.AddDays(30);	// no births in the way
		GameDataNameko[] n = Namekos(g);
		n[0].type = 5; n[0].mode = 1; n[0].effect = 1; n[0].deadDate = DateTime.Now.AddMinutes(10);
		n[1].type = 6; n[1].mode = 2; n[1].deadDate = DateTime.Now.AddMinutes(10);
		// The life-support time runs in minutes: 720 less the two hours passed leaves just under
		// 600.
		g.keepType = 36; g.setKeepTime(720);
		// One GameObject per slot; effects[0] is slot 0's special effect, shown while the nameko
		// lives.
		ArrayList effects = new ArrayList(Enumerable.Range(0, 27).Select(i => new GameObject("effect" + i)).ToArray());

		Pass(g, TimeSpan.FromHours(2), effects);
		Assert.Equal(5, n[0].type);
		Assert.InRange(g.keepTime, 599.0, 600.0);
		Assert.True(((GameObject)effects[0]).activeSelf);

		Pass(g, TimeSpan.FromHours(11), effects);		// the life-support runs out after 10 of them
		// Eleven more hours, 660 minutes, pass the 600 left, so the life-support ends and slot 0
		// withers with its effect hidden.
		Assert.Equal(new[] { 0, 0 }, new[] { g.keepType, (int)g.keepTime });
		Assert.Equal(0, n[0].type);
		Assert.False(((GameObject)effects[0]).activeSelf);
		Assert.Equal(6, n[1].type);						// being picked: the farm ends it
	}

	[Fact]
	public void DrugAndFood_RunDown()
	{
		GameData g = NewGame();
		// 60 minutes of drug: after 30 just under 30 remain, and after 31 more it is gone.
		g.drugType = 34; g.setDrugTime(60);
		g.setFeedType(2);
		Assert.True(g.goneDate > g.feedDate && g.feedDate <= DateTime.Now);
		Pass(g, TimeSpan.FromMinutes(30));
		Assert.Equal(34, g.drugType);
		Assert.InRange(g.drugTime, 29.9, 30.0);
		Pass(g, TimeSpan.FromMinutes(31));
		Assert.Equal(new[] { 0, 0 }, new[] { g.drugType, (int)g.drugTime });
		Assert.Equal(2, g.feedType);
		// Passing exactly to goneDate is enough for the food to run out.
		Pass(g, g.goneDate - DateTime.Now);
		Assert.Equal(0, g.feedType);
	}

	[Fact]
	public void Mold_SparesTheMoldProofLog_SpreadsToThree_AndIsKilled()
	{
		GameData g = NewGame();
		// Wood type 1 keeps mold away over two days.
		g.woodType = 1;
		Pass(g, TimeSpan.FromDays(2));
		Assert.Equal(0, g.moldStep);

		g.woodType = 0;
		// moldDate is reset so the two days count from now; they are enough for all three spots to
		// reach 1.
		g.moldDate = DateTime.Now;
		Pass(g, TimeSpan.FromDays(2));
		Assert.Equal(3, g.moldStep);
		Assert.Equal(new[] { 1f, 1f, 1f }, Molds(g));

		g.moldKillerAtIndex(0);
		g.moldKillerAtIndex(1);
		// moldStep drops to 0 only once the last mold is killed.
		Assert.Equal(3, g.moldStep);
		g.moldKillerAtIndex(2);
		Assert.Equal(0, g.moldStep);
		Pass(g, TimeSpan.FromHours(1));
		// The killed molds read 0 after the next update.
		Assert.Equal(new[] { 0f, 0f, 0f }, Molds(g));

		Pass(g, TimeSpan.FromDays(1));
		Assert.NotEqual(0, g.moldStep);
		// moldKiller clears every mold and the step at once.
		g.moldKiller();
		Assert.Equal(0, g.moldStep);
		Assert.Equal(new[] { 0f, 0f, 0f }, Molds(g));
		g.setMoldItemIndex(1, 5f);
		// Mold values are capped at 1: a set of 5 reads back 1.
		Assert.Equal(1f, g.moldItemAtIndex(1));
	}

	[Fact]
	public void Grade_OpensItemsBySpeciesFound_AndCompletion()
	{
		GameData g = NewGame();
		Assert.Equal(0, g.grade());
		// A new game starts at grade 0 with these items already at 2 or 1.
		Assert.Equal(new[] { 2, 0, 2, 1, 2, 1, 2, 1, 0 }, new[] { 0, 1, 4, 5, 14, 15, 24, 25, 34 }.Select(g.itemFlagAtIndex));
		for (int t = 1; t <= 6; t++) { g.setBornFlagAtIndex(t, 1); }
		// Six species found gives grade 2.
		Assert.Equal(2, g.grade());
		g.grade_check(3);									// already found: still 6
		Assert.Equal(0, g.itemFlagAtIndex(1));
		g.grade_check(7);									// a new one makes 7
		// Seven found opens items 1, 8, 18 and 28 while 9 and 38 stay closed.
		Assert.Equal(new[] { 1, 1, 1, 1, 0, 2, 0 }, new[] { 1, 8, 18, 28, 9, 4, 38 }.Select(g.itemFlagAtIndex));

		for (int t = 1; t <= 30; t++) { g.setBornFlagAtIndex(t, 1); }
		Assert.True(g.isBornComplete());
		// Fill completion needs all of 31 to 60 at 2, not only 1 to 30 born.
		Assert.False(g.isFillComplete());
		for (int t = 31; t <= 60; t++) { g.setBornFlagAtIndex(t, 2); }
		Assert.True(g.isFillComplete());
		Assert.Equal(8, g.grade());
		g.setBornFlagAtIndex(2, 0);
		// Removing one species undoes both completions.
		Assert.False(g.isBornComplete() || g.isFillComplete());
	}

	[Fact]
	public void CheckAspect_IsTrueForScreensTallerThan9By16()
	{
		// Ratios are width over height; 1080/1920 is exactly 9/16 and gives false, so only
		// strictly taller screens, such as 1125/2436 at about 0.46, give true.
		Assert.False(GameData.checkAspect(640f / 960f));
		Assert.False(GameData.checkAspect(1080f / 1920f));
		Assert.True(GameData.checkAspect(1125f / 2436f));
	}

	[Fact]
	public void CompareByBornData_MeasuresBornDates()
	{
		GameDataNameko[] n = Namekos(NewGame());
		n[0].bornDate = new DateTime(2020, 1, 1); n[1].bornDate = n[0].bornDate.AddMinutes(5);
		n[0].deadDate = n[1].deadDate = new DateTime(2021, 1, 1);
		// compareByBornData is private, so it is called by reflection; n[1] against n[0] gives
		// n[1]'s bornDate less n[0]'s, plus five minutes.
		object gap = typeof(GameDataNameko).GetMethod("compareByBornData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(n[1], new object[] { n[0] });
		Assert.Equal(TimeSpan.FromMinutes(5), gap);
	}
}
