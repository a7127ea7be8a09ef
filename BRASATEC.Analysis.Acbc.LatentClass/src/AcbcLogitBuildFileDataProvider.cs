/*
 * Opens a build file and reads the attribute model, omitted-level options, screener flag and
 * summed attribute from it once, in the constructor. It then counts the estimated parameters from
 * each attribute's coding method, each pairwise interaction and the screener flag. Estimation
 * settings are read through from the supplied settings object. Respondents are read from the open
 * file on demand, so respondent access has to happen before disposal releases the reader.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;

namespace BRASATEC.Analysis.Acbc.LatentClass
{
    public class AcbcLogitBuildFileDataProvider : IAcbcLogitDataProvider, IDisposable
    {
        private readonly IAcbcLogitSettings _settings;
        private AcbcBuildFileReader _datafile;
        private readonly IAttributeModel _model;

        public AcbcLogitBuildFileDataProvider(string strBuildFile, IAcbcLogitSettings settings)
        {
            // The reader stays open for the object's lifetime, and ReadProjectData fills the model
            // and the three locals through their ref parameters.
            _datafile = AcbcBuildFileReader.Open(strBuildFile);
            _model = new AttributeModel();
            List<AcbcOmittedLevelOption> lstOmissions = new List<AcbcOmittedLevelOption>();
            bool bScreener = false;
            int iSummedAttribute = -1;
            // RequiresExtraBYOParameter indexes lstOmissions by attribute index, so it needs one
            // entry per attribute.
            _datafile.ReadProjectData(ref _model, ref lstOmissions, ref bScreener, ref iSummedAttribute);

            OmittedLevels = lstOmissions;
            IncludeScreenerParameter = bScreener;
            SummedAttribute = iSummedAttribute;

            NumVariables = 0;

            // Dummy and effects coding take levels minus one parameters (5 levels gives 4),
            // standard, linear and quasi-continuous coding take one, and ignored attributes take
            // none. Each counted attribute gains one more parameter when RequiresExtraBYOParameter
            // holds, and coding methods not matched here add nothing.
            for (var attributeIndex = 0; attributeIndex < _model.Count; attributeIndex++)
            {
                int numLevels = _model[attributeIndex].Count;
                switch (_model.AttributeCodingMethods[attributeIndex])
                {
                    case AttributeCodingMethod.Ignored:
                        continue;
                    case AttributeCodingMethod.Dummy:
                        NumVariables += numLevels - 1;
                        if (!RequiresExtraBYOParameter(_model, lstOmissions, attributeIndex)) continue;
                        NumVariables++;
                        continue;
                    case AttributeCodingMethod.Standard:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.QuasiContinuous:
                        NumVariables++;
                        if (!RequiresExtraBYOParameter(_model, lstOmissions, attributeIndex)) continue;
                        NumVariables++;
                        continue;
                    case AttributeCodingMethod.EffectsCoded:
                        NumVariables += numLevels - 1;
                        if (RequiresExtraBYOParameter(_model, lstOmissions, attributeIndex))
                        {
                            NumVariables++;
                        }
                        break;
                }
            }
            // Each interaction adds the product of its two attributes' parameter counts, without
            // the extra BYO parameter. For example, a 4-level dummy attribute with a linear one
            // gives 3 × 1 = 3. An ignored attribute leaves its count at 0, so the interaction adds
            // nothing, and an effects-coded attribute throws NotImplementedException.
            for (var interactionIndex = 0; interactionIndex < _model.Interactions.Count; interactionIndex++)
            {
                AttributeInteraction interaction = _model.Interactions[interactionIndex];
                int attribute1Index = interaction.Attribute1;
                int attribute2Index = interaction.Attribute2;

                int vars1 = 0;
                int vars2 = 0;

                switch (_model.AttributeCodingMethods[attribute1Index])
                {
                    case AttributeCodingMethod.Dummy:
                        vars1 = _model[attribute1Index].Count - 1;
                        break;
                    case AttributeCodingMethod.Standard:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.QuasiContinuous:
                        vars1 = 1;
                        break;
                    case AttributeCodingMethod.EffectsCoded:
                        throw new NotImplementedException();
                }

                switch (_model.AttributeCodingMethods[attribute2Index])
                {
                    case AttributeCodingMethod.Dummy:
                        vars2 = _model[attribute2Index].Count - 1;
                        break;
                    case AttributeCodingMethod.Standard:
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.QuasiContinuous:
                        vars2 = 1;
                        break;
                    case AttributeCodingMethod.EffectsCoded:
                        throw new NotImplementedException();
                }

                NumVariables += vars1 * vars2;
            }
            // The screener takes one parameter of its own.
            if (bScreener)
            {
                NumVariables++;
            }

            _settings = settings;
        }

        /// <summary>
        /// Releases the reader if Dispose was never called, and the null check in Dispose makes the
        /// second call harmless.
        /// </summary>
        ~AcbcLogitBuildFileDataProvider()
        {
            Dispose();
        }

        /// <summary>
        /// True only for a non-ignored attribute with no rank order whose omitted-level option is
        /// LowestUtility.
        /// </summary>
        private static bool RequiresExtraBYOParameter(IAttributeModel modelinfo,
                                                      List<AcbcOmittedLevelOption> lstOmissions, int att)
        {
            return (modelinfo.AttributeCodingMethods[att] != AttributeCodingMethod.Ignored &&
                    modelinfo[att].RankOrder == AttributeRankOrder.None &&
                    lstOmissions[att] == AcbcOmittedLevelOption.LowestUtility);
        }

        /// <summary>
        /// These settings are read from the settings object on each access rather than being copied
        /// at construction.
        /// </summary>
        public AcbcLogitReportDetail ReportDetail => _settings.ReportDetail;

        public double StepValue => _settings.StepValue;

        public int MaxIterations => _settings.MaxIterations;

        public double ConvergenceLimit => _settings.ConvergenceLimit;

        public IList<AcbcConstraint> Constraints => _settings.Constraints;

        public IAttributeModel AttributeModel => _model;

        public IList<AcbcOmittedLevelOption> OmittedLevels { get; private set; }

        public int NumVariables { get; private set; }

        public bool IncludeScreenerParameter { get; private set; }

        public int SummedAttribute { get; private set; }

        public int NumRespondents => _datafile.NumRespondents;

        /// <summary>
        /// Any exception from the reader is swallowed and null is returned, which also happens
        /// after disposal because the null reader field throws. Callers must check for null.
        /// </summary>
        public AcbcBuildRespondent GetRespondent(int idx)
        {
            try
            {
                var r = new AcbcBuildRespondent();
                _datafile.GetRespondent(idx, ref r);
                return r;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Nulling the field makes repeated calls do nothing. After this, NumRespondents throws and
        /// GetRespondent returns null.
        /// </summary>
        public void Dispose()
        {
            if (_datafile != null)
            {
                _datafile.Dispose();
                _datafile = null;
            }
        }
    }
}
