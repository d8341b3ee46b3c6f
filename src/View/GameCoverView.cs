/*
 * Runs the cover screen. On Start it plays the localized game-name sound, logs LoadingScreen and
 * hides the clouds. When the inherited timed loader ends, which here may also happen on a tap,
 * LoadingFinishedHandler plays a sound and bumps the logo. The Finished event is dispatched only
 * from the bump's completion callback, after the animation.
 */
using UnityEngine;
using Velterel.Constants;
using Velterel.View.Utils;
using Velterel.Service;

namespace Velterel.View
{
	public class GameCoverView : FadingEventViewWithLoader
    {
        [SerializeField]
        private Transform _transformLogo;

        [SerializeField]
        private Transform _transformClouds;

        protected override void Start()
        {
            base.Start();

            SoundService.PlayLocalizedSound("sfx_game_name");
            AnalyticsService.Log("LoadingScreen", string.Empty, string.Empty);
            _transformClouds.gameObject.SetActive(false);
        }

        protected override void SetLoadingParams()
        {
            _loadingParams.backgorundColor = Colors.ConfirmLanguageBackgorundColor;
            _loadingParams.loaderColor = Colors.GameCoverLoaderColor;
            _loadingParams.duration = Config.GameCoverDuration;
            _loadingParams.delay = Config.GameCoverDelay;
            _loadingParams.finishOnTap = true;
        }

        protected override void LoadingFinishedHandler()
        {
            SoundService.PlaySound("sfx_ui_boing");
            TweensUtil.DoBumpV2(_transformLogo, () => dispatcher.Dispatch(GameCoverEvent.Finished), 1f, 0f);
        }
    }
}
