/*
 * Creates parameters for a new Latent Class project from a single CSV choice file. It sets the
 * parsing culture from application settings, checks the extension, and records the file type and
 * path. It then builds the attribute model from the level counts, coding methods and optional
 * names that the CSV reader returns, and builds the task list from the same file. Progress
 * reporting runs only when a status object is supplied. Any file without a .csv extension throws.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Progress;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    internal class SingleCSVImport
    {
        public static LClassProjectParams Import(string strDataFile, IStatus status, IUserInteraction userInteraction, IApplicationSettings appsettings)
        {
            var projectParams = new LClassProjectParams();
            // Set first because the same culture is passed to both CSV readers below.
            projectParams.CBCData.CurrentCulture = appsettings.CurrentCulture;
            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, @"Creating a new project, please wait...");
            }

            // The comparison ignores case, so data.CSV is accepted and data.txt goes to the
            // throwing branch.
            if (string.Compare(Path.GetExtension(strDataFile), ".csv", true) == 0)
            {
                // Set Data File
                projectParams.CBCData.SetFileType(DataFileTypes.SingleCSV);
                projectParams.CBCData.SetDataFile(strDataFile);

                // Create Attribute Table
                int[] attributeLevels = null;
                AttributeCodingMethod[] attributeCodingMethods = null;
                string[] attributeNames = null;
                // The three arrays start as null and are filled through ref. The loop below reads
                // attributeLevels.Length and attributeCodingMethods[i] without a null check, while
                // attributeNames is checked and may stay null.
                BRASATEC.Files.Readers.Cbc.SingleCsv.CsvChoiceFile.BuildAttributeTable(projectParams.CBCData.DataFile, appsettings.CurrentCulture,
                    ref attributeLevels, ref attributeCodingMethods, ref attributeNames);

                // With levels {3, 2} and no names this produces Attribute 1, whose levels Level 1
                // to Level 3 carry values 1 to 3, and Attribute 2, with Level 1 and Level 2.
                for (int i = 0; i < attributeLevels.Length; i++)
                {
                    string describe = string.Format("Attribute {0}", i + 1);
                    if (attributeNames != null)
                    {
                        describe = attributeNames[i];
                    }
                    var newAtt = new Attribute(describe, AttributeRankOrder.None, false, VariableType.Numeric);
                    for (int levelIndex = 0; levelIndex < attributeLevels[i]; levelIndex++)
                    {
                        newAtt.Add(new AttributeLevel(string.Format("Level {0}", levelIndex + 1), levelIndex + 1));
                    }

                    projectParams.AttributeModel.Add(newAtt);
                    // Indexed by the same i as the attribute just added, so coding methods stay
                    // aligned with attribute order.
                    projectParams.AttributeModel.AttributeCodingMethods[i] = attributeCodingMethods[i];
                }

                // Set task info
                projectParams.CBCData.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromSingleCsv(projectParams.CBCData.DataFile, appsettings.CurrentCulture).ToArray();
            }
            else
            {
                throw new Exception("The data file is invalid.");
            }

            if (status != null)
            {
                status.End();
            }

            return projectParams;
        }
    }
}
