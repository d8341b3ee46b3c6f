/*
 * Runs the start-up screens that lead to the main menu: game cover, then optionally language
 * confirmation, then user selection. Execute retains the command and subscribes its handlers, and
 * each screen's completion event moves the flow to the next step. A random draw can skip the
 * language and user screens on the first launch and create a default user instead. Every path ends
 * in FinishFor, which makes a user current, saves and reloads collectibles. Finish then
 * unsubscribes, releases the command and requests the main menu.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using UnityEngine;

namespace Velterel.Controller
{
	public class ShowPremenuScreensCommand : EventCommand
	{
		private bool _skipFirstLaunch;
		private bool _isFirstLaunch;

		[Inject]
		public IOptionsModel OptionsModel { get; set; }

		[Inject]
		public IUsersModel UsersModel { get; set; }

		[Inject]
		public ICollectiblesModel CollectiblesModel { get; set; }

		[Inject]
		public IPopupNotificationsService PopupNotificationsService { get; set; }

		[Inject]
		public ILocalNotificationsService LocalNotification { get; set; }

		[Inject]
		public ILocalNotificationsModel LocalNotificationsModel { get; set; }

		public override void Execute()
		{
			Retain();
			AddContextListeners();

			float r = Random.value;
			// Random.value lies between 0 and 1. With a threshold of 0.3, a draw of 0.5 enables
			// skipping and a draw of 0.2 does not. The skip only takes effect together with
			// _isFirstLaunch.
			_skipFirstLaunch = r >= Constants.Config.FirstLaunghRndValue;
			_isFirstLaunch = LocalNotificationsModel.AppEnteredTimes == 1;

			ProfilerUtils.Log("ShowPremenuScreensCommand - " + r + " | " + Constants.Config.FirstLaunghRndValue, 0 , 100);

			ShowGameCoverScreen();
		}

		private void AddContextListeners()
		{
			dispatcher.AddListener(GameCoverEvent.Finished, GameCoverFinishedHandler);
			dispatcher.AddListener(ConfirmLanguageEvent.Confirmed, ConfirmLanguageConfirmedHandler);
			dispatcher.AddListener(ChooseUserEvent.Skiped, ChooseUserSkipedHandler);
			dispatcher.AddListener(ChooseUserEvent.Choosed, ChooseUserChoosedHandler);
			dispatcher.AddListener(ChooseUserEvent.UsersChanged, ChooseUserUsersChangedHandler);
		}

		private void ShowGameCoverScreen()
		{
			dispatcher.Dispatch(ScreensEvent.MustOpenGameCover);
		}

		private void ShowConfirmLanguageScreen()
		{
			dispatcher.Dispatch(ScreensEvent.MustOpenConfirmLanguage, new ScreensEventPayloads.OpenConfirmLanguage(false));
		}

		private void ShowChooseUserScreenOrFinish()
		{
			// On a skipped first launch, the current localization language is stored as the chosen
			// one and a default user is created. The analytics calls run after
			// ChooseUserSkipedHandler has already finished the command and requested the main
			// menu.
			if (_skipFirstLaunch && _isFirstLaunch)
			{
				OptionsModel.GetOptionsInstance().LocalizationLanguage = LocalizationModel.CurrentLanguage;
				OptionsModel.Save();
				ChooseUserSkipedHandler();
                AnalyticsService.Log("LanguageScreenSkipShowingPopup");
                AnalyticsService.Log("CreateKidSkipShowingPopup");
			}
            else if (UsersModel.GetUsersCount() == 1)
            {
                // A single existing user is chosen without showing the chooser. The same happens
                // below when there are two users and the first is the default one; then the second
                // user is picked.
                FinishFor(UsersModel.GetUsers()[0]);
            }
            else if (UsersModel.GetUsersCount() == 2 && UsersModel.GetUsers()[0].IsDefault > 0)
			{
				FinishFor(UsersModel.GetUsers()[1]);
			}
			else
			{
				ShowChooseUserScreen();
			}
		}

		private void ShowChooseUserScreen()
		{
			bool firstTime = (LocalNotificationsModel.AppEnteredTimes == 1);

			dispatcher.Dispatch(ScreensEvent.MustOpenChooseUser,
							new ScreensEventPayloads.OpenChooseUser(ChooseUserView.Type.Default, UsersModel.GetUsers(), firstTime));
		}

		private void FinishFor(User user)
		{
			UsersModel.SetCurrentUser(user);
			UsersModel.GetCurrentUser().IncrementAppLaunchedTimes();
			UsersModel.Save();

			CollectiblesModel.Load();
			Finish();
		}

		private void Finish()
		{
			ProfilerUtils.Log("ShowPremenuScreensCommand. Finish.", 0, 100);
			// Listeners are removed first so that later ChooseUserEvent or ConfirmLanguageEvent
			// dispatches, which the options-menu commands also listen for, no longer reach this
			// command's handlers.
			RemoveContextListeners();
			Release();

			ProfilerUtils.Log("LocalNotificationsModel.AreNotificationsActive - " + LocalNotificationsModel.AreNotificationsActive, 0, 100);
			if (LocalNotificationsModel.AreNotificationsActive)
			{
				LocalNotification.ActivateLocalNotifications();
			}

			PopupNotificationsService.Init();
			dispatcher.Dispatch(ScreensEvent.WantOpenMainMenu);
		}
			
		private void RemoveContextListeners()
		{
			dispatcher.RemoveListener(GameCoverEvent.Finished, GameCoverFinishedHandler);
			dispatcher.RemoveListener(ConfirmLanguageEvent.Confirmed, ConfirmLanguageConfirmedHandler);
			dispatcher.RemoveListener(ChooseUserEvent.Skiped, ChooseUserSkipedHandler);
			dispatcher.RemoveListener(ChooseUserEvent.Choosed, ChooseUserChoosedHandler);
			dispatcher.RemoveListener(ChooseUserEvent.UsersChanged, ChooseUserUsersChangedHandler);
		}

		private void GameCoverFinishedHandler()
		{
			// A language whose voice pack is not integrated cancels the random skip for the rest
			// of this run, so the normal screens are shown.
			bool legacyLanguage = !LocalizationModel.IsVOPackIntegrated(LocalizationModel.CurrentLanguage);
			if (legacyLanguage)
			{
				_skipFirstLaunch = false;
			}
            
			// The language screen is shown only when no language has been selected and the skip
			// does not apply; otherwise the flow goes straight to user selection.
			if (Model.OptionsModel.LocalizationLanguage == LocalizationLanguage.NotSelected)
			{
				if (_skipFirstLaunch && _isFirstLaunch)
				{
					ShowChooseUserScreenOrFinish();
				}
				else
				{
					ShowConfirmLanguageScreen();
				}
			}
			else
			{
				ShowChooseUserScreenOrFinish();
			}
		}

		private void ConfirmLanguageConfirmedHandler(IEvent payload)
		{
			var language = (LocalizationLanguage) (int) payload.data;
			LocalizationModel.SetCurrentLanguage(language);
			OptionsModel.GetOptionsInstance().LocalizationLanguage = language;
			OptionsModel.Save();
			ShowChooseUserScreenOrFinish();
		}

		private void ChooseUserSkipedHandler()
		{
			// Serves both the chooser's skip event and the random first-launch skip. A new default
			// user is appended to the model's user list and then finished for.
			User defaultUser = User.CreateDefaultUser();
			UsersModel.GetUsers().Add(defaultUser);
			FinishFor(defaultUser);
		}

		private void ChooseUserChoosedHandler(IEvent payload)
		{
			FinishFor((User) payload.data);
		}

		private void ChooseUserUsersChangedHandler()
		{
			UsersModel.CopyStatsFromDefaultIfMustAndRemoveDefault();
			UsersModel.Save();
		}
	}
}
