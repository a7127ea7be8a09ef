/*
 * Two item orders; Random is zero and so is the default value.
 */
namespace LighthouseStudio.Core.Classes.MaxDiff;

public enum MaxDiffDesignItemOrder
{
    Random = 0,
    ListOrder = 1,
}
