/*
 * Models a semantic differential question, where each item of a left-side list is paired with the
 * item at the same position in a right-side list and rated on a scale. The scale comes either from
 * an anchor-text list or from two custom endpoint expressions. The class holds all settings as
 * properties and turns them into several outputs: the project's line-based text format (Save/Load,
 * versioned), clipboard XML, Qst dictionaries for survey generation, printed study documentation
 * and verification errors. LoadUploadSymbols creates one upload symbol per left-list item, named
 * Name_1 to Name_n, and attaches a deferred export-symbol builder with its argument array.
 * ProcessMessage refuses list edits and deletions that would affect the lists this question uses
 * and follows list renames and deletions; the skip list then gets the same message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

// ReSharper disable StringLiteralTypo. - Lots of string literals here that are element and attribute names.
namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Lists, formats and scale settings are exposed through IQListQuestion properties; list
	/// references are stored by name and resolved through the project's ListManager each time they
	/// are needed.
	/// </summary>
	public class SemanticDiffQuestion : IQListQuestion, IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener,
		IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
	{
		/// <summary>
		/// Backing field for Skips; GetStudyNodeChildren enumerates it directly, without the
		/// SetSkipsFrom call made by the Skips getter.
		/// </summary>
		private SkipList _skipList;

		/// <summary>
		/// Creates every owned sub-object (print settings, skip list and the FormattedText
		/// instances), because Load, SetElement and Clone fill or copy these objects rather than
		/// replacing them. Defaults: anchor text shown, response required, slider response format
		/// with the default handle position, and JavaScript set to run after other verification.
		/// </summary>
		public SemanticDiffQuestion()
		{
			Name = string.Empty;
			QstOffset = 0;
			QuestionPS = new PrintSettings();
			Skips = new SkipList();
			Header1Text = new FormattedText("");
			Header2Text = new FormattedText("");
			FooterText = new FormattedText("");
			LeftSideList = string.Empty;
			RightSideList = string.Empty;
			LeftSideFormat = new FormattedText("");
			RightSideFormat = new FormattedText("");
			DisplayAnchorText = true;
			AnchorTextList = string.Empty;
			AnchorTextFormat = new FormattedText("");
			CustomScalePointValues = false;
			LeftSideScalePointValue = string.Empty;
			RightSideScalePointValue = string.Empty;
			RequireResponse = true;
			RandomizeRowListItems = false;
			RandomizeColumnLists = false;
			RandomizeColumnListItems = false;
			QuestWidth = string.Empty;
			LeftRightColWidth = string.Empty;
			CellBorder = string.Empty;
			CellPadding = string.Empty;
			AltColor1 = string.Empty;
			AltColor2 = string.Empty;
			Slider = true;
			SliderHandleStartPosition = SemanticDifferentialStartPosition.Default;
			CustomSliderHandleStartPosition = string.Empty;
			SliderHandleColor = string.Empty;
			SliderBarColor = string.Empty;
			SliderHandleGraphic = string.Empty;
			ErrorString = string.Empty;
			HtmlHead = string.Empty;
			CallJavaScript = false;
			JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
			JavaScript = string.Empty;
		}

		#region IQuestion

		/// <summary>
		/// The type is fixed for this class, so the setter always throws.
		/// </summary>
		public QuestionType QuestionType { get { return QuestionType.SemanticDifferential; } set { throw new NotSupportedException(); } }
		public bool IsClipboardable { get { return true; } }
		public string Name { get; set; }

		/// <summary>
		/// Each read passes the current Name to the skip list through SetSkipsFrom before returning
		/// it, so code that reads Skips after a rename never gets the list without that call having
		/// been made with the latest Name.
		/// </summary>
		public SkipList Skips
		{
			get
			{
				_skipList.SetSkipsFrom(Name);
				return _skipList;
			}

			set { _skipList = value; }
		}

		/// <summary>
		/// Counts each side as its resolved list's item count plus its other-specify indexes, and
		/// returns the larger side; a list that cannot be resolved counts as 0. Example: a left
		/// list of 5 items with 1 other-specify index gives 6, a right list of 5 gives 5, so the
		/// result is 6.
		/// </summary>
		public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
		{
			var queryByNameResult = lighthouseProject.ListManager.GetParentListByNameOrDefault(LeftSideList);
			var countLeft = 0;
			if (queryByNameResult != null)
			{
				countLeft = queryByNameResult.Count;
				countLeft += queryByNameResult.OtherSpecifyIndexes.Count();
			}
			queryByNameResult = lighthouseProject.ListManager.GetParentListByNameOrDefault(RightSideList);
			var countRight = 0;
			if (queryByNameResult != null)
			{
				countRight = queryByNameResult.Count;
				countRight += queryByNameResult.OtherSpecifyIndexes.Count();
			}
			return Math.Max(countLeft, countRight);
		}

		/// <summary>
		/// Lazily yields one name per item of the resolved left-side list (Name_1 to Name_n). The
		/// right and anchor lists are not consulted, and nothing is yielded when the left list
		/// cannot be found. The naming must stay in step with AddVariablesToSymbolTable and
		/// LoadUploadSymbols.
		/// </summary>
		public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
		{
			var queryByNameResult = lighthouseProject.ListManager.GetParentListByNameOrDefault(LeftSideList);
			if (queryByNameResult != null)
			{
				for (var i = 0; i < queryByNameResult.Count; i++)
				{
					yield return $"{Name}_{i + 1}";
				}
			}
		}

		/// <summary>
		/// Declares the same Name_1 to Name_n variables that GetVariableSymbolNames yields, one per
		/// left-list item, with CalvaVelType.Numeric and CalvaVelType.String passed as the types.
		/// </summary>
		public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
		{
			var queryByNameResult = lighthouseProject.ListManager.GetParentListByNameOrDefault(LeftSideList);
			if (queryByNameResult != null)
			{
				for (var i = 0; i < queryByNameResult.Count; i++)
				{
					symbolTable.AddVariableDeclaration($"{Name}_{i + 1}", CalvaVelType.Numeric, CalvaVelType.String);
				}
			}
		}

		/// <summary>
		/// Adds one integer upload symbol per left-list item to oSymbolTable. The anchor list is
		/// resolved only when custom scale values are off; otherwise oScalePointList stays null,
		/// which also switches off value labels and scale recoding in the export builder below.
		/// </summary>
		public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, string strLoopSuffix = "")
		{
			var oResponseList = lighthouseProject.ListManager.GetParentListByNameOrDefault(LeftSideList);
			var oRightList = lighthouseProject.ListManager.GetParentListByNameOrDefault(RightSideList);
			PredefinedList oScalePointList = null;
			if (!CustomScalePointValues)
			{
				oScalePointList = lighthouseProject.ListManager.GetParentListByNameOrDefault(AnchorTextList);
			}

			#region Local Methods

			// Builds "<symbol> - " and then appends, according to the job's label-source flags,
			// Header 1 text, Header 2 text and the additional text, stripping HTML when the job
			// asks for it. Example: symbol Q1_2, flags Header1 and Additional, Header 1 "Rate",
			// additional "(Cold)(Hot)" gives "Q1_2 - Rate (Cold)(Hot)".
			string CreateDisplayLabel(string strSymbolPrefix, ICreateExportSymbols oJob,
				string strAdditionalText = "")
			{
				var strLabelPrefix = strSymbolPrefix + " - ";
				if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
				{
					strLabelPrefix += Header1Text.Text + " ";
				}
				if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
				{
					strLabelPrefix += Header2Text.Text + " ";
				}
				if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
				{
					strLabelPrefix += strAdditionalText;
				}
				if (oJob.StripHtmlFromLabels)
				{
					strLabelPrefix = strLabelPrefix.StripHtml();
				}

				return strLabelPrefix;
			}

			// Export builder stored on each upload symbol and called later. It unpacks oValues by
			// position (name, index, left list, right list, scale list, loop suffix), so it must
			// match the array assembled in the loop below. It returns a list holding exactly one
			// export symbol.
			IList<ExportSymbol> oCreateExportSymbols(ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
			{
				// declare return list
				var colExpSymbols = new List<ExportSymbol>();

				var strSymbolName = (string)oValues[0];
				var nCounter = (int)oValues[1];
				var oResponseList = (PredefinedList)oValues[2];
				var oRightList = (PredefinedList)oValues[3];
				var oSPList = (PredefinedList)oValues[4];
				var strLoopSuffix = (string)oValues[5];

				var oNewExportSymbol = new ExportSymbol() { ExportType = ExportFieldType.Numeric };
				// nSymbOffset is only used when a recode map is given. In that case the left-list
				// index is recoded, and the export name becomes Name_<recoded value> plus the
				// recoded loop suffix. Without a recode map, the upload symbol's own name is kept.
				var nSymbOffset = nCounter + 1;

				if (oRecodeMap != null)
				{
					nSymbOffset =
						oRecodeMap.GetRecodeValue(oResponseList, this.Name, nCounter).RecodeValue;
					var strNewLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopSuffix);
					oNewExportSymbol.Name = Name + "_" + nSymbOffset + strNewLoopSuffix;
					// Returns the exported text and a null flag; a null or empty stored response
					// gives ("", true). When a scale list exists, the stored value is read as a
					// 1-based scale position and replaced by its recode value. Example: stored "3"
					// looks up the recode of scale item index 2.
					oNewExportSymbol.DataCallback = oRespRec =>
					{
						var strValue = "";
						var bIsNull = false;
						if (!oRespRec.IsNull(strSymbolName) && (oRespRec[strSymbolName].ToString() != ""))
						{
							strValue = oRespRec.GetExportValue(strSymbolName);
							if (oSPList != null)
							{
								strValue =
									oRecodeMap.GetRecodeValue(oSPList, this.Name, int.Parse(strValue) - 1)
										.RecodeValue.ToString();
							}
						}
						else
						{
							bIsNull = true;
						}

						return Tuple.Create(strValue, bIsNull);
					};
				}
				else
				{
					oNewExportSymbol.Name = strSymbolName;
				}
				// With fixed widths, the width is the number of digits in the scale count when the
				// value is not recoded (an 11-point scale gives 2). It is 9 when a recode map is
				// in use or there is no scale list.
				if (oJob.FixedWidths)
				{
					oNewExportSymbol.Width = (oRecodeMap == null && oSPList != null)
						? oSPList.Count.ToString().Length
						: 9;
				}
				var strAdditionalText = "";
				// Pairs the left and right labels at the same position into the additional label
				// text. The right list is indexed with the left-list counter, which relies on the
				// equal item counts that StudyVerify requires.
				if (oRightList != null)
				{
					strAdditionalText = "(" + oResponseList[nCounter].GetInternalLabelOrDisplayText() + ")(" +
					                    oRightList[nCounter].GetInternalLabelOrDisplayText() + ")";
				}
				oNewExportSymbol.VariableLabel = CreateDisplayLabel(oNewExportSymbol.Name, oJob, strAdditionalText);
				// Tags the export symbol with the upload symbol name, which is also the key the
				// data callback reads from each response record.
				oNewExportSymbol.DataTags.Add(strSymbolName);

				if (oSPList != null)
				{
					if (oSPList.Count > 0)
					{
						// The SortedDictionary is keyed by value, so the value labels come out in
						// ascending value order. With a recode map, several scale items that
						// recode to the same value share one entry, and their labels are joined
						// with "; ". Example: items 1 and 2 both recoded to 1 give the label "A;
						// B".
						var oValueLabels = new SortedDictionary<int, ExportSymbol.ValueLabel>();
						for (int q = 0; q < oSPList.Count; q++)
						{
							if (oRecodeMap != null)
							{
								var iRecodeValue = oRecodeMap.GetRecodeValue(oSPList, this.Name, q).RecodeValue;
								if (oValueLabels.ContainsKey(iRecodeValue))
								{
									var oValueLabel = oValueLabels[iRecodeValue];
									oValueLabel.Label += "; " +
									                     oSPList[q].GetInternalLabelOrDisplayText()
										                     .StripHtml(oJob.StripHtmlFromLabels);
								}
								else
								{
									oValueLabels[iRecodeValue] = new ExportSymbol.ValueLabel
									{
										Value = iRecodeValue,
										Label = oSPList[q].GetInternalLabelOrDisplayText()
											.StripHtml(oJob.StripHtmlFromLabels)
									};
								}
							}
							else
							{
								// Without recoding, the value labels are the 1-based scale
								// positions (item q gets value q + 1), matching the 1..count range
								// of the RangeVerifier below.
								oValueLabels[q] = new ExportSymbol.ValueLabel
								{
									Value = q + 1,
									Label = oSPList[q].GetInternalLabelOrDisplayText()
										.StripHtml(oJob.StripHtmlFromLabels)
								};
							}
						}
						oNewExportSymbol.ValueLabels = oValueLabels.Values.ToList();
					}
				}
				colExpSymbols.Add(oNewExportSymbol);

				return colExpSymbols;
			}

			#endregion

			// Null-conditional count: when the left list cannot be resolved, the comparison with a
			// null count is false, so no upload symbols are added.
			for (var nCounter = 0; nCounter < oResponseList?.Count; nCounter++)
			{
				FieldVerifier oFieldVerifier;
				// Custom scale values are bounded by the two script expressions through a
				// ScriptRangeVerifier. Otherwise the valid range is 1 to the anchor-list count, or
				// 1 to 1 when that list is missing.
				if (CustomScalePointValues)
				{
					oFieldVerifier = new ScriptRangeVerifier
					{
						FieldType = QuestionType.SemanticDifferential.ToDescription(),
						Min = LeftSideScalePointValue,
						Max = RightSideScalePointValue
					};
				}
				else
				{
					var iScalePointListLength = 1;
					if (oScalePointList != null)
					{
						iScalePointListLength = oScalePointList.Count;
					}
					oFieldVerifier = new RangeVerifier<long>
					{
						FieldType = QuestionType.SemanticDifferential.ToDescription(),
						Min = 1,
						Max = iScalePointListLength
					};
				}

				// The upload name uses the 1-based item position plus the caller's loop suffix,
				// for example Name_3 for the third left item with no suffix. The symbol is marked
				// generatable and owned by this question.
				var oNewUploadSymbol = new UploadSymbol
				{
					SymbolUse = enumType,
					Name = this.Name + "_" + (nCounter + 1) + strLoopSuffix,
					UploadType = "int",
					IsGeneratable = true,
					Verifier = oFieldVerifier,
					Owner = this
				};

				progress?.Report(new Shared.Progress.Abstractions.ProgressUpdate(0,
					$"Loading upload symbol {oNewUploadSymbol.Name}"));

				// need to do this at the same time so we don't rely on ordering or types of objects for ToExportSymbol, we want to be very specific here
				oNewUploadSymbol.ToExportSymbolArgs = [
					oNewUploadSymbol.Name,
					nCounter,
					oResponseList,
					oRightList,
					oScalePointList,
					strLoopSuffix
				];
				// The local function captures lighthouseProject and this question, so later export
				// runs use this question's Name and headers at the time they are called, together
				// with the list objects captured in the argument array.
				oNewUploadSymbol.ToExportSymbols = oCreateExportSymbols;
				oSymbolTable.Add(oNewUploadSymbol);
			}
		}

		/// <summary>
		/// This question manages no names beyond Name, so both lists are left unchanged.
		/// </summary>
		public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
		{
		}

		/// <summary>
		/// There are no additional names, so there is nothing to rename.
		/// </summary>
		public void RenameAdditionalNames(Hashtable oNames)
		{
		}

		/// <summary>
		/// Appends all findings to errorQueryResults and returns nothing. Every message starts with
		/// "Question '&lt;Name&gt;' - " followed by the setting it concerns. The checks cover
		/// headers, footer, list presence and shape, scale values, slider options, skips and script
		/// fields.
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page,
			ErrorQueryResultList errorQueryResults)
		{
			var oPreMessage = "Question '" + Name + "' - ";

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, $"{oPreMessage}Header 1 - ",
				true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, $"{oPreMessage}Header 2 - ",
				true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, $"{oPreMessage}Footer - ",
				true));
			var oListManager = lighthouseProject.ListManager;
			// List presence is checked with an exact, case-sensitive name match on the
			// ListManager's own lists. The count comparison further down instead uses
			// GetParentListByNameOrDefault.
			var oLeftList = oListManager.FirstOrDefault(x => x.Name == LeftSideList);
			if (oLeftList != null)
			{
				errorQueryResults.AddRange(oLeftList.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));
			}
			else
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
					$"{oPreMessage}Left-Side List - A list must be specified."));
			}
			var oRightList = oListManager.FirstOrDefault(x => x.Name == RightSideList);
			if (oRightList != null)
			{
				errorQueryResults.AddRange(oRightList.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));
			}
			else
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
					$"{oPreMessage}Right-Side List - A list must be specified."));
			}

			if (oLeftList != null && oRightList != null)
			{
				// Only one side may be a constructed list; GetQstObject uses the constructed side
				// as the driver list.
				if (oLeftList.ListType == QListType.Constructed && oRightList.ListType == QListType.Constructed)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
						oPreMessage +
						"Response Options - Either the left-side list or the right-side list may be a constructed list, but not both."));
				}
			}

			// Compares the item counts of the lists returned by GetParentListByNameOrDefault (the
			// message calls them the parent lists). The export label pairing in LoadUploadSymbols
			// indexes both sides with the same counter, so it relies on these counts matching.
			var s1 = oListManager.GetParentListByNameOrDefault(LeftSideList);
			var s2 = oListManager.GetParentListByNameOrDefault(RightSideList);
			if (s1 != null && s2 != null)
			{
				if (s1.Count != s2.Count)
				{
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
						oPreMessage +
						"Response Options - The number of items in the left-side list (or parent list) and right-side list (or parent list) must be equal."));
				}
			}
			// The anchor list is required only while anchor text is displayed.
			if (DisplayAnchorText && oListManager.FirstOrDefault(x => x.Name == AnchorTextList) == null)
			{
				errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
					$"{oPreMessage}Anchor Text List - A list must be specified."));
			}
			if (CustomScalePointValues)
			{
				errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(LeftSideScalePointValue,
					$"{oPreMessage}Left-Side Custom Scale Point Value - ", true));
				errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(RightSideScalePointValue,
					$"{oPreMessage}Right-Side Custom Scale Point Value - ", true));
			}

			// Accepts only plain integers, negative ones included; scripts, decimals and empty
			// text fail. A custom start position written as an expression is still checked by
			// VerifyNumericExpression, but the range check below runs only when it is a literal
			// integer.
			var oVerifierUtility = new NumericValidator
			{
				AllowDecimal = false,
				AllowEmpty = false,
				AllowScript = false,
				AllowNegative = true
			};
			if (Slider)
			{
				if (SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
				{
					errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(
						CustomSliderHandleStartPosition,
						$"{oPreMessage}Custom Handle Start Position - ", true));
					oVerifierUtility.Text = CustomSliderHandleStartPosition;
					if (oVerifierUtility.Verify())
					{
						var iCustomSliderHandleStartPosition = Convert.ToInt32(oVerifierUtility.Text);
						if (CustomScalePointValues)
						{
							oVerifierUtility.Text = LeftSideScalePointValue;
							if (oVerifierUtility.Verify())
							{
								var iLeft = Convert.ToInt32(oVerifierUtility.Text);
								oVerifierUtility.Text = RightSideScalePointValue;
								if (oVerifierUtility.Verify())
								{
									var iRight = Convert.ToInt32(oVerifierUtility.Text);
									// The endpoints are ordered before the range test, so the
									// check works whichever side holds the larger value. Example:
									// left 10, right 1 gives the range 1..10, so a start position
									// of 12 is reported.
									if (iLeft > iRight)
									{
										var temp = iLeft;
										iLeft = iRight;
										iRight = temp;
									}
									if (iCustomSliderHandleStartPosition < iLeft ||
									    iCustomSliderHandleStartPosition > iRight)
									{
										errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
											$"{oPreMessage}Custom Handle Start Position - " +
											string.Format(
												"The value must be between {0} and {1} (the range of Custom Saved Values).",
												iLeft, iRight)));
									}
								}
							}
						}
						else
						{
							// With anchor-list scale values, the start position must fall between
							// 1 and the anchor-list count. The check is skipped when that list is
							// missing or empty.
							var queryByNameResult = oListManager.GetParentListByNameOrDefault(AnchorTextList);
							if (queryByNameResult is { Count: > 0 })
							{
								if (iCustomSliderHandleStartPosition < 1 ||
								    iCustomSliderHandleStartPosition > queryByNameResult.Count)
								{
									errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
										$"{oPreMessage}Custom Handle Start Position - " +
										string.Format(
											"The value must be between {0} and {1} (the range of Scale Anchor Text List Values).",
											1, queryByNameResult.Count)));
								}
							}
						}
					}
				}

				// The handle graphic is verified whenever the slider format is on, whatever the
				// start position.
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(SliderHandleGraphic,
					$"{oPreMessage}Handle Graphic - ", true));
			}

			// Sets the skip name explicitly before verifying the skips, so the skip messages use
			// the current Name.
			Skips.SetSkipsFrom(Name);
			Skips.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, oPreMessage);

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, $"{oPreMessage}HTML <head> Tag - ",
				true));
			if (CallJavaScript)
			{
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, $"{oPreMessage}JavaScript - ",
					true));
			}

			errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, $"{oPreMessage}Error Text - ", true));
		}

		public bool HasQstObject { get { return true; } }
		public int QstOffset { get; set; }

		/// <summary>
		/// Builds the "SemanticDiff" dictionary used for survey generation. The left list drives by
		/// default; when the right-side list is constructed, the two swap roles and
		/// driver_list_position becomes "right". RightSideList is expected to name an existing list
		/// here, since its ListType is read without a null check.
		/// </summary>
		public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
		{
			var oListManager = lighthouseProject.ListManager;
			var oQstItemDictionary = new QstItemDictionary("SemanticDiff", true);

			var listName = LeftSideList;
			var mirrorList = RightSideList;
			var driverListPosition = "left";
			var queryByNameResult = oListManager.FirstOrDefault(x => x.Name == RightSideList);
			if (queryByNameResult.ListType == QListType.Constructed)
			{
				listName = RightSideList;
				mirrorList = LeftSideList;
				driverListPosition = "right";
			}
			oQstItemDictionary.Add("list_name", new QstString(listName));
			oQstItemDictionary.Add("mirror_list", new QstString(mirrorList));
			oQstItemDictionary.Add("driver_list_position", new QstString(driverListPosition));

			// The response type is "radio" unless the slider format is on.
			var sType = "radio";
			if (Slider)
			{
				sType = "slider";
			}
			oQstItemDictionary.Add("type", new QstString(sType));

			// Custom endpoints are stored as script expressions and converted to embedded Perl
			// with the authoring symbol table.
			if (CustomScalePointValues)
			{
				oQstItemDictionary.Add("left_value",
					new QstString(ScriptMethods.ScriptToEmbeddedPerl(LeftSideScalePointValue,
						lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
						lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				oQstItemDictionary.Add("right_value",
					new QstString(ScriptMethods.ScriptToEmbeddedPerl(RightSideScalePointValue,
						lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
						lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			if (DisplayAnchorText)
			{
				oQstItemDictionary.Add("anchor_list", new QstString(AnchorTextList));
			}

			if (Slider)
			{
				var oSliderGroup = new QstItemDictionary("Slider", true);
				// handle_position is omitted for the Default start position. Only Custom adds the
				// converted start-position expression.
				if (SliderHandleStartPosition != SemanticDifferentialStartPosition.Default)
				{
					oSliderGroup.Add("handle_position",
						new QstString(SliderHandleStartPosition.ToDescription().ToLower()));
				}
				if (SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
				{
					oSliderGroup.Add("handle_custom_position",
						new QstString(ScriptMethods.ScriptToEmbeddedPerl(CustomSliderHandleStartPosition,
							lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
							lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				}
				oSliderGroup.Add("handle_color", QstItemExtensions.GetNewColor(SliderHandleColor));
				if (SliderHandleGraphic != "")
				{
					oSliderGroup.Add("handle_graphic",
						new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(SliderHandleGraphic,
							lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
							lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				}
				oSliderGroup.Add("bar_color", QstItemExtensions.GetNewColor(SliderBarColor));
				oQstItemDictionary.Add("slider_options", oSliderGroup);
			}

			if (RandomizeColumnLists)
			{
				// Boolean options are written as QstInteger(1, -1) and only when set; when an
				// option is off, its key is absent.
				oQstItemDictionary.Add("rand_flip_sides", new QstInteger(1, -1));
			}

			if (RandomizeColumnListItems)
			{
				oQstItemDictionary.Add("rand_flip_items", new QstInteger(1, -1));
			}

			// Layout strings are emitted only when non-empty, so an empty value leaves the
			// generator's default in place.
			if (QuestWidth != "")
			{
				oQstItemDictionary.Add("quest_width", new QstString(QuestWidth));
			}
			if (LeftRightColWidth != "")
			{
				oQstItemDictionary.Add("label_width", new QstString(LeftRightColWidth));
			}
			if (CellBorder != "")
			{
				oQstItemDictionary.Add("border", new QstString(CellBorder));
			}
			if (CellPadding != "")
			{
				oQstItemDictionary.Add("cellpadding", new QstString(CellPadding));
			}

			if (CallJavaScript)
			{
				var oJsOptions = new QstItemDictionary("Jscript", true)
				{
					{"call_order", new QstString(JavaScriptCallOrder.ToDescription())},
					{
						"code",
						new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript,
							lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
							lighthouseProject.CalvaVelManager.AuthoringConfiguration))
					}
				};
				oQstItemDictionary.Add("js_custom", oJsOptions);
			}

			if (HtmlHead != "")
			{
				oQstItemDictionary.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead,
					lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
					lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			if (RequireResponse)
			{
				oQstItemDictionary.Add("required", new QstInteger(1, -1));
			}

			// Row randomization is emitted only when both the left and the right list are
			// predefined lists; it is dropped silently when either is constructed or missing.
			if (RandomizeRowListItems)
			{
				queryByNameResult = oListManager.FirstOrDefault(x => x.Name == LeftSideList);
				if (queryByNameResult?.ListType == QListType.Predefined)
				{
					queryByNameResult = oListManager.FirstOrDefault(x => x.Name == RightSideList);
					if (queryByNameResult?.ListType == QListType.Predefined)
					{
						oQstItemDictionary.Add("rand_resp_opts", new QstInteger(1, -1));
					}
				}
			}

			if (ErrorString != "")
			{
				oQstItemDictionary.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString,
					lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
					lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			// Label formats, alternating colors, headers and footer are always added, even when
			// their text is empty.
			oQstItemDictionary.Add("anchor_labels_format", AnchorTextFormat.GetQstObjectPostFormat());
			oQstItemDictionary.Add("left_labels_format", LeftSideFormat.GetQstObjectPostFormat());
			oQstItemDictionary.Add("right_labels_format", RightSideFormat.GetQstObjectPostFormat());

			oQstItemDictionary.Add("alt_colors", QstItemExtensions.GetNewAltColors(AltColor1, AltColor2));
			oQstItemDictionary.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			oQstItemDictionary.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
			oQstItemDictionary.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

			return oQstItemDictionary;
		}

		/// <summary>
		/// Builds this question's entry in a page list, looked up by Name through the global quest
		/// name table. The pre-skip and post-skip groups are added only when they have entries; the
		/// oPreSkips variable is reused to hold the post-skips.
		/// </summary>
		public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
		{
			var oQstNamedItemDictionary = new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}");
			oQstNamedItemDictionary.Add("name", new QstString(Name));
			oQstNamedItemDictionary.Add("type", new QstInteger((int) QuestionType.SemanticDifferential.ToQstType(), -1));
			oQstNamedItemDictionary.Add("offset", new QstOffset(QstOffset));
			var oPreSkips = Skips.GetSkips(SkipType.PRE_SKIP);
			if (oPreSkips.Count > 0)
			{
				oQstNamedItemDictionary.Add("pre_skip", oPreSkips.GetQstObject(scriptManager));
			}
			oPreSkips = Skips.GetSkips(SkipType.POST_SKIP);
			if (oPreSkips.Count > 0)
			{
				oQstNamedItemDictionary.Add("post_skip", oPreSkips.GetQstObject(scriptManager));
			}
			return oQstNamedItemDictionary;
		}

		/// <summary>
		/// The symbol is ignored: every variable of this question uses the anchor list's labels, or
		/// none when anchor text is hidden.
		/// </summary>
		public string GetListName(ILighthouseProject lighthouseProject, string symbol)
		{
			return DisplayAnchorText ? AnchorTextList : null;
		}

		/// <summary>
		/// Lazily yields the referenced list names, the anchor list only while it is shown. A name
		/// can be empty after HandleDeleteList has cleared it.
		/// </summary>
		public IEnumerable<string> GetUsedLists()
		{
			yield return LeftSideList;
			yield return RightSideList;
			if (DisplayAnchorText)
			{
				yield return AnchorTextList;
			}
		}
		#endregion

		#region IPrintSurvey

		/// <summary>
		/// Yields exactly one print-selection node, named after the question.
		/// </summary>
		public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
		{
			var checkTreeViewNode = QuestionPS.GetCheckTreeViewNode();
			checkTreeViewNode.Name = Name;
			yield return checkTreeViewNode;
		}

		/// <summary>
		/// Consumes the first node of the shared list and removes it, so a caller passing one list
		/// through many questions moves forward one node per question; the list must not be empty.
		/// Returns true only when the print settings report a change.
		/// </summary>
		public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
		{
			var bSavePaths = false;
			var treeViewNode = colTreeViewNodes[0];
			colTreeViewNodes.RemoveAt(0);
			if (QuestionPS.SetCheckTreeViewNode(treeViewNode))
			{
				bSavePaths = true;
			}
			return bSavePaths;
		}

		/// <summary>
		/// Prints when this question is selected for printing or when bForce is set. dependencies
		/// must hold the project under the type name of ILighthouseProject. Optional sections
		/// depend on the keys present in dictSettings.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			var lighthouseProject = (ILighthouseProject) dependencies[typeof(ILighthouseProject).Name];

			if (QuestionPS.Checked || bForce)
			{
				oFile.Header3("Question Name: " + Name);
				oFile.Label2("Type");
				oFile.WriteLine(QuestionType.SemanticDifferential.ToDescription());
				oFile.ShortSeparator();

				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
				{
					Skips.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
				}

				var bDisplayLabel = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
				// Each non-empty header is preceded either by its label or, when header labels are
				// off, by a blank line.
				if (Header1Text.Text != "")
				{
					if (bDisplayLabel)
					{
						oFile.Label1("Header 1");
					}
					else
					{
						oFile.WriteLine("");
					}
					oFile.WriteLine(Header1Text.Text);
				}
				if (Header2Text.Text != "")
				{
					if (bDisplayLabel)
					{
						oFile.Label1("Header 2");
					}
					else
					{
						oFile.WriteLine("");
					}
					oFile.WriteLine(Header2Text.Text);
				}

				oFile.Label1("Left-Side List");
				var queryByNameResult = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == LeftSideList);
				if (queryByNameResult == null)
				{
					oFile.ErrorText("Undefined");
					oFile.WriteLine("");
				}
				else
				{
					// The PS_LIST_QUESTION_VIEW key is added only for the duration of the nested
					// list print and removed right after. Hashtable.Add throws when the key
					// already exists, so each add must be paired with this removal.
					var oThisPrintSurvey = (IPrintSurvey)queryByNameResult;
					dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
					oThisPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
					dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
				}

				oFile.Label1("Right-Side List");
				queryByNameResult = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RightSideList);
				if (queryByNameResult == null)
				{
					oFile.ErrorText("Undefined");
					oFile.WriteLine("");
				}
				else
				{
					var oThisPrintSurvey = (IPrintSurvey)queryByNameResult;
					dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
					oThisPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
					dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
				}

				if (DisplayAnchorText)
				{
					oFile.Label1("Anchor Text");
					queryByNameResult = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == AnchorTextList);
					if (queryByNameResult == null)
					{
						oFile.ErrorText("Undefined");
						oFile.WriteLine("");
					}
					else
					{
						var oThisPrintSurvey = (IPrintSurvey)queryByNameResult;
						dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
						oThisPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
						dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
					}
				}

				oFile.Label1("Scale Point Values");
				if (CustomScalePointValues)
				{
					oFile.Label2("Custom Left-Side Value");
					oFile.BRASATECScript(LeftSideScalePointValue);
					oFile.WriteLine("");
					oFile.Label2("Custom Right-Side Value");
					oFile.BRASATECScript(RightSideScalePointValue);
					oFile.WriteLine("");
				}
				else
				{
					oFile.WriteLine("Use Anchor Text List Values as Scale Point Values");
				}

				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
				{
					oFile.Label1("Additional Settings");
					oFile.Label2("Require response to each row");
					oFile.WriteLine(RequireResponse ? "YES" : "NO");
					oFile.Label2("Row Randomization");
					oFile.WriteLine(RandomizeRowListItems
						? "YES"
						: "NO");
					// When both column options are set, list-level randomization is printed and
					// the item-level one is not shown.
					oFile.Label2("Column Randomization");
					if (RandomizeColumnLists)
					{
						oFile.WriteLine("Randomize the Left/Right Display of the Lists");
					}
					else if (RandomizeColumnListItems)
					{
						oFile.WriteLine("Randomize the Left/Right Display of the List Items");
					}
					else
					{
						oFile.WriteLine("None");
					}
					oFile.Label2("Response Format");
					oFile.WriteLine(Slider
						? "Slider"
						: "Radio Buttons");

					if (Slider)
					{
						oFile.Label2("Slider Handle Start Position");
						oFile.WriteLine(SliderHandleStartPosition.ToDescription());
						if (SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
						{
							oFile.Label2("Slider Handle Custom Start Position");
							oFile.BRASATECScript(CustomSliderHandleStartPosition);
						}
					}
				}

				if (FooterText.Text != "")
				{
					if (bDisplayLabel)
					{
						oFile.Label1("Footer");
					}
					else
					{
						oFile.WriteLine("");
					}
					oFile.WriteLine(FooterText.Text);
				}

				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
				{
					Skips.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
				}
				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorString != "")
				{
					oFile.Label1("Error Text");
					oFile.WriteLine(ErrorString);
				}
				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && HtmlHead != "")
				{
					oFile.Label1("HTML <head> Tag");
					oFile.WriteLine(HtmlHead);
				}
				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION))
				{
					if (CallJavaScript && JavaScript != "")
					{
						oFile.Label1("JavaScript Verification");
						oFile.Label2("Call Order");
						// Only BEFORE and AFTER produce text; any other call order prints just the
						// blank line and the code.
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

		#region IPersistProjectData

		/// <summary>
		/// Reads the class version line first. Versions below 2 need the reader to agree to
		/// convert; otherwise loading is cancelled. Fields are read in exactly the order Save
		/// writes them, into the sub-objects the constructor created.
		/// </summary>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var iCurrentLineClassVersion = reader.ReadLineInt32();
			if (iCurrentLineClassVersion < 2 && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (iCurrentLineClassVersion)
			{
				case 1:
					Name = reader.ReadLine();
					QuestionPS.Load(reader, projectConversion, dependencies);
					Skips.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					LeftSideList = reader.ReadLine();
					RightSideList = reader.ReadLine();
					LeftSideFormat.Load(reader, projectConversion, dependencies);
					RightSideFormat.Load(reader, projectConversion, dependencies);
					DisplayAnchorText = reader.ReadLineBoolean();
					AnchorTextList = reader.ReadLine();
					AnchorTextFormat.Load(reader, projectConversion, dependencies);
					CustomScalePointValues = reader.ReadLineBoolean();
					LeftSideScalePointValue = reader.ReadTextBlock();
					RightSideScalePointValue = reader.ReadTextBlock();
					RequireResponse = reader.ReadLineBoolean();
					RandomizeRowListItems = reader.ReadLineBoolean();
					RandomizeColumnLists = reader.ReadLineBoolean();
					RandomizeColumnListItems = reader.ReadLineBoolean();
					QuestWidth = reader.ReadLine();
					LeftRightColWidth = reader.ReadLine();
					CellBorder = reader.ReadLine();
					CellPadding = reader.ReadLine();
					AltColor1 = reader.ReadLine();
					AltColor2 = reader.ReadLine();
					Slider = reader.ReadLineBoolean();
					SliderHandleStartPosition = (SemanticDifferentialStartPosition) reader.ReadLineInt32();
					CustomSliderHandleStartPosition = reader.ReadTextBlock();
					SliderHandleColor = reader.ReadLine();
					SliderBarColor = reader.ReadLine();
					// Version 1 has an extra boolean after the bar color; it is read and discarded
					// so the following fields stay aligned.
					reader.ReadLineBoolean();
					SliderHandleGraphic = reader.ReadTextBlock();
					ErrorString = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					CallJavaScript = reader.ReadLineBoolean();
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader.ReadLineInt32();
					JavaScript = reader.ReadTextBlock();
					break;
				case 2:
					Name = reader.ReadLine();
					QuestionPS.Load(reader, projectConversion, dependencies);
					Skips.Load(reader, projectConversion, dependencies);
					Header1Text.Load(reader, projectConversion, dependencies);
					Header2Text.Load(reader, projectConversion, dependencies);
					FooterText.Load(reader, projectConversion, dependencies);
					LeftSideList = reader.ReadLine();
					RightSideList = reader.ReadLine();
					LeftSideFormat.Load(reader, projectConversion, dependencies);
					RightSideFormat.Load(reader, projectConversion, dependencies);
					DisplayAnchorText = reader.ReadLineBoolean();
					AnchorTextList = reader.ReadLine();
					AnchorTextFormat.Load(reader, projectConversion, dependencies);
					CustomScalePointValues = reader.ReadLineBoolean();
					LeftSideScalePointValue = reader.ReadTextBlock();
					RightSideScalePointValue = reader.ReadTextBlock();
					RequireResponse = reader.ReadLineBoolean();
					RandomizeRowListItems = reader.ReadLineBoolean();
					RandomizeColumnLists = reader.ReadLineBoolean();
					RandomizeColumnListItems = reader.ReadLineBoolean();
					QuestWidth = reader.ReadLine();
					LeftRightColWidth = reader.ReadLine();
					CellBorder = reader.ReadLine();
					CellPadding = reader.ReadLine();
					AltColor1 = reader.ReadLine();
					AltColor2 = reader.ReadLine();
					Slider = reader.ReadLineBoolean();
					SliderHandleStartPosition = (SemanticDifferentialStartPosition) reader.ReadLineInt32();
					CustomSliderHandleStartPosition = reader.ReadTextBlock();
					SliderHandleColor = reader.ReadLine();
					SliderBarColor = reader.ReadLine();
					SliderHandleGraphic = reader.ReadTextBlock();
					ErrorString = reader.ReadLine();
					HtmlHead = reader.ReadTextBlock();
					CallJavaScript = reader.ReadLineBoolean();
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader.ReadLineInt32();
					JavaScript = reader.ReadTextBlock();
					break;
				// Any version other than 1 or 2, including a newer one, stops the load with the
				// current reader line.
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// Must match the newest case in Load; a change to the Save layout needs a new version and
		/// a matching Load case.
		/// </summary>
		private const int CurrentFileVersion = 2;
		/// <summary>
		/// Writes the version, then every field in the order Load's version 2 case reads them.
		/// Fields that may span several lines use text blocks, the others single lines.
		/// </summary>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Name);
			QuestionPS.Save(writer, dependencies);
			Skips.Save(writer, dependencies);
			Header1Text.Save(writer, dependencies);
			Header2Text.Save(writer, dependencies);
			FooterText.Save(writer, dependencies);
			writer.WriteLine(LeftSideList);
			writer.WriteLine(RightSideList);
			LeftSideFormat.Save(writer, dependencies);
			RightSideFormat.Save(writer, dependencies);
			writer.WriteLine(DisplayAnchorText);
			writer.WriteLine(AnchorTextList);
			AnchorTextFormat.Save(writer, dependencies);
			writer.WriteLine(CustomScalePointValues);
			writer.WriteTextBlock(LeftSideScalePointValue);
			writer.WriteTextBlock(RightSideScalePointValue);
			writer.WriteLine(RequireResponse);
			writer.WriteLine(RandomizeRowListItems);
			writer.WriteLine(RandomizeColumnLists);
			writer.WriteLine(RandomizeColumnListItems);
			writer.WriteLine(QuestWidth);
			writer.WriteLine(LeftRightColWidth);
			writer.WriteLine(CellBorder);
			writer.WriteLine(CellPadding);
			writer.WriteLine(AltColor1);
			writer.WriteLine(AltColor2);
			writer.WriteLine(Slider);
			writer.WriteLine((int) SliderHandleStartPosition);
			writer.WriteTextBlock(CustomSliderHandleStartPosition);
			writer.WriteLine(SliderHandleColor);
			writer.WriteLine(SliderBarColor);
			writer.WriteTextBlock(SliderHandleGraphic);
			writer.WriteLine(ErrorString);
			writer.WriteTextBlock(HtmlHead);
			writer.WriteLine(CallJavaScript);
			writer.WriteLine((int) JavaScriptCallOrder);
			writer.WriteTextBlock(JavaScript);
		}
		#endregion

		#region IStudyNode
		/// <summary>
		/// The study-node children are the skip entries, enumerated from the backing field without
		/// refreshing their Name.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			foreach (var oSkip in _skipList)
			{
				yield return oSkip;
			}
		}
		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}
		#endregion

		#region ISupportSurveyPreviewMode
		/// <summary>
		/// Changes this instance in place: clears the error text, turns off JavaScript verification
		/// and removes all skips.
		/// </summary>
		public void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			ErrorString = string.Empty;
			CallJavaScript = false;
			Skips.Clear();
		}
		#endregion

		#region IQListQuestion

		public PrintSettings QuestionPS { get; set; }
		public FormattedText Header1Text { get; set; }
		public FormattedText Header2Text { get; set; }
		public FormattedText FooterText { get; set; }
		public string LeftSideList { get; set; }
		public string RightSideList { get; set; }
		public FormattedText LeftSideFormat { get; set; }
		public FormattedText RightSideFormat { get; set; }
		public bool DisplayAnchorText { get; set; }
		public string AnchorTextList { get; set; }
		public FormattedText AnchorTextFormat { get; set; }
		public bool CustomScalePointValues { get; set; }
		public string LeftSideScalePointValue { get; set; }
		public string RightSideScalePointValue { get; set; }
		public bool RequireResponse { get; set; }
		public bool RandomizeRowListItems { get; set; }
		public bool RandomizeColumnLists { get; set; }
		public bool RandomizeColumnListItems { get; set; }
		public string QuestWidth { get; set; }
		public string LeftRightColWidth { get; set; }
		public string CellBorder { get; set; }
		public string CellPadding { get; set; }
		public string AltColor1 { get; set; }
		public string AltColor2 { get; set; }
		public bool Slider { get; set; }
		public SemanticDifferentialStartPosition SliderHandleStartPosition { get; set; }
		public string CustomSliderHandleStartPosition { get; set; }
		public string SliderHandleColor { get; set; }
		public string SliderBarColor { get; set; }
		public string SliderHandleGraphic { get; set; }
		public string ErrorString { get; set; }
		public string HtmlHead { get; set; }
		public bool CallJavaScript { get; set; }
		public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }
		public string JavaScript { get; set; }
		#endregion

		#region ICloneable
		object ICloneable.Clone() { return Clone(); }
		/// <summary>
		/// Copies every setting into a new question. Print settings, skips and formatted texts are
		/// copied through their own Clone calls; the remaining properties are strings, booleans and
		/// enums, which are assigned directly. Reading Skips here passes the current Name to the
		/// skip list first.
		/// </summary>
		public IQuestion Clone()
		{
			return new SemanticDiffQuestion
			{
				Name = Name,
				QstOffset = QstOffset,
				QuestionPS = QuestionPS.Clone(),
				Skips = Skips.Clone(),
				Header1Text = Header1Text.Clone(),
				Header2Text = Header2Text.Clone(),
				FooterText = FooterText.Clone(),
				LeftSideList = LeftSideList,
				RightSideList = RightSideList,
				LeftSideFormat = LeftSideFormat.Clone(),
				RightSideFormat = RightSideFormat.Clone(),
				DisplayAnchorText = DisplayAnchorText,
				AnchorTextList = AnchorTextList,
				AnchorTextFormat = AnchorTextFormat.Clone(),
				CustomScalePointValues = CustomScalePointValues,
				LeftSideScalePointValue = LeftSideScalePointValue,
				RightSideScalePointValue = RightSideScalePointValue,
				RequireResponse = RequireResponse,
				RandomizeRowListItems = RandomizeRowListItems,
				RandomizeColumnLists = RandomizeColumnLists,
				RandomizeColumnListItems = RandomizeColumnListItems,
				QuestWidth = QuestWidth,
				LeftRightColWidth = LeftRightColWidth,
				CellBorder = CellBorder,
				CellPadding = CellPadding,
				AltColor1 = AltColor1,
				AltColor2 = AltColor2,
				Slider = Slider,
				SliderHandleStartPosition = SliderHandleStartPosition,
				CustomSliderHandleStartPosition = CustomSliderHandleStartPosition,
				SliderHandleColor = SliderHandleColor,
				SliderBarColor = SliderBarColor,
				SliderHandleGraphic = SliderHandleGraphic,
				ErrorString = ErrorString,
				HtmlHead = HtmlHead,
				CallJavaScript = CallJavaScript,
				JavaScriptCallOrder = JavaScriptCallOrder,
				JavaScript = JavaScript
			};
		}
		#endregion

		#region IMessageEventListener

		/// <summary>
		/// The Id is the type name, so all instances of this class report the same Id.
		/// </summary>
		string IMessageEventListener.Id
		{
			get { return GetType().Name; }
		}

		/// <summary>
		/// Handles list events. A response of "isused" with false refuses the change; renames and
		/// deletions update the stored list names instead. When no handler returns early, the skip
		/// list gets the message and its failure is returned; otherwise an empty response is
		/// returned.
		/// </summary>
		MessageEventResponse IMessageEventListener.ProcessMessage(
			IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
			var lighthouseProject = (ILighthouseProject) dependencies[typeof(ILighthouseProject).Name];

			// A list counts as used when ListManager.IsListOrIsParentList matches it against the
			// left list, the right list or, while anchor text is shown, the anchor list.
			bool IsListUsed(string listName)
			{
				if (lighthouseProject.ListManager.IsListOrIsParentList(listName, LeftSideList))
				{
					return true;
				}
				if (lighthouseProject.ListManager.IsListOrIsParentList(listName, RightSideList))
				{
					return true;
				}
				if (DisplayAnchorText)
				{
					if (lighthouseProject.ListManager.IsListOrIsParentList(listName, AnchorTextList))
					{
						return true;
					}
				}
				return false;
			}

			// Clears each reference that matches a deleted list, ignoring case, leaving an empty
			// name. The anchor reference is cleared only while anchor text is shown.
			void HandleDeleteList(string listName)
			{
				if (String.Compare(listName, LeftSideList, StringComparison.OrdinalIgnoreCase) == 0)
				{
					LeftSideList = string.Empty;
				}
				if (String.Compare(listName, RightSideList, StringComparison.OrdinalIgnoreCase) == 0)
				{
					RightSideList = string.Empty;
				}
				if (DisplayAnchorText)
				{
					if (String.Compare(listName, AnchorTextList, StringComparison.OrdinalIgnoreCase) == 0)
					{
						AnchorTextList = string.Empty;
					}
				}
			}

			if (messageEvent is ListItemsCanAddEvent)
			{
				var lstItemEvent = (ListItemsCanAddEvent) messageEvent;
				// Item-level changes are refused only when they come from another question; a
				// question with the same name (ignoring case) may change the items of its own
				// lists.
				if (String.Compare(lstItemEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0 &&
				    IsListUsed(lstItemEvent.ListName))
				{
					return new MessageEventResponse("isused", this, false);
				}
			}
			else if (messageEvent is ListItemsCanDeleteEvent)
			{
				var lstItemEvent = (ListItemsCanDeleteEvent) messageEvent;
				if (String.Compare(lstItemEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0 &&
				    IsListUsed(lstItemEvent.ListName))
				{
					return new MessageEventResponse("isused", this, false);
				}
			}
			else if (messageEvent is ListItemsCanMoveEvent)
			{
				var lstItemEvent = (ListItemsCanMoveEvent) messageEvent;
				if (String.Compare(lstItemEvent.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0 &&
				    IsListUsed(lstItemEvent.ListName))
				{
					return new MessageEventResponse("isused", this, false);
				}
			}
			else if (messageEvent is ListNameChangedEvent)
			{
				// A rename is followed on every matching reference; the anchor reference is
				// followed only while anchor text is shown.
				var lstItemEvent = (ListNameChangedEvent) messageEvent;
				if (String.Compare(lstItemEvent.OldListName, LeftSideList, StringComparison.OrdinalIgnoreCase) == 0)
				{
					LeftSideList = lstItemEvent.NewListName;
				}
				if (String.Compare(lstItemEvent.OldListName, RightSideList, StringComparison.OrdinalIgnoreCase) == 0)
				{
					RightSideList = lstItemEvent.NewListName;
				}
				if (DisplayAnchorText)
				{
					if (String.Compare(lstItemEvent.OldListName, AnchorTextList, StringComparison.OrdinalIgnoreCase) == 0)
					{
						AnchorTextList = lstItemEvent.NewListName;
					}
				}
			}
			else if (messageEvent is ListsCanDeleteEvent)
			{
				// Deleting a list is refused as soon as one of the names matches the left, right
				// or anchor list, ignoring case. Here the anchor list blocks deletion even when
				// anchor text is hidden.
				var lstItemEvent = (ListsCanDeleteEvent) messageEvent;
				foreach (var lst in lstItemEvent.Items)
				{
					if (string.Compare(lst, LeftSideList, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return new MessageEventResponse("isused", this, false);
					}

					if (string.Compare(lst, RightSideList, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return new MessageEventResponse("isused", this, false);
					}

					if (string.Compare(lst, AnchorTextList, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return new MessageEventResponse("isused", this, false);
					}
				}
			}
			else if (messageEvent is ListsDeletedEvent)
			{
				var delIndexesEvent = (ListsDeletedEvent) messageEvent;
				foreach (var lst in delIndexesEvent.Items)
				{
					HandleDeleteList(lst);
				}
			}
			else if (messageEvent is ParentListCanChangeEvent)
			{
				var parentListCanChangeEvent = (ParentListCanChangeEvent) messageEvent;
				// A parent-list change is refused whenever the list is in use, whichever question
				// raised it.
				if (IsListUsed(parentListCanChangeEvent.ListName))
				{
					return new MessageEventResponse("isused", this, false);
				}
			}

			var skipListMessage = Skips.ProcessMessage(messageEvent, dependencies);
			if (!skipListMessage.Success)
			{
				return skipListMessage;
			}

			return new MessageEventResponse();
		}
		#endregion

		#region IClipboardXml

		/// <summary>
		/// SetElement reads only elements with this name and version "1"; any other element or
		/// version is ignored with no change made.
		/// </summary>
		public const string ClipboardXmlElementName = "semanticDifferentialQuestion";
		private const string ClipboardXmlCurrentVersion = "1";

		public string ElementName { get { return ClipboardXmlElementName; } }

		/// <summary>
		/// Writes the version attribute and one element per setting. Print settings and skips
		/// supply their own elements, which SetElement reads back as "printSettings" and "skips".
		/// Booleans and enums are written as text.
		/// </summary>
		public XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("name", Name),
				QuestionPS.GetElement(),
				Skips.GetElement(),
				new XElement("header1Text", Header1Text.GetElement()),
				new XElement("header2Text", Header2Text.GetElement()),
				new XElement("footerText", FooterText.GetElement()),
				new XElement("leftSideList", LeftSideList),
				new XElement("rightSideList", RightSideList),
				new XElement("leftSideFormat", LeftSideFormat.GetElement()),
				new XElement("rightSideFormat", RightSideFormat.GetElement()),
				new XElement("displayAnchorText", DisplayAnchorText),
				new XElement("anchorTextList", AnchorTextList),
				new XElement("anchorTextFormat", AnchorTextFormat.GetElement()),
				new XElement("customScalePointValues", CustomScalePointValues),
				new XElement("leftSideScalePointValue", LeftSideScalePointValue),
				new XElement("rightSideScalePointValue", RightSideScalePointValue),
				new XElement("requireResponse", RequireResponse),
				new XElement("randomizeRowListItems", RandomizeRowListItems),
				new XElement("randomizeColumnLists", RandomizeColumnLists),
				new XElement("randomizeColumnListItems", RandomizeColumnListItems),
				new XElement("questionWidth", QuestWidth),
				new XElement("leftRightColWidth", LeftRightColWidth),
				new XElement("cellBorder", CellBorder),
				new XElement("cellPadding", CellPadding),
				new XElement("altColor1", AltColor1),
				new XElement("altColor2", AltColor2),
				new XElement("slider", Slider),
				new XElement("sliderHandleStartPosition", SliderHandleStartPosition),
				new XElement("customSliderHandleStartPosition", CustomSliderHandleStartPosition),
				new XElement("sliderHandleColor", SliderHandleColor),
				new XElement("sliderBarColor", SliderBarColor),
				new XElement("sliderHandleGraphic", SliderHandleGraphic),
				new XElement("errorString", ErrorString),
				new XElement("htmlHead", HtmlHead),
				new XElement("callJavaScript", CallJavaScript),
				new XElement("javaScriptCallOrder", JavaScriptCallOrder),
				new XElement("javaScript", JavaScript));
		}

		/// <summary>
		/// Fills the existing sub-objects and properties from the XML.
		/// customSliderHandleStartPosition is the only element read with a null check, falling back
		/// to an empty string. Enum names are parsed case-insensitively.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName)
			{
				var version = xml.Attribute("version").Value;
				if (version == ClipboardXmlCurrentVersion)
				{
					Name = xml.Element("name").ToPCNewLine();
					QuestionPS.SetElement(xml.Element("printSettings"));
					Skips.SetElement(xml.Element("skips"));
					Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
					Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
					FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
					LeftSideList = xml.Element("leftSideList").ToPCNewLine();
					RightSideList = xml.Element("rightSideList").ToPCNewLine();
					LeftSideFormat.SetElement(xml.Element("leftSideFormat").Element("formattedText"));
					RightSideFormat.SetElement(xml.Element("rightSideFormat").Element("formattedText"));
					DisplayAnchorText = (bool) xml.Element("displayAnchorText");
					AnchorTextList = xml.Element("anchorTextList").ToPCNewLine();
					AnchorTextFormat.SetElement(xml.Element("anchorTextFormat").Element("formattedText"));
					CustomScalePointValues = (bool) xml.Element("customScalePointValues");
					LeftSideScalePointValue = xml.Element("leftSideScalePointValue").ToPCNewLine();
					RightSideScalePointValue = xml.Element("rightSideScalePointValue").ToPCNewLine();
					RequireResponse = (bool) xml.Element("requireResponse");
					RandomizeRowListItems = (bool) xml.Element("randomizeRowListItems");
					RandomizeColumnLists = (bool) xml.Element("randomizeColumnLists");
					RandomizeColumnListItems = (bool) xml.Element("randomizeColumnListItems");
					QuestWidth = xml.Element("questionWidth").ToPCNewLine();
					LeftRightColWidth = xml.Element("leftRightColWidth").ToPCNewLine();
					CellBorder = xml.Element("cellBorder").ToPCNewLine();
					CellPadding = xml.Element("cellPadding").ToPCNewLine();
					AltColor1 = xml.Element("altColor1").ToPCNewLine();
					AltColor2 = xml.Element("altColor2").ToPCNewLine();
					Slider = (bool) xml.Element("slider");
					SliderHandleStartPosition = (SemanticDifferentialStartPosition) Enum.Parse(
						typeof (SemanticDifferentialStartPosition), xml.Element("sliderHandleStartPosition").Value,
						true);
					CustomSliderHandleStartPosition = xml.Element("customSliderHandleStartPosition")?.ToPCNewLine() ?? string.Empty;
					SliderHandleColor = xml.Element("sliderHandleColor").ToPCNewLine();
					SliderBarColor = xml.Element("sliderBarColor").ToPCNewLine();
					SliderHandleGraphic = xml.Element("sliderHandleGraphic").ToPCNewLine();
					ErrorString = xml.Element("errorString").ToPCNewLine();
					HtmlHead = xml.Element("htmlHead").ToPCNewLine();
					CallJavaScript = (bool) xml.Element("callJavaScript");
					JavaScriptCallOrder = (JavaScriptVerificationCallOrder) Enum.Parse(
						typeof (JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
					JavaScript = xml.Element("javaScript").ToPCNewLine();
				}
			}
		}
		#endregion

		#region QListExpProfile
		/// <summary>
		/// Export category reported for this question's data.
		/// </summary>
		public DataCategory Category => DataCategory.SemanticDifferential;

		/// <summary>
		/// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
		/// </summary>
		public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The symbol is ignored. With anchor-list scale values, returns labels 1..count from the
		/// anchor list. It returns null when custom values are used or the list is missing or
		/// empty. These labels use neither recoding nor the HTML stripping applied by the export
		/// builder.
		/// </summary>
		public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string symbol)
		{
			if (!CustomScalePointValues)
			{
				var oSPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(AnchorTextList);
				if (oSPList?.Count > 0)
				{
					var colValueLabels = new List<ExportSymbol.ValueLabel>();
					for (var i = 0; i < oSPList.Count; i++)
					{
						colValueLabels.Add(new ExportSymbol.ValueLabel
						{
							Value = i + 1,
							Label = oSPList[i].GetInternalLabelOrDisplayText()
						});
					}
					return colValueLabels;
				}
			}
			return null;
		}
		#endregion
	}
}
