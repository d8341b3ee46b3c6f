/*
 * Builds the final tutorial page. On Awake it positions the stat panels relative to the view's
 * half width, adds a striped background, draws rounded-rect backs behind each panel and starts
 * three endless gauge animations. Each circled back adds one white value-circle mesh to
 * _valueCircleMeshes, and StartValuesChanging picks those meshes by index, so AddBacks must run
 * first and keep its order. Each gauge coroutine then recolours its text and mesh every frame and
 * redraws the mesh as a sweep proportional to its value.
 */
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;
using Velterel.View.Utils;
using TMPro;
using UnityEngine;

namespace Velterel.View.TutorialSubviews
{
    public class FinishStep : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformRobot;
        [SerializeField]
        private Transform _transformPerseverance;
        [SerializeField]
        private Transform _transformDifficulty;
        [SerializeField]
        private Transform _transformEffectiveness;
        [SerializeField]
        private Transform _transformGamesStarted;
        [SerializeField]
        private Transform _transformMinutesPlayed;
        [SerializeField]
        private Transform _transformTimesPlayed;
        [SerializeField]
        private TextMeshPro _textPerseveranceValue;
        [SerializeField]
        private TextMeshPro _textDifficultyValue;
        [SerializeField]
        private TextMeshPro _textEffectivenessValue;

        /// <summary>
        /// Armatures detached from WorldClock.Clock in OnDestroy.
        /// </summary>
        private List<Armature> _armatures = new List<Armature>();
        /// <summary>
        /// Filled by AddValueCircle in AddBacks order: effectiveness, perseverance, difficulty.
        /// </summary>
        private List<Mesh> _valueCircleMeshes = new List<Mesh>();

        /// <summary>
        /// White at 20% opacity, used for the translucent card behind each panel.
        /// </summary>
        private static Color ColorWhite02 = new Color(1f, 1f, 1f, .2f);
        private static Color ColorBlue = ColorUtil.FromHex("90eff1");


        void Awake()
        {
            // Positions depend on ViewValues.ViewWidthHalf, so panels hug the left and right edges
            // whatever the view width; with a half width of 8, the effectiveness panel lands at x
            // -5.5 and the difficulty panel at 5.5.
            MoveThings();
            CreateContent();
            AddBacks();
            StartValuesChanging();
        }

        void OnDestroy()
        {
            _armatures.ForEach(a => { WorldClock.Clock.Remove(a); });
        }

        private void MoveThings()
        {
            _transformRobot.localPosition =
                new Vector3(-ViewValues.ViewWidthHalf + 1.80f, -4.80f, 10f);
            _transformEffectiveness.localPosition =
                new Vector3(-ViewValues.ViewWidthHalf + 2.5f, 3f, 20f);
            _transformDifficulty.localPosition =
                new Vector3(ViewValues.ViewWidthHalf - 2.5f, 3f, 20f);
            _transformMinutesPlayed.localPosition =
                new Vector3(ViewValues.ViewWidthHalf - 2.2f, -1.05f, 20f);
            _transformTimesPlayed.localPosition =
                new Vector3(-ViewValues.ViewWidthHalf + 2.5f, -1.03f, 20f);
        }

        private void CreateContent()
        {
            CreateBackground();
            CreateRobotFaceArmature();
        }

        private void CreateBackground()
        {
            var gameObject = TutorialUtils.LinesBackgroundUtil.CreateLinesBackground(-ViewValues.ViewWidthHalf,
                ViewValues.ViewWidthHalf * 2f, 1f,
                ColorUtil.FromHex("ff794c"),
                ColorUtil.FromHex("fe6f45"));

            gameObject.transform.SetParent(transform, false);
            // A z of 100 keeps the background farther along z than the panels at z 20 and their
            // backs at a further local z of 10.
            gameObject.transform.localPosition = new Vector3(0f, 0f, 100f);
        }

        private void CreateRobotFaceArmature()
        {
        }

