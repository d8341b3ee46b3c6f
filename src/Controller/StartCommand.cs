/*
 * Boots the app: loads saved models, initializes services, counts this launch, starts the menu
 * music and builds the main view. The calls run in one pass in a fixed order, with each model
 * loaded before the service that depends on it. AppEnteredTimes is incremented and saved here, and
 * the first-launch checks in the screen commands compare it with 1.
 */
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Velterel.Controller
{
    public class StartCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IContentUpdater ContentUpdater { get; set; }

        [Inject]
        public IAnalyticsService Analytics { get; set; }

        [Inject]
        public ILocalNotificationsService LocalNotification { get; set; }

        [Inject]
        public ILocalNotificationsModel LocalNotificationsModel { get; set; }

        [Inject]
        public IOptionsModel OptionsModel { get; set; }

        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public IPurchasesModel PurchasesModel { get; set; }

        [Inject]
        public ILocalizationModel LocalizationModel { get; set; }

        [Inject]
        public ISoundService SoundService { get; set; }

        [Inject]
        public ICameraService CameraService { get; set; }

        [Inject]
        public IPurchasesService PurchasesService { get; set; }

	    [Inject] 
	    public ICollectiblesModel CollectiblesModel { get; set; }

		[Inject]
		public IChallengesModel ChallengesModel { get; set; }

		[Inject]
		public IStepsTutorialModel StepsTutorialModel { get; set; }

		[Inject]
		public IStepsTutorialService StepsTutorialService { get; set; }

        public override void Execute()
        {
			ProfilerUtils.Log("DATE - " + System.DateTime.Now, 0, 100);
			ProfilerUtils.Log("SCREEN | w:" + Screen.width + ", h: " + Screen.height + ", dpi: " + Screen.dpi, 0, 100);
            ProfilerUtils.Log("OS - " + SystemInfo.operatingSystem, 0, 100);
			ProfilerUtils.Log("Language - " + Application.systemLanguage, 0, 100);

            // Options and users are loaded before LocalizationModel.Init, which reads its language
            // from Model.OptionsModel.
            OptionsModel.Load();

			UsersModel.Load();

			LocalizationModel.Init(Model.OptionsModel.LocalizationLanguage);

            ContentUpdater.UpdateContentIfRequired();

            Analytics.Init();

            LocalNotification.Init();

            LocalNotificationsModel.Load();
            // Incremented and saved once per Execute; the same value is copied into
            // Config.LAUNCH_NUMBER further down.
            LocalNotificationsModel.AppEnteredTimes++;
            LocalNotificationsModel.Save();

            PurchasesModel.Load();
            // The purchases model is loaded before the purchases service starts, and the tutorial
            // model below is likewise loaded before its service.
            PurchasesService.Init();

            SoundService.Init();

            CameraService.Init();

			CollectiblesModel.Load();

			ChallengesModel.Initialize();    

			StepsTutorialModel.Load();
			StepsTutorialService.Init();

			Velterel.Constants.Config.LAUNCH_NUMBER = LocalNotificationsModel.AppEnteredTimes;

            AnalyticsService.Log("SplashVideoPlayed");
            Service.SoundService.PlaySound("Music_MainMenu_Final", Service.SoundService.SoundType.Music, -1);

            ProfilerUtils.Log("AppEnteredTimes - " + LocalNotificationsModel.AppEnteredTimes, 0, 100);

            // The main view is created only after every model and service above has been set up.
            CreateMainView();

            DelayCallManager.Init();

            // The back-button handler lives on its own GameObject marked DontDestroyOnLoad, so it
            // survives scene loads.
            GameObject backButtonController = new GameObject("AndroidBackButtonController");
            backButtonController.AddComponent<AndroidBackButtonController>();
            GameObject.DontDestroyOnLoad(backButtonController);
        }

        private void CreateMainView()
        {
            // The context view must carry an AppContextView component; its Root and its transform
            // are what MainView.Init receives.
            AppContextView root = ContextView.GetComponent<AppContextView>();

            var obj = new GameObject("Main View");
            var mainView = obj.AddComponent<MainView>();
            mainView.Init(root.Root, root.transform);
        }
    }
}
