/*
 * Owns the screen stack: a current non-UI BaseView under one root, its BaseViewUI under a UI root,
 * and lists of overlay views stacked above them. Public calls from the mediator pick a transition.
 * A fade swaps screens at once. A between screen swaps them inside its OnBetween or Show callback.
 * Loading on top keeps the old views alive briefly, and overlays are pushed onto or popped from
 * the lists. Init must run before any screen is created, because it sets both parent roots. Start
 * dispatches Started and begins a per-minute timer. Update advances the animation clock and sends
 * Escape presses to the popup system and the current views.
 */
using System.Collections;
using System.Collections.Generic;
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using strange.extensions.mediation.impl;
using UnityEngine;
using Velterel.Constants;
using strange.extensions.dispatcher.api;
using WorldClock = Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock;

using Velterel.Service;
using Velterel.Model;
using DG.Tweening;
using Velterel.View.Utils;
using Velterel.View.Components;

namespace Velterel.View
{
    public class MainView : EventView
    {
        /// <summary>
        /// Assigned in Init, so Instance() returns null until Init has run.
        /// </summary>
        private static MainView _instance;

        private Transform _transformRoot;
        private Transform _transformRootUI;

        private BaseView _currentView;
        private BaseViewUI _currentViewUI;

        /// <summary>
        /// The two overlay lists grow separately: each gains an entry only when its prefab path is
        /// non-empty, so their lengths can differ.
        /// </summary>
        private List<BaseView> _overlayViews = new List<BaseView>();
        private List<BaseViewUI> _overlayViewsUI = new List<BaseViewUI>();

        /// <summary>
        /// True between the start of ChangeScreenByBetweenScreen and its OnBetween callback; Update
        /// ignores Escape while it is set.
        /// </summary>
        private bool _screenChangingNow;

        /// <summary>
        /// The views replaced by the last Create*ScreenIfMust call; only DestroyPrevViews releases
        /// them.
        /// </summary>
        private BaseView _prevView;
        private BaseViewUI _prevViewUI;

        /// <summary>
        /// Holds only the between screen made by ShowBetweenScreen; the other transitions keep
        /// theirs in locals, so IsBetweenScreenActive reports only this one.
        /// </summary>
        private BetweenScreen _betweenScreen;

        public static MainView Instance()
        {
            return _instance;
        }

        public void Init(Transform transfromRoot, Transform transfromRootUI)
        {
            _instance = this;
            _transformRoot = transfromRoot;
            _transformRootUI = transfromRootUI;
        }

        #region Public
        /// <summary>
        /// Everything is torn down inside the Show callback, once the between screen is up, so the
        /// player never sees an empty scene. The between screen stays up afterwards until
        /// HideBetweenScreen is called.
        /// </summary>
        public void OnAreaEntered()
        {
            ShowBetweenScreen(delegate { 

                if (_currentView != null)
                {
                    _currentView.CloseView(null);
                    _currentView = null;
                }

                if (_currentViewUI != null)
                {
                    _currentViewUI.DestroyView(0);
                    _currentViewUI = null;
                }

                for (int i = 0; i < _overlayViews.Count; i++)
                {
                    _overlayViews[i].CloseView(null);
                }

                for (int i = 0; i < _overlayViewsUI.Count; i++)
                {
                    _overlayViewsUI[i].Close(null);
                }

                _overlayViews.Clear();
                _overlayViewsUI.Clear();

                // The area is rebuilt from the environment manager's state, not from any event
                // payload.
                CreateAreaManager(new OpenAreaNew(EnvironmentManager.GetCurrentArea(), false, EnvironmentManager.GetLastAnimalIndex(), EnvironmentManager.GetIsInFair()));
            });
        }

        public void OverlayScreen(string uiPrefabPath, string nonUIPrefabPath, object parameters, bool hideCurrentScreen = true)
        {
            OverlayScreenImpl(uiPrefabPath, nonUIPrefabPath, parameters, hideCurrentScreen);
        }

        public void ClearLastOverlayingScreen()
        {
            ClearLastOverlayingScreenImpl();
        }

        public void ClearAllOverlayingScreen()
        {
            ClearAllOverlayingScreenImpl();
        }

        public void LoadScreenOnTop(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            LoadScreenOnTopImpl(uiPrefabPath, nonUIPrefabPath, parameters);
        }

        public void ChangeScreen(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            ChangeScreenImpl(uiPrefabPath, nonUIPrefabPath, parameters);
        }

