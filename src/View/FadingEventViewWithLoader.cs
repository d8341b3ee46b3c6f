/*
 * Extends the fading view with a loading background that starts when the view starts. Subclasses
 * configure it through _loadingParams and receive its finish through LoadingFinishedHandler.
 */
using UnityEngine;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.Utils;

namespace Velterel.View
{
    public abstract class FadingEventViewWithLoader : FadingEventView
    {
        protected LoadingBackground _loadingBackground;
        protected LoadingParams _loadingParams;

        protected override void Start()
        {
            base.Start();

            // Subclasses fill _loadingParams here, before Play reads them. Without an override the
            // struct keeps its default values and a warning is logged.
            SetLoadingParams();

            _loadingBackground = ViewUtil.Instantinate<LoadingBackground>(UIPrefabPathes.Common.LoadingBackground, transform);
            _loadingBackground.OnFinished = LoadingFinishedHandler;
            _loadingBackground.Play(_loadingParams.backgorundColor, _loadingParams.loaderColor, _loadingParams.duration, _loadingParams.delay, _loadingParams.finishOnTap);
        }

        /// <summary>
        /// Replays the loader with the same parameters, relying on Start having already created
        /// _loadingBackground.
        /// </summary>
        protected void ResumeLoader()
        {
            _loadingBackground.Play(_loadingParams.backgorundColor, _loadingParams.loaderColor, _loadingParams.duration, _loadingParams.delay, _loadingParams.finishOnTap);
        }

        protected virtual void LoadingFinishedHandler()
        {
            Debug.LogWarning("FadingEventViewWithLoader :: LoadingFinishedHandler not overrided yet");
        }

        protected virtual void SetLoadingParams()
        {
            Debug.LogWarning("FadingEventViewWithLoader :: SetLoadingParams not overrided yet");
        }

        public struct LoadingParams
        {
            public Color32 backgorundColor;
            public Color32 loaderColor;
            public float duration;
            public float delay;
            public bool finishOnTap;
        }
    }
}
