/*
 * Runs a drag-and-drop matching puzzle in which animal pieces are dragged onto empty slots showing
 * the same animal. Initialize builds a difficulty-to-placeholder table from the serialized lists,
 * draws animals for the current difficulty's slots and pieces, and spawns one PuzzleItem under
 * each placeholder. Each item reports touches through OnSelected and OnDropped. FixedUpdate moves
 * the selected piece while it is dragged, and a drop either snaps and locks the piece on a
 * matching slot or sends it back. Update shows a drag hint after a period with no drag, and once
 * every piece is placed a delayed close event is dispatched.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using System;
using System.Collections.Generic;
using System.Collections;

using Velterel.Constants;
using static Velterel.Controller.ChallengesPayloads;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View;
using Velterel.View.Utils;
using Velterel.View.Components;

using Random = UnityEngine.Random;


namespace Velterel.View
{
    public class PuzzleGameView: EventView
    {
        /// <summary>
        /// Not read by any code in this class; the animal count comes from the placeholder lists.
        /// </summary>
        private const int ANIMALS_COUNT = 10;
		private const float HintDelay = 10f;
        private const float HintDuration = 2.5f;

        /// <summary>
        /// Time.time after which Update shows the next hint. float.MaxValue keeps hints off until
        /// Initialize sets a real time, and again once the puzzle is complete.
        /// </summary>
        private float _hintTime = float.MaxValue;

        [SerializeField]
        private Dictionary<int, Dictionary<PuzzleObjectType, List<Transform>>> _placeholders; // difficulty -> ObjectType -> list of transforms

        // slot lists
        [SerializeField]
        private List<Transform> _dif1Slots;
        [SerializeField]
        private List<Transform> _dif1Pieces;
        [SerializeField]
        private List<Transform> _dif2Slots;
        [SerializeField]
        private List<Transform> _dif2Pieces;
        [SerializeField]
        private List<Transform> _dif3Slots;
        [SerializeField]
        private List<Transform> _dif3Pieces;
        [SerializeField]
        private List<Transform> _dif4Slots;
        [SerializeField]
        private List<Transform> _dif4Pieces;
        [SerializeField]
        private List<Transform> _dif5Slots;
        [SerializeField]
        private List<Transform> _dif5Pieces;        

        public enum PuzzleObjectType
        {
            Slot,
            Piece
        }

        private StartChallengeInfo _info;

        private Area _area;
        private int _difficulty;

        private List<int> _slots;
        private List<int> _pieces;
        private List<Transform> _slotsTransforms;
        private List<Transform> _piecesTransforms;

        private List<PuzzleItem> _items;

        //drag
        private PuzzleItem _selectedItem;
        private Vector3 _dragStartPos;
        private bool _isDragging;
        private int _correctCount = 0;

        private Action<PuzzleItem, Vector3> _onItemSelected;

        //Events
        public Action OnGameClosing = () => { };
        public Action<int> OnNewDifficulty = (animalsCount) => { };

        private bool _canPlayGrabSound;

        #region UNITY_METHODS
        void FixedUpdate()
        {
            if (_isDragging && _selectedItem != null)
            {
                // Each frame of a drag pushes the next hint 12.5 s (10 + 2.5) into the future, so
                // no hint appears while a piece is being moved.
                _hintTime = Time.time + HintDelay + HintDuration;

                // Only the first touch is read; with no touch the screen point stays at zero.
                Vector3 inputPosition = Vector3.zero;
                if (Input.touchCount > 0)
                {
                    inputPosition = Input.GetTouch(0).position;
                }

                var localMousePosition = Camera.main.ScreenToWorldPoint(inputPosition);
                // The piece moves by the change in world position since the last tick rather than
                // jumping to the finger, so the grab offset inside the piece is kept.
                var offset = _dragStartPos - localMousePosition;
                _dragStartPos = localMousePosition;
                _selectedItem.transform.position -= offset;
            }
        }

        void Update()
        {
            if (Time.time >= _hintTime)
            {
                // The next hint is scheduled before this one plays, so hints repeat every 12.5 s
                // until a drag or completion changes _hintTime.
                _hintTime = Time.time + HintDelay + HintDuration;
                ShowHint();
            }
        }
        #endregion


        #region INITIALIZATION
        /// <summary>
        /// Must be called before any touch input, because the drag handlers, hints and completion
        /// check all read _items, _pieces and the transform lists built here.
        /// </summary>
        public void Initialize(StartChallengeInfo info)
        {
            _info = info;

            _area = info.Area;
            _difficulty = info.ChallengeData.Difficulty;

            // Every pair of slot and piece lists is registered, but only the pair for _difficulty
            // is used by GenerateLists and CreateObjects.
            _placeholders = new Dictionary<int, Dictionary<PuzzleObjectType, List<Transform>>>();

            ProcessList(1, PuzzleObjectType.Slot, _dif1Slots);
            ProcessList(1, PuzzleObjectType.Piece, _dif1Pieces);

            ProcessList(2, PuzzleObjectType.Slot, _dif2Slots);
            ProcessList(2, PuzzleObjectType.Piece, _dif2Pieces);

            ProcessList(3, PuzzleObjectType.Slot, _dif3Slots);
            ProcessList(3, PuzzleObjectType.Piece, _dif3Pieces);

            ProcessList(4, PuzzleObjectType.Slot, _dif4Slots);
            ProcessList(4, PuzzleObjectType.Piece, _dif4Pieces);

            ProcessList(5, PuzzleObjectType.Slot, _dif5Slots);
            ProcessList(5, PuzzleObjectType.Piece, _dif5Pieces);

            // GenerateLists must run first: CreateObjects indexes _slots and _pieces in step with
            // the placeholder transforms.
            GenerateLists();
            CreateObjects();

            _correctCount = 0;
            _hintTime = Time.time + HintDelay + HintDuration;

            // Runs after GenerateLists because the event reports _slots.Count.
            CheckNewDifficulty();

            _canPlayGrabSound = true;
            SoundService.PlayLocalizedSound("Challenge/sfx_challenge_intro2");
        }

        public void CheckNewDifficulty()
        {
            var user = _info.UsersModel.GetCurrentUser();
            // The stored level per area acts as a high-water mark. For example, with 2 stored and
            // difficulty 3, OnNewDifficulty fires once and 3 is saved. Later games at difficulty 3
            // or lower do not fire it again.
            if (user.NewDifficultyLevelMsg[MiniGame.Challenge][_area] < _info.ChallengeData.Difficulty)
            {
                OnNewDifficulty(_slots.Count);

                user.SetNewDiffucultyLevelMessage(MiniGame.Challenge, _info.ChallengeData.Difficulty, _area);
                _info.UsersModel.Save();
            }
        }
        #endregion

        #region DRAG
        private void ShowHint()
        {
            // first is a piece
            for (var i = 0; i < _items.Count; i++)
            {
                if (_items[i].Type == PuzzleObjectType.Piece && !_items[i].IsLocked())
                {
                    for (var j = 0; j < _items.Count; j++)
                    {
                        if (_items[j].Type == PuzzleObjectType.Slot && _items[i].Animal == _items[j].Animal)
                        {
                            // Both points are moved one unit along -Vector3.forward so the
                            // tutorial hand is drawn apart from the items in depth.
                            var from = _items[i].transform.position - Vector3.forward;
                            var to = _items[j].transform.position - Vector3.forward;

                            SimpleTutorialUtil.PlayDragTutorial(transform, from, to, 0.6f);
                            break;
                        }
                    }
                    break;
                }
            }
        }
        #endregion

        #region CREATION
        /// <summary>
        /// Adds the list under its difficulty and type, creating the inner map on first use. If a
        /// difficulty/type pair is registered again, the first list is kept and later ones are
        /// ignored.
        /// </summary>
        private void ProcessList(int difficulty, PuzzleObjectType type, List<Transform> list)
        {
            Dictionary<PuzzleObjectType, List<Transform>> diffData;

            if (!_placeholders.ContainsKey(difficulty))
            {
                diffData = new Dictionary<PuzzleObjectType, List<Transform>>();

                _placeholders.Add(difficulty, diffData);
            }
            else
            {
                _placeholders.TryGetValue(difficulty, out diffData);
            }

            if (!diffData.ContainsKey(type))
            {
                diffData.Add(type, list);
            }
        }

        /// <summary>
        /// Fills _slots with distinct animal ids and _pieces with distinct ids taken only from
        /// _slots, so every piece has a slot with the same animal. The draw needs at least as many
        /// entries in _info.Animals as there are slots, and no more pieces than slots.
        /// </summary>
        private void GenerateLists()
        {
            Dictionary<PuzzleObjectType, List<Transform>> diffData;
            _placeholders.TryGetValue(_difficulty, out diffData);

            diffData.TryGetValue(PuzzleObjectType.Slot, out _slotsTransforms);
            diffData.TryGetValue(PuzzleObjectType.Piece, out _piecesTransforms);

            var slotsCount = _slotsTransforms.Count;
            var piecesCount = _piecesTransforms.Count;

            var i = 0;

            var animalsPool = _info.Animals;
            _slots = new List<int>();
            for(i = 0; i < slotsCount; i++){
                var rndIdx = Random.Range(0, animalsPool.Count - 1);
                var rndAnimal = animalsPool[rndIdx];
                _slots.Add(rndAnimal);
                // Removing the chosen id keeps slot animals unique. This removes entries from the
                // list held by _info.
                animalsPool.Remove(rndAnimal);
            }

            // Pieces draw from a copy of the slot animals, so _slots itself stays whole for
            // CreateObjects.
            var animalsPool2 = new List<int>();
            for(i = 0; i < _slots.Count; i++){
                animalsPool2.Add(_slots[i]);
            }

            _pieces = new List<int>();
            for (i = 0; i < piecesCount; i++)
            {
                var rndIdx = Random.Range(0, animalsPool2.Count - 1);
                var rndAnimal = animalsPool2[rndIdx];
                _pieces.Add(rndAnimal);
                animalsPool2.Remove(rndAnimal);
            }
        }

        /// <summary>
        /// Slots are added to _items before pieces, and ShowHint and OnItemDropped scan _items in
        /// that order.
        /// </summary>
        private void CreateObjects()
        {
            Dictionary<PuzzleObjectType, List<Transform>> lists;
            _placeholders.TryGetValue(_difficulty, out lists);

            _items = new List<PuzzleItem>();

            var count = 0;
            count = _slots.Count;
            for (var i = 0; i < count; i++)
            {
                // Slot i is placed on placeholder i, so the order of the serialized list decides
                // which animal appears where.
                CreateObject(PuzzleObjectType.Slot, _slotsTransforms[i], _slots[i]);
            }

            count = _pieces.Count;
            for (var i = 0; i < count; i++)
            {
                CreateObject(PuzzleObjectType.Piece, _piecesTransforms[i], _pieces[i]);
            }
        }

        private void CreateObject(PuzzleObjectType type, Transform parent, int animal)
        {
            // The item is created as a child of the placeholder, so it starts at the placeholder's
            // position.
            var item = ViewUtil.Instantinate<PuzzleItem>(GamePrefabPathes.MiniGames.Puzzle.Item, parent);
            item.Initialize(_area, type, animal);

            // The view's handlers are wired in here so that drag state lives in the view rather
            // than in the items.
            item.OnSelected = OnItemSelected;
            item.OnDropped = OnItemDropped;

            _items.Add(item);
        }
        #endregion


        /// <summary>
        /// Starts a drag. _dragStartPos is the world point that the first FixedUpdate delta is
        /// measured from.
        /// </summary>
        private void OnItemSelected(PuzzleItem item, Vector3 pos)
        {
            Debug.Log("OnItemSelected");

            _selectedItem = item;
            _dragStartPos = pos;
            _isDragging = true;

            SimpleTutorialUtil.HideHintIfPresent();

            StartCoroutine(PlayGrabSound());
        }

        /// <summary>
        /// The flag stops a new grab sound from starting until the current one has played for its
        /// returned length, so quick re-grabs do not stack sounds.
        /// </summary>
        private IEnumerator PlayGrabSound()
        {
            if (_canPlayGrabSound)
            {
                _canPlayGrabSound = false;
                var length = SoundService.PlaySound("sfx_puzzle_game_select_piece", SoundService.SoundType.SFX);
                yield return new WaitForSeconds(length);
                _canPlayGrabSound = true;
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Works on _selectedItem rather than the item argument. Every slot is checked, and a hit
        /// requires both box overlap and the same animal id.
        /// </summary>
        private void OnItemDropped(PuzzleItem item, Vector3 pos)
        {
            var droppedCorrectly = false;
            // check if dropped in correct slos
            for (var i = 0; i < _items.Count; i++)
            {
                if(_items[i].Type == PuzzleObjectType.Slot &&
                    Overlaps(_items[i].Collider.bounds, _selectedItem.Collider.bounds) &&
                    _selectedItem.Animal == _items[i].Animal)
                {
                    droppedCorrectly = true;
                    // The piece snaps to the slot's x and y, with its depth set to -3.
                    _selectedItem.transform.position = new Vector3(_items[i].transform.position.x, _items[i].transform.position.y, -3f);

                    // After Lock, the piece ignores further touch events and is skipped by
                    // ShowHint.
                    _selectedItem.Lock();
                    _correctCount++;
                    SoundService.PlayLocalizedSound(SoundService.Success);
                }
            }

            if (!droppedCorrectly)
            {
                // A miss returns the piece to the position recorded in PuzzleItem.Start.
                _selectedItem.transform.position = _selectedItem.InitialPosition;

                SoundService.PlaySound("sfx_memory_game_wrong_01", SoundService.SoundType.SFX, 0);
            }
            else
            {
                SoundService.PlaySound("sfx_game_meter_progress_bar_01", SoundService.SoundType.SFX, 0);
            }

            // Clearing the drag state stops FixedUpdate from moving the piece any further.
            _selectedItem = null;
            _isDragging = false;

            CheckPuzzleComplete();
        }

        /// <summary>
        /// Axis-aligned rectangle test on x and y only; depth is ignored. For example, a slot
        /// centred at (0,0) with extents (1,1) spans -1..1, and an item centred at (1.5,0) with the
        /// same extents spans 0.5..2.5. None of the separating checks holds, so the result is true.
        /// Edges that only touch also count as overlapping because the checks use strict
        /// comparisons.
        /// </summary>
        private bool Overlaps(Bounds slot, Bounds item)
        {
            float a_left = slot.center.x - slot.extents.x;
            float a_right = slot.center.x + slot.extents.x;
            float a_bottom = slot.center.y - slot.extents.y;
            float a_top = slot.center.y + slot.extents.y;

            float b_left = item.center.x - item.extents.x;
            float b_right = item.center.x + item.extents.x;
            float b_bottom = item.center.y - item.extents.y;
            float b_top = item.center.y + item.extents.y;

            return !(a_left > b_right || a_right < b_left || a_bottom > b_top || a_top < b_bottom);
        }

        private void CheckPuzzleComplete()
        {
            // Completion counts correctly placed pieces rather than filled slots.
            if (_correctCount == _pieces.Count)
            {
                Debug.Log("Puzzle complete!");

                _hintTime = float.MaxValue;
                // Invoke looks up the method by its string name, so renaming SendCloseGame breaks
                // the close without any compile error. The 3 s delay runs after the success sound
                // has started.
                Invoke("SendCloseGame", 3f);
            }
        }

        private void SendCloseGame()
        {
            // The OnGameClosing listeners run before the close request is dispatched on the view's
            // dispatcher with the value true.
            OnGameClosing();
            dispatcher.Dispatch(Controller.ScreensEvent.WantCloseChallenge, true);
        }
    }
}
