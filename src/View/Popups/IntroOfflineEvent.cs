namespace Velterel.View.Popups
{
	public enum IntroOfflineEvent
	{
		WantOpenOfflineActivity
	}
}
