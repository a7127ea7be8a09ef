/*
 * Supports the export job form: it builds per-exercise field sets for conjoint exports, collects
 * ACBC attribute data, refreshes status labels, checks the job before saving, and opens the
 * dialogs for field selection and recode lists. LoadConjointExportFields fills
 * _loopExerciseSettings with one row per exercise, holding the exercise name and a
 * case-insensitive set of field names. ShowExportFieldsFormForMultiSelect and ChangeFieldsComboBox
 * later read those rows back through Rows.Find by that name. The _ignoreEvents flag keeps
 * selection handlers quiet while code changes controls. The _noLoadFields flag keeps
 * ChangeFieldsComboBox from overwriting an export's field list when a selection is restored by
 * code rather than by the user.
 */
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using Desktop.Data.Lighthouse.Application.Core;
    using global::LighthouseStudio.Core.Abstractions;
    using Extensions;
    using BRASATEC.Extensions.Core;
    using ZaldeVia.Classes;
    using ZaldeVia.Extensions;
    using ZaldeVia.Interfaces;
    using ZaldeVia.Modules;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public partial class ExportJobForm : Form
    {
        /// <summary>
        /// Fills the exercise combo and the settings table from the same loop, so combo item i and
        /// settings row i describe exercise oMgr[i]. _ignoreEvents stays set while items are added,
        /// so combo handlers ignore the additions.
        /// </summary>
        private void LoadConjointExportFields<TExercise>(ExerciseManager<TExercise> oMgr, ComboBox cboExercise, Predicate<DataColumn> pIsConjointType)
                where TExercise : BRASATEC.ZaldeVia.Interfaces.IExercise
        {
            this._ignoreEvents = true;

            for (int i = 0; i < oMgr.Count; i++)
            {
                string strExName = oMgr[i].Name;
                cboExercise.Items.Add(strExName);
                // create data row for this exercise
                DataRow drSetting = this._loopExerciseSettings.NewRow();
                drSetting.SetField(0, strExName);
                // The prefix includes the underscore and ignores case, so exercise "CBC1" picks up
                // "cbc1_x" but not "CBC10_x"; pIsConjointType decides which of those columns
                // count.
                var lstFields = this._lighthouseProject.DataManager.Columns.Where(f => pIsConjointType(f) && f.ColumnName.StartsWith(strExName + "_", StringComparison.OrdinalIgnoreCase))
                        .Select(f => f.ColumnName).ToList();
                // find the page time variables of all pages holding this exercise's questions
                int idx = this._lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(strExName);
                // Builds one alternation of page numbers; for questions on pages 3 and 7 the
                // pattern becomes "sys_pagetime_(?:3|7)$". With no matching questions the group is
                // empty, and the pattern matches only names ending in "sys_pagetime_".
                string strRegex = "sys_pagetime_(?:";
                string strSeparator = "";
                // SortedSet lists a page that holds several of the exercise's questions only once
                // and keeps the alternation in ascending order.
                SortedSet<int> pageIndices = new SortedSet<int>();
                // GetFirstIdxWithPrefix and GetNextIdxWithPrefix return -1 when no further
                // question has the prefix, which ends the walk.
                while (idx != -1)
                {
                    pageIndices.Add(this._lighthouseProject.QuestionManager.GetPageIndex(idx));
                    idx = this._lighthouseProject.QuestionManager.GetNextIdxWithPrefix(strExName, idx);
                }

                foreach (var pageIndex in pageIndices)
                {
                    strRegex += (strSeparator + pageIndex);
                    strSeparator = "|";
                }

                strRegex += ")$";
                lstFields.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, strRegex)).Select(u => u.Name));
                // store exercise export settings
                drSetting.SetField(1, new HashSet<string>(lstFields, StringComparer.OrdinalIgnoreCase));
                this._loopExerciseSettings.Rows.Add(drSetting);
            }

            this._ignoreEvents = false;
        }

        /// <summary>
        /// A field is considered to have "missing levels" if the level list is constructed.
        /// </summary>
        private void LoadACBCSettings()
        {
            // The four dictionaries are rebuilt on each call, keyed by exercise name ignoring
            // case. Dictionary.Add in DiscoverAcbcAttributes throws if two exercises differ only
            // in case.
            _attNameListIdx = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
            _attNames = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            _missingLevels = new Dictionary<string, bool[]>(StringComparer.OrdinalIgnoreCase);
            _summedPricingAttNameIdx = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            var acbcMgr = this._lighthouseProject.AcbcManager;
            for (int i = 0; i < acbcMgr.Count; i++)
            {
                BRASATEC.ZaldeVia.Classes.AcbcExercise oExercise = acbcMgr[i];
                DiscoverAcbcAttributes(oExercise);
            }
        }


        /// <summary>
        /// Walks the parent list named by the exercise's AttributeListName and keeps only the
        /// entries flagged as attributes. The three lists stay parallel: position k in each
        /// describes the same attribute. iSummedPriceIdx is that position k, not the list index j.
        /// For example, attributes at list positions 0, 2 and 5, with the summed price at 5, give
        /// lstAttListIdx [0,2,5] and iSummedPriceIdx 2. If the list is not found, empty lists and
        /// -1 are still stored, so every exercise gets an entry.
        /// </summary>
        private void DiscoverAcbcAttributes(AcbcExercise oExercise)
        {
            List<string> lstAttNames = new List<string>();
            List<int> lstAttListIdx = new List<int>();
            List<bool> lstMissing = new List<bool>();
            int iSummedPriceIdx = -1;
            var lstAtt = this._lighthouseProject.ListManager.GetParentListByNameOrDefault(oExercise.AttributeListManager.AttributeListName);

            if (lstAtt != null)
            {
                for (int j = 0; j < lstAtt.Count; j++)
                {
                    if (oExercise.AttributeListManager.IsAttribute(j) == true)
                    {
                        lstAttNames.Add(lstAtt[j].GetInternalLabelOrDisplayText());
                        lstAttListIdx.Add(j);
                        lstMissing.Add(false); // default is not missing (for constructed lists)

                        if (oExercise.AttributeListManager.Attributes[j].AttributeType == AcbcAttributeType.SummedPrice)
                        {
                            iSummedPriceIdx = lstAttNames.Count - 1;
                        }
                        else
                        {
                            // This a constructed conjoint attribute
                            var strLevListName = oExercise.AttributeListManager.Attributes[j].LevelListName;
                            // The level list is matched by exact, case-sensitive name, unlike the
                            // case-insensitive dictionaries keyed by exercise name.
                            var lstLevel = this._lighthouseProject.ListManager.FirstOrDefault(x => x.Name == strLevListName);
                            if (lstLevel != null && lstLevel.ListType == QListType.Constructed)
                            {
                                lstMissing[lstMissing.Count - 1] = true;    // if a constructed list, default is "yes missing level".
                            }
                        }
                    }
                }
            }

            // Remember attribute names for this exercise
            this._attNameListIdx.Add(oExercise.Name, lstAttListIdx);
            this._attNames.Add(oExercise.Name, lstAttNames);
            this._missingLevels.Add(oExercise.Name, lstMissing.ToArray());
            this._summedPricingAttNameIdx.Add(oExercise.Name, iSummedPriceIdx);
        }

        /// <summary>
        /// Sets the selection while events are suppressed, then runs the handler once directly. An
        /// empty strItem clears the selection instead of looking for an item.
        /// </summary>
        private void UpdateMultiComboBox(string strItem, ComboBox cboSelect, Action<object, EventArgs> oSelectedIndexChanged)
        {
            this._ignoreEvents = true;

            if (strItem == "")
            {
                cboSelect.SelectedIndex = -1;
            }
            else
            {
                cboSelect.SelectedItem = strItem;
            }

            // _ignoreEvents has to be false again before the handler runs, or ChangeFieldsComboBox
            // would return at once. _noLoadFields makes that call refresh the panel without
            // replacing the export's saved ExportFields.
            this._ignoreEvents = false;
            this._noLoadFields = true;
            oSelectedIndexChanged(null, null);
            this._noLoadFields = false;
        }

        private void UpdateRespondentFilterStatus()
        {
            // An empty filter means every respondent is exported. The tooltip shows the filter
            // logic in readable form either way.
            this.lblRespondentFilterStatus.Text = this.ExportJob.RespFilter.Count == 0 ? "All Respondents" : "Filtered";
            this.ToolTipMain.SetToolTip(this.lblRespondentFilterStatus, FilterManager.FilterLogicToUserFriendly(this.ExportJob.RespFilter));
        }

        private void UpdateRespondentNumberingStatus()
        {
            this.lblRespondentNumberingStatus.Text = String.IsNullOrWhiteSpace(this.ExportJob.RespondentNumbering) ? "None" : this.ExportJob.RespondentNumbering;
        }

        private void UpdateStdExportFileStatus(ExportStandard oStandardExport)
        {
            // ToExtensions gives an empty string when no file type flag is set, and the label then
            // shows "None".
            this.lblStdExportSettingsStatus.Text = oStandardExport.ExportFileTypes.ToExtensions();
            if (this.lblStdExportSettingsStatus.Text == "")
            {
                this.lblStdExportSettingsStatus.Text = "None";
            }
        }

        private void UpdateLoopExportFileStatus(ExportLoop oLoopExport)
        {
            this.lblLoopExportSettingsStatus.Text = oLoopExport.LoopExportFileFormat.ToStatusString();
            if (this.lblLoopExportSettingsStatus.Text == "")
            {
                this.lblLoopExportSettingsStatus.Text = "None";
            }
        }

        private void UpdateStdExportFieldStatus(ExportType oExportType)
        {
            // # data fields + 1 for respondent numbering + # of generated analysis columns enabled.
            int iMaxExportFields = this._lighthouseProject.DataManager.ColumnCount + 1 + this._lighthouseProject.DataManager.GenerateAnalysisColumnNames(false).Count;
            this.lblStdExportFieldsStatus.Text = string.Format("{0}/{1} Fields", oExportType.ExportFields.Count, iMaxExportFields);
        }

        private static void UpdateMultiExportFieldStatus(int iExportCnt, Label lblExportFieldStatus)
        {
            lblExportFieldStatus.Text = iExportCnt.ToString() + " Fields";
        }

        private static void UpdateExportRecodeStatus(string strRecode, Label lblExportRecodeStatus)
        {
            lblExportRecodeStatus.Text = strRecode;
            if (lblExportRecodeStatus.Text == "")
            {
                lblExportRecodeStatus.Text = "None";
            }
        }

        /// <summary>
        /// Compares the exercise's saved ACBC export settings with a freshly created default
        /// analysis model and lists only what differs. The casts require oExercise to be an ACBC
        /// exercise. Missing settings show "None", and no differences show "Defaults".
        /// </summary>
        private void UpdateAcbcSettingsStatus(IExercise oExercise)
        {
            var oExportSettings = ((AcbcExercise)oExercise).ExportSettingsAna;
            var oDefaultSettings = (AcbcExerciseAnalysisModel)oExercise.CreateAnalysisModel();
            if (oExportSettings == null)
            {
                this.lblACBCExportSettingsStatus.Text = "None";
                return;
            }

            var oLabels = new List<string>();
            if (oExportSettings.SummedPriceRescale != oDefaultSettings.SummedPriceRescale)
            {
                oLabels.Add("Summed Price Rescale '" + oExportSettings.SummedPriceRescale.ToString() + "'");
            }

            // When the attribute counts differ, the saved list is refilled from the defaults. This
            // changes the exercise's stored settings, not just the label, and leaves both lists
            // the same length so the indexed loop below stays in range.
            if (oExportSettings.AnalysisAttributeListManager.AttributeList.Count != oDefaultSettings.AnalysisAttributeListManager.AttributeList.Count)
            {
                // Rebuild the attribute list using the default settings
                oExportSettings.AnalysisAttributeListManager.AttributeList.Clear();

                foreach (var o in oDefaultSettings.AnalysisAttributeListManager.AttributeList)
                {
                    oExportSettings.AnalysisAttributeListManager.AttributeList.Add(o);
                }
            }

            // One modified attribute is enough: break stops after the first difference, so
            // "Missing Levels Modified" appears at most once.
            for (int i = 0; i < oExportSettings.AnalysisAttributeListManager.AttributeList.Count; i++)
            {
                if (oExportSettings.AnalysisAttributeListManager.AttributeList[i].MissingLevels != oDefaultSettings.AnalysisAttributeListManager.AttributeList[i].MissingLevels)
                {
                    oLabels.Add("Missing Levels Modified");
                    break;
                }
            }

            this.lblACBCExportSettingsStatus.Text = oLabels.Count > 0 ? string.Join("; ", oLabels) : "Defaults";
        }

        /// <summary>
        /// Builds the MaxDiff status as parts joined by "; ", for example "Anchoring: Indirect;
        /// Missing Treatment: ...". Missing settings clear the label rather than showing "None".
        /// </summary>
        private void UpdateMxdSettingsStatus(IExercise exercise, bool isConstructedList)
        {
            var exportSettings = ((MaxDiffExercise)exercise).ExportSettings;
            if (exportSettings == null)
            {
                this.lblMXDExportSettingsStatus.Text = "";
                return;
            }

            var lblParts = new List<string>();  // list of strings that compose the information string

            var anchorSettings = new StringBuilder();
            anchorSettings.Append("Anchoring");
            // Each flag combination maps to one word: both flags give "Both", one flag gives
            // "Indirect" or "Direct", and neither gives "None".
            if (exportSettings.AnchorSettings.UseIndirect || exportSettings.AnchorSettings.UseDirectLogic)
            {
                anchorSettings.Append(": ");
                if (exportSettings.AnchorSettings.UseIndirect && exportSettings.AnchorSettings.UseDirectLogic)
                {
                    anchorSettings.Append("Both");
                }
                else if (exportSettings.AnchorSettings.UseIndirect)
                {
                    anchorSettings.Append("Indirect");
                }
                else if (exportSettings.AnchorSettings.UseDirectLogic)
                {
                    anchorSettings.Append("Direct");
                }
            }
            else
            {
                anchorSettings.Append(": None");
            }
            lblParts.Add(anchorSettings.ToString());

            // The missing-treatment part is shown only for constructed lists, which are the only
            // case where items can be missing for a respondent.
            if (isConstructedList)
            {
                var currentMissingItemReason = exportSettings.MissingItemSettings.GlobalMissingReason;
                var reasonText = $"Missing Treatment: {currentMissingItemReason.ToDescription()}";
                lblParts.Add(reasonText);
            }

            this.lblMXDExportSettingsStatus.Text = lblParts.Count > 0 ? string.Join("; ", lblParts) : "Defaults";
        }

        /// <summary>
        /// Checks run in a fixed order: first job name, validity, uniqueness, at least one export
        /// and respondent numbering, then each export file. The first failure shows a message,
        /// moves focus to the control to fix and returns false. True means Save can be called.
        /// </summary>
        private bool Verify()
        {
            // Select the given item in the list.
            void SelectItem(ListViewItem item)
            {
                // Selects the item while events are suppressed and redraw is batched, then runs
                // the selection handler once, so the detail panel shows the failing export before
                // its control gets focus.
                this._ignoreEvents = true;
                this.lvExports.BeginUpdate();
                this.lvExports.SelectedIndices.Clear();
                item.Selected = true;
                this.lvExports.EndUpdate();
                this._ignoreEvents = false;

                this.Exports_SelectedIndexChanged(null, null);
            }

            // Check job settings

            // make sure job has a name, name has valid characters and is not a duplicate
            if (string.IsNullOrWhiteSpace(this.txtJobName.Text))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an export name.", "Lighthouse Studio");
                this.txtJobName.Focus();
                return false;
            }

            if (this.txtJobName.Text.HasValidWindowsName(out var oJobNameError) == false)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(oJobNameError, "Lighthouse Studio");
                this.txtJobName.Focus();
                return false;
            }

            // The typed name is trimmed before the lookup, so leading or trailing spaces do not
            // hide a clash with an existing job name.
            if (this.UsedNames.Contains(this.txtJobName.Text.Trim()))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The name '" + this.txtJobName.Text + "' is already in use. Please choose a different name.", "Lighthouse Studio");
                this.txtJobName.Focus();
                return false;
            }

            if (this.lvExports.Items.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("No export files exist.  Please create at least one file.", "Lighthouse Studio");
                this.cmdAddExport.Focus();
                return false;
            }

            if (String.IsNullOrWhiteSpace(this.ExportJob.RespondentNumbering))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a respondent numbering field.", "Lighthouse Studio");
                return false;
            }

            // Check export files.

            // Check export name for duplicates
            if (this.lvExports.SelectedIndices.Count == 1)
            {
                var strExportName = this.txtExportName.Text.Trim();
                var oDupItem = this.lvExports.FindItemWithText(strExportName, false, 0, false);
                if (oDupItem != null && (oDupItem != this.lvExports.SelectedItems[0]))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The name '" + strExportName + "' is already in use.  Please choose a different name.", "Lighthouse Studio");
                    this.txtExportName.Focus();
                    return false;
                }
            }

            // Every export is checked through the ExportType in its Tag, in list order, so the
            // first invalid export is the one selected and reported.
            foreach (ListViewItem oItem in this.lvExports.Items)
            {
                var oExportType = (ExportType)oItem.Tag;

                if (string.IsNullOrWhiteSpace(oExportType.ExportName))
                {
                    SelectItem(oItem);
                    this.txtExportName.Focus();
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify a file name.", "Lighthouse Studio");
                    return false;
                }

                if (oExportType.ExportName.HasValidWindowsName(out var oFileNameError) == false)
                {
                    SelectItem(oItem);
                    this.txtExportName.Focus();
                    LighthouseApplicationSingleton.Instance.DialogService.Present(oFileNameError, "Lighthouse Studio");
                    return false;
                }

                switch (oExportType.Type)
                {
                    case ExportJobType.RawData:
                        // ExportFileTypes is a flag set, and 0 means no format was chosen.
                        if (((ExportStandard)oExportType).ExportFileTypes == 0)
                        {
                            SelectItem(oItem);
                            this.Exports_SelectedIndexChanged(null, null);
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify at least one file format to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    case ExportJobType.Loop:
                        ExportLoop oLoopExport = (ExportLoop)oExportType;
                        if (string.IsNullOrWhiteSpace(oLoopExport.Loop))
                        {
                            SelectItem(oItem);
                            this.cboLoopSelect.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify a loop to export.", "Lighthouse Studio");
                            return false;
                        }
                        if (oLoopExport.LoopExportFileFormat == BRASATEC.ZaldeVia.Modules.LoopExportFileTypes.None)
                        {
                            SelectItem(oItem);
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify at least one file format to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    case ExportJobType.Aca:
                        if (string.IsNullOrWhiteSpace(((AcaAcdExport)oExportType).ExerciseName))
                        {
                            SelectItem(oItem);
                            this.cboACAExercise.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an exercise to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    case ExportJobType.Cbc:
                        if (string.IsNullOrWhiteSpace(((CbcExport)oExportType).ExerciseName))
                        {
                            SelectItem(oItem);
                            this.cboCBCExercise.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an exercise to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    // Both MaxDiff export kinds share cboMXDExercise, so either failure focuses
                    // the same combo.
                    case ExportJobType.MaxDiffCho:
                        if (string.IsNullOrWhiteSpace(((MaxDiffChoExport)oExportType).ExerciseName))
                        {
                            SelectItem(oItem);
                            this.cboMXDExercise.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an exercise to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    case ExportJobType.MaxDiffCsv:
                        if (string.IsNullOrWhiteSpace(((MaxDiffCsvExport)oExportType).ExerciseName))
                        {
                            SelectItem(oItem);
                            this.cboMXDExercise.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an exercise to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                    case ExportJobType.Acbc:
                        if (string.IsNullOrWhiteSpace(((AcbcChoExport)oExportType).ExerciseName))
                        {
                            SelectItem(oItem);
                            this.cboACBCExercise.Focus();
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an exercise to export.", "Lighthouse Studio");
                            return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the job's export list from the list view Tags in display order, so the saved
        /// order matches the order shown. JobName is trimmed the same way Verify checked it.
        /// </summary>
        private void Save()
        {
            this.ExportJob.JobName = this.txtJobName.Text.Trim();
            this.ExportJob.ExportTypes.Clear();
            this.ExportJob.ExportTypes.AddRange(this.lvExports.Items.Cast<ListViewItem>().Select(i => (ExportType)i.Tag));
        }

        /// <summary>
        /// The recode dialog edits a clone of the project. Only on OK is the live project updated
        /// from the clone and the new map returned. On cancel the project is untouched and the map
        /// passed in is returned.
        /// </summary>
        private String ShowRecordListsForm(String recodeMap)
        {
            var recordListForm = new RecodeListsForm();
            var lighthouseProjectClone = this._lighthouseProject.Clone();
            recordListForm.Initialize(lighthouseProjectClone, recodeMap);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(recordListForm, true) == true)
            {
                this._lighthouseProject.UpdateFromClone(lighthouseProjectClone, true);
                return recordListForm.RecodeMap;
            }
            return recodeMap;
        }

        /// <summary>
        /// Narrows the field dialog to the set stored for strSettingsKey. Upload symbols and data
        /// columns are filtered by name, and a clone of the category tree is pruned so the shared
        /// tree is not changed.
        /// </summary>
        private void ShowExportFieldsFormForMultiSelect(String strSettingsKey, Action<ExportType> oUpdateLabel)
        {
            Cursor.Current = Cursors.WaitCursor;

            DataRow oSetting = this._loopExerciseSettings.Rows.Find(strSettingsKey);
            if (oSetting == null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("No data exists for any of the chosen fields.\n\nPlease accumulate data for these fields to export.", "Lighthouse Studio");
                return;
            }
            var oFilteredLvNames = oSetting.Field<HashSet<string>>(1);
            var oFilteredUploadSymbols = UploadSymbols.Where(u => oFilteredLvNames.Contains(u.Name)).ToList();
            var oFilteredDataColumns = _lighthouseProject.DataManager.Columns.Where(d => oFilteredLvNames.Contains(d.ColumnName)).ToList();
            TreeNode oFilteredCategories = (TreeNode)this._categoryTreeView.Clone();
            // Post-order visits children before parents, so a category whose fields were all
            // removed becomes a leaf by the time it is visited and is removed in the same pass.
            // Leaves with a null Tag are empty categories.
            foreach (TreeNode node in oFilteredCategories.DepthFirstSearchPostOrder())
            {
                if (node.Nodes.Count == 0)
                {
                    if (node.Tag == null || !oFilteredLvNames.Contains(node.Name))
                    { // remove field nodes that aren't in the list and remove leaf category nodes that don't contain any fields.  Don't remove nodes that contain nested categories.
                        node.Remove();
                    }
                }
            }

            // collapse nested categories with only one child into one line in the tree.
            while (oFilteredCategories.Nodes.Count == 1 && oFilteredCategories.FirstNode.Nodes.Count != 0)
            {
                oFilteredCategories = oFilteredCategories.FirstNode;
            }

            Cursor.Current = Cursors.Default;
            ShowExportFieldsForm(oUpdateLabel, oFilteredUploadSymbols, oFilteredDataColumns, oFilteredCategories);
        }

        /// <summary>
        /// Opens the dialog with every upload symbol, column and category, with no exercise filter.
        /// </summary>
        private void ShowExportFieldsForm(Action<ExportType> oUpdateLabel)
        {
            ShowExportFieldsForm(oUpdateLabel, UploadSymbols, this._columns.ToList(), this._categoryTreeView);
        }

        /// <summary>
        /// Needs a selected export. The dialog edits a clone of its ExportType; only on OK does the
        /// clone replace the item's Tag and oUpdateLabel refresh the status. Cancel leaves the
        /// original untouched.
        /// </summary>
        private void ShowExportFieldsForm(Action<ExportType> oUpdateLabel, IList<UploadSymbol> oUploadSymbols, List<DataColumn> oDataFields, TreeNode oTreeView)
        {
            ExportType oExportType = (ExportType)this.lvExports.SelectedItems[0].Tag;

            using (var exportFieldsForm = new ExportFieldsForm(_lighthouseProject.DataManager))
            {
                exportFieldsForm.UploadSymbols = oUploadSymbols;
                exportFieldsForm.DataFields = oDataFields;
                exportFieldsForm.DataInfo = _dataInfo;
                exportFieldsForm.Categories = oTreeView;
                exportFieldsForm.ExportType = oExportType.Clone();

                if (LighthouseApplicationSingleton.Instance.DialogService.Show(exportFieldsForm, true) == true)
                {
                    this.lvExports.SelectedItems[0].Tag = exportFieldsForm.ExportType;
                    oUpdateLabel(exportFieldsForm.ExportType);
                }
            }
        }

        private void ChangeFieldsComboBox(ComboBox cboSelect, GroupBox fraExportFields)
        {
            if (this._ignoreEvents)
            {
                return;
            }

            // With no selection the field group is disabled; a selection enables it and loads that
            // exercise's settings row by name.
            if (cboSelect.SelectedIndex == -1)
            {
                fraExportFields.Enabled = false;
            }
            else
            {
                fraExportFields.Enabled = true;
                var strSelectedName = (String)cboSelect.SelectedItem;
                DataRow oSetting = this._loopExerciseSettings.Rows.Find(strSelectedName);
                var oNames = oSetting.Field<HashSet<string>>(1);
                ExportType oExportType = (ExportType)this.lvExports.SelectedItems[0].Tag;
                // Only data columns in the set become ExportFields, in DataManager column order.
                // Upload symbols such as page times count only if a column has the same name. When
                // restored by UpdateMultiComboBox, the existing field list is kept.
                if (this._noLoadFields == false)
                {
                    oExportType.ExportFields = this._lighthouseProject.DataManager.Columns.Where(d => oNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                }
            }
        }

        /// <summary>
        /// Adds the export to the list view under a unique name and selects it. The selection is
        /// made with events suppressed, and the handler then runs once explicitly, so the panel
        /// loads the new export exactly once.
        /// </summary>
        private void AddNewExportType(ExportType oExportType)
        {
            this._ignoreEvents = true;

            var strBase = oExportType.ExportName;
            var i = 1;

            // This FindItemWithText overload matches items that begin with the text. So with
            // "Data" and "Data1" present, "Data" is taken, "Data1" is tried, then "Data2" is used,
            // as long as no item begins with "Data2". The counter always appends to the original
            // name, never to the previous attempt.
            while (this.lvExports.FindItemWithText(strBase) != null)
            {
                strBase = oExportType.ExportName + i.ToString();
                i++;
            }

            oExportType.ExportName = strBase;

            var oNewItem = this.lvExports.Items.Add(strBase);
            // Name, text and ExportName are set to the same string, and Tag holds the ExportType
            // that Verify and Save read back.
            oNewItem.Name = strBase;
            oNewItem.SubItems.Add(oExportType.Type.ToDetailsString(false));
            oNewItem.Tag = oExportType;

            this.lvExports.SelectedIndices.Clear();
            oNewItem.EnsureVisible();
            oNewItem.Selected = true;

            this._ignoreEvents = false;

            this.Exports_SelectedIndexChanged(null, null);
        }
    }
}
