// Stand-in for UnityEngine.UI (Unity's UI): Graphic and the graphics the game uses, holding the values it sets; there is no canvas renderer here. Written for this project from its callers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        protected static Texture2D s_WhiteTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false) { name = "UnityWhite" };

        public virtual Texture mainTexture { get { return s_WhiteTexture; } }

        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

        // There is no canvas renderer here: a changed graphic has nothing to redraw.
        public virtual void SetVerticesDirty() { }

        public virtual void SetMaterialDirty() { }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }

        protected virtual void OnPopulateMesh(Mesh m) { }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public TextAnchor alignment { get; set; }

        public TextGenerator cachedTextGenerator { get { return new TextGenerator(); } }
    }

    // Without fonts there is no line breaking: the text is laid out on one line.
    public sealed class TextGenerator
    {
        public UILineInfo[] GetLinesArray() { return new[] { new UILineInfo { startCharIdx = 0 } }; }
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert { get { return new UIVertex { color = new Color32(255, 255, 255, 255) }; } }
    }

    // Collects a graphic's vertices and triangles and writes them into a Mesh.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper(Mesh m)
        {
            var positions = m.vertices;
            var colors = m.colors32;
            var uvs = m.uv;
            for (int i = 0; i < positions.Length; i++)
            {
                AddVert(positions[i], i < colors.Length ? colors[i] : new Color32(255, 255, 255, 255), i < uvs.Length ? uvs[i] : Vector2.zero);
            }
            m_Indices.AddRange(m.triangles);
        }

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { m_Vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }

        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.AddRange(new[] { idx0, idx1, idx2 }); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.vertices = m_Vertices.ConvertAll(v => v.position).ToArray();
            mesh.colors32 = m_Vertices.ConvertAll(v => v.color).ToArray();
            mesh.uv = m_Vertices.ConvertAll(v => v.uv0).ToArray();
            mesh.triangles = m_Indices.ToArray();
        }
    }
}
