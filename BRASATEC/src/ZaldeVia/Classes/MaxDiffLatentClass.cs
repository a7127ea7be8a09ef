/*
 * Runs a latent class estimation for a MaxDiff exercise inside a cancellable progress dialog, then
 * builds a spreadsheet report and stores it with per-respondent utility records in the active
 * respondents table. ComputeClicked creates the spreadsheet wrapper, prepares, codes and estimates
 * respondents inside the progress form's action, and, unless the run was cancelled, hands this
 * object to the report generator both as the report grid and as the settings source. The grid
 * members act as a cursor over the active sheet: each Write fills the active cell and moves one
 * column right, and LineFeed moves down and back to column 0. Merged rows, column widths and row
 * heights are collected per sheet while writing and applied when the next tab is added or writing
 * finishes. Every grid method dereferences the wrapper, so ComputeClicked must have created it
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using LumenWorks.Framework.IO.Csv;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Application;
using BRASATEC.Numerical;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Modules.EAnalysisSettings;
using BRASATEC.ZaldeVia.Other;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Utility.IO;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffLatentClass : MaxDiffAnalysis, IReportGrid, ILClassSettings, ILatentClassSettings
	{
		/// <summary>
		/// Getter-only with no setter, so it is always -1.
		/// </summary>
		public int MaxDegreeOfParallelism { get; } = -1;

		/// <summary>
		/// Rows of the current sheet written with MergeTop; each is spanned from column 0 across
		/// all columns when the sheet is closed out. A row written twice with MergeTop is listed
		/// twice.
		/// </summary>
		readonly List<int> m_oMergedRows;
		/// <summary>
		/// Column index mapped to the largest preferred width seen among ExactWidth cells of that
		/// column on the current sheet.
		/// </summary>
		readonly Dictionary<int, int> m_oAutoWidthColumns;
		/// <summary>
		/// Row index mapped to the largest preferred height seen among ExactHeight cells of that
		/// row on the current sheet.
		/// </summary>
		readonly Dictionary<int, int> m_oAutoHeightRows;
	    private const int m_lNumDecimalPlaces = 5; // Standard for all worksheets.
		/// <summary>
		/// Created anew by each ComputeClicked and disposed there after its dialog closes; Dispose
		/// below disposes it again.
		/// </summary>
		TextProgressForm m_oProgressForm;
		/// <summary>
		/// Stays null until ComputeClicked runs; each run replaces it with a new empty spreadsheet.
		/// </summary>
		private FarpointSpreadWrapper _mOFpSpreadWrapper;

		public MaxDiffLatentClass(IDialogService dialogService, ILicenseManager licenseManager) : base(dialogService, licenseManager)
		{
			m_oMergedRows = new List<int>();
			m_oAutoHeightRows = new Dictionary<int, int>();
			m_oAutoWidthColumns = new Dictionary<int, int>();
		}

        /// <summary>
        /// Returns the start time of a finished run, or null if estimation reports Cancelled. The
        /// heavy work runs in the progress form's action while the modal dialog is shown;
        /// everything after ShowDialog runs only once that action has ended.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window)
	    {
	        // Captured before the dialog opens, so the returned time is when the run started, not
	        // when it finished.
	        DateTime timeStamp = DateTime.Now;

			// The report generator fills this spreadsheet through the grid methods of this class,
			// and it is then saved as the report file.
			_mOFpSpreadWrapper = new FarpointSpreadWrapper()
			{
				Spread = new FpSpread()
			};
			
            // These locals are captured by the action delegate and read after the dialog closes.
            int numRespondents = 0;
            ILatentClassResults newResults = null;
		    LatentClassResult newResult = null;

			//Find Setting, Prepare Respondent
			m_oProgressForm = new TextProgressForm
			{
				ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Continuous,
				CancelEnable = true,
				Action = delegate
				{
					m_oProgressForm.SendMessage("Preparing Respondent ");

				    // The action reads the base fields m_oExercise and m_oExerciseAna, not the
				    // method parameters; the parameters are passed to Initialize before the dialog
				    // is shown.
				    string strExerciseName = m_oExercise.Name;
                    long lDesignId = m_oExercise.DesignParams.DesignId;
                    int iNumItemsPerSet = m_oExercise.DesignParams.NumItemsPerSet;

                    // WorstChoice alone excludes best answers, BestChoice alone excludes worst
                    // answers, and any other task type includes both.
                    bool bIncludeBest = (m_oExerciseAna.LatentClassSettings.BestWorstTaskType != BestWorstBuildOptions.WorstChoice);
                    bool bIncludeWorst = (m_oExerciseAna.LatentClassSettings.BestWorstTaskType != BestWorstBuildOptions.BestChoice);

                    // Besides the list, this returns the personal item list whose labels become
                    // the item labels further down.
                    IList oList = GetList(out PredefinedList personalItemList);

                    //Setup Reader
                    m_oProgressForm.SendMessage("Reading design file");
                    MaxDiffDesignFile oDesignReader = GetDesignFile(lDesignId);
                    string sDesignId = oDesignReader.DesignId.ToString(CultureInfo.InvariantCulture);
                    string sDesignerVersion = oDesignReader.DesignerVersion.ToString(CultureInfo.InvariantCulture);

				    RespondentsDataView oRespondents = GetDataTable(EAnalysisSettings.Enum.MAXDIFF_LATENTCLASS, strExerciseName, oList, false);

					PrepDbAnchoredScalingDirectLogic();

					StringCollection strOmittedIds = new StringCollection();
					// TotalResps on these settings is checked right after GetRespondents, so they
					// must be passed to that call.
					MaxDiffSettings scoresSettings = new MaxDiffSettings(iNumItemsPerSet){ IncludeBest = bIncludeBest, IncludeWorst = bIncludeWorst };
					List<string> warnings = new List<string>();

					m_oProgressForm.SendMessage("Fetching respondents");
                    List<Respondent> respondents = GetRespondents(oList, "Preparing Respondent ", oDesignReader, sDesignerVersion,
                        sDesignId, strExerciseName, oRespondents, strOmittedIds, scoresSettings, ref warnings);

					// Throws from inside the progress action, before any coding or estimation.
					if (scoresSettings.TotalResps == 0)
					{
						throw new Exception("No respondents or sets were included.  Please check your Scores settings and/or data file.");
					}

					string[] itemLabels = (from x in personalItemList select x.FriendlyLabelOrDisplayTextIfNone).ToArray();
		            AnchorMethod anchorMethod = GetAnchorMethod();
                    MaxDiffIncludedResponses iOutputAllAlternatives = GetIncludedResponses();

                    m_oProgressForm.SendMessage("Coding respondents");
                    // Codes the fetched respondents using the item labels, set size, anchor method
                    // and included-response option.
                    INewMaxDiffDataProvider iInputData = new NewMaxDiffDataProvider((string[])itemLabels, iNumItemsPerSet, anchorMethod, respondents, iOutputAllAlternatives);

		            // Kept for the settings summary sheet written after the dialog closes.
		            numRespondents = iInputData.RespondentCount;

                    m_oProgressForm.SendMessage("Estimating Latent Class Utilities");
					m_oProgressForm.SendProgress(0); // Show progress bar immediately.

					// Run latent class analysis:
                    newResult = LatentClass.Estimate(iInputData, this, m_oProgressForm, out newResults);
				}
			};

            // Initialize receives the progress form before the dialog is shown, and the modal
            // dialog blocks this method until the action ends or is cancelled.
            Initialize(oExercise, oExerciseAna, m_oProgressForm, EAnalysisSettings.Enum.MAXDIFF_LATENTCLASS, window.GetWin32Window());
            m_oProgressForm.ShowDialog(window.GetWin32Window());
            m_oProgressForm.Dispose();

		    // A cancelled run writes no report, utilities or files and returns null.
		    if (newResult.Status != LatentClassResultStatus.Cancelled)
		    {
		        var recordsForDb = new List<LighthouseUtilityRecord>();

		        // Create the output report:
                LatentClassReportGenerator.GenerateLatentClass(newResults, this, this,
       	            !string.IsNullOrEmpty(m_oExerciseAna.WeightField), ReportStandardErrors, TabulateSolutions);

		        recordsForDb = RecordsFromILatentClassResults(newResults);

		        // The None-parameter flag and the utility records are both stored under the run
		        // name.
		        RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, m_oExerciseAna.LatentClassSettings.EstimateNone);
		        RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, recordsForDb, true);

		        // Insert the settings summary sheet:
		        _mOFpSpreadWrapper.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, numRespondents.ToString(), AnalysisSettingsEnum.MAXDIFF_LATENTCLASS));

		        // Set up some settings on the sheets, and set the first sheet to active.
		        for (int i = 0; i < _mOFpSpreadWrapper.SheetCount; i++)
		        {
		            // The header and protection settings below go through ActiveSheet, so the
		            // sheet must be made active first.
		            _mOFpSpreadWrapper.ActiveSheet = i;
		            _mOFpSpreadWrapper.Spread.ActiveSheet.RowHeader.Columns[0].Width = (float) 2.0;
		            _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnHeader.Rows[0].Height = (float) 15.25;
                    // Give every sheet the same header sizes, and leave the sheets unprotected.
                    _mOFpSpreadWrapper.Spread.ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
		            _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;
		            _mOFpSpreadWrapper.Spread.Sheets[i].Protect = false;
		        }

		        // The first sheet is made current before saving.
		        _mOFpSpreadWrapper.Sheet = 0;

		        using (var memoryStream = new MemoryStream())
		        {
		            // Saved as an OOXML workbook without formulas into memory, and its bytes are
		            // stored for the run under the key "report".
		            _mOFpSpreadWrapper.Spread.SaveExcel(memoryStream,
		                FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
		            RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName,
		                new List<KeyValuePair<string, byte[]>>()
		                {
		                    new KeyValuePair<string, byte[]>("report", memoryStream.ToArray())
		                });
		        }

		        return timeStamp;
		    }

		    return default(DateTime?);
        }

	    /// <summary>
	    /// Builds one record per respondent for each solution group size. For sizes 2 to 4 and 100
	    /// respondents this gives 300 records, in order of group size and then respondent index.
	    /// </summary>
	    private List<LighthouseUtilityRecord> RecordsFromILatentClassResults(ILatentClassResults newResults)
	    {
	        var recordsForDb = new List<LighthouseUtilityRecord>();
	        var totalRespondentCount = newResults.RespondentCount;
	        foreach (int groupSize in SolutionGroupSizes)
	        {
	            for (int i = 0; i < totalRespondentCount; i++)
	            {
	                string respondentID = null;
	                double weight = 0;
	                // These initial values are replaced by the out arguments of GetRespondent.
	                double[] probabilities = new double[0];
	                double[] utilities = new double[0];

	                newResults.GetRespondent(
	                    i,
	                    groupSize,
	                    out respondentID,
	                    out weight,
	                    out probabilities,
	                    out utilities);

	                // Membership is the 1-based position of the highest class probability; for
	                // probabilities 0.2, 0.7, 0.1 it is 2.
	                var groupMembership = probabilities.IndexOf(v => v == probabilities.Max()) + 1;

	                // UtilityFit is always 1, and LatentClassGroupNumber records the solution's
	                // group count, not the respondent's class.
	                var newRecord = new LighthouseUtilityRecord()
	                {
	                    ID = respondentID,
	                    UtilityFit = 1,
	                    Weight = weight,
	                    Utilities = utilities,
	                    LatentClassGroupNumber = groupSize,
	                    LatentClassGroupMembership = groupMembership
	                };
	                recordsForDb.Add(newRecord);
	            }
	        }

	        return recordsForDb;
	    }


	    /// <summary>
	    /// Releases the progress form of the last run.
	    /// </summary>
	    public override void Dispose()
		{
			m_oProgressForm.Dispose();
		}

		/// <summary>
		/// No misc file options are offered; each call returns a new empty collection.
		/// </summary>
		public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
		{
			var listToReturn = new ObservableCollection<MiscFileOptions>();

		    return listToReturn;
		}

		/// <summary>
		/// These three option properties read and write the exercise's latent class settings
		/// directly, so changes here are changes to the stored settings.
		/// </summary>
		public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
		{
			get { return m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions; }
			set { m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions = value; }
		}

		public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
		{
			get { return m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions; }
			set { m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions = value; }
		}

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions; }
            set { m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions = value; }
        }

        /// <summary>
        /// True when the selected utility file options contain UTILITIES_ONLINE_SIM.
        /// </summary>
        public bool WriteLay
	    {
	        get
	        {
	            return m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
	        }
	    }

	    /// <summary>
	    /// Tests the same UTILITIES_ONLINE_SIM option as WriteLay.
	    /// </summary>
	    public bool WriteCsv
	    {
            get
            {
                return m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
            }
        }
        public bool WriteAnyReportFiles
        {
            get
            {
                // A null options collection makes the comparison false, so it counts as no report
                // files.
                return m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions?.Count > 0;
            }
        }
        public bool WriteAnyFiles => WriteLay || WriteCsv || WriteAnyReportFiles;

        /// <summary>
        /// Closes out the current sheet by applying its pending merges, widths and heights, then
        /// adds a new 1x1 sheet and makes it active. Calls from another thread are marshalled to
        /// the spreadsheet's thread.
        /// </summary>
        public void AddTab(string strTitle = "")
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(() => AddTab(strTitle)));
				return;
			}

			// After BeginWriting clears the sheets there may be no active sheet, and then nothing
			// is applied.
			if (_mOFpSpreadWrapper.Spread.ActiveSheet != null)
			{
				foreach (int t in m_oMergedRows)
				{
					// The span uses the sheet's column count at close-out, so it covers columns
					// added after the row was written.
					_mOFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(t, 0, 1, _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
				}

				foreach (int iCol in m_oAutoWidthColumns.Keys)
				{
					_mOFpSpreadWrapper.Spread.ActiveSheet.Columns[iCol].Width = m_oAutoWidthColumns[iCol];
				}

				foreach (int iRow in m_oAutoHeightRows.Keys)
				{
					_mOFpSpreadWrapper.Spread.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
				}
			}

			// New sheets are unprotected, centre cells vertically and do not recalculate
			// automatically.
			SheetView oTempSheetView = new SheetView();
			oTempSheetView.SheetName = strTitle;
			oTempSheetView.DefaultStyle.VerticalAlignment = CellVerticalAlignment.Center;
            oTempSheetView.GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace;
			oTempSheetView.AutoUpdateNotes = false;
			oTempSheetView.AutoCalculation = false;
			oTempSheetView.Protect = false;

			_mOFpSpreadWrapper.Spread.Sheets.Add(oTempSheetView);
			_mOFpSpreadWrapper.Spread.ActiveSheet = oTempSheetView;

			// A sheet starts with one cell and grows as Write and LineFeed move the cursor.
			_mOFpSpreadWrapper.Spread.ActiveSheet.RowCount = 1;
			_mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount = 1;
			_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex = 0;
			_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;

			// Cleared only after being applied to the old sheet, so the pending layout starts
			// empty for the new one.
			m_oMergedRows.Clear();
			m_oAutoHeightRows.Clear();
			m_oAutoWidthColumns.Clear();
		}

		/// <summary>
		/// Writes a value at the cursor with the given alignment, font style and cell flags, then
		/// advances one column through Write(). Unlike the other overload, this one does not
		/// marshal to the spreadsheet's thread before touching the cell.
		/// </summary>
		public void Write(object obj, ReportGridAlignment alignment = ReportGridAlignment.Left, ReportGridFontStyle fstyle = ReportGridFontStyle.Normal, ReportGridCellStyles cstyle = 0)
		{
			Cell oCell = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
			oCell.Value = obj;
			// Only boxed doubles get the numeric type with five decimals, a "." separator and no
			// currency symbol; ints and decimals keep the default cell type.
			if (obj is double)
			{
				oCell.CellType = new CurrencyCellType
				{
					DecimalPlaces = m_lNumDecimalPlaces,
					DecimalSeparator = ".",
					LeadingZero = LeadingZero.Yes,
					NegativeFormat = CurrencyNegativeFormat.NegativeSignPrefix,
					ReadOnly = false,
					ShowCurrencySymbol = false,
					SpinButton = false,
					Static = false,
					EnableSubEditor = false,
				};
			}

			int iRow = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex;
			int iCol = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex;

			// An alignment outside these three cases leaves the cell's alignment unchanged.
			switch (alignment)
			{
				case ReportGridAlignment.Left:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Left;
					break;
				case ReportGridAlignment.Center:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Center;
					break;
				case ReportGridAlignment.Right:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Right;
					break;
			}

		    System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;

			switch (fstyle)
			{
				case ReportGridFontStyle.Normal:
				    fontStyle = System.Drawing.FontStyle.Regular;
					break;
				case ReportGridFontStyle.Bold:
				    fontStyle = System.Drawing.FontStyle.Bold;
					break;
				case ReportGridFontStyle.Italic:
				    fontStyle = System.Drawing.FontStyle.Italic;
    					break;
				case ReportGridFontStyle.Underline:
				    fontStyle = System.Drawing.FontStyle.Underline;
					break;
				case ReportGridFontStyle.Strikethrough:
				    fontStyle = System.Drawing.FontStyle.Strikeout;
					break;
				default:
					// The value and alignment are already set when this throws, and the cursor is
					// not advanced.
					throw new ArgumentOutOfRangeException(nameof(fstyle), fstyle, null);
			}

            oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, fontStyle);

			// The merge is deferred until the sheet is closed out, when the final column count is
			// known.
			if (cstyle.HasFlag(ReportGridCellStyles.MergeTop))
				m_oMergedRows.Add(iRow);

			// The preferred size is measured after the value and font are set. Widths 40, 65 and
			// 50 in one column leave 65 recorded.
			if (cstyle.HasFlag(ReportGridCellStyles.ExactWidth))
			{
				System.Drawing.Size oPrefSize = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);

				if (m_oAutoWidthColumns.ContainsKey(iCol))
				{
					m_oAutoWidthColumns[iCol] = Math.Max(m_oAutoWidthColumns[iCol], oPrefSize.Width);
				}
				else
				{
					m_oAutoWidthColumns[iCol] = oPrefSize.Width;
				}
			}

			// Works like the width case but per row, keeping the tallest preferred height.
			if (cstyle.HasFlag(ReportGridCellStyles.ExactHeight))
			{
				System.Drawing.Size oPrefSize = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);

				if (m_oAutoHeightRows.ContainsKey(iRow))
				{
					m_oAutoHeightRows[iRow] = Math.Max(m_oAutoHeightRows[iRow], oPrefSize.Height);
				}
				else
				{
					m_oAutoHeightRows[iRow] = oPrefSize.Height;
				}
			}

			// Take advantage of Spread's border feature to add top and bottom borders.
			if (cstyle.HasFlag(ReportGridCellStyles.TopBorder)
				|| cstyle.HasFlag(ReportGridCellStyles.BottomBorder))
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell.Border = new LineBorder(System.Drawing.Color.Black, 
					1,
					false, 
					false,
					cstyle.HasFlag(ReportGridCellStyles.TopBorder), 
					cstyle.HasFlag(ReportGridCellStyles.BottomBorder));
			}

			// Moving the cursor last means all formatting above applies to the cell just written.
			Write();
		}

        /// <summary>
        /// Starts a report by removing all sheets and switching off cell overflow until
        /// FinishedWriting. When a tab is requested, an empty title becomes "Summary".
        /// </summary>
        public void BeginWriting(bool bAddTab, string strTitle = "")
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(() => BeginWriting(bAddTab, strTitle)));
				return;
			}

            _mOFpSpreadWrapper.Spread.AllowCellOverflow = false;
            _mOFpSpreadWrapper.Spread.Sheets.Clear();
			if (bAddTab)
			{
				AddTab(!string.IsNullOrEmpty(strTitle) ? strTitle : "Summary");
			}
		}

		/// <summary>
		/// Removes the sheets only; the pending merge and size collections are kept.
		/// </summary>
		public void Clear()
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(Clear));
				return;
			}

			_mOFpSpreadWrapper.Spread.Sheets.Clear();
		}

		/// <summary>
		/// Applies the pending layout to the active sheet, which is the last tab added, then blanks
		/// all headers, moves the Summary sheet to the front, switches cell overflow back on and
		/// selects the first sheet.
		/// </summary>
		public void FinishedWriting()
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(FinishedWriting));
				return;
			}

			foreach (int iRow in m_oMergedRows)
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(iRow, 0, 1, _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
			}

			foreach (int iCol in m_oAutoWidthColumns.Keys)
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.Columns[iCol].Width = m_oAutoWidthColumns[iCol];
			}

			foreach (int iRow in m_oAutoHeightRows.Keys)
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
			}

			// Restore the worksheets and move "Summary" to the first spot.
			for (int i = 0; i < _mOFpSpreadWrapper.Spread.Sheets.Count; i++)
			{
					_mOFpSpreadWrapper.Spread.ActiveSheetIndex = i;
					_mOFpSpreadWrapper.Spread.ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
					_mOFpSpreadWrapper.Spread.ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;

				// Moving Summary from i to 0 shifts the already visited sheets one place right, so
				// index i+1 is still the next unvisited sheet and the loop visits each sheet once.
				if (_mOFpSpreadWrapper.Spread.ActiveSheet.SheetName == "Summary")
				{
					_mOFpSpreadWrapper.Spread.Sheets.Move(i, 0);
				}
			}

			_mOFpSpreadWrapper.Spread.AllowCellOverflow = true;
			_mOFpSpreadWrapper.Spread.ActiveSheetIndex = 0;
		}

		/// <summary>
		/// Grows the sheet by the requested rows and moves the cursor down by the same number, back
		/// to column 0. From row 3, column 5, LineFeed(2) lands on row 5, column 0; zero rows only
		/// resets the column.
		/// </summary>
		public void LineFeed(int iNumRows = 1)
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(() => LineFeed(iNumRows)));
				return;
			}

			_mOFpSpreadWrapper.Spread.ActiveSheet.RowCount += iNumRows;
			_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex += iNumRows;
			_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;

		}

		/// <summary>
		/// Moves the cursor one column right, first adding a column when it sits on the last one,
		/// so the active cell never passes the sheet's edge. With 1 column and the cursor at 0, the
		/// sheet gets 2 columns and the cursor moves to 1.
		/// </summary>
		public void Write()
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(Write));
				return;
			}

			if (_mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount == _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex + 1)
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount++;
			}

			_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex++;
		}

        /// <summary>
        /// Same steps as the other Write overload, but takes drawing types: Near, Center and Far
        /// map to left, centre and right, and the font style is passed on as given, so combined
        /// styles such as bold italic are kept.
        /// </summary>
        public void Write(object obj, System.Drawing.StringAlignment alignment = System.Drawing.StringAlignment.Near, System.Drawing.FontStyle fstyle = System.Drawing.FontStyle.Regular, ReportGridCellStyles cstyle = 0)
		{
			if (_mOFpSpreadWrapper.Spread.InvokeRequired)
			{
				_mOFpSpreadWrapper.Spread.Invoke(new System.Windows.Forms.MethodInvoker(() => Write(obj, alignment, fstyle, cstyle)));
				return;
			}

			Cell oCell = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
			oCell.Value = obj;
			if (obj is double)
			{
				oCell.CellType = new CurrencyCellType
				{
					DecimalPlaces = m_lNumDecimalPlaces,
					DecimalSeparator = ".",
					LeadingZero = LeadingZero.Yes,
					NegativeFormat = CurrencyNegativeFormat.NegativeSignPrefix,
					ReadOnly = false,
					ShowCurrencySymbol = false,
					SpinButton = false,
					Static = false,
					EnableSubEditor = false,
				};
			}

			int iRow = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex;
			int iCol = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex;

			switch (alignment)
			{
				case System.Drawing.StringAlignment.Near:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Left;
					break;
				case System.Drawing.StringAlignment.Center:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Center;
					break;
				case System.Drawing.StringAlignment.Far:
					oCell.HorizontalAlignment = CellHorizontalAlignment.Right;
					break;
			}

			oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, fstyle);

			if (cstyle.HasFlag(ReportGridCellStyles.MergeTop))
				m_oMergedRows.Add(iRow);

			if (cstyle.HasFlag(ReportGridCellStyles.ExactWidth))
			{
				System.Drawing.Size oPrefSize = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);

				if (m_oAutoWidthColumns.ContainsKey(iCol))
				{
					m_oAutoWidthColumns[iCol] = Math.Max(m_oAutoWidthColumns[iCol], oPrefSize.Width);
				}
				else
				{
					m_oAutoWidthColumns[iCol] = oPrefSize.Width;
				}
			}

			if (cstyle.HasFlag(ReportGridCellStyles.ExactHeight))
			{
				System.Drawing.Size oPrefSize = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);

				if (m_oAutoHeightRows.ContainsKey(iRow))
				{
					m_oAutoHeightRows[iRow] = Math.Max(m_oAutoHeightRows[iRow], oPrefSize.Height);
				}
				else
				{
					m_oAutoHeightRows[iRow] = oPrefSize.Height;
				}
			}

			// Take advantage of Spread's border feature to add top and bottom borders.
			if (cstyle.HasFlag(ReportGridCellStyles.TopBorder)
				|| cstyle.HasFlag(ReportGridCellStyles.BottomBorder))
			{
				_mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell.Border = new LineBorder(System.Drawing.Color.Black,
					1,
					false,
					false,
					cstyle.HasFlag(ReportGridCellStyles.TopBorder),
					cstyle.HasFlag(ReportGridCellStyles.BottomBorder));
			}

			Write();
		}

	    /// <summary>
	    /// The same five decimal places used for double cells.
	    /// </summary>
	    public int Precision => m_lNumDecimalPlaces;
        /// <summary>
        /// Each count goes through an explicit Setting&lt;int&gt; cast before conversion to int.
        /// </summary>
        public int MinGroups => (int)(Setting<int>)m_oExerciseAna.LatentClassSettings.MinGroups;
        public int MaxGroups => (int)(Setting<int>)m_oExerciseAna.LatentClassSettings.MaxGroups;
        public int NumReplications => (int)(Setting<int>)m_oExerciseAna.LatentClassSettings.NumReplications;
        /// <summary>
        /// Inclusive range from MinGroups to MaxGroups: 2 and 5 give 2, 3, 4, 5. MaxGroups equal to
        /// MinGroups - 1 gives an empty array, and anything lower makes Enumerable.Range throw.
        /// </summary>
        public int[] SolutionGroupSizes => Enumerable.Range(MinGroups, MaxGroups - MinGroups + 1).ToArray();
        /// <summary>
        /// Alias of NumReplications.
        /// </summary>
        public int ReplicationCount => NumReplications;
        public int MaxIterations => (int)(Setting<int>)m_oExerciseAna.LatentClassSettings.MaxIterations;

        public double ConvergenceLimit => (double)(Setting<double>)m_oExerciseAna.LatentClassSettings.ConvergenceLimit;

        /// <summary>
        /// Reads the constraint pairs from the scores settings, not the latent class settings,
        /// taking the first two entries of each row as items A and B. Each row must have at least
        /// two entries.
        /// </summary>
        public int[][] Constraints
        {
            get
            {
                var constraints = m_oExerciseAna.ScoresSettings.Constraints.To2DArray();
                var rConstraints = new List<Constraint>();
                for (int i = 0; i < constraints.Length; i++)
                {
                    var rConstraint = new Constraint();
                    rConstraint.ItemA = constraints[i][0];
                    rConstraint.ItemB = constraints[i][1];
                    rConstraints.Add(rConstraint);
                }

                // Coded with the base class's item count and the current anchor method, so the
                // result depends on both.
                return ConstraintCoder.Code(rConstraints, m_iNumItems, GetAnchorMethod());
            }
        }

        /// <summary>
        /// These flags are read live from the latent class settings on each access.
        /// </summary>
        public bool UseScaleConstraints => m_oExerciseAna.LatentClassSettings.UseScaleConstraints;
        public bool ReportStandardErrors => m_oExerciseAna.LatentClassSettings.ReportStandardErrors;
        public bool TabulateSolutions => m_oExerciseAna.LatentClassSettings.TabulateSolutions;
        public bool DisplayRescaledUtils => m_oExerciseAna.LatentClassSettings.DisplayRescaledUtils;
        public int RandomSeed => (int)(Setting<int>)m_oExerciseAna.LatentClassSettings.RandomSeed;
    }
}
