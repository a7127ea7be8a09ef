namespace BRASATEC.Analysis.Abstractions
{
    /// <summary>
    /// The variable that groups analysis records into segments.
    /// </summary>
    public class SegmentVariable
    {
    }

    /// <summary>
    /// The variable that weights analysis records.
    /// </summary>
    public class WeightVariable
    {
    }
}
