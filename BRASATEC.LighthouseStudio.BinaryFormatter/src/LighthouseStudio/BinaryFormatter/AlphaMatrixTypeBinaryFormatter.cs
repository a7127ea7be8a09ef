/*
 * Declares the enumerations for analysis, coding, simulation and search choices, some of which the
 * settings classes in this namespace use. Most plain enums give every member an explicit number.
 * The E-prefixed ones nest an enum named Enum inside a static class and number members implicitly
 * from zero, so a member is written as, for example, EAnalysisSettingsBinaryFormatter.Enum.CBC_HB.
 * A field of any of these types starts at numeric zero when unassigned.
 */
using System;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Default is 0, so an unassigned field of this type reads as Default.
    /// </summary>
    public enum AlphaMatrixTypeBinaryFormatter
    {
        Default = 0,
        CustomPrior = 1,
        Covariates = 2
    }

    /// <summary>
    /// The numbers here differ from EUtilityCodingMethodBinaryFormatter.Enum for the same codings.
    /// Linear is 1 here but LINEAR is 2 there, and Excluded is 5 here but EXCLUDED is 1 there, so a
    /// plain numeric cast between the two changes the meaning.
    /// </summary>
    public enum AttributeCodingMethodBinaryFormatter
    {
        PartWorth = 0,
        Linear = 1,
        UserSpecified = 2,
        LogLinear = 3,
        Piecewise = 4,
        Excluded = 5
    }

    public enum AttributeRankOrderBinaryFormatter
    {
        None = 0,
        BestToWorst = 1,
        WorstToBest = 2
    }

    /// <summary>
    /// BestAndWorst is 0 here, whereas EMaxDiffResponsesBinaryFormatter.Enum.BEST_AND_WORST is 1
    /// because that enum reserves 0 for UNDEFINED.
    /// </summary>
    public enum CbcBestWorstBuildOptionsBinaryFormatter
    {
        BestAndWorst = 0,
        BestOnly = 1,
        WorstOnly = 2
    }

    public enum CbcConstraintComparatorBinaryFormatter
    {
        LessThan = 0,
        GreaterThan = 1
    }

    public enum CbcConstraintTypeBinaryFormatter
    {
        Level = 0,
        LinearZero = 1,
        TwoLinears = 2
    }

    public enum CovariateTypeBinaryFormatter
    {
        Categorical = 0,
        Continuous = 1
    }

    public static class EAcaHbFitModelBinaryFormatter
    {
        /// <summary>
        /// Every E-prefixed enum in this file reserves 0 for UNDEFINED, so an unassigned value can
        /// be told apart from a real choice.
        /// </summary>
        public enum Enum
        {
            UNDEFINED = 0,
            PAIRS = 1,
            PAIRS_AND_PRIORS = 2
        }
    }

    public static class EAcbcReportMissingCodeBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED = 0,
            ZERO = 1,
            MISSING = 2,
            UNACCEPTABLE = 3,
            ACCEPTABLE = 4
        }
    }

    public static class EAnalysisSettingsBinaryFormatter
    {
        /// <summary>
        /// Members take implicit values counted from zero in declaration order, UNDEFINED 0 through
        /// CBC_INTERACTION_SEARCH 21. Inserting or reordering members changes the number of every
        /// later one, so existing numbers stay unchanged only when new entries are appended at the
        /// end.
        /// </summary>
        public enum Enum
        {
            UNDEFINED,
            MAXDIFF_HB,
            MAXDIFF_COUNTS,
            ACA_HB,
            ACA_ACD,
            ACA_OLS,
            ACBC_CHO,
            ACBC_HB,
            ACBC_MONOREG,
            ACBC_NONE_THRESHOLD,
            ACBC_COUNTS_REPORT,
            CVA_HB,
            CVA_OLS,
            CVA_MONOREG,
            CBC_COUNTS,
            CBC_LOGIT,
            CBC_LATENTCLASS,
            CBC_HB,
            MAXDIFF_LOGIT,
            MAXDIFF_LATENTCLASS,
            ACBC_INTERACTION_SEARCH,
            CBC_INTERACTION_SEARCH
        }
    }

    public static class EHbGraphOptionBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            POP_AVG,
            POP_EXP_MOVING_AVG
        }
    }

    public static class EMaxDiffResponsesBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            BEST_AND_WORST,
            BEST_ONLY,
            WORST_ONLY
        }
    }

    public static class EMissingLevelsBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            INFERIOR,
            UNAVAILABLE,
            MISSING
        }
    }

    public static class EMonoRegFitCriterionBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            LINEAR_THETA,
            QUADRATIC_THETA
        }
    }

    public static class EPriceConstraintBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            NONE,
            POSITIVE,
            NEGATIVE
        }
    }

    public static class ERespondentNumberingBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            /// <summary>
            /// The two placeholders hold 1 and 2 so that INTERNAL stays 3, SEQUENTIAL 4 and OTHER
            /// 5; removing them would renumber those members.
            /// </summary>
            NOT_USED1,	// File Manager uses these during a sim check
            NOT_USED2,
            INTERNAL,
            SEQUENTIAL,
            OTHER,
        }
    }

    public static class EResponseCodingBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            NONE,
            ZERO_CENTER,
            LOGIT
        }
    }

    public static class EScaleDirectionBinaryFormatter
    {
        public enum Enum
        {
            UNDEFINED,
            STANDARD,
            REVERSED
        }
    }

    public static class EUtilityCodingMethodBinaryFormatter
    {
        public enum Enum
        {
            /// <summary>
            /// Implicit numbering gives EXCLUDED 1, LINEAR 2 and so on through USER_SPECIFY 6.
            /// </summary>
            UNDEFINED,
            EXCLUDED,
            LINEAR,
            LOG_LINEAR,
            PART_WORTH,
            PIECEWISE,
            USER_SPECIFY,
        }
    }

    public enum MaxDiffMissingItemReasonSourceBinaryFormatter
    {
        MissingAtRandom = 0,
        MissingInferior = 1,
        MissingUnavailable = 2,
        CustomOrFromVariable = 3
    }

    /// <summary>
    /// Members run from 0 to 19 without gaps: the HB_ entries take 0 to 7 and the remaining entries
    /// follow from 8.
    /// </summary>
    public enum MiscFileOptionsBinaryFormatter
    {
        HB_ALPHAS = 0,
        HB_COVARIANCES = 1,
        HB_MEAN_BETAS = 2,
        HB_PRIOR_COVARIANCES = 3,
        HB_STD_DEV = 4,
        HB_SUMMARY_TXT = 5,
        HB_LOG = 6,
        HB_CVA_ATT = 7,

        LC_SOLUTIONS = 8,
        LC_SEGMENT_MEMBERSHIP = 9,
        LC_GROUP_INDIVIDUAL_UTILITIES = 10,
        LC_P_FILES = 11,
        LC_LCU = 12,
        LC_ID = 13,
        LC_LOG = 14,
        MONOREG_ACBC_CAL = 15,
        NONE_THRESHOLD_CAL = 16,
        CVA_ATT = 17,
        CVA_UTL = 18,
        OLS_ACA = 19,
    }

    /// <summary>
    /// Each value is a distinct power of two, so members combine bitwise; for example, Share |
    /// Profit is 1 + 4 = 5. There is no zero member, so default(ObjectiveFunctionBinaryFormatter)
    /// is a value with no named flag set.
    /// </summary>
    [Flags]
    public enum ObjectiveFunctionBinaryFormatter
    {
        Share = 1,
        Revenue = 2,
        Profit = 4,
        Cost = 8,
        Volume = 16
    }

    public enum PricingTableTypeBinaryFormatter
    {
        Cost = 0,
        IncrementalPrice = 1
    }

    public enum ReportFileOptionsBinaryFormatter
    {
        REPORT_XLSX = 0,
        REPORT_XLS = 1
    }

    public enum SearchAlgorithmBinaryFormatter
    {
        Sensitivity = 0,
        Exhaustive = 1,
        Genetic = 2,
        Grid = 3,
        WillingnessToPay = 4
    }

    public enum SensitivityMethodBinaryFormatter
    {
        Sequential = 0,
        Parallel = 1,
        Exhaustive = 2
    }

    public enum ShareAdjustmentMethodBinaryFormatter
    {
        Multiplier = 0,
        Utility = 1
    }

    /// <summary>
    /// RandomizedFirstChoice is 0 and is therefore the value of an unassigned field.
    /// </summary>
    public enum SimulationMethodBinaryFormatter
    {
        RandomizedFirstChoice = 0,
        ShareOfPreference = 1,
        FirstChoice = 2,
        PurchaseLikelihood = 3,
        TotalUtility = 4
    }

    public enum UtilityFileOptionsBinaryFormatter
    {
        UTILITIES_XLSX = 0,
        UTILITIES_XLS = 1,
        UTILITIES_HBU = 2,
        UTILITIES_UTL = 3,
        UTILITIES_ONLINE_SIM = 4
    }

    /// <summary>
    /// Categorical codings occupy 1 to 6, continuous codings 7 to 9 and Excluded 10, while None at
    /// 0 is the default.
    /// </summary>
    public enum VariableCodingMethodBinaryFormatter
    {
        None = 0,
        CategoricalEffects = 1,
        CategoricalDummyLastOmitted = 2,
        CategoricalDummyFirstOmitted = 3,
        CategoricalDummyFull = 4,
        CategoricalLinear = 5,
        CategoricalLogLinear = 6,
        ContinuousLinear = 7,
        ContinuousLogLinear = 8,
        ContinuousPiecewise = 9,
        Excluded = 10
    }

    public enum VariableDataTypeBinaryFormatter
    {
        Categorical = 0,
        Continuous = 1,
        UserSpecifiedContinuous = 2,
        Text = 3,
        CategoricalLogic = 4,
        ContinuousLogic = 5
    }
}
