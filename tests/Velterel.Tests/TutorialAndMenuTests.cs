using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class TutorialAndMenuTests
    {
        // The first launch's main menu opens the adult tutorial popup over Jungle; Next, Prev and its page
        // toggles page it (here to its last screen), whose OK closes it; the kid's finished tutorial is saved, so the
        // next launch shows none.
        [Fact]
        public void AdultTutorialOpensOverTheFirstMenuAndClosesFromItsButtons()
        {
            string dataPath;
            using (var game = MenuRun())
            {
                dataPath = game.DataPath;
                var tutorial = GameHost.Find<Tutorial>();
                Assert.Equal(1, PopupSystem.Instance.PopupCount());
                Func<int, bool> shows = page => tutorial.transform.Find("Screens/Screen" + page).gameObject.activeSelf;
                game.Tap(tutorial, "Next");
                game.Seconds(1f);
                Assert.False(shows(0));
                game.Tap(tutorial, "Prev");
                game.Seconds(1f);
                Assert.True(shows(0) && !shows(1));
                tutorial.transform.Find("Toggle2").GetComponent<Toggle>().isOn = true;
                game.Seconds(1f);
                Assert.True(shows(2) && !shows(0));
                tutorial.transform.Find("Toggle1").GetComponent<Toggle>().isOn = true;
                game.Seconds(1f);
                Assert.True(shows(1) && !shows(2));
                tutorial.transform.Find("Toggle2").GetComponent<Toggle>().isOn = true;
                game.Seconds(1f);
                Assert.False(tutorial.transform.Find("Next").gameObject.activeSelf);
                game.Tap(tutorial, "Ok");
                game.Seconds(2f);
                Assert.True(tutorial == null);
                Assert.False(PopupSystem.Instance.IsAnyPopupNow());
                Assert.Contains("#AS2 | ANALYTICS | TutorialFinished | 1 | ", game.Log);
                NoException(game);
            }
            using (var game = new GameHost(dataPath))
            {
                game.Seconds(1f);
                game.Tap(GameHost.Find<LoadingBackground>());
                game.Seconds(2f);
                Assert.NotNull(GameHost.Find<MainMenuManager>());
                Assert.Null(GameHost.Find<Tutorial>());
                Assert.True(UsersModel.IsAdultTutorialComplete());
            }
        }

        // The back key over the adult tutorial closes it as its Skip does: the menu then takes the touch that
        // enters Jungle, and the kid's finished tutorial is saved.
        [Fact]
        public void BackKeyClosesTheAdultTutorialAsItsSkipDoes()
        {
            using (var game = MenuRun())
            {
                Input.PressKey(KeyCode.Escape);
                game.Seconds(1f);
                Assert.Null(GameHost.Find<Tutorial>());
                Assert.NotNull(game.EnterJungle());
                Assert.True(UsersModel.IsAdultTutorialComplete());
                NoException(game);
            }
        }

        // The main menu opens with Jungle (free: no lock) between its neighbours Ice and Farm and the two
        // transitions that join them; Jungle's animal stands in it.
        [Fact]
        public void MainMenuOpensWithJungleBetweenItsNeighbours()
        {
            using (var game = MenuRun())
            {
                MainMenuManager menu = game.MenuReady();
                var areas = menu.GetComponentsInChildren<BaseAreaViewNew>().ToDictionary(a => a.GetAreaID(), a => a.transform.localPosition.x);
                Assert.Equal(new[] { Area.Jungle, Area.Ice, Area.Farm }, areas.Keys);
                Assert.True(areas[Area.Ice] < areas[Area.Jungle] && areas[Area.Jungle] < areas[Area.Farm]);
                Assert.Equal(new[] { "IceJungle(Clone)", "JungleFarm(Clone)" }, menu.GetComponentsInChildren<BaseTransitionView>().Select(t => t.name).OrderBy(n => n));
                Assert.Equal("lion_clip", menu.GetComponentsInChildren<BaseAnimalItem>().Single().name);

                var ui = GameHost.Find<MainMenuUIView>();
                Assert.Equal(LocalizationModel.GetStringFor("Jungle"), ui.transform.Find("Sign/Title").GetComponent<Text>().text);
                Assert.False(ui.transform.Find("Sign/Locked").gameObject.activeSelf);
                NoException(game);
            }
        }

        // The right arrow moves the menu to Farm (a second press while it scrolls is ignored), the left one
        // back to Jungle, and a swipe to the right past Jungle wraps round to Ice; each area is kept on the kid.
        [Fact]
        public void ArrowsAndTheScrollerMoveTheMenuFromAreaToArea()
        {
            using (var game = MenuRun())
            {
                MainMenuManager menu = game.MenuReady();
                var ui = GameHost.Find<MainMenuUIView>();
                game.Tap(ui, "RightArrow");
                game.Tap(ui, "RightArrow");
                game.MenuReady();
                Assert.Equal((Area.Farm, 1), (EnvironmentManager.GetCurrentArea(), UsersModel.GetLastMainMenuIndex()));
                Assert.Equal(LocalizationModel.GetStringFor("Farm"), ui.transform.Find("Sign/Title").GetComponent<Text>().text);
                Assert.True(ui.transform.Find("Sign/Locked").gameObject.activeSelf);

                game.Tap(ui, "LeftArrow");
                game.MenuReady();
                game.Swipe(menu.transform, 800f);
                game.MenuReady();
                Assert.Equal((Area.Ice, 7), (EnvironmentManager.GetCurrentArea(), UsersModel.GetLastMainMenuIndex()));
                Assert.Contains(Area.Sea, menu.GetComponentsInChildren<BaseAreaViewNew>().Select(a => a.GetAreaID()));
                NoException(game);
            }
        }

        // Tapping a locked area offers the pack instead of entering it; the offer's buy asks first
        // whether there is internet, and the stand-in has none: the no-internet popup is asked for.
        [Fact]
        public void LockedAreaOffersThePackWhoseBuyFindsNoInternet()
        {
            using (var game = MenuRun())
            {
                game.MenuReady();
                game.Tap(GameHost.Find<MainMenuUIView>(), "RightArrow");
                game.Touch(game.MenuReady().transform);
                game.Seconds(1f);
                var offer = GameHost.Find<OfferNotificationView>();
                Assert.Null(GameHost.Find<AreaManager>());

                game.Tap(offer, "Buy");
                game.Tap(GameHost.Find<NoInternetPopupView>(), "ButtonClose");
                game.Tap(offer, "Close");
                game.Seconds(1f);
                Assert.True(offer == null);
                Assert.False(PopupSystem.Instance.IsAnyPopupNow());
                NoException(game);
            }
        }

        // The offer's timing: a pack bought while the offer is open (here through the store, answering paid)
        // turns it into the purchase-success popup, and closing that enters the area that was offered.
        [Fact]
        public void PackBoughtWhileOfferedShowsTheSuccessPopupAndEntersTheArea()
        {
            using (var game = MenuRun())
            {
                game.MenuReady();
                game.Tap(GameHost.Find<MainMenuUIView>(), "RightArrow");
                game.Touch(game.MenuReady().transform);
                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK_DISCOUNT);
                game.Seconds(1f);
                Assert.Null(GameHost.Find<OfferNotificationView>());

                game.Tap(GameHost.Find<PurchaseSuccessPopup>(), "Close");
                game.Seconds(3f);
                Assert.Equal(Area.Farm, GameHost.Find<AreaManager>().GetComponentsInChildren<BaseAreaViewNew>()[0].GetAreaID());
                NoException(game);
            }
        }

        // A fresh process, from the start through the pre-menu to the main menu. The guided tours' progress and the
        // menu's first glimpse at its neighbours last for a process.
        internal static GameHost MenuRun()
        {
            var game = new GameHost();
            game.PassPremenu();
            return game;
        }

        internal static void NoException(GameHost game)
        {
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
        }
    }
}
