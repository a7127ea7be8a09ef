/*
 * Chooses the utility store by its estimated byte size.
 */
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;

namespace BRASATEC.Analysis.Utilities.RespondentUtilities.Core
{
    public static class RespondentUtilitiesFactory
    {
        private const long Threshold = 32L*1024*1024;

        public static IRespondentUtilities Create(int respCount, int utilityCount)
        {
            // Uses the same per-record size as the mapped store: 100,000 respondents with 50
            // utilities give 40,800,000 bytes, which is above the 33,554,432-byte threshold.
            return (long) respCount*(utilityCount*8+8) > Threshold
                ? (IRespondentUtilities) new MMFRespondentUtilities(respCount, utilityCount)
                : new RespondentUtilities();
        }
    }
}
