using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Popups;
using Xunit;
using static Velterel.Controller.ScreensEventPayloads;

namespace Velterel.Tests
{
    public class MusicalAndOfflineTests
    {
        // The band from Jungle's fair: a touch on an animal starts its tune on the animal's own channel, the
        // next touch stops it.
        [Fact]
        public void TouchingABandAnimalStartsItsTuneAndTouchingItAgainStopsIt()
        {
            using (var game = TouchAtTheJungleFair("Music"))
            {
                game.Seconds(1f);
                Transform monkey = GameHost.Find<MusicalMinigame>().transform.Find("Monkey");
                var sounds = (AudioObjectController)GameHost.GetField(game.Get<ISoundService>(), "soundsController");
                var volumes = new List<float>();
                for (int touch = 0; touch < 3; touch++)
                {
                    game.Touch(monkey);
                    volumes.Add(sounds.sfxSources[2].volume);
                }
                Assert.Equal(new[] { 1f, 0f, 1f }, volumes);
                NoException(game);
            }
        }

        // Jungle's offline activity opens after the parental gate and its intro, plays its voice-overs to the
        // end and takes the kid back to the area.
        [Fact]
        public void TheOfflineActivityPlaysToItsEndAndReturnsToTheArea()
        {
            using (var game = TouchAtTheJungleFair("Offline"))
            {
                game.PassParentalGate();
                game.Tap(GameHost.Find<IntroOfflinePopupView>(), "Continue");
                var areas = game.Record(ScreensEvent.MustOpenArea);
                game.Seconds(0.4f);
                Assert.NotNull(GameHost.Find<OfflineJungleView>());
                Assert.Empty(areas);

                game.Seconds(1f);
                Assert.Null(GameHost.Find<OfflineView>());
                Assert.Equal(Area.Jungle, ((OpenArea)areas.Single().data).AreaID);
                Assert.NotNull(GameHost.Find<AreaManager>());
                NoException(game);
            }
        }

        // The back button puts the band away, its touched and untouched animals alike, and returns to
        // the area at its fair. The music that the band stopped starts again on the way home to the menu.
        [Fact]
        public void TheBackButtonLeavesTheBandForTheArea()
        {
            using (var game = TouchAtTheJungleFair("Music"))
            {
                game.Seconds(1f);
                var areas = game.Record(ScreensEvent.MustOpenArea);
                game.Touch(GameHost.Find<MusicalMinigame>().transform.Find("Lion"));

                PressBack();
                game.Seconds(1f);
                Assert.Null(GameHost.Find<MusicalMinigame>());
                Assert.True(((OpenArea)areas.Single().data).IsReturningFromFair);
                Assert.NotNull(GameHost.Find<AreaManager>());
                int menuMusic = game.Log.Count(l => l.EndsWith("Music/Music_MainMenu_Final"));
                game.Seconds(2f);
                game.Tap(GameHost.Find<BaseAreaMenuUIView>(), "Home/Button");
                game.Seconds(3f);
                Assert.Equal(menuMusic + 1, game.Log.Count(l => l.EndsWith("Music/Music_MainMenu_Final")));
                NoException(game);
            }
        }

        // The band's tutorial: the kid's first band shows a hint on its middle animal and is saved as seen; the next
        // band opens without it.
        [Fact]
        public void OnlyTheKidsFirstBandShowsItsTutorial()
        {
            string dataPath;
            using (var game = TouchAtTheJungleFair("Music"))
            {
                dataPath = game.DataPath;
                game.Seconds(1f);
                Assert.NotNull(GameHost.Find<SimpleTutorialUtil.HintBehaviour>());

                PressBack();
                game.Seconds(2f);
                game.Touch(AreasFair().transform.Find("Music"));
                game.Seconds(1f);
                Assert.NotNull(GameHost.Find<MusicalMinigame>());
                Assert.Null(GameHost.Find<SimpleTutorialUtil.HintBehaviour>());
                NoException(game);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.True(game.Get<IUsersModel>().GetCurrentUser().IsFirstMusical);
            }
        }

        // Other areas, once the animals pack is bought: Ice's fair opens Ice's own band and activity, which ends back
        // in Ice.
        [Fact]
        public void ABoughtAreasFairOpensItsOwnBandAndActivity()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                AreaManager jungle = game.EnterJungle();
                for (int action = 1; action <= 3; action++)
                {
                    game.Touch(jungle.GetComponentsInChildren<BaseAnimalItem>()[0].GetComponent<Collider2D>());
                }
                game.Tap(GameHost.Find<BaseAreaMenuUIView>(), "Buttons/Left");
                game.Seconds(3f);
                BaseFairMenuView fair = game.ToFair();
                game.Touch(fair.transform.Find("Music"));
                game.Seconds(1f);
                Assert.Equal("IceScene(Clone)", GameHost.Find<MusicalMinigame>().name);
                PressBack();
                game.Seconds(2f);

                game.Touch(AreasFair().transform.Find("Offline"));
                game.PassParentalGate();
                var areas = game.Record(ScreensEvent.MustOpenArea);
                game.Tap(GameHost.Find<IntroOfflinePopupView>(), "Continue");
                game.Seconds(1.5f);
                Assert.Equal(Area.Ice, ((OpenArea)areas.Single().data).AreaID);
                Assert.NotNull(GameHost.Find<AreaManager>());
                NoException(game);
            }
        }

        // From the start to Jungle's fair, whose game button (Music or Offline) is touched.
        private static GameHost TouchAtTheJungleFair(string button)
        {
            GameHost game = TutorialAndMenuTests.MenuRun();
            game.EnterJungle();
            game.Touch(game.ToFair().transform.Find(button));
            return game;
        }

        // No exception logged, nor one that killed a tween (the between screen opens and closes the games in one).
        private static void NoException(GameHost game)
        {
            Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
        }

        // The fair of the area that a game returned to.
        private static BaseFairMenuView AreasFair()
        {
            return GameHost.Find<AreaManager>().GetComponentsInChildren<BaseFairMenuView>()[0];
        }

        private static void PressBack()
        {
            GameHost.Find<BaseMiniGameUIView>().transform.Find("HomeButton").GetComponent<Button>().Press();
        }
    }
}
