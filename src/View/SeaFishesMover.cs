/*
 * Swims a fish back and forth along local x at one unit per second. It flips its x scale to face
 * the direction of travel and keeps a looping shake rotation running. The sign of the starting x
 * scale picks the first direction, and each move's completion starts the move the other way, so
 * the cycle never ends on its own.
 */
using DG.Tweening;
using UnityEngine;

namespace Velterel.View
{
    public class SeaFishesMover : MonoBehaviour
    {
        private const float MenuMinX = -16f;
        private const float MinX = -16f;
        private const float MenuMaxX = 16f;
        /// <summary>
        /// MinX equals MenuMinX; only the right bound differs, 16 in the menu and 120 elsewhere.
        /// </summary>
        private const float MaxX = 120f;

        private const float speed = 1f;

        Transform _transform;

        Tween _shakeTween;

        [SerializeField] private bool _inMenu = true;

        private void Start()
        {
            _transform = gameObject.transform;

            if (_transform.localScale.x > 0)
            {
                GoLeft();
            }
            else
            {
                GoRight();
            }
        }

        private void GoLeft()
        {
            _transform.localScale = new Vector3(Mathf.Abs(_transform.localScale.x), _transform.localScale.y, _transform.localScale.z);

            var targetPos = _inMenu ? MenuMinX : MinX;

            // Duration is distance divided by speed; for example, going from x 10 to -16 at speed
            // 1 takes 26 s.
            var duration = Mathf.Abs(_transform.localPosition.x - targetPos) / speed;

            _transform.DOLocalMoveX(targetPos, duration)
                .SetEase(Ease.Linear)
                .OnComplete(GoRight);

            // The previous shake is killed before a new one starts, so only one looping rotation
            // tween runs on the fish.
            _shakeTween?.Kill();
            _shakeTween = (_transform)
                .DOShakeRotation(3f, Vector3.forward * 20f, 0, 45)
                .SetLoops(-1);
        }

        private void GoRight()
        {
            // The x scale is negative while heading right and positive while heading left.
            _transform.localScale = new Vector3(-Mathf.Abs(_transform.localScale.x), _transform.localScale.y, _transform.localScale.z);

            var targetPos = _inMenu ? MenuMaxX : MaxX;

            var duration = Mathf.Abs(_transform.localPosition.x - targetPos) / speed;

            _transform.DOLocalMoveX(targetPos , duration)
                .SetEase(Ease.Linear)
                .OnComplete(GoLeft);

            _shakeTween?.Kill();
            _shakeTween = (_transform)
                .DOShakeRotation(3f, Vector3.forward * 20f, 0, 45)
                .SetLoops(-1);
        }
    }
}
