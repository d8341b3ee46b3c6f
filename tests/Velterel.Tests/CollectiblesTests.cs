using Velterel.Model;
using Velterel.View;
using Xunit;

namespace Velterel.Tests
{
    public class CollectiblesTests
    {
        // The menu's collectibles button opens the Jungle's ten animals. The grid button shows the back button,
        // which goes back; the right and left arrows change the area. A locked one and the help button show the
        // collectibles help; the unlocked one opens its preview, which shows the share button and closes by touch; Home
        // goes back to the menu.
        [Fact]
        public void CollectiblesShowUnlockedAndLockedAnimalsTheHelpAndAPreviewAndGoHome()
        {
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                game.MenuReady();
                game.Get<ICollectiblesModel>().Unlock(Area.Jungle, 0); // the lion's piece, won in a challenge

                CollectiblesUIView ui = game.OpenCollectibles();
                Assert.Equal(LocalizationModel.GetStringFor("Jungle").ToUpper(), ui.transform.Find("Title2").GetComponent<UnityEngine.UI.Text>().text);
                CollectionAnimalView[] animals = GameHost.Find<CollectiblesView>().GetComponentsInChildren<CollectionAnimalView>();
                Assert.Equal(10, animals.Length);

                game.Tap(ui, "GridButton");
                game.Seconds(1);
                Assert.True(ui.backButton.activeSelf && !ui.gridButton.activeSelf && !ui.homeButton.activeSelf);
                game.Tap(ui, "BackButton");
                game.Seconds(1);
                Assert.True(!ui.backButton.activeSelf && ui.gridButton.activeSelf && ui.homeButton.activeSelf);
                var title = ui.transform.Find("Title2").GetComponent<UnityEngine.UI.Text>();
                game.Touch(GameHost.Find<CollectiblesView>().transform.Find("RightButton"));
                game.Seconds(1);
                Assert.Equal(LocalizationModel.GetStringFor("Farm").ToUpper(), title.text);
                game.Touch(GameHost.Find<CollectiblesView>().transform.Find("LeftButton"));
                game.Seconds(1);
                Assert.Equal(LocalizationModel.GetStringFor("Jungle").ToUpper(), title.text);

                game.Touch(animals[1].transform);
                game.Seconds(1);
                Assert.Null(GameHost.Find<CollectiblesPreview>());
                game.Tap(GameHost.Find<CollectiblesHelp>(), "CloseButton");
                game.Seconds(1);
                Assert.Null(GameHost.Find<CollectiblesHelp>());
                game.Tap(ui, "HelpButton");
                game.Seconds(1);
                game.Tap(GameHost.Find<CollectiblesHelp>(), "CloseButton");
                game.Seconds(1);
                Assert.Equal(0, PopupSystem.Instance.PopupCount());

                game.Touch(animals[0].transform);
                game.Seconds(1);
                Assert.NotNull(GameHost.Find<CollectiblesPreview>());
                Assert.True(ui.transform.Find("ShareButton").gameObject.activeSelf);
                game.Touch(GameHost.Find<CollectiblesPreview>().transform.Find("Close"));
                game.Seconds(1);
                Assert.Null(GameHost.Find<CollectiblesPreview>());
                Assert.False(ui.transform.Find("ShareButton").gameObject.activeSelf);

                game.Tap(ui, "HomeButton");
                game.Seconds(2);
                Assert.NotNull(GameHost.Find<MainMenuUIView>());
                Assert.Null(GameHost.Find<CollectiblesView>());
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
        }
    }
}
