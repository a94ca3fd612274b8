using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体のデータとルール.
/// One instance for the process. DataSave copies the state in and out; secUpDate brings the game
/// from gameDate up to now and only changes data: the scenes draw what it decides.
/// </summary>
public class GameData
{
	/// <summary>
	/// Item flag values: 0 locked, 1 open in the shop, 2 bought.
	/// </summary>
	public enum DATA_FLAG
	{
		DATA_FLAG_INVALID = 0,		// 未開放
		DATA_FLAG_VALID = 1,		// 開放
		DATA_FLAG_BOUGHT = 2,		// 購入済み
	}

	public enum GAME_FLAG
	{
		GAME_FLAG_TUTORIAL = 2,		// お店のチュートリアル (Def.FLAG.P_TUTORIAL2)
	}

	public enum TUTORIAL_TYPE
	{
		TUTORIAL_UNRUN = 0,			// 未実行
	}

	public enum MOLD_STATE
	{
		MOLD_STATE_NONE = 0,		// カビなし
	}

	/// <summary>
	/// drugType and keepType hold the item index of the active consumable (34..37), or INVALID.
	/// </summary>
	public enum ITEM_TYPE_2_LIST
	{
		INVALID = 0,				// 使用中の消耗品なし
	}

	public static class GAME_FLAG_NO
	{
		// Game flag 4 is the book's completion stage 0..3; the title shows its button from 2 up.
		public const int COMPLETE_BUTTON = 4;
	}

	private const int NAMEKO_ITEM_MAX = 27;		// なめこの枠数
	private const int MOLD_ITEM_MAX = 3;		// カビの枠数
	private const int NAMEKO_TYPE_MAX = 60;		// なめこの種類 (1..60, 0は空)
	private const int BORN_COMPLETE_TYPE = 30;	// 前半の図鑑 (1..30)
	private const int ITEM_FLAG_MAX = 40;		// お店のアイテム (0..39)
	private const int GAME_FLAG_MAX = 6;		// 1:栽培チュートリアル 2:お店 3:図鑑 4:コンプ段階 5:カビ通知
	private const int GAME_FLAG_COMPLETE = 4;
	private const int CONSUMABLE_ITEM_TOP = 34;	// 34..38 are consumables; the shop opens them itself.

	// Equipment types are item indices: logs 0..3, humidifiers 4..13, lights 14..23, heaters 24..33.
	private const int WOOD_TOP = 0;
	private const int HUMI_TOP = 4;
	private const int LIGHT_TOP = 14;
	private const int HEAT_TOP = 24;
	private const int WOOD_MOLD_PROOF = 1;		// 耐カビ性なめこ原木

	private const int NAMEKO_TYPE_WITHERED = 2;	// 枯れなめこ

	/// <summary>
	/// The growing power is the sum of the equipment levels (0..9 each for humidifier, heater and
	/// light, 0..3 for the log) and the food's power while it lasts (0..5), so 0..35.
	/// </summary>
	private const int GROW_POWER_MAX = 35;
	private const double BORN_INTERVAL_SEC = 180.0;		// 誕生間隔 (力0の時)
	private const double BORN_INTERVAL_STEP_SEC = 4.0;	// 力1ごとに縮む秒数: 180 .. 40
	private const double NAMEKO_LIFE_SEC = 6.0 * 60.0 * 60.0;	// 生えてから枯れるまで

	// Food by feedType 1..5 (index 0 is no food): power added while it lasts, and how long it lasts.
	private static readonly int[] FEED_POWER = { 0, 5, 3, 1, 2, 4 };
	private static readonly double[] FEED_TIME_MIN = { 0.0, 180.0, 180.0, 180.0, 180.0, 180.0 };

	/// <summary>
	/// Rarity ranks 0..9 come from the sale price: a species whose price reaches RANK_PRICE[n]
	/// is at least rank n+1. The growing power opens the ranks up to power * 9 / 35, and each
	/// rank below the top open one is twice as likely as the rank above it.
	/// </summary>
	private static readonly int[] RANK_PRICE = { 30, 60, 100, 160, 300, 500, 800, 1200, 2000 };
	private const int RANK_MAX = 9;
	private const int RARE_RANK = 5;			// この段から上がレア
	private const int RARE_RATE_NORMAL = 1;
	private const int RARE_RATE_DEBUG = 64;		// デバッグのレア率アップ

