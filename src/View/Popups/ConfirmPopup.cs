/*
 * Shows a yes/no popup that fades in with a message and an action-button label taken from an
 * InputInfo, then reports the choice through a callback once its fade-out ends. The action button
 * reports true, while cancel, the Android back button (when interactable) and Close all report
 * false. Button clicks also remove the popup from PopupSystem; Close only fades out and reports.
 */
using System;
using System.Collections;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Constants;
using Velterel.View.Components;

namespace Velterel.View.Popups
{
	public class ConfirmPopup : FadingEventView, IClosable, IPopup
	{
		[SerializeField] private Text _textMessage;
		[SerializeField] private Text _textDo;
		[SerializeField] private Text _textDoShadow;

        private PopupType _popupType;
        private bool _closing;
		/// <summary>
		/// The empty default lets FinishCoroutine call the callback even if Show never ran.
		/// </summary>
		private Action<PopupType, object> _onFinish = (type, result) => {};

		void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
		{            
            _popupType = type;
			_onFinish = OnFinish;
			FadeIn(Config.FadingDuration, 0);
            // extraData must be an InputInfo, or this cast throws.
            InputInfo info = (InputInfo)extraData;

            ArabicLabelsUtil.SetSimpleOrArab(_textDo, info.DoButtonText);
            ArabicLabelsUtil.SetSimpleOrArab(_textDoShadow, info.DoButtonText);        
            ArabicLabelsUtil.SetSimpleOrArab(_textMessage, info.Message);
		}

		bool IClosable.Close()
		{
			// The flag stops repeated Close calls from starting a second fade and a second
			// callback.
			if (!_closing)
			{
				_closing = true;
				StartCoroutine(FinishCoroutine(false));
			}
			return true;
		}

		public void OnDoClick()
		{
			Finish(true);
		}
		
		public void OnCancelClick()
		{
			Finish(false);
		}

		public override void HandleAndroidBackButtonPressed()
		{
			if(IsInteractable)
			{
				OnCancelClick();
			}
		}
		
		private void Finish(bool result)
		{
			_closing = true;
            PopupSystem.Instance.RemovePopup(this);
            StartCoroutine(FinishCoroutine(result));
        }

		private IEnumerator FinishCoroutine(bool result)
		{
			FadeOut(Config.FadingDuration, 0);
			// Waiting the same duration as the fade means the callback fires only after the popup
			// has fully faded.
			yield return new WaitForSeconds(Config.FadingDuration);
			_onFinish(_popupType, result);
		}
		
		public class InputInfo
		{
			public InputInfo(string message, string doButtonText)
			{
				Message = message;
				DoButtonText = doButtonText;
			}
			
			public string Message { get; private set; }
			public string DoButtonText { get; private set; }
		}
	}
}
