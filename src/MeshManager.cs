/*
 * Batches many textured quads into a single mesh per texture. initialize builds one GameObject per
 * texture with two meshes. add reserves a sprite slot in a texture's buffer and returns an integer
 * handle. update writes position, UV and alpha for each listed handle into shared arrays, copies
 * them into whichever of the two meshes is now current, and rebuilds the triangle lists from every
 * registered handle. remove drops a handle and returns its slot to a free stack. initialize must
 * run before add, update or remove, because it creates the handle dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

//
//ネームエントリー・LogoMessage専用メッシュマネージャ
//
public class MeshManager : PMOneDrawMeshManagerBase
{
	//初期化パラメータ
	public class InitParam
	{
		public string name { get; set; }
		public Texture texture { get; set; }
	}
	
	//アップデートパラメータ
	public class UpdateParam
	{
		public int handle { get; set; }
		public float centerX { get; set; }
		public float centerY { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public float posX { get; set; }
		public float posY { get; set; }
		public float posZ { get; set; }
		public float sclX { get; set; }
		public float sclY { get; set; }
		public float alpha { get; set; }
		public float beginU { get; set; }
		public float endU { get; set; }
		public float beginV { get; set; }
		public float endV { get; set; }
	}
	
	//テクスチャ個別のオブジェクトデータ
	protected class NMeshObjData : PMOneDrawMeshManagerBase.ObjDataBase
	{
		public string texName { get; set; }
		public Texture texture { get; set; }
	}
			
	/// <summary>
	///  UVデータ構造体
	/// </summary>
	public class MeshData
	{
		public int id;
		public float beginU;
		public float endU;
		public float beginV;
		public float endV;
		public float centerX;
		public float centerY;
		public float width;
		public float height;
		
		public MeshData( int id, float beginU, float endU, float beginV, float endV, float centerX, float centerY, float width, float height )
		{
			this.id = id;
			this.beginU = beginU;
			this.endU = endU;
			this.beginV = beginV; 
			this.endV = endV;
			this.centerX = centerX;
			this.centerY = centerY;
			this.width = width;
			this.height = height;
		}
	}

	//-------------------------------------
	//メンバ変数
	//-------------------------------------
	//【内部】
	//メッシュのスプライト追加スタート数
	private const int ADD_SPRITE_NUM_FIRST = 30;
	//メッシュのスプライト追加ステップ数
	private const int ADD_SPRITE_NUM_STEP = 4;
	//NMeshObjDataリスト(テクスチャ数分）
	private List<NMeshObjData> m_NMeshObjDataList;

	//!NMesh個別のデータクラス
	//外部から「ハンドル」をキーにした操作をする上でのユーザー外部の自由なカスタマイズデータクラス
	private class NMeshParam
	{
		public NMeshObjData refMeshObjData {get; set; }
		public SpriteMeshParam spmParam { get; set; }
	}

	//!「ハンドル数値」⇒「NMeshObjData」
	private Dictionary<int, NMeshParam> m_NMeshParamList;

	//!ハンドル
	private int m_HandleIndex;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MeshManager( float i_fZ, string i_Name=null ) : base( i_Name, i_fZ, ADD_SPRITE_NUM_FIRST, ADD_SPRITE_NUM_STEP ){}

	/// <summary>
	/// NMeshObjデータ検索
	/// </summary>
	/// <param name="i_TextureName"></param>
	/// <returns></returns>
	private NMeshObjData _findNMeshObjData( string i_TextureName )
	{
		// A linear scan that returns the first entry with that texture name, or null. If two
		// entries share a name, later ones are never found.
		NMeshObjData p = null;
		foreach( NMeshObjData e in m_NMeshObjDataList )
		{
			if( e.texName == i_TextureName )
			{
				p = e;
				break;
			}
		}
		return p;
	}
		
	/// <summary>
	/// 頂点アップデート
	/// </summary>
	/// <param name="i_UpdateParamList"></param>
	private void _updateVertices( List<UpdateParam> i_UpdateParamList )
	{
		foreach( UpdateParam up_param in i_UpdateParamList )
		{
			NMeshParam p = null;
			// Handles that are unknown or already removed are skipped without error.
			if( m_NMeshParamList.TryGetValue( up_param.handle, out p ) )
			{
				//参照データ取得
				NMeshObjData obj_data = p.refMeshObjData;
				PMOneDrawMeshManagerBase.SpriteMeshParam sm_param = p.spmParam;
				
				//0-3(0.a, 1.b, 2.c, 3.d), 4-7(4.a, 5.b, 6.c, 7.d)
				int vidx = (sm_param.spriteIndex << 2);
				//基準座標の設定
				Vector3[] vertices = obj_data.vertices;
				// Each sprite owns four consecutive vertices, starting at spriteIndex*4. Sprite 3
				// uses vertices 12 to 15 of its texture's shared arrays.
				Vector2[] UVs = obj_data.UVs;
				Color[] colors = obj_data.colors;
				
				//座標の更新
				vertices[vidx].x = up_param.posX + (-up_param.centerX) * up_param.sclX;
				// Y is negated so that the center and height count downward. With pos (0,0),
				// center (8,8), size 16×16 and scale 1, the corners are (-8,8), (8,8), (-8,-8) and
				// (8,-8).
				vertices[vidx].y = up_param.posY + -(-up_param.centerY) * up_param.sclY;
				vertices[vidx].z = up_param.posZ;
				vertices[vidx + 1].x = up_param.posX + (-up_param.centerX + up_param.width) * up_param.sclX;
				vertices[vidx + 1].y = up_param.posY + -(-up_param.centerY) * up_param.sclY;
				vertices[vidx + 1].z = up_param.posZ;
				vertices[vidx + 2].x = up_param.posX + (-up_param.centerX) * up_param.sclX;
				vertices[vidx + 2].y = up_param.posY + -(-up_param.centerY + up_param.height) * up_param.sclY;
				vertices[vidx + 2].z = up_param.posZ;
				vertices[vidx + 3].x = up_param.posX + (-up_param.centerX + up_param.width) * up_param.sclX;
				vertices[vidx + 3].y = up_param.posY + -(-up_param.centerY + up_param.height) * up_param.sclY;
				vertices[vidx + 3].z = up_param.posZ;
				//UV座標の更新
				UVs[vidx].x = up_param.beginU;
				// The top corners take endV and the bottom corners take beginV, so the texture
				// keeps its upright orientation under the flipped Y.
				UVs[vidx].y = up_param.endV;
				UVs[vidx + 1].x = up_param.endU;
				UVs[vidx + 1].y = up_param.endV;
				UVs[vidx + 2].x = up_param.beginU;
				UVs[vidx + 2].y = up_param.beginV;
				UVs[vidx + 3].x = up_param.endU;
				UVs[vidx + 3].y = up_param.beginV;
				//色データの設定
				var color = new Color(1f, 1f, 1f, up_param.alpha );
				// Tint is always white. Only alpha comes from the parameter, and all four corners
				// share it.
				colors[vidx] = colors[vidx + 1] = colors[vidx + 2] = colors[vidx + 3] = color;
			}
		}

		//メッシュの情報を更新する
		foreach( NMeshObjData ref_obj in m_NMeshObjDataList )
		{
			//トグリングでフレーム単位で交代させる
			ref_obj.meshIndex++;
			// meshIndex alternates 0, 1, 0, and so on. Each update writes into the mesh the filter
			// was not showing and then swaps it in.
			ref_obj.meshIndex &= 0x01;
			Mesh edit_mesh = ref_obj.mesh[ ref_obj.meshIndex ];
			edit_mesh.vertices = ref_obj.vertices;
			edit_mesh.colors = ref_obj.colors;
			edit_mesh.uv = ref_obj.UVs;
			ref_obj.meshFilter.sharedMesh = edit_mesh;
		}
	}
	
	/// <summary>
	/// 頂点Indexを再構築する
	/// </summary>
	private void _updateTriangles()
	{
		//▼set triangles.
		Dictionary<int, List<int>> dic = new Dictionary<int, List<int>>();
		//create list instance.
		foreach( NMeshObjData obj_mesh in m_NMeshObjDataList )
		{
			// Lists are keyed by GameObject instance ID, so each texture object collects the
			// triangles of its own sprites.
			dic.Add( obj_mesh.gameObject.GetInstanceID(), new List<int>() );
		}
		//小クラス分。
		foreach( NMeshParam ref_n_mesh_param in m_NMeshParamList.Values )
		{
			NMeshObjData ref_n_mesh_obj = ref_n_mesh_param.refMeshObjData;
			PMOneDrawMeshManagerBase.SpriteMeshParam ref_sp_mesh = ref_n_mesh_param.spmParam;
			List<int> triangles = dic[ ref_n_mesh_obj.gameObject.GetInstanceID() ];
			
			//set triangles
			triangles.Add( ref_sp_mesh.triangles[ 0 ] );
			// A sprite contributes the six indices of its two triangles. Removed handles are no
			// longer in the dictionary, so their quads stop being drawn even though their vertex
			// data remains.
			triangles.Add( ref_sp_mesh.triangles[ 1 ] );
			triangles.Add( ref_sp_mesh.triangles[ 2 ] );
			triangles.Add( ref_sp_mesh.triangles[ 3 ] );
			triangles.Add( ref_sp_mesh.triangles[ 4 ] );
			triangles.Add( ref_sp_mesh.triangles[ 5 ] );
		}
		//set triangles.
		foreach( NMeshObjData obj_mesh in m_NMeshObjDataList )
		{ 
			// Triangles go into the mesh at the current meshIndex. After update with a list, that
			// is the mesh _updateVertices just made active.
			List<int> triangles = dic[ obj_mesh.gameObject.GetInstanceID() ];
			Mesh edit_mesh = obj_mesh.mesh[ obj_mesh.meshIndex ];
			edit_mesh.triangles = triangles.ToArray();
		}
		//▲set triangles.
	}

	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="i_NMeshObjDataList"></param>
	protected void _initialize( List<NMeshObjData> i_NMeshObjDataList )
	{
		// Any earlier handle dictionary is replaced here, so handles from before re-initialization
		// are forgotten.
		m_NMeshParamList = new Dictionary<int, NMeshParam>();
		m_NMeshObjDataList = i_NMeshObjDataList;
		
		foreach( NMeshObjData obj_data in i_NMeshObjDataList )
		{
			//スプライトバッファの追加
			_addSpriteBuffer( obj_data );
			
			//親の変更
			GameObject go = obj_data.gameObject;
			// Each texture object is placed at m_Body's position and parented to it, so moving
			// m_Body moves every batch.
			go.transform.position = m_Body.transform.position;
			go.transform.parent = m_Body.transform;
		}
	}
	
	//--------------------------------------
	//パブリック関数メソッド
	//--------------------------------------
	public void initialize( Shader i_Shader, List<InitParam> i_InitParam, float i_fZ )
	{
		List<NMeshObjData> nmesh_obj_alist = new List<NMeshObjData>();
		foreach( InitParam p in i_InitParam )
		{
			NMeshObjData obj_data= new NMeshObjData();
			// Each texture object is named "_NMesh_Texture_is_" plus the texture name.
			string name = "_NMesh_Texture_is_";
			obj_data.texName = p.name;
			obj_data.texture = p.texture;
			name += p.name;
			//▼set gameObject.
			obj_data.gameObject = new GameObject( name );
			obj_data.meshFilter = (MeshFilter)obj_data.gameObject.AddComponent( typeof( MeshFilter ) );
			obj_data.gameObject.AddComponent( typeof( MeshRenderer ) );
			//set mesh.
			Mesh[] temp_mesh = new Mesh[2];
			// Both buffers start empty, and the filter shows mesh 0 until the first update swaps
			// them.
			temp_mesh[0] = new Mesh();
			temp_mesh[0].name = obj_data.gameObject.name;
			temp_mesh[1] = new Mesh();
			temp_mesh[1].name = obj_data.gameObject.name;
			obj_data.mesh = temp_mesh;
			obj_data.meshIndex = 0;
			obj_data.meshFilter.sharedMesh = temp_mesh[0];
			//set texture.
			Material temp_material = new Material( i_Shader );
			// Renderer.material is set to a new material per texture, which destroy later releases
			// through sharedMaterial.
			temp_material.mainTexture = obj_data.texture;
			obj_data.gameObject.GetComponent<Renderer>().material = temp_material;
			//▲set gameObject.
			nmesh_obj_alist.Add( obj_data );
		}
		_initialize( nmesh_obj_alist );
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void destroy()
	{
		// Each field is checked for null, so destroy can run before initialize or twice.
		if( null != m_NMeshParamList )
		{
			m_NMeshParamList.Clear();
			m_NMeshParamList = null;
		}
		
		if( null != m_NMeshObjDataList )
		{
			foreach( NMeshObjData obj_data in m_NMeshObjDataList )
			{
				//ゲームオブジェクトの破棄
				if( null != obj_data.gameObject )
				{
					Object.Destroy( obj_data.gameObject.GetComponent<Renderer>().sharedMaterial );
					GameObject.Destroy( obj_data.gameObject );
				}
				//メッシュリソースの解放
				if( null != obj_data.mesh )
				{
					Object.Destroy( obj_data.mesh[ 0 ] );
					Object.Destroy( obj_data.mesh[ 1 ] );
					obj_data.mesh = null;
				}
			}
			m_NMeshObjDataList.Clear();
			m_NMeshObjDataList = null;
		}
		base.destroy();
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="i_UpdateParamList"></param>
	public void update( List<UpdateParam> i_UpdateParamList )
	{
		// With a null list, no vertices change and the meshes do not swap. The triangles are still
		// rebuilt, so this call alone applies add and remove.
		if( null != i_UpdateParamList )
		{
			_updateVertices( i_UpdateParamList );
		}
		_updateTriangles();
	}

	//
	//パブリックなメソッド
	//

	/// <summary>
	/// NMeshの追加
	/// </summary>
	/// <param name="i_TextureName"></param>
	/// <returns></returns>
	public int add( string i_TextureName )
	{
		// An unknown texture name registers nothing and returns -1, a handle no sprite ever gets.
		int handle = -1;
		NMeshParam p = new NMeshParam();
		NMeshObjData edit_data = _findNMeshObjData( i_TextureName );

		if( null != edit_data )
		{
			handle = m_HandleIndex;
			//小クラス追加
			p.refMeshObjData = edit_data;
			//スプライトを追加する
			p.spmParam = _createSpriteMeshParam( edit_data );
			p.spmParam.isEnable = true;
			
			//0-3(0.a, 1.b, 2.c, 3.d)
			int vidx = ( p.spmParam.spriteIndex << 2 );
			//基準座標の設定
			Color[] colors = edit_data.colors;
			// New sprites start fully transparent. A slot added but not yet updated draws nothing,
			// even once its triangles are in the mesh.
			colors[vidx + 0].a = 0f; colors[vidx + 1].a = 0f;
			colors[vidx + 2].a = 0f; colors[vidx + 3].a = 0f;
			
			//ハンドルの追加
			m_NMeshParamList.Add( handle, p );
			//ハンドルインデックスの更新
			if( m_HandleIndex < int.MaxValue ) m_HandleIndex ++;
			else m_HandleIndex = 0;
		}
		// The handle counter has already advanced, and it wraps to 0 after int.MaxValue. If a
		// wrapped value is still registered, Dictionary.Add throws.
		return handle;
	}
	
	/// <summary>
	/// NMeshの削除
	/// </summary>
	/// <param name="i_Handle"></param>
	public void remove( int i_Handle )
	{
		NMeshParam p = null;
		if( m_NMeshParamList.TryGetValue( i_Handle, out p ) )
		{
			NMeshObjData obj_data = p.refMeshObjData;
			//使用しなくなったので空きスプライトスタックへ登録しておく
			obj_data.freeSpriteIndex.Push( p.spmParam.spriteIndex );
			// The freed slot index is pushed onto that texture's free stack. Its old vertices stay
			// in the arrays until the slot is written again.
			m_NMeshParamList.Remove( i_Handle );
		}
	}
}
