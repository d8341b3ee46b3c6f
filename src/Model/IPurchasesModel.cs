namespace Velterel.Model
{
    public interface IPurchasesModel
    {
        Purchase[] AvailableProducts { get; set; }
        void AddPurchase(string productID);
        void AddCollectible(string number);
        void Load();
        void Save();
    }
}
