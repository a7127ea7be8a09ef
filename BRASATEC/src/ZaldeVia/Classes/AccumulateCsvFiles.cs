/*
 * Reads CSV survey data and, when asked, first fetches that data from a remote admin module over
 * HTTP form posts. PrepAccumulate checks the server's version and then either saves one downloaded
 * file, or downloads each data table plus a list file and merges them through a temporary SQLite
 * database into one combined CSV in the temp folder. Either path leaves its output paths in
 * Parent.FileNames, reports to Parent.Progress and stops when Parent.CancellationToken is
 * cancelled. Open then wraps a chosen file in a CSV reader, which GetFieldHeaders, the enumerator
 * and Progress all depend on, so Open must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Licensing;
using System.Data.SQLite;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using System.Linq;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.ZaldeVia.Classes {

    /// <summary>
    /// Every HTTP helper reads Parent for progress and cancellation, so Parent must be set before
    /// PrepAccumulate runs with DownloadFromServer true.
    /// </summary>
    internal class AccumulateCsvFiles : IAccumulate {

        /// <summary>
        /// Set by Open and cleared by Dispose; until Open runs, GetFieldHeaders and enumeration
        /// have no reader to use.
        /// </summary>
        protected CsvStreamReader CsvReader;
        /// <summary>
        /// The reader created in Open; the position of its underlying stream is what Progress
        /// measures.
        /// </summary>
        protected StreamReader LocalStream;
        protected ILighthouseProject LighthouseProject { get; }

        public AccumulateCsvFiles(ILighthouseProject lighthouseProject) {
            // The project is required because the download path reads its server settings, label
            // and time zone.
            this.LighthouseProject = lighthouseProject ?? throw new ArgumentNullException(nameof(lighthouseProject));
        }

        #region IAccumulate Members

        public AccumulateBase Parent { get; set; }

        public virtual string AccumulateFeature {
            get {
                return "Accumulate CSV Files";
            }//get
        }//AccumulateFeature

        /// <summary>
        /// When false, PrepAccumulate returns true without doing anything and CleanUpAccumulate
        /// deletes nothing.
        /// </summary>
        public bool DownloadFromServer { get; set; } = false;

        /// <summary>
        /// Either the admin script itself (a path containing admin.pl or admin.exe) or a page whose
        /// meta refresh leads to it.
        /// </summary>
        public string AdminModuleUrl { get; set; }

        public int Progress {
            get {
                // Percentage of the file's bytes consumed so far; for example, position 250 of a
                // 1000-byte file gives 25.
                return (int)((double)LocalStream.BaseStream.Position / (double)LocalStream.BaseStream.Length * 100.0);
            }//get
        }//Progress

        public virtual bool PrepAccumulate() {
            // Only the download path does work here; a plain local file needs no preparation.
            if (DownloadFromServer) {
                AdminModuleCredentials oCreds = LighthouseProject.ServerSettings.AdminUser;
                // Study label and credentials are URL-escaped here; HandleDownload,
                // DownloadSingleFile and BatchDownload later overwrite hid_api and add table_name
                // in this same dictionary.
                Dictionary<string, string> oPostData = new Dictionary<string, string>() {
                    { "hid_api", "get_version" },
                    { "studyname", Uri.EscapeDataString(LighthouseProject.GetProjectLabel()) },
                    { "username", Uri.EscapeDataString(oCreds.UserName) },
                    { "password", Uri.EscapeDataString(oCreds.Password) }
                };
                HttpWebRequest req;
                try {
                    // WebRequest.Create returns a different request type for non-HTTP schemes such
                    // as ftp, so the cast fails and becomes this message.
                    req = (HttpWebRequest)WebRequest.Create(AdminModuleUrl);
                }
                catch (InvalidCastException) {
                    throw new Exception("Not a valid URL"); 
                }
                string strNextUrl;
                // A URL without admin.pl or admin.exe is treated as a page that redirects to the
                // admin script, so it is fetched first to find the real script.
                if (!Regex.IsMatch(AdminModuleUrl, @"admin\.(?>pl|exe)")) {
                    req.AllowAutoRedirect = true;
                    req.Proxy = WebRequest.DefaultWebProxy;
                    req.KeepAlive = false;
                    req.Method = "GET";
                    HttpWebResponse res = GetResponse(req);
                    if(res == null)
                        return false;
                    string strResponse;
                    using(StreamReader sr = new StreamReader(res.GetResponseStream())) {
                        strResponse = sr.ReadToEnd();
                    }
                    res.Close();
                    // Group 1 is the script path before any query, group 3 is the study name taken
                    // from studyname or hid_studyname in the refresh URL.
                    Match m = Regex.Match(strResponse, @"http-equiv=""refresh"" content=""0;url=([^?]+).*?(hid_)?studyname=([^&""]+).*?""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if(!m.Success)
                        throw new Exception("Unable to find cgi-bin path for admin module");
                    // The greedy group keeps everything before the last slash, so the script path
                    // is resolved against the directory of the given URL.
                    Regex rePath = new Regex("(.*)/.*$");
                    Match mPath = rePath.Match(AdminModuleUrl);
                    strNextUrl = mPath.Groups[1].Value + "/" + m.Groups[1].Value;
                    // The name found in the page replaces the project label sent as studyname.
                    oPostData["studyname"] = Uri.EscapeDataString(m.Groups[3].Value);
                    // The refresh led to the survey's entry script rather than the admin script,
                    // which cannot answer the API requests.
                    if (strNextUrl.EndsWith("ciwweb.pl") || strNextUrl.EndsWith("ciwweb.exe"))
                        throw new Exception("Please change the link to point to the admin module and not the first page of the study.");
                } else {
                    Uri oAdminUri = new Uri(AdminModuleUrl);
                    // The query is dropped from the post target; its pairs are sent in the form
                    // body instead.
                    strNextUrl = new Uri(AdminModuleUrl).GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped) + oAdminUri.AbsolutePath;
                    if (oAdminUri.Query.Length > 0) {
                        // Each pair must contain '='; values are copied as they appear, still
                        // URL-encoded, and override same-named entries. For example,
                        // ?hid_studyname=abc&x=1 adds hid_studyname=abc and x=1.
                        foreach (string strPairs in oAdminUri.Query.Substring(1).Split('&')) {
                            string[] strParts = strPairs.Split('=');
                            oPostData[strParts[0]] = strParts[1];
                        }
                        // The study name given in the URL takes the place of the project label.
                        if (oPostData.ContainsKey("hid_studyname")) {
                            oPostData["studyname"] = oPostData["hid_studyname"];
                            oPostData.Remove("hid_studyname");
                        }
                    }
                }
                // The first post asks for the server version (hid_api get_version).
                req = (HttpWebRequest)WebRequest.Create(strNextUrl);
                if(!PostRequest(req, oPostData))
                    return false;
                HttpWebResponse response = GetResponse(req);
                if(response == null)
                    return false;
                string strData;
                using (StreamReader sr = new StreamReader(response.GetResponseStream())) {
                    strData = sr.ReadToEnd();
                }
                // An HTML page instead of JSON means the server could not answer the version
                // request.
                if (response.ContentType == "text/html") {
                    if (strData.Contains("Sawtooth Error #")) {
                        // Strips the markup and the server's standard advice text so only its
                        // error number and message remain in the thrown text.
                        string t = Regex.Replace(strData.StripHtml(true), @"\<![^>]+\>", "");
                        t = Regex.Replace(t, @"\s*Please check the error log for details\.\s+Please try to refresh your browser or try to backup and submit again\.\s+If the error continues please contact the survey administrator\.\s*(?:If you are starting the survey, please check the survey link and try again\.)?", "");
                        t = Regex.Replace(t, @"Sawtooth Error (?!# \d+)", "");
                        t = "The remote study data cannot be downloaded because its version is incompatible with the current version.\n\nThe server returned the following error:\n\n" + t;
                        throw new Exception(t);
                    } else {
                        throw new Exception("The remote study data cannot be downloaded because its version is incompatible with the current version.\n\nIf you are receiving this message in error, please contact Northwind Research for further assistance.");
                    }
                }

                // Should be JSON data by this point
                JObject remoteStudy = JObject.Parse(strData);
                // The JSON must carry a true result flag; otherwise its error field, when present,
                // is appended to the message.
                if (!(bool)remoteStudy["result"]) {
                    string errorMsg = "The remote study data returned an invalid response. Please contact Northwind Research for further assistance.";
                    if (remoteStudy.TryGetValue("error", out var jTokenError)) {
                        errorMsg += $" Message: {jTokenError}";
                    }
                    throw new Exception(errorMsg);
                }

                // Example: a server version of 9.0.2 against a local 9.1.0 gives cmp > 0 and takes
                // the per-table path; an equal version gives cmp 0 and downloads one file.
                Version ocVersionValue = Version.Parse((string)remoteStudy["version"]);
                Version ocTestValue = LighthouseApplicationSingleton.Instance.Version;
                int cmp = ocTestValue.CompareTo(ocVersionValue);
                // The local version is newer; only a server at major 9 minor 0 uses the per-table
                // protocol, any other older server falls through to the single download.
                if (cmp > 0) {
                    // Admin Module is older than Lighthouse Studio
                    if (ocVersionValue.Major == 9 && ocVersionValue.Minor == 0) {
                        // Returns whatever the per-table path returns, which can itself fall back
                        // to a single download.
                        return HandleDownload(oPostData, strNextUrl);
                    }
                } else if(cmp < 0) {
                    // Admin Module is newer than Lighthouse Studio
                    throw new Exception($"The remote study data cannot be downloaded because its version ({ocVersionValue}) is newer than this version ({ocTestValue})."
                        + $"\n\nThe software needs to be upgraded to at least version ({ocVersionValue}) in order to be downloaded.");
                }
                // Reached for equal versions and for older servers other than 9.0.
                return DownloadSingleFile(oPostData, strNextUrl);
            }//if DownloadFromServer
            // Nothing to download, so preparation succeeds at once.
            return true;
        }//PrepAccumulate

        /// <summary>
        /// Asks the server how many data tables exist and builds names data1 through dataN, e.g. 3
        /// tables give data1, data2, data3.
        /// </summary>
        private bool HandleDownload(Dictionary<string, string> oPostData, string strNextUrl) {
            oPostData["hid_api"] = "get_num_data_tables";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strNextUrl);
            if (!PostRequest(req, oPostData))
                return false;
            HttpWebResponse oResponse = GetResponse(req);
            if (oResponse == null)
                return false;
            string strData;
            List<string> downloadLinks = new List<string>();
            using (Stream stream = oResponse.GetResponseStream()) {
                using (StreamReader sr = new StreamReader(stream)) {
                    strData = sr.ReadToEnd();
                    JObject jo = JObject.Parse(strData);
                    if ((bool)jo["result"]) {
                        // A count of zero leaves the list empty, which the check after the
                        // response reports as an unknown response.
                        int num_tables = (int)jo["num_data_tables"];
                        for (int i = 1; i <= num_tables; ++i) {
                            downloadLinks.Add("data" + i.ToString());
                        }
                    } else {
                        throw new Exception("Unable to download from the admin module:\r\n" + jo["error"]);
                    }
                }
            }//using
            oResponse.Close();
            if(downloadLinks.Count == 0)
                throw new Exception("Unable to download from the admin module because it returned an unknown response:\r\n" + strData);
            // Fewer than three tables, or the MachineFloatingDevelopment licensing mode, use the
            // single-file download instead of per-table merging.
            if (downloadLinks.Count < 3 || LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == LicenseManager.LicensingMode.MachineFloatingDevelopment) {
                return DownloadSingleFile(oPostData, strNextUrl);
            } else {
                // The list file is appended last because BatchDownload treats the final downloaded
                // file as that list.
                downloadLinks.Add("clists");
                return BatchDownload(downloadLinks, oPostData, strNextUrl);
            }
        }

        /// <summary>
        /// Requests the whole study as one file and stores it in the temp folder under the name the
        /// server sends.
        /// </summary>
        private bool DownloadSingleFile(Dictionary<string, string> oPostData, string strNextUrl) {
            oPostData["hid_api"] = "download_all";
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strNextUrl);
            if (!PostRequest(req, oPostData))
                return false;

            HttpWebResponse oResponse = GetResponse(req);
            if (oResponse == null)
                return false;

            // A response of any other content type returns true without changing Parent.FileNames.
            if (oResponse.ContentType.Contains("application/octet-stream")) {
                // Takes the quoted name from Content-Disposition, e.g. attachment;
                // filename="data.csv" gives data.csv.
                string downloadedFile = Regex.Match(oResponse.GetResponseHeader("Content-Disposition"), "filename=[\"'](.*?)[\"']", RegexOptions.IgnoreCase).Groups[1].Value;

                Parent.Progress?.Report(Double.NaN, "Downloading " + downloadedFile);

                downloadedFile = GetDownloadPath(downloadedFile);
                DownloadFile(oResponse, downloadedFile);

                // A cancelled download can leave a partial file, so it is removed and the caller
                // gets false.
                if (Parent.CancellationToken.IsCancellationRequested) {
                    File.Delete(downloadedFile);
                    return false;
                }
                // The downloaded file becomes the only input file for the later reading stage.
                Parent.FileNames = new string[] {downloadedFile};
            }

            return true;
        }

        /// <summary>
        /// Downloads each named table, splits off the final list file into per-respondent values,
        /// stores every table in a temporary SQLite database, and writes one joined CSV whose rows
        /// are the first table's respondents.
        /// </summary>
        private bool BatchDownload(List<string> downloadLinks, Dictionary<string, string> oPostData, string strNextUrl) {
            // The project's time zone is used to format start and end timestamps in the combined
            // file.
            var tzId = LighthouseProject.FormatSettings.TimeZoneId;
            oPostData["hid_api"] = "download_db_table";
            var downloadedFiles = new List<string>();
            for (int j = 0; j < downloadLinks.Count; ++j) {
                if (Parent.CancellationToken.IsCancellationRequested)
                    return false;
                string tbl = downloadLinks[j];

                // Progress counts tables started; for 4 links, the first request reports 25
                // percent.
                Parent.Progress?.Report(NumericHelpers.ToPercentage(j + 1, downloadLinks.Count));
                
                // Each loop pass reuses the shared post data, changing only the table name.
                oPostData["table_name"] = tbl;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strNextUrl);
                if (!PostRequest(req, oPostData))
                    return false;

                HttpWebResponse oResponse = GetResponse(req);
                if (oResponse == null)
                    return false;

                // Any content type other than octet-stream or JSON is skipped without adding a
                // file.
                if (oResponse.ContentType.Contains("application/octet-stream")) {
                    string downloadedFile = Regex.Match(oResponse.GetResponseHeader("Content-Disposition"), "filename=[\"'](.*?)[\"']", RegexOptions.IgnoreCase).Groups[1].Value;

                    Parent.Progress?.Report(Double.NaN, "Downloading " + downloadedFile);

                    downloadedFile = GetDownloadPath(downloadedFile);
                    downloadedFiles.Add(downloadedFile);
                    DownloadFile(oResponse, downloadedFile);

                    if (Parent.CancellationToken.IsCancellationRequested) {
                        // Every file downloaded so far, including the partial one, is deleted;
                        // failures during deletion are ignored.
                        Parallel.ForEach(downloadedFiles, x => {
                            try {
                                File.Delete(x);
                            }
                            catch { }
                        });

                        return false;
                    }
                } else if(oResponse.ContentType.Contains("application/json")) {
                    using(var sr = new StreamReader(oResponse.GetResponseStream())) {
                        string strData = sr.ReadToEnd();
                        var jo = JObject.Parse(strData);
                        throw new Exception((string)jo["error"]);
                    }
                }
            }

            // A second check catches cancellation that arrives after the last table finished.
            if (Parent.CancellationToken.IsCancellationRequested) {
                Parallel.ForEach(downloadedFiles, x => {
                    try {
                        File.Delete(x);
                    } catch { }
                });
                return false;
            }

            // Column names from the list file, sorted case-insensitively; they become the trailing
            // columns of the combined file in this order.
            var pidSet = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
            // Maps a respondent key to column name and value; a later record with the same key and
            // column overwrites the earlier value.
            var recentLines = new SortedDictionary<string, Dictionary<string, string>>();
            using (var csv = new CsvFileReader(downloadedFiles.Last(), false)) {
                // Each list record is read as key, column name, value in its first three fields.
                string[] clistLine = csv.ReadRecord();
                while (clistLine != null) {
                    if (!recentLines.TryGetValue(clistLine[0], out var dict)) {
                        dict = new Dictionary<string, string>();
                        recentLines[clistLine[0]] = dict;
                    }
                    dict[clistLine[1]] = clistLine[2];
                    pidSet.Add(clistLine[1]);
                    clistLine = csv.ReadRecord();
                }
            }
            // The list file has been read fully and is removed so that only data tables remain in
            // downloadedFiles.
            File.Delete(downloadedFiles.Last());
            downloadedFiles.RemoveAt(downloadedFiles.Count - 1);

            // The combined output is written to the temp folder under the project label, replacing
            // any file with that name.
            string tempLoc = Path.Combine(Path.GetTempPath(), LighthouseProject.GetProjectLabel() + "_combined_data.csv");
            CsvFileReader[] readers = new CsvFileReader[downloadedFiles.Count];

            var headerIgnoreMap = new Dictionary<int, HashSet<int>>();
            try {
                // A database left by an earlier run is deleted so CREATE TABLE does not fail.
                string tempDb = Path.Combine(Path.GetTempPath(), LighthouseProject.GetProjectLabel() + ".sqlite");
                if (File.Exists(tempDb))
                    File.Delete(tempDb);
                var emptyPidDict = new Dictionary<string, string>();
                using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(tempDb, false)) {
                    sqlite.Open();
                    // Number of output columns each table contributes after ignored columns are
                    // removed; missing-row padding and skipping use these counts.
                    int[] uniqueColumns = new int[downloadedFiles.Count];

                    int totalRows = 0;

                    using (var cmd = sqlite.CreateCommand()) {
                        // All inserts run in one transaction, committed before the rows are read
                        // back.
                        cmd.Transaction = sqlite.BeginTransaction();

                        // Table 1 holds the first file, with status kept separately so the rows
                        // can be sorted by it; the whole record is stored compressed.
                        cmd.CommandText = "CREATE TABLE `1` (sys_RespNum INTEGER PRIMARY KEY, sys_RespStatus INTEGER NOT NULL, data BLOB NOT NULL)";
                        cmd.ExecuteNonQuery();

                        Parent.Progress?.Report(Double.NaN, "Parsing CSV files");
                        using (var combined = File.Open(tempLoc, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                        using (var writer = new StreamWriter(combined, Encoding.UTF8)) {
                            var clientHeaders = new Dictionary<string, int>();
                            List<string> headers = null;

                            using (var stream_0 = File.Open(downloadedFiles[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (var _ = new StreamReader(stream_0, Encoding.UTF8, true)) {
                                // The first file defines the leading columns, the respondent
                                // number in column 0 and the order of output rows.
                                using (var primaryReader = new CsvStreamReader(new StreamReader(stream_0, Encoding.UTF8, true), true)) {
                                    headers = new List<string>(primaryReader.ColumnLabels);
                                    // Maps each original column label to its index in a raw
                                    // record; output columns are looked up by name because
                                    // inserted and reordered headers no longer match raw
                                    // positions.
                                    clientHeaders = headers.Select((y, i) => new { key = y, idx = i }).ToDictionary(x => x.key, x => x.idx);
                                    // Adds a formatted time column for each raw timestamp column;
                                    // both insert at 0, so sys_EndTime ends up first until
                                    // ReorderForFriendly puts them in order.
                                    if(primaryReader.ColumnLabels.IndexOf(x => x == "sys_StartTimeStamp") > -1) {
                                        headers.Insert(0, "sys_StartTime");
                                    }
                                    if (primaryReader.ColumnLabels.IndexOf(x => x == "sys_EndTimeStamp") > -1) {
                                        headers.Insert(0, "sys_EndTime");
                                    }
                                    // Inserted and existing system columns are moved into a fixed
                                    // order before the header row is written.
                                    ReorderForFriendly(headers);
                                    var ignoreheaders = MarkOldColumns(headers);
                                    // Count of columns that survive filtering, as used for the
                                    // other tables too.
                                    uniqueColumns[0] = headers.Count - ignoreheaders.Count;

                                    // No line break yet: the other tables' headers and the list
                                    // columns are appended to this header row.
                                    writer.Write(string.Join(",", GetValidValues(headers, ignoreheaders)));
                                    headerIgnoreMap.Add(0, ignoreheaders);
                                    cmd.CommandText = "INSERT INTO `1` VALUES (?, ?, ?)";
                                    cmd.Parameters.Add(null, System.Data.DbType.Int64);
                                    cmd.Parameters.Add(null, System.Data.DbType.Int64);
                                    cmd.Parameters.Add(null, System.Data.DbType.Binary);

                                    // Raw indices of the fields that each row must have as valid
                                    // integers to be stored.
                                    int i_respstatus = primaryReader.ColumnLabels.IndexOf(x => x == "sys_RespStatus");
                                    int i_starttimetick = primaryReader.ColumnLabels.IndexOf(x => x == "sys_StartTimeStamp");
                                    int i_endtimetick = primaryReader.ColumnLabels.IndexOf(x => x == "sys_EndTimeStamp");
                                    var recordData = primaryReader.ReadRecord();
                                    while (recordData != null) {
                                        long l;
                                        // Rows whose respondent number, status, start or end
                                        // timestamp is not an integer are skipped and do not
                                        // appear in the combined file.
                                        if (!long.TryParse(recordData[0], out l)) {
                                            recordData = primaryReader.ReadRecord();
                                            continue;
                                        }
                                        cmd.Parameters[0].Value = l;
                                        if (!long.TryParse(recordData[i_respstatus], out l)) {
                                            recordData = primaryReader.ReadRecord();
                                            continue;
                                        }
                                        cmd.Parameters[1].Value = l;
                                        if (!long.TryParse(recordData[i_starttimetick], out l) || !long.TryParse(recordData[i_endtimetick], out l)) {
                                            recordData = primaryReader.ReadRecord();
                                            continue;
                                        }
                                        // The full raw record is stored, so any column can be
                                        // recovered by its original index later.
                                        cmd.Parameters[2].Value = Compress(recordData);
                                        cmd.ExecuteNonQuery();
                                        ++totalRows;
                                        recordData = primaryReader.ReadRecord();
                                    }
                                }
                            }
                            // The first table counts as one of the downloaded files in the
                            // reported progress.
                            Parent.Progress?.Report(NumericHelpers.ToPercentage(1, downloadedFiles.Count));
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(null, System.Data.DbType.Int64);
                            cmd.Parameters.Add(null, System.Data.DbType.Binary);
                            for (int i = 1; i < downloadedFiles.Count; ++i) {
                                Parent.Progress?.Report(NumericHelpers.ToPercentage(i, downloadedFiles.Count));
                                // Tables 2 and onward hold only the respondent number and the
                                // compressed record; a repeated respondent number within one file
                                // makes the insert fail.
                                cmd.CommandText = "CREATE TABLE `" + (i + 1).ToString() + "` (sys_RespNum INTEGER PRIMARY KEY, data BLOB NOT NULL)";
                                cmd.ExecuteNonQuery();
                                using (var reader = new CsvFileReader(downloadedFiles[i], true)) {
                                    var innerHeaders = new List<string>(reader.ColumnLabels);
                                    var ignores = MarkOldColumns(innerHeaders);
                                    // Column 0 is the respondent number used for the join, so it
                                    // is not repeated in the output.
                                    ignores.Add(0);
                                    headerIgnoreMap.Add(i, ignores);

                                    uniqueColumns[i] = innerHeaders.Count - ignores.Count;
                                    // A table whose columns are all ignored adds nothing to the
                                    // header row and is skipped when rows are written.
                                    if (uniqueColumns[i] > 0) {
                                        writer.Write("," + string.Join(",", GetValidValues(innerHeaders, ignores)));
                                    }
                                    cmd.CommandText = "INSERT INTO `" + (i + 1).ToString() + "` VALUES (?, ?)";
                                    var line = reader.ReadRecord();
                                    while (line != null) {
                                        // Records without an integer respondent number in column 0
                                        // cannot be joined and are dropped.
                                        if (!long.TryParse(line[0], out var respnum)) {
                                            line = reader.ReadRecord();
                                            continue;
                                        }
                                        cmd.Parameters[0].Value = respnum;
                                        cmd.Parameters[1].Value = Compress(line);
                                        cmd.ExecuteNonQuery();
                                        line = reader.ReadRecord();
                                    }
                                }
                            }

                            // Ends the header row; list columns are appended only when the list
                            // file had any records.
                            if (pidSet.Count > 0) {
                                writer.WriteLine("," + string.Join(",", pidSet));
                            } else {
                                // Empty line needed to ensure column auto-detection is working properly
                                writer.WriteLine();
                            }
                            Parent.Progress?.Report(Double.NaN, "Combining CSV Files");

                            // Commit must precede the read-back so the inserted rows are visible
                            // to the reader and the later lookups.
                            cmd.Transaction.Commit();
                            cmd.Parameters.Clear();
                            // Output rows are sorted by status, highest first, then by respondent
                            // number.
                            cmd.CommandText = "SELECT * FROM `1` ORDER BY sys_RespStatus DESC,sys_RespNum";
                            using(var reader = cmd.ExecuteReader()) {
                                int rowsRead = 0;
                                while(reader.Read()) {
                                    // Reports rows written against rows stored; with 200 rows, the
                                    // 50th row reports 25 percent.
                                    Parent.Progress?.Report(NumericHelpers.ToPercentage(rowsRead++, totalRows));

                                    // Primary Start
                                    long respNum = reader.GetInt64(0);
                                    // Restores the raw record as split by Compress, indexed the
                                    // same way as clientHeaders.
                                    string[] primData = Decompress((byte[])reader[2]);
                                    string prefix = "";
                                    var ignoreIndices = headerIgnoreMap[0];
                                    // Walks the output headers, not the raw record, so inserted
                                    // time columns and reordering are written in header order.
                                    for (int i = 0; i < headers.Count; ++i) {
                                        if (ignoreIndices.Contains(i))
                                            continue;
                                        // The separator is written before the value, so a value
                                        // skipped by continue still leaves an empty field and the
                                        // column count stays fixed.
                                        writer.Write(prefix);
                                        prefix = ",";
                                        var header = headers[i];
                                        switch (header) {
                                            case "sys_StartTime": {
                                                    // A timestamp that is not an int leaves the field
                                                    // empty; a valid one is formatted in the project's
                                                    // time zone.
                                                    var strTimestamp = primData[clientHeaders["sys_StartTimeStamp"]];
                                                    if (strTimestamp == null)
                                                        continue;
                                                    if (!int.TryParse(strTimestamp, out var timestamp))
                                                        continue;
                                                    var output = DateTimeExtensions.FormatTime(timestamp, tzId);
                                                    writer.Write(EscapeCsvString(output));
                                                    continue;
                                                }
                                            case "sys_EndTime": {
                                                    var strTimestamp = primData[clientHeaders["sys_EndTimeStamp"]];
                                                    if (strTimestamp == null)
                                                        continue;
                                                    if (!int.TryParse(strTimestamp, out var timestamp))
                                                        continue;
                                                    var output = DateTimeExtensions.FormatTime(timestamp, tzId);
                                                    writer.Write(EscapeCsvString(output));
                                                    continue;
                                                }
                                            case "sys_ElapsedTime":
                                            case "sys_SumPageTimes": {
                                                    // Elapsed and summed page times are written as
                                                    // formatted intervals when they parse as int, else
                                                    // left empty.
                                                    var strTime = primData[clientHeaders[headers[i]]];
                                                    if (strTime == null)
                                                        continue;
                                                    if (!int.TryParse(strTime, out var time))
                                                        continue;
                                                    var output = DateTimeExtensions.FormatIntervalTime(time);
                                                    writer.Write(EscapeCsvString(output));
                                                    continue;
                                                }
                                            default: {
                                                    // Other columns copy the raw value under their
                                                    // original label, quoted when needed.
                                                    var val = primData[clientHeaders[headers[i]]];
                                                    if (val == null)
                                                        continue;
                                                    writer.Write(EscapeCsvString(val));
                                                    continue;
                                                }
                                        }
                                    }
                                    // Kept before the loop below reuses primData for the other
                                    // tables' records; it is the key looked up in the list data.
                                    string pid = primData[0];
                                    // Primary End

                                    using (var cmd2 = sqlite.CreateCommand()) {
                                        cmd2.Parameters.AddWithValue(null, respNum);
                                        for (int i = 1; i < downloadedFiles.Count; ++i) {
                                            // Tables with no surviving columns wrote no header, so
                                            // they write nothing here either.
                                            if (uniqueColumns[i] == 0)
                                                continue;
                                            ignoreIndices = headerIgnoreMap[i];
                                            cmd2.CommandText = "SELECT data FROM `" + (i + 1).ToString() + "` WHERE sys_RespNum=?";
                                            using (var reader2 = cmd2.ExecuteReader()) {
                                                if (reader2.Read()) {
                                                    primData = Decompress((byte[])reader2[0]);
                                                    // Values from a matching row in this table are
                                                    // filtered by the same ignore set as its header,
                                                    // keeping columns aligned.
                                                    writer.Write("," + string.Join(",", GetValidValues(primData, ignoreIndices).Select(x => EscapeCsvString(x))));
                                                } else {
                                                    // No matching row: one comma per column writes that
                                                    // many empty fields, e.g. 3 columns give ",,," in
                                                    // place of ",a,b,c".
                                                    writer.Write(new string(',', uniqueColumns[i]));
                                                }
                                            }
                                        }
                                    }
                                    
                                    // A respondent without list entries gets an empty dictionary,
                                    // so every list column is written empty.
                                    if (!recentLines.TryGetValue(pid, out var pidDict)) {
                                        pidDict = emptyPidDict;
                                    }
                                    foreach (var pidHeader in pidSet) {
                                        if (pidDict.TryGetValue(pidHeader, out var pidResult)) {
                                            writer.Write("," + EscapeCsvString(pidResult));
                                        } else {
                                            writer.Write(",");
                                        }
                                    }

                                    // Ends the row after the first table's columns, the other
                                    // tables' columns and the list columns.
                                    writer.WriteLine();
                                }
                            }
                        }
                    }
                }
                // The temporary database is removed only after the combined file is fully written
                // and the connection is closed.
                File.Delete(tempDb);
            } finally {
                // The array has one slot per remaining downloaded file, so this deletes each
                // downloaded data file even when merging throws.
                Parallel.For(0, readers.Length, i => {
                    readers[i]?.Dispose();
                    File.Delete(downloadedFiles[i]);
                });
            }

            // The combined file replaces the downloaded files as the only input to read.
            Parent.FileNames = new string[] { tempLoc };
            return true;
        }

        /// <summary>
        /// Drops the columns at the ignored indices and turns any run of line breaks into one
        /// space, e.g. "a\r\n\nb" becomes "a b".
        /// </summary>
        protected static IEnumerable<string> GetValidValues(IEnumerable<string> headers, HashSet<int> ignoreIndices) {
            return headers.Where((t, i) => !ignoreIndices.Contains(i)).Select(s => Regex.Replace(s, @"(?:\r\n|\n)+", " "));
        }
        /// <summary>
        /// Finds header names such as _OLD2_Q5, i.e. starting with _OLD, digits and an underscore;
        /// these columns are left out of the combined file.
        /// </summary>
        protected static HashSet<int> MarkOldColumns(List<string> headers) {
            var ignores = new HashSet<int>();
            for (var i = 0; i < headers.Count; i++) {
                if (Regex.IsMatch(headers[i], @"^_OLD\d+_")) {
                    ignores.Add(i);
                }
            }

            return ignores;
        }

        /// <summary>
        /// Inverse of Compress: inflates the bytes and splits the UTF-8 text on '\0' to get the
        /// fields back.
        /// </summary>
        private static string[] Decompress(byte[] data) {
            using (var input = new MemoryStream(data))
            using (var output = new MemoryStream()) {
                using (var unzip = new DeflateStream(input, CompressionMode.Decompress, true)) {
                    unzip.CopyTo(output);
                }
                return Encoding.UTF8.GetString(output.ToArray()).Split('\0');
            }
        }

        /// <summary>
        /// Joins fields with '\0' and deflates them; the round trip gives the same fields only if
        /// no field contains '\0'.
        /// </summary>
        private static byte[] Compress(string[] row) {
            using (var input = new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\0", row))))
            using (var output = new MemoryStream()) {
                using (var zip = new DeflateStream(output, CompressionMode.Compress, true)) {
                    input.CopyTo(zip);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Keeps only the final name part of the server-supplied name and places it in the temp
        /// folder, e.g. ../x/data1.csv becomes data1.csv.
        /// </summary>
        private static string GetDownloadPath(string fileName) {
            string name = Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(name) || name == "." || name == "..")
                throw new Exception("The admin module returned an invalid file name: " + fileName);
            return Path.Combine(Path.GetTempPath(), name);
        }

        /// <summary>
        /// Copies the response body to the file in 512-byte reads, reporting the running size in
        /// kilobytes, e.g. 1536 bytes reports 1.
        /// </summary>
        private void DownloadFile(HttpWebResponse oResponse, string downloadedFile) {
            // Create truncates an existing file, so no bytes from a longer earlier file remain
            // after the new data.
            using (FileStream oOutFile = File.Create(downloadedFile)) {
                using (Stream oSourceStream = oResponse.GetResponseStream()) {
                    byte[] buffer = new byte[512];
                    int count;
                    int iBytesRead = 0;
                    do {
                        // The zero-length write and report happen before the end check, so the
                        // final size is always reported.
                        count = oSourceStream.Read(buffer, 0, buffer.Length);
                        oOutFile.Write(buffer, 0, count);
                        iBytesRead += count;
                        Parent.Progress?.Report(Double.NaN, String.Format("Downloading {0} - {1} kbytes", downloadedFile, iBytesRead >> 10));
                        // A read of zero bytes marks the end of the body; cancellation also stops
                        // the loop, leaving a partial file that callers delete.
                        if(count == 0)
                            break;
                    } while (!Parent.CancellationToken.IsCancellationRequested);
                }//using
            }//using
        }

        /// <summary>
        /// Sends the dictionary as a form-encoded POST body; a WebException while writing is shown
        /// to the user and returns false instead of throwing.
        /// </summary>
        private bool PostRequest(HttpWebRequest oRequest, Dictionary<string, string> oPostData) {
            // One connection per server and no keep-alive for each request these methods make.
            oRequest.ServicePoint.ConnectionLimit = 1;
            oRequest.KeepAlive = false;
            oRequest.AllowAutoRedirect = true;
            oRequest.Proxy = WebRequest.DefaultWebProxy;
            oRequest.Method = "POST";
            oRequest.ContentType = "application/x-www-form-urlencoded";

            byte[] poData = oPostData.MakePostData();
            oRequest.ContentLength = poData.Length;
            try {
                using (Stream oStream = oRequest.GetRequestStream()) {
                    oStream.Write(poData, 0, poData.Length);
                }
                return true;
            } catch (WebException ex) {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Waits for the response while staying cancellable: returns null on cancellation, throws
        /// on transport errors, non-OK status or an error page, and otherwise hands back the open
        /// response.
        /// </summary>
        private HttpWebResponse GetResponse(HttpWebRequest oRequest) {
            HttpWebResponse oResponse = null;
            Exception oInnerException = null;
            // The callback stores either the response or the exception; the polling loop below
            // reads whichever is set.
            oRequest.BeginGetResponse(x => {
                try {
                    oResponse = (HttpWebResponse)oRequest.EndGetResponse(x);
                } catch (Exception ex) {
                    oInnerException = ex;
                }
            }, null);
            // Checks every 250 ms until the callback finishes or the token is cancelled.
            while (oResponse == null && oInnerException == null && !Parent.CancellationToken.IsCancellationRequested) {
                Thread.Sleep(250);
            }
            if (Parent.CancellationToken.IsCancellationRequested)
                return null;
            if (oInnerException != null)
                throw new Exception(oInnerException.Message);
            // The response can be null here only if the callback set neither value.
            if (oResponse == null)
                return null;
            // Any status other than 200 is closed and turned into an exception with code and
            // description.
            if (oResponse.StatusCode != HttpStatusCode.OK) {
                oResponse.Close();
                throw new Exception(((int)oResponse.StatusCode) + " " + oResponse.StatusDescription);
            }
            // A redirect that ends on a page named like 404.html or 500.htm counts as an error;
            // its body becomes the exception message.
            Match m = Regex.Match(oResponse.ResponseUri.ToString(), @"/(\d{3,3}).html?$", RegexOptions.IgnoreCase);
            if (m.Success && int.Parse(m.Groups[1].Value) >= 400) {
                using (Stream stream = oResponse.GetResponseStream()) {
                    using (StreamReader sr = new StreamReader(stream)) {
                        string errBody = sr.ReadToEnd();
                        oResponse.Close();
                        throw new Exception(m.Groups[1].Value + " " + errBody);
                    }
                }
            }
            return oResponse;
        }

        /// <summary>
        /// Quotes a value containing CR, LF, comma or quote and doubles its quotes, e.g. He said
        /// "hi" becomes "He said ""hi""".
        /// </summary>
        private static string EscapeCsvString(string value) {
            if (value.IndexOfAny(new[] { '\r', '\n', ',', '\"' }) != -1)
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        /// <summary>
        /// Deletes whatever files the download path left in Parent.FileNames, whether one
        /// downloaded file or the combined CSV.
        /// </summary>
        public virtual void CleanUpAccumulate() {
            if (DownloadFromServer) {
                foreach (string strFile in Parent.FileNames)
                    if (File.Exists(strFile))
                        File.Delete(strFile);
            }
        }//CleanUpAccumulate

        /// <summary>
        /// Column labels come from the header row read when Open created the reader.
        /// </summary>
        public virtual string[] GetFieldHeaders() {
            return CsvReader.ColumnLabels;
        }//GetFieldHeaders

        /// <summary>
        /// Yields records lazily until the reader returns null, so records can be enumerated only
        /// once per Open.
        /// </summary>
        public virtual IEnumerator<string[]> GetEnumerator() {
            string[] record = CsvReader.ReadRecord();
            while (record != null) {
                yield return record;
                record = CsvReader.ReadRecord();
            }//while record
        }//GetEnumerator

        /// <summary>
        /// Non-generic enumeration runs the same record loop.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }//GetEnumerator

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only the CSV reader is released; calling Dispose twice is harmless because the field is
        /// nulled.
        /// </summary>
        public virtual void Dispose() {
            if(CsvReader != null) {
                CsvReader.Dispose();
            }
            CsvReader = null;
        }//Dispose

        /// <summary>
        /// Any previous reader is disposed first so another file can be opened on the same object.
        /// </summary>
        public virtual void Open(string strFileName) {
            if (CsvReader != null) {
                CsvReader.Dispose();
            }
            // The file is opened with read-write sharing, so it can be read while another handle
            // also has it open.
            LocalStream = new StreamReader(File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            CsvReader = new CsvStreamReader(LocalStream, true);
        }//Open

        #endregion

        /// <summary>
        /// Does not change which positions system columns occupy; it rewrites their names at those
        /// positions in the listed order.
        /// </summary>
        protected void ReorderForFriendly(List<string> headers) {
            //This routine puts the system variable columns that are present
            //into a fixed order within the positions they already occupy
            var colsToMove = new List<string>() {
                "sys_RespNum",
                "sys_StartTime",
                "sys_EndTime",
                "sys_ElapsedTime",
                "sys_SumPageTimes",
                "sys_StartTimeStamp",
                "sys_EndTimeStamp",
                "sys_DataSource",
                "sys_RespStatus",
                "sys_RespRemoved",
                "sys_DispositionCode",
                "sys_LastQuestion",
                "sys_UserJavaScript",
                "sys_OperatingSystem",
                "sys_Browser",
                "sys_IPAddress",
                "sys_ScreenWidth",
                "sys_UserAgent",
                "sys_ShowPrev",
                "sys_CheckSum",
            };
            
            // Records where each listed column currently sits; -1 marks a column that is absent.
            int[] idx = new int[colsToMove.Count];
            var actualIdx = new List<int>();
            for(int b = 0; b < colsToMove.Count; ++b) {
                idx[b] = headers.IndexOf(colsToMove[b]);
                if(idx[b] != -1)
                    actualIdx.Add(idx[b]);
            }
            // Sorted positions are filled in list order; e.g. sys_EndTime at 0, sys_StartTime at
            // 1, sys_RespNum at 2, Q1 at 3 become sys_RespNum, sys_StartTime, sys_EndTime at 0 to
            // 2, with Q1 left at 3.
            actualIdx.Sort();
            int x = 0;
            for (int b = 0; b < colsToMove.Count; ++b) {
                if(idx[b] != -1)
                    headers[actualIdx[x++]] = colsToMove[b];
            }
        }//ReorderForFriendly
    }//AccumulateCsvFiles
}//namespace
