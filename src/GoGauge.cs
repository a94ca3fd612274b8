/*
 * Drives a horizontal gauge bar whose visible width follows nowValue. Start runs init for the
 * defaults, takes the node and motion lists from the Scene_mode00 component on the same object,
 * and builds a textured quad for the gauge node. Every frame, Update shows either the gauge and
 * one sprite or a cross sprite, depending on whether nowValue is above zero. It then advances in
 * fixed 1/60 s steps, moving widthCur toward the target width. Each step writes the same ratio
 * into the quad's X scale and its UV width.
 */
using System;
using System.Collections;
using UnityEngine;

public class GoGauge : MonoBehaviour
{ 
	//------------------
	//ポジションの設定
	//------------------
	//赤ゲージのＵＶＸ
	private float sizeX;
	//赤ゲージのＵＶＹ
	private float sizeY;
	//赤ゲージのＵＶ幅
	private float sizeW;
	//赤ゲージのＵＶ高さ
	private float sizeH;

	//------------------
	//オブジェクト取得
	//------------------
	//ゲージの取得
	private NodeObject gauge;
	//オブジェクトの所得
	private ArrayList nodeObjectArray;
	//モーションの設定を取得
	private ArrayList motionItems;

	//------------------
	//ゲージの設定（アニメ）
	//------------------
	//アニメーションする
	public bool animate { get; set; }
	//値の最大値
	public int valueMax { get; set; }
	//今の値
	public int nowValue { get; set; }
	//いまの値に対しての変動値
	public float widthCur { get; set; }

	//------------------
	//ゲージの設定
	//------------------
	public int width { get; set; }

	//赤ゲージの位置
	public float texturleftX { get; set; }
	public float texturleftY { get; set; }

	//赤ゲージの幅
	public float texturWidth { get; set; }
	public float texturheight { get; set; }

	//-------------------
	//素材フォルダ
	//-------------------
	//フォルダ名前
	public string folerName { get; set; }
	//テクスチャのパス
	public string texturPath {get; set; }

	/// <summary>
	/// Sets the 1/60 s step and the defaults. valueMax and width are both 156, so valueToWidth maps
	/// a value to the same number of width units. texturPath is localized, for example
	/// "mode00/mode00_ja".
	/// </summary>
	void init(){
		fms = 1f / 60f;
		timeBuf = 0;
		deltaPosition = 0;
		
		//----------------------
		//共通なので隠しておく
		//----------------------
		//アニメーションしない
		animate = false;
		//ゲージの最大値
		valueMax = 156;
		//ゲージの現在値
		nowValue = 0;
		//値の変化を適応する
		widthCur = 0;

		//---------------------
		//共通なので隠しておく
		//---------------------
		//ゲージの幅
		width = valueMax;


		//----------------------
		//赤いゲージ
		//----------------------
		folerName = "mode00/";
		texturPath = LocalizeUtil.localizeApp(folerName + "mode00");
		
		//赤ゲージのテクスチャの位置
		texturleftX = 512;
		texturleftY = 288;
		//赤ゲージのテクスチャサイズ
		texturWidth = 156;
		texturheight = 12;
	}

	/// <summary>
	/// Order matters here. init must run before texturPath and texturheight are used below. The
	/// node "※ゲージ" must exist in the lists, or gauge is unusable in every later call.
	/// </summary>
	void Start ()
	{
		//初期化
		init ();
		//NodeObjectを取得
		nodeObjectArray = this.GetComponent<Scene_mode00>().nodeObjectArray;
		//MotionItemsのリストを取得
		motionItems = this.GetComponent<Scene_mode00>().motionItems;

		//------------------
		//Gauge赤
		//------------------
		//Gaugeの子供を判別
		gauge = ArrayUtil.getNodeObject (nodeObjectArray, "※ゲージ");
		//MeshFilterを張る(UnityGUICreateObから赤のポジションを張る)
		gauge.self.AddComponent(typeof(MeshFilter));
		//common共通（ＵＶ座標）
		sizeX = 512.0f / 1024.0f;
		// These are the pixel rectangle 512,288 with size 156×12, divided by the 1024 texture
		// size. That gives UVs of 0.5, 0.28125, 0.15234375 and 0.01171875, the same pixel values
		// init stores.
		sizeY = 288.0f / 1024.0f;
		sizeW = 156.0f / 1024.0f;
		sizeH = 12.0f / 1024.0f;
		gauge.self = CreateGameObject.createTexturAgain(
						   gauge.self, texturPath,
						   true, 
						   312, 
						   texturheight*2, 
						   0, 
						   -312, 
						   -12, 
					       sizeX,
					       sizeY,
					       sizeW,
					       sizeH
					       );
		
		//モデルを縮小する
		Vector3 scaleVec;
		scaleVec = new Vector3(1.0f, gauge.self.transform.localScale.y, gauge.self.transform.localScale.z);
		gauge.self.transform.localScale = scaleVec;

		//現在値
		float inputValue;
		// 10/156 ≈ 0.0641, so the bar starts as a short sliver. Update only replaces it once
		// nowValue is above 0.
		inputValue = 1.0f / 156.0f * 10f;
		
		scaleVec = new Vector3(inputValue, gauge.self.transform.localScale.y, gauge.self.transform.localScale.z);
		gauge.self.transform.localScale = scaleVec;
		moveSizeWidth (gauge.self, inputValue);
	}



