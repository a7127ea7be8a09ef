/*
 * Reads a legacy choice file one respondent at a time and either writes each respondent's
 * demographic values to a delimited text file or scans them to report per-column labels and
 * category counts. Each public method opens its own reader, so every call is a separate full pass
 * over the file. Each call runs the same sequence: set up the optional progress meter, loop over
 * ReadNextRespondent and check for cancel before using each respondent, then close the reader and
 * end the meter in finally. Cancel and error map to a return value instead of an exception.
 */
using BRASATEC.Application;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.Data.CBC
{
    public static class ChoDemographicExtractor
    {
        /// <summary>
        /// Writes one header line, built from the first respondent's demographic count, then one
        /// row per respondent. The columns are separated by the culture's list separator. Returns
        /// false, with the message in strResults, on any failure.
        /// </summary>
        public static bool Extract(string strCho, string strDemoFile, CultureInfo culture, IProgressMeter progress, ref string strResults)
        {
            bool bResult = true;
            LegacyChoiceFileReader choIn = null;
            try
            {
                // The reader is opened before the output writer, so if creating the writer throws,
                // finally still closes the reader.
                choIn = LegacyChoiceFileReader.Open(strCho);
                // The file is overwritten, not appended to. Because the encoding is ASCII,
                // characters outside ASCII, such as a non-ASCII list separator, are written as
                // '?'.
                using (StreamWriter demoOut = new StreamWriter(strDemoFile, false, Encoding.ASCII))
                {
                    // The header is built from the first respondent only. With no respondents the
                    // output file is created but left empty, and later rows may hold more or fewer
                    // values than the header names.
                    bool bWroteHeader = false;
                    if (progress != null)
                    {
                        progress.EnableCancel(true);
                        progress.EnableVisualProgress(false);
                        progress.Begin();
                    }

                    CBCRespondent resp = null;
                    while (choIn.ReadNextRespondent(out resp))
                    {
                        // On cancel, the partial file is closed and deleted, and the method still
                        // returns true. Disposing the writer after Close is harmless.
                        if (progress != null && progress.CheckForCancel())
                        {
                            demoOut.Close();
                            File.Delete(strDemoFile);
                            break;
                        }

                        StringBuilder strBuilder = new StringBuilder();
                        if (!bWroteHeader)
                        {
                            bWroteHeader = true;

                            strBuilder.Append("RespondentNumber");
                            if (resp.Demographics != null)
                            {
                                // For three values and a "," separator the header is
                                // "RespondentNumber,Variable1,Variable2,Variable3". It shares one
                                // WriteLine with the first data row.
                                int iDemo = 1;
                                foreach (double demo in resp.Demographics)
                                {
                                    strBuilder.AppendFormat("{0}Variable{1}", culture.TextInfo.ListSeparator, iDemo++);
                                }
                            }
                            strBuilder.AppendLine();
                        }

                        strBuilder.Append(resp.ID);
                        
                        if(resp.Demographics != null)
                        {
                            // For ID 7 with values 1 and 2.5, en-US gives "7,1,2.5" and de-DE
                            // gives "7;1;2,5". A null Demographics yields a row holding just the
                            // ID.
                            foreach (double demo in resp.Demographics)
                            {
                                // Numbers use the culture passed in, the same culture that
                                // supplies the list separator.
                                strBuilder.AppendFormat(culture, "{0}{1}", culture.TextInfo.ListSeparator, demo);
                            }
                        }

                        demoOut.WriteLine(strBuilder.ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                // strResults is assigned only here, so on success it keeps whatever the caller
                // passed in. If the failure comes after the writer opened, the using block has
                // already disposed it, and lines written so far stay in the file.
                strResults = exc.Message;
                bResult = false;
            }
            finally
            {
                // The IsOpen check means Close is called only on a reader that Open returned and
                // that is still open.
                if (choIn != null)
                {
                    if (choIn.IsOpen)
                    {
                        choIn.Close();
                    }
                }

                if (progress != null)
                {
                    progress.End();
                }
            }

            // True means either every respondent was written or the user cancelled.
            return bResult;
        }

        /// <summary>
        /// Label count is the largest demographic count across respondents, so respondents with
        /// fewer values do not shrink it. Returns null on cancel or error. The labels use "Var",
        /// while Extract's header uses "Variable".
        /// </summary>
        public static IEnumerable<string> RetrieveDemographicLabels(string strCho, IProgressMeter progress)
        {
            LegacyChoiceFileReader reader = null;
            try
            {
                if(progress != null)
                {
                    progress.EnableCancel(true);
                    progress.EnableVisualProgress(false);
                    progress.Begin();
                }

                // Starting at zero makes a file with no respondents return an empty sequence, not
                // null. Counts 2, 5 and 3 give Var1 through Var5.
                int iNumDemo = 0;
                CBCRespondent resp = null;
                reader = LegacyChoiceFileReader.Open(strCho);
                while(reader.ReadNextRespondent(out resp))
                {
                    if(progress != null && progress.CheckForCancel())
                    {
                        // Returning from inside try still runs finally, which closes the reader
                        // and ends the meter.
                        return null;
                    }
                    iNumDemo = Math.Max(iNumDemo, resp.DemographicCount);
                }
                // Select is deferred, but it captures only the count, so enumerating it after the
                // reader is closed reads nothing from the file.
                return Enumerable.Range(1, iNumDemo).Select<int, string>(x => string.Format("Var{0}", x));
            }
            catch (Exception)
            {
                // The exception message is discarded, so callers cannot tell an error from a
                // cancel.
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    if (reader.IsOpen)
                    {
                        reader.Close();
                    }
                }

                if (progress != null)
                {
                    progress.End();
                }
            }
        }

        /// <summary>
        /// For each demographic column: the largest value if every value is a positive whole
        /// number, otherwise -1. For example, 1, 3, 2 gives 3, and 1, 2.5 gives -1.
        /// </summary>
        public static IEnumerable<int> RetrieveDemographicCategories(string strCho, IProgressMeter progress)
        {
            LegacyChoiceFileReader reader = null;
            try
            {
                if (progress != null)
                {
                    progress.EnableCancel(true);
                    progress.EnableVisualProgress(false);
                    progress.Begin();
                }

                // Keys are column indexes. A column is added the first time a respondent has that
                // many values, so a column present in only some respondents is judged on those
                // respondents alone.
                Dictionary<int, int> dictDemos = new Dictionary<int, int>();
                CBCRespondent resp = null;
                reader = LegacyChoiceFileReader.Open(strCho);
                while (reader.ReadNextRespondent(out resp))
                {
                    if (progress != null && progress.CheckForCancel())
                    {
                        return null;
                    }

                    // This loop is bounded by DemographicCount but indexes Demographics, so it
                    // relies on the two agreeing in length.
                    for (int i = 0; i < resp.DemographicCount; i++)
                    {
                        if (!dictDemos.ContainsKey(i))
                        {
                            dictDemos[i] = 0;
                        }

                        // Floor equals Ceiling only for whole numbers, and NaN fails the test. The
                        // "> 0" test sends zero and negative values to -1. A whole value too large
                        // for int makes Convert.ToInt32 throw, and the method then returns null.
                        if (dictDemos[i] >= 0 && Math.Floor(resp.Demographics[i]) == Math.Ceiling(resp.Demographics[i]) && resp.Demographics[i] > 0)
                        {
                            // Once a column is -1, it stays -1 for the rest of the file.
                            dictDemos[i] = Math.Max(dictDemos[i], Convert.ToInt32(resp.Demographics[i]));
                        }
                        else
                        {
                            dictDemos[i] = -1;
                        }
                    }
                }
                // Sorting by key restores column order, which dictionary enumeration does not
                // promise. A file with no respondents yields an empty sequence.
                return dictDemos.OrderBy(p => p.Key).Select(p => p.Value);
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (reader != null)
                {
                    if (reader.IsOpen)
                    {
                        reader.Close();
                    }
                }

                if (progress != null)
                {
                    progress.End();
                }
            }
        }
    }
}
