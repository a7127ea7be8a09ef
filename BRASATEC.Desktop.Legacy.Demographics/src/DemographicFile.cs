/*
 * Parses a CSV file whose first column holds respondent IDs and whose other columns hold numbers,
 * keeping one RespondentDemographicInfo per ID. The constructor reads the whole file once, while
 * the static helpers reopen it on each call. A first row with any non-blank, non-numeric cell is a
 * labels row, not data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using System.Globalization;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    public class DemographicFile
    {
        /// <summary>
        /// Keyed by the first-column text; Add rejects a repeated ID, which the constructor reports
        /// as a duplicate.
        /// </summary>
        private readonly Dictionary<string, RespondentDemographicInfo> _respondents;

        /// <summary>
        /// Reads a demographics file into memory.
        /// Causes IO Exception if the file path cannot be found or the file is open in another application.
        /// Causes Exception if the stream has duplicate respondent IDs, non-numeric values, or bad structure.
        /// </summary>
        public DemographicFile(string fileName, CultureInfo locale, CancellationToken cancellationToken)
        {
            _respondents = new Dictionary<string, RespondentDemographicInfo>();

            try
            {
                // Opens the file in a separate pass before the reader below opens it.
                VariableLabels = GetVariableLabels(fileName, locale);
                using (var reader = new CsvFileReader(fileName, false, locale))
                {
                    // The 1-based file row of the current record, used only in error messages; it
                    // moves past a labels row so reported rows match the file.
                    int lnum = 1;
                    string[] items = reader.ReadRecord();
                    // The first row's width, header or not, is the width every data row must have.
                    int length = items.Length;

                    // Check for labels row.
                    if (items.Any(t => !String.IsNullOrWhiteSpace(t) && !double.TryParse(t, NumberStyles.Number, locale, out var value)))
                    {
                        // Read again.
                        ++lnum;
                        // Now items is the first data row, or null if the file holds only labels.
                        items = reader.ReadRecord();
                    }

                    // On cancellation the loop just stops, keeping the respondents read so far
                    // without any exception.
                    while (items != null && !cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            if (items.Length != length)
                                throw new Exception($"On row {lnum}, {length} columns were expected but {items.Length} were found. Demographic files should be rectangular.");

                            // Column 0 is the ID, so "R7,2,,5" gives [2, NaN, 5]: a blank cell
                            // becomes NaN instead of an error.
                            double[] vals = new double[items.Length - 1];
                            for (int i = 1; i < items.Length; i++)
                            {
                                if (String.IsNullOrWhiteSpace(items[i]))
                                    vals[i - 1] = double.NaN;
                                else
                                    vals[i - 1] = double.Parse(items[i], locale);
                            }

                            _respondents.Add(items[0], new RespondentDemographicInfo(items[0], vals));
                            ++lnum;
                            items = reader.ReadRecord();
                        }
                        catch (ArgumentException)
                        {
                            // Dictionary.Add throws ArgumentException for a repeated ID; parse
                            // failures arrive as FormatException below.
                            throw new ArgumentException($"On or near line {lnum}: There is a duplicate respondent number in the demographic data.");
                        }
                        catch (FormatException)
                        {
                            throw new Exception($"On or near line {lnum}: One or more fields cannot be converted to numbers.");
                        }
                        catch (Exception e)
                        {
                            // Catches the width check and anything else; the outer handler wraps
                            // every non-IO exception again, so callers get a plain Exception even
                            // for duplicates.
                            throw new Exception($"On or near line {lnum}: {e.Message}");
                        }
                    }
                }
            }
            catch (IOException e)
            {
                // Keeps the reader's original IOException as the inner exception.
                throw new IOException("The file '" + fileName + "' could not be opened. It may be open in another application.", e);
            }
            catch (Exception e)
            {
                throw new Exception("An error occurred reading the demographics file. The file may be corrupted or have non-numeric values (excluding the header row). More information: " + e.Message);
            }
        }

        /// <summary>
        /// Gets the variable labels for this file.
        /// </summary>
        public IList<string> VariableLabels { get; }


        /// <summary>
        /// Gets all valid respondent IDs
        /// </summary>
        public IEnumerable<string> RespondentIDs
        {
            get { return _respondents.Keys; }
        }

        /// <summary>
        /// Gets the demographic information for a specific respondent, null if the ID is not found in the file.
        /// </summary>
        public RespondentDemographicInfo this[string id]
        {
            get
            {
                if (_respondents.TryGetValue(id, out var info))
                {
                    return info;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds an array of maximum values for demographic variables (one max value for each variable) from an epic file.
        /// </summary>
        public static int[] BuildDemographicCategories(string fileName, CultureInfo locale)
        {
            DemographicFile info = new DemographicFile(fileName, locale, CancellationToken.None);
            var ret = new int[info.GetVariableCount()];
            ret.InitializeZero();

            foreach (var respondent in info._respondents.Values)
            {
                for (int i = 0; i < respondent.VariableCount; i++)
                {
                    // A column keeps its running maximum only while every value is a positive
                    // whole number; NaN fails the Floor/Ceiling test, and once a column is -1 the
                    // ret[i] >= 0 test keeps it there. Values 1, 3, 2 give 3; adding 0 or 2.5
                    // gives -1.
                    if (ret[i] >= 0 && Math.Floor(respondent.Variables[i]) == Math.Ceiling(respondent.Variables[i]) && respondent.Variables[i] > 0)
                        ret[i] = Math.Max(ret[i], Convert.ToInt32(respondent.Variables[i]));
                    else
                        ret[i] = -1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets a list of strings with the list of the demographic variable names in each section.
        /// </summary>
        public static IList<string> GetVariableLabels(string fileName, CultureInfo locale)
        {
            using (var sr = new CsvFileReader(fileName, false, locale))
            {
                string[] line = sr.ReadRecord();

                if (line == null)
                    return Array.Empty<string>();

                // Attempt to detect labels row.
                bool labelsFound = false;
                if (line != null)
                {
                    foreach (var str in line)
                    {
                        // This check does not pass a culture, unlike the constructor's check.
                        if (!string.IsNullOrWhiteSpace(str) && !double.TryParse(str, out _))
                        {
                            labelsFound = true;
                            break;
                        }
                    }
                }

                // For "ID,Age,Region" the result is [Age, Region]; a numeric first row "17,3,5"
                // gives [Variable1, Variable2].
                string[] names = new string[line.Length - 1];

                if (labelsFound)
                {
                    // Trim the respondent id.
                    for (int i = 1; i < line.Length; i++)
                        names[i - 1] = line[i];
                }
                else
                {
                    for (int i = 1; i < line.Length; i++)
                        names[i - 1] = $"Variable{i}";
                }

                return names;
            }
        }

        private int GetVariableCount()
        {
            // Takes the first respondent's count; the width check makes all rows equal, and no
            // respondents gives 0.
            foreach (var respondent in _respondents.Values)
                return respondent.VariableCount;

            return 0;
        }
    }
}
