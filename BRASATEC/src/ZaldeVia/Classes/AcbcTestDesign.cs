namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Threading;
    using System.Diagnostics;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Extensions.File.Core;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.Shared.Progress.Abstractions;

    /// <summary>
    /// Builds a test-design study of simulated respondents. When the questionnaire is unchanged,
    /// data from an earlier run is kept and only the missing respondents are generated.
    /// </summary>
    public class AcbcTestDesign
    {
        /*
         * Writes to and reads from CBC test design study directory.
         */

        //-------------------------------------------------------------------------------------
        // Constructors
        public AcbcTestDesign(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            Errors = string.Empty;
        }

        //-------------------------------------------------------------------------------------
        // Properties
        public const string AcbcTestDesignFolderName = "ACBC Test Design";

        public string Errors { get; private set; }

        //-------------------------------------------------------------------------------------
        // Fields
        private readonly ILighthouseProject _lighthouseProject;

        public void RunDesignTest(int respondentCount, Dictionary<string, List<string>> fieldLogic, string testDesignStudyPath, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // Report status changes
            progress?.Report(new ProgressUpdate(double.NaN, "Preparing to generate data...", null));

            // These stay null when no earlier study exists, and the temp cleanup below depends on
            // that.
            string tempStudyPath = null;
            string tempStudyQuestionPath = null;
            string tempDatabasePath = null;
            bool tempDataExists = false;

            //If a test design study already exists, the questionnaire file must still have the same number of questions or it cannot be appended. 
            if (Directory.Exists(testDesignStudyPath))
            {
                //Copy existing study questionnaire to temp directory (if the questionnaire is different, the data is not appended)
                tempStudyQuestionPath = Path.Combine(testDesignStudyPath
                    , "admin"
                    , _lighthouseProject.GetProjectLabel() + "_qst.cgi");

                tempDatabasePath = Path.Combine(testDesignStudyPath
                    , "admin"
                    , _lighthouseProject.GetProjectLabel() + ".sqlite");

                //Create a random temp directory
                tempStudyPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(tempStudyPath);
                tempDataExists = true;

                // Both the questionnaire and the database must exist to reuse old data; if either
                // is missing, tempDataExists becomes false.
                if (File.Exists(tempStudyQuestionPath))
                {
                    File.Copy(tempStudyQuestionPath, Path.Combine(tempStudyPath, _lighthouseProject.GetProjectLabel() + "_qst.cgi"));
                }
                else
                {
                    tempDataExists = false;
                }
                if (tempDataExists && File.Exists(tempDatabasePath))
                {
                    File.Copy(tempDatabasePath, Path.Combine(tempStudyPath, _lighthouseProject.GetProjectLabel() + ".sqlite"));
                }
                else
                {
                    tempDataExists = false;
                }

                //Since any old test data can't be combined, delete the test design study directory 
                if (!PathHelpers.TryDeleteDirectory(testDesignStudyPath, true))
                {
                    throw new IOException("Directory '" + testDesignStudyPath + "' could not be deleted.");
                }
            }

            // This rebuilds the study folder, and with it a new questionnaire at
            // tempStudyQuestionPath, which is compared against the saved copy.
            _lighthouseProject.PrepareAcbcTestDesignFolder(progress, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                cancellationToken.ThrowIfCancellationRequested();
            }

            //Check if the question file has remained the same, and if so... append the data to the old one.
            if (tempDataExists)
            {
                using (StreamReader oldReader = new StreamReader(File.Open(Path.Combine(tempStudyPath, _lighthouseProject.GetProjectLabel() + "_qst.cgi"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                using (StreamReader newReader = new StreamReader(File.Open(tempStudyQuestionPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    string oldHeaderLine = oldReader.ReadLine();
                    string newHeaderLine = newReader.ReadLine();
                    string[] oldHeader = oldHeaderLine.Split(',');
                    string[] newHeader = newHeaderLine.Split(',');

                    // Only the fourth field of each header line is compared; if it matches, the
                    // old data is carried over.
                    if (newHeader[3] == oldHeader[3])
                    {
                        //Copy the old test design data into the new placement.
                        File.Copy(Path.Combine(tempStudyPath, _lighthouseProject.GetProjectLabel() + ".sqlite"), tempDatabasePath, true);
                        //add to the count of completed data...

                        AcbcTestDesignSQLiteWrapper csv = new AcbcTestDesignSQLiteWrapper();
                        try
                        {
                            csv.Connect(tempDatabasePath, true);
                            DataSet respondents = csv.SelectAllData();
                            int tempDataRowCount = respondents.Tables[_lighthouseProject.GetProjectLabel() + "_data1"].Rows.Count;
                            // Existing rows count toward the target. For example, a target of 100
                            // with 40 kept rows generates 60; with 120 kept rows the result is
                            // negative and nothing is generated.
                            respondentCount -= tempDataRowCount;
                        }
                        finally
                        {
                            csv.Close();
                        }
                    }
                }
            }

            //Delete temp directory and its contents so a new one can be created for copying the current questionnaire file
            if (!String.IsNullOrEmpty(tempStudyPath) && !PathHelpers.TryDeleteDirectory(tempStudyPath, true))
            {
                throw new IOException("Directory '" + tempStudyPath + "' could not be deleted.");
            }
            //Update the data generator settings            
            if (respondentCount > 0) //When zero, we will just use the data in the existing output directory
            {
                //Append more rows of data to the test design.
                if (cancellationToken.IsCancellationRequested)
                {
                    // On cancellation before generation, the half-built study folder is removed so
                    // no partial study is left behind.
                    if (!PathHelpers.TryDeleteDirectory(testDesignStudyPath, true))
                    {
                        throw new IOException("Directory '" + testDesignStudyPath + "' could not be deleted.");
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }

                //Change the field logic options to the user's answers
                DataGeneratorFieldLogic fieldChoices = new DataGeneratorFieldLogic(fieldLogic);

                //For now, we will say that 100% of the chosen respondents complete the survey
                DataGeneratorSettings dataGeneratorSettings = new DataGeneratorSettings { AnswerRate = 100, TotalRespondents = respondentCount, SimultaneousRespondents = 1 };

                //For now, simply overwrite any saved settings data 
                DataGeneratorEngine gen = new DataGeneratorEngine(_lighthouseProject, dataGeneratorSettings, fieldChoices, testDesignStudyPath, false, null);

                if (cancellationToken.IsCancellationRequested)
                {
                    if (!PathHelpers.TryDeleteDirectory(testDesignStudyPath, true))
                    {
                        throw new IOException("Directory '" + testDesignStudyPath + "' could not be deleted.");
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }

                gen.RunAcbcTestDesign(progress, cancellationToken);

                if (gen.ContainsErrors)
                {
                    // Generator errors are stored for the caller instead of being thrown, so the
                    // method can still return normally.
                    this.Errors = gen.EventLog;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    // The data connection is closed first so the project folder can be deleted.
                    _lighthouseProject.DataManager.CloseConnection(false);
                    if (!PathHelpers.TryDeleteDirectory(_lighthouseProject.GetProjectFolder(false), true))
                    {
                        throw new IOException("Directory '" + _lighthouseProject.GetProjectFolder(false) + "' could not be deleted.");
                    }
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Merges the numbered data tables into one DataTable, one row per respondent, and adds
        /// each column name only once.
        /// </summary>
        public DataTable GetTestData(string testDesignPath)
        {
            AcbcTestDesignSQLiteWrapper csv = new AcbcTestDesignSQLiteWrapper();

            DataTable dataTable = new DataTable();
            try
            {
                string validationStudyPath = Path.Combine(testDesignPath
                    , "admin"
                    , _lighthouseProject.GetProjectLabel() + ".sqlite");

                csv.Connect(validationStudyPath, true);
                dataTable.BeginLoadData();

                List<DataColumn> newColl = new List<DataColumn>();

                DataSet respondents = csv.SelectAllData();
                int maxRows = 0;

                //For test designs with >65,535 rows (per table), our data is broken up into multiple
                //'study data' tables (e.g. study_data1, study_data2, etc.).  We need to connect them
                //back into one DataTable.
                int loadTestDataIndex = 1;

                // Tables are numbered from 1 and read until the first missing number; a gap ends
                // the scan.
                while (respondents.Tables.Contains(string.Format("{0}_data{1}", _lighthouseProject.GetProjectLabel(), loadTestDataIndex)))
                {
                    DataTable dt = respondents.Tables[String.Format("{0}_data{1}", _lighthouseProject.GetProjectLabel(), loadTestDataIndex)];

                    // Row count comes from the last table found; the tables are assumed to have
                    // equal row counts, or indexing into a shorter one throws.
                    maxRows = dt.Rows.Count;

                    foreach (DataColumn col in dt.Columns)
                    {
                        if (!dataTable.Columns.Contains(col.ColumnName))
                        {
                            newColl.Add(col);

                            dataTable.Columns.Add(col.Clone());
                        }
                    }

                    loadTestDataIndex++;
                }

                for (int i = 0; i < maxRows; i++)
                {
                    DataRow drCurrent = dataTable.NewRow();
                    drCurrent.BeginEdit();
                    foreach (DataColumn col in newColl)
                    {
                        // Each value is read from the table that first supplied the column,
                        // through col.Table.
                        drCurrent[col.ColumnName] = col.Table.Rows[i][col.ColumnName];
                    }
                    drCurrent.EndEdit();
                    dataTable.Rows.Add(drCurrent);
                }
                dataTable.EndLoadData();
            }
            finally
            {
                csv.Close();
            }

            return dataTable;
        }

        public DataTable GetDesignLogData(string testDesignPath)
        {
            AcbcTestDesignSQLiteWrapper csv = new AcbcTestDesignSQLiteWrapper();
            try
            {
                string validationStudyPath = Path.Combine(testDesignPath
                    , "admin"
                    , _lighthouseProject.GetProjectLabel() + ".sqlite");

                csv.Connect(validationStudyPath, true);

                DataSet respondents = csv.SelectAllData();

                // The returned table is taken from the DataSet before the connection closes; it is
                // null if the design log table is missing.
                return respondents.Tables[_lighthouseProject.GetProjectLabel() + "_design_log"];
            }
            finally
            {
                csv.Close();
            }
        }
    }
}
