/*
 * Sets up another tutorial page at startup. Awake positions the unlock and waterfall transforms
 * relative to the view's half width and tints the waterfall mesh's vertices a translucent
 * off-white. It then adds a yellow striped background under this transform. OnDestroy removes each
 * armature in _armatures from WorldClock.Clock.
 */
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.TutorialUtils;
using Velterel.View.Utils;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using UnityEngine.UI;

namespace Velterel.View.TutorialSubviews
{
    public class ThirdStep : MonoBehaviour
    {
        [SerializeField]
        private Transform _transformUnlock;
        [SerializeField]
        private Transform _transformBubble;
        [SerializeField]
        private Transform _transformWaterfall;
        [SerializeField]
        private MeshFilter _meshFilterWaterfall;

        private List<Armature> _armatures = new List<Armature>();

        #region MonoBehaviour
        private void Awake()
        {
            MoveThings();
            ChangeWaterFallColor();
            CreateContent();
        }

        private void OnDestroy()
        {
            _armatures.ForEach(a => WorldClock.Clock.Remove(a));
        }
        #endregion

        #region Private / moving things
        private void MoveThings()
        {
            // Unlock goes 2.7 units inside the right edge at z 2; the waterfall goes 2.4 units
            // inside the left edge at z 10.
            _transformUnlock.localPosition = new Vector3(ViewValues.ViewWidthHalf - 2.70f, 3.10f, 2);
            _transformWaterfall.localPosition = new Vector3(-ViewValues.ViewWidthHalf + 2.4f, -2.1f, 10);
        }

        private void ChangeWaterFallColor()
        {
            // An alpha of 152 out of 255 leaves the waterfall about 60% opaque. Reading
            // MeshFilter.mesh gives this filter its own mesh instance, so the recolor stays off
            // the shared asset.
            _meshFilterWaterfall.mesh.ChangeVerticesColor(ColorUtil.FromHex("f8faf5", 152));
        }
        #endregion

        #region Private / Creating Content
        private void CreateContent()
        {
            CreateBackground();
        }

        private void CreateBackground()
        {
            // Same span and stripe width as the other tutorial pages, with only the two yellow
            // shades differing.
            var LinesBackground = LinesBackgroundUtil.CreateLinesBackground(
                xStart: -ViewValues.ViewWidthHalf,
                xEnd: ViewValues.ViewWidthHalf * 2,
                lineWidth: 1,
                colorFirst: ColorUtil.FromHex("fee101"),
                colorSecond: ColorUtil.FromHex("fed501"));
            LinesBackground.transform.SetParent(transform, false);
            LinesBackground.transform.localPosition = new Vector3(0, 0, 100);
        }
        #endregion
    }
}
