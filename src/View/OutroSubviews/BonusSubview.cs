/*
 * Runs the gift reveal at the end of a mini-game. Play stores the shared armature list and
 * callbacks; a gift armature then scales up and shakes until touched, and its opening animation
 * plays while particles turn on. Three seconds later the flow branches. With no collectible name,
 * a bonus-game label and a Next button appear, and Next is pressed by touch or automatically after
 * four seconds. Otherwise the named collectible appears and can be touched to replay; later it and
 * the new-collectible label shrink away before the great-job callback runs. Armatures created here
 * are added to the caller's list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Constants;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using DG.Tweening;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.OutroSubviews
{
    public class BonusSubview : MonoBehaviour
    {
        [SerializeField]
        private GameObject _gameObjectBonusGame;

        [SerializeField]
        private GameObject _gameObjectNewCollectible;

        [SerializeField]
        private GameObject _gameObjectNext;
        [SerializeField]
        private TouchDispatcher _touchDispatcherNext;

        [SerializeField]
        private List<GameObject> _particles;

        private List<Armature> _armatures;

        /// <summary>
        /// The defaults do nothing, so invoking a callback before Play needs no null check.
        /// </summary>
        private Action _onGameNextHandler = () => { };
        private Action _onGoGreatJob = () => { };

        private string _collectible;


        public void Play(
            List<Armature> armatures,
            string collectible,
            Action OnGameNextHandler,
            Action OnGoGreatJob)
        {
            _armatures = armatures;

            _collectible = collectible;
            _onGameNextHandler = OnGameNextHandler;
            _onGoGreatJob = OnGoGreatJob;

            PlayImpl();
        }

        private void PlayImpl()
        {
            ShowGift();
        }

        private void ShowGift()
        {
            var animationName =
                BoneAnimations.MetaData
                    .GetFor(BoneAnimations.Names.OutroGift)
                    .BaseAnimationName;

            var giftArmature = ViewUtil.CreateMeshedBoneAnimation(
                BoneAnimations.OutroDirectory + "Gift/",
                BoneAnimations.Names.OutroGift
            );

            giftArmature.Display.UnityTransform.SetParent(transform, false);
            giftArmature.Display.UnityTransform.localPosition = new Vector3(
                0,
                0,
                -3
            );

            giftArmature.GoFirstFrame(animationName);

            // The list belongs to the caller; RemoveGiftCoroutine takes the gift back out before
            // destroying it.
            _armatures.Add(giftArmature);

            TweensUtil.DoScaleUp(giftArmature.Display.UnityTransform, () => {
                var goGift = giftArmature.Display.UnityTransform.gameObject;

                // The collider is added only after the scale-up finishes, so the gift cannot be
                // touched mid-tween.
                var giftCollider = goGift.AddComponent<BoxCollider2D>();
                giftCollider.size = new Vector2(
                    8,
                    8
                );

                // The shake loops without end (-1) until DOKill stops it on touch.
                goGift.transform.DOShakePosition(1f, 1.0f, 10, 90)
                    .SetLoops(-1);

                HandViewUtil.WaitForTouch(goGift, transform, 
                    () => {
                        goGift.transform.DOKill();
                        PlayGift(giftArmature, animationName);
                    }
                );
            });
        }

        private void PlayGift(Armature armature, string animationName)
        {
            PlayParticles();

            armature.Animation.GotoAndPlay(animationName, -1f, -1f, 1f);
            StartCoroutine(RemoveGiftCoroutine(armature));

            // A null or empty collectible name selects the bonus-game path.
            if (string.IsNullOrEmpty(_collectible))
            {
                SoundService.PlayLocalizedSound("{0}_bonus_game");
                StartCoroutine(PlayBonusGameCoroutine());
            }
            else
            {
                SoundService.PlayLocalizedSound("{0}_new_toy");
                StartCoroutine(PlayCollectibleCoroutine());
            }
        }

        private void PlayParticles()
        {
           _particles.ForEach(p => p.SetActive(true));
        }

        private void GoGreatJob(Transform toyTransform)
        {
            TweensUtil.DoScaleDown(toyTransform, () => {
                toyTransform.gameObject.SetActive(false);
            });
            TweensUtil.DoScaleDown(_gameObjectNewCollectible.transform, () => {
                _gameObjectNewCollectible.gameObject.SetActive(false);

                // The great-job callback follows the label's scale-down, not the toy's.
                _onGoGreatJob();
            });
        }

        private void NextTouchedHandler(object data, float time, int touchesCount)
        {
            // Disabling the dispatcher first means the automatic press, which checks this flag,
            // cannot run the handler a second time after a touch.
            _touchDispatcherNext.enabled = false;
            SoundService.PlaySound("sfx_ui_boing");

            TweensUtil.DoBump(_gameObjectNext.transform, () => {
                _onGameNextHandler();
            });
        }

        private IEnumerator RemoveGiftCoroutine(Armature armature)
        {
            // The gift is removed 2.6 s after its animation starts. It is taken off the clock and
            // out of the list before destruction, so nothing keeps advancing a destroyed armature.
            yield return new WaitForSeconds(2.6f);

            SoundService.PlaySound("sfx_mini_game_gift_explosion_bonus");

            _armatures.Remove(armature);
            WorldClock.Clock.Remove(armature);

            Destroy(armature.Display.UnityTransform.gameObject);
        }

        private IEnumerator PlayCollectibleCoroutine()
        {
            yield return new WaitForSeconds(3);

            var letterArmature = ViewUtil.CreateMeshedBoneAnimation(
                BoneAnimations.CollectiblesDirectory + _collectible + "/",
                _collectible
            );

            letterArmature.Display.UnityTransform.SetParent(transform);
            letterArmature.GoFirstFrame("anim");

            _armatures.Add(letterArmature);

            var letterArmatureSize = letterArmature.GetWorldBounds().size;
            // Offsetting by half the bounds size centres the collectible; for bounds of 4 by 6 the
            // position is (-2, -3, -2).
            letterArmature.Display.UnityTransform.localPosition = new Vector3(
                -letterArmatureSize.x / 2,
                -letterArmatureSize.y / 2,
                -2
            );

            TweensUtil.DoScaleUp(letterArmature.Display.UnityTransform, () => {
                SoundService.PlaySound("sfx_collectable_" + _collectible);
                                    
                letterArmature.Animation.GotoAndPlay("anim");
            });

            // This is a 3D BoxCollider sized from the local bounds, unlike the gift's 2D collider.
            var letterCollider = letterArmature.Display.UnityTransform.gameObject.AddComponent<BoxCollider>();
            letterCollider.center = letterArmature.GetLocalBounds().center;
            letterCollider.size = letterArmature.GetLocalBounds().size;

            var touchDispatcher = letterArmature.Display.UnityTransform.gameObject.AddComponent<TouchDispatcher>();
            // Each touch-up replays the collectible's sound and animation.
            touchDispatcher.OnTouchUp = data =>
            {
                SoundService.PlaySound("sfx_collectable_" + _collectible);

                letterArmature.Animation.GotoAndPlay("anim");
            };

            yield return new WaitForSeconds(.5f);

            _gameObjectNewCollectible.SetActive(true);

            TweensUtil.DoScaleUp(_gameObjectNewCollectible.transform);

            // Timeline: the collectible appears 3 s after the gift opens, the label 0.5 s later,
            // and after 7 more seconds both shrink away.
            yield return new WaitForSeconds(7);

            GoGreatJob(letterArmature.Display.UnityTransform);
        }

        private IEnumerator PlayBonusGameCoroutine()
        {
            yield return new WaitForSeconds(3);

            _gameObjectBonusGame.SetActive(true);

            TweensUtil.DoScaleUp(_gameObjectBonusGame.transform);

            _gameObjectNext.SetActive(true);
            // Next starts from unit scale before its scale-up tween.
            _gameObjectNext.transform.localScale = Vector3.one;

            TweensUtil.DoScaleUp(_gameObjectNext.transform, () =>
            {
                _touchDispatcherNext.enabled = true;
                _touchDispatcherNext.OnTouched = NextTouchedHandler;

                // The automatic press is scheduled only after the button has been enabled.
                StartCoroutine(PressNextAfterDelayCoroutine());
            });
        }

        private IEnumerator PressNextAfterDelayCoroutine()
        {
            yield return new WaitForSeconds(4);
            // Skipped if a touch has already disabled the dispatcher.
            if (_touchDispatcherNext.enabled)
            {
                NextTouchedHandler(null, 0, 1);
            }
        }
    }
}
