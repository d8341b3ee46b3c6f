using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.OptionsSubviews;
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
            using (var game = OptionsTests.StartWithDefaultPlayer())
            {
                dataPath = game.DataPath;
                var minutes = game.Record(MainViewEvent.MinutePassed);
                User kid = game.Get<IUsersModel>().GetCurrentUser();
                game.Seconds(58);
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

        // Job 20: the back key in the frame loop. With the parental gate still opening, AndroidBackButtonController
        // closes it (the top popup) unpassed; with the options as MainView's screen, MainView hands the key to it,
        // which goes Home: options saved, main menu asked for.
        [Fact]
        public void BackKeyClosesTheTopPopupAndTakesTheScreenBack()
        {
            using (var game = new GameHost())
            {
                PopupSystem popups = PopupSystem.Instance;
                bool? passed = null;
                var gate = OptionsTests.OpenParentalGate(game, result => passed = result);
                Assert.Equal(1, popups.PopupCount());
                Input.PressKey(KeyCode.Escape);
                game.Seconds(1);
                Assert.False(passed);
                Assert.False(gate);
                Assert.Equal(0, popups.PopupCount());
                Assert.False(popups.IsBlockerCreated());

                var menu = game.Record(ScreensEvent.MustOpenMainMenu);
                var opened = game.Record(ScreensEvent.MustOpenOptions);
                game.Send(ScreensEvent.WantOpenOptions);
                Toggle music;
                StatsSubview stats;
                OptionsView options = OptionsTests.OpenOptionsScreen(opened.Single().data, out music, out stats);
                // MainView holds it as its UI screen, as ChangeScreen does once the prefab (not here) is made.
                GameHost.SetField(MainView.Instance(), "_currentViewUI", options);
                music.isOn = false;
                int logged = game.Log.Count;
                Input.PressKey(KeyCode.Escape);
                game.Frames(1);
                Assert.Single(menu);
                Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
                Assert.DoesNotContain(game.Log.Skip(logged), l => l.StartsWith("Exception") && !l.Contains("instantiate is null"));
            }
        }
    }
}
