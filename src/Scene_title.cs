/*
 * Runs the title scene: Awake fits the orthographic camera to a 640x960 layout, loads save data
 * once per process, builds the title objects and their motions from the "layout/layout_title" XML,
 * and places the bottom and top buttons against the visible height. Update runs the fades, then
 * waits once for InfoDataLoder to finish, and either opens the info web view or shows the blinking
 * touch prompt. After that it drives a small state machine keyed by m_buttonState. The public on*
 * methods, called from outside, set that state; most also disable buttons and push a 0.1 s wait on
 * EffectUtil. Each state's update method polls that wait, does its action and returns the next
 * state, usually NONE. compMode steps the complete and full-complete animations, and outside
 * callers advance it through compModeNext. In debug builds, a flag makes it show every dialog text
 * in a fixed table, one after another.
 */
using UnityEngine;
using System.Collections;

public class Scene_title : MonoBehaviour
{
    /// <summary>
    /// Event number passed to seqDialogProcess for the quit dialog; eventSelect matches the answer
    /// against it.
    /// </summary>
    public const int DIALOG_EVENT_NUM_APLICATION_END = 10;

    private string keyOne = string.Empty;
    /// <summary>
    /// Static, so it outlives scene reloads: DataSave.load runs only on the first Awake of the
    /// process.
    /// </summary>
    private static bool mst_bSetupedSaveData = false;

    /// <summary>
    /// Creates and owns the node objects and motion timers; every motion lookup and timer call in
    /// this class goes through it.
    /// </summary>
    private SceneWorkUtil sceneWork= null;
	/// <summary>
	/// Gets or sets the node object array.
	/// </summary>
	/// <value>The node object array.</value>
	public ArrayList nodeObjectArray {
		get;
		set;
	}
	/// <summary>
	/// Gets or sets the motion items.
	/// </summary>
	/// <value>The motion items.</value>
	public ArrayList motionItems {
		get;
		set;
	}
	/// <summary>
	/// Gets or sets the move motions.
	/// </summary>
	/// <value>The move motions.</value>
	public ArrayList moveMotions{
		get;
		set;
	}
    /// <summary>
    /// Singleton taken in Awake; read for the complete-button flag and the full-complete check.
    /// </summary>
    private GameData gameData;

    /// <summary>
    /// When set, Update calls Application.Quit at the start of every frame.
    /// </summary>
    public bool goExit {
        get;
        set;
    }
    /// <summary>
    /// Step counter for completeUpdate. Steps 3 and 6 only wait and are left only by compModeNext
    /// from outside; -1 matches no case, so the sequence idles until compModeReset.
    /// </summary>
    private int compMode = 0;
    /// <summary>
    /// Makes Escape act once per press, because Input.GetKey reports the held state every frame; it
    /// is cleared only on a frame where Escape is up.
    /// </summary>
    private bool backKeyRepeat = false;

	/// <summary>
	/// The "タッチ点滅" motion, cached in Awake and put back on the timer by showTouchToStart.
	/// </summary>
	private MotionModel mm =null;
	private MotionValue mv = null;
    private InfoDataLoder m_infoManager = null; // インフォの管理クラス
    private bool m_isShowWebView = false;       // ウェブビューを表示中かどうか.

    private EffectUtil effect;
    // テキストをセットアップしたオブジェクトを格納.
    public GameObject textOb;

    /// <summary>
    /// Set once seqFadeIn reports 3; together with m_bIsInfoLoded it enables mouse clicks.
    /// </summary>
    private bool m_bEndFadeIn = false;
    /// <summary>
    /// Makes the info result in Update be handled on exactly one frame; the button state machine
    /// also waits on it.
    /// </summary>
    private bool m_bIsInfoLoded = false;
    /// <summary>
    /// Stops Escape from opening a second quit dialog while one is open; cleared only when the
    /// dialog is answered no.
    /// </summary>
    private bool m_bOpenDialogAplicationEnd = false;

    /// <summary>
    /// Read only in debug builds by prvUpdateDebug, which clears it after showing the whole table.
    /// </summary>
    public bool isDebugDialogStart {
        get;
        set;
    }
    /// <summary>
    /// Step of the debug dialog sequence in prvUpdateDebug (0, 10, 11, 20, 30, 100).
    /// </summary>
    private int debugDSCount = 0;
    private int debugDSTableIndex = 0;
    private float debugProgress = 0.0f;
    /// <summary>
    /// Static and built lazily on first use, then reused by every later debug run.
    /// </summary>
    private static string[] stDebugDSTable = null;

    // ボタンの状態
    private enum BUTTON_STATE {
        /// <summary>
        /// NONE is idle and handles Escape; every other value keeps its update method running each
        /// frame until that method returns another state.
        /// </summary>
        NONE = 0,
        COMPLETE,
        WEBVIEW_INFO,
        WEBVIEW_BACK,
        WEBVIEW_CLOSE,
        MORE_GAMES,
        REVIRE,
    }

