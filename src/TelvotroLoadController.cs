/*
 * Restores a save from the server as a chain of steps. It first makes sure a stored token exists,
 * creating a user if none does. It then asks the server for a download URL, fetches the save bytes
 * from that URL, reports the download as complete and writes the bytes into local game data. Each
 * step runs as a coroutine that starts the next step only on success, so any failure stops the
 * chain with an error state. Callers start with loadStart and then poll getState for the state and
 * a progress figure from 0 to 1 built from three per-request slots.
 */
using UnityEngine;
using System;
using System.Collections;

public class TelvotroLoadController : MonoBehaviour
{
	
	/// <summary>
	/// Polled status of one restore; state moves from LOADING to END or to one error value, and
	/// stays there until loadStart replaces the object.
	/// </summary>
	public class StructTelvotroLoadData {
		/// <summary>
		/// ERROR_WWW covers network, parse and server-code failures; ERROR_INPUT_ERROR covers a
		/// suspended_code of 1 to 3; ERROR_DATA_CRASH means the bytes could not be applied.
		/// </summary>
		public enum STATE{
			NONE,
			ERROR_WWW,
			ERROR_INPUT_ERROR,
			ERROR_DATA_CRASH,
			LOADING,
			END
		}
		public STATE state;
		public float processingProgress;
		public StructTelvotroLoadData()
		{
			state = STATE.NONE;
			processingProgress = 0f;
		}
	}
	
	/// <summary>
	/// Null until loadStart runs, and every later step writes into it, so loadStart must be called
	/// first.
	/// </summary>
	private StructTelvotroLoadData m_state; 	
	
	/// <summary>
	/// Three requests, each owning one slot of m_wwwProcessingProgressArray through the index
	/// constants below.
	/// </summary>
	private const int MAX_NUM_WWW = 3;
	private const int WWW_GET_LOAD_PATH = 0;
	private const int WWW_LOAD_SAVEDATA = 1;
	private const int WWW_LOAD_END = 2;
	/// <summary>
	/// Save bytes kept between the file download and loadEndCallback, which applies them.
	/// </summary>
	private byte[] m_loadBytes = null;
	
	private float[] m_wwwProcessingProgressArray;
	/// <summary>
	/// Joined input id, kept so the completion request sends the same id as the URL request.
	/// </summary>
	private string m_inpuUid;
	
	/// <summary>
	/// Returns the live object, so callers see later updates without calling again; returns null
	/// before loadStart.
	/// </summary>
	public StructTelvotroLoadData getState()
	{
		return m_state;
	}
	
	/// <summary>
	/// True only after a restore has applied data, because loadEndCallback sets this flag to 1.
	/// </summary>
	public bool isRestoredTelvotro() {
		return GameData.getInstance().isTelvotroRestored == 1;
	}
	
	/// <summary>
	/// Resets state and progress, then starts the request chain. The id and the password are each
	/// formed by joining three parts, so "12", "34", "56" yields "123456".
	/// </summary>
	public void loadStart( StructTelvotroUidAndPassword data ){
		m_state = new StructTelvotroLoadData();
		m_state.state = StructTelvotroLoadData.STATE.LOADING;
		m_state.processingProgress = 0f;
		
		m_wwwProcessingProgressArray = new float[MAX_NUM_WWW];
		
		m_inpuUid = string.Format( "{0}{1}{2}", data.id1, data.id2, data.id3 );
        string password = string.Format("{0}{1}{2}", data.pass1, data.pass2, data.pass3);
        
		//----------------------------------------------------------
		// ユーザ作成 (telvotro_token取得)
		//----------------------------------------------------------
		if( CreateUserService.ReadTelvotroToken().CompareTo(string.Empty) == 0 )
		{
            // With no stored token, a user is created first; the chain starts from the result
            // callback, or the state becomes ERROR_WWW if creation failed.
            CreateUserService service = new CreateUserService();
	        service.StartCreateUserTelvotro (this, (string mes) => {
	        }, (string res) => {
      	        if (service.CheckCreateResultError) m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
                else StartCoroutine(GetDownloadUrlTelvotro(CreateUserService.ReadTelvotroToken(), password, m_inpuUid));
	        });
		}
		else
		{
            // A token is already stored, so the chain starts at once.
            StartCoroutine(GetDownloadUrlTelvotro(CreateUserService.ReadTelvotroToken(), password, m_inpuUid));
		}
	}

