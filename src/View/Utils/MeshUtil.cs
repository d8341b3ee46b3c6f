/*
 * Builds vertex-coloured 2D geometry in the XY plane for Unity meshes. Shape helpers append
 * vertices, triangle indices and colours to the parallel lists of a MetaMesh or to raw lists,
 * taking new indices from the current vertex count so many shapes can share one buffer.
 * CreateMeshFrom or ApplyFor then copy the lists into a Mesh, and ApplyMeshFor attaches it to a
 * GameObject. Round shapes are triangle fans whose rim positions are set afterwards by
 * ChangeCircleVertices, which can also reshape an existing fan in place, as
 * FlipVerticalCircleVertices does. The remaining methods recolour existing meshes or collect
 * meshes and colour snapshots from object hierarchies.
 */
using System.Collections.Generic;
using System.Linq;
using Velterel.Constants;
using TMPro;
using UnityEngine;

namespace Velterel.View.Utils
{
    public static class MeshUtil
    {
        /// <summary>
        /// Editable mesh buffer of three parallel lists: Triangles holds indices into Vertices,
        /// three per triangle, and Colors[i] belongs to Vertices[i]. The lists are created once
        /// here and never replaced, so helpers append to them directly.
        /// </summary>
        public class MetaMesh
        {
            public MetaMesh()
            {
                Vertices = new List<Vector3>();
                Triangles = new List<int>();
                Colors = new List<Color>();
            }

            public List<Vector3> Vertices { get; private set; }
            public List<int> Triangles { get; private set; }
            public List<Color> Colors { get; private set; }
        }


        /// <summary>
        /// After the mesh is built, every vertex colour is overwritten with one colour, including
        /// any colours already in metaMesh.
        /// </summary>
        public static Mesh CreateMeshFrom(MetaMesh metaMesh, Color color)
        {
            var mesh = CreateMeshFrom(metaMesh);
            ChangeVerticesColor(mesh, color);
            return mesh;
        }

        public static Mesh CreateMeshFrom(MetaMesh metaMesh)
        {
            var mesh = new Mesh();
            ApplyFor(mesh, metaMesh);
            return mesh;
        }

        /// <summary>
        /// Vertices are assigned before triangles so the new indices are checked against the new
        /// vertex count.
        /// </summary>
        public static void ApplyFor(Mesh mesh, MetaMesh metaMesh)
        {
            // The padding appends white to metaMesh.Colors itself, so the caller's buffer grows
            // too. Example: 6 vertices and 4 colours add 2 white entries.
            if (metaMesh.Colors.Count < metaMesh.Vertices.Count)
                AddColors(metaMesh.Colors, Color.white, metaMesh.Vertices.Count - metaMesh.Colors.Count);
            mesh.vertices = metaMesh.Vertices.ToArray();
            mesh.triangles = metaMesh.Triangles.ToArray();
            mesh.colors = metaMesh.Colors.ToArray();
        }

        /// <summary>
        /// Reuses the object's MeshFilter and MeshRenderer when present and adds them otherwise, so
        /// repeated calls on one object do not stack components.
        /// </summary>
        public static void ApplyMeshFor(Mesh mesh, GameObject gameObject, Material material, bool sharedMesh = false)
        {
            var meshFilter = gameObject.GetComponent<MeshFilter>();
            meshFilter = meshFilter == null ? gameObject.AddComponent<MeshFilter>() : meshFilter;
            if (sharedMesh)
                meshFilter.sharedMesh = mesh;
            else
                meshFilter.mesh = mesh;

            var meshRenderer = gameObject.GetComponent<MeshRenderer>();
            meshRenderer = meshRenderer == null ? gameObject.AddComponent<MeshRenderer>() : meshRenderer;
            // Assigning sharedMaterial creates no per-renderer material instance, so later edits
            // to material show on every object using it.
            meshRenderer.sharedMaterial = material;
        }

        /// <summary>
        /// Resources.Load returns null when no mesh exists at the path built for this character and
        /// font.
        /// </summary>
        public static Mesh LoadLetterMesh(char c, NumberMeshValues.Font font)
        {
            return Resources.Load<Mesh>(NumberMeshValues.GetMeshPathFor(c, font));
        }

