using System;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Settings for one utility analysis run, including its exercise, rescaling choices and export
    /// option.
    /// </summary>
    public class UtilityRunModel
    {
        /// <summary>
        /// A flag signalling that a completed run had contained the 'None Option' Parameter.
        /// </summary>
        public bool CompletedRunContainedNoneParameter { get; set; }
                
        /// <summary>
        /// The Date this Utility Run was originally created.
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// ExerciseAna model for modifing run behavior.
        /// </summary>
        public ExerciseAnaModel Exercise { get; set; }
        
        /// <summary>
        /// Defines how MaxDiff Anchored parameters are rescaled to the Utility Interval.
        /// Scaling is set on a per-run basis and it is assumed that it is their determination
        /// to set it when the Utility Run is setup.
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.MaxDiffAnchoredUtilityConversionType PreferredMaxDiffAnchoredScoresRescalingMethod { get; set; }

        /// <summary>
        /// Defines how MaxDiff Not Anchored parameters are rescaled to the Utility Interval.
        /// Scaling is set on a per-run basis and it is assumed that it is their determination
        /// to set it when the Utility Run is setup.
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.MaxDiffNotAnchoredUtilityConversionType PreferredMaxDiffNotAnchoredScoresRescalingMethod { get; set; }

        /// <summary>
        /// Defines how Utility data is rescaled to the Utility Interval.
        /// Scaling is set on a per-run basis and it is assumed that it is their determination
        /// to set it when the Utility Run is setup.
        /// </summary>
        public UtilityScalingMethod PreferredUtilityRescalingMethod { get; set; }

        /// <summary>
        /// A string denoting the reason this Run requires redoing, if it is unable to run.
        /// </summary>
        public string ReasonNeedsRefresh { get; set; }

        /// <summary>
        /// Return the number of respondents in the dependant data file that match the filter set for this run.
        /// </summary>
        public string RespondentCountMatchingFilter { get; set; }

        /// <summary>
        /// User supllied name of the utility run.
        /// </summary>
        public string RunName { get; set; }

        /// <summary>
        /// Any Utility Run must be either performing a report, or be able to have an exporter assigned to it.
        /// This property stores what exact run procedure this model uses.
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.ReportExportOption SelectedExportOption { get; set; }
        
        /// <summary>
        /// A flag to signal that missing MaxDiff values are exported as blanks.
        /// </summary>
        public bool PreferredMaxDiffExportMissingsAsBlanks { get; set; }
    }
}