        private void AddCircleBack()
        {
            // A yellow disc of radius 2.4 placed at the robot's x and y but at z 15, between the
            // robot at z 10 and the background.
            var backgroundCircle = new GameObject("CircleBack");
            backgroundCircle.transform.SetParent(transform, false);
            backgroundCircle.transform.localPosition =
                new Vector3(-ViewValues.ViewWidthHalf + 1.80f, -4.80f, 15f);

            var meshL = new MeshUtil.MetaMesh();
            MeshUtil.AddCircle(meshL, Vector2.zero, 2.4f, ColorUtil.FromHex("fee101"), 64);
            var meshGL = new Mesh();
            MeshUtil.ApplyFor(meshGL, meshL);
            MeshUtil.ApplyMeshFor(meshGL, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);
        }

        private void AddBacks()
        {
            AddSimpleBack(_transformMinutesPlayed);
            AddSimpleBack(_transformTimesPlayed);
            AddSimpleBack(_transformGamesStarted);
            AddBackWithCircle(_transformEffectiveness);
            AddBackWithCircle(_transformPerseverance);
            AddBackWithCircle(_transformDifficulty);
        }

        private void AddSimpleBack(Transform parent)
        {
            const float sizeX = 4.6f;
            const float sizeY = 2.2f;
            const float radiusWhite = 0.3f;
            const float yOffset = -0.3f;
            const float sizeY2 = 1f;
            const float radius2 = 0.2f;

            var backgroundCircle = new GameObject("SimpleBack");
            backgroundCircle.transform.SetParent(parent, false);
            backgroundCircle.transform.localPosition = new Vector3(0f, -.1f, 10f);

            var metaMesh = new MeshUtil.MetaMesh();

            // The outer card is 4.6 by 2.2; the inner border-coloured strip is 0.6 narrower, 1
            // high and shifted 0.3 down.
            MeshUtil.AddRoundedRect(metaMesh, Vector3.zero,
                sizeX,
                sizeY, radiusWhite, ColorWhite02);
            MeshUtil.AddRoundedRect(metaMesh, new Vector3(0f, yOffset),
                sizeX - .6f,
                sizeY2, radius2, Colors.ColorBorder);

            var meshGl = new Mesh();
            MeshUtil.ApplyFor(meshGl, metaMesh);
            MeshUtil.ApplyMeshFor(meshGl, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);
        }

        private void AddBackWithCircle(Transform parent)
        {
            const float sizeX = 4.6f;
            const float sizeY = 4.6f;
            const float radiusWhite = 0.3f;
            const float yOffset = -0.16f;
            const float radius = 1.35f;

            const float radiusCircle = 1.25f;

            var backgroundCircle = new GameObject("BackWithCircle");
            backgroundCircle.transform.SetParent(parent, false);
            backgroundCircle.transform.localPosition =
                new Vector3(0f, 0f, 10f);

            var metaMesh = new MeshUtil.MetaMesh();

            MeshUtil.AddRoundedRect(metaMesh, Vector3.zero,
                sizeX,
                sizeY, radiusWhite, ColorWhite02);
            // The shadow disc sits 0.16 below the border disc of the same radius and shows as a
            // lip along its bottom edge; the blue disc of radius 1.25 then leaves a 0.1 border
            // ring.
            MeshUtil.AddCircle(metaMesh, new Vector2(0f, yOffset), radius, Colors.ColorShadow, 64);
            MeshUtil.AddCircle(metaMesh, Vector2.zero, radius, Colors.ColorBorder, 64);
            MeshUtil.AddCircle(metaMesh, Vector2.zero, radiusCircle, ColorBlue, 64);

            var meshGl = new Mesh();
            MeshUtil.ApplyFor(meshGl, metaMesh);
            MeshUtil.ApplyMeshFor(meshGl, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);

            // The value circle (radius 1.25, z -1) and the upper circle (radius 1, z -2) stack
            // over the blue disc, so only the ring between radii 1 and 1.25 of the animated value
            // circle shows.
            AddValueCircle(backgroundCircle.transform);
            AddUpperCircle(backgroundCircle.transform);
        }

