/*
 * Runs a banner made of a bar and a button, instantiated from a prefab, that slides in on request,
 * holds for a few seconds and slides out. The owner calls Update each frame to drive a five-state
 * machine. Initialize must run first: it creates and positions the root, assigns localized sprites
 * to three named children, gives the button a collider and hides its selected variant. Show
 * requests or extends a display, IsHitButton tests clicks on the button by raycast,
 * ShowSelectButton swaps in the selected button and freezes the hold, and Destroy removes the
 * instance.
 */
using UnityEngine;

public class EffectNewSpeciesDiscoverController
{
    private const string SPRITE_NAME_BAR = "new_nameko_bar";
    private const string SPRITE_NAME_BUTTON_NORMAL = "new_nameko_bt_normal";
    private const string SPRITE_NAME_BUTTON_SELECT = "new_nameko_bt_select";
    private const string GO_CHILD_NAME_BAR = "NewNamekoDiscoverBar";
    private const string GO_CHILD_NAME_BUTTON = "NewNamekoDiscoverButton";
    private const string GO_CHILD_NAME_BUTTON_SELECT = "NewNamekoDiscoverButtonSelect";
    private const string ANIM_BAR_IN = "NewNamekoDiscover_BarIn";
    private const string ANIM_BAR_OUT = "NewNamekoDiscover_BarOut";
    private const string ANIM_BUTTON_IN = "NewNamekoDiscover_ButtonIn";
    private const string ANIM_BUTTON_OUT = "NewNamekoDiscover_ButtonOut";
    private const float IDLE_WAIT_SEC = 3.0f;
    private const float END_WAIT_SEC = 0.01f;
    private const float OFFSET_Y = -90.0f;

    /// <summary>
    /// States run in the order hide, moving in, show, moving out, end wait, then back to hide.
    /// </summary>
    private enum ENUM_SHOW_STATUS
    {
        ST_HIDE,
        ST_MOVING_IN,
        ST_SHOW,
        ST_MOVING_OUT,
        ST_END_WAIT,
    }

    private GameObject m_goBody;

    /// <summary>
    /// Set by Show and cleared only when a slide-in finishes, so a Show made during moving out or
    /// end wait starts another slide-in once the state returns to hide.
    /// </summary>
    private bool m_bShowReserved;
    private ENUM_SHOW_STATUS m_ShowState;
    /// <summary>
    /// Holds the Time.time at which the hold or the end wait began.
    /// </summary>
    private float m_SaveWaitTime;
	/// <summary>
	/// Once true, the hold never times out and IsHitButton returns false; only Initialize sets it
	/// back to false.
	/// </summary>
	private bool  m_bSelected;

    private GameObject prvGetChildGameObject(string i_ChildGOName)
    {
        GameObject goResult;

        // FindChild searches only direct children of the root, so every child name used here must
        // sit directly under the prefab root.
        goResult = m_goBody.transform.FindChild(i_ChildGOName).gameObject;

        return goResult;
    }

    private void prvSetSprite(string i_ChildGOName, Sprite i_Sprite)
    {
        GameObject goChild = prvGetChildGameObject(i_ChildGOName);

        SpriteRenderer goSprite = goChild.GetComponent<SpriteRenderer>();
        goSprite.sprite = i_Sprite;
    }

    /// <summary>
    /// Maps an animation state name to the child whose Animator plays it: the bar animations go to
    /// the bar child and the button animations to the normal button child.
    /// </summary>
    private Animator prvGetAnimator(string i_Anim)
    {
        GameObject goChild = null;
        switch (i_Anim)
        {
            case ANIM_BAR_IN:
            case ANIM_BAR_OUT:
                goChild = prvGetChildGameObject(GO_CHILD_NAME_BAR);
                break;
            case ANIM_BUTTON_IN:
            case ANIM_BUTTON_OUT:
                goChild = prvGetChildGameObject(GO_CHILD_NAME_BUTTON);
                break;
        }

        return goChild.GetComponent<Animator>();
    }

    private void prvPlayAnimation(string i_Anim)
    {
        Animator animator = prvGetAnimator(i_Anim);

        // Each child's Animator needs a state whose name matches the constant exactly.
        animator.Play(i_Anim);
    }

