/*
 * Drives one tappable animal. Init stores its armature and parameters and adds a BoxCollider2D
 * plus an AreaAnimalTouchDispatcher whose touch-up calls OnAnimalClicked. A click, real or
 * emulated, plays clip "Action"+(count+1); when it ends, either an intermediate idle clip plays
 * or, after the third action, the plain Idle loop. OnAnimationPlayed then advances the counter,
 * reports it and wraps it to zero after three. A click sets _canPlayAnim false, and within this
 * class only ResetAnimal and CanPlayAnim set it back, so the owner has to re-enable the animal
 * between actions.
 */
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;

namespace Velterel.View {

    public class BaseAnimalItem : MonoBehaviour {
        /// <summary>
        /// Number of Action clips per cycle; OnAnimationComplete and OnAnimationPlayed both wrap on
        /// it.
        /// </summary>
        public static readonly int TotalAnimalActionsCount = 3;

        //----------------------------------------------------------------------
        // PUBLIC
        //----------------------------------------------------------------------

        public System.Action<int, bool> OnAnimalClickedCallback;
        public System.Action<int> OnAnimationPlayedCallback;
        public System.Action<int> OnAnimationStartPlay;

        /// <summary>
        /// Starts as an empty delegate because OnAnimationPlayed calls it without a null check;
        /// Clear sets it to null, so it has to be reassigned before another full cycle ends.
        /// </summary>
        public System.Action OnAllAnimationsPlayedCallback = () => { };

        /// <summary>
        /// Must run before any click or play call: SetTouchDispatcher reads the collider fields set
        /// just above, and every play method uses _armature.
        /// </summary>
        public void Init(Armature arm, Vector2 colliderSize, Vector2 colliderOffset, AnimalIdleAnimation animalParams) {
            _armature = arm;
            _colliderSize = colliderSize;
            _colliderOffset = colliderOffset;
            _animalParams = animalParams;
            SetTouchDispatcher();
        }

        public void SetAnimalName(string animalName) {
            _animalName = animalName;
        }

        public void ResetAnimal() {
            _playedAnimationsCount = 0;
            _autoplayedAnimationsCount = 0;
            _canPlayAnim = true;
        }

        /// <summary>
        /// Plays the next action without the lock and _canPlayAnim checks a click goes through. The
        /// autoplay counter is raised before OnAnimationStartPlay, so the callback gets the new
        /// value, e.g. 1 on the first call after a reset.
        /// </summary>
        public void PlayAnimalAnimation() {
            PlayAnimation();
            _autoplayedAnimationsCount++;
            if (OnAnimationStartPlay != null) {
                OnAnimationStartPlay.Invoke(_autoplayedAnimationsCount);
            }
        }

        public void SetCanBeActivated(bool canBeActivated) {
            _canBeActivated = canBeActivated;
        }

        public void CanPlayAnim(bool canPlayAnim) {
            _canPlayAnim = canPlayAnim;
        }

        public void SetTutorialChecker(TutorialCheckerView tutorialChecker) {
            _tutorialChecker = tutorialChecker;
        }

        public TutorialCheckerView GetTutorialChecker() {
            return _tutorialChecker;
        }

        //----------------------------------------------------------------------
        // PRIVATE
        //----------------------------------------------------------------------

        private Vector2 _colliderSize = Vector2.one;
        /// <summary>
        /// Both collider fields start at Vector2.one and are overwritten by Init before
        /// SetTouchDispatcher reads them.
        /// </summary>
        private Vector2 _colliderOffset = Vector2.one;

        private int _playedAnimationsCount = 0;
        private int _autoplayedAnimationsCount = 0;

        private bool _isAnimationPlaying = false;
        private Armature _armature;
        private bool _canBeActivated = false;

        private bool _needBump = false;

        /// <summary>
        /// Zero means no original scale has been recorded yet; BumpAnimal captures the transform's
        /// x scale here once, and a click restores it as a uniform x and y scale.
        /// </summary>
        private float _animalScale = 0;
        private IEnumerator _bumpCoroutine;