	//時間変数
	float timeBuf;
	//更新間隔
	float fms;
	//モデルを動かすのに必要な値
	float deltaPosition;
	
	void Update ()
	{
		//移動値の測定
		deltaPosition = Time.deltaTime;
		//--------------
		// 赤いゲージの変化
		//--------------
		if(nowValue <= 0){
			// This runs every frame, not only when nowValue changes, so the visible sprites always
			// track the current value.
			gauge.self.GetComponent<Renderer>().enabled = false;
			visibleCrossed();
		}
		else {
			gauge.self.GetComponent<Renderer>().enabled = true;
			visiblenamekoSan();
		}
		timeBuf += deltaPosition;
		// Example: a 0.05 s frame adds 0.05 to timeBuf, which gives three 1/60 s steps with about
		// 0.0000 s left over. A slow frame therefore catches up with several steps instead of one
		// large one.
		while(timeBuf >= fms){
			if(timeBuf >= fms){
				timeBuf -= fms;
				if(nowValue > 0){
					float toValue;
					
					toValue = valueToWidth(nowValue);
					if(animate){
						float val;
						// Each step closes 1/14 of the remaining gap. From 0 toward 140 the steps
						// go 10, then about 9.29, and so on. Once the gap is 14 or less, |val| ≤ 1
						// and the width snaps to the target.
						val = (toValue - widthCur) / 14;
						if(Math.Abs(val) > 1){
							//変化量を追加。
							widthCur = widthCur + val;
						}else{
							//現在値で固定
							widthCur = toValue;
						}
					} else {
						//現在値で固定
						widthCur = toValue;
					}
					float inputValue;
					// widthCur is not capped by valueToWidth, so the ratio is clamped here. A
					// value of 200 gives 200/156, which is capped to 1.0.
					inputValue = widthCur / 156;
					if(inputValue > 1.0f){
						inputValue = 1.0f;
					}
					Vector3 scaleVec = new Vector3(inputValue, gauge.self.transform.localScale.y, gauge.self.transform.localScale.z);
					gauge.self.transform.localScale = scaleVec;
					// Scale and UV width shrink by the same ratio, so the texture is cut off
					// rather than squeezed.
					moveSizeWidth(gauge.self, inputValue);
				}
			}
		}
	}

	/// <summary>
	/// Negative input becomes 0. Values above valueMax are stored unchanged.
	/// </summary>
	private void setValue(int inputValue){
		if(inputValue < 0){
			nowValue = 0;
		}else if(inputValue == valueMax){
			nowValue = valueMax;
		}else{
			nowValue = inputValue;
		}
	}
	
	/// <summary>
	/// Without animation, widthCur jumps to the target at once, so Update's easing has nothing left
	/// to do.
	/// </summary>
	private void setValueWithAnimate(int inputValue, bool animeteVal){
		setValue(inputValue);
		animate = animeteVal;
		if(!animate){
			widthCur = valueToWidth(inputValue);
		}
	}
	
