using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>
    /// The class used to handling all aspects of the demographic file.
    /// </summary>
    public class DemographicData : IDemographicData, IRequireApplicationSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        private string _demographicsFileName;
        private DemographicFile _demographicsFile;


        /// <summary>
        /// Initializes a new instance of the DemographicData class.
        /// </summary>
        public DemographicData()
        {
            _demographicsFileName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the DemographicData class and sets the file name.
        /// </summary>
        /// <param name="demographicsFileName">The name of the demographic data file.</param>
        public DemographicData(string demographicsFileName)
        {
            _demographicsFileName = demographicsFileName;
        }

        /// <summary>
        /// Gets or sets the name of the demographic data source file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string DemographicsFile
        {
            get { return _demographicsFileName; }
            set
            {
                // The comparison ignores case, so assigning the same path with different casing
                // raises no event and does not mark the project dirty.
                if (String.Compare(_demographicsFileName, value, true) != 0)
                {
                    _demographicsFileName = value;
                    // The change event fires before the dirty flag is set, so handlers see the new
                    // name while the project may still read as clean.
                    DemographicFileChanged?.Invoke(this, EventArgs.Empty);
                    ((ISupportDirtyEvents)this).SetDirty();
                }
            }
        }

        /// <summary>
        /// Event that occurs when the location of the demographic data file changes.
        /// </summary>
        public event EventHandler DemographicFileChanged;


        /// <summary>
        /// Indicates if the demographic file is available.
        /// </summary>
        public bool IsDemographicDataAvailable
        {
            // Availability only checks that a path is set and exists; it does not say whether the
            // file has been read into memory.
            get { return !String.IsNullOrEmpty(DemographicsFile) && System.IO.File.Exists(DemographicsFile); }
        }

        /// <summary>
        /// Returns the labels of the demographic variables in the selected demographic file
        /// </summary>
        public IList<string> DemographicLabels
        {
            get
            {
                if (IsDemographicDataAvailable)
                {
                    // Labels are read again from disk on every get, so callers should hold the
                    // result rather than query in a loop.
                    return DemographicFile.GetVariableLabels(DemographicsFile, ApplicationSettings.CurrentCulture);
                }

                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Returns the label of the demographic variable at the specified position.
        /// </summary>
        /// <param name="idx">Position of the demographic variable.</param>
        public string GetDemographicLabel(int idx)
        {
            // No availability check is made here, so an unset or missing file surfaces as the
            // reader's exception, and an index past the last label throws.
            return DemographicFile.GetVariableLabels(DemographicsFile, ApplicationSettings.CurrentCulture)[idx];
        }


        /// <summary>
        /// Generates a list of integers with the maximum value found in epic file for demographic variables.
        /// </summary>
        public IList<int> DemographicCategories
        {
            get
            {
                if (IsDemographicDataAvailable)
                {
                    // This builds a whole new DemographicFile on each get, so it rereads and
                    // parses the full file and can throw on bad data.
                    return DemographicFile.BuildDemographicCategories(DemographicsFile, ApplicationSettings.CurrentCulture);
                }

                return Array.Empty<int>();
            }
        }

        /// <summary>
        /// Returns a collection of all valid respondent ids in the demographics file.
        /// </summary>
        public IEnumerable<string> RespondentIDs
        {
            // Null until ReadDemographicFile has run, rather than an empty sequence.
            get { return _demographicsFile?.RespondentIDs; }
        }

        /// <summary>
        /// Loads the entire demographic file into memory.
        /// </summary>
        public void ReadDemographicFile(CancellationToken cancellationToken)
        {
            // Any read failure propagates and leaves the previously loaded data in place, because
            // the field is only assigned after the constructor succeeds.
            _demographicsFile = new DemographicFile(DemographicsFile, ApplicationSettings.CurrentCulture, cancellationToken);
        }

        /// <summary>
        /// Returns an array containing the demographic data for a given respondent. Returns false if the ID was not found in the file, or if the file has not been loaded.
        /// </summary>
        public bool GetRespondent(string respID, out double[] demographics)
        {
            if (_demographicsFile == null)
            {
                demographics = null;
                return false;
            }

            // An unknown ID yields null from the indexer rather than throwing.
            var info = _demographicsFile[respID];

            if (info == null)
            {
                demographics = null;
                return false;
            }
            else
            {
                // The returned array is the one held by the loaded file, so changes made by the
                // caller show in later lookups.
                demographics = info.Variables;
                return true;
            }
        }

        /// <summary>
        /// Access to the application level settings service.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }

        #region Implementation of Dirty Events

        event DirtyEventHandler eventDirtyChanged;

        event DirtyEventHandler ISupportDirtyEvents.DirtyChanged
        {
            add
            {
                // A handler already subscribed is not added twice, so one handler gets one
                // notification per change.
                if (eventDirtyChanged == null || !eventDirtyChanged.GetInvocationList().Contains(value))
                {
                    eventDirtyChanged += value;
                }
            }
            remove { eventDirtyChanged -= value; }
        }

        bool _isDirty;

        bool ISupportDirtyEvents.IsDirty => _isDirty;

        void ISupportDirtyEvents.SetDirty()
        {
            // The flag only ever becomes true here; only ClearDirty resets it.
            _isDirty |= true;
            eventDirtyChanged?.Invoke(this, _isDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        void ISupportDirtyEvents.ClearDirty()
        {
            _isDirty = false;
            eventDirtyChanged?.Invoke(this, _isDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        #region Implementation of Error Queries

        IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> providers)
        {
            ErrorQueryResultList result = new ErrorQueryResultList();

            if (!String.IsNullOrEmpty(DemographicsFile))
            {
                if (!System.IO.File.Exists(DemographicsFile))
                    result.Add(ErrorQueryResultType.Error, "Error: The demographic data file does not exist.");
                else if (_demographicsFile == null && FileLockStatus.IsFileOpen(DemographicsFile, true))
                    result.Add(ErrorQueryResultType.Warning, "The demogaphic data file '" + DemographicsFile +  "' is open in another application.");
                else
                {
                    // Uses the usual dialog filter form of description and pattern pairs, so
                    // patterns sit at odd indexes after splitting on '|'.
                    const string requiredExtensions = "Comma-separated values (*.csv)|*.csv";
                    // A file with no extension gives "*", which matches no pattern and so reports
                    // an error.
                    string extensionToValidate = String.Format("*{0}", System.IO.Path.GetExtension(DemographicsFile));

                    string [] temp = requiredExtensions.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // An odd part count means a description without a pattern.
                    if (temp.Length % 2 == 1) 
						throw new Exception("The file filter could not be parsed correctly.");

                    List<string> allValidExtensions = new List<string>();
                    // One filter entry can list several patterns split by ';'.
                    for (int i = 1; i < temp.Length; i += 2)
                        allValidExtensions.AddRange(temp[i].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));

                    bool extensionFound = false;
                    foreach (var extension in allValidExtensions)
                    {
                        // Extensions compare without regard to case, so "*.CSV" is accepted.
                        if (String.Compare(extension.Trim(), extensionToValidate, true) == 0)
                        {
                            extensionFound = true;
                            break;
                        }
                    }

                    if (!extensionFound)
                        result.Add(ErrorQueryResultType.Error, "Error: The response file requires one of the following extensions: " + String.Join("; ", allValidExtensions.ToArray()));
                }
            }

            return result;
        }

        #endregion
    }
}
