using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Files.Writers.Conjoint.LegacyHbu;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Cbc.TieDraws
{
    /// <summary>
    /// Enforces CBC constraints on STAN draws by tying each draw monotonically, then averages each
    /// respondent's tied draws into one utility vector per respondent, written to a .hbu file and a
    /// .csv file. STAN estimates effects-coded parameters (one reference level dropped), so each
    /// draw holds the effects-coded utilities with the none parameter last; the outputs hold one
    /// value per level.
    /// </summary>
    public class StanCbcTieDraws
    {
        private readonly IAttributeModel _attributeModel;
        private readonly bool _hasNoneOption;
        private readonly CbcConstraint[] _constraints;

        /// <param name="constraints">The constraints to enforce; null ties nothing, so the draws
        /// are only averaged.</param>
        public StanCbcTieDraws(IAttributeModel attributeModel, bool hasNoneOption, CbcConstraint[] constraints)
        {
            _attributeModel = attributeModel;
            _hasNoneOption = hasNoneOption;
            _constraints = constraints ?? new CbcConstraint[0];
        }

        /// <summary>
        /// Errors and cancellation come back in the result; on success its model is the .hbu file.
        /// </summary>
        public async Task<OperationResult<string>> RunAsync(IUtilityDrawsProvider drawsProvider, string hbuFile, string csvFile, CultureInfo cultureInfo, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                int expected = _attributeModel.GetCodedParameterCount(VariableCodingMethod.CategoricalEffects, false, _hasNoneOption);
                if (drawsProvider.UtilityCount != expected)
                {
                    throw new Exception(string.Format("The draw file contains {0} utilities, but the attribute settings would result in {1} expected utilities.  Please check your attribute settings and try again.", drawsProvider.UtilityCount, expected));
                }

                CbcConstraintAlgorithmBase algorithm = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(_constraints, VariableCodingMethod.CategoricalEffects, _attributeModel, expected);
                List<string> ids = (await drawsProvider.GetRespondentIdsAsync(cancellationToken).ConfigureAwait(false)).ToList();
                int drawCount = drawsProvider.DrawCount;

                using (var hbuWriter = new LegacyUtilityFileWriter(hbuFile))
                using (var csvWriter = new CsvFileWriter(csvFile, cultureInfo))
                {
                    hbuWriter.WriteHeader(_attributeModel, _hasNoneOption);
                    csvWriter.WriteRecord(new[] { "Respondent", "Fit Statistic (RLH)" }.Concat(_attributeModel.GetExpandedVariableLabels(_hasNoneOption, false)));

                    for (int resp = 0; resp < ids.Count; resp++)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // Falls back to the 1-based position unless the id is a positive integer.
                        int respondentNumber = int.TryParse(ids[resp], NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) && id > 0 ? id : resp + 1;
                        progress?.Report(new ProgressUpdate(resp / (double)ids.Count, string.Format("Processing respondent {0}...", respondentNumber)));

                        double[] averages = null;
                        double fit = 0;
                        for (int draw = 0; draw < drawCount; draw++)
                        {
                            UtilityRecord record = await drawsProvider.GetDrawAsync(ids[resp], draw, cancellationToken).ConfigureAwait(false);
                            // The fit written out is that of the last draw, not an average.
                            fit = record.Fit;

                            // Constraints are attribute-wide, so each draw is tied before the
                            // draws are averaged.
                            double[] tied = EffectsCodingHelpers.Expand(algorithm.Constrain(record.Utilities), _attributeModel, _hasNoneOption);
                            if (averages == null)
                            {
                                averages = new double[tied.Length];
                            }
                            for (int i = 0; i < tied.Length; i++)
                            {
                                averages[i] += tied[i] / drawCount;
                            }
                        }
                        averages = averages ?? new double[0];

                        hbuWriter.WriteRespondent(respondentNumber, fit, _hasNoneOption, averages);
                        csvWriter.WriteRecord(new object[] { respondentNumber, fit }.Concat(averages.Cast<object>()));
                    }
                }

                progress?.Report(new ProgressUpdate(1, string.Format("{0} respondents processed.", ids.Count)));
                return new OperationResult<string>(OperationResultStatus.Success, null, hbuFile);
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<string>(OperationResultStatus.Cancelled, "Canceled", null);
            }
            catch (Exception ex)
            {
                return new OperationResult<string>(OperationResultStatus.Error, ex.Message, null);
            }
        }
    }
}
