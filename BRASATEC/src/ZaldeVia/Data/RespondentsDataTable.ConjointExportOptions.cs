using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable
    {
        /// <summary>
        /// What CreateConjointExerciseInfos reads of one conjoint utility run: the exercise and run names,
        /// the exercise and its analysis settings, the run, the already serialized exercise infos and
        /// whether the run is a CBC latent class run.
        /// </summary>
        private struct ConjExportOptionsInfo
        {
            public string exName;
            public string runName;
            public object exercise;
            public ExerciseAnaViewModel exerciseAnaViewModel;
            public UtilityRunViewModel utilityRunViewModel;
            public IEnumerable<BRASATEC.Analysis.Simulation.Conjoint.Abstractions.IConjointExerciseInfo> serializedProjects;
            public bool isCbcLatentClass;
            public bool bLimit5;
        }

        /// <summary>
        /// The exercise infos one utility run contributes to the simulator project (one per latent
        /// class group count for a CBC latent class run), each paired with its exercise name.
        /// </summary>
        private static List<(string, ConjointExerciseInfo)> GetExerciseInfosForRun(bool bLimit5, IEnumerable<IConjointExerciseInfo> existingExInfos, string exName, IExercise exercise, UtilityRunViewModel utilityRunViewModel)
        {
            var exportOptions = new ConjExportOptionsInfo
            {
                exName = exName,
                runName = utilityRunViewModel.RunName,
                exercise = exercise,
                exerciseAnaViewModel = utilityRunViewModel.Exercise,
                utilityRunViewModel = utilityRunViewModel,
                serializedProjects = existingExInfos,
                isCbcLatentClass = utilityRunViewModel.Exercise.SelectedAnalysisOption.AnalysisType == AnalysisSettingsEnum.CBC_LATENTCLASS,
                bLimit5 = bLimit5
            };
            return CreateConjointExerciseInfos(ref exportOptions);
        }
    }
}
