/*
 * Mirrors the project's ProgressBarSettings into bindable state: position, start and end
 * percentages, mode, seen percentage, alignment, width and four colours. Loading goes through the
 * property setters. Every scalar setter publishes a Normal-delay preview refresh, but only when
 * SetProperty reports a change. The start and end editors and the colour pickers are created once,
 * and Save reads their current text or Color. Nothing reaches the project until Save runs.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    /// <summary>
    /// Pane view model for progress bar placement, range, alignment, width and colours, backed by
    /// the project's ProgressBarSettings.
    /// </summary>
    internal class SurveyStyleProgressBarPaneUserControlViewModel : BindableBase
    {
        /// <summary>
        /// Held only so that Save can write back into FormatSettings.ProgressBarSettings.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// The private constructor fills the combo box item lists; the public constructor chains to
        /// it so the lists exist before the selected values are loaded.
        /// </summary>
        private SurveyStyleProgressBarPaneUserControlViewModel()
        {
            // Three entries: "Hide Progress Bar" maps to None rather than removing the bar
            // setting.
            this.Positions = new[]
            {
                new ProgressBarPositionComboBoxItem("Display in Header", SurveyProgressBarPosition.Top),
                new ProgressBarPositionComboBoxItem("Display in Footer", SurveyProgressBarPosition.Bottom),
                new ProgressBarPositionComboBoxItem("Hide Progress Bar", SurveyProgressBarPosition.None)
            };
            // The first entry has an empty label for DEFAULT, so a stored default alignment shows
            // as a blank selection.
            this.Alignments = new[]
            {
                new ProgressBarAlignmentComboBoxItem(string.Empty, ElementAlignment.DEFAULT),
                new ProgressBarAlignmentComboBoxItem("Left", ElementAlignment.LEFT),
                new ProgressBarAlignmentComboBoxItem("Center", ElementAlignment.CENTER),
                new ProgressBarAlignmentComboBoxItem("Right", ElementAlignment.RIGHT),
            };
        }

        public SurveyStyleProgressBarPaneUserControlViewModel(ILighthouseProject lighthouseProject)
            : this()
        {
            _lighthouseProject = lighthouseProject;

            // The field starts at the enum's default value. If the stored position equals that
            // default, SetProperty reports no change and no refresh is published; any other value
            // publishes one during construction.
            this.SelectedPosition = this._lighthouseProject.FormatSettings.ProgressBarSettings.Position;
            // The stored StartPercent string seeds the editor as it is. The editor's current text
            // replaces it on Save.
            this.StartValueEditor = FormattedTextEditorViewModel.Create(
                lighthouseProject,
                this._lighthouseProject.FormatSettings.ProgressBarSettings.StartPercent,  
                LanguageSyntaxSingletons.HtmlLanguage, "Start Value (%)");
            this.EndValueEditor = FormattedTextEditorViewModel.Create(
                lighthouseProject,
                this._lighthouseProject.FormatSettings.ProgressBarSettings.EndPercent, 
                LanguageSyntaxSingletons.HtmlLanguage, "End Value (%)");
            // The two radio flags are loaded as opposites of one stored bool: UsePercentToSee
            // false selects "based upon position".
            this.IsBasedUponPosition = !this._lighthouseProject.FormatSettings.ProgressBarSettings.UsePercentToSee;
            this.IsBasedUponSeen = this._lighthouseProject.FormatSettings.ProgressBarSettings.UsePercentToSee;
            // The seen percentage stays a string, like the width, so whatever was stored or typed
            // round-trips unchanged.
            this.SeenPercentage = this._lighthouseProject.FormatSettings.ProgressBarSettings.PercentToSee;
            this.SelectedAlignment = this._lighthouseProject.FormatSettings.ProgressBarSettings.Align;
            this.ProgressBarWidth = this._lighthouseProject.FormatSettings.ProgressBarSettings.Width;
            // This view model does not listen to the pickers. Their colours are taken from each
            // picker's Color property only when Save runs.
            this.BackgroundColorViewModel =
                new ColorPickerControlViewModel(this._lighthouseProject.FormatSettings.ProgressBarSettings
                    .BackGroundColor);
            this.BarColorViewModel =
                new ColorPickerControlViewModel(this._lighthouseProject.FormatSettings.ProgressBarSettings
                    .BarColor);
            this.BackgroundBarColorViewModel =
                new ColorPickerControlViewModel(this._lighthouseProject.FormatSettings.ProgressBarSettings
                    .BarBackGroundColor);
            this.TextColorViewModel =
                new ColorPickerControlViewModel(this._lighthouseProject.FormatSettings.ProgressBarSettings
                    .TextColor);
        }

        /// <summary>
        /// Only IsBasedUponSeen is persisted; IsBasedUponPosition is assumed to be its inverse, so
        /// if both are true or both false the saved value follows the seen flag alone.
        /// </summary>
        public void Save()
        {
            // Each value is copied straight across with no checks, so Save always overwrites every
            // listed setting, even unchanged ones.
            this._lighthouseProject.FormatSettings.ProgressBarSettings.Position = this.SelectedPosition;
            // Start and end percentages are saved as the editors' raw text; no numeric range such
            // as 0 to 100 is checked here.
            this._lighthouseProject.FormatSettings.ProgressBarSettings.StartPercent = this.StartValueEditor.FormattedText.Text;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.EndPercent = this.EndValueEditor.FormattedText.Text;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.UsePercentToSee = this.IsBasedUponSeen;
            // Saved whichever mode is chosen. A percentage typed while "based upon position" is
            // selected is still stored.
            this._lighthouseProject.FormatSettings.ProgressBarSettings.PercentToSee = this.SeenPercentage;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.Align = this.SelectedAlignment;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.Width = this.ProgressBarWidth;
            // All four picker colours are written back together, even if only one was edited.
            this._lighthouseProject.FormatSettings.ProgressBarSettings.BackGroundColor = this.BackgroundColorViewModel.Color;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.BarColor = this.BarColorViewModel.Color;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.BarBackGroundColor = this.BackgroundBarColorViewModel.Color;
            this._lighthouseProject.FormatSettings.ProgressBarSettings.TextColor = this.TextColorViewModel.Color;
        }

        /// <summary>
        /// The list order fixes the order in the combo box; selection binds by enum value, not by
        /// index.
        /// </summary>
        public IList<ProgressBarPositionComboBoxItem> Positions { get; }
        /// <summary>
        /// Backing field; before the constructor assigns it, it holds the enum's default value.
        /// </summary>
        private SurveyProgressBarPosition _selectedPosition;
        public SurveyProgressBarPosition SelectedPosition
        {
            get => _selectedPosition;
            set
            {
                // Re-selecting the same position returns false from SetProperty, so no refresh is
                // published.
                if (SetProperty(ref _selectedPosition, value))
                    RefreshPreview();
            }
        }
        public FormattedTextEditorViewModel StartValueEditor { get; }
        public FormattedTextEditorViewModel EndValueEditor { get; }

        private bool _isBasedUponPosition;
        public bool IsBasedUponPosition
        {
            get => _isBasedUponPosition;
            set
            {
                // The two mode flags refresh independently. If a change flips both, two refresh
                // requests are published.
                if (SetProperty(ref _isBasedUponPosition, value))
                    RefreshPreview();
            }
        }

        private bool _isBasedUponSeen;
        public bool IsBasedUponSeen
        {
            get => _isBasedUponSeen;
            set
            {
                if (SetProperty(ref _isBasedUponSeen, value))
                    RefreshPreview();
            }
        }

        private string _seenPercentage;
        public string SeenPercentage
        {
            get => _seenPercentage;
            set
            {
                // Comparison is by string value, so retyping identical text publishes nothing.
                if (SetProperty(ref _seenPercentage, value))
                    RefreshPreview();
            }
        }

        /// <summary>
        /// Filled by the private constructor; selection binds by ElementAlignment value.
        /// </summary>
        public IList<ProgressBarAlignmentComboBoxItem> Alignments { get; }
        private ElementAlignment _selectedAlignment;
        public ElementAlignment SelectedAlignment
        {
            get => _selectedAlignment;
            set
            {
                if (SetProperty(ref _selectedAlignment, value))
                    RefreshPreview();
            }
        }

        private string _progressBarWidth;
        public string ProgressBarWidth
        {
            get => _progressBarWidth;
            set
            {
                // Stored as typed, for example "50%" or an empty string; nothing parses or limits
                // it here.
                if (SetProperty(ref _progressBarWidth, value))
                    RefreshPreview();
            }
        }

        public ColorPickerControlViewModel BackgroundColorViewModel { get; }
        public ColorPickerControlViewModel BarColorViewModel { get; }
        public ColorPickerControlViewModel BackgroundBarColorViewModel { get; }
        public ColorPickerControlViewModel TextColorViewModel { get; }

        /// <summary>
        /// Every scalar setter here funnels into this single Normal-delay publish.
        /// </summary>
        private void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
        }

        /// <summary>
        /// Label and value pair for one entry of the position combo box.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public class ProgressBarPositionComboBoxItem
        {
            /// <summary>
            /// Stores the label and position unchanged; the items are immutable after construction.
            /// </summary>
            public ProgressBarPositionComboBoxItem(string label, SurveyProgressBarPosition position)
            {
                this.Label = label;
                this.Position = position;
            }

            public string Label { get; }
            public SurveyProgressBarPosition Position { get; }
        }

        /// <summary>
        /// Label and value pair for one entry of the alignment combo box.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public class ProgressBarAlignmentComboBoxItem
        {
            /// <summary>
            /// Stores the label and alignment unchanged; an empty label is allowed and is used for
            /// DEFAULT.
            /// </summary>
            public ProgressBarAlignmentComboBoxItem(string label, ElementAlignment alignment)
            {
                this.Label = label;
                this.Alignment = alignment;
            }

            public string Label { get; }
            public ElementAlignment Alignment { get; }
        }
    }
}
