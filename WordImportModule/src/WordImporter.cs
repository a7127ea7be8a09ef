/*
 * Imports a questionnaire from a Word file into the host study in stages that share two fields,
 * the parsed questionnaire and its alerts. ReadWordDocument fills both fields, and every later
 * step reads them. InitiateQueries asks the event manager whether each list and question name may
 * be created, removes the rejected ones and adds an error alert for each. InitiateActions then
 * announces the remaining lists and questions, and WriteStudy converts them into host list and
 * question objects and adds them through the list and question managers. GetAlerts formats the
 * alerts with errors first, and Clear empties both fields so the next import starts fresh.
 */
using Autofac;
using BRASATEC.OpenXml;
using BRASATEC.OpenXml.Data;
using BRASATEC.OpenXml.Readers.Docx;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using ZaldeVia = BRASATEC.ZaldeVia;
using SkipType = BRASATEC.OpenXml.Data.SkipType;
using SkipToType = BRASATEC.OpenXml.Data.SkipToType;

namespace WordImportModule {
	public class WordImporter : IWordImporter {

		/// <summary>
		/// The event manager carries the name queries and the creation announcements. The list
		/// manager receives converted lists, and the question manager receives every converted
		/// question and page break.
		/// </summary>
		private readonly IEventManager _eventManager;
		private readonly ZaldeVia.Classes.IListManager _listManager;
		private readonly ZaldeVia.Classes.IQuestionManager _questionManager;

		// questionnaire read by DocxReader
		private Questionnaire questionnaire;
		// alerts receieved by DocxReader
		private IEnumerable<DocxReaderAlert> alerts;

		/// <summary>
		/// Only stores the three collaborators. No work happens until ReadWordDocument is called.
		/// </summary>
		public WordImporter(IEventManager eventManager,
			ZaldeVia.Classes.IListManager listManager, ZaldeVia.Classes.IQuestionManager questionManager) {
			_eventManager = eventManager;
			_listManager = listManager;
			_questionManager = questionManager;
		}

		public void ReadWordDocument(string fileName) {
			// A new reader is created on each call, so alerts describe only this file, and both
			// fields are overwritten together.
			DocxReader reader = new DocxReader();
			questionnaire = reader.Read(fileName);
			alerts = reader.Alerts;
		}

		public IList<string> GetAlerts() {
			List<string> alertList = new List<string>();
			// Needs ReadWordDocument to have run first, because Count() is called on the field.
			// When there are no alerts, an empty list is returned.
			if (alerts.Count() != 0) {
				List<string> warnings = new List<string>();
				// Errors go straight into the result and warnings are held back to be appended
				// after them. For example, alerts [Warning A, Error B, Warning C] give ["Error:
				// B", "Warning: A", "Warning: C"]. Alerts of any other severity are left out.
				foreach (DocxReaderAlert alert in alerts) {
					switch (alert.Severity) {
						case AlertSeverity.Error:
							alertList.Add("Error: " + alert.Message);
							break;
						case AlertSeverity.Warning:
							warnings.Add("Warning: " + alert.Message);
							break;
					}
				}
				// Sort alerts with errors first
				alertList.AddRange(warnings);
			}
			return alertList;
		}

