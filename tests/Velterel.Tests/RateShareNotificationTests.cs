using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class RateShareNotificationTests
    {
        private static readonly int Today = DateTime.Now.DayOfYear;

        // The back key on the menu closes the game; on a later day from the third launch it shows RateUs
        // instead. Rating passes the gate, is saved, and the free gift completes the kid's next Jungle challenge: its
        // collectible piece is unlocked and shown.
        [Fact]
        public void ClosingTheGameOnARatingDayShowsRateUsWhoseRatingGivesTheFreeGift()
        {
            using (var game = Launch(2, () => PlayerPrefs.SetInt("abc_toyland_install_day", Today - 1)))
            {
                game.MenuReady();
                var gift = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                Assert.True(CloseShowsRateUs(game));
                game.Tap(GameHost.Find<RateUsView>(), "RateButton");
                game.Seconds(1);
                game.PassParentalGate();

                Assert.False(Application.IsQuitRequested);
                Assert.True(game.Get<ILocalNotificationsModel>().AppWasRated);
                var piece = (ScreensEventPayloads.OpenChallengeCollectible)gift.Single().data;
                Assert.Equal(Area.Jungle, piece.AreaID);
                Assert.True(piece.FromFreeGift);
                Assert.Contains(piece.Collectible, CollectiblesModel.GetUnlockedForArea(Area.Jungle));
                Assert.Equal(3, game.Get<IUsersModel>().GetCurrentUser().GetCurrentChallenge(Area.Jungle));
                Assert.Null(GameHost.Find<RateUsView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }

        // The rules of the rating popup: on the install day the back key just quits; on a rating day RateUs's later quits, and the
        // next close the same day just quits; a rated app always just quits.
        [Fact]
        public void RateUsShowsOnceADayAfterTheInstallDayAndNeverOnceRated()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.MenuReady();
                Assert.False(CloseShowsRateUs(game));
                Assert.True(Application.IsQuitRequested);
            }
            using (var game = Launch(2, () => PlayerPrefs.SetInt("abc_toyland_install_day", Today - 1)))
            {
                game.MenuReady();
                Assert.True(CloseShowsRateUs(game));
                Assert.False(Application.IsQuitRequested);
                game.Tap(GameHost.Find<RateUsView>(), "LaterButton");
                game.Seconds(1);
                Assert.True(Application.IsQuitRequested);
                Assert.False(CloseShowsRateUs(game));
                Assert.Equal(2, game.Log.Count(l => l == "Application.Quit"));
            }
            using (var game = Launch(2, () => { PlayerPrefs.SetInt("abc_toyland_install_day", Today - 1); PlayerPrefs.SetInt("app_was_rated", 1); }))
            {
                game.MenuReady();
                Assert.False(CloseShowsRateUs(game));
                Assert.True(Application.IsQuitRequested);
            }
        }

        // The preview of an unlocked collectible shares its picture once the gate is passed: SocialShareCommand
        // hands the screenshot written in the data folder to the device's share sheet, and the preview closes.
        [Fact]
        public void ShareFromACollectiblePreviewPassesTheGateAndSharesItsScreenshot()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.MenuReady();
                game.Get<ICollectiblesModel>().Unlock(Area.Jungle, 0); // the lion's piece, won in a challenge
                CollectiblesUIView ui = game.OpenCollectibles();
                game.Touch(GameHost.Find<CollectiblesView>().GetComponentsInChildren<CollectionAnimalView>()[0].transform);
                game.Seconds(3);

                game.Tap(ui, "ShareButton");
                game.Seconds(1);
                game.PassParentalGate();
                string shared = game.Log.Single(l => l.StartsWith("EtceteraAndroid.shareWithNativeShareIntent"));
                Assert.EndsWith(" | " + game.DataPath + "/Share.png", shared);
                Assert.True(File.Exists(Path.Combine(game.DataPath, "Share.png")));
                Assert.Null(GameHost.Find<CollectiblesPreview>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }

        // The pre-menu's finish schedules the three reminders and, only once, the two offers, kept for the
        // next launch; the first launch asks for no in-game popup.
        [Fact]
        public void PremenuFinishSchedulesRemindersEachLaunchAndOffersOnce()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                game.PassPremenu();
                Assert.Equal(5, Scheduled(game));
                Assert.Contains("#AS2 | LAUNCH_NUMBER - 1. Return", game.Log);
            }
            using (var game = new GameHost(dataPath))
            {
                var model = game.Get<ILocalNotificationsModel>();
                Assert.NotNull(model.GetActiveNotification(LocalNotificationsModel.SecondOffer));
                Assert.NotEqual(-1, model.FirstOfferFireDay);

                game.Seconds(1);
                game.Tap(GameHost.Find<Velterel.View.Components.LoadingBackground>());
                game.Seconds(2);
                Assert.Equal(3, Scheduled(game));
                Assert.NotNull(model.GetActiveNotification(LocalNotificationsModel.FirstOffer));
            }
        }

        // PopupNotificationsService: every eighth launch the cross-app offer opens after the pre-menu; its
        // download opens the store page once the gate is passed, and its close leaves a menu that enters an area. On
        // the first offer's day the offer popup opens instead, unless the pack was bought.
        [Fact]
        public void LaterLaunchesOpenTheCrossAppOfferWhoseDownloadPassesTheGateOrTheOffer()
        {
            using (var game = Launch(7, () => { }))
            {
                game.Tap(GameHost.Find<CrossAppOfferView>(), "DownloadButton");
                game.Seconds(1);
                game.PassParentalGate();
                Assert.Contains(game.Log, l => l.StartsWith("Application.OpenURL: https://play.google.com/"));
                Assert.Null(GameHost.Find<CrossAppOfferView>());
                Assert.Equal(0, PopupSystem.Instance.PopupCount());
                Assert.NotNull(game.EnterJungle());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
            using (var game = Launch(7, () => { }))
            {
                game.Tap(GameHost.Find<CrossAppOfferView>(), "CloseButton");
                game.Seconds(1);
                Assert.Null(GameHost.Find<CrossAppOfferView>());
                Assert.NotNull(game.EnterJungle());
            }
            try
            {
                using (var game = Launch(1, OfferToday))
                {
                    Assert.NotNull(GameHost.Find<OfferNotificationView>());
                    Assert.True(Config.IS_OFFER_DAY);
                }
                Config.IS_OFFER_DAY = false;
                using (var game = Launch(1, () => { OfferToday(); PlayerPrefs.SetString("PurchasesModel_BoughtPacksID", PurchasesModel.ALL_ANIMALS_PACK); }))
                {
                    Assert.Null(GameHost.Find<OfferNotificationView>());
                    Assert.False(Config.IS_OFFER_DAY);
                }
            }
            finally
            {
                Config.IS_OFFER_DAY = false;
            }
        }

        private static void OfferToday()
        {
            PlayerPrefs.SetInt("offer_notifications", 1);
            PlayerPrefs.SetInt("first_offer_fire_day", Today);
        }

        // A launch after `launches` earlier ones, whose PlayerPrefs hold what seed sets, through the pre-menu.
        private static GameHost Launch(int launches, Action seed)
        {
            var game = new GameHost(start: false);
            PlayerPrefs.SetInt("app_entered_times", launches);
            seed();
            game.Start();
            game.PassPremenu();
            return game;
        }

        // The back key on the main menu; whether RateUs opened.
        private static bool CloseShowsRateUs(GameHost game)
        {
            Input.PressKey(KeyCode.Escape);
            game.Seconds(1);
            return GameHost.Find<RateUsView>() != null;
        }

        private static int Scheduled(GameHost game)
        {
            return game.Log.Count(l => l.StartsWith("#AS2 | LocalNotificationsService. Notification #") && l.Contains(" scheduled for "));
        }
    }
}
