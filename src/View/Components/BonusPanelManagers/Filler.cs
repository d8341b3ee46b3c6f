/*
 * Animates the filling of one bonus circle. Fill either runs the internal step directly, or first
 * launches the external particles so they arc onto the circle over Duration and then chains the
 * internal step. The internal step reveals the filling mesh over Duration. It then places and
 * activates the internal particles at the circle and invokes the callback after another Duration.
 */
using System;
using System.Collections;
using Velterel.Constants;
using Velterel.View.Components.BonusPanelConstants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components.BonusPanelManagers
{
	public class Filler
	{
		private ParticleSystem _particleSystemInternal;
		private ParticleSystem _particleSystemExternal;

		public Filler(ParticleSystem particleSystemInternal, ParticleSystem particleSystemExternal)
		{
			_particleSystemInternal = particleSystemInternal;
			_particleSystemExternal = particleSystemExternal;
		}

		public void Fill(MonoBehaviour monoBehaviour, bool useExternalParticles, Transform fillingTransform,
		                           Mesh fillingMesh, Action OnFinished)
		{
			if (useExternalParticles)
			{
				monoBehaviour.StartCoroutine(FillWithExternalParticles(monoBehaviour, fillingTransform, fillingMesh, OnFinished));
			}
			else
			{
				monoBehaviour.StartCoroutine(FillWithInternalParticles(fillingTransform, fillingMesh, OnFinished));
			}
		}

		private IEnumerator FillWithExternalParticles(MonoBehaviour monoBehaviour, Transform fillingTransform, Mesh fillingMesh,
		                                              Action OnFinished)
		{
			_particleSystemExternal.startLifetime = BonusPanelValues.Duration;

			// The horizontal speed is fixed at half the view width. The vertical speed is chosen
			// so that vy*t + a*t²/2 equals the circle's local y after Duration. For example, with
			// t = 1, a = -10 and a target y of 0, the gravity drop is -5 and vy is 5.
			float speedX = ViewValues.ViewWidth / 2;
			float accelY = Physics.gravity.y * _particleSystemExternal.gravityModifier;
			float deltaYByGravity = accelY * Mathf.Pow(BonusPanelValues.Duration, 2) / 2;
			float targetDeltaY = fillingTransform.localPosition.y;
			float speedY = (targetDeltaY - deltaYByGravity) / BonusPanelValues.Duration;
			Vector2 speed = new Vector2(speedX, speedY);

			_particleSystemExternal.startSpeed = speed.magnitude;

			// Vector2.Angle is unsigned (0 to 180), so the sign of the vertical speed decides
			// whether the emitter tilts up or down.
			float angle = Vector2.Angle(Vector2.right, speed);
			angle = speedY > 0 ? angle : -angle;
			_particleSystemExternal.transform.localRotation = Quaternion.Euler(0f, 0f, angle);

			_particleSystemExternal.gameObject.SetActive(true);

			yield return new WaitForSeconds(BonusPanelValues.Duration);

			// The external phase only launches particles and waits; the mesh filling itself
			// happens in the internal phase started here.
			monoBehaviour.StartCoroutine(FillWithInternalParticles(fillingTransform, fillingMesh, OnFinished));
		}

		private IEnumerator FillWithInternalParticles(Transform fillingTransform, Mesh fillingMesh, Action OnFinished)
		{
			float startTime = Time.time;

			while (Time.time < startTime + BonusPanelValues.Duration)
			{
				// Progress runs from 0 to 1 with elapsed time. The call after the loop forces 1 in
				// case the last frame fell short.
				MeshUtil.FlipVerticalCircleVertices(fillingMesh, BonusPanelValues.RadiusInternal, (Time.time - startTime) / BonusPanelValues.Duration, true);
				yield return null;
			}

			MeshUtil.FlipVerticalCircleVertices(fillingMesh, BonusPanelValues.RadiusInternal, 1, true);

			_particleSystemInternal.startLifetime = BonusPanelValues.Duration;
			// The internal particles are moved onto the filled circle's x and y, with z fixed at
			// -7.
			_particleSystemInternal.transform.localPosition = new Vector3(fillingTransform.localPosition.x, fillingTransform.localPosition.y,
			                                                              -7);

			_particleSystemInternal.gameObject.SetActive(true);

			yield return new WaitForSeconds(BonusPanelValues.Duration);

			OnFinished.Invoke();
		}
	}
}
