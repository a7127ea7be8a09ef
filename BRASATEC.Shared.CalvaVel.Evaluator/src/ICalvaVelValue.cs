/*
 * Common contract for evaluator values, exposing only their language type.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    public interface ICalvaVelValue
    {
        CalvaVelType Type { get; }
    }
}
