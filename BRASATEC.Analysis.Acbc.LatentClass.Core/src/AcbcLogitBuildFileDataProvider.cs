/*
 * Opens an ACBC build file, reads its attribute model and project options, and works out how many
 * logit coefficients the model needs, so that one object supplies both data and settings to a
 * logit estimator. The constructor does all reading and counting once. After that, respondents are
 * read on demand from the open reader, and the settings properties forward to the settings object
 * passed in. Dispose, called directly or from the finalizer, closes the reader and clears the
 * field.
 */
using System;
using System.Collections.Generic;

using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;

namespace BRASATEC.Analysis.Acbc.LatentClass.Core
{
    public class AcbcLogitBuildFileDataProvider : IAcbcLogitDataProvider, IAcbcLogitSettings, IDisposable
    {
        /// <summary>
        /// Not readonly because Dispose sets it to null once the reader is closed.
        /// </summary>
        private AcbcBuildFileReader _datafile;
        private readonly IAttributeModel _model;
        private readonly IAcbcLogitSettings _settings;

        public AcbcLogitBuildFileDataProvider(string strBuildFile, IAcbcLogitSettings settings)
        {
            _datafile = AcbcBuildFileReader.Open(strBuildFile);

            _model = new AttributeModel();
            List<AcbcOmittedLevelOption> omissions = new List<AcbcOmittedLevelOption>();
            bool includeScreenerParameter = false;
            int summedAttribute = -1;

            // The reader fills the model, the per-attribute omission options, the screener flag
            // and the summed attribute through ref; the local defaults stay unless it overwrites
            // them.
            _datafile.ReadProjectData(ref _model, ref omissions, ref includeScreenerParameter, ref summedAttribute);
            this.OmittedLevels = omissions;
            this.IncludeScreenerParameter = includeScreenerParameter;
            this.SummedAttribute = summedAttribute;

            // Coefficient count: main effects first, then interactions, then the optional screener
            // term.
            NumVariables = 0;

            for (int att = 0; att < _model.Count; att++)
            {
                int numlevels = _model[att].Count;

                switch (_model.AttributeCodingMethods[att])
                {
                    case AttributeCodingMethod.Excluded:
                        {
                            break; // no contribution to choice
                        }
                    case AttributeCodingMethod.PartWorth:
                        {
                            // One level serves as reference, so an attribute with 4 levels adds 3
                            // coefficients, or 4 when RequiresExtraBYOParameter holds.
                            NumVariables += (numlevels - 1);
                            if (RequiresExtraBYOParameter(_model, omissions, att))
                            {
                                NumVariables++;
                            }
                            break;
                        }
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        {
                            // These codings use a single coefficient whatever the number of
                            // levels, plus the optional extra one.
                            NumVariables++;
                            if (RequiresExtraBYOParameter(_model, omissions, att))
                            {
                                NumVariables++;
                            }
                            break;
                        }
                    case AttributeCodingMethod.Piecewise:
                        {
                            // Counted the same way as part-worth coding: levels minus one, plus
                            // the optional extra one.
                            NumVariables += (numlevels - 1);
                            if (RequiresExtraBYOParameter(_model, omissions, att))
                            {
                                NumVariables++;
                            }
                            break;
                        }
                }
            }

            // interactions
            for (int interaction = 0; interaction < _model.Interactions.Count; interaction++)
            {
                AttributeInteraction inter = _model.Interactions[interaction];
                // Each interaction adds the product of its two attributes' coefficient counts; for
                // example, part-worth with 3 levels (2) by linear (1) adds 2.
                int att1 = inter.Attribute1, att2 = inter.Attribute2;
                int catsatt1 = 0, catsatt2 = 0;
                switch (_model.AttributeCodingMethods[att1])
                {
                    case AttributeCodingMethod.PartWorth:
                        catsatt1 = _model[att1].Count - 1;
                        break;
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        catsatt1 = 1;
                        break;
                    // An excluded attribute keeps a count of 0, so any interaction involving it
                    // adds nothing.
                    case AttributeCodingMethod.Excluded:
                        break;
                    // Piecewise attributes in an interaction make the constructor throw, so no
                    // provider is created.
                    case AttributeCodingMethod.Piecewise:
                        throw new System.NotImplementedException();
                }

                switch (_model.AttributeCodingMethods[att2])
                {
                    case AttributeCodingMethod.PartWorth:
                        catsatt2 = _model[att2].Count - 1;
                        break;
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        catsatt2 = 1;
                        break;
                    case AttributeCodingMethod.Excluded:
                        break;
                    case AttributeCodingMethod.Piecewise:
                        throw new System.NotImplementedException();
                }

                NumVariables += catsatt1 * catsatt2;
            }

            // if there is a screener parameter, then we need one more coefficient
            if (includeScreenerParameter)
                NumVariables++;

            _settings = settings;
        }

