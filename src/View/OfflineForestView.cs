/*
 * After the title voice line, plays the script line and waits its length. It then starts the loop
 * sound, enables the finish button and schedules OnFinish after the loop length.
 */
using UnityEngine;
using System.Collections;
using Velterel.Service;
using Velterel.View.Components;
using DG.Tweening;

namespace Velterel.View
{
	public class OfflineForestView : OfflineSubview
	{
		#region DATA
		[SerializeField] private TouchDispatcher _finishButton;
		#endregion DATA

		#region UNO METHODS

        protected override void OnAfterVOTitlePlayed()
		{
			this.PlayVOScript();
			this.StartCoroutine(this.OnAfterVOScriptPlayed());
		}

		private IEnumerator OnAfterVOScriptPlayed()
		{
			yield return new WaitForSeconds(this._voScriptLength);
			this.PlayLoopSound();

			this._finishButton.OnTouchUp = this.OnFinishButtonClicked;

			this.CallFuncAfterDelay(this._voLoopLength, this.OnFinish);
		}

		private void OnFinishButtonClicked(object data)
		{
			ProfilerUtils.Log("OnFinishButtonClicked");
			this.PlayFinishSound();

			SoundService.StopSoundEffectByID(0, true);
			// The location fills both slots; location X gives "AnimalsSFX/X/sfx_offline_X_ending".
			string soundPath = string.Format("AnimalsSFX/{0}/sfx_offline_{0}_ending", this._location);
			SoundService.PlaySoundAndGetLength(soundPath);
		}

		#endregion
	}
}
