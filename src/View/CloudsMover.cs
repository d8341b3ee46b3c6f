/*
 * Scrolls each assigned cloud leftward from +_halfWidth to -_halfWidth forever, wrapping it back
 * to the right edge, while bobbing it up and down around its starting height. Clouds are addressed
 * by index, so _clouds and _startY must stay in the same order and length, and InitValues must run
 * before StartMoving.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Velterel.View
{
    public class CloudsMover : MonoBehaviour
    {
        private const float MoveTime = 100f;
        [SerializeField] private List<Transform> _clouds;
        [SerializeField] private float _halfWidth = 17f;
        [SerializeField] private float _speedFactor = 1f;

        private List<float> _startY = new List<float>();

        private void Awake()
        {
            InitValues();
            StartMoving();
        }

        private void InitValues()
        {
            foreach (var cloud in _clouds)
            {
                _startY.Add(cloud.localPosition.y);
            }
        }

        private void StartMoving()
        {
            for (int i = 0; i < _clouds.Count; i++)
            {
                MoveCloudX(i);
                MoveCloudY(i);
            }
        }

        private void MoveCloudX(int i)
        {
            float deltaX = _clouds[i].localPosition.x + _halfWidth;
            // Time is proportional to the distance left, so a full crossing takes MoveTime /
            // _speedFactor seconds. With _halfWidth 17 and _speedFactor 1, a cloud at x = 0 gets
            // 100 * 0.5 * 17 / 17 = 50 seconds.
            float time = MoveTime / _speedFactor * 0.5f * deltaX / _halfWidth;
            _clouds[i].DOLocalMoveX(-_halfWidth, time)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                _clouds[i].localPosition = new Vector3(_halfWidth, _clouds[i].localPosition.y, _clouds[i].localPosition.z);
                MoveCloudX(i);
            });
        }

        private void MoveCloudY(int i)
        {
            // A new amplitude and duration are drawn each cycle. The cloud rises to start plus
            // delta, falls to start minus delta, then repeats.
            float deltaY = Random.Range(0.2f, 0.3f);
            float time = Random.Range(5f, 5.5f);
            _clouds[i].DOLocalMoveY(_startY[i] + deltaY, time)
            .SetEase(Ease.InOutSine)
            .OnComplete(() =>
            {
                _clouds[i].DOLocalMoveY(_startY[i] - deltaY, time)
                .SetEase(Ease.InOutSine)
                .OnComplete(() => MoveCloudY(i));
            });
        }
    }
}
