/*
 * Writes one CSV file of individual utilities for each solution size in the results. Each file has
 * a header of "Respondent" plus the expanded variable labels. It then has one row per respondent,
 * holding the respondent's ID and utilities for that group count, formatted with the locale. An
 * exception stops any remaining files and is shown only when a user-interaction service is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Writers.Csv;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public class UtilitiesFileWriter
    {
        public static void Write(string baseFileName, IAttributeModel attributeModel, BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption noneOption, bool estimateNone, ICbcLatentClassResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            try
            {
                foreach (int numgroups in results.SolutionGroupSizes)
                {
                    // The file name appends the group count to the base name, so base "study" with
                    // 3 groups gives "study_3_groups_individual_utilities.csv".
                    using (CsvFileWriter utilitiesFile = new CsvFileWriter(baseFileName + string.Format("_{0}_groups_individual_utilities.csv", numgroups), locale))
                    {
                        var row = new List<string> {"Respondent"};
                        // The label list includes the none variable under the same condition that
                        // adds a NONE column to the solution file.
                        row.AddRange(attributeModel.GetExpandedVariableLabels(estimateNone && noneOption != BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent));
                        utilitiesFile.WriteRecord(row);
                        for (int i = 0; i < results.RespondentCount; i++)
                        {
                            row = new List<string>();
                            row.Add(results.GetRespondentId(i));
                            // Each respondent's results are fetched by index for this group count,
                            // so each file carries only that solution's utilities.
                            CbcLatentClassRespondentInfo respondent = results.GetRespondentResults(i, numgroups);
                            row.AddRange(respondent.Utilities.Select(u => u.ToString(locale)));
                            utilitiesFile.WriteRecord(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("An error occurred writing the probability file:\n\n" + ex.Message,
                    "File creation error", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }
        }
    }
}
