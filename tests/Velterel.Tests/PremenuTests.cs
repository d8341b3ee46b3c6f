using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Xunit;

namespace Velterel.Tests
{
    public class PremenuTests
    {
        // Job 2: first launch: cover, language, a kid added and chosen, main menu; the next run reads them back and skips to the menu.
        [Fact]
        public void FirstLaunchConfirmsLanguageAddsAKidAndTheNextRunGoesStraightToTheMainMenu()
        {
            string dataPath;
            using (var game = NewRun())
            {
                dataPath = game.DataPath;
                var language = game.Record(ScreensEvent.MustOpenConfirmLanguage);
                var chooseUser = game.Record(ScreensEvent.MustOpenChooseUser);
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);

                game.Send(GameCoverEvent.Finished);
                Assert.False(((ScreensEventPayloads.OpenConfirmLanguage)language.Single().data).IsFromOptions);

                game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.French);
                var choose = (ScreensEventPayloads.OpenChooseUser)chooseUser.Single().data;
                Assert.Equal(ChooseUserView.Type.Default, choose.Type);
                Assert.True(choose.FirstLaunch);
                Assert.Empty(choose.Users);

                // What ChooseUserView does when a kid is added and then chosen.
                var kid = new User("Ana", 4, UsersModel.GetFreeColorIndex());
                choose.Users.Add(kid);
                game.Send(ChooseUserEvent.UsersChanged);
                game.Send(ChooseUserEvent.Choosed, kid);

                Assert.Same(kid, game.Get<IUsersModel>().GetCurrentUser());
                var menu = (MainMenuPayloads)mainMenu.Single().data;
                Assert.True(menu.showTutorial);
                Assert.True(menu.showingMainMenuFirstTime);
            }
            using (var game = NewRun(dataPath))
            {
                var screens = new[] { ScreensEvent.MustOpenConfirmLanguage, ScreensEvent.MustOpenChooseUser }.Select(e => game.Record(e)).ToList();
                var mainMenu = game.Record(ScreensEvent.MustOpenMainMenu);
                game.Send(GameCoverEvent.Finished);

                Assert.All(screens, Assert.Empty);
                Assert.False(((MainMenuPayloads)mainMenu.Single().data).showTutorial);
                Assert.Equal(LocalizationLanguage.French, LocalizationModel.CurrentLanguage);
                var users = game.Get<IUsersModel>();
                Assert.Equal(1, users.GetUsersCount());
                Assert.Equal("Ana", users.GetCurrentUser().Name);
                Assert.Equal(4, users.GetCurrentUser().Age);
                Assert.Equal(2, users.GetCurrentUser().TimesAppLaunched);
            }
        }

        // Job 2, ShowPremenuScreensCommand's decisions: skip adds the default player; one user, or default and kid, go on; two kids are asked.
        [Fact]
        public void PremenuAddsTheDefaultPlayerOnSkipPicksTheOnlyUserOrTheKidAndAsksWhenTwoKids()
        {
            string dataPath;
            using (var game = NewRun())
            {
                dataPath = game.DataPath;
                game.Send(GameCoverEvent.Finished);
                game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.English_US);
                game.Send(ChooseUserEvent.Skiped);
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

        // A run that starts the program as a fresh process does: the main menu not shown yet.
        internal static GameHost NewRun(string dataPath = null)
        {
            typeof(ShowMainMenuCommand).GetField("_isShowingMenuFirstTime", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, true);
            return new GameHost(dataPath);
        }

        // An earlier run that confirmed English and saved these users through UsersModel.
        private static string SavedRun(params User[] users)
        {
            using (var game = NewRun())
            {
                game.Send(GameCoverEvent.Finished);
                game.Send(ConfirmLanguageEvent.Confirmed, LocalizationLanguage.English_US);
                var model = game.Get<IUsersModel>();
                model.GetUsers().AddRange(users);
                model.Save();
                return game.DataPath;
            }
        }

        // The next run's current user and choose-user requests once its game cover has finished.
        private static (User Current, List<IEvent> ChooseUser) CoverFinished(string dataPath)
        {
            using (var game = NewRun(dataPath))
            {
                var chooseUser = game.Record(ScreensEvent.MustOpenChooseUser);
                game.Send(GameCoverEvent.Finished);
                return (game.Get<IUsersModel>().GetCurrentUser(), chooseUser);
            }
        }
    }
}
