// Replaces DOTween (DG.Tweening) for this project: tweens, tweeners and sequences, own code written from the game's calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast, FastBeyond360 }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    // A tween's timeline: delay, then `loops` runs of `duration` (loops < 0: forever).
    public abstract class Tween
    {
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal bool active = true, started, completed;
        internal float position;
        int _lastLoop;

        internal float FullDuration { get { return delay + duration * (loops < 0 ? 1 : loops); } }

        internal virtual bool TargetGone
        {
            get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
        }

        // Moves to `to` seconds from the tween's start (delay included), reading start values on first arrival.
        internal void GoTo(float to)
        {
            if (loops >= 0 && to > FullDuration) to = FullDuration;
            position = to;
            float t = to - delay;
            if (t < 0)
            {
                if (!started) return;
                t = 0;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            int loop;
            float local;
            if (duration <= 0)
            {
                loop = 0;
                local = 0;
            }
            else
            {
                loop = (int)(t / duration);
                local = t - loop * duration;
            }
            bool done = loops >= 0 && (duration <= 0 || loop >= loops);
            if (done)
            {
                loop = Math.Max(loops - 1, 0);
                local = duration;
            }
            if (loop != _lastLoop) NewLoop();
            _lastLoop = loop;
            float p = duration <= 0 ? 1 : local / duration;
            Render(p);
            if (onUpdate != null) onUpdate();
            if (done && !completed)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
        }

        // Back to the start values, ready to play again (a sequence's loop restarting).
        internal void Rewind()
        {
            if (!started) return;
            completed = false;
            _lastLoop = 0;
            position = 0;
            ToStart();
        }

        internal virtual void NewLoop() { }
        internal abstract void ToStart();
        internal abstract void Startup();
        internal abstract void Render(float progress);
    }

    // Moves one value from its start (read on startup) to its end; `apply` gets the eased progress.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> _setup;
        Action<float> _apply;

        internal Tweener(Func<Action<float>> setup, float duration)
        {
            _setup = setup;
            this.duration = duration;
        }

        internal override void Startup() { _apply = _setup(); }

        internal override void ToStart() { Render(0); }

        internal override void Render(float progress)
        {
            _apply(EaseManager.Evaluate(ease, progress));
        }
    }

    // Children and callbacks placed on one timeline.
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> _children = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> _callbacks = new List<KeyValuePair<float, TweenCallback>>();
        float _prevTime = -1;

        internal Sequence() { ease = Ease.Linear; }

        internal override bool TargetGone
        {
            get { return base.TargetGone || _children.Exists(c => c.Value.TargetGone); }
        }

        internal void Place(float at, Tween t)
        {
            TweenManager.Remove(t);
            _children.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal void PlaceCallback(float at, TweenCallback callback)
        {
            _callbacks.Add(new KeyValuePair<float, TweenCallback>(at, callback));
            duration = Math.Max(duration, at);
        }

        internal override void Startup() { }

        internal override void NewLoop()
        {
            ToStart();
        }

        internal override void ToStart()
        {
            for (int i = _children.Count - 1; i >= 0; i--) _children[i].Value.Rewind();
            _prevTime = -1;
        }

        // Updates the children whose span meets the time passed since the last render, in insertion order.
        internal override void Render(float progress)
        {
            float time = progress * duration;
            float lo = Math.Min(_prevTime, time), hi = Math.Max(_prevTime, time);
            foreach (var c in _children)
            {
                if (c.Key <= hi && c.Key + c.Value.FullDuration > lo) c.Value.GoTo(time - c.Key);
            }
            foreach (var c in _callbacks)
            {
                if (c.Key > _prevTime && c.Key <= time) c.Value();
            }
            _prevTime = time;
        }
    }
}
