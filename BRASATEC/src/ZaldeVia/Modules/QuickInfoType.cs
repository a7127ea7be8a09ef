/*
 * Maps CalvaVelType values to a flags enum of quick-info value kinds and renders any flag
 * combination as a comma-separated list of description texts. CalvaVelTypeToQuickInfo returns one
 * flag for each type, except the two expression types, which get BOOLEAN | NUMERIC. EnumToString
 * splits such a combination back into its member names in ascending bit order.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using System;
using System.ComponentModel;
using System.Text;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class QuickInfoType
    {
        [Flags]
        public enum Enum
        {
            [Description("")] UNDEFINED = 0,
            [Description("Numeric")] NUMERIC = 0x01,
            [Description("String")] STRING = 0x02,
            [Description("Boolean")] BOOLEAN = 0x04,
            [Description("List")] LIST = 0x08,
            [Description("Loop")] LOOP = 0x10,
            [Description("Acbc Exercise")] ACBC_EXERCISE = 0x20,
            [Description("Aca Exercise")] ACA_EXERCISE = 0x40,
            [Description("MaxDiff Exercise")] MAXDIFF_EXERCISE = 0x80,
            [Description("Text Question")] TEXT_QUESTION = 0x100,
            [Description("Grid Question")] GRID_QUESTION = 0x200,
            [Description("Free Format Question")] FREEFORMAT_QUESTION = 0x400,
        }

        public static Enum CalvaVelTypeToQuickInfo(CalvaVelType calvaVelType)
        {
            switch (calvaVelType)
            {
                case CalvaVelType.SCRIPT_TEXT:
                    return Enum.TEXT_QUESTION;
                case CalvaVelType.GRID:
                    return Enum.GRID_QUESTION;
                case CalvaVelType.FREEFORMAT:
                    return Enum.FREEFORMAT_QUESTION;
                case CalvaVelType.SCRIPT_EXPRESSION:
                case CalvaVelType.LOGIC_EXPRESSION:
                    // Expressions may yield either kind, so both bits are set (value 0x05), and
                    // EnumToString lists NUMERIC's text first, then BOOLEAN's.
                    return Enum.BOOLEAN | Enum.NUMERIC;
                case CalvaVelType.CONSTADD:
                case CalvaVelType.SARRAY:
                case CalvaVelType.NARRAY:
                case CalvaVelType.PARM:
                case CalvaVelType.ACODE:
                case CalvaVelType.BROWSER_INFO:
                case CalvaVelType.TARGET:
                case CalvaVelType.CONSTRUCTED_LIST:
                case CalvaVelType.NUMBER:
                case CalvaVelType.SIZE:
                case CalvaVelType.TEST:
                case CalvaVelType.EXTRACT:
                    return Enum.NUMERIC;
                case CalvaVelType.LETTER:
                case CalvaVelType.LANGUAGE_NAME:
                case CalvaVelType.READ_FROM_FILE:
                case CalvaVelType.STRREMOVE:
                case CalvaVelType.TITLE:
                    return Enum.STRING;
                case CalvaVelType.SCRIPT_BOOL:
                    return Enum.BOOLEAN;
                case CalvaVelType.LIST:
                    return Enum.LIST;
                case CalvaVelType.AcbcExercise:
                    return Enum.ACBC_EXERCISE;
                case CalvaVelType.AcaExercise:
                    return Enum.ACA_EXERCISE;
                case CalvaVelType.MAXDIFF_EXERCISE:
                    return Enum.MAXDIFF_EXERCISE;
                case CalvaVelType.LOOP:
                    return Enum.LOOP;
                // Any CalvaVelType not listed above maps to UNDEFINED (0), which EnumToString
                // renders as an empty string.
                default:
                    return Enum.UNDEFINED;
            }
        }

        public static string EnumToString(Enum enumValue)
        {
            StringBuilder stringValue = new StringBuilder("");
            string comma = "";
            // GetValues yields the members in ascending value order, so the texts appear lowest
            // bit first. UNDEFINED is skipped because HasFlag with 0 is true for every value. An
            // input of 0, or one holding only bits that no member defines (such as 0x800), yields
            // an empty string.
            foreach (Enum flag in System.Enum.GetValues(typeof(Enum)))
                if (enumValue.HasFlag(flag) && flag != Enum.UNDEFINED)
                {
                    stringValue.Append(comma);
                    stringValue.Append(flag.ToDescription());
                    // The separator becomes ", " only after the first text has been appended, so
                    // the result has no leading comma.
                    comma = ", ";
                }

            return stringValue.ToString();
        }
    }
}
