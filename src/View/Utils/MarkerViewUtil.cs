/*
 * Builds one flat marker mesh from rounded rectangles, tetragons and lines coloured per vertex,
 * and wraps it in a new GameObject. CreateMarker first adds the body, cap and tip in the light
 * shadow colour, shifted by shadowOffset. Next come the slanted top piece's shadow and its
 * coloured version, then the coloured body, cap and tip, and last a shine stripe. Every size is
 * read from the public static fields on each call, so changing a field changes every marker built
 * afterwards.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;

namespace Velterel.View.Utils
{
    public static class MarkerViewUtil
    {
        /// <summary>
        /// Corner rounds the body bottom, Corner2 the cap and the slanted top edge, Corner3 the
        /// tip's top line.
        /// </summary>
        public static float Corner = 0.4f;
        public static float Corner2 = 0.1f;
        public static float Corner3 = 0.2f;

        public static Color ColorBase = ColorUtil.FromHex("fee737");
        public static Color ColorSecond = ColorUtil.FromHex("e34d1a");
        public static Color ColorThird = ColorUtil.FromHex("feb940");
        public static Color ColorShine = ColorUtil.FromHex("fed287");

        /// <summary>
        /// Body and cap together span Height, from -Height/2 to Height/2, i.e. -1.58 to 1.58.
        /// </summary>
        public static float Width = 1.7f;
        public static float Width2 = 1.26f;
        public static float Width3 = 1.04f;
        public static float Width4 = 0.64f;
        public static float Height = 3.16f;
        public static float Height2 = 0.54f;
        public static float Height3 = 1.02f;
        public static float Height4 = 0.5f;
        public static float Height5 = 0.42f;
        public static float HeightShine = 0.12f;
        public static float WidthShine = 0.7f;
        public static float YShine = 2.44f;

        public static GameObject CreateMarker(Vector3 shadowOffset)
        {
            MeshUtil.MetaMesh metaMeshModel = new MeshUtil.MetaMesh();

            // Centred at -Height2/2 with height Height-Height2, the body spans -1.58 to 1.04,
            // leaving 1.04 to 1.58 for the cap added next.
            MeshUtil.AddRoundedInBottomRect(metaMeshModel, new Vector3(shadowOffset.x, shadowOffset.y - Height2 / 2f), Width, Height - Height2, Corner, Colors.ColorLightShadow);
            MeshUtil.AddRoundedInTopRect(metaMeshModel, new Vector3(shadowOffset.x, shadowOffset.y + Height / 2f - Height2 / 2f), Width, Height2, Corner2, Colors.ColorLightShadow);
            MeshUtil.AddLineHalfRounded(metaMeshModel, new Vector3(shadowOffset.x - Width3 / 2f + Corner3, shadowOffset.y + Height / 2f + Height3 - Corner3 / 2f), new Vector3(shadowOffset.x + Width3 / 2f - Corner3, shadowOffset.y + Height / 2f + Height3 - Corner3 / 2f), Corner3, Colors.ColorLightShadow, 6);
            // The trapezoid narrows from Width2 at the cap top (y 1.58) to Width3 at
            // Height/2+Height3-Corner3, y 2.4, under the rounded line added just before.
            MeshUtil.AddTetragon(metaMeshModel, new Vector3(shadowOffset.x - Width2 / 2f, shadowOffset.y + Height / 2f), new Vector3(shadowOffset.x - Width3 / 2f, shadowOffset.y + Height / 2f + Height3 - Corner3), new Vector3(shadowOffset.x + Width3 / 2f, shadowOffset.y + Height / 2f + Height3 - Corner3), new Vector3(shadowOffset.x + Width2 / 2f, shadowOffset.y + Height / 2f), Colors.ColorLightShadow);
            // Corners of the slanted top piece before any shadow shift: post1 and post4 at y 2.6
            // with x ±0.32, post2 at y 3.0, post3 at y 2.92, so its top edge falls from left to
            // right.
            Vector3 post1 = new Vector3(-Width4 / 2f, Height / 2f + Height3);
            Vector3 post2 = new Vector3(-Width4 / 2f, Height / 2f + Height3 + Height4 - Corner2);
            Vector3 post3 = new Vector3(Width4 / 2f, Height / 2f + Height3 + Height5 - Corner2);
            Vector3 post4 = new Vector3(-post1.x, post1.y);
            Vector3 post2_post3 = post3 - post2;
            // The edge vector (0.64, -0.08) turned a quarter turn counter-clockwise gives a unit
            // normal pointing mostly up; fLen, the edge length, is about 0.645.
            Vector3 post2_post3_norm = new Vector3(-post2_post3.y, post2_post3.x).normalized;
            float fLen = post2_post3.magnitude;
            MeshUtil.AddTetragon(metaMeshModel, post1 + shadowOffset, post2 + shadowOffset, post3 + shadowOffset, post4 + shadowOffset, Colors.ColorLightShadow);
            // The rounded line is lifted half Corner2 along the normal and pulled in Corner2 from
            // each end along the edge, so it sits on the slanted edge inside the piece's width.
            MeshUtil.AddLineHalfRounded(metaMeshModel, post2 + shadowOffset + (post2_post3_norm * Corner2 / 2f) + (post2_post3 * Corner2 / fLen), post3 + shadowOffset + (post2_post3_norm * Corner2 / 2f) - (post2_post3 * Corner2 / fLen), Corner2, Colors.ColorLightShadow, 6);
            MeshUtil.AddTetragon(metaMeshModel, post1, post2, post3, post4, ColorBase);
            MeshUtil.AddLineHalfRounded(metaMeshModel, post2 + (post2_post3_norm * Corner2 / 2f) + (post2_post3 * Corner2 / fLen), post3 + (post2_post3_norm * Corner2 / 2f) - (post2_post3 * Corner2 / fLen), Corner2, ColorBase, 6);
            MeshUtil.AddRoundedInBottomRect(metaMeshModel, new Vector3(0, -Height2 / 2f), Width, Height - Height2, Corner, ColorBase);
            MeshUtil.AddRoundedInTopRect(metaMeshModel, new Vector3(0, Height / 2f - Height2 / 2f), Width, Height2, Corner2, ColorSecond);
            MeshUtil.AddLineHalfRounded(metaMeshModel, new Vector3(-Width3 / 2f + Corner3, Height / 2f + Height3 - Corner3 / 2f), new Vector3(Width3 / 2f - Corner3, Height / 2f + Height3 - Corner3 / 2f), Corner3, ColorThird, 6);
            MeshUtil.AddTetragon(metaMeshModel, new Vector3(-Width2 / 2f, Height / 2f), new Vector3(-Width3 / 2f, Height / 2f + Height3 - Corner3), new Vector3(Width3 / 2f, Height / 2f + Height3 - Corner3), new Vector3(Width2 / 2f, Height / 2f), ColorThird);
            MeshUtil.AddLine(metaMeshModel, new Vector3(-WidthShine / 2f, YShine), new Vector3(WidthShine / 2f, YShine), HeightShine, ColorShine, true, 12);

            // No parent or position is set here; the caller places the returned object.
            GameObject obj = new GameObject("Marker");
            Mesh m = MeshUtil.CreateMeshFrom(metaMeshModel);
            MeshUtil.ApplyMeshFor(m, obj, CustomMaterials.OnlyVerticesColorMaterial);
            return obj;
        }
    }
}