        /// <summary>
        /// Passing string.Empty skips the non-UI step, so ChangeScreenImpl always takes the fading
        /// path for UI-only screens.
        /// </summary>
        public void ChangeScreen(string uiPrefabPath, object parameters)
        {
            ChangeScreenImpl(uiPrefabPath, string.Empty, parameters);
        }

        public bool IsBetweenScreenActive()
        {
            return _betweenScreen != null;
        }

        public void HideBetweenScreen()
        {
            // The field is cleared only after the hide animation finishes and the screen is
            // destroyed.
            if (_betweenScreen != null)
            {
                _betweenScreen.Hide(delegate
                {
                    _betweenScreen.DestroyScreen();
                    _betweenScreen = null;
                });
            }
        }
        #endregion

        #region Main Menu
        public void ShowMainMenu(string uiPrefabPath, string nonUIPrefabPath, MainMenuPayloads parameters)
        {
            // A between screen is used when a non-UI view exists or a non-UI prefab is requested.
            // On the first showing, the swap happens at once without a between screen.
            if ((_currentView != null || !string.IsNullOrEmpty(nonUIPrefabPath)))
            {
                if (parameters.showingMainMenuFirstTime)
                {
                    DestroyViewsAndCreateNew(uiPrefabPath, nonUIPrefabPath, parameters);
                }
                else
                {
                    ShowBetweenScreen(delegate { DestroyViewsAndCreateNew(uiPrefabPath, nonUIPrefabPath, parameters); });
                }
            }
            else
            {
                ChangeScreenByFading(uiPrefabPath, nonUIPrefabPath, parameters);
            }
        }

        /// <summary>
        /// The UI is created before the non-UI view because CreateNonUIScreenIfMust passes
        /// _currentViewUI into the new view's StartWith.
        /// </summary>
        private void DestroyViewsAndCreateNew(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            DestroyCurrentViews();
            CreateUIScreenIfMust(uiPrefabPath, parameters, true);
            CreateNonUIScreenIfMust(nonUIPrefabPath, parameters);
        }
        #endregion

        public void ShowUI(string prefabPath, object parameters)
        {
            // Loads from Resources directly; parenting with worldPositionStays false keeps the
            // prefab's local layout under the UI root.
            BaseViewUI prefab = Resources.Load<BaseViewUI>(prefabPath);
            BaseViewUI view = Instantiate(prefab);
            view.transform.SetParent(_transformRootUI, false);
            _currentViewUI = view;
            _currentViewUI.StartWith(parameters);
        }

        /// <summary>
        /// Needs an existing current UI, because FadeOutCurrentViewUI reads it. Also needs a
        /// non-empty uiPrefabPath, because FadeInCurrentViewUI reads the new one.
        /// </summary>
        public void ShowNewUI(string uiPrefabPath, object parameters)
        {
            FadeOutCurrentViewUI();
            CreateUIScreenIfMust(uiPrefabPath, parameters, true);
            FadeInCurrentViewUI();
        }

        public void SetCurrentUiVisibility(bool flag)
        {
            if (_currentViewUI != null)
            {
                _currentViewUI.gameObject.SetActive(flag);
            }
        }


        #region Unity
        protected override void Start()
        {
            base.Start();
            StartTimeTracking();
            dispatcher.Dispatch(MainViewEvent.Started);
        }

        private void Update()
        {
            // Feeds frame time to the shared animation WorldClock once per frame.
            WorldClock.Clock.AdvanceTime(Time.deltaTime);

            // Unity reports the Android back button as KeyCode.Escape. The popup system handles it
            // first, then the current non-UI view, then the current UI view.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!_screenChangingNow)
                {
                    PopupSystem.Instance.HandleAndroidBackButtonPressed();
                    if (_currentView != null)
                    {
                        ProfilerUtils.Log(_currentView + ".HandleAndroidBackButtonPressed();");
                        _currentView.HandleAndroidBackButtonPressed();
                    }
                    if (_currentViewUI != null)
                    {
                        ProfilerUtils.Log(_currentViewUI + ".HandleAndroidBackButtonPressed();");
                        _currentViewUI.HandleAndroidBackButtonPressed();
                    }
                }
            }
        }
        #endregion

        #region TimeTracking
        private void StartTimeTracking()
        {
            StartCoroutine(TimeTrackerCoroutine());
        }
        #endregion

        #region Screens change
        private void OverlayScreenImpl(string uiPrefabPath, string nonUIPrefabPath, object parameters, bool hideCurrentScreen = true)
        {
            OverlayScreenOverCurrent(uiPrefabPath, nonUIPrefabPath, parameters, hideCurrentScreen);
        }

