namespace Velterel.View
{
    public interface IClosable
    {
        bool Close();
    }
}
