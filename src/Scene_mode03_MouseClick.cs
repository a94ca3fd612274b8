/*
 * Handles clicks and the Android back key on the explanation-mode menu screen. Each frame, Update
 * does one of two things: once fade-out is running it saves game data and loads the chosen scene,
 * otherwise it raycasts mouse clicks from the main camera after a short input delay. A hit object
 * is matched by its name against the main-menu and sub-menu name arrays, and prvSelectMouseEvent
 * dispatches it to a mode change, a sub-menu switch, a tutorial page, a backup action or a link,
 * mostly delegating to the Scene_mode03 component. Sub-menu buttons show a pressed state by
 * swapping renderer visibility between the parallel enabled and selected name arrays.
 * m_OnButtonNum records an open tutorial page, and rayRange shrinks while a page or transition is
 * active.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲームのメインメニューを制御するクラス
/// </summary>
public class Scene_mode03_MouseClick : MonoBehaviour
{
    #region 定数
    /// <summary>
    /// Mode numbers passed to ChangeMode, which maps them to scene names and also accepts
    /// Scene_mode_base.TITLE_SECENE_NUM for the title scene.
    /// </summary>
    private const int SCENE_MODE00_NUM = 0;
    private const int SCENE_MODE01_NUM = 1;
    private const int SCENE_MODE02_NUM = 2;
    private const int SCENE_MODE03_NUM = 3;
    /// <summary>
    /// Indices into both mouseTargetMainMenu and mouseTargetMainMenuSelected, so each value must
    /// equal the position of its button name in both arrays; for example MENU_TUTORIAL_JII is 4,
    /// which picks the fifth entry of each.
    /// </summary>
    private const int MENU_MAIN_TUTORIAL = 0;
    private const int MENU_MAIN_BACKUP = 1;
    private const int MENU_MAIN_LINK = 2;
    private const int MENU_TUTORIAL_SAIBAI = 3;
    private const int MENU_TUTORIAL_JII = 4;
    private const int MENU_TUTORIAL_ZUKAN = 5;
    private const int MENU_BACKUP_TELVOTRO_SAVE = 6;
    private const int MENU_BACKUP_TELVOTRO_RESTORE = 7;
    private const int MENU_LINK_NAMEPARA = 8;
    private const int MENU_LINK_NAMEKO_TWITTER = 9;
    private const int MENU_LINK_BW_TWITTER = 10;
    private const int MENU_LINK_BW_FACEBOOK = 11;
    /// <summary>
    /// 「現在：解説」(メインメニュー選択時)
    /// </summary>
    private const string CURRENT_MODE_SELECTED    = "・解説:選択";
    /// <summary>
    /// 「現在：解説」(メインメニュー未選択時)
    /// </summary>
    private const string CURRENT_MODE_STANDS      = "・解説:有効";
    #endregion



    #region メインメニュー(栽培・おみせ・図鑑)
    /// <summary>
    /// メインメニュー選択項目(栽培・おみせ・図鑑)
    /// </summary>
    private string[] mouseTargetMode = new string[]{
		"・栽培:有効",
        "・お店:有効",
        "・図鑑:有効", 
		"・解説:有効"
	};
    #endregion

    #region サブメニュー(説明など)
    /// <summary>
    /// サブメニュー選択項目(説明など)
    /// </summary>
    private string[] mouseTargetMainMenu = new string[]{
        "・あそびかた:有効",
        "・TELVOTRO_Backup:有効",
        "・リンク:有効",
        "・栽培の説明:有効",
        "・じいの説明:有効",
        "・図鑑の説明:有効",
        "・TELVOTRO_Save:有効",
        "・TELVOTRO_Restore:有効",
        "・なめぱら:有効",
        "・Nameko_Twitter:有効",
        "・BW_Twitter:有効",
        "・BW_Facebook:有効"
    };

    /// <summary>
    /// サブメニュー選択時Object群
    /// </summary>
    private string[] mouseTargetMainMenuSelected = new string[]{
		"・あそびかた:選択", 
		"・TELVOTRO_Backup:選択",
		"・リンク:選択",
        "・栽培の説明:選択",
        "・じいの説明:選択",
        "・図鑑の説明:選択",
        "・TELVOTRO_Save:選択",
        "・TELVOTRO_Restore:選択",
        "・なめぱら:選択",
        "・Nameko_Twitter:選択",
        "・BW_Twitter:選択",
        "・BW_Facebook:選択"
	};

	/// <summary>
	/// List taken from the Scene_mode03 component on the main camera in Start and handed to
	/// MouseClick_MenuChange when a mode changes.
	/// </summary>
	private System.Collections.ArrayList m_NodeObjectArray;
	/// <summary>
	/// Index of the sub-menu button whose tutorial page is open, or -1 when none is; while it is
	/// not -1 the Escape key is ignored and Update closes the page once the tutorial stops being
	/// active.
	/// </summary>
	private int m_OnButtonNum;
	private DataSave m_DataSave = null;
	private string m_NextSceneName;			// 遷移先ｼｰﾝ名称
	/// <summary>
	/// Update skips all input handling while this is below 0.5, adding frame time until it gets
	/// there; Start sets it to 1.0, so the check passes from the first frame.
	/// </summary>
	private float m_TimeWait;				// 入力待機時間(連続入力防止用)
    #endregion

    /// <summary>
    /// メニュー戻るボタン
    /// </summary>
    public ButtonCtrl m_MenuBackButton;

    /// <summary>
    /// Rayの当たり判定の深度
    /// </summary>
    public int rayRange {
		// Passed by Update as the raycast's maximum distance: 1000 normally, 10 once a page is
		// opened, Escape is handled or ChangeMode runs. The private getter lets other classes set
		// it but not read it.
		private get;set;
	}
	
	/// <summary>
	/// マウスクリックが可能か。
	/// </summary>
	public bool mouseClickOn {
		get;set;
	}
	
	/// <summary>
	/// 次のシーンへ移動できるか。
	/// </summary>
	public bool nextFlg {
		get;set;
	}

	/// <summary>
	/// メニューに戻るボタンが押されたか
	/// </summary>
	public bool backButtonFlg{
		get;set;
	}

	public ButtonCtrl GetMenuBackButton()
	{
		return m_MenuBackButton;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start ()
	{
		DebugUtil.debugLog( "[mode03_Click] Start Begin", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX );

		m_NodeObjectArray 			= null;
		mouseClickOn				= false;
		nextFlg						= false;
		// Full ray reach. Opening a page or starting a change of scene drops it to 10, so only
		// colliders within 10 units can be hit until prvCloseWindow sets it back.
		rayRange					= 1000;

		// Used in Update to read and save game data just before the next scene is loaded.
		m_DataSave					= new DataSave();
		backButtonFlg				= false;
        m_TimeWait					= 1.0f;

		// Shares the node list held by the Scene_mode03 component on the object named "Main
		// Camera".
		m_NodeObjectArray			= GameObject.Find("Main Camera").GetComponent<Scene_mode03>().nodeObjectArray;
		m_OnButtonNum 				= -1;

		// コライダ設定
		prvSetColliderTarget(mouseTargetMode);
		prvSetColliderTarget(mouseTargetMainMenu);

		// The back button starts hidden; prvMatchTarget tests each hit against it after neither
		// name array matched.
		m_MenuBackButton = new ButtonCtrl();
		m_MenuBackButton.Initialize( "・メニュー戻る" );
		m_MenuBackButton.ShowParent(false);
		DebugUtil.debugLog( "[mode03_Click] Start End", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX );
	}


	
	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update ()
	{
		DebugUtil.debugLog( "[mode03_Click] Update", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_CLICK );

        // シーン移動時
		if( GetComponent<Scene_mode_base>().IsExecFadeOut() )
		{
			// フェードアウト後、シーン移行
			if( nextFlg )
			{
                // クローズ時には必ず保存しておく
                m_DataSave.readGameData();
                // Runs on every frame of the faded-out state while nextFlg is true: current game
                // data is read into m_DataSave, then written, then the target scene is loaded.
                m_DataSave.save();

				Resources.UnloadUnusedAssets();
				DebugUtil.debugLog( "[mode03_Click] UnloadUnusedAssets", DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX );
				// Loads the scene chosen earlier by ChangeMode or the Escape handler.
				Application.LoadLevel(m_NextSceneName);
			}
		}
		// シーン移動前
		else
		{
			// 入力待機
			if( m_TimeWait < 0.5f ) 
			{
				// Frame time accumulates until the 0.5 second wait is met; nothing below runs in
				// the meantime.
				m_TimeWait += Time.deltaTime;
				return;
			}
			

			// Android :バックキー押下で元の場所に戻る
		    if( !backButtonFlg && mouseClickOn && Input.GetKey( KeyCode.Escape ) && -1 == m_OnButtonNum )
		    {
                // Escape counts only when clicks are enabled and no tutorial page is open;
                // backButtonFlg stops it firing again, since GetKey reports true on every frame
                // the key is held.
                backButtonFlg   = true;
                m_NextSceneName = "Scene_mode00";
                rayRange        = 10;

				// After this fade-out starts, Update takes the first branch, and if nextFlg is set
				// it saves and loads Scene_mode00.
				GetComponent<Scene_mode_base>().seqFadeOut(true);
				return;
		    }

			// マウスクリック
			if( Input.GetMouseButtonDown(0) && mouseClickOn ) {
			
				RaycastHit hit;
				var ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				
				// With rayRange at 10, only colliders within 10 units of the camera are hit, which
				// limits clicks while a page or transition is active.
				if( Physics.Raycast( ray, out hit, rayRange ) ) {
                    prvMatchTarget(hit);
				}
			}

			// 説明表示が終わったらウィンドウを閉じる
            if (m_OnButtonNum != -1 && !GetComponent<seqToTutorial>().tutorial_active())
            {
                // Once the tutorial sequence reports inactive, the page's button and full ray
                // reach are restored.
                prvCloseWindow();
            }
		}
	}



	#region MouseClick関数
    /// <summary>
    /// closeボタン以外にColliderをセット
    /// </summary>
    private void prvSetColliderTarget( string[] targetArray )
    {
        for( int i = 0; i < targetArray.Length; ++i )
        {
            GameObject objTarget = GameObject.Find( targetArray[i] );

            // Only buttons visible at Start get a collider; one hidden then stays unclickable
            // through this class.
            if( objTarget.GetComponent<Renderer>().enabled )
            {
                objTarget.AddComponent( typeof( BoxCollider ) );
            }
        }
    }

    /// <summary>
    /// ターゲットとObjectの一致判定
    /// </summary>
    /// <param name="hit"></param>
    private void prvMatchTarget(RaycastHit hit)
    {
		//--------------------
		// メインメニュー
		//--------------------
        string[] targetArrayMenu = mouseTargetMode;
        // Main-menu names are tried first, then sub-menu names, then the back button; the first
        // match handles the click and the rest are skipped. The fourth main-menu name matches here
        // but has no case in prvSelectMouseEvent, so it does nothing.
        foreach (string targetName in targetArrayMenu)
        {
            if (hit.collider.gameObject.name.Equals(targetName))
            {
                prvSelectMouseEvent(targetName);
                return;
            }
        }

		//--------------------
		// サブメニュー
		//--------------------
        targetArrayMenu = mouseTargetMainMenu;
        foreach (string targetName in targetArrayMenu)
        {
            if (hit.collider.gameObject.name.Equals(targetName))
            {
                prvSelectMouseEvent(targetName);
                return;
            }
        }

		//--------------------
		// 「メニュー戻る」
		//--------------------
		if( m_MenuBackButton.IsHit( hit ) )
		{
			// Plays sound effect 1, shows the back button as selected and returns to the main menu
			// layout via Scene_mode03.
			SoundUtil.soundPlayOnShotNamekoSE(1);
			m_MenuBackButton.ChangeSelected();			// バックボタンを選択状態にして、
			GetComponent<Scene_mode03>().ChangeToMainMenu();	// メインメニューに戻る
			return;
		}
    }

	/// <summary>
    /// MouseEvent初期処理
    /// </summary>
    /// <param name="targetName"></param>
    private void prvSelectMouseEvent(string targetName)
    {
		// Cases compare the exact object names held in the arrays, so a renamed scene object must
		// be renamed in both places.
		switch( targetName )
		{
		//--------------------
		// メインメニュー
		//--------------------
		case "・栽培:有効":
			prvChangeMode( SCENE_MODE00_NUM );
			break;
		case "・お店:有効":
			prvChangeMode( SCENE_MODE01_NUM );
			break;
		case "・図鑑:有効":
			prvChangeMode( SCENE_MODE02_NUM );
			break;

		//--------------------
		// サブメニュー
		//--------------------
        case "・あそびかた:有効":
			prvChangeToTutorialMenu();
			break;
        case "・TELVOTRO_Backup:有効":
			prvChangeToBackupMenu();
			break;
        case "・リンク:有効":
			prvChangeToLinkMenu();
			break;
        case "・栽培の説明:有効":
			// The first argument is the button's array index and the second the tutorial number
			// given to seqToTutorial.tutorial_push.
			prvOpenWindow(MENU_TUTORIAL_SAIBAI,0);
			break;
        case "・じいの説明:有効":
			prvOpenWindow(MENU_TUTORIAL_JII,1);
			break;
        case "・図鑑の説明:有効":
			prvOpenWindow(MENU_TUTORIAL_ZUKAN,2);
			break;
        case "・TELVOTRO_Save:有効":
			prvSaveTELVOTRO();
			break;
        case "・TELVOTRO_Restore:有効":
			prvRestoreTELVOTRO();
			break;
        case "・なめぱら:有効":
			prvLinkNamekoParadise();
			break;
        case "・Nameko_Twitter:有効":
			prvLinkNamekoTwitter();
			break;
        case "・BW_Twitter:有効":
			prvLinkBWTwitter();
			break;
        case "・BW_Facebook:有効":
			prvLinkBWFacebook();
			break;
		}
    }

	/// <summary>
	/// モードの変更
	/// </summary>
	/// <param name="num"></param>
	private void prvChangeMode( int num )
	{
		// Same guard as ChangeMode, repeated here so the sound is not played when a dialog or
		// tutorial is active.
		if( GetComponent<Scene_mode_base>().Dialog_active() || GetComponent<seqToTutorial>().tutorial_active() ) 
		{ 
			return; 
		}

		SoundUtil.soundPlayOnShotNamekoSE( 2 );
		ChangeMode( num );
	}

	/// <summary>
	/// モードの変更
	/// </summary>
	/// <param name="num"></param>
	public void ChangeMode( int num )
	{
		if( GetComponent<Scene_mode_base>().Dialog_active() || GetComponent<seqToTutorial>().tutorial_active() ) 
		{ 
			return; 
		}

		// Narrowing the ray and disabling clicks keeps further buttons from being hit while the
		// fade-out runs.
		rayRange 			= 10;
		mouseClickOn 		= false;

		// Gets the selected and standby object names for the explanation mode plus the node list,
		// then swaps sprites to show the chosen mode; the title case changes no sprites.
		MouseClick_MenuChange m_MenuChange = new MouseClick_MenuChange();
		m_MenuChange.currentModeSelected = CURRENT_MODE_SELECTED;
		m_MenuChange.currentModeStands   = CURRENT_MODE_STANDS;
		m_MenuChange.nodeObjectArray     = m_NodeObjectArray;

		// 遷移先シーンを取得 
		switch( num )
		{
		case SCENE_MODE00_NUM:
			m_MenuChange.onSaibaiSpriteChange();
			m_NextSceneName = "Scene_mode00";
			break;
		case SCENE_MODE01_NUM:
			m_MenuChange.onOmiseSpriteChange();
			m_NextSceneName = "Scene_mode01";
			break;
		case SCENE_MODE02_NUM:
			m_MenuChange.onZukanSpriteChange();
			m_NextSceneName = "Scene_mode02";
			break;
		case SCENE_MODE03_NUM:
			m_MenuChange.onKaisetuSpriteChange();
			m_NextSceneName = "Scene_mode03";
			break;
		case Scene_mode_base.TITLE_SECENE_NUM:
			m_NextSceneName = "Scene_title";
			break;
		default:
			break;
		}
		
		// シーン退避フラグ管理  
		GetComponent<Scene_mode_base>().seqFadeOut(true);
		
	}

    /// <summary>
    /// 選択したウィンドウを開く
    /// </summary>
    /// <param name="num"></param>
    private void prvOpenWindow(int num, int i_TutNo)
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // Set before the renderer swap, since the swap and later prvCloseWindow both index by it.
        m_OnButtonNum 	= num;
        rayRange 		= 10;

        GameObject.Find(mouseTargetMainMenu[m_OnButtonNum]).GetComponent<Renderer>().enabled 			= false;
        GameObject.Find(mouseTargetMainMenuSelected[m_OnButtonNum]).GetComponent<Renderer>().enabled 	= true;

        // Starts the chosen tutorial with no delay and hides the ad banner while the page is
        // shown.
        GetComponent<seqToTutorial>().tutorial_push(i_TutNo, 0f);
		AbMobManager.getInstance().stopBannerView();
    }

    /// <summary>
    /// 開いているウィンドウを閉じる
    /// </summary>
    private void prvCloseWindow()
    {
        // Restores the full ray reach that prvOpenWindow dropped to 10.
        rayRange = 1000;

        GameObject.Find(mouseTargetMainMenu[m_OnButtonNum]).GetComponent<Renderer>().enabled 			= true;
        GameObject.Find(mouseTargetMainMenuSelected[m_OnButtonNum]).GetComponent<Renderer>().enabled 	= false;
        // Reset only after the swap back, which needs the old index; -1 also re-enables Escape in
        // Update.
        m_OnButtonNum   = -1;

		// Shows the banner that prvOpenWindow stopped.
		AbMobManager.getInstance().showBannerView();
    }

    /// <summary>
    /// あそびかたメニューへ変更
    /// </summary>
    private void prvChangeToTutorialMenu()
    {
        // This and the following switch, backup and link methods share one pattern: sound effect
        // 2, show the selected sprite, then delegate to Scene_mode03. Unlike prvOpenWindow they
        // leave m_OnButtonNum and rayRange unchanged, so the pressed look stays until
        // ResetButtonEnabled.
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない
        GameObject.Find(mouseTargetMainMenu[MENU_MAIN_TUTORIAL]).GetComponent<Renderer>().enabled 			= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_MAIN_TUTORIAL]).GetComponent<Renderer>().enabled 	= true;

        // あそびかたメニューへ変更
        GetComponent<Scene_mode03>().ChangeToTutorialMenu();
    }

    /// <summary>
    /// バックアップメニューへ変更
    /// </summary>
    private void prvChangeToBackupMenu()
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない
        GameObject.Find(mouseTargetMainMenu[MENU_MAIN_BACKUP]).GetComponent<Renderer>().enabled 			= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_MAIN_BACKUP]).GetComponent<Renderer>().enabled 	= true;

        // バックアップメニューへ変更
        GetComponent<Scene_mode03>().ChangeToBackupMenu();
    }

    /// <summary>
    /// リンクメニューへ変更
    /// </summary>
    private void prvChangeToLinkMenu()
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない
        GameObject.Find(mouseTargetMainMenu[MENU_MAIN_LINK]).GetComponent<Renderer>().enabled 		 = false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_MAIN_LINK]).GetComponent<Renderer>().enabled = true;

        // リンクメニューへ変更
        GetComponent<Scene_mode03>().ChangeToLinkMenu();
    }


    /// <summary>
    /// バックアップ(TELVOTRO Save)実行
    /// </summary>
    private void prvSaveTELVOTRO()
    {
        // The save itself is done by Scene_mode03.SaveToTELVOTRO.
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない
        GameObject.Find(mouseTargetMainMenu[MENU_BACKUP_TELVOTRO_SAVE]).GetComponent<Renderer>().enabled 		= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_BACKUP_TELVOTRO_SAVE]).GetComponent<Renderer>().enabled = true;

        // TELVOTRO Save実行
        GetComponent<Scene_mode03>().SaveToTELVOTRO();
    }

    /// <summary>
    /// バックアップ(TELVOTRO Restore)実行
    /// </summary>
    private void prvRestoreTELVOTRO()
    {
        // The restore itself is done by Scene_mode03.RestoreFromTELVOTRO.
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない	
        GameObject.Find(mouseTargetMainMenu[MENU_BACKUP_TELVOTRO_RESTORE]).GetComponent<Renderer>().enabled 		= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_BACKUP_TELVOTRO_RESTORE]).GetComponent<Renderer>().enabled = true;

        // TELVOTRO Restore実行
        GetComponent<Scene_mode03>().RestoreFromTELVOTRO();
    }

    /// <summary>
    /// リンク(なめぱら)実行
    /// </summary>
    private void prvLinkNamekoParadise()
    {
        // Each link method opens its fixed address through Scene_mode03.OpenURL.
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない	
        GameObject.Find(mouseTargetMainMenu[MENU_LINK_NAMEPARA]).GetComponent<Renderer>().enabled 			= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_LINK_NAMEPARA]).GetComponent<Renderer>().enabled 	= true;

        // リンク(なめぱら)実行
        GetComponent<Scene_mode03>().OpenURL("http://portal.example/?utm_source=namekoHD_a&utm_medium=app&utm_campaign=namekoHD_a");
    }

    /// <summary>
    /// リンク(悩まないなめこ栽培)実行
    /// </summary>
    private void prvLinkNamekoTwitter()
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない	
        GameObject.Find(mouseTargetMainMenu[MENU_LINK_NAMEKO_TWITTER]).GetComponent<Renderer>().enabled 			= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_LINK_NAMEKO_TWITTER]).GetComponent<Renderer>().enabled 	= true;

        // リンク(悩まないなめこ栽培)実行
        GetComponent<Scene_mode03>().OpenURL("https://twitter.com/example_game");
    }

    /// <summary>
    /// リンク(BW Twitter)実行
    /// </summary>
    private void prvLinkBWTwitter()
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない	
        GameObject.Find(mouseTargetMainMenu[MENU_LINK_BW_TWITTER]).GetComponent<Renderer>().enabled 		= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_LINK_BW_TWITTER]).GetComponent<Renderer>().enabled = true;

        // リンク(BW Twitter)実行
        GetComponent<Scene_mode03>().OpenURL("https://twitter.com/TalrotoGames");
    }

    /// <summary>
    /// リンク(BW facebook)実行
    /// </summary>
    private void prvLinkBWFacebook()
    {
        SoundUtil.soundPlayOnShotNamekoSE(2);

        // 遷移選択したボタンを表示しない	
        GameObject.Find(mouseTargetMainMenu[MENU_LINK_BW_FACEBOOK]).GetComponent<Renderer>().enabled 		= false;
        GameObject.Find(mouseTargetMainMenuSelected[MENU_LINK_BW_FACEBOOK]).GetComponent<Renderer>().enabled= true;

        // リンク(BW facebook)実行
        GetComponent<Scene_mode03>().OpenURL("https://www.facebook.com/talrotogames");
    }

    /// <summary>
    /// 選択したボタンを元に戻す(右下×ボタン)
    /// </summary>
    public void ResetButtonEnabled()
    {
        // Restores every sub-menu button to its normal sprite; the selected array is indexed with
        // the other array's length, so both must hold the same twelve entries.
        int len = mouseTargetMainMenu.Length;
        for (int i = 0; i < len; i++)
        {
            GameObject.Find(mouseTargetMainMenu[i]).GetComponent<Renderer>().enabled           = true;
            GameObject.Find(mouseTargetMainMenuSelected[i]).GetComponent<Renderer>().enabled   = false;
        }
    }
	#endregion
}
