/*
 * Exposes a conjoint analysis model and a set of utility records through IConjointUtilityProvider.
 * The constructor maps the model's analysis type to aggregate or individual utilities, copies the
 * none-parameter flag and attribute model, and takes an array copy of the records. Respondent
 * lookups then run over that array by ID, and a found record is rejected if its fit or any utility
 * fails a validity check.
 */
namespace BRASATEC.ZaldeVia.ChoiceSimulator
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BRASATEC.Analysis.Utilities.Abstractions;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Interfaces;

    public class ConjointUtilityProvider : IConjointUtilityProvider
    {
        public ConjointUtilityProvider(IConjointAnalysisModel analysisModel, IEnumerable<LighthouseUtilityRecord> utilityRecords)
        {
            // Logit analyses map to Aggregate and the listed HB, latent class, regression, OLS and
            // threshold types to Individual; any other type throws NotImplementedException from
            // the constructor.
            UtilityType GetUtilityTypeFromAnaType(AnalysisType analysisType)
            {
                switch (analysisType)
                {
                    case AnalysisType.CbcLogit:
                    case AnalysisType.MaxDiffLogit:
                        return UtilityType.Aggregate;
                    case AnalysisType.AcaHb:
                    case AnalysisType.CbcHb:
                    case AnalysisType.MaxDiffHb:
                    case AnalysisType.CbcLatentClass:
                    case AnalysisType.MaxDiffLatentClass:
                    case AnalysisType.AcbcHb:
                    case AnalysisType.AcbcMonotoneRegression:
                    case AnalysisType.AcbcNoneThreshold:
                    case AnalysisType.AcaOls:
                    case AnalysisType.CvaOls:
                    case AnalysisType.CvaMonotoneRegression:
                    case AnalysisType.CvaHb:
                        return UtilityType.Individual;
                    default:
                        throw new NotImplementedException(nameof(analysisType));
                }
            }

            this.UtilityType = GetUtilityTypeFromAnaType(analysisModel.AnalysisType);
            this.ContainsNoneParameter = analysisModel.HasNoneParameter;
            this.Model = analysisModel.GetAttributeModel(true);
            // ToArray enumerates the source once, so later changes to that sequence do not reach
            // this provider.
            this._utilityRecords = utilityRecords.ToArray();
        }

        // --- properties ---------------------------------------------------------

        public UtilityType UtilityType { get; }

        public int RespondentCount => this._utilityRecords.Length;

        /// <summary>
        /// Reads the length of the first record's utilities, so it assumes at least one record and
        /// throws when the array is empty.
        /// </summary>
        public int UtilityCount => this._utilityRecords[0].Utilities.Length;

        // --- methods ------------------------------------------------------------

        public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
        {
            // The Select is deferred over the private array; callers get IDs in the order the
            // records were supplied.
            return Task.FromResult(this._utilityRecords.Select(v => v.ID));
        }

        public Task<UtilityRecord?> GetUtilitiesAsync(string? id, CancellationToken cancellationToken)
        {
            // A null id is looked up as the literal ID "1".
            var actualId = id ?? "1";
            // SingleOrDefault returns null when no record matches and throws when two records
            // share the ID.
            UtilityRecord? record = this._utilityRecords.SingleOrDefault(v => v.ID == actualId);

            if (record != null)
            {
                // Validation runs only on a found record; a null result is returned as is.
                if (!record.Fit.IsValid() || record.Utilities.Any(u => !u.IsValid()))
                {
                    throw new Exception("The utilities and/or fit from the provider are invalid.");
                }
            }

            return Task.FromResult(record);
        }

        public IAttributeModel Model { get; }

        public bool ContainsNoneParameter { get; }

        // --- data ---------------------------------------------------------------

        private readonly LighthouseUtilityRecord[] _utilityRecords;
    }
}
