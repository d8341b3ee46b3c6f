/*
 * Draws a Mesh asset inside a UI rect, scaled uniformly to fit while keeping its aspect ratio.
 * OnPopulateMesh clears the vertex buffer, computes the scale, copies the vertices tinted by the
 * graphic color times each vertex color, then adds triangles three indices at a time. With no mesh
 * assigned the buffer is left as it was.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Components
{
    [ExecuteInEditMode]
    public class UIMesh : Graphic
    {
        [SerializeField] Mesh _mesh;

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (_mesh != null)
            {
                vh.Clear();

                float neededScale = GetNeededMeshScale();

                AddVertices(vh, _mesh.vertices, _mesh.colors32, neededScale);
                AddTriangles(vh, _mesh.triangles);
            }
        }

        float GetNeededMeshScale()
        {
            Rect rect = GetPixelAdjustedRect();
            var imageSize = new Vector2(rect.width, rect.height);
            Vector2 meshSize = _mesh.bounds.size;

            float xScale = imageSize.x / meshSize.x;
            float yScale = imageSize.y / meshSize.y;

            // Takes the smaller ratio so the mesh fits both ways: rect 200x100 and mesh 2x2 give
            // 100 and 50, so 50 and a 100x100 result.
            return (xScale > yScale) ? yScale : xScale;
        }

        void AddVertices(VertexHelper vh, Vector3[] vertices, Color32[] colors32, float neededScale)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                // colors32 needs at least one entry per vertex; UV is zero, so any texture is
                // sampled at one corner.
                vh.AddVert(neededScale * vertices[i], color * colors32[i], Vector2.zero);
            }
        }

        void AddTriangles(VertexHelper vh, int[] triangles)
        {
            // Integer division drops any trailing indices that do not make a full triangle.
            for (int i = 0; i < (triangles.Length / 3); i++)
            {
                vh.AddTriangle(triangles[i * 3 + 0], triangles[i * 3 + 1], triangles[i * 3 + 2]);
            }
        }

        /// <summary>
        /// No dirty flag is set here, so the new mesh shows only at the next rebuild.
        /// </summary>
        public void SetMesh(Mesh mesh)
        {
            _mesh = mesh;
        }
    }
}
