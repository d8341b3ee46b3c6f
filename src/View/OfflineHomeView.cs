/*
 * Chains the title voice, script voice and loop sound by their lengths, then finishes after the
 * loop. The finish button, bound at start, can call OnFinish at any point in that chain.
 */
using UnityEngine;
using Velterel.Service;
using Velterel.View.Components;

namespace Velterel.View
{
	public class OfflineHomeView : OfflineSubview
	{
		#region DATA
		[SerializeField] private TouchDispatcher _finishButton;
		#endregion DATA

		#region UNO METHODS
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);
			this._finishButton.OnTouchUp = this.OnFinishButton;
		}

		protected override void OnAfterVOTitlePlayed()
		{
			this.PlayVOScript();
			this.CallFuncAfterDelay(this._voScriptLength, this.OnAfterVOScriptPlayed);
		}

		private void OnAfterVOScriptPlayed()
		{
			this.PlayLoopSound();
			this.CallFuncAfterDelay(this._voLoopLength, this.OnFinish);
		}

		private void OnFinishButton(object data)
		{
			this.OnFinish();
		}
		#endregion UNO METHODS
	}
}
