/*
 * Reads and writes utility-run data through the SQLite connection in m_connection, working with
 * four tables. The per-respondent result rows live in analysis_utility_run_data, the per-run
 * settings and flags in analysis_utility_runs, and zipped output files in
 * analysis_utility_run_output_files; the zipped simulator project is written to
 * global_study_settings. Nearly every method first turns a run name into a run_id with
 * GetRunIdFromRunName and then issues a positional-parameter query keyed by that id. An unknown
 * name yields -1, which matches no rows. Many commands join m_transaction when one is open.
 * GetSimulatorProjectWithUpdatedLabelsAndRuns ties these together: it pushes current labels into
 * each run's exercise settings, saves those settings back per run, and merges the run's exercise
 * infos into the simulator project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FarPoint.Win.Spread.Model;
using System.Data;
using System.Data.SQLite;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Analysis;
using BRASATEC.ZaldeVia.ViewModels;

using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.Analysis.Simulation.Conjoint;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using LighthouseUtilityRecord = BRASATEC.ZaldeVia.UtilityClasses.LighthouseUtilityRecord;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;

namespace BRASATEC.ZaldeVia.Data {
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols {
        #region Methods

        #region Utility Runs
        /// <summary>
        /// Builds one LighthouseUtilityRecord per matching data row of the run, in reader order. A
        /// latentClassGroupNumber of -1 reads every row of the run; any other value keeps only rows
        /// whose lclass_group equals it. Each row's respondent number is mapped to an internal
        /// number, and that mapping throws if no respondent matches. For an unknown run name the
        /// query matches nothing and the list comes back empty.
        /// </summary>
        public List<LighthouseUtilityRecord> GetUtilities( string strRunName, bool bIsDemo, string strRespondentNumbering, int latentClassGroupNumber = -1 ) {
            List<LighthouseUtilityRecord> aRecords = new List<LighthouseUtilityRecord>();
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                // -1 is the sentinel for "no latent class filter", so a real group numbered -1
                // cannot be requested.
                bool bLatentClassMode = latentClassGroupNumber != -1;
                string strLatentClassConditional = "";
                if( bLatentClassMode ) {
                    strLatentClassConditional = " AND lclass_group=?";
                }
                int runId = GetRunIdFromRunName( strRunName );
                // The ? placeholders bind in the order parameters are added, so the run_id
                // parameter must go in at index 0 before the optional group parameter at index 1,
                // matching their order in the SQL text.
                command.Parameters.Add( null, DbType.Int64 );
                if( bLatentClassMode ) {
                    command.Parameters.Add( null, DbType.Int64 );
                    command.Parameters[1].Value = latentClassGroupNumber;
                }
                command.CommandText = "SELECT * FROM analysis_utility_run_data WHERE run_id=?" + strLatentClassConditional;
                command.Parameters[0].Value = runId;

                // Asked once per call rather than per row: importances are parsed only when at
                // least one non-MaxDiff row of this run has them, which also keeps the reader from
                // touching a column that is NULL on every row.
                bool hasImportances = HasImportances( strRunName );

                using( SQLiteDataReader reader = command.ExecuteReader() ) {
                    while( reader.Read() ) {
                        // Every numeric column is stored as text, so an unexpected type in the row
                        // makes these casts throw InvalidCastException.
                        string strRespId = ( string )reader[ "resp_id" ];
                        double fit = NumericHelpers.StringToDouble( ( string )reader[ "fit" ], true );
                        double weight = NumericHelpers.StringToDouble( ( string )reader[ "weight" ], true );
                        // Utilities are one space-separated string, so "0.5 -1.2 0.7" becomes
                        // {0.5, -1.2, 0.7}; the array length is whatever the stored string holds
                        // and is not checked here.
                        double[] utils = ( ( string )reader[ "utilities" ] ).Split( ' ' ).Select( v => NumericHelpers.StringToDouble( v, true ) ).ToArray();
                        // Importances stay null either when the run has none at all or when this
                        // particular row's column is NULL.
                        double[] importances = hasImportances && reader[ "importances" ] != DBNull.Value ? ( ( string )reader[ "importances" ] ).Split( ' ' ).Select( v => NumericHelpers.StringToDouble( v, true ) ).ToArray() : null;
                        // LatentClassGroupNumber copies the argument, not the row's lclass_group,
                        // so in unfiltered mode every record carries -1.
                        LighthouseUtilityRecord rec = new LighthouseUtilityRecord() {
                            ID = InternalRespondentNumberFromAnyRespondentNumber( strRespId, strRespondentNumbering ),
                            RespondentNumberOnRun = strRespId,
                            Fit = fit,
                            Weight = weight,
                            Utilities = utils,
                            LatentClassGroupNumber = latentClassGroupNumber,
                            Importances = importances };
                        aRecords.Add( rec );
                        // The check follows Add, so demo mode returns at most 10 records: the 10th
                        // is added and then the loop stops.
                        if( bIsDemo && aRecords.Count >= 10 )
                            break;
                    }
                }
            }
            return aRecords;
        }

        /// <summary>
        /// Maps a respondent number as stored on a run to the internal respondent number. When the
        /// numbering field is null or "sys_RespNum", the stored value is already internal and is
        /// returned unchanged. Otherwise every respondent is scanned in order and the first whose
        /// field value equals respId (ordinal, case-sensitive string comparison) wins. Because
        /// GetUtilities calls this per row, the cost grows with rows times respondents.
        /// </summary>
        private string InternalRespondentNumberFromAnyRespondentNumber( string respId, string strRespondentNumbering ) {
            if( strRespondentNumbering == "sys_RespNum" || strRespondentNumbering == null ) {
                return respId;
            }

            foreach( RespondentRecord respondent in this.Respondents ) {
                string strCaseID = respondent.GetString( strRespondentNumbering );
                // Respondents with no value in the numbering field are skipped rather than
                // compared.
                if( strCaseID != null && strCaseID.Equals( respId ) )
                    return respondent.InternalRespondentNumber.ToString();
            }

            // Reached only when no respondent matches, which aborts the whole GetUtilities call
            // partway through.
            throw new Exception( "Unable to find respondent number " + respId );
        }

        /// <summary>
        /// Returns a sorted map from latent class group number to a membership flag. It returns
        /// null, not an empty map, as soon as any row has a NULL lclass_group. A run with no rows,
        /// or an unknown name, gives an empty map.
        /// </summary>
        public SortedDictionary<int, bool> GetLatentClassGroupsAndMemberships(string strRunName) {
            SortedDictionary<int, bool> result = new SortedDictionary<int, bool>();
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                int runId = GetRunIdFromRunName(strRunName);
                command.Parameters.Add(null, DbType.Int64);
                command.CommandText = "SELECT * FROM analysis_utility_run_data WHERE run_id=?";
                command.Parameters[0].Value = runId;

                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    // GetOrdinal reads the result schema, so it works before the first Read and
                    // throws if either column is missing from the table.
                    int lcGroupOrd = reader.GetOrdinal("lclass_group");
                    int lcMembershipOrd = reader.GetOrdinal("lclass_group_membership");
                    // Starts true and, once a row with NULL membership is seen, stays false for
                    // every later row. For rows (1, set), (2, NULL), (1, set), the map becomes {1:
                    // false, 2: false}, because group 1 is overwritten after the flip.
                    bool bMembershipType = true; // True = preferred respondents, False = only so-so.
                    while (reader.Read()) {
                        // If any of the lclass_group fields are null, then this was not a latent class analysis, so there are no lclass_group_membership fields to read from.
                        // So return null here.
                        if (reader.IsDBNull(lcGroupOrd)) {
                            return null;
                        }

                        if (bMembershipType && reader.IsDBNull(lcMembershipOrd)) {
                            bMembershipType = false;
                        }

                        // The group is read as a 32-bit integer; a repeated group number simply
                        // overwrites its earlier entry.
                        int groupNumber = reader.GetInt32(lcGroupOrd);
                        result[groupNumber] = bMembershipType;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns -1 when no run has this name. If several runs share a name, ExecuteScalar yields
        /// the run_id of the first row SQLite returns. The value arrives as a long and
        /// Convert.ToInt32 throws OverflowException for ids beyond the int range. This command does
        /// not join m_transaction.
        /// </summary>
        private int GetRunIdFromRunName( string strRunName ) {
            int runId = -1;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                command.Parameters.Add( null, DbType.String );
                command.CommandText = "SELECT run_id FROM analysis_utility_runs WHERE run_name=?";
                command.Parameters[0].Value = strRunName;
                object scalar = command.ExecuteScalar();
                if( scalar != null ) {
                    runId = System.Convert.ToInt32( ( long )scalar );
                }
                command.Parameters.Clear();
            }
            return runId;
        }

        /// <summary>
        /// whereClause is pasted into the SQL text verbatim, so it must be empty or a complete
        /// clause starting with WHERE, as HasAnyRunsForExercise builds it. COUNT always returns one
        /// row, so scalar is non-null and the result is true when at least one run matches.
        /// </summary>
        public bool HasAnyRuns(string whereClause = "") {
            int count = 0;
            using (SQLiteCommand command = m_connection.CreateCommand()) {
                if (m_transaction != null) { command.Transaction = m_transaction; }

                command.CommandText = "SELECT COUNT(run_id) FROM analysis_utility_runs " + whereClause + " LIMIT 1";
                object scalar = command.ExecuteScalar();
                if (scalar != null) {
                    count = System.Convert.ToInt32((long)scalar);
                }
            }

            return (count > 0);
        }

        /// <summary>
        /// The join counts only runs that have at least one data row, so a run whose settings row
        /// exists but has no results counts as having none.
        /// </summary>
        public bool HasAnyRunsWithUtilities(bool bExcludeMaxDiff = true) {
            int count = 0;
            using (SQLiteCommand command = m_connection.CreateCommand()) {
                if (m_transaction != null) { command.Transaction = m_transaction; }

                // With bExcludeMaxDiff, rows with is_maxdiff = 1 are dropped; a NULL is_maxdiff
                // makes the comparison unknown in SQL, so those rows are dropped too.
                string strWhereClauseCut = bExcludeMaxDiff ? "WHERE DATA.is_maxdiff != 1" : "";
                command.CommandText = "SELECT COUNT(RUNS.run_id) FROM analysis_utility_runs RUNS JOIN analysis_utility_run_data DATA ON RUNS.run_id = DATA.run_id " + strWhereClauseCut + " LIMIT 1";
                object scalar = command.ExecuteScalar();
                if (scalar != null) {
                    count = System.Convert.ToInt32((long)scalar);
                }
            }

            return (count > 0);
        }

        internal bool HasAnyRunsForExercise(string strExerciseName) {
            // Doubling single quotes keeps the name inside the SQL literal, so "Bob's Test"
            // becomes 'Bob''s Test'. A null name is treated as an empty one.
            return HasAnyRuns("WHERE exercise_name = '" + (strExerciseName ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// Stores the serialized exercise settings as a BLOB in the run's settings column.
        /// GetSimulatorProjectWithUpdatedLabelsAndRuns calls this after relabelling so that each
        /// run keeps its own snapshot of the labels.
        /// </summary>
        public void UpdateExerciseAna(string runName, IExerciseAna exerciseAna) {
            int runId = GetRunIdFromRunName(runName);
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                command.CommandText = "UPDATE analysis_utility_runs SET settings=? WHERE run_id=?";
                command.Parameters.Add(null, DbType.Binary);
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters[0].Value = SerializeExerciseAna(exerciseAna);
                command.Parameters[1].Value = runId;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The bool is bound by AddWithValue and read back as an integer by
        /// GetUtilityRunNoneParameter and HasNoneOption, both of which compare it with 1.
        /// </summary>
        public void UpdateUtilityRunNoneParameter( string strRunName, bool bContainedNoneParameter ) {
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.CommandText = "UPDATE analysis_utility_runs SET has_none_parameter=? WHERE run_id=?";
                command.Parameters.AddWithValue( null, bContainedNoneParameter );
                command.Parameters.AddWithValue( null, runId );
                command.ExecuteNonQuery();
            }
        }

        public bool GetUtilityRunNoneParameter( string strRunName ) {
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.CommandText = "SELECT has_none_parameter from analysis_utility_runs WHERE run_id=?";
                command.Parameters.AddWithValue( null, runId );
                // Unboxing requires a long: an unknown run (ExecuteScalar returns null) or a NULL
                // column (DBNull) throws instead of returning false.
                return ( long )command.ExecuteScalar() == 1;
            }
        }

        /// <summary>
        /// The id is looked up by the old name; if no run has it, the UPDATE targets run_id -1 and
        /// changes nothing. Uniqueness of the new name is not checked here.
        /// </summary>
        public void UpdateRunName(string strOldName, string runName) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(strOldName);
                command.CommandText = "UPDATE analysis_utility_runs SET run_name=? WHERE run_id=?";
                command.Parameters.AddWithValue(null, runName);
                command.Parameters.AddWithValue(null, runId);
                command.ExecuteNonQuery();
            }
        }

        public bool GetIncludeImportances(string runName) {
            bool includeImportances = false;
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "SELECT include_importances FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters.AddWithValue(null, runId);
                // Any nonzero stored value counts as true, unlike the none-parameter readers,
                // which accept only 1; a missing run or NULL column throws on the unbox.
                includeImportances = ((long)command.ExecuteScalar()) != 0;
            }

            return includeImportances;
        }

        public void UpdateIncludeImportances(string runName, bool includeImportances) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "UPDATE analysis_utility_runs SET include_importances=? WHERE run_id=?";
                command.Parameters.AddWithValue(null, includeImportances);
                command.Parameters.AddWithValue(null, runId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Saves the chosen rescaling method for one run, which GetPreferredUtilityRescalingMethod
        /// reads back.
        /// </summary>
        public void UpdatePreferredUtilityRescalingMethod(string runName, RescalingMethodViewModel selectedRescalingMethod) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "UPDATE analysis_utility_runs SET utility_rescale=? WHERE run_id=?";
                // The enum is stored as its integer value, so renumbering UtilityScalingMethod
                // members would change the meaning of values already saved.
                command.Parameters.AddWithValue(null, (int)selectedRescalingMethod.Value);
                command.Parameters.AddWithValue(null, runId);
                command.ExecuteNonQuery();
            }
        }

        public UtilityScalingMethod GetPreferredUtilityRescalingMethod(string runName) {
            // The stored integer is unboxed as a long, narrowed to int, then cast to the enum. No
            // check against the defined members is made, so an unexpected stored number becomes an
            // undefined enum value.
            UtilityScalingMethod result = UtilityScalingMethod.Raw; // Set a default in case there is a problem getting the value from the DB.
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "SELECT utility_rescale FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters.AddWithValue(null, runId);
                result = (UtilityScalingMethod)(int)(long)command.ExecuteScalar();
            }

            return result;
        }

        /// <summary>
        /// Reads the anchored MaxDiff conversion type that
        /// UpdatePreferredMaxDiffAnchoredScoresRescalingMethod stores as an integer, converting it
        /// the same way as the utility rescaling method.
        /// </summary>
        public MaxDiffAnchoredUtilityConversionType GetPreferredMaxDiffAnchoredScoresRescalingMethod(string runName) {
            MaxDiffAnchoredUtilityConversionType result = MaxDiffAnchoredUtilityConversionType.RAW; // Set a default in case there is a problem getting the value from the DB.
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "SELECT maxdiff_rescale_anchored FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters.AddWithValue(null, runId);
                result = (MaxDiffAnchoredUtilityConversionType)(int)(long)command.ExecuteScalar();
            }

            return result;
        }

        /// <summary>
        /// Counterpart for the non-anchored MaxDiff conversion type, stored in its own column so
        /// each run keeps both an anchored and a non-anchored preference.
        /// </summary>
        public MaxDiffNotAnchoredUtilityConversionType GetPreferredMaxDiffNotAnchoredScoresRescalingMethod(string runName) {
            MaxDiffNotAnchoredUtilityConversionType result = MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED; // Set a default in case there is a problem getting the value from the DB.
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "SELECT maxdiff_rescale_not_anchored FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters.AddWithValue(null, runId);
                result = (MaxDiffNotAnchoredUtilityConversionType)(int)(long)command.ExecuteScalar();
            }

            return result;
        }

        public void UpdatePreferredMaxDiffAnchoredScoresRescalingMethod(string runName, MaxDiffAnchoredUtilityConversionType selectedAnchoredRescalingMethod) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "UPDATE analysis_utility_runs SET maxdiff_rescale_anchored=? WHERE run_id=?";
                // Stored as the enum's integer value, so reordering the enum's members would
                // change what saved runs read back.
                command.Parameters.AddWithValue(null, (int)selectedAnchoredRescalingMethod);
                command.Parameters.AddWithValue(null, runId);
                command.ExecuteNonQuery();
            }
        }

        public void UpdatePreferredMaxDiffNotAnchoredScoresRescalingMethod(string runName, MaxDiffNotAnchoredUtilityConversionType selectedNotAnchoredRescalingMethod) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(runName);
                command.CommandText = "UPDATE analysis_utility_runs SET maxdiff_rescale_not_anchored=? WHERE run_id=?";
                // Stored as an integer for GetPreferredMaxDiffNotAnchoredScoresRescalingMethod,
                // with the same dependence on the enum's numbering.
                command.Parameters.AddWithValue(null, (int)selectedNotAnchoredRescalingMethod);
                command.Parameters.AddWithValue(null, runId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when the run has an output-file row named "report", the same row GetExcelReport
        /// reads. COUNT always yields a value, so count ends at 0 or more.
        /// </summary>
        public bool HasReport( string strRunName ) {
            int count = -1;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.Parameters.Add( null, DbType.String );
                command.CommandText = "SELECT COUNT(run_id) FROM analysis_utility_run_output_files WHERE run_id=? AND filename=?";
                command.Parameters[ 0 ].Value = runId;
                command.Parameters[ 1 ].Value = "report";
                object scalar = command.ExecuteScalar();
                if( scalar != null ) {
                    count = System.Convert.ToInt32( ( long )scalar );
                }
            }
            // Each call clears the shared m_bUtilityRunDataChanged flag, whatever the result, so
            // calling this resets that state for other code in the class.
            this.m_bUtilityRunDataChanged = false;

            return ( count > 0 );
        }

        public bool HasNoneOption( string strRunName ) {
            bool hasNone = false;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.Parameters.Add( null, DbType.String );
                command.CommandText = "SELECT has_none_parameter FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters[ 0 ].Value = runId;
                // Same column and same "== 1" test as GetUtilityRunNoneParameter; a missing run or
                // NULL value throws on the unbox.
                hasNone = ( ( long )command.ExecuteScalar() ) == 1;
            }

            return hasNone;
        }

        /// <summary>
        /// Returns the run's "report" output file. Files are stored zipped, so the bytes go through
        /// UnzipData before being returned.
        /// </summary>
        public byte[] GetExcelReport( string strRunName ) {
            byte[] reportBytes = null;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.Parameters.Add( null, DbType.String );
                command.CommandText = "SELECT contents FROM analysis_utility_run_output_files WHERE run_id=? AND filename=?";
                command.Parameters[ 0 ].Value = runId;
                command.Parameters[ 1 ].Value = "report";
                reportBytes = ( byte[] )command.ExecuteScalar();
                reportBytes = UnzipData( reportBytes );
            }

            return reportBytes;
        }

        /// <summary>
        /// Returns the unzipped "cal" output file, or null when the run has no such row.
        /// HasCompatibleNoneThresholdRuns relies on that null to mean "no calibration file".
        /// </summary>
        public byte[] GetCalFile( string strSourceRunName ) {
            byte[] calFileBytes = null;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                int runId = GetRunIdFromRunName( strSourceRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.Parameters.Add( null, DbType.String );
                command.CommandText = "SELECT contents FROM analysis_utility_run_output_files WHERE run_id=? AND filename=?";
                command.Parameters[ 0 ].Value = runId;
                command.Parameters[ 1 ].Value = "cal";
                calFileBytes = ( byte[] )command.ExecuteScalar();
                // Unzipping only when a row was found keeps null passing straight through.
                if( calFileBytes != null ) {
                    calFileBytes = UnzipData( calFileBytes );
                }
            }

            return calFileBytes;
        }

        /// <summary>
        /// Restart data is stored and returned without zipping, matching UpdateRestartFile. A NULL
        /// column gives null through the DBNull check, and an unknown run gives null because
        /// casting a null scalar to byte[] yields null.
        /// </summary>
        public byte[] GetRestartFile( string strRunName ) {
            byte[] restartBytes = null;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.CommandText = "SELECT restart FROM analysis_utility_runs WHERE run_id=?";
                command.Parameters[ 0 ].Value = runId;
                object scalar = command.ExecuteScalar();
                if( scalar != DBNull.Value ) {
                    restartBytes = ( byte[] )scalar;
                }
            }

            return restartBytes;
        }

        /// <summary>
        /// Writes the restart bytes as given, with no compression, so GetRestartFile returns
        /// exactly these bytes; passing null binds a NULL parameter.
        /// </summary>
        public void UpdateRestartFile( string strRunName, byte[] aByteRestartFile ) {
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.CommandText = "UPDATE analysis_utility_runs SET restart=? WHERE run_id=?";
                command.Parameters.Add( null, DbType.Binary );
                command.Parameters.Add( null, DbType.Int64 );
                command.Parameters[ 0 ].Value = aByteRestartFile;
                command.Parameters[ 1 ].Value = runId;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when the run has at least one non-MaxDiff data row (is_maxdiff = 0); MaxDiff-only
        /// runs count as having no utilities.
        /// </summary>
        public bool HasUtilities( string strRunName ) {
            bool hasUtilities = false;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.CommandText = "SELECT COUNT(run_id) FROM analysis_utility_run_data WHERE run_id=? AND is_maxdiff=0 LIMIT 1";
                command.Parameters[ 0 ].Value = runId;
                object scalar = command.ExecuteScalar();
                if( scalar != null && ( long )scalar != 0 ) {
                    hasUtilities = true;
                }
            }

            return hasUtilities;
        }

        /// <summary>
        /// Like HasUtilities, but also needs a non-NULL importances value on some non-MaxDiff row.
        /// GetUtilities uses this to decide whether to parse importances at all.
        /// </summary>
        public bool HasImportances( string strRunName ) {
            bool hasImportances = false;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.CommandText = "SELECT COUNT(run_id) FROM analysis_utility_run_data WHERE run_id=? AND is_maxdiff=0 AND importances IS NOT NULL LIMIT 1";
                command.Parameters[ 0 ].Value = runId;
                object scalar = command.ExecuteScalar();
                if( scalar != null && ( long )scalar != 0 ) {
                    hasImportances = true;
                }
            }

            return hasImportances;
        }

        /// <summary>
        /// True when the run has at least one MaxDiff score row (is_maxdiff = 1). A run may have
        /// both these rows and utility rows.
        /// </summary>
        public bool HasMaxDiffScores( string strRunName ) {
            bool hasScores = false;
            using( SQLiteCommand command = this.m_connection.CreateCommand() ) {
                if( this.m_transaction != null ) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName( strRunName );
                command.Parameters.Add( null, DbType.Int64 );
                command.CommandText = "SELECT COUNT(run_id) FROM analysis_utility_run_data WHERE run_id=? AND is_maxdiff=1 LIMIT 1";
                command.Parameters[ 0 ].Value = runId;
                object scalar = command.ExecuteScalar();
                if( scalar != null && ( long )scalar != 0 ) {
                    hasScores = true;
                }
            }

            return hasScores;
        }

        /// <summary>
        /// Samples a single row of the run, chosen by SQLite since there is no ORDER BY, and
        /// reports whether its lclass_group is set. This assumes all rows of a run agree, whereas
        /// GetLatentClassGroupsAndMemberships checks every row.
        /// </summary>
        public bool HasLatentClassUtilities(string strRunName) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                int runId = GetRunIdFromRunName(strRunName);
                command.Parameters.Add(null, DbType.Int64);
                command.CommandText = "SELECT lclass_group FROM analysis_utility_run_data WHERE run_id=? LIMIT 1";
                command.Parameters[0].Value = runId;
                object scalar = command.ExecuteScalar();
                // ExecuteScalar returns null when the run has no rows and DBNull when the column
                // is NULL; both mean "not latent class".
                if (scalar != DBNull.Value && scalar != null) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when another run of the same exercise, excluding strRunName itself, has run_type 7
        /// or 8, has non-MaxDiff utilities, and has a stored cal file.
        /// </summary>
        public bool HasCompatibleNoneThresholdRuns(string strExerciseName, string strRunName) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                if (this.m_transaction != null) { command.Transaction = this.m_transaction; }

                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.String);
                command.CommandText = "SELECT run_name FROM analysis_utility_runs WHERE exercise_name=? AND run_name!=? AND (run_type=7 OR run_type=8)";
                command.Parameters[0].Value = strExerciseName;
                command.Parameters[1].Value = strRunName;

                // Don't Need to default to anything. That is all handled by the calling function.
                List<string> compatibleRuns = new List<string>(); // Gather a list instead of returning a query result, so you can check for cal data and close the first query.
                using (SQLiteDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) {
                        string runName = (string)reader[0];
                        // Both checks open further commands on the same connection while this
                        // reader is still open, and each loads data for one candidate run.
                        if (HasUtilities(runName) && GetCalFile(runName) != null) {
                            compatibleRuns.Add(runName);
                        }
                    }
                }
                // Every candidate is checked before returning, so the result is true when at least
                // one qualifies.
                return compatibleRuns.Any();
            }
        }

        /// <summary>
        /// Stores the project zipped under the key "simulator_project". INSERT OR REPLACE replaces
        /// an existing row only when the key hits a uniqueness constraint in the table.
        /// </summary>
        private void UpdateSimulatorProject(byte[] unzippedProject) {
            using (SQLiteCommand command = this.m_connection.CreateCommand()) {
                // Keep a zipped project in the database.
                byte[] zippedProject = ZipData(unzippedProject);
                command.CommandText = "INSERT OR REPLACE INTO global_study_settings (key, value) VALUES (?, ?)";
                command.Parameters.AddWithValue(null, "simulator_project");
                SQLiteParameter projectParameter = command.Parameters.AddWithValue(null, zippedProject);
                // The type is set to Binary after AddWithValue so the zipped bytes are bound as a
                // BLOB.
                projectParameter.DbType = DbType.Binary;
                command.ExecuteNonQuery();
            }
        }
        
        /// <summary>
        /// Loads the stored simulator project, or a new empty one, and merges into it every
        /// exercise in exNames that has at least one run with utilities. For each such run, this
        /// method relabels the run's exercise settings with the exercise's current labels and saves
        /// them to that run. It then adds or updates the run's exercise infos in the project and
        /// refreshes their labels. The project is returned, not saved; UpdateSimulatorProject is
        /// the method that stores one.
        /// </summary>
        public ConjointProject GetSimulatorProjectWithUpdatedLabelsAndRuns(List<string> exNames, IEnumerable<UtilityRunViewModel> runViewModels, bool bLimit5) {
            // With no stored project, a new empty one is used, so every exercise found below
            // counts as a fresh add. Like a stored project, it holds no demographic or results
            // provider.
            ConjointProject project = GetSimulatorProjectFromDb() ?? new ConjointProject(null, null);

            // This will be the earlier version of the exercises in this project from the DB. We'll need to use these on the next Save to determine how to update labels correctly.
            List<IConjointExerciseInfo> existingExInfos = project.ExerciseLabels.Select(exLabel => project.GetExerciseAsync(exLabel, System.Threading.CancellationToken.None).GetAwaiter().GetResult()).ToList();

            // Keeps only runs whose analysis type generates utilities and that actually have them,
            // grouped by exercise name. Indexing the lookup with a name that has no runs gives an
            // empty sequence rather than throwing.
            ILookup<string, UtilityRunViewModel> aRunVMsForEx = runViewModels.Where(urvm => urvm.Exercise.ExerciseAna.GeneratesUtilities(urvm.Exercise.SelectedAnalysisOption.AnalysisType) && urvm.HasUtilities)
                                                                             .ToLookup(urvm => urvm.Exercise.ExerciseName);

            // Only exercises named in exNames are processed; qualifying runs of other exercises
            // are ignored.
            foreach (string strExerciseName in exNames) {
                IEnumerable<UtilityRunViewModel> runVMsForThisEx = aRunVMsForEx[strExerciseName];
                // Exercises with no qualifying run are left as they are in the project, neither
                // added nor relabelled.
                if(runVMsForThisEx.Any()) {
                    // Since renaming attributes/levels affects exercises as a whole, we don't want this in the ExerciseAna class (since every utility shares an exerciseAna instance.)
                    IExercise exercise = GlobalVariablesSingleton.Study.GetExerciseByName(strExerciseName);
                    // One label dictionary is built per exercise and shared by all of its runs, so
                    // every run gets the same labels.
                    exercise.GetNewLabelsDictionary(out var newLabelDictionary);

                    foreach (UtilityRunViewModel runVMForThisEx in runVMsForThisEx) {
                        // The existingExInfos snapshot above was taken before any changes, by
                        // blocking on each async exercise load in turn, so it reflects the stored
                        // project as it was on entry.
                        IExerciseAna exerciseAna = runVMForThisEx.Exercise.ExerciseAna;
                        // The labels are set on the run's ExerciseAna instance before it is
                        // serialized, so the saved settings already carry the new labels. The save
                        // goes through the static ActiveRespondentsDataTable, which need not be
                        // this instance.
                        exerciseAna.SetAttributeModelLabels(newLabelDictionary);

                        // Add the updated ExerciseAna to the DB so that analyses behind this one dont mess up by accidentally downloading the attribute utility scores from a different, newer run.
                        RespondentsDataTable.ActiveRespondentsDataTable.UpdateExerciseAna(runVMForThisEx.RunName, exerciseAna);

                        // Generate all of the ConjointExerciseInfos that this run contributes to,
                        // each with its utility manager refreshed for bLimit5.
                        foreach ((string hashedName, ConjointExerciseInfo conjointExInfo) in GetExerciseInfosForRun(bLimit5, existingExInfos, strExerciseName, exercise, runVMForThisEx)) {
                            // The rules below are set only when AddExercise reports a new entry.
                            // An exercise already in the project keeps the rules it had.
                            // Update this utility run's exercise in the project
                            if (project.AddExercise(conjointExInfo, hashedName)) {
                                // This means this conjointExInfo represents a freshly added exercise (rather than just a "Consolidate Attribute Values" update on an existing exercise)
                                // So set the global prohibitionInfo and alternativeSpecificRuleInfo on it now so all ututility runs added after this should already have access to these rules.
                                conjointExInfo.ReadOnlyDesignConstraintInfo.ProhibitionInfo = exercise.ReadOnlyDesignConstraintInfo.ProhibitionInfo;
                                // Both rule sets are copied from the study's exercise object, so
                                // the new project entry shares the current rules rather than any
                                // older ones.
                                conjointExInfo.ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo = exercise.ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo;
                            }

                            // Update the Simulator labels with anything that may have changed with sys_*, attribute, or level labels.
                            UpdateSimulatorLabels(conjointExInfo, newLabelDictionary, exercise.ReadOnlyConditionalPriceInfo);
                        }
                    }
                }
            }

            // The returned project has the changes only in memory; the stored copy stays as it was
            // until UpdateSimulatorProject is called.
            return project;
        }
        #endregion
        #endregion
    }
}
