/*
 * Builds the respondent rows that a key driver analysis reads, from a project's respondent data
 * and an analysis model. The constructor first sets the dependent and independent labels. It then
 * calls CompileSegmentVariables to build the segment labels and predicates, loads the filtered
 * respondent records, and writes one KeyDriverAnalysisRespondent per record for each dependent
 * variable that has a usable value. Segment labels and predicates are kept in parallel lists, so
 * each row's Segments array lines up with SegmentLabels. GetRespondent serves rows by index once
 * the constructor has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.KeyDriver;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// All state is computed in the constructor, and no member shown here changes it afterwards.
    /// </summary>
    internal class KeyDriverAnalysisDataProvider : IKeyDriverAnalysisDataProvider
    {
        public string DependentVariableLabel { get; }
        public IList<string> IndependentVariableLabels { get; }
        public bool UsingWeighting { get; }
        public IList<string> SegmentLabels { get; }
        /// <summary>
        /// Holds one entry per segment variable, starting with the unnamed total, so its indexes do
        /// not line up with _segmentLabels or _segmentEvalFunctions.
        /// </summary>
        private List<SegmentVariable> _segmentVariables;
        /// <summary>
        /// Parallel to _segmentEvalFunctions: entry i labels the predicate at index i, and index 0
        /// is the total.
        /// </summary>
        private List<string> _segmentLabels;
        private List<Func<RespondentRecord, bool>> _segmentEvalFunctions;
        /// <summary>
        /// Filled once, through its writer, at the end of the constructor.
        /// </summary>
        private readonly MemoryMappedList<KeyDriverAnalysisRespondent> _respondents = new MemoryMappedList<KeyDriverAnalysisRespondent>();
        public int RespondentCount => _respondents.Count;
        public KeyDriverAnalysisDataProvider(ILighthouseProject lighthouseProject, KeyDriverAnalysisModel analysisModel, string dependentVariableModel)
        {
            using (new TraceTimer("KeyDriverAnalysisDataProvider.ctor()", false))
            {
                IEnumerable<KeyValuePair<string, List<string>>> dependentToIndependentVariables;

                #region Stacked Regression with the Dependent Variable named

                // Stacked branch: taken only when the analysis is stacked and no dependent
                // variable name is passed. Every dependent-to-independent entry is then used, so
                // one respondent can give several rows.
                if (analysisModel.AnalysisType == AnalysisType.StackedKeyDriverAnalysis && string.IsNullOrEmpty(dependentVariableModel))
                {
                    if (!String.IsNullOrWhiteSpace(analysisModel.DependentVariableReportLabel))
                    {
                        DependentVariableLabel = analysisModel.DependentVariableReportLabel;
                    }
                    else
                    {
                        DependentVariableLabel = "Dependent Variable";
                    }

                    // The count is read from the first entry only, and First throws if the model
                    // has no entries. Default labels are positional, e.g. 3 variables give IV1,
                    // IV2, IV3.
                    int numIndenpendentVariables = analysisModel.DependentToIndependentVariables.First().Value.Count;
                    IndependentVariableLabels = new string[numIndenpendentVariables];
                    for (int i = 0; i < numIndenpendentVariables; i++) // Setup the list of independent variables
                    {
                        IndependentVariableLabels[i] = $"IV{i + 1}";
                    }

                    // Labels from the named list replace the defaults position by position. The
                    // loop stops at the shorter of the two lengths, and blank list entries keep
                    // the default.
                    if (!string.IsNullOrWhiteSpace(analysisModel.IndependentVariableReportLabelsList))
                    {
                        string[] thisIv_labels = lighthouseProject.ListManager.GetParentListByNameOrDefault(analysisModel.IndependentVariableReportLabelsList).Select(x => x.GetInternalLabelOrDisplayText()).ToArray();
                        for (int i = 0; i < numIndenpendentVariables && i < thisIv_labels.Length; i++) // Setup the list of independent variables
                        {
                            if (!string.IsNullOrWhiteSpace(thisIv_labels[i]))
                            {
                                IndependentVariableLabels[i] = thisIv_labels[i];
                            }
                        }
                    }

                    dependentToIndependentVariables = analysisModel.DependentToIndependentVariables;
                }
                #endregion
                #region KDA with the Dependent Variable named
                else
                {
                    if (!String.IsNullOrWhiteSpace(analysisModel.DependentVariableReportLabel))
                    {
                        // e.g. report label "Overall" with dependent variable "Q5" gives "Overall
                        // (Q5)".
                        DependentVariableLabel = analysisModel.DependentVariableReportLabel + " (" + dependentVariableModel + ")";
                    }
                    else
                    {
                        DependentVariableLabel = dependentVariableModel;
                    }

                    // Labels start as the variable names of the named dependent variable's entry.
                    IndependentVariableLabels = analysisModel.DependentToIndependentVariables[dependentVariableModel].ToArray();
                    int numIndenpendentVariables = IndependentVariableLabels.Count;
                    if (!string.IsNullOrWhiteSpace(analysisModel.IndependentVariableReportLabelsList))
                    {
                        string[] thisIv_labels = lighthouseProject.ListManager.GetParentListByNameOrDefault(analysisModel.IndependentVariableReportLabelsList).Select(x => x.GetInternalLabelOrDisplayText()).ToArray();
                        for (int i = 0; i < numIndenpendentVariables && i < thisIv_labels.Length; i++) // Setup the list of independent variables
                        {
                            if (!string.IsNullOrWhiteSpace(thisIv_labels[i]))
                            {
                                // Unlike the stacked branch, the report label wraps the variable
                                // name instead of replacing it, e.g. "Price" for "Q7" gives "Price
                                // (Q7)".
                                IndependentVariableLabels[i] = thisIv_labels[i] + " (" + IndependentVariableLabels[i] + ")";
                            }
                        }
                    }

                    // Only the named entry is iterated, so each respondent gives at most one row.
                    dependentToIndependentVariables = analysisModel.DependentToIndependentVariables.Where(x => x.Key == dependentVariableModel);
                }
                #endregion

                UsingWeighting = !string.IsNullOrEmpty(analysisModel.WeightVariable);
                // Must run before the next line, because it fills _segmentLabels and
                // _segmentEvalFunctions.
                CompileSegmentVariables(lighthouseProject, analysisModel);
                SegmentLabels = _segmentLabels.ToArray();

                // get all variable names: dependent, idependents, and segments.

                List<string> allVariables = new List<string>();
                // Collects the dependent and independent names of every entry in the model, even
                // when only one entry is iterated below. The weight and segment variables are not
                // added to this list.
                foreach (KeyValuePair<string, List<string>> entry in analysisModel.DependentToIndependentVariables)
                {
                    allVariables.Add(entry.Key);
                    allVariables.AddRange(entry.Value);
                }

                // The respondents returned here are already limited by the model's filters.
                RespondentRecordList rrl = AnalysisHelpers.GetDataTable(null, RespondentNumberingMethod.Internal, "sys_RespNum", allVariables, null, analysisModel.Filters, lighthouseProject, null);
                using (var respondents = _respondents.GetWriter())
                    foreach (var respondentRecord in rrl)
                    {
                        // Reads a numeric value by variable name and is used for both dependent
                        // and independent variables. A blank value, or one equal to the model's
                        // missing value (case-insensitive), returns double.Epsilon. A conversion
                        // failure is rethrown with the raw text in the message.
                        double GetThisDependentVariable(string key)
                        {
                            string dependentResult = respondentRecord.GetString(key);
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(dependentResult))
                                {
                                    if (!analysisModel.HasMissingValue || string.Compare(dependentResult, analysisModel.MissingValue, true) != 0) // if not blank and not missing value
                                    {
                                        return respondentRecord.GetDouble(key);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Could not convert a value in the database (" + dependentResult + ") to a number. Please contact support for more information. Error Message: " + ex.Message);
                            }

                            // double.Epsilon is the marker for "no value"; callers compare against
                            // it rather than against null.
                            return double.Epsilon;
                        }

                        foreach (KeyValuePair<string, List<string>> testEntry in dependentToIndependentVariables)
                        {
                            double dependentResult = GetThisDependentVariable(testEntry.Key);
                            // Rows are skipped only when the dependent value is missing. Missing
                            // independent values stay in the array as double.Epsilon.
                            if (dependentResult != double.Epsilon)
                            {
                                var kdar = new KeyDriverAnalysisRespondent
                                {
                                    ID = respondentRecord.RespondentNumberingValueString,
                                    DependentVariable = dependentResult
                                };

                                if (!String.IsNullOrWhiteSpace(analysisModel.WeightVariable))
                                {
                                    // A null weight leaves Weight at its default value.
                                    double? nullableWeight = respondentRecord.GetNullableDouble(analysisModel.WeightVariable);
                                    if (nullableWeight.HasValue)
                                    {
                                        kdar.Weight = nullableWeight.Value;
                                    }
                                }

                                // One flag per segment label, evaluated against this record. Index
                                // 0 is always true, for the total.
                                kdar.Segments = _segmentEvalFunctions
                                    .Select(f => f(respondentRecord))
                                    .ToArray();

                                kdar.IndependentVariables = testEntry.Value
                                    .Select(x => GetThisDependentVariable(x))
                                    .ToArray();
                                respondents.Add(kdar);
                            }
                        }
                    }
            }
        }
        /// <summary>
        /// Wraps an already loaded row in a completed task; no asynchronous work is done.
        /// </summary>
        public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx) => Task.FromResult(_respondents[idx]);

        /// <summary>
        /// Resets and rebuilds the three segment lists. It starts with the total, then adds the
        /// project segment variables named by the model, then variables read straight from the
        /// data's value labels. Each added category appends one label and one compiled predicate,
        /// so the label and predicate lists always stay the same length.
        /// </summary>
        private void CompileSegmentVariables(ILighthouseProject lighthouseProject, KeyDriverAnalysisModel analysisModel)
        {
            // Pseudo-segment covering every respondent. Its empty name is not matched by the
            // Except below unless the model asks for an empty name.
            var emptySegmentVariable = new SegmentVariable { Name = string.Empty };
            emptySegmentVariable.Categories.AddRange(new List<KeyValuePair<string, ValueType>>
            {
                new KeyValuePair<string, ValueType>("TOTAL@INTERNAL", 0),
            });
            _segmentVariables = new List<SegmentVariable> { emptySegmentVariable };
            _segmentLabels = new List<string> { "TOTAL@INTERNAL" };
            _segmentEvalFunctions = new List<Func<RespondentRecord, bool>> { x => true };

            // A null or empty list leaves only the total segment.
            if (analysisModel.SegmentVariables?.Any() == true) // Meaning, we specified some segment variables
            {
                // Each category name of a matched segment variable is also looked up as a project
                // filter by that name, and the filter's logic is compiled into the predicate.
                foreach (SegmentVariable variable in lighthouseProject.DataManager.SegmentVariables
                             .Where(v => analysisModel.SegmentVariables.Contains(v.Name)))
                {
                    _segmentVariables.Add(variable);
                    foreach (var kvp in variable.Categories)
                    {
                        _segmentLabels.Add(kvp.Key);
                        Filter filter = lighthouseProject.FilterManager.FilterByName(kvp.Key);
                        _segmentEvalFunctions.Add(lighthouseProject.DataManager.CompileFilter(filter.Logic));
                    }
                }

                // If the segment variable we want to run is not a segment var, it could be a stata style segment
                var nonSegmentSegments = analysisModel.SegmentVariables.Except(_segmentVariables.Select(x => x.Name));
                // These are the requested names that were not found among the project segment
                // variables.
                if (nonSegmentSegments.Any())
                {
                    // Names missing from the data info are skipped without any error.
                    var dataInfo = lighthouseProject.DataManager.GetDataInfo(null, null);

                    foreach (string nonSegmentSegment in nonSegmentSegments)
                    {
                        if (dataInfo.TryGetValue(nonSegmentSegment, out DataInfo info))
                        {
                            var valueLabels = info.Owner.GetValueLabels(lighthouseProject, nonSegmentSegment);
                            var segmentVariable = new SegmentVariable
                            {
                                Name = nonSegmentSegment,
                                DataType = typeof(long),
                            };

                            // For a boolean variable, the false label is the one whose value is 0,
                            // and the true label is the other of the two positions. For example,
                            // falseIdx 1 gives trueIdx 0. Categories are always added false first,
                            // then true, whatever order the value labels are in.
                            if (valueLabels.IsBoolean())
                            {
                                var falseIdx = valueLabels.IndexOf(x => x.GetValueTypeAsInteger() == 0);
                                var trueIdx = 1 - falseIdx;

                                var falseValueLabel = valueLabels[falseIdx];
                                var trueValueLabel = valueLabels[trueIdx];

                                segmentVariable.Categories.Add(new KeyValuePair<string, ValueType>(falseValueLabel.Label, 0));
                                _segmentLabels.Add(falseValueLabel.Label);
                                // A temporary filter supplies the expression "name = 0". Only its
                                // Logic is compiled, and the filter itself is not kept.
                                var falseFilter = new Filter($"temp_{segmentVariable.Name}_{falseValueLabel.Label}", $"{nonSegmentSegment} = 0", string.Empty);
                                _segmentEvalFunctions.Add(lighthouseProject.DataManager.CompileFilter(falseFilter.Logic));

                                segmentVariable.Categories.Add(new KeyValuePair<string, ValueType>(trueValueLabel.Label, 1));
                                _segmentLabels.Add(trueValueLabel.Label);
                                var trueFilter = new Filter($"temp_{segmentVariable.Name}_{trueValueLabel.Label}", $"{nonSegmentSegment} = 1", string.Empty);
                                _segmentEvalFunctions.Add(lighthouseProject.DataManager.CompileFilter(trueFilter.Logic));
                            }
                            else
                            {
                                // Any other variable gets one category per value label, with the
                                // value converted to long and a predicate of the form "name =
                                // value".
                                foreach (ExportSymbol.ValueLabel valueLabel in valueLabels)
                                {
                                    segmentVariable.Categories.Add(new KeyValuePair<string, ValueType>(valueLabel.Label, Convert.ToInt64(valueLabel.Value)));
                                    _segmentLabels.Add(valueLabel.Label);
                                    var filter = new Filter($"temp_{segmentVariable.Name}_{valueLabel.Label}", $"{nonSegmentSegment} = {valueLabel.Value}", string.Empty);
                                    _segmentEvalFunctions.Add(lighthouseProject.DataManager.CompileFilter(filter.Logic));
                                }
                            }

                            // Added after its categories are filled, so the Categories of every
                            // entry in _segmentVariables are complete.
                            _segmentVariables.Add(segmentVariable);

                        }
                    }
                }
            }
        }
    }
}
