/*
 * Classifies item types into a flags value that says what kind of data each holds, and turns such
 * a flags value into comma-separated text. IlTypeToQuickInfo picks the flags for an EIlType value,
 * and EnumToString lists every set flag by its description, so calling them in that order gives
 * display text for an item type. Each member except UNDEFINED owns one distinct bit, so several
 * categories can share one value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EIlQuickInfoType
    {
        public static EIlQuickInfoType.Enum IlTypeToQuickInfo(EIlType.Enum enumValue)
        {
            switch (enumValue)
            {
                case EIlType.Enum.TEXT_QUESTION:
                    return EIlQuickInfoType.Enum.TEXT_QUESTION;
                case EIlType.Enum.GRID_QUESTION:
                    return EIlQuickInfoType.Enum.GRID_QUESTION;
                case EIlType.Enum.FREEFORMAT_QUESTION:
                    return EIlQuickInfoType.Enum.FREEFORMAT_QUESTION;
                // These two types hold two categories at once: NUMERIC | BOOLEAN is 1 | 4 = 5.
                case EIlType.Enum.CHECK:
                case EIlType.Enum.MULTI_SELECT:
                    return EIlQuickInfoType.Enum.NUMERIC | EIlQuickInfoType.Enum.BOOLEAN;
                case EIlType.Enum.NUMBER_TYPE:
                case EIlType.Enum.NUMERIC:
                case EIlType.Enum.SINGLE_SELECT:
                case EIlType.Enum.MULTI_NUMERIC:
                case EIlType.Enum.GRID_RADIO:
                case EIlType.Enum.CBC_TASK:
                case EIlType.Enum.FF_SINGLE_SELECT_NUMBER:
                case EIlType.Enum.FF_MULTI_SELECT:
                case EIlType.Enum.FF_RADIO_NUMBER:
                case EIlType.Enum.FF_HIDDEN_NUMBER:
                case EIlType.Enum.MAXDIFF_SET:
                case EIlType.Enum.QUOTA:
                    return EIlQuickInfoType.Enum.NUMERIC;
                case EIlType.Enum.STRING_TYPE:
                case EIlType.Enum.OPEN_END:
                case EIlType.Enum.FF_SINGLE_SELECT_STRING:
                case EIlType.Enum.FF_RADIO_STRING:
                case EIlType.Enum.FF_HIDDEN_STRING:
                    return EIlQuickInfoType.Enum.STRING;
                case EIlType.Enum.BOOLEAN_TYPE:
                    return EIlQuickInfoType.Enum.BOOLEAN;
                case EIlType.Enum.LIST:
                    return EIlQuickInfoType.Enum.LIST;
                case EIlType.Enum.ACBC_EXERCISE:
                    return EIlQuickInfoType.Enum.ACBC_EXERCISE;
                case EIlType.Enum.ACA_EXERCISE:
                    return EIlQuickInfoType.Enum.ACA_EXERCISE;
                case EIlType.Enum.MAXDIFF_EXERCISE:
                    return EIlQuickInfoType.Enum.MAXDIFF_EXERCISE;
                case EIlType.Enum.LOOP:
                    return EIlQuickInfoType.Enum.LOOP;
            }
            // Types with no case here, such as VOID, DATA_DEF_NUMBER or the ACBC_ step types, fall
            // through to UNDEFINED, and EnumToString turns UNDEFINED into an empty string.
            return EIlQuickInfoType.Enum.UNDEFINED;
        }

        public static String EnumToString(EIlQuickInfoType.Enum enumValue)
        {
            StringBuilder sb = new StringBuilder("");
            String separator = "";
            // Enum.GetValues returns members in ascending value order, so descriptions come out
            // lowest bit first, whatever order the flags were combined in.
            foreach (EIlQuickInfoType.Enum flags in System.Enum.GetValues(typeof(EIlQuickInfoType.Enum)))
            {
                // The flags != 0 test skips UNDEFINED, because HasFlag(0) is true for every value;
                // for 5 the loop matches NUMERIC and BOOLEAN and yields "Numeric, Boolean".
                if (enumValue.HasFlag(flags) & flags != 0)
                {
                    sb.Append(separator);
                    sb.Append(flags.ToDescription());
                    // The separator stays empty until the first match, so the text never starts
                    // with a comma.
                    separator = ", ";
                }
            }
            return sb.ToString();
        }

        public enum Enum
        {
            [Description("")]
            UNDEFINED = 0,
            [Description("Numeric")]
			NUMERIC = 1 << 0,
            [Description("String")]
            STRING = 1 << 1,
            [Description("Boolean")]
            BOOLEAN = 1 << 2,
            [Description("List")]
            LIST = 1 << 3,
            [Description("Loop")]
            LOOP = 1 << 4,
            [Description("Acbc Exercise")]
            ACBC_EXERCISE = 1 << 5,
            [Description("Aca Exercise")]
            ACA_EXERCISE = 1 << 6,
            [Description("MaxDiff Exercise")]
            MAXDIFF_EXERCISE = 1 << 7,
            [Description("Text Question")]
            TEXT_QUESTION = 1 << 8,
            [Description("Grid Question")]
            GRID_QUESTION = 1 << 9,
            [Description("Free Format Question")]
            FREEFORMAT_QUESTION = 1 << 10,
        }
    }
}
