/*
 * On touch, pops a logo's Y scale open, holds it, then collapses it, blocking further touches for
 * the whole run.
 */
using DG.Tweening;
using Velterel.Service;
using Velterel.View.Components;
using UnityEngine;

public class TVBehaviour : MonoBehaviour
{
    [SerializeField] private TouchDispatcher _touchDispatcher;
    [SerializeField] private Transform _logo;

    private bool _isTVNow;

    private void Start()
    {
        _touchDispatcher.OnTouched = (o, f, arg3) =>
        {
            if (_isTVNow)
            {
                return;
            }
            _isTVNow = true;
            // The logo pops to Y scale 0.6 in 0.4 s.
            _logo
                .DOScaleY(0.6f, 0.4f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    // Tweening to the same 0.6 for 5 s acts as a hold. The logo then shrinks to 0
                    // in 0.3 s, and only after that is the flag released, about 5.7 s after the
                    // touch.
                    _logo.DOScaleY(0.6f, 5f).OnComplete(() =>
                    {
                        _logo.DOScaleY(0, 0.3f).OnComplete(() =>
                        {
                            _isTVNow = false;
                        });
                    });
                });
            SoundService.PlaySound("Common/LioVelterel");
        };
    }
}
