/*
 * Presents a fixed set of Lighthouse utility records as an IConjointUtilityProvider. The
 * constructor does four things: derives an aggregate or individual utility type from the analysis
 * type, records the none-parameter flag, fetches the attribute model, and copies the records into
 * an array. Counts, respondent ids, per-id lookups and metadata all come from that array and are
 * returned as completed tasks. GetProviderMetaDataAsync just awaits GetConjointMetaDataAsync.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.UtilityClasses
{
public class UtilityDataProvider : IConjointUtilityProvider
{
    private readonly UtilityType _utilityType;
	private readonly LighthouseUtilityRecord[] _utilityRecords;
	private readonly IAttributeModel _attributeModel;
	private readonly bool _containsNone;

    public UtilityDataProvider(IConjointAnalysisModel analysisModel, System.Collections.Generic.IEnumerable<LighthouseUtilityRecord> utlityRecords)
    {
		// The two logit analyses map to Aggregate. The HB, OLS, monotone regression,
		// none-threshold and latent class analyses map to Individual. Any other value throws
		// NotImplementedException, carrying the parameter name as its message.
		UtilityType GetUtilityTypeFromAnaType(AnalysisType analysisType)
		{
			switch(analysisType)
			{
				case AnalysisType.CbcLogit:
				case AnalysisType.MaxDiffLogit:
					return UtilityType.Aggregate;

				case AnalysisType.MaxDiffHb:
				case AnalysisType.AcaHb:
				case AnalysisType.AcaOls:
				case AnalysisType.AcbcHb:
				case AnalysisType.AcbcMonotoneRegression:
				case AnalysisType.AcbcNoneThreshold:
				case AnalysisType.CvaHb:
				case AnalysisType.CvaOls:
				case AnalysisType.CvaMonotoneRegression:
				case AnalysisType.CbcLatentClass:
				case AnalysisType.CbcHb:
				case AnalysisType.MaxDiffLatentClass:
					return UtilityType.Individual;

				default:					
					throw new NotImplementedException(nameof(analysisType));
			}
		}
		
		this._utilityType = GetUtilityTypeFromAnaType(analysisModel.AnalysisType);
		this._containsNone = analysisModel.HasNoneParameter;
		this._attributeModel = analysisModel.GetAttributeModel(true);
		// The records are copied into an array once, so the counts and lookups below never
		// re-enumerate the caller's sequence.
		this._utilityRecords = utlityRecords.ToArray();
	}

    #region IUtilityProvider Members

    public UtilityType UtilityType => this._utilityType;

    public int RespondentCount => this._utilityRecords.Length;

    /// <summary>
    /// Taken from the first record, like the meta data below.
    /// </summary>
    public int UtilityCount => this._utilityRecords[0].Utilities.Length;

    /// <summary>
    /// Ids come out in record order. Select is deferred, so the array is walked only when the
    /// caller enumerates the result.
    /// </summary>
    public Task<System.Collections.Generic.IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken)
    {
        //Lighthouse templates currently persist respondent utilities in ID order.
        return Task.FromResult(this._utilityRecords.Select(v => v.ID));
	}

    public async Task<UtilityProviderMetaData> GetProviderMetaDataAsync(CancellationToken cancellationToken)
    {
        return await this.GetConjointMetaDataAsync(cancellationToken).ConfigureAwait(false);
    }

    public Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
    {
	    // A null id looks up the record whose ID is "1".
	    var actualId = id ?? "1";

        // This gives null when no record matches. It throws InvalidOperationException when two
        // records share the ID.
        UtilityRecord result = this._utilityRecords.SingleOrDefault(v => v.ID == actualId);

		// Validity is checked only for a found record; a missing id still returns null. A fit or
		// any single utility that fails IsValid aborts the call.
		if (result != null && (!result.Fit.IsValid() || result.Utilities.Any(u => !u.IsValid())))
		{
            // This an issue with the data returned by a template engine or telemetry.
            throw new Exception("The utilities and/or fit from the provider are invalid.");
		}

		return Task.FromResult(result);
    }

    #endregion

    #region IConjointUtilityProvider Members

    public IAttributeModel Model => this._attributeModel;

    public bool ContainsNoneParameter => this._containsNone;

    public Task<ConjointUtilityProviderMetaData> GetConjointMetaDataAsync(CancellationToken cancellationToken)
    {
        // A new metadata object is built on each call. UtilityCount is taken from the first
        // record, so an empty record set throws IndexOutOfRangeException here, as it does in
        // UtilityCount.
        return Task.FromResult(new ConjointUtilityProviderMetaData{UtilityType = this._utilityType, UtilityCount = this._utilityRecords[0].Utilities.Length, RespondentCount = this._utilityRecords.Length, Model = this._attributeModel, ContainsNoneParameter = this._containsNone});
	}

    #endregion
}
}
