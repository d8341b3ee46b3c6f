// Replaces DOTween (DG.Tweening) for this project: the shortcut tweens on Unity objects that the game calls, own code written from its calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, false, endValue, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, true, endValue, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Run(target, duration, () => Vector(target.localPosition, endValue, v => target.localPosition = v));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, false, endValue, false);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, true, endValue, false);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Run(target, duration, () => Vector(target.localScale, endValue, v => target.localScale = v));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, false, endValue, false);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, true, endValue, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Run(target, duration, () => Rotation(target.localEulerAngles, endValue, mode, v => target.localEulerAngles = v));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Run(target, duration, () => Rotation(target.eulerAngles, endValue, RotateMode.Fast, v => target.eulerAngles = v));
        }

        // Random offsets of decaying strength around the start position, back to it at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness = 90, bool snapping = false)
        {
            var s = new Vector3(strength, strength, strength);
            return Run(target, duration, () => Polyline(Shake(target.localPosition, s, duration, vibrato, randomness), false,
                v => target.localPosition = snapping ? Round(v) : v));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness)
        {
            return Run(target, duration, () => Polyline(Shake(target.localEulerAngles, strength, duration, vibrato, randomness), false,
                v => target.localEulerAngles = v));
        }

        // Swings to start + punch, then back and forth with decaying amplitude.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato)
        {
            return Run(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                int n = Math.Max(2, (int)(vibrato * duration));
                var points = new Vector3[n + 2];
                points[0] = points[n + 1] = start;
                for (int i = 0; i < n; i++)
                {
                    points[i + 1] = start + punch * ((i % 2 == 0 ? 1 : -1) * (n - i) / n);
                }
                return Polyline(points, false, v => target.localEulerAngles = v);
            });
        }

        // numJumps arcs of height jumpPower while moving from the start to endValue.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = Math.Max(1, numJumps);
            var jump = new Tweener(() =>
            {
                Vector3 start = target.localPosition;
                return p =>
                {
                    float f = p * jumps % 1f;
                    var v = start + (endValue - start) * p;
                    v.y += jumpPower * 4 * f * (1 - f);
                    target.localPosition = v;
                };
            }, duration);
            jump.target = target;
            jump.ease = Ease.Linear;
            return DOTween.Sequence().SetTarget(target).Append(jump);
        }

        // Moves from the current position through the waypoints along straight segments at constant speed.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Run(target, duration, () =>
            {
                var points = new Vector3[path.Length + 1];
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
                return Polyline(points, true, v => target.localPosition = v);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Run(target, duration, () => Float(target.color.a, endValue, false, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        static Tweener Run(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener(setup, duration);
            t.target = target;
            return TweenManager.Add(t);
        }

        // One axis (x, or y when `y`) of a Vector3 property moves; the other values are kept as they are at each step.
        static Tweener Axis(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, bool y, float endValue, bool snapping)
        {
            return Run(target, duration, () => Float(y ? get().y : get().x, endValue, snapping, a =>
            {
                var v = get();
                if (y) v.y = a; else v.x = a;
                set(v);
            }));
        }

        static Action<float> Float(float start, float end, bool snapping, Action<float> set)
        {
            return p =>
            {
                float v = start + (end - start) * p;
                set(snapping ? (float)Math.Round(v) : v);
            };
        }

        static Action<float> Vector(Vector3 start, Vector3 end, Action<Vector3> set)
        {
            return p => set(start + (end - start) * p);
        }

        // Fast: each axis turns the short way round; FastBeyond360: the end angles are taken as given.
        static Action<float> Rotation(Vector3 start, Vector3 end, RotateMode mode, Action<Vector3> set)
        {
            if (mode == RotateMode.Fast)
            {
                end = new Vector3(start.x + ShortTurn(end.x - start.x), start.y + ShortTurn(end.y - start.y), start.z + ShortTurn(end.z - start.z));
            }
            return Vector(start, end, set);
        }

        static float ShortTurn(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
        }

        static Vector3[] Shake(Vector3 start, Vector3 strength, float duration, int vibrato, float randomness)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 2];
            points[0] = points[n + 1] = start;
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < n; i++)
            {
                if (i > 0) angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                double a = angle * Math.PI / 180;
                float decay = (n - i) / (float)n, sin = (float)Math.Sin(a);
                points[i + 1] = start + new Vector3(strength.x * (float)Math.Cos(a), strength.y * sin, strength.z * sin) * decay;
            }
            return points;
        }

        // Progress along the points: equal time per segment, or time by segment length (constant speed).
        static Action<float> Polyline(Vector3[] points, bool constantSpeed, Action<Vector3> set)
        {
            var ends = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
            {
                ends[i] = ends[i - 1] + (constantSpeed ? (points[i] - points[i - 1]).magnitude : 1);
            }
            float total = ends[ends.Length - 1];
            return p =>
            {
                if (total <= 0)
                {
                    set(points[points.Length - 1]);
                    return;
                }
                float d = p * total;
                int i = 1;
                while (i < points.Length - 1 && d > ends[i]) i++;
                float len = ends[i] - ends[i - 1];
                float f = len <= 0 ? 1 : (d - ends[i - 1]) / len;
                set(points[i - 1] + (points[i] - points[i - 1]) * f);
            };
        }

        static Vector3 Round(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
        }
    }
}
