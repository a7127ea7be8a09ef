using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.ZaldeVia.ChoiceSimulator;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ChoiceSimulatorProjectAdapterExtensions
    {
        /// <summary>
        /// Fills the simulator adapter per exercise and run, then removes runs that ended with no
        /// utilities. Existing entries are reconciled rather than replaced, so repeated calls keep
        /// simulator edits.
        /// </summary>
        public static void PopulateData(this ChoiceSimulatorProjectAdapter adapter, IDemographicProvider demographicProvider, ILighthouseProject lighthouseProject, ILicenseManager licenseManager, IEnumerable<IConjointAnalysisModel> utilityRuns)
        {
            adapter.DemographicProvider = demographicProvider;
            adapter.ResultsProvider = lighthouseProject.DataManager;

            var exerciseNames = lighthouseProject.GetAllExerciseNames();
            foreach (var exerciseName in exerciseNames)
            {
                var exercise = lighthouseProject.GetExerciseByName(exerciseName);

                var extractedUtilityRuns = utilityRuns.Where(x => x.ExerciseId == exercise.ExerciseId);

                // Exercises without matching runs get no new entry, but an existing entry is still
                // pruned below.
                if (extractedUtilityRuns != null && extractedUtilityRuns.Any())
                {
                    if (!adapter.ContainsKey(exerciseName))
                    {
                        adapter[exerciseName] = new ChoiceSimulatorExerciseAdapter
                        {
                            ReadOnlyConditionalPriceInfo = exercise.ReadOnlyConditionalPriceInfo,
                            ConditionalPriceInfo = exercise.ConditionalPriceInfo,
                        };
                        // Constraint info is copied only when the exercise entry is first created.
                        adapter[exerciseName].ReadOnlyDesignConstraintInfo.ProhibitionInfo = exercise.ReadOnlyDesignConstraintInfo.ProhibitionInfo;
                        adapter[exerciseName].ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo = exercise.ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo;
                    }
                    else
                    {
                        // For an exercise already loaded, only conditional prices are reconciled
                        // so simulator edits to them survive.
                        ReconcileConditionalPriceInfo(exercise, adapter[exerciseName]);
                    }

                    foreach (var analysisModel in extractedUtilityRuns)
                    {
                        // Latent class runs yield one label per group count, each with its group
                        // number; other runs yield one label with null.
                        IDictionary<string, int?> runExerciseNamesDictionary = analysisModel.ExpandExerciseLabelsForLatentClass(exerciseName);

                        foreach (var runInfoExerciseName in runExerciseNamesDictionary.Keys)
                        {
                            if (!adapter[exerciseName].ContainsKey(runInfoExerciseName))
                            {
                                adapter[exerciseName][runInfoExerciseName] = new ChoiceSimulatorUtilityRunAdapter(adapter[exerciseName])
                                {
                                    ExerciseLabel = runInfoExerciseName,
                                    AttributeInfo = analysisModel.GetAttributeModel(true),
                                    NoneParameter = analysisModel.HasNoneParameter,
                                };
                            }
                            else
                            {
                                // Existing run entries keep their adapter but get labels and
                                // values refreshed from the current exercise.
                                ReconcileAttributeLabelsAndValues(lighthouseProject, exercise, analysisModel, adapter[exerciseName][runInfoExerciseName]);
                            }

                            var latentClassGroup = runExerciseNamesDictionary[runInfoExerciseName];

                            LicensingExtensions.CheckDataAndLimitsByExerciseType(licenseManager, lighthouseProject, exercise.ExerciseType, out bool checkDataLimits, out bool checkRunLimits);
                            // Blocks on the async load; the utility manager is replaced on every
                            // call, even for an existing run.
                            adapter[exerciseName][runInfoExerciseName].UtilityManager = adapter[exerciseName][runInfoExerciseName].GetUtilityManagerForExerciseInfoAsync(lighthouseProject, analysisModel, checkDataLimits, latentClassGroup).GetAwaiter().GetResult();
                        }
                    }
                }

                // Remove loaded exercises with no available utility manager.
                if (adapter.ContainsKey(exerciseName))
                {
                    // A run is dropped when it has no utility manager or the manager holds zero
                    // runs.
                    var noUtilityExercises = adapter[exerciseName].Where(x => x.Value.UtilityManager == null || x.Value.UtilityManager.RunCount == 0).Select(x => x.Key).ToArray();
                    if (noUtilityExercises != null && noUtilityExercises.Length != 0)
                    {
                        foreach (var bad in noUtilityExercises)
                            adapter[exerciseName].Remove(bad);  
                    }
                }
            }
        }
     
        /// <summary>
        /// Brings run labels in line with the current exercise, then writes the updated attribute
        /// table back to the stored analysis run.
        /// </summary>
        private static void ReconcileAttributeLabelsAndValues(ILighthouseProject lighthouseProject, IExercise t, IConjointAnalysisModel conjointAnalysisModel, ChoiceSimulatorUtilityRunAdapter choiceSimulatorUtilityRunAdapter)
        {
            if (t is AcbcExercise acbcExercise)
            {
                // ACBC exercise does change the attribute list between runs and the shared attribute table only reconciles "labels", not values!
                // Therefore, we need to explicitly bring over the values from the most up-to-date exercise version of the attributes.
                PredefinedList parentAttributeList = lighthouseProject.ListManager.GetParentListByNameOrDefault(acbcExercise.AttributeListManager.AttributeListName);
                // Indexes the run's attribute table by position in the full ACBC attribute list,
                // placeholders included.
                for (int attributeIndex = 0; attributeIndex < acbcExercise.AttributeListManager.Attributes.Count; attributeIndex++)
                {
                    if (acbcExercise.AttributeListManager.Attributes[attributeIndex].AttributeType == AcbcAttributeType.Normal)
                    {
                        // Get exercise attribute label from the attribute list
                        PredefinedList attributeParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(acbcExercise.AttributeListManager.Attributes[attributeIndex].LevelListName);
                        choiceSimulatorUtilityRunAdapter.AttributeInfo[attributeIndex].Label = parentAttributeList[attributeIndex].GetInternalLabelOrDisplayText();

                        // Copy non-summed price label low and high to the simulator
                        for (int attributeLevelIndex = 0; attributeLevelIndex < attributeParentList.Count; attributeLevelIndex++)
                        {
                            // Exclusive levels are skipped so their run labels stay unchanged.
                            if (!attributeParentList[attributeLevelIndex].IsExclusive) // Don't process none parameter
                            {
                                choiceSimulatorUtilityRunAdapter.AttributeInfo[attributeIndex][attributeLevelIndex].Label =
                                    acbcExercise.AttributeInfo[attributeIndex][attributeLevelIndex].Label;
                            }
                        }
                    }
                }
            }
            else
            {
                // CBC technically supports different presentations of designs across versions, so re-concile the label overrides.
                choiceSimulatorUtilityRunAdapter.AttributeInfo.UpdateAttributeTable(t.AttributeInfo, updateLabels: true, updateValues: false);
            }

            // Verify no attribute level labels are blank since they are used as keys
            choiceSimulatorUtilityRunAdapter.AttributeInfo.ReplaceBlankLevelLabels();

            // The model's table is updated without label reconciliation, unlike the run adapter's
            // table above.
            conjointAnalysisModel.UpdateAttributeTable(t.AttributeInfo, false);

            // In the datamanager of the analysismodel, we have the old attributetable. This should be replaced by the new one. 

            // This is a known issue with the DataManger and analysismodel where the root cause is certain attribute changes (that effect the runs) made but the older attribute table isn't updated relative to the runs.
            lighthouseProject.DataManager.UpdateAnalysisRun(conjointAnalysisModel).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Rebuilds the read-only conditional price tables from the exercise, keeping values the
        /// simulator already held for tuples that still exist.
        /// </summary>
        private static void ReconcileConditionalPriceInfo(IExercise by, ChoiceSimulatorExerciseAdapter choiceSimulatorExerciseAdapter)
        {
            // simulator has destructive mode where it uses the adapter.ReadOnlyConditionalPrice variable (which cannot be modified) or
            // the option to use the adapter.ConditionalPrice variable (which can be modified) but only gets this data from the projectInfo at load time
            if (by.ReadOnlyConditionalPriceInfo != null)
            {
                var newConditionalPriceList = new ConditionalPriceInfo();

                // Keys are int arrays compared by reference, so lookups go through FindOldValues
                // rather than the dictionary indexer.
                var newOldMap = new Dictionary<int[], (int[][] newTuples, double[] oldValues)>();
                if (choiceSimulatorExerciseAdapter.ReadOnlyConditionalPriceInfo != null)
                {
                    foreach (var cpt in choiceSimulatorExerciseAdapter.ReadOnlyConditionalPriceInfo )
                    {
                        // Stores each table's tuples with their prices in the same order, so a
                        // tuple's index finds its price.
                        newOldMap.Add(cpt.ParticipatingAttributes, (cpt.Tuples.ToArray(), cpt.Values.Select(vTuple => vTuple.Item2).ToArray()));
                    }
                }

                for (int i = 0; i < by.ReadOnlyConditionalPriceInfo.Count; i++)
                {
                    var cpt = by.ReadOnlyConditionalPriceInfo[i];

                    // Reorder cpt to ensure price attribute is in the last position
                    if ( cpt.ParticipatingAttributes.Last() != cpt.PriceAttribute)
                    {
                        // Placing the price attribute last lets tuples match the stored ones.
                        cpt = cpt.ReorderAttributes();
                    }

                    // Prices start from the exercise; old values overwrite them below where a
                    // tuple matches.
                    var orderedPairsNew = cpt.GetValuesAsOrderedArray(cpt.Tuples, freezePriceInfo: true); // Note order of orderedParis should match exactly that of oldValues, based on tuple ordering

                    if (FindOldValues(newOldMap, cpt.ParticipatingAttributes, out double[] oldValues, out int[][] tuples))
                    {
                        for (int orderedParisIndex = 0; orderedParisIndex < cpt.Tuples.Count(); orderedParisIndex++)
                        {
                            int[] newTuple = cpt.Tuples.ElementAt(orderedParisIndex);

                            int fuple = tuples.IndexOf(t => t.SequenceEqual(newTuple));
                            if (fuple != -1) // -1 means the data is newly added so we keep the projectInfo value
                            {
                                orderedPairsNew[orderedParisIndex].Item2 = oldValues[fuple];
                            }
                        }
                    }

                    var newNewKeyValuePair = new ConditionalPriceTable(cpt.PriceAttribute, cpt.ParticipatingAttributes, cpt.Tuples.ToArray(), orderedPairsNew.Select(iv => iv.Item1).ToArray(), orderedPairsNew.Select(iv => iv.Item2).ToArray());
                    newConditionalPriceList.Add(newNewKeyValuePair);
                }

                choiceSimulatorExerciseAdapter.ReadOnlyConditionalPriceInfo = newConditionalPriceList;
            }
            else
            {
                // When the exercise has no conditional prices, the adapter's table is emptied
                // rather than set to null.
                choiceSimulatorExerciseAdapter.ReadOnlyConditionalPriceInfo?.Clear();
            }
        }

        /// <summary>
        /// Returns the first stored table whose attributes include all requested ones; order and
        /// extra attributes are ignored, and dictionary order decides among several matches.
        /// </summary>
        internal static bool FindOldValues(Dictionary<int[], (int[][] tuples, double[] oldValues)> participatingAttsSet, int[] participatingattributes, out double[] oldValues, out int[][] tuples)
        {
            oldValues = null;
            tuples = null;

            foreach (var key in participatingAttsSet.Keys.ToList())
            {
                if (key.ContainsAll(participatingattributes))
                {
                    var temp = participatingAttsSet[key];
                    (tuples, oldValues) = temp;
                    return true;
                }
            }
            return false;
        }
    }
}
