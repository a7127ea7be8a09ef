using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using FindAndReplace.ViewModels;
using FindAndReplace.Views;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using QstString = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstString;
using QstItemList = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemList;

namespace BRASATEC.ZaldeVia.Extensions {

    /// <summary>
    /// Provides extension methods for the <see cref="IQstItem"/>
    /// </summary>
    internal static class QstItemExtensions {

        /// <summary>
        /// Compares the items to see if they are the same value (not reference).
        /// </summary>
        /// <param name="item1">This object.</param>
        /// <param name="item2">Other object.</param>
        /// <returns>If objects are the same value.</returns>
        public static bool Compare(this IQstItem item1, IQstItem item2) {
            if (item1 is QstString qsStr1 && item2 is QstString qsStr2) {
                // Strings count as equal when CompareTo returns zero. Values of different kinds,
                // such as a string against an integer, never match.
                return qsStr1.Value.CompareTo(qsStr2.Value) == 0;
            } else if (item1 is QstInteger qsInt1 && item2 is QstInteger qsInt2) {
                // Length is part of equality, so two integers with the same Value but different
                // Length compare as different.
                return qsInt1.Length == qsInt2.Length && qsInt1.Value == qsInt2.Value;
            } else if (item1 is QstItemList qsList1 && item2 is QstItemList qsList2) {
                if (qsList1.Count != qsList2.Count) {
                    return false;
                }

                // Lists are compared element by element in order, recursing through Compare. The
                // same items in a different order compare as different.
                for (var i = 0; i < qsList1.Count; i++) {
                    if (!qsList1[i].Compare(qsList2[i])) {
                        return false;
                    }
                }

                return true;
            } else if (item1 is QstItemDictionary qsDict1 && item2 is QstItemDictionary qsDict2) {
                if (qsDict1.Count != qsDict2.Count) {
                    return false;
                }

                // Dictionaries ignore key order. Because the counts are already equal, checking
                // every key of the first dictionary against the second is enough to prove the two
                // key sets match.
                foreach (var key in qsDict1.Keys) {
                    if (!qsDict2.ContainsKey(key) || !qsDict1[key].Compare(qsDict2[key])) {
                        return false;
                    }
                }

                return true;
            } else if (item1 is QstNamedItemDictionary qsNDict1 && item2 is QstNamedItemDictionary qsNDict2) {
                if (qsNDict1.Count != qsNDict2.Count) {
                    return false;
                }

                // Named dictionaries follow the same rule as plain dictionaries: equal counts,
                // then every key present in both with equal values.
                foreach (var key in qsNDict1.Keys) {
                    if (!qsNDict2.ContainsKey(key) || !qsNDict1[key].Compare(qsNDict2[key])) {
                        return false;
                    }
                }

                return true;
            }

            // Any other pairing ends here and returns false. That includes mismatched concrete
            // types, a null on either side, and item types with no branch above.
            return false;

        }

        /// <summary>
        /// Creates a new Alternate Colors item.
        /// </summary>
        /// <param name="alternateColor1">The first alternate color.</param>
        /// <param name="alternateColor2">The second alternate color.</param>
        /// <returns>The <see cref="QstItemDictionary"/> with alternate colors.</returns>
        public static QstItemDictionary? GetNewAltColors(this Color? alternateColor1, Color? alternateColor2) => GetNewAltColors(alternateColor1.NullableColorToHex(), alternateColor2.NullableColorToHex());

        /// <summary>
        /// Creates a new Alternate Colors item.
        /// </summary>
        /// <param name="altColor1">The first alternate color.</param>
        /// <param name="altColor2">The second alternate color.</param>
        /// <returns>The <see cref="QstItemDictionary"/> with alternate colors.</returns>
        public static QstItemDictionary? GetNewAltColors(this string? altColor1, string? altColor2) {

            QstItemDictionary? qstAltColorsDictionary = null;
            // Each colour is added only when it is non-empty. If both are null or empty, no
            // dictionary is created and null is returned. For example, ("#FF0000", null) produces
            // ALT_COLORS holding only bgcolor1 = "FF0000".
            var needViewColor1 = !string.IsNullOrEmpty(altColor1);
            var needViewColor2 = !string.IsNullOrEmpty(altColor2);
            if (needViewColor1 || needViewColor2) {
                qstAltColorsDictionary = new QstItemDictionary("ALT_COLORS", true);
                if (needViewColor1) {
                    qstAltColorsDictionary.Add("bgcolor1", GetNewColor(altColor1!));
                }
                if (needViewColor2) {
                    qstAltColorsDictionary.Add("bgcolor2", GetNewColor(altColor2!));
                }
            }

            // Callers must handle a null result when neither colour was given.
            return qstAltColorsDictionary;
        }

