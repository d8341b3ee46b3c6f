using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.OptionsSubviews;
using Xunit;

namespace Velterel.Tests
{
    public class OptionsTests
    {
        private static readonly string[] NumberWords = { "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };

        // Job 5: the options screen opened from the menu; the language chosen there, the music switched off and the
        // stats reset are saved (the options on Home), and a reload reads them back.
        [Fact]
        public void LanguageMusicAndStatsResetChosenInOptionsAreSavedAndReadBackAfterAReload()
        {
            string dataPath;
            using (var game = StartWithDefaultPlayer())
            {
                dataPath = game.DataPath;
                IUsersModel users = game.Get<IUsersModel>();
                game.Send(MainViewEvent.MinutePassed); // a minute played (job 18)
                Assert.Equal(1, users.GetCurrentUser().MinutesPlayed);

                var opened = game.Record(ScreensEvent.MustOpenOptions);
                var languageScreen = game.Record(ScreensEvent.MustOpenConfirmLanguage);
                var menu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Send(ScreensEvent.WantOpenOptions); // what MainMenuUIView dispatches once the parental gate passes
                var payload = (ScreensEventPayloads.OpenOptions)opened.Single().data;
                Assert.Same(game.Get<IOptionsModel>().GetOptionsInstance(), payload.Options);
                Toggle music;
                StatsSubview stats;
                OptionsView view = OpenOptionsScreen(payload, out music, out stats);
                Assert.True(music.isOn);

                GameHost.AsUnity(view.OnLanguageClick);
                Assert.True(((ScreensEventPayloads.OpenConfirmLanguage)languageScreen.Single().data).IsFromOptions);
                game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.German); // the language screen's confirm
                Assert.Equal(LocalizationLanguage.German, LocalizationModel.CurrentLanguage);
                Assert.Equal(2, opened.Count);

                music.isOn = false;
                game.Seconds(1);
                Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().volume <= 0f);

                stats.OnResetStatsClicked(); // the stats tab, once the reset is confirmed
                Assert.Equal(0, users.GetCurrentUser().MinutesPlayed);

                GameHost.AsUnity(view.OnHomeClick);
                Assert.Single(menu);
            }
            using (var game = new GameHost(dataPath))
            {
                Options options = game.Get<IOptionsModel>().GetOptionsInstance();
                Assert.False(options.MusicEnabled);
                Assert.True(options.SoundEnabled);
                Assert.Equal(LocalizationLanguage.German, options.LocalizationLanguage);
                Assert.Equal(LocalizationLanguage.German, LocalizationModel.CurrentLanguage);
                Assert.Equal(0, game.Get<IUsersModel>().GetCurrentUser().MinutesPlayed);
            }
        }

        // Job 5, users: a kid added from the options takes the default player's place and stats, is chosen, the
        // options come back, and a reload finds only the kid, selected.
        [Fact]
        public void KidAddedFromOptionsReplacesTheDefaultPlayerKeepsItsStatsAndIsSaved()
        {
            string dataPath;
            using (var game = StartWithDefaultPlayer())
            {
                dataPath = game.DataPath;
                game.Send(MainViewEvent.MinutePassed); // a minute played (job 18)
                var chooser = game.Record(ScreensEvent.MustOpenChooseUser);
                var opened = game.Record(ScreensEvent.MustOpenOptions);
                var view = new GameObject("OptionsUI").AddComponent<OptionsView>();
                GameHost.AsUnity(view.OnManageUsersClick);
                var payload = (ScreensEventPayloads.OpenChooseUser)chooser.Single().data;
                Assert.Equal(ChooseUserView.Type.FromOptionsManage, payload.Type);

                var kid = new User("Ana", 5, UsersModel.GetFreeColorIndex()); // ChooseUserView's add-kid
                payload.Users.Add(kid);
                game.Send(ChooseUserEvent.UsersChanged);
                game.Send(ChooseUserEvent.Choosed, kid);
                Assert.Single(opened);
            }
            using (var game = new GameHost(dataPath))
            {
                IUsersModel users = game.Get<IUsersModel>();
                Assert.Equal("Ana", users.GetUsers().Single().Name);
                User kid = users.GetCurrentUser();
                Assert.Equal("Ana", kid.Name);
                Assert.Equal(1, kid.MinutesPlayed);
                Assert.Equal(2, kid.TimesAppLaunched);
            }
        }

