using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Xunit;
using static Velterel.Controller.ChallengesPayloads;
using static Velterel.Controller.ScreensEventPayloads;

namespace Velterel.Tests
{
    public class ChallengesTests
    {
        // From the start, three Jungle animals watched through their actions open the challenge intro with Emma
        // and Scott, whose play button starts the first challenge, a name trivia: a wrong picture is marked and ends
        // nothing, the right one wins. The piece screen plays the snapshot; its photo button shows the Lion's photo, whose
        // touch goes back to the area with the piece saved. Three more animals open a puzzle, won by dropping each piece
        // on its slot. On the next run the collectibles screen has the Lion's piece: it opens its preview, and the
        // Monkey's still-locked one does not.
        [Fact]
        public void ViewedAnimalsOpenATriviaThenAPuzzleAndTheWonPieceIsKeptForTheNextRun()
        {
            string dataPath;
            using (var game = StartInJungle())
            {
                dataPath = game.DataPath;
                var opened = game.Record(ScreensEvent.MustOpenChallenge);
                var closed = game.Record(ScreensEvent.MustCloseChallenge);

                ViewAreaAnimals(game, 3);
                var info = (StartChallengeInfo)Assert.Single(opened).data;
                Assert.Equal(Challenge.NameTrivia, info.ChallengeData.ChallengeType);
                PlayIntro(game);
                string right = Config.GetAreaAnimals("Jungle")[info.CorrectAnimal];
                var pictures = Object.FindObjectOfType<TriviaChallengeView>().GetComponentsInChildren<TouchDispatcher>();
                game.Touch(pictures.First(p => p.name != right).transform);
                game.Seconds(1.5f);
                Assert.Contains("#AS2 | PLAY SOUND null - Sounds/SFX/sfx_memory_game_wrong_01", game.Log);
                Assert.Null(Object.FindObjectOfType<ChallengeCollectibleView>());
                game.Touch(pictures.First(p => p.name == right).transform);
                game.Seconds(1);

                Transform piece = Object.FindObjectOfType<ChallengeCollectibleView>().transform;
                Assert.Equal(new List<int> { 0 }, CollectiblesModel.GetUnlockedForArea(Area.Jungle));
                game.Seconds(1);
                game.Touch(piece.Find("PhotoButton"));
                game.Seconds(1);
                Assert.NotNull(piece.Find("AnimalPreview/anim_photo_lion"));
                game.Touch(piece.Find("AnimalPreview"));
                Assert.Single(closed);
                game.Seconds(3);

                ViewAreaAnimals(game, 3);
                Assert.Equal(Challenge.Puzzle, ((StartChallengeInfo)opened[1].data).ChallengeData.ChallengeType);
                PlayIntro(game);
                var items = Object.FindObjectsOfType<PuzzleItem>();
                foreach (var item in items.Where(i => i.Type == PuzzleGameView.PuzzleObjectType.Piece))
                {
                    game.Drag(item.transform, items.First(i => i.Type == PuzzleGameView.PuzzleObjectType.Slot && i.Animal == item.Animal).transform);
                }
                game.Seconds(3.5f);
                Assert.Equal(2, closed.Count);
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(2, game.Get<IUsersModel>().GetCurrentUser().GetCurrentChallenge(Area.Jungle));
                game.Seconds(1);
                game.Tap(GameHost.Find<LoadingBackground>());
                game.Seconds(2);
                game.MenuReady();
                game.OpenCollectibles();
                CollectionAnimalView[] animals = GameHost.Find<CollectiblesView>().GetComponentsInChildren<CollectionAnimalView>();
                game.Touch(animals[1].transform);
                game.Seconds(1);
                Assert.Null(GameHost.Find<CollectiblesPreview>());
                game.Tap(GameHost.Find<CollectiblesHelp>(), "CloseButton");
                game.Seconds(1);
                game.Touch(animals[0].transform);
                game.Seconds(1);
                Assert.NotNull(GameHost.Find<CollectiblesPreview>());
            }
        }

