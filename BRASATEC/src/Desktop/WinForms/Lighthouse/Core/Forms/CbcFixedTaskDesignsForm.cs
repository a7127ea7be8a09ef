using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Provides a dialog for setting up the fixed choice tasks used in an CBC choice-based conjoint exercise.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CbcFixedTaskDesignsForm : Form
    {
        #region Private Fields (11) 

        private CbcExercise _exercise;
        private CbcFixedTaskDesignManager _cbcFixedTaskDesignManagerClone;
        private bool _initializing;
        private LighthouseConjointTask _currentTask = null;
        private IContainer components;
        private FpSpread _fixedTaskSpread;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ComboBox _selectedFixedChoiceTaskComboBox;
        private System.Windows.Forms.Label _fixedChoiceTaskLabel;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

        #endregion Private Fields 

        #region Public Constructors (1) 

        /// <summary>
        /// Initializes a default instance of the CbcFixedTaskDesignsForm class.
        /// </summary>
        public CbcFixedTaskDesignsForm()
        {
            InitializeComponent();

            _fixedTaskSpread.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
        }

        #endregion Public Constructors 

        #region Public Methods (1) 

        /// <summary>
        /// Initializes the dialog with the fixed choice tasks of the exercise.
        /// </summary>
        /// <param name="exercise">The exercise whose fixed choice tasks will be edited.</param>
        public void Initialize(CbcExercise exercise)
        {
            if (exercise == null)
            {
                throw new ArgumentNullException(nameof(exercise));
            }

            if (exercise.CbcFixedTaskDesignManager == null || exercise.CbcFixedTaskDesignManager.Count == 0)
            {
                // The grid's column count is taken from task 0, and the first task is selected at
                // once, so an empty manager cannot be shown.
                throw new ArgumentException("The exercise must have at least one fixed choice task.");
            }

            try
            {
                // Setting SelectedIndex below raises SelectedIndexChanged. The flag stops that
                // handler from calling SaveCurrentTask while _currentTask is still null and the
                // grid holds no task data yet.
                _initializing = true;

                this._exercise = exercise;
                // The clone is a snapshot of the fixed tasks as they were on entry. Edits are
                // written straight into the exercise's own manager through _currentTask, and
                // OkButton_Click compares that manager against this snapshot to decide whether to
                // warn.
                this._cbcFixedTaskDesignManagerClone = _exercise.CbcFixedTaskDesignManager.Clone();

                InitializeFixedTaskDataGrid();

                var fixedTaskPrefix = QuestionTypeExtensions.GetQuestionPrefix(QuestionType.CbcFixed,
                    this._exercise.Name);

                for (var i = 0; i < _exercise.CbcFixedTaskDesignManager.Count; i++)
                {
                    _selectedFixedChoiceTaskComboBox.Items.Add($"{fixedTaskPrefix}{i + 1}");
                }

                // This raises SelectedIndexChanged, which loads task 0 into the grid. The guard
                // above ensures there is at least one task to load.
                _selectedFixedChoiceTaskComboBox.SelectedIndex = 0;
            }
            finally
            {
                _initializing = false;
            }
        }

        #endregion Public Methods 

        #region Private Methods (4) 
        private void CbcFixedTaskDesignsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("cbc-fixed-tasks-settings");
            // Marking the event handled keeps the help request from propagating to parent
            // controls.
            hlpevent.Handled = true;
        }


        private void SelectedFixedChoiceTaskComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Local function to get the level index to insert in the spread.
            int GetLevelIndex(LighthouseConjointConcept concept, int attribute)
            {
                // Spread is 0-based; thus, offset level 1 by 0, level 2 by 1, etc. At is uninitialized, this value
                // should be -1.
                if (!concept.IsUninitializedAttribute(attribute))
                {
                    // If this is not a constant sum task; simply return the level. 
                    if (_exercise.DesignType == CbcDesignType.Standard)
                    {
                        if (!concept.IsHiddenAttribute(attribute))
                        {
                            // Main designs map a cell index directly to a level with no "N/A"
                            // item. A hidden attribute therefore falls through and returns -1,
                            // which shows as an empty cell.
                            return concept[attribute];
                        }
                    }
                    else
                    {
                        // Is the attribute hidden; if so, return 0.
                        if (concept.IsHiddenAttribute(attribute))
                        {
                            // Index 0 is the "0.  N/A" item added in InitializeFixedTaskDataGrid
                            // for non-Main designs. A stored level of 2, for example, is shown at
                            // index 3.
                            return 0;
                        }

                        // Otherwise, return the most recent selection (shifted by 1 to make room for "N/a" in comboboxes.
                        return concept[attribute] + 1;
                    }
                }

                return -1;
            }

            if (!_initializing) {
                // Save the values in the spread to the current fixed task.
                SaveCurrentTask();
            }


            // Set the new value for the current task.
            _currentTask = this._exercise.CbcFixedTaskDesignManager[_selectedFixedChoiceTaskComboBox.SelectedIndex];

            // Update the data grid view with the new current task's data.
            for (int i = 0; i < _fixedTaskSpread.Sheets[0].RowCount; ++i)
            {
                for (int j = 0; j < _fixedTaskSpread.Sheets[0].ColumnCount; ++j)
                {
                    // Columns are concepts and rows are attributes. The concept is therefore
                    // indexed by column j, and the attribute within it by row i.
                    int selection = GetLevelIndex(_currentTask[j], i);

                    // If the selection is valid, set the cell value accordingly.
                    if (selection >= 0)
                    {
                        _fixedTaskSpread.Sheets[0].Cells[i, j].Value = selection;
                    }

                    // Otherwise, reset the cell's value.
                    else
                    {
                        _fixedTaskSpread.Sheets[0].Cells[i, j].Value = -1;
                    }
                }
            }
        }

        private void FixedTaskSpread_EnterCell(object sender, EnterCellEventArgs e)
        {
            // Get a reference to the spread's InputMap to control keyboard navigation.
            FarPoint.Win.Spread.InputMap inputMap = _fixedTaskSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused);

            // If the subject is in the first cell...
            if (e.Row == 0 && e.Column == 0)
            {
                // ...remove tab forward action...
                inputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None));

                // ...and prevent shift-tab from trying to wrap the row.
                inputMap.Put(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift), SpreadActions.None);
            }

            // If the subject is in the last cell...
            else if (e.Row == _fixedTaskSpread.Sheets[0].RowCount - 1 && e.Column == _fixedTaskSpread.Sheets[0].ColumnCount - 1)
            {
                // ...prevent tab from wrapping...
                inputMap.Put(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None), SpreadActions.None);

                // ...but restore shift-tab.
                inputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift));
            }

            // Otherwise, restore tab behavior back to default.
            else
            {
                // Removing both overrides restores the spread's default cell-to-cell tab
                // navigation. This is needed because the mappings set above persist in the input
                // map after the cell is left.
                inputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.None));
                inputMap.Remove(new FarPoint.Win.Spread.Keystroke(Keys.Tab, Keys.Shift));
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Save the data of the most recently selected task.
            SaveCurrentTask();

            // Check to see if the new design match the initial design; if so, close this dialog.
            if (_exercise.CbcFixedTaskDesignManager.Equals(_cbcFixedTaskDesignManagerClone))
            {
                // Set dialog result and close.
                DialogResult = DialogResult.OK;
                // If nothing changed, the dialog closes without asking, because no existing design
                // data can be invalidated.
                return;
            }

            // Otherwise, warn the subject base design settings may be invalidated.
            if (_exercise.WarnInvalidateData())
            {
                // Set dialog result and close.
                DialogResult = DialogResult.OK;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion Private Methods 
        #region Miscellaneous Private Methods

        private void SaveCurrentTask()
        {
            for (int row = 0; row < _fixedTaskSpread.Sheets[0].RowCount; row++)
            {
                for (int col = 0; col < _fixedTaskSpread.Sheets[0].ColumnCount; col++)
                {
                    int levelSelection = -1;

                    // An empty cell or a non-integer value leaves the selection at -1, so the
                    // attribute is uninitialized rather than set.
                    if (_fixedTaskSpread.Sheets[0].Cells[row, col].Value is int value)
                    {
                        levelSelection = value;
                    }

                    if (levelSelection >= 0)
                    {
                        // For constant sum tasks, need to remove the "N/A" selection from the combobox.
                        if (_exercise.DesignType != CbcDesignType.Standard)
                        {
                            // This undoes the +1 shift made when loading. Index 0 ("N/A") becomes
                            // -1, and a Main design can never reach -1 here, so it never hides an
                            // attribute.
                            levelSelection--;
                        }

                        // Check for hidden attribute. (Spread starts at 0.)
                        if (levelSelection == -1)
                        {
                            // Cell index 0 in a non-Main design reaches here and is stored as
                            // hidden, not as a level.
                            _currentTask[col].HideAttribute(row);
                        }
                        else
                        {
                            _currentTask[col][row] = levelSelection;
                        }
                    }
                    else
                    {
                        // A negative cell value (-1, written when loading an uninitialized or
                        // Main-hidden attribute) clears the attribute.
                        _currentTask[col].UninitializeAttribute(row);
                    }
                }
            }
        }

        private void InitializeFixedTaskDataGrid()
        {
            // Cache the number of fixed concepts.
            int conceptCount = _exercise.CbcFixedTaskDesignManager[0].Count;

            // Create a new sheet with the appropriate number of columns, etc.
            SheetView sheet = new FarPoint.Win.Spread.SheetView();
            sheet.SheetCorner.Cells[0, 0].Text = "Attribute";
            sheet.ColumnCount = conceptCount;
            sheet.RowCount = _exercise.AttManager.Count;

            // Initialize the columns (concepts).
            for (int i = 0; i < conceptCount; i++)
            {
                sheet.ColumnHeader.Cells[0, i].Text = $"Concept #{i + 1}";
            }

            // Initialize the rows and cell contents.
            for (int i = 0; i < sheet.RowCount; i++)
            {
                // Create the attribute's label.
                sheet.RowHeader.Cells[i, 0].Value = $"{i + 1}.  {_exercise.AttManager[i].GetInternalLabelOrDisplayText()}";
                sheet.RowHeader.Cells[i, 0].HorizontalAlignment = CellHorizontalAlignment.Left;

                // Create a varialbe to hold the attribute combbobox items.
                System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();

                // For constant sum exercises, add "N/a" to the beginning...
                if (_exercise.DesignType != CbcDesignType.Standard)
                {
                    // This item occupies index 0 and shifts every level by one for non-Main
                    // designs.
                    items.Add("0.  N/A");
                }

                // ...then add the other levels.
                for (int j = 0; j < _exercise.AttManager[i].Count; j++)
                {
                    items.Add($"{j + 1}.  {_exercise.AttManager[i][j].GetInternalLabelOrDisplayText()}");
                }

                // Setup a combobox for the user's options.
                ComboBoxCellType comboBox = new FarPoint.Win.Spread.CellType.ComboBoxCellType()
                {
                    EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index,
                    MaxLength = int.MaxValue,
                    Items = items.ToArray()
                };

                // Replace the row's standard text box with the custom combobox for the proper cell type.
                sheet.Rows[i].CellType = comboBox;
            }

            // Update the row header column width to match the column count.
            int width = (_fixedTaskSpread.Width - SystemInformation.VerticalScrollBarWidth - 5) / (sheet.ColumnCount + 1);

            // The row header counts as one extra column, hence the +1 in the divisor. For example,
            // a 668-pixel spread with a 17-pixel scrollbar and 3 concepts gives (668 - 17 - 5) / 4
            // = 161 pixels. With many concepts the width is held at 100, and the horizontal
            // scrollbar appears instead.
            width = Math.Max(width, 100);

            sheet.RowHeader.Columns[0].Width = width;
            sheet.RowHeader.Columns[0].Resizable = true;

            // Update all column widths to match the width computed above.
            sheet.SetMultipleColumnWidths(0, sheet.ColumnCount, width);

            // Add the sheet to the grid.
            _fixedTaskSpread.Sheets.Add(sheet);
        }
        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer Methods

        private void InitializeComponent()
        {
            _cancelButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _selectedFixedChoiceTaskComboBox = new System.Windows.Forms.ComboBox();
            _fixedChoiceTaskLabel = new System.Windows.Forms.Label();
            _fixedTaskSpread = new FpSpread();
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((ISupportInitialize)_fixedTaskSpread).BeginInit();
            _tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _cancelButton
            //
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(589, 423);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(75, 25);
            _cancelButton.TabIndex = 4;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            //
            // _okButton
            //
            _okButton.Location = new Point(508, 423);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(75, 25);
            _okButton.TabIndex = 3;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new EventHandler(OkButton_Click);
            //
            // _selectedFixedChoiceTaskComboBox
            //
            _selectedFixedChoiceTaskComboBox.Dock = DockStyle.Fill;
            _selectedFixedChoiceTaskComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _selectedFixedChoiceTaskComboBox.Location = new Point(122, 3);
            _selectedFixedChoiceTaskComboBox.Name = "_selectedFixedChoiceTaskComboBox";
            _selectedFixedChoiceTaskComboBox.Size = new Size(244, 21);
            _selectedFixedChoiceTaskComboBox.TabIndex = 1;
            _selectedFixedChoiceTaskComboBox.SelectedIndexChanged += new EventHandler(SelectedFixedChoiceTaskComboBox_SelectedIndexChanged);
            //
            // _fixedChoiceTaskLabel
            //
            _fixedChoiceTaskLabel.Dock = DockStyle.Fill;
            _fixedChoiceTaskLabel.Location = new Point(3, 0);
            _fixedChoiceTaskLabel.Name = "_fixedChoiceTaskLabel";
            _fixedChoiceTaskLabel.Size = new Size(113, 27);
            _fixedChoiceTaskLabel.TabIndex = 0;
            _fixedChoiceTaskLabel.Text = "Fixed Choice Task";
            _fixedChoiceTaskLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _fixedTaskSpread
            //
            _fixedTaskSpread.AccessibleDescription = "";
            _fixedTaskSpread.ClipboardOptions = ClipboardOptions.NoHeaders;
            _tableLayoutPanel.SetColumnSpan(_fixedTaskSpread, 5);
            _fixedTaskSpread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            _fixedTaskSpread.Dock = DockStyle.Fill;
            _fixedTaskSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            _fixedTaskSpread.Location = new Point(3, 30);
            _fixedTaskSpread.Name = "_fixedTaskSpread";
            _fixedTaskSpread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            _fixedTaskSpread.Size = new Size(668, 387);
            _fixedTaskSpread.TabIndex = 2;
            _fixedTaskSpread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            _fixedTaskSpread.EnterCell += new EnterCellEventHandler(FixedTaskSpread_EnterCell);
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.Controls.Add(_fixedChoiceTaskLabel, 0, 0);
            _tableLayoutPanel.Controls.Add(_fixedTaskSpread, 0, 1);
            _tableLayoutPanel.Controls.Add(_selectedFixedChoiceTaskComboBox, 1, 0);
            _tableLayoutPanel.Controls.Add(_okButton, 3, 2);
            _tableLayoutPanel.Controls.Add(_cancelButton, 4, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(674, 451);
            _tableLayoutPanel.TabIndex = 0;
            //
            // CbcFixedTaskDesignsForm
            //
            AcceptButton = _okButton;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _cancelButton;
            this.ClientSize = new Size(684, 461);
            ControlBox = false;
            this.Controls.Add(_tableLayoutPanel);
            this.MinimumSize = new Size(700, 500);
            this.Name = "CbcFixedTaskDesignsForm";
            this.Padding = new Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "CBC Fixed Choice Task Designs";
            this.HelpRequested += new HelpEventHandler(CbcFixedTaskDesignsForm_HelpRequested);
            ((ISupportInitialize)_fixedTaskSpread).EndInit();
            _tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
