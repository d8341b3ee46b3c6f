/*
 * Builds one GameObject whose single mesh holds vertical stripes spanning the full view height,
 * alternating between two colors. It is drawn with a vertex-color-only material.
 */
using Velterel.Constants;
using Velterel.Utils;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;

namespace Velterel.View.TutorialUtils
{
    public static class LinesBackgroundUtil
    {
        public static GameObject CreateLinesBackground(float xStart, float xEnd, float lineWidth, Color colorFirst, Color colorSecond)
        {
            // The count is truncated, and orthX then stretches each stripe so the stripes exactly
            // fill xStart to xEnd. A span of 10 with width 3 gives 3 stripes of about 3.33 each. A
            // span shorter than lineWidth gives a count of 0, and the loop adds nothing.
            var linesCount = (int)((xEnd - xStart) / lineWidth);
            var orthX = (xEnd - xStart) / linesCount;

            var buildingMesh = new MeshUtil.MetaMesh();

            for (int i = 0; i < linesCount; i++)
            {
                var upLeft = new Vector2(xStart + i * orthX, ViewValues.ViewHeightHalf);
                var upRight = new Vector2(xStart + i * orthX + orthX, ViewValues.ViewHeightHalf);
                var downRight = new Vector2(xStart + i * orthX + orthX, -ViewValues.ViewHeightHalf);
                var downLeft = new Vector2(xStart + i * orthX, -ViewValues.ViewHeightHalf);
                // Even indexes get colorFirst and odd indexes get colorSecond, starting from the
                // left edge.
                MeshUtil.AddTetragon(buildingMesh, upLeft, upRight, downRight, downLeft, i % 2 == 0 ? colorFirst : colorSecond);
            }

            var mesh = new Mesh();
            MeshUtil.ApplyFor(mesh, buildingMesh);
            var gameObject = new GameObject("LinesBackground");
            MeshUtil.ApplyMeshFor(mesh, gameObject, CustomMaterials.OnlyVerticesColorMaterial);

            return gameObject;
        }
    }
}
