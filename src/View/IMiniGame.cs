namespace Velterel.View
{
    public interface IMiniGame
    {
        void StartGameWith(IMiniGameUI miniGameUI, float difficulty, object extraData);
        void ShowOutro(int progress);
    }
}
