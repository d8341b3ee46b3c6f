/*
 * Drives one scrollable animal area: a row of up to ten animals shown on parallax layers, a fair
 * screen past the last animal, and the neighbouring areas on either side. StartWith or
 * FinishCreatingArea sets up the area: it loads layer meshes, takes over layers (and optionally an
 * animal) from a main-menu location, creates animals near the active index and preloads the
 * previous area. The arrow buttons move the active index by tweening four layers and four anchors,
 * and each move finishes only after every tween has reported back. Animal clicks, the voice-over
 * timer and the Update idle timer share a per-animal play counter that decides when an animal
 * counts as viewed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.Controller;
using static Velterel.Controller.ChallengesPayloads;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Model;
using Velterel.Service;
using strange.extensions.mediation.api;
using Velterel.View.Components;
using UnityEngine;
using Velterel.View.MainMenuManagers;
using strange.extensions.dispatcher.api;
using Velterel.View.Utils;
using DG.Tweening;
using UnityEngine.UI;

namespace Velterel.View
{
    public class BaseAreaView : BaseView, IClosable
    {
        public static readonly string LAYER_BACK = "LayerBack";
        public static readonly string LAYER_FAR = "LayerFar";
        public static readonly string LAYER_FRONT = "LayerFront";
        public static readonly string LAYER_MIDDLE = "LayerMiddle";
        public static readonly string LAYER_SKY = "LayerSky";

        /// <summary>
        /// Seconds of idle time before a tap hint is shown on the active animal.
        /// </summary>
        private const int HintTime = 10;
        /// <summary>
        /// Seconds after the hint before the first automatic animation plays.
        /// </summary>
        private const int FirstAnimationTime = 5;
        /// <summary>
        /// Seconds between later automatic animations once the first one has played.
        /// </summary>
        private const int NextAnimationTime = 3;
        /// <summary>
        /// Number of animal slots in an area; index AnimalsCount - 1 (9) is the last animal, next
        /// to the fair.
        /// </summary>
        private const int AnimalsCount = 10;
        private const int EASTER_EGGS_COUNT = 2;

        [SerializeField] protected Transform _layerFront;
        [SerializeField] protected Transform _layerMiddle;
        [SerializeField] protected Transform _layerBack;
        [SerializeField] protected Transform _layerFar;
        [SerializeField] protected Transform _layerSky;

        [SerializeField] protected Transform _anchorFront;
        [SerializeField] protected Transform _anchorMiddle;
        [SerializeField] protected Transform _anchorBack;
        [SerializeField] protected Transform _anchorFar;
        [SerializeField] protected Transform _anchorSky;

        [SerializeField] protected Transform _animalsContainer;
        [SerializeField] protected Transform _connectorAnchor;

        // Easter Eggs
        [SerializeField] protected List<ArmatureContainer> _easterEggsContainers;
        [SerializeField] protected List<ArmatureContainer> _easterEggsTouchContainers;

        /// <summary>
        /// Chooses whether CreateLocationAnimal builds armatures with the serialized loader or the
        /// regular one.
        /// </summary>
        [SerializeField] private bool _isSerializedAnimations = false;

        /// <summary>
        /// Armatures keyed by animal name, so each entry of AnimalNames must be unique or Add in
        /// CreateLocationAnimal throws.
        /// </summary>
        protected Dictionary<string, Armature> _armatures = new Dictionary<string, Armature>();

        private BaseAreaMenuUIView _baseViewUI;
        /// <summary>
        /// Index into AnimalNames of the animal currently centred; the fair code parks it at 9.
        /// </summary>
        private int _activeAnimalIndex;
        private int _prevAnimalIndex;
        /// <summary>
        /// Indices already built by CreateLocationAnimal, used to avoid building an animal twice.
        /// </summary>
        private List<int> _createdAnimals = new List<int>();
        private Dictionary<int, BaseAnimalItem> _animals = new Dictionary<int, BaseAnimalItem>();
        private bool _isScrollInProgress;
        private bool _countAutoPlayTime;
        private int _autoPlayStep;
        /// <summary>
        /// Idle seconds counted by Update while _countAutoPlayTime is set; reset on clicks, scrolls
        /// and finished animations.
        /// </summary>
        private float _time;
        private bool _isFromMainMenu = true;
        /// <summary>
        /// Armature handed over from the main menu; PreCreateArea clears it because neighbour areas
        /// build every animal themselves.
        /// </summary>
        private Armature _animalFromMainMenu;
        private Transform _staticAnimalParent;
        private List<Transform> _staticAnimalsList;
        /// <summary>
        /// True while an animal name or museum voice-over is still playing; OnVOSoundSomplete
        /// clears it once the sound length plus one second has passed.
        /// </summary>
        private bool _voSoundPlay;
        /// <summary>
        /// Set when the active animal has played its last animation; clicks are ignored until the
        /// voice-over coroutine consumes it.
        /// </summary>
        private bool _playLastAnimComplete;
        /// <summary>
        /// When true, the next ActivateAnimal call also plays the animal's name sound;
        /// PlayActivateAnimalName clears it so the name plays once per arrival.
        /// </summary>
        private bool _activateAnimal = true;
        /// <summary>
        /// Handle of the pending voice-over completion coroutine, kept so a newer sound can stop it
        /// before starting its own.
        /// </summary>
        private IEnumerator _voCompleteCoroutine;
        /// <summary>
        /// Per animal index, how many of its actions have been played in order; reaching
        /// BaseAnimalItem.TotalAnimalActionsCount marks the animal as viewed.
        /// </summary>
        private Dictionary<int, int> _playedAnimationStatus = new Dictionary<int, int>();
        private Area _currentAreaID = Area.Jungle;
        /// <summary>
        /// Neighbouring area instances built by StartLoadingPreviousArea and StartLoadingNextArea;
        /// they are closed together with this view unless CloseBaseArea says otherwise.
        /// </summary>
        private BaseAreaView prevArea;
        private BaseAreaView nextArea;
        private MainMenuLocation mainMenuLocation;
        /// <summary>
        /// Counts finished layer and anchor tweens during a normal scroll; OnScrolled completes the
        /// move once it reaches GetScrolledCallbacksCount.
        /// </summary>
        private int _onScrolledCounter;

        private bool isPlayAnimalSoundOmStart;

        [SerializeField] private BaseFairMenuView _fair;

        private bool _wasShowingChallenge;

        /// <summary>
        /// Closing through IClosable always goes back to the main menu and reports the close as
        /// handled.
        /// </summary>
        bool IClosable.Close()
        {
            _baseViewUI.ReturnToMainMenu();
            return true;
        }

        public Area CurrentAreaID()
        {
            return _currentAreaID;
        }

        /// <summary>
        /// Closes the preloaded neighbours first, unless the parameters are a CloseBaseArea that
        /// asks to keep one, then destroys this area's GameObject; any other parameter type, or
        /// null, closes both.
        /// </summary>
        public override void CloseView(object parameters)
        {
            bool destroyPrevView = true;
            bool destroyNextView = true;
            CloseBaseArea baseAreaParams = parameters as CloseBaseArea;
            if (baseAreaParams != null)
            {
                destroyPrevView = baseAreaParams.DestroyPrevView;
                destroyNextView = baseAreaParams.DestroyNextView;
            }
            if (prevArea != null && destroyPrevView)
            {
                prevArea.CloseView(parameters);
                prevArea = null;
            }
            if (nextArea != null && destroyNextView)
            {
                nextArea.CloseView(parameters);
                nextArea = null;
            }

            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Full start for an area opened from the main menu or on return from the fair. InitArea
        /// must run before ScrollToFair, because ScrollToFair reads the areaLayers and areaAnchors
        /// arrays that InitArea fills.
        /// </summary>
        public override void StartWith(BaseViewUI viewUI, object parameters)
        {    
            _baseViewUI = (BaseAreaMenuUIView)viewUI;
            OpenArea startParams = (OpenArea)parameters;
            _currentAreaID = startParams.AreaID;
            EnvironmentManager.SetCurrentArea(_currentAreaID);
            _animalFromMainMenu = startParams.MainMenuAnimal;
            _staticAnimalsList = startParams.StaticObjects;

            // A LastActiveAnimal of -1 means no saved position, so the area starts at the first
            // animal.
            _activeAnimalIndex = startParams.LastActiveAnimal != -1 ? startParams.LastActiveAnimal : 0;

            StartCoroutine(LoadLayers(startParams.AreaID));

            // When the main menu passes its own location, attaching its layers waits 0.5 s in
            // AddDataFromMainMenuWithDelay; without one, a location is loaded and attached
            // straight away.
            if (startParams.MainMenuLocation != null)
            {
                StartCoroutine(AddDataFromMainMenuWithDelay(startParams));
            }
            else
            {
                AddDataFromMainMenu(startParams);
            }
            InitArea();

            // Returning from the fair jumps there without tweens: with index 0, GetFairPosition
            // moves every layer by 9 steps.
            if(startParams.IsReturningFromFair)
            {
                _activeAnimalIndex = 0;
                ScrollToFair(false);
				// Следующие 3 строчки - фикс бага с неправильной анимацией
				_activeAnimalIndex = 9;
				StartCoroutine(CreateAnimalsAround());
				_baseViewUI.ShowHomeButton();
            }
            else
            {
				_baseViewUI.ShowButtons(true);
				StartCoroutine(CreateBaseLocationAnimals());
                // The area music starts one second later through Invoke on the method name, so
                // PlaySound must keep that name.
                Invoke("PlaySound", 1);
            }
            _countAutoPlayTime = true;

            // Only an area opened without a main-menu location resets the camera zoom here.
            if (startParams.MainMenuLocation == null)
                CameraService.ZoomCameraTo(ViewValues.CameraZoomSize, 0f, 0f, null);

            // Static objects from the main menu are moved under the animals container's parent so
            // they stay in this area's hierarchy.
            _staticAnimalParent = _animalsContainer.parent;
            ReplaceStaticObjects(startParams.StaticObjects);

            StartCoroutine(AddPopupData());

            AnalyticsService.Log("AnimalPackGameStarted", startParams.AreaID.ToString());

            StartCoroutine(StartLoadingPreviousArea());

            // Clears any scroll lock so arrow presses are accepted once setup has started.
            _isScrollInProgress = false;
        }

        /// <summary>
        /// Wires the UI arrow and fair callbacks to this view and builds the four-layer arrays used
        /// by every tweened move. The sky layer and sky anchor are left out, so they never move per
        /// animal.
        /// </summary>
        private void InitArea()
        {
            _baseViewUI.onLeftArrowClicked = OnLeftArrowClicked;
            _baseViewUI.onRightArrowClicked = OnRightArrowClicked;
            _baseViewUI.onFairClick = OnFairClick;
            _baseViewUI.SetConnectedView(this);

            areaLayers = new Transform[] {_layerFront, _layerMiddle, _layerBack, _layerFar};
            areaAnchors = new Transform[] {_anchorFront, _anchorMiddle, _anchorBack, _anchorFar};
        }

        /// <summary>
        /// Spreads loading over several frames: the connector prefab for the current area goes
        /// under _connectorAnchor, then the previous area's prefab is loaded, put under the scene's
        /// GameRoot object and pre-created at its left-hand offset. The previous index wraps, so
        /// area 0 loads area 7.
        /// </summary>
        private IEnumerator StartLoadingPreviousArea()
        {
            int transitionId = (int)_currentAreaID;
            var path = GamePrefabPathes.MainMenuAreas.GetConnector(transitionId);
            var transitionPrefab = Resources.Load<Transform>(path);
            yield return new WaitForEndOfFrame();

            ViewUtil.Instantinate(transitionPrefab, _connectorAnchor);
            yield return new WaitForEndOfFrame();

            Transform areaRoot = GameObject.Find("GameRoot").transform;

            int currentAreaIndex = (int) _currentAreaID;
            if (currentAreaIndex == 0)
            {
                currentAreaIndex = 7;
            }
            else
            {
                currentAreaIndex--;
            }
            Area areaName = (Area)currentAreaIndex;
            path = GamePrefabPathes.Areas.GetFor(areaName);

            BaseAreaView prefab = Resources.Load<BaseAreaView>(path);
            yield return new WaitForEndOfFrame();

            prevArea = Instantiate(prefab);
            prevArea.name = prefab.name;
            prevArea.transform.SetParent(areaRoot, false);
            prevArea.PreCreateArea(_baseViewUI, areaName, GetAreaPositionFromLeft(areaName));
        }

        /// <summary>
        /// Slides this area and the preloaded previous area together over 0.5 s. scrollData[0] is
        /// this view's target x and scrollData[1] the neighbour's. prevArea must already exist,
        /// which needs StartLoadingPreviousArea to have finished.
        /// </summary>
        private void scrollLeft()
        {
            _baseViewUI.HideButtons();

            const float duration = 0.5f;

            prevArea.SetAnchorsActive(true);
            float[] scrollData = GetScrollingDataToLeft();
            transform.DOLocalMoveX(scrollData[0], duration).SetEase(Ease.Linear);
            prevArea.SetLayersActive(true);
            prevArea.transform.DOLocalMoveX(scrollData[1], duration).SetEase(Ease.Linear).OnComplete(()=>{


                // Steps the area id back by one and wraps below zero to the last Area value, so
                // the id 0 becomes the highest enum value.
                int temp = (int) _currentAreaID - 1;
                if (temp < 0)
                {
                    temp = System.Enum.GetValues(typeof(Area)).Length - 1;
                }
                _currentAreaID = (Area) temp;

                // The neighbour becomes the live area: it builds its animals and UI, and the
                // dispatch tells the rest of the game about the new view.
                prevArea.FinishCreatingArea();

                ContentManager.SetLastContentPosition((int)prevArea.CurrentAreaID());
                dispatcher.Dispatch(ScreensEvent.NewViewCreated, new PrevAreaData(prevArea.CurrentAreaID(), prevArea, false, false));
            });
        }

        /// <summary>
        /// Prepares this instance as a hidden neighbour: it forgets any main-menu data, starts at
        /// animal 0, hides all layers and anchors, and loads only the border scenery at the given
        /// position. FinishCreatingArea completes setup later, when the player scrolls into it.
        /// </summary>
        public void PreCreateArea(BaseViewUI viewUI, Area areaName, Vector2 areaPosition)
        {
            _currentAreaID = areaName;
            _baseViewUI = (BaseAreaMenuUIView)viewUI;

            _animalFromMainMenu = null;
            _staticAnimalsList = null;
            _isFromMainMenu = false;
            _activeAnimalIndex = 0;

            SetLayersActive(false);
            SetAnchorsActive(false);

            StartCoroutine(LoadBorderAreaLocation(areaPosition));
        }

        /// <summary>
        /// Completes a neighbour built by PreCreateArea once it is scrolled into view. Part of what
        /// StartWith does is repeated here, with the UI reset to animal 0 and a lock check. This
        /// area then preloads its own previous neighbour, so scrolling left can go on.
        /// </summary>
        public void FinishCreatingArea()
        {
            InitArea();

            StartCoroutine(LoadLayers(_currentAreaID));
            StartCoroutine(CreateBaseLocationAnimals());
            _staticAnimalParent = _animalsContainer.parent;
            _baseViewUI.UpdateAreaData(_currentAreaID, 0, string.Empty);
            _baseViewUI.OnScrollingFinished();
            CheckIfAreaLocked();
            _baseViewUI.ShowButtons(false);
            _baseViewUI.ShowAreaSignWithVO(null);
            StartCoroutine(StartLoadingPreviousArea());
            PlaySound();
        }

        private void SetLayersActive(bool isActive){
            _layerBack.gameObject.SetActive(isActive);
            _layerFar.gameObject.SetActive(isActive);
            _layerFront.gameObject.SetActive(isActive);
            _layerMiddle.gameObject.SetActive(isActive);
            _layerSky.gameObject.SetActive(isActive);
        }

        private void SetAnchorsActive(bool isActive){
            _anchorFront.gameObject.SetActive(isActive);
            _anchorMiddle.gameObject.SetActive(isActive);
            _anchorBack.gameObject.SetActive(isActive);
            _anchorFar.gameObject.SetActive(isActive);
            _anchorSky.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Loads the main-menu location for this area over a few frames and shifts it by the area's
        /// correction. Its five layers are moved onto this view's anchors, so destroying the
        /// location root afterwards keeps them. The first animal is only built once the location's
        /// layer loading calls back.
        /// </summary>
        private IEnumerator LoadBorderAreaLocation(Vector2 areaPosition)
        {
            mainMenuLocation = Resources.Load<MainMenuLocation>(GamePrefabPathes.MainMenuAreas.GetAreaFor(_currentAreaID));
            yield return new WaitForEndOfFrame();

            mainMenuLocation = Instantiate(mainMenuLocation);
            yield return new WaitForEndOfFrame();

            mainMenuLocation.transform.localPosition = new Vector3(ContentManager.GetMainMenuCorrection(_currentAreaID), 0 ,0);

            MainMenuLocation menuLocation = mainMenuLocation.transform.gameObject.GetComponent<MainMenuLocation>();
            AttachLayers(menuLocation);

            yield return new WaitForEndOfFrame();
            transform.localPosition = areaPosition;
            mainMenuLocation.LoadLayers(_currentAreaID, true,
                () =>
                {
                    ProfilerUtils.Log("DONE", 2);
                    CreateLocationAnimal(0);
                    if (menuLocation != null) { Destroy(menuLocation.gameObject); }
                });
        }

        /// <summary>
        /// Local start positions for a neighbour placed to the right, used by StartLoadingNextArea;
        /// an unlisted area gets the origin.
        /// </summary>
        private Vector2 GetAreaPositionFromRight(Area areaId)
        {
            switch (areaId)
            {
                case Area.Ice:
                    return new Vector2(30f, 0f);
                case Area.Jungle:
                    return new Vector2(40.65f, 0f);
                case Area.Farm:
                    return new Vector2(37, 0);
                case Area.Forest:
                    return new Vector2(37, 0f);
                case Area.Home:
                    return new Vector2(44, 18.5f);
                case Area.Insects:
                    return new Vector2(30f, 0f);
                case Area.Birds:
                    return new Vector2(37, 0f);
                case Area.Sea:
                    return new Vector2(359, 57.5f);
                default:
                    return new Vector2(0f, 0f);
            }
        }

        /// <summary>
        /// Local start positions for a neighbour placed to the left, used by
        /// StartLoadingPreviousArea; an unlisted area gets the origin.
        /// </summary>
        private Vector2 GetAreaPositionFromLeft(Area areaId)
        {
            switch (areaId)
            {
                case Area.Ice:
                    return new Vector2(-55f, 0f);
                case Area.Jungle:
                    return new Vector2(-55f, 0f);
                case Area.Farm:
                    return new Vector2(-70, 0);
                case Area.Forest:
                    return new Vector2(-60, 0f);
                case Area.Home:
                    return new Vector2(-65, 18.5f);
                case Area.Insects:
                    return new Vector2(-72, 0f);
                case Area.Birds:
                    return new Vector2(-63, 0);
                case Area.Sea:
                    return new Vector2(273, 57.5f);
                default:
                    return new Vector2(0f, 0f);
            }
        }

        /// <summary>
        /// Pairs of target x values for a right scroll: index 0 for this view and index 1 for the
        /// next area. An unlisted area gets an empty array, and reading scrollData[0] from it would
        /// throw.
        /// </summary>
        private float[] GetScrollingDataToRight()
        {
            switch (_currentAreaID)
            {
                case Area.Jungle:
                    return new[] {-35f, 0f};
                case Area.Farm:
                    return new[] {-37f, 0f};
                case Area.Forest:
                    return new[] {-44f, 0f};
                case Area.Home:
                    return new[] {-41.2f, -11f};
                case Area.Insects:
                    return new[] {-48f, 0f};
                case Area.Birds:
                    return new[] {-36, 323.4f};
                case Area.Sea:
                    return new[] {283f, -10.7f};
                case Area.Ice:
                    return new[] {-51f, 0f};
                default:
                    return new float[0];
            }
        }

        /// <summary>
        /// Same two-value layout as GetScrollingDataToRight, for scrolling to the previous area.
        /// </summary>
        private float[] GetScrollingDataToLeft()
        {
            switch (_currentAreaID)
            {
                case Area.Jungle:
                    return new[] {58, -11f};
                case Area.Farm:
                    return new[] {55, 0f};
                case Area.Forest:
                    return new[] {70, 0f};
                case Area.Home:
                    return new[] {60, 0f};
                case Area.Insects:
                    return new[] {54, 0f};
                case Area.Birds:
                    return new[] {61, -11f};
                case Area.Sea:
                    return new[] {386, 0f};
                case Area.Ice:
                    return new[] {54, 323f};
                default:
                    return new float[0];
            }
        }

        private IEnumerator AddDataFromMainMenuWithDelay(OpenArea mainMenuData)
        {
            yield return new WaitForSeconds(0.5f);
            AddDataFromMainMenu(mainMenuData);
        }

        /// <summary>
        /// Waits one frame, then clears the popup system's open-popup records and registers this
        /// view as the newly opened one.
        /// </summary>
        private IEnumerator AddPopupData()
        {
            yield return new WaitForEndOfFrame();
            PopupSystem.Instance.ClearOpenPopupsData();
            PopupSystem.Instance.OnNewViewOpened(this);
        }

        /// <summary>
        /// Takes the five layers from the main menu's location, or loads and instantiates one for
        /// the area when none was given, and moves them onto this view's anchors. The location
        /// object is then destroyed. _isFromMainMenu is cleared in the loaded case so
        /// CreateBaseLocationAnimals builds animal 0 from scratch.
        /// </summary>
        private void AddDataFromMainMenu(OpenArea mainMenuData)
        {
            ProfilerUtils.Log("AddDataFromMainMenu", 0);
            var location = mainMenuData.MainMenuLocation;
            if (location == null)
            {
                var loc = Resources.Load<MainMenuLocation>(GamePrefabPathes.MainMenuAreas.GetAreaFor(mainMenuData.AreaID));
                loc = Instantiate(loc);

                loc.LoadLayers(mainMenuData.AreaID, false);
                loc.transform.localPosition = new Vector3(ContentManager.GetMainMenuCorrection(mainMenuData.AreaID), 0 ,0);
                location = loc.transform;
                _isFromMainMenu = false;
            }
            MainMenuLocation menuLocation = location.gameObject.GetComponent<MainMenuLocation>();
            AttachLayers(menuLocation);
            if (menuLocation != null) { Destroy(menuLocation.gameObject); }

            OnMainMenuDataComplete();
        }

        /// <summary>
        /// Does nothing for a null list; entries are reparented as they are and not checked for
        /// null.
        /// </summary>
        private void ReplaceStaticObjects(List<Transform> statiObjects)
        {
            if (statiObjects == null)
            {
                return;
            }

            for (int i = 0; i < statiObjects.Count; i++)
            {
                statiObjects[i].SetParent(_staticAnimalParent);
            }
        }

        /// <summary>
        /// Destroys each static object and nulls its slot. Already-null slots are skipped, so the
        /// delayed removal and OnDestroy can both run on the same list.
        /// </summary>
        private void RemoveStaticObjects(List<Transform> statiObjects)
        {
            if (statiObjects == null)
            {
                return;
            }

            for (int i = 0; i < statiObjects.Count; i++)
            {
                if(statiObjects[i] == null)
                    continue;

                Destroy(statiObjects[i].gameObject);
                statiObjects[i] = null;
            }
        }

        private void OnFairClick()
        {
            ScrollToFair(true);
        }

        /// <summary>
        /// Starts eight tweens, one per layer and one per anchor, that bring the fair into view;
        /// with useTweening false each has zero duration. _fairTweensCompleted is reset first so
        /// OnScrollingToFairFinished can count all eight.
        /// </summary>
        private void ScrollToFair(bool useTweening = true)
        {
            float layerPosition = 0f;
            float anchorPosition = 0f;
            _fairTweensCompleted = 0;
            for (int i = 0; i < 4; i++)
            {
                // Each layer moves by its own speed multiplier, which keeps the parallax;
                // LayersSpeedMultiplier needs at least four entries.
                layerPosition = GetFairPosition(areaLayers[i], 1, LayersSpeedMultiplier[i]);
                anchorPosition = GetFairPosition(areaAnchors[i], 1, LayersSpeedMultiplier[i]);
                MoveLayerByTween(areaLayers[i], layerPosition, useTweening ? 0.5f : 0f, OnScrollingToFairFinished);
                MoveLayerByTween(areaAnchors[i], anchorPosition, useTweening ? 0.5f : 0f, OnScrollingToFairFinished);
            }
        }

        /// <summary>
        /// Moves every layer and anchor back by GetFairOffset. With the default offset of 0 the
        /// tweens move nothing but still report completion, so the eight-callback count still
        /// closes the transition.
        /// </summary>
        private void ScrollFromFair()
        {
            _fairTweensCompleted = 0;
            for (int i = 0; i < 4; i++)
            {
                MoveLayerByTween(areaLayers[i], areaLayers[i].transform.localPosition.x + GetFairOffset(), 0.5f, OnScrollingFromFairFinished);
                MoveLayerByTween(areaAnchors[i], areaAnchors[i].transform.localPosition.x + GetFairOffset(), 0.5f, OnScrollingFromFairFinished);
            }
        }

        /// <summary>
        /// Runs once per finished tween. Only the eighth call acts, so all four layers and all four
        /// anchors must be non-null, since a null one gets no tween. It parks the view at animal 9
        /// (previous 8), shows the fair, and preloads the next area for a further right press.
        /// </summary>
        private void OnScrollingToFairFinished()
        {
            _fairTweensCompleted++;
            if (_fairTweensCompleted == 8)
            {
                _isInFairNow = true;
                _countAutoPlayTime = false;
                _activeAnimalIndex = 9;
                _prevAnimalIndex = 8;
                _baseViewUI.HideButtons();
                _baseViewUI.OnScrollingFinished();
                _fair.SetFairActive(_baseViewUI, null);
                CreateLocationAnimal(9);
                StartCoroutine(StartLoadingNextArea());
            }
        }

        /// <summary>
        /// Counterpart for leaving the fair: after all eight tweens it turns the fair off, restarts
        /// the idle timer and restores the UI for the last animal.
        /// </summary>
        private void OnScrollingFromFairFinished()
        {
            _fairTweensCompleted++;
            if (_fairTweensCompleted == 8)
            {
                _isInFairNow = false;
                ResetAutoPlayData(true);
                _fair.SetFairInactive();
                _baseViewUI.UpdateAreaData(_currentAreaID, _activeAnimalIndex, string.Empty);
                _baseViewUI.ShowButtons(false);
                _baseViewUI.OnScrollingFinished();
                StartCoroutine(CreateAnimalsAround());
                PlaySound();
            }
        }

        /// <summary>
        /// Right press: ignored mid-scroll; in the fair it moves on to the next area; at the last
        /// animal it goes to the fair; otherwise it advances one animal. DeactivateCurrentAnimal
        /// runs after the index change, so in the normal case it acts on the animal being scrolled
        /// to, which OnScrolled enables again.
        /// </summary>
        public void MoveRight()
        {
            SimpleTutorialUtil.HideHintIfPresent();
            if (_isScrollInProgress)
            {
                return;
            }
            if (_isInFairNow)
            {
                ScrollRight();
                return;
            }
            if (_activeAnimalIndex == AnimalsCount - 1)
            {
                ScrollToFair(true);
            }
            else
            {
                _activateAnimal = true;
                _activeAnimalIndex++;
                _prevAnimalIndex = _activeAnimalIndex - 1;
                _isScrollInProgress = true;
                MoveArea(0f, 1);
            }
            DeactivateCurrentAnimal();
        }

        /// <summary>
        /// Left press: ignored mid-scroll or at index 0, since OnLeftArrowClicked handles index 0
        /// by changing area. From the fair it returns to the last animal; otherwise it steps back
        /// one.
        /// </summary>
        public void MoveLeft()
        {
            SimpleTutorialUtil.HideHintIfPresent();
            if (_isScrollInProgress || _activeAnimalIndex <= 0)
            {
                return;
            }
            if (_isInFairNow)
            {
                ScrollFromFair();
            }
            else
            {
                DeactivateCurrentAnimal();
                _isScrollInProgress = true;
                _activateAnimal = true;
                _activeAnimalIndex--;
                _prevAnimalIndex = _activeAnimalIndex + 1;
                MoveArea(0f, -1);
            }
        }

        /// <summary>
        /// Per-area tables that subclasses fill. AnimalPositions, AnimalScales, AnimalColliderSize
        /// and AnimalColliderOffset are indexed by the same animal index as AnimalNames and must be
        /// at least as long.
        /// </summary>
        protected virtual string[] AnimalNames
        {
            get { return new string[0]; }
        }

        protected virtual Vector3[] AnimalPositions
        {
            get { return new Vector3[0]; }
        }

        protected virtual Vector3[] AnimalScales
        {
            get { return new Vector3[0]; }
        }

        protected virtual bool AnimationsImplemented
        {
            get { return false; }
        }

        protected virtual Vector2[] AnimalColliderSize
        {
            get { return new Vector2[0]; }
        }

        protected virtual Vector2[] AnimalColliderOffset
        {
            get { return new Vector2[0]; }
        }

        /// <summary>
        /// Per-layer multipliers in the order front, middle, back, far, so farther layers can move
        /// less for parallax.
        /// </summary>
        protected virtual float[] LayersSpeedMultiplier
        {
            get { return new float[0]; }
        }

        protected virtual float[] LayersMoveDuration
        {
            get { return new float[0]; }
        }

        protected virtual float GetCurrentPosition()
        {
            return transform.localPosition.x;
        }

        /// <summary>
        /// Distance in local x of one animal step before the layer multiplier.
        /// </summary>
        protected virtual float GetXOffset()
        {
            return 16.7f;
        }

        protected virtual float GetFairOffset()
        {
            return 0;
        }

        /// <summary>
        /// Must match the number of tweens MoveAllLayers starts, four layers plus four anchors, or
        /// OnScrolled fires early or never.
        /// </summary>
        protected virtual int GetScrolledCallbacksCount()
        {
            return 8;
        }

        /// <summary>
        /// Tweens each of the four layers and four anchors one animal step in the given direction,
        /// each with its own duration, and resets the counter that OnScrolled reads. moveToFair is
        /// not read here.
        /// </summary>
        protected void MoveAllLayers(int direction, bool moveToFair = false)
        {
            _onScrolledCounter = 0;
            for (int i = 0; i < 4; i++)
            {
                MoveLayerByTween(areaLayers[i], 
                    GetNewPosition(areaLayers[i], direction, LayersSpeedMultiplier[i]), LayersMoveDuration[i], OnScrolled);
                MoveLayerByTween(areaAnchors[i], 
                    GetNewPosition(areaAnchors[i], direction, LayersSpeedMultiplier[i]), LayersMoveDuration[i], OnScrolled);
            }
        }

        private Transform[] areaLayers;
        private Transform[] areaAnchors;
        
        private int _fairTweensCompleted = 0;
        protected bool _isInFairNow;

        /// <summary>
        /// Null layers are skipped, so they never call onFinish.
        /// </summary>
        private void MoveLayerByTween(Transform layer, float endPosition, float duration, TweenCallback onFinish, Ease ease = Ease.Linear)
        {
            if(layer != null)
            {
                layer.DOLocalMoveX(endPosition, duration).SetEase(ease).OnComplete(onFinish);
            }
        }

        protected virtual void MoveArea(float newPos, int direction)
        {
            MoveAllLayers(direction);
        }

        /// <summary>
        /// Jumps the layers by positionIndex steps without tweening. The direction argument is not
        /// used; the move always goes the same way.
        /// </summary>
        protected virtual void MoveAreaWithNoTween(int positionIndex, int direction)
        {
            int moveDirection = 1;

            MoveLayer(_layerFront, positionIndex, LayersSpeedMultiplier[0], moveDirection);
            MoveLayer(_anchorFront, positionIndex, LayersSpeedMultiplier[0], moveDirection);

            MoveLayer(_layerMiddle, positionIndex, LayersSpeedMultiplier[1], moveDirection);
            MoveLayer(_anchorMiddle, positionIndex, LayersSpeedMultiplier[1], moveDirection);

            MoveLayer(_layerBack, positionIndex, LayersSpeedMultiplier[2], moveDirection);
            MoveLayer(_anchorBack, positionIndex, LayersSpeedMultiplier[2], moveDirection);

            MoveLayer(_layerFar, positionIndex, LayersSpeedMultiplier[3], moveDirection);
            MoveLayer(_anchorFar, positionIndex, LayersSpeedMultiplier[3], moveDirection);

            StartCoroutine(CreateAnimalsAround());
        }

        protected virtual Area GetAreaType()
        {
            Debug.LogError("Must override");
            return Area.Jungle;
        }

        /// <summary>
        /// Example: x = 10, speedMultiplier = 0.5, direction = 1 gives a step of 16.7 * 0.5 = 8.35
        /// and a result of 1.65, so a positive direction moves the layer left to show the next
        /// animal.
        /// </summary>
        protected float GetNewPosition(Transform transform, int direction, float speedMultiplier = 1f)
        {
            float pos = transform.localPosition.x;
            var moveStep = GetXOffset() * speedMultiplier;
            moveStep *= direction;
            return pos - moveStep;
        }

        /// <summary>
        /// Example: with the active animal at 3, moveIndex is 9 - 3 = 6, and at multiplier 1 the
        /// layer moves by 16.7 * 6 = 100.2 plus the fair offset. So from any animal the fair is
        /// reached in a single move.
        /// </summary>
        protected float GetFairPosition(Transform transform, int direction, float speedMultiplier = 1f)
        {
            int moveIndex = AnimalsCount - 1 - _activeAnimalIndex;  // Приехать на эту животную
            var moveStep = GetXOffset() * speedMultiplier * moveIndex;
            moveStep *= direction;

            return transform.localPosition.x - moveStep - GetFairOffset();
        }

        private void SetAnimalTransform(int animalID)
        {
            var animal = _armatures[AnimalNames[animalID]].Display.UnityTransform;
            animal.localScale = AnimalScales[animalID];
            animal.localPosition = AnimalPositions[animalID];
        }

        /// <summary>
        /// Builds animal animalID once, skips indices already built or past AnimalNames. It either
        /// reuses the armature passed in or loads it from the animal directory named after the
        /// animal. It attaches a BaseAnimalItem with the animal's collider, hooks all of its
        /// callbacks, and places it under the animals container with the configured scale and
        /// position.
        /// </summary>
        private void CreateLocationAnimal(int animalID, Armature armature = null)
        {
            if (_createdAnimals.Contains(animalID) || animalID >= AnimalNames.Length)
            {
                return;
            }

            _createdAnimals.Add(animalID);
            string name = AnimalNames[animalID];

            bool existing = armature != null;

            if (armature == null)
            {
                if (_isSerializedAnimations)
                {
                    armature = ViewUtil.CreateMeshedBoneAnimationSerialized(BoneAnimations.AnimalsDirectory + name + "/", name);
                }
                else
                {
                    armature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.AnimalsDirectory + name + "/", name);
                }
            }

            var animalView = armature.Display.UnityTransform.gameObject.AddComponent<BaseAnimalItem>();
            Vector2 size = AnimalColliderSize[animalID];
            Vector2 offset = AnimalColliderOffset[animalID];
            
            animalView.Init(armature, size, offset, null);
            animalView.OnAllAnimationsPlayedCallback = OnAnimalLastAnimationPlayed;
            animalView.OnAnimalClickedCallback += OnAnimalClicked;
            animalView.OnAnimationPlayedCallback += OnAnimationPlayed;
            animalView.OnAnimationStartPlay += PlayAnimalSound;
            _animals.Add(animalID, animalView);



            armature.Display.UnityTransform.SetParent(_animalsContainer);
            
            // A reused main-menu armature keeps its current pose; only a freshly loaded one is set
            // to the first Idle frame.
            if (!existing)
            {
                armature.GoFirstFrame("Idle");
            }
            
            _armatures.Add(name, armature);
            SetAnimalTransform(animalID);
        }

        /// <summary>
        /// Runs when the click-animal tutorial step targets this animal: it stops the idle timer
        /// and shows the hint at once.
        /// </summary>
        private void TutorialEffectForAnimalCallback()
        {
            _countAutoPlayTime = false;
            ShowHintForActiveAnimal();
        }

        private void CreateEasterEggs()
        {
            for (int i = 0; i < _easterEggsContainers.Count; i++)
            {
                StartCoroutine(CreateEasterEgg(i));
            }
        }

        /// <summary>
        /// Waits one second before turning the container's armature into an easter egg with its
        /// animation name.
        /// </summary>
        private IEnumerator CreateEasterEgg(int easterEggId)
        {
            yield return new WaitForSeconds(1f);
            ArmatureContainer container = _easterEggsContainers[easterEggId];
            var armature = container.Armature;
            var easterEggItem = armature.Display.UnityTransform.gameObject.AddComponent<EasterEggsItem>();
            easterEggItem.Init(armature, container.GetBoneAnimationName());
        }

        /// <summary>
        /// Each touch easter egg starts after a delay equal to its index, so they come up one
        /// second apart, the first at once.
        /// </summary>
        private void CreateTouchEasterEggs()
        {
            for (int i = 0; i < _easterEggsTouchContainers.Count; i++)
            {
                StartCoroutine(CreateTouchEasterEgg(i, i));
            }
        }

        private IEnumerator CreateTouchEasterEgg(int easterEggId, float delay)
        {
            yield return new WaitForSeconds(delay);
            ArmatureContainer container = _easterEggsTouchContainers[easterEggId];
            var armature = container.Armature;
            var easterEggItem = armature.Display.UnityTransform.gameObject.AddComponent<EasterEggsTouchItem>();
            easterEggItem.Init(armature, container.GetBoneAnimationName());
        }

        private IEnumerator RemoveEasterEggsWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            RemoveStaticObjects(_staticAnimalsList);
        }

        /// <summary>
        /// Restarts Idle only for an animal that exists and is in range; other indices are ignored.
        /// </summary>
        private void ActivateBaseAnimalAnimation(int animalID)
        {
            if (animalID < AnimalNames.Length && _armatures.ContainsKey(AnimalNames[animalID]))
            {
                _armatures[AnimalNames[animalID]].Animation.GotoAndPlay("Idle");
            }
        }

        /// <summary>
        /// Decides whether the active animal has been fully viewed. Once its counter equals
        /// TotalAnimalActionsCount it dispatches AnimalViewed; otherwise a stored partial counter
        /// is reset to 0 so the sequence starts over. The counter is read for _activeAnimalIndex,
        /// and animalIndex is only passed on to the challenge event.
        /// </summary>
        private bool OnAnimalViewed(int animalIndex)
        {
            if (_playedAnimationStatus.ContainsKey(_activeAnimalIndex))
            {
                if (_playedAnimationStatus[_activeAnimalIndex] == BaseAnimalItem.TotalAnimalActionsCount)
                {
                    Area areaType = GetAreaType();

                    bool isStartingChallenge = false;
                    // The callback's result is read right after Dispatch returns, so it counts
                    // only when a handler calls back during the dispatch; otherwise the method
                    // returns false.
                    dispatcher.Dispatch(ChallengeEvent.AnimalViewed, new ChallengeAnimalView(GetAreaType(), animalIndex, (result) => {
                        isStartingChallenge = result;
                    }));

               

                    // последняя (10-я) животная
                    if (_activeAnimalIndex == AnimalsCount - 1)
                    {
                        // последняя по счету в джунглях, проиграл последний (9-й) кролик
                        if (areaType == Area.Jungle && UsersModel.CompleteJungleAreaCount() == AnimalsCount - 1)
                        {
                            // делаем видимой иконку "первого" блика первой покупки
                            UsersModel.EnableTutorFairIcon();
                        }

                        // включаем анимацию у последней животной. Анимация будет оставаться все время
                        ActivateBaseAnimalAnimation(_activeAnimalIndex);
                    }

                    // каждый раз при просмотре животного сохраняем его номер (для джунглей)
                    if (areaType == Area.Jungle)
                        UsersModel.SetCompleteJungleAnimal(_activeAnimalIndex);

                    return isStartingChallenge;
                }
                else
                {
                    _playedAnimationStatus[_activeAnimalIndex] = 0;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a mesh for each of the five layers from a path built from the area, e.g.
        /// Meshes/JungleLocation/Area/Layers/LayerBack, yielding a frame between layers. A missing
        /// mesh leaves the layer's current mesh in place.
        /// </summary>
        private IEnumerator LoadLayers(Area area)
        {
            string[] layers = new[] {LAYER_BACK, LAYER_FAR, LAYER_FRONT, LAYER_MIDDLE, LAYER_SKY};
            Transform[] layersObjects = new[] {_layerBack, _layerFar, _layerFront, _layerMiddle, _layerSky};

            for (int i = 0; i < layers.Length; i++)
            {
                Mesh mesh = Resources.Load<Mesh>("Meshes/" + area + "Location/Area/Layers/" + layers[i]);
                if (mesh != null)
                {
                    layersObjects[i].gameObject.GetComponent<MeshFilter>().mesh = mesh;
                }   
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Moves the location's five layers under the matching anchors of this view; the location
        /// must provide all five.
        /// </summary>
        private void AttachLayers(MainMenuLocation location)
        {
            location.LayerSky.transform.SetParent(_anchorSky.transform);
            location.LayerFar.transform.SetParent(_anchorFar.transform);
            location.LayerBack.transform.SetParent(_anchorBack.transform);
            location.LayerMiddle.transform.SetParent(_anchorMiddle.transform);
            location.LayerFront.transform.SetParent(_anchorFront.transform);
        }

        /// <summary>
        /// At the first animal the left arrow moves to the previous area instead of stepping, and
        /// the idle timer is left running there; otherwise it stops the idle timer and steps left.
        /// </summary>
        private void OnLeftArrowClicked()
        {
            if (_activeAnimalIndex == 0)
            {
                scrollLeft();
            }
            else
            {
                ResetAutoPlayData(false);
                MoveLeft();
            }
        }

        private void OnRightArrowClicked()
        {
            ResetAutoPlayData(false);
            MoveRight();
        }

        /// <summary>
        /// Counts tween completions from MoveAllLayers. When the count is reached it unlocks
        /// scrolling, activates the new animal, restarts the idle timer, creates neighbours and
        /// updates the UI. Unity cannot start a coroutine on an inactive object, so in that case
        /// creation is deferred to Update through _needAnimalCreation.
        /// </summary>
        protected virtual void OnScrolled()
        {
            _onScrolledCounter++;
            if (_onScrolledCounter >= GetScrolledCallbacksCount())
            {
                _isScrollInProgress = false;
                ActivateCurrentAnimal();
                ResetAutoPlayData(true);

                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(CreateAnimalsAround());
                }
                else
                {
                    _needAnimalCreation = true;
                }

                DisablePreviousAnimal();

                _baseViewUI.UpdateAreaData(_currentAreaID, _activeAnimalIndex, string.Empty);
                _baseViewUI.OnScrollingFinished();
            }
        }

        private void DeactivateCurrentAnimal()
        {
            if (_animals.ContainsKey(_activeAnimalIndex))
            {
                _animals[_activeAnimalIndex].SetCanBeActivated(false);
            }
        }

        private void ActivateCurrentAnimal()
        {
            ActivateAnimal(_activeAnimalIndex);
        }

        /// <summary>
        /// Lets the animal react to input, plays its name once if _activateAnimal is set, and adds
        /// a click-animal tutorial checker on first activation. The checker's progress value is the
        /// animal index, and Check runs on each activation.
        /// </summary>
        private void ActivateAnimal(int animalIndexToActivate)
        {
            if (_animals.ContainsKey(animalIndexToActivate))
            {
                _animals[animalIndexToActivate].SetCanBeActivated(true);
                if (_activateAnimal)
                {
                    PlayActivateAnimalName(AnimalNames[_activeAnimalIndex], isPlayAnimalSoundOmStart);
                }

                if (_animals[animalIndexToActivate].GetTutorialChecker() == null)
                {
                    var checker = _animals[animalIndexToActivate].gameObject.AddComponent<TutorialCheckerView>();
                    checker.TargetTutorialStepId = StepsTutorialModel.STEP_CLICK_ANIMAL;
                    checker.TargetTutorialStepProgress = animalIndexToActivate;
                    checker.SetCustomEffectCallback(TutorialEffectForAnimalCallback);
                    _animals[animalIndexToActivate].SetTutorialChecker(checker);
                }
                
                _animals[animalIndexToActivate].GetTutorialChecker().Check();
            }
        }

        /// <summary>
        /// Plays an optional animal sound effect on first show, then the localized name voice-over
        /// right after it. The completion coroutine fires one second after both. For an animal
        /// named like JungleLion the paths are Jungle/Names/sfx_name_Lion under the language code
        /// and AnimalsSFX/Jungle/sfx_animal_JungleLion.
        /// </summary>
        private void PlayActivateAnimalName(string name, bool isFirstShow)
        {
            Area currentArea = GetAreaType();

            // Особый случай с Папугой и Тукано в Bird-локации
            if (currentArea == Area.Birds && name.Contains("Parrot"))
            {
                name = BoneAnimations.Names.BirdsTucan;
            }

            // Отрезаем префикс AnimalType
            // BirdsPeace --> Peace
            int index = name.IndexOf(currentArea.ToString()) + currentArea.ToString().Length;
            string nameWithoutPrefix = name.Substring(index);

            string soundAnimalName = currentArea + "/Names/sfx_name_" + nameWithoutPrefix;
            string animalSoundFX = string.Format("AnimalsSFX/{0}/sfx_animal_{1}", currentArea.ToString(), currentArea.ToString() + nameWithoutPrefix);

            float soundLength = 0;
            if (isFirstShow)
            {
                soundLength = SoundService.PlaySoundAndGetLength(animalSoundFX, SoundService.SoundType.SFX, false);
            }

            // данные об анаграмме лежат в языковой таблице под языковым кодом
            string transcriptionVoSoundName = LocalizationModel.CurrentLanguageCode + "/" + soundAnimalName;

            _voSoundPlay = true;
            // PlaySoundWithDelay gets the effect's length as its delay, so the name is voiced
            // after the effect; its return value is added to the total wait.
            soundLength += SoundService.PlaySoundWithDelay(transcriptionVoSoundName, SoundService.SoundType.VoiceOver, soundLength);
            soundLength += 1f;
            // Stopping the older completion coroutine means only the latest sound decides when
            // voice-over counts as finished.
            if(_voCompleteCoroutine != null){ StopCoroutine(_voCompleteCoroutine); }
            _voCompleteCoroutine = OnVOSoundSomplete(soundLength);
            StartCoroutine(_voCompleteCoroutine);

            _activateAnimal = false;
        }

        /// <summary>
        /// If voice-over is still playing, the viewed check is left to OnVOSoundSomplete, which
        /// sees _playLastAnimComplete; otherwise it runs now.
        /// </summary>
        private void OnAnimalLastAnimationPlayed()
        {
            _playLastAnimComplete = true;
            if (_voSoundPlay)
            {
                return;
            }
            OnAnimalViewed(_activeAnimalIndex);
        }

        /// <summary>
        /// Ignored in a locked area, mid-scroll, or while a finished animal waits for its
        /// voice-over. The counter advances only for action 0 or for the action that matches the
        /// count so far: with a count of 2, index 2 makes it 3, while index 1 leaves it at 2. The
        /// museum sound then plays for the resulting count.
        /// </summary>
        private void OnAnimalClicked(int animationIndex, bool wasEmulated)
        {
            if (Config.IsAreaLocked(_currentAreaID))
            {
                return;
            }
            
            SimpleTutorialUtil.HideHintIfPresent();
            if (_isScrollInProgress || _playLastAnimComplete)
            {
                return;
            }
            if (!_playedAnimationStatus.ContainsKey(_activeAnimalIndex))
            {
                _playedAnimationStatus[_activeAnimalIndex] = 0;
            }

            if (animationIndex == 0 || _playedAnimationStatus[_activeAnimalIndex] == animationIndex)
            {
                _playedAnimationStatus[_activeAnimalIndex]++;
            }
            ResetAutoPlayData(true);

            int animationNum = _playedAnimationStatus[_activeAnimalIndex];
            PlayAnimalSound(animationNum);

        }

        /// <summary>
        /// playCount is 1-based: the animal sound table is given playCount - 1, while the museum
        /// voice-over name ends in playCount, e.g. sfx_museum_&lt;name&gt;2 for the second action.
        /// The same completion coroutine as for names is then restarted.
        /// </summary>
        private void PlayAnimalSound(int playCount)
        {
            Area currentArea = GetAreaType();
            string[] animalsData = Config.GetAreaAnimals(currentArea.ToString());
            string animalSoundName = animalsData[_activeAnimalIndex];
            float totalSoundLength = SoundsDelay.PlaySoundWithDelay(animalSoundName, playCount - 1, currentArea);

            string animalVoMuseumName = currentArea + "/Museum/sfx_museum_" + animalSoundName + playCount;
            string voSoundName = LocalizationModel.CurrentLanguageCode + "/" + animalVoMuseumName;

            _voSoundPlay = true;
            totalSoundLength += SoundService.PlaySoundWithDelay(voSoundName, SoundService.SoundType.VoiceOver, totalSoundLength);
            totalSoundLength += 1f;
            if (_voCompleteCoroutine != null) { StopCoroutine(_voCompleteCoroutine); }
            _voCompleteCoroutine = OnVOSoundSomplete(totalSoundLength);
            StartCoroutine(_voCompleteCoroutine);
        }

        /// <summary>
        /// A finished animation restarts idle counting from zero without resetting _autoPlayStep,
        /// so the next automatic play comes after NextAnimationTime.
        /// </summary>
        private void OnAnimationPlayed(int animationIndex)
        {
            _time = 0f;
            _countAutoPlayTime = true;
        }

        private void ResetAutoPlayData(bool countAutoPlayTime)
        {
            _time = 0f;
            _autoPlayStep = 0;
            _countAutoPlayTime = countAutoPlayTime;
        }

        private bool _needAnimalCreation;

        private void OnEnable()
        {
            if (_wasShowingChallenge)
            {
                _wasShowingChallenge = false;
            }
        }

        /// <summary>
        /// Runs deferred animal creation first. In an unlocked area it then runs the idle timer:
        /// after 10 s a hint is shown (step 1), 5 s later the animal plays on its own (step 2) and
        /// counting stops. Counting starts again when that animation finishes, and each later
        /// automatic play comes after 3 s.
        /// </summary>
        private void Update()
        {
            if (_needAnimalCreation)
            {
                _needAnimalCreation = false;
                StartCoroutine(CreateAnimalsAround());
            }

            if (Config.IsAreaLocked(_currentAreaID))
            {
                return;
            }
            if (_countAutoPlayTime)
            {
                _time += Time.deltaTime;

                if (_autoPlayStep == 0 && _time >= HintTime)
                {
                    _time = 0;
                    _autoPlayStep++;
                    ShowHintForActiveAnimal();
                    ProfilerUtils.Log("HighlightAnimal", 0);
                   
                }

                if (_autoPlayStep == 1 && _time >= FirstAnimationTime ||
                    _autoPlayStep > 1 && _time >= NextAnimationTime)
                {
                    _time = 0;
                    _autoPlayStep++;

                    _countAutoPlayTime = false;

                    // The active animal must already be built, or the dictionary lookup throws.
                    var animalTransform = _armatures[AnimalNames[_activeAnimalIndex]].Display.UnityTransform;
                    animalTransform.GetComponent<BaseAnimalItem>().PlayAnimalAnimation();
                    ProfilerUtils.Log("AutoPlayAnimation", 0);
                }
            }
        }

        /// <summary>
        /// Static objects handed over from the main menu are destroyed with the area.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            RemoveStaticObjects(_staticAnimalsList);
        }

        /// <summary>
        /// Puts the hint at the centre of the animal's BoxCollider2D in world space. For example,
        /// position x 2, collider offset 0.5 and lossy scale 3 give 3.5; z is fixed at -5. A
        /// missing armature or collider is logged, not thrown.
        /// </summary>
        private void ShowHintForActiveAnimal()
        {
            try
            {
                var armature = _armatures[AnimalNames[_activeAnimalIndex]];
                var animationTransform = armature.Display.UnityTransform;

                var animGo = animationTransform.gameObject;
                var animCollider = animGo.GetComponent<BoxCollider2D>();

                float hintPosX = animationTransform.position.x + animCollider.offset.x*animationTransform.lossyScale.x;
                float hintPosY = animationTransform.position.y + animCollider.offset.y*animationTransform.lossyScale.y;

                Vector3 hintPos = new Vector3(hintPosX, hintPosY, -5);

                SimpleTutorialUtil.ShowHintAnimation(animationTransform, hintPos, 0.6f, false);
                SimpleTutorialUtil.PlayTapTutorial(animationTransform, hintPos, 0.6f, null);
            }
            catch (Exception e)
            {
                ProfilerUtils.Log("ShowHintForActiveAnimal. FAIL - " + e.Message, 2);
            }
           
        }

        /// <summary>
        /// Moves the layer in one step by positionIndex animal steps; e.g. index 2 at multiplier 1
        /// subtracts 33.4 from x.
        /// </summary>
        private void MoveLayer(Transform layerTransform, int positionIndex, float speedMultiplier, int direction)
        {
            var moveStep = GetXOffset() * positionIndex * speedMultiplier;
            moveStep *= direction;
            layerTransform.localPosition = new Vector3(layerTransform.localPosition.x - moveStep, layerTransform.localPosition.y, layerTransform.localPosition.z);
        }

        /// <summary>
        /// Builds the first two animals a short time apart. Coming from the main menu, the menu's
        /// animal container is either moved under this area or destroyed, depending on
        /// AnimationsImplemented, and the menu armature is passed as animal 0. Easter eggs follow,
        /// the handed-over static objects are removed after as many seconds as there are easter-egg
        /// containers, and the active animal is enabled.
        /// </summary>
        protected IEnumerator CreateBaseLocationAnimals()
        {
            Transform animalContainer = null;
            if (_isFromMainMenu)
            {
                if (_animalFromMainMenu != null)
                {
                    animalContainer = _animalFromMainMenu.Display.UnityTransform.parent;
                    if (!AnimationsImplemented)
                    {
                        Destroy(animalContainer.gameObject);
                    }
                    else
                    {
                        animalContainer.SetParent(_animalsContainer);
                    }
                }
               
                CreateLocationAnimal(0, _animalFromMainMenu);
                yield return new WaitForSeconds(0.1f);
                CreateLocationAnimal(1);
            }
            else
            {
                CreateLocationAnimal(0);
                yield return new WaitForSeconds(0.2f);
                CreateLocationAnimal(1);
                yield return new WaitForSeconds(0.2f);
                ActivateBaseAnimalAnimation(0);
            }

            CreateEasterEggs();
            CreateTouchEasterEggs();
            StartCoroutine(RemoveEasterEggsWithDelay(_easterEggsContainers.Count));
            ActivateCurrentAnimal();
        }

        /// <summary>
        /// Makes sure the animals on both sides of the active one exist, then restarts the active
        /// animal's Idle if it is not already playing. At index 0 the left neighbour can never be
        /// in the list, so the early exit is never taken there.
        /// </summary>
        private IEnumerator CreateAnimalsAround()
        {
            if (_createdAnimals.Contains(_activeAnimalIndex + 1) && _createdAnimals.Contains(_activeAnimalIndex - 1))
            {
                ActivateBaseAnimalAnimation(_activeAnimalIndex);
                yield break;
            }

            if (_activeAnimalIndex - 1 >= 0 && !_createdAnimals.Contains(_activeAnimalIndex - 1))
            {
                CreateLocationAnimal(_activeAnimalIndex - 1);
            }
            if (_activeAnimalIndex + 1 < AnimalNames.Length && !_createdAnimals.Contains(_activeAnimalIndex + 1))
            {
                CreateLocationAnimal(_activeAnimalIndex + 1);
            }

            yield return new WaitForSeconds(0.2f);
            var animalName = AnimalNames[_activeAnimalIndex];
            if (_armatures.ContainsKey(animalName) && !_armatures[animalName].Animation.IsPlaying)
            {
                ActivateBaseAnimalAnimation(_activeAnimalIndex);
            }
        }

        /// <summary>
        /// Plays area music named after the area type, e.g. Animals/Area_Jungle.
        /// </summary>
        private void PlaySound()
        {
            string soundName = "Animals/Area_" + GetAreaType();
            SoundService.PlaySound(soundName, SoundService.SoundType.Music);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so an animal is reset when it is the bear with all of
        /// its actions played, or when it is the snake. Any other previous animal gets
        /// DisableAnimationAfterScroll.
        /// </summary>
        private void DisablePreviousAnimal()
        {
            var animalName = AnimalNames[_prevAnimalIndex];
            if (animalName == BoneAnimations.Names.JungleBear
                && _playedAnimationStatus.ContainsKey(_prevAnimalIndex) && _playedAnimationStatus[_prevAnimalIndex] == BaseAnimalItem.TotalAnimalActionsCount
                || animalName == BoneAnimations.Names.JungleSnake)
            {
                if (_animals.ContainsKey(_prevAnimalIndex))
                {
                    _animals[_prevAnimalIndex].ResetAnimation();
                }
            }
            else
            {
                if (_animals.ContainsKey(_prevAnimalIndex))
                {
                    _animals[_prevAnimalIndex].DisableAnimationAfterScroll();
                }
            }
        }

        private IEnumerator DisablePreviousAnimalWithDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _animals[_prevAnimalIndex].DisableAnimationAfterScroll();
        }

        /// <summary>
        /// Runs after the last voice-over plus one second: it clears the voice-over flag, runs the
        /// deferred viewed check if the last animation finished meanwhile, and lets the active
        /// animal animate again.
        /// </summary>
        private IEnumerator OnVOSoundSomplete(float delay)
        {
            yield return new WaitForSeconds(delay);

            _voSoundPlay = false;
            if (_playLastAnimComplete)
            {
                bool isStartingChallenge = OnAnimalViewed(_activeAnimalIndex);
                _wasShowingChallenge = isStartingChallenge;
            }
            _playLastAnimComplete = false;
            if (_animals.ContainsKey(_activeAnimalIndex))
            {
                _animals[_activeAnimalIndex].CanPlayAnim(true);
            }
        }

        private void CheckIfAreaLocked()
        {
            if (Config.IsAreaLocked(_currentAreaID))
            {
                ShowLockedAreaOverlayPopup(_currentAreaID);
            }
        }

        /// <summary>
        /// Popups in a chain: the click handler opens the locked popup with the localized area
        /// name. A true result goes to the Jungle; otherwise an offer is shown, whose type depends
        /// on IS_OFFER_DAY. After the offer the lock is checked again: still locked repeats the
        /// whole chain, unlocked removes the full-screen raycast blocker.
        /// </summary>
        private void ShowLockedAreaOverlayPopup(Area area)
        {
            PopupSystem.Instance.Show(PopupType.AreaLockClickHandlerPopup, null, (result) =>
            {
                var areaStr = LocalizationModel.GetStringFor(area.ToString());
                PopupSystem.Instance.Show(PopupType.AreaLockedPopup, areaStr, (result_lock) => {

                    if ((bool)result_lock) {
                        OnGoToJungle();
                    }
                    else {
                        var param = new Dictionary<string, string>();
                        param["type"] = Config.IS_OFFER_DAY ? "UpgradeOffering": "UpgradeOffer";
                    
                        PopupSystem.Instance.Show(PopupType.OfferNotification, param, (result_offer) => {

                            bool isLocked = Config.IsAreaLocked(_currentAreaID);
                            if (isLocked)
                            {
                                ShowLockedAreaOverlayPopup(area);
                            }
                            else
                            {
                                PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
                            }

                        });
                    
                    }
                });

            });
        }

        /// <summary>
        /// Removes the blocker, saves position 0 and asks for the Jungle area with no main-menu
        /// location or animal.
        /// </summary>
        private void OnGoToJungle()
        {
            PopupSystem.Instance.RemoveFullScreenRaycastBlocker();

            ContentManager.SetLastContentPosition(0);
            dispatcher.Dispatch(ScreensEvent.WantOpenArea, new OpenArea(Area.Jungle, null, null));
        }

        /// <summary>
        /// Shows the locked overlay only past the first animal of a locked area, so animal 0 can
        /// still be viewed; at animal 0 the overlay is closed.
        /// </summary>
        protected void CheckLocked()
        {
            if (_activeAnimalIndex > 0)
            {
                if (Config.IsAreaLocked(GetAreaType()))
                {
                    AreaInfo areaInfo = new AreaInfo(GetAreaType());
                    dispatcher.Dispatch(ScreensEvent.MustOpenLockedOverlay, areaInfo);
                }
            }
            else
            {
                dispatcher.Dispatch(ScreensEvent.MustCloseLockedOverlay);
            }
        }

        protected virtual float GetLayersXOffset()
        {
            return 0;
        }

        protected virtual void OnMainMenuDataComplete()
        {
        }

        /// <summary>
        /// Mirror of scrollLeft for the preloaded next area: both areas tween for 0.5 s, then
        /// nextArea is finished and reported. The dispatch differs from scrollLeft only in its
        /// third argument, which is true here.
        /// </summary>
        private void ScrollRight()
        {
            _baseViewUI.HideButtons();

            const float duration = 0.5f;

            nextArea.SetAnchorsActive(true);
            float[] scrollData = GetScrollingDataToRight();
            transform.DOLocalMoveX(scrollData[0], duration).SetEase(Ease.Linear);
            nextArea.SetLayersActive(true);
            nextArea.transform.DOLocalMoveX(scrollData[1], duration).SetEase(Ease.Linear).OnComplete(()=>{


                int temp = (int) _currentAreaID - 1;
                if (temp < 0)
                {
                    temp = System.Enum.GetValues(typeof(Area)).Length - 1;
                }
                _currentAreaID = (Area) temp;

                nextArea.FinishCreatingArea();
                ContentManager.SetLastContentPosition((int)nextArea.CurrentAreaID());
                dispatcher.Dispatch(ScreensEvent.NewViewCreated, new PrevAreaData(nextArea.CurrentAreaID(), nextArea, true, false));
            });
        }

        /// <summary>
        /// Preloads the area after this one for leaving the fair to the right. The index wraps from
        /// 7 (AnimalsCount - 3) back to 0, and the instance is pre-created at its right-hand offset
        /// under GameRoot.
        /// </summary>
        private IEnumerator StartLoadingNextArea()
        {
            yield return new WaitForEndOfFrame();
            Transform areaRoot = GameObject.Find("GameRoot").transform;

            int currentAreaIndex = (int) _currentAreaID;
            if (currentAreaIndex == AnimalsCount - 3)
            {
                currentAreaIndex = 0;
            }
            else
            {
                currentAreaIndex += 1;
            }
            Area areaName = (Area)currentAreaIndex;
            var path = GamePrefabPathes.Areas.GetFor(areaName);

            BaseAreaView prefab = Resources.Load<BaseAreaView>(path);
            yield return new WaitForEndOfFrame();

            nextArea = Instantiate(prefab);
            nextArea.name = prefab.name;
            nextArea.transform.SetParent(areaRoot, false);

            nextArea.PreCreateArea(_baseViewUI, areaName, GetAreaPositionFromRight(areaName));

        }
    
    }
}
