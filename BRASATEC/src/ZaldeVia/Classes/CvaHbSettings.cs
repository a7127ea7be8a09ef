using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.Serialization.Dictionary;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

    /// <summary>
    /// The settings for computing CVA HB utilities.
    /// </summary>
    public class CvaHbSettings : ISupportHbPopulationModelSettings, ICloneable<CvaHbSettings>, System.ICloneable, IPersistProjectData, ISerializeSettings
    {
        /// <summary>
        /// The <see cref="TextStreamWriter"/> version to use when saving the settings to a file.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Initializes a new instance of the <see cref="CvaHbSettings"/> class.
        /// </summary>
        public CvaHbSettings()
        {
            // New instances start with 20000 burn-in iterations, 10000 saved draws and seed 1; a
            // loaded file or settings dictionary overwrites these.
            BurnInIterations = 20000;
            SavedDraws = 10000;
            RandomSeed = 1;

            // The population model must exist before Load or LoadFromSettingsDictionary run,
            // because both call into it instead of creating a new one.
            PopulationModelSettings = new HbPopulationModelSettings();
        }

        /// <summary>
        /// Answers whether this instance and another specified <see cref="CvaHbSettings"/> object have
        /// the same value.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="obj"/> is a <see cref="CvaHbSettings"/> object that has the
        /// same value as this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            CvaHbSettings other = obj as CvaHbSettings;

            // Every field that Save writes takes part in equality, so two settings that save to
            // the same text compare equal.
            return other != null && BurnInIterations == other.BurnInIterations && SavedDraws == other.SavedDraws &&
               RandomSeed == other.RandomSeed && PopulationModelSettings.Equals(other.PopulationModelSettings);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Standard 17/31 multiply-and-add hash over the same four members Equals compares;
            // arithmetic wraps silently on overflow in the default unchecked context.
            int hash = (17 * 31) + BurnInIterations.GetHashCode();
            hash = (hash * 31) + SavedDraws.GetHashCode();
            hash = (hash * 31) + RandomSeed.GetHashCode();
            hash = (hash * 31) + PopulationModelSettings.GetHashCode();
            return hash;
        }

        /// <summary>
        /// The number of iterations to do before using the samples.
        /// </summary>
        public int BurnInIterations { get; set; }

        /// <summary>
        /// The number of saved draws to use.
        /// </summary>
        public int SavedDraws { get; set; }

        /// <summary>
        /// The starting value for the seed used by the random number generator.
        /// </summary>
        public int RandomSeed { get; set; }

        /// <summary>
        /// Gets a key-value dictionary of text representations of common Hierarchical Bayes analysis settings.
        /// </summary>
        /// <returns>A key-value dictionary of text representations of common Hierarchical Bayes analysis settings.</returns>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            // The three sampler rows come first, so a key from the population model summary with
            // the same text replaces them instead of throwing.
            Dictionary<string, string> dictionary = new Dictionary<string, string>
            {
                { "Number of iterations before using results", BurnInIterations.ToString() },
                { "Number of draws used for each respondent", SavedDraws.ToString() },
                { "Random seed", RandomSeed.ToString() }
            };

            foreach (KeyValuePair<string, string> kvp in PopulationModelSettings.GetAnalysisSettingsSummary())
            {
                // Indexer assignment rather than Add, so a duplicate key overwrites the earlier
                // entry instead of raising an exception.
                dictionary[kvp.Key] = kvp.Value;
            }

            return dictionary;
        }

        /// <summary>
        /// The priors for the HB model.
        /// </summary>
        public HbPopulationModelSettings PopulationModelSettings { get; set; }

        /// <summary>
        /// The output files chosen for a run; they start empty (no extra files).
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ReportFileOptions> SelectedFileWriteReportOptions { get; set; } = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>();

        public System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions> SelectedFileWriteUtilityOptions { get; set; } = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>();

        public System.Collections.ObjectModel.ObservableCollection<MiscFileOptions> SelectedFileWriteMiscOptions { get; set; } = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>();

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public CvaHbSettings Clone()
        {
            // The population model is cloned too, so editing the copy's priors leaves this
            // instance unchanged.
            return new CvaHbSettings
            {
                BurnInIterations = BurnInIterations,
                SavedDraws = SavedDraws,
                RandomSeed = RandomSeed,
                PopulationModelSettings = PopulationModelSettings.Clone(),
                SelectedFileWriteReportOptions = new System.Collections.ObjectModel.ObservableCollection<ReportFileOptions>(SelectedFileWriteReportOptions),
                SelectedFileWriteUtilityOptions = new System.Collections.ObjectModel.ObservableCollection<UtilityFileOptions>(SelectedFileWriteUtilityOptions),
                SelectedFileWriteMiscOptions = new System.Collections.ObjectModel.ObservableCollection<MiscFileOptions>(SelectedFileWriteMiscOptions)
            };
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Loads an object from a text reader.
        /// </summary>
        /// <param name="reader">The <see cref="TextStreamReader" /> to use for verification, and from which to obtain the object.</param>
        /// <param name="projectConversion">The project conversion. Private data is loaded onto this object.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        /// </param>
        /// <exception cref="InvalidFileVersionException">
        /// The file version contained in <paramref name="reader"/> is not valid.
        /// </exception>
        /// <exception cref="LoadException">
        /// The object could not be loaded successfully from <paramref name="reader"/>. The reason is indicated by the
        /// inner exception.
        /// </exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The version line comes first; anything older than 3 is only read when the reader
            // agrees to convert, otherwise the whole project load is canceled.
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 3:
                    LoadV3(reader, projectConversion, dependencies);
                    break;

                case 2:
                    LoadV2orV1(reader, projectConversion, dependencies);
                    break;

                case 1:
                    LoadV2orV1(reader, projectConversion, dependencies);
                    break;

                default:
                    // Versions above 3 or below 1 fall through here, so a file from a newer format
                    // is rejected rather than misread.
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Action to perform on a version 3 file
            void LoadV3(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
            {
                // Read members
                BurnInIterations = reader.ReadLineInt32();
                // The order of these reads must match the order of the writes in Save exactly; the
                // format holds no field names.
                SavedDraws = reader.ReadLineInt32();
                RandomSeed = reader.ReadLineInt32();

                // Read core settings.
                PopulationModelSettings.Load(reader, projectConversion, dependencies);
            }

            // Action to perform on a version 1 or 2 file.
            void LoadV2orV1(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
            {
                // Versions 1 and 2 kept the prior variance and degrees of freedom inline, in this
                // order, before and between the sampler fields.
                double priorVariance = reader.ReadLineDouble();
                BurnInIterations = reader.ReadLineInt32();
                SavedDraws = reader.ReadLineInt32();
                int priorDegreedsOfFreedom = reader.ReadLineInt32();
                RandomSeed = reader.ReadLineInt32();

                // Version 2 added three list lines that version 1 lacks; they are read and
                // discarded only to move the reader past them.
                if (fileVersion == 2)
                {
                    // In version 2 files these variables were saved but were unused.
                    reader.ReadLineList();  // priorMean
                    reader.ReadLineList();  // priorPrecision
                    reader.ReadLineList();  // priorCovariance
                }

                // The old inline priors are copied onto the population model, so after saving they
                // are written in its version 3 layout.
                PopulationModelSettings.PriorDegreesOfFreedom.Value = priorDegreedsOfFreedom;
                PopulationModelSettings.PriorVariance.Value = priorVariance;
            }
        }

        /// <summary>
        /// Saves this instance to a text writer.
        /// </summary>
        /// <param name="writer">The <see cref="TextStreamWriter" /> to use for saving.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        /// </param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes version 3, so a file read from version 1 or 2 is upgraded on its next
            // save.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(BurnInIterations);
            writer.WriteLine(SavedDraws);
            writer.WriteLine(RandomSeed);
            PopulationModelSettings.Save(writer, dependencies);
        }

        /// <summary>
        /// Converts this instance to a dictionary of string key-value pairs.
        /// </summary>
        /// <param name="key">A key used to lookup this instance in a dictionary.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        /// </param>
        /// <returns>A dictionary of string key-value pairs that represent this instance.</returns>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // This "Version" entry numbers the dictionary format and is independent of the file
            // version constant.
            Dictionary<string, string> dictionary = new Dictionary<string, string>
            {
                // Keys and values are both strings.
                { SerializationSettingHelpers.CreateKey(key, "Version"), "1" }
            };

            string burnInKey = SerializationSettingHelpers.CreateKey(key, "BurnInIterations");
            dictionary[burnInKey] = SerializationSettingHelpers.Serialize(BurnInIterations);

            string savedDrawsKey = SerializationSettingHelpers.CreateKey(key, "SavedDraws");
            dictionary[savedDrawsKey] = SerializationSettingHelpers.Serialize(SavedDraws);

            string randomSeedKey = SerializationSettingHelpers.CreateKey(key, "RandomSeed");
            dictionary[randomSeedKey] = SerializationSettingHelpers.Serialize(RandomSeed);

            // The population model entries are nested under a "PopulationModelSettings" sub-key so
            // their names cannot clash with the three keys above.
            dictionary.AddRange(PopulationModelSettings.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "PopulationModelSettings"), dependencies));

            return dictionary;
        }

        /// <summary>
        /// Loads values from a dictionary of string key-value pairs.
        /// </summary>
        /// <remarks>
        /// Calling this method will not replace any values that have not been set in the dictionary.
        /// </remarks>
        /// <param name="key">A key used to lookup this instance in a dictionary.</param>
        /// <param name="settings">The dictionary of string key-value pairs to load.</param>
        /// <param name="dependencies">
        /// Other data dependencies.
        /// </param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // A missing key keeps the current value, as the summary remarks say.
            BurnInIterations =
                SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "BurnInIterations"), BurnInIterations);

            SavedDraws =
                SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SavedDraws"), SavedDraws);

            RandomSeed =
                SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "RandomSeed"), RandomSeed);

            PopulationModelSettings.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "PopulationModelSettings"), settings, dependencies);
        }
    }
}
