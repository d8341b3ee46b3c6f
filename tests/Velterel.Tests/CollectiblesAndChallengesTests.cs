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
        // Job 15: three animals viewed open a trivia challenge; its win (sent by the trivia view through its mediator)
        // unlocks the area's first collectible piece, shown by the piece screen, whose confirmation goes back to the
        // area; the piece and the viewed animals are saved and read back on the next run.
        [Fact]
        public void ViewedAnimalsOpenAChallengeWhoseWinUnlocksAPieceReadBackAfterAReload()
        {
            string dataPath;
            using (var game = StartWithDefaultPlayer())
            {
                dataPath = game.DataPath;
                var opened = game.Record(ScreensEvent.MustOpenChallenge);
                var piece = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                var closed = game.Record(ScreensEvent.MustCloseChallenge);

                Assert.Equal(new[] { false, false, true }, ViewAnimals(game, Area.Jungle, 0, 1, 4));
                var info = (StartChallengeInfo)Assert.Single(opened).data;
                Assert.Equal(Challenge.NameTrivia, info.ChallengeData.ChallengeType);
                Assert.Equal(6, info.Animals.Count);
                Assert.Equal(new[] { 0, 1, 4 }, info.Animals.GetRange(0, 3));
                Assert.Contains(info.CorrectAnimal, new[] { 0, 1, 4 });
                Assert.Same(game.Get<IUsersModel>(), info.UsersModel);
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.MiniGames.BaseChallengeUI + "'"));

                var trivia = new GameObject().AddComponent<TriviaChallengeView>();
                GameHost.AsUnity(() => trivia.dispatcher.Dispatch(ScreensEvent.WantCloseChallenge, true));
                var unlocked = (OpenChallengeCollectible)Assert.Single(piece).data;
                Assert.Equal(Area.Jungle, unlocked.AreaID);
                Assert.Equal(0, unlocked.Collectible);
                Assert.False(unlocked.FromFreeGift);
                Assert.Equal(1, game.Get<IUsersModel>().GetCurrentUser().GetCurrentChallenge(Area.Jungle));
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.MiniGames.ChallengeCollectible + "'"));

                var pieceView = new GameObject().AddComponent<ChallengeCollectibleView>();
                GameHost.AsUnity(() => pieceView.dispatcher.Dispatch(ChallengeCollectibleEvent.Confirmed));
                Assert.Single(closed);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(new List<int> { 0 }, CollectiblesModel.GetUnlockedForArea(Area.Jungle));
                string[] jungle = Config.GetAreaAnimals(Area.Jungle.ToString());
                var viewed = game.Get<IUsersModel>().GetCurrentUser().AnimalsViewed;
                Assert.Equal(1, viewed["Jungle" + jungle[0]]);
                Assert.Equal(1, viewed["Jungle" + jungle[4]]);
            }
        }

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

        // Job 15's rules: a repeated animal does not count; a lost challenge (hidden through HideChallegeCommand and the
        // challenge view) gives nothing; a won challenge without a piece moves on; after the table's last challenge,
        // viewed animals still open challenges (the last cycle) and wins give no more progress or pieces.
        [Fact]
        public void ChallengeRulesRepeatedAnimalLostWinWithoutPieceAndTheEndOfTheTable()
        {
            using (var game = StartWithDefaultPlayer())
            {
                var opened = game.Record(ScreensEvent.MustOpenChallenge);
                var piece = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                var closed = game.Record(ScreensEvent.MustCloseChallenge);
                User user = game.Get<IUsersModel>().GetCurrentUser();

                Assert.Equal(new[] { false, false, false, true }, ViewAnimals(game, Area.Jungle, 0, 0, 1, 4));
                new GameObject().AddComponent<ChallengeBaseView>();
                game.Send(ChallengeEvent.WantHideChallenge, false);
                Assert.Single(closed);
                Assert.Equal(0, user.GetCurrentChallenge(Area.Jungle));

                user.Challenges[Area.Jungle] = 1;
                game.Send(ScreensEvent.WantCloseChallenge, true);
                Assert.Equal(2, user.GetCurrentChallenge(Area.Jungle));
                Assert.Equal(2, closed.Count);

                user.Challenges[Area.Jungle] = 28;
                Assert.Equal(new[] { false, false, true }, ViewAnimals(game, Area.Jungle, 0, 1, 4));
                Assert.Equal(2, opened.Count);
                Assert.Equal(Challenge.SoundTrivia, ((StartChallengeInfo)opened[1].data).ChallengeData.ChallengeType);
                game.Send(ScreensEvent.WantCloseChallenge, true);
                Assert.Equal(28, user.GetCurrentChallenge(Area.Jungle));
                Assert.Equal(3, closed.Count);
                Assert.Empty(piece);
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

        // What an area view sends when an animal has been watched; the answers say whether each view opened a challenge.
        private static List<bool> ViewAnimals(GameHost game, Area area, params int[] animals)
        {
            var answers = new List<bool>();
            foreach (int animal in animals)
            {
                game.Send(ChallengeEvent.AnimalViewed, new ChallengeAnimalView(area, animal, answers.Add));
            }
            return answers;
        }
    }
}
