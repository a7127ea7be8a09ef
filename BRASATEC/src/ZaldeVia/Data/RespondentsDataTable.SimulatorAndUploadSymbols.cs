/*
 * Stores and edits the conjoint simulator project and its per-scenario results in the SQLite study
 * database, and builds the upload symbols for utility runs. The simulator project is kept as one
 * serialized blob under a settings key. Each delete method loads it through
 * GetSimulatorProjectUsingGhettoSingletonStudy, removes result rows for each affected scenario,
 * changes the project, then serializes it and passes the bytes to UpdateSimulatorProject.
 * Exercises inside the project are matched by labels in the form GetExerciseInfoLabel builds,
 * which end in the exercise name in parentheses. For export, LoadUploadSymbols walks each utility
 * run and, through AddColumnsAllRescalingMethods and CreateUploadSymbol, adds one symbol per
 * output and rescaling, each carrying a delegate that builds its export symbols later.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Xml.Serialization;
using System.Windows;
using System.Reflection;
using System.Reflection.Emit;

using FarPoint.Win.Spread.Model;

using BRASATEC.Analysis;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using System.IO.Compression;
using ZalmeRex.Core;
using BRASATEC.Analysis.Simulation.Conjoint;
using LighthouseStudio.Core.SerializationHelpers;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using LighthouseStudio.Core;
using LighthouseStudio.Core.ViewModels;
using WPF.Core;
using Prism.Events;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        /// <summary>
        /// Builds the label under which a run's exercise is kept in the simulator project. For
        /// example, run "HB1", exercise "CBC" and group 2 give "HB1 - 2 group (CBC)", while the
        /// default group of -1 gives "HB1 (CBC)". HasSimulations and the delete methods match on
        /// the trailing "(exercise)" part, so any change to this format must keep that suffix.
        /// </summary>
        private static string GetExerciseInfoLabel(string exName, string runName, int latentClassGroupNumber = -1)
        {
            return $"{runName} {(latentClassGroupNumber != -1 ? $"- {latentClassGroupNumber} group " : "")}({exName})";
        }

        /// <summary>
        /// Overwrites attribute and level labels by position from dictAttLabels, then rebuilds the
        /// conditional price tables from incomingPriceInfo. Prices already stored in the project
        /// are kept for rows whose tuples still exist. dictAttLabels needs at least one entry per
        /// attribute, and each non-empty level list needs at least one entry per level, or indexing
        /// throws.
        /// </summary>
        private void UpdateSimulatorLabels(ConjointExerciseInfo existingProjectInfo, List<KeyValuePair<string, List<string>>> dictAttLabels, IConditionalPriceInfo incomingPriceInfo)
        {
            for (var attIndex = 0; attIndex < existingProjectInfo.AttributeInfo.Count; attIndex++)
            {
                existingProjectInfo.AttributeInfo[attIndex].Label = dictAttLabels[attIndex].Key;
                // An empty level list keeps the existing level labels for that attribute and
                // changes only the attribute label.
                if (dictAttLabels[attIndex].Value.Count == 0) continue;
                for (var lvlIndex = 0; lvlIndex < existingProjectInfo.AttributeInfo[attIndex].Count; lvlIndex++)
                {
                    existingProjectInfo.AttributeInfo[attIndex][lvlIndex].Label = dictAttLabels[attIndex].Value[lvlIndex];
                }
            }

            if (incomingPriceInfo != null)
            {

                // This is the conditional price info that is specific to this run
                var updatedPricingTables = new ConditionalPriceInfo();

                // In previous runs, the prices in the attributes within the conditional price info might be correct, so I'll use those as a base
                var existingPricingTables = new Dictionary<int[], (int[][], double[])>();
                // With no stored conditional prices, the dictionary stays empty and every incoming
                // table keeps its own values.
                if (existingProjectInfo.ReadOnlyConditionalPriceInfo != null)
                    foreach (var table in existingProjectInfo.ReadOnlyConditionalPriceInfo)
                    {
                        // Add throws on a duplicate key only if the same array instance appears
                        // twice. Arrays compare by reference, so the lookup below scans the keys
                        // with SequenceEqual instead of using the dictionary directly.
                        existingPricingTables.Add(table.ParticipatingAttributes, (table.Tuples.ToArray(), table.Values.Select(vTuple => vTuple.Item2).ToArray()));
                    }


                for (var tableIndex = 0; tableIndex < incomingPriceInfo.Count; tableIndex++)
                {
                    var pricingTable = incomingPriceInfo[tableIndex];
                    // Tables are normalised so the price attribute is the last participating
                    // attribute. For example, participating [1, 3, 2] with price attribute 3
                    // become [1, 2, 3], and the table is reordered to match before rows are
                    // compared.
                    if (pricingTable.ParticipatingAttributes.Last() != pricingTable.PriceAttribute)
                    {
                        var reorderedAtts = pricingTable.ParticipatingAttributes.Except(new[] { pricingTable.PriceAttribute })
                                                                .Concat(pricingTable.PriceAttribute)
                                                                .ToArray();

                        pricingTable = pricingTable.ReorderAttributes(pricingTable.ParticipatingAttributes, reorderedAtts);
                    }

                    // One entry per tuple. Item2 is the price, which the loop below may replace.
                    var tableRowValues = pricingTable.GetValuesAsOrderedArray(pricingTable.Tuples, true);

                    // Only a stored table with the same attributes in the same order matches.
                    // Because of the reordering above, both sides have the price attribute last.
                    var existingKey = existingPricingTables.Keys.FirstOrDefault(k => k.SequenceEqual(pricingTable.ParticipatingAttributes));
                    if (existingKey != null && existingPricingTables.TryGetValue(existingKey, out var existingTable))
                    {
                        // compute the mapping to compare the two tables' row values
                        var existingValues = existingTable.Item1;
                        // Each incoming row looks up its tuple among the stored tuples. The stored
                        // price at the same index is used, so the stored Tuples and Values must
                        // line up by position. Rows with no match keep the incoming price.
                        for (var rowIndex = 0; rowIndex < pricingTable.Tuples.Count(); rowIndex++)
                        {
                            var newTuple = pricingTable.Tuples.ElementAt(rowIndex);
                            var matchIndex = existingValues.IndexOf(t => t.SequenceEqual(newTuple));
                            if (matchIndex != -1)
                            {
                                //Success - use current labels, but write back to this table
                                tableRowValues[rowIndex].Item2 = existingTable.Item2[matchIndex];
                            }
                        }
                    }

                    // The rebuilt table uses the incoming tuples and labels but the merged prices.
                    // Stored tables with no incoming counterpart are not carried over.
                    var updatedPricingTable = ConditionalPriceTable.Create(pricingTable.PriceAttribute,
                                            pricingTable.ParticipatingAttributes,
                                            pricingTable.Tuples.ToArray(),
                                            tableRowValues.Select(iv => iv.Item1).ToArray(),
                                            tableRowValues.Select(iv => iv.Item2).ToArray());

                    updatedPricingTables.Add(updatedPricingTable);

                }

                // Update the conditional price info
                if (existingProjectInfo.ReadOnlyConditionalPriceInfo != null)
                {
                    // The existing collection is cleared and refilled in place rather than
                    // replaced, so anything holding a reference to it sees the new tables.
                    existingProjectInfo.ReadOnlyConditionalPriceInfo.Clear();
                    foreach (var item in updatedPricingTables)
                    {
                        existingProjectInfo.ReadOnlyConditionalPriceInfo.Add(item);
                    }
                }
                else
                {
                    existingProjectInfo.ReadOnlyConditionalPriceInfo = updatedPricingTables;
                }

            }
            else
            {
                // A null incoming price info removes all stored conditional price tables.
                existingProjectInfo.ReadOnlyConditionalPriceInfo?.Clear();
            }
        }


        /// <summary>
        /// Returns null when the settings row is missing or its value is DBNull. Otherwise the
        /// stored blob is unzipped and deserialized with LighthouseToCoreBinder mapping the stored
        /// types.
        /// </summary>
        private ConjointProject GetSimulatorProjectFromDb()
        {
            ConjointProject project = null;
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT value FROM global_study_settings WHERE key=?";
                // A nameless positional parameter is added first and its value set afterwards. It
                // fills the single "?" in the query.
                command.Parameters.AddWithValue(null, null);

                command.Parameters[0].Value = "simulator_project";

                var result = command.ExecuteScalar();
                var buffer = result == null || result == DBNull.Value ? null : UnzipData((byte[])result);
                if (buffer != null)
                {
                    using (var stream = new MemoryStream(buffer))
                    {
                        var binaryFormatter = new BinaryFormatter { Binder = LighthouseToCoreBinder };
                        project = (ConjointProject)binaryFormatter.Deserialize(stream);
                    }
                }
            }
            // Null here means the study has no simulator project stored yet.
            return project;
        }

        /// <summary>
        /// A null project is ignored and nothing is written. Otherwise the project is serialized
        /// without a custom binder, and the bytes go to UpdateSimulatorProject.
        /// </summary>
        public void ZipAndUpdateSimulatorProject(ConjointProject project)
        {
            if (project == null)
            {
                return;
            }

            byte[] projectBytes;
            using (var stream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, project);
                projectBytes = stream.ToArray();
            }
            UpdateSimulatorProject(projectBytes);
        }

        /// <summary>
        /// True when any exercise label in the simulator project ends with "(strExerciseName)",
        /// which covers every run and latent class group of that exercise.
        /// </summary>
        public bool HasSimulations(string strExerciseName, IDialogService dialogService)
        {
            var oProject = GetSimulatorProjectUsingGhettoSingletonStudy(dialogService);
            return oProject.ExerciseLabels.Any(exLabel => exLabel.EndsWith($"({strExerciseName})"));

        }

        /// <summary>
        /// Builds the simulator project for all exercises of the global study with current labels
        /// and runs. First it checks data and license limits per exercise type to decide bLimit5.
        /// </summary>
        private ConjointProject GetSimulatorProjectUsingGhettoSingletonStudy(IDialogService dialogService)
        {

            var studiesExerciseNames = GlobalVariablesSingleton.Study.GetAllExerciseNames(false).ToList();
            var bHasWarnedAboutDataOrLimits = false;
            var bDidWarn = false;
            // The out values are overwritten on each pass. After the loop they come from the first
            // exercise that set bHasWarnedAboutDataOrLimits, or from the last exercise if none
            // did.
            foreach (var exName in studiesExerciseNames)
            {
                LighthouseApplicationSingleton.Instance.LicenseManager.CheckDataAndLimitsByExerciseType(GlobalVariablesSingleton.Study, GlobalVariablesSingleton.Study.GetExerciseByName(exName).ExerciseType, out bHasWarnedAboutDataOrLimits, out bDidWarn);
                if (bHasWarnedAboutDataOrLimits) break;
            }
            // True only when a data or limit condition was reported and no warning was shown for
            // it.
            var bLimit5 = bHasWarnedAboutDataOrLimits && !bDidWarn;

            // Select is deferred, so the view models are created only when
            // GetSimulatorProjectWithUpdatedLabelsAndRuns enumerates them.
            var onlyMaxDiffRuns = GetUtilityRuns(true, false)
                                    .Select(urm => urm.ToViewModel(dialogService, _licenseManager));

            return GetSimulatorProjectWithUpdatedLabelsAndRuns(studiesExerciseNames, onlyMaxDiffRuns, bLimit5);

        }


        /// <summary>
        /// Removes every simulated exercise whose label ends in "(strExerciseName)", together with
        /// the stored results of all its scenarios, then writes the changed project back.
        /// </summary>
        public void DeleteSimulations(string strExerciseName, IDialogService dialogService)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;
                var oProject = GetSimulatorProjectUsingGhettoSingletonStudy(dialogService);
                if (oProject != null)
                {
                    // Results are removed while the exercise infos are still in the project,
                    // because the scenario IDs are read from them. DeleteExercise runs only after
                    // this loop.
                    foreach (var exLabel in oProject.ExerciseLabels.Where(elabel => elabel.EndsWith($"({strExerciseName})")))
                    {
                        var exerciseInfo = oProject.GetExercise(exLabel);
                        if (exerciseInfo.Scenarios != null)
                        {
                            foreach (var scenario in exerciseInfo.Scenarios)
                            {
                                // Deletes every item row for the scenario, not a single item.
                                RemoveSimulatorResultsForScenario(scenario.ID);
                            }
                        }
                    }
                    // Serializing and saving the changed project keeps the stored blob in step
                    // with the removed result rows.
                    oProject.DeleteExercise(strExerciseName);

                    byte[] projectBytes = null;
                    using (var stream = new MemoryStream())
                    {
                        var binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Serialize(stream, oProject);
                        projectBytes = stream.ToArray();
                    }
                    UpdateSimulatorProject(projectBytes);
                }
            }
            // Runs after the command is disposed, whether or not a project was found.
            m_connection.ReleaseMemory();
        }

        /// <summary>
        /// Removes the simulated exercises of one run of an exercise and their scenario results,
        /// then always saves the project back, even when nothing was removed.
        /// </summary>
        public void DeleteSimulationsForRun(string exerciseName, string runName, IDialogService dialogService)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;

                var oProject = GetSimulatorProjectUsingGhettoSingletonStudy(dialogService);

                if (oProject != null)
                {
                    // A null result means the run has no latent class groups, so one plain label
                    // is expected. Otherwise one label per group is expected.
                    var latentClassGroupsWithMemberships = GetLatentClassGroupsAndMemberships(runName);

                    var exerciseLabelsForExercise = oProject.ExerciseLabels.Where(label => label.EndsWith($"({exerciseName})"));
                    IEnumerable<string> exerciseLabelsForRunAndExercise = null;
                    if (latentClassGroupsWithMemberships != null)
                    {

                        // Group keys are shifted by one for the label. For example, key 0 of run
                        // "LC1" for exercise "MXD" gives "LC1 - 1 group (MXD)".
                        exerciseLabelsForRunAndExercise = latentClassGroupsWithMemberships.Select(kvp => GetExerciseInfoLabel(exerciseName, runName, kvp.Key + 1));
                    }
                    else
                        exerciseLabelsForRunAndExercise = new List<string>() { GetExerciseInfoLabel(exerciseName, runName) };

                    // Deletion goes ahead only when the number of labels ending in
                    // "(exerciseName)" equals the number of labels expected for this run.
                    if (exerciseLabelsForExercise.Count() == exerciseLabelsForRunAndExercise.Count())
                    {

                        foreach (var exerciseLabel in exerciseLabelsForRunAndExercise)
                        {
                            // Scenario IDs are read before DeleteExerciseForRun removes the
                            // exercise info, so its result rows can still be found.
                            var exerciseInfo = oProject.GetExercise(exerciseLabel);
                            if (exerciseInfo.Scenarios != null)
                            {
                                foreach (var scenario in exerciseInfo.Scenarios)
                                {
                                    RemoveSimulatorResultsForScenario(scenario.ID);
                                }
                            }
                            oProject.DeleteExerciseForRun(exerciseName, exerciseLabel);
                        }
                    }

                    byte[] projectBytes = null;
                    using (var stream = new MemoryStream())
                    {
                        var binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Serialize(stream, oProject);
                        projectBytes = stream.ToArray();
                    }
                    UpdateSimulatorProject(projectBytes);
                }
            }

            m_connection.ReleaseMemory();
        }

        /// <summary>
        /// EXISTS gives 0 or 1. SQLite returns integers as Int64, which is why the scalar is
        /// unboxed to long.
        /// </summary>
        public bool HasSimulatorResults(string scenarioKey, string itemKey)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT EXISTS(SELECT 1 FROM simulator_results WHERE scenario_key=? AND item_key=?)";

                command.Parameters.AddWithValue(null, scenarioKey);
                command.Parameters.AddWithValue(null, itemKey);

                long count = (long)command.ExecuteScalar();
                return count == 1;
            }
        }

        /// <summary>
        /// ExecuteScalar returns null when no row matches, and the cast passes that null through.
        /// Callers can check HasSimulatorResults first.
        /// </summary>
        public byte[] LoadSimulatorResults(string scenarioKey, string itemKey)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT results FROM simulator_results WHERE scenario_key=? AND item_key=?";

                command.Parameters.AddWithValue(null, scenarioKey);
                command.Parameters.AddWithValue(null, itemKey);

                return (byte[])command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The three values are bound by position, so they fill the table's columns in declared
        /// order: scenario key, item key, then the result bytes. The OR REPLACE clause overwrites a
        /// row that collides on a uniqueness constraint.
        /// </summary>
        public void SaveSimulatorResults(string scenarioKey, string itemKey, byte[] results)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                command.CommandText = "INSERT OR REPLACE INTO simulator_results VALUES (?, ?, ?)";

                command.Parameters.AddWithValue(null, scenarioKey);
                command.Parameters.AddWithValue(null, itemKey);
                command.Parameters.AddWithValue(null, results);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only the one scenario and item pair. The private overload below clears every
        /// item of a scenario.
        /// </summary>
        public void RemoveSimulatorResults(string scenarioKey, string itemKey)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM simulator_results WHERE scenario_key=? AND item_key=?";

                command.Parameters.AddWithValue(null, scenarioKey);
                command.Parameters.AddWithValue(null, itemKey);

                command.ExecuteNonQuery();
            }
        }

        private void RemoveSimulatorResultsForScenario(string scenarioKey)
        {
            using (SQLiteCommand command = m_connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM simulator_results WHERE scenario_key=?";

                command.Parameters.AddWithValue(null, scenarioKey);

                command.ExecuteNonQuery();
            }
        }



        #region IDataOwner

        /// <summary>
        /// Places this owner's data in the analysis category.
        /// </summary>
        public DataCategory Category { get { return DataCategory.Analysis; } }

        /// <summary>
        /// Analysis export symbols come from the upload symbols (LoadUploadSymbols).
        /// </summary>
        public ExportSymbol GetExportSymbol(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // This owner supplies export symbols only through the ToExportSymbols delegates set in
            // CreateUploadSymbol.
            throw new NotSupportedException();
        }

        #endregion

        #region IManageExportSymbols
        public IList<ExportSymbol.ValueLabel> GetValueLabels(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string strExportName)
        {
            // No value labels are offered for any export name.
            return null;
        }

        /// <summary>
        /// Always empty, because GetFriendlyItems adds nothing.
        /// </summary>
        IEnumerable<string> IManageExportSymbols.FriendlyItems
        {
            get
            {
                var items = new List<string>();
                GetFriendlyItems(items);
                return items;
            }
        }

        IEnumerable<string> IManageExportSymbols.AllSymbolNames
        {
            get
            {
                var names = new List<string>();
                GetAllSymbolNames(names);
                return names;
            }
        }

        /// <summary>
        /// The symbol-use value is converted through int, which depends on the two enums keeping
        /// the same order. Symbols are collected into a new list and returned.
        /// </summary>
        IEnumerable<UploadSymbol> IManageExportSymbols.LoadUploadSymbols(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, SymbolUsageContext enumType,
            IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            // SymbolUsageContext lists the same uses in the same order as ESymbolUse.
            var symbols = new List<UploadSymbol>();
            LoadUploadSymbols(symbols, new CoReportProgress(), (ESymbolUse.Enum)(int)enumType);
            return symbols;
        }

        public void GetFriendlyItems(List<string> oItems)
        {
        }

        /// <summary>
        /// Adds upload symbols for every run that has utilities. The order of additions is the
        /// order of the symbols in oSymbolTable. Nothing is added when the use is ANALYSIS.
        /// </summary>
        public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
        {
            if (enumType == ESymbolUse.Enum.ANALYSIS)
            {

                return;
            }

            if (ActiveRespondentsDataTable.HasAnyRunsWithUtilities(false))
            {
                //conjoint utilities
                var utilityRuns = ActiveRespondentsDataTable.GetUtilityRuns(true, true);

                if (utilityRuns != null)
                {

                    // With a single run, the run-name label part gets arguments 0 and 1 instead of
                    // 10 and 3.
                    var onlyOneUtilityRunFound = (utilityRuns.Count() == 1);
                    foreach (var utilityRun in utilityRuns)
                    {
                        var runName = utilityRun.RunName;
                        // MaxDiff runs export scores. Every other exercise type goes to the else
                        // branch, which exports conjoint utilities and importances.
                        if (utilityRun.Exercise.ExerciseType == ExerciseType.MXD)
                        {
                            //maxdiff
                            if (utilityRun.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
                            {
                                // For each group, the scores come first, one symbol per rescaling.
                                // A membership symbol follows only when the group's value is true.
                                foreach (var latentClassGroup in ActiveRespondentsDataTable.GetLatentClassGroupsAndMemberships(utilityRun.RunName))
                                {
                                    //name sheet
                                    LabelBuilder labelBuilder = new LabelBuilder();
                                    labelBuilder.Parts.Add(new LabelPart(runName, onlyOneUtilityRunFound ? 0 : 10, onlyOneUtilityRunFound ? 1 : 3));
                                    var lClassGroupPart = $"{latentClassGroup.Key}group";
                                    labelBuilder.Parts.Add(new LabelPart(lClassGroupPart, lClassGroupPart.Length, 4));

                                    const string strScores = "Scores";

                                    // Clones keep the shared run and group parts intact while each
                                    // output appends its own final part.
                                    LabelBuilder labelBuilderScores = labelBuilder.Clone();
                                    labelBuilderScores.Parts.Add(new LabelPart(strScores, strScores.Length, 4));


                                    // Adds three symbols, one per MaxDiff rescaling, each labelled
                                    // with its scaling suffix.
                                    AddColumnsAllRescalingMethods(oSymbolTable,
                                            AnalysisExportOption.MaxDiffScores,
                                            enumType,
                                            utilityRun,
                                            latentClassGroup.Key,
                                            labelBuilderScores);

                                    if (latentClassGroup.Value) // are there memberships - 
                                    {
                                        const string strMemberships = "Membership";

                                        labelBuilderScores = labelBuilder.Clone();
                                        labelBuilderScores.Parts.Add(new LabelPart(strMemberships, strMemberships.Length, 4));

                                        // A null scaling adds no suffix, so the label ends in
                                        // "Membership".
                                        oSymbolTable.Add(CreateUploadSymbol(enumType,
                                            labelBuilderScores,
                                            AnalysisExportOption.MaxDiffLClassGroupMemberships,
                                            utilityRun,
                                            null,
                                            latentClassGroup.Key
                                        )
                                        );
                                    }
                                }
                            }
                            else
                            {
                                // Without latent classes there is no group part, and the group
                                // argument is -1.
                                LabelBuilder labelBuilder = new LabelBuilder();
                                labelBuilder.Parts.Add(new LabelPart(runName, onlyOneUtilityRunFound ? 0 : 10, onlyOneUtilityRunFound ? 1 : 3));

                                const string strScores = "Scores";
                                labelBuilder.Parts.Add(new LabelPart(strScores, strScores.Length, 4));

                                AddColumnsAllRescalingMethods(oSymbolTable,
                                        AnalysisExportOption.MaxDiffScores,
                                        enumType,
                                        utilityRun,
                                        -1,
                                        labelBuilder);
                            }
                        }
                        else
                        {
                            if (utilityRun.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.CBC_LATENTCLASS)
                            {
                                // For a latent class conjoint run with two groups, both with
                                // memberships and with importances available, each group adds two
                                // utility symbols, one importance symbol and one membership
                                // symbol, giving eight in total.
                                foreach (var latentClassGroup in GetLatentClassGroupsAndMemberships(utilityRun.RunName))
                                {
                                    //name sheet
                                    LabelBuilder labelBuilder = new LabelBuilder();
                                    labelBuilder.Parts.Add(new LabelPart(runName, onlyOneUtilityRunFound ? 0 : 10, onlyOneUtilityRunFound ? 1 : 3));
                                    var strLClassGroup = $"{latentClassGroup.Key}group";
                                    labelBuilder.Parts.Add(new LabelPart(strLClassGroup, strLClassGroup.Length, 4));

                                    const string utilitiesStr = "Utilities";

                                    LabelBuilder labelBuilderUtility = labelBuilder.Clone();
                                    labelBuilderUtility.Parts.Add(new LabelPart(utilitiesStr, utilitiesStr.Length, 4));

                                    AddColumnsAllRescalingMethods(oSymbolTable,
                                            AnalysisExportOption.ConjointUtilities,
                                            enumType,
                                            utilityRun,
                                            latentClassGroup.Key,
                                            labelBuilderUtility);

                                    //add importances here - to the right

                                    if (HasImportances(utilityRun.RunName))
                                    {
                                        const string importancesStr = "Importances";
                                        labelBuilderUtility = labelBuilder.Clone();
                                        labelBuilderUtility.Parts.Add(new LabelPart(importancesStr, importancesStr.Length, 4));

                                        oSymbolTable.Add(CreateUploadSymbol(enumType,
                                                labelBuilderUtility,
                                                AnalysisExportOption.ConjointImportances,
                                                utilityRun,
                                                null,
                                                latentClassGroup.Key));
                                    }

                                    if (latentClassGroup.Value) // are there memberships - 
                                    {
                                        const string membershipStr = "Membership";

                                        labelBuilderUtility = labelBuilder.Clone();
                                        labelBuilderUtility.Parts.Add(new LabelPart(membershipStr, membershipStr.Length, 4));

                                        oSymbolTable.Add(CreateUploadSymbol(enumType,
                                                                    labelBuilderUtility,
                                                                    AnalysisExportOption.ConjointLClassGroupMemberships,
                                                                    utilityRun,
                                                                    null,
                                                                    latentClassGroup.Key));
                                    }
                                }
                            }
                            else
                            {
                                LabelBuilder labelBuilder = new LabelBuilder();
                                labelBuilder.Parts.Add(new LabelPart(runName, onlyOneUtilityRunFound ? 0 : 10, onlyOneUtilityRunFound ? 1 : 3));

                                const string strUtilities = "Utilities";

                                var labelBuilderUtility = labelBuilder.Clone();
                                labelBuilderUtility.Parts.Add(new LabelPart(strUtilities, strUtilities.Length, 4));

                                AddColumnsAllRescalingMethods(oSymbolTable,
                                        AnalysisExportOption.ConjointUtilities,
                                        enumType,
                                        utilityRun,
                                        -1,
                                        labelBuilderUtility);

                                //add importances here - to the right

                                if (HasImportances(utilityRun.RunName))
                                {
                                    const string importancesStr = "Importances";
                                    labelBuilderUtility = labelBuilder.Clone();
                                    labelBuilderUtility.Parts.Add(new LabelPart(importancesStr, importancesStr.Length, 4));


                                    // The group argument is left at its default of -1, the same as
                                    // for the non-latent utilities above.
                                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderUtility, AnalysisExportOption.ConjointImportances, utilityRun, null)
                                        );
                                }
                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Adds one symbol per rescaling method for the run's output. MaxDiff runs get three, and
        /// the anchored set is used when direct or indirect anchoring was used in the analysis.
        /// Other runs get Raw and ZeroCentered.
        /// </summary>
        private void AddColumnsAllRescalingMethods(IList<UploadSymbol> oSymbolTable, AnalysisExportOption anaOption, ESymbolUse.Enum enumType, UtilityRunModel run, int lclassGroup, LabelBuilder labelBuilder)
        {
            if (run.Exercise.ExerciseType == ExerciseType.MXD)
            {
                // The cast throws InvalidCastException if a MaxDiff exercise holds a different
                // analysis type.
                var maxDiffAna = (CMaxDiffExerciseAna)run.Exercise.ExerciseAna;
                if (maxDiffAna.UseDirectLogicInAnalysis || maxDiffAna.UseIndirectInAnalysis)
                {
                    // A fresh clone is needed for each symbol, because CreateUploadSymbol appends
                    // the scaling suffix to the builder it receives and keeps that builder in its
                    // args. Reusing one builder would stack the suffixes.
                    var labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffAnchoredUtilityConversionType.RAW, lclassGroup));
                    labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffAnchoredUtilityConversionType.INTERVAL, lclassGroup));
                    labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffAnchoredUtilityConversionType.PROBABILITY_SCALED, lclassGroup));
                }
                else
                {

                    var labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED, lclassGroup));
                    labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED_INTERVAL, lclassGroup));
                    labelBuilderCopy = labelBuilder.Clone();
                    oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                                run, MaxDiffNotAnchoredUtilityConversionType.PROBABILITY_SCALED, lclassGroup));
                }
            }
            else
            {
                var labelBuilderCopy = labelBuilder.Clone();
                oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                          run, ConjointUtilityScalingMethod.Raw, lclassGroup));
                labelBuilderCopy = labelBuilder.Clone();
                oSymbolTable.Add(CreateUploadSymbol(enumType, labelBuilderCopy, anaOption,
                          run, ConjointUtilityScalingMethod.ZeroCentered, lclassGroup));
            }


        }

        /// <summary>
        /// The name comes from the label parts plus an optional scaling suffix. The run and the
        /// logit flag are captured in the ToExportSymbols delegate, so export work is deferred
        /// until that delegate is called.
        /// </summary>
        private UploadSymbol CreateUploadSymbol(ESymbolUse.Enum enumType, LabelBuilder labelBuilder, AnalysisExportOption exportOption, UtilityRunModel run, object scaling, int lclassGroup = -1)
        {
            // Computed once here, so the delegate uses the analysis option in effect when the
            // symbol was created.
            var bIsLogitRun = run.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.CBC_LOGIT || run.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.MAXDIFF_LOGIT;

            if (scaling != null)
            {
                var strScalingSuffix =
                GetScalingSuffix(scaling);

                // This changes the caller's builder. That is why callers pass a clone.
                labelBuilder.Parts.Add(new LabelPart(strScalingSuffix, strScalingSuffix.Length, 3));
            }

            // int.MaxValue is passed as the first argument, so every part is joined into the full
            // name.
            var fullName = labelBuilder.GetString(int.MaxValue, false);
            return new UploadSymbol()
            {
                Name = fullName,
                SymbolUse = (SymbolUsageContext)(int)enumType,
                Owner = this,
                ToExportSymbolArgs = new object[] { exportOption, labelBuilder, run, lclassGroup, scaling },
                ToExportSymbols = (job, map, args) => GetExportSymbolsForUtilityRun(bIsLogitRun, run, job, map, args)
            };
        }


        /// <summary>
        /// MaxDiff scalings use their enum descriptions. Any other value must unbox as
        /// ConjointUtilityScalingMethod, or the cast throws InvalidCastException.
        /// </summary>
        private string GetScalingSuffix(object scaling)
        {
            if (scaling is MaxDiffAnchoredUtilityConversionType anchored)
            {
                return anchored.ToDescription();
            }

            if (scaling is MaxDiffNotAnchoredUtilityConversionType notAnchored)
            {
                return notAnchored.ToDescription();
            }

            switch ((ConjointUtilityScalingMethod)scaling)
            {
                case ConjointUtilityScalingMethod.Raw:
                    return "Raw";
                case ConjointUtilityScalingMethod.ZeroCentered:
                    return "Zero-centered";
                // AddColumnsAllRescalingMethods produces only Raw and ZeroCentered, so these four
                // methods get a placeholder suffix.
                case ConjointUtilityScalingMethod.ZeroCenterNormalized:
                case ConjointUtilityScalingMethod.LogLikelihoodDiag:
                case ConjointUtilityScalingMethod.LogLikelihoodNormalized:
                case ConjointUtilityScalingMethod.TermsCenterRescale:
                    return "Shouldn't show up";
                default:
                    // A value outside the enum's named members throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion //IManageExportSymbols
    }
}
