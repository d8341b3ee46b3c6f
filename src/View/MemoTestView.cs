/*
 * Runs the memory card minigame. InitGame subscribes to the static MinigameMemoTestModel events,
 * loads the area background and fills three lookup tables. StartGame then creates one MemoTestItem
 * per model piece, places them at anchors chosen by the piece count, and plays an intro before
 * clicks are allowed. Clicks go out through the view dispatcher to the mediator, and the model
 * reports back through OnPiecesCompared and OnGameFinished. Update repeats a tap hint after a
 * stretch without clicks, and CloseView unsubscribes, clears every item and destroys the view.
 */
using Velterel.View.Components;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Button = UnityEngine.UI.Button;

namespace Velterel.View
{
    public class MemoTestView : BaseMiniGameView
    {
        /// <summary>
        /// The hint interval is HintDelay + HintDuration, 12.5 seconds; it is used both for the
        /// first hint timer and for every reset.
        /// </summary>
        private const float HintDelay = 10f;
        private const float HintDuration = 2.5f;

        [SerializeField] 
        private GameObject _backgroundAnchor;

        [SerializeField] 
        private GameObject[] _itemsAnchor;

        /// <summary>
        /// Maps a piece count to the _itemsAnchor indexes used for that many cards.
        /// </summary>
        private Dictionary<int, int[]> _anchorsCombination = new Dictionary<int, int[]>();
        /// <summary>
        /// Maps each background name to the animals drawn on it; GetBackgroundName searches this
        /// table.
        /// </summary>
        private Dictionary<string, string[]> _animalsBackground = new Dictionary<string, string[]>();
        /// <summary>
        /// Per-animal icon offsets handed to MemoTestItem.Init; animals not listed get
        /// Vector2.zero.
        /// </summary>
        private Dictionary<string, Vector2> _animalsCorrections = new Dictionary<string, Vector2>();

        private List<MemoTestItem> _items;

        private bool _canClickOnPiece;

        /// <summary>
        /// MaxValue keeps Update from showing hints before StartGame has built the items and after
        /// the game ends.
        /// </summary>
        private float _hintTime = float.MaxValue;

        /// <summary>
        /// Animal of the most recently accepted click; it is emptied when the model reports a
        /// comparison.
        /// </summary>
        private string _openedAnimal = string.Empty;

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters);

