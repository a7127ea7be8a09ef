/*
 * Builds a CBC counts workbook: for each shown concept it records whether that concept was chosen,
 * tallies those records by attribute level, level pair or level triple for the Total segment and
 * each banner category, and writes proportions, respondent totals and chi-square rows to one or
 * two sheets that are saved as the report output. Run writes the header rows, loads respondent
 * records and calls CreateReport once per requested level of analysis, then appends the None
 * block. CreateReport rebuilds the tables (PrepareTables, GetRows), fills them (AddCells,
 * AddCellsFromFixed) and passes them to WriteSheet. Every writer takes and returns fpIdx, the next
 * free row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Build.Cbc.Abstractions;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public class CbcCountsAnalyzer : CbcAnalyzerBase
	{
		/// <summary>
		/// Workbook built during Run. It has one data sheet, or two when a best-worst exercise was
		/// built with both best and worst tasks. Helpers switch ActiveSheetIndex and then restore
		/// it, so most writes land on whichever sheet is active.
		/// </summary>
		private FarpointSpreadWrapper m_fpResults;

		/// <summary>
		/// Attribute list of the exercise, assigned in Run from Exercise.AttManager. Each
		/// attribute's level count sizes the tables in GetRows and sets how many label rows the
		/// writers emit.
		/// </summary>
		private AttributeManager m_oAttMgr;
		/// <summary>
		/// True when the exercise uses best-worst responses. PrepareReport uses it to choose the
		/// sheet names and how many sheets to create.
		/// </summary>
		private bool m_isBestWorst;
		/// <summary>
		/// One entry per segment, Total first and then each banner. Each entry holds the respondent
		/// counts, the None tables and the best and worst tallies for that segment's categories.
		/// PrepareTables replaces the whole list at the start of each CreateReport, so tallies
		/// never carry over between levels of analysis.
		/// </summary>
		private List<CbcCountsColumnData> m_oColumnDatas;
		/// <summary>
		/// Decimal places passed to every SetDouble call, taken from the counts precision setting.
		/// </summary>
		private int m_iDecPlaces;
		/// <summary>
		/// While true, AddRowsBW and AddColsBW do nothing. CreateReport sets it only around the
		/// second WriteSheet call, which writes the worst sheet.
		/// </summary>
		private bool m_bDontAddRows;

		/// <summary>
		/// Holds the temp_ filters that PrepareTables builds for banners found in the data but not
		/// among the project's segment variables. MatchesCategory checks it before the project's
		/// own filters.
		/// </summary>
		private FilterList m_oFilterManager;

		/// <summary>
		/// The base class does all setup here. The report state is created later by Run and
		/// PrepareTables.
		/// </summary>
		public CbcCountsAnalyzer(ILighthouseProject lighthouseProject, CbcExercise cbcExercise, CbcExerciseAnalysisModel analysisModel) : base(lighthouseProject, cbcExercise, analysisModel)
		{
			// Empty on purpose
		}

		protected override string AnalysisType
		{
			get { return "counts report"; }
		}

		protected override string EstimationType
		{
			get { return "counts report"; }
		}

		protected override bool IncludeWeight => true;

		/// <summary>
		/// Runs the whole report. A license overrun throws, and a per-concept (constant sum)
		/// exercise shows a message and returns an Error result; neither path builds a sheet.
		/// Otherwise the workbook is built, saved as an Excel stream and stored as the analysis
		/// model's "report" output, and a Success result carrying the start time is returned.
		/// </summary>
		public override async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
		{
			string errorMessage;
			if (Exercise.IsLicenseExceeded(out errorMessage))
			{
				throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CBC Counts"));
			}

			// The start time is taken before Initialize, so the time recorded in AnalyzerResult
			// covers setup as well as counting.
			DateTime startTime = DateTime.Now;
			Initialize(utilityRunManagerViewModel, window);

			// This check runs after Initialize, so the early Error return still follows
			// initialization.
			if (Exercise.ResponseType == CbcChoiceTaskResponseType.PerConcept)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("Counts is currently not supported for constant sum responses.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
				return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, "The estimation failed", null);
			}

			// Read once here. Every numeric cell on every sheet uses this precision.
			m_iDecPlaces = AnalysisModel.CountsSettings.Precision;

			m_fpResults = new FarpointSpreadWrapper();
			m_oAttMgr = Exercise.AttManager;

			try
			{
				// The return value is not used.
				Path.GetTempPath();
				// The finally block resets the wait cursor, so the cursor is restored even when a
				// check below throws.
				Cursor.Current = Cursors.WaitCursor;
				m_isBestWorst = (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst);

				// Must run before anything is written. It sets the sheet count that every BW
				// helper loops over and resets each sheet to zero rows.
				PrepareReport();
				m_fpResults.ActiveSheetIndex = 0;

				// fpIdx starts at row 0 and is threaded through every writer: each one writes from
				// the given row and returns the next free row. The extra increment leaves one
				// empty row between the header lines and the first report.
				int fpIdx = 0;
				fpIdx = WriteWeightings(fpIdx);
				fpIdx = WriteFilters(fpIdx);
				fpIdx++;

				// This task list drives the whole tally. Only these questions are read from each
				// respondent record, and their names must carry the random or fixed prefix that
				// CreateReport parses.
				List<IQuestion> lstConjointTasks = GetIncludedConjointTasks();
				CheckForNoTasks(lstConjointTasks);
				CheckForFixedTasks(lstConjointTasks);
				// A null design file is accepted at this point. CreateReport asks it for a version
				// only when it is not null.
				CbcDesignFile oDesignFile = CheckAndLoadDesignFile(lstConjointTasks);

				// Records come back already filtered and weighted for a counts run. CheckAnswers
				// validates them before any tabulation.
				RespondentRecordList lstRespondentRecords = GetDataTable(BRASATEC.ZaldeVia.Classes.AnalysisType.CbcCounts, lstConjointTasks, oDesignFile, AnalysisModel.CountsSettings.BestWorstTaskType, true, false);
				CheckAnswers(lstRespondentRecords, lstConjointTasks, AnalysisModel.CountsSettings.BestWorstTaskType, true);
				// Each selected level of analysis is cast to ReportType, so the stored values must
				// be 1, 2 or 3. Reports are stacked one below another because each call returns
				// the row after its last row.
				for (int report = 0; report < AnalysisModel.CountsSettings.LevelsOfAnalysis.Count(); report++)
				{
					fpIdx = CreateReport((ReportType)AnalysisModel.CountsSettings.LevelsOfAnalysis.ElementAt(report), fpIdx, lstConjointTasks, oDesignFile, lstRespondentRecords);
				}

				// The None block is written once, after every report. It reads m_oColumnDatas,
				// which at this point holds the tallies of the last CreateReport call, so the None
				// figures come from that final pass.
				WriteNoneOption(fpIdx);

				// Applies to every sheet: column 1, which holds the row labels, is widened, and
				// column 0 is narrowed to a thin margin.
				for (int tab = 0; tab < m_fpResults.Sheets.Count; tab++)
				{
					m_fpResults.ActiveSheetIndex = tab;
					m_fpResults.ActiveSheet.Protect = false;
					m_fpResults.SetColWidth(1, 300);
					m_fpResults.SetColWidth(0, 2);
				}

				// The settings summary sheet is inserted as the second tab after all data sheets
				// are formatted, so the width loop above does not touch it.
				m_fpResults.Sheets.Insert(1, AnalysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));
				// The settings summary is placed at position 1, so in a two-sheet workbook the
				// worst sheet moves to position 2.
				m_fpResults.ActiveSheetIndex = 0;

				// The workbook is written into memory, not to a file. Its bytes are passed to the
				// project's data manager as the report output for this analysis model.
				using (var stream = new MemoryStream())
				{
					m_fpResults.SaveExcel(stream, FarPoint.Excel.ExcelSaveFlags.SaveAsView | FarPoint.Excel.ExcelSaveFlags.SupportEW3 | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
					await LighthouseProject.DataManager.UpdateOutputFile(this.AnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
				}

				return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns only those requested banners that exist as columns in the data schema. When
		/// banners are requested but none exists, the result is an empty list rather than the base
		/// list. The base list is used only when no banner is requested.
		/// </summary>
		protected override List<string> GetExtraAnalyticalColumns()
		{
			if (this.AnalysisModel.CountsSettings.Banners.Count > 0)
			{
				return AnalysisModel.CountsSettings.Banners.Where(LighthouseProject.DataManager.Schema.Columns.Contains).ToList();
			}

			return base.GetExtraAnalyticalColumns();
		}

		/// <summary>
		/// Builds one level of analysis. It rebuilds the tables, decides for each banner whether
		/// its categories overlap, tallies every respondent's answered tasks into each matching
		/// category, and then writes the best sheet and, when both task types were built, the worst
		/// sheet. It returns the row after the last written row.
		/// </summary>
		private int CreateReport(ReportType reportType, int fpIdx, List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile, RespondentRecordList respondentRecordList)
		{
			ILighthouseProject oProj = LighthouseProject;

			try
			{
				// These prefixes decide how each task name is split into a task kind and a
				// one-based task number in the tally loop.
				string strRnd = QuestionType.CbcRandom.GetQuestionPrefix(Exercise.Name);
				string strFix = QuestionType.CbcFixed.GetQuestionPrefix(Exercise.Name);

				// Must run first, because it creates m_oColumnDatas, which both the overlap check
				// and the tally loop read.
				PrepareTables(reportType);

				// GT- Match logic default variable names to filternames
				var filterMgr = oProj.FilterManager;

				// This one list is loaded again for each category name checked below.
				var tempLocalFilterList = new RespondentRecordList(oProj);
				// AS- Map respondent nums to a list of category names
				for (int colData = 0; colData < m_oColumnDatas.Count; colData++)
				{
					var colDataItem = m_oColumnDatas[colData];
					var catNameList = colDataItem.segVar.Categories;

					// Maps an internal respondent number to every category name whose filter
					// loaded that respondent.
					var mapRespToNames = new ValueListDictionary<long, string>();

					foreach (var readOnlyKeyValuePair in catNameList)
					{
						var catName = readOnlyKeyValuePair.Key;
						// Blank names, and names with no project filter of the same name, are
						// skipped. Only categories whose name is also a project filter take part
						// in the overlap check.
						if (string.IsNullOrWhiteSpace(catName))
						{
							continue;
						}

						if (filterMgr.FilterByName(catName) == null)
						{
							continue;
						}

						// Each category name that matches a project filter is used to load the
						// respondents passing that filter. This lets overlap across categories be
						// detected before counting starts.
						tempLocalFilterList.Load(respondentRecordList.RespondentNumberingMethod, respondentRecordList.RespondentNumberingVariable, new List<string> { catName }, null, null);
						foreach (RespondentRecord item in tempLocalFilterList)
						{
							mapRespToNames.Add(item.InternalRespondentNumber, catName);
						}
					}

					// A respondent who falls into more than one category of the same banner makes
					// that banner overlap. Between-group chi-square is then reported as
					// unavailable for it.
					if (mapRespToNames.Any(p => p.Value.Count > 1))
					{
						colDataItem.bMutuallyExclusive = false;
					}
				}

				// Tally pass: for each respondent, each segment, each category the respondent
				// belongs to and each included task, one 1-or-0 record is added for every shown
				// concept.
				foreach (RespondentRecord oRespData in respondentRecordList)
				{
					int[] alVersion = null;
					// The stored design version is one-based. It is shifted to zero-based before
					// it is looked up in the design file.
					long iVersion = oRespData.GetInt64("sys_CBCVersion_" + Exercise.Name) - 1;

					if (oDesignFile != null)
					{
						// alVersion receives the flat level array of that version and stays null
						// when there is no design file. Only random tasks read it.
						oDesignFile.GetVersion((int)iVersion, out alVersion);
					}

					for (int colData = 0; colData < m_oColumnDatas.Count; colData++)
					{
						var colDataItem = m_oColumnDatas[colData];
						SegmentVariable segVar = colDataItem.segVar;

						var catList = segVar.Categories;
						for (int catIdx = 0; catIdx < catList.Count; catIdx++)
						{
							KeyValuePair<string, ValueType> catPair = catList[catIdx];

							// The "Total" segment has an empty name and matches every respondent.
							// Other segments count a respondent only when the banner value is
							// present and the category's filter logic accepts the record.
							if (segVar.Name == "" || (oRespData.NotEmpty(segVar.Name) && MatchesCategory(oRespData, segVar.Name, catPair.Key)))
							{
								// numRespondents counts every matching respondent once per
								// category, whatever the respondent's weight.
								colDataItem.numRespondents[catIdx]++;

								// Weight 1 is used when no weight variable is set. The weighted
								// totals are then never updated, and the writers show the
								// unweighted counts instead.
								double dWeight = 1;
								if (AnalysisModel.RespondentWeightVariable != "")
								{
									// A respondent with an empty weight field gets weight 0. They
									// still add to the unweighted respondent count but add nothing
									// to any weighted total.
									dWeight = oRespData.IsEmpty(AnalysisModel.RespondentWeightVariable) ? 0 : Convert.ToDouble(oRespData[AnalysisModel.RespondentWeightVariable]);
									colDataItem.numWeightedRespondents[catIdx] += dWeight;
								}

								// Each task adds a full set of records for every matching
								// category, so a respondent in two categories of the same banner
								// adds to both columns.
								foreach (IQuestion iq in oConjointTasks)
								{
									bool bFixed = false;
									int iRndIdx = -1, iFixIdx = -1;

									// A task counts as random when its name starts with the
									// random prefix. Otherwise the text after the fixed prefix is
									// parsed as the fixed task number. Both are one-based in the
									// name and zero-based here.
									if (iq.Name.StartsWith(strRnd, StringComparison.Ordinal))
									{
										// int.Parse throws on a suffix that is not a whole number.
										// For a name made of the prefix followed by 5, the index
										// is 4.
										iRndIdx = int.Parse(iq.Name.Substring(strRnd.Length)) - 1;
									}
									else
									{
										bFixed = true;
										iFixIdx = int.Parse(iq.Name.Substring(strFix.Length)) - 1;
									}

									// -1 matches no concept index. With per-task responses
									// worstConcept stays -1, so every worst value below is 0.
									long bestConcept = -1;
									long worstConcept = -1;
									// The continue statements inside this switch move to the next
									// task, so an unanswered task adds nothing at all: no concept
									// records, no None records and no task count.
									switch (Exercise.ResponseType)
									{
										case CbcChoiceTaskResponseType.PerTask:
											// If the answer hasn't been answered, continue
											if (oRespData.IsEmpty(iq.Name))
											{
												continue;
											}
											// Answers are stored one-based. After subtracting 1,
											// answer 1 means concept 0.
											bestConcept = oRespData.GetInt64(iq.Name) - 1;
											break;
										case CbcChoiceTaskResponseType.BestWorst:
											if (oRespData.IsEmpty(iq.Name + "_b") || oRespData.IsEmpty(iq.Name + "_w"))
											{
												continue;
											}
											bestConcept = oRespData.GetInt64(iq.Name + "_b") - 1;
											worstConcept = oRespData.GetInt64(iq.Name + "_w") - 1;
											break;
									}

									if (bFixed)
									{
										// Fixed tasks take their concepts from the exercise's
										// fixed design rather than from the respondent's version.
										LighthouseConjointTask oTask = Exercise.CbcFixedTaskDesignManager[iFixIdx];

										for (int concept = 0; concept < oTask.Count; concept++)
										{
											LighthouseConjointConcept oConcept = oTask[concept];

											// Each concept gets 1 when it is the chosen one and 0
											// otherwise, so a task adds exactly one 1 across its
											// concepts, unless None was chosen, in which case
											// every value is 0.
											double val = concept == bestConcept ? 1 : 0;
											double valWorst = concept == worstConcept ? 1 : 0;
											AddCellsFromFixed(oConcept, colData, catIdx, reportType, val, dWeight, valWorst);
										}
									}
									else
									{
										// Random task designs are laid out as a flat array: for
										// each task, ConceptsPerTask concepts, each holding one
										// level per attribute. With 3 concepts and 4 attributes,
										// task index 2 starts at 2*3*4 = 24; AddCells advances the
										// offset by the attribute count per concept.
										int iVerIdx = iRndIdx * Exercise.CBCDesignParams.ConceptsPerTask * Exercise.AttManager.Count;
										for (int concept = 0; concept < Exercise.CBCDesignParams.ConceptsPerTask; concept++)
										{
											double val = concept == bestConcept ? 1 : 0;
											double valWorst = concept == worstConcept ? 1 : 0;
											// AddCells returns the offset of the next concept,
											// which is why its result is fed back into iVerIdx.
											iVerIdx = AddCells(colData, catIdx, reportType, alVersion, iVerIdx, val, dWeight, valWorst);
										}
									}

									// If nonresponding "None", addcells(one past the concepts shown)
									double noneChosen = 0;
									// The "None" alternative is coded as the answer one past the
									// last shown concept. With 3 concepts per task, a zero-based
									// answer of 3 means None was picked.
									if (bestConcept == Exercise.CBCDesignParams.ConceptsPerTask)
									{
										noneChosen = 1;
									}

									// The None tables receive one record per answered task: cell
									// (catIdx, 0) gets 1 when None was the answer and 0 otherwise.
									m_oColumnDatas[colData].oBestNoneTable.BeginRespondent();
									m_oColumnDatas[colData].oBestNoneTable.AddCell(catIdx, 0, noneChosen, dWeight);
									m_oColumnDatas[colData].oBestNoneTable.EndRespondent(noneChosen, dWeight);

									noneChosen = 0;
									if (worstConcept == Exercise.CBCDesignParams.ConceptsPerTask)
									{
										noneChosen = 1;
									}

									m_oColumnDatas[colData].oWorstNoneTable.BeginRespondent();
									m_oColumnDatas[colData].oWorstNoneTable.AddCell(catIdx, 0, noneChosen, dWeight);
									m_oColumnDatas[colData].oWorstNoneTable.EndRespondent(noneChosen, dWeight);

									// This block runs only when the exercise shows a None option.
									// numTotalChoiceTasks then counts answered tasks per category,
									// and WriteNoneOption checks that count for zero.
									bool bNoneCounted = false;
									if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
									{
										if (AnalysisModel.RespondentWeightVariable != "")
										{
											m_oColumnDatas[colData].numWeightedTotalChoiceTasks[catIdx] += dWeight;
										}
										m_oColumnDatas[colData].numTotalChoiceTasks[catIdx]++;
										if (bestConcept == Exercise.CBCDesignParams.ConceptsPerTask)
										{
											if (AnalysisModel.RespondentWeightVariable != "")
											{
												m_oColumnDatas[colData].numWeightedNones[catIdx] += dWeight;
											}
											m_oColumnDatas[colData].numNones[catIdx]++;
											bNoneCounted = true;
										}
									}

									if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst && Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
									{
										// In best-worst tasks a None counts once per task even if
										// it was chosen as best or worst, because bNoneCounted
										// guards each branch.
										if (bestConcept == Exercise.CBCDesignParams.ConceptsPerTask && !bNoneCounted)
										{
											if (AnalysisModel.RespondentWeightVariable != "")
											{
												m_oColumnDatas[colData].numWeightedNones[catIdx] += dWeight;
											}
											m_oColumnDatas[colData].numNones[catIdx]++;
											bNoneCounted = true;
										}
										if (worstConcept == Exercise.CBCDesignParams.ConceptsPerTask && !bNoneCounted)
										{
											if (AnalysisModel.RespondentWeightVariable != "")
											{
												m_oColumnDatas[colData].numWeightedNones[catIdx] += dWeight;
											}
											m_oColumnDatas[colData].numNones[catIdx]++;
											bNoneCounted = true;
										}
									}
								}
							}
						}
					}
				}

				// The starting row is kept so that the worst sheet can be written over the same
				// rows as the best sheet.
				int prevFpIdx = fpIdx;
				// Tab 0 holds best data, or worst data for a worst-only build. WriteSheet maps the
				// tab index to match.
				fpIdx = WriteSheet(reportType, 0, fpIdx);
				if (m_isBestWorst &&
					AnalysisModel.CountsSettings.BestWorstTaskType !=
					CbcBestWorstBuildOptions.BestOnly &&
					AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly)
				{
					// The worst sheet reuses the row positions of the best sheet. Adding rows or
					// columns is suppressed so the layout grown for the best sheet is not grown
					// again.
					m_bDontAddRows = true;
					// Writing starts again from the row where the best sheet started, so both
					// sheets line up row for row.
					fpIdx = WriteSheet(reportType, 1, prevFpIdx);
					m_bDontAddRows = false;
				}
				// Later writers expect sheet 0 to be active again after the worst sheet has been
				// written.
				m_fpResults.ActiveSheetIndex = 0;

				Cursor.Current = Cursors.Default;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return fpIdx;
		}

		/// <summary>
		/// Tallies one concept of a fixed task. It mirrors AddCells but takes each attribute's
		/// level from the concept object instead of the version array, so there is no offset to
		/// advance. Main effects skip any negative level, while the two-way and three-way cases
		/// skip only a level of exactly -1.
		/// </summary>
		private void AddCellsFromFixed(LighthouseConjointConcept oConcept, int colDataIdx, int catIdx, ReportType reportType, double dVal, double dWeight, double dValWorst)
		{
			int iTableIdx = 0;
			// Copy of the concept's levels. It is filled only in the two-way and three-way cases.
			int[] versionLevels = new int[Exercise.AttManager.Count];
			switch (reportType)
			{
				case ReportType.MAIN_EFFECTS:
					for (int att = 0; att < Exercise.AttManager.Count; att++)
					{
						int attLvl = oConcept[att];

						if (attLvl >= 0)
						{
							// Each cell is added inside its own BeginRespondent and EndRespondent
							// pair, so every concept is recorded as a separate unit with value
							// dVal and weight dWeight.
							m_oColumnDatas[colDataIdx].oBest[att].BeginRespondent();
							m_oColumnDatas[colDataIdx].oBest[att].AddCell(attLvl, catIdx, dVal, dWeight);
							m_oColumnDatas[colDataIdx].oBest[att].EndRespondent(dVal, dWeight);
							// Worst tables are filled only for best-worst exercises. For other
							// response types they are left untouched.
							if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
							{
								m_oColumnDatas[colDataIdx].oWorst[att].BeginRespondent();
								m_oColumnDatas[colDataIdx].oWorst[att].AddCell(attLvl, catIdx, dValWorst, dWeight);
								m_oColumnDatas[colDataIdx].oWorst[att].EndRespondent(dValWorst, dWeight);
							}
						}
					}
					break;
				case ReportType.TWO_WAY:
					for (int att = 0; att < Exercise.AttManager.Count; att++)
					{
						versionLevels[att] = oConcept[att];
					}

					for (int att1 = 0; att1 < Exercise.AttManager.Count; att1++)
					{
						for (int att2 = 0; att2 < Exercise.AttManager.Count; att2++)
						{
							// Only ordered pairs att1 < att2 get a table, in the same order that
							// GetRows and the writers use. The table index must still move past
							// pairs that are skipped for a missing level, or later pairs would
							// land in the wrong table.
							if (att1 >= att2) continue;

							if (versionLevels[att1] == -1 || versionLevels[att2] == -1)
							{
								iTableIdx++;
								continue;
							}
							// loopCount is the number of levels of the second attribute, which is
							// the stride of the first level in the flat cell index.
							int loopCount = m_oAttMgr[att2].Count;
							m_oColumnDatas[colDataIdx].oBest[iTableIdx].BeginRespondent();
							// A pair's cell index is level1 * levels(att2) + level2. With 3 levels
							// for att2, levels (1,2) map to cell 5.
							m_oColumnDatas[colDataIdx].oBest[iTableIdx].AddCell(versionLevels[att1] * loopCount + versionLevels[att2], catIdx, dVal, dWeight);
							m_oColumnDatas[colDataIdx].oBest[iTableIdx].EndRespondent(dVal, dWeight);
							if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
							{
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].BeginRespondent();
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].AddCell(versionLevels[att1] * loopCount + versionLevels[att2], catIdx, dValWorst, dWeight);
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].EndRespondent(dValWorst, dWeight);
							}
							iTableIdx++;
						}
					}
					break;
				case ReportType.THREE_WAY:
					for (int att = 0; att < Exercise.AttManager.Count; att++)
					{
						versionLevels[att] = oConcept[att];
					}

					for (int att1 = 0; att1 < Exercise.AttManager.Count; att1++)
					{
						for (int att2 = 0; att2 < Exercise.AttManager.Count; att2++)
						{
							// loopCount is the level count of att2. It is read for every att2,
							// including combinations that the filter below skips.
							int loopCount = m_oAttMgr[att2].Count;
							for (int att3 = 0; att3 < Exercise.AttManager.Count; att3++)
							{
								// Only ordered triples att1 < att2 < att3 are counted. This
								// matches the table order built in GetRows.
								if (att1 >= att2 || att2 >= att3) continue;

								if (versionLevels[att1] == -1 || versionLevels[att2] == -1 ||
									versionLevels[att3] == -1)
								{
									iTableIdx++;
									continue;
								}
								// loopCount2 is the level count of att3, which is the stride of
								// the second level in the triple's index.
								int loopCount2 = m_oAttMgr[att3].Count;
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].BeginRespondent();
								// A triple's cell index is row-major: l1*n2*n3 + l2*n3 + l3. With
								// n2=3 and n3=4, levels (1,2,3) map to 12+8+3 = 23.
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].AddCell(versionLevels[att1] * loopCount * loopCount2 + versionLevels[att2] * loopCount2 + versionLevels[att3], catIdx, dVal, dWeight);
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].EndRespondent(dVal, dWeight);
								if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
								{
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].BeginRespondent();
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].AddCell(versionLevels[att1] * loopCount * loopCount2 + versionLevels[att2] * loopCount2 + versionLevels[att3], catIdx, dValWorst, dWeight);
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].EndRespondent(dValWorst, dWeight);
								}
								iTableIdx++;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Levels of analysis. The settings store them as integers that Run casts to these values,
		/// and THREE_WAY takes the value 3 implicitly.
		/// </summary>
		public enum ReportType
		{
			MAIN_EFFECTS = 1,
			TWO_WAY = 2,
			THREE_WAY,
		};

		/// <summary>
		/// Decides whether a respondent belongs to a banner category. A temp_ filter built by
		/// PrepareTables takes precedence; otherwise the project filter named after the category
		/// supplies the logic. The logic string is compiled on every call, which happens once per
		/// respondent for each non-Total category.
		/// </summary>
		private bool MatchesCategory(RespondentRecord oRow, string segvarName, string filterName)
		{
			var tempFilter = m_oFilterManager.FilterByName("temp_" + segvarName + "_" + filterName);
			var oFilterMgr = LighthouseProject.FilterManager;
			string strLgc = tempFilter != null ? tempFilter.Logic : oFilterMgr.FilterByName(filterName).Logic;

			return LighthouseProject.DataManager.CompileFilter(strLgc).Invoke(oRow);
		}

		/// <summary>
		/// Tallies one concept of a random task from the flat version array and returns the offset
		/// of the next concept. Every report type reads exactly one entry per attribute, so the
		/// offset always grows by the attribute count: with 4 attributes, an offset of 24 becomes
		/// 28.
		/// </summary>
		private int AddCells(int colDataIdx, int catIdx, ReportType reportType, int[] alVersion, int iOffsetIdx, double dVal, double dWeight, double dValWorst)
		{
			int iNumAtts = Exercise.AttManager.Count;
			int iTableIdx = 0;
			int[] aiThisConcept = new int[iNumAtts];

			switch (reportType)
			{
				case ReportType.MAIN_EFFECTS:
					for (int att = 0; att < Exercise.AttManager.Count; att++)
					{
						// The level value -1 marks an attribute that is absent from the concept.
						// The offset still advances so the next concept stays aligned.
						int iAttLvl = alVersion[iOffsetIdx++];

						if (iAttLvl != -1)
						{
							m_oColumnDatas[colDataIdx].oBest[att].BeginRespondent();
							m_oColumnDatas[colDataIdx].oBest[att].AddCell(iAttLvl, catIdx, dVal, dWeight);
							m_oColumnDatas[colDataIdx].oBest[att].EndRespondent(dVal, dWeight);
							if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
							{
								m_oColumnDatas[colDataIdx].oWorst[att].BeginRespondent();
								m_oColumnDatas[colDataIdx].oWorst[att].AddCell(iAttLvl, catIdx, dValWorst, dWeight);
								m_oColumnDatas[colDataIdx].oWorst[att].EndRespondent(dValWorst, dWeight);
							}
						}
					}
					break;
				case ReportType.TWO_WAY:
					// Get levels of each attribute in this concept
					for (int att = 0; att < iNumAtts; att++)
					{
						// All levels are read before any pair is tallied, because each pair needs
						// two levels from the same concept.
						aiThisConcept[att] = alVersion[iOffsetIdx++];
					}


					for (int att1 = 0; att1 < iNumAtts; att1++)
					{
						for (int att2 = 0; att2 < iNumAtts; att2++)
						{
							if (att1 >= att2) continue;

							if (aiThisConcept[att1] == -1 || aiThisConcept[att2] == -1)
							{
								iTableIdx++;
								continue;
							}

							int loopCount = m_oAttMgr[att2].Count;

							m_oColumnDatas[colDataIdx].oBest[iTableIdx].BeginRespondent();
							// GetRows sizes this table as the product of both level counts, so
							// every index produced here falls inside it.
							m_oColumnDatas[colDataIdx].oBest[iTableIdx].AddCell(aiThisConcept[att1] * loopCount + aiThisConcept[att2], catIdx, dVal, dWeight);
							m_oColumnDatas[colDataIdx].oBest[iTableIdx].EndRespondent(dVal, dWeight);
							if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
							{
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].BeginRespondent();
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].AddCell(aiThisConcept[att1] * loopCount + aiThisConcept[att2], catIdx, dValWorst, dWeight);
								m_oColumnDatas[colDataIdx].oWorst[iTableIdx].EndRespondent(dValWorst, dWeight);
							}

							iTableIdx++;
						}
					}
					break;
				case ReportType.THREE_WAY:
					// Get levels of each attribute in this concept
					for (int att = 0; att < iNumAtts; att++)
					{
						aiThisConcept[att] = alVersion[iOffsetIdx++];
					}

					for (int att1 = 0; att1 < iNumAtts; att1++)
					{
						for (int att2 = 0; att2 < iNumAtts; att2++)
						{
							int loopCount = m_oAttMgr[att2].Count;
							for (int att3 = 0; att3 < iNumAtts; att3++)
							{
								if (att1 >= att2 || att2 >= att3) continue;

								// A missing level in any attribute of the triple skips that table
								// for this concept. The table index still advances so later
								// triples stay aligned.
								if (aiThisConcept[att1] == -1 || aiThisConcept[att2] == -1 || aiThisConcept[att3] == -1)
								{
									iTableIdx++;
									continue;
								}

								int loopCount2 = m_oAttMgr[att3].Count;
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].BeginRespondent();
								// Row-major index of the triple, in the same order that
								// WriteThreeWayReport uses when it reads the proportions back.
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].AddCell(aiThisConcept[att1] * loopCount * loopCount2 + aiThisConcept[att2] * loopCount2 + aiThisConcept[att3], catIdx, dVal, dWeight);
								m_oColumnDatas[colDataIdx].oBest[iTableIdx].EndRespondent(dVal, dWeight);
								if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
								{
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].BeginRespondent();
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].AddCell(aiThisConcept[att1] * loopCount * loopCount2 + aiThisConcept[att2] * loopCount2 + aiThisConcept[att3], catIdx, dValWorst, dWeight);
									m_oColumnDatas[colDataIdx].oWorst[iTableIdx].EndRespondent(dValWorst, dWeight);
								}

								iTableIdx++;
							}
						}
					}
					break;
			}
			return iOffsetIdx;
		}

		/// <summary>
		/// Returns how many tables one segment needs for a report type: one per attribute for main
		/// effects, one per attribute pair for two-way and one per attribute triple for three-way.
		/// Too few attributes for a pair or a triple throws, which aborts the run.
		/// </summary>
		private int GetNumTables(ReportType type)
		{
			int iNumAtts = m_oAttMgr.Count;

			switch (type)
			{
				case ReportType.MAIN_EFFECTS:
					return iNumAtts;

				case ReportType.TWO_WAY:
					if (iNumAtts < 2) throw new Exception("The Two-Way Counts Report cannot be run with less than 2 attributes.");
					// The number of pairs is n choose 2; with 5 attributes that gives 10 tables.
					// Three-way uses n choose 3; with 5 attributes that gives 10 tables.
					return iNumAtts * (iNumAtts - 1) / 2;

				case ReportType.THREE_WAY:
					if (iNumAtts < 3) throw new Exception("The Three-Way Counts Report cannot be run with less than 3 attributes.");
					return iNumAtts * (iNumAtts - 1) * (iNumAtts - 2) / 6;
			}

			// Any other report type value yields no tables.
			return 0;
		}

		/// <summary>
		/// Builds the table with number tableNum for the segment at colIdx and returns it in a
		/// one-element list. Rows are level cells and columns are the segment's categories. The
		/// list is empty when tableNum exceeds the number of pairs or triples.
		/// </summary>
		private List<CbcCountsMathTable> GetRows(ReportType reportType, int tableNum, int colIdx)
		{
			var rowList = new List<CbcCountsMathTable>();
			int iNumCatRows = m_oColumnDatas[colIdx].segVar.Categories.Count;
			CbcCountsMathTable newTable;
			switch (reportType)
			{
				case ReportType.MAIN_EFFECTS:
					newTable = new CbcCountsMathTable();
					// For main effects the table number is the attribute index, so the table gets
					// one row per level of that attribute.
					newTable.InitTable(m_oAttMgr[tableNum].Count, iNumCatRows);
					rowList.Add(newTable);
					break;
				case ReportType.TWO_WAY:
					var iTableIdx = 0;

					for (int att1 = 0; att1 < m_oAttMgr.Count; att1++)
					{
						int iAttLvl1 = m_oAttMgr[att1].Count;
						for (int att2 = att1 + 1; att2 < m_oAttMgr.Count; att2++)
						{
							// The pair order here, with att2 starting after att1, must match the
							// att1 < att2 filtering used when cells are added and written.
							if (iTableIdx++ == tableNum)
							{
								int iAttLvl2 = m_oAttMgr[att2].Count;
								// A pair table has levels1 × levels2 cells; with 3 and 4 levels
								// that is 12 rows. AttLevels and both missing flags are set here,
								// and the writers set them again before reading.
								newTable = new CbcCountsMathTable() { AttLevels = iAttLvl2 * iAttLvl1, IncludeMissingColumn = true, IncludeMissingRow = true };
								newTable.InitTable(iAttLvl1 * iAttLvl2, iNumCatRows);

								rowList.Add(newTable);
								return rowList;
							}
						}
					}
					break;
				case ReportType.THREE_WAY:
					var iTableIdx2 = 0;

					for (int att1 = 0; att1 < m_oAttMgr.Count; att1++)
					{
						int iAttLvl1 = m_oAttMgr[att1].Count;
						for (int att2 = att1 + 1; att2 < m_oAttMgr.Count; att2++)
						{
							int iAttLvl2 = m_oAttMgr[att2].Count;
							for (int att3 = att2 + 1; att3 < m_oAttMgr.Count; att3++)
							{
								if (iTableIdx2++ == tableNum)
								{
									int iAttLvl3 = m_oAttMgr[att3].Count;
									// A triple table records only the third attribute's level
									// count in AttLevels, while its size is the product of all
									// three; with 2, 3 and 4 levels it gets 24 rows.
									newTable = new CbcCountsMathTable() { AttLevels = iAttLvl3 };
									newTable.InitTable(iAttLvl1 * iAttLvl2 * iAttLvl3, iNumCatRows);

									rowList.Add(newTable);
									return rowList;
								}
							}
						}
					}
					break;
			}
			return rowList;
		}

		/// <summary>
		/// Sizes and names the sheets before any writing. Both sheets start with zero rows and two
		/// columns, so every later row or column comes from the BW helpers.
		/// </summary>
		private void PrepareReport()
		{
			// A second sheet holds worst data, and only best-worst exercises built with both task
			// types get it. Every "BW" helper below applies its change to all sheets so row and
			// column layouts stay aligned.
			int tabs = m_isBestWorst && AnalysisModel.CountsSettings.BestWorstTaskType == CbcBestWorstBuildOptions.BestAndWorst ? 2 : 1;
			this.m_fpResults.Sheets.Count = tabs;
			this.m_fpResults.ActiveSheet.Protect = false;
			// The arithmetic-error value is set to double.MinValue, the same value WriteNoneOption
			// writes for a category with no choice tasks.
			this.m_fpResults.UseDoubleArithmeticError = true;
			this.m_fpResults.DoubleArithmeticError = double.MinValue;
			this.m_fpResults.ActiveSheetIndex = 0;
			// A run that is not best-worst names its only sheet "CBC Counts". A best-worst run
			// names sheet 0 "Best Data", or "Worst Data" for a worst-only build.
			this.m_fpResults.ActiveSheet.SheetName = m_isBestWorst ? (this.AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly ? "Best Data" : "Worst Data") : "CBC Counts";
			this.m_fpResults.ActiveSheet.RowCount = 0;
			this.m_fpResults.ActiveSheet.ColumnCount = 2;
			// Column 0 is kept as a zero-width margin, and row labels go in column 1.
			this.m_fpResults.SetColWidth(0, 0);
			this.m_fpResults.ClearHeaders();
			// The second sheet, when it exists, is named and cleared the same way.
			if (m_isBestWorst && this.AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly && this.m_fpResults.Sheets.Count > 1)
			{
				this.m_fpResults.ActiveSheetIndex = 1;
				this.m_fpResults.ActiveSheet.SheetName = "Worst Data";
				this.m_fpResults.ActiveSheet.RowCount = 0;
				this.m_fpResults.ActiveSheet.ColumnCount = 2;
				this.m_fpResults.SetColWidth(0, 0);
				this.m_fpResults.ClearHeaders();
			}
		}

		/// <summary>
		/// Rebuilds the per-segment column data for one report type. The Total segment comes first,
		/// then banners that are project segment variables, then banners built from value labels.
		/// Each segment then gets its None tables and one table per attribute, pair or triple.
		/// </summary>
		private void PrepareTables(ReportType reportType)
		{
			this.m_oColumnDatas = new List<CbcCountsColumnData>();

			m_oFilterManager = new FilterList();

			var oProj = this.LighthouseProject;
			var segmentVars = new List<SegmentVariable>();
			// The Total segment has a single category and an empty name. CreateReport treats the
			// empty name as matching every respondent.
			var total = new List<KeyValuePair<string, ValueType>> { (new KeyValuePair<string, ValueType>("Total", 0)) };
			var totalSegVar = new SegmentVariable() { Name = "" };
			totalSegVar.Categories.AddRange(total);
			segmentVars.Add(totalSegVar);

			var segsToShow = AnalysisModel.CountsSettings.Banners;
			// Banners found among the project's segment variables are added in the order of that
			// list, not in the order the banners were requested.
			segmentVars.AddRange(oProj.DataManager.SegmentVariables.Where(v => segsToShow.Contains(v.Name)));

			// The banner count minus the Total segment not matching the number requested means
			// some banners are not project segment variables. Those are built here from the data's
			// value labels instead.
			if (segmentVars.Count - 1 != segsToShow.Count)
			{
				// Reached, for example, when 3 banners are requested but only 2 are found as
				// segment variables: 1 + 2 - 1 = 2 differs from 3, so the third banner is built
				// below.
				var segVarIncludedList = segmentVars.Select(str => str.Name).ToList();
				var corrSegs = segsToShow.Except(segVarIncludedList).ToList();

				// Data info is fetched once and then looked up for each remaining banner name.
				var tempLocalDataInfo = oProj.DataManager.GetDataInfo(null, null, default(CancellationToken));
				foreach (var corrSeg in corrSegs)
				{
					DataInfo dataInfo = null;
					// A banner with no data info is left out entirely, so it gets no column.
					tempLocalDataInfo.TryGetValue(corrSeg, out dataInfo);

					// at this point corrSeg is just the name of the string, but we need to set the filter now.
					if (dataInfo != null)
					{
						var valueLabels = dataInfo.Owner.GetValueLabels(oProj, corrSeg);
						// Built segments are typed as 64-bit integers and get one category per
						// value label, in label order.
						var tempSegvar = new SegmentVariable() { Name = corrSeg, DataType = typeof(long) };
						foreach (var valueLabel in valueLabels)
						{
							try
							{
								// Each value label gets a temporary filter named
								// "temp_<var>_<label>". MatchesCategory looks this name up before
								// falling back to a project filter of the same name.
								m_oFilterManager.Add(new Filter("temp_" + tempSegvar.Name + "_" + valueLabel.Label, $"{corrSeg} = {valueLabel.Value}", ""));
								tempSegvar.Categories.Add(new KeyValuePair<string, ValueType>(valueLabel.Label, (long)Convert.ToInt64(valueLabel.Value)));
							}
							catch (Exception)
							{
								// Values that cannot be converted to a 64-bit integer are treated
								// as booleans and mapped to 1 or 0.
								tempSegvar.Categories.Add(new KeyValuePair<string, ValueType>(valueLabel.Label, (bool)valueLabel.Value ? 1 : 0));
							}
						}
						segmentVars.Add(tempSegvar);
					}
				}
			}

			// for each segment in segmentVars
			foreach (SegmentVariable sv in segmentVars)
			{
				// Each segment gets its own None tables, one for best answers and one for worst
				// answers.
				m_oColumnDatas.Add(new CbcCountsColumnData() { segVar = sv, oBestNoneTable = new CbcCountsMathTable(), oWorstNoneTable = new CbcCountsMathTable() });
				// Each segment's None tables have one row per category and a single column.
				m_oColumnDatas[m_oColumnDatas.Count - 1].oBestNoneTable.InitTable(sv.Categories.Count, 1);
				m_oColumnDatas[m_oColumnDatas.Count - 1].oWorstNoneTable.InitTable(sv.Categories.Count, 1);
			}

			int iNumSegs = m_oColumnDatas.Count;

			int iNumTables = GetNumTables(reportType);
			// Tables are handed out table by table across all segments, so each segment receives
			// them in table-number order, which is the index that the tally and writer methods
			// use.
			for (int iTableIdx = 0; iTableIdx < iNumTables; iTableIdx++)
			{
				for (int colDataIdx = 0; colDataIdx < iNumSegs; colDataIdx++)
				{
					List<CbcCountsMathTable> iList = GetRows(reportType, iTableIdx, colDataIdx);
					m_oColumnDatas[colDataIdx].AddRange(iList);
				}
			}
		}

		/// <summary>
		/// Writes the main-effects block on the active sheet. WriteLeftColumnMainEffects writes the
		/// labels; then each category of each segment fills one column from column 2 onward, on the
		/// same rows as the labels. The method returns the row after the label column.
		/// </summary>
		private int WriteMainEffectsReport(int fpIdx, int tabIdx)
		{
			int iSecondColumn = 2;
			// The second sheet, or a worst-only build, reads the worst tables. Every other case
			// reads the best tables.
			bool useWorst = tabIdx == 1 || AnalysisModel.CountsSettings.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly;
			int fpIdx2 = fpIdx;

			// The label column is written first and adds all the rows. The data loop below only
			// adds columns.
			int leftColumnEnd = WriteLeftColumnMainEffects(fpIdx);

			for (int oci = 0; oci < m_oColumnDatas.Count; oci++)
			{
				CbcCountsColumnData iCounts = m_oColumnDatas[oci];

				// Each segment adds one column per category before its own columns are written.
				AddColsBW(iCounts.segVar.Categories.Count);

				for (int cdi = 0; cdi < iCounts.segVar.Categories.Count; cdi++)
				{
					// Each category column rewrites the same block of rows, one column to the
					// right, so the row index resets for every category.
					fpIdx = fpIdx2;
					for (int atti = 0; atti < m_oAttMgr.Count; atti++)
					{
						LhsConjointAttribute attr = m_oAttMgr[atti];

						// Row layout per attribute, relative to the attribute's header row h:
						// category label at h+1, respondent total at h+2, an extra unweighted row
						// when weighted, one row per level, a blank row, then chi-square, D.F. and
						// significance. With no weight and 3 levels, the levels sit at h+3 to h+5
						// and the chi-square at h+7.
						fpIdx++;
						// The first category of each non-Total banner writes a spanning
						// banner-name header in the row above the category labels.
						if (cdi == 0 && oci != 0)
						{
							AddCellSpanBW(fpIdx - 1, iSecondColumn, 1, iCounts.segVar.Categories.Count);
							m_fpResults.SetHeader(fpIdx - 1, iSecondColumn, iCounts.segVar.Name);
						}
						KeyValuePair<string, ValueType> catPair = iCounts.segVar.Categories[cdi];
						m_fpResults.SetTextRight(fpIdx, iSecondColumn, catPair.Key);
						fpIdx++;

						// Without a weight variable the plain count is shown. With one, the
						// weighted total comes first and the unweighted count follows on its own
						// row.
						if (AnalysisModel.RespondentWeightVariable == "")
						{
							m_fpResults.SetLong(fpIdx, iSecondColumn, iCounts.numRespondents[cdi]);
						}
						else
						{
							m_fpResults.SetDouble(fpIdx, iSecondColumn, iCounts.numWeightedRespondents[cdi], m_iDecPlaces);
						}
						fpIdx++;

						if (AnalysisModel.RespondentWeightVariable != "")
						{
							m_fpResults.SetLong(fpIdx, iSecondColumn, iCounts.numRespondents[cdi]);
							fpIdx++;
						}

						CbcCountsMathTable countsData = (useWorst ? iCounts.oWorst : iCounts.oBest)[atti];

						// The between-group branch below changes this same table's missing flags,
						// so these values are set again each time the table is read.
						countsData.Interactions = 1;
						countsData.IncludeMissingRow = false;

						for (int att2 = 0; att2 < attr.Count; att2++)
						{
							// The Total segment shows row proportions. Banner categories show the
							// proportion within their own category column.
							double iStat = oci == 0 ? countsData.GetRowProportion(att2) : countsData.GetCellProportion(att2, cdi);
							m_fpResults.SetDouble(fpIdx, iSecondColumn, iStat, m_iDecPlaces);
							fpIdx++;
						}
						fpIdx++;

						bool bExpectLoss;
						int iDF;
						string strError;
						// The within-attribute chi-square is computed for this category's column,
						// and the significance text comes back in strError.
						double iChi = countsData.ComputeChiSquare(cdi, out bExpectLoss, out iDF, out strError);

						m_fpResults.SetDouble(fpIdx, iSecondColumn, iChi, m_iDecPlaces);
						fpIdx++;
						m_fpResults.SetLong(fpIdx, iSecondColumn, iDF);
						fpIdx++;
						m_fpResults.SetTextRight(fpIdx, iSecondColumn, strError);
						fpIdx++;
						if (bExpectLoss)
						{
							// The warning cell spans the whole banner, so it is placed at the
							// banner's first column.
							AddCellSpanBW(fpIdx, iSecondColumn - cdi, 1, iCounts.segVar.Categories.Count);
							m_fpResults.SetText(fpIdx, iSecondColumn - cdi, "Warning:  some cells have an expected value of less than five.");
						}

						// These row skips must match the rows that WriteLeftColumnMainEffects
						// reserves for between-group statistics. Otherwise later attributes fall
						// out of line with their labels.
						if (m_oColumnDatas.Count > 1)
						{
							// From the significance row, two rows are skipped to reach the
							// between-group rows. Each branch then uses four more rows, so every
							// category column ends on the same row.
							fpIdx += 2;
							if (iCounts.bMutuallyExclusive == false)
							{
								if (cdi == 0)
								{
									AddCellSpanBW(fpIdx, iSecondColumn, 1, iCounts.segVar.Categories.Count);
									m_fpResults.SetText(fpIdx, iSecondColumn, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
								}
								fpIdx += 4;
							}
							else if (cdi == 0 && oci != 0)
							{
								// The between-group statistic is written once per banner, under
								// its first category, and never for the Total segment.
								countsData.IncludeMissingRow = false;
								countsData.IncludeMissingColumn = false;

								iChi = countsData.ComputeBetweenGroupChiSquare(out bExpectLoss, out iDF, out strError);

								m_fpResults.SetDouble(fpIdx, iSecondColumn, iChi, m_iDecPlaces);
								fpIdx++;
								m_fpResults.SetLong(fpIdx, iSecondColumn, iDF);
								fpIdx++;
								m_fpResults.SetTextRight(fpIdx, iSecondColumn, strError);
								fpIdx++;
								if (bExpectLoss)
								{
									AddCellSpanBW(fpIdx, iSecondColumn, 1, iCounts.segVar.Categories.Count);
									m_fpResults.SetText(fpIdx, iSecondColumn, "Warning:  some cells have an expected value of less than five.");
								}
								fpIdx++;
							}
							else
							{
								fpIdx += 4;
							}
						}
						fpIdx += 2;
					}
					// The next category writes one column to the right.
					iSecondColumn++;
				}
			}
			// The returned position comes from the left-column layout, which is the row count the
			// data columns also use.
			return leftColumnEnd;
		}

		/// <summary>
		/// Writes the row labels for every attribute and adds the rows that the data columns need.
		/// It also adds one column per segment. Each attribute gets a header, respondent rows, one
		/// row per level and the within-attribute chi-square rows, plus between-group rows when
		/// banners exist.
		/// </summary>
		private int WriteLeftColumnMainEffects(int fpIdx)
		{
			AddColsBW(m_oColumnDatas.Count);

			for (int atti = 0; atti < m_oAttMgr.Count; atti++)
			{
				LhsConjointAttribute attr = m_oAttMgr[atti];
				var internalTextLabel = attr.GetInternalLabelOrDisplayText();
				AddRowsBW(3);
				m_fpResults.SetHeader(fpIdx, 1, internalTextLabel);
				fpIdx++;
				AddRowsBW(2);
				fpIdx++;
				m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
				fpIdx++;
				if (AnalysisModel.RespondentWeightVariable != "")
				{
					m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
					fpIdx++;
				}
				AddRowsBW(attr.Count);
				for (int att2 = 0; att2 < attr.Count; att2++)
				{
					var levelInternalLabel = attr[att2].GetInternalLabelOrDisplayText();
					m_fpResults.SetTextRight(fpIdx, 1, levelInternalLabel);
					fpIdx++;
				}
				fpIdx++;
				AddRowsBW(3);
				m_fpResults.SetText(fpIdx, 1, "Within Att. Chi-Square");
				fpIdx++;
				m_fpResults.SetText(fpIdx, 1, "D.F.");
				fpIdx++;
				m_fpResults.SetText(fpIdx, 1, "Significance");
				if (m_oColumnDatas.Count > 1)
				{
					AddRowsBW(6);
					fpIdx += 3;
					m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
					fpIdx++;
					m_fpResults.SetText(fpIdx, 1, "D.F.");
					fpIdx++;
					m_fpResults.SetText(fpIdx, 1, "Significance");
					fpIdx++;
				}
				// The last attribute is followed by two spare rows instead of three.
				if (atti != m_oAttMgr.Count - 1)
				{
					AddRowsBW(3);
					fpIdx += 3;
				}
				else
				{
					fpIdx += 2;
				}
			}
			return fpIdx;
		}

		/// <summary>
		/// Adds the same cell span on every sheet and then restores the active sheet. It ignores
		/// m_bDontAddRows, so spans written during the worst pass are applied again to both sheets.
		/// </summary>
		private void AddCellSpanBW(int rowIdx, int colIdx, int numRows, int numCols)
		{
			int activeSheet = m_fpResults.ActiveSheetIndex;
			for (int idx = 0; idx < m_fpResults.Sheets.Count; idx++)
			{
				m_fpResults.ActiveSheetIndex = idx;
				m_fpResults.AddCellSpan(rowIdx, colIdx, numRows, numCols);
			}
			m_fpResults.ActiveSheetIndex = activeSheet;
		}

		/// <summary>
		/// Grows every sheet by numRows so both sheets keep the same height. It is skipped while
		/// the worst sheet is rewritten over existing rows.
		/// </summary>
		private void AddRowsBW(int numRows)
		{
			if (m_bDontAddRows)
			{
				return;
			}

			int activeSheet = m_fpResults.ActiveSheetIndex;
			for (int idx = 0; idx < m_fpResults.Sheets.Count; idx++)
			{
				m_fpResults.ActiveSheetIndex = idx;
				m_fpResults.ActiveSheet.RowCount += numRows;
			}
			m_fpResults.ActiveSheetIndex = activeSheet;
		}

		/// <summary>
		/// Column counterpart of AddRowsBW, controlled by the same skip flag.
		/// </summary>
		private void AddColsBW(int numCols)
		{
			if (m_bDontAddRows)
			{
				return;
			}

			int activeSheet = m_fpResults.ActiveSheetIndex;
			for (int idx = 0; idx < m_fpResults.Sheets.Count; idx++)
			{
				m_fpResults.ActiveSheetIndex = idx;
				m_fpResults.ActiveSheet.ColumnCount += numCols;
			}
			m_fpResults.ActiveSheetIndex = activeSheet;
		}

		/// <summary>
		/// Writes the labels for every attribute pair in att1 &lt; att2 order: a combined header, a
		/// "Total" caption above the first data column, the respondent rows, one row per level pair
		/// with both level labels, then the interaction chi-square rows and, when banners exist,
		/// the between-group rows.
		/// </summary>
		private int WriteLeftColumnTwoWay(int fpIdx)
		{
			int StartMainColIdx = 1;
			AddColsBW(m_oColumnDatas.Count);

			for (int att1Idx = 0; att1Idx < m_oAttMgr.Count; att1Idx++)
			{
				LhsConjointAttribute attrib1 = m_oAttMgr[att1Idx];
				var internalLabelText = attrib1.GetInternalLabelOrDisplayText();
				for (int att2Idx = 0; att2Idx < m_oAttMgr.Count; att2Idx++)
				{
					if (att1Idx >= att2Idx) continue;
					LhsConjointAttribute attrib2 = m_oAttMgr[att2Idx];

					var internalLabel2Text = attrib2.GetInternalLabelOrDisplayText();

					AddRowsBW(3);
					m_fpResults.SetHeader(fpIdx, StartMainColIdx, internalLabelText + " x " + internalLabel2Text);
					fpIdx++;
					// The data column for two-way tables starts at column 3, after the two
					// level-label columns.
					m_fpResults.SetTextRight(fpIdx, 3, "Total");
					fpIdx++;
					AddRowsBW(2);
					m_fpResults.SetTextRight(fpIdx, StartMainColIdx, "Total Respondents");
					fpIdx++;
					if (AnalysisModel.RespondentWeightVariable != "")
					{
						m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
						fpIdx++;
					}
					// Level rows put the first attribute's level in the outer loop and the
					// second's in the inner loop, which is the same order as the flat cell index
					// att1 * levels2 + att2.
					for (int att1 = 0; att1 < attrib1.Count; att1++)
					{
						var att1InternalLabel = attrib1[att1].GetInternalLabelOrDisplayText();

						for (int att2 = 0; att2 < attrib2.Count; att2++)
						{
							var att2InternalLabel = attrib2[att2].GetInternalLabelOrDisplayText();

							AddRowsBW(1);
							m_fpResults.SetTextRight(fpIdx, 1, att1InternalLabel);
							m_fpResults.SetTextRight(fpIdx, 2, att2InternalLabel);
							fpIdx++;
						}
					}
					fpIdx++;
					AddRowsBW(3);
					m_fpResults.SetText(fpIdx, 1, "Interaction Chi-Square");
					fpIdx++;
					m_fpResults.SetText(fpIdx, 1, "D.F.");
					fpIdx++;
					m_fpResults.SetText(fpIdx, 1, "Significance");
					if (m_oColumnDatas.Count > 1)
					{
						AddRowsBW(6);
						fpIdx += 3;
						m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
						fpIdx++;
						m_fpResults.SetText(fpIdx, 1, "D.F.");
						fpIdx++;
						m_fpResults.SetText(fpIdx, 1, "Significance");
						fpIdx++;
					}
					AddRowsBW(3);
					fpIdx += 3;
				}
			}
			return fpIdx;
		}

		/// <summary>
		/// Writes the labels for every attribute triple in att1 &lt; att2 &lt; att3 order. Unlike
		/// the two-way labels, it writes no chi-square rows: each triple has a header, a spare row,
		/// respondent rows and one row per level triple, followed by one blank row.
		/// </summary>
		private int WriteLeftColumnThreeWay(int fpIdx)
		{
			int StartMainColIdx = 1;
			AddColsBW(m_oColumnDatas.Count);

			for (int att1Idx = 0; att1Idx < m_oAttMgr.Count; att1Idx++)
			{
				LhsConjointAttribute attrib1 = m_oAttMgr[att1Idx];
				string strAtt1 = attrib1.GetInternalLabelOrDisplayText();
				for (int att2Idx = 0; att2Idx < m_oAttMgr.Count; att2Idx++)
				{
					LhsConjointAttribute attrib2 = m_oAttMgr[att2Idx];

					string strAtt2 = attrib2.GetInternalLabelOrDisplayText();

					for (int att3Idx = 0; att3Idx < m_oAttMgr.Count; att3Idx++)
					{
						if (att1Idx >= att2Idx || att2Idx >= att3Idx) continue;

						LhsConjointAttribute attrib3 = m_oAttMgr[att3Idx];

						string strAtt3 = attrib3.GetInternalLabelOrDisplayText();

						AddRowsBW(3);
						m_fpResults.SetHeader(fpIdx, StartMainColIdx, strAtt1 + " x " + strAtt2 + " x " + strAtt3);
						fpIdx++;
						fpIdx++;
						AddRowsBW(2);
						m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
						fpIdx++;
						if (AnalysisModel.RespondentWeightVariable != "")
						{
							m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
							fpIdx++;
						}
						for (int att1 = 0; att1 < attrib1.Count; att1++)
						{
							var att1InternalLabel = attrib1[att1].GetInternalLabelOrDisplayText();

							for (int att2 = 0; att2 < attrib2.Count; att2++)
							{
								var att2InternalLabel = attrib2[att2].GetInternalLabelOrDisplayText();

								for (int att3 = 0; att3 < attrib3.Count; att3++)
								{
									var att33InternalLabel = attrib3[att3].GetInternalLabelOrDisplayText();

									AddRowsBW(1);
									m_fpResults.SetTextRight(fpIdx, 1, att1InternalLabel);
									m_fpResults.SetTextRight(fpIdx, 2, att2InternalLabel);
									m_fpResults.SetTextRight(fpIdx, 3, att33InternalLabel);
									fpIdx++;
								}
							}
						}
						fpIdx++;
						AddRowsBW(2);
					}
				}
			}
			return fpIdx;
		}

		/// <summary>
		/// Appends the None block when the exercise shows a None option. Per category, it writes
		/// respondent totals and the share of answered tasks where None was chosen, plus a
		/// between-group chi-square for each mutually exclusive banner. For a best-worst run with
		/// two sheets, a second block with the worst None figures is written to sheet 1.
		/// </summary>
		private void WriteNoneOption(int fpIdx)
		{
			if (Exercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
			{
				AddRowsBW(2);
				fpIdx++;
				m_fpResults.SetHeader(fpIdx, 1, "None");
				fpIdx++;
				// prevFpIdx is the category-label row, and each category column starts writing
				// from it again.
				var prevFpIdx = fpIdx;
				AddRowsBW(1);
				int iColIdx = 2;

				fpIdx++;
				m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
				if (AnalysisModel.RespondentWeightVariable != "")
				{
					AddRowsBW(1);
					fpIdx++;
					m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Respondents");
				}

				// The first block uses worst None data only for a worst-only build. When both task
				// types were built, worst None data goes in the second block.
				var useWorst = AnalysisModel.CountsSettings.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly;

				for (int oc = 0; oc < m_oColumnDatas.Count; oc++)
				{
					CbcCountsColumnData iCounts = m_oColumnDatas[oc];

					for (int ic = 0; ic < iCounts.segVar.Categories.Count; ic++)
					{
						CbcCountsMathTable oCounts = useWorst ? iCounts.oWorstNoneTable : iCounts.oBestNoneTable;
						fpIdx = prevFpIdx;
						if (ic == 0 && oc != 0)
						{
							AddCellSpanBW(fpIdx - 1, iColIdx, 1, iCounts.segVar.Categories.Count);
							m_fpResults.SetHeader(fpIdx - 1, iColIdx, iCounts.segVar.Name);
						}

						KeyValuePair<string, ValueType> catPair = iCounts.segVar.Categories[ic];
						m_fpResults.SetTextRight(fpIdx, iColIdx, catPair.Key);
						fpIdx++;
						if (AnalysisModel.RespondentWeightVariable == "")
						{
							m_fpResults.SetLong(fpIdx, iColIdx, iCounts.numRespondents[ic]);
						}
						else
						{
							m_fpResults.SetDouble(fpIdx, iColIdx, iCounts.numWeightedRespondents[ic], m_iDecPlaces);
						}
						fpIdx++;
						if (AnalysisModel.RespondentWeightVariable != "")
						{
							m_fpResults.SetLong(fpIdx, iColIdx, iCounts.numRespondents[ic]);
							fpIdx++;
						}
						AddRowsBW(2);
						m_fpResults.SetTextRight(fpIdx, 1, "None Chosen");
						// double.MinValue is the spreadsheet's arithmetic-error marker set in
						// PrepareReport. It is shown when a category had no choice tasks.
						m_fpResults.SetDouble(fpIdx, iColIdx, iCounts.numTotalChoiceTasks[ic] == 0 ? double.MinValue : oCounts.GetCellProportion(ic, 0), m_iDecPlaces);

						fpIdx++;
						if (iCounts.bMutuallyExclusive == false)
						{
							if (ic == 0)
							{
								fpIdx++;
								AddCellSpanBW(fpIdx, iColIdx, 1, iCounts.segVar.Categories.Count);
								m_fpResults.SetText(fpIdx, iColIdx, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
							}
							fpIdx += 3;
						}
						else if (ic == 0 && oc != 0)
						{
							oCounts.IncludeMissingRow = false;
							oCounts.IncludeMissingColumn = false;
							oCounts.Interactions = 1;

							bool bExpectLoss;
							int iDF;
							string strError;
							// Since we require total to be independant of cat, we just do this for the first cat
							double iChi = oCounts.ComputeChiSquare(0, out bExpectLoss, out iDF, out strError);
							fpIdx++;
							m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
							m_fpResults.SetDouble(fpIdx, iColIdx, iChi, m_iDecPlaces);
							fpIdx++;
							m_fpResults.SetLong(fpIdx, iColIdx, iDF);
							m_fpResults.SetText(fpIdx, 1, "D.F.");
							AddRowsBW(1);
							fpIdx++;
							m_fpResults.SetTextRight(fpIdx, iColIdx, strError);
							m_fpResults.SetText(fpIdx, 1, "Significance");
							fpIdx++;

							if (bExpectLoss)
							{
								AddCellSpanBW(fpIdx, iColIdx, 1, iCounts.segVar.Categories.Count);
								m_fpResults.SetText(fpIdx, iColIdx, "Warning:  some cells have an expected value of less than five.");
							}
							fpIdx++;
						}

						iColIdx++;
					}
				}
				if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst && AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly && m_fpResults.Sheets.Count > 1)
				{
					// The worst-data None block is written to the second sheet at the row where
					// the best-data block ended.
					m_fpResults.ActiveSheetIndex = 1;
					AddRowsBW(2);
					m_fpResults.SetHeader(fpIdx, 1, "None");
					fpIdx++;
					prevFpIdx = fpIdx;
					AddRowsBW(1);
					iColIdx = 2;

					fpIdx++;
					m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");

					for (int oc = 0; oc < m_oColumnDatas.Count; oc++)
					{
						CbcCountsColumnData iCounts = m_oColumnDatas[oc];
						for (int ic = 0; ic < iCounts.segVar.Categories.Count; ic++)
						{
							fpIdx = prevFpIdx;
							if (ic == 0 && oc != 0)
							{
								AddCellSpanBW(fpIdx - 1, iColIdx, 1, iCounts.segVar.Categories.Count);
								m_fpResults.SetHeader(fpIdx - 1, iColIdx, iCounts.segVar.Name);
							}
							KeyValuePair<string, ValueType> catPair = iCounts.segVar.Categories[ic];
							m_fpResults.SetTextRight(fpIdx, iColIdx, catPair.Key);
							fpIdx++;
							// This block shows the unweighted count first and, when a weight
							// variable is set, the weighted total on the next row, which is the
							// reverse of the first block.
							m_fpResults.SetLong(fpIdx, iColIdx, iCounts.numRespondents[ic]);
							fpIdx++;
							if (AnalysisModel.RespondentWeightVariable != "")
							{
								AddRowsBW(2);
								m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
								m_fpResults.SetDouble(fpIdx, iColIdx, iCounts.numWeightedRespondents[ic], m_iDecPlaces);
								fpIdx++;
							}
							AddRowsBW(2);
							m_fpResults.SetText(fpIdx, 1, "None Chosen:");
							m_fpResults.SetDouble(fpIdx, iColIdx, iCounts.numTotalChoiceTasks[ic] == 0 ? double.MinValue : iCounts.oWorstNoneTable.GetCellProportion(ic, 0), m_iDecPlaces);
							fpIdx++;
							if (iCounts.bMutuallyExclusive == false)
							{
								if (ic == 0)
								{
									fpIdx++;
									AddCellSpanBW(fpIdx, iColIdx, 1, iCounts.segVar.Categories.Count);
									m_fpResults.SetText(fpIdx, iColIdx, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
								}
								fpIdx += 3;
							}
							else if (ic == 0 && oc != 0)
							{
								iCounts.oWorstNoneTable.IncludeMissingRow = false;
								iCounts.oWorstNoneTable.IncludeMissingColumn = false;
								iCounts.oWorstNoneTable.Interactions = 1;

								bool bExpectLoss;
								int iDF;
								string strError;
								double iChi = iCounts.oWorstNoneTable.ComputeChiSquare(0, out bExpectLoss, out iDF, out strError);

								fpIdx++;
								m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
								m_fpResults.SetDouble(fpIdx, iColIdx, iChi, m_iDecPlaces);
								fpIdx++;
								m_fpResults.SetLong(fpIdx, iColIdx, iDF);
								m_fpResults.SetText(fpIdx, 1, "D.F.");
								fpIdx++;
								m_fpResults.SetTextRight(fpIdx, iColIdx, strError);
								m_fpResults.SetText(fpIdx, 1, "Significance");
								fpIdx++;

								if (bExpectLoss)
								{
									AddCellSpanBW(fpIdx, iColIdx, 1, iCounts.segVar.Categories.Count);
									m_fpResults.SetText(fpIdx, iColIdx, "Warning:  some cells have an expected value of less than five.");
								}
								fpIdx++;
							}
							iColIdx++;
						}
					}
				}
				// Sheet 0 is made active again for the caller.
				m_fpResults.ActiveSheetIndex = 0;
			}
		}

		/// <summary>
		/// Picks the writer for the report type and returns the row after what that writer wrote.
		/// </summary>
		private int WriteSheet(ReportType reportType, int tabIdx, int fpIdx)
		{
			// The tab index is forced to 0 when only best or only worst tasks were built, because
			// such workbooks have a single data sheet.
			tabIdx = m_fpResults.ActiveSheetIndex = AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.BestOnly && AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly ? tabIdx : 0;

			switch (reportType)
			{
				case ReportType.MAIN_EFFECTS:
					fpIdx = WriteMainEffectsReport(fpIdx, tabIdx);
					break;
				case ReportType.TWO_WAY:
					fpIdx = WriteTwoWayReport(fpIdx, tabIdx);
					break;
				case ReportType.THREE_WAY:
					fpIdx = WriteThreeWayReport(fpIdx, tabIdx);
					break;
			}
			return fpIdx;
		}

		/// <summary>
		/// When a weight variable is set, writes the weighting-field line (also on sheet 1 when it
		/// exists) and returns the next row. With no weight variable nothing is written and fpIdx
		/// is returned unchanged.
		/// </summary>
		private int WriteWeightings(int fpIdx)
		{
			if (AnalysisModel.RespondentWeightVariable == "")
			{
				return fpIdx;
			}
			AddRowsBW(2);
			m_fpResults.SetText(fpIdx, 1, "Weighting Field");
			m_fpResults.SetText(fpIdx, 2, AnalysisModel.RespondentWeightVariable);

			if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst && AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly && m_fpResults.Sheets.Count > 1)
			{
				m_fpResults.ActiveSheetIndex = 1;
				m_fpResults.SetText(fpIdx, 1, "Weighting Field");
				m_fpResults.SetText(fpIdx, 2, AnalysisModel.RespondentWeightVariable);
				m_fpResults.ActiveSheetIndex = 0;
			}
			// One blank row is left after the weighting line.
			return ++fpIdx;
		}

		/// <summary>
		/// Writes the label "Filters" and one filter name per row in column 2. Starting at row 1
		/// with 2 filters, the names go to rows 1 and 2 and the method returns 4. With no filters
		/// it returns fpIdx unchanged.
		/// </summary>
		private int WriteFilters(int fpIdx)
		{
			if (AnalysisModel.RespondentFilters.Count == 0)
			{
				return fpIdx;
			}
			AddRowsBW(AnalysisModel.RespondentFilters.Count);

			m_fpResults.SetText(fpIdx, 1, "Filters");
			int prevFpIdx = fpIdx;
			foreach (string strFilterName in AnalysisModel.RespondentFilters)
			{
				m_fpResults.SetText(fpIdx++, 2, strFilterName);
			}
			if (Exercise.ResponseType == CbcChoiceTaskResponseType.BestWorst && AnalysisModel.CountsSettings.BestWorstTaskType != CbcBestWorstBuildOptions.WorstOnly && m_fpResults.Sheets.Count > 1)
			{
				m_fpResults.ActiveSheetIndex = 1;
				m_fpResults.SetText(fpIdx, 1, "Filters");
				// The filter list is rewritten on the worst sheet starting from the same row as on
				// the best sheet.
				fpIdx = prevFpIdx;
				foreach (string strFilterName in AnalysisModel.RespondentFilters)
				{
					m_fpResults.SetText(fpIdx++, 2, strFilterName);
				}
				m_fpResults.ActiveSheetIndex = 0;
			}

			return ++fpIdx;
		}

		/// <summary>
		/// Summarises which of the exercise's tasks are included. taskNames receives the included
		/// task names without the exercise prefix, joined by commas. The result is "All" when no
		/// task is excluded, "None" when every listed task is excluded, and otherwise a count such
		/// as "2 Random - 1 Fixed".
		/// </summary>
		private string GetFilterText(out string taskNames)
		{
			int iRndCnt = 0;
			int iFixCnt = 0;
			bool bExclude = false;

			var includedTaskNames = new List<string>();
			foreach (string taskName in LighthouseProject.QuestionManager.GetQuestionNamesWithPrefix(Exercise.Name + "_"))
			{
				if (AnalysisModel.TasksNotIncluded.Contains(taskName))
				{
					bExclude = true;
				}
				else
				{
					// This is the text after the exercise name and its underscore. Names that
					// start with "Random" count as random tasks, and all others count as fixed.
					string strNameOnly = taskName.Substring(Exercise.Name.Length + 1);
					if (strNameOnly.StartsWith("Random"))
						iRndCnt++;
					else
						iFixCnt++;

					includedTaskNames.Add(strNameOnly);
				}
			}
			taskNames = string.Join(", ", includedTaskNames);
			// "All" is returned when no task was excluded. Otherwise the counts of included random
			// and fixed tasks are returned.
			if (!bExclude) return "All";
			if (iRndCnt == 0 && iFixCnt == 0) return "None";

			return iRndCnt + " Random - " + iFixCnt + " Fixed";
		}

		/// <summary>
		/// Writes three-way proportions. Data columns start at column 4, after the three
		/// level-label columns, and follow the rows laid out by WriteLeftColumnThreeWay. No
		/// chi-square is computed for triples.
		/// </summary>
		private int WriteThreeWayReport(int fpIdx, int tabIdx)
		{
			int StartMainColIdx = 4;
			bool useWorst = tabIdx == 1 || AnalysisModel.CountsSettings.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly;
			int fpIdx2 = fpIdx;
			int leftColumnEnd = WriteLeftColumnThreeWay(fpIdx);

			for (int oci = 0; oci < m_oColumnDatas.Count; oci++)
			{
				CbcCountsColumnData iCounts = m_oColumnDatas[oci];
				AddColsBW(iCounts.segVar.Categories.Count);

				for (int cdi = 0; cdi < iCounts.segVar.Categories.Count; cdi++)
				{
					fpIdx = fpIdx2;
					// tableIdx advances once per triple, in the same order that GetRows built the
					// tables.
					int tableIdx = 0;
					for (int atti1 = 0; atti1 < m_oAttMgr.Count; atti1++)
					{
						LhsConjointAttribute attr1 = m_oAttMgr[atti1];

						for (int atti2 = 0; atti2 < m_oAttMgr.Count; atti2++)
						{
							LhsConjointAttribute attr2 = m_oAttMgr[atti2];
							for (int atti3 = 0; atti3 < m_oAttMgr.Count; atti3++)
							{
								if (atti1 >= atti2 || atti2 >= atti3) continue;

								LhsConjointAttribute attr3 = m_oAttMgr[atti3];

								fpIdx++;
								if (cdi == 0 && oci != 0)
								{
									AddCellSpanBW(fpIdx - 1, StartMainColIdx, 1, iCounts.segVar.Categories.Count);
									m_fpResults.SetHeader(fpIdx - 1, StartMainColIdx, iCounts.segVar.Name);
								}

								KeyValuePair<string, ValueType> catPair = iCounts.segVar.Categories[cdi];
								m_fpResults.SetTextRight(fpIdx, StartMainColIdx, catPair.Key);

								fpIdx++;

								if (AnalysisModel.RespondentWeightVariable == "")
								{
									m_fpResults.SetLong(fpIdx, StartMainColIdx, iCounts.numRespondents[cdi]);
								}
								else
								{
									m_fpResults.SetDouble(fpIdx, StartMainColIdx, iCounts.numWeightedRespondents[cdi], m_iDecPlaces);
								}
								fpIdx++;
								if (AnalysisModel.RespondentWeightVariable != "")
								{
									m_fpResults.SetLong(fpIdx, StartMainColIdx, iCounts.numRespondents[cdi]);
									fpIdx++;
								}



								// The same table object serves every category column of this
								// segment; only the column read from it changes.
								CbcCountsMathTable tableData = (useWorst ? iCounts.oWorst : iCounts.oBest)[tableIdx];
								tableData.Interactions = 3;
								tableData.IncludeMissingRow = false;
								tableData.IncludeMissingColumn = true;

								for (int att1 = 0; att1 < attr1.Count; att1++)
								{
									for (int att2 = 0; att2 < attr2.Count; att2++)
									{
										for (int att3 = 0; att3 < attr3.Count; att3++)
										{
											// The flat cell index here must follow the same
											// row-major order used when the cells were added.
											double iStat = oci == 0 ? tableData.GetRowProportion(att1 * attr2.Count * attr3.Count + att2 * attr3.Count + att3) : tableData.GetCellProportion(att1 * attr2.Count * attr3.Count + att2 * attr3.Count + att3, cdi);
											m_fpResults.SetDouble(fpIdx, StartMainColIdx, iStat, m_iDecPlaces);

											fpIdx++;
										}
									}
								}

								tableIdx++;
								fpIdx++;
							}
						}
					}
					StartMainColIdx++;
				}
			}
			return leftColumnEnd;
		}

		/// <summary>
		/// Writes two-way proportions and chi-squares. Data columns start at column 3, after the
		/// two level-label columns, on the rows laid out by WriteLeftColumnTwoWay. It uses the same
		/// per-category row reset and between-group layout as the main-effects writer.
		/// </summary>
		private int WriteTwoWayReport(int fpIdx, int tabIdx)
		{
			int StartMainColIdx = 3;
			bool useWorst = tabIdx == 1 || AnalysisModel.CountsSettings.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly;
			int fpIdx2 = fpIdx;
			int leftColumnEnd = WriteLeftColumnTwoWay(fpIdx);

			for (int oci = 0; oci < m_oColumnDatas.Count; oci++)
			{
				CbcCountsColumnData iCounts = m_oColumnDatas[oci];
				AddColsBW(iCounts.segVar.Categories.Count);

				for (int cdi = 0; cdi < iCounts.segVar.Categories.Count; cdi++)
				{
					fpIdx = fpIdx2;
					int tableIdx = 0;
					for (int atti1 = 0; atti1 < m_oAttMgr.Count; atti1++)
					{
						LhsConjointAttribute attr1 = m_oAttMgr[atti1];

						for (int atti2 = 0; atti2 < m_oAttMgr.Count; atti2++)
						{
							if (atti1 >= atti2) continue;

							LhsConjointAttribute attr2 = m_oAttMgr[atti2];

							fpIdx++;
							if (cdi == 0 && oci != 0)
							{
								AddCellSpanBW(fpIdx - 1, StartMainColIdx, 1, iCounts.segVar.Categories.Count);
								m_fpResults.SetHeader(fpIdx - 1, StartMainColIdx, iCounts.segVar.Name);
							}

							KeyValuePair<string, ValueType> catPair = iCounts.segVar.Categories[cdi];
							m_fpResults.SetTextRight(fpIdx, StartMainColIdx, catPair.Key);
							fpIdx++;
							if (AnalysisModel.RespondentWeightVariable == "")
							{
								m_fpResults.SetLong(fpIdx, StartMainColIdx, iCounts.numRespondents[cdi]);
							}
							else
							{
								m_fpResults.SetDouble(fpIdx, StartMainColIdx, iCounts.numWeightedRespondents[cdi], m_iDecPlaces);
							}
							fpIdx++;
							if (AnalysisModel.RespondentWeightVariable != "")
							{
								m_fpResults.SetLong(fpIdx, StartMainColIdx, iCounts.numRespondents[cdi]);
								fpIdx++;
							}

							// The post-increment keeps tableIdx in step with the att1 < att2 pair
							// order used in GetRows.
							CbcCountsMathTable tableData = (useWorst ? m_oColumnDatas[oci].oWorst : m_oColumnDatas[oci].oBest)[tableIdx++];
							tableData.Interactions = 2;
							tableData.IncludeMissingRow = false;
							tableData.IncludeMissingColumn = true;
							// AttLevels is overwritten with the first attribute's level count
							// before the table is read.
							tableData.AttLevels = attr1.Count;

							for (int att1 = 0; att1 < attr1.Count; att1++)
							{
								for (int att2 = 0; att2 < attr2.Count; att2++)
								{
									// Cell att1 * levels2 + att2 lines up with the order of the
									// level-pair rows in the label column.
									double iStat = oci == 0 ? tableData.GetRowProportion(att1 * attr2.Count + att2) : tableData.GetCellProportion(att1 * attr2.Count + att2, cdi);
									m_fpResults.SetDouble(fpIdx, StartMainColIdx, iStat, m_iDecPlaces);

									fpIdx++;
								}
							}
							fpIdx++;
							double iChi;
							bool bExpectLoss;
							int iDF;
							string strError;
							// The Total segment uses the overall chi-square. Banner categories use
							// the chi-square for their own column.
							iChi = oci == 0 ? tableData.ComputeChiSquare(out bExpectLoss, out iDF, out strError) : tableData.ComputeChiSquare(cdi, out bExpectLoss, out iDF, out strError);
							m_fpResults.SetDouble(fpIdx, StartMainColIdx, iChi, m_iDecPlaces);

							fpIdx++;
							m_fpResults.SetLong(fpIdx, StartMainColIdx, iDF);
							fpIdx++;
							m_fpResults.SetTextRight(fpIdx, StartMainColIdx, strError);

							fpIdx++;
							if (bExpectLoss)
							{
								// The warning spans all of the banner's columns, so it is anchored
								// at the banner's first column, StartMainColIdx - cdi.
								AddCellSpanBW(fpIdx, StartMainColIdx - cdi, 1, iCounts.segVar.Categories.Count);
								m_fpResults.SetText(fpIdx, StartMainColIdx - cdi, "Warning:  some cells have an expected value of less than five.");
							}
							// Between-subjects chi-square
							if (m_oColumnDatas.Count > 1)
							{
								// This follows the same four-row rule as the main-effects writer:
								// each branch uses four rows after these two, so category columns
								// stay aligned.
								fpIdx += 2;
								if (iCounts.bMutuallyExclusive == false)
								{
									if (cdi == 0)
									{
										AddCellSpanBW(fpIdx, StartMainColIdx, 1, iCounts.segVar.Categories.Count);
										m_fpResults.SetText(fpIdx, StartMainColIdx, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
									}
									fpIdx += 4;
								}
								else if (cdi == 0 && oci != 0)
								{
									tableData.IncludeMissingRow = false;
									tableData.IncludeMissingColumn = false;
									iChi = tableData.ComputeBetweenGroupChiSquare(out bExpectLoss, out iDF, out strError);

									m_fpResults.SetDouble(fpIdx, StartMainColIdx, iChi, m_iDecPlaces);
									fpIdx++;
									m_fpResults.SetLong(fpIdx, StartMainColIdx, iDF);
									fpIdx++;
									m_fpResults.SetTextRight(fpIdx, StartMainColIdx, strError);
									fpIdx++;
									if (bExpectLoss)
									{
										AddCellSpanBW(fpIdx, StartMainColIdx, 1, iCounts.segVar.Categories.Count);
										m_fpResults.SetText(fpIdx, StartMainColIdx, "Warning:  some cells have an expected value of less than five.");
									}
									fpIdx++;
								}
								else
								{
									fpIdx += 4;
								}
							}
							fpIdx += 2;
						}
					}
					StartMainColIdx++;
				}
			}
			return leftColumnEnd;
		}
	}
}
