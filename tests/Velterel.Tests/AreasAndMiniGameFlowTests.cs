using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Purchasing;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Components;
using Xunit;
using static Velterel.Controller.ScreensEventPayloads;

namespace Velterel.Tests
{
    public class AreasAndMiniGameFlowTests
    {
        // Job 8: the main menu scrolls to the forest and enters it (the host is asked for the area through its between
        // screen); in the area an animal is touched to its end and saved, and home asks for the main menu; read back.
        [Fact]
        public void EnteringAnAreaAndTouchingAnAnimalIsSavedOnTheKid()
        {
            string dataPath;
            using (var game = StartWithKid())
            {
                dataPath = game.DataPath;
                var opened = game.Record(ScreensEvent.MustOpenArea);
                var saved = game.Record(AreaMenuEvents.SaveUserData);
                var menu = game.Record(ScreensEvent.MustOpenMainMenu);

                game.Send(AreaMenuEvents.AreaChanged, new ChangeArea(Area.Forest));
                game.Send(ScreensEvent.WantOpenArea, new OpenArea(Area.Forest, null, null));
                Assert.Equal(Area.Forest, EnvironmentManager.GetCurrentArea());
                Assert.Equal(Area.Forest, ((OpenArea)opened.Single().data).AreaID);

                var areaUI = new GameObject("AreaUI").AddComponent<BaseAreaMenuUIView>();
                ViewSend(areaUI, ChallengeEvent.AnimalViewed, new ChallengesPayloads.ChallengeAnimalView(Area.Forest, 3));
                ViewSend(areaUI, AreaMenuEvents.SaveUserData);
                GameHost.AsUnity(areaUI.ReturnToMainMenu);
                Assert.Single(saved);
                Assert.False(((MainMenuPayloads)menu.Single().data).showingMainMenuFirstTime);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(1, game.Get<IUsersModel>().GetCurrentUser().AnimalsViewed["ForestDeer"]);
            }
        }

        // Job 8: each of the eight area views has its mediator bound, which hands the view's requests to the context.
        [Fact]
        public void EveryAreaViewHandsItsRequestsToTheContext()
        {
            using (var game = StartWithKid())
            {
                var opened = game.Record(ScreensEvent.MustOpenArea);
                Type[] areaViews =
                {
                    typeof(JungleAreaView), typeof(FarmAreaView), typeof(HomeAreaView), typeof(InsectsAreaView),
                    typeof(ForestAreaView), typeof(BirdsAreaView), typeof(IceAreaView), typeof(SeaAreaView)
                };
                foreach (Type type in areaViews)
                {
                    var view = (EventView)new GameObject(type.Name).AddComponent(type);
                    ViewSend(view, ScreensEvent.WantOpenArea, new OpenArea(Area.Jungle, null, null));
                }
                Assert.Equal(areaViews.Length, opened.Count);
            }
        }

        // Job 9: a mini-game picked at the fair is asked of the host for the area, at the kid's level (a two-year-old
        // plays the memo test at level 1).
        [Fact]
        public void PickingAMiniGameAtTheFairAsksForItAtTheKidsLevel()
        {
            using (var game = StartWithKid())
            {
                var opened = game.Record(ScreensEvent.MustOpenMiniGame);
                var fair = new GameObject("Fair").AddComponent<BaseFairMenuView>();
                ViewSend(fair, FairMenuEvent.MiniGameSelected, new OpenMiniGame(MiniGame.Memotest, Area.Farm));

                var payload = (OpenMiniGame)opened.Single().data;
                Assert.Equal(MiniGame.Memotest, payload.MiniGame);
                Assert.Equal(Area.Farm, payload.Location);
                Assert.Equal(1f, payload.Difficulty);
            }
        }

        // Job 9: the fair's lock overlays: the musical band and the offline activity are always open, the other games
        // stay locked until the animals pack is bought (the stand-in store answers paid only on the test's own call).
        [Fact]
        public void FairKeepsThePaidGamesLockedUntilThePackIsBought()
        {
            using (var game = StartWithKid())
            {
                var fair = new GameObject("Fair").AddComponent<BaseFairMenuView>();
                List<Transform> overlays = Enumerable.Range(0, 8).Select(i => new GameObject("Lock" + i).transform).ToList();
                GameHost.SetField(fair, "_minigamesLockedOverlays", overlays);
                GameHost.SetField(fair, "_animalsToHide", new List<GameObject>());
                Func<MiniGame, bool> locked = miniGame => overlays[(int)miniGame].gameObject.activeSelf;

                fair.UpdateLocks();
                Assert.True(locked(MiniGame.MatchIt) && locked(MiniGame.Memotest) && locked(MiniGame.Trivia));
                Assert.False(locked(MiniGame.Musical) || locked(MiniGame.Offline));

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                fair.UpdateLocks();
                Assert.False(locked(MiniGame.MatchIt) || locked(MiniGame.Memotest) || locked(MiniGame.Trivia));
            }
        }

