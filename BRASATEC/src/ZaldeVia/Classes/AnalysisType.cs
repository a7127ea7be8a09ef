namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Values are explicit identifiers, not in declaration order, so code must compare by value;
    /// existing numbers must stay unchanged, and a new type needs an unused number, currently 33 or
    /// above.
    /// </summary>
    public enum AnalysisType
    {
        AcaHb = 3,
        AcaOls = 5,
        AcbcChoiceFile = 6,
        AcbcCounts = 10,
        AcbcHb = 7,
        AcbcInteractionSearch = 20,
        AcbcMonotoneRegression = 8,
        AcbcNoneThreshold = 9,
        CbcCounts = 14,
        CbcHb = 17,
        CbcInteractionSearch = 21,
        CbcLatentClass = 16,
        CbcLogit = 15,
        CvaHb = 11,
        CvaMonotoneRegression = 13,
        CvaOls = 12,
        MaxDiffCounts = 2,
        MaxDiffHb = 1,
        MaxDiffLatentClass = 19,
        MaxDiffLogit = 18,
        KeyDriverAnalysis = 22,
        StackedKeyDriverAnalysis = 23,
        EnsembleClustering = 24,
        HierarchicalClustering = 25,
        KMeansClustering = 26,
        LatentClassClustering = 27,
        HdbscanClustering = 28,
        HierarchicalBayesRegression = 29,
        LogisticRegression = 30,
        OlsRegression = 31,
        CrossTabulation = 32,
        Restore = 33,
        Marketsim = 34,
        AcbcCbcSummaryFile = 35,
        // Intentionally not including Cfa, Efa, and Regression Trees
        // since those aren't analysis manager actions
        // and won't result in different defaults being used
        // for repeated analysis
    }
}