        /// <summary>
        /// Gets a QstString with the specified color.
        /// </summary>
        /// <remarks>The '#' will be removed from the color hex.</remarks>
        /// <param name="color">The color to use.</param>
        /// <returns>The item.</returns>
        public static QstString? GetNewColor(this Color? color) => GetNewColor(color.NullableColorToHex());

        /// <summary>
        /// Gets a QstString with the specified color.
        /// </summary>
        /// <remarks>The '#' will be removed from the color hex.</remarks>
        /// <param name="color">The color to use.</param>
        /// <returns>The item.</returns>
        public static QstString? GetNewColor(this string? color) => !string.IsNullOrEmpty(color) ? new QstString(color.Replace("#", string.Empty) ?? string.Empty) : null;

    }

    /// <summary>
    /// Provides extension methods for the <see cref="IQuestion"/>
    /// </summary>
    internal static class QuestionExtensions {

        /// <summary>
        /// Renames the question; performs warnings.
        /// </summary>
        /// <param name="question">The question.</param>
        /// <param name="lighthouseProject">A specific project instance to perform the operation on.</param>
        public static bool RenameQuestion(this IQuestion question, ILighthouseProject lighthouseProject) {
            // The old name is captured before the dialog can change anything. The validation
            // callback and the rename event both need it.
            string strOldQuestionName = question.Name;

            // A null return from this callback means the proposed name is valid. Any other string
            // is the refusal message from whichever QuestionCanRenameEvent handler rejected it.
            var vm = new NameSomethingViewModel(s => {
                var validation = lighthouseProject.BroadcastMessage(new QuestionCanRenameEvent() { OldName = strOldQuestionName, NewName = s });
                return !validation.Success ? validation.Message : null;
            }, "Lighthouse Studio", "rename-question-window", "Enter a new name for the question:", null, "?{char:23:a-zA-Z0-9}", strOldQuestionName);

            // The dialog returns true only when the user confirms. Any other result, including
            // null, skips the rename and returns false.
            var oDialogWindow = new NameSomethingWindow() { DataContext = vm };

            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(oDialogWindow, true);

            if (result.GetValueOrDefault()) {
                // Renaming a conjoint exercise invalidates collected data, so the user must
                // confirm first. Answering No cancels the rename before any event is broadcast or
                // any name is changed.
                if (question.QuestionType.IsConjointType()) {
                    var response = LighthouseApplicationSingleton.Instance.DialogService.Present("Renaming your exercise will invalidate any collected data and any analysis runs or simulations will be deleted. Would you like to continue?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                    if (response == UserInteractionResult.No) {
                        return false;
                    } else {
                        if (question.QuestionType.IsCbc()) {
                            // This lookup uses question.Name, which still holds the old name here.
                            // It has to run before the rename, because afterwards the exercise
                            // could not be found under the new name. If the exercise refuses to
                            // invalidate its design file, the whole rename is abandoned.
                            if (!lighthouseProject.CbcManager.ExerciseByName(question.Name).AllowInvalidateDesignFile()) {
                                return false;
                            }
                        } else if (question.QuestionType.IsCva()) {
                            if (!lighthouseProject.CvaManager.ExerciseByName(question.Name).AllowInvalidateDesignFile()) {
                                return false;
                            }
                        } else if (question.QuestionType.IsMaxDiff()) {
                            if (!lighthouseProject.MaxDiffManager.ExerciseByName(question.Name).AllowInvalidateDesignFile()) {
                                return false;
                            }
                        }
                    }
                }

                // Listeners are told about the rename before the question's own name changes, and
                // the event carries the old name captured before the dialog opened. This event is
                // sent for every type, Login included, even though Login keeps its name on the
                // question below.
                lighthouseProject.BroadcastMessage(new QuestionRenamedEvent() { OldName = strOldQuestionName, NewName = vm.Name });

                // Login questions are not renamed on the object itself, although the rename event
                // above has already gone out for them.
                if (question.QuestionType != QuestionType.Login) {
                    question.Name = vm.Name;
                }


				//SD-11197: Remind the user to update the question's HTML to use the renamed free format variables
				if (question is FreeFormatQuestion && !string.IsNullOrEmpty((question as FreeFormatQuestion)!.UserHTML) && (question as FreeFormatQuestion)!.VariableCount > 0) {
					LighthouseApplicationSingleton.Instance.DialogService.Present("Please remember to update this question's HTML to use the renamed Free Format Variables.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
				}

				// The script symbol cache is refreshed only after the name has changed, so scripts
				// resolve the new question name instead of the old one.
				lighthouseProject.CalvaVelManager.RefreshCache(default(SymbolTableType));

                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Verifies the question is not in a loop
        /// </summary>
        /// <param name="oQuest">Target question</param>
        /// <param name="lighthouseProject">Target project</param>
        /// <param name="strVerifyString">Message</param>
        /// <param name="oResult">Returning result if question is in loop</param>
        /// <returns>True if not in loop, else False</returns>
        public static bool VerifyQuestionNotInLoop(this IQuestion oQuest, ILighthouseProject lighthouseProject, string strVerifyString, out ErrorQueryResult? oResult) {
            oResult = null;

            if (lighthouseProject.QuestionManager.IsQuestionInvolvedInLoop(oQuest.Name)) {
                // strVerifyString is a format string: {0} receives the question type description
                // and {1} the question name. The result is always prefixed with "Loops - " and is
                // a MustFix error.
                oResult = new ErrorQueryResult(ErrorQueryResultType.MustFix, "Loops - " + string.Format(strVerifyString, oQuest.QuestionType.ToDescription(), oQuest.Name));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets any lists used by this question.
        /// </summary>
        /// <param name="question">The question to check.</param>
        /// <param name="oUsedLists">The list of used lists.</param>
        public static void GetUsedLists(this IQListQuestion question, Hashtable oUsedLists) {

            var usedLists = question.GetUsedLists();
            // A null result from the question means it uses no lists, and oUsedLists is left
            // unchanged.
            if (usedLists != null) {
                foreach (var list in usedLists) {
                    // Keys are lower-cased, so list names that differ only in case are stored
                    // once. The first spelling seen is kept as the value. Lists already present in
                    // oUsedLists are not replaced.
                    if (!oUsedLists.Contains(list.ToLower())) {
                        oUsedLists.Add(list.ToLower(), list);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Provides Questionnaire extension methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class QuestionnaireViewExtensions {

        /// <summary>
        /// Shows the Find and Replace Window.
        /// </summary>
        /// <param name="lighthouseProject">The project to use.</param>
        /// <returns>If an update has occurred; false if the window could not be shown.</returns>
        public static bool? ShowFindAndReplaceWindow(this ILighthouseProject lighthouseProject) {
            try {
                // The window's view model is bound to the live project, not to a clone, so edits
                // made in the window apply to it directly.
                FindAndReplaceWindow findAndReplaceWindow = new() {
                    DataContext = new FindAndReplaceWindowViewModel(lighthouseProject)
                };
                return LighthouseApplicationSingleton.Instance.DialogService.Show(findAndReplaceWindow, true);
            } catch (Exception exception) {
                // Any failure while building or showing the window is shown to the user as a
                // message and reported as false, not rethrown.
                LighthouseApplicationSingleton.Instance.DialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Shows the Loop Management Window.
        /// </summary>
        /// <param name="lighthouseProject">The project to use.</param>
        /// <returns>If an update has occurred; false if the window could not be shown.</returns>
        public static bool? ShowLoopManagementWindow(this ILighthouseProject lighthouseProject) {
            try {
                // The dialog edits a clone, so cancelling or an exception leaves the real project
                // untouched. Changes are copied back only when the dialog returns true.
                var clone = (ILighthouseProject)lighthouseProject.Clone();
                var oRetrieveForm = new LoopManagementForm();
                oRetrieveForm.Initialize(clone);
                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(oRetrieveForm, true);
                if (result.GetValueOrDefault()) {
                    lighthouseProject.UpdateFromClone(clone, true);
                }

                // A null result from the dialog is passed through unchanged, while an exception is
                // reported as false.
                return result;
            } catch (Exception exception) {
                LighthouseApplicationSingleton.Instance.DialogService.Present(exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation);
                return false;
            }
        }
    }

    /// <summary>
    /// Provides extension methods for the <see cref="QuestionType"/>
    /// </summary>
    internal static class QuestionTypeExtensions {

        /// <summary>
        /// Determines if the type is a conjoint type
        /// </summary>
        /// <returns>If the type is conjoint.</returns>
        public static bool IsConjointType(this QuestionType type) => type switch {
            QuestionType.Cva or QuestionType.AcaRating or QuestionType.AcaImportance or QuestionType.AcaPair or QuestionType.AcaCalibration or QuestionType.AcaUnacceptable or
                QuestionType.CbcRandom or QuestionType.CbcFixed or QuestionType.MaxDiff or QuestionType.AcbcByo or QuestionType.AcbcScreening or QuestionType.AcbcMustHave or
                QuestionType.AcbcUnacceptable or QuestionType.AcbcChoice or QuestionType.AcbcCalibration => true,
            _ => false,
        };

        /// <summary>
        /// Only conjoint question types map to an exercise type; any other type throws
        /// NotSupportedException. AcaUnacceptable maps to Aca here, even though IsAca does not
        /// include it.
        /// </summary>
        public static ExerciseType ToExerciseType(this QuestionType type) => type switch {
            QuestionType.AcaRating or QuestionType.AcaImportance or QuestionType.AcaPair or QuestionType.AcaCalibration or QuestionType.AcaUnacceptable => ExerciseType.Aca,
            QuestionType.AcbcByo or QuestionType.AcbcScreening or QuestionType.AcbcMustHave or QuestionType.AcbcUnacceptable or QuestionType.AcbcChoice or QuestionType.AcbcCalibration => ExerciseType.Acbc,
            QuestionType.CbcFixed or QuestionType.CbcRandom => ExerciseType.Cbc,
            QuestionType.Cva => ExerciseType.Cva,
            QuestionType.MaxDiff => ExerciseType.MaxDiff,
            _ => throw new NotSupportedException(),
        };

        /// <summary>
        /// Determines if the type is ACA.
        /// </summary>
        /// <returns>If the type is ACA.</returns>
        public static bool IsAca(this QuestionType type) => type switch {
            QuestionType.AcaRating or QuestionType.AcaImportance or QuestionType.AcaPair or QuestionType.AcaCalibration => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the type is ACA Prior exercise
        /// </summary>
        /// <returns>If the type is ACA Prior</returns>
        public static bool IsAcaPrior(this QuestionType type) => type switch {
            QuestionType.AcaRating or QuestionType.AcaImportance => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the type is ACBC.
        /// </summary>
        /// <returns>If the type is ACBC.</returns>
        public static bool IsAcbc(this QuestionType type) => type switch {
            QuestionType.AcbcByo or QuestionType.AcbcScreening or QuestionType.AcbcMustHave or
            QuestionType.AcbcUnacceptable or QuestionType.AcbcChoice or QuestionType.AcbcCalibration => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the type is CBC.
        /// </summary>
        /// <returns>If the type is CBC.</returns>
        public static bool IsCbc(this QuestionType type) => type switch {
            QuestionType.CbcRandom or QuestionType.CbcFixed => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the type is CVA.
        /// </summary>
        /// <returns>If the type is CVA.</returns>
        public static bool IsCva(this QuestionType type) => type == QuestionType.Cva;

        /// <summary>
        /// Determines if the type is MaxDiff.
        /// </summary>
        /// <returns>If the type is MaxDiff.</returns>
        public static bool IsMaxDiff(this QuestionType type) => type == QuestionType.MaxDiff;

        /// <summary>
        /// Gets the question prefix
        /// </summary>
        public static string GetQuestionPrefix(this QuestionType type, string exerciseName) => exerciseName + (type switch {
            QuestionType.AcaCalibration => "_Calibration",
            QuestionType.AcaPair => "_Pair",
            QuestionType.AcaImportance => "_Importance",
            QuestionType.AcaRating => "_Rating",

            QuestionType.AcbcByo => "_BYO",
            QuestionType.AcbcScreening => "_Screener",
            QuestionType.AcbcMustHave => "_MustHave",
            QuestionType.AcbcUnacceptable => "_Unacceptable",
            QuestionType.AcbcChoice => "_ChoiceTask",
            QuestionType.AcbcCalibration => "_Calibration",

            QuestionType.CbcRandom => "_Random",
            QuestionType.CbcFixed => "_Fixed",

            _ => string.Empty,
        });

        /// <summary>
        /// Determines if this question is renameable.
        /// </summary>
        /// <param name="type">The question type.</param>
        /// <returns>If the type is renameable.</returns>
        public static bool IsRenameable(this QuestionType type) => !type.IsOneOf(new[] { QuestionType.Login, QuestionType.PageBreak });

        /// <summary>
        /// Determines if the <see cref="QuestionType"/> is allowed to be specified as skip from. 
        /// </summary>
        /// <param name="enumQType">Specified question type.</param>
        public static bool IsValidSkipFromQuestionType(this QuestionType enumQType) => enumQType switch {
            QuestionType.Select or QuestionType.Numeric or QuestionType.OpenEnd or QuestionType.Login or QuestionType.Text or QuestionType.FreeFormat or QuestionType.Grid or QuestionType.Ranking or QuestionType.ConstantSum or QuestionType.Quota or QuestionType.SemanticDifferential or QuestionType.Custom => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the <see cref="QuestionType"/> is allowed to be specified as skip to. 
        /// </summary>
        /// <param name="enumQType">Specified question type.</param>
        public static bool IsValidSkipToQuestionType(this QuestionType enumQType) => enumQType switch {
            QuestionType.Select or QuestionType.Numeric or QuestionType.OpenEnd or QuestionType.Text or QuestionType.FreeFormat or QuestionType.Grid or QuestionType.Ranking or QuestionType.ConstantSum or QuestionType.Termination or QuestionType.Quota or QuestionType.SemanticDifferential => true,
            _ => false,
        };

        /// <summary>
        /// Determines if the question type is capable of generating data.
        /// </summary>
        /// <param name="type">The question type to check.</param>
        /// <returns>If capable of data.</returns>
        public static bool IsDataGeneratorQuestion(this QuestionType type, bool includeText = true) => includeText ? !type.IsOneOf(new[] { QuestionType.Login, QuestionType.Quota, QuestionType.PageBreak, QuestionType.Termination, QuestionType.Text }) : !type.IsOneOf(new[] { QuestionType.Login, QuestionType.Quota, QuestionType.PageBreak, QuestionType.Termination });

        /// <summary>
        /// Determines if this type is managed by name manager or not.
        /// </summary>
        /// <param name="type">The question type.</param>
        /// <returns>If the type is managed by name manager.</returns>
        public static bool IsManagedByNameManager(this QuestionType type) => type switch {
            QuestionType.Cva or QuestionType.Login or QuestionType.AcaRating or QuestionType.AcaImportance or QuestionType.AcaPair or QuestionType.AcaCalibration or QuestionType.CbcRandom or QuestionType.CbcFixed or QuestionType.MaxDiff or QuestionType.AcbcByo or QuestionType.AcbcScreening or QuestionType.AcbcMustHave or QuestionType.AcbcUnacceptable or QuestionType.AcbcChoice or QuestionType.AcbcCalibration => false,
            _ => true,
        };

        /// <summary>
        /// Converts the question type to the integer representation used for web.
        /// </summary>
        /// <param name="enumQuestionType">The type of question.</param>
        /// <returns>Integer representation of the type.</returns>
        public static int ToQstType(this QuestionType enumQuestionType) => enumQuestionType switch {
            QuestionType.Cva => 1,
            QuestionType.Select => 2,
            QuestionType.Numeric => 3,
            QuestionType.OpenEnd => 4,
            QuestionType.Login => 5,
            QuestionType.Text => 6,
            QuestionType.AcaRating => 7,
            QuestionType.AcaImportance => 8,
            QuestionType.AcaPair => 9,
            QuestionType.AcaCalibration => 10,
            QuestionType.AcaUnacceptable => 11,
            QuestionType.CbcRandom => 13,
            QuestionType.CbcFixed => 14,
            QuestionType.FreeFormat => 15,
            QuestionType.Grid => 16,
            QuestionType.ConstantSum => 17,
            QuestionType.Ranking => 18,
            QuestionType.Termination => 19,
            QuestionType.MaxDiff => 20,
            QuestionType.Quota => 21,
            QuestionType.AcbcByo => 22,
            QuestionType.AcbcScreening => 23,
            QuestionType.AcbcMustHave => 24,
            QuestionType.AcbcUnacceptable => 25,
            QuestionType.AcbcChoice => 26,
            QuestionType.AcbcCalibration => 27,
            QuestionType.SemanticDifferential => 28,
            _ => throw new NotSupportedException(),
        };
    }
}
