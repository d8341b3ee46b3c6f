using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class StoreTests
    {
        // The collectibles' purchase popup buys the animals pack. The stand-in store answers unpaid and nothing
        // unlocks; only the test's own call makes it answer paid: then the pack is owned, the reminders are switched
        // off, and both stay so after a reload, where the store is no more asked for the owned pack.
        [Fact]
        public void CollectiblesBuyButtonUnlocksThePackOnlyWhenTheStoreAnswersPaidAndItStaysBought()
        {
            string dataPath;
            using (var game = TutorialAndMenuTests.MenuRun())
            {
                dataPath = game.DataPath;
                game.MenuReady();
                var wanted = game.Record(PurchasesEvent.WantBuy);
                var bought = game.Record(PurchasesServiceEvent.BuySuccess);
                var failed = game.Record(PurchasesServiceEvent.BuyFail);
                CollectiblesUIView ui = game.OpenCollectibles();

                game.Tap(ui, "UnlockButton");
                game.Seconds(1);
                game.Tap(ui, "PurchasePopup/BuyButton");
                Assert.Equal(PurchasesModel.ALL_ANIMALS_PACK, wanted.Single().data);
                Assert.Single(failed);
                Assert.Empty(bought);
                Assert.True(Config.IsAreaLocked(Area.Farm));

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Tap(ui, "PurchasePopup/BuyButton");
                Assert.Equal(PurchasesModel.ALL_ANIMALS_PACK, bought.Single().data);
                Assert.False(Config.IsAreaLocked(Area.Farm));
                Assert.False(game.Get<ILocalNotificationsModel>().AreNotificationsActive);
                game.Tap(ui, "PurchasePopup/CloseButton");
                game.Seconds(1);
                Assert.False(ui.transform.Find("PurchasePopup").gameObject.activeSelf);
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Exception"));
            }
            using (var game = new GameHost(dataPath))
            {
                var failed = game.Record(PurchasesServiceEvent.BuyFail);
                Assert.True(PurchasesModel.WasPackBought());
                Assert.False(Config.IsAreaLocked(Area.Sea));
                Assert.False(game.Get<ILocalNotificationsModel>().AreNotificationsActive);

                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                Assert.Empty(failed);
                Assert.Contains("#AS2 | Pack was bought. RETURN.", game.Log);
            }
        }

        // Purchases switched off in the options: the unlock button shows the warning popup instead of the
        // purchase popup, and its OK gives the screen's buttons back.
        [Fact]
        public void WithPurchasesSwitchedOffTheUnlockButtonShowsTheWarning()
        {
            var game = new GameHost(start: false);
            using (game)
            {
                PlayerPrefs.SetInt("OptionsModel_Purchases", 0);
                game.Start();
                game.PassPremenu();
                game.MenuReady();
                CollectiblesUIView ui = game.OpenCollectibles();

                game.Tap(ui, "UnlockButton");
                game.Seconds(1);
                Assert.False(ui.transform.Find("PurchasePopup").gameObject.activeSelf);
                Assert.False(ui.transform.Find("GridButton").GetComponent<BumpButton>().interactable);
                game.Tap(GameHost.Find<WarningPopup>(), "OkButton");
                game.Seconds(1);
                Assert.Null(GameHost.Find<WarningPopup>());
                Assert.True(ui.transform.Find("GridButton").GetComponent<BumpButton>().interactable);
            }
        }
    }
}
