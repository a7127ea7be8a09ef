using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Wizard form for creating a grid question.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GridQuestionWizardForm : Form
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="GridQuestionWizardForm"/> class.
        /// </summary>
        public GridQuestionWizardForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the question.
        /// </summary>
        public GridQuestion Question { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the specified grid question.
        /// </summary>
        /// <param name="gridQuestion">The grid question.</param>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        public void Initialize(GridQuestion gridQuestion, Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Question = gridQuestion;

            PredefinedList CreateNewList(string nameSuffix)
            {
                string baseName = Question.Name.Length + nameSuffix.Length < 24 ? Question.Name : Question.Name.Substring(0, 24 - nameSuffix.Length);
                if (!_lighthouseProject.NameManager.AddUnique(baseName + nameSuffix,
                                                                  Desktop.Data.Lighthouse.Project.Abstractions.NameType.List,
                                                                  out string errorMessage, out string uniqueName, false))
                {
                    throw new Exception(errorMessage);
                }
                PredefinedList list = new PredefinedList("") {Name = uniqueName};
                _lighthouseProject.ListManager.Add(list);
                return list;
            }

            _rowList = CreateNewList("RowList");
            _columnList = CreateNewList("ColList");
            _comboList = CreateNewList("DropdownList");
            _comboList.Add(new ListItem() {DisplayText = "Option 1"});
            _comboList.Add(new ListItem() {DisplayText = "Option 2"});

            _rowsRadioButton.Checked = Question.VariableDir == GridQuestionVariableDirection.Rows;
            _columnsRadioButton.Checked = Question.VariableDir == GridQuestionVariableDirection.Columns;
            _gridTypeListBox.SelectedIndex = 0;

            _numRowsNumericUpDown.Value = 1;
            _numColumnsNumericUpDown.Value = 1;

            _rowLabelsDataGridView.RowCount = 1;
            _rowLabelsDataGridView[0, 0].Value = "Row 1";
            _columnLabelsDataGridView.RowCount = 1;
            _columnLabelsDataGridView[0, 0].Value = "Column 1";

            UpdateWizardControls();
        }

        #endregion

        #region Events

        private void GridWizardForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("grid-questions");
            hlpevent.Handled = true;
        }

        private void NumRowsNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            int curRows = _rowLabelsDataGridView.RowCount;
            int newRows = (int)_numRowsNumericUpDown.Value;
            _rowLabelsDataGridView.RowCount = newRows;
            if (newRows > curRows)
            {
                for (int i = curRows; i < newRows; i++) _rowLabelsDataGridView[0, i].Value = $@"Row {i + 1}";
            }
        }

        private void PasteRowLabelsButton_Click(object sender, EventArgs e) => _rowLabelsDataGridView.ClipboardPaste(0, 0, false);

        private void NumColumnsNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            int curCols = _columnLabelsDataGridView.RowCount;
            int newCols = (int)_numColumnsNumericUpDown.Value;
            _columnLabelsDataGridView.RowCount = newCols;
            if (newCols > curCols)
            {
                for (int i = curCols; i < newCols; i++) _columnLabelsDataGridView[0, i].Value = $@"Column {i + 1}";
            }
        }

        private void PasteColumnLabelsButton_Click(object sender, EventArgs e) => _columnLabelsDataGridView.ClipboardPaste(0, 0, false);

        private void Preview_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
                var clone = _lighthouseProject.GetCloneWithEmptyQuestionList();
                clone.QuestionManager.Add(Question.Clone());
                clone.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error,
                    null);
            }
        }

        private void Back_Click(object sender, EventArgs e)
        {
            _stepsTabControl.SelectedIndex--;
            UpdateWizardControls();
        }

        private void Next_Click(object sender, EventArgs e)
        {
            _stepsTabControl.SelectedIndex++;
            UpdateWizardControls();
        }

        private void Finish_Click(object sender, EventArgs e)
        {
            Save();
            if (_gridTypeListBox.SelectedIndex != 2)
            {
                _lighthouseProject.ListManager.Remove(x => x.Name == _comboList.Name);
                _lighthouseProject.NameManager.Remove(_comboList.Name);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            _lighthouseProject.ListManager.Remove(x => x.Name == _rowList.Name);
            _lighthouseProject.NameManager.Remove(_rowList.Name);
            _lighthouseProject.ListManager.Remove(x => x.Name == _columnList.Name);
            _lighthouseProject.NameManager.Remove(_columnList.Name);
            _lighthouseProject.ListManager.Remove(x => x.Name == _comboList.Name);
            _lighthouseProject.NameManager.Remove(_comboList.Name);
            Close();
        }

        private void UpdateWizardControls()
        {
            Text = $@"Grid Wizard - Step {_stepsTabControl.SelectedIndex + 1} of {_stepsTabControl.TabCount}";
            for (int i = 0; i < _stepsTabControl.TabCount; i++)
            {
                _wizardStepPanel.Controls[i].Font = new Font(_wizardStepPanel.Controls[i].Font, i == _stepsTabControl.SelectedIndex ? FontStyle.Bold : FontStyle.Regular);
            }

            cmdNext.Enabled = _stepsTabControl.SelectedIndex < _stepsTabControl.TabCount - 1;
            cmdBack.Enabled = _stepsTabControl.SelectedIndex > 0;

            if (_stepsTabControl.SelectedIndex == _stepsTabControl.TabCount - 1)
            {
                // Compute number of grid data fields
                int numRows;
                int numColumns;
                if (_rowsRadioButton.Checked)
                {
                    numRows = (int)_numRowsNumericUpDown.Value;
                    numColumns = (int)_numColumnsNumericUpDown.Value;
                }
                else
                {
                    numRows = (int)_numColumnsNumericUpDown.Value;
                    numColumns = (int)_numRowsNumericUpDown.Value;
                }

                int numDataFields = numRows;
                if (_gridTypeListBox.SelectedIndex >= 2)
                {
                    numDataFields *= numColumns;
                }
                string gridTypeDescription;
                switch (_gridTypeListBox.SelectedIndex)
                {
                    case 0:
                        gridTypeDescription = "Radio Button";
                        break;
                    case 1:
                        gridTypeDescription = "Check Box";
                        break;
                    case 2:
                        gridTypeDescription = "Dropdown";
                        break;
                    case 3:
                        gridTypeDescription = "Numeric Input";
                        break;
                    case 4:
                        gridTypeDescription = "Fixed Entry Open-end";
                        break;
                    case 5:
                        gridTypeDescription = "Free Entry Open-end";
                        break;
                    case 6:
                        gridTypeDescription = "Constant Sum (Numeric Input)";
                        break;
                    case 7:
                        gridTypeDescription = "Ranking (Numeric Input)";
                        break;
                    case 8:
                        gridTypeDescription = "Ranking (Dropdown)";
                        break;
                    default:
                        throw new NotImplementedException();
                }

                _finishLabel.Text = $"You have completed a basic {_numRowsNumericUpDown.Value} by {_numColumnsNumericUpDown.Value} {gridTypeDescription} Grid Question. This will count against your license as {numDataFields} data field(s). You may change any of these settings by clicking the \"< Back\" button.\n\nIf you like the current grid question settings, then click the \"Finish\" button.";
            }
        }

        #endregion

        private void Save()
        {
            // Variable Direction
            int numVariables;
            if (_rowsRadioButton.Checked)
            {
                Question.VariableDir = GridQuestionVariableDirection.Rows;
                numVariables = (int)_numRowsNumericUpDown.Value;
            }
            else
            {
                Question.VariableDir = GridQuestionVariableDirection.Columns;
                numVariables = (int)_numColumnsNumericUpDown.Value;
            }

            // HeaderText            
            Question.Header1Text.Text = _questionHeaderTextBox.Text;

            // Variables
            IGridVariable templateGridVariable;
            switch (_gridTypeListBox.SelectedIndex)
            {
                case 0:
                    templateGridVariable = new GridVariableSelect() { SelectType = SelectQuestionInputType.RADIO };
                    break;
                case 1:
                    templateGridVariable = new GridVariableSelect() { SelectType = SelectQuestionInputType.CHECK };
                    break;
                case 2:
                    templateGridVariable = new GridVariableSelect() { SelectType = SelectQuestionInputType.COMBO, ComboList = _comboList.Name };
                    break;
                case 3:
                    templateGridVariable = new GridVariableNumeric();
                    break;
                case 4:
                    templateGridVariable = new GridVariableOpenEnd() { MultiLine = false };
                    break;
                case 5:
                    templateGridVariable = new GridVariableOpenEnd() { MultiLine = true };
                    break;
                case 6:
                    templateGridVariable = new GridVariableConstantSum();
                    break;
                case 7:
                    templateGridVariable = new GridVariableRanking() { RankType = RankingQuestionInputType.NUMERIC };
                    break;
                case 8:
                    templateGridVariable = new GridVariableRanking() { RankType = RankingQuestionInputType.COMBO };
                    break;
                default:
                    throw new NotImplementedException();
            }
            Question.Variables.Clear();
            for (int i = 0; i < numVariables; i++) Question.Variables.Add(templateGridVariable.Clone());

            // Row Labels
            _rowList.Clear();
            for (int i = 0; i < _rowLabelsDataGridView.RowCount; ++i)
            {
                _rowList.Add(new ListItem() { DisplayText = _rowLabelsDataGridView.GetCellValue(i, 0, true) });
            }
            Question.RowListName = _rowList.Name;

            // Column Labels
            _columnList.Clear();
            for (int i = 0; i < _columnLabelsDataGridView.RowCount; ++i)
            {
                _columnList.Add(new ListItem() { DisplayText = _columnLabelsDataGridView.GetCellValue(i, 0, true) });
            }
            Question.ColListName = _columnList.Name;
        }

        #region Private Data

        private Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _lighthouseProject;
        private PredefinedList _columnList;
        private PredefinedList _rowList;
        private PredefinedList _comboList;

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(GridQuestionWizardForm));
            this._toolTip = new global::System.Windows.Forms.ToolTip(this.components);
            this._pasteRowLabelsButton = new global::System.Windows.Forms.Button();
            this._pasteColumnLabelsButton = new global::System.Windows.Forms.Button();
            this._previewButton = new global::System.Windows.Forms.Button();
            this._cancelButton = new global::System.Windows.Forms.Button();
            this.cmdFinish = new global::System.Windows.Forms.Button();
            this.cmdNext = new global::System.Windows.Forms.Button();
            this.cmdBack = new global::System.Windows.Forms.Button();
            this._questionHeaderTextBox = new global::System.Windows.Forms.TextBox();
            this._gridTypeGroupBox = new global::System.Windows.Forms.GroupBox();
            this._gridTypeTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this._gridTypeLabel = new global::System.Windows.Forms.Label();
            this._gridTypeListBox = new global::System.Windows.Forms.ListBox();
            this._questionDirectionGroupBox = new global::System.Windows.Forms.GroupBox();
            this._questionDirectionTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this._questionDirectionLabel = new global::System.Windows.Forms.Label();
            this._columnDirectionPictureBox = new global::System.Windows.Forms.PictureBox();
            this._rowDirectionPictureBox = new global::System.Windows.Forms.PictureBox();
            this._rowsRadioButton = new global::System.Windows.Forms.RadioButton();
            this._columnsRadioButton = new global::System.Windows.Forms.RadioButton();
            this._gridSizeGroupBox = new global::System.Windows.Forms.GroupBox();
            this._gridSizeTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this._columnLabelsDataGridView = new global::BRASATEC.Desktop.WinForms.Core.DataGridView();
            this.Column2 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this._rowLabelsDataGridView = new global::BRASATEC.Desktop.WinForms.Core.DataGridView();
            this.Column1 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this._columnLabelsLabel = new global::System.Windows.Forms.Label();
            this._rowLabelsLabel = new global::System.Windows.Forms.Label();
            this._gridSizeLabel = new global::System.Windows.Forms.Label();
            this._numRowsFlowLayoutPanel = new global::System.Windows.Forms.FlowLayoutPanel();
            this._numRowsLabel = new global::System.Windows.Forms.Label();
            this._numRowsNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
            this._numColumnsFlowLayoutPanel = new global::System.Windows.Forms.FlowLayoutPanel();
            this._numColumnsLabel = new global::System.Windows.Forms.Label();
            this._numColumnsNumericUpDown = new global::System.Windows.Forms.NumericUpDown();
            this._finishGroupBox = new global::System.Windows.Forms.GroupBox();
            this._finishLabel = new global::System.Windows.Forms.Label();
            this._startStepLabel = new global::System.Windows.Forms.Label();
            this._questionDirectionStepLabel = new global::System.Windows.Forms.Label();
            this._gridSizeStepLabel = new global::System.Windows.Forms.Label();
            this._gridTypeStepLabel = new global::System.Windows.Forms.Label();
            this._finishStepLabel = new global::System.Windows.Forms.Label();
            this._startGroupBox = new global::System.Windows.Forms.GroupBox();
            this._startLabel = new global::System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this._mainTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this._wizardStepPanel = new global::System.Windows.Forms.FlowLayoutPanel();
            this._questionHeaderStepLabel = new global::System.Windows.Forms.Label();
            this._stepsTabControl = new global::BRASATEC.Desktop.WinForms.Core.Controls.InvisibleTabControl();
            this._startTabPage = new global::System.Windows.Forms.TabPage();
            this._questionDiriectionTabPage = new global::System.Windows.Forms.TabPage();
            this._questionHeaderTabPage = new global::System.Windows.Forms.TabPage();
            this._questionHeaderGroupBox = new global::System.Windows.Forms.GroupBox();
            this._questionHeaderTableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this._questionHeaderLabel = new global::System.Windows.Forms.Label();
            this._gridTypeTabPage = new global::System.Windows.Forms.TabPage();
            this._gridSizeTabPage = new global::System.Windows.Forms.TabPage();
            this._finishTabPage = new global::System.Windows.Forms.TabPage();
            this._gridTypeGroupBox.SuspendLayout();
            this._gridTypeTableLayoutPanel.SuspendLayout();
            this._questionDirectionGroupBox.SuspendLayout();
            this._questionDirectionTableLayoutPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._columnDirectionPictureBox)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._rowDirectionPictureBox)).BeginInit();
            this._gridSizeGroupBox.SuspendLayout();
            this._gridSizeTableLayoutPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._columnLabelsDataGridView)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._rowLabelsDataGridView)).BeginInit();
            this._numRowsFlowLayoutPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._numRowsNumericUpDown)).BeginInit();
            this._numColumnsFlowLayoutPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._numColumnsNumericUpDown)).BeginInit();
            this._finishGroupBox.SuspendLayout();
            this._startGroupBox.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this._wizardStepPanel.SuspendLayout();
            this._stepsTabControl.SuspendLayout();
            this._startTabPage.SuspendLayout();
            this._questionDiriectionTabPage.SuspendLayout();
            this._questionHeaderTabPage.SuspendLayout();
            this._questionHeaderGroupBox.SuspendLayout();
            this._questionHeaderTableLayoutPanel.SuspendLayout();
            this._gridTypeTabPage.SuspendLayout();
            this._gridSizeTabPage.SuspendLayout();
            this._finishTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pasteRowLabelsButton
            // 
            this._pasteRowLabelsButton.AutoSize = true;
            this._pasteRowLabelsButton.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._pasteRowLabelsButton.FlatAppearance.BorderSize = 0;
            this._pasteRowLabelsButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this._pasteRowLabelsButton.Image = ((global::System.Drawing.Image)(resources.GetObject("_pasteRowLabelsButton.Image")));
            this._pasteRowLabelsButton.Location = new global::System.Drawing.Point(155, 101);
            this._pasteRowLabelsButton.Margin = new global::System.Windows.Forms.Padding(0);
            this._pasteRowLabelsButton.Name = "_pasteRowLabelsButton";
            this._pasteRowLabelsButton.Size = new global::System.Drawing.Size(22, 24);
            this._pasteRowLabelsButton.TabIndex = 12;
            this._pasteRowLabelsButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._toolTip.SetToolTip(this._pasteRowLabelsButton, "Paste row labels from the clipboard");
            this._pasteRowLabelsButton.Click += this.PasteRowLabelsButton_Click;
            // 
            // _pasteColumnLabelsButton
            // 
            this._pasteColumnLabelsButton.AutoSize = true;
            this._pasteColumnLabelsButton.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._pasteColumnLabelsButton.FlatAppearance.BorderSize = 0;
            this._pasteColumnLabelsButton.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            this._pasteColumnLabelsButton.Image = ((global::System.Drawing.Image)(resources.GetObject("_pasteColumnLabelsButton.Image")));
            this._pasteColumnLabelsButton.Location = new global::System.Drawing.Point(332, 101);
            this._pasteColumnLabelsButton.Margin = new global::System.Windows.Forms.Padding(0);
            this._pasteColumnLabelsButton.Name = "_pasteColumnLabelsButton";
            this._pasteColumnLabelsButton.Size = new global::System.Drawing.Size(29, 24);
            this._pasteColumnLabelsButton.TabIndex = 13;
            this._pasteColumnLabelsButton.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._toolTip.SetToolTip(this._pasteColumnLabelsButton, "Paste column labels from the clipboard");
            this._pasteColumnLabelsButton.Click += this.PasteColumnLabelsButton_Click;
            // 
            // _previewButton
            // 
            this._previewButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
            this._previewButton.Location = new global::System.Drawing.Point(12, 423);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new global::System.Drawing.Size(89, 25);
            this._previewButton.TabIndex = 0;
            this._previewButton.Text = "&Preview...";
            this._previewButton.Click += this.Preview_Click;
            //
            // _cancelButton
            //
            this._cancelButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this._cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new global::System.Drawing.Point(263, 423);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new global::System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.Click += this.CancelButton_Click;
            // 
            // cmdFinish
            // 
            this.cmdFinish.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.cmdFinish.Location = new global::System.Drawing.Point(583, 423);
            this.cmdFinish.Name = "cmdFinish";
            this.cmdFinish.Size = new global::System.Drawing.Size(89, 25);
            this.cmdFinish.TabIndex = 4;
            this.cmdFinish.Text = "&Finish";
            this.cmdFinish.Click += this.Finish_Click;
            // 
            // cmdNext
            // 
            this.cmdNext.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.cmdNext.Location = new global::System.Drawing.Point(471, 423);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new global::System.Drawing.Size(89, 25);
            this.cmdNext.TabIndex = 3;
            this.cmdNext.Text = "Next >";
            this.cmdNext.Click += this.Next_Click;
            // 
            // cmdBack
            // 
            this.cmdBack.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
            this.cmdBack.Location = new global::System.Drawing.Point(375, 423);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Size = new global::System.Drawing.Size(89, 25);
            this.cmdBack.TabIndex = 2;
            this.cmdBack.Text = "< Back";
            this.cmdBack.Click += this.Back_Click;
            // 
            // _questionHeaderTextBox
            // 
            this._questionHeaderTextBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionHeaderTextBox.Location = new global::System.Drawing.Point(3, 26);
            this._questionHeaderTextBox.Multiline = true;
            this._questionHeaderTextBox.Name = "_questionHeaderTextBox";
            this._questionHeaderTextBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
            this._questionHeaderTextBox.Size = new global::System.Drawing.Size(355, 264);
            this._questionHeaderTextBox.TabIndex = 2;
            // 
            // _gridTypeGroupBox
            // 
            this._gridTypeGroupBox.Controls.Add(this._gridTypeTableLayoutPanel);
            this._gridTypeGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridTypeGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._gridTypeGroupBox.Name = "_gridTypeGroupBox";
            this._gridTypeGroupBox.Size = new global::System.Drawing.Size(367, 312);
            this._gridTypeGroupBox.TabIndex = 2;
            this._gridTypeGroupBox.TabStop = false;
            this._gridTypeGroupBox.Text = "Grid Type";
            // 
            // _gridTypeTableLayoutPanel
            // 
            this._gridTypeTableLayoutPanel.ColumnCount = 1;
            this._gridTypeTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._gridTypeTableLayoutPanel.Controls.Add(this._gridTypeLabel, 0, 0);
            this._gridTypeTableLayoutPanel.Controls.Add(this._gridTypeListBox, 0, 1);
            this._gridTypeTableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridTypeTableLayoutPanel.Location = new global::System.Drawing.Point(3, 16);
            this._gridTypeTableLayoutPanel.Name = "_gridTypeTableLayoutPanel";
            this._gridTypeTableLayoutPanel.RowCount = 2;
            this._gridTypeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._gridTypeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._gridTypeTableLayoutPanel.Size = new global::System.Drawing.Size(361, 293);
            this._gridTypeTableLayoutPanel.TabIndex = 3;
            // 
            // _gridTypeLabel
            // 
            this._gridTypeLabel.AutoSize = true;
            this._gridTypeLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridTypeLabel.Location = new global::System.Drawing.Point(3, 0);
            this._gridTypeLabel.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 10);
            this._gridTypeLabel.Name = "_gridTypeLabel";
            this._gridTypeLabel.Size = new global::System.Drawing.Size(355, 26);
            this._gridTypeLabel.TabIndex = 0;
            this._gridTypeLabel.Text = "Now specify the type of Input control you would like to have in each of the cells of your grid question.";
            // 
            // _gridTypeListBox
            // 
            this._gridTypeListBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridTypeListBox.FormattingEnabled = true;
            this._gridTypeListBox.IntegralHeight = false;
            this._gridTypeListBox.Items.AddRange(new object[] {
            "Radio Buttons",
            "Check Boxes",
            "Dropdowns",
            "Numeric Input Boxes",
            "Open-end Input Boxes (Single Line)",
            "Open-end Input Boxes (Multi-Line)",
            "Constant Sum",
            "Ranking (Numeric Input Boxes)",
            "Ranking (Dropdowns)"});
            this._gridTypeListBox.Location = new global::System.Drawing.Point(3, 39);
            this._gridTypeListBox.Name = "_gridTypeListBox";
            this._gridTypeListBox.Size = new global::System.Drawing.Size(355, 251);
            this._gridTypeListBox.TabIndex = 1;
            // 
            // _questionDirectionGroupBox
            // 
            this._questionDirectionGroupBox.Controls.Add(this._questionDirectionTableLayoutPanel);
            this._questionDirectionGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionDirectionGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._questionDirectionGroupBox.Name = "_questionDirectionGroupBox";
            this._questionDirectionGroupBox.Size = new global::System.Drawing.Size(367, 312);
            this._questionDirectionGroupBox.TabIndex = 5;
            this._questionDirectionGroupBox.TabStop = false;
            this._questionDirectionGroupBox.Text = "Question Direction";
            // 
            // _questionDirectionTableLayoutPanel
            // 
            this._questionDirectionTableLayoutPanel.ColumnCount = 2;
            this._questionDirectionTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this._questionDirectionTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._questionDirectionTableLayoutPanel.Controls.Add(this._questionDirectionLabel, 0, 0);
            this._questionDirectionTableLayoutPanel.Controls.Add(this._columnDirectionPictureBox, 1, 2);
            this._questionDirectionTableLayoutPanel.Controls.Add(this._rowDirectionPictureBox, 1, 1);
            this._questionDirectionTableLayoutPanel.Controls.Add(this._rowsRadioButton, 0, 1);
            this._questionDirectionTableLayoutPanel.Controls.Add(this._columnsRadioButton, 0, 2);
            this._questionDirectionTableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionDirectionTableLayoutPanel.Location = new global::System.Drawing.Point(3, 16);
            this._questionDirectionTableLayoutPanel.Name = "_questionDirectionTableLayoutPanel";
            this._questionDirectionTableLayoutPanel.RowCount = 4;
            this._questionDirectionTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._questionDirectionTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._questionDirectionTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._questionDirectionTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._questionDirectionTableLayoutPanel.Size = new global::System.Drawing.Size(361, 293);
            this._questionDirectionTableLayoutPanel.TabIndex = 15;
            // 
            // _questionDirectionLabel
            // 
            this._questionDirectionTableLayoutPanel.SetColumnSpan(this._questionDirectionLabel, 2);
            this._questionDirectionLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionDirectionLabel.Location = new global::System.Drawing.Point(3, 0);
            this._questionDirectionLabel.Name = "_questionDirectionLabel";
            this._questionDirectionLabel.Size = new global::System.Drawing.Size(355, 77);
            this._questionDirectionLabel.TabIndex = 0;
            this._questionDirectionLabel.Text = resources.GetString("_questionDirectionLabel.Text");
            // 
            // _columnDirectionPictureBox
            // 
            this._columnDirectionPictureBox.Image = ((global::System.Drawing.Image)(resources.GetObject("_columnDirectionPictureBox.Image")));
            this._columnDirectionPictureBox.Location = new global::System.Drawing.Point(81, 171);
            this._columnDirectionPictureBox.Name = "_columnDirectionPictureBox";
            this._columnDirectionPictureBox.Size = new global::System.Drawing.Size(269, 85);
            this._columnDirectionPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._columnDirectionPictureBox.TabIndex = 13;
            this._columnDirectionPictureBox.TabStop = false;
            // 
            // _rowDirectionPictureBox
            // 
            this._rowDirectionPictureBox.Image = ((global::System.Drawing.Image)(resources.GetObject("_rowDirectionPictureBox.Image")));
            this._rowDirectionPictureBox.Location = new global::System.Drawing.Point(81, 80);
            this._rowDirectionPictureBox.Name = "_rowDirectionPictureBox";
            this._rowDirectionPictureBox.Size = new global::System.Drawing.Size(269, 85);
            this._rowDirectionPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._rowDirectionPictureBox.TabIndex = 12;
            this._rowDirectionPictureBox.TabStop = false;
            // 
            // _rowsRadioButton
            // 
            this._rowsRadioButton.AutoSize = true;
            this._rowsRadioButton.Location = new global::System.Drawing.Point(10, 80);
            this._rowsRadioButton.Margin = new global::System.Windows.Forms.Padding(10, 3, 3, 3);
            this._rowsRadioButton.Name = "_rowsRadioButton";
            this._rowsRadioButton.Size = new global::System.Drawing.Size(52, 17);
            this._rowsRadioButton.TabIndex = 14;
            this._rowsRadioButton.TabStop = true;
            this._rowsRadioButton.Text = "Rows";
            this._rowsRadioButton.UseVisualStyleBackColor = true;
            // 
            // _columnsRadioButton
            // 
            this._columnsRadioButton.AutoSize = true;
            this._columnsRadioButton.Location = new global::System.Drawing.Point(10, 171);
            this._columnsRadioButton.Margin = new global::System.Windows.Forms.Padding(10, 3, 3, 3);
            this._columnsRadioButton.Name = "_columnsRadioButton";
            this._columnsRadioButton.Size = new global::System.Drawing.Size(65, 17);
            this._columnsRadioButton.TabIndex = 15;
            this._columnsRadioButton.TabStop = true;
            this._columnsRadioButton.Text = "Columns";
            this._columnsRadioButton.UseVisualStyleBackColor = true;
            // 
            // _gridSizeGroupBox
            // 
            this._gridSizeGroupBox.Controls.Add(this._gridSizeTableLayoutPanel);
            this._gridSizeGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridSizeGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._gridSizeGroupBox.Name = "_gridSizeGroupBox";
            this._gridSizeGroupBox.Size = new global::System.Drawing.Size(367, 312);
            this._gridSizeGroupBox.TabIndex = 0;
            this._gridSizeGroupBox.TabStop = false;
            this._gridSizeGroupBox.Text = "Grid Size && Labels";
            // 
            // _gridSizeTableLayoutPanel
            // 
            this._gridSizeTableLayoutPanel.ColumnCount = 4;
            this._gridSizeTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this._gridSizeTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this._gridSizeTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
            this._gridSizeTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this._gridSizeTableLayoutPanel.Controls.Add(this._pasteColumnLabelsButton, 3, 2);
            this._gridSizeTableLayoutPanel.Controls.Add(this._columnLabelsDataGridView, 2, 3);
            this._gridSizeTableLayoutPanel.Controls.Add(this._rowLabelsDataGridView, 0, 3);
            this._gridSizeTableLayoutPanel.Controls.Add(this._columnLabelsLabel, 2, 2);
            this._gridSizeTableLayoutPanel.Controls.Add(this._rowLabelsLabel, 0, 2);
            this._gridSizeTableLayoutPanel.Controls.Add(this._gridSizeLabel, 0, 0);
            this._gridSizeTableLayoutPanel.Controls.Add(this._numRowsFlowLayoutPanel, 0, 1);
            this._gridSizeTableLayoutPanel.Controls.Add(this._numColumnsFlowLayoutPanel, 2, 1);
            this._gridSizeTableLayoutPanel.Controls.Add(this._pasteRowLabelsButton, 1, 2);
            this._gridSizeTableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridSizeTableLayoutPanel.Location = new global::System.Drawing.Point(3, 16);
            this._gridSizeTableLayoutPanel.Name = "_gridSizeTableLayoutPanel";
            this._gridSizeTableLayoutPanel.RowCount = 4;
            this._gridSizeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._gridSizeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._gridSizeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._gridSizeTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._gridSizeTableLayoutPanel.Size = new global::System.Drawing.Size(361, 293);
            this._gridSizeTableLayoutPanel.TabIndex = 0;
            // 
            // _columnLabelsDataGridView
            // 
            this._columnLabelsDataGridView.AllowSpacesToParseColumns = false;
            this._columnLabelsDataGridView.AllowUserToAddRows = false;
            this._columnLabelsDataGridView.AllowUserToDeleteRows = false;
            this._columnLabelsDataGridView.ClipboardCopyMode = global::System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._columnLabelsDataGridView.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._columnLabelsDataGridView.ColumnHeadersVisible = false;
            this._columnLabelsDataGridView.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[] {
            this.Column2});
            this._gridSizeTableLayoutPanel.SetColumnSpan(this._columnLabelsDataGridView, 2);
            this._columnLabelsDataGridView.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._columnLabelsDataGridView.GridColor = global::System.Drawing.SystemColors.Control;
            this._columnLabelsDataGridView.Location = new global::System.Drawing.Point(180, 128);
            this._columnLabelsDataGridView.Name = "_columnLabelsDataGridView";
            this._columnLabelsDataGridView.RowHeadersWidth = 64;
            this._columnLabelsDataGridView.Size = new global::System.Drawing.Size(178, 162);
            this._columnLabelsDataGridView.TabIndex = 10;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Column2";
            this.Column2.MinimumWidth = 6;
            this.Column2.Name = "Column2";
            this.Column2.Width = 123;
            // 
            // _rowLabelsDataGridView
            // 
            this._rowLabelsDataGridView.AllowSpacesToParseColumns = false;
            this._rowLabelsDataGridView.AllowUserToAddRows = false;
            this._rowLabelsDataGridView.AllowUserToDeleteRows = false;
            this._rowLabelsDataGridView.ClipboardCopyMode = global::System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._rowLabelsDataGridView.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._rowLabelsDataGridView.ColumnHeadersVisible = false;
            this._rowLabelsDataGridView.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this._gridSizeTableLayoutPanel.SetColumnSpan(this._rowLabelsDataGridView, 2);
            this._rowLabelsDataGridView.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._rowLabelsDataGridView.GridColor = global::System.Drawing.SystemColors.Control;
            this._rowLabelsDataGridView.Location = new global::System.Drawing.Point(3, 128);
            this._rowLabelsDataGridView.Name = "_rowLabelsDataGridView";
            this._rowLabelsDataGridView.RowHeadersWidth = 64;
            this._rowLabelsDataGridView.Size = new global::System.Drawing.Size(171, 162);
            this._rowLabelsDataGridView.TabIndex = 9;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Column1";
            this.Column1.MinimumWidth = 6;
            this.Column1.Name = "Column1";
            this.Column1.Width = 123;
            // 
            // _columnLabelsLabel
            // 
            this._columnLabelsLabel.AutoSize = true;
            this._columnLabelsLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._columnLabelsLabel.Location = new global::System.Drawing.Point(180, 101);
            this._columnLabelsLabel.Name = "_columnLabelsLabel";
            this._columnLabelsLabel.Size = new global::System.Drawing.Size(149, 24);
            this._columnLabelsLabel.TabIndex = 8;
            this._columnLabelsLabel.Text = "Column Labels";
            this._columnLabelsLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _rowLabelsLabel
            // 
            this._rowLabelsLabel.AutoSize = true;
            this._rowLabelsLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._rowLabelsLabel.Location = new global::System.Drawing.Point(3, 101);
            this._rowLabelsLabel.Name = "_rowLabelsLabel";
            this._rowLabelsLabel.Size = new global::System.Drawing.Size(149, 24);
            this._rowLabelsLabel.TabIndex = 7;
            this._rowLabelsLabel.Text = "Row Labels";
            this._rowLabelsLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _gridSizeLabel
            // 
            this._gridSizeLabel.AutoSize = true;
            this._gridSizeTableLayoutPanel.SetColumnSpan(this._gridSizeLabel, 4);
            this._gridSizeLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._gridSizeLabel.Location = new global::System.Drawing.Point(3, 0);
            this._gridSizeLabel.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 10);
            this._gridSizeLabel.Name = "_gridSizeLabel";
            this._gridSizeLabel.Size = new global::System.Drawing.Size(355, 39);
            this._gridSizeLabel.TabIndex = 0;
            this._gridSizeLabel.Text = "Enter the number of rows and columns you would like to have in this grid question" +
    ".  (Do not count the column that will contain the row labels or the row that will" +
    " contain the column labels.)";
            // 
            // _numRowsFlowLayoutPanel
            // 
            this._numRowsFlowLayoutPanel.AutoSize = true;
            this._numRowsFlowLayoutPanel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gridSizeTableLayoutPanel.SetColumnSpan(this._numRowsFlowLayoutPanel, 2);
            this._numRowsFlowLayoutPanel.Controls.Add(this._numRowsLabel);
            this._numRowsFlowLayoutPanel.Controls.Add(this._numRowsNumericUpDown);
            this._numRowsFlowLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._numRowsFlowLayoutPanel.Location = new global::System.Drawing.Point(3, 52);
            this._numRowsFlowLayoutPanel.Name = "_numRowsFlowLayoutPanel";
            this._numRowsFlowLayoutPanel.Size = new global::System.Drawing.Size(171, 46);
            this._numRowsFlowLayoutPanel.TabIndex = 2;
            // 
            // _numRowsLabel
            // 
            this._numRowsLabel.AutoSize = true;
            this._numRowsLabel.Location = new global::System.Drawing.Point(3, 7);
            this._numRowsLabel.Margin = new global::System.Windows.Forms.Padding(3, 7, 3, 0);
            this._numRowsLabel.Name = "_numRowsLabel";
            this._numRowsLabel.Size = new global::System.Drawing.Size(89, 13);
            this._numRowsLabel.TabIndex = 1;
            this._numRowsLabel.Text = "Number of Rows:";
            // 
            // _numRowsNumericUpDown
            // 
            this._numRowsNumericUpDown.Location = new global::System.Drawing.Point(98, 3);
            this._numRowsNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this._numRowsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numRowsNumericUpDown.Name = "_numRowsNumericUpDown";
            this._numRowsNumericUpDown.Size = new global::System.Drawing.Size(65, 20);
            this._numRowsNumericUpDown.TabIndex = 0;
            this._numRowsNumericUpDown.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this._numRowsNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numRowsNumericUpDown.ValueChanged += this.NumRowsNumericUpDown_ValueChanged;
            // 
            // _numColumnsFlowLayoutPanel
            // 
            this._numColumnsFlowLayoutPanel.AutoSize = true;
            this._numColumnsFlowLayoutPanel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gridSizeTableLayoutPanel.SetColumnSpan(this._numColumnsFlowLayoutPanel, 2);
            this._numColumnsFlowLayoutPanel.Controls.Add(this._numColumnsLabel);
            this._numColumnsFlowLayoutPanel.Controls.Add(this._numColumnsNumericUpDown);
            this._numColumnsFlowLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._numColumnsFlowLayoutPanel.Location = new global::System.Drawing.Point(180, 52);
            this._numColumnsFlowLayoutPanel.Name = "_numColumnsFlowLayoutPanel";
            this._numColumnsFlowLayoutPanel.Size = new global::System.Drawing.Size(178, 46);
            this._numColumnsFlowLayoutPanel.TabIndex = 6;
            // 
            // _numColumnsLabel
            // 
            this._numColumnsLabel.AutoSize = true;
            this._numColumnsLabel.Location = new global::System.Drawing.Point(3, 7);
            this._numColumnsLabel.Margin = new global::System.Windows.Forms.Padding(3, 7, 3, 0);
            this._numColumnsLabel.Name = "_numColumnsLabel";
            this._numColumnsLabel.Size = new global::System.Drawing.Size(102, 13);
            this._numColumnsLabel.TabIndex = 3;
            this._numColumnsLabel.Text = "Number of Columns:";
            // 
            // _numColumnsNumericUpDown
            // 
            this._numColumnsNumericUpDown.Location = new global::System.Drawing.Point(3, 23);
            this._numColumnsNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this._numColumnsNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numColumnsNumericUpDown.Name = "_numColumnsNumericUpDown";
            this._numColumnsNumericUpDown.Size = new global::System.Drawing.Size(66, 20);
            this._numColumnsNumericUpDown.TabIndex = 4;
            this._numColumnsNumericUpDown.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this._numColumnsNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numColumnsNumericUpDown.ValueChanged += this.NumColumnsNumericUpDown_ValueChanged;
            // 
            // _finishGroupBox
            // 
            this._finishGroupBox.Controls.Add(this._finishLabel);
            this._finishGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._finishGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._finishGroupBox.Name = "_finishGroupBox";
            this._finishGroupBox.Size = new global::System.Drawing.Size(481, 373);
            this._finishGroupBox.TabIndex = 0;
            this._finishGroupBox.TabStop = false;
            this._finishGroupBox.Text = "Finish";
            // 
            // _finishLabel
            // 
            this._finishLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._finishLabel.Location = new global::System.Drawing.Point(3, 16);
            this._finishLabel.Margin = new global::System.Windows.Forms.Padding(6);
            this._finishLabel.Name = "_finishLabel";
            this._finishLabel.Size = new global::System.Drawing.Size(475, 354);
            this._finishLabel.TabIndex = 0;
            this._finishLabel.Text = "Finished";
            // 
            // _startStepLabel
            // 
            this._startStepLabel.AutoSize = true;
            this._startStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._startStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._startStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._startStepLabel.Location = new global::System.Drawing.Point(5, 10);
            this._startStepLabel.Margin = new global::System.Windows.Forms.Padding(5, 10, 5, 5);
            this._startStepLabel.Name = "_startStepLabel";
            this._startStepLabel.Size = new global::System.Drawing.Size(34, 16);
            this._startStepLabel.TabIndex = 0;
            this._startStepLabel.Text = "Start";
            // 
            // _questionDirectionStepLabel
            // 
            this._questionDirectionStepLabel.AutoSize = true;
            this._questionDirectionStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._questionDirectionStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._questionDirectionStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._questionDirectionStepLabel.Location = new global::System.Drawing.Point(10, 36);
            this._questionDirectionStepLabel.Margin = new global::System.Windows.Forms.Padding(10, 5, 0, 5);
            this._questionDirectionStepLabel.Name = "_questionDirectionStepLabel";
            this._questionDirectionStepLabel.Size = new global::System.Drawing.Size(123, 16);
            this._questionDirectionStepLabel.TabIndex = 1;
            this._questionDirectionStepLabel.Text = "- Question Direction";
            // 
            // _gridSizeStepLabel
            // 
            this._gridSizeStepLabel.AutoSize = true;
            this._gridSizeStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._gridSizeStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._gridSizeStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._gridSizeStepLabel.Location = new global::System.Drawing.Point(10, 114);
            this._gridSizeStepLabel.Margin = new global::System.Windows.Forms.Padding(10, 5, 0, 5);
            this._gridSizeStepLabel.Name = "_gridSizeStepLabel";
            this._gridSizeStepLabel.Size = new global::System.Drawing.Size(124, 16);
            this._gridSizeStepLabel.TabIndex = 4;
            this._gridSizeStepLabel.Text = "- Grid Size && Labels";
            // 
            // _gridTypeStepLabel
            // 
            this._gridTypeStepLabel.AutoSize = true;
            this._gridTypeStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._gridTypeStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._gridTypeStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._gridTypeStepLabel.Location = new global::System.Drawing.Point(10, 88);
            this._gridTypeStepLabel.Margin = new global::System.Windows.Forms.Padding(10, 5, 0, 5);
            this._gridTypeStepLabel.Name = "_gridTypeStepLabel";
            this._gridTypeStepLabel.Size = new global::System.Drawing.Size(74, 16);
            this._gridTypeStepLabel.TabIndex = 3;
            this._gridTypeStepLabel.Text = "- Grid Type";
            // 
            // _finishStepLabel
            // 
            this._finishStepLabel.AutoSize = true;
            this._finishStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._finishStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._finishStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._finishStepLabel.Location = new global::System.Drawing.Point(5, 140);
            this._finishStepLabel.Margin = new global::System.Windows.Forms.Padding(5, 5, 0, 0);
            this._finishStepLabel.Name = "_finishStepLabel";
            this._finishStepLabel.Size = new global::System.Drawing.Size(42, 16);
            this._finishStepLabel.TabIndex = 5;
            this._finishStepLabel.Text = "Finish";
            // 
            // _startGroupBox
            // 
            this._startGroupBox.Controls.Add(this._startLabel);
            this._startGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._startGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._startGroupBox.Name = "_startGroupBox";
            this._startGroupBox.Size = new global::System.Drawing.Size(481, 373);
            this._startGroupBox.TabIndex = 0;
            this._startGroupBox.TabStop = false;
            this._startGroupBox.Text = "Start";
            // 
            // _startLabel
            // 
            this._startLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._startLabel.Location = new global::System.Drawing.Point(3, 16);
            this._startLabel.Margin = new global::System.Windows.Forms.Padding(6);
            this._startLabel.Name = "_startLabel";
            this._startLabel.Size = new global::System.Drawing.Size(475, 354);
            this._startLabel.TabIndex = 0;
            this._startLabel.Text = resources.GetString("_startLabel.Text");
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Column2";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 123;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Column1";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 123;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this._mainTableLayoutPanel.ColumnCount = 2;
            this._mainTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 165F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._wizardStepPanel, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._stepsTabControl, 1, 0);
            this._mainTableLayoutPanel.Location = new global::System.Drawing.Point(12, 12);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 1;
            this._mainTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Size = new global::System.Drawing.Size(660, 405);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // _wizardStepPanel
            // 
            this._wizardStepPanel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._wizardStepPanel.Controls.Add(this._startStepLabel);
            this._wizardStepPanel.Controls.Add(this._questionDirectionStepLabel);
            this._wizardStepPanel.Controls.Add(this._questionHeaderStepLabel);
            this._wizardStepPanel.Controls.Add(this._gridTypeStepLabel);
            this._wizardStepPanel.Controls.Add(this._gridSizeStepLabel);
            this._wizardStepPanel.Controls.Add(this._finishStepLabel);
            this._wizardStepPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._wizardStepPanel.FlowDirection = global::System.Windows.Forms.FlowDirection.TopDown;
            this._wizardStepPanel.Location = new global::System.Drawing.Point(3, 3);
            this._wizardStepPanel.Name = "_wizardStepPanel";
            this._wizardStepPanel.Size = new global::System.Drawing.Size(159, 399);
            this._wizardStepPanel.TabIndex = 1;
            // 
            // _questionHeaderStepLabel
            // 
            this._questionHeaderStepLabel.AutoSize = true;
            this._questionHeaderStepLabel.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(145)))));
            this._questionHeaderStepLabel.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._questionHeaderStepLabel.ForeColor = global::System.Drawing.Color.White;
            this._questionHeaderStepLabel.Location = new global::System.Drawing.Point(10, 62);
            this._questionHeaderStepLabel.Margin = new global::System.Windows.Forms.Padding(10, 5, 0, 5);
            this._questionHeaderStepLabel.Name = "_questionHeaderStepLabel";
            this._questionHeaderStepLabel.Size = new global::System.Drawing.Size(116, 16);
            this._questionHeaderStepLabel.TabIndex = 2;
            this._questionHeaderStepLabel.Text = "- Question Header";
            // 
            // _stepsTabControl
            // 
            this._stepsTabControl.Controls.Add(this._startTabPage);
            this._stepsTabControl.Controls.Add(this._questionDiriectionTabPage);
            this._stepsTabControl.Controls.Add(this._questionHeaderTabPage);
            this._stepsTabControl.Controls.Add(this._gridTypeTabPage);
            this._stepsTabControl.Controls.Add(this._gridSizeTabPage);
            this._stepsTabControl.Controls.Add(this._finishTabPage);
            this._stepsTabControl.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._stepsTabControl.Location = new global::System.Drawing.Point(165, 0);
            this._stepsTabControl.Margin = new global::System.Windows.Forms.Padding(0);
            this._stepsTabControl.Name = "_stepsTabControl";
            this._stepsTabControl.SelectedIndex = 0;
            this._stepsTabControl.Size = new global::System.Drawing.Size(495, 405);
            this._stepsTabControl.TabIndex = 0;
            this._stepsTabControl.TabStop = false;
            // 
            // _startTabPage
            // 
            this._startTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._startTabPage.Controls.Add(this._startGroupBox);
            this._startTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._startTabPage.Name = "_startTabPage";
            this._startTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._startTabPage.Size = new global::System.Drawing.Size(487, 379);
            this._startTabPage.TabIndex = 0;
            this._startTabPage.Text = "Start";
            // 
            // _questionDiriectionTabPage
            // 
            this._questionDiriectionTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._questionDiriectionTabPage.Controls.Add(this._questionDirectionGroupBox);
            this._questionDiriectionTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._questionDiriectionTabPage.Name = "_questionDiriectionTabPage";
            this._questionDiriectionTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._questionDiriectionTabPage.Size = new global::System.Drawing.Size(373, 318);
            this._questionDiriectionTabPage.TabIndex = 1;
            this._questionDiriectionTabPage.Text = "Question Direction";
            // 
            // _questionHeaderTabPage
            // 
            this._questionHeaderTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._questionHeaderTabPage.Controls.Add(this._questionHeaderGroupBox);
            this._questionHeaderTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._questionHeaderTabPage.Name = "_questionHeaderTabPage";
            this._questionHeaderTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._questionHeaderTabPage.Size = new global::System.Drawing.Size(373, 318);
            this._questionHeaderTabPage.TabIndex = 3;
            this._questionHeaderTabPage.Text = "Question Header";
            // 
            // _questionHeaderGroupBox
            // 
            this._questionHeaderGroupBox.Controls.Add(this._questionHeaderTableLayoutPanel);
            this._questionHeaderGroupBox.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionHeaderGroupBox.Location = new global::System.Drawing.Point(3, 3);
            this._questionHeaderGroupBox.Name = "_questionHeaderGroupBox";
            this._questionHeaderGroupBox.Size = new global::System.Drawing.Size(367, 312);
            this._questionHeaderGroupBox.TabIndex = 0;
            this._questionHeaderGroupBox.TabStop = false;
            this._questionHeaderGroupBox.Text = "Question Header";
            // 
            // _questionHeaderTableLayoutPanel
            // 
            this._questionHeaderTableLayoutPanel.ColumnCount = 1;
            this._questionHeaderTableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._questionHeaderTableLayoutPanel.Controls.Add(this._questionHeaderLabel, 0, 0);
            this._questionHeaderTableLayoutPanel.Controls.Add(this._questionHeaderTextBox, 0, 1);
            this._questionHeaderTableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionHeaderTableLayoutPanel.Location = new global::System.Drawing.Point(3, 16);
            this._questionHeaderTableLayoutPanel.Name = "_questionHeaderTableLayoutPanel";
            this._questionHeaderTableLayoutPanel.RowCount = 2;
            this._questionHeaderTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            this._questionHeaderTableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this._questionHeaderTableLayoutPanel.Size = new global::System.Drawing.Size(361, 293);
            this._questionHeaderTableLayoutPanel.TabIndex = 3;
            // 
            // _questionHeaderLabel
            // 
            this._questionHeaderLabel.AutoSize = true;
            this._questionHeaderLabel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this._questionHeaderLabel.Location = new global::System.Drawing.Point(3, 0);
            this._questionHeaderLabel.Margin = new global::System.Windows.Forms.Padding(3, 0, 3, 10);
            this._questionHeaderLabel.Name = "_questionHeaderLabel";
            this._questionHeaderLabel.Size = new global::System.Drawing.Size(355, 13);
            this._questionHeaderLabel.TabIndex = 1;
            this._questionHeaderLabel.Text = "You may specify a question header here, or you may leave it blank.";
            // 
            // _gridTypeTabPage
            // 
            this._gridTypeTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._gridTypeTabPage.Controls.Add(this._gridTypeGroupBox);
            this._gridTypeTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._gridTypeTabPage.Name = "_gridTypeTabPage";
            this._gridTypeTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._gridTypeTabPage.Size = new global::System.Drawing.Size(373, 318);
            this._gridTypeTabPage.TabIndex = 2;
            this._gridTypeTabPage.Text = "Grid Type";
            // 
            // _gridSizeTabPage
            // 
            this._gridSizeTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._gridSizeTabPage.Controls.Add(this._gridSizeGroupBox);
            this._gridSizeTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._gridSizeTabPage.Name = "_gridSizeTabPage";
            this._gridSizeTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._gridSizeTabPage.Size = new global::System.Drawing.Size(373, 318);
            this._gridSizeTabPage.TabIndex = 4;
            this._gridSizeTabPage.Text = "Grid Size";
            // 
            // _finishTabPage
            // 
            this._finishTabPage.BackColor = global::System.Drawing.SystemColors.Control;
            this._finishTabPage.Controls.Add(this._finishGroupBox);
            this._finishTabPage.Location = new global::System.Drawing.Point(4, 22);
            this._finishTabPage.Name = "_finishTabPage";
            this._finishTabPage.Padding = new global::System.Windows.Forms.Padding(3);
            this._finishTabPage.Size = new global::System.Drawing.Size(487, 379);
            this._finishTabPage.TabIndex = 6;
            this._finishTabPage.Text = "Finish";
            // 
            // GridQuestionWizardForm
            // 
            this.AcceptButton = this.cmdFinish;
            this.AutoScaleBaseSize = new global::System.Drawing.Size(5, 13);
            this.CancelButton = this._cancelButton;
            this.ClientSize = new global::System.Drawing.Size(684, 461);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this.cmdFinish);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdBack);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "GridWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Grid Wizard";
            this.HelpRequested += new global::System.Windows.Forms.HelpEventHandler(this.GridWizardForm_HelpRequested);
            this._gridTypeGroupBox.ResumeLayout(false);
            this._gridTypeTableLayoutPanel.ResumeLayout(false);
            this._gridTypeTableLayoutPanel.PerformLayout();
            this._questionDirectionGroupBox.ResumeLayout(false);
            this._questionDirectionTableLayoutPanel.ResumeLayout(false);
            this._questionDirectionTableLayoutPanel.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._columnDirectionPictureBox)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._rowDirectionPictureBox)).EndInit();
            this._gridSizeGroupBox.ResumeLayout(false);
            this._gridSizeTableLayoutPanel.ResumeLayout(false);
            this._gridSizeTableLayoutPanel.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._columnLabelsDataGridView)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._rowLabelsDataGridView)).EndInit();
            this._numRowsFlowLayoutPanel.ResumeLayout(false);
            this._numRowsFlowLayoutPanel.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._numRowsNumericUpDown)).EndInit();
            this._numColumnsFlowLayoutPanel.ResumeLayout(false);
            this._numColumnsFlowLayoutPanel.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._numColumnsNumericUpDown)).EndInit();
            this._finishGroupBox.ResumeLayout(false);
            this._startGroupBox.ResumeLayout(false);
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._wizardStepPanel.ResumeLayout(false);
            this._wizardStepPanel.PerformLayout();
            this._stepsTabControl.ResumeLayout(false);
            this._startTabPage.ResumeLayout(false);
            this._questionDiriectionTabPage.ResumeLayout(false);
            this._questionHeaderTabPage.ResumeLayout(false);
            this._questionHeaderGroupBox.ResumeLayout(false);
            this._questionHeaderTableLayoutPanel.ResumeLayout(false);
            this._questionHeaderTableLayoutPanel.PerformLayout();
            this._gridTypeTabPage.ResumeLayout(false);
            this._gridSizeTabPage.ResumeLayout(false);
            this._finishTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.ToolTip _toolTip;
        private global::BRASATEC.Desktop.WinForms.Core.Controls.InvisibleTabControl _stepsTabControl;
        private global::System.Windows.Forms.TabPage _startTabPage;
        private global::System.Windows.Forms.TabPage _questionDiriectionTabPage;
        private global::System.Windows.Forms.Label _finishLabel;
        private global::System.Windows.Forms.TabPage _gridTypeTabPage;
        private global::System.Windows.Forms.GroupBox _finishGroupBox;
        private global::System.Windows.Forms.TextBox _questionHeaderTextBox;
        private global::System.Windows.Forms.GroupBox _gridTypeGroupBox;
        private global::System.Windows.Forms.Label _gridSizeLabel;
        private global::System.Windows.Forms.GroupBox _gridSizeGroupBox;
        private global::System.Windows.Forms.TabPage _questionHeaderTabPage;
        private global::System.Windows.Forms.Label _questionDirectionLabel;
        private global::System.Windows.Forms.Label _questionHeaderStepLabel;
        private global::System.Windows.Forms.TabPage _gridSizeTabPage;
        private global::System.Windows.Forms.TabPage _finishTabPage;
        private global::System.Windows.Forms.Button _pasteRowLabelsButton;
        private global::System.Windows.Forms.Button _pasteColumnLabelsButton;
        private global::System.Windows.Forms.Button _previewButton;
        private global::System.Windows.Forms.Button _cancelButton;
        private global::System.Windows.Forms.Button cmdFinish;
        private global::System.Windows.Forms.Button cmdNext;
        private global::System.Windows.Forms.Button cmdBack;
        private global::System.Windows.Forms.GroupBox _questionHeaderGroupBox;
        private global::System.Windows.Forms.Label _questionHeaderLabel;
        private global::System.Windows.Forms.TableLayoutPanel _questionDirectionTableLayoutPanel;
        private global::System.Windows.Forms.RadioButton _rowsRadioButton;
        private global::System.Windows.Forms.RadioButton _columnsRadioButton;
        private global::System.Windows.Forms.GroupBox _questionDirectionGroupBox;
        private global::System.Windows.Forms.Label _columnLabelsLabel;
        private global::System.Windows.Forms.Label _rowLabelsLabel;
        private global::System.Windows.Forms.PictureBox _columnDirectionPictureBox;
        private global::System.Windows.Forms.Label _numColumnsLabel;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private global::System.Windows.Forms.Label _numRowsLabel;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private global::System.Windows.Forms.PictureBox _rowDirectionPictureBox;
        private global::System.Windows.Forms.NumericUpDown _numColumnsNumericUpDown;
        private global::System.Windows.Forms.NumericUpDown _numRowsNumericUpDown;
        private global::System.Windows.Forms.Label _finishStepLabel;
        private global::System.Windows.Forms.Label _startStepLabel;
        private global::System.Windows.Forms.GroupBox _startGroupBox;
        private global::System.Windows.Forms.Label _gridTypeLabel;
        private global::System.Windows.Forms.ListBox _gridTypeListBox;
        private global::System.Windows.Forms.Label _gridTypeStepLabel;
        private global::System.Windows.Forms.Label _gridSizeStepLabel;
        private global::System.Windows.Forms.Label _startLabel;
        private global::BRASATEC.Desktop.WinForms.Core.DataGridView _rowLabelsDataGridView;
        private global::BRASATEC.Desktop.WinForms.Core.DataGridView _columnLabelsDataGridView;
        private global::System.Windows.Forms.Label _questionDirectionStepLabel;
        private global::System.Windows.Forms.TableLayoutPanel _gridTypeTableLayoutPanel;
        private global::System.Windows.Forms.TableLayoutPanel _questionHeaderTableLayoutPanel;
        private global::System.Windows.Forms.TableLayoutPanel _gridSizeTableLayoutPanel;
        private global::System.Windows.Forms.FlowLayoutPanel _numRowsFlowLayoutPanel;
        private global::System.Windows.Forms.FlowLayoutPanel _numColumnsFlowLayoutPanel;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private global::System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private global::System.Windows.Forms.FlowLayoutPanel _wizardStepPanel;
    }
}
