/*
 * Runs an area's menu overlay: the animal name sign, arrow buttons, home, collectibles and fair
 * buttons, the area sign, and tutorial hints. StartWith reads the OpenAreaNew payload to set the
 * area and the current animal, and UpdateAreaData switches both as the user moves on. The
 * _isUIEnabled flag gates the home, collectibles, fair and arrow handlers. Arrow and fair clicks
 * go to public Action fields set by an outside owner, while home and collectibles leave through
 * the view dispatcher. Button panels slide with DOTween between the stored start height and its
 * negation.
 */
using UnityEngine;
using System;
using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine.UI;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Controller;
using DG.Tweening;
using Velterel.View.Utils;
using Velterel.Service;

namespace Velterel.View
{

    public class BaseAreaMenuUIView : BaseViewUI
    {
        [SerializeField]
        Text _animalNameText;

        [SerializeField]
        Components.BumpButton _btnLeft;

        [SerializeField]
        Components.BumpButton _btnRight;

        [SerializeField]
        RectTransform _homeButtonsContainer;

        [SerializeField]
        RectTransform _buttonsContainer;

        [SerializeField]
        Transform _btnFair;

        [SerializeField]
        Image _animalNameImage;

        [SerializeField]
        Image _fairBgImage;

        [SerializeField]
        Image _areaSign;

        [SerializeField]
        Text _areaSignTitle;

        [SerializeField]
        GameObject _lockedOverlay;

        [SerializeField]
        GameObject _leftArrowExtendRect;

        [SerializeField]
        GameObject _rightArrowExtendRect;

        Components.UIParticle _uiFairParticles;

        Components.UIParticle _uiRightArrowParticles;

        /// <summary>
        /// Only UpdateAreaData assigns _currentAnimalName, which OnAnimalSignClick uses to build
        /// the name-sound path.
        /// </summary>
        Area _currentLocationID;
        int _currentAnimalID;
        string _currentAnimalName;

        /// <summary>
        /// Number of animals per area, so index 9 is the last one. CheckTutorialChecker treats that
        /// index as the step before the fair.
        /// </summary>
        private const int MAX_ANIMALS = 10;
        /// <summary>
        /// The popup that home and collectibles remove from PopupSystem's shown list. It is
        /// assigned through SetConnectedView.
        /// </summary>
        private IClosable _view;

        /// <summary>
        /// These start as no-ops so a press before the owner assigns them does nothing. DestroyView
        /// sets them to null, which is why each call site checks for null.
        /// </summary>
        public Action onLeftArrowClicked = () => { };
        public Action onRightArrowClicked = () => { };
        public Action onFairClick = () => { };

        private bool _isUIEnabled = true;
        /// <summary>
        /// Anchored y of the buttons container, read in StartWith. HideButtons tweens back to this
        /// value and ShowButtons tweens to its negation.
        /// </summary>
        private float _initUIPos;
        /// <summary>
        /// Makes ShowButtons and HideButtons return early when the panel is already in the
        /// requested state.
        /// </summary>
        private bool _isButtonsShown = false;
        private TutorialCheckerView _tutorialCheckerView;

        /// <summary>
        /// Blocks the animal-name sound from replaying until the current clip has had time to
        /// finish.
        /// </summary>
        bool _canClickOnAnimalSign;

        public override void StartWith(object parameters)
        {
            base.StartWith(parameters);
            // The height read here becomes the hidden position for both button containers; for
            // example, a start y of 120 makes ShowButtons slide to -120.
            _initUIPos = _buttonsContainer.anchoredPosition.y;
            Velterel.Controller.ScreensEventPayloads.OpenAreaNew openEvent = parameters as Velterel.Controller.ScreensEventPayloads.OpenAreaNew;
            _currentLocationID = openEvent.AreaID;
            // A LastActiveAnimal of -1 means none was recorded, so animal 0 is shown; a value of 4
            // starts on animal 4.
            _currentAnimalID = openEvent.LastActiveAnimal != -1 ? openEvent.LastActiveAnimal : 0;
            UpdateAnimalName(_currentAnimalID);
            UpdateArrows();
            SetUIColors();

            // This checker on the right arrow is the same component that CheckTutorialChecker
            // later reuses or destroys.
            _tutorialCheckerView = _btnRight.gameObject.AddComponent<TutorialCheckerView>();
            _tutorialCheckerView.TargetTutorialStepId = StepsTutorialModel.STEP_CLICK_RIGHT_ARROW;
            _tutorialCheckerView.TargetTutorialStepProgress = 0;
            _tutorialCheckerView.Check();
            // Presses go through the private wrappers so the enabled gate runs before the public
            // actions.
            _btnLeft.OnPress = OnLeftArrowClicked;
            _btnRight.OnPress = OnRightArrowClicked;

            _canClickOnAnimalSign = true;
        }