    /// <summary>
    /// First step: posts the token and credentials, then downloads the file at the URL the server
    /// returns. Any failure sets an error state and ends the coroutine without reaching loadEnd.
    /// </summary>
    public IEnumerator GetDownloadUrlTelvotro(string telvotro_token, string password, string inputId)
    {
        RaLogUtil.log("GetDownloadUrlTelvotro telvotro_token = " + telvotro_token + ", inputId = " + inputId);
        WWWForm formData = new WWWForm();
        formData.AddBasicAuth("BASIC_AUTH_USER", "BASIC_AUTH_PASSWORD");

        formData.AddField("telvotro_token", telvotro_token);

        // An empty password leaves input_id and password out of the form, though input_id still
        // appears in the query string.
        if (password != string.Empty)
        {
            formData.AddField("input_id", inputId);
            formData.AddField("password", password);
        }

        string url = string.Format("https://{0}/{1}?telvotro_token={2}&input_id={3}", TransUtil.SERVER_API_ADDRESS, "api/data/url", telvotro_token, inputId);

        DebugUtil.debugLog(">>>>>>> GetDownloadUrlTelvotro ; " + string.Format("https://{0}/{1}?telvotro_token={2}&input_id={3}&password=***", TransUtil.SERVER_API_ADDRESS, "api/data/url", telvotro_token, inputId));

        WWW w3 = new WWW(url, formData);
        // Yields one frame before polling; the loop then samples progress about once a second, so
        // the shown value can lag by up to a second.
        yield return null;
        while (!w3.isDone)
        {
            m_wwwProcessingProgressArray[WWW_GET_LOAD_PATH] = w3.progress;
            setProcessingProgress();

            yield return new WaitForSeconds(1f);
        }
        // Set to 1 once the request is done, so this slot counts in full whatever the last sampled
        // progress was.
        m_wwwProcessingProgressArray[WWW_GET_LOAD_PATH] = 1f;
        setProcessingProgress();

        // Transport errors are checked before the body is parsed.
        bool wwwError = w3.error != null;
        if (wwwError)
        {
            RaLogUtil.log("DataStorageService_GetDownloadUrlTelvotro w3.error = " + w3.error);
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3.Dispose();
            w3 = null;

            yield break;
        }
       
        StructUrlResult urlResult = null;
        //　サーバーのレスポンスがおかしい場合を考慮
        try
        {
            RaLogUtil.log("DataStorageService_GetDownloadUrlTelvotro w3.text = " + w3.text);
            // A body that does not map to StructUrlResult throws here and is reported as ERROR_WWW
            // instead of ending the coroutine with an exception.
            urlResult = LitJson.JsonMapper.ToObject<StructUrlResult>(w3.text);
        }
        catch (Exception exp)
        {
            RaLogUtil.log("DataStorageService_GetDownloadUrlTelvotro exp.Message = " + exp.Message);
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3.Dispose();
            w3 = null;

            yield break;
        }

		// A code in the 400s or 500s in the body counts as failure even when the transfer itself
		// succeeded; 200 passes on.
		if (AppHelper.IsServerCodeError(urlResult.code))
        {
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3.Dispose();
            w3 = null;

            yield break;
        }
        // Suspended codes 1, 2 and 3 are treated as a rejected id or password rather than a
        // network error; any other value, such as 0, continues.
        if (urlResult.entities.suspended_code == 1
            || urlResult.entities.suspended_code == 2
            || urlResult.entities.suspended_code == 3)
        {
            m_state.state = StructTelvotroLoadData.STATE.ERROR_INPUT_ERROR;
            w3.Dispose();
            w3 = null;

            yield break;
        }
        // The first request is released before the second starts; only urlResult is needed from
        // here on.
        w3.Dispose();
        w3 = null;

        // Plain GET of the returned URL, sent without the form or authentication.
        WWW w3GetData = new WWW(urlResult.entities.url);
        yield return null;
        while (!w3GetData.isDone)
        {
            m_wwwProcessingProgressArray[WWW_LOAD_SAVEDATA] = w3GetData.progress;
            setProcessingProgress();

            yield return new WaitForSeconds(1f);
        }
        m_wwwProcessingProgressArray[WWW_LOAD_SAVEDATA] = 1f;
        setProcessingProgress();

        wwwError = w3GetData.error != null;
        if (wwwError)
        {
            RaLogUtil.log("DataStorageService_GetServerDataASync(TELVOTROUrlResult) w3.error = " + w3GetData.error);
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3GetData.Dispose();
            w3GetData = null;

            yield break;
        }
        // The bytes are taken before Dispose below; they are not checked here but in
        // loadEndCallback.
        m_loadBytes = w3GetData.bytes;

        yield return new WaitForSeconds(0.5f);

        w3GetData.Dispose();
        w3GetData = null;

        // Progress is about two thirds at this point; the completion request fills the last slot.
        loadEnd();
    }

