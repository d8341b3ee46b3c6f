/*
 * Abstract base for a mini-game scene. StartWith stores the UI view and calls StartGameWith. That
 * method checks the lock, stores difficulty and location, runs the subclass's InitGame and then
 * StartGame, and sets up the lock overlay. Finish marks the game done and dispatches Finished
 * after a delay. The well-done, round and outro popups are created under this transform. The round
 * popup and outro each close an active well-done popup first, and a new well-done popup closes an
 * active one. A locked game shows a touch overlay that opens the locked popup; from there the
 * player goes back to the fair or to the unlock offer.
 */
using Velterel.Controller;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.Service;
using Velterel.View.Utils;
using System.Collections;
using Velterel.Constants;
using Velterel.View.Popups;
using UnityEngine;


namespace Velterel.View
{
    public abstract class BaseMiniGameView : BaseView, IMiniGame, IClosable
    {
        /// <summary>
        /// Touch catcher shown over a locked game; it is optional, because every use checks it for
        /// null.
        /// </summary>
        [SerializeField]
        private TouchDispatcher _lockedHandlerTouchDispatcher;

        protected IMiniGameUI _miniGameUI;

        protected float _difficulty;
        protected int _localizedDifficulty;
        protected object _extraData;
        protected Area _location;
        protected bool _isFinished;
        protected bool _isStarted;

        private WellDonePopup _wellDonePopup;
        private OutroView _outroView;
        private RoundPopupView _roundPopupView;

        protected BaseMiniGameUIView _miniGameUIView;

        protected abstract void InitGame();

        protected abstract void StartGame(bool isGameLocked = false);

        #region IMiniGame
        /// <summary>
        /// The lock is checked before any field is set, so an override of CheckIfGameLocked cannot
        /// rely on _difficulty, _location or _miniGameUI yet.
        /// </summary>
        void IMiniGame.StartGameWith(IMiniGameUI miniGameUI, float difficulty, object extraData)
        {
            var isGameLocked = CheckIfGameLocked();

            _miniGameUI = miniGameUI;
            _difficulty = difficulty;
            _extraData = extraData;
            // extraData must box a value that unboxes to int, or this throws. It is read again the
            // same way in ShowOutro.
            _location = (Area)(int)_extraData;
            _miniGameUI.SetLocation(_location);

            InitGame();
            StartGame(isGameLocked);

            ShowLockedClickHandler(isGameLocked);
        }

        /// <summary>
        /// Hides the whole UI view and shows the outro. The UI's back click is routed to the outro,
        /// and the outro's return event removes this view from the shown popups.
        /// </summary>
        void IMiniGame.ShowOutro(int progress)
        {
            if (_wellDonePopup != null && _wellDonePopup.gameObject.activeSelf)
            {
                _wellDonePopup.Close();
            }
            _miniGameUIView.gameObject.SetActive(false);

            _outroView = ViewUtil.Instantinate<OutroView>(GamePrefabPathes.MiniGames.Outro, transform);
            _location = (Area)(int)_extraData;
            _outroView.ShowOutro(progress, _location, GetCurrentMiniGame());
            _outroView.OnReturnToFair += OnReturnToFairClick;
            _miniGameUIView.OnBackClick += _outroView.OnBackClick;
        }
        #endregion

        /// <summary>
        /// Closing goes through the UI view's fair-return request and always reports success.
        /// </summary>
        bool IClosable.Close()
        {
            _miniGameUIView.ReturnToFair();
            return true;
        }

        private void OnBackClick()
        {
            PopupSystem.Instance.RemovePopup(this);
        }

        /// <summary>
        /// _miniGameUIView is set before StartGameWith, so InitGame and StartGame in subclasses can
        /// already use it; the Location parameter becomes extraData.
        /// </summary>
        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            _miniGameUIView = (BaseMiniGameUIView)viewUI;
            var openMiniGameParams = (ScreensEventPayloads.OpenMiniGame)parameters;
            ((IMiniGame)this).StartGameWith((IMiniGameUI)viewUI, openMiniGameParams.Difficulty, openMiniGameParams.Location);

            _miniGameUIView.OnBackClick += OnBackClick;
        }

        private void OnReturnToFairClick()
        {
            PopupSystem.Instance.RemovePopupFromShown(this);
        }

        #region protected methods
        /// <summary>
        /// The finished flag and the UI mark are set at once; the Finished event, with this game
        /// and its location, waits for the delay.
        /// </summary>
        protected virtual void Finish(float delay = 0)
        {
            _isFinished = true;
            _miniGameUI.MarkGameFinished();

            StartCoroutine(FinishedCoroutine(delay));
        }

        protected virtual void OnMiniGameLoaded()
        {
            StartCoroutine(PlayGameSounds());
        }

        protected virtual void PlayMiniGameSound()
        {
        }

        /// <summary>
        /// Subclasses override this to name themselves; the value feeds the outro, the Finished
        /// payload and the locked popup's title.
        /// </summary>
        protected virtual MiniGame GetCurrentMiniGame()
        {
            return MiniGame.MatchIt;
        }

