/*
 * Builds an on-screen debug overlay and runs its button actions and log throttling. Awake creates
 * a world-space canvas with one red text element, then one hidden button per BUTTON_NAME_TABLE
 * entry, each wired by reflection to the private method "prvOnClick" plus that entry. Update
 * watches the accelerometer's z value to show or hide every button, and OnGUI rewrites the text
 * with memory and frame-rate figures while m_bDispMemory is set. Most handlers edit the GameData
 * singleton and then save through DataSave. The static debugLog prints only in debug builds and
 * can limit each log type to one message per LOG_UPDATE_SPAN seconds.
 */
using UnityEngine;
using System.Linq;

public class DebugUtil : MonoBehaviour {

    public enum ENUM_UPDATE_LOG_TYPE {
        ULT_MODE_BASE,
        ULT_MODE,
        ULT_MODE_CLICK,
        ULT_MODE_MAX,
    }

    /// <summary>
    /// Suffixes on button 0's label that prvOnClickDebug searches for; the label must read as the
    /// table name followed by one of these.
    /// </summary>
    private const string DEBUG_BUTTON_SHOW = " : close";
    private const string DEBUG_BUTTON_HIDE = " : open ";

    /// <summary>
    /// Local y of the first button; each later button sits one button height higher, so with a
    /// 30-unit prefab height, index 3 lands at -300 + 90 = -210.
    /// </summary>
    private const float  BUTTON_BASE_Y  = -300.0f;
    private const float PARTS_POS_Z = -780.0f;

    /// <summary>
    /// Minimum seconds of Time.time between two printed messages of the same throttled log type.
    /// </summary>
    private const float LOG_UPDATE_SPAN = 5.0f;
    /// <summary>
    /// One last-print time per throttled log type (minus infinity until the first print);
    /// ULT_MODE_MAX sizes the array and is also the default that means "never throttle".
    /// </summary>
    private static float[] mst_SaveTimeList = Enumerable.Repeat( float.NegativeInfinity, (int)ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX ).ToArray();

    /// <summary>
    /// Canvas made in Awake; every button is its child, and Update, visbleButtons and
    /// prvOnClickDebug all look the buttons up under it.
    /// </summary>
    private GameObject m_goCanvas = null;
    /// <summary>
    /// Latch that lets one strong positive z reading toggle the buttons only once, until z falls to
    /// -0.8 or below.
    /// </summary>
    private bool m_isButtonViewChange = false;

    /// <summary>
    /// Text element filled by OnGUI; OnGUI does nothing while it is still null.
    /// </summary>
    private UnityEngine.UI.Text m_ref_txtText = null;

    /// <summary>
    /// Starts true, so the memory readout shows from the first OnGUI; the Disp_Memory button flips
    /// it.
    /// </summary>
    private bool m_bDispMemory = true;

    private MemoryViewParam m_MemoryViewParam = new MemoryViewParam();

    /// <summary>
    /// The canvas must exist before the buttons, because prvCreateButtons reads m_goCanvas.
    /// </summary>
    void Awake() {

        // Whatever Camera FindObjectOfType returns becomes the canvas's world camera.
        Camera mainCamera = FindObjectOfType( typeof( Camera ) ) as Camera;

        m_goCanvas = prvCreateTextCanvas( mainCamera );

        // デバッグ操作用ボタン作成 ( 各ボタンは非表示 )
        prvCreateButtons();

    }

    /// <summary>
    /// Each entry names a button ("bt_" + entry) and its click handler ("prvOnClick" + entry).
    /// Index 0 is the reference Update uses for current visibility, and the last index is read by
    /// prvOnClickOrientation, so entry order matters.
    /// </summary>
    static readonly string[] BUTTON_NAME_TABLE = new string[] {
    "Before_Comp", "Before_fullComp",    //<-このラインからのボタンは順番を入替えるな
    "Add_NP",
    "Rare_Up",
    "Rare_normal",
    "Dialog_Test",
    "Check_Local",
    "Disp_Memory",
    "SNS",
    "Orientation",   //一番最後はこのボタン
    };