    private bool prvIsEndAnimation(string i_Anim)
    {
        Animator animator = prvGetAnimator(i_Anim);

        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0 ); //レイヤー0で指定

        bool bEnd = false;

        // An animation counts as finished once layer 0's normalized time reaches 1.0, meaning one
        // full pass.
        if( stateInfo.normalizedTime >= 1.0f )
        {
            bEnd = true;
        }
       

        return bEnd;
    }

    private void prvExec_Hide()
    {
        // Stays hidden until Show has set the reservation; then both slide-in animations start
        // together.
        if (m_bShowReserved == false)
        {
            return;    // 何もしない
        }

        prvPlayAnimation(ANIM_BAR_IN);
        prvPlayAnimation(ANIM_BUTTON_IN);

        m_ShowState = ENUM_SHOW_STATUS.ST_MOVING_IN;
    }

    private void prvExec_MovingIn()
    {
        // Both animations must be done. Clearing the reservation here also drops any Show call
        // made during the slide-in.
        if (   prvIsEndAnimation(ANIM_BAR_IN)
            && prvIsEndAnimation(ANIM_BUTTON_IN))
        {
            m_bShowReserved = false;
            m_SaveWaitTime = Time.time;

            m_ShowState = ENUM_SHOW_STATUS.ST_SHOW;
        }
    }

    private void prvExec_Show()
    {
        if (m_bSelected)
        {
            return;
        }

        float waitSec = Time.time - m_SaveWaitTime;
        // If the hold began at 10.0 s, waitSec is exactly 3.0 at 13.0 s, which is not greater, so
        // the slide-out starts on the first frame after 13.0 s.
        if (waitSec > IDLE_WAIT_SEC)
        {

            prvPlayAnimation(ANIM_BAR_OUT);
            prvPlayAnimation(ANIM_BUTTON_OUT);

            m_ShowState = ENUM_SHOW_STATUS.ST_MOVING_OUT;
        }
    }

    private void prvExec_MovingOut()
    {
        if (   prvIsEndAnimation(ANIM_BAR_OUT)
            && prvIsEndAnimation(ANIM_BUTTON_OUT))
        {
            // Restarts the timer so the end wait measures from the end of the slide-out.
            m_SaveWaitTime = Time.time;

            m_ShowState = ENUM_SHOW_STATUS.ST_END_WAIT;
        }
    }

    private void prvExec_EndWait()
    {
        // BOX2D上での終了処理が描かれるのを待つためのウェイト
        // Animatorを上手く利用すればこんなごまかしのような処理がいらないようにできるのですが・・・

        float waitSec = Time.time - m_SaveWaitTime;
        // With END_WAIT_SEC at 0.01, the first frame more than 0.01 s after the slide-out returns
        // the state to hide.
        if (waitSec > END_WAIT_SEC )
        {
            m_ShowState = ENUM_SHOW_STATUS.ST_HIDE;
        }
    }

    public void Initialize(float i_ModeMenuY)
    {
        // インスタンス化
        m_goBody = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/NewNamekoDiscover/NewNamekoDiscoverRoot") );
        m_goBody.name = "NewNamekoDiscoverRoot";

        // Yをモードメニューより下になるように調整
        Vector3 posBody = m_goBody.transform.position;
        // The root goes 90 units below the given Y; for example, i_ModeMenuY 200 gives y 110.
        posBody.y = i_ModeMenuY + OFFSET_Y;
        m_goBody.transform.position = posBody;

        string SPRITE_RES_NAME = "common/common_" + LocalizeUtil.localizeSelectString();
        // Loads every sprite of the language-specific atlas, then picks the three it needs by
        // sprite name.
        Sprite[] spriteObjectList = Resources.LoadAll<Sprite>(SPRITE_RES_NAME); // 同一アトラス内のスプライトを一度に取得
        int nSpriteNum = spriteObjectList.Length;

        int nSpriteIdx;
        Sprite spriteObject;

        // Sprites with other names are skipped. A child whose sprite is not found keeps the
        // prefab's sprite.
        for (nSpriteIdx = 0; nSpriteIdx < nSpriteNum; nSpriteIdx++)
        {
            spriteObject = spriteObjectList[nSpriteIdx];

            // スプライト名取得(対象を絞る)。当然だが親オブジェクトの名称とスプライト名は異なる
            switch (spriteObject.name)
            {
                case SPRITE_NAME_BAR: prvSetSprite(GO_CHILD_NAME_BAR, spriteObject); break;
                case SPRITE_NAME_BUTTON_NORMAL: prvSetSprite(GO_CHILD_NAME_BUTTON, spriteObject); break;
                case SPRITE_NAME_BUTTON_SELECT: prvSetSprite(GO_CHILD_NAME_BUTTON_SELECT, spriteObject); break;
            }
        }

        //ボタンデータ追加
        GameObject goNewDiscover = prvGetChildGameObject(GO_CHILD_NAME_BUTTON);
        // This collider is what the raycast in IsHitButton hits.
        goNewDiscover.AddComponent<BoxCollider>();

        //選択不可
        GameObject goNewDiscoverSelect = prvGetChildGameObject(GO_CHILD_NAME_BUTTON_SELECT);
        // The selected variant stays hidden until ShowSelectButton swaps it in.
        goNewDiscoverSelect.SetActive(false);

        // 出現予約無し設定
        m_bShowReserved = false;
        m_ShowState = ENUM_SHOW_STATUS.ST_HIDE;

		//未選択
		m_bSelected = false;
    }

    public void Destroy()
    {
        // The null check and the reset to null make repeated Destroy calls do nothing.
        if (null != m_goBody)
        {
            GameObject goChild;
            goChild = prvGetChildGameObject(GO_CHILD_NAME_BUTTON);
            GameObject.Destroy( goChild.GetComponent<BoxCollider>() );

            GameObject.Destroy(m_goBody);
            m_goBody = null;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Each call runs one state handler, so the banner moves at most one state per frame.
        switch (m_ShowState)
        {
            case ENUM_SHOW_STATUS.ST_HIDE: prvExec_Hide(); break;
            case ENUM_SHOW_STATUS.ST_MOVING_IN: prvExec_MovingIn(); break;
            case ENUM_SHOW_STATUS.ST_SHOW: prvExec_Show(); break;
            case ENUM_SHOW_STATUS.ST_MOVING_OUT: prvExec_MovingOut(); break;
            case ENUM_SHOW_STATUS.ST_END_WAIT: prvExec_EndWait(); break;

            default: break;                         // ここには入らない。
        }
    }

    //! 新種発見演出開始
    public void Show()
    {
        // While fully shown, a new Show only restarts the hold timer. In any other state, it sets
        // the reservation that prvExec_Hide acts on once the state is hide.
        if (ENUM_SHOW_STATUS.ST_SHOW == m_ShowState)
        {
            m_SaveWaitTime = Time.time;
            return;     // すでに再生中なら出現時間を延長するだけ
        }

        m_bShowReserved = true;
    }

    public bool IsHitButton()
    {
        bool result = false;

        // Reacts only on the frame the left mouse button goes down, casting a ray from Camera.main
        // for up to 1000 units.
        if (!m_bSelected)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); // カメラの setting で mainが一致していること
                RaycastHit hit;
                const float DISTANCE = 1000.0f;

                GameObject goChild;
                goChild = prvGetChildGameObject(GO_CHILD_NAME_BUTTON);
                string goName = goChild.name;

                if (Physics.Raycast(ray, out hit, DISTANCE))
                {
                    // The hit is matched by name, so any collider on an object with the button
                    // child's name counts as a hit.
                    if (hit.collider.gameObject.name.Equals(goName))
                    {
                        result = true;
                    }
                }
            }
        }

        return (result);
    }

	/// <summary>
	/// アニメ無しでボタン表示制御
	/// </summary>
	public void ShowSelectButton()
	{
		// Ignored in every state but show. Once applied, m_bSelected stops the hold from timing
		// out, so the banner stays up.
		if (ENUM_SHOW_STATUS.ST_SHOW == m_ShowState)
		{
			//ノーマルボタン表示消去
			GameObject goNormal;
			goNormal = prvGetChildGameObject(GO_CHILD_NAME_BUTTON);
			goNormal.SetActive(false);
			
			//セレクトボタン表示
			GameObject goSelect;
			goSelect = prvGetChildGameObject(GO_CHILD_NAME_BUTTON_SELECT);
			goSelect.SetActive(true);

			//選択済みにする
			m_bSelected = true;
		}

	}
}
