using System.Collections.Generic;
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
    }
}
