/*
 * Runs a decorative animated object that plays its success animation on tap or, when _useRndDelay
 * is set, by itself after a random delay. InitEasterEgg fetches the armature and bone animation
 * name from the ArmatureContainer, adds a collider and EasterEggTouchDispatcher once, and looks up
 * the clip names in Metadata; InitDelayedAnimation then starts the first timed play. Each finished
 * play restarts the 5 to 15 second delay, so with the flag on, the object keeps repeating.
 * OnScrollingToNewAnimal lets three named objects reappear or rewind at a given animal index, and
 * Reset destroys the armature.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;
using static Velterel.Constants.BoneAnimations;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Metadata = Velterel.Constants.BoneAnimations.MetaData;

namespace Velterel.View
{
    public class EasterEggsItem : MonoBehaviour
    {
        [SerializeField] private bool _useRndDelay = true;
        [SerializeField] private bool _toFirstFrameAfterFinish;
        /// <summary>
        /// Compared with an Area name in IsEasterEggVisible to choose the kite's index.
        /// </summary>
        [SerializeField] private string _location;

        private const float MIN_ANIM_RANDOM_RANGE = 5f;
        private const float MAX_ANIM_RANDOM_RANGE = 15f;
        private const float MIN_IDLE_RANDOM_RANGE = 15f;
        private const float MAX_IDLE_RANDOM_RANGE = 30f;
        
        private const float FARM_TRACTOR_X = 88.9f;

        private Armature _armature;

        private string _boneAnimName;

        private bool _isAnimationPlaying;

        private Metadata _metaData;

        private EasterEggTouchDispatcher td;

        private ArmatureContainer armatureContainer;

        private IEnumerator _startAnimationCoroutine;

        public void InitEasterEgg()
        {
            // Order matters: SetTouchDispatcher reads the armature bounds and _boneAnimName, so
            // both are set first.
            armatureContainer = GetComponent<ArmatureContainer>();
            _armature = armatureContainer.Armature;
            _boneAnimName = armatureContainer.GetBoneAnimationName();
            SetTouchDispatcher();

            _metaData = Metadata.GetFor(_boneAnimName);
            if (!armatureContainer.WasAnimalCreated())
            {
                armatureContainer.CreateSelectedArmature();
            }
            // Cancels any pending delayed play from an earlier initialisation and clears the
            // playing flag, so a re-init starts with nothing queued.
            StopAllCoroutines();
            _isAnimationPlaying = false;
        }

        public void Reset()
        {
            // Null when InitEasterEgg has not run; the armature is taken off the world clock
            // before it is destroyed.
            if (armatureContainer != null)
            {
                Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Remove(armatureContainer.Armature);
                armatureContainer.DestroyArmature();
            }
            ResetPlayAnimationFlag();
        }

        public void InitDelayedAnimation()
        {
            // With _useRndDelay off, the object plays only on tap.
            if (!_useRndDelay)
                return;

            StartRandomDelayForAnimation();
        }

        public void Init(Armature arm, string boneAnimationName)
        {
        }

        private void PlayIdleAnimation()
        {
            _isAnimationPlaying = false;
            _armature.Animation.GotoAndPlay(_metaData.BaseAnimationName, -1f, -1f, 0f, 0u, null, "sameLayerAndGroup", true, true, true, true, string.Empty);
        }

        private void SetTouchDispatcher()
        {
            // Runs once per component; later InitEasterEgg calls keep the first collider and
            // dispatcher.
            if (td == null)
            {
                var coll = gameObject.AddComponent<BoxCollider2D>();
                coll.offset = _armature.GetLocalBounds().center;
                coll.size = _armature.GetLocalBounds().size;
                // HomeMollWall gets fixed box values instead of its armature bounds.
                if (_boneAnimName == "HomeMollWall")
                {
                    coll.offset = new Vector2(4.2f, -3.25f);
                    coll.size = new Vector2(3.64f, 4.21f);
                }

                td = gameObject.AddComponent<EasterEggTouchDispatcher>();
                td.OnTouchUp = OnClick;
            }
        }

        private void PlayAnimation()
        {
            // Blocks re-entry while a play is running; the flag is cleared by the completion
            // handler or by ResetPlayAnimationFlag.
            if (_isAnimationPlaying)
            {
                return;
            }
                
            // FarmTractor also moves 30 units right and then hides; CheckFarmTractor later puts it
            // back.
            if (_boneAnimName == "FarmTractor")
            {
                PlayMoveTrackAnim();
            }
                
            _isAnimationPlaying = true;
            _armature.Animation.GotoAndPlay(_metaData.SuccessAnimationName);
            _armature.Animation.OnComplete = () =>
            {
                if (_toFirstFrameAfterFinish)
                {
                    _armature.GoFirstFrame(_metaData.SuccessAnimationName);
                }
                // Clears itself so it runs once per play.
                _armature.Animation.OnComplete = () => { };
                
                // For BirdsKite, the deactivation below stops the coroutine started here, because
                // Unity stops a GameObject's coroutines when it is deactivated, so the kite waits
                // for CheckBirdsKite. If the tractor move has already hidden the object,
                // StartRandomDelayForAnimation returns at its active check.
                if(_useRndDelay)
                    StartRandomDelayForAnimation();

                ResetPlayAnimationFlag();

                if (_boneAnimName == "BirdsKite")
                {
                    gameObject.SetActive(false);
                }
            };
        }

        private void PlayMoveTrackAnim()
        {
            // Moves 5 units right over 1.5 s, then another 25 over 2 s, then deactivates; from x
            // 88.9 it ends at 118.9.
            Vector3 newTrackPos = gameObject.transform.localPosition + new Vector3(5f, 0, 0);
            gameObject.transform.DOLocalMove(newTrackPos, 1.5f).OnComplete(() =>
            {
                newTrackPos = gameObject.transform.localPosition + new Vector3(25f, 0, 0);
                gameObject.transform.DOLocalMove(newTrackPos, 2f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });
            });
        }

        public void ResetPlayAnimationFlag()
        {
            _isAnimationPlaying = false;
        }

        private void StartRandomDelayForAnimation()
        {
            // StartCoroutine needs an active object, so an inactive one gets no delay; the
            // coroutine is stored so StopRandomAnimationCoroutine can cancel it.
            if (gameObject == null || !gameObject.activeInHierarchy)
                return;
            
            gameObject.SetActive(true);
            // Random.Range with floats includes both ends, so the wait is 5 to 15 seconds.
            var delay = UnityEngine.Random.Range(MIN_ANIM_RANDOM_RANGE, MAX_ANIM_RANDOM_RANGE);
            _startAnimationCoroutine = AnimationCoroutine(delay);
            StartCoroutine(_startAnimationCoroutine);
        }

        private void OnClick(object data=null)
        {
            OnClickLogic();
        }

        private void OnClickLogic()
        {
            // Taps are ignored while any armature animation is playing. StopAllCoroutines drops a
            // pending timed play so it cannot fire right after the tap; the sound plays even if
            // PlayAnimation returns at its own guard.
            if (!_armature.Animation.IsPlaying)
            {
                StopAllCoroutines();
                PlayAnimation();
                PlaySFX();
            }
        }

        private void PlaySFX()
        {
            // For example, FarmTractor gives EasterEggsSFX/sfx_egg_FarmTractor.
            var sfxPath = string.Format("EasterEggsSFX/sfx_egg_{0}", _boneAnimName);
            SoundService.PlaySound(sfxPath);
        }

        IEnumerator AnimationCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayAnimation();
        }

        IEnumerator IdleAnimationCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (!_isAnimationPlaying)
                PlayIdleAnimation();
        }

        public void OnScrollingToNewAnimal(int animalIndex)
        {
            // Only these three names react to scrolling; other objects ignore it.
            if(_boneAnimName == "FarmTractor")
                CheckFarmTractor(animalIndex);
            
            if(_boneAnimName == "BirdsRedBird")
                CheckBirdsRedBird(animalIndex);
            
            if(_boneAnimName == "BirdsKite")
                CheckBirdsKite(animalIndex);
        }

        private bool IsEasterEggVisible(int animalIndex)
        {
            switch (_boneAnimName)
            {
                case "FarmTractor":     return animalIndex == 8;
                case "BirdsRedBird":    return animalIndex == 5;
                case "BirdsKite":
                {
                    // The kite shows at index 7 when _location equals the Ice area name, otherwise
                    // at 9; a name without its own case counts as visible at any index.
                    if (!string.IsNullOrEmpty(_location) && _location == Velterel.Model.Area.Ice.ToString())
                    {
                        return animalIndex == 7;
                    }
                    return animalIndex == 9;
                }
                default: return true;
            }
        }

        private void CheckFarmTractor(int animalIndex)
        {
            if (IsEasterEggVisible(animalIndex))
            {
                gameObject.SetActive(true);
                var pos = gameObject.transform.localPosition;
                // Restores the fixed x, undoing the 30-unit move of PlayMoveTrackAnim, and
                // restarts Idle so the object can be tapped again.
                pos.x = FARM_TRACTOR_X;
                gameObject.transform.localPosition = pos;
                
                _isAnimationPlaying = false;
                _armature.Animation.GotoAndPlay("Idle", -1f, -1f, 1f);
            }
        }

        private void CheckBirdsRedBird(int animalIndex)
        {
            if (IsEasterEggVisible(animalIndex))
            {
                _isAnimationPlaying = false;
                _armature.Animation.Stop();
                _armature.GoFirstFrame(_metaData.SuccessAnimationName);

                // Stopping the stored coroutine first leaves a single pending delay for the red
                // bird.
                StopRandomAnimationCoroutine();
                StartRandomDelayForAnimation();
            }
        }

        private void CheckBirdsKite(int animalIndex)
        {
            if (IsEasterEggVisible(animalIndex))
            {
                // Reactivates the kite that was hidden after its last play and rewinds it; unlike
                // the red bird, no timed play is started here.
                gameObject.SetActive(true);
                _isAnimationPlaying = false;
                _armature.Animation.Stop();
                _armature.GoFirstFrame(_metaData.SuccessAnimationName);
            }
        }

        private void StopRandomAnimationCoroutine()
        {
            if (_startAnimationCoroutine != null)
                StopCoroutine(_startAnimationCoroutine);
        }
    }
}
