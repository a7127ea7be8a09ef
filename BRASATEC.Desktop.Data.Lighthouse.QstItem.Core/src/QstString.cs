using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Core
{
    public class QstString : IQstItem
    {
        public QstString(string value="")
        {
            Value = value;
        }

        public string Value { get; }

        public string GetText(Dictionary<string, string> k)
        {
            var tmp = Value;
            // Backslashes are doubled before quotes are escaped; reversing the order would double
            // the backslash added for each quote.
            tmp = tmp.Replace(@"\", @"\\");
            tmp = tmp.Replace(@"'", @"\'");

            tmp = tmp.Replace("\r\n", "\n"); // Strings within an application-editor .sch file use the LF instead of CR+LF
            // Runs after the CR+LF step so a pair becomes one LF, not two.
            tmp = tmp.Replace("\r", "\n"); // Strings within an application-editor .sch file use the LF instead of CR

            return $"'{tmp}'";
        }
    }
}
