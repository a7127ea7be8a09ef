/*
 * Rebuilds the choice simulator's project adapter from a serialized conjoint project. Serialized
 * runs are grouped by the exercise label derived from each run label. The first run for a label
 * creates the exercise adapter with its pricing, constraints, scenarios and settings. Every run,
 * the first included, is then added to that exercise under its own full run label as a utility
 * run. Scenarios are converted through the private ToConjointScenario helper.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.ChoiceSimulator;
using BRASATEC.ZaldeVia.Extensions;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions
{
    internal static class SimulatorBinaryFormatExtensions
    {
        public static ChoiceSimulatorProjectAdapter ToChoiceSimulatorProjectAdapter(
            this ConjointProjectBinaryFormatter binaryFormatter)
        {
            ChoiceSimulatorProjectAdapter projectAdapter = new ChoiceSimulatorProjectAdapter
            {
                SelectedExerciseLabel = binaryFormatter.SelectedExerciseLabel,
                AdditionalSettings = binaryFormatter.AdditionalSettings
            };

            foreach (ConjointExerciseInfoBinaryFormatter runInfo in binaryFormatter.SerializedExercises)
            {
                // Several run labels can map to one exercise label, so exercise-level data comes
                // only from the first run seen for that label. Later runs contribute nothing but
                // their utility run.
                string exerciseLabel = ConjointExerciseExtensions.GetExerciseLabelFromRunInfoLabel(runInfo.ExerciseLabel);
                if (!projectAdapter.ContainsKey(exerciseLabel))
                {
                    // Optional blocks absent from the file stay null through the null-conditional
                    // calls. AdditionalSettings, by contrast, is always copied into a new
                    // dictionary.
                    projectAdapter[exerciseLabel] = new ChoiceSimulatorExerciseAdapter
                    {
                        ReadOnlyConditionalPriceInfo = runInfo.ReadOnlyConditionalPriceInfo?.ToConditionalPriceInfo(),
                        ConditionalPriceInfo = runInfo.ConditionalPriceInfo?.ToConditionalPriceInfo(),
                        PricingInfo = runInfo.PricingInfo?.ToPricingInfo(),
                        ReadOnlyDesignConstraintInfo = runInfo.ReadOnlyDesignConstraintInfo?.ToDesignConstraintInfo(),
                        DesignConstraintInfo = runInfo.DesignConstraintInfo?.ToDesignConstraintInfo(),
                        Scenarios = runInfo.Scenarios?.Select(s => s.ToConjointScenario()).ToArray(),
                        AdditionalSettings = new SerializableDictionary<string, string>(runInfo.AdditionalSettings)
                    };
                }

                var exerciseAdapter = projectAdapter[exerciseLabel];

                // The run adapter is given its parent exercise adapter and is keyed by the full
                // run label, not the shared exercise label.
                exerciseAdapter[runInfo.ExerciseLabel] = new ChoiceSimulatorUtilityRunAdapter(exerciseAdapter)
                {
                    ExerciseLabel = runInfo.ExerciseLabel,
                    AttributeInfo = runInfo.AttributeModel.ToAttributeModel(),
                    NoneParameter = runInfo.NoneParameter
                };
            }

            return projectAdapter;
        }

        private static ConjointScenario ToConjointScenario(
            this ConjointScenarioBinaryFormatter bfScenario)
        {
            var conjointScenario = new ConjointScenario
            {
                Label = bfScenario.Label,
                IncludeNoneOption = bfScenario.IncludeNoneOption,
                Options = bfScenario.Options.Select(o => o.ToScenarioOption()).ToArray(),
                Settings = bfScenario.Settings.ToConjointScenarioSettings()
            };

            // ID is copied only when present, so a scenario stored without one keeps whatever ID
            // the ConjointScenario constructor assigns.
            if (bfScenario.ID != null)
            {
                conjointScenario.ID = bfScenario.ID;
            }

            return conjointScenario;
        }
    }
}
