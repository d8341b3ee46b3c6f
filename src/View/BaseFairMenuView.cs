/*
 * Runs an area's fair screen: it loads the background layer meshes, builds and animates the animal
 * armatures, turns touches into mini-game or offline-activity entry, and plays the first-visit
 * tutorial sound and guided hint. Init must run before LoadLayers, because the mesh path is built
 * from the stored area. The first SetFairActive call does one-time setup, and later calls only
 * resume the idle animations. SetFairInactive pauses them and CloseView tears them down. Touch
 * handlers check the _enteringToMinigame and _enteringToOffline flags and the popup system's state
 * before acting, and mini-game choices leave through the view dispatcher as
 * FairMenuEvent.MiniGameSelected.
 */
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Velterel.Constants;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Model;
using Velterel.Service;
using UnityEngine;
using Velterel.View.Components;
using Velterel.View.Utils;

namespace Velterel.View
{
    public class BaseFairMenuView : BaseView, IClosable
    {
        /// <summary>
        /// SetEventHandlers reads the five *Button targets without null checks; the tent,
        /// instruments, boot, wheel and mole hole are optional and reuse the same handlers.
        /// </summary>
        [SerializeField] private TouchDispatcher _offlineButton;
        [SerializeField] private TouchDispatcher _triviaButton;
        [SerializeField] private TouchDispatcher _triviaTent;
        [SerializeField] private TouchDispatcher _musicButton;
        [SerializeField] private TouchDispatcher _musicInstruments;
        [SerializeField] private TouchDispatcher _matchButton;
        [SerializeField] private TouchDispatcher _matchBoot;
        [SerializeField] private TouchDispatcher _memoButton;
        [SerializeField] private TouchDispatcher _memoWheel;
        [SerializeField] private TouchDispatcher _moleHole;
        /// <summary>
        /// Its armature is created on each mole tap, not during the bulk animal build.
        /// </summary>
        [SerializeField] private ArmatureContainer _moleArmatureContainer;

        /// <summary>
        /// Its active child ArmatureContainers become the fair animals; its dummies are hidden only
        /// after every armature exists.
        /// </summary>
        [SerializeField] private MenuAnimationsContainer _animationsContainers;
        /// <summary>
        /// Containers outside _animationsContainers, appended to the same animations list.
        /// </summary>
        [SerializeField] private List<ArmatureContainer> _extraArmatureContainers;
        /// <summary>
        /// Indexed by the integer value of each MiniGame; enum values at or beyond the list length
        /// have no overlay and are skipped.
        /// </summary>
        [SerializeField] private List<Transform> _minigamesLockedOverlays;
        /// <summary>
        /// Deactivated by CheckAnimalsToHide on screens narrower than a 1.6 ratio.
        /// </summary>
        [SerializeField] private List<GameObject> _animalsToHide;

        /// <summary>
        /// Position indexes whose animals are already built; ActivateCurrentLocationAnimals exits
        /// at once for any index listed here.
        /// </summary>
        private List<int> _activatedAnimalsIndexes = new List<int>();

        /// <summary>
        /// Key into _activatedAnimalsIndexes; this class only reads it, so it keeps its default of
        /// 0 here.
        /// </summary>
        private int _currentPositionIndex;

        /// <summary>
        /// UI view from SetFairActive, used for the right-arrow highlight and as parent of the
        /// parental gate; cleared in CloseView.
        /// </summary>
        private BaseAreaMenuUIView _viewUI;

        /// <summary>
        /// When true, ProceedToOfflineIntro opens the offline popup even without isUnlockedAlready.
        /// </summary>
        private bool _waitingTillSuccessPopupClosed;

        private TutorialCheckerView _tutorialChecker;
        private ParticleSystem _sparksParticleSystem;
        /// <summary>
        /// Set by the first SetFairActive, so later calls skip the one-time setup.
        /// </summary>
        private bool _wasInited;

        [SerializeField]
        private MeshFilter[] _fairLayers;

        /// <summary>
        /// Resource names of the four layer meshes, in the same order as _fairLayers.
        /// </summary>
        private string[] LayersNames = { "combined_back_1", "combined_back_2", "combined_back_3", "combined_front" };

        private Area _currentAreaId;

        /// <summary>
        /// Run once the armatures are built and playing Idle.
        /// </summary>
        private System.Action _onAnimalsCreated;

