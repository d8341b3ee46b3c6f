using System.Linq;
using UnityEngine;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View;
using Xunit;

namespace Velterel.Tests
{
    public class StartTests
    {
        // Job 1 and the start of job 2: StartCommand runs through every model and service, creates MainView,
        // and MainView's start asks the host for the game cover screen; a second run counts one more entry.
        [Fact]
        public void StartRunsThroughStartCommandToTheGameCoverAndCountsEntries()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception") && !l.Contains("instantiate is null"));
                Assert.Contains("#AS2 | AppEnteredTimes - 1", game.Log);
                Assert.NotNull(MainView.Instance());
                Assert.NotNull(MainView.Instance().GetComponent<MainMediator>());
                Assert.NotNull(GameObject.Find("AndroidBackButtonController"));
                Assert.Contains(game.Log, l => l.Contains("no asset at '" + UIPrefabPathes.GameCoverScreen + "'"));
                Assert.Equal(1, game.Get<ILocalNotificationsModel>().AppEnteredTimes);
            }
            using (var game = new GameHost(dataPath))
            {
                Assert.Equal(2, game.Get<ILocalNotificationsModel>().AppEnteredTimes);
            }
        }
    }
}
