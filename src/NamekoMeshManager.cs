/*
 * Draws many textured quads ("sprites") with one mesh per texture instead of one object per
 * sprite. initialize builds a GameObject, MeshFilter, MeshRenderer, mesh and material for each
 * named texture: once for a grow set and, when the harvest Z allows, again for a harvest set. Each
 * set is wrapped in a manager reached through getInstance. Callers take a handle from add, send
 * per-frame positions, UVs and alpha through update, and release the handle with remove. add and
 * remove only mark the index buffers stale; update writes vertices first and then rebuilds
 * triangles once, so any number of adds and removes costs a single rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NamekoMeshManager : PMOneDrawMeshManagerBase
{
	/// <summary>
	/// 機能群が増えた場合は追加すること
	/// </summary>
	protected class NMeshObjData : PMOneDrawMeshManagerBase.ObjDataBase
	{
		/// <summary>
		/// テクスチャ名
		/// </summary>
		public string				texName{ get; set; }
		/// <summary>
		/// テクスチャ
		/// </summary>
		public Texture				texture{ get; set; }
	}

	/// <summary>
	/// NMeshParam
	/// </summary>
	private class NMeshParam
	{
		public NMeshParam()
		{
		}

		/// <summary>
		/// The mesh object whose vertex, UV and colour arrays hold this sprite; spmParam carries
		/// the sprite's index inside that mesh and its six triangle indices.
		/// </summary>
		public NMeshObjData				refMeshObjData{ get; set; }
		public PMOneDrawMeshManagerBase.SpriteMeshParam	spmParam{ get; set; }
	}

	/// <summary>
	/// MeshData
	/// </summary>
	public class MeshData
	{
		public int		id;
		public float	beginU, endU;
		public float	beginV, endV;
		public float	centerX, centerY;
		public float	width, height;

		public MeshData
		(
			int id,
			float beginU, float endU,
			float beginV, float endV,
			float centerX, float centerY,
			float width, float height
		)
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

	/// <summary>
	/// InitParam
	/// </summary>
	public class InitParam
	{
		public InitParam()
		{
		}

		public string			name{ get; set; }
		public Texture			texture{ get; set; }
	}

	/// <summary>
	/// UpdateParam
	/// </summary>
	public class UpdateParam
	{
		public UpdateParam()
		{
		}

		public int	handle{ get; set; }

		public float	centerX{ get; set; }
		public float	centerY{ get; set; }
		public float	width{ get; set; }
		public float	height{ get; set; }
		public float	posX{ get; set; }
		public float	posY{ get; set; }
		public float	posZ{ get; set; }
		public float	sclX{ get; set; }
		public float	sclY{ get; set; }
		public float 	alpha{ get; set; }
		public float	beginU{ get; set; }
		public float	endU{ get; set; }
		public float	beginV{ get; set; }
		public float	endV{ get; set; }
	}

	/// <summary>
	/// getInstanceの添字(成長中・収穫中)
	/// </summary>
	public static class TYPE_ENUM
	{
		public const int GROW = 0;
		public const int HARVEST = 1;
	}

	/// <summary>
	/// ストック追加時の基準数
	/// </summary>
	private const int ADD_SPRITE_NUM_FIRST = 30;
	/// <summary>
	/// ストック不足時の追加数
	/// </summary>
	private const int ADD_SPRITE_NUM_STEP = 4;
	/// <summary>
	/// NMeshObjData
	/// </summary>
	private List<NMeshObjData>	m_NMeshObjDataList;
	/// <summary>
	/// NMeshParam
	/// </summary>
	private Dictionary<int, NMeshParam>	m_NMeshParamList;
	/// <summary>
	/// ハンドル番号
	/// </summary>
	private int		m_HandleIndex = 0;
	/// <summary>
	/// 品詞追加や減少時に対する、トライアングル更新フラグ
	/// </summary>
	private bool	m_bUpdateTriangles = false;

	/// <summary>
	/// ベースのマネージャー
	/// </summary>
	/// <param name="goName">Go name.</param>
	/// <param name="i_fZ">I f z.</param>
	/// <param name="i_NMeshObjDataList">I N mesh object data list.</param>
	private NamekoMeshManager(string goName, float i_fZ,
	                          List<NMeshObjData> i_NMeshObjDataList)
	: base(goName, i_fZ, ADD_SPRITE_NUM_FIRST, ADD_SPRITE_NUM_STEP)
	{
		// The handle table starts empty, and the object list is stored by reference, so it is the
		// same list that initialize built.
		m_NMeshParamList = new Dictionary<int, NMeshParam>();
		m_NMeshObjDataList = i_NMeshObjDataList;
		
		GameObject		goBody;

		foreach(NMeshObjData obj in i_NMeshObjDataList)
		{
			// Each texture object is handed to the base class's sprite buffer setup before it is
			// placed under the manager's body object.
			_addSpriteBuffer(obj);

			goBody = obj.gameObject;
			// The position is copied before parenting, so each mesh object starts with no offset
			// from the body and its vertex coordinates are measured from the body's origin.
			goBody.transform.position = m_Body.transform.position;
			goBody.transform.parent = m_Body.transform;
		}
	}

	/// <summary>
	/// The mst_ instance.
	/// </summary>
	static private NamekoMeshManager[]		mst_Instance = null;

	/// <summary>
	/// Finalizes an instance of the <see cref="NamekoMeshManager"/> class.
	/// </summary>
	~NamekoMeshManager()
	{
	}

	/// <summary>
	/// Finds the N mesh object data.
	/// </summary>
	/// <param name="i_TextureName">I texture name.</param>
	private NMeshObjData _findNMeshObjData(string i_TextureName)
	{
		// This is a linear search where the first object with an equal name wins, so duplicate
		// texture names make later entries unreachable; null comes back when nothing matches.
		NMeshObjData	RetData = null;
		foreach(NMeshObjData obj in m_NMeshObjDataList)
		{
			if(obj.texName == i_TextureName)
			{
				RetData = obj;
				break;
			}
		}

		return RetData;
	}
	
	/// <summary>
	/// Updates the vertices.
	/// </summary>
	/// <param name="i_UpdateParamList">I update param list.</param>
	private void _updateVertices(List<UpdateParam> i_UpdateParamList)
	{
		NMeshParam			prmObj;
		NMeshObjData		meshObjData;
		SpriteMeshParam		spmParam;
		int					vertPos;
		
		Vector3[]			vertices;
		Vector2[]			UVs;
		Color[]				colors;

		foreach(UpdateParam upd in i_UpdateParamList)
		{
			// Handles that were never issued, or were already removed, are skipped without error.
			if(m_NMeshParamList.TryGetValue(upd.handle, out prmObj) == false)
			{
				continue;
			}

			meshObjData = prmObj.refMeshObjData;
			spmParam = prmObj.spmParam;

			// Each sprite owns four consecutive vertices, so its index is shifted left by two:
			// sprite index 3 starts at vertex 12 and fills vertices 12 to 15.
			vertPos = spmParam.spriteIndex << 2;

			vertices = meshObjData.vertices;
			UVs = meshObjData.UVs;
			colors = meshObjData.colors;

			// Updates the vertices.
			vertices[vertPos].x = upd.posX + (-upd.centerX) * upd.sclX;
			// Corners go top-left, top-right, bottom-left, bottom-right, measured from the pivot
			// (centerX, centerY) and scaled about the position. For example, pos (10, 20), center
			// (8, 8), size 16x16 and scale 1 give (2, 28), (18, 28), (2, 12) and (18, 12).
			vertices[vertPos].y = upd.posY + (-(-upd.centerY)) * upd.sclY;
			vertices[vertPos].z = upd.posZ;
			vertices[vertPos+1].x = upd.posX + ((-upd.centerX) + upd.width) * upd.sclX;
			vertices[vertPos+1].y = upd.posY + (-(-upd.centerY)) * upd.sclY;
			vertices[vertPos+1].z = upd.posZ;
			vertices[vertPos+2].x = upd.posX + (-upd.centerX) * upd.sclX;
			vertices[vertPos+2].y = upd.posY + (-(-upd.centerY + upd.height)) * upd.sclY;
			vertices[vertPos+2].z = upd.posZ;
			vertices[vertPos+3].x = upd.posX + ((-upd.centerX) + upd.width) * upd.sclX;
			vertices[vertPos+3].y = upd.posY + (-(-upd.centerY + upd.height)) * upd.sclY;
			vertices[vertPos+3].z = upd.posZ;

			// Updates the UVs.
			UVs[vertPos].x = upd.beginU;
			// The top corners take endV and the bottom corners take beginV, so when beginV is
			// below endV the image stays upright.
			UVs[vertPos].y = upd.endV;
			UVs[vertPos+1].x = upd.endU;
			UVs[vertPos+1].y = upd.endV;
			UVs[vertPos+2].x = upd.beginU;
			UVs[vertPos+2].y = upd.beginV;
			UVs[vertPos+3].x = upd.endU;
			UVs[vertPos+3].y = upd.beginV;

			// Updates the colors.
			Color	col = new Color(1.0f, 1.0f, 1.0f, upd.alpha);
			// The tint is always white, so only alpha varies per sprite; alpha 0 hides a sprite
			// without removing it.
			colors[vertPos]
			                = colors[vertPos + 1]
			                = colors[vertPos + 2]
				= colors[vertPos + 3] = col;
		}

		// Every mesh object is written back to its shared mesh, including ones that no entry
		// touched, because edits to the arrays reach the renderer only when they are assigned
		// here.
		foreach(NMeshObjData objData in m_NMeshObjDataList)
		{
			Mesh		meshFilterMesh;
			
			meshFilterMesh = objData.meshFilter.sharedMesh;
			meshFilterMesh.vertices = objData.vertices;
			meshFilterMesh.colors = objData.colors;
			meshFilterMesh.uv = objData.UVs;
		}
	}
	
	/// <summary>
	/// Updates the triangles.
	/// </summary>
	private void _updateTriangles()
	{
		Dictionary<int, List<int>>	trianglesList
						= new Dictionary<int, List<int>>();

		foreach(NMeshObjData obj in m_NMeshObjDataList)
		{
			// There is one index list per mesh object, keyed by its GameObject instance ID, so
			// that each sprite can find the list of the object it belongs to.
			trianglesList.Add(obj.gameObject.GetInstanceID(), new List<int>());
		}
		
		List<int>	refTrianglesList;
		// Only registered handles contribute their six indices (two triangles), so removed sprites
		// drop out of the index buffer while their vertices stay in place.
		foreach(NMeshParam param in m_NMeshParamList.Values)
		{
			NMeshObjData	meshObjData = param.refMeshObjData;
			SpriteMeshParam	spmParam = param.spmParam;

			refTrianglesList = trianglesList[meshObjData.gameObject.GetInstanceID()];
			refTrianglesList.Add(spmParam.triangles[0]);
			refTrianglesList.Add(spmParam.triangles[1]);
			refTrianglesList.Add(spmParam.triangles[2]);
			refTrianglesList.Add(spmParam.triangles[3]);
			refTrianglesList.Add(spmParam.triangles[4]);
			refTrianglesList.Add(spmParam.triangles[5]);
		}

		foreach(NMeshObjData meshObjData in m_NMeshObjDataList)
		{
			refTrianglesList
				= trianglesList[meshObjData.gameObject.GetInstanceID()];
			Mesh	meshFilterMesh = meshObjData.meshFilter.sharedMesh;
			// Triangle order follows the dictionary's enumeration, not the order of the handles.
			meshFilterMesh.triangles = refTrianglesList.ToArray();
		}
	}

	/// <summary>
	/// Initialize the specified Shader.
	/// </summary>
	public static void initialize(Shader i_Shader,
						List<InitParam> i_InitParam,
	                              float i_fGrowZ,
	                              float i_fHarvestZ)
	{
		List<NMeshObjData>	growObjData = new List<NMeshObjData>();

		foreach(InitParam param in i_InitParam)
		{
			NMeshObjData	meshObjData = new NMeshObjData();
			string			uniqueName = "_NMesh_Texture_is_";
			
			meshObjData.texName = param.name;
			meshObjData.texture = param.texture;
			// The grow set's names end in "_1" and the harvest copy's names end in "_2", which
			// tells the two sets apart in the scene.
			uniqueName += param.name + "_1";
			
			// Creates the game object.
			meshObjData.gameObject = new GameObject(uniqueName);
			
			// Adds the mesh filter.
			meshObjData.meshFilter = (MeshFilter)meshObjData.gameObject.AddComponent(typeof(MeshFilter));
			
			// Adds the mesh renderer.
			meshObjData.gameObject.AddComponent(typeof(MeshRenderer));
			
			// Create mesh.
			Mesh	mesh = new Mesh();
			mesh.name = meshObjData.gameObject.name;
			// Each object gets its own new mesh and its own new material built from the shared
			// shader; destroy releases both along with the object.
			meshObjData.meshFilter.sharedMesh = mesh;
			
			// Set material.
			Material	refMat = new Material(i_Shader);
			refMat.mainTexture = meshObjData.texture;
			meshObjData.gameObject.GetComponent<Renderer>().material = refMat;

			growObjData.Add(meshObjData);
		}

		List<NMeshObjData>	harvestObjData = null;
		// The harvest set is built only when i_fHarvestZ is below 999999.0f; at or above that
		// value a single manager exists, and getInstance(TYPE_ENUM.HARVEST) is out of range.
		if(999999.0f > i_fHarvestZ)
		{
			harvestObjData = new List<NMeshObjData>();
			
			foreach(InitParam param in i_InitParam)
			{
				NMeshObjData	meshObjData = new NMeshObjData();
				string			uniqueName = "_NMesh_Texture_is_";
				
				meshObjData.texName = param.name;
				meshObjData.texture = param.texture;
				uniqueName += param.name + "_2";
				
				// Creates the game object.
				meshObjData.gameObject = new GameObject(uniqueName);
				
				// Adds the mesh filter.
				meshObjData.meshFilter = (MeshFilter)meshObjData.gameObject.AddComponent(typeof(MeshFilter));
				
				// Adds the mesh renderer.
				meshObjData.gameObject.AddComponent(typeof(MeshRenderer));
				
				// Create mesh.
				Mesh	mesh = new Mesh();
				mesh.name = meshObjData.gameObject.name;
				meshObjData.meshFilter.sharedMesh = mesh;
				
				// Set material.
				Material	refMat = new Material(i_Shader);
				refMat.mainTexture = meshObjData.texture;
				meshObjData.gameObject.GetComponent<Renderer>().material = refMat;

				harvestObjData.Add(meshObjData);
			}
		}

		// Earlier managers are destroyed only after the new objects exist, and the array is
		// cleared so that a repeated initialize starts over.
		if(mst_Instance != null)
		{
			foreach(NamekoMeshManager nmmInst in mst_Instance)
			{
				if(nmmInst != null)
				{
					nmmInst.destroy();
				}
			}

			mst_Instance = null;
		}

		if(null != harvestObjData)
		{
			// The slot order matches TYPE_ENUM: GROW at 0 uses i_fGrowZ, and HARVEST at 1 uses
			// i_fHarvestZ.
			mst_Instance = new NamekoMeshManager[2];
			mst_Instance[0]
						= new NamekoMeshManager(
							"NamekoMeshManager_1",
							i_fGrowZ,
							growObjData);
			mst_Instance[1]
						= new NamekoMeshManager(
							"NamekoMeshManager_2",
							i_fHarvestZ,
							harvestObjData);
		}
		else
		{
			mst_Instance = new NamekoMeshManager[1];
			mst_Instance[0]
						= new NamekoMeshManager(
							"NamekoMeshManager_1",
							i_fGrowZ,
							growObjData);
		}
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static NamekoMeshManager getInstance(int i_Index)
	{
		// This throws if it is called before initialize, or with an index beyond the one or two
		// slots that were built.
		return mst_Instance[i_Index];
	}
	
	/// <summary>
	/// Destroy this instance.
	/// </summary>
	public override void destroy()
	{
		// Both lists are set to null, so a second destroy skips this cleanup and only reaches the
		// base.
		if(null != m_NMeshParamList)
		{
			m_NMeshParamList.Clear();
			m_NMeshParamList = null;
		}

		if(null != m_NMeshObjDataList)
		{
			foreach(NMeshObjData param in m_NMeshObjDataList)
			{
				if(null != param.gameObject)
				{
					// The mesh and material were created in code, so destroying the GameObject
					// alone would leave them alive; Object.Destroy defers each removal to the end
					// of the frame.
					UnityEngine.Object.Destroy(param.meshFilter.sharedMesh);
					UnityEngine.Object.Destroy(param.gameObject.GetComponent<Renderer>().sharedMaterial);
					UnityEngine.Object.Destroy(param.gameObject);
				}
			}
			m_NMeshObjDataList.Clear();
			m_NMeshObjDataList = null;
		}

		base.destroy();
	}

	/// <summary>
	/// Update the specified Sprites.
	/// </summary>
	public void update(List<UpdateParam> i_UpdateParamList)
	{
		// A null list skips the vertex work but still lets a pending triangle rebuild run, so a
		// frame with only adds or removes still updates the index buffers.
		if(null != i_UpdateParamList)
		{
			_updateVertices(i_UpdateParamList);
		}

		if(true == m_bUpdateTriangles)
		{
			_updateTriangles();
			m_bUpdateTriangles = false;
		}
	}
	
	/// <summary>
	/// Add the specified Sprite.
	/// </summary>
	public int add(string i_TextureName)
	{
		int				RetHandle = -1;
		NMeshParam		param = new NMeshParam();
		
		NMeshObjData	prmNMDObj = _findNMeshObjData(i_TextureName);
		// For an unknown texture name nothing is registered and -1 is returned, a handle no sprite
		// ever gets, so update() and remove() ignore it.
		if(null != prmNMDObj)
		{
			// The handle is a running counter, independent of the sprite's index inside the mesh;
			// it counts up to int.MaxValue and then wraps to 0.
			RetHandle = m_HandleIndex;
			param.refMeshObjData = prmNMDObj;
			param.spmParam = _createSpriteMeshParam(prmNMDObj);
			param.spmParam.isEnable = true;

			// colorのアルファを０にして行こうするとＭｅｓｈが表示されないようにする
			int		vertPos = param.spmParam.spriteIndex << 2;
			Color[]	colors = prmNMDObj.colors;
			colors[vertPos].a
					= colors[vertPos + 1].a
					= colors[vertPos + 2].a
					= colors[vertPos + 3].a
					= 0.0f;

			m_NMeshParamList.Add(RetHandle, param);
			
			// Increament the index.
			if(m_HandleIndex < int.MaxValue)
			{
				++m_HandleIndex;
			}
			else
			{
				m_HandleIndex = 0;
			}

			// Triangulesの再編を行う
			m_bUpdateTriangles = true;
		}
		
		return RetHandle;
	}
	
	/// <summary>
	/// Remove the specified Sprite.
	/// </summary>
	public void remove(int i_Handle)
	{
		NMeshParam	param = null;
		
		if(m_NMeshParamList.TryGetValue(i_Handle, out param) == false)
		{
			return;
		}
		
		// Stock the sprite index with releasins its index.
		NMeshObjData	meshObjData = param.refMeshObjData;
		// The sprite's index goes back onto its mesh object's free-index stack. Its four vertices
		// are left as they were, and the sprite disappears once update rebuilds the triangles
		// without it.
		meshObjData.freeSpriteIndex.Push(param.spmParam.spriteIndex);

		// After this the handle is unknown, so later update entries and repeated remove calls for
		// it are ignored.
		m_NMeshParamList.Remove(i_Handle);

		// Triangulesの再編を行う
		m_bUpdateTriangles = true;
	}
	
}
