namespace Velterel.Controller
{
    public enum MiniGameEvent
    {
        Started,
        Finished,
        BackClicked,
        GoToFairMenu,
        MatchItStarted,
        TriviaStarted,
        MemoTestStarted,
        Refresh,
        MustShowOutro
    }
}
