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
	public class RateUsView : FadingEventView, IClosable, IPopup
	{
		[SerializeField]
		private Text _giftText;

		[Inject]
		public ILocalNotificationsModel LocalNotificationsModel { get; set; }

		private Action<PopupType, object> _onFinish;
		private PopupType _popupType;
		private bool _closing;
		private bool _parentalGateNow;

		void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
		{
			_popupType = type;
			_onFinish = OnFinish;
			_closing = false;
			FadeIn(0.5f);
			AnalyticsService.Log("RateUsShown", "action", string.Empty);
		}

		bool IClosable.Close()
		{
			if (!_closing)
			{
				_closing = true;
				StartCoroutine(CloseCoroutine());
			}
			return true;
		}

		public override void HandleAndroidBackButtonPressed()
		{
			if (IsInteractable && !_parentalGateNow)
			{
				OnLaterClick();
			}
		}

		public void SetGift(string gift)
		{
			ArabicLabelsUtil.SetSimpleOrArab(_giftText, gift);
		}

		public void OnRateClick()
		{
			if (_parentalGateNow)
			{
				return;
			}

			_parentalGateNow = true;
			ParentalGate gate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, transform, false);
			gate.OnFinished = delegate(bool result)
			{
				_parentalGateNow = false;
				if (result)
				{
					AnalyticsService.Log("ParentalGatePassed", ParentalGate.RateUsTarget, string.Empty);
					LocalNotificationsModel.AppWasRated = true;
					LocalNotificationsModel.Save();
					dispatcher.Dispatch(RateUsEvent.WantCollectGift);
					Finish(true);
				}
				else
				{
					AnalyticsService.Log("ParentalGateFailed", ParentalGate.RateUsTarget, string.Empty);
				}
			};
		}

		public void OnLaterClick()
		{
			AnalyticsService.Log("RateUsSelectedLater", "action", string.Empty);
			Finish(false);
		}

		private void Finish(bool result)
		{
			PopupSystem.Instance.RemovePopup(this);
			if (_onFinish != null)
			{
				_onFinish(_popupType, result);
			}
		}

		private IEnumerator CloseCoroutine()
		{
			FadeOut(Config.FadingDuration);
			yield return new WaitForSeconds(Config.FadingDuration);
			Destroy(gameObject);
		}
	}
}
