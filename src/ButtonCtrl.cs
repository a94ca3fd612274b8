/*
 * Drives a two-state button made of two scene objects sharing a name prefix: Initialize finds
 * them, the Change methods switch which renderer is visible, and IsHit accepts a raycast only
 * while the enabled look is showing.
 */
using UnityEngine;

public class ButtonCtrl {

	private GameObject m_ref_goEnabled;	//[in]
	private GameObject m_ref_goSelected;    //[in]
	private Renderer m_ref_rEnabled;    //[in]
	private Renderer m_ref_rSelected;   //[in]


	public ButtonCtrl()
	{
	}


	public void Initialize(string i_Name)
	{
		//オブジェクトを探してから使用しやすくセット

		m_ref_goEnabled = GameObject.Find(i_Name + ":有効");
		m_ref_goSelected = GameObject.Find(i_Name + ":選択");
		// GameObject.Find returns null when no active object has that name, so both objects must
		// exist and be active here or these lines throw.
		m_ref_rEnabled = m_ref_goEnabled.GetComponent<Renderer>();
		m_ref_rSelected  = m_ref_goSelected.GetComponent<Renderer>();
		
		// ボタン情報追加
		m_ref_goEnabled.AddComponent<BoxCollider>();	// ボックスコライダー

	}

	// 親切り替え
	public void ShowParent(bool i_bShow)
	{
		// px==parent
		if (i_bShow==true && !m_ref_goEnabled.activeSelf) {
			// Offから変更したら、エリア表示スキ＆状態変更
			this.ChangeEnabled();

		}
		m_ref_goEnabled.SetActive(i_bShow);
		m_ref_goSelected.SetActive(i_bShow);

	}



	// 表示切り替え
	// 有効ボタンを表示状態にする
	public void ChangeEnabled()
	{
		m_ref_rEnabled.enabled = true;
		m_ref_rSelected.enabled = false;
	}
	
	// 選択ボタンを表示状態にする
	public void ChangeSelected()
	{
		m_ref_rEnabled.enabled = false;
		m_ref_rSelected.enabled = true;
	}

	// ヒットテスト
	// 対象のボタン　=　画面から見た有効ボタンである
	// @param i_RaycastHit　画面をクリックした時に通ったTransform情報
	// @return		ヒット判定。true:今回のボタン
	public bool IsHit(RaycastHit i_RaycastHit)
	{
		bool bRet = false;
		// Matching is by name, so any other object with the same name as the enabled object also
		// counts as a hit.
		if (m_ref_rEnabled.enabled == true) {
			// 有効側が表示されているときだけボタンが有効
			bRet = i_RaycastHit.collider.gameObject.name.Equals(m_ref_goEnabled.name);
		}
		return bRet;
	}
}
