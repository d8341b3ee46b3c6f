/*
 * Relays ChallengeCollectibleView events to the application dispatcher and keeps each event's
 * data. Confirmed goes out as ScreensEvent.MustCloseChallenge, and SaveUserData goes out under the
 * same key. Listeners are added in OnRegister and removed in OnDestroy.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Velterel.View
{
	public class ChallengeCollectibleMediator : EventMediator
	{
		[Inject]
		public ChallengeCollectibleView View { get; set; }
        
		public override void OnRegister()
		{
			View.dispatcher.AddListener(ChallengeCollectibleEvent.Confirmed, ViewConfirmedHandler);
			View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
		}
		
		private void OnDestroy()
		{
			View.dispatcher.RemoveListener(ChallengeCollectibleEvent.Confirmed, ViewConfirmedHandler);
			View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
		}
		
		private void ViewConfirmedHandler(IEvent payload)
		{
			// A confirmed collectible is sent as MustCloseChallenge rather than
			// WantCloseChallenge.
			dispatcher.Dispatch(Controller.ScreensEvent.MustCloseChallenge, payload.data);
		}
		
		private void OnSaveUserData(IEvent payload)
		{
			dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
		}
	}
}