        // Job 5, the parental gate before the options: it passes only the three asked numbers in order; a wrong
        // number starts it again, and five wrong ones close it unpassed.
        [Fact]
        public void ParentalGatePassesOnlyTheThreeAskedNumbersInOrder()
        {
            using (var game = new GameHost())
            {
                PopupSystem popups = PopupSystem.Instance;
                bool? passed = null;
                ParentalGate gate = OpenParentalGate(game, result => passed = result);
                int[] asked = AskedNumbers(gate);
                foreach (int number in new[] { asked[0], asked[0], asked[1], asked[2] })
                {
                    Press(gate, number);
                }
                game.Seconds(1);
                Assert.Null(passed);
                foreach (int number in asked)
                {
                    Press(gate, number);
                }
                game.Seconds(1);
                Assert.True(passed);
                Assert.False(gate);
                Assert.Equal(0, popups.PopupCount());

                gate = OpenParentalGate(game, result => passed = result);
                int wrong = Enumerable.Range(1, 9).First(n => n != AskedNumbers(gate)[0]);
                for (int i = 0; i < 5; i++)
                {
                    Press(gate, wrong);
                }
                game.Seconds(1);
                Assert.False(passed);
            }
        }

        // A first run through the pre-menu (job 2) to the default player, who becomes the current user.
        internal static GameHost StartWithDefaultPlayer()
        {
            var game = new GameHost();
            game.Send(GameCoverEvent.Finished);
            game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.English_US);
            game.Send(ChooseUserEvent.Skiped);
            return game;
        }

        // The options screen as its prefab holds it (music and sound toggles wired, the stats tab closed), started
        // with the payload as MainView starts a screen.
        internal static OptionsView OpenOptionsScreen(object payload, out Toggle music, out StatsSubview stats)
        {
            var screen = new GameObject("OptionsUI");
            screen.SetActive(false);
            var view = screen.AddComponent<OptionsView>();
            music = new GameObject("MusicToggle").AddComponent<Toggle>();
            music.onValueChanged.AddListener(on => view.OnMusicToggle());
            var sound = new GameObject("SoundToggle").AddComponent<Toggle>();
            sound.onValueChanged.AddListener(on => view.OnSoundToggle());
            var statsTab = new GameObject("StatsTab");
            statsTab.SetActive(false);
            stats = statsTab.AddComponent<StatsSubview>();
            GameHost.SetField(view, "_toggleMusic", music);
            GameHost.SetField(view, "_toggleSound", sound);
            GameHost.SetField(view, "_statsSubview", stats);
            screen.SetActive(true);
            view.StartWith(payload);
            return view;
        }

        // The parental gate as its prefab holds it (question texts, nine number toggles), opened over the UI.
        internal static ParentalGate OpenParentalGate(GameHost game, Action<bool> onFinished)
        {
            var obj = new GameObject("ParentalGate");
            obj.SetActive(false);
            obj.transform.SetParent(game.ContextView.transform, false);
            var gate = obj.AddComponent<ParentalGate>();
            var toggles = new GameObject("Toggles").transform;
            toggles.SetParent(obj.transform, false);
            for (int n = 1; n <= 9; n++)
            {
                new GameObject(n.ToString()).AddComponent<Toggle>().transform.SetParent(toggles, false);
            }
            GameHost.SetField(gate, "_questText", AddText(obj, "Quest"));
            GameHost.SetField(gate, "_questTextRu", AddText(obj, "QuestRu"));
            GameHost.SetField(gate, "_togglesContainer", toggles);
            obj.SetActive(true);
            gate.OnFinished = onFinished;
            game.Frames(1);
            return gate;
        }

        // The numbers the gate asks for, read from its question as a parent reads it.
        private static int[] AskedNumbers(ParentalGate gate)
        {
            string question = gate.GetComponentsInChildren<Text>().First(t => t.name == "Quest").text;
            return question.Split(new[] { ", " }, StringSplitOptions.None).Select(w => Array.IndexOf(NumberWords, w) + 1).ToArray();
        }

        // A tap on a number: its toggle turns on and calls the gate.
        private static void Press(ParentalGate gate, int number)
        {
            Toggle toggle = gate.GetComponentsInChildren<Toggle>().First(t => t.name == number.ToString());
            toggle.isOn = true;
            gate.OnNumberPressed(toggle);
        }

        private static Text AddText(GameObject parent, string name)
        {
            var text = new GameObject(name).AddComponent<Text>();
            text.transform.SetParent(parent.transform, false);
            return text;
        }

    }
}
