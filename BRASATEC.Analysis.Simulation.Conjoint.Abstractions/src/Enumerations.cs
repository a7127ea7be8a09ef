/*
 * Names the options of a conjoint simulation: the share rule, share adjustment, sensitivity and
 * search methods, optimization objective, willingness-to-pay extrapolation and pricing table kind.
 */
using System.ComponentModel;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// The rule that turns each respondent's option utilities into shares.
    /// </summary>
    public enum SimulationMethod
    {
        /// <summary>
        /// Description supplies the display text. No member has an explicit value, so each is
        /// numbered from 0 in declaration order, and inserting or reordering members changes what a
        /// stored number means.
        /// </summary>
        [Description("Randomized First Choice")]
        RandomizedFirstChoice,

        [Description("Share of Preference")]
        ShareOfPreference,

        [Description("First Choice")]
        FirstChoice,

        [Description("Purchase Likelihood")]
        PurchaseLikelihood,

        [Description("Total Utility")]
        TotalUtility,

        [Description("Share of Preference (Winner Takes All)")]
        ShareOfPreferenceWinnerTakesAll,

        [Description("Linear")]
        Linear,

        [Description("Logit (Zero-Centered Differences)")]
        LogitZeroCenteredDifferences,

        [Description("Logit (Zero-Centered Differences, No External Effects)")]
        LogitZeroCenteredDifferencesNoExternalEffects,
    }

    /// <summary>
    /// Unlike SimulationMethod, these enums carry no Description attributes, and they follow the
    /// same implicit numbering.
    /// </summary>
    public enum ShareAdjustmentMethod
    {
        Multiplier,
        Utility,
        DiscreteChoice,
        HierarchicalBayes,
    }

    public enum SensitivityMethod
    {
        Sequential,
        Parallel,
        Exhaustive,
    }

    /// <summary>
    /// Exhaustive appears here and in SensitivityMethod. The two are separate types, so a value of
    /// one does not convert to the other without a cast.
    /// </summary>
    public enum SearchAlgorithm
    {
        Sensitivity,
        Exhaustive,
        Genetic,
        Grid,
        WillingnessToPay,
    }

    public enum ObjectiveFunction
    {
        Share,
        Revenue,
        Profit,
        Cost,
        Volume,
        ProductProfit,
        ContributionAbsolute,
        ContributionPercent,
        Minimization,
    }

    public enum WtpExtrapolationStrategy
    {
        DiscardSimulation,
        AllowExtrapolation,
    }

    public enum PricingTableType
    {
        Cost,
        IncrementalPrice,
        Rules,
        Expression,
    }
}
