namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// What the estimation graph draws each graphed iteration: the population averages of the
    /// current betas, or an exponential moving average of them (weights 0.99/0.01).
    /// </summary>
    public enum GraphData
    {
        PopulationAverages = 0,
        PopulationExponentialMovingAverages = 1,
    }
}
