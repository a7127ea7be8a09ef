/*
 * Supports a dialog that edits an export job: it records the attributes of each ACBC exercise,
 * refreshes the status labels, checks and saves the job, and handles the action list and its
 * buttons. Each item in lvExports holds its ExportType in Tag, and Save copies those objects into
 * ExportJob in list order. The m_bIgnoreEvents flag makes handlers return early while code changes
 * controls itself. Code that sets it then clears it and calls lvExports_SelectedIndexChanged once,
 * so the settings panel matches the final selection. Verify stops at the first problem: it selects
 * the action at fault, focuses a control, shows a warning and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AcbcDesign;
using System.Runtime.Remoting.Messaging;
using CoreLicenseManager;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class ExportJobForm : Form
    {
        /// <summary>
        /// Rebuilds four lookups keyed by exercise name, then fills one entry for each exercise
        /// that the manager holds. The comparer ignores case, so two exercises whose names differ
        /// only in case would share a key, and Dictionary.Add would throw on the second one.
        /// </summary>
        private void LoadACBCSettings()
        {
            // New dictionaries are created each time, so calling this again starts empty and the
            // Add calls that fill them cannot meet a key from an earlier load.
            m_oAttNameListIdx = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
            m_oAttNames = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            m_oMissingLevels = new Dictionary<string, BooleanArray>(StringComparer.OrdinalIgnoreCase);
            m_oSummedPricingAttNameIdx = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            AcbcManager oAcbcManager = (AcbcManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");
            for (int i = 0; i < oAcbcManager.Count; i++)
            {
                AcbcExercise oExercise = oAcbcManager.GetExercise(i);
                DiscoverAcbcAttributes(oExercise);
            }
        }

        /// <summary>
        /// Walks the exercise's parent attribute list and keeps only the entries flagged as
        /// attributes. It builds three parallel lists that share positions: the display label, the
        /// original list index and a missing-levels flag. For example, if entries 0, 2 and 3 of a
        /// five-entry list are attributes, oAttNameListIdx becomes [0, 2, 3] and the other two
        /// lists hold three items each.
        /// </summary>
        private void DiscoverAcbcAttributes(AcbcExercise oExercise)
        {
            ListManager oListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            PredefinedList oAttributes = oListManager.GetParentListByName(oExercise.AttributeListManager.AttributeListName);

            List<string> oAttNames = new List<string>();
            List<int> oAttNameListIdx = new List<int>();
            BooleanArray oMissingLevels = new BooleanArray();

            // -1 means the exercise has no summed-price attribute. Any other value is a position
            // in the filtered oAttNames, not in the original list: with attributes at list indexes
            // 0, 2 and 3 and a summed price at 3, the value is 2.
            int iSummedPricingIdx = -1;

            // When no parent list is found, the exercise is still added below with empty lists and
            // -1, so lookups by its name still succeed.
            if (oAttributes != null)
            {
                for (int i = 0; i < oAttributes.Count; i++)
                {
                    if (oExercise.AttributeListManager.IsAttribute(i))
                    {
                        oAttNames.Add(oAttributes[i].FriendlyLabelOrDisplayTextIfNone);
                        oAttNameListIdx.Add(i);
                        // Every attribute starts as false; the flag is changed only below, when
                        // its level list is a constructed list.
                        oMissingLevels.Add(false);

                        // A summed-price attribute never has its level list checked, so its
                        // missing-levels flag stays false. If several attributes are summed-price,
                        // the index of the last one is kept.
                        if (oExercise.AttributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.SUMMED_PRICE)
                        {
                            iSummedPricingIdx = oAttNames.Count - 1;
                        }
                        else
                        {
                            string strLevelListName = oExercise.AttributeListManager.Attributes[i].LevelListName;
                            IList oLevelPredefinedList = oListManager.GetListByName(strLevelListName);
                            // A level list that is not found, or that is not a constructed list,
                            // leaves the flag false.
                            if (oLevelPredefinedList != null && oLevelPredefinedList.ListType == EListType.Enum.CONSTRUCTED)
                            {
                                oMissingLevels[oMissingLevels.Count - 1] = true;
                            }
                        }
                    }
                }
            }

            m_oAttNameListIdx.Add(oExercise.Name, oAttNameListIdx);
            m_oAttNames.Add(oExercise.Name, oAttNames);
            m_oMissingLevels.Add(oExercise.Name, oMissingLevels);
            m_oSummedPricingAttNameIdx.Add(oExercise.Name, iSummedPricingIdx);
        }

        /// <summary>
        /// Sets a combo box's selection with events suppressed, so its own handler does not fire
        /// during the change. It then calls the supplied handler once directly. An empty string
        /// clears the selection by setting the index to -1.
        /// </summary>
        private void UpdateMultiComboBox(string strItem, ComboBox cboSelect, Action<object, EventArgs> oSelectedIndexChanged)
        {
            m_bIgnoreEvents = true;
            if (strItem == "")
            {
                cboSelect.SelectedIndex = -1;
            }
            else
            {
                cboSelect.SelectedItem = strItem;
            }
            m_bIgnoreEvents = false;

            // this prevents the applyToAll fields from resetting
            m_bNoLoadFields = true;
            // While m_bNoLoadFields is true, ChangeFieldsComboBox only enables or disables the
            // field group and leaves the action's ExportFields as they are.
            oSelectedIndexChanged(null, null);
            // reset this to default
            m_bNoLoadFields = false;
        }

        private void UpdateRespondentFilterStatus()
        {
            // An empty filter reads as all respondents. The tooltip shows the filter logic in
            // readable form.
            lblRespondentFilterStatus.Text = ExportJob.RespFilter.Count == 0 ? "All Respondents" : "Filtered";
            ToolTipMain.SetToolTip(lblRespondentFilterStatus, FilterManager.FilterLogicToUserFriendly(ExportJob.RespFilter));
        }

        private void UpdateRespondentNumberingStatus()
        {
            lblRespondentNumberingStatus.Text = string.IsNullOrWhiteSpace(ExportJob.RespondentNumbering) ? "None" : ExportJob.RespondentNumbering;
        }

        private void UpdateStdExportFileStatus(ExportStandard oStandardExport)
        {
            // The flags are turned into a masked string; when no flag is set that string is empty,
            // and the label shows "None" instead.
            lblStdExportSettingsStatus.Text = EMaskedExportFileTypes.EnumToMaskedString(oStandardExport.ExportFileTypes);
            if (lblStdExportSettingsStatus.Text == "") { lblStdExportSettingsStatus.Text = "None"; }
        }

        private void UpdateLoopExportFileStatus(ExportLoop oLoopExport)
        {
            lblLoopExportSettingsStatus.Text = ELoopExportFileType.EnumToMaskedString(oLoopExport.LoopExportFileFormat);
            if (lblLoopExportSettingsStatus.Text == "") { lblLoopExportSettingsStatus.Text = "None"; }
        }

        private void UpdateStdExportFieldStatus(ExportType oExportType)
        {
            // The label compares the number of selected fields with the total on offer. For
            // example, 30 schema columns plus 1 plus 9 analysis columns gives 40, and 12 export
            // fields display as "12/40 Fields".
            int iColumnCount = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Count + 1 + RespondentsDataTable.ActiveRespondentsDataTable.GenerateAnalysisColumnNames(false).Count;
            lblStdExportFieldsStatus.Text = string.Format("{0}/{1} Fields", oExportType.ExportFields.Count, iColumnCount);
        }

        private static void UpdateMultiExportFieldStatus(int iExportCnt, Label lblExportFieldStatus)
        {
            lblExportFieldStatus.Text = iExportCnt + " Fields";
        }

        private static void UpdateExportRecodeStatus(string strRecode, Label lblExportRecodeStatus)
        {
            lblExportRecodeStatus.Text = strRecode;
            if (lblExportRecodeStatus.Text == "") { lblExportRecodeStatus.Text = "None"; }
        }

        /// <summary>
        /// Compares the exercise's export analysis settings with a freshly created default and
        /// lists what differs. The label shows "None" when no settings exist, "Defaults" when
        /// nothing differs, and otherwise the changes joined by "; ", for example "Summed Price
        /// Rescale '2'; Missing Levels Modified". The default is indexed at the same positions, so
        /// it must have at least as many attribute entries as the saved settings.
        /// </summary>
        private void UpdateAcbcSettingsStatus(IExercise oExercise)
        {
            AcbcExercise oAcbcExercise = (AcbcExercise)oExercise;
            CAcbcExerciseAna oAnalysisSettings = oAcbcExercise.ExportSettingsAna;

            CAcbcExerciseAna oDefaultAnalysisSettings = (CAcbcExerciseAna)oExercise.CreateExerciseAna();
            if (oAnalysisSettings == null)
            {
                lblACBCExportSettingsStatus.Text = "None";
                return;
            }

            List<string> oChanges = new List<string>();

            if (oAnalysisSettings.SummedPriceRescale != oDefaultAnalysisSettings.SummedPriceRescale)
            {
                oChanges.Add("Summed Price Rescale '" + oAnalysisSettings.SummedPriceRescale + "'");
            }

            // The loop stops at the first difference, so the label adds one "Missing Levels
            // Modified" entry however many attributes differ.
            for (int i = 0; i < oAnalysisSettings.AttListAnaManager.AttListMemberAna.Count; i++)
            {
                if (oAnalysisSettings.AttListAnaManager.AttListMemberAna[i].MissingLevels != oDefaultAnalysisSettings.AttListAnaManager.AttListMemberAna[i].MissingLevels)
                {
                    oChanges.Add("Missing Levels Modified");
                    break;
                }
            }
            lblACBCExportSettingsStatus.Text = oChanges.Count > 0 ? string.Join("; ", oChanges) : "Defaults";
        }

        /// <summary>
        /// Checks the job as a whole first (name, uniqueness, at least one action, respondent
        /// numbering), then the name of the action being edited, then each action in list order.
        /// The first failure shows a warning and returns false. Only when every check passes does
        /// it return true.
        /// </summary>
        private bool Verify()
        {
            if (String.IsNullOrWhiteSpace(txtJobName.Text))
            {
                MessageBox.Show(this, "Please specify a job name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtJobName.Focus();
                return false;
            }

            string strErrorMessage;
            if (!NamingHelpers.HasValidWindowsName(txtJobName.Text, out strErrorMessage))
            {
                MessageBox.Show(this, strErrorMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtJobName.Focus();
                return false;
            }

            // The trimmed name is compared with UsedNames, while the Windows-name check above sees
            // the text untrimmed.
            if (UsedNames.Contains(txtJobName.Text.Trim()))
            {
                MessageBox.Show(this, "The job name '" + txtJobName.Text + "' is already in use. Please choose a different name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtJobName.Focus();
                return false;
            }

            if (lvExports.Items.Count == 0)
            {
                MessageBox.Show(this, "No export actions exist.  Please create at least one action.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cmdAddExport.Focus();
                return false;
            }

            // No control is focused here, because numbering is chosen through a separate dialog.
            if (string.IsNullOrWhiteSpace(ExportJob.RespondentNumbering))
            {
                MessageBox.Show(this, "Please select a respondent numbering field.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Selects only the given item while events are suppressed, then runs the selection
            // handler once. This loads that action's settings panel before the relevant control is
            // focused.
            Action<ListViewItem> SelectItem = (ListViewItem item) =>
            {
                m_bIgnoreEvents = true;
                lvExports.BeginUpdate();
                lvExports.SelectedIndices.Clear();
                item.Selected = true;
                lvExports.EndUpdate();
                m_bIgnoreEvents = false;

                lvExports_SelectedIndexChanged(null, null);
            };

            // txtExportName_TextChanged does not apply a name that another item already uses, so
            // the text box can hold a name the item does not have. This check finds that conflict
            // and reports it.
            if (lvExports.SelectedIndices.Count == 1)
            {
                string strTargetName = this.txtExportName.Text.Trim();
                ListViewItem overlappingItem = lvExports.FindItemWithText(strTargetName, false, 0, false);
                if ((overlappingItem != null) && !ReferenceEquals(lvExports.SelectedItems[0], overlappingItem))
                {
                    MessageBox.Show(this, "The action name '" + strTargetName + "' is already in use.  Please choose a different name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtExportName.Focus();
                    return false;
                }
            }

            // Actions are checked in list order, so the first one that fails is the one selected
            // and reported.
            foreach (ListViewItem item in lvExports.Items)
            {
                ExportType exportType = (ExportType)item.Tag;

                if (string.IsNullOrWhiteSpace(exportType.ExportName))
                {
                    SelectItem(item);

                    txtExportName.Focus();
                    MessageBox.Show(this, "Please specify an action name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!NamingHelpers.HasValidWindowsName(exportType.ExportName, out strErrorMessage))
                {
                    SelectItem(item);

                    txtExportName.Focus();
                    MessageBox.Show(this, strErrorMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return false;
                }

                // Only a name is checked for action types not listed here.
                switch (exportType.Type)
                {
                    case EExportJobType.Enum.RAWDATA:
                        // A value of zero means no file-format flag is set.
                        if (((ExportStandard)exportType).ExportFileTypes == 0)
                        {
                            SelectItem(item);

                            lvExports_SelectedIndexChanged(null, null);
                            MessageBox.Show(this, "Please specify at least one file format to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case EExportJobType.Enum.LOOP:
                        ExportLoop exportLoop = (ExportLoop)exportType;

                        if (string.IsNullOrWhiteSpace(exportLoop.Loop))
                        {
                            SelectItem(item);

                            cboLoopSelect.Focus();
                            MessageBox.Show(this, "Please specify a loop to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }

                        if (exportLoop.LoopExportFileFormat == ELoopExportFileType.Enum.None)
                        {
                            SelectItem(item);

                            MessageBox.Show(this, "Please specify at least one file format to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case EExportJobType.Enum.ACA:
                        if (string.IsNullOrWhiteSpace(((AcaAcdExport)exportType).ExerciseName))
                        {
                            SelectItem(item);

                            cboACAExercise.Focus();
                            MessageBox.Show(this, "Please specify an exercise to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case EExportJobType.Enum.CBC:
                        if (string.IsNullOrWhiteSpace(((CbcExport)exportType).ExerciseName))
                        {
                            SelectItem(item);

                            cboCBCExercise.Focus();
                            MessageBox.Show(this, "Please specify an exercise to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case EExportJobType.Enum.MXD:
                        if (string.IsNullOrWhiteSpace(((MaxDiffChoExport)exportType).ExerciseName))
                        {
                            SelectItem(item);

                            cboMXDExercise.Focus();
                            MessageBox.Show(this, "Please specify an exercise to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;

                    case EExportJobType.Enum.ACBC:
                        if (string.IsNullOrWhiteSpace(((AcbcChoExport)exportType).ExerciseName))
                        {
                            SelectItem(item);

                            cboACBCExercise.Focus();
                            MessageBox.Show(this, "Please specify an exercise to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        break;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Does no checking of its own. It stores the trimmed job name and replaces
        /// ExportJob.ExportTypes with the Tag objects in the list's current order.
        /// </summary>
        private void Save()
        {
            ExportJob.JobName  = this.txtJobName.Text.Trim();
            ExportJob.ExportTypes.Clear();
            ExportJob.ExportTypes.AddRange(lvExports.Items.Cast<ListViewItem>().Select(i => (ExportType)i.Tag));
        }

        /// <summary>
        /// Returns the edited map only when the dialog ends with OK; any other result gives back
        /// the map that was passed in.
        /// </summary>
        private string ShowRecordListsForm(string strRecodeMap)
        {
            using (RecodeListsForm f = new RecodeListsForm() { RecodeMap = strRecodeMap })
            {
                return f.ShowDialog(this) != DialogResult.OK ? strRecodeMap : f.RecodeMap;
            }
        }

        /// <summary>
        /// Looks up the settings row for the key; column 1 holds the set of field names that have
        /// data. It narrows the upload symbols, the schema columns and a clone of the category tree
        /// to those names, then opens the shared fields dialog. If no row is found, it shows a
        /// warning and returns without opening the dialog.
        /// </summary>
        private void ShowExportFieldsFormForMultiSelect(string strSettingsKey, Action<ExportType> oUpdateLabel)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataRow oRow = m_oLoopExerciseSettings.Rows.Find(strSettingsKey);

            if (oRow == null)
            {
                MessageBox.Show("No data exists for any of the chosen fields.\n\nPlease accumulate data for these fields to export.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            HashSet<string> oNames = oRow.Field<HashSet<string>>(1);
            List<UploadSymbol> filteredUploadSymbols = UploadSymbols.Where(u => oNames.Contains(u.Name)).ToList();
            List<DataColumn> filteredColumns = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>().Where(d => oNames.Contains(d.ColumnName)).ToList();

            // Clone the categories because we are going to modify the tree.
            TreeNode oFilteredCategories = (TreeNode)m_oCategoryTreeView.Clone();

            // Post-order visits a node after its children. A category whose children have all been
            // removed is then seen as a leaf, and it is removed as well when its Tag is null or
            // its name is not in the set.
            foreach (TreeNode oNode in oFilteredCategories.DepthFirstSearchPostOrder())
            {
                if (oNode.Nodes.Count == 0)
                {
                    // A leaf is kept only when it has a Tag and its Name is one of the field names
                    // with data.
                    if (oNode.Tag == null || !oNames.Contains(oNode.Name))
                    {
                        oNode.Remove();
                    }
                }
            }

            // pop out nodes to root to get rid of extraneous root categories that may have been left behind
            while (oFilteredCategories.Nodes.Count == 1 && oFilteredCategories.FirstNode.Nodes.Count != 0)
            {
                // Steps down while the root has exactly one child that itself has children. For
                // example, Root > A > {x, y} becomes A. The walk stops when the single child is a
                // leaf, so a lone field never becomes the root.
                oFilteredCategories = oFilteredCategories.FirstNode;
            }

            Cursor.Current = Cursors.Default;

            ShowExportFieldsForm(oUpdateLabel, filteredUploadSymbols, filteredColumns, oFilteredCategories);
        }

        private void ShowExportFieldsForm(Action<ExportType> oUpdateLabel)
        {
            ShowExportFieldsForm(oUpdateLabel, UploadSymbols, Columns.ToList(), m_oCategoryTreeView);
        }

        /// <summary>
        /// The dialog edits a clone of the selected action's ExportType, so Cancel leaves the
        /// original untouched. At least one item must be selected, because both reads of
        /// SelectedItems[0] depend on it.
        /// </summary>
        private void ShowExportFieldsForm(Action<ExportType> oUpdateLabel, IList<UploadSymbol> oUploadSymbols, List<DataColumn> oDataFields, TreeNode oTreeView)
        {
            ExportType oOriginalType = (ExportType)lvExports.SelectedItems[0].Tag;

            using (ExportFieldsForm f = new ExportFieldsForm()
            {
                UploadSymbols = oUploadSymbols,
                DataFields = oDataFields,
                DataInfo = m_oDataInfo,
                Categories = oTreeView,
                ExportType = oOriginalType.Clone()
            })
            {
                // Only Cancel counts as a refusal; any other result replaces the item's Tag with
                // the edited object and refreshes the label through the callback.
                if (f.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                var item = lvExports.SelectedItems[0];
                item.Tag = f.ExportType;

                oUpdateLabel(f.ExportType);
            }
        }

        /// <summary>
        /// Responds to a change in a field-source combo box. No selection disables the field group.
        /// A selection enables it and, unless m_bNoLoadFields is set, replaces the selected
        /// action's ExportFields with every schema column named in that key's set, in schema column
        /// order. Every combo item must be a key in m_oLoopExerciseSettings, because the row found
        /// here is used without a null check.
        /// </summary>
        private void ChangeFieldsComboBox(ComboBox cboSelect, GroupBox fraExportFields)
        {
            if (m_bIgnoreEvents) { return; }

            if (cboSelect.SelectedIndex == -1)
            {
                fraExportFields.Enabled = false;
                return;
            }

            fraExportFields.Enabled = true;

            string strKey = (string)cboSelect.SelectedItem;
            DataRow oRow = m_oLoopExerciseSettings.Rows.Find(strKey);
            HashSet<string> oNames = oRow.Field<HashSet<string>>(1);
            ExportType oExportType = (ExportType)lvExports.SelectedItems[0].Tag;

            if (!m_bNoLoadFields)
            {
                oExportType.ExportFields = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>().Where(d => oNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
            }
        }

        /// <summary>
        /// Makes the name unique by appending a counter to the original base name: "Raw", then
        /// "Raw1", then "Raw2", with no compounding such as "Raw12". The one-argument
        /// FindItemWithText matches items whose text begins with the candidate, so an existing "Raw
        /// Data" alone is enough to turn "Raw" into "Raw1".
        /// </summary>
        private void AddNewExportType(ExportType oExportType)
        {
            m_bIgnoreEvents = true;
            string strName = oExportType.ExportName;
            int sequence = 1;

            while (lvExports.FindItemWithText(strName) != null)
            {
                strName = oExportType.ExportName + sequence;
                ++sequence;
            }

            oExportType.ExportName = strName;

            // The Name is set as well so keyed lookups find the item. The subitem shows the type
            // label, and the Tag holds the object that Save later collects.
            ListViewItem item = lvExports.Items.Add(strName);
            item.Name = strName;
            item.SubItems.Add(EExportJobType.EnumToString(oExportType.Type, false));
            item.Tag = oExportType;

            lvExports.SelectedIndices.Clear(); // In a single selection list, this will suffice
            item.EnsureVisible();
            item.Selected = true;
            m_bIgnoreEvents = false;

            // Called after suppression ends, so the new item's settings panel is loaded once.
            lvExports_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Shows a modal progress form whose Action starts LoadForm on a thread-pool thread through
        /// the delegate's BeginInvoke. The completion callback calls EndInvoke to bring out any
        /// exception from LoadForm. If there is one, it shows the message on the UI thread and
        /// closes the form.
        /// </summary>
        private void ExportJobForm_Load(object sender, EventArgs e)
        {
            using (var textForm = new TextProgressForm())
            {
                // Load listview on thread to improve responsiveness of GUI
                textForm.Action = () =>
                {
                    // Start a thread to load the fields list
                    new MethodInvoker(LoadForm).BeginInvoke(r =>
                    {
                        // The AsyncResult returns the delegate that started the call, and
                        // EndInvoke must be called on that delegate.
                        var invoker = (MethodInvoker)((AsyncResult)r).AsyncDelegate;

                        try
                        {
                            // EndInvoke rethrows here any exception that LoadForm threw on the
                            // worker thread.
                            invoker.EndInvoke(r);
                        }
                        catch (Exception ex)
                        {
                            // The callback runs on a worker thread, so the message box and Close
                            // are sent to the UI thread.
                            Invoke(new MethodInvoker(() =>
                            {
                                MessageBox.Show(this, "An error occured while loading data fields:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Close();
                            }));
                        }
                    }, null);
                };

                textForm.ShowDialog(this);
            }
        }

        private void ExportJobForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Records that the form is closing, for every close reason. The close is not cancelled
            // here.
            m_bClosing = true;
        }

        /// <summary>
        /// With exactly one item selected, it enables the settings group, shows the item's name and
        /// loads its panel. With none or several selected, it clears the name, disables the group
        /// and loads an empty panel. The name is written under suppression so
        /// txtExportName_TextChanged does not write it back to the item.
        /// </summary>
        private void lvExports_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents) { return; }

            if (lvExports.SelectedIndices.Count == 1)
            {
                fraExportSettings.Enabled = true;

                ExportType oExportType = (ExportType)lvExports.SelectedItems[0].Tag;

                m_bIgnoreEvents = true;
                txtExportName.Text = oExportType.ExportName;
                m_bIgnoreEvents = false;

                LoadExportTypePanel(oExportType);
            }
            else
            {
                m_bIgnoreEvents = true;
                txtExportName.ResetText();
                m_bIgnoreEvents = false;

                fraExportSettings.Enabled = false;
                LoadExportTypePanel(null);
            }
        }

        /// <summary>
        /// Renames the selected action as the user types, updating its Text, Name and ExportName
        /// together. If another item already has the trimmed name, nothing changes: typing "Raw"
        /// while another item is named "Raw" leaves this item as it was, and Verify later reports
        /// the conflict.
        /// </summary>
        private void txtExportName_TextChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents) { return; }

            if (lvExports.SelectedIndices.Count == 1)
            {
                string strTargetName = this.txtExportName.Text.Trim();
                ListViewItem overlappingItem = lvExports.FindItemWithText(strTargetName, false, 0, false);
                if ((overlappingItem == null) || ReferenceEquals(lvExports.SelectedItems[0], overlappingItem))
                {
                    lvExports.SelectedItems[0].Text = strTargetName;
                    lvExports.SelectedItems[0].Name = strTargetName;
                    ((ExportType)lvExports.SelectedItems[0].Tag).ExportName = strTargetName;
                }
            }
        }

        /// <summary>
        /// While the filter dialog is open, a clone of the NameManager is registered in place of
        /// the original, and the dialog gets a clone of the FilterManager. OK keeps the results.
        /// Cancel unregisters the clone and registers the original again, so the earlier state
        /// returns.
        /// </summary>
        private void cmdRespondentFilter_Click(object sender, EventArgs e)
        {
            NameManager nameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            nameManager.Unregister();
            nameManager.Clone().Register();

            using (RespondentFilterForm f = new RespondentFilterForm(_dialogService, _licenseManager, FilterManager.Clone(), ExportJob.RespFilter))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    FilterManager = f.FilterManager;
                    ExportJob.RespFilter = f.RespFilter;
                    UpdateRespondentFilterStatus();
                }
                else
                {
                    // The listener returned here is the clone registered above, so that is the one
                    // unregistered.
                    GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
                    nameManager.Register();
                }

            }
        }

        /// <summary>
        /// Opens the numbering dialog with the current choice. Cancel returns before the label is
        /// refreshed; any other result stores the chosen field and updates the label.
        /// </summary>
        private void cmdRespondentNumbering_Click(object sender, EventArgs e)
        {
            using (RespondentNumberingForm f = new RespondentNumberingForm()
            {
                UploadSymbols = UploadSymbols,
                DataFields = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>().ToList(),
                DataInfo = m_oDataInfo,
                Categories = m_oCategoryTreeView,
                RespondentNumbering = ExportJob.RespondentNumbering
            })
            {
                if (f.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                ExportJob.RespondentNumbering = f.RespondentNumbering;
            }

            UpdateRespondentNumberingStatus();
        }

        /// <summary>
        /// With a single export type on the menu, that type is added directly without showing the
        /// menu. Otherwise the menu opens at the button's right edge.
        /// </summary>
        private void cmdAddExport_Click(object sender, EventArgs e)
        {
            if (mnuExportType.Items.Count == 1)
            {
                AddRawExport_Click(sender, e);
                return;
            }

            mnuExportType.Show(cmdAddExport, cmdAddExport.Width, 0);
        }

        /// <summary>
        /// Beeps when nothing is selected. The confirmation names a single item or gives the count,
        /// for example "3 selected export types?". The list only changes after OK.
        /// </summary>
        private void cmdDeleteExport_Click(object sender, EventArgs e)
        {
            if (lvExports.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            string strMessage = "Are you sure you want to delete ";

            if (lvExports.SelectedItems.Count == 1)
            {
                strMessage += "the export type '" + lvExports.SelectedItems[0].Text + "'?";
            }
            else
            {
                strMessage += lvExports.SelectedItems.Count + " selected export types?";
            }

            if (MessageBox.Show(this, strMessage, "Lighthouse Studio", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) { return; }

            m_bIgnoreEvents = true;
            Cursor.Current = Cursors.WaitCursor;
            lvExports.BeginUpdate();

            // Need to do it this way since Remove will adjust the selected items list
            while (lvExports.SelectedItems.Count > 0)
            {
                lvExports.SelectedItems[0].Remove();
            }

            lvExports.EndUpdate();
            m_bIgnoreEvents = false;

            // Removal ran with events suppressed, so the handler is called once here to clear and
            // disable the settings panel.
            lvExports_SelectedIndexChanged(null, null);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Copies the selected actions' ExportType objects to the clipboard, then removes those
        /// items the same way delete does, without asking first. It beeps and does nothing when no
        /// item is selected.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            if (lvExports.SelectedItems.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Place all to-be-deleted exports in the clipboard
            ClipboardHelpers.CopyObjectsToClipboard(lvExports.SelectedItems.Cast<ListViewItem>().Select(x => (ExportType)x.Tag), null);

            // Then remove them
            m_bIgnoreEvents = true;
            lvExports.BeginUpdate();

            while (lvExports.SelectedItems.Count > 0)
            {
                lvExports.SelectedItems[0].Remove();
            }

            lvExports.EndUpdate();
            m_bIgnoreEvents = false;

            // The panel is refreshed once after removal, because the removals happened with events
            // suppressed.
            lvExports_SelectedIndexChanged(null, null);
        }
    }
}
