/*
 * Reads and writes translation tables as Excel 2007 workbooks using the Infragistics document
 * library, filling in the LanguageFile base class. Save writes a single sheet named after
 * StudyName, with an Id column, one source column, one target column and one row per stored
 * translation unit. On load, the base class calls FetchDocument, ValidateDocument and
 * ReadTranslationUnits in that order. The first two return an error message for the base class to
 * show, while ReadTranslationUnits reports its own errors. Header columns may sit in any position,
 * and several target columns are allowed, each stored under its own language name.
 */
using Infragistics.Documents.Excel;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Workbook is the document type that the base class passes between the three load steps.
    /// </summary>
    public class ExcelLanguageFile : LanguageFile<Workbook>
	{
		#region Lifecycle
		public ExcelLanguageFile()
			: base()
		{
		}
		#endregion

		#region Save an Language File
		public override bool Save(string fileName)
		{
			try
			{
				Workbook oWorkbook = new Workbook(WorkbookFormat.Excel2007);
				Worksheet oWorksheet = oWorkbook.Worksheets.Add(StudyName);
				WorksheetRow oWorksheetRowHeader;
				WorksheetCell oWorksheetCellA1;
				WorksheetCell oWorksheetCellB1;
				WorksheetCell oWorksheetCellC1;

				// Column A holds ids; columns B and C hold source and target text, wider and
				// wrapped.
				oWorksheet.Columns[0].SetWidth(30, WorksheetColumnWidthUnit.Character);
				oWorksheet.Columns[1].SetWidth(60, WorksheetColumnWidthUnit.Character);
				oWorksheet.Columns[1].CellFormat.WrapText = ExcelDefaultableBoolean.True;
				oWorksheet.Columns[2].SetWidth(60, WorksheetColumnWidthUnit.Character);
				oWorksheet.Columns[2].CellFormat.WrapText = ExcelDefaultableBoolean.True;

				// Header
				oWorksheetRowHeader = oWorksheet.Rows[0];
				oWorksheetCellA1 = oWorksheetRowHeader.Cells[0];
				oWorksheetCellA1.Value = LanguageFile<Workbook>.idHeaderText;
				oWorksheetCellA1.CellFormat.Alignment = HorizontalCellAlignment.Left;
				oWorksheetCellA1.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
				oWorksheetCellA1.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				oWorksheetCellB1 = oWorksheetRowHeader.Cells[1];
				// The header must contain the Source: and Target: prefixes so that loading can
				// find these columns; the reader strips the prefix and trims, so Source: English
				// reads back as English.
				oWorksheetCellB1.Value = "Source: " + this.SourceLanguage;
				oWorksheetCellB1.CellFormat.Alignment = HorizontalCellAlignment.Left;
				oWorksheetCellB1.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
				oWorksheetCellB1.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				oWorksheetCellC1 = oWorksheetRowHeader.Cells[2];
				oWorksheetCellC1.Value = "Target: " + this.TargetLanguage;
				oWorksheetCellC1.CellFormat.Alignment = HorizontalCellAlignment.Left;
				oWorksheetCellC1.CellFormat.BottomBorderStyle = CellBorderLineStyle.Thin;
				oWorksheetCellC1.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;

				WorksheetRow oWorksheetRow;
				WorksheetCell oWorksheetCellA;
				WorksheetCell oWorksheetCellB;
				WorksheetCell oWorksheetCellC;

				// Row 0 is the header, so translation units start at row 1, in the dictionary's
				// enumeration order.
				int iWorksheetRow = 1;
				foreach (KeyValuePair<string, string[]> oTranslationUnit in this.translationUnits)
				{
					oWorksheetRow = oWorksheet.Rows[iWorksheetRow];

					oWorksheetCellA = oWorksheetRow.Cells[0];
					oWorksheetCellA.Value = oTranslationUnit.Key;

					oWorksheetCellB = oWorksheetRow.Cells[1];
					// Index 0 holds source text and index 1 holds target text; both are trimmed
					// before writing.
					oWorksheetCellB.Value = oTranslationUnit.Value[0].Trim();

					oWorksheetCellC = oWorksheetRow.Cells[2];
					oWorksheetCellC.Value = oTranslationUnit.Value[1].Trim();

					iWorksheetRow++;
				}

				// Keeps the header row and the Id and source columns in view while scrolling.
				oWorksheet.DisplayOptions.PanesAreFrozen = true;
				oWorksheet.DisplayOptions.FrozenPaneSettings.FrozenRows = 1;
				oWorksheet.DisplayOptions.FrozenPaneSettings.FrozenColumns = 2;

				// The workbook is written to a temporary file first and only then replaces the
				// existing file, so a failure while building or writing leaves the old file in place.
				string tempFileName = fileName + ".tmp";
				using (FileStream oStream = File.Create(tempFileName))
				{
					oWorkbook.Save(oStream);
				}

				// File.Replace needs an existing destination, so a new file is moved into place
				// instead.
				if (File.Exists(fileName))
				{
					File.Replace(tempFileName, fileName, null);
				}
				else
				{
					File.Move(tempFileName, fileName);
				}
			}
			catch (Exception oException)
			{
				// Errors are traced and shown in a dialog, then turned into a false return;
				// nothing is rethrown.
				Trace.WriteLine(string.Format("{0} - Save {1} failure. {2}", DateTime.Now, "ExcelLanguageFile", oException.Message));

				LighthouseApplicationSingleton.Instance.DialogService.Present(oException.Source + ". " + oException.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

				return false;
			}
			return true;
		}
		#endregion

		#region Load an Language File
		/// <summary>
		/// Never throws: a missing file or a failed load yields a null document, false and a
		/// message.
		/// </summary>
		protected override bool FetchDocument(string fileName, out Workbook document, out string errorMessage)
		{
			if (!File.Exists(fileName))
			{
				document = null;

				errorMessage = fileName + " does not exist.";
				return false;
			}

			try
			{
				document = Workbook.Load(fileName);
				errorMessage = null;
				return true;
			}
			catch (Exception ex)
			{
				document = null;
				errorMessage = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Checks only the first row of the first worksheet, which needs a cell exactly equal to
		/// Id, exactly one cell containing Source: and at least one cell containing Target:.
		/// </summary>
		protected override bool ValidateDocument(string fileName, Workbook document, out string errorMessage)
		{
			if (document.Worksheets.Count == 0)
			{
				errorMessage = "The selected Excel file '" + fileName + "' does not contain any worksheets.";
				return false;
			}

			WorksheetRow oWorksheetRowHeader = document.Worksheets[0].Rows[0];

			if (oWorksheetRowHeader.Cells.Count(c => c.GetText() == LanguageFile<Workbook>.idHeaderText) == 0)
			{
				errorMessage = "The selected Excel file '" + fileName + "' does not have an Id column in the first worksheet.";
				return false;
			}

			// Contains matches the prefix anywhere in the cell text, not only at the start.
			int sourceLanguagesFound = oWorksheetRowHeader.Cells.Count(c => c.GetText().Contains(LanguageFile<Workbook>.sourceHeaderPrefix));

			if (sourceLanguagesFound == 0)
			{
				errorMessage = "The selected Excel file '" + fileName + "' does not have a \"Source: [language]\" column in the first worksheet.";
				return false;
			}

            if (sourceLanguagesFound > 1)
			{
				errorMessage = "The selected Excel file '" + fileName + "' has more than one \"Source: [language]\" column in the first worksheet. Please remove extra \"Source: [language]\" columns and try again.";
				return false;
			}

			if (oWorksheetRowHeader.Cells.Count(c => c.GetText().Contains(LanguageFile<Workbook>.targetHeaderPrefix)) == 0)
			{
				errorMessage = "The selected Excel file '" + fileName + "' does not have a \"Target: [language]\" column in the first worksheet.";
				return false;
			}

			errorMessage = null;
			return true;
		}

		/// <summary>
		/// Fills the dictionary as id to target language to [source, target]; with headers Id,
		/// Source: English, Target: German, Target: French, row Q1 gives Q1 to German and Q1 to
		/// French, each with the same English text.
		/// </summary>
		protected override bool ReadTranslationUnits(Workbook document, IDictionary<string, IDictionary<string, string[]>> translationUnitLanguages)
		{
			try
			{
				Worksheet oWorksheet = document.Worksheets[0];
				WorksheetRow oWorksheetRowHeader = oWorksheet.Rows[0];

				// Report headers can be in any column
				int iColTranslationID;
				int iColSource;
				var targetColumns = new Dictionary<int, string>();

				// Single throws if the header has more than one Id cell; the catch below reports
				// that error.
				iColTranslationID = oWorksheetRowHeader.Cells.Single(c => c.GetText() == LanguageFile<Workbook>.idHeaderText).ColumnIndex;

				WorksheetCell oSourceWorksheetCell = oWorksheetRowHeader.Cells.Where(c => c.GetText().Contains(LanguageFile<Workbook>.sourceHeaderPrefix)).Single();
				this.SourceLanguage = oSourceWorksheetCell.GetText().Replace(LanguageFile<Workbook>.sourceHeaderPrefix, "").Trim();
				iColSource = oSourceWorksheetCell.ColumnIndex;

				// The first target column found becomes TargetLanguage, which
				// FinalizeTranslationUnits later uses to pick each unit's pair.
				var pickedTargetLanguage = false;
				foreach (var cell in oWorksheetRowHeader.Cells.Where(c => c.GetText().Contains(LanguageFile<Workbook>.targetHeaderPrefix)))
				{
					var targetLanguage = cell.GetText().Replace(LanguageFile<Workbook>.targetHeaderPrefix, "").Trim();
					targetColumns[cell.ColumnIndex] = targetLanguage;
					if (!pickedTargetLanguage)
					{
						this.TargetLanguage = targetLanguage;
						pickedTargetLanguage = true;
					}
				}

				bool bBlankRowEncountered = false;
				int i = 1;
				// Reading stops at the first row whose Id cell is empty, so rows after a gap are
				// never read.
				while (!bBlankRowEncountered)
				{
					WorksheetRow oWorksheetRow = oWorksheet.Rows[i];
					string strTranslationId = oWorksheetRow.Cells[iColTranslationID].GetText();

					if (!string.IsNullOrEmpty(strTranslationId))
					{
						var sourceValue = oWorksheetRow.Cells[iColSource].GetText();

						foreach (var targetLanguage in targetColumns)
						{
							var targetValue = oWorksheetRow.Cells[targetLanguage.Key].GetText();
							if (!translationUnitLanguages.ContainsKey(strTranslationId))
							{
								translationUnitLanguages[strTranslationId] = new Dictionary<string, string[]>();
							}
							// A repeated id with the same language, or two target columns with the
							// same language name, overwrites the earlier pair.
							translationUnitLanguages[strTranslationId][targetLanguage.Value] = new string[] { sourceValue, targetValue };
						}
					}
					else
					{
						bBlankRowEncountered = true;
					}

					i++;
				}
			}
			catch (Exception ex)
			{
				// Errors are traced and shown in a dialog, then reported to Load as false.
				Trace.WriteLine(string.Format("{0} - Read {1} failure. {2}", DateTime.Now, "ExcelLanguageFile", ex.Message));

				LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

				return false;
			}
			return true;
		}
		#endregion
	}
}
