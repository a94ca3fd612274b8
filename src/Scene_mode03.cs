/*
 * Builds a top screen from an XML layout in Awake, then runs a state machine in Update that moves
 * four menus (main, tutorial, backup, link) through enter, idle and exit animations. The public
 * Change*, OpenURL, SaveToTELVOTRO and RestoreFromTELVOTRO methods only record a request in
 * m_RunState, m_NextMenu and m_RetRunState. Update carries the request out once the fade-in has
 * finished and any short post-click wait has elapsed. Saving a backup to a server and restoring
 * one are separate dialog-driven sub-machines over TelvotroSaveController and
 * TelvotroLoadController, and they advance one step per frame as the dialog on Scene_mode_base
 * opens and closes. When a URL, save or restore flow ends, control returns to the run state stored
 * in m_RetRunState, and local data is saved on quit and on pause.
 */
using UnityEngine;
using System.Collections;

public class Scene_mode03 : MonoBehaviour {

    /// <summary>
    /// Keys under which Awake registers each menu's enter and exit motion with MotionPlayer; the
    /// state handlers in Update play and poll motions by these same keys, so each one must match a
    /// key passed to Add.
    /// </summary>
    private const string MK_IN_MAIN_MENU = "InMainMenu";
    private const string MK_OUT_MAIN_MENU = "OutMainMenu";
    private const string MK_IN_TUTORIAL_MENU = "InTutorialMenu";
    private const string MK_OUT_TUTORIAL_MENU = "OutTutorialMenu";
    private const string MK_IN_BACKUP_MENU = "InBackupMenu";
    private const string MK_OUT_BACKUP_MENU = "OutBackupMenu";
    private const string MK_IN_LINK_MENU = "InLinkMenu";
    private const string MK_OUT_LINK_MENU = "OutLinkMenu";

    /// <summary>
    /// Filled in Awake by splitLayoutModel from the parsed layout and then used to create the
    /// scene's GameObjects.
    /// </summary>
    public Hashtable spriteHt = null;

    //モーションで登場するオブジェクトリスト
    public ArrayList nodeObjectArray { get; set; }
    //SceneWork
    private SceneWorkUtil sceneWork;
    //モーションアイテム
    public ArrayList motionItems { get; set; }
    //移動値
    public ArrayList moveMotions { get; set; }
    //対象ゲームオブジェクト
    public GameObject target { get; set; }
    //フェードアウトするかどうか
    public bool fadeOutFlg { get; set; }

    //------↓------以下を追加 ------↓------
    //モーションプレイヤー
    private MotionPlayer m_MotionPlayer;
    //実行シーケンスのステート
    private ENUM_RUN_STATE m_RunState;
    //次のメニュー ( 退場後 入場するメニュー )
    private ENUM_NEXT_MENU m_NextMenu;

    //フェードインが終わったかどうか
    private bool m_bEndFadeIn;
    //エフェクトユーティリティ
    private EffectUtil m_EffectUtil;
    //何らかのボタンを押したあとに待ちが必要か
    private bool m_bWaitSecond;
    //リンク先URL
    private string m_LinkURL;
    //バックアップ - セーブシーケンスの状態
    private ENUM_TELVOTRO_SAVE_STATE m_TELVOTROSaveState;
    //バックアップ - セーブシーケンスの結果
    private TelvotroSaveController.StrucTelvotroSaveData m_TELVOTROSaveResult;
    //バックアップ - 復元シーケンスの状態
    private ENUM_TELVOTRO_RESTORE_STATE m_TELVOTRORestoreState;
    //バックアップ - 復元シーケンスの結果
    TelvotroLoadController.StructTelvotroLoadData m_TELVOTROLoadResult;
    /// <summary>
    /// Set once the save flow has swapped the progress dialog text to the sending message, so it is
    /// swapped only once per save; SaveToTELVOTRO and RestoreFromTELVOTRO clear it.
    /// </summary>
    private bool m_bTELVOTROSaveLoad_ChangedMsg;
    //バックアップ - ＵＩＤとＰＷのキャンバス
    private GameObject m_goTELVOTROCanvas;

    //------↑------以上を追加 ------↑------

