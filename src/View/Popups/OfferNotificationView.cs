/*
 * Shows the all-animals pack offer and builds on PurchasePopupView for the buy flow. It picks the
 * discounted or regular purchase ID depending on whether today is an offer day. A static ShowPopup
 * entry point allows only one instance at a time and stores callbacks that outlive the view: one
 * goes to the success popup, and one is told on close whether a pack was bought. On start, and on
 * each app resume, a coroutine probes the configured links to set the connection state. Buying is
 * only tried once a link has answered; otherwise the no-internet popup is shown.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Velterel.Service;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Utils;

namespace Velterel.View.Popups
{
	public class OfferNotificationView : PurchasePopupView
	{
		[SerializeField]
		private Text _offValueText;
		[SerializeField]
		private GameObject _discountStar;

		private string _popupTypeStr;

		/// <summary>
		/// These are static so ShowPopup can store them before PopupSystem creates the view;
		/// ClosePopup clears them.
		/// </summary>
		private static Action<bool> _onCloseCallback;
        private static Action<object> _onSuccessPopupClosed = null;

		/// <summary>
		/// Shared with ShowPopup: further calls are ignored until ClosePopup resets this flag.
		/// </summary>
		private static bool _isShown;
		private bool _wasPackBought;
		private ConnectionResultEnum _connectionResult;

		private bool _isUpgradeOffer = false;

		public static void ShowPopup(Action<object> onSuccessPopupClosed, Action<bool> onCloseCallback = null)
		{
			if (_isShown)
			    return;

			_isShown = true;
			_onSuccessPopupClosed = onSuccessPopupClosed;
			_onCloseCallback = onCloseCallback;
			PopupSystem.Instance.Show(PopupType.OfferNotification);
		}

		protected override void ClosePopup()
		{
			base.ClosePopup();
			_isShown = false;
			if (_onCloseCallback != null)
			{
				// Receives _wasPackBought, which OnPackBought sets and StartWith resets.
				_onCloseCallback.Invoke(_wasPackBought);
			}
			_onSuccessPopupClosed = null;
			_onCloseCallback = null;
        }

		public void OnPackBought(string boughtPackID)
		{
			_wasPackBought = true;
            // The success popup is shown with the stored callback before this popup is removed,
            // and only after that is the finish callback told true.
            PopupSystem.Instance.Show(PopupType.PurchaseSuccessPopup, null, _onSuccessPopupClosed);
            PopupSystem.Instance.RemovePopup(this);
            if (_onFinish != null)
			{
				_onFinish.Invoke(_popupType, true);
			}
		}

		public override void StartWith(object extraData)
		{
			// Stays Pending until CheckConnectionStatus finishes, and TryBuy treats Pending the
			// same as no internet.
			_connectionResult = ConnectionResultEnum.Pending;
			_wasPackBought = false;

			if (extraData != null)
			{
				Dictionary<string, string> dict = extraData as Dictionary<string, string>;
				if (dict != null)
				{
					if (dict.ContainsKey("offerNotification"))
					{
						_isUpgradeOffer = true;
					}
				}
			}

			// On an offer day the discounted pack is used and the discount star keeps its scene
			// state. Otherwise the star is hidden and the full-price pack is used.
			_popupTypeStr = Config.IS_OFFER_DAY ? "UpgradeOffering" : "UpgradeOffer";
			if (_popupTypeStr == "UpgradeOffer")
			{
				_discountStar.SetActive(false);
				_purchaseID = PurchasesModel.ALL_ANIMALS_PACK;
			}
			else if (_popupTypeStr == "UpgradeOffering" || _popupTypeStr == "SuperUpgradeOffering")
			{
				_purchaseID = PurchasesModel.ALL_ANIMALS_PACK_DISCOUNT;
			}
			StartCoroutine(CheckConnectionStatus());
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			ProfilerUtils.Log("pauseStatus - " + pauseStatus, 0, 100);
			// Runs only on resume, starting a fresh check because connectivity may have changed
			// while the app was paused.
			if (pauseStatus == false)
			{
				StartCoroutine(CheckConnectionStatus());
		    }
	    }

		protected override void UpdateTexts()
		{
			base.UpdateTexts();
			_offValueText.text = PurchasesModel.PremiumPackOffValue();
			AnalyticsService.Log("FullBundleShowedOffer", string.Empty, string.Empty);
		}

		protected override void SetEventNames()
		{
			// An offerNotification key in extraData takes precedence over the offer-day choice
			// when picking analytics names.
			if (_isUpgradeOffer)
			{
				_analyticsCancelEventName = "UpgradeOfferSelectedClose";
				_analyticsOKEventName = "UpgradeOfferSelectedOK";
			}
			else if (_popupTypeStr == "UpgradeOffering" || _popupTypeStr == "SuperUpgradeOffering")
			{
				_analyticsCancelEventName = "SuperOfferSelectedClose";
				_analyticsOKEventName = "SuperOfferSelectedOK";
			}
			else
			{
				_analyticsCancelEventName = "PremiumBundleBuyClose";
				_analyticsOKEventName = "PremiumBundleBuyOKClick";
			}

			
		}

		public override void OnCloseClick()
		{
			PopupSystem.Instance.RemovePopup(this);
			if (_onFinish != null)
			{
				_onFinish(_popupType, false);
			}
		}

		protected override void TryBuy()
		{
			if (_connectionResult == ConnectionResultEnum.HasInternet)
			{
				base.TryBuy();
			}
			else
			{
				PopupSystem.Instance.Show(PopupType.NoInternetPopup);
			}
		}

		private IEnumerator CheckConnectionStatus()
		{
			// Links are tried in order. The first one without an error sets HasInternet and stops
			// the loop, and only an error on the last link sets NoInternet. With an empty list the
			// state stays Pending.
			for (int i = 0; i < Config.InternetCheckLinks.Length; i++)
			{
				string link = Config.InternetCheckLinks[i];
				WWW www = new WWW(link);
				yield return www;

				if (www.error != null)
				{
					ProfilerUtils.Log("Unable to connect to " + link, 0, 3);
					if (i == Config.InternetCheckLinks.Length - 1)
					{
						ProfilerUtils.Log("NO INTERNET CONNECTION", 0, 3);						
						_connectionResult = ConnectionResultEnum.NoInternet;
					}
				}
				else
				{
					_connectionResult = ConnectionResultEnum.HasInternet;
					break;
				}
			}			
		}
	}
}
