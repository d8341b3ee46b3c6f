/*
 * Runs time-based fades as coroutines started on a MonoBehaviour supplied by the caller, so a fade
 * stops if that behaviour's GameObject is deactivated or destroyed. Mesh and Graphic fades wait
 * for the delay, set the start value, and interpolate linearly by Time.time each frame. They then
 * snap to the end value, wait finishDelay and call OnFinish. CanvasGroup fades share
 * FadingCoroutine, which blocks interaction while alpha moves between 0 and 1. The fade-out
 * variants can then deactivate or destroy the behaviour's own GameObject. ChangeMeshesColor sets
 * one color on every mesh found under an object, with no animation.
 */
using System;
using System.Collections;
using Velterel.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Utils
{
    public static class FadingUtil
    {
        #region Fade Graphic

        public static void FadeMesh(Mesh mesh, MonoBehaviour monoBehaviour, Color colorStart, Color colorEnd, float time, Action OnFinish = null, float delay = 0, float finishDelay = 0)
        {
            monoBehaviour.StartCoroutine(FadeMeshCoroutine(mesh, colorStart, colorEnd, time, OnFinish, delay, finishDelay));
        }

        public static void FadeMeshAlpha(Mesh mesh, MonoBehaviour monoBehaviour, float alphaStart, float alphaEnd, float time, Action OnFinish = null, float delay = 0, float finishDelay = 0)
        {
            monoBehaviour.StartCoroutine(FadeMeshAlphaCoroutine(mesh, alphaStart, alphaEnd, time, OnFinish, delay, finishDelay));
        }

        public static void FadeGraphic(Graphic graphic, MonoBehaviour monoBehaviour, Color colorStart, Color colorEnd, float time, Action OnFinish = null, float delay = 0, float finishDelay = 0)
        {
            monoBehaviour.StartCoroutine(FadeGraphicCoroutine(graphic, colorStart, colorEnd, time, OnFinish, delay, finishDelay));
        }
        #endregion

        #region Fade 
        public static void FadeIn(CanvasGroup canvasGroup, MonoBehaviour monoBehaviour, float time, float delay = 0)
        {
            // The outer coroutine starts FadingCoroutine on the same behaviour and waits for it to
            // finish.
            monoBehaviour.StartCoroutine(FadeInCoroutine(monoBehaviour, canvasGroup, time, delay));
        }

        public static void FadeOut(CanvasGroup canvasGroup, MonoBehaviour monoBehaviour, float time, float delay = 0)
        {
            monoBehaviour.StartCoroutine(FadeOutCoroutine(monoBehaviour, canvasGroup, time, delay));
        }

        /// <summary>
        /// Deactivates monoBehaviour's GameObject, which may differ from the CanvasGroup's object.
        /// </summary>
        public static void FadeOutAndDeactivate(CanvasGroup canvasGroup, MonoBehaviour monoBehaviour, float time, float delay = 0)
        {
            monoBehaviour.StartCoroutine(FadeOutAndDeactivateCoroutine(monoBehaviour, canvasGroup, time, delay));
        }

        /// <summary>
        /// Destroys monoBehaviour's GameObject after the fade, not only the CanvasGroup.
        /// </summary>
        public static void FadeOutAndDestroy(CanvasGroup canvasGroup, MonoBehaviour monoBehaviour, float time, float delay = 0)
        {
            monoBehaviour.StartCoroutine(FadeOutAndDestroyCoroutine(monoBehaviour, canvasGroup, time, delay));
        }
        #endregion

        #region Change meshes color
        public static void ChangeMeshesColor(GameObject obj, Color color)
        {
            // Every mesh returned for obj gets the same color at once.
            var meshes = obj.GetAllMeshesFrom();
            foreach (var mesh in meshes)
            {
                ChangeMesheColor(mesh, color);
            }
        }

        private static void ChangeMesheColor(Mesh mesh, Color color)
        {
            mesh.ChangeVerticesColor(color);
        }
        #endregion


        #region Private
        private static IEnumerator FadeMeshCoroutine(Mesh mesh, Color colorStart, Color colorEnd, float time, Action OnFinish, float delay, float finishDelay)
        {
            // WaitForSeconds and Time.time both follow Time.timeScale, so with a time scale of 0
            // the fade does not advance.
            yield return new WaitForSeconds(delay);
            mesh.ChangeVerticesColor(colorStart);
            var startTime = UnityEngine.Time.time;
            // With time 0 or less the loop is skipped and the end color is set at once, so there
            // is no division by zero.
            while (UnityEngine.Time.time < startTime + time)
            {
                // Progress is elapsed time divided by time. With time 2 and 0.5 seconds elapsed, t
                // is 0.25, a quarter of the way to colorEnd.
                mesh.ChangeVerticesColor(Color.Lerp(colorStart, colorEnd, (UnityEngine.Time.time - startTime) / time));
                yield return null;
            }
            // The last frame inside the loop stops short of t = 1, so the end color is set exactly
            // here.
            mesh.ChangeVerticesColor(colorEnd);
            yield return new WaitForSeconds(finishDelay);
            // Runs only after finishDelay has passed following the final color.
            CallbackUtil.CallIfNotNull(OnFinish);
        }

        private static IEnumerator FadeMeshAlphaCoroutine(Mesh mesh, float alphaStart, float alphaEnd, float time, Action OnFinish, float delay, float finishDelay)
        {
            yield return new WaitForSeconds(delay);
            mesh.ChangeVerticesAlpha(alphaStart);
            var startTime = UnityEngine.Time.time;
            while (UnityEngine.Time.time < startTime + time)
            {
                // Same timing as the color fade, but only the vertex alpha moves.
                mesh.ChangeVerticesAlpha(Mathf.Lerp(alphaStart, alphaEnd, (UnityEngine.Time.time - startTime) / time));
                yield return null;
            }
            mesh.ChangeVerticesAlpha(alphaEnd);
            yield return new WaitForSeconds(finishDelay);
            CallbackUtil.CallIfNotNull(OnFinish);
        }

        private static IEnumerator FadeGraphicCoroutine(Graphic graphic, Color colorStart, Color colorEnd, float time, Action OnFinish, float delay, float finishDelay)
        {
            yield return new WaitForSeconds(delay);
            graphic.color = colorStart;
            var startTime = UnityEngine.Time.time;
            while (UnityEngine.Time.time < startTime + time)
            {
                graphic.color = Color.Lerp(colorStart, colorEnd, (UnityEngine.Time.time - startTime) / time);
                yield return null;
            }
            graphic.color = colorEnd;
            yield return new WaitForSeconds(finishDelay);
            CallbackUtil.CallIfNotNull(OnFinish);
        }
        private static IEnumerator FadeInCoroutine(MonoBehaviour monoBehaviour, CanvasGroup canvasGroup, float time, float delay)
        {
            yield return monoBehaviour.StartCoroutine(FadingCoroutine(canvasGroup, 0, 1, time, delay));
        }

        private static IEnumerator FadeOutCoroutine(MonoBehaviour monoBehaviour, CanvasGroup canvasGroup, float time, float delay)
        {
            yield return monoBehaviour.StartCoroutine(FadingCoroutine(canvasGroup, 1, 0, time, delay));
        }

        private static IEnumerator FadeOutAndDestroyCoroutine(MonoBehaviour monoBehaviour, CanvasGroup canvasGroup, float time, float delay)
        {
            yield return monoBehaviour.StartCoroutine(FadingCoroutine(canvasGroup, 1, 0, time, delay));
            // SetActive(false) hides the object at once, while Destroy only takes effect at the
            // end of the frame.
            if (monoBehaviour.gameObject != null)
            {
                monoBehaviour.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(monoBehaviour.gameObject);
            }
        }

        private static IEnumerator FadeOutAndDeactivateCoroutine(MonoBehaviour monoBehaviour, CanvasGroup canvasGroup, float time, float delay)
        {
            yield return monoBehaviour.StartCoroutine(FadingCoroutine(canvasGroup, 1, 0, time, delay));
            if (monoBehaviour.gameObject != null)
            {
                monoBehaviour.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only 0 and 1 are passed as the int alphas, so the fade always covers the whole range.
        /// </summary>
        private static IEnumerator FadingCoroutine(CanvasGroup canvasGroup, int alphaFrom, int alphaTo, float time, float delay)
        {
            yield return new WaitForSeconds(delay);
            canvasGroup.alpha = alphaFrom;
            // The group ignores interaction while alpha is changing.
            canvasGroup.interactable = false;
            var startTime = UnityEngine.Time.time;
            while (UnityEngine.Time.time < startTime + time)
            {
                canvasGroup.alpha = Mathf.Lerp(alphaFrom, alphaTo, (UnityEngine.Time.time - startTime) / time);
                yield return null;
            }
            canvasGroup.alpha = alphaTo;
            // Set back to true at the end of both fade-in and fade-out.
            canvasGroup.interactable = true;
        }
        #endregion
    }
}
