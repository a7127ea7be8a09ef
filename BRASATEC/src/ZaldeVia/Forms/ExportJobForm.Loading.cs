/*
 * Builds the export job dialog's state when the form opens. It creates a table keyed by name that
 * maps each loop, each conjoint-style exercise and the open-end key to the set of data symbol
 * names belonging to it. It fills the list of saved exports and adds menu entries for new exports:
 * raw data always, and the other kinds only when the study contains them. LoadForm drives
 * everything on the UI thread. LoadProperties must run first because it creates
 * m_oLoopExerciseSettings, which the Load…ExportFields methods fill and LoadExportTypePanel later
 * reads through Rows.Find.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;

using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class ExportJobForm : Form
	{
		/// <summary>
		/// Runs the whole load sequence. Each stage is followed by a check of m_bClosing, so
		/// loading stops partway once that flag is set.
		/// </summary>
		private void LoadForm ()
		{
			// Re-enters through Invoke on the UI thread and then returns, so the body runs once,
			// on the thread that owns the controls.
			if (this.InvokeRequired)
			{
				Invoke(new Action(LoadForm));
				return;
			}

			// Must precede every other stage: it creates m_oLoopExerciseSettings, which the field
			// loaders add rows to.
			LoadProperties();
			if (this.m_bClosing) return;

			txtJobName.Text = this.ExportJob.JobName;
			LoadExportTypesUI();
			if (this.m_bClosing) return;

			// The ordering reflects the UI ordering, so make sure the UI stays consistent across versions
			mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.RAWDATA, true))
				.Click += AddRawExport_Click;

			// The question manager is fetched by its listener name and reused below for both the
			// loop check and the open-end check.
			QuestionManager oQuestMgr = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
			// The loop menu entry and the per-loop symbol rows exist only when the study has at
			// least one loop.
			if (oQuestMgr.Loops.Count > 0)
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.LOOP, true))
					.Click += AddLoopExport_Click;
				LoadLoopExportFields(oQuestMgr);
			}
			if (this.m_bClosing) return;

			// A single open-end entry is offered if either open-end questions or other-specify
			// fields are present.
			if (HasOpenEnd(oQuestMgr) || HasOtherSpecify())
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.OPENEND, true))
					.Click += AddOpenEndExport_Click;
				LoadOpenEndExportFields();
			}
			if (this.m_bClosing) return;

			// Each exercise manager follows the same pattern: a menu entry, combo box items and
			// one settings row per exercise. The predicate decides which schema columns count as
			// that exercise kind.
			IExerciseManager oExerciseMgr = (IExerciseManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("AcaManager");
			if (oExerciseMgr.Count > 0)
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.ACA, true))
					.Click += AddACAExport_Click;
				LoadConjointExportFields(oExerciseMgr, cboACAExercise, IsACA);
			}
			if (this.m_bClosing) return;

			// The oExerciseMgr variable is reused for each manager in turn.
			oExerciseMgr = (IExerciseManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager");
			if (oExerciseMgr.Count > 0)
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.MXD, true))
					.Click += AddMaxDiffExport_Click;
				LoadConjointExportFields(oExerciseMgr, cboMXDExercise, IsMXD);
			}
			if (this.m_bClosing) return;

			oExerciseMgr = (IExerciseManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("CbcManager");
			if (oExerciseMgr.Count > 0)
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.CBC, true))
					.Click += AddCBCExport_Click;
				LoadConjointExportFields(oExerciseMgr, cboCBCExercise, IsCBC);
			}
			if (this.m_bClosing) return;

			oExerciseMgr = (IExerciseManager)BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");
			if (oExerciseMgr.Count > 0)
			{
				mnuExportType.Items.Add(EExportJobType.EnumToString(EExportJobType.Enum.ACBC, true))
					.Click += AddACBCExport_Click;
				LoadConjointExportFields(oExerciseMgr, cboACBCExercise, IsACBC);
				// Only the ACBC kind has extra settings loaded here.
				LoadACBCSettings();
			}

			if (this.m_bClosing) return;

			UpdateRespondentFilterStatus();
			UpdateRespondentNumberingStatus();

			if (ExportJob.ExportTypes.Count == 1)
				lvExports.Items[0].Selected = true; // This will load the appropriate panel for us
			else
			{
				// With zero exports or several, nothing is selected, so the settings frame is
				// disabled and the placeholder page is shown until the user picks an export.
				this.fraExportSettings.Enabled = false;
				LoadExportTypePanel(null);
			}
		}

		
		/// <summary>
		/// Creates the two-column lookup table and the data info that the category tree view is
		/// built from.
		/// </summary>
		private void LoadProperties ()
		{
			BRASATEC.ZaldeVia.Data.RespondentsDataTable rdt = RespondentsDataTable.ActiveRespondentsDataTable;
			// Invariant culture keeps the table's string handling independent of the user's
			// locale.
			m_oLoopExerciseSettings = new DataTable() { Locale = CultureInfo.InvariantCulture };
			DataColumn dc = CreateColumn("Name", typeof(string), "", false, true);

			m_oLoopExerciseSettings.Columns.AddRange(new DataColumn[] {
				dc,
				CreateColumn("Symbols", typeof(HashSet<string>), new HashSet<string>(StringComparer.OrdinalIgnoreCase), false, false)
			});
			// The primary key on Name is what makes Rows.Find work. Rows.Add throws if two rows
			// share a name, such as a loop and an exercise with the same name. With the default
			// CaseSensitive of false, names compare case-insensitively.
			m_oLoopExerciseSettings.PrimaryKey = new DataColumn[] { dc };

			m_oDataInfo = rdt.GetDataInfo(UploadSymbols, Columns);
			SetupCategoryTreeView(Columns, m_oDataInfo);
		}

		/// <summary>
		/// Adds one list item per saved export. Name allows lookup by key, the subitem shows the
		/// kind, and Tag carries the export object for the selection handler. BeginUpdate and
		/// EndUpdate avoid a redraw per item.
		/// </summary>
		private void LoadExportTypesUI ()
		{
			this.lvExports.BeginUpdate();

			foreach (ExportType oExportType in ExportJob.ExportTypes)
			{
				ListViewItem item = this.lvExports.Items.Add(oExportType.ExportName);
				item.Name = oExportType.ExportName;
				item.SubItems.Add(EExportJobType.EnumToString(oExportType.Type, false));
				item.Tag = oExportType;
			}

			this.lvExports.EndUpdate();
		}

		/// <summary>
		/// Shows the settings page matching the export's kind and refreshes its status labels. A
		/// null export shows the placeholder page. Each case casts to the subclass for its kind.
		/// </summary>
		private void LoadExportTypePanel (ExportType oExportType)
		{
			if (oExportType == null)
			{
				this.multiPanel.SelectedPage = panelNoExportType;
				return;
			}

			// The export is cleaned against the current Columns before its field counts are shown.
			oExportType.Clean(Columns);
			switch (oExportType.Type)
			{
				case EExportJobType.Enum.RAWDATA:
					{
						this.multiPanel.SelectedPage = panelStandard;

						var oExportStd = (ExportStandard)oExportType;

						this.UpdateStdExportFieldStatus(oExportType);
						this.UpdateStdExportFileStatus(oExportStd);
						UpdateExportRecodeStatus(oExportStd.RecodeMap, lblStdExportRecodeStatus);
						UpdateStdFormattingOptionsStatus(oExportStd);
					}
					break;
				case EExportJobType.Enum.OPENEND:
					{
						this.multiPanel.SelectedPage = panelOpenEnd;

						if (((ExportOpenEnd)oExportType).WriteByRespondent)
							optOEByRespondent.Checked = true;
						else
							optOEByQuestion.Checked = true;

						UpdateMultiExportFieldStatus(oExportType.ExportFields.Count, lblOEExportFieldsStatus);
					}
					break;
				case EExportJobType.Enum.LOOP:
					{
						this.multiPanel.SelectedPage = panelLoops;

						ExportLoop oExportLoop = (ExportLoop)oExportType;

						// Cleanup exports from older versions
						if (oExportLoop.Loop == "" && cboLoopSelect.Items.Count == 1)
						{
							oExportLoop.Loop = cboLoopSelect.Items[0] as string;
							DataRow dr = m_oLoopExerciseSettings.Rows.Find(oExportLoop.Loop);
							HashSet<string> oNames = dr.Field<HashSet<string>>(1);

							// The query walks the schema rather than the set, so the fields keep
							// schema column order.
							oExportLoop.ExportFields = (from d in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
														where oNames.Contains(d.ColumnName)
														select d.ColumnName).ToList();
						}

						// The combo box is given a name only if it still has a row in the table;
						// otherwise it receives an empty selection.
						string strSelectedLoop = "";
						if (oExportLoop.Loop != "")
						{
							if (m_oLoopExerciseSettings.Rows.Find(oExportLoop.Loop) != null)
								strSelectedLoop = oExportLoop.Loop;
						}

						UpdateMultiComboBox(strSelectedLoop, cboLoopSelect, cboLoopSelect_SelectedIndexChanged);
						UpdateMultiExportFieldStatus(oExportLoop.ExportFields.Count, lblLoopExportFieldsStatus);
						UpdateLoopExportFileStatus(oExportLoop);
						UpdateExportRecodeStatus(oExportLoop.RecodeMap, lblLoopExportRecodeStatus);
					}
					break;
				case EExportJobType.Enum.ACA:
					{
						this.multiPanel.SelectedPage = panelACA;
						// Same legacy binding and selection steps as the loop case, using the ACA
						// exercise combo box and status label.
						AcaAcdExport oExportAca = (AcaAcdExport)oExportType;

						// Cleanup exports from older versions
						if (oExportAca.ExerciseName == "" && cboACAExercise.Items.Count == 1)
						{
							oExportAca.ExerciseName = cboACAExercise.Items[0] as string;
							DataRow dr = m_oLoopExerciseSettings.Rows.Find(oExportAca.ExerciseName);
							HashSet<string> oNames = dr.Field<HashSet<string>>(1);

							oExportAca.ExportFields = (from d in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
													   where oNames.Contains(d.ColumnName)
													   select d.ColumnName).ToList();
						}

						string strSelectedExercise = "";
						if (oExportAca.ExerciseName != "")
						{
							if (m_oLoopExerciseSettings.Rows.Find(oExportAca.ExerciseName) != null)
								strSelectedExercise = oExportAca.ExerciseName;
						}

						UpdateMultiComboBox(strSelectedExercise, cboACAExercise, cboACAExercise_SelectedIndexChanged);
						UpdateMultiExportFieldStatus(oExportAca.ExportFields.Count, lblACAExportFieldsStatus);
					}
					break;
				case EExportJobType.Enum.ACBC:
					{
						this.multiPanel.SelectedPage = panelACBC;
						// Same pattern as the ACA case, applied to the ACBC exercise combo box and
						// label.
						AcbcChoExport oExportAcbc = (AcbcChoExport)oExportType;

						// Cleanup exports from older versions
						if (oExportAcbc.ExerciseName == "" && cboACBCExercise.Items.Count == 1)
						{
							oExportAcbc.ExerciseName = cboACBCExercise.Items[0] as string;
							DataRow dr = m_oLoopExerciseSettings.Rows.Find(oExportAcbc.ExerciseName);
							HashSet<string> oNames = dr.Field<HashSet<string>>(1);

							oExportAcbc.ExportFields = (from d in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
														where oNames.Contains(d.ColumnName)
														select d.ColumnName).ToList();
						}

						string strSelectedExercise = "";
						if (oExportAcbc.ExerciseName != "")
						{
							if (m_oLoopExerciseSettings.Rows.Find(oExportAcbc.ExerciseName) != null)
								strSelectedExercise = oExportAcbc.ExerciseName;
						}

						UpdateMultiComboBox(strSelectedExercise, cboACBCExercise, cboACBCExercise_SelectedIndexChanged);
						UpdateMultiExportFieldStatus(oExportAcbc.ExportFields.Count, lblACBCExportFieldsStatus);
					}
					break;
				case EExportJobType.Enum.CBC:
					{
						this.multiPanel.SelectedPage = panelCBC;
						// Same pattern as the ACA case, applied to the CBC exercise combo box and
						// label.
						CbcExport oExportCbc = (CbcExport)oExportType;

						// Cleanup exports from older versions
						if (oExportCbc.ExerciseName == "" && cboCBCExercise.Items.Count == 1)
						{
							oExportCbc.ExerciseName = cboCBCExercise.Items[0] as string;
							DataRow dr = m_oLoopExerciseSettings.Rows.Find(oExportCbc.ExerciseName);
							HashSet<string> oNames = dr.Field<HashSet<string>>(1);

							oExportCbc.ExportFields = (from d in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
													   where oNames.Contains(d.ColumnName)
													   select d.ColumnName).ToList();
						}

						string strSelectedExercise = "";
						if (oExportCbc.ExerciseName != "")
						{
							if (m_oLoopExerciseSettings.Rows.Find(oExportCbc.ExerciseName) != null)
								strSelectedExercise = oExportCbc.ExerciseName;
						}

						UpdateMultiComboBox(strSelectedExercise, cboCBCExercise, cboCBCExercise_SelectedIndexChanged);
						UpdateMultiExportFieldStatus(oExportCbc.ExportFields.Count, lblCBCExportFieldsStatus);
					}
					break;
				case EExportJobType.Enum.MXD:
					{
						this.multiPanel.SelectedPage = panelMaxDiff;
						// Same pattern as the ACA case, applied to the MaxDiff exercise combo box
						// and label.
						MaxDiffChoExport oExportMaxDiff = (MaxDiffChoExport)oExportType;

						// Cleanup exports from older versions
						if (oExportMaxDiff.ExerciseName == "" && cboMXDExercise.Items.Count == 1)
						{
							oExportMaxDiff.ExerciseName = cboMXDExercise.Items[0] as string;
							DataRow dr = m_oLoopExerciseSettings.Rows.Find(oExportMaxDiff.ExerciseName);
							HashSet<string> oNames = dr.Field<HashSet<string>>(1);

							oExportMaxDiff.ExportFields = (from d in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
														   where oNames.Contains(d.ColumnName)
														   select d.ColumnName).ToList();
						}

						string strSelectedExercise = "";
						if (oExportMaxDiff.ExerciseName != "")
						{
							if (m_oLoopExerciseSettings.Rows.Find(oExportMaxDiff.ExerciseName) != null)
								strSelectedExercise = oExportMaxDiff.ExerciseName;
						}

						UpdateMultiComboBox(strSelectedExercise, cboMXDExercise, cboMXDExercise_SelectedIndexChanged);
						UpdateMultiExportFieldStatus(oExportMaxDiff.ExportFields.Count, lblMXDExportFieldsStatus);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Adds one row per loop. The row holds the symbols of every question between the loop's
		/// anchor questions, widened out to the surrounding page breaks. It also holds the
		/// randomization symbols of any random block, page group or question group that contains
		/// the loop, plus the page timing symbols of the pages covered.
		/// </summary>
		private void LoadLoopExportFields (QuestionManager oQuestMgr)
		{
			m_bIgnoreEvents = true;

			Regex rx;
			cboLoopSelect.Items.AddRange(oQuestMgr.Loops.Select(x => x.Name).ToArray());
			// Called before the index-based group lookups below.
			oQuestMgr.OrderRandomSequences();

			// Each dictionary maps a random group's index to the loops inside it. A group whose
			// lookup returns null gets no key, which the ContainsKey checks below allow for.
			Dictionary<int, HashSet<Loop>> dictBlockSchema = new Dictionary<int, HashSet<Loop>>();
			Dictionary<int, HashSet<Loop>> dictPageSchema = new Dictionary<int, HashSet<Loop>>();
			Dictionary<int, HashSet<Loop>> dictQuestionSchema = new Dictionary<int, HashSet<Loop>>();
			bool bAtLeastOne = false;

			for (int i = 0; i < oQuestMgr.RandomBlocks.Count; i++)
			{
				List<Loop> lstLoops = oQuestMgr.GetLoopsGivenRandomBlockSet(i);
				if (lstLoops != null) dictBlockSchema[i] = new HashSet<Loop>(lstLoops);
			}

			for (int i = 0; i < oQuestMgr.RandomPages.Count; i++)
			{
				List<Loop> lstLoops = oQuestMgr.GetLoopsGivenRandomPagesGroup(i);
				if (lstLoops != null) dictPageSchema[i] = new HashSet<Loop>(lstLoops);
			}

			for (int i = 0; i < oQuestMgr.RandomQuestions.Count; i++)
			{
				List<Loop> lstLoops = oQuestMgr.GetLoopsGivenRandomQuestionsGroup(i);
				if (lstLoops != null) dictQuestionSchema[i] = new HashSet<Loop>(lstLoops);
			}

			foreach (Loop oLoop in oQuestMgr.Loops)
			{
				DataRow dr = m_oLoopExerciseSettings.NewRow();
				dr.SetField(0, oLoop.Name);

				// Moves back to the question just after the previous page break, or to index 0.
				// For example, with [Q0, PAGE_BREAK, Q2, Q3] and the anchor at 3, iStart stops at
				// 2.
				int iStart = oQuestMgr.GetFirstIdxOfPrefix(oLoop.AnchorQuestions.Question1);
				// search backwards for a page break
				while (iStart >= 1 && oQuestMgr[iStart - 1].QuestionType != EQuestionType.Enum.PAGE_BREAK)
					iStart--;

				// Moves forward to the question just before the next page break, or to the last
				// index.
				int iEnd = oQuestMgr.GetFirstIdxOfPrefix(oLoop.AnchorQuestions.Question2);
				// search forwards for a page break
				while (iEnd < oQuestMgr.Count - 1 && oQuestMgr[iEnd + 1].QuestionType != EQuestionType.Enum.PAGE_BREAK)
					iEnd++;

				SortedSet<int> setPageNumbers = new SortedSet<int>();
				List<string> lstSymbols = new List<string>();
				// Page breaks are skipped. Each remaining question contributes the upload symbols
				// it owns and its page number.
				for (int i = iStart; i <= iEnd; i++)
				{
					if (oQuestMgr[i].QuestionType == EQuestionType.Enum.PAGE_BREAK) continue;
					lstSymbols.AddRange(UploadSymbols.Where(u => u.Owner == oQuestMgr[i]).Select(u => u.Name));

					int iPageNum = oQuestMgr.GetPageNum(i);
					setPageNumbers.Add(iPageNum);
				}

				// Check block membership
				string strRegex = @"sys_block_set_(?:";
				string strConnector = "";
				bAtLeastOne = false;
				for (int i = 0; i < oQuestMgr.RandomBlocks.Count; i++)
				{
					if (dictBlockSchema.ContainsKey(i) && dictBlockSchema[i].Contains(oLoop))
					{
						strRegex += strConnector + (i + 1).ToString(); // we use one-based indices, since that's what the user will see
						strConnector = "|";
						bAtLeastOne = true;
					}
				}
				strRegex += @")\.\d+[\.0-9]*$";
				// A regex is built only when at least one group matched, so a loop outside every
				// random block adds nothing here.
				if (bAtLeastOne)
				{
					rx = new Regex(strRegex, RegexOptions.Compiled);
					lstSymbols.AddRange(UploadSymbols.Where(u => rx.IsMatch(u.Name)).Select(u => u.Name));
				}

				// Check page membership
				strRegex = @"sys_randpage_(?:";
				strConnector = "";
				bAtLeastOne = false;
				for (int i = 0; i < oQuestMgr.RandomPages.Count; i++)
				{
					if (dictPageSchema.ContainsKey(i) && dictPageSchema[i].Contains(oLoop))
					{
						int iFirstPage = oQuestMgr.GetFirstPageOfPrefix(oQuestMgr.RandomPages[i].Question1);
						strRegex += strConnector + iFirstPage.ToString();
						strConnector = "|";
						bAtLeastOne = true;
					}
				}
				strRegex += @")\.\d+[\.0-9]*$";
				if (bAtLeastOne)
				{
					rx = new Regex(strRegex, RegexOptions.Compiled);
					lstSymbols.AddRange(UploadSymbols.Where(u => rx.IsMatch(u.Name)).Select(u => u.Name));
				}

				// Check question membership
				strRegex = @"sys_randquestion_(?:";
				strConnector = "";
				bAtLeastOne = false;
				for (int i = 0; i < oQuestMgr.RandomQuestions.Count; i++)
				{
					if (dictQuestionSchema.ContainsKey(i) && dictQuestionSchema[i].Contains(oLoop))
					{
						// The group's Question1 value is inserted into the pattern as it is.
						strRegex += strConnector + oQuestMgr.RandomQuestions[i].Question1;
						strConnector = "|";
						bAtLeastOne = true;
					}
				}
				strRegex += @")\.\d+[\.0-9]*$";
				if (bAtLeastOne)
				{
					rx = new Regex(strRegex, RegexOptions.Compiled);
					lstSymbols.AddRange(UploadSymbols.Where(u => rx.IsMatch(u.Name)).Select(u => u.Name));
				}

				// Page timing symbols for every page the loop's range touched. For pages 3 and 5
				// the pattern is sys_pagetime_(?:3|5)\.\d+[\.0-9]*$.
				strRegex = @"sys_pagetime_(?:";
				strConnector = "";
				foreach (int iPage in setPageNumbers)
				{
					strRegex += strConnector + iPage;
					strConnector = "|";
				}
				strRegex += @")\.\d+[\.0-9]*$";
				rx = new Regex(strRegex, RegexOptions.Compiled);
				lstSymbols.AddRange(UploadSymbols.Where(u => rx.IsMatch(u.Name)).Select(u => u.Name));

				// A case-insensitive set collapses symbols gathered more than once by the searches
				// above.
				dr.SetField(1, new HashSet<string>(lstSymbols, StringComparer.OrdinalIgnoreCase));

				m_oLoopExerciseSettings.Rows.Add(dr);
			}

			m_bIgnoreEvents = false;
		}

		/// <summary>
		/// Adds a single row under m_strOpenEndKey that holds every schema column IsOpenEnd
		/// accepts.
		/// </summary>
		private void LoadOpenEndExportFields ()
		{
			var oFieldNames = from f in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
							  where IsOpenEnd(f)
							  select f.ColumnName;

			DataRow dr = m_oLoopExerciseSettings.NewRow();
			dr.SetField(0, m_strOpenEndKey);
			dr.SetField(1, new HashSet<string>(oFieldNames, StringComparer.OrdinalIgnoreCase));

			m_oLoopExerciseSettings.Rows.Add(dr);
		}

		/// <summary>
		/// Adds one combo box item and one settings row per exercise. A row holds the schema
		/// columns that pass the kind predicate and begin with the exercise name plus an
		/// underscore. It also holds the page timing symbols of every page that has a question
		/// carrying the exercise's prefix.
		/// </summary>
		private void LoadConjointExportFields (IExerciseManager oMgr,
			ComboBox cboExercise, Predicate<DataColumn> pIsConjointType)
		{
			// Raised while the combo box is filled and lowered at the end.
			m_bIgnoreEvents = true;

			var oQuestMgr = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
			for (int i = 0; i < oMgr.Count; i++)
			{
				string strExName = oMgr.GetExercise(i).Name;

				cboExercise.Items.Add(strExName);

				DataRow dr = m_oLoopExerciseSettings.NewRow();

				dr.SetField(0, strExName);

				// The underscore in the prefix test keeps an exercise named E1 from claiming
				// columns such as E10_x. The test ignores case.
				List<string> lstSymbols = (from f in RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Cast<DataColumn>()
										   where pIsConjointType(f) && f.ColumnName.StartsWith(strExName + "_", StringComparison.OrdinalIgnoreCase)
										   select f.ColumnName).ToList();

				int iIndex = oQuestMgr.GetFirstIdxOfPrefix(strExName);
				string strRegex = @"sys_pagetime_(?:";
				string strConnector = "";
				SortedSet<int> setPageNumbers = new SortedSet<int>();
				// Walks every question with the exercise's prefix until the index becomes -1,
				// collecting their page numbers.
				while (iIndex != -1)
				{
					setPageNumbers.Add(oQuestMgr.GetPageNum(iIndex));
					iIndex = oQuestMgr.GetNextQuestionWithPrefix(strExName, iIndex);
				}
				foreach (int iPage in setPageNumbers)
				{
					strRegex += strConnector + iPage;
					strConnector = "|";
				}
				// Unlike the loop patterns, this one has no numeric suffix: for pages 4 and 5 it
				// is sys_pagetime_(?:4|5)$, matching names that end right after the page number.
				strRegex += @")$";
				// The static Regex.IsMatch is called once per symbol with the same pattern string;
				// the static regex cache avoids re-parsing it each time.
				lstSymbols.AddRange(UploadSymbols.Where(u => Regex.IsMatch(u.Name, strRegex, RegexOptions.Compiled)).Select(u => u.Name));

				dr.SetField(1, new HashSet<string>(lstSymbols, StringComparer.OrdinalIgnoreCase));

				m_oLoopExerciseSettings.Rows.Add(dr);
			}

			m_bIgnoreEvents = false;
		}
	}
}
