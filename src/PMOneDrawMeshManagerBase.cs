/*
 * Manages drawing many sprites through one mesh per object: the constructor creates a root
 * GameObject at a given Z, and each ObjDataBase keeps vertex, color and UV arrays with four
 * entries per sprite, plus a stack of unused sprite slots. _addSpriteBuffer must run once on an
 * ObjDataBase to create its arrays and stack before any slot is popped, and later calls grow them
 * by a fixed step. _createSpriteMeshParam pops a slot and builds two triangles over that slot's
 * four vertices. _createSpriteMeshParams does this once per layer that an RaAnimData reports.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------------------
/*!
	@file	PMOneDrawMeshManagerBase.cs
	@brief	描画を一つのメッシュに集約する
			
*/
//----------------------------------------------------------------------

public class PMOneDrawMeshManagerBase
{
	// -----------------------------------------
	// 定数
	protected const float	Z_STEP	 = 0.01f;		/// 最前面への移動Z値
	protected const float	Z_DISABLE	 = 100000000.0f;	/// 非描画時のZ座標

	// -----------------------------------------
	// 内部データ
	readonly int m_AddSpriteNumFirst = 0;						/// 最初に確保する描画スプライトの数
	/// <summary>
	/// Both counts are in sprites, and every sprite uses four consecutive entries in the vertex,
	/// color and UV arrays.
	/// </summary>
	readonly int m_AddSpriteNumStep = 0;						/// 描画スプライトが無くなったときに増やす分の数

	protected GameObject	m_Body;					/// このマネージャーの基点

	//==============================================================
	/*!
	 * @brief	コンストラクタ
	*/
	protected PMOneDrawMeshManagerBase(string i_Name, float i_fZ, int i_SpNumFirst, int i_SpNumStep)
	{
		m_AddSpriteNumFirst = i_SpNumFirst;

		m_AddSpriteNumStep = i_SpNumStep;


		string name = i_Name;
		if(null == name)
		{
			name = "PMOneDrawMeshManager";
		}
		m_Body = new GameObject(name);

		Vector3 pos = m_Body.transform.position;
		pos.z = i_fZ;
		m_Body.transform.position = pos;

	}

	//==============================================================
	/*!
	 * @brief	デストラクタ
	*/
	~PMOneDrawMeshManagerBase()
	{

	}

#region メッシュ集約関連のデータ
	// -----------------------------------------
	// メッシュ集約関連のデータ

	// メッシュ集約関連の内部クラス
	protected class ObjDataBase
	{
		public GameObject gameObject{
			get;
			set;
		}
		public MeshFilter meshFilter{
			get;
			set;
		}
		public Mesh[] mesh{
			get;
			set;
		}
		public int meshIndex{
			get;
			set;
		}
		/// <summary>
		/// Holds sprite slot numbers not yet handed out; it stays null until the first
		/// _addSpriteBuffer call creates it.
		/// </summary>
		public Stack<int> freeSpriteIndex{
			get;
			set;
		}
		public Vector3[] vertices{
			get;
			set;
		}
		public Color[] colors{
			get;
			set;
		}
		public Vector2[] UVs{
			get;
			set;
		}
	}
	protected class SimpleObjData : ObjDataBase
	{
		public Texture texture{
			get;
			set;
		}
	}
	protected class AnimObjData : ObjDataBase
	{
		public RaAnimData animData{
			get;
			set;
		}
	}
	protected class SpriteMeshParam
	{
		public bool isEnable{
			get;
			set;
		}
		public int spriteIndex{
			get;
			set;
		}
		public int[] triangles{
			get;
			set;
		}
	}

	// メッシュ集約関連の内部関数

	//==============================================================
	/*!
	 * @brief	SpriteMeshParamのインスタンス生成
	 * 			スプライトバッファからスプライトインデックスを取得してセットする
	*/
	protected SpriteMeshParam[] _createSpriteMeshParams(AnimObjData io_AnimObjData)
	{
		// One param, and so one sprite slot, is reserved per layer; before the animation data is
		// loaded getNeedLayer returns 0, which gives an empty array.
		int num = io_AnimObjData.animData.getNeedLayer();
		SpriteMeshParam[] ret = new SpriteMeshParam[num];
		for (int i=0; i<num; i++)
		{
			ret[i] = _createSpriteMeshParam(io_AnimObjData);
		}

		return ret;
	}

