using Velterel.Model;

namespace Velterel.View
{
    public interface IMiniGameUI
    {
        void InitWith(MiniGame miniGame);
        void MarkGameFinished();
        void SetLocation(Area location);
    }
}
