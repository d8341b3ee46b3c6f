/*
 * Runs the trivia mini-game screen: each round places the model's animals on pedestals, plays the
 * name or sound of the correct one, and lets the player tap an animal. Taps enter through
 * TouchDispatcher colliders in OnClick, leave as an AnimalClicked event, and come back from the
 * model through OnAnimalClickedResult; model events also start rounds and end the game. _canClick
 * gates input and is turned on only once the prompt has played, and _isShowRound blocks taps while
 * the new-difficulty popup is up. Update runs a repeating hint timer.
 */
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Core;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Display;
using System;
using System.Collections;

namespace Velterel.View
{
    public class TriviaView : BaseMiniGameView
    {
        [SerializeField]
        private GameObject[] _pedestals;
        [SerializeField]
        private GameObject[] _animalsAnchors;
        [SerializeField]
        private Transform _backgroundContainer;
        [SerializeField]
        private ArmatureContainer[] _animationsContainers;
        [SerializeField]
        private TouchDispatcher[] _colliders;
        [SerializeField]
        private GameObject _shadow;
        /// <summary>
        /// Maps the number of animals in a round to the 1-based pedestal numbers used; pedestal n
        /// is index n-1 in the pedestal, animation container and collider arrays. Only counts 2 to
        /// 6 are filled in, so any other count throws on lookup.
        /// </summary>
        private Dictionary<int, int[]> pedistalsConfig = new Dictionary<int, int[]>();

        private bool _canClick;
        private bool _isShowRound;
        private string _clickedAnimal;
        private List<ArmatureContainer> _createdAnimals = new List<ArmatureContainer>();
        private List<TouchDispatcher> _pedistalsTouch = new List<TouchDispatcher>();
        private List<Vector3> _initAnchorsPositions = new List<Vector3>();
        private Vector3 _mainAnimalAnchorPosition;
        const float HintDelay = 10f;
        const float HintDuration = 2.5f;

        /// <summary>
        /// Time.time at which the next hint appears. float.MaxValue keeps hints off until animals
        /// are placed, and again after the game finishes.
        /// </summary>
        private float _hintTime = float.MaxValue;
        private const float FadeDuration = 0.5f;
        /// <summary>
        /// Location-prefixed names of animals tapped wrongly this round; OnClick ignores them and a
        /// correct answer clears the list.
        /// </summary>
        private List<string> _lockAnimals = new List<string>();

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters);

