using System;
using System.Collections.Generic;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Provides data to the HBLogit Engine.  This particular implementation gets data by
    /// reading an HB Build file.
    ///
    /// In addition to data it also provides some settings
    /// </summary>
    internal class LogitBuildFileDataProvider : ILogitDataProvider, ILogitSettings, IDisposable
    {
        private ACBCBuildFileReader _datafile;
        private IAttributeModel _model;
        private ILogitSettings _settings;

        /// <summary>
        /// Constructs a DataProvider to provide data and settings for the LogitEngine
        /// </summary>
        /// <param name="strBuildFile">The HB Build file that is to be used.</param>
        /// <param name="settings">The HB Settings file.</param>
        public LogitBuildFileDataProvider(string strBuildFile, ILogitSettings settings)
        {
            // define the data file object
            _datafile = ACBCBuildFileReader.Open(strBuildFile);

            // initialize some model information
            _model = new AttributeModel();
            var lstOmissions = new List<OmittedLevelOption>();
            bool includeScreenerParameter = false;
            int summedAttribute = -1;
            // The reader fills these values through ref. The summed attribute stays -1 if the
            // reader leaves it unchanged.
            _datafile.ReadProjectData(ref _model, ref lstOmissions, ref includeScreenerParameter, ref summedAttribute);
            OmittedLevels = lstOmissions;
            IncludeScreenerParameter = includeScreenerParameter;
            SummedAttribute = summedAttribute;

            // determine the number of variables implied by the study design and the criterion type
            NumVariables = 0;
            for (int a = 0; a < _model.AttributeCount; a++)
            {
                // calculate the number of levels
                int numLevels = _model.GetAttributeLevelCount(a);

                // depending on coding method, get list of variables
                switch (_model.GetAttributeCodingMethod(a))
                {
                    // Excluded attributes add no variables to the count, and
                    // RequiresExtraBYOParameter also rejects them.
                    case AttributeCodingMethod.Excluded:
                        continue;

                    case AttributeCodingMethod.PartWorth:
                        // Part-worth coding drops one reference level. For example, an attribute
                        // with 4 levels gives 3 variables, or 4 if the extra parameter applies.
                        NumVariables += numLevels - 1;
                        if (RequiresExtraBYOParameter(_model, lstOmissions, a))
                        {
                            NumVariables++;
                        }
                        continue;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        // Linear, log-linear and user-specified coding each count as one variable,
                        // whatever the level count.
                        NumVariables++;
                        if (RequiresExtraBYOParameter(_model, lstOmissions, a))
                        {
                            NumVariables++;
                        }
                        continue;

                    case AttributeCodingMethod.Piecewise:
                        // Piecewise coding is counted like part-worth coding: 5 levels give 4
                        // variables.
                        NumVariables += numLevels - 1;
                        if (RequiresExtraBYOParameter(_model, lstOmissions, a))
                        {
                            NumVariables++;
                        }
                        continue;

                    default:
                        continue;
                }
            }

            //	Include interactions between pairs of main effects
            // interactions
            for (int i = 0; i < _model.InteractionCount; i++)
            {
                int attrX = 0;
                int attrY = 0;

                _model.GetInteraction(i, ref attrX, ref attrY);

                int levelslookX = 0;
                int levelslookY = 0;

                // Excluded attributes and unknown methods match no case here, so their level
                // look stays 0. Any interaction that involves them then adds nothing.
                switch (_model.GetAttributeCodingMethod(attrX))
                {
                    case AttributeCodingMethod.PartWorth:
                        levelslookX = _model.GetAttributeLevelCount(attrX) - 1;
                        break;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        levelslookX = 1;
                        break;

                    case AttributeCodingMethod.Piecewise:
                        // Interactions with a piecewise attribute are not supported, so the
                        // constructor throws when one is present.
                        throw new NotImplementedException();
                }
                switch (_model.GetAttributeCodingMethod(attrY))
                {
                    case AttributeCodingMethod.PartWorth:
                        levelslookY = _model.GetAttributeLevelCount(attrY) - 1;
                        break;

                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.UserSpecified:
                        levelslookY = 1;
                        break;

                    case AttributeCodingMethod.Piecewise:
                        throw new NotImplementedException();
                }

                // An interaction adds one variable for each pair of coded columns. For example, an
                // part-worth attribute with 4 levels crossed with a linear attribute adds 3 * 1 = 3.
                NumVariables += (levelslookX * levelslookY);
            }


            // The screener parameter is counted after all main effects and interactions.
            if (IncludeScreenerParameter)
            {
                NumVariables++;
            }

            // The settings properties below all forward to this object, so a null settings
            // argument only fails when one of them is read.
            _settings = settings;
        }

        /// <summary>
        /// Object Finalization
        /// </summary>
        ~LogitBuildFileDataProvider()
        {
            // The finalizer calls the same Dispose. Setting _datafile to null below makes a second
            // call do nothing.
            Dispose();
        }

        /// <summary>
        /// An extra parameter is added only when all three conditions hold: the attribute is not
        /// excluded, its rank order is linear, and its worst levels are omitted. lstOmissions
        /// is indexed by attribute, so it must hold one entry for each attribute in the model.
        /// </summary>
        private static bool RequiresExtraBYOParameter(IAttributeModel modelinfo, List<OmittedLevelOption> lstOmissions, int att)
        {
            return modelinfo.GetAttributeCodingMethod(att) != AttributeCodingMethod.Excluded &&
                   modelinfo.GetAttributeRankOrder(att) == AttributeRankOrder.LinearOrder &&
                   lstOmissions[att] == OmittedLevelOption.WorstLevelsOmitted;
        }

        public LogitReportDetail ReportDetail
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

        public IEnumerable<Constraint> Constraints
        {
            get { return _settings.Constraints; }
        }

        public IAttributeModel AttributeModel
        {
            get { return _model; }
        }

        public IEnumerable<OmittedLevelOption> OmittedLevels { get; private set; }

        public int NumVariables { get; private set; }

        public bool IncludeScreenerParameter { get; private set; }

        public int SummedAttribute { get; private set; }

        /// <summary>
        /// Reports the number of respondents in the data set.  Note that in the current implementation
        /// this will read the HB file to obtain the number of respondents.
        /// </summary>
        public int NumRespondents
        {
            get
            {
                return _datafile.NumRespondents;
            }
        }

        /// <summary>
        /// Reads the respondent data from the HB data file.
        /// </summary>
        /// <param name="idx">The HB file respondent index of the respondent data to read.</param>
        /// <returns>The indicated Respondent</returns>
        public BuildRespondent GetRespondent(int idx)
        {
            try
            {
                BuildRespondent thisResp = new BuildRespondent();

                _datafile.GetRespondent(idx, ref thisResp);

                return thisResp;
            }
            catch (Exception)
            {
                // Any failure while reading a respondent is swallowed. Callers must treat null as
                // an unreadable respondent.
                return null;
            }
        }

        /// <summary>
        /// Relesase memory and handles consumed.
        /// </summary>
        public void Dispose()
        {
            if (this._datafile != null)
            {
                _datafile.Dispose();
                // After Dispose, NumRespondents and GetRespondent can no longer reach the file.
                // GetRespondent returns null, and NumRespondents throws.
                _datafile = null;
            }
        }
    }
}
