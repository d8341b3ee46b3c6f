/*
 * Lays out the first tutorial page: a striped background, two top circles pushed toward the view
 * edges while keeping their height and depth, and four disc backs behind the circle items.
 * MoveCircleItems must run before AddCircleBacks, because the first two backs copy the circles'
 * new positions.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.TutorialSubviews
{
    public class FirstStep : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformCircleTopLeft;

        [SerializeField]
        private Transform _transformCircleTopRight;

        private static float CirclesTopYGap = 2.60f;

        void Awake()
        {
            CreateBackground();
            MoveCircleItems();
            AddCircleBacks();
        }

        private void CreateBackground()
        {
            var gameObject = TutorialUtils.LinesBackgroundUtil.CreateLinesBackground(-ViewValues.ViewWidthHalf,
                ViewValues.ViewWidthHalf * 2f, 1f,
                ColorUtil.FromHex("ad78a2"),
                ColorUtil.FromHex("a66f99"));

            gameObject.transform.SetParent(transform, false);
            // A z of 100 keeps the background beyond the disc backs at z 10.
            gameObject.transform.localPosition = new Vector3(0f, 0f, 100f);
        }

        private void MoveCircleItems()
        {
            var height = _transformCircleTopLeft.localPosition.y;
            var depth = _transformCircleTopLeft.localPosition.z;

            // CirclesTopYGap is used as a horizontal inset: with a half width of 8, the circles
            // sit at x -5.4 and 5.4.
            _transformCircleTopLeft.localPosition = new Vector3(-ViewValues.ViewWidthHalf + CirclesTopYGap, height,
                depth);
            _transformCircleTopRight.localPosition =
                new Vector3(ViewValues.ViewWidthHalf - CirclesTopYGap, height, depth);
        }

        private void AddCircleBacks()
        {
            AddCircleBack(new Vector3(_transformCircleTopLeft.localPosition.x, _transformCircleTopLeft.localPosition.y,
                10f));
            // The right back is offset 0.16 further left than its circle; the remaining two backs
            // sit at fixed positions lower down.
            AddCircleBack(new Vector3(_transformCircleTopRight.localPosition.x - .16f,
                _transformCircleTopRight.localPosition.y, 10f));
            AddCircleBack(new Vector3(3f, -2.7f, 10f));
            AddCircleBack(new Vector3(-3f, -2.7f, 10f));
        }

        private void AddCircleBack(Vector3 position)
        {
            var backgroundCircle = new GameObject("CircleBack");
            backgroundCircle.transform.SetParent(transform, false);
            backgroundCircle.transform.localPosition = position;

            var meshL = new MeshUtil.MetaMesh();
            // The shadow disc lies 0.1 below the border disc of equal radius, so it shows only as
            // a lip along the bottom.
            MeshUtil.AddCircle(meshL, new Vector2(0f, -0.1f), 2.47f, Colors.ColorShadow, 64);
            MeshUtil.AddCircle(meshL, Vector2.zero, 2.47f, Colors.ColorBorder, 64);

            var meshGL = new Mesh();
            MeshUtil.ApplyFor(meshGL, meshL);
            MeshUtil.ApplyMeshFor(meshGL, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);
        }
    }
}
