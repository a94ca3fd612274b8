/*
 * Shows a progress bar as a body object whose front child is stretched horizontally by a rate.
 * SetBarRate only stores the rate; Update and Initialize copy it into the front bar's X scale,
 * clamped to 0 to 1. Show toggles the renderers of the body and its direct children, and it does
 * nothing until Initialize has set the body.
 */
using UnityEngine;

/// <summary>
/// プログレスバー制御クラス.
/// </summary>
public class ProgressBarController{
	GameObject			m_ref_goBody;			// プログレスバー親
	GameObject			m_ref_goFrontBar;		// プログレスバー（前面）
	
	float				m_BarRate;				// バーの制御の割合
	bool				m_bShow;				// 表示フラグ

	public ProgressBarController()
	{
	}

	private void prvUpdateBar()
	{
		Vector3		vec3 = m_ref_goFrontBar.transform.localScale;
		// Only X is replaced, and it is clamped, so a rate of 1.3 draws a full bar and -0.2 an
		// empty one; Y and Z keep the prefab's scale.
		vec3.x = m_BarRate;
		if(0.0f > vec3.x)
		{
			vec3.x = 0.0f;
		}
		else if(1.00f < vec3.x)
		{
			vec3.x = 1.0f;
		}
		m_ref_goFrontBar.transform.localScale = vec3;
	}

	/// <summary>
	/// 初期化処理（プログレスバーのレンダーを非表示にしている）
	/// </summary>
	/// <param name="io_ProgressBody">プログレスバーのプレハブ</param>
	public void Initialize( GameObject io_ProgressBody)
	{
		m_ref_goBody = io_ProgressBody;

		// 名前でバーの前面を探す
		m_ref_goFrontBar = m_ref_goBody.transform.FindChild ("※プログレスバーFront").gameObject;
		
		// プログレスバーのレンダーを非表示にしている）
		Show (false, true);

		// バー表示の割合は０にしておく
		m_BarRate = 0.0f;
		// Show is forced here because m_bShow starts false, so a plain Show(false) would return
		// without hiding anything.
		prvUpdateBar();
	}
	
	/// <summary>
	/// 破棄処理（参照を解放する）
	/// </summary>
	public void Destroy()
	{
		// This only drops the references; the objects stay in the scene, and Show returns early
		// afterwards.
		m_ref_goBody = null;
		m_ref_goFrontBar = null;
	}
	
	/// <summary>
	/// 表示フラグによる制御
	/// </summary>
	/// <param name="i_bShow">プログレスバーを表示フラグ.</param>
	/// <param name="i_bForceChange">前回の状態に関わらず反映するかどうか.</param>
	public void Show(bool i_bShow, bool i_bForceChange = false)
	{
		if(null == m_ref_goBody)
		{
			return;
		}

		// ForceChangeがfalseの場合、前回の状態からフラグ変化がない場合は処理をスルー
		if(false == i_bForceChange && i_bShow == m_bShow)
		{
			return;
		}

		// Only direct children are toggled, and each of them, as well as the body, needs a
		// Renderer component.
		int			num = m_ref_goBody.transform.childCount;
		GameObject	ref_goChild;

		for (int i = 0; i < num; ++i) {
			ref_goChild = m_ref_goBody.transform.GetChild (i).gameObject;
			
			if (null == ref_goChild) {
				continue;
			}
			
			ref_goChild.GetComponent<Renderer> ().enabled = i_bShow;
		}

		m_ref_goBody.GetComponent<Renderer> ().enabled = i_bShow;
		
		m_bShow = i_bShow;
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	public void Update()
	{
		prvUpdateBar();
	}
	
	/// <summary>
	/// バー表示の割合をセット
	/// </summary>
	/// <param name="i_Rate">割合.</param>
	public void SetBarRate(float i_Rate)
	{
		m_BarRate = i_Rate;
	}
	
	/// <summary>
	/// バー表示の割合を取得
	/// </summary>
	/// <returns>割合.</returns>
	public float GetBarRate()
	{
		return m_BarRate;
	}
	
	
}
