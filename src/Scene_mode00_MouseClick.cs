/*
 * Turns mouse input in the mode00 scene into game actions by raycasting from the main camera and
 * matching the hit GameObject's name against fixed name tables. Update runs a state machine keyed
 * by inputMode: normal clicking and dragging, a tutorial sequence, a notice dialog and a
 * food-purchase dialog. Each one moves forward by polling Scene_mode_base and seqToTutorial every
 * frame. Hits pass through targetMatch and targetMatchUP to selectMouseEvent, which starts a なめこ
 * harvest, updates a mold, opens the food dialog or begins a scene change. Clickability is
 * controlled by adding and destroying BoxCollider components on the named objects. When a fade-out
 * runs with nextFlg set, items are settled into gameData, the data is saved and the next scene is
 * loaded.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// mode00のマウスイベントクラス
/// </summary>
public class Scene_mode00_MouseClick : MonoBehaviour {

	//シーンリテラル
	private const int SCENE_MODE00_NUM = 0;
	private const int SCENE_MODE01_NUM = 1;
	private const int SCENE_MODE02_NUM = 2;
	private const int SCENE_MODE03_NUM = 3;

	// チュートリアルイベントデータ
	private const int EVENT_ITEM_01 = 0;
	private const int EVENT_ITEM_02 = 1;
	private const int EVENT_ITEM_03 = 2;
	private const int EVENT_ITEM_04 = 3;
	private const int EVENT_ITEM_05 = 4;
	private const int EVENT_SICKWOODSICK = 5;
	private const int EVENT_TUTORIAL_00 = 6;

	// インプットモードデータ
	private const int INPUT_MODE_NORMAL = 0;
	private const int INPUT_MODE_TUTORIAL = 1;
	private const int INPUT_MODE_DIALOG = 2;
	private const int INPUT_MODE_FOOD = 3;

	// mode00Node
	private NodeObject				nodeObject; //対象のなめこ、カビのノードオブジェクト
	/// <summary>
	/// Shared with the Scene_mode00 component on the Main Camera; every by-name lookup here
	/// (colliders, spore nodes, harvest targets) searches this list.
	/// </summary>
	private System.Collections.ArrayList	nodeObjectArray; //モード00のノードオブジェクトデータ
	private MouseClick_MenuChange	m_change;
	/// <summary>
	/// Reused by both raycasts in Update; targetMatch and targetMatchUP receive a copy of it.
	/// </summary>
	private RaycastHit				hit;
	/// <summary>
	/// Passed to MouseClick_MenuChange in modeChange together with currentModeStands, so the menu
	/// sprites can be switched.
	/// </summary>
	private string					currentModeSelected;
	private string					currentModeStands;
	private string					modeName;
	private GameData				gameData;
	private SceneWorkUtil			sceneWork;
	private System.Collections.ArrayList	namekoItems;
	private string					bindName;
	/// <summary>
	/// One flag per entry of mouseTargetNameko. namekoClickOn sets it and namekoClickOff clears it,
	/// so namekoClickOnAll and namekoClickOffAll only touch targets that were made clickable.
	/// </summary>
	private bool[]					namekoClick;
	private int						eventNumber; //なめこマウスクリックイベント専用buf
	private float					sy;
	private float					dy;
	private float					ty;
	private float					minRange;
	private float					maxRange;
	private DataSave				dataSave;
	/// <summary>
	/// Three spore motions built in Start, indexed by mold number 0 to 2; onMoldClick rewinds the
	/// entry for the clicked mold.
	/// </summary>
	private System.Collections.Generic.List<MotionModel>	moldMotionModel;
	/// <summary>
	/// Seconds since the app resumed; Update ignores all input while this is below 0.5. It starts
	/// at 256, so the guard is off when the scene opens.
	/// </summary>
	private float					timeBuf;
	private string					nextSceneName;
	/// <summary>
	/// Step of the tutorial sequence in Update, 0 to 4; it ends at 5 when control returns to normal
	/// input.
	/// </summary>
	private int						tutorialMode;
	private bool					Dialog;
	/// <summary>
	/// Step counter shared by the notice dialog and the food dialog; 99 is the food dialog's
	/// cleanup step.
	/// </summary>
	private int						DialogMode;
	private bool					newDictDialog;
	private bool					moldDialog;
	/// <summary>
	/// Chooses which branch of Update's switch handles the frame. It is one of the INPUT_MODE_
	/// constants, changed by the start methods and by each dialog branch when it finishes.
	/// </summary>
	private int						inputMode;
	/// <summary>
	/// Food number 1 to 5 set by startFoodDialog; it selects the text key and indexes foodMoney.
	/// </summary>
	private int						foodType;
	/// <summary>
	/// Index i of this table is also used as the index into namekoItems, namekoClick and the
	/// special effect list, so the order must stay aligned with them.
	/// </summary>
	private string[] 	mouseTargetNameko		=
			{ "※なめこ_01", "※なめこ_02", "※なめこ_03", "※なめこ_04",
				"※なめこ_05", "※なめこ_06", "※なめこ_07", "※なめこ_08",
				"※なめこ_09", "※なめこ_10", "※なめこ_11", "※なめこ_12",
				"※なめこ_13", "※なめこ_14", "※なめこ_15", "※なめこ_16",
				"※なめこ_17", "※なめこ_18", "※なめこ_19", "※なめこ_20",
				"※なめこ_21", "※なめこ_22", "※なめこ_23", "※なめこ_24",
				"※なめこ_25"  , "※なめこ_26", "※なめこ_27"};
	/// <summary>
	/// Each food has a "有効" object and a "選択" object. Both are listed so a hit on either form
	/// starts the same dialog.
	/// </summary>
	private string[] 	mouseTargetFeed		=
			{ "・フード_1:有効", "・フード_2:有効", "・フード_3:有効", "・フード_4:有効", "・フード_5:有効",
			  "・フード_1:選択", "・フード_2:選択", "・フード_3:選択", "・フード_4:選択", "・フード_5:選択"};

	/// <summary>
	/// Index matches the mold number passed to onMoldClick, moldClickOn and moldClickOff.
	/// </summary>
	private string[] 	mouseTargetMold		=
			{ "・カビ_1:本体", "・カビ_2:本体", "・カビ_3:本体"};
	/// <summary>
	/// Only entries that have a case in selectMouseEvent cause a scene change; "・栽培:有効" has none,
	/// so a hit on it does nothing.
	/// </summary>
	private string[]	mouseTargetMode		=
			{ "・栽培:有効", "・お店:有効", "・図鑑:有効", "・解説:有効"};

	//マウスクリックをおいておくため,値の保存用
	public int nextSceneNum {get; set;}
	/// <summary>
	/// Maximum raycast distance: 1000 in normal play, 70 while a dialog is shown and 10 once a
	/// scene exit starts, so only colliders that close to the camera can still be hit.
	/// </summary>
	public int rayRange {get; set;}
	/// <summary>
	/// Normal-mode input is ignored until this is set true from outside; this class only assigns
	/// false.
	/// </summary>
	public bool mouseClickOn {get; set;}
	/// <summary>
	/// Checked only while a fade-out is running; this class never sets it true itself.
	/// </summary>
	public bool nextFlg {get; set;}
	public bool endOn {get; set;}
	public bool returnFlg { get; set; }
	/// <summary>
	/// True from the frame the button goes down until it is released; while true, Update raycasts
	/// every frame to handle drag input.
	/// </summary>
	public bool inputflag { get; set; }
	/// <summary>
	/// Set on each frame of a held press after the first, and mold clicks are ignored while it is
	/// set, so only a fresh press can hit a mold.
	/// </summary>
	public bool drugflag { get; set; }
	public bool tutorialClick { get; set; }
	/// <summary>
	/// While true, the Escape key is not handled; it is set during a scene exit and the food dialog
	/// and cleared when they end.
	/// </summary>
	public bool backButtonFlg { get; set; }
	public bool feedDialogFlg { get; set; }		// 餌を変更しようとしたかどうかのフラグ

	/// <summary>
	/// 起動イベント
	/// </summary>
	private void Start () {

		DebugUtil.debugLog("[mode00_Click] Start Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
		//ローカル変数初期化
		init();

		// init must run first because it creates sceneWork, used below, and resets nodeObjectArray
		// before it is taken from the Main Camera's Scene_mode00.
		nodeObjectArray = GameObject.Find("Main Camera").GetComponent<Scene_mode00>().nodeObjectArray;
		gameData = GameObject.Find("Main Camera").GetComponent<Scene_mode00>().gameData;
		namekoItems = GameObject.Find("Main Camera").GetComponent<Scene_mode00>().namekoItems;
		moldMotionModel = new System.Collections.Generic.List<MotionModel>();
		// Builds one spore motion per mold: the "・カビ胞子" motion is cloned and rebound to the i-th
		// spore node, so list index i drives the spore of mold i.
		for( int i=0; i<3; i++ ){
			switch( i ){
			case 0:
				bindName = "・カビ_1:胞子"; 
				break;
			case 1:
				bindName = "・カビ_2:胞子"; 
				break;
			case 2:
				bindName = "・カビ_3:胞子"; 
				break;
			}
			System.Collections.ArrayList mItems = GetComponent<Scene_mode00>().motionItems;
			MotionModel	moldModel = sceneWork.searchAndCloneMotionItems( mItems, "・カビ胞子" );
			sceneWork.setMotionGameObjectWithNewBindName( moldModel, nodeObjectArray, bindName );
			moldMotionModel.Add ( moldModel );
		}

		// Mode buttons get colliders only where their renderer is visible, while all ten food
		// objects get one regardless.
		setColliderTarget(mouseTargetMode, false );
		setColliderTarget(mouseTargetFeed, true );
		// Shows the saved choice: for feedType 1 to 5 the "選択" object is shown and its "有効" twin
		// hidden; 0 keeps the default look.
		switch( gameData.feedType ){
		case 0:
			break;
		case 1:
			GameObject.Find("・フード_1:選択").GetComponent<Renderer>().enabled = true;
			GameObject.Find("・フード_1:有効").GetComponent<Renderer>().enabled = false;
			break;
		case 2:
			GameObject.Find("・フード_2:選択").GetComponent<Renderer>().enabled = true;
			GameObject.Find("・フード_2:有効").GetComponent<Renderer>().enabled = false;
			break;
		case 3:
			GameObject.Find("・フード_3:選択").GetComponent<Renderer>().enabled = true;
			GameObject.Find("・フード_3:有効").GetComponent<Renderer>().enabled = false;
			break;
		case 4:
			GameObject.Find("・フード_4:選択").GetComponent<Renderer>().enabled = true;
			GameObject.Find("・フード_4:有効").GetComponent<Renderer>().enabled = false;
			break;
		case 5:
			GameObject.Find("・フード_5:選択").GetComponent<Renderer>().enabled = true;
			GameObject.Find("・フード_5:有効").GetComponent<Renderer>().enabled = false;
			break;
		}

		DebugUtil.debugLog("[mode00_Click] Start End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);

	}
	
	/// <summary>
	/// ローカル変数を初期化する
	/// </summary>
	private void init() {
		nodeObject					= null;
		nodeObjectArray				= null;
		m_change					= null;
		
		currentModeSelected			= "・栽培:選択";
		currentModeStands			= "・栽培:有効";
		
		rayRange					= 1000;
		nextSceneNum				= 0;
		
		mouseClickOn				= false;
		nextFlg						= false;
		endOn						= false;
		returnFlg					= false;
		backButtonFlg				= false;
		feedDialogFlg				= false;
		
		sceneWork					= new SceneWorkUtil();
		
		namekoClick					= new bool[27];
		for(int i=0; i < 27; i++) {
			namekoClick[i]			= false;
		}
		
		//シーン遷移ボタン状態制御変数
		backButtonFlg				= false;		
		//データセーブ用作成
		dataSave					= new DataSave();
		timeBuf						= 256f;
		
		newDictDialog				= false;
		moldDialog					= false;
		tutorialClick				= false;
		
		//入力ハンドリング
		inputMode					= INPUT_MODE_NORMAL;
	}

	void OnApplicationPause( bool pause )
	{
		// On resume (pause is false), timeBuf is zeroed so Update drops input for the next half
		// second.
		if( !pause )
		{
			timeBuf = 0;
		}
	}

	/// <summary>
	/// Ends a press by clearing both the held state and the dragged state.
	/// </summary>
	private void drugOff() {
		inputflag = false;
		drugflag = false;
	}

	/// <summary>
	/// 毎フレーム毎に呼ばれるイベント
	/// </summary>
	private void Update () {
		DebugUtil.debugLog("[mode00_Click] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_CLICK);
		// While a fade-out runs, no input is handled; the branch acts only once nextFlg is also
		// set.
		if( GetComponent<Scene_mode_base>().IsExecFadeOut() ) {
			
			if ( nextFlg == true ) {
				// Settles each item before leaving: mode 0 items lose their grow motion and become
				// mode 1. Mode 2 items add priceWithType to money, mark their type as born the
				// first time, count a crop and are removed through dead.
				for( int i=namekoItems.Count, l=0; l<i;l++ ){
					GameDataNameko item = (GameDataNameko)namekoItems[l];
					int type = item.type;
					if( item.mode == 0 ){
						item.removeGrowMotion();
						item.mode = 1;
					}else if( item.mode == 2 ){
						gameData.setMoney( gameData.money + GameDataNameko.priceWithType( type, item.effect ) );
						item.removeNamekoHarvest();
						if( gameData.bornFlagAtIndex(type) == 0 ){
							gameData.setBornFlagAtIndex( type, 1 );
						}
						gameData.incCropFlagAtIndex( type );
						item.dead( GetComponent<Scene_mode00>().GetSpecialEffectList() );
					}
				}
				//シーテトリを終了させて遷移する
				dataSave.readGameData();
				// Saving after the loop keeps the money and flags changed above.
				dataSave.save();
				Resources.UnloadUnusedAssets();
				DebugUtil.debugLog("[mode00_Click] UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
				Application.LoadLevel( nextSceneName );
			}
		}else{
			//ポーズ時さいよう防止
			if( (0.5f > timeBuf) ){
				// Counts up the post-resume guard; input resumes once 0.5 seconds have passed.
				timeBuf += Time.deltaTime;
				return;
			}
			switch( inputMode ){
			case INPUT_MODE_NORMAL:
				//通常
				if( mouseClickOn == false ){
					//マウスイベントのフラグを見てマウスのイベントを行うか判定
					return;
				}
				// Escape starts a single return to "Scene_title"; backButtonFlg blocks repeats
				// while the fade runs.
				if( backButtonFlg == false && Input.GetKey(KeyCode.Escape) == true ){
					backButtonFlg = true;
					nextSceneName = "Scene_title";
					rayRange = 10;
					GetComponent<Scene_mode_base>().seqFadeOut(true);
					return;
				}
				// On release the press ends. inputflag is then false, and GetMouseButtonDown is
				// false on a release frame, so nothing else happens this frame.
				if (Input.GetMouseButtonUp(0) == true && inputflag == true) {
					drugOff();
				}
				//データ生成フラグによってレイキャストの方法が変わる
				if(	inputflag == true ) {
					drugflag = true;
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if( Physics.Raycast(ray, out hit, rayRange) == true) {
						targetMatch(hit);
					}				
					return;
				}
			
				//マウス入力（クリックしているかどうかをチェック）
				if( Input.GetMouseButtonDown(0) && inputflag == false ) {
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					if( Physics.Raycast(ray, out hit, rayRange) == true) {
						targetMatch(hit);
						targetMatchUP(hit);
					}
					inputflag = true;
				}
				break;
			case INPUT_MODE_TUTORIAL:
				//チュートリアルモード
				switch( tutorialMode ) {
				// Steps: 0 asks whether to read, 1 waits for the answer, 2 waits for the tutorial
				// to end, 3 shows the reread notice, 4 waits for it to close.
				case 0:
					//はじめに出るダイアログ表示
					string msg = TextUtil.getTargetString("mode00.解説を読む？");
					GetComponent<Scene_mode_base>().seqDialogProcess(2, 0, -1, -1, msg );
					rayRange = 70;
					tutorialMode++;
					break;
				case 1:
					//レスポンスまち
					if( GetComponent<Scene_mode_base>().Dialog_active() == false ){
						// A yes answer starts the tutorial at the camera's height and hides the
						// banner; a no jumps to step 4 with a read-later notice.
						if( GetComponent<Scene_mode_base>().Dialog_GetStatus() == true ){
							//チュートリアルの解説を開始する
							GetComponent<seqToTutorial>().tutorial_push( 0, GameObject.Find("Main Camera").transform.position.y );
							AbMobManager.getInstance().stopBannerView();
							tutorialMode++;
						}else{
							//終了
							tutorialMode = 4;
							string text = TextUtil.getTargetString("mode00.後で読む");
							GetComponent<Scene_mode_base>().seqDialogProcess(2, 2, -1, -1, text );
						}
					}
					break;
				case 2:
					//チュートリアルの解説終了レスポンスまち
					if( GetComponent<seqToTutorial>().tutorial_active() == false ){
						AbMobManager.getInstance().showBannerView();
						tutorialMode++;
					}
					break;
				case 3:
					//もう一度読むダイアログ表示
					string rereadText = TextUtil.getTargetString("mode00.再度読む");
					GetComponent<Scene_mode_base>().seqDialogProcess(2, 2, -1, -1, rereadText );
					tutorialMode++;
					break;
				case 4:
					//レスポンスまち
					if( GetComponent<Scene_mode_base>().Dialog_active() == false ){
						// Sets game flag 1 and restores the ray range and back key. A mold dialog
						// requested during the tutorial is shown now instead of returning straight
						// to normal input.
						gameData.setGameFlagAtIndex( 1, 1 );
						rayRange = 1000;
						backButtonFlg = false;
						//カビ、新図鑑は共存しないが、一応フローとしては両方対応する
						if( moldDialog == true ){
							inputMode = INPUT_MODE_DIALOG;
							DialogMode = 0;
						}else{
							inputMode = INPUT_MODE_NORMAL;
							tutorialMode++;
						}
					}
					break;
				}
				break;
			case INPUT_MODE_DIALOG:
				switch( DialogMode ) {
				case 0:
					//ダイアログ表示
					string text;
					// The same dialog steps serve both notices; newDictDialog selects the text.
					if( newDictDialog == true ){
						text = TextUtil.getTargetString("mode02.解放");
					}else{
						text = TextUtil.getTargetString("mode00.病気");
					}
					GetComponent<Scene_mode_base>().seqDialogProcess(2, 2, -1, -1, text );
					rayRange = 70;
					DialogMode++;
					break;
				case 1:
					//レスポンスまち
					if( GetComponent<Scene_mode_base>().Dialog_active() == false && GetComponent<Scene_mode_base>().Dialog_GetStatus() == true ){
						if( newDictDialog == true ){
							gameData.setGameFlagAtIndex(4, 2);
							GetComponent<Scene_mode00>().newDictEndFlg = true;
							newDictDialog = false;
						}else{
							moldDialog = false;
						}
						rayRange = 1000;
						backButtonFlg = false;
						drugOff();
						inputMode = INPUT_MODE_NORMAL;
					}
					break;
				default:
					break;
				}
				break;
			case INPUT_MODE_FOOD:
				switch( DialogMode ){
				case 0:
					SoundUtil.soundPlayOnShotNamekoSE(2);
					string keyValue = string.Empty;
					// Builds the text key from foodType and appends "_re" when that food is
					// already feedType; food 2 with feedType 2 gives "mode00.フード2_re".
					switch( foodType ){
					case 1:
						keyValue = "mode00.フード1"; break;
					case 2:
						keyValue = "mode00.フード2"; break;
					case 3:
						keyValue = "mode00.フード3"; break;
					case 4:
						keyValue = "mode00.フード4"; break;
					case 5:
						keyValue = "mode00.フード5"; break;
					}
					if( foodType == gameData.feedType ){
						keyValue += "_re";
					}
					string text = TextUtil.getTargetString(keyValue);
					GetComponent<Scene_mode_base>().seqDialogProcess(2, 0, -1, -1, text );
					// backButtonFlg and feedDialogFlg stay set until step 99.
					backButtonFlg = true;
					feedDialogFlg = true;
					rayRange = 70;
					DialogMode++;
					break;
				case 1:
					//レスポンスまち
					if( GetComponent<Scene_mode_base>().Dialog_active() == false ){
						if( GetComponent<Scene_mode_base>().Dialog_GetStatus() == true ){
							// foodMoney is indexed by food number, with slot 0 unused here. Food 1
							// costs 120, so with 200 money the purchase leaves 80; food 3 costs 0.
							if( foodMoney[foodType] <= gameData.money ){
								string selectedName = string.Empty;
								string enabledName = string.Empty;
								switch( foodType ){
								case 1:
									selectedName = "・フード_1:選択";
									enabledName = "・フード_1:有効";
									break;
								case 2:
									selectedName = "・フード_2:選択";
									enabledName = "・フード_2:有効";
									break;
								case 3:
									selectedName = "・フード_3:選択";
									enabledName = "・フード_3:有効";
									break;
								case 4:
									selectedName = "・フード_4:選択";
									enabledName = "・フード_4:有効";
									break;
								case 5:
									selectedName = "・フード_5:選択";
									enabledName = "・フード_5:有効";
									break;
								}
								// All five foods are reset to "有効" first, so only the newly chosen
								// one shows "選択".
								resetFeedButton();
								GameObject.Find(selectedName).GetComponent<Renderer>().enabled = true;
								GameObject.Find(enabledName).GetComponent<Renderer>().enabled = false;
								GetComponent<Scene_mode00>().gameData.setFeedType( foodType );
								int moneyBuf = gameData.money - foodMoney[foodType];
								gameData.setMoney( moneyBuf );
								DialogMode = 99;
							}else{
								// With too little money a notice is shown, and step 2 waits for it
								// to close.
								string noMoneyText = TextUtil.getTargetString("mode00.Np不足");
								GetComponent<Scene_mode_base>().seqDialogProcess(2, 2, -1, -1, noMoneyText );
								DialogMode++;
							}
						}else{
							// A declined dialog skips straight to cleanup.
							DialogMode = 99;
						}
					}
					break;
				case 2:
					//購入失敗ダイアログ終了
					if( GetComponent<Scene_mode_base>().Dialog_active() == false ){
						DialogMode = 99;
					}
					break;
				case 99:
					// Cleanup runs for one frame because inputMode returns to normal; it also
					// unloads unused assets and forces a garbage collection.
					drugOff();
					inputMode = INPUT_MODE_NORMAL;
					rayRange = 1000;
					backButtonFlg = false;
					feedDialogFlg = false;
					Resources.UnloadUnusedAssets();
					DebugUtil.debugLog("[mode00_Click] UseFood UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
					System.GC.Collect();
					DebugUtil.debugLog("[mode00_Click] UseFood GC", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
					break;
				}
				break;
			}
		}
	}
	
	//raycastで判定したオブジェクトとイベントを行うメソッドをマッチさせる
	//オブジェクト名で判定するのでオブジェクトの名称は変更しないように
	private void targetMatch (RaycastHit hit) {

		//カビをクリックした判定はここ
		foreach ( string target in mouseTargetMold ) {
			if ( hit.collider.gameObject.name.Equals(target) ) {
				selectMouseEvent(target);
			}
		}

		//なめこをクリックしたときはここ
		foreach ( string target in mouseTargetNameko ) {
			if ( hit.collider.gameObject.name.Equals(target) ) {
				selectMouseEvent(target);
			}
		}
		
	}
	
	//raycastで判定したオブジェクトとイベントを行うメソッドをマッチさせる
	//オブジェクト名で判定するのでオブジェクトの名称は変更しないように
	private void targetMatchUP (RaycastHit hit) {
		//シーン遷移判定はここ
		foreach	(string target in mouseTargetMode) {
			if ( hit.collider.gameObject.name.Equals(target) ) {
				selectMouseEvent(target);
			}
		}
		
		//フード判定はここ
		foreach ( string target in mouseTargetFeed) {
			if ( hit.collider.gameObject.name.Equals(target) ) {
				selectMouseEvent(target);
			}
		}
	}

	private void selectMouseEvent( string targetName) {
		//なめこを取得した場合
		int find = targetName.IndexOf("なめこ");
		if ( find >= 0 ) {
			onNamekoClick(targetName);
		}

		//シーン遷移
		switch ( targetName ) {
		case "・お店:有効":
			modeChange(SCENE_MODE01_NUM);
			break;
		case "・図鑑:有効":
			modeChange(SCENE_MODE02_NUM);
			break;
		case "・解説:有効":
			modeChange(SCENE_MODE03_NUM);
			break;
		case "・カビ_1:本体":
			// Mold bodies react only on the first frame of a press, not while dragging.
			if (!drugflag) {
				onMoldClick( 0 );
			}
			break;
		case "・カビ_2:本体":
			if (!drugflag) {
				onMoldClick( 1 );
			}
			break;
		case "・カビ_3:本体":
			if (!drugflag) {
				onMoldClick( 2 );
			}
			break;
		case "・フード_1:有効":
		case "・フード_1:選択":
			startFoodDialog(1);
			break;
		case "・フード_2:有効":
		case "・フード_2:選択":
			startFoodDialog(2);
			break;
		case "・フード_3:有効":
		case "・フード_3:選択":
			startFoodDialog(3);
			break;
		case "・フード_4:有効":
		case "・フード_4:選択":
			startFoodDialog(4);
			break;
		case "・フード_5:有効":
		case "・フード_5:選択":
			startFoodDialog(5);
			break;
		}

	}
	/// <summary>
	/// Adds a collider to the body of mold moldNum so it can be clicked; moldClickOff removes it
	/// again.
	/// </summary>
	public void moldClickOn(int moldNum) {
		setColliderTargetWithIndex(mouseTargetMold, moldNum);
	}
	public void moldClickOff(int moldNum) {
		removeColliderTargetWithIndex(mouseTargetMold, moldNum);
	}
	//カビがクリックされたときのマウスイベント
	private void onMoldClick( int moldNum ) {
		// Each click lowers the stored value by 0.2. From 0.5 the result is 0.3, which is still
		// positive, so only sound 6 plays. From 0.2 the result is 0.0, which plays sound 7 and
		// calls moldKillerAtIndex.
		float period = (float)gameData.moldItems[moldNum];

		//回収取得数とととのう数をチェックする　0.2f以下になっていたらととのったになる
		period -= 0.2f;
		if ( 0f < period ) {
			SoundUtil.soundPlayOnShotNamekoSE(6);
		}else{
			SoundUtil.soundPlayOnShotNamekoSE(7);
			gameData.moldKillerAtIndex( moldNum );	// カビ殲滅
		}

		// ゲームデータ更新
		gameData.setMoldItemIndex(moldNum, period);

		// Chooses the spore node of the clicked mold; its index matches moldMotionModel.
		switch ( moldNum ) {
		case 0:
			bindName = "・カビ_1:胞子";
			break;
		case 1:
			bindName = "・カビ_2:胞子";
			break;
		case 2:
			bindName = "・カビ_3:胞子";
			break;
		}
		MotionModel motionModel = moldMotionModel[moldNum];
		MotionValue value = motionModel.m_ValueArray[0];
		NodeObject nObject = sceneWork.seatchNodeObject(nodeObjectArray, bindName);
		
		//モーションモデルのバインドを見てキー更新
		Color color = new Color(nObject.self.GetComponent<Renderer>().material.color.r, nObject.self.GetComponent<Renderer>().material.color.g, nObject.self.GetComponent<Renderer>().material.color.b, 0.0f);
		nObject.self.GetComponent<Renderer>().material.color = color;
		nObject.visible = true;
		nObject.self.GetComponent<Renderer>().enabled = true;

		value.framePosition = 0.0f;
		value.timeBuf = 0.0f;
		
	}
	/// <summary>
	/// nodeObject was just set by setColliderTargetWithIndex, so the fixed center and size are
	/// applied to the collider added on this target.
	/// </summary>
	public void namekoClickOn( int index ) {
		setColliderTargetWithIndex(mouseTargetNameko, index);
		namekoClick[index] = true;

		BoxCollider col = nodeObject.self.GetComponent<BoxCollider>();
		col.center = new Vector3( -2.0f, 44.0f, -50.0f );
		col.size = new Vector3( 64.0f, 88.0f, 0.0f );
	}
	public void namekoClickOff(int index) {
		removeColliderTargetWithIndex(mouseTargetNameko, index);
		namekoClick[index] = false;
	}
	public void namekoClickOnAll() {
		for( int i=0; i<27; i++) {
			if( true == namekoClick[i]  ){
				setColliderTargetWithIndex(mouseTargetNameko, i);
			}
		}
	}
	/// <summary>
	/// Removes colliders without clearing namekoClick, so a later namekoClickOnAll restores the
	/// same targets.
	/// </summary>
	public void namekoClickOffAll() {
		for( int i=0; i<27; i++) {
			if( true == namekoClick[i] ){
				removeColliderTargetWithIndex(mouseTargetNameko, i);
			}
		}
	}
	
	/// <summary>
	/// Restores clickability the way Start sets it up, plus every なめこ target still flagged in
	/// namekoClick.
	/// </summary>
	public void allClickOn () {
		setColliderTarget(mouseTargetMode, false );
		setColliderTarget(mouseTargetFeed, true );
		setColliderTarget(mouseTargetMold, false );
		namekoClickOnAll();
	}
	
	public void allClickOff () {
		removeColliderTarget(mouseTargetMode);
		removeColliderTarget(mouseTargetFeed);
		removeColliderTarget(mouseTargetMold);
		namekoClickOffAll();
	}

	/// <summary>
	/// Linear search of mouseTargetNameko; returns -1 when no entry matches.
	/// </summary>
	private int getNamekoIndexByTargetName (string targetName) {
		for( int i=0; i<27; i++) {
			if( targetName.Equals(mouseTargetNameko[i]) ){
				return i;
			}
		}
		return (-1);
	}

	/// <summary>
	/// Looks only in the model's first joint and returns key keyIndex of the first curve with this
	/// curveId, or null when no curve has it.
	/// </summary>
	private MotionKey findMotionKey( MotionModel motionModel, int curveId, int keyIndex ){
		MotionJoint joint = motionModel.m_JointArray[0];
		foreach( MotionCurve curve in joint.curves){
			if( curve.curveId == curveId ){
				System.Collections.Generic.List<MotionKey> keys = curve.keys;
				return keys[keyIndex];
			}
		}
		return null;
	}

	//なめこをクリックしたときのイベント
	public void onNamekoClick(string targetName) {
		//リソースマネージャーからノード伸縮モーションを取ってきて収穫モーションに置き換える
		NodeObject nodeObjectN = sceneWork.seatchNodeObject(nodeObjectArray, targetName);
		int index = getNamekoIndexByTargetName( targetName );
		GameDataNameko item = (GameDataNameko)namekoItems[index];
		// Items already at mode 2 or above ignore clicks, so each item is harvested once.
		if( item.mode > 1 ){
			return;
		}
		namekoClickOff( index );
		SoundUtil.soundPlayOnShotNamekoSE( 4 );
		item.soundFlg = true;
		item.removeIdolMotion();
		System.Collections.ArrayList motionItems = item.namekoMotionItems;
		MotionModel namekoModel = sceneWork.searchMotionItems( motionItems, "収穫" );
		nodeObjectN.size = item.size;
		nodeObjectN.rectangle = item.rectAngle;
		float harvestPx = nodeObjectN.self.transform.position.x;
		float harvestPy = nodeObjectN.self.transform.position.y;
		// Randomises the arm's x target: a value of 40 gives (-108 + 0) * 2 = -216, and 0 gives
		// (-108 - 40) * 2 = -296.
		int porent = MathUtil.generateRandumInt(80);
		float harvestArmPx = ((-108 + (porent - 40))*2);
		MotionKey key;
		//腕の移動量キー更新
		key = findMotionKey(namekoModel, 4, 0);
		key.paramValue = harvestPx;
		key = findMotionKey(namekoModel, 4, 1);
		key.paramValue = harvestArmPx;
		key = findMotionKey(namekoModel, 4, 2);
		key.paramValue = harvestArmPx;
		//腕の移動量キー更新
		key = findMotionKey(namekoModel, 5, 0);
		key.paramValue = harvestPy;
		key = findMotionKey(namekoModel, 5, 1);
		key.paramValue = harvestPy + 96;
		key = findMotionKey(namekoModel, 5, 2);
		key.paramValue = harvestPy + 80;
		key = findMotionKey(namekoModel, 5, 3);
		// A random value of 0 gives (76 + 0 - 16) * 2 = 120.
		key.paramValue = (76 + MathUtil.generateRandumInt(8) - 16 )*2;
		key = findMotionKey(namekoModel, 5, 4);
		key.paramValue = (76 + MathUtil.generateRandumInt(8) - 16 )*2;
		key = findMotionKey(namekoModel, 5, 5);
		key.paramValue = -96;
		item.namekoHarvest();
		//ぐれーど判定
		gameData.grade_check( item.type );
		// The effect list uses the same index as the なめこ tables, so the clicked item's effect is
		// hidden.
		System.Collections.ArrayList list = GetComponent<Scene_mode00>().GetSpecialEffectList();
		if( null != list ){
			(list[index] as GameObject).SetActive( false );
		}

		//収穫フラグを立てておく
		gameData.timingSave();
		// Mode 2 marks the item as harvested; the fade-out loop in Update pays for it later, and
		// the check above blocks a second click.
		item.mode = 2;

	}

	/// <summary>
	/// Returns all five food buttons to their unselected look.
	/// </summary>
	public void resetFeedButton() {
		GameObject.Find("・フード_1:有効").GetComponent<Renderer>().enabled = true;
		GameObject.Find("・フード_1:選択").GetComponent<Renderer>().enabled = false;
		GameObject.Find("・フード_2:有効").GetComponent<Renderer>().enabled = true;
		GameObject.Find("・フード_2:選択").GetComponent<Renderer>().enabled = false;
		GameObject.Find("・フード_3:有効").GetComponent<Renderer>().enabled = true;
		GameObject.Find("・フード_3:選択").GetComponent<Renderer>().enabled = false;
		GameObject.Find("・フード_4:有効").GetComponent<Renderer>().enabled = true;
		GameObject.Find("・フード_4:選択").GetComponent<Renderer>().enabled = false;
		GameObject.Find("・フード_5:有効").GetComponent<Renderer>().enabled = true;
		GameObject.Find("・フード_5:選択").GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// Update begins the tutorial at step 0 on the next frame that input is handled.
	/// </summary>
	public void startTutorial () {
		inputMode = INPUT_MODE_TUTORIAL;
		tutorialMode = 0;
	}

	/// <summary>
	/// Shows the new-dictionary notice through the shared dialog steps.
	/// </summary>
	public void startNewDictDialog() {
		inputMode = INPUT_MODE_DIALOG;
		newDictDialog = true;
		DialogMode = 0;
	}

	public void startMoldDialog() {
		// During the tutorial only the flag is set; tutorial step 4 switches to the dialog when
		// the tutorial ends.
		if ( inputMode == INPUT_MODE_TUTORIAL ) {
			moldDialog = true;
		}else{
			inputMode = INPUT_MODE_DIALOG;
			moldDialog = true;
			DialogMode = 0;
		}
	}

	/// <summary>
	/// Called for both forms of a food object; Update's food branch then runs from step 0.
	/// </summary>
	public void startFoodDialog(int item) {
		inputMode = INPUT_MODE_FOOD;
		DialogMode = 0;
		foodType = item;
	}

	//引数の数字を取ってきて章を変更する
	public void modeChange(int num) {
		// Scene changes are ignored while a dialog or the tutorial is active, or when the screen
		// is not in a portrait orientation.
		if(		GetComponent<Scene_mode_base>().Dialog_active() == true
				|| GetComponent<seqToTutorial>().tutorial_active() == true ){
			return;
		}
		bool portrait = Screen.orientation == ScreenOrientation.Portrait || ScreenOrientation.PortraitUpsideDown == Screen.orientation;
		if( !portrait ){
			return;
		}
		SoundUtil.soundPlayOnShotNamekoSE(2);
		// Shrinks the ray range so almost nothing can be hit during the fade-out.
		rayRange = 10;
	
		m_change = new MouseClick_MenuChange();
		
		m_change.currentModeSelected	= currentModeSelected;
		m_change.currentModeStands		= currentModeStands;
		m_change.nodeObjectArray		= nodeObjectArray;
		switch ( num ) {
		case SCENE_MODE00_NUM:
			m_change.onSaibaiSpriteChange();
			nextSceneName = "Scene_mode00";
			break;
		case SCENE_MODE01_NUM:
			m_change.onOmiseSpriteChange();
			nextSceneName = "Scene_mode01";
			break;
		case SCENE_MODE02_NUM:
			m_change.onZukanSpriteChange();
			nextSceneName = "Scene_mode02";
			break;
		case SCENE_MODE03_NUM:
			m_change.onKaisetuSpriteChange();
			nextSceneName = "Scene_mode03";
			break;
		}
		// After the fade starts, every collider this class manages is removed so no further clicks
		// land during the exit.
		GetComponent<Scene_mode_base>().seqFadeOut( true );
		allClickOff();
	}
	
	private void setColliderTarget(string[] targetArray, bool i_bForceSet ) {
		//当たり判定を付加するときはきめうちでくくる
		foreach ( string target in targetArray) {
			GameObject targetObject = GameObject.Find(target);
			// Forced sets get a collider on every object; otherwise only objects with a visible
			// renderer are made clickable.
			if ((i_bForceSet == true) || (true == targetObject.GetComponent<Renderer>().enabled)) { 
				targetObject.AddComponent<BoxCollider>();
			}
		}
	}
	private void setColliderTargetWithIndex(string[] targetArray, int index) {
		string target = targetArray[index];	
		// Stores the found node in the shared nodeObject field, which namekoClickOn reads right
		// after.
		nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, target);
		nodeObject.self.AddComponent<BoxCollider>();
	}
	
	private void removeColliderTarget(string[] targetArray) {
		foreach ( string target in targetArray) {
			GameObject targetObject = GameObject.Find(target);
			// Destroys the collider on each named object, making the whole group unclickable.
			Destroy ( targetObject.GetComponent<BoxCollider>() );
		}
	}
	private void removeColliderTargetWithIndex(string[] targetArray, int index) {
		string target = targetArray[index];
		nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, target);
		BoxCollider boxCol = nodeObject.self.GetComponent<BoxCollider>();
		// The target may already lack a collider, for example after a harvest, so the destroy is
		// skipped then.
		if ( null != boxCol ) {
			Destroy ( boxCol );
		}
	
	}
	
	//フードの値段情報
	private int[]			foodMoney		= {0, 120, 50, 0, 30, 80};
}
