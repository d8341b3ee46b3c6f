using System.Linq;
using UnityEngine;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Xunit;

namespace Velterel.Tests
{
    public class PlayTimeAndBackButtonTests
    {
        // Job 18: MainView's own timer reports each minute as the frames run; TrackMinuteCommand counts it on the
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

        // Job 20: the back key in the frame loop. With the parental gate open, AndroidBackButtonController closes it
        // (the top popup) unpassed; with the options as MainView's screen, MainView hands the key to it, which goes Home.
        [Fact]
        public void BackKeyClosesTheTopPopupAndTakesTheScreenBack()
        {
            using (var game = new GameHost())
            {
                game.ToMainMenu();
                PopupSystem popups = PopupSystem.Instance;
                game.Tap(GameHost.Find<MainMenuUIView>(), "Buttons/Options");
                game.Seconds(1);
                Assert.Equal(1, popups.PopupCount());
                Input.PressKey(KeyCode.Escape);
                game.Seconds(1);
                Assert.Null(GameHost.Find<ParentalGate>());
                Assert.Null(GameHost.Find<OptionsView>());
                Assert.Equal(0, popups.PopupCount());
                Assert.False(popups.IsBlockerCreated());

                game.Tap(GameHost.Find<MainMenuUIView>(), "Buttons/Options");
                game.Seconds(1);
                game.PassParentalGate();
                Assert.NotNull(GameHost.Find<OptionsView>());
                Input.PressKey(KeyCode.Escape);
                game.Seconds(2);
                Assert.Null(GameHost.Find<OptionsView>());
                Assert.NotNull(GameHost.Find<MainMenuUIView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }
    }
}