    /// <summary>
    /// Reads the token again instead of receiving it from the caller, and reuses the stored input
    /// id.
    /// </summary>
    void loadEnd(){
        StartCoroutine(DownloadComleteTelvotro(CreateUserService.ReadTelvotroToken(), m_inpuUid));
    }
    /// <summary>
    /// Second step: tells the server the download finished, then hands over to loadEndCallback to
    /// apply the data.
    /// </summary>
    public IEnumerator DownloadComleteTelvotro(string telvotro_token, string input_id)
    {
        RaLogUtil.log("DataStorageService_DownloadComleteTelvotro telvotro_token = " + telvotro_token + " ; inputId ; " + input_id);

        WWWForm formDataInfo = new WWWForm();
        formDataInfo.AddBasicAuth("BASIC_AUTH_USER", "BASIC_AUTH_PASSWORD");

        formDataInfo.AddField("telvotro_token", telvotro_token);
        formDataInfo.AddField("input_id", input_id);
        // The token goes in both the query string and the form, while input_id goes only in the
        // form.
        string url = string.Format("https://{0}/{1}?telvotro_token={2}", TransUtil.SERVER_API_ADDRESS, "api/data/download_complete", telvotro_token);

        WWW w3Info = new WWW(url, formDataInfo);
        RaLogUtil.log("DataStorageService_DownloadComleteTelvotro url" + url);

        yield return null;
        while (!w3Info.isDone)
        {
            m_wwwProcessingProgressArray[WWW_LOAD_END] = w3Info.progress;
            setProcessingProgress();

            yield return new WaitForSeconds(1f);
        }
        m_wwwProcessingProgressArray[WWW_LOAD_END] = 1f;
        setProcessingProgress();

        bool wwwError = w3Info.error != null;
        if (wwwError)
        {
            RaLogUtil.log("DataStorageService_DownloadComleteTelvotro w3Info.error = " + w3Info.error);
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3Info.Dispose();
            w3Info = null;

            yield break;
        }
        StructDownloadCompleteResult downloadCompleteResult = null;
        //　サーバーのレスポンスがおかしい場合を考慮
        try
        {
            RaLogUtil.log("DataStorageService_DownloadComleteTelvotro w3Info.text = " + w3Info.text);
            downloadCompleteResult = LitJson.JsonMapper.ToObject<StructDownloadCompleteResult>(w3Info.text);
        }
        catch (Exception exp)
        {
            RaLogUtil.log("DataStorageService_DownloadComleteTelvotro exp.Message = " + exp.Message);
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3Info.Dispose();
            w3Info = null;

            yield break;
        }

		// Same 400s and 500s rule as the URL request.
		if (AppHelper.IsServerCodeError(downloadCompleteResult.code))
        {
            m_state.state = StructTelvotroLoadData.STATE.ERROR_WWW;
            w3Info.Dispose();
            w3Info = null;

            yield break;
        }

        // Set to exactly 1, rather than the summed thirds, before the data is applied.
        m_state.processingProgress = 1f;
        w3Info.Dispose();
        w3Info = null;

        // The state stays LOADING until loadEndCallback sets END or ERROR_DATA_CRASH.
        loadEndCallback();
    }

    /// <summary>
    /// LitJson targets, mapped by name, so the field names must match the JSON keys exactly.
    /// </summary>
    private class StructUrlResult
    {
        public string status;
        public StructUrlEntity entities;
        public int code;
        public string message;
    }
    private class StructUrlEntity
    {
        public string url;
        public int suspended_code;
    }
    private class StructDownloadCompleteResult
    {
        public string status;
        public StructDownloadCompleteEntity entities;
        public int code;
        public string message;
    }
    private class StructDownloadCompleteEntity
    {
        public bool suspended;
    }
	