		public void InitiateQueries() {
			// The alerts are copied into a list so that new error alerts can be appended; the copy
			// replaces the field at the end of the method.
			List<DocxReaderAlert> alertList = alerts.ToList();
			// variables to use with event manager queries
			bool isHandled = false;
			// Both variables are passed by ref and reused for every list and question query. A
			// true isHandled after a call is read as a rejection of that name. failureMessage is
			// not read here.
			string failureMessage = null;

			// ensure lists can be created in SLS
			List<BrasatecList> badLists = new List<BrasatecList>();
			// Each list name is sent as a NEW_LIST query. A rejected list gets an error alert and
			// is marked for removal.
			foreach (BrasatecList list in questionnaire.Lists) {
				_eventManager.InitiateQueryMessage(
					EEventMessage.Enum.NEW_LIST,
					ref isHandled, ref failureMessage, list.Name);
				if (isHandled) {
					alertList.Add(new DocxReaderAlert(AlertSeverity.Error,
						"Lighthouse Studio list cannot be named '" + list.Name + "'."));
					badLists.Add(list);
				}
			}
			// Rejected lists are removed only after the loop above, so the collection is not
			// changed while it is being enumerated.
			foreach (BrasatecList list in badLists) {
				questionnaire.Lists.Remove(list);
			}

			// ensure questions can be created in SLS
			List<Question> badQuestions = new List<Question>();
			foreach (QuestionnaireItem item in questionnaire.Items) {
				if (item is Question question) {
					string name = question.Name;
					// This maps the item's runtime class to the host question type. A Question
					// subclass not named below keeps the enum's default value in the query.
					EQuestionType.Enum type = default(EQuestionType.Enum);
					switch (item) {
						case SelectQuestion selectQuestion:
							type = EQuestionType.Enum.SELECT;
							break;
						case NumericQuestion numericQuestion:
							type = EQuestionType.Enum.NUMERIC;
							break;
						case OpenEndQuestion openEndQuestion:
							type = EQuestionType.Enum.OPEN_END;
							break;
						case ConstantSumQuestion constantSumQuestion:
							type = EQuestionType.Enum.CONSTANT_SUM;
							break;
						case RankingQuestion rankingQuestion:
							type = EQuestionType.Enum.RANKING;
							break;
						case SemanticDifferentialQuestion semanticDifferentialQuestion:
							type = EQuestionType.Enum.SEMANTIC_DIFF;
							break;
						case GridQuestion gridQuestion:
							type = EQuestionType.Enum.GRID;
							break;
						case TextQuestion textQuestion:
							type = EQuestionType.Enum.TEXT;
							break;
						case TerminateQuestion terminateQuestion:
							type = EQuestionType.Enum.TERMINATING;
							break;
					}
					_eventManager.InitiateQueryMessage(
						EEventMessage.Enum.NEW_QUESTION,
						ref isHandled, ref failureMessage, name, type);
					// A rejected question gets an error alert naming it and is queued for removal.
					// Page breaks and other non-Question items are never queried.
					if (isHandled) {
						alertList.Add(new DocxReaderAlert(AlertSeverity.Error,
							"Lighthouse Studio question cannot be named '" + name + "'."));
						badQuestions.Add(question);
					}
				}
			}
			// Items is copied into a list, the rejected questions are removed from the copy, and
			// the copy is assigned back. The original alerts stay ahead of the errors added here.
			List<QuestionnaireItem> questionnaireItems = questionnaire.Items.ToList();
			foreach (Question question in badQuestions) {
				questionnaireItems.Remove(question);
			}
			questionnaire.Items = questionnaireItems;

			// From here on, GetAlerts also reports the rejected names.
			this.alerts = alertList;
		}

		public void InitiateActions() {
			// add lists to event manager
			foreach (BrasatecList list in questionnaire.Lists) {
				// Sends one NEW_LIST action for each list still in the questionnaire. After
				// InitiateQueries has run, this covers only the names it did not reject.
				_eventManager.InitiateActionMessage(
					EEventMessage.Enum.NEW_LIST, list.Name);
			}

			// add questions to event manager
			foreach (QuestionnaireItem item in questionnaire.Items) {
				if (item is Question question) {
					string name = question.Name;
					EQuestionType.Enum type = default(EQuestionType.Enum);
					// The type mapping matches the one in InitiateQueries, so each question is
					// announced with the same type it was queried with.
					switch (question) {
						case SelectQuestion selectQuestion:
							type = EQuestionType.Enum.SELECT;
							break;
						case NumericQuestion numericQuestion:
							type = EQuestionType.Enum.NUMERIC;
							break;
						case OpenEndQuestion openEndQuestion:
							type = EQuestionType.Enum.OPEN_END;
							break;
						case ConstantSumQuestion constantSumQuestion:
							type = EQuestionType.Enum.CONSTANT_SUM;
							break;
						case RankingQuestion rankingQuestion:
							type = EQuestionType.Enum.RANKING;
							break;
						case SemanticDifferentialQuestion semanticDifferentialQuestion:
							type = EQuestionType.Enum.SEMANTIC_DIFF;
							break;
						case GridQuestion gridQuestion:
							type = EQuestionType.Enum.GRID;
							break;
						case TextQuestion textQuestion:
							type = EQuestionType.Enum.TEXT;
							break;
						case TerminateQuestion terminateQuestion:
							type = EQuestionType.Enum.TERMINATING;
							break;
					}
					// One NEW_QUESTION action is sent for each question. Page breaks and other
					// non-Question items are not announced.
					_eventManager.InitiateActionMessage(
						EEventMessage.Enum.NEW_QUESTION, name, type);
				}
			}
		}

		/// <summary>
		/// Lists are written before questions, because select, constant sum, ranking, semantic
		/// differential and grid questions refer to lists by name.
		/// </summary>
		public void WriteStudy() {
			// add lists to ZaldeVia
			WriteLists(questionnaire.Lists);

			// add questions to ZaldeVia
			WriteQuestionnaireItems(questionnaire.Items);
		}

