/*
 * Works out the app's language code once per process and then reuses it. It maps the Android
 * default locale to a language name and then to a two-letter code. A non-English code falls back
 * to "en" when no matching Localizable resource exists. localizeApp appends that code to resource
 * paths.
 */
using UnityEngine;
using System;

//static pulicクラスはインスタンス化されないので破棄後もデータを保持する
public static class LocalizeUtil
{
	static LocalizeUtil()
	{
		//処理
		mst_LocalLanguage = null;
	}
	
	/// <summary>
	/// 変数
	/// </summary>
	static string mst_LocalLanguage;


	/// <summary>
	/// 指定のパスに言語コードを付けたパスを返します
	/// </summary>
	/// <returns>The filtering.</returns>
	/// <param name="path">Path.</param>
	public static string localizeApp(string path)
	{
		// Example: "mode00/mode00" becomes "mode00/mode00_ja" on a Japanese device.
		return path + "_" + localizeSelectString();
	}
	
	/// <summary>
	/// 選択を行う
	/// </summary>
	/// <returns>The select string.</returns>
	public static string localizeSelectString()
	{
		// The result is cached in a static field, so a later change of the device language is not
		// picked up.
		if (mst_LocalLanguage == null) {
			string retString = null;
			
			//検索
			switch(prvGetSystemLanguage()){
			case "Japanese": retString = "ja"; break;	//JP
			case "French": retString = "fr"; break;		//FR
			case "Italian": retString = "it"; break;	//IT
			case "Korean": retString = "ko"; break;		//KO
			case "Thai": retString = "th"; break;		//TH
			case "Indonesian": retString = "id"; break;	//INDONESIA
			case "Chinese": retString = "zh"; break;	//CH
			case "English":
			default: retString = "en"; break;	//EN
			}
			
			// A non-English code is kept only if "string/<code>/Localizable" loads from Resources.
			// Otherwise the whole app uses "en".
			if (retString != "en")
			{
				string filename = "string/" + retString + "/" + "Localizable";
				//ロード
				TextAsset textAsset = (TextAsset)Resources.Load(filename);
				if( null == textAsset){
					retString = "en";
				}
				textAsset = null;
			}
			mst_LocalLanguage = retString;
		}
		return mst_LocalLanguage;
	}

	/// <summary>
	/// プラットフォームの言語の取得
	/// </summary>
	/// <returns>The get system language.</returns>
	private static string prvGetSystemLanguage()
	{   
		string getLanguage = "English";

		// This reads java.util.Locale.getDefault() through Unity's Android Java bridge.
		AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
		AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
		string locale =  defaultLocale.Call<string>("toString");

		// A substring search on strings like "ja_JP". A locale with no underscore, such as a bare
		// "ja", matches nothing and stays "English". "in_ID" covers the older Java code for
		// Indonesian.
		if( 0 <= locale.IndexOf("ja_") )
		{
			getLanguage = "Japanese";
		} else if (0 <= locale.IndexOf("en_")) {
			getLanguage = "English";
		} else if (0 <= locale.IndexOf("fr_")) {
			getLanguage = "French";
		} else if (0 <= locale.IndexOf("it_")) {
			getLanguage = "Italian";
		} else if (0 <= locale.IndexOf("zh_")) {
			getLanguage = "Chinese";
		} else if (0 <= locale.IndexOf("ko_")) {
			getLanguage = "Korean";
		} else if (0 <= locale.IndexOf("th_")) {
			getLanguage = "Thai";
		} else if (0 <= locale.IndexOf("id_")) {
			getLanguage = "Indonesian";
		} else if (0 <= locale.IndexOf("in_ID")) {
			getLanguage = "Indonesian";
		}

		return getLanguage;
	}
}
