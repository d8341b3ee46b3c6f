/*
 * The UI layer of the four-step tutorial. It forwards Next and Prev clicks to assigned actions,
 * lets the scene view trigger its buttons, and updates toggles and buttons when a step is
 * selected. Step 3 is the last.
 */
using System;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View
{
    public class TutorialUIView : BaseViewUI
    {
        [SerializeField]
        private Toggle[] _toggles;

        [SerializeField]
        private BumpButton _buttonNext;

        [SerializeField]
        private BumpButton _buttonPrev;

        [SerializeField]
        private BumpButton _buttonSkip;

        [SerializeField]
        private BumpButton _buttonOk;

        private int _currentStep = 0;

        /// <summary>
        /// Default no-op actions keep clicks harmless until TutorialView assigns its handlers.
        /// </summary>
        public Action OnNextClicked = () => { };

        public Action OnPrevClicked = () => { };

        public void OnSkipOrOkClick()
        {
            // Any step before 3 is logged as a skip and step 3 as a finish; both end with the same
            // Finished dispatch.
            if (_currentStep != 3)
            {
                AnalyticsService.Log("TutorialSkiped", _currentStep.ToString(), string.Empty);
            }
            else
            {
                AnalyticsService.Log("TutorialFinished", _currentStep.ToString(), string.Empty);
            }

            dispatcher.Dispatch(TutorialEvent.Finished);
        }

        public void OnPrevClick()
        {
            OnPrevClicked();
        }

        public void OnNextClick()
        {
            OnNextClicked();
        }

        public void PressNext()
        {
            _buttonNext.BumpPress();
        }

        public void PressPrev()
        {
            _buttonPrev.BumpPress();
        }

        public void PressOk()
        {
            _buttonOk.BumpPress();
        }

        public void ReactOnStepSelected(int step)
        {
            ReactOnStepSelectedImpl(step);
        }

        private void ReactOnStepSelectedImpl(int step)
        {
            _currentStep = step;

            AnalyticsService.Log("OpenedTutorialState", step.ToString(), string.Empty);

            // Ok is shown only on step 3 and Skip only before it; step must be a valid index into
            // _toggles.
            _buttonOk.gameObject.SetActive(step == 3);
            _buttonSkip.gameObject.SetActive(step < 3);
            _toggles[step].isOn = true;
            _buttonPrev.interactable = step > 0;
        }
    }
}
