/*
 * Exports latent-class results as a delimited text file with one row per respondent. Each row
 * first gives the respondent's 1-based group membership for each solution size, then every group
 * probability for each solution. Columns are separated by the locale's list separator, and
 * probabilities use the locale's number format. Failures are reported through the optional
 * user-interaction channel instead of being thrown.
 */
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project {
    public class ProbabilityFileWriter {
        public static void Write (string fileName, ICbcLatentClassResults results,
            IUserInteraction userInteraction, CultureInfo locale)
        {
            try
            {
                // The existing file is overwritten (append is false) and written as UTF-8.
                using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    // Each field after the first is prefixed with the delimiter and a space, for
                    // example ", " under en-US.
                    var delim = locale.TextInfo.ListSeparator;

                    writer.Write("Respondent");
                    foreach (var groupSize in results.SolutionGroupSizes)
                    {
                        writer.Write(string.Format("{0} {1} Group Membership", delim, groupSize));
                    }
                    // For solution sizes {2, 3}, the header reads Respondent, 2 Group Membership,
                    // 3 Group Membership, Group 1/2, Group 2/2, Group 1/3, Group 2/3, Group 3/3.
                    foreach (var groupSize in results.SolutionGroupSizes)
                    {
                        for (var i = 1; i <= groupSize; i++)
                        {
                            writer.Write(string.Format("{0} Group {1}/{2}", delim, i, groupSize));
                        }
                    }
                    writer.WriteLine();

                    for (var r = 0; r < results.RespondentCount; r++)
                    {
                        writer.Write(results.GetRespondentId(r));

                        foreach (var groupSize in results.SolutionGroupSizes)
                        {
                            // Membership is stored zero-based, so adding 1 makes a respondent in
                            // the first group print as 1.
                            writer.Write(string.Format("{0} {1}", delim, results.GetRespondentMembership(r, groupSize) + 1));
                        }

                        foreach (var groupSize in results.SolutionGroupSizes)
                        {
                            var respInfo = results.GetRespondentResults(r, groupSize);
                            for (var g = 0; g < groupSize; g++)
                            {
                                // Probabilities are formatted with the same locale, so the decimal
                                // separator follows the delimiter's culture.
                                writer.Write(delim + " " + respInfo.GroupProbabilities[g].ToString(locale));
                            }
                        }

                        writer.WriteLine();
                    }
                }
            }
            catch (Exception exception)
            {
                // With no userInteraction the error is dropped silently, and a partly written file
                // may remain on disk.
                if (userInteraction != null)
                {
                    userInteraction.Present("An error occurred writing the probability file:\n\n" + exception.Message, "File creation error",
                        UserInteractionOption.OK, UserInteractionIcon.Error, null);
                }
            }
        }
    }
}
