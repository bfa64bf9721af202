using System;

namespace EasingUtil
{
    /// <summary>
    /// Easing
    /// - "In" for in the beggining, "Out" for in the end 
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// Ease the specified step (between 0.0f and 1.0f), acceleration (between -1.0f and 1.0f) 
        /// and type.
        /// </summary>
        /// <param name="linearStep">Linear step.</param>
        /// <param name="acceleration">Acceleration.</param>
        /// <param name="type">Type.</param>
        public static float Ease(double linearStep, float acceleration, EasingType type)
        {
            float ease;
            // A sign of acceleration picks in or out; zero makes the eased value equal the step,
            // so the blend returns the step unchanged.
            if (acceleration > 0) // easeIn
                ease = EaseIn(linearStep, type);
            else if (acceleration < 0) // easeOut
                ease = EaseOut(linearStep, type);
            else ease = (float)linearStep; // linear

            // Blends the linear step with the eased value by the size of acceleration: with step
            // 0.5, Quadratic ease-in 0.25 and acceleration 0.5, the result is 0.375.
            return MathHelper.Lerp(linearStep, ease, (float)Math.Abs(acceleration)); // interpolate
        }

        /// <summary>
        /// Easing in by the specified input and type.
        /// </summary>
        /// <returns>The in.</returns>
        /// <param name="linearStep">Linear step.</param>
        /// <param name="type">Type.</param>
        public static float EaseIn(double linearStep, EasingType type)
        {
            switch (type)
            {
                case EasingType.Step: return linearStep < 0.5 ? 0.0f : 1.0f;
                case EasingType.Linear: return (float)linearStep;
                case EasingType.Sine: return Sine.EaseIn(linearStep);
                case EasingType.Quadratic: return Power.EaseIn(linearStep, 2);
                case EasingType.Cubic: return Power.EaseIn(linearStep, 3);
                case EasingType.Quartic: return Power.EaseIn(linearStep, 4);
                case EasingType.Quintic: return Power.EaseIn(linearStep, 5);
            }
            // Reached only for an EasingType value with no case above, such as an integer cast to
            // the enum.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Easing out by the specified input and type.
        /// </summary>
        /// <returns>The out.</returns>
        /// <param name="linearStep">Linear step.</param>
        /// <param name="type">Type.</param>
        public static float EaseOut(double linearStep, EasingType type)
        {
            switch (type)
            {
                case EasingType.Step: return linearStep < 0.5 ? 0.0f : 1.0f;
                case EasingType.Linear: return (float)linearStep;
                case EasingType.Sine: return Sine.EaseOut(linearStep);
                case EasingType.Quadratic: return Power.EaseOut(linearStep, 2);
                case EasingType.Cubic: return Power.EaseOut(linearStep, 3);
                case EasingType.Quartic: return Power.EaseOut(linearStep, 4);
                case EasingType.Quintic: return Power.EaseOut(linearStep, 5);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Easing in and out by the specified input, easeInType and easeOutType types.
        /// </summary>
        /// <returns>The in out.</returns>
        /// <param name="linearStep">Linear step.</param>
        /// <param name="easeInType">Ease in type.</param>
        /// <param name="easeOutType">Ease out type.</param>
        public static float EaseInOut(double linearStep, EasingType easeInType, EasingType easeOutType)
        {
            // Below the midpoint the in-type curve is used and from it on the out-type curve; each
            // is the full in-out curve of its own type, so mixing types can jump at 0.5.
            if (linearStep < 0.5)
                return EaseInOut(linearStep, easeInType);
            else return EaseInOut(linearStep, easeOutType);
        }

        /// <summary>
        /// Easing in and out by the specified input and type.
        /// </summary>
        /// <returns>The in out.</returns>
        /// <param name="linearStep">Linear step.</param>
        /// <param name="type">Type.</param>
        public static float EaseInOut(double linearStep, EasingType type)
        {
            switch (type)
            {
                case EasingType.Step: return linearStep < 0.5 ? 0.0f : 1.0f;
                case EasingType.Linear: return (float)linearStep;
                case EasingType.Sine: return Sine.EaseInOut(linearStep);
                case EasingType.Quadratic: return Power.EaseInOut(linearStep, 2);
                case EasingType.Cubic: return Power.EaseInOut(linearStep, 3);
                case EasingType.Quartic: return Power.EaseInOut(linearStep, 4);
                case EasingType.Quintic: return Power.EaseInOut(linearStep, 5);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Easing on a sine curve.
        /// </summary>
        static class Sine
        {
            public static float EaseIn(double s)
            {
                // Shifts the sine a quarter turn back and adds 1, so step 0 gives 0, step 1 gives
                // 1, and the curve starts flat.
                return (float)Math.Sin(s * MathHelper.HalfPI - MathHelper.HalfPI) + 1;
            }

            public static float EaseOut(double s)
            {
                return (float)Math.Sin(s * MathHelper.HalfPI);
            }

            public static float EaseInOut(double s)
            {
                // Half a sine period raised to 0..1: step 0.5 gives 0.5, and both ends are flat.
                return (float)((Math.Sin(s * MathHelper.PI - MathHelper.HalfPI) + 1) / 2);
            }
        }

        /// <summary>
        /// Easing on a polynomic curve.
        /// </summary>
        static class Power
        {
            public static float EaseIn(double s, int power)
            {
                return (float)Math.Pow(s, power);
            }

            public static float EaseOut(double s, int power)
            {
                // For even powers (s-1)^power is positive, so the sign flips it to keep the curve
                // rising; with power 2 and s 0.5, -((0.25) - 1) gives 0.75.
                int sign = power % 2 == 0 ? -1 : 1;
                return (float)(sign * (Math.Pow(s - 1, power) + sign));
            }

            public static float EaseInOut(double s, int power)
            {
                // Maps the step to 0..2 so each half of the curve uses the whole in or out shape,
                // scaled to half height.
                s *= 2;
                if (s < 1)
                    return EaseIn(s, power) / 2;
                int sign = power % 2 == 0 ? -1 : 1;
                // Second half mirrors the ease-in; with power 2 and s 1.5, -0.5 * (0.25 - 2) gives
                // 0.875.
                return (float)(sign / 2.0 * (Math.Pow(s - 2, power) + sign * 2));
            }
        }
    }
}
