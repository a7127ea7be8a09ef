namespace BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions
{
    /// <summary>
    /// Read-only view of tuning options for the per-respondent monotone fit; implementations decide
    /// where the values come from.
    /// </summary>
    public interface IAcbcMonotoneRegressionSettings
    {
        /// <summary>
        /// Set this to false to keep the output CSV from being too gigantic
        /// </summary>
        bool ReportRespondentInfo { get; }

        /// <summary>
        /// Tries not to extrapolate the inferior level for a given attribute
        /// further away from the closest estimated utility -gt this proportion
        /// of the range of estimated utilities
        /// </summary>
        double InferiorExtrapPct { get; }

        /// <summary>
        /// Value that indicates that a level was not available to a respondent in
        /// constructing their concepts
        /// </summary>
        double UnavailableUtility { get; }

        /// <summary>
        /// If true, use quadratic programming to match a non-monotone function on non-ordered levels
        /// </summary>
        bool UseQuadraticFit { get; }

        /// <summary>
        /// Number of times to rerun regression per respondent to better fit monotone and monotone + pts
        /// </summary>
        int ReplicationCount { get; }

        /// <summary>
        /// Max chance limits for iterations to use in monotone regression
        /// </summary>
        int MaxIterations { get; }

        /// <summary>
        /// Max chance limits for steps to use in monotone regression
        /// </summary>
        int MaxSteps { get; }

        /// <summary>
        /// Factor to divide the gradient of the function to be minimized by 
        /// when optimizing the fit of monotone regression
        /// </summary>
        double GradientScaleFactor { get; }

        /// <summary>
        /// Random seed for the monotone regression optimization procedure.
        /// </summary>
        int RandomSeed { get; }
    }
}
