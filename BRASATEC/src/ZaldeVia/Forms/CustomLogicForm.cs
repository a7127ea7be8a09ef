/*
 * Builds a named boolean filter expression in a text box and, on OK, adds it as a Filter to this
 * form's FilterManager. Operator menu items, double-clicks on a data field, and double-clicks on
 * one of its value labels all insert text at the caret through InsertAdvancedLogic. The field list
 * is a view over a binding list that LoadForm fills from DataInfo, behind a progress dialog, when
 * the form is activated. DataInfo must therefore be assigned before the form is shown. Verify
 * checks the text against the study's data manager symbol table, and OK checks the name against
 * the shared NameManager before the filter is accepted.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Extensions.Core;
using Action = System.Action;
using EDataType = BRASATEC.ZaldeVia.Modules.EDataType;
using ENameType = BRASATEC.ZaldeVia.Modules.ENameType;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class CustomLogicForm : Form
    {
        private const int m_iAdvancedDescriptionColumn = 0;
        private const int m_iAdvancedValueColumn = 1;
        private const string m_strAdvancedDescriptionWidthKey = "AdvancedDescription";
        private const string m_strAdvancedValueWidthKey = "AdvancedValue";

        /// <summary>
        /// Created in the constructor over the global event manager; cmdOK_Click appends each
        /// accepted filter to its Filters collection.
        /// </summary>
        internal FilterManager FilterManager { get; }
        /// <summary>
        /// Read only by LoadForm, which adds every value in dictionary enumeration order to the
        /// field list; it must be set before the first activation or that enumeration fails.
        /// </summary>
        internal Dictionary<string, DataInfo> DataInfo { get; set; }

        /// <summary>
        /// Data source of the field list box, so adding to it or resetting its bindings is how
        /// items reach the list.
        /// </summary>
        private readonly BindingList<DataInfo> m_oAdvancedBindingList = new BindingList<DataInfo>();
        /// <summary>
        /// Set when loading starts and not cleared afterwards, so later activations of the form
        /// skip the load.
        /// </summary>
        private bool m_bLoading;
        private readonly bool m_bHasNotLoaded = true;


        public CustomLogicForm()
        {
            InitializeComponent();

            // The binding is set up before any data arrives, so the single ResetBindings at the
            // end of LoadForm is enough to show the whole list.
            lbAdvancedDataFields.DataSource = m_oAdvancedBindingList;
            lbAdvancedDataFields.ValueMember = nameof(Classes.DataInfo.Name);
            FilterManager = new FilterManager(GlobalVariablesSingleton.EventManager);
        }

        /// <summary>
        /// Replaces the current selection with the text, then puts the caret iCursorOffset
        /// characters past the insertion point; -1 means just after the inserted text.
        /// </summary>
        private void InsertAdvancedLogic(string strInsertText, int iCursorOffset = -1)
        {
            if (iCursorOffset == -1)
            {
                iCursorOffset = strInsertText.Length;
            }

            var strTemp = txtAdvancedLogic.Text;
            // The selection is read before Text is reassigned, because the insertion point must
            // come from the caret the user left, not from the rewritten text.
            var iCursorIndex = txtAdvancedLogic.SelectionStart;
            var iCursorLen = txtAdvancedLogic.SelectionLength;
            strTemp = strTemp.Remove(iCursorIndex, iCursorLen);
            strTemp = strTemp.Insert(iCursorIndex, strInsertText);
            txtAdvancedLogic.Text = strTemp;
            // The box is focused before the caret is set, so the caret lands where the user will
            // keep typing.
            txtAdvancedLogic.Focus();
            txtAdvancedLogic.SelectionStart = iCursorIndex + iCursorOffset;
            txtAdvancedLogic.SelectionLength = 0;
        }

        private void cmdAdvancedOperator_Click(object eventSender, EventArgs eventArgs)
        {
            // Opens the operator menu at the button's right edge, level with its top.
            mnuAdvancedOp.Show(cmdAdvancedOperator, cmdAdvancedOperator.Width, 0);
        }

        private void mnuAdvancedOpEqualTo_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" = ");
        }

        private void mnuAdvancedOpNotEqualTo_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" <> ");
        }

        private void mnuAdvancedOpGreaterThan_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" > ");
        }

        private void mnuAdvancedOpGreaterThanOrEqualTo_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" >= ");
        }

        private void mnuAdvancedOpLessThan_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" < ");
        }

        private void mnuAdvancedOpLessThanOrEqualTo_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" <= ");
        }

        private void mnuAdvancedOpAnd_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" AND ");
        }

        private void mnuAdvancedOpOr_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" OR ");
        }

        private void mnuAdvancedOpNot_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" NOT ");
        }

        private void mnuAdvancedOpLeftParenthesis_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" ( ");
        }

        private void mnuAdvancedOpRightParenthesis_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" ) ");
        }

        private void mnuAdvancedOpContains_Click(object eventSender, EventArgs eventArgs)
        {
            // Offset is 14 - 3 = 11, which puts the caret between the two spaces inside the
            // parentheses so the argument can be typed straight away; the three similar handlers
            // below use the same rule.
            InsertAdvancedLogic(" CONTAINS(  ) ", " CONTAINS(  ) ".Length - 3);
        }

        private void mnuAdvancedOpDoesNotContain_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" NOT CONTAINS(  ) ", " NOT CONTAINS(  ) ".Length - 3);
        }

        private void mnuAdvancedOpIsBlank_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" BLANK(  ) ", " BLANK(  ) ".Length - 3);
        }

        private void mnuAdvancedOpIsNotBlank_Click(object eventSender, EventArgs eventArgs)
        {
            InsertAdvancedLogic(" NOT BLANK(  ) ", " NOT BLANK(  ) ".Length - 3);
        }

        private void cmdAdvancedReset_Click(object eventSender, EventArgs eventArgs)
        {
            ctlAdvancedName.Text = "";
            txtAdvancedComment.Text = "";
            txtAdvancedLogic.Text = "";
        }

        private void lbAdvancedDataFields_SelectedIndexChanged(object eventSender, EventArgs eventArgs)
        {
            LoadSelectedAdvancedUI();
        }

        /// <summary>
        /// Inserts a complete comparison between the selected field and the double-clicked row's
        /// Value column.
        /// </summary>
        private void lvAdvancedDataFieldValues_MouseDoubleClick(object eventSender, MouseEventArgs eventArgs)
        {
            var item = lvAdvancedDataFieldValues.HitTest(eventArgs.Location);
            if (item != null)
            {
                var info = GetSelectedAdvancedDataField();
                if (info != null)
                {
                    // For a field named Q1 and a row whose value is 3, this inserts "Q1 = 3" and
                    // leaves the caret after it.
                    InsertAdvancedLogic("" + info.Name + " = " + item.Item.SubItems[1].Text, -1);
                }
            }
        }

        private void lbAdvancedDataFields_MouseDoubleClick(object eventSender, MouseEventArgs eventArgs)
        {
            var info = GetSelectedAdvancedDataField();
            if (info != null)
            {
                InsertAdvancedLogic("" + info.Name, -1);
            }
        }

        /// <summary>
        /// Only the first verification result is examined; on failure the offending region is
        /// selected in the logic box before the warning appears, so the user sees where the problem
        /// is.
        /// </summary>
        private void cmdAdvancedVerify_Click(object eventSender, EventArgs eventArgs)
        {
            var strLogic = txtAdvancedLogic.Text;
            int iStartPos = 0;
            int iLength = 0;
            var strError = "";

            // The logic is checked against the study's data manager (analysis) symbol table.
            var results = Modules.ScriptMethods.VerifyBooleanLogic(strLogic, GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerSymbolTable, GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerConfiguration);
            if (results[0].Severity != BRASATEC.Shared.CalvaVel.Abstractions.CalvaVelResultStatus.Success)
            {
                strError = results[0].Message;
                if (results[0].Region != null)
                {
                    var range = results[0].Region.ConvertToRange(strLogic, Environment.NewLine);
                    iStartPos = range.Start;
                    // Stop is treated as inclusive, hence the + 1: a range from 4 to 7 selects
                    // four characters.
                    iLength = range.Stop - range.Start + 1;
                }
            }

            if (strError != "")
            {
                txtAdvancedLogic.Focus();
                txtAdvancedLogic.SelectionStart = iStartPos;
                txtAdvancedLogic.SelectionLength = iLength;
                MessageBox.Show(strError, "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Refreshes the value list and the type label for the field now selected; the value list
        /// is hidden when nothing is selected, the field has no Owner, or the Owner returns no
        /// labels.
        /// </summary>
        private void LoadSelectedAdvancedUI()
        {
            var selectedInfo = GetSelectedAdvancedDataField();

            if (selectedInfo != null)
            {
                var valueLabels = selectedInfo.Owner?.GetValueLabels(GlobalVariablesSingleton.Study, selectedInfo.Name);

                if (valueLabels != null)
                {
                    // This clears any rows left from the previously selected field before the new
                    // labels are added.
                    EnableAdvancedDataFieldValues(true);

                    foreach (var label in valueLabels)
                    {
                        // Concatenating with an empty string turns a null label or value into an
                        // empty cell.
                        var item = new ListViewItem { Text = "" + label.Label };
                        item.SubItems.Add("" + label.Value);
                        lvAdvancedDataFieldValues.Items.Add(item);
                    }
                }
                else
                {
                    EnableAdvancedDataFieldValues(false);
                }
                lblAdvancedDataFieldRefType.Text = @"Selected type: " + selectedInfo.DataType.ToDescription();
            }
            else
            {
                EnableAdvancedDataFieldValues(false);
                lblAdvancedDataFieldRefType.Text = "";
            }
        }

        /// <summary>
        /// Returns null unless exactly one item is selected, or if that item is not a DataInfo.
        /// </summary>
        private DataInfo GetSelectedAdvancedDataField()
        {
            var oSelectedCells = lbAdvancedDataFields.SelectedItems;

            if (oSelectedCells.Count == 1)
            {
                return oSelectedCells[0] as DataInfo;
            }

            return null;
        }

        private void EnableAdvancedDataFieldValues(bool bEnable)
        {
            // Clearing happens whether showing or hiding, so a hidden list never keeps stale rows.
            lvAdvancedDataFieldValues.Items.Clear();
            lvAdvancedDataFieldValues.Visible = bEnable;
        }

        private void AdvancedFilters_Activated(object eventSender, EventArgs eventArgs)
        {
            if (m_bHasNotLoaded && !m_bLoading)
            {
                m_bLoading = true;
                using (var form = new TextProgressForm())
                {
                    form.Text = @"Loading Filter Builder";
                    form.ProgressBarStyle = ProgressBarStyle.Continuous;
                    form.RunMode = ApartmentState.STA;
                    // The load runs as the progress form's action and reports through that form,
                    // which is passed in as the IReportProgress callback.
                    form.Action = () => LoadForm(form);
                    form.ShowDialog();
                }
            }
        }

        private void LoadForm(Interfaces.IReportProgress oCallback)
        {
            oCallback.SendMessage("Loading data field information");

            oCallback.SendMessage("Loading advanced tab");
            oCallback.SendProgress(50);

            // List-change notifications are switched off during the bulk add so the list box is
            // not refreshed once per item; they are restored, with one full reset, only if they
            // were on before.
            var bTemp = m_oAdvancedBindingList.RaiseListChangedEvents;
            m_oAdvancedBindingList.RaiseListChangedEvents = false;
            foreach (var info in DataInfo)
            {
                m_oAdvancedBindingList.Add(info.Value);
            }
            oCallback.SendProgress(100);

            if (bTemp)
            {
                m_oAdvancedBindingList.RaiseListChangedEvents = bTemp;
                m_oAdvancedBindingList.ResetBindings();
            }

            // Selecting the first field raises SelectedIndexChanged, which fills the value list
            // for it.
            if (lbAdvancedDataFields.Items.Count > 0)
            {
                lbAdvancedDataFields.SetSelected(0, true);
            }
        }

        private void cmdOK_Click(object eventSender, EventArgs eventArgs)
        {
            NameManager oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");

            string strNewName = ctlAdvancedName.Text;
            string strMsg = "";
            // An invalid name keeps the dialog open with focus on the name box; the NameManager's
            // message is appended to the warning.
            if (oNameManager.Verify(strNewName, ENameType.Enum.FILTER, ref strMsg) == false)
            {
                MessageBox.Show("Please enter a valid name.  " + strMsg, "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ctlAdvancedName.Focus();
                return;
            }

            // Empty logic is allowed, but only after the user confirms; answering No returns to
            // the logic box.
            if (txtAdvancedLogic.Text == "")
            {
                if (MessageBox.Show("Are you sure you want to create a filter without any logic.", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    txtAdvancedLogic.Focus();
                    return;
                }
            }

            var oFilter = new Filter
            {
                Name = ctlAdvancedName.Text,
                Comment = txtAdvancedComment.Text,
                Logic = txtAdvancedLogic.Text
            };
            // The filter is stored before its name is registered with the NameManager.
            FilterManager.Filters.Add(oFilter);

            strMsg = "";
            oNameManager.AddNameIfVerified(strNewName, ENameType.Enum.FILTER, ref strMsg);
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void cmdClose_Click(object eventSender, EventArgs eventArgs)
        {
            // The designer gives this button a Cancel DialogResult, so the caller sees Cancel.
            Close();
        }
    }
}
