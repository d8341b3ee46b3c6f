namespace Velterel.View
{
    public interface IFadingView
    {
        void FadeIn(float time, float delay = 0);
        void FadeOutAndDestroy(float time, float delay = 0);
    }
}
