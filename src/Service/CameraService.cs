using DG.Tweening;
using Velterel.Constants;
using UnityEngine;

namespace Velterel.Service
{
    public class CameraService : ICameraService
    {
        private static Tween _zoomTween;

        public void Init()
        {
            ZoomCameraTo(ViewValues.CameraNormalSize);
        }

        public static void ZoomCameraTo(float size, float duration = 0f, float delay = 0f, TweenCallback onComplete = null)
        {
            if (_zoomTween != null)
            {
                _zoomTween.Kill();
                _zoomTween = null;
            }

            Camera camera = Camera.main;
            if (camera != null && (duration > 0f || delay > 0f))
            {
                _zoomTween = DOTween.To(() => camera.orthographicSize, value => camera.orthographicSize = value, size, duration)
                                    .SetDelay(delay)
                                    .OnComplete(onComplete);
                return;
            }

            if (camera != null)
            {
                camera.orthographicSize = size;
            }
            else
            {
                ProfilerUtils.Log("CameraService. No main camera in the scene");
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
