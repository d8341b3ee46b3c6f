/*
 * Runs the MatchIt mini-game on screen, with MinigameMatchItModel holding the rules and data. Chip
 * views are built per row from the model, rows are revealed one at a time with slide-in tweens,
 * and each pick bumps the chip and flies chips off screen before MatchItEvent.PieceSelected is
 * dispatched. Refresh is the re-entry point: it reuses, creates or trims views to match the model,
 * then reveals the next row, unlocks pieces after a miss on the last row, or starts the win
 * sequence. A win slides the first and last rows' chips together, shows particles and an animal
 * armature, then resets the board through MatchItEvent.Reset or calls Finish after five wins.
 * Chips are locked while animations and coroutines run, and these read the selection fields set at
 * pick time.
 */
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Core;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Controller;
using static Velterel.Controller.MiniGamePayloads;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;

namespace Velterel.View
{
    public class MatchItView : BaseMiniGameView
    {
        /// <summary>
        /// Number of wins before ResetGameOrFinish calls Finish instead of ResetGame;
        /// WaitOnWinAnimationComplete raises the counter, so the fifth completed board ends the
        /// game.
        /// </summary>
        private const int GAMES_PLAYED_TILL_FINISH = 5;
        /// <summary>
        /// StartGame arms the hint at now plus HintDelay plus HintDuration, so the first tap hint
        /// appears 12.5 seconds later unless a piece is picked first.
        /// </summary>
        private const float HintDelay = 10f;
        private const float HintDuration = 2.5f;
        
        private const float Y_OFFSET_WIN_ANIMATION = 0.9f;
        /// <summary>
        /// Local X where a revealed row's chips start before sliding in: slots 0 to 2 start at -10,
        /// any later slot at 28.
        /// </summary>
        private const float X_PIECE_ANIMATION_START_LEFT = -10;
        private const float X_PIECE_ANIMATION_START_RIGHT = 28;
        private const float DELAY_BETWEEN_PIECE_ANIMATIONS = 0.1f;
        private const float PIECE_ANIMATION_LENGTH = 0.5f;
        
        /// <summary>
        /// Fly-away moves a chip by +4 in local X and by 15 up or down in local Y while rotating it
        /// to -90 on Z, over 0.5 seconds.
        /// </summary>
        private const float PIECE_FLYAWAY_X_OFFSET = 4;
        private const float PIECE_FLYAWAY_Y_OFFSET = 15;
        private const float PIECE_FLYAWAY_DURATION = 0.5f;
        private const float PIECE_FLYAWAY_ROTATION_Z = -90;
        /// <summary>
        /// Also the delay before chip sounds play and before flown-away chip views are destroyed.
        /// </summary>
        private const float PIECE_MOVE_ANIMATION_LENGTH = 0.2f;

        private const float WIN_2ROWS_PIECE_OFFSET_Y = 0.5f; // Winner chip animation extra Y movement
        private const float WIN_3ROWS_PIECE1_OFFSET_Y = 0.86f; // Winner chip animation extra Y movement
        private const float WIN_3ROWS_PIECE3_OFFSET_Y = 0.84f; // Winner chip animation extra Y movement

        private const int SETS_COUNT = 16; // Same for all games in 1 location

        /// <summary>
        /// Prefab instance with one parent transform per row; replaced when the row count changes.
        /// </summary>
        private MatchItPiecesContainer _piecesContainer;

        /// <summary>
        /// Most recently revealed row; -1 makes the next Refresh hide every row and reveal row 0.
        /// </summary>
        private int _currentRow = - 1;
        /// <summary>
        /// Chip views per row, indexed by their slot in the row and kept parallel to the model's
        /// pieces; null after a win until Refresh rebuilds the lists.
        /// </summary>
        private List<List<MatchItPieceView>> _pieces;
        /// <summary>
        /// Row count the current container was built for; Refresh compares it to detect a layout
        /// change.
        /// </summary>
        private int _prevRowsCount;

        // Every frame - always the same index. In DB saved pieces get shuffled every game on every app restart
        private Dictionary<int, int> _pieceToFrame;