	/// <summary>
	/// Applies the downloaded bytes. On success it marks the restore, rebases the stored dates to
	/// the current clock and saves again.
	/// </summary>
	private void loadEndCallback(){
		RaLogUtil.log("140313_DL_1");
		DataSave save = new DataSave();
		
		// A false return means the bytes could not be applied, which ends in ERROR_DATA_CRASH
		// without touching the dates.
		if( save.setTelvotroLoadData(m_loadBytes) ){

			GameData gameData = GameData.getInstance();
			gameData.isTelvotroRestored = 1;

			// 続きからスタートの1回だけcloud情報をロードして差分をセーブする
			// save.setTelvotroLoadData　の中でsaveを呼んでいるが時間さ差分の挟む暇はないのでこうする
			DebugUtil.debugLog("------------- load telvotro -------------------");
			// One snapshot of the current time is used for all five dates, so their spacing
			// relative to each other is kept.
			DateTime  t = System.DateTime.Now;
			
			DebugUtil.debugLog(string.Format("........ load data ; gameDate = {0}, dist = {1}, nowtime = {2}", gameData.gameDate.ToLongTimeString(), new TimeSpan(gameData.telvotroDistgameDate), DateTime.Now.ToLongTimeString()));
			// Each telvotroDist value is read as a tick count giving the date's age. For example,
			// 72,000,000,000 ticks is two hours, so gameDate becomes now minus two hours.
			gameData.gameDate = t - new TimeSpan(gameData.telvotroDistgameDate);
			DebugUtil.debugLog(string.Format("........ change data ; gameDate = {0}", gameData.gameDate.ToLongTimeString()));
			
			DebugUtil.debugLog(string.Format("........ load data ; goneDate = {0}, dist = {1}, nowtime = {2}", gameData.goneDate.ToLongTimeString(), new TimeSpan(gameData.telvotroDistgoneDate), DateTime.Now.ToLongTimeString()));
			gameData.goneDate = t - new TimeSpan(gameData.telvotroDistgoneDate);
			DebugUtil.debugLog(string.Format("........ change data ; goneDate = {0}", gameData.goneDate.ToLongTimeString()));
			
			
			DebugUtil.debugLog(string.Format("........ load data ; feedDate = {0}, dist = {1}, nowtime = {2}", gameData.feedDate.ToLongTimeString(), new TimeSpan(gameData.telvotroDistfeedDate), DateTime.Now.ToLongTimeString()));
			gameData.feedDate = t - new TimeSpan(gameData.telvotroDistfeedDate);
			DebugUtil.debugLog(string.Format("........ change data ; feedDate = {0}", gameData.feedDate.ToLongTimeString()));
			
			
			DebugUtil.debugLog(string.Format("........ load data ; moldDate = {0}, dist = {1}, nowtime = {2}", gameData.moldDate.ToLongTimeString(), new TimeSpan(gameData.telvotroDistmoldDate), DateTime.Now.ToLongTimeString()));
			gameData.moldDate = t - new TimeSpan(gameData.telvotroDistmoldDate);
			DebugUtil.debugLog(string.Format("........ change data ; moldDate = {0}", gameData.moldDate.ToLongTimeString()));
			
			
			DebugUtil.debugLog(string.Format("........ load data ; bornDate = {0}, dist = {1}, nowtime = {2}", gameData.bornDate.ToLongTimeString(), new TimeSpan(gameData.telvotroDistbornDate), DateTime.Now.ToLongTimeString()));
			gameData.bornDate = t - new TimeSpan(gameData.telvotroDistbornDate);
			DebugUtil.debugLog(string.Format("........ change data ; bornDate = {0}", gameData.bornDate.ToLongTimeString()));
			
			// A fresh DataSave writes the rebased dates to storage.
			save = new DataSave();
			save.save();
			// END is set only after the save, so a poller that sees END can rely on the data being
			// stored.
			m_state.state = StructTelvotroLoadData.STATE.END;
			RaLogUtil.log("loadEndCallback LOAD END");
		}else{
			m_state.state = StructTelvotroLoadData.STATE.ERROR_DATA_CRASH;
			RaLogUtil.log("loadEndCallback DATA CRASH");
		}
		
	}
	
	/// <summary>
	/// Each slot weighs one third, so slots of 1, 0.5 and 0 give 0.5. The value is rebuilt from
	/// zero on each call so that repeated calls do not accumulate.
	/// </summary>
	private void setProcessingProgress(){
		m_state.processingProgress = 0f;
		foreach (float f in m_wwwProcessingProgressArray) {
			m_state.processingProgress += f / MAX_NUM_WWW;
		}
	}
	
	//---------------------------------------------------------
	// Use this for initialization
	//---------------------------------------------------------
	void Start () {
	}
	
	//---------------------------------------------------------
	// Update is called once per frame
	//---------------------------------------------------------
	void Update () {
		
	}
}
