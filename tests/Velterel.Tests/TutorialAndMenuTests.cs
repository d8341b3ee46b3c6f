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
        // Job 3: the first launch's main menu opens the adult tutorial popup over Jungle; its Next buttons page it to
        // its last screen, whose OK closes it; the kid's finished tutorial is saved, so the next launch shows none.
        [Fact]
        public void AdultTutorialOpensOverTheFirstMenuAndClosesFromItsButtons()
        {
            string dataPath;
            using (var game = MenuRun())
            {
                dataPath = game.DataPath;
                var tutorial = Object.FindObjectOfType<Tutorial>();
                Assert.Equal(1, PopupSystem.Instance.PopupCount());
                Bump(game, tutorial, "Next");
                Bump(game, tutorial, "Next");
                Assert.False(tutorial.transform.Find("Next").gameObject.activeSelf);
                Bump(game, tutorial, "Ok");
                game.Seconds(1f);
                Assert.True(tutorial == null);
                Assert.False(PopupSystem.Instance.IsAnyPopupNow());
                Assert.Contains("#AS2 | ANALYTICS | TutorialFinished | 1 | ", game.Log);
                Assert.True(game.MenuReady() != null);
                NoException(game);
            }
            using (var game = PremenuTests.NewRun(dataPath))
            {
                game.Send(GameCoverEvent.Finished);
                game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.English_US);
                game.Seconds(1f);
                Assert.NotNull(Object.FindObjectOfType<MainMenuManager>());
                Assert.Null(Object.FindObjectOfType<Tutorial>());
                Assert.True(UsersModel.IsAdultTutorialComplete());
            }
        }

        // Job 4: the main menu opens with Jungle (free: no lock) between its neighbours Ice and Farm and the two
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

                var ui = Object.FindObjectOfType<MainMenuUIView>();
                Assert.Equal(LocalizationModel.GetStringFor("Jungle"), ui.transform.Find("Sign/Title").GetComponent<Text>().text);
                Assert.False(ui.transform.Find("Sign/Locked").gameObject.activeSelf);
                NoException(game);
            }
        }

        // Job 4: the right arrow moves the menu to Farm (a second press while it scrolls is ignored), the left one
        // back to Jungle, and a swipe to the right past Jungle wraps round to Ice; each area is kept on the kid.
        [Fact]
        public void ArrowsAndTheScrollerMoveTheMenuFromAreaToArea()
        {
            using (var game = MenuRun())
            {
                MainMenuManager menu = game.MenuReady();
                var ui = Object.FindObjectOfType<MainMenuUIView>();
                Press(ui, "RightArrow");
                Press(ui, "RightArrow");
                game.MenuReady();
                Assert.Equal((Area.Farm, 1), (EnvironmentManager.GetCurrentArea(), UsersModel.GetLastMainMenuIndex()));
                Assert.Equal(LocalizationModel.GetStringFor("Farm"), ui.transform.Find("Sign/Title").GetComponent<Text>().text);
                Assert.True(ui.transform.Find("Sign/Locked").gameObject.activeSelf);

                Press(ui, "LeftArrow");
                game.MenuReady();
                game.Swipe(menu.transform, 800f);
                game.MenuReady();
                Assert.Equal((Area.Ice, 7), (EnvironmentManager.GetCurrentArea(), UsersModel.GetLastMainMenuIndex()));
                Assert.Contains(Area.Sea, menu.GetComponentsInChildren<BaseAreaViewNew>().Select(a => a.GetAreaID()));
                NoException(game);
            }
        }

        // Jobs 4 and 19: tapping a locked area offers the pack instead of entering it; the offer's buy asks first
        // whether there is internet, and the stand-in has none: the no-internet popup is asked for.
        [Fact]
        public void LockedAreaOffersThePackWhoseBuyFindsNoInternet()
        {
            using (var game = MenuRun())
            {
                MainMenuManager menu = game.MenuReady();
                Press(Object.FindObjectOfType<MainMenuUIView>(), "RightArrow");
                game.Touch(game.MenuReady().transform);
                game.Seconds(1f);
                var offer = Object.FindObjectOfType<OfferNotificationView>();
                Assert.Null(Object.FindObjectOfType<AreaManager>());

                int logged = game.Log.Count;
                GameHost.AsUnity(() => Press(offer, "Buy"));
                Assert.Contains("#AS2 | IPopup SHOW - NoInternetPopup", game.Log.Skip(logged));
                Press(offer, "Close");
                game.Seconds(1f);
                Assert.True(offer == null);
            }
        }

        // Job 19, the offer's timing: a pack bought while the offer is open (here through the store, answering paid)
        // turns it into the purchase-success popup, and closing that enters the area that was offered.
        [Fact]
        public void PackBoughtWhileOfferedShowsTheSuccessPopupAndEntersTheArea()
        {
            using (var game = MenuRun())
            {
                MainMenuManager menu = game.MenuReady();
                Press(Object.FindObjectOfType<MainMenuUIView>(), "RightArrow");
                game.Touch(game.MenuReady().transform);
                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK_DISCOUNT);
                game.Seconds(1f);
                Assert.Null(Object.FindObjectOfType<OfferNotificationView>());

                Press(Object.FindObjectOfType<PurchaseSuccessPopup>(), "Close");
                game.Seconds(3f);
                Assert.Equal(Area.Farm, Object.FindObjectOfType<AreaManager>().GetComponentsInChildren<BaseAreaViewNew>()[0].GetAreaID());
                NoException(game);
            }
        }

        // A fresh process whose kid skips the choose-kid screen: the main menu opens (the steps before it have no
        // prefabs yet). The guided tours' progress and the menu's first glimpse last for a process.
        internal static GameHost MenuRun(string dataPath = null)
        {
            User.GuidedExpMuseumProgress.Clear();
            User.GuidedExpFairProgress.Clear();
            Config.FarmAndIceWasShowedByMoving = false;
            var game = PremenuTests.NewRun(dataPath);
            game.Send(ChooseUserEvent.Skiped);
            game.Seconds(1f);
            return game;
        }

        internal static void Press(Component screen, string button)
        {
            screen.transform.Find(button).GetComponent<Button>().Press();
        }

        // A bump button's tap: it bumps, then raises its onClick.
        private static void Bump(GameHost game, Component screen, string button)
        {
            screen.transform.Find(button).GetComponent<BumpButton>().OnPointerClick(null);
            game.Seconds(1f);
        }

        internal static void Dump(GameHost game, string name)
        {
            System.IO.File.WriteAllLines("/tmp/scratch/" + name + ".log", game.Log);
        }

        internal static void NoException(GameHost game)
        {
            Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception") && !l.Contains("instantiate is null"));
        }
    }
}
