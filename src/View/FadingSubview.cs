/*
 * Fades a UI subview through an existing CanvasGroup via FadingUtil, signalling a screen switch to
 * SoundService before each fade-out.
 */
using UnityEngine;
using Velterel.View.Utils;
using Velterel.Service;

namespace Velterel.View
{
	public class FadingSubview : MonoBehaviour, IFadingSubview
	{
		private CanvasGroup _canvasGroup;

        /// <summary>
        /// Unlike FadingEventView, no CanvasGroup is added here, so if the object has none, every
        /// fade call does nothing.
        /// </summary>
        private CanvasGroup CanvasGroup
        {
            get
            {
                _canvasGroup = _canvasGroup ?? gameObject.GetComponent<CanvasGroup>();
                return _canvasGroup;
            }
        }

        public void FadeIn(float time, float delay = 0)
        {
            if (CanvasGroup != null && gameObject.activeSelf)
            {
				FadingUtil.FadeIn(CanvasGroup, this, time, delay);
            }
        }

        public void FadeOut(float time, float delay = 0)
        {
            if (CanvasGroup != null && gameObject.activeSelf)
            {                
                // Called before the fade starts, and only when the fade will actually run; FadeIn
                // makes no such call.
                SoundService.ProcessScreenSwitching();
                FadingUtil.FadeOut(CanvasGroup, this, time, delay);                
            }
        }

        public void FadeOutAndDeactivate(float time, float delay = 0)
        {
            if (CanvasGroup != null && gameObject.activeSelf)
            {
                SoundService.ProcessScreenSwitching();
                FadingUtil.FadeOutAndDeactivate(CanvasGroup, this, time, delay);                
            }
        }
    }
}
