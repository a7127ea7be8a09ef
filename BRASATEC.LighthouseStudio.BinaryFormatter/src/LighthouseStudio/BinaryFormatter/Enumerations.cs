/*
 * Declares the enumerations behind the binary-formatter settings types. In most of them each
 * member carries an XmlEnum name, so XmlSerializer writes and reads the value as that text rather
 * than as its number. Most enums reserve 0 for Undefined, so an unset field reads as Undefined.
 * The exceptions are the omitted-level option and the segmentation method enums.
 */
#region

using System.ComponentModel;
using System.Xml.Serialization;

#endregion

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    #region Enumerations - ACA

    /// <summary>
    /// Members after Undefined are numbered implicitly, so Pairs is 1 and PairsAndPriors is 2.
    /// Inserting a member shifts every later number, which matters wherever the integer is stored
    /// instead of the XmlEnum name.
    /// </summary>
    public enum AcaHbFitModelBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "Pairs")] Pairs,
        [XmlEnum(Name = "PairsAndPriors")] PairsAndPriors
    }

    #endregion

    #region Enumerations - CBC, Beyond CBC, and ACBC

    /// <summary>
    /// Implicit numbering gives Excluded 1 through UserSpecified 6, so PartWorth is 4.
    /// </summary>
    public enum AcbcAttributeCodingMethodBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "Excluded")] Excluded,
        [XmlEnum(Name = "Linear")] Linear,
        [XmlEnum(Name = "LogLinear")] LogLinear,
        [XmlEnum(Name = "PartWorth")] PartWorth,
        [XmlEnum(Name = "Piecewise")] Piecewise,
        [XmlEnum(Name = "UserSpecified")] UserSpecified
    }

    public enum AcbcCountsMissingCodeBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "Zero")] Zero,
        [XmlEnum(Name = "Missing")] Missing,
        [XmlEnum(Name = "Unacceptable")] Unacceptable,
        [XmlEnum(Name = "Acceptable")] Acceptable
    }

    public enum AcbcMonotoneRegressionFitModelBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "LinearTheta")] LinearTheta,
        [XmlEnum(Name = "QuadraticTheta")] QuadraticTheta
    }

    public enum AcbcPriceConstraintBinaryFormatter
    {
        /// <summary>
        /// The positional XmlEnum("...") argument sets the same Name as the Name = form used
        /// elsewhere.
        /// </summary>
        [XmlEnum("Undefined")] Undefined = 0,
        [XmlEnum("None")] None,
        [XmlEnum("Positive")] Positive,
        [XmlEnum("Negative")] Negative
    }

    /// <summary>
    /// These members carry Description phrase keys instead of XmlEnum names, so XmlSerializer uses
    /// the member names. NoLevelsOmitted is 0 and acts as the default, and LevelsOmitted is 3.
    /// </summary>
    public enum AcbcOmittedLevelOptionBinaryFormatter
    {
        [Description("PhraseUxOmittedLevelOptionNoLevelsOmitted")]
        NoLevelsOmitted = 0,

        [Description("PhraseUxOmittedLevelOptionWorstLevelsOmitted")]
        WorstLevelsOmitted,

        [Description("PhraseUxOmittedLevelOptionNotAvailableLevelsOmitted")]
        NotAvailableOmitted,

        [Description("PhraseUxOmittedLevelOptionLevelCountsOmitted")]
        LevelsOmitted
    }

    #endregion

    #region Enumerations - CVA

    public enum CvaResponseCodingBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "None")] None,
        [XmlEnum(Name = "ZeroCenter")] ZeroCenter,
        [XmlEnum(Name = "Logit")] Logit
    }

    public enum CvaScaleDirectionBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "Standard")] Standard,
        [XmlEnum(Name = "Reversed")] Reversed
    }

    #endregion

    #region Enumerations - MaxDiff

    /// <summary>
    /// Explicit values pin each number, so reordering members does not change what 1 to 3 mean.
    /// </summary>
    public enum MaxDiffResponsesBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "BestAndWorst")] BestAndWorst = 1,
        [XmlEnum(Name = "BestOnly")] BestOnly = 2,
        [XmlEnum(Name = "WorstOnly")] WorstOnly = 3
    }

    #endregion

    #region Enumerations - Misc. group

    /// <summary>
    /// Values 1 to 5 are fixed explicitly. Undefined uses the positional XmlEnum form.
    /// </summary>
    public enum RespondentNumberingMethodBinaryFormatter
    {
        [XmlEnum("Undefined")] Undefined = 0,
        [XmlEnum(Name = "UserName")] UserName = 1,
        [XmlEnum(Name = "Password")] Password = 2,
        [XmlEnum(Name = "Internal")] Internal = 3,
        [XmlEnum(Name = "Sequential")] Sequential = 4,
        [XmlEnum(Name = "Other")] Other = 5
    }

    /// <summary>
    ///     Defines the types of graphs that can be shown in the app.
    /// </summary>
    public enum GraphDataBinaryFormatter
    {
        [XmlEnum(Name = "Undefined")] Undefined = 0,
        [XmlEnum(Name = "Normal")] Normal,
        [XmlEnum(Name = "ExponentialAverages")] ExponentialAverages
    }

    #endregion

    /// <summary>
    /// There is no Undefined member, so Additive is 0 and is what an unset field holds.
    /// </summary>
    public enum SegmentationAnalysisMethodBinaryFormatter
    {
        [XmlEnum("Additive")] Additive,
        [XmlEnum("Multiplicative")] Multiplicative
    }
}
