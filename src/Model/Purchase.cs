/*
 * Describes one store product: a type and ID fixed at construction, plus a display price string
 * and a numeric price that stay settable.
 */
namespace Velterel.Model
{
public class Purchase
{

    public enum Type
    {
        Area,
        GamesPack,
        TracingPack,
        CollectiblesPack,
        PremiumBundle,
    }

    public Purchase(Purchase.Type purchaseType, string id)
    {
        this.PurchaseType = purchaseType;
        this.PurchaseID = id;
    }

    public Type PurchaseType { get; private set; }

    public string PurchaseID { get; private set; }

    public string PurchasePrice { get; set; }
    public float PurchasePriceFloat { get; set; }
}
}
