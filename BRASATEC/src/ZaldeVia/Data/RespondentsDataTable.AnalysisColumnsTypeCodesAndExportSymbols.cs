/*
 * Describes the analysis outputs of saved utility runs in three forms: DataColumn lists for the
 * respondent sheet, export symbols whose callbacks fill one value per exported record, and
 * conjoint exercise infos that carry a run's utilities into an export. Column and symbol names are
 * built by adding one part per column to a clone of a LabelBuilder that holds the run name and,
 * for latent class runs, the group. Per-respondent values come from the analysis_utility_run_data
 * table through GetUtilitiesByRespNum on the instance's m_connection, and each export callback
 * calls it once per value. The nested VariableType and DataType classes map the integer codes
 * stored for variables to nullability, read-only state, .NET types and display names.
 */
using FarPoint.Win.Spread.Model;
using LighthouseStudio.Core;
using LighthouseStudio.Core.Properties;
using LighthouseStudio.Core.SerializationHelpers;
using BRASATEC.Analysis;
using BRASATEC.Analysis.Simulation.Conjoint;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.MaxDiff;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using HtmlAgilityPack;
using System.Security.Policy;
using System.ComponentModel.Design.Serialization;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Analysis.Simulation;
using LighthouseUtilityRecord = BRASATEC.ZaldeVia.UtilityClasses.LighthouseUtilityRecord;


namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// RespondentDataTable Inherits from FarPoint BaseSheetDataModel.
    /// This table is mainly used for loading data from respdata table and display in a spreadsheet control.
    /// </summary>
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        /// <summary>
        /// Returns the columns in run order. Within a run, each latent class group adds its score
        /// or utility columns first, then importances, then membership. Setting
        /// onlyGroupMemberships keeps only the membership columns. When no run has utilities, or
        /// GetUtilityRuns returns null, the result is an empty list rather than null. For example,
        /// a run "HB" with group 3 and saved memberships gets a membership column built from the
        /// parts "HB", "3group" and "Membership", joined by LabelBuilder.GetString.
        /// </summary>
        public List<DataColumn> GenerateAnalysisColumnNames(bool onlyGroupMemberships = false)
        {
            var analysisColumns = new List<DataColumn>();
            if (ActiveRespondentsDataTable.HasAnyRunsWithUtilities(false))
            {
                var utilityRuns = ActiveRespondentsDataTable.GetUtilityRuns(true, true);
                if (utilityRuns != null)
                {
                    // The run-name part gets different LabelPart arguments when this is the only
                    // run with utilities. The same test is repeated in all four branches below.
                    var onlyOneRunWithUtilties = utilityRuns.Count() == 1;
                    foreach (var utilityRunModel in utilityRuns)
                    {
                        var runName = utilityRunModel.RunName;

                        // MaxDiff runs get score columns rescaled by the MaxDiff options. Every
                        // other exercise type falls to the conjoint branch, which has utilities
                        // and importances.
                        if (utilityRunModel.Exercise.ExerciseType == ExerciseType.MXD)
                        {
                            if (utilityRunModel.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.MAXDIFF_LATENTCLASS)
                            {
                                // Each entry pairs a latent class group with whether memberships
                                // were saved for it. The key becomes the "<key>group" label part,
                                // so group 2 reads "2group".
                                foreach (var groupAndHasMembershipSave in ActiveRespondentsDataTable.GetLatentClassGroupsAndMemberships(utilityRunModel.RunName))
                                {
                                    var labelBuilder = new LabelBuilder();
                                    labelBuilder.Parts.Add(new LabelPart(runName, onlyOneRunWithUtilties ? 0 : 10, onlyOneRunWithUtilties ? 1 : 3));

                                    var groupLabel = $"{groupAndHasMembershipSave.Key}group";
                                    labelBuilder.Parts.Add(new LabelPart(groupLabel, groupLabel.Length, 4));

                                    // The score columns extend a clone. That leaves labelBuilder
                                    // holding only the run and group parts, so the membership
                                    // label below can start again from it.
                                    var groupLabelBuilder = labelBuilder.Clone();
                                    if (!onlyGroupMemberships)
                                    {
                                        var scoresLabel = "Scores";
                                        groupLabelBuilder.Parts.Add(new LabelPart(scoresLabel, scoresLabel.Length, 4));
                                        
                                        analysisColumns.AddRange(GetMaxDiffRescalingOptionColumns(groupLabelBuilder, utilityRunModel.Exercise.ExerciseAna));
                                    }
                                    // A membership column exists only for groups whose memberships
                                    // were saved, and it is added even when onlyGroupMemberships
                                    // is false.
                                    if (groupAndHasMembershipSave.Value)
                                    {
                                        var membershipLabel = "Membership";
                                        // Recloning drops the "Scores" part added above, so the
                                        // membership label is built from run, group and Membership
                                        // only.
                                        groupLabelBuilder = labelBuilder.Clone();
                                        groupLabelBuilder.Parts.Add(new LabelPart(membershipLabel, membershipLabel.Length, 4));
                                        // Membership columns are typed int, while score, utility
                                        // and importance columns are double. Every name in this
                                        // method comes from GetString(int.MaxValue, false).
                                        analysisColumns.Add(new DataColumn(groupLabelBuilder.GetString(int.MaxValue, false), typeof(int)));
                                    }
                                }
                            }
                            else
                            {
                                // Without latent classes a MaxDiff run has only score columns, so
                                // a memberships-only request adds nothing for it.
                                if (!onlyGroupMemberships)
                                {
                                    var scoresLabelBuilder = new LabelBuilder();
                                    scoresLabelBuilder.Parts.Add(new LabelPart(runName, onlyOneRunWithUtilties ? 0 : 10, onlyOneRunWithUtilties ? 1 : 3));
                                    var scoresLabel = "Scores";
                                    scoresLabelBuilder.Parts.Add(new LabelPart(scoresLabel, scoresLabel.Length, 4));

                                    analysisColumns.AddRange(GetMaxDiffRescalingOptionColumns(scoresLabelBuilder, utilityRunModel.Exercise.ExerciseAna));
                                }
                            }
                        }
                        else
                        {
                            // CBC latent class runs follow the same shape as the MaxDiff latent
                            // class branch, with Utilities in place of Scores and an optional
                            // Importances column per group.
                            if (utilityRunModel.Exercise.SelectedAnalysisOption == AnalysisSettingsEnum.CBC_LATENTCLASS)
                            {
                                foreach (var groupAndHasMembershipSave in ActiveRespondentsDataTable.GetLatentClassGroupsAndMemberships(utilityRunModel.RunName))
                                {
                                    var labelBuilder = new LabelBuilder();
                                    labelBuilder.Parts.Add(new LabelPart(runName, onlyOneRunWithUtilties ? 0 : 10, onlyOneRunWithUtilties ? 1 : 3));
                                    var groupLabel = $"{groupAndHasMembershipSave.Key}group";
                                    labelBuilder.Parts.Add(new LabelPart(groupLabel, groupLabel.Length, 4));

                                    var groupLabelBuilder = labelBuilder.Clone();
                                    if (!onlyGroupMemberships)
                                    {
                                        var utilitiesLabel = "Utilities";
                                        groupLabelBuilder.Parts.Add(new LabelPart(utilitiesLabel, utilitiesLabel.Length, 4));

                                        analysisColumns.AddRange(GetConjointRescalingOptionColumns(groupLabelBuilder));
                                        
                                        // Importances are added only when HasImportances reports
                                        // them for this run. The label restarts from the run and
                                        // group prefix, so it does not carry the Utilities part.
                                        if (this.HasImportances(utilityRunModel.RunName))
                                        {
                                            var importancesLabel = "Importances";
                                            groupLabelBuilder = labelBuilder.Clone();
                                            groupLabelBuilder.Parts.Add(new LabelPart(importancesLabel, importancesLabel.Length, 4));

                                            analysisColumns.Add(new DataColumn(groupLabelBuilder.GetString(int.MaxValue, false), typeof(double)));
                                        }
                                    }

                                    if (groupAndHasMembershipSave.Value)
                                    {
                                        var membershipLabel = "Membership";
                                        groupLabelBuilder = labelBuilder.Clone();
                                        groupLabelBuilder.Parts.Add(new LabelPart(membershipLabel, membershipLabel.Length, 4));
                                        analysisColumns.Add(new DataColumn(groupLabelBuilder.GetString(int.MaxValue, false), typeof(int)));
                                    }
                                }
                            }
                            else
                            {
                                // Any other conjoint analysis has no groups. One prefix holding
                                // only the run name feeds both the utilities and the importances
                                // columns, and no membership column is produced, so a
                                // memberships-only request adds nothing here.
                                var labelBuilder = new LabelBuilder();
                                labelBuilder.Parts.Add(new LabelPart(runName, onlyOneRunWithUtilties ? 0 : 10, onlyOneRunWithUtilties ? 1 : 3));

                                var groupLabelBuilder = labelBuilder.Clone();
                                if (!onlyGroupMemberships)
                                {
                                    var utilitiesLabel = "Utilities";
                                    groupLabelBuilder.Parts.Add(new LabelPart(utilitiesLabel, utilitiesLabel.Length, 4));

                                    analysisColumns.AddRange(GetConjointRescalingOptionColumns(groupLabelBuilder));

                                    if (this.HasImportances(utilityRunModel.RunName))
                                    {
                                        var importancesLabel = "Importances";
                                        groupLabelBuilder = labelBuilder.Clone();
                                        groupLabelBuilder.Parts.Add(new LabelPart(importancesLabel, importancesLabel.Length, 4));
                                        analysisColumns.Add(new DataColumn(groupLabelBuilder.GetString(int.MaxValue, false), typeof(double)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Callers can rely on a list even when nothing was found.
            return analysisColumns;
        }

        /// <summary>
        /// Produces exactly two double columns, the prefix plus "Raw" and the prefix plus
        /// "Zero-centered", in that order. Each suffix is added to its own clone of the incoming
        /// prefix.
        /// </summary>
        IEnumerable<DataColumn> GetConjointRescalingOptionColumns(LabelBuilder labelBuilder)
        {
            List<DataColumn> conjointRescalingOptionColumns = new List<DataColumn>();
            var labelBuilderClone = labelBuilder.Clone();
            var scalingLabel = "Raw";
            labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
            conjointRescalingOptionColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
            labelBuilderClone = labelBuilder.Clone();
            scalingLabel = "Zero-centered";
            labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
            conjointRescalingOptionColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
            return conjointRescalingOptionColumns;
        }

        /// <summary>
        /// Produces three double columns whose suffixes are the ToDescription texts of MaxDiff
        /// conversion types. The cast throws InvalidCastException when exerciseAna is not a
        /// CMaxDiffExerciseAna, so only the analysis of a MaxDiff exercise may be passed.
        /// </summary>
        IEnumerable<DataColumn> GetMaxDiffRescalingOptionColumns(LabelBuilder labelBuilder, IExerciseAna exerciseAna)
        {
            List<DataColumn> maxDiffRescalingColumns = new List<DataColumn>();
            CMaxDiffExerciseAna exerciseAnalysis = (CMaxDiffExerciseAna)exerciseAna;
            // Direct or indirect anchoring selects the anchored types RAW, INTERVAL and
            // PROBABILITY_SCALED. Otherwise the unanchored types ZERO_CENTERED,
            // ZERO_CENTERED_INTERVAL and PROBABILITY_SCALED are used. Either way exactly three
            // columns result, in the listed order.
            if (exerciseAnalysis.UseDirectLogicInAnalysis || exerciseAnalysis.UseIndirectInAnalysis)
            {
                var labelBuilderClone = labelBuilder.Clone();
                var scalingLabel = EnumerationExtensions.ToDescription(MaxDiffAnchoredUtilityConversionType.RAW);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
                labelBuilderClone = labelBuilder.Clone();
                scalingLabel = EnumerationExtensions.ToDescription(MaxDiffAnchoredUtilityConversionType.INTERVAL);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
                labelBuilderClone = labelBuilder.Clone();
                scalingLabel = EnumerationExtensions.ToDescription(MaxDiffAnchoredUtilityConversionType.PROBABILITY_SCALED);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
            }
            else
            {
                var labelBuilderClone = labelBuilder.Clone();
                var scalingLabel = EnumerationExtensions.ToDescription(MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
                labelBuilderClone = labelBuilder.Clone();
                scalingLabel = EnumerationExtensions.ToDescription(MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED_INTERVAL);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
                labelBuilderClone = labelBuilder.Clone();
                scalingLabel = EnumerationExtensions.ToDescription(MaxDiffNotAnchoredUtilityConversionType.PROBABILITY_SCALED);
                labelBuilderClone.Parts.Add(new LabelPart(scalingLabel, scalingLabel.Length, 3));
                maxDiffRescalingColumns.Add(new DataColumn(labelBuilderClone.GetString(int.MaxValue, false), typeof(double)));
            }
            return maxDiffRescalingColumns;
        }

        /// <summary>
        /// Reads one respondent's stored row for a run, optionally limited to one latent class
        /// group, where -1 means no group filter. Returns null when no row matches. If several rows
        /// match, each one replaces the previous record, so the last row read is returned.
        /// </summary>
        private LighthouseUtilityRecord GetUtilitiesByRespNum(string strRunName, string respNum, int latentClassGroupNumber = -1)
        {
            // The statement uses positional ? parameters, so parameters must be added in the order
            // the placeholders appear: run_id, then lclass_group when filtering, then resp_id.
            string respondentFilter = " AND resp_id=? ";
            LighthouseUtilityRecord utilityRecord = null;
            using (SQLiteCommand cmd = this.m_connection.CreateCommand())
            {
                bool filterByLatentClassGroup = latentClassGroupNumber != -1;
                string latentClassGroupFilter = "";
                int runId = GetRunIdFromRunName(strRunName);
                // Slot 0 is reserved for run_id here and gets its value only after the text is
                // built. Adding it first keeps it bound to the first placeholder.
                cmd.Parameters.Add(null, DbType.Int64);

                if (filterByLatentClassGroup)
                {
                    latentClassGroupFilter = " AND lclass_group=?";
                    // With a group filter the group value sits at index 1, between run_id and
                    // resp_id.
                    cmd.Parameters.Add(null, DbType.Int64);
                    cmd.Parameters[1].Value = latentClassGroupNumber;
                }

                cmd.Parameters.Add(null, DbType.String);
                // resp_id is always the last parameter, at index 1 or 2 depending on the group
                // filter, which matches respondentFilter at the end of the text.
                cmd.Parameters[cmd.Parameters.Count - 1].Value = respNum;
                cmd.CommandText = "SELECT * FROM analysis_utility_run_data WHERE run_id=?" + latentClassGroupFilter + respondentFilter;

                cmd.Parameters[0].Value = runId;

                using (SQLiteDataReader sqlreader = cmd.ExecuteReader())
                {
                    // The membership column's ordinal is looked up once, before any row is read,
                    // and reused for each row.
                    var membershipOrdinal = sqlreader.GetOrdinal("lclass_group_membership");
                    bool hasMembershipValues = true;

                    while (sqlreader.Read())
                    {
                        string respId = (string)sqlreader["resp_id"];
                        // Fit and weight are stored as text and converted by
                        // NumericHelpers.StringToDouble.
                        double fit = NumericHelpers.StringToDouble((string)sqlreader["fit"], true);
                        double weight = NumericHelpers.StringToDouble((string)sqlreader["weight"], true);
                        // Utilities are stored as numbers separated by single spaces, so "0.5 -1.2
                        // 0.7" becomes {0.5, -1.2, 0.7}. Each piece goes through
                        // NumericHelpers.StringToDouble.
                        double[] utilities = ((string)sqlreader["utilities"]).Split(' ').Select(v => NumericHelpers.StringToDouble(v, true)).ToArray();
                        // A NULL importances value is not a string, so the as-cast gives null and
                        // Importances stays null rather than becoming an empty array.
                        string importancesString = sqlreader["importances"] as string;
                        double[] importances = importancesString?.Split(' ').Select(v => NumericHelpers.StringToDouble(v, true)).ToArray();
                        // -1 is what membership keeps when the column is NULL.
                        int membership = -1;
                        // Once a NULL membership has been seen, hasMembershipValues stays false.
                        // Later rows in the same read then also report -1, even if their column
                        // holds a value.
                        if (hasMembershipValues)
                        {
                            if (sqlreader.IsDBNull(membershipOrdinal))
                            {
                                hasMembershipValues = false;
                            }
                        }
                        if(hasMembershipValues)
                        {
                            membership = sqlreader.GetInt32(membershipOrdinal);
                        }
                        // ID takes the requested respNum and LatentClassGroupNumber takes the
                        // argument, so an unfiltered lookup reports -1 as its group.
                        utilityRecord = new LighthouseUtilityRecord
                        {
                            ID = respNum,
                            Fit = fit,
                            Weight = weight,
                            Utilities = utilities,
                            Importances = importances,
                            LatentClassGroupNumber = latentClassGroupNumber,
                            LatentClassGroupMembership = membership,
                        };
                    }
                }
            }
            return utilityRecord;
        }

        public void GetAllSymbolNames(List<string> oNames)
        {
        }
        /// <summary>
        /// Maps every latent class membership stored for one respondent, across all runs, to a key
        /// made of run name and group. For example, run "HB" with lclass_group 3 and membership 2
        /// yields "HB_3group_Membership" mapped to "2". The query excludes rows whose membership is
        /// NULL. Dictionary.Add throws ArgumentException if two rows produce the same key.
        /// </summary>
        public Dictionary<string, string> GetGroupMemberships(string respId)
        {
            var groupMemberships = new Dictionary<string, string>();
            using (SQLiteCommand cmd = this.m_connection.CreateCommand())
            {
                cmd.CommandText = "SELECT R.run_name, D.lclass_group, D.lclass_group_membership FROM analysis_utility_run_data"
                    + " AS D INNER JOIN analysis_utility_runs AS R ON D.run_id=R.run_id WHERE D.resp_id=? and D.lclass_group_membership IS NOT NULL";
                cmd.Parameters.AddWithValue(null, respId);

                using (SQLiteDataReader sqlreader = cmd.ExecuteReader())
                {
                    while (sqlreader.Read())
                    {
                        // System.Data.SQLite returns INTEGER columns boxed as long, so each value
                        // is unboxed to long before it is narrowed to int.
                        int group = (int)((long)sqlreader["lclass_group"]);
                        int membership = (int)((long)sqlreader["lclass_group_membership"]);
                        string runName = (string)sqlreader["run_name"];
                        groupMemberships.Add(string.Format("{0}_{1}group_Membership", runName, group), membership.ToString());
                    }
                }
            }
            // A respondent with no stored memberships gets an empty dictionary.
            return groupMemberships;
        }

        static readonly LighthouseToCoreBinder LighthouseToCoreBinder = new LighthouseToCoreBinder();
        /// <summary>
        /// Builds the exercise infos exported for one run, each paired with exportOptions.exName.
        /// For CBC latent class it creates one info per value from MinGroups to MaxGroups
        /// inclusive: 2 to 4 gives three infos, for 2, 3 and 4, and a minimum above the maximum
        /// gives none. Otherwise it creates a single info with group -1, meaning no group filter.
        /// </summary>
        private static List<ValueTuple<string, ConjointExerciseInfo>> CreateConjointExerciseInfos(ref ConjExportOptionsInfo exportOptions)
        {
            List<ValueTuple<string, ConjointExerciseInfo>> result = new List<ValueTuple<string, ConjointExerciseInfo>>();
            if (exportOptions.isCbcLatentClass)
            {
                // The cast assumes the view model's analysis is a CCbcExerciseAna whenever
                // isCbcLatentClass is set, and throws InvalidCastException otherwise.
                CCbcExerciseAna cCbcExerciseAna = (CCbcExerciseAna)exportOptions.exerciseAnaViewModel.ExerciseAna;
                int minGroups = (int)cCbcExerciseAna.LatentClassSettings.MinGroups;
                int maxGroups = (int)cCbcExerciseAna.LatentClassSettings.MaxGroups;
                // The group settings are cast to int, and the loop value is passed on as the
                // latent class group number.
                for (int latentClassGroupNumber = minGroups; latentClassGroupNumber <= maxGroups; latentClassGroupNumber++)
                {
                    result.Add(new ValueTuple<string, ConjointExerciseInfo>(exportOptions.exName, CreateSingleConjointExerciseInfo(latentClassGroupNumber, ref exportOptions)));
                }
            }
            else
            {
                result.Add(new ValueTuple<string, ConjointExerciseInfo>(exportOptions.exName, CreateSingleConjointExerciseInfo(-1, ref exportOptions)));
            }
            return result;
        }

        /// <summary>
        /// Reuses a serialized info whose ExerciseLabel matches the label built from the exercise,
        /// run and group. Otherwise it creates a new info from a clone of the exercise.
        /// SingleOrDefault throws if two serialized infos share the same label. Either way the
        /// info gets a utility manager holding the run's (group's) utilities, limited when bLimit5
        /// is set.
        /// </summary>
        private static ConjointExerciseInfo CreateSingleConjointExerciseInfo(int latentClassGroupNumber, ref ConjExportOptionsInfo exportOptions)
        {
            // The label combines exercise, run and group, so each latent class group has its own
            // label to match against the serialized infos.
            string exerciseInfoLabel = GetExerciseInfoLabel(exportOptions.exName, exportOptions.runName, latentClassGroupNumber);
            object serializedInfo = exportOptions.serializedProjects.SingleOrDefault((IConjointExerciseInfo p) => p.ExerciseLabel == exerciseInfoLabel);
            ConjointExerciseInfo result;
            // A label match that is some other IConjointExerciseInfo type also fails this pattern
            // and gets a new info, just as when nothing matches.
            if (!(serializedInfo is ConjointExerciseInfo conjointExerciseInfo))
            {
                AttributeModel attributeModel = (AttributeModel)exportOptions.exerciseAnaViewModel.ExerciseAna.GetAttributeModel(true);
                // The price info is read from a clone of the exercise rather than from the
                // exercise itself. The attribute model comes from the view model's analysis with
                // the same true argument used elsewhere in this class.
                IExercise exercise = (IExercise)((ICloneable)exportOptions.exercise).Clone();
                // NoneParameter is set from whether the completed run contained a None parameter.
                result = new ConjointExerciseInfo { ExerciseLabel = exerciseInfoLabel, AttributeInfo = attributeModel, NoneParameter = exportOptions.utilityRunViewModel.CompletedRunContainedNoneParameter, ReadOnlyConditionalPriceInfo = exercise.ReadOnlyConditionalPriceInfo, ConditionalPriceInfo = exercise.ConditionalPriceInfo };
            }
            else
            {
                result = conjointExerciseInfo;
            }

            // Important for updating it with potentially a limit 5 version if the run was tagged for limiting based on participation later on.
            var utilityManager = new UtilityRunManager();
            // GetAwaiter().GetResult() blocks until AddRunAsync finishes and rethrows its
            // exception directly rather than inside an AggregateException. The run is looked up by
            // name, and bLimit5 and the group number (-1 for non-latent runs) are passed to
            // GetDataProvider.
            utilityManager.AddRunAsync(exerciseInfoLabel, ActiveRespondentsDataTable.GetDataProvider(ActiveRespondentsDataTable.GetUtilityRun(exportOptions.runName), exportOptions.bLimit5, true, latentClassGroupNumber), System.Threading.CancellationToken.None).GetAwaiter().GetResult();
            result.UtilityManager = utilityManager;
            return result;
        }

        /// <summary>
        /// Finds the first stored attribute set for which ContainsAll reports true against
        /// participatingattributes, and returns that set's tuple arrays and values. If several sets
        /// match, the dictionary's enumeration order decides which one wins. With no match,
        /// including an empty dictionary, it returns false and both outputs are null.
        /// </summary>
        internal static bool TryGetSortedPermutation(Dictionary<int[], ValueTuple<int[][], double[]>> participatingAttsSet, int[] participatingattributes, out double[] oldValues, out int[][] tuples)
        {
            oldValues = null;
            tuples = null;
            // Keys are copied into a list before the loop.
            foreach (int[] attributeSet in participatingAttsSet.Keys.ToList<int[]>())
            {
                if (attributeSet.ContainsAll(participatingattributes))
                {
                    ValueTuple<int[][], double[]> permutation = participatingAttsSet[attributeSet];
                    tuples = permutation.Item1;
                    oldValues = permutation.Item2;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Class that holds variable type values.
        /// </summary>
        public static class VariableType
        {
            /// <summary>
            /// Collected
            /// </summary>
            public const int Collected = 0;

            /// <summary>
            /// Auto Field
            /// </summary>
            public const int AutoField = 1;

            /// <summary>
            /// Merged Field
            /// </summary>
            public const int Merged = 2;

            /// <summary>
            /// Auto Segment
            /// </summary>
            public const int Segment = 3;

            /// <summary>
            /// Weight. Special type of segment.
            /// </summary>
            public const int Weight = 4;

            /// <summary>
            /// Only AutoField (1) columns reject DBNull. Collected, Merged, Segment, Weight and any
            /// unknown code allow it.
            /// </summary>
            public static bool AllowDBNull(long variableType)
            {
                if (variableType == AutoField)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// AutoField, Segment and Weight are read-only. Collected, Merged and any other code,
            /// including unknown ones, return false.
            /// </summary>
            public static bool ReadOnly(long variableType)
            {
                if (variableType == AutoField || variableType == Segment || variableType == Weight)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Class that holds data types of both sql and .net nature.
        /// Definitions:
        /// NULL - The Null valueis different from the empty value or a zero-length string (i.e. "" or null). A Null value is one that is undefined.
        /// INTEGER - The value is a signed integer 1, 2, 3, 4, 6, or 8 on byte boundaries.  (autoincrement fields use 8 bytes)
        /// REAL - The value is a floating point, stored as an 8-byte IEEE floating-point number.
        /// DECIMAL - The decimal value is stored in 16 bytes. 28-29 significant number (stored as MoneyFormat is needed)
        /// TEXT - The value is a text string, stored using the database encoding (UTF-8, UTF-16BE or UTF-16LE).
        /// BLOB - The value is a BLOB of data, stored exactly as it was input.
        /// </summary>
        public static class DataType
        {
            /// <summary>
            /// One byte
            /// </summary>
            public const int Byte = 1;

            /// <summary>
            /// Either 1 byte or 2 bytes 0/1 or true/false.
            /// </summary>
            public const int Boolean = 2;

            /// <summary>
            /// Integer stored as 2 bytes.
            /// </summary>
            public const int Int16 = 3;

            /// <summary>
            /// Integer stored as 4 bytes.
            /// </summary>
            public const int Int32 = 4;

            /// <summary>
            /// Integer stored as 8 bytes.
            /// </summary>
            public const int Int64 = 5;

            /// <summary>
            /// Decimal stored as 4 bytes
            /// </summary>
            public const int Single = 6;

            /// <summary>
            /// Decimal stored as 8 bytes
            /// </summary>
            public const int Double = 7;

            /// <summary>
            /// Decimal stored as 16 bytes.
            /// </summary>
            public const int Decimal = 8;

            /// <summary>
            /// String with UTF-16 encoding
            /// </summary>
            public const int String = 9;

            /// <summary>
            /// Byte array for anything that can't be converted.
            /// </summary>
            public const int Blob = 10;

            /// <summary>
            /// Gets a friendly name for the type value.
            /// </summary>
            /// <param name="type">Type</param>
            /// <returns>Friendly Name</returns>
            public static string FriendlyName(long type)
            {
                // Byte (1) has no case here and, like any unknown code, reaches the exception
                // below.
                switch (type)
                {
                    case Boolean:
                        return "Binary 1 or 0 value";

                    case Int16:
                    case Int32:
                    case Int64:
                        return "Integer number";

                    case Single:
                    case Double:
                    case Decimal:
                        return "Decimal number";

                    case String:
                        return "Text value";

                    // Blob maps to an empty name rather than throwing.
                    case Blob:
                        return "";
                }

                throw new Exception("Unknown Type");
            }

            /// <summary>
            /// Converts a DB value into the Lighthouse Type.
            /// </summary>
            /// <param name="value">Data Value</param>
            /// <returns>Lighthouse Type</returns>
            public static MergedVariableType ToMergedType(long value)
            {
                // Byte, Boolean and the integer codes are categorical, while Single, Double and
                // Decimal are continuous. String, Blob and any unknown code fall to Text instead
                // of throwing.
                switch (value)
                {
                    case Boolean:
                    case Int16:
                    case Int32:
                    case Int64:
                    case Byte:
                        return MergedVariableType.Categorical;

                    case Single:
                    case Double:
                    case Decimal:
                        return MergedVariableType.Continuous;

                    default:
                        return MergedVariableType.Text;
                }
            }

            /// <summary>
            /// Converts a type integer value to . net type;
            /// </summary>
            /// <param name="type">Type</param>
            /// <returns>.net type.</returns>
            public static Type ToType(long type)
            {
                // Byte has no case here either, so ToType(1) throws. Every other code from 2 to 10
                // maps to its .NET type.
                switch (type)
                {
                    case Boolean:
                        return typeof(bool);

                    case Int16:
                        return typeof(short);

                    case Int32:
                        return typeof(int);

                    case Int64:
                        return typeof(long);

                    case Single:
                        return typeof(float);

                    case Double:
                        return typeof(double);

                    case Decimal:
                        return typeof(decimal);

                    case String:
                        return typeof(string);

                    case Blob:
                        return typeof(byte[]);
                }

                throw new Exception("Unknown Type");
            }

            /// <summary>
            /// Converts a .NET type into a type integer.
            /// </summary>
            /// <param name="type">.NET Type</param>
            /// <returns></returns>
            public static long ToValue(Type type)
            {
                // The lookup is rebuilt on every call. For the listed types ToValue reverses
                // ToType: typeof(double) gives 7, and ToType(7) gives typeof(double) back.
                long returnVal;
                var types = new Dictionary<Type, long>
                    {
                        { typeof(bool), Boolean },
                        { typeof(short), Int16 },
                        { typeof(int), Int32 },
                        { typeof(long), Int64 },
                        { typeof(float), Single },
                        { typeof(double), Double },
                        { typeof(decimal), Decimal },
                        { typeof(string), String },
                        { typeof(byte[]), Blob },
                    };

                // A type not in the lookup, such as byte or DateTime, leaves returnVal at 0, which
                // matches no DataType constant and is returned without an error.
                types.TryGetValue(type, out returnVal);
                return returnVal;
            }
        }

        /// <summary>
        /// Builds the export symbols for one run and one export option. args must hold, in order:
        /// the AnalysisExportOption, the LabelBuilder prefix, the UtilityRunModel, the latent class
        /// group number passed to GetUtilitiesByRespNum, and the scale conversion value. A shorter
        /// array or a wrong type throws. The run parameter is used only for its None-parameter
        /// flag, and each symbol's DataCallback queries the database when a record is exported.
        /// </summary>
        private List<ExportSymbol> GetExportSymbolsForUtilityRun(bool bIsLogitRun,
                                                                 UtilityRunModel run,
                                                                 ICreateExportSymbols job,
                                                                 RecodeMap map,
                                                                 params object[] args)
        {
            var availableSymbols = new List<ExportSymbol>();
            var exportOption = (AnalysisExportOption)args[0];
            var labelBuilder = (LabelBuilder)args[1];

            var myRun = (UtilityRunModel)args[2];
            var myLclassGroup = (int)args[3];

            // args[4] is tested by type. An anchored MaxDiff type sets isAnchored, an unanchored
            // one replaces the default, and anything else, null included, keeps the unanchored
            // PROBABILITY_SCALED default.
            var scaleConversionType = args[4];
            var isAnchored = false;
            var notAnchoredScaling = MaxDiffNotAnchoredUtilityConversionType.PROBABILITY_SCALED;
            var anchoredScaling = MaxDiffAnchoredUtilityConversionType.RAW;
            switch (scaleConversionType)
            {
                case MaxDiffAnchoredUtilityConversionType anchored:
                    isAnchored = true;
                    anchoredScaling = anchored;
                    break;
                case MaxDiffNotAnchoredUtilityConversionType notAnchored:
                    notAnchoredScaling = notAnchored;
                    break;
            }

            // Items per set is read only for MaxDiff runs. Other exercise types keep -1, and that
            // value is used only in the MaxDiff branch below.
            var numItemsPerSet = -1;

            if (myRun.Exercise.ExerciseType == ExerciseType.MXD)
            {
                // The MaxDiff exercise is fetched by name from the global study and cast, so the
                // name must resolve to a MaxDiffExercise.
                var maxDiffExercise = (MaxDiffExercise)GlobalVariablesSingleton.Study.GetExerciseByName(myRun.Exercise.ExerciseName);
                numItemsPerSet = maxDiffExercise.DesignParams.NumItemsPerSet;
            }

            switch (exportOption)
            {
                case AnalysisExportOption.MaxDiffScores:
                case AnalysisExportOption.ConjointUtilities:
                    {
                        // Score and utility symbols get one column per label. A label's position
                        // is the index read from Utilities, so label order must match the stored
                        // vector.
                        List<string> lstLabels = null;
                        var exerciseAna = myRun.Exercise.ExerciseAna;
                        var attributeModel = exerciseAna.GetAttributeModel(true);

                        // A MaxDiff run with a single attribute lists its items as levels of that
                        // attribute. It first gets an RLH column holding the row's Fit, then one
                        // column per item.
                        if (attributeModel.Count == 1 && myRun.Exercise.ExerciseAna.ExerciseType == ExerciseType.MXD)
                        {
                            var labelBuilderClone = labelBuilder.Clone();
                            labelBuilderClone.Parts.Add(new LabelPart("RLH", 3, 3));
                            var scoresLabel = labelBuilderClone.GetString(int.MaxValue, false);

                            var exportSymbol = new ExportSymbol
                            {
                                Name = scoresLabel,
                                VariableLabel = scoresLabel,
                                LabelBuilder = labelBuilderClone,
                                Transform = ExportSymbolTransform.OneToMany,
                                ExportType = ExportFieldType.Numeric,
                                NumDecimalPlaces = 15,
                                DataCallback = record =>
                                {
                                    // For a logit run every record reads the row stored under
                                    // respondent "1". Otherwise the record's respondent numbering
                                    // field selects the row.
                                    var respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);
                                    var utilityRecord = GetUtilitiesByRespNum(myRun.RunName, respNum, myLclassGroup);
                                    if (utilityRecord == null)
                                    {
                                        // A respondent without a stored row exports empty text,
                                        // with the flag set to true.
                                        return new Tuple<string, bool>("", true);
                                    }

                                    return new Tuple<string, bool>(utilityRecord.Fit.NoScientificNotation(), false);
                                }
                            };

                            if (job.FixedWidths)
                            {
                                exportSymbol.Width = 25;
                            }

                            availableSymbols.Add(exportSymbol);

                            // Level labels of the single attribute name the item columns, in level
                            // order.
                            lstLabels = attributeModel[0].Select(level => level.Label).ToList();
                            if (isAnchored)
                            {
                                // Anchored scores carry one extra value after the items, and it is
                                // exported under "Anchor".
                                lstLabels.Add("Anchor");
                            }
                        }
                        else
                        {
                            // Other cases use the expanded effects-coded labels, passing whether
                            // the completed run contained a None parameter.
                            lstLabels = EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel, run.CompletedRunContainedNoneParameter, false).ToList();
                        }
                        // Stripping applies to the item, Anchor and effects-coded labels, but not
                        // to the RLH name built earlier.
                        if (job.StripHtmlFromLabels)
                        {
                            lstLabels = lstLabels.Select(StringHelpers.StripHtml).ToList();
                        }

                        for (int labelIndex = 0; labelIndex < lstLabels.Count; labelIndex++)
                        {
                            // The closure captures this per-iteration copy. A C# for-loop variable
                            // is shared across iterations, so capturing labelIndex would make
                            // every callback read index Count once the loop had ended.
                            var columnIndex = labelIndex;
                            var label = lstLabels[columnIndex];
                            var labelBuilderClone = labelBuilder.Clone();
                            labelBuilderClone.Parts.Add(new LabelPart(label, 10, 3));

                            var scoresLabel = labelBuilderClone.GetString(int.MaxValue, false);

                            var exportSymbol = new ExportSymbol
                            {
                                Name = scoresLabel,
                                VariableLabel = scoresLabel,
                                LabelBuilder = labelBuilderClone,
                                Transform = ExportSymbolTransform.OneToMany,
                                ExportType = ExportFieldType.Numeric,
                                NumDecimalPlaces = 15,
                                DataCallback = record =>
                                {
                                    var respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);

                                    var utilityRecord = GetUtilitiesByRespNum(myRun.RunName, respNum, myLclassGroup);
                                    if (utilityRecord == null)
                                    {
                                        return new Tuple<string, bool>("", true);
                                    }

                                    double score = 0;
                                    // Indices past the end of the stored vector export 0 instead
                                    // of throwing.
                                    if (columnIndex < utilityRecord.Utilities.Length)
                                    {
                                        switch (myRun.Exercise.ExerciseType)
                                        {
                                            case ExerciseType.MXD:
                                                {
                                                    if (isAnchored)
                                                    {
                                                        switch (anchoredScaling)
                                                        {
                                                            case MaxDiffAnchoredUtilityConversionType.RAW:
                                                            case MaxDiffAnchoredUtilityConversionType.INTERVAL:
                                                            case MaxDiffAnchoredUtilityConversionType.LOGIT_WITH_ANCHOR:
                                                            case MaxDiffAnchoredUtilityConversionType.PROBABILITY_SCALED:
                                                                score = utilityRecord.Utilities[columnIndex];
                                                                break;
                                                            // HIT_RATE_MINUS_CHANCE is multiplied by items per
                                                            // set and truncated toward zero: 0.37 with 4 items
                                                            // gives 1.48, exported as 1. The other listed types
                                                            // export the stored value unchanged, and a value not
                                                            // listed leaves the score at 0.
                                                            case MaxDiffAnchoredUtilityConversionType.HIT_RATE_MINUS_CHANCE:
                                                                score = (int)(utilityRecord.Utilities[columnIndex] * numItemsPerSet);
                                                                break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Unanchored types follow the same rule, with
                                                        // HIT_RATE_MINUS_CHANCE the only one that is scaled
                                                        // and truncated.
                                                        switch (notAnchoredScaling)
                                                        {
                                                            case MaxDiffNotAnchoredUtilityConversionType.RAW:
                                                            case MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED_DIFFS:
                                                            case MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED:
                                                            case MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED_INTERVAL:
                                                            case MaxDiffNotAnchoredUtilityConversionType.PROBABILITY_SCALED:
                                                                score = utilityRecord.Utilities[columnIndex];
                                                                break;
                                                            case MaxDiffNotAnchoredUtilityConversionType.HIT_RATE_MINUS_CHANCE:
                                                                score = (int)(utilityRecord.Utilities[columnIndex] * numItemsPerSet);
                                                                break;
                                                        }
                                                    }
                                                    break;
                                                }
                                            // Conjoint utilities are exported exactly as stored.
                                            default:
                                                {
                                                    score = utilityRecord.Utilities[columnIndex];
                                                    break;
                                                }
                                        }
                                    }
                                    // NoScientificNotation formats the score, and the symbol
                                    // declares 15 decimal places.
                                    return new Tuple<string, bool>(score.NoScientificNotation(), false);
                                }
                            };

                            if (job.FixedWidths)
                            {
                                exportSymbol.Width = 25;
                            }

                            availableSymbols.Add(exportSymbol);
                        }
                        break;
                    }
                // Importances get one column per attribute, labelled with that attribute's label
                // and in attribute order, so column index matches the position in Importances.
                case AnalysisExportOption.ConjointImportances:
                    {
                        var analysisLevelLabels = new List<string>();
                        var exerciseAna = myRun.Exercise.ExerciseAna;
                        var attributeModel = exerciseAna.GetAttributeModel(true);

                        var attributeCount = attributeModel.Count;
                        for (var attributeIndex = 0; attributeIndex < attributeCount; attributeIndex++)
                        {
                            analysisLevelLabels.Add(attributeModel[attributeIndex].Label);
                        }

                        if (job.StripHtmlFromLabels)
                        {
                            analysisLevelLabels = analysisLevelLabels.Select(StringHelpers.StripHtml).ToList();
                        }

                        for (var labelIndex = 0; labelIndex < analysisLevelLabels.Count; labelIndex++)
                        {
                            var columnIndex = labelIndex;
                            var label = analysisLevelLabels[columnIndex];
                            var labelBuilderClone = labelBuilder.Clone();
                            labelBuilderClone.Parts.Add(new LabelPart(label, 10, 3));
                            var importancesLabel = labelBuilderClone.GetString(int.MaxValue, false);

                            var exportSymbol = new ExportSymbol
                            {
                                Name = importancesLabel,
                                VariableLabel = importancesLabel,
                                LabelBuilder = labelBuilderClone,
                                Transform = ExportSymbolTransform.OneToMany,
                                ExportType = ExportFieldType.Numeric,
                                NumDecimalPlaces = 15,
                                DataCallback = record =>
                                {
                                    var respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);

                                    var utilityRecord = GetUtilitiesByRespNum(myRun.RunName, respNum, myLclassGroup);
                                    if (utilityRecord == null)
                                    {
                                        return new Tuple<string, bool>("", true);
                                    }

                                    double score = 0;
                                    // A row without importances, or an attribute past their end,
                                    // exports 0. A missing row instead exports empty text.
                                    if (utilityRecord.Importances != null && columnIndex < utilityRecord.Importances.Length)
                                    {
                                        score = utilityRecord.Importances[columnIndex];
                                    }
                                    return new Tuple<string, bool>(score.NoScientificNotation(), false);
                                }
                            };

                            if (job.FixedWidths)
                            {
                                exportSymbol.Width = 25;
                            }

                            availableSymbols.Add(exportSymbol);
                        }
                        break;
                    }
                // Membership export is a single column named by the prefix alone, with no part
                // appended. Unlike the other symbols, it sets no Transform and no decimal places.
                case AnalysisExportOption.MaxDiffLClassGroupMemberships:
                case AnalysisExportOption.ConjointLClassGroupMemberships:
                    {
                        var labelBuilderClone = labelBuilder.Clone();
                        var memberLabel = labelBuilderClone.GetString(int.MaxValue, false);

                        var exportSymbol = new ExportSymbol
                        {
                            Name = memberLabel,
                            VariableLabel = memberLabel,
                            LabelBuilder = labelBuilderClone,
                            ExportType = ExportFieldType.Numeric,
                            DataCallback = record =>
                            {
                                var respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);
                                var utilityRecord = GetUtilitiesByRespNum(myRun.RunName, respNum, myLclassGroup);
                                if (utilityRecord == null)
                                {
                                    return new Tuple<string, bool>("", true);
                                }

                                // A row whose membership was NULL exports -1.
                                return new Tuple<string, bool>(utilityRecord.LatentClassGroupMembership.ToString(), false);
                            }
                        };
                        if (job.FixedWidths)
                        {
                            // The fixed width is 3 here, compared with 25 for the score and
                            // importance columns.
                            exportSymbol.Width = 3;
                        }
                        availableSymbols.Add(exportSymbol);
                        break;
                    }
                // Probability options produce no symbols, so an empty list is returned.
                case AnalysisExportOption.MaxDiffLClassProbabilities:
                case AnalysisExportOption.ConjointLClassProbabilities:
                    break;
                default:
                    {
                        // Any option not handled above throws ArgumentOutOfRangeException.
                        throw new ArgumentOutOfRangeException();
                    }
            }

            return availableSymbols;
        }
    }
}
