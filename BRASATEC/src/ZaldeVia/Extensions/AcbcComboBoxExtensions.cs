/*
 * Converts DefaultableYesNo values to the positions 0, 1 and 2 of a three-item combobox and back,
 * so DEFAULT, YES and NO round-trip through the selected index. Input that matches no case falls
 * back to index 0 or DEFAULT.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extensions used for enumerations in ACBC comboboxes
    /// </summary>
    [ExcludeFromCodeCoverage]
    static class AcbcComboBoxExtensions
    {
        public static int ToAcbcComboBoxIndex(this DefaultableYesNo defaultableYesNo)
        {
            switch (defaultableYesNo)
            {
                case DefaultableYesNo.DEFAULT:
                    return 0;
                case DefaultableYesNo.YES:
                    return 1;
                case DefaultableYesNo.NO:
                    return 2;
            }

            // Reached when no case matched, such as a value cast from an undefined number; it maps
            // to the DEFAULT position.
            return 0;
        }

        public static DefaultableYesNo FromAcbcComboBoxIndex(this int index)
        {
            switch (index)
            {
                case 0:
                    return DefaultableYesNo.DEFAULT;
                case 1:
                    return DefaultableYesNo.YES;
                case 2:
                    return DefaultableYesNo.NO;
            }

            // Indexes outside 0 to 2, such as -1 or 3, become DEFAULT.
            return DefaultableYesNo.DEFAULT;
        }
    }
}
