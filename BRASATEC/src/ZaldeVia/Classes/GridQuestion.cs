/*
 * Models a survey grid question whose cells come from two lists. VariableDir picks which list,
 * rows or columns, gives one grid variable per item; the other list gives the sub-variables inside
 * each variable. List names are resolved through the project's ListManager to their parent
 * predefined lists, and the item counts of those lists drive variable counts, export names, symbol
 * declarations, upload symbols and verification messages. Message events keep list names and the
 * size of Variables in step with list edits, and can refuse edits to lists the grid uses. The same
 * settings go to clipboard XML, a versioned line-by-line project file, printed outlines and QST
 * dictionaries, so a new setting has to be added to the constructor, Clone, GetElement/SetElement
 * and Save/Load together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// The list-event handlers grow or shrink Variables toward the item count of the variable-axis
	/// list, and StudyVerify reports an error when the two counts differ. Code that indexes
	/// Variables by a parsed row or column number, such as GetValueLabels and GetListName, depends
	/// on that match.
	/// </summary>
	public class GridQuestion : IQListQuestion, IQuestion, ICloneable<IQuestion>, System.ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
	{
		/// <summary>
		/// Sets every setting to its default. The formatted texts, QuestionPS, _skipList and
		/// Variables are created here, and later code calls members on them with no null check.
		/// Load and SetElement fill these existing objects in place rather than replacing them, so
		/// they must exist before either is called.
		/// </summary>
		public GridQuestion()
			: base()
		{
			CallJavaScript = false;
			IncludeTotals = false;
			RandomizeCols = false;
			RandomizeRows = false;
			RepeatColLabels = false;
			RepeatRowLabels = false;
			ShowColLabels = true;
			// Load for file versions 1 to 3 and SetElement for clipboard version 1 never read this
			// flag, so questions coming from those formats keep the value set here.
			UseMobileAdaption = true; // Set this to true for all newly created grid questions (CQ-2326)
			ShowRowLabels = true;
			UseAltColorsInColLabels = true;
			UseAltColorsInRowLabels = true;
			AltColorDir = GridQuestionVariableDirection.Rows;
			BodyAlign = ElementAlignment.DEFAULT;
			ColLabelPos = ElementAlignment.TOP;
			ColLabelVAlign = ElementAlignment.DEFAULT;
			JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
			RowLabelPos = ElementAlignment.LEFT;
			RowLabelVAlign = ElementAlignment.DEFAULT;
			VariableDir = GridQuestionVariableDirection.Rows;

			// Empty strings and zero frequencies mean not set: GetQstObject emits quest_width,
			// label_width, body_width, border and cellpadding only when the matching string is
			// non-empty.
			CellPadding = "";
			ColRepeatFrequency = 0;
			QstOffset = 0;
			LabelsColWidth = "";
			BodyBorder = "";
			QuestWidth = "";
			RowRepeatFrequency = 0;

			// ColLabelText is the only text given an explicit Alignment here.
			ColLabelText = new FormattedText("") { Alignment = ElementAlignment.DEFAULT };
			DiagLabelText = new FormattedText("");
			FooterText = new FormattedText("");
			GridFooterText = new FormattedText("");
			GridHeaderText = new FormattedText("");
			Header1Text = new FormattedText("");
			Header2Text = new FormattedText("");
			QuestionPS = new PrintSettings();
			RowLabelText = new FormattedText("");

			_skipList = new SkipList();
			Variables = new GridVariableList();

			AltColor1 = "";
			AltColor2 = "";
			BodyWidth = "";
			ColListName = "";
			HtmlHead = "";
			JavaScript = "";
			Name = "";
			RowListName = "";
			// TotalsLabel is verified and put into the QST dictionary only when IncludeTotals is
			// set.
			TotalsLabel = "Total";
		}

		/// <summary>
		/// Backing store for Skips. Internal code reads and writes this field directly; the public
		/// getter also calls SetSkipsFrom(Name) before handing it out, and StudyVerify makes the
		/// same call itself.
		/// </summary>
		private SkipList     _skipList;

		/// <summary>
		/// Version number written first by Save and tested first by Load. Load accepts 1 through 4
		/// and throws for anything else, so a change to Save's field order needs a new number here
		/// and a matching case in Load.
		/// </summary>
		private const int CurrentFileVersion = 4;

		public string AltColor1 { get; set; }
		public string AltColor2 { get; set; }
		public GridQuestionVariableDirection AltColorDir { get; set; }
		public ElementAlignment BodyAlign { get; set; }

		public string BodyWidth { get; set; }

		public bool CallJavaScript { get; set; }

		public string CellPadding { get; set; }

		public ElementAlignment ColLabelPos { get; set; }

		public FormattedText ColLabelText { get; set; }

		public ElementAlignment ColLabelVAlign { get; set; }

		public string ColListName { get; set; }

		public int ColRepeatFrequency { get; set; }

		public FormattedText DiagLabelText { get; set; }

		public FormattedText FooterText { get; set; }

		public FormattedText GridFooterText { get; set; }

		public FormattedText GridHeaderText { get; set; }

		public FormattedText Header1Text { get; set; }

		public FormattedText Header2Text { get; set; }

		public string HtmlHead { get; set; }

		public bool IncludeTotals { get; set; }

		public string JavaScript { get; set; }

		public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }

		public string LabelsColWidth { get; set; }

		public string BodyBorder { get; set; }

		public PrintSettings QuestionPS { get; set; }

		public string QuestWidth { get; set; }

		public bool RandomizeCols { get; set; }

		public bool RandomizeRows { get; set; }

		public bool RepeatColLabels { get; set; }

		public bool RepeatRowLabels { get; set; }

		public ElementAlignment RowLabelPos { get; set; }

		public FormattedText RowLabelText { get; set; }

		public ElementAlignment RowLabelVAlign { get; set; }

		public string RowListName { get; set; }

		public int RowRepeatFrequency { get; set; }

		public bool ShowColLabels { get; set; }

		public bool UseMobileAdaption { get; set; }

		public bool ShowRowLabels { get; set; }

		public string TotalsLabel { get; set; }

		public bool UseAltColorsInColLabels { get; set; }
		public bool UseAltColorsInRowLabels { get; set; }

		/// <summary>
		/// Rows means each entry of Variables stands for an item of RowListName and the ColListName
		/// items become its sub-variables; Columns swaps the roles. The export and symbol-table
		/// code throw NotSupportedException for any other value.
		/// </summary>
		public GridQuestionVariableDirection VariableDir { get; set; }

		/// <summary>
		/// Only Clone assigns this after construction; list events change its contents through Add
		/// and RemoveAt.
		/// </summary>
		public GridVariableList Variables { get; private set; }

		/// <summary>
		/// Turns a variable index i and a sub-variable index j, both 0-based, into the row and
		/// column codes used for export. With a recode map the codes come from the map, looked up
		/// against the variable list for i and the sub-variable list for j; without one they are
		/// 1-based positions. VariableDir decides which of the two becomes the row. Example with no
		/// map: Columns, i = 2, j = 0 gives row 1 and column 3. An unknown direction yields 0 and
		/// 0.
		/// </summary>
		public void GetRecodeValues(RecodeMap oRecodeMap, int i, int j, PredefinedList oVarsPList, PredefinedList oSubVarsPList, out int iRowValue, out int iColValue)
		{
			switch (VariableDir)
			{
				case GridQuestionVariableDirection.Rows:
					if (oRecodeMap != null)
					{
						iRowValue = oRecodeMap.GetRecodeValue(oVarsPList, Name, i).RecodeValue;
						iColValue = oRecodeMap.GetRecodeValue(oSubVarsPList, Name, j).RecodeValue;
					}
					else
					{
						iRowValue = i + 1;
						iColValue = j + 1;
					}
					break;
				case GridQuestionVariableDirection.Columns:
					if (oRecodeMap != null)
					{
						iRowValue = oRecodeMap.GetRecodeValue(oSubVarsPList, Name, j).RecodeValue;
						iColValue = oRecodeMap.GetRecodeValue(oVarsPList, Name, i).RecodeValue;
					}
					else
					{
						iRowValue = j + 1;
						iColValue = i + 1;
					}
					break;
				default:
					iRowValue = 0;
					iColValue = 0;
					break;
			}
		}

		// 02/24/2010 - Extracting method for use by GridQuestion and GridFromFileQuestion
		public string GetVariableLabel(ICreateExportSymbols oJob, string strVarLblSorAdd)
		{
			// Builds an export variable label from the question name plus the pieces chosen by the
			// job's label-source flags. Example with HTML stripping off: Name Q1, only the Header1
			// flag set and Header1Text "Rate these" gives "Q1 - Rate these ". The Additional flag
			// appends the grid header and corner label texts, then the caller's row or column
			// text.
			string strVarLbl = Name + " - ";
			string strTotLbl = GridHeaderText.Text + " " + DiagLabelText.Text + " ";

			if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
			{
				strVarLbl += Header1Text.Text + " ";
			}

			if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
			{
				strVarLbl += Header2Text.Text + " ";
			}

			if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
			{
				strVarLbl += strTotLbl + " ";
				strVarLbl += strVarLblSorAdd; // Row/col name (already with HTML stript if necessary)
			}

			if (oJob.StripHtmlFromLabels)
			{
				// Stripping runs on the finished label, so it covers the header texts as well as
				// the caller's part.
				strVarLbl = Extensions.HtmlStringHelpers.StripHtml(strVarLbl, true);
			}

			return strVarLbl;
		}

		#region ICloneable Members

		/// <summary>
		/// The non-generic interface forwards to the typed Clone, so both give the same deep copy.
		/// </summary>
		object System.ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region ICloneable<IQuestion> Members

		/// <summary>
		/// Deep copy: formatted texts, print settings, the skip list and Variables are cloned
		/// through their own Clone methods, while strings, flags and enums are copied by value. The
		/// Skips setter in the initializer replaces the new object's constructor-made skip list
		/// with the clone.
		/// </summary>
		public IQuestion Clone()
		{
			return new GridQuestion()
			{
				AltColor1 = this.AltColor1,
				AltColor2 = this.AltColor2,
				AltColorDir = this.AltColorDir,
				BodyAlign = this.BodyAlign,
				BodyWidth = this.BodyWidth,
				CallJavaScript = this.CallJavaScript,
				CellPadding = this.CellPadding,
				ColLabelPos = this.ColLabelPos,
				ColLabelText = this.ColLabelText.Clone(),
				ColLabelVAlign = this.ColLabelVAlign,
				ColListName = this.ColListName,
				ColRepeatFrequency = this.ColRepeatFrequency,
				DiagLabelText = this.DiagLabelText.Clone(),
				FooterText = this.FooterText.Clone(),
				GridFooterText = this.GridFooterText.Clone(),
				GridHeaderText = this.GridHeaderText.Clone(),
				Header1Text = this.Header1Text.Clone(),
				Header2Text = this.Header2Text.Clone(),
				HtmlHead = this.HtmlHead,
				IncludeTotals = this.IncludeTotals,
				JavaScript = this.JavaScript,
				JavaScriptCallOrder = this.JavaScriptCallOrder,
				LabelsColWidth = this.LabelsColWidth,
				Name = this.Name,
				BodyBorder = this.BodyBorder,
				QuestWidth = this.QuestWidth,
				RandomizeCols = this.RandomizeCols,
				RandomizeRows = this.RandomizeRows,
				RepeatColLabels = this.RepeatColLabels,
				RepeatRowLabels = this.RepeatRowLabels,
				RowLabelPos = this.RowLabelPos,
				RowLabelText = this.RowLabelText.Clone(),
				RowLabelVAlign = this.RowLabelVAlign,
				RowListName = this.RowListName,
				RowRepeatFrequency = this.RowRepeatFrequency,
				ShowColLabels = this.ShowColLabels,
				UseMobileAdaption = this.UseMobileAdaption,
				ShowRowLabels = this.ShowRowLabels,
				Skips = this._skipList.Clone(),
				TotalsLabel = this.TotalsLabel,
				UseAltColorsInColLabels = this.UseAltColorsInColLabels,
				UseAltColorsInRowLabels = this.UseAltColorsInRowLabels,
				VariableDir = this.VariableDir,
				Variables = this.Variables.Clone(),
                QuestionPS = QuestionPS.Clone(),
            };
		}

		#endregion

		#region  IMessageEventListener Members

		/// <summary>
		/// The listener id is the runtime type name, so every GridQuestion instance reports the
		/// same id.
		/// </summary>
		string IMessageEventListener.Id
		{
			get { return GetType().Name; }
		}


		/// <summary>
		/// Handles list-change events. Events named Can... are queries: returning a response built
		/// with "isused" and false refuses the change, and that early return also skips the
		/// skip-list step. The other events edit this question's list names or Variables after a
		/// change has happened. When nothing is refused, the skip list gets the same event; its
		/// failure response is passed back, otherwise a default response is returned.
		/// </summary>
		MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
			// The project must be in dependencies under this key; the local functions below
			// capture it to resolve parent lists.
			ILighthouseProject oProject = (ILighthouseProject)dependencies["ILighthouseProject"];

			// Local helper functions
			bool IsForMe(string questionName)
			{
				// Case-insensitive match of the event's question name, used so the question that
				// started a list edit is not blocked by its own use of the list.
				return (string.Compare(questionName, Name, StringComparison.OrdinalIgnoreCase) == 0);
			}

			// A list counts as used when it is the row list, the column list, the parent of
			// either, or the combo list of a Select or Ranking variable in COMBO mode, or that
			// combo list's parent. Own names are compared case-insensitively, parent names
			// exactly. The variable scan runs over all variables even after a match.
			bool IsListUsedByMe(string listName)
			{
				PredefinedList oPList;

				bool bRet = false;
				// An empty name means no list is assigned, so both the name test and the parent
				// lookup are skipped.
				if (RowListName != "")
				{
					if (string.Compare(RowListName, listName, StringComparison.OrdinalIgnoreCase) == 0)
						bRet = true;
					else
					{
						oPList = oProject.ListManager.GetParentListByNameOrDefault(RowListName);
						if (oPList != null)
						{
							if (oPList.Name == listName)
								bRet = true;
						}
					}
				}

				if (!bRet && ColListName != "")
				{
					if (string.Compare(ColListName, listName, StringComparison.OrdinalIgnoreCase) == 0)
						bRet = true;
					else
					{
						oPList = oProject.ListManager.GetParentListByNameOrDefault(ColListName);
						if (oPList != null)
						{
							if (oPList.Name == listName)
								bRet = true;
						}
					}
				}

				// Check variables for use of the list
				for (int i = 0; i < Variables.Count; i++)
				{
					// Only Select and Ranking variables can refer to a list; other variable types
					// are passed over.
					switch (Variables[i].VariableType)
					{
						case GridVariableInputType.Select:
							GridVariableSelect oSel = (GridVariableSelect)Variables[i];
							if (oSel.SelectType == SelectQuestionInputType.COMBO)
							{
								if (oSel.ComboList != "")
								{
									if (string.Compare(oSel.ComboList, listName, StringComparison.OrdinalIgnoreCase) == 0)
										bRet = true;
									else
									{
										oPList = oProject.ListManager.GetParentListByNameOrDefault(oSel.ComboList);
										if (oPList != null)
										{
											if (oPList.Name == listName)
												bRet = true;
										}
									}
								}
							}
							break;
						case GridVariableInputType.Ranking:
							GridVariableRanking oRnk = (GridVariableRanking)Variables[i];
							if (oRnk.RankType == RankingQuestionInputType.COMBO)
							{
								if (oRnk.ComboList != "")
								{
									if (string.Compare(oRnk.ComboList, listName, StringComparison.OrdinalIgnoreCase) == 0)
										bRet = true;
									else
									{
										oPList = oProject.ListManager.GetParentListByNameOrDefault(oRnk.ComboList);
										if (oPList != null)
										{
											if (oPList.Name == listName)
												bRet = true;
										}
									}
								}
							}

							break;
					}
				}

				return bRet;
			}

			// Renames every reference to oldName in place: row list, column list and the combo
			// lists of Select and Ranking variables, compared case-insensitively. Combo list names
			// are renamed here whatever the variable's select or rank mode.
			void HandleRenameList(string oldName, string newName)
			{
				if (string.Compare(oldName, RowListName, StringComparison.OrdinalIgnoreCase) == 0)
					RowListName = newName;

				if (string.Compare(oldName, ColListName, StringComparison.OrdinalIgnoreCase) == 0)
					ColListName = newName;

				// Check variables for use of the renamed list
				for (int i = 0; i < Variables.Count; i++)
				{
					switch (Variables[i].VariableType)
					{
						case GridVariableInputType.Select:
							GridVariableSelect oSel = (GridVariableSelect)Variables[i];
							if (string.Compare(oldName, oSel.ComboList, StringComparison.OrdinalIgnoreCase) == 0)
								oSel.ComboList = newName;
							break;
						case GridVariableInputType.Ranking:
							GridVariableRanking oRnk = (GridVariableRanking)Variables[i];
							if (string.Compare(oldName, oRnk.ComboList, StringComparison.OrdinalIgnoreCase) == 0)
								oRnk.ComboList = newName;

							break;
					}
				}
			}

			// Clears references to a deleted list by setting them to the empty string; StudyVerify
			// then reports "A list must be specified" for an emptied row or column list.
			void HandleDeleteList(string strListName)
			{
				// If the list is used - we should have a message event response that prevents the delete
				if (string.Compare(strListName, RowListName, StringComparison.OrdinalIgnoreCase) == 0)
					RowListName = "";

				if (string.Compare(strListName, ColListName, StringComparison.OrdinalIgnoreCase) == 0)
					ColListName = "";

				// Check variables for use of the deleted list
				for (int i = 0; i < Variables.Count; i++)
				{
					switch (Variables[i].VariableType)
					{
						case GridVariableInputType.Select:
							GridVariableSelect oSel = (GridVariableSelect)Variables[i];
							if (string.Compare(oSel.ComboList, strListName, StringComparison.OrdinalIgnoreCase) == 0)
								oSel.ComboList = "";
							break;
						case GridVariableInputType.Ranking:
							GridVariableRanking oRnk = (GridVariableRanking)Variables[i];
							if (string.Compare(oRnk.ComboList, strListName, StringComparison.OrdinalIgnoreCase) == 0)
								oRnk.ComboList = "";
							break;
					}
				}
			}

			// Resizes Variables when the parent of the variable-axis list changes, so their count
			// follows the new parent's item count. Growing appends clones of the last variable, or
			// a new GridVariableSelect when there are none; shrinking removes from the end.
			// Example: 3 variables and a new parent with 5 items adds two clones of the third
			// variable. A new parent that does not resolve leaves Variables unchanged.
			void HandleChangeParentList(string strCListName, string strNewPListName)
			{
				// We should handle the changing of the parent list in a special manner - so that we add or delete variables for new or deleted children
				if ((string.Compare(strCListName, RowListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Rows) ||
					 (string.Compare(strCListName, ColListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Columns))
				{
					PredefinedList newParent = oProject.ListManager.GetParentListByNameOrDefault(strNewPListName);

					if (newParent != null)
					{
						if (Variables.Count < newParent.Count)
						{
							for (int i = Variables.Count; i < newParent.Count; i++)
							{
								// Because i equals Variables.Count on each pass, Variables[i - 1]
								// is the current last entry, which may itself be a clone added on
								// the previous pass.
								Variables.Add((Variables.Count != 0) ? (((ICloneable<IGridVariable>)Variables[i - 1]).Clone()) : (new GridVariableSelect()));
							}
						}
						else
						{
							if (Variables.Count > newParent.Count)
							{
								for (int i = Variables.Count - 1; i >= newParent.Count; i--)
									Variables.RemoveAt(i);
							}
						}
					}
				}
			}

			// Runs after items are added to a list this grid uses. Only the variable-axis list or
			// its parent matters; Variables is then padded up to the item count of the parent of
			// the list that grew, copying the last variable as HandleChangeParentList does. It
			// never removes variables.
			void HandleAddToList(string listName)
			{
				PredefinedList parentRowList = oProject.ListManager.GetParentListByNameOrDefault(RowListName),
							   parentColList = oProject.ListManager.GetParentListByNameOrDefault(ColListName);

				// The ?. on the parent names makes a parent that does not resolve compare against
				// null instead of throwing.
				if ((string.Compare(listName, RowListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Rows) ||
					(string.Compare(listName, ColListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Columns) ||
					(string.Compare(listName, parentRowList?.Name, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Rows) ||
					(string.Compare(listName, parentColList?.Name, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Columns))
				{
					PredefinedList oList = oProject.ListManager.GetParentListByNameOrDefault(listName);
					if (oList != null)
					{
						for (int j = Variables.Count; j < oList.Count; j++)
						{
							Variables.Add((Variables.Count != 0) ? (((ICloneable<IGridVariable>)Variables[j - 1]).Clone()) : (new GridVariableSelect()));
						}
					}
				}
			}

			// Counterpart of HandleAddToList for deletions: trims Variables from the end down to
			// the list's item count. Settings are positional, so the trailing variables are
			// dropped rather than the ones at the deleted items' positions. Example: 6 variables
			// and 4 remaining items removes indexes 5 and 4.
			void HandleListItemDeleted(string listName)
			{
				PredefinedList parentRowList = oProject.ListManager.GetParentListByNameOrDefault(RowListName),
							   parentColList = oProject.ListManager.GetParentListByNameOrDefault(ColListName);

				if ((string.Compare(listName, RowListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Rows) ||
					(string.Compare(listName, ColListName, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Columns) ||
					(string.Compare(listName, parentRowList?.Name, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Rows) ||
					(string.Compare(listName, parentColList?.Name, StringComparison.OrdinalIgnoreCase) == 0 && VariableDir == GridQuestionVariableDirection.Columns))
				{
					PredefinedList oList = oProject.ListManager.GetParentListByNameOrDefault(listName);
					if (oList != null)
					{
						for (int j = Variables.Count - 1; j >= oList.Count; j--)
						{
							Variables.RemoveAt(j);
						}
					}
				}
			}

			// Main body - Handle events. Some cannot be processed in a loop until all response types returned
			// For those we have specific checks for list being in use, or a case statement, to process them after the loop that checks responses.
			switch (messageEvent)
			{
				// Additions, deletions and moves are refused only when another question asks,
				// since the asking question may edit its own list.
				case ListItemsCanAddEvent ee:
					if (!IsForMe(ee.QuestionName) && IsListUsedByMe(ee.ListName))
						return new MessageEventResponse("isused", this, false);
					break;
				// Added and deleted notifications resize Variables only when the list is used
				// here; the handlers then narrow it further to the variable axis.
				case ListItemsAddedEvent ee:
					if (IsListUsedByMe(ee.ListName))
						HandleAddToList(ee.ListName);
					break;
				case ListItemsDeletedEvent ee:
					if (IsListUsedByMe(ee.ListName))
						HandleListItemDeleted(ee.ListName);
					break;
				case ListItemsCanDeleteEvent ee:
					if (!IsForMe(ee.QuestionName) && IsListUsedByMe(ee.ListName))
						return new MessageEventResponse("isused", this, false);
					break;
				case ListItemsCanMoveEvent ee:
					if (!IsForMe(ee.QuestionName) && IsListUsedByMe(ee.ListName))
						return new MessageEventResponse("isused", this, false);
					break;

				// Renames are applied without a used-by check; HandleRenameList changes only
				// matching names.
				case ListNameChangedEvent ee:
					HandleRenameList(ee.OldListName, ee.NewListName);
					break;

				// One used list in the batch is enough to refuse the whole deletion.
				case ListsCanDeleteEvent ee:
					foreach (string deletedListName in ee.Items)
					{
						if (IsListUsedByMe(deletedListName))
							return new MessageEventResponse("isused", this, false);
					}
					break;
				case ListsDeletedEvent ee:
					foreach (string deletedListName in ee.Items)
						HandleDeleteList(deletedListName);
					break;
				// Unlike the item events, a parent change is refused whenever the list is used
				// here, no matter which question asked.
				case ParentListCanChangeEvent ee:
					if (IsListUsedByMe(ee.ListName))
						return new MessageEventResponse("isused", this, false);
					break;
				case ParentListChangedEvent ee:
					HandleChangeParentList(ee.ListName, ee.NewParentListName);
					break;
			}

			// Runs after the list handling above, so skip logic sees the event only when this
			// question has not already refused it.
			MessageEventResponse skipRet = _skipList.ProcessMessage(messageEvent, dependencies);
			if (!skipRet.Success)
				return skipRet;

			return new MessageEventResponse();
		}
		#endregion

		#region  IClipboardXml  Members

		/// <summary>
		/// Version written on the clipboard element; SetElement reads the mobile-adaptation flag
		/// only from version 2 on, and everything else from version 1 on.
		/// </summary>
		const int         ClipboardXmlCurrentVersion = 2;
		public const string ClipboardXmlElementName   = "gridQuestion";

		public string ElementName
		{
			get
			{
				return ClipboardXmlElementName;
			}
		}

		/// <summary>
		/// Serialises every setting as a child element. Flags and enums are written in string form
		/// and read back with casts and case-insensitive Enum.Parse; formatted texts are wrapped in
		/// a named element holding their own element, which SetElement unwraps through its
		/// formattedText child. Order does not matter to SetElement, which looks each child up by
		/// name.
		/// </summary>
		public XElement GetElement()
		{
			return new XElement
			(
				ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("name", Name),
				new XElement("header1Text", Header1Text.GetElement()),
				new XElement("header2Text", Header2Text.GetElement()),
				new XElement("gridHeaderText", GridHeaderText.GetElement()),
				new XElement("gridFooterText", GridFooterText.GetElement()),
				new XElement("footerText", FooterText.GetElement()),
				_skipList.GetElement(),
				QuestionPS.GetElement(),
				new XElement("htmlHead", HtmlHead),
				new XElement("callJavaScript", CallJavaScript),
				new XElement("javaScriptCallOrder", JavaScriptCallOrder),
				new XElement("javaScript", JavaScript),
				new XElement("questionWidth", QuestWidth),
				new XElement("rowListName", RowListName),
				new XElement("colListName", ColListName),
				new XElement("includeTotals", IncludeTotals),
				new XElement("totalsLabel", TotalsLabel),
				new XElement("randomizeRows", RandomizeRows),
				new XElement("randomizeCols", RandomizeCols),
				new XElement("showRowLabels", ShowRowLabels),
				new XElement("showColLabels", ShowColLabels),
				new XElement("repeatRowLabels", RepeatRowLabels),
				new XElement("repeatColLabels", RepeatColLabels),
				new XElement("rowRepeatFrequency", RowRepeatFrequency),
				new XElement("colRepeatFrequency", ColRepeatFrequency),
				new XElement("rowLabelPosition", RowLabelPos),
				new XElement("colLabelPosition", ColLabelPos),
				new XElement("rowLabelVAlign", RowLabelVAlign),
				new XElement("colLabelVAlign", ColLabelVAlign),
				new XElement("rowLabelText", RowLabelText.GetElement()),
				new XElement("colLabelText", ColLabelText.GetElement()),
				new XElement("labelsColWidth", LabelsColWidth),
				new XElement("useAltColorsInRowLabels", UseAltColorsInRowLabels),
				new XElement("useAltColorsInColLabels", UseAltColorsInColLabels),
				new XElement("altColor1", AltColor1),
				new XElement("altColor2", AltColor2),
				new XElement("altColorDirection", AltColorDir),
				new XElement("bodyAlign", BodyAlign),
				new XElement("bodyBorder", BodyBorder),
				new XElement("bodyWidth", BodyWidth),
				new XElement("cellPadding", CellPadding),
				new XElement("diagonalLabelText", DiagLabelText.GetElement()),
				new XElement("variableDirection", VariableDir),
				new XElement("usemobileadaptation", UseMobileAdaption),
				Variables.GetElement()
			);

		}

		#pragma warning disable 168

		/// <summary>
		/// Loads settings from clipboard XML in place. An element with another name is ignored, and
		/// the version attribute must be present and numeric. Children that are null-checked here
		/// are optional and keep their current value when absent, while booleans and integers are
		/// read with explicit XElement casts, which throw when the element is missing. Version 0 or
		/// below changes nothing.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				// First we will check the version.
				int iClipboardXmlVersion = Convert.ToInt32(xml.Attribute("version").Value);

				if (iClipboardXmlVersion > 0)
				{
					Name = xml.Element("name").ToPCNewLine();
					XElement oHeader1TextElement = xml.Element("header1Text");
					if (oHeader1TextElement != null)
						Header1Text.SetElement(oHeader1TextElement.Element("formattedText"));

					XElement oHeader2TextElement = xml.Element("header2Text");
					if (oHeader2TextElement != null)
						Header2Text.SetElement(oHeader2TextElement.Element("formattedText"));

					XElement oGridHeaderTextElement = xml.Element("gridHeaderText");
					if (oGridHeaderTextElement != null)
						GridHeaderText.SetElement(oGridHeaderTextElement.Element("formattedText"));

					XElement oGridFooterTextElement = xml.Element("gridFooterText");
					if (oGridFooterTextElement != null)
						GridFooterText.SetElement(oGridFooterTextElement.Element("formattedText"));

					XElement oFooterTextElement = xml.Element("footerText");
					if (oFooterTextElement != null)
						FooterText.SetElement(oFooterTextElement.Element("formattedText"));

					_skipList.SetElement(xml.Element("skips"));
					QuestionPS.SetElement(xml.Element("printSettings"));
					HtmlHead = xml.Element("htmlHead").ToPCNewLine();
					CallJavaScript = (bool)xml.Element("callJavaScript");
					XElement oJavaScriptCallOrder = xml.Element("javaScriptCallOrder");
					// Enum names are parsed ignoring case; a name not in the enum makes Enum.Parse
					// throw.
					if (oJavaScriptCallOrder != null)
						JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), oJavaScriptCallOrder.Value, true);
					JavaScript = xml.Element("javaScript").ToPCNewLine();
					QuestWidth = xml.Element("questionWidth").ToPCNewLine();
					RowListName = xml.Element("rowListName").ToPCNewLine();
					ColListName = xml.Element("colListName").ToPCNewLine();
					IncludeTotals = (bool)xml.Element("includeTotals");
					TotalsLabel = xml.Element("totalsLabel").ToPCNewLine();
					RandomizeRows = (bool)xml.Element("randomizeRows");
					RandomizeCols = (bool)xml.Element("randomizeCols");
					ShowRowLabels = (bool)xml.Element("showRowLabels");
					ShowColLabels = (bool)xml.Element("showColLabels");
					RepeatRowLabels = (bool)xml.Element("repeatRowLabels");
					RepeatColLabels = (bool)xml.Element("repeatColLabels");
					RowRepeatFrequency = (int)xml.Element("rowRepeatFrequency");
					ColRepeatFrequency = (int)xml.Element("colRepeatFrequency");
					XElement oRowLabelPosition = xml.Element("rowLabelPosition");
					if (oRowLabelPosition != null)
						RowLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), oRowLabelPosition.Value, true);
					XElement oColLabelPosition = xml.Element("colLabelPosition");
					if (oColLabelPosition != null)
						ColLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), oColLabelPosition.Value, true);
					XElement oRowLabelVAlign = xml.Element("rowLabelVAlign");
					if (oRowLabelVAlign != null)
						RowLabelVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), oRowLabelVAlign.Value, true);
					XElement oColLabelVAlign = xml.Element("colLabelVAlign");
					if (oColLabelVAlign != null)
						ColLabelVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), oColLabelVAlign.Value, true);
					XElement oRowLabelText = xml.Element("rowLabelText");
					if (oRowLabelText != null)
						RowLabelText.SetElement(oRowLabelText.Element("formattedText"));
					XElement oColLabelText = xml.Element("colLabelText");
					if (oColLabelText != null)
						ColLabelText.SetElement(oColLabelText.Element("formattedText"));
					LabelsColWidth = xml.Element("labelsColWidth").ToPCNewLine();
					UseAltColorsInRowLabels = (bool)xml.Element("useAltColorsInRowLabels");
					UseAltColorsInColLabels = (bool)xml.Element("useAltColorsInColLabels");
					AltColor1 = xml.Element("altColor1").ToPCNewLine();
					AltColor2 = xml.Element("altColor2").ToPCNewLine();
					XElement oAltColorDir = xml.Element("altColorDirection");
					// Direction values go through
					// GridQuestionVariableDirectionExtensions.FromString rather than Enum.Parse.
					if (oAltColorDir != null)
						AltColorDir = GridQuestionVariableDirectionExtensions.FromString(oAltColorDir.Value);
					XElement oBodyAlign = xml.Element("bodyAlign");
					if (oBodyAlign != null)
						BodyAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), oBodyAlign.Value, true);
					BodyBorder = xml.Element("bodyBorder").ToPCNewLine();
					BodyWidth = xml.Element("bodyWidth").ToPCNewLine();
					CellPadding = xml.Element("cellPadding").ToPCNewLine();
					XElement oDiagLabelText = xml.Element("diagonalLabelText");
					if (oDiagLabelText != null)
						DiagLabelText.SetElement(oDiagLabelText.Element("formattedText"));
					XElement oVarDir = xml.Element("variableDirection");
					if (oVarDir != null)
						VariableDir = GridQuestionVariableDirectionExtensions.FromString(oVarDir.Value);
					Variables.SetElement(xml.Element("gridVariables"));
				}
				// Tested separately from the block above so a version 1 element leaves
				// UseMobileAdaption unchanged.
				if (iClipboardXmlVersion > 1)
				{
					UseMobileAdaption = (bool)xml.Element("usemobileadaptation");
				}
			}
		}

		#pragma warning restore 168

		#endregion

		#region  IPrintOutline  Members

		/// <summary>
		/// Yields a single tree node built from the print settings and named after the question;
		/// SetTreeViewNodes consumes it.
		/// </summary>
		public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod pl)
		{
			var itemPS = QuestionPS.GetCheckTreeViewNode();
			itemPS.Name = Name;
			yield return itemPS;
		}

		/// <summary>
		/// Consumes exactly one node from the front of the shared list, the one GetTreeViewNodes
		/// produced, so callers pass nodes in the order the questions yielded them and the list
		/// must not be empty. Returns whether the print settings changed.
		/// </summary>
		public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
		{
			Boolean bIsModified = false;
			CheckTreeViewNode item;

			item = colTreeViewNodes[0];
			colTreeViewNodes.RemoveAt(0);
			if (QuestionPS.SetCheckTreeViewNode(item))
				bIsModified = true;

			return bIsModified;
		}

		#endregion

		#region  IPrintToFile Members

		/// <summary>
		/// Writes the question's outline. Unless forced, nothing is written when the question's
		/// print settings are unchecked. dictSettings works as a set of flag keys whose presence
		/// turns sections on. Output order is name, type, optional direction, pre-skips, header
		/// texts, row list, column list, one section per variable, footers, post-skips, head tag
		/// and JavaScript.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			// The project lookup happens before the early return, so the dependency has to be
			// present even for unchecked questions.
			ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
			if (!QuestionPS.Checked && !bForce)
				return;

			oFile.Header3("Question Name: " + Name);

			// Print the type for common questions that can be recoded
			oFile.Label2("Type");
			// Use the enum description to convert to a string.
			oFile.WriteLine(QuestionType.Grid.ToDescription());

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
			{
				oFile.Label2("Question Direction");
				oFile.WriteLine((VariableDir == GridQuestionVariableDirection.Rows) ? "Rows" : "Columns");
			}

			oFile.ShortSeparator();

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
			{
				// Only reset the skip list.  Don't destroy the previous skiplist.
				_skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
			}

			bool bQuestionHeader = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

			// Each text section prints only when its text is non-empty; with the header-labels
			// flag it gets a caption, otherwise a blank line goes before it.
			if (Header1Text.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Header 1");
				else
					oFile.WriteLine("");
				oFile.WriteLine(Header1Text.Text);
			}

			if (Header2Text.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Header 2");
				else
					oFile.WriteLine("");
				oFile.WriteLine(Header2Text.Text);
			}

			if (DiagLabelText.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Corner Label");
				else
					oFile.WriteLine("");
				oFile.WriteLine(DiagLabelText.Text);
			}

			if (GridHeaderText.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Grid Header");
				else
					oFile.WriteLine("");
				oFile.WriteLine(GridHeaderText.Text);
			}

			oFile.Label1("Row List");
			// The row list is found by exact, case-sensitive name; when it is missing the outline
			// shows "Undefined" in place of the list.
			IQList row_list = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RowListName);
			if (row_list == null)
			{
				oFile.ErrorText("Undefined");
				oFile.WriteLine("");
			}
			else
			{
				IPrintSurvey printableItem = (IPrintSurvey)row_list;

				// The randomized and list-view flags are added just for the list's own PrintToFile
				// and removed right after, so later items do not see them. Hashtable.Add throws on
				// a duplicate key, so neither key may already be in dictSettings.
				if (RandomizeRows)
					dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
				dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
					// bForce is passed as true so the list prints even when its own print settings
					// are unchecked.
					printableItem.PrintToFile(oFile, dependencies, true, ref dictSettings);
				dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
				if (RandomizeRows)
					dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
			}

			// The totals label follows the list on the sub-variable axis: after the row list for
			// Columns grids and after the column list for Rows grids.
			if (VariableDir == GridQuestionVariableDirection.Columns)
				oFile.WriteLine(TotalsLabel);


			oFile.Label1("Column List");
			// row_list is reused here for the column list lookup.
			row_list = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ColListName);
			if (row_list == null)
			{
				oFile.ErrorText("Undefined");
				oFile.WriteLine("");
			}
			else
			{
				IPrintSurvey printableItem = (IPrintSurvey)row_list;

				if (RandomizeCols)
					dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
				dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
					printableItem.PrintToFile(oFile, dependencies, true, ref dictSettings);
				dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
				if (RandomizeCols)
					dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
			}

			if (VariableDir == GridQuestionVariableDirection.Rows)
				oFile.WriteLine(TotalsLabel);

			// Variables are numbered from 1 and captioned Row or Column after VariableDir; each
			// receives the caller's bForce.
			for (int i = 0; i <= Variables.Count - 1; i++)
			{
				if (VariableDir == GridQuestionVariableDirection.Rows)
				{
					oFile.Label1("Row " + (i + 1).ToString());
				}
				else
				{
					oFile.Label1("Column " + (i + 1).ToString());
				}
				Variables[i].PrintToFile(oFile, dependencies, bForce, ref dictSettings);
			}

			if (GridFooterText.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Grid Footer");
				else
					oFile.WriteLine("");
				oFile.WriteLine(GridFooterText.Text);
			}

			if (FooterText.Text != "")
			{
				if (bQuestionHeader)
					oFile.Label1("Footer");
				else
					oFile.WriteLine("");
				oFile.WriteLine(FooterText.Text);
			}

			// Post-skips print under the same flag as the pre-skips above.
			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
			{
				// Only reset the skip list.  Don't destroy the previous skiplist.
				// Adding IsEnd = true in case question is last in the survey
				_skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
			}

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG))
			{
				if (HtmlHead != "")
				{
						oFile.Label1("HTML <head> Tag");
					oFile.WriteLine(HtmlHead);
				}
			}

			// The script prints only when the flag is set, CallJavaScript is on and the script is
			// non-empty; a call order other than BEFORE or AFTER prints no order line.
			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION))
			{
				if (CallJavaScript)
				{
					if (JavaScript != "")
					{
							oFile.Label1("JavaScript Verification");
						oFile.Label2("Call Order");
						switch (JavaScriptCallOrder)
						{
							case JavaScriptVerificationCallOrder.BEFORE:
								oFile.WriteLine("Before other verification");
								break;
							case JavaScriptVerificationCallOrder.AFTER:
								oFile.WriteLine("After other verification");
								break;
						}
						oFile.WriteLine("");
						oFile.WriteLine(JavaScript);
					}
				}
			}
		}

		#endregion

		#region  IPersistProjectData Members

		/// <summary>
		/// Reads fields in exactly the order Save wrote them for the given version. A file older
		/// than version 4 first asks reader.ShouldConvert and aborts with
		/// ProjectConversionCanceledException when refused. Fields an older version stored but this
		/// class no longer keeps are read and discarded so the reader stays aligned for the next
		/// object; settings a version lacks keep their constructor defaults.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int lVersionNum = reader.ReadLineInt32();
			if (lVersionNum < 4 && !reader.ShouldConvert())
				throw new ProjectConversionCanceledException();

			switch (lVersionNum)
			{
				// Version 4 is the layout Save writes, ending with UseMobileAdaption.
				case 4:
					CallJavaScript = reader.ReadLineBoolean();
					IncludeTotals = reader.ReadLineBoolean();
					RandomizeCols = reader.ReadLineBoolean();
					RandomizeRows = reader.ReadLineBoolean();
					RepeatColLabels = reader.ReadLineBoolean();
					RepeatRowLabels = reader.ReadLineBoolean();
					ShowColLabels = reader.ReadLineBoolean();
					ShowRowLabels = reader.ReadLineBoolean();
					UseAltColorsInColLabels = reader.ReadLineBoolean();
					UseAltColorsInRowLabels = reader.ReadLineBoolean();
					AltColorDir = loadGridVarDirFromInt32(reader);
					ColLabelPos = (ElementAlignment) reader.ReadLineInt32();
					ColLabelVAlign = (ElementAlignment) reader.ReadLineInt32();
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader.ReadLineInt32();
					BodyAlign = (ElementAlignment) reader.ReadLineInt32();
					RowLabelPos = (ElementAlignment) reader.ReadLineInt32();
					RowLabelVAlign = (ElementAlignment) reader.ReadLineInt32();
					VariableDir = loadGridVarDirFromInt32(reader);
					CellPadding = reader.ReadLine();
					ColRepeatFrequency = reader.ReadLineInt32();
					LabelsColWidth = reader.ReadLine();
					BodyBorder = reader.ReadLine();
					QuestWidth = reader.ReadLine();
					BodyWidth = reader.ReadLine();
					RowRepeatFrequency = reader.ReadLineInt32();
					ColLabelText.Load(reader, projectConversion, dependencies);
					DiagLabelText.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					GridFooterText.Load(reader, projectConversion, dependencies);
					GridHeaderText.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					RowLabelText.Load(reader, projectConversion, dependencies);
					_skipList.Load(reader, projectConversion, dependencies);
					Variables.Load(reader, projectConversion, dependencies);

					AltColor1 = reader.ReadLine();
					AltColor2 = reader.ReadLine();
					ColListName = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					JavaScript = reader.ReadTextBlock();
					Name = reader.ReadLine();
					RowListName = reader.ReadLine();
					TotalsLabel = reader.ReadTextBlock();
					QuestionPS.Load(reader, projectConversion, dependencies);
					UseMobileAdaption = reader.ReadLineBoolean();
					break;
				// Version 3 matches version 4 except that it stops before the mobile-adaptation
				// flag.
				case 3:
					CallJavaScript = reader.ReadLineBoolean();
					IncludeTotals = reader.ReadLineBoolean();
					RandomizeCols = reader.ReadLineBoolean();
					RandomizeRows = reader.ReadLineBoolean();
					RepeatColLabels = reader.ReadLineBoolean();
					RepeatRowLabels = reader.ReadLineBoolean();
					ShowColLabels = reader.ReadLineBoolean();
					ShowRowLabels = reader.ReadLineBoolean();
					UseAltColorsInColLabels = reader.ReadLineBoolean();
					UseAltColorsInRowLabels = reader.ReadLineBoolean();
					AltColorDir = loadGridVarDirFromInt32(reader);
					ColLabelPos = (ElementAlignment)reader.ReadLineInt32();
					ColLabelVAlign = (ElementAlignment)reader.ReadLineInt32();
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
					BodyAlign = (ElementAlignment)reader.ReadLineInt32();
					RowLabelPos = (ElementAlignment)reader.ReadLineInt32();
					RowLabelVAlign = (ElementAlignment)reader.ReadLineInt32();
					VariableDir = loadGridVarDirFromInt32(reader);
					CellPadding = reader.ReadLine();
					ColRepeatFrequency = reader.ReadLineInt32();
					LabelsColWidth = reader.ReadLine();
					BodyBorder = reader.ReadLine();
					QuestWidth = reader.ReadLine();
					BodyWidth = reader.ReadLine();
					RowRepeatFrequency = reader.ReadLineInt32();
					ColLabelText.Load(reader, projectConversion, dependencies);
					DiagLabelText.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					GridFooterText.Load(reader, projectConversion, dependencies);
					GridHeaderText.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					RowLabelText.Load(reader, projectConversion, dependencies);
					_skipList.Load(reader, projectConversion, dependencies);
					Variables.Load(reader, projectConversion, dependencies);

					AltColor1 = reader.ReadLine();
					AltColor2 = reader.ReadLine();
					ColListName = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					JavaScript = reader.ReadTextBlock();
					Name = reader.ReadLine();
					RowListName = reader.ReadLine();
					TotalsLabel = reader.ReadTextBlock();
					QuestionPS.Load(reader, projectConversion, dependencies);
					break;
				// Version 2 has an extra boolean after CallJavaScript and integer style and width
				// values in place of the string widths. ColLabelVAlign, BodyAlign, RowLabelVAlign,
				// CellPadding, LabelsColWidth, BodyBorder, QuestWidth and BodyWidth are absent and
				// stay at their defaults.
				case 2:
					CallJavaScript = reader.ReadLineBoolean();
					reader.ReadLineBoolean(); // IncludeEditingCell
					IncludeTotals = reader.ReadLineBoolean();
					RandomizeCols = reader.ReadLineBoolean();
					RandomizeRows = reader.ReadLineBoolean();
					RepeatColLabels = reader.ReadLineBoolean();
					RepeatRowLabels = reader.ReadLineBoolean();
					ShowColLabels = reader.ReadLineBoolean();
					ShowRowLabels = reader.ReadLineBoolean();
					UseAltColorsInColLabels = reader.ReadLineBoolean();
					UseAltColorsInRowLabels = reader.ReadLineBoolean();
					AltColorDir = loadGridVarDirFromInt32(reader);
					ColLabelPos = (ElementAlignment)reader.ReadLineInt32();
					reader.ReadLineInt32(); // ColStyle
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
					reader.ReadLineInt32(); // PageBreakType
					RowLabelPos = (ElementAlignment)reader.ReadLineInt32();
					reader.ReadLineInt32(); // RowStyle
					VariableDir = loadGridVarDirFromInt32(reader);
					reader.ReadLineInt32(); // ColLabelColWidth
					reader.ReadLineInt32(); // ColStyleWidth
					ColRepeatFrequency = reader.ReadLineInt32();
					reader.ReadLineInt32(); // PageBreakFrequency
					reader.ReadLineInt32(); // RowLabelColWidth
					reader.ReadLineInt32(); // RowStyleWidth
					RowRepeatFrequency = reader.ReadLineInt32();
					ColLabelText.Load(reader, projectConversion, dependencies);
					DiagLabelText.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					GridFooterText.Load(reader, projectConversion, dependencies);
					GridHeaderText.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					RowLabelText.Load(reader, projectConversion, dependencies);
					_skipList.Load(reader, projectConversion, dependencies);
					Variables.Load(reader, projectConversion, dependencies);

					// The stored alternate colors are read and dropped, so AltColor1 and AltColor2
					// stay empty for version 1 and 2 files.
					reader.ReadLine(); // AltColor1
					reader.ReadLine(); // AltColor2
					reader.ReadLine(); // BorderColor
					ColListName = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					JavaScript = reader.ReadTextBlock();
					Name = reader.ReadLine();
					RowListName = reader.ReadLine();
					TotalsLabel = reader.ReadTextBlock();
					QuestionPS.Load(reader, projectConversion, dependencies);
					break;
				// Version 1 is version 2 without the print settings at the end, so QuestionPS
				// stays the new PrintSettings from the constructor.
				case 1:
					CallJavaScript = reader.ReadLineBoolean();
					reader.ReadLineBoolean(); // IncludeEditingCell
					IncludeTotals = reader.ReadLineBoolean();
					RandomizeCols = reader.ReadLineBoolean();
					RandomizeRows = reader.ReadLineBoolean();
					RepeatColLabels = reader.ReadLineBoolean();
					RepeatRowLabels = reader.ReadLineBoolean();
					ShowColLabels = reader.ReadLineBoolean();
					ShowRowLabels = reader.ReadLineBoolean();
					UseAltColorsInColLabels = reader.ReadLineBoolean();
					UseAltColorsInRowLabels = reader.ReadLineBoolean();
					AltColorDir = loadGridVarDirFromInt32(reader);
					ColLabelPos = (ElementAlignment)reader.ReadLineInt32();
					reader.ReadLineInt32(); // ColStyle
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
					reader.ReadLineInt32(); // PageBreakType
					RowLabelPos = (ElementAlignment)reader.ReadLineInt32();
					reader.ReadLineInt32(); // RowStyle
					VariableDir = loadGridVarDirFromInt32(reader);
					reader.ReadLineInt32(); // ColLabelColWidth
					reader.ReadLineInt32(); // ColStyleWidth
					ColRepeatFrequency = reader.ReadLineInt32();
					reader.ReadLineInt32(); // PageBreakFrequency
					reader.ReadLineInt32(); // RowLabelColWidth
					reader.ReadLineInt32(); // RowStyleWidth
					RowRepeatFrequency = reader.ReadLineInt32();
					ColLabelText.Load(reader, projectConversion, dependencies);
					DiagLabelText.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					GridFooterText.Load(reader, projectConversion, dependencies);
					GridHeaderText.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					RowLabelText.Load(reader, projectConversion, dependencies);
					_skipList.Load(reader, projectConversion, dependencies);
					Variables.Load(reader, projectConversion, dependencies);

					reader.ReadLine(); // AltColor1
					reader.ReadLine(); // AltColor2
					reader.ReadLine(); // BorderColor
					ColListName = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					JavaScript = reader.ReadTextBlock();
					Name = reader.ReadLine();
					RowListName = reader.ReadLine();
					TotalsLabel = reader.ReadTextBlock();
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}//lVersionNum switch
		}

		// Helper that reads a direction written as an int32: 2 means columns, anything else rows.
		GridQuestionVariableDirection loadGridVarDirFromInt32(TextStreamReader reader)
		{
			// Save writes directions as their integer value, so this mapping round-trips only
			// while Columns has the value 2.
			return reader.ReadLineInt32() == 2 ? GridQuestionVariableDirection.Columns : GridQuestionVariableDirection.Rows;
		}

		/// <summary>
		/// Writes the version-4 layout in the order Load's first case reads it. Multi-line values
		/// use WriteTextBlock and must be read with ReadTextBlock at the same positions; the nested
		/// objects write their own blocks in between.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(CallJavaScript);
			writer.WriteLine(IncludeTotals);
			writer.WriteLine(RandomizeCols);
			writer.WriteLine(RandomizeRows);
			writer.WriteLine(RepeatColLabels);
			writer.WriteLine(RepeatRowLabels);
			writer.WriteLine(ShowColLabels);
			writer.WriteLine(ShowRowLabels);
			writer.WriteLine(UseAltColorsInColLabels);
			writer.WriteLine(UseAltColorsInRowLabels);
			writer.WriteLine((int) AltColorDir);
			writer.WriteLine((int) ColLabelPos);
			writer.WriteLine((int) ColLabelVAlign);
			writer.WriteLine((int) JavaScriptCallOrder);
			writer.WriteLine((int) BodyAlign);
			writer.WriteLine((int) RowLabelPos);
			writer.WriteLine((int) RowLabelVAlign);
			writer.WriteLine((int) VariableDir);
			writer.WriteLine(CellPadding);
			writer.WriteLine(ColRepeatFrequency);
			writer.WriteLine(LabelsColWidth);
			writer.WriteLine(BodyBorder);
			writer.WriteLine(QuestWidth);
			writer.WriteLine(BodyWidth);
			writer.WriteLine(RowRepeatFrequency);
			ColLabelText.Save(writer, dependencies);
			DiagLabelText.Save(writer, dependencies);
			FooterText.Save(writer, dependencies);
			GridFooterText.Save(writer, dependencies);
			GridHeaderText.Save(writer, dependencies);
			Header1Text.Save(writer, dependencies);
			Header2Text.Save(writer, dependencies);
			RowLabelText.Save(writer, dependencies);
			_skipList.Save(writer, dependencies);
			Variables.Save(writer, dependencies);
			writer.WriteLine(AltColor1);
			writer.WriteLine(AltColor2);
			writer.WriteLine(ColListName);
			writer.WriteTextBlock(HtmlHead);
			writer.WriteTextBlock(JavaScript);
			writer.WriteLine(Name);
			writer.WriteLine(RowListName);
			writer.WriteTextBlock(TotalsLabel);
			QuestionPS.Save(writer, dependencies);
			writer.WriteLine(UseMobileAdaption);
		}

		#endregion

		#region  IStudyNode  Members

		/// <summary>
		/// Yields the grid variables first and then the skips, so visitors walking the study tree
		/// meet them in that order. The foreach casts every skip-list entry to Skip.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			foreach (var child in Variables)
				yield return child;

			foreach (Skip child in _skipList)
				yield return child;
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			// Visits only this node and does not walk GetStudyNodeChildren itself.
			visitor.Visit(this);
		}

		#endregion

		#region  ISupportSurveyPreviewMode Members

		/// <summary>
		/// Changes this instance in place for preview: JavaScript calls are switched off, variables
		/// do their own preparation, and all skips are cleared through the Skips getter, which
		/// first refreshes them with SetSkipsFrom.
		/// </summary>
		public void PrepareForPreview(IDictionary<string,object> dependencies)
		{
			CallJavaScript = false;
			Variables.PrepareForPreview(dependencies);
			Skips.Clear();
		}

		#endregion

		#region  IQuestion Members
		public QuestionType QuestionType
		{
			get { return QuestionType.Grid; }
			// A grid's question type is fixed; assigning it throws.
			set { throw new NotSupportedException(); }
		}

		public bool IsClipboardable
		{
			get { return true; }
		}

		public string Name { get; set; }

		public SkipList Skips
		{
			// From MessageEventListener() we now can't keep a list of Skips updated real time.
			// Thus when anyone requests Skips, we will update the list before returning it.
			get { _skipList.SetSkipsFrom(this.Name); return  _skipList;    }
			// The setter stores the list without refreshing it; the refresh happens on the next
			// get.
			set { this._skipList = value; }
		}

		// 04/23/2008 Renamed to GetCiWVariableCount because it is used by both GetVariableCount and GetListName
		// 05/16/2008 Modified to work with both Row or Column grids and paralleling GetExportSymbols().
		// 08/03/2011 Added lighthouse project to the function arguments to get the correct number of variables
		public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
		{
			// Determine the opposite direction from the GridQuestion vairable direction
			PredefinedList oSubVarsPList = VariableDir == GridQuestionVariableDirection.Rows ? lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName) : lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);

			// Store the number of sub variables
			int lNumSubVariables = oSubVarsPList == null ? 0 : oSubVarsPList.Count;

			// Per variable: a CHECK or RADIO Select counts 1; other Select modes count the
			// sub-variables, and COMBO adds that count again per other-specify item of its combo
			// list; a Ranking counts its numeric MaxRankNumItems unless RankAllItems, else the
			// sub-variables; other types count the sub-variables. Row and column other-specify
			// items are added last. Example: Rows grid, 4 columns, one RADIO and one COMBO whose
			// combo list has 1 other-specify item, plus 1 row other-specify: 1 + (4 + 4) + 1 = 10.
			int iRet = 0;
			for (int i = 0; i < Variables.Count; i++)
			{
				var oGridVariable = Variables[i];
				switch (oGridVariable.VariableType)
				{
					// For select question types that have a combo list, we need to ...
					case GridVariableInputType.Select:
						GridVariableSelect propSel = (GridVariableSelect)oGridVariable;
						if (propSel.SelectType == SelectQuestionInputType.CHECK ||
							propSel.SelectType == SelectQuestionInputType.RADIO)
						{
							iRet++;
						}
						else
						{
							// Add how many items are in the list
							iRet += lNumSubVariables;

							// Add combo other specify
							if (propSel.SelectType == SelectQuestionInputType.COMBO)
							{
								// Reusing oSubVarsPList here is harmless because lNumSubVariables
								// was captured before the loop.
								oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(propSel.ComboList);
								if (oSubVarsPList != null)
								{
									for (int j = 0; j < oSubVarsPList.OtherSpecifyIndexes.Count(); j++)
										iRet += lNumSubVariables;
								}
							}
						}
						break;

					case GridVariableInputType.Ranking:
						GridVariableRanking gridVariableRanking = (GridVariableRanking)oGridVariable;
						//  MaxRankNumItems getter will return either the max rank or the list item count depending on RankAllItems
						if (!gridVariableRanking.RankAllItems && global::BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(gridVariableRanking.MaxRankNumItems, false))
							iRet += int.Parse(gridVariableRanking.MaxRankNumItems);
						else
							iRet += lNumSubVariables;
						break;

					default: // All other question types have a variable for each item in the list
						iRet += lNumSubVariables;
						break;
				}
			}

			// Add RespondentSpecify for variables and sub variables
			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);

			// Other-specify items on the row and column lists add one each, whatever VariableDir
			// is.
			if (oSubVarsPList != null)
				iRet += oSubVarsPList.OtherSpecifyIndexes.Count();

			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);

			if (oSubVarsPList != null)
				iRet += oSubVarsPList.OtherSpecifyIndexes.Count();

			return iRet;
		}

		#region Export support

		// 05/16/2008 Modified to work with both Row or Column grids.
		// Also modified to parallel the change in GetExportSymbols().
		// 08/03/2011 Added lighthouseProject to the function arguments to fix the CiW variable count
		public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
		{
			// Add variables for this question type.
			string gridVariableDirection = null;
			// Yields export variable names in a fixed order: the question name, per-variable
			// names, then row and column other-specify names. The letter r or c marks the variable
			// axis, and the opposite list gives subVariableCount, 0 when it does not resolve.
			// Example for Name Q1, Rows, a Numeric first variable: Q1, then Q1_r1, then one
			// GetGridVarName(Q1, 1, j) name for each column j from 1.
			PredefinedList oSubVarsPList = null;
			switch (this.VariableDir)
			{
				case GridQuestionVariableDirection.Rows:
					gridVariableDirection = "r";
					oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
					break;
				case GridQuestionVariableDirection.Columns:
					gridVariableDirection = "c";
					oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
					break;
				default:
					throw new NotSupportedException();
			}

			int subVariableCount = oSubVarsPList != null ? oSubVarsPList.Count : 0;

			// The bare question name is left out when all variables are RADIO selects, which also
			// holds for an empty Variables list since All is true on an empty sequence.
			if (!Variables.All(v => v is GridVariableSelect && ((GridVariableSelect)v).SelectType == SelectQuestionInputType.RADIO))
			{
				// We don't count the total row or column when counting variables.
				yield return Name;
			}
			for (int i = 0; i < Variables.Count; i++)
			{
				var oGridVariable = Variables[i];

				switch (oGridVariable.VariableType)
				{
					case GridVariableInputType.Numeric:
					case GridVariableInputType.CONSTANT_SUM:
					case GridVariableInputType.Ranking:
						// Numeric, constant-sum and ranking variables get a total name plus one
						// name per cell.
						yield return Name + "_" + gridVariableDirection + (i+1).ToString();
						for (int j = 0; j < subVariableCount; j++)
							yield return this.VariableDir.GetGridVarName(Name, (i+1), (j+1));
						break;

					case GridVariableInputType.OPEN_END:
						//unlike numeric and constant sum, strings don't need a total variable
						for (int j = 0; j < subVariableCount; j++)
							yield return this.VariableDir.GetGridVarName(Name, (i+1), (j+1));
						break;
					case GridVariableInputType.Select:
						var gridVariableSelect = (GridVariableSelect)Variables[i];
						switch (gridVariableSelect.SelectType)
						{
							// GlobalGridQuestionXX
							case SelectQuestionInputType.RADIO:
								// A radio variable holds one answer per line, so it gets a single
								// name and no per-cell names.
								yield return Name + "_" + gridVariableDirection + (i + 1);
								break;

							// For combo lists, we need to export ...
							//  1) The combo question itself - (it's value is the position in the list)
							//  2) The combo question for each row, col (it's value is the position in the list)
							//  3) Row/Col for each other specify found in the list

							case SelectQuestionInputType.COMBO:
								// GlobalGridQuestionXX_r1
								yield return Name + "_" + gridVariableDirection + (i + 1);
								// GlobalGridQuestion01_r1_c1
								for (int j = 0; j < subVariableCount; j++)
									yield return this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1));

								// oSubVarsPList now holds the combo list; subVariableCount was
								// computed earlier and is unaffected, and the row and column lists
								// are looked up afresh after the loop.
								oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(gridVariableSelect.ComboList);
								if (oSubVarsPList != null)
								{
									foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
									{
										//  1) The combo question itself - (it's value is the position in the list)
										//  2) The combo question for each row, col (it's value is the position in the list)
										for (int s = 0; s < subVariableCount; s++)
										{
											// GlobalGridQuestion12
											string strGridVarName = this.VariableDir.GetGridVarName(Name, (i + 1), (s + 1));

											//  3) Row/Col for each other specify found in the list

											// strGridVarName is of the form GlobalGridQuestion01_r1_c1.  At this point
											// we append _other to it, so we will get q1_r1_c1_other, q1_r1_c2_other, ...
											string strOtherVar = string.Format("{0}_{1}_other", strGridVarName, oIndex + 1);
											yield return strOtherVar;
										}
									}
								}
								break;

							// For check boxes, we only need to export ...
							case SelectQuestionInputType.CHECK:
								// GlobalGridQuestionXX_r1
								yield return Name + "_" + gridVariableDirection + (i + 1);
								for (int j = 0; j < subVariableCount; j++)
									yield return this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1));
								break;
							default:
								// Select modes other than RADIO, COMBO and CHECK are rejected.
								throw new NotSupportedException();
						}
						break;
				}
			}

			// Add respondent specify variables.
			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
			// Row other-specify names use the 1-based item position: index 2 on the row list gives
			// Q1_r3_other for Name Q1.
			if (oSubVarsPList != null)
			{
				foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
				{
					// The export should have the variable named _r#.
					yield return string.Format("{0}_r{1}_other", Name, oIndex + 1);
				}
			}

			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
			if (oSubVarsPList != null)
			{
				foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
				{
					// The export should have the variable named _c#.
					yield return string.Format("{0}_c{1}_other", Name, oIndex + 1);
				}
			}

		}

		// Some question types need to be declared in the symbol table, but should not be exported.
		 public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
		{
			// Add variables for this question type.
			PredefinedList oSubVarsPList;
			// Declares the same names GetVariableSymbolNames yields, each with its value type, so
			// the two methods have to change together. The one difference is the question name:
			// here it is always declared, marked indexable when all variables are RADIO selects,
			// whereas the export list leaves it out in that case.
			string gridVariableDirection;
			int subVariableCount;

			switch (VariableDir)
			{
				case GridQuestionVariableDirection.Rows:
					gridVariableDirection = "r";
					oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
					break;
				case GridQuestionVariableDirection.Columns:
					gridVariableDirection = "c";
					oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
					break;
				default:
					throw new NotSupportedException();
			}

			subVariableCount = oSubVarsPList != null ? oSubVarsPList.Count : 0;

			if (Variables.All(v => v is GridVariableSelect && ((GridVariableSelect)v).SelectType == SelectQuestionInputType.RADIO))
			{
				symbolTable.AddVariableDeclaration(Name, CalvaVelType.Sblock, CalvaVelType.Indexable);
			}
			else
			{
				symbolTable.AddVariableDeclaration(Name, CalvaVelType.Sblock);
			}
			for (int i = 0; i < Variables.Count; i++)
			{
				var oGridVariable = Variables[i];
				switch (oGridVariable.VariableType)
				{
					case GridVariableInputType.Numeric:
					case GridVariableInputType.CONSTANT_SUM:
					case GridVariableInputType.Ranking:
						// Totals become arrays and each cell a float number.
						symbolTable.AddVariableDeclaration(Name + "_" + gridVariableDirection + (i + 1), CalvaVelType.Array);
						for (int j = 0; j < subVariableCount; j++)
							symbolTable.AddVariableDeclaration(this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1)), CalvaVelType.Float, CalvaVelType.Number);
						break;

					case GridVariableInputType.OPEN_END:
						//unlike numeric and constant sum, strings don't need a total variable
						for (int j = 0; j < subVariableCount; j++)
							symbolTable.AddVariableDeclaration(this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1)), CalvaVelType.String, CalvaVelType.Scalar);
						break;
					case GridVariableInputType.Select:
						var gridVariableSelect = (GridVariableSelect)Variables[i];
						switch (gridVariableSelect.SelectType)
						{
							// GlobalGridQuestionXX
							case SelectQuestionInputType.RADIO:
								// A radio line is a single integer holding the chosen position.
								symbolTable.AddVariableDeclaration(Name + "_" + gridVariableDirection + (i + 1), CalvaVelType.Number, CalvaVelType.Integer);
								break;
							// We need to populate the symbol table with inner variables.
							case SelectQuestionInputType.COMBO:
								// A combo line is an array of integer cells, plus a string scalar
								// per cell for each other-specify item of its combo list.
								symbolTable.AddVariableDeclaration(Name + "_" + gridVariableDirection + (i + 1), CalvaVelType.Array);
								for (int j = 0; j < subVariableCount; j++)
									symbolTable.AddVariableDeclaration(this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1)), CalvaVelType.Number, CalvaVelType.Integer);
								oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(gridVariableSelect.ComboList);
								if (oSubVarsPList != null)
								{
									foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
									{
										for (int j = 0; j < subVariableCount; j++)
										{
											string strGridVarName = this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1));
											string strOtherVar = string.Format("{0}_{1}_other", strGridVarName, oIndex + 1);
											symbolTable.AddVariableDeclaration(strOtherVar, CalvaVelType.String, CalvaVelType.Scalar);
										}
									}
								}
								break;

							// For check boxes, we only need to export ...
							case SelectQuestionInputType.CHECK:
								// A checkbox line is a hash whose cells are primitive numbers.
								symbolTable.AddVariableDeclaration(Name + "_" + gridVariableDirection + (i + 1), CalvaVelType.Hash);
								for (int j = 0; j < subVariableCount; j++)
									symbolTable.AddVariableDeclaration(this.VariableDir.GetGridVarName(Name, (i + 1), (j + 1)), CalvaVelType.Number, CalvaVelType.Primitive);
								break;
							default:
								throw new NotSupportedException();
						}
						break;
				}
			}

			// We need to populate the symbol table with the respondent specify.
			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
			// Row and column other-specify texts are declared as string scalars with 1-based
			// positions, matching the export names.
			if (oSubVarsPList != null)
			{
				foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
				{
					// The export should have the variable named r#_other.
					symbolTable.AddVariableDeclaration(string.Format("{0}_r{1}_other", Name, oIndex + 1), CalvaVelType.String, CalvaVelType.Scalar);
				}
			}

			oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
			if (oSubVarsPList != null)
			{
				foreach (int oIndex in oSubVarsPList.OtherSpecifyIndexes)
				{
					// The export should have the variable named _c#.
					symbolTable.AddVariableDeclaration(string.Format("{0}_c{1}_other", Name, oIndex + 1), CalvaVelType.String, CalvaVelType.Scalar);
				}
			}
		}

		#region UploadSymbol Methods
		/// <summary>
		/// Adds upload symbols for this grid to oSymbolTable. Each variable adds its own, receiving
		/// its 0-based index, both lists, the sub-variable count and the loop suffix; the grid then
		/// adds one text symbol per other-specify item on the row list and then on the column list.
		/// strLoopSuffix is appended to every grid-made name.
		/// </summary>
		public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
		{
			// The variable list follows VariableDir and the sub-variable list is the other one;
			// either can be null when its name does not resolve.
			PredefinedList oVarsPList, oSubVarsPList;
			if (VariableDir == GridQuestionVariableDirection.Rows)
			{
				oVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
				oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
			}
			else
			{
				oVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
				oSubVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
			}

			UploadSymbol oSymbol;
			// A sub-variable list that does not resolve counts as 0 items.
			int iNumSubVars = oSubVarsPList != null ? oSubVarsPList.Count : 0;

			// Load the any variables in the grid.
			for (int j = 0; j < Variables.Count; j++)
				Variables[j].LoadUploadSymbols(lighthouseProject, progress, oSymbolTable, enumType, this, j, oVarsPList, oSubVarsPList, iNumSubVars, strLoopSuffix);

			// oVarsPList is reused: from here on it is the row list whatever VariableDir is.
			oVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
			if (oVarsPList != null)
			{
				foreach (int lOtherSpecifyIndex in oVarsPList.OtherSpecifyIndexes)
				{
					oSymbol = new UploadSymbol()
					{
						SymbolUse = enumType,
						Name = this.Name + "_r" + (lOtherSpecifyIndex + 1) + "_other" + strLoopSuffix,
						UploadType = "text",
						IsGeneratable = true,
						Verifier = new OtherSpecifyVerifier(QuestionType.Grid.ToDescription(), oVarsPList[lOtherSpecifyIndex]),
						Owner = this,
					};
					// Progress is optional and only receives one message per symbol.
					if (progress != null)
						progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
					// The lambda reads these back by position, so the order name, list, index,
					// suffix must match its casts.
					oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oVarsPList, lOtherSpecifyIndex, strLoopSuffix };
					oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
					{
						string strNameQScript = (string)oValues[0];
						// Pass strNameQScript and actually use it so we don't collide with GridQuestion variable Name
						PredefinedList oVarsPList1 = (PredefinedList)oValues[1];
						int lOtherSpecifyIndex1 = (int)oValues[2];

						string strLoopSuffix1 = (string)oValues[3];
						// Without a recode map the name uses the 1-based item position and the
						// loop suffix as given; a map replaces both. Example: index 2, no map,
						// empty suffix gives Name_r3_other.
						int lVariableRecodeValue = lOtherSpecifyIndex1 + 1;

						ListItem oListItem = oVarsPList1[lOtherSpecifyIndex1];

						ExportSymbol oSymbol1 = new ExportSymbol();
						if (oRecodeMap != null)
						{
							lVariableRecodeValue = oRecodeMap.GetRecodeValue(oVarsPList1, this.Name, lOtherSpecifyIndex1).RecodeValue;
							strLoopSuffix1 = oRecodeMap.RecodeLoopSuffix(lighthouseProject, this.Name, strLoopSuffix1);
						}

						oSymbol1.Name = this.Name + "_r" + lVariableRecodeValue + "_other" + strLoopSuffix1;
						oSymbol1.ExportType = Modules.ExportFieldType.String;
						if (oJob.FixedWidths)
							oSymbol1.Width = oListItem.RespondentSpecifyMaxChars;
						oSymbol1.VariableLabel = GetVariableLabel(oJob, oListItem.GetInternalLabelOrDisplayText() + " ");
						// The upload name is kept as a data tag on the export symbol.
						oSymbol1.DataTags.Add(strNameQScript);
						return new ExportSymbol[] { oSymbol1 }.ToList();
					};
					oSymbolTable.Add(oSymbol);
				}
			}

			// Same construction for the column list's other-specify items, using the _c prefix.
			oVarsPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
			if (oVarsPList != null)
			{
				foreach (int lOtherSpecifyIndex in oVarsPList.OtherSpecifyIndexes)
				{
					oSymbol = new UploadSymbol()
					{
						SymbolUse = enumType,
						Name = this.Name + "_c" + (lOtherSpecifyIndex + 1) + "_other" + strLoopSuffix,
						UploadType = "text",
						IsGeneratable = true,
						Verifier = new OtherSpecifyVerifier(QuestionType.Grid.ToDescription(), oVarsPList[lOtherSpecifyIndex]),
						Owner = this,
					};
					if (progress != null)
						progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
					oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oVarsPList, lOtherSpecifyIndex, strLoopSuffix };
					oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
					{
						string strNameQScript = (string)oValues[0];
						// Pass strNameQScript and actually use it so we don't collide with GridQuestion variable Name
						PredefinedList oVarsPList1 = (PredefinedList)oValues[1];
						int lOtherSpecifyIndex1 = (int)oValues[2];

						string strLoopSuffix1 = (string)oValues[3];
						int lVariableRecodeValue = lOtherSpecifyIndex1 + 1;

						ListItem oListItem = oVarsPList1[lOtherSpecifyIndex1];

						ExportSymbol oSymbol1 = new ExportSymbol();
						if (oRecodeMap != null)
						{
							lVariableRecodeValue = oRecodeMap.GetRecodeValue(oVarsPList1, this.Name, lOtherSpecifyIndex1).RecodeValue;
							strLoopSuffix1 = oRecodeMap.RecodeLoopSuffix(lighthouseProject, this.Name, strLoopSuffix1);
						}

						oSymbol1.Name = this.Name + "_c" + lVariableRecodeValue + "_other" + strLoopSuffix1;
						oSymbol1.ExportType = Modules.ExportFieldType.String;
						// Fixed-width column other-specify fields get twice
						// RespondentSpecifyMaxChars; 50 gives 100.
						if (oJob.FixedWidths)
							oSymbol1.Width = oListItem.RespondentSpecifyMaxChars * 2;
						oSymbol1.VariableLabel = GetVariableLabel(oJob, oListItem.GetInternalLabelOrDisplayText() + " ");
						oSymbol1.DataTags.Add(strNameQScript);
						return new ExportSymbol[] { oSymbol1 }.ToList();
					};
					oSymbolTable.Add(oSymbol);
				}
			}
		}
		#endregion

		/// <summary>
		/// Leaves both lists unchanged.
		/// </summary>
		public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
		{
			// Additional names are additional data questions like user-defined variables that are not on items in a page.
		}

		/// <summary>
		/// Renames nothing.
		/// </summary>
		public void RenameAdditionalNames(Hashtable oNames)
		{
			// Additional names are additional data questions like user-defined variables that are not on items in a page.
		}

		#endregion

		#region  StudyVerify  Members

		/// <summary>
		/// Appends verification results to errorQueryResults. Every displayed text goes through the
		/// project's script verifier under a "Question 'name' - part - " prefix; the row and column
		/// lists must exist; Variables are checked against the sub-variable list; the variable
		/// count must equal the item count of the variable-axis parent list; the head tag,
		/// JavaScript when enabled, and skips are verified last.
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
		{
			// List types start as Predefined and keep that value when a list is missing.
			QListType oRowListType = QListType.Predefined;
			QListType oColListType = QListType.Predefined;
			string strPrefix;

			strPrefix = "Question '" + Name + "' - ";

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, strPrefix + "Header 1 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, strPrefix + "Header 2 - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, strPrefix + "Footer - ", true));

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(GridHeaderText.Text, strPrefix + "Grid Header - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(GridFooterText.Text, strPrefix + "Grid Footer - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(DiagLabelText.Text, strPrefix + "Corner Label - ", true));

			if (IncludeTotals)
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(TotalsLabel, strPrefix + "Totals Column Label - ", true));

			PredefinedList oRowPredefined = null;
			PredefinedList oColPredefined = null;
			// We shouldn't care if our rows or quest come first, because either is now valid.
			IListManager oListMgr = lighthouseProject.ListManager;

			// Lists are found by exact name; the empty-list check is skipped in Brief mode, and
			// the parent list is fetched for the size checks below.
			IQList oList = oListMgr.FirstOrDefault(x => x.Name == RowListName);
			if (oList != null)
			{
				oRowListType = oList.ListType;
				if (lighthouseProject.StudyMode != ProjectMode.Brief) // With brief we don't care if the lists are empty - (CQ-1699 - Remove Verification of Empty Predefined Lists in Brief Projects)
					errorQueryResults.AddRange(oList.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));
				oRowPredefined = oListMgr.GetParentListByNameOrDefault(RowListName);
			}
			else
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Grid Rows - " + "A list must be specified."));
			}

			oList = oListMgr.FirstOrDefault(x => x.Name == ColListName);
			if (oList != null)
			{
				oColListType = oList.ListType;
				if (lighthouseProject.StudyMode != ProjectMode.Brief) // With brief we don't care if the lists are empty - (CQ-1699 - Remove Verification of Empty Predefined Lists in Brief Projects)
					errorQueryResults.AddRange(oList.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));
				oColPredefined = oListMgr.GetParentListByNameOrDefault(ColListName);
			}
			else
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Grid Columns - " + "A list must be specified."));
			}

			// Size of the sub-variable list passed to Variables.StudyVerify; stays 0 when that
			// list or its parent is missing.
			int iQuestListSize = 0;

			if (VariableDir == GridQuestionVariableDirection.Rows)
			{
				if (oColPredefined != null)
					iQuestListSize = oColPredefined.Count;
				Variables.StudyVerify(lighthouseProject, Name, page, errorQueryResults, VariableDir, oColListType, iQuestListSize, strPrefix + "Grid Rows - ");
			}
			else
			{
				if (oRowPredefined != null)
					iQuestListSize = oRowPredefined.Count;
				Variables.StudyVerify(lighthouseProject, Name, page, errorQueryResults, VariableDir, oRowListType, iQuestListSize, strPrefix + "Grid Columns - ");
			}


			// Variable count verification checks against the dimension of the variables - CQ-1948
			PredefinedList varsPredefined = (VariableDir == GridQuestionVariableDirection.Rows) ? oRowPredefined : oColPredefined;

			// CQ-2064 Add a variable count warning to grid questions where the grid's dimensions and the question list size do not match.
			if (varsPredefined != null && Variables.Count != varsPredefined.Count)
			{
				// Example: a Rows grid with 5 variables whose row parent list has 6 items reports
				// "The grid has question settings for 5 rows, but the row list (or parent list)
				// contains 6 items."
				string varDirection = (VariableDir == GridQuestionVariableDirection.Rows) ? "Grid Rows - " : "Grid Columns - ";
				string listName = (VariableDir == GridQuestionVariableDirection.Rows) ? "row" : "column";
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + varDirection +
					$"The grid has question settings for {Variables.Count} {listName}s, but the {listName} list (or parent list) contains {varsPredefined.Count} items.  Every {listName} must have its own question settings.  Open the question and correct its settings, or delete the question and recreate it."));
			}

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, strPrefix + "HTML <head> Tag - ", true));
			if (CallJavaScript)
			{
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, strPrefix + "JavaScript - ", true));
			}

			// The skip list is refreshed with the current Name before verification because the
			// field is used directly rather than through the Skips getter.
			_skipList.SetSkipsFrom(Name);
			_skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, strPrefix);
		}

		#endregion

		#region  IQstObject Members

		// GridQuestion uses the QST Object
		public bool HasQstObject
		{
			get { return true; }
		}

		public int QstOffset { get; set; }

		/// <summary>
		/// Builds the grid's QST dictionary. List names, directions, alternate colors, variables,
		/// all formatted texts and the row and column sections are always present; widths, body
		/// alignment, border, padding, head tag, JavaScript, totals label and the mobile opt-out
		/// are added only when they differ from their empty or default values.
		/// </summary>
		public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
		{
			QstItemDictionary dictItem = new QstItemDictionary("Grid", true);

			dictItem.Add("color_dir", new QstString(AltColorDir.ToQstString())); // AltColorDir.cs
			dictItem.Add("var_dir", new QstString(VariableDir.ToQstString())); // VariableDir.cs
			dictItem.Add("rows", new QstString(RowListName));
			dictItem.Add("cols", new QstString(ColListName));
			dictItem.Add("alt_colors", QstItemExtensions.GetNewAltColors(AltColor1, AltColor2)); // copied into QstItemExtensions from fo/common/gridQuestionBase.incl
			dictItem.Add("variables", Variables.GetQstObject(lighthouseProject, Name, VariableDir));
			dictItem.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("grid_header", GridHeaderText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("grid_footer", GridFooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("corner", DiagLabelText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			dictItem.Add("row_settings", getRowSection(lighthouseProject));
			dictItem.Add("col_settings", getColSection(lighthouseProject));

			if (!string.IsNullOrEmpty(QuestWidth))
				dictItem.Add("quest_width", new QstString(QuestWidth));
			if (!string.IsNullOrEmpty(LabelsColWidth))
				dictItem.Add("label_width", new QstString(LabelsColWidth));
			if (!string.IsNullOrEmpty(BodyWidth))
				dictItem.Add("body_width", new QstString(BodyWidth));
			// see baseFormat for codebook representation
			if (BodyAlign != ElementAlignment.DEFAULT)
				dictItem.Add("body_align", new QstString(BodyAlign.ToDescription().ToLower()));
			if (!string.IsNullOrEmpty(BodyBorder))
				dictItem.Add("border", new QstString(BodyBorder));
			if (!string.IsNullOrEmpty(CellPadding))
				dictItem.Add("cellpadding", new QstString(CellPadding));

			// Embedded script in the head tag, JavaScript and totals label is converted with the
			// project's authoring symbol table and configuration; a head tag of only whitespace is
			// left out.
			if (!string.IsNullOrWhiteSpace(HtmlHead))
				dictItem.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

			if (CallJavaScript)
			{
				var js = new QstItemDictionary("Jscript", true);
				js.Add("call_order", new QstString(JavaScriptCallOrder.ToDescription()));
				js.Add("code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				dictItem.Add("js_custom", js);
			}

			if (IncludeTotals)
				dictItem.Add("totals_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(TotalsLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

			// never_mobile appears only when adaptation is off, so its value is then "true".
			if (!UseMobileAdaption)
				dictItem.Add("never_mobile", new QstString(!UseMobileAdaption ? "true" : "false"));

			return dictItem;
		}

		/// <summary>
		/// Row label settings. frequency is written only for left-positioned labels with repeating
		/// on; randomization only when RandomizeRows is set and the row list, found by exact name,
		/// is predefined; back_color and has_labels are written as 1 when on and omitted when off.
		/// The per-variable Line list is attached here only for Rows grids.
		/// </summary>
		private IQstItem getRowSection(ILighthouseProject lighthouseProject)
		{
			var row = new QstItemDictionary("LineSettings", true);

			row.Add("position", new QstString(RowLabelPos.ToDescription().ToLower()));
			if (RowLabelPos == ElementAlignment.LEFT && RepeatRowLabels)
				row.Add("frequency", new QstInteger(RowRepeatFrequency));

			if (RandomizeRows && lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RowListName)?.ListType == QListType.Predefined)
				row.Add("rand_resp_opts", new QstInteger(1));

			if (UseAltColorsInRowLabels)
				row.Add("back_color", new QstInteger(1));

			if (RowLabelVAlign != ElementAlignment.DEFAULT)
				row.Add("label_valign", new QstString(RowLabelVAlign.ToDescription().ToLower()));

			if (ShowRowLabels)
				row.Add("has_labels", new QstInteger(1));

			row.Add("formatting", RowLabelText.GetQstObjectFormat());

			if (VariableDir == GridQuestionVariableDirection.Rows)
				row.Add("rows", getGridLines(lighthouseProject));

			return row;
		}

		/// <summary>
		/// Column counterpart of getRowSection: labels repeat only when positioned at the top, and
		/// the Line list is attached under cols only for Columns grids.
		/// </summary>
		private IQstItem getColSection(ILighthouseProject lighthouseProject)
		{
			var row = new QstItemDictionary("LineSettings", true)
			{
				{ "position", new QstString(ColLabelPos.ToDescription().ToLower()) }
			};

			if (ColLabelPos == ElementAlignment.TOP && RepeatColLabels)
				row.Add("frequency", new QstInteger(ColRepeatFrequency));

			if (RandomizeCols && lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ColListName)?.ListType == QListType.Predefined)
				row.Add("rand_resp_opts", new QstInteger(1));

			if (UseAltColorsInColLabels)
				row.Add("back_color", new QstInteger(1));

			if (ColLabelVAlign != ElementAlignment.DEFAULT)
				row.Add("label_valign", new QstString(ColLabelVAlign.ToDescription().ToLower()));

			if (ShowColLabels)
				row.Add("has_labels", new QstInteger(1));

			row.Add("formatting", ColLabelText.GetQstObjectFormat());

			if (VariableDir == GridQuestionVariableDirection.Columns)
				row.Add("cols", getGridLines(lighthouseProject));

			return row;
		}

		// this code is shared between row_settings.cols and col_settings.rows
		private IQstItem getGridLines(ILighthouseProject lighthouseProject)
		{
			// One Line per variable in Variables order, holding only non-default alignments and a
			// non-empty cell label; a variable with all defaults still yields an empty Line, so
			// positions stay matched to the variables.
			var gridLines = new QstItemList();
			for (int i = 0; i < Variables.Count; i++)
			{
				IGridVariable variable = Variables[i];

				var gridLine = new QstItemDictionary("Line", true);
				if (variable.InputLabelPos != ElementAlignment.DEFAULT)
					gridLine.Add("cell_label_pos", new QstString(variable.InputLabelPos.ToDescription().ToLower()));
				if (variable.CellTextAlign != ElementAlignment.DEFAULT)
					gridLine.Add("cell_text_align", new QstString(variable.CellTextAlign.ToDescription().ToLower()));
				if (variable.CellTextVAlign != ElementAlignment.DEFAULT)
					gridLine.Add("cell_text_valign", new QstString(variable.CellTextVAlign.ToDescription().ToLower()));
				if (variable.InputLabel != "")
					gridLine.Add("cell_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(variable.InputLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				
				gridLines.Add(gridLine);
			}

			return gridLines;
		}

		/// <summary>
		/// Builds the page-list entry: name, grid type code, the value held in QstOffset, and pre-
		/// and post-skip lists only when non-empty. The item is keyed by a lookup expression that
		/// embeds Name in double quotes.
		/// </summary>
		public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
		{
			var quest = new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}");
			quest.Add("name", new QstString(Name));
			quest.Add("type", new QstInteger(QuestionType.Grid.ToQstType()));
			quest.Add("offset", new QstOffset(QstOffset));

			SkipList skips = _skipList.GetSkips(SkipType.PRE_SKIP);
			if (skips.Count > 0)
				quest.Add("pre_skip", skips.GetQstObject(scriptManager));

			skips = _skipList.GetSkips(SkipType.POST_SKIP);
			if (skips.Count > 0)
				quest.Add("post_skip", skips.GetQstObject(scriptManager));

			return quest;
		}
		#endregion

		/// <summary>
		/// Returns the list whose items label a given symbol, or an empty string, based on
		/// ParseGridSymbol. The bare name gives the variable-axis list; Name_rN gives the column
		/// list for Rows grids; Name_cN gives the row list for Columns grids; Name_rN_cM gives the
		/// combo list of the variable at the variable-axis index when it is a COMBO Select.
		/// Example: Rows grid, Q1_r2_c3 reads Variables[1].
		/// </summary>
		public string GetListName(ILighthouseProject lighthouseProject, string symbol)
		{
            var sb = "";
            int lRowIdx;
            int lColIdx;

			// CQ-1227 Modified to work with both Row or Column grids
			if (!ParseGridSymbol(symbol, out lRowIdx, out lColIdx))
            {
                sb = "";
            }
            else if (lRowIdx != -1 && lColIdx == -1)
            {
                sb = VariableDir == GridQuestionVariableDirection.Rows ? ColListName : "";
			}
            else if (lRowIdx == -1 && lColIdx != -1)
            {
                sb = VariableDir == GridQuestionVariableDirection.Columns ? RowListName : "";
            }
            else if(lRowIdx != -1 && lColIdx != -1)
            {
                // Parsed indexes are 1-based, so 1 is subtracted before indexing Variables.
                var idx = VariableDir == GridQuestionVariableDirection.Rows?lRowIdx-1:lColIdx-1;
                if (Variables[idx].VariableType == GridVariableInputType.Select)
                {
					GridVariableSelect oSel = (GridVariableSelect)Variables[idx];
                    if (oSel.SelectType == SelectQuestionInputType.COMBO)
                    {
                        sb = oSel.ComboList;
					}
                    else
                    {
						sb = "";
					}
				}
                else
                {
                    sb = "";
				}
			}
            else if (lRowIdx == -1 && lColIdx == -1)
            {
                //if question name match, return the list of the variable direction
                sb = VariableDir == GridQuestionVariableDirection.Rows ? RowListName : ColListName;
            }
            return sb;
		}

        /// <summary>
        /// Yields the row and column list names, even when empty, then the combo list of each COMBO
        /// Select or Ranking variable; names can repeat.
        /// </summary>
        public IEnumerable<string> GetUsedLists()
        {
            yield return RowListName;
            yield return ColListName;
			for (int i = 0; i < Variables.Count; i++)
			{
				switch (Variables[i].VariableType)
				{
					case GridVariableInputType.Select:
						var sel = (GridVariableSelect)Variables[i];
						if (sel.SelectType == SelectQuestionInputType.COMBO)
						{
							yield return sel.ComboList;
						}
						break;
					case GridVariableInputType.Ranking:
						var rnk = (GridVariableRanking)Variables[i];
						if (rnk.RankType == RankingQuestionInputType.COMBO)
						{
							yield return rnk.ComboList;
						}
						break;
				}
			}
		}
		#endregion

		#region  ITwoDimensionalQuestion Members

		public DataCategory Category
		{
			get { return DataCategory.Grid; }
		}

		/// <summary>
		/// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
		/// </summary>
		public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns value labels for an export name, or null. Other-specify text fields get none.
		/// The row and column numbers come from the first _r and _c followed by digits, turned
		/// 0-based, -1 when absent; the variable is picked by the index on the variable axis.
		/// Example: Q1_r2_c3 gives rowIndex 1 and colIndex 2, so a Rows grid uses Variables[1].
		/// </summary>
		public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
		{
			if (exportName.EndsWith("_other"))
				return null;
			List<ExportSymbol.ValueLabel> oLabels = null;
			PredefinedList oPredefined;
			IGridVariable gridVariable = null;
			Func<string, string, int> getGridIndex = (strQuestionName, strDirection) =>
			{
				// strDirection is used as a regex pattern as given; _r and _c contain no special
				// characters.
				Regex floatMatcher = new Regex(strDirection + @"(\d+)");
				Match oMatch = floatMatcher.Match(strQuestionName);
				if (!oMatch.Success)
					return -1;
				return int.Parse(oMatch.Groups[1].Value);
			};

			// Special case when we need to Slice/Dice by research properties and column is selected
			int rowIndex = getGridIndex(exportName, "_r") - 1;
			int colIndex = getGridIndex(exportName, "_c") - 1;
			PredefinedList subPredefined = null;

			switch (this.VariableDir)
			{
				case GridQuestionVariableDirection.Rows:
					subPredefined = lighthouseProject.ListManager.GetParentListByNameOrDefault(ColListName);
					gridVariable = Variables[rowIndex];
					break;
				case GridQuestionVariableDirection.Columns:
					subPredefined = lighthouseProject.ListManager.GetParentListByNameOrDefault(RowListName);
					gridVariable = Variables[colIndex];
					break;
			}
			int subVariableCount = subPredefined != null ? subPredefined.Count : 0;

			switch (gridVariable.VariableType)
			{
				case GridVariableInputType.Select:
					{
						oLabels = new List<ExportSymbol.ValueLabel>();
						GridVariableSelect gridVariableSelect = (GridVariableSelect)gridVariable;
						switch (gridVariableSelect.SelectType)
						{
							// For check boxes, we only need to export ...
							case SelectQuestionInputType.CHECK:
								// With only one index present the name is the line's total
								// variable, labelled with the sub-variable items numbered from 1;
								// a cell name with both indexes is a 0/1 checkbox.
								if ((rowIndex < 0 && colIndex > -1) || (rowIndex > -1 && colIndex < 0))
								{
									for (int j = 0; j < subVariableCount; j++)
										oLabels.Add(new ExportSymbol.ValueLabel { Value = (j + 1), Label = subPredefined[j].GetInternalLabelOrDisplayText() });
								}
								else
								{
									oLabels.Add(new ExportSymbol.ValueLabel { Value = 0, Label = "Unchecked" });
									oLabels.Add(new ExportSymbol.ValueLabel { Value = 1, Label = "Checked" });
								}

								break;
							// Combo and radio labels number the items from 1 in list order, taken
							// from the combo list or the sub-variable list respectively.
							case SelectQuestionInputType.COMBO:
								oPredefined = lighthouseProject.ListManager.GetParentListByNameOrDefault(gridVariableSelect.ComboList);
								oLabels.AddRange(oPredefined.Select((t, k) => new ExportSymbol.ValueLabel { Value = k + 1, Label = t.GetInternalLabelOrDisplayText() }));
								break;
							case SelectQuestionInputType.RADIO:
								oLabels.AddRange(subPredefined.Select((t, k) => new ExportSymbol.ValueLabel { Value = k + 1, Label = t.GetInternalLabelOrDisplayText() }));
								break;
							default:
								oLabels = null;
								break;
						}
						break;
					}
				// Only combo rankings get labels; other ranking modes, and variable types without
				// a case here, return null.
				case GridVariableInputType.Ranking:
					oLabels = new List<ExportSymbol.ValueLabel>();
					GridVariableRanking gridRanking = (GridVariableRanking)gridVariable;
					if (gridRanking.RankType == RankingQuestionInputType.COMBO)
					{
						oPredefined = lighthouseProject.ListManager.GetParentListByNameOrDefault(gridRanking.ComboList);
						oLabels.AddRange(oPredefined.Select((t, k) => new ExportSymbol.ValueLabel { Value = k + 1, Label = t.GetInternalLabelOrDisplayText() }));
					}
					else
					{
						oLabels = null;
					}
					break;
			}

			return oLabels;
		}

		/// <summary>
		/// Parses Name, Name_rN, Name_rN_cM or Name_cN, setting the numbers as written, 1-based,
		/// and -1 for absent parts. Returns false when the text before the first underscore is not
		/// Name, when the letter after it is neither r nor c, or when an index is not numeric.
		/// Example for Name Q1: Q1_r2_c3 gives 2 and 3, Q1_c4 gives -1 and 4, and Q1 alone gives
		/// -1, -1 and true.
		/// </summary>
		private bool ParseGridSymbol(string strQuestName, out int lRowIdx, out int lColIdx)
		{
			var k = 0;
			int lPos;

			lRowIdx = -1;
			lColIdx = -1;
			lPos = strQuestName.IndexOf('_', k);

			if (lPos < 0)
				return (strQuestName == Name);

			if (strQuestName.Substring(0, lPos) != Name)
				return false;

			k = lPos + 1;
			if (strQuestName[k].ToString() == "r")
			{
				k += 1;
				lPos = strQuestName.IndexOf('_', k);
				if (lPos > 0)
				{
					lPos -= k;
					// An underscore right after the r, as in Q1_r_c3, means an empty row index and
					// fails.
					if (lPos == 0)
						return false;
					string indexText = strQuestName.Substring(k, lPos);
					// Non-numeric index text is rejected before int.Parse is reached.
					if (!global::BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(indexText, false))
						return false;
					lRowIdx = int.Parse(indexText);
					k = k + lPos + 1;
					// After a row index only a c part may follow.
					if (strQuestName[k].ToString() != "c")
						return false;
					k += 1;
					indexText = strQuestName.Substring(k);
					if (!global::BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(indexText, false))
						return false;
					lColIdx = int.Parse(indexText);
				}
				else
				{
					string indexText = strQuestName.Substring(k);
					if (!global::BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(indexText, false))
						return false;
					lRowIdx = int.Parse(indexText);
				}
			}
			else if (strQuestName[k].ToString() == "c")
			{
				k += 1;
				string indexText = strQuestName.Substring(k);
				if (!global::BRASATEC.ZaldeVia.Modules.NumericHelpers.IsDouble(indexText, false))
					return false;
				lColIdx = int.Parse(indexText);
			}
			else
				return false;

			return true;
		}
	}
}

#endregion
