/*
 * Builds textured quads as Unity GameObjects and later swaps their texture, UV rectangle or
 * shader, all through static methods; the Start and Update hooks are empty. createObjectAuto,
 * createTextur, createTexturAgain and createRenderCameraTrxtureObject share one recipe: turn a
 * top-left-origin UV rectangle into bottom-up UVs, lay four vertices in the order bottom-left,
 * bottom-right, top-left, top-right, index two triangles, and give the object a new Material on a
 * shader found by name, with alpha 1 or 0 from visibleFlg. The change methods rely on that vertex
 * order and on the MeshFilter and Renderer the builders leave on the object. Textures come from
 * Resources through GetCacheTexture or a direct Resources.Load, except where the caller passes a
 * Texture in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateGameObject : MonoBehaviour
{

    // 初期化
    void Start()
    {

    }

    // 毎フレーム呼び出し
    void Update()
    {

    }

	/*
	ジェネレータのオプションでAuto
	*/
    /************************************************************
     * オブジェクト作成
     ************************************************************/
    public static GameObject createObjectAuto(
        string     named,
        string     fileName,
        bool       visibleFlg,
        float      i_fWidth,
	    float      i_fHeight,
        float      i_fZ,
        float      i_fCenterX,
        float      i_fCenterY,
        float      uvTopLeftX,
        float      uvTopLeftY,
        float      uvBottomRightX,
        float      uvBottomRightY,
        float[]    m_Pos,
	    float      i_RotDeg
    )
    {
	    // Creates a new object placed at m_Pos and rotated i_RotDeg degrees about Z; m_Pos must
	    // hold at least three items, i_fZ is not read, and every vertex of the quad sits at local
	    // z 0.
	    GameObject    guiTexture;
	    // メッシュ作成
	    guiTexture = new GameObject();
	    // 名付け
	    guiTexture.name = named;
	    MeshFilter meshFilter = (MeshFilter)guiTexture.AddComponent(typeof(MeshFilter));
	    guiTexture.AddComponent(typeof(MeshRenderer));
	
	    // 最初から存在(iPhone OSは不可)
	    Vector3[] vertices = new Vector3[4];
	    Vector2[] uvs = new Vector2[4];
	    // 最初から存在(iPhone OSは不可)


	    float u0 = uvTopLeftX;
	    // uvBottomRightX/Y act as the width and height of the region, measured from a top-left
	    // origin, and V is flipped to Unity's bottom-up axis: top-left (0.25, 0.5) with size (0.5,
	    // 0.25) gives u 0.25 to 0.75 and v 0.25 to 0.5.
	    float v0 = 1.0f - (uvTopLeftY + uvBottomRightY);
	    float u1 = uvTopLeftX + uvBottomRightX;
	    float v1 = 1.0f - uvTopLeftY;
	
	    // The sides reduce to x from -(width + centerX) to -centerX and y from -(height + centerY)
	    // to -centerY: width 2, height 1, center (-1, -0.5) gives corners at (±1, ±0.5) around the
	    // pivot, while center (0, 0) puts the whole quad in negative x and y.
	    float fRightSide = i_fWidth + i_fCenterX;
	    float fLeftSide = i_fWidth - fRightSide;
	    float fTopSide = i_fHeight + i_fCenterY;
	    float fDownSide = i_fHeight - fTopSide;
	
	    // Pulls every UV 0.0005 inward from the rectangle edges, so the sampled area is slightly
	    // smaller than requested; only this builder does so.
	    float offsetPixel = 0.0005f; // iPhoneはOpenGL ES。よく分からないので調整。
	    // Each vertex gets the UV of the same corner, so the image is not mirrored; changeSizeUV
	    // and changeTexturSizeUV write their UVs in this same order.
	    vertices[0] = new Vector3(-fRightSide, -fTopSide, 0); // -1
	    uvs[0] = new Vector2(u0 + offsetPixel,v0 + offsetPixel);
	    vertices[1] = new Vector3(fLeftSide, -fTopSide, 0); // 1
	    uvs[1] = new Vector2(u1 - offsetPixel,v0 + offsetPixel);
	    vertices[2] = new Vector3(-fRightSide, fDownSide, 0);
	    uvs[2] = new Vector2(u0 + offsetPixel,v1 - offsetPixel);   
	    vertices[3] = new Vector3(fLeftSide, fDownSide, 0); // -1
	    uvs[3] = new Vector2(u1 - offsetPixel,v1 - offsetPixel);
	    
	    // 上段右側2
	    int[] triangles = new int[] {
	        0,2,3,3,1,0
	    };
	    
	    // The index list above forms triangles 0-2-3 and 3-1-0, both clockwise when seen from
	    // negative Z, which Unity treats as the front face, so the quad faces a camera looking
	    // along +Z.
	    Mesh mesh = new Mesh();
	    // 名付け
	    mesh.name = guiTexture.name;
	
	    // Vertices are set before triangles because Unity checks the triangle indices against the
	    // vertex count already on the mesh.
	    mesh.vertices = vertices;
	    mesh.uv = uvs;
	    mesh.triangles = triangles;
	    // Every call makes a new Mesh, so objects built here never share geometry.
	    meshFilter.sharedMesh = mesh;
	
	    // やっと描画
	    // シェイダー
	    // iphoneはモバイルシェイダーを選択
	    Shader ss = Shader.Find("UnlitTransparent/RGBACutoff"); // デスクトップ用
	    // Shader.Find only finds shaders included in the build, and each call creates its own
	    // Material.
	    Material m = new Material(ss);
	    // テクスチャ読み込み
	    Texture image = null;
	    // Resources.Load returns null when no Texture exists at that path under a Resources
	    // folder, leaving mainTexture null without an error here.
	    image = GetCacheTexture(fileName);
	    m.mainTexture = image;
	    // Only the alpha of the material color changes; the object stays active and rendered, and
	    // whether alpha 0 hides it depends on how the shader uses that color.
	    if(visibleFlg)
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,1.0f);//白
		    m.color = color;
	    }
	    else
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,0.0f);//無色で透明
		    m.color = color;
	    }
	    guiTexture.GetComponent<Renderer>().material = m;

	    // Z値確定(-1以上)
	    Vector3 Pos;
	    Pos = new Vector3();
	    Pos.x = m_Pos[0];
	    Pos.y = m_Pos[1];
	    Pos.z = m_Pos[2];
	    // The position is set in world space; the quad's offset from it comes only from the vertex
	    // math above.
	    guiTexture.transform.position = Pos;
	    // 境界線最適化
	    mesh.RecalculateBounds();
	    // オブジェクト回転
	    Vector3 euler = guiTexture.transform.eulerAngles;
	    // The z angle is set to i_RotDeg rather than added, and a new object starts at zero
	    // angles, so the result is a pure Z rotation.
	    euler.z = i_RotDeg; // 回転を加算
	    guiTexture.transform.eulerAngles = euler;
	    return guiTexture;
    }

    /************************************************************
     * meshを作ってテクスチャ付ける
     ************************************************************/
    public static GameObject createTextur(
            GameObject    m_Body, 
	        string        fileName, 
	        bool          visibleFlg,
            float         i_fWidth, 
	        float         i_fHeight,
            float         i_fZ,
            float         i_fCenterX, 
	        float         i_fCenterY,
	        float         uvTopLeftX, 
	        float         uvTopLeftY, 
	        float         uvBottomRightX, 
	        float         uvBottomRightY)
    {
	    // Rebuilds the quad mesh on an existing object, adding a MeshFilter only if it is missing.
	    // It needs a Renderer already present, or the material assignment throws. i_fZ is unused.
	    MeshFilter meshFilter;
	    if( null == m_Body.GetComponent<MeshFilter>() )
	    {
		    meshFilter = (MeshFilter)m_Body.AddComponent(typeof(MeshFilter));
	    }
	    else
	    {
		    meshFilter = m_Body.GetComponent<MeshFilter>();
	    }
	    // 最初から存在(iPhone OSは不可)
	    Vector3[] vertices = new Vector3[4];
	    Vector2[] uvs = new Vector2[4];
	    // 最初から存在(iPhone OSは不可)
	    
	    float u0 = uvTopLeftX;
	    // Same conversion as createObjectAuto but without the 0.0005 inset, so the UVs land
	    // exactly on the rectangle edges.
	    float v0 = 1.0f - (uvTopLeftY + uvBottomRightY);
	    float u1 = uvTopLeftX + uvBottomRightX;
	    float v1 = 1.0f - uvTopLeftY;
	
	    float fRightSide = i_fWidth + i_fCenterX;
	    float fLeftSide = i_fWidth - fRightSide;
	    float fTopSide = i_fHeight + i_fCenterY;
	    float fDownSide = i_fHeight - fTopSide;
	
	    vertices[0] = new Vector3(-fRightSide, -fTopSide, 0); // -1
	    uvs[0] = new Vector2(u0,v0);
	    vertices[1] = new Vector3(fLeftSide, -fTopSide, 0); // 1
	    uvs[1] = new Vector2(u1,v0);
	    vertices[2] = new Vector3(-fRightSide, fDownSide, 0);
	    uvs[2] = new Vector2(u0,v1);   
	    vertices[3] = new Vector3(fLeftSide, fDownSide, 0); // -1
	    uvs[3] = new Vector2(u1,v1);
	    
	    // 上段右側2
	    int[] triangles = new int[] {
		    0,2,3,3,1,0
	    };
	    
	    Mesh mesh = new Mesh();
	    // 名付け
	    mesh.name = m_Body.name;
        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
	    // Each call replaces the filter's mesh and the renderer's material with new ones instead
	    // of editing the old ones.
	    meshFilter.sharedMesh = mesh;
	    
	    // やっと描画
	    // シェイダー
	    // iphoneはモバイルシェイダーを選択
	    Shader shader = Shader.Find("UnlitTransparent/RGBACutoff"); // デスクトップ用
	    Material material = new Material(shader);
	    // テクスチャ読み込み
	    Texture image = null;
	    image = GetCacheTexture(fileName);
	    material.mainTexture = image;
	    if(visibleFlg)
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,1.0f);//白
		    material.color = color;
	    }
	    else
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,0.0f);//無色で透明
		    material.color = color;
	    }

	    m_Body.GetComponent<Renderer>().material = material;
	    // 境界線最適化
	    mesh.RecalculateBounds();
	    return m_Body;
    }

    /************************************************************
     * meshを作ってテクスチャ付ける(リロード)
     ************************************************************/
    public static GameObject createTexturAgain(
        GameObject    m_Body, 
	    string         fileName,
        bool          visibleFlg,
        float         i_fWidth, 
	    float         i_fHeight,
        float         i_fZ,
        float         i_fCenterX, 
	    float         i_fCenterY,
	    float         uvTopLeftX, 
	    float         uvTopLeftY, 
	    float         uvBottomRightX, 
	    float         uvBottomRightY)
    {
	    // Unlike createTextur it never adds a MeshFilter, so the object must already have one or
	    // the sharedMesh assignment below throws; i_fZ is unused here too.
	    MeshFilter meshFilter = m_Body.GetComponent<MeshFilter>();
	
	    // 最初から存在(iPhone OSは不可)
	    Vector3[] vertices = new Vector3[4];
	    Vector2[] uvs = new Vector2[4];
	    // 最初から存在(iPhone OSは不可)
	    
	    
	    float u0 = uvTopLeftX;
	    float v0 = 1.0f - (uvTopLeftY + uvBottomRightY);
	    float u1 = uvTopLeftX + uvBottomRightX;
	    float v1 = 1.0f - uvTopLeftY;
	
	    float fRightSide = i_fWidth + i_fCenterX;
	    float fLeftSide = i_fWidth - fRightSide;
	    float fTopSide = i_fHeight + i_fCenterY;
	    float fDownSide = i_fHeight - fTopSide;
	
	    vertices[0] = new Vector3(-fRightSide, -fTopSide, 0); // -1
	    uvs[0] = new Vector2(u0,v0);
	    vertices[1] = new Vector3(fLeftSide, -fTopSide, 0); // 1
	    uvs[1] = new Vector2(u1,v0);
	    vertices[2] = new Vector3(-fRightSide, fDownSide, 0);
	    uvs[2] = new Vector2(u0,v1);   
	    vertices[3] = new Vector3(fLeftSide, fDownSide, 0); // -1
	    uvs[3] = new Vector2(u1,v1);
	    
	    // 上段右側2
	    int[] triangles = new int[] {
		    0,2,3,3,1,0
	    };
	    
	    Mesh mesh = new Mesh();
	    // 名付け
	    mesh.name = m_Body.name;
	    mesh.vertices = vertices;
	    mesh.uv = uvs;
	    mesh.triangles = triangles;
	    meshFilter.sharedMesh = mesh;
	    
	    // やっと描画
	    // シェイダー
	    // iphoneはモバイルシェイダーを選択
	    Shader shader = Shader.Find("UnlitTransparent/RGBACutoff"); // デスクトップ用
	    Material material = new Material(shader);
	    // テクスチャ読み込み
	    Texture image = null;
	    // Resources.Load is called directly, the same call GetCacheTexture makes, so the texture
	    // matches what createTextur would load.
	    image = (Texture)Resources.Load(fileName, typeof(Texture));
	    material.mainTexture = image;
	    if(visibleFlg)
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,1.0f);//白
		    material.color = color;
	    }
	    else
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,0.0f);//無色で透明
		    material.color = color;
	    }

	    m_Body.GetComponent<Renderer>().material = material;
	    // 境界線最適化
	    mesh.RecalculateBounds();
	    return m_Body;
    }

    /************************************************************
     * テクスチャを変更する
     ************************************************************/
    public static void changeTextur(GameObject m_Body, string texturPath){
	    
	    Texture image = GetCacheTexture(texturPath);
	    // Renderer.material copies the shared material for this renderer on first access, so the
	    // new texture does not reach other objects; a missing path sets it to null.
	    m_Body.GetComponent<Renderer>().material.mainTexture = image;
    }

    /************************************************************
     * UVサイズ変更
     ************************************************************/
    public static void changeSizeUV(
        GameObject m_Body,
	    float leftX, 
	    float leftY,
	    float witdh,
        float height)
    {
	    // The region is top-left plus width and height, like the builders' uvTopLeft/uvBottomRight
	    // pairs; the array must keep four entries, because Unity rejects a uv array whose length
	    // differs from the vertex count.
	    Vector2[] uvs = new Vector2[4];
	
	    float u0 = leftX;
	    float v0 = 1.0f - (leftY + height);
	    float u1 = leftX + witdh;
	    float v1 = 1.0f - leftY;

	    uvs[0] = new Vector2(u0,v0);
	    uvs[1] = new Vector2(u1,v0);
	    uvs[2] = new Vector2(u0,v1);
	    uvs[3] = new Vector2(u1,v1);
	    
	    MeshFilter meshFilter = m_Body.GetComponent<MeshFilter>();
	    // sharedMesh is edited in place, so every object whose filter points at this mesh changes;
	    // the builders give each object its own mesh.
	    Mesh mesh = meshFilter.sharedMesh;
	   
	    // No 0.0005 inset is applied, so an object built by createObjectAuto loses it after this
	    // call.
	    mesh.uv = uvs;
    }

    /************************************************************
     * テクスチャとUV変更
     ************************************************************/
    public static void changeTexturSizeUV(
            GameObject m_Body,
            string     texturPath,
	        float      leftX, 
	        float      leftY,
	        float      witdh,
            float      height)
    {

	    // Same UV rewrite as changeSizeUV, followed by the texture swap of changeTextur.
	    Vector2[] uvs = new Vector2[4];
	    
	    float u0 = leftX;
	    float v0 = 1.0f - (leftY + height);
	    float u1 = leftX + witdh;
	    float v1 = 1.0f - leftY;
	    
	    uvs[0] = new Vector2(u0,v0);
	    uvs[1] = new Vector2(u1,v0);
	    uvs[2] = new Vector2(u0,v1);
	    uvs[3] = new Vector2(u1,v1);
	    
	    MeshFilter meshFilter = m_Body.GetComponent<MeshFilter>();
	    Mesh mesh = meshFilter.sharedMesh;
	   
	    mesh.uv = uvs;

	    Texture image = GetCacheTexture(texturPath);
	
	    m_Body.GetComponent<Renderer>().material.mainTexture = image;
    }

    /************************************************************
     * カメラのテクスチャを変更する
     ************************************************************/
    public static void changeTexturCam(GameObject m_Body, Texture image)
    {
	    // The given Texture is assigned as is, without Resources; a null image clears the texture.
	    m_Body.GetComponent<Renderer>().material.mainTexture = image; // カメラのテクスチャを変更する
    }


    /************************************************************
     * カメラ映像変更テクスチャオブジェクト作成
     ************************************************************/
    public static GameObject createRenderCameraTrxtureObject(
        string     named,
        Texture    image,
        bool       visibleFlg,
        float      i_fWidth, 
	    float      i_fHeight,
        float      i_fZ,
        float      i_fCenterX, 
	    float      i_fCenterY,
        float      uvTopLeftX,
        float      uvTopLeftY,
        float      uvBottomRightX,
        float      uvBottomRightY,
        float[]    m_Pos)
    {
        // Same build as createObjectAuto except that the Texture comes from the caller, the UVs
        // have no inset and no rotation is applied.
        GameObject    guiTexture;
        // メッシュ作成
        guiTexture = new GameObject();
        
        // 名付け
        guiTexture.name = named;

        MeshFilter    meshFilter = (MeshFilter)guiTexture.AddComponent(typeof(MeshFilter));
        guiTexture.AddComponent(typeof(MeshRenderer));
	
	    // 最初から存在(iPhone OSは不可)
	    Vector3[] vertices = new Vector3[4];
	    Vector2[] uvs = new Vector2[4];


        float u0 = uvTopLeftX;
        float v0 = 1.0f - (uvTopLeftY + uvBottomRightY);
        float u1 = uvTopLeftX + uvBottomRightX;
        float v1 = 1.0f - uvTopLeftY;



	
        float fRightSide = i_fWidth + i_fCenterX;
        float fLeftSide = i_fWidth - fRightSide;
        float fTopSide = i_fHeight + i_fCenterY;
        float fDownSide = i_fHeight - fTopSide;
	
        vertices[0] = new Vector3(-fRightSide, -fTopSide, 0); // -1
        uvs[0] = new Vector2(u0,v0);
        vertices[1] = new Vector3(fLeftSide, -fTopSide, 0); // 1
        uvs[1] = new Vector2(u1,v0);
        vertices[2] = new Vector3(-fRightSide, fDownSide, 0);
        uvs[2] = new Vector2(u0,v1);   
        vertices[3] = new Vector3(fLeftSide, fDownSide, 0); // -1
        uvs[3] = new Vector2(u1,v1);


	    // 上段右側2
	    int[] triangles = 
		    {
		    0,2,3,3,1,0
		    };
	    
	    Mesh mesh = new Mesh();
	    // 名付け
	    mesh.name = guiTexture.name;
	    mesh.vertices = vertices;
	    mesh.uv = uvs;
	    mesh.triangles = triangles;
	    meshFilter.sharedMesh = mesh;
	    
	    // シェイダー
	    // iphoneはモバイルシェイダーを選択
	    Shader shader = Shader.Find("UnlitTransparent/RGBACutoff"); // デスクトップ用
	    Material material = new Material(shader);
	    // テクスチャ読み込み
	    material.mainTexture = image;
	    if(visibleFlg)
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,1.0f);//白
		    material.color = color;
	    }
	    else
	    {
		    Color color = new Color(1.0f,1.0f,1.0f,0.0f);//無色で透明
		    material.color = color;
	    }

	    guiTexture.GetComponent<Renderer>().material = material;

	// Z値確定(-1以上)
	Vector3    Pos;
	Pos = new Vector3();
	Pos.x = m_Pos[0];
	Pos.y = m_Pos[1];
	Pos.z = m_Pos[2];
	// World position from the first three items of m_Pos, as in createObjectAuto.
	guiTexture.transform.position = Pos;
	// 境界線最適化
	mesh.RecalculateBounds();
        return  guiTexture;
    }

    /*
    オブジェクトにシェーダーを配置する
    */
    public static void changeShader(Shader i_Shader, string[] i_GameObjectNameArray)
    {
        GameObject m_Target = null;
        MeshRenderer m_TargetRender = null;

        // Each name must match an active object with a MeshRenderer; GameObject.Find returns only
        // one object when names repeat, and a missing name leaves m_Target null so the next line
        // throws and the loop stops.
        foreach (string m_ObjectName in i_GameObjectNameArray)
        {
            m_Target = GameObject.Find(m_ObjectName);
            m_TargetRender = m_Target.GetComponent<MeshRenderer>();
            // Changing sharedMaterial affects every renderer using that material; materials from
            // the builders above belong to one object each.
            m_TargetRender.sharedMaterial.shader = i_Shader;
        }
    }

    public static Texture GetCacheTexture(string texturePath)
    {
        // Keeps no state of its own: each call goes straight to Resources.Load, whose path is
        // relative to a Resources folder and has no file extension, and returns null if no Texture
        // is found.
        Texture image = (Texture)Resources.Load(texturePath, typeof(Texture));
        return image;
    }
}
