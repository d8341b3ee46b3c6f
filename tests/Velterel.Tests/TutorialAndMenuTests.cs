using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Components;
using Xunit;

namespace Velterel.Tests
{
    public class TutorialAndMenuTests
    {
        // Job 3: WantOpenTutorial asks for the tutorial screen; its skip goes through TutorialUIMediator and ShowMainMenuCommand to the menu.
        [Fact]
        public void TutorialIsAskedForAndSkippingItOpensTheMainMenu()
        {
            using (var game = PremenuTests.NewRun())
            {
                var tutorial = game.Record(ScreensEvent.MustOpenTutorial);
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);

                game.Send(ScreensEvent.WantOpenTutorial);
                Assert.Single(tutorial);
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.Tutorial + "'"));

                var view = new GameObject("TutorialUI").AddComponent<TutorialUIView>();
                GameHost.AsUnity(view.OnSkipOrOkClick);
                Assert.Contains("#AS2 | ANALYTICS | TutorialSkiped | 0 | ", game.Log);
                Assert.Single(mainMenu);
            }
        }

        // Job 3, steps tutorial: only the active step's checker lights and completes it, the next one lights; ten animals in turn; kept.
        [Fact]
        public void StepsTutorialCompletesOnlyTheActiveStepAndKeepsItsProgress()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                int areaLit = 0, animalLit = 0;
                var area = Checker(StepsTutorialModel.STEP_CLICK_AREA, 0, () => areaLit++);
                var animal = Checker(StepsTutorialModel.STEP_CLICK_ANIMAL, 0, () => animalLit++);
                Assert.Equal((1, 0), (areaLit, animalLit));

                animal.TutorialStepTriggered();
                area.TutorialStepTriggered();
                Assert.Equal((1, 1), (areaLit, animalLit));

                var service = StepsTutorialService.Instance();
                service.CompleteStep(StepsTutorialModel.STEP_CLICK_ANIMAL, 5);
                for (int i = 0; i < 9; i++)
                {
                    service.CompleteStep(StepsTutorialModel.STEP_CLICK_ANIMAL, i);
                }
            }
            using (var game = new GameHost(dataPath))
            {
                var model = game.Get<IStepsTutorialModel>();
                Assert.Equal(StepsTutorialModel.STEP_CLICK_ANIMAL, model.GetCurrentStepData().StepId);
                Assert.Equal(9, model.GetCurrentStepData().StepProgress);
                StepsTutorialService.Instance().CompleteStep(StepsTutorialModel.STEP_CLICK_ANIMAL, 9);
                Assert.Equal(StepsTutorialModel.STEP_CLICK_RIGHT_TO_FAIR, model.GetCurrentStepData().StepId);
            }
        }

        // Job 4: WantOpenMainMenu and options' Home ask for the main menu (tutorial on the first launch's first show); options saved.
        [Fact]
        public void MainMenuIsAskedForAndHomeFromOptionsSavesTheOptionsFirst()
        {
            string dataPath;
            using (var game = PremenuTests.NewRun())
            {
                dataPath = game.DataPath;
                var closeOverlay = game.Record(ScreensEvent.MustCloseLockedOverlay);
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);

                game.Send(ScreensEvent.WantOpenMainMenu);
                game.Get<IOptionsModel>().GetOptionsInstance().MusicEnabled = false;
                game.Send(OptionsEvent.HomeClicked);

                Assert.Equal(2, closeOverlay.Count);
                var menus = mainMenu.Select(e => (MainMenuPayloads)e.data).ToList();
                Assert.Equal(new[] { true, false }, menus.Select(p => p.showTutorial));
                Assert.Equal(new[] { true, false }, menus.Select(p => p.showingMainMenuFirstTime));
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.MainMenuUI + "'"));
            }
            using (var game = PremenuTests.NewRun(dataPath))
            {
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Send(ScreensEvent.WantOpenMainMenu);
                var menu = (MainMenuPayloads)mainMenu.Single().data;
                Assert.False(menu.showTutorial);
                Assert.True(menu.showingMainMenuFirstTime);
                Assert.False(OptionsModel.MusicEnabled);
            }
        }

        // Job 4, MainMenuUIView: collectibles asked for once however often tapped; the arrows pass only while the UI is enabled.
        [Fact]
        public void MainMenuUIOpensCollectiblesOnceAndPassesArrowsOnlyWhenEnabled()
        {
            using (var game = new GameHost())
            {
                var collectibles = game.Record(ScreensEvent.MustOpenCollectibles);
                var view = new GameObject("MainMenuUI").AddComponent<MainMenuUIView>();
                int arrows = 0;
                view.OnLeftClickCallback = () => arrows++;
                view.OnRightClickCallback = () => arrows++;

                GameHost.AsUnity(view.OnCollectiblesClick);
                GameHost.AsUnity(view.OnCollectiblesClick);
                var open = (ScreensEventPayloads.OpenCollectiblesScreen)collectibles.Single().data;
                Assert.Equal(Area.Jungle, open.AreaID);
                Assert.True(open.FromMainMenu);

                view.SetUIEnabled(true);
                view.OnLeftArrowClick();
                view.SetUIEnabled(false);
                view.OnRightArrowClick();
                Assert.Equal(1, arrows);
            }
        }

        // Job 4, area scroller: content past either end springs back unless disabled; MainMenuManager's areas wrap round Ice | Jungle.
        [Fact]
        public void ScrollerSpringsBackInsideItsBoundsAndTheAreasWrapRound()
        {
            using (var game = new GameHost())
            {
                var content = new GameObject("MainMenuContent").transform;
                var scroller = content.gameObject.AddComponent<Scroller>();
                scroller.Init(content, -20f, 0f);
                scroller.Inertia = false;
                var positions = new List<float>();
                scroller.OnValueChanged = p => positions.Add(p.x);

                content.localPosition = new Vector3(-30f, 0f, 0f);
                game.Seconds(1);
                Assert.Equal(-20f, content.localPosition.x, 2);
                Assert.Equal(1f, positions.Last(), 2);

                scroller.SetEnabled(false);
                content.localPosition = new Vector3(5f, 0f, 0f);
                game.Seconds(1);
                Assert.Equal(5f, content.localPosition.x);

                scroller.SetEnabled(true);
                game.Seconds(1);
                Assert.Equal(0f, content.localPosition.x, 2);
                Assert.Equal(0f, positions.Last(), 2);
            }
            Assert.Equal(new[] { Area.Ice, Area.Farm }, MainMenuManager.GetLeftRightAreasID(0));
            Assert.Equal(new[] { Area.Sea, Area.Jungle }, MainMenuManager.GetLeftRightAreasID(7));
            Assert.Equal(new[] { AreaTransition.JungleFarm, AreaTransition.IceJungle }, MainMenuManager.GetLeftRightTransitionsID(0));
        }

        // A checker as the area views add one: on a GameObject, for a step, with their own effect; then checked.
        private static TutorialCheckerView Checker(string stepId, int stepProgress, Action effect)
        {
            var checker = new GameObject(stepId).AddComponent<TutorialCheckerView>();
            checker.TargetTutorialStepId = stepId;
            checker.TargetTutorialStepProgress = stepProgress;
            checker.SetCustomEffectCallback(effect);
            checker.Check();
            return checker;
        }

    }
}
