/*
 * Lazily yields the exercise-info labels for a utility run, each built by
 * DataManager.GetExerciseInfoLabel from the exercise name and the run name. A CBC latent-class run
 * gets one label per group count from MinGroups to MaxGroups inclusive. Any other run gets one
 * label with group number -1.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace LighthouseStudio.Core.Extensions
{
    /// <summary>
    /// Add extension methods to the <see cref="UtilityRunModel"/> class.
    /// </summary>
    public static class UtilityRunModelExtensions
    {
        /// <summary>
        /// Generate a list of exerciseInfo names based on the currently selected classification method
        /// </summary>
        public static IEnumerable<string> ExpandExerciseLabelsForLatentClass(this UtilityRunModel runModel, string exName)
        {
            var exerciseAnaModel = runModel.Exercise;
            var runName = runModel.RunName;
            if (exerciseAnaModel.SelectedAnalysisOption == AnalysisSettingsEnum.CBC_LATENTCLASS)
            {
                // A latent-class run must carry a CbcExerciseAna, or this cast throws
                // InvalidCastException.
                var cbcExerciseAna = (CbcExerciseAna)exerciseAnaModel.ExerciseAna;
                var minValue = (int)cbcExerciseAna.LatentClassSettings.MinGroups;
                var maxValue = (int)cbcExerciseAna.LatentClassSettings.MaxGroups;
                // For example, MinGroups 2 and MaxGroups 4 yield labels for 2, 3 and 4. If
                // MaxGroups is below MinGroups, nothing is yielded.
                for (var latentClassGroupNumber = minValue; latentClassGroupNumber <= maxValue; latentClassGroupNumber++)
                {
                    var exerciseInfoName = DataManager.GetExerciseInfoLabel(exName, runName, latentClassGroupNumber);
                    yield return exerciseInfoName;
                }
            }
            else
            {
                var exerciseInfoName = DataManager.GetExerciseInfoLabel(exName, runName, -1);
                yield return exerciseInfoName;
            }
        }
    }
}
