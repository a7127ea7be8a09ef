/*
 * Merges one translation unit from a language file into a piece of study text and returns either
 * the translated text or the text unchanged. PromptOnLanguageConflicts and LanguageConflictChoice
 * on the language file are state shared across successive calls: once the user ticks apply-to-all
 * in the conflict dialog, later conflicts reuse that choice without asking. Each id that is found
 * is removed from the caller's dictionary of unused ids, so after a run of calls that dictionary
 * holds only the ids that were never found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;


namespace BRASATEC.ZaldeVia.Extensions
{
    [ExcludeFromCodeCoverage]
    internal static class LanguageFileExtensions
    {
        public static string ImportLanguage(this ILanguageFile oLangFile,
            string strTransUnitId, string strStudyText,
            string strHRPrefix, Dictionary<string, string> dictUnusedTransIds, IProgress<ProgressUpdate> progress)
        {
            // An id absent from the file reports a missing translation and returns the study text
            // unchanged.
            if (oLangFile.TranslationUnitExists(strTransUnitId))
            {
                // Entries 0 and 1 are read below, so the returned array needs at least two
                // entries: entry 0 is compared with the study text as the source and entry 1 is
                // the translation.
                string[] astrTU = oLangFile.GetTranslationUnit(strTransUnitId);

                // The id is removed as soon as it exists, even when both its source and
                // translation are empty.
                dictUnusedTransIds.Remove(strTransUnitId);

                // A unit whose source and translation are both empty is skipped silently, with no
                // report and no change.
                if (astrTU[0].Length > 0 || astrTU[1].Length > 0)
                {
                    // After the translation has been imported update the UI accordingly
                    if (astrTU[1].Length == 0)
                    {
                        if (progress != null)
                        progress.Report(double.NaN, strHRPrefix + "missing translation\n\n");
                    }
                    else if (strStudyText.Trim() == astrTU[0].Trim())
                    {
                        // The source matches the study text apart from surrounding whitespace, so
                        // the translation is taken without a prompt.
                        strStudyText = astrTU[1];
                    }
                    else
                    {
                        DialogResult oLanguageConflictResult = DialogResult.OK;

                        if (oLangFile.PromptOnLanguageConflicts)
                        {
                            // Show the conflict dialog on the UI thread
                            using (ImportLanguageConflictForm dlgConflict = new ImportLanguageConflictForm
                            {
                                StudyText = strStudyText, SourceText = astrTU[0], TranslationText = astrTU[1]
                            })
                            {
                                // When this runs off the UI thread, the dialog is marshalled
                                // through the WPF dispatcher; Invoke waits for Show to return, so
                                // ApplyToAll and DialogResult are read only afterwards.
                                if (!System.Windows.Application.Current.Dispatcher.CheckAccess())
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(() => LighthouseApplicationSingleton.Instance.DialogService.Show(dlgConflict, true));
                                }
                                else
                                {
                                    LighthouseApplicationSingleton.Instance.DialogService.Show(dlgConflict, true);
                                }

                                // Apply-to-all turns off later prompts on this language file and
                                // stores the choice for the conflicts that follow.
                                if (dlgConflict.ApplyToAll == true)
                                {
                                    oLangFile.PromptOnLanguageConflicts = false;
                                    oLangFile.LanguageConflictChoice = dlgConflict.DialogResult;
                                }

                                oLanguageConflictResult = dlgConflict.DialogResult;
                            }
                        }
                        else
                            oLanguageConflictResult = oLangFile.LanguageConflictChoice;

                        // OK takes the translation, Ignore keeps the study text and reports
                        // skipped, and Cancel aborts the whole import by throwing; any other
                        // result keeps the study text without a report.
                        if (oLanguageConflictResult == DialogResult.OK)
                        {
                            strStudyText = astrTU[1];
                        }
                        else if (oLanguageConflictResult == DialogResult.Ignore)
                        {
                            if (progress != null)
                                progress.Report(double.NaN, "skipped\n\n");
                        }
                        else if (oLanguageConflictResult == DialogResult.Cancel)
                        {
                            throw new Exception("Language Import Aborted.");
                        }
                    }
                }
            }
            else
            {
                if (progress != null)
                {
                    progress.Report(double.NaN, strHRPrefix + "missing translation\n\n");
                }
            }

            return strStudyText;

        }

        
    }
}