        private void AddValueCircle(Transform parent)
        {
            var backgroundCircle = new GameObject("ValueCircle");
            backgroundCircle.transform.SetParent(parent, false);
            backgroundCircle.transform.localPosition =
                new Vector3(0f, 0f, -1f);

            var metaMesh = new MeshUtil.MetaMesh();
            MeshUtil.AddCircle(metaMesh, Vector2.zero, 1.25f, Color.white, 64);

            var meshGl = new Mesh();
            MeshUtil.ApplyFor(meshGl, metaMesh);
            MeshUtil.ApplyMeshFor(meshGl, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);

            _valueCircleMeshes.Add(meshGl);
        }

        private void AddUpperCircle(Transform parent)
        {
            var backgroundCircle = new GameObject("UpperCircle");
            backgroundCircle.transform.SetParent(parent, false);
            backgroundCircle.transform.localPosition =
                new Vector3(0f, 0f, -2f);

            var metaMesh = new MeshUtil.MetaMesh();
            MeshUtil.AddCircle(metaMesh, Vector2.zero, 1f, Colors.ColorBorder, 64);

            var meshGl = new Mesh();
            MeshUtil.ApplyFor(meshGl, metaMesh);
            MeshUtil.ApplyMeshFor(meshGl, backgroundCircle, CustomMaterials.OnlyVerticesColorMaterial);
        }

        private void StartValuesChanging()
        {
            // Staggered start values make the three gauges begin at 25%, 50% and 75%.
            StartCoroutine(ChangeValueCoroutine(.25f, _textEffectivenessValue, _valueCircleMeshes[0]));
            StartCoroutine(ChangeValueCoroutine(.5f, _textPerseveranceValue, _valueCircleMeshes[1]));
            StartCoroutine(ChangeValueCoroutine(.75f, _textDifficultyValue, _valueCircleMeshes[2]));
        }

        private IEnumerator ChangeValueCoroutine(float startValue, TextMeshPro text, Mesh circleMesh)
        {
            var value = startValue;

            while (true)
            {
                // Rises 0.05 per second, so a full 0 to 100% cycle takes 20 seconds before
                // wrapping back to 0.
                value += Time.deltaTime * .05f;
                value = value > 1f ? 0 : value;

                Color color;

                // Colour ramps from orange (1, 0.5, 0) through (1, 0.9, 0) at the halfway point to
                // green (0, 0.9, 0) at 1; for a value of 0.25 it is (1, 0.7, 0) and the text reads
                // 25%.
                if (value <= .5f)
                {
                    color = new Color(1, .5f + value * .8f, 0);
                }
                else
                {
                    color = new Color(2f - value * 2f, .9f, 0);
                }


                text.color = color;
                text.text = ((int) (value * 100)) + "%";

                MeshUtil.ChangeVerticesColor(circleMesh, color);

                // The mesh's current vertices, triangles and colours are copied into a MetaMesh so
                // the circle vertices can be rebuilt for the new sweep angle of -360 times the
                // value and written back into the same mesh.
                var metaMesh = new MeshUtil.MetaMesh();
                metaMesh.Vertices.AddRange(circleMesh.vertices);
                metaMesh.Triangles.AddRange(circleMesh.triangles);
                metaMesh.Colors.AddRange(circleMesh.colors);

                MeshUtil.ChangeCircleVertices(metaMesh.Vertices, 0, 66, Vector3.zero, Vector3.zero, 1.25f, -360f * value);

                MeshUtil.ApplyFor(circleMesh, metaMesh);

                // Yielding null repeats the loop once per frame for as long as this component's
                // coroutines run.
                yield return null;
            }
        }
    }
}
