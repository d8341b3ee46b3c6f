/*
 * Offers skip or add-child on the stand-by screen, logging a distinct analytics event for each
 * before notifying the owner through OnSkipClicked or OnAddKidClicked. PressSkip logs a separate
 * no-action event and then presses the skip button from code instead of waiting for the player.
 */
using System;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.ChooseUser
{
    public class StandBySubview : FadingSubview
    {
        [SerializeField] private BumpButton _buttonSkip;

        public Action OnSkipClicked = () => { };
        public Action OnAddKidClicked = () => { };

        public void OnSkipClick()
        {
            AnalyticsService.Log("CreateKidScreenSkip", string.Empty, string.Empty);
            OnSkipClicked();
        }
        
        public void OnAddKidClick()
        {
            AnalyticsService.Log("CreateKidScreenAdd", string.Empty, string.Empty);
            OnAddKidClicked();
        }

        public void PressSkip()
        {
            AnalyticsService.Log("CreateKidScreenNoAction", string.Empty, string.Empty);
            _buttonSkip.BumpPress();
        }
    }
}