        /// <summary>
        /// Set when a touch starts entering the offline activity; cleared by SetFairActive, by a
        /// failed parental gate, or two seconds after the offline popup opens.
        /// </summary>
        private bool _enteringToOffline;
        /// <summary>
        /// Set when a mini-game touch is accepted and cleared only by SetFairActive, so every
        /// further mini-game touch is ignored until then.
        /// </summary>
        private bool _enteringToMinigame;

        /// <summary>
        /// Always returns true, with no cleanup of its own.
        /// </summary>
        bool IClosable.Close()
        {
            return true;
        }

        /// <summary>
        /// Shows a lock overlay over each mini-game while the pack is unbought. Example: unbought,
        /// so Trivia's overlay is shown; Musical and Offline always stay hidden; once bought, every
        /// overlay is hidden.
        /// </summary>
        public void UpdateLocks()
        {
            CheckAnimalsToHide();
            
            if (_minigamesLockedOverlays != null)
            {
                // Enum values are cast to int and used directly as overlay indexes.
                MiniGame[] values = System.Enum.GetValues(typeof(MiniGame)) as MiniGame[];
                foreach (MiniGame miniGame in values)
                {
                    int miniGameId = (int)miniGame;
                    bool canActivate = !PurchasesModel.WasPackBought();
                    if (_minigamesLockedOverlays.Count > miniGameId)
                    {
                        if (miniGame == MiniGame.Musical || miniGame == MiniGame.Offline)
                        {
                            canActivate = false;
                        }
                        _minigamesLockedOverlays[miniGameId].gameObject.SetActive(canActivate);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches each created armature from WorldClock, stops it and destroys it, then destroys
        /// this GameObject.
        /// </summary>
        public override void CloseView(object parameters)
        {
            base.CloseView(parameters);
            _viewUI = null;
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations[i].WasAnimalCreated())
                {
                    WorldClock.Clock.Remove(animations[i].Armature);
                    animations[i].Animation.Stop();
                    animations[i].DestroyArmature();
                }
            }
            // Nulling the list means RunAnimation and SetFairInactive can no longer be called on
            // this view.
            animations = null;
            Destroy(gameObject);
        }

        /// <summary>
        /// Unregisters this view from the popup system's shown list.
        /// </summary>
        private void OnHomeButtonClick()
        {
            PopupSystem.Instance.RemovePopupFromShown(this);
        }

        /// <summary>
        /// Clears both entering flags on every call. The first call builds animals, wires touches,
        /// logs the visit and may start the tutorial sound; later calls only restart Idle. Each
        /// call rechecks the guided tutorial after 0.5 s.
        /// </summary>
        public void SetFairActive(BaseViewUI viewUI, System.Action onAnimalsCreated = null)
        {
            _enteringToOffline = false;
            _enteringToMinigame = false;
            if (!_wasInited)
            {
                PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
                PopupSystem.Instance.CheckFreezedPopups();
                _onAnimalsCreated = onAnimalsCreated;
                _wasInited = true;
                // Reset so the guided hint can be shown once after this setup.
                _guidedExperienceInited = false;
                _viewUI = (BaseAreaMenuUIView) viewUI;
                // StartCoroutine runs the coroutine synchronously up to its first yield, so the
                // animations list is assigned before SetFairActive returns.
                StartCoroutine(ActivateCurrentLocationAnimals());

                AnalyticsService.Log("OpenFairMenu", string.Empty, string.Empty);

                SetEventHandlers();
                CheckGuidedExperience(0.5f);
                if (!UsersModel.WasFairTutorialHeard)
                {
                    // Kept in a field so SetFairInactive can stop it.
                    _tutorialCoroutine = PlayFairTutorialSound();
                    StartCoroutine(_tutorialCoroutine);
                }
                return;
            }
            RunAnimation();
            CheckGuidedExperience(0.5f);
        }

        /// <summary>
        /// The heard flag is set before playback, so stopping the coroutine partway through still
        /// counts as heard. Each clip waits its returned length; after both, the first fair visit
        /// is marked complete and user data is saved.
        /// </summary>
        private IEnumerator PlayFairTutorialSound()
        {
            UsersModel.WasFairTutorialHeard = true;
            float length = SoundService.PlayLocalizedSound("Fair/sfx_Fair_tutorial1");
            yield return new WaitForSeconds(length);
            length = SoundService.PlayLocalizedSound("Fair/sfx_Fair_tutorial2");
            yield return new WaitForSeconds(length);
            UsersModel.FirstFairComplete();
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
        }

        /// <summary>
        /// A positive delay defers the check through DelayCallManager; zero or a negative delay
        /// runs it immediately.
        /// </summary>
        private void CheckGuidedExperience(float delay = 0)
        {
            if (delay > 0)
            {
                DelayCallManager.Instance.DelayMethodCall(CheckGuidedExperienceLogic, delay);
            }
            else
            {
                CheckGuidedExperienceLogic();
            }
        }

        /// <summary>
        /// Completed does nothing, and RightArrowHighlight highlights the UI arrow on every call.
        /// Any other step shows a looping hint once per setup, marks Started as passed and saves.
        /// </summary>
        private void CheckGuidedExperienceLogic()
        {
            GuidedTutorialEnum step = GuidedTutorial.GetFairGuidedTutorialStep();
            if (step == GuidedTutorialEnum.Completed)
            {
                return;
            }
            if (step == GuidedTutorialEnum.RightArrowHighlight)
            {
                _viewUI.HighLightRightArrow();
                return;
            }
            if (_guidedExperienceInited)
            {
                return;
            }
            _guidedExperienceInited = true;
            Transform targetMiniGame = null;
            // Steps not listed here leave targetMiniGame null when the hint is shown.
            switch (step)
            {
                case GuidedTutorialEnum.MusicalBand:
                    targetMiniGame = _musicalIcon;
                    break;
                case GuidedTutorialEnum.MemoTest:
                    targetMiniGame = _memoIcon;
                    break;
                case GuidedTutorialEnum.MatchIT:
                    targetMiniGame = _matchItIcon;
                    break;
                case GuidedTutorialEnum.Trivia:
                    targetMiniGame = _triviaIcon;
                    break;
                case GuidedTutorialEnum.OfflineActivity:
                    targetMiniGame = _offlineIcon;
                    break;
            }
            SimpleTutorialUtil.ShowHintForActiveAnimal(targetMiniGame, 
                loopAnimation:true);
            GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.Started);
            // The mediator forwards SaveUserData to the application dispatcher.
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
            ProfilerUtils.Log("CheckGuidedExperienceLogic", 2, 100);
        }

        /// <summary>
        /// Stops each created armature on the first Idle frame, so RunAnimation can restart it;
        /// also stops an unfinished tutorial sound.
        /// </summary>
        public void SetFairInactive()
        {
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations[i].WasAnimalCreated())
                {
                    animations[i].StopAnimation();
                    animations[i].GoFirstFrame("Idle");
                }
            }
            if (_tutorialCoroutine != null)
            {
                StopCoroutine(_tutorialCoroutine);
                _tutorialCoroutine = null;
            }
        }

