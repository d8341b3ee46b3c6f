using System;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View;
using Velterel.View.Popups;
using UnityEngine;

public abstract class BaseAreaViewNew : MonoBehaviour
{
    private const float ShiftForFirstAnimalTime = 1f;

    [SerializeField] private LayersManager _layersManager;
    [SerializeField] private BaseAreaAnimals _areaAnimals;
    [SerializeField] private RunAwayAnimals _runAwayAnimals;
    [SerializeField] private BaseFairMenuView _fair;
    [SerializeField] private Transform _prevAreaAnchor;
    [SerializeField] private Transform _nextAreaAnchor;
    [SerializeField] private float _fairOffset;
    [SerializeField] private float[] _layersSpeedMultiplier;

    // Set by the owner (AreaManager)
    public Action onScrolledToPrevArea;
    public Action onScrolledToNextArea;
    public Action needCreatePrevArea;
    public Action<bool> showUIButtons;
    public Action onScrolledToFair;
    public Action<object> onLocationUnlocked;
    public Action onScrolledToNewAnimal;

    private Area _areaID;
    private BaseAreaMenuUIView _areaUI;
    private AreaSite _site;
    private int _activeAnimalIndex;
    private bool _isInFair;
    private bool _isScrolling;
    private bool _fairLoaded;
    private Action _onMovedToFair;

    #region Area data

    public abstract string[] AnimalNames { get; }
    public abstract Vector3[] AnimalPositions { get; }
    public abstract Vector3[] AnimalScales { get; }
    public abstract Vector2[] AnimalColliderSize { get; }
    public abstract Vector2[] AnimalColliderOffset { get; }

    // Animals whose idle animation plays a sound
    public virtual string[] AnimalsIdleSounds
    {
        get { return new string[0]; }
    }

    public virtual float[] LayersSpeedMultiplier
    {
        get { return _layersSpeedMultiplier; }
    }

    public abstract float GetXOffset();
    protected abstract float FirstAnimalShift();
    public abstract float GetPrevLocationMoveValue();
    public abstract float GetNextLocationOffset();

    public virtual float GetFairOffset()
    {
        return _fairOffset;
    }

    public virtual string FixAnimalName(int animalIndex, string animalName)
    {
        return animalName;
    }

    #endregion

    #region Init / Reset

    public void Init(Area areaID, BaseAreaMenuUIView areaUI, AreaSite site, int activeAnimalIndex = 0, bool isInFair = false)
    {
        _areaID = areaID;
        _areaUI = areaUI;
        _site = site;
        _activeAnimalIndex = activeAnimalIndex;
        _isInFair = false;
        _isScrolling = false;

        gameObject.SetActive(true);

        _areaAnimals.Init(areaID);
        _areaAnimals.OnAnimalClickedCallback = OnAnimalClicked;

        _layersManager.OnScrolledToNewAnimal = OnLayersScrolledToNewAnimal;
        _layersManager.OnScrolledToFairFinished = OnLayersScrolledToFair;
        _layersManager.OnScrolledToPrevLocation = OnLayersScrolledToPrevLocation;
        _layersManager.OnScrolledToNextLocation = OnLayersScrolledToNextLocation;

        if (_site == AreaSite.MainMenu)
        {
            _areaAnimals.ShowMainAnimalDummy();
            _runAwayAnimals.ShowDummies();
        }
    }

    public void SetInitAreaPosition()
    {
        transform.localPosition = new Vector3(-FirstAnimalShift(), 0, 0);
    }

    public void SetAreaActive()
    {
        gameObject.SetActive(true);
        EnvironmentManager.SetCurrentArea(_areaID);
        EnvironmentManager.SetLastAnimalIndex(_activeAnimalIndex);
        EnvironmentManager.SetIsInFair(false);
    }

    public void PrepareAsBorderArea()
    {
        gameObject.SetActive(true);
        _layersManager.LoadLocationLayers(_areaID, true, null);
    }

