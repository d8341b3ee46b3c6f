/*
 * Base for purchase popups. Show fades in, then calls StartWith, SetEventNames and UpdateTexts in
 * that order, so subclasses can set the purchase id and analytics names before the price is read.
 * Buying goes through a parental gate created as a child, and a passed gate dispatches
 * PurchasesEvent.WantBuy with the purchase id. Closing logs the cancel event, fades for 0.2 s and
 * destroys the object 0.4 s later.
 */
using System;
using System.Collections;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;


namespace Velterel.View.Popups
{
	public abstract class PurchasePopupView : FadingEventView, IClosable, IPopup
	{	
		[SerializeField] protected Text _priceText;

		protected string _purchaseID;
		protected Action<PopupType, object> _onFinish;
		protected string _analyticsOKEventName;
		protected string _analyticsCancelEventName;
        protected PopupType _popupType;

        private bool _closing;
        /// <summary>
        /// Set while a parental gate is open so repeated buy taps do not create another gate.
        /// </summary>
        private bool _parentalGateNow;
		private ParentalGate _parentalGate;

        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
		{
            _popupType = type;
            _closing = false;
			_onFinish = OnFinish;
			FadeIn(0.5f, 0);
			StartWith(extraData);
			SetEventNames ();
			UpdateTexts();
		}
		
		bool IClosable.Close()
		{
			ClosePopup();
			return true;
		}

		public void OnBuy()
		{
			// With purchases disabled, a warning popup is shown instead and no gate is created.
			if (OptionsModel.PurchasesEnabled)
			{
				if (!_parentalGateNow)
				{
					TryBuy();
				}
			}
			else
			{
				PopupSystem.Instance.Show(PopupType.WarningPopup);
			}
		}
		
        public virtual void OnCloseClick()
		{
            PopupSystem.Instance.RemovePopup(this);
		}

		protected virtual void ClosePopup()
		{
			if(!_closing)
			{
				_closing = true;
				// Thanks to the _closing flag, the cancel event is logged once per popup.
				AnalyticsService.Log(_analyticsCancelEventName, "action");
				FadeOut(0.2f,0f);
				Invoke ("DestroyPopup",0.2f + 0.2f);
			}
		}

		void DestroyPopup()
		{
			GameObject.Destroy(gameObject);
		}

		public override void HandleAndroidBackButtonPressed()
		{
			if(IsInteractable)
			{
				OnCloseClick();
			}
		}

		public override void StartWith (object parameters)
		{
			AnalyticsService.Log("StorePopupOpenedFromMainMenu", "action");
		}
        
		protected virtual void UpdateTexts()
		{
			// Uses whatever _purchaseID was set before this runs; the price string comes straight
			// from PurchasesModel.
			_priceText.text = PurchasesModel.PurchaseProductPrice(_purchaseID);
		}
        
		protected virtual void SetEventNames()
		{
			_analyticsOKEventName = "MainMenuPurchasePopupSelectedOK";
			_analyticsCancelEventName = "MainMenuPurchasePopupSelectedClose";
		}

		protected virtual void TryBuy()
		{
			ProfilerUtils.Log("OfferNotificationPopup.TryBuy - " + _purchaseID);
            AnalyticsService.Log(_analyticsOKEventName, "action");

            _parentalGate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, transform, false);
			_parentalGate.OnFinished = ParentalGateFinishedHandler;
			_parentalGateNow = true;
		}

		void Finish(bool result)
		{
            StartCoroutine(FinishCoroutine(result));
        }

		#region UI
		
		void ParentalGateFinishedHandler(bool result)
		{
            // The flag is cleared on either outcome so buying can be tried again; only a passed
            // gate dispatches the purchase.
            _parentalGateNow = false;

			if(result)
			{
				dispatcher.Dispatch(PurchasesEvent.WantBuy, _purchaseID);
			}
		}

		#endregion
		
		#region Utils
		IEnumerator FinishCoroutine (bool result)
		{
			FadeOut(Config.FadingDuration, 0);
			yield return new WaitForSeconds(Config.FadingDuration);
			_onFinish(_popupType, result);
		}

		#endregion
	}
}
