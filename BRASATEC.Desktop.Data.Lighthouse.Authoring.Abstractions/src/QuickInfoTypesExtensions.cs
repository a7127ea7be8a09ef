/*
 * Defines bit-flag quick-info categories with display descriptions, maps CalvaVel types onto them,
 * and renders a flag combination as text. AuthoringVariables ORs the mapped flags of each
 * variable's types into one value, and EnumToString turns such a value back into a comma-separated
 * list of descriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions
{
    /// <summary>
    /// Every member except Undefined is a distinct single bit, so any set of categories fits in one
    /// value built with |.
    /// </summary>
    [Flags]
    public enum QuickInfoTypes
    {
        /// <summary>
        /// Zero, so HasFlag(Undefined) is true for every value; EnumToString therefore skips it
        /// explicitly.
        /// </summary>
        [Description("")]
        Undefined                 = 0,

        [Description("Numeric")]
        Numeric                   = 1 << 0,

        [Description("String")]
        String                    = 1 << 1,

        [Description("Boolean")]
        Boolean                   = 1 << 2,

        [Description("List")]
        List                      = 1 << 3,

        [Description("Loop")]
        Loop                      = 1 << 4,

        [Description("Acbc Exercise")]
        AcbcExercise              = 1 << 5,

        [Description("Aca Exercise")]
        AcaExercise               = 1 << 6,

        [Description("MaxDiff Exercise")]
        MaxDiffExercise           = 1 << 7,

        [Description("Text Question")]
        TextQuestion              = 1 << 8,

        [Description("Grid Question")]
        GridQuestion              = 1 << 9,

        [Description("Free Format Question")]
        FreeFormatQuestion        = 1 << 10,
    }

    [UsedImplicitly]
    public static class QuickInfoTypesExtensions
    {
        /// <summary>
        /// Maps one CalvaVel type to the flags it can stand for; callers combine the results of
        /// several types with |.
        /// </summary>
        internal static QuickInfoTypes CalvaVelTypeToQuickInfo(this CalvaVelType calvaVelType)
        {
            switch (calvaVelType)
            {
                case CalvaVelType.Undefined:
                    return QuickInfoTypes.Undefined;

                // Data sources map to two categories at once, Numeric | Boolean, which is 5.
                case CalvaVelType.DataSource:
                case CalvaVelType.DataSourceList:
                    return QuickInfoTypes.Numeric | QuickInfoTypes.Boolean;

                case CalvaVelType.Integer:
                case CalvaVelType.Long:
                case CalvaVelType.Decimal:
                case CalvaVelType.RandomInteger:
                case CalvaVelType.RandomDouble:
                case CalvaVelType.RandomNormal:
                case CalvaVelType.Round:
                case CalvaVelType.RoundDown:
                case CalvaVelType.RoundUp:
                case CalvaVelType.String2Float:
                case CalvaVelType.String2Int:
                case CalvaVelType.Div:
                    return QuickInfoTypes.Numeric;

                case CalvaVelType.String:
                case CalvaVelType.GetString:
                case CalvaVelType.String2DateTime:
                case CalvaVelType.Float2String:
                case CalvaVelType.Boolean2String:
                    return QuickInfoTypes.String;

                case CalvaVelType.Boolean:
                    return QuickInfoTypes.Boolean;

                case CalvaVelType.ListCreate:
                    return QuickInfoTypes.List;

                case CalvaVelType.GridQuestion:
                    return QuickInfoTypes.GridQuestion;

                case CalvaVelType.AcbcExercise:
                    return QuickInfoTypes.AcbcExercise;

                case CalvaVelType.AcaExercise:
                    return QuickInfoTypes.AcaExercise;
                
                case CalvaVelType.MaxDiff:
                    return QuickInfoTypes.MaxDiffExercise;

                case CalvaVelType.OpenEndedQuestion:
                    return QuickInfoTypes.TextQuestion;

                case CalvaVelType.FreeFormQuestion:
                    return QuickInfoTypes.FreeFormatQuestion;

                case CalvaVelType.ForLoop:
                    return QuickInfoTypes.Loop;
                
                // Any type not listed falls back to Undefined, which adds no bits when OR-ed with
                // other results.
                default:
                    return QuickInfoTypes.Undefined; 
            }
        }

        /// <summary>
        /// Walks Enum.GetValues in ascending value order and appends the description of each set
        /// flag, so Numeric | Boolean (5) gives "Numeric, Boolean". A value of 0 gives an empty
        /// string.
        /// </summary>
        public static string EnumToString(this QuickInfoTypes quickInfoTypes )
        {
            var sb = new StringBuilder("");

            // Empty before the first item and ", " after it, so the list has no leading separator.
            var separator = "";

            foreach( QuickInfoTypes val in Enum.GetValues(typeof(QuickInfoTypes)))
            {
                // HasFlag checks that all bits of val are set, and each member here has one bit,
                // so this tests a single category.
                if (quickInfoTypes.HasFlag(val) && val != QuickInfoTypes.Undefined)
                {
                    sb.Append(separator);
                    sb.Append(val.ToDescription());
                    separator = ", ";
                }
            }

            return sb.ToString();
        }
    }
}
