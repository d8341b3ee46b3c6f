/*
 * Forwards the intro view's WantOpenChallenge event, with its data, to the application dispatcher.
 * The listener is added in OnRegister and removed in OnDestroy.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View
{
	public class ChallengeIntroMediator : EventMediator
	{
		[Inject]
		public ChallengeIntroView View { get; set; }
        
		public override void OnRegister()
		{
			View.dispatcher.AddListener(Controller.ScreensEvent.WantOpenChallenge, WantOpenChallengeHandler);
		}
		
		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(Controller.ScreensEvent.WantOpenChallenge, WantOpenChallengeHandler);
        }
		
		private void WantOpenChallengeHandler(IEvent payload)
		{
			dispatcher.Dispatch(Controller.ScreensEvent.WantOpenChallenge, payload.data);
		}
	}
}
