/*
 * Flashes all meshes under this object toward white and back over a duration, then removes itself.
 * Play refuses to run if another MeshesBlik is already on the object and destroys this one
 * instead. The coroutine snapshots the starting vertex colors and raises intensity linearly to the
 * peak at half the duration, then back to zero. It also pauses an optional armature's color
 * changing for the span of the flash.
 */
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;
using Velterel.Constants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components
{
	public class MeshesBlik : MonoBehaviour
	{
		public void Play(float duration, float intensity = 1, Armature armature = null)
		{
			
			// GetComponents includes this instance, so a count above one means a flash is already
			// attached.
			if(gameObject.GetComponents<MeshesBlik>().Length > 1)
			{
				Debug.LogWarning("MeshesBlik : Play - same MeshesBlik exist yet, so can't run");
				Destroy(this);
				return;
			}
			
			
			PlayImpl(duration, intensity, armature);
		}
		
		private void PlayImpl(float duration, float intensity, Armature armature)
		{
			List<Mesh> meshes = MeshUtil.GetAllMeshesFrom(gameObject);
			List<Color[]> startColors = MeshUtil.GetMeshesColors(meshes);

			StartCoroutine(BlikCoroutine(meshes, startColors, duration, intensity, armature));
		}

		private IEnumerator BlikCoroutine(List<Mesh> meshes, List<Color[]> startColors, float duration,
		                                  float intensity, Armature armature = null)
		{
			PauseColorChangingIfNotNull(armature);
			
			float startTime = Time.time;

			while (Time.time < startTime + duration)
			{
				float halfDuration = duration / 2;
				// Intensity follows a triangle ramp. With duration 1 and intensity 0.8, it is 0.4
				// at 0.25 s, 0.8 at 0.5 s and 0.4 at 0.75 s.
				float currentIntensity = Time.time < startTime + halfDuration
					                         ? Mathf.Lerp(0, intensity, (Time.time - startTime) / halfDuration)
					                         : Mathf.Lerp(intensity, 0,
					                                      (Time.time - startTime - halfDuration) / halfDuration);
				
				BlikMeshes(meshes, startColors, currentIntensity);
				yield return null;
			}
			
			// Intensity 0 writes the snapshot colors back before the armature resumes and the
			// component destroys itself.
			BlikMeshes(meshes, startColors, 0);
			ResumeColorChangingIfNotNull(armature);
			
			Destroy(this);
		}

		private void BlikMeshes(List<Mesh> meshes, List<Color[]> startColors, float intensity)
		{
			for (int i = 0; i < meshes.Count; i++)
			{
				// Meshes with no captured color array are skipped.
				if (startColors[i] != null)
				{
					BlikMesh(meshes[i], startColors[i], intensity);
				}
			}
		}
		
		private void BlikMesh(Mesh mesh, Color[] startColors, float intensity)
		{
			var newColors = new Color[startColors.Length];
			for (int j = 0; j < newColors.Length; j++)
			{
				// Only RGB moves toward 1; alpha keeps its snapshot value.
				newColors[j] = new Color(Mathf.Lerp(startColors[j].r, 1, intensity),
				                         Mathf.Lerp(startColors[j].g, 1, intensity),
				                         Mathf.Lerp(startColors[j].b, 1, intensity),
				                         startColors[j].a);
			}

			mesh.colors = newColors;
		}

		private void PauseColorChangingIfNotNull(Armature armature)
		{
			if (armature != null)
			{
				armature.PauseColorChanging();
			}
		}

		private void ResumeColorChangingIfNotNull(Armature armature)
		{
			if (armature != null)
			{
				armature.ResumeColorChanging();
			}
		}
	}
}