        private bool _canPlayAnim;

        private TutorialCheckerView _tutorialChecker;

        private string _animalName;
        private AnimalIdleAnimation _animalParams;

        private void SetTouchDispatcher() {
            BoxCollider2D coll = gameObject.AddComponent<BoxCollider2D>();
            coll.offset = _colliderOffset;
            coll.size = _colliderSize;

            var td = gameObject.AddComponent<AreaAnimalTouchDispatcher>();
            // The touch data is ignored; the dispatcher's LastTouchPosition is passed instead.
            td.OnTouchUp = (data) => {
                OnAnimalClicked(td.LastTouchPosition);
            };
        }

        private void PlayAnimation() {
            SoundService.StopSoundEffectByID(0, true);
            _isAnimationPlaying = true;
            // Clip numbering is one-based: with _playedAnimationsCount 0, 1 and 2 this plays
            // Action1, Action2 and Action3. Assigning OnComplete replaces any earlier handler, so
            // only OnAnimationComplete runs when this clip ends.
            _armature.Animation.GotoAndPlay("Action" + (_playedAnimationsCount + 1), -1f, -1f, 1f);
            _armature.Animation.OnComplete = OnAnimationComplete;
        }

        private void PlayIdleSFX() {
            if (_animalParams != null) {
                ProfilerUtils.Log("PlayIdleSFX");
                SoundService.PlaySound(_animalParams.IdleSoundPath, SoundService.SoundType.SFX,
                    0, true, false);
            }
        }

        private void OnAnimationComplete() {
            // Example: count 2 plays Action3; 2 + 1 >= 3, so the Idle loop starts and further
            // clicks are blocked. Counts 0 and 1 go to the intermediate idle clip instead.
            // OnAnimationPlayed runs after either branch, so the counter here is still the value
            // before the increment.
            if (_playedAnimationsCount + 1 >= TotalAnimalActionsCount) {
                if (ShouldReturnToIdleAfterLastAnimation()) {
                    PlayIdleAnimation();
                }
                _canPlayAnim = false;
            } else {
                ProfilerUtils.Log("OnAnimationComplete.GotoAndPlay - IDLE");
                PlaySpecificIdleAnimation();
            }
            OnAnimationPlayed();
        }

        public void PlayIdleAnimation() {
            PlayIdleSFX();
            _armature.Animation.GotoAndPlay("Idle", -1f, -1f, 9999f);
            // Replaces the action handler with one that only logs, so the idle clip finishing
            // never advances the counter.
            _armature.Animation.OnComplete = () => {
                ProfilerUtils.Log("Idle.OnComplete - ");
            };
            ProfilerUtils.Log("PlayIdleAnimation.GotoAndPlay - IDLE");
        }

        private void PlaySpecificIdleAnimation() {
            bool isFromList = false;
            if (_animalParams != null && _animalParams.IdleIndexesToPlay != null) {
                // IdleIndexesToPlay lists the played counts after which the idle sound plays. A
                // count not in the list, or missing parameters, stops sound effect 0 instead,
                // except for FarmRooster after its first action, which leaves the current sound
                // alone.
                int index = System.Array.IndexOf(_animalParams.IdleIndexesToPlay, _playedAnimationsCount);
                if (index != -1) {
                    isFromList = true;
                }
            }

            if (isFromList) {
                PlayIdleSFX();
            } else if (_animalName == "FarmRooster" && _playedAnimationsCount == 1) {

            } else {
                SoundService.StopSoundEffectByID(0, true);
            }

            // Uses the count before its increment: after Action1 (count 0) this is Idle2, and
            // after Action2 (count 1) it is Idle3.
            _armature.Animation.GotoAndPlay("Idle" + (_playedAnimationsCount + 2), -1f, -1f, 0f, 0u, null, "sameLayerAndGroup", true, true, true, false, "Idle");
            _armature.Animation.OnComplete = () => { };
        }

