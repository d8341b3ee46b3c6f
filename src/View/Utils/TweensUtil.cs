/*
 * Pulses a transform's scale as DOTween sequences. The localScale read at call time is the base,
 * so a call made mid-pulse scales from the already-changed value. Target z is set to 1 in every
 * step except DoScaleDown's collapse. Where a callback is accepted, it goes to
 * AddCallbackIfNotNull after all steps are appended.
 */
using Velterel.Utils;
using DG.Tweening;
using UnityEngine;
using System;

namespace Velterel.View.Utils
{
    public static class TweensUtil
    {
        /// <summary>
        /// The first step tweens to the current scale over startDelay, so it acts only as a delay.
        /// Then come 1.2, 0.8, 1.2 and 1.0, each over 0.1s, and the last step holds for
        /// finishDelay. A null transform returns early without the callback.
        /// </summary>
        public static void DoBump(Transform transform, Action callback = null, float finishDelay = 0f, float startDelay = 0f)
        {
            if(transform == null)
                return;

            Vector3 scale = transform.localScale;
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(scale.x, scale.y, 1), startDelay).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 0.8f, scale.y * 0.8f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, 1), 0.1f));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, 1), finishDelay));

            sequence.AddCallbackIfNotNull(callback);
        }
        
        
        /// <summary>
        /// There is no null check here. The pulse damps through 1.2, 0.8, 1.2, 0.85, 1, 0.95 and 1,
        /// taking 0.9s plus both delays.
        /// </summary>
        public static void DoBumpV2(Transform transform, Action callback = null, float finishDelay = 0f, float startDelay = 0f)
        {
            Vector3 scale = transform.localScale;
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(scale.x, scale.y, 1), startDelay).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.2f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 0.8f, scale.y * 0.8f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.15f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 0.85f, scale.y * 0.85f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, 1), 0.15f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 0.95f, scale.y * 0.95f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, 1), 0.1f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1f, scale.y * 1f, 1), finishDelay));

            sequence.AddCallbackIfNotNull(callback);
        }

        /// <summary>
        /// The scale dips to 0.9, overshoots to 1.2 and settles, taking 0.575s in all. No callback
        /// is offered.
        /// </summary>
        public static void DoSimpleScaleUnscale(Transform transform)
        {
            Vector3 scale = transform.localScale;
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(scale.x * 0.9f, scale.y * 0.9f, 1), 0.125f));
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.2f));
            sequence.Append(transform.DOScale(new Vector3(scale.x, scale.y, 1), 0.25f));
        }

        /// <summary>
        /// The transform pops to 1.2, then collapses to (0,0,1) over 0.2s and stays there.
        /// </summary>
        public static void DoScaleDown(Transform transform, Action callback = null)
        {
            Vector3 scale = transform.localScale;
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.125f));
            sequence.Append(transform.DOScale(Vector3.forward, 0.2f));

            sequence.AddCallbackIfNotNull(callback);
        }

        /// <summary>
        /// The target is read before localScale is zeroed. Reading it afterwards would make the
        /// target zero and the transform would never appear.
        /// </summary>
        public static void DoScaleUp(Transform transform, Action callback = null)
        {
            Vector3 scale = transform.localScale;
            transform.localScale = Vector3.forward;
            var sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(scale.x * 1.2f, scale.y * 1.2f, 1), 0.125f));
            sequence.Append(transform.DOScale(new Vector3(scale.x, scale.y, 1), 0.2f));

            sequence.AddCallbackIfNotNull(callback);
        }
    }
}
