using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.OptionsSubviews;
using Xunit;
using static Velterel.Controller.ChallengesPayloads;

namespace Velterel.Tests
{
    public class OptionsTests
    {
        // The menu's options button opens the parental gate, where a wrong number starts the question again and
        // the asked ones open the options. Music goes off, sound off and on; the stats tab shows the kid's minute and
        // watched animal, and its confirmed reset clears them; restore asks the store; Home saves the options and goes
        // back to the menu, and the next run reads them back.
        [Fact]
        public void OptionsBehindTheGateSwitchSoundShowAndResetStatsAndHomeSavesThemForTheNextRun()
        {
            string dataPath;
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                dataPath = game.DataPath;
                game.MenuReady();
                game.Send(MainViewEvent.MinutePassed); // a minute played
                game.Send(ChallengeEvent.AnimalViewed, new ChallengeAnimalView(Area.Jungle, 0)); // the lion watched

                game.Tap(GameHost.Find<MainMenuUIView>(), "Buttons/Options");
                game.Seconds(1);
                ParentalGate gate = GameHost.Find<ParentalGate>();
                Toggle wrong = gate.transform.Find("Toggles/" + (FirstAskedNumber(gate) % 9 + 1)).GetComponent<Toggle>();
                GameHost.AsUnity(() => wrong.isOn = true);
                game.Seconds(1);
                Assert.False(wrong.isOn);
                Assert.Null(GameHost.Find<OptionsView>());
                Func<int, bool> asked = times => game.Log.Count(l => l == "#AS2 | PLAY SOUND - ParentalGate") == times;
                Assert.True(asked(1));
                game.Tap(gate, "Circle");
                Assert.True(asked(2));
                game.PassParentalGate();
                OptionsView options = GameHost.Find<OptionsView>();

                options.transform.Find("MusicToggle").GetComponent<Toggle>().isOn = false;
                Toggle sound = options.transform.Find("SoundToggle").GetComponent<Toggle>();
                sound.isOn = false;
                Assert.False(OptionsModel.SoundEnabled);
                sound.isOn = true;
                game.Seconds(1);
                Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().volume <= 0f);

                game.Tap(options, "StatsButton");
                Assert.Equal("1", Text(options, "Stats/MinutesPlayed"));
                StatsAnimalItemView lion = options.GetComponentsInChildren<StatsAnimalItemView>().Single();
                Assert.Equal(LocalizationModel.GetStringFor("JungleLion"), Text(lion, "Name"));
                game.Tap(options, "Stats/ResetButton");
                game.Tap(options, "Stats/ConfirmReset/CancelButton");
                Assert.False(options.transform.Find("Stats/ConfirmReset").gameObject.activeSelf);
                Assert.Equal(1, UsersModel.GetUserMinutesPlayed());
                game.Tap(options, "Stats/ResetButton");
                game.Tap(options, "Stats/ConfirmReset/ConfirmButton");
                Assert.Equal("0", Text(options, "Stats/MinutesPlayed"));
                Assert.Empty(options.GetComponentsInChildren<StatsAnimalItemView>());

                game.Tap(options, "RestoreButton");
                Assert.Contains("#AS2 | RestorePurchases", game.Log);
                game.Tap(options, "HomeButton");
                game.Seconds(2);
                Assert.NotNull(GameHost.Find<MainMenuUIView>());
                Assert.Null(GameHost.Find<OptionsView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
            using (var game = new GameHost(dataPath))
            {
                Options options = game.Get<IOptionsModel>().GetOptionsInstance();
                Assert.False(options.MusicEnabled);
                Assert.True(options.SoundEnabled);
                Assert.Equal(0, game.Get<IUsersModel>().GetCurrentUser().MinutesPlayed);
            }
        }

        // The language and kid screens from the options: a language confirmed there is set and saved and the
        // options come back; a kid added from the options takes the default player's place and stats, is chosen, the
        // options come back, and the next run finds only the kid.
        [Fact]
        public void LanguageAndKidChosenFromTheOptionsAreSavedAndTheOptionsComeBack()
        {
            string dataPath;
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                dataPath = game.DataPath;
                game.MenuReady();
                game.Send(MainViewEvent.MinutePassed); // a minute played
                game.Tap(GameHost.Find<MainMenuUIView>(), "Buttons/Options");
                game.Seconds(1);
                game.PassParentalGate();

                game.Tap(GameHost.Find<OptionsView>(), "LanguageButton");
                game.Seconds(2);
                var language = GameHost.Find<ConfirmLanguageView>();
                game.Tap(language, "LanguagesPanel/ScrollView/Viewport/Content/German");
                game.Tap(language, "ButtonConfirm");
                game.Seconds(2);
                Assert.Equal(LocalizationLanguage.German, LocalizationModel.CurrentLanguage);

                game.Tap(GameHost.Find<OptionsView>(), "UsersButton");
                game.Seconds(2);
                var choose = GameHost.Find<ChooseUserView>();
                game.Tap(choose, "Users/ScrollView/Viewport/Content/AddUser");
                game.Seconds(1);
                var name = choose.transform.Find("AddKid/InputFieldName").GetComponent<InputField>();
                name.text = "Ana";
                name.DeactivateInputField();
                choose.transform.Find("AddKid/Age/5").GetComponent<Toggle>().isOn = true;
                game.Tap(choose, "AddKid/ButtonConfirm");
                game.Seconds(1);
                game.Tap(choose, "Users/ButtonContinue");
                game.Seconds(1);
                game.Tap(choose.transform.Find("SelectUser/ScrollView/Viewport/Content").GetComponentsInChildren<UserItem>().Single());
                game.Seconds(2);
                Assert.NotNull(GameHost.Find<OptionsView>());
                Assert.True(choose == null);
                game.Tap(GameHost.Find<OptionsView>(), "SelectUserButton");
                game.Seconds(2);
                Assert.True(GameHost.Find<ChooseUserView>().transform.Find("Users").gameObject.activeSelf);
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(LocalizationLanguage.German, game.Get<IOptionsModel>().GetOptionsInstance().LocalizationLanguage);
                User kid = game.Get<IUsersModel>().GetUsers().Single();
                Assert.Equal(("Ana", 1), (kid.Name, kid.MinutesPlayed));
                Assert.Same(kid, game.Get<IUsersModel>().GetCurrentUser());
            }
        }

        // The first number the gate asks for, read off its question as a parent reads it.
        private static int FirstAskedNumber(ParentalGate gate)
        {
            string first = gate.transform.Find("QuestText").GetComponent<Text>().text.Split(',')[0];
            string[] words = { "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };
            return Array.FindIndex(words, w => LocalizationModel.GetStringFor(w) == first) + 1;
        }

        private static string Text(Component screen, string path)
        {
            return screen.transform.Find(path).GetComponent<Text>().text;
        }
    }
}
