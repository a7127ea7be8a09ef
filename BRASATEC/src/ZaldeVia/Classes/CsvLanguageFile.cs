/*
 * Turns translation units into a CSV document and back. The document has an Id column, one
 * "Source: language" column and one or more "Target: language" columns. Save writes the current
 * units through a temporary file. FetchDocument loads a file, ValidateDocument checks its header
 * row, and ReadTranslationUnits fills a map from each id to its target languages, and from each
 * language to a source/target text pair. Errors while saving or reading are traced and shown in a
 * dialog, and the method returns false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// CSV form of a language file; the shared id and header prefix texts and the translation unit
    /// store come from the LanguageFile base.
    /// </summary>
    public class CsvLanguageFile : LanguageFile<CsvDocument>
    {
        public CsvLanguageFile()
            : base()
        {
        }

        /// <summary>
        /// Returns true when the file was written; any exception is reported to the user and turns
        /// into false.
        /// </summary>
        public override bool Save(string fileName)
        {
            try
            {
                CsvDocument csvFile = new CsvDocument();
                // The header row always has exactly three columns in this order: id, source,
                // target.
                csvFile.Headers.Add(idHeaderText);
                csvFile.Headers.Add("Source: " + SourceLanguage);
                csvFile.Headers.Add("Target: " + TargetLanguage);

                foreach (KeyValuePair<string, string[]> keyValuePair in translationUnits)
                {
                    // Each unit's value holds the source text at index 0 and the target text at
                    // index 1; both are trimmed on the way out but the key is not.
                    csvFile.Records.Add(new string[] { keyValuePair.Key, keyValuePair.Value[0].Trim(), keyValuePair.Value[1].Trim() });
                }

                // The file is written to a temporary file first and only then replaces the existing
                // file, so a failure while writing leaves the old file in place.
                string tempFileName = fileName + ".tmp";
                csvFile.Save(tempFileName);

                // File.Replace needs an existing destination, so a first save moves the temporary
                // file into place instead.
                if (File.Exists(fileName))
                    File.Replace(tempFileName, fileName, null);
                else
                    File.Move(tempFileName, fileName);

            }
            catch (Exception exc)
            {
                // The trace line carries a timestamp, the class name and the message; the dialog
                // then shows the exception source and message.
                System.Diagnostics.Trace.WriteLine(String.Format("{0} - Save {1} failure. {2}", DateTime.Now.ToString(), "CsvLanguageFile", exc.Message));
                LighthouseApplicationSingleton.Instance.DialogService.Present(exc.Source + ". " + exc.Message, "Lighthouse Studio"
                                                                                                                                         , UserInteractionOption.OK
                                                                                                                                         , UserInteractionIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports failure through the return value and errorMessage rather than by throwing; the
        /// document is null whenever false is returned.
        /// </summary>
        protected override bool FetchDocument(string fileName, out CsvDocument document, out string errorMessage)
        {
            if (!File.Exists(fileName))
            {
                document = null;
                errorMessage = fileName + " does not exist.";
                return false;
            }

            try
            {
                // Any load error, such as a locked or malformed file, is caught below and its
                // message passed back.
                document = CsvDocument.Load(fileName);
                errorMessage = null;
                return true;
            }
            catch (Exception exc)
            {
                document = null;
                errorMessage = exc.Message;
                return false;
            }
        }

        /// <summary>
        /// Header checks only; the records are not looked at here.
        /// </summary>
        protected override bool ValidateDocument(string fileName, CsvDocument document, out string errorMessage)
        {
            if (document.Headers.Count == 0)
            {
                errorMessage = "The selected Csv file '" + fileName + "' does not contain a header row.";
                return false;
            }

            // The id column must match the id header text exactly, while the source and target
            // checks below only need the prefix to appear somewhere in the header.
            if (document.Headers.Count(c => c == idHeaderText) == 0)
            {
                errorMessage = "The selected Csv file '" + fileName + "' does not have an Id column.";
                return false;
            }

            int sourceHeaders = document.Headers.Count(c => c.Contains(sourceHeaderPrefix));

            if (sourceHeaders == 0)
            {
                errorMessage = "The selected Csv file '" + fileName + "' does not have a \"Source: [language]\" column.";
                return false;
            }

            // More than one source column is rejected because the reader takes a single source
            // index.
            if (sourceHeaders > 1)
            {
                errorMessage = "The selected Csv file '" + fileName + "' has more than one \"Source: [language]\" column. Please remove extra \"Source: [language]\" columns and try again.";
                return false;
            }

            // Any number of target columns is allowed, so one file can carry several target
            // languages.
            if (document.Headers.Count(c => c.Contains(targetHeaderPrefix)) == 0)
            {
                errorMessage = "The selected Csv file '" + fileName + "' does not have a \"Target: [language]\" column.";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Fills translationUnitLanguages as id, then target language, then {source, target}; a row
        /// whose id repeats an earlier one overwrites that id's entries for the same languages.
        /// </summary>
        protected override bool ReadTranslationUnits(CsvDocument document, IDictionary<string, IDictionary<string, string[]>> translationUnitLanguages)
        {
            try
            {
                int idIndex;
                int sourceIndex;
                Dictionary<int, string> targetLanguages = new Dictionary<int, string>();


                // These lookups only find a column when the headers meet the checks in
                // ValidateDocument.
                idIndex = document.Headers.IndexOf(idHeaderText);
                sourceIndex = (document.Headers).IndexOf(c => c.Contains(sourceHeaderPrefix));
                // For example "Source: English" becomes "English" once the prefix is removed and
                // the rest is trimmed.
                SourceLanguage = document.Headers[sourceIndex].Replace(sourceHeaderPrefix, "").Trim();

                bool firstTarget = true;
                // Targets are taken in header order, and the column index maps to the language
                // name after its prefix is removed.
                foreach (string targetHeader in document.Headers.Where(c => c.Contains(targetHeaderPrefix)))
                {
                    string targetLanguage = targetHeader.Replace(targetHeaderPrefix, "").Trim();
                    int targetIndex = document.Headers.IndexOf(targetHeader);
                    targetLanguages[targetIndex] = targetLanguage;

                    // Only the first target column sets TargetLanguage, although every target
                    // column is read.
                    if (firstTarget)
                    {
                        TargetLanguage = targetLanguage;
                        firstTarget = false;
                    }
                }

                foreach (string[] row in document.Records)
                {
                    // A row with fewer cells than a needed column index throws here, which is
                    // caught below and ends the read with false.
                    string id = row[idIndex];
                    string sourceText = row[sourceIndex];

                    foreach (KeyValuePair<int, string> keyValuePair in targetLanguages)
                    {
                        string targetText = row[keyValuePair.Key];

                        // The inner map is created lazily, the first time an id is seen.
                        if (!translationUnitLanguages.ContainsKey(id))
                            translationUnitLanguages[id] = new Dictionary<string, string[]>();

                        translationUnitLanguages[id][keyValuePair.Value] = new string[] { sourceText, targetText };
                    }
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(String.Format("{0} - Read {1} failure. {2}", DateTime.Now.ToString(), "CsvLanguageFile", exc.Message));
                LighthouseApplicationSingleton.Instance.DialogService.Present(exc.Message, "Lighthouse Studio"
                                                                                                                                         , UserInteractionOption.OK
                                                                                                                                         , UserInteractionIcon.Error);
                return false;
            }
            return true;
        }
    }
}
