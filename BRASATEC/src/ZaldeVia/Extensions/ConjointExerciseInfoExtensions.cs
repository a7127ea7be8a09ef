/*
 * Builds a conjoint utility run manager for an exercise from the respondent utility records that
 * the project's data manager reads for the given analysis model. A latent-class model yields one
 * run for a requested solution size, or one labelled run for each stored solution size. Every
 * other analysis type yields one run holding all records. Runs are added one after another, and
 * each is awaited before the next.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.ChoiceSimulator;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ConjointExerciseInfoExtensions
    {
        /// <summary>
        /// Each call returns a new manager. The records are read once and then filtered for each
        /// run. Every AddRunAsync gets CancellationToken.None, so the work cannot be cancelled, and
        /// ConfigureAwait(false) keeps the continuations off the caller's synchronization context.
        /// </summary>
        public static async Task<IConjointUtilityRunManager> GetUtilityManagerForExerciseInfoAsync(
            this IConjointExerciseSimulationInfo exerciseInfo,
            ILighthouseProject lighthouseProject,
            IConjointAnalysisModel conjointAnalysisModel,
            bool isDemo,
            int? latentClassSolutionSize)
        {
            var utilityManager = new ConjointUtilityRunManager();
            var utilityRecords = lighthouseProject.DataManager.ReadAnalysisRunRespondents(conjointAnalysisModel, isDemo);

            // For latent classes, we may need to get multiple utility runs
            if (conjointAnalysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                // A null size loads every stored size. A given size, for example 3, keeps only
                // records with LatentClassSolutionSize 3 and uses the plain exercise label.
                if (latentClassSolutionSize.HasValue)
                {
                    utilityRecords = utilityRecords.Where(x => x.LatentClassSolutionSize == latentClassSolutionSize);
                    await utilityManager.AddRunAsync(
                        exerciseInfo.ExerciseLabel,
                        new ConjointUtilityProvider(conjointAnalysisModel, utilityRecords), CancellationToken.None).ConfigureAwait(false);
                }
                else
                {
                    var solutionSizes = lighthouseProject.DataManager.GetLatentClassSolutionSizes(conjointAnalysisModel).ToArray();
                    // foreach gives each iteration its own solutionSize, so each provider's
                    // deferred Where filter keeps the size it was built with.
                    foreach (var solutionSize in solutionSizes)
                    {
                        var label = exerciseInfo.ExerciseLabel.GetExerciseInfoLabel(conjointAnalysisModel.Name, solutionSize);
                        await utilityManager.AddRunAsync(
                        label,
                        new ConjointUtilityProvider(conjointAnalysisModel,
                        utilityRecords.Where(x => x.LatentClassSolutionSize == solutionSize)), CancellationToken.None).ConfigureAwait(false);
                    }
                }
            }
            else
            {
                await utilityManager.AddRunAsync(
                    exerciseInfo.ExerciseLabel,
                    new ConjointUtilityProvider(conjointAnalysisModel, utilityRecords), CancellationToken.None).ConfigureAwait(false);
            }

            return utilityManager;
        }
    }
}
