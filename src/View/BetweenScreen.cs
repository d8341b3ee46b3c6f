using System;
using DG.Tweening;
using UnityEngine;
using Velterel.Constants;

namespace Velterel.View
{
    public class BetweenScreen : MonoBehaviour
    {
        public Action OnBetween;

        private CanvasGroup _canvasGroup;

        private CanvasGroup CanvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = gameObject.GetComponent<CanvasGroup>();

                    if (_canvasGroup == null)
                    {
                        _canvasGroup = gameObject.AddComponent<CanvasGroup>();
                    }
                }

                return _canvasGroup;
            }
        }

        public void Play()
        {
            Show(delegate
            {
                if (OnBetween != null)
                {
                    OnBetween();
                }

                Hide(DestroyScreen);
            });
        }

        public void Show(TweenCallback onShown)
        {
            CanvasGroup.alpha = 0;
            FadeTo(1, onShown);
        }

        public void Hide(TweenCallback onHidden)
        {
            FadeTo(0, onHidden);
        }

        private void FadeTo(float alpha, TweenCallback onFinished)
        {
            DOTween.To(() => CanvasGroup.alpha, x => CanvasGroup.alpha = x, alpha, Config.FadingDuration).OnComplete(onFinished);
        }

        public void DestroyScreen()
        {
            Destroy(gameObject);
        }
    }
}
