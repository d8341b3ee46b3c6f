namespace Velterel.Model
{
    public interface ILocalizationModel
    {
        void Init(LocalizationLanguage optionsLanguage);
    }
}
