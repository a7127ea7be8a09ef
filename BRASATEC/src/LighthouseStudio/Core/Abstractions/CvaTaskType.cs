/*
 * Task kinds numbered 1 and 2, so the default 0 has no named member.
 */
namespace LighthouseStudio.Core.Abstractions
{
  public enum CvaTaskType
  {
    PairwiseComparison = 1,
    SingleConcept = 2
  }
}