        public override void DestroyView(float delay)
        {
            base.DestroyView(delay);
            // The actions are cleared after the base teardown, and the null checks in the handlers
            // keep late presses from throwing.
            onLeftArrowClicked = null;
            onRightArrowClicked = null;
            onFairClick = null;
            _tutorialCheckerView = null;
        }

        public void SetConnectedView(IClosable view)
        {
            _view = view;
        }

        /// <summary>
        /// Called when the shown animal or area changes. The name, colors, tutorial hint and locked
        /// overlay are refreshed for it, and the name sign can be clicked again; animalName is
        /// empty unless passed.
        /// </summary>
        public void UpdateAreaData(Area newArea, int newAnimalId, string animalName = "")
        {
            _currentLocationID = newArea;
            _currentAnimalID = newAnimalId;
            _currentAnimalName = animalName;

            UpdateAnimalName(newAnimalId);
            SetUIColors();
            CheckTutorialChecker();
            // The overlay follows Config's lock state for the new area, and OnCollectiblesClicked
            // refuses locked areas in the same way.
            _lockedOverlay.SetActive(Config.IsAreaLocked(_currentLocationID));

            _canClickOnAnimalSign = true;
        }

        public void OnAnimalSignClick()
        {
            // A click is ignored while the previous name sound is still within its lockout.
            if (!_canClickOnAnimalSign)
            {
                return;
            }

            _canClickOnAnimalSign = false;
            // Path is <area>/Names/sfx_name_<name>; for example, Birds with name Crow gives
            // Birds/Names/sfx_name_Crow.
            string effectPath = _currentLocationID + "/Names/sfx_name_" + _currentAnimalName;
            // The duration returned by PlayLocalizedSound becomes the lockout the coroutine waits
            // out before setting the flag back to true.
            float duration = SoundService.PlayLocalizedSound(effectPath);
            StartCoroutine(SetCanClickOnAnimalNameSign(duration));
        }

        IEnumerator SetCanClickOnAnimalNameSign(float delay)
        {
            yield return new WaitForSeconds(delay);
            _canClickOnAnimalSign = true;
        }

        void Update()
        {
        }

        public void ReturnToMainMenu()
        {
            // HomeClicked is relayed by the mediator as WantOpenMainMenu, and the second dispatch
            // asks for the locked overlay to close.
            dispatcher.Dispatch(AreaMenuEvents.HomeClicked);
            dispatcher.Dispatch(ScreensEvent.MustCloseLockedOverlay);
        }

        public void OnHomeClicked()
        {
            if (!_isUIEnabled)
                return;

            // The UI is left disabled so further presses are ignored while the main menu opens.
            // OnEnable or OnScrollingFinished turns it back on.
            _isUIEnabled = false;
            PopupSystem.Instance.RemovePopupFromShown(_view);
            ReturnToMainMenu();
        }

        public void OnCollectiblesClicked()
        {
            // Unlike home, this handler does not disable the UI, and it returns early when the
            // current area is locked.
            if (!_isUIEnabled || Config.IsAreaLocked(_currentLocationID))
                return;

            PopupSystem.Instance.RemovePopupFromShown(_view);
            // The payload is built from the current area with the fixed arguments false and 0.
            dispatcher.Dispatch(AreaMenuEvents.CollectiblesClicked, new Velterel.Controller.ScreensEventPayloads.OpenCollectiblesScreen(_currentLocationID, false, 0));
        }

        public void OnFairMenuClicked()
        {
            if (!_isUIEnabled)
                return;

            if (onFairClick != null)
                onFairClick();
        }

        void OnLeftArrowClicked()
        {
            if (!_isUIEnabled)
                return;

            if (onLeftArrowClicked != null)
                onLeftArrowClicked();
        }

        void OnRightArrowClicked()
        {
            if (!_isUIEnabled)
                return;

            if (onRightArrowClicked != null)
                onRightArrowClicked();
        }

        public void OnScrollingFinished()
        {
            SetUIEnabled(true);
        }

        public void FadeIn()
        {
            ShowButtons();
        }

