/*
 * Shows a short popup saying there is no internet connection. Show stores the popup type and
 * finish callback, fades in and plays an error sound. The close button reports true through the
 * callback and asks PopupSystem to remove the popup. Close fades out and destroys the object
 * shortly after.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

using Velterel.View;
using Velterel.Service;

public class NoInternetPopupView : FadingEventView,IClosable,IPopup
{
	private bool _closing = false;

	private Action<PopupType,object> _onFinish;

	PopupType _popupType;

	#region IPopup implementation
	void IPopup.Show (PopupType type,Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
	{
		_popupType = type;
		_onFinish = OnFinish;
		FadeIn(0.1f);
		_closing = false;
		SoundService.PlaySound("sfx_puzzle_game_wrong_piece_01",SoundService.SoundType.SFX,-1,false,false,1);
	}

	#endregion		
	
	#region IClosable implementation
	bool IClosable.Close ()
	{
		ClosePopup();
		return true;
	}
	#endregion
	
	public void OnCloseClick()
	{
		if(_onFinish!=null)
		{
			_onFinish.Invoke(_popupType,true);
		}

		PopupSystem.Instance.RemovePopup(this);
	}

	private void ClosePopup()
	{
		// The flag makes repeated Close calls harmless. The destroy is scheduled 0.2 s out, after
		// the 0.1 s fade has finished.
		if (_closing == false)
		{
	        _closing = true;
			FadeOut(0.1f);
			Invoke("DestroyPopup", 0.2f);
		}
	}

	private void DestroyPopup()
	{
		Destroy(this.gameObject);
	}
}
