/*
 * Rebuilds the ACBC test design folder for a project, fills it with simulated respondent data, and
 * reads that data back as tables. TestStudy first copies the existing questionnaire and SQLite
 * files into a random temp folder and deletes the old folder. It then regenerates the folder
 * through TestManager. When both copied files existed and the first questionnaire line still
 * matches on its fourth field, it restores the old database and generates only the missing
 * respondents. GetTestData and GetDesignLogData read the admin SQLite file through
 * SQLiteDatabaseWrapperForAcbcTestDesign. The reporter passed to TestStudy is kept in a field, and
 * every progress and cancel helper uses it, including later reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Given a Lightouse project, this class will generate an "ACBC Test Design" study
    /// If generated test data exists, it will preserve that information when doing a regeneration.
    /// </summary>
    public class AcbcTestDesignManager
    {
        /// <summary>
        /// Starts empty and is set only in GenerateTestData, to the engine's event log when the run
        /// reports errors; TestStudy does not reset it.
        /// </summary>
        public string Errors { get; private set; }
        public const string AcbcTestDesignFolderName = "ACBC Test Design";
        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        private readonly IEventManager _eventManager;
        private readonly IRestHandler _restHandler;

        /// <summary>
        /// Both are replaced on each TestStudy call. _reporter may be null, so every use goes
        /// through the null-checking wrappers at the end of the class.
        /// </summary>
        private IWin32Window _parentWindow;
        private IReporter _reporter;            
        
        public AcbcTestDesignManager(IPerlToolsApiProvider perlToolsApiProvider, IDialogService dialogService, ILicenseManager licenseManager, IEventManager eventManager, IRestHandler restHandler)
        {
            _perlToolsApiProvider = perlToolsApiProvider;
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            _eventManager = eventManager;
            _restHandler = restHandler;
            Errors = "";
        }        

        /// <summary>
        /// respondents is the target total. When kept data is restored, the rows already in its
        /// _data1 table are subtracted: with 100 requested and 30 kept, 70 new respondents are
        /// generated. Nothing is generated once the kept rows reach the target.
        /// </summary>
        public void TestStudy(IWin32Window oParent, IReporter oMeter, ILighthouseProject study, int respondents, Dictionary<string, List<string>> oFieldLogic, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, string testDesignStudyPath)
        {
            _parentWindow = oParent;
            _reporter = oMeter;
            String tempPath = null;
            String currentQstFile = null;
            String currentSQLiteFile = null;

            // Ends true only if the folder existed and both the _qst.cgi and .sqlite files were
            // found and copied. If either file is missing, the regenerated study starts with no
            // kept data.
            bool currentTestDataExists = false;
            //See if test design output folder currently exists.
            //If it exists, Copy the ACBC data file to a temp folder (in case we run into errors)
            //Then Delete the test design output folder
            //Next call step above to re-generate test design output.
            try
            {
                if (Directory.Exists(testDesignStudyPath))
                {
                    //prepare for copying files to a staging area
                    currentQstFile = Path.Combine(testDesignStudyPath, "admin", study.Name + "_qst.cgi");
                    currentSQLiteFile = Path.Combine(testDesignStudyPath, "admin", study.Name + ".sqlite");
                    // A random name under the system temp path keeps these copies apart from other
                    // runs. Further down, the folder is removed whenever it was created.
                    tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    Directory.CreateDirectory(tempPath);
                    currentTestDataExists = true;

                    //copy existing data files into staging area
                    if (File.Exists(currentQstFile))
                    {
                        File.Copy(currentQstFile, Path.Combine(tempPath, study.Name + "_qst.cgi"));
                    }
                    else
                    {
                        currentTestDataExists = false;
                    }
                    if (currentTestDataExists && File.Exists(currentSQLiteFile))
                    {
                        File.Copy(currentSQLiteFile, Path.Combine(tempPath, study.Name + ".sqlite"));
                    }
                    else
                    {
                        currentTestDataExists = false;
                    }

                    //Delete old test design data
                    BRASATEC.Desktop.Data.Lighthouse.Application.Core.FolderHelpers.SynchronouslyDeleteDirectory(testDesignStudyPath, true);
                }
            }
            catch (Exception e)
            {
                // Any failure while staging or deleting, including a failed copy, surfaces with
                // this message, the folder path and the original message. The original exception
                // is not attached as the inner exception.
                throw new Exception("Unable to delete directory\n\n" + testDesignStudyPath + "\n\n" + e.Message);
            }

            //Generate ACBC data
            TestManager.PrepareAcbcTestDesignFolder(study, _licenseManager, oMeter, symbolTable, configuration, dataManager, _eventManager, _dialogService, _restHandler);

            // A cancel here returns right away, skipping the restore and the data generation.
            if (CheckCancel()) return;

            if (currentTestDataExists)
            {
                string strNewQuest = null;
                string strOldQuest = null;
                // Both files are opened with FileShare.ReadWrite, so reading is allowed while
                // other handles have them open for writing.
                using (System.IO.StreamReader sr = new System.IO.StreamReader(System.IO.File.Open(Path.Combine(tempPath, study.Name + "_qst.cgi"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    using (System.IO.StreamReader old = new System.IO.StreamReader(System.IO.File.Open(currentQstFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        strNewQuest = sr.ReadLine();
                        strOldQuest = old.ReadLine();
                        string[] newQuestTokens = strNewQuest.Split(',');
                        string[] oldQuestTokens = strOldQuest.Split(',');

                        // Only the first line of each file is compared, on its fourth
                        // comma-separated field: the staged copy against the regenerated
                        // questionnaire. On a match, the saved database overwrites the regenerated
                        // one. Otherwise the kept data is dropped and the full respondent count is
                        // generated.
                        if(oldQuestTokens[3] == newQuestTokens[3])
                        {
                            File.Copy(Path.Combine(tempPath, study.Name + ".sqlite"), currentSQLiteFile, true);
                            SQLiteDatabaseWrapperForAcbcTestDesign db = new SQLiteDatabaseWrapperForAcbcTestDesign();
                            try
                            {
                                // Opened read-only, only to count the rows already present in the
                                // _data1 table.
                                db.Connect(currentSQLiteFile, true);
                                var currentRespicants = db.SelectAllData().Tables[study.Name + "_data1"].Rows.Count;
                                respondents -= currentRespicants;
                            }
                            finally
                            {
                                db.Close();
                            }
                        }
                    }

                }
            }

            if (tempPath != null)
            {
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.FolderHelpers.SynchronouslyDeleteDirectory(tempPath, true);
            }

            if (respondents > 0)
            {
                GenerateTestData(study, respondents, oFieldLogic, testDesignStudyPath);
            }
        }

        /// <summary>
        /// Merges the numbered _data tables (_data1, _data2, and so on until one is missing) into
        /// one table by row position. Each column name is taken from the first table that has it.
        /// So if _data1 holds sys_RespNum and Q1 and _data2 holds sys_RespNum and Q2, the output
        /// has sys_RespNum and Q1 from _data1 and Q2 from _data2.
        /// </summary>
        public DataTable GetTestData(string studyName, string testDesignStudyPath)
        {
            SQLiteDatabaseWrapperForAcbcTestDesign db = new SQLiteDatabaseWrapperForAcbcTestDesign();
            DataTable output = new DataTable();
            try
            {
                SendTitleMessage("Reading generated data");
                SendProgress(0);

                string outputFile = Path.Combine(testDesignStudyPath, "admin", studyName + ".sqlite");

                db.Connect(outputFile, true);

                // BeginLoadData suspends notifications, index upkeep and constraint checks until
                // EndLoadData, which runs after all rows are added.
                output.BeginLoadData();

                List<DataColumn> primaryKeys = new List<DataColumn>();

                System.Data.DataSet ds = db.SelectAllData();
                // Ends up as the row count of the last table read. Every source table is then
                // indexed by the same row positions, 0 to length-1.
                int length = 0;
                for (int i = 1; i <= ds.Tables.Count && ds.Tables.Contains(studyName + "_data" + i); i++)
                {
                    DataTable dataTable = ds.Tables[studyName + "_data" + i];
                    length = dataTable.Rows.Count;
                    foreach (DataColumn dc in dataTable.Columns)
                    {
                        SendMessage("Reading data field " + dc.ColumnName);
                        if (!output.Columns.Contains(dc.ColumnName))
                        {
                            // Remembers the source column so its values can be read from its own
                            // table below. Checking by name keeps the first table's copy of any
                            // repeated column.
                            primaryKeys.Add(dc);
                            output.Columns.Add(dc.Clone());
                        }
                    }
                }

                for (int i = 0; i < length; i++)
                {
                    SendMessage("Reading respondent " + (i + 1));
                    SendProgress(NumericHelpers.ToPercentage(i + 1, length, 100d));

                    DataRow newData = output.NewRow();
                    newData.BeginEdit();
                    foreach (DataColumn primaryKey in primaryKeys)
                    {
                        newData[primaryKey.ColumnName] = primaryKey.Table.Rows[i][primaryKey.ColumnName];
                    }
                    newData.EndEdit();
                    output.Rows.Add(newData);
                }
                output.EndLoadData();
            }

            finally
            {
                // The connection is closed even if reading fails. The returned table is held in
                // memory and no longer needs it.
                db.Close();
            }
            return output;
        }

        /// <summary>
        /// Returns the _design_log table from an in-memory copy of the whole database, so it stays
        /// usable after the finally block closes the connection. A missing table gives null from
        /// the name lookup.
        /// </summary>
        public DataTable GetDesignLogData(string strStudyName, string testDesignStudyPath)
        {
            SQLiteDatabaseWrapperForAcbcTestDesign db = new SQLiteDatabaseWrapperForAcbcTestDesign();
            try
            {
                SendTitleMessage("Reading generated data");
                SendProgress(0);

                string outputFile = Path.Combine(testDesignStudyPath, "admin", strStudyName + ".sqlite");

                db.Connect(outputFile, true);

                return db.SelectAllData().Tables[strStudyName + "_design_log"];
            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Simulates respondents one at a time with every question answered. If cancelled before
        /// or during the run, the test design folder is deleted.
        /// </summary>
        private void GenerateTestData(ILighthouseProject study, int respondents, Dictionary<string, List<string>> oFieldLogic, string testDesignStudyPath)
        {
            SendMessage("Preparing to generate data...");


            // if canceled
            if (CheckCancel())
            {
                // make sure the test study dir is deleted
                FolderHelpers.SynchronouslyDeleteDirectory(testDesignStudyPath, true);
                return;
            }

            DataGeneratorFieldLogic fieldLogic = new DataGeneratorFieldLogic(oFieldLogic);
            // Every question is answered and one respondent runs at a time, for the count left
            // after any restored data.
            DataGeneratorSettings settings = new DataGeneratorSettings
            {
                AnswerRate = 100,
                TotalRespondents = respondents,
                SimultaneousRespondents = 1
            };

            DataGeneratorEngine oGenEng = new DataGeneratorEngine(study, settings, fieldLogic, testDesignStudyPath, false, null);
            if (CheckCancel())
            {
                // make sure the test study dir is deleted
                FolderHelpers.SynchronouslyDeleteDirectory(testDesignStudyPath, true);
                return;
            }

            // Only ReporterProgress cancels this source, when the reporter asks to stop, so the
            // run polls the reporter once per progress report.
            var canceled = new CancellationTokenSource();
            oGenEng.RunAcbcTestDesign(new ReporterProgress(this, canceled), canceled.Token);

            // Errors keeps the engine's event log even when the run was also cancelled.
            if (oGenEng.ContainsErrors) Errors = oGenEng.EventLog;

            if (canceled.IsCancellationRequested)
            {
                FolderHelpers.SynchronouslyDeleteDirectory(testDesignStudyPath, true);
            }
        }

        // wrapper methods for (potentially) null reporter object
        private void SendMessage(string msg)
        {
            _reporter?.SendMessage(msg);
        }
        private void SendTitleMessage(string msg)
        {
            _reporter?.SendTitleMessage(msg);
        }
        private void SendProgress(int progress)
        {
            _reporter?.SendProgress(progress);
        }
        /// <summary>
        /// With no reporter nothing can request a stop, so this returns false and the work runs to
        /// the end.
        /// </summary>
        private bool CheckCancel()
        {
            return _reporter != null && _reporter.CheckForCancel();
        }

        /// <summary>
        /// Hands the generator's progress on to the reporter and turns the reporter's cancel
        /// request into a cancellation of the run.
        /// </summary>
        private class ReporterProgress : IProgress<ProgressUpdate>
        {
            private readonly AcbcTestDesignManager _manager;
            private readonly CancellationTokenSource _canceled;

            public ReporterProgress(AcbcTestDesignManager manager, CancellationTokenSource canceled)
            {
                _manager = manager;
                _canceled = canceled;
            }

            /// <summary>
            /// Each report first goes to the reporter, which then is polled for a cancel.
            /// Cancelling the shared source is what the engine's token observes, and a repeated
            /// Cancel on an already cancelled source changes nothing.
            /// </summary>
            public void Report(ProgressUpdate value)
            {
                _manager._reporter?.Report(value);
                if (_manager.CheckCancel()) _canceled.Cancel();
            }
        }
    }
}
