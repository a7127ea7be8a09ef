/*
 * Declares the enumerations for respondent numbering, exercise types, output-file choices, upload
 * modes and mobile layouts. Most members carry a System.ComponentModel Description attribute
 * holding display text separate from the member name. Several enums sit inside a static class as a
 * nested type named Enum, so callers write forms such as ERespondentNumbering.Enum.INTERNAL.
 */
using System;
using System.ComponentModel;
using BRASATEC.ZaldeVia;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// For the respondent numbering options Dropdown list
    /// </summary>
    public static class ERespondentNumbering
    {
        /// <summary>
        /// Values are explicit, so UNDEFINED (0) is also what an unassigned field of this type
        /// holds.
        /// </summary>
        public enum Enum
        {
            [Description("Undefined")]
            UNDEFINED = 0,
            [Description("Not Used1")]
            NOT_USED1 = 1,
            [Description("Not Used2")]
            NOT_USED2 = 2,
            [Description("Internal Interview Numbers")]
            INTERNAL = 3,
            [Description("Sequentially Assigned Numbers")]
            SEQUENTIAL = 4,
            [Description("Other")]
            OTHER = 5
        }
    }
    /// <summary>
    /// For the ExerciseType Dropdown list
    /// </summary>

    public enum ExerciseType
    {
        /// <summary>
        /// UNDEFINED is the one member here without a Description, and at 0 it is the type's
        /// default value.
        /// </summary>
        UNDEFINED                  = 0,
        [Description("CVA")] 
        CVA                        = 1,
        [Description("ACA")] 
        ACA                        = 2,
        
        [Description("CBC")] 
        CBC                        = 3,
        
        [Description("MaxDiff")] 
        MXD                        = 4,
        
        [Description("ACBC")] 
        ACBC                       = 5
    }

    /// <summary>
    /// Misc File Options
    /// </summary>
    public enum MiscFileOptions
    {
        /// <summary>
        /// No values are given, so members count up from 0 in declaration order, HB_ALPHAS = 0
        /// through OLS_ACA = 19; inserting or reordering members changes the numbers of every later
        /// member.
        /// </summary>
        [Description("Successive estimates of alpha (CSV)")]
        HB_ALPHAS,
        [Description("Successive variance-covariance matrix of mean part-worths (CSV)")]
        HB_COVARIANCES,
        [Description("Successive mean part-worth estimates (CSV)")]
        HB_MEAN_BETAS,
        [Description("Prior covariance matrix (CSV)")]
        HB_PRIOR_COVARIANCES,
        [Description("Standard deviations of random draws (CSV)")]
        HB_STD_DEV,
        [Description("Summary estimates of population (TXT)")]
        HB_SUMMARY_TXT,
        [Description("Estimation history (LOG)")]
        HB_LOG,
        [Description("HB cva att")]
        HB_CVA_ATT,
        [Description("Group part-worth utilities (CSV)")]
        LC_SOLUTIONS,
        [Description("Respondent membership & probabilities (CSV)")]
        LC_SEGMENT_MEMBERSHIP,
        [Description("Pseudo individual-level part-worth estimates (CSV)")]
        LC_GROUP_INDIVIDUAL_UTILITIES,
        [Description("Respondent probabilities (legacy Pxx format)")]
        LC_P_FILES,
        [Description("Group part-worth estimates (legacy LCU format)")]
        LC_LCU,
        [Description("Respondent group membership (legacy ID format)")]
        LC_ID,
        [Description("Estimation history log (TXT)")]
        LC_LOG,
        [Description("MonoReg ACBC cal")]
        MONOREG_ACBC_CAL,
        [Description("None threshold cal")]
        NONE_THRESHOLD_CAL,
        [Description("CVA att")]
        CVA_ATT,
        [Description("CVA utl")]
        CVA_UTL,
        [Description("OLS aca")]
        OLS_ACA

    };

    /// <summary>
    /// Uses the same names and numbers as ExerciseType but without descriptions, so an integer cast
    /// between the two keeps each member's meaning.
    /// </summary>
    public static class EExerciseType
    {
        public enum Enum
        {
            UNDEFINED = 0,
 
            CVA = 1,
            ACA = 2,

            CBC = 3,

            MXD = 4,

            ACBC = 5
        }
    }

    public static class EInteractionSearchToolExercise
    {
        /// <summary>
        /// Implicit numbering gives CBC = 0 and ACBC = 1, unlike ExerciseType's 3 and 5, so an
        /// integer cast between them does not map these members.
        /// </summary>
        public enum Enum
        {
            CBC,
            ACBC
        };
    }

    /// <summary>
    /// Utility File Options
    /// </summary>
    public enum UtilityFileOptions
    {
        /// <summary>
        /// Implicitly numbered 0 to 4 in declaration order.
        /// </summary>
        [Description("Excel")]
        UTILITIES_XLSX,
        [Description("Excel legacy")]
        UTILITIES_XLS,
        [Description("Average part-worth estimates (HBU)")]
        UTILITIES_HBU,
        [Description("Average part-worth estimates (UTL)")]
        UTILITIES_UTL,
        [Description("Average part-worth estimates & layout file for online simulator (CSV+LABELS)")]
        UTILITIES_ONLINE_SIM
    };

    /// <summary>
    /// Report File Options
    /// </summary>
    public enum ReportFileOptions
    {
        /// <summary>
        /// Implicitly numbered, REPORT_XLSX = 0 and REPORT_XLS = 1.
        /// </summary>
        [Description("Excel ")]
        REPORT_XLSX,
        [Description("Excel legacy")]
        REPORT_XLS
    };


    public enum UploadMode
    {
        /// <summary>
        /// Preview is 0, making it the default value of this type.
        /// </summary>
        Preview = 0,
        Test = 1,
        TestWithOptions = 2,
        TestAdminModule = 3,
        AcbcTestDesign = 4,
        Web = 5
    }

    public enum MobileLayout
    {
        /// <summary>
        /// None is 0, so a layout that was never set reads as None.
        /// </summary>
        None = 0,
        Horizontal = 1,
        Vertical = 2,
    }

}