        public void ShowButtons(bool showHomeBtn = true, Action onShown = null)
        {
            // Without this guard, a repeated call would start a second slide and schedule onShown
            // again.
            if (_isButtonsShown)
            {
                return;
            }

			float duration = 0.5f;

			if (showHomeBtn)
            {
                ShowHomeButton();
            }

            // Both this tween and the home-button tween run for 0.5, and onShown is delayed by the
            // same amount so it fires when the slide ends.
            DOTween.To(() => _buttonsContainer.anchoredPosition, x => _buttonsContainer.anchoredPosition = x, new Vector2(0f, -_initUIPos), duration);

            _isButtonsShown = true;
            if (onShown != null)
            {
                DelayCallManager.Instance.DelayMethodCall(onShown, duration);
            }

            // Fair particles are checked each time the buttons appear, so they follow the current
            // fair tutorial state.
            TryShowFairParticles();
        }

        public void ShowHomeButton()
        {
            DOTween.To(() => _homeButtonsContainer.anchoredPosition, x => _homeButtonsContainer.anchoredPosition = x, new Vector2(0f, -_initUIPos), 0.5f);
        }

        /// <summary>
        /// Mirrors ShowButtons by tweening back to _initUIPos. With hideHomeBtn false, the home
        /// panel stays where it is.
        /// </summary>
        public void HideButtons(bool hideHomeBtn = true)
        {
            if (!_isButtonsShown)
            {
                return;
            }

            if (hideHomeBtn)
            {
                DOTween.To(() => _homeButtonsContainer.anchoredPosition, x => _homeButtonsContainer.anchoredPosition = x, new Vector2(0f, _initUIPos), 0.5f);
            }

            DOTween.To(() => _buttonsContainer.anchoredPosition, x => _buttonsContainer.anchoredPosition = x, new Vector2(0f, _initUIPos), 0.5f);

            _isButtonsShown = false;
            TryHideFairParticles();
        }

        /// <summary>
        /// Plays the area voice-over, colors and titles the sign, and slides it to its negated
        /// start y over 0.5. After 1.3 (0.5 slide plus 0.8 hold) it calls onHided and slides the
        /// sign back.
        /// </summary>
        public void ShowAreaSignWithVO(Action onHided)
        {
            float showAreaSignDuration = 0.5f;
            float showAreaSignTime = 0.8f;
            SoundService.PlayLocalizedSound(_currentLocationID.ToString() + "/sfx_" + _currentLocationID.ToString());
            _areaSign.color = Config.GetAreaColor(_currentLocationID.ToString());
            _areaSignTitle.text = LocalizationModel.GetStringFor(_currentLocationID.ToString());

            RectTransform areaSignTransform = _areaSign.GetComponent<RectTransform>();
            float barEndPos = areaSignTransform.anchoredPosition.y;
            DOTween.To(() => areaSignTransform.anchoredPosition, x => areaSignTransform.anchoredPosition = x, new Vector2(0, -barEndPos), showAreaSignDuration);
            StartCoroutine(HideAreaSign(barEndPos, showAreaSignDuration + showAreaSignTime, onHided));
        }

        IEnumerator HideAreaSign(float endPos, float secondsToHide, Action onHided)
        {
            yield return new WaitForSeconds(secondsToHide);
            // onHided runs before the slide-out starts, not after it ends.
            if (onHided != null)
            {
                onHided();
            }
            RectTransform areaSignTransform = _areaSign.GetComponent<RectTransform>();
            DOTween.To(() => areaSignTransform.anchoredPosition, x => areaSignTransform.anchoredPosition = x, new Vector2(0, endPos), 0.5f);
        }

        public bool IsEnabled()
        {
            return _isUIEnabled;
        }

        public void SetUIEnabled(bool flag)
        {
            _isUIEnabled = flag;
            ProfilerUtils.Log("SetUIEnabled - " + flag, 0, 100);
        }

        void UpdateAnimalName(int animalIndex)
        {

            // Key format is <area>_<index>_animal, so Birds with index 3 looks up Birds_3_animal
            // before passing it to ArabicLabelsUtil.
            Components.ArabicLabelsUtil.SetSimpleOrArab(_animalNameText, LocalizationModel.GetStringFor(string.Format("{0}_{1}_animal", _currentLocationID.ToString(), animalIndex)));
        }

