/*
 * Drives a decorative object that plays only on tap. Init stores the armature and name, adds a
 * BoxCollider2D sized from the armature's local bounds plus a TouchDispatcher, looks up the clip
 * names in Metadata and starts the base animation. A tap while idle plays the success clip and its
 * sound effect, and when the clip ends the object returns to the base animation.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using static Velterel.Constants.BoneAnimations;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;
using Metadata = Velterel.Constants.BoneAnimations.MetaData;
using DG.Tweening;

namespace Velterel.View {
    public class EasterEggsTouchItem : MonoBehaviour {

        private Armature _armature;
        private bool _isAnimationPlaying = false;
        private string _boneAnimName;
        Metadata _metaData;

        public void Init(Armature arm, string boneAnimationName) {
            // _armature must be set before SetTouchDispatcher and _metaData before
            // PlayIdleAnimation, which fixes the order of these steps.
            _boneAnimName=boneAnimationName;
            _armature = arm;
            SetTouchDispatcher();
            _metaData = Metadata.GetFor(boneAnimationName);
            PlayIdleAnimation();
        }

        private void PlayIdleAnimation() {
            _isAnimationPlaying = false;
            _armature.Animation.GotoAndPlay(_metaData.BaseAnimationName, -1f, -1f, 0f, 0u, null, "sameLayerAndGroup", true, true, true, true, string.Empty);
        }

        private void SetTouchDispatcher() {
            var coll = gameObject.AddComponent<BoxCollider2D>();
            coll.offset = _armature.GetLocalBounds().center;
            coll.size = _armature.GetLocalBounds().size;
            var td = gameObject.AddComponent<TouchDispatcher>();
            td.OnTouchUp = OnClick;
        }

        private void PlayAnimation() {
            _isAnimationPlaying = true;
            _armature.Animation.GotoAndPlay(_metaData.SuccessAnimationName);
            if (_boneAnimName == "FarmTractor")
            {
                // FarmTractor also slides 20 units right over 2 s, after which MoveTrackOnComplete
                // snaps it to the local origin.
                PlayMoveTrackAnim(2f);
            }
            _armature.Animation.OnComplete = delegate() {
                // Clears itself so the base animation finishing does not run this again.
                _armature.Animation.OnComplete = () => {};
                _isAnimationPlaying = false;
                PlayIdleAnimation();
            };
        }

        private void OnClick(object data) {
            if (!_isAnimationPlaying)
            {
                PlayAnimation();
                var sfxPath = string.Format("EasterEggsSFX/sfx_egg_{0}", _boneAnimName);
                SoundService.PlaySound(sfxPath);
            }
        }
        
        private void PlayMoveTrackAnim(float duration)
        {
            Vector3 newTrackPos = gameObject.transform.localPosition + new Vector3(20f, 0, 0);
            gameObject.transform.DOLocalMove(newTrackPos, duration).OnComplete(MoveTrackOnComplete);
        }

        private void MoveTrackOnComplete()
        {
            // Sets the local position to zero rather than back to where the move started.
            gameObject.transform.localPosition = Vector3.zero;
        }
    }
}
