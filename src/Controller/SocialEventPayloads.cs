/*
 * Holds the data for sharing a collectible: a screenshot name and an animal name.
 * SocialShareCommand reads them and does nothing when the screenshot name is empty.
 */
namespace Velterel.Controller
{
    public class SocialEventPayloads
    {
        public class SocialCollectibleShareInfo
        {
            public SocialCollectibleShareInfo(string screenshotName, string animalName)
            {
                ScreenshotName = screenshotName;
                AnimalName = animalName;
            }

            public string ScreenshotName { get; private set; }
            public string AnimalName { get; private set; }
        }
    }
}
