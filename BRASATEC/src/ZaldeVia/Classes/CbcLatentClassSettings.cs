/*
 * Holds the options for a latent class estimation run and moves them between several stores: the
 * versioned line-by-line project text format, clipboard XML and flat key/value settings
 * dictionaries. Each numeric or boolean option lives in its own setting object, and the type's
 * Value is what equality, hashing, cloning and every serializer read and write. The list of
 * optional output files is fixed at construction, and SelectedOutputOptions always starts with one
 * false entry per available key. Save writes the newest text format, and Load accepts it or any of
 * four older layouts. QueryErrors checks the values after they have been loaded or edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A settings object whose state is a set of setting instances plus one enum and one flag
    /// dictionary, so copies made with Clone are independent of the source.
    /// </summary>
    public class CbcLatentClassSettings : ISupportAdditionalOutputFiles, BRASATEC.Extensions.Core.ICloneable<CbcLatentClassSettings>, ICloneable, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
    {
        /// <summary>
        /// Output file codes mapped to display text, wrapped read-only so callers of
        /// AvailableOutputOptions cannot add or remove choices.
        /// </summary>
        private readonly ReadOnlyDictionary<string, string> _availableOutputOptions;
        /// <summary>
        /// Clipboard XML format version, kept as a string for the attribute and converted to an int
        /// for comparison in SetElement.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "2";
        public const string ClipboardXmlElementName = "cbclatentclasssettings";
        /// <summary>
        /// Text project format version written by Save, and the highest version that Load accepts.
        /// </summary>
        private const int CurrentVersion = 5;

        public CbcLatentClassSettings()
        {
            MinGroups = new IntegerSetting(1, 1, 100);
            MaxGroups = new IntegerSetting(5, 1, 100);
            ReplicationCount = new IntegerSetting(10, 1, 1000);
            MaxIterations = new IntegerSetting(100, 1, 10000);
            ConvergenceLimit = new DoubleSetting(0.001, 0.00001, 1);
            TaskWeight = new DoubleSetting(1, 1, 10);
            EstimateNoneIfPresent = new BooleanSetting(true);
            BestWorstTaskType = CbcBestWorstBuildOptions.None;
            TabulateSolutions = new BooleanSetting(false);
            DisplayRescaledUtilities = new BooleanSetting(true);
            RandomSeed = new IntegerSetting(1, 0, 10000);
            UseScaleConstraints = new BooleanSetting(false);

            // The keys here define every output option this object knows about, and Clone copies
            // exactly these keys.
            var availableOutputOptions = new Dictionary<string, string>
            {
                { "MEM", "Respondent membership & probabilities (CSV)" },
                { "SOL", "Group part-worth utilities (CSV)" },
            };

            _availableOutputOptions = new ReadOnlyDictionary<string, string>(availableOutputOptions);
            // Starts each available output as unselected, for example MEM=false and SOL=false, so
            // later indexer reads in Clone do not miss a key.
            SelectedOutputOptions = _availableOutputOptions.ToDictionary(kv => kv.Key, kv => false);
        }

        /// <summary>
        /// Compares the current values of every option rather than the setting instances, so a
        /// clone is equal to its source.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CbcLatentClassSettings other &&
                MinGroups.Value == other.MinGroups.Value &&
                MaxGroups.Value == other.MaxGroups.Value &&
                ReplicationCount.Value == other.ReplicationCount.Value &&
                MaxIterations.Value == other.MaxIterations.Value &&
                ConvergenceLimit.Value == other.ConvergenceLimit.Value &&
                TaskWeight.Value == other.TaskWeight.Value &&
                EstimateNoneIfPresent.Value == other.EstimateNoneIfPresent.Value &&
                BestWorstTaskType == other.BestWorstTaskType &&
                TabulateSolutions.Value == other.TabulateSolutions.Value &&
                DisplayRescaledUtilities.Value == other.DisplayRescaledUtilities.Value &&
                RandomSeed.Value == other.RandomSeed.Value &&
                UseScaleConstraints.Value == other.UseScaleConstraints.Value &&
                SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value).SequenceEqual(
                other.SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Combines the same fields in the same order as Equals, so objects that are equal get
        /// equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-add wrap around on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                int hash = 17;
                hash = (hash * 31) + MinGroups.Value.GetHashCode();
                hash = (hash * 31) + MaxGroups.Value.GetHashCode();
                hash = (hash * 31) + ReplicationCount.Value.GetHashCode();
                hash = (hash * 31) + MaxIterations.Value.GetHashCode();
                hash = (hash * 31) + ConvergenceLimit.Value.GetHashCode();
                hash = (hash * 31) + TaskWeight.Value.GetHashCode();
                hash = (hash * 31) + EstimateNoneIfPresent.Value.GetHashCode();
                hash = (hash * 31) + BestWorstTaskType.GetHashCode();
                hash = (hash * 31) + TabulateSolutions.Value.GetHashCode();
                hash = (hash * 31) + DisplayRescaledUtilities.Value.GetHashCode();
                hash = (hash * 31) + RandomSeed.Value.GetHashCode();
                hash = (hash * 31) + UseScaleConstraints.Value.GetHashCode();

                // Uses the same key ordering as Equals, so dictionary insertion order does not
                // change the hash.
                foreach (var b in SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value))
                {
                    hash = (hash * 31) + b.GetHashCode();
                }

                return hash;
            }
        }

        public override string ToString()
        {
            // Reflects over the public properties and skips any whose PropertyInfo text ends in
            // "Default". A property whose value's type exposes a Value property is printed as that
            // inner value, for example MinGroups=1, and every other property is printed as itself.
            return $"{nameof(CbcLatentClassSettings)}({string.Join(", ", GetType().GetProperties().Where(p => !p.ToString().EndsWith("Default")).Select(p => { object x = p.GetValue(this, null); System.Reflection.PropertyInfo y = x.GetType().GetProperty("Value"); if (y != null) { return $"{p.Name}={y.GetValue(x,null)}"; } else { return $"{p.Name}={p.GetValue(this,null)}"; } }))})";  
        }

        #region Options

        #region Algorithm Options

        public IntegerSetting MinGroups { get; set; }
        public IntegerSetting MaxGroups { get; set; }
        public IntegerSetting ReplicationCount { get; set; }
        public IntegerSetting MaxIterations { get; set; }

        #endregion Algorithm Options

        #region Advanced Options

        public DoubleSetting ConvergenceLimit { get; set; }
        public DoubleSetting TaskWeight { get; set; }
        public BooleanSetting EstimateNoneIfPresent { get; set; }
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

        public BooleanSetting TabulateSolutions { get; set; }
        public BooleanSetting DisplayRescaledUtilities { get; set; }
        public BooleanSetting UseScaleConstraints { get; set; }
        public IntegerSetting RandomSeed { get; set; }

        /// <returns>ObjectName, Description</returns>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            var result = new Dictionary<string, string>
            {
                { "Minimum number of groups", MinGroups.Value.ToString() },
                { "Maximum number of groups", MaxGroups.Value.ToString() },
                { "Number of replications", ReplicationCount.Value.ToString() },
                { "Maximum number of iterations", MaxIterations.Value.ToString() }
            };

            if (ConvergenceLimit.Value != ConvergenceLimit.Default)
            {
                // Formats with the current culture, because ToString is called without a provider.
                result["Convergence limit"] = ConvergenceLimit.Value.ToString();
            }
            if (TaskWeight.Value != TaskWeight.Default)
            {
                result["Task weight"] = TaskWeight.Value.ToString();
            }
            result["Estimate none if present"] = EstimateNoneIfPresent.Value.ToString();
            if (UseScaleConstraints.Value != UseScaleConstraints.Default)
            {
                // This entry is shown as Yes/No, while the estimate-none entry above uses
                // bool.ToString and so reads True/False.
                result["Use scale constraints"] = UseScaleConstraints.Value? "Yes" : "No";
            }
            if (RandomSeed.Value != RandomSeed.Default)
            {
                // Example: if RandomSeed.Value is 42 and that differs from its Default, the
                // summary gains "Random seed" = "42".
                result["Random seed"] = RandomSeed.Value.ToString();
            }

            return result;
        }

        #endregion Advanced Options

        #endregion Options

        #region Methods

        /// <summary>
        /// Returns if all algorithm options are default.
        /// </summary>
        public bool IsDefault()
        {
            // Covers the same five options that ResetToDefault resets. The comparison is between
            // each setting object and its Default value.
            return MinGroups == MinGroups.Default
                && MaxGroups == MaxGroups.Default
                && ReplicationCount == ReplicationCount.Default
                && MaxIterations == MaxIterations.Default
                && ConvergenceLimit == ConvergenceLimit.Default;
        }

        /// <summary>
        /// Returns if all advanced options are default.
        /// </summary>
        public bool IsAdvancedDefault()
        {
            // BestWorstTaskType has no setting object, so CbcBestWorstBuildOptions.None serves as
            // its default here and in ResetAdvancedToDefault.
            return TaskWeight == TaskWeight.Default
                && EstimateNoneIfPresent == EstimateNoneIfPresent.Default
                && BestWorstTaskType == CbcBestWorstBuildOptions.None
                && TabulateSolutions == TabulateSolutions.Default
                && DisplayRescaledUtilities == DisplayRescaledUtilities.Default
                && RandomSeed == RandomSeed.Default;
        }

        /// <summary>
        /// Resets all algorithm options to default values.
        /// </summary>
        public void ResetToDefault()
        {
            MinGroups.Value = MinGroups.Default;
            MaxGroups.Value = MaxGroups.Default;
            ReplicationCount.Value = ReplicationCount.Default;
            MaxIterations.Value = MaxIterations.Default;
            ConvergenceLimit.Value = ConvergenceLimit.Default;
        }

        /// <summary>
        /// Resets all advanced options to default values.
        /// </summary>
        public void ResetAdvancedToDefault()
        {
            TaskWeight.Value = TaskWeight.Default;
            EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Default;
            BestWorstTaskType = CbcBestWorstBuildOptions.None;
            TabulateSolutions.Value = TabulateSolutions.Default;
            DisplayRescaledUtilities.Value = DisplayRescaledUtilities.Default;
            RandomSeed.Value = RandomSeed.Default;
        }

        #endregion Methods

        #region Properties
        public IReadOnlyDictionary<string, string> AvailableOutputOptions { get { return _availableOutputOptions; } }
        /// <summary>
        /// Fixed text shown above the output file choices.
        /// </summary>
        public string UserInterfaceHeaderText { get { return "Advanced information for Latent Class runs is not automatically saved for each run. The files below may be useful in other analyses."; } }
        /// <summary>
        /// Getter-only, so the dictionary instance made in the constructor is kept for the object's
        /// lifetime and only its entries change.
        /// </summary>
        public IDictionary<string, bool> SelectedOutputOptions { get; }
        #endregion Properties

        #region Clone
        public CbcLatentClassSettings Clone()
        {
            // The nested `X = { Value = ... }` initializers set Value on the setting objects that
            // the new instance's own constructor created. The clone therefore shares no setting
            // instance with this object.
            var result = new CbcLatentClassSettings
            {
                MinGroups = { Value = MinGroups.Value },
                MaxGroups = { Value = MaxGroups.Value },
                ReplicationCount = { Value = ReplicationCount.Value },
                MaxIterations = { Value = MaxIterations.Value },
                ConvergenceLimit = { Value = ConvergenceLimit.Value },
                TaskWeight = { Value = TaskWeight.Value },
                EstimateNoneIfPresent = { Value = EstimateNoneIfPresent.Value },
                BestWorstTaskType = BestWorstTaskType,
                TabulateSolutions = { Value = TabulateSolutions.Value },
                DisplayRescaledUtilities = { Value = DisplayRescaledUtilities.Value },
                RandomSeed = { Value = RandomSeed.Value },
                UseScaleConstraints = { Value = UseScaleConstraints.Value }
            };

            // Copies only the keys listed in AvailableOutputOptions. The indexer read on this
            // object's dictionary expects each of those keys to be present.
            foreach (var key in AvailableOutputOptions.Keys)
            {
                result.SelectedOutputOptions[key] = SelectedOutputOptions[key];
            }

            return result;
        }

        /// <summary>
        /// The non-generic ICloneable entry point forwards to the typed Clone, so both return the
        /// same kind of copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }
        #endregion

        #region IClipboard

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Writes every option except the output file selections, which are not part of the
        /// clipboard XML. The enum is stored as its integer value.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement
            (
                ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("mingroups", MinGroups.Value),
                new XElement("maxgroups", MaxGroups.Value),
                new XElement("numreplications", ReplicationCount.Value),
                new XElement("maxiterations", MaxIterations.Value),
                new XElement("convergencelimit", ConvergenceLimit.Value),
                new XElement("taskweight", TaskWeight.Value),
                new XElement("estimatenone", EstimateNoneIfPresent.Value),
                new XElement("bestworsttasktype", (int)BestWorstTaskType),
                new XElement("tabulatesolutions", TabulateSolutions.Value),
                new XElement("displayrescaledutils", DisplayRescaledUtilities.Value),
                new XElement("randomseed", RandomSeed.Value),
                new XElement("usescaleconstraints", UseScaleConstraints.Value)
            );
        }

        public void SetElement(XElement xml)
        {
            // The element is ignored entirely when its name differs or its version attribute is
            // newer than "2". Older or equal versions are read.
            if ((xml.Name == ClipboardXmlElementName) && (Convert.ToInt32(xml.Attribute("version").Value) <= Convert.ToInt32(ClipboardXmlCurrentVersion)))
            {
                // The explicit XElement casts parse the element text and throw if an element is
                // missing or malformed, so a partly written element can leave some values already
                // assigned.
                MinGroups.Value = (int)xml.Element("mingroups");
                MaxGroups.Value = (int)xml.Element("maxgroups");
                ReplicationCount.Value = (int)xml.Element("numreplications");
                MaxIterations.Value = (int)xml.Element("maxiterations");
                ConvergenceLimit.Value = (double)xml.Element("convergencelimit");
                TaskWeight.Value = (double)xml.Element("taskweight");
                EstimateNoneIfPresent.Value = (bool)xml.Element("estimatenone");
                BestWorstTaskType = (CbcBestWorstBuildOptions)(int)xml.Element("bestworsttasktype");
                TabulateSolutions.Value = (bool)xml.Element("tabulatesolutions");
                DisplayRescaledUtilities.Value = (bool)xml.Element("displayrescaledutils");
                RandomSeed.Value = (int)xml.Element("randomseed");
                // Version 1 clipboard XML has no usescaleconstraints element, so that value is
                // read only at the current version. Otherwise the value this object already holds
                // is kept.
                if (Convert.ToInt32(xml.Attribute("version").Value) == Convert.ToInt32(ClipboardXmlCurrentVersion))
                {
                    UseScaleConstraints.Value = (bool)xml.Element("usescaleconstraints");
                }
            }
        }

        /// <summary>
        /// Starts from constructor defaults, so any value that SetElement skips, or the whole
        /// object when the element is rejected, keeps its default.
        /// </summary>
        public static CbcLatentClassSettings FromXml(XElement xml)
        {
            var result = new CbcLatentClassSettings();
            result.SetElement(xml);
            return result;
        }

        #endregion

        #region Load/Save
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the block is the format version, and it chooses which line layout
            // follows.
            var version = reader.ReadLineInt32();
            // Only versions older than current prompt for conversion. Declining stops the load
            // with an exception before any value is changed.
            if (version < CurrentVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (version)
            {
                case CurrentVersion:
                    LoadVersion5(reader);
                    break;
                case 4:
                    LoadVersion4(reader);
                    break;
                case 3:
                    LoadVersion3(reader);
                    break;
                case 2:
                    LoadVersion2(reader);
                    break;
                case 1:
                    LoadVersion1(reader);
                    break;
                // Versions above 5 or below 1 skip the conversion prompt and fail here, with the
                // reader's current line reported.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Reads the twelve values in exactly the order Save writes them, so the two methods must
        /// change together.
        /// </summary>
        private void LoadVersion5(TextStreamReader reader)
        {
            MinGroups.Value = reader.ReadLineInt32();
            MaxGroups.Value = reader.ReadLineInt32();
            ReplicationCount.Value = reader.ReadLineInt32();
            MaxIterations.Value = reader.ReadLineInt32();
            ConvergenceLimit.Value = reader.ReadLineDouble();
            TaskWeight.Value = reader.ReadLineDouble();
            EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            TabulateSolutions.Value = reader.ReadLineBoolean();
            DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
            RandomSeed.Value = reader.ReadLineInt32();
            UseScaleConstraints.Value = reader.ReadLineBoolean();

            // After the fixed lines comes a settings dictionary of output selections. Values are
            // read as booleans and fall back to false.
            var outputSettingsDictionary = reader.ReadSettingsDictionary();

            // Keys taken from the file overwrite or add entries. An available key that is absent
            // from the file keeps its current value.
            foreach (var key in outputSettingsDictionary.Keys)
            {
                SelectedOutputOptions[key] = outputSettingsDictionary.GetValueAsType(key, false);
            }
        }

        private void LoadVersion4(TextStreamReader reader)
        {
            MinGroups.Value = reader.ReadLineInt32();
            MaxGroups.Value = reader.ReadLineInt32();
            ReplicationCount.Value = reader.ReadLineInt32();
            MaxIterations.Value = reader.ReadLineInt32();
            ConvergenceLimit.Value = reader.ReadLineDouble();
            TaskWeight.Value = reader.ReadLineDouble();
            EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            TabulateSolutions.Value = reader.ReadLineBoolean();
            DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
            RandomSeed.Value = reader.ReadLineInt32();
            UseScaleConstraints.Value = reader.ReadLineBoolean();

            // Version 4 ends with three integer array lines. They are read and discarded only to
            // move the reader past them.
            reader.ReadLineInt32Array();
            reader.ReadLineInt32Array();
            reader.ReadLineInt32Array();
        }

        private void LoadVersion3(TextStreamReader reader)
        {
            MinGroups.Value = reader.ReadLineInt32();
            MaxGroups.Value = reader.ReadLineInt32();
            ReplicationCount.Value = reader.ReadLineInt32();
            MaxIterations.Value = reader.ReadLineInt32();
            ConvergenceLimit.Value = reader.ReadLineDouble();
            TaskWeight.Value = reader.ReadLineDouble();
            EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            // Versions 1 to 3 store an extra boolean after the best-worst type. It is read and
            // discarded to keep the following lines aligned.
            reader.ReadLineBoolean();
            TabulateSolutions.Value = reader.ReadLineBoolean();
            DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
            RandomSeed.Value = reader.ReadLineInt32();
            UseScaleConstraints.Value = reader.ReadLineBoolean();

            // Like version 4, version 3 ends with three integer array lines that are skipped.
            reader.ReadLineInt32Array();
            reader.ReadLineInt32Array();
            reader.ReadLineInt32Array();
        }

        /// <summary>
        /// Same layout as version 3 without the trailing arrays. Output selections are not in
        /// versions 1 to 4, so they keep their current values.
        /// </summary>
        private void LoadVersion2(TextStreamReader reader)
        {
            MinGroups.Value = reader.ReadLineInt32();
            MaxGroups.Value = reader.ReadLineInt32();
            ReplicationCount.Value = reader.ReadLineInt32();
            MaxIterations.Value = reader.ReadLineInt32();
            ConvergenceLimit.Value = reader.ReadLineDouble();
            TaskWeight.Value = reader.ReadLineDouble();
            EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            reader.ReadLineBoolean();
            TabulateSolutions.Value = reader.ReadLineBoolean();
            DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
            RandomSeed.Value = reader.ReadLineInt32();
            UseScaleConstraints.Value = reader.ReadLineBoolean();
        }

        /// <summary>
        /// Version 1 has no scale-constraint line, so UseScaleConstraints keeps whatever value this
        /// instance already held.
        /// </summary>
        private void LoadVersion1(TextStreamReader reader)
        {
            MinGroups.Value = reader.ReadLineInt32();
            MaxGroups.Value = reader.ReadLineInt32();
            ReplicationCount.Value = reader.ReadLineInt32();
            MaxIterations.Value = reader.ReadLineInt32();
            ConvergenceLimit.Value = reader.ReadLineDouble();
            TaskWeight.Value = reader.ReadLineDouble();
            EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            reader.ReadLineBoolean();
            TabulateSolutions.Value = reader.ReadLineBoolean();
            DisplayRescaledUtilities.Value = reader.ReadLineBoolean();
            RandomSeed.Value = reader.ReadLineInt32();
        }
        #endregion

        #region Save

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version line must come first, because Load reads it before choosing a layout.
            writer.WriteLine(CurrentVersion);

            writer.WriteLine(MinGroups);
            writer.WriteLine(MaxGroups);
            writer.WriteLine(ReplicationCount);
            writer.WriteLine(MaxIterations);

            // The convergence limit is formatted with the invariant culture, so a value such as
            // 0.001 is written with a period whatever the machine's locale. The other values are
            // passed to the writer as setting objects.
            writer.WriteLine(ConvergenceLimit.Value.ToFriendlyString(10, CultureInfo.InvariantCulture));

            writer.WriteLine(TaskWeight);
            writer.WriteLine(EstimateNoneIfPresent);
            // The enum is written as its integer value, matching the cast back in the Load
            // methods.
            writer.WriteLine((int)BestWorstTaskType);
            writer.WriteLine(TabulateSolutions);
            writer.WriteLine(DisplayRescaledUtilities);
            writer.WriteLine(RandomSeed);
            writer.WriteLine(UseScaleConstraints);

            // bool.ToString with a provider yields "True" or "False", which Load then reads back
            // as booleans through GetValueAsType.
            var outputSettingsDictionary = SelectedOutputOptions.ToDictionary(kv => kv.Key, kv => kv.Value.ToString(CultureInfo.InvariantCulture));

            writer.WriteSettingsDictionary(outputSettingsDictionary);
        }

        #endregion

        #region Error-Checking Methods

        /// <summary>
        /// Gathers every problem into one list instead of stopping at the first, so the user sees
        /// all invalid options together. Range checks rely on each setting's IsValid, with its Min
        /// and Max quoted in the message.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> a = null)
        {
            ErrorQueryResultList result = new ErrorQueryResultList();

            if (!MinGroups.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Minimum number of groups' ({MinGroups.Value}) must be between {MinGroups.Min} and {MinGroups.Max}.");
            }
            if (!MaxGroups.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Maximum number of groups' ({MaxGroups.Value}) must be between {MaxGroups.Min} and {MaxGroups.Max}.");
            }
            // Checked separately from the range checks. Minimum 4 with maximum 2 passes both range
            // checks but fails here.
            if (MaxGroups.Value < MinGroups.Value)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Maximum number of groups' ({MaxGroups.Value}) must be greater than or equal to the 'Minimum number of groups' ({MinGroups.Value}).");
            }

            if (!ReplicationCount.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Number of replications for each solution' ({ReplicationCount.Value}) must be between {ReplicationCount.Min} and {ReplicationCount.Max}.");
            }

            if (!MaxIterations.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Maximum number of iterations' ({MaxIterations.Value}) must be between {MaxIterations.Min} and {MaxIterations.Max}.");
            }

            if (!ConvergenceLimit.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Convergence limit for log likelihood' ({ConvergenceLimit.Value}) must be between {ConvergenceLimit.Min} and {ConvergenceLimit.Max}.");
            }

            if (!TaskWeight.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Total task weight' ({TaskWeight.Value}) must be between {TaskWeight.Min} and {TaskWeight.Max}.");
            }
            else if (TaskWeight.Value != 1)
            {
                result.Add(ErrorQueryResultType.HumanEngineeringWarning, $"Warning: The 'Total task weight' ({TaskWeight.Value}) should be 1.0 if the data are discrete choice.");
            }

            if (!RandomSeed.IsValid)
            {
                result.Add(ErrorQueryResultType.FatalError, $"Error: The 'Random seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
            }

            return result;
        }

        #endregion

        #region ISerializableSettings Members

        /// <summary>
        /// Each option is stored under a key built from the caller's prefix and a fixed name. The
        /// "Version" entry here is separate from the text file's CurrentVersion.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var result = new Dictionary<string, string>
            {
                { SerializationSettingHelpers.CreateKey(key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey(key, "MinGroups"), SerializationSettingHelpers.Serialize(MinGroups) },
                { SerializationSettingHelpers.CreateKey(key, "MaxGroups"), SerializationSettingHelpers.Serialize(MaxGroups) },
                { SerializationSettingHelpers.CreateKey(key, "ReplicationCount"), SerializationSettingHelpers.Serialize(ReplicationCount) },
                { SerializationSettingHelpers.CreateKey(key, "MaxIterations"), SerializationSettingHelpers.Serialize(MaxIterations) },
                { SerializationSettingHelpers.CreateKey(key, "ConvergenceLimit"), SerializationSettingHelpers.Serialize(ConvergenceLimit) },
                { SerializationSettingHelpers.CreateKey(key, "TaskWeight"), SerializationSettingHelpers.Serialize(TaskWeight) },
                { SerializationSettingHelpers.CreateKey(key, "EstimateNoneIfPresent"), SerializationSettingHelpers.Serialize(EstimateNoneIfPresent) },
                { SerializationSettingHelpers.CreateKey(key, "BestWorstTaskType"), SerializationSettingHelpers.Serialize(BestWorstTaskType) },
                { SerializationSettingHelpers.CreateKey(key, "TabulateSolutions"), SerializationSettingHelpers.Serialize(TabulateSolutions) },
                { SerializationSettingHelpers.CreateKey(key, "DisplayRescaledUtilities"), SerializationSettingHelpers.Serialize(DisplayRescaledUtilities) },
                { SerializationSettingHelpers.CreateKey(key, "UseScaleConstraints"), SerializationSettingHelpers.Serialize(UseScaleConstraints) },
                { SerializationSettingHelpers.CreateKey(key, "RandomSeed"), SerializationSettingHelpers.Serialize(RandomSeed) }
            };

            // Each output selection gets its own three-part key, one per dictionary entry, so the
            // flat dictionary can hold any number of them.
            foreach (var kv in SelectedOutputOptions)
            {
                result[SerializationSettingHelpers.CreateKey(key, "SelectedOutputOptions", kv.Key)] = SerializationSettingHelpers.Serialize(kv.Value);
            }

            return result;
        }

        /// <summary>
        /// The Version key is not read. Missing integer and double keys fall back to int.MinValue
        /// or NaN rather than to defaults, and missing booleans fall back to false.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            MinGroups.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MinGroups"), int.MinValue);
            MaxGroups.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MaxGroups"), int.MinValue);
            ReplicationCount.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ReplicationCount"), int.MinValue);
            MaxIterations.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "MaxIterations"), int.MinValue);
            ConvergenceLimit.Value = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "ConvergenceLimit"), double.NaN);
            TaskWeight.Value = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "TaskWeight"), double.NaN);
            EstimateNoneIfPresent.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "EstimateNoneIfPresent"), false);
            // This generic getter has no fallback argument, unlike the other calls above.
            BestWorstTaskType = SerializationSettingHelpers.Get<CbcBestWorstBuildOptions>(settings, SerializationSettingHelpers.CreateKey(key, "BestWorstTaskType"));
            TabulateSolutions.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "TabulateSolutions"), false);
            DisplayRescaledUtilities.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "DisplayRescaledUtilities"), false);
            UseScaleConstraints.Value = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseScaleConstraints"), false);
            RandomSeed.Value = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "RandomSeed"), int.MinValue);

            // Loops over a copied array of the keys because the loop body writes into the same
            // dictionary.
            foreach (var k in SelectedOutputOptions.Keys.ToArray())
            {
                var settingKey = SerializationSettingHelpers.CreateKey(key, "SelectedOutputOptions", k);
                // Only options already known to this object are read, and one missing from the
                // settings keeps its current value. Extra keys in the settings are ignored.
                if (settings.ContainsKey(settingKey))
                {
                    SelectedOutputOptions[k] = SerializationSettingHelpers.GetBoolean(settings, settingKey, false);
                }
            }
        }

        #endregion

    }
}
