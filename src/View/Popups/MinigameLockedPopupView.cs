/*
 * Shows a popup telling the player a mini game is locked. It has two buttons that both ask
 * PopupSystem to remove the popup and then report to the finish callback: true for the fair button
 * and false for unlock. Close fades out over 0.2 s and destroys the object 0.4 s later, and only
 * does this once.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Velterel.Model;

namespace Velterel.View.Popups
{
	public class MinigameLockedPopupView : FadingEventView,IClosable,IPopup
	{
		private bool _closing = false;

		private Action<PopupType,object> _onFinish;

		PopupType _popupType;

		#region IPopup implementation
		void IPopup.Show (PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
		{
			_popupType = type;
			_onFinish = OnFinish;
			// extraData is expected to be a localization key string; the as-cast gives null for
			// any other type.
			string extraKeyName = extraData as string;
			string title =  LocalizationModel.GetStringFor(extraKeyName) + " " + LocalizationModel.GetStringFor("is locked");
			FadeIn(0.5f);
		}
		#endregion		
		
		#region IClosable implementation
		bool IClosable.Close ()
		{
			ClosePopup();
			return true;
		}
		#endregion
		
		public void OnFairClick()
		{
			PopupSystem.Instance.RemovePopup(this);

			if( _onFinish!=null)
			{
				_onFinish.Invoke(_popupType,true);
			}
		}

		public void OnUnlockClick()
		{
			PopupSystem.Instance.RemovePopup(this);

			if(_onFinish!=null)
			{
				_onFinish.Invoke(_popupType,false);
			}
		}

		private void ClosePopup()
		{
			if (_closing == false)
			{
				_closing = true;
				FadeOut(0.2f);
				Invoke("DestroyPopup", 0.4f);

			}
		}

		private void DestroyPopup()
		{
			Destroy(this.gameObject);
		}
	
	}
}
