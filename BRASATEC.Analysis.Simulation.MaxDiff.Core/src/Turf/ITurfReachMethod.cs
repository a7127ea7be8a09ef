/*
 * Reach rule contract: register respondents first, then score a portfolio of item indices for one
 * respondent.
 */
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal interface ITurfReachMethod
    {
        bool SupportsFrequency { get; }

        void AddRespondent(TurfRespondentRecord turfRespondent);

        (double reach, double? frequency) GetTurfResult(string id, int[] portfolio);
    }
}
