/*
 * Event handlers for a form that edits a list of export definitions shown in lvExports, where each
 * item's Tag holds the ExportType object being edited. Add buttons create exports with default
 * settings and names, and copy and paste move exports through the clipboard, renaming pasted ones
 * whose names already exist. Sub-dialogs edit a clone of the selected export, and the clone
 * replaces the item's Tag only when the dialog is accepted. Combo boxes and radio buttons write
 * their choice straight into the selected export, and most handlers read
 * lvExports.SelectedItems[0], so they need at least one item selected. Paste sets m_bIgnoreEvents
 * while inserting items, and the ACBC exercise combo handler stops early while that flag is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BRASATEC.ZaldeVia.Classes;

    public partial class ExportJobForm : Form
    {
        //Copy button copies the selected exports to the clipboard
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            //Check for no selectin
            if (lvExports.SelectedItems.Count == 0)
            {
                // With nothing selected, beep and leave the clipboard unchanged.
                SystemSounds.Beep.Play();
                return;
            }

            // The export objects come from each selected item's Tag, in the order of
            // SelectedItems.
            ClipboardHelpers.CopyObjectsToClipboard(lvExports.SelectedItems.Cast<ListViewItem>().Select(x => (ExportType)x.Tag));
        }

        /// <summary>
        /// Pastes exports after the last selected item, or at the end when nothing is selected, and
        /// leaves only the pasted items selected.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            //Get the exports to paste
            List<ExportType> CopyExports = ClipboardHelpers.GetObjectsFromClipboard<ExportType>(xml =>
            {
                // Maps each clipboard XML element name to a new instance of the matching export
                // type; unknown names give default(ExportType).
                switch (xml.Name.ToString())
                {
                    case "cexportstandard":
                        return new ExportStandard();
                    case "cexportloop":
                        return new ExportLoop();
                    case "cexportopenend":
                        return new ExportOpenEnd();
                    case "cacaacdexport":
                        return new AcaAcdExport();
                    case "cmaxdiffchoexport":
                        return new MaxDiffChoExport();
                    case "ccbcchoexport":
                        // CBC exports are the only type built with the license manager, as in
                        // AddCBCExport_Click.
                        return new CbcExport(_licenseManager);
                    case "cacbcchoexport":
                        return new AcbcChoExport();
                    default:
                        return default(ExportType);
                }
            });

            // Nothing to paste: beep and put back the default cursor, since the wait cursor was
            // set above.
            if (CopyExports.Count == 0)
            {
                SystemSounds.Beep.Play();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                return;
            }

            // Insertion point is one past the last entry of SelectedIndices; for example, with
            // entries {1, 3} pasting starts at 4, and with 5 items and none selected it starts at
            // 5, appending.
            int iIndex = lvExports.SelectedIndices.Count == 0
                ? lvExports.Items.Count
                : lvExports.SelectedIndices[lvExports.SelectedIndices.Count - 1] + 1;

            // Clearing the old selection means only the items inserted below end up selected.
            lvExports.SelectedIndices.Clear();
            lvExports.BeginUpdate();
            // Handlers that check this flag, such as the ACBC exercise combo, skip their work
            // while items are inserted and selected.
            m_bIgnoreEvents = true;

            //we need a complete set of references before changing anything because we rename rather than reject duplicate names
            HashSet<string> newNames = new HashSet<string>(lvExports.Items.Cast<ListViewItem>().Select(x => ((ExportType)x.Tag).ExportName), StringComparer.OrdinalIgnoreCase);

            foreach (ExportType ex in CopyExports)
            {
                // Each new name is added to the set straight away, so two pasted exports with the
                // same name can't both receive the same mangled name.
                ex.ExportName = NamingHelpers.MangleName(ex.ExportName, newNames);
                newNames.Add(ex.ExportName);

                // iIndex grows by one per item, so the pasted exports stay together in their
                // clipboard order.
                ListViewItem item = lvExports.Items.Insert(iIndex, ex.ExportName);

                item.Name = ex.ExportName;
                // The second column shows the export's type as text.
                item.SubItems.Add(EExportJobType.EnumToString(ex.Type));
                item.Tag = ex;
                item.Selected = true;
                item.EnsureVisible();

                iIndex++;
            }

            // Redraw resumes before the flag is cleared, so the flag covers every selection change
            // made during insertion.
            lvExports.EndUpdate();
            m_bIgnoreEvents = false;

            //refresh the form for the added export
            if (lvExports.SelectedIndices.Count == 1)
            {
                // Runs only when exactly one export was pasted, passing null sender and arguments;
                // with several pasted items selected it is not called.
                lvExports_SelectedIndexChanged(null, null);
            }

            // Restores the cursor on the success path too.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// A failed Verify keeps the form open with nothing saved; otherwise Save runs before
        /// DialogResult is set, which closes a modal form.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
                return;

            Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The raw export is CSV and takes every column of the active respondent schema except the
        /// ExportJob.RespondentNumbering column.
        /// </summary>
        private void AddRawExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new ExportStandard
            {
                ExportFileTypes = EMaskedExportFileTypes.Enum.CSV,
                ExportFields = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
                    .Where(c => c.ColumnName != ExportJob.RespondentNumbering)
                    .Select(c => c.ColumnName).ToList(),
                ExportName = "RawExport"
            });
        }

        /// <summary>
        /// Both loop file layouts are combined as flags, so a new loop export produces both.
        /// </summary>
        private void AddLoopExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new ExportLoop
            {
                LoopExportFileFormat = ELoopExportFileType.Enum.ALL_ONE_LINE | ELoopExportFileType.Enum.ONE_LINE_PER_LOOP,
                ExportName = "LoopExport"
            });
        }

        /// <summary>
        /// Preselects the schema columns whose names are in the set in column 1 of the settings row
        /// keyed by m_strOpenEndKey, keeping schema order; that row must exist.
        /// </summary>
        private void AddOpenEndExport_Click(object sender, EventArgs e)
        {
            var row = m_oLoopExerciseSettings.Rows.Find(m_strOpenEndKey);
            HashSet<string> names = row.Field<HashSet<string>>(1);

            AddNewExportType(new ExportOpenEnd
            {
                ExportFields = RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
                    .Where(d => names.Contains(d.ColumnName))
                    .Select(d => d.ColumnName).ToList(),
                ExportName = "OpenEndExport"
            });
        }

        /// <summary>
        /// ACA, ACBC, CBC and MaxDiff exports start with only a default name; their exercise is
        /// chosen later through the combo boxes.
        /// </summary>
        private void AddACAExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new AcaAcdExport
            {
                ExportName = "ACAExport"
            });
        }

        private void AddACBCExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new AcbcChoExport
            {
                ExportName = "ACBCExport"
            });
        }

        private void AddCBCExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new CbcExport(_licenseManager)
            {
                ExportName = "CBCExport"
            });
        }

        private void AddMaxDiffExport_Click(object sender, EventArgs e)
        {
            AddNewExportType(new MaxDiffChoExport
            {
                ExportName = "MaxDiffExport"
            });
        }

        /// <summary>
        /// Recode handlers pass the current map to ShowRecordListsForm, store whatever it returns
        /// and refresh the status label; the selected export must be of the cast type.
        /// </summary>
        private void cmdStdExportRecode_Click(object sender, EventArgs e)
        {
            ExportStandard export = (ExportStandard)lvExports.SelectedItems[0].Tag;
            export.RecodeMap = ShowRecordListsForm(export.RecodeMap);
            UpdateExportRecodeStatus(export.RecodeMap, lblStdExportRecodeStatus);
        }

        /// <summary>
        /// Same recode flow for a loop export.
        /// </summary>
        private void cmdLoopExportRecode_Click(object sender, EventArgs e)
        {
            ExportLoop export = (ExportLoop)lvExports.SelectedItems[0].Tag;
            export.RecodeMap = ShowRecordListsForm(export.RecodeMap);
            UpdateExportRecodeStatus(export.RecodeMap, lblLoopExportRecodeStatus);
        }

        /// <summary>
        /// Same recode flow for an open-end export.
        /// </summary>
        private void cmdOEExportRecode_Click(object sender, EventArgs e)
        {
            ExportOpenEnd export = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
            export.RecodeMap = ShowRecordListsForm(export.RecodeMap);
            UpdateExportRecodeStatus(export.RecodeMap, lblOEExportRecodeStatus);
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel leaves the original export untouched; on acceptance
        /// the clone replaces the Tag object rather than copying into it.
        /// </summary>
        private void cmdStdExportSettings_Click(object sender, EventArgs e)
        {
            ExportStandard export = (ExportStandard)lvExports.SelectedItems[0].Tag;

            using (StandardExportFilesForm fForm = new StandardExportFilesForm { ExportStandard = (ExportStandard)export.Clone() })
            {
                if (fForm.ShowDialog() == DialogResult.Cancel)
                    return;

                lvExports.SelectedItems[0].Tag = fForm.ExportStandard;
                UpdateStdExportFileStatus(fForm.ExportStandard);
            }
        }

        private void cmdStdExportFields_Click(object sender, EventArgs e)
        {
            // The status-update method is passed as the callback used after the fields dialog.
            ShowExportFieldsForm(UpdateStdExportFieldStatus);
        }

        private void cmdLoopExportSettings_Click(object sender, EventArgs e)
        {
            // The registered NameManager listener is swapped for a clone while the dialog runs, so
            // the dialog works against the clone.
            var nmSaved = (NameManager)GlobalVariablesSingleton.EventManager.GetListener(nameof(NameManager));
            nmSaved.Unregister(); //unregister the studio version
            nmSaved.Clone().Register(); //register a clone out here, where disposing it won't remove the real one

            ExportLoop export = (ExportLoop)lvExports.SelectedItems[0].Tag;

            // FilterManager is cloned as well, so cancelling also discards filter changes.
            using (LoopExportFilesForm fForm = new LoopExportFilesForm(_dialogService, _licenseManager) { ExportLoop = (ExportLoop)export.Clone(), FilterManager = FilterManager.Clone() })
            {
                // On OK the clone stays registered and the dialog's filter manager and export are
                // kept; the return still disposes the form through using.
                if (fForm.ShowDialog() == DialogResult.OK)
                {
                    FilterManager = fForm.FilterManager;
                    lvExports.SelectedItems[0].Tag = fForm.ExportLoop;
                    UpdateLoopExportFileStatus(fForm.ExportLoop);
                    return;
                }
                // On any other result, whatever NameManager listener is registered now is removed
                // and the saved one is registered again.
                GlobalVariablesSingleton.EventManager.GetListener(nameof(NameManager)).Unregister();
                nmSaved.Register();
            }
        }

        private void cmdLoopExportFields_Click(object sender, EventArgs e)
        {
            // The selected loop name is the key for the fields dialog.
            string strCriteria = (string)cboLoopSelect.SelectedItem;

            ShowExportFieldsFormForMultiSelect(strCriteria, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblLoopExportFieldsStatus);
            });
        }

        private void cmdOEExportFields_Click(object sender, EventArgs e)
        {
            // Open-end fields use m_strOpenEndKey as the key instead of a combo selection.
            ShowExportFieldsFormForMultiSelect(m_strOpenEndKey, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblOEExportFieldsStatus);
            });
        }

        /// <summary>
        /// Sets the flag whenever this button's checked state changes, whether it became checked or
        /// unchecked.
        /// </summary>
        private void optOEByQuestion_CheckedChanged(object sender, EventArgs e)
        {
            ExportOpenEnd export = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
            export.WriteByRespondent = false;
        }

        /// <summary>
        /// Same as optOEByQuestion_CheckedChanged, setting the flag to true.
        /// </summary>
        private void optOEByRespondent_CheckedChanged(object sender, EventArgs e)
        {
            ExportOpenEnd export = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
            export.WriteByRespondent = true;
        }

        private void cmdAcaExportFields_Click(object sender, EventArgs e)
        {
            string strCriteria = (string)cboACAExercise.SelectedItem;

            ShowExportFieldsFormForMultiSelect(strCriteria, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblACAExportFieldsStatus);
            });
        }

        private void cmdMXDExportFields_Click(object sender, EventArgs e)
        {
            string strCriteria = (string)cboMXDExercise.SelectedItem;

            ShowExportFieldsFormForMultiSelect(strCriteria, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblMXDExportFieldsStatus);
            });
        }

        private void cmdCBCExportFields_Click(object sender, EventArgs e)
        {
            string exerciseName = (string)cboCBCExercise.SelectedItem;

            ShowExportFieldsFormForMultiSelect(exerciseName, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblCBCExportFieldsStatus);
            });
        }

        private void cmdACBCExportFields_Click(object sender, EventArgs e)
        {
            string exerciseName = (string)cboACBCExercise.SelectedItem;

            ShowExportFieldsFormForMultiSelect(exerciseName, ex =>
            {
                UpdateMultiExportFieldStatus(ex.ExportFields.Count, lblACBCExportFieldsStatus);
            });
        }

        /// <summary>
        /// ChangeFieldsComboBox always runs; index -1 means no loop selected, and then the export
        /// is left unchanged.
        /// </summary>
        private void cboLoopSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFieldsComboBox(cboLoopSelect, fraLoopExportFields);

            if (cboLoopSelect.SelectedIndex != -1)
            {
                ((ExportLoop)lvExports.SelectedItems[0].Tag).Loop = (string)cboLoopSelect.SelectedItem;
                UpdateMultiExportFieldStatus(((ExportLoop)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblLoopExportFieldsStatus);
            }
        }

        private void cboACAExercise_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFieldsComboBox(cboACAExercise, fraACAExportFields);

            if (cboACAExercise.SelectedIndex != -1)
            {
                ((AcaAcdExport)lvExports.SelectedItems[0].Tag).ExerciseName = (string)cboACAExercise.SelectedItem;
                UpdateMultiExportFieldStatus(((AcaAcdExport)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblACAExportFieldsStatus);
            }
        }

        private void cboMXDExercise_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFieldsComboBox(cboMXDExercise, fraMXDExportFields);

            if (cboMXDExercise.SelectedIndex != -1)
            {
                ((MaxDiffChoExport)lvExports.SelectedItems[0].Tag).ExerciseName = (string)cboMXDExercise.SelectedItem;
                UpdateMultiExportFieldStatus(((MaxDiffChoExport)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblMXDExportFieldsStatus);
            }
        }

        private void cboCBCExercise_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFieldsComboBox(cboCBCExercise, fraCBCExportFields);

            // The file-type options are disabled first, so they stay disabled when no exercise is
            // selected.
            optCBCSingleCSV.Enabled = false;
            optCBCDualCSV.Enabled = false;
            optCBCChoChs.Enabled = false;

            if (cboCBCExercise.SelectedIndex != -1)
            {
                CbcExport oCBCExport = (CbcExport)lvExports.SelectedItems[0].Tag;
                oCBCExport.ExerciseName = (string)cboCBCExercise.SelectedItem;
                // The stored file type is shown on the radio buttons before they are enabled.
                CBCExportTypeToControl(oCBCExport);

                CbcExercise oCBCExercise = GlobalVariablesSingleton.Study.CbcManager.ExerciseByName((string)cboCBCExercise.SelectedItem);
                // Single CSV is unavailable when the exercise's none option is dual response, and
                // CHO/CHS when its response type is best-worst; dual CSV is always allowed.
                optCBCSingleCSV.Enabled = oCBCExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DUAL_RESPONSE;
                optCBCDualCSV.Enabled = true;
                optCBCChoChs.Enabled = oCBCExercise.ResponseType != ECbcResponseType.Enum.BEST_WORST;
                UpdateMultiExportFieldStatus(((CbcExport)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblCBCExportFieldsStatus);
            }
        }

        /// <summary>
        /// A file type matching none of the cases leaves the radio buttons as they are.
        /// </summary>
        private void CBCExportTypeToControl(CbcExport oExport)
        {
            switch (oExport.CBCFileType)
            {
                case CbcExport.FileType.DUAL_CSV:
                    optCBCDualCSV.Checked = true;
                    break;

                case CbcExport.FileType.SINGLE_CSV:
                    optCBCSingleCSV.Checked = true;
                    break;

                case CbcExport.FileType.CHO_CHS:
                    optCBCChoChs.Checked = true;
                    break;
            }
        }

        private void cboACBCExercise_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeFieldsComboBox(cboACBCExercise, fraACBCExportFields);

            // The fields combo is updated even during paste; the rest waits until m_bIgnoreEvents
            // is cleared.
            if (m_bIgnoreEvents)
                return;

            string strSelectedExerciseName = (string)cboACBCExercise.SelectedItem;

            if (strSelectedExerciseName != null)
            {
                // The settings frame is enabled when the exercise has any missing levels or a
                // summed pricing attribute index other than -1; both dictionaries must hold the
                // exercise name.
                fraACBCExportSettings.Enabled = (m_oMissingLevels[strSelectedExerciseName].ToArray().Any()) || (m_oSummedPricingAttNameIdx[strSelectedExerciseName] != -1);

                ((AcbcChoExport)lvExports.SelectedItems[0].Tag).ExerciseName = (string)cboACBCExercise.SelectedItem;
                UpdateMultiExportFieldStatus(((AcbcChoExport)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblACBCExportFieldsStatus);
                // The exercise is looked up by name from the AcbcManager listener to refresh the
                // settings status.
                AcbcExercise oExercise = ((AcbcManager)GlobalVariablesSingleton.EventManager.GetListener(nameof(AcbcManager))).ExerciseByName(strSelectedExerciseName);
                UpdateAcbcSettingsStatus(oExercise);
            }
            else
                fraACBCExportSettings.Enabled = false;
        }

        /// <summary>
        /// The exercise is fetched by combo index here but by name in the combo handler, so the
        /// combo order must match the manager's exercise order.
        /// </summary>
        private void cmdACBCExportSettings_Click(object sender, EventArgs e)
        {
            AcbcExercise oExercise = ((AcbcManager)GlobalVariablesSingleton.EventManager.GetListener(nameof(AcbcManager))).GetExercise(cboACBCExercise.SelectedIndex);

            // The dialog receives this exercise's entries from the per-exercise dictionaries; its
            // result is ignored and the status is refreshed however it closes.
            using (AcbcExportSettingsForm fForm = new AcbcExportSettingsForm
            {
                SummedPricingAttNameIdx = m_oSummedPricingAttNameIdx[oExercise.Name],
                MissingLevels = m_oMissingLevels[oExercise.Name],
                AttNameListIdx = m_oAttNameListIdx[oExercise.Name],
                AttNames = m_oAttNames[oExercise.Name],
                Exercise = oExercise
            })
            {
                fForm.ShowDialog(this);
            }
            UpdateAcbcSettingsStatus(oExercise);
        }

        private void optCBCFileType_CheckedChanged(object sender, EventArgs e)
        {
            CbcExport oExport = (CbcExport)lvExports.SelectedItems[0].Tag;
            // Shared by the CBC file-type radio buttons, whose Tag must hold a CbcExport.FileType;
            // it runs on both checking and unchecking.
            oExport.CBCFileType = (CbcExport.FileType)((RadioButton)sender).Tag;
        }

        private void cmdFormattingOptions_Click(object sender, System.EventArgs e)
        {
            // Formatting options follow the same clone-and-replace pattern as the standard export
            // settings.
            ExportStandard exportStandard = (ExportStandard)this.lvExports.SelectedItems[0].Tag;

            using (FormattingOptionsWindow fForm = new FormattingOptionsWindow { ExportStandard = (ExportStandard)exportStandard.Clone() })
            {
                if (fForm.ShowDialog() == DialogResult.Cancel)
                    return;

                lvExports.SelectedItems[0].Tag = fForm.ExportStandard;
                UpdateStdFormattingOptionsStatus(fForm.ExportStandard);
            }
        }

        private void UpdateStdFormattingOptionsStatus(ExportStandard exportStandard)
        {
            // The label shows the description of the multiple-response format.
            this.lblFormattingOptionsStatus.Text = exportStandard.MultipleResponseFormat.ToDescription();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only when called from Dispose rather
            // than from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
