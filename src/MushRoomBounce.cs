/*
 * When touched, the object does a three-hop jump in place and plays a sound, and touches are
 * ignored until the jump ends.
 */
using DG.Tweening;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;

public class MushRoomBounce : MonoBehaviour
{
    [SerializeField] private TouchDispatcher _touchDispatcher;

    private bool _isBounceNow;

    private void Start()
    {
        var ownTransform = gameObject.transform;
        _touchDispatcher.OnTouched = (o, f, arg3) =>
        {
            // The flag blocks overlapping jumps, which would otherwise start from a mid-air
            // position and leave the object displaced.
            if (_isBounceNow)
            {
                return;
            }
            _isBounceNow = true;
            ownTransform
                .DOLocalJump(ownTransform.localPosition, 1f, 3, 1f)
                .OnComplete(() =>
                {
                    _isBounceNow = false;
                });
            SoundService.PlaySound("sfx_ui_boing");
        };
    }
}
