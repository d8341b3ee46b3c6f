/*
 * Spawns falling snow objects from a prefab under this object while its world x lies between -10
 * and 10. At most 12 of type 0 and 3 of type 1 are alive at once. FixedUpdate times the attempts,
 * TrySpawnSnow picks a type weighted by remaining room, and GetRandomXPoint draws start positions
 * without repeats until its list runs out. OnFallComplete frees a slot and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

using Velterel.Constants;
using Velterel.View.Utils;

namespace Velterel.View
{
    public class SnowFalling : MonoBehaviour
    {
        private const int MAX_SNOW = 12;
        private const int MAX_FLAKES = 3;        
        private const float POINT_STEP = 0.1f;
        private const float SCREEN_WIDTH = 28f;
        private const float SCREEN_HEIGHT = 16f;
        private const float FALLING_SPEED = 3f;

        private readonly static Vector3 SnowScale = new Vector3(0.8f, 0.8f, 1f);
        private readonly static Vector3 FlakeScale = new Vector3(0.5f, 0.5f, 1f);

        private float _timePassed = 0f;
        private int _snowCount = 0;
        private int _flakesCount = 0;

        private List<float> _points;
        private Transform _transform;

        private void Start()
        {
            _transform = gameObject.transform;                                   
        }

        private void FixedUpdate()
        {
            if (_transform.position.x > -10 && _transform.position.x < 10)
            {
                _timePassed += Time.fixedDeltaTime;

                // With a height of 16 * 1.09 = 17.44, this is 17.44 / 15 / 3, about 0.39 seconds
                // between attempts.
                var snowFallingTime = (GetFallingHeight() / 15f) / FALLING_SPEED;
                if (_timePassed > snowFallingTime)
                {
                    TrySpawnSnow();
                    _timePassed = 0f;
                }
            }
        }

        private void TrySpawnSnow()
        {
            if (_snowCount == MAX_SNOW && _flakesCount == MAX_FLAKES)
            {
                return;
            }

            int snowRemains = MAX_SNOW - _snowCount;
            int flakesRemains = MAX_FLAKES - _flakesCount;

            if (snowRemains > 0 || flakesRemains > 0)
            {                
                // The chance of type 0 grows with its remaining room. With 4 snow and 2 flake
                // slots left, values 1 to 4 pick type 0 and 5 picks type 1.
                var randomValue = Random.Range(1, snowRemains + flakesRemains);

                int spawnType = (randomValue <= snowRemains) ? 0 : 1;
                SpawnSnow(spawnType, GetRandomXPoint());
            }
        }

        private void SpawnSnow(int snowType, float xPoint)
        {
            if (snowType == 0)
            {
                // TrySpawnSnow checks these counters against the caps, and OnFallComplete lowers
                // them again by the type the object reports.
                _snowCount++;
            }
            else if (snowType == 1)
            {
                _flakesCount++;
            }

            OfflineIceSnow snowFlake = ViewUtil.Instantinate<OfflineIceSnow>(GamePrefabPathes.MiniGames.Offline.Snow, _transform);
            snowFlake.transform.localScale = ((snowType == 0) ? SnowScale : FlakeScale) * Random.Range(0.8f, 1.2f);
            snowFlake.Initialize(snowType);
            snowFlake.StartFall(xPoint, 8f, GetFallingHeight(), FALLING_SPEED);
            snowFlake.OnFallComplete = OnFallComplete;
        }

        private float GetRandomXPoint()
        {
            if (_points == null || _points.Count == 0)
            {
                _points = new List<float>();

                // Points are spread across the 28-unit width centred on zero: 0.1 gives 0.1 * 28 -
                // 14 = -11.2 and 0.5 gives 0. The list is rebuilt only when empty.
                for (float x = POINT_STEP; x < 1f; x += POINT_STEP)
                {
                    _points.Add(x * SCREEN_WIDTH - (SCREEN_WIDTH / 2));
                }
            }

            if (_points.Count > 0)
            {
                int rndIndex = Random.Range(0, _points.Count - 1);
                float xPoint = _points[rndIndex];
                // Removing the chosen point keeps successive spawns at different x until the list
                // is exhausted.
                _points.RemoveAt(rndIndex);

                return xPoint;
            }

            return 0;
        }

        private float GetFallingHeight()
        {
            return SCREEN_HEIGHT * 1.09f;
        }

        private void OnFallComplete(OfflineIceSnow snow)
        {
            if (snow != null && snow.gameObject != null)
            {
                if (snow.GetSnowType() == 0)
                {
                    _snowCount--;
                }
                else if (snow.GetSnowType() == 1)
                {
                    _flakesCount--;
                }

                Destroy(snow.gameObject);
            }
        }
    }
}