    public void ResetArea()
    {
        transform.DOKill(false);
        _layersManager.ResetLayersPositions();
        _layersManager.DestroyLocationLayers();
        _areaAnimals.RemoveAnimals();
        _areaAnimals.ShowMainAnimalDummy();
        _runAwayAnimals.DestroyAnimals();
        _runAwayAnimals.ShowDummies();

        if (_isInFair)
        {
            _fair.SetFairInactive();
        }

        onScrolledToPrevArea = null;
        onScrolledToNextArea = null;
        needCreatePrevArea = null;
        showUIButtons = null;
        onScrolledToFair = null;
        onLocationUnlocked = null;
        onScrolledToNewAnimal = null;

        _areaUI = null;
        _activeAnimalIndex = 0;
        _fairLoaded = false;
        _isInFair = false;
        _isScrolling = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    #endregion

    #region Getters

    public Area GetAreaID()
    {
        return _areaID;
    }

    public string GetCurrentAnimalName()
    {
        return FixAnimalName(_activeAnimalIndex, AnimalNames[_activeAnimalIndex]);
    }

    public Transform GetPrevAreaAnchor()
    {
        return _prevAreaAnchor;
    }

    public Transform GetNextAreaAnchor()
    {
        return _nextAreaAnchor;
    }

    public bool IsScrollingInProgress()
    {
        return _isScrolling;
    }

    public bool IsAreaTutorialActive()
    {
        return _site == AreaSite.Location && !_isInFair && GuidedTutorial.IsGuidedExperienceActiveForAnimal(_activeAnimalIndex);
    }

    #endregion

    #region Main menu

    public void LoadMainMenuLayers(Action onLayersLoaded, bool loadAsync)
    {
        _layersManager.LoadMainMenuLayers(_areaID, loadAsync, onLayersLoaded);
    }

    public void CreateMainMenuAnimal(Action onAnimalCreated, bool inNextFrame)
    {
        _areaAnimals.CreateMainAnimal(onAnimalCreated, inNextFrame);
    }

    public void CreateMainMenuWithAnimals(Action onMenuCreated)
    {
        LoadMainMenuLayers(() =>
        {
            CreateMainMenuAnimal(() => _runAwayAnimals.CreateAnimals(onMenuCreated), true);
        }, true);
    }

    public void StartMainMenuAnimalsAnimation()
    {
        _areaAnimals.PlayMainAnimalIdleAnimation();
        _runAwayAnimals.PlayIdleAnimations();
    }

    public void StopMainMenuAnimalsAnimation()
    {
        _areaAnimals.StopMainAnimalAnimation();
        _runAwayAnimals.StopAnimations();
    }

    public void ShiftMainMenuLayers(float value)
    {
        _layersManager.ShiftMainMenuLayers(value);
    }

    public void SetLayersToDefaultPosition(float time = 0f)
    {
        _layersManager.SetLayersToDefaultPosition(time);
    }

    public void OnAreaSelected()
    {
        _runAwayAnimals.RunAnimalsAway();
    }

    public void ShiftAreaForFirstAnimal(bool animated)
    {
        float posX = transform.localPosition.x - FirstAnimalShift();

        if (animated)
        {
            transform.DOLocalMoveX(posX, ShiftForFirstAnimalTime).SetEase(Ease.InOutSine);
        }
        else
        {
            transform.localPosition = new Vector3(posX, transform.localPosition.y, transform.localPosition.z);
        }
    }

    public void HideMainAnimalDummy()
    {
        _areaAnimals.ShowMainAnimalDummy(false);
    }

    public void HideRunAwayAnimalsDummies()
    {
        _runAwayAnimals.HideDummies();
    }

    #endregion

    #region Location

    public void LoadLocationLayers(Action onLayersLoaded, bool loadAsync)
    {
        _layersManager.LoadLocationLayers(_areaID, loadAsync, onLayersLoaded);
    }

    public void CreateLocationAnimal(int animalIndex, Action onAnimalCreated)
    {
        _activeAnimalIndex = animalIndex;
        _areaAnimals.CreateLocationAnimal(animalIndex, onAnimalCreated);
    }

    public void OnAnimalReady()
    {
        _areaAnimals.SetAnimalActive(_activeAnimalIndex);
        _areaAnimals.CreateAnimalsAround(_activeAnimalIndex, null);
    }

    public void ScrollAreaToAnimal(int animalIndex)
    {
        _activeAnimalIndex = animalIndex;
        _isScrolling = true;
        _layersManager.ScrollToAnimal(animalIndex, false);
    }

    public void OnAreaSignHided()
    {
        if (IsAreaTutorialActive() && _activeAnimalIndex == 0)
        {
            _areaAnimals.ShowTapHintOnMainAnimal();
        }
    }

    public void LoadFair()
    {
        _fairLoaded = true;
        _fair.Init(_areaID);
        _fair.UpdateLocks();
        _fair.LoadLayers(true, null);
    }

    public void MoveToFair(bool isAnimated, Action callback)
    {
        if (_isInFair || _isScrolling)
        {
            return;
        }

        _onMovedToFair = callback;
        _isScrolling = true;
        StopIdleSoundOfActiveAnimal();
        if (!_fairLoaded)
        {
            LoadFair();
        }

        // the fair lies after the last animal: leaving it to the left brings the kid back to that animal
        int animalsToSkip = BaseAreaAnimals.AnimalsCountInArea - 1 - _activeAnimalIndex;
        _activeAnimalIndex = BaseAreaAnimals.AnimalsCountInArea - 1;
        _layersManager.ScrollToFair(animalsToSkip, isAnimated);
    }

    public void MoveRight()
    {
        if (_isScrolling)
        {
            return;
        }

        if (_isInFair)
        {
            _isScrolling = true;
            _fair.SetFairInactive();
            CallIfNotNull(showUIButtons, false);
            _layersManager.MoveToNextLocationFromFair();
        }
        else if (_activeAnimalIndex == BaseAreaAnimals.AnimalsCountInArea - 1)
        {
            MoveToFair(true, null);
        }
        else
        {
            _isScrolling = true;
            StopIdleSoundOfActiveAnimal();
            _areaAnimals.StopAnimalAnimation(_activeAnimalIndex);
            _activeAnimalIndex++;
            _layersManager.MoveRight();
        }
    }

    public void MoveLeft()
    {
        if (_isScrolling)
        {
            return;
        }

        _isScrolling = true;

        if (_isInFair)
        {
            _fair.SetFairInactive();
            _layersManager.MoveLeftFromFair();
        }
        else if (_activeAnimalIndex == 0)
        {
            StopIdleSoundOfActiveAnimal();
            CallIfNotNull(showUIButtons, false);
            if (needCreatePrevArea != null)
            {
                needCreatePrevArea();
            }
            _layersManager.MoveToPrevLocation();
        }
        else
        {
            StopIdleSoundOfActiveAnimal();
            _areaAnimals.StopAnimalAnimation(_activeAnimalIndex);
            _activeAnimalIndex--;
            _layersManager.MoveLeft();
        }
    }

    #endregion

    #region Handlers

    private void OnLayersScrolledToNewAnimal()
    {
        _isScrolling = false;

        if (_isInFair)
        {
            _isInFair = false;
            if (_areaUI != null)
            {
                _areaUI.SetArrowMode(false);
            }
        }

        EnvironmentManager.SetLastAnimalIndex(_activeAnimalIndex);
        EnvironmentManager.SetIsInFair(false);

        _areaAnimals.CreateLocationAnimal(_activeAnimalIndex, () =>
        {
            _areaAnimals.SetAnimalActive(_activeAnimalIndex);
            _areaAnimals.CreateAnimalsAround(_activeAnimalIndex, null);
        });

        if (_areaUI != null)
        {
            _areaUI.UpdateAreaData(_areaID, _activeAnimalIndex, GetCurrentAnimalName());
        }

        if (onScrolledToNewAnimal != null)
        {
            onScrolledToNewAnimal();
        }
    }

    private void OnLayersScrolledToFair()
    {
        _isScrolling = false;
        _isInFair = true;
        EnvironmentManager.SetIsInFair(true);

        _fair.SetFairActive(_areaUI);
        if (_areaUI != null)
        {
            _areaUI.SetArrowMode(true);
        }

        if (onScrolledToFair != null)
        {
            onScrolledToFair();
        }

        if (_onMovedToFair != null)
        {
            Action onMoved = _onMovedToFair;
            _onMovedToFair = null;
            onMoved();
        }
    }

    private void OnLayersScrolledToPrevLocation()
    {
        _isScrolling = false;
        if (onScrolledToPrevArea != null)
        {
            onScrolledToPrevArea();
        }
    }

    private void OnLayersScrolledToNextLocation()
    {
        _isScrolling = false;
        if (onScrolledToNextArea != null)
        {
            onScrolledToNextArea();
        }
    }

    private void OnAnimalClicked(int animationIndex, bool wasClickEmulated)
    {
        if (_areaUI == null)
        {
            return;
        }

        bool tutorialWasActive = IsAreaTutorialActive();
        GuidedTutorial.CheckIncreaseGuidedExperience(_activeAnimalIndex, animationIndex);
        // the next touch plays the next action once this one is over (the last one leaves the animal still)
        _areaAnimals.MakeAnimalClickable(_activeAnimalIndex, true);

        if (animationIndex == BaseAnimalItem.TotalAnimalActionsCount - 1)
        {
            _areaUI.dispatcher.Dispatch(ChallengeEvent.AnimalViewed,
                new ChallengesPayloads.ChallengeAnimalView(_areaID, _activeAnimalIndex));
            _areaUI.dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

            // the free animal of a locked area has been seen: offer to unlock the rest
            if (Config.IsAreaLocked(_areaID))
            {
                OfferNotificationView.ShowPopup(onLocationUnlocked);
            }
        }

        if (tutorialWasActive && !IsAreaTutorialActive())
        {
            _areaUI.SetUIEnabled(true);
        }
    }

    #endregion

    private void StopIdleSoundOfActiveAnimal()
    {
        if (Array.IndexOf(AnimalsIdleSounds, AnimalNames[_activeAnimalIndex]) != -1)
        {
            SoundService.StopSoundEffectByID(0, true);
        }
    }

    private static void CallIfNotNull(Action<bool> callback, bool value)
    {
        if (callback != null)
        {
            callback(value);
        }
    }
}