	// Mold: the first comes MOLD_INTERVAL after moldDate on a log that isn't mold-proof, the next
	// ones MOLD_SPREAD apart, up to three; each starts at MOLD_START and rises to 1 in MOLD_GROW.
	private const double MOLD_INTERVAL_SEC = 8.0 * 60.0 * 60.0;
	private const double MOLD_SPREAD_SEC = 60.0 * 60.0;
	private const double MOLD_GROW_SEC = 30.0 * 60.0;
	private const float MOLD_START = 0.1f;
	private const float MOLD_FULL = 1.0f;

	private static GameData instance = null;

	private System.Random random;
	private int rareRate;

	public int money { get; set; }					// お金
	public int growStep { get; set; }				// 成長段階
	public int feedType { get; set; }				// エサの種類 (0:なし 1..5)
	public int woodType { get; set; }				// 原木
	public int lightType { get; set; }				// 照明器
	public int heatType { get; set; }				// 保温器
	public int humiType { get; set; }				// 加湿器
	public int moldStep { get; set; }				// カビの段階 (0:なし 1..3:生えた数)
	public int drugType { get; set; }				// 栄養剤
	public int keepType { get; set; }				// 生命維持装置
	public int isTelvotroRestored { get; set; }		// サーバーから復元したら1
	public DateTime gameDate { get; set; }			// ゲーム内時間 (最後に進めた時刻)
	public DateTime feedDate { get; set; }			// エサをあげた時刻
	public DateTime goneDate { get; set; }			// エサがなくなる時刻
	public DateTime bornDate { get; set; }			// 最後になめこが生まれた時刻
	public DateTime woodDate { get; set; }			// 原木
	public DateTime moldDate { get; set; }			// 最後のカビの時刻 (カビなしの時は綺麗になった時刻)
	public DateTime lastServerBackUp { get; set; }	// サーバーバックアップ (UTC)
	public DateTime thisDate { get; private set; }	// 現在時刻 (最後のsecUpDate)
	public double deadTime { get; set; }
	public double drugTime { get; set; }			// 栄養剤の残り (分)
	public double keepTime { get; set; }			// 生命維持装置の残り (分)
	public ArrayList namekoItems { get; set; }		// GameDataNameko x27 (index = 枠)
	public ArrayList moldItems { get; set; }		// float x3 (0以下:なし 1:最大)
	public int[] gameFlag { get; set; }
	public int[] bornFlag { get; set; }				// 0:未発見 1:発見(NEW) 2:図鑑で見た
	public int[] itemFlag { get; set; }				// DATA_FLAG
	public int[] cropFlag { get; set; }				// 収穫数
	public long telvotroDistgameDate { get; set; }
	public long telvotroDistfeedDate { get; set; }
	public long telvotroDistgoneDate { get; set; }
	public long telvotroDistbornDate { get; set; }
	public long telvotroDistmoldDate { get; set; }
	public uint newSpeciesDiscoverIndex { get; set; }	// 新種 (uint.MaxValue:なし)
	public bool isClickNewSpeciesDiscoverButton { get; set; }
	public bool moldDialgFlg { get; set; }			// カビダイアログ表示済み

	public RaCacheManager<TextAsset> cacheXML { get; private set; }
	public RaCacheManager<TextAsset> cacheTextAsset { get; private set; }
	public RaCacheManager<Hashtable> cacheHashtable { get; private set; }

	public static GameData getInstance()
	{
		if (null == instance) {
			instance = new GameData();
		}
		return instance;
	}

	/// <summary>
	/// 縦長の画面 (9:16より細長い) は 640x1136 として扱う.
	/// </summary>
	public static bool checkAspect(float aspect)
	{
		return aspect < 9.0f / 16.0f;
	}

