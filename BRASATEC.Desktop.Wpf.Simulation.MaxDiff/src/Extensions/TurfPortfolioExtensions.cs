/*
 * Turns a portfolio of zero-based item indices into newline-separated tooltip lines of the form
 * "n: label", where n is the index plus one.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff.Extensions;

[ExcludeFromCodeCoverage]
internal static class TurfPortfolioExtensions
{
    public static string ToPortfolioToolTip(this MaxDiffTurfPortfolio portfolio, IList<string> itemLabels)
    {
        // Each element indexes itemLabels directly, so index 0 with label "X" becomes the line "1:
        // X".
        return string.Join("\n", portfolio.Select(i => $"{i + 1}: {itemLabels[i]}"));
    }
}
