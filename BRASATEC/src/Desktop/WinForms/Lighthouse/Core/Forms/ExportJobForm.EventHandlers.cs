/*
 * Event handlers for a dialog that edits an export job's list of export types, their settings
 * panels, the respondent filter and the respondent numbering. Loading runs on a background thread
 * behind a progress dialog, and a load failure closes the form. The list view's items carry their
 * export objects in Tag, and most handlers act on the single selected item. The shared
 * _ignoreEvents flag silences selection and text handlers while code changes the list itself,
 * after which Exports_SelectedIndexChanged is called by hand to resync the settings panels. Cut,
 * copy and paste move export objects through the clipboard with the project as context.
 */
using BRASATEC.Extensions.Core;
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Media;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using global::LighthouseStudio.Core.Abstractions;
using global::LighthouseStudio.Core.Extensions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Core.ViewModels;

public partial class ExportJobForm
{
    /// <summary>
    /// Shows a progress dialog whose action queues LoadForm on the thread pool and returns a
    /// completed task at once, without waiting for LoadForm to finish.
    /// </summary>
    private void ExportJobForm_Load(object sender, EventArgs e)
    {
        // Processing is asynchronous because there are interactions with Task. Progress must
        // execute on UI thread.
        using var progressForm = new TextProgressForm
        {
            Action = () =>
            {
                // Delegate BeginInvoke runs LoadForm on a pool thread; the lambda is the
                // completion callback, which also runs off the UI thread.
                new MethodInvoker(LoadForm).BeginInvoke(r =>
                {
                    // The callback receives only the IAsyncResult, so the original delegate is
                    // recovered from AsyncResult to call EndInvoke on it.
                    MethodInvoker invoker = (MethodInvoker)((AsyncResult)r).AsyncDelegate;

                    try
                    {
                        // EndInvoke rethrows any exception that LoadForm raised on the pool
                        // thread; without this call a load failure would go unnoticed.
                        invoker.EndInvoke(r);
                    }
                    catch (Exception ex)
                    {
                        // The error dialog and Close touch the form, so they are marshalled back
                        // to the UI thread with Invoke.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present($"An error occured while loading data fields:\n\n{ex.Message}", "Lighthouse Studio",UserInteractionOption.OK, UserInteractionIcon.None);
                            this.Close();
                            return;
                        }));
                    }
                }, null);

