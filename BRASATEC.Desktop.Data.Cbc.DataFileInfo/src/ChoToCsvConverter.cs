/*
 * Converts a legacy choice file into a single CSV file with one row for each concept of each task
 * of each respondent. LegacyChoiceFileReader supplies the none option and then the respondents one
 * at a time, and a StreamWriter writes the rows. The header is built from the first respondent
 * only. Any failure, including cancellation, is caught: the method returns false, puts the
 * exception message in strResults and deletes the CSV.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Cbc.LegacyCho;


namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    [ExcludeFromCodeCoverage]
    public static class ChoToCsvConverter
    {
        /// <summary>
        /// Returns true on success, and strResults is left untouched; it is set only on failure.
        /// </summary>
        public static bool Convert(string strCsv, string strCho,
                                   System.Globalization.CultureInfo locale, System.Threading.CancellationToken cancellationToken,
                                   ref string strResults)
        {
            bool bReturn = true;

            try
            {
                // The none option is checked before the full file is opened, so a dual response
                // file is rejected without writing any rows; the throw below lands in the catch
                // block.
                CbcChoiceTaskNoneOption NoneOption = LegacyChoiceFileReader.GetQuickNoneOption(strCho);

                // Dual CSV files can't be converted to a single CSV without loss of information and in reality
                // you should not ever need to do a conversion.
                if (CbcChoiceTaskNoneOption.DualResponse == NoneOption)
                {
                    throw new Exception("Using a dual response none option is not compatible " +
                                        "with single CSV file layouts.  Conversion cannot continue.");
                }

                using (LegacyChoiceFileReader cho = LegacyChoiceFileReader.Open(strCho))
                {
                    // The false argument overwrites any existing file, and the output is written
                    // as ASCII.
                    using (StreamWriter csv = new StreamWriter(strCsv, false, Encoding.ASCII))
                    {
                        // The header is written when the first respondent arrives, so a choice
                        // file with no respondents yields an empty CSV with no header.
                        bool bHeader = false;

                        CbcRespondent respondent = cho.ReadNextRespondent();

                        while (respondent != null)
                        {
                            if (bHeader == false)
                            {
                                bHeader = true;

                                // Ok let's write out a header
                                csv.Write("RespondentNumber{0}Task{0}Concept", locale.TextInfo.ListSeparator);

                                // Assume every task has the same number of attributes.  We're just doing CSV happy
                                // file conversions from legacy Cho files here...
                                int cAttributes = 0;
                                // If the first respondent has no tasks, the header gets no
                                // attribute columns, although later respondents may still write
                                // attribute values.
                                if (respondent.TaskCount > 0)
                                    cAttributes = respondent.Tasks[0].NumAttributes;
                                for (int i = 0; i < cAttributes; i++)
                                {
                                    csv.Write("{0}Attribute{1}", locale.TextInfo.ListSeparator, i + 1);
                                }
                                csv.WriteLine("{0}Response", locale.TextInfo.ListSeparator);
                            }

                            for (int iTask = 0; iTask < respondent.TaskCount; iTask++)
                            {
                                for (int iConcept = 0; iConcept < respondent.Tasks[iTask].NumConcepts; iConcept++)
                                {
                                    csv.Write(respondent.ID);

                                    // For task index 1 and concept index 2 with a comma separator,
                                    // this writes ",2,3" after the respondent ID, because the
                                    // numbers are 1-based.
                                    csv.Write("{0}{1}{0}{2}", locale.TextInfo.ListSeparator, iTask + 1, iConcept + 1);

                                    for (int iAttribute = 0; iAttribute < respondent.Tasks[iTask].NumAttributes;
                                        iAttribute++)
                                    {
                                        csv.Write("{0}{1}", locale.TextInfo.ListSeparator,
                                            respondent.Tasks[iTask].Concepts[iConcept][iAttribute]);
                                    }

                                    // Responses is indexed by concept, so each concept row ends
                                    // with that concept's response value.
                                    csv.WriteLine("{0}{1}", locale.TextInfo.ListSeparator,
                                        respondent.Tasks[iTask].Responses[iConcept]);
                                }
                            }

                            // Let's us get out if something terrible happens mid-way through
                            cancellationToken.ThrowIfCancellationRequested();

                            // A null respondent ends the loop. Cancellation is checked just before
                            // this, after each respondent's rows are written, so the resulting
                            // OperationCanceledException reaches the catch block.
                            respondent = cho.ReadNextRespondent();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                strResults = e.Message;
                bReturn = false;

                // Runs after the using blocks have closed the writer, so a partly written CSV is
                // removed, not left behind.
                File.Delete(strCsv);
            }

            return bReturn;
        }
    }
}
