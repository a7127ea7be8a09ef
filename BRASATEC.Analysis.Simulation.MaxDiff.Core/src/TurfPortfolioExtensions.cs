/*
 * Turns a portfolio's item indices into one display string by looking up each label and joining
 * the labels with the separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core
{
    public static class TurfPortfolioExtensions
    {
        private const string DefaultSeparator = ",";

        public static string GetPortfolioLabel(this MaxDiffTurfPortfolio portfolio, IList<string> itemLabels,
            bool includeIndices = false, string separator = DefaultSeparator) =>
            string.Join(separator, portfolio.Select((index) =>
            {
                string label = itemLabels[index];

                // Indices are shown 1-based, so index 0 labelled Red becomes 1. Red.
                if (includeIndices)
                {
                    label = $"{index + 1}. {label}";
                }

                // Labels containing a comma are wrapped in double quotes only when the default
                // comma separator is used, so the joined text can still be split correctly.
                if (label.Contains(DefaultSeparator) && separator == DefaultSeparator)
                {
                    label = $"\"{label}\"";
                }

                return label;
            }));
    }
}
