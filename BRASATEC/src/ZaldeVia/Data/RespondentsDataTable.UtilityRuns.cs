/*
 * Stores and reads analysis utility runs in the SQLite database owned by this table, and loads
 * single respondent records through an in-memory cache. A run is one row of analysis_utility_runs,
 * with its utility rows in analysis_utility_run_data and its report files in
 * analysis_utility_run_output_files, all linked by a run_id that GetRunIdFromRunName finds from
 * the run name. Readers turn each run row into a UtilityRunModel through ToUtilityRunModel, which
 * unzips the settings blob and deserializes it into the exercise analysis class chosen by the run
 * type. Writers serialize the exercise analysis with BinaryFormatter and zip it before inserting
 * or updating. Utilities and output files are replaced by deleting and then adding, and most
 * writers join m_transaction when it is set.
 */
using ZalmeRex.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite; 
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Caching;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using FarPoint.Win.Spread.Model;
using HtmlAgilityPack;
using LighthouseStudio.Core.SerializationHelpers;
using BRASATEC.Analysis;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;
using Licensing = ZalmeRex;
using Licensingcore = ZalmeRex.Core;
using LighthouseUtilityRecord = BRASATEC.ZaldeVia.UtilityClasses.LighthouseUtilityRecord;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        #region Read methods

        /// <summary>
        /// Loads the respondent record data and any currently defined segment data for the given sequential respondent number.
        /// </summary>
        /// <param name="sequentialRespondentNumber">The sequential respondent number of the respondent data to load.</param>
        /// <returns>The loaded respondent record.</returns>
        private RespondentRecord LoadRespondent(int sequentialRespondentNumber)
        {
            RespondentRecord respondent = new RespondentRecord(this);

            // The cache is keyed by the sequential number as a string. A hit reuses the stored
            // array, which already holds the segment values computed on the first load, so neither
            // the database nor the segment delegates run again.
            string[] data = (string[])m_respondentcache.Get(sequentialRespondentNumber.ToString(), null);
            if (data != null)
            {
                respondent.Data = data;
            }
            else
            {
                using (var command = m_connection.CreateCommand())
                {
                    // Rows are sorted by sys_RespNum and OFFSET skips that many rows, so the
                    // number is a zero-based position in that order and not a respondent number;
                    // for example 0 reads the row with the lowest sys_RespNum and 5 reads the
                    // sixth.
                    command.CommandText = "SELECT data FROM field_data ORDER BY sys_RespNum LIMIT 1 OFFSET " +
                                          sequentialRespondentNumber;
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // The data column holds a compressed blob, which
                            // FillRespondentFieldData expands into an array sized to ColumnCount.
                            byte[] zippedData = (byte[])reader[0];
                            respondent.Data = new string[ColumnCount];
                            FillRespondentFieldData(respondent.Data, zippedData);
                            // Each compiled segment is a delegate that is called with the filled
                            // respondent, and its result is stored under the segment's key, so
                            // segment values are computed from the field data loaded just above.
                            foreach (var pair in m_compiledSegments)
                            {
                                respondent.PutValue(pair.Key, pair.Value(respondent));
                            }
                        }
                        else
                        {
                            // No row at that offset means the position is at or past the end of
                            // field_data.
                            throw new Exception("An error occured while reading respondent " +
                                                sequentialRespondentNumber);
                        }
                    }
                    // The array is cached only after the segment values are written into it, so a
                    // later cache hit returns fields and segments together.
                    m_respondentcache[sequentialRespondentNumber.ToString()] = respondent.Data;
                }
            }
            // Set on both the cache path and the database path, because the cached array does not
            // carry the number.
            respondent.SequentialRespondentNumber = sequentialRespondentNumber;
            return respondent;
        }
        #endregion Read methods

        /// <summary>
        /// Fields are joined with a two-NUL separator into one UTF-8 string and then zipped; for
        /// example ["a","b"] becomes "a\0\0b" before compression.
        /// </summary>
        private static byte[] ZipFieldData(IEnumerable<string> fieldData)
        {
            return ZipData(Encoding.UTF8.GetBytes(string.Join("\0\0", fieldData)));
        }
        /// <summary>
        /// The first parse that succeeds wins: "42" comes back as a boxed long 42, "4.5" fails the
        /// long parse and comes back as a double, and "abc" comes back as the original string.
        /// </summary>
        private static object TryConvertType(string value)
        {
            long longValue;
            if (long.TryParse(value, out longValue))
            {
                return longValue;
            }
            double doubleValue;
            if (NumericHelpers.IsDouble(value, out doubleValue, false))
            {
                return doubleValue;
            }
            return value;
        }

        #region Analysis run methods

        /// <summary>
        /// Retrieves all analysis properties affecting utility scaling, etc
        /// </summary>
        /// <param name="strRunName"></param>
        /// <returns></returns>
        public UtilityRunModel GetUtilityRun(string strRunName)
        {
            // Stays null when no row has the looked-up id, so callers get null for an unknown run.
            UtilityRunModel run = null;
            using (var command = m_connection.CreateCommand())
            {
                int runid = GetRunIdFromRunName(strRunName);

                command.CommandText = "SELECT * FROM analysis_utility_runs where run_id=?";
                command.Parameters.AddWithValue(null, runid);

                using (var reader = command.ExecuteReader())
                {
                    // Each row read overwrites run, so if more than one row matched, the last one
                    // is returned.
                    while (reader.Read())
                    {
                        run = ToUtilityRunModel(reader);
                    }
                }
            }

            return run;

        }

        /// <summary>
        /// The run's stored utilities, described by an analysis model of its exercise with the run's
        /// analysis type (run types share the AnalysisType numbering) and none parameter. Mapped
        /// respondent numbers are read through the run's respondent numbering.
        /// </summary>
        public BRASATEC.Analysis.Utilities.Abstractions.IConjointUtilityProvider GetDataProvider(UtilityRunModel runViewModel, bool bIsDemo, bool bMapRespondentNumbers, int latentClassGroupNumber = -1)
        {
            // The exercise is found by name in the global study and asked for a new analysis
            // model, which is then configured from the run.
            IConjointAnalysisModel analysisModel = GlobalVariablesSingleton.Study.GetExerciseByName(runViewModel.Exercise.ExerciseName).CreateAnalysisModel();
            // The cast through int maps the run's analysis option onto the AnalysisType value with
            // the same number.
            analysisModel.AnalysisType = (Classes.AnalysisType)(int)runViewModel.Exercise.SelectedAnalysisOption;
            analysisModel.HasNoneParameter = runViewModel.CompletedRunContainedNoneParameter;
            // The run's respondent numbering is passed only when mapping is requested, otherwise
            // null; the latent class group number, -1 by default, is passed through unchanged.
            return new UtilityDataProvider(analysisModel, GetUtilities(runViewModel.RunName, bIsDemo, bMapRespondentNumbers ? runViewModel.Exercise.ExerciseAna.RespondentNumbering : null, latentClassGroupNumber));
        }

        /// <summary>
        /// Returns run settings for all runs
        /// </summary>
        /// <returns></returns>
        public IEnumerable<UtilityRunModel> GetUtilityRuns(bool bOnlyRunsWithUtilities = false, bool bIncludeMaxDiffWithScores = false)
        {
            var runs = new List<UtilityRunModel>();
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM analysis_utility_runs";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var run = ToUtilityRunModel(reader);
                        // A run is kept when filtering is off, when it has utilities, or when
                        // MaxDiff scores are included and it has them; because of
                        // short-circuiting, HasMaxDiffScores is called only when the first two
                        // tests fail and the flag is on.
                        if (!bOnlyRunsWithUtilities || HasUtilities(run.RunName) || (bIncludeMaxDiffWithScores && HasMaxDiffScores(run.RunName)))
                        {
                            runs.Add(run);
                        }
                    }
                }
            }
            return runs;
        }

        /// <summary>
        /// Returns all runs tied to a given exercise name
        /// </summary>
        /// <param name="exName">Exercise name</param>
        /// <param name="bOnlyRunsWithUtilities">if true, will only return runs that have already been processed</param>
        public IEnumerable<UtilityRunModel> GetUtilityRunsByExerciseName(string exName, bool bOnlyRunsWithUtilities = false)
        {
            var runs = new List<UtilityRunModel>();
            using (var command = m_connection.CreateCommand())
            {
                // Unlike GetUtilityRuns, this filter offers no option to keep runs that have only
                // MaxDiff scores.
                command.CommandText = "SELECT * FROM analysis_utility_runs WHERE exercise_name=?";
                command.Parameters.AddWithValue(null, exName);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var run = ToUtilityRunModel(reader);
                        if (!bOnlyRunsWithUtilities || HasUtilities(run.RunName))
                        {
                            runs.Add(run);
                        }
                    }
                }
            }
            return runs;
        }

        /// <summary>
        /// Maps the current row of analysis_utility_runs to a model. Named columns are mixed with
        /// ordinals 3 (the run date) and 8 (has_none_parameter), so the table's column order must
        /// keep those positions.
        /// </summary>
        private UtilityRunModel ToUtilityRunModel(SQLiteDataReader reader)
        {
            string runName = (string)reader["run_name"];
            // run_type is stored as an integer and cast straight to the enum, so the stored number
            // must match the enum's numbering.
            var analysisOption = (AnalysisSettingsEnum)(long)reader["run_type"];
            DateTime? date = null;
            // A NULL date stays null; AddUtilityRun always inserts a NULL date, so a new run has
            // no date until UpdateUtilityRun writes one.
            if (!reader.IsDBNull(3))
            {
                date = reader.GetDateTime(3);//0,1,2 = run ID, Run Name, Run Type
            }
            // The count is stored as a 64-bit integer and Convert.ToInt32 throws OverflowException
            // outside the int range; the -1 that the writers store for a non-numeric count comes
            // back as the string "-1".
            int respCountLastRun = System.Convert.ToInt32((long)reader["respondent_count_last_run"]);
            IExerciseAna exerciseAna = GetExerciseAnaFromReader(reader, analysisOption, _dialogService, _licenseManager);
            string exerciseName = (string)reader["exercise_name"];
            bool completedRunContainedNoneParameter = reader.GetBoolean(8); //8=has_none_parameter

            // A NULL reason becomes null rather than an empty string.
            var storedReason = reader["reason_needs_refresh"];
            string reasonNeedsRefresh = (storedReason == System.DBNull.Value ? null : (string)storedReason);

            var preferredRescalingMethod = (BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions.UtilityScalingMethod)(long)reader["utility_rescale"];
            var preferredMaxDiffAnchoredRescaling = (MaxDiffAnchoredUtilityConversionType)(long)reader["maxdiff_rescale_anchored"];
            var preferredMaxDiffNotAnchoredRescaling = (MaxDiffNotAnchoredUtilityConversionType)(long)reader["maxdiff_rescale_not_anchored"];

            // The exercise model repeats the run name and analysis option so that code holding
            // only the exercise part still has them.
            var exerciseAnaModel = new ExerciseAnaModel
            {
                ExerciseName = exerciseName,
                RunName = runName,
                SelectedAnalysisOption = analysisOption,
                ExerciseAna = exerciseAna
            };

            return new UtilityRunModel
            {
                RunName = runName,
                ReasonNeedsRefresh = reasonNeedsRefresh,
                RespondentCountMatchingFilter = respCountLastRun.ToString(),
                PreferredUtilityRescalingMethod = preferredRescalingMethod,
                PreferredMaxDiffAnchoredScoresRescalingMethod = preferredMaxDiffAnchoredRescaling,
                PreferredMaxDiffNotAnchoredScoresRescalingMethod = preferredMaxDiffNotAnchoredRescaling,
                CompletedRunContainedNoneParameter = completedRunContainedNoneParameter,
                Date = date,
                Exercise = exerciseAnaModel
            };
        }

        /// <summary>
        /// The settings column is unzipped, deserialized, and converted to the class that
        /// GetAnaType picks for the run type.
        /// </summary>
        private IExerciseAna GetExerciseAnaFromReader(SQLiteDataReader reader, AnalysisSettingsEnum runType, IDialogService dialogService, ILicenseManager licenseManager)
        {
            var zippedSettings = (byte[])reader["settings"];
            var settingsData = UnzipData(zippedSettings);
            var type = GetAnaType(runType);

            IExerciseAna analysis = null;
            using (var memoryStream = new MemoryStream(settingsData))
            {
                // LighthouseToCoreBinder is set as the binder, so it decides which types the type
                // names in the stream resolve to.
                var formatter = new BinaryFormatter { Binder = LighthouseToCoreBinder };
                // When the deserialized object is already of the target type, Convert.ChangeType
                // returns it unchanged; otherwise it requires IConvertible and throws
                // InvalidCastException.
                analysis = (IExerciseAna)System.Convert.ChangeType(formatter.Deserialize(memoryStream), type);
                // The license manager and dialog service are attached after deserialization, taken
                // from the application singleton.
                analysis.LicenseManager = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LicenseManager;
                analysis.DialogService = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService;
            }
            return analysis;
        }

        /// <summary>
        /// Groups every run type by exercise family; for example CBC_HB and CBC_COUNTS both give
        /// CCbcExerciseAna. UNDEFINED and any value not listed throw ArgumentOutOfRangeException.
        /// </summary>
        private Type GetAnaType(AnalysisSettingsEnum runType)
        {
            switch (runType)
            {
                case AnalysisSettingsEnum.MAXDIFF_HB:
                case AnalysisSettingsEnum.MAXDIFF_COUNTS:
                case AnalysisSettingsEnum.MAXDIFF_LOGIT:
                case AnalysisSettingsEnum.MAXDIFF_LATENTCLASS:
                    {
                        return typeof(CMaxDiffExerciseAna);
                    }
                case AnalysisSettingsEnum.ACA_HB:
                case AnalysisSettingsEnum.ACA_ACD:
                case AnalysisSettingsEnum.ACA_OLS:
                    {
                        return typeof(CAcaExerciseAna);
                    }
                case AnalysisSettingsEnum.ACBC_CHO:
                case AnalysisSettingsEnum.ACBC_HB:
                case AnalysisSettingsEnum.ACBC_MONOREG:
                case AnalysisSettingsEnum.ACBC_NONE_THRESHOLD:
                case AnalysisSettingsEnum.ACBC_COUNTS_REPORT:
                case AnalysisSettingsEnum.ACBC_INTERACTION_SEARCH:
                    {
                        return typeof(CAcbcExerciseAna);
                    }
                case AnalysisSettingsEnum.CVA_HB:
                case AnalysisSettingsEnum.CVA_OLS:
                case AnalysisSettingsEnum.CVA_MONOREG:
                    {
                        return typeof(CCvaExerciseAna);
                    }
                case AnalysisSettingsEnum.CBC_COUNTS:
                case AnalysisSettingsEnum.CBC_LOGIT:
                case AnalysisSettingsEnum.CBC_LATENTCLASS:
                case AnalysisSettingsEnum.CBC_HB:
                case AnalysisSettingsEnum.CBC_INTERACTION_SEARCH:
                    {
                        return typeof(CCbcExerciseAna);
                    }
                case AnalysisSettingsEnum.UNDEFINED: throw new ArgumentOutOfRangeException(nameof(runType));
                default: throw new ArgumentOutOfRangeException(nameof(runType));
            }
        }



        /// <summary>
        /// Inserts a new run row and returns its rowid from LastInsertRowId.
        /// </summary>
        public long AddUtilityRun(UtilityRunViewModel vm)
        {
            var runName = vm.RunName;
            AnalysisSettingsEnum anaSetting = vm.Exercise.SelectedAnalysisOption.AnalysisType;
            // The run date and metadata are always inserted as NULL here.
            long? runDate = null;
            string metadata = null;
            long respondentCount;
            // A count that is not a whole number, such as an empty string, is stored as -1.
            if (!long.TryParse(vm.RespondentCountMatchingFilter, out respondentCount))
            {
                respondentCount = -1;
            }

            byte[] settings = null;
            using (var ms = new MemoryStream())
            {
                //Convert exercise analysis to blob
                var formatter = new BinaryFormatter();
                // The exercise analysis is serialized and zipped into the settings blob, which
                // GetExerciseAnaFromReader unzips and deserializes when the run is read back.
                formatter.Serialize(ms, vm.Exercise.ExerciseAna);
                settings = ZipData(ms.ToArray());
            }

            // Reading .Value throws InvalidOperationException if the view model has no rescaling
            // method set.
            var preferredRescalingMethod = vm.PreferredUtilityRescalingMethod.Value;
            var preferredMaxDiffAnchoredRescaling = vm.PreferredMaxDiffAnchoredScoresRescalingMethod;
            var preferredMaxDiffNotAnchoredRescaling = vm.PreferredMaxDiffNotAnchoredScoresRescalingMethod;
            var exerciseName = vm.Exercise.ExerciseName;

            long newId = -1; //new ID of the run
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                // The parameters are positional, so the AddWithValue calls below must stay in the
                // same order as this column list; reason_needs_refresh is not listed, so a new row
                // gets the column's default.
                command.CommandText = "INSERT INTO analysis_utility_runs (run_name,run_type,last_run_date,metadata,respondent_count_last_run,settings,exercise_name,has_none_parameter,utility_rescale,maxdiff_rescale_anchored,maxdiff_rescale_not_anchored) VALUES (?,?,?,?,?,?,?,?,?,?,?)";
                command.Parameters.AddWithValue(null, runName);
                command.Parameters.AddWithValue(null, (long)anaSetting);
                command.Parameters.AddWithValue(null, runDate);
                command.Parameters.AddWithValue(null, metadata);
                command.Parameters.AddWithValue(null, respondentCount);
                command.Parameters.AddWithValue(null, settings).DbType = DbType.Binary;
                command.Parameters.AddWithValue(null, exerciseName);
                // New runs start with has_none_parameter false; UpdateUtilityRun later writes the
                // run's actual value.
                command.Parameters.AddWithValue(null, false);//8=has_none_parameter
                command.Parameters.AddWithValue(null, (long)preferredRescalingMethod);
                command.Parameters.AddWithValue(null, (long)preferredMaxDiffAnchoredRescaling);
                command.Parameters.AddWithValue(null, (long)preferredMaxDiffNotAnchoredRescaling);
                command.ExecuteNonQuery();
                // LastInsertRowId reports the connection's most recent insert, so it is read
                // immediately after this insert.
                newId = m_connection.LastInsertRowId;
            }
            return newId;
        }

        /// <summary>
        /// Permanently removes the utility run from the database.
        /// </summary>
        /// <param name="strRunName">The name of the analysis run to delete.</param>
        public void DeleteUtilityRun(string exerciseName, string strRunName)
        {
            // Simulations for the run are removed first; then one Int64 parameter is reused for
            // three deletes, with the run row itself deleted last after its utility rows and
            // output files.
            DeleteSimulationsForRun(exerciseName, strRunName, _dialogService);
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                int runid = GetRunIdFromRunName(strRunName);
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters[0].Value = runid;

                command.CommandText = "DELETE FROM analysis_utility_run_data WHERE run_id=?";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE FROM analysis_utility_run_output_files WHERE run_id=?";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE FROM analysis_utility_runs WHERE run_id=?";
                command.ExecuteNonQuery();
            }
            // Asks SQLite to release memory it no longer needs after the deletes.
            m_connection.ReleaseMemory();
        }



        /// <summary>
        /// One command is reused for every file: the run id is looked up once, and each file's
        /// contents are zipped before insert, so all rows share the same run_id.
        /// </summary>
        private void AddOutputFiles(string strRunName, IEnumerable<KeyValuePair<string, byte[]>> files)
        {
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                int runid = GetRunIdFromRunName(strRunName);

                command.CommandText = "INSERT INTO analysis_utility_run_output_files (run_id,filename,contents) VALUES (?,?,?)";
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.Binary);

                foreach (var pair in files)
                {
                    string key = pair.Key;
                    byte[] contents = pair.Value;

                    command.Parameters[0].Value = runid;
                    command.Parameters[1].Value = key;
                    command.Parameters[2].Value = ZipData(contents);

                    command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Replaces the run's files: all existing files are deleted before the new set is inserted.
        /// </summary>
        public void UpdateOutputFiles(string strRunName, IEnumerable<KeyValuePair<string, byte[]>> files)
        {
            DeleteOutputFiles(strRunName);
            AddOutputFiles(strRunName, files);
        }

        /// <summary>
        /// Deletes the report files for the run.
        /// </summary>
        /// <param name="strRunName">The run for which to delete the report files of.</param>
        public void DeleteOutputFiles(string strRunName)
        {
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                command.Parameters.Add(null, DbType.String);
                command.CommandText = "SELECT run_id FROM analysis_utility_runs WHERE run_name=?";
                command.Parameters[0].Value = strRunName;

                // When GetRunIdFromRunName gives -1, nothing is deleted.
                long runId = GetRunIdFromRunName(strRunName);
                if (runId != -1)
                {
                    command.Parameters.Add(null, DbType.Int64);
                    command.CommandText = "DELETE FROM analysis_utility_run_output_files WHERE run_id=?";
                    command.Parameters[0].Value = runId;
                    command.ExecuteNonQuery();
                }
            }
            m_connection.ReleaseMemory();
        }
        /// <summary>
        /// Removes every utility row of the run; when GetRunIdFromRunName gives -1, nothing is
        /// deleted.
        /// </summary>
        public void DeleteUtilities(string strRunName)
        {
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                int runId = GetRunIdFromRunName(strRunName);
                if (runId != -1)
                {
                    command.Parameters.Add(null, DbType.Int32);
                    command.CommandText = "DELETE FROM analysis_utility_run_data WHERE run_id=?";
                    command.Parameters[0].Value = runId;
                    command.ExecuteNonQuery();
                }
            }    
            m_connection.ReleaseMemory();
        }

        /// <summary>
        /// All run names for the exercise are read into a list first, so the reader is closed
        /// before the deletes run.
        /// </summary>
        public void DeleteUtilityRuns(string strExerciseName)
        {
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }

                command.CommandText = "SELECT run_name FROM analysis_utility_runs WHERE exercise_name=?";
                command.Parameters.AddWithValue(null, strExerciseName);
                List<string> lstRunNames = new List<string>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstRunNames.Add((string)reader[0]);
                    }
                }

                DeleteUtilityRuns(lstRunNames);
            }    
            m_connection.ReleaseMemory();
        }
        /// <summary>
        /// For each run name this deletes the utilities and output files and then the run row, with
        /// the run deletes on one transaction begun here and committed after the loop.
        /// </summary>
        private void DeleteUtilityRuns(List<string> lstRunNames )
        { 
            using (var command = m_connection.CreateCommand())
            {
                command.Transaction = m_connection.BeginTransaction();//execute all as a transaction for significant improved speed

                command.Parameters.Add(null, DbType.Int64);
                command.CommandText = "DELETE FROM analysis_utility_runs WHERE run_id=?";

                foreach (var strRunName in lstRunNames)
                {
                    //now delete the underlying data
                    DeleteUtilities(strRunName);
                    DeleteOutputFiles(strRunName);

                    //finally delete the run itself
                    int runid = GetRunIdFromRunName(strRunName);
                    command.Parameters[0].Value = runid;
                    command.ExecuteNonQuery();
                }


                command.Transaction.Commit();//excesuted as a transaction for significant improved speed
            }
            m_connection.ReleaseMemory();
        }



        /// <summary>
        /// Overwrites every stored column of the run row, including reason_needs_refresh and
        /// has_none_parameter, which AddUtilityRun does not set. The row is found by vm.RunName,
        /// and the same name is written back, so this call does not rename a run.
        /// </summary>
        public void UpdateUtilityRun(UtilityRunModel vm)
        {
            var runName = vm.RunName;
            AnalysisSettingsEnum anaSetting = vm.Exercise.SelectedAnalysisOption;
            DateTime? runDate = vm.Date;
            string metadata = null;

            // As in AddUtilityRun, a count that is not a whole number is stored as -1.
            long respondentCount;
            if (!long.TryParse(vm.RespondentCountMatchingFilter, out respondentCount))
            {
                respondentCount = -1;
            }

            // Uses the same zipped BinaryFormatter format as AddUtilityRun, so ToUtilityRunModel
            // can read the blob back.
            var anaAsByteArray = SerializeExerciseAna(vm.Exercise.ExerciseAna);

            var preferredRescalingMethod = vm.PreferredUtilityRescalingMethod;
            var preferredMaxDiffAnchoredRescaling = vm.PreferredMaxDiffAnchoredScoresRescalingMethod;
            var preferredMaxDiffNotAnchoredRescaling = vm.PreferredMaxDiffNotAnchoredScoresRescalingMethod;

            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                int runid = GetRunIdFromRunName(vm.RunName);
                //now update the underlying run
                command.CommandText = "UPDATE analysis_utility_runs SET run_name=?,run_type=?,last_run_date=?,metadata=?,respondent_count_last_run=?,settings=?, exercise_name=?, has_none_parameter=?, utility_rescale=?, maxdiff_rescale_anchored=?, maxdiff_rescale_not_anchored=?,reason_needs_refresh=?  WHERE run_id=?";
                // Positional parameters: the order below must match the SET list, with run_id last
                // for the WHERE clause.
                command.Parameters.AddWithValue(null, runName);
                command.Parameters.AddWithValue(null, (long)anaSetting);
                // A null date is written as NULL, which ToUtilityRunModel reads back as a null
                // Date.
                command.Parameters.AddWithValue(null, runDate);
                command.Parameters.AddWithValue(null, metadata);
                command.Parameters.AddWithValue(null, respondentCount);
                command.Parameters.AddWithValue(null, anaAsByteArray);
                command.Parameters.AddWithValue(null, vm.Exercise.ExerciseName);
                command.Parameters.AddWithValue(null, vm.CompletedRunContainedNoneParameter);
                command.Parameters.AddWithValue(null, (long)preferredRescalingMethod);
                command.Parameters.AddWithValue(null, (long)preferredMaxDiffAnchoredRescaling);
                command.Parameters.AddWithValue(null, (long)preferredMaxDiffNotAnchoredRescaling);
                command.Parameters.AddWithValue(null, vm.ReasonNeedsRefresh);
                command.Parameters.AddWithValue(null, runid);
                command.ExecuteNonQuery();
            }
       }


        /// <summary>
        /// Copies the view model into a UtilityRunModel and writes it through the model overload.
        /// PreferredUtilityRescalingMethod.Value throws if it is unset, and SelectedExportOption is
        /// copied but not written by that overload.
        /// </summary>
        public void UpdateUtilityRun(UtilityRunViewModel vm)
        {
            var runModel = new UtilityRunModel
            {
                RunName = vm.RunName,
                CompletedRunContainedNoneParameter = vm.CompletedRunContainedNoneParameter,
                Date = vm.Date,
                Exercise = new ExerciseAnaModel
                {
                    ExerciseName = vm.Exercise.ExerciseName,
                    ExerciseAna = vm.Exercise.ExerciseAna,
                    RunName = vm.RunName,
                    SelectedAnalysisOption = vm.Exercise.SelectedAnalysisOption.AnalysisType,
                },
                SelectedExportOption = vm.SelectedExportOption.ExportType,
                PreferredMaxDiffAnchoredScoresRescalingMethod = vm.PreferredMaxDiffAnchoredScoresRescalingMethod,
                PreferredMaxDiffNotAnchoredScoresRescalingMethod = vm.PreferredMaxDiffNotAnchoredScoresRescalingMethod,
                PreferredUtilityRescalingMethod = vm.PreferredUtilityRescalingMethod.Value,
                ReasonNeedsRefresh = vm.ReasonNeedsRefresh,
                RespondentCountMatchingFilter = vm.RespondentCountMatchingFilter
            };

            UpdateUtilityRun(runModel);

        }

        /// <summary>
        /// Serializes the analysis with BinaryFormatter and zips the bytes; AddUtilityRun does the
        /// same steps inline.
        /// </summary>
        private static byte[] SerializeExerciseAna(IExerciseAna ana)
        {
            byte[] anaAsByteArray = null;
            using (var ms = new MemoryStream())
            {
                //Convert exercise analysis to blob
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, ana);
                anaAsByteArray = ZipData(ms.ToArray());
            }

            return anaAsByteArray;
        } 

        /// <summary>
        /// Replaces the run's utilities: existing rows are deleted before the new records are
        /// inserted.
        /// </summary>
        public void UpdateUtilities(string strRunName, List<LighthouseUtilityRecord> records, bool isMaxDiff=false)
        {
            DeleteUtilities(strRunName);
            AddUtilities(strRunName, records, isMaxDiff);
        }

        /// <summary>
        /// Inserts one row per record with a reused command. Utilities and importances are joined
        /// with spaces; for example utilities [1.2, -0.5] are stored as "1.2 -0.5".
        /// </summary>
        private void AddUtilities(string strRunName, List<LighthouseUtilityRecord> records, bool isMaxDiff)
        {
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                }
                int runid = GetRunIdFromRunName(strRunName);

                command.CommandText = "INSERT INTO analysis_utility_run_data (run_id,resp_id,fit,weight,utilities,lclass_group,is_maxdiff,importances,lclass_group_membership) VALUES (?,?,?,?,?,?,?,?,?)";
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.Int64);//lclass_group_membership

                foreach (var row in records)
                {
                    command.Parameters[0].Value = runid;
                    command.Parameters[1].Value = row.ID;
                    command.Parameters[2].Value = row.Fit;
                    command.Parameters[3].Value = row.Weight;
                    command.Parameters[4].Value = string.Join(" ", row.Utilities);
                    command.Parameters[5].Value =
                        row.LatentClassGroupNumber != -1 ? row.LatentClassGroupNumber.ToString(): null;
                    command.Parameters[6].Value =
                        isMaxDiff ? 1 : 0;
                    command.Parameters[7].Value =
                        row.Importances != null ? string.Join(" ", row.Importances) : null;
                    command.Parameters[8].Value =
                        row.LatentClassGroupMembership != -1 ? row.LatentClassGroupMembership.ToString() : null;

                    command.ExecuteNonQuery();
                }
            }

            // -- mark that the utility cache needs to be updated since the utilities are updated
            m_bUtilityRunDataChanged = true;

        }




        #endregion Analysis run methods
    }
}
