// Replaces DOTween (DG.Tweening) for this project: the eases the game names (and DOTween's default OutQuad), with the standard easing formulas.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        InOutCubic,
        OutExpo,
        OutCirc,
        InOutBack,
        OutBack,
        OutBounce
    }

    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutBack: return 1 + (Overshoot + 1) * (t - 1) * (t - 1) * (t - 1) + Overshoot * (t - 1) * (t - 1);
                case Ease.InOutBack:
                    const float s = Overshoot * 1.525f;
                    return t < 0.5f
                        ? 2 * t * 2 * t * ((s + 1) * 2 * t - s) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2) / 2;
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
