/*
 * Builds a ruler mesh with fixed sizes and colours: a shadow strip and ring shifted down by
 * ShadowOffset, an orange body with a hanging hole near its right end, a pale scale strip on top,
 * and 37 tick marks. Because the body has a hole, it is tiled from a rounded top line, a rounded
 * bottom line and four rectangles around a ring. CreateRuler takes no arguments, so every ruler is
 * the same. It returns a new unparented GameObject.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;

namespace Velterel.View.Utils
{
    public static class RulerViewUtil
    {
        private static Color ColorBase = ColorUtil.FromHex("e98a30");
        private static Color ColorSecond = ColorUtil.FromHex("ffe4b5");
        private static Color ColorSegment = ColorUtil.FromHex("2c318d");
        private static float Height = 1.6f;
        private static float Height2 = 0.86f;
        private static float Corner = 0.32f;
        private static float Corner2 = 0.08f;
        private static float Corner3 = 0.24f;
        private static float ShadowOffset = 0.16f;
        private static float Width = 7.9f;
        private static float Width2 = 7.8f;
        private static float HoleRadius = 0.17f;
        private static Vector2 HoleOffset = new Vector2(0.6f, 0.5f);
        private static float SegmentsLength = 7.2f;
        private static int NumSegemnts = 37;
        private static float SegemntsOffset = 0.12f;
        private static float SegemntsHeight = 0.54f;
        private static float SegemntsWidth = 0.12f;
        private static float SegemntsHeight2 = 0.38f;
        private static float SegemntsWidth2 = 0.1f;

        public static GameObject CreateRuler()
        {
            MeshUtil.MetaMesh metaMesh = new MeshUtil.MetaMesh();
            // The shadow strip only covers the bottom Corner*2 of the body, shifted down 0.16:
            // centre y -0.64, 0.64 tall.
            MeshUtil.AddRoundedInBottomRect(metaMesh, new Vector3(0, -Height / 2f + Corner - ShadowOffset), Width, 2f * Corner, Corner, Colors.ColorLightShadow);
            // Hole centre at (Width/2-0.6, Height/2-0.5) = (3.35, 0.3); the ring is given radii
            // HoleRadius and twice that.
            MeshUtil.AddRing(metaMesh, HoleRadius, HoleRadius * 2, Colors.ColorLightShadow, 12, new Vector3(Width / 2f - HoleOffset.x, Height / 2f - HoleOffset.y - ShadowOffset));
            MeshUtil.AddRing(metaMesh, HoleRadius, HoleRadius * 2, ColorBase, 12, new Vector3(Width / 2f - HoleOffset.x, Height / 2f - HoleOffset.y));
            MeshUtil.AddLineHalfRounded(metaMesh, new Vector3(-Width / 2f + Corner2, Height / 2f - Corner2 / 2f), new Vector3(Width / 2f - Corner2, Height / 2f - Corner2 / 2f), Corner2, ColorBase, 4);
            // Bottom band, Corner thick, centred at y -0.64, covering -0.8 to -0.48; the top line
            // covers 0.72 to 0.8.
            MeshUtil.AddLineHalfRounded(metaMesh, new Vector3(Width / 2f - Corner, -Height / 2f + Corner / 2f), new Vector3(-Width / 2f + Corner, -Height / 2f + Corner / 2f), Corner, ColorBase, 6);
            // The body between the bands is 1.6-0.32-0.08 = 1.2 tall. Example: this left block
            // spans x -3.95 to 3.18, which is the hole's left edge, 3.35-0.17.
            MeshUtil.AddRect(metaMesh, new Vector3(-(HoleOffset.x + HoleRadius) / 2f, Corner / 2f - Corner2 / 2f), Width - HoleOffset.x - HoleRadius, Height - Corner - Corner2, ColorBase);
            // Right of the hole column, x 3.52 to 3.95; the next two rectangles fill above and
            // below the hole within its 0.34-wide column.
            MeshUtil.AddRect(metaMesh, new Vector3(Width / 2f - (HoleOffset.x - HoleRadius) / 2f, Corner / 2f - Corner2 / 2f), HoleOffset.x - HoleRadius, Height - Corner - Corner2, ColorBase);
            MeshUtil.AddRect(metaMesh, new Vector3(Width / 2f - HoleOffset.x, Height / 2f - (HoleOffset.y - HoleRadius - Corner2) / 2f), 2 * HoleRadius, HoleOffset.y - HoleRadius - Corner2, ColorBase);
            MeshUtil.AddRect(metaMesh, new Vector3(Width / 2f - HoleOffset.x, -(HoleOffset.y + HoleRadius - Corner) / 2f), 2 * HoleRadius, Height - HoleOffset.y - HoleRadius - Corner, ColorBase);
            // Scale strip sits on the body top: centre y 1.23, spanning 0.8 to 1.66.
            MeshUtil.AddRoundedInTopRect(metaMesh, new Vector3(0, Height / 2f + Height2 / 2f), Width2, Height2, Corner3, ColorSecond);
            for (int i = 0; i < NumSegemnts; i++)
            {
                // Ticks are 7.2/36 = 0.2 apart from -3.6 to 3.6, so the first and last fall
                // exactly at the ends.
                float posX = -SegmentsLength / 2f + SegmentsLength * i / (NumSegemnts - 1);
                // Every third tick (i 0, 3, ..., 36, thirteen in all) is longer and wider.
                float width = i % 3 == 0 ? SegemntsWidth : SegemntsWidth2;
                float height = i % 3 == 0 ? SegemntsHeight : SegemntsHeight2;
                // Each tick hangs down from 0.12 below the strip's top edge, 0.54 or 0.38 long.
                MeshUtil.AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, new Vector3(posX, Height / 2f + Height2 - SegemntsOffset), new Vector3(posX, Height / 2f + Height2 - SegemntsOffset - height), width, ColorSegment, true, 6);
            }

            GameObject obj = new GameObject("Ruler");
            Mesh m = MeshUtil.CreateMeshFrom(metaMesh);
            MeshUtil.ApplyMeshFor(m, obj, CustomMaterials.OnlyVerticesColorMaterial);
            return obj;
        }
    }
}
