namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// How widely a feature has been released, which is what decides who gets to see it.
    /// </summary>
    public enum FeatureStage
    {
        /// <summary>
        /// Still in development. Shown only where this stage is made visible, as a developer build does by default.
        /// </summary>
        Internal,

        /// <summary>
        /// Finished enough to run against real projects, but not promoted. Shown anywhere that this stage
        /// is made visible, revealed from the settings tab rather than by a separate build; which stages are
        /// visible can be set through the <c>ExperimentalFeatureStages</c> setting.
        /// </summary>
        Beta,

        /// <summary>
        /// Shipped. The default flag value decides whether it is actually on; the stage just records the decision.
        /// </summary>
        Released,
    }
}
