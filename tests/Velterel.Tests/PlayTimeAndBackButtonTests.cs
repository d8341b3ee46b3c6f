using UnityEngine;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class PlayTimeAndBackButtonTests
    {
        // MainView's own timer reports each minute as the frames run; TrackMinuteCommand counts it on the
        // current kid and saves it, and a reload reads it back.
        [Fact]
        public void EachMinuteOfPlayIsCountedOnTheCurrentKidAndSaved()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                game.PassPremenu();
                var minutes = game.Record(MainViewEvent.MinutePassed);
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                game.Seconds(50);
                Assert.Empty(minutes);
                Assert.Equal(0, kid.MinutesPlayed);
                game.Seconds(64);
                Assert.Equal(2, minutes.Count);
                Assert.Equal(2, kid.MinutesPlayed);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(2, game.Get<IUsersModel>().GetCurrentUser().MinutesPlayed);
            }
        }

        // The back key in the frame loop. Over the main menu's offer popup it closes that popup (the top
        // one) and no more; with no popup left, the main menu takes it as the wish to leave the game.
        [Fact]
        public void BackKeyClosesTheTopPopupThenLeavesTheMainMenu()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.MenuReady();
                game.Tap(GameHost.Find<MainMenuUIView>(), "RightArrow");
                game.Touch(game.MenuReady().transform);
                Assert.Equal(1, PopupSystem.Instance.PopupCount());
                var leave = game.Record(ScreensEvent.WantCloseGame);

                Input.PressKey(KeyCode.Escape);
                game.Seconds(1f);
                Assert.Null(GameHost.Find<OfferNotificationView>());
                Assert.Equal(0, PopupSystem.Instance.PopupCount());
                Assert.Empty(leave);

                Input.PressKey(KeyCode.Escape);
                game.Seconds(1f);
                Assert.Single(leave);
            }
        }
    }
}
