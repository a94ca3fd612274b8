/*
 * Plays frame-based sprite animations by rewriting the vertices, UVs and colors of quad meshes as
 * elapsed time accumulates. Each addAnim call builds one hidden child mesh for an animation data
 * set, holding one four-vertex quad per layer, and registers every sequence of that set by key
 * against that mesh. play selects a sequence, resets it to frame 1, redraws it and enables only
 * its mesh's renderer. update then advances frames from delta time, calling the end callback when
 * a sequence overruns and the event callback for event entries. initialize must run before
 * addAnim, play or update, because it creates the tables and the player state they all read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スプライトアニメ
/// </summary>
public class RaAnimSprite : RaSpriteBase
{
	/// <summary>
	/// アニメ情報
	/// </summary>
	private class AnimDestMesh
	{
		#region 公開プロパティ

		/// <summary>
		/// Child object created for one animation data set; it is parented to the sprite body and
		/// carries the mesh filter and renderer.
		/// </summary>
		public GameObject	gameObject	{get; set;}

		/// <summary>
		/// 頂点情報（データ更新用）
		/// </summary>
		public MeshFilter	meshFilter	{get; set;}

		/// <summary>
		/// 頂点
		/// </summary>
		public Vector3[]	vertices	{get; set;}

		/// <summary>
		/// UV
		/// </summary>
		public Vector2[]	uv			{get; set;}

		/// <summary>
		/// Index
		/// </summary>
		public int[]		triangles	{get; set;}

		/// <summary>
		/// カラー
		/// </summary>
		public Color[]		colors		{get; set;}

		#endregion





		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnimDestMesh()
		{
		}
	}





	/// <summary>
	/// テーブル情報
	/// </summary>
	private class AnimSeqAndMesh
	{
		#region 公開プロパティ

		/// <summary>
		/// アニメキー
		/// </summary>
		public string					animKey		{get; set;}
	
		/// <summary>
		/// アニメシーケンス
		/// </summary>
		public RaAnimData.AnimSeq		seq			{get; set;}

		/// <summary>
		/// アニメを行うモデル
		/// </summary>
		public RaAnimSprite.AnimDestMesh	destMesh	{get; set;}				

		#endregion
	}





	/// <summary>
	/// 再生パラメータ
	/// </summary>
	private class PlayerParam
	{
		#region 公開プロパティ

		/// <summary>
		/// 再生フラグ
		/// </summary>
		public bool				bPlay			{get; set;}

		/// <summary>
		/// 再生フレーム
		/// </summary>
		public int				frame			{get; set;}

		/// <summary>
		/// アニメシーケンス＆モデル
		/// </summary>
		public AnimSeqAndMesh	animSeqAndMesh	{get; set;}

		/// <summary>
		/// 時間蓄積
		/// </summary>
		public float			timeBuf			{get; set;}

		#endregion
	}





	/// <summary>
	/// 再生終了パラメータ
	/// </summary>
	public class PlayEndParam
	{
		#region 公開プロパティ

		/// <summary>
		/// 本クラスのポインタ
		/// </summary>
		public RaAnimSprite	body		{get; set;}

		/// <summary>
		/// 再生アニメ名
		/// </summary>
		public string			animKey		{get; set;}

		#endregion
	}





	/// <summary>
	/// イベントパラメータ
	/// </summary>
	public class EventParam
	{
		#region 公開プロパティ

		/// <summary>
		/// イベントID
		/// </summary>
		public string	eventID		{get; set;}

		/// <summary>
		/// 座標
		/// </summary>
		public Vector2	pos			{get; set;}


		/// <summary>
		/// 本クラスのポインタ
		/// </summary>
		public RaAnimSprite	body		{get; set;}

		/// <summary>
		/// 再生アニメ名
		/// </summary>
		public string			animKey		{get; set;}

		/// <summary>
		/// レイヤー番号
		/// </summary>
		public int				layer		{get; set;}

		/// <summary>
		/// 現在フレーム
		/// </summary>
		public int				nowFrame	{get; set;}

		#endregion
	}





	/// <summary>
	/// バウンディングレクト；
	/// </summary>
	public class BoundingRect
	{
		#region 公開プロパティ

		/// <summary>
		/// 左
		/// </summary>
		public float	left	{get; set;}

		/// <summary>
		/// 右
		/// </summary>
		public float	right	{get; set;}

		/// <summary>
		/// 上
		/// </summary>
		public float	top		{get; set;}

		/// <summary>
		/// 下
		/// </summary>
		public float	bottom	{get; set;}

		#endregion
	}





	/// <summary>
	/// 1アニメ再生終了時のコールバック
	/// </summary>
	public delegate bool	callbackPlayEnd(PlayEndParam	i_PlayEndParam);

	/// <summary>
	/// イベント発生
	/// </summary>
	public delegate void	callbackEvent(EventParam		i_EventParam);





	/// <summary>
	/// Z座標の間隔（手前に持って来る）
	/// </summary>
	private const float		Z_STEP	   = 0.01f;

	/// <summary>
	/// 表示を抑制する為頂点をディスプレイにのらないように移動
	/// </summary>
	private const float		Z_DISABLE  = 100000000.0f;





	/// <summary>
	/// アニメシーケンステーブル
	/// </summary>
	private Dictionary<string, AnimSeqAndMesh>	m_SeqAndMesh;

	/// <summary>
	/// アニメデスティネーションのリスト
	/// </summary>
	private List<AnimDestMesh>					m_AnimDestMeshList;

	/// <summary>
	/// プレイヤーパラメータ
	/// </summary>
	private PlayerParam				m_PlayParam;

	/// <summary>
	/// 再生終了時のコールバック
	/// </summary>
	private callbackPlayEnd			m_callbackPlayEnd;

	/// <summary>
	/// イベント発生コールバック
	/// </summary>
	private callbackEvent			m_callbackEvent;

	/// <summary>
	/// バウンディングレクト
	/// </summary>
	private BoundingRect			m_boundingRect;

	/// <summary>
	/// UEPDATE処理の実行
	/// </summary>
	private bool					m_bExecUpdate;





	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RaAnimSprite(string i_Name) : base(i_Name)
	{
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~RaAnimSprite()
	{
	}




	/// <summary>
	/// 表示用のメッシュを生成
	/// </summary>
	private AnimDestMesh _createDestMesh(Shader i_Shader, RaAnimData i_AnimData, Texture i_Texture)
	{
		AnimDestMesh	newDestMesh	= new AnimDestMesh();

		//描画空オブジェクトの作成＆追加
		newDestMesh.gameObject		= new GameObject("_" + m_Body.name);
		newDestMesh.meshFilter		= (MeshFilter)newDestMesh.gameObject.AddComponent(typeof(MeshFilter));
		MeshRenderer MR     		= (MeshRenderer)newDestMesh.gameObject.AddComponent(typeof(MeshRenderer));

		//レイヤー数を調べておく
		int need_layer = i_AnimData.getNeedLayer();

		//メッシュを作るための頂点、カラー、UVのバッファを確保
		Vector3[]	vtxlist		= new Vector3[need_layer * 4];
		Color[]		clrlist		= new Color[need_layer * 4];
		Vector2[]	uvlist		= new Vector2[need_layer * 4];
		// Each layer is one quad of 4 vertices and 6 indices, or two triangles. With need_layer 3
		// the arrays hold 12 vertices and 18 indices, and layer i starts at vertex 4*i, the same
		// base _updateFrameParam uses.
		int[]		idxlist		= new int[need_layer * 6];

		//レイヤーが重ならないようにZを段々こっちに近づけて置く
		float	z	= 0;

		//必要レイヤー数分作る
		int j = 0;
		int k = 0;
		for(int i = 0;i < need_layer;i++)
		{
			//0の位置の単一カラー情報から作る
			vtxlist[j + 0] 			= new Vector3(0.0f, 0.0f, 0.0f);
			// Every vertex starts at the origin, so each quad has no area until _updateFrameParam
			// writes real corners; colors start opaque white.
			clrlist[j + 0] 			= new Color(1.0f, 1.0f, 1.0f);
			uvlist[j + 0] 			= new Vector2(0.0f, 0.0f);

			//各頂点をコピー
			vtxlist[j + 1] 			= new Vector3(0.0f, 0.0f, 0.0f);
			clrlist[j + 1] 			=  new Color(1.0f, 1.0f, 1.0f);
			uvlist[j + 1] 			= new Vector2(0.0f, 0.0f);

			vtxlist[j + 2] 			= new Vector3(0.0f, 0.0f, 0.0f);
			clrlist[j + 2] 			= new Color(1.0f, 1.0f, 1.0f);
			uvlist[j + 2] 			= new Vector2(0.0f, 0.0f);

			vtxlist[j + 3] 			= new Vector3(0.0f, 0.0f, 0.0f);
			clrlist[j + 3] 			= new Color(1.0f, 1.0f, 1.0f);
			uvlist[j + 3] 			= new Vector2(0.0f, 0.0f);

			//三角形ストリップでメッシュを描画する場合に必要となるIndex作る
			idxlist[k]	 			= j + 0;
			// The corners are 0 LT, 1 RT, 2 LB and 3 RB, in the order _updateMesh writes them, so
			// the two triangles are (LT,RB,LB) and (RB,LT,RT).
			idxlist[k + 1]			= j + 3;
			idxlist[k + 2]			= j + 2;
			idxlist[k + 3]			= j + 3;
			idxlist[k + 4]			= j + 0;
			idxlist[k + 5]			= j + 1;

			//インデックス値を4ずつぷらす
			j	 					+= 4;
			k						+= 6;

			//レイヤー値は２つ目が必ず上になるよう０から-Zして置く
			z						-= Z_STEP;
		}

		//メッシュ作成
		Mesh	mesh	= new Mesh();
		mesh.name							= newDestMesh.gameObject.name;
		// The arrays kept on the dest mesh are the working buffers; Unity copies on assignment, so
		// edits to them reach the mesh only when they are reassigned, as _updateFrameParam does at
		// its end.
		newDestMesh.vertices = mesh.vertices = vtxlist;
		newDestMesh.colors   = mesh.colors   = clrlist;
		newDestMesh.uv       = mesh.uv       = uvlist;
		mesh.triangles = newDestMesh.triangles	= idxlist;
		// This mesh and the material below are created here, and destroy frees both along with the
		// child object.
		newDestMesh.meshFilter.sharedMesh	= mesh;

		//マテリアル設定
		Material mat		= new Material(i_Shader);
		mat.mainTexture		= i_Texture;
		newDestMesh.gameObject.GetComponent<Renderer>().material = mat;

		//位置を本体に合わせる
		newDestMesh.gameObject.transform.localPosition	= m_Body.transform.localPosition;

		//本体を親に指名
		newDestMesh.gameObject.transform.parent	= m_Body.transform;

		//非表示に
		newDestMesh.gameObject.GetComponent<Renderer>().enabled	= false;


		//生成した表示用メッシュをリストに登録
		m_AnimDestMeshList.Add(newDestMesh);

		// Returned so that addAnim can bind every sequence of this data set to this mesh.
		return newDestMesh;
	}


	/// <summary>
	/// テーブルに追加する
	/// </summary>
	private void _addSeqAndMeshTable(RaAnimData i_AnimData, AnimDestMesh i_DestMesh)
	{
		Dictionary<string, RaAnimData.AnimSeq>	seq = i_AnimData.getData();
		foreach (KeyValuePair<string, RaAnimData.AnimSeq> p in seq)
		{
			AnimSeqAndMesh	set = new AnimSeqAndMesh();
			set.animKey	 = p.Key;
			set.seq		 = p.Value;
			set.destMesh = i_DestMesh;	
			// Dictionary.Add throws on a duplicate key, so animation keys must be unique across
			// all data sets added to one sprite.
			m_SeqAndMesh.Add(p.Key, set);
		}
	}

	/// <summary>
	/// アニメフレーム情報を更新する
	/// </summary>
	private void _updateFrameParam()
	{
		PlayerParam		player		= m_PlayParam;
		// Requires play to have set animSeqAndMesh. Layer k writes vertices 4k..4k+3 at a z that
		// drops by Z_STEP per layer, so layer 0 sits at 0 and layer 2 at -0.02.
		RaAnimData.AnimSeq	seq			= player.animSeqAndMesh.seq;

		//２次元配列でアニメ情報が入っているのでループさせて配列１コずつ処理する
		AnimDestMesh	destMesh	= player.animSeqAndMesh.destMesh;
		var				AnimLayer	= seq.frameList.Length;

		int i		= 0;
		float z		= 0;
		for( int k = 0; k < AnimLayer;k++)
		{
			//フレーム番号からキーを引っ張る
			var FrameParams = seq.frameList[ k ];
			RaAnimData.FrameParamBase	param	= null;
			// A layer with no entry for the current frame is not touched, so its quad keeps
			// whatever it showed on the last frame that had an entry.
			if (FrameParams.TryGetValue( player.frame, out param))
			{
				if (param.classType == RaAnimData.FrameParamBase.TYPE.T_MESH)
				{
					//スプライトは４頂点固定で矩形のみの為、４頂点ごとにキャストして頂点ＵＶ色を更新する。
					_updateMesh(destMesh, i, (RaAnimData.FrameParamMesh)param, z);
					// The bounds come only from layer 0, and only on frames where layer 0 has a
					// mesh entry. They are taken from the x/y values now held in those four
					// vertices.
					if (k == 0)
					{
						_updateBoundingRect(destMesh, i);
					}
				}
				else if (param.classType == RaAnimData.FrameParamBase.TYPE.T_EVENT)
				{
					// Events fire synchronously, inside this pass, before the edited arrays are
					// pushed to the mesh below.
					RaAnimData.FrameParamEvent pEvent	= (RaAnimData.FrameParamEvent)param;
					EventParam	eventParam = new EventParam();

					eventParam.eventID	= pEvent.eventID;
					eventParam.pos		= pEvent.pos;

					eventParam.body		= this;
					eventParam.animKey	= seq.animKey;
					eventParam.layer	= k;
					eventParam.nowFrame	= player.frame;

					if (null != m_callbackEvent)
					{
						m_callbackEvent(eventParam);
					}
				}
			}
			i += 4;
			z -= Z_STEP;
		}

		int	allCount	= destMesh.vertices.Length;
		// The mesh has need_layer quads but the sequence may use fewer. For example, with 12
		// vertices and 2 layers in the sequence, i ends at 8 and vertices 8 to 11 are pushed out
		// to Z_DISABLE.
		for(;i < allCount;i += 4)
		{
			//データに存在しないレイヤーはＭｅｓｈデータには存在しているが見えない場所に
			//持って行く
			destMesh.vertices[i + 0].z		= Z_DISABLE;
			destMesh.vertices[i + 1].z		= Z_DISABLE;
			destMesh.vertices[i + 2].z		= Z_DISABLE;
			destMesh.vertices[i + 3].z		= Z_DISABLE;
		}

		Mesh mesh		= destMesh.meshFilter.sharedMesh;
		// Reassigning is what makes the in-place edits visible, because the mesh holds its own
		// copy of each array.
		mesh.vertices	= destMesh.vertices;
		mesh.uv			= destMesh.uv;
		mesh.colors		= destMesh.colors;
	}

	/// <summary>
	/// 1頂点更新する＆＆
	/// </summary>
	private void _updateMesh(AnimDestMesh io_DestMesh, int i_BaseIndex, RaAnimData.FrameParamMesh i_FrameParamMesh, float i_fZ)
	{
		AnimDestMesh			o   = io_DestMesh;
		RaAnimData.FrameParamMesh	src = i_FrameParamMesh;

		// Source y is negated, so y=10 becomes -10, and V is flipped as 1 - v, so 0.25 becomes
		// 0.75. Alpha is the product of three factors: src.alpha 0.5, m_Alpha 1 and corner alpha
		// 0.8 give 0.4. m_Colors needs at least four entries, one per corner.
		if (src.isEnable)
		{
			//頂点,有効フレームに満たないレイヤーはメッシュとして存在しているが見えないところ(バックグラウンド？)にもって行く
			o.vertices[i_BaseIndex + 0].x	= src.vertexLT.x;
			o.vertices[i_BaseIndex + 0].y	= -src.vertexLT.y;
			o.vertices[i_BaseIndex + 0].z	= i_fZ;

			o.vertices[i_BaseIndex + 1].x	= src.vertexRT.x;
			o.vertices[i_BaseIndex + 1].y	= -src.vertexRT.y;
			o.vertices[i_BaseIndex + 1].z	= i_fZ;

			o.vertices[i_BaseIndex + 2].x	= src.vertexLB.x;
			o.vertices[i_BaseIndex + 2].y	= -src.vertexLB.y;
			o.vertices[i_BaseIndex + 2].z	= i_fZ;

			o.vertices[i_BaseIndex + 3].x	= src.vertexRB.x;
			o.vertices[i_BaseIndex + 3].y	= -src.vertexRB.y;
			o.vertices[i_BaseIndex + 3].z	= i_fZ;

			//UV
			o.uv[i_BaseIndex + 0].x			= src.beginU;
			o.uv[i_BaseIndex + 0].y			= 1.0f - src.beginV;
			o.uv[i_BaseIndex + 1].x			= src.endU;
			o.uv[i_BaseIndex + 1].y			= 1.0f - src.beginV;
			o.uv[i_BaseIndex + 2].x			= src.beginU;
			o.uv[i_BaseIndex + 2].y			= 1.0f - src.endV;
			o.uv[i_BaseIndex + 3].x			= src.endU;
			o.uv[i_BaseIndex + 3].y			= 1.0f - src.endV;

			//スプライト自体の合成色とメッシュのアルファを掛け算して表示色を決定
			o.colors[i_BaseIndex + 0]		= new Color(m_Colors[0].r, m_Colors[0].g, m_Colors[0].b, src.alpha * m_Alpha * m_Colors[0].a);
			o.colors[i_BaseIndex + 1]		= new Color(m_Colors[1].r, m_Colors[1].g, m_Colors[1].b, src.alpha * m_Alpha * m_Colors[1].a);
			o.colors[i_BaseIndex + 2]		= new Color(m_Colors[2].r, m_Colors[2].g, m_Colors[2].b, src.alpha * m_Alpha * m_Colors[2].a);
			o.colors[i_BaseIndex + 3]		= new Color(m_Colors[3].r, m_Colors[3].g, m_Colors[3].b, src.alpha * m_Alpha * m_Colors[3].a);
		}
		else
		{
			//データに存在しないレイヤーはＭｅｓｈデータには存在しているが見えないところ(バックグラウンド？)にもって行く
			o.vertices[i_BaseIndex + 0].z	= Z_DISABLE;
			o.vertices[i_BaseIndex + 1].z	= Z_DISABLE;
			o.vertices[i_BaseIndex + 2].z	= Z_DISABLE;
			o.vertices[i_BaseIndex + 3].z	= Z_DISABLE;
		}
	}

	/// <summary>
	/// バウンディングレクトの更新
	/// </summary>
	private void _updateBoundingRect(AnimDestMesh i_DestMesh, int i_BaseIndex)
	{
		BoundingRect	bound		= m_boundingRect;
		Vector3[]		vertices	= i_DestMesh.vertices;

		// The first corner seeds all four edges and the rest widen them. Because y is already
		// negated, top is the largest y: corner y values 0 and -20 give top 0 and bottom -20.
		for(int i = i_BaseIndex, EndIndex = i_BaseIndex + 4;i < EndIndex;i++)
		{
			if (i_BaseIndex == i)
			{
				//アニメ１つ目は初期化と並ぶ
				bound.left		= vertices[i].x;
				bound.right		= vertices[i].x;
				bound.top		= vertices[i].y;
				bound.bottom	= vertices[i].y;
			}
			else
			{
				//２つ目以降は最大最小ＰＵＳＨする
				if (bound.left > vertices[i].x)	bound.left = vertices[i].x;
				if (bound.right < vertices[i].x)	bound.right = vertices[i].x;
				if (bound.bottom > vertices[i].y)	bound.bottom = vertices[i].y;
				if (bound.top < vertices[i].y)	bound.top = vertices[i].y;
			}
		}
	}





#region RaSpriteBase
	/// <summary>
	/// 初期化
	/// </summary>
	public void	initialize(callbackPlayEnd i_callbackPlayEnd, callbackEvent i_callbackEvent, float i_fZ)
	{
		// Frames are counted from 1 up to frameMax. Calling this replaces both tables and the
		// player state, so it belongs right after construction.
		m_AnimDestMeshList				= new List<AnimDestMesh>();
		m_SeqAndMesh					= new Dictionary<string, AnimSeqAndMesh>();
		m_PlayParam						= new PlayerParam();
		m_PlayParam.bPlay				= false;
		m_PlayParam.frame				= 1;
		m_callbackPlayEnd				= i_callbackPlayEnd;
		m_callbackEvent					= i_callbackEvent;

		// Only z is taken from the argument; x and y keep the body's current local position.
		m_Pos							= m_Body.transform.localPosition;
		m_Pos.z							= i_fZ;
		m_Body.transform.localPosition	= m_Pos;

		m_boundingRect		= new BoundingRect();
		m_boundingRect.left		= 0;
		m_boundingRect.right	= 0;
		m_boundingRect.top		= 0;
		m_boundingRect.bottom	= 0;
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void	destroy()
	{
		//アニメ表示用オブジェクトを削除
		if (m_AnimDestMeshList != null)
		{
			// Each child's mesh and material were created by this class, so they are destroyed
			// explicitly along with the object.
			foreach (AnimDestMesh p in m_AnimDestMeshList)
			{
				if (null != p.gameObject)
				{
					// The mesh and material created here go with each child object.
					MonoBehaviour.Destroy(p.meshFilter.sharedMesh);
					MonoBehaviour.Destroy(p.gameObject.GetComponent<Renderer>().sharedMaterial);
					MonoBehaviour.Destroy(p.gameObject);
					p.gameObject	= null;
				}
			}
			m_AnimDestMeshList.Clear();
			m_AnimDestMeshList = null;
		}


		//テーブルを破棄
		m_SeqAndMesh.Clear();
		// m_SeqAndMesh is used without a null check, so destroy expects initialize to have run and
		// is not meant to be called twice.
		m_SeqAndMesh = null;


		//親の破棄処理を呼び出し
		base.destroy();
	}

	/// <summary>
	/// アニメシーケンスの追加と変換用メッシュの追加
	/// </summary>
	public void	addAnim(Shader i_Shader, RaAnimData i_AnimData, Texture i_Texture)
	{
		//表示用メッシュ作成
		AnimDestMesh	destMesh	= _createDestMesh(i_Shader, i_AnimData, i_Texture);

		//テーブルに追加
		_addSeqAndMeshTable(i_AnimData, destMesh);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void	update(float i_Delta)
	{
		PlayerParam		player		= m_PlayParam;

		// While the body is inactive in the hierarchy, no time accumulates, so the animation
		// resumes where it was.
		if ((!player.bPlay) || (m_Body.activeInHierarchy == false))	return;

		// This caps frame advances at 3 per call, and leftover time stays in timeBuf for later
		// calls. With fms 0.1 and a delta of 0.5 the frame advances 3 times and 0.2 remains.
		int	timeMax	= 3;
		RaAnimData.AnimSeq	seq	= player.animSeqAndMesh.seq;
		// Reset on each call that passes the guard, so isExecUpdate reports whether this call
		// advanced at least one frame.
		m_bExecUpdate	= false;

		player.timeBuf	+= i_Delta;
		while(0 < timeMax && player.bPlay)
		{
			// fms is the time per frame, in the same units as i_Delta.
			if (player.timeBuf >= seq.fms)
			{
				player.timeBuf	-= seq.fms;
				player.frame++;
				// With no end callback the sequence always loops back to frame 1.
				if (seq.frameMax < player.frame)
				{
					if (null != m_callbackPlayEnd)
					{
						PlayEndParam	playEndParam = new PlayEndParam();
						playEndParam.body		= this;
						playEndParam.animKey	= player.animSeqAndMesh.animKey;

						// If the callback returns true the sequence loops. If it returns false
						// playback stops: no further pass runs, and the mesh update runs once with
						// frame past frameMax.
						if (m_callbackPlayEnd(playEndParam))
						{
							//最終フレームを超えたので1フレームに戻す
							player.frame	= 1;
						}
						else
						{
							//アニメ終了
							stop();
						}

					}
					else
					{
						//最終フレームを超えたので1フレームに戻す
						player.frame	= 1;
					}
				}

				//タイムループ
				timeMax--;
				m_bExecUpdate	= true;
			}
			else
			{
				break;
			}
		}

		//スプライトメッシュの更新
		if(m_bExecUpdate == true)
		{
			// Only the final frame reached is drawn, so when several frames are advanced in one
			// call, the events on the skipped frames are not delivered.
			_updateFrameParam();
		}
	}

	/// <summary>
	/// 複製デコピン
	/// </summary>
	public RaAnimSprite	clone(string i_Name, callbackPlayEnd i_callbackPlayEnd, callbackEvent i_callbackEvent)
	{
		var	newSprite				= new RaAnimSprite(i_Name);
		// The clone takes its z from this body, and its player starts stopped, since play state is
		// not copied.
		newSprite.initialize(i_callbackPlayEnd, i_callbackEvent, m_Body.transform.localPosition.z);

		//メンバーをコピーする
		_copyMember(newSprite);

		//アニメメッシュのコピー
		int	animDestMeshCount		= m_AnimDestMeshList.Count;
		// Each child mesh gets freshly allocated arrays copied element by element, so editing the
		// clone never touches the source's buffers.
		for(int overCounter = 0;overCounter < animDestMeshCount;overCounter++)
		{
			//描画空オブジェクトの作成＆追加
			AnimDestMesh	srcDestMesh	= m_AnimDestMeshList[overCounter];
			AnimDestMesh	newDestMesh	= new AnimDestMesh();
			// Copied objects keep their source names; the sequence table below is rebuilt by
			// list position, since every dest mesh of a sprite has the same name.
			newDestMesh.gameObject		= new GameObject(srcDestMesh.gameObject.name);
			newDestMesh.meshFilter		= (MeshFilter)newDestMesh.gameObject.AddComponent(typeof(MeshFilter));
			MeshRenderer MR     		= (MeshRenderer)newDestMesh.gameObject.AddComponent(typeof(MeshRenderer));

			//メッシュ作成
			Mesh					mesh		= new Mesh();
			int						allLen		= srcDestMesh.vertices.Length;
			Vector3[]				vertices	= new Vector3[allLen];
			Vector2[]				uv			= new Vector2[allLen];
			Color[]					colors		= new Color[allLen];
			for(int innerCounter = 0;innerCounter < allLen;innerCounter++)
			{
				vertices[innerCounter]			= srcDestMesh.vertices[innerCounter];
				uv[innerCounter]				= srcDestMesh.uv[innerCounter];
				colors[innerCounter]			= srcDestMesh.colors[innerCounter];
			}
			int						triangleLen	= srcDestMesh.triangles.Length;
			int[]					triangles	= new int[triangleLen];
			for(int inner2Counter = 0;inner2Counter < triangleLen;inner2Counter++)
			{
				triangles[inner2Counter]		= srcDestMesh.triangles[inner2Counter];
			}

			mesh.name							= newDestMesh.gameObject.name;
			newDestMesh.vertices = mesh.vertices = vertices;
			newDestMesh.uv       = mesh.uv       = uv;
			newDestMesh.colors   = mesh.colors   = colors;
			mesh.triangles = newDestMesh.triangles= triangles;
			newDestMesh.meshFilter.sharedMesh	= mesh;

			//マテリアル設定
			Material	srcMat			= srcDestMesh.gameObject.GetComponent<Renderer>().material;
			// Only the shader and main texture carry over; any other material property on the
			// source is not copied.
			Material	mat				= new Material(srcMat.shader);
			mat.mainTexture				= srcMat.mainTexture;
			newDestMesh.gameObject.GetComponent<Renderer>().material = mat;

			//位置を本体に合わせる
			newDestMesh.gameObject.transform.localPosition				= newSprite.m_Body.transform.localPosition;

			//親には新しく作った方を設定
			newDestMesh.gameObject.transform.parent					= newSprite.m_Body.transform;

			//初期では非表示にしておく
			newDestMesh.gameObject.GetComponent<Renderer>().enabled		= false;

			//新しく作った表示用メッシュをリストに登録
			newSprite.m_AnimDestMeshList.Add(newDestMesh);
		}

		//コピー先のアニメシーケンス＆表示用メッシュのテーブルを作成
		foreach(var p in m_SeqAndMesh)
		{
			AnimSeqAndMesh	set	= new AnimSeqAndMesh();
			set.animKey	 = p.Value.animKey;
			set.seq		 = p.Value.seq;

			for(int overCounter = 0;overCounter < animDestMeshCount;overCounter++)
			{
				AnimDestMesh	newDestMesh	= newSprite.m_AnimDestMeshList[overCounter];
				// The source's dest mesh is matched by reference to its list index, and the
				// clone's mesh at the same index is used, since both lists were built in the same
				// order.
				if (p.Value.destMesh == m_AnimDestMeshList[overCounter])
				{
					set.destMesh	= newDestMesh;
					break;
				}
			}
			newSprite.m_SeqAndMesh.Add(p.Key, set);
		}

		return newSprite;
	}

	/// <summary>
	/// 合成色を設定する
	/// </summary>
	public override void	setColors(Color[] i_Colors)
	{
		if (null == m_Body)	return;
		// _updateMesh reads four entries, so at least four colors are expected. While stopped, the
		// new colors appear on the next play or frame advance. While playing, the redraw below
		// also fires the current frame's events again.
		m_Colors	= i_Colors;

		//再生中なら即時反映させる
		if (m_PlayParam.bPlay == true)
		{
			_updateFrameParam();
		}
	}

	/// <summary>
	/// アルファを設定する。
	/// </summary>
	public override void	setAlpha(float i_Alpha)
	{
		if (null == m_Body)	return;
		m_Alpha	= i_Alpha;

		//再生中なら即時反映させる
		if (m_PlayParam.bPlay == true)
		{
			// Same redraw as setColors, so the current frame's events fire again here too.
			_updateFrameParam();
		}
	}
#endregion





	/// <summary>
	/// 再生
	/// 連続して呼ばれた場合は再生アニメが同一なら最初から再生しなおさない
	/// </summary>
	public bool	play(string i_AnimKey, bool i_bForceChange)
	{
		bool	bRet		= false;
		bool	bChange		= false;
		PlayerParam		player		= m_PlayParam;

		//強制呼び出し
		if (i_bForceChange == true)
		{
			// Forcing restarts even the sequence already playing. Without it, the same key while
			// playing leaves the frame and timer alone.
			bChange		= i_bForceChange;
		}
		else if (i_AnimKey != getNowPlayKey())
		{
			bChange		= true;
		}

		if (bChange == true)
		{
			AnimSeqAndMesh	set	= null;
			// An unknown key leaves the player state and visibility unchanged and returns false.
			if (m_SeqAndMesh.TryGetValue(i_AnimKey, out set))
			{
				player.animSeqAndMesh	= set;
				player.frame			= 1;
				player.timeBuf			= 0;
				player.bPlay			= true;

				// Drawing frame 1 right away means it shows without waiting for update; any
				// frame-1 events fire here.
				_updateFrameParam();

				//必要なメッシュ以外を非表示に
				int	animDestMeshCount	= m_AnimDestMeshList.Count;
				// Renderers are compared by instance ID, so only the chosen sequence's mesh is
				// shown even when several data sets were added.
				int	instanceID			= set.destMesh.gameObject.GetInstanceID();
				for(int overCounter = 0;overCounter < animDestMeshCount;overCounter++)
				{
					GameObject	gameObj		= m_AnimDestMeshList[overCounter].gameObject;
					if (instanceID == gameObj.GetInstanceID())
					{
						gameObj.GetComponent<Renderer>().enabled	= true;
					}
					else
					{
						gameObj.GetComponent<Renderer>().enabled	= false;
					}
				}

				bRet	= true;
			}
		}

		return bRet;
	}

	/// <summary>
	/// 再生中か
	/// </summary>
	public bool	isPlay()
	{
		return m_PlayParam.bPlay;
	}

	/// <summary>
	/// 再生停止
	/// </summary>
	public void	stop()
	{
		// Only the flag is cleared: the renderer stays enabled and the mesh keeps showing the last
		// drawn frame.
		m_PlayParam.bPlay	= false;
	}

	/// <summary>
	/// 再生中のキー取得
	/// </summary>
	public string	getNowPlayKey()
	{
		string	strRet	= string.Empty;

		if (m_PlayParam.bPlay == true)
		{
			strRet	= m_PlayParam.animSeqAndMesh.animKey;
		}

		return strRet;
	}





	/// <summary>
	/// バウンディングレクトの取得
	/// </summary>
	public BoundingRect	getBoundingRect()
	{
		// Returns the live object, which later frames overwrite, not a snapshot.
		return m_boundingRect;
	}

	/// <summary>
	/// UEPDATE処理の実行
	/// </summary>
	public bool	isExecUpdate()
	{
		// True only if the latest update that got past its guard advanced at least one frame.
		return m_bExecUpdate;
	}
}
