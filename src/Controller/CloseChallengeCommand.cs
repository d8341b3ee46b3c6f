/*
 * Finishes a challenge from a boolean result. On failure it only tells the challenge view to
 * close. On success it completes the current challenge for the current area and advances the
 * user's challenge. Then it either unlocks the awarded collectible and opens the collectible
 * screen, or closes the view. It saves the user in both success paths.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using System.Collections.Generic;

namespace Velterel.Controller
{
    public class CloseChallengeCommand : EventCommand
    {
        [Inject]
        public IChallengesModel challengesModel { get; set; }

        [Inject]
        public ICollectiblesModel collectiblesModel { get; set; }

        [Inject]
        public IUsersModel usersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute ()
        {
            // Event data must be a boxed bool, or this cast throws.
            bool successful = (bool)Event.data;

            if(!successful)
            {
                // Event is forwarded to challenge view so he can close himself.
                dispatcher.Dispatch(ScreensEvent.MustCloseChallenge, Event.data);
                return;
            }


            Area area = ChallengesModel.GetCurrentArea();
            User user  = usersModel.GetCurrentUser();

            int currentCardIndex = user.GetCurrentChallenge(area);

            int unlockedPiece = -1;

            // This list is read before any unlock below, so its count reflects collectibles
            // unlocked before this challenge.
            List<int> unlockedCollectibles = CollectiblesModel.GetUnlockedForArea(area);

            if(challengesModel.HasChallengeByIndex(currentCardIndex))
            {
                unlockedPiece = challengesModel.CompleteChallenge(currentCardIndex);
                user.ComlpeteChallengeFor(area);
            }

            // A piece is awarded only when a challenge existed at the card index, since
            // unlockedPiece otherwise stays -1, and when the area has fewer than 10 unlocked
            // collectibles. With 10 already unlocked, the challenge is still completed but the
            // view simply closes.
            if (unlockedPiece >= 0 && unlockedCollectibles.Count < 10)
            {
                collectiblesModel.Unlock(area, unlockedPiece);

                // Retain keeps this command held by the StrangeIoC command binder after Execute
                // returns.
                Retain();

                ScreensEventPayloads.OpenChallengeCollectible payload = new ScreensEventPayloads.OpenChallengeCollectible(area, unlockedPiece);

                dispatcher.Dispatch(ScreensEvent.MustOpenChallengeCollectibleScreen, payload);
            }
            else 
            {
                // Event is forwarded to challenge view so he can close himself.
                dispatcher.Dispatch(ScreensEvent.MustCloseChallenge, Event.data);
            }

            // This runs after either dispatch, so the completed challenge and any unlock are saved
            // in both branches.
            usersModel.Save();
        }
    }
}