        void ProcessScroll()
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(ScrollCoroutine());
            }
        }

        IEnumerator ScrollCoroutine()
        {
            yield return new WaitForSeconds(1f);
        }

        void UpdateArrows()
        {
        }

        void SetUIColors()
        {
            _animalNameImage.color = Config.GetAreaColor(_currentLocationID.ToString());
            _fairBgImage.color = Config.GetAreaColor(_currentLocationID.ToString());
        }

        void ShowFairTutorAnimation()
        {
            Transform fairIcon = _btnFair;
            Transform hand = ViewUtil.Instantinate<Transform>(UIPrefabPathes.HandTutorialUI, fairIcon.parent.transform);
            hand.transform.position = fairIcon.transform.position;
            Vector3 initPos = fairIcon.localPosition - new Vector3(70f, 70f, 0f);
            Vector3 endPos = fairIcon.localPosition - new Vector3(130f, 130f, 0f);
            hand.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            hand.transform.Rotate(new Vector3(0f, 0f, 270f));
            hand.localPosition = initPos;

            UsersModel.DisableTutorFairIcon();

            SimpleTutorialUtil.HandPointOnTarget(hand.transform, hand.transform.localPosition, endPos, 1f, 3, () =>
            {
                UnityEngine.Object.Destroy(hand.gameObject);
            });
        }

        void CheckTutorialChecker()
        {

            // On the last animal, a right-to-fair checker is added only if none is held, and the
            // held checker is then checked.
            if (_currentAnimalID == (MAX_ANIMALS - 1))
            {
                if (_tutorialCheckerView == null)
                {
                    _tutorialCheckerView = _btnRight.gameObject.AddComponent<TutorialCheckerView>();
                    _tutorialCheckerView.TargetTutorialStepId = StepsTutorialModel.STEP_CLICK_RIGHT_TO_FAIR;
                    _tutorialCheckerView.TargetTutorialStepProgress = 0;
                }
                _tutorialCheckerView.Check();
            }
            else
            {
                // On any other animal, the checker mediator and view on the right arrow are
                // destroyed, and the view's effect is removed first.
                TutorialCheckerMediator tutorialChecker = _btnRight.gameObject.GetComponent<TutorialCheckerMediator>();
                if (tutorialChecker != null)
                {
                    UnityEngine.Object.Destroy(tutorialChecker);
                }
                if (_tutorialCheckerView != null)
                {
                    _tutorialCheckerView.RemoveEffect();
                    UnityEngine.Object.Destroy(_tutorialCheckerView);
                }
            }
        }


        void OnEnable()
        {
            SetUIEnabled(true);
        }

        /// <summary>
        /// With forFair true both arrow extend rects are hidden, and with false both are shown.
        /// </summary>
        public void SetArrowMode(bool forFair)
        {
            _leftArrowExtendRect.SetActive(!forFair);
            _rightArrowExtendRect.SetActive(!forFair);
        }

        void TryShowFairParticles()
        {
            // Fair particles live only between tutorial start and completion. Once the tutorial is
            // completed they are destroyed. While it is started but not complete, they are created
            // once on the fair button, aligned to it, and played.
            if (GuidedTutorial.WasFairTutorialCompleted())
            {
                TryRemoveFairParticles();
            }
            else if (GuidedTutorial.WasFairTutorialStarted())
            {
                if (_uiFairParticles == null)
                {
                    _uiFairParticles = ViewUtil.Instantinate<Components.UIParticle>(UIPrefabPathes.Common.UIParticles, _btnFair.transform, false);
                    _uiFairParticles.AlignToTransform(_btnFair.GetComponent<RectTransform>());
                }
                _uiFairParticles.ActivateParticles();
            }
        }

        void TryHideFairParticles()
        {
            // Hiding only stops the particles and keeps the object for the next show, unless the
            // fair tutorial is complete.
            if (_uiFairParticles != null)
            {
                _uiFairParticles.StopParticles();
            }

            if (GuidedTutorial.WasFairTutorialCompleted())
            {
                TryRemoveFairParticles();
            }
        }

        void TryRemoveFairParticles()
        {
            if (_uiFairParticles != null)
            {
                _uiFairParticles.StopParticles();
                Destroy(_uiFairParticles.gameObject);
                _uiFairParticles = null;
            }
        }

        public void HighLightRightArrow()
        {
            // Created once and then reused. HideRightArrowParticles only stops them, while
            // RemoveRightArrowParticles also destroys them and clears the field so the next
            // highlight creates a fresh one.
            if (_uiRightArrowParticles == null)
            {
                _uiRightArrowParticles = ViewUtil.Instantinate<Components.UIParticle>(UIPrefabPathes.Common.UIParticles, _btnRight.transform, false);
                _uiRightArrowParticles.AlignToTransform(_btnRight.GetComponent<RectTransform>());
            }
            _uiRightArrowParticles.ActivateParticles();
        }

        public void HideRightArrowParticles()
        {
            if (_uiRightArrowParticles != null)
            {
                _uiRightArrowParticles.StopParticles();
            }
        }

        public void RemoveRightArrowParticles()
        {
            if (_uiRightArrowParticles != null)
            {
                _uiRightArrowParticles.StopParticles();
                Destroy(_uiRightArrowParticles.gameObject);
                _uiRightArrowParticles = null;
            }
        }
    }
}
