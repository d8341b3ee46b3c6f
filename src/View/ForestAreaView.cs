/*
 * Supplies the forest area's data to BaseAreaView: ten animal names with per-index position, scale
 * and collider data, four layer speed multipliers and durations, the Forest area type, fixed X,
 * layers-X and fair offsets, and the front layer's local x as the current position. It also moves
 * the Lake object under the middle anchor twice, once after base.StartWith and again after
 * base.OnMainMenuDataComplete, each time to its own fixed position. Both placements run after the
 * base call, so each is the last position that handler assigns.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using DG.Tweening;
using Velterel.Constants;
using Velterel.Model;

namespace Velterel.View
{
	public class ForestAreaView : BaseAreaView
	{
		public override void StartWith (BaseViewUI viewUI, object parameters)
		{
			// Base setup runs before the Lake is placed, so the fixed position below is the last
			// one StartWith assigns.
			base.StartWith (viewUI, parameters);

			// Transform.Find looks up a child by name and returns null when there is none, so a
			// missing LayerMiddle or Lake skips the placement without throwing.
			var anchorMiddleTransform = _anchorMiddle.Find("LayerMiddle");
			if (anchorMiddleTransform != null)
			{
				var lakeTransform = anchorMiddleTransform.Find("Lake");
				if(lakeTransform != null)
				{
					// This is the start-time Lake position at z 5; OnMainMenuDataComplete later
					// replaces it with y -4.13 and z 4.
					lakeTransform.localPosition = new Vector3 (14.92f, -2.5f, 5f);
				}
			}
		}

        protected override string[] AnimalNames
        {
            get
            {
                return new string[] {
					BoneAnimations.Names.ForestOwl,
					BoneAnimations.Names.ForestBeaver,
					BoneAnimations.Names.ForestFox,
					BoneAnimations.Names.ForestDeer,
					BoneAnimations.Names.ForestWoodpecker,
					BoneAnimations.Names.ForestPanda,
					BoneAnimations.Names.ForestSkunk,
					BoneAnimations.Names.ForestRaccoon,
					BoneAnimations.Names.ForestKoala,
					BoneAnimations.Names.ForestBat
                };
            }
        }

        protected override Vector3[] AnimalPositions
        {
            get
            {
                // X spans -1.65 to 150. The first, second and eighth animals sit at z 0 and the
                // rest at z -5, the same depth pattern as ForestAreaViewNew with shifted
                // coordinates (the third x is 33.78 here against 31 there).
                return new Vector3[] {
                    new Vector3 (-1.65f, 0.33f, 0f),
                    new Vector3 (19.68f, -2.9f, 0f),
                    new Vector3 (33.78f, -2.74f, -5f),
                    new Vector3 (47f, 2.2f, -5f),
                    new Vector3 (64.55f, 1.98f, -5f),
                    new Vector3 (80f, 2f, -5f),
                    new Vector3 (97.55f, 1f, -5f),
                    new Vector3 (117f, -2.7f, 0f),
                    new Vector3 (133.18f, -1f, -5f),
                    new Vector3 (150f, 0.72f, -5f)
                };
            }
        }

        protected override Vector3[] AnimalScales
        {
            get
            {
                return new Vector3[] {
                    new Vector3 (0.6f, 0.6f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f),
                    new Vector3 (0.5f, 0.5f, 1f),
                    new Vector3 (0.78f, 0.78f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f),
                    new Vector3 (0.8f, 0.8f, 1f),
                    new Vector3 (0.7f, 0.7f, 1f)
                };
            }
        }

        protected override Vector2[] AnimalColliderSize
        {
            get
            {
                return new Vector2[] {
                    new Vector2 (4.56f, 6.34f),
                    new Vector2 (5.64f, 4.98f),
                    new Vector2 (6.04f, 5.64f),
                    new Vector2 (10.75f, 11.5f),
                    new Vector2 (3.52f, 5.23f),
                    new Vector2 (6.07f, 6.78f),
                    new Vector2 (5.85f, 4.95f),
                    new Vector2 (4.42f, 5.12f),
                    new Vector2 (5.3f, 4.79f),
                    new Vector2 (3.53f, 5.4f)
                };
            }
        }

        protected override Vector2[] AnimalColliderOffset
        {
            get
            {
                return new Vector2[] {
                    new Vector2 (4.02f, -3.92f),
                    new Vector2 (-3.91f, -0.79f),
                    new Vector2 (-0.26f, 0.2f),
                    new Vector2 (8.12f, -7.69f),
                    new Vector2 (4.58f, -4.21f),
                    new Vector2 (5.57f, -6.63f),
                    new Vector2 (3.89f, -4.9f),
                    new Vector2 (-0.16f, 0.19f),
                    new Vector2 (0.36f, -0.3f),
                    new Vector2 (0.065f, -2.46f)
                };
            }
        }

		protected override float[] LayersSpeedMultiplier
		{
			get
			{
				// Farm scales only its fourth layer (0.6); Forest scales both the third and the
				// fourth.
				return new float[] { 1f, 1f, 0.5f, 0.2f };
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

        protected override float GetCurrentPosition()
        {
            return _layerFront.localPosition.x;
        }

        protected override float GetXOffset()
        {
            return 16.6f;
        }

        protected override void OnScrolled()
        {
			base.OnScrolled ();
        }

        protected override Area GetAreaType()
        {
            return Area.Forest;
        }

		/// <summary>
		/// Farm and Home don't override this, so they keep the base value.
		/// </summary>
		protected override float GetLayersXOffset()
		{
			return 1.98f;
		}

		protected override float GetFairOffset()
		{
			return 35.7f;
		}

		/// <summary>
		/// Runs after the base handler and moves the Lake from its StartWith position (y -2.5, z 5)
		/// to y -4.13, z 4; x stays 14.92.
		/// </summary>
		protected override void OnMainMenuDataComplete()
		{
			base.OnMainMenuDataComplete();

			var anchorMiddleTransform = _anchorMiddle.Find("LayerMiddle");
			if (anchorMiddleTransform != null)
			{
				var lakeTransform = anchorMiddleTransform.Find("Lake");
				if(lakeTransform != null)
				{
					lakeTransform.localPosition = new Vector3 (14.92f, -4.13f, 4f);
				}
			}
		}
	}
}