		/// <summary>
		/// Discard alerts and questionnaire (for a new import)
		/// </summary>
		public void Clear() {
			questionnaire = null;
			alerts = null;
		}

		/// <summary>
		/// Write DocxReader lists to SLS
		/// </summary>
		/// <param name="lists"></param>
		private void WriteLists(IList<BrasatecList> lists) {
			// Each reader list becomes one predefined list with the same name. Each item's text,
			// other-specify flag and exclusive flag are copied, and the list is added to the
			// manager only after all of its items.
			foreach (BrasatecList list in lists) {
				ZaldeVia.Classes.PredefinedList predefinedList = new ZaldeVia.Classes.PredefinedList(list.Name);
				foreach (ListItem item in list.Items) {
					ZaldeVia.Classes.ListItem newItem = new ZaldeVia.Classes.ListItem() {
						DisplayText = item.Text,
						IsRespondentSpecify = item.OtherSpecify,
						IsExclusive = item.Exclusive
					};
					predefinedList.Add(newItem);
				}
				_listManager.Add(predefinedList);
			}
		}

		/// <summary>
		/// Use DocxReader write objects to convert and write to SLS
		/// </summary>
		/// <param name="items"></param>
		private void WriteQuestionnaireItems(IEnumerable<QuestionnaireItem> items) {
			// The counter starts at 1 and is increased before each page break is written, so the
			// first break is passed 2. Three breaks are passed 2, 3 and 4.
			int pageBreakCount = 1;
			foreach (QuestionnaireItem item in items) {
				// Null entries are skipped. An item matching none of the types below is also
				// skipped without an alert.
				if (item != null) {
					if (item is PageBreak pageBreakItem) {
						pageBreakCount += 1;
						WritePageBreak(pageBreakCount);
					}
					else if (item is SelectQuestion selectItem) {
						SelectQuestion select = selectItem;
						WriteSelect(select);
					}
					else if (item is NumericQuestion numericItem) {
						NumericQuestion numeric = numericItem;
						WriteNumeric(numeric);
					}
					else if (item is OpenEndQuestion openEndItem) {
						OpenEndQuestion openEnd = openEndItem;
						WriteOpenEnd(openEnd);
					}
					else if (item is ConstantSumQuestion constantSumItem) {
						ConstantSumQuestion constantSum = constantSumItem;
						WriteConstantSum(constantSum);
					}
					else if (item is RankingQuestion rankingItem) {
						RankingQuestion ranking = rankingItem;
						WriteRanking(ranking);
					}
					else if (item is SemanticDifferentialQuestion semanticDiffItem) {
						SemanticDifferentialQuestion semanticDiff = semanticDiffItem;
						WriteSemanticDiff(semanticDiff);
					}
					else if (item is GridQuestion gridItem) {
						GridQuestion grid = gridItem;
						WriteGrid(grid);
					}
					else if (item is TextQuestion textItem) {
						TextQuestion text = textItem;
						WriteText(text);
					}
					else if (item is TerminateQuestion terminateItem) {
						TerminateQuestion terminate = terminateItem;
						WriteTerminate(terminate);
					}
				}
			}
		}

		/// <summary>
		/// Write a page break to SLS
		/// </summary>
		/// <param name="pageBreakCount"></param>
		private void WritePageBreak(int pageBreakCount) {
			// The page break's name is not fixed. The global event manager's "NameManager"
			// listener is asked to verify the base name "PageBreak", and it returns the name to
			// use in newName through the ref parameter.
			string message = null, newName = null;
			((ZaldeVia.Classes.NameManager)ZaldeVia.Classes.GlobalVariablesSingleton.EventManager.GetListener("NameManager")).AddMangleIfVerified(
				"PageBreak", ENameType.Enum.PAGE_BREAK, ref message, ref newName);
			ZaldeVia.Classes.PageBreak question = new ZaldeVia.Classes.PageBreak() {
				Name = newName
			};
			_questionManager.Add(question);
		}

