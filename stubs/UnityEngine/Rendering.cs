// Stand-in for the game engine's assets, renderers, colliders, physics ray casts and the
// orthographic camera. Nothing is drawn; the player's "screen" command lists what would be.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder texture named by its Resources path.</summary>
    public class Texture : Object { }

    /// <summary>A placeholder sprite; its size (in world units) is what a collider fits to.</summary>
    public class Sprite : Object { internal Vector2 size = new Vector2(1, 1); }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the asked name, even one that does not exist; Unity's
        /// Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class TextAsset : Object
    {
        internal string m_Text;
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    /// <summary>A silent placeholder clip named by its Resources path.</summary>
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; color = Color.white; }
        internal Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        internal Vector3 boundsCenter, boundsSize;

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }

        /// <summary>Setting the triangles recalculates the bounds, as the engine does.</summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { boundsCenter = boundsSize = Vector3.zero; return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            boundsCenter = Vector3.Mul(max + min, 0.5f);
            boundsSize = Vector3.Sub(max, min);
        }

        /// <summary>
        /// Empty in this stub, so no normals are computed; Unity rebuilds them from the vertices
        /// and triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            // Gives the shared mesh itself, creating one when there is none; Unity instead hands
            // back a copy of an assigned shared mesh on first use.
            get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        Material m_Shared;
        bool m_Instanced;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return m_Shared; } set { m_Shared = value; m_Instanced = false; } }

        /// <summary>This renderer's own material: the shared one is copied on first use, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (!m_Instanced && m_Shared != null) { m_Shared = new Material(m_Shared); m_Instanced = true; }
                return m_Shared;
            }
            set { m_Shared = value; m_Instanced = true; }
        }

        internal override Component cloneComponent()
        {
            Renderer r = (Renderer)base.cloneComponent();
            r.m_Instanced = false;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        internal Color color = Color.white;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        /// <summary>Fits the box to the object's mesh or sprite, as the engine does when it is added.</summary>
        internal void fitToRenderer()
        {
            MeshFilter mf = gameObject.GetComponent<MeshFilter>();
            if (mf != null && mf.sharedMesh != null)
            {
                center = mf.sharedMesh.boundsCenter;
                size = mf.sharedMesh.boundsSize;
                return;
            }
            SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) size = new Vector3(sr.sprite.size.x, sr.sprite.size.y, 0);
        }

        /// <summary>The distance along the ray to this box, or -1 when the ray misses it.</summary>
        internal float intersect(Ray ray)
        {
            Transform t = transform;
            Vector3 o = t.inverseTransformPoint(ray.origin);
            Vector3 far = t.inverseTransformPoint(ray.origin + ray.direction);
            Vector3 d = Vector3.Sub(far, o);
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9)
                {
                    if (oo[i] < lo[i] - 1e-4 || oo[i] > hi[i] + 1e-4) return -1;
                    continue;
                }
                double t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmax < 0) return -1;
            double hitT = Math.Max(tmin, 0);
            return (float)(hitT * ray.direction.magnitude);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest box on an active object that the ray meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            // Only BoxColliders count, with no layer mask, and the hit carries only the collider
            // and the distance; Unity casts against every collider type and fills in the hit point
            // and normal too.
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float dist = box.intersect(ray);
                    if (dist >= 0 && dist <= maxDistance && dist < best)
                    {
                        best = dist;
                        hitInfo = new RaycastHit { collider = box, distance = dist };
                    }
                }
            }
            return best != float.MaxValue;
        }
    }

    public class Camera : Behaviour
    {
        const float NEAR_CLIP = 0.3f;
        float m_Aspect = -1;

        public float orthographicSize { get; set; } = 5.0f;
        public float aspect { get { return m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; } set { m_Aspect = value; } }

        /// <summary>The enabled camera on the active object named "Main Camera".</summary>
        public static Camera main
        {
            get
            {
                // Found by the object's name here; Unity finds the main camera by the MainCamera
                // tag.
                foreach (GameObject go in GameObject.s_All.ToArray())
                    if (go.name == "Main Camera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        /// <summary>An orthographic ray: from the screen point on the near plane, straight ahead.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Always an orthographic ray; this stub has no perspective mode, where Unity's rays
            // would spread out from the camera.
            float h = orthographicSize, w = h * aspect;
            Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, NEAR_CLIP);
            Quaternion rot = transform.rotation;
            Vector3 origin = transform.position + Quaternion.Rotate(rot, local);
            return new Ray(origin, Quaternion.Rotate(rot, new Vector3(0, 0, 1)));
        }
    }
}
