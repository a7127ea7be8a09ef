/*
 * Exposes the data and settings for a logit run, with the data coming from a build file. The
 * constructor opens the file once and reads the attribute model and project options from it. From
 * those it derives the none option, the expanded variable labels and the coded variable count.
 * Respondents are read from the same open reader on request. The estimation settings come from the
 * settings object the caller supplies, not from the file.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    // Provides the data for a logit analysis from a build file.

    class LogitBuildFileDataProvider : ILogitDataProvider, ILogitSettings
    {
        /// <summary>
        /// Opened in the constructor and kept for the object's lifetime, because NumRespondents and
        /// GetRespondent read from it on every call.
        /// </summary>
        private CBCBuildFileReader _datafile;
        private BRASATEC.Data.Conjoint.IAttributeModel _model;
        private ILogitSettings _settings;

        public LogitBuildFileDataProvider(string strBuildFile, ILogitSettings settings)
        {
            _datafile = CBCBuildFileReader.Open(strBuildFile);
            _model = new AttributeModel();
            var respondentFilters = new List<RespondentFilter>();
            // These locals are passed by ref, so they keep these starting values unless
            // ReadProjectData overwrites them.
            var noneOption = ChoiceTaskNoneOption.NotIncluded;
            var useRespondentWeights = true;
            var codingMethod = VariableCodingMethod.StandardDeviation;
            _datafile.ReadProjectData(ref _model, ref respondentFilters, ref noneOption, ref useRespondentWeights, ref codingMethod);
            this.NoneOption = noneOption;
            // The include-none flag passed here and to the parameter count is true only when the
            // file's weights flag is set and a none option is present, so labels and count are
            // built from the same condition.
            this.VariableLabels = EffectsCodingHelpers.GetExpandedVariableLabels(_model, useRespondentWeights && noneOption != ChoiceTaskNoneOption.NotIncluded, dirtyLabels: false);
            this.NumVariables = _model.GetCodedParameterCount(codingMethod, false, useRespondentWeights && noneOption != ChoiceTaskNoneOption.NotIncluded);
            // The ILogitSettings properties read from this object on each access, so
            // UseRespondentWeights reports the caller's setting, not the flag read from the file
            // above.
            _settings = settings;
        }

        #region LogitUtilities.ILogitSettings

        public LogitReportDetail ReportDetail { get { return _settings.ReportDetail; } }
        public double StepValue { get { return _settings.StepValue; } }
        public int MaxIterations { get { return _settings.MaxIterations; } }
        public double ConvergenceLimit { get { return _settings.ConvergenceLimit; } }
        public bool UseRespondentWeights { get { return _settings.UseRespondentWeights; } }
        public bool EstimateNoneIfPresent { get { return _settings.EstimateNoneIfPresent; } }
        public IEnumerable<Constraint> Constraints { get { return _settings.Constraints; } }

        #endregion

        #region LogitUtilities.ILogitDataProvider

        public IAttributeModel AttributeModel { get { return _model; } }

        public ChoiceTaskNoneOption NoneOption { get; private set; }

        public IEnumerable<string> VariableLabels { get; private set; }

        public int NumVariables { get; private set; }

        public int NumRespondents { get { return _datafile.NumRespondents; } }

        /// <summary>
        /// Builds one respondent from the reader's ref outputs. Any exception, including a bad
        /// index, is caught and reported as a null return, so callers must check for null.
        /// </summary>
        public BuildRespondent GetRespondent(int idx)
        {
            try
            {
                double weight = 0d;
                double[] demographics = null;
                List<double[,]> tasks = new List<double[,]>();
                List<double[]> responses = new List<double[]>();
                _datafile.GetRespondent(idx, ref weight, ref demographics, ref tasks, ref responses);
                var r = new BuildRespondent()
                {
                    ID = _datafile.GetRespondentID(idx),
                    Weight = weight,
                    Demographics = demographics,
                    Tasks = new BuildRespondent.Task[tasks.Count]
                };
                // Task t pairs design matrix tasks[t] with response row responses[t]; if responses
                // has fewer rows than tasks, the index throws and the method returns null.
                for (int t = 0; t < r.Tasks.Length; ++t)
                    r.Tasks[t] = new BuildRespondent.Task() { X = tasks[t], Y = responses[t] };
                return r;
            }
            catch (Exception) { return null; }
        }

        #endregion
    }
}
