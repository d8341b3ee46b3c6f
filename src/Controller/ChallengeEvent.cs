namespace Velterel.Controller
{
    public enum ChallengeEvent
    {
        AnimalViewed,
        WantHideChallenge,
        MustHideChallenge
    }
}
