/*
 * Runs a paged item catalog screen with a money readout. Awake builds the layout sprites and
 * motions from cached or freshly parsed layout XML, sets the availability flags of items 34–38
 * from game state, and registers four motions. Update first runs a fade-in step counter. It then
 * runs a wait-gated state machine in shopEventMode that plays the exit and enter motions, reacts
 * to arrow and back hits passed in through hitId, and returns to the main menu. Each frame, while
 * fadeOutFlg is false, upDateItem shows up to four rows of S_itemTable for the current page and
 * numericDisplayUpdata redraws every number. itemTop, itemNum and pageMax are set only by
 * setSubMenuParam, and until then itemNum is 0, so every item slot is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Awake, Start and Update fetch Camera, MotionTimer, Scene_mode_base and Scene_mode01_MouseClick
/// with GetComponent and never check for null, so all of them must sit on the same GameObject.
/// </summary>
public class Scene_mode01 : MonoBehaviour
{
	/// <summary>
	/// Values written into hitId. In state 16 of Update, LArrow leads to state 20, RArrow to 24 and
	/// Back to 240, and hitId is set back to None after every check.
	/// </summary>
	public const int kTagId_None = 0;
	public const int kTagId_LArrow = 1;
	public const int kTagId_RArrow = 2;
	public const int kTagId_Back = 3;

	/// <summary>
	/// Sprite layout table passed to createGameObjectAuto. It is either parsed in Awake or taken
	/// from gameData.cacheHashtable when the layout text is cached.
	/// </summary>
	public System.Collections.Hashtable	spriteHt;
	private SceneWorkUtil					sceneWork;
	private string							keyOne = string.Empty;
	/// <summary>
	/// Number of table rows in the current catalog range. A slot whose page-relative index reaches
	/// this count is hidden.
	/// </summary>
	private int								itemNum;
	/// <summary>
	/// Equals (itemNum + 3) / 4, which rounds up. For example, 10 rows give 3 pages and 4 rows give
	/// 1 page.
	/// </summary>
	private int								pageMax;
	/// <summary>
	/// The prices of the four visible slots, cached by upDateItem so that numericDisplayUpdata can
	/// draw them in the same frame.
	/// </summary>
	private int								itemOnePrice;
	private int								itemTwoPrice;
	private int								itemThrPrice;
	private int								itemFourPrice;
	/// <summary>
	/// Horizontal step between money digits before the ×2 position scale.
	/// </summary>
	private float							numberSpacing = 20;
	/// <summary>
	/// -1 waits for the fade-in to reach COUNTDOWN. 0 plays motion 0. 1 waits for that motion and
	/// then enables clicks. 2 and above do nothing.
	/// </summary>
	int										fadeInMode;
	int										counter;

	/// <summary>
	/// Rows in display order. upDateItem reads the row at itemTop + pageNum*4 + slot, so any range
	/// given to setSubMenuParam must stay within these 39 rows. itemIndex is the key into the
	/// gameData item flags and differs from the row position; for example, row 14 has itemIndex 24
	/// and row 24 has itemIndex 14.
	/// </summary>
	public static ItemData[] S_itemTable = new ItemData[] {
		new ItemData (0, 0, 0, 0, "なめこ原木"),
		new ItemData (1, 1, 2000, 7, "耐カビ性なめこ原木"),
		new ItemData (2, 2, 10000, 21, "逆境の原木"),
		new ItemData (3, 3, 24000, 27, "奇跡の原木"),
		new ItemData (4, 5, 0, 0, "ボロの加湿器"),
		new ItemData (5, 6, 240, 0, "普通の加湿器"),
		new ItemData (6, 7, 480, 4, "強化加湿器"),
		new ItemData (7, 8, 960, 6, "じめっとさん"),
		new ItemData (8, 9, 1800, 7, "スーパーじめっとさん"),
		new ItemData (9, 10, 2500, 14, "改良型加湿器"),
		new ItemData (10, 11, 5200, 17, "ソロなめこシャワー"),
		new ItemData (11, 12, 10000, 21, "デュオなめこシャワー"),
		new ItemData (12, 13, 18000, 24, "トリオなめこシャワー"),
		new ItemData (13, 14, 24000, 27, "究極の加湿器"),
		new ItemData (24, 16, 0, 0, "ボロの保温器"),
		new ItemData (25, 17, 240, 0, "普通の保温器"),
		new ItemData (26, 18, 480, 4, "強化保温器"),
		new ItemData (27, 19, 960, 6, "常春クン"),
		new ItemData (28, 20, 1800, 7, "スーパー常春クン"),
		new ItemData (29, 21, 2500, 14, "改良型保温器"),
		new ItemData (30, 22, 5200, 17, "なめこウォーマー"),
		new ItemData (31, 23, 10000, 21, "真・なめこウォーマー"),
		new ItemData (32, 24, 18000, 24, "超栽培なめこウォーマーＤＸ"),
		new ItemData (33, 25, 24000, 27, "究極の保温器"),
		new ItemData (14, 27, 0, 0, "ボロの照明器"),
		new ItemData (15, 28, 280, 0, "普通の照明器"),
		new ItemData (16, 29, 640, 4, "強化照明器"),
		new ItemData (17, 30, 1160, 6, "ピカりん"),
		new ItemData (18, 31, 2400, 7, "スーパーピカり"),
		new ItemData (19, 32, 3900, 14, "改良型照明器"),
		new ItemData (20, 33, 7700, 17, "なめこライト【流星】"),
		new ItemData (21, 34, 16000, 21, "なめこライト【月光】"),
		new ItemData (22, 35, 24000, 24, "なめこライト【太陽】"),
		new ItemData (23, 36, 32000, 27, "究極の照明器"),
		new ItemData (34, 38, 800, 0, "栄養剤"),
		new ItemData (35, 39, 2000, 0, "栄養剤Ｇ"),
		new ItemData (36, 40, 250, 0, "生命維持装置ハーフ"),
		new ItemData (37, 41, 500, 0, "生命維持装置２４時"),
		new ItemData (38, 42, 30, 0, "カビスレイヤー"),
	};

	/// <summary>
	/// rectIndex picks the icon cell through setItemRectSize, price supplies the price digits, and
	/// itemIndex selects the gameData flag and the equipped-type match.
	/// </summary>
	public struct ItemData
	{
		public int		itemIndex;
		public int 		rectIndex;
		public int 		price;
		public int 		keyNameko;
		public string 	itemName;

		public ItemData(int itemIndex, int rectIndex, int price, int keyNameko, string itemName)
		{
			this.itemIndex = itemIndex;
			this.rectIndex = rectIndex;
			this.price = price;
			this.keyNameko = keyNameko;
			this.itemName = itemName;
		}
	}

	/// <summary>
	/// GameObjects created from the layout. Awake hands them to the hierarchy build, the motion
	/// controls and the position adjustment.
	/// </summary>
	public ArrayList 	nodeObjectArray {	get; set;	}
	public ArrayList	motionItems { get; set; }

	public ArrayList	moveMotions { get; set; }
	public GameData		gameData { get; set; }
	/// <summary>
	/// -1 means idle. Update only advances this value once it has been set to 0 from outside this
	/// class, and the state machine sets it back to -1 at the end of the back sequence.
	/// </summary>
	public int			shopEventMode { get; set; }
	/// <summary>
	/// When true, Update skips both the item refresh and the number redraw.
	/// </summary>
	public bool			fadeOutFlg { get; set; }
	public bool			shopModeFlg { get; set; }
	/// <summary>
	/// These two flags are true only during the 0.1 s press highlight of an arrow. While either is
	/// set, upDateItem leaves the arrow sprites alone so the highlight stays visible.
	/// </summary>
	public bool			leftPageEventFlg { get; set; }
	public bool			rightPageEventFlg { get; set; }
	/// <summary>
	/// Each of these flags gates one digit group in numericDisplayUpdata. upDateItem rewrites the
	/// four item flags every frame from the slot visibility.
	/// </summary>
	public bool			npDispFlg { get; set; }
	public bool			itemOneFLg { get; set; }
	public bool			itemTwoFlg { get; set; }
	public bool			itemThrFlg { get; set; }
	public bool			itemFourFlg { get; set; }
	public bool			gradeDispFlg { get; set; }
	public bool			pageNumFlg { get; set; }
	public bool			pageMaxFlag { get; set; }
	public bool			startTutorialFlg { get; set; }
	public bool			tutorialInFlg { get; set; }
	public bool			tutorialOutFlg { get; set; }
	public int			hitId { get; set; }
	/// <summary>
	/// Table row of the first entry in the current range. Only setSubMenuParam can change it.
	/// </summary>
	public int			itemTop { get; private set; }
	public int			pageNum { get; private set; }

	/// <summary>
	/// The motion ids 0–3 used by Play and IsPlaying are the ones registered in Awake.
	/// </summary>
	MotionPlayer									m_MotionPlayer;

	/// <summary>
	/// Timer that gates the state machine. Each state pushes a wait, and the next state runs only
	/// after checkWaitWithSecond reports that the wait is over.
	/// </summary>
	private EffectUtil 	effect;

	/// <summary>
	/// Resets every field of the scene. Awake calls it before anything reads those fields, and
	/// before GameData.getInstance is assigned, because this method sets gameData to null.
	/// </summary>
	private void init ()
	{
		this.itemTop = 0;
		this.itemNum = 0;
		this.pageNum = 0;
		this.pageMax = 0;
		this.shopEventMode = -1;

		this.sceneWork = new SceneWorkUtil ();
		this.nodeObjectArray = new ArrayList ();
		this.effect = new EffectUtil ();

		this.moveMotions = new ArrayList ();

		this.moveMotions = new ArrayList ();
		this.spriteHt = null;
		this.keyOne = string.Empty;
		this.fadeOutFlg = false;

		this.gameData = null;

		this.shopModeFlg = false;
		this.leftPageEventFlg = false;
		this.rightPageEventFlg = false;
		this.npDispFlg = true;
		this.itemOneFLg = true;
		this.itemTwoFlg = true;
		this.itemThrFlg = true;
		this.itemFourFlg = true;
		this.gradeDispFlg = true;
		this.pageNumFlg = true;
		this.pageMaxFlag = true;
		this.itemOnePrice = 0;
		this.itemTwoPrice = 0;
		this.itemThrPrice = 0;
		this.itemFourPrice = 0;
		this.startTutorialFlg = false;
		this.tutorialInFlg = false;
		this.tutorialOutFlg = false;

		fadeInMode = -1;
		hitId = Scene_mode01.kTagId_None;
	}

	private void Awake ()
	{
		DebugUtil.debugLog ("[mode01] Awake Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

		// MotionTimerを初期化する.
		GetComponent<MotionTimer> ().init ();

		//	640x960をベースとした解像度に設定
		RaCameraOrthoUtil.InitParam	initParam = new RaCameraOrthoUtil.InitParam ();
		initParam.appWidth = 640;
		initParam.appHeight = 960;
		initParam.posAlign = RaCameraOrthoUtil.ALIGN_ENUM.A_CENTER_MIDDLE;
		// After the camera is fitted to the 640×960 base resolution, its Y offset is calculated as
		// a separate step.
		RaCameraOrthoUtil.fit (GetComponent<Camera>(), initParam);
		MathUtil.calcCameraOffsetY (GetComponent<Camera>(), false);

		// Must run before sceneWork is used below, because this call is what creates sceneWork.
		init();
		SoundUtil.createComponentAudioSource ();

		List<PMNumberManager.InitParam> initParamList = new List<PMNumberManager.InitParam>();
		PMNumberManager.InitParam		npInitParam = new PMNumberManager.InitParam();
		// Sets up the digit sprites for PMNumberManager. The digit keys added later ("A_", "B_",
		// "D_" plus a character) are looked up in this animation data.
		npInitParam.name = "REP_01";
		npInitParam.shader = (Shader) Resources.Load ("Shader/RaTransVerCol", typeof(Shader));

		//	アニメのロード
		TextAsset	textAsset = (TextAsset) Resources.Load("common_number", typeof(TextAsset));
		npInitParam.animData = new RaAnimData();
		npInitParam.animData.initializeFromJson( textAsset.text, 1.0f/0.5f );

		Texture	texture = (Texture) Resources.Load(LocalizeUtil.localizeApp("common/common"), typeof(Texture));
		npInitParam.texture = texture;
		initParamList.Add(npInitParam);

		PMNumberManager.initialize(-200.0f, initParamList);

		this.gameData = GameData.getInstance ();

		//ブラックマットスプライトを生成する
		sceneWork.createBlackMatSprite();

		// レイアウトデータ.
		string		layoutPath = "layout/layout_mode01";
		// A cache hit reuses the cached sprite table and reads only the motions from the cached
		// text. A miss parses the XML file and reads the sprites under the "mode01/" prefix and
		// the motions from the same root.
		TextAsset	textLayout = gameData.cacheXML.get( layoutPath );
		ReadProcessXml readXml = new ReadProcessXml();
		if( null == textLayout )
		{
			this.spriteHt 	= new Hashtable ();
			XmlElement			xmlRoot = readXml.parseXml(layoutPath);
			readXml.readSpriteModel("mode01/", this.spriteHt, xmlRoot);
			readXml.readMotionModel (xmlRoot);
			motionItems = readXml.motionItems;
		}
		else
		{
			this.spriteHt	= gameData.cacheHashtable.get( layoutPath );
			motionItems	= readXml.readMotionModelTextAsset( textLayout );
		}
		readXml = null;

		this.keyOne = "レイアウト";
		// nodeObjectArray is copied from sceneWork only after the objects exist, so the hierarchy,
		// motion and position steps below all see the full set.
		sceneWork.createGameObjectAuto (this.spriteHt, this.keyOne, true);
		this.nodeObjectArray = sceneWork.nodeObjectArray;

		//ヒエラルキー構造を組む処理は外出しに
		sceneWork.appliesHierarchy (this.nodeObjectArray);
		
		// Each motion model gets its own motion control bound to the created nodes before
		// MotionPlayer is initialized with the same list.
		foreach (MotionModel motionModel in motionItems)
		{
			sceneWork.createMotionControlWithSetMotion (motionModel, this.nodeObjectArray);
		}

		CreateGameObject.changeShader (Shader.Find ("Unlit/Texture"), new string[]{"・背景"});

		m_MotionPlayer = new MotionPlayer();
		m_MotionPlayer.Initialize( sceneWork, motionItems );

		// The ids given here are the ones Update later passes to Play and IsPlaying.
		m_MotionPlayer.Add( 0, "トップメニュー登場" );
		m_MotionPlayer.Add( 1, "トップメニュー退場" );
		m_MotionPlayer.Add( 2, "商品登場" );
		m_MotionPlayer.Add( 3, "商品退場" );

		// Rows 34 and 35 are locked while drugType is set and unlocked otherwise. Rows 36 and 37
		// follow keepType the same way, and row 38 is unlocked only when moldStep is not NONE.
		// These calls overwrite any earlier flag, including BOUGHT, each time the scene wakes.
		if (this.gameData.drugType != (int) GameData.ITEM_TYPE_2_LIST.INVALID) {
			this.gameData.setItemFlagAtIndex (34, (int) GameData.DATA_FLAG.DATA_FLAG_INVALID);
			this.gameData.setItemFlagAtIndex (35, (int) GameData.DATA_FLAG.DATA_FLAG_INVALID);
		} else {
			this.gameData.setItemFlagAtIndex (34, (int) GameData.DATA_FLAG.DATA_FLAG_VALID);
			this.gameData.setItemFlagAtIndex (35, (int) GameData.DATA_FLAG.DATA_FLAG_VALID);
		}

		if (this.gameData.keepType != (int) GameData.ITEM_TYPE_2_LIST.INVALID) {
			this.gameData.setItemFlagAtIndex (36, (int) GameData.DATA_FLAG.DATA_FLAG_INVALID);
			this.gameData.setItemFlagAtIndex (37, (int) GameData.DATA_FLAG.DATA_FLAG_INVALID);
		} else {
			this.gameData.setItemFlagAtIndex (36, (int) GameData.DATA_FLAG.DATA_FLAG_VALID);
			this.gameData.setItemFlagAtIndex (37, (int) GameData.DATA_FLAG.DATA_FLAG_VALID);
		}

		if ((int) GameData.MOLD_STATE.MOLD_STATE_NONE != this.gameData.moldStep) {
			this.gameData.setItemFlagAtIndex (38, (int) GameData.DATA_FLAG.DATA_FLAG_VALID);
		} else {
			this.gameData.setItemFlagAtIndex (38, (int) GameData.DATA_FLAG.DATA_FLAG_INVALID);
		}

		// The digits are reversed so that index 0 is the ones digit and each higher digit moves
		// left. For money 350, the digits '0', '5' and '3' are placed at x -136, -176 and -216.
		int		numPrint = this.gameData.money;
		char[]	chrArry = numPrint.ToString ().ToCharArray ();
		System.Array.Reverse (chrArry);

		for (int iii = 0; iii < chrArry.Length; iii++) {
			PMNumberManager.getInstance().add("D_" + chrArry[iii], new Vector2((-68-iii*this.numberSpacing)*2, -440), 0, 0.8f);
		}

		// First draw, made before any Update. numericDisplayUpdata later clears these digits and
		// redraws the money at another position and scale.
		PMNumberManager.getInstance ().update (Time.deltaTime * 0.6f);

		GameObject subMenuRoot = GameObject.Find("※サブメニュー");
		Vector3	gameObjectPos = new Vector3(448, 0, - 70);
		// numericDisplayUpdata reads this root's x every frame as the base for price and page
		// digits, so moving the root moves those digits with it.
		subMenuRoot.transform.position = gameObjectPos;

		AbMobManager.getInstance().showBannerView();

		// Only sets a flag here. Update calls startTutorial on its first frame and then clears the
		// flag, so the tutorial starts once.
		if( this.gameData.gemeFlagAtIndex ((int) GameData.GAME_FLAG.GAME_FLAG_TUTORIAL) == (int) GameData.TUTORIAL_TYPE.TUTORIAL_UNRUN )
		{
			this.startTutorialFlg = true;
		}
		
		// Runs after every layout object has been created, since it works on nodeObjectArray.
		this.GetComponent<Scene_mode_base>().AdjustPositionSomeObject (this.GetComponent<Camera>(), this.nodeObjectArray);

		//	「トップメニュー」の調整
		GameObject topMenuRoot = GameObject.Find("※トップメニュー");
		if (null != topMenuRoot) {
			Vector3 pos = topMenuRoot.transform.position;
			// Moves the top menu root down by 24 units after the general position adjustment.
			pos.y	+= -24;
			topMenuRoot.transform.position = pos;
		}

		DebugUtil.debugLog ("[mode01] Awake End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	public void OnDestroy()
	{
		DebugUtil.debugLog ("[mode01] Destroy", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

		// m_MotionPlayer is null if Awake never reached its creation.
		if( m_MotionPlayer != null )
		{
			m_MotionPlayer.Destroy();
		}
	}
	
	void OnApplicationQuit () {
		DataSave okSave = new DataSave ();
		okSave.save ();
	}
	
	/// <summary>
	/// Saves only when the app is paused, not when it resumes.
	/// </summary>
	void OnApplicationPause (bool pause) {
		//apple審査 7.1.3
		if (pause)
		{
			DataSave okSave = new DataSave ();
			okSave.save ();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Starts the fade-in. Update then polls the same sequence with false to read its state.
		GetComponent<Scene_mode_base>().seqFadeIn(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		DebugUtil.debugLog ("[mode01] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE );

		// Game time advances every frame, even while the scene fades out.
		gameData.secUpDate (null);

		// Updated before any IsPlaying check below, so those checks see this frame's motion state.
		m_MotionPlayer.Update();

		// The 0 > fadeInMode test arms the entry motion once, so later COUNTDOWN results do not
		// replay it.
		if (GetComponent<Scene_mode_base>().seqFadeIn(false) == (int) Scene_mode_base.StateFadeIn.COUNTDOWN && 0 > fadeInMode) {
			fadeInMode = 0;
		}

		if (GetComponent<Scene_mode_base>().seqFadeOut(false) == (int) Scene_mode_base.StateFadeOut.COUNTDOWN) {
			GetComponent<Scene_mode01_MouseClick> ().nextFlg = true;
		}

		// While fading out, Update stops here, so no state change, item refresh or number redraw
		// happens.
		if (GetComponent<Scene_mode_base>().IsExecFadeOut ()) {
			return;
		}

		switch( fadeInMode )
		{
		case -1:
			{
			}
			break;

		case 0:
			{
				//	登場アニメは基本番号「０」を使用する.
				m_MotionPlayer.Play( 0 );
				fadeInMode++;
			}
			break;

		case 1:
			{
				// Clicks are enabled only after the entry motion has finished, so input cannot
				// interrupt it.
				if( m_MotionPlayer.IsPlaying(0) == false )
				{
					this.GetComponent<Scene_mode01_MouseClick>().mouseClickOn = true;
					fadeInMode++;
				}
			}
			break;

		default:
			break;
		}

		if (startTutorialFlg) {
			this.GetComponent<Scene_mode01_MouseClick>().startTutorial ();
			startTutorialFlg = false;
		}

		// The machine moves at most one state per frame, and only after the wait pushed by the
		// previous state has run out. States that poll IsPlaying stay put until their motion ends.
		if (this.effect.checkWaitWithSecond ()) {
			switch (this.shopEventMode) {
			case -1:
				{
				}
				break;

			// Opening sequence: wait 0.25 s, play motion 1, wait for it to end, reset the main
			// menu buttons and play motion 2, wait for that to end, then enable the submenu
			// colliders and idle in state 16.
			case 0:
				{
					this.GetComponent<Scene_mode01_MouseClick>().backButtonWaitFlg = true;
					this.effect.pushWaitWithSecond (0.25f);
					this.shopEventMode++;
				} 
				break;

			case 1:
				{
					//with(m_MotionPlayer):トップメニューのMotion番号は１に固定する.
					m_MotionPlayer.Play( 1 );
					this.effect.pushWaitWithSecond (0);
					this.shopEventMode++;
				} 
				break;

			case 2:
				{
					if (m_MotionPlayer.IsPlaying(1) == false)
					{
						initMainMenuVisible ();
						//with(m_MotionPlayer):商品登場のMotion番号は２に固定する.
						m_MotionPlayer.Play( 2 );
						this.effect.pushWaitWithSecond (0);
						this.shopEventMode++;
					}
				} 
				break;

			case 3:
				{
					if (m_MotionPlayer.IsPlaying(2) == false)
					{
						this.GetComponent<Scene_mode01_MouseClick>().setColliderSubMenu ();
						this.GetComponent<Scene_mode01_MouseClick>().rayRange = 1000;
						this.GetComponent<Scene_mode01_MouseClick>().backButtonWaitFlg = true;
						hitId = Scene_mode01.kTagId_None;
						this.shopEventMode = 16;
					}
				} 
				break;

			// Idle state. Ids other than the three tags change nothing and are cleared with the
			// rest.
			case 16:
				switch( hitId )
				{
				case Scene_mode01.kTagId_LArrow:	shopEventMode = 20;		break;
				case Scene_mode01.kTagId_RArrow:	shopEventMode = 24;		break;
				case Scene_mode01.kTagId_Back:
					effect.pushWaitWithSecond( 0 );
					shopEventMode = 240;
					// The submenu colliders are removed before the back sequence starts, so no
					// further hits arrive while the items leave.
					this.GetComponent<Scene_mode01_MouseClick>().removeColliderSubMenu ();
					this.GetComponent<Scene_mode01_MouseClick>().backButtonWaitFlg = false;
					break;
				}
				hitId = Scene_mode01.kTagId_None;
				break;

			case 20:
				{
					//ひだりボタン
					SoundUtil.soundPlayOnShotNamekoSE ((int) AudioData.SE_NAMEKO.SE_NAMEKO_CLICK);
					// The arrow press shows the "選択" sprite in place of the "有効" one for 0.1 s,
					// then state 21 turns the page.
					GameObject go_l_e = GameObject.Find ("・←:有効");
					go_l_e.GetComponent<Renderer> ().enabled = false;

					GameObject go_l_c = GameObject.Find ("・←:選択");
					go_l_c.GetComponent<Renderer> ().enabled = true;

					this.leftPageEventFlg = true;
					this.effect.pushWaitWithSecond (0.1f);
					this.shopEventMode++;
				}
				break;

			case 21:
				{
					// Paging wraps around. For example, with pageMax 3 and pageNum 0, the page
					// becomes 2. initArrowVisible then clears the press highlight.
					leftPageNum();
					initArrowVisible ();

					this.leftPageEventFlg = false;
					// Clearing arrowBusyFlag lets the click handler accept an arrow again.
					this.GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					this.effect.pushWaitWithSecond (0);
					this.hitId = Scene_mode01.kTagId_None;
					this.shopEventMode = 16;
				}
				break;

			case 24:
				{
					//みぎボタン
					SoundUtil.soundPlayOnShotNamekoSE ((int) AudioData.SE_NAMEKO.SE_NAMEKO_CLICK);
					GameObject go_r_e = GameObject.Find ("・→:有効");
					go_r_e.GetComponent<Renderer> ().enabled = false;
					GameObject go_r_c = GameObject.Find ("・→:選択");
					go_r_c.GetComponent<Renderer> ().enabled = true;

					this.rightPageEventFlg = true;
					this.effect.pushWaitWithSecond (0.1f);
					this.shopEventMode++;
				}
				break;

			case 25:
				{
					rightPageNum();
					initArrowVisible ();

					this.rightPageEventFlg = false;
					this.GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					this.effect.pushWaitWithSecond (0);
					this.hitId = Scene_mode01.kTagId_None;
					this.shopEventMode = 16;
				}
				break;

			// Back sequence: highlight the back button for 0.1 s, play motion 3, wait for it,
			// restore the back button and play motion 0, wait for that, enable the main menu
			// colliders, then return to -1.
			case 240:
				{
					SoundUtil.soundPlayOnShotNamekoSE ((int)AudioData.SE_NAMEKO.SE_NAMEKO_BACK);
					this.GetComponent<Scene_mode01_MouseClick> ().rayRange = 1000;
					this.GetComponent<Scene_mode01_MouseClick> ().backButtonFlg = false;

					GameObject go_b_e = GameObject.Find ("・戻る:有効");
					go_b_e.GetComponent<Renderer> ().enabled = false;

					GameObject go_b_c = GameObject.Find ("・戻る:選択");
					go_b_c.GetComponent<Renderer> ().enabled = true;

					this.effect.pushWaitWithSecond (0.1f);
					this.shopEventMode++;
				}
				break;

			case 241:
				{
					//with(m_MotionPlayer):商品退場のMotion番号は３に固定する.
					m_MotionPlayer.Play( 3 );
					this.effect.pushWaitWithSecond (0);
					this.shopEventMode++;
				}
				break;

			case 242:
				{
					if (m_MotionPlayer.IsPlaying(3) == false)
					{
						initBackButtonVisible ();

						//with(m_MotionPlayer):トップメニュー登場のMotion番号は０固定する.
						m_MotionPlayer.Play( 0 );
						this.effect.pushWaitWithSecond (0);
						this.shopEventMode++;
					}
				}
				break;

			case 243:
				{
					if (m_MotionPlayer.IsPlaying(0) == false)
					{
						this.GetComponent<Scene_mode01_MouseClick>().setColliderMainMenu ();
						this.GetComponent<Scene_mode01_MouseClick>().rayRange = 1000;
						this.GetComponent<Scene_mode01_MouseClick>().backButtonFlg = false;
						// Returns to idle. Only an outside write of 0 can start the sequence
						// again.
						this.shopEventMode = -1;
					}
				}
				break;

			default:
				{
				}
				break;
			}
		}

		// Runs every frame, so flag or money changes made elsewhere show up on the next frame.
		if (fadeOutFlg == false) {
			upDateItem ();
			numericDisplayUpdata ();
		}
	}

	private void upDateItem ()
	{
		// Slot i shows table row itemTop + baseIndex + i when baseIndex + i < itemNum. For
		// example, with itemTop 14, itemNum 10 and pageNum 2, baseIndex is 8, slots 0 and 1 show
		// rows 22 and 23, and slots 2 and 3 are hidden.
		int baseIndex = this.pageNum * 4;

		for (int iii = 0; iii < 4; iii++) {
			GameObject itemObject = null;
			GameObject itemTypeObject = null;
			GameObject itemNamekoObject = null;
			GameObject itemUseObject = null;
			GameObject itemBoughtObject = null;
			// The arrow objects are looked up again on each of the four slot passes.
			GameObject goLeftArrow = GameObject.Find ("・←:有効");
			GameObject goLeftChoice = GameObject.Find ("・←:選択");
			GameObject goRightArrow = GameObject.Find ("・→:有効");
			GameObject goRightChoice = GameObject.Find ("・→:選択");

			switch (iii) {
			case 0:	
				itemObject = GameObject.Find ("・商品_1:・商品枠");
				itemTypeObject = GameObject.Find ("・商品_1:・商品");
				itemNamekoObject = GameObject.Find ("・商品_1:・ロック");
				itemUseObject = GameObject.Find ("・商品_1:・使用中");
				itemBoughtObject = GameObject.Find ("・商品_1:・購入済み");
				break;

			case 1:	
				itemObject = GameObject.Find ("・商品_2:・商品枠");
				itemTypeObject = GameObject.Find ("・商品_2:・商品");
				itemNamekoObject = GameObject.Find ("・商品_2:・ロック");
				itemUseObject = GameObject.Find ("・商品_2:・使用中");
				itemBoughtObject = GameObject.Find ("・商品_2:・購入済み");
				break;

			case 2:	
				itemObject = GameObject.Find ("・商品_3:・商品枠");
				itemTypeObject = GameObject.Find ("・商品_3:・商品");
				itemNamekoObject = GameObject.Find ("・商品_3:・ロック");
				itemUseObject = GameObject.Find ("・商品_3:・使用中");
				itemBoughtObject = GameObject.Find ("・商品_3:・購入済み");
				break;

			case 3:	
				itemObject = GameObject.Find ("・商品_4:・商品枠");
				itemTypeObject = GameObject.Find ("・商品_4:・商品");
				itemNamekoObject = GameObject.Find ("・商品_4:・ロック");
				itemUseObject = GameObject.Find ("・商品_4:・使用中");
				itemBoughtObject = GameObject.Find ("・商品_4:・購入済み");
				break;
			}

			// A hidden slot also clears its price flag, so numericDisplayUpdata draws no price for
			// it.
			if ((baseIndex + iii) >= this.itemNum) {
				itemObject.GetComponent<Renderer> ().enabled = false;
				itemTypeObject.GetComponent<Renderer> ().enabled = false;
				itemNamekoObject.GetComponent<Renderer> ().enabled = false;
				itemUseObject.GetComponent<Renderer> ().enabled = false;
				itemBoughtObject.GetComponent<Renderer> ().enabled = false;

				switch (iii) {
				case 0:	{	itemOneFLg = false;	}	break;
				case 1:	{	itemTwoFlg = false;	}	break;
				case 2:	{	itemThrFlg = false;	}	break;
				case 3:	{	itemFourFlg = false;	}	break;
				}
			} else {
				switch (iii) {
				case 0:	{	itemOneFLg = true;	}	break;
				case 1:	{	itemTwoFlg = true;	}	break;
				case 2:	{	itemThrFlg = true;	}	break;
				case 3:	{	itemFourFlg = true;	}	break;
				}

				ItemData	itemObj = Scene_mode01.S_itemTable [this.itemTop + baseIndex + iii];

				switch (iii) {
				case 0:	{	itemOnePrice = itemObj.price;	}	break;
				case 1:	{	itemTwoPrice = itemObj.price;	}	break;
				case 2:	{	itemThrPrice = itemObj.price;	}	break;
				case 3:	{	itemFourPrice = itemObj.price;	}	break;
				}

				itemObject.GetComponent<Renderer> ().enabled = true;
				itemTypeObject.GetComponent<Renderer> ().enabled = true;
				// The flag is read by itemIndex, not by row position. INVALID shows the lock
				// sprite and BOUGHT shows the bought sprite.
				int flag = this.gameData.itemFlagAtIndex (itemObj.itemIndex);
				if ((int)GameData.DATA_FLAG.DATA_FLAG_INVALID == flag) {
					itemNamekoObject.GetComponent<Renderer> ().enabled = true;
				} else {
					itemNamekoObject.GetComponent<Renderer> ().enabled = false;
				}

				if ((int) GameData.DATA_FLAG.DATA_FLAG_BOUGHT == flag) {
					itemBoughtObject.GetComponent<Renderer> ().enabled = true;
				} else {
					itemBoughtObject.GetComponent<Renderer> ().enabled = false;
				}

				// Ver1.2 : 使用中は購入済にならないようにShopデータのチェック
				itemUseObject.GetComponent<Renderer>().enabled = false;
				// The in-use sprite is cleared first and is shown only for a bought row with
				// itemIndex under 34 that matches one of the four equipped types. The last five
				// table rows never show it.
				if( (int)GameData.DATA_FLAG.DATA_FLAG_BOUGHT == flag && 34 > itemObj.itemIndex )
				{
					if( itemObj.itemIndex == gameData.woodType ||
					    itemObj.itemIndex == gameData.lightType ||
					    itemObj.itemIndex == gameData.humiType ||
					    itemObj.itemIndex == gameData.heatType )
					{
						itemUseObject.GetComponent<Renderer>().enabled = true;
					}
					else
					{
						itemUseObject.GetComponent<Renderer>().enabled = false;
					}
				}

				this.setItemRectSize (itemTypeObject, itemObj.rectIndex);

				// The arrows are shown only when there is more than one page and no arrow press is
				// in progress. This runs only inside visible slots, so when itemNum is 0 the
				// arrows keep their last state.
				if (this.leftPageEventFlg == false && this.rightPageEventFlg == false)
				{
					if (this.pageMax > 1) {
						goLeftArrow.GetComponent<Renderer> ().enabled = true;
						goLeftChoice.GetComponent<Renderer> ().enabled = false;
						GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					} else {
						goLeftArrow.GetComponent<Renderer> ().enabled = false;
						goLeftChoice.GetComponent<Renderer> ().enabled = false;
						GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					}

					if (this.pageMax > 1) {
						goRightArrow.GetComponent<Renderer> ().enabled = true;
						goRightChoice.GetComponent<Renderer> ().enabled = false;
						GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					} else {
						goRightArrow.GetComponent<Renderer> ().enabled = false;
						goRightChoice.GetComponent<Renderer> ().enabled = false;
						GetComponent<Scene_mode01_MouseClick>().arrowBusyFlag = false;
					}
				}
			}
		}
	}
	 
	private void changeGameObjectTexture (string targetName, string texturePath)
	{
		GameObject go = GameObject.Find (targetName);
		CreateGameObject.changeTextur (go, texturePath);
	}
	
	/// <summary>
	/// Icon cells are 1/16 of the texture, start at UV (0.5, 0.5) and sit 8 to a row. rectValue / 8
	/// is integer division; for example, 27 gives indexU 3 and indexV 3, so the cell starts at
	/// (0.6875, 0.6875). For values 0–7 both branches give the same result.
	/// </summary>
	private void setItemRectSize (GameObject targetObject, int rectValue)
	{
		float originalTopU = 0.5f;
		float originalTopV = 0.5f;

		float width = 0.0625f;	//32 p
		float height = 0.0625f;	//32 p

		float indexU = 0;
		float indexV = 0;

		if (rectValue > 7) {
			indexU = rectValue % 8;
			indexV = rectValue / 8;
		} else {
			indexU = rectValue;
			indexV = 0;
		}

		originalTopU = 0.5f + width * indexU;
		originalTopV = 0.5f + height * indexV;

		CreateGameObject.changeSizeUV (targetObject, originalTopU, originalTopV, width, height);
	}
	
	/// <summary>
	/// A single column of board cells at U 0.71875, each 0.03125 tall. For example, rectValue 2
	/// gives V 0.171875.
	/// </summary>
	private void setBoardRectSize (GameObject targetObject, int rectValue)
	{
		float originalTopU = 0.71875f;
		float originalTopV = 0.109375f;
		float width = 0.125f;
		float height = 0.03125f;

		originalTopV = 0.109375f + height * rectValue;
		CreateGameObject.changeSizeUV (targetObject, originalTopU, originalTopV, width, height);
	}
	
	public void changeBoardTextur (int rectValue)
	{
		GameObject go = GameObject.Find ("・看板");
		setBoardRectSize (go, rectValue);
	}

	/// <summary>
	/// pageNumValue is stored as given and is not clamped against the new pageMax. For example,
	/// itemNum 5 gives pageMax 2.
	/// </summary>
	public void setSubMenuParam (int itemTypeValue, int itemTopValue, int itemNumValue, int pageNumValue)
	{
		this.itemTop = itemTopValue;
		this.itemNum = itemNumValue;

		this.pageNum = pageNumValue;
		this.pageMax = (this.itemNum + 3) / 4;
	}

	/// <summary>
	/// Puts the five main menu buttons back to their normal sprite, clearing any selected look left
	/// from the click that opened the submenu.
	/// </summary>
	public void initMainMenuVisible ()
	{
		GameObject goRawE = GameObject.Find ("・原木:有効");
		GameObject goRawC = GameObject.Find ("・原木:選択");
		goRawE.GetComponent<Renderer> ().enabled = true;
		goRawC.GetComponent<Renderer> ().enabled = false;

		GameObject goHumE = GameObject.Find ("・加湿器:有効");
		GameObject goHumC = GameObject.Find ("・加湿器:選択");
		goHumE.GetComponent<Renderer> ().enabled = true;
		goHumC.GetComponent<Renderer> ().enabled = false;

		GameObject goHotE = GameObject.Find ("・保温器:有効");
		GameObject goHotC = GameObject.Find ("・保温器:選択");
		goHotE.GetComponent<Renderer> ().enabled = true;
		goHotC.GetComponent<Renderer> ().enabled = false;

		GameObject goLigE = GameObject.Find ("・照明器:有効");
		GameObject goLigC = GameObject.Find ("・照明器:選択");
		goLigE.GetComponent<Renderer> ().enabled = true;
		goLigC.GetComponent<Renderer> ().enabled = false;

		GameObject goUseE = GameObject.Find ("・消耗品:有効");
		GameObject goUseC = GameObject.Find ("・消耗品:選択");
		goUseE.GetComponent<Renderer> ().enabled = true;
		goUseC.GetComponent<Renderer> ().enabled = false;
	}

	public void initBackButtonVisible ()
	{
		GameObject goBackE = GameObject.Find ("・戻る:有効");
		GameObject goBackC = GameObject.Find ("・戻る:選択");

		goBackE.GetComponent<Renderer> ().enabled = true;
		goBackC.GetComponent<Renderer> ().enabled = false;
	}

	/// <summary>
	/// Shows both arrows without checking pageMax. upDateItem runs later in the same Update and
	/// applies the pageMax check again.
	/// </summary>
	public void initArrowVisible ()
	{
		GameObject goLeftArrow = GameObject.Find ("・←:有効");
		GameObject goLeftChoice = GameObject.Find ("・←:選択");
		goLeftArrow.GetComponent<Renderer> ().enabled = true;
		goLeftChoice.GetComponent<Renderer> ().enabled = false;

		GameObject goRightArrow = GameObject.Find ("・→:有効");
		GameObject goRightChoice = GameObject.Find ("・→:選択");
		goRightArrow.GetComponent<Renderer> ().enabled = true;
		goRightChoice.GetComponent<Renderer> ().enabled = false;
	}
	
	/// <summary>
	/// From the first page this wraps to the last page, pageMax - 1.
	/// </summary>
	public void leftPageNum ()
	{
		if (this.pageNum > 0) {
			this.pageNum--;
		} else {
			this.pageNum = this.pageMax - 1;
		}
	}
	
	/// <summary>
	/// From the last page this wraps to 0. For example, with pageMax 3, page 2 goes to 0.
	/// </summary>
	public void rightPageNum ()
	{
		if (this.pageNum < (this.pageMax - 1)) {
			this.pageNum++;
		} else {
			this.pageNum = 0;
		}
	}

	/// <summary>
	/// Every digit is cleared and added again each frame, then drawn with this frame's deltaTime.
	/// Price x is baseX + 14 for the left column and baseX + 110 for the right, with y 86 for the
	/// top row and -130 for the bottom, 9 units per digit, all doubled. For baseX 448 and a price
	/// of 2000, the digits sit at x 924, 906, 888 and 870.
	/// </summary>
	private void numericDisplayUpdata ()
	{
		Vector3	v3	= GameObject.Find("※サブメニュー").transform.position;
		float	baseX = v3.x;

		PMNumberManager.getInstance().removeAll();

		if (npDispFlg) {
			//	所持お金
			int		numPrint = this.gameData.money;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("D_" + chrArry[iii], new Vector2((-47-iii*this.numberSpacing)*2, -304), 0, 0.9f);
			}
		}

		if (itemOneFLg) {
			//	１番目の商品値
			int		numPrint = this.itemOnePrice;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("A_" + chrArry[iii], new Vector2((baseX-iii*9+14)*2, 86), 0, 0.8f);
			}
		}

		if (itemTwoFlg) {
			//	２番目の商品値
			int		numPrint = this.itemTwoPrice;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("A_" + chrArry[iii], new Vector2((baseX-iii*9+110)*2, 86), 0, 0.8f);
			}
		}

		if (itemThrFlg) {
			//３番目の商品値
			int		numPrint = this.itemThrPrice;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("A_" + chrArry[iii], new Vector2((baseX-iii*9+14)*2, -130), 0, 0.8f);
			}
		}

		if (itemFourFlg) {
			//４番目の商品値
			int		numPrint = this.itemFourPrice;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("A_" + chrArry[iii], new Vector2((baseX-iii*9+110)*2, -130), 0, 0.8f);
			}
		}

		if (this.gradeDispFlg) {
			//お店のランク
			int		numPrint = this.gameData.grade () + 1;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("D_" + chrArry[iii], new Vector2((150-iii*16)*2, -304), 0, 0.9f);
			}
		}

		if (this.pageNumFlg) {
			//PageNum
			int		numPrint = this.pageNum + 1;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("B_" + chrArry[iii], new Vector2((baseX+38)*2, 286), 0, 0.9f);
			}
		}

		if (this.pageMaxFlag) {
			//PageNumMax
			int		numPrint = this.pageMax;
			char[]	chrArry = numPrint.ToString ().ToCharArray ();
			System.Array.Reverse (chrArry);

			for (int iii = 0; iii < chrArry.Length; iii++) {
				PMNumberManager.getInstance().add("B_" + chrArry[iii], new Vector2((baseX+62)*2, 286), 0, 0.9f);
			}
		}

		PMNumberManager.getInstance ().update (Time.deltaTime);
	}
}