    /// <summary>
    /// Loads the canvas prefab, switches it to world space sized to the screen in pixels, stretches
    /// its "canvasText" child to the same size and stores that child's Text in m_ref_txtText. The
    /// prefab must carry a Canvas and a child named "canvasText" with a Text component.
    /// </summary>
    private GameObject prvCreateTextCanvas( Camera i_Camera ) {
        GameObject canvasObj = (GameObject)Instantiate(
             Resources.Load( "Prefabs/canvas/canvas" ),
             new Vector3( 0, 0, PARTS_POS_Z ),
             Quaternion.identity );

        canvasObj.name = "degubCanvas";
        canvasObj.transform.SetParent( transform );
        Canvas lRefCanvas = canvasObj.GetComponent<Canvas>();

        lRefCanvas.renderMode = RenderMode.WorldSpace;
        lRefCanvas.worldCamera = i_Camera;
        RectTransform lCanvasTransform = lRefCanvas.GetComponent<RectTransform>();
        lCanvasTransform.sizeDelta = new Vector2( Screen.width, Screen.height );

        GameObject goText = canvasObj.transform.FindChild( "canvasText" ).gameObject;
        RectTransform lTextTransform = goText.GetComponent<RectTransform>();
        lTextTransform.sizeDelta = new Vector2( lCanvasTransform.sizeDelta.x, lCanvasTransform.sizeDelta.y );

        UnityEngine.UI.Text lTextuiText = goText.GetComponent<UnityEngine.UI.Text>();
        lTextuiText.fontSize = 14;
        lTextuiText.text = string.Empty;

        lTextuiText.color = Color.red;
        lTextuiText.alignment = TextAnchor.UpperLeft;

        m_ref_txtText = lTextuiText;
        return canvasObj;
    }
    /// <summary>
    /// One button per table entry, all built from a single loaded prefab.
    /// </summary>
    private void prvCreateButtons() {

        Object lButtonObj = Resources.Load( "Prefabs/button/button" );
        GameObject lButtonTmpObj = null;
        RectTransform lCavasTransform = m_goCanvas.GetComponent<RectTransform>();

        float baseX = 0.0f;
        float baseY = BUTTON_BASE_Y;

        for ( int i = 0; i < BUTTON_NAME_TABLE.Length; ++i ) {
            lButtonTmpObj = (GameObject)Instantiate( lButtonObj, new Vector3(), Quaternion.identity );

            // Passing false keeps the prefab's local layout relative to the canvas instead of its
            // world placement.
            lButtonTmpObj.transform.SetParent( m_goCanvas.transform, false );

            // ボタンに名前をつける
            lButtonTmpObj.name = getButtonName( i );

            // ボタン押下時の処理を付与
            if ( "Check_Local" == BUTTON_NAME_TABLE[i] ) {
                // Check_Local's handler is empty, so showing the system language on its label is
                // the button's only output.
                lButtonTmpObj.GetComponentInChildren<UnityEngine.UI.Text>().text = Application.systemLanguage.ToString();
            } else {
                lButtonTmpObj.GetComponentInChildren<UnityEngine.UI.Text>().text = BUTTON_NAME_TABLE[i];
            }

            // The lookup runs once per button at setup. Each iteration captures its own mi, so
            // every listener invokes the method matching its own entry, and every entry needs a
            // private instance method of that name.
            var classType = this.GetType();
            var mi = classType.GetMethod( "prvOnClick" + BUTTON_NAME_TABLE[i],
             System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance );

            lButtonTmpObj.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
                () => {
                    mi.Invoke( this, null );
                } );

            RectTransform lButtonTranceform = lButtonTmpObj.GetComponent<RectTransform>();

            lButtonTmpObj.transform.localPosition = new Vector3( baseX,
             baseY + ( lButtonTranceform.sizeDelta.y * i ), 0.0f );

            // The collider matches the button's rect and has zero depth.
            BoxCollider Colider = lButtonTmpObj.AddComponent<BoxCollider>();
            Colider.size = new Vector3( lButtonTranceform.sizeDelta.x, lButtonTranceform.sizeDelta.y, 0.0f );

            // Buttons start inactive. GameObject.Find ignores inactive objects, while the
            // Transform lookups used elsewhere still reach them.
            lButtonTmpObj.SetActive( false );
        }
    }

    /// <summary>
    /// Uses button 0's label as the state: with the " : open " suffix it shows buttons 1 to the end
    /// and relabels it " : close"; with " : close" it hides them and relabels it back. A label with
    /// neither suffix changes nothing.
    /// </summary>
    private void prvOnClickDebug() {
        GameObject lGameObject = GameObject.Find( getButtonName( 0 ) );
        if ( lGameObject == null ) {
            return;
        }
        string lname = lGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text;
        // The check is > 0, not >= 0, so the suffix must follow some text; in "Before_Comp : open
        // " it starts at index 11.
        if ( lname.IndexOf( DEBUG_BUTTON_HIDE ) > 0 ) {
            for ( int i = 1; i < BUTTON_NAME_TABLE.Length; ++i ) {
                Transform lTransform = m_goCanvas.transform.Find( getButtonName( i ) );
                lTransform.gameObject.SetActive( true );
            }
            lGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = BUTTON_NAME_TABLE[0] + DEBUG_BUTTON_SHOW;
        } else if ( lname.IndexOf( DEBUG_BUTTON_SHOW ) > 0 ) {
            for ( int i = 1; i < BUTTON_NAME_TABLE.Length; ++i ) {
                Transform lTransform = m_goCanvas.transform.Find( getButtonName( i ) );
                lTransform.gameObject.SetActive( false );
            }
            lGameObject.GetComponentInChildren<UnityEngine.UI.Text>().text = BUTTON_NAME_TABLE[0] + DEBUG_BUTTON_HIDE;
        }
    }

    /// <summary>
    /// Clears born flags 0–60, then marks 1–30 born with fixed crop values for 1–10 and 1 for
    /// 11–30, unmarks 1, sets game flag 4 to 0, grants items 0–33, equips parts, sets growth and
    /// money and saves. The GameData index meanings live in GameData.
    /// </summary>
    private void prvOnClickBefore_Comp() {

        GameData gmData = GameData.getInstance();

        //誕生前は全て0ににする
        for ( int n = 0; n < 61; n++ ) {
            gmData.setBornFlagAtIndex( n, 0 );
        }

        // 1~30までは通常ヒト
        for ( int n = 1; n < 31; n++ ) {
            // 誕生フラグをたてて
            gmData.setBornFlagAtIndex( n, 1 );

            // 収穫済みフラグも立てる

            switch ( n ) {
            case 1:
                gmData.setCropFlagAtIndex( n, 0 );
                break;
            case 2:
                gmData.setCropFlagAtIndex( n, 1122 );
                break;
            case 3:
                gmData.setCropFlagAtIndex( n, 33445 );
                break;
            case 4:
                gmData.setCropFlagAtIndex( n, 58989 );
                break;
            case 5:
                gmData.setCropFlagAtIndex( n, 12222 );
                break;
            case 6:
                gmData.setCropFlagAtIndex( n, 81212 );
                break;
            case 7:
                gmData.setCropFlagAtIndex( n, 53434 );
                break;
            case 8:
                gmData.setCropFlagAtIndex( n, 56554 );
                break;
            case 9:
                gmData.setCropFlagAtIndex( n, 59988 );
                break;
            case 10:
                gmData.setCropFlagAtIndex( n, 10011 );
                break;
            default:
                gmData.setCropFlagAtIndex( n, 1 );
                break;
            }
        }

        // Runs after the loop on purpose; done earlier, the loop would set flag 1 again.
        gmData.setBornFlagAtIndex( 1, 0 );

        gmData.setGameFlagAtIndex( 4, 0 );

        for ( int n = 0; n < 34; n++ ) {
            gmData.setItemFlagAtIndex( n, 1 );
        }

        // 一部は買われているとして
        gmData.setItemFlagAtIndex( 0, 2 );
        // Indices 0, 4, 24 and 14 set to 2 are the same values assigned to woodType, humiType,
        // heatType and lightType below.
        gmData.setItemFlagAtIndex( 4, 2 );
        gmData.setItemFlagAtIndex( 24, 2 );
        gmData.setItemFlagAtIndex( 14, 2 );

        gmData.humiType = 4;       // 水出し
        gmData.heatType = 24;      // 蒸れる
        gmData.lightType = 14;     // 量産型ライト
        gmData.woodType = 0;       // 釘

        gmData.growStep = 18;  // 一部体力くれた

        // 本来ねかせるが... 課金部品まではＯＫなのでおいておく
        gmData.setMoney( 999999 );
        // セーブ
        DataSave lDataSave = new DataSave();
        lDataSave.save();
    }

    /// <summary>
    /// Same preset as Before_Comp except that born flags cover 1–60, existing crop values are kept
    /// and game flag 4 is set to 1.
    /// </summary>
    private void prvOnClickBefore_fullComp() {

        GameData gmData = null;

        gmData = GameData.getInstance();

        //誕生前は全て0ににする
        for ( int n = 0; n < 61; n++ ) {
            gmData.setBornFlagAtIndex( n, 0 );
        }

        //残り全てこのタイミングでくりあ 通常到達フラグも建てるぞ
        for ( int n = 1; n < 61; n++ ) {
            //誕生フラグ
            gmData.setBornFlagAtIndex( n, 1 );

            // 収穫しているか(０は収穫OK)
            if ( gmData.cropFlagAtINdex( n ) == 0 ) {
                // Only crop values reading 0 become 1; any nonzero value already stored stays as
                // it is.
                gmData.setCropFlagAtIndex( n, 1 );
            }
        }

        gmData.setBornFlagAtIndex( 1, 0 );

        //問答無用　進化コンプ進化コンプ
        gmData.setGameFlagAtIndex( 4, 1 );

        //アイテム全部　何も考えぬよ　計画性も考えぬよ
        for ( int n = 0; n < 34; n++ ) {
            gmData.setItemFlagAtIndex( n, 1 );
        }

        // 一部は買われているとして
        gmData.setItemFlagAtIndex( 0, 2 );
        gmData.setItemFlagAtIndex( 4, 2 );
        gmData.setItemFlagAtIndex( 24, 2 );
        gmData.setItemFlagAtIndex( 14, 2 );

        gmData.humiType = 4;       // 水出し
        gmData.heatType = 24;      // 蒸れる
        gmData.lightType = 14;     // 量産型ライト
        gmData.woodType = 0;       // 釘

        gmData.growStep = 18;  // 一部体力くれた

        // 本来ねかせるが... 課金部品まではＯＫなのでおいておく
        gmData.setMoney( 999999 );

        // セーブ
        DataSave lDataSave = new DataSave();
        lDataSave.save();
    }

    /// <summary>
    /// Adds 50000 to the money and saves.
    /// </summary>
    private void prvOnClickAdd_NP() {
        GameData lInstance = GameData.getInstance();
        // Reads the current money and writes it back 50000 higher before saving.
        lInstance.setMoney( lInstance.money + 50000 );

        DataSave lDataSave = new DataSave();
        lDataSave.save();
    }

    private void prvOnClickRare_Up() {
        GameData lInstance = GameData.getInstance();
        // Unlike the preset buttons, the rare-rate buttons do not save.
        lInstance.DebugRareRateUp();
    }

    private void prvOnClickRare_normal() {
        GameData lInstance = GameData.getInstance();
        lInstance.DebugRareRateNormal();
    }

    /// <summary>
    /// Sets the dialog flag only when the "Main Camera" object carries a Scene_title.
    /// </summary>
    private void prvOnClickDialog_Test() {
        // タイトル画面デバッグフラグを立てる
        Scene_title lScene_title = GameObject.Find( "Main Camera" ).GetComponent<Scene_title>();
        if ( null != lScene_title ) {
            lScene_title.isDebugDialogStart = true;
        }
    }

    /// <summary>
    /// Kept so the reflection lookup in prvCreateButtons finds a handler for Check_Local.
    /// </summary>
    private void prvOnClickCheck_Local() {

    }

    private void prvOnClickDisp_Memory() {
        // When this turns false, OnGUI writes an empty string, which clears the readout.
        m_bDispMemory = !m_bDispMemory;
    }

    private void prvOnClickSNS() {
        SocialConnector.Share( string.Empty );
    }

    private void prvOnClickOrientation() {

        // The last table entry is this button, so its own label is replaced by the current
        // Screen.orientation.
        string objName = getButtonName( BUTTON_NAME_TABLE.Length - 1 );
        GameObject Obj = GameObject.Find( objName );
        UnityEngine.UI.Text lText = Obj.GetComponentInChildren<UnityEngine.UI.Text>();

        lText.text = Screen.orientation.ToString();

    }

    /// <summary>
    /// Index 2 gives "bt_Add_NP"; an index at or past the table length gives an empty string.
    /// </summary>
    private string getButtonName( int index ) {

        if ( index >= BUTTON_NAME_TABLE.Length ) {
            return string.Empty;
        }

        return "bt_" + BUTTON_NAME_TABLE[index];
    }

    /// <summary>
    /// Unlike prvOnClickDebug, this includes button 0.
    /// </summary>
    private void visbleButtons( bool visble ) {
        for ( int i = 0; i < BUTTON_NAME_TABLE.Length; ++i ) {
            Transform lTransform = m_goCanvas.transform.FindChild( getButtonName( i ) );
            lTransform.gameObject.SetActive( visble );
        }
    }

    /// <summary>
    /// When z rises above 0.8 and the latch is open, all buttons take the opposite of button 0's
    /// active state and the latch closes. It reopens only once z reaches -0.8 or below, so holding
    /// the device tilted toggles just once.
    /// </summary>
    void Update() {
        Vector3 lAccelerometer = Input.acceleration;
        // 省電力にするため、一度認識したらしばらくはボタン表示切り替えはしないようにする
        if ( true != m_isButtonViewChange ) {
            if ( lAccelerometer.z > 0.8f ) {
                visbleButtons(
                 ( m_goCanvas.transform.FindChild( getButtonName( 0 ) ) ).gameObject.activeSelf != true );
                m_isButtonViewChange = true;
            }
        }
        if ( lAccelerometer.z <= -0.8f ) {
            m_isButtonViewChange = false;
        }
    }

    /// <summary>
    /// Memory figures kept across OnGUI calls. lastAllocSet starts at -9999, so the first call
    /// already passes the 0.3-second sampling check.
    /// </summary>
    private class MemoryViewParam {

        public MemoryViewParam() {
            lastCollect = 0.0f;
            lastCollectNum = 0.0f;
            delta = 0.0f;
            lastDeltaTime = 0.0f;
            allocRate = 0;
            lastAllocMemory = 0;
            lastAllocSet = -9999;
            allocMem = 0;
            collectAlloc = 0;
            peakAlloc = 0;
        }


        public float lastCollect { get; set; }

        public float lastCollectNum { get; set; }

        public float delta { get; set; }

        public float lastDeltaTime { get; set; }

        public int allocRate { get; set; }

        public int lastAllocMemory { get; set; }

        public float lastAllocSet { get; set; }

        public int allocMem { get; set; }

        public int collectAlloc { get; set; }

        public int peakAlloc { get; set; }
    }

    /// <summary>
    /// OnGUI can run several times per frame, and each call rebuilds the whole text.
    /// </summary>
    void OnGUI() {
        if ( null == m_ref_txtText ) {
            return;
        }

        string str = string.Empty;

        if ( m_bDispMemory ) {
            MemoryViewParam tMemoryViewParam = this.m_MemoryViewParam;

            // A change in the generation-0 collection count marks a new collection: delta becomes
            // the seconds since the previous one, and collectAlloc takes allocMem from the
            // previous call, before it is re-read below.
            int collectionCount = System.GC.CollectionCount( 0 );
            if ( tMemoryViewParam.lastCollectNum != collectionCount ) {
                tMemoryViewParam.lastCollectNum = collectionCount;
                tMemoryViewParam.delta = Time.realtimeSinceStartup - tMemoryViewParam.lastCollect;
                tMemoryViewParam.lastCollect = Time.realtimeSinceStartup;
                tMemoryViewParam.lastDeltaTime = Time.deltaTime;
                tMemoryViewParam.collectAlloc = tMemoryViewParam.allocMem;
            }

            tMemoryViewParam.allocMem = (int)System.GC.GetTotalMemory( false );
            tMemoryViewParam.peakAlloc = tMemoryViewParam.allocMem > tMemoryViewParam.peakAlloc ? tMemoryViewParam.allocMem : tMemoryViewParam.peakAlloc;

            // Samples at most every 0.3 s. Going from 12,000,000 to 12,500,000 bytes gives
            // allocRate 500000, shown as "0.5mb". A drop, as after a collection, keeps the old
            // rate.
            if ( 0.3f < Time.realtimeSinceStartup - tMemoryViewParam.lastAllocSet ) {
                int num = tMemoryViewParam.allocMem - tMemoryViewParam.lastAllocMemory;
                tMemoryViewParam.lastAllocMemory = tMemoryViewParam.allocMem;
                tMemoryViewParam.lastAllocSet = Time.realtimeSinceStartup;

                if ( 0 <= num ) {
                    tMemoryViewParam.allocRate = num;
                }
            }

            // Six leading newlines push the readout down the text area.
            str = "\n\n\n\n\n\n";
            str += "Use / Total\t\t\t\t\t\t";
            // Heap use is divided by 1048576 and printed next to SystemInfo's megabyte figure,
            // while the lines below divide by 1,000,000.
            str += ( UnityEngine.Profiler.usedHeapSize / 1048576u ).ToString() + " / "
             + SystemInfo.systemMemorySize.ToString();
            str += "mb\n";
            str += "Currently allocated\t\t";
            str += ( tMemoryViewParam.allocMem / 1000000f ).ToString( "0" );
            str += "mb\n";
            str += "Peak allocated\t\t\t\t";
            str += ( tMemoryViewParam.peakAlloc / 1000000f ).ToString( "0" );
            str += "mb (last\tcollect ";
            str += ( tMemoryViewParam.collectAlloc / 1000000f ).ToString( "0" );
            str += " mb)\n";
            str += "Allocation rate\t\t\t\t";
            str += ( tMemoryViewParam.allocRate / 1000000f ).ToString( "0.0" );
            str += "mb\n";
            str += "Collection frequency\t\t";
            str += tMemoryViewParam.delta.ToString( "0.00" );
            str += "s\n";
            str += "Last collect delta\t\t\t";
            str += tMemoryViewParam.lastDeltaTime.ToString( "0.000" );
            str += "s (";
            // lastDeltaTime stays 0 until the first collection is seen, and float division then
            // yields infinity.
            str += ( 1 / tMemoryViewParam.lastDeltaTime ).ToString( "0.0" );
            str += " fps)";
            str += "\n" + ( 1 / Time.deltaTime ).ToString( "0.0" ) + " fps";
        }

        m_ref_txtText.text = str;
    }

    /// <summary>
    /// Runs only in debug builds. The default ULT_MODE_MAX skips throttling; other types print only
    /// when more than 5 s have passed since their last print. For ULT_MODE: time 2 prints, 6 is
    /// skipped (4 s), 7.5 prints (5.5 s).
    /// </summary>
    public static void debugLog( string i_Msg, ENUM_UPDATE_LOG_TYPE i_enumLogType = ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX ) {
        if ( false != Debug.isDebugBuild ) {
            bool isDebugLog = true;

            if ( i_enumLogType != ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX ) {

                int index = (int)i_enumLogType;
                float CurrentTime = Time.time;
                float ElapsedTime = CurrentTime - mst_SaveTimeList[index];

                if ( LOG_UPDATE_SPAN < ElapsedTime ) {
                    // The stored time moves only when a message prints, so skipped calls do not
                    // extend the wait.
                    mst_SaveTimeList[index] = CurrentTime;
                } else {

                    isDebugLog = false;
                }
            }

            if ( isDebugLog == true ) {
                RaLogUtil.debugLog( "[nameko]" + i_Msg );
            }
        }
    }
}
