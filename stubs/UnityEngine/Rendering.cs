// Stand-in for UnityEngine (Unity's engine API): meshes, materials, textures, renderers, Camera, TextMesh, ParticleSystem and Animator as plain holders of their values (there is no renderer here). Written for this project from its callers.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Color[] m_Colors = new Color[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }

        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }

        public Color32[] colors32
        {
            get { return Array.ConvertAll(m_Colors, c => (Color32)c); }
            set { m_Colors = Array.ConvertAll(value, c => (Color)c); }
        }

        public int vertexCount { get { return m_Vertices.Length; } }

        // The box around the vertices.
        public Bounds bounds
        {
            get
            {
                if (m_Vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 min = m_Vertices[0], max = m_Vertices[0];
                foreach (var v in m_Vertices)
                {
                    min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                    max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Colors = new Color[0];
            triangles = new int[0];
            uv = new Vector2[0];
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader == null ? "" : shader.name; }
    }

    public enum FilterMode { Trilinear }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        readonly int m_Width;
        readonly int m_Height;
        readonly Color32[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        // There is no screen to read from: the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        // A real PNG of the texture's pixels (RGBA, 8 bits a channel).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < m_Width; x++)
                    {
                        var p = m_Pixels[y * m_Width + x];
                        z.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, m_Width);
            BigEndian(header, 4, m_Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }

        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        // The box around the mesh, moved and scaled to world space.
        public Bounds bounds
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                var local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // As in Unity, a filter without a mesh gets its own new empty one.
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Color backgroundColor { get; set; }

        public RenderTexture targetTexture { get; set; }

        public int pixelWidth { get { return Screen.width; } }

        public int pixelHeight { get { return Screen.height; } }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera in the scene whose GameObject is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.s_Objects)
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy && go.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        // Orthographic projection: the screen's height spans 2 * orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            var local = new Vector3((p.x - pixelWidth * 0.5f) * unitsPerPixel, (p.y - pixelHeight * 0.5f) * unitsPerPixel, p.z);
            return transform.TransformPoint(Vector3.Scale(local, Inverse(transform.lossyScale)));
        }

        // An orthographic camera's rays all run along its forward axis, from the screen point on the camera plane.
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform.rotation * Vector3.forward); }

        static Vector3 Inverse(Vector3 s) { return new Vector3(1f / s.x, 1f / s.y, 1f / s.z); }

        public void Render() { }
    }

    public enum TextAnchor { UpperLeft, UpperRight, MiddleLeft, MiddleRight, LowerLeft, LowerRight }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public float startLifetime { get; set; } = 5f;

        public float startSpeed { get; set; } = 5f;

        public float gravityModifier { get; }
    }

    public sealed class Animator : Behaviour
    {
        public void Play(string stateName, int layer) { }

        public void SetTrigger(string name) { }
    }
}
