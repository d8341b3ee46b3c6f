// Replaces DOTween (DG.Tweening) for this project: the DOTween entry points and the per-frame driver, own code written from the game's calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(() =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            }, duration));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(() =>
            {
                Vector2 start = getter();
                return p => setter(start + (endValue - start) * p);
            }, duration));
        }
    }

    // Steps every live tween once a frame from a hidden DOTweenComponent, made again when it was destroyed.
    internal static class TweenManager
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _driver;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (_driver == null)
            {
                _tweens.Clear();
                var go = new GameObject("[DOTween]");
                _driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            _tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            _tweens.Remove(tween);
        }

        internal static void Kill(Tween tween, bool complete)
        {
            if (!tween.active) return;
            if (complete && tween.loops >= 0) tween.GoTo(tween.FullDuration);
            tween.active = false;
            _tweens.Remove(tween);
        }

        internal static int KillByTarget(object target, bool complete)
        {
            var found = _tweens.FindAll(t => t.target == target);
            foreach (var t in found) Kill(t, complete);
            return found.Count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone)
                {
                    Kill(t, false);
                    continue;
                }
                try
                {
                    t.GoTo(t.position + deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween raised " + e.GetType().Name + " and was killed: " + e.Message);
                    Kill(t, false);
                }
                if (t.completed) Kill(t, false);
            }
        }

        internal static void DriverDestroyed(DOTweenComponent driver)
        {
            if (!ReferenceEquals(driver, _driver)) return;
            _tweens.Clear();
            _driver = null;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            TweenManager.DriverDestroyed(this);
        }
    }
}