        /// <summary>
        /// Slide-in target positions captured by ShowRow, one per chip of the current row.
        /// </summary>
        private List<Vector3> _pieceTargetPositions;
        /// <summary>
        /// Chips chosen to leave after a pick; WaitDispatchSelectedPiece removes them from _pieces
        /// and destroys them.
        /// </summary>
        private List<MatchItPieceView> _piecesToFlyAway;

        /// <summary>
        /// Piece index, row and slot of the last pick, read by coroutines after delays; chips stay
        /// locked while those run.
        /// </summary>
        private int _selectedPiece;
        private int _selectedPieceRow = -1;
        private int _selectedPiecePosition;

        private int _playedGamesCount = 0;
        /// <summary>
        /// Game time at which Update shows the tap hint; float.MaxValue means disarmed.
        /// </summary>
        private float _hintTime = float.MaxValue;

        private bool _wasLastClickSuccessfull; // First piece click is TREATED as successful :) 

        /// <summary>
        /// Animal armatures still registered with WorldClock; OnDestroy unregisters any still
        /// tracked.
        /// </summary>
        private List<Armature> _armatures = new List<Armature>();
        
        /// <summary>
        /// Every flying chip's tween calls back on completion, but this flag lets only the first
        /// one start WaitDispatchSelectedPiece; OnPieceSelected clears it per pick.
        /// </summary>
        private bool _startedFlyAwayCoroutine;
        
        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters);
            CameraService.ZoomCameraTo(ViewValues.CameraNormalSize, 0, 0);
        }

        public override void CloseView(object parameters)
        {
            base.CloseView(parameters);
            
            SoundService.ProcessScreenSwitching();

            // References are dropped before Destroy; Unity then calls OnDestroy, which unregisters
            // any remaining armatures.
            _pieces = null;

            _piecesContainer = null;
            _pieceToFrame = null;
            _pieceTargetPositions = null;
            _piecesToFlyAway = null;

            Destroy(gameObject);
        }

        protected override void InitGame()
        {
            // The extra data must be an Area or the cast throws; the location drives frames,
            // sounds and which animal appears.
            _location = (Area) _extraData;
            // Builds the row lists and runs the first Refresh, which reveals row 0 because
            // _currentRow is -1.
            CreatePieces();
            _playedGamesCount = 0;
            _wasLastClickSuccessfull = false;

            SoundService.PlaySound("Minigame/Music_" + MiniGame.MatchIt, SoundService.SoundType.Music);
        }

        private void SetGuidedExperiencePassed()
        {
            GuidedTutorial.SetStepAsPassed(GuidedTutorialEnum.MatchIT);
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
        }

        protected override void StartGame(bool isGameLocked = false)
        {
            _hintTime = Time.time + HintDelay + HintDuration;
        }

        protected override MiniGame GetCurrentMiniGame()
        {
            return MiniGame.MatchIt;
        }

        // --------------------------------------------------------------------------------------
        // ------------------------------------- Unity specific ---------------------------------
        // --------------------------------------------------------------------------------------

        private void Update()
        {
            // The time is set back to float.MaxValue before showing, so the hint plays once until
            // StartGame arms it again.
            if (Time.time >= _hintTime)
            {
                _hintTime = float.MaxValue;
                ShowHint();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            _armatures.ForEach(arm => { WorldClock.Clock.Remove(arm); });
            _armatures.Clear();
        }

        // --------------------------------------------------------------------------------------
        // ------------------------------------- Private ----------------------------------
        // --------------------------------------------------------------------------------------

        private void ShowHint()
        {
            // Scans rows in order and slots left to right, points at the first piece the model
            // accepts for its row, then stops; if none is valid no hint shows.
            for (int i = 0; i < _pieces.Count; i++)
            {
                for (int j = 0; j < _pieces[i].Count; j++)
                {
                    bool isValid = MinigameMatchItModel.IsValidPiece(i, _pieces[i][j].GetPieceIndex());

                    // Same thing for enabled, no need to check
                    if (isValid)
                    {
                        SimpleTutorialUtil.PlayTapTutorial(transform, 
                            _pieces[i][j].transform.position - Vector3.forward, 1f);
                        return;
                    }
                }
            }
        }

        public void Refresh()
        {
            // Called repeatedly to re-sync views with the model; rebuilds the row lists when a win
            // has cleared them.
            int rowsCount = MinigameMatchItModel.GetRowsCount();

            if (_pieces == null)
            {
                InitPiecesArrays();
            }

            // A new container is built when none exists or the row count differs from the last
            // Refresh; the old one is destroyed first.
            if (_piecesContainer == null || _prevRowsCount != rowsCount)
            {
                // Refresh change position of chips transform
                if (_piecesContainer != null)
                {
                    Destroy(_piecesContainer.gameObject);
                    _piecesContainer = null;
                }
                
                _piecesContainer = ViewUtil.Instantinate<MatchItPiecesContainer>(GamePrefabPathes.MiniGames.MatchIt.GetPiecesContainerFor(rowsCount), transform);

                float scale = ViewUtil.GetScaleFactorFor(1, 0.8f);
                _piecesContainer.transform.localScale = new Vector3(scale, scale, scale);
            }

            _prevRowsCount = rowsCount;

            // Rows are synced before being positioned and before the completion check, which reads
            // the first view of the first and last rows.
            for (int i = 0; i < rowsCount; i++)
            {
                CreatePiecesForRow(i);
            }

            int piecesCount = 0;

            // We have parent for each row for easier calculations
            for (int i = 0; i < rowsCount; i++)
            {
                Transform rowContainer = _piecesContainer.GetParentFor(i);

                int piecesInRow = MinigameMatchItModel.GetPiecesCountFor(i);
                piecesCount += piecesInRow;

                // Each row parent takes its Y from the container and keeps its current Z, which
                // ShowRow may have shifted.
                rowContainer.localPosition = new Vector3(0f, _piecesContainer.GetContainerY(i), rowContainer.localPosition.z);
            }

            // When complete, this call itself locks pieces and starts the win animation.
            bool gameCompleted = CheckIfGameComplete();

            if (_currentRow == - 1) // - 1 means we show all stacked on the start
            {
                for (int i = 0; i < rowsCount; i++)
                {
                    _piecesContainer.GetParentFor(i).gameObject.SetActive(false);
                }

                ShowRow(0);
            }
            else
            {
                // If successful click - new row appears
                if (MinigameMatchItModel.GetPiecesCountFor(_currentRow) == 1)
                {
                    if (_currentRow + 1 < MinigameMatchItModel.GetRowsCount())
                    {
                        if (_wasLastClickSuccessfull)
                        {
                            ShowRow(_currentRow + 1);
                        }
                    }
                    else
                    {
                        // If it's a last row and user miss last click - unlock all pieces and let user to click again
                        if (!gameCompleted)
                        {
                            UnlockAllPieces();
                        }
                    }
                }
            }
        }

        private void CreatePieces()
        {
            InitPiecesArrays();
            Refresh();
        }

        private void InitPiecesArrays()
        {
            int rowsCount = MinigameMatchItModel.GetRowsCount();
            _pieces = new List<List<MatchItPieceView>>();
            for (int i = 0; i < rowsCount; i++)
            {
                _pieces.Add(new List<MatchItPieceView>());
            }
            
            ProfilerUtils.Log("InitPiecesArrays - " + rowsCount);
        }

        private void CreatePiecesForRow(int row)
        {
            int piecesCountInRow = MinigameMatchItModel.GetPiecesCountFor(row);

            // We use it for index of pieces
            if (row == 0 && _pieceToFrame == null)
            {
                _pieceToFrame = new Dictionary<int, int>();
                for (int i = 0; i < piecesCountInRow; i++)
                {
                    _pieceToFrame.Add(MinigameMatchItModel.GetPieceIndexAt(row, i), i);
                }
            }

            for (int i = 0; i < piecesCountInRow; i++)
            {
                // An existing view for the slot is re-initialised with the model's current index;
                // otherwise a new view is created.
                if (_pieces[row].Count > i && _pieces[row][i] != null)
                {
                    int pieceIndex = MinigameMatchItModel.GetPieceIndexAt(row, i);
                    int frame = _pieceToFrame[pieceIndex];
                    _pieces[row][i].Init(_location, i, pieceIndex, row, frame);
                }
                else
                {
                    CreatePiece(i, MinigameMatchItModel.GetPieceIndexAt(row, i), row);
                }
            }

            // Extra views are destroyed from the end. Example: the model has 2 pieces and 4 views
            // exist, so the views at slots 3 and 2 go.
            while (_pieces[row].Count > piecesCountInRow)
            {
                int index = _pieces[row].Count - 1;
                MatchItPieceView pieceView = _pieces[row][index];
                _pieces[row].RemoveAt(index);
                Destroy(pieceView.gameObject);
            }

            // Refresh after winning
            if (_currentRow != - 1 && row == _currentRow)
            {
                UpdatePiecePositions(row);
            }
        }
        
        private void CreatePiece(int index, int pieceIndex, int rowIndex)
        {
            Transform parentTransform = _piecesContainer.GetParentFor(rowIndex);
            
            var piece = ViewUtil.Instantinate<MatchItPieceView>(GamePrefabPathes.MiniGames.MatchIt.Piece, parentTransform, false);
            
            int frame = _pieceToFrame[pieceIndex];
            piece.Init (_location, index, pieceIndex, rowIndex, frame);
            piece.UpdatePosition(MinigameMatchItModel.GetPiecesCountFor(rowIndex));

            // Routes the view's selection callback into OnPieceSelected.
            piece.OnSelected = (selectedPiece, row, position, pieceType) => { OnPieceSelected(selectedPiece, row, position, pieceType); };
            _pieces[rowIndex].Add (piece);

            // The three-row layout uses smaller chips.
            if (MinigameMatchItModel.GetRowsCount() == 3)
            {
                piece.transform.localScale = new Vector3(0.45f, 0.45f, 1f);
            }
        }

        private bool CheckIfGameComplete()
        {
            // Complete when every row is empty, or when the last pick was valid and the total chip
            // count equals the row count. Example: 3 rows holding 1, 1, 1 after a valid pick is
            // complete; 2, 1, 1 totals 4 and is not.
            bool result = true;

            // 1. Has at least 1 pieces on any row - not complete
            int rowsCount = MinigameMatchItModel.GetRowsCount();

            for (int i = 0; i < rowsCount; i++)
            {
                if (MinigameMatchItModel.GetPiecesCountFor(i) >= 1)
                {
                    result = false;
                    break;
                }
            }

            // 2. Has 0 pieces on every row - complete
            int totalPiecesCount = 0;
            for (int i = 0; i < rowsCount; i++)
            {
                totalPiecesCount += MinigameMatchItModel.GetPiecesCountFor(i);
            }

            if (MinigameMatchItModel.IsValidPiece(_selectedPieceRow, _selectedPiece) && totalPiecesCount == rowsCount)
            {
                result = true;
            }

            if (result)
            {
                LockAllPieces();

                _piecesContainer.ReturnContainersToOriginalZ();

                // Animate together
                float animTargetY1, animTargetY2;
                int pieceRow2;

                // The first chips of row 0 and of the last row move toward each other: with 2 rows
                // each moves 0.5; otherwise row 0 moves down 0.86 and row 2 up 0.84, and any row
                // count other than 2 uses row 2.
                if (MinigameMatchItModel.GetRowsCount() == 2)
                {
                    animTargetY1 = _pieces[0][0].transform.localPosition.y - WIN_2ROWS_PIECE_OFFSET_Y;
                    animTargetY2 = _pieces[1][0].transform.localPosition.y + WIN_2ROWS_PIECE_OFFSET_Y;
                    pieceRow2 = 1;
                }
                else
                {
                    animTargetY1 = _pieces[0][0].transform.localPosition.y - WIN_3ROWS_PIECE1_OFFSET_Y;
                    animTargetY2 = _pieces[2][0].transform.localPosition.y + WIN_3ROWS_PIECE3_OFFSET_Y;
                    pieceRow2 = 2;
                }

                // The win sequence starts when the last-row tween completes; the connect sound
                // fires 0.2 seconds into the 0.5 second move.
                _pieces[0][0].transform.DOLocalMoveY(animTargetY1, PIECE_ANIMATION_LENGTH).SetEase(Ease.InOutBack);
                _pieces[pieceRow2][0].transform.DOLocalMoveY(animTargetY2, PIECE_ANIMATION_LENGTH).SetEase(Ease.InOutBack)
                    .OnComplete(() => { StartCoroutine(WaitOnWinAnimationComplete()); });


                DelayCallManager.Instance.DelayMethodCall(PlayChipsConnectSound, PIECE_MOVE_ANIMATION_LENGTH);
                
                
                return true;
            }

            return false;
        }

        private IEnumerator WaitOnWinAnimationComplete()
        {
            // Timeline: a 0.3 second pause, then sound and particles, 0.5 seconds more, then chips
            // are removed and the animal shown; particles are destroyed 2 seconds after that.
            yield return new WaitForSeconds(0.3f);

            SoundService.PlaySound("sfx_mini_game_gift_explosion2", SoundService.SoundType.SFX);

            // The win is counted here, before the animal animation; ResetGameOrFinish reads this
            // count.
            _playedGamesCount++;

            GameObject particles =
                ViewUtil.Instantinate<GameObject>(GamePrefabPathes.MiniGames.MatchIt.FlashParticles, transform);

            yield return new WaitForSeconds(0.5f);

            
            // Leaves _pieces null, so the next Refresh rebuilds the row lists.
            RemoveAllPieces();

            PlayAnimalActionSound();

            string animalFullName = MinigameMatchItModel.GetRightAnimalFullName(_location);
            string animalName = MinigameMatchItModel.GetRightAnimalName(_location);
            string animationName = "Action1";

            // Fade-armature mode is on only around this one creation call.
            DragonBones.MarkCreateFadeArmatureModeOn();
            
            Armature armature = ViewUtil.CreateMeshedBoneAnimationSerialized( 
                 BoneAnimations.AnimalsDirectory + animalFullName + "/", 
                 animalFullName, false, CommonPathes.ExtraSkeletonFileName);
            
            DragonBones.MarkCreateFadeArmatureModeOff();
            
            // Tracked so OnDestroy can unregister it from WorldClock if the view closes
            // mid-animation.
            _armatures.Add(armature);
            
            armature.Display.UnityTransform.SetParent(transform, false);
            armature.Display.UnityTransform.localScale = AnimalsCorrections.GetMatchItScaleFor(animalName);
            armature.Display.UnityTransform.localPosition = AnimalsCorrections.GetMatchItPositionFor(animalName);
                                         
            armature.Animation.GotoAndPlay(animationName, -1, -1, 1, 0, null, "sameLayerAndGroup", true, true, true, false,
                string.Empty);
  
            // When the animal animation completes, the next board or Finish is requested while the
            // armature fades out over 0.5 seconds; the fade callback unregisters, destroys and
            // untracks it.
            armature.Animation.OnComplete = () =>
            {
                ResetGameOrFinish();
                
                armature.ChangeMaterialForFadeMode();
                
                armature.Display.UnityTransform.gameObject
                    .AddComponent<MeshesFader>()
                    .FadeOut(0.5f, armature, true, () =>
                    {
                        WorldClock.Clock.Remove(armature);
                        Destroy(armature.Display.UnityTransform.gameObject);
                        _armatures.Remove(armature);
                    });
            };

            yield return new WaitForSeconds(2f);
            Destroy(particles);
        }

        private void ResetGameOrFinish()
        {
            // Example: after the 4th win the count is 4, so the board resets; the 5th win makes it
            // 5 and finishes.
            if (_playedGamesCount < GAMES_PLAYED_TILL_FINISH)
            {
                ResetGame();
            }
            else
            {
                Finish();
            }
        }

        private void ResetGame()
        {
            // Clearing the frame map makes CreatePiecesForRow rebuild it from the new row 0, and
            // -1 makes the next Refresh hide all rows and reveal row 0.
            _pieceToFrame = null;
            _currentRow = -1;
            
            // We need to show columns
            dispatcher.Dispatch(MatchItEvent.Reset);
        }

        private void ShowRow(int rowIndex)
        {
            // Row 0 keeps its Z; each later row shifts the container on Z.
            if (rowIndex > 0)
            {
                _piecesContainer.ShiftContainerDownOnZ(rowIndex);
            }

            _currentRow = rowIndex;

            // Row parents stay inactive until revealed.
            _piecesContainer.GetParentFor(_currentRow).gameObject.SetActive(true);

            _pieceTargetPositions = new List<Vector3>();

            // Each piece animate when new row appear
            int pieceCount = MinigameMatchItModel.GetPiecesCountFor(_currentRow);
            for (int i = 0; i < pieceCount; i++)
            {
                // They already in proper positions, this part can be refactored
                _pieceTargetPositions.Add(_pieces[_currentRow][i].transform.localPosition);

                // Example: 5 chips put slots 0, 1, 2 at x -10 and slots 3, 4 at x 28; Y and Z are
                // kept.
                float startOutScreenX = i < 3 ? X_PIECE_ANIMATION_START_LEFT : X_PIECE_ANIMATION_START_RIGHT;

                _pieces[_currentRow][i].transform.localPosition = 
                    new Vector3(startOutScreenX, 
                        _pieces[_currentRow][i].transform.localPosition.y,
                        _pieces[_currentRow][i].transform.localPosition.z);
            }

            StartCoroutine(ShowEachPiece());
        }

        private IEnumerator ShowEachPiece()
        {
            // Each chip slides for 0.5 seconds, started 0.1 seconds apart. Example: with 4 chips
            // the last starts at 0.3 seconds and OnPiecesShown runs at 0.4 seconds while tweens
            // are still moving.
            DelayCallManager.Instance.DelayMethodCall(PlayChipsAppearSound, PIECE_MOVE_ANIMATION_LENGTH);
            
            int piecesCount = MinigameMatchItModel.GetPiecesCountFor(_currentRow);

            for (int i = 0; i < piecesCount; i++)
            {
                _pieces[_currentRow][i].transform.DOLocalMoveX(_pieceTargetPositions[i].x, PIECE_ANIMATION_LENGTH)
                             .SetEase(Ease.InOutBack);
                yield return new WaitForSeconds(DELAY_BETWEEN_PIECE_ANIMATIONS);
            }

            OnPiecesShown();
        }
        
        private void OnPiecesShown()
        {
            // Row 0 gets the intro and animal name; later rows get a theme prompt. The tutorial
            // step is marked passed and saved after every reveal.
            if (_currentRow == 0)
            {
                StartCoroutine(PlayVOForFirstRow());
            }
            else
            {
                PlayVOForNextRow(_currentRow);
            }

            SetGuidedExperiencePassed();
        }

        private IEnumerator PlayVOForFirstRow()
        {
            LockAllPieces(); //if user will be trying to drag piece while animation is running
            
            float length = SoundService.PlayLocalizedSound("Trivia/sfx_Trivia_intro_name");
            // Waits for the intro clip's length so the name plays after it; chips stay locked
            // until then.
            yield return new WaitForSeconds(length);

            string animalName = MinigameMatchItModel.GetRightAnimalName(_location);

            // Example: "<location>/Names/sfx_name_<animal>".
            string soundName = _location + "/Names/sfx_name_" + animalName;
            SoundService.PlayLocalizedSound(soundName);

            UnlockAllPieces();
        }

        private void PlayVOForNextRow(int rowIndex)
        {
            // The theme comes from the chip holding the model's valid pair index; Head is the
            // default when no chip in the row matches, and Head plays no prompt because the switch
            // has no case for it.
            MinigameMatchItModel.PieceType type = MinigameMatchItModel.PieceType.Head;
            int pieceIndex = MinigameMatchItModel._validPairIndex;

            for (int i = 0; i < _pieces[rowIndex].Count; i++)
            {
                if (_pieces[rowIndex][i].GetPieceIndex() == pieceIndex)
                {
                    type = _pieces[rowIndex][i].GetTheme();
                    break;
                }
            }

            switch (type)
            {
                case MinigameMatchItModel.PieceType.Body:
                    SoundService.PlayLocalizedSound("MatchIt/sfx_MatchIt_body");
                    break;
                case MinigameMatchItModel.PieceType.Food:
                    SoundService.PlayLocalizedSound("MatchIt/sfx_MatchIt_food");
                    break;
                case MinigameMatchItModel.PieceType.Place:
                    SoundService.PlayLocalizedSound("MatchIt/sfx_MatchIt_habitat");
                    break;
            }
        }

        private void UpdatePiecePositions(int rowIndex)
        {
            StartCoroutine(MoveEachPiece(rowIndex));
        }

        private IEnumerator MoveEachPiece(int rowIndex)
        {
            int piecesCount = MinigameMatchItModel.GetPiecesCountFor(rowIndex);

            for (int i = 0; i < piecesCount; i++)
            {
                // Each chip slides to its slot for the current count in 0.2 seconds, started 0.1
                // seconds apart.
                float endX = _pieces[rowIndex][i].GetPieceTargetPosition(i, piecesCount).x;
                _pieces[rowIndex][i].transform.DOLocalMoveX(endX, PIECE_MOVE_ANIMATION_LENGTH)
                             .SetEase(Ease.InOutBack);
                yield return new WaitForSeconds(DELAY_BETWEEN_PIECE_ANIMATIONS);
            }
        }

        private void OnPieceSelected(int piece, int rowIndex, int piecePosition, MinigameMatchItModel.PieceType theme)
        {
            // A pick disarms the hint; only StartGame sets it again.
            _hintTime = float.MaxValue;
            SimpleTutorialUtil.HideHintIfPresent();
            
            _startedFlyAwayCoroutine = false;

            _selectedPiece = piece;
            _selectedPieceRow = rowIndex;
            _selectedPiecePosition = piecePosition;

            bool valid = MinigameMatchItModel.IsValidPiece(_selectedPieceRow, _selectedPiece);

            SoundService.PlaySound(valid
                    ? "sfx_memory_game_success_01"
                    : "sfx_memory_game_wrong_01", SoundService.SoundType.SFX);

            // Chips stay locked until DispatchSelectedPiece unlocks them after the fly-away.
            LockAllPieces();

            _wasLastClickSuccessfull = valid;
            
            

            // This code can be refactored
            
            TweensUtil.DoBump(_pieces[_selectedPieceRow][_selectedPiecePosition].transform, () =>
            {
                // After the bump, a hit sends every other chip in the row away and a miss sends
                // only the picked chip. Example: a hit on slot 1 of 3 makes slots 0 and 2 fly.
                _piecesToFlyAway = new List<MatchItPieceView>();

                if (valid)
                {
                    // Find pieces to fly out
                    for (int i = 0; i < _pieces[_selectedPieceRow].Count; i++)
                    {
                         if (i != _selectedPiecePosition)
                        {
                            _piecesToFlyAway.Add(_pieces[_selectedPieceRow][i]);
                        }
                    }

                    // Corner case - fly away to previous row & chips could be in any order (And after shuffle it has another
                    // IDs and positions)

                    if (_piecesToFlyAway.Count == 0)
                    {
                        // With a lone chip nothing flies, so the dispatch only waits 0.2 seconds
                        // with an empty list.
                        StartCoroutine(WaitDispatchSelectedPiece());
                    }
                }
                else
                {
                    _piecesToFlyAway.Add(_pieces[_selectedPieceRow][_selectedPiecePosition]);
                }

                if (_piecesToFlyAway.Count > 0)
                {
                    StartCoroutine(MakeChipsFlyAway(rowIndex));
                }
            });
        }

        private IEnumerator MakeChipsFlyAway(int rowIndex, float delay = PIECE_ANIMATION_LENGTH)
        {
            yield return new WaitForSeconds(delay);
            
            PlayChipsFlyAwaySound();

            for (int i = 0; i < _piecesToFlyAway.Count; i++)
            {
                float xOffset = PIECE_FLYAWAY_X_OFFSET;
                float yOffset = PIECE_FLYAWAY_Y_OFFSET;

             // Bottom-row chips fly downward (row 2, or row 1 when there are two rows); all others
             // fly up.
             if (rowIndex == 2 || (MinigameMatchItModel.GetRowsCount() == 2 && rowIndex == 1))
                {
                    yOffset = -PIECE_FLYAWAY_Y_OFFSET;
                }

                // Rotate
                _piecesToFlyAway[i].transform.DORotate(new Vector3(0, 0f, PIECE_FLYAWAY_ROTATION_Z), PIECE_FLYAWAY_DURATION);
                Vector3 endPosition = new Vector3(_piecesToFlyAway[i].transform.localPosition.x + xOffset,
                    _piecesToFlyAway[i].transform.localPosition.y + yOffset,
                    _piecesToFlyAway[i].transform.localPosition.z);

                _piecesToFlyAway[i].transform.DOLocalMove(endPosition, PIECE_FLYAWAY_DURATION)
                        .OnComplete(() =>
                        {
                            // All tweens share one duration, and the flag lets only the first
                            // completion start the dispatch.
                            if (!_startedFlyAwayCoroutine) 
                            {
                                StartCoroutine(WaitDispatchSelectedPiece());
                                _startedFlyAwayCoroutine = true;
                            }
                        });
            }
        }

        private IEnumerator WaitDispatchSelectedPiece()
        {
            Debug.Log("!!!!WaitDispatchSelectedPiece");
            yield return new WaitForSeconds(PIECE_MOVE_ANIMATION_LENGTH);

            // Views are removed by reference because slots shift as chips go, then destroyed.
            for (int i = 0; i < _piecesToFlyAway.Count; i++)
            {
                _pieces[_selectedPieceRow].Remove(_piecesToFlyAway[i]);
                Destroy(_piecesToFlyAway[i].gameObject);
            }

            DispatchSelectedPiece();
        }

        private void DispatchSelectedPiece()
        {
            UnlockAllPieces();
            // Unlocks first, then dispatches; the payload carries the piece index and row, not the
            // slot.
            dispatcher.Dispatch(MatchItEvent.PieceSelected, new MatchItSelectedPiece(_selectedPiece, _selectedPieceRow));
        }

        private void RemoveAllPieces()
        {
            // We could not remove then - but it only runs one time. Need to be sure that nothing happens with missing bugs
            for (int i = 0; i < _pieces.Count; i++)
            {
                for (int j = 0; j < _pieces[i].Count; j++)
                {
                    Destroy(_pieces[i][j].gameObject);
                }
            }
            
            _pieces = null;
        }
        
        private void LockAllPieces()
        {
            ProfilerUtils.Log("!!!!LockAllPieces");
            // LockAllPieces and UnlockAllPieces touch every view in every row and both need
            // _pieces to be non-null.
            for (int i = 0; i < _pieces.Count; i++)
            {
                for (int j = 0; j < _pieces[i].Count; j++)
                {
                    _pieces[i][j].SetLocked(true);
                }
            }
        }
        
        private void UnlockAllPieces()
        {
                ProfilerUtils.Log("!!!!UnlockAllPieces");
            for (int i = 0; i < _pieces.Count; i++)
            {
                for (int j = 0; j < _pieces[i].Count; j++)
                {
                    _pieces[i][j].SetLocked(false);
                }
            }
        }

        private void OnNewDifficultyClosed()
        {
            UnlockAllPieces();
        }
        
        private void PlayAnimalActionSound()
        {
            // Example: location L and animal A give "AnimalsSFX/L/sfx_animal_LA".
            string soundName = "AnimalsSFX/{0}/sfx_animal_{1}";
            soundName = string.Format(soundName, _location.ToString(), _location.ToString());
            soundName += MinigameMatchItModel.GetRightAnimalName(_location);

            SoundService.PlaySound(soundName, SoundService.SoundType.SFX);
        }

        private void PlayChipsAppearSound()
        {
            SoundService.PlaySound("sfx_match_chips_appear", SoundService.SoundType.SFX);
        }
        
        private void PlayChipsFlyAwaySound()
        {
            SoundService.PlaySound("sfx_match_chips_away", SoundService.SoundType.SFX);
        }
        
        private void PlayChipsConnectSound()
        {
            SoundService.PlaySound("sfx_match_chips_connect", SoundService.SoundType.SFX);
        }
    }
}
