/*
 * Holds one respondent's id, weight and utilities, with the utilities indexed by item position.
 */
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class TurfRespondentRecord
    {
        public TurfRespondentRecord(string respondentId, double? respondentWeight, double[] utilities)
        {
            RespondentId = respondentId;
            // A missing weight defaults to 1.0.
            RespondentWeight = respondentWeight ?? 1.0;
            Utilities = utilities;
        }

        public string RespondentId { get; }
        public double RespondentWeight { get; }
        public double[] Utilities { get; }
    }
}
