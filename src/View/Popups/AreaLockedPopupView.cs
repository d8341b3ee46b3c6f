/*
 * Popup asking whether to unlock a named area. Show builds the localized "Unlock the NAME" message
 * into both the text and its shadow. Each button closes the popup through PopupSystem, then
 * reports true for going back or false for unlocking.
 */
using System;
using strange.extensions.mediation.impl;
using Velterel.Constants;
using Velterel.View.Components;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Velterel.View.Popups
{
    public class AreaLockedPopupView : FadingEventView, IClosable, IPopup
    {
		[SerializeField] private TextMeshProUGUI _textMessage;
		[SerializeField] private TextMeshProUGUI _textMessageShadow;
		private bool _closing;
        private Action<PopupType, object> _onFinish;
		private PopupType _popupType;

        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
        {
			_popupType = type;
            _onFinish = OnFinish;
			
			// extraData must be the area name as a string; a failed cast yields null, and ToUpper
			// on it throws.
			string roomName = (extraData as string).ToUpper();
			string txt = Model.LocalizationModel.GetStringFor("Unlock") + " " + Model.LocalizationModel.GetStringFor("the") + " " + roomName;
			
			ArabicLabelsUtil.SetFor(_textMessage, txt);
			ArabicLabelsUtil.SetFor(_textMessageShadow, txt);        
        }

        bool IClosable.Close()
        {
			ClosePopup();
			return true;
        }
        
		public void OnBackToJungleClick()
        {
			PopupSystem.Instance.RemovePopup(this);
			if(_onFinish != null)
			{
				_onFinish(_popupType, true);
			}			
        }

		public void OnUnlockClick()
        {
			PopupSystem.Instance.RemovePopup(this);
			if(_onFinish != null)
			{
				_onFinish(_popupType, false);
			}			
		}

		private void ClosePopup()
        {
			if(!_closing)
			{
				_closing = true;
				FadeOut(0.2f, 0f);
				// Destruction waits 0.4 s, leaving a margin after the 0.2 s fade.
				Invoke("DestroyPopup", 0.2f + 0.2f);
			}
        }

		private void DestroyPopup()
        {
			GameObject.Destroy(gameObject);
        }
    }
}