        protected void ShowNewDifficultyLevelPopup(int animals, System.Action OnClosed = null, float delay = 0)
        {
            StartCoroutine(CreateNewDifficultyLevelPopup(animals, OnClosed, delay));
        }

        /// <summary>
        /// The wait comes before the check, so a well-done popup opened during the delay is still
        /// closed before the round popup appears.
        /// </summary>
        IEnumerator CreateNewDifficultyLevelPopup(int animals, System.Action OnClosed, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (_wellDonePopup != null && _wellDonePopup.gameObject.activeSelf)
            {
                _wellDonePopup.Close();
            }
            _roundPopupView = ViewUtil.Instantinate<RoundPopupView>(GamePrefabPathes.MiniGames.RoundPopup, transform);
            _roundPopupView.Show(animals);
            if (OnClosed != null)
                _roundPopupView.OnClosed += OnClosed;
        }

        /// <summary>
        /// This should be used on Minigame complete
        /// </summary>
        protected void ShowWellDonePopup(System.Action onShownCallback, System.Action onClosed = null)
        {
            // A well-done popup is not opened over a visible outro or round popup; in that case
            // neither callback is ever called.
            if ((_outroView != null && _outroView.gameObject.activeSelf) || (_roundPopupView != null &&
                   _roundPopupView.gameObject.activeSelf))
            {
                return;
            }
            if (_wellDonePopup != null && _wellDonePopup.gameObject.activeSelf)
            {
                _wellDonePopup.Close();
            }
            _wellDonePopup = ViewUtil.Instantinate<WellDonePopup>(GamePrefabPathes.MiniGames.WellDonePopup, transform);
            _wellDonePopup.Show(onShownCallback, onClosed);
        }

        /// <summary>
        /// The mini-game is locked until the user has bought a pack.
        /// </summary>
        protected virtual bool CheckIfGameLocked()
        {
            return !PurchasesModel.WasPackBought();
        }

        /// <summary>
        /// Checks the lock again after a purchase, so the overlay is hidden once the game is
        /// unlocked.
        /// </summary>
        public virtual void OnBuySuccess(object data)
        {
            var isGameLocked = CheckIfGameLocked();
            ShowLockedClickHandler(isGameLocked);
        }

        protected virtual void ShowLockedClickHandler(bool isGameLocked = false)
        {
            if (_lockedHandlerTouchDispatcher != null)
            {
                _lockedHandlerTouchDispatcher.gameObject.SetActive(isGameLocked);
                if (isGameLocked)
                {
                    // Assigned with = rather than +=, so repeated calls leave one handler.
                    _lockedHandlerTouchDispatcher.OnTouchUp = OnLockedHandlerTouch;
                }
            }
        }

        protected virtual void OnFairClickFromLockedPopup()
        {
            dispatcher.Dispatch(ScreensEvent.WantOpenArea,
                new ScreensEventPayloads.OpenArea(
                    EnvironmentManager.GetCurrentArea(), null, null,
                    isReturningFromFair: true,
                    lastActiveAnimal: EnvironmentManager.GetLastAnimalIndex()
                ));
        }

        /// <summary>
        /// When the offer reports success, the full-screen raycast blocker is removed and
        /// OnUnlocked runs. When it ends with wasBought false, the locked popup opens again, so the
        /// player stays inside the lock flow.
        /// </summary>
        protected virtual void OnUnlockClickFromLockedPopup()
        {
            OfferNotificationView.ShowPopup(
                (_) =>
                {
                    PopupSystem.Instance.RemoveFullScreenRaycastBlocker();
                    OnUnlocked();
                },
                (wasBought) =>
                {
                    if (!wasBought)
                        ShowMinigameLockedPopup();
                }
            );

        }

        protected virtual void OnUnlocked()
        {
        }

        protected void OnLockedHandlerTouch(object data)
        {
            // Touches are ignored while any popup is up, so the locked popup cannot be stacked on
            // itself.
            if (PopupSystem.Instance.IsAnyPopupNow())
                return;

            ShowMinigameLockedPopup();
        }

        protected void ShowMinigameLockedPopup()
        {
            PopupSystem.Instance.Show(
                PopupType.MinigameLockedPopup,
                Config.GetMinigameName(GetCurrentMiniGame()),
                (result) =>
                {
                    // The result must be a bool: true returns to the fair, and false opens the
                    // unlock offer.
                    if ((bool)result) OnFairClickFromLockedPopup();
                    else OnUnlockClickFromLockedPopup();
                },
                true,
                true);
        }
        #endregion

        private IEnumerator FinishedCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);

            dispatcher.Dispatch(MiniGameEvent.Finished, new MiniGamePayloads.FinishMinigameParams(GetCurrentMiniGame(), _location));
        }

        private IEnumerator PlayGameSounds()
        {
            yield return new WaitForSeconds(0.5f);
        }
    }
}
