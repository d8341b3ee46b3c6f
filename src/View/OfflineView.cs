/*
 * Hosts an offline activity. InitGame loads the subview prefab named after the location passed as
 * extra data, starts it and registers FinishGame as its finish handler. One second later, the
 * guided tutorial step is marked passed and user data is saved. Finishing flushes the subview and
 * raises GoToFairMenu, which OfflineMediator turns into a request to reopen the area.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;
using Velterel.Service;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.Constants;
using Velterel.View.Utils;
using Velterel.Controller;

namespace Velterel.View
{
	public class OfflineView : BaseMiniGameView
	{
		#region DATA
		[SerializeField] private Transform _subviewContainer;

		private OfflineSubview view;
		private BaseMiniGameUIView _viewUI;
		#endregion DATA

		#region UNO METHODS
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);
			this._viewUI = viewUI as BaseMiniGameUIView;
			CameraService.ZoomCameraTo(ViewValues.CameraNormalSize);
		}

        protected override void InitGame()
        {
			// Extra data must be a boxed Area, or the cast throws.
			this._location = (Area)this._extraData;

            this.view = ViewUtil.Instantinate<OfflineSubview>(GamePrefabPathes.MiniGames.Offline.Subviews + this._location.ToString(), this._subviewContainer);
			this.view.StartWith(null, this._location);
			this.view.SetFinishHandler(this.FinishGame);

			//Guided Experience - passed
			DelayCallManager.Instance.DelayMethodCall(this.SetGuidedExperiencePassed, 1.0f);
        }

		private void SetGuidedExperiencePassed()
		{
			GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.OfflineActivity);
			this.dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
		}

		protected override void StartGame(bool isGameLocked = false){}

		protected override void ShowLockedClickHandler(bool isGameLocked = false){}

		protected override MiniGame GetCurrentMiniGame()
		{
			return MiniGame.Offline;
		}
		#endregion UNO METHODS

		public override void CloseView(object parameters)
		{
			base.CloseView(parameters);
			// FinishGame clears view, so closing after a finish skips the flush.
			if (this.view != null)
			{
				this.view.FlushData();
			}
			this.view = null;
			this._subviewContainer = null;

			Destroy(this.gameObject);
		}

        private void FinishGame()
		{
			this.view.FlushData();
			this.view = null;

			this.dispatcher.Dispatch(MiniGameEvent.GoToFairMenu, new ScreensEventPayloads.OpenFairMenu(this._location));
		}

		protected override void OnUnlocked()
		{
			base.OnUnlocked();

			// Restarts the subview with the same location, which needs view to still be set, that
			// is, not after FinishGame.
			this.view.StartWith(null, this._location);
		}
	}
}
