/*
 * Lets the user build a named filter: a name, a boolean logic expression and a comment, with
 * helpers to write the expression. The first time the form is activated, a progress dialog runs
 * LoadForm, which copies the DataInfo dictionary into a binding list shown in the data-field list
 * box. Selecting a field shows its value labels, if it has any. Double-clicking a field or a
 * value, or picking an operator from the menu, inserts text at the caret through
 * InsertAdvancedLogic. Verify checks the expression against the project, and OK validates the
 * name, adds a Filter to FilterManager and registers the name with the project's name manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using static BRASATEC.ZaldeVia.Classes.ExportSymbol;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// A custom logic form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CustomLogicForm : Form
    {
        #region Fields

        /// <summary>
        ///     The column for the advanced tab list view - refers to the description side
        /// </summary>
        private const int m_iAdvancedDescriptionColumn = 0;

        /// <summary>
        ///     The column for the advanced tab list view - refers to the value side
        /// </summary>
        private const int m_iAdvancedValueColumn = 1;

        /// <summary>
        ///     Key name for the advanced tab's description column width
        /// </summary>
        private const string m_strAdvancedDescriptionWidthKey = "AdvancedDescription";

        /// <summary>
        ///     Key name for the advanced tab's value column width
        /// </summary>
        private const string m_strAdvancedValueWidthKey = "AdvancedValue";

        /// <summary>
        /// Backing list for lbAdvancedDataFields. It is filled once by LoadForm with the values of
        /// DataInfo, in dictionary enumeration order.
        /// </summary>
        private readonly BindingList<DataInfo> m_oAdvancedBindingList = new BindingList<DataInfo>();

        /// <summary>
        /// Read-only and initialised to true, so the activation guard in AdvancedFilters_Activated
        /// effectively depends on m_bLoading alone.
        /// </summary>
        private readonly bool m_bHasNotLoaded = true;

        /// <summary>
        /// Set to true on the first activation and not cleared in the shown code, so later
        /// activations do not reload the field list.
        /// </summary>
        private bool m_bLoading;

        /// <summary>
        /// Project used to verify expressions, look up value labels, and validate and register the
        /// filter name.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Collects the filter created by cmdOK_Click; a caller reads it after the dialog returns
        /// OK.
        /// </summary>
        internal FilterList FilterManager { get; }

        /// <summary>
        /// Field name to field info map that LoadForm enumerates. It must be assigned before the
        /// form is first activated, because LoadForm iterates it without a null check.
        /// </summary>
        internal Dictionary<string, DataInfo> DataInfo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// init
        /// </summary>
        public CustomLogicForm(ILighthouseProject lighthouseProject)
        {
            this._lighthouseProject = lighthouseProject;

            // Must run before the binding below, because it creates lbAdvancedDataFields.
            this.InitializeComponent();

            // No DisplayMember is set, so the list box shows each DataInfo's ToString(), while
            // SelectedValue yields its Name.
            this.lbAdvancedDataFields.DataSource = this.m_oAdvancedBindingList;
            this.lbAdvancedDataFields.ValueMember = "Name";

            this.FilterManager = new FilterList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles the Advanced insert logic.
        /// </summary>
        /// <param name="strInsertText">The insert text.</param>
        /// <param name="iCursorOffset">The inserstion point.</param>
        private void InsertAdvancedLogic(string strInsertText, int iCursorOffset = -1)
        {
            // -1 means place the caret just after the inserted text. Other values are offsets from
            // the start of the insertion.
            if (iCursorOffset == -1)
            {
                iCursorOffset = strInsertText.Length;
            }

            string logicText = this.txtAdvancedLogic.Text;
            int selectedStart = this.txtAdvancedLogic.SelectionStart;
            int selectedLength = this.txtAdvancedLogic.SelectionLength;

            // Removes the current selection first so the insertion replaces it. With "A B" and "B"
            // selected (start 2, length 1), inserting " = " gives "A  = " and the caret ends at 2
            // + 3 = 5.
            logicText = logicText.Remove(selectedStart, selectedLength);
            logicText = logicText.Insert(selectedStart, strInsertText);

            this.txtAdvancedLogic.Text = logicText;
            // Gives the text box focus before moving the caret, so the new caret position is the
            // one the user continues typing at.
            this.txtAdvancedLogic.Focus();
            this.txtAdvancedLogic.SelectionStart = (selectedStart + iCursorOffset);
            this.txtAdvancedLogic.SelectionLength = 0;
        }

        /// <summary>
        /// Handles the Click event of the cmdAdvancedOperator control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cmdAdvancedOperator_Click(object sender, EventArgs e)
        {
            // Opens the operator menu at the button's right edge, level with its top, with
            // coordinates relative to the button.
            this.mnuAdvancedOp.Show(this.cmdAdvancedOperator, this.cmdAdvancedOperator.Width, 0);
        }

        /* Menu item specific code */

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpEqualTo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpEqualTo_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" = ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpNotEqualTo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpNotEqualTo_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" <> ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpGreaterThan control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpGreaterThan_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" > ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpGreaterThanOrEqualTo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpGreaterThanOrEqualTo_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" >= ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpLessThan control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpLessThan_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" < ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpLessThanOrEqualTo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpLessThanOrEqualTo_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" <= ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpAnd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpAnd_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" AND ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpOr control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpOr_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" OR ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpNot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpNot_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" NOT ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpLeftParenthesis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpLeftParenthesis_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" ( ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpRightParenthesis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpRightParenthesis_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" ) ");
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpContains control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpContains_Click(object sender, EventArgs e)
        {
            // " CONTAINS(  ) " is 14 characters. An offset of 14 - 3 = 11 leaves the caret between
            // the two spaces inside the parentheses, ready for the argument. The other
            // function-style items below use the same minus-3 rule.
            this.InsertAdvancedLogic(" CONTAINS(  ) ", " CONTAINS(  ) ".Length - 3);
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpDoesNotContain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpDoesNotContain_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" NOT CONTAINS(  ) ", " NOT CONTAINS(  ) ".Length - 3);
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpIsBlank control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpIsBlank_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" BLANK(  ) ", " BLANK(  ) ".Length - 3);
        }

        /// <summary>
        /// Handles the Click event of the mnuAdvancedOpIsNotBlank control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void mnuAdvancedOpIsNotBlank_Click(object sender, EventArgs e)
        {
            this.InsertAdvancedLogic(" NOT BLANK(  ) ", " NOT BLANK(  ) ".Length - 3);
        }

        /* End Menu Item Code */

        /// <summary>
        /// Handles the Click event of the cmdAdvancedReset control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cmdAdvancedReset_Click(object sender, EventArgs e)
        {
            // Clears only the name, comment and logic. The field list and the value list stay as
            // they are.
            this.ctlAdvancedName.Text = "";
            this.txtAdvancedComment.Text = "";
            this.txtAdvancedLogic.Text = "";
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the lbAdvancedDataFields control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void lbAdvancedDataFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also reached when LoadForm selects the first item, so the value list fills without a
            // user click.
            this.LoadSelectedAdvancedUI();
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the lvAdvancedDataFieldValues control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void lvAdvancedDataFieldValues_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hitTest = this.lvAdvancedDataFieldValues.HitTest(e.Location);
            // Ignores double-clicks on empty space in the list view, where HitTest reports no
            // item.
            if (hitTest?.Item != null)
            {
                DataInfo data = this.GetSelectedAdvancedDataField();
                if (data != null)
                {
                    // Builds "Field = value" from the selected field's Name and the second column
                    // of the clicked row. That column holds the ValueLabel.Value, not the
                    // description label. For example, field Gender and value 1 give "Gender = 1".
                    this.InsertAdvancedLogic(data.Name + " = " + hitTest.Item.SubItems[m_iAdvancedValueColumn].Text);
                }
            }
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the lbAdvancedDataFields control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void lbAdvancedDataFields_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DataInfo data = this.GetSelectedAdvancedDataField();
            if (data != null)
            {
                // Inserts only the bare field name at the caret, replacing any selection.
                this.InsertAdvancedLogic(data.Name);
            }
        }

        /// <summary>
        /// Handles the Click event of the cmdAdvancedVerify control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cmdAdvancedVerify_Click(object sender, EventArgs e)
        {
            string expression = this.txtAdvancedLogic.Text;

            // Checks the current text as a boolean expression against the DataManager symbol
            // table. The meaning of the trailing arguments is defined by the project API.
            ErrorQueryResultList errorQueryResults = this._lighthouseProject.VerifyBooleanExpression(
                expression, 
                SymbolTableType.DataManager,
                string.Empty, 
                true);

            // Any error count above zero counts as a failure. The caret goes back to the logic box
            // before the aggregated messages are shown.
            if (errorQueryResults.GetErrorCount() > 0)
            {
                this.txtAdvancedLogic.Focus();

                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    errorQueryResults.AggregateMessages(),
                    "Check for Errors",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Stop);
            }
            else
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Success!",
                    "Check for Errors",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Information);
            }
        }

        /// <summary>
        /// Load the selected advanced UI.
        /// </summary>
        private void LoadSelectedAdvancedUI()
        {
            DataInfo data = this.GetSelectedAdvancedDataField();
            if (data != null)
            {
                // valueLabels is null when the field has no Owner or when the owner returns none.
                // An empty list still shows the list view, with no rows.
                IList<ValueLabel> valueLabels = data.Owner?.GetValueLabels(
                    this._lighthouseProject,
                    data.Name);

                if (valueLabels != null)
                {
                    // Called before adding rows because it also clears the rows of the previously
                    // selected field.
                    this.EnableAdvancedDataFieldValues(true);

                    foreach (ValueLabel vDesc in valueLabels)
                    {
                        ListViewItem lvi = new ListViewItem
                            {
                                Text = vDesc.Label
                            };

                        // Column 1 holds the raw value as text; this is the column the
                        // double-click handler reads.
                        lvi.SubItems.Add(vDesc.Value.ToString());

                        this.lvAdvancedDataFieldValues.Items.Add(lvi);
                    }
                }
                else
                {
                    this.EnableAdvancedDataFieldValues(false);
                }

                // The type line is refreshed for every selected field, whether or not it has value
                // labels.
                this.lblAdvancedDataFieldRefType.Text = "Selected type: " + data.DataType.ToDescription();
            }
            else
            {
                // With no single selection, the value list is hidden and the type label is
                // blanked.
                this.EnableAdvancedDataFieldValues(false);
                this.lblAdvancedDataFieldRefType.Text = "";
            }
        }

        /// <summary>
        /// Gets the selected advanced data field.
        /// </summary>
        /// <returns>The selected advanced data field</returns>
        private DataInfo GetSelectedAdvancedDataField()
        {
            ListBox.SelectedObjectCollection selectedItems = this.lbAdvancedDataFields.SelectedItems;
            // Returns a field only when exactly one item is selected. Zero or several selections
            // return null, and so does an item that is not a DataInfo, because of the as-cast.
            if (selectedItems.Count == 1)
            {
                return selectedItems[0] as DataInfo;
            }

            return null;
        }

        /// <summary>
        /// Enables the selected advanced data field values.
        /// </summary>
        /// <param name="bEnable">if set to <c>true</c> [b enable].</param>
        private void EnableAdvancedDataFieldValues(bool bEnable)
        {
            // Always clears the rows, whatever bEnable is, so callers start from an empty list.
            this.lvAdvancedDataFieldValues.Items.Clear();
            this.lvAdvancedDataFieldValues.Visible = bEnable;
        }

        /// <summary>
        /// Handles the Activated event of the AdvancedFilters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void AdvancedFilters_Activated(object sender, EventArgs e)
        {
            if (this.m_bHasNotLoaded && !this.m_bLoading)
            {
                // Set before the progress dialog is shown, so an activation raised while the
                // dialog is up does not start a second load.
                this.m_bLoading = true;

                // The progress form is disposed when this handler returns, after
                // DialogService.Show has come back.
                using var waitForm = new TextProgressForm
                {
                    Text = "Loading Filter Builder",
                    ProgressBarStyle = ProgressBarStyle.Continuous,
                    RunMode = ApartmentState.STA
                };

                // LoadForm is synchronous, so the action returns an already completed task. The
                // progress form itself is passed as the progress sink.
                waitForm.Action = () =>
                {
                    this.LoadForm(waitForm);

                    return Task.CompletedTask;
                };

                LighthouseApplicationSingleton.Instance.DialogService.Show(waitForm, true);
            }
        }

        /// <summary>
        /// Loads the form.
        /// </summary>
        /// <param name="progress">The progress.</param>
        private void LoadForm(IProgress<ProgressUpdate> progress)
        {
            // The first report passes NaN rather than a fraction, before any work is done. The
            // later reports use 0.5 and 1.0.
            progress?.Report(double.NaN, "Loading data field information...");

            progress?.Report(0.5, "Loading advanced tab...");

            // Change notifications are switched off while adding, so the bound list box is not
            // refreshed once per item.
            bool bCurrentState = this.m_oAdvancedBindingList.RaiseListChangedEvents;
            this.m_oAdvancedBindingList.RaiseListChangedEvents = false;

            foreach (KeyValuePair<string, DataInfo> oItem in this.DataInfo)
            {
                // Only the dictionary values are added; the keys are not used here.
                this.m_oAdvancedBindingList.Add(oItem.Value);
            }

            progress?.Report(1.0);

            // Notifications are restored only if they were on before. ResetBindings then refreshes
            // the list box once with all the items. If they were already off, the list box is not
            // refreshed here.
            if (bCurrentState)
            {
                this.m_oAdvancedBindingList.RaiseListChangedEvents = bCurrentState;
                this.m_oAdvancedBindingList.ResetBindings();
            }

            // Select the first data field
            if (this.lbAdvancedDataFields.Items.Count > 0)
            {
                // Selecting index 0 raises SelectedIndexChanged, which fills the value list for
                // the first field.
                this.lbAdvancedDataFields.SetSelected(0, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the cmdOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            string name = this.ctlAdvancedName.Text;
            string message = "";

            // The name must pass the name manager's filter-name check before anything is created.
            // On failure, the manager's message is appended to the prompt.
            if (!this._lighthouseProject.NameManager.Validate(name, NameType.Filter, out message, false))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please enter a valid name.  " + message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.None);

                this.ctlAdvancedName.Focus();
                return;
            }

            // Empty logic is allowed only after the user answers Yes. Because of short-circuit
            // evaluation, the question is asked only when the logic box is empty.
            if (this.txtAdvancedLogic.Text == "" &&
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Are you sure you want to create a filter without any logic?",
                    "Lighthouse Studio",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Question) == UserInteractionResult.No)
            {
                this.txtAdvancedLogic.Focus();
                return;
            }

            // Takes the name, logic and comment as they are in the boxes. The logic is not
            // verified here, so unverified logic can be saved.
            Filter oFilter = new Filter(this.ctlAdvancedName.Text, this.txtAdvancedLogic.Text, this.txtAdvancedComment.Text);

            this.FilterManager.Add(oFilter);

            message = "";
            // Registers the name as a filter name after the filter is added. The result and
            // message from TryAdd are not checked.
            this._lighthouseProject.NameManager.TryAdd(name, NameType.Filter, out message, true);

            // Setting DialogResult closes the form when it is shown modally, and tells the caller
            // to read FilterManager.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Handles the Click event of the cmdClose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // The Cancel button also carries DialogResult.Cancel, so a modal caller sees Cancel.
            this.Close();
        }

        #endregion

