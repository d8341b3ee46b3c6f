/*
 * Gives each listed transform an endless slight wobble around z and a slow five-second sway left
 * and back.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class IceMover : MonoBehaviour
{
    [SerializeField] private List<Transform> _transforms;

    private void Start()
    {
        _transforms.ForEach(t =>
        {
            t.DOShakeRotation(4f, Vector3.forward * 5f, 1, 30f).SetLoops(-1);
            // The path ends where it starts, 0.3 units left in between, so each looped pass
            // restarts without a jump.
            var path = new[]
            {
                t.localPosition,
                t.localPosition - Vector3.right * 0.3f,
                t.localPosition
            };
            t.DOLocalPath(path, 5f).SetEase(Ease.Linear).SetLoops(-1);
        });
    }
}
