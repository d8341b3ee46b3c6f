/*
 * Spawns rising bubbles from a prefab. Each frame it checks whether 1.2 seconds have passed since
 * the last emission, and whether the emitter's x and the main camera's orthographic size allow
 * one. Each bubble sits in its own container, which floats up to a fixed local y over 12 seconds
 * and is then destroyed. Meanwhile the bubble drifts sideways, grows, and then shrinks.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Velterel.View
{
    public class SeaBubblesEmiter : MonoBehaviour
    {
        private const float TargetLocalY = 2.2f;

        [SerializeField] private GameObject _bubblePrefab;

        private Transform _transform;
        private Vector3 _defaultPosition;
        private float _lastEmitTime;

        private void Start()
        {
            _transform = gameObject.transform;
            // The prefab's world y is the start height for every bubble.
            _defaultPosition = _bubblePrefab.transform.position;
        }

        private void Update()
        {
            if (Time.time > _lastEmitTime + 1.2f)
            {
                // A bubble is emitted when x is exactly 0, or when x lies between -160 and 6 and
                // the camera size is below 6; for example, x -20 emits at size 5 but not at size
                // 7.
                if (_transform.position.x == 0 ||
                    (_transform.position.x > -160 && (_transform.position.x < 6 && Camera.main.orthographicSize < 6)))
                {
                    for (int i = 0; i < (_lastEmitTime == 0 ? 5f : 1); i++)
                    {
                        //emit
                        var randomDiviation = UnityEngine.Random.Range(-5, 12);
                        var bubbleContainer = new GameObject("Bubble container").transform;
                        bubbleContainer.SetParent(_transform, false);
                        // World x is a random integer from -5 to 11, since the integer Range
                        // excludes 12, so the spread does not follow the emitter's x. Y comes from
                        // the prefab and z from the emitter.
                        bubbleContainer.position = new Vector3(randomDiviation, _defaultPosition.y, _transform.position.z);
                        var bubble = UnityEngine.Object.Instantiate(_bubblePrefab, bubbleContainer, false);
                        var bubbleTransform = bubble.transform;
                        // Zeroing the local position puts the bubble at its container's origin, so
                        // its tweens start from there.
                        bubbleTransform.localPosition = Vector3.zero;

                        AnimateBubble(bubbleContainer, bubbleTransform);

                        _lastEmitTime = Time.time;
                    }
                }
            }
        }

        private void AnimateBubble(Transform container, Transform bubble)
        {
            // The container carries the rise and sets the lifetime; destroying it after 12 s also
            // removes the child bubble.
            container.DOLocalMoveY(TargetLocalY, 12f, false)
                .SetEase(Ease.Linear)
                .OnComplete(() => { UnityEngine.Object.Destroy(container.gameObject); });

            // The bubble first drifts to local x 0 over 6 s, then bounces to a random x in -6..6
            // over the next 6 s, which fills the 12 s rise.
            bubble.DOLocalMoveX(0f, 6f, false).OnComplete(() =>
            {
                bubble.DOLocalMoveX(UnityEngine.Random.Range(-6f, 6f), 6f, false)
                    .SetEase(Ease.OutBounce);
            });

            // Grows to 1.2 times its size over 10 s, then shrinks to zero over 2 s, ending as the
            // container is destroyed at 12 s.
            bubble.DOScale(bubble.localScale * 1.2f, 10f).OnComplete(() => bubble.DOScale(Vector3.zero, 2f));
        }
    }
}
