/*
 * Drives one playable area view together with its left and right neighbours and the area menu UI.
 * StartWith reads an OpenAreaNew payload, activates the area, adds a touch collider and routes
 * swipes into the same handlers as the arrow buttons. SetAreaActive fetches the area from a cache,
 * wires its callbacks and starts one of several asynchronous loading chains that all end in
 * OnUIShown. Neighbour areas are built under the current area's anchors. Scrolling into one clears
 * the others and re-runs SetAreaActive after a short delay. The UI is enabled only once resources
 * are loaded, the area sign has finished and no area tutorial is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View;
using Velterel.View.Components;
using Velterel.View.Popups;
using UnityEngine;

public class AreaManager : BaseView
    {
        [SerializeField] private Transform       _areaAnchor;
        [SerializeField] private TouchDispatcher _touchDispatcher;
        
        /// <summary>
        /// The current area is parented to _areaAnchor, while _prevArea and _nextArea sit under the
        /// current area's anchors until a scroll promotes one of them.
        /// </summary>
        private BaseAreaViewNew      _currentArea;
        private BaseAreaViewNew      _prevArea;
        private BaseAreaViewNew      _nextArea;
        private Velterel.View.BaseAreaMenuUIView _areaUI;
        private BoxCollider2D        _collider;

        private Dictionary<string, int> debugInfo = new Dictionary<string, int>();
        
        private Area  _currentAreaID;
        /// <summary>
        /// _allResourcesLoaded and _signHided are both reset by SetAreaActive and checked together
        /// in CheckUnlockUI.
        /// </summary>
        private bool  _allResourcesLoaded;
        private bool  _signHided;
        /// <summary>
        /// Set only by swipes and cleared when a move finishes or a neighbour is built; while it is
        /// set, arrow, fair, popup and swipe input is ignored.
        /// </summary>
        private bool _swiping;

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters); 
            
            // viewUI and parameters must be a BaseAreaMenuUIView and an OpenAreaNew, or these
            // casts throw InvalidCastException.
            _areaUI = (Velterel.View.BaseAreaMenuUIView)viewUI;

            ScreensEventPayloads.OpenAreaNew areaData = (ScreensEventPayloads.OpenAreaNew)parameters;
            SetAreaActive(areaData.AreaID, areaData.FromMainMenu, areaData.LastActiveAnimal, areaData.IsInFair);
            
            SetColliderSize();
            // Plain assignment, so it replaces any handler set earlier on the dispatcher.
            _touchDispatcher.OnSwipe = OnSwiped;
            SetSwipeFlag(false);
        }

        public override void CloseView(object parameters)
        {
            base.CloseView(parameters);
            _areaUI.DestroyView(0f);
            
            // ClearArea skips null entries, so neighbours that were never created are harmless
            // here.
            ClearArea(_currentArea);
            ClearArea(_prevArea);
            ClearArea(_nextArea);
            Resources.UnloadUnusedAssets();
        }
        
        public override void HideView()
        {
            _currentArea.HideView();
        }

        public override void ShowView()
        {
            _currentArea.ShowView();
        }

        private void SetAreaActive(Area areaID, bool enteringFromMainMenu, int activeAnimalIndex, bool isInFair)
        {
            _currentAreaID = areaID;
            _allResourcesLoaded = false;
            _signHided = true;
            
            // An index of -1 or a fair entry both fall back to 0; for example a fair entry with
            // index 3 becomes 0, though the fair branch ignores the index anyway.
            if (isInFair || activeAnimalIndex == -1)
            {
                activeAnimalIndex = 0;
            }
            
            // The area may come from a cache, which is why its parent, position, init data and
            // callbacks are set again on every activation.
            _currentArea = AreaCacherUtil.GetOrCreateArea(_currentAreaID);
            _currentArea.transform.SetParent(_areaAnchor);
            _currentArea.SetInitAreaPosition();
            _currentArea.Init(areaID, _areaUI, AreaSite.Location, activeAnimalIndex, isInFair);
            _currentArea.SetAreaActive();
            // Depth is forced to 0 after positioning so the area lies in the anchor's plane.
            Vector3 pos = _currentArea.transform.localPosition;
            pos.z = 0f;
            _currentArea.transform.localPosition = pos; 

            _currentArea.onScrolledToPrevArea    = OnScrolledToPrevArea;
            _currentArea.onScrolledToNextArea    = OnScrolledToNextArea;
            _currentArea.needCreatePrevArea      = NeedCreatePrevArea;
            _currentArea.showUIButtons           = ShowUIButtonsCallback;
            _currentArea.onScrolledToFair        = OnScrolledToFair;
            _currentArea.onLocationUnlocked      = OnLocationUnlocked;
            _currentArea.onScrolledToNewAnimal   = OnScrolledToNewAnimal;

            EnvironmentManager.SetCurrentArea(areaID);
            UsersModel.SetLastMainMenuIndex((int) areaID);
                
            // Only this branch starts the "SetAreaActive" profile; OnUIShown stops it at the end
            // of the chain.
            if (enteringFromMainMenu)
            {
                ProfilerUtils.StartProfile("SetAreaActive");
                ProcessEnteringFromMainMenu();
            }
            else
            {
                ProcessEnteringToArea(activeAnimalIndex, isInFair);
            }
            
            // Runs after the loading chain has been started, so the UI stays disabled until
            // CheckUnlockUI sees every condition met.
            _areaUI.SetUIEnabled(false);
            _areaUI.UpdateAreaData(_currentAreaID, 0, _currentArea.GetCurrentAnimalName());
            _areaUI.onLeftArrowClicked  = OnLeftArrowClicked;
            _areaUI.onRightArrowClicked = OnRighArrowClicked;
            _areaUI.onFairClick         = OnFairClick;
        }

        private void ProcessEnteringToArea(int activeAnimalIndex, bool isInFair)
        {
            // The camera is set to the standard area zoom before any layer loads, whichever entry
            // path follows.
            CameraService.ZoomCameraTo(ViewValues.CameraZoomSize, 0f, 0f, null);
            
            if (isInFair)
            {
                EnterToAreaToTheFair();
            }
            else
            {
                if (activeAnimalIndex == 0)
                {
                    EnterToAreaToFirstAnimal();
                }
                else
                {
                    EnterToAreaToSpecificAnimal(activeAnimalIndex);
                }
            }
        }

        /// <summary>
        /// The order is: main menu layers, then the main animal, then the between-screen is hidden,
        /// then OnMainAnimalCreated loads location layers and leads on to the UI.
        /// </summary>
        private void EnterToAreaToFirstAnimal()
        {
            _currentArea.HideMainAnimalDummy();
            _currentArea.HideRunAwayAnimalsDummies();
            _currentArea.LoadMainMenuLayers(() =>
            {
                _currentArea.CreateMainMenuAnimal(() =>
                {
                    _currentArea.OnAnimalReady();
                    MainView.Instance().HideBetweenScreen();                        
                    OnMainAnimalCreated();
                }, true);
            }, true);    
        }
        
        /// <summary>
        /// Location layers and the chosen animal load first so the area can scroll to it and show
        /// the UI. Main menu layers are loaded afterwards with no callback.
        /// </summary>
        private void EnterToAreaToSpecificAnimal(int animalPosition)
        {
            _currentArea.LoadLocationLayers(() =>
            {
                _currentArea.CreateLocationAnimal(animalPosition, () =>
                {
                    _currentArea.OnAnimalReady();
                    _currentArea.ScrollAreaToAnimal(animalPosition);
                    OnLocationLayersLoaded();

                    _currentArea.HideMainAnimalDummy();
                    _currentArea.HideRunAwayAnimalsDummies();
                    _currentArea.LoadMainMenuLayers(null, true);                    
                    
                    MainView.Instance().HideBetweenScreen();
                });
            }, true);
        }

        /// <summary>
        /// Both layer sets must be loaded before the fair exists; the jump to it is not animated
        /// and its callback opens the UI chain.
        /// </summary>
        private void EnterToAreaToTheFair()
        {
            _currentArea.HideMainAnimalDummy();
            _currentArea.HideRunAwayAnimalsDummies();
            _currentArea.LoadMainMenuLayers(() =>
            {
                _currentArea.LoadLocationLayers(() =>
                {
                    _currentArea.LoadFair();
                    _currentArea.MoveToFair(isAnimated: false, callback: OnLocationLayersLoaded);
                    MainView.Instance().HideBetweenScreen();
                }, true);
            }, true);            
        }

        private void ProcessEnteringFromMainMenu()
        {
            _currentArea.CreateMainMenuAnimal(OnMainAnimalCreated, true);
        }
        
        /// <summary>
        /// Shared by the main-menu entry and the first-animal entry; both continue by loading
        /// location layers.
        /// </summary>
        private void OnMainAnimalCreated()
        {
            _currentArea.OnAnimalReady();
            _currentArea.LoadLocationLayers(OnLocationLayersLoaded, true);
        }
        
        private void OnLocationLayersLoaded()
        {
            _areaUI.ShowButtons(true, OnUIShown);
        }

        /// <summary>
        /// Every loading chain ends here once the buttons are shown; the unlock check may still
        /// wait for the area sign or a tutorial.
        /// </summary>
        private void OnUIShown()
        {
            ProfilerUtils.Log("allResourcesLoaded", 0, 100);
            _allResourcesLoaded = true;
            CheckUnlockUI();
            ProfilerUtils.StopProfile("SetAreaActive");
        }
        
        private void OnLeftArrowClicked()
        {
            // Moving left has no lock check, while moving right and opening the fair show the
            // purchase popup for a locked area.
            if (_swiping) return;
            
            _currentArea.MoveLeft();
        }

        private void OnRighArrowClicked()
        {
            if (_swiping) return;
            if (Config.IsAreaLocked(_currentAreaID))
            {
                ShowBuyPremiumBundlePopup();
            }
            else
            {
                _currentArea.MoveRight();
            }
        }

        private void OnFairClick()
        {
            if (_swiping) return;
            if (Config.IsAreaLocked(_currentAreaID))
            {
                ShowBuyPremiumBundlePopup();
            }
            else
            {
                _currentArea.MoveToFair(true, null);
            }
        }

        #region Buy Bundle
        
        private void ShowBuyPremiumBundlePopup()
        {
            if(_swiping) return;
            // The popup's callback, OnLocationUnlocked, only writes a profiler log.
            OfferNotificationView.ShowPopup(OnLocationUnlocked, null);
        }
        #endregion

        #region Create Next Area

        /// <summary>
        /// GetLeftRightAreasID gives the left area at index 0 and the right at index 1. The
        /// previous area is placed at the current area's prev anchor at local zero so it moves with
        /// it.
        /// </summary>
        private void NeedCreatePrevArea()
        {
            Area[] areas = MainMenuManager.GetLeftRightAreasID((int)_currentAreaID);
            _prevArea = AreaCacherUtil.GetOrCreateArea(areas[0]);
            _prevArea.Init(areas[0], _areaUI, AreaSite.Location, 0, false);
            _prevArea.transform.SetParent(_currentArea.GetPrevAreaAnchor());
            _prevArea.transform.localPosition = Vector3.zero;
            _prevArea.PrepareAsBorderArea();
        }

        private IEnumerator CreateNextAreaCoroutine()
        {
            // Building waits for the end of the frame; _swiping is cleared only after the next
            // area is ready.
            yield return new WaitForEndOfFrame();
            
            Area[] areas = MainMenuManager.GetLeftRightAreasID((int)_currentAreaID);
            Area nextAreaID = areas[1];
            _nextArea = AreaCacherUtil.GetOrCreateArea(nextAreaID);
            _nextArea.Init(nextAreaID, _areaUI, AreaSite.Location, 0, false);
            _nextArea.transform.SetParent(_currentArea.GetNextAreaAnchor());
            _nextArea.transform.localPosition = Vector3.zero;
            _nextArea.PrepareAsBorderArea();
            
            SetSwipeFlag(false);
            ProfilerUtils.Log("CreateNextAreaCoroutine", 0, 100);
        }
        #endregion

        #region Swipe Area

        private void OnScrolledToPrevArea()
        {
            // The neighbour is moved under the manager's anchor before the current area, its old
            // parent, is reset and hidden.
            _prevArea.transform.SetParent(_areaAnchor);
            ClearArea(_currentArea);
            ClearArea(_nextArea);
            ActivateNewArea(_prevArea);
        }
        
        private void OnScrolledToNextArea()
        {
            _nextArea.transform.SetParent(_areaAnchor);
            ClearArea(_prevArea);
            ClearArea(_currentArea);
            ActivateNewArea(_nextArea);
        }
        
        private void OnLocationUnlocked(object data)
        {
            ProfilerUtils.Log("OnLocationUnlocked", 0, 100);
        }

        private void OnScrolledToNewAnimal()
        {
            SetSwipeFlag(false);
        }
        private void ShowUIButtonsCallback(bool flag)
        {
            // true shows the buttons with no completion callback, false hides them.
            if (flag)
            {
                _areaUI.ShowButtons(true, null);
            }
            else
            {
                _areaUI.HideButtons(false);
            }
        }
        
        private void OnScrolledToFair()
        {
            // Reaching the fair is the trigger for building the next area.
            StartCoroutine(CreateNextAreaCoroutine());
        }
        #endregion
        
        private void ActivateNewArea(BaseAreaViewNew newActiveArea)
        {
            Resources.UnloadUnusedAssets();
            SetSwipeFlag(false);
            
            StartCoroutine(ActivateNewAreaAfterScroll(newActiveArea));
        }
        
        private IEnumerator ActivateNewAreaAfterScroll(BaseAreaViewNew newActiveArea)
        {
            // After a 0.05 s delay the new area goes through the main-menu entry path with animal
            // 0. _signHided is then set false, so the UI waits for the sign and voice-over to
            // finish even if loading ends first.
            yield return new WaitForSeconds(0.05f);

            SetAreaActive(newActiveArea.GetAreaID(), true, 0, false);
            _signHided = false;
            _areaUI.ShowAreaSignWithVO(OnSignHided);
        }
        
        private void OnSignHided()
        {
            _signHided = true;
            CheckUnlockUI();
            _currentArea.OnAreaSignHided();
        }

        /// <summary>
        /// Called from both OnUIShown and OnSignHided; whichever finishes last enables the UI,
        /// unless the area tutorial is active.
        /// </summary>
        private void CheckUnlockUI()
        {
            if (_allResourcesLoaded && _signHided && !_currentArea.IsAreaTutorialActive())
            {
                _areaUI.SetUIEnabled(true);
            }
        }
        private void ClearArea(BaseAreaViewNew areaToClear)
        {
            if (areaToClear != null)
            {
                areaToClear.ResetArea();
                areaToClear.Hide();
                areaToClear = null;
            }
        }
        
        private void OnSwiped(TouchUtil.SwipeDirection direction)
        {
            // Swipes are dropped while a swipe move is pending, while the area is scrolling, or
            // while the UI is disabled.
            if (_swiping || 
                _currentArea.IsScrollingInProgress() || 
                !_areaUI.IsEnabled()) return;
            // A left swipe goes to the right-hand area and a right swipe to the left-hand one. The
            // flag is set after the call so the handler's own _swiping guard does not block it.
            if (direction == TouchUtil.SwipeDirection.Left)
            {
                if (Config.IsAreaLocked(_currentAreaID))
                {
                    ShowBuyPremiumBundlePopup();
                }
                else
                {
                    OnRighArrowClicked();
                    SetSwipeFlag(true);
                }
            }
            else if (direction == TouchUtil.SwipeDirection.Right)
            {
                OnLeftArrowClicked();
                SetSwipeFlag(true);
            }
        }
        
        private void SetSwipeFlag(bool active)
        {
            _swiping = active;
            ProfilerUtils.Log("SetSwipeFlag", 0, 100);
        }

        private void SetColliderSize()
		{
            // The collider is added only once; later calls keep the existing size.
            if (_collider == null)
            {
                Vector2[] sizes = GetColliderSizes();
                _collider = gameObject.AddComponent<BoxCollider2D>();
                _collider.offset = sizes[0];
                _collider.size = sizes[1];
            }
        }
        
        /// <summary>
        /// Returns the collider offset at [0] and size at [1]; only the width changes with the
        /// aspect ratio.
        /// </summary>
        private Vector2[] GetColliderSizes() 
        {
            int w = Screen.width;
            int h = Screen.height;

            float r = (float)w / h;
            // The ratio is rounded to two places: 1920x1080 gives 1.78 (width 12.7), 1280x800
            // gives 1.6 (11.4) and 1024x768 gives 1.33 (9.35). Any other ratio below 1.77, such as
            // 1.67, also gets 9.35.
            float ar = (float)Math.Round(r, 2);

            if (ar >= 1.77f)
            {
                return new Vector2[]{ new Vector2(0f, -0.7f), new Vector2(12.7f, 7.2f) };	
            }
            else if (ar == 1.6f)
            {
                return new Vector2[] { new Vector2(0f, -0.7f), new Vector2(11.4f, 7.2f) };
            }
            else
            {
                return new Vector2[] { new Vector2(0f, -0.7f), new Vector2(9.35f, 7.2f) };	
            }
        }
    }