	/// <summary>
	/// A new game: the starting equipment bought and in use, every date at now, no food.
	/// </summary>
	private GameData()
	{
		DateTime now = DateTime.Now;

		random = new System.Random();
		rareRate = RARE_RATE_NORMAL;

		cacheXML = new RaCacheManager<TextAsset>(8);
		cacheTextAsset = new RaCacheManager<TextAsset>(8);
		cacheHashtable = new RaCacheManager<Hashtable>(8);

		money = 0;
		growStep = 0;
		feedType = 0;
		drugType = (int)ITEM_TYPE_2_LIST.INVALID;
		keepType = (int)ITEM_TYPE_2_LIST.INVALID;
		moldStep = (int)MOLD_STATE.MOLD_STATE_NONE;
		isTelvotroRestored = 0;
		deadTime = 0.0;
		drugTime = 0.0;
		keepTime = 0.0;

		thisDate = now;
		gameDate = now;
		feedDate = now;
		goneDate = now;
		bornDate = now;
		woodDate = now;
		moldDate = now;
		lastServerBackUp = DateTime.MinValue;

		namekoItems = new ArrayList();
		for (int i = 0; i < NAMEKO_ITEM_MAX; i++) {
			GameDataNameko item = new GameDataNameko();
			item.index = i;
			namekoItems.Add(item);
		}
		moldItems = new ArrayList();
		for (int i = 0; i < MOLD_ITEM_MAX; i++) {
			moldItems.Add(0.0f);
		}

		gameFlag = new int[GAME_FLAG_MAX];
		bornFlag = new int[NAMEKO_TYPE_MAX + 1];
		itemFlag = new int[ITEM_FLAG_MAX];
		cropFlag = new int[NAMEKO_TYPE_MAX + 1];

		newSpeciesDiscoverIndex = uint.MaxValue;
		isClickNewSpeciesDiscoverButton = false;
		moldDialgFlg = false;

		// 初期装備
		woodType = WOOD_TOP;
		humiType = HUMI_TOP;
		lightType = LIGHT_TOP;
		heatType = HEAT_TOP;
		setItemFlagAtIndex(WOOD_TOP, (int)DATA_FLAG.DATA_FLAG_BOUGHT);
		setItemFlagAtIndex(HUMI_TOP, (int)DATA_FLAG.DATA_FLAG_BOUGHT);
		setItemFlagAtIndex(LIGHT_TOP, (int)DATA_FLAG.DATA_FLAG_BOUGHT);
		setItemFlagAtIndex(HEAT_TOP, (int)DATA_FLAG.DATA_FLAG_BOUGHT);
		openItems(0);
	}

	public int gemeFlagAtIndex(int index) { return gameFlag[index]; }
	public void setGameFlagAtIndex(int index, int value) { gameFlag[index] = value; }
	public int itemFlagAtIndex(int index) { return itemFlag[index]; }
	public void setItemFlagAtIndex(int index, int value) { itemFlag[index] = value; }
	public int bornFlagAtIndex(int index) { return bornFlag[index]; }
	public void setBornFlagAtIndex(int index, int value) { bornFlag[index] = value; }
	public int cropFlagAtINdex(int index) { return cropFlag[index]; }
	public void setCropFlagAtIndex(int index, int value) { cropFlag[index] = value; }
	public void incCropFlagAtIndex(int index) { cropFlag[index]++; }
	public void setMoney(int value) { money = value; }
	public void setDrugTime(double minute) { drugTime = minute; }
	public void setKeepTime(double minute) { keepTime = minute; }

	/// <summary>
	/// エサをあげる: the food's time starts now and it runs out after its time (feed type 0 has
	/// none, so goneDate is now and the gauge is empty).
	/// </summary>
	public void setFeedType(int type)
	{
		feedType = type;
		feedDate = DateTime.Now;
		goneDate = feedDate.AddMinutes(FEED_TIME_MIN[type]);
	}

	public float moldItemAtIndex(int index) { return (float)moldItems[index]; }

	/// <summary>
	/// A mold's level is at most 1 (full); 0 or less is no mold.
	/// </summary>
	public void setMoldItemIndex(int index, float value)
	{
		if (MOLD_FULL < value) {
			value = MOLD_FULL;
		}
		moldItems[index] = value;
	}

	/// <summary>
	/// カビスレイヤー: every mold goes and the log is clean from now.
	/// </summary>
	public void moldKiller()
	{
		for (int i = 0; i < MOLD_ITEM_MAX; i++) {
			moldItems[i] = 0.0f;
		}
		moldStep = (int)MOLD_STATE.MOLD_STATE_NONE;
		moldDate = DateTime.Now;
	}

	/// <summary>
	/// One mold goes; when none is left the log is clean from now.
	/// </summary>
	public void moldKillerAtIndex(int index)
	{
		moldItems[index] = 0.0f;
		for (int i = 0; i < MOLD_ITEM_MAX; i++) {
			if (0.0f < moldItemAtIndex(i)) {
				return;
			}
		}
		moldStep = (int)MOLD_STATE.MOLD_STATE_NONE;
		moldDate = DateTime.Now;
	}

	/// <summary>
	/// お店のランク: how many of the shop's keyNameko steps the species found reach, from 0.
	/// </summary>
	public int grade()
	{
		int count = bornCount();
		List<int> steps = new List<int>();
		foreach (Scene_mode01.ItemData item in Scene_mode01.S_itemTable) {
			if (item.keyNameko <= count && !steps.Contains(item.keyNameko)) {
				steps.Add(item.keyNameko);
			}
		}
		return steps.Count - 1;
	}