        public void DisableAnimationAfterScroll() {
            _isAnimationPlaying = false;
            // Also rewinds the armature to Idle's first frame; neither this nor ResetAnimation
            // changes _canPlayAnim.
            _armature.GoFirstFrame("Idle");
            _playedAnimationsCount = 0;
            _autoplayedAnimationsCount = 0;
        }

        public void ResetAnimation() {
            _isAnimationPlaying = false;
            _playedAnimationsCount = 0;
            _autoplayedAnimationsCount = 0;
        }

        private void OnAnimationPlayed() {
            _isAnimationPlaying = false;
            _playedAnimationsCount++;
            _autoplayedAnimationsCount++;
            if (OnAnimationPlayedCallback != null) OnAnimationPlayedCallback(_playedAnimationsCount);
            // The callback above receives 1, 2 or 3; at 3 both counters return to 0 before
            // OnAllAnimationsPlayedCallback runs.
            if (_playedAnimationsCount >= TotalAnimalActionsCount) {
                _playedAnimationsCount = 0;
                _autoplayedAnimationsCount = 0;
                OnAllAnimationsPlayedCallback();
            }
        }

        public void EmulateAnimalClick() {
            OnAnimalClicked(Vector2.zero, true);
        }

        private void OnAnimalClicked(Vector2 lastTouchPosition, bool wasClickEmulated = false) {
            // A locked area reports (0, false) even for emulated clicks and plays nothing.
            if (Constants.Config.IsAreaLocked(Model.EnvironmentManager.GetCurrentArea())) {
                if (OnAnimalClickedCallback != null) OnAnimalClickedCallback(0, false);
                ProfilerUtils.Log("Area locked. RETURN");
                return;
            }
            if (_canPlayAnim == false) {
                ProfilerUtils.Log("canPlayAnim = FALSE");
                return;
            }
            // Any accepted click ends the bump loop at its next check and restores the recorded
            // scale, even if an animation is already playing.
            _needBump = false;

            if (_animalScale != 0) {
                transform.localScale = new Vector3(_animalScale, _animalScale, 1);
            }
            // Clicks are ignored while an action plays. With SKIP_CLICK_ON_ANIMAL set, the action
            // clip is skipped: the callback gets the current count and OnAnimationComplete is
            // called directly, so the counter still advances.
            if (!_isAnimationPlaying) {
                if (!Constants.Config.SKIP_CLICK_ON_ANIMAL) {
                    _canPlayAnim = false;
                    PlayAnimation();
                }

                if (OnAnimalClickedCallback != null) OnAnimalClickedCallback(_playedAnimationsCount, wasClickEmulated);
                if (Constants.Config.SKIP_CLICK_ON_ANIMAL) {
                    OnAnimationComplete();
                }
            }
        }

        private void BumpAnimal() {
            if (_animalScale == 0) {
                _animalScale = transform.localScale.x;
            }
            _needBump = true;
            // Stopping the previous coroutine and completing running tweens leaves a single shake
            // loop. The loop waits 1 s, then starts a 1 s shake every 2 s until a click clears
            // _needBump.
            if (_bumpCoroutine != null) StopCoroutine(_bumpCoroutine);
            transform.DOKill(true);
            _bumpCoroutine = BumpCoroutine();
            StartCoroutine(_bumpCoroutine);
        }
        public void Clear() {
            OnAllAnimationsPlayedCallback = null;
            OnAnimalClickedCallback = null;
            OnAnimationPlayedCallback = null;
            OnAnimationStartPlay = null;
            _tutorialChecker = null;
        }
        private IEnumerator BumpCoroutine() {
            yield return new WaitForSeconds(1f);
            while (_needBump) {
                transform.DOShakePosition(1f, 1f, 10);
                yield return new WaitForSeconds(2f);
            }
        }

        private bool ShouldReturnToIdleAfterLastAnimation() {
            return true;
        }
    }
}
