/*
 * Obsolete factory that builds a LargeSyntaxEditorControlViewModel over the result of cloning the
 * given text. Its callback stores each edit in that clone and can request a study-settings preview
 * refresh.
 */
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.ViewModels;
using System;

namespace StudySettings.Helpers
{
    [Obsolete("Just use the view model constructor")]
    public static class LargeSyntaxEditorControlViewModelHelpers
    {
        public static LargeSyntaxEditorControlViewModel Create(IDialogService dialogService, string text, ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage language, string label = null, Prism.Events.IEventAggregator eventAggregator = null, bool refreshPreview = true)
        {
            // A plain string is wrapped in a FormattedText, so both overloads share one path.
            return Create(dialogService, new BRASATEC.ZaldeVia.Classes.FormattedText { Text = text }, language, label, eventAggregator, refreshPreview);
        }

        public static LargeSyntaxEditorControlViewModel Create(IDialogService dialogService, BRASATEC.ZaldeVia.Classes.FormattedText text, ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicOutliningSyntaxLanguage language, string label = null, Prism.Events.IEventAggregator eventAggregator = null, bool refreshPreview = true)
        {
            // Edits are written to the object returned by Clone, not to the caller's text. The
            // caller gets the result back from the view model.
            var clone = text.Clone();
            return new LargeSyntaxEditorControlViewModel(dialogService, clone, label, t => {
                clone.Text = t;
                // A refresh is only published when refreshPreview is true and an aggregator was
                // given. Without one, edits are still stored in the clone.
                if (refreshPreview && eventAggregator != null)
                {
                    eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal);
                }
            }, language);
        }
    }
}