		/// <summary>
		/// Write a select question to SLS
		/// </summary>
		/// <param name="select"></param>
		private void WriteSelect(SelectQuestion select) {
			// Every writer follows the same pattern. It creates the host question, copies the name
			// and the four text blocks through WriteFormattedText, adds type-specific settings and
			// skips, and then adds the question to the question manager.
			ZaldeVia.Classes.SelectQuestion brasatecSelectQuestion = new ZaldeVia.Classes.SelectQuestion();
			// write basic question attributes
			brasatecSelectQuestion.Name = select.Name;
			brasatecSelectQuestion.Header1Text = WriteFormattedText(select.Header1.ToString());
			brasatecSelectQuestion.Header2Text = WriteFormattedText(select.Header2.ToString());
			brasatecSelectQuestion.QuestionText = WriteFormattedText(select.QuestionText.ToString());
			brasatecSelectQuestion.FooterText = WriteFormattedText(select.Footer.ToString());
			// write select-specific attributes
			brasatecSelectQuestion.ListName = select.List.Name;
			brasatecSelectQuestion.RandomizeRespOpts = select.Randomize;
			// write question logic
			WriteSkips(brasatecSelectQuestion, select.Skips);

			// Radio and dropdown questions cast Required to bool, so Required must have a value
			// for them; casting a null nullable throws InvalidOperationException. Checkbox
			// questions never read Required.
			switch (select.Type) {
				case SelectInputType.RadioButton:
					brasatecSelectQuestion.SelectType = SelectQuestionInputType.RADIO;
					brasatecSelectQuestion.RequireResponse = (bool)select.Required;
					break;
				case SelectInputType.Checkbox:
					brasatecSelectQuestion.SelectType = SelectQuestionInputType.CHECK;
					// A check-count range is set only when both Minimum and Maximum are present.
					// For example, 1 and 3 give the RANGE type with MinChecks "1" and MaxChecks
					// "3". If only one bound is present, no range is written at all.
					if (select.Minimum != null && select.Maximum != null) {
						brasatecSelectQuestion.CheckVerType = CheckVerificationType.RANGE;
						brasatecSelectQuestion.MinChecks = ((int)select.Minimum).ToString();
						brasatecSelectQuestion.MaxChecks = ((int)select.Maximum).ToString();
					}
					break;
				case SelectInputType.Dropdown:
					brasatecSelectQuestion.SelectType = SelectQuestionInputType.COMBO;
					brasatecSelectQuestion.RequireResponse = (bool)select.Required;
					break;
				// An input type not listed keeps the host's default SelectType.
				default:
					break;
			}

			_questionManager.Add(brasatecSelectQuestion);
		}

		/// <summary>
		/// Write a numeric question to SLS
		/// </summary>
		/// <param name="numeric"></param>
		private void WriteNumeric(NumericQuestion numeric) {
			ZaldeVia.Classes.NumericQuestion brasatecNumericQuestion = new ZaldeVia.Classes.NumericQuestion();
			// write basic question attributes
			brasatecNumericQuestion.Name = numeric.Name;
			brasatecNumericQuestion.Header1Text = WriteFormattedText(numeric.Header1.ToString());
			brasatecNumericQuestion.Header2Text = WriteFormattedText(numeric.Header2.ToString());
			brasatecNumericQuestion.QuestionText = WriteFormattedText(numeric.QuestionText.ToString());
			brasatecNumericQuestion.FooterText = WriteFormattedText(numeric.Footer.ToString());
			// write numeric-specific attributes
			brasatecNumericQuestion.RequireResponse = (bool)numeric.Required;
			// write question logic
			WriteSkips(brasatecNumericQuestion, numeric.Skips);
			// write numeric-specific attributes
			brasatecNumericQuestion.MinValue = (numeric.Minimum).ToString();
			brasatecNumericQuestion.MaxValue = (numeric.Maximum).ToString();
			// The "don't know" value is optional and is written only when present, as an integer
			// string.
			if (numeric.DontKnow != null) {
				brasatecNumericQuestion.NAValue = ((int)numeric.DontKnow).ToString();
			}
			brasatecNumericQuestion.AllowDecimal = numeric.AllowDecimals;

			_questionManager.Add(brasatecNumericQuestion);
		}

		/// <summary>
		/// Write an open end question to SLS
		/// </summary>
		/// <param name="openEnd"></param>
		private void WriteOpenEnd(OpenEndQuestion openEnd) {
			ZaldeVia.Classes.OpenEndQuestion brasatecOpenEndQuestion = new ZaldeVia.Classes.OpenEndQuestion();
			// write basic question attributes
			brasatecOpenEndQuestion.Name = openEnd.Name;
			brasatecOpenEndQuestion.Header1Text = WriteFormattedText(openEnd.Header1.ToString());
			brasatecOpenEndQuestion.Header2Text = WriteFormattedText(openEnd.Header2.ToString());
			brasatecOpenEndQuestion.QuestionText = WriteFormattedText(openEnd.QuestionText.ToString());
			brasatecOpenEndQuestion.FooterText = WriteFormattedText(openEnd.Footer.ToString());
			// write question logic
			WriteSkips(brasatecOpenEndQuestion, openEnd.Skips);
			// write open end-specific attributes
			brasatecOpenEndQuestion.MinChars = (int)openEnd.Minimum;
			// All three casts here need values. A null Minimum, Maximum or MultipleLines throws
			// instead of falling back to a host default.
			brasatecOpenEndQuestion.MaxChars = (int)openEnd.Maximum;
			brasatecOpenEndQuestion.MultiLine = (bool)openEnd.MultipleLines;

			_questionManager.Add(brasatecOpenEndQuestion);
		}

