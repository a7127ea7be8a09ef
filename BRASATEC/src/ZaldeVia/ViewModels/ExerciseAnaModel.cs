using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Model designed to be converted to an IExerciseAna to allow specific Utility parameters.
    /// </summary>
    public class ExerciseAnaModel
    {
        /// <summary>
        /// Backing ExerciseAna object.
        /// </summary>
        public IExerciseAna ExerciseAna { get; set; }

        /// <summary>
        /// User supplied name for this ExerciseAna.
        /// </summary>
        public string ExerciseName { get; set; }

        /// <summary>
        /// Exercise Type of the corresponding exercise.
        /// </summary>
        public ExerciseType ExerciseType { get { return this.ExerciseAna.ExerciseType; } }

        /// <summary>
        /// User supplied name of the run to whoch this object is attached.
        /// </summary>
        public string RunName { get; set; }

        /// <summary>
        /// Analysis options for this object.
        /// </summary>
        public AnalysisSettingsEnum SelectedAnalysisOption { get; set; }
    }
}
