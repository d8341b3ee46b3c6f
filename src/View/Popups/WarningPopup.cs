/*
 * Shows a plain warning popup that the popup system opens through IPopup.Show and closes through
 * IClosable.Close. OK, and the back button while the popup is interactable, both ask PopupSystem
 * to remove it. Closing fades the popup out and then reports the popup type with a null result to
 * the callback given in Show.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Velterel.View.Popups
{
    public class WarningPopup : FadingEventView, IPopup, IClosable
    {
        /// <summary>
        /// Stops a second close from starting another fade and a second finish callback. Show
        /// clears the flag so the popup can be reused.
        /// </summary>
        private bool _closing = false;
        private PopupType _popupType;
        private Action<PopupType, object> _onFinish = (type, result) => {};

        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish,
            object extraData)
        {
            _popupType = type;
            _closing = false;
            _onFinish = OnFinish;
            
            // Zero duration and delay make the popup appear at once.
            FadeIn(0, 0);
        }

        bool IClosable.Close()
        {
            ClosePopup();
            return true;
        }

        public void OnOkClick()
        {
            PopupSystem.Instance.RemovePopup(this);
        }

        public override void HandleAndroidBackButtonPressed()
        {
            if (IsInteractable)
            {
                OnOkClick();
            }
        }

        private void ClosePopup()
        {
            if (_closing)
                return;

            _closing = true;
            StartCoroutine(FinishCoroutine());
        }

        private IEnumerator FinishCoroutine()
        {
            FadeOut(Constants.Config.FadingDuration, 0);
            
            // WaitForSeconds(0) still yields, so the callback runs no earlier than the next frame,
            // after the fade-out has started.
            yield return new WaitForSeconds(0);
            
            _onFinish(_popupType, null);
        }
    }
}