	/// <summary>
	/// Called as a nameko of this type is picked, before it is recorded as found, so the type
	/// counts as found here (0 is no species). Opens each locked item whose keyNameko that
	/// count reaches.
	/// </summary>
	public void grade_check(int type)
	{
		int count = bornCount();
		if (0 < type && 0 == bornFlag[type]) {
			count++;
		}
		openItems(count);
	}

	public bool isBornComplete() { return bornCount(1, BORN_COMPLETE_TYPE) == BORN_COMPLETE_TYPE; }
	public bool isFillComplete() { return bornCount(1, NAMEKO_TYPE_MAX) == NAMEKO_TYPE_MAX; }

	/// <summary>
	/// セーブ
	/// </summary>
	public void timingSave()
	{
		DataSave dataSave = new DataSave();
		dataSave.readGameData();
		dataSave.save();
	}

	public void DebugRareRateUp() { rareRate = RARE_RATE_DEBUG; }
	public void DebugRareRateNormal() { rareRate = RARE_RATE_NORMAL; }

	/// <summary>
	/// 時間を進める: brings the game from gameDate up to now, time away included. In time order:
	/// namekos are born in empty slots, grown ones wither at their deadDate (the life-support
	/// item stops their time while it runs), the drug and life-support run down, the food runs
	/// out at goneDate and mold comes and rises. effects is the farm's spore effect list (null
	/// in the other scenes); a withered nameko's effect is switched off as dead() does.
	/// </summary>
	public void secUpDate(ArrayList effects)
	{
		thisDate = DateTime.Now;
		if (thisDate <= gameDate) {
			return;
		}
		DateTime from = gameDate;
		double passMin = (thisDate - from).TotalMinutes;

		// 生命維持装置: 動いている間は寿命が進まない
		DateTime keepEnd = from.AddMinutes(Math.Min(keepTime, passMin));
		foreach (GameDataNameko item in namekoItems) {
			if (isGrown(item)) {
				item.deadDate += keepEnd - from;
			}
		}

		// なめこの誕生 (時間順)
		while (true) {
			DateTime next = bornDate.AddSeconds(bornInterval(bornDate));
			if (thisDate < next) {
				break;
			}
			bornDate = next;
			witherNameko(next, effects);
			foreach (GameDataNameko item in namekoItems) {
				if (0 == item.type) {
					bornNameko(item, next, keepEnd);
					break;
				}
			}
		}
		witherNameko(thisDate, effects);

		// 栄養剤・生命維持装置
		setDrugTime(drugTime - passMin);
		if (drugTime <= 0.0) {
			setDrugTime(0.0);
			drugType = (int)ITEM_TYPE_2_LIST.INVALID;
		}
		setKeepTime(keepTime - passMin);
		if (keepTime <= 0.0) {
			setKeepTime(0.0);
			keepType = (int)ITEM_TYPE_2_LIST.INVALID;
		}

		// エサ切れ
		if (0 != feedType && goneDate <= thisDate) {
			feedType = 0;
		}

		// カビ: 今あるものが育ち、時間が来たら増える
		float grow = (float)((thisDate - from).TotalSeconds / MOLD_GROW_SEC);
		for (int i = 0; i < MOLD_ITEM_MAX; i++) {
			if (0.0f < moldItemAtIndex(i)) {
				setMoldItemIndex(i, moldItemAtIndex(i) + grow);
			}
		}
		while (WOOD_MOLD_PROOF != woodType && moldStep < MOLD_ITEM_MAX) {
			double wait = ((int)MOLD_STATE.MOLD_STATE_NONE == moldStep) ? MOLD_INTERVAL_SEC : MOLD_SPREAD_SEC;
			DateTime next = moldDate.AddSeconds(wait);
			if (thisDate < next) {
				break;
			}
			moldDate = next;
			moldStep++;
			List<int> empty = new List<int>();
			for (int i = 0; i < MOLD_ITEM_MAX; i++) {
				if (moldItemAtIndex(i) <= 0.0f) {
					empty.Add(i);
				}
			}
			if (0 < empty.Count) {
				setMoldItemIndex(empty[random.Next(empty.Count)], MOLD_START + (float)((thisDate - next).TotalSeconds / MOLD_GROW_SEC));
			}
		}

		gameDate = thisDate;
	}

	/// <summary>
	/// The species found among 1..60 (born flag not 0).
	/// </summary>
	private int bornCount()
	{
		return bornCount(1, NAMEKO_TYPE_MAX);
	}

