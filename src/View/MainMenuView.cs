/*
 * Runs the main menu screen: it wires arrow buttons and popup lock events, builds a ContentManager
 * for the area carousel, and turns its callbacks into dispatcher events. StartWith runs before
 * Start and records whether a tutorial was requested; Start then creates the content and, if
 * asked, shows the tutorial behind a full-screen blocker. Popup lock and unlock events switch the
 * scroller off and on, and OnDestroy drops those subscriptions again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.Service;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Utils;
using Velterel.View.MainMenuManagers;

namespace Velterel.View
{
	public class MainMenuView : BaseView
	{
		private ContentManager _contentManager;
		private ScrollerManager _scrollerManager;
		private MainMenuUIView _viewUI;
		private bool showTutorial = false;

		public override void StartWith (BaseViewUI viewUI, object parameters)
		{
			showTutorial = false;
			// The 'as' cast leaves the field null for any other UI type, and the next line would
			// then throw.
			_viewUI = viewUI as MainMenuUIView;
			_viewUI.OnLeftClickCallback += OnLeftArrowClick;
			_viewUI.OnRightClickCallback += OnRightArrowClick;

			if (parameters != null)
			{
				// A direct cast, so a parameter object of another type throws here instead of
				// being ignored.
				MainMenuPayloads payload = (MainMenuPayloads)parameters;
				if (payload != null && payload.showTutorial)
				{
					showTutorial = true;
				}
			}

			// These handlers are removed in OnDestroy or by RemoveLockScreenHandlers; removing an
			// absent handler from a C# event does nothing, so both may run.
			PopupSystem.Instance.OnLockScreen += ScreenLock;
			PopupSystem.Instance.OnUnlockScreen += ScreenUnlock;
		}

		public void UpdatePurchaseState ()
		{
		}

		public void EnterCurrentArea ()
		{
			if (_contentManager != null) 
			{
				_contentManager.OnAreaSelected ();
			}	
		}
		
		public void OnPurchaseSuccessPopupClosed ()
		{
			if (_contentManager != null) 
			{
				_contentManager.OnPurchaseSuccessPopupClosed ();
			}	
		}

		protected override void Start ()
		{
			base.Start ();

			CameraService.ZoomCameraTo (ViewValues.CameraNormalSize); // Ensure camera size reset
			SoundService.PlaySound ("Music_MainMenu_Final", SoundService.SoundType.Music);
			AnalyticsService.Log ("MainMenuOpened", "action", string.Empty);
		
			// Must come before the tutorial check, because ShowTutorial and the title update use
			// the content manager created here.
			InitContent ();

			if(showTutorial)
			{
				// The blocker stays until the tutorial's closed handler removes it.
				PopupSystem.Instance.AddFullScreenRaycastBlocker ();
				ShowTutorial ();
			}
		}

		protected override void OnDestroy ()
		{
			PopupSystem.Instance.OnLockScreen -= ScreenLock;
			PopupSystem.Instance.OnUnlockScreen -= ScreenUnlock;

			base.OnDestroy();
		}

		public override void HandleAndroidBackButtonPressed ()
		{
			// The back button only asks to close the game when no popup is open, and the request
			// goes out after a 0.1 second delay.
			if (!PopupSystem.Instance.IsAnyPopupNow ()) {
				StartCoroutine (WaitTryCloseGame (0.1f));
			}
		}

		System.Collections.IEnumerator WaitTryCloseGame (float delay)
		{
			yield return new WaitForSeconds (delay);
			dispatcher.Dispatch (ScreensEvent.WantCloseGame);
		}

		private void InitContent() 
		{
			_contentManager = new ContentManager(transform);
			_contentManager.Init();
			// Subscribe to callbacks:
			_contentManager.OnAreaConfirmed = WantOpenAreaHanlder;
			_contentManager.OnAreaChanged = AreaChangedHandler;
			_contentManager.OnAreaSelectedCallback = OnAreaSelected;
			UpdateLocationTitle ();
			// Sets the scroller's initial state from whether a popup is already showing.
			CheckScreenLock ();
		}

		private System.Collections.IEnumerator CheckLockWithDelay (float delay)
		{
			yield return new WaitForSeconds (delay);
			CheckScreenLock ();
		}

		private void WantOpenAreaHanlder (Area area, Transform mainMenuLocation, Biz.cylaVik.DragonBones_v_ColoredMeshes.Armature mainMenuAnimal,
			System.Collections.Generic.List<Transform> staticObjects)
		{
			// Passes the area, menu transform, animal and static objects through, with the
			// remaining payload arguments fixed at false, -1 and false.
			dispatcher.Dispatch (ScreensEvent.WantOpenArea, new ScreensEventPayloads.OpenArea (area, mainMenuLocation, mainMenuAnimal, false, staticObjects, -1, false));
		}

		private void OnAreaSelected()
		{
		}

		private void AreaChangedHandler(Area area)
		{
			dispatcher.Dispatch (AreaMenuEvents.AreaChanged, new ScreensEventPayloads.ChangeArea(area));
			UpdateLocationTitle ();
			// The sound key repeats the area name, so an area named X plays "X/sfx_X".
			SoundService.PlayLocalizedSound(area.ToString() + "/sfx_" + area.ToString());
		}

		private void OnLeftArrowClick()
		{
			// The left arrow maps to a right swipe and the right arrow to a left swipe, matching
			// the direction a finger would drag the content.
			_contentManager.SwipeContent (TouchUtil.SwipeDirection.Right);
			UpdateLocationTitle ();
		}

		private void OnRightArrowClick()
		{
			_contentManager.SwipeContent (TouchUtil.SwipeDirection.Left);
			UpdateLocationTitle ();
		}

		private void UpdateLocationTitle()
		{
			// The title text is looked up with the current area's enum name as the localization
			// key.
			_viewUI.UpdateLocationTitle (LocalizationModel.GetStringFor (_contentManager.CurrentArea.ToString ()),_contentManager.CurrentArea);
		}

		private void ShowTutorial()
		{
			IPopup popupController = PopupSystem.Instance.Show (PopupType.Tutorial, null, null, false, true);
			// Scrolling stays off while the tutorial is open; OnTutorialPopupClosed re-enables it
			// only if no other popup is still showing.
			_contentManager.SetScrollerActive (false);
			
			Components.Tutorial tutorial = popupController as Components.Tutorial;
			if (tutorial != null) 
			{
				// The closed handler is set only when the popup is a Tutorial component.
				tutorial.SetClosedHandler (OnTutorialPopupClosed);
			}
		}

		private void OnTutorialPopupClosed()
		{
			CheckScreenLock ();
			PopupSystem.Instance.RemoveFullScreenRaycastBlocker ();
		}

		private void ScreenLock()
		{
			_contentManager.SetScrollerActive (false);
		}
		
		private void ScreenUnlock()
		{
			if (_contentManager != null) 
			{
				_contentManager.SetScrollerActive (true);
			}
		}

		private void CheckScreenLock()
		{
			bool popupShow = PopupSystem.Instance.IsPopupShow ();

			// The scroller is active exactly when no popup is showing.
			_contentManager.SetScrollerActive (!popupShow);
		}

		public void RemoveLockScreenHandlers()
		{
			PopupSystem.Instance.OnLockScreen -= ScreenLock;
			PopupSystem.Instance.OnUnlockScreen -= ScreenUnlock;
		}
	}
}
