/*
 * Abstract UI view base whose fade calls all go through one lazily obtained CanvasGroup, handing
 * it and this component to FadingUtil.
 */
using UnityEngine;
using Velterel.View.Utils;

namespace Velterel.View
{
    public abstract class FadingEventView : BaseViewUI, IFadingSubview, IFadingView
    {
        /// <summary>
        /// Reading this property also creates the CanvasGroup if it is missing.
        /// </summary>
        public bool IsInteractable { get { return CanvasGroup.interactable; } }

        private CanvasGroup _canvasGroup;        

        /// <summary>
        /// Gets the object's CanvasGroup on first use and adds one when none exists, so fades and
        /// IsInteractable work on objects built without it.
        /// </summary>
        private CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = gameObject.GetComponent<CanvasGroup>();

                    if (_canvasGroup == null)
                    {
                        _canvasGroup = gameObject.AddComponent<CanvasGroup>();
                    }                   
                }

                return _canvasGroup;
            }
        }

        public void FadeOutAndDestroy(float time, float delay = 0)
        {
            // Each fade is skipped while the object itself is inactive, so calls on a hidden view
            // do nothing.
            if (CanvasGroup != null && gameObject.activeSelf)
            {
                FadingUtil.FadeOutAndDestroy(CanvasGroup, this, time, delay);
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
                FadingUtil.FadeOut(CanvasGroup, this, time, delay);
            }
        }

        public void FadeOutAndDeactivate(float time, float delay = 0)
        {
            if (CanvasGroup != null && gameObject.activeSelf)
            {
                FadingUtil.FadeOutAndDeactivate(CanvasGroup, this, time, delay);
            }
        }
    }
}