        /// <summary>
        /// Pops at most one entry from each list, independently, and reactivates the current view
        /// of the same kind, undoing what OverlayScreenOverCurrent hid.
        /// </summary>
        private void ClearLastOverlayingScreenImpl()
        {
            if (_overlayViews.Count > 0)
            {
                Destroy(_overlayViews[_overlayViews.Count - 1].gameObject);
                _overlayViews.RemoveAt(_overlayViews.Count - 1);
                if (_currentView != null)
                    _currentView.gameObject.SetActive(true);
            }

            if (_overlayViewsUI.Count > 0)
            {
                Destroy(_overlayViewsUI[_overlayViewsUI.Count - 1].gameObject);
                _overlayViewsUI.RemoveAt(_overlayViewsUI.Count - 1);
                if (_currentViewUI != null)
                    _currentViewUI.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Destroys every overlay in both lists and always reactivates both current views.
        /// </summary>
        private void ClearAllOverlayingScreenImpl()
        {
            for (int i = 0; i < _overlayViews.Count; i++)
            {
                Destroy(_overlayViews[i].gameObject);
            }

            _overlayViews.Clear();

            for (int i = 0; i < _overlayViewsUI.Count; i++)
            {
                Destroy(_overlayViewsUI[i].gameObject);
            }

            _overlayViewsUI.Clear();

            if (_currentView != null)
                _currentView.gameObject.SetActive(true);

            if (_currentViewUI != null)
                _currentViewUI.gameObject.SetActive(true);
        }

        private void LoadScreenOnTopImpl(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            ChangeScreenByLoadingOnTop(uiPrefabPath, nonUIPrefabPath, parameters);
        }

        /// <summary>
        /// The between screen is used only when both a non-UI view exists and a new non-UI prefab
        /// is given. For example, an options screen with no game prefab always fades.
        /// </summary>
        private void ChangeScreenImpl(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            if (_currentView != null && !string.IsNullOrEmpty(nonUIPrefabPath))
            {
                ChangeScreenByBetweenScreen(uiPrefabPath, nonUIPrefabPath, parameters);
            }
            else
            {
                ChangeScreenByFading(uiPrefabPath, nonUIPrefabPath, parameters);
            }
        }

        /// <summary>
        /// An empty path leaves the current UI untouched. Otherwise the old UI is kept in
        /// _prevViewUI and is not destroyed here.
        /// </summary>
        private void CreateUIScreenIfMust(string uiPrefabPath, object parameters, bool setAsFirstSibling = false)
        {
            if (!string.IsNullOrEmpty(uiPrefabPath))
            {
                ProfilerUtils.StartProfile("CreateUIScreenIfMust - " + uiPrefabPath);
                _prevViewUI = _currentViewUI;
                _currentViewUI = ViewUtil.Instantinate<BaseViewUI>(uiPrefabPath, _transformRootUI, setAsFirstSibling);
                _currentViewUI.StartWith(parameters);
                ProfilerUtils.StopProfile("CreateUIScreenIfMust - " + uiPrefabPath);
            }
        }

        /// <summary>
        /// The new view receives the current UI view, so the UI must be created before this call.
        /// </summary>
        private void CreateNonUIScreenIfMust(string nonUIPrefabPath, object parameters)
        {
            ProfilerUtils.StartProfile("CreateNonUIScreenIfMust - " + nonUIPrefabPath);
            if (!string.IsNullOrEmpty(nonUIPrefabPath))
            {
                _prevView = _currentView;
                _currentView = ViewUtil.Instantinate<BaseView>(nonUIPrefabPath, _transformRoot);
                _currentView.StartWith(_currentViewUI, parameters);
            }
            ProfilerUtils.StopProfile("CreateNonUIScreenIfMust - " + nonUIPrefabPath);
        }

        /// <summary>
        /// Instantiates straight from Resources, bypassing ViewUtil; restoring the prefab name
        /// removes the "(Clone)" suffix that Instantiate adds.
        /// </summary>
        private void CreateNonUIScreenIfMustOpimized(string nonUIPrefabPath, object parameters)
        {
            ProfilerUtils.StartProfile("CreateNonUIScreenIfMustOpimized - " + nonUIPrefabPath);
            if (!string.IsNullOrEmpty(nonUIPrefabPath))
            {
                _prevView = _currentView;
                BaseView prefab = Resources.Load<BaseView>(nonUIPrefabPath);
                _currentView = Instantiate(prefab);
                _currentView.name = prefab.name;
                _currentView.transform.SetParent(_transformRoot, false);
                _currentView.StartWith(_currentViewUI, parameters);
            }
            ProfilerUtils.StopProfile("CreateNonUIScreenIfMustOpimized - " + nonUIPrefabPath);
        }

        private void CreateOverlayingUIScreenIfMust(string uiPrefabPath, object parameters, bool setAsFirstSibling = false)
        {
            if (!string.IsNullOrEmpty(uiPrefabPath))
            {
                BaseViewUI newScreen = ViewUtil.Instantinate<BaseViewUI>(uiPrefabPath, _transformRootUI, setAsFirstSibling);
                _overlayViewsUI.Add(newScreen);
                newScreen.StartWith(parameters);
            }
        }

        private void CreateOverlayingNonUIScreenIfMust(string nonUIPrefabPath, object parameters)
        {
            if (!string.IsNullOrEmpty(nonUIPrefabPath))
            {
                BaseView newView = ViewUtil.Instantinate<BaseView>(nonUIPrefabPath, _transformRoot);
                _overlayViews.Add(newView);
                // The non-UI overlay is paired with the most recent UI overlay, or with null when
                // there is none; OverlayScreenOverCurrent creates the UI first for this reason.
                _overlayViews[_overlayViews.Count - 1].StartWith(_overlayViewsUI.Count > 0 ? _overlayViewsUI[_overlayViewsUI.Count - 1] : null, parameters);
            }
        }

        private void ChangeScreenByFading(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            // With only a UI screen present, the old UI fades out, and destroys itself when it can
            // fade, while the new one is created and faded in.
            if (_currentViewUI != null && _currentView == null)
            {
                FadeOutCurrentViewUI();
                CreateUIScreenIfMust(uiPrefabPath, parameters, true);
                CreateNonUIScreenIfMust(nonUIPrefabPath, parameters);
                if (_currentViewUI != null) FadeInCurrentViewUI();
                return;
            }

            // Otherwise the old non-UI view lives FadingDuration longer while the old UI is
            // destroyed at once. The new UI fades in only if a UI existed before, so the very
            // first screen appears without a fade.
            bool uiScreenWasPresent = _currentViewUI != null;
            DestroyCurrentViews(Config.FadingDuration);
            CreateUIScreenIfMust(uiPrefabPath, parameters);
            CreateNonUIScreenIfMust(nonUIPrefabPath, parameters);
            if (uiScreenWasPresent) FadeInCurrentViewUI();
        }

        private void FadeOutCurrentViewUI()
        {
            // A view with IFadingView owns its own destruction after fading. Without one, the view
            // is destroyed immediately. The reference is cleared in both cases.
            IFadingView fadingView = _currentViewUI.gameObject.GetComponent<IFadingView>();
            if (fadingView != null)
            {
                fadingView.FadeOutAndDestroy(Config.FadingDuration);
            }
            else
            {
                Destroy(_currentViewUI.gameObject);
            }

            _currentViewUI = null;
        }

        private void FadeInCurrentViewUI()
        {
            IFadingView fadingView = _currentViewUI.gameObject.GetComponent<IFadingView>();
            if (fadingView != null)
            {
                fadingView.FadeIn(Config.FadingDuration);
            }
        }

        /// <summary>
        /// The old views are destroyed and the new ones built inside OnBetween, the between
        /// screen's callback. _screenChangingNow is cleared there, so back presses are ignored
        /// until that callback runs.
        /// </summary>
        public void ChangeScreenByBetweenScreen(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            SoundService.ProcessScreenSwitching();
            BetweenScreen BetweenScreen = ViewUtil.Instantinate<BetweenScreen>(UIPrefabPathes.Common.BetweenScreen, _transformRootUI);
            _screenChangingNow = true;
            BetweenScreen.OnBetween = delegate ()
            {
                _screenChangingNow = false;
                DestroyCurrentViews();
                CreateUIScreenIfMust(uiPrefabPath, parameters);
                CreateNonUIScreenIfMust(nonUIPrefabPath, parameters);
            };
            BetweenScreen.Play();
        }

        public void ShowBetweenScreen(TweenCallback onShown)
        {
            // Assigning the field lets HideBetweenScreen dismiss this screen later; a second call
            // replaces the reference to the first one.
            _betweenScreen = ViewUtil.Instantinate<BetweenScreen>(UIPrefabPathes.Common.BetweenScreen, _transformRootUI);
            _betweenScreen.Show(onShown);
        }

        public void OverlayScreenWithBetweenScreen(string uiPrefabPath, string nonUIPrefabPath, object parameters, bool disableCurrentScreen = true)
        {
            SoundService.ProcessScreenSwitching();
            BetweenScreen BetweenScreen = ViewUtil.Instantinate<BetweenScreen>(UIPrefabPathes.Common.BetweenScreen, _transformRootUI);
            BetweenScreen.OnBetween = delegate ()
            {
                OverlayScreen(uiPrefabPath, nonUIPrefabPath, parameters, disableCurrentScreen);
            };
            BetweenScreen.Play();
        }

        /// <summary>
        /// The callback calls _currentView.ShowView, so a current non-UI view must exist when the
        /// between screen fires.
        /// </summary>
        public void CloseOverlayScreenWithBetweenScreen()
        {
            SoundService.ProcessScreenSwitching();
            BetweenScreen BetweenScreen = ViewUtil.Instantinate<BetweenScreen>(UIPrefabPathes.Common.BetweenScreen, _transformRootUI);
            BetweenScreen.OnBetween = delegate ()
            {
                ClearAllOverlayingScreen();
                _currentView.ShowView();
                PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
            };
            BetweenScreen.Play();
        }

        /// <summary>
        /// Requires a current view; only the non-UI view changes, and the current UI is left as it
        /// is.
        /// </summary>
        public void OnPrevAreaActive(PrevAreaData data)
        {
            _currentView.CloseView(new CloseBaseArea(data.DeletePrevArea, data.DeleteNextArea));
            _currentView = data.PrevAreaView;
        }

        public void CreateAreaManager(object parameters)
        {
          
            // The UI prefab path is always looked up for Area.Jungle, whatever area the parameters
            // carry. The UI is handed to the area manager but is not stored in _currentViewUI.
            BaseAreaMenuUIView areaUI = ViewUtil.Instantinate<BaseAreaMenuUIView>(UIPrefabPathes.Areas.GetFor(Area.Jungle), _transformRootUI, true);
            areaUI.StartWith(parameters);

            BaseView prefabBase = Resources.Load<BaseView>(GamePrefabPathes.AreaManager);
            _currentView = Instantiate(prefabBase);
            _currentView.name = prefabBase.name;
            _currentView.transform.SetParent(_transformRoot, false);
            _currentView.StartWith(areaUI, parameters);
        }

        #endregion

        #region Destroy
        /// <summary>
        /// CloseView runs before the non-UI object is scheduled for destruction after delay
        /// seconds; the UI is destroyed without delay.
        /// </summary>
        private void DestroyCurrentViews(float delay = 0)
        {
            if (_currentView != null)
            {
                _currentView.CloseView(null);
                Destroy(_currentView.gameObject, delay);
                _currentView = null;
            }

            if (_currentViewUI != null)
            {
                Destroy(_currentViewUI.gameObject);
                _currentViewUI = null;
            }
        }

        /// <summary>
        /// Only ChangeScreenByLoadingOnTop calls this, after the new views exist. With its
        /// arguments of 0.2 and 0.6, the old non-UI view goes after 0.2 s and the old UI after 0.6
        /// s.
        /// </summary>
        private void DestroyPrevViews(float delay = 0, float uiDelay = 0)
        {
            if (_prevView != null)
            {
                Destroy(_prevView.gameObject, delay);
                _prevView = null;
            }

            if (_prevViewUI != null)
            {
                _prevViewUI.DestroyView(uiDelay);
                _prevViewUI = null;
            }
        }
        #endregion

        /// <summary>
        /// Both overlays are created before the current screen is hidden. Unity's bool test on
        /// _currentView is false for null and for destroyed objects.
        /// </summary>
        private void OverlayScreenOverCurrent(string uiPrefabPath, string nonUIPrefabPath, object parameters, bool disableCurrentScreen = true)
        {
            CreateOverlayingUIScreenIfMust(uiPrefabPath, parameters);
            CreateOverlayingNonUIScreenIfMust(nonUIPrefabPath, parameters);

            if (disableCurrentScreen)
            {
                if (_currentView)
                {
                    _currentView.HideView();
                }
                if (_currentViewUI != null)
                    _currentViewUI.gameObject.SetActive(false);
            }
        }

        private void ChangeScreenByLoadingOnTop(string uiPrefabPath, string nonUIPrefabPath, object parameters)
        {
            CreateUIScreenIfMust(uiPrefabPath, parameters);
            CreateNonUIScreenIfMustOpimized(nonUIPrefabPath, parameters);

            DestroyPrevViews(0.2f, 0.6f);
        }

        /// <summary>
        /// Unity stops the coroutine when this object is disabled or destroyed; otherwise it
        /// dispatches MinutePassed every 60 seconds, and the mediator relays it.
        /// </summary>
        private IEnumerator TimeTrackerCoroutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(60);
                dispatcher.Dispatch(MainViewEvent.MinutePassed);
            }
        }
    }
}