	/// <summary>
	/// Example with width and valueMax both 156: an input of 78 gives 156*78/156 = 78 in integer
	/// division, then 78.5 is cast back to 78.
	/// </summary>
	private float valueToWidth(int inputValue){
		if(inputValue == valueMax){
			return width;
		}
		int size;
		size = (int)((width * inputValue) / valueMax + 0.5f);
		// Any positive value gets at least 1 unit, so a small but nonzero value never draws as
		// empty.
		if(size == 0 && inputValue > 0){
			size = 1;
		}
		return size;
	}
	////////////////////////////
	//バーの処理
	////////////////////////////

	/*
	 * ×を表示して、なめこさんを非表示にする
	 * 再生中のモーションは停止する
	 */
	private void visibleCrossed(){
		//名前からオブジェクトを取得 ※なめこさんのゲージの子供かつスプライト
		NodeObject gomi;
		gomi = ArrayUtil.getNodeObject(nodeObjectArray, "・×");

		gomi.self.GetComponent<Renderer>().enabled = true;
		
		//名前からオブジェクトを取得 ※なめこさんのゲージの子供かつスプライト
		NodeObject namkoSan;
		namkoSan = ArrayUtil.getNodeObject(nodeObjectArray, "・なめこさん");
		namkoSan.self.GetComponent<Renderer>().enabled = false;
		
		SceneWorkUtil sceneWorkUtil = new SceneWorkUtil();
		
		// モーションにモーションコントロールを埋め込んだ処理
		MotionModel searchMotionItemSp = sceneWorkUtil.searchMotionItems (motionItems, "・なめこさん奮闘");
		MotionValue mv = searchMotionItemSp.m_ValueArray [0];
		// The motion is only removed while its first value reports it as playing, so calling this
		// every frame does not stop it again and again.
		if (mv.movedFlg) {
			//再生中なので再生中状態を解除した上で、設定したモーションを停止する
			sceneWorkUtil.removeMotionTimer (searchMotionItemSp);
		}
		sceneWorkUtil = null;
		
	}

	
	//なめこさんのポジションを持って、
	//なめこさんのアニメーションをセットする
	/*
	 * なめこさんを表示して、×を非表示にする
	 */
	private void visiblenamekoSan(){
		//名前からオブジェクトを取得 ※なめこさんのゲージの子供かつスプライト
		NodeObject namkoSan;
		namkoSan = ArrayUtil.getNodeObject(nodeObjectArray, "・なめこさん");

		SceneWorkUtil sceneWorkUtil = new SceneWorkUtil();
		
		// モーションにモーションコントロールを埋め込んだ処理
		MotionModel searchMotionItemSp = sceneWorkUtil.searchMotionItems (motionItems, "・なめこさん奮闘");
		MotionValue mv = searchMotionItemSp.m_ValueArray [0];
		// Targets are re-bound and the timer is set only when the motion is not flagged as
		// playing, so it is not restarted each frame.
		if (!mv.movedFlg) {
			foreach( MotionControl item in mv.moveMotions){
				item.setTarget(namkoSan);
			}
			//再生していないので読み込む
			sceneWorkUtil.setMotionTimer (searchMotionItemSp);
		}


		namkoSan.self.GetComponent<Renderer>().enabled = true;
		
		//名前からオブジェクトを取得 ※なめこさんのゲージの子供かつスプライト
		NodeObject gomi;
		gomi = ArrayUtil.getNodeObject(nodeObjectArray, "・×");
		gomi.self.GetComponent<Renderer>().enabled = false;
		
		sceneWorkUtil = null;
		
	}
	
	//--------------------------
	//サイズを変化させる処理
	//--------------------------
	void moveSizeWidth (GameObject m_Body, float scaleX)
	{
		// This edits the mesh held in sharedMesh. Mesh.uv returns a copy, so the edited array must
		// be written back.
		MeshFilter meshFilter = m_Body.GetComponent<MeshFilter>();
		Mesh workMesh = meshFilter.sharedMesh;
		Vector2[]	map = workMesh.uv;
		
		//UVのサイズ計算
		float size;
		// Example: scaleX 0.5 gives size 0.076171875. Vertices 1 and 3 then get U equal to vertex
		// 0's U plus that size.
		size = 0.15234375f * scaleX;          //大きさを調整
		//文字の縦叉は横
		map[1].x = map[0].x + size;
		map[3].x = map[0].x + size;
		workMesh.uv = map;
		meshFilter.sharedMesh = workMesh;
	}
}
