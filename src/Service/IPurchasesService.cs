namespace Velterel.Service
{
    public interface IPurchasesService
    {
        void Init();
        void TryBuyPurchase(string productID);
        void RestorePurchases();
    }
}
