/*
 * Keeps one SQLite file of respondent data, analysis runs, output files, properties and simulator
 * state, reached through four repositories that share one connection, and serves the respondent
 * table to a spreadsheet grid as its data model. Callers construct it, call OpenConnection and
 * then LoadAsync, which builds the schema for an empty file and compiles each segment variable's
 * category filters into delegates; respondent records read afterwards get those segment values
 * filled in. Writes go through SetupTransactionAndExecuteAsync, which joins the transaction opened
 * by BeginTransaction when there is one and otherwise commits or rolls back its own. Problems in
 * filter and segment logic are mostly reported through LastError rather than thrown. Grid reads
 * pass through a memory cache of raw rows keyed by row number, and analysis runs become upload and
 * export symbols whose callbacks rescale stored utilities per respondent.
 */
using FarPoint.Win.Spread.Model;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;
using BRASATEC.Extensions.Caching;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Evaluator;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.ChoiceSimulator;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using AnalysisType = BRASATEC.ZaldeVia.Classes.AnalysisType;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;
using ConjointUtilityRescaler = BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion.ConjointUtilityRescaler;

namespace BRASATEC.ZaldeVia.Data
{
    /// <exclude/>
    /// <preliminary/>
    public class DataManager : BaseSheetDataModel, ILighthouseProjectReference, IDataOwner, IManageExportSymbols, BRASATEC.Shared.Serialization.Binary.ISerializeBinaryInfo, IVariableNameProvider, IDisposable
    {
        #region ProductionVersion

        private const long CurrentProductionVersion = 200;
        private const string ProductionVersionKey = "production_version";
        private const string LighthouseVersionKey = "lighthouse_version";

        #endregion ProductionVersion
        
        #region fields

        // Repositories
        private readonly IRepositoryConnection _simpleConnection; // Repository level use
        private readonly IRespondentsRepository _respondentsRepository; // Respondents
        private readonly IAnalysisRepository _analysisRepository; // Analysis
        private readonly IPropertiesRepository _propertiesRepository;
        private readonly ISimulatorRepository _simulatorRepository;
        /// <summary>
        /// Raw respondent rows for the grid, keyed by the row number as text and holding the
        /// string[] read from the repository. Rollbacks, segment recompiles, category updates and
        /// the Fire methods clear it; SetValue overwrites the row it changed.
        /// </summary>
        private readonly MemoryCache _respondentCache;
        /// <summary>
        /// Segment variable name to a compiled delegate that returns, as text, the category value a
        /// respondent falls into, or null when none matches. These delegates fill the segment
        /// values of each record handed out by GetRespondents, SelectRespondent and LoadRespondent,
        /// so they have to be rebuilt when a segment's categories, a filter or a column it reads
        /// changes.
        /// </summary>
        private readonly Dictionary<string, Func<RespondentRecord, string>> _compiledSegments;
        /// <summary>
        /// The single SQLite connection every repository uses through _simpleConnection; it is
        /// built closed and is opened only by OpenConnection.
        /// </summary>
        private readonly SQLiteConnection _connection;
        /// <summary>
        /// The caller-owned outer transaction opened by BeginTransaction, or null. While it is set,
        /// SetupTransactionAndExecuteAsync runs every write inside it and leaves commit or rollback
        /// to CommitTransaction or RollbackTransaction.
        /// </summary>
        private IRepositoryTransaction _transaction;

        #endregion fields

        #region constructor

        /// <summary>
        /// Wires the repositories together but neither opens the connection nor reads anything;
        /// OpenConnection and then LoadAsync must follow before data or segments are used. A
        /// missing database file is created empty here, and LoadAsync later recognises it by its
        /// zero length and builds the tables.
        /// </summary>
        public DataManager(ILighthouseProject lighthouseProject, string databaseFileName, string timeZoneId, FilterList filterManager)
        {
            LighthouseProject = lighthouseProject;
            //FilterList may be null if this is a fileless datamanager instance.
            FilterManager = filterManager;
            FileName = databaseFileName;

            _connection = new SQLiteConnection
            {
                ConnectionString = SQLiteConnectionHelpers.GetSqliteConnectionStringForRespondentRepository(FileName, false)
            };

            // All four repositories and the converter receive this same wrapper, so they share the
            // connection and any transaction begun through it.
            _simpleConnection = new RepositoryConnection(_connection);

            _respondentsRepository = new RespondentsRepository(_simpleConnection, timeZoneId);

            _analysisRepository = new AnalysisRepository(_simpleConnection, lighthouseProject);

            _propertiesRepository = new PropertiesRepository(_simpleConnection);

            _simulatorRepository = new SimulatorRepository(_simpleConnection);

            DatabaseConverterManager = new DatabaseConverterManager(
                new IRepository[] { _analysisRepository, _simulatorRepository, _propertiesRepository, _respondentsRepository },
                _simpleConnection,
                _respondentsRepository,
                _propertiesRepository);

            LastError = string.Empty;
            // Stays empty until LoadAsync compiles the segment variables, so records read before
            // that carry no segment values.
            _compiledSegments = new Dictionary<string, Func<RespondentRecord, string>>();
            //create the respondent memory cache (256Mb before cache expiration, sweeps every 10 seconds)
            _respondentCache = new MemoryCache(Path.GetRandomFileName(), new NameValueCollection
            {
                { "CacheMemoryLimitMegabytes", "256" } //256Mb before cache expiration
                , { "PollingInterval", "00:00:10" } //10 seconds
            });

            //fail gracefully catching the OS errors.
            try
            {
                // Only a missing file is created; an existing file, even an empty one, is left as
                // it is.
                if (!File.Exists(FileName))
                {
                    File.Create(FileName).Dispose(); //create a file, because file creation was lazy.
                }
            }
            catch (Exception ex)
            {
                // Any failure while creating the file is rethrown as a general exception whose
                // message ends with the original message, with the original kept as the inner
                // exception.
                throw new Exception("There was a problem creating the Preview file.  Please contact support." + ex.Message, ex);
            }
        }

        #endregion constructor

        #region public controls

        /// <summary>
        /// Built once in the constructor from the same repositories and connection this class uses.
        /// </summary>
        public DatabaseConverterManager DatabaseConverterManager { get; }

        /// <preliminary />
        public FilterList FilterManager { get; set; }

        /// <preliminary />
        public string FileName { get; private set; }

        /// <preliminary />
        public string LastError { get; private set; }

        /// <preliminary />
        public bool HasError => !string.IsNullOrWhiteSpace(LastError);

        /// <preliminary />
        public bool HasData => this.ColumnCount > 0 && this.RowCount > 0;

        /// <preliminary />
        public bool IsOpen => _connection?.State == ConnectionState.Open;

        #region IVariableNameProvider

        /// <preliminary />
        public IEnumerable<string> ColumnNames => _respondentsRepository.GetColumnNames();

        #endregion IVariableNameProvider

        /// <preliminary />
        public IEnumerable<MergedVariable> MergedVariables => _respondentsRepository.GetMergedVariables();

        /// <preliminary />
        public IEnumerable<string> MergedVariableNames => _respondentsRepository.GetMergedVariableNames();

        /// <preliminary />
        public IEnumerable<long> RespondentNumbers => _respondentsRepository.GetRespondentNumbers();

        /// <preliminary />
        public IEnumerable<SegmentVariable> SegmentVariables => _respondentsRepository.GetSegmentVariables();

        /// <preliminary />
        public IEnumerable<string> SegmentVariableNames => _respondentsRepository.GetSegmentVariableNames();

        /// <preliminary />
        public IEnumerable<DataColumn> Columns => _respondentsRepository.GetColumns();

        /// <preliminary />
        public DataTable Schema => _respondentsRepository.GetSchema();

        /// <preliminary />
        public void OpenConnection()
        {
            // Closing first means the connection is opened fresh whether or not it was open;
            // nothing else is reset, so the cached schema and properties are kept.
            CloseConnection();
            _connection.Open();
        }

        /// <preliminary />
        public async Task LoadAsync()
        {
            LastError = string.Empty;
            // A zero-length file is one the constructor has just created, so the tables and the
            // repository version properties are written in one transaction before anything is
            // read. Example: a new file gets CreateTables then Insert, then goes through the same
            // property and segment loading as an existing file.
            if (new FileInfo(FileName).Length == 0)
            {
                // If the file is brand new (ex: converter) we need to setup/initialize the schema then process normally.
                await SetupTransactionAndExecuteAsync(transaction =>
                {
                    CreateTables(transaction);
                    Insert(transaction);
                    return Task.CompletedTask;
                }).ConfigureAwait(false);
            }

            _propertiesRepository.Load(); //load all the repository properties into memory
            //but load the respondent schema separately with only columns and variables required.
            LoadSegmentsOnly();
        }

        /// <preliminary />
        public void BeginTransaction()
        {
            LastError = string.Empty;
            // Only the first call opens a transaction; later calls while one is open do nothing,
            // so nested Begin calls share one transaction and a single CommitTransaction or
            // RollbackTransaction ends it.
            if (_transaction == null)
            {
                _transaction = _simpleConnection.BeginTransaction();
            }
        }

        /// <preliminary />
        public void CommitTransaction()
        {
            if (_transaction != null)
            {
                // Commit, dispose and clear in that order so that the next BeginTransaction or
                // SetupTransactionAndExecuteAsync starts a new transaction; with no open
                // transaction this does nothing.
                _transaction.Commit();
                _transaction.Dispose();
                _transaction = null;
            }
        }

        /// <summary>
        /// Commits the open transaction, as CommitTransaction does.
        /// </summary>
        public void Commit() => CommitTransaction();

        public void RollbackTransaction()
        {
            if (_transaction != null)
            {
                // Besides undoing the database work, the cached rows, schema and properties are
                // dropped, because they may hold changes made inside the rolled-back transaction.
                _transaction.Rollback();
                _transaction.Dispose();
                _respondentCache.Clear();
                _respondentsRepository.ClearSchema();
                _propertiesRepository.Clear();
                _transaction = null;
            }
        }

        /// <preliminary />
        public async Task RevertAsync(string backupFileName)
        {
            // Close commits any open transaction and drops every cache and compiled segment before
            // the backup is copied over the database file.
            Close();
            // The third argument allows overwriting, so the live database file is replaced
            // wholesale by the backup.
            System.IO.File.Copy(backupFileName, FileName, true);
            //The schema in the respondentsRepository might have been added, modified, or removed by the operation we are rolling back.
            _respondentsRepository.ClearSchema();
            //Reopen the connection since it is closed now and reload the repository.
            //When the reverted file is used to simulate (for example in the add variable simulator)
            //we will hit an errors that the connection is not open.
            OpenConnection();
            await LoadAsync().ConfigureAwait(false);
            //Since the datamanager may now be as it was before most operations occurred and we don't know what record
            //was changed, reload all the respondent data.
            this.FireAllDataUpdate();
        }

        /// <preliminary />
        public async Task AddColumnAsync(DataColumn column, int variableType /*0 integer, 1 double, 2 merged, 3 segment (cat covariate), 4 segment (cat wgt)*/, IProgress<ProgressUpdate> progress)
        {
            LastError = string.Empty;
            // Adds one column inside a transaction; no segment delegates are compiled here, unlike
            // AddSegmentVariableAsync, which goes through AddVariableAsync and writes categories.
            await SetupTransactionAndExecuteAsync(async transaction =>
            {
                await AddColumn(column, variableType, transaction, progress).ConfigureAwait(false);
        }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task AddColumnsAsync(IList<KeyValuePair<DataColumn, int>> columnInfo, IProgress<ProgressUpdate> progress)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // Each pair gives a column and its variable type code, as AddColumnAsync lists
                // them; all columns are added within one transaction.
                _respondentsRepository.AddColumns(transaction, columnInfo, progress);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task DeleteColumnsAsync(IEnumerable<string> columnNames, IProgress<ProgressUpdate> progress = null)
        {
            LastError = string.Empty;
            // These two are filled inside the transaction but used after it. CompileSegments is a
            // lazy iterator, so the segments are actually compiled in the loop below, after the
            // delete has finished.
            IEnumerable<Func<RespondentRecord, string>> compiledSegments = null;
            SegmentVariable[] segmentVariables = null;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                var columnNamesList = columnNames.ToList();
                var oldColumnCount = ColumnCount;
                _respondentsRepository.DeleteColumns(transaction, columnNamesList, progress);
                foreach (var columnName in columnNamesList)
                {
                    // A deleted column that was itself a segment variable loses its compiled
                    // delegate; removing a name that is not a segment does nothing.
                    _compiledSegments.Remove(columnName);
                }
                // Recompiling is done only when compiled segments remain and the column count
                // really changed, since the remaining segments' filters may have read a deleted
                // column. Example: deleting one of 12 columns drops ColumnCount to 11, so every
                // remaining segment variable is compiled again.
                if (_compiledSegments.Count > 0 && oldColumnCount != ColumnCount)
                {
                    segmentVariables = SegmentVariables.ToArray();
                    compiledSegments = CompileSegments(segmentVariables);
                }
                return Task.CompletedTask;
            }).ConfigureAwait(false);
            var stringBuilder = new StringBuilder();
            var index = 0;
            if (compiledSegments != null)
            {
                // CompileSegments sets LastError just before it yields an always-null delegate for
                // a segment with bad logic, so checking it at the top of each pass catches that
                // segment's message. Messages are gathered and LastError is set once to all of
                // them after the loop.
                foreach (var compiledSegment in compiledSegments)
                {
                    if (LastError.Length > 0)
                    {
                        stringBuilder.AppendLine(LastError);
                        LastError = string.Empty;
                    }

                    // Delegates come back in the same order as segmentVariables, so the running
                    // index pairs each one with its name.
                    _compiledSegments[segmentVariables[index].Name] = compiledSegment;
                    index++;
                }

                if (stringBuilder.Length > 0)
                {
                    LastError = stringBuilder.ToString();
                }
            }
        }

        /// <preliminary />
        public async Task RenameColumnAsync(string oldName, string newName)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _respondentsRepository.RenameColumn(transaction, oldName, newName);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
            // After a successful rename the compiled segment moves to the new name; the delegate
            // itself is kept as compiled and is not rebuilt here.
            if (_compiledSegments.TryGetValue(oldName, out var compiledSegment))
            {
                _compiledSegments.Remove(oldName);
                _compiledSegments[newName] = compiledSegment;
            }
        }