            CameraService.ZoomCameraTo(ViewValues.CameraNormalSize);
        }

        public override void CloseView(object parameters)
        {
            base.CloseView(parameters);
            SoundService.ProcessScreenSwitching();
            
            // dispose memory:
            _anchorsCombination = null;
            _animalsBackground = null;
            _animalsCorrections = null;
            _backgroundAnchor = null;
            _itemsAnchor = null;
            // The model events are static, so they are removed here; otherwise the static events
            // would still hold this view's handlers.
            RemoveListeners();
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].Clear();
            }
            _items = null;

            Destroy(gameObject);
        }

        protected override void InitGame()
        {
            MinigameMemoTestModel.OnPiecesCompared += OnPiecesCompared;
            MinigameMemoTestModel.OnGameFinished += OnGameFinished;
            MinigameMemoTestModel.ShowNewDifficultyLevelPopup += ShowNewLevelPopup;
            // _extraData must hold an Area; the background prefab is loaded by that area's name
            // followed by "Background".
            _location = (Area) _extraData;
            var backgroundPrefab = Resources.Load<GameObject>(GamePrefabPathes.MiniGames.MemotestBackgrounds + _location + "Background");
            backgroundPrefab = Instantiate(backgroundPrefab);
            backgroundPrefab.transform.SetParent(_backgroundAnchor.transform, false);

            // Keys are the supported piece counts; BuildPieces with any other count throws
            // KeyNotFoundException, and _itemsAnchor needs at least 16 entries because index 15 is
            // used.
            _anchorsCombination[4] = new int[] {2, 7, 8, 13};
            _anchorsCombination[6] = new int[] {2, 7, 8, 12, 13, 14};
            _anchorsCombination[8] = new int[] {1, 2, 3, 7, 8, 12, 13, 14};
            _anchorsCombination[10] = new int[] {1, 2, 3, 6, 7, 8, 9, 12, 13, 14};
            _anchorsCombination[12] = new int[] {1, 2, 3, 6, 7, 8, 9, 11, 12, 13, 14, 15};
            _anchorsCombination[14] = new int[] {0, 1, 2, 3, 4, 6, 7, 8, 9, 11, 12, 13, 14, 15};
            _anchorsCombination[16] = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15};

            InitBackgroundsArray();

            _animalsCorrections[ToS(IceAnimals.Walrus)] = new Vector2(-0.206f, -0.316f);
            _animalsCorrections[ToS(IceAnimals.Seal)] = new Vector2(-0.298f, -0.249f);
            _animalsCorrections[ToS(IceAnimals.SeaLion)] = new Vector2(-0.02f, -0.313f);
            _animalsCorrections[ToS(IceAnimals.Reindeer)] = new Vector2(-0.046f, -0.131f);
            _animalsCorrections[ToS(SeaAnimals.Dolphin)] = new Vector2(-0.1f, -0.03f);
            _animalsCorrections[ToS(FarmAnimals.Horse)] = new Vector2(-0.149f, -0.226f);
            _animalsCorrections[ToS(JungleAnimals.Giraffe)] = new Vector2(-0.08f, -0.363f);

            MinigameMemoTestModel.CheckNewLevelPopup();
            var minigameMusicPath = "Minigame/Music_" + MiniGame.Memotest;
            var playingMusic = SoundService.GetPlayingMusic();
            // The minigame music is started only if it is not already playing, so a track that is
            // already running is not restarted.
            if (playingMusic != minigameMusicPath) 
                SoundService.PlaySound(minigameMusicPath, SoundService.SoundType.Music, -1);

        }
        

        protected override void StartGame(bool isGameLocked = false)
        {
            // StartSoundTutorial clears this flag again at once, because a coroutine runs
            // synchronously up to its first yield; clicks therefore stay blocked through the
            // intro.
            _canClickOnPiece = true;
            _hintTime = Time.time + HintDelay + HintDuration;
            BuildPieces();

            StartCoroutine(StartSoundTutorial());
            DelayCallManager.Instance.DelayMethodCall(SetGuidedExperiencePassed, 1);
        }

        private void SetGuidedExperiencePassed()
        {
            GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.MemoTest);
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
        }

        private IEnumerator StartSoundTutorial()
        {
            _canClickOnPiece = false;
        
            // Clicks stay blocked for the intro sound's returned length plus 1.5 seconds after the
            // first hint.
            float length = SoundService.PlayLocalizedSound("Memotest/sfx_Memotest_intro");
            yield return new WaitForSeconds(length);
            
            ShowHint();
            yield return new WaitForSeconds(1.5f);
            
            _canClickOnPiece = true;
        
        }

        protected override MiniGame GetCurrentMiniGame()
        {
            return MiniGame.Memotest;
        }

        private void RemoveListeners()
        {
            MinigameMemoTestModel.OnPiecesCompared -= OnPiecesCompared;
            MinigameMemoTestModel.OnGameFinished -= OnGameFinished;
            MinigameMemoTestModel.ShowNewDifficultyLevelPopup -= ShowNewLevelPopup;
        }


        private void Update()
        {
            if (Time.time >= _hintTime)
            {
                // The timer is rescheduled before the hint is shown, so the next hint comes a full
                // interval later.
                _hintTime = Time.time + HintDelay + HintDuration;
                ShowHint();
            }
        }

        private void ShowHint()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].CanBeClicked())
                {
                    // When a card is already open, only a clickable card with the same animal
                    // qualifies, so the hint points at its pair; otherwise the first clickable
                    // card is used. At most one hint is shown per call.
                    if (String.IsNullOrEmpty(_openedAnimal) || _items[i].AnimalName == _openedAnimal)
                    {
                        SoundService.PlayLocalizedSound("Memotest/sfx_Memotest_tutorial1");
                        // The tap marker is placed at the card's world position, moved one unit
                        // along negative Z.
                        SimpleTutorialUtil.PlayTapTutorial(transform, _items[i].transform.position - Vector3.forward, 1f);
                        break;
                    }
                }
            }
        }

        private void BuildPieces()
        {
            var piecesList = MinigameMemoTestModel.GetPiecesList();
            _items = new List<MemoTestItem>();
            MemoTestItem item = null;
            var prefab = Resources.Load<MemoTestItem>(GamePrefabPathes.MiniGames.Directory + GamePrefabPathes.MiniGames.MemoTestItem);
            int count = piecesList.Count;
            // The count must be a key of _anchorsCombination, and item i is parented to anchor
            // anchorsForItems[i]. Example: 4 pieces go to anchors 2, 7, 8 and 13.
            int[] anchorsForItems = _anchorsCombination[count];

            for (int i = 0; i < count; i++)
            {
                item = Instantiate(prefab);
                item.transform.SetParent(_itemsAnchor[anchorsForItems[i]].transform,false);
                string animalName = piecesList[i];
                // When no correction is listed, Vector2.zero makes MemoTestItem use its own
                // default offset.
                Vector2 position = _animalsCorrections.ContainsKey(animalName) ? _animalsCorrections[animalName] : Vector2.zero;
                item.Init(animalName, GetBackgroundName(animalName), _location.ToString(), OnPieceClicked, position);
                _items.Add(item);
                
            }
            
         
        }
        
        /// <summary>
        /// Checks run in this order: the intro's input block, the game lock (handled by
        /// OnLockedHandlerTouch), then the card's own open or flipping state.
        /// </summary>
        private void OnPieceClicked(MemoTestItem item)
        {
            if(!_canClickOnPiece)
                return;

            if (CheckIfGameLocked())
            {
                OnLockedHandlerTouch(null);
                return;
            }

            ProfilerUtils.Log("OnPieceClicked");
            
            if (!item.CanBeClicked())
            {
                ProfilerUtils.Log("Item can't be clicked");
                return;
            }

            SimpleTutorialUtil.HideHintIfPresent();
            // An accepted click hides any hint and restarts the hint interval; recording the
            // animal lets ShowHint point to the matching card.
            _hintTime = Time.time + HintDelay + HintDuration;
            _openedAnimal = item.AnimalName;

            // This method does not open the card itself; the event goes through MemoTestMediator
            // to the context.
            dispatcher.Dispatch(MemoTestEvent.PieceClicked, item);

            // While GetIsFirstMemotest returns false, plays the second tutorial sound, calls
            // FirstMemotestComplete and asks for the user data to be saved.
            if (!UsersModel.GetIsFirstMemotest())
            {
                SoundService.PlayLocalizedSound("Memotest/sfx_Memotest_tutorial2");
                UsersModel.FirstMemotestComplete();
                dispatcher.Dispatch(AreaMenuEvents.SaveUserData);

            }
        }

        private void OnGameFinished()
        {
            // Stops further hints before finishing.
            _hintTime = float.MaxValue;
            Finish(0);
        }

        private void InitBackgroundsArray()
        {
            // Eight groups of eight animals; each key is the background mesh name passed to
            // MemoTestItem.Init as backgroundType.
            _animalsBackground["OpenedItemBcg_1"] = new string[]
            {
                ToS(JungleAnimals.Lion), ToS(InsectsAnimals.Grasshopper), ToS(ForestAnimals.Raccoon), ToS(HomeAnimals.Snail), ToS(IceAnimals.ArcticFox), ToS(SeaAnimals.Dolphin),
                ToS(BirdsAnimals.Tucan), ToS(FarmAnimals.Peacock)
            };
            _animalsBackground["OpenedItemBcg_2"] = new string[]
            {
                ToS(JungleAnimals.Gorilla), ToS(InsectsAnimals.Spider), ToS(FarmAnimals.Pig), ToS(BirdsAnimals.Pelican), ToS(SeaAnimals.BlowFish), ToS(ForestAnimals.Fox), ToS(HomeAnimals.Cat),
                ToS(IceAnimals.SnowshoeHare)
            };
            _animalsBackground["OpenedItemBcg_3"] = new string[]
            {
                ToS(JungleAnimals.Snake), ToS(InsectsAnimals.Mosquito), ToS(FarmAnimals.Duckling), ToS(BirdsAnimals.Eagle), ToS(SeaAnimals.Turtle), ToS(ForestAnimals.Panda), ToS(HomeAnimals.Frog),
                ToS(IceAnimals.SeaLion)
            };
            _animalsBackground["OpenedItemBcg_4"] = new string[]
            {
                ToS(JungleAnimals.Bear), ToS(InsectsAnimals.Fly), ToS(FarmAnimals.Horse), ToS(BirdsAnimals.Seagull), ToS(ForestAnimals.Beaver), ToS(SeaAnimals.Star), ToS(HomeAnimals.Parrot),
                ToS(IceAnimals.Seal)
            };
            _animalsBackground["OpenedItemBcg_5"] = new string[]
            {
                ToS(JungleAnimals.Tiger), ToS(InsectsAnimals.Ant), ToS(FarmAnimals.Chicken), ToS(BirdsAnimals.Heron), ToS(ForestAnimals.Koala), ToS(SeaAnimals.Crab), ToS(HomeAnimals.Dog),
                ToS(IceAnimals.Reindeer)
            };
            _animalsBackground["OpenedItemBcg_6"] = new string[]
            {
                ToS(JungleAnimals.Giraffe), ToS(InsectsAnimals.Bee), ToS(FarmAnimals.Sheep), ToS(BirdsAnimals.Hawk), ToS(ForestAnimals.Skunk), ToS(SeaAnimals.Shark), ToS(HomeAnimals.Canary),
                ToS(IceAnimals.Penguin)
            };
            _animalsBackground["OpenedItemBcg_7"] = new string[]
            {
                ToS(JungleAnimals.Monkey), ToS(InsectsAnimals.Cricket), ToS(FarmAnimals.Pigeon), ToS(BirdsAnimals.Crow), ToS(ForestAnimals.Bat), ToS(SeaAnimals.Octopus), ToS(HomeAnimals.Mouse),
                ToS(IceAnimals.Walrus)
            };
            _animalsBackground["OpenedItemBcg_8"] = new string[]
            {
                ToS(JungleAnimals.Hippo), ToS(InsectsAnimals.Beetle), ToS(FarmAnimals.Cow), ToS(BirdsAnimals.Flamingo), ToS(ForestAnimals.Owl), ToS(SeaAnimals.SeaHorse), ToS(HomeAnimals.Rabbit),
                ToS(IceAnimals.PolarBear)
            };
        }

        private string ToS(Enum enumValue)
        {
            return enumValue.ToString();
        }

        /// <summary>
        /// Linear search over all groups; returns the first key whose array holds the animal, or
        /// null if no group does.
        /// </summary>
        private string GetBackgroundName(string animalToFind)
        {
            foreach (KeyValuePair<string, string[]> pair in _animalsBackground)
            {
                string[]  array = pair.Value;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i] == animalToFind)
                    {
                        return pair.Key;
                    }
                }
            }
            return null;
        }

        public void ShowNewLevelPopup(int animals)
        {
            ShowNewDifficultyLevelPopup(animals);
        }

        private void OnPiecesCompared(bool matched)
        {
            // A comparison ends the current pair, so hints go back to any clickable card.
            _openedAnimal = string.Empty;
            if (matched)
                SoundService.PlaySound("sfx_memory_game_success_01", SoundService.SoundType.SFX, -1);
            else
                SoundService.PlaySound("sfx_memory_game_wrong_01", SoundService.SoundType.SFX, -1);
        }
    }
}
