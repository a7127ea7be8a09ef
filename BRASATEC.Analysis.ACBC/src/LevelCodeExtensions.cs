using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Between a coded value of an ordered attribute and its level code (1-based, fractional
    /// between levels): values between two levels' coded values map linearly between their codes,
    /// values outside run on along the nearest pair of levels.
    /// </summary>
    internal static class LevelCodeExtensions
    {
        /// <summary>
        /// The level code of a coded value, given the coded value of each level in level order.
        /// </summary>
        public static double ToLevelCode(this double value, IList<double> levelvalues)
        {
            if (levelvalues.Count == 1)
                return 1.0;
            // the first pair of levels whose upper level lies at or beyond the value, else the last
            double direction = Math.Sign(levelvalues[levelvalues.Count - 1] - levelvalues[0]);
            int segment = 0;
            while (segment < levelvalues.Count - 2 && (levelvalues[segment + 1] - value) * direction < 0.0)
                segment++;
            double span = levelvalues[segment + 1] - levelvalues[segment];
            double fraction = span == 0.0 ? 0.0 : (value - levelvalues[segment]) / span;
            return segment + 1 + fraction;
        }

        /// <summary>
        /// The value at a level code, given one value per level in level order.
        /// </summary>
        public static double ToLevelValue(this double levelcode, IList<double> values)
        {
            if (values.Count == 1)
                return values[0];
            double position = levelcode - 1.0;
            int segment = Math.Min(Math.Max((int)Math.Floor(position), 0), values.Count - 2);
            return values[segment] + (position - segment) * (values[segment + 1] - values[segment]);
        }
    }
}
