/*
 * Holds the settings for a hierarchical Bayes run on choice data: twelve estimation values, a
 * nested population-model settings object and a set of on/off flags for extra output files. The
 * values travel through three formats: clipboard XML via GetElement and SetElement (without the
 * output flags), a line-based project file via Save and Load, and a keyed string dictionary via
 * ToSettingsDictionary and LoadFromSettingsDictionary. Save writes a fixed line order that Load's
 * newest case must read back in the same order, while older file layouts are converted on load.
 * Equals, GetHashCode and Clone cover the same values, and QueryErrors reports out-of-range
 * values.
 */
using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Analysis.Build.Cbc.Abstractions;
    using BRASATEC.Data.XmlSerializers.Core;
    using BRASATEC.Data.VariableCoding.Abstractions;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.Serialization.Dictionary;
    using BRASATEC.ZaldeVia.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using PriorCovarianceMatrixInfo = BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
    using AlphaMatrixInfo = BRASATEC.Desktop.Data.AlphaMatrixInfo;
    using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

    /// <summary>
    /// HB settings
    /// </summary>
    public class CbcHbSettings : ISupportHbPopulationModelSettings, ISupportAdditionalOutputFiles, ICloneable<CbcHbSettings>, ICloneable, IClipboardXml, IPersistProjectData, ISupportErrorQueries, ISerializeSettings
    {
        #region Fields, Constructor
        /// <summary>
        /// Maps each three-letter output-file code to the text shown for it. It is built once in
        /// the constructor around a dictionary nothing else references, so its seven entries never
        /// change. They define the key set that SelectedOutputOptions starts with and that Clone
        /// copies.
        /// </summary>
        private readonly ReadOnlyDictionary<string, string> _availableOutputOptions;
        /// <summary>
        /// GetElement writes this as the version attribute, and SetElement ignores any element
        /// whose version attribute differs. Raising it therefore makes older clipboard XML load as
        /// no change at all.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Root element name for clipboard XML; SetElement checks it before reading anything.
        /// </summary>
        public const string ClipboardXmlElementName = "cbchbsettings";
        /// <summary>
        /// Save writes this as the first line. Load reads this layout directly, sends lower numbers
        /// through conversion and rejects any number without a matching case.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcHbSettings"/> class.
        /// </summary>
        public CbcHbSettings()
        {
            // Each setting is given three numbers here. IsEstimationDefault and
            // ResetEstimationToDefault work against each setting's Default, and QueryErrors
            // reports against its Min and Max.
            BurnInIterations = new IntegerSetting(20000, 0, 1000000);
            SavedDraws = new IntegerSetting(10000, 1, 1000000);
            SkipDraws = new IntegerSetting(5, 1, 100);
            SkipGraph = new IntegerSetting(1, 1, 1000);
            SkipLog = new IntegerSetting(100, 1, 100000);
            SaveDraws = new BooleanSetting(false);
            TaskWeight = new DoubleSetting(1, 1, 10);
            EstimateNoneIfPresent = new BooleanSetting(true);
            // IsEstimationDefault and ResetEstimationToDefault repeat these two enum defaults as
            // literals, so a change here must be made there too.
            BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
            VariableCoding = VariableCodingMethod.CategoricalEffects;
            TargetAcceptance = new DoubleSetting(0.3, 0.01, 0.99);
            RandomSeed = new IntegerSetting(1, 0, 10000);
            // SetElement and the version-1 branch of Load replace this object rather than filling
            // it, so a reference taken earlier can end up pointing at a detached object.
            PopulationModelSettings = new HbPopulationModelSettings();

            // The keys are the codes used in SelectedOutputOptions, in the project file and in the
            // settings dictionary; the values are display text only.
            var allOptions = new Dictionary<string, string>
            {
                { "LOG", "Estimation history (LOG)" },
                { "ALP", "Successive estimates of alpha (CSV)" },
                { "COV", "Successive variance-covariance matrix of mean part-worths (CSV)" },
                { "BET", "Successive mean part-worth estimates (CSV)" },
                { "PRC", "Prior covariance matrix (CSV)" },
                { "STD", "Standard deviations of random draws (CSV)" },
                { "SUM", "Summary estimates of population (TXT)" }
            };

            _availableOutputOptions = new ReadOnlyDictionary<string, string>(allOptions);

            // Every known code starts switched off. The dictionary itself is never replaced,
            // because the property has no setter; only its entries change.
            SelectedOutputOptions = _availableOutputOptions.ToDictionary(kv => kv.Key, kv => false);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current <see cref="CbcHbSettings"/>.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Compares every estimation value, the nested settings through their own Equals, and
            // the output flags. Doubles are compared with == and no tolerance. For the flags, both
            // sides are ordered by key and only the values are compared in that order, so the keys
            // themselves are never checked.
            var castSettings = obj as CbcHbSettings;
            return (castSettings != null) &&
                   (BestWorstTaskType == castSettings.BestWorstTaskType) &&
                   (BurnInIterations.Value == castSettings.BurnInIterations.Value) &&
                   (SavedDraws.Value == castSettings.SavedDraws.Value) &&
                   (SkipDraws.Value == castSettings.SkipDraws.Value) &&
                   (SkipGraph.Value == castSettings.SkipGraph.Value) &&
                   (SkipLog.Value == castSettings.SkipLog.Value) &&
                   (SaveDraws.Value == castSettings.SaveDraws.Value) &&
                   (TaskWeight.Value == castSettings.TaskWeight.Value) &&
                   (EstimateNoneIfPresent.Value == castSettings.EstimateNoneIfPresent.Value) && (VariableCoding == castSettings.VariableCoding) && (TargetAcceptance.Value == castSettings.TargetAcceptance.Value) && (RandomSeed.Value == castSettings.RandomSeed.Value) && (PopulationModelSettings.Equals(castSettings.PopulationModelSettings)) && (SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value).SequenceEqual(castSettings.SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value)));
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Starts at 17 and folds in each part as hash*31+part, taking the same values Equals
            // compares, so equal instances hash alike. The unchecked block lets the product wrap
            // around instead of throwing. Every input is settable, so the hash changes whenever
            // any setting changes.
            unchecked
            {
                var hashCode = 17;
                hashCode = (hashCode * 31) + BestWorstTaskType.GetHashCode();
                hashCode = (hashCode * 31) + BurnInIterations.Value.GetHashCode();
                hashCode = (hashCode * 31) + SavedDraws.Value.GetHashCode();
                hashCode = (hashCode * 31) + SkipDraws.Value.GetHashCode();
                hashCode = (hashCode * 31) + SkipGraph.Value.GetHashCode();
                hashCode = (hashCode * 31) + SkipLog.Value.GetHashCode();
                hashCode = (hashCode * 31) + SaveDraws.Value.GetHashCode();
                hashCode = (hashCode * 31) + TaskWeight.Value.GetHashCode();
                hashCode = (hashCode * 31) + EstimateNoneIfPresent.Value.GetHashCode();
                hashCode = (hashCode * 31) + VariableCoding.GetHashCode();
                hashCode = (hashCode * 31) + TargetAcceptance.Value.GetHashCode();
                hashCode = (hashCode * 31) + RandomSeed.Value.GetHashCode();
                hashCode = (hashCode * 31) + PopulationModelSettings.GetHashCode();
                // Flags are taken in key order, so two dictionaries filled in different insertion
                // orders give the same hash, matching how Equals orders them.
                foreach (var value in SelectedOutputOptions.OrderBy(x => x.Key).Select(x => x.Value))
                {
                    hashCode = (hashCode * 31) + value.GetHashCode();
                }
                return hashCode;
            }
        }

        /// <summary>
        /// Returns a type string.
        /// </summary>
        public override string ToString()
        {
            // Lists every public property as Name=value. PropertyInfo.ToString gives the type
            // followed by the name, so the EndsWith test filters on the property name.
            var properties = GetType().GetProperties().Where(p => !p.ToString().EndsWith("Default"));
            return "CbcHbSettings(" + string.Join(", ", properties.Select(p =>
            {
                // GetType is called on each value, so every public property must be non-null when
                // this runs.
                var value = p.GetValue(this);
                // For setting objects the inner Value is printed instead of the wrapper. Other
                // types, such as enums or dictionaries, fall back to their own ToString, so a
                // dictionary prints its type name rather than its contents.
                var valueProperty = value.GetType().GetProperty("Value");
                if (valueProperty != null)
                {
                    return $"{p.Name}={valueProperty.GetValue(value)?.ToString()}";
                }
                else
                {
                    return $"{p.Name}={p.GetValue(this)?.ToString()}";
                }
            })) + ")";
        }
        #endregion
        #region Properties

        #region Estimation
        /// <summary>
        /// Gets or sets the number of burn-in iterations.
        /// </summary>
        public IntegerSetting BurnInIterations
        { get; set; }

        /// <summary>
        /// Gets or sets the number of draws used for each respondent. When printing the respondent level file, you can specify about how many saved draws for each respondent you want. These draws will be combined/condensed as the last step of the HB estimation. This guarantees that the number of rows/draws in the population level file is exactly what you specified.
        /// </summary>
        public IntegerSetting SavedDraws
        { get; set; }

        /// <summary>
        /// Gets the skip draws.
        /// </summary>
        public IntegerSetting SkipDraws
        { get; set; }

        /// <summary>
        /// Gets or sets the skip graph.
        /// </summary>
        public IntegerSetting SkipGraph
        { get; set; }

        /// <summary>
        /// Gets the skip.
        /// </summary>
        public IntegerSetting SkipLog
        { get; set; }

        /// <summary>
        /// Gets if draws are saved.
        /// </summary>
        public BooleanSetting SaveDraws
        { get; set; }

        /// <summary>
        /// Gets or sets the experimental weight.
        /// </summary>
        public DoubleSetting TaskWeight
        { get; set; }

        /// <summary>
        /// Gets or sets true if low or high should be set to none, when present.
        /// </summary>
        public BooleanSetting EstimateNoneIfPresent
        { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the BestWorst estimation includes the BW or both with BW.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType
        { get; set; }

        /// <summary>
        /// Gets or sets the coding method.
        /// </summary>
        public VariableCodingMethod VariableCoding
        { get; set; }

        /// <summary>
        /// Gets or sets the target acceptance.
        /// </summary>
        public DoubleSetting TargetAcceptance
        { get; set; }

        /// <summary>
        /// Gets or sets the random seed.
        /// </summary>
        public IntegerSetting RandomSeed
        { get; set; }
        #endregion

        /// <summary>
        /// Builds label-to-text pairs for display. The values use ToString with no culture, so
        /// decimals follow the current culture. SkipDraws, SkipGraph and SkipLog are not listed.
        /// </summary>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            var dictionary = new Dictionary<string, string>
            {
                { "Number of iterations before using results", BurnInIterations.Value.ToString() },
                { "Number of draws used for each respondent", SavedDraws.Value.ToString() },
                { "Save random draws", SaveDraws.Value ? "Yes" : "No" },
                { "Total task weight for constant sum data", TaskWeight.Value.ToString() },
                { "Estimate none if available", EstimateNoneIfPresent.Value ? "Yes" : "No" }
            };

            // The task-type line appears only when it differs from the BestAndWorst default.
            if (BestWorstTaskType != CbcBestWorstBuildOptions.BestAndWorst)
            {
                dictionary["Task types included"] = BestWorstTaskType.ToDescription();
            }

            // Only CategoricalEffects reads as "Effects"; every other coding method is shown as
            // "Dummy".
            dictionary["Variable coding"] = VariableCoding == VariableCodingMethod.CategoricalEffects ? "Effects" : "Dummy";
            dictionary["Target acceptance"] = TargetAcceptance.Value.ToString();
            dictionary["Random seed"] = RandomSeed.Value.ToString();

            // Population-model entries are added last through the indexer. An entry sharing a
            // label with one above replaces it instead of throwing, as Add would.
            foreach (var item in PopulationModelSettings.GetAnalysisSettingsSummary())
            {
                dictionary[item.Key] = item.Value;
            }

            return dictionary;
        }

        /// <summary>
        /// Covers only the twelve estimation values. IsAdvancedDefault judges the nested population
        /// settings, and neither method looks at the output flags. The enum checks use the same
        /// literals as the constructor.
        /// </summary>
        public bool IsEstimationDefault()
        {
            return BurnInIterations.Value == BurnInIterations.Default &&
                   SavedDraws.Value == SavedDraws.Default &&
                   SkipDraws.Value == SkipDraws.Default &&
                   SkipGraph.Value == SkipGraph.Default &&
                   SkipLog.Value == SkipLog.Default &&
                   SaveDraws.Value == SaveDraws.Default &&
                   TaskWeight.Value == TaskWeight.Default &&
                   EstimateNoneIfPresent.Value == EstimateNoneIfPresent.Default &&
                   BestWorstTaskType == CbcBestWorstBuildOptions.BestAndWorst &&
                   TargetAcceptance.Value == TargetAcceptance.Default &&
                   VariableCoding == VariableCodingMethod.CategoricalEffects &&
                   RandomSeed.Value == RandomSeed.Default;
        }

        public bool IsAdvancedDefault()
        {
            return PopulationModelSettings.IsDefault();
        }

        /// <summary>
        /// Restores the same twelve values IsEstimationDefault checks, field for field.
        /// PopulationModelSettings and SelectedOutputOptions are left as they are.
        /// </summary>
        public void ResetEstimationToDefault()
        {
            BurnInIterations.Value = BurnInIterations.Default;
            SavedDraws.Value = SavedDraws.Default;
            SkipDraws.Value = SkipDraws.Default;
            SkipGraph.Value = SkipGraph.Default;
            SkipLog.Value = SkipLog.Default;
            SaveDraws.Value = SaveDraws.Default;
            TaskWeight.Value = TaskWeight.Default;
            EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Default;
            BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
            TargetAcceptance.Value = TargetAcceptance.Default;
            VariableCoding = VariableCodingMethod.CategoricalEffects;
            RandomSeed.Value = RandomSeed.Default;
        }
        #region IHbSettings
        /// <summary>
        /// Gets or sets the settings for the HB covariate model.
        /// </summary>
        public HbPopulationModelSettings PopulationModelSettings
        { get; set; }
        #endregion

        #region ISupportAdditionalOutputFiles
        /// <summary>
        /// Exposes the fixed code-to-text map through the read-only wrapper, so callers cannot add
        /// entries through it.
        /// </summary>
        public IReadOnlyDictionary<string, string> AvailableOutputOptions => _availableOutputOptions;

        public string UserInterfaceHeaderText => "Advanced information for HB runs is not automatically saved for each run. " +
                    "The files below may be useful for statistical testing and advanced convergence tests.";

        /// <summary>
        /// Keyed by the same codes. The dictionary object is fixed, but Load,
        /// LoadFromSettingsDictionary and Clone change its entries, and Load can add codes that are
        /// not in AvailableOutputOptions.
        /// </summary>
        public IDictionary<string, bool> SelectedOutputOptions { get; }
        #endregion
        #endregion

        #region Clone
        /// <summary>
        /// Clones this instance.
        /// </summary>
        public CbcHbSettings Clone()
        {
            // Starts from a fresh instance so the clone gets its own setting objects, with the
            // constructor's ranges and defaults, and then copies only the current values across.
            // The nested settings are copied through their own Clone.
            var clone = new CbcHbSettings();

            clone.BurnInIterations.Value = this.BurnInIterations.Value;
            clone.SavedDraws.Value = SavedDraws.Value;
            clone.SkipDraws.Value = SkipDraws.Value;
            clone.SkipGraph.Value = SkipGraph.Value;
            clone.SkipLog.Value = SkipLog.Value;
            clone.SaveDraws.Value = SaveDraws.Value;
            clone.TaskWeight.Value = TaskWeight.Value;
            clone.EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Value;
            clone.BestWorstTaskType = BestWorstTaskType;
            clone.VariableCoding = VariableCoding;
            clone.TargetAcceptance.Value = TargetAcceptance.Value;
            clone.RandomSeed.Value = RandomSeed.Value;
            clone.PopulationModelSettings = this.PopulationModelSettings.Clone();

            // Only the seven known codes are copied, so a code that Load added outside that set is
            // not carried to the clone. Indexing this.SelectedOutputOptions needs every known code
            // present; the constructor adds them all and nothing here removes one.
            foreach (var option in AvailableOutputOptions.Keys)
            {
                clone.SelectedOutputOptions[option] = this.SelectedOutputOptions[option];
            }

            return clone;
        }
        #endregion
        /// <summary>
        /// Clones this instance.
        /// </summary>
        object ICloneable.Clone()
        {
            // Explicit interface member, so ICloneable callers get the same copy as the typed
            // Clone, returned as object.
            return Clone();
        }

        #region IClipboardXml
        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Writes one child element per estimation value, with enums as their integer values and
        /// the nested settings as an XML string inside covariatessettings. The output flags are not
        /// included, so pasting keeps the target's own flags.
        /// </summary>
        public XElement GetElement()
        {
            var root = new XElement(ClipboardXmlElementName);
            root.Add(
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("numburniniterations", BurnInIterations.Value),
                new XElement("numsaveddraws", SavedDraws.Value),
                new XElement("skipdraw", SkipDraws.Value),
                new XElement("skipgraph", SkipGraph.Value),
                new XElement("skiplog", SkipLog.Value),
                new XElement("savedraws", SaveDraws.Value),
                new XElement("taskweight", TaskWeight.Value),
                new XElement("estimatenoneifpresent", EstimateNoneIfPresent.Value),
                new XElement("bestworsttasktype", (int)BestWorstTaskType),
                new XElement("variablecoding", (int)VariableCoding),
                new XElement("targetacceptance", TargetAcceptance.Value),
                new XElement("randomseed", RandomSeed.Value),
                new XElement("covariatessettings", XmlSerializer<HbPopulationModelSettings>.WriteToString(this.PopulationModelSettings))
                );
            return root;
        }

        public void SetElement(XElement xml)
        {
            // A wrong root name or version leaves the instance untouched with no error. FromXml
            // then hands back a default instance.
            if ((xml.Name == ClipboardXmlElementName) && (xml.Attribute("version").Value == ClipboardXmlCurrentVersion))
            {
                // XElement's explicit casts parse with XmlConvert, so numbers and booleans are
                // read independently of culture. A cast to a non-nullable type throws when its
                // element is missing, and any values assigned before that point stay changed.
                this.BurnInIterations.Value = (int)xml.Element("numburniniterations");
                this.SavedDraws.Value = (int)xml.Element("numsaveddraws");
                this.SkipDraws.Value = (int)xml.Element("skipdraw");
                this.SkipGraph.Value = (int)xml.Element("skipgraph");
                this.SkipLog.Value = (int)xml.Element("skiplog");
                this.SaveDraws.Value = (bool)xml.Element("savedraws");
                this.TaskWeight.Value = (double)xml.Element("taskweight");
                this.EstimateNoneIfPresent.Value = (bool)xml.Element("estimatenoneifpresent");
                // Enum values are cast straight from the stored integers, matching the (int) casts
                // in GetElement.
                this.BestWorstTaskType = (CbcBestWorstBuildOptions)(int)xml.Element("bestworsttasktype");
                this.VariableCoding = (VariableCodingMethod)(int)xml.Element("variablecoding");
                this.TargetAcceptance.Value = (double)xml.Element("targetacceptance");
                this.RandomSeed.Value = (int)xml.Element("randomseed");
                // Replaces the nested settings object instead of updating it in place.
                this.PopulationModelSettings = XmlSerializer<HbPopulationModelSettings>.ReadFromString((string)xml.Element("covariatessettings"));
            }
        }

        /// <summary>
        /// From xml.
        /// </summary>
        /// <param name="xml"></param>
        public static CbcHbSettings FromXml(XElement xml)
        {
            // Starts from constructor defaults, so if SetElement rejects the element the caller
            // still gets a default instance.
            var item = new CbcHbSettings();
            item.SetElement(xml);
            return item;
        }
        #endregion

        #region IPersistProjectData
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The version number on the first line decides which layout follows. A number below
            // the current one needs the reader's consent before it is converted.
            var fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    // Declining conversion aborts the load with this exception, before any value
                    // has been assigned.
                    throw new ProjectConversionCanceledException();
                }
            }

            // All four layouts begin with the same twelve values in the same order; they differ
            // only in what follows.
            switch (fileVersion)
            {
                // Current layout, read in exactly the order Save writes it. Any change to Save
                // needs the same change here and a new version number.
                case 4:
                    {
                        this.BurnInIterations.Value = reader.ReadLineInt32();
                        this.SavedDraws.Value = reader.ReadLineInt32();
                        this.SkipDraws.Value = reader.ReadLineInt32();
                        this.SkipGraph.Value = reader.ReadLineInt32();
                        this.SkipLog.Value = reader.ReadLineInt32();
                        this.SaveDraws.Value = reader.ReadLineBoolean();
                        this.TaskWeight.Value = reader.ReadLineDouble();
                        this.EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
                        this.BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
                        this.VariableCoding = (VariableCodingMethod)reader.ReadLineInt32();
                        this.TargetAcceptance.Value = reader.ReadLineDouble();
                        this.RandomSeed.Value = reader.ReadLineInt32();

                        PopulationModelSettings.Load(reader, projectConversion, dependencies);

                        // Flags are stored as a dictionary of strings, and GetValueAsType falls
                        // back to false. Keys are assigned as they come, so an unknown code is
                        // added rather than skipped. A known code missing from the file keeps its
                        // current value.
                        var settings = reader.ReadSettingsDictionary();
                        foreach (var item in settings.Keys)
                        {
                            SelectedOutputOptions[item] = settings.GetValueAsType(item, false);
                        }
                    }
                    break;
                // In this layout the prior covariance matrix comes before the nested settings,
                // stored as a separate enabled flag and an XML block.
                case 3:
                    {
                        this.BurnInIterations.Value = reader.ReadLineInt32();
                        this.SavedDraws.Value = reader.ReadLineInt32();
                        this.SkipDraws.Value = reader.ReadLineInt32();
                        this.SkipGraph.Value = reader.ReadLineInt32();
                        this.SkipLog.Value = reader.ReadLineInt32();
                        this.SaveDraws.Value = reader.ReadLineBoolean();
                        this.TaskWeight.Value = reader.ReadLineDouble();
                        this.EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
                        this.BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
                        this.VariableCoding = (VariableCodingMethod)reader.ReadLineInt32();
                        this.TargetAcceptance.Value = reader.ReadLineDouble();
                        this.RandomSeed.Value = reader.ReadLineInt32();

                        var enabled = reader.ReadLineBoolean();
                        // Opening and closing tags are renamed to PriorCovarianceMatrixInfo before
                        // the block is deserialized as that type. For example,
                        // "<PriorCovarianceMatrix>" becomes "<PriorCovarianceMatrixInfo>" and
                        // "</PriorCovarianceMatrix>" becomes "</PriorCovarianceMatrixInfo>". The
                        // \b keeps a tag already named PriorCovarianceMatrixInfo from matching,
                        // since the "I" continues the word.
                        var string1 = Regex.Replace(reader.ReadTextBlock(), "(\\<\\/?PriorCovarianceMatrix\\b)([^>]*\\>)", "$1Info$2");
                        var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo>.ReadFromString(string1);

                        // discard
                        reader.ReadLineInt32Array();
                        // These three arrays are read only to move the reader past them and their
                        // contents are dropped. Leaving out the reads would misalign every line
                        // after them.
                        reader.ReadLineInt32Array();
                        reader.ReadLineInt32Array();

                        // The nested settings load first and the prior matrix and its enabled flag
                        // are assigned afterwards, so the values read above win over whatever Load
                        // set.
                        PopulationModelSettings.Load(reader, projectConversion, dependencies);
                        PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                        PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enabled;
                    }
                    break;
                // Same as the version-3 layout, but with no discarded arrays between the prior
                // matrix and the nested settings.
                case 2:
                    {
                        this.BurnInIterations.Value = reader.ReadLineInt32();
                        this.SavedDraws.Value = reader.ReadLineInt32();
                        this.SkipDraws.Value = reader.ReadLineInt32();
                        this.SkipGraph.Value = reader.ReadLineInt32();
                        this.SkipLog.Value = reader.ReadLineInt32();
                        this.SaveDraws.Value = reader.ReadLineBoolean();
                        this.TaskWeight.Value = reader.ReadLineDouble();
                        this.EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
                        this.BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
                        this.VariableCoding = (VariableCodingMethod)reader.ReadLineInt32();
                        this.TargetAcceptance.Value = reader.ReadLineDouble();
                        this.RandomSeed.Value = reader.ReadLineInt32();

                        var enabled = reader.ReadLineBoolean();

                        // Same tag rename as for version 3, before deserializing.
                        var string1 = Regex.Replace(reader.ReadTextBlock(), "(\\<\\/?PriorCovarianceMatrix\\b)([^>]*\\>)", "$1Info$2");
                        var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo>.ReadFromString(string1);

                        // Assigning after Load keeps the prior matrix read above, as in version 3.
                        PopulationModelSettings.Load(reader, projectConversion, dependencies);
                        PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                        PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enabled;
                    }
                    break;
                // Oldest layout. The nested settings are stored as two values followed by two XML
                // blocks rather than in their own format, so a new settings object is built here
                // instead of calling its Load.
                case 1:
                    {
                        this.BurnInIterations.Value = reader.ReadLineInt32();
                        this.SavedDraws.Value = reader.ReadLineInt32();
                        this.SkipDraws.Value = reader.ReadLineInt32();
                        this.SkipGraph.Value = reader.ReadLineInt32();
                        this.SkipLog.Value = reader.ReadLineInt32();
                        this.SaveDraws.Value = reader.ReadLineBoolean();
                        this.TaskWeight.Value = reader.ReadLineDouble();
                        this.EstimateNoneIfPresent.Value = reader.ReadLineBoolean();
                        this.BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
                        this.VariableCoding = (VariableCodingMethod)reader.ReadLineInt32();
                        this.TargetAcceptance.Value = reader.ReadLineDouble();
                        this.RandomSeed.Value = reader.ReadLineInt32();

                        // Only prior degrees of freedom and prior variance come from the file;
                        // every other nested value keeps the default of a freshly constructed
                        // HbPopulationModelSettings.
                        var covarianceSettings = new HbPopulationModelSettings
                        {
                            PriorDegreesOfFreedom = { Value = reader.ReadLineInt32() },
                            PriorVariance = { Value = reader.ReadLineDouble() },
                        };

                        // Replaces the existing nested object, so the alpha and prior matrices
                        // below are set on this new one.
                        this.PopulationModelSettings = covarianceSettings;

                        var enabled = reader.ReadLineBoolean();

                        // we must transform till we get the proper conversions finished
                        var string1 = reader.ReadTextBlock();
                        // Same rename as the later layouts, so the prior matrix XML deserializes
                        // as the Info type.
                        string1 = Regex.Replace(string1, "(\\<\\/?PriorCovarianceMatrix\\b)([^>]*\\>)", "$1Info$2");
                        var priorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo>.ReadFromString(string1);

                        var string2 = reader.ReadTextBlock();
                        // The second block holds the alpha matrix and gets the matching rename;
                        // for example, "<AlphaMatrix>" becomes "<AlphaMatrixInfo>".
                        string2 = Regex.Replace(string2, "(\\<\\/?AlphaMatrix\\b)([^>]*\\>)", "$1Info$2");
                        PopulationModelSettings.AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo.AlphaMatrixInfo>.ReadFromString(string2);
                        PopulationModelSettings.PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
                        PopulationModelSettings.PriorCovarianceMatrixInfo.Enabled = enabled;
                    }
                    break;
                default:
                    // Any version without a case ends here, including one newer than the current.
                    // Newer versions skip the conversion prompt because they are not below the
                    // current version.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version-4 layout: the version, the twelve values in the order Load reads
        /// them, the nested settings through their own Save, then the output flags.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(BurnInIterations.Value);
            writer.WriteLine(SavedDraws.Value);
            writer.WriteLine(SkipDraws.Value);
            writer.WriteLine(SkipGraph.Value);
            writer.WriteLine(SkipLog.Value);
            writer.WriteLine(SaveDraws.Value);
            writer.WriteLine(TaskWeight.Value);
            writer.WriteLine(EstimateNoneIfPresent.Value);
            writer.WriteLine((int)BestWorstTaskType);
            writer.WriteLine((int)VariableCoding);
            writer.WriteLine(TargetAcceptance.Value);
            writer.WriteLine(RandomSeed.Value);

            PopulationModelSettings.Save(writer, dependencies);

            // Flags are written as "True" or "False" strings, which Load reads back through
            // GetValueAsType.
            writer.WriteSettingsDictionary(SelectedOutputOptions.ToDictionary(kv => kv.Key, kv => kv.Value.ToString(CultureInfo.InvariantCulture)));
        }
        #endregion

        #region ISupportErrorQueries

        /// <summary>
        /// Adds one error per checked setting whose IsValid is false, naming its Min and Max.
        /// SaveDraws, EstimateNoneIfPresent and the two enums are not checked. The list comes back
        /// empty when everything passes.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> context = null)
        {
            ErrorQueryResultList errors = new ErrorQueryResultList();

            if (!BurnInIterations.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Number of iterations before using results' ({BurnInIterations.Value}) must be between {BurnInIterations.Min} and {BurnInIterations.Max}.");
            }

            if (!SavedDraws.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Number of draws to be used for each respondent' ({SavedDraws.Value}) must be between {SavedDraws.Min} and {SavedDraws.Max}.");
            }

            if (!SkipDraws.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for saving random draws' ({SkipDraws.Value}) must be between {SkipDraws.Min} and {SkipDraws.Max}.");
            }

            if (!SkipGraph.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for displaying in graph' ({SkipGraph.Value}) must be between {SkipGraph.Min} and {SkipGraph.Max}.");
            }

            if (!SkipLog.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Skip factor for printing in log file' ({SkipLog.Value}) must be between {SkipLog.Min} and {SkipLog.Max}.");
            }
            if (!TaskWeight.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Total task weight' ({TaskWeight.Value}) must be between {TaskWeight.Min} and {TaskWeight.Max}.");
            }
            else if (TaskWeight.Value != 1)
            {
                errors.Add(ErrorQueryResultType.Warning, $"Warning: The 'Total task weight' ({TaskWeight.Value}) should be 1.0 if the data are discrete choice.");
            }

            if (!TargetAcceptance.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Target acceptance' ({TargetAcceptance.Value}) must be between {TargetAcceptance.Min} and {TargetAcceptance.Max}.");
            }

            if (!RandomSeed.IsValid)
            {
                errors.Add(ErrorQueryResultType.Error, $"Error: The 'Random seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
            }

            return errors;
        }
        #endregion

        #region ISerializeSettings

        /// <summary>
        /// Convert to settings dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dependencies"></param>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Each entry's key is built from the caller's prefix plus the property name. The
            // version entry is written but LoadFromSettingsDictionary never reads it.
            var settings = new Dictionary<string, string>
            {
                // version
                [SerializationSettingHelpers.CreateKey(key, "Version")] = "1",

                [SerializationSettingHelpers.CreateKey(key, "BurnInIterations")] = BurnInIterations.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "SavedDraws")] = SavedDraws.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "SkipDraws")] = SkipDraws.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "SkipGraph")] = SkipGraph.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "SkipLog")] = SkipLog.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "SaveDraws")] = SaveDraws.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "TaskWeight")] = TaskWeight.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "EstimateNoneIfPresent")] = EstimateNoneIfPresent.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "BestWorstTaskType")] = BestWorstTaskType.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "VariableCoding")] = VariableCoding.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "TargetAcceptance")] = TargetAcceptance.Value.Serialize(),
                [SerializationSettingHelpers.CreateKey(key, "RandomSeed")] = RandomSeed.Value.Serialize()
            };

            // The nested settings are stored under the prefix extended with
            // PopulationModelSettings, which LoadFromSettingsDictionary rebuilds with nameof to
            // find them.
            settings.AddRange(PopulationModelSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "PopulationModelSettings"), dependencies));

            foreach (var kv in SelectedOutputOptions)
            {
                // Each flag gets a three-part key of prefix, SelectedOutputOptions and the code.
                // Every code present is written, including any that Load added.
                settings[SerializationSettingHelpers.CreateKey(key, "SelectedOutputOptions", kv.Key)] = kv.Value.Serialize();
            }

            return settings;
        }

        /// <summary>
        /// Load from settings dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="settings"></param>
        /// <param name="dependencies"></param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // A missing key yields int.MinValue or NaN rather than the setting's Default.
            // int.MinValue lies below every number passed to the constructors above, and NaN
            // compares false against all of them. The names come from nameof, so they must keep
            // matching the literal names ToSettingsDictionary writes.
            BurnInIterations.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(BurnInIterations)), int.MinValue);
            SavedDraws.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(SavedDraws)), int.MinValue);
            SkipDraws.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(SkipDraws)), int.MinValue);
            SkipGraph.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(SkipGraph)), int.MinValue);
            SkipLog.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(SkipLog)), int.MinValue);
            SaveDraws.Value = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(SaveDraws)), false);
            TaskWeight.Value = settings.GetDouble(SerializationSettingHelpers.CreateKey(key, nameof(TaskWeight)), double.NaN);
            // The fallback is false, which differs from the true default the constructor gives
            // this setting.
            EstimateNoneIfPresent.Value = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, nameof(EstimateNoneIfPresent)), false);
            BestWorstTaskType = settings.Get<CbcBestWorstBuildOptions>(SerializationSettingHelpers.CreateKey(key, nameof(BestWorstTaskType)));
            VariableCoding = settings.Get<VariableCodingMethod>(SerializationSettingHelpers.CreateKey(key, nameof(VariableCoding)));
            TargetAcceptance.Value = settings.GetDouble(SerializationSettingHelpers.CreateKey(key, nameof(TargetAcceptance)), double.NaN);
            RandomSeed.Value = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, nameof(RandomSeed)), int.MinValue);

            PopulationModelSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, nameof(PopulationModelSettings)), settings, dependencies);

            // Loops over a snapshot of the keys so entries can be assigned while looping. Only
            // known codes are looked up, and a code absent from the dictionary keeps its current
            // flag, unlike the scalar settings above.
            foreach (var k in this.SelectedOutputOptions.Keys.ToArray())
            {
                var settingKey = SerializationSettingHelpers.CreateKey(key, nameof(SelectedOutputOptions), k);
                if (settings.ContainsKey(settingKey))
                {
                    SelectedOutputOptions[k] = settings.GetBoolean(settingKey, false);
                }
            }
        }

        #endregion ISerializeSettings
    }
}
