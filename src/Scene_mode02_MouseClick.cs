/*
 * Handles touch and key input on the mode-02 screen, where Update runs once per frame. Each frame
 * it waits out a short start delay. It then routes Escape and mouse raycasts to one of three
 * paths: normal clicks, a step-by-step tutorial, or the completion screen, chosen by the
 * tutorialClick and compClick flags. Handlers set flags and page state on the sibling
 * Scene_mode02, play sounds, or start a fade-out through Scene_mode_base. Once that fade runs and
 * nextFlg is set, Update saves and loads nextSceneName. Clicks are enabled per object by adding or
 * removing BoxColliders, and for the whole screen by switching rayRange between 1000 and 10.
 */
using UnityEngine;
using System;
using System.Collections;

// モード選択時の画面制御
public class Scene_mode02_MouseClick : MonoBehaviour
{
/******************************************************/
/*
 * ★☆★☆★☆★ 定数定義 ★☆★☆★☆★☆★☆★☆
*/
	// ★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆
	// クリックされた際に簡単な画像の変更を行う
	// 遷移先の画面を指定
	public int nextSceneNum {
		// Only this class can read the value; init sets it to SCENE_MODE00_NUM.
		private get;
		set;
	}

	/// <summary>
	/// These are the codes passed to modeChange; each one picks a sprite change and a target scene
	/// name there.
	/// </summary>
	private const int SCENE_MODE00_NUM = 0;
	private const int SCENE_MODE01_NUM = 1;
	private const int SCENE_MODE02_NUM = 2;
	private const int SCENE_MODE03_NUM = 3;

	// ★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆★☆

/******************************************************/
/*
 * ★☆★☆★☆★ インスタンス変数 ★☆★☆★☆★☆★☆★☆
*/
	private NodeObject nodeObject = null;
	/// <summary>
	/// Shared with Scene_mode02: Start takes this reference from the component on Main Camera, and
	/// modeChange hands it to MouseClick_MenuChange.
	/// </summary>
	private ArrayList nodeObjectArray = null;				// 管理している配列
	private MouseClick_MenuChange m_change = null;

	/// <summary>
	/// Reused by both raycast paths in Update; Physics.Raycast fills it and it is passed on to
	/// targetMatch or compMatch.
	/// </summary>
	private RaycastHit hit;
	/// <summary>
	/// Copied into each new MouseClick_MenuChange in modeChange; init sets both and nothing in this
	/// class changes them later.
	/// </summary>
	private string currentModeSelected;			//初期状態は図鑑選択
	private string currentModeStands;			//初期状態は非選択

	/// <summary>
	/// While false, Update does nothing after the fade and start-delay checks; init clears it and
	/// nothing in this class sets it.
	/// </summary>
	public bool mouseClickOn {
		get;
		set;
	}
	/// <summary>
	/// Read only while a fade-out runs: when true, the save is written and nextSceneName is loaded.
	/// </summary>
	public bool nextFlg {
		get;
		set;
	}
	// 終了させる
	public bool endOn {
		get;
		set;
	}
	//閉じるボタンフラグ
	public bool backButtonFlg {
		get;
		set;
	}
	//バックキーで図鑑情報を閉じるかどうか
	public bool backButtonWaitFlg {
		get;
		set;
	}
	/// <summary>
	/// Maximum raycast distance for normal and tutorial clicks: 1000 lets clicks through, while 10
	/// (rayOff, modeChange, Escape) and 70 (tutorial step 0) are set where clicks are meant to
	/// stop.
	/// </summary>
	private int rayRange;								//1000に漂線で当たったらしか反応しなかったようにする
	private GameData gameData = null;							//セーブデータ情報
	private DataSave dataSave = null;							//データセーブ用プログラム
	// チュートリアル用
	public bool compClick {
		get;
		set;
	}
	// 起動時待ち時間
	private float timeWait;	
	// 左右矢印がクリックされたか
	public bool arrowBusyFlag {
		get;
		set;
	}

