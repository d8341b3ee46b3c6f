/*
 * Forwards the puzzle view's WantCloseChallenge event, with its data, to the application
 * dispatcher. The listener is added in OnRegister and removed in OnDestroy.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View
{
	public class PuzzleGameMediator : EventMediator
	{
		[Inject]
		public PuzzleGameView View { get; set; }
        
		public override void OnRegister()
		{
			View.dispatcher.AddListener(Controller.ScreensEvent.WantCloseChallenge, WantCloseChallengeHandler);
		}
		
		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(Controller.ScreensEvent.WantCloseChallenge, WantCloseChallengeHandler);
		}
		
		private void WantCloseChallengeHandler(IEvent payload)
		{
			dispatcher.Dispatch(Controller.ScreensEvent.WantCloseChallenge, payload.data);
		}
	}
}
