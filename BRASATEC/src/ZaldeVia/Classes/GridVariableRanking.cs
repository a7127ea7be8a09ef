using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using System.Collections;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Class for a Ranking question that is part of a grid question
	/// </summary>
	public class GridVariableRanking : GridVariable
	{
		public const string ClipboardXmlElementName = "gridVarRanking";
		private const string ClipboardXmlCurrentVersion = "1";
		private const int CurrentFileVersion = 4;
		#region Ranking variable properties

		/// <summary>
		/// The type of ranking response mode (number or dropdown list functionality)
		/// </summary>
		public RankingQuestionInputType RankType { get; set; }
		/// <summary>
		/// The multi-edit value status of the type of ranking response mode.
		/// </summary>
		public MultiEditValueStatus RankTypeMEVStatus { get; set; }
		/// <summary>
		/// 1 if response is required otherwise 0
		/// </summary>
		public bool RequireResponse { get; set; }
		/// <summary>
		/// The multi-edit value status of the required response property.
		/// </summary>
		public MultiEditValueStatus RequireResponseMEVStatus { get; set; }
		/// <summary>
		/// Type of list - either Predefined or Constructed List.
		/// </summary>
		public QListType ComboListType { get; set; }
		/// <summary>
		/// The multi-edit value status of the combo list type.
		/// </summary>
		public MultiEditValueStatus ComboListTypeMEVStatus { get; set; }
		/// <summary>
		/// Referenced combobox response options list name
		/// </summary>
		public string ComboList { get; set; }
		/// <summary>
		/// The multi-edit value status of the combo list.
		/// </summary>
		public MultiEditValueStatus ComboListMEVStatus { get; set; }
		/// <summary>
		/// Referenced combo default text 
		/// </summary>
		public string ComboDefaultText { get; set; }
		/// <summary>
		/// The multi-edit value status of the combo default text.
		/// </summary>
		public MultiEditValueStatus ComboDefaultTextMEVStatus { get; set; }
		/// <summary>
		/// Indication to the Maximum number of items to rank
		/// </summary>
		public bool RankAllItems { get; set; }
		/// <summary>
		/// The multi-edit value status of the rank all items property.
		/// </summary>
		public MultiEditValueStatus RankAllItemsMEVStatus { get; set; }
		/// <summary>
		/// Minimum number of items to rank
		/// </summary>
		public string MinRankNumItems { get; set; }
		/// <summary>
		/// The multi-edit value status of the minimum number of items to rank.
		/// </summary>
		public MultiEditValueStatus MinRankNumItemsMEVStatus { get; set; }
		/// <summary>
		/// Maximum number of items to rank
		/// </summary>
		public string MaxRankNumItems { get; set; }
		/// <summary>
		/// The multi-edit value status of the maximum number of items to rank.
		/// </summary>
		public MultiEditValueStatus MaxRankNumItemsMEVStatus { get; set; }
		/// <summary>
		/// 1 if randomize the response options otherwise 0
		/// </summary>
		public bool RandRespOpts { get; set; }
		/// <summary>
		/// The multi-edit value status of the randomize properties.
		/// </summary>
		public MultiEditValueStatus RandRespOptsMEVStatus { get; set; }
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public GridVariableRanking()
				: base()
		{
			this.VariableType = GridVariableInputType.Ranking;
			this.RankType = RankingQuestionInputType.NUMERIC;
			this.RankTypeMEVStatus = MultiEditValueStatus.Normal;
			this.RequireResponse = true; 
			this.RequireResponseMEVStatus = MultiEditValueStatus.Normal;
			this.ComboListType = QListType.Predefined;
			this.ComboListTypeMEVStatus = MultiEditValueStatus.Normal;
			this.ComboList = String.Empty;
			this.ComboListMEVStatus = MultiEditValueStatus.Normal;
			this.ComboDefaultText = String.Empty;
			this.ComboDefaultTextMEVStatus = MultiEditValueStatus.Normal;
			this.RankAllItems = true;
			this.RankAllItemsMEVStatus = MultiEditValueStatus.Normal;
			this.MinRankNumItems = "1";
			this.MinRankNumItemsMEVStatus = MultiEditValueStatus.Normal;
			this.MaxRankNumItems = "5";
			this.MaxRankNumItemsMEVStatus = MultiEditValueStatus.Normal;
			this.RandRespOpts = false;
			this.RandRespOptsMEVStatus = MultiEditValueStatus.Normal;
		}

		/// <summary>
		/// Clone the ranking variable
		/// </summary>
		/// <returns>A deep copy of the ranking variable.</returns>
		public override IGridVariable Clone()
		{
			// Copies only values, not the MEV status flags, so every status on the copy starts as
			// Normal from the constructor; CopyFrom is the member that carries the statuses
			// across.
			return new GridVariableRanking()
			{
				CellTextAlign = this.CellTextAlign,
				CellTextVAlign = this.CellTextVAlign,
				ErrorString = this.ErrorString,
				InputLabel = this.InputLabel,
				InputLabelPos = this.InputLabelPos,
				RankType = this.RankType,
				RequireResponse = this.RequireResponse,
				ComboListType = this.ComboListType,
				ComboList = this.ComboList,
				ComboDefaultText = this.ComboDefaultText,
				RankAllItems = this.RankAllItems,
				MinRankNumItems = this.MinRankNumItems,
				MaxRankNumItems = this.MaxRankNumItems,
				RandRespOpts = this.RandRespOpts
			};
		}

		/// <summary>
		/// The XML element name used for clipboard copying, cutting, or pasting.
		/// </summary>
		public override string ElementName
		{
			get { return ClipboardXmlElementName; }
		}

		/// <summary>
		/// Gets the XML element for clipboard copying, cutting, or pasting.
		/// </summary>
		/// <returns>An XML representation of the object.</returns>
		public override XElement GetElement()
		{
			// Element names here must match those read in SetElement; ComboListType is not stored
			// and is worked out again from the list.
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("randomizeResponseOptions", RandRespOpts),
				new XElement("rankAllItems", RankAllItems),
				new XElement("requireResponse", RequireResponse),
				new XElement("cellTextAlign", CellTextAlign),
				new XElement("cellTextVAlign", CellTextVAlign),
				new XElement("inputLabelPos", InputLabelPos),
				new XElement("rankType", RankType),
				new XElement("minRankNumItems", MinRankNumItems),
				new XElement("maxRankNumItems", MaxRankNumItems),
				new XElement("errorString", ErrorString),
				new XElement("inputLabel", InputLabel),
				new XElement("comboDefaultText", ComboDefaultText),
				new XElement("comboList", ComboList));
		}

		/// <summary>
		/// Sets GridVariable data based off of XML for clipboard copying, cutting, or pasting.
		/// </summary>
		/// <param name="xml">XML representation of the object.</param>
		public override void SetElement(XElement xml)
		{
			// Elements with another name or clipboard version are ignored, leaving the variable
			// unchanged.
			if (xml.Name == ClipboardXmlElementName &&
				xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				// The explicit XElement casts to bool throw when the element is missing, so these
				// three elements are required in the clipboard XML.
				RandRespOpts = (Boolean)xml.Element("randomizeResponseOptions");
				RankAllItems = (Boolean)xml.Element("rankAllItems");
				RequireResponse = (Boolean)xml.Element("requireResponse");
				XElement xmlCellTextAlign = xml.Element("cellTextAlign");
				if (xmlCellTextAlign != null)
				{
					CellTextAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xmlCellTextAlign.Value, true);
				}
				xmlCellTextAlign = xml.Element("cellTextVAlign");
				if (xmlCellTextAlign != null)
				{
					CellTextVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xmlCellTextAlign.Value, true);
				}
				xmlCellTextAlign = xml.Element("inputLabelPos");
				if (xmlCellTextAlign != null)
				{
					InputLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xmlCellTextAlign.Value, true);
				}
				xmlCellTextAlign = xml.Element("rankType");
				if (xmlCellTextAlign != null)
				{
					RankType = (RankingQuestionInputType)Enum.Parse(typeof(RankingQuestionInputType), xmlCellTextAlign.Value, true);
				}
				// The text fields are read through ToPCNewLine, which normalises line endings for
				// text coming off the clipboard.
				MinRankNumItems = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("minRankNumItems"));
				MaxRankNumItems = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("maxRankNumItems"));
				ErrorString = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("errorString"));
				InputLabel = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("inputLabel"));
				ComboDefaultText = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("comboDefaultText"));
				ComboList = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("comboList"));
			}
		}

		#region IReadWriteFileData Members
	
		/// <summary>
		/// Loads saved data from file.
		/// </summary>
		/// <param name="reader">Save file reader.</param>
		/// <param name="projectConversion">A dependency.</param>
		/// <param name="dependencies">Dependencies to save.</param>
		public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			int version = reader.ReadLineInt32();
			// Older versions can be converted only with consent; declining stops the whole project
			// load.
			if (version < CurrentFileVersion)
			{
				if (!reader.ShouldConvert())
				{
					throw new ProjectConversionCanceledException();
				}
			}

			switch (version)
			{
				case CurrentFileVersion:
					{
						RandRespOpts = reader.ReadLineBoolean();
						RankAllItems = reader.ReadLineBoolean();
						RequireResponse = reader.ReadLineBoolean();
						CellTextAlign = (ElementAlignment) reader.ReadLineInt32();
						CellTextVAlign = (ElementAlignment) reader.ReadLineInt32();
						InputLabelPos = (ElementAlignment) reader.ReadLineInt32();
						RankType = (RankingQuestionInputType) reader.ReadLineInt32();
						MinRankNumItems = reader.ReadTextBlock();
						MaxRankNumItems = reader.ReadTextBlock();
						ErrorString = reader.ReadLine();
						InputLabel = reader.ReadTextBlock();
						ComboDefaultText = reader.ReadLine();
						ComboList = reader.ReadLine();
					}
					break;
				case 3:
					{
						RandRespOpts = reader.ReadLineBoolean();
						RankAllItems = reader.ReadLineBoolean();
						RequireResponse = reader.ReadLineBoolean();
						CellTextAlign = (ElementAlignment) reader.ReadLineInt32();
						CellTextVAlign = (ElementAlignment) reader.ReadLineInt32();
						InputLabelPos = (ElementAlignment) reader.ReadLineInt32();
						RankType = (RankingQuestionInputType) reader.ReadLineInt32();
						MinRankNumItems = reader.ReadTextBlock();
						// Versions 1 to 3 stored a single item count, so the maximum is set to the
						// minimum to keep the loaded range the same as before.
						MaxRankNumItems = MinRankNumItems;
						ErrorString = reader.ReadLine();
						InputLabel = reader.ReadTextBlock();
						ComboDefaultText = reader.ReadLine();
						ComboList = reader.ReadLine();
					}
					break;
				case 2:
					{
						RandRespOpts = reader.ReadLineBoolean();
						RankAllItems = reader.ReadLineBoolean();
						RequireResponse = reader.ReadLineBoolean();
						// Versions 1 and 2 carried two integers that are no longer used; they are
						// still read so the following fields stay aligned, and the cell alignments
						// keep their current values.
						reader.ReadLineInt32(); // rankDirection
						reader.ReadLineInt32(); // Item Text Alignment
						InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
						RankType = (RankingQuestionInputType)reader.ReadLineInt32();
						MinRankNumItems = reader.ReadTextBlock();
						MaxRankNumItems = MinRankNumItems;
						ErrorString = reader.ReadLine();
						InputLabel = reader.ReadTextBlock();
						ComboDefaultText = reader.ReadLine();
						ComboList = reader.ReadLine();
					}
					break;
				case 1:
					{
						RandRespOpts = reader.ReadLineBoolean();
						RankAllItems = reader.ReadLineBoolean();
						RequireResponse = reader.ReadLineBoolean();
						reader.ReadLineInt32(); // rankDirection
						reader.ReadLineInt32(); // Item Text Alignment
						InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
						RankType = (RankingQuestionInputType)reader.ReadLineInt32();
						// Version 1 kept the minimum as a single line; from version 2 on it is a
						// text block, so the read call must match the version.
						MinRankNumItems = reader.ReadLine();
						MaxRankNumItems = MinRankNumItems;
						ErrorString = reader.ReadLine();
						InputLabel = reader.ReadTextBlock();
						ComboDefaultText = reader.ReadLine();
						ComboList = reader.ReadLine();
					}
					break;
				default:
					// Versions newer than CurrentFileVersion, or unknown ones, are rejected rather
					// than guessed at.
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// Writes data to file.
		/// </summary>
		/// <param name="writer">Save file writer.</param>
		/// <param name="dependencies">Dependencies to save.</param>
		public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// The field order here must match the CurrentFileVersion case in Load exactly;
			// changing the order or adding a field needs a new version number and a new case.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(RandRespOpts);
			writer.WriteLine(RankAllItems);
			writer.WriteLine(RequireResponse);
			writer.WriteLine((int)CellTextAlign);
			writer.WriteLine((int)CellTextVAlign);
			writer.WriteLine((int)InputLabelPos);
			writer.WriteLine((int)RankType);
			writer.WriteTextBlock(MinRankNumItems);
			writer.WriteTextBlock(MaxRankNumItems);
			writer.WriteLine(ErrorString);
			writer.WriteTextBlock(InputLabel);
			writer.WriteLine(ComboDefaultText);
			writer.WriteLine(ComboList);
		}
		#endregion
		
		/// <summary>
		/// Indicates if a response to the variable is required.
		/// </summary>
		public override Boolean Required
		{
			get { return RequireResponse; }
		}

		/// <summary>
		/// Clear any variable-specific data.
		/// </summary>
		/// <param name="dependencies"> Project Dependencies. </param>
		public override void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			// Clearing the error text means preview shows the default error message.
			ErrorString = string.Empty;
		}

		/// <summary>
		/// Copies variable settings.
		/// </summary>
		/// <param name="gridVariable">The variable to copy.</param>
		public override void CopyFrom(IGridVariable gridVariable)
		{
			base.CopyFrom(gridVariable);
			var oRankingVar = gridVariable as GridVariableRanking;
			if (oRankingVar != null)
			{
				this.RankType = oRankingVar.RankType;
				this.RankTypeMEVStatus = oRankingVar.RankTypeMEVStatus;
				this.RequireResponse = oRankingVar.RequireResponse;
				this.RequireResponseMEVStatus = oRankingVar.RequireResponseMEVStatus;
				this.ComboListType = oRankingVar.ComboListType;
				this.ComboListTypeMEVStatus = oRankingVar.ComboListTypeMEVStatus;
				this.ComboList = oRankingVar.ComboList;
				this.ComboListMEVStatus = oRankingVar.ComboListMEVStatus;
				this.ComboDefaultText = oRankingVar.ComboDefaultText;
				this.ComboDefaultTextMEVStatus = oRankingVar.ComboDefaultTextMEVStatus;
				this.RankAllItems = oRankingVar.RankAllItems;
				this.RankAllItemsMEVStatus = oRankingVar.RankAllItemsMEVStatus;
				this.MinRankNumItems = oRankingVar.MinRankNumItems;
				this.MinRankNumItemsMEVStatus = oRankingVar.MinRankNumItemsMEVStatus;
				this.MaxRankNumItems = oRankingVar.MaxRankNumItems;
				this.MaxRankNumItemsMEVStatus = oRankingVar.MaxRankNumItemsMEVStatus;
				this.RandRespOpts = oRankingVar.RandRespOpts;
				this.RandRespOptsMEVStatus = oRankingVar.RandRespOptsMEVStatus;
			}
		}
		/// <summary>
		/// Combine for multi-edit.
		/// </summary>
		/// <param name="gridVariable">The grid variable for this instance to combine with for multi-edit.</param>
		/// <returns>A ranking grid variable object that matches the original prior to multi-edit update properties.</returns>
		public override IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
		{
			var gridVarRanking = gridVariable as GridVariableRanking;
			if (gridVarRanking != null)
			{
				// Properties that match keep their value; properties that differ are left at the
				// constructor default and marked Undefined so the dialog can show them as mixed.
				GridVariableRanking oMvApprovedGridVarRanking = new GridVariableRanking();
				// Shared base properties are compared through the interface, while ranking-only
				// properties need the cast instance.
				if (this.CellTextAlign == gridVariable.CellTextAlign)
				{
					oMvApprovedGridVarRanking.CellTextAlign = this.CellTextAlign;
				}
				else
				{
					oMvApprovedGridVarRanking.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.CellTextVAlign == gridVariable.CellTextVAlign)
				{
					oMvApprovedGridVarRanking.CellTextVAlign = this.CellTextVAlign;
				}
				else
				{
					oMvApprovedGridVarRanking.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.ErrorString == gridVariable.ErrorString)
				{
					oMvApprovedGridVarRanking.ErrorString = this.ErrorString;
				}
				else
				{
					oMvApprovedGridVarRanking.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.InputLabel == gridVariable.InputLabel)
				{
					oMvApprovedGridVarRanking.InputLabel = this.InputLabel;
				}
				else
				{
					oMvApprovedGridVarRanking.InputLabelMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.InputLabelPos == gridVariable.InputLabelPos)
				{
					oMvApprovedGridVarRanking.InputLabelPos = this.InputLabelPos;
				}
				else
				{
					oMvApprovedGridVarRanking.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.RankType == gridVarRanking.RankType)
				{
					oMvApprovedGridVarRanking.RankType = this.RankType;
				}
				else
				{
					oMvApprovedGridVarRanking.RankTypeMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.RequireResponse == gridVarRanking.RequireResponse)
				{
					oMvApprovedGridVarRanking.RequireResponse = this.RequireResponse;
				}
				else
				{
					oMvApprovedGridVarRanking.RequireResponseMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.ComboListType == gridVarRanking.ComboListType)
				{
					oMvApprovedGridVarRanking.ComboListType = gridVarRanking.ComboListType;
				}
				else
				{
					oMvApprovedGridVarRanking.ComboListTypeMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.ComboList == gridVarRanking.ComboList)
				{
					oMvApprovedGridVarRanking.ComboList = this.ComboList;
				}
				else
				{
					oMvApprovedGridVarRanking.ComboListMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.ComboDefaultText == gridVarRanking.ComboDefaultText)
				{
					oMvApprovedGridVarRanking.ComboDefaultText = this.ComboDefaultText;
				}
				else
				{
					oMvApprovedGridVarRanking.ComboDefaultTextMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.RankAllItems == gridVarRanking.RankAllItems)
				{
					oMvApprovedGridVarRanking.RankAllItems = this.RankAllItems;
				}
				else
				{
					oMvApprovedGridVarRanking.RankAllItemsMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.MinRankNumItems == gridVarRanking.MinRankNumItems)
				{
					oMvApprovedGridVarRanking.MinRankNumItems = this.MinRankNumItems;
				}
				else
				{
					oMvApprovedGridVarRanking.MinRankNumItemsMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.MaxRankNumItems == gridVarRanking.MaxRankNumItems)
				{
					oMvApprovedGridVarRanking.MaxRankNumItems = this.MaxRankNumItems;
				}
				else
				{
					oMvApprovedGridVarRanking.MaxRankNumItemsMEVStatus = MultiEditValueStatus.Undefined;
				}
				if (this.RandRespOpts == gridVarRanking.RandRespOpts)
				{
					oMvApprovedGridVarRanking.RandRespOpts = this.RandRespOpts;
				}
				else
				{
					oMvApprovedGridVarRanking.RandRespOptsMEVStatus = MultiEditValueStatus.Undefined;
				}
				return oMvApprovedGridVarRanking;
			}
			// A variable of another type cannot share ranking settings, so the base combination is
			// used.
			return base.CombineForMultiEdit(gridVariable);
		}

		/// <summary>
		/// Prepares multi-edit data for showing on the dialog.
		/// </summary>
		/// <param name="lighthouseProject">The lighthouse project.</param>
		public override void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
		{
			if (this.RankType == RankingQuestionInputType.COMBO)
			{
				var comboList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ComboList);
				// ComboListType is never saved, so it is derived from the named list before the
				// dialog opens, falling back to Predefined when no such list exists.
				this.ComboListType = comboList == null ? QListType.Predefined : comboList.ListType;
			}
		}

		/// <summary>
		/// Saves from multi-edit dialog.
		/// </summary>
		/// <param name="gridVariable">The grid variable for this instance to save from for multi-edit.</param>
		public override void SaveFromMultiEdit(IGridVariable gridVariable)
		{
			base.SaveFromMultiEdit(gridVariable);
			var gridVarRanking = gridVariable as GridVariableRanking;
			if (gridVarRanking != null)
			{
				// Only fields the user changed in the multi-edit dialog are written back;
				// Undefined or Normal fields keep each variable's own value.
				if (gridVarRanking.RankTypeMEVStatus == MultiEditValueStatus.Modified)
				{
					this.RankType = gridVarRanking.RankType;
				}
				if (gridVarRanking.RequireResponseMEVStatus == MultiEditValueStatus.Modified)
				{
					this.RequireResponse = gridVarRanking.RequireResponse;
				}
				if (gridVarRanking.ComboListTypeMEVStatus == MultiEditValueStatus.Modified)
				{
					this.ComboListType = gridVarRanking.ComboListType;
				}
				if (gridVarRanking.ComboListMEVStatus == MultiEditValueStatus.Modified)
				{
					this.ComboList = gridVarRanking.ComboList;
				}
				if (gridVarRanking.ComboDefaultTextMEVStatus == MultiEditValueStatus.Modified)
				{
					this.ComboDefaultText = gridVarRanking.ComboDefaultText;
				}
				if (gridVarRanking.RankAllItemsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.RankAllItems = gridVarRanking.RankAllItems;
				}
				if (gridVarRanking.MinRankNumItemsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.MinRankNumItems = gridVarRanking.MinRankNumItems;
				}
				if (gridVarRanking.MaxRankNumItemsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.MaxRankNumItems = gridVarRanking.MaxRankNumItems;
				}
				if (gridVarRanking.RandRespOptsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.RandRespOpts = gridVarRanking.RandRespOpts;
				}
			}
		}

		/// <summary>
		/// Verifies that the Study is in a good state.
		/// </summary>
		/// <param name="lighthouseProject">The study to verify.</param>
		/// <param name="lPage">Current page number.</param>
		/// <param name="errorQueryResults">List or Error Query Results to which new errors will be added.</param>
		/// <param name="enumVariableDir">Direction of Variable</param>
		/// <param name="enumSubVarListType">List Type of sub-variables</param>
		/// <param name="lNumSubVars">Number of Sub-Variables</param>
		/// <param name="errorPrefix">The error prefix.</param>
		/// <param name="strQuestName">The parent grid question name.</param>
		public override void StudyVerify(ILighthouseProject lighthouseProject, Int32 lPage, ErrorQueryResultList errorQueryResults
			, GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, Int32 lNumSubVars
			, string errorPrefix, string strQuestName)
		{
			Int32 lMaxRanking = 0;
			String strMatchRanking = "";
			// Verify Variable properties:
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, errorPrefix + "Error Text - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(InputLabel, errorPrefix + "Cell Input Labels - ", true));
		
			// Range checks only apply to numeric literals; script expressions pass IsDouble false
			// and are checked by VerifyNumericExpression instead.
			if (!RankAllItems && lNumSubVars > 0)
			{
				// Make sure that the min and max will not be larger then the number of items
				if (NumericHelpers.IsDouble(MaxRankNumItems, false) && (int.Parse(MaxRankNumItems) > lNumSubVars))
				{
					var sMessage = "";
					if (enumVariableDir == GridQuestionVariableDirection.Rows)
					{
						sMessage = errorPrefix + string.Format("The maximum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).", "Column");
					}
					else
					{
						sMessage = errorPrefix + string.Format("The maximum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).", "Row");
					}
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sMessage));
				}
				if (NumericHelpers.IsDouble(MinRankNumItems, false) && (int.Parse(MinRankNumItems) > lNumSubVars))
				{
					var sMessage = "";
					if (enumVariableDir == GridQuestionVariableDirection.Rows)
					{
						sMessage = errorPrefix + string.Format("The minimum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).", "Column");
					}
					else
					{
						sMessage = errorPrefix + string.Format("The minimum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).", "Row");
					}
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sMessage));
				}
			}

			if (!RankAllItems) 
			{
				errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinRankNumItems, errorPrefix + "Minimum Number of Items to Rank - ", true));
				errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxRankNumItems, errorPrefix + "Maximum Number of Items to Rank - ", true));
			}

			if (RankType == RankingQuestionInputType.COMBO)
			{
				
				IListManager listManager = lighthouseProject.ListManager;
				IQList comboList = listManager.FirstOrDefault(x => x.Name == ComboList);
				
				// First, check if the list object was found
				if (comboList != null)
				{
					QListType queryListType = comboList.ListType;
					// The dropdown size checks are skipped in SPSS mode.
					if (lighthouseProject.StudyMode != ProjectMode.SPSS)
					{
						var parentList = listManager.GetParentListByNameOrDefault(comboList.Name);
						// Second, check if a parent is found in the list 
						if (parentList != null)
						{
							bool bParentListFound = false;

							// Third, check if it's "all items" or
							// fourth, check if it's NOT "all items"
							if (RankAllItems)
							{
								lMaxRanking = lNumSubVars;
								bParentListFound = true;
								if (enumVariableDir == GridQuestionVariableDirection.Rows)
								{
									strMatchRanking = string.Format("the number of items in the {0} list (or parent list).", "Column");
								}
								else
								{
									strMatchRanking = string.Format("the number of items in the {0} list (or parent list).", "Row");
								}
							}
							else if (NumericHelpers.IsDouble(MaxRankNumItems, false))
							{
								lMaxRanking = int.Parse(MaxRankNumItems);
								bParentListFound = true;
								strMatchRanking = "the maximum number of items to be ranked.";
							}

							// From here, we need to make sure the condition for that parent list will work in all conditions
							if (bParentListFound)
							{
								// Fifth, check if queryListType is Predefined and enumSubVarListType is Predefined and if there's difference in list counts
								if (queryListType == QListType.Predefined && enumSubVarListType == QListType.Predefined && parentList.Count != lMaxRanking)
								{
									// Add message to error query result
									errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "The number of dropdown items must be equal to " + strMatchRanking));
								}
							
								// Sixth, check if queryListType is Predefined and enumSubVarListType is Constructed and if the list count must be less or the same
								if (queryListType == QListType.Predefined && enumSubVarListType == QListType.Constructed && parentList.Count > lMaxRanking)
								{
									// Add message to error query result
									errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "The number of dropdown items must be less than or equal to " + strMatchRanking));
								}
							
								// Seventh, check if queryListType is Constructed and enumSubVarListType is Predefined and if the list count must be larger or the same
								if (queryListType == QListType.Constructed && enumSubVarListType == QListType.Predefined && parentList.Count < lMaxRanking)
								{
									// Add message to error query result
									errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "The number of dropdown items must be greater than or equal to " + strMatchRanking));
								}
							}
						}
					}
				}
				else
				{
					// Combo User Response Options not defined!
					errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Dropdown Response Options - A list must be specified."));
				}
				// Verify combo DefaultText
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(ComboDefaultText, errorPrefix + "Dropdown Default Text - ", true));
			}
		}

		/// <summary>
		/// Loads upload symbols.
		/// </summary>
		/// <param name="lighthouseProject">The lighthouse project.</param>
		/// <param name="progress">The progress provider.</param>
		/// <param name="oSymbolTable">The available symbol table to modify.</param>
		/// <param name="enumType">The context of where this method was called from, which indicates what symbol name to give.</param>
		/// <param name="oOwner">The Grid question owner.</param>
		/// <param name="iVariableIdx">The index of the variable.</param>
		/// <param name="oVarsPList">The variables predefined list.</param>
		/// <param name="oSubVarsPList">The sub-variables or list predefined list.</param>
		/// <param name="lNumSubVars">The number of sub variables.</param>
		/// <param name="strLoopSuffix">The optional loop suffix.</param>
		public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, GridQuestion oOwner, Int32 iVariableIdx, PredefinedList oVarsPList, PredefinedList oSubVarsPList, Int32 lNumSubVars, String strLoopSuffix = "")
		{
			string strCombinedVarType = QuestionType.Grid.ToDescription() + " " + QuestionType.Ranking.ToDescription();
			
			if (Required)
			{
				strCombinedVarType += "\r\n" + "Required";
			}
			// Values range from 1 to the number of sub-items; MinRank and MaxRank stay as script
			// text because they can be expressions rather than plain numbers.
			RankVerifier oVerifierSettings = new RankVerifier()
			{
	 			MinRank = this.MinRankNumItems,
				MaxRank = this.MaxRankNumItems,
				RankAll = this.RankAllItems,
				Min = 1,
				Max = oSubVarsPList.Count,
				FieldType = strCombinedVarType
			};

			for (int iSubVarIdx=0; iSubVarIdx < lNumSubVars; iSubVarIdx++)
			{
				RankVerifier oCurrentVerifier = null;
				// Respondent-specify items get their own cloned verifier so the extra "Other
				// Specify" text does not leak into the shared verifier used by the other items.
				if (oSubVarsPList[iSubVarIdx].IsRespondentSpecify)
				{
					oCurrentVerifier =  (RankVerifier)oVerifierSettings.Clone();
					oCurrentVerifier.FieldType += "\r\n" + "Other Specify";
				}

				UploadSymbol oSymbol = new UploadSymbol()
				{
					SymbolUse = enumType,
					Name = GridQuestionExtensions.GetGridVarName(oOwner.VariableDir, oOwner.Name, iVariableIdx + 1, iSubVarIdx + 1) + strLoopSuffix,
					UploadType = "int",
					IsGeneratable = true,
					Verifier = oCurrentVerifier ?? oVerifierSettings,
					Owner = oOwner
				};

				if (progress != null)
				{
					progress.Report(new ProgressUpdate(0.0, "Loading upload symbol " + oSymbol.Name));
				}

				// The lambdas read their inputs from this array through oValues, so the order here
				// must match the indexes 0 to 6 read inside ToExportSymbols and ToValueLabels.
				oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oVarsPList, oSubVarsPList, iVariableIdx, iSubVarIdx, oOwner, strLoopSuffix };
				oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
				{
					string strSymbolName = (string)oValues[0];
					PredefinedList oVarPList = (PredefinedList)oValues[1];
					PredefinedList oSubVarPList = (PredefinedList)oValues[2];
					Int32 lVariableIdx = (Int32)oValues[3];
					Int32 lSubVarIdx =(Int32)oValues[4];
					GridQuestion oGridOwner = (GridQuestion)oValues[5];
					String strLoopParam = (string)oValues[6];
					
					ExportSymbol symbol = new ExportSymbol();

					Int32 lRecodeRowValue, lRecodeColValue;

					// Create the export symbol name 
					// NOTE: If not using recoding always use the row/col index + 1.  This handles
					//			blank variable name values in the grid.
					oGridOwner.GetRecodeValues(oRecodeMap, lVariableIdx, lSubVarIdx, oVarPList, oSubVarPList,
						out  lRecodeRowValue, out lRecodeColValue);

					if (oRecodeMap != null)
					{
						strLoopParam = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oGridOwner.Name, strLoopParam);
					}

					symbol.Name = oGridOwner.Name + "_r" + lRecodeRowValue + "_c" + lRecodeColValue + strLoopParam;

					// The lookup happens when the export symbol is built, so the recode callback
					// below sees the list as it was at export time and is skipped when no parent
					// list exists.
					PredefinedList comboPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(this.ComboList);
					if (this.RankType == RankingQuestionInputType.COMBO && oRecodeMap != null && comboPList != null)
					{
						symbol.DataCallback = ((oRespRec) =>
						{
							string strRecodeValue = "";
							Boolean isMissingData = false;
							// Get the response value
							if (!oRespRec.IsNull(strSymbolName))
							{
								// Stored ranks are 1-based while recode lookups index the list
								// from 0, so a stored rank of 3 looks up list item 2.
								Int32 lValue = oRespRec.GetInt32(strSymbolName) - 1;
								strRecodeValue = oRecodeMap.GetRecodeValue(comboPList, oGridOwner.Name, lValue).RecodeValue.ToString();
							}
							else
							{
								isMissingData = true;
							}
							return Tuple.Create(strRecodeValue, isMissingData);
						});
					}

					// Set Data-Type
					symbol.ExportType = ExportFieldType.Numeric;

					if (oJob.FixedWidths)
					{
						// Fixed-width export uses 9 characters once values are recoded; otherwise
						// the width is the digit count of the item count, so 12 sub-items give a
						// width of 2.
						symbol.Width = oRecodeMap != null ? 9 : oSubVarPList.Count.ToString().Length;
					}

					// Create the label name 
					symbol.VariableLabel = oGridOwner.GetVariableLabel(oJob, oVarPList[lVariableIdx].GetInternalLabelOrDisplayText() + " "
						+ oSubVarPList[lSubVarIdx].GetInternalLabelOrDisplayText() + " ");
					symbol.DataTags.Add(strSymbolName);

					return new List<ExportSymbol> { symbol };
				};

				// Only create value labels for combo
				if (this.RankType == RankingQuestionInputType.COMBO)
				{
					oSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) =>
					{
						Int32 lVariableIdx = (Int32)oValues[3];
						// Takes the variable back from the owning grid through the stored index,
						// so ComboList is read from whatever variable sits at that position when
						// value labels are made.
						GridVariableRanking oGridVar = (GridVariableRanking)((GridQuestion)oValues[5]).Variables[lVariableIdx];
						PredefinedList oComboPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(oGridVar.ComboList);

						if (oComboPList != null && oComboPList.Count > 0)
						{
							// Use a sorted list to order by value for recodes
							SortedDictionary<int, ExportSymbol.ValueLabel> oChart = new SortedDictionary<int, ExportSymbol.ValueLabel>();

							for (int lComboIdx = 0; lComboIdx < oComboPList.Count; lComboIdx++)
							{
								if (oRecodeMap != null)
								{
									// Several list items can recode to the same value; their
									// labels are then joined with "; " under one entry instead of
									// adding a duplicate key.
									int newRecode = oRecodeMap.GetRecodeValue(oComboPList, oOwner.Name, lComboIdx).RecodeValue;
									if (oChart.ContainsKey(newRecode))
									{
										ExportSymbol.ValueLabel oValueLabel = oChart[newRecode];
										oValueLabel.Label += "; " + oComboPList[lComboIdx].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels);
									}
									else
									{
										oChart[newRecode] = new ExportSymbol.ValueLabel
										{
											Value = newRecode,
											Label = oComboPList[lComboIdx].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels)
										};
									}
								}
								else
								{
									// Without a recode map, list position i is labelled with value
									// i + 1, matching the 1-based stored rank; the dictionary key
									// stays i, so the order follows list order.
									oChart[lComboIdx] = new ExportSymbol.ValueLabel
									{
										Value = lComboIdx + 1,
										Label = oComboPList[lComboIdx].GetInternalLabelOrDisplayText().StripHtml(oJob.StripHtmlFromLabels)
									};
								}
							}
							// SortedDictionary yields the labels in ascending recode value
							// whatever order the list items map in.
							return oChart.Values.ToList();
						}
						// Returning null when the dropdown list is missing or empty means the
						// symbol gets no value labels at all.
						return null;
					};
				}

				oSymbolTable.Add(oSymbol);
			}
		}

		public override IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName)
		{
			string type;
			QstItemDictionary oVar = new QstItemDictionary("RankVar") { { "name", new QstString(strQuestionName) } };

			if (RankType == RankingQuestionInputType.COMBO)
			{
				type = "combo";
			}
			else
			{
				type = "numeric";
			}
			oVar.Add("type", new QstString(type));

			if (RequireResponse)
			{
				// Required is emitted only when true; leaving it out means not required.
				oVar.Add("required", new QstInteger(1, -1));
			}

			// Min and max are written only when not ranking all items, converted from script to
			// embedded Perl.
			if (!RankAllItems)
			{
				oVar.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MinRankNumItems, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				oVar.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MaxRankNumItems, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			if (ErrorString != "")
			{
				oVar.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
			}

			if (RankType == RankingQuestionInputType.COMBO)
			{
				var comboList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == ComboList);

				// Randomizing options is emitted only for predefined dropdown lists; for
				// constructed lists or a missing list the setting is ignored.
				if (RandRespOpts && comboList != null && comboList.ListType == QListType.Predefined)
				{
					oVar.Add("rand_resp_opts", new QstInteger(1, -1));
				}

				oVar.Add("list_name", new QstString(ComboList));
				if (ComboDefaultText != "")
				{
					oVar.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ComboDefaultText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
				}
			}
			return oVar;
		}

		/// <summary>
		/// Print the question to a file
		/// </summary>
		/// <param name="oFile">an instance of PrintToFile storing where to print the file toString</param>
		/// <param name="dependencies"> the list of objects that should be passed in when the function is called from another function </param>
		/// <param name="bForce"> when true overrides the print settings for this question to be print, false honors the print settings</param>
		/// <param name="dictSettings"> a dictionary or question parameters to use while printing</param>
		public override void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, Boolean bForce, ref Hashtable dictSettings)
		{
			// The dependencies must hold an ILighthouseProject under this key, or printing throws.
			ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];

			oFile.Label2("Type");
			oFile.WriteText("Ranking");
		
			switch (RankType)
			{
				case RankingQuestionInputType.NUMERIC:
					oFile.WriteLine(" (Numeric)");
					break;
				case RankingQuestionInputType.COMBO:
					oFile.WriteLine(" (Dropdown)");
					break;
			}

			if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
			{
				oFile.Label2("Required");
				oFile.WriteLine(RequireResponse ? "YES" : "NO");

				if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && this.ErrorString != "")
				{
					oFile.Label2("Error Text");
					oFile.WriteLine(this.ErrorString);
				}

				if (this.InputLabel != "")
				{
					oFile.Label2("Cell Input Labels");
					oFile.WriteLine(this.InputLabel);
				}

				oFile.Label2("Number of Items to Rank");
				if (this.RankAllItems)
				{
					oFile.WriteLine("ALL");
				}
				else
				{
					oFile.BRASATECScript(this.MinRankNumItems + " - " + this.MaxRankNumItems);
					oFile.WriteLine("");
				}

				if (this.RankType == RankingQuestionInputType.COMBO)
				{
					if (this.ComboDefaultText != "")
					{
						oFile.Label2("Default Text");
						oFile.WriteLine(this.ComboDefaultText);
					}
					oFile.WriteLine("");
					oFile.Label2("Dropdown Response Options");
					oFile.WriteLine("");
					IQList comboList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == this.ComboList);
					if (comboList == null)
					{
						oFile.ErrorText("Undefined");
						oFile.WriteLine("");
						// A missing dropdown list ends printing here after the Undefined marker.
						return;
					}
					// We know that lists implement IPrintSurvey
					IPrintSurvey printList = (IPrintSurvey)comboList;

					// The randomized and question-view keys are added just around printing the
					// list and removed after it, so they do not affect later items sharing
					// dictSettings; Hashtable.Add throws if a key is already present.
					if (this.RandRespOpts)
					{
						dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
					}
					dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
					printList.PrintToFile(oFile, dependencies, true, ref dictSettings);
					dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
					if (this.RandRespOpts)
					{
						dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
					}
				}
			}
		}
	}
}
