/*
 * Reads and writes analysis runs and their per-run data through one repository connection, and
 * converts legacy stored fields into the current string-keyed settings form. Each run is stored as
 * a run row plus a flat set of key/value settings. ToRepositoryModel flattens an analysis model
 * for create and update, and ToAnalysisModel picks a model class from the stored run type and
 * reloads the settings into it. Respondent utilities, cluster memberships, dendrograms and output
 * files are keyed by run id, and their Update methods delete and then recreate rows inside the
 * caller's transaction. Upgrade walks the schema versions one step at a time, and hands this
 * instance, with its legacy Convert methods, to the version-400 step.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using IRepository = BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions.IRepository;
using BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns;
using static BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns.AnalysisRepositoryVersion400;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions;
using System.IO;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.Core;
using LighthouseStudio.Core.Classes.Extensions;

// ReSharper disable once CheckNamespace
namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Provides a read/write interface for the database.
    /// </summary>
    internal class AnalysisRepository : IAnalysisRepository, IConvertLegacyAnalysisDatabaseFields
    {
        /// <summary>
        /// Passed to every static table helper below; reads use it without a transaction, and
        /// writes pair it with the caller's transaction.
        /// </summary>
        private readonly IRepositoryConnection _connection;

        /// <summary>
        /// Constructor for the repository.
        /// </summary>
        public AnalysisRepository(IRepositoryConnection connection, ILighthouseProject lighthouseProject)
        {
            _connection = connection;
            // The project is handed to every settings conversion and to every model constructor in
            // this class, so it must be set before any run is read or written.
            LighthouseProject = lighthouseProject;
        }

        #region IRepository Members

        /// <summary>
        /// Fixed key string exposed through the IRepository contract alongside CurrentVersion.
        /// </summary>
        public string VersionKey
        {
            get { return "analysis_repository_version"; }
        }

        public long CurrentVersion
        {
            // Highest version the chained steps in Upgrade can reach; raising it without adding a
            // matching step there makes Upgrade throw after its last step.
            get { return 401L; }
        }

        public bool ShouldUpgrade(long previousVersion)
        {
            // Any stored version below 401, including 0, triggers Upgrade; equal or higher
            // versions are left alone.
            return (previousVersion < CurrentVersion);
        }

        public void Upgrade(long previousVersion)
        {
            // The steps are sequential ifs, not else-ifs, so each step falls through to the next:
            // starting at 200, the version-300, 400 and 401 steps run in that order and
            // previousVersion ends at 401.
            if (previousVersion == 0L)
            {
                AnalysisRepositoryVersion100.UpgradeToVersion100(_connection);
                previousVersion = 100L;
            }

            if (previousVersion == 100L)
            {
                AnalysisRepositoryVersion200.UpgradeToVersion200(_connection);
                previousVersion = 200L;
            }

            if (previousVersion == 200L)
            {
                AnalysisRepositoryVersion300.UpgradeToVersion300(_connection);
                previousVersion = 300L;
            }

            if (previousVersion == 300L)
            {
                // Unlike the other steps, this one also receives the repository itself, which
                // implements the legacy field converters defined at the end of this class.
                AnalysisRepositoryVersion400.UpgradeToVersion400(_connection, this);
                previousVersion = 400L;
            }

            if (previousVersion == 400L)
            {
                AnalysisRepositoryVersion401.UpgradeToVersion401(_connection);
                previousVersion = 401L;
            }
    

            // A value that matches no step, such as 150 or anything above 401, passes every if
            // untouched and is rejected here; 401 itself passes straight through without error.
            if (previousVersion != CurrentVersion)
            {
                throw new ArgumentException("previousVersion is invalid.");
            }
        }


        #endregion

        public void CreateAnalysisRunTables(IRepositoryTransaction transaction)
        {
            // Table creation and data deletion delegate to the version-400 schema helpers directly
            // rather than going through Upgrade.
            AnalysisRepositoryVersion400.CreateTables(_connection, transaction);
        }

        public void DeleteAllData(IRepositoryTransaction transaction)
        {
            AnalysisRepositoryVersion400.DeleteAllData(_connection, transaction);
        }

        public void CreateAnalysisRun(IRepositoryTransaction transaction, IAnalysisModel analysisModel)
        {
            // The run row is written first, then one settings row per key the model emits, all
            // within the caller's transaction.
            var (analysisRun, analysisRunSettings) = ToRepositoryModel(analysisModel);
            AnalysisRun.Create(_connection, transaction, analysisRun.RunId, analysisRun.RunName,
                analysisRun.RunType, analysisRun.OrderIndex, null);

            foreach (string key in analysisRunSettings.Keys)
            {
                AnalysisRunSetting.Create(_connection, transaction, analysisRun.RunId, key, analysisRunSettings[key]);
            }
        }

        public IAnalysisModel ReadAnalysisRun(string runId)
        {
            // The run row and its settings are read separately by run id and combined in
            // ToAnalysisModel, which throws NotImplementedException for a run type it does not
            // map.
            var analysisRun = AnalysisRun.Read(_connection, runId);
            var analysisRunSettings = AnalysisRunSetting.Read(_connection, runId);
            return ToAnalysisModel(analysisRun, analysisRunSettings);
        }

        public IEnumerable<IAnalysisModel> ReadAnalysisRuns()
        {
            // The sequence is lazy: the run list is read when enumeration starts, and each run's
            // settings are read only when the enumerator reaches that run, so the connection must
            // stay usable while the caller iterates.
            var analysisRuns = AnalysisRun.Read(_connection);
            foreach (var analysisRun in analysisRuns)
            {
                var analysisRunSettings = AnalysisRunSetting.Read(_connection, analysisRun.RunId);
                yield return ToAnalysisModel(analysisRun, analysisRunSettings);
            }
        }

        public IDictionary<string, AnalysisType> ReadAnalysisRunTypes()
        {
            var analysisRuns = AnalysisRun.Read(_connection);
            var analysisRunTypes = new Dictionary<string, AnalysisType>();
            foreach (var analysisRun in analysisRuns)
            {
                // Indexer assignment means a repeated run id keeps the last value instead of
                // throwing; the stored type name is parsed back into the enum.
                analysisRunTypes[analysisRun.RunId] = analysisRun.RunType.FromString<AnalysisType>();
            }
            return analysisRunTypes;
        }

        public IDictionary<string, string> ReadAnalysisRunNames()
        {
            var analysisRuns = AnalysisRun.Read(_connection);
            var analysisRunNames = new Dictionary<string, string>();
            foreach (var analysisRun in analysisRuns)
            {
                // Same indexer rule as ReadAnalysisRunTypes: a repeated run id keeps the last
                // name.
                analysisRunNames[analysisRun.RunId] = analysisRun.RunName;
            }
            return analysisRunNames;
        }

        public void UpdateAnalysisRun(IRepositoryTransaction transaction, IAnalysisModel analysisModel)
        {
            // Unlike creation, the whole run object is passed to the update, including LastRun.
            var (analysisRun, analysisRunSettings) = ToRepositoryModel(analysisModel);
            AnalysisRun.Update(_connection, transaction, analysisRun);
            // Existing settings are removed before rewriting, so keys the model no longer emits do
            // not linger; the delete and the inserts share one transaction.
            AnalysisRunSetting.Delete(_connection, transaction, analysisRun.RunId);
            foreach (string key in analysisRunSettings.Keys)
            {
                AnalysisRunSetting.Create(_connection, transaction, analysisRun.RunId, key, analysisRunSettings[key]);
            }
        }

        public void DeleteAnalysisRun(IRepositoryTransaction transaction, string runId)
        {
            // Only the run row delete is issued here; respondents, cluster data and output files
            // each have their own delete method.
            AnalysisRun.Delete(_connection, transaction, runId);
        }

        public void CreateAnalysisRunRespondents(IRepositoryTransaction transaction, string runId, IEnumerable<LighthouseUtilityRecord> records)
        {
            foreach (var record in records)
            {
                // Latent class values have no columns of their own, so they travel in a
                // per-respondent string map. A null value leaves its key out: solution size 3 with
                // no membership stores only LatentClassSolutionSize = "3".
                var additionalData = new Dictionary<string, string>();
                if (record.LatentClassSolutionSize.HasValue)
                {
                    additionalData["LatentClassSolutionSize"] = record.LatentClassSolutionSize.Value.ToString();
                }
                if (record.LatentClassGroupMembership.HasValue)
                {
                    additionalData["LatentClassGroupMembership"] = record.LatentClassGroupMembership.Value.ToString();
                }
                AnalysisRunRespondent.Create(_connection, transaction, runId, record.ID, record.Weight, record.Fit,
                    record.Utilities, additionalData);
            }
        }

        public bool HasAnalysisRunRespondents(string runId)
        {
            return AnalysisRunRespondent.Any(_connection, runId);
        }

        public IEnumerable<LighthouseUtilityRecord> ReadAnalysisRunRespondents(string runId)
        {
            // Records are built lazily. A missing additional-data map, a missing key or an empty
            // string each leave the matching latent class field null.
            var respondents = AnalysisRunRespondent.Read(_connection, runId);
            foreach (var respondent in respondents)
            {
                var record = new LighthouseUtilityRecord()
                {
                    ID = respondent.RespondentId,
                    Weight = respondent.Weight,
                    Fit = respondent.Fit,
                    Utilities = respondent.Utilities
                };

                // fields not part of the model are captured in the additionalData columns
                if (respondent.AdditionalData?.ContainsKey("LatentClassSolutionSize") == true &&
                    !string.IsNullOrEmpty(respondent.AdditionalData["LatentClassSolutionSize"]))
                {
                    // Stored strings are parsed back with Convert.ToInt32, so "3" becomes 3. A
                    // non-numeric value raises FormatException during enumeration.
                    record.LatentClassSolutionSize =
                        Convert.ToInt32(respondent.AdditionalData["LatentClassSolutionSize"]);
                }
                // Group membership follows the same rule as the solution size above.
                if (respondent.AdditionalData?.ContainsKey("LatentClassGroupMembership") == true &&
                    !string.IsNullOrEmpty(respondent.AdditionalData["LatentClassGroupMembership"]))
                {
                    record.LatentClassGroupMembership =
                        Convert.ToInt32(respondent.AdditionalData["LatentClassGroupMembership"]);
                }
                yield return record;
            }
        }

        public bool HasAnalysisRunRespondent(string runId, string respondentId)
        {
            return AnalysisRunRespondent.Any(_connection, runId, respondentId);
        }

        public IEnumerable<LighthouseUtilityRecord> ReadAnalysisRunRespondent(string runId, string respondentId)
        {
            // Same mapping as ReadAnalysisRunRespondents, filtered to one respondent id; it still
            // returns a sequence, with one record for each row the helper returns.
            var respondents = AnalysisRunRespondent.Read(_connection, runId, respondentId);
            foreach (var respondent in respondents)
            {
                var record = new LighthouseUtilityRecord()
                {
                    ID = respondent.RespondentId,
                    Weight = respondent.Weight,
                    Fit = respondent.Fit,
                    Utilities = respondent.Utilities
                };

                // fields not part of the model are captured in the additionalData columns
                if (respondent.AdditionalData?.ContainsKey("LatentClassSolutionSize") == true &&
                    !string.IsNullOrEmpty(respondent.AdditionalData["LatentClassSolutionSize"]))
                {
                    record.LatentClassSolutionSize =
                        Convert.ToInt32(respondent.AdditionalData["LatentClassSolutionSize"]);
                }
                if (respondent.AdditionalData?.ContainsKey("LatentClassGroupMembership") == true &&
                    !string.IsNullOrEmpty(respondent.AdditionalData["LatentClassGroupMembership"]))
                {
                    record.LatentClassGroupMembership =
                        Convert.ToInt32(respondent.AdditionalData["LatentClassGroupMembership"]);
                }
                yield return record;
            }
        }

        public void UpdateAnalysisRunRespondents(IRepositoryTransaction transaction, string runId, IEnumerable<LighthouseUtilityRecord> records)
        {
            // Replace semantics: every respondent row for the run is deleted before the new
            // records are inserted in the same transaction, so an empty sequence simply clears the
            // run.
            DeleteAnalysisRunRespondents(transaction, runId);
            CreateAnalysisRunRespondents(transaction, runId, records);
        }

        public void DeleteAnalysisRunRespondents(IRepositoryTransaction transaction, string runId)
        {
            AnalysisRunRespondent.Delete(_connection, transaction, runId);
        }

        public void CreateClusterMemberships(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterMembershipRecord> records)
        {
            foreach(var record in records)
            {
                // One row per record, holding the run id with the record's id, group count and
                // cluster label.
                AnalysisRunClusterMembership.Create(_connection, transaction, runId, record.RecordId, record.GroupCount, record.ClusterLabel);
            }
        }

        public bool HasClusterMemberships(string runId)
        {
            return AnalysisRunClusterMembership.Any(_connection, runId);
        }

        public IEnumerable<ClusterMembershipRecord> ReadClusterMemberships(string runId)
        {
            foreach (var record in AnalysisRunClusterMembership.Read(_connection, runId))
            {
                yield return new ClusterMembershipRecord()
                {
                    RecordId = record.RecordId,
                    GroupCount = record.GroupCount,
                    ClusterLabel = record.ClusterLabel
                };
            }
        }

        public void UpdateClusterMemberships(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterMembershipRecord> records)
        {
            // Same delete-then-insert replacement as the respondent update, so an empty sequence
            // clears the run's memberships.
            DeleteClusterMemberships(transaction, runId);
            CreateClusterMemberships(transaction, runId, records);
        }

        public void DeleteClusterMemberships(IRepositoryTransaction transaction, string runId)
        {
            AnalysisRunClusterMembership.Delete(_connection, transaction, runId);
        }

        /// <summary>
        /// The transaction defaults to null so that the read paths, which have no transaction, can
        /// call it too.
        /// </summary>
        private void EnsureClusterDendrogramTable(IRepositoryTransaction transaction = null)
        {
            // run this to be defensive when initializing repositories that do not use the standard method
            AnalysisRunClusterDendrogram.CreateTable(_connection, transaction);
        }

        public void CreateClusterDendrograms(IRepositoryTransaction transaction, string runId,
            IEnumerable<ClusterDendrogramRecord> records)
        {
            EnsureClusterDendrogramTable(transaction);

            foreach (var record in records)
            {
                // Records without a root list are skipped, so a later ReadClusterDendrograms can
                // return fewer records than were passed in.
                if (record.Roots != null)
                {
                    // The root list is stored in serialized form from DendrogramSerializer, and
                    // ReadClusterDendrograms turns it back with Deserialize.
                    AnalysisRunClusterDendrogram.Create(_connection, transaction, runId, record.GroupCount,
                        DendrogramSerializer.Serialize(record.Roots));
                }
            }
        }

        public bool HasClusterDendrograms(string runId)
        {
            // The table check runs before the existence query, so a repository without the table
            // reports false instead of failing on the query.
            EnsureClusterDendrogramTable();

            return AnalysisRunClusterDendrogram.Any(_connection, runId);
        }

        public IEnumerable<ClusterDendrogramRecord> ReadClusterDendrograms(string runId)
        {
            EnsureClusterDendrogramTable();

            foreach (var record in AnalysisRunClusterDendrogram.Read(_connection, runId))
            {
                yield return new ClusterDendrogramRecord
                {
                    GroupCount = record.GroupCount,
                    Roots = DendrogramSerializer.Deserialize(record.Dendrogram)
                };
            }
        }

        public void UpdateClusterDendrograms(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterDendrogramRecord> records)
        {
            // Delete then recreate; both calls first make sure the dendrogram table exists.
            DeleteClusterDendrograms(transaction, runId);
            CreateClusterDendrograms(transaction, runId, records);
        }

        public void DeleteClusterDendrograms(IRepositoryTransaction transaction, string runId)
        {
            EnsureClusterDendrogramTable(transaction);

            AnalysisRunClusterDendrogram.Delete(_connection, transaction, runId);
        }

        public void CreateOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName, byte[] contents)
        {
            // Contents are stored exactly as given, while ConvertFileContents unzips legacy
            // contents.
            AnalysisRunFile.Create(_connection, transaction, runId, outputFileName, contents);
        }

        public byte[] ReadOutputFile(string runId, string outputFileName)
        {
            var analysisRunFile = AnalysisRunFile.Read(_connection, runId, outputFileName);
            // Null-conditional access returns null when the read finds no row, instead of
            // throwing.
            return analysisRunFile?.Contents;
        }

        public void UpdateOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName, byte[] contents)
        {
            // The row is rebuilt from the arguments rather than read first, and the rebuilt row is
            // what gets passed to the update.
            var analysisRunFile = new AnalysisRunFile()
            {
                RunId = runId,
                FileName = outputFileName,
                Contents = contents
            };
            AnalysisRunFile.Update(_connection, transaction, analysisRunFile);
        }

        public void DeleteOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName)
        {
            AnalysisRunFile.Delete(_connection, transaction, runId, outputFileName);
        }

        /// <summary>
        /// Gets the <see cref="ILighthouseProject"/> that is referenced by this AnalysisRepository object.
        /// </summary>
        public ILighthouseProject LighthouseProject { get; private set; }

        /// <summary>
        /// Updates the project reference in this AnalysisRepository object.
        /// </summary>
        /// <param name="lighthouseProject">The new <see cref="ILighthouseProject"/> to reference.</param>
        public void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            // Later conversions in ToRepositoryModel, ToAnalysisModel and the Convert methods use
            // the new project; models already built keep the project they were given.
            LighthouseProject = lighthouseProject;
        }

        private (AnalysisRun analysisRun, IDictionary<string, string> analysisRunSettings) ToRepositoryModel(IAnalysisModel analysisModel)
        {
            // The analysis type is stored by its enum member name, which ToAnalysisModel parses
            // back with FromString.
            var analysisRun = new AnalysisRun()
            {
                RunId = analysisModel.Id,
                RunName = analysisModel.Name,
                RunType = analysisModel.AnalysisType.ToString(),
                OrderIndex = analysisModel.OrderIndex,
                LastRun = analysisModel.LastRun
            };

            // Settings are flattened with an empty key prefix, and ToAnalysisModel reloads them
            // with the same empty prefix, so the two must stay in step.
            var analysisRunSettings = analysisModel.ToSettingsDictionary(string.Empty, LighthouseProject);

            return (analysisRun, analysisRunSettings);
        }

        private IAnalysisModel ToAnalysisModel(AnalysisRun analysisRun, IEnumerable<AnalysisRunSetting> analysisRunSettings)
        {
            var analysisType = analysisRun.RunType.FromString<AnalysisType>();
            IAnalysisModel analysisModel;
            // Each run type maps to one model class. The clustering types all share
            // ClusteringAnalysisModel, which also receives the type, and any type not listed
            // throws NotImplementedException.
            switch (analysisType)
            {
                case AnalysisType.AcaHb:
                case AnalysisType.AcaOls:
                    analysisModel = new AcaExerciseAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.AcbcHb:
                case AnalysisType.AcbcMonotoneRegression:
                case AnalysisType.AcbcNoneThreshold:
                case AnalysisType.AcbcCounts:
                case AnalysisType.AcbcInteractionSearch:
                    analysisModel = new AcbcExerciseAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.CbcCounts:
                case AnalysisType.CbcLogit:
                case AnalysisType.CbcLatentClass:
                case AnalysisType.CbcHb:
                case AnalysisType.CbcInteractionSearch:
                    analysisModel = new CbcExerciseAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.CvaHb:
                case AnalysisType.CvaOls:
                case AnalysisType.CvaMonotoneRegression:
                    analysisModel = new CvaExerciseAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.MaxDiffHb:
                case AnalysisType.MaxDiffCounts:
                case AnalysisType.MaxDiffLogit:
                case AnalysisType.MaxDiffLatentClass:
                    analysisModel = new MaxDiffExerciseAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.KeyDriverAnalysis:
                case AnalysisType.StackedKeyDriverAnalysis:
                    analysisModel = new KeyDriverAnalysisModel(LighthouseProject);
                    break;
                case AnalysisType.EnsembleClustering:
                case AnalysisType.HierarchicalClustering:
                case AnalysisType.KMeansClustering:
                case AnalysisType.LatentClassClustering:
                case AnalysisType.HdbscanClustering:
                    analysisModel = new ClusteringAnalysisModel(LighthouseProject, analysisType);
                    break;
                default:
                    throw new NotImplementedException("This analysis model has not been implemented");
            }
            // Common fields are copied from the run row before the settings are loaded on top of
            // them.
            analysisModel.Id = analysisRun.RunId;
            analysisModel.Name = analysisRun.RunName;
            analysisModel.AnalysisType = analysisType;
            analysisModel.OrderIndex = analysisRun.OrderIndex;
            analysisModel.LastRun = analysisRun.LastRun;
            // ToDictionary throws if two settings rows share a key.
            analysisModel.LoadFromSettingsDictionary(string.Empty, analysisRunSettings.ToDictionary(kv => kv.Key, kv => kv.Value), LighthouseProject);

            return analysisModel;
        }

        public string ConvertAnalysisType(int analysisType)
        {
            // Casts the legacy integer to the enum and stores its name; an integer with no
            // matching member yields its digits, so an undefined 999 becomes "999".
            return ((AnalysisType)analysisType).ToString();
        }

        public IDictionary<string, string> ConvertBinaryFormat(int analysisType, byte[] settings)
        {
            object binaryFormatter;

            // Legacy settings are a zipped BinaryFormatter payload. They are unzipped,
            // deserialized with LighthouseSerializationBinder as the binder, and then converted to
            // a model and flattened the same way ToRepositoryModel does.
            using (var stream = new MemoryStream(settings.Unzip()))
            {
                var deserializer = new BinaryFormatter() { Binder = new LighthouseSerializationBinder() };
                binaryFormatter = deserializer.Deserialize(stream);
                // The local function reads the deserialized object captured above, so it can run
                // only after Deserialize has assigned it.
                return ConvertBinaryFormatterToAnalysisModel((AnalysisType)analysisType)
                    .ToSettingsDictionary(string.Empty, LighthouseProject);
            }

            IConjointAnalysisModel ConvertBinaryFormatterToAnalysisModel(AnalysisType type)
            {
                // The analysis type picks the formatter class the object is cast to. A payload of
                // a different class throws InvalidCastException, and the key driver and clustering
                // types reach the default case and throw NotImplementedException.
                switch (type)
                {
                    case AnalysisType.AcaHb:
                    case AnalysisType.AcaOls:
                        return ((AcaAnalysisSettingsBinaryFormatter)binaryFormatter).ToAnalysisModel(LighthouseProject);
                    case AnalysisType.AcbcHb:
                    case AnalysisType.AcbcMonotoneRegression:
                    case AnalysisType.AcbcNoneThreshold:
                    case AnalysisType.AcbcCounts:
                    case AnalysisType.AcbcInteractionSearch:
                        return ((AcbcAnalysisSettingsBinaryFormatter)binaryFormatter).ToAnalysisModel(LighthouseProject);
                    case AnalysisType.CbcCounts:
                    case AnalysisType.CbcLogit:
                    case AnalysisType.CbcLatentClass:
                    case AnalysisType.CbcHb:
                    case AnalysisType.CbcInteractionSearch:
                        return ((CbcAnalysisSettingsBinaryFormatter)binaryFormatter).ToAnalysisModel(LighthouseProject);
                    case AnalysisType.CvaHb:
                    case AnalysisType.CvaOls:
                    case AnalysisType.CvaMonotoneRegression:
                        return ((CvaAnalysisSettingsBinaryFormatter)binaryFormatter).ToAnalysisModel(LighthouseProject);
                    case AnalysisType.MaxDiffHb:
                    case AnalysisType.MaxDiffCounts:
                    case AnalysisType.MaxDiffLogit:
                    case AnalysisType.MaxDiffLatentClass:
                        return ((MaxDiffAnalysisSettingsBinaryFormatter)binaryFormatter).ToAnalysisModel(LighthouseProject);
                    default:
                        throw new NotImplementedException(type.ToString());
                }
            }
        }

        public IDictionary<string, string> ConvertExerciseName(string exerciseName)
        {
            // A found exercise is stored by its id and type; an unknown name is kept as it is
            // under ExerciseName.
            var exercise = LighthouseProject.GetExerciseByName(exerciseName);
            if (exercise != null)
            {
                return new Dictionary<string, string>()
                {
                    ["ExerciseId"] = exercise.ExerciseId,
                    ["ExerciseType"] = exercise.ExerciseType.ToString(),
                };
            }
            else
            {
                return new Dictionary<string, string>()
                {
                    ["ExerciseName"] = exerciseName
                };
            }
        }

        public KeyValuePair<string, string> ConvertHasNoneParameter(int hasNoneParameter)
        {
            // Legacy integer flag: 0 becomes "False" and any other value, such as 2, becomes
            // "True". IncludeImportances and ExportMissingsAsBlanks follow the same rule.
            return new KeyValuePair<string, string>("HasNoneParameter", hasNoneParameter == 0 ? bool.FalseString : bool.TrueString);
        }

        public KeyValuePair<string, string> ConvertIncludeImportances(int includeImportances)
        {
            return new KeyValuePair<string, string>("IncludeImportances", includeImportances == 0 ? bool.FalseString : bool.TrueString);
        }

        public KeyValuePair<string, string> ConvertRespondentCount(int respondentCount)
        {
            return new KeyValuePair<string, string>("RespondentCount", null);
        }

        public KeyValuePair<string, string> ConvertUtilityScalingMethod(int utilScalingMethod)
        {
            // The integer is cast straight to ConjointUtilityScalingMethod and stored by member
            // name.
            return new KeyValuePair<string, string>("UtilityScalingMethod", ((ConjointUtilityScalingMethod)utilScalingMethod).ToString());
        }

        public KeyValuePair<string, string> ConvertMaxDiffScaling(int maxDiffScaling)
        {
            // MaxDiff scaling goes through extension mappings from legacy indexes instead of a
            // direct cast, with separate mappings for the unanchored and anchored methods.
            return new KeyValuePair<string, string>("ScalingMethod", maxDiffScaling.FromLegacyIndexToUnanchoredScaling().ToString());
        }

        public KeyValuePair<string, string> ConvertMaxDiffAnchoredScaling(int maxDiffAnchoredScaling)
        {
            return new KeyValuePair<string, string>("AnchoredScalingMethod", maxDiffAnchoredScaling.FromLegacyIndexToAnchoredScaling().ToString());
        }

        public KeyValuePair<string, string> ConvertMaxDiffExportMissingsAsBlanks(int maxDiffExportMissingsAsBlanks)
        {
            return new KeyValuePair<string, string>("ExportMissingsAsBlanks", maxDiffExportMissingsAsBlanks == 0 ? bool.FalseString : bool.TrueString);
        }

        public KeyValuePair<string, string> ConvertReasonNeedsRefresh(string reasonNeedsRefresh)
        {
            return new KeyValuePair<string, string>("ReasonNeedsRefresh", reasonNeedsRefresh);
        }

        public KeyValuePair<string, byte[]> ConvertRestartData(byte[] restartData)
        {
            // Restart data stays binary and is passed through unchanged under the "restart" key.
            return new KeyValuePair<string, byte[]>("restart", restartData);
        }

        public KeyValuePair<string, string> ConvertImportances(string importances)
        {
            return new KeyValuePair<string, string>("Importances", null);
        }

        public KeyValuePair<string, string> ConvertLatentClassGroup(int? latentClassGroup)
        {
            // The legacy latent class group is stored under LatentClassSolutionSize, the same key
            // the respondent reads parse; a null input gives a null value.
            return new KeyValuePair<string, string>("LatentClassSolutionSize", latentClassGroup.HasValue ? latentClassGroup.Value.ToString() : null);
        }

        public KeyValuePair<string, string> ConvertLatentClassGroupMembership(int? latentClassGroupMembership)
        {
            // Stored under the same key that ReadAnalysisRunRespondents parses into
            // LatentClassGroupMembership; a null input gives a null value.
            return new KeyValuePair<string, string>("LatentClassGroupMembership", latentClassGroupMembership.HasValue ? latentClassGroupMembership.Value.ToString() : null);
        }

        public KeyValuePair<string, string> ConvertIsMaxDiff(int isMaxDiff)
        {
            return new KeyValuePair<string, string>("IsMaxDiff", null);
            
        }

        public byte[] ConvertFileContents(byte[] contents)
        {
            // Legacy file contents arrive zipped and are unzipped before storage.
            return contents.Unzip();
        }


    }
}