        /// <summary>
        /// pivot is a fraction of size that places the origin: x 0 puts it on the left edge, y 0 on
        /// the top edge. Example: size (2,4) with pivot (0.5,0.5) gives corners (-1,-2), (-1,2),
        /// (1,2), (1,-2). No colours are set.
        /// </summary>
        public static Mesh CreateQuadMesh(Vector2 size, Vector2 pivot)
        {
            var mesh = new Mesh();
            var vertices = new Vector3[4];
            vertices[0] = new Vector3(-size.x * pivot.x, size.y * (pivot.y - 1));
            vertices[1] = new Vector3(-size.x * pivot.x, size.y * pivot.y);
            vertices[2] = new Vector3(size.x * (1 - pivot.x), size.y * pivot.y);
            vertices[3] = new Vector3(size.x * (1 - pivot.x), size.y * (pivot.y - 1));
            // Both triangles, bottom-left, top-left, top-right and bottom-left, top-right,
            // bottom-right, wind clockwise when viewed from negative z.
            var triangles = new[] {0, 1, 2, 0, 2, 3};
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            return mesh;
        }

        /// <summary>
        /// Produces a full disc fan centred at the origin with z 0 and no colours, so ApplyFor pads
        /// it with white. The default 32 triangles give 34 vertices.
        /// </summary>
        public static Mesh CreateCircleMesh(float radius, int trianglesCount = 32)
        {
            var metaMesh = new MetaMesh();
            AddCircle(metaMesh.Vertices, metaMesh.Triangles, radius, 0, trianglesCount);
            ChangeCircleVertices(metaMesh.Vertices, 0, metaMesh.Vertices.Count, Vector3.zero, Vector3.zero, radius);
            return CreateMeshFrom(metaMesh);
        }

        public static void AddTetragon(MetaMesh metaMesh, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            AddTetragon(metaMesh.Vertices, metaMesh.Triangles, p0, p1, p2, p3);
        }

        public static void AddTetragon(MetaMesh metaMesh, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Color color)
        {
            AddTetragon(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, p0, p1, p2, p3, color);
        }

        public static void AddTetragon(List<Vector3> vertices, List<int> triangles, List<Color> colors, Vector3 p0,
            Vector3 p1, Vector3 p2, Vector3 p3, Color color)
        {
            AddTetragon(vertices, triangles, p0, p1, p2, p3);
            AddColors(colors, color, 4);
        }

        /// <summary>
        /// Points are expected in order around the quad, which is split along the p0-p2 diagonal
        /// into (p0,p1,p2) and (p0,p2,p3). Indices start at the current vertex count, so earlier
        /// geometry is left as it is.
        /// </summary>
        public static void AddTetragon(List<Vector3> vertices, List<int> triangles, Vector3 p0, Vector3 p1, Vector3 p2,
            Vector3 p3)
        {
            var offset = vertices.Count;
            vertices.Add(p0);
            vertices.Add(p1);
            vertices.Add(p2);
            vertices.Add(p3);
            triangles.Add(offset);
            triangles.Add(offset + 1);
            triangles.Add(offset + 2);
            triangles.Add(offset);
            triangles.Add(offset + 2);
            triangles.Add(offset + 3);
        }

        public static void AddTetragonTo(MetaMesh metaMesh, Vector3 p2, Vector3 p3, Color color)
        {
            AddTetragonTo(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, p2, p3, color);
        }

        public static void AddTetragonTo(List<Vector3> vertices, List<int> triangles, List<Color> colors, Vector3 p2,
            Vector3 p3, Color color)
        {
            AddTetragonTo(vertices, triangles, p2, p3);
            // Only two colours are added to match the two new vertices; the shared edge keeps the
            // colours it already has.
            AddColors(colors, color, 2);
        }

        /// <summary>
        /// Extends a strip by one quad whose first edge is the last two vertices already in the
        /// list, so at least two must exist. The second-to-last vertex lies on the same side as p2
        /// and the last on the same side as p3. The shared edge is reused, not duplicated.
        /// </summary>
        public static void AddTetragonTo(List<Vector3> vertices, List<int> triangles, Vector3 p2, Vector3 p3)
        {
            var offset = vertices.Count;
            vertices.Add(p2);
            vertices.Add(p3);

            // Triangles (last, second-to-last, p2) and (last, p2, p3) follow the same p0..p3
            // pattern as AddTetragon, which keeps the winding of the strip consistent.
            triangles.Add(offset - 1);
            triangles.Add(offset - 2);
            triangles.Add(offset);
            triangles.Add(offset - 1);
            triangles.Add(offset);
            triangles.Add(offset + 1);
        }

        /// <summary>
        /// The fan is first built at the origin, then its last trianglesCount + 2 vertices are
        /// re-laid with center as both apex and circle centre, at z 0.
        /// </summary>
        public static void AddCircle(MetaMesh metaMesh, Vector2 center, float radius, Color color,
            int trianglesCount = 32)
        {
            AddCircle(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, radius, color, 0, trianglesCount);
            ChangeCircleVertices(metaMesh.Vertices, metaMesh.Vertices.Count - trianglesCount - 2,
                trianglesCount + 2, center, center, radius);
        }

