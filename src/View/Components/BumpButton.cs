/*
 * A UI Button whose clicks, while interactable, fire OnPress at once and then play a sound and a
 * bump tween. The standard onClick fires only when the bump finishes, and clicks during a bump are
 * ignored.
 */
using System;
using Velterel.Service;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Components
{
	public class BumpButton : Button
	{
		private bool _isBumpNow = false;
		public Action OnPress;

		public void BumpPress()
		{
			if (_isBumpNow == false)
			{
				if (OnPress != null)
					OnPress();
				
				_isBumpNow = true;
				
				SoundService.PlaySound("sfx_ui_tab_select_0"+UnityEngine.Random.Range(1,3));

				TweensUtil.DoBump(transform, OnBumpFinished);
			}
		}

		public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
		{
			if (IsInteractable())
			{
				BumpPress();
			}

		}

		private void OnBumpFinished()
		{
			_isBumpNow = false;
			onClick.Invoke();
		}
	}
}
