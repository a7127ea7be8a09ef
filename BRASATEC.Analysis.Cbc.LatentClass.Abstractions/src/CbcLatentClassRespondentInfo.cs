/*
 * Plain mutable holder for one respondent's result: a group count, per-group probabilities, one
 * assigned group index and a utility array, with no logic.
 */
namespace BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

public class CbcLatentClassRespondentInfo
{
    public int GroupCount { get; set; }
    public double[] GroupProbabilities { get; set; }
    public int GroupMembership { get; set; }
    public double[] Utilities { get; set; }
}
