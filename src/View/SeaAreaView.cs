/*
 * Sea area view built on BaseAreaView. It supplies the area's layout tables: ten animals with
 * index-matched names, positions, scales, collider sizes and offsets, plus per-layer speed and
 * duration values. It also provides scroll offsets and the Sea area type. On start it runs the
 * base start, then one second later creates the seaweed armature and plays its Action1 clip. The
 * current position is read from the front layer's local x.
 */
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.View.Utils; 

namespace Velterel.View
{
    public class SeaAreaView : BaseAreaView
    {
        [SerializeField] private ArmatureContainer _weedAnimation;

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters);
            // The coroutine starts right after the base StartWith returns, so the weed appears one
            // second later.
            StartCoroutine(CreateWeed());
        }

        System.Collections.IEnumerator CreateWeed()
        {
            yield return new WaitForSeconds(1f);

            _weedAnimation.CreateSelectedArmature();
            // Apart from the clip name, the only argument that differs from the preview's action
            // call is the fourth, 1000 here instead of NaN.
            _weedAnimation.Animation.GotoAndPlay("Action1",
                                                    -1f,
                                                    -1f,
                                                    1000,
                                                    0,
                                                    null,
                                                    "sameLayerAndGroup",
                                                    true,
                                                    true,
                                                    true,
                                                    false,
                                                    string.Empty);
        }

        /// <summary>
        /// These are the same ten names, in the same order, as in SeaAreaViewNew, and every
        /// per-animal table below follows this index order.
        /// </summary>
        protected override string[] AnimalNames
        {
            get { return new string[] {
                BoneAnimations.Names.SeaDolphin,
                BoneAnimations.Names.SeaSeaHorse,
                BoneAnimations.Names.SeaSwordFish,
                BoneAnimations.Names.SeaStar,
                BoneAnimations.Names.SeaCrab,
                BoneAnimations.Names.SeaTurtle,
                BoneAnimations.Names.SeaBlowFish,
                BoneAnimations.Names.SeaShark,
                BoneAnimations.Names.SeaOctopus,
                BoneAnimations.Names.SeaStingray
            }; }
        }

        /// <summary>
        /// X runs from 0.82 to 130.5. Against SeaAreaViewNew, each entry sits about 15.7 to 16.6
        /// further right, and the last animal has z -3 instead of 0.
        /// </summary>
        protected override Vector3[] AnimalPositions
        {
            get { return new Vector3[] {
                new Vector3(00.82f, 05.50f, 0f),
                new Vector3(21.20f, 02.72f, 0f),
                new Vector3(38.10f, -0.03f, 1f),
                new Vector3(50.50f, -1.35f, 0f),
                new Vector3(59.82f, 04.18f, 0f),
                new Vector3(73.40f, 04.80f, 0f),
                new Vector3(90.78f, -0.78f, -1f),
                new Vector3(103.80f, 0.49f, 0f),
                new Vector3(117.53f, -0.20f, 0f),
                new Vector3(130.50f, 0.17f, -3f)
            }; }
        }

        /// <summary>
        /// Identical to the scales in SeaAreaViewNew.
        /// </summary>
        protected override Vector3[] AnimalScales
        {
            get { return new Vector3[] {
                new Vector3(1f, 1f, 1f),
                new Vector3(.8f, .8f, 1f),
                new Vector3(1f, 1f, 1f),
                new Vector3(.8f, .8f, 1f),
                new Vector3(.9f, .9f, 1f),
                new Vector3(1f, 1f, 1f),
                new Vector3(1f, 1f, 1f),
                new Vector3(1f, 1f, 1f),
                new Vector3(1f, 1f, 1f),
                new Vector3(1f, 1f, 1f)
            }; }
        }

        protected override Vector2[] AnimalColliderSize
        {
            get
            {
                return new Vector2[]{
                    new Vector2(7.14f,3.8f),
                    new Vector2(3.83f,6.06f),
                    new Vector2(7.09f,3.05f),
                    new Vector2(4.74f,3.78f),
                    new Vector2(4.65f,3.58f),
                    new Vector2(4.41f,2.2f),
                    new Vector2(4.12f,2.47f),
                    new Vector2(6.8f,3.4f),
                    new Vector2(5.45f,6.61f),
                    new Vector2(6.34f,2.43f)
                };
            }
        }

        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new Vector2[]
                {
                    new Vector2(10f,-6.67f),
                    new Vector2(3.06f,-3.77f),
                    new Vector2(-0.94f,-0.02f),
                    new Vector2(-0.04f,-1.53f),
                    new Vector2(3.98f,-4.26f),
                    new Vector2(3.89f,-4.5f),
                    new Vector2(-0.6f,-1.01f),
                    new Vector2(0,-0.2f),
                    new Vector2(-0.13f,-0.03f),
                    new Vector2(-0.2f,-0.27f)
                };
            }
        }

        /// <summary>
        /// Four entries, matching the four in LayersMoveDuration, so the two tables line up index
        /// for index.
        /// </summary>
        protected override float[] LayersSpeedMultiplier
        {
            get { return new float[] {1f, 1f, .5f, .4f}; }
        }
        protected override float[] LayersMoveDuration
        {
            get { return new float[] {.5f, .5f, .5f, .5f}; }
        }

        protected override bool AnimationsImplemented
        {
            get { return true; }
        }

        /// <summary>
        /// Only the front layer's local x counts as the current position.
        /// </summary>
        protected override float GetCurrentPosition()
        {
            return _layerFront.localPosition.x;
        }

        protected override float GetXOffset()
        {
            return 13.3f;
        }

        /// <summary>
        /// 33 here against 38.95 in SeaAreaViewNew, while GetXOffset is 13.3 in both.
        /// </summary>
        protected override float GetFairOffset()
        {
            return 33f;
        }

        protected override Area GetAreaType()
        {
            return Area.Sea;
        }
    }
}
