namespace Velterel.Service
{
    public interface ISocialFeaturesService
    {
        void ShareSpecificScreenshot(string userName, string screenshotName, string animalName);
    }
}
