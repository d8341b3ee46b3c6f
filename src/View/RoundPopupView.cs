/*
 * Shows a round popup with an animal count, plays the matching level voice-over, and closes itself
 * when that sound ends. Closing fades meshes and texts out over one second, then destroys the
 * object and raises OnClosed.
 */
namespace Velterel.View
{
	using System;
	using System.Collections;
	using View.Components;
	using TMPro;
	using UnityEngine;
	using strange.extensions.mediation.impl;
    using Service;

	public class RoundPopupView : EventView
	{
		private const float CHALLENGES_SCALE = 0.6f;

		[SerializeField]
		private TextMeshPro _animalsCount;

		[SerializeField]
		private MeshesFader _meshesFader;
		[SerializeField]
		private TextsFader  _textsFader;

		[SerializeField]
		private TouchDispatcher _touchDispatcher;

		public Action OnClosed;

		public void Show(int animalsCount)
		{
			_animalsCount.text = animalsCount.ToString();

			// For a count of 3 this plays "sfx_Level3", and the popup closes after that sound's
			// returned length.
			string sound = String.Format("sfx_Level{0}", animalsCount);
			float soundLength = SoundService.PlayLocalizedSound(sound);

			// Invoke finds the method by its name string, so renaming NeedClosePopup would quietly
			// stop the auto-close.
			Invoke("NeedClosePopup", soundLength);

			FadeIn();
		}

		public void InitForChallenge()
		{
			// Scales all three axes by 0.6.
			transform.localScale = new Vector3(CHALLENGES_SCALE, CHALLENGES_SCALE, CHALLENGES_SCALE);
		}

		private void NeedClosePopup()
		{
			FadeOut();
			StartCoroutine(RemovePopup(1.0f));
		}

		private void NeedClosePopupOnTouch(object data)
		{
			NeedClosePopup();
		}

		private IEnumerator RemovePopup(float delay)
		{
			yield return new WaitForSeconds(delay);
			_touchDispatcher.OnTouchUp -= NeedClosePopupOnTouch;
			// Destroy takes effect at the end of the frame, so OnClosed below still runs.
			Destroy(gameObject);

			if (OnClosed != null)
				OnClosed();
		}

		private void FadeIn()
		{
			_textsFader.FadeInText(1, 0);
			_meshesFader.FadeIn(1, null);
		}

		private void FadeOut()
		{
			_textsFader.FadeOutText(1, 0);
			_meshesFader.FadeOut(1, null);
		}
	}
}