        public static void AddCircle(MetaMesh metaMesh, Vector2 center, float radius, Color colorCenter,
            Color colorBorder, int trianglesCount = 32)
        {
            AddCircle(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, radius, colorCenter, colorBorder, 0, trianglesCount);
            ChangeCircleVertices(metaMesh.Vertices, metaMesh.Vertices.Count - trianglesCount - 2,
                trianglesCount + 2, center, center, radius);
        }

        public static void AddCircle(List<Vector3> vertices, List<int> triangles, List<Color> colors,
            float radius, Color color, float z = 0,
            int trianglesCount = 32)
        {
            AddCircle(vertices, triangles, colors, radius, color, color, z, trianglesCount);
        }

        /// <summary>
        /// The apex gets colorCenter and all trianglesCount + 1 rim vertices get colorBorder, so
        /// the colour blends radially.
        /// </summary>
        public static void AddCircle(List<Vector3> vertices, List<int> triangles, List<Color> colors,
            float radius, Color colorCenter, Color colorBorder, float z = 0,
            int trianglesCount = 32)
        {
            AddCircle(vertices, triangles, radius, z, trianglesCount);
            AddColors(colors, colorCenter, 1);
            AddColors(colors, colorBorder, trianglesCount + 1);
        }

        /// <summary>
        /// Adds trianglesCount + 2 vertices: the apex, then trianglesCount + 1 rim vertices. For a
        /// full circle the first and last rim vertices both sit at the top, which closes the fan
        /// without sharing an index. The loop only reserves slots, and ChangeCircleVertices fills
        /// in the positions.
        /// </summary>
        public static void AddCircle(List<Vector3> vertices, List<int> triangles, float radius, float z = 0,
            int trianglesCount = 32)
        {
            var startIndex = vertices.Count;
            var totalVerticesCount = trianglesCount + 2;
            for (var i = 0; i < totalVerticesCount; i++)
            {
                vertices.Add(new Vector3(0, 0, z));
            }

            for (var i = 0; i < trianglesCount; i++)
            {
                // Each triangle is apex, next rim vertex, current rim vertex. Rim angles advance
                // counter-clockwise, so this winds clockwise from negative z. Example: with
                // startIndex 10 the first triangle is (10, 12, 11).
                triangles.Add(startIndex);
                triangles.Add(startIndex + 2 + i);
                triangles.Add(startIndex + 1 + i);
            }

            ChangeCircleVertices(vertices, startIndex, totalVerticesCount, new Vector3(0, 0, z),
                new Vector3(0, 0, z), radius);
        }

        /// <summary>
        /// Angles are degrees counted counter-clockwise from +x and may come in either order. The
        /// band spans radius ± thick/2 as one AddTetragon plus segmentsCount - 1 AddTetragonTo
        /// steps. Example: 0 to 90, radius 1, thick 0.2 and 16 segments give radii 0.9 and 1.1, a
        /// 5.625 degree step and 34 vertices.
        /// </summary>
        public static void AddArc(MetaMesh metaMesh, Vector3 center, float startAngle, float endAngle, float radius,
            float thick, Color color,
            int segmentsCount = 16, bool roundedStart = false, bool roundedEnd = false, int roundedTrianglesCount = 8)
        {
            var r1 = radius - thick / 2;
            var r2 = radius + thick / 2;
            var start = Mathf.Min(startAngle, endAngle) * Mathf.Deg2Rad;
            var end = Mathf.Max(startAngle, endAngle) * Mathf.Deg2Rad;
            var a0 = new Vector3(r2 * Mathf.Cos(start), r2 * Mathf.Sin(start)) + center;
            var a1 = new Vector3(r1 * Mathf.Cos(start), r1 * Mathf.Sin(start)) + center;
            var a2 = Vector3.zero;
            var a3 = Vector3.zero;
            // With segmentsCount 0 the loop adds nothing, and a2 and a3 stay at Vector3.zero,
            // which an end cap would then use as its centre.
            for (var i = 1; i <= segmentsCount; i++)
            {
                var angle = start + (end - start) * i / segmentsCount;
                a2 = new Vector3(r1 * Mathf.Cos(angle), r1 * Mathf.Sin(angle)) + center;
                a3 = new Vector3(r2 * Mathf.Cos(angle), r2 * Mathf.Sin(angle)) + center;
                if (i == 1)
                {
                    AddTetragon(metaMesh, a0, a1, a2, a3, color);
                }
                else
                {
                    AddTetragonTo(metaMesh, a2, a3, color);
                }
            }

            if (roundedStart)
            {
                // ChangeCircleVertices counts angles from +y, 90 degrees ahead of the +x
                // convention used here, hence the shifts. In +x terms the start cap spans
                // start-180 to start: a half circle bulging back along the tangent from the middle
                // of the first radial edge.
                AddCorner(metaMesh, (a0 + a1) / 2, Mathf.Min(startAngle, endAngle) - 270,
                    Mathf.Min(startAngle, endAngle) - 90, thick / 2, roundedTrianglesCount, color);
            }

            if (roundedEnd)
            {
                // In +x terms the end cap spans end to end+180, bulging forward past the last
                // radial edge.
                AddCorner(metaMesh, (a2 + a3) / 2, Mathf.Max(startAngle, endAngle) - 90,
                    Mathf.Max(startAngle, endAngle) + 90, thick / 2, roundedTrianglesCount, color);
            }
        }

