using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.OptionsSubviews;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View
{
	public class OptionsView : FadingEventView
	{
		[SerializeField] private Toggle _toggleMusic;
		[SerializeField] private Toggle _toggleSound;
		[SerializeField] private StatsSubview _statsSubview;

		private Options _options;
		private bool _homeClicked;

		public override void StartWith(object parameters)
		{
			base.StartWith(parameters);

			_options = ((ScreensEventPayloads.OpenOptions)parameters).Options;
			_toggleMusic.isOn = _options.MusicEnabled;
			_toggleSound.isOn = _options.SoundEnabled;
			_statsSubview.OnResetStatsClicked = StatsResetClickedHandler;
		}

		public override void HandleAndroidBackButtonPressed()
		{
			if (IsInteractable)
			{
				OnHomeClick();
			}
		}

		public void OnMusicToggle()
		{
			_options.MusicEnabled = _toggleMusic.isOn;
			SoundService.UpdateSounds();
		}

		public void OnSoundToggle()
		{
			_options.SoundEnabled = _toggleSound.isOn;
			SoundService.UpdateSounds();
		}

		public void OnHomeClick()
		{
			if (_homeClicked)
			{
				return;
			}

			_homeClicked = true;
			dispatcher.Dispatch(OptionsEvent.HomeClicked);
		}

		public void OnLanguageClick()
		{
			dispatcher.Dispatch(OptionsEvent.WantChooseLanguage);
		}

		public void OnSelectUserClick()
		{
			dispatcher.Dispatch(OptionsEvent.WantEditUsers, (int)ChooseUserView.Type.FromOptionsSelect);
		}

		public void OnManageUsersClick()
		{
			dispatcher.Dispatch(OptionsEvent.WantEditUsers, (int)ChooseUserView.Type.FromOptionsManage);
		}

		public void OnRestorePurchasesClick()
		{
			dispatcher.Dispatch(PurchasesEvent.RestorePurchases);
		}

		private void StatsResetClickedHandler()
		{
			dispatcher.Dispatch(OptionsEvent.WantResetStats);
		}
	}
}
