using System;
using System.Linq;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using System.Threading.Channels;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Modules
{
    // Helpers for skip logic
    internal static class SkipHelpers
    {
        #region Question Type Helpers
        /// <summary>
        /// Checks if question type can be skipped from
        /// Valid: Select, Numeric, Open end, Login, Text, Free format, Grid, Ranking, Constant sum, Quota, Semantic diff
        /// Invalid: any choice task, exercise, invariant, terminating
        /// </summary>
        public static bool IsValidSkipFromQuestionType(EQuestionType.Enum enumQType)
        {
            // A skip may leave only from ordinary response or display questions. Choice tasks,
            // exercise questions and terminating questions fall to default and return false.
            switch (enumQType)
            {
                case EQuestionType.Enum.SELECT:
                case EQuestionType.Enum.NUMERIC:
                case EQuestionType.Enum.OPEN_END:
                case EQuestionType.Enum.LOGIN:
                case EQuestionType.Enum.TEXT:
                case EQuestionType.Enum.FREE_FORMAT:
                case EQuestionType.Enum.GRID:
                case EQuestionType.Enum.RANKING:
                case EQuestionType.Enum.CONSTANT_SUM:
                case EQuestionType.Enum.QUOTA:
                case EQuestionType.Enum.SEMANTIC_DIFF:
                    return true;
                // Any question type not listed, including types added to the enum later, cannot be
                // a skip source until it is added here.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks if question type can be skipped to
        /// Valid: Select, Numeric, Open end, Text, Free format, Grid, Ranking, Constant sum, Terminating, Quota, Semantic Diff
        /// Invalid: any choice task, exercise, invariant, login
        /// </summary>
        public static bool IsValidSkipToQuestionType(EQuestionType.Enum enumQType)
        {
            // The skip-target list differs from the skip-source list in two ways: TERMINATING is
            // allowed as a target, and LOGIN is not.
            switch (enumQType)
            {
                case EQuestionType.Enum.SELECT:
                case EQuestionType.Enum.NUMERIC:
                case EQuestionType.Enum.OPEN_END:
                case EQuestionType.Enum.TEXT:
                case EQuestionType.Enum.FREE_FORMAT:
                case EQuestionType.Enum.GRID:
                case EQuestionType.Enum.RANKING:
                case EQuestionType.Enum.CONSTANT_SUM:
                case EQuestionType.Enum.TERMINATING:
                case EQuestionType.Enum.QUOTA:
                case EQuestionType.Enum.SEMANTIC_DIFF:
                    return true;
                // Any question type not listed, including new enum members, cannot be a skip
                // target.
                default:
                    return false;
            }
        }
        #endregion
    }
}