        /// <summary>
        /// A full 0 to 360 arc whose first and last vertex pairs coincide on +x instead of being
        /// shared.
        /// </summary>
        public static void AddRing(MetaMesh metaMesh, float minRadius, float maxRadius, Color color, int segmentsCount = 32, Vector3 center = new Vector3())
        {
            AddArc(metaMesh, center, 0, 360, (minRadius + maxRadius) / 2, maxRadius - minRadius, color, segmentsCount);
        }
        
        /// <summary>
        /// Builds the same strip as AddArc, starting at +x, but gives each outer vertex
        /// colorExternal and each inner one colorInternal, so colour blends across the band.
        /// </summary>
        public static void AddRing(MetaMesh metaMesh, float minRadius, float maxRadius, Color colorInternal, Color colorExternal, int segmentsCount = 32, Vector3 center = new Vector3())
        {
            var a0 = new Vector3(maxRadius, 0) + center;
            var a1 = new Vector3(minRadius, 0) + center;
            var a2 = Vector3.zero;
            var a3 = Vector3.zero;
            for (var i = 1; i <= segmentsCount; i++)
            {
                var angle = i * Mathf.PI * 2 / segmentsCount;
                a2 = new Vector3(minRadius * Mathf.Cos(angle), minRadius * Mathf.Sin(angle)) + center;
                a3 = new Vector3(maxRadius * Mathf.Cos(angle), maxRadius * Mathf.Sin(angle)) + center;
                if (i == 1)
                {
                    AddTetragon(metaMesh.Vertices, metaMesh.Triangles, a0, a1, a2, a3);
                    // The colour order follows the quad's vertex order: a0 outer, a1 inner, a2
                    // inner, a3 outer.
                    AddColors(metaMesh.Colors, colorExternal, 1);
                    AddColors(metaMesh.Colors, colorInternal, 2);
                    AddColors(metaMesh.Colors, colorExternal, 1);
                }
                else
                {
                    AddTetragonTo(metaMesh.Vertices, metaMesh.Triangles, a2, a3);
                    AddColors(metaMesh.Colors, colorInternal, 1);
                    AddColors(metaMesh.Colors, colorExternal, 1);
                }
            }
        }
        
        /// <summary>
        /// Adds a pie sector of trianglesCount + 2 vertices with its apex at position and its rim
        /// running from startAngle to endAngle, counted counter-clockwise from +y.
        /// </summary>
        public static void AddCorner(MetaMesh metaMesh, Vector3 position, float startAngle, float endAngle,
            float radius,
            int trianglesCount, Color color)
        {
            AddCorner(metaMesh.Vertices, metaMesh.Triangles, position.x, position.y, position.z, startAngle, endAngle,
                radius, trianglesCount);
            AddColors(metaMesh.Colors, color, trianglesCount + 2);
        }

        public static void AddCorner(List<Vector3> vertices, List<int> triangles, float x, float y, float z,
            float startAngle,
            float endAngle, float radius, int trianglesCount)
        {
            var offset = vertices.Count;
            AddCircle(vertices, triangles, radius, z, trianglesCount);
            var verticesCount = vertices.Count - offset;
            // The just-added fan is re-laid with the sector range, using a vertex count measured
            // from how much the list grew.
            ChangeCircleVertices(vertices, offset, verticesCount,
                new Vector3(x, y, z),
                new Vector3(x, y, z), radius, startAngle, endAngle);
        }

        public static void AddLine(MetaMesh metaMesh, Vector3 start, Vector3 end, float thick, Color color,
            bool rounded = false,
            int roundedTrianglesCount = 12)
        {
            AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, start, end, thick, color, rounded,
                roundedTrianglesCount);
        }

