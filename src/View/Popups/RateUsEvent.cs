namespace Velterel.View.Popups
{
	public enum RateUsEvent
	{
		WantCollectGift
	}
}
