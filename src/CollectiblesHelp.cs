/*
 * Popup that fades in when PopupSystem shows it. When closed, it fades out, destroys itself and
 * reports completion once through the stored callback.
 */
using System;
using strange.extensions.mediation.impl;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CollectiblesHelp : FadingEventView, IClosable, IPopup
{
	private bool _closing;
	private Action<PopupType, object> _onFinish;
	private PopupType _popupType;

	void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
	{
		_popupType = type;
		FadeIn(0.3f, 0f);
		_closing = false;
		_onFinish = OnFinish;
	}

	bool IClosable.Close()
	{
		ClosePopup();
		return true;
	}

	public void OnCloseClick()
	{
		PopupSystem.Instance.RemovePopup(this);
	}

	private void ClosePopup()
	{
		// Guards against repeated Close calls while the fade is already running.
		if(_closing)
		{
			return;
		}

		_closing = true;
		FadeOut(0.3f, 0);
		// The extra 0.1 s lets the 0.3 s fade finish before destruction.
		Invoke("DestroyPopup", 0.3f + 0.1f);
	}

	private void DestroyPopup()
    {
		if(_onFinish != null)
		{
			_onFinish(_popupType, null);
			_onFinish = null;
		}
		GameObject.Destroy(gameObject);
    }
}