        /// <summary>
        /// Handlers are assigned, not added, so repeat calls replace them instead of stacking them.
        /// </summary>
        private void SetEventHandlers()
        {
            _offlineButton.OnTouchUp = OnOfflineButton;
            _triviaButton.OnTouchUp = OnTriviaButton;
            _matchButton.OnTouchUp = OnMatchButton;
            _musicButton.OnTouchUp = OnMusicButton;
            _memoButton.OnTouchUp = OnMemoButton;
            
            if (_moleHole != null)
            {
                _moleHole.OnTouchUp = OnMoleHoleClicked;
            }
            if (_triviaTent != null)
            {
                _triviaTent.OnTouchUp = OnTriviaButton;
            }
            if (_musicInstruments != null)
            {
                _musicInstruments.OnTouchUp = OnMusicButton;
            }
            if (_matchBoot != null)
            {
                _matchBoot.OnTouchUp = OnMatchButton;
            }
            if (_memoWheel != null)
            {
                _memoWheel.OnTouchUp = OnMemoButton;
            }
        }

        /// <summary>
        /// Builds the armatures once per position index. It collects the containers, creates each
        /// active one on its own frame, hides the dummies, starts Idle on all created ones, records
        /// the index and runs the callback.
        /// </summary>
        private IEnumerator ActivateCurrentLocationAnimals()
        {
            if (_activatedAnimalsIndexes.Contains(_currentPositionIndex))
            {
                yield break;
            }

            int i;

            // By default GetComponentsInChildren returns only active components.
            ArmatureContainer[] tempAnimations = _animationsContainers
                .GetComponentsInChildren<ArmatureContainer>();

            animations = new List<ArmatureContainer>(); 


            for (i = 0; i < tempAnimations.Length; i++)
            {
                animations.Add(tempAnimations[i]);
            }

            if (_extraArmatureContainers != null)
            {
                for (i = 0; i < _extraArmatureContainers.Count; i++)
                {
                    animations.Add(_extraArmatureContainers[i]);
                }
            }

            // Inactive containers are skipped, so WasAnimalCreated stays false for them and later
            // loops ignore them.
            for (i = 0; i < animations.Count; i++)
            {
                if(animations[i].gameObject.activeInHierarchy)
                {
                    animations[i].CreateSelectedArmature();
                    animations[i].Armature.GoFirstFrame("Idle");
                    // Yields one frame after each armature, so creation is spread over as many
                    // frames as there are active animals.
                    yield return new WaitForEndOfFrame();
                }
            }

            _animationsContainers.HideDummies();

            for (i = 0; i < animations.Count; i++)
            {
                if (animations[i].WasAnimalCreated())
                {
                    animations[i].GotoAndPlay("Idle");
                }
            }

            // Recorded only after the full build, so a second call for the same index returns at
            // its first check.
            _activatedAnimalsIndexes.Add(_currentPositionIndex);

            if (_onAnimalsCreated != null)
            {
                _onAnimalsCreated();
            }
        }

