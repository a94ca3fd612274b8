/*
 * Downloads a short text file as a MonoBehaviour coroutine. The file is chosen by build type and
 * device language. A caller calls startLoadInfo, polls isLoded and getProgress, and then calls
 * getLodedInfoData. That method splits the text at commas into an app name and a URL. On a
 * download error the load still counts as finished, but no data is kept, so the getter returns
 * null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InfoDataLoder : MonoBehaviour 
{	
	// WWWロード進捗
	private float m_progress;
	
	// ロードしたWWW
	private	WWW	m_infoWWW;
	
	// ロード完了フラグ
	private bool m_isLoded;
	
	/// <summary>
	/// InfoDataをロード開始する
	/// </summary>
	public void startLoadInfo()
	{
		m_progress		= 0.0f;
		m_isLoded 		= false;
		
		// 最初はnullにする (an earlier load's WWW is released first)
		if (null != m_infoWWW) {
			m_infoWWW.Dispose();
		}
		m_infoWWW		= null;

		//パスを取得
		string path = getInfoPath();

		// Each call starts a new coroutine. The state reset above is what the caller sees until
		// that coroutine finishes.
		StartCoroutine(loadInfoData(path));
	}
	
	public bool isLoded()
	{
		return m_isLoded;
	}
	
	public float getProgress()
	{
		return m_progress;
	}
	
	public StructInfo getLodedInfoData()
	{

		if (null == m_infoWWW) {
			return null;
		}
		
		string readFromFile = m_infoWWW.text;//読みこんだテキストファイルから文字列を取得
		
		//文字列を１つ取得
		//アプリ名
		//URL
		string[] infoFields = readFromFile.Split(',');//文字列を分割して配列に
		// Text without a comma gives one field, so it returns null. Any fields after the second
		// are ignored. "Foo, bar" gives key "Foo" and url "bar".
		if(infoFields.Length < 2 )
		{
			return null;
		}

		string appName = infoFields[0];//最初のが取得したい値が入っている
		string url = infoFields[1];//2番目にURLが入っている
		appName = appName.Trim();
		url = url.Trim();
	
		//データ保存
		StructInfo info = new StructInfo(appName,url);
	
		return info;
	}
			
	// INFO取得のコルーチン
	//
	// @param	String	path	INFOが保存されているURL
	// @return	IEnumerator
	private
	IEnumerator	loadInfoData(string path)
	{
		WWW www = new WWW(path);
		RaLogUtil.log(www.url);
		// One frame is yielded before polling. The loop below then updates m_progress once per
		// frame until the download is done.
		yield return null;
		while(www.isDone == false)
		{
			RaLogUtil.log("progress ; " + www.progress);
			m_progress = www.progress;
			yield return 0;
		}
		
		m_progress = 1.0f;
		
		if(www.error != null)
		{
			RaLogUtil.log("error ; " + www.error);
			// m_isLoded is set on failure too. Callers must check getLodedInfoData for null rather
			// than rely on the flag.
			m_isLoded = true;
			www.Dispose();
			www = null;
			yield break;
		}

		Debug.Log("141210_www.text = "+ www.text);

		m_infoWWW = www;
			
		m_isLoded = true;
	}
	
	private string getInfoPath()
	{
		//debugpathとhadpath
		string targetBuildURL = String.Empty;
		if(Debug.isDebugBuild)
		{
			targetBuildURL = "https://info-debug.example/hd_1/";
		}else{
			targetBuildURL = "https://info.example/hd_1/";
		}
		
		//-----------------------
		// 言語設定
		//-----------------------
		string countryLocalize = string.Empty;
		switch (LocalizeUtil.localizeSelectString()){
		case "ja":	//日本語
			countryLocalize = "ja";
			break;
		case "fr":	//フランス語
			countryLocalize = "fr";
			break;
		case "it":	//イタリア語
			countryLocalize = "it";
			break;
		case "en":	//英語
			countryLocalize = "en";
			break;
		case "ko":	//韓国語
			countryLocalize = "ko";
			break;
		case "th":	//タイ語
			countryLocalize = "th";
			break;
		case "id":	//インドネシア語
			// Indonesian is the one language whose file code differs from the app code: "id"
			// becomes "in".
			countryLocalize = "in";
			break;
		case "zh":	//中国語簡体字
			countryLocalize = "zh";
			break;
		default:	//ほかの言葉は、英語表記にしましょう
			countryLocalize = "en";
			break;

		}

		//os
		string osText = string.Empty;
		osText = "and";
		
		//パス
		string path = targetBuildURL + "1_" + osText + "_" + countryLocalize + ".txt";
		
	// Example for French: the base URL followed by "1_and_fr.txt". The OS part is always "and".
	return path;
		
	}
	
	void OnDestroy()
	{
		if (null != m_infoWWW) {
			m_infoWWW.Dispose();
		}
		m_infoWWW = null;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// 構造体_Info
	/// </summary>
	public class StructInfo
	{
		
		/// <summary>
		/// The key parameter receives the first field of the file, the app name.
		/// </summary>
		public StructInfo(string key, string url)
		{
			m_key = key;
			m_url = url;
		}
		
		private string m_key;
		public string key
		{
			get { return m_key; }
		}
		
		private string m_url;
		public string url
		{
			get { return m_url; }
		}
		
	}//!StructInfo
 
}
