/*
 * Holds one latent class project: a parameter object read from or written to an XML project file,
 * plus the estimation settings, validation and VAL export built on top of it. Projects come only
 * from the static factory methods. These either import parameters from a data file or call Load,
 * which picks one of five serializable parameter types by the XML root name. Afterwards,
 * ConnectProjectHooks subscribes to the child objects' dirty events and hands them the application
 * settings. Every setting setter, attribute event and child change funnels into SetDirty. Save
 * writes only while IsDirty is set, and QueryErrors reports an unsaved project as an error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Prism;
using Prism.Events;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Files.Readers.Conjoint.LegacyEffects;
using BRASATEC.Files.Readers.Conjoint.LegacyVal;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Files.Writers.Conjoint.LegacyVal;
using BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.RespondentFilters.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.XmlSerialization;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// The constructor is private, so the factory methods are the only way in. Each of them assigns
    /// Parameters before ConnectProjectHooks runs, and ConnectProjectHooks dereferences Parameters'
    /// children.
    /// </summary>
    public class LClassProject : ILClassProject, IProject, ISupportErrorQueries, IEstimationSettings, IExportLegacyFiles, IRequireApplicationSettings, ISupportDirtyEvents
    {
        /// <summary>
        /// The coding methods offered for an attribute. Excluded is among them, and QueryErrors
        /// flags a model in which every attribute is Excluded.
        /// </summary>
        [XmlIgnore]
        public static readonly AttributeCodingMethod[] AvailableAttributeCodings = new AttributeCodingMethod[] { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.UserSpecified, AttributeCodingMethod.Excluded };
        #region Properties

        /// <summary>
        /// While true, SetDirty ignores every call, so changes made during UI setup neither set
        /// IsDirty nor raise DirtyChanged. ClearDirty is not affected by this flag.
        /// </summary>
        bool _uiInitialize = false;

        /// <summary>
        /// Replaced as a whole by Load and the factory methods. The dirty hooks attach to the child
        /// objects present when ConnectProjectHooks runs, so any later replacement would leave the
        /// new children unhooked.
        /// </summary>
        public LClassProjectParams Parameters
        {
            get;
            private set;
        }

        public IEventAggregator EventAggregator { get; private set; }

        #endregion

        #region Private Single-Instance Constructors

        /// <summary>
        /// Subscribes eight attribute-edit events to SetDirty so that attribute edits made
        /// elsewhere mark this project changed. The lambdas ignore the event payloads.
        /// </summary>
        private LClassProject(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;

            // With a null aggregator nothing is subscribed, and attribute edits then mark the
            // project dirty only through other paths.
            if (EventAggregator != null)
            {
                EventAggregator.GetEvent<AttributeLabelChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeVariableTypeChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeRankOrderChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeIsPriceChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeCodingMethodChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeLevelLabelChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeLevelValueChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });

                EventAggregator.GetEvent<AttributeInteractionChangedEvent>().Subscribe(() =>
                {
                    SetDirty();
                });
            }
        }

        /// <summary>
        /// Path of the project file. Stored data-file paths are resolved against it, and the .val
        /// output and default prompts use it.
        /// </summary>
        private string _projectFile = String.Empty;

        /// <summary>
        /// Sets _projectFile first, because each deserializing branch reopens the file through
        /// GetProjectFileName. The root element name chooses the parameter type. Each branch
        /// converts the result with ToProjectParams and makes the stored data paths absolute. If no
        /// name matches, Parameters stays the fresh LClassProjectParams created at the start.
        /// </summary>
        protected bool Load(string strProjectFile, IUserInteraction userInteraction)
        {
            _projectFile = strProjectFile;

            // Fallback value, kept only when the root name matches none of the known types.
            Parameters = new LClassProjectParams();

            XmlDocument doc = new XmlDocument();
            doc.Load(_projectFile);

            // The last top-level node of the document is taken as the root element. Its name is
            // compared with the serializable type names to choose the deserializer.
            string strRootNode = doc.LastChild.Name;
            if (strRootNode == typeof(LClassProjectParams_v4_8_0).Name)
            {
                // The second argument is the default XML namespace used for the root, and Save
                // writes with the same value.
                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_8_0), "LClassProject");
                // The file is read a second time here. The XmlDocument above only serves to find
                // the root name.
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());
                var data = ser.Deserialize(reader) as LClassProjectParams_v4_8_0;
                reader.Close();

                Parameters = data.ToProjectParams();

                // Project files store the data file relative to the project file. For example,
                // "data.cho" beside the project becomes a full path in the same folder.
                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                // An empty demographics path means none is set, and it is left as is.
                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                // The newest format is loaded unchanged, so the project starts clean.
                ClearDirty();
            }
            else if(strRootNode == typeof(LClassProjectParams_v4_7_0).Name)
            {
                // The notice is shown only when a caller supplies an interaction object; loading
                // goes on either way.
                if (userInteraction != null)
                {
                    userInteraction.Present("This project was created using an earlier version of Latent Class v4.x.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                }

                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_7_0), "LClassProject");
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());
                var data = ser.Deserialize(reader) as LClassProjectParams_v4_7_0;
                reader.Close();

                Parameters = data.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                // Marking the project dirty makes the next Save write it as
                // LClassProjectParams_v4_8_0.
                SetDirty();
            }
            else if (strRootNode == typeof(LClassProjectParams_v4_6_0).Name)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("This project was created using an earlier version of Latent Class v4.x.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                }

                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_6_0), "LClassProject");
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());
                var data = ser.Deserialize(reader) as LClassProjectParams_v4_6_0;
                reader.Close();

                Parameters = data.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }
            else if (strRootNode == typeof(LClassProjectParams_v4_2_0).Name)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("This project was created using an earlier version of Latent Class v4.x.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                }

                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_2_0), "LClassProject");
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());
                var data = ser.Deserialize(reader) as LClassProjectParams_v4_2_0;
                reader.Close();

                Parameters = data.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }
            else if (strRootNode == typeof(LClassProjectParams_v4_0_0).Name)
            {
                if (userInteraction != null)
                {
                    userInteraction.Present("This project was created using an earlier version of Latent Class v4.x.  The project can be opened, however if saved within this version it will be upgraded and will not open in previous versions.", "Previous version", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                }
                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_0_0), "LClassProject");
                XmlTextReader reader = new XmlTextReader(GetProjectFileName());
                var data = ser.Deserialize(reader) as LClassProjectParams_v4_0_0;
                reader.Close();

                Parameters = data.ToProjectParams();

                Parameters.CBCData.DataFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.CBCData.DataFile);

                if (!String.IsNullOrEmpty(Parameters.DemographicData.DemographicsFile))
                {
                    Parameters.DemographicData.DemographicsFile = PathHelpers.ToAbsolutePath(_projectFile, Parameters.DemographicData.DemographicsFile);
                }

                SetDirty();
            }

            // Returns true on every path, including when no root name matched.
            return true;
        }

        /// <summary>
        /// Pass true before populating UI controls and false afterwards, so setter calls made while
        /// loading controls do not mark the project changed.
        /// </summary>
        public void UIInitialize(bool bInitialize)
        {
            _uiInitialize = bInitialize;
        }

        /// <summary>
        /// Rebuilds the attribute model only from level counts found in the data file. Labels are
        /// generic and every attribute starts as PartWorth. Level values run 1..n. For example,
        /// level counts {3, 2} give "Attribute 1" with levels 1 to 3 and "Attribute 2" with levels
        /// 1 to 2.
        /// </summary>
        public void BuildAttributesFromDataFile()
        {
            int[] astrLevels = null;
            AttributeCodingMethod[] codeMethod = null;
            string[] astrNames = null;


            // Each reader fills astrLevels with one level count per attribute. Only the CSV
            // readers can supply attribute names.
            switch (Parameters.CBCData.GetFileType())
            {
                case DataFileTypes.LegacyChoice:
                    // This reader returns no names, so astrNames stays null and the "Attribute n"
                    // labels are used.
                    LegacyChoiceFileReader.BuildAttributeTable(Parameters.CBCData.DataFile, out astrLevels, out codeMethod);
                    break;
                case DataFileTypes.SingleCSV:
                    CsvChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.CurrentCulture, ref astrLevels, ref codeMethod, ref astrNames);
                    break;
                case DataFileTypes.DualCSV:
                    DualCsvChoiceFile.BuildAttributeTable(Parameters.CBCData.DataFile, Parameters.CBCData.CurrentCulture, ref astrLevels, ref codeMethod, ref astrNames);
                    break;
            }

            var newmodel = new AttributeModel();
            // Each attribute's coding method is set to PartWorth by position. Any coding methods
            // the readers returned in codeMethod are not applied.
            for (var iAttr = 0; iAttr < astrLevels.Length; iAttr++)
            {
                var attributeName = $"Attribute {iAttr + 1}";
                if (astrNames != null)
                {
                    attributeName = astrNames[iAttr];
                }

                var newattr = new Attribute(attributeName, AttributeRankOrder.None, false, VariableType.Categorical);
                for (var iLev = 0; iLev < astrLevels[iAttr]; iLev++)
                {
                    newattr.Add(new AttributeLevel($"Level {iLev + 1}", iLev + 1));
                }

                newmodel.Add(newattr);
                newmodel.AttributeCodingMethods[iAttr] = AttributeCodingMethod.PartWorth;
            }

            // The whole model is replaced, and SetDirty is not called here.
            Parameters.AttributeModel = newmodel;
        }

        public string GetProjectFileName()
        {
            return _projectFile;
        }

        public string GetProjectPath()
        {
            // Returns the folder part of the path, for example the directory holding
            // "study.lclass".
            return Path.GetDirectoryName(_projectFile);
        }

        public string GetNotes()
        {
            return Parameters.Notes;
        }

        /// <summary>
        /// Updates the notes only when the text differs, and then marks the project dirty.
        /// </summary>
        public bool SetNotes(string strNotes)
        {
            // String.Compare is case-sensitive, so a change in case alone counts as an edit. Two
            // null values compare equal.
            if (String.Compare(Parameters.Notes, strNotes) != 0)
            {
                Parameters.Notes = strNotes;
                SetDirty();
            }

            // Reports the overall dirty state, which can already be true from earlier edits even
            // when the notes did not change.
            return IsDirty;
        }

        /// <summary>
        /// Returns false on Cancel and null on No. It returns true when the file was written or
        /// when there was nothing to save. Without an interaction object a dirty project is written
        /// without asking.
        /// </summary>
        public bool? Save(IUserInteraction userInteraction = null)
        {
            // A clean project is not rewritten, and true is returned.
            if (IsDirty)
            {
                if (userInteraction != null)
                {
                    var result = userInteraction.Present(String.Format("The project '{0}' has changed.  Would you like to save your changes?", _projectFile), "Save Project", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question);
                    if (result == UserInteractionResult.Cancel)
                    {
                        return false;
                    }

                    if (result == UserInteractionResult.No)
                    {
                        return null;
                    }
                }

                // The path changes below apply to this serializable copy, so the in-memory
                // Parameters keep their absolute paths.
                var data = Parameters.ToSerializableParams();

                // Converts the data path back to relative form, the inverse of the conversion in
                // Load.
                data.CBCData.DataFile = PathHelpers.ToRelativePath(_projectFile, data.CBCData.DataFile);

                if (!String.IsNullOrEmpty(data.DemographicData.DemographicsFile))
                {
                    data.DemographicData.DemographicsFile = PathHelpers.ToRelativePath(_projectFile, data.DemographicData.DemographicsFile);
                }

                // Every save writes the newest type with the same default namespace Load expects,
                // whatever type the file was loaded from.
                XmlSerializer ser = new XmlSerializer(typeof(LClassProjectParams_v4_8_0), "LClassProject");
                XmlTextWriter writer = new XmlTextWriter(GetProjectFileName(), Encoding.UTF8) { Formatting = Formatting.Indented };
                ser.Serialize(writer, data);
                writer.Close();

                // Clearing the dirty flag only after the writer closes means a failed write leaves
                // the project dirty.
                ClearDirty();
            }

            return true;
        }

        /// <summary>
        /// Points the project at the new file and forces a write through Save with no prompt. While
        /// UIInitialize(true) is in effect, SetDirty does nothing, so the write then happens only
        /// if the project was already dirty.
        /// </summary>
        public bool SaveAs(string strNewProjectFile)
        {
            _projectFile = strNewProjectFile;

            SetDirty();

            Save();

            // After a successful write IsDirty is false, so this returns false on success.
            return IsDirty;
        }

        public bool GetDirtyStatus()
        {
            return IsDirty;
        }

        #endregion

        #region ILClassProject Implementation

        /// <summary>
        /// Always reads as empty, and assigned values are discarded.
        /// </summary>
        public string UILocation
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public ICBCData DataInfo => Parameters.CBCData;

        public IDemographicData DemographicData => Parameters.DemographicData;

        public ICbcChoiceTaskListItemList TaskListInfo => Parameters.CBCData.TaskListInfo;

        public IAttributeModel AttributeInfo => Parameters.AttributeModel;

        /// <summary>
        /// Each numeric setting wraps a parameter object exposing Value, Default, Min, Max and
        /// IsValid. The getter relies on its conversion to int. Nothing here checks the range;
        /// QueryErrors reports out-of-range values through IsValid.
        /// </summary>
        public int MinGroups
        {
            get
            {
                return Parameters.MinGroups;
            }
            set
            {
                // Assigning the current value neither writes nor marks the project dirty.
                if (value != Parameters.MinGroups)
                {
                    Parameters.MinGroups.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Copies the default and the allowed bounds into the caller's variables, for example to
        /// set a spin control's limits.
        /// </summary>
        public void GetMinGroupsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.MinGroups.Default;
            iMin = Parameters.MinGroups.Min;
            iMax = Parameters.MinGroups.Max;
        }

        /// <summary>
        /// Its range is checked on its own in QueryErrors, which also reports an error when it is
        /// below MinGroups.
        /// </summary>
        public int MaxGroups
        {
            get
            {
                return Parameters.MaxGroups;
            }
            set
            {
                if (value != Parameters.MaxGroups)
                {
                    Parameters.MaxGroups.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetMaxGroupsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.MaxGroups.Default;
            iMin = Parameters.MaxGroups.Min;
            iMax = Parameters.MaxGroups.Max;
        }

        /// <summary>
        /// Same pattern as MinGroups: a changed value is stored in the parameter object and marks
        /// the project dirty.
        /// </summary>
        public int NumReplications
        {
            get
            {
                return Parameters.NumReplications;
            }
            set
            {
                if (value != Parameters.NumReplications)
                {
                    Parameters.NumReplications.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetNumReplicationsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.NumReplications.Default;
            iMin = Parameters.NumReplications.Min;
            iMax = Parameters.NumReplications.Max;
        }

        public int MaxIterations
        {
            get
            {
                return Parameters.MaxIterations;
            }
            set
            {
                if (value != Parameters.MaxIterations)
                {
                    Parameters.MaxIterations.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetMaxIterationsDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.MaxIterations.Default;
            iMin = Parameters.MaxIterations.Min;
            iMax = Parameters.MaxIterations.Max;
        }

        /// <summary>
        /// The change test uses exact double equality, so any difference, however small, marks the
        /// project dirty.
        /// </summary>
        public double ConvergenceLimit
        {
            get
            {
                return Parameters.ConvergenceLimit;
            }
            set
            {
                if (value != Parameters.ConvergenceLimit)
                {
                    Parameters.ConvergenceLimit.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetConvergenceLimitDefault(ref double dDefault, ref double dMin, ref double dMax)
        {
            dDefault = Parameters.ConvergenceLimit.Default;
            dMin = Parameters.ConvergenceLimit.Min;
            dMax = Parameters.ConvergenceLimit.Max;
        }

        /// <summary>
        /// QueryErrors warns when a valid value is not exactly 1.0.
        /// </summary>
        public double TaskWeight
        {
            get
            {
                return Parameters.TaskWeight;
            }
            set
            {
                if (value != Parameters.TaskWeight)
                {
                    Parameters.TaskWeight.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetTaskWeightDefault(ref double dDefault, ref double dMin, ref double dMax)
        {
            dDefault = Parameters.TaskWeight.Default;
            dMin = Parameters.TaskWeight.Min;
            dMax = Parameters.TaskWeight.Max;
        }

        /// <summary>
        /// The explicit cast reads the wrapped boolean from its parameter object.
        /// </summary>
        public bool EstimateNone
        {
            get
            {
                return (bool)Parameters.EstimateNoneIfPresent;
            }
            set
            {
                if (value != Parameters.EstimateNoneIfPresent)
                {
                    Parameters.EstimateNoneIfPresent.Value = value;
                    SetDirty();
                }
            }
        }

        public bool GetEstimateNoneDefault()
        {
            return Parameters.EstimateNoneIfPresent.Default;
        }

        /// <summary>
        /// Stored as a plain enum on Parameters rather than in a wrapper, so it has no Min, Max or
        /// IsValid.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType
        {
            get
            {
                return Parameters.BestWorstTaskType;
            }
            set
            {
                if (value != Parameters.BestWorstTaskType)
                {
                    Parameters.BestWorstTaskType = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// A fixed value, not read from Parameters.
        /// </summary>
        public CbcBestWorstBuildOptions GetBestWorstTaskTypeDefault()
        {
            return CbcBestWorstBuildOptions.BestAndWorst;
        }

        public bool ReportStandardErrors
        {
            get
            {
                return (bool)Parameters.ReportStandardErrors;
            }
            set
            {
                if (value != Parameters.ReportStandardErrors)
                {
                    Parameters.ReportStandardErrors.Value = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Maps directly to the constraint list's Enabled flag. QueryErrors checks individual
        /// constraints only while this is on.
        /// </summary>
        public bool UseConstraints
        {
            get
            {
                return Parameters.ConstraintList.Enabled;
            }
            set
            {
                if (value != Parameters.ConstraintList.Enabled)
                {
                    Parameters.ConstraintList.Enabled = value;
                    SetDirty();
                }
            }
        }

        public bool GetUseConstraintsDefault()
        {
            return false;
        }

        /// <summary>
        /// Same pattern: only a change is stored and marks the project dirty.
        /// </summary>
        public bool UseScaleConstraints
        {
            get
            {
                return Parameters.UseScaleConstraints;
            }
            set
            {
                if (value != Parameters.UseScaleConstraints)
                {
                    Parameters.UseScaleConstraints.Value = value;
                    SetDirty();
                }
            }
        }

        public bool GetUseScaleConstraintsDefault()
        {
            return false;
        }

        /// <summary>
        /// Maps to the respondent filter list's Enabled flag.
        /// </summary>
        public bool UseRespondentFilter
        {
            get
            {
                return Parameters.RespondentFilterList.Enabled;
            }
            set
            {
                if (value != Parameters.RespondentFilterList.Enabled)
                {
                    Parameters.RespondentFilterList.Enabled = value;
                    SetDirty();
                }
            }
        }

        public bool GetUseRespondentFilterDefault()
        {
            return false;
        }

        public bool GetReportStandardErrorsDefault()
        {
            return Parameters.ReportStandardErrors.Default;
        }

        /// <summary>
        /// Same pattern: only a change is stored and marks the project dirty.
        /// </summary>
        public bool TabulateSolutions
        {
            get
            {
                return (bool)Parameters.TabulateSolutions;
            }
            set
            {
                if (value != Parameters.TabulateSolutions)
                {
                    Parameters.TabulateSolutions.Value = value;
                    SetDirty();
                }
            }
        }

        public bool GetTabulateSolutionsDefault()
        {
            return Parameters.TabulateSolutions.Default;
        }
        public bool DisplayRescaledUtils
        {
            get
            {
                return (bool)Parameters.DisplayRescaledUtils;
            }
            set
            {
                if (value != Parameters.DisplayRescaledUtils)
                {
                    Parameters.DisplayRescaledUtils.Value = value;
                    SetDirty();
                }
            }
        }

        public bool GetDisplayRescaledUtilsDefault()
        {
            return Parameters.DisplayRescaledUtils.Default;
        }


        /// <summary>
        /// QueryErrors reports a seed outside Min to Max as an error.
        /// </summary>
        public int RandomSeed
        {
            get
            {
                return Parameters.RandomSeed;
            }
            set
            {
                if (value != Parameters.RandomSeed)
                {
                    Parameters.RandomSeed.Value = value;
                    SetDirty();
                }
            }
        }

        public void GetRandomSeedDefault(ref int iDefault, ref int iMin, ref int iMax)
        {
            iDefault = Parameters.RandomSeed.Default;
            iMin = Parameters.RandomSeed.Min;
            iMax = Parameters.RandomSeed.Max;
        }

        /// <summary>
        /// These expose Parameters' child objects directly, and ConnectProjectHooks listens to the
        /// same objects for dirty changes.
        /// </summary>
        public IConstraintInfo ConstraintInfo => Parameters.ConstraintList;

        public IRespondentFilterInfo RespondentFilterInfo => Parameters.RespondentFilterList;

        public IRespondentWeightInfo RespondentWeightInfo => Parameters.RespondentWeightInfo;
        /// <summary>
        /// Writes a .val file beside the project file. When an interaction object is present, it
        /// first asks to confirm if no attribute is Linear or UserSpecified, or if any attribute is
        /// UserSpecified. Any exception is caught and shown as an error. status must be non-null,
        /// since it is used without a check.
        /// </summary>
        public void CreateVALFile(IStatus status, IUserInteraction userInteraction)
        {
            try
            {
                bool bHasLinearOrUserSpecifiedAttributes = false;
                bool bHasUserSpecifiedAttributes = false;
                // A single pass sets two flags. The first is true if any attribute is Linear or
                // UserSpecified, and the second only if any is UserSpecified.
                foreach (var codingMethod in Parameters.AttributeModel.AttributeCodingMethods.Values)
                {
                    bHasLinearOrUserSpecifiedAttributes |= (codingMethod == AttributeCodingMethod.Linear || codingMethod == AttributeCodingMethod.UserSpecified);
                    bHasUserSpecifiedAttributes |= (codingMethod == AttributeCodingMethod.UserSpecified);
                }

                if (!bHasLinearOrUserSpecifiedAttributes)
                {
                    // Any answer but Yes stops here. Without userInteraction the file is always
                    // written.
                    if (userInteraction != null && userInteraction.Present("There are no linear or user-specified attributes, so there is no need to create a VAL file.  Do you wish to continue?", "Create VAL File", UserInteractionOption.YesNo) != UserInteractionResult.Yes)
                    {
                        return;
                    }
                }

                // Both prompts can appear in turn, and a No on either one stops before anything is
                // written.
                if (bHasUserSpecifiedAttributes)
                {
                    if (userInteraction != null && userInteraction.Present("One or more attributes have user-specified values.  In order to create the VAL file, the data file must scan the minimum and maximum values for those attributes.  These two values will then be used in the VAL output.  Do you wish to continue?", "Create VAL File", UserInteractionOption.YesNo) != UserInteractionResult.Yes)
                    {
                        return;
                    }
                }

                // Both early returns happen before this message is set, so they leave nothing to
                // restore.
                status.SetMessage("Creating VAL file, please wait...");

                // The output path replaces the project extension, so "study.lclass" gives
                // "study.val".
                LegacyLevelValuesFileWriter.Create(Path.ChangeExtension(_projectFile, ".val"), (IAttributeTable)AttributeInfo);

                if (userInteraction != null)
                {
                    userInteraction.Present(String.Format("The file '{0}' was written successfully.", Path.ChangeExtension(_projectFile, ".val")), "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }
            catch
            {
                // Failures in the writer and in the success message land here alike.
                if (userInteraction != null)
                {
                    userInteraction.Present("There was an error creating the VAL file.  Please check the project or data file for errors.", "Create VAL File", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }

            // Runs after both success and a caught failure.
            status.RestoreDefaultMessage();
        }

        #endregion
        
        #region IRequireApplicationSettings Implementation

        private IApplicationSettings appsettings;

        /// <summary>
        /// Excluded from XML serialization. The setter hands the same settings to the data and
        /// demographics children, so Parameters must already be set before it is assigned.
        /// </summary>
        [XmlIgnore]
        public IApplicationSettings ApplicationSettings
        {
            get
            {
                return appsettings;
            }
            set
            {
                appsettings = value;
                Parameters.CBCData.ApplicationSettings = value;
                Parameters.DemographicData.ApplicationSettings = value;
            }
        }

        #endregion

        #region ISupportDirtyEvents Implementation

        /// <summary>
        /// Starts true, so an imported project counts as unsaved until Save runs. Load of the
        /// newest format clears it.
        /// </summary>
        public bool IsDirty { get; private set; } = true;

        public event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// Raises DirtyChanged on every call that is not suppressed, even when the project was
        /// already dirty, so listeners can see repeated Dirty events.
        /// </summary>
        public void SetDirty()
        {
            bool result = true;

            if (!_uiInitialize)
            {
                // result is always true, so this simply sets IsDirty to true.
                IsDirty |= result;
                DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            }
        }

        /// <summary>
        /// Always raises NotDirty, including while UIInitialize(true) is in effect.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Forwards only the Dirty notifications from child objects. A child reporting NotDirty
        /// leaves the project's own flag alone.
        /// </summary>
        private void Parameter_DirtyChanged(object sender, DirtyEventArgs e)
        {
            if (e.IsDirty)
            {
                SetDirty();
            }
        }

        #endregion

        #region ISupportErrorQueries Implementation

        /// <summary>
        /// Collects child errors, license-size limits, setting ranges, estimation warnings,
        /// per-constraint compatibility and the unsaved state into one list. Limits are fixed at
        /// 1000 attributes, levels, parameters and tasks.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> context = null)
        {
            var result = new ErrorQueryResultList();

            result.AddRange(Parameters.CBCData.QueryErrors());
            result.AddRange(Parameters.DemographicData.QueryErrors());

            result.AddRange(Parameters.AttributeModel.QueryErrors());
            // The loop below reads these coding methods by attribute position.
            var codes = Parameters.AttributeModel.AttributeCodingMethods.Values.ToArray();
            var attributeCount = Parameters.AttributeModel.Count;
            // All on an empty sequence is true, so a model with no attributes also gets this
            // error.
            if (codes.All(method => method == AttributeCodingMethod.Excluded))
            {
                result.Add(ErrorQueryResultType.Error, "All attributes are set to 'Excluded'.");
            }

            // When there are too many attributes, the per-attribute level checks are skipped.
            if (attributeCount > 1000)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: There are more attributes than your license allows.");
            }
            else if (attributeCount > 0)
            {
                for (var iAttr = 0; iAttr < attributeCount; iAttr++)
                {

                    var attr = Parameters.AttributeModel[iAttr];
                    // Only Linear and PartWorth attributes are checked for level counts;
                    // UserSpecified and Excluded ones are not.
                    switch (codes[iAttr])
                    {
                        case AttributeCodingMethod.Linear:
                            if (attr.Count > 1000)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: '{attr.Label}' [Linear] has more levels than your license allows.");
                            }
                            break;
                        case AttributeCodingMethod.PartWorth:
                            if (attr.Count > 1000)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: '{attr.Label}' [Part Worth] has more levels than your license allows.");
                            }
                            break;
                    }
                }
            }

            // Counts coded parameters under categorical effects coding. One more is added when the
            // data contain a none option, so 999 coded parameters plus a none makes 1000, which
            // still passes.
            var parameterCount = Parameters.AttributeModel.GetCodedParameterCount(VariableCodingMethod.CategoricalEffects, false);
            if (Parameters.CBCData.GetNoneOption() != CbcChoiceTaskNoneOption.NotPresent)
            {
                parameterCount++;
            }

            if (parameterCount > 1000)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The number of parameters to estimate is more than your license allows.");
            }

            // More than 1000 task entries in the data is an error.
            if (Parameters.CBCData.TaskInfoList.Length > 1000)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: There are more tasks than your license allows.");
            }

            if (!Parameters.MinGroups.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Minimum number of groups' ({Parameters.MinGroups.Value}) must be between {Parameters.MinGroups.Min} and {Parameters.MinGroups.Max}.");
            }

            if (!Parameters.MaxGroups.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Maximum number of groups' ({Parameters.MaxGroups.Value}) must be between {Parameters.MaxGroups.Min} and {Parameters.MaxGroups.Max}.");
            }

            // This is checked separately from the range checks, so it can appear alongside them.
            // For example, Min 5 and Max 3 gives this error even if both are in range.
            if (Parameters.MaxGroups.Value < Parameters.MinGroups.Value)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Maximum number of groups' ({Parameters.MaxGroups.Value}) must be greater than or equal to the 'Minimum number of groups' ({Parameters.MinGroups.Value}).");
            }

            if (!Parameters.NumReplications.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Number of replications for each solution' ({Parameters.NumReplications.Value}) must be between {Parameters.NumReplications.Min} and {Parameters.NumReplications.Max}.");
            }

            if (!Parameters.MaxIterations.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Maximum number of iterations' ({Parameters.MaxIterations.Value}) must be between {Parameters.MaxIterations.Min} and {Parameters.MaxIterations.Max}.");
            }

            if (!Parameters.ConvergenceLimit.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Convergence limit for log likelihood' ({Parameters.ConvergenceLimit.Value}) must be between {Parameters.ConvergenceLimit.Min} and {Parameters.ConvergenceLimit.Max}.");
            }

            if (!Parameters.TaskWeight.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Total task weight' ({Parameters.TaskWeight.Value}) must be between {Parameters.TaskWeight.Min} and {Parameters.TaskWeight.Max}.");
            }
            else
            {
                // Reached only when the weight is in range. Exact comparison means 0.9999 also
                // gets the warning.
                if(Parameters.TaskWeight.Value != 1.0)
                {
                    result.Add(ErrorQueryResultType.Warning, $"Warning: The 'Total task weight' ({Parameters.TaskWeight.Value}) should be 1.0 if the data are discrete choice.");
                }
            }

            // All four conditions must hold: best-worst responses, a dual-response none,
            // worst-only tasks and estimation of the none parameter. The result is a warning, not
            // an error.
            if (Parameters.CBCData.GetResponseType() == CbcChoiceTaskResponseType.BestWorst && 
                Parameters.CBCData.GetNoneOption() == CbcChoiceTaskNoneOption.DualResponse && 
                Parameters.BestWorstTaskType == CbcBestWorstBuildOptions.WorstOnly &&
                Parameters.EstimateNoneIfPresent) // dual response none + only worst tasks = bad estimation.  Not a technical error - just not a good idea.
            {
                result.Add(ErrorQueryResultType.Warning, "Warning: Estimating a dual response none with only worst tasks is not recommended.  Please consider turning off \"Include 'none' parameter if available\".");
            }

            // The constraint list runs its own checks first, with the attribute model passed under
            // the "AttributeTable" key. The loop below adds checks against coding methods.
            result.AddRange(((ISupportErrorQueries)Parameters.ConstraintList).QueryErrors(new Dictionary<string, object> { { "AttributeTable", Parameters.AttributeModel } }));
            if(Parameters.ConstraintList.Enabled)
            {
                // Enabled with no constraints is only a warning, and the loop below then does
                // nothing.
                if(Parameters.ConstraintList.ConstraintCount == 0)
                {
                    result.Add(ErrorQueryResultType.Warning, $"Warning: Constraints are enabled, but will be ignored because none are defined.");
                }

                // For each constraint the order is: attribute existence (warning), then exclusion
                // (warning), then coding compatibility (error). The first failure moves on to the
                // next constraint.
                for (var iConstraint = 0; iConstraint < Parameters.ConstraintList.ConstraintCount; iConstraint++)
                {
                    var eType = Parameters.ConstraintList.GetConstraintType(iConstraint);
                    switch (eType)
                    {
                        case CbcConstraintType.Level:
                            int iAttributeIndex1 = 0, iLevelIndex1a = 0, iLevelIndex1b = 0;
                            Parameters.ConstraintList.GetLevelConstraint(iConstraint, out iAttributeIndex1, out iLevelIndex1a, out iLevelIndex1b);
                            if (iAttributeIndex1 < 0 || iAttributeIndex1 >= Parameters.AttributeModel.Count)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because the attribute does not exist.");
                                // Inside the switch, continue goes to the next loop iteration,
                                // skipping the remaining checks for this constraint.
                                continue;
                            }
                            // Level indices from 0 up to and including the attribute's level count
                            // are accepted here.
                            if (iLevelIndex1a < 0 || iLevelIndex1a > Parameters.AttributeModel[iAttributeIndex1].Count ||
                                iLevelIndex1b < 0 || iLevelIndex1b > Parameters.AttributeModel[iAttributeIndex1].Count)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because one of the levels does not exist.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex1] == AttributeCodingMethod.Excluded)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because the attribute is excluded.");
                                continue;
                            }
                            // Level constraints are accepted only on PartWorth attributes. Linear
                            // and UserSpecified ones give an error.
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex1] != AttributeCodingMethod.PartWorth)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: Constraint #{iConstraint + 1} is not compatible with the attribute coding method (Linear/User-specified).");
                                continue;
                            }

                            break;
                        // A LinearZero constraint needs an attribute that is not PartWorth, the
                        // reverse of the Level case.
                        case CbcConstraintType.LinearZero:
                            int iAttributeIndex2 = 0; CbcConstraintComparator eComp = default(CbcConstraintComparator);
                            Parameters.ConstraintList.GetLinearZeroConstraint(iConstraint, out iAttributeIndex2, out eComp);
                            if (iAttributeIndex2 < 0 || iAttributeIndex2 >= Parameters.AttributeModel.Count)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because the attribute does not exist.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex2] == AttributeCodingMethod.Excluded)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because the attribute is excluded.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex2] == AttributeCodingMethod.PartWorth)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: Constraint #{iConstraint + 1} is not compatible with the attribute coding method (Part Worth).");
                                continue;
                            }

                            break;
                        // Both attributes must exist, be included, and not be PartWorth. The first
                        // failure found is the one reported.
                        case CbcConstraintType.TwoLinears:
                            int iAttributeIndex3a = 0, iAttributeIndex3b = 0;
                            CbcConstraintComparator eComp3 = default(CbcConstraintComparator);
                            Parameters.ConstraintList.GetTwoLinearsConstraint(iConstraint, out iAttributeIndex3a, out eComp3, out iAttributeIndex3b);
                            if (iAttributeIndex3a < 0 || iAttributeIndex3a >= Parameters.AttributeModel.Count ||
                                 iAttributeIndex3b < 0 || iAttributeIndex3b >= Parameters.AttributeModel.Count)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because one of the attributes does not exist.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex3a] == AttributeCodingMethod.Excluded)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because one of the attributes is excluded.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex3b] == AttributeCodingMethod.Excluded)
                            {
                                result.Add(ErrorQueryResultType.Warning, $"Warning: Ignoring constraint #{iConstraint + 1} because one of the attributes is excluded.");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex3a] == AttributeCodingMethod.PartWorth)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: Constraint #{iConstraint + 1} is not compatible with the attribute coding method (Part Worth).");
                                continue;
                            }
                            if (Parameters.AttributeModel.AttributeCodingMethods[iAttributeIndex3b] == AttributeCodingMethod.PartWorth)
                            {
                                result.Add(ErrorQueryResultType.Error, $"Error: Constraint #{iConstraint + 1} is not compatible with the attribute coding method (Part Worth).");
                                continue;
                            }

                            break;
                    }
                }
            }

            // Filter errors are collected whether or not the filter is enabled.
            result.AddRange((Parameters.RespondentFilterList).QueryErrors());

            if (!Parameters.RandomSeed.IsValid)
            {
                result.Add(ErrorQueryResultType.Error, $"Error: The 'Random seed' ({Parameters.RandomSeed.Value}) must be between {Parameters.RandomSeed.Min} and {Parameters.RandomSeed.Max}.");
            }

            // Unsaved changes are reported as an Error, so any step that stops on errors requires
            // Save first.
            if (IsDirty)
            {
                result.Add(ErrorQueryResultType.Error, "The project has not been saved.");
            }

            return result;
        }

        #endregion

        #region Project Factory Methods

        /// <summary>
        /// Only the extension changes, so "study.csv" gives "study.lclass" in the same folder.
        /// </summary>
        public static string CreateProjectFileName(string strDataFile)
        {
            return Path.ChangeExtension(strDataFile, ProjectExtension);
        }

        /// <summary>
        /// Factory methods share one sequence: construct, set the project path from the data file,
        /// import Parameters, then connect hooks. The result stays dirty until saved.
        /// </summary>
        public static ILClassProject CreateFromLegacyCho(string strDataFile, string[] astrImportFiles, bool bAddBakExtensions, IStatus status, IUserInteraction userInteraction, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new LClassProject(eventAggregator);
            project._projectFile = CreateProjectFileName(strDataFile);
            // Parameters must be in place before ConnectProjectHooks, which subscribes to its
            // children.
            project.Parameters = LClassv2Import.Import(strDataFile, astrImportFiles, bAddBakExtensions, status, userInteraction);

            // Hooks are connected after the import, so change events raised during the import are
            // not forwarded.
            ConnectProjectHooks(project, appsettings);

            return project;
        }

        public static ILClassProject CreateFromSingleCSV(string strDataFile, IStatus status, IUserInteraction userInteraction, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new LClassProject(eventAggregator);
            project._projectFile = CreateProjectFileName(strDataFile);
            project.Parameters = SingleCSVImport.Import(strDataFile, status, userInteraction, appsettings);

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        public static ILClassProject CreateFromDualCSV(string strDesignFile, string strResponseFile, CbcChoiceTaskNoneOption enumNone, CbcChoiceTaskResponseType enumResponse, IStatus status, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            var project = new LClassProject(eventAggregator);
            project._projectFile = CreateProjectFileName(strDesignFile);
            project.Parameters = DualCSVImport.Import(strDesignFile, strResponseFile, enumNone, enumResponse, status, request, appsettings);

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        /// <summary>
        /// A false result from Load yields null. An exception thrown by loading the file passes to
        /// the caller.
        /// </summary>
        public static ILClassProject OpenProject(string strProjectFile, IUserInteraction request, IApplicationSettings appsettings, IEventAggregator eventAggregator)
        {
            LClassProject project = new LClassProject(eventAggregator);

            if (!project.Load(strProjectFile, request))
            {
                return null;
            }

            ConnectProjectHooks(project, appsettings);

            return project;
        }

        /// <summary>
        /// Subscribes the five child objects' DirtyChanged events and passes the application
        /// settings to the data and demographics children. It throws when project is null.
        /// </summary>
        private static void ConnectProjectHooks(LClassProject project, IApplicationSettings appsettings)
        {
            if (project == null)
            {
                throw new NullReferenceException();
            }

            // Forwarding through Parameter_DirtyChanged means only Dirty notifications from these
            // children affect the project.
            project.Parameters.CBCData.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.DemographicData.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.ConstraintList.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.RespondentFilterList.DirtyChanged += project.Parameter_DirtyChanged;
            project.Parameters.RespondentWeightInfo.DirtyChanged += project.Parameter_DirtyChanged;

            // The children's settings are assigned directly, so the project's own
            // ApplicationSettings property is not set by this step.
            project.Parameters.CBCData.ApplicationSettings = appsettings;
            project.Parameters.DemographicData.ApplicationSettings = appsettings;
            // Runs after the settings are assigned, giving the demographics object the choice data
            // it is linked to.
            project.Parameters.DemographicData.Initialize(project.Parameters.CBCData);
        }

        #endregion
        #region Legacy File Export
        /// <summary>
        /// Extension used by CreateProjectFileName for new project files.
        /// </summary>
        [XmlIgnore]
        public const string ProjectExtension = ".lclass";

        /// <summary>
        /// A file-dialog filter in "description|pattern" form for project files.
        /// </summary>
        [XmlIgnore]
        public const string ProjectFilter = "Latent Class Project (*.lclass)|*.lclass||";

        #endregion
    }
}