    // ボタンの状態
    private BUTTON_STATE m_buttonState = BUTTON_STATE.NONE;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
    {
        // Order matters here: the timer is initialised before any motion is set, and every motion
        // is set only after every layout object exists.
        DebugUtil.debugLog("[title] Awake Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
        // タイマーの生成.
        gameObject.GetComponent<MotionTimer>().init();

		// 通信処理情報取得処理生成.
		m_infoManager = gameObject.GetComponent<InfoDataLoder>();
		// Loading runs in the background; Update polls isLoded and takes the result once.
		m_infoManager.startLoadInfo();

		// カメラ初期化.
		var param = new RaCameraOrthoUtil.InitParam();
		// Design resolution the camera is fitted to, centred; the button positions further down
		// are in these layout units.
		param.appWidth = 640;
		param.appHeight = 960;
		param.posAlign = RaCameraOrthoUtil.ALIGN_ENUM.A_CENTER_MIDDLE;
		RaCameraOrthoUtil.fit( gameObject.GetComponent<Camera>(), param );

        // セーブデータのセットアップをします.
        if( ! mst_bSetupedSaveData ){
            // Loaded into a temporary instance that is then dropped, so the load is kept only for
            // what it sets up elsewhere.
            DataSave dataSave = new DataSave();
            dataSave.load();
			dataSave=null;

			mst_bSetupedSaveData = true;
		}
        
		sceneWork= new SceneWorkUtil();

        nodeObjectArray = null;
        moveMotions = new ArrayList();
        moveMotions = new ArrayList();
        goExit = false;
        keyOne = string.Empty;
        compMode = 0;
        // Starts as true, so an Escape key already held when the scene opens does not show the
        // quit dialog until it is released.
        backKeyRepeat = true;

		m_buttonState = BUTTON_STATE.NONE;        

		gameData=GameData.getInstance();

		// The audio source must exist before the fade-out of the playing BGM below.
		SoundUtil.createComponentAudioSource();

		// BGMがなっていたら止めてもう一回ならしなおします.
		SoundUtil.soundFadeOutNowPlayBGM();

        // 設定ファイル読み込みの終了っぽいので暗幕やめます
        gameObject.GetComponent<Scene_mode_base>().seqFadeIn(true);

		// 階層モデルのセットアップ.

		var rpx = new ReadProcessXml();
		// Parses the layout, then splits it into nodeObjectList under the "title/" prefix; the
		// parser also collects the motion models read into motionItems.
		var firstModel = rpx.parseXml("layout/layout_title");
        Hashtable nodeObjectList = new Hashtable();
        rpx.splitLayoutModel("title/", nodeObjectList, firstModel);
        motionItems = rpx.motionItems;

        keyOne = "レイアウト";
        // keyOne names the layout root; the node objects built here are what every later search
        // and position change works on.
        sceneWork.createGameObjectAuto(nodeObjectList, keyOne, true);
        nodeObjectArray = sceneWork.nodeObjectArray;
        sceneWork.appliesHierarchy(nodeObjectArray);

        // shaderを変更.
        CreateGameObject.changeShader(Shader.Find("Unlit/Texture"), new string[] { "・背景" });
        CreateGameObject.changeShader(Shader.Find("UnlitTransparent/RGBA"), new string[] { "・コンプ", "・フルコンプ" });

        // Moves the touch prompt to a fixed spot in layout units (x 0, y -108, z -3).
        NodeObject no = sceneWork.seatchNodeObject(nodeObjectArray, "・タッチ");
        float[] trans = new float[] { 0.0f, -108.0f, -3.0f };
        no.translation = trans;
        no.setTranslationGameObject();

        // モーションは全てのオブジェクトが生成された後セットする
        foreach (MotionModel model in motionItems)
        {
            // Each motion is bound to node objects by name, so every object must exist before this
            // loop.
            sceneWork.createMotionControlWithSetMotion(model, nodeObjectArray);
        }

		// Alpha 0 keeps both complete images invisible until completeUpdate turns their renderers
		// and colours on.
		Color endColor = new Color( 1.0f,1.0f,1.0f,0f);
		GameObject.Find("・コンプ").GetComponent<Renderer>().material.color = endColor;
		GameObject.Find("・フルコンプ").GetComponent<Renderer>().material.color = endColor;

        // モーションタイマー.
		mm = sceneWork.searchMotionItems(motionItems,"タッチ点滅");

        // Hidden until showTouchToStart, which also starts its blink motion.
        GameObject.Find("・タッチ").GetComponent<Renderer>().enabled = false;

        // 一回目はCompleteボタン表示しない。
        if (2 <= gameData.gemeFlagAtIndex(GameData.GAME_FLAG_NO.COMPLETE_BUTTON))
        {
            // The complete button shows only when the game flag is 2 or more.
            GameObject.Find("・Complete:有効").GetComponent<Renderer>().enabled = true;
        }

        // ネイティブバナー消す.
        AbMobManager.getInstance().stopBannerView();

        // モアゲームは有効.
        GameObject.Find("・MoreGames:有効").GetComponent<Renderer>().enabled = true;
        GameObject.Find("・Review:有効").GetComponent<Renderer>().enabled = true;

        // 座標変更.
		float axisY = 0;
		Camera camera = GetComponent<Camera>();
		float axisTopY = Screen.height;

		// axisY becomes the visible height in layout units. On the aspect that checkAspect accepts
		// it is fixed at 1136 (640 × 1136/640). Otherwise it scales the screen to 640 wide; for
		// example, 720x1280 gives 640/720 × 1280 ≈ 1137.8.
		if( GameData.checkAspect( camera.aspect ) ){

			axisTopY = 1136;
			float scale = axisTopY / 640f;
			axisY = 640f * scale;
		}
		else{
			float scale = 640f / Screen.width;
			axisY = scale * Screen.height;
        }
        // MoreGames.
        GameObject morebt = GameObject.Find("※MoreGames");
        Vector3 morebtPos = morebt.transform.position;
       
        // 下からの高さ.
        NodeObject moreNoe = sceneWork.seatchNodeObject(nodeObjectArray, "※MoreGames");
        float moreheight = moreNoe.rectangle[3];
        // Puts the button's bottom edge 24 units above the bottom of the screen; with axisY 1136
        // and a height of 80, y = -568 + 40 + 24 = -504.
        morebtPos.y = -(axisY * 0.5f) + (moreheight * 0.5f) + 24.0f;
        morebtPos.x = -190.0f;

        morebt.transform.position = morebtPos;

        // Compleate.
        GameObject comp = GameObject.Find("※Complete");
        Vector3 compe = comp.transform.position;

        NodeObject compNoe = sceneWork.seatchNodeObject(nodeObjectArray, "※Complete");
        float compheight = compNoe.rectangle[3];
        // Same bottom anchoring with a 22 unit margin, centred horizontally.
        compe.y = -(axisY * 0.5f) + (compheight * 0.5f) + 22.0f;
        compe.x = 0f;
        comp.transform.position = compe;

        // Review.
        GameObject review = GameObject.Find("※Review");
        Vector3 reviewPos = review.transform.position;

        // 下からの高さ.
        NodeObject revNoe = sceneWork.seatchNodeObject(nodeObjectArray, "※Review");
        float revheight = revNoe.rectangle[3];
        reviewPos.y = -(axisY * 0.5f) + (revheight * 0.5f) + 24.0f;
        reviewPos.x = 190f;
        review.transform.position = reviewPos;

        // インフォメーション.
        GameObject info = GameObject.Find("※Info");
        Vector3 infoPos = info.transform.position;

        // 上に合わせて移動.
        NodeObject infoNoe = sceneWork.seatchNodeObject(nodeObjectArray, "※Info");
        float infoheight = infoNoe.rectangle[3];
        // Anchored to a fixed height rather than to axisY, so its position does not change with
        // screen aspect.
        infoPos.y = -(infoheight * 0.5f) + 150f;
        infoPos.x = 260f;
        info.transform.position = infoPos;

        // ウェブビユー表示のためのバナー.
        GameObject webview = GameObject.Find("※ウェブビューバナー");
        Vector3 webviewPos = webview.transform.position;

        // 下からの高さ.
        NodeObject webNoe = sceneWork.seatchNodeObject(nodeObjectArray, "※ウェブビューバナー");
        float webheight = webNoe.rectangle[3];
        // Bottom edge flush with the screen bottom, with no margin.
        webviewPos.y = -(axisY * 0.5f) + (webheight * 0.5f);

        webview.transform.position = webviewPos;

        // エフェクト
        effect = new EffectUtil();

        // ユーザ作成.
        if (CreateUserService.ReadUserId().CompareTo(string.Empty) == 0)
        {
            CreateUserService createService = new CreateUserService();
            createService.StartCreateUserTelvotro(
                this, 
                (string res) =>
                {
                    // 成功時なんもしないよ.
                },
                (string res2) =>
                {
                    // 失敗時なんもしないよ.
                });
        }

        DebugUtil.debugLog("[title] Awake End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
        // Quit is requested, but the rest of this frame's update still runs.
        if( goExit )
        {
            DebugUtil.debugLog("[title] Update もう死んでるよ", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE);
            Application.Quit();
        }

        DebugUtil.debugLog("[title] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE);

		// A result of 3 from seqFadeIn is taken as the end of the fade-in; the false argument
		// makes this a status check, unlike the true passed in Awake.
		if( 3 == gameObject.GetComponent<Scene_mode_base>().seqFadeIn(false) )
		{
            // 暗幕終了.
            m_bEndFadeIn = true;
		}

        // When the fade-out reports 3, NextFlg is handed to the click handler to act on.
        if (3 == gameObject.GetComponent<Scene_mode_base>().seqFadeOut(false))
        {
            // クリック入力受け付けるように変更.
            gameObject.GetComponent<Scene_title_MouseClick>().NextFlg = true;
        }

        // During a fade-out, none of the info, state machine or debug logic runs.
        if (gameObject.GetComponent<Scene_mode_base>().IsExecFadeOut()) { 
            // フェード中.
            return;
        }

        // インフォの読み込みが終わったら一度だけ処理する.
        if (!m_bIsInfoLoded && m_infoManager.isLoded())
        {
            // A null result means no info was obtained: the info button is hidden and the touch
            // prompt appears straight away.
            var infoData = m_infoManager.getLodedInfoData();

            if (infoData != null)
            {
                // isFirstInfoData also saves this key and URL, so it must run only once; a new key
                // opens the web view as if the info button had been pressed.
                if (isFirstInfoData(infoData.key, infoData.url))
                {
                    // 最初のインフォだった場合はInfoをクリックしたときと同じ処理を行う.
                    onInfoButton();
                }
                else
                {
                    showTouchToStart();
                }

                // webviewのパスが空であればインフォ表示を行わない.
                string path = InfoDataIO.getWebviewInfoPath();
                // Checked after isFirstInfoData has saved the URL, so an empty URL from the server
                // hides the button.
                if (path.CompareTo(string.Empty) == 0)
                {
                    // インフォのボタン非表示にします.
				    GameObject.Find("・Info:有効").SetActive(false);
                }
            }
            else
            {
                // インフォのボタン非表示にします.
				GameObject.Find("・Info:有効").SetActive(false);
                showTouchToStart();
            }

            // 取得終えた.
            m_bIsInfoLoded = true;
        }

        // StateMachine
        if (m_bIsInfoLoded)
        {
            // Button states and Escape are ignored until the info result has been handled, so the
            // first-info web view cannot clash with a press.
            prvUpdateWaitTouch();
        }

        if (m_bEndFadeIn && m_bIsInfoLoded)
        {
            // クリック入力受け付けるように変更.
            gameObject.GetComponent<Scene_title_MouseClick>().MouseClickOn = true;
        }

        if (Debug.isDebugBuild)
        {
            prvUpdateDebug();
        }
    }
    //
    // 完了イベント途中で中断.
    //
    public void compModeNext()
    {
        // Called from outside to leave the wait steps: 3 becomes 4 to start hiding the complete
        // image, and 6 becomes 7 to start hiding the full-complete image.
        compMode++;
    }
    public void compModeReset()
    {
        compMode = 0;
    }

    //
    // 待機中Update
    //
    private void prvUpdateWaitTouch()
    {
        // StateMachine
        switch (m_buttonState)
        {
            case BUTTON_STATE.NONE:
				// Opens the quit dialog only on the first frame of a press and only if it is not
				// already open; buttons stay disabled until eventSelect gets no.
				if (Input.GetKey(KeyCode.Escape))
                {
                    // 連打防止
                    if (backKeyRepeat == false)
                    {
                        if (m_bOpenDialogAplicationEnd == false)
                        {
                            // 終了したいかダイアログを表示する.
					        string appQuitText = TextUtil.getTargetString("title.アプリ終了");
                            gameObject.GetComponent<Scene_mode_base>().seqDialogProcess(2, 0, Scene_title.DIALOG_EVENT_NUM_APLICATION_END, Scene_mode_base.TITLE_SECENE_NUM, appQuitText);

                            backKeyRepeat = true;

                            m_bOpenDialogAplicationEnd = true;

                            gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);
                        }
                    }
                }
                else
                {
                    backKeyRepeat = false;
                }

                // update.
                m_buttonState = BUTTON_STATE.NONE;

                break;

            case BUTTON_STATE.COMPLETE:
                m_buttonState = completeUpdate();
                break;

            case BUTTON_STATE.WEBVIEW_INFO:
            case BUTTON_STATE.WEBVIEW_BACK:
            case BUTTON_STATE.WEBVIEW_CLOSE:
                m_buttonState = webviewUpdate();
                break;

            case BUTTON_STATE.MORE_GAMES:
                m_buttonState = moregamesUpdate();
                break;

            case BUTTON_STATE.REVIRE:
                m_buttonState = reviewUpdate();
                break;

            default:
                break;
        }
    }
    //
    // 完了ボタンの生成.
    //
    private BUTTON_STATE completeUpdate()
    {
        // Steps through compMode one step per frame. 0 starts the show motion; 1 stops the touch
        // blink; 2 waits for the show motion to end and sets the complete collider; 3 waits. 4
        // starts the hide motion; 5 waits for it to end, then either moves on to the full-complete
        // path or restores the touch prompt. 6 waits. 7 and 8 hide the full-complete image and
        // restore the prompt.
        MotionModel mo = null;
        MotionValue mov = null;

        // モーションを再生してコンプリートかフルコンプリートの表示を出す.
        BUTTON_STATE ret = BUTTON_STATE.COMPLETE;

        // フルコンプかそうでないかを確認.
        bool isFullComp = gameData.isFillComplete();

        switch (compMode)
        {
            case 0:
                mo = sceneWork.searchMotionItems(motionItems, "コンプリート表示");
                // Each step reads and writes only the first value of the motion; setting
                // framePosition to 0 before adding the timer restarts the motion.
                mov = mo.m_ValueArray[0];
                mov.framePosition = 0.0f;
                sceneWork.setMotionTimer(mo);

                GameObject.Find("・コンプ").GetComponent<Renderer>().enabled = true;

                compMode++;
                break;

            case 1:
                // タッチ点滅停止.
                mo = sceneWork.searchMotionItems(motionItems, "タッチ点滅");
                mov = mo.m_ValueArray[0];
                sceneWork.removeMotionTimer(mo);
                // Parks the blink at frame 35 with full opacity, so the prompt stays solid while
                // the complete image is shown.
                mov.framePosition = 35.0f;

                Color transColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                GameObject.Find("・タッチ").GetComponent<Renderer>().material.color = transColor;

                compMode++;
                break;

            case 2:
                // コンプリート表示モーションの終了待ち.
                mo = sceneWork.searchMotionItems(motionItems, "コンプリート表示");
                mov = mo.m_ValueArray[0];

                // A motion counts as finished once its frame reaches maxPositon; only then is its
                // timer removed.
                if (mov.framePosition >= mov.maxPositon)
                {
                    gameObject.GetComponent<Scene_title_MouseClick>().setColliderCompTex();

                    sceneWork.removeMotionTimer(mo);
                    compMode++;
                }
                break;

            case 3:
                break;

            case 4:
                // コンプリート消す.
                mo = sceneWork.searchMotionItems(motionItems, "コンプリート消去");
                mov = mo.m_ValueArray[0];
                mov.framePosition = 0.0f;
                sceneWork.setMotionTimer(mo);

                // フルコンプだったら.
                if (isFullComp)
                {
                    // フルコンプを表示も開始.
                    GameObject.Find("・フルコンプ").GetComponent<Renderer>().enabled = true;

                    Color fullCompColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    GameObject.Find("・フルコンプ").GetComponent<Renderer>().material.color = fullCompColor;
                }

                compMode++;

                break;

            case 5:
                // コンプリートを消す場合.
                mo = sceneWork.searchMotionItems(motionItems, "コンプリート消去");
                mov = mo.m_ValueArray[0];

                // 終了チェック.
                if (mov.framePosition >= mov.maxPositon)
                {
                    // コンプリート消して、モーション終了.
                    sceneWork.removeMotionTimer(mo);
                    GameObject.Find("・コンプ").GetComponent<Renderer>().enabled = false;

                    // フルコンプの場合.
                    if (isFullComp)
                    {
                        gameObject.GetComponent<Scene_title_MouseClick>().setColliderfullComp();

                        compMode++;
                    }
                    else
                    {
                        // タッチ開始.
                        mo = sceneWork.searchMotionItems(motionItems, "タッチ点滅");
                        mov = mo.m_ValueArray[0];
                        // Resumes the blink from frame 35, where step 1 parked it.
                        mov.framePosition = 35.0f;
                        sceneWork.setMotionTimer(mo);

                        GameObject.Find("・Complete:有効").GetComponent<Renderer>().enabled = true;
                        GameObject.Find("・Complete:選択").GetComponent<Renderer>().enabled = false;

                        // 当たり判定再セットする.
                        gameObject.GetComponent<Scene_title_MouseClick>().setColliderCompButton();
                        gameObject.GetComponent<Scene_title_MouseClick>().modeNextFlgON();

                        // Returning NONE ends the COMPLETE state, and -1 makes any later call a
                        // no-op until compModeReset.
                        compMode = -1;  // -1にすることで何もしない
                        ret = BUTTON_STATE.NONE;
                    }
                }
                break;

            case 6:
                break;

            case 7:
                // フルコンプ消しにはいった.
                mo = sceneWork.searchMotionItems(motionItems, "フルコンプ消去");
                mov = mo.m_ValueArray[0];
                mov.framePosition = 0.0f;
                sceneWork.setMotionTimer(mo);
                compMode++;
                break;

            case 8:
                // フルコンプ消去の終了待ち.
                mo = sceneWork.searchMotionItems(motionItems, "フルコンプ消去");
                mov = mo.m_ValueArray[0];

                if (mov.framePosition >= mov.maxPositon)
                {
                    mo = sceneWork.searchMotionItems(motionItems, "フルコンプ消去");
                    sceneWork.removeMotionTimer(mo);

                    GameObject.Find("・フルコンプ").GetComponent<Renderer>().enabled = false;

                    // タッチ点滅開始.
                    mo = sceneWork.searchMotionItems(motionItems, "タッチ点滅");
                    mov = mo.m_ValueArray[0];
                    mov.framePosition = 35.0f;
                    sceneWork.setMotionTimer(mo);

                    // フルコンプ選択肢有効にする.
                    GameObject.Find("・Complete:有効").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("・Complete:選択").GetComponent<Renderer>().enabled = false;

                    compMode = -1;  // -1にすることで何もしない
                    ret = BUTTON_STATE.NONE;

                    // 当たり判定再セットする.
                    gameObject.GetComponent<Scene_title_MouseClick>().setColliderCompButton();
                    gameObject.GetComponent<Scene_title_MouseClick>().modeNextFlgON();
                }
                break;
        }
        return ret;
    }
    //
    // インフォ、リストイン、リビューボタンの更新.
    // 有効、選択、無効の画像切り替わり.
    //
    private BUTTON_STATE webviewUpdate()
    {
        // Returns the current state by default, so the same web view state keeps running on later
        // frames until a branch changes it.
        BUTTON_STATE ret = m_buttonState;
        switch (m_buttonState)
        {
            // 指定タイミングでウェブビューを表示するように変更.
            case BUTTON_STATE.WEBVIEW_INFO:
                // Waits out the 0.1 s pushed by onInfoButton; after that the view is opened only
                // once, guarded by m_isShowWebView.
                if (this.effect.checkWaitWithSecond())
                {
                    if (m_isShowWebView == false)
                    {
                        // ウェブビュー表示.
                        bool isWebview = this.showWebView();

                        // タッチ入力有効にする.
                        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);

                        // If the view did not open, the state drops back to NONE; the touch prompt
                        // is shown in both cases.
                        if (isWebview == true)
                        {
                        }
                        else
                        {
                            // ウェブビュー不要なので戻す.
                            ret = BUTTON_STATE.NONE;
                        }

                        showTouchToStart();
                    }
                }

                // While the view is open, Escape closes it (if a WebViewManager instance exists)
                // and returns to NONE, edge-detected with backKeyRepeat like the idle state.
                if (m_isShowWebView)
                {
					if (Input.GetKey(KeyCode.Escape))
					{
                        if (backKeyRepeat == false)
                        {
                            if (WebViewManager.isExistInstance())
                            {
                                // ウェブビューを閉じる.
                                hideWebView();
                                ret = BUTTON_STATE.NONE;
                            }
                            backKeyRepeat = true;
                        }
                    }
                    else
                    {
                        backKeyRepeat = false; 
                    }
				}

                break;
            case BUTTON_STATE.WEBVIEW_CLOSE:
                if (this.effect.checkWaitWithSecond())
                {
                    // Resets the close button images, re-enables buttons and closes the view once
                    // the 0.1 s wait has passed.
                    GameObject.Find("・Close:有効").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("・Close:選択").GetComponent<Renderer>().enabled = false;

                    // タッチ入力有効になる.
                    gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);

                    // closeの処理.
                    hideWebView();

                    ret = BUTTON_STATE.NONE;
                }
                break;
            case BUTTON_STATE.WEBVIEW_BACK:
                if (this.effect.checkWaitWithSecond())
                {
                    GameObject.Find("・Back:有効").GetComponent<Renderer>().enabled = true;
                    GameObject.Find("・Back:選択").GetComponent<Renderer>().enabled = false;

                    // タッチ入力有効になる.
                    gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);

                    // 戻るの処理.
                    WebViewManager.Instance.back();

                    // Returns to WEBVIEW_INFO so Escape handling goes on; m_isShowWebView is still
                    // true, so the view is not opened again.
                    ret = BUTTON_STATE.WEBVIEW_INFO;
                }
                break;
        }

