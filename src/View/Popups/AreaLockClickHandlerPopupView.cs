/*
 * Popup that, on a screen touch, leaves the popup stack, reports true to its finish callback, then
 * fades out over 0.2 s and destroys itself 0.4 s later.
 */
using System;
using Velterel.Constants;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Popups
{
	public class AreaLockClickHandlerPopupView : FadingEventView, IClosable, IPopup
    {
		private bool _closing;
        private Action<PopupType, object> _onFinish;
		private PopupType _popupType;

        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
        {
			_popupType = type;
            _onFinish = OnFinish;
        }

        bool IClosable.Close()
        {
			ClosePopup();
			return true;
        }
        
		public void OnScreenTouch()
        {
			// Touches before Show has stored a callback are ignored.
			if(_onFinish != null)
			{
				PopupSystem.Instance.RemovePopup(this);
				_onFinish(_popupType, true);
				// RemovePopup already reached ClosePopup through Close, so the _closing flag makes
				// this second call do nothing.
				ClosePopup();
			}
        }
        
		private void ClosePopup()
        {
			if(!_closing)
			{
				_closing = true;
                FadeOut(0.2f, 0f);
				Invoke("DestroyPopup", 0.2f + 0.2f);
			}
        }

		private void DestroyPopup()
        {
			GameObject.Destroy(gameObject);
        }
    }
}