        /// <preliminary />
        public async Task SwapColumnsAsync(DataColumn firstColumn, DataColumn secondColumn)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _respondentsRepository.SwapColumns(transaction, firstColumn, secondColumn);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public void FireAllDataUpdate()
        {
            // Drops every cached row, then raises ModelChanged with -1 positions and counts so a
            // bound grid treats the whole sheet as changed.
            _respondentCache.Clear();
            OnChanged(new SheetDataModelEventArgs(-1, -1, -1, -1, SheetDataModelEventType.ModelChanged));
        }

        /// <preliminary />
        public void FireRowDeleted(int row)
        {
            _respondentCache.Clear();
            // The whole row cache is cleared, not just the deleted row, because the cache is keyed
            // by row number and the rows after the deleted one take new numbers.
            OnChanged(new SheetDataModelEventArgs(row, -1, 1, -1, SheetDataModelEventType.RowsDeleted));
        }

        /// <preliminary />
        public void FireColumnDeleted(int column)
        {
            _respondentCache.Clear();
            // Raises ColumnsDeleted for one column; every cached row is dropped because each holds
            // a value for every column.
            OnChanged(new SheetDataModelEventArgs(-1, column, -1, 1, SheetDataModelEventType.ColumnsDeleted));
        }

        /// <preliminary />
        public Dictionary<string, DataInfo> GetDataInfo(IEnumerable<UploadSymbol> oSymbols = null, IEnumerable<DataColumn> columns = null, CancellationToken cancellationToken = default)
        {
            // Maps each column name, case-insensitively, to its data type and owner. The owner
            // comes from the first of several ordered tests that claims the column: upload
            // symbols, merged variables, segment variables, constructed lists, respondent
            // identifiers, merged fields, link variables, then sys_ fields; any column left over
            // gets no owner.
            var dicTranslated = new Dictionary<string, DataInfo>(StringComparer.OrdinalIgnoreCase);
            var oSystemMgr = new SystemExportSymbolManager(LighthouseProject);

            var oDataColumns = new List<DataColumn>(columns ?? _respondentsRepository.GetColumns());
            // A sys_SequentialRespNum column is always added; unless an earlier test claims it,
            // the sys_ pattern below gives it to the system export symbol manager.
            oDataColumns.Add(new DataColumn("sys_SequentialRespNum", typeof(long)));

            var oMergedVars = MergedVariables.ToDictionary(v => v.Name, StringComparer.OrdinalIgnoreCase);
            var oSegVars = new HashSet<string>(SegmentVariableNames, StringComparer.OrdinalIgnoreCase);

            var oListVars = new HashSet<string>(((IManageExportSymbols)LighthouseProject.ListManager).FriendlyItems, StringComparer.OrdinalIgnoreCase);
            var respondentIdentifiers = new HashSet<string>(LighthouseProject.SurveyAccessManager.RespondentIdentifiers.FriendlyItems, StringComparer.OrdinalIgnoreCase);
            var mergedFields = new HashSet<string>(LighthouseProject.SurveyAccessManager.MergedFields.FriendlyItems, StringComparer.OrdinalIgnoreCase);
            var linkVariables = new HashSet<string>(LighthouseProject.SurveyAccessManager.LinkVariables.FriendlyItems, StringComparer.OrdinalIgnoreCase);

            Dictionary<string, UploadSymbol> oUploadSymbols;
            // With no symbols passed in, the project's analysis upload symbols are loaded and
            // keyed case-insensitively; ToDictionary throws if two of them share a name under that
            // comparison.
            if (oSymbols == null)
            {
                var symbolManager = new ExportSymbolManager(LighthouseProject);
                oUploadSymbols = symbolManager
                    .LoadUploadSymbols(SymbolUsageContext.Analysis, null, cancellationToken)
                    .ToDictionary((x) => x.Name, StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                // Passed-in symbols are keyed with the default, case-sensitive comparer, and only
                // the first symbol of each name is kept.
                oUploadSymbols = new Dictionary<string, UploadSymbol>();
                foreach (var oUploadSymbol in oSymbols)
                {
                    if (!oUploadSymbols.ContainsKey(oUploadSymbol.Name))
                    {
                        oUploadSymbols.Add(oUploadSymbol.Name, oUploadSymbol);
                    }
                }
            }

            // The sys_ pattern the column name first checks for a match on fields that should be categorized
            var rSystemFields = new Regex(@"^sys_(?!MXD|CBC|ACBC|CVA|ACA)");

            // Walks the list for columns the matcher accepts, records each in oDataInfo with the
            // owner the converter gives, and replaces it with null so later tests skip it. A
            // column is therefore claimed once only, by the first matching test in the order
            // below.
            void CategorizeFields(List<DataColumn> oDataColumns, Dictionary<string, DataInfo> oDataInfo,  Predicate<DataColumn> oColumnMatcher, Converter<DataColumn, IDataOwner> oColumnToOwner)
            {
                var iIndex = oDataColumns.FindIndex((x) => x != null && oColumnMatcher(x));
                while (iIndex != -1)
                {
                    var oColumn = oDataColumns[iIndex];
                    LegacyDataType legacyDataType;
                    // Double maps to Numeric and String to Text; every other repository type,
                    // dates and booleans included, is treated as Integer.
                    switch (oColumn.DataType.FromType())
                    {
                        case RespondentRepositoryDataType.Double:
                            legacyDataType = LegacyDataType.Numeric;
                            break;
                        case RespondentRepositoryDataType.String:
                            legacyDataType = LegacyDataType.Text;
                            break;
                        default:
                            legacyDataType = LegacyDataType.Integer;
                            break;
                    }
                    var oTransData = new DataInfo
                    {
                        Name = oColumn.ColumnName,
                        Owner = oColumnToOwner(oColumn),
                        DBInfo = oColumn,
                        DataType = legacyDataType
                    };
                    // The indexer overwrites, so a name already present, for example one that
                    // differs only in case, is replaced by the later column.
                    oDataInfo[oTransData.Name] = oTransData;
                    oDataColumns[iIndex] = null;

                    // The search resumes just past the current index, so each column is tested
                    // once per pass.
                    iIndex = oDataColumns.FindIndex(iIndex+1, (x) => x != null && oColumnMatcher(x));
                }
            }

            // The order of these tests decides which owner wins. Example: a column that is both an
            // upload symbol and a segment variable is owned by the upload symbol's owner, and a
            // sys_ column reaches the last test only if no earlier one claimed it.
            var checks = new Predicate<DataColumn>[]
                {
                    x => oUploadSymbols.ContainsKey(x.ColumnName)
                    ,x => oMergedVars.ContainsKey(x.ColumnName)
                    ,x => oSegVars.Contains(x.ColumnName)
                    ,x => oListVars.IsConstructedList(x.ColumnName)
                    ,x => respondentIdentifiers.Contains(x.ColumnName)
                    ,x => mergedFields.Contains(x.ColumnName)
                    ,x => linkVariables.Contains(x.ColumnName)
                    ,x => rSystemFields.IsMatch(x.ColumnName)
                };
            // Each converter pairs with the test at the same position and is called only for
            // columns that test accepted, so the dictionary lookups here always find their key.
            var converters = new Converter<DataColumn, IDataOwner>[]
                {
                    (x) => oUploadSymbols[x.ColumnName].Owner
                    ,(x) => oMergedVars[x.ColumnName]
                    ,(DataColumn column) =>
                        {
                            LastError = string.Empty;
                            return _respondentsRepository.GetSegmentVariable(column);
                        }
                    ,(x) => LighthouseProject.ListManager
                    ,(x) => LighthouseProject.SurveyAccessManager.RespondentIdentifiers
                    ,(x) => LighthouseProject.SurveyAccessManager.MergedFields
                    ,(x) => LighthouseProject.SurveyAccessManager.LinkVariables
                    ,(x) => oSystemMgr
                };

            // Tests run in order; each pass takes the columns it claims out of play for the tests
            // after it.
            for (var i = 0; i < checks.Length && oDataColumns.Count > 0; i++)
            {
                CategorizeFields(oDataColumns, dicTranslated, checks[i], converters[i]);
            }
            // Columns no test claimed are added with a null owner, their type chosen from the .NET
            // type name: String to Text, Double to Numeric, anything else, for example Int64, to
            // Integer.
            foreach (var oColumn in oDataColumns.Where((c) => c != null))
            {

                LegacyDataType legacyDataType;
                switch (oColumn.DataType.Name)
                {
                    case "String":
                        legacyDataType = LegacyDataType.Text;
                        break;
                    case "Double":
                        legacyDataType = LegacyDataType.Numeric;
                        break;
                    default:
                        legacyDataType = LegacyDataType.Integer;
                        break;
                }
                var dataInfo = new DataInfo
                {
                    DataType = legacyDataType,
                    DBInfo = oColumn,
                    Name = oColumn.ColumnName,
                    Owner = null
                };
                // Unlike the indexer above, Add throws ArgumentException if the name, compared
                // case-insensitively, is already in the dictionary.
                dicTranslated.Add(oColumn.ColumnName, dataInfo);
            }
            return dicTranslated;
        }

        /// <summary>
        /// use this with caution. This returns an open reader.
        /// </summary>
        /// <returns></returns>
        /// <preliminary />
        public IEnumerable<RespondentRecord> GetRespondents()
        {
            // Lazy: nothing is read until enumeration starts, and each enumeration reads the
            // repository again. Sequential numbers count from 1 in read order, so the third row
            // read gets 3 whatever its stored respondent number.
            var sequentialRespondentNumber = 1L;
            foreach (var respondentData in _respondentsRepository.GetRespondentData())
            {
                var respondentRecord = new RespondentRecord(this)
                {
                    Data = respondentData,
                    SequentialRespondentNumber = sequentialRespondentNumber++
                };
                // Each compiled segment puts its computed category value into the record under the
                // segment's name before the record is handed out.
                foreach (var pair in _compiledSegments)
                {
                    respondentRecord.PutValue(pair.Key, pair.Value(respondentRecord));
                }
                yield return respondentRecord;
            }
        }

        /// <summary>
        /// Every respondent, as GetRespondents reads them.
        /// </summary>
        public IEnumerable<RespondentRecord> Respondents => GetRespondents();

        /// <preliminary />
        public async Task AddRespondentAsync(long respondentId, string[] respondent)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _respondentsRepository.AddRespondent(transaction, respondentId, respondent);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// This provides a single respondent record. Use this with caution!!!
        /// It would be best to do this in a using clause so that the underlying
        /// data reader is disposed ASAP.
        /// </summary>
        /// <param name="respondentId"></param>
        /// <returns></returns>
        /// <preliminary />
        public RespondentRecord SelectRespondent(long respondentId)
        {
            LastError = string.Empty;
            // A new record is filled by the overload below; when no row is stored it comes back
            // with an all-null data array and no segment values.
            var respondent = new RespondentRecord(this);
            SelectRespondent(respondentId, respondent);
            return respondent;
        }

        /// <summary>
        /// This fills the old respondent record with new data from the database.
        /// </summary>
        /// <preliminary />
        public void SelectRespondent(long respondentId, RespondentRecord respondent)
        {
            LastError = string.Empty;
            // The data array is sized from the current schema's column count before reading, so
            // the record has one slot per column even when no row is found.
            respondent.Data = new string[this.ColumnCount];
            var respData = _respondentsRepository.SelectRespondentData(respondentId);
            if (respData != null)
            {
                // The stored row must hold at least ColumnCount values, since exactly that many
                // are copied.
                Array.Copy(respData, respondent.Data, respondent.Data.Length);

                //^^ this will ignore the extra data read.  we need the exact number that we have from the schema).
                foreach (var pair in this._compiledSegments)
                {
                    respondent.PutValue(pair.Key, pair.Value(respondent));
                }
            }
        }

        /// <preliminary />
        public async Task UpdateRespondentAsync(RespondentRecord respondent)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // The record's internal respondent number picks the row and its whole data array
                // is written back, which is why SetValue blanks the segment values before calling
                // this.
                _respondentsRepository.UpdateRespondent(transaction, respondent.InternalRespondentNumber, respondent.Data);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task DeleteRespondentsAsync(params long[] respondentIds)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _respondentsRepository.DeleteRespondents(transaction, respondentIds);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public void BeginBulkInsertRespondent()
        {
            LastError = string.Empty;
            // Opens the outer transaction so the bulk rows share it; EndBulkInsertRespondent does
            // not commit, so the caller must end it with CommitTransaction or RollbackTransaction.
            BeginTransaction();
            _respondentsRepository.BeginBulkInsertRespondent();
        }

        /// <preliminary />
        public void EndBulkInsertRespondent()
        {
            LastError = string.Empty;
            // Only ends the repository's bulk mode; the transaction opened by
            // BeginBulkInsertRespondent stays open.
            _respondentsRepository.EndBulkInsertRespondent();
        }

        /// <preliminary />
        public void BeginBulkUpdateRespondent()
        {
            LastError = string.Empty;
            BeginTransaction();
            // Same pairing as bulk insert: the transaction opened here outlives
            // EndBulkUpdateRespondent and must be ended by the caller.
            _respondentsRepository.BeginBulkUpdateRespondent();
        }

        /// <preliminary />
        public void EndBulkUpdateRespondent()
        {
            LastError = string.Empty;
            _respondentsRepository.EndBulkUpdateRespondent();
        }

        /// <preliminary />
        public Task AddMergedVariableAsync(MergedVariable variable, IProgress<ProgressUpdate> progress = null)
        {
            // Type code 2 marks a merged variable; category rows are written only for categorical
            // merged variables.
            return AddVariableAsync(variable,
                                    2 /*merged*/,
                                    variable.VariableType == MergedVariableType.Categorical,
                                    progress);
        }

        /// <preliminary />
        public async Task UpdateMergedVariableAsync(MergedVariable oldVariable, MergedVariable newVariable, IProgress<ProgressUpdate> progress)
        {
            LastError = string.Empty;
            // An unchanged variable returns at once without touching the file.
            if (oldVariable.Equals(newVariable))
            {
                return;
            }
            var sameCategories = oldVariable.Categories.Equals(newVariable.Categories);
            // A change to a lower variable type, by the order of MergedVariableType, counts as
            // destructive; only then, and only when rows exist, is the row cache cleared.
            var isDestructive = newVariable.VariableType < oldVariable.VariableType;
            await SetupTransactionAndExecuteAsync(transaction =>
                                        {
                                            //We need to clear the cache on a destructive change because the respondent cache could
                                            // contain records with the removed priority construct.
                                            if (isDestructive && this.RowCount > 0)
                                            {
                                                _respondentCache.Clear();
                                            }
                                            _respondentsRepository.UpdateMergedVariable(transaction, oldVariable, newVariable, progress);
                                            if (!sameCategories)
                                            {
                                                // Category rows are rewritten only when the category
                                                // set changed; UpdateVariableCategories also
                                                // recompiles any segment variable of the same name.
                                                UpdateVariableCategories(transaction, progress, newVariable);
                                            }
                                            return Task.CompletedTask;
                                        }).ConfigureAwait(false);
        }

        /// <summary>
        /// This method adds a segment variable making sure that the internal 
        /// data structures are up to date.  Since weight is a variant of segment variable
        /// the weight flag has to be consulted.  However, if a set of interlocking variables 
        /// must be inserted singly, make sure the weights are inserted last.
        /// The use case of adding pulling in legacy packed data gets kind of thorny
        /// because we can't pre-load all the segment data into memory to
        /// properly set the weights flags.  Thereby, the weights have to be
        /// set afterwards.
        /// </summary>
        /// <preliminary />
        public Task AddSegmentVariableAsync(SegmentVariable variable, IProgress<ProgressUpdate> progress = null)
        {
            // Code 4 stores a weight and code 3 a covariate segment; categories are always
            // written, which also compiles the new segment.
            return AddVariableAsync(variable,
                                    variable.IsWeight ? 4 /*segment (cat wgt)*/ : 3 /*segment (cat covariate)*/,
                                    true,
                                    progress);
        }

        /// <preliminary />
        public void CheckSegmentVariableCategories(SegmentVariable oSegmentVariable)
        {
            LastError = string.Empty;

            // This method checks for several issues related to invalid segment categories. If our filters work like the SQLite
            // PRAGMA foreign_key_check method would the output parameter would be something of the form: (parent_filter, respondent_number, missing_filter)

            // In the worst case scenario filters disappear when they are relied on in one or more categories and/or respondent could qualify for
            // more then one category if our filter logic were to ever support negative operators. (this code was preemptively designed to handle this case)

            var sb = new StringBuilder();
            // Checks a segment's categories against the project's filters and throws one exception
            // listing every problem: categories whose filter is missing, and respondents who
            // qualify for more than one category. Nothing is changed, and a category with an empty
            // or blank name is ignored.
            var oFilters = LighthouseProject.FilterManager;
            var oMissingFilters = new List<string>();
            var oRespondentToFilters = new ValueListDictionary<long, string>();
            var oCovRecords = new RespondentRecordList(this.LighthouseProject);
            foreach (var oPair in oSegmentVariable.Categories)
            {
                if (!string.IsNullOrWhiteSpace(oPair.Key))
                {
                    //First build a list of all filters for the segment that one or more are missing
                    if (oFilters.FilterByName(oPair.Key) == null)
                    {
                        oMissingFilters.Add(oPair.Key);
                    }
                    else // Filter is present
                    {
                        // Each filter is verified on its own; a filter whose logic reports errors
                        // is left out of the overlap check without a message.
                        var lstFilters = new List<string>(new[] { oPair.Key });
                        //Now that we know a filter exists for each category make sure they work together as designed.
                        if (LighthouseProject.FilterManager.VerifyRespFilterLogic(LighthouseProject, lstFilters).GetErrorCount() == 0)
                        {
                            // All the filters in the segment work together as designed
                            // Build up a dictionary of respondents qualifying for each filter in the categorical segment.
                            oCovRecords.Load(RespondentNumberingMethod.Internal, "sys_RespNum", lstFilters);
                            foreach (var oRecord in oCovRecords)
                            {
                                // Each respondent collects the names of the filters they pass, and
                                // more than one name marks an overlap. Example: a respondent
                                // passing both 'Young' and 'Urban' gets a two-name list and is
                                // reported below.
                                oRespondentToFilters.Add(oRecord.InternalRespondentNumber, oPair.Key);
                            }
                        }
                    }
                }
            }

            // Check for any missing filters
            if (oMissingFilters.Count == 1)
            {
                // The one-filter and many-filter messages differ only in wording; the label says
                // Weight or Segment by the variable's IsWeight flag.
                var categoryOrWeight = oSegmentVariable.IsWeight ? "Weight" : "Segment";
                sb.AppendFormat("{0} '{1}' is missing a category (filter) named '{2}'\r\n\r\n", categoryOrWeight, oSegmentVariable.Name, oMissingFilters[0]);
            }
            else if (oMissingFilters.Count > 1)
            {
                var categoryOrWeight = oSegmentVariable.IsWeight ? "Weight" : "Segment";
                sb.AppendFormat("{0} '{1}' is missing the following categories (filters):\r\n       {2}\r\n\r\n", categoryOrWeight, oSegmentVariable.Name, string.Join("\r\n       ", oMissingFilters));
            }

            // Check for any respondents qualifying for more then one category in the categorical segment
            if (oRespondentToFilters.Any(p => p.Value.Count > 1))
            {
                sb.Append("Some respondents qualified for multiple categories (filters).\r\n\r\n");
            }
            foreach (var kyp in oRespondentToFilters)
            {
                if (kyp.Value.Count > 1)
                {
                    sb.AppendFormat("Respondent {0} qualifies for the following categories (filters):\r\n       {1}\r\n\r\n", kyp.Key, string.Join("\r\n       ", kyp.Value));
                }
            }

            if (sb.Length > 0)
            {
                // Nothing is thrown until every category has been checked, so the message lists
                // all problems at once.
                throw new Exception(sb.ToString());
            }
        }

        /// <preliminary />
        public async Task UpdateSegmentVariableAsync(SegmentVariable oldVariable, SegmentVariable newVariable, IProgress<ProgressUpdate> progress = null)
        {
            LastError = string.Empty;
            // Like the merged variable update: an equal variable is a no-op, and categories are
            // rewritten only if they changed.
            if (oldVariable.Equals(newVariable))
            {
                return;
            }
            var bSameCategories = oldVariable.Categories.Equals(newVariable.Categories);
            await SetupTransactionAndExecuteAsync(transaction =>
                                        {
                                            _respondentsRepository.UpdateSegmentVariable(transaction, oldVariable, newVariable);
                                            if (!bSameCategories)
                                            {
                                                UpdateVariableCategories(transaction, progress, newVariable);
                                            }
                                            return Task.CompletedTask;
                                        }).ConfigureAwait(false);
        }

        /// <summary>
        /// Rebuilds every segment delegate from the current segment variables and filters, then
        /// clears the row cache; each segment's compile errors are gathered into LastError, one
        /// block per line.
        /// </summary>
        public void RefreshSegments()
        {
            var index = 0;
            var stringBuilder = new StringBuilder();
            _compiledSegments.Clear();
            var segmentVariables = SegmentVariables.ToArray();
            var compiledSegments = CompileSegments(segmentVariables);
            foreach (var compiledSegment in compiledSegments)
            {
                if (LastError.Length > 0)
                {
                    stringBuilder.AppendLine(LastError);
                    LastError = string.Empty;
                }

                _compiledSegments[segmentVariables[index].Name] = compiledSegment;
                index++;
            }
            _respondentCache.Clear();
            if (stringBuilder.Length > 0)
            {
                LastError = stringBuilder.ToString();
            }
        }

        /// <preliminary />
        public IEnumerable<VariableDeclaration> GetScriptVariables()
        {
            return _respondentsRepository.GetScriptVariables();
        }

        /// <preliminary />
        public async Task UpdateVariableCategoriesAsync(IProgress<ProgressUpdate> progress, params AnalysisVariable[] variables)
        {
            LastError = string.Empty;
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                UpdateVariableCategories(transaction, progress, variables);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public Func<RespondentRecord, bool> CompileFilter(string logic)
        {
            // If there is no logic, return a lambda that always returns true
            if (logic == null)
            {
                // Null logic means no filter, so every respondent passes; an empty string is not
                // treated this way and goes to the builder.
                return r => true;
            }

            var respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            //we only want the bool portion of the expression, not the assignment to LastLogicEvaluationResult.
            var expressions = BuildLogicStatements(logic, respondentRecord, (expressionBuilderLogic, e) => expressionBuilderLogic.NullableBoolToBool(e));
            // Any parse error or missing column turns the filter into one that rejects everyone,
            // with the reason left in LastError.
            if (HasError)
            {
                return r => false;
            }
            // Each statement becomes a plain bool and the statements are joined with OR, so a
            // respondent passes when any statement is true. Example: logic with two statements
            // gives s1 || s2, with the second evaluated only when the first is false.
            return Expression.Lambda<Func<RespondentRecord, bool>>(expressions.Select(ConvertToBool).Aggregate(Expression.OrElse), respondentRecord).Compile();
        }

        /// <summary>
        /// Compiles logic like CompileFilter(string), but keeps an unknown outcome: the result is
        /// null when no statement is true and at least one cannot be evaluated (a field it reads
        /// is empty). Errors are left in LastError and give a function that always returns null.
        /// </summary>
        public Func<RespondentRecord, bool?> CompileNullableFilter(string logic)
        {
            // Unlike CompileFilter(string), null logic is passed to the builder, and each
            // statement keeps its nullable bool so an unknown result can survive the OR.
            var respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            var expressions = BuildLogicStatements(logic, respondentRecord, (expressionBuilderLogic, e) => e.Type == typeof(bool?) ? e : Expression.Convert(e, typeof(bool?)));
            if (HasError || expressions.Count == 0)
            {
                return r => null;
            }
            return Expression.Lambda<Func<RespondentRecord, bool?>>(expressions.Aggregate(Expression.OrElse), respondentRecord).Compile();
        }

        /// <summary>
        /// Builds one expression a statement of the logic, each passed through toStatement. Errors
        /// and missing columns are left in LastError (cleared first).
        /// </summary>
        private List<Expression> BuildLogicStatements(string logic, ParameterExpression respondentRecord, Func<ExpressionBuilderLogic, Expression, Expression> toStatement)
        {
            // Parses the whole logic once against the current column names. Only CalvaVel errors,
            // alone or all inside an AggregateException, are caught and reported; any other
            // exception reaches the caller.
            var expressions = new List<Expression>();
            LastError = String.Empty;
            var expressionBuilderLogic = new ExpressionBuilderLogic(_respondentsRepository.GetColumnNames());
            try
            {
                var block = new ExpressionBuilder(expressionBuilderLogic, respondentRecord, LighthouseProject.CalvaVelManager.DataManagerSymbolTable, LighthouseProject.CalvaVelManager.DataManagerConfiguration).Build(logic);
                expressions.AddRange(block.Expressions.Select(e => toStatement(expressionBuilderLogic, e)));
            }
            catch (CalvaVelException ex)
            {
                // Messages are appended, so a parse error and a missing-column message can both
                // end up in LastError.
                LastError += ex.Message;
            }
            catch (AggregateException ae) when (ae.InnerExceptions.All(e => e is CalvaVelException))
            {
                LastError += string.Join("\n", ae.InnerExceptions);
            }
            // Columns the logic names but the table lacks are recorded by ExpressionBuilderLogic
            // while building; any such name makes HasError true for the caller.
            if (expressionBuilderLogic.MissingColumnNames.Count > 0)
            {
                LastError += "The following columns are missing: " + string.Join(",", expressionBuilderLogic.MissingColumnNames) + "Please adjust the logic to fix the issue.";
            }
            return expressions;
        }

        /// <preliminary />
        public Func<RespondentRecord, bool> CompileFilter(IEnumerable<string> filters)
        {
            // If there are no filters in this project, or all the names provided do not match filters, return a lambda that always returns true
            if (filters == null || filters.Count() == 0 || filters.All(f => LighthouseProject.FilterManager.FilterByName(f) == null))
            {
                // With nothing usable to apply, every respondent passes. Example: names 'A' and
                // 'B' where neither is a project filter give the always-true function.
                return r => true;
            }

            var expressions = new List<Expression>();
            var respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            var expressionBuilderLogic = new ExpressionBuilderLogic(_respondentsRepository.GetColumnNames());
            LastError = string.Empty;
            foreach (var name in filters)
            {
                var filter = LighthouseProject.FilterManager.FilterByName(name);
                if (filter != null)
                {
                    // Cleared for each filter so the missing-column message lists only that
                    // filter's columns; names with no matching filter are skipped, and the rest
                    // all join one OR.
                    expressionBuilderLogic.MissingColumnNames.Clear();
                    try
                    {
                        var block = new ExpressionBuilder(expressionBuilderLogic, respondentRecord, LighthouseProject.CalvaVelManager.DataManagerSymbolTable, LighthouseProject.CalvaVelManager.DataManagerConfiguration).Build(filter.Logic);
                        //we only want the bool portion of the expression, not the assignment to LastLogicEvaluationResult.
                        expressions.AddRange(block.Expressions.Select(expressionBuilderLogic.NullableBoolToBool));
                    }
                    catch (Exception ex)
                    {
                        // Unlike the single-logic overload, a build failure here is thrown with
                        // the filter's name instead of being left in LastError; only the original
                        // message is carried over.
                        throw new Exception("There was an error in your logic for filter '" + name + "'.\n\nDetails: " + ex.Message);
                    }
                    if (expressionBuilderLogic.MissingColumnNames.Count > 0)
                    {
                        LastError += "The following columns are missing from filter '" + name + "': " + string.Join(",", expressionBuilderLogic.MissingColumnNames) + "Please adjust the logic to fix the issue.";
                    }
                }
            }
            if (HasError)
            {
                return r => false;
            }
            return Expression.Lambda<Func<RespondentRecord, bool>>(expressions.Select(ConvertToBool).Aggregate(Expression.OrElse), respondentRecord).Compile();
        }

        /// <preliminary />
        public async Task DeleteAllData()
        {
            // Removes simulator, analysis and respondent data in that order within one
            // transaction.
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _simulatorRepository.DeleteAllData(transaction);
                _analysisRepository.DeleteAllData(transaction);
                _respondentsRepository.DeleteAllData(transaction);

                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public void Vacuum()
        {
            LastError = string.Empty;
            // Runs SQLite's VACUUM command directly on the shared connection, joining the outer
            // transaction if one is open, then asks the connection to release memory.
            using (var command = _simpleConnection.CreateCommand())
            {
                if (_transaction != null)
                {
                    command.Transaction = _transaction;
                }
                command.CommandText = "VACUUM";
                command.ExecuteNonQuery();
            }
            _simpleConnection.ReleaseMemory();
        }

        /// <preliminary />
        public IList<DataColumn> GenerateAnalysisColumnNames(bool onlyGroupMemberships = false)
        {
            // Column names for one MaxDiff scores set: four rescalings when the run uses direct or
            // indirect anchoring, three otherwise. Each name is the given label plus the scaling's
            // description, built on a clone so the caller's builder stays as it was.
            IEnumerable<DataColumn> GetMaxDiffRescalingOptionColumns(LabelBuilder labelBuilder, MaxDiffExerciseAnalysisModel analysisModel)
            {
                var oDataColumns = new List<DataColumn>();
                if (analysisModel.UseDirectLogicInAnalysis || analysisModel.UseIndirectInAnalysis)
                {
                    var labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                    labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                    labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                    labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                }
                else
                {
                    var labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                    labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                    labelBuilderClone = labelBuilder.Clone();
                    labelBuilderClone.Add(MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled.ToDescription());
                    oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                }
                return oDataColumns;
            }

            // Gives three double columns: Importances, then Utilities with Raw and Zero-centered.
            // Unlike the MaxDiff helper, it adds Utilities to the builder it was handed, so the
            // caller's builder carries that part afterwards.
            IEnumerable<DataColumn> GetConjointRescalingOptionColumns(LabelBuilder labelBuilder)
            {
                var oDataColumns = new List<DataColumn>();
                var labelBuilderClone = labelBuilder.Clone();
                labelBuilderClone.Add("Importances");
                oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                labelBuilder.Add("Utilities");
                labelBuilderClone = labelBuilder.Clone();
                labelBuilderClone.Add("Raw");
                oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                labelBuilderClone = labelBuilder.Clone();
                labelBuilderClone.Add("Zero-centered");
                oDataColumns.Add(new DataColumn(labelBuilderClone.GetString(), typeof(double)));
                return oDataColumns;
            }

            // Lists the grid columns the conjoint runs with stored utilities add. Example: a
            // non-latent-class CBC run 'Main' yields Main+Importances, Main+Utilities+Raw and
            // Main+Utilities+Zero-centered; with onlyGroupMemberships only latent class runs
            // contribute, one int Membership column per solution size.
            var columns = new List<DataColumn>();
            // A lazy query: Any, Count and the foreach below each read the runs from the
            // repository again.
            var allRuns = GetConjointRunsWithUtilities();
            if (allRuns != null && allRuns.Any())
            {
                var numModels = allRuns.Count();
                foreach (var analysisModel in allRuns)
                {
                    var itemName = analysisModel.Name;
                    //Max Diff types
                    if (analysisModel.ExerciseType == ExerciseType.MaxDiff)
                    {
                        //MaxDiff Latent Class
                        if (analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                        {
                            // Throws when the run stored no solution sizes, so one latent class
                            // run without them stops the whole listing.
                            var solutionSize = GetLatentClassSolutionSizes(analysisModel);
                            foreach (var solSize in solutionSize)
                            {
                                // One set of columns per solution size, labelled with the size, so
                                // size 3 gives a '3group' part.
                                var labelBuilder = new LabelBuilder { itemName, $"{solSize}group" };
                                if (!onlyGroupMemberships)
                                {
                                    var labelBuilderScores = labelBuilder.Clone();
                                    labelBuilderScores.Add("Scores");
                                    columns.AddRange(GetMaxDiffRescalingOptionColumns(labelBuilderScores, (MaxDiffExerciseAnalysisModel)analysisModel));
                                }
                                labelBuilder.Add("Membership");
                                columns.Add(new DataColumn(labelBuilder.GetString(), typeof(int))); //LighthouseUtilityRecord.LatentClassGroupMembership
                            }
                        }
                        else //MaxDiff HB, MNL Logit, HB with Constraints 
                        {
                            if (!onlyGroupMemberships)
                            {
                                var labelBuilder = new LabelBuilder { itemName, "Scores" };
                                columns.AddRange(GetMaxDiffRescalingOptionColumns(labelBuilder, (MaxDiffExerciseAnalysisModel)analysisModel));
                            }
                        }
                    }
                    else
                    // CBC types
                    {
                        //CBC Latent Class
                        if (analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
                        {
                            var solutionSize = GetLatentClassSolutionSizes(analysisModel);
                            foreach (var solSize in solutionSize)
                            {
                                var labelBuilder = new LabelBuilder { itemName, $"{solSize}group" };
                                if (!onlyGroupMemberships)
                                {
                                    columns.AddRange(GetConjointRescalingOptionColumns(labelBuilder));
                                }
                                labelBuilder.Add("Membership");
                                columns.Add(new DataColumn(labelBuilder.GetString(), typeof(int))); //LighthouseUtilityRecord.LatentClassGroupMembership
                            }
                        }
                        else
                        {
                            // CBC HB, MNL Logit, HB with Constraits, ACA HB, Hybrid an Customer Segment, ACBC HB, ACBC HB v2
                            if (!onlyGroupMemberships)
                            {
                                var labelBuilder = new LabelBuilder { itemName };
                                columns.AddRange(GetConjointRescalingOptionColumns(labelBuilder));
                            }
                        }
                    }
                }
            }
            return columns;
        }

        /// <preliminary />
        public async Task CreateAnalysisRun(IAnalysisModel analysisModel)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.CreateAnalysisRun(transaction, analysisModel);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public IEnumerable<IAnalysisModel> ReadAnalysisRuns()
        {
            return _analysisRepository.ReadAnalysisRuns();
        }

        /// <preliminary />
        public IAnalysisModel ReadRunByName(string name)
        {
            // Exact, case-sensitive match on the name; null when no run has it, and the first one
            // when several do.
            return _analysisRepository.ReadAnalysisRuns().FirstOrDefault(x => x.Name == name);
        }

        /// <preliminary />
        public bool HasRunsForExercise(string exerciseName)
        {
            // Only run types of the exercise's type are read in full and then matched on exercise
            // ID; such runs are cast to IConjointAnalysisModel.
            var exercise = LighthouseProject.GetExerciseByName(exerciseName);
            return _analysisRepository.ReadAnalysisRunTypes()
                                      .Any(x =>
                                      {
                                          return (x.Value.ToExerciseType() == exercise.ExerciseType &&
                                                  ((IConjointAnalysisModel)_analysisRepository.ReadAnalysisRun(x.Key)).ExerciseId == exercise.ExerciseId);
                                      });
        }

        public bool HasCompatibleAcbcNoneThresholdRuns(string runName)
        {
            var analysisRun = this.ReadRunByName(runName);
            
            // Only ACBC runs can qualify; the named run itself counts when it has stored
            // respondent records, and a missing run or one of another type gives false.
            if (analysisRun is AcbcExerciseAnalysisModel oExerciseModel)
            {
                // Verify there is a run with utilities for the same ACBC exercise.
                var anyLogitRuns = this.GetConjointRunsWithUtilities().Any(a => a.ExerciseType == ExerciseType.Acbc && a.ExerciseId == oExerciseModel.ExerciseId);
                return anyLogitRuns;
            }

            return false;
        }

        /// <preliminary />
        public IEnumerable<IConjointAnalysisModel> ReadRunsForExercise(string exerciseName)
        {
            // Lazy iterator: the exercise lookup and the reads happen only when the result is
            // enumerated, and again on each enumeration.
            var exercise = LighthouseProject.GetExerciseByName(exerciseName);
            var runTypes = _analysisRepository.ReadAnalysisRunTypes();
            foreach (var kvp in runTypes)
            {
                if (kvp.Value.ToExerciseType() == exercise.ExerciseType)
                {
                    var oAnalysisModel = (IConjointAnalysisModel)_analysisRepository.ReadAnalysisRun(kvp.Key);
                    if (oAnalysisModel.ExerciseId == exercise.ExerciseId)
                    {
                        yield return oAnalysisModel;
                    }
                }
            }
        }

        /// <summary>
        /// MaxDiff runs count as conjoint here, as the type test in DeleteRunsForExercise notes;
        /// each enumeration reads the run list and the run records again.
        /// </summary>
        public IEnumerable<IConjointAnalysisModel> GetConjointRunsWithUtilities()
        {
            //trim out the run types with no utilities. We can't do simulation with them.
            var runTypes = _analysisRepository.ReadAnalysisRunTypes();
            foreach (var kvp in runTypes)
            {
                if (kvp.Value.IsConjoint() && _analysisRepository.HasAnalysisRunRespondents(kvp.Key))
                {
                    yield return (IConjointAnalysisModel)_analysisRepository.ReadAnalysisRun(kvp.Key);
                }
            }
        }

        /// <preliminary />
        public async Task UpdateAnalysisRun(IAnalysisModel analysisModel)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.UpdateAnalysisRun(transaction, analysisModel);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }
        /// <preliminary />
        public async Task UpdateAnalysisRunHasNoneParameter(IConjointAnalysisModel analysisModel, bool hasNoneParameter)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // The flag is set on the passed model itself before it is saved, so the caller's
                // object changes even if the save then fails.
                analysisModel.HasNoneParameter = hasNoneParameter;
                _analysisRepository.UpdateAnalysisRun(transaction, analysisModel);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// <para>Also delete the simulations so we don't have lingering references to analyses that no longer exist.</para>
        /// </summary>
        /// <param name="analysisModel"></param>
        /// <returns></returns>
        /// <preliminary />
        public async Task DeleteAnalysisRun(IAnalysisModel analysisModel)
        {
            // Simulation entries of a conjoint run are removed before the run record, through
            // TryToDeleteSimulationsForRun, which goes through SetupTransactionAndExecuteAsync
            // itself.
            await SetupTransactionAndExecuteAsync(async transaction =>
            {
                if (analysisModel is IConjointAnalysisModel runModel)
                {
                    var exercise = LighthouseProject.GetExerciseById(runModel.ExerciseType, runModel.ExerciseId);
                    await TryToDeleteSimulationsForRun(exercise.Name, runModel.Name).ConfigureAwait(false);
                }
                _analysisRepository.DeleteAnalysisRun(transaction, analysisModel.Id);
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task DeleteRunsForExercise(string exerciseName)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // Every conjoint run of the exercise's type and ID is deleted in one transaction;
                // unlike DeleteAnalysisRun, no simulation entries are removed here.
                var exercise = LighthouseProject.GetExerciseByName(exerciseName);
                var runTypes = _analysisRepository.ReadAnalysisRunTypes();
                foreach (var kvp in runTypes)
                {
                    if (kvp.Value.IsConjoint()) //CVA, CBC, CBC Hybrid, MaxDiff
                    {
                        if (kvp.Value.ToExerciseType() == exercise.ExerciseType)
                        {
                            var analysisModel = (IConjointAnalysisModel)_analysisRepository.ReadAnalysisRun(kvp.Key);
                            if (analysisModel.ExerciseId == exercise.ExerciseId)
                            {
                                _analysisRepository.DeleteAnalysisRun(transaction, analysisModel.Id);
                            }
                        }
                    }
                }
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task UpdateAnalysisRunRespondents(IAnalysisModel analysisModel, IEnumerable<LighthouseUtilityRecord> records)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.UpdateAnalysisRunRespondents(transaction, analysisModel.Id, records);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public IEnumerable<LighthouseUtilityRecord> ReadAnalysisRunRespondents(IAnalysisModel analysisModel, bool isDemo)
        {
            // A null model gives null rather than an empty sequence, so callers must check for it.
            if (analysisModel == null)
            {
                return null;
            }
            var analysisRunRespondents = _analysisRepository.ReadAnalysisRunRespondents(analysisModel.Id);
            if (isDemo)
            {
                // Demo mode keeps only the first 10 records.
                analysisRunRespondents = analysisRunRespondents.Take(10);
            }
            return analysisRunRespondents;
        }

        /// <preliminary />
        public async Task DeleteAnalysisRunRespondents(IAnalysisModel analysisModel)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                if (analysisModel is IConjointAnalysisModel)
                {
                    _analysisRepository.DeleteAnalysisRunRespondents(transaction, analysisModel.Id);
                }
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task UpdateClusterMemberships(IAnalysisModel analysisModel, IEnumerable<ClusterMembershipRecord> records)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.UpdateClusterMemberships(transaction, analysisModel.Id, records);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public IEnumerable<ClusterMembershipRecord> ReadClusterMemberships(IAnalysisModel analysisModel)
        {
            if (analysisModel != null)
            {
                return _analysisRepository.ReadClusterMemberships(analysisModel.Id);
            }
            return null;
        }

        /// <preliminary />
        public bool HasClusterMemberships(IAnalysisModel analysisModel)
        {
            return analysisModel != null && _analysisRepository.HasClusterMemberships(analysisModel.Id);
        }

        /// <preliminary />
        public async Task DeleteClusterMemberships(IAnalysisModel analysisModel)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.DeleteClusterMemberships(transaction, analysisModel.Id);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public async Task UpdateClusterDendrograms(IAnalysisModel analysisModel, IEnumerable<ClusterDendrogramRecord> records)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.UpdateClusterDendrograms(transaction, analysisModel.Id, records);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public IEnumerable<ClusterDendrogramRecord> ReadClusterDendrograms(IAnalysisModel analysisModel)
        {
            if (analysisModel != null)
            {
                return _analysisRepository.ReadClusterDendrograms(analysisModel.Id);
            }
            return null;
        }

        /// <preliminary />
        public bool HasClusterDendrograms(IAnalysisModel analysisModel)
        {
            return analysisModel != null && _analysisRepository.HasClusterDendrograms(analysisModel.Id);
        }

        /// <preliminary />
        public async Task DeleteClusterDendrograms(IAnalysisModel analysisModel)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                _analysisRepository.DeleteClusterDendrograms(transaction, analysisModel.Id);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public IConjointUtilityProvider GetUtilityProvider(IConjointAnalysisModel analysisModel, bool isDemo)
        {
            // Same 10-record demo limit as ReadAnalysisRunRespondents, but there is no null check
            // on the model here.
            var lighthouseUtilityRecords = _analysisRepository.ReadAnalysisRunRespondents(analysisModel.Id);
            if (isDemo)
            {
                lighthouseUtilityRecords = lighthouseUtilityRecords.Take(10);
            }
            return new ConjointUtilityProvider(analysisModel, lighthouseUtilityRecords);
        }

        /// <preliminary />
        public IEnumerable<int> GetLatentClassSolutionSizes(IAnalysisModel analysisModel)
        {
            // Collects the distinct latent class solution sizes among the run's records, ignoring
            // records without one, and returns them ascending. Example: sizes 3, 2, 3 and null
            // give 2, 3.
            var respondents = _analysisRepository.ReadAnalysisRunRespondents(analysisModel.Id);
            var solutionSet = new HashSet<int>();
            foreach (var record in respondents)
            {
                if (record.LatentClassSolutionSize != null)
                {
                    solutionSet.Add(record.LatentClassSolutionSize.Value);
                }
            }
            if (!solutionSet.Any())
            {
                throw new Exception("Could not find any solution size information for the analysis run '" + analysisModel.Name + "'. You may need to re-run the analysis.");
            }

            return solutionSet.OrderBy(x => x);
        }

        /// <preliminary />
        public Dictionary<string, string> GetLatentClassGroupMembership(string respId)
        {
            // Looks at latent class runs only; for each run that stored this respondent, every
            // record with a solution size adds one entry.
            var analysisRunTypes = _analysisRepository.ReadAnalysisRunTypes().Where(x => x.Value == AnalysisType.CbcLatentClass ||
                                                          x.Value == AnalysisType.MaxDiffLatentClass);
            var analysisRunNames = _analysisRepository.ReadAnalysisRunNames();
            var lclassinfo = new Dictionary<string, string>();
            foreach (var analysisRun in analysisRunTypes)
            {
                if (_analysisRepository.HasAnalysisRunRespondent(analysisRun.Key, respId))
                {
                    var lighthouseUtilityInfo = _analysisRepository.ReadAnalysisRunRespondent(analysisRun.Key, respId);
                    foreach (var utilRecord in lighthouseUtilityInfo)
                    {
                        if (utilRecord.LatentClassSolutionSize != null)
                        {
                            // Keys look like 'Main_3group_Membership' for run 'Main' and size 3;
                            // Add throws if two records give the same run and size.
                            lclassinfo.Add(string.Format("{0}_{1}group_Membership", analysisRunNames[analysisRun.Key], utilRecord.LatentClassSolutionSize), utilRecord.LatentClassGroupMembership.ToString());
                        }
                    }
                }
            }
            return lclassinfo;
        }

        /// <preliminary />
        public byte[] ReadOutputFile(IAnalysisModel analysisModel, string fileName)
        {
            // A null model gives null instead of calling the repository.
            if (analysisModel != null)
            {
                return _analysisRepository.ReadOutputFile(analysisModel.Id, fileName);
            }

            return null;
        }

        /// <summary>
        /// Whether the named run stored a "report" output file.
        /// </summary>
        public bool HasReport(string runName) => GetExcelReport(runName) != null;

        /// <summary>
        /// The "report" output file of the named run, or null.
        /// </summary>
        public byte[] GetExcelReport(string runName) => ReadOutputFile(ReadRunByName(runName), "report");

        /// <summary>
        /// Whether the named conjoint (not MaxDiff) run stored respondent utilities.
        /// </summary>
        public bool HasUtilities(string runName)
        {
            var run = ReadRunByName(runName);
            // Both type checks are needed because the conjoint test also accepts MaxDiff runs; the
            // run must also have stored respondent records.
            return run != null && run.AnalysisType.IsConjoint() && run.AnalysisType.ToExerciseType() != ExerciseType.MaxDiff && _analysisRepository.HasAnalysisRunRespondents(run.Id);
        }

        /// <summary>
        /// Whether the named MaxDiff run stored respondent scores.
        /// </summary>
        public bool HasMaxDiffScores(string runName)
        {
            var run = ReadRunByName(runName);
            return run != null && run.AnalysisType.ToExerciseType() == ExerciseType.MaxDiff && _analysisRepository.HasAnalysisRunRespondents(run.Id);
        }

        /// <summary>
        /// Whether the named run's ACBC exercise has a run with utilities for a none threshold.
        /// </summary>
        public bool HasCompatibleNoneThresholdRuns(string exerciseName, string runName) => HasCompatibleAcbcNoneThresholdRuns(runName);

        /// <summary>
        /// The named run's respondent utilities as utility records: a latent class group number other than -1 keeps that
        /// solution size only, a respondent numbering other than sys_RespNum maps each ID to the internal respondent number,
        /// and importances are worked out from the utilities of a conjoint run. Demo reads stop at 10 records.
        /// </summary>
        public IEnumerable<UtilityClasses.LighthouseUtilityRecord> GetUtilities(string runName, bool isDemo, string respondentNumbering, int latentClassGroupNumber = -1)
        {
            var run = (IConjointAnalysisModel)ReadRunByName(runName);
            // Importances are computed for each record from the run's attribute model when
            // HasImportances holds for the run, and are left null otherwise.
            var hasImportances = HasImportances(runName);
            var attributeModel = run.GetAttributeModel(true);
            // Records are read without the demo limit, filtered by solution size, then mapped
            // lazily. Mapping an ID to another numbering scans all respondents for the first whose
            // value in that column equals the ID, and First throws when none does. Example:
            // numbering 'CaseID' and ID '1001' give the internal number of the respondent whose
            // CaseID is '1001'.
            var records = ReadAnalysisRunRespondents(run, false)
                .Where(x => latentClassGroupNumber == -1 || x.LatentClassSolutionSize == latentClassGroupNumber)
                .Select(x => new UtilityClasses.LighthouseUtilityRecord
                {
                    ID = respondentNumbering == null || respondentNumbering == "sys_RespNum"
                        ? x.ID
                        : GetRespondents().First(r => r.GetString(respondentNumbering) == x.ID).InternalRespondentNumber.ToString(),
                    RespondentNumberOnRun = x.ID,
                    Fit = x.Fit,
                    Weight = x.Weight,
                    Utilities = x.Utilities,
                    LatentClassGroupNumber = latentClassGroupNumber,
                    Importances = hasImportances ? ConjointUtilityRescaler.GetImportances(attributeModel, x.Utilities) : null
                });
            return isDemo ? records.Take(10) : records;
        }

        /// <summary>
        /// Whether importances can be given for the named run: they are worked out from its stored conjoint utilities.
        /// </summary>
        public bool HasImportances(string runName) => HasUtilities(runName);

        /// <summary>
        /// Whether the named conjoint run includes importances in its exports.
        /// </summary>
        public bool GetIncludeImportances(string runName) => ((IConjointAnalysisModel)ReadRunByName(runName)).IncludeImportances;

        /// <summary>
        /// Whether the named MaxDiff run exports missing items as blanks.
        /// </summary>
        public bool GetPreferredMaxDiffExportMissingsAsBlanks(string runName) => ((MaxDiffExerciseAnalysisModel)ReadRunByName(runName)).ExportMissingsAsBlanks;

        /// <preliminary />
        public async Task UpdateOutputFile(IAnalysisModel analysisModel, string fileName, byte[] contents)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // Deleting first makes this a replace: the new contents take the place of any
                // earlier file of that name for the run.
                _analysisRepository.DeleteOutputFile(_transaction, analysisModel.Id, fileName);
                _analysisRepository.CreateOutputFile(_transaction, analysisModel.Id, fileName, contents);
                return Task.CompletedTask;
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces each named output file of the named run, as UpdateOutputFile does for one.
        /// </summary>
        public async Task UpdateOutputFilesAsync(string runName, IEnumerable<KeyValuePair<string, byte[]>> files)
        {
            // Each file is saved through its own UpdateOutputFile call, so without an outer
            // transaction a failure keeps the files saved before it.
            var analysisModel = ReadRunByName(runName);
            foreach (var file in files)
            {
                await UpdateOutputFile(analysisModel, file.Key, file.Value).ConfigureAwait(false);
            }
        }

        /// <preliminary />
        public async Task DeleteAnalysisRunData(IAnalysisModel analysisModel, bool deleteSimulations = true)
        {
            await SetupTransactionAndExecuteAsync(async transaction =>
            {
                if (analysisModel != null)
                {
                    // Clears a run's results but keeps the run itself: its respondent records and
                    // its report, restart and cal output files go, and simulations of a conjoint
                    // run go too unless deleteSimulations is false.
                    _analysisRepository.DeleteAnalysisRunRespondents(transaction, analysisModel.Id);
                    _analysisRepository.DeleteOutputFile(transaction, analysisModel.Id, "report");
                    _analysisRepository.DeleteOutputFile(transaction, analysisModel.Id, "restart");
                    _analysisRepository.DeleteOutputFile(transaction, analysisModel.Id, "cal");
                    if (analysisModel is IConjointAnalysisModel runModel)
                    {
                        if (deleteSimulations)
                        {
                            var exercise = LighthouseProject.GetExerciseById(runModel.ExerciseType, runModel.ExerciseId);
                            await TryToDeleteSimulationsForRun(exercise.Name, runModel.Name).ConfigureAwait(false);
                        }
                    }
                }
            }).ConfigureAwait(false);
        }

        /// <preliminary />
        public ChoiceSimulatorProjectAdapter GetChoiceSimulatorProject()
        {
            // The project label is set from the Lighthouse project on every read, not taken from
            // the stored data.
            var results = _simulatorRepository.GetChoiceSimulatorProject();
            results.ProjectLabel = LighthouseProject.GetProjectLabel();
            return results;
        }

        /// <preliminary />
        public void SetChoiceSimulatorProject(ChoiceSimulatorProjectAdapter choiceSimulatorProject)
        {
            // Saves through the outer transaction field, which is null unless BeginTransaction was
            // called.
            _simulatorRepository.SetChoiceSimulatorProject(_transaction, choiceSimulatorProject);
        }

        /// <preliminary />
        public bool HasChoiceSimulations(string exerciseName)
        {
            using (var command = _simpleConnection.CreateCommand())
            {
                if (_transaction != null)
                {
                    command.Transaction = _transaction;
                }
                // Technically we should re-get _allData but there should have been an early return NO simulations in combination with ReadRunsForExercise
                var project = GetChoiceSimulatorProject();
                // A missing project counts as having no simulations.
                return project?.ContainsKey(exerciseName) ?? false;
            }
        }

        /// <preliminary />
        public async Task DeleteSimulations(string exerciseName)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                // The first run of the exercise decides which simulator project is edited; with no
                // runs, or a non-MaxDiff first run, the choice simulator project is used.
                var runs = ReadRunsForExercise(exerciseName).FirstOrDefault();
                if (runs?.ExerciseType == ExerciseType.MaxDiff)
                {
                    var project = GetMaxDiffSimulationProject();
                    project.Remove(exerciseName);
                    SetMaxDiffSimulationProject(project);
                }
                else
                {
                    var project = this.GetChoiceSimulatorProject();
                    project.Remove(exerciseName);
                    SetChoiceSimulatorProject(project);
                }
                return Task.CompletedTask;
            }).ConfigureAwait(false);
            // Memory is released only after the transaction work has finished.
            _simpleConnection.ReleaseMemory();
        }

        /// <preliminary />
        public Task DeleteSimulationsForRunAsync(string exerciseName, string runName) => TryToDeleteSimulationsForRun(exerciseName, runName);

        /// <preliminary />
        public async Task TryToDeleteSimulationsForRun(string exerciseName, string runName)
        {
            await SetupTransactionAndExecuteAsync(transaction =>
            {
                var oRuns = this.ReadRunsForExercise(exerciseName).Where(x => x.Name == runName);
                // First throws when the exercise has no run of that name.
                var runs = oRuns.First();
                // Either a normal choice sim, or a latent class sim
                if (runs.ExerciseType == ExerciseType.MaxDiff)
                {
                    var project = GetMaxDiffSimulationProject();
                    if (runs.AnalysisType == AnalysisType.MaxDiffLatentClass)
                    {
                        var lLatentClasses = this.GetLatentClassSolutionSizes(runs);
                        // Latent class runs have one simulation entry per solution size, each
                        // labelled by GetExerciseInfoLabel with that size; other runs use -1 for
                        // their single entry.
                        var lNames = lLatentClasses.Select(x => exerciseName.GetExerciseInfoLabel(runName, x));
                        foreach (var name in lNames)
                        {
                            // An exercise with no MaxDiff simulation entry is skipped, as in the
                            // non-latent-class branch below.
                            if (project.ContainsKey(exerciseName))
                            {
                                project[exerciseName].Remove(name);
                            }
                        }
                    }
                    else
                    {
                        if (project.ContainsKey(exerciseName))
                        {
                            project[exerciseName].Remove(exerciseName.GetExerciseInfoLabel(runName, -1));
                        }
                    }
                    // The MaxDiff project is written back even when the exercise had no entry,
                    // while the choice project below is written only when it had one.
                    this.SetMaxDiffSimulationProject(project);
                }
                else
                {
                    var project = this.GetChoiceSimulatorProject();
                    if (project.ContainsKey(exerciseName))
                    {
                        if (runs.AnalysisType == AnalysisType.CbcLatentClass)
                        {
                            var lLatentClasses = this.GetLatentClassSolutionSizes(runs);
                            var lNames = lLatentClasses.Select(x => exerciseName.GetExerciseInfoLabel(runName, x));
                            foreach (var name in lNames)
                            {
                                project[exerciseName].Remove(name);
                            }
                        }
                        else
                        {
                            project[exerciseName].Remove(exerciseName.GetExerciseInfoLabel(runName, -1));
                        }
                        this.SetChoiceSimulatorProject(project);
                    }
                }
                return Task.CompletedTask;
            }).ConfigureAwait(false);
            _simpleConnection.ReleaseMemory();
        }

        /// <preliminary />
        public MaxDiffSimulationProject GetMaxDiffSimulationProject()
        {
            // Like GetChoiceSimulatorProject, the label comes from the Lighthouse project on every
            // read.
            var results = _simulatorRepository.GetMaxDiffSimulationProject();
            results.ProjectLabel = LighthouseProject.GetProjectLabel();
            return results;
        }

        /// <preliminary />
        public void SetMaxDiffSimulationProject(MaxDiffSimulationProject project)
        {
            _simulatorRepository.SetMaxDiffSimulationProject(_transaction, project);
        }

        /// <preliminary />
        public bool HasMaxDiffSimulations(string exerciseName)
        {
            using (var command = this._simpleConnection.CreateCommand())
            {
                if (this._transaction != null)
                {
                    command.Transaction = this._transaction;
                }
                // Technically we should re-get _allData but there should have been an early return NO simulations in combination with ReadRunsForExercise
                var project = this.GetMaxDiffSimulationProject();
                return project?.ContainsKey(exerciseName) ?? false;
            }
        }

        /// <preliminary />
        public void ClearLastError()
        {
            LastError = string.Empty;
        }

        /// <preliminary />
        public void CloseConnection(bool fullClose = false)
        {
            // Closes only the SQLite connection; with fullClose the private Close also commits any
            // open transaction and clears every cache. Close calls this method without fullClose,
            // so the two do not loop.
            if (_connection.State != ConnectionState.Closed)
            {
                _connection.Close();
            }
            if (fullClose)
            {
                Close();
            }
        }

        #endregion public controls

        #region overrides

        /// <preliminary />
        public override int RowCount
        {
            get
            {
                return _respondentsRepository.RowCount;
            }

            // The setter ignores the value: the row count always comes from the repository.
            set
            {

            }
        }

        /// <preliminary />
        public override int ColumnCount
        {
            get
            {
                return _respondentsRepository.ColumnCount;
            }
            // Likewise ignored; the column count always comes from the repository schema.
            set
            {

            }
        }

        /// <preliminary />
        public override bool IsRowUsed(int row)
        {
            // Every row is reported as used and the model as never empty, so the grid treats all
            // RowCount rows as present.
            return true;
        }

        /// <preliminary />
        public override bool IsEditable(int row, int column)
        {
            // A cell is editable unless its column is marked read-only; the row plays no part.
            return !_respondentsRepository.GetColumn(column).ReadOnly;
        }

        /// <preliminary />
        public override bool IsEmpty()
        {
            return false;
        }

        /// <preliminary />
        public override object GetValue(int row, int column)
        {
            // Reads the row through the cache, then picks the getter from the column's stored
            // data_type property, so the grid receives typed values. Example: an Int16 column
            // comes back as Int32 and a Single as Double; dates and unknown types come back as
            // strings.
            var rowRecord = LoadRespondent(row);

            //typically, this is the right call, but in an empty dataset (no columns), the UI AddColumn operation
            //can fail.
            switch ((RespondentRepositoryDataType)_respondentsRepository.GetColumn(column).ExtendedProperties["data_type"])
            {
                case RespondentRepositoryDataType.Int16:
                case RespondentRepositoryDataType.Int32:
                    return rowRecord.GetNonNullInt32(column);
                case RespondentRepositoryDataType.Int64:
                    return rowRecord.GetNonNullInt64(column);
                case RespondentRepositoryDataType.Single:
                case RespondentRepositoryDataType.Double:
                case RespondentRepositoryDataType.Decimal:
                    return rowRecord.GetNonNullDouble(column);
                case RespondentRepositoryDataType.Boolean:
                    return rowRecord.GetNonNullBoolean(column);
                case RespondentRepositoryDataType.String:
                case RespondentRepositoryDataType.DateTime:
                default:
                    return rowRecord.GetNonNullString(column);
            }
        }

        /// <preliminary />
        public override void SetValue(int row, int columnIndex, object value)
        {
            // Writes one cell through to the database. A read-only column is ignored silently and
            // raises no change event.
            var column = _respondentsRepository.GetColumn(columnIndex);
            if (column.ReadOnly)
            {
                return;
            }
            var rowRecord = LoadRespondent(row);
            var dataType = (RespondentRepositoryDataType)column.ExtendedProperties["data_type"];
            // Null clears the cell, booleans are stored as '1' or '0', and any other value is
            // stored as its string or its ToString() text.
            if (value == null)
            {
                rowRecord.PutValue(columnIndex, (string)null);
            }
            else if (dataType == RespondentRepositoryDataType.Boolean)
            {
                var boolean = (bool)value;
                rowRecord.PutValue(columnIndex, boolean ? "1" : "0");
            }
            else
            {
                rowRecord.PutValue(columnIndex, value as string ?? value.ToString());
            }

            // Segment values are blanked before the save because UpdateRespondentAsync writes the
            // whole data array; they are computed again from the new data right after it.
            foreach (var pair in _compiledSegments)
            {
                rowRecord.PutValue(pair.Key, null);
            }

            // The grid's setter is synchronous, so the asynchronous update is waited for here.
            UpdateRespondentAsync(rowRecord).GetAwaiter().GetResult();

            foreach (var pair in this._compiledSegments)
            {
                rowRecord.PutValue(pair.Key, pair.Value(rowRecord));
            }
            // The cache is refreshed with the updated row so the grid's next read of it needs no
            // database trip.
            _respondentCache[row.ToString()] = rowRecord.Data;
            OnChanged(new SheetDataModelEventArgs(row, columnIndex, 1, 1, SheetDataModelEventType.CellsUpdated));
        }

        #endregion overrides

        #region ILighthouseProjectReference

        /// <preliminary />
        public ILighthouseProject LighthouseProject { get; private set; }

        /// <preliminary />
        public void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            // The analysis repository gets the new project too when it supports the reference
            // interface.
            LighthouseProject = lighthouseProject;
            if (_analysisRepository is ILighthouseProjectReference analysisReference)
            {
                analysisReference.UpdateProjectReference(lighthouseProject);
            }
        }

        #endregion ILighthouseProjectReference

        #region IDataOwner

        public DataCategory Category => DataCategory.Analysis;

        public IList<ValueLabel> GetValueLabels(ILighthouseProject a, string exportName)
        {
            // No value labels are given here, so null is returned for every export name.
            return null;
        }
        #endregion IDataOwner

        #region IExportSymbolOwner

        /// <preliminary />
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap)
        {
            // Not supported for this owner; its upload symbols carry their own ToExportSymbols
            // callbacks instead.
            throw new NotSupportedException();
        }

        /// <preliminary />
        public IEnumerable<string> FriendlyItems => Array.Empty<string>();

        /// <preliminary />
        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <preliminary />
        public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // Builds one upload symbol per export group of each conjoint run with stored
            // utilities; each symbol later expands into columns through
            // GetConjointUploadSymbolInfo. Example: a CBC HB run 'Main' with importances gives
            // three symbols, Main+Utilities+Raw, Main+Utilities+Zero-centered and
            // Main+Importances.
            var oExportSymbols = new List<UploadSymbol>();

            // Adds one symbol per scaling: four anchored or three unanchored MaxDiff scalings, or
            // Raw and ZeroCentered for conjoint runs. Each gets a fresh clone because the symbol
            // keeps its builder and the scaling is appended to it.
            void AddColumnsAllRescalingMethods(IList<UploadSymbol> oSymbolTable, AnalysisExportOption anaOption, SymbolUsageContext o, IConjointAnalysisModel conjointAnalysisModel, int lclassGroup, LabelBuilder labelBuilder)
            {
                if (conjointAnalysisModel.ExerciseType == ExerciseType.MaxDiff)
                {
                    var oIndivModel = (MaxDiffExerciseAnalysisModel)conjointAnalysisModel;
                    if (oIndivModel.UseDirectLogicInAnalysis || oIndivModel.UseIndirectInAnalysis)
                    {
                        var localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw, lclassGroup));
                        localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval, lclassGroup));
                        localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled, lclassGroup));
                        localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor, lclassGroup));
                    }
                    else
                    {
                        var localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw, lclassGroup));
                        localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval, lclassGroup));
                        localLabelBuilder = labelBuilder.Clone();
                        oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled, lclassGroup));
                    }
                }
                else
                {
                    var localLabelBuilder = labelBuilder.Clone();
                    oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, ConjointUtilityScalingMethod.Raw, lclassGroup));
                    localLabelBuilder = labelBuilder.Clone();
                    oSymbolTable.Add(GetConjointUploadSymbolInfo(o, localLabelBuilder, anaOption, conjointAnalysisModel, ConjointUtilityScalingMethod.ZeroCentered, lclassGroup));
                }
            }

            // Same run walk as GenerateAnalysisColumnNames; a latent class run without solution
            // sizes makes the whole call throw.
            var allRuns = GetConjointRunsWithUtilities();
            if (allRuns != null && allRuns.Any())
            {
                var numModels = allRuns.Count();
                foreach (var analysisModel in allRuns)
                {
                    //Max Diff types
                    if (analysisModel.ExerciseType == ExerciseType.MaxDiff)
                    {
                        //MaxDiff Latent Class
                        if (analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
                        {
                            var solutionSize = GetLatentClassSolutionSizes(analysisModel);
                            foreach (var solSize in solutionSize)
                            {
                                // MaxDiff latent class: a scores group for each solution size,
                                // then a membership symbol with no scaling.
                                var labelBuilder = new LabelBuilder { analysisModel.Name, $"{solSize}group" };
                                var labelBuilderScores = labelBuilder.Clone();
                                labelBuilderScores.Add("Scores");
                                AddColumnsAllRescalingMethods(oExportSymbols, AnalysisExportOption.MaxDiffScores, enumType, analysisModel, solSize, labelBuilderScores);
                                labelBuilder.Add("Membership");
                                oExportSymbols.Add(GetConjointUploadSymbolInfo(enumType, labelBuilder, AnalysisExportOption.MaxDiffLClassGroupMemberships, analysisModel, null, solSize));
                            }
                        }
                        else //MaxDiff HB, MNL Logit, HB with Constraints 
                        {
                            var labelBuilder = new LabelBuilder { analysisModel.Name, "Scores" };
                            AddColumnsAllRescalingMethods(oExportSymbols, AnalysisExportOption.MaxDiffScores, enumType, analysisModel, -1, labelBuilder);
                        }
                    }
                    else //CBC types
                    {
                        //CBC Latent Class
                        if (analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
                        {
                            var solutionSize = GetLatentClassSolutionSizes(analysisModel);
                            foreach (var solSize in solutionSize)
                            {
                                var labelBuilder = new LabelBuilder { analysisModel.Name, $"{solSize}group" };
                                var labelBuilderUtil = labelBuilder.Clone();
                                labelBuilderUtil.Add("Utilities");
                                AddColumnsAllRescalingMethods(oExportSymbols, AnalysisExportOption.ConjointUtilities, enumType, analysisModel, solSize, labelBuilderUtil);
                                // Importance symbols are added only when the run asks for them.
                                if (analysisModel.IncludeImportances)
                                {
                                    labelBuilderUtil = labelBuilder.Clone();
                                    labelBuilderUtil.Add("Importances");
                                    oExportSymbols.Add(GetConjointUploadSymbolInfo(enumType, labelBuilderUtil, AnalysisExportOption.ConjointImportances, analysisModel, null, solSize));
                                }
                                labelBuilderUtil = labelBuilder.Clone();
                                labelBuilderUtil.Add("Membership");
                                oExportSymbols.Add(GetConjointUploadSymbolInfo(enumType, labelBuilderUtil, AnalysisExportOption.ConjointLClassGroupMemberships, analysisModel, null, solSize)); //LighthouseUtilityRecord.LatentClassGroupMembership;
                            }
                        }
                        else // CBC HB, MNL Logit, HB with Constraits, ACA HB, Hybrid an Customer Segment, ACBC HB, ACBC HB v2
                        {
                            var labelBuilder = new LabelBuilder { analysisModel.Name };
                            var labelBuilderUtil = labelBuilder.Clone();
                            labelBuilderUtil.Add("Utilities");
                            AddColumnsAllRescalingMethods(oExportSymbols, AnalysisExportOption.ConjointUtilities, enumType, analysisModel, -1, labelBuilderUtil);
                            if (analysisModel.IncludeImportances)
                            {
                                labelBuilderUtil = labelBuilder.Clone();
                                labelBuilderUtil.Add("Importances");
                                oExportSymbols.Add(GetConjointUploadSymbolInfo(enumType, labelBuilderUtil, AnalysisExportOption.ConjointImportances, analysisModel, null, -1));
                            }
                        }
                    }
                }
            }
            return oExportSymbols;
        }
        #endregion IExportSymbolOwner

        #region ISerializeBinaryInfo

        /// <preliminary />
        public bool ContainsData(params string[] keys)
        {
            // keys[0] and keys[1] name the stored result file, so fewer than two keys throws.
            // Reads use no transaction, while RemoveData and SetData pass the outer one.
            return _simulatorRepository.GetChoiceSimulatorResultFile(keys[0], keys[1]) != null;
        }

        /// <preliminary />
        public void RemoveData(params string[] keys)
        {
            _simulatorRepository.RemoveChoiceSimulatorResultFile(_transaction, keys[0], keys[1]);
        }

        /// <preliminary />
        public byte[] GetData(params string[] keys)
        {
            return _simulatorRepository.GetChoiceSimulatorResultFile(keys[0], keys[1]);
        }

        /// <preliminary />
        public void SetData(byte[] data, params string[] keys)
        {
            _simulatorRepository.SetChoiceSimulatorResultFile(_transaction, keys[0], keys[1], data);
        }

        #endregion ISerializeBinaryInfo

        #region Simulator results

        // A simulator's stored results for one scenario and item, kept with the ISerializeBinaryInfo data.
        public bool HasSimulatorResults(string scenarioKey, string itemKey) => ContainsData(scenarioKey, itemKey);

        public byte[] LoadSimulatorResults(string scenarioKey, string itemKey) => GetData(scenarioKey, itemKey);

        public void SaveSimulatorResults(string scenarioKey, string itemKey, byte[] results) => SetData(results, scenarioKey, itemKey);

        public void RemoveSimulatorResults(string scenarioKey, string itemKey) => RemoveData(scenarioKey, itemKey);

        #endregion Simulator results

        #region IDisposable

        public void Dispose()
        {
            // Close runs first, which commits any open transaction and clears the caches, and then
            // the cache and connection themselves are disposed.
            Close();
            _respondentCache?.Dispose();
            _connection?.Dispose();
        }

        #endregion

        #region private methods

        /// <preliminary />
        private void Close()
        {
            // Order matters: bulk commands are closed before the transaction is committed, and the
            // commit happens before the connection closes. Caches, compiled segments, properties
            // and schema are all dropped, so LoadAsync is needed before the data is used again.
            _respondentsRepository.CloseBulkCommands();
            CommitTransaction();
            LastError = string.Empty;
            _respondentCache.Clear();
            _compiledSegments.Clear();
            _propertiesRepository.Clear();
            _respondentsRepository.ClearSchema();
            CloseConnection();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <preliminary />
        private async Task SetupTransactionAndExecuteAsync(Func<IRepositoryTransaction, Task> repositoryAction)
        {
            // Joins the outer transaction when one is open, otherwise owns a new one. Only an
            // owned transaction is committed, rolled back or disposed here, so between
            // BeginTransaction and CommitTransaction every write stays pending until the caller
            // ends it.
            var transaction = _transaction ?? _simpleConnection.BeginTransaction();
            try
            {
                await repositoryAction(transaction).ConfigureAwait(false);
                if (_transaction == null)
                {
                    transaction.Commit();
                }
            }
            catch (Exception)
            {
                if (_transaction == null)
                {
                    // When an owned transaction fails, the cached schema and properties are
                    // dropped before rollback, since the action may have changed them, and the
                    // exception is rethrown. With an outer transaction nothing is undone here.
                    _respondentsRepository.ClearSchema();
                    _propertiesRepository.Clear();
                    transaction.Rollback();
                }
                throw;
            }
            finally
            {
                if (_transaction == null)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <preliminary />
        private Task AddColumn(DataColumn column,
                               int variableType /*0 integer, 1 double, 2 merged, 3 segment (cat covariate), 4 segment (cat wgt)*/,
                               IRepositoryTransaction existingTransaction,
                               IProgress<ProgressUpdate> progress)
        {
            // Synchronous despite returning a Task, so callers can run it inside a transaction
            // action without awaiting it.
            _respondentsRepository.AddColumn(existingTransaction, column, variableType, progress);
            return Task.CompletedTask;
        }

        /// <preliminary />
        private async Task AddVariableAsync(AnalysisVariable variable, int columnVariableType, bool updateCategories, IProgress<ProgressUpdate> progress)
        {
            LastError = string.Empty;
            // A column with the variable's name and .NET type is added, then the variable copies
            // back the extended properties the repository set on the column, in the same
            // transaction as its categories.
            var column = new DataColumn(variable.Name, variable.DataType);
            await SetupTransactionAndExecuteAsync(transaction =>
                                        {
                                            AddColumn(column, columnVariableType, transaction, progress);

                                            //pull back the assigned extended properties.
                                            foreach (var key in column.ExtendedProperties.Keys)
                                            {
                                                variable.ExtendedProperties[key.ToString()] = column.ExtendedProperties[key];
                                            }

                                            // Categories are written only when asked: for
                                            // categorical merged variables and for every segment
                                            // variable.
                                            if (updateCategories)
                                            {
                                                UpdateVariableCategories(transaction, progress, variable);
                                            }
                                            return Task.CompletedTask;
                                        }).ConfigureAwait(false);
        }

        /// <preliminary />
        private void UpdateVariableCategories(IRepositoryTransaction existingTransaction, IProgress<ProgressUpdate> progress, params AnalysisVariable[] variables)
        {
            // Old category rows are removed and new ones inserted, each step given half of the
            // progress. Then any passed variable that is a segment is recompiled; merged variables
            // alone leave the segments and the row cache as they were.
            const double halfProgress = 0.5;
            _respondentsRepository.DeleteVariableCategories(existingTransaction, progress, halfProgress, variables);
            _respondentsRepository.InsertVariableCategories(existingTransaction, progress, halfProgress, variables);
            var affectedSegments = SegmentVariables.Where(s => variables.Select(v => v.Name).Contains(s.Name)).ToArray();
            // CompileSegments is lazy, so creating it before the empty check compiles nothing.
            var compiledSegments = CompileSegments(affectedSegments);
            if (affectedSegments.Length == 0)
            {
                return;
            }

            var index = 0;
            var stringBuilder = new StringBuilder();
            foreach (var compiledSegment in compiledSegments)
            {
                if (LastError.Length > 0)
                {
                    stringBuilder.AppendLine(LastError);
                    LastError = string.Empty;
                }

                _compiledSegments[affectedSegments[index].Name] = compiledSegment;
                index++;
            }
            _respondentCache.Clear();
            if (stringBuilder.Length > 0)
            {
                LastError = stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Compiles each segment variable into a delegate that returns the value of its first
        /// category whose filter the respondent passes, or null. Lazy: each delegate is built when
        /// the caller asks for the next one, and a segment with errors sets LastError just before
        /// its always-null delegate is yielded.
        /// </summary>
        private IEnumerable<Func<RespondentRecord, string>> CompileSegments(params SegmentVariable[] segmentVariables)
        {
            if (segmentVariables.Length == 0)
            {
                yield break;
            }
            // categoryExpressions is shared by all segments, but each segment reads it back from
            // the end, so it uses exactly the expressions it has just added.
            var categoryExpressions = new List<Expression>();
            var respondentRecord = Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            var expressionBuilderLogic = new ExpressionBuilderLogic(_respondentsRepository.GetColumnNames());
            foreach (var segmentVariable in segmentVariables)
            {
                var values = new List<string>();
                var filters = new List<string>();
                var filtersInUse = new HashSet<string>();
                var exceptions = new List<string>();
                foreach (var category in segmentVariable.Categories)
                {
                    var filterName = category.Key;
                    // The category value goes through a double and back to text, so the compiled
                    // delegate returns that number's text form.
                    var value = ConvertExtensions.ToDoubleOrDefault(category.Value);
                    expressionBuilderLogic.MissingColumnNames.Clear();
                    filters.Add(filterName);
                    values.Add(value.ToString());
                    // Uses the FilterManager property passed to the constructor. A category whose
                    // filter is not found adds no expression and can never be chosen.
                    var filter = FilterManager.FilterByName(filterName);
                    if (filter != null)
                    {
                        filtersInUse.Add(filterName);
                        try
                        {
                            var block = new ExpressionBuilder(expressionBuilderLogic, respondentRecord, LighthouseProject.CalvaVelManager.DataManagerSymbolTable,
                                LighthouseProject.CalvaVelManager.DataManagerConfiguration)
                                    .Build(filter.Logic);
                            // A filter must build to exactly one statement; otherwise
                            // InvalidOperationException is thrown, which the catches below do not
                            // handle, so it leaves the iterator.
                            if (block.Expressions.Count != 1)
                            {
                                throw new InvalidOperationException("filter was expected to have only one expression.");
                            }
                            // Missing columns make the whole segment fail along with its other
                            // problems, while its remaining categories are still checked.
                            if (expressionBuilderLogic.MissingColumnNames.Count > 0)
                            {
                                exceptions.Add("The following columns are missing for segment " + segmentVariable.Name + " - '" + filterName + "': " + string.Join(",", expressionBuilderLogic.MissingColumnNames) + "\nPlease adjust the logic for filter '" + filterName + "' to fix the issue.");
                                continue;
                            }

                            //we only want the bool portion of the expression, not the assignment to LastLogicEvaluationResult.
                            categoryExpressions.Add(expressionBuilderLogic.NullableBoolToBool(block.Expressions[0]));
                        }
                        catch (CalvaVelException ex)
                        {
                            exceptions.Add(ex.Message);
                        }
                        catch (AggregateException ae) when (ae.InnerExceptions.All(e => e is CalvaVelException))
                        {
                            exceptions.AddRange(ae.InnerExceptions.Select(e => e.Message));
                        }
                    }
                }
                // Any error gives a delegate that always returns null, so records carry no value
                // for that segment.
                if (exceptions.Count > 0)
                {
                    LastError = string.Join("\n\n", exceptions);
                    yield return r => null;
                }
                else
                {
                    // Builds nested conditions from the last category back to the first, so the
                    // first true filter wins. Example: categories A→1 and B→2 give A ? "1" : (B ?
                    // "2" : null); a respondent passing both gets "1", one passing neither gets
                    // null.
                    Expression block = Expression.Constant(null, typeof(string));
                    // index starts at the last expression this segment added and steps back once
                    // per category whose filter was found, keeping values and expressions paired.
                    var index = categoryExpressions.Count - 1;
                    for (var i = values.Count - 1; i >= 0; i--)
                    {
                        if (filtersInUse.Contains(filters[i]))
                        {
                            block = Expression.Condition(categoryExpressions[index--], Expression.Constant(values[i]), block);
                        }
                    }
                    var lambda = Expression.Lambda<Func<RespondentRecord, string>>(block, respondentRecord);
                    yield return lambda.Compile();
                }
            }
        }

        /// <preliminary />
        private Expression ConvertToBool(Expression nullable)
        {
            // IsTrue turns the statement into the plain bool that OrElse and the
            // Func<RespondentRecord, bool> lambda need.
            return Expression.IsTrue(nullable);
        }

        /// <preliminary />
        private RespondentRecord LoadRespondent(int sequentialRespondentNumber)
        {
            // Row data comes from the cache when present, otherwise from the repository by row
            // number, and is then cached; segment values are computed again on every call.
            var respondentKey = sequentialRespondentNumber.ToString();
            var respondentData = _respondentCache[respondentKey] as string[];
            if (respondentData == null)
            {
                respondentData = _respondentsRepository.LoadRespondentData(sequentialRespondentNumber);
                _respondentCache[respondentKey] = respondentData;
            }
            var respondentRecord = new RespondentRecord(this)
            {
                SequentialRespondentNumber = sequentialRespondentNumber,
                Data = respondentData
            };
            foreach (var pair in _compiledSegments)
            {
                respondentRecord.PutValue(pair.Key, pair.Value(respondentRecord));
            }
            return respondentRecord;
        }

        /// <preliminary />
        private void LoadSegmentsOnly()
        {
            // Loads the column schema first, because the segment variables and their compiled
            // filters depend on it.
            _respondentsRepository.LoadSchema();
            var segmentVariables = SegmentVariables.ToArray();
            if (segmentVariables.Length == 0)
            {
                return;
            }
            _compiledSegments.Clear();
            var index = 0;
            var stringBuilder = new StringBuilder();
            var compiledSegments = CompileSegments(segmentVariables);
            foreach (var compiledSegment in compiledSegments)
            {
                if (LastError.Length > 0)
                {
                    stringBuilder.AppendLine(LastError);
                    LastError = string.Empty;
                }
                _compiledSegments[segmentVariables[index].Name] = compiledSegment;
                index++;
            }
            if (stringBuilder.Length > 0)
            {
                LastError = stringBuilder.ToString();
            }
        }

        /// <preliminary />
        private void CreateTables(IRepositoryTransaction existingTransaction)
        {
            // Creates the tables of all four repositories in the given transaction; in this class
            // only LoadAsync calls it, for a zero-length file.
            _propertiesRepository.CreatePropertiesTable(existingTransaction);
            _respondentsRepository.CreateColumnsTable(existingTransaction);
            _respondentsRepository.CreateFieldDataTable(existingTransaction);
            _respondentsRepository.CreateSegmentAndCategoryValuesTable(existingTransaction);
            _analysisRepository.CreateAnalysisRunTables(existingTransaction);
            _simulatorRepository.CreateSimulationTables(existingTransaction);
            _simpleConnection.ReleaseMemory();
        }

        /// <preliminary />
        private void Insert(IRepositoryTransaction existingTransaction)
        {
            // Insert the current repository version
            _propertiesRepository.InsertProperty(existingTransaction, _analysisRepository.VersionKey, _analysisRepository.CurrentVersion);
            // The properties repository is cast to IRepository to reach its own version key and
            // current version.
            _propertiesRepository.InsertProperty(existingTransaction, ((IRepository)_propertiesRepository).VersionKey, ((IRepository)_propertiesRepository).CurrentVersion);
            _propertiesRepository.InsertProperty(existingTransaction, _simulatorRepository.VersionKey, _simulatorRepository.CurrentVersion);
            _propertiesRepository.InsertProperty(existingTransaction, _respondentsRepository.VersionKey, _respondentsRepository.CurrentVersion);
        }

        /// <preliminary />
        private UploadSymbol GetConjointUploadSymbolInfo(SymbolUsageContext enumType, LabelBuilder labelBuilder, AnalysisExportOption exportOption, IConjointAnalysisModel conjointAnalysisModel, object scaling, int lclassGroup = -1)
        {
            // Creates an upload symbol whose name is fixed now and whose ToExportSymbols callback
            // expands it into export columns later. The scaling's text is appended to the builder
            // the caller passed, which is why callers hand in a clone.
            var isLogitRun = conjointAnalysisModel.AnalysisType.IsOneOf(
                                                                    AnalysisType.CbcLogit,
                                                                    AnalysisType.MaxDiffLogit);
            // A null scaling, used for importances and memberships, adds no label part.
            if (scaling != null)
            {
                var sScaling = GetStrScaling(scaling);
                labelBuilder.Add(sScaling);
            }
            var myName = labelBuilder.GetString();

            var newInstance = new UploadSymbol
            {
                Name = myName,
                SymbolUse = enumType,
                Owner = this,
                ToExportSymbolArgs = new[] { exportOption, labelBuilder, conjointAnalysisModel, lclassGroup, scaling },
                ToExportSymbols = (job, map, args) =>
                                        {
                                            var oExportSymbols = new List<ExportSymbol>();

                                            // Everything the callback needs travels in
                                            // ToExportSymbolArgs in this fixed order: option,
                                            // label builder, run, latent class size, scaling.
                                            var exportOption = (AnalysisExportOption)args[0];
                                            var labelBuilder = (LabelBuilder)args[1];
                                            var myRun = (IConjointAnalysisModel)args[2];
                                            var myLClassGroup = (int)args[3];
                                            var myScaling = args[4];

                                            // Only one of the two MaxDiff scalings is used, chosen
                                            // by isAnchored; the other keeps its default. For
                                            // conjoint runs myScaling stays the
                                            // ConjointUtilityScalingMethod that was passed.
                                            var isAnchored = false;
                                            MaxDiffUnanchoredUtilityScalingMethod notAnchoredScaling = MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled;
                                            MaxDiffAnchoredUtilityScalingMethod anchoredScaling = MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw;
                                            if (myScaling is MaxDiffAnchoredUtilityScalingMethod myMDAnchoredScaling)
                                            {
                                                isAnchored = true;
                                                anchoredScaling = myMDAnchoredScaling;
                                            }
                                            else if (myScaling is MaxDiffUnanchoredUtilityScalingMethod myMDUnanchoredScaling)
                                            {
                                                notAnchoredScaling = myMDUnanchoredScaling;
                                            }
                                            // Items per set from the exercise design feeds the
                                            // probability rescalings; conjoint runs keep -1.
                                            var numItemsPerSet = -1;
                                            if (myRun.ExerciseType == ExerciseType.MaxDiff)
                                            {
                                                var mdEx = (MaxDiffExercise)LighthouseProject.GetExerciseById(myRun.ExerciseType, myRun.ExerciseId);
                                                numItemsPerSet = mdEx.DesignParams.NumItemsPerSet;
                                            }

                                            switch (exportOption)
                                            {
                                                case AnalysisExportOption.MaxDiffScores:
                                                case AnalysisExportOption.ConjointUtilities:
                                                    {
                                                        //the default label... if attribute model does not exist... the logit runs
                                                        var attModel = myRun.GetAttributeModel(true);
                                                        List<string> lstLabels = null;

                                                        // A MaxDiff run with a single attribute exports a
                                                        // fit column labelled RLH first, then one column per
                                                        // item level, plus Anchor when anchored. Other runs
                                                        // get the expanded effects-coded labels, which
                                                        // include the none parameter when the run has one.
                                                        if (attModel.Count == 1 && myRun.ExerciseType == ExerciseType.MaxDiff)
                                                        {
                                                            var labelBuilderRLH = labelBuilder.Clone();
                                                            labelBuilderRLH.Add("RLH");
                                                            var sRLH = labelBuilderRLH.GetString();
                                                            var oRLH = new ExportSymbol
                                                            {
                                                                Name = sRLH,
                                                                VariableLabel = sRLH,
                                                                LabelBuilder = labelBuilderRLH,
                                                                Transform = ExportSymbolTransform.OneToMany,
                                                                ExportType = ExportFieldType.Numeric,
                                                                NumDecimalPlaces = 15,
                                                                DataCallback = (record) =>
                                                                                {
                                                                                    // Logit runs are looked up under respondent ID '1'
                                                                                    // for every respondent; other runs use the value of
                                                                                    // the run's respondent numbering variable.
                                                                                    var sRespId = isLogitRun ? "1" : record.GetNonNullString(myRun.RespondentNumberingVariable);
                                                                                    var oUtilRecord = GetLRecord(myRun, sRespId, myLClassGroup);
                                                                                    return oUtilRecord != null ? new Tuple<string, bool>(oUtilRecord.Fit.NoScientificNotation(), false) : new Tuple<string, bool>(string.Empty, true);
                                                                                }
                                                            };
                                                            // Fixed-width exports give each numeric column 25
                                                            // characters.
                                                            if (job.FixedWidths)
                                                            {
                                                                oRLH.Width = 25;
                                                            }
                                                            oExportSymbols.Add(oRLH);
                                                            lstLabels = attModel[0].GetLevelLabels().ToList();
                                                            if (isAnchored)
                                                            {
                                                                lstLabels.Add("Anchor");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            lstLabels = EffectsCodingHelpers.GetExpandedVariableLabels(attModel, conjointAnalysisModel.HasNoneParameter, false).ToList();
                                                        }

                                                        // HTML is stripped from the labels before they are
                                                        // used in column names when the export job asks for
                                                        // it.
                                                        if (job.StripHtmlFromLabels)
                                                        {
                                                            lstLabels = lstLabels.Select(x => x.StripHtml()).ToList();
                                                        }

                                                        for (int iIdx = 0; iIdx < lstLabels.Count; iIdx++)
                                                        {
                                                            var sLabel = lstLabels[iIdx];
                                                            var labelBuilderSymbolExp = labelBuilder.Clone();
                                                            labelBuilderSymbolExp.Add(sLabel);
                                                            var sSymbol = labelBuilderSymbolExp.GetString();
                                                            var oSymbolExp = new ExportSymbol
                                                            {
                                                                Name = sSymbol,
                                                                VariableLabel = sSymbol,
                                                                LabelBuilder = labelBuilderSymbolExp,
                                                                Transform = ExportSymbolTransform.OneToMany,
                                                                ExportType = ExportFieldType.Numeric,
                                                                NumDecimalPlaces = 15,
                                                                DataCallback = (record) =>
                                                                                    {
                                                                                        var sRespId = isLogitRun ? "1" : record.GetNonNullString(myRun.RespondentNumberingVariable);
                                                                                        var oUtilRecord = this.GetLRecord(myRun, sRespId, myLClassGroup);
                                                                                        if (oUtilRecord == null)
                                                                                        {
                                                                                            // A respondent with no record exports an empty
                                                                                            // value, flagged as missing by the tuple's second
                                                                                            // item.
                                                                                            return new Tuple<string, bool>(string.Empty, true);
                                                                                        }
                                                                                        var values = oUtilRecord.Utilities;
                                                                                        if (myRun.ExerciseType == ExerciseType.MaxDiff)
                                                                                        {
                                                                                            // lstLabels.Count is the item count with Anchor
                                                                                            // included, so a stored vector one value short gets
                                                                                            // a trailing 0 in RescaleMaxDiffUtilities.
                                                                                            values = RescaleMaxDiffUtilities(isAnchored, lstLabels.Count, numItemsPerSet, myRun as MaxDiffExerciseAnalysisModel, values, notAnchoredScaling, anchoredScaling).ToArray();
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Only Raw and ZeroCentered are exported: Raw keeps
                                                                                            // the stored values, ZeroCentered rescales them with
                                                                                            // the attribute model.
                                                                                            var scalingMethod = (ConjointUtilityScalingMethod)myScaling;
                                                                                            switch (scalingMethod)
                                                                                            {
                                                                                                case ConjointUtilityScalingMethod.Raw:
                                                                                                    break;
                                                                                                case ConjointUtilityScalingMethod.ZeroCentered:
                                                                                                    values = ConjointUtilityRescaler.Rescale(scalingMethod, attModel, conjointAnalysisModel.HasNoneParameter, values, null);
                                                                                                    break;
                                                                                                default:
                                                                                                    throw new ArgumentOutOfRangeException("The conversion type is not supported in utility export.");
                                                                                            }
                                                                                        }
                                                                                        // Each column reads its own position iIdx of the
                                                                                        // rescaled vector, so the whole vector is rescaled
                                                                                        // once per column per respondent.
                                                                                        return new Tuple<string, bool>(values[iIdx].NoScientificNotation(), false);
                                                                                    }
                                                            };
                                                            if (job.FixedWidths)
                                                            {
                                                                oSymbolExp.Width = 25;
                                                            }
                                                            oExportSymbols.Add(oSymbolExp);
                                                        }
                                                    }
                                                    break;

                                                case AnalysisExportOption.ConjointImportances:
                                                    {
                                                        // One importance column per attribute, named by the
                                                        // attribute's label; each value is recomputed from
                                                        // the respondent's utilities on every call.
                                                        var lstLabels = new List<string>();
                                                        var attModel = myRun.GetAttributeModel(true);
                                                        var numAttbraitues = attModel.Count; //assuming that we no longer need to know if we need to merge last column with importance column
                                                        for (int i = 0; i < numAttbraitues; i++)
                                                        {
                                                            lstLabels.Add(attModel[i].Label);
                                                        }
                                                        if (job.StripHtmlFromLabels)
                                                        {
                                                            lstLabels = lstLabels.Select(x => x.StripHtml()).ToList();
                                                        }
                                                        for (int iIdx = 0; iIdx < lstLabels.Count; iIdx++)
                                                        {
                                                            var sLabel = lstLabels[iIdx];
                                                            var labelBuilderImport = labelBuilder.Clone();
                                                            labelBuilderImport.Add(sLabel);
                                                            var sSymbol = labelBuilderImport.GetString();

                                                            var oSymbolExp = new ExportSymbol
                                                            {
                                                                Name = sSymbol,
                                                                VariableLabel = sSymbol,
                                                                LabelBuilder = labelBuilderImport,
                                                                Transform = ExportSymbolTransform.OneToMany,
                                                                ExportType = ExportFieldType.Numeric,
                                                                NumDecimalPlaces = 15,
                                                                DataCallback = (record) =>
                                                                        {
                                                                            var sRespId = isLogitRun ? "1" : record.GetNonNullString(myRun.RespondentNumberingVariable);
                                                                            var oUtilRecord = GetLRecord(myRun, sRespId, myLClassGroup);
                                                                            if (oUtilRecord == null)
                                                                            {
                                                                                return new Tuple<string, bool>(string.Empty, true);
                                                                            }
                                                                            var expUtilities = oUtilRecord.Utilities;
                                                                            return new Tuple<string, bool>(ConjointUtilityRescaler.GetImportances(attModel, expUtilities, null)[iIdx].NoScientificNotation(), false);
                                                                        }
                                                            };
                                                            if (job.FixedWidths)
                                                            {
                                                                oSymbolExp.Width = 25;
                                                            }
                                                            oExportSymbols.Add(oSymbolExp);
                                                        }
                                                    }
                                                    break;

                                                case AnalysisExportOption.MaxDiffLClassGroupMemberships:
                                                case AnalysisExportOption.ConjointLClassGroupMemberships:
                                                    {
                                                        var labelBuilderSymbol = labelBuilder.Clone();
                                                        var sSymbol = labelBuilderSymbol.GetString();
                                                        var oSymbol = new ExportSymbol
                                                        {
                                                            Name = sSymbol,
                                                            VariableLabel = sSymbol,
                                                            LabelBuilder = labelBuilderSymbol,
                                                            ExportType = ExportFieldType.Numeric,
                                                            DataCallback = (record) =>
                                                                    {
                                                                        var sRespId = isLogitRun ? "1" : record.GetNonNullString(myRun.RespondentNumberingVariable);
                                                                        var oUtilRecord = GetLRecord(myRun, sRespId, myLClassGroup);
                                                                        // A missing record or a null membership exports as
                                                                        // missing.
                                                                        if (oUtilRecord == null || !oUtilRecord.LatentClassGroupMembership.HasValue)
                                                                        {
                                                                            return new Tuple<string, bool>(string.Empty, true);
                                                                        }
                                                                        return new Tuple<string, bool>(oUtilRecord.LatentClassGroupMembership.ToString(), false);
                                                                    }
                                                        };
                                                        if (job.FixedWidths)
                                                        {
                                                            // Membership columns are 3 characters wide in
                                                            // fixed-width exports.
                                                            oSymbol.Width = 3;
                                                        }
                                                        oExportSymbols.Add(oSymbol);
                                                    }
                                                    break;

                                                // Probability options produce no export columns.
                                                case AnalysisExportOption.MaxDiffLClassProbabilities:
                                                case AnalysisExportOption.ConjointLClassProbabilities:
                                                    //Needs not to be handled for the moment.
                                                    break;
                                                default:
                                                    throw new ArgumentOutOfRangeException();
                                            }
                                            return oExportSymbols;
                                        }
            };
            return newInstance;
        }

        /// <summary>
        /// The simulator's label of one run's exercise info, e.g. "Main - 3 group (Ex1)", or "Main (Ex1)" for -1.
        /// </summary>
        public static string GetExerciseInfoLabel(string exName, string runName, int latentClassGroupNumber = -1)
        {
            return exName.GetExerciseInfoLabel(runName, latentClassGroupNumber);
        }

        /// <summary>
        /// Text for a scaling in a symbol name: MaxDiff scalings use their descriptions, and the
        /// conjoint Raw and ZeroCentered use fixed texts that match the ones
        /// GenerateAnalysisColumnNames uses.
        /// </summary>
        internal static string GetStrScaling(object myScaling)
        {
            if (myScaling is MaxDiffAnchoredUtilityScalingMethod)
            {
                var myMDAnchoredScaling = (MaxDiffAnchoredUtilityScalingMethod)myScaling;
                return myMDAnchoredScaling.ToDescription();
            }
            else if (myScaling is MaxDiffUnanchoredUtilityScalingMethod)
            {
                var myMDUnanchoredScaling = (MaxDiffUnanchoredUtilityScalingMethod)myScaling;
                return myMDUnanchoredScaling.ToDescription();
            }
            else
            {
                var scalingMethod = (ConjointUtilityScalingMethod)myScaling;
                switch (scalingMethod)
                {
                    case ConjointUtilityScalingMethod.Raw:
                        return "Raw";
                    case ConjointUtilityScalingMethod.ZeroCentered:
                        return "Zero-centered";
                    case ConjointUtilityScalingMethod.ZeroCenterNormalized:
                    case ConjointUtilityScalingMethod.LogLikelihoodDiag:
                    case ConjointUtilityScalingMethod.LogLikelihoodNormalized:
                    case ConjointUtilityScalingMethod.TermsCenterRescale:
                        //These should not happen, because we only support two options for CBC utilities.
                        return "Shouldn't show up";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// itemCount is the number of labels the export uses, and a vector one value short is
        /// padded with a 0 at the end. Example: 10 items plus Anchor give itemCount 11, so 10
        /// stored utilities become 11 with 0 last. isAnchored then chooses the anchored or
        /// unanchored method, and interval scaling's result is the first item of the returned pair.
        /// </summary>
        internal static IList<double> RescaleMaxDiffUtilities(bool isAnchored, int itemCount, int itemsPerSet, MaxDiffExerciseAnalysisModel analysisModel, IList<double> utilities, MaxDiffUnanchoredUtilityScalingMethod notAnchoredScaling, MaxDiffAnchoredUtilityScalingMethod anchoredScaling)
        {
            if (utilities.Count == itemCount - 1)
            {
                utilities = new List<double>(utilities) { 0 };
            }
            if (isAnchored)
            {
                switch (anchoredScaling)
                {
                    case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw:
                        return MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredRaw(utilities, itemCount);

                    case MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval:
                        return MaxDiffAnchoredUtilityRescaleMethods.ToZeroAnchoredInterval(utilities, itemCount).Item1;

                    case MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled:
                        return MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityScaled(utilities, itemCount, itemsPerSet);

                    case MaxDiffAnchoredUtilityScalingMethod.ProbabilityOfChoiceVersusAnchor:
                        return MaxDiffAnchoredUtilityRescaleMethods.ToProbabilityVersusAnchor(utilities, itemCount, itemsPerSet);

                    default:
                        throw new ArgumentOutOfRangeException(nameof(anchoredScaling));
                }
            }
            switch (notAnchoredScaling)
            {
                case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw:
                    return MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredRaw(utilities, itemCount);

                case MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval:
                    return MaxDiffUnanchoredUtilityRescaleMethods.ToZeroCenteredInterval(utilities, itemCount);

                case MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled:
                    return MaxDiffUnanchoredUtilityRescaleMethods.ToProbabilityScaled(utilities, itemCount, itemsPerSet);

                default:
                    throw new ArgumentOutOfRangeException(nameof(notAnchoredScaling));
            }
        }

        /// <preliminary />
        private LighthouseUtilityRecord GetLRecord(IAnalysisModel analysisModel, string respNum, int latentClassGroupNumber = -1)
        {
            //gets the utility record of the respondent for the given latent class solution size
            var runIdToRecords = _analysisRepository.ReadAnalysisRunRespondent(analysisModel.Id, respNum);
            // Without a latent class size the respondent must have at most one record, since
            // SingleOrDefault throws on more; with a size, the first record of that size is used,
            // or null when there is none.
            if (latentClassGroupNumber == -1)
            {
                return runIdToRecords.SingleOrDefault();
            }
            return runIdToRecords.FirstOrDefault(x => x.LatentClassSolutionSize == latentClassGroupNumber);
        }


        #endregion

        /// <summary>
        /// Kinds of export a symbol can stand for; GetConjointUploadSymbolInfo chooses its columns
        /// by this value, and each member carries a Description text.
        /// </summary>
        private enum AnalysisExportOption
        {
            [Description("MaxDiff Scores")]
            MaxDiffScores = 0,
            [Description("MaxDiff Importances")]
            MaxDiffImportances = 1,
            [Description("MaxDiff Latent Class Group Memberships")]
            MaxDiffLClassGroupMemberships = 2,
            [Description("MaxDiff Latent Class Probabilities")]
            MaxDiffLClassProbabilities = 3,
            [Description("Conjoint Utilities")]
            ConjointUtilities = 4,
            [Description("Conjoint Importances")]
            ConjointImportances = 5,
            [Description("Conjoint Latent Class Group Memberships")]
            ConjointLClassGroupMemberships = 6,
            [Description("Conjoint Latent Class Probabilities")]
            ConjointLClassProbabilities = 7,
        }
    }
}
