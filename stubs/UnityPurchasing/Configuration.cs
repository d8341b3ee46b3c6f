// Stand-in for UnityEngine.Purchasing (Unity IAP) configuration: written for this project from its caller, PurchasesService.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        private readonly GooglePlayConfiguration _googlePlay = new GooglePlayConfiguration();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            return (T)(object)_googlePlay;
        }

        // The stand-in is none of the stores that storeIDs name, so each product keeps its own id.
        public void AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
        }

        private class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            // The key is not checked: the stand-in validates no receipts.
            public void SetPublicKey(string key)
            {
            }
        }
    }
}
