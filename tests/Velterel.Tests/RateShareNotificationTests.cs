using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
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

        // Job 16: closing the game quits on the install day; from the third launch on a later day, an app not yet
        // rated asks the host for the RateUs popup instead of quitting, once a day even over a relaunch; a rated app
        // just quits.
        [Fact]
        public void CloseGameQuitsOrAsksForRatingOnceADay()
        {
            using (var game = new GameHost())
            {
                game.Send(ScreensEvent.WantCloseGame);
                Assert.True(Application.IsQuitRequested);
            }
            string dataPath;
            using (var game = Launch(2, () => PlayerPrefs.SetInt("abc_toyland_install_day", Today - 1)))
            {
                dataPath = game.DataPath;
                game.Send(ScreensEvent.WantCloseGame);
                Assert.False(Application.IsQuitRequested);
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.Popups.GetFor(PopupType.RateUs) + "'"));
            }
            using (var game = new GameHost(dataPath))
            {
                game.Send(ScreensEvent.WantCloseGame);
                Assert.True(Application.IsQuitRequested);
            }
            using (var game = Launch(2, () => { PlayerPrefs.SetInt("abc_toyland_install_day", Today - 1); PlayerPrefs.SetInt("app_was_rated", 1); }))
            {
                game.Send(ScreensEvent.WantCloseGame);
                Assert.True(Application.IsQuitRequested);
            }
        }

        // Job 16, the free gift: RateUsView's collect-gift goes through RateUsMediator to GiveFreeGift, which completes
        // the kid's next challenge in the first unlocked area: its collectible piece is unlocked, the kid moves three
        // animals on, and the host is asked for the collectible screen as a gift.
        [Fact]
        public void FreeGiftUnlocksTheNextJungleCollectibleAndOpensItsScreen()
        {
            using (var game = new GameHost())
            {
                var opened = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                game.Send(ChooseUserEvent.Skiped);

                var rateUs = new GameObject("RateUs").AddComponent<RateUsView>();
                try
                {
                    rateUs.dispatcher.Dispatch(RateUsEvent.WantCollectGift);
                }
                catch (ArgumentException e) when (e.Message.Contains("instantiate is null"))
                {
                    // MainView's collectible screen is a prefab that is not here.
                }
                var gift = (ScreensEventPayloads.OpenChallengeCollectible)opened.Single().data;
                Assert.Equal(Area.Jungle, gift.AreaID);
                Assert.True(gift.FromFreeGift);
                Assert.True(gift.Collectible >= 0);
                Assert.Contains(gift.Collectible, CollectiblesModel.GetUnlockedForArea(Area.Jungle));
                Assert.Equal(3, game.Get<IUsersModel>().GetCurrentUser().GetCurrentChallenge(Area.Jungle));
            }
        }

        // Job 17: a collectible's share goes through SocialShareCommand to SocialFeaturesService, which hands the named
        // screenshot in the data folder to the device's share sheet; a share without a screenshot shares nothing.
        [Fact]
        public void SocialShareSharesTheNamedScreenshotOnly()
        {
            using (var game = new GameHost())
            {
                game.Send(ChooseUserEvent.Skiped);
                game.Send(SocialFeaturesEvent.SocialShare, new SocialEventPayloads.SocialCollectibleShareInfo("Lion.png", "Lion"));
                game.Send(SocialFeaturesEvent.SocialShare, new SocialEventPayloads.SocialCollectibleShareInfo(string.Empty, "Tiger"));

                string shared = game.Log.Single(l => l.StartsWith("EtceteraAndroid.shareWithNativeShareIntent"));
                Assert.EndsWith(" | " + game.DataPath + "/Lion.png", shared);
            }
        }

        // Job 19: the pre-menu's finish schedules the three reminders and, only once, the two offers, kept for the
        // next launch; the first launch asks for no in-game popup.
        [Fact]
        public void PremenuFinishSchedulesRemindersEachLaunchAndOffersOnce()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                game.Send(ChooseUserEvent.Skiped);
                Assert.Equal(5, Scheduled(game));
                Assert.Contains("#AS2 | LAUNCH_NUMBER - 1. Return", game.Log);
            }
            using (var game = new GameHost(dataPath))
            {
                var model = game.Get<ILocalNotificationsModel>();
                Assert.NotNull(model.GetActiveNotification(LocalNotificationsModel.SecondOffer));
                Assert.NotEqual(-1, model.FirstOfferFireDay);

                game.Send(ChooseUserEvent.Skiped);
                Assert.Equal(3, Scheduled(game));
                Assert.NotNull(model.GetActiveNotification(LocalNotificationsModel.FirstOffer));
            }
        }

        // Job 19, PopupNotificationsService on a later launch: on the first offer's day the host is asked for the offer
        // popup as an offer day, unless the pack was bought; every eighth launch it is asked for the cross-app offer.
        [Fact]
        public void LaterLaunchesAskForTheOfferOrTheCrossAppPopup()
        {
            try
            {
                using (var game = Launch(1, OfferToday))
                {
                    Assert.Equal("OfferNotification", PopupAskedAfterPremenu(game));
                    Assert.True(Config.IS_OFFER_DAY);
                }
                Config.IS_OFFER_DAY = false;
                using (var game = Launch(1, () => { OfferToday(); PlayerPrefs.SetString("PurchasesModel_BoughtPacksID", PurchasesModel.ALL_ANIMALS_PACK); }))
                {
                    Assert.Null(PopupAskedAfterPremenu(game));
                    Assert.False(Config.IS_OFFER_DAY);
                }
                using (var game = Launch(7, () => { }))
                {
                    Assert.Equal("CrossAppOffer", PopupAskedAfterPremenu(game));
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

        // A launch after `launches` earlier ones, whose PlayerPrefs hold what seed sets.
        private static GameHost Launch(int launches, Action seed)
        {
            var game = new GameHost(start: false);
            PlayerPrefs.SetInt("app_entered_times", launches);
            seed();
            game.Start();
            return game;
        }

        private static string PopupAskedAfterPremenu(GameHost game)
        {
            int logged = game.Log.Count;
            game.Send(ChooseUserEvent.Skiped);
            string asked = game.Log.Skip(logged).FirstOrDefault(l => l.StartsWith("#AS2 | IPopup SHOW - "));
            return asked == null ? null : asked.Substring("#AS2 | IPopup SHOW - ".Length);
        }

        private static int Scheduled(GameHost game)
        {
            return game.Log.Count(l => l.StartsWith("#AS2 | LocalNotificationsService. Notification #") && l.Contains(" scheduled for "));
        }
    }
}