	//==============================================================
	/*!
	 * @brief	SpriteMeshParamのインスタンス生成
	 * 			スプライトバッファからスプライトインデックスを取得してセットする
	*/
	protected SpriteMeshParam _createSpriteMeshParam(ObjDataBase io_ObjDataBase)
	{
		SpriteMeshParam ret = 
			new SpriteMeshParam();

		ret.isEnable = false;
		ret.spriteIndex = this.__popSpriteIndex(io_ObjDataBase);

		// Each slot owns four vertices, so the first vertex index is the slot number times four:
		// slot 5 starts at vertex 20.
		int vi = ret.spriteIndex << 2;

		// The two triangles share the edge between vi and vi+3; for slot 5 they are (20,23,22) and
		// (23,20,21).
		ret.triangles = new int[6];
		ret.triangles[0] = vi;
		ret.triangles[1] = vi + 3;
		ret.triangles[2] = vi + 2;

		ret.triangles[3] = vi + 3;
		ret.triangles[4] = vi;
		ret.triangles[5] = vi + 1;

		return ret;
	}
	//==============================================================
	/*!
	 * @brief	スプライトインデックス取得
	 * 			取得できるインデックスが無くなったらバッファ拡張を行う。
	*/
	protected int __popSpriteIndex(ObjDataBase io_ObjDataBase)
	{
		// Growth happens when one or no index is left, not only when the stack is empty. Count is
		// read with no null check, so freeSpriteIndex must already exist.
		if ( 1 >= io_ObjDataBase.freeSpriteIndex.Count)
		{
			// バッファ拡張
			_addSpriteBuffer(io_ObjDataBase);
		}
		return io_ObjDataBase.freeSpriteIndex.Pop();
	}

	//==============================================================
	/*!
	 * @brief	スプライトバッファ拡張
	*/
	protected void _addSpriteBuffer(ObjDataBase io_ObjDataBase)
	{
		ObjDataBase inP = io_ObjDataBase;
		if (null == inP.freeSpriteIndex)
		{
			// 最初の確保
			int resizeNum = (m_AddSpriteNumFirst << 2);	// 一つのスプライトが必要なデータ数に変換
			inP.vertices = new Vector3[resizeNum];
			inP.colors = new Color[resizeNum];
			inP.UVs = new Vector2[resizeNum];
			for (int j=0; j<resizeNum; j++)
			{
				inP.vertices[j] = Vector3.zero;	// 頂点情報
				inP.colors[j] = Color.white;	// 色情報
				inP.UVs[j] = Vector2.zero;	// UV情報
			}
			resizeNum = m_AddSpriteNumFirst;	// 確保するスプライトの数
			inP.freeSpriteIndex = new Stack<int>();
			// Slots are pushed from 0 upward, so pops hand them out from the highest down: with 8
			// sprites, slot 7 comes out first.
			for (int j=0; j<resizeNum; j++)
			{
				inP.freeSpriteIndex.Push(j);
			}
		}
		else
		{
			// The current sprite count, from which new slot numbers continue: 32 vertices give new
			// slots from 8 upward. A step of zero adds no slots.
			int index = inP.vertices.Length >> 2;
			for(int i = m_AddSpriteNumStep; i > 0; --i)
			{
				inP.freeSpriteIndex.Push(index);
				index++;
			}
			
			int listStartInd = inP.vertices.Length;
			int listEndInd = listStartInd + (m_AddSpriteNumStep << 2);
			
			UnityEngine.Vector3[] newVertices = inP.vertices;
			// Array.Resize copies existing entries into the longer array, so sprites already
			// placed keep their data; the new array must be stored back in the property.
			System.Array.Resize( ref newVertices, listEndInd);
			inP.vertices = newVertices;
			
			Color[] newColors = inP.colors;
			System.Array.Resize( ref newColors, listEndInd);
			inP.colors = newColors;
			
			Vector2[] newUVs = inP.UVs;
			System.Array.Resize( ref newUVs, listEndInd);
			inP.UVs = newUVs;
			
			
			// Only the added tail is reset; white is set explicitly because a default Color is all
			// zero, alpha included.
			for(int i = listStartInd; i < inP.vertices.Length; ++i)
			{
				inP.vertices[i] = Vector3.zero;
				inP.colors[i]	= Color.white;
				inP.UVs[i]		= Vector2.zero;
			}
		}
		
	}
#endregion

#region インスタンス管理関連のデータ
	// -----------------------------------------
	// インスタンス管理関連のデータ
	// インスタンス管理関連のパブリック関数
	//==============================================================
	/*!
	 * @brief インスタンスの破棄
	*/
	public virtual void destroy(){
		// 描画パーツを壊す
		if( null != m_Body ) {
			// Nulling the field makes a repeated destroy call do nothing.
			GameObject.Destroy(m_Body);
			m_Body = null;
		}
	}
#endregion
}
