/*
 * Simple holders for the three value types. Each reports its fixed CalvaVelType next to a settable
 * value of the matching .NET type.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    public class NumberValue : ICalvaVelValue
    {
        public CalvaVelType Type => CalvaVelType.Number;

        public double Value { get; set; }
    }

    public class StringValue : ICalvaVelValue
    {
        public CalvaVelType Type => CalvaVelType.String;

        public string Value { get; set; }
    }

    public class BooleanValue : ICalvaVelValue
    {
        public CalvaVelType Type => CalvaVelType.Boolean;

        public bool Value { get; set; }
    }
}
