/*
 * Builds a flat rectangle mesh centered on its pivot and, as a separate step, gives it a UV
 * rectangle and a textured material. createSprite creates the object with MeshFilter and
 * MeshRenderer but no material, convertUv turns a top-left-origin region into four UVs in
 * createSprite's vertex order, and attachedTexture applies those UVs and a new Material, so the
 * usual order is createSprite, convertUv, then attachedTexture.
 */
using UnityEngine;

/// <summary>
/// プレイン作成クラス
/// </summary>
public class CreateTextureObject {
 
    /// <summary>
    /// 初期化
    /// </summary>
    private void init() {
    }

    /// <summary>
    /// プレイン(Sprite)
    /// </summary>
    public static GameObject createSprite(string named, float width, float height, float[] translationArray)
    {
        // スプライト
 
        Mesh mesh;
        // One cell per axis: 2 by 2 gives 4 vertices and 1 by 1 by 6 gives 6 triangle indices.
        int u = 1, v = 1;
        int xc = u + 1, yc = v + 1;
        int mvc = u * v * 6;
        int mc = xc * yc;
        Vector2 pivot = new Vector2(); // 中央を軸にする
        GameObject obj = new GameObject();
 

        pivot = Vector2.zero;
        // 名前付け
        if (named == null || named == string.Empty)
        {
            obj.name = "plane";
        }
        else
        {
            obj.name = named;
        }

        // 位置設定
        Vector3 tranlation;
        // translationArray must hold at least three items, read as world x, y, z.
        tranlation.x = translationArray[0];
        tranlation.y = translationArray[1];
        tranlation.z = translationArray[2];

        Quaternion rotate = Quaternion.identity;
        Vector3 euler;
        euler = new Vector3();
        euler.x = 0.0f;
        euler.y = 0.0f;
        euler.z = 0.0f;
        rotate.eulerAngles = euler;
        obj.transform.position = tranlation;
        obj.transform.rotation = rotate;

        mesh = new Mesh();
        mesh.name = obj.name;

        int ii = 0;
        Vector3[] vs = new Vector3[mc];
        Vector2[] uvs = new Vector2[mc];
        int[] vis = new int[mvc];

        float gwp = 1.0f / u;
        float ghp = 1.0f / v;
        float gw = width / u;
        float gh = height / v;

        for (float vi = 0; vi < yc; vi++)
        {
            for (float ui = 0; ui < xc; ui++)
            {
                // With one cell the loop yields (-w/2, -h/2), (w/2, -h/2), (-w/2, h/2), (w/2, h/2)
                // in that order, with UVs (0,0), (1,0), (0,1), (1,1), so the plane is centered on
                // the object's position.
                vs[ii] = new Vector3(ui * gw - width / 2 - pivot.x , vi * gh - height / 2 - pivot.y, 0);
                uvs[ii] = new Vector2(ui * gwp, vi * ghp);
                ii++;
            }
        }

        ii = 0;
        for (int vi = 0; vi < v; vi++)
        {
            for (int ui = 0; ui < u; ui++)
            {
                // For the single cell the indices are 0,2,1 and 2,3,1, both clockwise from
                // negative Z, matching the facing of the quads in CreateGameObject.
                vis[ii] = vi * xc + ui;
                vis[ii + 1] = (vi + 1) * xc + ui;
                vis[ii + 2] = vi * xc + ui + 1;
                vis[ii + 3] = (vi + 1) * xc + ui;
                vis[ii + 4] = (vi + 1) * xc + ui + 1;
                vis[ii + 5] = vi * xc + ui + 1;
                ii += 6;
            }
        }

        mesh.vertices = vs;
        mesh.uv = uvs;
        mesh.triangles = vis;
        // Normals are computed from the triangles; the CreateGameObject builders do not compute
        // them.
        mesh.RecalculateNormals();
        // メッシュ配置
        MeshFilter filter = (MeshFilter)obj.AddComponent(typeof(MeshFilter));
        obj.AddComponent(typeof(MeshRenderer));
        filter.sharedMesh = mesh;
        // 再計算
        mesh.RecalculateBounds();
        return obj;
    }

    /*
    UVの変更
    */
    public static Vector2[] convertUv(
        float uvTopLeftX,
        float uvTopLeftY,
        float uvBottomRightX,
        float uvBottomRightY)
    {
        float u0 = uvTopLeftX;
        // Same conversion as CreateGameObject: top-left (0, 0) with size (0.5, 0.5) gives u 0 to
        // 0.5 and v 0.5 to 1, the upper-left quarter of the image.
        float v0 = 1.0f - (uvTopLeftY + uvBottomRightY);
        float u1 = uvTopLeftX + uvBottomRightX;
        float v1 = 1.0f - uvTopLeftY;

        Vector2[] uvs = new Vector2[4];
        uvs[0] = new Vector2(u0, v0);
        uvs[1] = new Vector2(u1, v0);
        uvs[2] = new Vector2(u0, v1);
        uvs[3] = new Vector2(u1, v1);

        return uvs;
    }

    /*
        オブジェクトにテクスチャを貼り付ける
    */
    public static void attachedTexture(GameObject obj, Vector2[] uvs, string fileName, bool visibleFlg)
    {
        // シェイダー
        Shader ss = Shader.Find("UnlitTransparent/RGBACutoff"); // デスクトップ用
        // シェイダーの値書き換え
        Material m = new Material(ss);

        // テクスチャ読み込み
        Texture image = null;
        // Resources.Load returns null when no Texture exists at that path, leaving the material
        // without a texture.
        image = (Texture)Resources.Load(fileName, typeof(Texture));

        // オブジェクトからMeshFilterのコンポーネントを取り出す
        MeshFilter filter = obj.GetComponent<MeshFilter>();
        // UVを書き換える
        filter.mesh.uv = uvs;

        // 描画
        if (visibleFlg)
        {
            Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);//白
            m.color = color;
        }
        else
        {
            Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);//無色で透明
            m.color = color;
        }
        // 画像貼り付け
        m.mainTexture = image;
        // The object must already have a Renderer; any material it had is replaced by this new
        // one.
        obj.GetComponent<Renderer>().material = m;
    }
}