    void Awake() {
        DebugUtil.debugLog("[mode03] Awake Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

        //モーションタイマを作成
        this.GetComponent<MotionTimer>().init();

        //カメラアスペクト調整
        RaCameraOrthoUtil.InitParam initParam = new RaCameraOrthoUtil.InitParam();
        // The camera of this object is fitted to a 640 by 960 app area aligned at its centre.
        initParam.appWidth = 640;
        initParam.appHeight = 960;
        initParam.posAlign = RaCameraOrthoUtil.ALIGN_ENUM.A_CENTER_MIDDLE;
        RaCameraOrthoUtil.fit(this.GetComponent<Camera>(), initParam);



        //アニメ管理クラス
        this.sceneWork = new SceneWorkUtil();

        //初期化
        this.nodeObjectArray = new ArrayList();
        this.moveMotions = new ArrayList();
        this.spriteHt = null;
        this.fadeOutFlg = false;

        //------↓------以下を追加 ------↓------
        m_EffectUtil = new EffectUtil();
        m_bWaitSecond = false;
        SoundUtil.createComponentAudioSource();

        //セーブ, TELVOTRO バックアップ画面、リンク画面、などからトップ画面に戻った場合に残るので消しておく。
        sceneWork.createBlackMatSprite();
        // Passing true starts the fade-in; Update polls it with seqFadeIn(false), and until that
        // poll returns 3, m_bEndFadeIn stays false and no menu logic runs.
        this.GetComponent<Scene_mode_base>().seqFadeIn(true);

        //------↑------以上を追加 ------↑------



        //レイアウトファイルを解析用
        ReadProcessXml readProc = new ReadProcessXml();

        //加工レイアウトをXElementに格納
        System.Xml.XmlElement xel =
            readProc.parseXml("layout/layout_mode03");



        //情報を格納する連想配列
        spriteHt = new Hashtable();

        //情報群を連想配列に格納
        readProc.splitLayoutModel("mode03/", spriteHt, xel);

        //モーションリストを取得
        this.motionItems = readProc.motionItems;



        //GameObject作成
        sceneWork.createGameObjectAuto(
            spriteHt,
            "レイアウト", true
        );

        //GameObject 配列を取得
        this.nodeObjectArray = sceneWork.nodeObjectArray;



        //ひも付け
        sceneWork.appliesHierarchy(nodeObjectArray);

        //----- 各オブジェクトにモーション -----

        //モーション制御付加
        foreach (MotionModel mm in motionItems) {
            // Each MotionModel parsed from the layout gets a motion control on its object in
            // nodeObjectArray, so this runs only after the objects have been created and parented
            // above.
            sceneWork.createMotionControlWithSetMotion(mm, nodeObjectArray);
        }

        //------↓------以下を追加 ------↓------

        //モーションプレイヤーを作成して キー：モーション名 で登録しておく
        m_MotionPlayer = new MotionPlayer();
        // The player shares sceneWork and the parsed motionItems; each Add maps an MK_ key to a
        // motion name from the layout, and Update advances the player every frame, even during
        // fades and waits.
        m_MotionPlayer.Initialize(sceneWork, motionItems);
        m_MotionPlayer.Add(MK_IN_MAIN_MENU, "トップメニュー入場");
        m_MotionPlayer.Add(MK_OUT_MAIN_MENU, "トップメニュー退場");
        m_MotionPlayer.Add(MK_IN_TUTORIAL_MENU, "あそびかたメニュー入場");
        m_MotionPlayer.Add(MK_OUT_TUTORIAL_MENU, "あそびかたメニュー退場");
        m_MotionPlayer.Add(MK_IN_BACKUP_MENU, "バックアップメニュー入場");
        m_MotionPlayer.Add(MK_OUT_BACKUP_MENU, "バックアップメニュー退場");
        m_MotionPlayer.Add(MK_IN_LINK_MENU, "リンクメニュー入場");
        m_MotionPlayer.Add(MK_OUT_LINK_MENU, "リンクメニュー退場");


        //バックアップで使うキャンバス
        m_goTELVOTROCanvas = Instantiate(Resources.Load("prefabs/Canvas/Canvas")) as GameObject;
        // The canvas is a separate prefab instance, and it must exist before the next line,
        // because prvUpdateTELVOTROCanvasText writes its text into m_goTELVOTROCanvas.
        TextUtil.setupTextCanvas(m_goTELVOTROCanvas);
        // Shows the currently stored ID and password, or an empty text when none is returned; a
        // successful save refreshes it again later.
        prvUpdateTELVOTROCanvasText(CreateUserService.getTelvotroUidAndPassword());
        TextUtil.setCanvasTextColor(m_goTELVOTROCanvas, new Color(1f, 1f, 1f, 1f));
        m_goTELVOTROCanvas.name = "TELVOTROCanvas";
        m_goTELVOTROCanvas.transform.position = new Vector3(0, -128, -80);
        // Stays hidden until Update shows it, which happens only in the backup idle state and
        // during the save and restore flows.
        m_goTELVOTROCanvas.SetActive(false);

        //------↑------以上を追加 ------↑------

        //UI オブジェクト位置調整
        this.GetComponent<Scene_mode_base>().AdjustPositionSomeObject(this.GetComponent<Camera>(), nodeObjectArray);

        DebugUtil.debugLog("[mode03] Awake End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
    }

    //------↓------以下を追加 ------↓------
    /// <summary>
    /// シーン削除時に呼ばれます
    /// </summary>
    public void OnDestroy() {
        DebugUtil.debugLog("[mode03] Destroy Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

        // The canvas was instantiated on its own in Awake and is referenced only through this
        // field, so it is destroyed explicitly; the null checks make a second call harmless.
        if (m_MotionPlayer != null) {
            m_MotionPlayer.Destroy();
            m_MotionPlayer = null;
        }
        if (null != m_goTELVOTROCanvas) {
            Destroy(m_goTELVOTROCanvas);
            m_goTELVOTROCanvas = null;
        }

        m_EffectUtil = null;
        
        DebugUtil.debugLog("[mode03] Destroy End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
    }

    /// <summary>
    /// Local data is written on quit and, through OnApplicationPause, whenever the app is paused;
    /// resuming (pause false) saves nothing.
    /// </summary>
    private void OnApplicationQuit() {
        DataSave dataSave = new DataSave();
        dataSave.save();
    }
    private void OnApplicationPause(bool pause) {
        if (pause == true) {
            DataSave dataSave = new DataSave();
            dataSave.save();
        }
    }

    //------↑------以上を追加 ------↑------

    private void prvUpdateTELVOTROCanvasText(StructTelvotroUidAndPassword i_UidAndPW) {
        // A null argument leaves szResult empty, which clears the canvas text instead of keeping
        // an old ID.
        string szResult = string.Empty;
        if (i_UidAndPW != null) {
            // The template is filled with six values in this order: the three ID parts, then the
            // three password parts.
            string szMsg = TextUtil.getTargetString("mode03.ＢＧＳ現在のＩＤとＰＷ");
            szResult = string.Format(szMsg,
               i_UidAndPW.id1,
               i_UidAndPW.id2,
               i_UidAndPW.id3,
               i_UidAndPW.pass1,
               i_UidAndPW.pass2,
               i_UidAndPW.pass3
            );
        }
        TextUtil.setCanvasText(m_goTELVOTROCanvas, szResult);
    }

    //------↓------以下を追加 ------↓------
    /// <summary>
    /// ・モーションプレイヤー [ 実行(playMotion) 更新(update) ]
    /// ・Scene_mode03_MouseClickクラス
    /// </summary>
    public void Update() {
        DebugUtil.debugLog("[mode03] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE);

        //時間更新
        GameData.getInstance().secUpDate(null);

        //-------------------------
        // モーションプレイヤーの更新
        //-------------------------
        //カウントを止めたくないので常に実行
        m_MotionPlayer.Update();



        //フェードインが終わったかどうか
        switch (this.GetComponent<Scene_mode_base>().seqFadeIn(false))
        {
            // seqFadeIn and seqFadeOut are polled every frame, and a result of 3 marks the end of
            // a fade. The end of the fade-in latches m_bEndFadeIn, which nothing in this class
            // clears. The end of the fade-out sets nextFlg on the click component.
            case 3: { m_bEndFadeIn = true; } break;
        }
        switch (this.GetComponent<Scene_mode_base>().seqFadeOut(false))
        {
            case 3: { this.GetComponent<Scene_mode03_MouseClick>().nextFlg = true; } break;
        }

        //フェードアウト中は何もしない
        if (this.GetComponent<Scene_mode_base>().IsExecFadeOut() == true) {
            // Both early returns also skip the button and click updates at the end of Update, so
            // the back button and mouseClickOn keep the values from the last frame that reached
            // them.
            return;
        }
        //フェードイン中は何もしない
        if (m_bEndFadeIn == false) {
            return;
        }

        //--------------------------
        //　メニューの方のシーケンス
        //--------------------------

        //nullは次のシーケンスに遷移しない, 値が入っていたら上書き
        System.Nullable<ENUM_RUN_STATE> nextRunState = null;

        //状態によって、クリックを有効にするかのフラグ
        bool bEnabledClick = false;
        //状態によって、戻るボタンを表示するかのフラグ
        bool bEnabledReturnButton = false;

        //１秒経過判定が完了したかどうかのフラグを、まだだったらこれ以降のシーケンスを実行させないように
        bool bProcessSecondWaitFlag = true;
        // m_bWaitSecond is raised by ChangeToMainMenu (0.25 s) and by OpenURL, SaveToTELVOTRO and
        // RestoreFromTELVOTRO (0.1 s). While checkWaitWithSecond returns false, the state switch
        // is skipped, clicks stay disabled and only the back button is shown.
        if (m_bWaitSecond == true) {
            if (m_EffectUtil.checkWaitWithSecond() == false) {
                bProcessSecondWaitFlag = false;
            }
        }

        if (bProcessSecondWaitFlag == true) {

            //状態によってバックアップ画面のキャンバスの表示を有効にするか
            bool bEnabledVisibleTELVOTROCanvas = false;

            // Cleared every time the switch runs, so a wait delays only the single step that is
            // pending.
            m_bWaitSecond = false;

            // Each case runs at most one step per frame. Example: RS_IN_MAIN_MENU is the zero enum
            // value and so the initial state; frame 1 plays the main enter motion and moves to
            // RS_IN_MAIN_MENU_PLAYING, later frames poll until the motion stops, and then
            // RS_IDLE_MAIN_MENU enables clicks.
            switch (m_RunState) {
                case ENUM_RUN_STATE.RS_IDLE_MAIN_MENU: {   //トップメニュー : あそべ、あそびかた、バックアップ 、リンク
                    bEnabledClick = true;
                } break;

                // Tutorial and link idle share the same flags; backup idle also shows the canvas.
                case ENUM_RUN_STATE.RS_IDLE_TUTORIAL_MENU:   //サブメニュー的な : あそびかた、リンク
                case ENUM_RUN_STATE.RS_IDLE_LINK_MENU:
                {
                    bEnabledClick = true;
                    bEnabledReturnButton = true;
                } break;

                case ENUM_RUN_STATE.RS_IDLE_BACKUP_MENU:
                {
                    bEnabledClick = true;
                    bEnabledReturnButton = true;
                    bEnabledVisibleTELVOTROCanvas = true;    //バックアップ画面の時だけキャンバスを表示
                } break;

                case ENUM_RUN_STATE.RS_IN_MAIN_MENU: {
                    nextRunState = prvExec_PlayMenuIn(
                        MK_IN_MAIN_MENU,
                        ENUM_RUN_STATE.RS_IN_MAIN_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_MAIN_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuIn(
                        MK_IN_MAIN_MENU, ENUM_RUN_STATE.RS_IDLE_MAIN_MENU
                    );
                } break;

                case ENUM_RUN_STATE.RS_OUT_MAIN_MENU: {
                    nextRunState = prvExec_PlayMenuOut(
                        MK_OUT_MAIN_MENU, ENUM_RUN_STATE.RS_OUT_MAIN_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_MAIN_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuOut(
                        MK_OUT_MAIN_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_TUTORIAL_MENU: {
                    nextRunState = prvExec_PlayMenuIn(
                        MK_IN_TUTORIAL_MENU, ENUM_RUN_STATE.RS_IN_TUTORIAL_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_TUTORIAL_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuIn(
                        MK_IN_TUTORIAL_MENU, ENUM_RUN_STATE.RS_IDLE_TUTORIAL_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_TUTORIAL_MENU: {
                    nextRunState = prvExec_PlayMenuOut(
                        MK_OUT_TUTORIAL_MENU, ENUM_RUN_STATE.RS_OUT_TUTORIAL_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_TUTORIAL_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuOut(
                        MK_OUT_TUTORIAL_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_BACKUP_MENU: {
                    nextRunState = prvExec_PlayMenuIn(
                        MK_IN_BACKUP_MENU, ENUM_RUN_STATE.RS_IN_BACKUP_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_BACKUP_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuIn(
                        MK_IN_BACKUP_MENU, ENUM_RUN_STATE.RS_IDLE_BACKUP_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_BACKUP_MENU: {
                    nextRunState = prvExec_PlayMenuOut(
                        MK_OUT_BACKUP_MENU, ENUM_RUN_STATE.RS_OUT_BACKUP_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_BACKUP_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuOut(
                        MK_OUT_BACKUP_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_LINK_MENU: {
                    nextRunState = prvExec_PlayMenuIn(
                        MK_IN_LINK_MENU, ENUM_RUN_STATE.RS_IN_LINK_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_IN_LINK_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuIn(
                        MK_IN_LINK_MENU, ENUM_RUN_STATE.RS_IDLE_LINK_MENU
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_LINK_MENU: {
                    nextRunState = prvExec_PlayMenuOut(
                        MK_OUT_LINK_MENU, ENUM_RUN_STATE.RS_OUT_LINK_MENU_PLAYING
                    );
                } break;
                case ENUM_RUN_STATE.RS_OUT_LINK_MENU_PLAYING: {
                    nextRunState = prvExec_PlayingMenuOut(
                        MK_OUT_LINK_MENU
                    );
                } break;

                // prvExec_OpenURL returns m_RetRunState at once, so the URL is opened in a single
                // frame.
                case ENUM_RUN_STATE.RS_OPEN_URL:
                {
                    bEnabledReturnButton = true;
                    nextRunState = prvExec_OpenURL();
                } break;

                case ENUM_RUN_STATE.RS_TELVOTRO_SAVE:
                {
                    bEnabledVisibleTELVOTROCanvas = true;
                    nextRunState = prvExec_SaveToTELVOTRO();
                } break;

                case ENUM_RUN_STATE.RS_TELVOTRO_RESTORE:
                {
                    bEnabledVisibleTELVOTROCanvas = true;
                    nextRunState = prvExec_RestoreFromTELVOTRO();
                } break;
            }

            // Only runs when the switch ran; during a wait the canvas keeps its previous
            // visibility.
            m_goTELVOTROCanvas.SetActive(bEnabledVisibleTELVOTROCanvas);
        }
        else {
            bEnabledReturnButton = true;
        }

        //リターンだったら上書き
        if (nextRunState != null) {
            // A null result keeps the current state, which is how the polling handlers stay put
            // until their motion or dialog finishes.
            m_RunState = nextRunState.Value;
        }

        // Both flags start as false each frame. Any state without a case that sets them, such as
        // the enter and exit motion states, therefore hides the back button and disables clicks.
        this.GetComponent<Scene_mode03_MouseClick>().GetMenuBackButton().ShowParent(bEnabledReturnButton);
        this.GetComponent<Scene_mode03_MouseClick>().mouseClickOn = bEnabledClick;
    }
    /// <summary>
    /// Starts the motion and moves straight to the matching _PLAYING state, so the motion is
    /// started only once.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_PlayMenuIn(string i_MotionKey, ENUM_RUN_STATE i_EndReturnState) {
        m_MotionPlayer.Play(i_MotionKey);
        return i_EndReturnState;
    }
    /// <summary>
    /// Returns null while the motion is playing, which keeps the _PLAYING state, and returns the
    /// idle state once the motion has stopped.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_PlayingMenuIn(string i_MotionKey, ENUM_RUN_STATE i_EndReturnState) {
        if (m_MotionPlayer.IsPlaying(i_MotionKey) == true) {
            return null;
        }
        return i_EndReturnState;
    }

    /// <summary>
    /// Behaves like prvExec_PlayMenuIn but is used for exit motions, whose _PLAYING state is then
    /// polled by prvExec_PlayingMenuOut.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_PlayMenuOut(string i_MotionKey, ENUM_RUN_STATE i_EndReturnState) {
        m_MotionPlayer.Play(i_MotionKey);
        return i_EndReturnState;
    }
    private ENUM_RUN_STATE? prvExec_PlayingMenuOut(string i_MotionKey) {
        //アウト処理中か
        if (m_MotionPlayer.IsPlaying(i_MotionKey) == true) {
            return null;
        }

        //以下アウトモーションが完了してから実行
        this.GetComponent<Scene_mode03_MouseClick>().ResetButtonEnabled();
        // Buttons are re-enabled only after the exit motion ends. Example: from main idle,
        // ChangeToTutorialMenu sets RS_OUT_MAIN_MENU and NM_TUTORIAL; the exit motion plays, then
        // this returns RS_IN_TUTORIAL_MENU, whose motion ends in RS_IDLE_TUTORIAL_MENU.
        return prvGetNextMenuState();
    }

    /// <summary>
    /// Opens the URL recorded by OpenURL, re-enables buttons and returns to the state that was
    /// active when OpenURL was called.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_OpenURL() {
        Application.OpenURL(m_LinkURL);
        this.GetComponent<Scene_mode03_MouseClick>().ResetButtonEnabled();
        // m_RetRunState must be set before entering RS_OPEN_URL, RS_TELVOTRO_SAVE or RS_TELVOTRO_RESTORE;
        // otherwise these flows return to the main menu idle state, its default value.
        return m_RetRunState;
    }

    /// <summary>
    /// Runs one step of the save flow per frame. Each plain state sets up a dialog and moves to its
    /// _WAIT state, and each _WAIT state reads the dialog result. Happy path: Yes on INFO_1, INFO_2
    /// and INFO_3; the upload then starts under a progress dialog, CHECK_DATA polls until the
    /// controller reports a final state, and RESULT shows the new ID and password.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_SaveToTELVOTRO() {

        ENUM_RUN_STATE? nextRunState = null;

        Scene_mode_base sceneModeBase = this.GetComponent<Scene_mode_base>();
        TelvotroSaveController telvotroSaveController = this.GetComponent<TelvotroSaveController>();

        // These are the arguments for seqDialogProcess. A dialog is opened at the end of this
        // method only when some case sets szResourceMessage, and the mode and message number are
        // passed through as they were set.
        int iDialogMode = 2;
        int iMessageNumber = 0;
        string szResourceMessage = null;
        bool bSuceessResult = false;
        bool bGoToOutBackUpMenu = false;

        switch (m_TELVOTROSaveState) {
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_1:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.保存データは１時間";
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_1_WAIT;
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_2:
            {
                iMessageNumber = 0;
                iDialogMode = 3;
                szResourceMessage = "mode03.保存注意１";
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_2_WAIT;
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_3:
            {
                iMessageNumber = 0;
                iDialogMode = 3;
                szResourceMessage = "mode03.保存注意２";
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_3_WAIT;
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SEND:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.通信エラー";
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SEND_WAIT;
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.保存失敗";
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE_WAIT;
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_CHECK_DATA: {
                // Polled every frame; a null state leaves everything unchanged until the
                // controller returns one, and the states CHECK and NONE also just wait.
                m_TELVOTROSaveResult = telvotroSaveController.getState();
                if (m_TELVOTROSaveResult != null) {
                    //ステートの結果からコールバックを終えたら進捗率が１になって戻していること
                    sceneModeBase.SetProgressRate(m_TELVOTROSaveResult.processingProgress);

                    if (m_TELVOTROSaveResult.state == TelvotroSaveController.StrucTelvotroSaveData.STATE.CHECK) {
                        //保存チェック中
                    }
                    else if (m_TELVOTROSaveResult.state == TelvotroSaveController.StrucTelvotroSaveData.STATE.SAVEING) {
                        //サーバへ送信中
                        if (false == m_bTELVOTROSaveLoad_ChangedMsg) {
                            sceneModeBase.manualChangeText(TextUtil.getTargetString("mode03.送信中"));
                            m_bTELVOTROSaveLoad_ChangedMsg = true;
                        }
                    }
                    else if (m_TELVOTROSaveResult.state != TelvotroSaveController.StrucTelvotroSaveData.STATE.NONE) {
                        //成功したか失敗したかの NULL 以外なら完了している
                        sceneModeBase.SetProgressRate(1f);  //100％にセットしておく
                        // Any other non-NONE state counts as finished. The progress dialog is
                        // closed through manualClickYes, and the next state reads the outcome once
                        // the dialog reports that it has closed.
                        sceneModeBase.manualClickYes();
                        m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_CHECK_DATA_WAIT;
                    }
                }
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_CHECK_DATA_WAIT:
            {
                // The helper maps the final controller state to the next save state once the
                // closed dialog is seen.
                prvExec_SaveToTELVOTRO_WaitDialogAndCheckSaveResult();
            } break;
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_RESULT: {

                // The canvas is refreshed here so that the backup screen shows the new ID and
                // password after the flow returns.
                prvUpdateTELVOTROCanvasText(m_TELVOTROSaveResult.uidAndPasseord);

                iMessageNumber = 3;
                iDialogMode = 3;
                szResourceMessage = "mode03.保存データ作成完了";
                // Marks the message as a template that is filled with the ID and password before
                // it is shown.
                bSuceessResult = true;
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_RESULT_WAIT;
            } break;
            // prvExec_WaitDialog returns DR_NONE while the dialog is open, so these states stay
            // unchanged until it closes.
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_1_WAIT:
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_2_WAIT:
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_3_WAIT:
            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_RESULT_WAIT:
            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SEND_WAIT:
            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE_WAIT:
            {
                //以下の状態で　はい なら遷移 いいえ なら遷移しない

                //メール送信ダイアログが出てきた
                if (sceneModeBase.CheckSelectedSendMailAndDisableFlag()) {
                    //メール送って終了
                    StructTelvotroUidAndPassword uidAndPassword = m_TELVOTROSaveResult.uidAndPasseord;

                    //メール用の文字列
                    string TO = string.Empty;
                    // This mail check runs before the dialog result is read. When it reports a
                    // selection, a mail draft is opened and the save state is left unchanged, so
                    // the dialog wait continues on the next frame.
                    string SUBJECT = TextUtil.getTargetString("mode03.ＢＧＳ");
                    string BODY = TextUtil.getTargetString("mode03.ＢＧＳ現在のＩＤとＰＷ");
                    BODY = string.Format(BODY,
                       uidAndPassword.id1,
                       uidAndPassword.id2,
                       uidAndPassword.id3,
                       uidAndPassword.pass1,
                       uidAndPassword.pass2,
                       uidAndPassword.pass3
                    );
                    // Subject and body are percent-encoded with EscapeDataString so that spaces,
                    // line breaks or an ampersand cannot break the mailto query; the recipient is
                    // left empty.
                    BODY = System.Uri.EscapeDataString(BODY);
                    SUBJECT = System.Uri.EscapeDataString(SUBJECT);

                    Application.OpenURL("mailto:" + TO + "?subject=" + SUBJECT + "&body=" + BODY);
                }
                else {
                    ENUM_DIALOG_RESULT eResult = prvExec_WaitDialog();
                    if (eResult == ENUM_DIALOG_RESULT.DR_YES) {
                        switch (m_TELVOTROSaveState) {
                            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_1_WAIT: {
                                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_2;
                            } break;
                            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_2_WAIT: {
                                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_3;
                            } break;
                            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_3_WAIT: {
                                // The last save is checked before starting. ERROR_UNDER_HOUR skips
                                // the upload and leads to the save error dialog instead.
                                if (telvotroSaveController.checkLastSaveState().state == TelvotroSaveController.StrucTelvotroSaveData.STATE.ERROR_UNDER_HOUR)
                                    m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE;
                                else {
                                    // szResourceMessage is set, so the progress dialog opens in
                                    // this same frame, and saveStart begins the upload that
                                    // CHECK_DATA then polls.
                                    iDialogMode = 4;
                                    iMessageNumber = 10;    //送信中
                                    szResourceMessage = "mode03.データ確認中";
                                    telvotroSaveController.saveStart();
                                    m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_CHECK_DATA;
                                }
                            } break;

                            case ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_RESULT_WAIT:
                            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE_WAIT:
                            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SEND_WAIT:
                            {
                                // Yes on the result or an error dialog also leaves the flow. The
                                // only way to retry is to press the save button again.
                                bGoToOutBackUpMenu = true;
                            } break;

                            case ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE: {
                                //Nothing
                            } break;
                        }
                    }
                    else if (eResult == ENUM_DIALOG_RESULT.DR_NO) {
                        // No on any of these dialogs leaves the flow, including the info dialogs
                        // shown before anything is sent.
                        bGoToOutBackUpMenu = true;
                    }
                }
            } break;
        }

        // Leaving takes priority over showing a dialog. Buttons are reset and the state saved in
        // SaveToTELVOTRO is restored.
        if (bGoToOutBackUpMenu == true) {
            this.GetComponent<Scene_mode03_MouseClick>().ResetButtonEnabled();
            // m_RetRunState is the state recorded when SaveToTELVOTRO was called.
            nextRunState = m_RetRunState;
        }
        else if (szResourceMessage != null) {
            string message = TextUtil.getTargetString(szResourceMessage);
            if (bSuceessResult == true) {
                //ＩＤとＰＷを表示させるように置換
                if (m_TELVOTROSaveResult != null && m_TELVOTROSaveResult.uidAndPasseord != null) {
                    //本当はフォーマット指定子に文字列だったら"-"にしたいが
                    //シーンで使われているのでここでは置換しておく
                    StructTelvotroUidAndPassword uidAndPassword = m_TELVOTROSaveResult.uidAndPasseord;
                    // Fills the template with the three ID parts and the three password parts; the
                    // fallback uses 0 for the IDs and "-" for the passwords.
                    message = string.Format(message,
                        uidAndPassword.id1, uidAndPassword.id2, uidAndPassword.id3,
                        uidAndPassword.pass1, uidAndPassword.pass2, uidAndPassword.pass3
                    );
                }
                else {
                    //念のため
                    message = string.Format(message, 0,0,0,"-","-","-");
                }
            }
            sceneModeBase.seqDialogProcess(iDialogMode, iMessageNumber, -1, -1, message);
        }

        // null keeps RS_TELVOTRO_SAVE, so the flow continues on the next frame.
        return nextRunState;
    }

    /// <summary>
    /// ボタンを押してダイアログが出ていたら、処理をしてダイアログを閉じる
    /// </summary>
    private void prvExec_SaveToTELVOTRO_WaitDialogAndCheckSaveResult() {
        // This waits on the progress dialog that CHECK_DATA closed with manualClickYes; nothing
        // changes until it reports closed.
        ENUM_DIALOG_RESULT eResult = prvExec_WaitDialog();
        if (eResult == ENUM_DIALOG_RESULT.DR_NONE) {
            return;
        }

        // Starting from ERROR_WWW means a missing result is treated as a communication error, and
        // the default case sends every unlisted state to the same error.
        TelvotroSaveController.StrucTelvotroSaveData.STATE saveResultState =
            TelvotroSaveController.StrucTelvotroSaveData.STATE.ERROR_WWW;
        if (m_TELVOTROSaveResult != null) {
            saveResultState = m_TELVOTROSaveResult.state;
        }

        switch (saveResultState) {
            case TelvotroSaveController.StrucTelvotroSaveData.STATE.ERROR_WWW:
            default:
            {
                //50x 接続エラー または　通信を切断した
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SEND;
            } break;
            // Leads to the same save error dialog as the check made before the upload.
            case TelvotroSaveController.StrucTelvotroSaveData.STATE.ERROR_UNDER_HOUR:
            {
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_ERRMSG_SAVE; //保存までの時間 1時間以内
            } break;
            case TelvotroSaveController.StrucTelvotroSaveData.STATE.END: {
                //成功
                m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_RESULT;
            } break;
        }
    }

    /// <summary>
    /// Runs one step of the restore flow per frame, in the same pattern as the save flow. Happy
    /// path: PRECHECK, Yes on INFO_1, Yes on the ID and password entry dialog, which starts the
    /// load, then RESTORING polls until done, END shows success, and Yes there sends the scene to
    /// the title.
    /// </summary>
    private ENUM_RUN_STATE? prvExec_RestoreFromTELVOTRO() {
        ENUM_RUN_STATE? nextRunState = null;

        Scene_mode_base sceneModeBase = this.GetComponent<Scene_mode_base>();
        TelvotroLoadController telvotroLoadController = this.GetComponent<TelvotroLoadController>();

        int iDialogMode = 2;
        int iMessageNumber = 0;
        string szResourceMessage = null;
        bool bGoToOutBackUpMenu = false;
        bool bGoToOutTopMenu = false;

        switch (m_TELVOTRORestoreState) {
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_RESTORE_PRECHECK:
                {
                    // PRECHECK opens no dialog itself; the state it picks opens one on the next
                    // frame.
                    if (telvotroLoadController.isRestoredTelvotro()) {
                        m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_IS_RESTORED;
                    }
                    else {
                        m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INFO_1;
                    }
                }
            break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INFO_1:
            {
                iMessageNumber = 0;
                iDialogMode = 3;
                szResourceMessage = "mode03.復元上書注意";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INFO_1_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW:
            {
                iMessageNumber = 9;//バックアップキャンバスを使う
                iDialogMode = 3;
                szResourceMessage = "mode03.復元入力待ち";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_IS_RESTORED:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.復元不要";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_IS_RESTORED_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_SEND:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.通信エラー";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_SEND_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_INPUT:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.復元入力エラー";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_INPUT_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_DESTROY:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.復元失敗";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_DESTROY_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_END:
            {
                iMessageNumber = 2;
                iDialogMode = 3;
                szResourceMessage = "mode03.復元成功";
                m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_END_WAIT;
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_RESTORING:
            {
                // A null result keeps the state, and only a non-null result can advance it, so
                // m_TELVOTROLoadResult is non-null once RESTORING_WAIT is reached.
                m_TELVOTROLoadResult = telvotroLoadController.getState();
                if ( m_TELVOTROLoadResult != null ) {
                    //ステートの結果からコールバックを終えたら進捗率が１になって戻していること
                    sceneModeBase.SetProgressRate( m_TELVOTROLoadResult.processingProgress );

                    // Any state other than NONE or LOADING counts as finished. The progress
                    // dialog is closed automatically, and the result is read once it has closed.
                    if( m_TELVOTROLoadResult.state != TelvotroLoadController.StructTelvotroLoadData.STATE.NONE &&
                        m_TELVOTROLoadResult.state != TelvotroLoadController.StructTelvotroLoadData.STATE.LOADING)
                    {
                        sceneModeBase.SetProgressRate( 1f );    //100％にセットしておく
                        sceneModeBase.manualClickYes();
                        m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_RESTORING_WAIT;
                    }
                }
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_RESTORING_WAIT:
            {
                ENUM_DIALOG_RESULT eResult = prvExec_WaitDialog();
                if (eResult != ENUM_DIALOG_RESULT.DR_NONE) {

                    // Each final load outcome picks the dialog shown next: communication error,
                    // wrong input, broken data or success.
                    switch (m_TELVOTROLoadResult.state) {
                        case TelvotroLoadController.StructTelvotroLoadData.STATE.ERROR_WWW:
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_SEND;   //50x 接続エラー または　通信を切断した
                            break;
                        case TelvotroLoadController.StructTelvotroLoadData.STATE.ERROR_INPUT_ERROR:
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_INPUT;  //id passwordが間違い
                            break;
                        case TelvotroLoadController.StructTelvotroLoadData.STATE.ERROR_DATA_CRASH:
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_DESTROY;   //データの解凍失敗（データ壊れ）
                            break;
                        case TelvotroLoadController.StructTelvotroLoadData.STATE.END:
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_END;   //成功
                            break;
                    }
                }
            } break;
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INFO_1_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_END_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_IS_RESTORED_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_SEND_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_INPUT_WAIT:
            case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_DESTROY_WAIT:
            {
                //上のすべて　はい いいえ
                ENUM_DIALOG_RESULT eResult = prvExec_WaitDialog();
                if (eResult == ENUM_DIALOG_RESULT.DR_YES) {

                    switch (m_TELVOTRORestoreState) {
                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INFO_1_WAIT: {
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW;
                        } break;

                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW_WAIT: {
                            // The ID and password are read from Scene_mode_base.telvotroUidAndPwd
                            // on the frame that Yes is read.
                            telvotroLoadController.loadStart(this.GetComponent<Scene_mode_base>().telvotroUidAndPwd);
                            iDialogMode = 4;
                            iMessageNumber = 10;    //送信中
                            szResourceMessage = "mode03.復元中";
                            m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_RESTORING;
                        } break;
                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_END_WAIT: {
                            // On success both flags are set, so buttons are reset, ChangeMode goes
                            // to the title scene and m_RetRunState is still returned.
                            bGoToOutTopMenu = true;
                            bGoToOutBackUpMenu = true;
                        } break;

                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_IS_RESTORED_WAIT:
                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_SEND_WAIT:
                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_INPUT_WAIT:
                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_ERRMSG_DESTROY_WAIT:
                        {
                            bGoToOutBackUpMenu = true;
                        } break;

                        case ENUM_TELVOTRO_RESTORE_STATE.BRS_MSG_INPUT_ID_PW: {
                            //Nothing
                        } break;
                    }
                }
                else if (eResult == ENUM_DIALOG_RESULT.DR_NO) {
                    // No on any dialog leaves the flow for the state recorded by
                    // RestoreFromTELVOTRO.
                    bGoToOutBackUpMenu = true;
                }

            } break;
        }

        // Leaving takes priority over opening a dialog; ChangeMode is called only after Yes on the
        // success dialog.
        if (bGoToOutBackUpMenu == true) {
            this.GetComponent<Scene_mode03_MouseClick>().ResetButtonEnabled();
            if (bGoToOutTopMenu == true) {
                this.GetComponent<Scene_mode03_MouseClick>().ChangeMode( Scene_mode_base.TITLE_SECENE_NUM );	//トップ画面直行
            }
            nextRunState = m_RetRunState;
        }
        else if (szResourceMessage != null) {
            string message = TextUtil.getTargetString(szResourceMessage);
            sceneModeBase.seqDialogProcess(iDialogMode, iMessageNumber, -1, -1, message);
        }

        return nextRunState;
    }

    /// <summary>
    /// Turns the shared dialog into a three-way result: DR_NONE while Dialog_active is true,
    /// otherwise DR_YES or DR_NO from Dialog_GetStatus. It keeps no memory of earlier reads, so a
    /// caller in a _WAIT state advances or leaves on the frame it reads YES or NO.
    /// </summary>
    private ENUM_DIALOG_RESULT prvExec_WaitDialog() {
        ENUM_DIALOG_RESULT eResult = ENUM_DIALOG_RESULT.DR_NONE;
        Scene_mode_base sceneModeBase = this.GetComponent<Scene_mode_base>();

        //ダイアログが終わるまで待つ
        bool bWaitDialogResult = sceneModeBase.Dialog_active();
        if (bWaitDialogResult == false) {
            //結果を取得する
            bool bDialogResult = sceneModeBase.Dialog_GetStatus();
            if (bDialogResult == true) {
                eResult = ENUM_DIALOG_RESULT.DR_YES;
            }
            else {
                eResult = ENUM_DIALOG_RESULT.DR_NO;
            }
        }

        return eResult;
    }

    /// <summary>
    /// NM_MAIN and any unlisted value map to RS_IN_MAIN_MENU, so the result is never null.
    /// </summary>
    private ENUM_RUN_STATE? prvGetNextMenuState() {
        //次のメニューに応じた In 状態をかえす
        ENUM_RUN_STATE? nextState = null;
        switch (m_NextMenu) {
            default:
            case ENUM_NEXT_MENU.NM_MAIN:
                nextState = ENUM_RUN_STATE.RS_IN_MAIN_MENU;//メインメニュー
                break;
            case ENUM_NEXT_MENU.NM_TUTORIAL:
                nextState = ENUM_RUN_STATE.RS_IN_TUTORIAL_MENU;//あそびかた
                break;
            case ENUM_NEXT_MENU.NM_BACKUP:
                nextState = ENUM_RUN_STATE.RS_IN_BACKUP_MENU;//バックアップ
                break;
            case ENUM_NEXT_MENU.NM_LINK:
                nextState = ENUM_RUN_STATE.RS_IN_LINK_MENU;//リンク
                break;
        }

        return nextState;
    }

    /// <summary>メインボタンから　あそびかた　へ行くかも</summary>
    public void ChangeToTutorialMenu() {
        // m_NextMenu is set only when prvGoOutMenu accepted the request, so a click during a
        // motion or a flow leaves both the state and the target unchanged.
        if (prvGoOutMenu()) {
            m_NextMenu = ENUM_NEXT_MENU.NM_TUTORIAL;
        }
    }

    /// <summary>メインボタンから　バックアップ　へ行くかも</summary>
    public void ChangeToBackupMenu() {
        if (prvGoOutMenu()) {
            m_NextMenu = ENUM_NEXT_MENU.NM_BACKUP;
        }
    }

    /// <summary>メインボタンから　リンク　へ行くかも</summary>
    public void ChangeToLinkMenu() {
        if (prvGoOutMenu()) {
            m_NextMenu = ENUM_NEXT_MENU.NM_LINK;
        }
    }

    /// <summary>現在のメニューから　メインメニュー　へ戻る</summary>
    public void ChangeToMainMenu() {
        if (prvGoOutMenu()) {
            // Returning to main waits 0.25 s before the exit motion starts, longer than the 0.1 s
            // used by OpenURL and the backup actions.
            m_EffectUtil.pushWaitWithSecond(0.25f);
            m_bWaitSecond = true;
            m_NextMenu = ENUM_NEXT_MENU.NM_MAIN;
        }
    }

    /// <summary>
    /// Only the four idle states can start an exit, and each maps to its own OUT state; in any
    /// other state this returns false and changes nothing.
    /// </summary>
    private bool prvGoOutMenu() {

        bool bSuceess = true;

        switch (m_RunState) {
            case ENUM_RUN_STATE.RS_IDLE_MAIN_MENU: { //トップメニュー退場。
                m_RunState = ENUM_RUN_STATE.RS_OUT_MAIN_MENU;
            } break;
            case ENUM_RUN_STATE.RS_IDLE_TUTORIAL_MENU: {//あそびかた退場
                m_RunState = ENUM_RUN_STATE.RS_OUT_TUTORIAL_MENU;
            } break;
            case ENUM_RUN_STATE.RS_IDLE_BACKUP_MENU: {//バックアップ退場
                m_RunState = ENUM_RUN_STATE.RS_OUT_BACKUP_MENU;
            } break;
            case ENUM_RUN_STATE.RS_IDLE_LINK_MENU: {//リンク退場
                m_RunState = ENUM_RUN_STATE.RS_OUT_LINK_MENU;
            } break;
            default: {
                bSuceess = false;
            } break;
        }

        return bSuceess;
    }

    /// <summary>
    /// Accepted in any state: the current m_RunState becomes the return state, and the URL opens
    /// after the 0.1 s wait.
    /// </summary>
    public void OpenURL(string i_URL) {
        m_EffectUtil.pushWaitWithSecond(0.1f);
        m_bWaitSecond = true;

        //開くＵＲＬを指定
        m_LinkURL = i_URL;

        //シーケンス遷移
        m_RetRunState = m_RunState;
        m_RunState = ENUM_RUN_STATE.RS_OPEN_URL;
    }

    public void SaveToTELVOTRO() {
        m_EffectUtil.pushWaitWithSecond(0.1f);
        m_bWaitSecond = true;

        //シーケンス遷移
        m_RetRunState = m_RunState;
        // Resets the save flow to its first dialog and clears the one-time text flag, so each
        // press restarts from BSS_MSG_INFO_1.
        m_TELVOTROSaveState = ENUM_TELVOTRO_SAVE_STATE.BSS_MSG_INFO_1;
        m_bTELVOTROSaveLoad_ChangedMsg = false;
        m_RunState = ENUM_RUN_STATE.RS_TELVOTRO_SAVE;
    }

    public void RestoreFromTELVOTRO() {
        m_EffectUtil.pushWaitWithSecond(0.1f);
        m_bWaitSecond = true;

        //シーケンス遷移
        m_RetRunState = m_RunState;
        // Every restore starts from the precheck, whatever step an earlier restore reached.
        m_TELVOTRORestoreState = ENUM_TELVOTRO_RESTORE_STATE.BRS_RESTORE_PRECHECK;
        m_bTELVOTROSaveLoad_ChangedMsg = false;
        m_RunState = ENUM_RUN_STATE.RS_TELVOTRO_RESTORE;
    }


    //---------------------------------------------------------------------

    private enum ENUM_TELVOTRO_RESTORE_STATE {
        /// <summary>
        /// Each message state is followed by a _WAIT state in which its dialog is pending; PRECHECK
        /// has no pair because it only picks the next state.
        /// </summary>
        BRS_RESTORE_PRECHECK,
        BRS_MSG_INFO_1,                 //復元上書き注意
        BRS_MSG_INFO_1_WAIT,                 //復元上書き注意 待ち
        BRS_MSG_INPUT_ID_PW,            //入力待ち
        BRS_MSG_INPUT_ID_PW_WAIT,            //入力待ち 待ち
        BRS_MSG_RESTORING,              //バックアップ処理中
        BRS_MSG_RESTORING_WAIT,              //バックアップ処理中 待ち
        BRS_MSG_END,                    //成功
        BRS_MSG_END_WAIT,                    //成功 待ち

        BRS_ERRMSG_IS_RESTORED,         //復元不要
        BRS_ERRMSG_IS_RESTORED_WAIT,         //復元不要 待ち
        BRS_ERRMSG_SEND,                //クライアント or サーバーのエラー  50x 接続エラー または　通信を切断した
        BRS_ERRMSG_SEND_WAIT,                //クライアント or サーバーのエラー 待ち
        BRS_ERRMSG_INPUT,               //入力したID or PASSWORD が間違い
        BRS_ERRMSG_INPUT_WAIT,               //入力したID or PASSWORD が間違い 待ち
        BRS_ERRMSG_DESTROY,             //データの解凍失敗
        BRS_ERRMSG_DESTROY_WAIT,             //データの解凍失敗 待ち
    }

    private enum ENUM_TELVOTRO_SAVE_STATE {
        /// <summary>
        /// Same pairing of message and _WAIT states as the restore flow; the zero value,
        /// BSS_MSG_INFO_1, is also the initial value of m_TELVOTROSaveState.
        /// </summary>
        BSS_MSG_INFO_1,         //保存データは１時間
        BSS_MSG_INFO_1_WAIT,         //保存データは１時間
        BSS_MSG_INFO_2,         //保存注意１
        BSS_MSG_INFO_2_WAIT,         //保存注意１
        BSS_MSG_INFO_3,         //保存注意２
        BSS_MSG_INFO_3_WAIT,         //保存注意２
        BSS_MSG_CHECK_DATA,     //データ確認中
        BSS_MSG_CHECK_DATA_WAIT,     //データ確認中 待ち
        BSS_MSG_RESULT,         //アプリ 保存データ作成結果表示
        BSS_MSG_RESULT_WAIT,         //アプリ 保存データ作成結果表示
        BSS_ERRMSG_SEND,        //クライアント or サーバーのエラー
        BSS_ERRMSG_SEND_WAIT,         //クライアント or サーバーのエラー 待ち
        BSS_ERRMSG_SAVE,        //一時間に数回以上の保存操作
        BSS_ERRMSG_SAVE_WAIT,        //一時間に数回以上の保存操作 待ち
    }

    //ダイアログ戻り値
    private enum ENUM_DIALOG_RESULT {
        /// <summary>
        /// DR_NONE means the dialog is still open.
        /// </summary>
        DR_NONE,
        DR_YES,
        DR_NO,
    }

    //次に戻るメニューの種類
    private enum ENUM_NEXT_MENU {
        /// <summary>
        /// NM_MAIN is the zero value and also what the default case of prvGetNextMenuState maps to.
        /// </summary>
        NM_MAIN,
        NM_TUTORIAL,
        NM_BACKUP,
        NM_LINK,
    }
    //-- RUN STATE --
    private enum ENUM_RUN_STATE
    {
        /// <summary>
        /// Each menu has five states in the same order: start the enter motion, wait for it, idle,
        /// start the exit motion, wait for it. RS_IN_MAIN_MENU is the zero value, so the screen
        /// begins by playing the main menu's enter motion once the fade-in ends.
        /// </summary>
        RS_IN_MAIN_MENU,
        RS_IN_MAIN_MENU_PLAYING,
        RS_IDLE_MAIN_MENU,
        RS_OUT_MAIN_MENU,
        RS_OUT_MAIN_MENU_PLAYING,
        RS_IN_TUTORIAL_MENU,
        RS_IN_TUTORIAL_MENU_PLAYING,
        RS_IDLE_TUTORIAL_MENU,
        RS_OUT_TUTORIAL_MENU,
        RS_OUT_TUTORIAL_MENU_PLAYING,
        RS_IN_BACKUP_MENU,
        RS_IN_BACKUP_MENU_PLAYING,
        RS_IDLE_BACKUP_MENU,
        RS_OUT_BACKUP_MENU,
        RS_OUT_BACKUP_MENU_PLAYING,
        RS_IN_LINK_MENU,
        RS_IN_LINK_MENU_PLAYING,
        RS_IDLE_LINK_MENU,
        RS_OUT_LINK_MENU,
        RS_OUT_LINK_MENU_PLAYING,

        /// <summary>
        /// When these three flows finish, they return to m_RetRunState rather than to a fixed menu.
        /// </summary>
        RS_OPEN_URL,
        RS_TELVOTRO_SAVE,
        RS_TELVOTRO_RESTORE,
    }

    /// <summary>
    /// OpenURL, SaveToTELVOTRO and RestoreFromTELVOTRO write this before they switch m_RunState.
    /// </summary>
    private ENUM_RUN_STATE m_RetRunState = ENUM_RUN_STATE.RS_IDLE_MAIN_MENU;
    //------↑------以上を追加 ------↑------
}