#region Windows Form Designer generated code

        /// <summary>
        /// Owns components created with it, such as the operator context menu, so Dispose releases
        /// them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.ListView lvAdvancedDataFieldValues;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label lblAdvancedDataFieldRefType;
        private System.Windows.Forms.ListBox lbAdvancedDataFields;
        private System.Windows.Forms.Button cmdAdvancedOperator;
        private System.Windows.Forms.Button cmdAdvancedVerify;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Label lblAdvancedDataFieldRef;
        private System.Windows.Forms.TextBox txtAdvancedLogic;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox ctlAdvancedName;
        private System.Windows.Forms.Label lblLogic;
        private System.Windows.Forms.Label lblAdvancedName;
        private System.Windows.Forms.TextBox txtAdvancedComment;
        private System.Windows.Forms.Label lblAdvancedComment;
        /// <summary>
        /// Holds the thirteen operator items. Each item's Click handler passes its token text to
        /// InsertAdvancedLogic.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip mnuAdvancedOp;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpNotEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpGreaterThan;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpGreaterThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpLessThan;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpLessThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpAnd;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpOr;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpNot;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpContains;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpDoesNotContain;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpIsBlank;
        private System.Windows.Forms.ToolStripMenuItem mnuAdvancedOpIsNotBlank;

        protected override void Dispose(bool disposing)
        {
            // Releases the component container only on an explicit dispose, not from a finalizer,
            // and then hands off to the base form.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method sinitializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lvAdvancedDataFieldValues = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.lblAdvancedDataFieldRefType = new System.Windows.Forms.Label();
            this.lbAdvancedDataFields = new System.Windows.Forms.ListBox();
            this.cmdClose = new System.Windows.Forms.Button();
            this.lblAdvancedDataFieldRef = new System.Windows.Forms.Label();
            this.txtAdvancedLogic = new System.Windows.Forms.TextBox();
            this.lblLogic = new System.Windows.Forms.Label();
            this.lblAdvancedName = new System.Windows.Forms.Label();
            this.txtAdvancedComment = new System.Windows.Forms.TextBox();
            this.lblAdvancedComment = new System.Windows.Forms.Label();
            this.cmdAdvancedOperator = new System.Windows.Forms.Button();
            this.cmdAdvancedVerify = new System.Windows.Forms.Button();
            this.mnuAdvancedOp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdvancedOpEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpNotEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpGreaterThan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpGreaterThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpLessThan = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpLessThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpAnd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpOr = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpNot = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpContains = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpDoesNotContain = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpIsBlank = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAdvancedOpIsNotBlank = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlAdvancedName = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox();
            this.mnuAdvancedOp.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(534, 344);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(99, 25);
            this.cmdOK.TabIndex = 17;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lvAdvancedDataFieldValues
            // 
            this.lvAdvancedDataFieldValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAdvancedDataFieldValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvAdvancedDataFieldValues.FullRowSelect = true;
            this.lvAdvancedDataFieldValues.HideSelection = false;
            this.lvAdvancedDataFieldValues.Location = new System.Drawing.Point(326, 87);
            this.lvAdvancedDataFieldValues.MultiSelect = false;
            this.lvAdvancedDataFieldValues.Name = "lvAdvancedDataFieldValues";
            this.lvAdvancedDataFieldValues.Size = new System.Drawing.Size(414, 223);
            this.lvAdvancedDataFieldValues.TabIndex = 23;
            this.lvAdvancedDataFieldValues.UseCompatibleStateImageBehavior = false;
            this.lvAdvancedDataFieldValues.View = System.Windows.Forms.View.Details;
            this.lvAdvancedDataFieldValues.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvAdvancedDataFieldValues_MouseDoubleClick);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Description";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Value";
            // 
            // lblAdvancedDataFieldRefType
            // 
            this.lblAdvancedDataFieldRefType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAdvancedDataFieldRefType.AutoSize = true;
            this.lblAdvancedDataFieldRefType.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdvancedDataFieldRefType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdvancedDataFieldRefType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvancedDataFieldRefType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdvancedDataFieldRefType.Location = new System.Drawing.Point(94, 294);
            this.lblAdvancedDataFieldRefType.Name = "lblAdvancedDataFieldRefType";
            this.lblAdvancedDataFieldRefType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedDataFieldRefType.Size = new System.Drawing.Size(75, 13);
            this.lblAdvancedDataFieldRefType.TabIndex = 24;
            this.lblAdvancedDataFieldRefType.Text = "Selected type:";
            // 
            // lbAdvancedDataFields
            // 
            this.lbAdvancedDataFields.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAdvancedDataFields.FormattingEnabled = true;
            this.lbAdvancedDataFields.Location = new System.Drawing.Point(97, 87);
            this.lbAdvancedDataFields.Name = "lbAdvancedDataFields";
            this.lbAdvancedDataFields.Size = new System.Drawing.Size(222, 199);
            this.lbAdvancedDataFields.TabIndex = 22;
            this.lbAdvancedDataFields.SelectedIndexChanged += new System.EventHandler(this.lbAdvancedDataFields_SelectedIndexChanged);
            this.lbAdvancedDataFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbAdvancedDataFields_MouseDoubleClick);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(641, 344);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(99, 25);
            this.cmdClose.TabIndex = 20;
            this.cmdClose.Text = "Cancel";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // lblAdvancedDataFieldRef
            // 
            this.lblAdvancedDataFieldRef.AutoSize = true;
            this.lblAdvancedDataFieldRef.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdvancedDataFieldRef.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdvancedDataFieldRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvancedDataFieldRef.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdvancedDataFieldRef.Location = new System.Drawing.Point(94, 70);
            this.lblAdvancedDataFieldRef.Name = "lblAdvancedDataFieldRef";
            this.lblAdvancedDataFieldRef.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedDataFieldRef.Size = new System.Drawing.Size(132, 13);
            this.lblAdvancedDataFieldRef.TabIndex = 21;
            this.lblAdvancedDataFieldRef.Text = "Data field quick reference:";
            // 
            // txtAdvancedLogic
            // 
            this.txtAdvancedLogic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdvancedLogic.HideSelection = false;
            this.txtAdvancedLogic.Location = new System.Drawing.Point(97, 43);
            this.txtAdvancedLogic.Name = "txtAdvancedLogic";
            this.txtAdvancedLogic.Size = new System.Drawing.Size(501, 20);
            this.txtAdvancedLogic.TabIndex = 16;
            // 
            // lblLogic
            // 
            this.lblLogic.Location = new System.Drawing.Point(20, 46);
            this.lblLogic.Name = "lblLogic";
            this.lblLogic.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLogic.Size = new System.Drawing.Size(73, 17);
            this.lblLogic.TabIndex = 15;
            this.lblLogic.Text = "Logic";
            this.lblLogic.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAdvancedName
            // 
            this.lblAdvancedName.Location = new System.Drawing.Point(23, 15);
            this.lblAdvancedName.Name = "lblAdvancedName";
            this.lblAdvancedName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedName.Size = new System.Drawing.Size(70, 17);
            this.lblAdvancedName.TabIndex = 13;
            this.lblAdvancedName.Text = "Name";
            this.lblAdvancedName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtAdvancedComment
            // 
            this.txtAdvancedComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdvancedComment.Location = new System.Drawing.Point(97, 318);
            this.txtAdvancedComment.Name = "txtAdvancedComment";
            this.txtAdvancedComment.Size = new System.Drawing.Size(644, 20);
            this.txtAdvancedComment.TabIndex = 26;
            // 
            // lblAdvancedComment
            // 
            this.lblAdvancedComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAdvancedComment.Location = new System.Drawing.Point(18, 321);
            this.lblAdvancedComment.Name = "lblAdvancedComment";
            this.lblAdvancedComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdvancedComment.Size = new System.Drawing.Size(73, 17);
            this.lblAdvancedComment.TabIndex = 25;
            this.lblAdvancedComment.Text = "Comment";
            this.lblAdvancedComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmdAdvancedOperator
            // 
            this.cmdAdvancedOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdvancedOperator.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvancedOperator.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvancedOperator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvancedOperator.Location = new System.Drawing.Point(604, 41);
            this.cmdAdvancedOperator.Name = "cmdAdvancedOperator";
            this.cmdAdvancedOperator.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvancedOperator.Size = new System.Drawing.Size(105, 24);
            this.cmdAdvancedOperator.TabIndex = 18;
            this.cmdAdvancedOperator.Text = "Operators...";
            this.cmdAdvancedOperator.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvancedOperator.UseVisualStyleBackColor = true;
            this.cmdAdvancedOperator.Click += new System.EventHandler(this.cmdAdvancedOperator_Click);
            // 
            // cmdAdvancedVerify
            // 
            this.cmdAdvancedVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdvancedVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAdvancedVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAdvancedVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAdvancedVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAdvancedVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_16;
            this.cmdAdvancedVerify.Location = new System.Drawing.Point(715, 41);
            this.cmdAdvancedVerify.Name = "cmdAdvancedVerify";
            this.cmdAdvancedVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAdvancedVerify.Size = new System.Drawing.Size(25, 24);
            this.cmdAdvancedVerify.TabIndex = 19;
            this.cmdAdvancedVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdAdvancedVerify.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdAdvancedVerify.UseVisualStyleBackColor = true;
            this.cmdAdvancedVerify.Click += new System.EventHandler(this.cmdAdvancedVerify_Click);
            // 
            // mnuAdvancedOp
            // 
            this.mnuAdvancedOp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdvancedOpEqualTo,
            this.mnuAdvancedOpNotEqualTo,
            this.mnuAdvancedOpGreaterThan,
            this.mnuAdvancedOpGreaterThanOrEqualTo,
            this.mnuAdvancedOpLessThan,
            this.mnuAdvancedOpLessThanOrEqualTo,
            this.mnuAdvancedOpAnd,
            this.mnuAdvancedOpOr,
            this.mnuAdvancedOpNot,
            this.mnuAdvancedOpContains,
            this.mnuAdvancedOpDoesNotContain,
            this.mnuAdvancedOpIsBlank,
            this.mnuAdvancedOpIsNotBlank});
            this.mnuAdvancedOp.Name = "mnuAdvancedOperator";
            this.mnuAdvancedOp.Size = new System.Drawing.Size(199, 290);
            // 
            // mnuAdvancedOpEqualTo
            // 
            this.mnuAdvancedOpEqualTo.Name = "mnuAdvancedOpEqualTo";
            this.mnuAdvancedOpEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpEqualTo.Text = "equal to";
            this.mnuAdvancedOpEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpEqualTo_Click);
            // 
            // mnuAdvancedOpNotEqualTo
            // 
            this.mnuAdvancedOpNotEqualTo.Name = "mnuAdvancedOpNotEqualTo";
            this.mnuAdvancedOpNotEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpNotEqualTo.Text = "not equal to";
            this.mnuAdvancedOpNotEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpNotEqualTo_Click);
            // 
            // mnuAdvancedOpGreaterThan
            // 
            this.mnuAdvancedOpGreaterThan.Name = "mnuAdvancedOpGreaterThan";
            this.mnuAdvancedOpGreaterThan.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpGreaterThan.Text = "greater than";
            this.mnuAdvancedOpGreaterThan.Click += new System.EventHandler(this.mnuAdvancedOpGreaterThan_Click);
            // 
            // mnuAdvancedOpGreaterThanOrEqualTo
            // 
            this.mnuAdvancedOpGreaterThanOrEqualTo.Name = "mnuAdvancedOpGreaterThanOrEqualTo";
            this.mnuAdvancedOpGreaterThanOrEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpGreaterThanOrEqualTo.Text = "greater than or equal to";
            this.mnuAdvancedOpGreaterThanOrEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpGreaterThanOrEqualTo_Click);
            // 
            // mnuAdvancedOpLessThan
            // 
            this.mnuAdvancedOpLessThan.Name = "mnuAdvancedOpLessThan";
            this.mnuAdvancedOpLessThan.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpLessThan.Text = "less than";
            this.mnuAdvancedOpLessThan.Click += new System.EventHandler(this.mnuAdvancedOpLessThan_Click);
            // 
            // mnuAdvancedOpLessThanOrEqualTo
            // 
            this.mnuAdvancedOpLessThanOrEqualTo.Name = "mnuAdvancedOpLessThanOrEqualTo";
            this.mnuAdvancedOpLessThanOrEqualTo.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpLessThanOrEqualTo.Text = "less than or equal to";
            this.mnuAdvancedOpLessThanOrEqualTo.Click += new System.EventHandler(this.mnuAdvancedOpLessThanOrEqualTo_Click);
            // 
            // mnuAdvancedOpAnd
            // 
            this.mnuAdvancedOpAnd.Name = "mnuAdvancedOpAnd";
            this.mnuAdvancedOpAnd.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpAnd.Text = "and";
            this.mnuAdvancedOpAnd.Click += new System.EventHandler(this.mnuAdvancedOpAnd_Click);
            // 
            // mnuAdvancedOpOr
            // 
            this.mnuAdvancedOpOr.Name = "mnuAdvancedOpOr";
            this.mnuAdvancedOpOr.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpOr.Text = "or";
            this.mnuAdvancedOpOr.Click += new System.EventHandler(this.mnuAdvancedOpOr_Click);
            // 
            // mnuAdvancedOpNot
            // 
            this.mnuAdvancedOpNot.Name = "mnuAdvancedOpNot";
            this.mnuAdvancedOpNot.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpNot.Text = "not";
            this.mnuAdvancedOpNot.Click += new System.EventHandler(this.mnuAdvancedOpNot_Click);
            // 
            // mnuAdvancedOpContains
            // 
            this.mnuAdvancedOpContains.Name = "mnuAdvancedOpContains";
            this.mnuAdvancedOpContains.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpContains.Text = "contains";
            this.mnuAdvancedOpContains.Click += new System.EventHandler(this.mnuAdvancedOpContains_Click);
            // 
            // mnuAdvancedOpDoesNotContain
            // 
            this.mnuAdvancedOpDoesNotContain.Name = "mnuAdvancedOpDoesNotContain";
            this.mnuAdvancedOpDoesNotContain.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpDoesNotContain.Text = "does not contain";
            this.mnuAdvancedOpDoesNotContain.Click += new System.EventHandler(this.mnuAdvancedOpDoesNotContain_Click);
            // 
            // mnuAdvancedOpIsBlank
            // 
            this.mnuAdvancedOpIsBlank.Name = "mnuAdvancedOpIsBlank";
            this.mnuAdvancedOpIsBlank.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpIsBlank.Text = "is blank";
            this.mnuAdvancedOpIsBlank.Click += new System.EventHandler(this.mnuAdvancedOpIsBlank_Click);
            // 
            // mnuAdvancedOpIsNotBlank
            // 
            this.mnuAdvancedOpIsNotBlank.Name = "mnuAdvancedOpIsNotBlank";
            this.mnuAdvancedOpIsNotBlank.Size = new System.Drawing.Size(198, 22);
            this.mnuAdvancedOpIsNotBlank.Text = "is not blank";
            this.mnuAdvancedOpIsNotBlank.Click += new System.EventHandler(this.mnuAdvancedOpIsNotBlank_Click);
            // 
            // ctlAdvancedName
            // 
            this.ctlAdvancedName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAdvancedName.Location = new System.Drawing.Point(97, 12);
            this.ctlAdvancedName.Name = "ctlAdvancedName";
            this.ctlAdvancedName.Size = new System.Drawing.Size(276, 20);
            this.ctlAdvancedName.TabIndex = 14;
            // 
            // CustomLogicForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(782, 381);
            this.ControlBox = false;
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lvAdvancedDataFieldValues);
            this.Controls.Add(this.lblAdvancedDataFieldRefType);
            this.Controls.Add(this.lbAdvancedDataFields);
            this.Controls.Add(this.cmdAdvancedOperator);
            this.Controls.Add(this.cmdAdvancedVerify);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.lblAdvancedDataFieldRef);
            this.Controls.Add(this.txtAdvancedLogic);
            this.Controls.Add(this.ctlAdvancedName);
            this.Controls.Add(this.lblLogic);
            this.Controls.Add(this.lblAdvancedName);
            this.Controls.Add(this.txtAdvancedComment);
            this.Controls.Add(this.lblAdvancedComment);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "CustomLogicForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Logic";
            this.Activated += new System.EventHandler(this.AdvancedFilters_Activated);
            this.mnuAdvancedOp.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

#endregion
    }
}
