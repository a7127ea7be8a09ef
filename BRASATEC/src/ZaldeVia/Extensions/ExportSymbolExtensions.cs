/*
 * Detects whether a variable's value labels describe a 0/1 boolean, and reads a label's value as
 * an int.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class ExportSymbolExtensions
    {
        public static bool IsBoolean(this IEnumerable<ExportSymbol.ValueLabel> valueLabels)
        {
            // This needs exactly two labels, both integers, one 0 and one 1. Values 0 and 1 pass,
            // while 1 and 1, or 0 and 2, do not.
            if (valueLabels != null && valueLabels.Count() == 2)
            {
                if (valueLabels.All(x => x.Value.IsInteger()))
                {
                    var isZero = valueLabels.Any(x => x.GetValueTypeAsInteger() == 0);
                    var isOne = valueLabels.Any(x => x.GetValueTypeAsInteger() == 1);
                    return isZero && isOne;
                }
            }

            return false;
        }

        public static int GetValueTypeAsInteger(this ExportSymbol.ValueLabel valueLabel)
        {
            // Convert.ChangeType throws when Value can't be converted to int.
            return (int)Convert.ChangeType(valueLabel.Value, typeof(int));
        }
    }
}