        /// <summary>
        /// Dispose does not call GC.SuppressFinalize, so the finalizer still runs after an explicit
        /// Dispose; the null check there turns that second call into a no-op.
        /// </summary>
        ~AcbcLogitBuildFileDataProvider()
        {
            Dispose();
        }

        // ----------------------------------------------------------------------------------------
        private static bool RequiresExtraBYOParameter(IAttributeModel modelinfo, List<AcbcOmittedLevelOption> lstOmissions, int att)
        {
            // True only when the attribute is not excluded, has no rank order, and its omission
            // option is LevelsOmitted; the omissions list is indexed by attribute, so it needs one
            // entry per attribute.
            return (modelinfo.AttributeCodingMethods[att] != AttributeCodingMethod.Excluded)
                    && (modelinfo[att].RankOrder == AttributeRankOrder.None)
                    && (lstOmissions[att] == AcbcOmittedLevelOption.LevelsOmitted);
        }

        #region IAcbcLogitSettings implementation
        /// <summary>
        /// These settings properties read straight from the settings object given to the
        /// constructor.
        /// </summary>
        public AcbcLogitReportDetail ReportDetail
        {
            get { return _settings.ReportDetail; }
        }

        public double StepValue
        {
            get { return _settings.StepValue; }
        }

        public int MaxIterations
        {
            get { return _settings.MaxIterations; }
        }

        public double ConvergenceLimit
        {
            get { return _settings.ConvergenceLimit; }
        }

        public IEnumerable<AcbcConstraint> Constraints
        {
            get { return _settings.Constraints; }
        }
        #endregion

        public IAttributeModel AttributeModel
        {
            get { return _model; }
        }

        /// <summary>
        /// The same list the constructor used when counting the extra coefficients.
        /// </summary>
        public IEnumerable<AcbcOmittedLevelOption> OmittedLevels { get; private set; }

        /// <summary>
        /// Set once in the constructor from the counting above.
        /// </summary>
        public int NumVariables { get; private set; }
        public bool IncludeScreenerParameter { get; private set; }
        public int SummedAttribute { get; private set; }

        public int NumRespondents
        {
            get { return _datafile.NumRespondents; }
        }

        /// <summary>
        /// Fills a new respondent from the reader; any exception, including one after Dispose has
        /// cleared the reader, gives null, so callers must check for null.
        /// </summary>
        public AcbcBuildRespondent GetRespondent(int idx)
        {
            try
            {
                AcbcBuildRespondent resp = new AcbcBuildRespondent();
                this._datafile.GetRespondent(idx, ref resp);
                return resp;
            }
            catch (Exception)
            {
                // just return null on an exception,
                // probably stepping beyond the end of the file
                return null;
            }
        }

        public void Dispose()
        {
            // The null check makes repeated calls harmless.
            if (_datafile != null)
            {
                _datafile.Dispose();
                _datafile = null;
            }
        }
    }
}