                return Task.CompletedTask;
            }
        };

        LighthouseApplicationSingleton.Instance.DialogService.Show(progressForm);
    }

    private void ExportJobForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Records that closing has started; nothing else happens here.
        _isClosing =  true;
    }

    private void Exports_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Enable/disable controls if we have a selection as appropriate
        if (_ignoreEvents)
            return;

        // Settings are editable only for exactly one selection; none or several selected clears
        // the name and disables the panels.
        if (lvExports.SelectedIndices.Count == 1)
        {
            fraExportSettings.Enabled = true;
            ExportType exportJobType = (ExportType)lvExports.SelectedItems[0].Tag;
            // The flag stops ExportName_TextChanged from treating this programmatic text change as
            // a user rename.
            _ignoreEvents = true;
            txtExportName.Text = exportJobType.ExportName;
            _ignoreEvents = false;
            LoadExportTypePanel(exportJobType);
        }
        else
        {
            _ignoreEvents = true;
            txtExportName.ResetText();
            _ignoreEvents = false;
            fraExportSettings.Enabled = false;
            LoadExportTypePanel(null);
        }
    }

    /// <summary>
    /// Renames the selected export as the user types, unless the trimmed name already belongs to
    /// another item.
    /// </summary>
    private void ExportName_TextChanged(object sender, EventArgs e)
    {
        if (_ignoreEvents)
            return;

        if (lvExports.SelectedIndices.Count == 1)
        {
            string newExportName = txtExportName.Text.Trim();
            // Searches all items from index 0 for one whose text matches the trimmed new name.
            ListViewItem itemToAvoid = lvExports.FindItemWithText(newExportName, false, 0, false);

            // A rename is applied when no item matches or when the match is the selected item
            // itself; otherwise the list and the export keep the old name while the text box shows
            // the new text.
            if (itemToAvoid == null || lvExports.SelectedItems[0] == itemToAvoid)
            {
                lvExports.SelectedItems[0].Text = newExportName;
                lvExports.SelectedItems[0].Name = newExportName; // Changing item name is needed since majority of operations (e.g. selecting item) use FindItemWithText
                ((ExportType)(lvExports.SelectedItems[0].Tag)).ExportName = newExportName;
            }
        }
    }

    private void RespondentFilter_Click(object sender, EventArgs e)
    {
        // The project is cloned so the filter form edits a copy; the real project changes only if
        // the user confirms.
        BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject cloneLighthouseProject = ((BRASATEC.Extensions.Core.ICloneable<BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject>)_lighthouseProject).Clone();
        RespondentFilterForm formToOpen = new RespondentFilterForm();
        // Even though the Intialize function presumably updates the OKExportFilterList,
        // we send it the cloned version so it doesn't affect the actual export job.
        formToOpen.Initialize(cloneLighthouseProject, ExportJob.RespFilter);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(formToOpen) == true)
        {
            // On OK the project takes over the clone's changes, and the job's filters are copied
            // from the form into a new list.
            _lighthouseProject.UpdateFromClone(cloneLighthouseProject);
            // Make sure we use the cloned job, NOT the real one as they may be different
            ExportJob.RespFilter = formToOpen.RespondentFilters.ToList();
            UpdateRespondentFilterStatus();
        }
    }

    private void RespondentNumbering_Click(object sender, EventArgs e)
    {
        // The form gets the current numbering plus the lookup data it needs: data columns, data
        // info and the category tree.
        RespondentNumberingForm form = new(_lighthouseProject) {
            UploadSymbols = UploadSymbols,
            DataFields = _lighthouseProject.DataManager.Columns.ToList(),
            DataInfo = _dataInfo,
            Categories = _categoryTreeView,
            RespondentNumbering = ExportJob.RespondentNumbering
        };

        using (form)
        {
            // Show returns a nullable result; null counts as cancel, as does false, so the job's
            // numbering stays unchanged.
            if (!(LighthouseApplicationSingleton.Instance.DialogService.Show(form) ?? false))
            {
                return;
            }
            ExportJob.RespondentNumbering = form.RespondentNumbering;
        }

        UpdateRespondentNumberingStatus();
    }

    private void AddExport_Click(object sender, EventArgs e)
    {
        // With one menu entry there is nothing to choose, so a raw export is added without showing
        // the menu.
        if (mnuExportType.Items.Count == 1)
        {
            // Only option is to add a raw export so we bypass the menu selection
            AddRawExport_Click(sender, e);
        }
        else
        {
            // Show the user the available options
            mnuExportType.Show(cmdAddExport, cmdAddExport.Width, 0);
        }
    }


    private void DeleteExport_Click(object sender, EventArgs e)
    {
        // Nothing selected: beep and do nothing.
        if (lvExports.SelectedItems.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        string strPrompt = "Are you sure you want to delete ";
        // The prompt names the export when one is selected and gives a count otherwise, e.g. "3
        // selected export files?".
        if (lvExports.SelectedItems.Count == 1)
        {
            strPrompt += $"the export file '{lvExports.SelectedItems[0].Text}'?";
        }
        else
        {
            strPrompt += $"{lvExports.SelectedItems.Count} selected export files?";
        }

        BRASATEC.Desktop.Application.Abstractions.UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present(strPrompt, "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNo, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Question);
        if (result == BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.No)
        {
            return;
        }

        // Selection events are silenced so each removal does not reload the settings panels.
        _ignoreEvents = true;

        Cursor.Current = Cursors.WaitCursor;
        lvExports.BeginUpdate();
        // Index 0 of the selection is removed until none remain, since each removal shrinks
        // SelectedItems.
        while (lvExports.SelectedItems.Count > 0)
        {
            lvExports.SelectedItems[0].Remove();
        }

        lvExports.EndUpdate();
        _ignoreEvents = false;

        // Called with nulls after the flag is cleared; the selection is now empty, so the panels
        // are cleared and disabled.
        Exports_SelectedIndexChanged(null, null);
        Cursor.Current = Cursors.Default;
    }

    private void Cut_Click(object sender, EventArgs e)
    {
        if (lvExports.SelectedItems.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        // The selected items' Tag objects are the export types copied to the clipboard; the
        // project is passed along with them.
        IEnumerable<ExportType> jobs = lvExports.SelectedItems.Cast<ListViewItem>().Select(x => (ExportType)x.Tag);
        ClipboardExtensions.CopyObjectsToClipboard(_lighthouseProject, jobs);

        // Cut removes the items with the same silenced loop as delete, but without asking for
        // confirmation.
        _ignoreEvents = true;
        lvExports.BeginUpdate();
        while (lvExports.SelectedItems.Count > 0)
        {
            lvExports.SelectedItems[0].Remove();
        }

        lvExports.EndUpdate();
        _ignoreEvents = false;

        // Clear all panels
        Exports_SelectedIndexChanged(null, null);
    }

    private void Copy_Click(object sender, EventArgs e)
    {
        if (lvExports.SelectedItems.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        IEnumerable<ExportType> jobs = lvExports.SelectedItems.Cast<ListViewItem>().Select(x => (ExportType)x.Tag);
        ClipboardExtensions.CopyObjectsToClipboard(_lighthouseProject, jobs);
    }

    /// <summary>
    /// Pastes exports from the clipboard after the last selected item, or at the end of the list
    /// when nothing is selected.
    /// </summary>
    private void Paste_Click(object sender, EventArgs e)
    {
        Cursor.Current = Cursors.WaitCursor;
        // The factory maps each XML element name to a new empty export of the matching class;
        // unknown names return null.
        var jobs = ClipboardExtensions.GetObjectsFromClipboard<ExportType>(xml =>
        {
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
                case "cmaxdiffcsvexport":
                    return new MaxDiffCsvExport();
                case "ccbcchoexport":
                    return new CbcExport();
                case "cacbcchoexport":
                    return new AcbcChoExport();
                default:
                    return null;
            }
        });

        // Make sure we have something to paste
        if (jobs.Count == 0)
        {
            // An empty clipboard result beeps and restores the cursor before returning.
            SystemSounds.Beep.Play();
            Cursor.Current = Cursors.Default;
            return;
        }

        // Example: selected indices 2 and 5 give an insert position of 6; no selection in a
        // four-item list gives 4.
        int idx = lvExports.SelectedIndices.Count == 0 ? lvExports.Items.Count : lvExports.SelectedIndices[lvExports.SelectedIndices.Count - 1] + 1;
        lvExports.SelectedIndices.Clear();
        lvExports.BeginUpdate();
        _ignoreEvents = true;
        // Existing names are collected without regard to case so pasted exports can be renamed to
        // avoid clashes.
        var names = new HashSet<string>(lvExports.Items.Cast<ListViewItem>().Select(x => ((ExportType)x.Tag).ExportName), StringComparer.OrdinalIgnoreCase);
        foreach (ExportType job in jobs)
        {
            // Each adjusted name is added to the set, so later exports in the same paste avoid it
            // too.
            job.ExportName = job.ExportName.MangleName(names);
            names.Add(job.ExportName);

            // Each insert moves the position on by one, so the pasted exports keep their clipboard
            // order and end up selected.
            var item = lvExports.Items.Insert(idx, job.ExportName);
            item.Name = job.ExportName;
            item.SubItems.Add(job.Type.ToDetailsString(false));
            item.Tag = job;
            item.Selected = true;
            item.EnsureVisible();
            idx++;
        }

        lvExports.EndUpdate();
        _ignoreEvents = false;

        // Events were silenced during the insert, so the panels are loaded by hand, but only when
        // a single export was pasted.
        if (lvExports.SelectedIndices.Count == 1)
            Exports_SelectedIndexChanged(null, null);

        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// A failed Verify leaves the dialog open; Save runs before DialogResult is set, and setting it
    /// ends the modal dialog.
    /// </summary>
    private void OK_Click(object sender, EventArgs e)
    {
        // Verify that everything is ready to be saved
        if (Verify() == false)
        {
            return;
        }

        // Save everything to the job object
        Save();
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// New raw exports default to CSV and include every data column except the one used for
    /// respondent numbering.
    /// </summary>
    private void AddRawExport_Click(object sender, EventArgs e)
    {
        // Add a raw export to the list of exports
        ExportStandard newExportType = new ExportStandard()
        {
            ExportFileTypes = ExportFileTypes.Csv,
            ExportFields = _lighthouseProject.DataManager.Columns
                .Where(c => c.ColumnName != ExportJob.RespondentNumbering)
                .Select(c => c.ColumnName)
                .ToList(),
            ExportName = "RawExport"
        };
        AddNewExportType(newExportType);
    }

    private void AddLoopExport_Click(object sender, EventArgs e)
    {
        ExportLoop newExportType = new ExportLoop()
        {
            // Defaults to All in a single file and one line per loop
            LoopExportFileFormat = LoopExportFileTypes.ALL_ONE_LINE | LoopExportFileTypes.ONE_LINE_PER_LOOP,
            ExportName = "LoopExport"
        };
        AddNewExportType(newExportType);
    }

    private void AddOpenEndExport_Click(object sender, EventArgs e)
    {
        // Add an open end export to the list of exports
        DataRow dr = _loopExerciseSettings.Rows.Find(OpenEndKey);
        HashSet<string> oNames = dr.Field<HashSet<string>>(1);

        ExportOpenEnd newExportType = new ExportOpenEnd()
        {
            ExportFields = _lighthouseProject.DataManager.Columns.Where(d => oNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList(),
            ExportName = "OpenEndExport"
        };
        AddNewExportType(newExportType);
    }

    private void AddACAExport_Click(object? sender, EventArgs e)
    {
        // Add ACA Export
        AddNewExportType(new AcaAcdExport() { ExportName = "ACAExport" });
    }

    private void AddACBCExport_Click(object? sender, EventArgs e)
    {
        // Add ACBC Export
        AddNewExportType(new AcbcChoExport() { ExportName = "ACBCExport" });
    }

    private void AddCBCExport_Click(object? sender, EventArgs e)
    {
        // Add CBC Export
        AddNewExportType(new CbcExport() { ExportName = "CBCExport" });
    }

    private void AddMaxDiffChoExport_Click(object? sender, EventArgs e)
    {
        // Add MaxDiff CHO Export
        AddNewExportType(new MaxDiffChoExport() { ExportName = "MaxDiffChoExport" });
    }

    private void AddMaxDiffCsvExport_Click(object? sender, EventArgs e)
    {
        // Add MaxDiff CSV Export
        AddNewExportType(new MaxDiffCsvExport() { ExportName = "MaxDiffCsvExport" });
    }
    private void StdExportRecode_Click(object sender, EventArgs e)
    {
        // Each recode handler casts the selected item's Tag to the export type its panel belongs
        // to, then stores the map the recode form returns and refreshes that panel's status label.
        ExportStandard oSTDExp = (ExportStandard)lvExports.SelectedItems[0].Tag;
        oSTDExp.RecodeMap = ShowRecordListsForm(oSTDExp.RecodeMap);
        UpdateExportRecodeStatus(oSTDExp.RecodeMap, lblStdExportRecodeStatus);

    }
    private void LoopExportRecode_Click(object sender, EventArgs e)
    {
        ExportLoop oLoopExp = (ExportLoop)lvExports.SelectedItems[0].Tag;
        oLoopExp.RecodeMap = ShowRecordListsForm(oLoopExp.RecodeMap);
        UpdateExportRecodeStatus(oLoopExp.RecodeMap, lblLoopExportRecodeStatus);
    }
    private void OEExportRecode_Click(object sender, EventArgs e)
    {
        ExportOpenEnd oOEExp = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
        oOEExp.RecodeMap = ShowRecordListsForm(oOEExp.RecodeMap);
        UpdateExportRecodeStatus(oOEExp.RecodeMap, lblOEExportRecodeStatus);
    }

    private void StdExportSettings_Click(object sender, EventArgs e)
    {
        // The window edits a view model built from the export; the export changes only when the
        // user confirms.
        ExportStandard? standardExportType = (ExportStandard)lvExports.SelectedItems[0].Tag;

        // Displaying the viewmodel instead of the actual export type
        StandardExportFilesWindowViewModel viewModel = new(standardExportType);
        BRASATEC.LighthouseStudio.Core.WPF.Views.StandardExportFilesWindow exportWindow = new() { DataContext = viewModel };

        if (LighthouseApplicationSingleton.Instance.DialogService.Show(exportWindow) ?? false)
        {
            // Save the viewmodel back to the current export type
            viewModel.SaveToModel(ref standardExportType);

            // Assinging export type to the tag object
            lvExports.SelectedItems[0].Tag = standardExportType;

            // Update the status text
            UpdateStdExportFileStatus(standardExportType);
        }
    }

    private void LoopExportSettings_Click(object sender, EventArgs e)
    {
        // The form gets clones of the loop export and the filter manager; on OK both are replaced
        // by the form's versions, and on cancel the clones are dropped.
        ExportLoop loopExportType = (ExportLoop)lvExports.SelectedItems[0].Tag;

        using (LoopExportFilesForm f = new LoopExportFilesForm(_lighthouseProject)
        {
            // Must clone this since child should have no effect on exit of loop form
            ExportLoop = (ExportLoop)loopExportType.Clone(),
            FilterManager = FilterManager.Clone()
        })
        {
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(f) == true)
            {
                FilterManager = f.FilterManager;
                lvExports.SelectedItems[0].Tag = f.ExportLoop;
                UpdateLoopExportFileStatus(f.ExportLoop);
            }
        }
    }
    private void OEByQuestion_CheckedChanged(object sender, EventArgs e)
    {
        ExportOpenEnd oe = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
        oe.WriteByRespondent = false;
    }
    private void OEByRespondent_CheckedChanged(object sender, EventArgs e)
    {
        ExportOpenEnd oe = (ExportOpenEnd)lvExports.SelectedItems[0].Tag;
        oe.WriteByRespondent = true;
    }
    private void ACBCExportSettings_Click(object sender, EventArgs e)
    {
        // The exercise is looked up by the combo box index, and its name keys the settings
        // dictionaries passed to the form.
        AcbcExercise exercise = _lighthouseProject.AcbcManager[cboACBCExercise.SelectedIndex];

        using (AcbcExportSettingsForm f = new AcbcExportSettingsForm()
        {
            SummedPricingAttNameIdx = _summedPricingAttNameIdx[exercise.Name],
            MissingLevels = _missingLevels[exercise.Name],
            AttNameListIdx = _attNameListIdx[exercise.Name],
            AttNames = _attNames[exercise.Name],
            Exercise = exercise
        }){
            // The dialog result is not checked; the status label is refreshed once the form has
            // closed.
            LighthouseApplicationSingleton.Instance.DialogService.Show(f);
        }

        UpdateAcbcSettingsStatus(exercise);
    }
    private void MXDExportSettings_Click(object sender, EventArgs e)
    {
        try
        {
            // The wait cursor is reset in the finally block even if gathering data or the dialog
            // throws.
            Cursor = Cursors.WaitCursor;

            MaxDiffExercise exercise = _lighthouseProject.MaxDiffManager[cboMXDExercise.SelectedIndex];
            PredefinedList parentList = exercise.GetParentList(_lighthouseProject.ListManager);

            // Is the parent list constructed?
            bool isConstructedList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == exercise.ListName) is ConstructedList;

            List<string> numericVariables = new();

            // Use INT and DOUBLE variables for custom layout mapping, but not system variables like INDEX/WEIGHT
            foreach (DataColumn dc in _columns)
            {
                // Ignore system vars and exercise vars
                if (!dc.ColumnName.IsSystemOrExerciseVariable(_lighthouseProject.GetAllExerciseNames(true), true))
                {
                    DataInfo di;
                    // Columns with no data info entry are skipped.
                    if (_dataInfo.TryGetValue(dc.ColumnName, out di))
                    {
                        LegacyDataType eDT = di.DataType;
                        if (eDT == LegacyDataType.Integer || eDT == LegacyDataType.Numeric)
                        {
                            numericVariables.Add(dc.ColumnName);
                        }
                    }
                }
            }

            // The form gets the parent list's labels, the numeric variables and a view model of
            // the exercise's current settings.
            MaxDiffDataExportSettingsForm form = new(
                parentList.Select(item => item.GetInternalLabelOrDisplayText()).ToList(),
                isConstructedList,
                numericVariables,
                _lighthouseProject,
                exercise.ExportSettings.ToViewModel(exercise.UseIndirectScaling));

            using (form)
            {
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form) == true)
                {
                    // On OK the exercise's settings are replaced by those converted back from the
                    // form's view model.
                    exercise.ExportSettings = form.GetExportSettings().ToSettings();

                    UpdateMxdSettingsStatus(exercise, isConstructedList);
                }
            }
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void CBCFileType_CheckedChanged(object sender, EventArgs e)
    {
        CbcExport oCBC = (CbcExport)lvExports.SelectedItems[0].Tag;
        // Each CBC file type radio button carries its CbcExportFileType in Tag, which is stored on
        // the selected export.
        oCBC.CBCFileType = (CbcExportFileType)((RadioButton)sender).Tag;
    }

    /// <summary>
    /// The callback receives the edited export and refreshes the standard export's field count
    /// status.
    /// </summary>
    private void StdExportFields_Click(object sender, EventArgs e)
    {
        ShowExportFieldsForm(
            (oExport) =>
            {
                UpdateStdExportFieldStatus(oExport);
            });
    }
    private void LoopExportFields_Click(object sender, EventArgs e)
    {
        // The selected loop name tells the multi-select field form which group of fields to offer.
        string strLoop = (string)cboLoopSelect.SelectedItem;
        ShowExportFieldsFormForMultiSelect(
            strLoop,
            (oExport) =>
            {
                UpdateMultiExportFieldStatus(oExport.ExportFields.Count, lblLoopExportFieldsStatus);

            });
    }

    private void OEExportFields_Click(object sender, EventArgs e)
    {
        // Open-end fields use the fixed OpenEndKey instead of a combo box selection.
        ShowExportFieldsFormForMultiSelect(
            OpenEndKey,
            (oExport) =>
            {
                UpdateMultiExportFieldStatus(oExport.ExportFields.Count, lblOEExportFieldsStatus);
            });
    }

    private void AcaExportFields_Click(object sender, EventArgs e)
    {
        string strExercise = (string)cboACAExercise.SelectedItem;
        ShowExportFieldsFormForMultiSelect(
            strExercise,
            (oExport) =>
            {
                UpdateMultiExportFieldStatus(oExport.ExportFields.Count, lblACAExportFieldsStatus);

            });
    }

    private void CBCExportFields_Click(object sender, EventArgs e)
    {
        string strExercise = (string)cboCBCExercise.SelectedItem;
        ShowExportFieldsFormForMultiSelect(
            strExercise,
            (oExport) =>
            {
                UpdateMultiExportFieldStatus(oExport.ExportFields.Count, lblCBCExportFieldsStatus);

            });
    }

    private void ACBCExportFields_Click(object sender, EventArgs e)
    {
        string strExercise = (string)cboACBCExercise.SelectedItem;
        ShowExportFieldsFormForMultiSelect(
            strExercise,
            (oExport) =>
            {
                UpdateMultiExportFieldStatus(oExport.ExportFields.Count, lblACBCExportFieldsStatus);

            });
    }

    private void LoopSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The fields panel is updated first; a selection is written to the export only when one
        // exists (index -1 means none).
        ChangeFieldsComboBox(cboLoopSelect, fraLoopExportFields);

        if (cboLoopSelect.SelectedIndex != -1)
        {
            ((ExportLoop) lvExports.SelectedItems[0].Tag).Loop = (string) cboLoopSelect.SelectedItem;
            UpdateMultiExportFieldStatus(((ExportLoop) lvExports.SelectedItems[0].Tag).ExportFields.Count,
                lblLoopExportFieldsStatus);
        }
    }
    private void ACAExercise_SelectedIndexChanged(object sender, EventArgs e)
    {
        ChangeFieldsComboBox(cboACAExercise, fraACAExportFields);

        if (cboACAExercise.SelectedIndex != -1)
        {
            ((AcaAcdExport) lvExports.SelectedItems[0].Tag).ExerciseName = (string) cboACAExercise.SelectedItem;
            UpdateMultiExportFieldStatus(((AcaAcdExport) lvExports.SelectedItems[0].Tag).ExportFields.Count,
                lblACAExportFieldsStatus);
        }
    }

    private void MXDExercise_SelectedIndexChanged(object? sender, EventArgs e)
    {
        ChangeFieldsComboBox(cboMXDExercise, fraMXDExportSettings);

        if (cboMXDExercise.SelectedIndex != -1)
        {
            // It may be an ExportCho or ExportCsv object
            if (lvExports.SelectedItems[0].Tag is MaxDiffChoExport choExport)
            {
                choExport.ExerciseName = (string)cboMXDExercise.SelectedItem;
            }
            else if (lvExports.SelectedItems[0].Tag is MaxDiffCsvExport csvExport)
            {
                csvExport.ExerciseName = (string)cboMXDExercise.SelectedItem;
            }

            // The exercise is found by combo index, so the combo items must be in the same order
            // as the MaxDiff manager's exercises.
            MaxDiffExercise exercise = _lighthouseProject.MaxDiffManager[cboMXDExercise.SelectedIndex];

            // Is the parent list constructed?
            bool isConstructedList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == exercise.ListName) is ConstructedList;

            UpdateMxdSettingsStatus(exercise, isConstructedList);
        }
    }

    private void CBCExercise_SelectedIndexChanged(object sender, EventArgs e)
    {
        ChangeFieldsComboBox(cboCBCExercise, fraCBCExportFields);
        // All three file options start disabled, so they stay disabled when no exercise is
        // selected.
        optCBCSingleCSV.Enabled = false;
        optCBCDualCSV.Enabled = false;
        optCBCChoChs.Enabled = false;
        if (cboCBCExercise.SelectedIndex != -1)
        {
            CbcExport oCBC = (CbcExport)lvExports.SelectedItems[0].Tag;
            oCBC.ExerciseName = (string)cboCBCExercise.SelectedItem;
            // The radios are set from the export's stored file type before their availability is
            // worked out from the exercise.
            CBCExportTypeToControl(oCBC);
            CbcExercise exercise = _lighthouseProject.CbcManager.ExerciseByName((string) cboCBCExercise.SelectedItem);
            // Single CSV is not offered when the exercise uses a dual-response none option. The
            // legacy choice file is not offered for best-worst responses. Dual CSV is always
            // available.
            optCBCSingleCSV.Enabled = exercise.NoneOptionSettings.NoneOption != CbcChoiceTaskNoneOption.DualResponse;
            optCBCDualCSV.Enabled = true;
            optCBCChoChs.Enabled = exercise.ResponseType != CbcChoiceTaskResponseType.BestWorst;
			
            UpdateMultiExportFieldStatus(oCBC.ExportFields.Count, lblCBCExportFieldsStatus);
        }
    }

    /// <summary>
    /// Checks the radio button matching the export's stored CBC file type; a type without a case
    /// leaves the radios as they are.
    /// </summary>
    private void CBCExportTypeToControl(CbcExport oExport)
    {
        switch (oExport.CBCFileType)
        {
            case CbcExportFileType.DualCsvFiles:
                optCBCDualCSV.Checked = true;
                break;
            case CbcExportFileType.SingleCsvFile:
                optCBCSingleCSV.Checked = true;
                break;
            case CbcExportFileType.LegacyChoiceFile:
                optCBCChoChs.Checked = true;
                break;
        }
    }

    private void ACBCExercise_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The fields panel is updated before the _ignoreEvents check, so it still follows
        // intermediate selections.
        ChangeFieldsComboBox(cboACBCExercise, fraACBCExportFields);

        // Intermediate selection changes made while _ignoreEvents is set are skipped;
        // the final selection change updates the UI.
        if (_ignoreEvents)
            return;

        string strExercise = (string)cboACBCExercise.SelectedItem;
        if (strExercise != null)
        {
            // Enable/disable ACBC settings page as appropriate
            fraACBCExportSettings.Enabled = _missingLevels[strExercise].ToArray().Any() || _summedPricingAttNameIdx[strExercise] != -1;
            
            ((AcbcChoExport)lvExports.SelectedItems[0].Tag).ExerciseName = (string)cboACBCExercise.SelectedItem;
            UpdateMultiExportFieldStatus(((AcbcChoExport)lvExports.SelectedItems[0].Tag).ExportFields.Count, lblACBCExportFieldsStatus);

            // update the status of the preorder settings
            AcbcExercise exercise = _lighthouseProject.AcbcManager.ExerciseByName(strExercise);
            UpdateAcbcSettingsStatus(exercise);
        }
        else
        {
            // A null selection means no exercise, so the settings panel is disabled.
            fraACBCExportSettings.Enabled = false;
        }
    }
}
