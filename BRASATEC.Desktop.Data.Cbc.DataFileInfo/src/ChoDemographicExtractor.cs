/*
 * Reads a legacy choice file one respondent at a time to work with its demographic values. Extract
 * writes them to a delimited text file, RetrieveDemographicLabels makes generic names sized to the
 * widest respondent, and RetrieveDemographicCategories decides for each demographic column whether
 * its values look like category codes. Each method opens its own reader, makes one full pass, and
 * checks for cancellation once per respondent. Errors are caught and traced, and callers learn of
 * them through a false or null return instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Cbc.LegacyCho;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    [ExcludeFromCodeCoverage]
    public static class ChoDemographicExtractor
    {
        /// <summary>
        /// Extracts the demographic data and writes it into a file.
        /// </summary>
        /// <param name="strCho">The choice file.</param>
        /// <param name="strDemoFile">The demo file.</param>
        /// <param name="culture">The computers culture.</param>
		/// <param name="cancellationToken">A token used to cancel the operation.</param>
        /// <param name="strResults">Results of the query.</param>
        public static bool Extract(string strCho, string strDemoFile, CultureInfo culture, CancellationToken cancellationToken, ref string strResults)
        {
            var returnVal = true;

            try
            {
                using (var qf = LegacyChoiceFileReader.Open(strCho))
                {
                    // The output is written in ASCII and replaces any existing file, because
                    // append is false.
                    using (var sw = new StreamWriter(strDemoFile, false, Encoding.ASCII))
                    {
                        // The header is built from the first respondent only, so its column count
                        // comes from that respondent's demographics.
                        var wroteHeader = false;

                        var respondent = qf.ReadNextRespondent();
                        while (respondent != null)
                        {
                            var sb = new StringBuilder();

                            if (!wroteHeader)
                            {
                                wroteHeader = true;
                                sb.Append("RespondentNumber");

                                if (respondent.Demographics != null)
                                {
                                    var count = 1;
                                    foreach (var dVal in respondent.Demographics)
                                        sb.AppendFormat("{0}Variable{1}", culture.TextInfo.ListSeparator, count++);
                                }

                                sb.AppendLine();
                            }

                            sb.Append(respondent.ID);

                            if (respondent.Demographics != null)
                            {
                                foreach (var dVal in respondent.Demographics)
                                    sb.AppendFormat(culture, "{0}{1}", culture.TextInfo.ListSeparator, dVal);
                            }
                            sw.WriteLine(sb.ToString());

                            // A cancel request throws OperationCanceledException, which the catch
                            // below handles, so a cancelled run returns false and deletes the
                            // partial file.
                            cancellationToken.ThrowIfCancellationRequested();

                            respondent = qf.ReadNextRespondent();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                strResults = ex.Message;
                returnVal = false;
                // This runs after the using blocks have disposed the writer.
                File.Delete(strDemoFile);
            }

            return returnVal;
        }

        /// <summary>
        /// Retrieves the demographic labels.
        /// </summary>
        /// <param name="strCho">The choice file name.</param>
		/// <param name="cancellationToken">A token used to cancel the operation.</param>
        public static IList<string> RetrieveDemographicLabels(string strCho, CancellationToken cancellationToken)
        {
            try
            {
                using (var qf = LegacyChoiceFileReader.Open(strCho))
                {
                    var demoCount = 0;

                    var respondent = qf.ReadNextRespondent();
                    while (respondent != null)
                    {
                        // Takes the largest DemographicCount over all respondents; a maximum of 3
                        // gives Var1, Var2 and Var3.
                        demoCount = Math.Max(demoCount, respondent.DemographicCount);

                        cancellationToken.ThrowIfCancellationRequested();

                        respondent = qf.ReadNextRespondent();
                    }

                    return Enumerable.Range(1, demoCount).Select(x => $"Var{x}").ToArray();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any failure, cancellation included, gives null instead of a list.
                return null;
            }
        }

        /// <summary>
        /// Retrieves the demographic categories.
        /// </summary>
        /// <param name="strCho">The choice file name.</param>
		/// <param name="cancellationToken">A token used to cancel the operation.</param>
        public static IList<int> RetrieveDemographicCategories(string strCho, CancellationToken cancellationToken)
        {
            try
            {
                using (var qf = LegacyChoiceFileReader.Open(strCho))
                {
                    // Maps each column index to the largest positive whole value seen there, or to
                    // -1 once that column holds any value that is fractional, zero or negative.
                    var catInfo = new Dictionary<int, int>();
                    var respondent = qf.ReadNextRespondent();
                    while (respondent != null)
                    {
                        for (int i = 0; i < respondent.DemographicCount; i++)
                        {
                            if (!catInfo.ContainsKey(i))
                                catInfo[i] = 0;

                            // Once a column is -1, the first test keeps it at -1. For example,
                            // values 1, 3 and 2 give 3, while any 0 or 2.5 gives -1.
                            if (catInfo[i] >= 0 && Math.Floor(respondent.Demographics[i]) == Math.Ceiling(respondent.Demographics[i]) && respondent.Demographics[i] > 0)
                                catInfo[i] = Math.Max(catInfo[i], Convert.ToInt32(respondent.Demographics[i]));
                            else
                                catInfo[i] = -1;
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        respondent = qf.ReadNextRespondent();
                    }

                    // Sorting by key returns one entry per column in column order, including
                    // columns that only some respondents have.
                    return catInfo.OrderBy(p => p.Key).Select(p => p.Value).ToArray();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return null;
            }
        }

    }
}
