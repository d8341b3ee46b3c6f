/*
 * Handles an animal being viewed in an area. It asks the challenges model whether the view
 * triggers a challenge at the user's current card, records the view on the user and saves it. It
 * then reports to the optional callback whether a challenge started, and only in that case
 * requests the challenge screen.
 */
using UnityEngine;

using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;

namespace Velterel.Controller
{
    public class ChallengeAnimalViewedCommand : EventCommand
    {

        [Inject]
        public IChallengesModel challengesModel { get; set; }

        [Inject]
        public IUsersModel usersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            ChallengesPayloads.ChallengeAnimalView eventData = (ChallengesPayloads.ChallengeAnimalView)Event.data;

            User user = usersModel.GetCurrentUser();

            // The user's current card index for the area selects which challenge the view is
            // checked against.
            int currentCardIndex = user.GetCurrentChallenge(eventData.Area);

            ChallengesPayloads.StartChallengeInfo data = challengesModel.ViewedAnimal(eventData.Area, eventData.Animal, currentCardIndex);                     

            if(data != null)
            {
                // The payload is given the users model here because the challenges model builds it
                // without one, and consumers of WantOpenChallenge read it from the payload.
                data.UsersModel = usersModel;
            }
            // The view is counted and saved whether or not a challenge was triggered.
            user.IncrementAnimalViewed(eventData.Area, eventData.Animal);
            usersModel.Save();

            // The callback runs before the dispatch, so its caller learns the outcome before the
            // challenge screen is requested.
            if(eventData.CommandCallback != null)
            {
                eventData.CommandCallback(data != null);
            }

            if (data != null)
            {
                dispatcher.Dispatch(ScreensEvent.WantOpenChallenge, data);
            }
        }
    }
}