        // The challenges' rules, which challenge comes next: a repeated animal does not count; three different ones open the
        // area's current challenge of the table with the viewed animals first and the right one among them. A challenge
        // left with its back button is the next one again; each win moves that area on and only marked wins give a
        // piece. A challenge's collections button opens the area's collectibles, whose Home goes back to the area. With
        // the pack bought (no more pieces), Home's sound trivia, whose sound exclusions leave two free animals, fills
        // its six animals without repeating a viewed one.
        [Fact]
        public void EachWinMovesTheAreaToItsNextChallengeAndOnlyMarkedOnesGiveAPiece()
        {
            using (var game = StartInJungle())
            {
                var opened = game.Record(ScreensEvent.MustOpenChallenge);
                var pieces = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                User user = game.Get<IUsersModel>().GetCurrentUser();

                Assert.Equal(new[] { false, false, false, true }, ViewAnimals(game, Area.Jungle, 0, 0, 1, 4));
                var info = (StartChallengeInfo)opened[0].data;
                Assert.Equal(new[] { 0, 1, 4 }, info.Animals.GetRange(0, 3));
                Assert.Equal(6, info.Animals.Distinct().Count());
                Assert.Contains(info.CorrectAnimal, new[] { 0, 1, 4 });
                game.Seconds(2);
                GameHost.Find<BaseChallengeUIView>().transform.Find("BackButton").GetComponent<Button>().Press();
                game.Seconds(3);
                Assert.Null(GameHost.Find<ChallengeBaseView>());
                Assert.NotNull(GameHost.Find<AreaManager>());
                ViewAnimals(game, Area.Jungle, 0, 1, 4);
                game.Send(ScreensEvent.WantCloseChallenge, true);
                Assert.Equal(0, ((OpenChallengeCollectible)Assert.Single(pieces).data).Collectible);
                ViewAnimals(game, Area.Jungle, 6, 7, 8);
                game.Send(ScreensEvent.WantCloseChallenge, true);
                ViewAnimals(game, Area.Jungle, 0, 1, 4);
                var collectibles = game.OpenCollectibles(GameHost.Find<BaseChallengeUIView>(), "CollectionsButton");
                Assert.Equal(LocalizationModel.GetStringFor("Jungle").ToUpper(), collectibles.transform.Find("Title2").GetComponent<Text>().text);
                game.Tap(collectibles, "HomeButton");
                game.Seconds(3);
                Assert.Null(GameHost.Find<ChallengeBaseView>());
                Assert.NotNull(GameHost.Find<AreaManager>());
                Assert.Equal(new[] { Challenge.NameTrivia, Challenge.NameTrivia, Challenge.Puzzle, Challenge.SoundTrivia }, Types(opened));
                Assert.Single(pieces);
                Assert.Equal(2, user.GetCurrentChallenge(Area.Jungle));
                Assert.Equal(0, user.GetCurrentChallenge(Area.Home));

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                user.Challenges[Area.Home] = 2;
                ViewAnimals(game, Area.Home, 0, 2, 5);
                var sound = (StartChallengeInfo)opened[4].data;
                Assert.Equal(Challenge.SoundTrivia, sound.ChallengeData.ChallengeType);
                Assert.Equal(6, sound.Animals.Distinct().Count());
                game.Send(ScreensEvent.WantCloseChallenge, true);
                Assert.Single(pieces);
                Assert.Equal(3, user.GetCurrentChallenge(Area.Home));
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }

        // The challenges' rules, the end of the table: the last challenge gives the last piece; after it, viewed animals open
        // the last cycle's sound trivia again and again, whose wins give neither progress nor a piece. With the pack
        // bought, Ice's last cycle opens too: its trivia of six pictures adds the three animals that no exclusion of Ice
        // holds back, as the sound exclusions count only for the viewed animals, under the popup of the new level.
        [Fact]
        public void AfterTheLastChallengeTheLastCycleRepeatsWithoutProgressOrPieces()
        {
            using (var game = StartInJungle())
            {
                var opened = game.Record(ScreensEvent.MustOpenChallenge);
                var pieces = game.Record(ScreensEvent.MustOpenChallengeCollectibleScreen);
                var closed = game.Record(ScreensEvent.MustCloseChallenge);
                User user = game.Get<IUsersModel>().GetCurrentUser();

                user.Challenges[Area.Jungle] = 27;
                ViewAnimals(game, Area.Jungle, 0, 1, 4);
                game.Send(ScreensEvent.WantCloseChallenge, true);
                Assert.Equal(9, ((OpenChallengeCollectible)Assert.Single(pieces).data).Collectible);
                Assert.Equal(28, user.GetCurrentChallenge(Area.Jungle));
                for (int round = 0; round < 2; round++)
                {
                    ViewAnimals(game, Area.Jungle, 0, 1, 4);
                    game.Send(ScreensEvent.WantCloseChallenge, true);
                }
                Assert.Equal(new[] { Challenge.NameTrivia, Challenge.SoundTrivia, Challenge.SoundTrivia }, Types(opened));
                Assert.Equal(5, ((StartChallengeInfo)opened[2].data).ChallengeData.Difficulty);
                Assert.Single(pieces);
                Assert.Equal(2, closed.Count);
                Assert.Equal(28, user.GetCurrentChallenge(Area.Jungle));

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                user.Challenges[Area.Ice] = 28;
                Assert.Equal(new[] { false, false, true }, ViewAnimals(game, Area.Ice, 4, 5, 6));
                List<int> iceAnimals = ((StartChallengeInfo)opened[3].data).Animals;
                Assert.Equal(new[] { 4, 5, 6, 1, 3, 9 }, iceAnimals.Take(3).Concat(iceAnimals.Skip(3).OrderBy(a => a)));
                PlayIntro(game);
                Assert.Equal(6, Object.FindObjectOfType<TriviaChallengeView>().GetComponentsInChildren<TouchDispatcher>().Length);
                Assert.NotNull(Object.FindObjectOfType<RoundPopupView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }

        // From the start through the pre-menu (the default player) into the Jungle.
        private static GameHost StartInJungle()
        {
            var game = new GameHost();
            game.PassPremenu();
            game.EnterJungle();
            return game;
        }

        // In the area: touches the shown animal through its three actions (the last one has it viewed), and for the
        // next ones first goes on with the area's right button.
        private static void ViewAreaAnimals(GameHost game, int count)
        {
            for (int n = 0; n < count; n++)
            {
                if (n > 0)
                {
                    game.Tap(GameHost.Find<BaseAreaMenuUIView>(), "Buttons/Right");
                    game.Seconds(2);
                }
                var animal = GameHost.Find<BaseAreaAnimals>().GetAnimalForHint(EnvironmentManager.GetLastAnimalIndex());
                for (int action = 0; action < 3; action++)
                {
                    game.Touch(animal.GetComponent<Collider2D>());
                    game.Seconds(0.5f);
                }
            }
            game.Seconds(1);
        }

        // What an area view sends when an animal has been watched; the answers say whether each view opened a challenge.
        private static List<bool> ViewAnimals(GameHost game, Area area, params int[] animals)
        {
            var answers = new List<bool>();
            foreach (int animal in animals)
            {
                game.Send(ChallengeEvent.AnimalViewed, new ChallengeAnimalView(area, animal, answers.Add));
            }
            game.Seconds(1);
            return answers;
        }

        // The intro shows Emma and Scott; a touch on its play button starts the challenge.
        private static void PlayIntro(GameHost game)
        {
            Transform intro = Object.FindObjectOfType<ChallengeIntroView>().transform;
            Assert.NotNull(intro.Find("anim_lev4Emma"));
            Assert.NotNull(intro.Find("anim_lev4Scott"));
            game.Touch(intro.Find("PlayButton"));
            game.Seconds(1.5f);
        }

        private static IEnumerable<Challenge> Types(List<strange.extensions.dispatcher.eventdispatcher.api.IEvent> opened)
        {
            return opened.Select(e => ((StartChallengeInfo)e.data).ChallengeData.ChallengeType);
        }
    }
}
