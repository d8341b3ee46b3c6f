// Stand-in for UnityEngine.Purchasing (Unity IAP) products: written for this project from its callers, PurchasesService and PurchasesModel.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    // The stand-in store has no price list: a price that no store has answered stays empty.
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; } = true;
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }
    }

    // A product's id in each named store, as `new IDs { { id, GooglePlay.Name } }`.
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> _idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _idByStore[store] = id;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _idByStore.GetEnumerator();
        }
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }
}
