/*
 * Holds the user-facing error texts raised when TURF inputs are invalid or when prohibitions and
 * forced items leave no portfolio to evaluate.
 */
using System;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core
{
    internal static class Messages
    {
        public static readonly String WeightsSumToZeroMessage =
            "The sum of the weighting values for all included respondents is zero. This is not allowed.";

        public static readonly String
            TurfNoIncludedItemsMessage = "Number of items included in the TURF run must be greater than zero.";

        public static readonly String NoItemsPerPortfolioMessage =
            "Number of items per portfolio must be greater than zero.";

        public static readonly String NoItemsPerSetMessage =
            "Number of items per set must be greater than zero. Check your project configuration.";

        public static readonly String ItemsPerPortfolioGreaterThanTotalItemsMessage =
            "The items per portfolio must be less than or equal to the number of items available.";

        /// <summary>
        /// Forced items must fit within one portfolio; the exhaustive iterator raises this when
        /// they outnumber the portfolio size.
        /// </summary>
        public static readonly String ForcedItemsGreaterThanTotalItemsMessage =
            "The number of forced items must be less than or equal to the number of items available.";

        /// <summary>
        /// Raised by the swap-based iterator when its run ends without ever building a candidate
        /// portfolio.
        /// </summary>
        public static readonly String NoPortfoliosAfterSwapsMessage =
            "No portfolios after performing swaps. Please contact Northwind Analytics Support for help.";

        public static readonly String NoRespondentsMatchFilterCriteriaMessage =
            "There are no respondents that meet the specified \"Filter by\" criteria.";

        /// <summary>
        /// These private parts must stay declared above the two composed errors: static readonly
        /// fields initialize in textual order, so declaring them later would interpolate null,
        /// which becomes empty text.
        /// </summary>
        private static readonly String _tooManyExclusionsPrefix =
            "You have specified too many exclusions.  There are no portfolios that meet the limitations that you have set.";

        private static readonly String _tooManyProhibitionsMessage = "Please reduce the prohibitions.";

        private static readonly String _unknownReasonNoPortfolios =
            "Please reduce the prohibitions and / or uncheck some of the items that are currently forced.";

        /// <summary>
        /// Both composed errors share the exclusions prefix and differ only in the suggested
        /// remedy, joined by a single space.
        /// </summary>
        public static readonly String TooManyProhibitionsError = $"{_tooManyExclusionsPrefix} {_tooManyProhibitionsMessage}";

        public static readonly String UnknownReasonNoPortfoliosError = $"{_tooManyExclusionsPrefix} {_unknownReasonNoPortfolios}";
    }
}
