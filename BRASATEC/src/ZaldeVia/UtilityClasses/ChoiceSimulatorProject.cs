/*
 * Holds the exercises of a choice simulator project in the order they were added and groups them
 * by parent label. The first exercise added under each parent becomes that parent's master, and
 * each later one gets a reference to it. Label lookups use the dictionaries filled by AddExercise.
 * The constructor only stores the providers, the selected label and the settings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Shared.SpecializedDictionaries;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
public class ChoiceSimulatorProject : IConjointProject
{
	/// <summary>
	/// Keeps insertion order, which ExerciseLabels exposes directly.
	/// </summary>
	private readonly List<string> _runExerciseLabels = new List<string>();
	private readonly Dictionary<string, string> _runExerciseLabelToParentExerciseLabel = new Dictionary<string, string>();
	private readonly Dictionary<string, ChoiceSimulatorExerciseInfo> _parentExerciseLabelToMasterRunExercise = new Dictionary<string, ChoiceSimulatorExerciseInfo>();
	private readonly Dictionary<string, ChoiceSimulatorExerciseInfo> _runExerciseLabelToExercise = new Dictionary<string, ChoiceSimulatorExerciseInfo>();

	public ChoiceSimulatorProject(IDemographicProvider demographicProvider, IPersistResultInfo resultsProvider, string selectedRunExercise=null, SerializableDictionary<string, string> additionalSettings = null)
	{
	    this.DemographicProvider = demographicProvider;
	    this.ResultsProvider = resultsProvider;
		SelectedExerciseLabel = selectedRunExercise;

		// A null argument becomes an empty dictionary, so AdditionalSettings is non-null after
		// construction.
		AdditionalSettings = additionalSettings != null ? additionalSettings : new SerializableDictionary<string, string>();
	}

	/// <summary>
	/// Returns true when the exercise becomes the master of its parent group, and false when it is
	/// linked to an existing master.
	/// </summary>
	public bool AddExercise(ChoiceSimulatorExerciseInfo runExerciseInfo, string parentExerciseLabel)
	{
		// Some calling code has logic that depends on the master being the first exercise added to the project, so we won't re-order things like that
		this._runExerciseLabels.Add(runExerciseInfo.ExerciseLabel);
		// Dictionary.Add throws ArgumentException for a run label that was already added.
		_runExerciseLabelToParentExerciseLabel.Add(runExerciseInfo.ExerciseLabel, parentExerciseLabel);
		this._runExerciseLabelToExercise.Add(runExerciseInfo.ExerciseLabel, runExerciseInfo);

		// Example: add A with parent P, then B with parent P. A is stored as P's master and
		// returns true. B gets MasterExerciseInfo = A and returns false.
		if (_parentExerciseLabelToMasterRunExercise.TryGetValue(parentExerciseLabel, out var masterRunExercise))
		{
			runExerciseInfo.MasterExerciseInfo = masterRunExercise;
			return false;
		}
		else
		{
			_parentExerciseLabelToMasterRunExercise.Add(parentExerciseLabel, runExerciseInfo);
			return true;
		}
	}

    public string ProjectLabel { get; set; }

    public IDemographicProvider DemographicProvider { get; }

    /// <summary>
    /// Returns the internal list itself, so changes made through it change the project's labels.
    /// </summary>
    public IList<string> ExerciseLabels { get { return _runExerciseLabels; } }

    public Task<IConjointExerciseInfo> GetExerciseAsync(string exerciseLabel, CancellationToken cancellationToken)
    {
        // The result is already completed and the token is not consulted. An unknown label throws
        // KeyNotFoundException.
        return Task.FromResult((IConjointExerciseInfo)_runExerciseLabelToExercise[exerciseLabel]);
    }

	public string SelectedExerciseLabel { get; set; }
	public IDictionary<string, string> AdditionalSettings { get; set; }

    public IPersistResultInfo ResultsProvider { get; }
}
}
