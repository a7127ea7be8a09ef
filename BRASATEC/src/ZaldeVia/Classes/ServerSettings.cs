/*
 * Holds a study's server and admin-module settings and stores them in the study file. Save writes
 * the current version number and then a key/value settings dictionary, with the user list stored
 * as JSON. Load reads the version number and, for any older number, goes on only if ShouldConvert
 * agrees. It then picks one reader per version: the dictionary formats of versions 8 and 7, or the
 * line-by-line layouts of versions 1 to 6. The line-based readers write the admin password into
 * the existing 'admin' user, so Users must hold that user when Load runs, and QueryErrors
 * validates the user list.
 */
using LighthouseStudio.Core.Classes.Upload;
using Newtonsoft.Json;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ServerSettings : ICloneable<ServerSettings>, IPersistProjectData, ISupportErrorQueries
    {
        #region Constructors

        /// <summary>
        /// These defaults match the fallbacks that Load uses: 100 for MaxDatabaseFields and empty
        /// strings elsewhere, so a key missing from a version 8 file ends up as it would on a fresh
        /// instance.
        /// </summary>
        public ServerSettings()
        {
            MaxDatabaseFields = 100;
            RespNumStart = String.Empty;

            AdminModuleURL = String.Empty;

            // The default admin gets full access, so a fresh instance passes the full-access check
            // in QueryErrors, and it is the user that the readers for versions 1 to 6 look up by
            // name.
            var defaultAdminUser = new AdminModuleCredentials { UserName = DefaultAdminUserName, FullAccess = true };
            Users = new[] { defaultAdminUser };

            SelfHostRemoteStudyPath = String.Empty;
            SelfHostSelectedAccount = String.Empty;

            BrasatecHostRemoteStudyPath = String.Empty;
            BrasatecHostSelectedAccount = String.Empty;
        }
        #endregion

        #region Constant Declarations

        /// <summary>
        /// AdminUser and the older readers in Load match this name with ==, which is exact and
        /// case-sensitive, so "Admin" would not be found.
        /// </summary>
        public const string DefaultAdminUserName = "admin";
        /// <summary>
        /// Save always writes this number first; a file with any other number is read only after
        /// ShouldConvert agrees, and numbers outside 1 to 8 are rejected.
        /// </summary>
        private const int CurrentFileVersion = 8;

        #endregion

        #region Properties

        /// <summary>
        /// Versions 8 and 7 fall back to 100 when the key is missing (version 7 also when it is
        /// empty); versions 4 to 6 keep the current value when the line is not an integer.
        /// </summary>
        public int MaxDatabaseFields { get; set; }
        /// <summary>
        /// Versions 1 to 3 never set this, so it keeps its current value for those files.
        /// </summary>
        public string RespNumStart { get; set; }
        #region Admin Module

        /// <summary>
        /// Only the version 8 reader restores this; loading any older version leaves whatever value
        /// the instance already had.
        /// </summary>
        public string AdminModuleURL { get; set; }

        /// <summary>
        /// Any number of additional users can exist, in addition to the default 'admin' user (which is enforced as special and exists in the Users
        /// array as well).
        /// </summary>
        public AdminModuleCredentials[] Users { get; set; }

        /// <summary>
        /// Gets an object that can be used like any other admin module credentials to connect to the admin module.
        /// </summary>
        public AdminModuleCredentials AdminUser => Users.Single(x => x.UserName == DefaultAdminUserName);

        #endregion

        #region Auto Upload

        /// <summary>
        /// Versions 1 and 2 have only one remote path, which Load copies into
        /// BrasatecHostRemoteStudyPath as well.
        /// </summary>
        public string SelfHostRemoteStudyPath { get; set; }
        public string BrasatecHostRemoteStudyPath { get; set; }

        /// <summary>
        /// For version 1 files, Load sets SelfHostSelectedAccount from the remote account list that
        /// it merges.
        /// </summary>
        public string SelfHostSelectedAccount { get; set; }
        public string BrasatecHostSelectedAccount { get; set; }

        #endregion

        #endregion

        #region ICloneable Implementation

        /// <summary>
        /// Users is rebuilt from each element's own Clone, so the copy gets its own array; the
        /// other members are ints and strings, copied as they are.
        /// </summary>
        public ServerSettings Clone()
        {
            return new ServerSettings
            {
                MaxDatabaseFields = MaxDatabaseFields,
                RespNumStart = RespNumStart,
                AdminModuleURL = AdminModuleURL,
                Users = Users.Select(x => x.Clone()).ToArray(),
                SelfHostRemoteStudyPath = SelfHostRemoteStudyPath,
                BrasatecHostRemoteStudyPath = BrasatecHostRemoteStudyPath,
                SelfHostSelectedAccount = SelfHostSelectedAccount,
                BrasatecHostSelectedAccount = BrasatecHostSelectedAccount,
            };
        }
        /// <summary>
        /// Forwards the non-generic interface call to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IPersistsProjectData Implementation

        /// <summary>
        /// The version check runs before the switch, so an unknown version first goes through
        /// ShouldConvert and is then rejected. Each case only builds a delegate, and nothing after
        /// the version line is read until read() runs at the end.
        /// </summary>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = studyFile.Stream.ReadLineInt32();

            // If the version is not current, and we're not converting, abort.
            if (fileVersion != CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
                throw new ProjectConversionCanceledException();

            // The switch below assigns this reader for the file's version; it runs once, after the
            // switch.
            Action read;
            switch (fileVersion)
            {
                case 8:
                    read = () =>
                    {
                        // A null dictionary leaves every property at its current value.
                        var settings = studyFile.Stream.ReadSettingsDictionary();
                        if (settings != null)
                        {
                            // A missing key falls back to the given default; for example, a file
                            // with no MaxDatabaseFields entry yields 100.
                            MaxDatabaseFields = settings.GetValueAsType("MaxDatabaseFields", 100);
                            RespNumStart = settings.GetValueAsType("RespNumStart", String.Empty);

                            AdminModuleURL = settings.GetValueAsType("AdminModuleURL", String.Empty);

                            // The key lookup or the JSON parse may throw; the empty catch swallows
                            // any exception and leaves Users unchanged, which on a fresh instance
                            // is the constructor's single admin.
                            try
                            {
                                Users = JsonConvert.DeserializeObject<AdminModuleCredentials[]>(settings["Users"]);
                            }
                            catch { }

                            SelfHostRemoteStudyPath = settings.GetValueAsType("SelfHostRemoteStudyPath", String.Empty);
                            SelfHostSelectedAccount = settings.GetValueAsType("SelfHostSelectedAccount", String.Empty);
                            BrasatecHostRemoteStudyPath = settings.GetValueAsType("BrasatecHostRemoteStudyPath", String.Empty);
                            BrasatecHostSelectedAccount = settings.GetValueAsType("BrasatecHostSelectedAccount", String.Empty);
                        }
                    };
                    break;
                case 7:
                    read = () =>
                    {
                        var settings = studyFile.Stream.ReadSettingsDictionary();
                        if (settings != null)
                        {                            
                            // Version 7 treats a present but empty value as missing, so
                            // MaxDatabaseFields = "" becomes 100 without reaching GetValueAsType.
                            if (settings.TryGetValue("MaxDatabaseFields", out var value) && !String.IsNullOrEmpty(value))
                                MaxDatabaseFields = settings.GetValueAsType("MaxDatabaseFields", 100);
                            else MaxDatabaseFields = 100;
                            // Version 7 has no AdminModuleURL key, so that property keeps its
                            // current value.
                            RespNumStart = settings.GetValueAsType("RespNumStart", String.Empty);

                            try
                            {
                                Users = JsonConvert.DeserializeObject<AdminModuleCredentials[]>(settings["Users"]);
                            }
                            catch { }

                            SelfHostRemoteStudyPath = settings.GetValueAsType("SelfHostRemoteStudyPath", String.Empty);
                            SelfHostSelectedAccount = settings.GetValueAsType("SelfHostSelectedAccount", String.Empty);
                            BrasatecHostRemoteStudyPath = settings.GetValueAsType("BrasatecHostRemoteStudyPath", String.Empty);
                            BrasatecHostSelectedAccount = settings.GetValueAsType("BrasatecHostSelectedAccount", String.Empty);
                        }
                    };
                    break;
                case 6:
                    read = () =>
                    {
                        // Versions 1 to 6 are positional: every ReadLine, ignored or not, must
                        // stay in place, or each later field shifts by one line. Version 6 reads
                        // nine lines after the version number.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        // If 'admin' is missing from Users, the load stops with a plain Exception;
                        // a fresh instance always has it from the constructor.
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();
                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        SelfHostSelectedAccount = studyFile.Stream.ReadLine();
                        BrasatecHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        BrasatecHostSelectedAccount = studyFile.Stream.ReadLine();

                        // A non-numeric line leaves MaxDatabaseFields at its current value, which
                        // is 100 on a fresh instance.
                        if (Int32.TryParse(studyFile.Stream.ReadLine(), out int maxDatabaseFields))
                            MaxDatabaseFields = maxDatabaseFields;

                        RespNumStart = studyFile.Stream.ReadLine();
                    };
                    break;
                case 5:
                    read = () =>
                    {
                        // Version 5 matches version 6 except for one extra ignored line before
                        // RespNumStart, giving ten lines in all.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();
                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        SelfHostSelectedAccount = studyFile.Stream.ReadLine();
                        BrasatecHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        BrasatecHostSelectedAccount = studyFile.Stream.ReadLine();

                        if (Int32.TryParse(studyFile.Stream.ReadLine(), out int maxDatabaseFields))
                            MaxDatabaseFields = maxDatabaseFields;

                        // Only the version 5 and version 4 layouts have this extra line before
                        // RespNumStart.
                        studyFile.Stream.ReadLine();

                        RespNumStart = studyFile.Stream.ReadLine();
                    };
                    break;
                case 4:
                    read = () =>
                    {
                        // Version 4 differs from version 5 only by ignoring two lines after the
                        // password instead of one, giving eleven lines in all.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();

                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        SelfHostSelectedAccount = studyFile.Stream.ReadLine();
                        BrasatecHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        BrasatecHostSelectedAccount = studyFile.Stream.ReadLine();

                        if (Int32.TryParse(studyFile.Stream.ReadLine(), out int maxDatabaseFields))
                            MaxDatabaseFields = maxDatabaseFields;

                        studyFile.Stream.ReadLine();

                        RespNumStart = studyFile.Stream.ReadLine();
                    };
                    break;
                case 3:
                    read = () =>
                    {
                        // Version 3 uses the version 4 layout but stops after the two paths and
                        // account names, eight lines in all, so MaxDatabaseFields and RespNumStart
                        // keep their current values.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();

                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        SelfHostSelectedAccount = studyFile.Stream.ReadLine();
                        BrasatecHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        BrasatecHostSelectedAccount = studyFile.Stream.ReadLine();
                    };
                    break;
                case 2:
                    read = () =>
                    {
                        // Version 2 stops after the self-host path and account name, reading six
                        // lines in all.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();
                        studyFile.Stream.ReadLine();

                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        SelfHostSelectedAccount = studyFile.Stream.ReadLine();
                        // Version 2 has a single remote path, which is copied to the hosted path.
                        // BrasatecHostSelectedAccount stays empty.
                        BrasatecHostRemoteStudyPath = SelfHostRemoteStudyPath;
                    };
                    break;
                case 1:
                    read = () =>
                    {

                        // Version 1 reads ten lines and then merges the folder paths and FTP
                        // settings they name into the saved remote account list.
                        studyFile.Stream.ReadLine();
                        var adminPassword = studyFile.Stream.ReadLine();
                        var defaultAdminUserIndex = Users.IndexOf(x => x.UserName == DefaultAdminUserName);
                        if (defaultAdminUserIndex == -1)
                            throw new Exception("The admin user credentials could not be found.");
                        Users[defaultAdminUserIndex].Password = adminPassword;

                        studyFile.Stream.ReadLine();

                        // Database Settings
                        var currentAdminFolder = studyFile.Stream.ReadLine();
                        var currentCgiBin = studyFile.Stream.ReadLine();
                        var currentGraphicsFolder = studyFile.Stream.ReadLine();

                        studyFile.Stream.ReadLine();

                        // AutoUpload settings

                        // Potentially upload to MULTIPLE locations
                        SelfHostRemoteStudyPath = studyFile.Stream.ReadLine();
                        BrasatecHostRemoteStudyPath = SelfHostRemoteStudyPath;

                        // These are names of an FTP account and a database account; each is looked
                        // up below by exact Name match, and -1 means it was not found.
                        String selectedFTPConfig = studyFile.Stream.ReadLine();
                        String selectedDBConfig = studyFile.Stream.ReadLine();

                        // Load all our remote accounts which we will merge with these settings
                        var listOfAccounts = new AutoUpload.AutoUpload.RemoteAccountList(null);
                        // Reading a version 1 study file therefore also loads the account list and
                        // saves it again further down.
                        listOfAccounts.Load();

                        var ftpIndex = listOfAccounts.IndexOf(ra => ra.Name == selectedFTPConfig);
                        var dbIndex = listOfAccounts.IndexOf(ra => ra.Name == selectedDBConfig);

                        // When both names are found, the database account takes the three folder
                        // paths and a clone of the FTP account's settings, and the separate FTP
                        // entry is removed. For example, with FTP 'A' at index 0 and DB 'B' at
                        // index 1, B gets the paths and A's FTP clone, SelfHostSelectedAccount
                        // becomes 'B', and A is removed.
                        if (ftpIndex != -1 && dbIndex != -1)
                        {

                            // FTP and database - update FTP and database - remove ftp from collection
                            listOfAccounts[dbIndex].AdminPath = currentAdminFolder;
                            listOfAccounts[dbIndex].CgiBinPath = currentCgiBin;
                            listOfAccounts[dbIndex].GraphicsPath = currentGraphicsFolder;
                            listOfAccounts[dbIndex].FTP = listOfAccounts[ftpIndex].FTP.Clone();
                            SelfHostSelectedAccount = listOfAccounts[dbIndex].Name;
                            // The removal comes last because dbIndex is no longer used after it;
                            // removing earlier could shift the database account to another index.
                            listOfAccounts.RemoveAt(ftpIndex);
                        }
                        else if (dbIndex != -1)
                        {
                            // DB but no FTP - update database
                            listOfAccounts[dbIndex].AdminPath = currentAdminFolder;
                            listOfAccounts[dbIndex].CgiBinPath = currentCgiBin;
                            listOfAccounts[dbIndex].GraphicsPath = currentGraphicsFolder;
                            SelfHostSelectedAccount = listOfAccounts[dbIndex].Name;
                        }
                        else if (ftpIndex != -1)
                        {
                            // FTP but no DB - update FTP
                            listOfAccounts[ftpIndex].AdminPath = currentAdminFolder;
                            listOfAccounts[ftpIndex].CgiBinPath = currentCgiBin;
                            listOfAccounts[ftpIndex].GraphicsPath = currentGraphicsFolder;
                            SelfHostSelectedAccount = listOfAccounts[ftpIndex].Name;
                        }
                        // Else neither - don't update existing accounts
                        listOfAccounts.Save();
                    };
                    break;
                default:
                    // This is reached for any version other than 1 to 8, and it receives the
                    // stream's current Line value.
                    throw new InvalidFileVersionException(studyFile.Stream.Line);
            }

            // Any exception from the reader propagates to the caller, and properties assigned
            // before the failure keep their new values.
            read();
        }
        /// <summary>
        /// Save always writes the version 8 layout, so an older file converted by Load becomes
        /// version 8 on the next save. Null strings are stored as empty, and Users is stored as the
        /// JSON that the version 8 reader parses.
        /// </summary>
        public void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);

            Dictionary<string, string> Settings = new Dictionary<string, string>()
            {
                ["MaxDatabaseFields"] = MaxDatabaseFields.ToString(),
                ["RespNumStart"] = RespNumStart ?? String.Empty,
                ["AdminModuleURL"] = AdminModuleURL ?? String.Empty,
                ["Users"] = JsonConvert.SerializeObject(Users),
                ["SelfHostRemoteStudyPath"] = SelfHostRemoteStudyPath ?? String.Empty,
                ["BrasatecHostRemoteStudyPath"] = BrasatecHostRemoteStudyPath ?? String.Empty,
                ["SelfHostSelectedAccount"] = SelfHostSelectedAccount ?? String.Empty,
                ["BrasatecHostSelectedAccount"] = BrasatecHostSelectedAccount ?? String.Empty,
            };

            studyFile.Stream.WriteSettingsDictionary(Settings);
        }

        public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] args)
        {
            // Every check below runs and adds to this list without stopping early, so one call can
            // report several errors.
            var result = new ErrorQueryList();

            // Names are compared with StringEqualityComparer(true), and one error covers any
            // number of duplicates; for example, admin, bob and bob give 2 distinct names against
            // 3 users.
            var distinctUserNames = Users.Select(x => x.UserName).Distinct(new StringEqualityComparer(true));
            if (Users.Length > distinctUserNames.Count())
                result.Add(new ErrorQueryInfo(ErrorQueryType.Error, "All Admin Module user names must be unique."));
            // Null, empty and whitespace-only names all count here, and a single error covers them
            // all.
            if (Users.Any(x => String.IsNullOrWhiteSpace(x.UserName)))
                result.Add(new ErrorQueryInfo(ErrorQueryType.Error, "Blank Admin Module user names are not allowed."));

            foreach (var user in Users)
            {
                // Each user whose password fails compliance adds its own error, prefixed with the
                // user name and carrying the compliance message.
                OperationResult or = PasswordGenerator.CheckCompliance(user.Password, "password", 15, true, true);

                if (or.Status == OperationResultStatus.Failed)
                    result.Add(new ErrorQueryInfo(ErrorQueryType.Error, "Admin Module user '" + user.UserName + "': " + or.Message));
            }

            // An empty Users array passes the checks above but fails this one, so it still
            // produces an error.
            if (!Users.Any(x => x.FullAccess))
            {
                result.Add(new ErrorQueryInfo(ErrorQueryType.Error, "At least one Admin Module user needs to have full access."));
            }
                

            return result;
        }

        #endregion
    }
}
