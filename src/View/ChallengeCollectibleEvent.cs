namespace Velterel.View
{
	public enum ChallengeCollectibleEvent
	{
		Confirmed
	}
}
