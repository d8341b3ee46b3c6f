/*
 * Each touch alternates the picture between a random tilt and upright, playing a sound, with
 * touches ignored while it rotates.
 */
using DG.Tweening;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;

public class PictureBehaviour : MonoBehaviour
{
    [SerializeField] private TouchDispatcher _touchDispatcher;

    private bool _isRotateNow;
    private bool _isStraightNow = true;

    private void Start()
    {
        var ownTransform = gameObject.transform;
        _touchDispatcher.OnTouched = (o, f, arg3) =>
        {
            if (_isRotateNow)
            {
                return;
            }
            _isRotateNow = true;
            // The tilt angle is an integer from 40 to 69 degrees around z, and its sign is -1 or
            // 1. For example, 55 with sign -1 tilts to -55, and the next touch rotates back to
            // zero.
            ownTransform
                .DOLocalRotate(_isStraightNow
                        ? (Vector3.forward * Random.Range(40, 70) * (Random.Range(0, 2) * 2 - 1))
                        : Vector3.zero, 1.18f)
                .SetEase(Ease.InOutBack)
                .OnComplete(() =>
                {
                    _isRotateNow = false;
                });
            // The flag flips as the tween starts. Touches during the rotation are rejected, so the
            // flag cannot fall out of step.
            _isStraightNow = !_isStraightNow;
            SoundService.PlaySound("Common/Pictures");
        };
    }
}
