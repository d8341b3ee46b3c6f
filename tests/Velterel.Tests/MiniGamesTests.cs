using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Xunit;

namespace Velterel.Tests
{
    public class MiniGamesTests
    {
        // Job 10: MatchIt starts for the kid's level, a wrong chip goes, the right one collapses its row, each move
        // asks the view to refresh, and the round that the view then resets is saved on the kid as played and won.
        [Fact]
        public void MatchItDropsAWrongChipCollapsesARowOnTheRightOneAndSavesTheRoundOnTheKid()
        {
            string dataPath;
            using (var game = StartedWithAKid())
            {
                dataPath = game.DataPath;
                var refreshes = game.Record(MiniGameEvent.Refresh);
                Open(game, MiniGameEvent.MatchItStarted, MiniGame.MatchIt);
                Assert.Equal(2, MinigameMatchItModel.GetRowsCount());
                Assert.Equal(4, MinigameMatchItModel.GetPiecesCountFor(0));

                int valid = MinigameMatchItModel.GetValidPairIndex();
                int wrong = Enumerable.Range(0, 4).Select(i => MinigameMatchItModel.GetPieceIndexAt(0, i)).First(p => p != valid);
                game.Send(MatchItEvent.PieceSelected, new MiniGamePayloads.MatchItSelectedPiece(wrong, 0));
                Assert.Equal(3, MinigameMatchItModel.GetPiecesCountFor(0));
                Assert.Single(refreshes);

                game.Send(MatchItEvent.PieceSelected, new MiniGamePayloads.MatchItSelectedPiece(valid, 0));
                game.Send(MatchItEvent.PieceSelected, new MiniGamePayloads.MatchItSelectedPiece(valid, 1));
                Assert.Equal(1, MinigameMatchItModel.GetPiecesCountFor(0));
                Assert.Equal(valid, MinigameMatchItModel.GetPieceIndexAt(1, 0));

                game.Send(MatchItEvent.Reset);
                Assert.Equal(4, refreshes.Count);
                Assert.Equal(4, MinigameMatchItModel.GetPiecesCountFor(0));
            }
            using (var game = new GameHost(dataPath))
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
                Assert.Equal(1, kid.WonTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
            }
        }

        // Job 11: MemoTest deals the kid's level, a wrong pair turns back, right pairs leave the board, and the
        // cleared board is saved on the kid as a played and won game.
        [Fact]
        public void MemoTestTurnsBackAWrongPairTakesARightOneAndSavesTheFinishedGameOnTheKid()
        {
            string dataPath;
            using (var game = StartedWithAKid())
            {
                dataPath = game.DataPath;
                Open(game, MiniGameEvent.MemoTestStarted, MiniGame.Memotest);
                var cards = MinigameMemoTestModel.GetPiecesList().Select(Card).ToList();
                Assert.Equal(4, cards.Count);
                MemoTestItem first = cards[0];
                MemoTestItem other = cards.First(c => c.AnimalName != first.AnimalName);
                MemoTestItem pair = cards.Last(c => c.AnimalName == first.AnimalName);

                Turn(game, first);
                Turn(game, other);
                Assert.False(first.CanBeClicked());
                game.Seconds(2f);
                Assert.True(first.CanBeClicked());
                Assert.True(other.CanBeClicked());

                Turn(game, first);
                Turn(game, pair);
                Assert.Equal(2, MinigameMemoTestModel.GetPiecesList().Count);
                foreach (MemoTestItem card in cards.Where(c => c.AnimalName != first.AnimalName))
                {
                    Turn(game, card);
                }
                Assert.Empty(MinigameMemoTestModel.GetPiecesList());
            }
            using (var game = new GameHost(dataPath))
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                Assert.Equal(1, kid.WonTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
            }
        }

