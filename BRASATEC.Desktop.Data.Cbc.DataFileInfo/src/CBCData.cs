/*
 * Holds the settings for a CBC choice data source and checks them before analysis. The source is
 * one of three layouts: a legacy choice file, a single CSV, or a design CSV paired with a response
 * CSV. Each setter compares the new value with the stored one, marks the object dirty only on a
 * change (raising DirtyChanged), and returns the overall dirty flag. For the legacy and single CSV
 * layouts, the response-type and none-option getters read the file itself, parsing with
 * CurrentCulture as set through ApplicationSettings. Respondents are read in the order
 * OpenDataFile, then ReadNextRespondent as often as needed, then CloseDataFile, all sharing the
 * _dataFile reader. QueryErrors gathers errors and warnings about the files, a clash between the
 * none option and the response type, and the task list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>
    /// Holds the chosen file layout, file paths and response settings, and reports errors before
    /// analysis. The file readers are opened on demand, not at construction.
    /// </summary>
    public class CBCData : IRequireApplicationSettings, ICBCData, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Selects which reader OpenDataFile builds and which filter, summary and getter branch
        /// apply.
        /// </summary>
        public DataFileTypes DataFileType { get; set; }

        /// <summary>
        /// Holds the design file for DualCSV and the single data file for the other layouts.
        /// </summary>
        public string DataFile { get; set; }

        /// <summary>
        /// Read, opened, checked and summarized only when the layout is DualCSV.
        /// </summary>
        public string RespondentFile { get; set; }

        /// <summary>
        /// Passed to the dual CSV reader when it is opened; the other layouts take their response
        /// type from the file.
        /// </summary>
        public CbcChoiceTaskResponseType ResponseType { get; set; }

        /// <summary>
        /// For DualCSV this is the value used when the design has no none column.
        /// </summary>
        public CbcChoiceTaskNoneOption NoneType { get; set; }

        /// <summary>
        /// Serialized view of TaskListInfo; setting it replaces the whole list, and a null value
        /// leaves the list empty.
        /// </summary>
        public CbcChoiceTaskListItem[] TaskInfoList { get { return TaskListInfo.ToArray(); } set { TaskListInfo.Clear(); if (value != null) TaskListInfo.AddRange(value); } }

        /// <summary>
        /// Passed to the CSV readers for parsing. The constructor does not set it, so it stays null
        /// until ApplicationSettings is assigned or Clone copies it.
        /// </summary>
        [XmlIgnore]
        public CultureInfo CurrentCulture { get; set; }

	    /// <summary>
	    /// The open reader: null before OpenDataFile and after CloseDataFile.
	    /// </summary>
	    private ICbcDataFile _dataFile;

        /// <summary>
        /// Skipped by XML serialization, which stores the list through TaskInfoList instead.
        /// </summary>
        [XmlIgnore]
        public ICbcChoiceTaskListItemList TaskListInfo { get; set; } = new CbcChoiceTaskListItemList();

        /// <summary>
        /// The paths start as empty strings, so CheckDataFile reports that no file was specified
        /// rather than that a file is missing.
        /// </summary>
        public CBCData()
        {
            DataFileType = DataFileTypes.LegacyChoice;
            DataFile = string.Empty;
            RespondentFile = string.Empty;
            ResponseType = CbcChoiceTaskResponseType.PerTask;
            NoneType = CbcChoiceTaskNoneOption.NotPresent;
        }

        #region Cloning

        /// <summary>
        /// Task items are rebuilt one by one so edits to the copy's include flags do not reach this
        /// instance; null paths become empty strings.
        /// </summary>
        public CBCData Clone()
        {
            // A new instance starts with IsDirty false, no event handlers and no open reader, so
            // the copy must open its own file before reading respondents.
            return new CBCData
                   {
                       DataFileType = DataFileType,
                       DataFile = DataFile ?? string.Empty,
                       RespondentFile = RespondentFile ?? string.Empty,
                       ResponseType = ResponseType,
                       NoneType = NoneType,
                       TaskInfoList = TaskInfoList.Select(t => new CbcChoiceTaskListItem(t.TaskLabel, t.TaskType, t.IncludeTask)).ToArray(),
                       CurrentCulture = CurrentCulture
                   };
        }

		#endregion

		#region Application Settings

        [XmlIgnore]
		public IApplicationSettings ApplicationSettings
		{
			// Only the culture is taken; a null settings object throws here.
			set { CurrentCulture = value.CurrentCulture; }
		}

		#endregion

        #region DataFileInfo Methods

        public event EventHandler DataFileChanged;

        /// <summary>
        /// Returns a dialog-style filter of "description|pattern" pairs, which CheckDataFile and
        /// CheckResponesFile parse; any other layout throws.
        /// </summary>
        public string GetFileFilter(DataFileTypes enumType)
        {
            switch (enumType)
            {
                case DataFileTypes.LegacyChoice:
                    return LegacyChoiceFileReader.FileFilter;
                case DataFileTypes.SingleCSV:
                case DataFileTypes.DualCSV:
                    return "Comma-separated values (*.csv)|*.csv";
                default:
                    throw new Exception("Could not find the appropriate filter.");
            }
        }

        public DataFileTypes GetFileType()
        {
            return DataFileType;
        }

        /// <summary>
        /// Returns the overall dirty flag, so it can be true even when this call changed nothing.
        /// </summary>
        public bool SetFileType(DataFileTypes enumType)
        {
            if (enumType != DataFileType)
            {
                DataFileType = enumType;
                SetDirty();
            }
            
            return IsDirty;
        }

        public string GetDataFile()
        {
            return DataFile;
        }

        public bool SetDataFile(string strDataFile)
        {
			// Paths compare case-insensitively, so changing only letter case neither raises
			// DataFileChanged nor marks dirty.
			if (String.Compare(DataFile, strDataFile, true) != 0)
			{
			    // The value is stored as given, even null. String.Compare orders null before "",
			    // so replacing "" with null counts as a change.
			    DataFile = strDataFile;
                // Handlers run after the new path is stored but before SetDirty, so they may still
                // see IsDirty as false.
                DataFileChanged?.Invoke(this, EventArgs.Empty);
                SetDirty();
			}

            return IsDirty;
        }

        public string GetRespondentFile()
        {
            return RespondentFile;
        }

        public bool SetRespondentFile(string strRespFile)
        {
			// Unlike SetDataFile, no DataFileChanged event is raised for the response file.
			if (String.Compare(RespondentFile, strRespFile, true) != 0)
			{
				RespondentFile = strRespFile;
                SetDirty();
			}

            return IsDirty;
        }

        /// <summary>
        /// Legacy and single CSV files carry the response type themselves; only dual CSV uses the
        /// stored setting.
        /// </summary>
        public CbcChoiceTaskResponseType GetResponseType()
        {
            // The file reads here have no catch, so a read failure reaches the caller, while
            // GetNoneOption turns one into NotPresent.
            switch (DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    return LegacyChoiceFileReader.GetResponseType(DataFile);
                case DataFileTypes.SingleCSV:
                    return CsvChoiceFile.GetResponseType(DataFile, CurrentCulture);
                case DataFileTypes.DualCSV:
                    return ResponseType;
                default:
                    throw new ArgumentException("The data type does not exist.");
            }
		}

        public bool SetResponseType(CbcChoiceTaskResponseType enumType)
        {
			if (enumType != ResponseType)
			{
				ResponseType = enumType;
                SetDirty();
			}
            
            return IsDirty;
        }

        /// <summary>
        /// Argument errors for an unknown layout are rethrown, but any failure reading the file
        /// falls back to the plain NoneOption.
        /// </summary>
        public CbcChoiceTaskNoneOption GetNoneOption()
        {
            // Any ArgumentException passes through the first catch, whether it comes from the
            // default branch or from a reader.
            try
            {
                switch (DataFileType)
                {
                    case DataFileTypes.LegacyChoice:
                        return LegacyChoiceFileReader.GetQuickNoneOption(DataFile);
                    case DataFileTypes.SingleCSV:
                        return CsvChoiceFile.GetQuickNoneOption(DataFile, CurrentCulture);
                    case DataFileTypes.DualCSV:
                        // A none column in the design overrides the stored none setting.
                        return DualCsvChoiceFile.DesignHasNoneOption(DataFile, CurrentCulture) 
                                ? CbcChoiceTaskNoneOption.Present 
                                : NoneType;
                    default:
                        throw new ArgumentException("The data type does not exist.");
                }
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception)
            {
                // Because of this fallback, QueryErrors on a missing file gets NotPresent and,
                // through short-circuiting, never calls GetResponseType.
                return CbcChoiceTaskNoneOption.NotPresent;
            }
        }

        public bool SetNoneOption(CbcChoiceTaskNoneOption enumNone)
        {
			if (enumNone != NoneType)
			{
				NoneType = enumNone;
                SetDirty();
			}
            
            return IsDirty;
        }

        /// <summary>
        /// Opening replaces _dataFile without closing an earlier reader, so call CloseDataFile
        /// first.
        /// </summary>
        public void OpenDataFile()
        {
            // Each branch checks that its files exist before building a reader. A layout outside
            // these three leaves _dataFile as it was.
            switch (DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    if (!File.Exists(DataFile))
                        throw new Exception("The data file '" + DataFile + "' does not exist.");

                    _dataFile = LegacyChoiceFileReader.Open(DataFile);
                    break;
                case DataFileTypes.SingleCSV:
                    if (!File.Exists(DataFile))
                        throw new Exception("The data file '" + DataFile + "' does not exist.");

                    _dataFile = new CsvChoiceFile(DataFile, CurrentCulture);
                    break;

                case DataFileTypes.DualCSV:
                    if (!File.Exists(DataFile))
                        throw new Exception("The design file '" + DataFile + "' does not exist.");
                    if (!File.Exists(RespondentFile))
                        throw new Exception("The response file '" + RespondentFile + "' does not exist.");

                    // The reader gets the response and none values current at opening; later calls
                    // to SetResponseType or SetNoneOption reach it only after a reopen.
                    _dataFile = new DualCsvChoiceFile(DataFile, RespondentFile, ResponseType, NoneType, CurrentCulture);
                    break;

            }
        }

        public void CloseDataFile()
        {
            // With no open reader this does nothing. Afterwards ReadNextRespondent throws until
            // OpenDataFile is called again.
            _dataFile?.Close();
            _dataFile = null;
        }

        public CbcRespondent ReadNextRespondent()
        {
            if (_dataFile == null)
                throw new Exception("The data file has not been opened.");

            return _dataFile.ReadNextRespondent();
        }

        /// <summary>
        /// Only the legacy layout reads the file and takes the cancellation token. An unknown
        /// layout gives an empty string here instead of throwing.
        /// </summary>
        public string GetSummary(CancellationToken cancellationToken)
        {
            switch (DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    return LegacyChoiceFileReader.GetSummary(DataFile, cancellationToken);
                case DataFileTypes.SingleCSV:
                    return $"Data File: {DataFile}";
                case DataFileTypes.DualCSV:
                    return $"Design File: {DataFile}\nResponse File: {RespondentFile}";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the same text as GetSummary for the CSV layouts, but for legacy files it shows
        /// only the path and never reads the file.
        /// </summary>
        public string GetDataFileString()
        {
            switch (DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                case DataFileTypes.SingleCSV:
                    return "Data File: " + DataFile;
                case DataFileTypes.DualCSV:
                    return "Design File: " + DataFile + "\nResponse File: " + RespondentFile;
            }

            return string.Empty;
        }

        #endregion

        #region ISupportDirtyEvents Implementation

        /// <summary>
        /// The backing delegate behind the DirtyChanged accessors.
        /// </summary>
        private event DirtyEventHandler EventDirtyChanged;

        /// <summary>
        /// Occurs when the dirty flag is set or cleared.
        /// </summary>
        public event DirtyEventHandler DirtyChanged
        {
            // Adding the same handler twice is ignored, so it fires once per change.
            add
            {
            	if (EventDirtyChanged == null || !EventDirtyChanged.GetInvocationList().Contains(value))
            		EventDirtyChanged += value;
            }
            remove
            {
                // Removing a handler that was never added leaves the list unchanged.
                EventDirtyChanged -= value;
            }
        }

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// The event fires on every call, even when the object is already dirty, so handlers may
        /// receive repeated Dirty notifications.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;

            EventDirtyChanged?.Invoke(this, DirtyEventArgs.Dirty);
        }

        /// <summary>
        /// Nothing in this class calls this, so the flag stays set until a caller clears it.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;

            EventDirtyChanged?.Invoke(this, DirtyEventArgs.NotDirty);
        }

        #endregion

        #region ISupportErrorQueries Implementation

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> parameters = null)
        {
            var errors = new ErrorQueryResultList();

            // Each check adds to the same list with no early stop, so a missing data file still
            // goes on to the none-option and task checks.
            CheckDataFile(errors);

            if (DataFileType == DataFileTypes.DualCSV)
                CheckResponesFile(errors);
            
            // Both getters read the files, so this check touches the disk.
            if (GetNoneOption() == CbcChoiceTaskNoneOption.DualResponse && GetResponseType() == CbcChoiceTaskResponseType.PerConcept)
                errors.Add(ErrorQueryResultType.Error, "Error: Dual-response none cannot be used with chip allocation (per-concept) responses.");

            CheckTaskList(errors);

            return errors;
        }

        private void CheckDataFile(ErrorQueryResultList errors)
        {
            // A null DataFile is not caught here and goes on to File.Exists, which reports it as
            // missing.
            if (DataFile == string.Empty)
                errors.Add(ErrorQueryResultType.Error, "Error: No data file has been specified.");
            else if (!File.Exists(DataFile))
                errors.Add(ErrorQueryResultType.Error, "Error: The data file does not exist.");
            else
            {
                // For example, "data.csv" gives "*.csv", and a name with no extension gives "*",
                // which matches no pattern such as "*.csv".
                var extension = $"*{Path.GetExtension(DataFile)}";

                // Filters come as "description|pattern" pairs, so odd entries hold the patterns;
                // "CSV (*.csv)|*.csv" gives the single pattern "*.csv".
                var filter = GetFileFilter(GetFileType()).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // An odd count means a description with no pattern. This throws instead of adding
                // an error, so QueryErrors itself throws.
                if (filter.Length % 2 == 1) throw new Exception("The file filter could not be parsed correctly.");

                var validExtensions = new List<string>();
                // A pattern entry such as "*.a;*.b" adds both patterns to the list.
                for (var i = 1; i < filter.Length; i += 2)
                    validExtensions.AddRange(filter[i].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

                var found = false;
                foreach (var validExtension in validExtensions)
                {
                    // Compared with the "*" prefix added above, e.g. "data.CSV" becomes "*.CSV"
                    // and matches "*.csv" ignoring case.
                    if (String.Compare(validExtension.Trim(), extension, true) != 0) continue;
                    found = true;
                    break;
                }
                // The message lists every accepted pattern, joined with "; ".
                if (!found) errors.Add(ErrorQueryResultType.Error, "Error: The data file requires one of the following extensions: " + String.Join("; ", validExtensions.ToArray()));
            }
        }

        private void CheckResponesFile(ErrorQueryResultList errors)
        {
            if (RespondentFile == string.Empty)
                errors.Add(ErrorQueryResultType.Error, "Error: No response file has been specified.");
            else if (!File.Exists(RespondentFile))
                errors.Add(ErrorQueryResultType.Error, "Error: The response file does not exist.");
            else
            {
                // Checked like the data file but against a fixed filter, so only the pattern list
                // and the message differ.
                var extension = $"*{Path.GetExtension(RespondentFile)}";

                // The response file is always checked against the CSV filter, whatever the data
                // file type.
                var filter = GetFileFilter(DataFileTypes.DualCSV).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (filter.Length % 2 == 1) throw new Exception("The file filter could not be parsed correctly.");

                var validExtensions = new List<string>();
                for (var i = 1; i < filter.Length; i += 2)
                    validExtensions.AddRange(filter[i].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

                var found = false;
                foreach (var validExtension in validExtensions)
                {
                    if (String.Compare(validExtension.Trim(), extension, true) != 0) continue;
                    found = true;
                    break;
                }
                if (!found) errors.Add(ErrorQueryResultType.Error, "Error: The response file requires one of the following extensions: " + String.Join("; ", validExtensions.ToArray()));
            }
        }

        private void CheckTaskList(ErrorQueryResultList errors)
        {
            // TaskInfoList copies the list into an array, which has the same count as
            // TaskListInfo. An empty list and an all-excluded list are errors, and the checks stop
            // at the first that applies.
            if (TaskInfoList.Length == 0)
                errors.Add(ErrorQueryResultType.Error, "Error: There are no defined tasks.");
            else if (!TaskListInfo.Any(t => t.IncludeTask))
                errors.Add(ErrorQueryResultType.Error, "Error: All tasks have been excluded from analysis.");
            else
            {
                // Included fixed tasks only warn; they do not block analysis.
                foreach (var task in TaskListInfo)
                {
                    // Each included fixed task gets its own warning, so two such tasks give two
                    // warnings.
                    if (task.IncludeTask && task.TaskType == CbcChoiceTaskType.Fixed)
                        errors.Add(ErrorQueryResultType.Warning, "Warning: A fixed choice task '" + task.TaskLabel + "' is included in the estimation.");
                }
            }
        }

        #endregion
    }
}