        /// <summary>
        /// The colour count must match what the geometry overload adds: 4 for the quad plus
        /// trianglesCount + 2 per cap. Example: rounded with 12 gives 4 + 28 = 32.
        /// </summary>
        public static void AddLine(List<Vector3> vertices, List<int> triangles, List<Color> colors, Vector3 start,
            Vector3 end, float thick, Color color,
            bool rounded = false,
            int roundedTrianglesCount = 12)
        {
            AddLine(vertices, triangles, start, end, thick, rounded, roundedTrianglesCount);
            AddColors(colors, color, 4 + (rounded ? 2 * (roundedTrianglesCount + 2) : 0));
        }

        public static void AddLine(List<Vector3> vertices, List<int> triangles, Vector3 start, Vector3 end, float thick,
            bool rounded = false,
            int roundedTrianglesCount = 12)
        {
            var line = end - start;
            // This is the unit left normal of the line in the XY plane, with z ignored. Equal
            // start and end give a zero normal and a flat quad.
            var normalize = new Vector3(-line.y, line.x).normalized;
            AddTetragon(vertices, triangles, start + normalize * thick / 2, end + normalize * thick / 2,
                end - normalize * thick / 2, start - normalize * thick / 2);
            if (rounded)
            {
                // Vector2.Angle is unsigned, 0 to 180, so directions into negative y are mapped to
                // 180 to 360. Example: line (0,-1) gives 90, which becomes 270.
                var angle = Vector2.Angle(Vector2.right, new Vector2(line.x, line.y));
                angle = line.y > 0 ? angle : 360 - angle;
                // In the +y convention of ChangeCircleVertices, angle to angle+180 is the half
                // circle behind start and angle-180 to angle the one ahead of end, each of radius
                // thick/2.
                AddCorner(vertices, triangles, start.x, start.y, start.z, angle, angle + 180, thick / 2,
                    roundedTrianglesCount);
                AddCorner(vertices, triangles, end.x, end.y, end.z, angle - 180, angle, thick / 2,
                    roundedTrianglesCount);
            }
        }


        /// <summary>
        /// Draws a square-ended line whose left-normal side is rounded at both ends. Quarter
        /// circles of radius thick are centred on the right-edge endpoints and reach across to the
        /// left edge, so which side rounds depends on the direction from start to end.
        /// </summary>
        public static void AddLineHalfRounded(MetaMesh metaMesh, Vector3 start, Vector3 end, float thick,
            Color color,
            int roundedTrianglesCount = 12)
        {
            AddLine(metaMesh, start, end, thick, color, false);
            var line = end - start;
            var normalize = new Vector3(-line.y, line.x).normalized;
            var angle = Vector2.Angle(Vector2.right, new Vector2(line.x, line.y));
            angle = line.y > 0 ? angle : 360f - angle;
            // angle to angle+90 covers the quarter from the left normal to the backward direction.
            // The end corner covers the quarter from forward to the left normal.
            AddCorner(metaMesh, start - normalize * thick / 2, angle, angle + 90, thick, roundedTrianglesCount, color);
            AddCorner(metaMesh, end - normalize * thick / 2, angle - 90, angle, thick, roundedTrianglesCount, color);
        }

        /// <summary>
        /// Corners are given top-left, top-right, bottom-right, bottom-left, so both triangles wind
        /// clockwise from negative z.
        /// </summary>
        public static void AddRect(MetaMesh metaMesh, Vector3 center, float width, float height, Color color)
        {
            var w = width / 2;
            var h = height / 2;
            AddTetragon(metaMesh, center + new Vector3(-w, h), center + new Vector3(w, h), center + new Vector3(w, -h),
                center + new Vector3(-w, -h), color);
        }

