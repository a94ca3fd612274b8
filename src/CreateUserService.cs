/*
 * Registers a user with the game server from a coroutine and keeps the returned token and user id
 * in PlayerPrefs. The PlayerPrefs keys differ between debug and release builds. CreateUserTelvotro
 * resets its public result fields, posts the game id with WWW and polls once a second, then parses
 * the JSON reply with LitJson and stores the token and id unless the reply carries a server error
 * code. Each run that reaches an end reports once through resultCallback and leaves the result
 * fields set for callers that poll them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class CreateUserService {

	/// <summary>
	/// Last parsed reply; it is replaced only when a reply parses, so after a network failure it
	/// still holds the previous run's reply.
	/// </summary>
	public TELVOTROCreateResult CheckCreateResultTelvotro;
	/// <summary>
	/// Error and Finished are reset to false at the start of each run and set true together on
	/// every failure; on success only Finished becomes true.
	/// </summary>
	public bool CheckCreateResultError;
	public bool CheckCreateResultFinished;
	/// <summary>
	/// 0 on success; 40501 when WWW reports an error, 40504 when the reply cannot be parsed or
	/// stored, 40505 when the server replies with an error code, which is then copied to
	/// ServerErrorCode.
	/// </summary>
	public int ErrorCode;
	public int ServerErrorCode;
	public float ProcessingProgress;
	
	// player prefs 処理
	public static void WriteTelvotroToken(string token) {
		// Separate debug and release keys keep the two builds' values apart on one device; Save
		// writes at once instead of waiting for the app to quit.
		string writeKeyTelvotroToken = string.Empty;
		if(Debug.isDebugBuild) {
			writeKeyTelvotroToken = "Debug_TelvotroToken";
		} else {
			writeKeyTelvotroToken = "Release_TelvotroToken";
		}
		PlayerPrefs.SetString(writeKeyTelvotroToken, token);
		PlayerPrefs.Save();
	}

	public static void WriteUserId(string userId) {
		string writeKeyUserId = string.Empty;
		if(Debug.isDebugBuild) {
			writeKeyUserId = "Debug_UserId";
		} else {
			writeKeyUserId = "Release_UserId";
		}
		PlayerPrefs.SetString(writeKeyUserId, userId);
		RaLogUtil.log("140310_writeUserId_userId = "+userId);
		PlayerPrefs.Save();
	}

	public static void WritePassword(string pass) {
		string writeKeyPassword = string.Empty;
		if(Debug.isDebugBuild) {
			writeKeyPassword = "Debug_Password";
		} else {
			writeKeyPassword = "Release_Password";
		}
		PlayerPrefs.SetString(writeKeyPassword, pass);
		PlayerPrefs.Save();
	}

	// player prefs 処理
	public static string ReadTelvotroToken() {
		string readKeyTelvotroToken = string.Empty;
		if(Debug.isDebugBuild) {
			readKeyTelvotroToken = "Debug_TelvotroToken";
		} else {
			readKeyTelvotroToken = "Release_TelvotroToken";
		}
		string telvotroToken = PlayerPrefs.GetString(readKeyTelvotroToken, string.Empty);
		return telvotroToken;
	}

	public static string ReadUserId() {
		string readKeyUserId = string.Empty;
		if(Debug.isDebugBuild) {
			readKeyUserId = "Debug_UserId";
		} else {
			readKeyUserId = "Release_UserId";
		}
		string userId = PlayerPrefs.GetString(readKeyUserId, string.Empty);
		
		RaLogUtil.log("140310_ReadUserId_userId = "+userId);
		return userId;
	}

	public static string ReadPassWord() {
		string readKeyPassword = string.Empty;
		if(Debug.isDebugBuild) {
			readKeyPassword = "Debug_Password";
		} else {
			readKeyPassword = "Release_Password";
		}
		string password = PlayerPrefs.GetString(readKeyPassword, string.Empty);
		return password;
	}

	/// <summary>
	/// Returns null unless the stored id is exactly 9 characters and the password exactly 12, so it
	/// is null before anything has been stored. Example: id 123456789 and password abcdefghijkl
	/// give id1 to id3 of 123, 456, 789 and pass1 to pass3 of abcd, efgh, ijkl.
	/// </summary>
	public static StructTelvotroUidAndPassword getTelvotroUidAndPassword() {
		StructTelvotroUidAndPassword structTelvotroUidAndPassword = new StructTelvotroUidAndPassword();
		string uidAndPass = ReadUserId();
		string password = ReadPassWord();
		
		//9chars-> ID
		if(uidAndPass.Length!=9) {
			return null;
		}
		structTelvotroUidAndPassword.setUid(uidAndPass);
		
		//12chars-> pass
		if(password.Length!=12) {
			return null;
		}
		
		structTelvotroUidAndPassword.setPassword(password);
		
		return structTelvotroUidAndPassword;
	}

	// 1)新規ユーザ登録処理
	// BGSシステムに新規ユーザを登録して、telvotro_token, telvotro_user_id をplayerprefsに保存します。
	// messageCallbackにはメッセージID、resultCallBackには通信結果であるメッセージIDが帰ります。
	public IEnumerator CreateUserTelvotro(string gameId, string userId, 
                                     System.Action<string> messageCallback, 
                                     System.Action<string> resultCallback) {

		// リザルトの初期化
		ErrorCode = 0;
	    ServerErrorCode = 0;
		
		RaLogUtil.log("DataStorageService_CreateUserTelvotro gameId = " + gameId + ", userID = " + userId);

		CheckCreateResultError = false;
		CheckCreateResultFinished = false;
		ProcessingProgress = 0f;
		messageCallback("gamen09_101"); //通信を開始しました

		RaLogUtil.log("140307_2");
		
		WWWForm formDataInfo = new WWWForm();
		// Adds the Authorization header only when TransUtil.BASIC_AUTH is set, which its static
		// constructor does for debug builds only.
		formDataInfo.AddBasicAuth("YOUR_BASIC_AUTH_USER", "YOUR_BASIC_AUTH_PASSWORD");
		formDataInfo.AddField("game_id", gameId);
		
		
		//--------------------------------------------------
		//140320_memory.引き継ぎ情報取得のため黙って送る(Dev-439)
		//iPhoneでbgs_user_idの発行をスルーしてたっぽい。
		if(userId != string.Empty) {
			// user_id is sent only when non-empty; StartCreateUserTelvotro always passes an empty
			// string, so runs started there send game_id alone.
			RaLogUtil.log("140320_CreateUserTelvotro userId is empty.");
			formDataInfo.AddField("user_id", userId);
		}
		//--------------------------------------------------

		RaLogUtil.log("140307_3");
		
		// game_id goes both in the query string and in the form body; with gameId 702 the path is
		// api/telvotro_user?game_id=702 on SERVER_API_ADDRESS.
		string url = string.Format("https://{0}/{1}?game_id={2}", TransUtil.SERVER_API_ADDRESS, "api/telvotro_user", gameId);
		RaLogUtil.log("140320_CreateUserTelvotro_URL = "+url);
		
		WWW w3Info = new WWW(url, formDataInfo);
		
		ProcessingProgress = 0f;
		
		// 通信に少しかかるので再開を控える
		yield return null;
		
		// Polling once a second means the run can end up to a second after the download completes.
		while(!w3Info.isDone) {
			ProcessingProgress = w3Info.progress;
			yield return new WaitForSeconds(1f);
		}

		// 問題なく通信できてる？
		bool isWWWError = w3Info.error != null;
		// A WWW error ends the run with 40501 before the body is read, so no JSON is parsed and
		// nothing is stored.
		if(isWWWError) {
			RaLogUtil.log("DataStorageService_CreateUserTelvotro w3Info.error = " + w3Info.error);
			CheckCreateResultError = true;
			CheckCreateResultFinished = true;
			ProcessingProgress = 1f;
			ErrorCode = 40501;
			RaLogUtil.log("DataStorageService_CreateUserTelvotro ErrorCode = " + ErrorCode);
			w3Info.Dispose();
			resultCallback("gamen09_000"); //ネットワークエラー
			yield break;
		}
		messageCallback("gamen09_104"); //サーバーとの通信に成功しました

		
		#region Telvotro_creane "check result" and "control ChekResult properies"
		try {
			// Parsing and the PlayerPrefs writes share one try block, so malformed JSON, or a
			// success reply without entities, ends the run with 40504.
			string wwwText = w3Info.text;
			RaLogUtil.log("DataStorageService_CreateUserTelvotro w3Info.text.Length = " + wwwText.Length);
			
			//Json::object
			CheckCreateResultTelvotro = JsonMapper.ToObject<TELVOTROCreateResult>(wwwText);
			
			// playerprefs 保存のための無駄事 (a reply with a server error code keeps the stored ones)
			if(!AppHelper.IsServerCodeError(CheckCreateResultTelvotro.code)) {
				WriteTelvotroToken(CheckCreateResultTelvotro.entities.telvotro_token);
				// telvotro_user_id arrives as an int but is stored as a string. getTelvotroUidAndPassword later
				// accepts it only if it is 9 digits long.
				WriteUserId(CheckCreateResultTelvotro.entities.telvotro_user_id.ToString());
			}
			// ここまで
			
			CheckCreateResultFinished = true;
		
		} catch(Exception exp) {
			RaLogUtil.log("DataStorageService_CreateUserTelvotro exp.Message = " + exp.Message);
			w3Info.Dispose();
			CheckCreateResultError = true;
			CheckCreateResultFinished = true;
			ProcessingProgress = 1f;
			ErrorCode = 40504;
			RaLogUtil.log("DataStorageService_CreateUserTelvotro ErrorCode = " + ErrorCode);
			resultCallback("gamen09_000"); //ネットワークエラー
			yield break;
		}
		#endregion
		w3Info.Dispose();
		ProcessingProgress = 1f;
		
		// finish "check result"
		
		// サーバエラーチェック
		if(AppHelper.IsServerCodeError(CheckCreateResultTelvotro.code)) {
			// CheckCreateResultFinished and ProcessingProgress were already set on the way here;
			// this path adds only the error flag and the codes.
			CheckCreateResultError = true;
			CheckCreateResultFinished = true;
			ErrorCode = 40505;
			ServerErrorCode = CheckCreateResultTelvotro.code;
			resultCallback("gamen09_000"); //ネットワークエラー
			yield break;
		}
		
		// 作成されたらデータ保管サーバからユーザデータをロードします
		resultCallback("gamen09_012");
		yield break;
	}

	// messageCallbackにはメッセージID、resultCallBackには通信結果であるメッセージIDが帰ります。
	public void StartCreateUserTelvotro(MonoBehaviour forCoroutine, 
                                   Action<string> messageCallback, 
                                   Action<string> resultCallback) {

		// The coroutine runs on forCoroutine, so destroying that object or deactivating its
		// GameObject stops it and no result callback arrives; the lambdas only forward the message
		// IDs unchanged.
		forCoroutine.StartCoroutine(CreateUserTelvotro(TransUtil.GameId, string.Empty, 
			(prgMes) => { messageCallback(prgMes); }, (resMes) => { resultCallback(resMes); }
		));
	}

}