		/// <summary>
		/// Write a constant sum question to SLS
		/// </summary>
		/// <param name="constantSum"></param>
		private void WriteConstantSum(ConstantSumQuestion constantSum) {
			ZaldeVia.Classes.ConstantSumQuestion brasatecConstantSumQuestion =
				new ZaldeVia.Classes.ConstantSumQuestion();
			// write basic question attributes
			brasatecConstantSumQuestion.Name = constantSum.Name;
			brasatecConstantSumQuestion.Header1Text = WriteFormattedText(constantSum.Header1.ToString());
			brasatecConstantSumQuestion.Header2Text = WriteFormattedText(constantSum.Header2.ToString());
			brasatecConstantSumQuestion.QuestionText =
				WriteFormattedText(constantSum.QuestionText.ToString());
			brasatecConstantSumQuestion.FooterText = WriteFormattedText(constantSum.Footer.ToString());
			// write constant sum-specific attributes
			brasatecConstantSumQuestion.RespOptsListName = constantSum.List.Name;
			// Required is cast, so it must have a value. Randomize and AllowDecimals are assigned
			// without a cast.
			brasatecConstantSumQuestion.RequireResponse = (bool)constantSum.Required;
			brasatecConstantSumQuestion.RandomizeRespOpts = constantSum.Randomize;
			// write question logic
			WriteSkips(brasatecConstantSumQuestion, constantSum.Skips);
			// write constant sum-specific attributes
			brasatecConstantSumQuestion.Total = (constantSum.Total).ToString();
			brasatecConstantSumQuestion.AllowDecimalValues = constantSum.AllowDecimals;

			_questionManager.Add(brasatecConstantSumQuestion);
		}

		/// <summary>
		/// Write a ranking question to SLS
		/// </summary>
		/// <param name="ranking"></param>
		private void WriteRanking(RankingQuestion ranking) {
			ZaldeVia.Classes.RankingQuestion brasatecRankingQuestion =
				new ZaldeVia.Classes.RankingQuestion();
			// write basic question attributes
			brasatecRankingQuestion.Name = ranking.Name;
			brasatecRankingQuestion.Header1Text = WriteFormattedText(ranking.Header1.ToString());
			brasatecRankingQuestion.Header2Text = WriteFormattedText(ranking.Header2.ToString());
			brasatecRankingQuestion.QuestionText =
				WriteFormattedText(ranking.QuestionText.ToString());
			brasatecRankingQuestion.FooterText = WriteFormattedText(ranking.Footer.ToString());
			// write ranking-specific attributes
			brasatecRankingQuestion.RespOptsListName = ranking.List.Name;
			brasatecRankingQuestion.RequireResponse = (bool)ranking.Required;
			brasatecRankingQuestion.RandomizeRespOpts = ranking.Randomize;
			// write question logic
			WriteSkips(brasatecRankingQuestion, ranking.Skips);
			// write ranking-specific attributes
			//   ranking type
			switch (ranking.Type) {
				// Each reader ranking style maps to one host rank type. Any other value keeps the
				// host default.
				case RankingInputType.DragToContainer:
					brasatecRankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_CONTAINER;
					break;
				case RankingInputType.SortVertically:
					brasatecRankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_VERTICAL;
					break;
				case RankingInputType.SortHorizontally:
					brasatecRankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL;
					break;
				case RankingInputType.Dropdown:
					brasatecRankingQuestion.RankType = RankingQuestionInputType.COMBO;
					break;
				case RankingInputType.Numeric:
					brasatecRankingQuestion.RankType = RankingQuestionInputType.NUMERIC;
					break;
			}
			//   drag and drop options
			if (ranking.IsDragAndDrop && ranking.Partial != null) {
				// For drag-and-drop rankings, a Partial value switches off ranking all items and
				// sets the count. For example, Partial 3 gives DragAndDropRankPartialItemsCount
				// "3".
				brasatecRankingQuestion.DragAndDropRankAllItems = false;
				brasatecRankingQuestion.DragAndDropRankPartialItemsCount = ((int)ranking.Partial).ToString();
			}
			//   diagram options
			if (!ranking.IsDragAndDrop && (ranking.Minimum != null || ranking.Maximum != null)) {
				// For the other styles, either bound switches off ranking all items, and only the
				// bounds that are present are written. For example, Minimum 2 with no Maximum sets
				// MinRankNumItems "2" and leaves the maximum at the host default.
				brasatecRankingQuestion.RankAllItems = false;
				if (ranking.Minimum != null) {
					brasatecRankingQuestion.MinRankNumItems = ((int)ranking.Minimum).ToString();
				}
				if (ranking.Maximum != null) {
					brasatecRankingQuestion.MaxRankNumItems = ((int)ranking.Maximum).ToString();
				}
			}

			_questionManager.Add(brasatecRankingQuestion);
		}

