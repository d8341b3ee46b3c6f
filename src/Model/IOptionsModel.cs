namespace Velterel.Model
{
    public interface IOptionsModel
    {
        void Load();
        void Save();
        Options GetOptionsInstance();
    }
}
