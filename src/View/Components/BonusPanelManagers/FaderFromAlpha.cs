/*
 * Fades a set of bonus-panel meshes between two alpha values over BonusPanelValues.Duration. The
 * lists are held by reference, so items added to them after construction are faded too. Fade runs
 * a coroutine on the supplied MonoBehaviour: it waits out the delay, lerps alpha every frame,
 * snaps to the end value and then invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.View.Components.BonusPanelConstants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components.BonusPanelManagers
{
	public class FaderFromAlpha
	{
		private List<Mesh> _shadowMeshes;
		private List<Mesh> _ringMeshes;
		private List<Mesh> _introCircleMeshes;
		private List<Mesh> _fillingMeshes;

		private List<MeshColorsChanger> _shineMeshColorsChangers;
		private List<MeshColorsChanger> _prizeMeshColorsChangers;

		public FaderFromAlpha(List<Mesh> shadowMeshes, List<Mesh> ringMeshes, List<Mesh> introCircleMeshes,
		                      List<Mesh> fillingMeshes,
		                      List<MeshColorsChanger> shineMeshColorsChangers,
		                      List<MeshColorsChanger> prizeMeshColorsChangers)
		{
			_shadowMeshes = shadowMeshes;
			_ringMeshes = ringMeshes;
			_introCircleMeshes = introCircleMeshes;
			_fillingMeshes = fillingMeshes;
			_shineMeshColorsChangers = shineMeshColorsChangers;
			_prizeMeshColorsChangers = prizeMeshColorsChangers;
		}

		public void Fade(MonoBehaviour monoBehaviour, float delay, float startAlpha, float endAlpha,
		                  Action OnFinished)
		{
			monoBehaviour.StartCoroutine(FadeCoroutine(delay, startAlpha, endAlpha, OnFinished));
		}

		private IEnumerator FadeCoroutine(float delay, float startAlpha, float endAlpha, Action OnFinished)
		{
			yield return new WaitForSeconds(delay);

			float startTime = Time.time;
			ChangeAlpha(startAlpha);

			// Alpha follows the elapsed fraction of the duration. For example, with a duration of
			// 0.5, 0.25 s elapsed and a fade from 0 to 1, alpha is 0.5.
			while (Time.time < startTime + BonusPanelValues.Duration)
			{
				ChangeAlpha(Mathf.Lerp(startAlpha, endAlpha, (Time.time - startTime) / BonusPanelValues.Duration));
				yield return null;
			}

			// The loop can exit before the fraction reaches 1, so the end alpha is applied
			// explicitly before the callback.
			ChangeAlpha(endAlpha);

			// OnFinished is invoked without a null check, so callers must pass a delegate.
			OnFinished.Invoke();
		}

		private void ChangeAlpha(float alpha)
		{
			// Multiplying by (1,1,1,alpha) keeps RGB and scales only alpha. The plain meshes start
			// from fixed BonusPanelValues colors, while the shine and prize changers scale their
			// own captured base colors.
			Color colorMultiply = new Color(1, 1, 1, alpha);

			_shadowMeshes.ForEach(mesh =>
				                      MeshUtil.ChangeVerticesColor(mesh, BonusPanelValues.ColorShadow * colorMultiply));

			_ringMeshes.ForEach(mesh => MeshUtil.ChangeVerticesColor(mesh, BonusPanelValues.ColorRing * colorMultiply));

			_introCircleMeshes.ForEach(mesh =>
				                           MeshUtil.ChangeVerticesColor(
					                           mesh, BonusPanelValues.ColorCircle * colorMultiply));

			_fillingMeshes.ForEach(mesh =>
				                       MeshUtil.ChangeVerticesColor(mesh,
				                                                    BonusPanelValues.ColorFilling * colorMultiply));

			_shineMeshColorsChangers.ForEach(colorChanger => { colorChanger.SetMultiplyColor(colorMultiply); });

			_prizeMeshColorsChangers.ForEach(colorChanger => { colorChanger.SetMultiplyColor(colorMultiply); });
		}
	}
}
