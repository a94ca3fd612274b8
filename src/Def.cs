/// <summary>
/// ゲーム共通の定義
/// </summary>
public class Def
{
	/// <summary>
	/// ゲームフラグの添字
	/// </summary>
	public enum FLAG
	{
		P_TUTORIAL2 = (int)GameData.GAME_FLAG.GAME_FLAG_TUTORIAL,	// お店のチュートリアル済み
	}

	/// <summary>
	/// 商品フラグの値
	/// </summary>
	public enum ITEM_KEY
	{
		ITEM_KEY_NONE = 0,	// 未開放
		ITEM_KEY_OPEN = 1,	// 開放
		ITEM_KEY_SET = 2,	// 購入・使用中
	}
}
