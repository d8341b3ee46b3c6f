/*
 * Connects the game to Unity IAP. It registers each ID in PurchasesModel.PurchasesIDs as a
 * non-consumable product on Google Play and the Apple App Store, and mirrors these IDs into the
 * purchases model as Purchase entries. Init must run first. When the store calls OnInitialized,
 * the controller is stored and model prices are filled in, and after that TryBuyPurchase can start
 * a purchase. Results arrive through ProcessPurchase or OnPurchaseFailed. A completed purchase is
 * saved to the model, turns off local notifications, is logged to analytics and is dispatched as
 * PurchasesServiceEvent.BuySuccess.
 */
using Velterel.Constants;
using Velterel.Model;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using UnityEngine.Purchasing;
using UnityEngine;

namespace Velterel.Service
{
	/// <summary>
	/// Events sent on the context dispatcher. In this class only BuySuccess and BuyFail are
	/// dispatched.
	/// </summary>
	public enum PurchasesServiceEvent
	{
		BuySuccess,
		BuyFail,
		RestoreSuccess,
		RestoreFail
	}

	public class PurchasesService : IPurchasesService, IStoreListener
	{
		#region members
		[Inject]
		public IPurchasesModel _purchasesModel { get; set; }

		[Inject]
		public ILocalNotificationsModel LocalNotificationsModel { get; set; }

