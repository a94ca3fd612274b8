/*
 * Drives mouse and Escape-key input for the shop screen. It casts a ray from the click, matches
 * the hit collider's object name against fixed target-name arrays, and sends each match to menu,
 * arrow, back, item or mode-change handlers. Item purchases run as a chain of dialogs whose event
 * numbers come back through eventSelect and update gameData. A small state machine in Update runs
 * the optional tutorial prompt. Scene changes start a fade-out, and the data save and level load
 * wait until Scene_mode_base reports the fade and nextFlg is set.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class Scene_mode01_MouseClick : MonoBehaviour
{
	// モード0番
	private const int SCENE_MODE00_NUM = 0;
	// モード１番
	private const int SCENE_MODE01_NUM = 1;
	// モード2番
	private const int SCENE_MODE02_NUM = 2;
	// モード3番
	private const int SCENE_MODE03_NUM = 3;
	
	// キャラクターオブジェクト
	private NodeObject nodeObject;
	
	// オブジェクトリスト
	private ArrayList nodeObjectArray;
	
	// motionItemsリスト
	private ArrayList motionItems;
	
	// メニューチェンジクラス
	MouseClick_MenuChange m_change;
	
	// ゲームデータ
	private GameData gameData;
	
	// マウスヒット用
	private RaycastHit hit;
	
	// 選択されているモード(水槽 or 図鑑)
	private string currentModeSelected;
	// 立っているモード(水槽 or 図鑑)
	private string currentModeStands;
	
	// モード名
	private string modeName;
	
	// アイテムトップ
	private int itemTop;
	// ページ数
	private int pageNum;
	// アイテムインデクス
	private int itemIndex;
	
	/// <summary>
	/// Holds the most recent dialog text built by onItemDisplayClick or eventSelect before it is
	/// passed to seqDialogProcess.
	/// </summary>
	private string display;
	
	// スクロールバー変数
	private float sy=0;                 // スクロールバー位置
	private float dy=0;                 // スクロールバー初期位置
	private float ty=0;                 // スクロールバー座標移動量
	private float minRange;             // スクロールバーの最小値
	private float maxRange;             // スクロールバーの最大値
	
	// セーブ機能
	private DataSave dataSave;
	
	// ターゲット文字列をマウス範囲にする(切り替え用定数)
	private string[] mouseTargetMode = {
										"・栽培:有効",
										"・お店:有効",
										"・図鑑:有効",
										"・解説:有効"
										};
	
	// メインメニュー用
	private string[] mouseTargetMainMenu = {
											"・原木:有効",
											"・加湿器:有効",
											"・保温器:有効",
											"・照明器:有効",	
											"・消耗品:有効"
											};
	
	// アイテム表示用
	private string[] mouseTargetItemDisplay = {
											"・商品_1:・商品枠",
											"・商品_2:・商品枠",
											"・商品_3:・商品枠",
											"・商品_4:・商品枠"
											};
	
	// サブメニュー用
	private string[] mouseTargetSubMenu = {
											"・←:有効",
											"・→:有効",
											"・戻る:有効"
											};
											
											
	// 戻るのみ(解説)
	private string[] mouseTargetBack = {
											"・戻る／解説／有効"
											};
	
	// レイレンジ
	public int rayRange
	{
		// Maximum Raycast distance for clicks. It is 1000 in normal use, 70 during the tutorial
		// prompt, and 10 while a sub-menu, dialog or transition is in progress, so only colliders
		// within that distance of the camera can be hit.
		private get;set;
	}
	// シーン遷移先
	public int nextSceneNum
	{
		// Set to 0 in init but never read here; the scene to load comes from nextSceneName
		// instead.
		private get;set;
	}
			
	// シーン遷移可能かどうかの判定
	public bool mouseClickOn
	{
		// While this is true and endOn is false, Update adds colliders to the mode and main-menu
		// icons once. Nothing in this class sets it to true.
		get;set;
	}
	
	// フェードアウト終了の判定
	public bool nextFlg
	{
		// Checked only while a fade-out is running. When true, Update saves and loads
		// nextSceneName.
		get;set;
	}
	
	// ターゲット文字列コンポーネントを張り付けたか判定
	public bool endOn
	{
		// Guards the one-time collider setup in Update, because setColliderTarget adds a new
		// BoxCollider on every call.
		get;set;
	}
	
	// スクロー域内かどうか
	public bool inputflag
	{
		get;set;
	}
	
	// 戻るボタンの判定
	public bool backButtonFlg
	{
		get;set;
	}
	
	// チュートリアル中
	public bool tutorialClick
	{
		get;set;
	}
	
	// タップ中の判定
	public bool arrowBusyFlag
	{
		// Set by the arrow handlers to ignore further arrow taps. Nothing in this class clears it.
		get;set;
	}
	
	//backButtonの重複制御
	public bool backButtonWaitFlg
	{
		// Chooses how Escape is handled: true routes it to onBackButtonClick, false fades out to
		// Scene_mode00.
		get;set;
	}
	
	// モード0初期化
	void init()
	{
		// ゲーム初期化
		gameData = null;
		
		// キャラクター初期化
		nodeObject = null;
		
		// キャラクター配列リスト初期化
		nodeObjectArray = null;
		
		// モードチェンジ初期化
		m_change = null;
		
		// motionItems
		motionItems = null;
		
		// 選択されているモード名(本棚)の初期化(初期は水槽モード選択中)
		currentModeSelected = "・お店:選択";
		// 立っている場所名(本棚)の初期化(初期は水槽モード立ち中)
		currentModeStands = "・お店:有効";
		
		// 変数の初期化
		// 遷移先の初期化
		nextSceneNum=0;
		// マウスクリック制御の初期化
		mouseClickOn = false;
		// 次モードへの移行の初期化
		nextFlg = false;
		// ターゲット文字列をマウス範囲にするフラグの初期化
		endOn = false;
		// 戻るボタンの初期化
		backButtonFlg = false;
		// 連続して戻るボタンが押されないように
		backButtonWaitFlg = false;
		// レイの射程の初期化
		rayRange=1000;
		// アイテムトップの初期化
		itemTop = 0;
		// ページ数の初期化
		pageNum =0;
		// アイテムインデクスの初期化
		itemIndex = 0;
		
		// Starts empty and is overwritten before each dialog is shown.
		display = String.Empty;
		// セーブファイルの初期化
		dataSave = new DataSave();
		// スクロール範囲内かどうか
		inputflag = false;
		
		// チュートリアルクリック
		tutorialClick = false;
		
		// 入力待ち時間の初期化
		timeWait = 1.0f;
		
	}
	
	// 初期化
	void Start()
	{
		// Runs init first so the fields are reset. The three lists are then shared by reference
		// from the Scene_mode01 component on the Main Camera, which must already have built them.
		DebugUtil.debugLog("[mode01_Click] Start Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
		
		// 変数の初期化
		init();
		
		// nodeObjectArrayの取得
		nodeObjectArray = GameObject.Find("Main Camera").GetComponent<Scene_mode01>().nodeObjectArray;
		// ゲームデータの取得
		gameData = GameObject.Find("Main Camera").GetComponent<Scene_mode01>().gameData;
		// お店でのモーションアイテムの初期化
		motionItems = GameObject.Find("Main Camera").GetComponent<Scene_mode01>().motionItems;
		
		// At this point timeWait is 1.0 from init, so input is accepted on the first frame.
		DebugUtil.debugLog("[mode01_Click] Start End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
	}
	
	/// <summary>
	/// Seconds since resume. Update ignores input until this reaches 0.5, and it is reset to 0
	/// after an application pause.
	/// </summary>
	private float timeWait;
	
	/// <summary>
	/// Resetting timeWait on resume makes Update skip input for about half a second afterwards.
	/// Nothing is done when pausing.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		// Only the resume branch changes state.
		if(pause)
		{
			// アプリが⼀時停⽌された時の処理
		}
		else
		{
			// アプリが再開された時の処理
			timeWait = 0.0f;
		}
	}
	
	/// <summary>
	/// Set by modeChange or the Escape handler before the fade-out begins, then read by
	/// Application.LoadLevel once the fade completes.
	/// </summary>
	private string nextSceneName = null;
	
	/// <summary>
	/// Step counter for the tutorial branch of Update. Steps 0 to 4 are handled; 5 matches no case,
	/// so nothing runs until startTutorial resets it to 0.
	/// </summary>
	private int tutorialMode = 0;
	
	// モード0の更新(シーン遷移を行う)
	void Update()
	{
		
		DebugUtil.debugLog("[mode01_Click] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_CLICK);
				
		// While a fade-out is running, all input handling is skipped.
		if(GetComponent<Scene_mode_base>().IsExecFadeOut())
		{
			// Data is read and saved before the level changes, so the state changed in this scene
			// is written out first.
			if( nextFlg )
			{
				// readGameData is called before save on the same DataSave instance that init
				// created.
				dataSave.readGameData();
				dataSave.save();
				
				
				// Frees assets no longer referenced before the next scene loads.
				Resources.UnloadUnusedAssets();
				DebugUtil.debugLog("[mode00_Click] UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
				Application.LoadLevel(nextSceneName);
			}
		}
		else
		{
			// Example: after a resume timeWait is 0; at 60 fps it gains about 0.0167 per frame, so
			// roughly 30 frames return early before clicks and Escape are read again.
			if( timeWait < 0.5f )
			{
				timeWait += Time.deltaTime;
				return;
			}
			
			// Normal input path. When tutorialClick is true, the tutorial state machine runs
			// instead and clicks are not raycast.
			if (!tutorialClick) {
				// Input.GetKey is true every frame the key is held, so backButtonFlg is set
				// immediately to stop a held Escape from firing again. Both branches also require
				// Scene_mode_base.startFlg to be false.
				if(backButtonFlg==false&&Input.GetKey(KeyCode.Escape))
				{
					// With backButtonWaitFlg set, Escape behaves like the on-screen back target,
					// which posts kTagId_Back to Scene_mode01.
					if (backButtonWaitFlg && !GetComponent<Scene_mode_base>().startFlg)
					{
						backButtonFlg=true;
						onBackButtonClick();
					}else if(!GetComponent<Scene_mode_base>().startFlg)
					{
						// Otherwise Escape leaves for Scene_mode00 and returns at once, so the
						// same frame's click is not processed.
						backButtonFlg=true;
						nextSceneName="Scene_mode00";
						rayRange=10;
						GetComponent<Scene_mode_base>().seqFadeOut(true);
						
						return;
					}
				}
				
				
				// mouseTargetMode and mouseTargetMainMenu get colliders only on the first frame
				// after mouseClickOn becomes true, and only for icons whose Renderer is enabled.
				if( mouseClickOn && (!endOn))
				{
					
					// 水槽、本棚のターゲットを有効にします
					setColliderTarget(mouseTargetMode);
					setColliderTarget(mouseTargetMainMenu);
					
					endOn = true;
				}
				
				// 左クリック
				if(Input.GetMouseButtonDown(0))
				{
					// Ray from the camera through the cursor. The hit distance is capped by
					// rayRange.
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
					// A miss leaves hit unchanged and nothing is dispatched.
					if(Physics.Raycast(ray, out hit,rayRange))
					{
						// ターゲットとヒットしたコライダーをマッチングさせます
						targetMatch(hit);
					}
				}
			}else if(tutorialClick)
			{
				// Tutorial prompt sequence. Each case either shows a dialog and advances, or waits
				// for a dialog or tutorial to close before advancing.
				switch(tutorialMode)
				{
				// Shows the read-tutorial question and narrows rayRange to 70 while it is open.
				case 0:
					string message = TextUtil.getTargetString("mode01.解説を読む？");
					GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            0,
                            -1,
                            -1,
                            message);
					rayRange=70;
					tutorialMode++;
					break;
				case 1:
					// Waits until the dialog closes. Dialog_GetStatus then gives the answer: true
					// opens the tutorial, false jumps to step 4 after showing a read-later
					// message.
					if(!GetComponent<Scene_mode_base>().Dialog_active())
					{
						if(GetComponent<Scene_mode_base>().Dialog_GetStatus())
						{
							// Passes the camera's current y position to the tutorial, and
							// stopBannerView runs while it is shown.
							GetComponent<seqToTutorial>().tutorial_push(1,GameObject.Find("Main Camera").transform.position.y);
							
							AbMobManager.getInstance().stopBannerView();
							tutorialMode++;
						}else
						{
							// Skips step 2 and step 3, so the read-again message is not shown.
							tutorialMode = 4;
							message = TextUtil.getTargetString("mode01.後で読む");
							GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            2,
                            -1,
                            -1,
                            message);
						}
					}
					
					break;
				case 2:
					// Polls each frame until the tutorial closes, then calls showBannerView.
					if(!GetComponent<seqToTutorial>().tutorial_active())
					{
						AbMobManager.getInstance().showBannerView();
						tutorialMode++;
					}
					break;
				case 3:
					// Shows the read-again message after the tutorial finishes, and step 4 then
					// waits for it to close.
					message = TextUtil.getTargetString("mode01.再度読む");
					GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            2,
                            -1,
                            -1,
                            message);
					tutorialMode++;
					break;
				case 4:
					// Finishing the prompt sets P_TUTORIAL2 to 1, restores the normal ray range,
					// and returns control to the normal input path.
					if(!GetComponent<Scene_mode_base>().Dialog_active())
                    {
                        gameData.setGameFlagAtIndex((int)Def.FLAG.P_TUTORIAL2, 1);
						rayRange=1000;
						backButtonFlg = false;
						tutorialClick = false;
						tutorialMode++;
					}
					break;
				}
			}
		}
	}
	
	// ターゲットをセット(メインメニュー)
	public void setColliderMainMenu()
	{
		// Public wrappers let other components re-enable or remove menu colliders. Calling a set
		// wrapper twice without removing first adds duplicate colliders.
		setColliderTarget(mouseTargetMainMenu);
	}
	
	// 水槽、本棚のターゲットを消去します(メインメニュー)
	public void removeColliderMainMenu()
	{
		removeColliderTarget(mouseTargetMainMenu);
	}
	
	// ターゲットをセット(サブメニュー)
	public void setColliderSubMenu()
	{
		// The item frames get an explicit 170 by 200 box with zero depth instead of the default
		// collider size.
		Vector3 size = new Vector3(170.0f,200.0f,0.0f);
		setColliderTarget2(mouseTargetItemDisplay,size);
		setColliderTarget(mouseTargetSubMenu);
	}
	
	// 水槽、本棚のターゲットを消去します(サブメニュー)
	public void removeColliderSubMenu()
	{
		removeColliderTarget(mouseTargetItemDisplay);
		removeColliderTarget(mouseTargetSubMenu);
	}
	
	// ターゲットとヒットしたコライダーをマッチングさせます
	void targetMatch(RaycastHit hit)
	{
		// The hit name is compared with every array in turn. The names across the four arrays are
		// all distinct, so at most one handler runs per click.
		foreach(string targetName in mouseTargetMode)
		{
			if(hit.collider.gameObject.name.Equals(targetName))
			{
				selectMouseEvent(targetName);
			}
		}	
		
		foreach(string targetName in mouseTargetMainMenu)
		{
			if(hit.collider.gameObject.name.Equals(targetName))
			{
				selectMouseEvent(targetName);
			}
		}
		
		foreach(string targetName in mouseTargetItemDisplay)
		{
			if(hit.collider.gameObject.name.Equals(targetName))
			{
				selectMouseEvent(targetName);
			}
		}
		
		
		foreach(string targetName in mouseTargetSubMenu)
		{
			if(hit.collider.gameObject.name.Equals(targetName))
			{
				selectMouseEvent(targetName);
			}
		}
	}
	
	// ターゲットに対応したイベントを選択します
	void selectMouseEvent(string targetName)
	{
		// Maps the matched target name to an action. Mode names go to modeChange with scene
		// numbers, the five main-menu names to category 0 to 4, and the item frames to slot 0 to
		// 3. "・お店:有効" has no case, so clicking it does nothing.
		switch(targetName)
		{
		case "・図鑑:有効":	// ずかん
			modeChange(SCENE_MODE02_NUM);
			break;	
		case "・栽培:有効":	// さいばい
			modeChange(SCENE_MODE00_NUM);
			break;
		case "・解説:有効":	// かいせつ
			modeChange(SCENE_MODE03_NUM);
			break;
		case "・原木:有効":	// げんぼく
			onMainMenuClick(0);
			break;	
		case "・加湿器:有効":	// かしつ
			onMainMenuClick(1);
			break;
		case "・保温器:有効":	// ほおんき
			onMainMenuClick(2);
			break;	
		case "・照明器:有効":	// しょうめいき
			onMainMenuClick(3);
			break;
		case "・消耗品:有効":	// しょうもうひん
			onMainMenuClick(4);
			break;
		case "・←:有効":	// ひだり
			onLeftArrowClick();
			break;
		
		case "・→:有効":	// みぎ
			onRightArrowClick();
			break;
			
		case "・戻る:有効":	
			// もどる
			 onBackButtonClick();
			break;		
		
		case "・商品_1:・商品枠":
			onItemDisplayClick(0);
			break;
		case "・商品_2:・商品枠":
			onItemDisplayClick(1);
			break;
		case "・商品_3:・商品枠":
			onItemDisplayClick(2);
			break;
		case "・商品_4:・商品枠":
			onItemDisplayClick(3);
			break;
		}
	}
	
	// メインメニュー(原木)
	void onMainMenuClick(int typeValue)
	{
		// Removing the main-menu colliders first stops a second category from being chosen while
		// the sub-menu is opening.
		SoundUtil.soundPlayOnShotNamekoSE(2);
		
		removeColliderTarget(mouseTargetMainMenu);
		
		GameObject DefaultIcon=null;
		GameObject PushIcon=null;
		
		SceneWorkUtil scwUtil = new SceneWorkUtil();
		
		// Looks up the motion named "トップメニュー登場" in the shared motionItems list and removes its
		// timer.
		MotionModel motionTmp = scwUtil.searchMotionItems(motionItems, "トップメニュー登場");
		scwUtil.removeMotionTimer(motionTmp);
		
		switch(typeValue)
		{
		case 0:
			// The second argument values 0, 4, 14, 24 and 34 are the same as the itemTop cases in
			// onItemDisplayClick, and each equals the previous one plus the previous third
			// argument (0+4=4, 4+10=14, 14+10=24, 24+10=34). Category 4 then covers 34 to 38.
			GetComponent<Scene_mode01>().setSubMenuParam(0,0,4,0);
			GetComponent<Scene_mode01>().changeBoardTextur(typeValue);
			
			DefaultIcon = GameObject.Find("・原木:有効");
			PushIcon = GameObject.Find("・原木:選択");
			PushIcon.GetComponent<Renderer>().enabled = true;
			DefaultIcon.GetComponent<Renderer>().enabled = false;
			
			break;	
		case 1:
			GetComponent<Scene_mode01>().setSubMenuParam(0,4,10,0);
			GetComponent<Scene_mode01>().changeBoardTextur(typeValue);
			
			DefaultIcon = GameObject.Find("・加湿器:有効");
			PushIcon = GameObject.Find("・加湿器:選択");
			PushIcon.GetComponent<Renderer>().enabled = true;
			DefaultIcon.GetComponent<Renderer>().enabled = false;
			
			break;
		case 2:
			GetComponent<Scene_mode01>().setSubMenuParam(0,14,10,0);
			GetComponent<Scene_mode01>().changeBoardTextur(typeValue);
			
			DefaultIcon = GameObject.Find("・保温器:有効");
			PushIcon = GameObject.Find("・保温器:選択");
			PushIcon.GetComponent<Renderer>().enabled = true;
			DefaultIcon.GetComponent<Renderer>().enabled = false;
			break;	
		case 3:
			GetComponent<Scene_mode01>().setSubMenuParam(0,24,10,0);
			GetComponent<Scene_mode01>().changeBoardTextur(typeValue);
			
			DefaultIcon = GameObject.Find("・照明器:有効");
			PushIcon = GameObject.Find("・照明器:選択");
			PushIcon.GetComponent<Renderer>().enabled = true;
			DefaultIcon.GetComponent<Renderer>().enabled = false;
			
			break;
		case 4:
			GetComponent<Scene_mode01>().setSubMenuParam(0,34,5,0);
			GetComponent<Scene_mode01>().changeBoardTextur(typeValue);
			
			DefaultIcon = GameObject.Find("・消耗品:有効");
			PushIcon = GameObject.Find("・消耗品:選択");
			PushIcon.GetComponent<Renderer>().enabled = true;
			DefaultIcon.GetComponent<Renderer>().enabled = false;
			break;
			
		default:
			break;
		}
		
		// Shortens the ray while the sub-menu is open, and resets the Scene_mode01 shop event mode
		// to 0.
		rayRange=10;
		
		// Any typeValue outside 0 to 4 still reaches these lines, but no icons change.
		GetComponent<Scene_mode01>().shopEventMode=0;
		scwUtil=null;
	}
	
	
	// lft ARROWBTN ONTAP
	void onLeftArrowClick()
	{
		// The first tap sets the busy flag and posts the arrow id to Scene_mode01. Later taps are
		// dropped while the flag is still set.
		if(!arrowBusyFlag)
		{
			arrowBusyFlag = true;
			// Scene_mode01 reads hitId. This class only writes it.
			GetComponent<Scene_mode01>().hitId=Scene_mode01.kTagId_LArrow;
		}
	}
	
	// right ARROWBTN ONTAP
	void onRightArrowClick()
	{
		if(!arrowBusyFlag)
		{
			arrowBusyFlag = true;
			GetComponent<Scene_mode01>().hitId=Scene_mode01.kTagId_RArrow;
		}
	}
	
	// 戻るボタンイベント
	void onBackButtonClick()
	{
		// Used both by the back target and by Escape when backButtonWaitFlg is set. It marks the
		// back action as taken and posts kTagId_Back.
		rayRange=10;
		
		backButtonFlg=true;
		GetComponent<Scene_mode01>().hitId=Scene_mode01.kTagId_Back;
		
	}
	
	// アイテム表示
	void onItemDisplayClick(int typeValue)
	{
		
		// The category start and page come from Scene_mode01, so they reflect what the sub-menu
		// currently shows.
		itemTop = GetComponent<Scene_mode01>().itemTop;
		pageNum = GetComponent<Scene_mode01>().pageNum;
		// Four slots per page. Example: itemTop 4, page 1, slot 2 gives 4 + 4 + 2 = 10, the
		// seventh humidifier entry.
		itemIndex = itemTop + (pageNum * 4) + typeValue;
		
		switch(itemTop)
		{
		case 0: //原木
			
			// Clicking the log that is already in use returns silently. Log pages have no
			// upper-index check, and only indices 0 to 3 have a description below.
			if(gameData.woodType == Scene_mode01.S_itemTable[itemIndex].itemIndex)
			{
				return;
			}
			
			SoundUtil.soundPlayOnShotNamekoSE(2);
			
			rayRange=10;
			// A flag of 0 means the item is not available yet. The dialog shows the required
			// keyNameko count in place of %d and uses event 5. Otherwise the description dialog
			// uses event 0, which leads into eventSelect case 0.
			if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0)
			{
				display = TextUtil.getTargetString("mode01.必要なめこ");
				display = display.Replace("%d",Scene_mode01.S_itemTable[itemIndex].keyNameko.ToString());

				GetComponent<Scene_mode_base>().seqDialogProcess(
                        2,
                        2,
                        5,
                        1,
                        display);
			}else
			{
				switch(itemIndex)
				{
				case 0:
					display = TextUtil.getTargetString("mode01.原木a");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        0,
                        1,
                        display);
					break;
				case 1:
					display = TextUtil.getTargetString("mode01.原木b");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        0,
                        1,
                        display);
					break;
				case 2:
					display = TextUtil.getTargetString("mode01.原木c");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        0,
                        1,
                        display);
					break;
				case 3:
					display = TextUtil.getTargetString("mode01.原木d");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        0,
                        1,
                        display);
					break;
					
				}
			}
			break;
		case 4: //加湿器
			// Returns if this is the humidifier in use or the index is past 13, the last
			// humidifier index (4 + 10 - 1).
			if(gameData.humiType == Scene_mode01.S_itemTable[itemIndex].itemIndex||itemIndex>13)
			{
				return;
			}
			
			SoundUtil.soundPlayOnShotNamekoSE(2);
			rayRange=10;
			if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0)
			{
				display = TextUtil.getTargetString("mode01.必要なめこ");
				display = display.Replace("%d",Scene_mode01.S_itemTable[itemIndex].keyNameko.ToString());
				
				GetComponent<Scene_mode_base>().seqDialogProcess(
                        2,
                        2,
                        5,
                        1,
                        display);
			}else
			{
				display = TextUtil.getTargetString("mode01.アイテム2");
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    0,
                    1,
                    display);
			}
			break;
		case 14://保温器
			if(gameData.heatType == Scene_mode01.S_itemTable[itemIndex].itemIndex||itemIndex>23)
			{
				return;
			}
			
			SoundUtil.soundPlayOnShotNamekoSE(2);
			rayRange=10;
			
			if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0)
			{
				display = TextUtil.getTargetString("mode01.必要なめこ");
				display = display.Replace("%d",Scene_mode01.S_itemTable[itemIndex].keyNameko.ToString());
				
				GetComponent<Scene_mode_base>().seqDialogProcess(
                        2,
                        2,
                        5,
                        1,
                        display);
			}else
			{
				display = TextUtil.getTargetString("mode01.アイテム3");
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    0,
                    1,
                    display);
			}
			break;
		case 24://照明器
			if(gameData.lightType == Scene_mode01.S_itemTable[itemIndex].itemIndex||itemIndex>33)
			{
				return;
			}
			
			SoundUtil.soundPlayOnShotNamekoSE(2);
			
			rayRange=10;

			if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0)
			{
				display = TextUtil.getTargetString("mode01.必要なめこ");
				display = display.Replace("%d",Scene_mode01.S_itemTable[itemIndex].keyNameko.ToString());
				
				GetComponent<Scene_mode_base>().seqDialogProcess(
                        2,
                        2,
                        5,
                        1,
                        display);
			}else
			{
				display = TextUtil.getTargetString("mode01.アイテム4");
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    0,
                    1,
                    display);
			}
			break;
		case 34:// 消耗品
			// Consumables occupy 34 to 38, so slots beyond 38 on the page are ignored. There is no
			// in-use check here because consumables are bought to be consumed.
			if(itemIndex>38)
			{
				return;
			}
			
			SoundUtil.soundPlayOnShotNamekoSE(2);
			rayRange=10;
			// Items 34 and 35 form one pair, and 36 and 37 another. A 0 flag shows the
			// already-in-use message; otherwise a confirmation with event 3 follows. Item 38 alone
			// uses a different message for the 0 flag.
			switch(itemIndex)
			{
			case 34:
			case 35:
				// Flag 0 here is the state eventSelect case 4 leaves after a pair member is
				// bought, so a second purchase is blocked while the first is in effect.
				if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0){
					// 不要
					display = TextUtil.getTargetString("mode01.重複使用");
                    GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            2,
                            5,
                            1,
                            display);
                }else{
					// 次実行する確認
					if(itemIndex==34)
					{
						display = TextUtil.getTargetString("mode01.消費1");
						GetComponent<Scene_mode_base>().seqDialogProcess(
							2,
                            2,
                            3,
                            1,
                            display);
					}else
					{
						display = TextUtil.getTargetString("mode01.消費2");
						GetComponent<Scene_mode_base>().seqDialogProcess(
							2,
                            2,
                            3,
                            1,
                            display);
					}
				}
				break;
			case 36:
			case 37:
				if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0){
					// 不要
					display = TextUtil.getTargetString("mode01.重複使用");
                    GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            2,
                            5,
                            1,
                            display);
                }else{
					// 次実行する確認
					if(itemIndex==36)
					{
						display = TextUtil.getTargetString("mode01.消費3");
						GetComponent<Scene_mode_base>().seqDialogProcess(
							2,
                            2,
                            3,
                            1,
                            display);
					}else
					{
						display = TextUtil.getTargetString("mode01.消費4");
						GetComponent<Scene_mode_base>().seqDialogProcess(
							2,
                            2,
                            3,
                            1,
                            display);
					}
				}
				break;
			case 38:
				if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==0){
					// 不要
					display = TextUtil.getTargetString("mode01.消費不要");
                    GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            2,
                            5,
                            1,
                            display);
                }else{
					// 次実行する確認
					display = TextUtil.getTargetString("mode01.消費5");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        3,
                        1,
                        display);
				}
				break;
				
			}

			break;
		
		default:
			break;
		}
		
	}
	
	// eventSelect(flg:true(YESボタン)、flg:false(NOボタン))
	public void eventSelect(int eventNum, bool returnFlg)
	{
		// Handles the answer to a dialog. eventNum matches the third argument given to
		// seqDialogProcess, and returnFlg is true for YES. Every branch here clears backButtonFlg,
		// so touches are accepted again.
		rayRange=10;

		if(returnFlg)	// YESボタン
		{

			switch(eventNum)
			{
			// Owned equipment goes straight to the change prompt (event 2). An item whose flag
			// equals ITEM_KEY_OPEN is first offered for purchase (event 1).
			case 0:
				// キー判定eventNum=0
                if(gameData.itemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex)==(int)Def.ITEM_KEY.ITEM_KEY_OPEN)
				{
					// 現在の開示情報が配列からの最新情報と同じならば、YES、NOの選択を表示する
					display = TextUtil.getTargetString("mode01.開発する？");
				
					GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            0,
                            1,
                            1,
                            display);
					
				}else{
					// 設備交換のメッセージ表示
					display = TextUtil.getTargetString("mode01.設備変更");
                    GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            0,
                            2,
                            1,
                            display);
                }
				
				// タッチ受付を解除
				backButtonFlg=false;
				break;
				
			// Purchase step. If money is at least the price, the flag becomes ITEM_KEY_SET, the
			// price is subtracted, timingSave runs, and event 2 asks whether to use it. Otherwise
			// the shortage message uses event 5.
			case 1:
				// 購入処理(費用に応じて、解除差し引き処理)
				if(gameData.money >= Scene_mode01.S_itemTable[itemIndex].price)
				{
					SoundUtil.soundPlayOnShotNamekoSE(3);
					// 解除フラグをセット
                    gameData.setItemFlagAtIndex(Scene_mode01.S_itemTable[itemIndex].itemIndex,(int)Def.ITEM_KEY.ITEM_KEY_SET);
					
					// 料金の徴収
					gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
					
					// データのセーブ
					gameData.timingSave();
					
					// 使うか確認
					display = TextUtil.getTargetString("mode01.使用する？");
				
					GetComponent<Scene_mode_base>().seqDialogProcess(
                            2,
                            0,
                            2,
                            1,
                            display);
				}else{
					display = TextUtil.getTargetString("mode01.Np不足");
					GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        2,
                        5,
                        1,
                        display);
				}
				
				// タッチ受付を解除
				backButtonFlg=false;
				
				break;
				
			// Applies the selected item to the slot of the current category. itemTop 34 matches no
			// case here, so only the completion message is shown for it.
			case 2:
				// はい変更(しようする)を押したとき
				switch(itemTop)
				{
				case 0: // 原木
					gameData.woodType = Scene_mode01.S_itemTable[itemIndex].itemIndex;
					break;
				case 4:
					gameData.humiType = Scene_mode01.S_itemTable[itemIndex].itemIndex;
					break;
				case 14:
					gameData.heatType = Scene_mode01.S_itemTable[itemIndex].itemIndex;
					break;
				case 24:
					gameData.lightType = Scene_mode01.S_itemTable[itemIndex].itemIndex;
					break;
				}
				
				// 変更完了のメッセージ								
				display = TextUtil.getTargetString("mode01.変更完了");
				
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    5,
                    1,
					display);
				
				// タッチ受付を解除
				backButtonFlg=false;
				
				break;
			
			// Consumable confirmation from onItemDisplayClick. It shows the cost and leads to
			// event 4, where the payment happens.
			case 3:
				// 費用の確認
				display = TextUtil.getTargetString("mode01.Np必要");
				
                GetComponent<Scene_mode_base>().seqDialogProcess(
						2,
                        0,
                        4,
                        1,
                        display);
				
				// タッチ受付を解除
				backButtonFlg=false;
				
				break;
				
			// Pays for and applies a consumable, using the itemIndex saved by the last item click.
			case 4:
				// 消耗品処理
				if(gameData.money >= Scene_mode01.S_itemTable[itemIndex].price)
				{
					SoundUtil.soundPlayOnShotNamekoSE(3);
					switch(itemIndex)
					{
					// Each member of a pair sets its own type but closes both flags, so neither
					// can be bought again until something reopens them. The 34/35 pair gets 60.0
					// of drug time; 36 gets 720.0 and 37 gets 1440.0 of keep time.
					case 34:
						gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
						gameData.drugType = 34;
						// 消耗品の重複系は、フラグをペアでクローズ
						gameData.setItemFlagAtIndex(34,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setItemFlagAtIndex(35,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setDrugTime(60.0);
						break;
					case 35:
						gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
						gameData.drugType = 35;
						// 消耗品の重複系は、フラグをペアでクローズ
						gameData.setItemFlagAtIndex(34,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setItemFlagAtIndex(35,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setDrugTime(60.0);
						break;
					case 36:
						gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
						gameData.keepType = 36;
						// 消耗品の重複系は、フラグをペアでクローズ
						gameData.setItemFlagAtIndex(36,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setItemFlagAtIndex(37,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setKeepTime(720.0);
						break;
					case 37:
						gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
						gameData.keepType = 37;
						// 消耗品の重複系は、フラグをペアでクローズ
						gameData.setItemFlagAtIndex(36,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setItemFlagAtIndex(37,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						gameData.setKeepTime(1440.0);
						break;
					// Covers item 38: pays, calls moldKiller, and closes only flag 38.
					default:
						gameData.setMoney(gameData.money-Scene_mode01.S_itemTable[itemIndex].price);
						gameData.moldKiller();
						// カビ殺し一回きりのため、ここでフラグをクローズ
						gameData.setItemFlagAtIndex(38,(int)Def.ITEM_KEY.ITEM_KEY_NONE);
						break;

					}
				
					// Restores the full ray range only on a successful purchase. The shortage
					// branch leaves it at 10.
					rayRange=1000;
					
					// タッチ受付を解除
					backButtonFlg=false;
					
				}else{
					// 所持費用が不足
					display = TextUtil.getTargetString("mode01.Np不足");
					
                    GetComponent<Scene_mode_base>().seqDialogProcess(
							2,
                            2,
                            5,
                            1,
                            display);
					// タッチ受付を解除
					backButtonFlg=false;
					
				}
				break;
			// Plain message acknowledged: restore the ray range and re-enable touches.
			case 5:
				// 何もしません
				rayRange=1000;
				// タッチ受付を解除
				backButtonFlg=false;
				break;
				
			// YES to the tutorial offer sets the tutorial flags and P_TUTORIAL2, adds colliders
			// for mouseTargetBack, and calls stopBannerView. tutorialMode is left as it is.
			case 6:
				// チュートリアル
				tutorialClick = true;
				GetComponent<Scene_mode01>().tutorialInFlg = true;
				setColliderTarget(mouseTargetBack);
                gameData.setGameFlagAtIndex((int)Def.FLAG.P_TUTORIAL2, 1);
				AbMobManager.getInstance().stopBannerView();
				backButtonFlg=false;
				break;
			}

		}else{
			
			// NOボタンを押して、会話終了
			switch(eventNum)
			{
			// NO on the purchase or consumable-cost prompt (events 1 and 4) just restores the ray
			// range.
			case 1:
				// 何もしません
				rayRange=1000;
				// タッチ受付を解除
				backButtonFlg=false;
				break;
				
			// NO on the use prompt keeps the purchase and only reports that the item is not
			// applied.
			case 2:
				// しようしない
				
				// 使用しないをユーザに通知
				display = TextUtil.getTargetString("mode01.使用しない");
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    5,
                    1,
					display);
				// タッチ受付を解除
				backButtonFlg=false;
				break;
				
			case 4:
				// 何もしません
				rayRange=1000;
				// タッチ受付を解除
				backButtonFlg=false;
				break;
				
			// Declining the tutorial still sets P_TUTORIAL2 to 1.
			case 6:
				// チュートリアルを読まない
				
				// 後で読むをユーザに通知
				display = TextUtil.getTargetString("mode01.後で読む");
				GetComponent<Scene_mode_base>().seqDialogProcess(
					2,
                    2,
                    5,
                    1,
					display);
                gameData.setGameFlagAtIndex((int)Def.FLAG.P_TUTORIAL2, 1);
				// タッチ受付を解除
				backButtonFlg=false;
				break;
			}
		}
	}
	
	/// <summary>
	/// Restarts the tutorial prompt from step 0. The next Update after the input delay shows the
	/// read-tutorial dialog.
	/// </summary>
	public void startTutorial()
	{
		tutorialClick = true;
		tutorialMode = 0;
	}
	
	// モード変更する
	void modeChange(int num)
	{
		// ダイアログまたはチュートリアルが使用中かどうか
		// 使用中であれば、シーンの切り替え処理を行わない
		if(GetComponent<Scene_mode_base>().Dialog_active() || GetComponent<seqToTutorial>().tutorial_active())
		{
			return;
		}
		
		// Past the guard the change is committed: sound, short ray, sprite swap, then fade-out.
		SoundUtil.soundPlayOnShotNamekoSE(2);
		
		// The short ray takes effect before the fade begins.
		rayRange=10;
		
		// 本棚、水槽の画像変更クラスを宣言
		m_change = new MouseClick_MenuChange();
		
		// 変数の受け渡し
		// 立っているモード名の受け渡し
		m_change.currentModeSelected = currentModeSelected;
		// 選択モード名の受け渡し
		m_change.currentModeStands = currentModeStands;
		// オブジェクトリストの受け渡し
		m_change.nodeObjectArray = nodeObjectArray;
		
		
		// Each case swaps the icons through MouseClick_MenuChange and records the scene to load.
		// The save and LoadLevel run later in Update, once the fade-out is running and nextFlg is
		// true.
		switch(num)
		{
		case SCENE_MODE00_NUM:	// さいばい
			m_change.onSaibaiSpriteChange();
			nextSceneName="Scene_mode00";
			break;
		case SCENE_MODE01_NUM:	// おみせ
			m_change.onOmiseSpriteChange();
			nextSceneName="Scene_mode01";
			break;	
		case SCENE_MODE02_NUM:	// ずかん
			m_change.onZukanSpriteChange();
			nextSceneName="Scene_mode02";
			break;	
		case SCENE_MODE03_NUM:	// かいせつ
			m_change.onKaisetuSpriteChange();
			nextSceneName="Scene_mode03";
			break;	
		}		
		
		// Starting the fade moves Update into its fade branch, which stops all click and Escape
		// handling here.
		GetComponent<Scene_mode_base>().seqFadeOut(true);
	}
	
	// ターゲットをコライダーにする
	private void setColliderTarget(string[] targetArray)
	{
		// Each name must match an object in the scene, since GameObject.Find's result is used
		// without a check.
		foreach(string name in targetArray)
		{
			GameObject obj = GameObject.Find(name);
			// Only visible icons become clickable, so hidden variants get no collider.
			if(obj.GetComponent<Renderer>().enabled)
			{
				obj.AddComponent<BoxCollider>();
			}
		}
	}
	
	// ターゲットをコライダーにする
	private void setColliderTarget2(string[] targetArray, Vector3 size)
	{
		// Same as setColliderTarget, but each new collider is then resized to the given size.
		foreach(string name in targetArray)
		{
			GameObject obj = GameObject.Find(name);
			if(obj.GetComponent<Renderer>().enabled)
			{
				obj.AddComponent<BoxCollider>();
				// GetComponent returns the first BoxCollider on the object, so the resize applies
				// to the newly added one only if the object had none before.
				BoxCollider _Collider= obj.GetComponent<BoxCollider>();
		        _Collider.size = size;
			}
		}
	}
	
	// ターゲットをコライダーにする(指定あり)
	private void setColliderTargetWithIndex(string[] targetArray, int index)
	{
		// ターゲットの取得
		string target = targetArray[index];
		// ターゲット検索
		nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,target);
		
		// 可視化
		if(nodeObject.visible)
		{
			// Looks up the target through nodeObjectArray rather than GameObject.Find, and adds a
			// collider only if NodeObject.visible is true.
			nodeObject.self.AddComponent<BoxCollider>();
		}
	}
	
	
	// ターゲットをコライダー解除
	private void removeColliderTarget(string[] targetArray)
	{
		// Destroys one BoxCollider per named object. Removal takes effect at the end of the frame,
		// as with any Unity Destroy call.
		foreach(string name in targetArray)
		{		
			GameObject obj = GameObject.Find(name);
			// If the object has no BoxCollider, GetComponent returns null and Destroy is called
			// with it.
			Destroy(obj.GetComponent<BoxCollider>());
		}
	}
	
	// ターゲットをコライダー解除(指定あり)
	private void removeColliderTargetWithIndex(string[] targetArray, int index)
	{
		// ターゲットの取得
		string target=targetArray[index];
		// ターゲット検索
		nodeObject = ArrayUtil.getNodeObject(nodeObjectArray,target);
		
		// コライダー解除
		Destroy(nodeObject.self.GetComponent<BoxCollider>());
	}

}