		/// <summary>
		/// Write a semantic differential to SLS
		/// </summary>
		/// <param name="semanticDiff"></param>
		private void WriteSemanticDiff(SemanticDifferentialQuestion semanticDiff) {
			ZaldeVia.Classes.SemanticDiffQuestion brasatecSemanticDiffQuestion =
				new ZaldeVia.Classes.SemanticDiffQuestion();
			// write basic question attributes
			brasatecSemanticDiffQuestion.Name = semanticDiff.Name;
			brasatecSemanticDiffQuestion.Header1Text = WriteFormattedText(semanticDiff.Header1.ToString());
			brasatecSemanticDiffQuestion.Header2Text = WriteFormattedText(semanticDiff.Header2.ToString());
			brasatecSemanticDiffQuestion.FooterText = WriteFormattedText(semanticDiff.Footer.ToString());
			// write semantic diff-specific attributes
			brasatecSemanticDiffQuestion.LeftSideList = semanticDiff.LeftSideList.Name;
			// The left, right and scale lists are linked by name, so those lists must be written
			// earlier. LeftSideList and RightSideList are dereferenced without a null check.
			brasatecSemanticDiffQuestion.RightSideList = semanticDiff.RightSideList.Name;
			// With no scale list, anchor text is switched off and no anchor list name is set.
			if (semanticDiff.ScaleList == null) {
				brasatecSemanticDiffQuestion.DisplayAnchorText = false;
			}
			else {
				brasatecSemanticDiffQuestion.AnchorTextList = semanticDiff.ScaleList.Name;
			}
			brasatecSemanticDiffQuestion.Slider =
				semanticDiff.Type == SemanticDifferentialInputType.Slider;
			// Custom scale point values are turned on if either end is given, and each end is
			// written only when present. For example, Left 1 with no Right sets only the left
			// value "1".
			if (semanticDiff.Left != null || semanticDiff.Right != null) {
				brasatecSemanticDiffQuestion.CustomScalePointValues = true;
				if (semanticDiff.Left != null) {
					brasatecSemanticDiffQuestion.LeftSideScalePointValue = semanticDiff.Left.ToString();
				}
				if (semanticDiff.Right != null) {
					brasatecSemanticDiffQuestion.RightSideScalePointValue = semanticDiff.Right.ToString();
				}
			}
			brasatecSemanticDiffQuestion.RequireResponse = (bool)semanticDiff.Required;
			brasatecSemanticDiffQuestion.RandomizeRowListItems = semanticDiff.RandomizeRows;
			// At most one of these two flags can be true: Columns randomizes whole lists, and
			// IndividualItems randomizes the items within them. Any other value leaves both false.
			brasatecSemanticDiffQuestion.RandomizeColumnLists = semanticDiff.RandomizeColumns ==
				SemanticDifferentialColumnRandomization.Columns;
			brasatecSemanticDiffQuestion.RandomizeColumnListItems = semanticDiff.RandomizeColumns ==
				SemanticDifferentialColumnRandomization.IndividualItems;
			// write question logic
			WriteSkips(brasatecSemanticDiffQuestion, semanticDiff.Skips);

			_questionManager.Add(brasatecSemanticDiffQuestion);
		}

