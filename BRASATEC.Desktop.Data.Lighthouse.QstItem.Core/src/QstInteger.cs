/*
 * Renders an integer as decimal text, space-padded on the left to Length unless Length is -1.
 */
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstInteger : IQstItem
    {
        public QstInteger(int value, int length = -1)
        {
            Value = value;
            Length = length;
        }
        public int Value { get; }
        public int Length { get; }

        public string GetText(Dictionary<string, string> k)
        {
            if (Length == -1)
            {
                return Value.ToString();
            }
            // Example: 42 with Length 9 gives seven spaces then "42"; more digits than Length
            // gives a negative count, which throws.
            return new string(' ', Length - Value.ToString().Length) + Value.ToString();
        }
    }
}
