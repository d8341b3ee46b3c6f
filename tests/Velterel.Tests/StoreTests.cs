using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Popups;
using Xunit;

namespace Velterel.Tests
{
    public class StoreTests
    {
        // Job 6: the stand-in store answers unpaid, and a restore finds nothing: everything but the free area stays
        // locked. Only the test's own call makes the store answer paid; then the pack is owned, the reminders are
        // switched off, and both stay so after a reload, where the store is no more asked for the owned pack.
        [Fact]
        public void WantBuyUnlocksOnlyWhenTheStoreAnswersPaidAndThePackStaysOwnedAfterReload()
        {
            string dataPath;
            using (var game = new GameHost())
            {
                dataPath = game.DataPath;
                var bought = game.Record(PurchasesServiceEvent.BuySuccess);
                var failed = game.Record(PurchasesServiceEvent.BuyFail);

                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                game.Send(PurchasesEvent.RestorePurchases);
                Assert.Single(failed);
                Assert.Empty(bought);
                Assert.Contains("#AS2 | RestorePurchases", game.Log);
                Assert.True(Config.IsAreaLocked(Area.Farm));
                Assert.False(Config.IsAreaLocked(Area.Jungle));

                StandInStore.AnswerNextPurchaseAsPaid();
                game.Send(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
                Assert.Equal(PurchasesModel.ALL_ANIMALS_PACK, bought.Single().data);
                Assert.False(Config.IsAreaLocked(Area.Farm));
                Assert.False(game.Get<ILocalNotificationsModel>().AreNotificationsActive);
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

        // Job 6, the store popup: StoreView's buy goes through StoreMediator to the store; an id that is no product
        // never reaches it; the discount pack unlocks everything too, and the bought pack closes the open store popup.
        [Fact]
        public void StoreViewBuysThroughItsMediatorAndClosesWhenTheDiscountPackIsBought()
        {
            using (var game = new GameHost())
            {
                var popups = PopupSystem.Instance;
                var store = new GameObject("Store").AddComponent<StoreView>();
                popups.OnNewViewOpened(store, false);
                int logged = game.Log.Count;

                store.dispatcher.Dispatch(PurchasesEvent.WantBuy, "PremiumBundle");
                Assert.DoesNotContain("#AS2 | InitiatePurchase...", game.Log.Skip(logged));

                StandInStore.AnswerNextPurchaseAsPaid();
                store.dispatcher.Dispatch(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK_DISCOUNT);
                Assert.False(Config.IsAreaLocked(Area.Ice));
                Assert.Equal(0, popups.PopupCount());
                game.Seconds(1);
                Assert.True(store == null);
                Assert.DoesNotContain(game.Log.Skip(logged), l => l.StartsWith("Exception"));
            }
        }
    }
}