	// アプリ一時停止状態判定
	private void OnApplicationPause( bool pause )
	{
		// On resume timeWait drops to 0, so Update ignores input for the next 0.5 seconds and the
		// tap that resumed the app is not taken as a click.
		if( pause )
		{
		}
		else
		{
			timeWait = 0f;
		}
	}

	string nextSceneName = null;								//遷移先のシーン名
	/// <summary>
	/// Each string is both the GameObject name found by GameObject.Find and the name compared with
	/// the hit collider; selectMouseEvent switches on the same text, so all three must match
	/// exactly.
	/// </summary>
	private string[] mouseTargetMode = {
		"・栽培:有効", 
		"・お店:有効",  
		"・図鑑:有効",  
		"・解説:有効"
	};
	private string[] mouseTargetArrows = {
		"・←:有効",
		"・→:有効", 
	};
	/// <summary>
	/// Empty, so setColliderTarget adds nothing for it and targetMatch never matches anything in
	/// this group.
	/// </summary>
	private string[] mouseTargetCMTag = {
	};
	private string[] mouseTargetBackButton = {
		"・戻る:有効"
	};
	/// <summary>
	/// Order matters: selectMouseEvent maps these names, in this order, to thumbnail slots 0 to 5.
	/// </summary>
	private string[] mouseTargetThumbnail = {
		"※なめこ_1",
		"※なめこ_2",
		"※なめこ_3",
		"※なめこ_4",
		"※なめこ_5",
		"※なめこ_6",
	};

