namespace Velterel.Model
{
    // Starts at 1: ActivitiesSet.GetGameFor maps index 0 to the first game.
    public enum MiniGame
    {
        MatchIt = 1,
        Memotest,
        Trivia,
        Musical,
        Offline,
        Challenge,
        Kodu
    }
}
