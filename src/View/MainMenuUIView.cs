/*
 * Drives the main menu overlay: the sliding button bar and area sign, the left and right arrows,
 * the lock markers, and a hand hint that pulses every few seconds. One _isUIEnabled flag gates
 * every click handler and the hint timer. The flag is switched off by opening collectibles or
 * options and switched back on by StartWith, OnEnable, a failed parental gate, or SetUIEnabled.
 * UpdateLocationTitle records the current area, and the click, lock and hint logic read it. Buying
 * a locked area sets a waiting flag, and the success-popup-closed event, routed through the
 * mediator, then dispatches MustEnterArea. Hiding slides both panels out and destroys the whole
 * view when the button tween ends.
 */
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View
{
	public class MainMenuUIView : BaseViewUI
    {
        /// <summary>
        /// Seconds of enabled, idle time between hand hints.
        /// </summary>
        const float ShowHandTime = 6.0f;

        // Callback set by owner
        public System.Action OnLeftClickCallback;
        /// <summary>
        /// Invoked by the arrow handlers only while the UI is enabled; both may be left null.
        /// </summary>
        public System.Action OnRightClickCallback;

        [SerializeField] private Text _locationTitle;
        [SerializeField] private Text _locationTitleShadow;
        [SerializeField] private RectTransform _locationSign;
        [SerializeField] private Image _locationSignImage;
        [SerializeField] private UIMesh _hand;
        [SerializeField] private RectTransform _buttonsAnchor;
        [SerializeField] private GameObject _leftArrow;
        [SerializeField] private RectTransform _leftArrowTransform;
        [SerializeField] private GameObject _rightArrow;
        [SerializeField] private RectTransform _rightArrowTransform;
        [SerializeField] private GameObject _lockedSign;
        [SerializeField] private GameObject _lockedShade;
        [SerializeField] private TutorialCheckerView tutorialChecker;
        [SerializeField] private CollectibleButton _collectiblesButton;

        /// <summary>
        /// When true, Update counts time toward the next hand hint.
        /// </summary>
        private bool _showHandOnSign;
        /// <summary>
        /// Seconds accumulated toward ShowHandTime, reset to 0 each time the threshold is reached.
        /// </summary>
        private float _showHandOnSignTime;

        /// <summary>
        /// Set by UpdateLocationTitle; used for lock checks, the collectibles payload and the hint
        /// condition.
        /// </summary>
        private Area _currentArea;
        /// <summary>
        /// Set when the offer popup reports the area as unlocked; read when the success popup
        /// closes.
        /// </summary>
        private bool _waitingTillSuccessPopupClosed;
        private bool _isUIEnabled = false;
        bool _wasClicked = false; // prevent multi-spam clicks

        //---------------------------------------------------------------------
        public override void StartWith(object parameters)
        {
            base.StartWith(parameters);
            // Each StartWith allows one more collectibles click.
            _wasClicked = false;

	        _showHandOnSign = false;
	        _showHandOnSignTime = 0.0f;
            // Buttons slide in only once the adult tutorial is complete; otherwise they stay where
            // the layout put them.
            if( UsersModel.IsAdultTutorialComplete() )
            {
                ShowUIButtons(true);
            }
            SetUIEnabled(true);
        }

        //---------------------------------------------------------------------
        private void ShowUIButtons(bool flag)
        {
            // The current Y values are the rest positions to tween toward. Example: buttons at Y
            // 120 with flag true jump to -120 and slide back to 120 over 0.5 seconds.
            var targetY = _buttonsAnchor.anchoredPosition.y;
            var targetYLoc = _locationSign.anchoredPosition.y;

            if (flag)
            {
                _buttonsAnchor.anchoredPosition = new Vector2(_buttonsAnchor.anchoredPosition.x, -targetY);
                _locationSign.anchoredPosition = new Vector2(_locationSign.anchoredPosition.x, -targetY);
            }
            else
            {
                // When hiding, the targets become the mirrored Y values, so the panels slide out
                // instead.
                targetY = -targetY;
                targetYLoc = -targetYLoc;
            }

            DOTween.To(() => _buttonsAnchor.anchoredPosition, x => _buttonsAnchor.anchoredPosition = x, new Vector2(_buttonsAnchor.anchoredPosition.x, targetY), 0.5f);
            DOTween.To(() => _locationSign.anchoredPosition, x => _locationSign.anchoredPosition = x, new Vector2(_locationSign.anchoredPosition.x, targetYLoc), 0.5f);

            _collectiblesButton.TryShowParticles();
	        // The hint timer runs after this call whatever the flag.
	        _showHandOnSign = true;
        }

        //---------------------------------------------------------------------
        public void HideUIButtons()
        {
            var defaultX = _buttonsAnchor.anchoredPosition.x;
            var defaultY = _buttonsAnchor.anchoredPosition.y;

            var tween = DOTween.To(() => _buttonsAnchor.anchoredPosition, x => _buttonsAnchor.anchoredPosition = x, new Vector2(defaultX, -defaultY), 0.5f);
            // Only the button tween has a completion handler, so the view is destroyed 0.5 seconds
            // after hiding begins.
            tween.OnComplete(OnAfterHide);

            defaultX = _locationSign.anchoredPosition.x;
            defaultY = _locationSign.anchoredPosition.y;

            DOTween.To(() => _locationSign.anchoredPosition, x => _locationSign.anchoredPosition = x, new Vector2(defaultX, -defaultY), 0.5f);

            _leftArrow.gameObject.SetActive(false);
            _rightArrow.gameObject.SetActive(false);

            _collectiblesButton.TryStopParticles();
	        _showHandOnSign = false;
        }

        //---------------------------------------------------------------------
        public void StartHandTimer (bool showImmediate = false)
        {
            // Turning the timer on does not reset the elapsed time.
            _showHandOnSign = true;

            if (showImmediate)
            {
                // Setting the elapsed time to the threshold makes the next enabled Update show the
                // hint.
                _showHandOnSignTime = ShowHandTime;
            }
        }

        //---------------------------------------------------------------------
	    public override void DestroyView(float delay)
	    {
	    	// The delay is not used; HideUIButtons destroys the view when its slide-out tween
	    	// completes.
	    	HideUIButtons();
	    }

        //---------------------------------------------------------------------
        public void ShowHandHint()
        {
            // Fades the hand in over 0.4 seconds, bumps it, then fades it out over 0.4 seconds.
            _hand.DOFade(1.0f, 0.4f).OnComplete(() =>
            {
                TweensUtil.DoBumpV2(_hand.transform, () =>
                {
                    _hand.DOFade(0.0f, 0.4f);
                }, 0, 0
                );
            });
        }

        //---------------------------------------------------------------------
        public void ShowHintHandOnAreaSign()
        {

        }

        //---------------------------------------------------------------------
        void OnAfterHide()
        {
            Destroy(gameObject);
        }

        //---------------------------------------------------------------------
        // UI ----------------------------------
        public void OnCollectiblesClick()
        {
            // Both guards must pass. _wasClicked is reset only in StartWith, so collectibles open
            // once per start.
            if (_wasClicked || !_isUIEnabled)
            {
                return;
            }
            _isUIEnabled = false;
            _wasClicked = true;
            dispatcher.Dispatch(ScreensEvent.WantOpenCollectibles, new ScreensEventPayloads.OpenCollectiblesScreen(_currentArea, true));
        }

        //---------------------------------------------------------------------
        public void OnOptionsClick()
        {
            if (!_isUIEnabled)
            {
                return;
            }
            _isUIEnabled = false;
            // The options screen is reached only through a parental gate, and the UI stays
            // disabled while the gate is open.
            var gate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, transform, false);
            gate.OnFinished = 
                (result) =>
                {
                    if (result)
                    {
                        AnalyticsService.Log("ParentalGatePassed", "OptionsTarget", String.Empty);
                        AnalyticsService.Log("OptionsMenuOpened", "action", String.Empty);
                        // On success the UI is left disabled; only a failed gate re-enables it
                        // here.
                        dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
                    } 
                    else
                    {
                        _isUIEnabled = true;
                        AnalyticsService.Log("ParentalGateFailed", "OptionsTarget", String.Empty);
                    }
                };
        }

        //---------------------------------------------------------------------
        public void OnLeftArrowClick()
        {
            if (!_isUIEnabled)
            {
                return;
            }
            if (OnLeftClickCallback != null)
            {
                OnLeftClickCallback();
            }
        }

        //---------------------------------------------------------------------
        public void OnRightArrowClick()
        {
            if (!_isUIEnabled)
            {
                return;
            }
            if (OnRightClickCallback != null)
            {
                OnRightClickCallback();
            }
        }

        //---------------------------------------------------------------------
        public void UpdateLocationTitle(string title, Area area)
        {
            _currentArea = area;
            ArabicLabelsUtil.SetSimpleOrArab(_locationTitle, title);
            ArabicLabelsUtil.SetSimpleOrArab(_locationTitleShadow, title);

            // The sign color comes from the area's name as text.
            _locationSignImage.color = Config.GetAreaColor(area.ToString());
         
            UpdateLockedState(area);

            // The tutorial checker is told about area changes only while the museum tutorial is
            // active.
            if(GuidedTutorial.IsMuseumTutorialActive())
            {
                tutorialChecker.OnLocationChanged(area);
            }
        }

        //---------------------------------------------------------------------
        public void OnLocationButtonClick()
        {
            if (!_isUIEnabled)
            {
                return;
            }

            // Only a locked area does anything here: an upgrade offer popup is shown if no other
            // popup is up, and unlocked areas fall through with no action.
            if (Config.IsAreaLocked(_currentArea))
            {
                if (!PopupSystem.Instance.IsAnyPopupNow())
                {
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data["type"] = "UpgradeOffering";
                    PopupSystem.Instance.Show(PopupType.OfferNotification,
                    data,
                    (result_offer) =>
                    {
                        if (!Config.IsAreaLocked(_currentArea))
                        { //Purchased! Wait till "Success" window is closed
                            _waitingTillSuccessPopupClosed = true;
                        }
                    }, true, true);
                }
                return;
            }
        }

        //---------------------------------------------------------------------
        public void OnEnteredToArea()
        {
        }
        //---------------------------------------------------------------------
        public void OnPurchaseSuccessPopupClosed()
        {
            // Proceeds only if a purchase in the offer popup unlocked the area; other success
            // popups are ignored.
            if (_waitingTillSuccessPopupClosed) {
                ProceedIntoArea();
            }
        }


        //---------------------------------------------------------------------
        private void UpdateLockedState(Area area)
        {
            _lockedSign.SetActive(Config.IsAreaLocked(area));
            _lockedShade.SetActive(Config.IsAreaLocked(area));
        }

        //---------------------------------------------------------------------
        private void ProceedIntoArea()
        {
            // Sent without data; the mediator forwards it globally.
            dispatcher.Dispatch(ScreensEvent.MustEnterArea);
        }

        //---------------------------------------------------------------------
        void OnEnable()
        {
            // Re-enabling the GameObject also re-enables clicks and the hint timer.
            SetUIEnabled(true);
        }

        //---------------------------------------------------------------------
        public void SetUIEnabled(bool flag)
        {
            _isUIEnabled = flag;
        }

        //---------------------------------------------------------------------
	    void Update()
        {
            // A disabled UI pauses the hint timer without resetting it.
            if (!_isUIEnabled)
            {
                return;
            }

	        if (_showHandOnSign)
	        {
		        _showHandOnSignTime += Time.deltaTime;

		        if (_showHandOnSignTime >= ShowHandTime)
		        {
			        _showHandOnSignTime = 0.0f;

			        // The hint is skipped, but the timer still restarts, while a popup is shown or
			        // the area is locked per PurchasesModel.
			        if (!PopupSystem.Instance.IsPopupShow() && !PurchasesModel.IsAreaLocked(_currentArea.ToString()))
			        {
				        ShowHandHint();
			        }
		        }
	        }
        }
    }

}
