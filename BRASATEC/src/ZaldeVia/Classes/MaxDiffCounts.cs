/*
 * Runs a MaxDiff counts analysis and turns it into a spreadsheet report. ComputeClicked stores the
 * exercise objects in fields, initializes the base analysis, gathers respondent task data and
 * feeds each respondent into a Counts tally. PaintResults then lays out a Summary sheet of
 * per-item shown and selected counts and proportions. A settings sheet is added, and the workbook
 * is saved in memory as an OOXML file and stored as the run's "report" output. PaintResults reads
 * the fields that ComputeClicked sets, so it only runs inside that call. The wait cursor shown
 * during preparation is restored in a finally block.
 */
using Alphaleonis.Win32.Filesystem;
using FarPoint.Win.Spread;
using HtmlAgilityPack;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.CBC.HB.Engine.Estimation;
using BRASATEC.MaxDiffAnalysis.Support;
using BRASATEC.Simulation;
using BRASATEC.BRASATECAnalysis.Data;
using BRASATEC.BRASATECAnalysis.Maps;
using BRASATEC.BRASATECAnalysis.Output;
using BRASATEC.BRASATECAnalysis.Utils;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Windows.Design;
using BRASATEC.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using WPF.Core;
using MessageBox = System.Windows.Forms.MessageBox;
using SystemColors = System.Drawing.SystemColors;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Counts-specific MaxDiff analysis whose file-option properties all map onto the counts
    /// collections of the current exercise analysis.
    /// </summary>
    public class MaxDiffCounts : MaxDiffAnalysis
    {
        public MaxDiffCounts(IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {
        }

        /// <summary>
        /// Returns the time the run started on success, or null when no respondents are included;
        /// exceptions propagate after the cursor is restored.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window)
        {
            // Taken before any work, so the returned value marks the start of the run rather than
            // its end.
            DateTime startTime = DateTime.Now;
            // These casts throw InvalidCastException if the caller passes another exercise type;
            // the fields they set are read later by PaintResults and the option properties.
            m_oExercise = (MaxDiffExercise)oExercise;
            m_oExerciseAna = (CMaxDiffExerciseAna)oExerciseAna;
            IReporter progressReporter = utilityRunManagerViewModel;
            Initialize(oExercise, oExerciseAna, progressReporter, EAnalysisSettings.Enum.MAXDIFF_COUNTS, window.GetWin32Window());
            // Saved so both the early restore and the finally block can put back whatever cursor
            // was active before the run.
            var oldCursor = System.Windows.Forms.Cursor.Current;
            try
            {
                if (!WriteAnyFiles)
                {
                    Alphaleonis.Win32.Filesystem.Path.GetTempPath();
                }
                else
                {
                    // A run folder is created only when at least one counts report file option is
                    // selected.
                    Analyzer.CreateAnalysisManagerPath(strRunName, window);
                }

                // Have the MaxDiff Manager calculate all of the stuff we need
                progressReporter.SendMessage("Preparing Respondent ");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                string strExerciseName = m_oExercise.Name;

                int exerciseId = m_oExercise.ExerciseId;
                long designId = m_oExercise.DesignParams.DesignId;
                int numItemsPerSet = m_oExercise.DesignParams.NumItemsPerSet;
                // Both best and worst choices are always requested in the settings used to gather
                // respondents.
                bool bBest = true;
                bool bWorst = true;
                IList oList = GetList(out PredefinedList listItems);

                // The set count is used only by PaintResults, to decide whether the included sets
                // can be shown as "All".
                int iNumSets = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).GetNumSetsById(exerciseId);
                MaxDiffDesignFile oDesignFile = GetDesignFile(designId);
                string strDesignId = oDesignFile.DesignId.ToString(CultureInfo.InvariantCulture);
                string strDesignerVersion = oDesignFile.DesignerVersion.ToString(CultureInfo.InvariantCulture);

                RespondentsDataView oRespondents = GetDataTable(EAnalysisSettings.Enum.MAXDIFF_COUNTS, strExerciseName, oList, true);

                // get the non-indexed data for each respondent for "anchored direct" scaling
                PrepDbAnchoredScalingDirectLogic();
                StringCollection scNotUsedForModelRowHeaders = new StringCollection();
                MaxDiffSettings scoresRunSettings = new MaxDiffSettings(numItemsPerSet)
                {
                    IncludeBest = bBest,
                    IncludeWorst = bWorst
                };

                // Get the respondent data
                List<string> excludedRespondentsNoTasks = new List<string>();
                // Fills excludedRespondentsNoTasks through the ref argument; the zero check below
                // reads TotalResps from scoresRunSettings after this call.
                List<Respondent> respondents = GetRespondents(oList, "Preparing Respondent ", oDesignFile, strDesignerVersion,
                        strDesignId, strExerciseName, oRespondents,
                        scNotUsedForModelRowHeaders, scoresRunSettings, ref excludedRespondentsNoTasks);

                // With no respondents the user is warned and null is returned; the finally block
                // still restores the cursor.
                if (scoresRunSettings.TotalResps == 0)
                {
                    MessageBox.Show("No respondents or sets were included.  Please check your Scores settings and/or data file.", "Lighthouse Studio",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return null;
                }

                // The tally is sized by the item count and uses the same included-responses mode
                // that PaintResults later uses to choose columns.
                Counts oCounts = Counts.Create(m_iNumItems, GetAnchorMethod(), GetIncludedResponses());

                foreach (var respondent in respondents)
                {
                    oCounts.AddRespondent(respondent);
                }
                // The cursor is restored before painting, so the spreadsheet building runs with
                // the normal cursor.
                System.Windows.Forms.Cursor.Current = oldCursor;

                // A fresh in-memory spread with no sheets, so the first sheet PaintResults adds
                // lands at index 0.
                FarpointSpreadWrapper fpResults = new FarpointSpreadWrapper
                {
                    Spread =
                        new FpSpread()
                };
                // Adds the Summary sheet; the settings sheet inserted next goes at index 1,
                // directly after it.
                this.PaintResults(oCounts, iNumSets, GetIncludedResponses(), fpResults, excludedRespondentsNoTasks);
                fpResults.Spread.Height = 500;
                fpResults.Spread.Width = 500;

                fpResults.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, respondents.Count.ToString(), AnalysisSettingsEnum.MAXDIFF_COUNTS));

                // Every sheet is unprotected so the saved workbook can be edited.
                for (int i = 0; i < fpResults.SheetCount; i++)
                {
                    fpResults.Spread.Sheets[i].Protect = false;
                }
                // Makes the Summary sheet the active sheet when the file is saved.
                fpResults.Sheet = 0;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Saved as OOXML, the .xlsx format, with the filtered and viewed flags
                    // applied.
                    fpResults.Spread.SaveExcel(memoryStream, FarPoint.Excel.ExcelSaveFlags.SaveAsFiltered | FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);

                    // The workbook bytes are stored under the key "report" for this run name.
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>>
                    {
                        new KeyValuePair<string, byte[]>("report", memoryStream.ToArray())
                    });
                }

                return startTime;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// The null-conditional makes a null collection compare as false, just like an empty one;
        /// for example, two selected options give true.
        /// </summary>
        public bool WriteAnyReportFiles
        {
            get
            {
                return m_oExerciseAna.SelectedCountsReportFileOptions?.Count > 0;
            }
        }

        /// <summary>
        /// Only report file options decide whether files are written for this analysis.
        /// </summary>
        public bool WriteAnyFiles
        {
            get
            {
                return WriteAnyReportFiles;
            }
        }

        public override void Dispose()
        {

        }

        /// <summary>
        /// Returns a new empty collection on each call.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// The setter replaces the counts report collection on the exercise analysis itself.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get
            {
                return this.m_oExerciseAna.SelectedCountsReportFileOptions;
            }
            set
            {
                this.m_oExerciseAna.SelectedCountsReportFileOptions = value;
            }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get
            {
                return this.m_oExerciseAna.SelectedCountsUtilityFileOptions;
            }
            set
            {
                this.m_oExerciseAna.SelectedCountsUtilityFileOptions = value;
            }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get
            {
                return m_oExerciseAna.SelectedCountsMiscFileOptions;
            }
            set
            {
                m_oExerciseAna.SelectedCountsMiscFileOptions = value;
            }
        }

        /// <summary>
        /// Fills a new Summary sheet in fpResults. The layout is a title, a settings block, a
        /// header row, then one row per item, starting at row 10 when neither optional row is
        /// present.
        /// </summary>
        private void PaintResults(Counts oCounts, int lNumSets, MaxDiffIncludedResponses oIncludedResponses, FarpointSpreadWrapper fpResults, List<string> excludedRespondentsNoTasks)
        {
            string sIncludedSet = "";

            // The current arithmetic-error settings are saved here and written back at the end of
            // the method.
            bool use = fpResults.UseDoubleArithmeticError;
            double err = fpResults.DoubleArithmeticError;
            // The arithmetic-error value is set to -1.0 while the cells are painted.
            fpResults.UseDoubleArithmeticError = true;
            fpResults.DoubleArithmeticError = -1.0;

            SheetView oSheetView = new SheetView
            {
                SheetName = "Summary",
                DefaultStyle =
                {
                    VerticalAlignment = CellVerticalAlignment.Center
                },
                GrayAreaBackColor = SystemColors.AppWorkspace,
                AutoUpdateNotes = false,
                AutoCalculation = false,
                Protect = false
            };

            fpResults.Spread.Sheets.Add(oSheetView);
            fpResults.Spread.ActiveSheet = oSheetView;
            fpResults.Protect = false;
            // Rows are one per item, plus 10 for the title, settings block, spacer and header,
            // plus 1 when a weight field adds the weighted-respondent row, plus 1 when the
            // excluded-IDs row is written. For example, 20 items with weighting and no excluded
            // respondents gives 20 + 10 + 1 = 31 rows.
            fpResults.MaxRows = m_iNumItems + 10 + (string.IsNullOrEmpty(m_oExerciseAna.WeightField) ? 0 : 1)
                + (excludedRespondentsNoTasks != null && excludedRespondentsNoTasks.Count > 0 ? 1 : 0);
            // Nine columns hold a margin, the label, the item number, three best columns and three
            // worst columns; best-only drops the three worst columns. Any other mode leaves
            // MaxCols unchanged.
            if (oIncludedResponses == MaxDiffIncludedResponses.ALL)
            {
                fpResults.MaxCols = 9;
            }
            else if (oIncludedResponses == MaxDiffIncludedResponses.BEST_ONLY)
            {
                fpResults.MaxCols = 6;
            }

            fpResults.ClearHeaders();
            fpResults.SetRowHeight(0, 15.25f);
            // Column 0 is a narrow margin and column 1 is wide enough for item labels.
            fpResults.SetColWidth(0, 2);
            fpResults.SetColWidth(1, 190);
            fpResults.SetColWidth(2, 88);
            fpResults.SetColWidth(3, 88);
            fpResults.SetColWidth(4, 88);
            fpResults.SetColWidth(5, 88);
            if (oIncludedResponses == MaxDiffIncludedResponses.ALL)
            {
                fpResults.SetColWidth(6, 88);
                fpResults.SetColWidth(7, 88);
                fpResults.SetColWidth(8, 88);
            }
            // Freezes the margin and label columns so labels stay visible while scrolling across
            // the counts.
            fpResults.ColsFrozen = 2;
            fpResults.ClearColHeaders();

            // Print out exercise parameters
            int iRow = 1;
            fpResults.SetHeader(iRow, 1, "MaxDiff Counts Analysis");
            fpResults.AddCellSpanMaxCols(iRow, 1);
            // Skipping two rows leaves row 2 blank, so the exercise name goes in row 3.
            iRow += 2;
            fpResults.SetText(iRow, 1, "MaxDiff Exercise");
            fpResults.SetText(iRow, 2, m_oExercise.Name);
            fpResults.AddCellSpanMaxCols(iRow, 2);

            iRow++; // New row
            fpResults.SetText(iRow, 1, "Sets Included");
            List<int> arrlIncludedSets = m_oExerciseAna.SetsIncluded;
            // A full match gives "All" and an empty list gives "None"; otherwise the zero-based
            // indexes are shown one-based. For example, {0, 2, 5} gives "1, 3, 6", and {4} alone
            // gives "Set 5".
            if (arrlIncludedSets.Count == lNumSets)
            {
                sIncludedSet = "All";
            }
            else if (arrlIncludedSets.Count == 0)
            {
                sIncludedSet = "None";
            }
            else
            {
                for (int i = 0; i <= arrlIncludedSets.Count - 1; i++)
                {
                    if (i == 0)
                    {
                        if (arrlIncludedSets.Count == 1)
                        {
                            sIncludedSet = "Set " + (arrlIncludedSets[i] + 1);
                        }
                        else
                        {
                            sIncludedSet = (arrlIncludedSets[i] + 1).ToString();
                        }
                    }
                    else
                    {
                        sIncludedSet = sIncludedSet + ", " + (arrlIncludedSets[i] + 1);
                    }
                }
            }

            fpResults.SetText(iRow, 2, sIncludedSet);
            fpResults.AddCellSpanMaxCols(iRow, 2);

            iRow++; // New row
            fpResults.SetText(iRow, 1, "Respondents Included");
            fpResults.SetText(iRow, 2, FilterManager.GetRespFilterDescription(m_oExerciseAna.RespFilter));
            fpResults.AddCellSpanMaxCols(iRow, 2);

            iRow++; // New Row
            fpResults.SetText(iRow, 1, "Total Number of Respondents");
            fpResults.SetLongLeft(iRow, 2, oCounts.TotalRespondents);

            iRow++; // New Row
            // The row pointer moves only when this row is written, matching the conditional +1 in
            // MaxRows.
            if (excludedRespondentsNoTasks != null && excludedRespondentsNoTasks.Count > 0)
            {
                fpResults.SetText(iRow, 1, "Respondent IDs Excluded -- No Included Tasks");
                fpResults.SetText(iRow, 2, string.Join(", ", excludedRespondentsNoTasks));
                iRow++; // New Row
            }

            // The weighted total is shown to one decimal and adds one row, again matching MaxRows.
            if (!string.IsNullOrEmpty(m_oExerciseAna.WeightField))
            {
                fpResults.SetText(iRow, 1, "Total Number of Weighted Respondents");
                fpResults.SetDoubleLeft(iRow, 2, oCounts.RespondentWeightSum, 1);
                iRow++; // New Row
            }

            fpResults.SetText(iRow, 1, "Total Number of Sets");
            fpResults.SetLongLeft(iRow, 2, oCounts.TotalSets);

            // Leaves one blank row between the settings block and the header; with no optional
            // rows the header lands on row 9.
            iRow += 2; // Two new rows

            // Create column headings
            fpResults.SetBanner(iRow, 1, "Label");
            fpResults.SetBannerRight(iRow, 2, "Item Number");
            fpResults.SetBannerRight(iRow, 3, "Times Shown - Best");
            fpResults.SetBannerRight(iRow, 4, "Times Selected Best");
            fpResults.SetBannerRight(iRow, 5, "Best Count Proportion");
            if (oIncludedResponses == MaxDiffIncludedResponses.ALL)
            {
                fpResults.SetBannerRight(iRow, 6, "Times Shown - Worst");
                fpResults.SetBannerRight(iRow, 7, "Times Selected Worst");
                fpResults.SetBannerRight(iRow, 8, "Worst Count Proportion");
            }

            // Gives the header row extra height above the normal row height.
            fpResults.SetRowHeight(iRow, 31);
            // The bottom border spans only the columns written for the current mode: columns 1 to
            // 5, or 1 to 8.
            if (oIncludedResponses == MaxDiffIncludedResponses.BEST_ONLY)
            {
                fpResults.SetCellBorder(iRow, 1, iRow, 5, EFarPointCellBorderStyleIndex.Enum.BOTTOM, SystemColors.GrayText, 1);
            }
            else if (oIncludedResponses == MaxDiffIncludedResponses.ALL)
            {
                fpResults.SetCellBorder(iRow, 1, iRow, 8, EFarPointCellBorderStyleIndex.Enum.BOTTOM, SystemColors.GrayText, 1);
            }

            // The item-number column gets a right border from the header down to iRow +
            // m_iNumItems, which is the last item row because items start on the next row.
            fpResults.SetCellBorder(iRow, 2, iRow + m_iNumItems, 2, EFarPointCellBorderStyleIndex.Enum.RIGHT, SystemColors.GrayText, 1);
            // The header's item-number cell gets both right and bottom borders.
            fpResults.SetCellBorder(iRow, 2, iRow, 2, EFarPointCellBorderStyleIndex.Enum.RIGHT | EFarPointCellBorderStyleIndex.Enum.BOTTOM, SystemColors.GrayText, 1);

            iRow++; // New Row

            // Print out item counts
            double[] arrBestShownCounts = oCounts.BestShownCounts;
            double[] arrBestSelectedCounts = oCounts.BestSelectedCounts;
            double[] arrBestProportions = oCounts.BestProportions;
            double[] arrWorstShownCounts = oCounts.WorstShownCounts;
            double[] arrWorstSelectedCounts = oCounts.WorstSelectedCounts;
            double[] arrWorstProportions = oCounts.WorstProportions;


            // If no list is found under the exercise's list name, the header is written but no
            // item rows follow.
            PredefinedList pdlItemsList = ((ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager")).GetParentListByName(m_oExercise.ListName);
            if (pdlItemsList != null)
            {
                // Each count array and the item list are indexed up to m_iNumItems - 1, so each
                // must hold at least that many entries.
                for (int i = 0; i < m_iNumItems; i++)
                {
                    fpResults.SetText(iRow, 1, pdlItemsList[i].FriendlyLabelOrDisplayTextIfNone);
                    // Item numbers are shown one-based, so index 0 appears as item 1.
                    fpResults.SetLong(iRow, 2, i + 1);
                    fpResults.SetDouble(iRow, 3, arrBestShownCounts[i], 1);
                    fpResults.SetDouble(iRow, 4, arrBestSelectedCounts[i], 1);
                    // Proportions get three decimals and counts get one.
                    fpResults.SetDouble(iRow, 5, arrBestProportions[i], 3);
                    // Worst columns are filled only in ALL mode, matching the headers and MaxCols
                    // set above.
                    if (oIncludedResponses == MaxDiffIncludedResponses.ALL)
                    {
                        fpResults.SetDouble(iRow, 6, arrWorstShownCounts[i], 1);
                        fpResults.SetDouble(iRow, 7, arrWorstSelectedCounts[i], 1);
                        fpResults.SetDouble(iRow, 8, arrWorstProportions[i], 3);
                    }
                    iRow++;
                }
            }

            // Puts back the arithmetic-error settings saved at the start of the method.
            fpResults.UseDoubleArithmeticError = use;
            fpResults.DoubleArithmeticError = err;
        }
    }
}
