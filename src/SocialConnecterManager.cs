using UnityEngine;

/// <summary>
/// シェアボタン(※ＳＮＳ)の管理
/// Finds a tap on the share button, hands the text and URL to the share plug-in and waits until
/// the plug-in calls back (iosCallbackSnsEnd on the scene) that the share has ended.
/// </summary>
public class SocialConnecterManager
{
	public enum SNS_STATE
	{
		NONE,	// シェアしていない
		WAITE,	// シェア画面の終了待ち
		END,	// シェア終了
	}

	private const string SNS_BUTTON_NAME = "※ＳＮＳ";

	private GameObject m_goButton = null;
	private SNS_STATE m_State = SNS_STATE.NONE;
	private bool m_bHit = false;
	private bool m_bEndTold = false;

	/// <summary>
	/// 初期化：ボタンの画像に当たり判定を付ける
	/// </summary>
	public void init()
	{
		m_State = SNS_STATE.NONE;
		m_bHit = false;
		m_goButton = GameObject.Find(SNS_BUTTON_NAME);
		if (null == m_goButton) {
			return;
		}
		addCollider(m_goButton.transform);
	}

	private void addCollider(Transform i_Parent)
	{
		foreach (Transform child in i_Parent) {
			if (null != child.gameObject.GetComponent<MeshFilter>() && null == child.gameObject.GetComponent<BoxCollider>()) {
				child.gameObject.AddComponent<BoxCollider>();
			}
			addCollider(child);
		}
	}

	/// <summary>
	/// 毎フレーム：ボタンが押されたか調べる
	/// </summary>
	public void update()
	{
		m_bHit = false;
		// END is told for one frame only: the callers turn input back on once, then it is NONE.
		if (SNS_STATE.END == m_State) {
			if (m_bEndTold) {
				m_State = SNS_STATE.NONE;
			}
			m_bEndTold = true;
		}
		if (null == m_goButton || !m_goButton.activeSelf || SNS_STATE.WAITE == m_State) {
			return;
		}
		if (!Input.GetMouseButtonDown(0)) {
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000)) {
			for (Transform t = hit.collider.transform; t != null; t = t.parent) {
				if (t.gameObject == m_goButton) {
					m_bHit = true;
					break;
				}
			}
		}
	}

	public bool isHit()
	{
		return m_bHit;
	}

	/// <summary>
	/// シェア開始：文章とURLをプラグインに渡して終了を待つ
	/// </summary>
	public void startShare(string i_Text, string i_Url)
	{
		m_bHit = false;
		m_State = SNS_STATE.WAITE;
		SocialConnector.Share(i_Text + " " + i_Url);
	}

	public SNS_STATE getState()
	{
		return m_State;
	}

	/// <summary>
	/// ボタンの表示・非表示(非表示の間は押せない)
	/// </summary>
	public void isVisble(bool i_Visible)
	{
		if (null != m_goButton) {
			m_goButton.SetActive(i_Visible);
		}
	}

	/// <summary>
	/// プラグインからのシェア終了通知
	/// </summary>
	public void iosCallbackSnsEnd()
	{
		m_State = SNS_STATE.END;
		m_bEndTold = false;
	}
}
