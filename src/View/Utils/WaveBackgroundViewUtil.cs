/*
 * Fills the view with horizontal wavy stripes and places them far back at z 100 under a parent.
 * CreateWaveMesh steps rows down the view, AddWaveLine steps wave periods across a row, and
 * AddWaveLinePeriod splits each period into straight segments. Each segment adds two quads, a thin
 * band above the wave line and a thicker one below it, in two close colours. All of them append to
 * the same vertex, triangle and colour lists, which become one mesh.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;
using System.Collections.Generic;

namespace Velterel.View.Utils
{
    public static class WaveBackgroundViewUtil
    {
        public static Color ColorFirst = ColorUtil.FromHex("926a8a");
        public static Color ColorSecond = ColorUtil.FromHex("8c6284");
        public static float WaveThicknessFirst = 0.17f;
        public static float WaveThicknessSecond = 0.24f;
        public static float WavesPeriod = 1.8f;
        public static float WavesHeight = 0.12f;
        public static Vector2 Offset = new Vector2(-0.35f, 0.35f);
        public static float Z = 100f;
        public static string Name = "WaveBackground";
        public static int SegmentsPerPeriod = 6;

        public static void CreateWaveBackground(Transform parent)
        {
            GameObject waveObj = new GameObject();
            waveObj.transform.SetParent(parent, false);
            waveObj.transform.localPosition = new Vector3(0f, 0f, Z);
            waveObj.gameObject.name = Name;
            // sharedMaterial assigns the common material without making a per-object copy.
            waveObj.AddComponent<MeshRenderer>().sharedMaterial = CustomMaterials.OnlyVerticesColorMaterial;
            waveObj.AddComponent<MeshFilter>().mesh = CreateWaveMesh();
        }

        private static Mesh CreateWaveMesh()
        {
            Mesh mesh = new Mesh();
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Color> colors = new List<Color>();
            // The rows extend Offset.y (0.35) beyond the view height at top and bottom.
            float yMax = ViewValues.ViewHeightHalf + Offset.y;
            float yMin = -ViewValues.ViewHeightHalf - Offset.y;
            // The row step equals the two band thicknesses, 0.17+0.24 = 0.41. Since each row
            // repeats the same wave shape, a row's lower band meets the next row's upper band with
            // no gap.
            float waveLineHeight = WaveThicknessFirst + WaveThicknessSecond;
            for (float y = yMax; y >= yMin; y -= waveLineHeight)
            {
                AddWaveLine(y, vertices, triangles, colors);
            }
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.colors = colors.ToArray();
            return mesh;
        }

        private static void AddWaveLine(float y, List<Vector3> vertices, List<int> triangles, List<Color> colors)
        {
            // Offset.x is negative, so the range reaches 0.35 past each side of the view. The last
            // period starts at or before xMax and can run up to WavesPeriod beyond it.
            float xMin = -ViewValues.ViewWidthHalf + Offset.x;
            float xMax = ViewValues.ViewWidthHalf - Offset.x;
            float period = WavesPeriod;
            for (float x = xMin; x <= xMax; x += period)
            {
                AddWaveLinePeriod(x, y, vertices, triangles, colors);
            }
        }

        private static void AddWaveLinePeriod(float x, float y, List<Vector3> vertices, List<int> triangles, List<Color> colors)
        {
            float period = WavesPeriod;
            float height = WavesHeight;
            float thicknessFirst = WaveThicknessFirst;
            float thicknessSecond = WaveThicknessSecond;
            // 1.8/6 gives segments 0.3 wide.
            float xGap = period / (float)SegmentsPerPeriod;
            for (float deltaX = 0f; deltaX < period; deltaX += xGap)
            {
                // A cosine of amplitude 0.12 over one period: the offset is 0.12 at deltaX 0,
                // -0.12 at 0.9, and back to 0.12 at 1.8, so neighbouring periods join.
                float deltaY1 = height * Mathf.Cos(2f * Mathf.PI * deltaX / period);
                float deltaY2 = height * Mathf.Cos(2f * Mathf.PI * (xGap + deltaX) / period);

                // Upper band from the wave line up by thicknessFirst in ColorFirst; the next call
                // adds the lower band down by thicknessSecond in ColorSecond.
                AddSegment(x + deltaX, xGap + x + deltaX, y + deltaY1, y + deltaY1 + thicknessFirst, y + deltaY2, y + deltaY2 + thicknessFirst, ColorFirst, vertices, triangles, colors);
                AddSegment(x + deltaX, xGap + x + deltaX, y + deltaY1 - thicknessSecond, y + deltaY1, y + deltaY2 - thicknessSecond, y + deltaY2, ColorSecond, vertices, triangles, colors);
            }
        }

        private static void AddSegment(float xMin, float xMax, float yStartMin, float yStartMax, float yEndMin, float yEndMax, Color color, List<Vector3> vertices, List<int> triangles, List<Color> colors)
        {
            // countPrev+1 is the index of the first vertex added below, so the indices stay right
            // however many vertices the lists already hold.
            int countPrev = vertices.Count - 1;
            vertices.Add(new Vector3(xMin, yStartMin));
            vertices.Add(new Vector3(xMin, yStartMax));
            vertices.Add(new Vector3(xMax, yEndMax));
            vertices.Add(new Vector3(xMax, yEndMin));
            // One colour per vertex keeps colors the same length as vertices, which mesh.colors
            // needs.
            for (int i = 0; i < 4; i++)
            {
                colors.Add(color);
            }
            // Quad order is bottom-left, top-left, top-right, bottom-right. The triangles (0,1,2)
            // and (0,2,3) wind clockwise seen with x right and y up, which Unity draws as front
            // faces for a camera looking along +z.
            triangles.Add(countPrev + 1);
            triangles.Add(countPrev + 2);
            triangles.Add(countPrev + 3);
            triangles.Add(countPrev + 1);
            triangles.Add(countPrev + 3);
            triangles.Add(countPrev + 4);
        }
    }
}