	private int bornCount(int first, int last)
	{
		int count = 0;
		for (int type = first; type <= last; type++) {
			if (0 != bornFlag[type]) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Opens each locked equipment item whose keyNameko the count reaches; bought ones stay bought.
	/// </summary>
	private void openItems(int count)
	{
		foreach (Scene_mode01.ItemData item in Scene_mode01.S_itemTable) {
			if (item.itemIndex < CONSUMABLE_ITEM_TOP && item.keyNameko <= count
				&& (int)DATA_FLAG.DATA_FLAG_INVALID == itemFlag[item.itemIndex]) {
				itemFlag[item.itemIndex] = (int)DATA_FLAG.DATA_FLAG_VALID;
			}
		}
	}

	/// <summary>
	/// 育てる力: equipment levels plus the food's power while it lasts at that time.
	/// </summary>
	private int growPower(DateTime time)
	{
		int power = (woodType - WOOD_TOP) + (humiType - HUMI_TOP) + (lightType - LIGHT_TOP) + (heatType - HEAT_TOP);
		if (time < goneDate) {
			power += FEED_POWER[feedType];
		}
		return power;
	}

	private double bornInterval(DateTime time)
	{
		return BORN_INTERVAL_SEC - BORN_INTERVAL_STEP_SEC * growPower(time);
	}

	private static int rankWithType(int type)
	{
		// 枯れなめこは値段0だが、普通のなめこより少し出にくい
		if (NAMEKO_TYPE_WITHERED == type) {
			return 1;
		}
		int price = GameDataNameko.priceWithType(type, GameDataNameko.EFFECT_TYPE_NORMAL);
		int rank = 0;
		while (rank < RANK_PRICE.Length && RANK_PRICE[rank] <= price) {
			rank++;
		}
		return rank;
	}

	/// <summary>
	/// The species born at this time. Species 31..60 come once the first book is complete
	/// (game flag 4 from 1), as the book shows them from then.
	/// </summary>
	private int drawType(DateTime time)
	{
		int rankOpen = growPower(time) * RANK_MAX / GROW_POWER_MAX;
		int typeMax = (0 == gameFlag[GAME_FLAG_COMPLETE]) ? BORN_COMPLETE_TYPE : NAMEKO_TYPE_MAX;
		int[] weight = new int[typeMax + 1];
		int total = 0;
		for (int type = 1; type <= typeMax; type++) {
			int rank = rankWithType(type);
			if (rank <= rankOpen) {
				weight[type] = 1 << (rankOpen - rank);
				if (RARE_RANK <= rank) {
					weight[type] *= rareRate;
				}
				total += weight[type];
			}
		}
		int pick = random.Next(total);
		for (int type = 1; type <= typeMax; type++) {
			pick -= weight[type];
			if (pick < 0) {
				return type;
			}
		}
		return 1;
	}

	/// <summary>
	/// A new nameko in an empty slot: mode 0 (the farm grows it to 1), special at
	/// 1 in SPECIAL_EFFECT_RATE, living NAMEKO_LIFE plus the life-support time still ahead.
	/// </summary>
	private void bornNameko(GameDataNameko item, DateTime time, DateTime keepEnd)
	{
		item.type = drawType(time);
		// 普通のなめこは画像が4種類
		item.image = (1 == item.type) ? random.Next(4) : 0;
		item.mode = 0;
		item.effect = (0 == random.Next(GameDataNameko.SPECIAL_EFFECT_RATE)) ? GameDataNameko.EFFECT_TYPE_SPECIAL : GameDataNameko.EFFECT_TYPE_NORMAL;
		item.bornDate = time;
		item.deadDate = time.AddSeconds(NAMEKO_LIFE_SEC);
		if (time < keepEnd) {
			item.deadDate += keepEnd - time;
		}
	}

	/// <summary>
	/// A nameko on the log and not being picked (mode 2 is the farm's harvest).
	/// </summary>
	private static bool isGrown(GameDataNameko item)
	{
		return 0 != item.type && item.mode < 2;
	}

	/// <summary>
	/// 枯れる: grown namekos past their deadDate leave their slot empty, as dead() does, without
	/// moving their object.
	/// </summary>
	private void witherNameko(DateTime time, ArrayList effects)
	{
		foreach (GameDataNameko item in namekoItems) {
			if (isGrown(item) && item.deadDate <= time) {
				item.type = 0;
				item.image = 0;
				item.mode = 0;
				item.effect = 0;
				item.draw = false;
				if (effects != null) {
					(effects[item.index] as GameObject).SetActive(false);
				}
			}
		}
	}
}