        [Inject]
        public ILocalNotificationsService LocalNotification { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		/// <summary>
		/// Set in OnInitialized and null until then; TryBuyPurchase starts purchases through it.
		/// </summary>
		private IStoreController _controller;
		private IAppleExtensions _appleExtensions;
		/// <summary>
		/// ID of the purchase most recently requested. It is read only within TryBuyPurchase.
		/// </summary>
		private string buyingProductID;
		#endregion

		#region Init

		private void InitPurchasing ()
		{
			ProfilerUtils.Log ("PurchasesService.InitPurchasing");
			var module = StandardPurchasingModule.Instance ();
			var builder = ConfigurationBuilder.Instance (module);
			builder.Configure<IGooglePlayConfiguration> ().SetPublicKey (Config.GOOGLE_PUBLIC_KEY);

			Purchase[] purchasesArr = new Purchase[PurchasesModel.PurchasesIDs.Length];
			ProfilerUtils.Log ("PurchasesIDs count - " + PurchasesModel.PurchasesIDs.Length);

			for (int i = 0; i < PurchasesModel.PurchasesIDs.Length; i++) {
                // One ID serves as the product ID on both stores, so a single definition covers
                // Android and iOS.
                builder.AddProduct(PurchasesModel.PurchasesIDs[i], ProductType.NonConsumable, new IDs
                {
                    { PurchasesModel.PurchasesIDs[i], GooglePlay.Name },
                    { PurchasesModel.PurchasesIDs[i], AppleAppStore.Name }
                });

                // Model entries start without prices; OnInitialized fills them in from store
                // metadata.
                purchasesArr[i] = new Purchase(Purchase.Type.GamesPack, PurchasesModel.PurchasesIDs[i]);
            }

			_purchasesModel.AvailableProducts = purchasesArr;

			// Runs asynchronously; the outcome comes back to this object through OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize (this, builder);
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			ProfilerUtils.Log ("PurchasesService.OnInitialized");

			_controller = controller;
			_appleExtensions = extensions.GetExtension<IAppleExtensions> ();
			// Deferred purchases, such as those waiting for approval, are only logged.
			_appleExtensions.RegisterPurchaseDeferredListener (OnDeferred);

			Purchase[] purchasesArr = _purchasesModel.AvailableProducts;

			// Matches store products to model entries by ID and copies the localized price text
			// and number. Products that cannot be bought, or whose ID is not in the model, leave
			// their entry unpriced.
			foreach (Product i in controller.products.all) {
				if (i.availableToPurchase) {
					ProfilerUtils.Log (i.definition.id + ". transactionID - " + i.transactionID);

					for (int j = 0; j < purchasesArr.Length; j++) {
						if (purchasesArr [j].PurchaseID == i.definition.id) {
							purchasesArr [j].PurchasePrice = i.metadata.localizedPriceString;
							purchasesArr [j].PurchasePriceFloat = (float)i.metadata.localizedPrice;
							break;
						}
					}
				}
			}

			_purchasesModel.AvailableProducts = purchasesArr;
		}

		/// <summary>
		/// Only logs the reason; initialization is not retried here.
		/// </summary>
		public void OnInitializeFailed (InitializationFailureReason error)
		{
			ProfilerUtils.Log ("Billing failed to initialize!");
			switch (error) {
			case InitializationFailureReason.AppNotKnown:
				ProfilerUtils.Log ("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				ProfilerUtils.Log ("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				ProfilerUtils.Log ("No products available for purchase!");
				break;
			}
		}
		#endregion

		#region IPurchasesService

		void IPurchasesService.Init ()
		{
			InitPurchasing ();
		}

		void IPurchasesService.TryBuyPurchase (string productID)
		{
			ProfilerUtils.Log ("PurchasesService.TryBuyPurchase - " + productID);

			// Any bought pack blocks every further purchase, whichever product is asked for.
			if (PurchasesModel.WasPackBought ()) {
				ProfilerUtils.Log ("Pack was bought. RETURN.");
				return;
			}

			buyingProductID = productID;

			ShowOrHideScreenLock (true);

			// A purchase is started only if the ID is in the model's product list; any other ID
			// leads to no store call.
			Purchase[] _products = _purchasesModel.AvailableProducts;
			for (int j = 0; j < _products.Length; j++) {
				if (_products [j].PurchaseID == buyingProductID) {
					ProfilerUtils.Log ("InitiatePurchase...");
					_controller.InitiatePurchase (buyingProductID);
					break;
				}
			}
		}

		void IPurchasesService.RestorePurchases ()
		{
			ProfilerUtils.Log ("RestorePurchases");
		}
		#endregion

		#region callbacks

		private void BuySuccessHandler (string product_id)
		{
			ProfilerUtils.Log ("BuySuccessHandler. ProductID - " + product_id);

			// The purchase is recorded and saved before anything else reacts to it.
			_purchasesModel.AddPurchase (product_id);
			_purchasesModel.Save ();

            // After a purchase no more local notifications are sent: pending ones are cleared, the
            // model's list is emptied and the disabled flag is saved.
            if (LocalNotificationsModel.AreNotificationsActive)
            {
                LocalNotificationsModel.AreNotificationsActive = false;
                LocalNotification.ClearNotifications();
                LocalNotificationsModel.RemoveAllNotifications();
                LocalNotificationsModel.Save();
            }

            AnalyticsService.Log("PurchaseOK", product_id);
            dispatcher.Dispatch(PurchasesServiceEvent.BuySuccess, product_id);
		}
        
        /// <summary>
        /// Returning Complete tells the store the transaction is finished, so it is not delivered
        /// again. The content is granted synchronously in OnItemBought before this returns.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
		{
			ProfilerUtils.Log ("ProcessPurchase");
			OnItemBought (e.purchasedProduct.definition.id);
            
            return PurchaseProcessingResult.Complete;
		}

		private void OnItemBought (string product_id)
		{
			AnalyticsService.Log ("PurchaseOK", product_id);
			// The all-animals pack and single sets are logged under different analytics events
			// before the content is granted.
			if (product_id == PurchasesModel.ALL_ANIMALS_PACK) {
				AnalyticsService.Log ("PurchaseUnlockAllSets", "action");
			} else {
				AnalyticsService.Log ("PurchaseUnlockOneSet", product_id);
			}

			BuySuccessHandler (product_id);
			ShowOrHideScreenLock (false);
		}

		public void OnPurchaseFailed (Product item, PurchaseFailureReason r)
		{
			// Reports the failure to listeners through BuyFail, then logs two analytics events.
			ShowOrHideScreenLock (false);
			BuyFailHandler ();

			AnalyticsService.Log ("PurchaseFailed", item.definition.id);
			AnalyticsService.Log ("PurchaseFailed", string.Empty);
		}

		private void BuyFailHandler ()
		{
			dispatcher.Dispatch (PurchasesServiceEvent.BuyFail);
		}

		private void OnTransactionsRestored (bool success)
		{
			ShowOrHideScreenLock (false);

			ProfilerUtils.Log ("OnTransactionsRestored");
		}

		private void OnDeferred (Product item)
		{
			ProfilerUtils.Log ("Purchase deferred: " + item.definition.id);
		}
        
        private void ShowOrHideScreenLock(bool show, Action onAfterLockShown = null)
        {
        }
		#endregion
	}
}