        // Job 12: a wrong animal fails its round, the right one ends it; after five rounds the game tells its view
        // it is over, and the kid keeps five played rounds, four of them won.
        [Fact]
        public void TriviaFailsARoundOnAWrongAnimalFinishesAfterFiveAndSavesThemOnTheKid()
        {
            string dataPath;
            var answers = new List<bool>();
            int finished = 0;
            using (var game = StartedWithAKid())
            {
                dataPath = game.DataPath;
                MinigameTriviaModel.OnAnimalClicked += (right, animal) => answers.Add(right);
                MinigameTriviaModel.OnGameFinished += delay => finished++;
                Open(game, MiniGameEvent.TriviaStarted, MiniGame.Trivia);
                Assert.Equal(2, MinigameTriviaModel.GetAnimals().Count);
                for (int round = 0; round < 5; round++)
                {
                    string right = MinigameTriviaModel.GetCorrectAnimal();
                    if (round == 0)
                    {
                        game.Send(TriviaEvent.AnimalClicked, MinigameTriviaModel.GetAnimals().First(a => a != right));
                    }
                    game.Send(TriviaEvent.AnimalClicked, right);
                    game.Send(TriviaEvent.AfterAnimalSelection);
                }
            }
            Assert.Equal(new[] { false, true, true, true, true, true }, answers);
            Assert.Equal(1, finished);
            using (var game = new GameHost(dataPath))
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Assert.Equal(5, kid.PlayedTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
                // As first written, the kid's won count grows with each matched round, failed or not.
                Assert.Equal(5, kid.WonTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
            }
        }

        // Jobs 10-12, the levels: a lost game counts as played only; enough played and won games raise the level,
        // start the counts again and deal the next level's pieces.
        [Fact]
        public void MatchItLosesOnTooManyWrongChipsAndLevelsUpAfterTenGamesWithSevenWon()
        {
            using (var game = StartedWithAKid())
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Open(game, MiniGameEvent.MatchItStarted, MiniGame.MatchIt);
                int valid = MinigameMatchItModel.GetValidPairIndex();
                foreach (int wrong in Enumerable.Range(0, 4).Where(p => p != valid).Take(2))
                {
                    game.Send(MatchItEvent.PieceSelected, new MiniGamePayloads.MatchItSelectedPiece(wrong, 0));
                }
                game.Send(MatchItEvent.Reset);
                Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
                Assert.Equal(0, kid.WonTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);

                Assert.Equal(2, MinigameMatchItModel.GetPiecesCountFor(1));
                for (int won = 0; won < 9; won++)
                {
                    game.Send(MatchItEvent.Reset);
                }
                Assert.Equal(2, kid.DifficultyByMiniGame[MiniGame.MatchIt][Area.Jungle]);
                Assert.Equal(0, kid.PlayedTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
                Assert.Equal(3, MinigameMatchItModel.GetPiecesCountFor(1));
            }
        }

        [Fact]
        public void MemoTestLosesOnTooManyMovesAndLevelsUpAfterFiveGamesWithFourWon()
        {
            using (var game = StartedWithAKid())
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                for (int played = 0; played < 5; played++)
                {
                    Open(game, MiniGameEvent.MemoTestStarted, MiniGame.Memotest);
                    var cards = MinigameMemoTestModel.GetPiecesList().Select(Card).ToList();
                    for (int miss = 0; played == 0 && miss < 3; miss++)
                    {
                        // three wrong pairs before the two right ones: five moves, one more than level 1 allows
                        Turn(game, cards.First(c => c.AnimalName == cards[0].AnimalName));
                        Turn(game, cards.First(c => c.AnimalName != cards[0].AnimalName));
                        game.Seconds(2f);
                    }
                    foreach (MemoTestItem card in cards.OrderBy(c => c.AnimalName))
                    {
                        Turn(game, card);
                    }
                    if (played == 0)
                    {
                        Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                        Assert.Equal(0, kid.WonTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                    }
                }
                Assert.Equal(2, kid.DifficultyByMiniGame[MiniGame.Memotest][Area.Jungle]);
                Assert.Equal(1, kid.NewDifficultyLevelMsg[MiniGame.Memotest][Area.Jungle]);
                Assert.Equal(0, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                Open(game, MiniGameEvent.MemoTestStarted, MiniGame.Memotest);
                Assert.Equal(6, MinigameMemoTestModel.GetPiecesList().Count);
            }
        }

        [Fact]
        public void TriviaLevelsUpAfterTenRoundsWithSevenWonAndShowsTheNewAnimalsOnce()
        {
            using (var game = StartedWithAKid())
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                for (int round = 0; round < 10; round++)
                {
                    if (round % 5 == 0)
                    {
                        Open(game, MiniGameEvent.TriviaStarted, MiniGame.Trivia);
                    }
                    game.Send(TriviaEvent.AnimalClicked, MinigameTriviaModel.GetCorrectAnimal());
                    game.Send(TriviaEvent.AfterAnimalSelection);
                }
                Assert.Equal(2, kid.DifficultyByMiniGame[MiniGame.Trivia][Area.Jungle]);
                // The level-up resets the counts before the round that raised it is counted.
                Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
                Assert.Equal(1, kid.WonTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);

                Open(game, MiniGameEvent.TriviaStarted, MiniGame.Trivia);
                Assert.Equal(3, MinigameTriviaModel.GetAnimals().Count);
                Assert.Equal(3, MinigameTriviaModel.GetNewAnimalsCount());
                Assert.Equal(0, kid.NewDifficultyLevelMsg[MiniGame.Trivia][Area.Jungle]);
                game.Send(TriviaEvent.NewDifficultyLevelShown);
                Assert.Equal(0, MinigameTriviaModel.GetNewAnimalsCount());
            }
        }

        private static GameHost StartedWithAKid()
        {
            var game = new GameHost();
            game.Send(ChooseUserEvent.Skiped);
            return game;
        }

        // What ShowMiniGameCommand dispatches after its screen request: the kid's level and counts in the Jungle.
        private static void Open(GameHost game, MiniGameEvent started, MiniGame miniGame)
        {
            User kid = game.Get<IUsersModel>().GetCurrentUser();
            game.Send(started, new MiniGamePayloads.MiniGameParams(kid.DifficultyByMiniGame[miniGame][Area.Jungle],
                kid.PlayedTimesByMiniGame[miniGame][Area.Jungle], kid.WonTimesByMiniGame[miniGame][Area.Jungle], Area.Jungle));
        }

        private static void Turn(GameHost game, MemoTestItem card)
        {
            game.Send(MemoTestEvent.PieceClicked, card);
            game.Seconds(0.3f);
        }

        // A memo card as its prefab holds it (a closed face and an animal face), dealt one of the model's animals.
        private static MemoTestItem Card(string animal)
        {
            var card = new GameObject(animal).AddComponent<MemoTestItem>();
            foreach (string face in new[] { "_closedItem", "_animalObject" })
            {
                GameHost.SetField(card, face, new GameObject(face));
            }
            card.Init(animal, "OpenedItemBcg_1", Area.Jungle.ToString(), null, Vector2.zero);
            return card;
        }
    }
}
