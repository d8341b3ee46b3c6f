namespace Velterel.Model
{
    // Fair guided tutorial steps in the order they are offered; Started (0) is not a step.
    public enum GuidedTutorialEnum
    {
        Started,
        MusicalBand,
        MemoTest,
        MatchIT,
        Trivia,
        OfflineActivity,
        RightArrowHighlight,
        Completed
    }
}