        /// <summary>
        /// Restarts Idle on every created armature; it relies on animations already being built.
        /// </summary>
        public void RunAnimation()
        {
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations[i].WasAnimalCreated())
                {
                    animations[i].GotoAndPlay("Idle");
                }
            }
        }

        /// <summary>
        /// Attaches a tutorial checker to the music button for STEP_OPEN_MUSICBAND at progress 0;
        /// its custom effect spawns sparks on that button.
        /// </summary>
        private void AddTutorialChecker()
        {
            _tutorialChecker = _musicButton.gameObject.AddComponent<TutorialCheckerView>();
            _tutorialChecker.TargetTutorialStepId = StepsTutorialModel.STEP_OPEN_MUSICBAND;
            _tutorialChecker.TargetTutorialStepProgress = 0;
            _tutorialChecker.SetCustomEffectCallback(delegate ()
            {
                ShowParticleEffectForTutorial();
            });
            _tutorialChecker.Check();
        }

        /// <summary>
        /// Instantiates the sparks under the music button and shifts them 3 units along negative z.
        /// </summary>
        private void ShowParticleEffectForTutorial()
        {
            _sparksParticleSystem =
                ViewUtil.Instantinate<ParticleSystem>(GamePrefabPathes.SparksParticleSystem, _musicButton.transform);
            _sparksParticleSystem.transform.Translate(0, 0, -3);
        }

        /// <summary>
        /// Blocked only while a popup or blocker is showing. On a valid tap it bumps the icon and
        /// opens a parental gate, and the offline intro is reached only through that gate.
        /// </summary>
        private void OnOfflineButton(object data)
        {
            if (PopupSystem.Instance.IsPopupShow() || PopupSystem.Instance.IsBlockerCreated())
            {
                return;
            }
            _enteringToOffline = true;
            OnButtonClicked();

            TweensUtil.DoBump(_offlineIcon, null);
            if (_offlineIconShadow != null && _offlineIconShadow.gameObject.activeInHierarchy)
            {
                TweensUtil.DoBump(_offlineIconShadow, null);
            }

            ParentalGate parentalGate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, _viewUI.transform);
            // A full-screen blocker is added for either result. On failure it is removed again and
            // the offline flag is cleared, so the button works again.
            parentalGate.OnFinished = delegate(bool result)
            {
                PopupSystem.Instance.AddFullScreenRaycastBlocker();
                if (result)
                {
                    ProceedToOfflineIntro(true);
                }
                else
                {
                    PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
                    AnalyticsService.Log("ParentalGateFailed", "IntroOfflinePopupViewTarget", string.Empty);
                    _enteringToOffline = false;
                }
            };
        }

        /// <summary>
        /// Like the other mini-game handlers, it refuses while another entry is under way or a
        /// popup or blocker is up. It then bumps the icon, unregisters this view from the popup
        /// system and dispatches the choice for the current area.
        /// </summary>
        private void OnTriviaButton(object data)
        {
            if (_enteringToMinigame || _enteringToOffline || PopupSystem.Instance.IsPopupShow() || PopupSystem.Instance.IsBlockerCreated())
            {
                return;
            }
            _enteringToMinigame = true;
            OnButtonClicked();

            TweensUtil.DoBump(_triviaIcon, null);
            if (_triviaIconShadow != null && _triviaIconShadow.gameObject.activeInHierarchy)
            {
                TweensUtil.DoBump(_triviaIconShadow, null);
            }

            PopupSystem.Instance.RemovePopupFromShown(this);
            AnalyticsService.Log("OpenTrivia", string.Empty, string.Empty);
            // Cleared so the trivia sound can play again on entry.
            Config.WasTriviaSoundPlayed = false;
            dispatcher.Dispatch(FairMenuEvent.MiniGameSelected
                , new OpenMiniGame(MiniGame.Trivia, EnvironmentManager.GetCurrentArea()));
        }


        /// <summary>
        /// Unlike the others, it has no shadow bump, and it notifies the tutorial checker after
        /// dispatching.
        /// </summary>
        private void OnMusicButton(object data)
        {
            if (_enteringToMinigame || _enteringToOffline || PopupSystem.Instance.IsPopupShow() || PopupSystem.Instance.IsBlockerCreated())
            {
                return;
            }
            _enteringToMinigame = true;
            OnButtonClicked();

            TweensUtil.DoBump(_musicalIcon, null);

            PopupSystem.Instance.RemovePopupFromShown(this);
            AnalyticsService.Log("OpenMusicalActivity", string.Empty, string.Empty);
            dispatcher.Dispatch(FairMenuEvent.MiniGameSelected
                , new OpenMiniGame(MiniGame.Musical, EnvironmentManager.GetCurrentArea()));
            if (_tutorialChecker != null)
            {
                _tutorialChecker.TutorialStepTriggered();
            }
        }

        private void OnMatchButton(object data)
        {
            if (_enteringToMinigame || _enteringToOffline || PopupSystem.Instance.IsPopupShow() || PopupSystem.Instance.IsBlockerCreated())
            {
                return;
            }
            _enteringToMinigame = true;
            OnButtonClicked();

            TweensUtil.DoBump(_matchItIcon, null);
            if (_matchItIconShadow != null && _matchItIconShadow.gameObject.activeInHierarchy)
            {
                TweensUtil.DoBump(_matchItIconShadow, null);
            }

            PopupSystem.Instance.RemovePopupFromShown(this);
            AnalyticsService.Log("OpenMatchIt", string.Empty, string.Empty);
            dispatcher.Dispatch(FairMenuEvent.MiniGameSelected
                , new OpenMiniGame(MiniGame.MatchIt, EnvironmentManager.GetCurrentArea()));
        }

        private void OnMemoButton(object data)
        {
            if (_enteringToMinigame || _enteringToOffline || PopupSystem.Instance.IsPopupShow() || PopupSystem.Instance.IsBlockerCreated())
            {
                return;
            }
            _enteringToMinigame = true;
            OnButtonClicked();

            TweensUtil.DoBump(_memoIcon, null);
            if (_memoIconShadow != null && _memoIconShadow.gameObject.activeInHierarchy)
            {
                TweensUtil.DoBump(_memoIconShadow, null);
            }

            PopupSystem.Instance.RemovePopupFromShown(this);
            AnalyticsService.Log("OpenMemotest", string.Empty, string.Empty);
            dispatcher.Dispatch(FairMenuEvent.MiniGameSelected
                , new OpenMiniGame(MiniGame.Memotest, EnvironmentManager.GetCurrentArea()));
        }

        /// <summary>
        /// A true argument comes from a passed parental gate. The mediator calls it with false,
        /// which takes effect only while _waitingTillSuccessPopupClosed is set.
        /// </summary>
        public void ProceedToOfflineIntro(bool isUnlockedAlready = false)
        {
            if (isUnlockedAlready || _waitingTillSuccessPopupClosed)
            {
                AnalyticsService.Log("ParentalGatePassed", "IntroOfflinePopupViewTarget", string.Empty);
                PopupSystem.Instance.Show(PopupType.IntroOffline, null, null, true, true);
                AnalyticsService.Log("OpenOfflineActivityPopup", string.Empty, string.Empty);
                StartCoroutine(ResetEnteringToOfflineFlag());
            }
        }

        /// <summary>
        /// Keeps the offline button locked for two seconds after the intro popup is shown.
        /// </summary>
        IEnumerator ResetEnteringToOfflineFlag()
        {
            yield return new WaitForSeconds(2);
            _enteringToOffline = false;
            ProfilerUtils.Log("ResetEnteringToOfflineFlag", 0, 100);
        }

        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so the clip is sfx_ui_tab_select_01
        /// or sfx_ui_tab_select_02.
        /// </summary>
        private void OnButtonClicked()
        {
            SoundService.PlaySound("sfx_ui_tab_select_0" + Random.Range(1, 3), SoundService.SoundType.SFX, -1);
        }


        /// <summary>
        /// Also unregisters from the popup system when the object is destroyed without CloseView.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            PopupSystem.Instance.RemovePopupFromShown(this);
        }

        public void Init(Area currentAreaId)
        {
            _currentAreaId = currentAreaId;
        }

        /// <summary>
        /// Runs the layer load as a coroutine on this component.
        /// </summary>
        public void LoadLayers(bool asyncLoad, System.Action onLayersLoaded)
        {
            StartCoroutine(LoadLayersCoroutine(asyncLoad, onLayersLoaded));
        }

        /// <summary>
        /// Path example: the area value's name followed by "Location/Fair/" under "Meshes/", then
        /// each name from LayersNames.
        /// </summary>
        private IEnumerator LoadLayersCoroutine(bool asyncLoad, System.Action onLayersLoaded)
        {
            Mesh meshAsset = null;

            string path = "Meshes/" + _currentAreaId + "Location/Fair/";
            // Four passes, one per entry of _fairLayers and LayersNames; both must hold at least
            // four items.
            for (int i = 0; i < 0x4; i++)
            {
                // Only empty meshes are loaded, so meshes already filled are kept. A missing
                // resource leaves the layer unchanged.
                if (_fairLayers[i].mesh.vertexCount == 0)
                {
                    meshAsset = Resources.Load<Mesh>(path + LayersNames[i]);
                    if (meshAsset != null)
                    {
                        _fairLayers[i].mesh = meshAsset;
                    }

                    // With asyncLoad, each loaded layer takes a frame. Without it, nothing yields,
                    // so onLayersLoaded runs before LoadLayers returns.
                    if (asyncLoad)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            if (onLayersLoaded != null)
            {
                onLayersLoaded();
            }
        }

        /// <summary>
        /// Blocks new mole taps while its Action1 animation plays.
        /// </summary>
        private bool canClickOnMole = true;

        private void OnMoleHoleClicked(object data)
        {
            if(!canClickOnMole) return;
            canClickOnMole = false;
            SoundService.PlaySound("AnimalsSFX/Forest/s_forest_mole_sniff");
            _moleArmatureContainer.CreateSelectedArmature();
            _moleArmatureContainer.Animation.GotoAndPlay("Action1");
            // The handler replaces itself with an empty one, so it runs once per tap and then
            // reopens taps.
            _moleArmatureContainer.Animation.OnComplete = () =>
            {
                _moleArmatureContainer.Animation.OnComplete = () =>
                {
                };
                canClickOnMole = true;
            };
        }

        /// <summary>
        /// Example: 1024x768 gives 1.33, below 1.6, so the listed animals are hidden; 1920x1080
        /// gives 1.78 and keeps them. It never re-enables them.
        /// </summary>
        private void CheckAnimalsToHide()
        {
            int width = Screen.width;
            int height = Screen.height;
            float widthHeightRatio = (float)width / (float)height;
            float widthHeightRatioRounded = (float) System.Math.Round(widthHeightRatio, 2);
            if (widthHeightRatioRounded < 1.6f)
            {
                for (int i = 0; i < _animalsToHide.Count; i++)
                {
                    _animalsToHide[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Icons are bumped on tap and serve as the guided-hint targets.
        /// </summary>
        [SerializeField]
        private Transform _musicalIcon;

        [SerializeField]
        private Transform _offlineIcon;

        [SerializeField]
        private Transform _memoIcon;

        [SerializeField]
        private Transform _triviaIcon;

        [SerializeField]
        private Transform _matchItIcon;

        /// <summary>
        /// Shadows are bumped only when assigned and active in the hierarchy.
        /// </summary>
        [SerializeField]
        private Transform _offlineIconShadow;

        [SerializeField]
        private Transform _memoIconShadow;

        [SerializeField]
        private Transform _triviaIconShadow;

        [SerializeField]
        private Transform _matchItIconShadow;

        /// <summary>
        /// True once the guided hint has been shown since the last first-time setup.
        /// </summary>
        private bool _guidedExperienceInited;

        private IEnumerator _tutorialCoroutine;
        /// <summary>
        /// Filled by ActivateCurrentLocationAnimals; null before that and after CloseView.
        /// </summary>
        private List<ArmatureContainer> animations;
    }
}
