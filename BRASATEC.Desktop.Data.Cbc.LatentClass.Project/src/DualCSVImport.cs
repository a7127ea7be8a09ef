/*
 * Creates latent-class project parameters from two CSV files, one holding the design and one
 * holding the responses. Both paths must end in .csv, compared case-insensitively, or an exception
 * is thrown before any file is read. The choice data is given its file type, paths, none option
 * and response type. The design file then supplies attributes with numbered levels and coding
 * methods, followed by the choice-task list, and an optional status object is begun first and
 * ended before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    class DualCSVImport
    {
        public static LClassProjectParams Import(string strDesignFile, string strResponseFile, CbcChoiceTaskNoneOption enumNone, CbcChoiceTaskResponseType enumResponse, IStatus status, IUserInteraction userInteraction, IApplicationSettings appsettings)
        {
            LClassProjectParams prParams = new LClassProjectParams();
            prParams.CBCData.CurrentCulture = appsettings.CurrentCulture;
            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            string strDesignExt = Path.GetExtension(strDesignFile);
            if (string.Compare(strDesignExt, ".csv",
                StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                throw new Exception("The design file is invalid.");
            }

            string strResponseExt = Path.GetExtension(strResponseFile);
            if (string.Compare(strResponseExt, ".csv",
                StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                throw new Exception("The response file is invalid.");
            }

            prParams.CBCData.SetFileType(DataFileTypes.DualCSV);
            prParams.CBCData.SetDataFile(strDesignFile);
            prParams.CBCData.SetRespondentFile(strResponseFile);
            prParams.CBCData.SetNoneOption(enumNone);
            prParams.CBCData.SetResponseType(enumResponse);

            //Read the attribute info
            int[] levelsPerAtt = null;
            AttributeCodingMethod[] codingMethods = null;
            string[] attributeNames = null;
            // Fills the three arrays by reference from the design file. levelsPerAtt and
            // codingMethods are read in parallel below, and the loop allows attributeNames to stay
            // null.
            DualCsvChoiceFile.BuildAttributeTable(prParams.CBCData.DataFile, appsettings.CurrentCulture,
                ref levelsPerAtt, ref codingMethods, ref attributeNames);

            for (int iLoop = 0; iLoop < levelsPerAtt.Length; iLoop++)
            {
                // Falls back to one-based generic names. For example, levelsPerAtt {3, 2} with no
                // names gives "Attribute 1" with Level 1 to Level 3 and "Attribute 2" with Level 1
                // to Level 2, each level valued by its position.
                string attributeName = string.Format("Attribute {0}", iLoop + 1);
                if (attributeNames != null) { attributeName = attributeNames[iLoop]; }

                Attribute prAtt = new Attribute(attributeName, AttributeRankOrder.WorstToBest, false);
                for (int jLoop = 0; jLoop < levelsPerAtt[iLoop]; jLoop++)
                {
                    prAtt.Add(new AttributeLevel(string.Format("Level {0}", jLoop + 1), (jLoop + 1)));
                }

                ((List<Attribute>)prParams.AttributeModel).Add(prAtt);
                // The cast above relies on AttributeModel being a List<Attribute>, and the coding
                // method is stored at the same index as the attribute just added.
                prParams.AttributeModel.AttributeCodingMethods[iLoop] = codingMethods[iLoop];
            }

            // The task list is built last, from the same design file and culture.
            prParams.CBCData.TaskInfoList = BuildChoiceTaskList.BuildTaskListFromDualCsv(prParams.CBCData.DataFile, appsettings.CurrentCulture);

            var bMarketSimAllDUMCoded = prParams.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.Present;
            int iNumAtt = prParams.AttributeModel.Count;
            for (int iLoop = 0; iLoop < iNumAtt && bMarketSimAllDUMCoded; iLoop++)
            {
                if (prParams.AttributeModel.AttributeCodingMethods[iLoop] != AttributeCodingMethod.Linear)
                {
                    bMarketSimAllDUMCoded = false;
                }
                if (prParams.AttributeModel[iLoop].Count != 1)
                {
                    bMarketSimAllDUMCoded = false;
                }
            }

            if (status != null)
            {
                status.End();
            }

            return prParams;
        }

    }
}
