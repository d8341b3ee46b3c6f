/*
 * Shares a named screenshot under the current user's name. The event data must be a
 * SocialCollectibleShareInfo. A null or empty screenshot name makes the command do nothing, while
 * the animal name is passed through as given.
 */
using Velterel.Model;
using Velterel.Service;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
    public class SocialShareCommand : EventCommand
    {
        [Inject]
        public ISocialFeaturesService SocialFeaturesService { get; set; }

        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            var payload = (SocialEventPayloads.SocialCollectibleShareInfo) Event.data;

            string userName = UsersModel.GetCurrentUser().Name;
            if (!string.IsNullOrEmpty(payload.ScreenshotName))
            {
                SocialFeaturesService.ShareSpecificScreenshot(userName, payload.ScreenshotName, payload.AnimalName);
            }
        }
    }
}
