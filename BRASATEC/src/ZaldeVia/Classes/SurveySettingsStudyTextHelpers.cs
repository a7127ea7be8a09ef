/*
 * Maps a survey's FormatSettings to id-keyed text nodes and back. GetStudyTexts lazily chains four
 * section iterators (general, headers and footers, progress bar, advanced), each yielding one
 * ProjectTextNode per text property, and some only when a style value or toggle allows it.
 * SetStudyTexts runs the four matching setters in the same section order. Each setter looks up an
 * id from SurveySettingsNodeIds, copies the entry's text into its property and removes the entry
 * from the shared dictionary. The setters never check the toggles, so any id that is present is
 * written back even if GetStudyTexts would not emit it now.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class SurveySettingsStudyTextHelpers
    {
        /// <summary>
        /// Runs nothing until enumerated; each section method is itself an iterator, so a property
        /// is read only when enumeration reaches its node.
        /// </summary>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(
            FormatSettings settings)
        {
            foreach (var studyTextNode in GetGeneralSurveySettingsStudyTexts(
                settings))
            {
                yield return studyTextNode;
            }
            foreach (var studyTextNode in GetHeadersAndFootersSettingsStudyTexts(
                settings))
            {
                yield return studyTextNode;
            }
            foreach (var studyTextNode in GetProgressBarSettingsStudyTexts(
                settings))
            {
                yield return studyTextNode;
            }
            foreach (var studyTextNode in GetAdvancedSettingsStudyTexts(
                settings))
            {
                yield return studyTextNode;
            }
        }

        private static IEnumerable<ProjectTextNode>
            GetGeneralSurveySettingsStudyTexts(FormatSettings settings)
        {
            // The browser title node is marked true with Html syntax; the font name that follows
            // is marked false with no syntax language.
            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetBrowserTitleId(),
                settings.BrowserTitle,
                true,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetFontNameId(),
                settings.FontFace,
                false,
                SyntaxLanguage.None);

            // Buttons yields the text submit button, plus the previous-button text when
            // UsePreviousButtonText is set; Graphics yields the graphical submit button, plus the
            // previous graphic when UsePreviousButtonGraphic is set. Any other style value yields
            // no button nodes. Example: Graphics with UsePreviousButtonGraphic false gives only
            // the graphical submit id.
            switch (settings.NavButtonStyle)
            {
                case BRASATEC.ZaldeVia.Modules.SurveySubmitButtonStyle.Buttons:
                {
                    yield return new ProjectTextNode(
                        SurveySettingsNodeIds.GetTextSubmitButtonId(),
                        settings.SubmitButtonText,
                        true,
                        SyntaxLanguage.Html);
                    
                    if (settings.UsePreviousButtonText)
                    {
                        yield return new ProjectTextNode(
                            SurveySettingsNodeIds.GetTextPreviousButtonId(),
                            settings.PreviousButtonText,
                            true,
                            SyntaxLanguage.Html);
                    }

                    break;
                }
                case BRASATEC.ZaldeVia.Modules.SurveySubmitButtonStyle.Graphics:
                {
                    yield return new ProjectTextNode(
                        SurveySettingsNodeIds.GetGraphicalSubmitButtonId(),
                        settings.SubmitButtonGraphic,
                        false,
                        SyntaxLanguage.Html);

                    if (settings.UsePreviousButtonGraphic)
                    {
                        yield return new ProjectTextNode(
                            SurveySettingsNodeIds
                                .GetGraphicalPreviousButtonId(),
                            settings.PreviousButtonGraphic,
                            false,
                            SyntaxLanguage.Html);
                    }

                    break;
                }
            }

            // The four graphical radio and checkbox images are emitted together or not at all.
            if (settings.UseGraphicalSelect)
            {
                yield return new ProjectTextNode(
                    SurveySettingsNodeIds.GetGraphicalRadioSelectedId(),
                    settings.GraphicalRadioButtonSelected,
                    false,
                    SyntaxLanguage.Html);

                yield return new ProjectTextNode(
                    SurveySettingsNodeIds.GetGraphicalRadioUnselectedId(),
                    settings.GraphicalRadioButton,
                    false,
                    SyntaxLanguage.Html);

                yield return new ProjectTextNode(
                    SurveySettingsNodeIds.GetGraphicalCheckboxCheckedId(),
                    settings.GraphicalCheckboxChecked,
                    false,
                    SyntaxLanguage.Html);

                yield return new ProjectTextNode(
                    SurveySettingsNodeIds.GetGraphicalCheckboxUncheckedId(),
                    settings.GraphicalCheckbox,
                    false,
                    SyntaxLanguage.Html);
            }
        }
        
        private static IEnumerable<ProjectTextNode>
            GetHeadersAndFootersSettingsStudyTexts(FormatSettings settings)
        {
            // PageHeader and PageFooter are dereferenced, so a null one throws
            // NullReferenceException when enumeration reaches it, not when GetStudyTexts is
            // called.
            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetPageHeaderId(),
                settings.PageHeader.Text,
                true,
                SyntaxLanguage.Html);

            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetPageFooterId(),
                settings.PageFooter.Text,
                true,
                SyntaxLanguage.Html);
        
            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetHtmlHeadTagId(),
                settings.HtmlHead,
                true,
                SyntaxLanguage.Html);
        }
        
        private static IEnumerable<ProjectTextNode>
            GetProgressBarSettingsStudyTexts(FormatSettings settings)
        {
            // The percent values travel as node text; SetProgressBarSettingsStudyTexts assigns the
            // string back unchanged, with no range check.
            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetProgressBarBeginningValueId(),
                settings.ProgressBarSettings.StartPercent,
                false,
                SyntaxLanguage.Html);
            
            yield return new ProjectTextNode(
                SurveySettingsNodeIds.GetProgressBarEndingValueId(),
                settings.ProgressBarSettings.EndPercent,
                false,
                SyntaxLanguage.Html);
            
            // PercentToSee is emitted only while UsePercentToSee is on.
            if (settings.ProgressBarSettings.UsePercentToSee)
            {
                yield return new ProjectTextNode(
                    SurveySettingsNodeIds
                        .GetEstimatedPercentQuestionsSeenId(),
                    settings.ProgressBarSettings.PercentToSee,
                    false,
                    SyntaxLanguage.Html);
            }
        }
        
        private static IEnumerable<ProjectTextNode>
            GetAdvancedSettingsStudyTexts(FormatSettings settings)
        {
            // The doctype is emitted only while a custom doctype is enabled.
            if (settings.UseCustomHtmlDocType)
            {
                yield return new ProjectTextNode(
                    SurveySettingsNodeIds.GetDoctypeId(),
                    settings.CustomDocType,
                    false,
                    SyntaxLanguage.Html);
            }
        }

        /// <summary>
        /// Entries whose ids belong to other nodes are left in the dictionary for later visits; a
        /// missing id leaves its property unchanged.
        /// </summary>
        public static void SetStudyTexts(
            FormatSettings settings,
            IDictionary<string, (int, string)> studyTexts)
        {
            SetGeneralSurveySettingsStudyTexts(settings, studyTexts);
            SetHeadersAndFootersSettingsStudyTexts(settings, studyTexts);
            SetProgressBarSettingsStudyTexts(settings, studyTexts);
            SetAdvancedSettingsStudyTexts(settings, studyTexts);
        }

        private static void SetGeneralSurveySettingsStudyTexts(
            FormatSettings settings,
            IDictionary<string, (int, string)> studyTexts)
        {
            var browserTitleId =
                SurveySettingsNodeIds.GetBrowserTitleId();
            // Each block follows the same pattern: check the key, take Item2, assign it, then
            // remove the key so SetStudyTextVisitor.Ids stops listing it. Example: a dictionary
            // holding the browser-title id and one unrelated id ends with only the unrelated id.
            if (studyTexts.ContainsKey(browserTitleId))
            {
                var browserTitle = studyTexts[browserTitleId].Item2;
                settings.BrowserTitle = browserTitle;
                studyTexts.Remove(browserTitleId);
            }

            var fontNameId =
                SurveySettingsNodeIds.GetFontNameId();
            if (studyTexts.ContainsKey(fontNameId))
            {
                var fontName = studyTexts[fontNameId].Item2;
                settings.FontFace = fontName;
                studyTexts.Remove(fontNameId);
            }

            var textSubmitButtonId =
                SurveySettingsNodeIds.GetTextSubmitButtonId();
            // The text and graphic submit values are each restored if present, whatever
            // NavButtonStyle is; the style itself is never changed here.
            if (studyTexts.ContainsKey(textSubmitButtonId))
            {
                var textSubmitButton =
                    studyTexts[textSubmitButtonId].Item2;
                settings.SubmitButtonText = textSubmitButton;
                studyTexts.Remove(textSubmitButtonId);
            }

            var textPreviousButtonId =
                SurveySettingsNodeIds.GetTextPreviousButtonId();

            // Restored without checking UsePreviousButtonText, and the flag is left as it is.
            if (studyTexts.ContainsKey(textPreviousButtonId))
            {
                var textPreviousButton =
                    studyTexts[textPreviousButtonId].Item2;
                settings.PreviousButtonText = textPreviousButton;
                studyTexts.Remove(textPreviousButtonId);
            }

            var graphicalSubmitButtonId =
                SurveySettingsNodeIds.GetGraphicalSubmitButtonId();
            if (studyTexts.ContainsKey(graphicalSubmitButtonId))
            {
                var graphicalSubmitButton =
                    studyTexts[graphicalSubmitButtonId].Item2;
                settings.SubmitButtonGraphic = graphicalSubmitButton;
                studyTexts.Remove(graphicalSubmitButtonId);
            }
            
            var graphicalPreviousButtonId =
                SurveySettingsNodeIds.GetGraphicalPreviousButtonId();
            if (studyTexts.ContainsKey(graphicalPreviousButtonId))
            {
                var graphicalPreviousButton =
                    studyTexts[graphicalPreviousButtonId].Item2;
                settings.PreviousButtonGraphic = graphicalPreviousButton;
                studyTexts.Remove(graphicalPreviousButtonId);
            }

            // The four graphical-select ids are handled independently, so a partial set updates
            // only those images; UseGraphicalSelect is not touched.
            var graphicalRadioSelectedId =
                SurveySettingsNodeIds.GetGraphicalRadioSelectedId();
            if (studyTexts.ContainsKey(graphicalRadioSelectedId))
            {
                var graphicalRadioSelected =
                    studyTexts[graphicalRadioSelectedId].Item2;
                settings.GraphicalRadioButtonSelected =
                    graphicalRadioSelected;
                studyTexts.Remove(graphicalRadioSelectedId);
            }
            
            var graphicalRadioUnselectedId =
                SurveySettingsNodeIds.GetGraphicalRadioUnselectedId();
            if (studyTexts.ContainsKey(graphicalRadioUnselectedId))
            {
                var graphicalRadioUnselected =
                    studyTexts[graphicalRadioUnselectedId].Item2;
                settings.GraphicalRadioButton = graphicalRadioUnselected;
                studyTexts.Remove(graphicalRadioUnselectedId);
            }
            
            var graphicalCheckboxCheckedId =
                SurveySettingsNodeIds.GetGraphicalCheckboxCheckedId();
            if (studyTexts.ContainsKey(graphicalCheckboxCheckedId))
            {
                var graphicalCheckboxChecked =
                    studyTexts[graphicalCheckboxCheckedId].Item2;
                settings.GraphicalCheckboxChecked = graphicalCheckboxChecked;
                studyTexts.Remove(graphicalCheckboxCheckedId);
            }
            
            var graphicalCheckboxUncheckedId =
                SurveySettingsNodeIds.GetGraphicalCheckboxUncheckedId();
            if (studyTexts.ContainsKey(graphicalCheckboxUncheckedId))
            {
                var graphicalCheckboxUnchecked =
                    studyTexts[graphicalCheckboxUncheckedId].Item2;
                settings.GraphicalCheckbox = graphicalCheckboxUnchecked;
                studyTexts.Remove(graphicalCheckboxUncheckedId);
            }
        }

        private static void SetHeadersAndFootersSettingsStudyTexts(
            FormatSettings settings,
            IDictionary<string, (int, string)> studyTexts)
        {
            var pageHeaderId =
                SurveySettingsNodeIds.GetPageHeaderId();
            if (studyTexts.ContainsKey(pageHeaderId))
            {
                var pageHeader = studyTexts[pageHeaderId].Item2;
                // PageHeader must be non-null; only its Text is replaced, and the rest of the
                // header object is kept.
                settings.PageHeader.Text = pageHeader;
                studyTexts.Remove(pageHeaderId);
            }
            
            var pageFooterId =
                SurveySettingsNodeIds.GetPageFooterId();
            if (studyTexts.ContainsKey(pageFooterId))
            {
                var pageFooter = studyTexts[pageFooterId].Item2;
                settings.PageFooter.Text = pageFooter;
                studyTexts.Remove(pageFooterId);
            }
            
            var htmlHeadTagId =
                SurveySettingsNodeIds.GetHtmlHeadTagId();
            if (studyTexts.ContainsKey(htmlHeadTagId))
            {
                var htmlHeadTag = studyTexts[htmlHeadTagId].Item2;
                settings.HtmlHead = htmlHeadTag;
                studyTexts.Remove(htmlHeadTagId);
            }
        }

        private static void SetProgressBarSettingsStudyTexts(
            FormatSettings settings,
            IDictionary<string, (int, string)> studyTexts)
        {
            var progressBarBeginningValueId =
                SurveySettingsNodeIds.GetProgressBarBeginningValueId();
            if (studyTexts.ContainsKey(progressBarBeginningValueId))
            {
                var progressBarBeginningValue =
                    studyTexts[progressBarBeginningValueId].Item2;
                // ProgressBarSettings must be non-null; each of the three values is set on its own
                // only if its id is present.
                settings.ProgressBarSettings.StartPercent =
                    progressBarBeginningValue;
                studyTexts.Remove(progressBarBeginningValueId);
            }
            
            var progressBarEndingValueId =
                SurveySettingsNodeIds.GetProgressBarEndingValueId();
            if (studyTexts.ContainsKey(progressBarEndingValueId))
            {
                var progressBarEndingValue =
                    studyTexts[progressBarEndingValueId].Item2;
                settings.ProgressBarSettings.EndPercent = progressBarEndingValue;
                studyTexts.Remove(progressBarEndingValueId);
            }
            
            var estimatedPercentQuestionsSeenId =
                SurveySettingsNodeIds.GetEstimatedPercentQuestionsSeenId();
            // PercentToSee is written even when UsePercentToSee is off.
            if (studyTexts.ContainsKey(estimatedPercentQuestionsSeenId))
            {
                var estimatedPercentQuestionsSeen =
                    studyTexts[estimatedPercentQuestionsSeenId].Item2;
                settings.ProgressBarSettings.PercentToSee =
                    estimatedPercentQuestionsSeen;
                studyTexts.Remove(estimatedPercentQuestionsSeenId);
            }
        }

        private static void SetAdvancedSettingsStudyTexts(
            FormatSettings settings,
            IDictionary<string, (int, string)> studyTexts)
        {
            var doctypeId = SurveySettingsNodeIds.GetDoctypeId();
            // CustomDocType is written even when UseCustomHtmlDocType is off; the flag is not
            // changed.
            if (studyTexts.ContainsKey(doctypeId))
            {
                var doctype = studyTexts[doctypeId].Item2;
                settings.CustomDocType = doctype;
                studyTexts.Remove(doctypeId);
            }
        }
    }
}
