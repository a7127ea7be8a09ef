#if Wpf

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class AcaPairsForm : Form, IAttributesUIConfiguration, IProhibitionsUIConfiguration, IPreviewableForm
    {
        private ILighthouseProject _lighthouseProject;

        public AcaPairsForm()
        {
            InitializeComponent();
        }

        public AcaExercise Exercise { get; private set; }

        public void Initialize(ILighthouseProject lighthouseProject, AcaExercise exercise)
        {
            _lighthouseProject = lighthouseProject;
            Exercise = exercise;

            Text = QuestionType.AcaPair.ToDescription() + " - " + Exercise.Name;

            _header1FormattedTextEditor.Initialize(Exercise.ACAParTemplate.Header1Text, lighthouseProject, this, newValue => Exercise.ACAParTemplate.Header1Text.Text = newValue);
            _header2FormattedTextEditor.Initialize(Exercise.ACAParTemplate.Header2Text, lighthouseProject, this, newValue => Exercise.ACAParTemplate.Header2Text.Text = newValue);
            _orTextFormattedTextEditor.Initialize(Exercise.ACAParTemplate.OrText, lighthouseProject, this, newValue => Exercise.ACAParTemplate.OrText.Text = newValue);
            _footerFormattedTextEditor.Initialize(Exercise.ACAParTemplate.FooterText, lighthouseProject, this, newValue => Exercise.ACAParTemplate.FooterText.Text = newValue);

            _attributesView.Initialize(Exercise, lighthouseProject, this, null, this);

            _questionWidthNumericTextBox.AllowEmpty = true;
            _questionWidthNumericTextBox.Text = Exercise.ACAParTemplate.QuestWidth;

            _borderNumericTextBox.AllowEmpty = true;
            _borderNumericTextBox.Text = Exercise.ACAParTemplate.LevelBorder;

            _paddingNumericTextBox.AllowEmpty = true;
            _paddingNumericTextBox.Text = Exercise.ACAParTemplate.CellPadding;

            _alternatingColor1ColorPickerView.Initialize();
            _alternatingColor1ColorPickerView.Color = Exercise.ACAParTemplate.AltColor1;

            _alternatingColor2ColorPickerView.Initialize();
            _alternatingColor2ColorPickerView.Color = Exercise.ACAParTemplate.AltColor2;

            _levelTextFormatEditor.FormattedText = Exercise.ACAParTemplate.LevelText;
            var availableAlignments = new List<ElementAlignment> { ElementAlignment.DEFAULT, ElementAlignment.LEFT, ElementAlignment.CENTER, ElementAlignment.RIGHT, ElementAlignment.LEFT_RIGHT };
            _levelTextFormatEditor.Initialize(true, availableAlignments);

            _anchorTextFormatEditor.Initialize(false, null);
            _anchorTextFormatEditor.FormattedText = Exercise.ACAParTemplate.AnchorText;

            _acaExerciseSettingsView.Initialize(Exercise, lighthouseProject, false, -1);
        }

        public string HelpIdEditAttribute => "aca-attribute-text";

        public string HelpIdEditLevel => "aca-level-text";

        public bool AdvancedTab => false;

        public bool AllowProhibitAllLevels => false;

        public bool NullLevelsTab => false;

        public string ProhibitedPairsTabHelpId => "aca-prohibitions";

        public int MaxConceptsPerTask => 0;

        public bool AllowProhibitionsInvalidateDesignFile => true;

        #region IPreviewableForm
        public bool Verify()
        {
            if (!_questionWidthNumericTextBox.VerifyIsNumeric(_questionWidthLabel.Text))
            {
                _tabs.SelectedTab = _formatTabPage;
                _questionWidthNumericTextBox.Focus();
                return false;
            }

            if (!_borderNumericTextBox.VerifyIsNumeric(_borderLabel.Text))
            {
                _tabs.SelectedTab = _formatTabPage;
                _borderNumericTextBox.Focus();
                return false;
            }

            if (!_paddingNumericTextBox.VerifyIsNumeric(_paddingLabel.Text))
            {
                _tabs.SelectedTab = _formatTabPage;
                _paddingNumericTextBox.Focus();
                return false;
            }

            if (!_acaExerciseSettingsView.Verify())
            {
                _tabs.SelectedTab = _designTabPage;
                _acaExerciseSettingsView.Focus();
                return false;
            }

            return true;
        }

        public void Save()
        {
            Exercise.ACAParTemplate.Header1Text = _header1FormattedTextEditor.FormattedText;
            Exercise.ACAParTemplate.Header2Text = _header2FormattedTextEditor.FormattedText;
            Exercise.ACAParTemplate.OrText = _orTextFormattedTextEditor.FormattedText;
            Exercise.ACAParTemplate.FooterText = _footerFormattedTextEditor.FormattedText;

            Exercise.ACAParTemplate.QuestWidth = _questionWidthNumericTextBox.Text;
            Exercise.ACAParTemplate.LevelBorder = _borderNumericTextBox.Text;
            Exercise.ACAParTemplate.CellPadding = _paddingNumericTextBox.Text;
            Exercise.ACAParTemplate.AltColor1 = _alternatingColor1ColorPickerView.Color;
            Exercise.ACAParTemplate.AltColor2 = _alternatingColor2ColorPickerView.Color;

            Exercise.ACAParTemplate.LevelText = _levelTextFormatEditor.FormattedText;
            Exercise.ACAParTemplate.AnchorText = _anchorTextFormatEditor.FormattedText;

            _acaExerciseSettingsView.Save();
        }

        public void ShowPreview()
        {
            try
            {
                var previewProject = _lighthouseProject.GetCloneWithOnlyExercise(Exercise, true);
                int firstIdx = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(QuestionType.AcaPair.GetQuestionPrefix(Exercise.Name));
                if (firstIdx < 0)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The " + QuestionType.AcaPair.ToDescription() + " template cannot be previewed when there are no questions of this type included in the exercise.\n\nYou may add questions by clicking on the \"Design\" tab.");
                    return;
                }
                var firstPer = _lighthouseProject.QuestionManager[firstIdx];
                previewProject.QuestionManager.Add(firstPer.Clone());

                previewProject.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
        }
        #endregion

        #region Controls
        private void AcaPairsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string helpTopic;
            switch (_tabs.SelectedIndex)
            {
                case 0:
                    helpTopic = "aca-pairs-text";
                    break;
                case 1:
                    helpTopic = "cva-attributes-and-levels";
                    break;
                case 2:
                    helpTopic = "aca-pairs-format";
                    break;
                case 3:
                    helpTopic = "aca-control-parameters";
                    break;
                case 4:
                    helpTopic = "no-skips-permitted";
                    break;
                default:
                    throw new NotImplementedException();
            }

            HelpProvider.ShowHelpTopic(helpTopic);
            hlpevent.Handled = true;
        }

        private void AnchorTextButton_Click(object sender, EventArgs e)
        {
            var form = new AnchorTextForm();
            form.Initialize(_lighthouseProject, Exercise.ACAParTemplate.Anchors.Clone(), "aca-pairs-anchor-text", true, "");
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
            if (result == true)
            {
                Exercise.ACAParTemplate.Anchors = form.Anchors;
            }
        }

        private void RenameButton_Click(object sender, EventArgs e)
        {
            QuestionExtensions.RenameQuestion(new AcaQuestion { Name = Exercise.Name, QuestionType = QuestionType.AcaPair }, _lighthouseProject);
            Text = QuestionType.AcaPair.ToDescription() + " - " + Exercise.Name;
        }

        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var form = new AdvancedQuestionnaireSettingsForm();
            form.Initialize(_lighthouseProject, true, false, false, Exercise.ACAParTemplate.ErrorString, "", false, JavaScriptVerificationCallOrder.AFTER, "");
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form, true);
            if (result == true)
            {
                Exercise.ACAParTemplate.ErrorString = form.ErrorText;
            }
        }

        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
#endif
