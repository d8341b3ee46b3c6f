using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Popups;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Velterel
{
    public class AppContext : MVCSContext
    {
        public AppContext(MonoBehaviour view)
            : base(view)
        {
        }

        protected override void mapBindings() {

            MapInjectionBindings();
            MapMediationBindings();
            MapCommandBindings();
        }

        private void MapInjectionBindings() {
            injectionBinder.Bind<IOptionsModel>().To<OptionsModel>().ToSingleton();
            injectionBinder.Bind<IUsersModel>().To<UsersModel>().ToSingleton();
            injectionBinder.Bind<IDownloadablesService>().To<DownloadablesService>().ToSingleton();
            injectionBinder.Bind<IPurchasesModel>().To<PurchasesModel>().ToSingleton();
            injectionBinder.Bind<ILocalizationModel>().To<LocalizationModel>().ToSingleton();
            injectionBinder.Bind<IPurchasesService>().To<PurchasesService>().ToSingleton();
            injectionBinder.Bind<IInternetConnection>().To<InternetConnection>().ToSingleton();
            injectionBinder.Bind<IContentUpdater>().To<ContentUpdater>().ToSingleton();
            injectionBinder.Bind<IAnalyticsService>().To<AnalyticsService>().ToSingleton();

            injectionBinder.Bind<ILocalNotificationsModel>().To<LocalNotificationsModel>().ToSingleton();
            injectionBinder.Bind<ILocalNotificationsService>().To<LocalNotificationsService>().ToSingleton();

            injectionBinder.Bind<IPopupNotificationsService>().To<PopupNotificationsService>().ToSingleton();
            injectionBinder.Bind<ISocialFeaturesService>().To<SocialFeaturesService>().ToSingleton();
            injectionBinder.Bind<ISoundService>().To<SoundService>().ToSingleton();
            injectionBinder.Bind<ICameraService>().To<CameraService>().ToSingleton();
            injectionBinder.Bind<IMinigameMatchItModel>().To<MinigameMatchItModel>().ToSingleton();
            injectionBinder.Bind<IEnvironmentManager>().To<EnvironmentManager>().ToSingleton();
            injectionBinder.Bind<ICollectiblesModel>().To<CollectiblesModel>().ToSingleton();
            injectionBinder.Bind<IChallengesModel>().To<ChallengesModel>().ToSingleton();

            injectionBinder.Bind<IMinigameTriviaModel>().To<MinigameTriviaModel>().ToSingleton();
            injectionBinder.Bind<IMinigameMemoTestModel>().To<MinigameMemoTestModel>().ToSingleton();

            injectionBinder.Bind<IStepsTutorialModel>().To<StepsTutorialModel>().ToSingleton();
            injectionBinder.Bind<IStepsTutorialService>().To<StepsTutorialService>().ToSingleton();
        }

        private void MapMediationBindings() {
            mediationBinder.Bind<MainView>().To<MainMediator>();
            mediationBinder.Bind<GameCoverView>().To<GameCoverMediator>();
            mediationBinder.Bind<ConfirmLanguageView>().To<ConfirmLanguageMediator>();
            mediationBinder.Bind<ChooseUserView>().To<ChooseUserMediator>();

            //InGame mapping
            //Tutorial
            mediationBinder.Bind<TutorialUIView>().To<TutorialUIMediator>();

            //Menu
            mediationBinder.Bind<MainMenuView>().To<MainMenuMediator>();
            mediationBinder.Bind<MainMenuUIView>().To<MainMenuUIMediator>();
            mediationBinder.Bind<OptionsView>().To<OptionsMediator>();
            mediationBinder.Bind<StoreView>().To<StoreMediator>();
            mediationBinder.Bind<CollectiblesView>().To<CollectiblesMediator>();
            mediationBinder.Bind<CollectiblesUIView>().To<CollectiblesUIMediator>();

            mediationBinder.Bind<BaseMiniGameUIView>().To<BaseMiniGameUIMediator>();
            mediationBinder.Bind<BaseAreaMenuUIView>().To<BaseAreaMenuUIMediator>();

            //Areas
            mediationBinder.Bind<JungleAreaView>().To<JungleAreaMediator>();
            mediationBinder.Bind<FarmAreaView>().To<FarmAreaMediator>();
            mediationBinder.Bind<HomeAreaView>().To<HomeAreaMediator>();
            mediationBinder.Bind<InsectsAreaView>().To<InsectsAreaMediator>();
            mediationBinder.Bind<ForestAreaView>().To<ForestAreaMediator>();
            mediationBinder.Bind<BirdsAreaView>().To<BirdsAreaMediator>();
            mediationBinder.Bind<IceAreaView>().To<IceAreaMediator>();
            mediationBinder.Bind<SeaAreaView>().To<SeaAreaMediator>();

            //Fair
            mediationBinder.Bind<BaseFairMenuUIView>().To<BaseFairMenuUIMediator>();
            mediationBinder.Bind<BaseFairMenuView>().To<BaseFairMenuMediator>();

            //Minigames
            mediationBinder.Bind<MemoTestView>().To<MemoTestMediator>();
            mediationBinder.Bind<TriviaView>().To<TriviaMediator>();
            mediationBinder.Bind<MatchItView>().To<MatchItMediator>();
            mediationBinder.Bind<MatchItPieceView>().To<MatchItPieceMediator>();
            mediationBinder.Bind<MusicalView>().To<MusicalMediator>();
            mediationBinder.Bind<OfflineView>().To<OfflineMediator>();

            //Intro
            mediationBinder.Bind<Intro>().To<IntroMediator>();
            mediationBinder.Bind<OutroView>().To<OutroMediator>();

            //Challenges
            mediationBinder.Bind<ChallengeIntroView>().To<ChallengeIntroMediator>();
            mediationBinder.Bind<BaseChallengeUIView>().To<BaseChallengeUIMediator>();
            mediationBinder.Bind<TriviaChallengeView>().To<TriviaChallengeMediator>();
            mediationBinder.Bind<PuzzleGameView>().To<PuzzleGameMediator>();

            mediationBinder.Bind<ChallengeBaseView>().To<ChallengeBaseMediator>();
            mediationBinder.Bind<RateUsView>().To<RateUsMediator>();
            mediationBinder.Bind<OfferNotificationView>().To<OfferNotificationMediator>();

            mediationBinder.Bind<ChallengeCollectibleView>().To<ChallengeCollectibleMediator>();

            //Popups
            mediationBinder.Bind<LockedOverlayUIView>().To<LockedOverlayUIMediator>();
            mediationBinder.Bind<IntroOfflinePopupView>().To<IntroOfflineMediator>();
            mediationBinder.Bind<MinigameLockedPopupView>().To<MinigameLockedPopupMediator>();
            mediationBinder.Bind<AreaLockedPopupView>().To<AreaLockedPopupMediator>();
            mediationBinder.Bind<AreaLockClickHandlerPopupView>().To<AreaLockClickHandlerPopupMediator>();
            mediationBinder.Bind<PurchaseSuccessPopup>().To<PurchaseSuccessPopupMediator>();

            mediationBinder.Bind<TutorialCheckerView>().To<TutorialCheckerMediator>();
            mediationBinder.Bind<MainMenuManager>().To<MainMenuManagerMediator>();
        }

        private void MapCommandBindings() {

            commandBinder.Bind(ContextEvent.START).To<StartCommand>().Once();

            commandBinder.Bind(PurchasesEvent.WantBuy).To<TryBuyPurchaseCommand>();
            commandBinder.Bind(PurchasesEvent.RestorePurchases).To<RestorePurchasesCommand>();

            commandBinder.Bind(ScreensEvent.WantOpenTutorial).To<ShowTutorialCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenMainMenu).To<ShowMainMenuCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenOptions).To<ShowOptionsCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenCollectibles).To<ShowCollectiblesCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenMiniGame).To<ShowMiniGameCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenArea).To<ShowAreaCommand>();
            commandBinder.Bind(ScreensEvent.WantCloseChallenge).To<CloseChallengeCommand>();
            commandBinder.Bind(ScreensEvent.WantOpenChallenge).To<ShowChallengeCommand>();
            commandBinder.Bind(ScreensEvent.WantCloseGame).To<ShowRateUsOrExitCommand>();

            commandBinder.Bind(ChallengeEvent.WantHideChallenge).To<HideChallegeCommand>();

            commandBinder.Bind(MainViewEvent.Started)
                .To<ShowPremenuScreensCommand>();

            commandBinder.Bind(MainViewEvent.MinutePassed)
                .To<TrackMinuteCommand>();

            commandBinder.Bind(TutorialEvent.Finished).To<ShowMainMenuCommand>();

            commandBinder.Bind(MiniGameEvent.BackClicked).To<QuitMiniGameCommand>();
            commandBinder.Bind(MiniGameEvent.GoToFairMenu).To<QuitMiniGameCommand>();
            commandBinder.Bind(MiniGameEvent.Started).To<StartMiniGameCommand>();
            commandBinder.Bind(MiniGameEvent.Finished).To<FinishMiniGameCommand>();

            commandBinder.Bind(MiniGameEvent.MatchItStarted).To<MatchItStartedCommand>();
            commandBinder.Bind(MiniGameEvent.TriviaStarted).To<TriviaStartCommand>();
            commandBinder.Bind(MiniGameEvent.MemoTestStarted).To<MemoTestStartCommand>();

            commandBinder.Bind(MatchItEvent.PieceSelected).To<MatchItPieceSelectedCommand>();
            commandBinder.Bind(MatchItEvent.Reset).To<MatchItResetCommand>();

            commandBinder.Bind(TriviaEvent.AnimalClicked).To<TriviaAnimalSelectCommand>();
            commandBinder.Bind(TriviaEvent.AfterAnimalSelection).To<TriviaAfterAnimalSelectionCommand>();
            commandBinder.Bind(TriviaEvent.NewDifficultyLevelShown).To<TriviaDifficultyLevelShown>();

            commandBinder.Bind(MemoTestEvent.PieceClicked).To<MemoTestPieceSelectedCommand>();

            commandBinder.Bind(OptionsEvent.HomeClicked)
                         .To<SaveOptionsCommand>()
                         .To<ShowMainMenuCommand>();

            commandBinder.Bind(OptionsEvent.WantResetStats).To<ResetStatsCommand>();
            commandBinder.Bind(OptionsEvent.WantChooseLanguage).To<ShowChooseLanguageFromOptionsCommand>();
            commandBinder.Bind(OptionsEvent.WantEditUsers).To<ShowEditUsersFromOptionsCommand>();

            commandBinder.Bind(AreaMenuEvents.HomeClicked).To<ShowMainMenuUI>();
            commandBinder.Bind(AreaMenuEvents.AreaChanged).To<ChangeAreaCommand>();
            commandBinder.Bind(AreaMenuEvents.SaveUserData).To<SaveUserDataCommand>();

            commandBinder.Bind(ChallengeEvent.AnimalViewed)
                         .To<ChallengeAnimalViewedCommand>();

            commandBinder.Bind(ScreensEvent.NewViewCreated).To<NewAreaCreated>();

            commandBinder.Bind(SocialFeaturesEvent.SocialShare).To<SocialShareCommand>();
            commandBinder.Bind(RateUsEvent.WantCollectGift).To<GiveFreeGift>();
        }
    }
}