	/// <summary>
	/// Only tutorial event 0 gives this object a collider.
	/// </summary>
	private string[] mouseTargetBack = {
		"・戻る／解説／有効"
	};	
	/// <summary>
	/// Searched only by compMatch while compClick is true, before mouseTargetComp2.
	/// </summary>
	private string[] mouseTargetComp = {
		"・コンプリート",
		"・フルコンプ"
	};
	private string[] mouseTargetComp2 = {
		"・図鑑クリアバナー:有効",
		"・フルコンブ戻る選択"
	};
	private bool tutorialClick = false;//チュートリアルのときはtrue
	/// <summary>
	/// Tutorial step read by Update; startTutorial resets it to 0.
	/// </summary>
	private int tutorialMode = 0;		// チュートリアルのモード
	// Use this for initialization
	void Start ()
	{
		DebugUtil.debugLog("[mode02_Click] Start Begin" , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
		// init must run first because it sets nodeObjectArray to null, and the line after next
		// then fills it.
		init ();
		gameData = GameData.getInstance ();

		// Needs a GameObject named Main Camera carrying Scene_mode02; the list is shared with it,
		// not built here.
		nodeObjectArray = GameObject.Find("Main Camera").GetComponent<Scene_mode02>().nodeObjectArray;
		//コライダをつける
		setColliderTarget(mouseTargetMode);
		// Mode buttons, arrows and CM tags get colliders only if their renderer is enabled, while
		// thumbnails always get one.
		setColliderTarget(mouseTargetArrows);
		setColliderTarget(mouseTargetCMTag);
		setColliderThumbnail();

		DebugUtil.debugLog("[mode02_Click] Start End" , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}

	// クラス生成時初期化処理
	private void init(){
		this.nodeObject = null;
		this.nodeObjectArray = null;
		this.m_change = null;
		this.currentModeSelected = "・図鑑:選択";		//初期状態は図鑑選択
		this.currentModeStands = "・図鑑:有効";				// 初期状態は非選択
		this.nextSceneNum = SCENE_MODE00_NUM;
		this.mouseClickOn = false;
		this.nextFlg = false;
		this.endOn = false;
		this.compClick = false;
		this.tutorialClick = false;
		this.backButtonFlg = false;	
		this.arrowBusyFlag = false;						
		this.backButtonWaitFlg = false;
		// Update uses this to read and then save the game data before loading a new scene.
		this.dataSave = new DataSave ();
		this.rayRange = 1000;//1000に漂線で当たったらしか反応しなかったようにする
		//サムネイルクリック音
		this.Thumbnail_Click_Sound = true;

		//起動時間
		this.timeWait = 1.0f;  		
	}

	// フレーム更新処理
	void Update ()
	{		
		DebugUtil.debugLog("[mode02_Click] Update" , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_CLICK);

		// All input is ignored during the fade, and returning here keeps a click from starting a
		// second transition. The scene load happens only once nextFlg is also set.
		if( this.GetComponent<Scene_mode_base>().IsExecFadeOut() ) {
			if ( this.nextFlg ) {
				dataSave.readGameData ();//セーブデータ読み込み
				dataSave.save ();//データセーブ
				Resources.UnloadUnusedAssets();//使ってないメモリを開放する
				DebugUtil.debugLog("[mode02_Click] UnloadUnusedAssets" , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
				Application.LoadLevel (nextSceneName);
			}
			return;
		}
		//起動時いきなりイベントが発動するのを防ぐ
		if (timeWait < 0.5f) {
			// Example: init sets 1.0, so this wait is skipped at once; after a resume it is 0, so
			// frames adding up to about 0.5 s pass before input counts.
			timeWait += Time.deltaTime;
			return;
		}
		// マウスのクリックイベントが終了していたら終了
		if (this.mouseClickOn == false) {
			return;
		}

		//マウスがクリックされモード一覧以外を通常クリックした場合
		if ( this.tutorialClick == false && this.compClick == false) {			
			// Escape is checked before the mouse. With the detail view open it closes the view;
			// otherwise it targets Scene_mode00, shortens rayRange and fades out, returning so
			// that a click in the same frame is not processed. Both paths require
			// Scene_mode_base.startFlg to be false.
			if ( this.backButtonFlg == false 
			    && Input.GetKey(KeyCode.Escape) )
			{
				// バックキーイベント終了
				if( this.backButtonWaitFlg && !this.GetComponent<Scene_mode_base>().startFlg )
				{
					this.backButtonFlg = true;
					// 図鑑情報を閉じる
					this.onBackButtonClick ();
				}
				else if( !this.GetComponent<Scene_mode_base>().startFlg )
				{
					this.backButtonFlg = true;
					//遷移先シーン保存
					nextSceneName = "Scene_mode00";	// モード00へ	
					// クリックを無効化
					rayRange = 10;//10に漂線が長すぎると反応しなかったので長さを変更
					// シーン遷移(フェードアウトあり)
					this.GetComponent<Scene_mode_base>().seqFadeOut(true);

					return;// NOTE: ここで処理を抜ける
				}
			}
			// マウスクリック処理
			if (Input.GetMouseButtonDown(0)) {
				//マウスがクリックされていたら
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				// Hits beyond rayRange are ignored, which is how this class turns normal clicks
				// off and on without touching colliders.
				if (Physics.Raycast (ray , out hit , rayRange)) {
					//クリックされたものを特定する
					targetMatch(hit);
				}		
			}
		} else if ( this.tutorialClick == true && this.compClick == false ) {
			// Runs one step per frame. Step 0 asks a question; step 1 waits for the answer; step 2
			// waits for the tutorial to end; step 3 shows a message; step 4 waits for the dialog
			// to close and then finishes. After that tutorialClick is false, so this branch is no
			// longer entered.
			switch( tutorialMode ) {
			case 0:
				// The question is shown once with no buttons (-1) and rayRange is narrowed to 70;
				// the step then moves on so the question is not shown again next frame.
				string text_buffer = TextUtil.getTargetString( "mode02.解説を読む？" );
				this.GetComponent<Scene_mode_base>().seqDialogProcess(
					2,											// 立ち絵画像
					0,											// 表示レイアウト
					-1,											// ボタンOKなし
					-1,											// ボタンNONなし
					text_buffer									// 会話文
				);
				this.rayRange = 70;
				tutorialMode++;
				break;	
			case 1:
				// Once the dialog has closed, a true Dialog_GetStatus starts tutorial 2 and hides
				// the banner. Otherwise the read-later message is shown and the sequence jumps
				// straight to step 4.
				if( this.GetComponent<Scene_mode_base>().Dialog_active() == false ) {
					if( this.GetComponent<Scene_mode_base>().Dialog_GetStatus() ) {
						GetComponent<seqToTutorial>().tutorial_push( 2 , 0f);
						// バナー広告非表示
						AbMobManager.getInstance().stopBannerView();	
						tutorialMode++;
					} else {						
						tutorialMode = 3;
						tutorialMode = 4;
						text_buffer = TextUtil.getTargetString( "mode02.後で読む" );
						this.GetComponent<Scene_mode_base>().seqDialogProcess(
							2,											// 立ち絵画像
							2,											// 表示レイアウト
							-1,											// ボタンOKなし
							-1,												// ボタンNONなし
							text_buffer
						);
					}
				}
				break;
			case 2: 
				// Waits for seqToTutorial to finish, then shows the banner again.
				if( !GetComponent<seqToTutorial>().tutorial_active()) {
					AbMobManager.getInstance().showBannerView();
					tutorialMode++;
				}
				break;
			case 3:
				text_buffer = TextUtil.getTargetString( "mode02.再度読む" );
				this.GetComponent<Scene_mode_base>().seqDialogProcess(
					2,											// 立ち絵画像
					2,											// 表示レイアウト
					-1,											// ボタンOKなし
					-1,												// ボタンNONなし
					text_buffer
				);
				tutorialMode++;
				break;	
			case 4:
				if( this.GetComponent<Scene_mode_base>().Dialog_active() == false ) {
					// Sets game flag index 3 to 1, redraws the page, restores rayRange to 1000 and
					// clears tutorialClick, so the next frame takes normal input.
					this.gameData.setGameFlagAtIndex( 3 , 1 );
					GetComponent<Scene_mode02> ().doUpdatePage();
					// クリックを有効化
					rayRange = 1000; //漂線のながさがたりないときは、長くすればいいです
					this.backButtonFlg = false;	
					this.tutorialClick = false;
					tutorialMode++;
				}
				break;
			}
		} else if( this.compClick == true ) {
			// マウスクリック処理
			if (Input.GetMouseButtonDown(0)) {
				//マウスがクリックされていたら
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				// Uses a fixed range of 1000, so changes to rayRange do not block
				// completion-screen clicks.
				if (Physics.Raycast (ray , out hit , 1000)) {
					//クリックされたものを特定する
					compMatch(hit);
				}		
			}
			
			// バックキーイベント
			if( this.GetComponent<Scene_mode_base>().Dialog_active() == false && Input.GetKey(KeyCode.Escape) && !backButtonFlg ) 
			{
				// バックキーイベント終了
				this.backButtonFlg = true;
				
				//保存してからシーンに移る
				dataSave.readGameData ();				
				dataSave.save ();		
				// バナー広告非表示
				AbMobManager.getInstance().stopBannerView();
				Resources.UnloadUnusedAssets();//使ってないメモリを開放する
				DebugUtil.debugLog("[mode02_Click] UnloadUnusedAssets" , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
				// Loads the title scene directly, without a fade; backButtonFlg is set first, so a
				// held key cannot repeat this.
				Application.LoadLevel ("Scene_title");
				return;
			}
		}
	}
	/**
	 * クリックされた当たり判定をしたものを特定し
	 * 遷移する動作
	 */
	private void targetMatch(RaycastHit hit){
		// Groups are tried in this order: modes, arrows, CM tags, back button, thumbnails. The
		// first name equal to the hit object's name is dispatched and later groups are skipped.
		Boolean clickEventFlg = false;

		if( !clickEventFlg ) {
			foreach (string mouseTargetObj in mouseTargetMode) {
				//モード選択の当たり判定と同じであれば遷移する
				if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
					selectMouseEvent (mouseTargetObj);
					clickEventFlg = true;
					break;
				}	
			}
		}
		if( !clickEventFlg ) {
			foreach ( string mouseTargetObj in mouseTargetArrows ) {
				//矢印の当たり判定と同じであれば処理
				if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
					selectMouseEvent (mouseTargetObj);
					clickEventFlg = true;
					break;
				}
			}
		}
		if( !clickEventFlg ) {
			foreach ( string mouseTargetObj in mouseTargetCMTag ) {
				//CMのタグをクリックした場合
				if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
					selectMouseEvent (mouseTargetObj);
					clickEventFlg = true;
					break;
				}
			}
		}
		if( !clickEventFlg ) {
			foreach ( string mouseTargetObj in this.mouseTargetBackButton ) {
				if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
					selectMouseEvent (mouseTargetObj);
					clickEventFlg = true;
					break;
				}
			}
		}
		if( !clickEventFlg ) {
			foreach ( string mouseTargetObj in this.mouseTargetThumbnail ) {
				if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
					selectMouseEvent (mouseTargetObj);
					clickEventFlg = true;
					break;
				}
			}
		}
	}

	private void selectMouseEvent(string targetName){
		// A name with no case here does nothing; '・図鑑:有効' is in mouseTargetMode but has no case,
		// so clicking it is matched and then ignored.
		switch ( targetName ) {
		case "・お店:有効":
			modeChange( SCENE_MODE01_NUM );
			break;
		case "・栽培:有効":
			modeChange( SCENE_MODE00_NUM );
			break;
		case "・解説:有効":
			modeChange( SCENE_MODE03_NUM );
			break;
		case "・←:有効":
			this.onLeftArrowClick ();
			break;
		case "・→:有効":
			this.onRightArrowClick ();
			break;
		case "・戻る:有効":
			this.onBackButtonClick ();
			break;
		// The thumbnail names ending _1 to _6 map to zero-based slots 0 to 5.
		case "※なめこ_1":
			this.onThumbnailClick ( 0 );
			break;
		case "※なめこ_2":
			this.onThumbnailClick ( 1 );
			break;
		case "※なめこ_3":
			this.onThumbnailClick ( 2 );
			break;
		case "※なめこ_4":
			this.onThumbnailClick ( 3 );
			break;
		case "※なめこ_5":
			this.onThumbnailClick ( 4 );
			break;
		case "※なめこ_6":
			this.onThumbnailClick ( 5 );
			break;
		case "・広告付箋:有効":
			this.onCMTagClick ();
			break;
		}			
	}

	//左クリック
	private void onLeftArrowClick(){
		// Accepted only when no arrow action is pending; Scene_mode02 reads leftArrowFlg to move
		// the page.
		if (this.arrowBusyFlag == false){
			//矢印クリック禁止できるようにする
			this.arrowBusyFlag = true;
			SoundUtil.soundPlayOnShotNamekoSE (2);
			GetComponent<Scene_mode02> ().leftArrowFlg = true;
		}
	}
	//右クリック
	private void onRightArrowClick(){
		if (this.arrowBusyFlag == false){
			//矢印クリック禁止できるようにする
			this.arrowBusyFlag = true;
			SoundUtil.soundPlayOnShotNamekoSE (2);
			GetComponent<Scene_mode02> ().rightArrowFlg = true;
		}
	}
	// クリックイベント(CM)
	private void onCMTagClick(){
		// cmTagFlg is both the guard and the result, so clicking again while the tag is shown
		// plays no sound.
		if ( GetComponent<Scene_mode02> ().cmTagFlg == false ) {
			SoundUtil.soundPlayOnShotNamekoSE (2);
			GetComponent<Scene_mode02> ().cmTagFlg = true;
		}
	}

	// クリックイベント(戻ルボタン)
	private void onBackButtonClick(){
		// Thumbnail_Click_Sound is set again so the next thumbnail click is accepted, then
		// Scene_mode02 closes the view.
		SoundUtil.soundPlayOnShotNamekoSE (1);
		this.Thumbnail_Click_Sound = true;
		GetComponent<Scene_mode02> ().onBackButtonClick ();
	}

	/// <summary>
	/// Cleared when a thumbnail opens the detail view and set again by the back button, so one
	/// thumbnail click counts for each opening.
	/// </summary>
	public bool Thumbnail_Click_Sound = true;			//サムネイルのSE連打ができないようにする
	// クリックイベント(サムネイル)
	private void onThumbnailClick( int number ){
		// popup状態の場合
		if ( GetComponent<Scene_mode02>().detailFlg ){ return; }
		if (arrowBusyFlag) {
			//矢印処理中はクリック禁止
			return;
		}
		//広告タグ表示している場合はタグ先クリック禁止
		if (GetComponent<Scene_mode02> ().cmTagFlg) {
			return;
		}
		// The slot must be active in pageActive, which therefore needs at least six entries.
		// Scene_mode02 receives the slot as selectedTagId, and detailFlg opens the detail view.
		if ( GetComponent<Scene_mode02>().pageActive[number] && this.Thumbnail_Click_Sound == true) {
			SoundUtil.soundPlayOnShotNamekoSE (2);
			Thumbnail_Click_Sound = false;
			GetComponent<Scene_mode02>().thumbnailClickFlag = false;
			GetComponent<Scene_mode02>().selectedTagId = number;
			GetComponent<Scene_mode02>().detailFlg = true;
		}
	}

	//クリックを無効化する
	public void rayOff(){
		// A range of 10 is meant to stop hits on the screen's objects; rayOn restores 1000.
		rayRange = 10;
	}
	//クリック許可する
	public void rayOn(){
		rayRange = 1000;
	}
	// チュートリアルへ遷移する
	public void startTutorial() {
		// The next Update frame shows the opening question, provided mouseClickOn is true and
		// compClick is false.
		this.tutorialClick = true;
		this.tutorialMode = 0;
	}
	//チュートリアルで空間をクリックした時のイベント
	public void eventSelect( int eventNum ,bool returnFlg){
		// Callback for dialog and tutorial events; a false returnFlg ignores the event, and
		// unknown numbers do nothing. Each case it handles clears backButtonFlg so Escape works
		// again.
		if (!returnFlg) {
			return;
		}
		switch (eventNum) {
		case 0:
			// Keeps tutorialClick true, marks Scene_mode02 as in the tutorial, gives the back
			// object a collider and sets game flag index 3 to 1.
			this.tutorialClick = true;
			this.GetComponent<Scene_mode02>().tutorialInFlg = true;//オンにして
					
			//戻る、クリックを有効化
			setColliderTarget(mouseTargetBack);
			gameData.setGameFlagAtIndex( 3 , 1 );
			// バナー広告非表示
			AbMobManager.getInstance().stopBannerView();
			this.backButtonFlg = false;	
			break;
		case 1:
			setColliderTarget(mouseTargetComp);
			this.backButtonFlg = false;	
			break;			
		case 2:
			// The OK button raises event 11, and the NO button raises event 2, the same event that
			// showed this dialog.
			string text_buffer = TextUtil.getTargetString( "mode02.再見" );
			// ミニ会話描画
			GetComponent<Scene_mode_base>().seqDialogProcess(
				2,											// 立ち絵画像
				2,											// 表示レイアウト
				11,											// OKボタンクリック時のイベント
				2,											// NOボタンクリック時のイベント
				text_buffer
			);
			this.backButtonFlg = false;	
			break;
		case 10:
			GetComponent<Scene_mode02> ().doUpdatePage();
			// クリックを有効化
			this.rayRange = 1000;
			this.backButtonFlg = false;	
			break;
		case 11:
			// Unlike event 10, this also clears compClick, so Update goes back from completion
			// input to normal input.
			GetComponent<Scene_mode02> ().doUpdatePage();
			// クリックを有効化
			this.rayRange = 1000;
			this.compClick = false;
			this.backButtonFlg = false;	
			break;
		}
	}

	//完全コンプ用
	private void compMatch(RaycastHit hit){
		// At most one event fires for each click.
		foreach (string mouseTargetObj in mouseTargetComp) {
			//コンプリート選択の当たり判定と同じであれば処理する
			if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
				selectCompEvent (mouseTargetObj);
				return;
			}	
		}	
		foreach (string mouseTargetObj in mouseTargetComp2) {
			if ( hit.collider.gameObject.name.Equals(mouseTargetObj)) {
				selectCompEvent (mouseTargetObj);
				return;
			}	
		}	
		return;
	}

	private void selectCompEvent(string targetName){
		RaLogUtil.log("name ; " + targetName);
		// Each branch removes its own group's colliders before advancing Scene_mode02, so the same
		// choice cannot be clicked twice. The banner and the back choice both call
		// fullCompModeNext but pass 1 and 3 to compClickNum.
		if ("・コンプリート" == targetName){		
			this.removeColliderTarget(mouseTargetComp);
			SoundUtil.soundPlayOnShotNamekoSE( 2 );
			GetComponent<Scene_mode02> ().compModeNext();
		} else if ("・フルコンプ" == targetName){
			//フルコンプを選択させる
			this.removeColliderTarget(mouseTargetComp);
			SoundUtil.soundPlayOnShotNamekoSE( 2 );
			GetComponent<Scene_mode02> ().fullCompModeNext();
		} else if ("・図鑑クリアバナー:有効" == targetName){
			//クリアバナーをクリックした場合、フルコンプを選択させる
			this.removeColliderTarget(mouseTargetComp2);
			SoundUtil.soundPlayOnShotNamekoSE( 2 );
			GetComponent<Scene_mode02> ().fullCompModeNext();
			GetComponent<Scene_mode02> ().compClickNum(1);
		} 
		if ("・フルコンブ戻る選択" == targetName){
			this.removeColliderTarget(mouseTargetComp2);
			SoundUtil.soundPlayOnShotNamekoSE( 2 );
			GetComponent<Scene_mode02> ().fullCompModeNext();
			GetComponent<Scene_mode02> ().compClickNum(3);
		}
	}

	//コンプリート画面のクリックを有効化する
	public void compClickOn(){
		this.compClick = true;
	}
	//コンプリート画面のクリックを無効化する
	public void compClickOff(){
		this.compClick = false;
	}

	// シーンを遷移する
	private void modeChange(int num){		
		// Ignored while a dialog or tutorial is active, or when the screen is not in portrait.
		if ( this.GetComponent<Scene_mode_base>().Dialog_active() || this.GetComponent<seqToTutorial>().tutorial_active()) {
			return;
		}
		bool isPortrait = 
			( UnityEngine.ScreenOrientation.Portrait == UnityEngine.Screen.orientation ||
			  UnityEngine.ScreenOrientation.PortraitUpsideDown == UnityEngine.Screen.orientation );
		if( !isPortrait ) {
			return;
		}
		SoundUtil.soundPlayOnShotNamekoSE (2);
		// クリックを無効化
		rayRange = 10;//10に漂線が長すぎると反応しなかったので長さを変更
		// A new MouseClick_MenuChange is built each time, given the current sprite names and the
		// shared node list, and swaps the button sprites for the chosen mode.
		m_change = new MouseClick_MenuChange ();
		m_change.currentModeSelected = this.currentModeSelected;
		m_change.currentModeStands = this.currentModeStands;
		m_change.nodeObjectArray = nodeObjectArray;
		// 遷移先のシーン名
		switch (num) {
		case SCENE_MODE00_NUM:
			//モード選択(クリックされた際の画面処理)
			m_change.onSaibaiSpriteChange();
			nextSceneName = "Scene_mode00";
			break;
		case SCENE_MODE01_NUM:
			//モード選択(クリックされた際の画面処理)
			m_change.onOmiseSpriteChange();
			nextSceneName = "Scene_mode01";
			break;
		case SCENE_MODE02_NUM:
			//モード選択(クリックされた際の画面処理)
			m_change.onZukanSpriteChange();
			nextSceneName = "Scene_mode02";			
			break;
		case SCENE_MODE03_NUM:
			//モード選択(クリックされた際の画面処理)
			m_change.onKaisetuSpriteChange();
			nextSceneName = "Scene_mode03";
			break;
		}
		// シーン遷移(フェードアウトあり)
		this.GetComponent<Scene_mode_base>().seqFadeOut(true);
	}
		
	// クリックできるようにコライダをつける
	private void setColliderTarget( string[] targetArray ){
		// Each name must exist in the scene as an active object with a Renderer. A visible object
		// gets a new BoxCollider on every call, and a hidden one gets none.
		foreach (string mouseTargetObj in targetArray) {
			GameObject targetObj = GameObject.Find(mouseTargetObj);
			//表示されていなければなにもしない
			if ( targetObj.GetComponent<Renderer>().enabled == true ) {
				targetObj.AddComponent<BoxCollider>();
			}
		}	
	}
	// クリックできるようにコライダをつける
	private void setColliderTargetWithIndex( string[] targetArray , int index ){
		// Looks the name up in nodeObjectArray rather than the scene, adds a collider only if the
		// node is visible, and leaves the node in the nodeObject field.
		string mouseTargetObj = targetArray[index];
		this.nodeObject = ArrayUtil.getNodeObject( nodeObjectArray , mouseTargetObj );
		if ( this.nodeObject.visible ) {
			this.nodeObject.self.AddComponent<BoxCollider>();
		}
	}

	//クリックできないようにコライダを外す
	private void removeColliderTarget( string[] targetArray ){
		foreach (string mouseTargetObj in targetArray) {
			GameObject targetObj = GameObject.Find(mouseTargetObj);
			// Destroys the first BoxCollider found on each object; Unity removes it at the end of
			// the frame.
			Destroy (targetObj.GetComponent<BoxCollider>());
		}	
	}

	//クリックできないようにコライダを外す
	private void removeColliderTargetWithIndex( string[] targetArray , int index ){
		string mouseTargetObj = targetArray[index];
		this.nodeObject = ArrayUtil.getNodeObject( nodeObjectArray , mouseTargetObj );
		// Looks the name up in nodeObjectArray and removes the first BoxCollider on that node's
		// object.
		Destroy (this.nodeObject.self.GetComponent<BoxCollider>());
	}
	//3Dコライダ関連
	//モードに移る3Dコライダ
	public void setColliderMode(){
		setColliderTarget(mouseTargetMode);
	}
	//モードに移る3Dコライダ
	public void removeColliderMode(){
		removeColliderTarget(mouseTargetMode);
	}
	//左右矢印　
	public void setColliderArrows(){
		setColliderTarget(mouseTargetArrows);
	}
	//左右矢印　
	public void removeColliderArrows(){
		removeColliderTarget(mouseTargetArrows);
	}
	//戻るボタン
	public void setColliderBackButton(){
		setColliderTarget(mouseTargetBackButton);
	}
	//戻るボタン
	public void removeColliderBackButton(){
		removeColliderTarget(mouseTargetBackButton);
	}
	//サムネイル
	public void setColliderThumbnail(){
		foreach (string mouseTargetObj in this.mouseTargetThumbnail) {
			GameObject targetObj = GameObject.Find(mouseTargetObj);
			// Unlike setColliderTarget, this skips the renderer check and sizes each box to 128 by
			// 160 with zero depth, in the object's local units.
			BoxCollider box = targetObj.AddComponent<BoxCollider>();
			box.size = new Vector3(128f , 160f, 0f);//コライダのサイズ変更
		}
	}
	//サムネイル
	public void removeColliderThumbnail(){
		removeColliderTarget(mouseTargetThumbnail);
	}


	//コンプリート画面のコライダ
	// list情報にコライダをつける
	public void setColliderMouseTargetComp(){
		setColliderTarget(mouseTargetComp);
	}
	// コンプリートのコライダを外す
	public void removeColliderMouseTargetComp(){
		removeColliderTarget(mouseTargetComp);
	}

	public void setColliderMouseTargetComp2(){
		setColliderTarget(mouseTargetComp2);
		// Adds a collider to this object whatever its renderer state, in addition to any added
		// through mouseTargetComp2 above.
		GameObject.Find("・フルコンブ戻る選択").AddComponent<BoxCollider>();
	}
	// コンプリートのコライダを外す
	public void removeColliderMouseTargetComp2(){
		removeColliderTarget(mouseTargetComp2);
	}
}
