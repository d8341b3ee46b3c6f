/*
 * After a 22-second delay, scrolls an image from x = 11.48 to -72.35 in a repeating linear tween.
 * Each pass restarts at the start position and runs faster than the last.
 */
using UnityEngine;
using Velterel.View.Components;
using DG.Tweening;
namespace Velterel.View
{
	public class OfflineFarmView : OfflineSubview
	{
 		private const float IMAGE_START_POS = 11.48f;
		private const float IMAGE_END_POS = -72.35f;
		private const float START_CYCLE_TIME = 5.0f;
		private const float SPEED_UP_FACTOR = 10.0f;
		private const float MIN_CYCLE_TIME = 2.0f;
		private const float DelayRidingTime = 22.0f;

		#region DATA
		[SerializeField] private TouchDispatcher _startButton;
		[SerializeField] private Transform _imageTransform;

		private float _currentCycleTime;

		#endregion DATA

		#region UNO METHODS
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);

			this._startButton.gameObject.SetActive(false);

			this.CallFuncAfterDelay(OfflineFarmView.DelayRidingTime, this.StartRiding);
		}

		private void StartRiding()
		{
			this._currentCycleTime = OfflineFarmView.START_CYCLE_TIME;
			this.AnimateFarm();
		}

		private void AnimateFarm()
		{
			this._imageTransform.localPosition = new Vector3(OfflineFarmView.IMAGE_START_POS, this._imageTransform.localPosition.y, this._imageTransform.localPosition.z);
			// OnComplete calls AnimateFarm again, so the scroll chains itself. Each pass uses the
			// duration computed on the previous call.
			this._imageTransform.DOLocalMoveX(OfflineFarmView.IMAGE_END_POS, this._currentCycleTime).SetEase(Ease.Linear).OnComplete(this.AnimateFarm);

			// Each pass is 10% shorter and is clamped at 2 s: 5, 4.5, 4.05, 3.645 and so on, then
			// 2 s from the tenth pass.
			this._currentCycleTime -= this._currentCycleTime / OfflineFarmView.SPEED_UP_FACTOR;

			if(this._currentCycleTime < OfflineFarmView.MIN_CYCLE_TIME)
			{
				this._currentCycleTime = OfflineFarmView.MIN_CYCLE_TIME;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.CancelInvoke("PlayVOSound");
		}
		#endregion UNO METHODS
	}
}
