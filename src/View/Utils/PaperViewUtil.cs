/*
 * Builds a flat notebook-page mesh by hand, with a rounded outline and a column of holes along the
 * left edge, coloured per vertex. CreatePaper makes the GameObject under a parent at a given depth
 * and tilt, and CreatePaperMesh fills shared vertex and triangle lists in a fixed order: base
 * contour, corners, then holes. The page is drawn only where triangles are added; the holes are
 * the gaps left between hole pieces. All sizes come from the public static fields.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using System.Collections.Generic;

namespace Velterel.View.Utils
{
    public static class PaperViewUtil
    {
        public static Color Color = ColorUtil.FromHex("dcf2fd");
        public static float HalfWidth = 5f;
        public static float HalfHeight = 5.7f;
        public static float CornersRadius = 0.8f;
        public static float HolesRadius = 0.25f;
        public static float HolesHeight = 0.25f;
        public static float HolesGapY = 0.8f;
        public static int SegmentsPerCorner = 6;
        public static int SegmentsPerHalfHole = 6;

        public static GameObject CreatePaper(Transform parent, float z, float rotationZ)
        {
            GameObject paper = new GameObject("Paper");
            // worldPositionStays is false, so z and rotationZ are taken relative to the parent.
            paper.transform.SetParent(parent, false);
            paper.transform.localPosition = new Vector3(0f, 0f, z);
            paper.transform.localRotation = Quaternion.Euler(0f, 0f, rotationZ);
            Mesh paperMesh = CreatePaperMesh();
            MeshUtil.ApplyMeshFor(paperMesh, paper, CustomMaterials.OnlyVerticesColorMaterial);
            return paper;
        }

        private static Mesh CreatePaperMesh()
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            // AddBaseContour must run first on the empty lists, because its triangle indices 0 to
            // 7 are fixed and assume its vertices start at index 0.
            AddBaseContour(vertices, triangles);
            AddCorners(vertices, triangles);
            AddHoles(vertices, triangles);
            Mesh mesh = new Mesh();
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            // Colour is applied to the finished mesh, one value for every vertex, after vertices
            // and triangles are set.
            MeshUtil.ChangeVerticesColor(mesh, Color);
            return mesh;
        }

        private static void AddBaseContour(List<Vector3> vertices, List<int> triangles)
        {
            // With HalfWidth 5, HalfHeight 5.7 and radius 0.8: vertices 0, 1, 2, 7 bound the main
            // block x -4.2 to 4.2, y -5.7 to 5.7; vertices 3 to 6 bound the right strip x 4.2 to
            // 5, y -4.9 to 4.9.
            vertices.Add(new Vector3(-HalfWidth + CornersRadius, -HalfHeight));
            vertices.Add(new Vector3(-HalfWidth + CornersRadius, HalfHeight));
            vertices.Add(new Vector3(HalfWidth - CornersRadius, HalfHeight));
            vertices.Add(new Vector3(HalfWidth - CornersRadius, HalfHeight - CornersRadius));
            vertices.Add(new Vector3(HalfWidth, HalfHeight - CornersRadius));
            vertices.Add(new Vector3(HalfWidth, -HalfHeight + CornersRadius));
            vertices.Add(new Vector3(HalfWidth - CornersRadius, -HalfHeight + CornersRadius));
            vertices.Add(new Vector3(HalfWidth - CornersRadius, -HalfHeight));
            // Two triangles per block. The left strip between x -5 and -4.2 is not filled here;
            // AddHoles covers it.
            int[] triangleIndices = new int[12] { 0, 1, 2, 0, 2, 7, 6, 3, 4, 6, 4, 5 };
            triangles.AddRange(triangleIndices);
        }

        /// <summary>
        /// Each call centres an arc of radius CornersRadius at one inner corner of the main block,
        /// filling the space the base contour leaves at that corner.
        /// </summary>
        private static void AddCorners(List<Vector3> vertices, List<int> triangles)
        {
            // Top left
            MeshUtil.AddCorner(vertices, triangles, -HalfWidth + CornersRadius, HalfHeight - CornersRadius, 0f, 000f, 090f, CornersRadius, SegmentsPerCorner);
            // Top right
            MeshUtil.AddCorner(vertices, triangles, HalfWidth - CornersRadius, HalfHeight - CornersRadius, 0f, 270f, 360f, CornersRadius, SegmentsPerCorner);
            // Bottom right
            MeshUtil.AddCorner(vertices, triangles, HalfWidth - CornersRadius, -HalfHeight + CornersRadius, 0f, 180f, 270f, CornersRadius, SegmentsPerCorner);
            // Bottom left
            MeshUtil.AddCorner(vertices, triangles, -HalfWidth + CornersRadius, -HalfHeight + CornersRadius, 0f, 090f, 180f, CornersRadius, SegmentsPerCorner);
        }

        private static void AddHoles(List<Vector3> vertices, List<int> triangles)
        {
            // Example: the left strip between the corners is 2*(5.7-0.8) = 9.8 high;
            // (int)(9.8/0.8) gives 12 holes, and the 0.2 left over becomes a 0.1 margin at each
            // end.
            float totElementsHeight = 2f * (HalfHeight - CornersRadius);
            int holesCount = (int)(totElementsHeight / HolesGapY);
            float mainMargin = (totElementsHeight - holesCount * HolesGapY) / 2f;
            // These two lines fill the margins, 0.8 wide and centred at x -4.6, between the corner
            // arcs and the first and last hole bands.
            MeshUtil.AddLine(vertices, triangles, new Vector3(-HalfWidth + CornersRadius / 2f, HalfHeight - CornersRadius - mainMargin), new Vector3(-HalfWidth + CornersRadius / 2f, HalfHeight - CornersRadius), CornersRadius);
            MeshUtil.AddLine(vertices, triangles, new Vector3(-HalfWidth + CornersRadius / 2f, -HalfHeight + CornersRadius), new Vector3(-HalfWidth + CornersRadius / 2f, -HalfHeight + CornersRadius + mainMargin), CornersRadius);
            for (int i = 0; i < holesCount; i++)
            {
                // Band i runs down from 4.8-0.8*i; the last, i 11, ends at -4.8, meeting the
                // bottom margin.
                AddHole(vertices, triangles, HalfHeight - CornersRadius - mainMargin - HolesGapY * i);
            }
        }

        /// <summary>
        /// Fills one band from y down to y-HolesGapY, leaving a slot HolesHeight tall that runs in
        /// from the left edge and ends in a circle of HolesRadius centred at x -4.45, y-0.4.
        /// Example with y 4.8: the strip above the slot spans x -5 to -4.7 and y 4.8 to 4.525.
        /// </summary>
        private static void AddHole(List<Vector3> vertices, List<int> triangles, float y)
        {
            Vector2 pos1 = new Vector2(-HalfWidth, y - (HolesGapY - HolesHeight) / 2f);
            Vector2 pos2 = new Vector2(-HalfWidth, y);
            Vector2 pos3 = new Vector2(-HalfWidth + CornersRadius - HolesRadius * 2f, y);
            Vector2 pos4 = new Vector2(-HalfWidth + CornersRadius - HolesRadius * 2f, y - (HolesGapY - HolesHeight) / 2f);
            MeshUtil.AddTetragon(vertices, triangles, pos1, pos2, pos3, pos4);
            // angle runs from just past π to 2π, so x moves from -4.7 to -4.2 across the circle.
            // Each step passes only the next vertical edge, from the band top down to the circle's
            // upper half.
            for (int i = 1; i <= SegmentsPerHalfHole; i++)
            {
                float angle = Mathf.PI + i * (Mathf.PI / SegmentsPerHalfHole);
                pos3 = new Vector2(-HalfWidth + CornersRadius + HolesRadius * (Mathf.Cos(angle) - 1f), y);
                pos4 = new Vector2(-HalfWidth + CornersRadius + HolesRadius * (Mathf.Cos(angle) - 1f), y - HolesGapY / 2f - HolesRadius * Mathf.Sin(angle));
                MeshUtil.AddTetragonTo(vertices, triangles, pos3, pos4);
            }
            // Mirror of the upper half: a strip under the slot, then edges from the circle's lower
            // half down to the band bottom.
            pos1 = new Vector2(-HalfWidth, y - HolesGapY);
            pos2 = new Vector2(-HalfWidth, y - HolesGapY + (HolesGapY - HolesHeight) / 2f);
            pos3 = new Vector2(-HalfWidth + CornersRadius - HolesRadius * 2f, y - HolesGapY + (HolesGapY - HolesHeight) / 2f);
            pos4 = new Vector2(-HalfWidth + CornersRadius - HolesRadius * 2f, y - HolesGapY);
            MeshUtil.AddTetragon(vertices, triangles, pos1, pos2, pos3, pos4);
            for (int i = 1; i <= SegmentsPerHalfHole; i++)
            {
                float angle = Mathf.PI + i * (Mathf.PI / SegmentsPerHalfHole);
                pos3 = new Vector2(-HalfWidth + CornersRadius + HolesRadius * (Mathf.Cos(angle) - 1f), y - HolesGapY / 2f + HolesRadius * Mathf.Sin(angle));
                pos4 = new Vector2(-HalfWidth + CornersRadius + HolesRadius * (Mathf.Cos(angle) - 1f), y - HolesGapY);
                MeshUtil.AddTetragonTo(vertices, triangles, pos3, pos4);
            }
        }
    }
}