        /// <summary>
        /// Three quads cover the shape: a full-height middle strip and two side strips shortened by
        /// radius at each end. Four 6-triangle quarter circles fill the gaps, with ranges in the +y
        /// convention: 0 to 90 sweeps from up to left for the top-left corner, and so on round. The
        /// layout assumes radius is at most half the width and half the height.
        /// </summary>
        public static void AddRoundedRect(MetaMesh metaMesh, Vector3 center, float width, float height, float radius,
            Color color)
        {
            AddTetragon(metaMesh, center + new Vector3(-width / 2 + radius, height / 2),
                center + new Vector3(width / 2 - radius, height / 2),
                center + new Vector3(width / 2 - radius, -height / 2), 
                center + new Vector3(-width / 2 + radius, -height / 2), color);
            AddTetragon(metaMesh, center + new Vector3(-width / 2, height / 2 - radius),
                center + new Vector3(-width / 2 + radius, height / 2 - radius),
                center + new Vector3(-width / 2 + radius, -height / 2 + radius), 
                center + new Vector3(-width / 2, -height / 2 + radius), color);
            AddTetragon(metaMesh, center + new Vector3(width / 2 - radius, height / 2 - radius),
                center + new Vector3(width / 2, height / 2 - radius), 
                center + new Vector3(width / 2, -height / 2 + radius),
                center + new Vector3(width / 2 - radius, -height / 2 + radius), color);
            AddCorner(metaMesh, center + new Vector3(-width / 2 + radius, height / 2 - radius), 0, 90, radius, 6, color);
            AddCorner(metaMesh, center + new Vector3(-width / 2 + radius, -height / 2 + radius), 90, 180, radius, 6,
                color);
            AddCorner(metaMesh, center + new Vector3(width / 2 - radius, -height / 2 + radius), 180, 270, radius, 6,
                color);
            AddCorner(metaMesh, center + new Vector3(width / 2 - radius, height / 2 - radius), 270, 360, radius, 6, color);
        }

        /// <summary>
        /// The body is lowered by radius/2 and shortened by radius. The top band of thickness
        /// radius runs left to right, so its left normal is +y and both top corners are rounded.
        /// </summary>
        public static void AddRoundedInTopRect(MetaMesh metaMesh, Vector3 center, float width, float height,
            float radius, Color color)
        {
            AddRect(metaMesh, center - new Vector3(0, radius / 2), width, height - radius, color);
            AddLineHalfRounded(metaMesh, center + new Vector3(-width / 2 + radius, height / 2 - radius / 2),
                center + new Vector3(width / 2 - radius, height / 2 - radius / 2), radius, color, 6);
        }

        public static void AddRoundedInBottomRect(MetaMesh metaMesh, Vector3 center, float width, float height,
            float radius, Color color)
        {
            AddRect(metaMesh, center + new Vector3(0, radius / 2), width, height - radius, color);
            // Running right to left makes the left normal -y, so the rounded corners end up at the
            // bottom.
            AddLineHalfRounded(metaMesh, center + new Vector3(width / 2 - radius, -height / 2 + radius / 2),
                center + new Vector3(-width / 2 + radius, -height / 2 + radius / 2), radius, color, 6);
        }

        public static void AddRoundedInLeftRect(MetaMesh metaMesh, Vector3 center, float width, float height,
            float radius, Color color)
        {
            AddRect(metaMesh, center + new Vector3(radius / 2, 0), width - radius, height, color);
            // Running bottom to top makes the left normal -x, so the left corners are rounded.
            AddLineHalfRounded(metaMesh, center + new Vector3(-width / 2 + radius / 2, -height / 2 + radius),
                center + new Vector3(-width / 2 + radius / 2, height / 2 - radius), radius, color, 6);
        }

        public static void AddRoundedInRightRect(MetaMesh metaMesh, Vector3 center, float width, float height,
            float radius, Color color)
        {
            AddRect(metaMesh, center + new Vector3(-radius / 2, 0), width - radius, height, color);
            // Running top to bottom makes the left normal +x, so the right corners are rounded.
            AddLineHalfRounded(metaMesh, center + new Vector3(width / 2 - radius / 2, height / 2 - radius),
                center + new Vector3(width / 2 - radius / 2, -height / 2 + radius), radius, color, 6);
        }

        public static void AddTriangle(MetaMesh metaMesh, Color color, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            AddTriangle(metaMesh, color, color, color, p0, p1, p2);
        }
        
        /// <summary>
        /// The three vertices are shared with no other shape, and each gets its own colour, so
        /// colours interpolate across the face.
        /// </summary>
        public static void AddTriangle(MetaMesh metaMesh, Color color0, Color color1, Color color2, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            var offset = metaMesh.Vertices.Count;
            metaMesh.Vertices.Add(p0);
            metaMesh.Vertices.Add(p1);
            metaMesh.Vertices.Add(p2);
            metaMesh.Triangles.Add(offset);
            metaMesh.Triangles.Add(offset + 1);
            metaMesh.Triangles.Add(offset + 2);
            
            AddColors(metaMesh.Colors, color0, 1);
            AddColors(metaMesh.Colors, color1, 1);
            AddColors(metaMesh.Colors, color2, 1);
        }

