/*
 * Sways a wave sideways without end. From its starting local position it moves 3 units right,
 * back, 3 units left and back along a linear path, completing one lap every 8 seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace Velterel.View
{
    public class SeaWavesMover : MonoBehaviour
    {
        void Start()
        {
            var transform = gameObject.transform;

            var route = new[]
            {
                transform.localPosition + Vector3.right*3f,
                transform.localPosition,
                transform.localPosition - Vector3.right*3f,
                transform.localPosition,
            };

            transform.DOLocalPath(route, 8f, PathType.Linear, PathMode.Full3D, 10, null)
                .SetEase(Ease.Linear).SetLoops(-1);
        }
    }
}
