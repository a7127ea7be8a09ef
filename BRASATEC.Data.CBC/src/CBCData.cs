/*
 * Holds the settings for a choice-based data source: which of three file formats is used, the data
 * and respondent file paths, the response and none-option types, and a per-task list of labels,
 * types and include flags. Setter methods change a value only when it differs and then raise the
 * dirty flag. Format-specific work is sent by a switch on DataFileType to LegacyChoiceFileReader,
 * CSVChoiceFile or DualCSVChoiceFile. Reading respondents needs OpenDataFile first, then repeated
 * ReadNextRespondent, then CloseDataFile, all sharing _dataFile. QueryErrors collects errors and
 * warnings about paths, extensions, option combinations and tasks.
 */
using BRASATEC.Application;
using BRASATEC.Data.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BRASATEC.Data.CBC
{
	public class CBCData : IRequireApplicationSettings, ICBCData, IChoiceTaskListInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Reader opened by OpenDataFile and set back to null by CloseDataFile; ReadNextRespondent
        /// and CloseDataFile throw while it is null.
        /// </summary>
        private ICBCDataFile _dataFile = null;

        #region CBCData region

        public DataFileTypes DataFileType { get; set; }
        public string DataFile { get; set; }
        public string RespondentFile { get; set; }
        public ChoiceTaskResponseType ResponseType { get; set; }
        public ChoiceTaskNoneOption NoneType { get; set; }
        private List<ChoiceTaskListItem> _taskInfo = new List<ChoiceTaskListItem>();
        /// <summary>
        /// The getter returns a new array, but ChoiceTaskListItem is a class, so the array holds
        /// the same item objects and editing an item changes this list without marking it dirty.
        /// The setter replaces the whole list, and a null value just empties it; neither path calls
        /// SetDirty.
        /// </summary>
        public ChoiceTaskListItem[] TaskInfoList
        {
            get
            {
                return this._taskInfo.ToArray();
            }
            set
            {
                this._taskInfo.Clear();
                if(value != null)
                {
                    this._taskInfo.AddRange(value);
                }
            }
        }
        public class ChoiceTaskListItem
        {
            public string TaskLabel { get; set; }
            public ChoiceTaskType TaskType { get; set; }
            public bool IncludeTask { get; set; }
            public ChoiceTaskListItem() { }
            public ChoiceTaskListItem(string label, ChoiceTaskType type, bool include)
            {
                this.TaskLabel = label;
                this.TaskType = type;
                this.IncludeTask = include;
            }
        }

        [XmlIgnore]
        public CultureInfo CurrentCulture {get; set;}
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults give a legacy-format source with no files chosen, per-task responses and no
        /// none option.
        /// </summary>
        public CBCData()
        {
            this.DataFileType = DataFileTypes.LegacyChoice;
            this.DataFile = String.Empty;
            this.RespondentFile = String.Empty;
            this.ResponseType = ChoiceTaskResponseType.PerTask;
            this.NoneType = ChoiceTaskNoneOption.NotPresent;
        }
        #endregion

        /// <summary>
        /// Write-only; it only copies the culture used by the CSV readers, so a null value throws
        /// NullReferenceException here.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { set { this.CurrentCulture = value.CurrentCulture; } }
        public event EventHandler DataFileChanged;

        #region IChoiceDataFile region
        /// <summary>
        /// SingleCSV and DualCSV share one filter string; any other enum value throws.
        /// </summary>
        public string GetFileFilter(DataFileTypes enumType)
        {
            switch(enumType)
            {
                case DataFileTypes.LegacyChoice:
                    return LegacyChoiceFileReader.FileFilter;
                case DataFileTypes.SingleCSV:
                case DataFileTypes.DualCSV:
                    return CSVFile.FileFilter;
            }

            throw new Exception("Could not find the appropriate filter.");
        }

        public DataFileTypes GetFileType()
        {
            return this.DataFileType;
        }
        /// <summary>
        /// Like every setter here, it returns IsDirty, which stays true from any earlier change
        /// until ClearDirty. So a true result does not mean this call changed anything. The task
        /// list is not rebuilt for the new type.
        /// </summary>
        public bool SetFileType(DataFileTypes enumType)
        {
            if(enumType != this.DataFileType)
            {
                this.DataFileType = enumType;
                SetDirty();
            }

            return this.IsDirty;
        }

        public string GetDataFile()
        {
            return this.DataFile;
        }
        /// <summary>
        /// The comparison ignores case, so changing "Data.csv" to "data.CSV" counts as no change
        /// and raises no DataFileChanged. When the path does change, DataFileChanged is raised
        /// before SetDirty.
        /// </summary>
        public bool SetDataFile(string strDataFile)
        {
            if(String.Compare(this.DataFile, strDataFile, true) != 0)
            {
                this.DataFile = strDataFile;
                if (null != this.DataFileChanged)
                {
                    this.DataFileChanged(this, EventArgs.Empty);
                }
                this.SetDirty();
            }

            return this.IsDirty;
        }

        public string GetRespondentFile()
        {
            return this.RespondentFile;
        }
        public bool SetRespondentFile(string strRespFile)
        {
            if(String.Compare(this.RespondentFile, strRespFile, true) != 0)
            {
                this.RespondentFile = strRespFile;
                this.SetDirty();
            }
            return this.IsDirty;
        }

        /// <summary>
        /// For legacy and single-CSV sources the type is read from the data file itself and the
        /// stored ResponseType is ignored. Only DualCSV returns the stored value.
        /// </summary>
        public ChoiceTaskResponseType GetResponseType()
        {
            switch(this.DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    return LegacyChoiceFileReader.GetResponseType(this.DataFile);
                case DataFileTypes.SingleCSV:
                    return CSVChoiceFile.GetResponseType(this.DataFile, this.CurrentCulture);
                case DataFileTypes.DualCSV:
                    return this.ResponseType;
            }

            throw new ArgumentException("The data type does not exist.");
        }
        public bool SetResponseType(ChoiceTaskResponseType enumType)
        {
            if(enumType != this.ResponseType)
            {
                this.ResponseType = enumType;
                this.SetDirty();
            }

            return this.IsDirty;
        }

        /// <summary>
        /// For DualCSV, a design that has a none option overrides the stored NoneType. An
        /// ArgumentException, including the unknown-type case, is rethrown. Any other failure, such
        /// as a missing or unreadable file, is reported as NotPresent.
        /// </summary>
        public ChoiceTaskNoneOption GetNoneOption()
        {
            try
            {
                switch(this.DataFileType)
                {
                    case DataFileTypes.LegacyChoice:
                        return LegacyChoiceFileReader.GetQuickNoneOption(this.DataFile);
                    case DataFileTypes.SingleCSV:
                        return CSVChoiceFile.GetQuickNoneOption(this.DataFile, this.CurrentCulture);
                    case DataFileTypes.DualCSV:
                        if (DualCSVChoiceFile.DesignHasNoneOption(this.DataFile, this.CurrentCulture))
                        {
                            return ChoiceTaskNoneOption.Present;
                        }

                        return this.NoneType;
                }

                throw new ArgumentException("The data type does not exist.");
            }
            catch(ArgumentException)
            {
                throw;
            }
            catch(Exception)
            {
                return ChoiceTaskNoneOption.NotPresent;
            }
        }
        public bool SetNoneOption(ChoiceTaskNoneOption enumNone)
        {
            if(enumNone != this.NoneType)
            {
                this.NoneType = enumNone;
                this.SetDirty();
            }

            return this.IsDirty;
        }

        /// <summary>
        /// Only the legacy format opens the file, and the using block disposes the reader before
        /// the summary is returned. The CSV formats just name their files, and an unknown type
        /// gives an empty string.
        /// </summary>
        public string GetSummary(IProgressMeter progress)
        {
            switch(this.DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    using (LegacyChoiceFileReader reader = LegacyChoiceFileReader.Open(this.DataFile))
                    {
                        return reader.GetSummary(progress);
                    }
                case DataFileTypes.SingleCSV:
                    return String.Format("Data File: {0}", this.DataFile);
                case DataFileTypes.DualCSV:
                    return String.Format("Design File: {0}\nResponse File: {1}", this.DataFile, this.RespondentFile);
            }

            return string.Empty;
        }
        public string GetDataFileString()
        {
            switch (this.DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                case DataFileTypes.SingleCSV:
                    return String.Format("Data File: {0}", this.DataFile);
                case DataFileTypes.DualCSV:
                    return String.Format("Design File: {0}\nResponse File: {1}", this.DataFile, this.RespondentFile);
            }

            return string.Empty;
        }

        /// <summary>
        /// Each branch checks that its files exist before opening, so a missing path fails with a
        /// message that names it. DualCSV passes the stored ResponseType and NoneType rather than
        /// the values from GetResponseType or GetNoneOption. An unknown type leaves _dataFile as it
        /// was.
        /// </summary>
        public void OpenDataFile()
        {
            switch(this.DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The data file '" + this.DataFile + "' does not exist.");
                    }
                    this._dataFile = LegacyChoiceFileReader.Open(this.DataFile);
                    break;
                case DataFileTypes.SingleCSV:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The data file '" + this.DataFile + "' does not exist.");
                    }
                    this._dataFile = CSVChoiceFile.Open(this.DataFile, this.CurrentCulture);
                    break;
                case DataFileTypes.DualCSV:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The design file '" + this.DataFile + "' does not exist.");
                    }
                    if(!File.Exists(this.RespondentFile))
                    {
                        throw new Exception("The response file '" + this.RespondentFile + "' does not exist.");
                    }
                    this._dataFile = DualCSVChoiceFile.Open(this.DataFile, this.RespondentFile, this.ResponseType, this.NoneType, this.CurrentCulture);
                    break;
            }
        }
        public void CloseDataFile()
        {
            if(this._dataFile == null)
            {
                throw new Exception("The data file has not been opened.");
            }
            this._dataFile.Close();
            this._dataFile = null;
        }
        /// <summary>
        /// Passes straight through to the open reader, which fills resp.
        /// </summary>
        public bool ReadNextRespondent(out CBCRespondent resp)
        {
            if(this._dataFile == null)
            {
                throw new Exception("The data file has not been opened.");
            }

            return this._dataFile.ReadNextRespondent(out resp);
        }

        public int TaskCount
        {
            get
            {
                return this._taskInfo.Count;
            }
        }
        /// <summary>
        /// Counts entries whose IncludeTask is set; TaskCount counts all entries.
        /// </summary>
        public int IncludedTaskCount
        {
            get
            {
                return this._taskInfo.Where(t => t.IncludeTask).Count();
            }
        }
        public IEnumerable<int> IncludedTasks
        {
            get
            {
                return this._taskInfo.IndicesOf(t => t.IncludeTask);
            }
        }
        /// <summary>
        /// The LINQ query runs only when enumerated, so it reflects include flags and labels as
        /// they are at that time, not when the property was read.
        /// </summary>
        public IEnumerable<string> IncludedTaskLabels
        {
            get
            {
                return this._taskInfo.Where(t => t.IncludeTask).Select(t => t.TaskLabel);
            }
        }
        
        public string GetTaskLabel(int task)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            return this._taskInfo[task].TaskLabel;
        }
        /// <summary>
        /// The label is trimmed before both the comparison and the store, so "  A " over a stored
        /// "A" is no change. A null label throws NullReferenceException.
        /// </summary>
        public bool SetTaskLabel(int task, string label)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            if(this._taskInfo[task].TaskLabel != label.Trim())
            {
                this._taskInfo[task].TaskLabel = label.Trim();
                this.SetDirty();
            }

            return this.IsDirty;
        }
        
        public ChoiceTaskType GetTaskType(int task)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            return this._taskInfo[task].TaskType;
        }
        public bool SetTaskType(int task, ChoiceTaskType type)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            if(this._taskInfo[task].TaskType != type)
            {
                this._taskInfo[task].TaskType = type;
                this.SetDirty();
            }

            return this.IsDirty;
        }

        public bool GetIncludeTask(int task)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            return this._taskInfo[task].IncludeTask;
        }
        public bool SetIncludeTask(int task, bool include)
        {
            if(task < 0 || task >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            if(this._taskInfo[task].IncludeTask != include)
            {
                this._taskInfo[task].IncludeTask = include;
                this.SetDirty();
            }

            return this.IsDirty;
        }

        /// <summary>
        /// Replaces the task list with the one read from the file, discarding current labels, types
        /// and include flags. DualCSV reads tasks from the design file alone, so the response file
        /// need not exist yet. If the file yields no tasks, the current list is kept and nothing is
        /// marked dirty.
        /// </summary>
        public bool BuildTaskList()
        {
            ChoiceTaskListItem[] tasks = null;
            switch(this.DataFileType)
            {
                case DataFileTypes.LegacyChoice:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The data file '" + this.DataFile + "' does not exist.");
                    }

                    tasks = LegacyChoiceFileReader.BuildTaskList(this.DataFile).ToArray();
                    break;
                case DataFileTypes.SingleCSV:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The data file '" + this.DataFile + "' does not exist.");
                    }

                    tasks = CSVChoiceFile.BuildTaskList(this.DataFile, this.CurrentCulture).ToArray();
                    break;
                case DataFileTypes.DualCSV:
                    if(!File.Exists(this.DataFile))
                    {
                        throw new Exception("The design file '" + this.DataFile + "' does not exist.");
                    }
                    
                    tasks = DualCSVChoiceFile.BuildTaskList(this.DataFile, this.CurrentCulture).ToArray();
                    break;
            }
            if(tasks.Length > 0)
            {
                this._taskInfo.Clear();
                this._taskInfo.AddRange(tasks);
                this.SetDirty();
            }

            return this.IsDirty;
        }
        
        /// <summary>
        /// Appends at the end with no check for a duplicate label.
        /// </summary>
        public bool AddTask(String strLabel, ChoiceTaskType type, bool bInclude)
        {
            this._taskInfo.Add(new ChoiceTaskListItem(strLabel, type, bInclude));
            this.SetDirty();
            return this.IsDirty;
        }
        /// <summary>
        /// Later tasks shift down one index, so indices held by callers, such as values from
        /// IncludedTasks, go stale.
        /// </summary>
        public bool RemoveTask(int iTask)
        {
            if(iTask < 0 || iTask >= this._taskInfo.Count)
            {
                throw new ArgumentException();
            }
            this._taskInfo.RemoveAt(iTask);
            this.SetDirty();
            return this.IsDirty;
        }
        #endregion
        #region IDirty region
        private event DirtyEventHandler EventDirtyChanged = null;
        /// <summary>
        /// The add accessor skips a handler already in the invocation list, so subscribing the same
        /// delegate twice still gives one call per change. The remove accessor has no such check.
        /// </summary>
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                if(this.EventDirtyChanged == null || !this.EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    this.EventDirtyChanged += value;
                }
            }
            remove
            {
                this.EventDirtyChanged -= value;
            }
        }
        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Raises DirtyChanged on every call, even when the object was already dirty, and the
        /// arguments here are always DirtyEventArgs.Dirty.
        /// </summary>
        public void SetDirty()
        {
            this.IsDirty = true;

            if (this.EventDirtyChanged != null)
            {
                this.EventDirtyChanged(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
        /// <summary>
        /// Raises DirtyChanged with DirtyEventArgs.NotDirty on every call, whether or not the
        /// object was dirty.
        /// </summary>
        public void ClearDirty()
        {
            this.IsDirty = false;

            if (this.EventDirtyChanged != null)
            {
                this.EventDirtyChanged(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
        #endregion
        #region IErrorQuery region

        /// <summary>
        /// Problems are collected rather than thrown. A throw comes only from a filter string with
        /// an odd number of parts, or from GetNoneOption and GetResponseType below. Those two may
        /// read the data file, so this check can touch the disk.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj = null)
        {
            ErrorQueryList queryList = new ErrorQueryList();

            if(this.DataFile == String.Empty)
            {
                queryList.Add("Error: No data file has been specified.");
            }
            else if(!File.Exists(this.DataFile))
            {
                queryList.Add("Error: The data file does not exist.");
            }
            else
            {
                // Path.GetExtension keeps the dot, so "resp.CSV" gives "*.CSV", and a file without
                // an extension gives "*".
                string strExtension = String.Format("*{0}", Path.GetExtension(this.DataFile));
                // A filter is "description|patterns|description|patterns...", so the odd-indexed
                // parts hold the patterns. For example, "CSV|*.csv;*.txt" splits into two parts,
                // part 1 splits on ';' into "*.csv" and "*.txt", and "*.CSV" then matches "*.csv"
                // because the comparison ignores case.
                string[] astrFilters = this.GetFileFilter(this.GetFileType()).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (astrFilters.Length % 2 == 1)
                {
                    throw new Exception("The file filter could not be parsed correctly.");
                }

                List<string> astrExtensionOptions = new List<string>();
                for (int i = 1; i < astrFilters.Length; i += 2)
                {
                    astrExtensionOptions.AddRange(astrFilters[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                }

                bool bMatches = false;
                foreach (string extension in astrExtensionOptions)
                {
                    if (String.Compare(extension.Trim(), strExtension, true) == 0)
                    {
                        bMatches = true;
                        break;
                    }
                }
                if (!bMatches)
                {
                    queryList.Add("Error: The data file requires one of the following extensions: {0}", String.Join("; ", astrExtensionOptions.ToArray()));
                }
            }

            // Only the dual format has a separate response file, and it is checked against the
            // same CSV filter as the design file.
            if(this.GetFileType() == DataFileTypes.DualCSV)
            {
                if(this.RespondentFile == String.Empty)
                {
                    queryList.Add("Error: No response file has been specified.");
                }
                else if(!File.Exists(this.RespondentFile))
                {
                    queryList.Add("Error: The response file does not exist.");
                }
                else
                {
                    string strExtension = String.Format("*{0}", Path.GetExtension(this.RespondentFile));
                    string[] astrFilters = this.GetFileFilter(DataFileTypes.DualCSV).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (astrFilters.Length % 2 == 1)
                    {
                        throw new Exception("The file filter could not be parsed correctly.");
                    }

                    List<string> astrExtensionOptions = new List<string>();
                    for (int i = 1; i < astrFilters.Length; i += 2)
                    {
                        astrExtensionOptions.AddRange(astrFilters[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    }

                    bool bMatches = false;
                    foreach (string extension in astrExtensionOptions)
                    {
                        if (String.Compare(extension.Trim(), strExtension, true) == 0)
                        {
                            bMatches = true;
                            break;
                        }
                    }
                    if (!bMatches)
                    {
                        queryList.Add("Error: The response file requires one of the following extensions: {0}", String.Join("; ", astrExtensionOptions.ToArray()));
                    }
                }
            }

            // These are the effective values from the getters, so for legacy and single-CSV
            // sources they come from the file rather than from the stored settings.
            if(this.GetNoneOption() == ChoiceTaskNoneOption.DualResponse && this.GetResponseType() == ChoiceTaskResponseType.PerConcept)
            {
                queryList.Add("Error: Dual-response none cannot be used with chip allocation (per-concept) responses.");
            }

            // An empty list is an error and a list with every task excluded is an error. Otherwise
            // each included task of type Fixed adds a warning, not an error.
            if(this.TaskInfoList.Length > 0)
            {
                if (this.IncludedTaskCount == 0)
                {
                    queryList.Add("Error: All tasks have been excluded from analysis.");
                }
                else
                {
                    foreach (ChoiceTaskListItem task in this.TaskInfoList)
                    {
                        if (task.IncludeTask && task.TaskType == ChoiceTaskType.Fixed)
                        {
                            queryList.Add(ErrorQueryType.Warning, "Warning: A fixed choice task '{0}' is included in the estimation.", task.TaskLabel);
                        }
                    }
                }
            }
            else
            {
                queryList.Add("Error: There are no defined tasks.");
            }
            return queryList;
        }
        #endregion
	}
}