		/// <summary>
		/// Write a grid to SLS
		/// </summary>
		/// <param name="grid"></param>
		private void WriteGrid(GridQuestion grid) {
			ZaldeVia.Classes.GridQuestion brasatecGridQuestion = new ZaldeVia.Classes.GridQuestion();
			// write basic question attributes
			brasatecGridQuestion.Name = grid.Name;
			brasatecGridQuestion.Header1Text = WriteFormattedText(grid.Header1.ToString());
			brasatecGridQuestion.Header2Text = WriteFormattedText(grid.Header2.ToString());
			brasatecGridQuestion.FooterText = WriteFormattedText(grid.Footer.ToString());
			// write grid-specific attributes
			brasatecGridQuestion.RowListName = grid.RowList.Name;
			brasatecGridQuestion.ColListName = grid.ColumnList.Name;
			brasatecGridQuestion.RandomizeRows = grid.RandomizeRows;
			brasatecGridQuestion.RandomizeCols = grid.RandomizeColumns;
			// The count starts at -1. If the direction is neither Rows nor Columns, the loops
			// below run zero times and the grid gets no variables.
			int variableCount = -1;
			switch (grid.Direction) {
				case GridDirection.Rows:
					brasatecGridQuestion.VariableDir = ZaldeVia.Classes.GridQuestionVariableDirection.Rows;
					// One variable is made per item of the list in the variable direction. For
					// example, Rows with a 5-item row list gives 5 variables.
					variableCount = grid.RowList.Items.Count;
					break;
				case GridDirection.Columns:
					brasatecGridQuestion.VariableDir = ZaldeVia.Classes.GridQuestionVariableDirection.Columns;
					variableCount = grid.ColumnList.Items.Count;
					break;
			}
			switch (grid.Type) {
				case GridInputType.RadioButton:
					ZaldeVia.Classes.GridVariableSelect brasatecSingleSelect = new ZaldeVia.Classes.GridVariableSelect();
					brasatecSingleSelect.SelectType = SelectQuestionInputType.RADIO;
					brasatecSingleSelect.RequireResponse = (bool)grid.Required;
					for (int i = 1; i <= variableCount; i++) {
						// The same configured instance is added once for each row or column,
						// rather than a new one being built each time.
						brasatecGridQuestion.Variables.Add(brasatecSingleSelect);
					}
					break;
				case GridInputType.Checkbox:
					ZaldeVia.Classes.GridVariableSelect brasatecMultipleSelect = new ZaldeVia.Classes.GridVariableSelect();
					brasatecMultipleSelect.SelectType = SelectQuestionInputType.CHECK;
					// For checkboxes, either bound turns on range checking, and each bound is
					// written only when present.
					if (grid.Minimum != null || grid.Maximum != null) {
						brasatecMultipleSelect.CheckVerType = CheckVerificationType.RANGE;
						if (grid.Minimum != null) {
							brasatecMultipleSelect.MinChecks = ((int)grid.Minimum).ToString();
						}
						if (grid.Maximum != null) {
							brasatecMultipleSelect.MaxChecks = ((int)grid.Maximum).ToString();
						}
					}
					for (int i = 1; i <= variableCount; i++) {
						brasatecGridQuestion.Variables.Add(brasatecMultipleSelect);
					}
					break;
				case GridInputType.Numeric:
					ZaldeVia.Classes.GridVariableNumeric brasatecNumeric = new ZaldeVia.Classes.GridVariableNumeric();
					brasatecNumeric.RequireResponse = (bool)grid.Required;
					// For a numeric grid, Minimum, Maximum, Required and AllowDecimals must all
					// have values, because each one is cast. DontKnow is optional.
					brasatecNumeric.MinValue = ((int)grid.Minimum).ToString();
					brasatecNumeric.MaxValue = ((int)grid.Maximum).ToString();
					if (grid.DontKnow != null) {
						brasatecNumeric.NAValue = ((int)grid.DontKnow).ToString();
					}
					brasatecNumeric.AllowDecimalValues = (bool)grid.AllowDecimals;
					for (int i = 1; i <= variableCount; i++) {
						brasatecGridQuestion.Variables.Add(brasatecNumeric);
					}
					break;
				case GridInputType.OpenEnd:
					ZaldeVia.Classes.GridVariableOpenEnd brasatecOpenEnd = new ZaldeVia.Classes.GridVariableOpenEnd();
					brasatecOpenEnd.RequireResponse = (bool)grid.Required;
					// .Value throws when Minimum or Maximum is null, so open-end grids need both
					// bounds.
					brasatecOpenEnd.MinChars = Convert.ToInt32(grid.Minimum.Value);
					brasatecOpenEnd.MaxChars = Convert.ToInt32(grid.Maximum.Value);
					brasatecOpenEnd.MultiLine = (bool)grid.MultipleLines;
					for (int i = 1; i <= variableCount; i++) {
						brasatecGridQuestion.Variables.Add(brasatecOpenEnd);
					}
					break;
			}

			_questionManager.Add(brasatecGridQuestion);
		}

