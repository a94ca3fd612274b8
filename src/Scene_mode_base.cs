/*
 * Runs a modal dialog and full-screen black fades for the scene object it is attached to. Awake
 * loads the dialog layout, builds its node objects and adds button joints to the "登場" and "退場"
 * motions so the buttons scale with the window. A caller starts a dialog with seqDialogProcess,
 * and Update then drives upDateFrame's state machine: build, entry animation, wait for a click or
 * Escape, short delay, exit animation and teardown. At teardown the result goes to eventSelect on
 * the scene component chosen by nowScene. Clicks are matched by raycasting against BoxColliders
 * that exist on the buttons only while the dialog waits for input. seqFadeIn and seqFadeOut are
 * separate fades that advance one step per call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LitJson;

/// <summary>
/// When a dialog is started with scene number 1, 2 or TITLE_SECENE_NUM, the same GameObject must
/// also carry Scene_mode01_MouseClick, Scene_mode02_MouseClick or Scene_title, because mode 4 finds
/// them with GetComponent. Type 9 also reads a Camera from this GameObject.
/// </summary>
public class Scene_mode_base : MonoBehaviour
{
    
    /// <summary>
    /// Passing this as nowScene sends the result to Scene_title's eventSelect; 1 and 2 send it to
    /// the mode01 and mode02 click components instead.
    /// </summary>
    public const int TITLE_SECENE_NUM = 10;

    //seqFadeIn / seqFadeOut が終了時に返す状態
    public enum StateFadeIn { COUNTDOWN = 3 }
    /// <summary>
    /// The value 3 is the status that seqFadeIn and seqFadeOut return once their alpha has reached
    /// its end value.
    /// </summary>
    public enum StateFadeOut { COUNTDOWN = 3 }
    /// <summary>
    /// GameObjects with these names are found with GameObject.Find and reparented under the chosen
    /// window in prvSetupDialogPartsTree; any name that is not in the scene is skipped.
    /// </summary>
    private readonly string[] dialogParts = {
        "※はい",
        "※いいえ",
        "※メール",
        "※とじる",
        "※確認",
        "※テキスト",
        "※ＯＫ",
        "※戻る／ダイアログ"
    };
    
    /// <summary>
    /// Node names of the normal (clickable) yes/no sprites. Index 0 is いいえ and index 1 is はい. The
    /// arrays are used to match raycast hits, to add and remove colliders and to show or hide the
    /// buttons.
    /// </summary>
    private readonly string[] mouseTargetSelect = {
        "・いいえ:有効",
        "・はい:有効",
    };
    
    private readonly string[] mouseTargetBack = {
        "・戻る／ダイアログ:有効",
    };
    
    private readonly string[] mouseTargetOK = {
        "・ＯＫ:有効",
    };
    
    private readonly string[] mouseTargetMail = {
        "・メール:有効",
        "・とじる:有効",
    };

    /// <summary>
    /// Pressed-state counterparts of the arrays above. The click handlers show one of them, and
    /// showButtons hides them.
    /// </summary>
    private readonly string[] mouseTargetSelect_Clicked = {
        "・いいえ:選択",
        "・はい:選択",
    };
    
    private readonly string[] mouseTargetBack_Clicked = {
        "・戻る／ダイアログ:選択",
    };
    
    private readonly string[] mouseTargetOK_Clicked = {
        "・ＯＫ:選択",
    };
    
    private readonly string[] mouseTargetMail_Clicked = {
        "・メール:選択",
        "・とじる:選択",
    };

    /// <summary>
    /// Scratch reference reused by the visibility and collider helpers; it holds no meaning between
    /// calls.
    /// </summary>
    private NodeObject nodeObject = null;
    /// <summary>
    /// Node of the window picked from nowDialogSize in mode 0. The visibility check and the type 9
    /// input parts use it.
    /// </summary>
    private NodeObject dialogObject = null;
    private SceneWorkUtil sceneWork = null;
    /// <summary>
    /// Layout table filled from the dialog XML in Awake, then used to create the "ダイアログ" objects.
    /// </summary>
    private Hashtable baseHt = null;
    public string dialogName;
    /// <summary>
    /// Motion models from the layout. The "登場" and "退場" entries gain extra joints in Awake.
    /// </summary>
    private ArrayList motionItemsDialog = null;
    /// <summary>
    /// Every dialog node created in Awake; all name lookups in this class search this list.
    /// </summary>
    private ArrayList nodeObjectArrayDialog = null;

    /// <summary>
    /// Set by seqDialogProcess and cleared at the end of mode 4. Update calls upDateFrame only
    /// while it is true.
    /// </summary>
    public bool startFlg { get; set;}
    public bool dialogEventFlg { get; set;}  //イベント起動中は、:trueにすること
    /// <summary>
    /// True from the end of the entry animation until the exit animation starts, that is, while the
    /// dialog accepts input.
    /// </summary>
    public bool dialogWaitFlg { get; private set;}
    /// <summary>
    /// The result passed to eventSelect. はい, 戻る, ＯＫ and manualClickYes set it to true; いいえ and とじる
    /// set it to false; メール leaves it unchanged.
    /// </summary>
    private bool returnFlg = false;
    private int nowDialogSize = 0;
    private int nowDialogType = 0;
    private int nowSceneMode = 0;
    private string nowDispString;
    /// <summary>
    /// Copy of Time.deltaTime, refreshed each frame once Update has passed its startup wait.
    /// </summary>
    public float deltaPosition { get; set; }
    private RaycastHit hit;

    /// <summary>
    /// Set by every click handler and by manualClickYes. Mode 2 waits for it before moving on.
    /// </summary>
    private bool countFlg = false;
    /// <summary>
    /// State of upDateFrame: -1 is idle, 0 builds the dialog, 11 sets it up, 1 plays the entry
    /// animation, 2 waits, 3 delays, and 4 plays the exit animation and tears down.
    /// </summary>
    private int nowMode;

    /// <summary>
    /// Set only by the mail click. In mode 3 it sends the dialog back to waiting instead of closing
    /// it.
    /// </summary>
    private bool bNoCloseWindow = false;

    /// <summary>
    /// Set by the mail click. It is read and cleared by CheckSelectedSendMailAndDisableFlag, and
    /// also cleared when the exit animation starts.
    /// </summary>
    private bool bSelectSendMail = false;

    private int eventNum = 0;
    private GameObject tg = null;
    private GameObject window;

    /// <summary>
    /// Update does nothing but play sound until this reaches 0.5 seconds. Awake starts it at 1.0,
    /// so the first frame runs at once.
    /// </summary>
    private float timeWait;
    private EffectUtil effect;
    private GameObject blackSprite;
    private int statusFi;
    private int statusFo;

    //アンドロイドのバックキーのチェック用
    private bool backButtonFlg;

    //テキストサイズチェック用
    private GameObject m_textWork = null;

    //ダイアログ文字表示用
    private GameObject dialogText;

     //ダイアログテキスト入力
    private TelvotroInputParts m_TelvotroInputParts = null;
    /// <summary>
    /// Filled on a はい click while type 9 input parts exist, before mode 4 destroys them.
    /// </summary>
    public StructTelvotroUidAndPassword telvotroUidAndPwd { get; private set; }

    //プログレスバー
    public const int DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES = 4;
    private ProgressBarController m_ProgressBarCtrl = null;

    //バックキー用の状態保持コンテナ
    private static Dictionary<string, int> bk = null;

    /// <summary>
    /// 起動した時に一回だけ呼ばれます
    /// </summary>
    void Awake()
    {
        // Assets are unloaded and the heap collected first, before this scene creates its own
        // objects.
        DebugUtil.debugLog("[mode_base] Awake Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
        
        Resources.UnloadUnusedAssets();
        DebugUtil.debugLog("[mode_base] UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
        System.GC.Collect();
        DebugUtil.debugLog("[mode_base] GC", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

        
        sceneWork = new SceneWorkUtil();
        // Every field is reset here. timeWait starts at 1.0, above Update's 0.5 threshold, so no
        // startup frames are skipped.
        baseHt = null;
        motionItemsDialog = null;
        nowMode = -1;
        dialogName = string.Empty;
        nowSceneMode = 0;
        deltaPosition = 0.0f;
        startFlg = false;
        countFlg = false;
        bNoCloseWindow = false;
        bSelectSendMail = false;
        eventNum = 0;
        tg = null;
        m_textWork = null;
        dialogText = null;
        m_TelvotroInputParts = null;
        m_ProgressBarCtrl = null;

        dialogEventFlg = false;
        timeWait = 1.0f;
        backButtonFlg = true;

        // The debug object survives scene loads, so the Find check keeps a second one from being
        // created when another scene's Awake runs.
        if (Debug.isDebugBuild && (null == GameObject.Find("__DebugObject__"))) {
            GameObject debugObject = new GameObject("__DebugObject__");
            debugObject.AddComponent<DebugUtil>();
            DontDestroyOnLoad(debugObject);
        }

        sceneWork = new SceneWorkUtil();
        effect = new EffectUtil();
        // The black sprite starts fully opaque, so the scene stays black until seqFadeIn is
        // driven.
        blackSprite = sceneWork.createBlackSprite();
        effect.fadeSetAlphaLevelBlack(blackSprite, 1.0f);
        statusFi = 0;
        statusFo = 0;

        //ダイアログ定義ファイル取得
        ReadProcessXml reader = new ReadProcessXml();
        // The dialog layout is split into baseHt under the "common/" prefix; the reader's motion
        // items are kept for the entry and exit animations.
        XmlElement xmlDialog = reader.parseXml("layout/layout_dialog");
        baseHt = new Hashtable();
        reader.splitLayoutModel("common/", baseHt, xmlDialog);
        motionItemsDialog = reader.motionItems;

        string arrKey = "ダイアログ";
        // sceneWork.nodeObjectArray is read right after createGameObjectAuto, so the two lines
        // must stay in this order.
        sceneWork.createGameObjectAuto(baseHt, arrKey, true);
        nodeObjectArrayDialog = sceneWork.nodeObjectArray;
        sceneWork.appliesHierarchy(nodeObjectArrayDialog);

        // 登場項目に、メール送信ウインドウ部品のとじるの有効無効の項目を増やす
        //※はい
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetSelect[1]);
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetSelect[0]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetSelect[1]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetSelect[0]);

        //※選択
        setJointIntoArrayList(motionItemsDialog, "登場", "・いいえ:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・いいえ:選択");
        setJointIntoArrayList(motionItemsDialog, "登場", "・はい:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・はい:選択");

        //※戻る／ダイアログ
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetBack[0]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetBack[0]);
        setJointIntoArrayList(motionItemsDialog, "登場", "・戻る／ダイアログ:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・戻る／ダイアログ:選択");
        
        //※ＯＫ
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetOK[0]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetOK[0]);
        setJointIntoArrayList(motionItemsDialog, "登場", "・ＯＫ:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・ＯＫ:選択");

        //※メール
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetMail[1]);
        setJointIntoArrayList(motionItemsDialog, "登場", mouseTargetMail[0]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetMail[1]);
        setJointIntoArrayList(motionItemsDialog, "退場", mouseTargetMail[0]);

        //※選択
        setJointIntoArrayList(motionItemsDialog, "登場", "・メール:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・メール:選択");
        setJointIntoArrayList(motionItemsDialog, "登場", "・とじる:選択");
        setJointIntoArrayList(motionItemsDialog, "退場", "・とじる:選択");

        //イベントシステム起動（起動していなかった場合のみ）
        if (null == GameObject.Find("StaticEventSystem")) {
            GameObject eventSystem = Instantiate(Resources.Load("prefabs/EventSystem/EventSystem")) as GameObject;
            eventSystem.name = "StaticEventSystem";
            DontDestroyOnLoad(eventSystem);
        }

        //テキストオブジェクトを作成する
        m_textWork = Instantiate(Resources.Load("prefabs/Canvas/Canvas")) as GameObject;
        TextUtil.setupTextCanvas(m_textWork);
        TextUtil.setCanvasText(m_textWork, "　");
        m_textWork.transform.position = new Vector3(0, 0, 10000.0f);

        DebugUtil.debugLog("[mode_base] Awake End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
    }
    
    /// <summary>
    /// アプリケーションの一時停止からの復帰
    /// 復帰時は待ち時間をリセットして、すぐに更新処理を再開する
    /// </summary>
    void OnApplicationPause(System.Boolean pause)
    {
        // Setting timeWait to 0 on resume makes Update skip its work until 0.5 seconds of frame
        // time have built up again.
        if (pause) {
        }
        else {
            timeWait = 0.0f;
        }
    }

    /// <summary>
    /// オブジェクト有効
    /// </summary>
    void Start()
    {
        DebugUtil.debugLog("[mode_base] Start Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

        //終了したら削除する
        if (null != m_textWork) {
            Destroy(m_textWork);
            m_textWork = null;
        }

        DebugUtil.debugLog("[mode_base] Start End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
    }
    

    /// <summary>
    /// フレーム毎に呼ばれる更新処理
    /// </summary>
    void Update()
    {
        DebugUtil.debugLog("[mode_base] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_BASE);
        // Sound is updated every frame, even during the startup wait below.
        SoundUtil.update();

        // For example, after a resume timeWait is 0; at about 0.016 per frame, roughly 32 frames
        // return here before the rest runs.
        if (0.5f > this.timeWait) {
            this.timeWait += Time.deltaTime;
            return;
        }

        ////////////////////////////////////////////

        deltaPosition = Time.deltaTime;

        // The dialog state machine advances only after seqDialogProcess has set startFlg.
        if (startFlg) {
            upDateFrame();
        }

        //プログレスバー更新
        if (m_ProgressBarCtrl != null) {
            m_ProgressBarCtrl.Update();
        }

        // マウスがクリックされたら
        if (Input.GetMouseButtonDown(0)) {
            // マウスの位置からRayを飛ばす
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Rayが当たったら
            if (Physics.Raycast(ray, out hit, 1000)) {
                // 何かにマウスがあたっている時の処理
                targetMatch(hit);
            }
        }

        //AndorodのバックキーでondYesが働くかのチェック
        if (Input.GetKey(KeyCode.Escape) && !backButtonFlg) {
            if (!this.backButtonFlg) {
                switch (nowDialogType) {
                    case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                        removeColliderTarget(mouseTargetSelect);
                        onYesClick();
                        break;
                    default:
                        onEscepeButtonEvent();
                        break;
                }
                backButtonFlg = true;
            }
        }

    }

    /// <summary>
    /// タッチ項目マッチ
    /// </summary>
    private void targetMatch(RaycastHit hit)
    {
        // The groups are checked in order (yes/no, back, OK, mail), and the first name that
        // matches is dispatched.
        foreach (string target in mouseTargetSelect) {
            if (hit.collider.gameObject.name.Equals(target)) {
                selectMouseEvent(target);
                return;
            }
        }
        foreach (string target in mouseTargetBack) {
            if (hit.collider.gameObject.name.Equals(target)) {
                selectMouseEvent(target);
                return;
            }
        }
        foreach (string target in mouseTargetOK) {
            if (hit.collider.gameObject.name.Equals(target)) {
                selectMouseEvent(target);
                return;
            }
        }
        foreach (string target in mouseTargetMail) {
            if (hit.collider.gameObject.name.Equals(target)) {
                selectMouseEvent(target);
                return;
            }
        }
    }

    /// <summary>
    /// マウスイベント起動
    /// </summary>
    private void selectMouseEvent(string targetName) {
        // The whole group loses its colliders before the handler runs, so no second click can
        // register until selectMouseClickON adds them again. Only the mail path does that, in mode
        // 3.
        switch (targetName) {
            case "・いいえ:有効":
                removeColliderTarget(mouseTargetSelect);
                onNoClick();
                break;
            case "・はい:有効":
                removeColliderTarget(mouseTargetSelect);
                onYesClick();
                break;
            case "・戻る／ダイアログ:有効":
                removeColliderTarget(mouseTargetBack);
                onBackClick();
                break;
            case "・ＯＫ:有効":
                removeColliderTarget(mouseTargetOK);
                onOkClick();
                break;
            case "・メール:有効":
                removeColliderTarget(mouseTargetMail);
                onMailClick();
                break;
            case "・とじる:有効":
                removeColliderTarget(mouseTargetMail);
                onCloseClick();
                break;
        }
    }

    //成否を演出無しでクリアさせる
    public void manualClickYes() {
        // Sets the same flags as a yes click but plays no sound and does not swap sprites. If
        // called before mode 2, mode 2 sees countFlg as soon as it is reached, and the dialog
        // closes with true.
        countFlg = true;
        returnFlg = true;
    }

    /// <summary>
    /// dialogText exists only from mode 0 until it is destroyed in mode 4.
    /// </summary>
    public void manualChangeText(string i_Text) {
        TextUtil.setCanvasText(dialogText, i_Text);
    }

    /// <summary>
    /// 「いいえ」イベント
    /// </summary>
    private void onNoClick() {
        // Shows the pressed sprite and hides the normal one. countFlg moves mode 2 on, and the
        // result is false.
        SoundUtil.soundPlayOnShotNamekoSE(1);

        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・いいえ:選択");
        if (!work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = true;
        }
        
        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・いいえ:有効");
        if (work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = false;
        }
        
        countFlg = true;
        returnFlg = false;
    }

    /// <summary>
    /// 「はい」イベント
    /// </summary>
    private void onYesClick() {
        SoundUtil.soundPlayOnShotNamekoSE(1);

        // Same sprite swap as onNoClick, but the result is true.
        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・はい:選択");
        if (!work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = true;
        }

        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・はい:有効");
        if (work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = false;
        }

        //BGSログイン時はユーザーIDとパスワードを取得しておく
        if (m_TelvotroInputParts != null) {
            telvotroUidAndPwd = m_TelvotroInputParts.CreateUidAndPassword();
        }
    
        countFlg = true;
        returnFlg = true;
    }

    /// <summary>
    /// 「戻る」イベント
    /// </summary>
    private void onBackClick()
    {
        // Shows the pressed back sprite, hides the normal one and closes with true.
        SoundUtil.soundPlayOnShotNamekoSE(1);

        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・戻る／ダイアログ:選択");
        if (!work.self.GetComponent<Renderer>().enabled)
        {
            work.self.GetComponent<Renderer>().enabled = true;
        }

        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・戻る／ダイアログ:有効");
        if (work.self.GetComponent<Renderer>().enabled)
        {
            work.self.GetComponent<Renderer>().enabled = false;
        }

        countFlg = true;
        returnFlg = true;
    }

    /// <summary>
    /// 「ＯＫ」イベント
    /// </summary>
    private void onOkClick()
    {
        // Shows the pressed OK sprite, hides the normal one and closes with true.
        SoundUtil.soundPlayOnShotNamekoSE(1);

        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・ＯＫ:選択");
        if (!work.self.GetComponent<Renderer>().enabled)
        {
            work.self.GetComponent<Renderer>().enabled = true;
        }

        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・ＯＫ:有効");
        if (work.self.GetComponent<Renderer>().enabled)
        {
            work.self.GetComponent<Renderer>().enabled = false;
        }

        countFlg = true;
        returnFlg = true;
    }

    /// <summary>
    /// 「メール」イベント起動の為の処理
    /// </summary>
    private void onMailClick() {
        // returnFlg is not touched. bNoCloseWindow makes mode 3 reopen input instead of closing,
        // and bSelectSendMail lets the caller see that mail was chosen.
        SoundUtil.soundPlayOnShotNamekoSE(1);

        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・メール:選択");
        if (!work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = true;
        }

        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・メール:有効");
        if (work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = false;
        }

        countFlg = true;
        bNoCloseWindow = true;
        bSelectSendMail = true;
    }


    /// <summary>
    /// 「とじる」イベント
    /// </summary>
    private void onCloseClick() {
        // Shows the pressed close sprite, hides the normal one and closes with false.
        SoundUtil.soundPlayOnShotNamekoSE(1);

        NodeObject work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・とじる:選択");
        if (!work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = true;
        }

        work = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・とじる:有効");
        if (work.self.GetComponent<Renderer>().enabled) {
            work.self.GetComponent<Renderer>().enabled = false;
        }

        countFlg = true;
        returnFlg = false;
    }
    
    /// <summary>
    /// ダイアログ起動。帰ってきたものを管理する
    /// </summary>
    public void seqDialogProcess(int dialogSize, int dialogType, int eventNumber, int nowScene, string dispString) {
        // Only stores the request. The window is built by upDateFrame on a later Update, after the
        // timeWait gate. dialogSize 0 to 4 picks the window, dialogType picks the buttons, and
        // eventNumber and nowScene come back through eventSelect. Calling this again resets
        // nowMode to 0.
        nowMode = 0;
        nowDialogSize = dialogSize;
        nowDialogType = dialogType;
        eventNum = eventNumber;
        nowSceneMode = nowScene;
        nowDispString = dispString;

        startFlg = true;
    }

    /// <summary>
    /// メール送信ダイアログ
    /// </summary>
    public bool CheckSelectedSendMailAndDisableFlag() {
        // Returns true once per mail click, because the flag is cleared on read.
        bool ret = bSelectSendMail;
        bSelectSendMail = false;
        return ret;
    }

    /// <summary>
    /// フレーム更新
    /// </summary>
    private void upDateFrame()
    {
        // Modes run in the order 0, 11, 1, 2, 3, then back to 2 after a mail click or on to 4, and
        // finally to -1.
        switch (nowMode) {
        case 0:
            // Clears this frame's input state, so the press that started the dialog is not read
            // again in this frame.
            Input.ResetInputAxes();

            // A size outside 0 to 4 leaves dialogName as it was from the last dialog, or empty the
            // first time.
            switch(nowDialogSize) {
            case 0:
                dialogName = "・小"; //ダイアログモデルの選択
                break;
            case 1:
                dialogName = "・中"; //ダイアログモデルの選択
                break;
            case 2:
                dialogName = "・大"; //ダイアログモデルの選択
                break;
            case 3:
                dialogName = "・特大"; //ダイアログモデルの選択
                break;
            case 4:
                dialogName = "・プログレス"; //プログレスバー用
                break;
            }

            dialogObject = sceneWork.seatchNodeObject(nodeObjectArrayDialog, dialogName);

            //ダイアログ領域制御
            prvSetupDialogPartsTree();

            window = GameObject.Find(dialogName);
            // The window is kept transparent at full scale while the text is built. It is then
            // collapsed to a y scale of 0 and made opaque so the entry motion can grow it.
            window.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.0f);
            window.transform.localScale = new Vector3(1, 1, 1);

            //テキスト部分の生成
            dialogText = Instantiate(Resources.Load("prefabs/Canvas/Canvas")) as GameObject;
            TextUtil.setupTextCanvas(dialogText);
            TextUtil.setCanvasText(dialogText, nowDispString);
            dialogText.transform.SetParent(window.transform);
            // The text sits at y 12 and 10 units in front of the window on z. It stays inactive
            // until mode 1.
            dialogText.transform.position = new Vector3(0.0f, 12.0f, window.transform.position.z - 10.0f);

            dialogText.SetActive(false);

            window.transform.localScale = new Vector3(1, 0, 1);
            window.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1.0f);

            // Type 9 is the login dialog with input fields. Type 10 uses a
            // progress bar. Only these two types create the helpers that case 4 destroys.
            if (nowDialogType == 9) {
                m_TelvotroInputParts = new TelvotroInputParts();
                m_TelvotroInputParts.Initialize(GetComponent<Camera>(), dialogObject.self);
            }
            else if (nowDialogType == 10) {
                //プログレスバー
                m_ProgressBarCtrl = new ProgressBarController();
                m_ProgressBarCtrl.Initialize(GameObject.Find("※プログレスBody"));
            }

            dialogEventFlg = true;
            nowMode = 11;
            break;
        case 11:
            //ダイアログウインドウ設定項目
            NodeObject selectedObj;
            // The pressed sprites are hidden for the button types. Type 10 shows the progress bar
            // instead, and any other type changes nothing here.
            switch (nowDialogType) {
            case 0:
            case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・いいえ:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・はい:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                break;
            case 1:
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・いいえ:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                break;
            case 2:
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・ＯＫ:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                break;
            case 3:
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・とじる:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                break;
            case 9: //DIALOG_TYPE_ROGIN_TELVOTRO
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・いいえ:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                selectedObj = sceneWork.seatchNodeObject(nodeObjectArrayDialog, "・はい:選択");
                selectedObj.visible = false;
                selectedObj.self.GetComponent<Renderer>().enabled = false;
                break;
            case 10:
                m_ProgressBarCtrl.Show(true, false);
                break;
            }

            //登場モーション作成、セット
            MotionModel work = sceneWork.searchMotionItems(motionItemsDialog, "登場");
            work.m_JointArray[0].bindName = dialogName;
            sceneWork.createMotionControlWithSetMotion(work, nodeObjectArrayDialog);
            MotionValue mv = work.m_ValueArray[0];
            if (!mv.movedFlg) {
                sceneWork.setMotionTimer(work);
            }

            //BUG対応
            showButtons(true, false);

            if (!dialogObject.self.GetComponent<Renderer>().enabled) {
                dialogObject.visible = true;
                dialogObject.self.GetComponent<Renderer>().enabled = true;
            }

            nowMode = 1;
            break;
        case 1:
            dialogText.SetActive(false);
            dialogText.SetActive(true);

            //アニメーションのフレーム送りはupdateで行う
            work = sceneWork.searchMotionItems(motionItemsDialog, "登場");
            work.m_JointArray[0].bindName = dialogName;
            sceneWork.createMotionControlWithSetMotion(work, nodeObjectArrayDialog);
            mv = work.m_ValueArray[0];
            if (!mv.movedFlg) {
                sceneWork.setMotionTimer(work);
            }

            // During the entry animation the input fields follow the window's current scale.
            if (m_TelvotroInputParts != null) {
                m_TelvotroInputParts.UpdateScale(dialogObject.self.transform.localScale);
            }

            //アニメーションが終了していたら次の作業を行う
            work = sceneWork.searchMotionItems(motionItemsDialog, "登場");
            work.m_JointArray[0].bindName = dialogName;
            // When the entry animation has reached maxPositon, the input fields are set to full
            // size, the timer is removed, colliders are added, Escape is enabled and the dialog is
            // marked as waiting.
            if(work.m_ValueArray[0].framePosition >= work.m_ValueArray[0].maxPositon) {
                if (m_TelvotroInputParts != null) {
                    m_TelvotroInputParts.UpdateScale(new Vector3(1.0f, 1.0f, 1.0f));
                }

                sceneWork.removeMotionTimer(work);
                nowMode++;

                selectMouseClickON(nowDialogType);
                backButtonFlg = false;
                dialogWaitFlg = true;
            }
            break;
        case 2:
            // A 0.1 second wait is pushed here, and mode 3 polls it.
            if (countFlg) {
                effect.pushWaitWithSecond(0.1f);
                nowMode++;
            }
            break;
        case 3:
            //ウエイト
            if (effect.checkWaitWithSecond()) {

                // Mail path: clears the flags, adds the colliders again and shows the normal
                // buttons, which also hides the pressed mail sprite. It then returns to mode 2
                // without closing.
                if (bNoCloseWindow) {
                    countFlg = false;
                    bNoCloseWindow = false;

                    selectMouseClickON(nowDialogType);
                    showButtons(true, false);

                    nowMode = nowMode - 1;
                    break;
                }

                //退場モーション作成、セット
                work = sceneWork.searchMotionItems(motionItemsDialog, "退場");
                work.m_JointArray[0].bindName = dialogName;
                sceneWork.createMotionControlWithSetMotion(work, nodeObjectArrayDialog);
                mv = work.m_ValueArray[0];
                if (!mv.movedFlg) {
                    sceneWork.setMotionTimer(work);
                }
                nowMode++;
                countFlg = false;
                bNoCloseWindow = false;
                bSelectSendMail = false;
                dialogWaitFlg = false;


                selectMouseClickOFF(nowDialogType);
                backButtonFlg = true;
            }
            break;
        case 4:
            //アニメーションのフレーム送りはupdateで行う
            if (m_TelvotroInputParts != null) {
                m_TelvotroInputParts.UpdateScale(dialogObject.self.transform.localScale);
            }

            work = sceneWork.searchMotionItems(motionItemsDialog, "退場");
            work.m_JointArray[0].bindName = dialogName;

            //アニメーションが終了していたら次の作業を行う
            if (work.m_ValueArray[0].framePosition >= work.m_ValueArray[0].maxPositon) {
                if (m_TelvotroInputParts != null) {
                    m_TelvotroInputParts.UpdateScale(new Vector3(0.0f, 0.0f, 0.0f));
                }

                Destroy(dialogText);

                if (m_TelvotroInputParts != null) {
                    m_TelvotroInputParts.Destroy();
                    m_TelvotroInputParts = null;
                }
                if (m_ProgressBarCtrl != null) {
                    m_ProgressBarCtrl.Destroy();
                    m_ProgressBarCtrl = null;
                }

                sceneWork.removeMotionTimer(work);
                Destroy(tg);
                tg = null;

                // startFlg and nowMode are reset before eventSelect runs, so an eventSelect that
                // calls seqDialogProcess starts a new dialog that nothing after this point
                // overwrites.
                startFlg = false;
                nowMode = -1;
                dialogEventFlg = false;

                //BUG対応
                showButtons(false, false);

                // Any other scene number notifies no component; the caller must then poll
                // Dialog_active and Dialog_GetStatus.
                switch (nowSceneMode) {
                    case 1:
                        this.GetComponent<Scene_mode01_MouseClick>().eventSelect(eventNum, returnFlg);
                        break;
                    case 2:
                        this.GetComponent<Scene_mode02_MouseClick>().eventSelect(eventNum, returnFlg);
                        break;
                    case TITLE_SECENE_NUM:
                        this.GetComponent<Scene_title>().eventSelect(eventNum, returnFlg);
                        break;
                }
            }
            break;
        }

    }
    
    /// <summary>
    /// Moves every dialog part that exists under the chosen window and sets its world y from the
    /// size, for example size 2 gives y -136.
    /// </summary>
    private void prvSetupDialogPartsTree() {
        int dpLength = dialogParts.Length;
        int i = 0;
        GameObject parent = null;
        GameObject childObj = null;
        Vector3 parentScale, oldScale, curPos;

        float offset = 0.0f;
        switch (nowDialogSize) {
            case 0:
                offset = -32.0f;
                break;
            case 1:
                offset = -90.0f;
                break;
            case 2:
                offset = -136.0f;
                break;
            case 3:
                offset = -222.0f;
                break;
            case 4:
                offset = 0.0f;
                break;
        }

        // The window's scale is set to 1 while the children are reparented and restored
        // afterwards, and each child's own local scale is put back after SetParent.
        parent = GameObject.Find(dialogName);
        parentScale = parent.transform.localScale;
        parent.transform.localScale = new Vector3(1, 1, 1);

        for (i = 0 ; i < dpLength ; i++) {
            childObj = GameObject.Find(dialogParts[i]);
            if (null == childObj) {
                continue;
            }
            //コピー元のオブジェクトのスケールを合わせて継承
            oldScale = childObj.transform.localScale;
            childObj.transform.localScale = new Vector3(1, 1, 1);

            childObj.transform.SetParent(parent.transform);
            childObj.transform.localScale = oldScale;

            curPos = childObj.transform.position;
            childObj.transform.position = new Vector3(curPos.x, offset, curPos.z);
        }

        parent.transform.localScale = parentScale;
    }

    /// <summary>
    /// マウスイベント追加の為に登場モーションのカーブ情報を継承する
    /// </summary>
    private void setJointIntoArrayList(ArrayList motionItemsDialog, string motionName, string targetName) {

        // The new joint is given joint 0's curves and bound to targetName, then appended after the
        // joints already in the motion.
        MotionModel work = sceneWork.searchMotionItems(motionItemsDialog, motionName);
        MotionJoint sourceJoint = work.m_JointArray[0];
        MotionJoint mj = new MotionJoint();
        mj.curves = sourceJoint.curves;
        mj.bindName = targetName;
        work.m_JointArray.Add(mj);
    }

    /// <summary>
    /// モーション作成
    /// </summary>
    private ArrayList createMotionControl(MotionModel motionModel, ArrayList nodeObjectArray) {
        // Builds one MotionControl per non-null joint, all bound to the motion's value array and
        // to the given node list.
        ArrayList motionControlArray = new ArrayList();
        foreach (MotionJoint joint in motionModel.m_JointArray) {
            if (joint != null) {
                MotionControl mctrl = new MotionControl();
                mctrl.m_Value = motionModel.m_ValueArray;
                mctrl.bindName = joint.bindName;
                mctrl.curves = joint.curves;
                mctrl.nodeObjectArray = nodeObjectArray;
                mctrl.setMotion();
                motionControlArray.Add(mctrl);
            }
        }
        return motionControlArray;
    }

    /// <summary>
    /// EscapeKeyを押す毎に呼ばれる
    /// </summary>
    public void onEscepeButtonEvent() {
        // Maps Escape to the dismissing button of each type: いいえ for types 0, 4 and 9, 戻る for 1,
        // ＯＫ for 2 and とじる for 3. Other types do nothing. Update sends type 4 to はい before
        // reaching this method.
        switch (nowDialogType) {
            case 0:
            case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                removeColliderTarget(mouseTargetSelect);
                onNoClick();

                break;
            case 1:
                removeColliderTarget(mouseTargetBack);
                onBackClick();
                break;
            case 2:
                removeColliderTarget(mouseTargetOK);
                onOkClick();
                break;
            case 3:
                removeColliderTarget(mouseTargetMail);
                onCloseClick();
                break;
            //ログイン画面では、ESCキーで「いいえ」と同じ動作
            case 9: //DIALOG_TYPE_ROGIN_TELVOTRO
                removeColliderTarget(mouseTargetSelect);
                onNoClick();
                break;
        }
    }

    /// <summary>
    /// 操作状態JUMP
    /// </summary>
    private void selectMouseClickON(int nowDialogType) {
        // Types 4 and 9 share the yes/no buttons with type 0. Types without a case get no
        // colliders.
        switch (nowDialogType) {
            case 0:
            case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                setColliderTarget(mouseTargetSelect);
                break;
            case 1:
                setColliderTarget(mouseTargetBack);
                break;
            case 2:
                setColliderTarget(mouseTargetOK);
                break;
            case 3:
                setColliderTarget(mouseTargetMail);
                break;
            case 9: //DIALOG_TYPE_ROGIN_TELVOTRO
                setColliderTarget(mouseTargetSelect);
                break;
        }
    }

    /// <summary>
    /// 非操作状態JUMP
    /// </summary>
    private void selectMouseClickOFF(int nowDialogType) {
        // Removes colliders using the same type-to-group mapping as selectMouseClickON.
        switch (nowDialogType) {
            case 0:
            case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                removeColliderTarget(mouseTargetSelect);
                break;
            case 1:
                removeColliderTarget(mouseTargetBack);
                break;
            case 2:
                removeColliderTarget(mouseTargetOK);
                break;
            case 3:
                removeColliderTarget(mouseTargetMail);
                break;
            case 9: //DIALOG_TYPE_ROGIN_TELVOTRO
                removeColliderTarget(mouseTargetSelect);
                break;
        }
    }

    /// <summary>
    /// 選択ボタン表示制御
    /// </summary>
    private void showButtons(bool i_bShowNormal, bool i_bShowSelect) {
        // A type without a case, such as 10, leaves both arrays null, and nothing is shown or
        // hidden.
        string[] arrTarget = null;
        string[] arrTargetClicked = null;
        switch (nowDialogType) {
            case 0:
            case DIALOG_TYPE_YESNO_ANDOROID_BACKKEY_YES:
                arrTarget = mouseTargetSelect;
                arrTargetClicked = mouseTargetSelect_Clicked;
                break;
            case 1:
                arrTarget = mouseTargetBack;
                arrTargetClicked = mouseTargetBack_Clicked;
                break;
            case 2:
                arrTarget = mouseTargetOK;
                arrTargetClicked = mouseTargetOK_Clicked;
                break;
            case 3:
                arrTarget = mouseTargetMail;
                arrTargetClicked = mouseTargetMail_Clicked;
                break;
            case 9: //DIALOG_TYPE_ROGIN_TELVOTRO
                arrTarget = mouseTargetSelect;
                arrTargetClicked = mouseTargetSelect_Clicked;
                break;
        }

        if (arrTarget != null) {
            if (true == i_bShowNormal) {
                setvisibleTrue(arrTarget);
            }
            else {
                setvisibleFalse(arrTarget);
            }
        }

        if (arrTargetClicked != null) {
            if (true == i_bShowSelect) {
                setvisibleTrue(arrTargetClicked);
            }
            else {
                setvisibleFalse(arrTargetClicked);
            }
        }
    }

    /// <summary>
    /// モデルを見えなく
    /// </summary>
    private void setvisibleFalse(string[] targetArray) {
        // Clears both the node's visible flag and its Renderer, because setColliderTarget checks
        // the flag.
        foreach (string target in targetArray) {

            nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
            nodeObject.visible = false;
            nodeObject.self.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// モデルを見える様に
    /// </summary>
    private void setvisibleTrue(string[] targetArray) {
        // Sets both the node's visible flag and its Renderer.
        foreach (string target in targetArray) {

            nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
            nodeObject.visible = true;
            nodeObject.self.GetComponent<Renderer>().enabled = true;
        }
    }
    
    //ダイアログ起動フラグ
    public bool Dialog_active() {
        // Stays true from seqDialogProcess until the exit animation has finished.
        return startFlg;
    }
    
    public bool Dialog_GetStatus() {
        // Holds the last click's result; it is meaningful once Dialog_active returns false.
        return returnFlg;
    }

    /// <summary>
    /// タッチ操作の許可
    /// </summary>
    private void setColliderTarget(string[] targetArray) {
        // Only visible nodes get a BoxCollider, so hidden buttons cannot be hit by Update's
        // raycast.
        foreach (string target in targetArray) {

            nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
            if (nodeObject.visible) {
                nodeObject.self.AddComponent<BoxCollider>();
            }
        }
    }
    
    /// <summary>
    /// タッチ操作の許可
    /// </summary>
    private void setColliderTargetWithIndex(string[] targetArray, int index) {
        // Same as setColliderTarget for one element; an index outside the array throws.
        string target = targetArray[index];
        nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
        if (nodeObject.visible) {
            nodeObject.self.AddComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// タッチ操作の禁止
    /// </summary>
    private void removeColliderTarget(string[] targetArray) {
        // Removes the BoxCollider from every node in the group, whether visible or not.
        foreach (string target in targetArray) {

            nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
            Destroy(nodeObject.self.GetComponent<BoxCollider>());
        }
    }
    
    /// <summary>
    /// タッチ操作の禁止
    /// </summary>
    private void removeColliderTargetWithIndex(string[] targetArray, int index) {
        string target = targetArray[index];
        nodeObject = ArrayUtil.getNodeObject(nodeObjectArrayDialog, target);
        Destroy(nodeObject.self.GetComponent<BoxCollider>());
    }
    
    /// <summary>
    /// フェードイン 1 => 0
    /// </summary>
    public int seqFadeIn(bool ini) {
        // Call once with true to arm the fade (status 1), then with false each frame. The calls
        // return 2 while fading, then 3 once, then 0 on the next call.
        if (ini) {
            statusFi = 1;
            return statusFi;
        }
        switch (statusFi) {
        case 0:
            break;
        case 1:
            effect.fadeSetAlphaLevelBlack(blackSprite, 1.0f);
            effect.pushWaitWithSecond(0.26f);
            statusFi++;
            break;
        case 2:
            // Alpha is 1 minus twice the wait progress, the mirror of seqFadeOut: 0.25 gives 0.5,
            // and 0.5 reaches 0, where it is clamped.
            effect.fadeSetAlphaLevelBlack(blackSprite, 1.0f - effect.advanceWaitWithSecond() * 2);
            if (blackSprite.GetComponent<Renderer>().material.color.a <= 0.0f) {
                effect.fadeSetAlphaLevelBlack(blackSprite, 0.0f);
                statusFi++;
            }
            break;
        case 3:
            statusFi = 0;
            break;
        }
        return statusFi;
    }


    /// <summary>
    /// フェードアウト 0 => 1
    /// </summary>
    public int seqFadeOut(bool ini) {
        // Armed the same way as seqFadeIn. statusFo stays at 3 after the fade ends, so
        // IsExecFadeOut keeps returning true until Awake runs again.
        if (ini) {
            statusFo = 1;
            return statusFo;
        }
        switch (statusFo) {
        case 0:
            break;
        case 1:
            effect.fadeSetAlphaLevelBlack(blackSprite, 0.0f);
            effect.pushWaitWithSecond(0.26f);
            statusFo++;
            break;
        case 2:
            // Alpha is twice the wait's progress: 0.25 gives 0.5, and 0.5 gives 1, where it is
            // clamped and the status moves to 3.
            effect.fadeSetAlphaLevelBlack(blackSprite, effect.advanceWaitWithSecond() * 2);
            if (blackSprite.GetComponent<Renderer>().material.color.a >= 1.0f) {
                effect.fadeSetAlphaLevelBlack(blackSprite, 1.0f);
                statusFo++;
            }
            break;
        case 3:
            break;
        }
        return statusFo;
    }

    public bool IsExecFadeOut()
    {
        return 0 != statusFo;
    }

    /// <summary>
    /// フェードのアルファ値を取得する
    /// </summary>
    public float getFadeAlpha()
    {
        // Reads the black sprite's current material alpha, from 0 (clear) to 1 (black).
        return blackSprite.GetComponent<Renderer>().material.color.a;
    }
    
    /// <summary>
    /// プログレスバーの進捗率を設定
    /// </summary>
    public void SetProgressRate(float i_Rate) {
        // Does nothing unless a type 10 dialog has created the bar and not yet torn it down.
        if (m_ProgressBarCtrl != null) {
            m_ProgressBarCtrl.SetBarRate(i_Rate);
        }
    }

    /// <summary>
    /// 5種類位置調整をしているので共同でメソッド化
    /// </summary>
    public void AdjustPositionSomeObject(Camera i_Camera, ArrayList i_NodeObjectArray) {

        //※背景画像
        GameObject objHaikei = GameObject.Find("・背景画像");
        // The background is moved to z 100 and keeps its x and y.
        if (null != objHaikei) {
            Vector3 pos = objHaikei.transform.position;
            pos.z = 100;
            objHaikei.transform.position = pos;
        }

        //・広告枠
        NodeObject nodeObjHiroAria = sceneWork.seatchNodeObject(i_NodeObjectArray, "・広告枠");
        // The ad node's rectangle[3] is used as its height when placing it and the food object.
        float nodeObjHiroAriaSize = nodeObjHiroAria.rectangle[3];
        GameObject objHiroAria = GameObject.Find("・広告枠");
        Vector3 posHiroAria = objHiroAria.transform.position;

        // When checkAspect passes, viewHeight is 1136 (wideScale 1.775 times 640). Otherwise it is
        // the screen height scaled to a width of 640, for example 1920 times 640 over 1080, about
        // 1137.8.
        float viewHeight = Screen.height;
        if(GameData.checkAspect(i_Camera.aspect)){
            viewHeight =  1136;

            float wideScale = viewHeight/640.0f;
            float nSGLStage_height = 640.0f*wideScale;
            viewHeight = nSGLStage_height;
        }else{
            float wideScale = 640.0f/Screen.width;
            float nSGLStage_height = wideScale*viewHeight;
            viewHeight  = nSGLStage_height;
        }

        // Places the ad area against the bottom of the view, offset by the camera's y. For
        // example, viewHeight 1136, size 100 and camera y 0 give -568 + 50 - 1 = -519.
        posHiroAria.y = -(viewHeight * 0.5f) + nodeObjHiroAriaSize * 0.5f + i_Camera.transform.position.y - 1;
        objHiroAria.transform.position = posHiroAria;

        //・モード
        NodeObject nodeObjMode = sceneWork.seatchNodeObject(i_NodeObjectArray, "※お店");
        float nodeObjModeSize = nodeObjMode.rectangle[3];
        GameObject objMode = GameObject.Find("・モード");
        Vector3 posMode = objMode.transform.position;

        // Mirrors the ad area at the top of the view, using the "※お店" node's size, with +1 instead
        // of -1.
        posMode.y = (viewHeight * 0.5f) - nodeObjModeSize * 0.5f + i_Camera.transform.position.y + 1;
        objMode.transform.position = posMode;

        //・フード
        NodeObject nodeObjFd1 = sceneWork.seatchNodeObject(i_NodeObjectArray, "※フード_1");
        // The food object is stacked directly on the ad area, using the ad's y that was just set
        // above, so this step must come after it.
        if (nodeObjFd1 != null) {
            float nodeObjFd1Size = nodeObjFd1.rectangle[3];
            float posYHiroAria = GameObject.Find("・広告枠").transform.position.y;

            GameObject objFd = GameObject.Find("・フード");
            Vector3 posFd = objFd.transform.position;
            posFd.y = posYHiroAria + nodeObjHiroAriaSize * 0.5f + nodeObjFd1Size * 0.5f;
            objFd.transform.position = posFd;
        }
    }

}
