/*
 * Base view for challenge screens that have a back button and an optional collectibles button.
 * StartWith records the back button's anchored Y, and SetBackButtonVisibility later uses that Y
 * for the shown state and its negation for the hidden one. A back click runs the optional callback
 * and then either clears the overlays or asks to reopen the current area. Close drops the
 * references and destroys the GameObject.
 */
using System;
using UnityEngine;
using Velterel.Service;
using Velterel.Constants;
using DG.Tweening;
using Velterel.Controller;
using Velterel.Model;

namespace Velterel.View {
	public class BaseChallengeUIView : BaseViewUI {

		[SerializeField] private RectTransform _backButton;

		[SerializeField] private RectTransform _collectionsButton;

		private float _backButtonsY;

		public Action OnBackClick = null;

		public bool CloseOnBack = false;

		public override void StartWith(object parameters) {
			base.StartWith(parameters);

			// This must run before SetBackButtonVisibility. Until then _backButtonsY is 0, and
			// both the shown and hidden states would place the buttons at y = 0.
			_backButtonsY = _backButton.GetComponent<RectTransform>().anchoredPosition.y; 

			if (_collectionsButton != null) {
				_collectionsButton.GetComponent<CollectibleButton>().TryShowParticles();
			}
		}

		public override void Close(object parameters) {
			base.Close(parameters);
			_backButton = null;
			_collectionsButton = null;
			OnBackClick = null;
			Destroy(gameObject);
		}

		public void OnBackClicked() {	
			if (OnBackClick != null) {
				OnBackClick.Invoke();
			}

			// When CloseOnBack is true, overlays and the raycast blocker are cleared in place.
			// Otherwise the view asks to open the current area at the last animal index, and the
			// mediator forwards that request.
			if (CloseOnBack) {
				MainView.Instance().ClearAllOverlayingScreen();
				PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
			} else {
				dispatcher.Dispatch(ScreensEvent.WantOpenArea, new ScreensEventPayloads.OpenArea(EnvironmentManager.GetCurrentArea(),null, null, true, null, EnvironmentManager.GetLastAnimalIndex()));
			}
		}

		public void OnCollectiblesClicked() {
			PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
			dispatcher.Dispatch(ScreensEvent.WantOpenCollectibles, new ScreensEventPayloads.OpenCollectiblesScreen(Model.EnvironmentManager.GetCurrentArea(), false));
		}

		public void SetBackButtonVisibility(bool flag) {

			float startY = _backButtonsY;

			if (!flag) {
				// Sure that it's hidden
				startY = -_backButtonsY; 
			}
		
			_backButton.anchoredPosition = new Vector2(_backButton.anchoredPosition.x, startY);

			if (_collectionsButton != null) {
				// The collectibles button shares the back button's Y in both states.
				_collectionsButton.anchoredPosition = new Vector2(_collectionsButton.anchoredPosition.x, startY);
			}
		}
	}
}
