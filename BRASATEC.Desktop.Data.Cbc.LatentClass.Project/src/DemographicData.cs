/*
 * Tracks where a project's demographic variables come from and exposes their labels, categories
 * and per-respondent values. A demographics file path that names an existing file takes
 * precedence. Otherwise, when the linked choice data is a LegacyChoice file, labels and categories
 * come from that data file, and the labels are cached and refreshed on each DataFileChanged event.
 * Initialize links the choice data, ApplicationSettings must be set before file-backed reads, and
 * ReadDemographicFile must run before respondent lookups. Changing the path raises
 * DemographicFileChanged and marks the object dirty, and QueryErrors checks the path for
 * existence, locking and a .csv extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Demographics;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public class DemographicData : IDemographicData, IRequireApplicationSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        #region Public Constructors

        /// <summary>
        /// Starts with an empty path rather than null, so the getters skip the file branch until a
        /// path is assigned.
        /// </summary>
        public DemographicData()
        {
            _demographicsFileName = string.Empty;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Links the choice data and keeps the cached CHO labels in step with it: the handler
        /// recomputes them on every later data-file change, and the block after it fills them once
        /// for the current file. A null argument is stored, which makes the CHO branch of every
        /// getter fall through to empty results.
        /// </summary>
        public void Initialize(ICBCData data)
        {
            _cbcData = data;

            if(_cbcData != null)
            {
                _cbcData.DataFileChanged += (sender, e) =>
                {
                    if (_cbcData.GetFileType() == DataFileTypes.LegacyChoice)
                    {
                        var demographicLabel = ChoDemographicExtractor.RetrieveDemographicLabels(_cbcData.GetDataFile(), CancellationToken.None);

                        // An empty or null result clears the labels, as does a switch away
                        // from CHO.
                        if (demographicLabel != null && demographicLabel.Count() > 0)
                        {
                            // ToList takes a fresh list, so the cache does not depend on the
                            // enumerable the extractor returned.
                            _choDemographicLabels = demographicLabel.ToList();
                        }
                        else
                        {
                            _choDemographicLabels.Clear();
                        }
                    }
                    else
                    {
                        _choDemographicLabels.Clear();
                    }
                };


                // Initial fill for the file that is already loaded, before any change event has
                // fired.
                if (_cbcData.GetFileType() == DataFileTypes.LegacyChoice)
                {
                    var demographicLabel = ChoDemographicExtractor.RetrieveDemographicLabels(_cbcData.GetDataFile(), CancellationToken.None);

                    if (demographicLabel != null && demographicLabel.Count() > 0)
                    {
                        _choDemographicLabels = demographicLabel.ToList();
                    }
                }
                else
                {
                    _choDemographicLabels.Clear();
                }
            }
        }

        /// <summary>
        /// Copies only the file path, so the copy needs its own Initialize call and settings. The
        /// choice-data link, cached labels, loaded file and ApplicationSettings are not carried
        /// over. Because the path goes through the setter, a non-empty path leaves the copy marked
        /// dirty.
        /// </summary>
        public DemographicData Clone()
        {
            return new DemographicData
            {
                DemographicsFile = DemographicsFile
            };
        }

        #endregion Public Methods

        #region Public Properties

        public string DemographicsFile
        {
            get
            {
                return _demographicsFileName;
            }
            set
            {
                // The comparison ignores case, so changing "Demo.csv" to "demo.CSV" raises no
                // event and leaves the dirty flag alone; a real change notifies listeners first
                // and then marks dirty.
                if (string.Compare(_demographicsFileName, value, true) != 0)
                {
                    _demographicsFileName = value;
                    DemographicFileChanged?.Invoke(this, EventArgs.Empty);
                    (this as ISupportDirtyEvents).SetDirty();
                }
            }
        }

        public event EventHandler DemographicFileChanged;

        /// <summary>
        /// True when the path names an existing file, or, failing that, when the linked data is
        /// LegacyChoice and at least one CHO label was extracted; DemographicLabels and
        /// DemographicCategories use the same precedence.
        /// </summary>
        public bool IsDemographicDataAvailable
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile)
                    && File.Exists(DemographicsFile))
                {
                    return true;
                }

                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.LegacyChoice)
                {
                    return _choDemographicLabels.Count > 0;
                }

                return false;
            }
        }

        public IList<string> DemographicLabels
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile)
                    && File.Exists(DemographicsFile))
                {
                    // The path is passed again on each access, with no caching of the result.
                    return DemographicFile.GetVariableLabels(DemographicsFile,
                        ApplicationSettings.CurrentCulture);
                }

                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.LegacyChoice)
                {
                    // Returns the cached list itself, so later Initialize or change-event updates
                    // decide what this list holds.
                    return _choDemographicLabels;
                }

                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Goes through DemographicLabels, so it follows the same file-then-CHO precedence. With
        /// three labels, idx 2 returns the third and idx 3 returns null.
        /// </summary>
        public string GetDemographicLabel(int idx)
        {
            List<string> labels = DemographicLabels.ToList();
            if (idx < labels.Count)
            {
                return labels[idx];
            }
            return null;
        }

        public IList<int> DemographicCategories
        {
            get
            {
                if (!string.IsNullOrEmpty(DemographicsFile)
                    && File.Exists(DemographicsFile))
                {
                    return DemographicFile.BuildDemographicCategories(DemographicsFile,
                        ApplicationSettings.CurrentCulture);
                }

                if (_cbcData != null && _cbcData.GetFileType() == DataFileTypes.LegacyChoice)
                {
                    // Unlike the labels, categories are extracted from the choice data file again
                    // on each access.
                    return ChoDemographicExtractor.RetrieveDemographicCategories(_cbcData.GetDataFile(), CancellationToken.None);
                }

                return Array.Empty<int>();
            }
        }

        /// <summary>
        /// Reads from the file loaded by ReadDemographicFile, so that call must come first.
        /// </summary>
        public IEnumerable<string> RespondentIDs
        {
            get
            {
                return _demographicsFile.RespondentIDs;

            }
        }

        /// <summary>
        /// Loads the file named by DemographicsFile with the current culture; the result backs
        /// RespondentIDs and GetRespondent until the next call. Once it is set, QueryErrors skips
        /// its open-file check.
        /// </summary>
        public void ReadDemographicFile(CancellationToken cancellationToken)
        {
            _demographicsFile = new DemographicFile(DemographicsFile,
                ApplicationSettings.CurrentCulture, cancellationToken);
        }

        /// <summary>
        /// Returns false with a null array both before ReadDemographicFile has run and when the
        /// indexer yields null for the ID; otherwise it hands back that respondent's Variables.
        /// </summary>
        public bool GetRespondent(string strRespID, out double[] adDemographics)
        {
            if (_demographicsFile == null)
            {
                adDemographics = null;
                return false;
            }

            RespondentDemographicInfo prInfo = _demographicsFile[strRespID];
            if (prInfo == null)
            {
                adDemographics = null;
                return false;
            }

            adDemographics = prInfo.Variables;
            return true;
        }

        #endregion Public Properties

        #region IApplicationOptions Members

        /// <summary>
        /// Left out of XML serialization, so after deserializing it must be set again before any
        /// file-backed label, category or load call reads its CurrentCulture.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings { get; set; }
        #endregion IApplicationOptions Members

        #region ClientFile Implementation

        public event DirtyEventHandler DirtyChanged;

        [XmlIgnore]
        public bool IsDirty
        {
            get { return bIsDirty; }
        }

        /// <summary>
        /// Dirty can only be turned on here, because OR-ing with true always leaves it true; the
        /// event still fires on every call, even when the object was already dirty.
        /// </summary>
        public void SetDirty()
        {
            bool bNewIsDirty = true;
            bIsDirty |= bNewIsDirty;
            if (DirtyChanged != null)
            {
                DirtyChanged(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        /// <summary>
        /// Raises DirtyChanged with NotDirty on every call, whether or not the flag was set.
        /// </summary>
        public void ClearDirty()
        {
            bIsDirty = false;
            if (DirtyChanged != null)
            {
                DirtyChanged(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }
        #endregion ClientFile Implementation

        private string _demographicsFileName;
        /// <summary>
        /// Null until ReadDemographicFile runs; it is the only source for respondent lookups.
        /// </summary>
        private DemographicFile _demographicsFile;
        #region Fields

        private ICBCData _cbcData;
        /// <summary>
        /// Starts non-null so the Clear calls and the Count check never see null; Initialize
        /// replaces it with a new list when labels are found.
        /// </summary>
        private List<string> _choDemographicLabels = new List<string>();
        private bool bIsDirty;
        #endregion Fields

        /// <summary>
        /// Returns an empty list when no path is set, and otherwise reports at most one problem. A
        /// missing file is an error. A file open elsewhere is a warning, checked only before the
        /// file has been loaded. Any other file is tested for a .csv extension.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> e = null)
        {
            var retVal = new ErrorQueryResultList();
            if (!string.IsNullOrEmpty(DemographicsFile))
            {
                if (!File.Exists(DemographicsFile))
                {
                    retVal.Add(ErrorQueryResultType.Error, "Error: The demographic data file does not exist.");
                }
                else if (_demographicsFile == null
                    && Extensions.File.Core.FileLockStatus.IsFileOpen(DemographicsFile, true))
                {
                    retVal.Add(ErrorQueryResultType.Warning, "The demogaphic data file '" + DemographicsFile +
                                      "' is open in another application.");
                }
                else
                {
                    // Builds a wildcard pattern to compare with the filter entries: "data.CSV"
                    // gives "*.CSV", which matches "*.csv" case-insensitively, while a path
                    // without an extension gives "*" and matches nothing.
                    string ext = String.Format("*{0}", Path.GetExtension(DemographicsFile));

                    string filter = "Comma-separated values (*.csv)|*.csv";
                    // Splits the filter into description and pattern pairs, here the description
                    // and "*.csv". The loop below takes every odd index and splits it on ';', so
                    // one entry may list several patterns.
                    string[] segments = filter.Split(new[] { '|' },
                        StringSplitOptions.RemoveEmptyEntries);
                    if (segments.Length % 2 == 1)
                    {
                        throw new Exception("The file filter could not be parsed correctly.");
                    }

                    List<string> allowedExtensions = new List<string>();
                    for (int iLoop = 1; iLoop < segments.Length; iLoop += 2)
                    {
                        allowedExtensions.AddRange(segments[iLoop].Split(new[] { ';' },
                            StringSplitOptions.RemoveEmptyEntries));
                    }

                    bool bFound = false;
                    foreach (var allowedExtension in allowedExtensions)
                    {
                        if (string.Compare(allowedExtension.Trim(), ext,
                            true) == 0)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                    {
                        retVal.Add(ErrorQueryResultType.Error, "Error: The response file requires one of the following extensions: "
                                          + string.Join("; ", allowedExtensions.ToArray()));
                    }
                }

            }
            return retVal;
        }
    }
}
