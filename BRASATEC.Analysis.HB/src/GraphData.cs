namespace BRASATEC.Analysis.HB
{
    /// <summary>
    /// What the estimation graph draws each graphed iteration: the mean part-worths, or an
    /// exponential moving average of them (weights 0.99/0.01).
    /// </summary>
    public enum GraphData
    {
        Partworths = 0,
        ExponentialAverages = 1,
    }
}
