using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    public interface IConjointScenario
    {
        string ID { get; set; }
        string Label { get; set; }
        IList<ScenarioOption> Options { get; set; }
        bool IncludeNoneOption { get; set; }
        ConjointScenarioSettings Settings { get; set; }
    }

    /// <summary>
    /// A product option of a scenario: its label and one value per variable, as entered.
    /// </summary>
    public class ScenarioOption
    {
        public string Label { get; set; }
        public string[] Variables { get; set; }
    }

    /// <summary>
    /// A new scenario gets an ID of its own, no options and default settings.
    /// </summary>
    public class ConjointScenario : IConjointScenario
    {
        public string ID { get; set; } = Guid.NewGuid().ToString();
        public string Label { get; set; }
        public IList<ScenarioOption> Options { get; set; } = new List<ScenarioOption>();
        public bool IncludeNoneOption { get; set; }
        public ConjointScenarioSettings Settings { get; set; } = new ConjointScenarioSettings();
    }

    public interface IConjointSimulationProject
    {
        string ProjectLabel { get; set; }
        string SelectedExerciseLabel { get; set; }
        IDictionary<string, string> AdditionalSettings { get; set; }
    }
}
