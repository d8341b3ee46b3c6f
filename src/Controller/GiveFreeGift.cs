/*
 * Grants one free collectible. It walks the Area enum in declaration order and takes the first
 * unlocked area whose nearest card has a challenge. For that area it completes the challenge,
 * unlocks the awarded piece, advances the area's challenge counter by 3, saves and opens the
 * collectible screen. If no area qualifies, nothing changes.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;

namespace Velterel.Controller
{
    public class GiveFreeGift : EventCommand
    {
        [Inject]
        public IChallengesModel challengesModel { get; set; }

        [Inject]
        public IUsersModel usersModel { get; set; }

        [Inject]
        public ICollectiblesModel collectiblesModel { get; set; }

        public override void Execute()
        {
            User user = usersModel.GetCurrentUser();
            Area[] allAreas = (Area[])System.Enum.GetValues(typeof(Area));

            for (int i = 0; i < allAreas.Length; i++)
            {
                // Locked areas are skipped entirely. The lock check is keyed by the enum member's
                // name.
                if(!PurchasesModel.IsAreaLocked(allAreas[i].ToString()))
                {
                    int currentCardIndex = user.GetCurrentChallenge(allAreas[i]);

                    // The raw current index is mapped to the nearest card index, and that mapped
                    // index is what gets checked and completed.
                    int realCardIndex = challengesModel.NearestCardIndex(currentCardIndex);

                    if (challengesModel.HasChallengeByIndex(realCardIndex))
                    {
                        int unlockedPiece = challengesModel.CompleteChallenge(realCardIndex);

                        collectiblesModel.Unlock(allAreas[i], unlockedPiece);

                        // This writes straight into the user's per-area challenge dictionary,
                        // adding 3 to the current value.
                        user.Challenges[allAreas[i]] += 3;
                    
                        usersModel.Save();

                        ScreensEventPayloads.OpenChallengeCollectible payload = 
                            new ScreensEventPayloads.OpenChallengeCollectible(allAreas[i], unlockedPiece, true);

                        dispatcher.Dispatch(ScreensEvent.MustOpenChallengeCollectibleScreen, payload);

                        // Returning here limits each execution to one gift, in the first
                        // qualifying area.
                        return;
                    }
                }
            }
        }
    }
}