		/// <summary>
		/// Write a text question to SLS
		/// </summary>
		/// <param name="text"></param>
		private void WriteText(TextQuestion text) {
			ZaldeVia.Classes.TextQuestion brasatecTextQuestion = new ZaldeVia.Classes.TextQuestion();
			// write basic question attributes
			brasatecTextQuestion.Name = text.Name;
			brasatecTextQuestion.Header1Text = WriteFormattedText(text.Header1.ToString());
			brasatecTextQuestion.Header2Text = WriteFormattedText(text.Header2.ToString());
			brasatecTextQuestion.QuestionText = WriteFormattedText(text.QuestionText.ToString());
			brasatecTextQuestion.FooterText = WriteFormattedText(text.Footer.ToString());
			// write question logic
			WriteSkips(brasatecTextQuestion, text.Skips);

			_questionManager.Add(brasatecTextQuestion);
		}

		/// <summary>
		/// Write a terminating/termination question to SLS
		/// </summary>
		/// <param name="terminate"></param>
		private void WriteTerminate(TerminateQuestion terminate) {
			ZaldeVia.Classes.TerminationQuestion brasatecTerminating = new ZaldeVia.Classes.TerminationQuestion();
			// write basic question attributes
			brasatecTerminating.Name = terminate.Name;
			brasatecTerminating.Header1Text = WriteFormattedText(terminate.Header1.ToString());
			brasatecTerminating.Header2Text = WriteFormattedText(terminate.Header2.ToString());
			brasatecTerminating.QuestionText = WriteFormattedText(terminate.QuestionText.ToString());
			brasatecTerminating.FooterText = WriteFormattedText(terminate.Footer.ToString());
			// write terminating-specific attributes
			if ((bool)terminate.Qualified) {
				// A qualified termination is recorded as complete and any other value as
				// incomplete. Qualified is cast to bool, so it must have a value.
				brasatecTerminating.TerminationStatus = RespondentTerminationStatus.TERM_COMPLETE;
			}
			else {
				brasatecTerminating.TerminationStatus = RespondentTerminationStatus.TERM_INCOMPLETE;
			}
			// When a URL is present, the respondent is redirected to it immediately. Without one,
			// the host's default redirect settings are kept.
			if (terminate.HasUrl) {
				brasatecTerminating.RedirectMethod = BRASATEC.Desktop.Data.Lighthouse.Core.TerminationRedirectMethod.Immediately;
				brasatecTerminating.RedirectUrl = terminate.Url;
			}

			_questionManager.Add(brasatecTerminating);
		}

		/// <summary>
		/// Write a questions skip logic
		/// </summary>
		/// <param name="question"></param>
		/// <param name="skips"></param>
		private void WriteSkips(IQuestion question, IList<Skip> skips) {
			// Skips are added in list order. Skip types other than PreSkip and PostSkip leave the
			// host's default SkipType.
			foreach (Skip skip in skips) {
				// Every caller sets the question's Name before calling this method, because each
				// skip's SkipFrom is read from it.
				ZaldeVia.Classes.Skip brasatecSkip = new ZaldeVia.Classes.Skip();
				switch (skip.Type) {
					case SkipType.PreSkip:
						brasatecSkip.SkipType = ZaldeVia.Modules.SkipType.PRE_SKIP;
						break;
					case SkipType.PostSkip:
						brasatecSkip.SkipType = ZaldeVia.Modules.SkipType.POST_SKIP;
						break;
				}
				switch (skip.ToType) {
					case SkipToType.NextQuestion:
						brasatecSkip.SkipToType = ZaldeVia.Modules.SkipToType.NEXT_QUESTION;
						break;
					case SkipToType.EndOfBlock:
						brasatecSkip.SkipToType = ZaldeVia.Modules.SkipToType.END_OF_BLOCK;
						break;
					case SkipToType.NextLoopIteration:
						brasatecSkip.SkipToType = ZaldeVia.Modules.SkipToType.NEXT_LOOP_ITERATION;
						break;
					case SkipToType.EndOfLoop:
						brasatecSkip.SkipToType = ZaldeVia.Modules.SkipToType.END_OF_LOOP;
						break;
					// Any destination other than the four fixed targets is treated as a named
					// question, and the skip's To text is copied as the target name.
					default:
						brasatecSkip.SkipToType = ZaldeVia.Modules.SkipToType.NAMED_QUESTION;
						brasatecSkip.SkipTo = skip.To;
						break;
				}
				brasatecSkip.SkipFrom = question.Name;
				brasatecSkip.AlwaysSkip = skip.AlwaysSkip;
				// The logic expression and the always-skip flag are copied unchanged; no checking
				// happens here.
				brasatecSkip.Logic = skip.Logic;
				question.Skips.Add(brasatecSkip);
			}
		}

		private ZaldeVia.Classes.FormattedText WriteFormattedText(string text) {
			// The host text object is built from the plain string alone. Only what ToString
			// produced on the reader's text is kept.
			return new ZaldeVia.Classes.FormattedText() { Text = text };
		}

	}

}
