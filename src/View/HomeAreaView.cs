/*
 * Supplies the home area's data to BaseAreaView: ten animal names with per-index positions,
 * collider sizes and offsets, and scales that are all 1. Unlike the farm and forest views, it
 * overrides MoveArea to tween the three layers and three anchors itself. GetScrolledCallbacksCount
 * reports how many of those tweens call OnScrolled.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using DG.Tweening;
using Velterel.Constants;
using Velterel.Model;

namespace Velterel.View
{
	public class HomeAreaView : BaseAreaView
	{
		protected override string[] AnimalNames
		{
			get
			{
				return new string[] {
					BoneAnimations.Names.HomeDog,
					BoneAnimations.Names.HomeMouse,
					BoneAnimations.Names.HomeTurtle,
					BoneAnimations.Names.HomeCanary,
					BoneAnimations.Names.HomeRabbit,
					BoneAnimations.Names.HomeCat,
					BoneAnimations.Names.HomeParrot,
					BoneAnimations.Names.HomeSnail,
					BoneAnimations.Names.HomeIguana,
					BoneAnimations.Names.HomeFrog
				};
			}
		}

		protected override Vector3[] AnimalPositions
		{
			get
			{
				// Z is 0 for the first two animals, 3 for the third and 1 for the rest; x runs
				// from -9.72 to 119.14.
				return new Vector3[] {
					new Vector3 (-9.72f, 3.98f, 0),
					new Vector3 (6.5f, 4.5f, 0),
					new Vector3 (24f, -0.4f, 3),
					new Vector3 (39f, 1f, 1),
					new Vector3 (54f, -0.72f, 1),
					new Vector3 (60f, 3.7f, 1),
					new Vector3 (78.74f, 1.17f, 1),
					new Vector3 (93f, 1, 1),
					new Vector3 (104.86f, 3, 1),
					new Vector3 (119.14f, 1.27f, 1)
				};
			}
		}

		protected override Vector3[] AnimalScales
		{
			get
			{
				// Every animal keeps its unscaled size.
				return new Vector3[] {
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f),
					new Vector3 (1f, 1f, 1f)
				};
			}
		}

		protected override Vector2[] AnimalColliderSize
		{
			get
			{
				return new Vector2[] {
					new Vector2 (3.87f, 4.77f),
					new Vector2 (3.08f, 2.2f),
					new Vector2 (3.4f, 2.57f),
					new Vector2 (2.78f, 2.44f),
					new Vector2 (3.57f, 4.88f),
					new Vector2 (4.41f, 4.81f),
					new Vector2 (3.64f, 3.26f),
					new Vector2 (4.15f, 3.28f),
					new Vector2 (4.34f, 2.6f),
					new Vector2 (3.88f, 3.88f)
				};
			}
		}

		protected override Vector2[] AnimalColliderOffset
		{
			get
			{
				return new Vector2[] {
					new Vector2 (6.6f, -4.09f),
					new Vector2 (2.04f, -5.82f),
					new Vector2 (-0.2f, -1.4f),
					new Vector2 (-1.7f, 0.49f),
					new Vector2 (-3.15f, -0.06f),
					new Vector2 (4.23f, -4.32f),
					new Vector2 (-0.94f, -0.13f),
					new Vector2 (-1.82f, -1.92f),
					new Vector2 (0.13f, -1.88f),
					new Vector2 (0.06f, 0.09f)
				};
			}
		}

		protected override float[] LayersSpeedMultiplier
		{
			get
			{
				return new float[] { 1f, 1f, 1f, 1f };
			}
		}

		protected override float[] LayersMoveDuration
		{
			get
			{
				// MoveArea below reads neither this array nor LayersSpeedMultiplier; it uses a
				// fixed 0.5 s and a fixed 1f for every layer.
				return new float[] { 0.5f, 0.5f, 0.5f };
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
		/// Starts six DOTween tweens at once, one per layer and anchor. Each moves local x linearly
		/// over 0.5 s to the target GetNewPosition computes from that transform, the direction and
		/// a factor of 1. Only the two front tweens register OnScrolled, so it fires twice per
		/// scroll, once as each of them completes.
		/// </summary>
		protected override void MoveArea(float newPos, int direction)
		{
			_layerFront.DOLocalMoveX(GetNewPosition(_layerFront, direction, 1f), 0.5f).SetEase(Ease.Linear).OnComplete(OnScrolled);
			_anchorFront.DOLocalMoveX(GetNewPosition(_anchorFront, direction, 1f), 0.5f).SetEase(Ease.Linear).OnComplete(OnScrolled);
			_layerMiddle.DOLocalMoveX(GetNewPosition(_layerMiddle, direction, 1f), 0.5f).SetEase(Ease.Linear);
			_anchorMiddle.DOLocalMoveX(GetNewPosition(_anchorMiddle, direction, 1f), 0.5f).SetEase(Ease.Linear);
			_layerBack.DOLocalMoveX(GetNewPosition(_layerBack, direction, 1f), 0.5f).SetEase(Ease.Linear);
			_anchorBack.DOLocalMoveX(GetNewPosition(_anchorBack, direction, 1f), 0.5f).SetEase(Ease.Linear);
		}

		/// <summary>
		/// This matches the two MoveArea tweens that register OnScrolled, so change both together.
		/// </summary>
		protected override int GetScrolledCallbacksCount()
		{
			return 2;
		}

		protected override float GetCurrentPosition()
		{
			return _layerFront.localPosition.x;
		}

		protected override float GetXOffset()
		{
			return 13.4f;
		}

		protected override float GetFairOffset()
		{
			return 36.8f;
		}

		protected override Area GetAreaType()
		{
			return Area.Home;
		}
	}
}
