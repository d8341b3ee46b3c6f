/*
 * Builds a tutorial page at startup, with every object parented under this transform. Awake moves
 * two serialized text transforms toward the left and right edges of the view. It then creates a
 * striped background, a sheet of paper, four looping letter armatures and a group of stationery
 * objects. Every x position is an offset from ViewValues.ViewWidthHalf, so the tracing area stays
 * on the left and the collectibles on the right whatever the view width. Armatures are kept in a
 * list so OnDestroy can remove each from WorldClock.Clock. Update animates the guide arrow meshes
 * in _arrowMeshes each frame.
 */
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.TutorialUtils;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.TutorialSubviews
{
    public class SecondStep : MonoBehaviour
    {
        /// <summary>
        /// Base and second colors handed to PencilViewUtil.CreatePencil.
        /// </summary>
        private static Color ColorPencilBase = ColorUtil.FromHex("12cf57"); // green
        private static Color ColorPencilSecond = ColorUtil.FromHex("00a05a"); // dark green

        [SerializeField]
        private Transform _transformTextTracing;
        [SerializeField]
        private Transform _transformTextCollectibles;

        /// <summary>
        /// Every armature made by CreateCollectibleArmature is added here, so that OnDestroy can
        /// remove it from WorldClock.Clock.
        /// </summary>
        private List<Armature> _armatures = new List<Armature>();
        /// <summary>
        /// Filled by GuideViewUtil.CreateGuideArrows in AddArrows and passed to the arrow animation
        /// every frame.
        /// </summary>
        private List<Mesh> _arrowMeshes = new List<Mesh>();

        /// <summary>
        /// Local endpoints for the guide arrows, set by SetGuideValues; they must be set before
        /// AddArrows or both stay Vector3.zero.
        /// </summary>
        private Vector3 _guideStart;
        private Vector3 _guideEnd;

        #region MonoBehaviour
        private void Awake()
        {
            MoveTexts();
            CreateContent();
        }

        private void Update()
        {
            AnimateGuideArrows();
        }

        private void OnDestroy()
        {
            _armatures.ForEach(a => WorldClock.Clock.Remove(a));
        }
        #endregion

        #region Private / moving texts
        private void MoveTexts()
        {
            // Both texts take the tracing text's original y and z, and only x changes. The tracing
            // text sits 2.7 units inside the left edge and the collectibles text 3.2 units inside
            // the right edge.
            var y = _transformTextTracing.localPosition.y;
            var z = _transformTextTracing.localPosition.z;
            _transformTextTracing.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 2.7f, y, z);
            _transformTextCollectibles.localPosition = new Vector3(ViewValues.ViewWidthHalf - 3.2f, y, z);
        }
        #endregion

        #region Private / Creating Content
        private void CreateContent()
        {
            CreateBackground();
            CreateTracing();
            CreateArmatures();
            CreateThings();
        }

        private void CreateBackground()
        {
            // The span runs from -ViewWidthHalf to 2*ViewWidthHalf, three half-widths. A half
            // width of 10 gives 30 stripes, each 1 unit wide.
            var LinesBackground = LinesBackgroundUtil.CreateLinesBackground(
                xStart: -ViewValues.ViewWidthHalf,
                xEnd: ViewValues.ViewWidthHalf * 2,
                lineWidth: 1,
                colorFirst: ColorUtil.FromHex("41d9a6"),
                colorSecond: ColorUtil.FromHex("34cf95"));
            LinesBackground.transform.SetParent(transform, false);
            // A z of 100 is the largest used here; the other content sits between 0 and 20.
            LinesBackground.transform.localPosition = new Vector3(0, 0, 100);
        }

        private void CreateTracing()
        {
            CreatePaper();
        }

        private void CreatePaper()
        {
            var paper = PaperViewUtil.CreatePaper(transform, 20, 4);
            paper.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // Uses the same x as the tracing text, so the paper lines up under it.
            paper.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 2.7f, 0, 20);
        }

        private void SetGuideValues()
        {
            _guideStart = new Vector3(-ViewValues.ViewWidthHalf + 1.59f, 0.9f, 16);
            _guideEnd = new Vector3(-ViewValues.ViewWidthHalf + 2.03f, -0.8f, 16);
        }

        private void AddArrows()
        {
            GuideViewUtil.CreateGuideArrows(_guideStart, _guideEnd, 0.5f, transform, _arrowMeshes);
        }

        private void AnimateGuideArrows()
        {
            GuideViewUtil.AnimateGuideArrows(_arrowMeshes);
        }

        private void CreateArmatures()
        {
            // Depths of 0, 2, 4 and 6 keep the four letters apart on z. The small z rotations tilt
            // each one differently.
            CreateCollectibleArmature("H", new Vector3(ViewValues.ViewWidthHalf - 8.2f, -3, 0), Quaternion.Euler(0, 0, 10));
            CreateCollectibleArmature("Q", new Vector3(ViewValues.ViewWidthHalf - 5.7f, -2.0f, 2), Quaternion.Euler(0, 0, -10));
            CreateCollectibleArmature("V", new Vector3(ViewValues.ViewWidthHalf - 3.0f, -1.4f, 4), Quaternion.Euler(0, 0, 5));
            CreateCollectibleArmature("B", new Vector3(ViewValues.ViewWidthHalf - 4.2f, 1.7f, 6), Quaternion.Euler(0, 0, 15));
        }

        private void CreateCollectibleArmature(string letter, Vector3 position, Quaternion rotation)
        {
            // Letter "H" loads from CollectiblesDirectory + "H/" under the name "H".
            var armature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + letter + "/", letter);
            // SetParent keeps the world position, which is why local position, rotation and scale
            // are assigned after the armature is parented.
            armature.Display.UnityTransform.SetParent(transform);
            // Jumps to the first frame of "anim" before playing, so it starts from a known pose.
            armature.GoFirstFrame("anim");
            armature.Animation.GotoAndPlay("anim");
            _armatures.Add(armature);
            armature.Display.UnityTransform.localPosition = position;
            armature.Display.UnityTransform.localRotation = rotation;
            armature.Display.UnityTransform.localScale = new Vector3(0.5f, 0.5f, 1);
        }

        private void CreateThings()
        {
            // All stationery sits at z 13 or 14, and each item gets its own position and angle
            // near the tracing area.
            CreateRuler();
            CreateRubber();
            CreatePencil();
            CreateMarker();
            CreateMarkerCap();
        }

        private void CreateRuler()
        {
            var ruler = RulerViewUtil.CreateRuler();
            ruler.transform.SetParent(transform, false);
            ruler.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 0.2f, 3.5f, 14);
            ruler.transform.localEulerAngles = new Vector3(0, 0, 16);
        }

        private void CreateRubber()
        {
            var rubber = RubberViewUtil.CreateRubber(new Vector2(0.05f, -0.1f));
            rubber.transform.SetParent(transform, false);
            rubber.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 1.8f, 2.8f, 13);
            rubber.transform.localEulerAngles = new Vector3(0, 0, -15);
        }

        private void CreatePencil()
        {
            var pencil = PencilViewUtil.CreatePencil(ColorPencilBase, ColorPencilSecond, new Vector2(-0.1f, 0));
            pencil.transform.SetParent(transform, false);
            pencil.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf - 0.2f, -2.0f, 13);
            pencil.transform.localEulerAngles = new Vector3(0, 0, 120);
        }

        private void CreateMarker()
        {
            var marker = MarkerViewUtil.CreateMarker(new Vector2(0.08f, -0.1f));
            marker.transform.SetParent(transform, false);
            marker.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 4.9f, -6, 13);
            marker.transform.localEulerAngles = new Vector3(0, 0, 340);
        }

        private void CreateMarkerCap()
        {
            var markerCap = MarkerCapViewUtil.CreateMarkerCap(new Vector2(0.08f, -0.08f));
            markerCap.transform.SetParent(transform, false);
            markerCap.transform.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 8.2f, -4.4f, 13);
            markerCap.transform.localEulerAngles = new Vector3(0, 0, 320);
        }
        #endregion
    }
}
