using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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
        // Job 13: the Jungle fair's band: a touch on an animal starts its tune on the animal's own channel, the next
        // touch stops it.
        [Fact]
        public void TouchingABandAnimalStartsItsTuneAndTouchingItAgainStopsIt()
        {
            using (var game = TouchAtTheJungleFair("Music"))
            {
                game.Seconds(1f);
                Transform monkey = Object.FindObjectOfType<MusicalMinigame>().transform.Find("Monkey");
                var sounds = (AudioObjectController)GameHost.GetField(game.Get<ISoundService>(), "soundsController");
                AudioSource monkeyChannel = sounds.sfxSources[2];
                var volumes = new List<float>();
                for (int touch = 0; touch < 3; touch++)
                {
                    game.Touch(monkey);
                    volumes.Add(monkeyChannel.volume);
                }
                Assert.Equal(new[] { 1f, 0f, 1f }, volumes);
                Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
            }
        }

        // Job 13: the Jungle's offline activity opens after its intro, plays its voice-overs to the end and takes the
        // kid back to the area at its fair.
        [Fact]
        public void TheOfflineActivityPlaysToItsEndAndReturnsToTheArea()
        {
            using (var game = TouchAtTheJungleFair("Offline"))
            {
                game.PassParentalGate();
                game.Tap(GameHost.Find<IntroOfflinePopupView>(), "Continue");
                var opened = game.Record(ScreensEvent.MustOpenArea);
                game.Seconds(0.4f);
                Assert.NotNull(Object.FindObjectOfType<OfflineJungleView>());
                Assert.Empty(opened);

                game.Seconds(1f);
                Assert.Null(Object.FindObjectOfType<OfflineView>());
                Assert.Equal(Area.Jungle, ((OpenArea)opened.Single().data).AreaID);
                Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
            }
        }

        // Job 13 (quit): the back button leaves the band, whose animals are all put away, for the area at its fair.
        [Fact]
        public void TheBackButtonLeavesTheBandForTheArea()
        {
            using (var game = TouchAtTheJungleFair("Music"))
            {
                game.Seconds(1f);
                var opened = game.Record(ScreensEvent.MustOpenArea);
                game.Touch(Object.FindObjectOfType<MusicalMinigame>().transform.Find("Lion"));

                Object.FindObjectOfType<BaseMiniGameUIView>().transform.Find("HomeButton").GetComponent<Button>().Press();
                game.Seconds(1f);
                Assert.Null(Object.FindObjectOfType<MusicalMinigame>());
                Assert.True(((OpenArea)opened.Single().data).IsReturningFromFair);
                Assert.DoesNotContain(game.Log, l => l.Contains("Exception"));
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
    }
}
