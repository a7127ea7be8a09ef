/*
 * Turns a respondent record into the covariate vector that the alpha matrix codes for hierarchical
 * Bayes estimation. RecodeIncludedCovariates runs first and fills a per-covariate map for included
 * integer covariates that have value labels. GetDemographics then uses those maps to rewrite the
 * record's categorical values in place, reads each included covariate as a double, and hands the
 * array to CodeCovariates. The maps stay in place until ClearRecodedCovariates empties them, and
 * Dictionary.Add throws on a repeated label, so clear before recoding again. RefreshCovariates
 * separately rebuilds the matrix's covariate list from data columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class HBCovariateHelper
    {
        private readonly ILighthouseProject _lighthouseProject;
        public AlphaMatrixInfo Matrix { get; }
        /// <summary>
        /// Keyed by covariate label; each inner map takes an original category code to its 1-based
        /// position among the value labels.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, int>> m_oCovariateRecodeMap = new Dictionary<string, Dictionary<int, int>>();

        public HBCovariateHelper(AlphaMatrixInfo matrix, ILighthouseProject lighthouseProject)
        {
            Matrix = matrix;
            _lighthouseProject = lighthouseProject;
        }

        public void RecodeIncludedCovariates()
        {
            var dataInfo = _lighthouseProject.DataManager.GetDataInfo(null, null, CancellationToken.None);

            foreach (CovariateVariableInfo oCovariate in Matrix.XmlCovariates)
            {
                DataInfo info;
                if (oCovariate.Include && dataInfo.TryGetValue(oCovariate.Label, out info))
                {
                    var dataType = info.DataType;
                    if (dataType == LegacyDataType.Integer)
                    {
                        // Covariates with no owner, or whose owner is a segment variable, get no
                        // recode map, so their raw values pass straight to CodeCovariates.
                        if (info.Owner != null && info.Owner.Category != DataCategory.SegmentVariable)
                        {
                            var labels = info.Owner.GetValueLabels(_lighthouseProject, info.Name);
                            if (labels != null && labels.Count > 0)
                            {
                                AddRecodedCovariate(oCovariate.Label, labels);
                            }
                        }
                    }
                }
            }
        }

        private void AddRecodedCovariate(string name, IEnumerable<ValueLabel> oValueLabels)
        {
            int recode_index = 1;
            // The counter advances once per label in enumeration order; labels with values 3, 7, 9
            // give 3→1, 7→2, 9→3. A repeated value makes ToDictionary throw.
            var oRecodeMap = oValueLabels.ToDictionary(key => Convert.ToInt32(key.Value), value => recode_index++);
            m_oCovariateRecodeMap.Add(name, oRecodeMap);
        }

        /// <summary>
        /// Overwrites each mapped covariate in the record with its recoded position, so after this
        /// call the record no longer holds the original codes.
        /// </summary>
        private void RecodeRespondentCovariates(RespondentRecord oRespRec)
        {
            foreach (KeyValuePair<string, Dictionary<int, int>> oRecodeMap in m_oCovariateRecodeMap)
            {
                // Every mapped covariate must exist as a schema column and must have a value,
                // otherwise the respondent is rejected with a message naming sys_RespNum.
                if (!_lighthouseProject.DataManager.Schema.Columns.Contains(oRecodeMap.Key))
                {
                    throw new Exception("Respondent " + oRespRec.GetString("sys_RespNum") +
                                        " is missing categorical covariate '" + oRecodeMap.Key + "'.");
                }
                if (oRespRec.IsEmpty(oRecodeMap.Key))
                {
                    throw new Exception("Respondent " + oRespRec.GetString("sys_RespNum") +
                                        " is missing a value for categorical covariate '" + oRecodeMap.Key + "'.");
                }
                int recoded_value;
                // A code outside the value labels, such as 5 when only 3, 7 and 9 are labelled,
                // has no entry and raises the invalid-category error.
                if (!oRecodeMap.Value.TryGetValue(oRespRec.GetInt32(oRecodeMap.Key), out recoded_value))
                {
                    throw new Exception(string.Format(
                               "Respondent {0} has an invalid category for categorical covariate '{1}'. No matching category for {2}.",
                                        oRespRec["sys_RespNum"],
                               oRecodeMap.Key,
                               oRespRec[oRecodeMap.Key]));
                }
                oRespRec.PutValue(oRecodeMap.Key, recoded_value);
            }
        }

        public void ClearRecodedCovariates()
        {
            m_oCovariateRecodeMap.Clear();
        }

        public double[] GetDemographics(RespondentRecord oRespRec)
        {
            // One slot per covariate, including those not included, so positions line up with
            // XmlCovariates; skipped slots stay 0.
            double[] oDemographics = new double[Matrix.XmlCovariates.Length];
            // Recoding must come before the read loop so that categorical slots receive 1..n
            // positions instead of raw codes.
            RecodeRespondentCovariates(oRespRec);
            for (int i = 0; i < oDemographics.Length; i++)
            {
                if (_lighthouseProject.DataManager.Schema.Columns.Contains(Matrix.XmlCovariates[i].Label) && Matrix.XmlCovariates[i].Include)
                {
                    if (oRespRec.IsEmpty(Matrix.XmlCovariates[i].Label))
                    {
                        throw new Exception("Respondent " + oRespRec.GetString("sys_RespNum") +
                                            " has no data for covariate '" + Matrix.XmlCovariates[i].Label + "'.");
                    }
                    if (oRespRec[Matrix.XmlCovariates[i].Label] is string && !((string)oRespRec[Matrix.XmlCovariates[i].Label]).IsNumber(CultureInfo.InvariantCulture))
                    {
                        throw new Exception("Respondent " + oRespRec.GetString("sys_RespNum") + ": Cannot convert '" + oRespRec[Matrix.XmlCovariates[i].Label] + "' to a number for covariate '" + Matrix.XmlCovariates[i].Label + "'.");
                    }
                    oDemographics[i] = Convert.ToDouble(oRespRec[Matrix.XmlCovariates[i].Label]);
                }
            }
            try
            {
                return ((IAlphaMatrixInfo)Matrix).CodeCovariates(oDemographics);
            }
            catch (Exception ex)
            {
                // The number in the message is used as a 1-based index into XmlCovariates, so "#2"
                // names XmlCovariates[1].
                Match match = Regex.Match(ex.Message, "Categorical covariate #(\\d+) may only contain integers.");
                if (match.Success)
                {
                    int index = int.Parse(match.Groups[1].Value);
                    throw new Exception(string.Format("Respondent {1} has a category that is not an integer for categorical covariate '{0}'.  Categorical covariates may only contain integers.",
                        Matrix.XmlCovariates[index - 1].Label,
                        oRespRec["sys_RespNum"]));
                }
                match = Regex.Match(ex.Message, "An invalid category for categorical covariate #(\\d+) was encountered.");
                if (match.Success)
                {
                    int index = int.Parse(match.Groups[1].Value);
                    throw new Exception(string.Format("Respondent {1} has an invalid category for categorical covariate '{0}'.",
                        Matrix.XmlCovariates[index - 1].Label,
                        oRespRec["sys_RespNum"]));
                }
                // Messages that match neither pattern are rethrown unchanged with their original
                // stack.
                throw;
            }
        }

        /// <summary>
        /// Replaces XmlCovariates with one entry per data column of integer type, and every new
        /// entry starts with Include false. Integer columns with value labels become categorical,
        /// with the label count as their category count. Integer columns without labels become
        /// continuous with 0. Columns that have no data info, or are of any other type, are
        /// dropped. Segment variables are not filtered out here.
        /// </summary>
        public void RefreshCovariates(IEnumerable<DataColumn> oDataColumns, IDictionary<string, DataInfo> oDataInfo)
        {
            var oCovariates = new List<CovariateVariableInfo>();
            foreach (DataColumn c in oDataColumns)
            {
                DataInfo info;
                if (oDataInfo.TryGetValue(c.ColumnName, out info))
                {
                    var dataType = info.DataType;
                    if (dataType == LegacyDataType.Integer)
                    {
                        var valueLabels = info.Owner != null ? info.Owner.GetValueLabels(_lighthouseProject, info.Name) : null;
                        oCovariates.Add(valueLabels != null && valueLabels.Count > 0 ? new CovariateVariableInfo(false, info.Name, BRASATEC.Data.Abstractions.VariableType.Categorical, valueLabels.Count) : new CovariateVariableInfo(false, info.Name, BRASATEC.Data.Abstractions.VariableType.Continuous, 0));
                    }
                }
            }
            Matrix.XmlCovariates = oCovariates.ToArray();
        }
    }
}
