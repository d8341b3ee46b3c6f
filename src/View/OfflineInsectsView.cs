/*
 * Works as a stopwatch. The start button starts the script and loop sounds and counts until the
 * loop length has passed. The reset button stops sounds and pending calls and zeroes the display.
 * Time is kept in hundredths of a second and shown as minutes:seconds plus a separate hundredths
 * field.
 */
using UnityEngine;
using Velterel.Service;
using DG.Tweening;
using Velterel.View.Utils;
using Velterel.View.Components;
using Velterel.Constants;

namespace Velterel.View
{
	public class OfflineInsectsView : OfflineSubview
	{
		#region DATA
		[SerializeField] private TouchDispatcher _startButton;
		[SerializeField] private TouchDispatcher _resetButton;

		[SerializeField] private TextMesh _timerText;
		[SerializeField] private TextMesh _timerTextMsec;

		private bool _isActive;
		private float _currentTime;
		private bool _started;

		#endregion DATA

		#region UNO METHODS

		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);

			this.SetEventHandlers();

			this._currentTime = 0;
			this.SetTime(this._currentTime);

			this._started = false;
		}

        protected override void OnAfterVOTitlePlayed()
        {

        }

        private void FixedUpdate()
		{
			if (this._isActive)
			{
				float dt = Time.fixedDeltaTime;

				// Counts in hundredths, adding fixedDeltaTime * 100 per step; a 0.02 s step adds
				// 2.
				this._currentTime += dt * 100;
				this.SetTime(this._currentTime);
			}
		}
        #endregion UNO METHODS

        private void SetEventHandlers()
		{
			this._startButton.OnTouchUp = this.OnStartButton;
			this._resetButton.OnTouchUp = this.OnResetButton;
		}

		private void SetTime(float time)
		{
			// Splits the hundredths into whole seconds and a remainder. For example, 6543.7 gives
			// ms = 6500, mc = 43.7, mn = 1 and sc = 5, shown as "01:05" and "43".
			float ms = 100 * Mathf.Floor(time / 100);
			float mc = time - ms;

			float mn = Mathf.Floor(ms / 6000);
			float sc = (ms - mn * 6000) / 100;

			string smn = ((int)mn).ToString();
			if (smn.Length == 1)
			{
				smn = "0" + smn;
			}

			string ssc = ((int)sc).ToString();
			if (ssc.Length == 1)
			{
				ssc = "0" + ssc;
			}

			string smc = ((int)mc).ToString();
			if (smc.Length == 1)
			{
				smc = "0" + smc;
			}

			this._timerText.text = smn + ":" + ssc;
			this._timerTextMsec.text = smc;
		}

		private void OnStartButton(object data)
		{
			// Repeat presses are ignored until OnScriptFinished or a reset clears the flag.
			if(this._started)
			{
				return;
			}

			this._started = true;
			this._isActive = true;
			this._currentTime = 0;

			this.PlayVOScript();
			this.PlayLoopSound();

			// The count stops when the loop sound's length has elapsed.
			this.CallFuncAfterDelay(this._voLoopLength, this.OnScriptFinished);
		}

		private void OnScriptFinished()
		{
			this._isActive = false;
			SoundService.ProcessScreenSwitching();

			this.StopDelayedCoroutines();
			this._started = false;
		}

		private void OnResetButton(object data)
		{
			SoundService.ProcessScreenSwitching();

			this.StopDelayedCoroutines();

			this._currentTime = 0;
			this.SetTime(this._currentTime);

			this._isActive = false;
			this._started = false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.CancelInvoke("PlayVOSound");

			this.StopDelayedCoroutines();
		}
	}
}
