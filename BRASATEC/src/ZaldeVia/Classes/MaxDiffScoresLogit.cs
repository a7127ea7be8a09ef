/*
 * Runs an aggregate MaxDiff logit estimation for one exercise and stores its utilities and an
 * Excel report under a named utility run. ComputeClicked gathers respondents and passes a data
 * provider to LatentClass.Estimate, with this object supplying the settings and progress
 * callbacks. LatentClassReportGenerator then writes the report back through this object's
 * IReportGrid methods. Those methods share a cursor on the active sheet of m_oFpSpreadWrapper,
 * along with pending merge, width and height lists that are applied only when AddTab or
 * FinishedWriting runs. The finished workbook, with optional on-the-fly scores and a settings
 * summary sheet, is saved as bytes into the respondents table.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Shared;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;
using Constraint = BRASATEC.Analysis.MaxDiff.Constraint;

// ReSharper disable LocalizableElement

namespace BRASATEC.ZaldeVia.Classes
{
	public class MaxDiffScoresLogit : MaxDiffAnalysis, IReportGrid, ILogitSettings, ILogitProgress, ILatentClassSettings
	{
		/// <summary>
		/// Row indexes on the active sheet where a cell was written with the Merge style; at flush
		/// each becomes a span from column 0 across all current columns.
		/// </summary>
		private readonly List<int> m_oMergedRows;
		/// <summary>
		/// Maps a column index to the largest preferred cell width seen so far in that column on
		/// the active sheet; applied at flush.
		/// </summary>
		private readonly Dictionary<int, int> m_oAutoWidthColumns;
		/// <summary>
		/// Maps a row index to the largest preferred cell height seen so far in that row on the
		/// active sheet; applied at flush.
		/// </summary>
		private readonly Dictionary<int, int> m_oAutoHeightRows;
		private const int m_lNumDecimalPlaces = 5;
		/// <summary>
		/// Workbook the report is written into; it is created inside ComputeClicked before
		/// estimation, and every IReportGrid method reads it.
		/// </summary>
		private FarpointSpreadWrapper m_oFpSpreadWrapper;

		public int MaxDegreeOfParallelism { get; } = -1;
		/// <summary>
		/// Only a group size of 1 with a single replication is requested; ComputeClicked
		/// correspondingly stores one utility record for the whole sample.
		/// </summary>
		public int[] SolutionGroupSizes { get; } = {  1 };
		public int ReplicationCount { get; } = 1;
		public int RandomSeed { get; } = 1;

		public MaxDiffScoresLogit(IDialogService dialogService, ILicenseManager licenseManager)
			: base(dialogService, licenseManager)
		{
			m_oMergedRows = new List<int>();
			m_oAutoHeightRows = new Dictionary<int, int>();
			m_oAutoWidthColumns = new Dictionary<int, int>();
		}

		/// <summary>
		/// Returns the time the run started, or null when no respondents qualify or estimation is
		/// cancelled; the delegate assigns null to the captured startTime, which is read only after
		/// ShowDialog returns.
		/// </summary>
		public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, System.Windows.Window window)
		{
			DateTime? startTime = DateTime.Now;

			// These casts require MaxDiff types; any other exercise type throws
			// InvalidCastException here.
			m_oExercise = (MaxDiffExercise)oExercise;
			m_oExerciseAna = (CMaxDiffExerciseAna)oExerciseAna;

			using (var oProgressForm = new TextProgressForm())
			{
				oProgressForm.CurrentMax = 10;
				oProgressForm.ProgressBarStyle = ProgressBarStyle.Continuous;
				oProgressForm.CancelEnable = true;
				oProgressForm.SendTitleMessage("MaxDiff Logit");
				oProgressForm.SetParameters(0, 100, 1);

				Initialize(oExercise, oExerciseAna, oProgressForm, EAnalysisSettings.Enum.MAXDIFF_LOGIT, window.GetWin32Window());

				// 3. Run the task with progress monitoring.
				oProgressForm.Action = delegate
				{
					// Build Analysis dataset.
					oProgressForm.SendMessage("Preparing Respondent ");
					var strExerciseName = m_oExercise.Name;
					var lDesignInfoID = m_oExercise.DesignParams.DesignId;
					var lNumItemsPerSet = m_oExercise.DesignParams.NumItemsPerSet;
					// WorstOnly drops best choices and BestOnly drops worst choices; any other
					// option keeps both.
					var bIncludeBest = m_oExerciseAna.LogitSettings.BestWorstTaskType != BRASATEC.Analysis.CBC.BestWorstBuildOptions.WorstOnly;
					var bIncludeWorst = m_oExerciseAna.LogitSettings.BestWorstTaskType != BRASATEC.Analysis.CBC.BestWorstBuildOptions.BestOnly;
					IList items = GetList(out var i_poItemList);
					var designFile = GetDesignFile(lDesignInfoID);
					var lDesignNumber = designFile.DesignId.ToString(CultureInfo.InvariantCulture);
					var lDesignVersionNumber = designFile.DesignerVersion.ToString(CultureInfo.InvariantCulture);

					oProgressForm.CurrentMax = 20;

					RespondentsDataView oOriginalRespondentQView = GetDataTable(EAnalysisSettings.Enum.MAXDIFF_LOGIT, strExerciseName, items, false);
					PrepDbAnchoredScalingDirectLogic();

					StringCollection strFilterList = new StringCollection();

					var settings = new MaxDiffSettings(lNumItemsPerSet) { IncludeBest = bIncludeBest, IncludeWorst = bIncludeWorst };
					oProgressForm.SetPosition(20, "");
					oProgressForm.CurrentMax = 30;
					var strNonRankedWarnings = new List<string>();
					// settings.TotalResps, checked just below, is how the outcome of this call is
					// judged.
					List<Respondent> respondents = GetRespondents(items, "Preparing Respondent ", designFile, lDesignVersionNumber, lDesignNumber, strExerciseName, oOriginalRespondentQView, strFilterList, settings, ref strNonRankedWarnings);

					// Zero included respondents stops the run before estimation: a warning box
					// shows, startTime becomes null, and nothing is written to the run.
					if (settings.TotalResps == 0)
					{
						System.Windows.Forms.MessageBox.Show("No respondents or sets were included.  Please check your Scores settings and/or data file.", "Lighthouse Studio",
										MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						startTime = null;
						return;
					}

					var itemList = i_poItemList.Select(x => x.FriendlyLabelOrDisplayTextIfNone).ToArray();
					var anchor = GetAnchorMethod();
					var included = GetIncludedResponses();
					// The provider bundles item labels, set size, anchor method, respondents and
					// the included-response choice for LatentClass.Estimate.
					var oMaxDiffProvider = new NewMaxDiffDataProvider(itemList, lNumItemsPerSet, anchor, respondents, included);

					ILatentClassResults oLogitResults = null;

					// Create grid output results
					m_oFpSpreadWrapper = new FarpointSpreadWrapper();
					// The spread must exist before Estimate and GenerateLogit, because the report
					// is written into it through the IReportGrid calls.
					m_oFpSpreadWrapper.Spread = new FpSpread();

					oProgressForm.SetPosition(30, "");
					oProgressForm.CurrentMax = 70;

					// This object serves as the settings source and the progress form as the
					// reporter; results come back through the ref argument.
					var status = LatentClass.Estimate(oMaxDiffProvider, this, oProgressForm, ref oLogitResults);

					// On cancellation, no utilities or report are written, the start time becomes
					// null, and the bar is set to 100 before leaving.
					if (status.Status == LatentClassResultStatus.Cancelled)
					{
						startTime = null;
						oProgressForm.SetPosition(100, "");
						return;
					}

					// Fills m_oFpSpreadWrapper through this class's IReportGrid methods; the
					// weighting flag is true whenever a WeightField is set.
					LatentClassReportGenerator.GenerateLogit(oLogitResults, this, this, !string.IsNullOrEmpty(m_oExerciseAna.WeightField), m_oExerciseAna.ShowCovarianceMatrix);

					// Write utilities.
					double rlh = 0;
					double[] values = new double[0], util = new double[0];
					string id = null;
					// Only the util array is kept: the utilities from GetRespondent(0, 1, ...) are
					// stored as one record with ID "1", fit and weight 1, and group number -1.
					oLogitResults.GetRespondent(0, 1, ref id, ref rlh, ref values, ref util, false);

					double[] agg_settings = util;

					List<LighthouseUtilityRecord> newUtilities = new List<LighthouseUtilityRecord> 
					{
						new LighthouseUtilityRecord()
						{
							ID = "1",
							UtilityFit = 1,
							Weight = 1,
							Utilities = agg_settings,
							LatentClassGroupNumber = -1
						}
					};

					// The none-parameter flag is recorded for the same run name before the
					// utilities themselves.
					RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, m_oExerciseAna.LogitSettings.EstimateNoneIfPresent);
					RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, newUtilities, true);

					// Perform "On the fly" calculations
					if (m_oExerciseAna.RecreateOnTheFly)
					{
						oProgressForm.CurrentMax = 100;
						oProgressForm.SetPosition(71, "");
						oProgressForm.SendMessage("Computing on the fly scores...");
						// Per-respondent scores from MaxDiffOnTheFlyScores, laid out on a sheet of
						// their own below.
						var results = MaxDiffOnTheFlyScores.ComputeScores(respondents, i_poItemList, oProgressForm);

						oProgressForm.SendMessage("Generating report...");
						var OnTheFlySpread = new FarpointSpreadWrapper();
						OnTheFlySpread.Spread = new FpSpread();
						OnTheFlySpread.SheetCount = 1; // need one sheet to start
						OnTheFlySpread.Protect = false;
						OnTheFlySpread.Sheet = 0;
						OnTheFlySpread.SheetName = "On-the-fly Scores";
						OnTheFlySpread.MaxRows = 1;
						// Wrapper rows and columns are 1-based: columns 1 to 3 hold ID, RLH and
						// R², and items start at column 4, so 10 items give 13 columns.
						OnTheFlySpread.MaxCols = i_poItemList.Count + 3;

						OnTheFlySpread.AddCellSpanMaxCols(1, 1);
						OnTheFlySpread.SetTextColor(1, 1, "Warning: \"On the fly\" scores are rough estimates and Hierarchical Bayes should be used to produce your final utilities.", Color.Red);
						// MaxRows becomes 5, leaving rows 2 and 3 blank between the warning and
						// the title on row 4; the header goes on row 5.
						OnTheFlySpread.MaxRows += 4;

						int iRow = 4;
						OnTheFlySpread.AddCellSpanMaxCols(iRow, 1);
						OnTheFlySpread.SetText(iRow, 1, "On-the-fly Scores");
						OnTheFlySpread.SetCellBorder(iRow, 1, iRow, OnTheFlySpread.MaxCols, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
						iRow++;

						int col1 = 1;
						int col2 = 2;
						int col3 = 3;
						OnTheFlySpread.SetText(iRow, col1, "Respondent Number");
						OnTheFlySpread.SetText(iRow, col2, "Fit statistic (RLH)");
						OnTheFlySpread.SetText(iRow, col3, "Percent Certainty (R²)");
						for (int i = 0; i < i_poItemList.Count; i++)
						{
							OnTheFlySpread.SetText(iRow, i + 4, string.Format("({0}) - {1}", i + 1, i_poItemList[i].FriendlyLabelOrDisplayTextIfNone));
						}
						iRow++;
						// MaxRows is raised in step with iRow throughout, so each row about to be
						// written already exists.
						OnTheFlySpread.MaxRows++;
						foreach (var result in results)
						{
							OnTheFlySpread.SetText(iRow, col1, result.ID);
							OnTheFlySpread.SetDouble(iRow, col2, result.RLH, Precision);
							OnTheFlySpread.SetDouble(iRow, col3, result.RSQ, Precision);

							var col = 4;
							for (var i = 0; i < result.Utilities.Length; i++)
							{
								OnTheFlySpread.SetDouble(iRow, col++, result.Utilities[i], Precision);
							}
							iRow++;
							OnTheFlySpread.MaxRows++;

						}
						// One blank row separates the scores block from the rankings block.
						iRow++;
						OnTheFlySpread.MaxRows++;

						// The rankings title spans the ID column plus one column per rank, that
						// is, the item count plus 1.
						OnTheFlySpread.AddCellSpan(iRow, 1, 1, i_poItemList.Count + 1);
						OnTheFlySpread.SetText(iRow, 1, "On-the-fly Rankings");
						OnTheFlySpread.SetCellBorder(iRow, 1, iRow, i_poItemList.Count + 1, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
						iRow++;
						OnTheFlySpread.MaxRows++;

						OnTheFlySpread.SetText(iRow, col1, "Respondent Number");
						// Rank columns start at column 2, directly after the respondent number,
						// unlike the scores block which starts items at column 4.
						col3 = 2;
						for (int i = 0; i < i_poItemList.Count; i++)
						{
							OnTheFlySpread.SetText(iRow, col3++, string.Format("Rank {0}", i + 1));
						}
						iRow++;
						OnTheFlySpread.MaxRows++;

						foreach (var result in results)
						{
							OnTheFlySpread.SetText(iRow, col1, result.ID);
							var col = 2;
							for (var i = 0; i < result.Ranks.Length; i++)
							{
								OnTheFlySpread.SetLong(iRow, col++, result.Ranks[i]);
							}
							iRow++;
							OnTheFlySpread.MaxRows++;
						}

						// Moves the finished sheet into the report workbook, after the sheets the
						// logit report produced.
						m_oFpSpreadWrapper.Spread.Sheets.Add(OnTheFlySpread.Spread.ActiveSheet);
					}

					// The settings summary is inserted at index 1, right after the first report
					// sheet.
					m_oFpSpreadWrapper.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, respondents.Count.ToString(), AnalysisSettingsEnum.MAXDIFF_LOGIT));

					// Every sheet is unprotected and sheet 0 is made current before export, so the
					// saved workbook opens on the first sheet.
					foreach (SheetView t in m_oFpSpreadWrapper.Spread.Sheets)
					{
						t.Protect = false;
					}
					m_oFpSpreadWrapper.Sheet = 0;

					using (MemoryStream reportStream = new MemoryStream())
					{
						// Saves as OOXML into memory; the bytes are stored under the key "report"
						// for this run rather than written to a file.
						m_oFpSpreadWrapper.Spread.SaveExcel(reportStream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat | FarPoint.Excel.ExcelSaveFlags.DocumentCaching);
						RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>>()
						{
							new KeyValuePair<string, byte[]>("report", reportStream.ToArray())
						});
					}

					oProgressForm.SetPosition(100, "");
				};
				oProgressForm.ShowDialog(m_oWin32Window);
			}

			return startTime;
		}

		public bool WriteLay => m_oExerciseAna.SelectedLogitFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
		public bool WriteCsv => m_oExerciseAna.SelectedLogitFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);
		/// <summary>
		/// A null option list yields false, because a lifted comparison with null is false.
		/// </summary>
		public bool WriteAnyReportFiles => m_oExerciseAna.SelectedLogitFileWriteReportOptions?.Count > 0;

		public bool WriteAnyFiles => WriteLay || WriteCsv || WriteAnyReportFiles;

		public override void Dispose()
		{ }

		public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
		{
			return new ObservableCollection<MiscFileOptions>();
		}

		public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
		{
			get => m_oExerciseAna.SelectedLogitFileWriteReportOptions;
			set => m_oExerciseAna.SelectedLogitFileWriteReportOptions = value;
		}

		public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
		{
			get => m_oExerciseAna.SelectedLogitFileWriteUtilityOptions;
			set => m_oExerciseAna.SelectedLogitFileWriteUtilityOptions = value;
		}

		public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
		{
			get => m_oExerciseAna.SelectedLogitFileWriteMiscOptions;
			set => m_oExerciseAna.SelectedLogitFileWriteMiscOptions = value;
		}

		#region IReportGrid Members
		/// <summary>
		/// Applies pending merges, widths and heights to the sheet being left, then adds a fresh
		/// 1×1 sheet with the cursor at (0,0) and clears the pending lists, which hold indexes for
		/// one sheet only. Merged rows span that sheet's column count at this moment.
		/// </summary>
		public void AddTab(string strTitle = "")
		{
			if (m_oFpSpreadWrapper.Spread.ActiveSheet != null)
			{
				foreach (int iRow in m_oMergedRows)
				{
					m_oFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(iRow, 0, 1, m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
				}
				foreach (int i in m_oAutoWidthColumns.Keys)
				{
					m_oFpSpreadWrapper.Spread.ActiveSheet.Columns[i].Width = m_oAutoWidthColumns[i];
				}
				foreach (int i in m_oAutoHeightRows.Keys)
				{
					m_oFpSpreadWrapper.Spread.ActiveSheet.Rows[i].Height = m_oAutoHeightRows[i];
				}
			}
			var oSheet = new SheetView
			{
				SheetName = strTitle,
				DefaultStyle = { VerticalAlignment = CellVerticalAlignment.Center },
				GrayAreaBackColor = SystemColors.AppWorkspace,
				AutoUpdateNotes = false,
				AutoCalculation = false,
				Protect = false,
			};
			m_oFpSpreadWrapper.Spread.Sheets.Add(oSheet);
			m_oFpSpreadWrapper.Spread.ActiveSheet = oSheet;
			m_oFpSpreadWrapper.Spread.ActiveSheet.RowCount = 1;
			m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnCount = 1;
			m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex = 0;
			m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;
			m_oMergedRows.Clear();
			m_oAutoHeightRows.Clear();
			m_oAutoWidthColumns.Clear();
		}

		/// <summary>
		/// Puts obj into the cursor cell, formats it, records layout requests, then advances one
		/// column. Doubles get a 5-decimal format without a currency symbol and with a "."
		/// separator, so 0.5 shows as 0.50000.
		/// </summary>
		public void Write(object obj, ReportGridAlignment alignment = ReportGridAlignment.Near, ReportGridFontStyle fstyle = ReportGridFontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.Normal)
		{
			Cell cell = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
			cell.Value = obj;
			if (obj is Double)
			{
				CurrencyCellType type = new CurrencyCellType
				{
					Static = false,
					ReadOnly = false,
					EnableSubEditor = false,
					DecimalPlaces = 5,
					LeadingZero = LeadingZero.Yes, ShowCurrencySymbol = false,
					SpinButton = false,
					NegativeFormat = CurrencyNegativeFormat.BeforeCurrencySymbol,
					DecimalSeparator = "."
				};
				cell.CellType = type;
			}
			int iRow = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex;
			int iCol = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex;

			switch (alignment)
			{
				case ReportGridAlignment.Near:
					cell.HorizontalAlignment = CellHorizontalAlignment.Left;
					break;
				case ReportGridAlignment.Center:
					cell.HorizontalAlignment = CellHorizontalAlignment.Center;
					break;
				case ReportGridAlignment.Far:
					cell.HorizontalAlignment = CellHorizontalAlignment.Right;
					break;
			}
			// An undefined font style value throws here, while an undefined alignment above simply
			// leaves the cell's alignment unchanged.
			FontStyle nFontStyle = FontStyle.Regular;
			switch (fstyle)
			{
				case ReportGridFontStyle.Regular:
					nFontStyle = FontStyle.Regular;
					break;
				case ReportGridFontStyle.Bold:
					nFontStyle = FontStyle.Bold;
					break;
				case ReportGridFontStyle.Italic:
					nFontStyle = FontStyle.Italic;
					break;
				case ReportGridFontStyle.Underline:
					nFontStyle = FontStyle.Underline;
					break;
				case ReportGridFontStyle.Strikeout:
					nFontStyle = FontStyle.Strikeout;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(fstyle), fstyle, null);
			}
			// The cell font is the spread's base font with only the chosen style applied.
			cell.Font = new Font(m_oFpSpreadWrapper.Spread.Font, nFontStyle);

			// Only the row index is recorded here; the span is created at AddTab or
			// FinishedWriting, once the sheet's final column count is known.
			if (cstyle.HasFlag(ReportGridCellStyles.Merge))
			{
				m_oMergedRows.Add(iRow);
			}
			if (cstyle.HasFlag(ReportGridCellStyles.AutoColumnWidth))
			{
				// Keeps the widest preferred size seen per column: writing widths of 80 and then
				// 50 in one column leaves 80.
				Size oSize = m_oFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
				if (m_oAutoWidthColumns.ContainsKey(iCol))
				{
					m_oAutoWidthColumns[iCol] = Math.Max(m_oAutoWidthColumns[iCol], oSize.Width);
				}
				else
				{
					m_oAutoWidthColumns[iCol] = oSize.Width;
				}
			}
			if (cstyle.HasFlag(ReportGridCellStyles.AutoRowHeight))
			{
				Size oSize = m_oFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
				if (m_oAutoHeightRows.ContainsKey(iRow))
				{
					m_oAutoHeightRows[iRow] = Math.Max(m_oAutoHeightRows[iRow], oSize.Height);
				}
				else
				{
					m_oAutoHeightRows[iRow] = oSize.Height;
				}
			}

			if (cstyle.HasFlag(ReportGridCellStyles.BorderRight) || cstyle.HasFlag(ReportGridCellStyles.BorderBottom))
			{
				// Left and top borders stay off; right and bottom follow the flags, so a cell can
				// get either one or both.
				m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveCell.Border = new LineBorder(Color.Black, 1, false, false, cstyle.HasFlag(ReportGridCellStyles.BorderRight), cstyle.HasFlag(ReportGridCellStyles.BorderBottom));
			}

			Write();
		}

		/// <summary>
		/// Removes all existing sheets, so anything already in the spread is lost; cell overflow
		/// stays off until FinishedWriting. With bAddTab, an empty title becomes "Summary".
		/// </summary>
		public void BeginWriting(bool bAddTab, string strTitle = "")
		{
			m_oFpSpreadWrapper.Spread.AllowCellOverflow = false;

			m_oFpSpreadWrapper.Spread.Sheets.Clear();
			if (bAddTab)
			{
				AddTab(!string.IsNullOrEmpty(strTitle) ? strTitle : "Summary");
			}
		}

		public void Clear()
		{
			m_oFpSpreadWrapper.Spread.Sheets.Clear();
		}

		/// <summary>
		/// Applies pending layout to the active sheet only, since earlier sheets got theirs in
		/// AddTab. It then gives every sheet blank headers with a row header 2 wide, re-enables
		/// overflow and selects sheet 0.
		/// </summary>
		public void FinishedWriting()
		{
			foreach (int iRow in m_oMergedRows)
			{
				m_oFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(iRow, 0, 1, m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
			}
			foreach (int i in m_oAutoWidthColumns.Keys)
			{
				m_oFpSpreadWrapper.Spread.ActiveSheet.Columns[i].Width = m_oAutoWidthColumns[i];
			}
			foreach (int i in m_oAutoHeightRows.Keys)
			{
				m_oFpSpreadWrapper.Spread.ActiveSheet.Rows[i].Height = m_oAutoHeightRows[i];
			}
			for (int i = 0; i < m_oFpSpreadWrapper.Spread.Sheets.Count; i++)
			{
				m_oFpSpreadWrapper.Spread.ActiveSheetIndex = i;
				m_oFpSpreadWrapper.Spread.ActiveSheet.RowHeaderVisible = m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnHeaderVisible = true;
				m_oFpSpreadWrapper.Spread.ActiveSheet.RowHeader.AutoText = HeaderAutoText.Blank;
				m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnHeader.AutoText = HeaderAutoText.Blank;
				m_oFpSpreadWrapper.Spread.ActiveSheet.RowHeader.Columns[0].Width = 2;
				m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnHeader.Rows[0].Height = 15.25f;
			}

			m_oFpSpreadWrapper.Spread.AllowCellOverflow = true;

			m_oFpSpreadWrapper.Spread.ActiveSheetIndex = 0;
		}

		/// <summary>
		/// Grows the sheet by iNumRows and moves the cursor down that many rows to column 0; at row
		/// 3 of 5 rows, LineFeed(2) gives 7 rows with the cursor on row 5.
		/// </summary>
		public void LineFeed(int iNumRows = 1)
		{
			m_oFpSpreadWrapper.Spread.ActiveSheet.RowCount += iNumRows;
			m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex += iNumRows;
			m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;
		}

		/// <summary>
		/// Advances the cursor one column, first adding a column when the cursor sits on the last
		/// one: ColumnCount 1 at index 0 becomes ColumnCount 2 at index 1.
		/// </summary>
		public void Write()
		{
			if (m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnCount == m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex + 1)
			{
				m_oFpSpreadWrapper.Spread.ActiveSheet.ColumnCount++;
			}

			m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex++;
		}

		/// <summary>
		/// Follows the same steps as the other Write overload, but takes System.Drawing alignment
		/// and font style directly, so combined FontStyle flags such as Bold | Italic pass through.
		/// </summary>
		public void Write(object obj, StringAlignment alignment = StringAlignment.Near, FontStyle fstyle = FontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.Normal)
		{
			Cell cell = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
			cell.Value = obj;
			if (obj is Double)
			{
				CurrencyCellType type = new CurrencyCellType
				{
					Static = false,
					ReadOnly = false,
					EnableSubEditor = false,
					DecimalPlaces = 5,
					LeadingZero = LeadingZero.Yes,
					ShowCurrencySymbol = false,
					SpinButton = false,
					NegativeFormat = CurrencyNegativeFormat.BeforeCurrencySymbol,
					DecimalSeparator = "."
				};
				cell.CellType = type;
			}
			int iRow = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex;
			int iCol = m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex;

			switch (alignment)
			{
				case StringAlignment.Near:
					cell.HorizontalAlignment = CellHorizontalAlignment.Left;
					break;
				case StringAlignment.Center:
					cell.HorizontalAlignment = CellHorizontalAlignment.Center;
					break;
				case StringAlignment.Far:
					cell.HorizontalAlignment = CellHorizontalAlignment.Right;
					break;
			}

			cell.Font = new Font(m_oFpSpreadWrapper.Spread.Font, fstyle);

			if (cstyle.HasFlag(ReportGridCellStyles.Merge))
			{
				m_oMergedRows.Add(iRow);
			}
			if (cstyle.HasFlag(ReportGridCellStyles.AutoColumnWidth))
			{
				Size oSize = m_oFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
				if (m_oAutoWidthColumns.ContainsKey(iCol))
				{
					m_oAutoWidthColumns[iCol] = Math.Max(m_oAutoWidthColumns[iCol], oSize.Width);
				}
				else
				{
					m_oAutoWidthColumns[iCol] = oSize.Width;
				}
			}
			if (cstyle.HasFlag(ReportGridCellStyles.AutoRowHeight))
			{
				Size oSize = m_oFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
				if (m_oAutoHeightRows.ContainsKey(iRow))
				{
					m_oAutoHeightRows[iRow] = Math.Max(m_oAutoHeightRows[iRow], oSize.Height);
				}
				else
				{
					m_oAutoHeightRows[iRow] = oSize.Height;
				}
			}

			if (cstyle.HasFlag(ReportGridCellStyles.BorderRight) || cstyle.HasFlag(ReportGridCellStyles.BorderBottom))
			{
				m_oFpSpreadWrapper.Spread.ActiveSheet.ActiveCell.Border = new LineBorder(Color.Black, 1, false, false, cstyle.HasFlag(ReportGridCellStyles.BorderRight), cstyle.HasFlag(ReportGridCellStyles.BorderBottom));
			}

			Write();
		}
		#endregion

		#region ILogitSettings Members
		/// <summary>
		/// Decimal places used for the numbers on the on-the-fly sheet.
		/// </summary>
		public int Precision => 5;
		public double StepValue => m_oExerciseAna.LogitSettings.StepValue;
		public int MaxIterations => m_oExerciseAna.LogitSettings.MaxIterations;
		public double ConvergenceLimit => m_oExerciseAna.LogitSettings.ConvergenceLimit;
		/// <summary>
		/// Each stored constraint row gives ItemA from entry 0 and ItemB from entry 1.
		/// ConstraintCoder turns the list into coded arrays using the item count and anchor method,
		/// and this is recomputed on every read.
		/// </summary>
		public int[][] Constraints
		{
			get
			{
				int[][] constraints = m_oExerciseAna.ScoresSettings.Constraints.To2DArray();
				List<Constraint> legacy = new List<Constraint>();
				for (var constraintIdx = 0; constraintIdx < constraints.Length; constraintIdx++)
				{
					Constraint constraint = new Constraint { ItemA = constraints[constraintIdx][0], ItemB = constraints[constraintIdx][1] };
					legacy.Add(constraint);
				}
				return ConstraintCoder.Code(legacy, m_iNumItems, GetAnchorMethod());
			}
		}

		public bool DisplayCovarianceMatrix => m_oExerciseAna.ShowCovarianceMatrix;

		/// <summary>
		/// Has no setter or initializer, so it always returns false.
		/// </summary>
		public bool UseScaleConstraints { get; }
		#endregion

		#region ILogitProgress Members
		/// <summary>
		/// Forwards the text to m_oReporter with the percent appended, so ("Iterating", 42.5) sends
		/// "Iterating (42.5%)".
		/// </summary>
		public void AddMessage(string strText, double dProgress) { m_oReporter.SendMessage(strText + @" (" + dProgress + @"%)"); }
		/// <summary>
		/// Never requests cancellation; ComputeClicked detects cancellation from the status that
		/// Estimate returns.
		/// </summary>
		public bool CheckForCancel() { return false; }
		public void HideProgress() { }
		/// <summary>
		/// Ignores bCompleted and sends the final report as a 100% message.
		/// </summary>
		public void SetFinalReport(bool bCompleted, string strReport) { AddMessage(strReport, 100); }
		public void ShowProgress() { }
		#endregion
	}
}
