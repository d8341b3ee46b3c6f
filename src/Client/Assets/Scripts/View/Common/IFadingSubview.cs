namespace Velterel.View
{
    public interface IFadingSubview
    {
        void FadeIn(float time, float delay = 0);
        void FadeOut(float time, float delay = 0);
        void FadeOutAndDeactivate(float time, float delay = 0);
    }
}
