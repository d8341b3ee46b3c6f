/*
 * Runs a snowfall. The loop sound starts at once and finishes the view after its length, and after
 * 4 s FixedUpdate begins spawning falling snow at a fixed interval. Counters cap how many of each
 * of two snow types are on screen. Each spawn takes a random horizontal slot from a pool that
 * refills once it is empty. A finished fall decrements its counter and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.Controller;
using Velterel.Constants;
using Velterel.View.Utils;
using System.Collections;

namespace Velterel.View
{
	public class OfflineIceView : OfflineSubview
	{
		private const int MAX_SNOW = 12;
		private const int MAX_FLAKES = 3;
		private const float SCREEN_WIDTH = 28.0f;
		private const float SCREEN_HEIGHT = 16.0f;
		private const float FALLING_SPEED = 4;
		private const float StartSnowTime = 4.0f;
		private const float POINT_STEP = 0.1f;

		#region DATA
		[SerializeField] private Animator _animator;

		private bool _isSpaning;
		private float _timePassed;

		private int _snowCount;
		private int _flakesCount;

		private List<float> _points;
		#endregion DATA

		#region UNO METHODS
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			base.StartWith(viewUI, parameters);

			this.CallFuncAfterDelay(OfflineIceView.StartSnowTime, this.StartSpawningSnow);

			this.PlayLoopSound();
			this.StartCoroutine(this.AfterLoopSound());
		}

		protected override void OnAfterVOTitlePlayed()
		{
			this.PlayVOScript();
		}

		private void FixedUpdate()
		{
			if (this._isSpaning)
			{
				this._timePassed += Time.fixedDeltaTime; 

				// The interval is 19.2 / 15 / 4 = 0.32 s, because GetFallingHeight returns 16 / 15
				// * 18 = 19.2.
				float offsetHeight = this.GetFallingHeight() / 15 / OfflineIceView.FALLING_SPEED;
				if (this._timePassed > offsetHeight)
				{
					this.TrySpawnSnow();
					this._timePassed = 0;
				}
			}
		}
#endregion UNO METHODS

		private IEnumerator AfterLoopSound()
		{
			yield return new WaitForSeconds(this._voLoopLength);

			this.OnFinish();
		}

		private void StartSpawningSnow()
		{
			this._isSpaning = true;
		}

		private void TrySpawnSnow()
		{
			// With both caps reached nothing spawns, but the timer still resets, so the next try
			// comes one interval later.
			if (this._snowCount == OfflineIceView.MAX_SNOW && this._flakesCount == OfflineIceView.MAX_FLAKES)
			{
				// no space at all
				return;
			}

			int snowAvailable =  OfflineIceView.MAX_SNOW - this._snowCount;
			int flakeAvailable = OfflineIceView.MAX_FLAKES - this._flakesCount;

			if (snowAvailable > 0 || flakeAvailable > 0)
			{
				// Picks snow when the roll is at most the snow slots left, and a flake otherwise.
				// With 12 snow and 3 flake slots free, the int roll runs from 1 to 14 (the upper
				// bound is exclusive), and only 13 or 14 gives a flake.
				int totalAvailable = UnityEngine.Random.Range(1, snowAvailable + flakeAvailable);

				this.SpawnSnow(totalAvailable <= snowAvailable ? 0 : 1, this.GetRandomXPoint());
			}
		}

		private void SpawnSnow(int snowType, float xPoint)
		{
			if (snowType == 0)
			{
				this._snowCount++;
			}
			else if (snowType == 1)
			{
				this._flakesCount++;
			}

			OfflineIceSnow snow = ViewUtil.Instantinate<OfflineIceSnow>(GamePrefabPathes.MiniGames.Offline.Snow, this.transform);
			snow.Initialize(snowType);
			// Each fall starts at y = 8, half the screen height, and is given falling height 19.2
			// and speed 4.
			snow.StartFall(xPoint, SCREEN_HEIGHT / 2.0f, this.GetFallingHeight(), FALLING_SPEED);
			snow.OnFallComplete = this.OnFallComplete;
		}

		private float GetRandomXPoint()
		{
			if (this._points == null || this._points.Count == 0)
			{
				this._points = new List<float>();
				// Slots are the fractions 0.1, 0.2 and so on of the 28-unit width, shifted to
				// centre on zero; for example, 0.1 gives 2.8 - 14 = -11.2.
				for (float p = OfflineIceView.POINT_STEP; p < 1; p += OfflineIceView.POINT_STEP)
				{
					this._points.Add(p * SCREEN_WIDTH - SCREEN_WIDTH / 2.0f);
				}
			}

			if (this._points.Count > 0)
			{
				int index = Random.Range(0, this._points.Count - 1);
				float result = this._points[index];
				// Removing the chosen slot keeps it from being reused until the pool empties and
				// is rebuilt.
				this._points.RemoveAt(index);
				return result;
			}

			return 0;
		}

		private void OnFallComplete(OfflineIceSnow snow)
		{
			if (snow != null && snow.gameObject != null)
			{
				// remove parameters
				if (snow.GetSnowType() == 0)
				{
					this._snowCount--;
				}
				else if (snow.GetSnowType() == 1)
				{
					this._flakesCount--;
				}

				GameObject.Destroy(snow.gameObject);
			}
		}

		private float GetFallingHeight()
		{
			return SCREEN_HEIGHT / 15 * 18;
		}
	}
}