            CameraService.ZoomCameraTo(ViewValues.CameraNormalSize, 0, 0, null);
        }

        public override void CloseView(object parameters)
        {
            base.CloseView(parameters);
            // Cancels a pending delayed PlayAnimalName so it cannot run on a view being torn down.
            CancelInvoke("PlayAnimalName");

            // Each collider's callback is dropped before the component is destroyed, so a late
            // touch cannot reach OnClick.
            for (int i = 0; i < _pedistalsTouch.Count; i++)
            {
                _pedistalsTouch[i].OnTouched = null;
                Destroy(_pedistalsTouch[i]);
            }
            for (int i = 0; i < _createdAnimals.Count; i++)
            {
                _createdAnimals[i].Animation.Stop();
                _createdAnimals[i].DestroyArmature();
            }

            pedistalsConfig = null;
            _createdAnimals = null;
            _pedistalsTouch = null;
            _initAnchorsPositions = null;
            _lockAnimals = null;
            _pedestals = null;
            _animalsAnchors = null;
            _backgroundContainer = null;
            _animationsContainers = null;
            _colliders = null;
            _shadow = null;

            Destroy(gameObject);
        }

        protected override void InitGame()
        {
            // The extra data is the area as an integer; it selects the background prefab and
            // prefixes every animal and sound name.
            _location = (Area)(int)_extraData;

            MinigameTriviaModel.OnRoundStarted += OnRoundStarted;
            MinigameTriviaModel.OnGameFinished += OnGameFinished;
            MinigameTriviaModel.OnAnimalClicked += OnAnimalClickedResult;

            for (int i = 0; i < _colliders.Length; i++)
            {
                _colliders[i].OnTouched = OnClick;
                _pedistalsTouch.Add(_colliders[i]);
            }

            // For example, a round with 4 animals uses pedestals 1, 2, 3 and 5, which are array
            // indices 0, 1, 2 and 4.
            pedistalsConfig[2] = new int[] { 2, 3 };
            pedistalsConfig[3] = new int[] { 1, 2, 3 };
            pedistalsConfig[4] = new int[] { 1, 2, 3, 5 };
            pedistalsConfig[5] = new int[] { 2, 3, 4, 5, 6 };
            pedistalsConfig[6] = new int[] { 1, 2, 3, 4, 5, 6 };

            ViewUtil.Instantinate<GameObject>(GamePrefabPathes.MiniGames.Trivia.Backgrounds + _location, _backgroundContainer, false);

            // Starting anchor positions and the group position are stored so each round's layout
            // starts from the same place; see SetInitAnimalsAnchorsPositions.
            for (int i = 0; i < _animalsAnchors.Length; i++)
                _initAnchorsPositions.Add(_animalsAnchors[i].transform.localPosition);

            _mainAnimalAnchorPosition = _animalsAnchors[0].transform.parent.transform.localPosition;

            string musicFile = "Minigame/Music_" + MiniGame.Trivia;
            if (SoundService.GetPlayingMusic() != musicFile)
            {
                SoundService.PlaySound(musicFile, SoundService.SoundType.Music, 0, true, false, 1);
            }
        }

        protected override void StartGame(bool isGameLocked = false)
        {
            // Clearing this flag makes the first PlayAnimalName call play the intro voice-over
            // before the prompt.
            Config.WasTriviaSoundPlayed = false;
            RedrawItems();

            _canClick = false;

            if (!isGameLocked)
            {
                // When the model reports new animals, the difficulty popup comes first and the
                // prompt waits for OnNewDifficultyLevelClosed; a locked game skips the popup.
                if (MinigameTriviaModel.GetNewAnimalsCount() > 0)
                {
                    _isShowRound = true;
                    ShowNewDifficultyLevelPopup(MinigameTriviaModel.GetNewAnimalsCount(), OnNewDifficultyLevelClosed);
                }
                else
                    Invoke("PlayAnimalName", 0.2f);
            }
            else
                Invoke("PlayAnimalName", 0.2f);

            // Marks the trivia guided-tutorial step as passed after a delay of 1 and saves user
            // data.
            DelayCallManager.Instance.DelayMethodCall(SetGuidedExperiencePassed, 1);
        }

        protected override MiniGame GetCurrentMiniGame()
        {
            return MiniGame.Trivia;
        }

        private void Update()
        {
            // Each time the hint fires, the next one is scheduled HintDelay plus HintDuration
            // later (10 + 2.5 = 12.5 seconds), unless a touch or a redraw moves it.
            if (Time.time >= _hintTime)
            {
                _hintTime = Time.time + HintDelay + HintDuration;

                int index = 0;
                // index starts at 0 and is overwritten with the matching anchor's position in
                // _animalsAnchors. When nothing matches, no hint is shown.
                var anchor = GetCorrectAnimalAnchor(ref index);
                if (anchor != null)
                {
                    var t = _animalsAnchors[index].transform;
                    var hintPosition = new Vector3(t.position.x, t.position.y, -5);
                    SimpleTutorialUtil.ShowHintAnimation(t, hintPosition, 1);
                    SimpleTutorialUtil.PlayTapTutorial(t, hintPosition, 1);
                    // In sound mode the animal sound is replayed with the hint, and
                    // PlayAnimalSound also sets _canClick to true.
                    if (MinigameTriviaModel.GetGameType() == MinigameTriviaModel.TriviaMinigameType.TriviaMinigameSound)
                        PlayAnimalSound();
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            MinigameTriviaModel.OnRoundStarted -= OnRoundStarted;
            MinigameTriviaModel.OnGameFinished -= OnGameFinished;
            MinigameTriviaModel.OnAnimalClicked -= OnAnimalClickedResult;
        }

        #region Anims & Paddages

        /// <summary>
        /// Hides every pedestal, then shows only those listed for the count, subtracting 1 to turn
        /// each pedestal number into an array index.
        /// </summary>
        private void ShowPedistals(int count) // 2 , 3 ,4 ,5 ,6
        {
            for (int i = 0; i < _pedestals.Length; i++)
            {
                _pedestals[i].gameObject.SetActive(false);
            }

            int[] pedestalNumbers = pedistalsConfig[count];
            for (int i = 0; i < pedestalNumbers.Length; i++)
            {
                _pedestals[pedestalNumbers[i] - 1].gameObject.SetActive(true);
            }
        }

        private void HideAnimals()
        {
            // Only the first animal's fade-out callback dispatches AfterAnimalSelection, so the
            // event fires once per round however many animals fade. The list must not be empty
            // here.
            Armature firstArmature = _createdAnimals[0].Armature;

            for (int i = 0; i < _createdAnimals.Count; i++)
            {
                Armature curArmature = _createdAnimals[i].Armature;
                Transform curTransform = curArmature.Display.UnityTransform;

                curArmature.ChangeMaterialForFadeMode();
                // Each animal fades out over FadeDuration (0.5 s). When the fade ends, its display
                // object is destroyed and its armature is taken off WorldClock.Clock.
                curTransform.gameObject.AddComponent<MeshesFader>().FadeOut(FadeDuration, curArmature, true, () =>
                {
                    Destroy(curTransform.gameObject);
                    WorldClock.Clock.Remove(curArmature);

                    if (firstArmature == curArmature)
                        OnAfterAnimalSelectionAnimationPlayed();

                });
            }
        }

        private void PlaceAnimals(List<string> animals)
        {
            // The list is cleared at once but refilled gradually by the coroutine, so it holds
            // fewer animals than the round until spawning finishes.
            _createdAnimals.Clear();
            StartCoroutine(ActivateCurrentLocationAnimals(animals));
        }

        /// <summary>
        /// Spawns one animal every 0.1 s, then starts all Idle loops together and arms the hint
        /// timer. Animal i goes to the container and collider at pedistalsConfig[count][i] - 1. The
        /// collider gets the bare animal name, which OnClick prefixes with the location.
        /// </summary>
        private IEnumerator ActivateCurrentLocationAnimals(List<string> animals)
        {
            List<string> excludedAnimals = new List<string>();

            int animalsCount = animals.Count;
            for (int i = 0; i < animalsCount; i++)
            {
                int index = pedistalsConfig[animalsCount][i] - 1;
                _animationsContainers[index].gameObject.transform.localScale = AnimalsCorrections.GetScaleFor(animals[i]);
                _animationsContainers[index].gameObject.transform.localPosition = AnimalsCorrections.GetPositionFor(animals[i]);

                ArmatureContainer armatureContainer = _animationsContainers[index].GetComponent<ArmatureContainer>();
                string animalName = _location + animals[i];
                bool isExtended = excludedAnimals.IndexOf(animals[i]) == -1;
                CreateAnimal(armatureContainer, animalName, isExtended);
                _colliders[index].SetData(animals[i]);

                yield return new WaitForSeconds(0.1f);
            }

            for (int i = 0; i < animalsCount; i++)
            {
                _createdAnimals[i].Animation.GotoAndPlay("Idle", -1, -1, 1000, 0, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
            }

            _hintTime = Time.time + HintDelay + HintDuration;
        }

        /// <summary>
        /// Fade-armature mode is on only around Recreate. The new armature then fades in over
        /// FadeDuration and switches back to the default material when the fade ends. The container
        /// is appended to _createdAnimals, where later lookups search it by bone animation name.
        /// </summary>
        private void CreateAnimal(ArmatureContainer armatureContainer, string animalName, bool isExtended)
        {
            DragonBones.MarkCreateFadeArmatureModeOn();

            armatureContainer.Recreate(animalName, isExtended ? ArmatureContainer.AnimationType.Extended : ArmatureContainer.AnimationType.Default);

            DragonBones.MarkCreateFadeArmatureModeOff();

            armatureContainer.Armature.ChangeMaterialForFadeMode();
            armatureContainer.Armature.Display.UnityTransform.gameObject.AddComponent<MeshesFader>().FadeIn(FadeDuration, armatureContainer.Armature, true, () =>
            {
                armatureContainer.Armature.ChangeMaterialForDefaultMode();
            });

            _createdAnimals.Add(armatureContainer);

        }

        #endregion

        #region Handlers

        /// <summary>
        /// Any touch, even one that is then ignored, pushes the next hint 10 seconds out and hides
        /// a visible hint.
        /// </summary>
        private void OnClick(object data, float time, int touchesCount)
        {
            ProfilerUtils.Log("Trivia.OnClick | ClickedAnimal - " + data + " | touchesCount - " + touchesCount);
            _hintTime = Time.time + HintDelay;
            SimpleTutorialUtil.HideHintIfPresent();

            // Taps are ignored while the popup is up, before the prompt has enabled input, on
            // touches without animal data, and on animals already marked wrong.
            if (_isShowRound)
                return;

            if (!_canClick || data == null)
            {
                ProfilerUtils.Log("Trivia.OnClick | can't click twice");
                return;
            }

            _clickedAnimal = _location + data.ToString();
            if (_lockAnimals.Contains(_clickedAnimal))
                return;

            // Input stays off until the model answers through OnAnimalClickedResult, so a second
            // tap cannot be sent in the meantime.
            _canClick = false;

            ProfilerUtils.Log("process Trivia.AnimalClicked logic");
            // The event goes to the view's own dispatcher, and TriviaMediator forwards it with the
            // same data.
            dispatcher.Dispatch(TriviaEvent.AnimalClicked, data);
        }

        private void AdjustAnimalCollider(ArmatureContainer animal)
        {
            BoxCollider2D boxCollider = animal.gameObject.GetComponent<BoxCollider2D>();
            boxCollider.offset = animal.Armature.GetLocalBounds().center;
            boxCollider.size = animal.Armature.GetLocalBounds().size;
        }

        private void OnAnimalClickedResult(bool correctChoise, string animalName)
        {
            // A correct tap clears the locks, shows a tap effect, plays the success sound and
            // waits for the length PlaySound returns before animating. A wrong tap greys the
            // animal, locks it and turns input back on.
            if (correctChoise)
            {
                _lockAnimals.Clear();

                // show touch animation
                Vector3[] mtPhases = TouchUtil.GetMultiTouchPositionsByPhase(TouchPhase.Ended);
                Vector2 touchPos  = 
                    (mtPhases.Length > 0) ? 
                    new Vector2(mtPhases[0].x, mtPhases[0].y) : 
                    TouchUtil.GetTouchPosition();

                SimpleTutorialUtil.ShowCorrectTapAnimation(transform, touchPos, 0.6f);

			    float delay = SoundService.PlaySound("sfx_memory_game_success_01", SoundService.SoundType.SFX);

                StartCoroutine(PlayCorrectAnimalAnimation(delay));
            }
            else
            {
                ChangeAlphaWrongAnimal(animalName);
                _canClick = true;
            }
        }

        private IEnumerator PlayCorrectAnimalAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);

            // Finds the tapped animal by its location-prefixed name, plays its sound and Action1
            // once, and queues HideAnimals for when that animation completes.
            for (int i = 0; i < _createdAnimals.Count; i++)
            {
                if (_createdAnimals[i].GetBoneAnimationName() == _clickedAnimal)
                {
                    PlayAnimalSound();
                    _createdAnimals[i].Animation.GotoAndPlay("Action1", -1, -1, 1, 0, null, "sameLayerAndGroup", true, true, true, false, string.Empty);
                    _createdAnimals[i].Animation.OnComplete = HideAnimals;
                    // This comes after PlayAnimalSound, which turns input on, so taps stay blocked
                    // through the end-of-round animation.
                    _canClick = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Each new round redraws the animals. New animals re-arm the intro and go through the
        /// popup; otherwise the prompt plays at once, without the 0.2 s delay StartGame uses.
        /// </summary>
        private void OnRoundStarted(bool playSoundWithDelay, int newAnimalsCount)
        {
            RedrawItems();

            if (newAnimalsCount > 0)
            {
                Config.WasTriviaSoundPlayed = false;
                _isShowRound = true;
                ShowNewDifficultyLevelPopup(MinigameTriviaModel.GetNewAnimalsCount(), OnNewDifficultyLevelClosed);
            }
            else
                PlayAnimalName();
        }

        private void SetGuidedExperiencePassed()
        {
            GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.Trivia);
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
        }

        private void OnGameFinished(float delay)
        {
            _hintTime = float.MaxValue;
            Finish(delay);
        }

        private void OnNewDifficultyLevelClosed()
        {
            // Clearing _isShowRound lets OnClick accept taps once the prompt turns input on.
            _isShowRound = false;
            dispatcher.Dispatch(TriviaEvent.NewDifficultyLevelShown);
            PlayAnimalName();
        }

        #endregion

        #region Logic

        private void RedrawItems()
        {
            // Order matters: pedestals are shown for the count, animals begin spawning, then
            // anchors are laid out for the screen shape. The hint timer restarts at 12.5 seconds.
            _hintTime = Time.time + HintDelay + HintDuration;

            List<string> animals = MinigameTriviaModel.GetAnimals();
            ShowPedistals(animals.Count);//2,3,4,5,6
            PlaceAnimals(animals);
            RepositionItems(animals.Count);
        }

        /// <summary>
        /// Picks the name prompt or the animal-sound prompt by game type. The intro clip for that
        /// type plays only while Config.WasTriviaSoundPlayed is false, and the prompt follows once
        /// the intro's returned length has passed.
        /// </summary>
        private void PlayAnimalName()
        {
            string desiredPath = "Trivia/sfx_Trivia_intro_name";
            Action desiredAction = PlayAnimalNameVO;

            if (MinigameTriviaModel.GetGameType() == MinigameTriviaModel.TriviaMinigameType.TriviaMinigameSound)
            {
                desiredPath = "Trivia/sfx_Trivia_intro_sound";
                desiredAction = PlayAnimalSound;
            }

            if (!Config.WasTriviaSoundPlayed)
            {
                Config.WasTriviaSoundPlayed = true;
                StartCoroutine(PlayIntroVO(desiredPath, desiredAction));
            }
            else
                desiredAction();
        }

        private IEnumerator PlayIntroVO(string soundsPath, Action onPlayed)
        {
            float length = SoundService.PlayLocalizedSound(soundsPath);
            yield return new WaitForSeconds(length);

            if (onPlayed != null)
                onPlayed();
        }

        private void PlayAnimalNameVO()
        {
            string correctAnimal = Config.GetCorrectVOSoundName(MinigameTriviaModel.GetCorrectAnimal());

            string localizedAnimalName
                = _location
                + "/Names/sfx_name_" + correctAnimal;

            SoundService.PlayLocalizedSound(localizedAnimalName);

            _canClick = true;
        }

        private void PlayAnimalSound()
        {
            string animalSoundPath = "AnimalsSFX/{0}/sfx_animal_{1}";
            // Both placeholders get the location, and the correct animal is appended: for area A
            // and animal B the path is AnimalsSFX/A/sfx_animal_AB.
            animalSoundPath = string.Format(animalSoundPath, _location.ToString(), _location.ToString());
            animalSoundPath += MinigameTriviaModel.GetCorrectAnimal();

            SoundService.PlaySound(animalSoundPath, SoundService.SoundType.SFX);

            // Turning input on here also turns it on whenever Update replays the sound as a hint.
            _canClick = true;
        }

        /// <summary>
        /// Finds the correct animal by location-prefixed name, then finds which anchor is its
        /// container's parent. The inner break leaves only the anchor loop, so a later match would
        /// overwrite index. Returns the animal's transform, or null with index unchanged.
        /// </summary>
        private Transform GetCorrectAnimalAnchor(ref int index)
        {
            Transform returnParent = null;

            for (int i = 0; i < _createdAnimals.Count; i++)
            {
                if (_createdAnimals[i].GetBoneAnimationName() == _location + MinigameTriviaModel.GetCorrectAnimal())
                {
                    for (int j = 0; j < _animalsAnchors.Length; j++)
                    {
                        if (_animalsAnchors[j] == _createdAnimals[i].transform.parent.gameObject)
                        {
                            index = j;
                            returnParent = _createdAnimals[i].transform;
                            break;
                        }
                    }
                }
            }

            return returnParent;
        }

        private void ChangeAlphaWrongAnimal(string animalName)
        {
            //check existing
            ArmatureContainer foundAnimal = GetSelectedAnimal(_location + animalName);
            if (foundAnimal != null)
            {
                FadingUtil.ChangeMeshesColor(foundAnimal.gameObject, new Color(.5f, .5f, .5f));
                // The lock key is the bone animation name, the same location-prefixed form that
                // OnClick checks. If no animal matches, nothing is greyed, locked or played.
                _lockAnimals.Add(foundAnimal.GetBoneAnimationName());
	            SoundService.PlaySound("sfx_memory_game_wrong_01", SoundService.SoundType.SFX);
            }
        }

        private ArmatureContainer GetSelectedAnimal(string animalName)
        {
            foreach (ArmatureContainer item in _createdAnimals)
            {
                if (item.GetBoneAnimationName() == animalName)
                {
                    return item;
                }
            }

            return null;
        }

        #endregion

        #region Animals positioning

        private void MoveAnimalOnZ(Transform correctAnimalAnchor, int index, bool onTop)
        {
            Vector3 correctAnimalPosition = correctAnimalAnchor.transform.localPosition;
            correctAnimalAnchor.transform.localPosition = new Vector3(correctAnimalPosition.x, correctAnimalPosition.y, onTop ? -8 : 0);

            Vector3 correctPedestalPosition = _pedestals[index].transform.localPosition;
            _pedestals[index].transform.localPosition = new Vector3(correctPedestalPosition.x, correctPedestalPosition.y, onTop ? -5 : 4);
        }

        private void OnAfterAnimalSelectionAnimationPlayed()
        {
            dispatcher.Dispatch(TriviaEvent.AfterAnimalSelection);
        }

        private void RepositionItems(int count)
        {
            // A width-to-height ratio below 1.5 uses the 4:3 layout: 1024x768 gives 1.33, while
            // 1920x1080 gives 1.78 and uses the 16:9 layout.
            if ((float)Camera.main.pixelWidth / (float)Camera.main.pixelHeight < 1.5f)
            {
                CorrectFor4to3Screen(count);
            }
            else
            {
                CorrectFor16to9Screen(count);
            }
        }

        private void CorrectFor4to3Screen(int count)
        {
            // Anchors are reset first so the previous round's changes do not stack. Two animals
            // enlarge anchors 1 and 2; three or four spread them by 5; three and five also move
            // the anchor group to y -0.85 or 1.5; six keeps the defaults.
            SetInitAnimalsAnchorsPositions();
            switch (count)
            {
                case 2:
                    ChangeScale(_animalsAnchors[1], new Vector3(1.2f, 1.2f, 1));
                    ChangeScale(_animalsAnchors[2], new Vector3(1.2f, 1.2f, 1));
                    break;
                case 3:
                    ExtendTwoThreePedistals();
                    ChangePosition(_animalsAnchors[0].transform.parent.gameObject, new Vector3(0, -0.85f, 0));
                    break;
                case 4:
                    ExtendTwoThreePedistals();
                    break;
                case 5:
                    ChangePosition(_animalsAnchors[0].transform.parent.gameObject, new Vector3(0, 1.5f, 0));
                    break;
                default:
                    break;
            }
        }

        private void CorrectFor16to9Screen(int count)
        {
            // Same as the 4:3 layout but wider: two animals also spread anchors 1 and 2 by 5,
            // three and four spread them by 6, and six spreads anchors 1 and 2 by 5 and anchors 3
            // and 5 by 9.
            SetInitAnimalsAnchorsPositions();
            switch (count)
            {
                case 2:
                    ChangeScale(_animalsAnchors[1], new Vector3(1.2f, 1.2f, 1));
                    ChangeScale(_animalsAnchors[2], new Vector3(1.2f, 1.2f, 1));
                    ExtendTwoThreePedistals();
                    break;
                case 3:
                    ExtendTwoThreePedistals(6);
                    ChangePosition(_animalsAnchors[0].transform.parent.gameObject, new Vector3(0, -.85f, 0));
                    break;
                case 4:
                    ExtendTwoThreePedistals(6);
                    break;
                case 5:
                    ChangePosition(_animalsAnchors[0].transform.parent.gameObject, new Vector3(0, 1.5f, 0));
                    break;
                case 6:
                    ExtendTwoThreePedistals();
                    ExtendFiveSixPedistals(9);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restores every anchor to unit scale and its stored position, and restores the parent of
        /// anchor 0 to its stored position.
        /// </summary>
        private void SetInitAnimalsAnchorsPositions()
        {
            for (int i = 0; i < _initAnchorsPositions.Count; i++)
            {
                _animalsAnchors[i].transform.localScale = new Vector3(1, 1, 1);
                _animalsAnchors[i].transform.localPosition = _initAnchorsPositions[i];
            }
            _animalsAnchors[0].transform.parent.transform.localPosition = _mainAnimalAnchorPosition;
        }

        /// <summary>
        /// Places anchors 1 and 2 mirrored at x -xValue and +xValue, y -3.05, z 1; the default
        /// spread is 5.
        /// </summary>
        private void ExtendTwoThreePedistals(float xValue = 5)
        {
            ChangePosition(_animalsAnchors[1], new Vector3(-xValue, -3.05f,1));
            ChangePosition(_animalsAnchors[2], new Vector3(xValue, -3.05f,1));
        }

        /// <summary>
        /// Places anchors 3 and 5 mirrored at x -xValue and +xValue, y -6.25; anchor 4 is not
        /// moved.
        /// </summary>
        private void ExtendFiveSixPedistals(float xValue)
        {
            ChangePosition(_animalsAnchors[3], new Vector3(-xValue, -6.25f, 1));
            ChangePosition(_animalsAnchors[5], new Vector3(xValue, -6.25f, 1));
        }

        private void ChangeScale(GameObject obj, Vector3 value)
        {
            obj.transform.localScale = value;
        }

        private void ChangePosition(GameObject obj, Vector3 value)
        {
            obj.transform.localPosition = value;
        }

        #endregion
    }
}
