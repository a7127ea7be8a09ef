/*
 * Defines the question kinds and converts them to and from display labels and to a separate
 * integer question-type code. EnumToString and StringToEnum form a matching pair: each label that
 * one produces is accepted by the other, so a label changed in one must also be changed in the
 * other. EnumToQstNum returns a code that is not the member's underlying value for every member,
 * so a cast is no substitute for it. Unknown input falls back to an empty label, to UNDEFINED or
 * to the code 0.
 */
using BRASATEC.Extensions.Core;
using System;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EQuestionType
    {
        /// <summary>
        /// Only UNDEFINED has an explicit value, so each later member is the previous value plus
        /// one: CVA is 1, GRID is 16, RANKING 17, CONSTANT_SUM 18, PAGE_BREAK 19 and LIBRARY 30.
        /// Inserting or reordering members shifts every value after that point.
        /// </summary>
        public enum Enum
        {
            UNDEFINED = 0,
            CVA,
            SELECT,
            NUMERIC,
            OPEN_END,
            LOGIN,
            TEXT,

            /// <summary>
            /// The five ACA members carry Description attributes that EnumToString reads through
            /// ToDescription. StringToEnum repeats the same texts as string literals, so the
            /// attribute texts and those literals must stay identical.
            /// </summary>
            [Description("ACA Rating")] ACA_RATING,

            [Description("ACA Importance")] ACA_IMPORTANCE,

            [Description("ACA Pairs")] ACA_PAIR,

            [Description("ACA Calibration")] ACA_CALIBRATION,

            [Description("ACA Unacceptable")] ACA_UNACCEPTABLE,

            SYSTEM,
            CBC_RANDOM_TASK,
            CBC_FIXED_TASK,
            FREE_FORMAT,
            GRID,
            RANKING,
            CONSTANT_SUM,
            PAGE_BREAK,
            TERMINATING,
            MAXDIFF,
            QUOTA,
            ACBC_BYO,
            ACBC_SCREENING,
            ACBC_MUST_HAVE,
            ACBC_UNACCEPTABLE,
            ACBC_CHOICE_TASK,
            ACBC_CALIBRATION,
            SEMANTIC_DIFF,
            LIBRARY
        }

        [Obsolete]
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.UNDEFINED:
                    return "";
                case Enum.CVA:
                    return "CVA Task";
                case Enum.SELECT:
                    return "Select";
                case Enum.NUMERIC:
                    return "Numeric";
                case Enum.OPEN_END:
                    return "Open-end";
                case Enum.LOGIN:
                    return "Login";
                case Enum.TEXT:
                    return "Text";
                case Enum.ACA_RATING:
                    // The ACA labels come from ToDescription rather than from a literal here, so a
                    // change to the attribute text alters this output but not the string that
                    // StringToEnum accepts.
                    return Enum.ACA_RATING.ToDescription();
                case Enum.ACA_IMPORTANCE:
                    return Enum.ACA_IMPORTANCE.ToDescription();
                case Enum.ACA_PAIR:
                    return Enum.ACA_PAIR.ToDescription();
                case Enum.ACA_CALIBRATION:
                    return Enum.ACA_CALIBRATION.ToDescription();
                case Enum.ACA_UNACCEPTABLE:
                    return Enum.ACA_UNACCEPTABLE.ToDescription();
                case Enum.SYSTEM:
                    return "SYSTEM";
                case Enum.CBC_RANDOM_TASK:
                    return "CBC Random Task";
                case Enum.CBC_FIXED_TASK:
                    return "CBC Fixed Task";
                case Enum.FREE_FORMAT:
                    return "Free Format";
                case Enum.GRID:
                    return "Grid";
                case Enum.RANKING:
                    return "Ranking";
                case Enum.CONSTANT_SUM:
                    return "Constant Sum";
                case Enum.PAGE_BREAK:
                    return "Page Break";
                case Enum.TERMINATING:
                    return "Terminate";
                case Enum.MAXDIFF:
                    return "MaxDiff Set";
                case Enum.QUOTA:
                    return "Quota";
                case Enum.ACBC_BYO:
                    return "ACBC Build-Your-Own";
                case Enum.ACBC_SCREENING:
                    return "ACBC Screening Task";
                case Enum.ACBC_MUST_HAVE:
                    return "ACBC Must Have";
                case Enum.ACBC_UNACCEPTABLE:
                    return "ACBC Unacceptable";
                case Enum.ACBC_CHOICE_TASK:
                    return "ACBC Choice Task Tournament";
                case Enum.ACBC_CALIBRATION:
                    return "ACBC Calibration Concept";
                case Enum.SEMANTIC_DIFF:
                    return "Semantic Differential";
                case Enum.LIBRARY:
                    return "Library";
                default:
                    return "";
            }
        }

        [Obsolete]
        public static Enum StringToEnum(string strValue)
        {
            // A switch on a string compares exactly and ordinally, so any difference in case or
            // spacing, as well as null and the empty string, falls through to UNDEFINED. For
            // example, "Grid" gives GRID, while "grid" and "Grid " give UNDEFINED.
            switch (strValue)
            {
                case "CVA Task":
                    return Enum.CVA;
                case "Select":
                    return Enum.SELECT;
                case "Numeric":
                    return Enum.NUMERIC;
                case "Open-end":
                    return Enum.OPEN_END;
                case "Login":
                    return Enum.LOGIN;
                case "Text":
                    return Enum.TEXT;
                case "ACA Rating":
                    return Enum.ACA_RATING;
                case "ACA Importance":
                    return Enum.ACA_IMPORTANCE;
                case "ACA Pairs":
                    return Enum.ACA_PAIR;
                case "ACA Calibration":
                    return Enum.ACA_CALIBRATION;
                case "ACA Unacceptable":
                    return Enum.ACA_UNACCEPTABLE;
                // SYSTEM is matched only by the upper-case literal, the same text that
                // EnumToString produces for it.
                case "SYSTEM":
                    return Enum.SYSTEM;
                case "CBC Random Task":
                    return Enum.CBC_RANDOM_TASK;
                case "CBC Fixed Task":
                    return Enum.CBC_FIXED_TASK;
                case "Free Format":
                    return Enum.FREE_FORMAT;
                case "Grid":
                    return Enum.GRID;
                case "Ranking":
                    return Enum.RANKING;
                case "Constant Sum":
                    return Enum.CONSTANT_SUM;
                case "Page Break":
                    return Enum.PAGE_BREAK;
                case "Terminate":
                    return Enum.TERMINATING;
                case "MaxDiff Set":
                    return Enum.MAXDIFF;
                case "Quota":
                    return Enum.QUOTA;
                case "ACBC Build-Your-Own":
                    return Enum.ACBC_BYO;
                case "ACBC Screening Task":
                    return Enum.ACBC_SCREENING;
                case "ACBC Must Have":
                    return Enum.ACBC_MUST_HAVE;
                case "ACBC Unacceptable":
                    return Enum.ACBC_UNACCEPTABLE;
                case "ACBC Choice Task Tournament":
                    return Enum.ACBC_CHOICE_TASK;
                case "ACBC Calibration Concept":
                    return Enum.ACBC_CALIBRATION;
                case "Semantic Differential":
                    return Enum.SEMANTIC_DIFF;
                case "Library":
                    return Enum.LIBRARY;
                default:
                    // Because the empty label from EnumToString also lands here, UNDEFINED
                    // survives the round trip through both methods.
                    return Enum.UNDEFINED;
            }
        }

        /// <summary>
        /// The codes equal the underlying enum value from CVA (1) through GRID (16), then diverge.
        /// CONSTANT_SUM gives 17 and RANKING 18, the reverse of their enum values. From TERMINATING
        /// onward each code is one less than the enum value: TERMINATING (20) gives 19, and
        /// SEMANTIC_DIFF (29) gives 28.
        /// </summary>
        public static int EnumToQstNum(Enum enumQuestionType)
        {
            switch (enumQuestionType)
            {
                case Enum.CVA:
                    return 1;
                case Enum.SELECT:
                    return 2;
                case Enum.NUMERIC:
                    return 3;
                case Enum.OPEN_END:
                    return 4;
                case Enum.LOGIN:
                    return 5;
                case Enum.TEXT:
                    return 6;
                case Enum.ACA_RATING:
                    return 7;
                case Enum.ACA_IMPORTANCE:
                    return 8;
                case Enum.ACA_PAIR:
                    return 9;
                case Enum.ACA_CALIBRATION:
                    return 10;
                case Enum.ACA_UNACCEPTABLE:
                    return 11;
                case Enum.SYSTEM:
                    return 12;
                case Enum.CBC_RANDOM_TASK:
                    return 13;
                case Enum.CBC_FIXED_TASK:
                    return 14;
                case Enum.FREE_FORMAT:
                    return 15;
                case Enum.GRID:
                    return 16;
                case Enum.CONSTANT_SUM:
                    return 17;
                case Enum.RANKING:
                    return 18;
                case Enum.TERMINATING:
                    return 19;
                case Enum.MAXDIFF:
                    return 20;
                case Enum.QUOTA:
                    return 21;
                case Enum.ACBC_BYO:
                    return 22;
                case Enum.ACBC_SCREENING:
                    return 23;
                case Enum.ACBC_MUST_HAVE:
                    return 24;
                case Enum.ACBC_UNACCEPTABLE:
                    return 25;
                case Enum.ACBC_CHOICE_TASK:
                    return 26;
                case Enum.ACBC_CALIBRATION:
                    return 27;
                case Enum.SEMANTIC_DIFF:
                    return 28;
                // PAGE_BREAK, LIBRARY, UNDEFINED and any out-of-range value have no case here, so
                // each returns 0, the same code as UNDEFINED.
                default:
                    return 0;
            }
        }
    }
}
