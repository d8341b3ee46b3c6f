using System.Collections.Generic;
using UnityEngine;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Xunit;
using static Velterel.Controller.ChallengesPayloads;
using static Velterel.Controller.ScreensEventPayloads;

namespace Velterel.Tests
{
    public class CollectiblesAndChallengesTests
    {
        // Job 7: the collectibles button of the challenge screen asks, through its mediator and ShowCollectiblesCommand,
        // for the collectibles screen of the current area, not from the main menu.
        [Fact]
        public void CollectiblesButtonAsksForTheCollectiblesScreenOfTheCurrentArea()
        {
            using (var game = StartWithDefaultPlayer())
            {
                var screen = game.Record(ScreensEvent.MustOpenCollectibles);
                var challengeUI = new GameObject().AddComponent<BaseChallengeUIView>();

                GameHost.AsUnity(challengeUI.OnCollectiblesClicked);

                var payload = (OpenCollectiblesScreen)Assert.Single(screen).data;
                Assert.Equal(EnvironmentManager.GetCurrentArea(), payload.AreaID);
                Assert.False(payload.FromMainMenu);
            }
        }

        // The pre-menu's "skip": the default player is created and chosen.
        private static GameHost StartWithDefaultPlayer()
        {
            var game = new GameHost();
            game.Send(ChooseUserEvent.Skiped);
            // The challenges model keeps the last area's viewed animals for the session (static): one view elsewhere
            // starts the next area afresh.
            game.Send(ChallengeEvent.AnimalViewed, new ChallengeAnimalView(Area.Ice, 0));
            return game;
        }
    }
}
