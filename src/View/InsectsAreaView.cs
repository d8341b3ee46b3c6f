/*
 * Supplies BaseAreaView with the insects area's layout: ten animal names with positions, scales
 * and collider data, four per-layer speed multipliers and durations, and fixed offsets. Names,
 * scales and collider data match InsectsAreaViewNew, but the positions and both scalar offsets
 * differ, so edits to shared values belong in both views. Each getter builds a new array on every
 * call.
 */
using Velterel.Constants;
using Velterel.Model;
using UnityEngine;

namespace Velterel.View
{
    public class InsectsAreaView : BaseAreaView
    {
        protected override string[] AnimalNames
        {
            get
            {
                // The bee comes first and the centipede last. The position, scale and collider
                // arrays follow this order.
                return new[]
                {
                    BoneAnimations.Names.InsectsBee,
                    BoneAnimations.Names.InsectsGrasshopper,
                    BoneAnimations.Names.InsectsMosquito,
                    BoneAnimations.Names.InsectsFly,
                    BoneAnimations.Names.InsectsDragonfly,
                    BoneAnimations.Names.InsectsAnt,
                    BoneAnimations.Names.InsectsBeetle,
                    BoneAnimations.Names.InsectsCricket,
                    BoneAnimations.Names.InsectsSpider,
                    BoneAnimations.Names.InsectsCentipede
                };
            }
        }

        protected override Vector3[] AnimalPositions
        {
            get
            {
                // Only the centipede sits at z = -5. The others stay at z = 0 as x rises from
                // 7.045 to 119.1.
                return new[]
                {
                    new Vector3(7.045f, 4.43f, 0),
                    new Vector3(26.76f, 0.62f, 0),
                    new Vector3(34.8f, 3.11f, 0),
                    new Vector3(48.4f, 3.8f, 0),
                    new Vector3(65.17f, -0.75f, 0),
                    new Vector3(81.33f, 1.2f, 0),
                    new Vector3(92f, 0.4f, 0),
                    new Vector3(104.8f, 1.24f, 0),
                    new Vector3(119.1f, 1.32f, 0),
                    new Vector3(134.3f, 0f, -5)
                };
            }
        }

        protected override Vector3[] AnimalScales
        {
            get
            {
                // The centipede's x scale of -0.5 mirrors it horizontally at half size. The
                // mosquito, fly, dragonfly and spider are scaled down evenly.
                return new[]
                {
                    new Vector3(1f, 1f, 1),
                    new Vector3(1f, 1f, 1),
                    new Vector3(0.7f, 0.7f, 1),
                    new Vector3(0.7f, 0.7f, 1),
                    new Vector3(0.8f, 0.8f, 1),
                    new Vector3(1f, 1f, 1),
                    new Vector3(1f, 1f, 1),
                    new Vector3(1f, 1f, 1),
                    new Vector3(0.8f, 0.8f, 1),
                    new Vector3(-0.5f, 0.5f, 1)
                };
            }
        }

        protected override Vector2[] AnimalColliderSize
        {
            get
            {
                // The centipede's 19.18-wide box is the widest. These sizes are identical to
                // InsectsAreaViewNew.
                return new[] {
                    new Vector2(3.69f, 3.3f),
                    new Vector2(4.34f, 3.16f),
                    new Vector2(5.62f, 4.56f),
                    new Vector2(5.19f, 6.29f),
                    new Vector2(6.81f, 4.01f),
                    new Vector2(3.73f, 3.05f),
                    new Vector2(4.67f, 2.66f),
                    new Vector2(4.85f, 2.55f),
                    new Vector2(5.05f, 3.4f),
                    new Vector2(19.18f, 3.28f),
                };
            }
        }


        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new[]
                {
                    new Vector2(4.18f, -3.93f),
                    new Vector2(-1.69f, -0.08f),
                    new Vector2(4.05f, -4.07f),
                    new Vector2(4.51f, -4.47f),
                    new Vector2(-0.18f, 0.35f),
                    new Vector2(-2.7f, -0.82f),
                    new Vector2(-0.2f, -0.59f),
                    new Vector2(0.66f, -1.19f),
                    new Vector2(-0.2f, -3.05f),
                    new Vector2(-0.09f, -0.14f),
                };
            }

        }

        protected override float[] LayersSpeedMultiplier
        {
            get
            {
                // Four per-layer multipliers. The first two layers move at full rate, then 0.8 and
                // 0.5, so the last layer covers half the distance.
                return new[] { 1f, 1f, 0.8f, 0.5f };
            }
        }

        protected override float[] LayersMoveDuration
        {
            get
            {
                // All four layers share a 0.5 s move duration.
                return new[] { 0.5f, 0.5f, 0.5f, 0.5f };
            }
        }

        protected override bool AnimationsImplemented
        {
            // Always true in this view.
            get { return true; }
        }

        /// <summary>
        /// Reads the position from the front layer's local x only.
        /// </summary>
        protected override float GetCurrentPosition()
        {
            return _layerFront.localPosition.x;
        }

        protected override float GetXOffset()
        {
            // 13.5 here versus 13.6 in InsectsAreaViewNew.
            return 13.5f;
        }

        protected override float GetFairOffset()
        {
            // 36 here versus 35.85 in InsectsAreaViewNew.
            return 36f;
        }

        /// <summary>
        /// Tags this view as the insects area.
        /// </summary>
        protected override Area GetAreaType()
        {

            return Area.Insects;

        }
    }
}
