/*
 * Loads the export-job form: LoadForm runs on the UI thread, builds the column list and data info,
 * lists the job's existing export types, and then offers an add-menu item for each export kind the
 * project can supply. While doing so it fills per-kind choices and settings. _loopExerciseSettings
 * is the shared state: a table keyed by name that maps each loop, exercise or the open-end key to
 * a case-insensitive set of column names. LoadExportTypePanel later uses it to auto-fill a new
 * export's fields when only one choice exists. LoadProperties must run before any step that adds
 * rows, because it creates that table and _columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class ExportJobForm : Form
    {
        #region MethodGroup
        /// <summary>
        /// Entry point for populating the form. After each step that may take time it checks
        /// _isClosing and returns at once, so a form that began closing mid-load has no further
        /// controls or menus touched.
        /// </summary>
        private void LoadForm()
        {
            // Controls may only be touched from the thread that created them, so a call from
            // another thread re-enters through Invoke. The return that follows stops the rest from
            // running a second time on the calling thread.
            if (InvokeRequired)
            {
                Invoke((Action)LoadForm);
                return;
            }

            LoadProperties();
            if (_isClosing)
            {
                return;
            }

            txtJobName.Text = ExportJob.JobName;
            LoadExportTypesUI();
            if (_isClosing)
            {
                return;
            }

            // Raw data export is offered unconditionally. Every other kind below is added only
            // when the project has the matching content.
            var rawDataItem = mnuExportType.Items.Add(ExportJobType.RawData.ToDetailsString(true));
            rawDataItem.Click += AddRawExport_Click;
            // Loop exports need at least one loop. LoadLoopExportFields then fills the loop combo
            // and adds one settings row per loop.
            if (_lighthouseProject.QuestionManager.Loops.Count > 0)
            {
                var item = mnuExportType.Items.Add(ExportJobType.Loop.ToDetailsString(true));
                item.Click += AddLoopExport_Click;
                LoadLoopExportFields();
            }

            if (_isClosing)
            {
                return;
            }

            // One open-end export covers both open-end questions and other-specify fields, so
            // either condition is enough to offer it and to add the open-end settings row.
            if (HasOpenEnd() || HasOtherSpecify())
            {
                var item = mnuExportType.Items.Add(ExportJobType.OpenEnd.ToDetailsString(true));
                item.Click += AddOpenEndExport_Click;
                LoadOpenEndExportFields();
            }

            if (_isClosing)
            {
                return;
            }

            if (_lighthouseProject.AcaManager.Count > 0)
            {
                var item = mnuExportType.Items.Add(ExportJobType.Aca.ToDetailsString(true));
                item.Click += AddACAExport_Click;
                // Each conjoint kind passes its own manager, exercise combo and type predicate to
                // the same helper.
                LoadConjointExportFields(_lighthouseProject.AcaManager, cboACAExercise, IsACA);
            }

            if (_isClosing)
            {
                return;
            }

            if (_lighthouseProject.MaxDiffManager.Count > 0)
            {
                var item = mnuExportType.Items.Add(ExportJobType.MaxDiffCho.ToDetailsString(true));
                item.Click += AddMaxDiffChoExport_Click;
                // MaxDiff offers two export kinds from one exercise list. Both later share
                // panelMaxDiff and cboMXDExercise.
                var csvItem = mnuExportType.Items.Add(ExportJobType.MaxDiffCsv.ToDetailsString(true));
                csvItem.Click += AddMaxDiffCsvExport_Click;
                LoadConjointExportFields(_lighthouseProject.MaxDiffManager, cboMXDExercise, IsMXD);
            }

            if (_isClosing)
            {
                return;
            }

            if (_lighthouseProject.CbcManager.Count > 0)
            {
                var item = mnuExportType.Items.Add(ExportJobType.Cbc.ToDetailsString(true));
                item.Click += AddCBCExport_Click;
                LoadConjointExportFields(_lighthouseProject.CbcManager, cboCBCExercise, IsCBC);
            }

            if (_isClosing)
            {
                return;
            }

            if (_lighthouseProject.AcbcManager.Count > 0)
            {
                var item = mnuExportType.Items.Add(ExportJobType.Acbc.ToDetailsString(true));
                item.Click += AddACBCExport_Click;
                LoadConjointExportFields(_lighthouseProject.AcbcManager, cboACBCExercise, IsACBC);
                // Only ACBC has extra settings to load beyond its exercise list.
                LoadACBCSettings();
            }

            if (_isClosing)
            {
                return;
            }

            UpdateRespondentFilterStatus();
            UpdateRespondentNumberingStatus();

            // UI for exports is set.
            // If only 1 exportType exists, then additional information for the export type should be immediately editable
            if (ExportJob.ExportTypes.Count == 1)
            {
                // The list view rows are built from ExportJob.ExportTypes in the same order, so
                // index 0 is that single export.
                lvExports.Items[0].Selected = true;
            }
            else
            {
                // With zero or several exports nothing is selected yet, so the settings frame is
                // disabled and the placeholder page is shown until the user picks one.
                fraExportSettings.Enabled = false;
                LoadExportTypePanel(null);
            }
        }

        /// <summary>
        /// Creates the name-keyed settings table and computes the column list and data info that
        /// the rest of the form relies on. The primary key lets Rows.Find look up a row by loop,
        /// exercise or open-end name. Adding a second row with an existing name throws a constraint
        /// exception.
        /// </summary>
        private void LoadProperties()
        {
            _loopExerciseSettings = new DataTable { Locale = CultureInfo.InvariantCulture };
            var columnName = CreateColumn("Name", typeof(string), "", false, true);
            var columnSymbols = CreateColumn("Symbols", typeof(HashSet<string>), new HashSet<string>(StringComparer.OrdinalIgnoreCase), false, false);
            _loopExerciseSettings.Columns.AddRange(new[]
            {
                columnName, columnSymbols
            });
            _loopExerciseSettings.PrimaryKey = new[] { columnName };
            // UploadSymbols is captured here and reassigned after the column list is built.
            // GetDataInfo therefore receives the value it held before these calls.
            var uploadSymbols = UploadSymbols;
            // The column list is the data schema's columns, plus a synthetic long column
            // sys_SequentialRespNum, plus the generated analysis columns. The synthetic column is
            // not part of the schema itself.
            var newColumns = _lighthouseProject.DataManager.Schema.Columns
                .Cast<DataColumn>()
                .Concat(new[] { new DataColumn("sys_SequentialRespNum", typeof(long)) })
                .ToList();
            newColumns.AddRange(_lighthouseProject.DataManager.GenerateAnalysisColumnNames(false));
            UploadSymbols = uploadSymbols;
            _columns = newColumns;
            // Passing a default token means this load cannot be cancelled.
            _dataInfo = _lighthouseProject.DataManager.GetDataInfo(UploadSymbols, _columns, default(CancellationToken));
            SetupCategoryTreeView(_columns, _dataInfo);
        }

        /// <summary>
        /// Adds one list row per export type. The row's Name is the export name, so rows can be
        /// looked up by key, and its Tag carries the ExportType object for later selection
        /// handling. BeginUpdate/EndUpdate suppress repainting while the rows are added.
        /// </summary>
        private void LoadExportTypesUI()
        {
            lvExports.BeginUpdate();
            foreach (var exportType in ExportJob.ExportTypes)
            {
                var litem = lvExports.Items.Add(exportType.ExportName);
                litem.Name = exportType.ExportName;
                litem.SubItems.Add(exportType.Type.ToDetailsString(false));
                litem.Tag = exportType;
            }
            lvExports.EndUpdate();
        }

        /// <summary>
        /// Shows the settings page for one export, or the placeholder page for null. The export is
        /// cleaned against the current _columns before any status is read. Each case casts to the
        /// concrete class implied by Type, so the two must agree. A type with no case leaves the
        /// page unchanged.
        /// </summary>
        private void LoadExportTypePanel(ExportType oExportType)
        {
            if (oExportType == null)
            {
                multiPanel.SelectedPage = panelNoExportType;
                return;
            }
            oExportType.Clean(_columns);
            switch (oExportType.Type)
            {
                case ExportJobType.RawData:
                    multiPanel.SelectedPage = panelStandard;
                    var exportStandard = (ExportStandard)oExportType;
                    UpdateStdExportFieldStatus(oExportType);
                    UpdateStdExportFileStatus(exportStandard);
                    UpdateExportRecodeStatus(exportStandard.RecodeMap, lblStdExportRecodeStatus);
                    UpdateStdFormattingOptionsStatus(exportStandard);

                    break;
                case ExportJobType.OpenEnd:
                    multiPanel.SelectedPage = panelOpenEnd;
                    // The two radio buttons mirror WriteByRespondent, so exactly one of them ends
                    // up checked.
                    if (((ExportOpenEnd)oExportType).WriteByRespondent)
                    {
                        optOEByRespondent.Checked = true;
                    }
                    else
                    {
                        optOEByQuestion.Checked = true;
                    }
                    UpdateMultiExportFieldStatus(oExportType.ExportFields.Count, lblOEExportFieldsStatus);
                    break;
                case ExportJobType.Loop:
                    multiPanel.SelectedPage = panelLoops;
                    var loopExport = (ExportLoop)oExportType;
                    // This is a new export and there's only 1 Loop in the project. We should autofill.
                    if (loopExport.Loop == "" && cboLoopSelect.Items.Count == 1)
                    {
                        loopExport.Loop = cboLoopSelect.Items[0] as string;
                        // The row exists because LoadLoopExportFields added one per loop name
                        // shown in the combo. Field index 1 is the Symbols set.
                        var settings = _loopExerciseSettings.Rows.Find(loopExport.Loop);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        // Fields follow schema column order, not set order, and matching ignores
                        // case. With schema Q1, Q2, Q3 and set {q2, Q1}, the result is [Q1, Q2].
                        loopExport.ExportFields = _lighthouseProject.DataManager.Schema.Columns.Cast<DataColumn>().Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedLoop = "";
                    // A saved loop name that no longer has a settings row is treated as no
                    // selection, so the combo is set to the empty string rather than to a stale
                    // name.
                    if (loopExport.Loop != "" && _loopExerciseSettings.Rows.Find(loopExport.Loop) != null)
                    {
                        selectedLoop = loopExport.Loop;
                    }
                    UpdateMultiComboBox(selectedLoop, cboLoopSelect, LoopSelect_SelectedIndexChanged);
                    UpdateMultiExportFieldStatus(loopExport.ExportFields.Count, lblLoopExportFieldsStatus);
                    UpdateLoopExportFileStatus(loopExport);
                    UpdateExportRecodeStatus(loopExport.RecodeMap, lblLoopExportRecodeStatus);
                    break;
                case ExportJobType.Aca:
                    multiPanel.SelectedPage = panelACA;
                    var acaExport = (AcaAcdExport)oExportType;
                    // Same single-choice auto-fill as for loops, keyed by exercise name. Here the
                    // fields are taken from DataManager.Columns rather than Schema.Columns.
                    if (acaExport.ExerciseName == "" && cboACAExercise.Items.Count == 1)
                    {
                        acaExport.ExerciseName = cboACAExercise.Items[0] as string;
                        var settings = _loopExerciseSettings.Rows.Find(acaExport.ExerciseName);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        acaExport.ExportFields = _lighthouseProject.DataManager.Columns.Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedACA = "";
                    if (acaExport.ExerciseName != "" && _loopExerciseSettings.Rows.Find(acaExport.ExerciseName) != null)
                    {
                        selectedACA = acaExport.ExerciseName;
                    }
                    UpdateMultiComboBox(selectedACA, cboACAExercise, ACAExercise_SelectedIndexChanged);
                    UpdateMultiExportFieldStatus(acaExport.ExportFields.Count, lblACAExportFieldsStatus);
                    break;
                case ExportJobType.Acbc:
                    multiPanel.SelectedPage = panelACBC;
                    // ACBC follows the ACA pattern against its own combo and status label.
                    var acbcExport = (AcbcChoExport)oExportType;
                    if (acbcExport.ExerciseName == "" && cboACBCExercise.Items.Count == 1)
                    {
                        acbcExport.ExerciseName = cboACBCExercise.Items[0] as string;
                        var settings = _loopExerciseSettings.Rows.Find(acbcExport.ExerciseName);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        acbcExport.ExportFields = _lighthouseProject.DataManager.Columns.Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedACBC = "";
                    if (acbcExport.ExerciseName != "" && _loopExerciseSettings.Rows.Find(acbcExport.ExerciseName) != null)
                    {
                        selectedACBC = acbcExport.ExerciseName;
                    }
                    UpdateMultiComboBox(selectedACBC, cboACBCExercise, ACBCExercise_SelectedIndexChanged);
                    UpdateMultiExportFieldStatus(acbcExport.ExportFields.Count, lblACBCExportFieldsStatus);
                    break;
                case ExportJobType.Cbc:
                    multiPanel.SelectedPage = panelCBC;
                    // CBC follows the ACA pattern against its own combo and status label.
                    var cbcExport = (CbcExport)oExportType;
                    if (cbcExport.ExerciseName == "" && cboCBCExercise.Items.Count == 1)
                    {
                        cbcExport.ExerciseName = cboCBCExercise.Items[0] as string;
                        var settings = _loopExerciseSettings.Rows.Find(cbcExport.ExerciseName);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        cbcExport.ExportFields = _lighthouseProject.DataManager.Columns.Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedCBC = "";
                    if (cbcExport.ExerciseName != "" && _loopExerciseSettings.Rows.Find(cbcExport.ExerciseName) != null)
                    {
                        selectedCBC = cbcExport.ExerciseName;
                    }
                    UpdateMultiComboBox(selectedCBC, cboCBCExercise, CBCExercise_SelectedIndexChanged);
                    UpdateMultiExportFieldStatus(cbcExport.ExportFields.Count, lblCBCExportFieldsStatus);
                    break;
                // Both MaxDiff kinds use panelMaxDiff and cboMXDExercise. Unlike the other
                // conjoint kinds, they update no field-count label.
                case ExportJobType.MaxDiffCho:
                    multiPanel.SelectedPage = panelMaxDiff;
                    var mxdExport = (MaxDiffChoExport)oExportType;
                    if (mxdExport.ExerciseName == "" && cboMXDExercise.Items.Count == 1)
                    {
                        mxdExport.ExerciseName = cboMXDExercise.Items[0] as string;
                        var settings = _loopExerciseSettings.Rows.Find(mxdExport.ExerciseName);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        mxdExport.ExportFields = _lighthouseProject.DataManager.Columns.Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedMXD = "";
                    if (mxdExport.ExerciseName != "" && _loopExerciseSettings.Rows.Find(mxdExport.ExerciseName) != null)
                    {
                        selectedMXD = mxdExport.ExerciseName;
                    }
                    UpdateMultiComboBox(selectedMXD, cboMXDExercise, MXDExercise_SelectedIndexChanged);
                    break;
                case ExportJobType.MaxDiffCsv:
                    multiPanel.SelectedPage = panelMaxDiff;
                    var mxdCsvExport = (MaxDiffCsvExport)oExportType;
                    // Same auto-fill as the choice-file export. Switching between the two MaxDiff
                    // exports reuses the shared combo.
                    if (mxdCsvExport.ExerciseName == "" && cboMXDExercise.Items.Count == 1)
                    {
                        mxdCsvExport.ExerciseName = cboMXDExercise.Items[0] as string;
                        var settings = _loopExerciseSettings.Rows.Find(mxdCsvExport.ExerciseName);
                        var questionNames = settings.Field<HashSet<string>>(1);
                        mxdCsvExport.ExportFields = _lighthouseProject.DataManager.Columns.Where(d => questionNames.Contains(d.ColumnName)).Select(d => d.ColumnName).ToList();
                    }
                    var selectedMxdCsv = "";
                    if (mxdCsvExport.ExerciseName != "" && _loopExerciseSettings.Rows.Find(mxdCsvExport.ExerciseName) != null)
                    {
                        selectedMxdCsv = mxdCsvExport.ExerciseName;
                    }
                    UpdateMultiComboBox(selectedMxdCsv, cboMXDExercise, MXDExercise_SelectedIndexChanged);
                    break;
            }
        }

        /// <summary>
        /// Fills the loop combo and adds one settings row per loop. Each row holds the upload
        /// symbols inside the loop's anchor pages, plus the system symbols for randomized blocks,
        /// pages and questions that involve the loop and for timing of the anchor pages.
        /// _ignoreEvents is raised while the combo is filled so its handlers do not react to the
        /// load.
        /// </summary>
        private void LoadLoopExportFields()
        {
            _ignoreEvents = true;
            cboLoopSelect.Items.AddRange(_lighthouseProject.QuestionManager.Loops.Select(x => x.Name).ToArray());
            // Random sequences are ordered before the index-based group lookups below, which take
            // positions in these lists.
            _lighthouseProject.QuestionManager.OrderRandomSequences();
            // Each map goes from a random group's index to the loops it touches. Groups for which
            // the lookup returns null get no entry, and the ContainsKey checks below rely on that.
            var blockSetLoopMapping = new Dictionary<int, HashSet<Loop>>();
            var randPageLoopMapping = new Dictionary<int, HashSet<Loop>>();
            var randQuesLoopMapping = new Dictionary<int, HashSet<Loop>>();
            for (var i = 0; i < _lighthouseProject.QuestionManager.RandomBlocks.Count; i++)
            {
                var loops = _lighthouseProject.QuestionManager.GetLoopsGivenRandomBlockSet(i);
                if (loops != null)
                {
                    blockSetLoopMapping[i] = new HashSet<Loop>(loops);
                }
            }
            for (var i = 0; i < _lighthouseProject.QuestionManager.RandomPages.Count; i++)
            {
                var loops = _lighthouseProject.QuestionManager.GetLoopsGivenRandomPagesGroup(i);
                if (loops != null)
                {
                    randPageLoopMapping[i] = new HashSet<Loop>(loops);
                }
            }
            for (var i = 0; i < _lighthouseProject.QuestionManager.RandomQuestions.Count; i++)
            {
                var loops = _lighthouseProject.QuestionManager.GetLoopsGivenRandomQuestionsGroup(i);
                if (loops != null)
                {
                    randQuesLoopMapping[i] = new HashSet<Loop>(loops);
                }
            }

            foreach (var loop in _lighthouseProject.QuestionManager.Loops)
            {
                var loopRow = _loopExerciseSettings.NewRow();
                loopRow.SetField(0, loop.Name);

                // Determine beginning of anchor pages
                var startIdx = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(loop.AnchorQuestions.Question1);
                while (startIdx >= 1 && _lighthouseProject.QuestionManager[startIdx - 1].QuestionType != QuestionType.PageBreak)
                {
                    startIdx--;
                }

                // Determine end of anchor pages
                var endIdx = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(loop.AnchorQuestions.Question2);
                while (endIdx < _lighthouseProject.QuestionManager.Count - 1 && _lighthouseProject.QuestionManager[endIdx + 1].QuestionType != QuestionType.PageBreak)
                {
                    endIdx++;
                }

                var pageIdsInAnchor = new SortedSet<int>();
                var questionNames = new List<string>();
                // Page breaks are skipped. Every other item contributes the upload symbols it owns
                // and its page index, and the sorted set keeps each page once.
                for (var j = startIdx; j <= endIdx; j++)
                {
                    if (_lighthouseProject.QuestionManager[j].QuestionType != QuestionType.PageBreak)
                    {
                        questionNames.AddRange(UploadSymbols.Where(u => u.Owner == _lighthouseProject.QuestionManager[j]).Select(u => u.Name));
                        var pageIdx = _lighthouseProject.QuestionManager.GetPageIndex(j);
                        pageIdsInAnchor.Add(pageIdx);
                    }
                }

                // Builds an alternation of the 1-based block-set numbers involving this loop. For
                // block sets 0 and 2 the pattern becomes sys_block_set_(?:1|3)\.\d+[\.0-9]*$. It
                // is not anchored at the start, so any name ending in that form matches.
                var regex = "sys_block_set_(?:";
                var join = "";
                var anyLoopBlockSets = false;
                for (var i = 0; i < _lighthouseProject.QuestionManager.RandomBlocks.Count; i++)
                {
                    if (blockSetLoopMapping.ContainsKey(i) && blockSetLoopMapping[i].Contains(loop))
                    {
                        regex += join + (i + 1);
                        join = "|";
                        anyLoopBlockSets = true;
                    }
                }
                regex += ")\\.\\d+[\\.0-9]*$";
                // Applied only when some group matched. Otherwise the alternation would be empty.
                if (anyLoopBlockSets)
                {
                    questionNames.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, regex)).Select(u => u.Name));
                }

                regex = "sys_randpage_(?:";
                join = "";
                var anyLoopRandPages = false;
                for (var i = 0; i < _lighthouseProject.QuestionManager.RandomPages.Count; i++)
                {
                    if (randPageLoopMapping.ContainsKey(i) && randPageLoopMapping[i].Contains(loop))
                    {
                        // Random pages are identified in the pattern by the page index of the
                        // group's first question prefix, not by the group's position.
                        var pageIdx = _lighthouseProject.QuestionManager.GetFirstPageOfPrefix(_lighthouseProject.QuestionManager.RandomPages[i].Question1);
                        regex += join + pageIdx;
                        join = "|";
                        anyLoopRandPages = true;
                    }
                }
                regex += ")\\.\\d+[\\.0-9]*$";
                if (anyLoopRandPages)
                {
                    questionNames.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, regex)).Select(u => u.Name));
                }

                regex = "sys_randquestion_(?:";
                join = "";
                var anyLoopRandQues = false;
                for (var i = 0; i < _lighthouseProject.QuestionManager.RandomQuestions.Count; i++)
                {
                    if (randQuesLoopMapping.ContainsKey(i) && randQuesLoopMapping[i].Contains(loop))
                    {
                        // Random questions are identified by the group's Question1 value itself.
                        regex += join + _lighthouseProject.QuestionManager.RandomQuestions[i].Question1;
                        join = "|";
                        anyLoopRandQues = true;
                    }
                }
                regex += ")\\.\\d+[\\.0-9]*$";
                if (anyLoopRandQues)
                {
                    questionNames.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, regex)).Select(u => u.Name));
                }

                // Timing symbols are collected for each page that lies within the anchor range.
                regex = "sys_pagetime_(?:";
                join = "";
                foreach (var pageIdx in pageIdsInAnchor)
                {
                    regex += join + pageIdx;
                    join = "|";
                }
                regex += ")\\.\\d+[\\.0-9]*$";
                questionNames.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, regex)).Select(u => u.Name));

                // The set removes duplicates gathered from the several passes and ignores case,
                // matching the lookup in LoadExportTypePanel.
                loopRow.SetField(1, new HashSet<string>(questionNames, StringComparer.OrdinalIgnoreCase));
                // A loop name repeated across loops would break the primary key here.
                _loopExerciseSettings.Rows.Add(loopRow);
            }
            _ignoreEvents = false;
        }

        /// <summary>
        /// Stores every open-end column under OpenEndKey in the same table, so that key shares one
        /// name space with loop and exercise names. The column query is deferred and runs when the
        /// set is constructed.
        /// </summary>
        private void LoadOpenEndExportFields()
        {
            var openEndFields = _lighthouseProject.DataManager.Columns.Where(f => IsOpenEnd(f)).Select(f => f.ColumnName);
            var loopRow = _loopExerciseSettings.NewRow();
            loopRow.SetField(0, OpenEndKey);
            loopRow.SetField(1, new HashSet<string>(openEndFields, StringComparer.OrdinalIgnoreCase));
            _loopExerciseSettings.Rows.Add(loopRow);
        }
        #endregion
    }
}
