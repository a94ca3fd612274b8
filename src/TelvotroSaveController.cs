/*
 * Drives a server backup of the save data and reports it through a state object that callers poll.
 * checkLastSaveState refuses a new backup within one hour of the last one. saveStart records
 * elapsed times into GameData, creates a user first if no user ID is stored, then runs a chain:
 * UploadDataTelvotro fetches upload parameters and posts the save bytes, saveEnd saves locally,
 * and UploadComleteTelvotro fetches the password and stamps lastServerBackUp. Progress is the
 * average of four request slots, each 0 to 1, and any failure sets ERROR_WWW and stops the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class TelvotroSaveController : MonoBehaviour
{
   //! 定数
   private const int MAX_NUM_WWW = 4; //! WWWの数

   /// <summary>
   /// Slot indices into m_wwwProcessingProgressArray. Each must stay below MAX_NUM_WWW, and every
   /// slot weighs an equal quarter in the average.
   /// </summary>
   private const int WWW_CREATE_USER_DATA = 0; //! ユーザID取得
   private const int WWW_GET_SAVE_URL = 1; //! セーブするURL取得
   private const int WWW_UPDATE_SAVEDATA = 2; //! データ更新
   private const int WWW_GET_PASSWORD = 3; //! パスワードを取得

   //! セーブ用構造体
   public class StrucTelvotroSaveData
   {
      /// <summary>
      /// saveStart sets CHECK, SAVEING follows once upload parameters parse, and END follows a
      /// successful completion request. ERROR_WWW can replace any of these, while ERROR_UNDER_HOUR
      /// only comes from checkLastSaveState.
      /// </summary>
      public enum STATE
      {
         //! 初期化
         NONE = 0,

         //! 通信エラー
         ERROR_WWW,

         //! １時間以内であるためにエラー
         ERROR_UNDER_HOUR,

         //! セーブチェック中
         CHECK,

         //! セーブ中
         SAVEING,

         //! セーブ終了
         END,
      }

      public STATE state; //!< セーブ状態
      /// <summary>
      /// Range 0 to 1, recomputed from the four slots, then set to exactly 1 on END.
      /// </summary>
      public float processingProgress; //!< 進捗率
      /// <summary>
      /// Set only when the state reaches END.
      /// </summary>
      public StructTelvotroUidAndPassword uidAndPasseord;

      //!-----------------------------------------------------------------------
      /* ! コンストラクタ
	       @param   none

	       @retval   なし
       */
      //!-----------------------------------------------------------------------
      public StrucTelvotroSaveData() {
         state = STATE.NONE;
         processingProgress = 0f;
      }
   }

   /// <summary>
   /// Replaced by a new object in both checkLastSaveState and saveStart. Callers should read it
   /// again through getState after saveStart instead of keeping an older reference.
   /// </summary>
   private StrucTelvotroSaveData m_state;

   private CreateUserService m_createUserService;

   /// <summary>
   /// True only while a user is being created. During that time Update copies the service's
   /// progress into slot 0.
   /// </summary>
   private bool isCreateUserData;

   //! 進捗率を計算するため各進捗率
   private float[] m_wwwProcessingProgressArray;

   //!-----------------------------------------------------------------------
   /* ! ステートを取得する。
	    @param   none

	    @retval   StrucTelvotroSaveData  ステート情報
   */
   //!-----------------------------------------------------------------------
   public StrucTelvotroSaveData getState () {
      // Null until checkLastSaveState or saveStart has run.
      return m_state;
   }

   //----------------------------------------------------------------------
   /*! 前回のセーブ時間から１時間以内は処理できない様に前判定する。
		@param   なし

		@retval   StrucData   ステート
	*/
   //----------------------------------------------------------------------
   public StrucTelvotroSaveData checkLastSaveState () {
      // A fresh object on each call, so any earlier error and progress are dropped.
      m_state = new StrucTelvotroSaveData ();

      // A backup counts only once UploadComleteTelvotro succeeds, so a failed attempt never starts
      // the one-hour wait. Example: a backup at 10:00 UTC blocks until 11:00 UTC.
      if ((DateTime.UtcNow - GameData.getInstance().lastServerBackUp).TotalHours < 1) {
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_UNDER_HOUR;
      } else {
         m_state.state = StrucTelvotroSaveData.STATE.NONE;
      }

      return m_state;
   }

   //!-----------------------------------------------------------------------
   /* ! セーブ物を開始する
	    @param   none

	    @retval   なし
   */
   //!-----------------------------------------------------------------------
   public void saveStart () {
      // A fresh state and zeroed slots for each attempt. saveStart does not check the one-hour
      // rule itself, so checkLastSaveState must be called first if the limit should apply.
      m_state = new StrucTelvotroSaveData ();
      m_state.state = StrucTelvotroSaveData.STATE.CHECK;

      m_wwwProcessingProgressArray = new float[MAX_NUM_WWW];

      DebugUtil.debugLog ("------------- save telvotro -------------------", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      GameData gamedata = GameData.getInstance ();

      // 更新前に保存しておく
      long now = DateTime.Now.Ticks;

      // Each Dist value is the ticks (100 ns units) from a stored date to one shared now, so the
      // five values agree. For example, a gameDate two hours earlier gives 72,000,000,000 ticks.
      // These use the local clock, while lastServerBackUp uses UTC.
      gamedata.telvotroDistgameDate = now - gamedata.gameDate.Ticks;
      DebugUtil.debugLog (string.Format ("........ gamedata = {0}, time = {1}", gamedata.telvotroDistgameDate, new TimeSpan (gamedata.telvotroDistgameDate)), DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      gamedata.telvotroDistgoneDate = now - gamedata.goneDate.Ticks;
      DebugUtil.debugLog (string.Format ("........ goneDate = {0}, time = {1}", gamedata.telvotroDistgoneDate, new TimeSpan (gamedata.telvotroDistgoneDate)), DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      gamedata.telvotroDistfeedDate = now - gamedata.feedDate.Ticks;
      DebugUtil.debugLog (string.Format ("........ feedDate = {0}, time = {1}", gamedata.telvotroDistfeedDate, new TimeSpan (gamedata.telvotroDistfeedDate)), DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      gamedata.telvotroDistmoldDate = now - gamedata.moldDate.Ticks;
      DebugUtil.debugLog (string.Format ("........ moldDate = {0}, time = {1}", gamedata.telvotroDistmoldDate, new TimeSpan (gamedata.telvotroDistmoldDate)), DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      gamedata.telvotroDistbornDate = now - gamedata.bornDate.Ticks;
      DebugUtil.debugLog (string.Format ("........ bornDate = {0}, time = {1}", gamedata.telvotroDistbornDate, new TimeSpan (gamedata.telvotroDistbornDate)), DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

      //! ユーザデータをセーブする
      {
         m_createUserService = new CreateUserService ();

         isCreateUserData = false;

         // An empty stored user ID means there is no account yet, so the user is created first and
         // createUsetCallback starts the upload. Otherwise the upload starts at once with the
         // stored token.
         if (CreateUserService.ReadUserId ().CompareTo (string.Empty) == 0) {
            isCreateUserData = true;
            Action<string> InitialComleteCallback = (string dummy) => {
               createUsetCallback (dummy);
            };

            // The third argument forwards its string to createUsetCallback, which reads
            // CheckCreateResultError before uploading.
            m_createUserService.StartCreateUserTelvotro (this, (string res) => {
            }, InitialComleteCallback);
         } else {
            DataSave dataSave = new DataSave ();
            // The save bytes are built here, after the elapsed-time fields above were set.
            byte[] saveData = dataSave.getTelvotroByte ();

            StartCoroutine (UploadDataTelvotro (CreateUserService.ReadTelvotroToken (), saveData));
         }
      }
   }

   //-----------------------------------------------------------------------
   /*! 
		CreateUserが終わったらデータをアップロードする 
		@param   dummy   (未使用)
		@retval  none

	*/
   //-----------------------------------------------------------------------
   void createUsetCallback (string dummy) {
      // Cleared first so Update stops overwriting slot 0. UploadDataTelvotro then sets that slot to 1.
      isCreateUserData = false;

      // On a creation error the chain stops with ERROR_WWW and no upload is made.
      if (m_createUserService.CheckCreateResultError) {
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
      } else {
         DataSave dataSave = new DataSave ();
         byte[] saveData = dataSave.getTelvotroByte ();

         StartCoroutine (UploadDataTelvotro (CreateUserService.ReadTelvotroToken (), saveData));
      }
   }

   //!----------------------------------------------------------------------
   /*! セーブするために情報をアップロードする
		 @param  telvotro_token  bgsトークン

		 @retval    なし
	 */
   //!----------------------------------------------------------------------
   public IEnumerator UploadDataTelvotro (string telvotro_token, byte[] data) {
      RaLogUtil.log ("DataStorageService_UploadData start");

      //!アップロード情報を取得
      WWWForm formDataInfo = new WWWForm ();
      // Step one asks the server for upload parameters. The token is sent both as a form field and
      // in the query string.
      formDataInfo.AddBasicAuth ("BASIC_AUTH_USER", "BASIC_AUTH_PASSWORD");
      formDataInfo.AddField ("telvotro_token", telvotro_token);
      string url = string.Format ("https://{0}/{1}?telvotro_token={2}", TransUtil.SERVER_API_ADDRESS, "api/data/upload_params", telvotro_token);
      WWW w3Info = new WWW (url, formDataInfo);
      yield return null;

      // Slot 0 is marked complete here, which covers both the path with user creation and the path
      // without it.
      m_wwwProcessingProgressArray [WWW_CREATE_USER_DATA] = 1;

      // Polls once a second, so progress updates and completion can lag by up to a second.
      while (!w3Info.isDone) {
         m_wwwProcessingProgressArray [WWW_GET_SAVE_URL] = w3Info.progress;

         setProcessingProgress ();

         yield return new WaitForSeconds (1f);
      }

      m_wwwProcessingProgressArray [WWW_GET_SAVE_URL] = 1.0f;

      setProcessingProgress ();

      // Any transport error ends the chain with ERROR_WWW. The request is disposed on every exit
      // path below.
      bool wwwError = (w3Info.error != null);

      if (wwwError) {
         RaLogUtil.log ("DataStorageService_UploadDataTelvotro w3Info.error = " + w3Info.error);
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      StructUploadResult up = null;
      try {
         RaLogUtil.log ("DataStorageService_UploadDataTelvotro w3Info.text length = " + w3Info.text.Length);
         // LitJson fills the public fields of StructUploadResult by matching JSON key names. Text
         // that fails to parse lands in the catch.
         up = JsonMapper.ToObject<StructUploadResult> (w3Info.text);
      } catch (Exception exp) {
         RaLogUtil.log ("DataStorageService_UploadDataTelvotro exp.Message = " + exp.Message);
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      // Even a well-formed reply fails the save when AppHelper.IsServerCodeError flags its code.
      if (AppHelper.IsServerCodeError (up.code)) {
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      w3Info.Dispose ();
      w3Info = null;

      // SAVEING is set only once the parameters are usable.
      m_state.state = StrucTelvotroSaveData.STATE.SAVEING;

      WWWForm formData = new WWWForm ();
      formData.SetMultiPart ();
      // The server-supplied fields are added as form parts before the file part. The post goes to
      // the url from the reply, not to SERVER_API_ADDRESS.
      formData.AddHashtableEntryAsBinary (up.entities.fields.CreateHeader ());
      formData.AddBinaryData ("file", data);
      DebugUtil.debugLog ("%%%%%%%%% data size = " + data.Length, DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
      WWW w3 = new WWW (up.entities.url, formData);
      yield return null;

      while (!w3.isDone) {
         m_wwwProcessingProgressArray [WWW_UPDATE_SAVEDATA] = w3.progress;

         setProcessingProgress ();

         yield return new WaitForSeconds (1f);
      }

      m_wwwProcessingProgressArray [WWW_UPDATE_SAVEDATA] = 1f;

      setProcessingProgress ();

      wwwError = (w3.error != null);

      // Only the transport error is checked for the file post; its response body is not parsed.
      if (wwwError) {
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3.Dispose ();
         w3 = null;
         yield break;
      }

      w3.Dispose ();
      w3 = null;


      yield return new WaitForSeconds (0.5f);

      saveEnd ();
   }

   //!----------------------------------------------------------------------
   /*! セーブ終了処理。
		 @param  なし

		 @retval    なし
	 */
   //!----------------------------------------------------------------------
   void saveEnd () {
      // The restored flag is written and saved locally before the completion request, so it stays
      // set even if that request fails.
      GameData.getInstance ().isTelvotroRestored = 1;

      DataSave save = new DataSave ();
      save.save ();

      // Continues the chain with the stored token. This is the final request.
      StartCoroutine (UploadComleteTelvotro (CreateUserService.ReadTelvotroToken ()));
   }

   //！UploadComleteTelvotro
   public IEnumerator UploadComleteTelvotro (string telvotro_token) {
      RaLogUtil.log ("DataStorageService_UploadComleteTelvotro start");

      //!アップロード情報を取得
      WWWForm formDataInfo = new WWWForm ();
      formDataInfo.AddBasicAuth ("BASIC_AUTH_USER", "BASIC_AUTH_PASSWORD");
      formDataInfo.AddField ("telvotro_token", telvotro_token);
      string url = string.Format ("https://{0}/{1}?telvotro_token={2}", TransUtil.SERVER_API_ADDRESS, "api/data/upload_complete", telvotro_token);
      WWW w3Info = new WWW (url, formDataInfo);
      yield return null;

      while (!w3Info.isDone) {
         // Slot 3 tracks this request. On success all four slots end at 1, so the average reaches
         // 1.
         m_wwwProcessingProgressArray [WWW_GET_PASSWORD] = w3Info.progress;

         setProcessingProgress ();

         yield return new WaitForSeconds (1f);
      }

      m_wwwProcessingProgressArray [WWW_GET_PASSWORD] = 1f;

      setProcessingProgress ();

      bool wwwError = (w3Info.error != null);

      if (wwwError) {
         RaLogUtil.log ("DataStorageService_UploadComleteTelvotro wwwError = " + w3Info.error);
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      StructUploadCompleteResult completeResult = null;
      try {
         RaLogUtil.log ("DataStorageService_UploadComleteTelvotro w3Info.text length = " + w3Info.text.Length);
         completeResult = JsonMapper.ToObject<StructUploadCompleteResult> (w3Info.text);
      } catch (Exception exp) {
         RaLogUtil.log ("DataStorageService_UploadComleteTelvotro exp.Message = " + exp.Message);

         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      if (AppHelper.IsServerCodeError (completeResult.code)) {
         m_state.state = StrucTelvotroSaveData.STATE.ERROR_WWW;
         w3Info.Dispose ();
         w3Info = null;
         yield break;
      }

      w3Info.Dispose ();
      w3Info = null;

      // The returned password is stored through CreateUserService, then copied with the stored
      // user ID into m_state for callers to read on END.
      string pass = completeResult.entities.password;
      CreateUserService.WritePassword (pass);

      m_state.state = StrucTelvotroSaveData.STATE.END;
      m_state.uidAndPasseord = new StructTelvotroUidAndPassword ();
      m_state.uidAndPasseord.setPassword (pass);
      m_state.uidAndPasseord.setUid (CreateUserService.ReadUserId ());

      // Stamped in UTC and saved locally, which starts the one-hour wait enforced by
      // checkLastSaveState.
      GameData.getInstance ().lastServerBackUp = DateTime.UtcNow;
      DebugUtil.debugLog (">>>>>>>>>> save lastsavetime ; " + GameData.getInstance ().lastServerBackUp.Ticks, DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
      DataSave save = new DataSave ();
      save.save ();

      m_state.processingProgress = 1;
   }

   //!-----------------------------------------------------------------------
   /*! 進捗率を設定する 
		@param   none

		@retval   なし
	*/
   //!-----------------------------------------------------------------------
   void setProcessingProgress () {
      // Recomputed from scratch on each call, with each slot contributing a quarter. Example:
      // slots 1, 1, 0.5 and 0 give 0.25 + 0.25 + 0.125 + 0 = 0.625.
      m_state.processingProgress = 0;

      //! 各進捗率の平均を求める
      foreach (float progressValue in m_wwwProcessingProgressArray) {
         m_state.processingProgress += progressValue / MAX_NUM_WWW;
      }
   }
   //-----------------------------------------------------------------------

   //! MonoBehaviour
   void Start () {
   }

   void Update () {
      // Runs every frame but acts only during user creation. saveStart sets m_createUserService
      // and the slot array before raising this flag.
      if (isCreateUserData) {
         m_wwwProcessingProgressArray [WWW_CREATE_USER_DATA] = m_createUserService.ProcessingProgress;

         setProcessingProgress ();
      }
   }

   // POSTのアップロードデータ情報
   class StructUploadResult
   {
      /// <summary>
      /// Shape of the upload_params reply. Field names must match the JSON keys for JsonMapper to
      /// fill them.
      /// </summary>
      public string status;
      /// <summary>
      /// Supplies the destination url and the form fields for the file post.
      /// </summary>
      public StructUploadClassEntiry entities;
      public int code;
      public string message;
   }

   class StructUploadClassEntiry
   {
      public string url;
      public StructUploadClassField fields;
   }

   class StructUploadClassField
   {
      public string AWSAccessKeyId;
      public string key;
      public string policy;
      public string signature;
      public string acl;

      /// <summary>
      /// Builds the extra form parts for the file post from the five fields in the reply, keyed by
      /// the same names.
      /// </summary>
      public Hashtable CreateHeader () {
         Hashtable headers = new Hashtable ();
         headers.Add ("AWSAccessKeyId", this.AWSAccessKeyId);
         headers.Add ("key", this.key);
         headers.Add ("policy", this.policy);
         headers.Add ("signature", this.signature);
         headers.Add ("acl", this.acl);

         return headers;
      }
   }

   /// <summary>
   /// Shape of the upload_complete reply. Only code and entities.password are read.
   /// </summary>
   class StructUploadCompleteResult
   {
      public string status;
      public StructUploadCompleteClasEntity entities;
      public int code;
      public string message;
   }

   class StructUploadCompleteClasEntity
   {
      /// <summary>
      /// The backup password, handed to callers through uidAndPasseord.
      /// </summary>
      public string password;
   }
}//! TelvotroSaveController
