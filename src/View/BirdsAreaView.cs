/*
 * Supplies the birds area's per-animal and per-layer data to BaseAreaView through overridden
 * properties and methods. The five animal arrays line up by index, so entry i of names, positions,
 * scales, collider sizes and collider offsets all describe the same animal. Each array holds ten
 * entries, matching MAX_ANIMALS in the menu view. Every getter builds a new array on each access.
 */
using UnityEngine;
using Velterel.Constants;
using Velterel.Model;

namespace Velterel.View
{

    public class BirdsAreaView : BaseAreaView
    {

        /// <summary>
        /// Index 0 is the home parrot, followed by nine birds. For example, index 4 is the crow,
        /// placed at x 59.00 with scale 0.60.
        /// </summary>
        protected override string[] AnimalNames
        {
            get
            {
                return new string[] {   BoneAnimations.Names.HomeParrot,
                                        BoneAnimations.Names.BirdsFlamingo,
                                        BoneAnimations.Names.BirdsHeron,
                                        BoneAnimations.Names.BirdsCondor,
                                        BoneAnimations.Names.BirdsCrow,
                                        BoneAnimations.Names.BirdsPelican,
                                        BoneAnimations.Names.BirdsEagle,
                                        BoneAnimations.Names.BirdsToucan,
                                        BoneAnimations.Names.BirdsHawk,
                                        BoneAnimations.Names.BirdsSeagull,
                                        };
            }
        }
        /// <summary>
        /// The x value rises at each index, from 9.73 to 123.76. z is -5 for every animal except
        /// the flamingo at index 1, which is at 0.
        /// </summary>
        protected override Vector3[] AnimalPositions
        {
            get
            {
                return new Vector3[]
                {
                    new Vector3(9.73f, -1.9f, -5),
                    new Vector3(21.56f, -0.95f, 0),
                    new Vector3(34.40f, 1.65f, -5),
                    new Vector3(45.74f, 3.75f, -5),
                    new Vector3(59.00f, 2.98f, -5),
                    new Vector3(68.66f, 5.06f, -5),
                    new Vector3(83.80f, 1.40f, -5),
                    new Vector3(98.58f, 2.6f, -5),
                    new Vector3(113.97f, -0.02f,-5),
                    new Vector3(123.76f, 1.18f, -5),
                };
            }
        }
        /// <summary>
        /// Each animal has one uniform value for x and y, and z stays at 1.
        /// </summary>
        protected override Vector3[] AnimalScales
        {
            get
            {
                return new Vector3[]
                {
                    new Vector3(0.90f, 0.90f, 1f),
                    new Vector3(0.70f, 0.70f, 1f),
                    new Vector3(0.55f, 0.55f, 1f),
                    new Vector3(0.45f, 0.45f, 1f),
                    new Vector3(0.60f, 0.60f, 1f),
                    new Vector3(0.80f, 0.80f, 1f),
                    new Vector3(0.70f, 0.70f, 1f),
                    new Vector3(0.60f, 0.60f, 1),
                    new Vector3(0.70f, 0.70f, 1f),
                    new Vector3(0.65f, 0.65f, 1f),
                };
            }
        }
        /// <summary>
        /// Size of each animal's collider, in the same index order; the toucan at index 7 has the
        /// largest, 11.8 by 11.8.
        /// </summary>
        protected override Vector2[] AnimalColliderSize { get {
                return new Vector2[]
             {
                 new Vector2(3.73f, 2.95f),
                 new Vector2(5.45f, 7.53f),
                 new Vector2(5.91f, 4.83f),
                 new Vector2(5.84f, 8.070f),
                 new Vector2(6.60f, 4.96f),
                 new Vector2(6.32f, 4.76f),
                 new Vector2(5.67f, 6.31f),
                 new Vector2(11.8f, 11.8f),
                 new Vector2(5.82f, 6.31f),
                 new Vector2(5.55f, 4.98f),
             }; } }
        /// <summary>
        /// Collider offsets in the same order; for example, the condor at index 3 is shifted by
        /// 4.17 and -5.97.
        /// </summary>
        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new Vector2[]
                {
                    new Vector2(-0.82f, 0.02f),
                    new Vector2(1.18f, -0.59f),
                    new Vector2(0.10f, -0.92f),
                    new Vector2(4.17f, -5.97f),
                    new Vector2(3.80f, -3.81f),
                    new Vector2(7.24f, -5.75f),
                    new Vector2(3.92f, -2.30f),
                    new Vector2(6.17f, -5.46f),
                    new Vector2(-1.41f, -0.18f),
                    new Vector2(2.66f, -4.59f),
                };
            }
        }

        /// <summary>
        /// One entry per layer: the first three layers use a multiplier of 1 and the fourth uses
        /// 0.3.
        /// </summary>
        protected override float[] LayersSpeedMultiplier
        {
            get
            {
                return new float[]
                {
                    1f, 1f, 1f, 0.3f
                };
            }
        }
        /// <summary>
        /// Each of the four layers gets the same move duration of 0.5.
        /// </summary>
        protected override float[] LayersMoveDuration { get { return new float[] { 0.5f, 0.5f, 0.5f, 0.5f }; } }

        protected override bool AnimationsImplemented { get { return true; } }
        protected override float GetCurrentPosition()
        {
            // The current position is the front layer's local x.
            return _layerFront.localPosition.x;
        }

        /// <summary>
        /// Fixed values returned as they are to BaseAreaView: x offset 13, fair offset 36.1, and
        /// layers x offset 0.46.
        /// </summary>
        protected override float GetXOffset()
        {
            return 13f;
        }

        protected override float GetFairOffset()
        {
            return 36.1f;
        }

        protected override Area GetAreaType()
        {
            // Identifies this view as the birds area.
            return Area.Birds;
        }

        protected override float GetLayersXOffset()
        {
            return 0.46f;
        }
    }
}
