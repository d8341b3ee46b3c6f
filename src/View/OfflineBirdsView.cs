/*
 * Hides the start button and, after a zero-second delay, starts five animator states at once on
 * layers 0 to 4, so all five parts animate in parallel.
 */
using UnityEngine;
using Velterel.View.Components;

namespace Velterel.View
{
	public class OfflineBirdsView: OfflineSubview
	{
		private const float StartFlyTime = 0f;

		#region DATA
		[SerializeField] private TouchDispatcher _startButton;
		[SerializeField] private Animator _animator;
		#endregion DATA

		#region UNO METHODS
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);
			
			this._startButton.gameObject.SetActive(false);

			this.CallFuncAfterDelay(OfflineBirdsView.StartFlyTime, this.OnStartButton);
		}

		private void OnStartButton()
		{
			this._animator.Play("Clouds", 0);
			this._animator.Play("LinesAndClouds", 1);
			this._animator.Play("Birds", 2);
			this._animator.Play("Boys", 3);
			this._animator.Play("Plane", 4);
		}
		#endregion UNO METHODS
	}
}
