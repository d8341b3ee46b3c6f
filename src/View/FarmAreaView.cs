/*
 * Supplies the farm area's data to BaseAreaView: ten animal animation names, each with a position,
 * scale, collider size and collider offset at the same index, plus four per-layer speed
 * multipliers and four move durations. The overrides report the area as Farm, read the current
 * scroll position from the front layer's local x, and fix the X and fair offsets. Every array
 * getter allocates a new array on each access. OnScrolled adds nothing to the base behaviour.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using DG.Tweening;
using Velterel.Constants;
using Velterel.Model;

namespace Velterel.View
{
    public class FarmAreaView : BaseAreaView
    {
        protected override string[] AnimalNames
        {
            get
            {
				return new string[] {
					BoneAnimations.Names.FarmCow,
					BoneAnimations.Names.FarmChicken,
					BoneAnimations.Names.FarmHorse,
					BoneAnimations.Names.FarmSheep,
					BoneAnimations.Names.FarmChick,
					BoneAnimations.Names.FarmPeacock,
					BoneAnimations.Names.FarmDuckling,
					BoneAnimations.Names.FarmRooster,
					BoneAnimations.Names.FarmPig,
					BoneAnimations.Names.FarmPigeon
                };
            }
        }

		protected override Vector3[] AnimalPositions
        {
            get
            {
                // Positions run from x 5.64 to 117.8, all at z 0. Each x differs from
                // FarmAreaViewNew's; the first is 14.09 further right (5.64 against -8.45).
                return new Vector3[] {
                    new Vector3 (5.64f, 3.71f, 0),
                    new Vector3 (21.63f, -0.87f, 0),
                    new Vector3 (28.7f, 4.45f, 0),
                    new Vector3 (43.8f, 0.6f, 0),
                    new Vector3 (54.5f, -1.5f, 0),
                    new Vector3 (70f, -0.5f, 0),
                    new Vector3 (82f, -1.6f, 0),
                    new Vector3 (95f, 0f, 0),
                    new Vector3 (104.5f, 0.3f, 0),
                    new Vector3 (117.8f, -0.75f, 0)
                };
            }
        }

        protected override Vector3[] AnimalScales
        {
            get
            {
				return new Vector3[] {
					new Vector3 (1f, 1f, 1f),
					new Vector3 (0.7f, 0.7f, 1f),
					new Vector3 (0.7f, 0.7f, 1f),
					new Vector3 (0.8f, 0.8f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (0.6f, 0.6f, 1f),
					new Vector3 (0.5f, 0.5f, 1f),
					new Vector3 (0.7f, 0.7f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (0.7f, 0.7f, 1f)
                };
            }
        }

        protected override Vector2[] AnimalColliderSize
        {
            get
            {
                // This matches FarmAreaViewNew except for the third entry, which is 10.54 by 9.38
                // here against 10.54 by 8 there; its offset below also differs (-7.87 against
                // -8.6).
                return new Vector2[] {
                    new Vector2 (7.05f, 5.13f),
                    new Vector2 (5.23f, 6.29f),
                    new Vector2 (10.54f, 9.38f),
                    new Vector2 (5.82f, 4.94f),
                    new Vector2 (2.16f, 2.6f),
                    new Vector2 (7.54f, 7.31f),
                    new Vector2 (5.59f, 5.35f),
                    new Vector2 (6.68f, 5.51f),
					new Vector2 (5.15f, 3.53f),
                    new Vector2 (6.38f, 5.34f)
                };
            }
        }

        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new Vector2[] {
                    new Vector2 (4.2f, -3.97f),
                    new Vector2 (-0.33f, 0.54f),
                    new Vector2 (7.09f, -7.87f),
                    new Vector2 (2.6f, -2.1f),
                    new Vector2 (3.3f, 0.12f),
                    new Vector2 (0.4f, -0.02f),
                    new Vector2 (0.1f, 0.43f),
                    new Vector2 (-2.79f, -0.6f),
					new Vector2 (0.4f, -0.26f),
                    new Vector2 (-0.78f, 0.44f)
                };
            }
        }

        protected override float[] LayersSpeedMultiplier
        {
            get
            {
                // There are four entries, as many as LayersMoveDuration holds; only the fourth is
                // scaled, to 0.6.
                return new float[] { 1f, 1f, 1f, 0.6f };
            }
        }

        protected override float[] LayersMoveDuration
        {
            get
            {
                return new float[] { 0.5f, 0.5f, 0.5f, 0.5f };
            }
        }

        protected override bool AnimationsImplemented
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The front layer's local x stands for the whole area's scroll position, so moving other
        /// layers alone doesn't change this value.
        /// </summary>
        protected override float GetCurrentPosition()
        {
            return _layerFront.localPosition.x;
        }

        /// <summary>
        /// This is 35.9 here against 37.25 in FarmAreaViewNew.GetFairOffset; the two classes keep
        /// separate values.
        /// </summary>
        protected override float GetFairOffset()
        {
            return 35.9f;
        }

        protected override float GetXOffset()
        {
            return 11.95f;
        }

        /// <summary>
        /// Forwards to the base unchanged, so scroll completion behaves as it does in BaseAreaView.
        /// </summary>
        protected override void OnScrolled()
        {
            base.OnScrolled();
        }

        protected override Area GetAreaType()
        {
            return Area.Farm;
        }
    }
}
