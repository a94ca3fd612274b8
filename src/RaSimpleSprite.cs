/*
 * Draws one textured quad on the sprite body itself and lets its vertex colors be recolored.
 * initialize adds the mesh filter and renderer and builds the quad from a size, pivot fractions
 * and a UV rectangle. setColors and setAlpha rewrite the vertex colors through _updateMeshColor,
 * clone duplicates the transform, mesh and material onto a new body, and destroy frees the mesh
 * and material. initialize must run first, since the other methods read the MeshFilter it adds.
 */
using UnityEngine;


/// <summary>
/// シンプルスプライト
/// </summary>
public class RaSimpleSprite : RaSpriteBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RaSimpleSprite(string i_Name) : base(i_Name)
	{
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~RaSimpleSprite()
	{
	}




	/// <summary>
	/// Each vertex alpha is m_Alpha times that corner's alpha: 0.5 times 0.8 gives 0.4. m_Colors
	/// needs four entries.
	/// </summary>
	private void _updateMeshColor()
	{
		MeshFilter		MF		= (MeshFilter)m_Body.GetComponent(typeof(MeshFilter));
		Mesh			mesh	= MF.sharedMesh;

		//合成色
		Color[]	colors	= new Color[4];
		colors[0]		= new Color(m_Colors[0].r, m_Colors[0].g, m_Colors[0].b, m_Alpha * m_Colors[0].a);
		colors[1]		= new Color(m_Colors[1].r, m_Colors[1].g, m_Colors[1].b, m_Alpha * m_Colors[1].a);
		colors[2]		= new Color(m_Colors[2].r, m_Colors[2].g, m_Colors[2].b, m_Alpha * m_Colors[2].a);
		colors[3]		= new Color(m_Colors[3].r, m_Colors[3].g, m_Colors[3].b, m_Alpha * m_Colors[3].a);
		mesh.colors		= colors;
	}
	public void	initialize(
		Shader	i_Shader, Texture i_Texture, float i_fWidth, float i_fHeight, float i_fZ,
		float	i_fCenterX, float i_fCenterY, float i_fUVBeginX, float i_fUVBeginY , float i_fUVEndX, float i_fUVEndY
	)
	{
		//位置
		m_Pos							= m_Body.transform.localPosition;
		m_Pos.z							= i_fZ;
		m_Body.transform.localPosition	= m_Pos;

		//Meshの生成
		MeshFilter		MF		= (MeshFilter)m_Body.AddComponent(typeof(MeshFilter));
		MeshRenderer	MR		= (MeshRenderer)m_Body.AddComponent(typeof(MeshRenderer));

		//頂点リストの作成
		Vector3[]		vlist	= new Vector3[4];
		Vector2[]		uvlist	= new Vector2[4];
		// The pivot fractions split the size around the origin. Width 100 with centerX 0.5 spans
		// -50 to 50, and centerX 0 spans 0 to 100. Height 40 with centerY 0.25 puts the top at 10
		// and the bottom at -30.
		float	fHalfCenterX	= i_fWidth * i_fCenterX;
		float	fHalfRightX		= i_fWidth - fHalfCenterX;
		float	fHalfCenterY	= i_fHeight * i_fCenterY;
		float	fHalfBottomY	= i_fHeight - fHalfCenterY;
		vlist[0]				= new Vector3(-fHalfCenterX,  fHalfCenterY, 0);
		// V is flipped as 1 - v, so a UV rectangle given top-down lands right side up.
		uvlist[0]				= new Vector2(i_fUVBeginX,		1.0f - i_fUVBeginY);
		vlist[1]				= new Vector3( fHalfRightX,  fHalfCenterY, 0);
		uvlist[1]				= new Vector2(  i_fUVEndX,		1.0f - i_fUVBeginY);
		vlist[2]				= new Vector3(-fHalfCenterX, -fHalfBottomY, 0);
		uvlist[2]				= new Vector2(i_fUVBeginX,		1.0f - i_fUVEndY);
		vlist[3]				= new Vector3( fHalfRightX,  -fHalfBottomY, 0);
		uvlist[3]				= new Vector2( i_fUVEndX,		1.0f - i_fUVEndY);

		//インデックスリストは右回り
		int[]	ilist	= new int[6];
		// The corners are 0 LT, 1 RT, 2 LB and 3 RB, giving the triangles (LT,RB,LB) and
		// (RB,LT,RT).
		ilist[0]		= 0;
		ilist[1]		= 3;
		ilist[2]		= 2;
		ilist[3]		= 3;
		ilist[4]		= 0;
		ilist[5]		= 1;

		//メッシュに設定
		Mesh mesh		= new Mesh();
		mesh.name		= m_Body.name;
		mesh.vertices	= vlist;
		mesh.uv			= uvlist;
		// m_Colors is used as it stands and must hold four entries. m_Alpha is not applied until
		// setColors or setAlpha runs.
		mesh.colors		= m_Colors;
		mesh.triangles	= ilist;
		MF.sharedMesh	= mesh;

		//マテリアルセット
		if (i_Texture != null)
		{
			Material	mat		= new Material(i_Shader);
			mat.mainTexture		= i_Texture;
			m_Body.GetComponent<Renderer>().material	= mat;
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void	destroy()
	{
		//initialize/cloneで作ったメッシュとマテリアルを破棄
		MeshFilter		MF		= (null != m_Body) ? m_Body.GetComponent<MeshFilter>() : null;
		if (null != MF)
		{
			Object.Destroy(MF.sharedMesh);
			Material	mat		= m_Body.GetComponent<Renderer>().sharedMaterial;
			if (null != mat)	Object.Destroy(mat);
		}
		base.destroy();
	}

	/// <summary>
	/// 複製デコピン
	/// </summary>
	public RaSimpleSprite	clone(string i_Name)
	{
		// A clone is built without calling initialize, because the MeshFilter and MeshRenderer are
		// added directly below.
		if (null == m_Body)	return null;
		var	newSprite						= new RaSimpleSprite(i_Name);

		//メンバーをコピーする
		_copyMember(newSprite);

		//トランスフォーム（寸法）
		newSprite.m_Body.transform.localPosition	= m_Body.transform.localPosition;
		newSprite.m_Body.transform.localScale		= m_Body.transform.localScale;
		newSprite.m_Body.transform.localRotation	= m_Body.transform.localRotation;
		MeshFilter		NewMF			= (MeshFilter)newSprite.m_Body.AddComponent(typeof(MeshFilter));
		MeshRenderer	NewMR			= (MeshRenderer)newSprite.m_Body.AddComponent(typeof(MeshRenderer));

		//メッシュのコピー
		Mesh				newMesh	= new Mesh();
		MeshFilter			MF		= (MeshFilter)m_Body.GetComponent(typeof(MeshFilter));
		Mesh				mesh	= MF.sharedMesh;
		int					allLen	= mesh.vertices.Length;
		Vector3[]			vertices= new Vector3[allLen];
		Vector2[]			uv		= new Vector2[allLen];
		Color[]				colors	= new Color[allLen];
		for(int overCounter = 0;overCounter < allLen;overCounter++)
		{
			vertices[overCounter]		= mesh.vertices[overCounter];
			uv[overCounter]				= mesh.uv[overCounter];
			colors[overCounter]			= mesh.colors[overCounter];
		}
		int					triangleLen	= mesh.triangles.Length;
		int[] triangles	= new int[triangleLen];
		for(int overCounter = 0;overCounter < triangleLen;overCounter++)
		{
			triangles[overCounter]		= mesh.triangles[overCounter];
		}
		newMesh.name		= newSprite.m_Body.name;
		newMesh.vertices	= vertices;
		newMesh.uv			= uv;
		newMesh.colors		= colors;
		newMesh.triangles	= triangles;
		NewMF.sharedMesh	= newMesh;

		//マテリアルのコピー
		Material	sourceMat	= m_Body.GetComponent<Renderer>().material;
		// Only the shader and main texture carry over to the clone's new material.
		if (null != sourceMat)
		{
			Material newMat		= new Material(sourceMat.shader);
			newMat.mainTexture	= sourceMat.mainTexture;
			newSprite.m_Body.GetComponent<Renderer>().material = newMat;
		}

		return newSprite;
	}

	/// <summary>
	/// 合成色を設定する
	/// </summary>
	public override void	setColors(Color[] i_Colors)
	{
		if (null == m_Body)	return;
		m_Colors	= i_Colors;
		// The colors are applied at once, because this quad is static and nothing else redraws it.
		_updateMeshColor();
	}

	/// <summary>
	/// アルファを設定する。
	/// </summary>
	public override void	setAlpha(float i_Alpha)
	{
		if (null == m_Body)	return;
		m_Alpha	= i_Alpha;
		_updateMeshColor();
	}
}
