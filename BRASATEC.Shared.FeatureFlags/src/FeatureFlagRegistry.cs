using System.Collections.Generic;

namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// The canonical list of every feature flag. Nothing is found by reflection and nothing auto-registers;
    /// a flag that is not listed here does not exist.
    /// </summary>
    public static class FeatureFlagRegistry
    {
        /// <summary>
        /// The release this build claims to be.
        /// </summary>
        public const string CurrentRelease = "9.17.3.0";

        /// <summary>
        /// The maximum number of minor releases a flag may stay in the registry for.
        /// </summary>
        public const int MaximumReleaseAge = 2;

        /// <summary>
        /// Allows exact Shapley value calculation above the standard item limit.
        /// Run times grow very quickly with item count, so this is kept hidden by default.
        /// </summary>
        public const string FullShapleyLimit = "FullShapleyLimit";

        /// <summary>
        /// Offers HDBSCAN as a clustering method in the analysis manager.
        /// The algorithm only works well when clusters have good density, so it is
        /// kept hidden by default.
        /// </summary>
        public const string HdbscanClustering = "HdbscanClustering";

        /// <summary>
        /// Every key also forms the environment variable name (LHS_FLAG_&lt;Key&gt;) and the
        /// setting name (Enable&lt;Key&gt;), and it is what the override file stores. Renaming a
        /// key leaves existing overrides, variables and settings pointing at nothing. Keys are
        /// matched case-insensitively, so two keys differing only in case cannot coexist.
        /// </summary>
        public const string AISupportChatBot = "AISupportChatBot";
        public const string AIPromptWindow = "AIPromptWindow";
        public const string ObfuscateQst = "ObfuscateQst";
        public const string CustomQuestionType = "CustomQuestionType";
        public const string PublishingManager = "PublishingManager";

        /// <summary>
        /// Offers the choice of how Willingness to Pay copes with a price that equalizes
        /// share outside the range the study asked about.
        /// </summary>
        public const string WtpExtrapolationStrategy = "WtpExtrapolationStrategy";

        /// <summary>
        /// Shows the iteration limit and share tolerance for the search that finds the
        /// price equalizing share, on the Willingness to Pay settings. These decide how
        /// precisely that price is pinned down, and every published Willingness to Pay
        /// result was produced at the standard values, so a scenario that moves them is
        /// no longer comparable with one that did not.
        /// </summary>
        public const string WtpBinarySearchSettings = "WtpBinarySearchSettings";

        /// <summary>
        /// Adds the incremental prices from the project's Revenues & Costs tables to the
        /// cost and price a simulation reports. Off by default, because turning it on
        /// changes every figure of every simulated scenario.
        /// </summary>
        public const string IncrementalPricingInSimulation = "IncrementalPricingInSimulation";

        /// <summary>
        /// Adds the incremental prices from the project's Revenues & Costs tables to the
        /// cost and price a sensitivity report shows - today added only during an
        /// optimization search. Off by default for the same reason as
        /// <see cref="IncrementalPricingInSimulation"/>.
        /// </summary>
        public const string IncrementalPricingInSensitivity = "IncrementalPricingInSensitivity";

        /// <summary>
        /// Adds checks for accessibility to the survey error checker. These flag the parts of a
        /// survey we cannot make conformant on the author's behalf - markup written in question
        /// text, headers and footers, and Free Format questions - plus settings the generated
        /// page needs, and report against WCAG 2.2 AA. All are informational.
        /// </summary>
        public const string AccessibilityChecks = "AccessibilityChecks";

        /// <summary>
        /// Every flag, in the order the settings tab should show them.
        /// </summary>
        public static IReadOnlyList<FeatureFlag> CreateAll()
        {
            // The list order is the order the settings tab shows flags in. Each entry is validated
            // by the FeatureFlag constructor, so a Released entry without defaultValue, or a Beta
            // or Internal entry with one, throws here. That means every resolver construction
            // throws, including the lazy one behind FeatureFlags.Current. A duplicate key, even
            // one differing only in case, makes the resolver's ToDictionary throw as well. Every
            // entry uses CurrentRelease as AddedInRelease, so GetReleaseAge(CurrentRelease) is 0
            // for all of them in this build. Aging is measured against MaximumReleaseAge. Nothing
            // else reads AddedInRelease, so changing CurrentRelease alone changes no flag's state.
            return new List<FeatureFlag>
            {
                new FeatureFlag(FullShapleyLimit,
                    "Extended Shapley item limit",
                    "MaxDiff Simulator: Allows exact Shapley value calculation above the standard item limit. Run times grow very quickly with item count.",
                    FeatureStage.Released,
                    CurrentRelease,
                    defaultValue: false),
                new FeatureFlag(HdbscanClustering,
                    "HDBSCAN clustering",
                    "Lighthouse Studio: Offers HDBSCAN as a clustering method in the analysis manager. The algorithm only works well when clusters have good density, so by default it is disabled.",
                    FeatureStage.Released,
                    CurrentRelease,
                    defaultValue: false),

                // Beta: finished enough that we want real-world feedback, but reachable only from the settings tab.
                new FeatureFlag(AISupportChatBot,
                    "Support chat",
                    "Lighthouse Studio: Shows the support chat pane and its menu item.",
                    FeatureStage.Beta,
                    CurrentRelease),
                new FeatureFlag(AIPromptWindow,
                    "AI questionnaire assistant",
                    "Lighthouse Studio: Shows the AI button on the questionnaire window, which opens an assistant that can read and edit the survey.",
                    FeatureStage.Beta,
                    CurrentRelease),

                // Internal: still in development.
                new FeatureFlag(ObfuscateQst,
                    "Optional questionnaire obfuscation",
                    "Lighthouse Studio: Offers a choice of whether to obfuscate the questionnaire when preparing a manual upload. While this is off the questionnaire is always obfuscated and no choice is shown.",
                    FeatureStage.Internal,
                    CurrentRelease),
                new FeatureFlag(CustomQuestionType,
                    "Custom question type",
                    "Lighthouse Studio: Shows the custom question type in the standard question library.",
                    FeatureStage.Internal,
                    CurrentRelease),
                new FeatureFlag(PublishingManager,
                    "Publishing Manager",
                    "Lighthouse Studio: Replaces Field > Hosting Management with the new Publishing Manager window, which combines Northwind hosting, self hosting, and admin module users in one place.",
                    FeatureStage.Internal,
                    CurrentRelease),

                new FeatureFlag(WtpExtrapolationStrategy,
                    "Willingness to Pay extrapolation strategy",
                    "Choice Simulator: Adds a choice, on the Willingness to Pay settings, of what to do when the price that equalizes share falls outside the range the study asked about: retry at a lower price as we do today, discard the competitive set, or report the extrapolated price. The three disagree substantially on the same data, so this is for research rather than for production reporting.",
                    FeatureStage.Beta,
                    CurrentRelease),

                new FeatureFlag(WtpBinarySearchSettings,
                    "Willingness to Pay binary search controls",
                    "Choice Simulator: Shows the iteration limit and share tolerance for the search that finds the price equalizing share, on the Willingness to Pay settings. These decide how precisely that price is pinned down, and every published Willingness to Pay result was produced at the standard values, so a scenario that moves them is no longer comparable with one that did not.",
                    FeatureStage.Released,
                    CurrentRelease,
                    defaultValue: false),

                new FeatureFlag(IncrementalPricingInSimulation,
                    "Incremental pricing in simulations",
                    "Choice Simulator: Adds the incremental prices from the Revenues & Costs tables to the cost and price a simulation reports, which today are added only during an optimization search. Turning this on changes the revenue, cost and profit figures for every simulated scenario in the project.",
                    FeatureStage.Released,
                    CurrentRelease,
                    defaultValue: false),
                new FeatureFlag(IncrementalPricingInSensitivity,
                    "Incremental pricing in sensitivity analysis",
                    "Choice Simulator: Adds the incremental prices from the Revenues & Costs tables to the cost and price a sensitivity report shows, which today are added only during an optimization search. This is independent of the same choice for simulations, so a project can apply it to one and not the other.",
                    FeatureStage.Released,
                    CurrentRelease,
                    defaultValue: false),

                new FeatureFlag(AccessibilityChecks,
                    "Accessibility error checking",
                    "Lighthouse Studio: Adds informational accessibility items to the error check, covering the parts of a survey we cannot make conformant on the author's behalf - markup written in question text, headers and footers, and Free Format questions, and settings the generated page needs. Reports against WCAG 2.2 AA.",
                    FeatureStage.Beta,
                    CurrentRelease),
            };
        }
    }
}
