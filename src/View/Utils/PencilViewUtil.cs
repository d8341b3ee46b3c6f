/*
 * Builds a pencil mesh: a shadow copy of the body and tip shifted by shadowOffset, then the
 * coloured body, tip, a wider middle band and two thin stripes, all coloured per vertex. The
 * caller supplies both colours, so one layout serves pencils of any colour. It returns a new
 * unparented GameObject.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;


namespace Velterel.View.Utils
{
    public static class PencilViewUtil
    {
        public static float Corner = 0.12f;
        public static float CornerEnd = 0.16f;
        public static float Width = 0.88f;
        public static float Width2 = 0.9f;
        public static float Height = 4f;
        public static float BaseEnds = 0.64f;
        public static float LinesGap = 1.16f;
        public static float LinesHeight = 0.12f;
        public static float HeightEnd = 0.65f;

        public static GameObject CreatePencil(Color colorBase, Color colorSecond, Vector3 shadowOffset)
        {
            MeshUtil.MetaMesh metaMesh = new MeshUtil.MetaMesh();

            // The tip's base sits at Height/2-Corner, 1.88, which is where the shadow body below
            // ends: 3.88 tall from -2.
            MeshUtil.AddTriangleWithRoundedTop(metaMesh, new Vector3(0 + shadowOffset.x, shadowOffset.y + Height / 2f - Corner + HeightEnd / 2f), Width, HeightEnd, CornerEnd, Colors.ColorLightShadow);
            MeshUtil.AddRoundedInBottomRect(metaMesh, new Vector3(shadowOffset.x, shadowOffset.y - Corner / 2f), Width, Height - Corner, Corner, Colors.ColorLightShadow);

            MeshUtil.AddRoundedRect(metaMesh, Vector3.zero, Width, Height, Corner, colorSecond);
            // Tip centre Height/2-Corner+HeightEnd/2 = 2.205, so it spans 1.88 to 2.53 above the
            // body centre.
            MeshUtil.AddTriangleWithRoundedTop(metaMesh, new Vector3(0, Height / 2f - Corner + HeightEnd / 2f), Width, HeightEnd, CornerEnd, colorBase);
            MeshUtil.AddRoundedRect(metaMesh, Vector3.zero, Width, Height, Corner, colorSecond);
            // The middle band, Width2 (0.9) wide against the body's 0.88, covers y -1.36 to 1.36
            // and leaves BaseEnds at each end in colorSecond.
            MeshUtil.AddRect(metaMesh, Vector3.zero, Width2, Height - 2f * BaseEnds, colorBase);
            // Stripes at ±LinesGap (±1.16), inside the band's ends.
            MeshUtil.AddRect(metaMesh, new Vector3(0, LinesGap), Width2, LinesHeight, colorSecond);
            MeshUtil.AddRect(metaMesh, new Vector3(0, -LinesGap), Width2, LinesHeight, colorSecond);

            GameObject obj = new GameObject("Pencil");
            Mesh m = MeshUtil.CreateMeshFrom(metaMesh);
            MeshUtil.ApplyMeshFor(m, obj, CustomMaterials.OnlyVerticesColorMaterial);
            return obj;
        }
    }
}
