/*
 * Categories of study data, each paired through its Description with the text shown for it; values
 * are implicit, counting from Cva at 0 up to Analysis at 43.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum DataCategory
    {
        /// <summary>
        /// Cva and CvaSystem are 0 and 1, and Cva is the default value.
        /// </summary>
        [Description("CVA")]
        Cva,
        [Description("CVA System")]
        CvaSystem,
        [Description("Select")]
        Select,
        [Description("Numeric")]
        Numeric,
        [Description("Open-end")]
        OpenEnd,
        /// <summary>
        /// ACA categories span values 5 to 10.
        /// </summary>
        [Description("ACA Rating")]
        AcaRating,
        [Description("ACA Importance")]
        AcaImportance,
        [Description("ACA Pair")]
        AcaPair,
        [Description("ACA Calibration")]
        AcaCalibration,
        [Description("ACA Unacceptable")]
        AcaUnacceptable,
        [Description("ACA System")]
        AcaSystem,
        /// <summary>
        /// System sits at 11, between the ACA and CBC groups.
        /// </summary>
        [Description("System")]
        System,
        /// <summary>
        /// CBC categories take values 12 to 14.
        /// </summary>
        [Description("CBC Random Task")]
        CbcRandomTask,
        [Description("CBC Fixed Task")]
        CbcFixedTask,
        [Description("CBC System")]
        CbcSystem,
        /// <summary>
        /// Free Format and its seven variants take values 15 to 22.
        /// </summary>
        [Description("Free Format")]
        FreeFormat,
        [Description("Free Format Check Box")]
        FreeFormatCheckBox,
        [Description("Free Format Combo Box")]
        FreeFormatComboBox,
        [Description("Free Format Hidden")]
        FreeFormatHidden,
        [Description("Free Format Numeric")]
        FreeFormatNumeric,
        [Description("Free Format Radio")]
        FreeFormatRadio,
        [Description("Free Format Text")]
        FreeFormatText,
        [Description("Free Format Text Area")]
        FreeFormatTextArea,
        [Description("Grid")]
        Grid,
        [Description("Ranking")]
        Ranking,
        [Description("Constant Sum")]
        ConstantSum,
        [Description("MaxDiff")]
        MaxDiff,
        [Description("MaxDiff System")]
        MaxDiffSystem,
        [Description("Quota")]
        Quota,
        /// <summary>
        /// ACBC categories run from 29 to 35.
        /// </summary>
        [Description("ACBC BYO")]
        AcbcByo,
        [Description("ACBC Screening")]
        AcbcScreening,
        [Description("ACBC Must Have")]
        AcbcMustHave,
        [Description("ACBC Unacceptable")]
        AcbcUnacceptable,
        [Description("ACBC Choice Task")]
        AcbcChoiceTask,
        [Description("ACBC Calibration")]
        AcbcCalibration,
        [Description("ACBC System")]
        AcbcSystem,
        /// <summary>
        /// The link, identifier, merged, constructed-list, semantic-differential and segment
        /// categories follow at 36 to 42.
        /// </summary>
        [Description("Link Variable")]
        LinkVariable,
        [Description("Respondent Identifier")]
        RespondentIdentifier,
        [Description("Merged Field")]
        MergedField,
        [Description("Merged Variable")]
        MergedVariable,
        [Description("Constructed List")]
        ConstructedList,
        [Description("Semantic Differential")]
        SemanticDifferential,
        [Description("Segment Variable")]
        SegmentVariable,
        /// <summary>
        /// Last member, at 43; inserting any member above it shifts every later value.
        /// </summary>
        [Description("Analysis")]
        Analysis
    }
}
