/*
 * Holds the settings of an open-end (typed text) cell in a grid question and carries them between
 * several forms: the project's line-based save file, a clipboard XML element, a merged multi-edit
 * object, upload symbols with their export columns, a question-script dictionary and a printed
 * study summary. Save writes the fields in a fixed order that Load's version 2 parser reads back,
 * while version 1 files are converted and keep defaults for fields they lack. Multi-edit runs in
 * steps: CombineForMultiEdit builds a merged object whose per-field status is Undefined where
 * inputs disagree, and SaveFromMultiEdit later copies back only fields whose status is Modified.
 * Alignment, label and error-text members come from the base GridVariable.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;
using GridQuestion = BRASATEC.ZaldeVia.Classes.GridQuestion;
using UploadSymbol = BRASATEC.ZaldeVia.Classes.UploadSymbol;
using BRASATEC.ZaldeVia.Extensions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Adds character limits, single or multi-line entry and width/height text to the shared grid
	/// variable; every own setting has a paired MultiEditValueStatus used only during multi-edit.
	/// </summary>
	public class GridVariableOpenEnd : GridVariable
	{
		#region Constants

		/// <summary>
		/// Version of the clipboard XML format, checked by SetElement; it is separate from the
		/// save-file version below.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "gridVarOpenEnd";
		/// <summary>
		/// Written first by Save; Load rejects any other number than 1 or 2, and treats lower
		/// numbers as needing conversion.
		/// </summary>
		private const int CurrentFileVersion = 2;

		#endregion

		#region Constructor

		/// <summary>
		/// Defaults: a required, single-line answer of 1 to 3000 characters with empty width and
		/// height, all statuses Normal. CombineForMultiEdit relies on these defaults for fields
		/// whose inputs disagree.
		/// </summary>
		public GridVariableOpenEnd()
		{
		    this.VariableType = GridVariableInputType.OPEN_END;
			this.RequireResponse = true;
			this.RequireResponseMEVStatus = MultiEditValueStatus.Normal;
			this.MultiLine = false;
			this.MultiLineMEVStatus = MultiEditValueStatus.Normal;
			this.MinChars = 1;
			this.MinCharsMEVStatus = MultiEditValueStatus.Normal;
			this.MaxChars = 3000;
			this.MaxCharsMEVStatus = MultiEditValueStatus.Normal;
			this.Width = string.Empty;
			this.WidthMEVStatus = MultiEditValueStatus.Normal;
			this.Height = string.Empty;
			this.HeightMEVStatus = MultiEditValueStatus.Normal;
		}

		#endregion

		/// <summary>
		/// Copies values only; MEV statuses are not copied, so the clone carries the constructor's
		/// Normal statuses.
		/// </summary>
		public override IGridVariable Clone()
		{
			return new GridVariableOpenEnd()
			{
				CellTextAlign = this.CellTextAlign,
				CellTextVAlign = this.CellTextVAlign,
				ErrorString = this.ErrorString,
				InputLabel = this.InputLabel,
				InputLabelPos = this.InputLabelPos,
				RequireResponse = this.RequireResponse,
				MultiLine = this.MultiLine,
				MinChars = this.MinChars,
				MaxChars = this.MaxChars,
				Width = this.Width,
				Height = this.Height,
			};
		}

		#region Copy & Paste

		public override string ElementName
		{
			get { return ClipboardXmlElementName; }
		}

		/// <summary>
		/// Enum values are written as their names, which SetElement parses back case-insensitively;
		/// element order does not matter because SetElement looks each one up by name.
		/// </summary>
		public override XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("requireResponse", this.RequireResponse),
				new XElement("multiLine", this.MultiLine),
				new XElement("cellTextAlign", this.CellTextAlign),
				new XElement("cellTextVAlign", this.CellTextVAlign),
				new XElement("inputLabelPos", this.InputLabelPos),
				new XElement("width", this.Width),
				new XElement("minChars", this.MinChars),
				new XElement("maxChars", this.MaxChars),
				new XElement("height", this.Height),
				new XElement("errorString", this.ErrorString),
				new XElement("inputLabel", this.InputLabel));
		}

		public override void SetElement(XElement xml)
		{
			// An element with a different name or version leaves this object unchanged; the
			// version attribute must be present, since its Value is read directly.
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				// The explicit casts need requireResponse, multiLine, minChars and maxChars to
				// exist, while the three alignment elements are optional and keep the current
				// value when absent.
				this.RequireResponse = (bool)xml.Element("requireResponse");
				this.MultiLine = (bool)xml.Element("multiLine");
				XElement element = xml.Element("cellTextAlign");
				if (element != null)
				{
					this.CellTextAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
				}
				element = xml.Element("cellTextVAlign");
				if (element != null)
				{
					this.CellTextVAlign = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
				}
				element = xml.Element("inputLabelPos");
				if (element != null)
				{
					this.InputLabelPos = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), element.Value, true);
				}
				this.Width = xml.Element("width").ToPCNewLine();
				this.MinChars = (int)xml.Element("minChars");
				this.MaxChars = (int)xml.Element("maxChars");
				this.Height = xml.Element("height").ToPCNewLine();
				this.ErrorString = xml.Element("errorString").ToPCNewLine();
				this.InputLabel = xml.Element("inputLabel").ToPCNewLine();
			}
		}

		#endregion

		#region Save & Load

		public override void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			// The version line must be read before anything else, because it decides which field
			// layout follows.
			int version = reader.ReadLineInt32();
			// Older files are loaded only when the reader agrees to convert them; otherwise
			// loading stops with a cancellation exception.
			if (version < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}
			// The switch only picks a parser; an unknown version (0, 3 or any other) throws before
			// any field is read.
			Action parseVersion;
			switch (version)
			{
				case 1:
					// Version 1 stores alignment, size and row counts as integers that this class
					// no longer uses, so they are read and discarded to stay aligned with the
					// stream; MultiLine, the cell alignments, Width and Height keep their
					// constructor defaults.
					parseVersion = () =>
					{
						this.RequireResponse = reader.ReadLineBoolean();
						reader.ReadLineInt32(); // Text Align
						reader.ReadLineInt32(); // V Text Align
						this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
						reader.ReadLineInt32(); // Width
						reader.ReadLineInt32(); // Height
						this.MaxChars = reader.ReadLineInt32();
						this.MinChars = reader.ReadLineInt32();
						reader.ReadLineInt32(); // Rows
						this.ErrorString = reader.ReadLine();
						this.InputLabel = reader.ReadTextBlock();
					};
					break;
				case 2:
					// Must mirror Save line for line, including MaxChars coming before MinChars; a
					// reorder in Save needs a new version number and a new case here.
					parseVersion = () =>
					{
						this.RequireResponse = reader.ReadLineBoolean();
						this.MultiLine = reader.ReadLineBoolean();
						this.CellTextAlign = (ElementAlignment)reader.ReadLineInt32();
						this.CellTextVAlign = (ElementAlignment)reader.ReadLineInt32();
						this.InputLabelPos = (ElementAlignment)reader.ReadLineInt32();
						this.Width = reader.ReadLine();
						this.MaxChars = reader.ReadLineInt32();
						this.MinChars = reader.ReadLineInt32();
						this.Height = reader.ReadLine();
						this.ErrorString = reader.ReadLine();
						this.InputLabel = reader.ReadTextBlock();
					};
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}

			parseVersion();
		}

		public override void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Order of writes is the version 2 file layout read back by Load.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(this.RequireResponse);
			writer.WriteLine(this.MultiLine);
			writer.WriteLine((int)this.CellTextAlign);
			writer.WriteLine((int)this.CellTextVAlign);
			writer.WriteLine((int)this.InputLabelPos);
			writer.WriteLine(this.Width);
			writer.WriteLine(this.MaxChars);
			writer.WriteLine(this.MinChars);
			writer.WriteLine(this.Height);
			writer.WriteLine(this.ErrorString);
			writer.WriteTextBlock(this.InputLabel);
		}

		#endregion

		/// <summary>
		/// Clears the error text on this instance before preview.
		/// </summary>
		public override void PrepareForPreview(IDictionary<string, object> dependencies)
		{
			this.ErrorString = string.Empty;
		}

		#region Properties

		/// <summary>
		/// A cell counts as required exactly when RequireResponse is set.
		/// </summary>
		public override bool Required { get { return this.RequireResponse; } }

		public bool RequireResponse { get; set; }
		public MultiEditValueStatus RequireResponseMEVStatus { get; set; }
		public bool MultiLine { get; set; }
		public MultiEditValueStatus MultiLineMEVStatus { get; set; }
		public int MinChars { get; set; }
		public MultiEditValueStatus MinCharsMEVStatus { get; set; }
		public int MaxChars { get; set; }
		public MultiEditValueStatus MaxCharsMEVStatus { get; set; }
		public string Width { get; set; }
		public MultiEditValueStatus WidthMEVStatus { get; set; }
		public string Height { get; set; }
		public MultiEditValueStatus HeightMEVStatus { get; set; }

		#endregion

		#region MultiEdit

		/// <summary>
		/// The base copies the shared members first; the own values and their statuses are copied
		/// only when the source is also an open-end variable.
		/// </summary>
		public override void CopyFrom(IGridVariable gridVariable)
		{
			base.CopyFrom(gridVariable);

			GridVariableOpenEnd gridVariableOpenEnd = gridVariable as GridVariableOpenEnd;

			if (gridVariableOpenEnd != null)
			{
				this.RequireResponse = gridVariableOpenEnd.RequireResponse;
				this.RequireResponseMEVStatus = gridVariableOpenEnd.RequireResponseMEVStatus;
				this.MultiLine = gridVariableOpenEnd.MultiLine;
				this.MultiLineMEVStatus = gridVariableOpenEnd.MultiLineMEVStatus;
				this.MinChars = gridVariableOpenEnd.MinChars;
				this.MinCharsMEVStatus = gridVariableOpenEnd.MinCharsMEVStatus;
				this.MaxChars = gridVariableOpenEnd.MaxChars;
				this.MaxCharsMEVStatus = gridVariableOpenEnd.MaxCharsMEVStatus;
				this.Width = gridVariableOpenEnd.Width;
				this.WidthMEVStatus = gridVariableOpenEnd.WidthMEVStatus;
				this.Height = gridVariableOpenEnd.Height;
				this.HeightMEVStatus = gridVariableOpenEnd.HeightMEVStatus;
			}
		}

		/// <summary>
		/// Each pair of equal values is carried over; a differing value leaves the constructor
		/// default in the merged object and marks its status Undefined. Example: MinChars 2 and 5
		/// give MinChars 1 with MinCharsMEVStatus Undefined, so the default must not be written
		/// back unless edited.
		/// </summary>
		public override IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
		{
			GridVariableOpenEnd gridVariableOpenEnd = gridVariable as GridVariableOpenEnd;

			if (gridVariableOpenEnd != null)
			{
				GridVariableOpenEnd combineGridVariableOpenEnd = new GridVariableOpenEnd();

				// Shared members are compared through the interface, own members through the cast
				// variable; string fields use ordinal equality.
				if (this.CellTextAlign == gridVariable.CellTextAlign)
				{
					combineGridVariableOpenEnd.CellTextAlign = this.CellTextAlign;
				}
				else
				{
					combineGridVariableOpenEnd.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.CellTextVAlign == gridVariable.CellTextVAlign)
				{
					combineGridVariableOpenEnd.CellTextVAlign = this.CellTextVAlign;
				}
				else
				{
					combineGridVariableOpenEnd.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.ErrorString == gridVariable.ErrorString)
				{
					combineGridVariableOpenEnd.ErrorString = this.ErrorString;
				}
				else
				{
					combineGridVariableOpenEnd.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.InputLabel == gridVariable.InputLabel)
				{
					combineGridVariableOpenEnd.InputLabel = this.InputLabel;
				}
				else
				{
					combineGridVariableOpenEnd.InputLabelMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.InputLabelPos == gridVariable.InputLabelPos)
				{
					combineGridVariableOpenEnd.InputLabelPos = this.InputLabelPos;
				}
				else
				{
					combineGridVariableOpenEnd.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.RequireResponse == gridVariableOpenEnd.RequireResponse)
				{
					combineGridVariableOpenEnd.RequireResponse = this.RequireResponse;
				}
				else
				{
					combineGridVariableOpenEnd.RequireResponseMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.MultiLine == gridVariableOpenEnd.MultiLine)
				{
					combineGridVariableOpenEnd.MultiLine = this.MultiLine;
				}
				else
				{
					combineGridVariableOpenEnd.MultiLineMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.MinChars == gridVariableOpenEnd.MinChars)
				{
					combineGridVariableOpenEnd.MinChars = this.MinChars;
				}
				else
				{
					combineGridVariableOpenEnd.MinCharsMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.MaxChars == gridVariableOpenEnd.MaxChars)
				{
					combineGridVariableOpenEnd.MaxChars = this.MaxChars;
				}
				else
				{
					combineGridVariableOpenEnd.MaxCharsMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.Width == gridVariableOpenEnd.Width)
				{
					combineGridVariableOpenEnd.Width = this.Width;
				}
				else
				{
					combineGridVariableOpenEnd.WidthMEVStatus = MultiEditValueStatus.Undefined;
				}

				if (this.Height == gridVariableOpenEnd.Height)
				{
					combineGridVariableOpenEnd.Height = this.Height;
				}
				else
				{
					combineGridVariableOpenEnd.HeightMEVStatus = MultiEditValueStatus.Undefined;
				}

				return combineGridVariableOpenEnd;
			}

			// A variable of another type is merged by the base rules only.
			return base.CombineForMultiEdit(gridVariable);
		}

		/// <summary>
		/// Nothing to prepare for this variable type.
		/// </summary>
		public override void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
		{
		}

		/// <summary>
		/// Only fields whose status is Modified are copied, so Normal and Undefined fields keep
		/// each target variable's own value.
		/// </summary>
		public override void SaveFromMultiEdit(IGridVariable gridVariable)
		{
			base.SaveFromMultiEdit(gridVariable);

			GridVariableOpenEnd gridVariableOpenEnd = gridVariable as GridVariableOpenEnd;

			if (gridVariableOpenEnd != null)
			{
				if (gridVariableOpenEnd.RequireResponseMEVStatus == MultiEditValueStatus.Modified)
				{
					this.RequireResponse = gridVariableOpenEnd.RequireResponse;
				}

				if (gridVariableOpenEnd.MultiLineMEVStatus == MultiEditValueStatus.Modified)
				{
					this.MultiLine = gridVariableOpenEnd.MultiLine;
				}

				if (gridVariableOpenEnd.MinCharsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.MinChars = gridVariableOpenEnd.MinChars;
				}

				if (gridVariableOpenEnd.MaxCharsMEVStatus == MultiEditValueStatus.Modified)
				{
					this.MaxChars = gridVariableOpenEnd.MaxChars;
				}

				if (gridVariableOpenEnd.WidthMEVStatus == MultiEditValueStatus.Modified)
				{
					this.Width = gridVariableOpenEnd.Width;
				}

				if (gridVariableOpenEnd.HeightMEVStatus == MultiEditValueStatus.Modified)
				{
					this.Height = gridVariableOpenEnd.Height;
				}
			}
		}

		#endregion

		/// <summary>
		/// Both text fields can hold embedded script; the prefixes tell which field an error came
		/// from.
		/// </summary>
		public override void StudyVerify(ILighthouseProject lighthouseProject, int lPage, ErrorQueryResultList errorQueryResults, GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, int lNumSubVars, string errorPrefix, string strQuestName)
		{
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.ErrorString, errorPrefix + "Error Text - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.InputLabel, errorPrefix + "Cell Input Labels - ", true));
		}

		/// <summary>
		/// Adds one text upload symbol per sub-variable; with lNumSubVars of zero or less nothing
		/// is added.
		/// </summary>
		public override void LoadUploadSymbols(ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, GridQuestion oOwner, int iVariableIdx, PredefinedList oVarsPList, PredefinedList oSubVarsPList, int lNumSubVars, string strLoopSuffix = "")
		{
			string fieldDescription = QuestionType.Grid.ToDescription() + " " + QuestionType.OpenEnd.ToDescription();

			for (var j = 0; j < lNumSubVars; ++j)
			{
				UploadSymbol newSymbol = new UploadSymbol()
				{
					SymbolUse = enumType,
					Name = GridQuestionExtensions.GetGridVarName(oOwner.VariableDir, oOwner.Name, iVariableIdx + 1, j + 1) + strLoopSuffix,
					UploadType = "text",
					IsGeneratable = true,
					Verifier = new TextVerifier()
					{
						FieldType = fieldDescription,
						Min = this.MinChars,
						Max = this.MaxChars,
						MultiLine = this.MultiLine
					},
					Owner = oOwner
				};

				// Progress reporting is optional and skipped when no reporter is given.
				if (progress !=null)
					progress.Report(new ProgressUpdate(0, "Loading upload symbol " + newSymbol.Name, null));

				// The delegate reads these values back by position, so this array order must match
				// the casts at indexes 0 to 6 below.
				newSymbol.ToExportSymbolArgs = new object[] { newSymbol.Name, oVarsPList, oSubVarsPList, iVariableIdx, j, oOwner, strLoopSuffix };
				newSymbol.ToExportSymbols = delegate (ICreateExportSymbols oJob, RecodeMap oRecodeMap, object[] oValues)
				{
					string strName = (string)oValues[0];
					PredefinedList oVarsPList1 = (PredefinedList)oValues[1];
					PredefinedList oSubVarsPList1 = (PredefinedList)oValues[2];
					int iVariableIdx1 = (int)oValues[3];
					int j1 = (int)oValues[4];
					GridQuestion oOwner1 = (GridQuestion)oValues[5];
					string strLoopSuffix1 = (string)oValues[6];

					ExportSymbol exportSymbol = new ExportSymbol();
					int lVariableIdx;
					int lSubVarIdx;
					// Recoding can change the row and column numbers used in the export name; the
					// loop suffix is recoded only when a map is given.
					oOwner1.GetRecodeValues(oRecodeMap, iVariableIdx1, j1, oVarsPList1, oSubVarsPList1, out lVariableIdx, out lSubVarIdx);
					if (oRecodeMap != null)
					{
						strLoopSuffix1 = oRecodeMap.RecodeLoopSuffix(lighthouseProject, oOwner1.Name, strLoopSuffix1);
					}

					// Example: owner "Q5", recoded row 2, column 3 and empty suffix give
					// "Q5_r2_c3".
					exportSymbol.Name = oOwner1.Name + "_r" + lVariableIdx.ToString() + "_c" + lSubVarIdx.ToString() + strLoopSuffix1;
					exportSymbol.ExportType = ExportFieldType.String;
					// Fixed-width exports reserve MaxChars characters for the column.
					if (oJob.FixedWidths)
						exportSymbol.Width = this.MaxChars;
					exportSymbol.VariableLabel = oOwner1.GetVariableLabel(oJob, oVarsPList1[iVariableIdx1].GetInternalLabelOrDisplayText() + " " + oSubVarsPList1[j1].GetInternalLabelOrDisplayText() + " ");
					// The upload symbol's name is stored as the export column's data tag.
					exportSymbol.DataTags.Add(strName);
					return new ExportSymbol[] { exportSymbol }.ToList();
				};

				oSymbolTable.Add(newSymbol);
			}
		}

		public override IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName)
		{
			var newGridVariableOpenEnd = new QstItemDictionary("OpenEndVar", true)
			{
				{"name", new QstString(strQuestionName)},
			};

			string optionYNString;

			// Multi-line input is written as type "free", single-line as "fixed".
			if (this.MultiLine)
				optionYNString = "free";
			else
				optionYNString = "fixed";
			newGridVariableOpenEnd.Add("type", new QstString(optionYNString));

			// A non-required cell exports a minimum of 0 whatever MinChars holds; for example
			// MinChars 5 with RequireResponse false gives min 0.
			if (this.RequireResponse)
				newGridVariableOpenEnd.Add("min", new QstInteger(this.MinChars, -1));
			else
				newGridVariableOpenEnd.Add("min", new QstInteger(0, -1));
			newGridVariableOpenEnd.Add("max", new QstInteger(this.MaxChars, -1));
			// Width is written only when not empty; height only for multi-line input with a
			// non-empty Height.
			if (this.Width != "")
				newGridVariableOpenEnd.Add("input_width", new QstString(this.Width));
			if ((this.MultiLine) && (this.Height != ""))
				newGridVariableOpenEnd.Add("input_height", new QstString(this.Height));

			// Error text is converted from embedded script through the project's authoring symbol
			// table and configuration before it is stored.
			if (this.ErrorString != "")
				newGridVariableOpenEnd.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

			return newGridVariableOpenEnd;
		}

		public override void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
		{
			// The type line is always printed; the rest only when question details are selected.
			oFile.Label2("Type");
			oFile.WriteText("Open-end");
            oFile.WriteLine(this.MultiLine ? " (multiple lines)" : " (single line)");
			if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
			{
				oFile.Label2("Required");
				oFile.WriteLine(this.RequireResponse ? "YES" : "NO");
				// Error text needs its own print setting as well as a non-empty value; input
				// labels print whenever they are not empty.
				if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && this.ErrorString != "")
				{
					oFile.Label2("Error Text");
					oFile.WriteLine(this.ErrorString);
				}
				if (this.InputLabel != "")
				{
					oFile.Label2("Cell Input Labels");
					oFile.WriteLine(this.InputLabel);
				}
				oFile.Label2("Min Characters");
				oFile.WriteLine(this.MinChars.ToString());
				oFile.Label2("Max Characters");
				oFile.WriteLine(this.MaxChars.ToString());
			}
		}
	}
}
