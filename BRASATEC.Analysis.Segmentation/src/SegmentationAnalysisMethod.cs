namespace BRASATEC.Analysis.Segmentation
{
    /// <summary>
    /// How the selected categories of several segmentation variables form segments.
    /// </summary>
    public enum SegmentationAnalysisMethod
    {
        /// <summary>No method chosen; segments are formed as with <see cref="Additive"/>.</summary>
        None,

        /// <summary>Each selected category of each variable is a segment of its own.</summary>
        Additive,

        /// <summary>Each combination of one selected category per variable is a segment.</summary>
        Multiplicative,

        /// <summary>The variables hold latent class memberships; each class is a segment.</summary>
        LatentClass
    }
}
