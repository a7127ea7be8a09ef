/*
 * Models one respondent's MaxDiff answers. Each Task holds the items shown, the best and worst
 * picks and an anchor response. A Respondent groups its tasks with a weight, demographics and
 * per-item anchor responses.
 */
using BRASATEC.Data;

namespace BRASATEC.Analysis.MaxDiff
{
    public class Task
    {
        public const int MissingResponse = -1;

        public int[] Items { get; set; }
        public int Best { get; set; }
        public int Worst { get; set; }

        public DualAnchorResponse AnchorResponse { get; set; }

        public Task()
        {
            // Best and Worst start as MissingResponse (-1), so an unanswered pick stays marked
            // until a value is assigned.
            Best = MissingResponse;
            Worst = MissingResponse;

            AnchorResponse = DualAnchorResponse.Missing;
        }
    }

    public class Respondent
    {
        public string ID { get; set; }
        public double Weight { get; set; }
        public double[] Demographics { get; set; }
        public Task[] Tasks { get; set; }

        /// <summary>
        /// Used only for zero-anchored methods
        /// </summary>
        public BinaryAnchorResponse[] ItemAnchorResponses { get; set; }

        public Respondent()
        {
            // The weight defaults to 1, so an unweighted respondent counts the same as every other
            // unweighted respondent.
            Weight = 1;
        }
    }
}
