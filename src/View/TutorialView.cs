/*
 * Drives the four-step tutorial in the scene. Touches and an idle timer ask the UI view to press
 * its buttons, the handlers installed in InitUIListeners change the step, and ChangeStep updates
 * the UI and slides the container. Steps are laid out 1.5 view widths apart, and the container is
 * tweened by the same spacing.
 */
using DG.Tweening;
using Velterel.Constants;
using Velterel.Utils;
using UnityEngine;
using Velterel.View.Components;
using Velterel.View.TutorialSubviews;

namespace Velterel.View
{
    public class TutorialView : BaseView
    {
        [SerializeField]
        private GameObject _container;

        [SerializeField]
        private FirstStep _firstStep;

        [SerializeField]
        private SecondStep _secondStep;

        [SerializeField]
        private ThirdStep _thirdStep;

        [SerializeField]
        private FinishStep _finishStep;

        private TutorialUIView _tutorialUIView;
        private Scroller _scroller;
        private int _step = 0;

        private Vector2 _lastTouch;
        private float _lastChangeStepTime = 0f;

        private bool _interactionWasMade = false;

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            // The cast throws if the view UI passed in is not a TutorialUIView.
            _tutorialUIView = (TutorialUIView) viewUI;

            _lastChangeStepTime = Time.time;

            Init();
        }

        private void Update()
        {
            if (TouchUtil.IsTouchBegin)
            {
                _lastTouch = TouchUtil.GetTouchPosition();
                return;
            }

            if (TouchUtil.IsTouchEnd)
            {
                var currentPos = TouchUtil.GetTouchPosition();

                // A swipe left of more than a tenth of the screen width goes forward and a swipe
                // right goes back; a touch that moves less and ends in the middle 60% of the width
                // also goes forward.
                if (currentPos.x < _lastTouch.x - Screen.width * .1f)
                {
                    GoNextOrFinish();
                }
                else if (currentPos.x > _lastTouch.x + Screen.width * .1f)
                {
                    GoPrevIfAviable();
                }
                else
                {
                    if (currentPos.x > Screen.width * .2f && currentPos.x < Screen.width * .8f)
                    {
                        GoNextOrFinish();
                    }
                }

                // Any finished touch stops the idle auto-advance for the rest of this view's life.
                _interactionWasMade = true;
            }

            // Until the user touches the screen, the tutorial advances itself every
            // Config.TutorialSkipTime seconds, counted from the last step change.
            if (!_interactionWasMade && (Time.time > _lastChangeStepTime + Config.TutorialSkipTime))
            {
                _lastChangeStepTime = Time.time;

                GoNextOrFinish();
            }
        }

        private void Init()
        {
            InitUIListeners();
            InitSteps();
        }

        private void InitUIListeners()
        {
            _tutorialUIView.OnNextClicked = NextClickedHandler;
            _tutorialUIView.OnPrevClicked = PrevClickedHandler;
        }

        private void InitSteps()
        {
            // Step n sits at n × 1.5 view widths, matching the container offset used by
            // TweenToStep.
            _secondStep.transform.localPosition = new Vector3(1.5f * ViewValues.ViewWidth, 0f);
            _thirdStep.transform.localPosition = new Vector3(3f * ViewValues.ViewWidth, 0f);
            _finishStep.transform.localPosition = new Vector3(4.5f * ViewValues.ViewWidth, 0f);

            _firstStep.gameObject.SetActive(true);
            _secondStep.gameObject.SetActive(true);
            _thirdStep.gameObject.SetActive(true);
            _finishStep.gameObject.SetActive(true);
        }

        private void GoNextOrFinish()
        {
            // Touches and the timer go through the UI buttons rather than changing _step directly.
            if (_step < 3)
            {
                _tutorialUIView.PressNext();
            }
            else
            {
                _tutorialUIView.PressOk();
            }
        }

        private void GoPrevIfAviable()
        {
            if (_step > 0)
            {
                _tutorialUIView.PressPrev();
            }
        }

        //Here goes logic
        private void ChangeStep(int step)
        {
            var prevStep = _step;
            // Clamping to 0..3 makes Prev at step 0 a no-op; only a real change resets the idle
            // timer, updates the UI and starts a tween.
            _step = Mathf.Clamp(step, 0, 3);

            if (_step != prevStep)
            {
                _lastChangeStepTime = Time.time;

                _tutorialUIView.ReactOnStepSelected(_step);
                TweenToStep();
            }
        }

        private void TweenToStep()
        {
            // Killing the running tween lets a quick second step change take over instead of
            // fighting the first; for step 2 with a view width of 16, the target x is -48, reached
            // in 0.3 s.
            _container.transform.DOKill();
            _container.transform.DOLocalMoveX(-_step * ViewValues.ViewWidth * 1.5f, .3f).SetEase(Ease.InOutQuad);
        }

        private void NextClickedHandler()
        {
            if (_step < 3)
            {
                ChangeStep(_step + 1);
            }
            else
            {
                _tutorialUIView.PressOk();
            }
        }

        private void PrevClickedHandler()
        {
            ChangeStep(_step - 1);
        }
    }
}
