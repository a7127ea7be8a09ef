/*
 * Loads one grid question into a settings form whose tabs cover question text, grid text, format,
 * rows, columns and skip logic. Initialize stores the question and project, then copies the
 * question's values into the controls in three blocks: format, rows and columns. Each block sets
 * _ignoreEvents while it writes control values and clears it in a finally block. The rows and
 * columns blocks then call their randomization-UI updates and checkbox handlers directly, once, on
 * the loaded values. The text editors and the skip editor get callbacks that write edits back into
 * Question, and the skip editor's callback runs Verify and Save.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class GridQuestionSettingsForm : Form ,
        IPreviewableForm,
        IPredefinedListCtrlExtender
    { 
        /// <summary>
        /// Set by Initialize and passed on to every text editor, both question list controls and
        /// the skip editor, so all of them work against the same project.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        private TabPage _previousTabPage;
        /// <summary>
        /// Raised while Initialize writes values into controls and lowered in each finally block,
        /// so an exception thrown part-way through never leaves it set.
        /// </summary>
        private bool _ignoreEvents;
        private bool _ignoreTabClickVerify;
        
        private BRASATEC.ZaldeVia.Interfaces.IGridVariable _lastAddedVariable;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button _advancedButton;
        private System.Windows.Forms.ComboBox _alternatingColorDirectionComboBox;
        private System.Windows.Forms.ComboBox _bodyAlignComboBox;
        private Desktop.WinForms.Core.NumericTextBox _bodyWidthNumericTextBox;
        private Desktop.WinForms.Core.NumericTextBox _questionWidthNumericTextBox;
        private Desktop.WinForms.Core.NumericTextBox _bodyBorderNumericTextBox;
        private Desktop.WinForms.Core.NumericTextBox _labelsColumnWidthNumericTextBox;
        private Desktop.WinForms.Core.NumericTextBox _cellPaddingNumericTextBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor2ColorPickerView;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.ColorPickerView _alternatingColor1ColorPickerView;
        private System.Windows.Forms.Label _alternatingColorDirectionLabel;
        private System.Windows.Forms.Label _bodyWidthLabel;
        private System.Windows.Forms.Label _questionWidthLabel;
        private System.Windows.Forms.Label _bodyBorderLabel;
        private System.Windows.Forms.Label _cellPaddingLabel;
        private System.Windows.Forms.Label _bodyAlignLabel;
        private System.Windows.Forms.Label _labelsColumnWidthLabel;
        private System.Windows.Forms.GroupBox _questionFormatGroupBox;
        private System.Windows.Forms.PictureBox _columnDirectionPictureBox;
        private System.Windows.Forms.PictureBox _rowDirectionPictureBox;
        private System.Windows.Forms.ComboBox _questionDirectionComboBox;
        private System.Windows.Forms.Label _questionDirectionLabel;
        private System.Windows.Forms.GroupBox _questionDirectionGroupBox;
        /// <summary>
        /// This editor and the totals-column editor both load the single Question.TotalsLabel; only
        /// the two totals checkboxes differ by variable direction.
        /// </summary>
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _totalsRowLabelSyntaxEditor;
        private System.Windows.Forms.Button _editTotalRowLabelButton;
        private System.Windows.Forms.CheckBox _totalsRowCheckBox;
        private System.Windows.Forms.Label _totalsRowLabel;
        private System.Windows.Forms.GroupBox _totalsRowGroupBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl _rowsQuestionListUserControl;
        private System.Windows.Forms.ComboBox _rowLabelsPositionComboBox;
        private System.Windows.Forms.CheckBox _repeatRowLabelsCheckBox;
        private System.Windows.Forms.CheckBox _showRowLabelsCheckBox;
        private System.Windows.Forms.CheckBox _useAltColorForRowBGCheckBox;
        private System.Windows.Forms.ComboBox _rowLabelVerticalAlignComboBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _rowLabelFormatMiniFormattedTextEditorControl;
        /// <summary>
        /// Written only when RepeatRowLabels is true; otherwise it keeps whatever value it already
        /// holds.
        /// </summary>
        private System.Windows.Forms.NumericUpDown _rowRepeatFrequencyNumericUpDown;
        private System.Windows.Forms.Label _rowLabelsPositionLabel;
        private System.Windows.Forms.Label _rowLabelsPositionSuffixLabel;
        private System.Windows.Forms.Label _repeatRowLabelsSuffixLabel;
        private System.Windows.Forms.Label _rowLabelVerticalAlignLabel;
        private System.Windows.Forms.GroupBox _rowLabelsFormatGroupBox;
        private System.Windows.Forms.CheckBox _randomizeRowsCheckBox;
        private System.Windows.Forms.Label _randomizeRowsNoteLabel;
        private System.Windows.Forms.Label _randomizeRowsHelpLabel;
        private System.Windows.Forms.GroupBox _randomizeRowsGroupBox;
        private System.Windows.Forms.Label _rowInfoTypeLabel;
        private System.Windows.Forms.Label _rowInfoRequiredLabel;
        private System.Windows.Forms.Label _rowInfoErrorNameLabel;
        private System.Windows.Forms.GroupBox _rowInfoGroupBox;
        private System.Windows.Forms.CheckBox _totalColumnsCheckBox;
        private System.Windows.Forms.Button _editTotalsColumnLabelButton;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _totalsColumnLabelSyntaxEditor;
        private System.Windows.Forms.Label _totalsColumnLabel;
        private System.Windows.Forms.GroupBox _totalsColumnGroupBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.QuestionListUserControl _columnQuestionListUserControl;
        private System.Windows.Forms.ComboBox _columnLabelsPositionComboBox;
        private System.Windows.Forms.CheckBox _repeatColumnLabelsCheckBox;
        private System.Windows.Forms.CheckBox _showColumnLabelsCheckBox;
        private System.Windows.Forms.CheckBox _useAltColorForColBGCheckBox;
        private System.Windows.Forms.ComboBox _columnLabelVAlignComboBox;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.MiniFormattedTextEditorControl _columnLabelFormatMiniFormattedTextEditorControl;
        private System.Windows.Forms.NumericUpDown _columnRepeatFrequencyNumericUpDown;
        private System.Windows.Forms.Label _columnLabelsPositionSuffixLabel;
        private System.Windows.Forms.Label _columnLabelsPositionLabel;
        private System.Windows.Forms.Label _repeatColumnLabelsSuffixLabel;
        private System.Windows.Forms.GroupBox _columnLabelsGroupBox;
        private System.Windows.Forms.CheckBox _randomizeColumnsCheckBox;
        private System.Windows.Forms.Label _randomizeColumnsNoteLabel;
        private System.Windows.Forms.Label _randomizeColumnsHelpLabel;
        private System.Windows.Forms.GroupBox _randomizeColumnsGroupBox;
        private System.Windows.Forms.Label _columnInfoErrorNameLabel;
        private System.Windows.Forms.Label _columnInfoRequiredLabel;
        private System.Windows.Forms.Label _columnInfoTypeLabel;
        private System.Windows.Forms.GroupBox _columnInfoGroupBox;
        private System.Windows.Forms.Button _previewButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _renameButton;
        private SkipEditorView _skipEditorView;
        private System.Windows.Forms.TabPage _questionTextTabPage;
        private System.Windows.Forms.TabPage _gridTextTabPage;
        private System.Windows.Forms.TabPage _formatTabPage;
        private System.Windows.Forms.TabPage _rowsTabPage;
        private System.Windows.Forms.TabPage _columnsTabPage;
        private System.Windows.Forms.TabPage _skipLogicTabPage;
        private System.Windows.Forms.TabControl _tabControl;
        private FormattedTextEditorControl _footerFormattedTextEditorControl;
        private FormattedTextEditorControl _header2FormattedTextEditorControl;
        private FormattedTextEditorControl _header1FormattedTextEditorControl;
        private FormattedTextEditorControl _cornerLabelFormattedTextEditorControl;
        private FormattedTextEditorControl _gridFooterFormattedTextEditorControl;
        private FormattedTextEditorControl _gridHeaderFormattedTextEditorControl;
        private CheckBox _mobileAdaptationCheckBox;
        private PictureBox _mobileAdaptationPictureBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _questionTextTableLayoutPanel;
        private TableLayoutPanel _gridTextTableLayoutPanel;
        private TableLayoutPanel _questionDirectionTableLayoutPanel;
        private TableLayoutPanel _questionFormatTableLayoutPanel;
        private Label _mobileAdaptationLabel;
        private TableLayoutPanel _formatTableLayoutPanel;
        private TableLayoutPanel _rowsTableLayoutPanel;
        private TableLayoutPanel _rowInfoTableLayoutPanel;
        private TableLayoutPanel _totalsRowTableLayoutPanel;
        private TableLayoutPanel _randomizeRowsTableLayoutPanel;
        private TableLayoutPanel _rowLabelsTableLayoutPanel;
        private TableLayoutPanel _columnQuestionInfoTableLayoutPanel;
        private TableLayoutPanel _totalsColumnTableLayoutPanel;
        private TableLayoutPanel _randomizeColumnsTableLayoutPanel;
        private TableLayoutPanel _columnLabelsTableLayoutPanel;
        private Label _columnLabelVAlignLabel;
        private FlowLayoutPanel _columnsFlowLayoutPanel;
        private TableLayoutPanel _columnsTableLayoutPanel;
        private FlowLayoutPanel _rowsFlowLayoutPanel;

        /// <summary>
        /// Must run before the form is used, because it assigns the Question property every other
        /// step reads. A null gridQuestion fails at the first Question.Name access, and an
        /// alignment value outside the mapped cases throws NotSupportedException with the form only
        /// partly filled.
        /// </summary>
        public void Initialize(GridQuestion gridQuestion, ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            // Assigned before the editors are set up. The write-back lambdas read the Question
            // property each time they run, so edits go to whatever Question holds at that moment.
            Question = gridQuestion;

            Text = "Grid Question - " + Question.Name;

            // Each editor gets the question's text object plus a setter that stores edited text
            // into that same object's Text, so edits change the question directly, not a copy held
            // by the form.
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => Question.Header1Text.Text = newValue);
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => Question.Header2Text.Text = newValue);
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => Question.FooterText.Text = newValue);
            _gridHeaderFormattedTextEditorControl.Initialize(Question.GridHeaderText, _lighthouseProject, this, newValue => Question.GridHeaderText.Text = newValue);
            _gridFooterFormattedTextEditorControl.Initialize(Question.GridFooterText, _lighthouseProject, this, newValue => Question.GridFooterText.Text = newValue);
            _cornerLabelFormattedTextEditorControl.Initialize(Question.DiagLabelText, _lighthouseProject, this, newValue => Question.DiagLabelText.Text = newValue);

            try
            {
                _ignoreEvents = true;

                // Only Rows maps to index 0; every other direction value maps to index 1. Only one
                // of the two direction pictures is shown here, and the other keeps its current
                // visibility until QuestionDirectionComboBox_SelectedIndexChanged runs at the end
                // of Initialize.
                if (Question.VariableDir == GridQuestionVariableDirection.Rows)
                {
                    _questionDirectionComboBox.SelectedIndex = 0;
                    _rowDirectionPictureBox.Visible = true;
                }
                else
                {
                    _questionDirectionComboBox.SelectedIndex = 1;
                    _columnDirectionPictureBox.Visible = true;
                }

                // Same mapping as the question direction: Rows gives index 0 and any other value
                // gives index 1.
                if (Question.AltColorDir == GridQuestionVariableDirection.Rows)
                {
                    _alternatingColorDirectionComboBox.SelectedIndex = 0;
                }
                else
                {
                    _alternatingColorDirectionComboBox.SelectedIndex = 1;
                }

                // Each picker is initialized before its Color is assigned, and the same order is
                // kept for both pickers.
                _alternatingColor1ColorPickerView.Initialize();
                _alternatingColor1ColorPickerView.Color = Question.AltColor1;

                _alternatingColor2ColorPickerView.Initialize();
                _alternatingColor2ColorPickerView.Color = Question.AltColor2;

                // The question's width, border and padding values are strings, so each one is
                // copied straight into Text after empty input is permitted on that box.
                _questionWidthNumericTextBox.AllowEmpty = true;
                _questionWidthNumericTextBox.Text = Question.QuestWidth;

                _bodyBorderNumericTextBox.AllowEmpty = true;
                _bodyBorderNumericTextBox.Text = Question.BodyBorder;

                _bodyWidthNumericTextBox.AllowEmpty = true;
                _bodyWidthNumericTextBox.Text = Question.BodyWidth;

                // Maps horizontal alignment to the combo index. For example, CENTER gives 2. A
                // vertical value such as TOP is not mapped and throws; the finally block still
                // clears _ignoreEvents first.
                _bodyAlignComboBox.SelectedIndex = Question.BodyAlign switch
                {
                    ElementAlignment.DEFAULT => 0,
                    ElementAlignment.LEFT => 1,
                    ElementAlignment.CENTER => 2,
                    ElementAlignment.RIGHT => 3,
                    _ => throw new NotSupportedException("Unsupported alignment")
                };

                _labelsColumnWidthNumericTextBox.AllowEmpty = true;
                _labelsColumnWidthNumericTextBox.Text = Question.LabelsColWidth;

                _cellPaddingNumericTextBox.AllowEmpty = true;
                _cellPaddingNumericTextBox.Text = Question.CellPadding;

                _mobileAdaptationCheckBox.Checked = Question.UseMobileAdaption;
            }
            finally
            {
                _ignoreEvents = false;
            }

            try
            {
                _ignoreEvents = true;

                // Binds the rows list control to the question's row list name with the question's
                // name as owner. Its List.ListType is read later in the finally block to set up
                // the randomization UI.
                _rowsQuestionListUserControl.Initialize(_lighthouseProject, Question.RowListName, Question.Name, "RowList", true, int.MaxValue, "", null, "grid-question-row-column-tab");

                // Both branches load the same totals label. Only the row checkbox differs: with
                // Rows direction it is forced to Unchecked, otherwise it shows IncludeTotals. For
                // example, with Rows and IncludeTotals true, the row box stays unchecked and the
                // column box below is checked.
                if (Question.VariableDir == GridQuestionVariableDirection.Rows)
                {
                    _totalsRowLabelSyntaxEditor.Text = Question.TotalsLabel.MultiToSingleLine();
                    _totalsRowCheckBox.CheckState = CheckState.Unchecked;
                }
                else
                {
                    _totalsRowLabelSyntaxEditor.Text = Question.TotalsLabel.MultiToSingleLine();
                    _totalsRowCheckBox.Checked = Question.IncludeTotals;
                }

                _showRowLabelsCheckBox.Checked = Question.ShowRowLabels;

                // The mini editor is initialized before FormattedText is assigned, and the column
                // label editor below uses the same order.
                _rowLabelFormatMiniFormattedTextEditorControl.Initialize(true, null);
                _rowLabelFormatMiniFormattedTextEditorControl.FormattedText = Question.RowLabelText;

                _useAltColorForRowBGCheckBox.Checked = Question.UseAltColorsInRowLabels;

                // Maps vertical alignment: DEFAULT is 0, TOP 1, MIDDLE 2, BOTTOM 3. A horizontal
                // value such as LEFT is not mapped and throws NotSupportedException.
                _rowLabelVerticalAlignComboBox.SelectedIndex = Question.RowLabelVAlign switch
                {
                    ElementAlignment.DEFAULT => 0,
                    ElementAlignment.TOP => 1,
                    ElementAlignment.MIDDLE => 2,
                    ElementAlignment.BOTTOM => 3,
                    _ => throw new NotSupportedException("Unsupported alignment")
                };

                _randomizeRowsCheckBox.Checked = Question.RandomizeRows;

                // LEFT gives index 0; any other stored position gives index 1.
                if (Question.RowLabelPos == ElementAlignment.LEFT)
                {
                    _rowLabelsPositionComboBox.SelectedIndex = 0;
                }
                else
                {
                    _rowLabelsPositionComboBox.SelectedIndex = 1;
                }

                // The frequency is written only when repeating is on. NumericUpDown.Value throws
                // ArgumentOutOfRangeException if RowRepeatFrequency lies outside the control's
                // Minimum and Maximum.
                if (Question.RepeatRowLabels)
                {
                    _repeatRowLabelsCheckBox.CheckState = CheckState.Checked;
                    _rowRepeatFrequencyNumericUpDown.Value = Question.RowRepeatFrequency;
                }
                else
                {
                    _repeatRowLabelsCheckBox.CheckState = CheckState.Unchecked;
                }
            }
            finally
            {
                // Runs even when the try block threw. The flag is cleared first so the calls that
                // follow are not suppressed. The handlers then run once against the loaded state,
                // here with a null sender.
                _ignoreEvents = false;
                UpdateRowRandomizationUI(_rowsQuestionListUserControl.List.ListType);
                TotalsRowCheckBox_CheckStateChanged(null, EventArgs.Empty);
                ShowRowLabelsCheckBox_CheckStateChanged(null, EventArgs.Empty);
            }

            try
            {
                _ignoreEvents = true;

                // Mirrors the rows block, using the column list name and the "ColList" key.
                _columnQuestionListUserControl.Initialize(_lighthouseProject, Question.ColListName, Question.Name, "ColList", true, int.MaxValue, "", null, "grid-question-row-column-tab");

                // The reverse of the rows block: with Rows direction the column totals checkbox
                // shows IncludeTotals, otherwise it is forced to Unchecked. So IncludeTotals
                // reaches only one of the two totals checkboxes.
                if (Question.VariableDir == GridQuestionVariableDirection.Rows)
                {
                    _totalsColumnLabelSyntaxEditor.Text = Question.TotalsLabel.MultiToSingleLine();
                    _totalColumnsCheckBox.Checked = Question.IncludeTotals;
                }
                else
                {
                    _totalsColumnLabelSyntaxEditor.Text = Question.TotalsLabel.MultiToSingleLine();
                    _totalColumnsCheckBox.CheckState = CheckState.Unchecked;
                }

                _showColumnLabelsCheckBox.Checked = Question.ShowColLabels;

                _columnLabelFormatMiniFormattedTextEditorControl.Initialize(true, null);
                _columnLabelFormatMiniFormattedTextEditorControl.FormattedText = Question.ColLabelText;

                _useAltColorForColBGCheckBox.Checked = Question.UseAltColorsInColLabels;

                // Same vertical mapping as the row labels: DEFAULT 0, TOP 1, MIDDLE 2, BOTTOM 3.
                // Any other value throws.
                _columnLabelVAlignComboBox.SelectedIndex = Question.ColLabelVAlign switch
                {
                    ElementAlignment.DEFAULT => 0,
                    ElementAlignment.TOP => 1,
                    ElementAlignment.MIDDLE => 2,
                    ElementAlignment.BOTTOM => 3,
                    _ => throw new NotSupportedException("Unsupported alignment")
                };

                _randomizeColumnsCheckBox.Checked = Question.RandomizeCols;

                // TOP gives index 0; any other stored position gives index 1.
                if (Question.ColLabelPos == ElementAlignment.TOP)
                {
                    _columnLabelsPositionComboBox.SelectedIndex = 0;
                }
                else
                {
                    _columnLabelsPositionComboBox.SelectedIndex = 1;
                }

                // As with rows, the frequency is written only when repeating is on, and an
                // out-of-range value throws from NumericUpDown.Value.
                if (Question.RepeatColLabels)
                {
                    _repeatColumnLabelsCheckBox.CheckState = CheckState.Checked;
                    _columnRepeatFrequencyNumericUpDown.Value = Question.ColRepeatFrequency;
                }
                else
                {
                    _repeatColumnLabelsCheckBox.CheckState = CheckState.Unchecked;
                }
            }
            finally
            {
                // Like the rows finally block, except that the handlers here receive their
                // checkboxes as sender rather than null.
                _ignoreEvents = false;
                UpdateColumnRandomizationUI(_columnQuestionListUserControl.List.ListType);
                TotalsColumn_CheckStateChanged(_totalColumnsCheckBox, EventArgs.Empty);
                ShowColumnLabelsCheckBox_CheckStateChanged(_showColumnLabelsCheckBox, EventArgs.Empty);
            }

            // The skip editor gets the question's skips and a callback that returns an already
            // completed task. It yields true after Verify passes and Save runs, and false without
            // saving when Verify fails.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, () =>
            {
                if (Verify())
                {
                    Save();
                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });

            // Called last, with _ignoreEvents already false and every tab loaded, so the direction
            // handler sees the final state of all controls.
            QuestionDirectionComboBox_SelectedIndexChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Assigned only by Initialize through the private setter, and null until Initialize has
        /// run.
        /// </summary>
        public GridQuestion Question { get; private set; }
    }
}
