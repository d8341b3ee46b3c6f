/*
 * Fades every mesh collected under this game object by multiplying each vertex colour, captured on
 * the first fade, by a colour that moves from a start to a target over a given time. The three
 * public methods differ only in their fixed or given colours, and all of them go through FadeTo,
 * which caches the meshes once and runs the per-frame coroutine. An optional armature has its
 * colour changing paused during the fade. By default the component removes itself before the
 * callback runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.View.Utils;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;

namespace Velterel.View.Components
{
    public class MeshesFader : MonoBehaviour
    {
        private bool _inited;

        private List<Mesh> _meshes;
        private List<Color[]> _startColors;

        public void FadeIn(float duration, Armature armature = null, bool destroyAfter = true, Action onFinish = null)
        {
            FadeTo(Colors.WhiteAlpha0, Color.white, duration, armature, destroyAfter, onFinish);
        }

        public void FadeOut(float duration, Armature armature = null, bool destroyAfter = true, Action onFinish = null)
        {
            FadeTo(Color.white, Colors.WhiteAlpha0, duration, armature, destroyAfter, onFinish);
        }

        public void FadeFromTo(Color start, Color target, float duration, Armature armature = null, bool destroyAfter = true, Action onFinish = null)
        {
            FadeTo(start, target, duration, armature, destroyAfter, onFinish);
        }

        private void FadeTo(Color startColor, Color targetColor, float duration, Armature armature, bool destroyAfter, Action onFinish)
        {
            // A second MeshesFader on the same object makes this one remove itself without fading.
            if (GetComponents<MeshesFader>().Length > 1)
            {
                Debug.LogWarning("MeshesFader: same MeshesFader exist yet, so can't run");
                Destroy(this);
                return;
            }

            InitIfNotYet();
            StartCoroutine(FadeCoroutine(_meshes, _startColors, duration, startColor, targetColor, armature, destroyAfter, onFinish));
        }

        /// <summary>
        /// Colours are read only once, so later fades multiply the original colours rather than
        /// already faded ones.
        /// </summary>
        private void InitIfNotYet()
        {
			if (!_inited)
			{
				_meshes = MeshUtil.GetAllMeshesFromWithoutText(gameObject);
				_startColors = MeshUtil.GetMeshesColors(_meshes);

				_inited = true;
			}
        }

        private IEnumerator FadeCoroutine(
			List<Mesh> meshes,
			List<Color[]> startColors,
            float duration,
			Color startColor,
			Color targetColor,
			Armature armature = null,
			bool destroyAfter = true,
			Action onFinish = null)
        {
			PauseColorChangingIfNotNull(armature);

            FadeMeshes(meshes, startColors, startColor);

            float startTime = Time.time;
            // The lerp fraction runs from 0 to 1 over the duration, and a duration of zero skips
            // the loop and jumps straight to the target colour.
            while (Time.time < startTime + duration)
            {
                Color multiplyColor = Color.Lerp(startColor, targetColor, (Time.time - startTime) / duration);
                FadeMeshes(meshes, startColors, multiplyColor);

                yield return null;
            }

			// Sets the exact target, since the last loop frame usually stops short of fraction 1.
			FadeMeshes(meshes, startColors, targetColor);

			ResumeColorChangingIfNotNull(armature);

            if (destroyAfter)
            {
                // Destroy takes effect at the end of the frame, so onFinish below still runs.
                Destroy(this);
            }

            if (onFinish != null)
            {
                onFinish();
            }
        }
			
		private void FadeMeshes(List<Mesh> meshes, List<Color[]> startColors, Color multiplyColor)
		{
			for (int i = 0; i < meshes.Count; i++)
			{
				// meshes and startColors are parallel lists by index, and a mesh with no captured
				// colours is left alone.
				if (startColors[i] != null)
				{
					FadeMesh(meshes[i], startColors[i], multiplyColor);
				}
			}
		}

		private void FadeMesh(Mesh mesh, Color[] startColors, Color multiplyColor)
		{
			Color[] newColors = new Color[startColors.Length];
			for (int j = 0; j < newColors.Length; j++)
			{
				// The product is component-wise, so vertex (1, 0.8, 0.6, 1) times (1, 1, 1, 0.5)
				// gives (1, 0.8, 0.6, 0.5).
				newColors[j] = startColors[j] * multiplyColor;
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
