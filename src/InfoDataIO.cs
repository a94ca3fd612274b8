using UnityEngine;

/// <summary>
/// インフォデータのIO処理を行うクラス
/// </summary>
public class InfoDataIO 
{

	//定数
	//Key
	private static readonly string prepreInfoKey = "infoKey";
	//パス
	private static readonly string prepreInfoPath = "infoPath";
	
	/// <summary>
	/// インフォデータの取得
	/// </summary>
	/// <returns>値</returns>
	public static string getWebviewInfoPath()
	{
		// Returns an empty string when nothing has been saved yet.
		return PlayerPrefs.GetString(prepreInfoPath, string.Empty);
	}

	/// <summary>
	/// WebviewInfoKeyの取得
	/// </summary>
	/// <returns>取得URLのKEY</returns>
	public static string getWebviewInfoKey()
	{
		return PlayerPrefs.GetString(prepreInfoKey, string.Empty);
	}
	
	/// <summary>
	/// Info情報のURLの保存
	/// </summary>
	public static void saveInfoPath(string url)
	{
	
		// PlayerPrefs only writes to disk on Save or on a normal quit, so a crash can lose this
		// value.
		PlayerPrefs.SetString(prepreInfoPath, url);
	}

	/// <summary>
	/// Info情報のURLのKeyの保存
	/// </summary>
	public static void saveInfoKey(string key)
	{
	
		PlayerPrefs.SetString(prepreInfoKey, key);
	}

	
	
}
