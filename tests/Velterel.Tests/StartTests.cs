using System.Linq;
using UnityEngine;
using Velterel.Model;
using Velterel.View;
using Xunit;

namespace Velterel.Tests
{
    public class StartTests
    {
        // StartCommand runs through every model and service and creates MainView, which opens the game cover
        // from its prefab; the cover ends after its time and the first launch goes on to the language screen.
        // A second run counts one more entry and opens the cover again.
        [Fact]
        public void StartOpensTheGameCoverWhichEndsInTheLanguageScreenAndCountsEntries()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                Assert.NotNull(GameHost.Find<GameCoverView>());
                Assert.NotNull(MainView.Instance().GetComponent<MainMediator>());
                Assert.NotNull(GameObject.Find("AndroidBackButtonController"));
                Assert.Equal(1, game.Get<ILocalNotificationsModel>().AppEnteredTimes);

                game.Seconds(6);
                Assert.Null(GameHost.Find<GameCoverView>());
                Assert.NotNull(GameHost.Find<ConfirmLanguageView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception") || l.Contains("no asset at 'Prefabs/"));
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(2, game.Get<ILocalNotificationsModel>().AppEnteredTimes);
                Assert.NotNull(GameHost.Find<GameCoverView>());
            }
        }
    }
}
