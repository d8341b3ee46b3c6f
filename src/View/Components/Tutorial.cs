/*
 * Paged tutorial popup with screens laid side by side one screen width apart. Show sets the price
 * text, positions the screens, starts the background circle growing and the meshes fading in, sets
 * the buttons and hooks the swipe dispatchers. Input is ignored until the first mesh fade
 * completes and ShowUIIcon sets _canClick. Its own swipe and tap detection in Update, the buttons,
 * the toggles and dispatcher swipes all funnel into ChangeStep, which slides the container and
 * lets OnScrolled hide the old screen. Moving past the last screen or skipping shrinks the circle,
 * then removes the popup through PopupSystem.
 */
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Components
{
	public class Tutorial : BaseViewUI, IClosable, IPopup
	{
        /// <summary>
        /// Container's local x captured at the end of InitSteps and added to every scroll target.
        /// </summary>
        private float Offset;

        [SerializeField]
        private RectTransform _background;
        [SerializeField]
        private UICircle _uiCircle;

        [SerializeField]
        private Toggle[] _toggles;

        [SerializeField]
        private BumpButton _buttonNext, _buttonPrev, _buttonSkip, _buttonOk;

        [SerializeField]
        private Transform _screensContainer;
        [SerializeField]
        private List<Transform> _screens;

        [SerializeField]
        private List<TouchDispatcher> _touchDispatchers;

        [SerializeField]
        private Text _textThirdScreen;

        [SerializeField]
        private List<UIMesh> _uiMeshes;

        /// <summary>
        /// _prevStep remembers the screen being left so OnScrolled can hide it once the slide ends.
        /// </summary>
        private int _step, _prevStep;
        /// <summary>
        /// True while a slide tween runs; ChangeStep refuses new steps until OnScrolled clears it.
        /// </summary>
        private bool _isMoving;
        private Action _onClosed;

        Vector2 _lastTouch;
        float _lastChangeStepTime;
        bool _interactionWasMade;
        bool _canClick;

        void IPopup.Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData)
        {
            InitThirdScreenText();
            InitSteps();
            ScaleBackground();
            UpdateButtons();
            InitTouchDispatchers();
        }

        bool IClosable.Close()
        {
            // The game object is destroyed before the closed callback runs.
            Destroy(gameObject);
            if (_onClosed != null)
                _onClosed();
            return true;
        }

		void Update()
		{
            if (TouchUtil.IsTouchBegin)
            {
                _lastTouch = TouchUtil.GetTouchPosition();
            }
            else if (TouchUtil.IsTouchEnd)
            {
                Vector2 currentTouch = TouchUtil.GetTouchPosition();

                // A horizontal move over 10% of screen width is a swipe: width 1000, start 600,
                // end 450 is below 500, so next step; end 550 is no swipe but lies between 200 and
                // 800, so a middle tap also goes next, while taps in the outer fifths do nothing.
                if (currentTouch.x < _lastTouch.x - Screen.width * .1f)
                {
                    ChangeStep(1);
                }
                else if (currentTouch.x > _lastTouch.x + Screen.width * .1f)
                {
                    ChangeStep(-1);
                }
                else if (currentTouch.x > Screen.width * .2f && currentTouch.x < Screen.width * .8f)
                {
                    ChangeStep(1);
                }

                _interactionWasMade = true;
            }

            if (!_interactionWasMade && Time.time > _lastChangeStepTime + Config.TutorialSkipTime)
            {
                _lastChangeStepTime = Time.time;
            }
		}

        public void OnPrevClick()
        {
            ChangeStep(-1);
        }

        public void OnNextClick()
        {
            ChangeStep(1);
        }

        /// <summary>
        /// The last toggle that is on wins; ChangeStep takes a delta, so the target index is turned
        /// into one, e.g. _step 2 and toggle 0 give -2.
        /// </summary>
        public void OnToggleClick()
        {
            int newStep = -1;
            for (var i = 0; i < _toggles.Length; i++)
            {
                if (_toggles[i].isOn)
                    newStep = i;
            }

            ChangeStep(newStep - _step);
        }

        public void SetClosedHandler(Action callback)
        {
            _onClosed = callback;
        }

        public void PressNext()
        {
            _buttonNext.BumpPress();
        }

        public void PressPrev()
        {
            _buttonPrev.BumpPress();
        }

        public void OnCloseButtonClicked()
        {
            // Logs the step the user left from, then starts the closing animation; the popup is
            // removed only when that tween finishes.
            AnalyticsService.Log("TutorialSkiped", _step.ToString(), string.Empty);
            UnscaleBackground();
        }

        private void OnBackgroundUnscaled()
        {
            PopupSystem.Instance.RemovePopup(this);
        }

        public override void HandleAndroidBackButtonPressed()
        {
            dispatcher.Dispatch(ScreensEvent.WantCloseGame);
        }

        private void InitThirdScreenText()
        {
            // The localized sentence contains the placeholder tag, which is swapped for the store
            // price of the animals pack.
            string purchaseTxtMask = LocalizationModel.GetStringFor("A one-time purchase of <Product_$Price$_dont_translate> unlocks all the educational content");
            string purchasePrice = PurchasesModel.PurchaseProductPrice(PurchasesModel.ALL_ANIMALS_PACK);
            purchaseTxtMask = purchaseTxtMask.Replace("<Product_$Price$_dont_translate>", purchasePrice);

            _textThirdScreen.text = purchaseTxtMask;
        }

        private void InitTouchDispatchers()
        {
            for (int i = 0; i < _touchDispatchers.Count; i++)
            {
                // Assignment replaces any earlier OnSwipe handler on each dispatcher.
                _touchDispatchers[i].OnSwipe = OnSwipe;
            }
        }

        private void ScaleBackground()
        {
            // Reset to zero so the circle grows from nothing; UICircle's FixedUpdate notices each
            // tweened value and redraws.
            _uiCircle.sizeFactor = 0f;

            Tweener tween = DOTween.To(() => _uiCircle.sizeFactor, x => _uiCircle.sizeFactor = x, 1, 0.7f);
            tween.SetEase(Ease.InCubic);
            tween.SetTarget(_uiCircle);

            // ShowUIIcon runs once per mesh on completion; if _uiMeshes is empty, _canClick stays
            // false and ChangeStep ignores all input.
            _uiMeshes.ForEach(u => u.DOFade(1, .5f).SetEase(Ease.InCubic).OnComplete(ShowUIIcon));

            AnalyticsService.Log("TutorialOpened", string.Empty, string.Empty);
        }

        private void ShowUIIcon()
        {
            _uiMeshes.ForEach(u => u.gameObject.SetActive(true));
            _uiMeshes.ForEach(u => u.DOFade(1, .3f).SetEase(Ease.InCubic));

            _canClick = true;
        }

        private void UnscaleBackground()
        {
            // The first-launch flag is cleared as soon as closing starts, before the tween ends.
            Config.IS_FIRST_LAUNCH = false;

            Tweener tween = DOTween.To(() => _uiCircle.sizeFactor, x => _uiCircle.sizeFactor = x, 0f, 0.7f)
                .OnComplete(() => { OnBackgroundUnscaled(); });
            tween.SetEase(Ease.InCubic);
            tween.SetTarget(_uiCircle);

            _uiMeshes.ForEach(u => u.DOFade(0f, .7f).SetEase(Ease.InCubic));
        }

        /// <summary>
        /// Zeroes the container's x both locally and in world space, resets every screen, then
        /// places screen i at i times Screen.width, minus Offset scaled by width; Offset starts at
        /// zero, so width 1080 gives 0, 1080, 2160. Offset then keeps the container's local x.
        /// </summary>
        private void InitSteps()
        {
            _screensContainer.transform.localPosition = new Vector3(0, _screensContainer.transform.localPosition.y, _screensContainer.transform.localPosition.z);
            _screensContainer.position = new Vector3(0, _screensContainer.position.y, _screensContainer.position.z);

            for (int i = 0; i < _screens.Count; i++)
            {
                _screens[i].transform.localPosition = new Vector3(0, 0);
                _screens[i].position = new Vector3(0, _screens[i].position.x, _screens[i].position.z);
            }

            for (int i = 0; i < _screens.Count; i++)
            {
                float offsetInPx = Offset * Screen.width;
                _screens[i].transform.localPosition = new Vector3(i * Screen.width - offsetInPx, 0);
            }
            Offset = _screensContainer.localPosition.x;
        }

        private void OnSwipe(TouchUtil.SwipeDirection direction)
        {
            switch (direction)
            {
                case TouchUtil.SwipeDirection.Left:
                    ChangeStep(1);
                    break;
                case TouchUtil.SwipeDirection.Right:
                    ChangeStep(-1);
                    break;
            }
        }

        /// <summary>
        /// Takes a delta, not an index. It ignores the call while locked or sliding, on zero, or on
        /// going back from the first screen; going forward from the last screen closes the tutorial
        /// instead. Otherwise it clamps the target, e.g. three screens, _step 1, delta 5 gives 2.
        /// </summary>
        private void ChangeStep(int step)
        {
            if (!_canClick || _isMoving)
                return;

            if ((_step == 0 && step == -1) || step == 0)
            {
                return;
            }

            if (_step == (_screens.Count - 1) && step == 1)
            {
                AnalyticsService.Log("TutorialFinished", step.ToString(), string.Empty);
                OnCloseButtonClicked();
                return;
            }


            _prevStep = _step;
            _step += step;

            if (_step < 0)
                _step = 0;

            if (_step > (_screens.Count - 1))
                _step = (_screens.Count - 1);

            // The target screen is activated before the slide so it is visible while moving in.
            _screens[_step].gameObject.SetActive(true);
            _isMoving = true;

            // Any running container tween is killed so two slides never fight over its position.
            _screensContainer.transform.DOKill();
            // Screen n sits at n times width, so shifting the container by minus that amount, plus
            // Offset, brings it into view.
            _screensContainer.transform.DOLocalMoveX(-_step * Screen.width + Offset, .300f)
                                       .SetEase(Ease.InOutQuad)
                                       .OnComplete(OnScrolled);

            // _isMoving is already set, so any ChangeStep reached while this toggle change
            // propagates returns early.
            _toggles[_step].isOn = true;

            UpdateButtons();
        }

        void OnScrolled()
        {
            _screens[_prevStep].gameObject.SetActive(false);

            AnalyticsService.Log("OpenedTutorialState", _step.ToString(), string.Empty);
            _isMoving = false;
        }

        void UpdateButtons()
        {
            // Skip and Next show before the last screen and Ok only on it; Prev is never changed
            // here.
            _buttonSkip.gameObject.SetActive(_step < _screens.Count - 1);
            _buttonOk.gameObject.SetActive(_step == _screens.Count - 1);
            _buttonNext.gameObject.SetActive(_step < _screens.Count - 1);
        }
    }
}
