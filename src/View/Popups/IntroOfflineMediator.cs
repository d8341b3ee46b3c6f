/*
 * Links the offline-intro popup to the rest of the app. When the view reports
 * WantOpenOfflineActivity, it dispatches WantOpenMiniGame with an OpenMiniGame payload for the
 * offline mini game in the current area.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Velterel.Service;
using Velterel.Model;
using Velterel.Constants;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Controller;

namespace Velterel.View.Popups
{
	public class IntroOfflineMediator : EventMediator 
	{

		[Inject]
		public IntroOfflinePopupView View { get; set; }

		public override void OnRegister()
		{
			View.dispatcher.AddListener(IntroOfflineEvent.WantOpenOfflineActivity, ViewWantOpenOfflineActivityHandler);
		}

		/// <summary>
		/// The listener is removed on destroy so the view's dispatcher keeps no handler pointing
		/// into a destroyed mediator.
		/// </summary>
		void OnDestroy()
		{
			View.dispatcher.RemoveListener(IntroOfflineEvent.WantOpenOfflineActivity, ViewWantOpenOfflineActivityHandler);
		}

		private void ViewWantOpenOfflineActivityHandler()
		{
			OpenMiniGame payload = new OpenMiniGame(MiniGame.Offline, EnvironmentManager.GetCurrentArea(), 0);
			dispatcher.Dispatch(ScreensEvent.WantOpenMiniGame,payload);
		}
	}
}
