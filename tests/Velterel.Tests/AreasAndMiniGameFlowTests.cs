using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.mediation.impl;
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
using static Velterel.Controller.ScreensEventPayloads;

namespace Velterel.Tests
{
    public class AreasAndMiniGameFlowTests
    {
        // The menu's guided steps: a tap on the menu's sign ends the click-area step (its particles go, index 1 is
        // saved); entering Jungle from the menu opens it through AreaManager, its buttons held until the first
        // launch's guided step is done: touching the first animal plays its three actions, which completes the step
        // and saves the animal as seen. The name sign says the animal's name; the collectibles button opens Jungle's
        // collectibles, whose Home comes back. The left arrow at the first animal changes to the area before (Ice),
        // and home asks for the main menu.
        [Fact]
        public void EnteringJungleTouchingItsAnimalChangingAreaAndGoingHome()
        {
            string dataPath;
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                dataPath = game.DataPath;
                game.MenuReady();
                Transform sign = GameHost.Find<MainMenuUIView>().transform.Find("Sign");
                Assert.NotEmpty(sign.GetComponentsInChildren<UIParticle>());
                game.Tap(sign.GetComponent<Button>());
                Assert.Empty(sign.GetComponentsInChildren<UIParticle>());
                AreaManager manager = game.EnterJungle();
                var ui = GameHost.Find<BaseAreaMenuUIView>();
                Assert.Equal(Area.Jungle, manager.GetComponentsInChildren<BaseAreaViewNew>()[0].GetAreaID());
                Assert.False(ui.IsEnabled());

                for (int action = 1; action <= 3; action++)
                {
                    game.Touch(manager.GetComponentsInChildren<BaseAnimalItem>()[0].GetComponent<Collider2D>());
                    game.Seconds(0.5f);
                }
                Assert.Equal(2, game.Log.Count(l => l == "#AS2 | OnAnimationComplete.GotoAndPlay - IDLE"));
                Assert.Equal(new[] { 0 }, User.GuidedExpMuseumProgress);
                Assert.True(ui.IsEnabled());

                game.Tap(ui, "Buttons/AnimalName");
                Assert.Contains("#AS2 | PLAY SOUND null - Sounds/VoiceOver/ENG/Jungle/Names/sfx_name_JungleLion", game.Log);
                var collectibles = game.OpenCollectibles(ui);
                Assert.Equal(LocalizationModel.GetStringFor("Jungle").ToUpper(), collectibles.transform.Find("Title2").GetComponent<Text>().text);
                game.Tap(collectibles, "HomeButton");
                game.Seconds(3f);
                Assert.Null(GameHost.Find<CollectiblesView>());
                ui = GameHost.Find<BaseAreaMenuUIView>();
                Assert.True(ui.IsEnabled());
                Assert.Equal(Area.Jungle, EnvironmentManager.GetCurrentArea());

                game.Tap(ui, "Buttons/Left");
                game.Seconds(3f);
                Assert.Equal(Area.Ice, EnvironmentManager.GetCurrentArea());
                Assert.Equal(LocalizationModel.GetStringFor("Ice"), ui.transform.Find("Sign/Title").GetComponent<Text>().text);

                var menu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Tap(ui, "Home/Button");
                game.Seconds(3f);
                Assert.False(((MainMenuPayloads)menu.Single().data).showingMainMenuFirstTime);
                Assert.Null(GameHost.Find<AreaManager>());
                Assert.Equal(Area.Ice, game.MenuReady().GetComponentsInChildren<BaseAreaViewNew>()[0].GetAreaID());
                TutorialAndMenuTests.NoException(game);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(1, game.Get<IUsersModel>().GetCurrentUser().AnimalsViewed["JungleLion"]);
                Assert.Equal(1, PlayerPrefs.GetInt("PlayerStepsTutorialIndex"));
            }
        }

        // At Jungle's fair a game button asks for its mini-game for the area, at the kid's level; a second
        // button touched while it opens is ignored. The locks stand on the games that the pack unlocks, not on the
        // band and the offline activity.
        [Fact]
        public void FairGameButtonAsksForItsMiniGame()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.EnterJungle();
                BaseFairMenuView fair = game.ToFair();
                Func<string, bool> locked = name => fair.transform.Find("Lock" + name).gameObject.activeSelf;
                Assert.True(locked("MatchIt") && locked("Memotest") && locked("Trivia"));
                Assert.False(locked("Musical") || locked("Offline"));

                TutorialAndMenuTests.NoException(game);
                var opened = game.Record(ScreensEvent.MustOpenMiniGame);
                game.Touch(fair.transform.Find("Memo"));
                game.Touch(fair.transform.Find("Trivia"));
                var payload = (OpenMiniGame)opened.Single().data;
                Assert.Equal((MiniGame.Memotest, Area.Jungle, 1f), (payload.MiniGame, payload.Location, payload.Difficulty));
            }
        }

        // The fair's offline activity asks for the parental gate first; once passed, its intro popup shows,
        // and its continue button asks for the offline game of the area.
        [Fact]
        public void OfflineGamePassesTheParentalGateAndItsIntroFirst()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.EnterJungle();
                BaseFairMenuView fair = game.ToFair();
                var opened = game.Record(ScreensEvent.MustOpenMiniGame);
                game.Touch(fair.transform.Find("Offline"));
                Assert.Null(GameHost.Find<IntroOfflinePopupView>());
                game.PassParentalGate();
                TutorialAndMenuTests.NoException(game);

                game.Tap(GameHost.Find<IntroOfflinePopupView>(), "Continue");
                var payload = (OpenMiniGame)opened.Single().data;
                Assert.Equal((MiniGame.Offline, Area.Jungle), (payload.MiniGame, payload.Location));
            }
        }

        // The areas' locks and the offer's timing: in a locked area (Ice, before Jungle) the animal does not play, and
        // the right arrow and the fair button offer the pack instead of moving on; with the pack bought, they move
        // on, and the area's fair shows no locks.
        [Fact]
        public void LockedAreaOffersThePackFromItsButtonsUntilItIsBought()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                AreaManager manager = game.EnterJungle();
                var ui = GameHost.Find<BaseAreaMenuUIView>();
                for (int action = 1; action <= 3; action++)
                {
                    game.Touch(manager.GetComponentsInChildren<BaseAnimalItem>()[0].GetComponent<Collider2D>());
                }
                game.Tap(ui, "Buttons/Left");
                game.Seconds(3f);
                Assert.Equal(Area.Ice, EnvironmentManager.GetCurrentArea());

                game.Touch(manager.GetComponentsInChildren<BaseAnimalItem>()[0].GetComponent<Collider2D>());
                Assert.Contains("#AS2 | Area locked. RETURN", game.Log);
                foreach (string button in new[] { "Buttons/Right", "Buttons/Fair" })
                {
                    game.Tap(ui, button);
                    game.Seconds(1f);
                    Assert.Equal(1, PopupSystem.Instance.PopupCount());
                    game.Tap(GameHost.Find<OfferNotificationView>(), "Close");
                    game.Seconds(1f);
                }
                Assert.Equal(Area.Ice, EnvironmentManager.GetCurrentArea());

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                game.Tap(ui, "Buttons/Fair");
                game.Seconds(1f);
                BaseFairMenuView fair = manager.GetComponentsInChildren<BaseFairMenuView>()[0];
                Assert.True(EnvironmentManager.GetIsInFair());
                Assert.DoesNotContain(fair.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Lock"));
                TutorialAndMenuTests.NoException(game);
            }
        }
    }
}
