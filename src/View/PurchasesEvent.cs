namespace Velterel.View
{
	public enum PurchasesEvent
	{
		WantBuy,
		RestorePurchases
	}
}
