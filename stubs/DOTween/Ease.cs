// Stand-in for DOTween's DG.Tweening.Ease and its ease curves (plain formulas).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint
    }

    internal static class EaseManager
    {
        // p is the elapsed fraction (0..1); the power family: Quad 2, Cubic 3, Quart 4, Quint 5.
        internal static float Evaluate(Ease ease, float p)
        {
            if (ease == Ease.Linear)
            {
                return p;
            }
            int n = (int)ease - 1;
            int power = 2 + n / 3;
            switch (n % 3)
            {
                case 0:
                    return (float)Math.Pow(p, power);
                case 1:
                    return 1f - (float)Math.Pow(1f - p, power);
                default:
                    return p < 0.5f
                        ? 0.5f * (float)Math.Pow(2f * p, power)
                        : 1f - 0.5f * (float)Math.Pow(2f - 2f * p, power);
            }
        }
    }
}