        // Job 13: the musical band: each animal of the scene plays its tune on its own channel; a touch starts it,
        // the next one stops it. (Its bone animation has no skeleton data here, so that part logs an exception.)
        [Fact]
        public void TouchingABandAnimalStartsAndStopsItsTune()
        {
            using (var game = StartWithKid())
            {
                GameObject[] animals = { new GameObject("Bear"), new GameObject("Owl"), new GameObject("Fox") };
                GameHost.SetField(new GameObject("ForestScene(Clone)").AddComponent<MusicalMinigame>(), "_animals", animals);
                game.Seconds(0.2f);

                var sounds = (AudioObjectController)GameHost.GetField(game.Get<ISoundService>(), "soundsController");
                AudioSource owlChannel = sounds.sfxSources[2];
                TouchDispatcher owl = animals[1].GetComponent<TouchDispatcher>();
                var volumes = new List<float>();
                for (int touch = 0; touch < 3; touch++)
                {
                    GameHost.AsUnity(() => owl.OnTouchUp(animals[1]));
                    volumes.Add(owlChannel.volume);
                }
                Assert.Equal(new[] { 1f, 0f, 1f }, volumes);
            }
        }

        // Job 13: an offline activity: the host is asked for the area's subview; the subview plays its voice-overs
        // to the end, and OfflineView and its mediator take the kid back to the area.
        [Fact]
        public void OfflineActivityPlaysToItsEndAndReturnsToTheArea()
        {
            using (var game = StartWithKid())
            {
                game.Send(AreaMenuEvents.AreaChanged, new ChangeArea(Area.Jungle));
                var opened = game.Record(ScreensEvent.MustOpenArea);
                var offline = new GameObject("Offline").AddComponent<OfflineView>();
                GameHost.SetField(offline, "_subviewContainer", new GameObject("Subviews").transform);
                var ui = new GameObject("UI").AddComponent<BaseMiniGameUIView>();
                GameHost.AsUnity(() => offline.StartWith(ui, new OpenMiniGame(MiniGame.Offline, Area.Jungle)));
                string subviewPath = GamePrefabPathes.MiniGames.Offline.Subviews + Area.Jungle;
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + subviewPath + "'"));

                // The subview prefab is a scene: here the jungle subview is added by hand and joined as InitGame joins it.
                var subview = new GameObject("Jungle").AddComponent<OfflineJungleView>();
                GameHost.SetField(offline, "view", subview);
                subview.SetFinishHandler((Action)Delegate.CreateDelegate(typeof(Action), offline, "FinishGame"));
                subview.StartWith(null, Area.Jungle);
                Assert.Empty(opened);
                game.Seconds(0.5f);

                Assert.Equal(Area.Jungle, ((OpenArea)opened.Single().data).AreaID);
                Assert.True(subview == null);
            }
        }

        // Job 14: a mini-game started, finished and quit: the commands record it on the kid (a quit after the finish
        // is not counted), the finished game's view asks for its outro, the outro returns to the area at the fair and
        // a quit asks for the main menu; the kid's progress is read back after a reload.
        [Fact]
        public void StartedFinishedAndQuitMiniGamesAreRecordedOnTheKid()
        {
            string dataPath;
            using (var game = StartWithKid())
            {
                dataPath = game.DataPath;
                var outros = game.Record(MiniGameEvent.MustShowOutro);
                var opened = game.Record(ScreensEvent.MustOpenArea);
                var menu = game.Record(ScreensEvent.MustOpenMainMenu);

                game.Send(MiniGameEvent.Started, "3");
                var musical = new GameObject("Musical").AddComponent<MusicalView>();
                GameHost.SetField(musical, "_scenesAnchor", new GameObject("Scenes"));
                var ui = new GameObject("UI").AddComponent<BaseMiniGameUIView>();
                GameHost.AsUnity(() => musical.StartWith(ui, new OpenMiniGame(MiniGame.Musical, Area.Farm, 1)));
                ViewSend(musical, MiniGameEvent.Finished, new MiniGamePayloads.FinishMinigameParams(MiniGame.Musical, Area.Farm));
                Assert.Equal(MiniGame.Musical, ((MiniGameEventPayloads.MustShowOutro)outros.Single().data).MiniGame);
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + GamePrefabPathes.MiniGames.Outro + "'"));

                var outro = new GameObject("Outro").AddComponent<OutroView>();
                GameHost.AsUnity(() => ((IClosable)outro).Close());
                Assert.True(((OpenArea)opened.Single().data).IsReturningFromFair);

                int errors = game.Log.Count(l => l.Contains("NullReferenceException"));
                game.Send(MiniGameEvent.BackClicked, new MiniGameEventPayloads.HomeClicked(MiniGame.MatchIt, false));
                game.Send(MiniGameEvent.GoToFairMenu, new MiniGameEventPayloads.HomeClicked(MiniGame.Memotest, true));
                Assert.Equal(2, menu.Count(e => e.data is MainMenuPayloads));
                Assert.Equal(errors, game.Log.Count(l => l.Contains("NullReferenceException")));
            }
            using (var game = new GameHost(dataPath))
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Assert.Equal(1, kid.PlayedTimesByNumber["3"]);
                Assert.Equal(1, kid.FinishedTimesByMiniGame[MiniGame.Musical][Area.Farm]);
                Assert.Equal(1, kid.CurrentProgress);
                Assert.Equal(1, kid.QuittingTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
                Assert.Equal(0, kid.QuittingTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
            }
        }

        // A started game whose kid skipped the choose-kid screen: the default kid is the current user.
        private static GameHost StartWithKid()
        {
            var game = new GameHost();
            game.Send(ChooseUserEvent.Skiped);
            return game;
        }

        // What a view does on its own dispatcher; as in Unity, an exception on the way (a missing prefab) is logged.
        private static void ViewSend(EventView view, object evt, object data = null)
        {
            GameHost.AsUnity(() => view.dispatcher.Dispatch(evt, data));
        }

    }
}
