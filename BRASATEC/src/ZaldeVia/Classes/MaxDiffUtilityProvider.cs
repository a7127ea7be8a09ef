/*
 * Serves MaxDiff utilities that were already estimated, looked up by respondent ID. The
 * constructor fixes the utility type from the analysis type and sets whether an anchor is present
 * from the model's anchoring flags. It then copies the records into an array that every member
 * reads from.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Extensions.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.MaxDiff;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Utility provider for MaxDiff
    /// </summary>
    internal class MaxDiffUtilityProvider : IMaxDiffUtilityProvider
    {
        private readonly LighthouseUtilityRecord[] _utilityRecords;

        public MaxDiffUtilityProvider(MaxDiffExerciseAnalysisModel analysisModel, IEnumerable<LighthouseUtilityRecord> utilityRecords)
        {
            UtilityType GetUtilityTypeFromAnaType(AnalysisType analysisType)
            {
                switch (analysisType)
                {
                    case AnalysisType.MaxDiffLogit:
                        return UtilityType.Aggregate;
                    case AnalysisType.MaxDiffHb:
                        return UtilityType.Individual;
                    case AnalysisType.MaxDiffLatentClass:
                        return UtilityType.Segments;
                    default:
                        // Analysis types other than logit, HB and latent class stop construction
                        // here.
                        throw new NotImplementedException(nameof(analysisType));
                }
            }

            UtilityType = GetUtilityTypeFromAnaType(analysisModel.AnalysisType);
            _utilityRecords = utilityRecords.ToArray();
            ContainsAnchor = analysisModel.UseDirectLogicInAnalysis || analysisModel.UseIndirectInAnalysis;
        }

        public UtilityType UtilityType { get; }
        public int RespondentCount => _utilityRecords.Length;
        /// <summary>
        /// Taken from the first record, so this throws when there are no records.
        /// </summary>
        public int UtilityCount => _utilityRecords[0].Utilities.Length;
        public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
            => Task.FromResult(_utilityRecords.Select(v => v.ID));

        public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
        {
            var actualId = id ?? "1";
            // SingleOrDefault returns null for an unknown ID, which is passed back as the task
            // result, and throws if two records share the ID.
            UtilityRecord record = _utilityRecords.SingleOrDefault(v => v.ID == actualId);
            if (record != null)
            {
                // Only a found record is checked; one with an invalid fit or any invalid utility
                // value makes the call throw instead of returning it.
                if (!record.Fit.IsValid() || record.Utilities.Any(u => !u.IsValid()))
                {
                    throw new Exception("The utilities and/or fit from the provider are invalid.");
                }
            }
            return Task.FromResult(record);
        }

        public bool ContainsAnchor { get; }
    }

}
