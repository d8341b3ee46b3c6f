using System.Collections.Generic;
using System.Linq;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class PremenuTests
    {
        private const string Flags = "LanguagesPanel/ScrollView/Viewport/Content/";

        // A first launch as a user goes through it: the cover's tap; a language without its voice-over pack asks
        // for the internet, which is not here; English is chosen and confirmed; two kids are added (a one-letter name
        // is not taken), the back key while the confirm popup fades in cancels it, one is removed through the confirm
        // popup, and the other one is chosen. The main menu is asked for, and the next run reads the language and the
        // kid back and goes straight to the menu.
        [Fact]
        public void FirstLaunchConfirmsALanguageAddsAndRemovesKidsAndTheNextRunGoesStraightToTheMenu()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Seconds(1);
                game.Tap(GameHost.Find<LoadingBackground>());
                game.Seconds(2);

                var language = GameHost.Find<ConfirmLanguageView>();
                game.Tap(language, Flags + "French");
                Assert.False(language.transform.Find("ButtonConfirm").gameObject.activeSelf);
                game.Tap(language, "ButtonDownload");
                game.Seconds(1);
                game.Tap(GameHost.Find<NoInternetPopupView>(), "ButtonClose");
                game.Seconds(1);
                Assert.Null(GameHost.Find<NoInternetPopupView>());
                game.Tap(language, Flags + "English_US");
                game.Tap(language, Flags + "English_US");
                game.Seconds(2);
                Assert.Equal(LocalizationLanguage.English_US, OptionsModel.LocalizationLanguage);

                var choose = GameHost.Find<ChooseUserView>();
                game.Tap(choose, "StandBy/ButtonAddKid");
                game.Seconds(1);
                TypeName(choose, "A");
                Assert.False(choose.transform.Find("AddKid/Age").gameObject.activeSelf);
                AddKid(game, choose, "Ana", 4);
                game.Tap(choose, "Users/ScrollView/Viewport/Content/AddUser");
                game.Seconds(1);
                AddKid(game, choose, "Ben", 6);
                var users = choose.transform.Find("Users/ScrollView/Viewport/Content").GetComponentsInChildren<UserItem>();
                Assert.Equal(new[] { "Ana", "Ben" }, users.Select(u => u.User.Name));

                game.Tap(users[1], "ButtonRemove");
                game.Seconds(0.4f);
                Input.PressKey(KeyCode.Escape);
                game.Seconds(1);
                Assert.Null(GameHost.Find<ConfirmPopup>());
                Assert.Equal(2, game.Get<IUsersModel>().GetUsers().Count());

                game.Tap(users[1], "ButtonRemove");
                game.Seconds(1);
                game.Tap(GameHost.Find<ConfirmPopup>(), "ButtonDo");
                game.Seconds(2);
                Assert.Equal(new[] { "Ana" }, game.Get<IUsersModel>().GetUsers().Select(u => u.Name));
                game.Tap(choose, "Users/ButtonContinue");
                game.Seconds(1);
                game.Tap(choose.transform.Find("SelectUser/ScrollView/Viewport/Content").GetComponentsInChildren<UserItem>()[0]);
                game.Seconds(2);

                Assert.Equal("Ana", game.Get<IUsersModel>().GetCurrentUser().Name);
                Assert.True(((MainMenuPayloads)mainMenu.Single().data).showTutorial);
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception") || l.Contains("no asset at 'Prefabs/"));
            }
            using (var game = new GameHost(dataPath))
            {
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Seconds(1);
                game.Tap(GameHost.Find<LoadingBackground>());
                game.Seconds(2);

                Assert.Null(GameHost.Find<ConfirmLanguageView>());
                Assert.Null(GameHost.Find<ChooseUserView>());
                Assert.False(((MainMenuPayloads)mainMenu.Single().data).showTutorial);
                var kid = game.Get<IUsersModel>().GetCurrentUser();
                Assert.Equal(("Ana", 4, 2), (kid.Name, kid.Age, kid.TimesAppLaunched));
            }
        }

        // ShowPremenuScreensCommand's decisions: skip adds the default player; one user, or default and kid, go on; two kids are asked.
        [Fact]
        public void PremenuAddsTheDefaultPlayerOnSkipPicksTheOnlyUserOrTheKidAndAsksWhenTwoKids()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                game.PassPremenu();
                var users = game.Get<IUsersModel>();
                Assert.Equal(1, users.GetUsersCount());
                Assert.Same(users.GetUsers()[0], users.GetCurrentUser());
                Assert.True(users.GetCurrentUser().IsDefault > 0);
            }
            var oneUser = CoverFinished(dataPath);
            Assert.True(oneUser.Current.IsDefault > 0);
            Assert.Equal(2, oneUser.Current.TimesAppLaunched);
            Assert.Empty(oneUser.ChooseUser);

            var defaultAndKid = CoverFinished(SavedRun(User.CreateDefaultUser(), new User("Ana", 4, 1)));
            Assert.Equal("Ana", defaultAndKid.Current.Name);
            Assert.Empty(defaultAndKid.ChooseUser);

            var twoKids = CoverFinished(SavedRun(new User("Ana", 4, 1), new User("Ben", 6, 2)));
            Assert.Null(twoKids.Current);
            var choose = (ScreensEventPayloads.OpenChooseUser)twoKids.ChooseUser.Single().data;
            Assert.Equal(new[] { "Ana", "Ben" }, choose.Users.Select(u => u.Name));
            Assert.False(choose.FirstLaunch);
        }

        // The name typed on the add-kid form, and the keyboard closed.
        private static void TypeName(ChooseUserView choose, string name)
        {
            var input = choose.transform.Find("AddKid/InputFieldName").GetComponent<InputField>();
            input.text = name;
            input.DeactivateInputField();
        }

        private static void AddKid(GameHost game, ChooseUserView choose, string name, int age)
        {
            TypeName(choose, name);
            choose.transform.Find("AddKid/Age/" + age).GetComponent<Toggle>().isOn = true;
            game.Tap(choose, "AddKid/ButtonConfirm");
            game.Seconds(1);
        }

        // An earlier run that confirmed English and saved these users through UsersModel.
        private static string SavedRun(params User[] users)
        {
            using (var game = new GameHost())
            {
                game.PassPremenu();
                var model = game.Get<IUsersModel>();
                model.GetUsers().Clear();
                model.GetUsers().AddRange(users);
                model.Save();
                return game.DataPath;
            }
        }

        // The next run's current user and choose-user requests once its game cover has been tapped.
        private static (User Current, List<IEvent> ChooseUser) CoverFinished(string dataPath)
        {
            using (var game = new GameHost(dataPath))
            {
                var chooseUser = game.Record(ScreensEvent.MustOpenChooseUser);
                game.Seconds(1);
                game.Tap(GameHost.Find<LoadingBackground>());
                game.Seconds(2);
                return (game.Get<IUsersModel>().GetCurrentUser(), chooseUser);
            }
        }
    }
}
