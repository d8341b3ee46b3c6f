using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Xunit;

namespace Velterel.Tests
{
    public class MiniGamesTests
    {
        // A wrong piece drops out of its row, the right ones collapse the rows, the win animation ends the
        // round and the next one is dealt; the fifth ends in the outro. The rounds are saved on the kid.
        [Fact]
        public void MatchItDropsAWrongPieceCollapsesTheRowsOnTheRightOnesAndEndsInTheOutro()
        {
            string dataPath;
            using (var game = AtTheFair())
            {
                dataPath = game.DataPath;
                Open(game, MiniGame.MatchIt);
                Touch(game, Piece(0, false), 3f);
                Assert.Equal(3, Pieces(0).Count);
                Touch(game, Piece(0, true), 3f);
                Assert.Single(Pieces(0));
                Assert.Equal(2, Pieces(1).Count);
                Touch(game, Piece(1, true), 6f);
                Assert.Equal(4, Pieces(0).Count);
                for (int round = 1; round < 5; round++)
                {
                    Touch(game, Piece(0, true), 3f);
                    Touch(game, Piece(1, true), 6f);
                }
                Assert.NotNull(GameHost.Find<OutroView>());
                TutorialAndMenuTests.NoException(game);
            }
            // The model counts the rounds that the view resets; the fifth finishes the game instead.
            User kid = KidReadBack(dataPath);
            Assert.Equal(4, kid.PlayedTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
            Assert.Equal(4, kid.WonTimesByMiniGame[MiniGame.MatchIt][Area.Jungle]);
        }

        // A wrong pair turns back, right pairs leave the board, and the cleared board finishes the game.
        [Fact]
        public void MemoTestTurnsBackAWrongPairTakesTheRightOnesAndFinishesOnTheClearedBoard()
        {
            string dataPath;
            using (var game = AtTheFair())
            {
                dataPath = game.DataPath;
                Open(game, MiniGame.Memotest);
                List<MemoTestItem> cards = Cards();
                Assert.Equal(4, cards.Count);
                MemoTestItem first = cards[0];
                MemoTestItem other = cards.First(c => c.AnimalName != first.AnimalName);
                Touch(game, first, 0.5f);
                Touch(game, other, 0.5f);
                Assert.False(first.CanBeClicked());
                game.Seconds(2f);
                Assert.True(first.CanBeClicked() && other.CanBeClicked());

                Touch(game, first, 0.5f);
                Touch(game, cards.Last(c => c.AnimalName == first.AnimalName), 0.5f);
                Assert.Equal(2, MinigameMemoTestModel.GetPiecesList().Count);
                Assert.Null(GameHost.Find<OutroView>());
                ClearBoard(game);
                Assert.NotNull(GameHost.Find<OutroView>());
                TutorialAndMenuTests.NoException(game);
            }
            User kid = KidReadBack(dataPath);
            Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
            Assert.Equal(1, kid.WonTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
        }

        // A wrong animal fails the round and is greyed out (a second touch on it is not taken), the right
        // one ends the round; the fifth round ends in the outro.
        [Fact]
        public void TriviaMarksAWrongAnimalEndsTheRoundOnTheRightOneAndFinishesAfterFive()
        {
            string dataPath;
            using (var game = AtTheFair())
            {
                dataPath = game.DataPath;
                var picks = game.Record(TriviaEvent.AnimalClicked);
                Open(game, MiniGame.Trivia);
                Assert.Equal(2, Animals().Count);
                ArmatureContainer wrong = Animals().First(a => a.GetBoneAnimationName() != RightAnimal());
                Touch(game, wrong, 0.5f);
                Touch(game, wrong, 0.5f);
                Assert.Single(picks);
                PlayTriviaRounds(game, 5);
                Assert.Equal(6, picks.Count);
                Assert.NotNull(GameHost.Find<OutroView>());
                TutorialAndMenuTests.NoException(game);
            }
            User kid = KidReadBack(dataPath);
            Assert.Equal(5, kid.PlayedTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
            // As first written, the kid's won count grows with each matched round, failed or not.
            Assert.Equal(5, kid.WonTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
        }

        // The finished game's outro: its replay restarts the game, its fair button returns to the area's
        // fair; a game quit with the back button returns to the area, and the next memo test has a background a card.
        // The finished games are read back.
        [Fact]
        public void OutroReplaysOrReturnsToTheFairAndTheBackButtonQuitsToTheArea()
        {
            string dataPath;
            using (var game = AtTheFair())
            {
                dataPath = game.DataPath;
                Open(game, MiniGame.Memotest);
                MemoTestView played = GameHost.Find<MemoTestView>();
                ClearBoard(game);
                OutroButton(game, "Replay");
                Assert.True(played == null);
                Assert.Equal(4, Cards().Count);

                ClearBoard(game);
                OutroButton(game, "Fair");
                Assert.Null(GameHost.Find<MemoTestView>());
                Assert.True(EnvironmentManager.GetIsInFair() && Fair() != null);

                Open(game, MiniGame.Trivia);
                game.Tap(GameHost.Find<BaseMiniGameUIView>(), "HomeButton");
                game.Seconds(3f);
                Assert.Null(GameHost.Find<TriviaView>());
                Assert.Equal(Area.Jungle, GameHost.Find<AreaManager>().GetComponentsInChildren<BaseAreaViewNew>()[0].GetAreaID());

                Open(game, MiniGame.Memotest);
                game.Tap(GameHost.Find<BaseMiniGameUIView>(), "HomeButton");
                game.Seconds(3f);
                Open(game, MiniGame.Memotest);
                Assert.Equal(MinigameMemoTestModel.GetPiecesList().Count, MinigameMemoTestModel.GetAnimalsBackgrounds().Count);
                TutorialAndMenuTests.NoException(game);
            }
            User kid = KidReadBack(dataPath);
            Assert.Equal(2, kid.FinishedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
            Assert.Equal(2, kid.CurrentProgress);
        }

        // On a first launch: back at the fair from a game (its home button), the area's buttons take
        // presses again and the fade over the fair is gone; the area's Home returns to the main menu, with no fade left
        // and the transitions beside Jungle shown.
        [Fact]
        public void BackAtTheFairAfterAGameTheAreaHomeReturnsToTheMenu()
        {
            using (var game = AtTheFair())
            {
                Open(game, MiniGame.Trivia);
                game.Tap(GameHost.Find<BaseMiniGameUIView>(), "HomeButton");
                game.Seconds(3f);
                Assert.True(EnvironmentManager.GetIsInFair());
                Assert.Null(GameHost.Find<BetweenScreen>());

                game.Tap(GameHost.Find<BaseAreaMenuUIView>(), "Home/Button");
                game.Seconds(3f);
                Assert.Equal(2, game.MenuReady().GetComponentsInChildren<BaseTransitionView>().Length);
                Assert.Null(GameHost.Find<BetweenScreen>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Error"));
                TutorialAndMenuTests.NoException(game);
            }
        }

        // Without the pack the paid games are locked: a touch on the game shows the locked popup, whose fair
        // button takes the kid back to the area's fair.
        [Fact]
        public void ALockedGameShowsTheLockedPopupWhoseFairButtonReturnsToTheFair()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.EnterJungle();
                Open(game, MiniGame.MatchIt);
                Touch(game, GameHost.Find<MatchItView>().transform.Find("LockedHandler"), 1f);
                game.Tap(GameHost.Find<Velterel.View.Popups.MinigameLockedPopupView>(), "Fair");
                game.Seconds(3f);
                Assert.Null(GameHost.Find<MatchItView>());
                Assert.True(EnvironmentManager.GetIsInFair() && Fair() != null);
                TutorialAndMenuTests.NoException(game);
            }
        }

        // The games' levels: a lost game counts as played only; enough played and won games raise the level,
        // start the counts again and deal the next level's pieces.
        [Fact]
        public void MatchItLosesOnTooManyWrongChipsAndLevelsUpAfterTenGamesWithSevenWon()
        {
            using (var game = AtTheFair())
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                game.Send(MiniGameEvent.MatchItStarted, new MiniGamePayloads.MiniGameParams(1, 0, 0, Area.Jungle));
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

        // The memo test: the first game lost on too many moves, four won after it through the outro's replay; the
        // level rises and the replay deals six cards, announced by the round popup.
        [Fact]
        public void MemoTestLosesOnTooManyMovesAndLevelsUpAfterFiveGamesWithFourWon()
        {
            using (var game = AtTheFair())
            {
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Open(game, MiniGame.Memotest);
                for (int played = 0; played < 5; played++)
                {
                    List<MemoTestItem> cards = Cards();
                    for (int miss = 0; played == 0 && miss < 3; miss++)
                    {
                        // three wrong pairs before the two right ones: five moves, one more than level 1 allows
                        Touch(game, cards.First(c => c.AnimalName == cards[0].AnimalName), 0.5f);
                        Touch(game, cards.First(c => c.AnimalName != cards[0].AnimalName), 2f);
                    }
                    ClearBoard(game);
                    if (played == 0)
                    {
                        Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                        Assert.Equal(0, kid.WonTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                    }
                    OutroButton(game, "Replay", played < 4 ? 3f : 1.2f);
                }
                Assert.Equal(2, kid.DifficultyByMiniGame[MiniGame.Memotest][Area.Jungle]);
                Assert.Equal(0, kid.PlayedTimesByMiniGame[MiniGame.Memotest][Area.Jungle]);
                Assert.Equal(6, Cards().Count);
                Assert.Equal("3", GameHost.Find<RoundPopupView>().GetComponent<TextMeshPro>().text);
            }
        }

        // Trivia: ten rounds raise the level (the counts start again before the round that raised it is counted);
        // the next game shows three animals after the round popup announces them; the level is read back.
        [Fact]
        public void TriviaLevelsUpAfterTenRoundsAndAnnouncesTheNewAnimals()
        {
            string dataPath;
            using (var game = AtTheFair())
            {
                dataPath = game.DataPath;
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                Open(game, MiniGame.Trivia);
                PlayTriviaRounds(game, 5);
                OutroButton(game, "Replay");
                PlayTriviaRounds(game, 5);
                Assert.Equal(2, kid.DifficultyByMiniGame[MiniGame.Trivia][Area.Jungle]);
                Assert.Equal(1, kid.PlayedTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);
                Assert.Equal(1, kid.WonTimesByMiniGame[MiniGame.Trivia][Area.Jungle]);

                OutroButton(game, "Replay", 1.2f);
                Assert.Equal("3", GameHost.Find<RoundPopupView>().GetComponent<TextMeshPro>().text);
                game.Seconds(3f);
                Assert.Equal(3, Animals().Count);
                Assert.Equal(0, MinigameTriviaModel.GetNewAnimalsCount());
                PlayTriviaRounds(game, 1);
            }
            Assert.Equal(2, KidReadBack(dataPath).DifficultyByMiniGame[MiniGame.Trivia][Area.Jungle]);
        }

        // The kid as a second run reads it back.
        private static User KidReadBack(string dataPath)
        {
            using (var game = new GameHost(dataPath))
            {
                return game.Get<IUsersModel>().GetCurrentUser();
            }
        }

        // From the start into the Jungle area, with the animals pack bought (the paid games are locked without it).
        private static GameHost AtTheFair()
        {
            GameHost game = TutorialAndMenuTests.MenuRun();
            StandInStore.AnswerNextPurchaseAsPaid();
            game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
            game.EnterJungle();
            return game;
        }

        // The fair's game button, touched (at the fair, or after walking to it); the host opens the game through its
        // between screen.
        private static void Open(GameHost game, MiniGame miniGame)
        {
            var buttons = new Dictionary<MiniGame, string> { { MiniGame.MatchIt, "Match" }, { MiniGame.Memotest, "Memo" }, { MiniGame.Trivia, "Trivia" } };
            BaseFairMenuView fair = EnvironmentManager.GetIsInFair() ? Fair() : game.ToFair();
            Touch(game, fair.transform.Find(buttons[miniGame]), 3f);
        }

        // The fair of the area shown.
        private static BaseFairMenuView Fair()
        {
            return GameHost.Find<AreaManager>().GetComponentsInChildren<BaseFairMenuView>()[0];
        }

        private static void Touch(GameHost game, Component target, float wait)
        {
            game.Touch(target.transform);
            game.Seconds(wait);
        }

        // The outro's replay or fair button, touched.
        private static void OutroButton(GameHost game, string button, float wait = 3f)
        {
            Touch(game, GameHost.Find<OutroView>().transform.Find("Buttons/" + button), wait);
        }

        private static List<MatchItPieceView> Pieces(int row)
        {
            Transform rowParent = GameHost.Find<MatchItPiecesContainer>().GetParentFor(row);
            return Object.FindObjectsOfType<MatchItPieceView>().Where(p => p.transform.parent == rowParent).ToList();
        }

        private static MatchItPieceView Piece(int row, bool right)
        {
            return Pieces(row).First(p => (p.GetPieceIndex() == MinigameMatchItModel.GetValidPairIndex()) == right);
        }

        private static List<MemoTestItem> Cards()
        {
            return Object.FindObjectsOfType<MemoTestItem>().ToList();
        }

        // The cards still closed, touched pair by pair.
        private static void ClearBoard(GameHost game)
        {
            foreach (MemoTestItem card in Cards().Where(c => c.CanBeClicked()).OrderBy(c => c.AnimalName))
            {
                Touch(game, card, 0.5f);
            }
            game.Seconds(1f);
        }

        private static string RightAnimal()
        {
            return Area.Jungle + MinigameTriviaModel.GetCorrectAnimal();
        }

        private static List<ArmatureContainer> Animals()
        {
            var names = MinigameTriviaModel.GetAnimals().Select(a => Area.Jungle + a).ToList();
            return Object.FindObjectsOfType<ArmatureContainer>().Where(a => names.Contains(a.GetBoneAnimationName())).ToList();
        }

        private static void PlayTriviaRounds(GameHost game, int rounds)
        {
            for (int round = 0; round < rounds; round++)
            {
                Touch(game, Animals().First(a => a.GetBoneAnimationName() == RightAnimal()), 4f);
            }
        }
    }
}
