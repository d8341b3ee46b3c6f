/*
 * Builds an eraser mesh from a full shadow rectangle at shadowOffset and two half-rectangles in
 * different colours, each rounded only on its outer side. Each half then gets a shine: an arc
 * following the top corner, a straight line along the top edge, and a small half-disc closing the
 * inner end. It returns a new unparented GameObject.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;

namespace Velterel.View.Utils
{
    public static class RubberViewUtil
    {
        public static float Width = 2.1f;
        public static float Height = 1.5f;
        public static float Corner = 0.3f;

        public static Color ColorFirst = ColorUtil.FromHex("e34d1a");
        public static Color ColorSecond = ColorUtil.FromHex("2e3192");
        public static Color ColorShineFirst = ColorUtil.FromHex("e77347");
        public static Color ColorShineSecond = ColorUtil.FromHex("585da6");

        public static float ShineHeight = 0.08f;
        public static float ShineGap = 0.14f;

        public static GameObject CreateRubber(Vector3 shadowOffset)
        {
            MeshUtil.MetaMesh metaMesh = new MeshUtil.MetaMesh();

            MeshUtil.AddRoundedRect(metaMesh, shadowOffset, Width, Height, Corner, Colors.ColorLightShadow);

            // Each half is Width/2 wide, centred at ±Width/4, so they meet at x 0.
            MeshUtil.AddRoundedInLeftRect(metaMesh, new Vector3(-Width / 4f, 0), Width / 2f, Height, Corner, ColorFirst);
            MeshUtil.AddRoundedInRightRect(metaMesh, new Vector3(Width / 4f, 0), Width / 2f, Height, Corner, ColorSecond);

            // The arc is centred on the top-left corner's centre (-0.75, 0.45) with radius
            // Corner-ShineGap, 0.16, so its top reaches y 0.61. That is where the line below
            // starts, at Height/2-ShineGap.
            MeshUtil.AddArc(metaMesh, new Vector3(-Width / 2f + Corner, Height / 2f - Corner), 90f, 180f, Corner - ShineGap, ShineHeight, ColorShineFirst, 6, false, true, 6);
            MeshUtil.AddLine(metaMesh, new Vector3(-Width / 2f + Corner, Height / 2f - ShineGap), new Vector3(-ShineGap, Height / 2f - ShineGap), ShineHeight, ColorShineFirst);
            // A half-disc of radius ShineHeight/2 at the line's inner end, x -0.14, ShineGap short
            // of the colour split.
            MeshUtil.AddCorner(metaMesh, new Vector3(-ShineGap, Height / 2f - ShineGap), 180f, 360f, ShineHeight / 2f, 6, ColorShineFirst);

            MeshUtil.AddArc(metaMesh, new Vector3(Width / 2f - Corner, Height / 2f - Corner), 0, 90f, Corner - ShineGap, ShineHeight, ColorShineSecond, 6, true, false, 6);
            MeshUtil.AddLine(metaMesh, new Vector3(Width / 2f - Corner, Height / 2f - ShineGap), new Vector3(ShineGap, Height / 2f - ShineGap), ShineHeight, ColorShineSecond);
            MeshUtil.AddCorner(metaMesh, new Vector3(ShineGap, Height / 2f - ShineGap), 0, 180f, ShineHeight / 2f, 6, ColorShineSecond);

            GameObject obj = new GameObject("Rubber");
            Mesh m = MeshUtil.CreateMeshFrom(metaMesh);
            MeshUtil.ApplyMeshFor(m, obj, CustomMaterials.OnlyVerticesColorMaterial);
            return obj;
        }
    }
}
