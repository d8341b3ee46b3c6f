namespace Velterel.Service
{
    public interface ISocialFeaturesService
    {
        void ShareCurrentScreenshot(string userName);
        void ShareSpecificScreenshot(string userName, string screenshotName, string animalName);
    }
}
