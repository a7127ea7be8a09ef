using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISupportInteractionSettings
    {
        // Currently, Interaction Setting is only available for ACBC and CBC. It's not available for MaxDiff.
        EInteractionSearchToolExercise.Enum ExerciseType { get; }
        /// <summary>
        /// Confidence level used to judge interactions.
        /// </summary>
        double ConfidenceInterval { get; set; }
        string HbuFile { get; set; }
    }
}
