// =============================================================
// PMNumberManager.cs(7 Seg LED数字表示マネージャ)
// =============================================================
using UnityEngine;
using System.Collections.Generic;

// -------------------------------------------------------------
// class:PMNumberManager
// brief:7 Seg LED数字の表示マネージャクラス
// -------------------------------------------------------------
public class PMNumberManager : PMOneDrawMeshManagerBase {

	/// <summary>
	/// One drawn instance of an animation sequence: the sprite slots it holds in refAnimObj's
	/// shared mesh, indexed by frame unit in _updateFrame, plus where and how to draw them. add
	/// starts it at frame 1.
	/// </summary>
	class EffPlayerParam {
		public	SpriteMeshParam[]		spmParam {get;set;}			//エフェクト用描画ステート
		public	PMOneDrawMeshManagerBase.AnimObjData		refAnimObj {get;set;}		//参照エフェクトオブジェクト
		public	RaAnimData.AnimSeq					seq {get;set;}				// 参照アニメーションデータ
		public	int									frame {get;set;}			// 現在フレーム
		public	float								timeBuf {get;set;}			// 時間バッファ
		public	Vector2								basePos {get;set;}			// 基準位置
		public	float								offsetZ {get;set;}			// 深度オフセット
		public	bool								isFlipX {get;set;}			// xフリップ
		public	bool								isFlipY {get;set;}			// yフリップ
		public	bool								isUVReverse {get;set;}		// UV反転
		public	bool								isRemove {get;set;}
		public	float								scale {get;set;}
	}
	/// <summary>
	/// Passed to the base constructor as the first and step sprite counts for each mesh object's
	/// buffer.
	/// </summary>
	private const int ADD_SPRITE_NUM_FIRST = 50;
	private const int ADD_SPRITE_NUM_STEP = 20;
	
	class PlayerParam {
		public	List<EffPlayerParam>	effect {get;set;}
	}
	/// <summary>
	/// Both maps use the InitParam names as keys; each list holds the instances drawn into that
	/// key's mesh, in add order.
	/// </summary>
	private Dictionary<string, List<EffPlayerParam> > m_PLayerList;	//プレイヤーリスト
	private Dictionary<string, PMOneDrawMeshManagerBase.AnimObjData> m_AnimObjData;	//アニメーションデータ

	// 初期化パラメータ
	public class InitParam {
		/// <summary>
		/// name keys both maps and names the GameObject with a leading underscore; shader and
		/// texture make one new material per mesh object.
		/// </summary>
		public string			name { get; set; }
		public RaAnimData		animData { get; set; }
		public Shader			shader { get; set; }
		public Texture			texture { get; set; }	
	}

	//---------------------------------------------------------
	// func:constructor
	// brief:コンストラクタ
	//---------------------------------------------------------
	private PMNumberManager(float i_fZ, Dictionary<string, PMOneDrawMeshManagerBase.AnimObjData> i_AnimObjData) :
	base("PMNumberManager", i_fZ, ADD_SPRITE_NUM_FIRST, ADD_SPRITE_NUM_STEP) {
		// Private: instances come only from initialize, after it has built every mesh object. Each
		// one gets its sprite buffer, is moved to the body's position and parented under m_Body,
		// and gets an empty instance list under the same key.
		m_PLayerList = new Dictionary<string, List<EffPlayerParam> >();
		m_AnimObjData = i_AnimObjData;
		
		foreach(KeyValuePair<string, AnimObjData> it in m_AnimObjData) {
			//スプライトバッファを確保
			_addSpriteBuffer(it.Value);
			//本体の子オブジェクト化しとく
			GameObject go = it.Value.gameObject;
			go.transform.position = m_Body.transform.position;	
			go.transform.parent = m_Body.transform;	
			//リスト作成
			m_PLayerList.Add(it.Key, new List<EffPlayerParam>());
		}
	}