        return ret;
    }
    //
    // 有効、選択、無効の画像切り替わり.
    //
    private BUTTON_STATE moregamesUpdate()
    {
        // After the 0.1 s wait, opens the fixed store URL, clears the click handler's more-games
        // flag and re-enables buttons; until then it stays in MORE_GAMES.
        if (this.effect.checkWaitWithSecond())
        {
            // モアゲームのURL.
            string url = "https://play.google.com/store/search?q=examplestudiogames&c=apps";
            this.opneUrl(url);

            // モアゲーム中のフラグをクリア.
            gameObject.GetComponent<Scene_title_MouseClick>().resetMoreGamesEnabled();

            // タッチ入力有効になる.
            gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);

            return BUTTON_STATE.NONE;
        }
        return BUTTON_STATE.MORE_GAMES;
    }
    //
    // 有効、選択、無効の画像切り替わり.
    //
    private BUTTON_STATE reviewUpdate()
    {
        // Same pattern as moregamesUpdate with the review URL and the review flag.
        if (this.effect.checkWaitWithSecond())
        {
            // レビューのＵＲＬ.
            string url = "https://play.google.com/store/apps/details?id=com.example.titlegame";
            this.opneUrl(url);

            // レビュー中のフラグをクリア.
            gameObject.GetComponent<Scene_title_MouseClick>().resetReviewEnabled();
			

            // タッチ入力有効になる.
            gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);

            return BUTTON_STATE.NONE;
        }
        return BUTTON_STATE.REVIRE;
    }
    //
    // 初めてのインフォかどうかの判定.
    //
    private bool isFirstInfoData(string key, string url)
    {
        // Compares with the stored key, then always overwrites the stored key and URL. For
        // example, stored "A" with new "B" gives true and stores "B"; a second call with "B" then
        // gives false.
        bool bRet = false;

        // 前回取得したキーと違う場合.
        if (key.CompareTo(InfoDataIO.getWebviewInfoKey()) != 0)
        {
            bRet = true;
        }

        // 保存.
        InfoDataIO.saveInfoKey(key);
        InfoDataIO.saveInfoPath(url);

        return bRet;
    }
    //
    // ウェブビユーの表示.
    //
    private bool showWebView()
    {
        // 保存しているインフォデータを確認.
        string path = InfoDataIO.getWebviewInfoPath();

        // データが無かった場合.
        if (path == string.Empty && path.Length <= 1) {
            // With no stored path, false is returned and nothing is changed, so webviewUpdate
            // returns to NONE.
            return false;
        }

        // インフォ情報.
        WebUrlData info = new WebUrlData();

        info.url =path;
        // ウィンドウの大きさ.
        int[] webViewSize = { 0,0,0,0 };
		// A size of all zeros is passed to WebViewManager as is, with an empty page name.
		info.size = webViewSize;
		info.webPageName = string.Empty;

        // ウェブビューが開いている間はクリックさせない.
        gameObject.GetComponent<Scene_title_MouseClick>().removeAllColider();

        // webviewの管理クラスを初期化、開始.
        WebViewManager.Instance.init(transform, info);
        // Colliders are removed first, so no title button can be clicked while the view is open;
        // hideWebView restores them.
        WebViewManager.Instance.start();

        // Set only after the view has started; webviewUpdate checks it for both the show-once
        // guard and the Escape-to-close check.
        m_isShowWebView = true;

        return true;
    }
    // ウェブビューを閉じる処理.
    private void hideWebView()
    {
        // Ends the view, restores the info button images and colliders, and hides the web view's
        // own buttons.
        WebViewManager.Instance.end();
        m_isShowWebView = false;

        GameObject.Find("・Info:選択").GetComponent<Renderer>().enabled = false;
        GameObject.Find("・Info:有効").GetComponent<Renderer>().enabled = true;

        // インフォは有効.
        gameObject.GetComponent<Scene_title_MouseClick>().setColiderToActiveButton();
        gameObject.GetComponent<Scene_title_MouseClick>().hideWebViewButton();
    }
    //
    // ダイアログのはい、いいえ選んだ結果.
    //
    public void eventSelect(int eventNum, bool returnFlg)
    {
        // Called with the dialog's answer. Yes on the quit dialog sets quitAppFlag and NextFlg for
        // the click handler to act on; no clears the open flag and re-enables buttons.
        switch (eventNum)
        {
            // アプリケーション終了.
            case DIALOG_EVENT_NUM_APLICATION_END:
                if (returnFlg == true)
                {
                    gameObject.GetComponent<Scene_title_MouseClick>().quitAppFlag = true;

                    gameObject.GetComponent<Scene_title_MouseClick>().NextFlg = true;
                }
                else
                {
                    m_bOpenDialogAplicationEnd = false;

                    // ボタンを動かせるようにする.
                    gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(true);
                }
                break;
        }
    }
    //
    // ボタンを押した
    //
    public void onInfoButton()
    {
        if (SystemInfo.operatingSystem.Contains("Windows"))
        {
        }

        // ウェブビュー動かす処理.
        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);  // 連打防止
        // Disables buttons against repeated presses and pushes a 0.1 s wait that webviewUpdate
        // polls before opening the view.
        this.effect.pushWaitWithSecond(0.1f);
        this.m_buttonState = BUTTON_STATE.WEBVIEW_INFO;
    }

    //
    // ボタンを押した
    //
    public void onClose()
    {
        // ウェブビュー動かす処理.
        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);  // 連打防止
        // Same debounce-and-wait pattern; webviewUpdate closes the view after the wait.
        this.effect.pushWaitWithSecond(0.1f);
        this.m_buttonState = BUTTON_STATE.WEBVIEW_CLOSE;
    }

    //
    // ボタンを押した
    //
    public void onBack()
    {
        // ウェブビュー動かす処理.
        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);  // 連打防止
        // After the wait, webviewUpdate calls back() on the view and returns to WEBVIEW_INFO.
        this.effect.pushWaitWithSecond(0.1f);
        this.m_buttonState = BUTTON_STATE.WEBVIEW_BACK;
    }

    //
    // ボタンを押した
    //
    public void onMoreGames()
    {
        // モアゲーム動かす処理.
        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);  // 連打防止
        // moregamesUpdate opens the URL after this wait and re-enables buttons.
        this.effect.pushWaitWithSecond(0.1f);
        this.m_buttonState = BUTTON_STATE.MORE_GAMES;
    }

    //
    // ボタンを押した
    //
    public void onReview()
    {
        // レビュー動かす処理.
        gameObject.GetComponent<Scene_title_MouseClick>().setUseButton(false);  // 連打防止
        // reviewUpdate opens the URL after this wait and re-enables buttons.
        this.effect.pushWaitWithSecond(0.1f);
        this.m_buttonState = BUTTON_STATE.REVIRE;
    }

    //
    // コンプリートボタンを押した
    //
    public void onComplete()
    {
        // 再生モーションをセットアップする.
        this.m_buttonState = BUTTON_STATE.COMPLETE;
    }

    // URLにジャンプ.
    private void opneUrl(string url)
    {
        // Hands the URL to the platform through Application.OpenURL; nothing here checks whether
        // it opened.
        Application.OpenURL(url);
    }

    // taptoStartをアクティブに
    private void showTouchToStart()
    {
        // Acts only while the prompt is hidden, so calling it again does not add the blink motion
        // to the timer twice.
        if (!GameObject.Find("・タッチ").GetComponent<Renderer>().enabled)
        {
            GameObject.Find("・タッチ").GetComponent<Renderer>().enabled = true;
            sceneWork.setMotionTimer(mm);
        }
    }

    // デバッグ用処理.
    private void prvUpdateDebug()
    {
        // Runs only while isDebugDialogStart is set, and only in debug builds, since Update checks
        // Debug.isDebugBuild.
        if (!isDebugDialogStart)
        {
            return;
        }

        if (stDebugDSTable == null)
        {
            stDebugDSTable = new string[]
            {
                "mode00.後で読む",
                "mode00.再度読む",

                "mode01.後で読む",
                "mode01.再度読む",

                "mode02.後で読む",
                "mode02.再度読む",

                "title.アプリ終了",

                "mode03.通信エラー",
                "mode03.保存データは１時間",
                "mode03.保存注意１",
                "mode03.保存注意２",
                "mode03.保存データ作成完了",
                "mode03.保存失敗",
                "mode03.復元成功",
                "mode03.復元上書注意",
                "mode03.復元入力エラー",
                "mode03.復元不要",
                "mode03.復元失敗",
                "mode03.データ確認中",
                "mode03.復元中",
                "mode03.送信中",
                "mode03.ＢＧＳ",
                "mode03.ＢＧＳ現在のＩＤとＰＷ",

                "comm.RetryDownload",
                "comm.DestroyDownloadData",
            };
        }

        // Step 0 disables clicks and resets the index. Step 10 ends at step 100 once every entry
        // has been shown, or moves to 11. Step 11 opens the dialog for the current entry. Step 20
        // drives a progress bar. Step 30 waits for the dialog to close and moves to the next
        // entry.
        switch (debugDSCount)
        {
            case 0:
                gameObject.GetComponent<Scene_title_MouseClick>().MouseClickOn = false;
                debugDSTableIndex = 0;
                debugDSCount = 10;
                break;

            case 10:
                if (stDebugDSTable.Length <= debugDSTableIndex)
                {
                    debugDSCount = 100;
                }
                else
                {
                    debugDSCount++;
                }
                break;

            case 11:
                {
                    string tableText = stDebugDSTable[debugDSTableIndex];
                    string dispText = null;
                    int model = 3;
                    int numType = 1;

                    // 個別フォーマット.
                    if ("mode03.保存データ作成完了" == tableText ||
                        "mode03.ＢＧＳ現在のＩＤとＰＷ" == tableText)
                    {
                        // These two texts are format strings; sample values fill their
                        // placeholders.
                        dispText = string.Format(TextUtil.getTargetString(tableText), "123", "456", "789", "asAf", "qNer", "zUOv");
                    }
                    else if (
                        "mode03.データ確認中" == tableText ||
                        "mode03.復元中" == tableText ||
                        "mode03.送信中" == tableText ||
                        "comm.NowDownloading" == tableText ||
                        "comm.DownloadCaution" == tableText)
                    {
                            // Texts for ongoing operations use dialog model 4 with numType 10,
                            // which shows a progress bar instead of the default model 3 with
                            // numType 1.
                            dispText = TextUtil.getTargetString(tableText);
                            model = 4;
                            numType = 10;
                    }
                    else
                    {
                            dispText = TextUtil.getTargetString(tableText);
                    }

                    gameObject.GetComponent<Scene_mode_base>().seqDialogProcess(
                        model, numType,     // モード設定
                        -1, -1,
                        dispText);

                    // Passing -1 as the event numbers means eventSelect's quit case never matches
                    // these debug dialogs.
                    if (numType == 10)
                    {
                        // プログレスあり.
                        debugProgress = 0.0f;
                        debugDSCount = 20;
                    }
                    else
                    {
                        debugDSCount = 30;
                    }
                }
                break;

            case 20:
                // Adds 0.01 per frame, so it passes 1.0 after about 101 frames; it is then clamped
                // to 1.0 and the dialog is answered yes automatically.
                debugProgress += 0.01f;
                if (1.0f < debugProgress)
                {
                    debugProgress = 1.0f;
                    gameObject.GetComponent<Scene_mode_base>().manualClickYes();
                    debugDSCount = 30;
                }
                gameObject.GetComponent<Scene_mode_base>().SetProgressRate(debugProgress);
                break;

            case 30:
                // ダイアログが終了していたら次へ.
                if (!gameObject.GetComponent<Scene_mode_base>().Dialog_active())
                {
                    // Moves to the next entry only once the dialog is no longer active, so dialogs
                    // never overlap.
                    debugDSTableIndex++;
                    debugDSCount = 10;
                }
                break;

            case 100:
                // Restores clicks and clears every counter and the start flag, so a later run
                // begins again from entry 0.
                gameObject.GetComponent<Scene_title_MouseClick>().MouseClickOn = true;
                debugDSTableIndex = 0;
                debugDSCount = 0;
                debugProgress = 0.0f;
                isDebugDialogStart = false;

                break;
        }
    }
}
