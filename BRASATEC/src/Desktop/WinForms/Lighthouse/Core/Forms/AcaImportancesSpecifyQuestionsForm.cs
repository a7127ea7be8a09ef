/*
 * Lets the user enter one importance question per attribute in a two-column grid, with read-only
 * attribute labels on the left and editable questions on the right. Initialize fills the grid from
 * the attribute labels and from the dictionary keyed by attribute index, and it must run before
 * the form is shown. Edit opens an HTML syntax editor on the current row's question. Verify checks
 * each non-empty question as a numeric expression against the symbol table and lists every error
 * found. OK range-checks entries that are plain numbers, then writes the non-empty cells back into
 * Questions by row index and closes with DialogResult.OK.
 */
using LighthouseStudio.Core.Properties;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// The caller reads Questions after the form closes with DialogResult.OK; nothing else is
    /// handed back.
    /// </summary>
    public class AcaImportancesSpecifyQuestionsForm : Form
    {
        /// <summary>
        /// Passed on to the HTML editor dialog that the Edit button opens.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// The symbol table and configuration are used only by the Verify button, to check each
        /// question as a numeric expression.
        /// </summary>
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        /// <summary>
        /// Holds one label per grid row, and its count sets the grid's row count in Initialize.
        /// </summary>
        private IList<String> _attributeLabels;
        private IContainer components;
        private ToolTip _toolTip;
        private Button _editButton;
        private Button _verifyButton;
        private Button _cancelButton;
        private Button _okButton;
        private BRASATEC.Desktop.WinForms.Core.DataGridView _questionsDataGridView;
        private TableLayoutPanel _tableLayoutPanel;
        private DataGridViewTextBoxColumn _attributeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn _questionDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        public AcaImportancesSpecifyQuestionsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Holds the dictionary passed to Initialize. OK clears and refills that same object, keyed
        /// by zero-based attribute index.
        /// </summary>
        public AcaImportancesDictionary Questions { get; private set; }

        /// <summary>
        /// Must be called before the form is shown; the button handlers depend on these fields and
        /// on the rows filled here.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, IList<String> attributeLabels, AcaImportancesDictionary questions)
        {
            _lighthouseProject = lighthouseProject;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _attributeLabels = attributeLabels;
            this.Questions = questions;

            // Init editor
            _questionsDataGridView.RowCount = _attributeLabels.Count;
            for (Int32 i = 0; i < _attributeLabels.Count; i++)
            {
                // Row i shows attribute i's label, so a row index and its dictionary key always
                // refer to the same attribute.
                _questionsDataGridView[0, i].Value = _attributeLabels[i] as String;
                // Attributes without a stored entry keep an empty question cell.
                if (this.Questions.ContainsKey(i))
                {
                    _questionsDataGridView[1, i].Value = this.Questions[i] as String;
                }
            }
        }

        private void AcaImportancesSpecifyQuestionsForm_HelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic("aca-customizing-importance-questions");
            hlpevent.Handled = true;
        }

        private void EditButton_Click(Object sender, EventArgs e)
        {
            // The HTML editor always works on the question column, even when the attribute label
            // cell is selected.
            if (_questionsDataGridView.CurrentCell.ColumnIndex != 1)
            {
                // Moving CurrentCell to column 1 of the same row also makes the write after the
                // dialog land on the question cell.
                _questionsDataGridView.CurrentCell = _questionsDataGridView[1, _questionsDataGridView.CurrentRow.Index];
            }

            // The editor starts from the cell's text. A null or non-string value starts it with
            // null.
            SyntaxEditorForm dlg = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _questionsDataGridView.CurrentCell.Value as String, Language = LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = false };

            // The cell changes only when the dialog returns true; cancelling leaves the old text
            // in place.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true) == true)
            {
                _questionsDataGridView.CurrentCell.Value = dlg.EditText;
            }
        }

        private void VerifyButton_Click(Object sender, EventArgs e)
        {
            ErrorQueryList errors = new ErrorQueryList();
            // Unlike OK, this checks every row and collects all problems before showing anything.
            for (Int32 i = 0; i < _questionsDataGridView.RowCount; i++)
            {
                // Rows with no question are skipped. Labels in messages are one-based, so row 0 is
                // reported as "Attribute 1".
                if (_questionsDataGridView[1, i].Value is String value)
                {
                    // Each failing row adds its errors to the shared list, prefixed with its
                    // attribute number.
                    ScriptMethods.VerifyNumericExpression(value, _symbolTable, _configuration, errors, String.Format("Attribute {0} - ", i + 1));
                }
            }

            // Either outcome leaves the grid and Questions unchanged, and the form stays open.
            if (errors.Any())
            {
                var errorWindow = new ErrorListWindow();
                errorWindow.Initialize(errors.ToErrorQueryResults(), false, false);
                LighthouseApplicationSingleton.Instance.DialogService.Show(errorWindow, true);
            }
            else
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Success!", "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }

        private void OkButton_Click(Object sender, EventArgs e)
        {
            // Stops at the first failing row, selects and focuses that cell, and shows one
            // warning; later rows are not checked until OK is pressed again.
            Boolean Verify()
            {
                for (Int32 i = 0; i < _questionsDataGridView.RowCount; i++)
                {
                    String value = _questionsDataGridView[1, i].Value as String;
                    // Cells that were never filled hold null and are skipped.
                    if (value != null)
                    {
                        // Only entries that parse as invariant-culture numbers are range-checked;
                        // any other text is accepted here as question wording and left to the
                        // Verify button.
                        if (!String.IsNullOrEmpty(value) && value.IsNumber(System.Globalization.CultureInfo.InvariantCulture, false))
                        {
                            // Leading and trailing spaces do not count toward the 9-character
                            // limit: " 123456789 " passes, "1234567890" is rejected.
                            if (value.Trim().Length > 9)
                            {
                                // Selecting the failing cell before the warning shows the user
                                // which row to fix.
                                _questionsDataGridView.CurrentCell = _questionsDataGridView[1, i];
                                LighthouseApplicationSingleton.Instance.DialogService.Present(String.Format(GlobalStrings.STR_NUMBER_TOO_LONG, String.Format("attribute {0}", i + 1)), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                                _questionsDataGridView.Focus();
                                return false;
                            }

                            // Runs only after the length check, so the value has at most 9
                            // non-blank characters when parsed. Zero and negative numbers are
                            // rejected, for example "0" or "-2.5"; "0.5" passes.
                            if (Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture) <= 0)
                            {
                                _questionsDataGridView.CurrentCell = _questionsDataGridView[1, i];
                                LighthouseApplicationSingleton.Instance.DialogService.Present(String.Format("The numeric value for attribute {0} must be greater than zero.", i + 1), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                                _questionsDataGridView.Focus();
                                return false;
                            }
                        }
                    }
                }

                // Reached only when every numeric entry has at most 9 characters after trimming
                // and is greater than zero.
                return true;
            }

            // On false the form stays open with DialogResult unchanged, so the user can correct
            // the selected cell.
            if (Verify())
            {
                // The dictionary is cleared only after every row passes, so a rejected OK leaves
                // the caller's Questions untouched.
                this.Questions.Clear();
                for (Int32 i = 0; i < _questionsDataGridView.Rows.Count; i++)
                {
                    String value = _questionsDataGridView[1, i].Value as String;
                    if (value != null)
                    {
                        // Empty cells are not stored, so clearing a cell removes that attribute's
                        // entry instead of saving an empty string.
                        if (!String.IsNullOrEmpty(value))
                        {
                            // Keys are zero-based row indexes, matching how Initialize reads
                            // entries back by attribute position.
                            this.Questions.Add(i, value);
                        }
                    }
                }

                // Setting DialogResult to OK is how the caller knows Questions was replaced.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void CancelButton_Click(Object sender, EventArgs e)
        {
            // Closing without setting DialogResult here depends on the button's DialogResult of
            // Cancel, set in InitializeComponent.
            this.Close();
        }

        /// <summary>
        /// The tooltip is created with components as its container, so disposing components
        /// releases the tooltip too.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid does not let the user add or delete rows, so its row count stays as Initialize
        /// set it. OK is the AcceptButton, so Enter runs the OK checks, and Cancel is the
        /// CancelButton, which closes the form with Cancel. F1 raises HelpRequested, which opens
        /// the help topic.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AcaImportancesSpecifyQuestionsForm));
            this._toolTip = new ToolTip(this.components);
            this._editButton = new Button();
            this._verifyButton = new Button();
            this._cancelButton = new Button();
            this._okButton = new Button();
            this._tableLayoutPanel = new TableLayoutPanel();
            this._questionsDataGridView = new BRASATEC.Desktop.WinForms.Core.DataGridView();
            this._attributeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this._questionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._questionsDataGridView)).BeginInit();
            this.SuspendLayout();

            // 
            // _editButton
            // 
            this._editButton.Image = Resources.tool_pencil_24;
            this._editButton.Location = new Point(538, 3);
            this._editButton.Name = "_editButton";
            this._editButton.Size = new Size(33, 33);
            this._editButton.TabIndex = 1;
            this._toolTip.SetToolTip(this._editButton, "Edit Selected Question");
            this._editButton.UseVisualStyleBackColor = true;
            this._editButton.Click += EditButton_Click;
            // 
            // _verifyButton
            // 
            this._verifyButton.Image = Resources.symbol_ok_red_24;
            this._verifyButton.Location = new Point(538, 42);
            this._verifyButton.Name = "_verifyButton";
            this._verifyButton.Size = new Size(33, 33);
            this._verifyButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._verifyButton, "Check for Errors");
            this._verifyButton.UseVisualStyleBackColor = true;
            this._verifyButton.Click += VerifyButton_Click;
            // 
            // _cancelButton
            // 
            this._tableLayoutPanel.SetColumnSpan(this._cancelButton, 2);
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(475, 346);
            this._cancelButton.Margin = new Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(89, 25);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += CancelButton_Click;
            // 
            // _okButton
            // 
            this._okButton.Location = new Point(380, 346);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(89, 25);
            this._okButton.TabIndex = 3;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += OkButton_Click;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._questionsDataGridView, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._cancelButton, 2, 3);
            this._tableLayoutPanel.Controls.Add(this._verifyButton, 3, 1);
            this._tableLayoutPanel.Controls.Add(this._okButton, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._editButton, 3, 0);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(5, 5);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.Size = new Size(574, 374);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _questionsDataGridView
            // 
            this._questionsDataGridView.AllowUserToAddRows = false;
            this._questionsDataGridView.AllowUserToDeleteRows = false;
            this._questionsDataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._questionsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._questionsDataGridView.Columns.AddRange(new DataGridViewColumn[] { this._attributeDataGridViewTextBoxColumn, this._questionDataGridViewTextBoxColumn });
            this._tableLayoutPanel.SetColumnSpan(this._questionsDataGridView, 3);
            this._questionsDataGridView.Dock = DockStyle.Fill;
            this._questionsDataGridView.GridColor = SystemColors.Control;
            this._questionsDataGridView.Location = new Point(3, 3);
            this._questionsDataGridView.Name = "_questionsDataGridView";
            this._tableLayoutPanel.SetRowSpan(this._questionsDataGridView, 3);
            this._questionsDataGridView.Size = new Size(529, 337);
            this._questionsDataGridView.TabIndex = 0;
            // 
            // _attributeDataGridViewTextBoxColumn
            // 
            this._attributeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this._attributeDataGridViewTextBoxColumn.HeaderText = "Attribute";
            this._attributeDataGridViewTextBoxColumn.Name = "_attributeDataGridViewTextBoxColumn";
            this._attributeDataGridViewTextBoxColumn.ReadOnly = true;
            this._attributeDataGridViewTextBoxColumn.Width = 71;
            // 
            // _questionDataGridViewTextBoxColumn
            // 
            this._questionDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._questionDataGridViewTextBoxColumn.HeaderText = "Question";
            this._questionDataGridViewTextBoxColumn.Name = "_questionDataGridViewTextBoxColumn";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.HeaderText = "Attribute";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.HeaderText = "Question";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // AcaImportancesSpecifyQuestionsForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(584, 384);
            this.ControlBox = false;
            this.Controls.Add(this._tableLayoutPanel);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(600, 400);
            this.Name = "AcaImportancesSpecifyQuestionsForm";
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = "Specify Questions";
            this.HelpRequested += AcaImportancesSpecifyQuestionsForm_HelpRequested;
            this._tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._questionsDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