        /// <summary>
        /// Builds an isosceles triangle whose apex is replaced by a circular cap, with its top at
        /// center.y + height/2. angle first holds the half apex angle, then 90 minus it, the angle
        /// from +y of the radius perpendicular to a side. dx and dy place p1 and p2 at that radius
        /// on the cap rim. Example: width 2, height 2, radius 0.5 give 26.57, then 63.43, with dx
        /// about 0.276 and dy about 0.447.
        /// </summary>
        public static void AddTriangleWithRoundedTop(MetaMesh metaMesh, Vector3 center, float width, float height,
            float radius, Color color)
        {
            var angle = Vector2.Angle(new Vector2(0, -height),
                new Vector2(0, -height) + new Vector2(width / 2, 0));
            angle = 90 - angle;
            var dx = radius * (1 - Mathf.Cos(angle * Mathf.Deg2Rad));
            var dy = radius * Mathf.Sin(angle * Mathf.Deg2Rad);

            var p0 = center + new Vector3(-width / 2, -height / 2);
            var p1 = center + new Vector3(-dy, height / 2 - dx);
            var p2 = center + new Vector3(dy, height / 2 - dx);
            var p3 = center + new Vector3(width / 2, -height / 2);
            var p4 = center + new Vector3(0, height / 2 - dx);
            var circleCenter = new Vector2(center.x, center.y + height / 2 - radius);
            AddTetragon(metaMesh, p0, p1, p2, p3, color);
            var verticesOffset = metaMesh.Vertices.Count;
            // AddCircle appends an 8-triangle disc of 10 vertices and colours. It is then re-laid
            // as a sector from -angle to angle whose rim ends land on p1 and p2 and whose apex is
            // p4, the middle of the quad's top edge.
            AddCircle(metaMesh, circleCenter, radius, color, 8);
            var verticesCount = metaMesh.Vertices.Count - verticesOffset;
            ChangeCircleVertices(metaMesh.Vertices, verticesOffset, verticesCount, p4, circleCenter, radius, -angle, angle);
        }

        /// <summary>
        /// Sets every vertex to one colour, allocating the colour array first if the mesh has none.
        /// </summary>
        public static void ChangeVerticesColor(this Mesh mesh, Color color)
        {
            ChangeVerticesColor(mesh, color, 0, mesh.vertices.Length);
        }
        
        /// <summary>
        /// Keeps each RGB value and replaces alpha. A mesh without colours has an empty array, so
        /// nothing changes.
        /// </summary>
        public static void ChangeVerticesAlpha(this Mesh mesh, float value)
        {
            var colors = mesh.colors;
            for (var i = 0; i < colors.Length; i++)
            {
                colors[i] = new Color(colors[i].r, colors[i].g, colors[i].b, value);
            }

            mesh.colors = colors;
        }

        /// <summary>
        /// Multiplies RGB per channel and keeps alpha. Example: (1, 0.5, 0.2) times (0.5, 0.5, 1)
        /// gives (0.5, 0.25, 0.2). Repeated calls compound, because the result replaces the stored
        /// colours.
        /// </summary>
        public static void ChangeColor(Mesh mesh, Color colorMultiplier)
        {
            var colors = mesh.colors;
            for (var i = 0; i < colors.Length; i++)
            {
                colors[i] = new Color(colors[i].r * colorMultiplier.r, colors[i].g * colorMultiplier.g, 
                    colors[i].b * colorMultiplier.b, colors[i].a);
            }

            mesh.colors = colors;
        }

        /// <summary>
        /// GetComponentsInChildren with true includes the object itself and inactive descendants.
        /// Reading MeshFilter.mesh gives each filter its own mesh instance, so edits to the
        /// returned meshes leave shared mesh assets alone.
        /// </summary>
        public static List<Mesh> GetAllMeshesFrom(this GameObject gameObject)
        {
            var list = new List<Mesh>();
            var meshes = gameObject.GetComponentsInChildren<MeshFilter>(true);
            for (var i = 0; i < meshes.Length; i++)
            {
                list.Add(meshes[i].mesh);
            }

            var mf = gameObject.GetComponent<MeshFilter>();
            if (mf != null)
                list.Add(mf.mesh);

            return list;
        }
        
        /// <summary>
        /// Walks every transform, active or not, and leaves out any object that carries a
        /// TextMeshPro component.
        /// </summary>
        public static List<Mesh> GetAllMeshesFromWithoutText(GameObject gameObject)
        {
            var list = new List<Mesh>();
            var transforms = gameObject.GetComponentsInChildren<Transform>(true);
            for (var i = 0; i < transforms.Length; i++)
            {
                if(transforms[i].gameObject.GetComponent<TextMeshPro>() != null)
                    continue;
                var mf = transforms[i].GetComponent<MeshFilter>();
                if (mf != null)
                    list.Add(mf.mesh);
            }

            var meshFilter = gameObject.GetComponent<MeshFilter>();
            if (meshFilter != null)
                list.Add(meshFilter.mesh);

            return list;
        }

