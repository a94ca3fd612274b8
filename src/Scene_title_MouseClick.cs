/*
 * Turns taps on the title screen into actions. In each Update, when MouseClickOn is set, buttons
 * are usable and no fade-out runs, a click is raycast against BoxColliders that this class adds to
 * visible objects found by name. A known name goes to its Scene_title handler, and any other tap
 * starts a fade-out. Each button has two look objects, ending ":有効" and ":選択", and a press swaps
 * which one is drawn. NextFlg, set from outside, makes the next Update either flag Scene_title to
 * exit or save and load the next scene.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// タイトル画面のタッチを制御するクラス
/// Buttons (Info, MoreGames, Review, Complete, and the web view's Close and Back) go to their
/// Scene_title handlers; a tap anywhere else starts the game with a fade out.
/// </summary>
public class Scene_title_MouseClick : MonoBehaviour
{
	#region 定数
	/// <summary>
	/// The scene loaded after the title, right after the save.
	/// </summary>
	private const string NEXT_SCENE_NAME = "Scene_mode00";
	/// <summary>
	/// Objects of the completion display; once setColliderCompTex or setColliderfullComp gives them
	/// a collider, a tap on them goes to compModeNext.
	/// </summary>
	private const string COMP_TEXTURE = "・コンプ";
	private const string FULL_COMP_TEXTURE = "・フルコンプ";
	#endregion

	/// <summary>
	/// タイトルのボタン(有効)
	/// </summary>
	private string[] mouseTargetButton = new string[]{
		"・Info:有効",
		"・MoreGames:有効",
		"・Review:有効",
		"・Complete:有効",
	};

	/// <summary>
	/// ウェブビューのボタン(有効)
	/// </summary>
	private string[] mouseTargetWebView = new string[]{
		"・Close:有効",
		"・Back:有効",
	};

	private DataSave m_DataSave = null;
	/// <summary>
	/// Cleared by the tap that starts the game; only setUseButton sets it again.
	/// </summary>
	private bool m_bUseButton = true;	// ボタンを使えるか(連打防止)
	/// <summary>
	/// Cleared while the Complete display or the web view is up; modeNextFlgON and
	/// hideWebViewButton set it again.
	/// </summary>
	private bool m_bModeNext = true;	// 何もない所のタッチでゲーム開始するか

	/// <summary>
	/// マウスクリックが可能か。
	/// </summary>
	public bool MouseClickOn {
		// Starts false in Start, so every tap is ignored until another component sets it.
		get;set;
	}

	/// <summary>
	/// 次のシーンへ移動できるか。
	/// </summary>
	public bool NextFlg {
		get;set;
	}

	/// <summary>
	/// アプリ終了が選ばれたか。
	/// </summary>
	public bool quitAppFlag {
		get;set;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Start ()
	{
		MouseClickOn	= false;
		NextFlg			= false;
		quitAppFlag		= false;
		m_DataSave		= new DataSave();

		// Only buttons whose renderer is enabled at this point become tappable.
		setColiderToActiveButton();
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update ()
	{
		if( NextFlg )
		{
			// Cleared first, so the exit or the save and scene load runs once per setting.
			NextFlg = false;
			if( quitAppFlag )
			{
				GetComponent<Scene_title>().goExit = true;
			}
			else
			{
				// 遷移時には必ず保存しておく
				m_DataSave.readGameData();
				m_DataSave.save();
				Application.LoadLevel(NEXT_SCENE_NAME);
			}
			return;
		}

		// Stops a second tap while the fade-out to the next scene runs.
		if( !MouseClickOn || !m_bUseButton || GetComponent<Scene_mode_base>().IsExecFadeOut() )
		{
			return;
		}

		// マウスクリック
		if( Input.GetMouseButtonDown(0) )
		{
			RaycastHit hit;
			var ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			// A hit on a known target is handled and returns; a hit on any other object falls
			// through and starts the game, like empty space.
			if( Physics.Raycast( ray, out hit, 1000 ) && prvMatchTarget( hit.collider.gameObject.name ) )
			{
				return;
			}

			// ボタン以外のタッチでゲーム開始
			if( m_bModeNext )
			{
				SoundUtil.soundPlayOnShotNamekoSE((int)AudioData.SE_NAMEKO.SE_NAMEKO_CLICK);
				m_bUseButton = false;
				GetComponent<Scene_mode_base>().seqFadeOut(true);
			}
		}
	}

	/// <summary>
	/// ターゲットとObjectの一致判定
	/// </summary>
	private bool prvMatchTarget(string targetName)
	{
		Scene_title title = GetComponent<Scene_title>();
		switch( targetName )
		{
		case "・Info:有効":
			prvChangeSelected("・Info");
			title.onInfoButton();
			break;
		case "・MoreGames:有効":
			prvChangeSelected("・MoreGames");
			title.onMoreGames();
			break;
		case "・Review:有効":
			prvChangeSelected("・Review");
			title.onReview();
			break;
		case "・Close:有効":
			prvChangeSelected("・Close");
			title.onClose();
			break;
		case "・Back:有効":
			prvChangeSelected("・Back");
			title.onBack();
			break;
		case "・Complete:有効":
			prvChangeSelected("・Complete");
			// 表示中は他のボタンとゲーム開始を止める
			prvRemoveCollider(mouseTargetButton);
			m_bModeNext = false;
			title.compModeReset();
			title.onComplete();
			break;
		case COMP_TEXTURE:
		case FULL_COMP_TEXTURE:
			// タッチで消去へ進む
			prvRemoveCollider(new string[]{ targetName });
			title.compModeNext();
			break;
		default:
			// An unknown name gives false, so Update treats the tap as empty space.
			return false;
		}
		return true;
	}

	/// <summary>
	/// ボタンを選択の見た目にする
	/// </summary>
	private void prvChangeSelected(string buttonName)
	{
		SoundUtil.soundPlayOnShotNamekoSE((int)AudioData.SE_NAMEKO.SE_NAMEKO_CLICK);
		prvSetEnabled(buttonName + ":有効", false);
		// Relies on a twin object with the same base name and ":選択" to show the pressed look.
		prvSetEnabled(buttonName + ":選択", true);
	}

	private void prvSetEnabled(string objectName, bool enabled)
	{
		GameObject obj = GameObject.Find(objectName);
		if( null != obj )
		{
			// The found object must carry a Renderer.
			obj.GetComponent<Renderer>().enabled = enabled;
		}
	}

	/// <summary>
	/// 表示中のものにColliderをセット
	/// </summary>
	private void prvSetCollider(string[] targetArray)
	{
		foreach( string targetName in targetArray )
		{
			GameObject objTarget = GameObject.Find( targetName );
			// Hidden buttons get no collider, and an object that already has one gets no second.
			if( null != objTarget && objTarget.GetComponent<Renderer>().enabled && null == objTarget.GetComponent<BoxCollider>() )
			{
				objTarget.AddComponent( typeof( BoxCollider ) );
			}
		}
	}

	private void prvRemoveCollider(string[] targetArray)
	{
		foreach( string targetName in targetArray )
		{
			GameObject objTarget = GameObject.Find( targetName );
			if( null != objTarget && null != objTarget.GetComponent<BoxCollider>() )
			{
				// Unity removes the component at the end of the frame, not at once.
				Destroy( objTarget.GetComponent<BoxCollider>() );
			}
		}
	}

	/// <summary>
	/// ボタンを使えるか(連打防止)
	/// </summary>
	public void setUseButton(bool flg)
	{
		m_bUseButton = flg;
	}

	/// <summary>
	/// コンプリート表示が出きったらタッチで消せるようにする
	/// </summary>
	public void setColliderCompTex()
	{
		prvSetCollider(new string[]{ COMP_TEXTURE });
	}

	/// <summary>
	/// フルコンプ表示をタッチで消せるようにする
	/// </summary>
	public void setColliderfullComp()
	{
		prvSetCollider(new string[]{ FULL_COMP_TEXTURE });
	}

	/// <summary>
	/// コンプリート表示が終わったらボタンを戻す
	/// </summary>
	public void setColliderCompButton()
	{
		prvSetCollider(mouseTargetButton);
	}

	/// <summary>
	/// 何もない所のタッチでゲーム開始できるようにする
	/// </summary>
	public void modeNextFlgON()
	{
		m_bModeNext = true;
	}

	/// <summary>
	/// ウェブビュー表示中：タイトルのボタンは押せず、ウェブビューのボタンだけ押せる
	/// </summary>
	public void removeAllColider()
	{
		prvRemoveCollider(mouseTargetButton);
		m_bModeNext = false;
		foreach( string targetName in mouseTargetWebView )
		{
			// The renderers are turned on first because prvSetCollider skips objects that are not
			// drawn.
			prvSetEnabled(targetName, true);
		}
		prvSetCollider(mouseTargetWebView);
	}

	/// <summary>
	/// 表示中のボタンにColliderを戻す
	/// </summary>
	public void setColiderToActiveButton()
	{
		prvSetCollider(mouseTargetButton);
	}

	/// <summary>
	/// ウェブビューのボタンを隠す
	/// </summary>
	public void hideWebViewButton()
	{
		prvRemoveCollider(mouseTargetWebView);
		foreach( string targetName in mouseTargetWebView )
		{
			prvSetEnabled(targetName, false);
			// Both looks are hidden, so a button left in its pressed look disappears too.
			prvSetEnabled(targetName.Replace(":有効", ":選択"), false);
		}
		m_bModeNext = true;
	}

	/// <summary>
	/// モアゲームを有効の見た目に戻す
	/// </summary>
	public void resetMoreGamesEnabled()
	{
		// Undoes the pressed look that prvChangeSelected set when MoreGames was tapped.
		prvSetEnabled("・MoreGames:有効", true);
		prvSetEnabled("・MoreGames:選択", false);
	}

	/// <summary>
	/// レビューを有効の見た目に戻す
	/// </summary>
	public void resetReviewEnabled()
	{
		prvSetEnabled("・Review:有効", true);
		prvSetEnabled("・Review:選択", false);
	}
}
