/*
 * Shows a looping bone animation under an anchor, with a timed sound effect in each loop. Start
 * builds the armature, waits one second and starts playback. Each completed play restarts itself
 * and schedules the sound again, and destroying the object stops both the animation and the sound
 * by its ID.
 */
using System.Collections;
using UnityEngine;
using Velterel.Constants;
using Velterel.View.Utils;
using Velterel.View.Components;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Service;

namespace Velterel.View.ParentalGateSubviews
{
    public class AnimationSubview : MonoBehaviour
    {
        /// <summary>
        /// Shared by PlaySound and StopSoundEffectByID, so OnDestroy can stop the sound started
        /// here.
        /// </summary>
        private const int SoundID = 1;

        [SerializeField]
        private RectTransform _anchor;

        private Armature _parentalScott;

        private void Start()
        {
            AddParentalScott();
            StartCoroutine(StartAnimationCoroutine());
        }

        private void OnDestroy()
        {
            _parentalScott.Animation.Stop();
            _parentalScott = null;
            _anchor = null;
            SoundService.StopSoundEffectByID(SoundID);
        }

        private void AddParentalScott()
        {
            _parentalScott = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.Directory + BoneAnimations.Names.ParentalScott + "/",
                BoneAnimations.Names.ParentalScott, regularSkeleton: "skeleton");
            // Passing false keeps the layout local to the anchor instead of keeping the world
            // position.
            _parentalScott.Display.UnityTransform.SetParent(_anchor, false);

            _parentalScott.Display.UnityTransform.gameObject.AddComponent<SimpleTutorialUtil.ArmatureBehaviour>().Init(_parentalScott);

            _parentalScott.GoFirstFrame("anim");
        }

        private void PlayAnimation()
        {
            _parentalScott.Animation.GotoAndPlay("anim", -1, -1, 1, 0, null, "sameLayerAndGroup");

            // Registering itself again as the completion handler makes the animation loop, with a
            // fresh sound in each cycle.
            _parentalScott.Animation.OnComplete = PlayAnimation;

            StartCoroutine(PlaySFXCoroutine());
        }

        private IEnumerator StartAnimationCoroutine()
        {
            yield return new WaitForSeconds(1.00f);
            PlayAnimation();
        }

        private IEnumerator PlaySFXCoroutine()
        {
            yield return new WaitForSeconds(1.58333f);
            SoundService.PlaySound("Common/ParentalGateLio", SoundService.SoundType.SFX, SoundID);
        }
    }
}
