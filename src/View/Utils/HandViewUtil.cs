/*
 * Shows a hand hint that slides in, then wiggles diagonally until goTarget is touched, after which
 * it hides the hand and invokes the callback. The touch listener is attached only once the 0.3
 * second slide-in ends, so earlier taps are not reported.
 */
using Velterel.Constants;
using Velterel.View.Components;
using UnityEngine;
using System;
using DG.Tweening;

namespace Velterel.View.Utils
{
	public static class HandViewUtil
	{
		#region Public methods

		public static void WaitForTouch(GameObject goTarget, Transform root, Action OnTouched)
		{
			var hand = ViewUtil.CreateSimpleMesh("Hand", MeshPathes.Common.Hand, root);
			hand.transform.localPosition = new Vector3(ViewValues.ViewWidthHalf, ViewValues.ViewHeightHalf, -3f);

			hand.transform.DOLocalMove(new Vector3(3f, 1f, -3f), 0.3f).OnComplete(() =>
			{
				// Create the hint sequence
				Sequence hintSequence = DOTween.Sequence();
				// Read after the slide-in, so the wiggle loops around (3, 1, -3); one loop lasts
				// 0.6 seconds.
				var localPosition = hand.transform.localPosition;
				hintSequence.Insert(0f, hand.transform.DOLocalMoveX(localPosition.x + 0.5f, 0.3f).SetEase(Ease.Linear)); // Hand to the right
				hintSequence.Insert(0f, hand.transform.DOLocalMoveY(localPosition.y - 0.5f, 0.3f).SetEase(Ease.Linear));
				hintSequence.Insert(0.3f, hand.transform.DOLocalMoveX(localPosition.x, 0.3f).SetEase(Ease.Linear)); // Hand to the left
				hintSequence.Insert(0.3f, hand.transform.DOLocalMoveY(localPosition.y, 0.3f).SetEase(Ease.Linear));

				hintSequence.SetLoops(-1); // Infinitely loops the sequence until the player taps
				var touchDispatcher = goTarget.AddComponent<TouchDispatcher>();
				touchDispatcher.OnTouched = (obj, time, touchesCount) =>
				{
					touchDispatcher.enabled = false;
					hintSequence.Kill();
					// The hand is only deactivated, and the dispatcher stays on goTarget in a
					// disabled state.
					hand.SetActive(false);
					OnTouched();
				};
			});
		}

		#endregion Public methods
	}
}
