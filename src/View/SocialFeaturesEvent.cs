namespace Velterel.View
{
	public enum SocialFeaturesEvent
	{
		SocialShare
	}
}
