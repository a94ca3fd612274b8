/*
 * Creates the top background image object from a localized common texture through
 * CreateGameObject.createObjectAuto; instances do no work, since init is empty.
 */
using UnityEngine;

/**
 * 　上部に領域を作り背景画像を入れる
 * 　カメラをUI領域分あけるの前にする必要あり
 * 
 */
public class BackGroundTexture : MonoBehaviour {
	
	
	public BackGroundTexture () {
		init ();
	}
	
	// Use this for initialization
	void init () {

	}

	public static void createBackGroundTexture() {

		string filePass = LocalizeUtil.localizeApp ("common/common");
		//親Objectの空GameObjectを生成
		float[] pos = {0.0f,600.0f,0.0f};
		CreateGameObject.createObjectAuto ("上部背景画像",filePass,true,640.0f,240.0f,0.0f,-320.0f,-120.0f, 0.0f,0.625f,0.3125f,0.1171875f,pos,0);

	}
	

}