	// 名前から所属animobjとPlayerParamを求める
	bool _findAnimPlayerParamList(out AnimObjData o_AnimObjData, out List<EffPlayerParam> o_PlayerParam, string i_AnimKey) {
		// Picks the first mesh object, in dictionary order, whose animation data has a sequence
		// named i_AnimKey, and returns it with its instance list. When no mesh object has the
		// name, both outs are null and the result is false.
		bool bResult = false;
		o_AnimObjData = null;
		o_PlayerParam = null;
		
		foreach(KeyValuePair<string, PMOneDrawMeshManagerBase.AnimObjData> it in m_AnimObjData) {
			PMOneDrawMeshManagerBase.AnimObjData animObjData = it.Value;
			RaAnimData animData = animObjData.animData;
			RaAnimData.AnimSeq animSeq = animData.getSeqData(i_AnimKey);
			if(animSeq != null) {
				bResult = m_PLayerList.TryGetValue(it.Key, out o_PlayerParam);
				if(bResult) {
					o_AnimObjData = animObjData;
				}
				break;
			}
		}
		
		return bResult;
	}

	/// <summary>
	/// Writes one instance's current frame into the vertex, color and UV arrays shared by every
	/// instance of its mesh object; _updateTriangles later copies those arrays into the Mesh. Frame
	/// unit i uses slot spmParam[i], and after each mesh unit, drawn or not, the depth moves by
	/// Z_STEP so every unit gets its own z.
	/// </summary>
	private void _updateFrame(EffPlayerParam io_EffPlayerParam) {
		EffPlayerParam	pParam = io_EffPlayerParam;		
		Vector2		basePos = pParam.basePos;
		AnimObjData	animObjData = pParam.refAnimObj;
		
		// エリアアクセス用テンポラリ
		Vector3[] v = animObjData.vertices;
		Color[] c = animObjData.colors;
		Vector2[] u = animObjData.UVs;
		
		// 現在フレームのアニメーションデータ
		float offsetZ = pParam.offsetZ;
		RaAnimData.AnimSeq animSeq = pParam.seq;
		int numFrameUnit = animSeq.frameList.Length;
		// Shrinks every UV rectangle inward by 0.001 on each side; the reversed-UV branches below
		// write exact edges without it.
		float guardUVSize = 0.001f;
		
		//シーケンス更新
		for(int i=0;i<numFrameUnit;i++) {
			Dictionary<int, RaAnimData.FrameParamBase> dic = animSeq.frameList[i];
			RaAnimData.FrameParamBase result = null;
			
			// A unit with no entry for the current frame leaves its slot, including isEnable, as
			// it was.
			if(dic.TryGetValue(pParam.frame, out result)) {
				switch(result.classType) {
				case RaAnimData.FrameParamBase.TYPE.T_MESH: {
					RaAnimData.FrameParamMesh frameMesh = (RaAnimData.FrameParamMesh)result;
					PMOneDrawMeshManagerBase.SpriteMeshParam spMesh = pParam.spmParam[i];
					
					spMesh.isEnable = frameMesh.isEnable;
					
					if(spMesh.isEnable) {
						// Each slot owns four consecutive vertices in LT, RT, LB, RB order; slot 5
						// starts at 5<<2 = 20 and covers 20 to 23.
						int sti = spMesh.spriteIndex<<2;
						
						//Mesh Vertices
						v[sti].x = frameMesh.vertexLT.x;
						// Y is negated as it is copied, so a positive y in the animation data
						// lands below the base position.
						v[sti].y = -frameMesh.vertexLT.y;
						v[sti+1].x = frameMesh.vertexRT.x;
						v[sti+1].y = -frameMesh.vertexRT.y;
						v[sti+2].x = frameMesh.vertexLB.x;
						v[sti+2].y = -frameMesh.vertexLB.y;
						v[sti+3].x = frameMesh.vertexRB.x;
						v[sti+3].y = -frameMesh.vertexRB.y;
						
						//UV
						u[sti].x = guardUVSize + frameMesh.beginU;
						// V becomes 1 - v for Unity's bottom-origin UVs; with beginV 0.25 and endV
						// 0.5 the top edge gets 0.749 and the bottom edge 0.501.
						u[sti].y = -guardUVSize + 1f - frameMesh.beginV;
						u[sti+1].x = -guardUVSize + frameMesh.endU;
						u[sti+1].y = -guardUVSize + 1f - frameMesh.beginV;
						u[sti+2].x = guardUVSize + frameMesh.beginU;
						u[sti+2].y = guardUVSize + 1f - frameMesh.endV;
						u[sti+3].x = -guardUVSize + frameMesh.endU;
						u[sti+3].y = guardUVSize + 1f - frameMesh.endV;
						
						//フリップ
						if(pParam.isFlipX) {
							// Mirrors around the sprite's own origin, before scale and base
							// position, by swapping each row's left and right vertex and negating
							// x; with isUVReverse the U ends swap as well.
							Vector2 tv = v[sti];
							v[sti].x = -v[sti+1].x;
							v[sti].y = v[sti+1].y;
							v[sti+1].x = -tv.x;
							v[sti+1].y = tv.y;
							Vector2 tv2 = v[sti+2];
							v[sti+2].x = -v[sti+3].x;
							v[sti+2].y = v[sti+3].y;
							v[sti+3].x = -tv2.x;
							v[sti+3].y = tv2.y;
							if(pParam.isUVReverse) {
								u[sti].x = frameMesh.endU;
								u[sti+1].x = frameMesh.beginU;
								u[sti+2].x = frameMesh.endU;
								u[sti+3].x = frameMesh.beginU;
							}
						}
						
						// Same for the vertical axis: top and bottom vertices swap and y is
						// negated; both flips can apply together.
						if(pParam.isFlipY) {
							Vector2 tv = v[sti];
							v[sti].x = v[sti+2].x;
							v[sti].y = -v[sti+2].y;
							v[sti+2].x = tv.x;
							v[sti+2].y = -tv.y;
							Vector2 tv2 = v[sti+1];
							v[sti+1].x = v[sti+3].x;
							v[sti+1].y = -v[sti+3].y;
							v[sti+3].x = tv2.x;
							v[sti+3].y = -tv2.y;
							if(pParam.isUVReverse) {
								u[sti].y = 1f - frameMesh.endV;
								u[sti+1].y = 1f - frameMesh.endV;
								u[sti+2].y = 1f - frameMesh.beginV;
								u[sti+3].y = 1f - frameMesh.beginV;
							}
						}
						
						// Scaling happens around the origin before basePos is added, so scale 2
						// doubles the sprite's size while basePos stays where it is.
						v[sti].x *= pParam.scale;
						v[sti+1].x *= pParam.scale;
						v[sti+2].x *= pParam.scale;
						v[sti+3].x *= pParam.scale;
						v[sti].y *= pParam.scale;
						v[sti+1].y *= pParam.scale;
						v[sti+2].y *= pParam.scale;
						v[sti+3].y *= pParam.scale;
						
						//アニメの基準位置足しこみ
						v[sti].x += basePos.x;
						v[sti].y += basePos.y;
						v[sti+1].x += basePos.x;
						v[sti+1].y += basePos.y;
						v[sti+2].x += basePos.x;
						v[sti+2].y += basePos.y;
						v[sti+3].x += basePos.x;
						v[sti+3].y += basePos.y;

						//深度は一応オフセットを入れる
						v[sti].z = v[sti+1].z = v[sti+2].z = v[sti+3].z = offsetZ;
						//αを代入
						c[sti].a = c[sti+1].a = c[sti+2].a = c[sti+3].a = frameMesh.alpha;
					}
					//深度を少しづつ手前に
					offsetZ -= Z_STEP;
				}break;
				// Event entries have nothing to draw and are skipped.
				case RaAnimData.FrameParamBase.TYPE.T_EVENT: {
				}break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the keys of every mesh object, an emptied one too, so removed instances stop
	/// drawing. i_Delta is not read, and the frame never advances here.
	/// </summary>
	Dictionary<string, bool> _updateAnimation(float i_Delta) {	//まずUV&MESH更新
		Dictionary<string, bool> result = new Dictionary<string, bool>();
		
		//keyが置いてある場所(animObjData)ごとにループ
		foreach(KeyValuePair<string, List<EffPlayerParam> > it in m_PLayerList) {
			result.Add(it.Key, true);
			//今回更新するeffectobjectがあるanimの名前が入ったリスト
			foreach(EffPlayerParam obj in it.Value) {
				bool updateResult = false;
				updateResult = true;
				if(updateResult) {
					_updateFrame(obj);
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Rebuilds the triangles of each mesh object in the map; one with no instances gets none.
	/// </summary>
	void _updateTriangles(Dictionary<string, bool> i_UpdateMap) {//インデックスバッファの更新
		foreach(KeyValuePair<string, bool> it in i_UpdateMap) {
			AnimObjData eff = null;
			if(m_AnimObjData.TryGetValue(it.Key, out eff)) {
				
				List<EffPlayerParam> objs = null;
				if(m_PLayerList.TryGetValue(it.Key, out objs)) {
					//メッシュオブジェクト参照
					Mesh meshRef = eff.meshFilter.sharedMesh;
					// The index list is rebuilt from scratch on each call, so dropping an instance
					// from its list is enough to stop drawing it.
					List<int> triangles = new List<int>();
					
					//三角形更新
					foreach(EffPlayerParam obj in objs) {
						__addTriangles(triangles, obj.spmParam);
					}
					
					//頂点＋頂点色＋UV＋三角
					meshRef.vertices = eff.vertices;
					meshRef.colors = eff.colors;
					meshRef.uv = eff.UVs;
					meshRef.triangles = triangles.ToArray();
				}
			}
		}
	}

	// indexBuffer追加
	void __addTriangles(List<int> io_List, SpriteMeshParam[] i_SpMeshParam) {
		//トライアングルを入れていく
		foreach(SpriteMeshParam spm in i_SpMeshParam) {
			// Each enabled slot adds its six indices, two triangles for one quad; disabled slots
			// add none, so their quads are not drawn.
			if(spm.isEnable) {
				io_List.Add(spm.triangles[0]);
				io_List.Add(spm.triangles[1]);
				io_List.Add(spm.triangles[2]);
				io_List.Add(spm.triangles[3]);
				io_List.Add(spm.triangles[4]);
				io_List.Add(spm.triangles[5]);
			}
		}
	}

	//---------------------------------------------------------
	// func:initialize
	// brief:初期化を行う
	//
	// param:i_fZ(深度)
	// param:i_InitParam(初期化パラメータ)
	//---------------------------------------------------------
	public static void initialize(float i_fZ, List<InitParam> i_InitParam) {
	
		// Builds one GameObject per InitParam with a MeshFilter, a MeshRenderer, a new empty Mesh
		// and a new Material from its shader and texture; a repeated name makes Dictionary.Add
		// throw before any manager is created.
		Dictionary<string, PMOneDrawMeshManagerBase.AnimObjData> dic = new Dictionary<string, PMOneDrawMeshManagerBase.AnimObjData>();
		foreach(InitParam it in i_InitParam) {
			AnimObjData animObjData = new AnimObjData();
			animObjData.animData = it.animData;
			
			Texture texture = it.texture;
			
			//メッシュオブジェクトを作る
			animObjData.gameObject	= new GameObject("_" + it.name);
			// The mesh is created and owned here. destroy() later removes it with the GameObject.
			animObjData.meshFilter	= (MeshFilter)animObjData.gameObject.AddComponent(typeof(MeshFilter));			//インスタンスのみ
			animObjData.gameObject.AddComponent(typeof(MeshRenderer));						//レンダラー追加
			Mesh	mesh			= new Mesh();								//メッシュ作る。
			mesh.name = animObjData.gameObject.name;							//メッシュ名つける
			animObjData.meshFilter.sharedMesh	= mesh;						//Mesh想定
			
			// マテリアル作って
			Material m			= new Material(it.shader);					//マテリアルはコードで作る
			m.mainTexture		= texture;									//テクスチャ指定
			animObjData.gameObject.GetComponent<Renderer>().material	= m;	//登録
			
			dic.Add(it.name, animObjData);
		}

		// An existing manager is destroyed only after the new mesh objects exist, then replaced;
		// getInstance returns null until the first call.
		if(m_Instance != null) {
			m_Instance.destroy();
			m_Instance = null;
		}
		m_Instance = new PMNumberManager(i_fZ, dic);
		
	}

	//---------------------------------------------------------
	// func:getInstance
	// brief:クラスのインスタンスを得る
	//
	// return:クラスのインスタンス
	//---------------------------------------------------------
	static PMNumberManager	m_Instance = null;
	public static PMNumberManager	getInstance() { return m_Instance; }
	
	//---------------------------------------------------------
	// func:destructor
	// brief:デストラクタ
	//---------------------------------------------------------
	~PMNumberManager() {
	}

	//---------------------------------------------------------
	// func:destroy
	// brief:破棄処理
	//---------------------------------------------------------
	public override void destroy() {
		// 各ユーザにて自分なりにdestroyして下さい
		if(m_PLayerList != null) {
			// After this the maps are null, so update, add and removeAll throw on this instance;
			// initialize builds a fresh one.
			m_PLayerList.Clear();
			m_PLayerList = null;
		}
		if(m_AnimObjData != null) {
			foreach(KeyValuePair<string,PMOneDrawMeshManagerBase.AnimObjData> it in m_AnimObjData) {
				if(null != it.Value.gameObject) {
					// Mesh and Material were created with new in initialize and are not destroyed
					// along with the GameObject, so each is destroyed explicitly.
					GameObject.Destroy(it.Value.meshFilter.sharedMesh);
					GameObject.Destroy(it.Value.gameObject.GetComponent<Renderer>().sharedMaterial);
					GameObject.Destroy(it.Value.gameObject);
				}
			}
			m_AnimObjData.Clear();
			m_AnimObjData = null;
		}

		base.destroy();
	}

	//---------------------------------------------------------
	// func:update
	// brief:更新処理
	//---------------------------------------------------------
	public void update(float i_Delta) {
		// Call after adds and removals for them to show: it rewrites every instance's vertices,
		// then rebuilds each mesh's triangles and pushes the arrays into the Mesh.
		Dictionary<string, bool> updateResult = _updateAnimation(i_Delta);	//まずUV&MESH更新
		
		// メッシュをmeshFilterに適用するトライアングル以外の処理をここに挟み込みます
		
		_updateTriangles(updateResult);	//インデックスバッファの更新
	}

	// 追加(NumberManagerはscaleを使ってるね)
	public bool add(string i_AnimKey, Vector2 i_Pos, float i_OffsetZ, float scale) {
		return add(i_AnimKey, i_Pos, i_OffsetZ, scale, false, false, false);
	}
	
	//---------------------------------------------------------
	// func:add
	// brief:アニメデータを追加
	//
	// param:i_AnimKey(アニメーション名)
	// param:i_Pos(再生座標)
	// param:i_OffsetZ(奥行きオフセット)
	// param:i_bFlipX(x軸反転)
	// param:i_bFlipY(y軸反転)
	// param:i_bUVReverse(uv軸反転)
	// return:結果
	//---------------------------------------------------------
	public bool add(string i_AnimKey, Vector2 i_Pos, float i_OffsetZ, float scale, bool i_bFlipX, bool i_bFlipY, bool i_bUVReverse) {
		// Finds the mesh object that holds i_AnimKey, takes sprite slots for it via
		// _createSpriteMeshParams, writes frame 1 into the shared arrays at once and appends the
		// instance; the Mesh shows it only after the next update. Returns false and adds nothing
		// when no mesh object holds the key.
		bool bResult = false;
		
		AnimObjData animObjData = null;
		List<EffPlayerParam> _PlayerParam = null;
		if(_findAnimPlayerParamList(out animObjData, out _PlayerParam, i_AnimKey)) {
			EffPlayerParam	pParam = new EffPlayerParam();
			
			//アニメデータ取得
			RaAnimData	animData = animObjData.animData;
			pParam.seq = animData.getSeqData(i_AnimKey);
			pParam.frame = 1;				//フレーム初期化
			pParam.timeBuf = 0f;			//時間バッファ初期化
			pParam.offsetZ = i_OffsetZ;		//オフセットを代入 
			pParam.isFlipX = i_bFlipX;		//フリップx
			pParam.isFlipY = i_bFlipY;		//フリップy
			pParam.isUVReverse = i_bUVReverse;		//UV反転
			pParam.refAnimObj = animObjData;		//参照エフェクトオブジェクト
			pParam.isRemove = false;			//削除フラグ添加
			pParam.basePos = i_Pos;			//基準位置
			pParam.spmParam = _createSpriteMeshParams(animObjData);	//スプライトメッシュ用データ作成
			pParam.scale = scale;			//表示倍率設定
			
			_updateFrame(pParam);
			
			//リストに登録
			_PlayerParam.Add(pParam);
			
			bResult = true;
		}
		
		return bResult;
	}

	//---------------------------------------------------------
	// func:removeAll
	// brief:表示中のものをすべて消す
	//---------------------------------------------------------
	public void removeAll() {
		
		// Every slot of every instance goes back onto its mesh object's freeSpriteIndex stack,
		// enabled or not, before the lists are emptied; the next update then gives each mesh no
		// triangles.
		foreach(KeyValuePair<string, List<EffPlayerParam> > lists in m_PLayerList) {
			foreach(EffPlayerParam seq in lists.Value) {
				AnimObjData animObjData = seq.refAnimObj;
				
				//スプライトデータを解放
				SpriteMeshParam[] spmParam = seq.spmParam;
				foreach(SpriteMeshParam spm in spmParam) {
					animObjData.freeSpriteIndex.Push(spm.spriteIndex);
				}
			}
			lists.Value.Clear();
		}
	}
	public RaAnimSprite createEffectSprite(string i_AnimKey, string i_SpriteName, RaAnimSprite.callbackPlayEnd i_callbackPlayEnd, RaAnimSprite.callbackEvent i_callbackEvent, float i_fZ) {
		// Builds a separate RaAnimSprite from the first mesh object whose animation data holds
		// i_AnimKey, reusing its shader, texture and animation data; returns null when none does.
		// Nothing is added to this manager's own instance lists.
		RaAnimSprite result = null;
		
		foreach(KeyValuePair<string, AnimObjData>it in m_AnimObjData) {
			
			RaAnimData animData = it.Value.animData;
			if(animData.getSeqData(i_AnimKey) != null) {
				
				GameObject gameObj = it.Value.gameObject;
				Shader shader = gameObj.GetComponent<Renderer>().material.shader;
				Texture texture = gameObj.GetComponent<Renderer>().material.mainTexture;
				
				result = new RaAnimSprite(i_SpriteName);
				result.initialize(i_callbackPlayEnd, i_callbackEvent, i_fZ);// オシリアデータリードしちゃって!
				result.addAnim(shader, animData, texture);
				break;
			}
		}
		
		return result;
	}
}
