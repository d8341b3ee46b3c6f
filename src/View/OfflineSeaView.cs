/*
 * Sea variant of the offline intro. It starts the crab's idle animation and the wave animator
 * trigger before the base sequence begins, and after the title voice-over it finishes on the loop
 * sound's length instead of the script's.
 */
using Velterel.View.Components;
using UnityEngine;
using Velterel.Constants;
using Velterel.Service;
using Velterel.Model;

namespace Velterel.View
{
    public class OfflineSeaView : OfflineSubview
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private ArmatureContainer _crab;

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            StartCrabAnimation();
            AnimateWaves();
            base.StartWith(viewUI, parameters);
        }

        protected override void OnAfterVOTitlePlayed()
        {
            PlayVOScript();
            PlayLoopSound();
            // _voLoopLength is set by PlayLoopSound on the line above, so this call must follow
            // it.
            CallFuncAfterDelay(_voLoopLength, OnFinish);
        }

        private void AnimateWaves()
        {
            _animator.SetTrigger("animate");
        }

        private void StartCrabAnimation()
        {
            _crab.GotoAndPlay("Idle", 9999);
        }
    }
}
