/*
 * Supplies BaseAreaView with the ice area's layout: ten animal names with positions, scales and
 * collider data, four per-layer speed multipliers and durations, and fixed offsets. Names, scales
 * and collider data match IceAreaViewNew, but the positions and fair offset differ, so edits to
 * shared values must be made in both views. Each getter builds a new array on every call.
 */
using Velterel.Constants;
using Velterel.Model;
using UnityEngine;

namespace Velterel.View
{
    public class IceAreaView : BaseAreaView
    {
        protected override string[] AnimalNames
        {
            get
            {
                // The seal comes first and the penguin last. The position, scale and collider
                // arrays follow this order.
                return new[]
                {
                    BoneAnimations.Names.IceSeal,
                    BoneAnimations.Names.IceSnowshoeHare,
                    BoneAnimations.Names.IceReindeer,
                    BoneAnimations.Names.IceArcticFox,
                    BoneAnimations.Names.IceSeaLion,
                    BoneAnimations.Names.IcePolarBear,
                    BoneAnimations.Names.IceWhale,
                    BoneAnimations.Names.IceOrca,
                    BoneAnimations.Names.IceWalrus,
                    BoneAnimations.Names.IcePenguin
                };
            }
        }

        protected override Vector3[] AnimalPositions
        {
            get
            {
                // Every animal sits at z = -5, with y between 19.9 and 26.7 and x rising from
                // 26.86 to 137.61.
                return new[]
                {
                    new Vector3(26.86f, 21f, -5f),
                    new Vector3(32.2f, 23.9f, -5f),
                    new Vector3(42.67f, 24.2f, -5f),
                    new Vector3(58.2f, 23.6f, -5f),
                    new Vector3(73.13f, 19.9f, -5f),
                    new Vector3(79.96f, 26.64f, -5f),
                    new Vector3(93.3f, 26.7f, -5f),
                    new Vector3(107.24f, 24.2f, -5f),
                    new Vector3(124.65f, 20.2f, -5f),
                    new Vector3(137.61f, 22.25f, -5f)
                };

            }
        }

        protected override Vector3[] AnimalScales
        {
            get
            {
                // The seal's negative x scale mirrors it horizontally. The reindeer is the
                // smallest at 0.35.
                return new[]
                {
                    new Vector3(-0.5f, 0.5f, 1),
                    new Vector3(0.7f, 0.7f, 1),
                    new Vector3(0.35f, 0.35f, 1),
                    new Vector3(0.6f, 0.6f, 1),
                    new Vector3(0.7f, 0.7f, 1),
                    new Vector3(0.8f, 0.8f, 1),
                    new Vector3(0.8f, 0.8f, 1),
                    new Vector3(0.6f, 0.6f, 1),
                    new Vector3(0.7f, 0.7f, 1),
                    new Vector3(0.8f, 0.8f, 1)
                };

            }
        }

        protected override Vector2[] AnimalColliderSize
        {
            get
            {
                // The reindeer's 14 by 14 box is the largest. These sizes are identical to
                // IceAreaViewNew.
                return new[] {
                    new Vector2(8.5f, 7.76f),
                    new Vector2(3.1f, 5.08f),
                    new Vector2(14f, 14f),
                    new Vector2(5.6f, 5.44f),
                    new Vector2(8.16f, 6.28f),
                    new Vector2(6.85f, 4.97f),
                    new Vector2(8.27f, 5.29f),
                    new Vector2(10.12f, 6.49f),
                    new Vector2(7.69f, 3.97f),
                    new Vector2(3.95f, 3.95f),
                };
            }
        }
        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new[]
                {
                    new Vector2(4.75f, -3.66f),
                    new Vector2(3.85f, -4.03f),
                    new Vector2(11.79f, -7.16f),
                    new Vector2(3.97f, -3.97f),
                    new Vector2(-0.75f, 0.32f),
                    new Vector2(7.95f, -5.73f),
                    new Vector2(6.66f, -5.9f),
                    new Vector2(6.55f, -5.04f),
                    new Vector2(-0.65f, 0.66f),
                    new Vector2(-0.47f, -1.48f),
                };

            }

        }
        /// <summary>
        /// One multiplier per layer, four in all, falling from 1 to 0.25. For example, a layer at
        /// 0.25 moves a quarter as far as one at 1.
        /// </summary>
        protected override float[] LayersSpeedMultiplier
        {
            get {
                return new[] {1f, 0.9f, 0.5f, 0.25f};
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
            // Same 14.2 as IceAreaViewNew.
            return 14.2f;
        }

        protected override float GetFairOffset()
        {
            // 35.9 here versus 36.65 in IceAreaViewNew.
            return 35.9f;
        }

        /// <summary>
        /// Tags this view as the ice area.
        /// </summary>
        protected override Area GetAreaType()
        {

            return Area.Ice;

        }
    }
}