        /// <summary>
        /// Snapshots colours in the order of meshes, so index i pairs with meshes[i]. Mesh.colors
        /// returns a copy, so later edits to the meshes leave the snapshot as it is.
        /// </summary>
        public static List<Color[]> GetMeshesColors(List<Mesh> meshes)
        {
            var colors = new List<Color[]>();
            meshes.ForEach(m => { colors.Add(m.colors); });
            return colors;
        }

        /// <summary>
        /// Reshapes an existing fan, apex first as made by CreateCircleMesh, into the part of the
        /// disc on one side of a horizontal chord, keeping the vertex and triangle counts. The
        /// chord sits at y = radius times the mapped progress, and the apex moves to the chord's
        /// middle.
        /// </summary>
        public static void FlipVerticalCircleVertices(Mesh mesh, float radius, float progress, bool fromBottom = true)
        {
            var metaMesh = new MetaMesh();
            metaMesh.Vertices.AddRange(mesh.vertices);
            metaMesh.Triangles.AddRange(mesh.triangles);
            metaMesh.Colors.AddRange(mesh.colors);
            // Example fromBottom: 0.5 maps to 0, Acos gives 90, and the rim runs 90 to 270 from
            // +y, the lower half. 1 gives the full disc and 0 gives zero width at the bottom.
            // Otherwise the range is -start to start, so the segment grows from the top. progress
            // must stay within 0 to 1 to keep Acos in range.
            progress = fromBottom ? 2 * progress - 1 : 1 - 2 * progress;
            // z is taken from the first vertex, the apex, so the reshaped fan stays in its plane.
            var circleCenter = new Vector3(0, radius * progress, metaMesh.Vertices[0].z);
            var angle = Mathf.Acos(progress);
            var startAngle = angle * Mathf.Rad2Deg;
            var endAngle = fromBottom ? 360 - startAngle : -startAngle;
            ChangeCircleVertices(metaMesh.Vertices, 0, metaMesh.Vertices.Count, circleCenter, Vector3.zero, radius,
                startAngle, endAngle);
            // If the mesh had no colours, ApplyFor pads them with white.
            ApplyFor(mesh, metaMesh);
        }

        /// <summary>
        /// Lays out a fan in place: vertices[verticesOffset] becomes the apex zeroVertice, and the
        /// other verticesCount - 1 go onto the circle around circleCenter at equal steps from the
        /// smaller angle to the larger. Angles are degrees counter-clockwise from +y (x = -r sin, y
        /// = r cos), and the apex need not be the centre. verticesCount must be at least 3.
        /// Example: 0 to 90 with 8 vertices gives a 15 degree step.
        /// </summary>
        public static void ChangeCircleVertices(List<Vector3> vertices, int verticesOffset, int verticesCount,
            Vector3 zeroVertice, Vector3 circleCenter, float radius, float startAngle = 0, float endAngle = 360)
        {
            var trianglesCount = verticesCount - 2;
            vertices[verticesOffset] = zeroVertice;
            var deltaAngle = Mathf.Abs((endAngle - startAngle) / trianglesCount);
            startAngle = Mathf.Min(startAngle, endAngle);
            for (var i = 1; i < verticesCount; i++)
            {
                var angle = startAngle + (i - 1) * deltaAngle;
                var angleRad = angle * Mathf.Deg2Rad;
                var x = -radius * Mathf.Sin(angleRad) + circleCenter.x;
                var y = radius * Mathf.Cos(angleRad) + circleCenter.y;
                // Every rim vertex takes the apex's z, so circleCenter.z is ignored.
                vertices[verticesOffset + i] = new Vector3(x, y, zeroVertice.z);
            }
        }

        /// <summary>
        /// A freshly allocated array starts as all-zero colours, and only indices startIndex to
        /// startIndex + count - 1 are then written.
        /// </summary>
        private static void ChangeVerticesColor(Mesh mesh, Color color, int startIndex, int count)
        {
            var colors = mesh.colors;
            if (colors.Length == 0)
            {
                colors = new Color[mesh.vertices.Length];
            }

            for (var i = 0; i < count; i++)
            {
                colors[startIndex + i] = color;
            }

            mesh.colors = colors;
        }
        
        /// <summary>
        /// Appends count copies. The count must equal the number of vertices just added to keep
        /// Colors aligned with Vertices.
        /// </summary>
        private static void AddColors(List<Color> colors, Color color, int count)
        {
            for (var i = 0; i < count; i++)
            {
                colors.Add(color);
            }
        }
    }
}
