/*
 * Keeps a conjoint project's exercises in memory, looked up by label and grouped under an exercise
 * name. The first exercise added under a name becomes that name's master, and later ones are
 * linked to it. AddExercise writes the label list, the label-to-name map and the exercise list
 * together, and RemoveLabel clears all three, so these collections stay in step. A name's master
 * entry is dropped once no label maps to that name. Label lookups use Single, so a missing or
 * repeated label throws.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Shared.SpecializedDictionaries;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
    public class ConjointProject : IConjointProject
    {
        /// <summary>
        /// First exercise added under each exercise name; later exercises with that name point to
        /// it through MasterExerciseInfo.
        /// </summary>
        private readonly Dictionary<string, ConjointExerciseInfo> _masterExerciseInfos = new Dictionary<string, ConjointExerciseInfo>();
        /// <summary>
        /// Labels in the order they were added, returned as ExerciseLabels without copying.
        /// </summary>
        private readonly List<string> _exerciseLabels = new List<string>();
        /// <summary>
        /// Label to the exercise name it was added under; the delete methods search its values to
        /// find the labels belonging to a name.
        /// </summary>
        private readonly Dictionary<string, string> _exerciseLabelsToExerciseName = new Dictionary<string, string>();
        private readonly List<IConjointExerciseInfo> _exercises = new List<IConjointExerciseInfo>();

        public ConjointProject(IDemographicProvider demographicProvider, IPersistResultInfo resultsProvider)
        {
            DemographicProvider = demographicProvider;
            ResultsProvider = resultsProvider;
            AdditionalSettings = new SerializableDictionary<string, string>();
        }

        public string ProjectLabel { get; set; }

        public IDemographicProvider DemographicProvider { get; }

        public IList<string> ExerciseLabels
            => _exerciseLabels;

        public string SelectedExerciseLabel { get; set; }

        public IDictionary<string, string> AdditionalSettings { get; set; }

        public IPersistResultInfo ResultsProvider { get; }

        /// <summary>
        /// Single runs before Task.FromResult, so a missing or repeated label throws directly from
        /// the call rather than producing a faulted task.
        /// </summary>
        public Task<IConjointExerciseInfo> GetExerciseAsync(string exerciseLabel, CancellationToken cancellationToken)
        {
            return Task.FromResult(_exercises.Single(conjointExerciseInfo => conjointExerciseInfo.ExerciseLabel == exerciseLabel));
        }

        /// <summary>
        /// Returns true when oInfo is the first exercise under exName and so becomes its master;
        /// otherwise oInfo is linked to the existing master and false is returned. For example,
        /// adding label A and then label B under name X returns true and then false, with
        /// B.MasterExerciseInfo set to A. Adding a label that is already present throws in the
        /// dictionary Add.
        /// </summary>
        public bool AddExercise(ConjointExerciseInfo oInfo, string exName)
        {
            _exerciseLabels.Add(oInfo.ExerciseLabel);
            _exerciseLabelsToExerciseName.Add(oInfo.ExerciseLabel, exName);
            _exercises.Add(oInfo);

            if (!_masterExerciseInfos.TryGetValue(exName, out var m_oInfo))
            {
                _masterExerciseInfos.Add(exName, oInfo);
                return true;
            }

            oInfo.MasterExerciseInfo = m_oInfo;
            return false;
        }

        /// <summary>
        /// The exercise that carries the label.
        /// </summary>
        public ConjointExerciseInfo GetExercise(string exerciseLabel)
        {
            return (ConjointExerciseInfo)_exercises.Single(conjointExerciseInfo => conjointExerciseInfo.ExerciseLabel == exerciseLabel);
        }

        /// <summary>
        /// Removes every exercise added under the exercise name.
        /// </summary>
        public void DeleteExercise(string exName)
        {
            // ToList takes the matching labels before any removal, because RemoveLabel edits the
            // dictionary this query reads.
            foreach (var label in _exerciseLabelsToExerciseName.Where(kvp => kvp.Value == exName).Select(kvp => kvp.Key).ToList())
            {
                RemoveLabel(label);
            }
            _masterExerciseInfos.Remove(exName);
        }

        /// <summary>
        /// Removes the one exercise (a run, or a latent-class group of a run) that carries the label;
        /// the exercise name's first exercise is forgotten once none is left under that name.
        /// </summary>
        public void DeleteExerciseForRun(string exName, string exerciseLabel)
        {
            RemoveLabel(exerciseLabel);
            // The master entry is kept while any other label still maps to this name.
            if (!_exerciseLabelsToExerciseName.ContainsValue(exName))
            {
                _masterExerciseInfos.Remove(exName);
            }
        }

        private void RemoveLabel(string exerciseLabel)
        {
            _exerciseLabels.Remove(exerciseLabel);
            _exerciseLabelsToExerciseName.Remove(exerciseLabel);
            _exercises.RemoveAll(conjointExerciseInfo => conjointExerciseInfo.ExerciseLabel == exerciseLabel);
        }
    }
}
