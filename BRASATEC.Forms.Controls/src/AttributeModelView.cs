/*
 * Edits an IAttributeModel through three linked views: a grid of attributes with label, coding
 * method and rank order, a grid of levels for whichever attribute row is current, and a list of
 * interactions between attribute pairs. Initialize stores the model, sets up the toolbar and fills
 * all views; the handlers read the model, so it must run first. Edits in either grid reach the
 * model from the CellValueChanged handlers, which return early while _loading is set during
 * reloads. Menu, clipboard and interaction-dialog actions change the model directly and then
 * reload the views they affect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Data;
using BRASATEC.Data.Conjoint;
using System.Data;
using BRASATEC.Data.Items;
using System.Linq;
using BRASATEC.Forms;

namespace BRASATEC.Forms.Controls
{
	public class AttributeModelView : UserControl
	{
        /// <summary>
        /// Null until Initialize runs; RefreshDisplay may replace it, and every load and handler
        /// reads whichever model is current.
        /// </summary>
        IAttributeModel _attributeModel;
        /// <summary>
        /// Set while the grids are filled from the model so the CellValueChanged handlers do not
        /// write the loaded values back into the model.
        /// </summary>
        bool _loading = false;
        /// <summary>
        /// Kept so a later Initialize can detach the previous import handler before attaching the
        /// new one; without that, one click would run both.
        /// </summary>
        EventHandler _importLevelsHandler;

        /// <summary>
        /// Builds the controls only; the grids stay empty until Initialize supplies a model.
        /// </summary>
        public AttributeModelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Is the checkbox column that controls attribute coding method visible?
        /// </summary>
        [DefaultValue("true")]
        public bool ShowCodingMethods
        {
            // Columns are addressed by position: 0 label, 1 coding, 2 order. Reordering the
            // columns in InitializeComponent breaks these properties and the handlers.
            get { return gridAttributes.Columns[1].Visible; }
            set { gridAttributes.Columns[1].Visible = value; }
        }

        /// <summary>
        /// Is the checkbox column that controls preference order visible?
        /// </summary>
        [DefaultValue("true")]
        public bool ShowRankOrders
        {
            get { return gridAttributes.Columns[2].Visible; }
            set { gridAttributes.Columns[2].Visible = value; }
        }

        /// <summary>
        /// Are the attribute interactions visible?
        /// </summary>
        [DefaultValue("true")]
        public bool ShowInteractions
        {
            // Collapsing Panel2 hides the interactions entirely, unlike the toolbar button, which
            // only shrinks the panel down to its toolstrip.
            get { return !splitContainerAttInt.Panel2Collapsed; }
            set { splitContainerAttInt.Panel2Collapsed = !value; }
        }

        /// <summary>
        /// Is the data on this view read-only?
        /// </summary>
        [DefaultValue("false")]
        public bool ReadOnly
        {
            // Applies to the attribute grid only; the level grid keeps its own ReadOnly setting.
            get { return gridAttributes.ReadOnly; }
            set { gridAttributes.ReadOnly = value; }
        }

        /// <summary>
        /// Can the attribute labels be edited?
        /// </summary>
        [DefaultValue("true")]
        public bool AllowAttributeLabelEditing
        {
            // Column 0 of each grid holds labels; these properties flip that column's ReadOnly
            // flag.
            get { return !gridAttributes.Columns[0].ReadOnly; }
            set { gridAttributes.Columns[0].ReadOnly = !value; }
        }

        /// <summary>
        /// Can level labels be edited?
        /// </summary>
        [DefaultValue("true")]
        public bool AllowLevelLabelEditing
        {
            get { return !gridLevels.Columns[0].ReadOnly; }
            set { gridLevels.Columns[0].ReadOnly = !value; }
        }

        /// <summary>
        /// Can level values be edited?
        /// </summary>
        [DefaultValue("true")]
        public bool AllowLevelValueEditing
        {
            // Column 1 of the level grid holds the numeric level values, which
            // LoadLevelInformation shows only under linear coding.
            get { return !gridLevels.Columns[1].ReadOnly; }
            set { gridLevels.Columns[1].ReadOnly = !value; }
        }

        /// <summary>
        /// -1 means no splitter position has been saved yet.
        /// </summary>
        int _interactionsPos = -1;

        /// <summary>
        /// Must be called before the view is used, since every handler reads _attributeModel.
        /// </summary>
        public void Initialize(IAttributeModel modelinfo, IEnumerable<ToolStripItem> colAdditionalTasks, EventHandler funcImportLevels)
        {
            // Only stored here; the grids are filled at the end of this method, after the toolbar
            // is set up.
            _attributeModel = modelinfo;

            // Only the coding methods the model offers can be picked in "Change all"; Available
            // also removes hidden items from the menu layout.
            menuChangeAllPartWorth.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.PartWorth);
            menuChangeAllLinear.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.Linear);
            menuChangeAllUserSpecified.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.UserSpecified);
            menuChangeAllLogLinear.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.LogLinear);
            menuChangeAllPiecewise.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.Piecewise);
            menuChangeAllExcluded.Available = _attributeModel.AvailableCodingMethods.Contains(AttributeCodingMethod.Excluded);

            if (colAdditionalTasks != null)
            {
                // The Contains check keeps repeated Initialize calls from adding the same task
                // twice.
                foreach (ToolStripItem tsi in colAdditionalTasks)
                    if (!tsbtOtherTasks.DropDownItems.Contains(tsi))
                        tsbtOtherTasks.DropDownItems.Add(tsi);
            }

            // The import button appears only when the caller supplies a handler for it.
            if (_importLevelsHandler != null)
                tsbtImportLevels.Click -= _importLevelsHandler;
            _importLevelsHandler = funcImportLevels;
            if (funcImportLevels != null)
            {
                tsbtImportLevels.Available = true;
                tsbtImportLevels.Click += funcImportLevels;
            }
            else
            {
                tsbtImportLevels.Available = false;
            }

            // Attributes load first, and that load fills the level grid for the current row;
            // interactions follow.
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        /// <summary>
        /// Passing null keeps the current model; only the displayed data is reloaded.
        /// </summary>
        public void RefreshDisplay(IAttributeModel modelinfo = null)
        {
            // Replacing the model here skips the toolbar setup that Initialize does, so the
            // change-all menu and the import button keep their earlier state.
            if (modelinfo != null) _attributeModel = modelinfo;

            // Read before reloading because Rows.Clear resets the current cell. The selection is
            // restored by row index, not by attribute.
            int iAttSel = gridAttributes.CurrentCellAddress.Y;
            int iLevSel = gridLevels.CurrentCellAddress.Y;

            LoadAttributeInformation();
            LoadInteractionInformation();

            // The bounds checks matter when the model now has fewer rows: if row 5 was selected
            // and only 4 attributes remain, no attribute row is reselected.
            if (iAttSel >= 0 && iAttSel < gridAttributes.RowCount)
                gridAttributes[0, iAttSel].Selected = true;
            if (iLevSel >= 0 && iLevSel < gridLevels.RowCount)
                gridLevels[0, iLevSel].Selected = true;
        }

        /// <summary>
        /// Fills the attribute grid from the model under _loading, so assigning cell values does
        /// not call back into the model's setters.
        /// </summary>
        private void LoadAttributeInformation()
        {
            _loading = true;

            // Load info for coding combo box...
            DataGridViewComboBoxColumn colCodingCombo = gridAttributes.Columns[1] as DataGridViewComboBoxColumn;
            // Combo items are rebuilt on every load so the coding choices follow the model
            // currently shown.
            DataGridViewComboBoxHelper<AttributeCodingMethod>.CreateHelpers(ref colCodingCombo, _attributeModel.AvailableCodingMethods);

            // Rank-order choices are every AttributeRankOrder value, while coding choices come
            // from the model.
            DataGridViewComboBoxColumn colOrderCombo = gridAttributes.Columns[2] as DataGridViewComboBoxColumn;
            DataGridViewComboBoxHelper<AttributeRankOrder>.CreateHelpers(ref colOrderCombo, EnumerationExtensions.GetValues<AttributeRankOrder>());

            gridAttributes.Rows.Clear();
            // Setting RowCount after the clear creates one empty row per attribute, which the loop
            // fills by index; that row index is the attribute index every handler passes to the
            // model.
            int natt = _attributeModel.AttributeCount;
            gridAttributes.RowCount = natt;
            for (int i = 0; i < natt; i++)
            {
                gridAttributes[0, i].Value = _attributeModel.GetAttributeLabel(i);
                gridAttributes[1, i].Value = _attributeModel.GetAttributeCodingMethod(i);
                gridAttributes[2, i].Value = _attributeModel.GetAttributeRankOrder(i);
            }
            _loading = false;
            // Called directly once the rows are refilled, so the level grid follows whichever
            // attribute row is now current.
            gridAttributes_CurrentCellChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the level grid for one attribute; each row index is the level index later
        /// passed to the model's level setters.
        /// </summary>
        private void LoadLevelInformation(int iAtt)
        {
            _loading = true;
            gridLevels.Rows.Clear();
            // The coding read here decides which columns, grid and buttons are shown below.
            AttributeCodingMethod acm = _attributeModel.GetAttributeCodingMethod(iAtt);
            // For user-specified coding the level grid stays empty after the clear, and level copy
            // and paste are disabled.
            if (acm != AttributeCodingMethod.UserSpecified)
            {
                // The value column is shown only for linear coding. Excluded attributes hide the
                // whole grid, but their rows are still loaded.
                gridLevels.Columns[1].Visible = acm == AttributeCodingMethod.Linear;
                gridLevels.Visible = acm != AttributeCodingMethod.Excluded;
                // For example, an attribute with 3 levels gets rows 0 to 2, each holding a label
                // and a value.
                int nlev = _attributeModel.GetAttributeLevelCount(iAtt);
                gridLevels.RowCount = nlev;
                for (int i = 0; i < nlev; i++)
                {
                    gridLevels[0, i].Value = _attributeModel.GetAttributeLevelLabel(iAtt, i);
                    gridLevels[1, i].Value = _attributeModel.GetAttributeLevelValue(iAtt, i, false);
                }
            }
            // Copy and paste follow the coding as well, so they match the grid after each load.
            tsbtCopyLevLabels.Enabled = (acm != AttributeCodingMethod.UserSpecified);
            tsbtPasteLev.Enabled = (acm != AttributeCodingMethod.UserSpecified);
            // Values can be pasted only while the value column is shown, which is under linear
            // coding.
            menuPasteLevelValues.Enabled = (acm == AttributeCodingMethod.Linear);
            _loading = false;
        }

        /// <summary>
        /// No _loading guard is needed because the list view has no handler that writes back to the
        /// model.
        /// </summary>
        private void LoadInteractionInformation()
        {
            lvInteractions.Items.Clear();
            // For example, 2 interactions with 9 terms in all give the totals text "[2
            // interaction(s), 9 total interaction terms]".
            int nint = _attributeModel.InteractionCount;
            for (int i = 0; i < nint; i++)
            {
                // Initialized only because C# requires definite assignment before passing by ref.
                int att1 = 0; int att2 = 0;
                _attributeModel.GetInteraction(i, ref att1, ref att2);
                // Row i holds model interaction i, which edit and remove rely on when they pass
                // SelectedIndices to the model.
                lvInteractions.Items.Add(new ListViewItem(new string[] { _attributeModel.GetAttributeSummary(att1), _attributeModel.GetAttributeSummary(att2), _attributeModel.GetInteractionTermCount(i).ToString() }));
            }
            // The totals text is left empty when there are no interactions.
            if (nint > 0)
                tslblInteractionTotals.Text = $"[{nint} interaction(s), {_attributeModel.GetTotalInteractionTerms()} total interaction terms]";
            else
                tslblInteractionTotals.Text = string.Empty;
            // Refreshes the edit and remove buttons, since clearing the items empties the
            // selection.
            lvInteractions_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Any change of current cell, including a move to another column of the same row, reloads
        /// the levels of that row's attribute.
        /// </summary>
        private void gridAttributes_CurrentCellChanged(object sender, EventArgs e)
        {
            if (gridAttributes.CurrentCell != null)
            {
                int iAtt = gridAttributes.CurrentCellAddress.Y;
                LoadLevelInformation(iAtt);
            }
        }

        /// <summary>
        /// Writes one attribute edit into the model and refreshes only the views that depend on the
        /// changed column.
        /// </summary>
        private void gridAttributes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading) return;

            // -1 is the column header row, which holds no attribute.
            int indexRow = e.RowIndex;
            if (indexRow != -1)
                switch (e.ColumnIndex)
                {
                    case 0:                     // label changed
                        string label = string.Empty;
                        // A null or DBNull cell is stored as an empty label.
                        if (gridAttributes[0, indexRow].Value != null && gridAttributes[0, indexRow].Value != DBNull.Value)
                            label = (string)gridAttributes[0, indexRow].Value;
                        _attributeModel.SetAttributeLabel(indexRow, label);
                        // The interaction list shows attribute summaries, so it is rebuilt after a
                        // label change.
                        LoadInteractionInformation();
                        break;
                    case 1:                     // coding changed
                        // The cell value is cast straight to the enum, so this relies on the combo
                        // column holding AttributeCodingMethod values.
                        _attributeModel.SetAttributeCodingMethod(indexRow, (AttributeCodingMethod)gridAttributes[1, indexRow].Value);
                        // Levels are reloaded because the coding decides which level columns show.
                        // Interactions are reloaded so their rows reread summaries and term
                        // counts.
                        LoadLevelInformation(e.RowIndex);
                        LoadInteractionInformation();
                        break;
                    case 2:                     // order changed
                        // Rank order changes neither the levels nor the interaction rows, so
                        // nothing is reloaded.
                        _attributeModel.SetAttributeRankOrder(indexRow, (AttributeRankOrder)gridAttributes[2, indexRow].Value);
                        break;
                }
        }

        private void gridAttributes_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits each change as soon as the cell becomes dirty, so a pick in the coding or
            // order combo box raises CellValueChanged at once instead of when the cell is left.
            gridAttributes.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        /// <summary>
        /// Sets one coding method on every attribute through the model, then reloads both views.
        /// </summary>
        private void menuChangeAllPartWorth_Click(object sender, EventArgs e)
        {
            // The grid is refilled afterwards under _loading, so the reload does not set the
            // coding a second time.
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.PartWorth);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        /// <summary>
        /// Same pattern as the part-worth item; this and the four handlers below differ only in the
        /// method passed.
        /// </summary>
        private void menuChangeAllLinear_Click(object sender, EventArgs e)
        {
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.Linear);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        private void menuChangeAllUserSpecified_Click(object sender, EventArgs e)
        {
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.UserSpecified);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        private void menuChangeAllLogLinear_Click(object sender, EventArgs e)
        {
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.LogLinear);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        private void menuChangeAllPiecewise_Click(object sender, EventArgs e)
        {
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.Piecewise);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        private void menuChangeAllExcluded_Click(object sender, EventArgs e)
        {
            int natts = _attributeModel.AttributeCount;
            for (int i = 0; i < natts; i++)
                _attributeModel.SetAttributeCodingMethod(i, AttributeCodingMethod.Excluded);
            LoadAttributeInformation();
            LoadInteractionInformation();
        }

        /// <summary>
        /// Copies from the grid cells rather than the model, so the text matches what is displayed.
        /// </summary>
        private void btCopyAttLabels_Click(object sender, EventArgs e)
        {
            // A null label joins as an empty line, so the line count always equals the row count.
            string[] labels = new string[gridAttributes.RowCount];
            for (int i = 0; i < gridAttributes.RowCount; i++)
                labels[i] = (string)gridAttributes[0, i].Value;
            Clipboard.SetText(string.Join(Environment.NewLine, labels), TextDataFormat.UnicodeText);
        }

        /// <summary>
        /// Fills attribute labels from the clipboard, one line per row starting at the first row.
        /// </summary>
        private void btPasteAttLabels_Click(object sender, EventArgs e)
        {
            // Only Unicode text is read; any other clipboard content leaves the labels unchanged.
            string clipboardText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
            if (clipboardText == null) return;
            // Splits on both CR and LF with empty entries removed, so CRLF line ends give no blank
            // entries. Blank lines are dropped as well, and later lines move up: "A\r\n\r\nB"
            // gives ["A", "B"].
            string[] lines = clipboardText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Rows beyond the clipboard lines keep their labels and extra lines are ignored. Each
            // assignment raises CellValueChanged, which stores the label in the model.
            for (int i = 0; i < gridAttributes.RowCount && i < lines.Length; i++)
                gridAttributes[0, i].Value = lines[i];
            // Clearing the current cell raises CurrentCellChanged, whose null check leaves the
            // level grid as it is.
            gridAttributes.CurrentCell = null;
        }

        /// <summary>
        /// Stores a level edit for the attribute whose row is current in the attribute grid; the
        /// edited row index is the level index.
        /// </summary>
        private void gridLevels_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading) return;

            // Level edits go to the attribute whose row is current in gridAttributes. With no
            // current row (-1), the edit is not stored.
            int iAtt = gridAttributes.CurrentCellAddress.Y;
            if (iAtt != -1)
            {
                int iRow = e.RowIndex;
                switch (e.ColumnIndex)
                {
                    case 0:                     // label changed
                        string label = string.Empty;
                        // A null or DBNull cell is stored as an empty label.
                        if (gridLevels[0, iRow].Value != null && gridLevels[0, iRow].Value != DBNull.Value)
                            label = (string)gridLevels[0, iRow].Value;
                        _attributeModel.SetAttributeLevelLabel(iAtt, iRow, label);
                        break;
                    case 1:                     // value changed
                        _attributeModel.SetAttributeLevelValue(iAtt, iRow, (double)gridLevels[1, iRow].Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Empty, so unlike the attribute grid, a level edit reaches the model only when the edit
        /// ends, such as on leaving the cell.
        /// </summary>
        private void gridLevels_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }

        private void gridLevels_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppresses the grid's default error dialog for values that cannot be stored in a
            // level cell.
            e.Cancel = true; e.ThrowException = false;
        }

        /// <summary>
        /// Same as the attribute copy, for the labels of the current attribute's levels.
        /// </summary>
        private void btCopyLevLabels_Click(object sender, EventArgs e)
        {
            string[] labels = new string[gridLevels.RowCount];
            for (int i = 0; i < gridLevels.RowCount; i++)
                labels[i] = (string)gridLevels[0, i].Value;
            Clipboard.SetText(string.Join(Environment.NewLine, labels), TextDataFormat.UnicodeText);
        }

        /// <summary>
        /// Same splitting as the attribute paste; each assignment reaches the model through
        /// gridLevels_CellValueChanged for the current attribute.
        /// </summary>
        private void menuPasteLevelLabels_Click(object sender, EventArgs e)
        {
            string clipboardText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
            if (clipboardText == null) return;
            string[] lines = clipboardText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < gridLevels.RowCount && i < lines.Length; i++)
                gridLevels[0, i].Value = lines[i];
            gridLevels.CurrentCell = null;
        }

        /// <summary>
        /// Pastes numbers into the value column row by row; lines "1.5", "x" and "3" give 1.5, 0
        /// and 3 if the user continues. The question is asked once for each non-numeric line until
        /// the user answers No.
        /// </summary>
        private void menuPasteLevelValues_Click(object sender, EventArgs e)
        {
            string clipboardText = Clipboard.GetDataObject()?.GetData(DataFormats.UnicodeText) as string;
            if (clipboardText == null) return;
            string[] lines = clipboardText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Check if they're all numeric...
            double value;
            // Only decides whether to go on; the values are parsed again below. Answering No
            // leaves every level value unchanged.
            foreach (string line in lines)
                if (!double.TryParse(line, out value))
                    if (MessageBox.Show("Some of the values on the clipboard are not numeric, and the corresponding level values will be set to zero.  Do you want to continue?", "Paste", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;

            for (int i = 0; i < gridLevels.RowCount && i < lines.Length; i++)
            {
                // TryParse sets value to 0 on failure, so a non-numeric line gives 0 rather than the
                // previous line's value.
                double.TryParse(lines[i], out value);
                // Each assignment raises gridLevels_CellValueChanged, which stores the value for
                // the current attribute.
                gridLevels[1, i].Value = value;
            }
            gridLevels.CurrentCell = null;
        }

        /// <summary>
        /// CheckOnClick flips Checked before Click is raised, so Checked here is already the new
        /// state.
        /// </summary>
        private void btShowHideInteractions_Click(object sender, EventArgs e)
        {
            if (tsbtShowHideInteractions.Checked)
            {
                tsbtShowHideInteractions.Image = BRASATEC.Data.Properties.Resources.HideInteractions;
                // Restores the saved splitter position if it still leaves at least 150 px for the
                // interactions. Otherwise it puts the splitter 150 px above the bottom; at a
                // height of 600 that is 450.
                if (_interactionsPos != -1 && _interactionsPos < splitContainerAttInt.Height - 150)
                    splitContainerAttInt.SplitterDistance = _interactionsPos;
                else
                    splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - 150;
                splitContainerAttInt.IsSplitterFixed = false;
            }
            else
            {
                tsbtShowHideInteractions.Image = BRASATEC.Data.Properties.Resources.ShowInteractions;
                // Saves the position so showing the panel again can restore it. The splitter is
                // then moved down so that only the toolstrip stays visible, and it is fixed so it
                // cannot be dragged open.
                _interactionsPos = splitContainerAttInt.SplitterDistance;
                // With a height of 600 and a 25 px toolstrip, the splitter sits at 575.
                splitContainerAttInt.SplitterDistance = splitContainerAttInt.Height - toolStripIntTasks.Height;
                splitContainerAttInt.IsSplitterFixed = true;
            }
        }

        private void lvInteractions_SizeChanged(object sender, EventArgs e)
        {
            // Leaves 20 px beyond the parameters column and splits the rest evenly. A width of 540
            // with parameters at 120 gives 400, so each attribute column is 200.
            int w = lvInteractions.Width - columnParameters.Width - 20;
            // Integer division drops an odd pixel: a remainder of 401 gives 200 to each column.
            columnIntAtt1.Width = w / 2;
            columnIntAtt2.Width = w / 2;
        }

        private void tsbtAddInteraction_Click(object sender, EventArgs e)
        {
            InteractionForm form = new InteractionForm();
            // -1 in place of an existing index; the list is rebuilt only when the dialog returns
            // OK.
            form.Initialize(_attributeModel, -1);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                LoadInteractionInformation();
            }

        }

        /// <summary>
        /// Edits only with exactly one row selected, matching the rule that enables the Edit
        /// button.
        /// </summary>
        private void tsbtEditInteraction_Click(object sender, EventArgs e)
        {
            if (lvInteractions.SelectedIndices.Count == 1)
            {
                InteractionForm form = new InteractionForm();
                form.Initialize(_attributeModel, lvInteractions.SelectedIndices[0]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    LoadInteractionInformation();
                }
            }
        }

        /// <summary>
        /// The confirmation comes first; answering No removes nothing.
        /// </summary>
        private void tsbtRemoveInteraction_Click(object sender, EventArgs e)
        {
            if (lvInteractions.SelectedIndices.Count > 0)
            {
                if (MessageBox.Show("This will remove the selected interaction(s).  Are you sure?", "Remove Interactions", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // Goes from the last selected index to the first, so removing one interaction does
                // not shift the model index of those still to be removed. The list view itself is
                // rebuilt only after the loop, so SelectedIndices stays put while it runs.
                for (int i = lvInteractions.SelectedIndices.Count - 1; i >= 0; i--)
                    _attributeModel.RemoveInteraction(lvInteractions.SelectedIndices[i]);
                LoadInteractionInformation();
            }
        }

        /// <summary>
        /// Edit needs exactly one selected row, Remove at least one.
        /// </summary>
        private void lvInteractions_SelectedIndexChanged(object sender, EventArgs e)
        {
            tsbtEditInteraction.Enabled = lvInteractions.SelectedIndices.Count == 1;
            tsbtRemoveInteraction.Enabled = lvInteractions.SelectedIndices.Count > 0;
        }

        private void lvInteractions_DoubleClick(object sender, EventArgs e)
        {
            // With several rows selected, a double-click edits the first one.
            if (lvInteractions.SelectedIndices.Count > 0)
            {
                InteractionForm form = new InteractionForm();
                form.Initialize(_attributeModel, lvInteractions.SelectedIndices[0]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    LoadInteractionInformation();
                }
            }
        }

        private IContainer components = null;

        /// <summary>
        /// Releases the designer container when present, then the control's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the column order in each grid and the event wiring here must stay in
        /// step with the handlers above, which address columns by index.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AttributeModelView));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.splitContainerAttInt = new SplitContainer();
            this.splitContainerAttLev = new SplitContainer();
            this.toolStripAttTasks = new ToolStrip();
            this.toolStripLabelAtt = new ToolStripLabel();
            this.tsbtOtherTasks = new ToolStripDropDownButton();
            this.menuChangeAllCodings = new ToolStripMenuItem();
            this.menuChangeAllPartWorth = new ToolStripMenuItem();
            this.menuChangeAllLinear = new ToolStripMenuItem();
            this.menuChangeAllUserSpecified = new ToolStripMenuItem();
            this.menuChangeAllLogLinear = new ToolStripMenuItem();
            this.menuChangeAllPiecewise = new ToolStripMenuItem();
            this.menuChangeAllExcluded = new ToolStripMenuItem();
            this.tsbtPasteAttLabels = new ToolStripButton();
            this.tsbtCopyAttLabels = new ToolStripButton();
            this.gridAttributes = new DataGridView();
            this.colAttLabel = new DataGridViewTextBoxColumn();
            this.colCoding = new DataGridViewComboBoxColumn();
            this.colOrder = new DataGridViewComboBoxColumn();
            this.toolStripLevels = new ToolStrip();
            this.toolStripLabelLevel = new ToolStripLabel();
            this.tsbtPasteLev = new ToolStripDropDownButton();
            this.menuPasteLevelLabels = new ToolStripMenuItem();
            this.menuPasteLevelValues = new ToolStripMenuItem();
            this.tsbtCopyLevLabels = new ToolStripButton();
            this.tsbtImportLevels = new ToolStripButton();
            this.gridLevels = new DataGridView();
            this.colLevLabel = new DataGridViewTextBoxColumn();
            this.colValue = new DataGridViewNumericTextBoxColumn();
            this.lvInteractions = new ListView();
            this.columnIntAtt1 = new ColumnHeader();
            this.columnIntAtt2 = new ColumnHeader();
            this.columnParameters = new ColumnHeader();
            this.toolStripIntTasks = new ToolStrip();
            this.tsbtShowHideInteractions = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsbtRemoveInteraction = new ToolStripButton();
            this.tsbtEditInteraction = new ToolStripButton();
            this.tsbtAddInteraction = new ToolStripButton();
            this.tslblInteractions = new ToolStripLabel();
            this.tslblInteractionTotals = new ToolStripLabel();
            ((ISupportInitialize)(this.splitContainerAttInt)).BeginInit();
            this.splitContainerAttInt.Panel1.SuspendLayout();
            this.splitContainerAttInt.Panel2.SuspendLayout();
            this.splitContainerAttInt.SuspendLayout();
            ((ISupportInitialize)(this.splitContainerAttLev)).BeginInit();
            this.splitContainerAttLev.Panel1.SuspendLayout();
            this.splitContainerAttLev.Panel2.SuspendLayout();
            this.splitContainerAttLev.SuspendLayout();
            this.toolStripAttTasks.SuspendLayout();
            ((ISupportInitialize)(this.gridAttributes)).BeginInit();
            this.toolStripLevels.SuspendLayout();
            ((ISupportInitialize)(this.gridLevels)).BeginInit();
            this.toolStripIntTasks.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerAttInt
            // 
            this.splitContainerAttInt.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainerAttInt.Dock = DockStyle.Fill;
            this.splitContainerAttInt.Location = new Point(0, 0);
            this.splitContainerAttInt.Name = "splitContainerAttInt";
            this.splitContainerAttInt.Orientation = Orientation.Horizontal;
            this.splitContainerAttInt.Panel1.Controls.Add(this.splitContainerAttLev);
            this.splitContainerAttInt.Panel2.Controls.Add(this.lvInteractions);
            this.splitContainerAttInt.Panel2.Controls.Add(this.toolStripIntTasks);
            this.splitContainerAttInt.Size = new Size(800, 600);
            this.splitContainerAttInt.SplitterDistance = 450;
            this.splitContainerAttInt.TabIndex = 1;
            // 
            // splitContainerAttLev
            // 
            this.splitContainerAttLev.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainerAttLev.Dock = DockStyle.Fill;
            this.splitContainerAttLev.Location = new Point(0, 0);
            this.splitContainerAttLev.Name = "splitContainerAttLev";
            this.splitContainerAttLev.Panel1.Controls.Add(this.toolStripAttTasks);
            this.splitContainerAttLev.Panel1.Controls.Add(this.gridAttributes);
            this.splitContainerAttLev.Panel2.Controls.Add(this.toolStripLevels);
            this.splitContainerAttLev.Panel2.Controls.Add(this.gridLevels);
            this.splitContainerAttLev.Size = new Size(800, 450);
            this.splitContainerAttLev.SplitterDistance = 400;
            this.splitContainerAttLev.TabIndex = 0;
            // 
            // toolStripAttTasks
            // 
            this.toolStripAttTasks.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripAttTasks.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabelAtt,
            this.tsbtOtherTasks,
            this.tsbtPasteAttLabels,
            this.tsbtCopyAttLabels});
            this.toolStripAttTasks.Location = new Point(0, 0);
            this.toolStripAttTasks.Name = "toolStripAttTasks";
            this.toolStripAttTasks.Size = new Size(398, 25);
            this.toolStripAttTasks.TabIndex = 0;
            this.toolStripAttTasks.Text = "toolStrip1";
            // 
            // toolStripLabelAtt
            // 
            this.toolStripLabelAtt.Name = "toolStripLabelAtt";
            this.toolStripLabelAtt.Size = new Size(59, 22);
            this.toolStripLabelAtt.Text = "Attributes";
            // 
            // tsbtOtherTasks
            // 
            this.tsbtOtherTasks.Alignment = ToolStripItemAlignment.Right;
            this.tsbtOtherTasks.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbtOtherTasks.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuChangeAllCodings});
            this.tsbtOtherTasks.Image = ((Image)(resources.GetObject("tsbtOtherTasks.Image")));
            this.tsbtOtherTasks.ImageTransparentColor = Color.Magenta;
            this.tsbtOtherTasks.Name = "tsbtOtherTasks";
            this.tsbtOtherTasks.Size = new Size(82, 22);
            this.tsbtOtherTasks.Text = "Other Tasks";
            this.tsbtOtherTasks.ToolTipText = "Perform common tasks";
            // 
            // menuChangeAllCodings
            // 
            this.menuChangeAllCodings.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuChangeAllPartWorth,
            this.menuChangeAllLinear,
            this.menuChangeAllUserSpecified,
            this.menuChangeAllLogLinear,
            this.menuChangeAllPiecewise,
            this.menuChangeAllExcluded});
            this.menuChangeAllCodings.Name = "menuChangeAllCodings";
            this.menuChangeAllCodings.Size = new Size(220, 22);
            this.menuChangeAllCodings.Text = "Change all coding methods";
            // 
            // menuChangeAllPartWorth
            // 
            this.menuChangeAllPartWorth.Name = "menuChangeAllPartWorth";
            this.menuChangeAllPartWorth.Size = new Size(149, 22);
            this.menuChangeAllPartWorth.Text = "Part Worth";
            this.menuChangeAllPartWorth.Click += new EventHandler(this.menuChangeAllPartWorth_Click);
            // 
            // menuChangeAllLinear
            // 
            this.menuChangeAllLinear.Name = "menuChangeAllLinear";
            this.menuChangeAllLinear.Size = new Size(149, 22);
            this.menuChangeAllLinear.Text = "Linear";
            this.menuChangeAllLinear.Click += new EventHandler(this.menuChangeAllLinear_Click);
            // 
            // menuChangeAllUserSpecified
            // 
            this.menuChangeAllUserSpecified.Name = "menuChangeAllUserSpecified";
            this.menuChangeAllUserSpecified.Size = new Size(149, 22);
            this.menuChangeAllUserSpecified.Text = "User-specified";
            this.menuChangeAllUserSpecified.Click += new EventHandler(this.menuChangeAllUserSpecified_Click);
            // 
            // menuChangeAllLogLinear
            // 
            this.menuChangeAllLogLinear.Name = "menuChangeAllLogLinear";
            this.menuChangeAllLogLinear.Size = new Size(149, 22);
            this.menuChangeAllLogLinear.Text = "Log-linear";
            this.menuChangeAllLogLinear.Click += new EventHandler(this.menuChangeAllLogLinear_Click);
            // 
            // menuChangeAllPiecewise
            // 
            this.menuChangeAllPiecewise.Name = "menuChangeAllPiecewise";
            this.menuChangeAllPiecewise.Size = new Size(149, 22);
            this.menuChangeAllPiecewise.Text = "Piecewise";
            this.menuChangeAllPiecewise.Click += new EventHandler(this.menuChangeAllPiecewise_Click);
            // 
            // menuChangeAllExcluded
            // 
            this.menuChangeAllExcluded.Name = "menuChangeAllExcluded";
            this.menuChangeAllExcluded.Size = new Size(149, 22);
            this.menuChangeAllExcluded.Text = "Excluded";
            this.menuChangeAllExcluded.Click += new EventHandler(this.menuChangeAllExcluded_Click);
            // 
            // tsbtPasteAttLabels
            // 
            this.tsbtPasteAttLabels.Alignment = ToolStripItemAlignment.Right;
            this.tsbtPasteAttLabels.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtPasteAttLabels.Image = BRASATEC.Data.Properties.Resources.Paste;
            this.tsbtPasteAttLabels.ImageTransparentColor = Color.Magenta;
            this.tsbtPasteAttLabels.Name = "tsbtPasteAttLabels";
            this.tsbtPasteAttLabels.Size = new Size(23, 22);
            this.tsbtPasteAttLabels.Text = "toolStripButton1";
            this.tsbtPasteAttLabels.ToolTipText = "Paste labels from clipboard";
            this.tsbtPasteAttLabels.Click += new EventHandler(this.btPasteAttLabels_Click);
            // 
            // tsbtCopyAttLabels
            // 
            this.tsbtCopyAttLabels.Alignment = ToolStripItemAlignment.Right;
            this.tsbtCopyAttLabels.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtCopyAttLabels.Image = BRASATEC.Data.Properties.Resources.Copy;
            this.tsbtCopyAttLabels.ImageTransparentColor = Color.Magenta;
            this.tsbtCopyAttLabels.Name = "tsbtCopyAttLabels";
            this.tsbtCopyAttLabels.Size = new Size(23, 22);
            this.tsbtCopyAttLabels.Text = "toolStripButton1";
            this.tsbtCopyAttLabels.ToolTipText = "Copy labels to clipboard";
            this.tsbtCopyAttLabels.Click += new EventHandler(this.btCopyAttLabels_Click);
            // 
            // gridAttributes
            // 
            this.gridAttributes.AllowSpacesToParseColumns = false;
            this.gridAttributes.AllowUserToAddRows = false;
            this.gridAttributes.AllowUserToDeleteRows = false;
            this.gridAttributes.AllowUserToResizeRows = false;
            this.gridAttributes.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.gridAttributes.BorderStyle = BorderStyle.None;
            this.gridAttributes.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridAttributes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridAttributes.Columns.AddRange(new DataGridViewColumn[] {
            this.colAttLabel,
            this.colCoding,
            this.colOrder});
            this.gridAttributes.EnableHeadersVisualStyles = false;
            this.gridAttributes.GridColor = SystemColors.Control;
            this.gridAttributes.Location = new Point(0, 25);
            this.gridAttributes.MultiSelect = false;
            this.gridAttributes.Name = "gridAttributes";
            this.gridAttributes.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridAttributes.ShowCellToolTips = false;
            this.gridAttributes.ShowEditingIcon = false;
            this.gridAttributes.Size = new Size(398, 423);
            this.gridAttributes.TabIndex = 1;
            this.gridAttributes.CellValueChanged += new DataGridViewCellEventHandler(this.gridAttributes_CellValueChanged);
            this.gridAttributes.CurrentCellChanged += new EventHandler(this.gridAttributes_CurrentCellChanged);
            this.gridAttributes.CurrentCellDirtyStateChanged += new EventHandler(this.gridAttributes_CurrentCellDirtyStateChanged);
            // 
            // colAttLabel
            // 
            this.colAttLabel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colAttLabel.HeaderText = "Label";
            this.colAttLabel.Name = "colAttLabel";
            this.colAttLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colCoding
            // 
            this.colCoding.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colCoding.FlatStyle = FlatStyle.Flat;
            this.colCoding.HeaderText = "Coding";
            this.colCoding.Name = "colCoding";
            this.colCoding.Width = 46;
            // 
            // colOrder
            // 
            this.colOrder.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colOrder.FlatStyle = FlatStyle.Flat;
            this.colOrder.HeaderText = "Order";
            this.colOrder.Name = "colOrder";
            this.colOrder.Width = 39;
            // 
            // toolStripLevels
            // 
            this.toolStripLevels.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripLevels.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabelLevel,
            this.tsbtPasteLev,
            this.tsbtCopyLevLabels,
            this.tsbtImportLevels});
            this.toolStripLevels.Location = new Point(0, 0);
            this.toolStripLevels.Name = "toolStripLevels";
            this.toolStripLevels.Size = new Size(394, 25);
            this.toolStripLevels.TabIndex = 0;
            this.toolStripLevels.Text = "toolStrip1";
            // 
            // toolStripLabelLevel
            // 
            this.toolStripLabelLevel.Name = "toolStripLabelLevel";
            this.toolStripLabelLevel.Size = new Size(39, 22);
            this.toolStripLabelLevel.Text = "Levels";
            // 
            // tsbtPasteLev
            // 
            this.tsbtPasteLev.Alignment = ToolStripItemAlignment.Right;
            this.tsbtPasteLev.AutoToolTip = false;
            this.tsbtPasteLev.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtPasteLev.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuPasteLevelLabels,
            this.menuPasteLevelValues});
            this.tsbtPasteLev.Image = BRASATEC.Data.Properties.Resources.Paste;
            this.tsbtPasteLev.ImageTransparentColor = Color.Magenta;
            this.tsbtPasteLev.Name = "tsbtPasteLev";
            this.tsbtPasteLev.Size = new Size(29, 22);
            this.tsbtPasteLev.Text = "toolStripDropDownButton1";
            // 
            // menuPasteLevelLabels
            // 
            this.menuPasteLevelLabels.Name = "menuPasteLevelLabels";
            this.menuPasteLevelLabels.Size = new Size(247, 22);
            this.menuPasteLevelLabels.Text = "Paste labels from clipboard";
            this.menuPasteLevelLabels.Click += new EventHandler(this.menuPasteLevelLabels_Click);
            // 
            // menuPasteLevelValues
            // 
            this.menuPasteLevelValues.Name = "menuPasteLevelValues";
            this.menuPasteLevelValues.Size = new Size(247, 22);
            this.menuPasteLevelValues.Text = "Paste level values from clipboard";
            this.menuPasteLevelValues.Click += new EventHandler(this.menuPasteLevelValues_Click);
            // 
            // tsbtCopyLevLabels
            // 
            this.tsbtCopyLevLabels.Alignment = ToolStripItemAlignment.Right;
            this.tsbtCopyLevLabels.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtCopyLevLabels.Image = BRASATEC.Data.Properties.Resources.Copy;
            this.tsbtCopyLevLabels.ImageTransparentColor = Color.Magenta;
            this.tsbtCopyLevLabels.Name = "tsbtCopyLevLabels";
            this.tsbtCopyLevLabels.Size = new Size(23, 22);
            this.tsbtCopyLevLabels.Text = "toolStripButton1";
            this.tsbtCopyLevLabels.ToolTipText = "Copy labels to clipboard";
            this.tsbtCopyLevLabels.Click += new EventHandler(this.btCopyLevLabels_Click);
            // 
            // tsbtImportLevels
            // 
            this.tsbtImportLevels.Alignment = ToolStripItemAlignment.Right;
            this.tsbtImportLevels.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtImportLevels.Image = ((Image)(resources.GetObject("tsbtImportLevels.Image")));
            this.tsbtImportLevels.ImageTransparentColor = Color.Magenta;
            this.tsbtImportLevels.Name = "tsbtImportLevels";
            this.tsbtImportLevels.Size = new Size(23, 22);
            this.tsbtImportLevels.Text = "Import level info...";
            this.tsbtImportLevels.ToolTipText = "Import level labels and values from file";
            // 
            // gridLevels
            // 
            this.gridLevels.AllowSpacesToParseColumns = false;
            this.gridLevels.AllowUserToAddRows = false;
            this.gridLevels.AllowUserToDeleteRows = false;
            this.gridLevels.AllowUserToResizeRows = false;
            this.gridLevels.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.gridLevels.BorderStyle = BorderStyle.None;
            this.gridLevels.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridLevels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridLevels.Columns.AddRange(new DataGridViewColumn[] {
            this.colLevLabel,
            this.colValue});
            this.gridLevels.EnableHeadersVisualStyles = false;
            this.gridLevels.GridColor = SystemColors.Control;
            this.gridLevels.Location = new Point(0, 25);
            this.gridLevels.MultiSelect = false;
            this.gridLevels.Name = "gridLevels";
            this.gridLevels.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridLevels.ShowCellToolTips = false;
            this.gridLevels.ShowEditingIcon = false;
            this.gridLevels.Size = new Size(394, 423);
            this.gridLevels.TabIndex = 1;
            this.gridLevels.CellValueChanged += new DataGridViewCellEventHandler(this.gridLevels_CellValueChanged);
            this.gridLevels.CurrentCellDirtyStateChanged += new EventHandler(this.gridLevels_CurrentCellDirtyStateChanged);
            this.gridLevels.DataError += new DataGridViewDataErrorEventHandler(this.gridLevels_DataError);
            // 
            // colLevLabel
            // 
            this.colLevLabel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colLevLabel.HeaderText = "Label";
            this.colLevLabel.Name = "colLevLabel";
            this.colLevLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colValue
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colValue.DefaultCellStyle = dataGridViewCellStyle1;
            this.colValue.FillWeight = 1F;
            this.colValue.HeaderText = "Value";
            this.colValue.Locale = new System.Globalization.CultureInfo("en-US");
            this.colValue.Name = "colValue";
            this.colValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // lvInteractions
            // 
            this.lvInteractions.Columns.AddRange(new ColumnHeader[] {
            this.columnIntAtt1,
            this.columnIntAtt2,
            this.columnParameters});
            this.lvInteractions.Dock = DockStyle.Fill;
            this.lvInteractions.FullRowSelect = true;
            this.lvInteractions.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvInteractions.HideSelection = false;
            this.lvInteractions.LabelWrap = false;
            this.lvInteractions.Location = new Point(0, 25);
            this.lvInteractions.Name = "lvInteractions";
            this.lvInteractions.Size = new Size(798, 119);
            this.lvInteractions.TabIndex = 3;
            this.lvInteractions.UseCompatibleStateImageBehavior = false;
            this.lvInteractions.View = View.Details;
            this.lvInteractions.SelectedIndexChanged += new EventHandler(this.lvInteractions_SelectedIndexChanged);
            this.lvInteractions.SizeChanged += new EventHandler(this.lvInteractions_SizeChanged);
            this.lvInteractions.DoubleClick += new EventHandler(this.lvInteractions_DoubleClick);
            // 
            // columnIntAtt1
            // 
            this.columnIntAtt1.Text = "Attribute";
            this.columnIntAtt1.Width = 200;
            // 
            // columnIntAtt2
            // 
            this.columnIntAtt2.Text = "Interacts with";
            this.columnIntAtt2.Width = 200;
            // 
            // columnParameters
            // 
            this.columnParameters.Text = "Expanded Parameters";
            this.columnParameters.Width = 120;
            // 
            // toolStripIntTasks
            // 
            this.toolStripIntTasks.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripIntTasks.Items.AddRange(new ToolStripItem[] {
            this.tsbtShowHideInteractions,
            this.toolStripSeparator1,
            this.tsbtRemoveInteraction,
            this.tsbtEditInteraction,
            this.tsbtAddInteraction,
            this.tslblInteractions,
            this.tslblInteractionTotals});
            this.toolStripIntTasks.Location = new Point(0, 0);
            this.toolStripIntTasks.Name = "toolStripIntTasks";
            this.toolStripIntTasks.Size = new Size(798, 25);
            this.toolStripIntTasks.TabIndex = 0;
            this.toolStripIntTasks.Text = "toolStrip2";
            // 
            // tsbtShowHideInteractions
            // 
            this.tsbtShowHideInteractions.Alignment = ToolStripItemAlignment.Right;
            this.tsbtShowHideInteractions.Checked = true;
            this.tsbtShowHideInteractions.CheckOnClick = true;
            this.tsbtShowHideInteractions.CheckState = CheckState.Checked;
            this.tsbtShowHideInteractions.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtShowHideInteractions.Image = BRASATEC.Data.Properties.Resources.HideInteractions;
            this.tsbtShowHideInteractions.ImageTransparentColor = Color.Magenta;
            this.tsbtShowHideInteractions.Name = "tsbtShowHideInteractions";
            this.tsbtShowHideInteractions.Overflow = ToolStripItemOverflow.Never;
            this.tsbtShowHideInteractions.Size = new Size(23, 22);
            this.tsbtShowHideInteractions.Text = "Show";
            this.tsbtShowHideInteractions.ToolTipText = "Show or hide the interactions";
            this.tsbtShowHideInteractions.Click += new EventHandler(this.btShowHideInteractions_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Overflow = ToolStripItemOverflow.Never;
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tsbtRemoveInteraction
            // 
            this.tsbtRemoveInteraction.Alignment = ToolStripItemAlignment.Right;
            this.tsbtRemoveInteraction.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtRemoveInteraction.Image = ((Image)(resources.GetObject("tsbtRemoveInteraction.Image")));
            this.tsbtRemoveInteraction.ImageTransparentColor = Color.Magenta;
            this.tsbtRemoveInteraction.Name = "tsbtRemoveInteraction";
            this.tsbtRemoveInteraction.Overflow = ToolStripItemOverflow.Never;
            this.tsbtRemoveInteraction.Size = new Size(23, 22);
            this.tsbtRemoveInteraction.Text = "Remove";
            this.tsbtRemoveInteraction.ToolTipText = "Remove the selected interactions";
            this.tsbtRemoveInteraction.Click += new EventHandler(this.tsbtRemoveInteraction_Click);
            // 
            // tsbtEditInteraction
            // 
            this.tsbtEditInteraction.Alignment = ToolStripItemAlignment.Right;
            this.tsbtEditInteraction.Image = ((Image)(resources.GetObject("tsbtEditInteraction.Image")));
            this.tsbtEditInteraction.ImageTransparentColor = Color.Magenta;
            this.tsbtEditInteraction.Name = "tsbtEditInteraction";
            this.tsbtEditInteraction.Overflow = ToolStripItemOverflow.Never;
            this.tsbtEditInteraction.Size = new Size(56, 22);
            this.tsbtEditInteraction.Text = "Edit...";
            this.tsbtEditInteraction.ToolTipText = "Edit an existing interaction";
            this.tsbtEditInteraction.Click += new EventHandler(this.tsbtEditInteraction_Click);
            // 
            // tsbtAddInteraction
            // 
            this.tsbtAddInteraction.Alignment = ToolStripItemAlignment.Right;
            this.tsbtAddInteraction.Image = ((Image)(resources.GetObject("tsbtAddInteraction.Image")));
            this.tsbtAddInteraction.ImageTransparentColor = Color.Magenta;
            this.tsbtAddInteraction.Name = "tsbtAddInteraction";
            this.tsbtAddInteraction.Overflow = ToolStripItemOverflow.Never;
            this.tsbtAddInteraction.Size = new Size(58, 22);
            this.tsbtAddInteraction.Text = "Add...";
            this.tsbtAddInteraction.ToolTipText = "Add an interaction between two attributes";
            this.tsbtAddInteraction.Click += new EventHandler(this.tsbtAddInteraction_Click);
            // 
            // tslblInteractions
            // 
            this.tslblInteractions.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tslblInteractions.Name = "tslblInteractions";
            this.tslblInteractions.Overflow = ToolStripItemOverflow.Never;
            this.tslblInteractions.Size = new Size(69, 22);
            this.tslblInteractions.Text = "Interactions";
            // 
            // tslblInteractionTotals
            // 
            this.tslblInteractionTotals.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tslblInteractionTotals.Name = "tslblInteractionTotals";
            this.tslblInteractionTotals.Overflow = ToolStripItemOverflow.Never;
            this.tslblInteractionTotals.Size = new Size(0, 22);
            // 
            // AttributeModelView
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainerAttInt);
            this.Name = "AttributeView";
            this.Size = new Size(800, 600);
            this.splitContainerAttInt.Panel1.ResumeLayout(false);
            this.splitContainerAttInt.Panel2.ResumeLayout(false);
            this.splitContainerAttInt.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainerAttInt)).EndInit();
            this.splitContainerAttInt.ResumeLayout(false);
            this.splitContainerAttLev.Panel1.ResumeLayout(false);
            this.splitContainerAttLev.Panel1.PerformLayout();
            this.splitContainerAttLev.Panel2.ResumeLayout(false);
            this.splitContainerAttLev.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainerAttLev)).EndInit();
            this.splitContainerAttLev.ResumeLayout(false);
            this.toolStripAttTasks.ResumeLayout(false);
            this.toolStripAttTasks.PerformLayout();
            ((ISupportInitialize)(this.gridAttributes)).EndInit();
            this.toolStripLevels.ResumeLayout(false);
            this.toolStripLevels.PerformLayout();
            ((ISupportInitialize)(this.gridLevels)).EndInit();
            this.toolStripIntTasks.ResumeLayout(false);
            this.toolStripIntTasks.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Row index equals attribute index, and the current row picks the attribute shown in
        /// gridLevels.
        /// </summary>
        private DataGridView gridAttributes;
        private SplitContainer splitContainerAttInt;
        private SplitContainer splitContainerAttLev;
        private ToolStrip toolStripAttTasks;
        /// <summary>
        /// Row index equals the level index of the current attribute; column 1 holds the values.
        /// </summary>
        private DataGridView gridLevels;
        private ToolStripDropDownButton tsbtOtherTasks;
        private ToolStripMenuItem menuChangeAllCodings;
        private ToolStripMenuItem menuChangeAllPartWorth;
        private ToolStripMenuItem menuChangeAllLinear;
        private ToolStripMenuItem menuChangeAllUserSpecified;
        private ToolStripMenuItem menuChangeAllExcluded;
        private ToolStrip toolStripIntTasks;
        private ToolStripLabel tslblInteractions;
        private ToolStripButton tsbtShowHideInteractions;
        private ToolStripLabel toolStripLabelAtt;
        private ToolStrip toolStripLevels;
        private ToolStripLabel toolStripLabelLevel;
        /// <summary>
        /// Row index equals the model's interaction index.
        /// </summary>
        private ListView lvInteractions;
        private ColumnHeader columnIntAtt1;
        private ColumnHeader columnIntAtt2;
        private ColumnHeader columnParameters;
        private DataGridViewTextBoxColumn colLevLabel;
        private DataGridViewNumericTextBoxColumn colValue;
        private ToolStripButton tsbtCopyAttLabels;
        private ToolStripButton tsbtPasteAttLabels;
        private ToolStripButton tsbtCopyLevLabels;
        private ToolStripDropDownButton tsbtPasteLev;
        private ToolStripMenuItem menuPasteLevelLabels;
        private ToolStripMenuItem menuPasteLevelValues;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsbtEditInteraction;
        private ToolStripButton tsbtAddInteraction;
        private ToolStripButton tsbtRemoveInteraction;
        private ToolStripMenuItem menuChangeAllLogLinear;
        private ToolStripMenuItem menuChangeAllPiecewise;
        /// <summary>
        /// Available only when Initialize receives an import handler.
        /// </summary>
        private ToolStripButton tsbtImportLevels;
        private DataGridViewTextBoxColumn colAttLabel;
        private DataGridViewComboBoxColumn colCoding;
        private DataGridViewComboBoxColumn colOrder;
        /// <summary>
        /// Holds the interaction count and term total written by LoadInteractionInformation.
        /// </summary>
        private ToolStripLabel tslblInteractionTotals;
    }
}
