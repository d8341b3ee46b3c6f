namespace Velterel.View
{
    public interface IFadingSubview
    {
    }
}
