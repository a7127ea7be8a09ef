using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// System data for the Cbc Counts analysis. 
    /// </summary>
    public class CbcCountsSettings : ICloneable<CbcCountsSettings>, System.ICloneable, IPersistProjectData, ISerializeSettings
    {
        #region File Format

        // ====================================================================
        // Maintenance Note
        //
        // 1) Increment the current file version
        // 2) Copy the current load/save methods to the new version
        // 3) Update the current load/save methods to reflect any changes in the file format
        //
        // ====================================================================

        private const int CurrentFileVersion = 5;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public CbcCountsSettings()
        {
            // The defaults are main effects and two-way levels, with a precision of 3.
            BestWorstTaskType = CbcBestWorstBuildOptions.None;
            Banners = new List<string>();
            LevelsOfAnalysis = new SortedSet<int>(new[] { 1, 2 });
            Precision = 3;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The other object to compare to this one.</param>
        /// <returns>True if the objects are equal, false otherwise.</returns>
        public override bool Equals(Object obj)
        {
            CbcCountsSettings xOther = obj as CbcCountsSettings;
            // The order of Banners matters for equality. LevelsOfAnalysis is sorted, so its order
            // is always fixed.
            return
                xOther != null &&
                Banners.SequenceEqual(xOther.Banners) &&
                LevelsOfAnalysis.SequenceEqual(xOther.LevelsOfAnalysis) &&
                BestWorstTaskType == xOther.BestWorstTaskType &&
                Precision == xOther.Precision;
        }

        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        /// <returns>The object hash code.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same fields as Equals, so equal settings give equal hashes.
            int hash = 17; // prime number

            foreach (string banner in Banners)
            {
                // A null banner hashes to 0, so Banners may contain nulls without throwing.
                hash = hash * 31 + (banner == null ? 0 : banner.GetHashCode());
            }

            foreach (int level in LevelsOfAnalysis)
            {
                hash = hash * 31 + level;
            }

            hash = hash * 31 + BestWorstTaskType.GetHashCode();
            hash = hash * 31 + Precision.GetHashCode();

            return hash;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the banners from crunch settings.
        /// </summary>
        public List<string> Banners { get; set; }

        /// <summary>
        /// Gets or sets the method to use for displaying the best/worst tasks.
        /// </summary>
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

        /// <summary>
        /// Gets or sets a set of the interactions.
        /// </summary>
        public SortedSet<int> LevelsOfAnalysis { get; set; }

        /// <summary>
        /// Gets or sets the decimal precision of significance testing.
        /// </summary>
        public int Precision { get; set; }

        #endregion

        /// <summary>
        /// Gets a summary of the analysis level settings.
        /// </summary>
        /// <returns>A dictionary of keys and values representing the analysis settings.</returns>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            var levels = new List<string>();

            // Only levels 1, 2 and 3 get a label. Any other level is left out of the summary.
            if (LevelsOfAnalysis.ToArray().Contains(1)) levels.Add("Main effects");
            if (LevelsOfAnalysis.ToArray().Contains(2)) levels.Add("Two-way");
            if (LevelsOfAnalysis.ToArray().Contains(3)) levels.Add("Three-way");

            var settings = new Dictionary<string, string>
            {
                ["Levels of analysis"] = String.Join(", ", levels),
            };

            if (Banners != null && Banners.Count > 0)
            {
                settings["Banners"] = String.Join(", ", Banners);
            }

            if (BestWorstTaskType != CbcBestWorstBuildOptions.None)
            {
                settings["Best worst task type"] = BestWorstTaskType.ToString();
            }

            return settings;
        }

        #region ICloneable implementation

        /// <summary>
        /// Clones this object so that each container is different.
        /// </summary>
        public CbcCountsSettings Clone()
        {
            // Clone makes new lists, so changes to the clone's Banners or LevelsOfAnalysis do not
            // reach this object.
            return new CbcCountsSettings()
            {
                Banners = new List<string>(Banners),
                LevelsOfAnalysis = new SortedSet<int>(LevelsOfAnalysis),
                BestWorstTaskType = BestWorstTaskType,
                Precision = Precision
            };
        }

        /// <summary>
        /// Clones this object so that each container is different.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region ISerializable implementation

        /// <summary>
        /// Load the specific settings described by the type's settings.
        /// </summary>
        /// <param name="reader">The reader pointing to the data in the project.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">These are dependencies required for reading/writing serialized settings.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Verify it is the correct version
            var version = reader.ReadLineInt32();

            // Older versions are loaded only when the reader agrees to convert. Otherwise the load
            // is cancelled.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 5:
                    Load_5(reader);
                    break;
                case 4:
                    Load_4(reader);
                    break;
                case 3:
                    Load_3(reader);
                    break;
                case 2:
                    Load_2(reader);
                    break;
                case 1:
                    Load_1(reader);
                    break;
                default:
                    // Any version that is unknown, including a newer one, is rejected.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Saves the specific settings described by the class.
        /// </summary>
        /// <param name="writer">The project stream to write to.</param>
        /// <param name="dependencies">These are dependencies required for reading/writing serialized settings.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Version
            writer.WriteLine(CurrentFileVersion);

            // The field order here must match Load_5 exactly, because the reader reads the lines
            // in sequence.
            writer.WriteLineList(Banners);
            writer.WriteLineInt32Array(LevelsOfAnalysis.ToArray());
            writer.WriteLine((int)BestWorstTaskType);
            writer.WriteLine(Precision);
        }

        #region Load methods

        /// <summary>
        /// Loads the file for version 5.
        /// </summary>
        private void Load_5(TextStreamReader reader)
        {
            // Banners
            Banners = reader.ReadLineList();

            // Interactions
            LevelsOfAnalysis = new SortedSet<int>(reader.ReadLineInt32Array());

            // BestWorstTaskType
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();

            // Precision
            Precision = reader.ReadLineInt32();
        }

        /// <summary>
        /// Gets the settings of a CBC project version 4.
        /// </summary>
        private void Load_4(TextStreamReader reader)
        {
            // Version 4 puts the version 5 fields first and then three trailing lists. Those lists
            // are read and thrown away to keep the stream aligned.
            Load_5(reader);

            // These 3 fields are no longer read in version 5.
            reader.ReadLineList();
            reader.ReadLineList();
            reader.ReadLineList();
        }

        /// <summary>
        /// Gets the settings of a CBC project version 3.
        /// </summary>
        private void Load_3(TextStreamReader reader)
        {
            Banners = reader.ReadLineList();
            // This integer line sits between the banners and the levels in versions 1 to 3, and it
            // is skipped.
            reader.ReadLineInt32();
            LevelsOfAnalysis = new SortedSet<int>(reader.ReadLineInt32Array());
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            Precision = reader.ReadLineInt32();
            reader.ReadLineList();
            reader.ReadLineList();
            reader.ReadLineList();
        }

        /// <summary>
        /// Gets the settings of a CBC project version 2.
        /// </summary>
        private void Load_2(TextStreamReader reader)
        {
            Banners = reader.ReadLineList();
            reader.ReadLineInt32();
            LevelsOfAnalysis = new SortedSet<int>(reader.ReadLineInt32Array());
            BestWorstTaskType = (CbcBestWorstBuildOptions)reader.ReadLineInt32();
            Precision = reader.ReadLineInt32();
        }

        /// <summary>
        /// Gets the settings of a CBC project version 1.
        /// </summary>
        private void Load_1(TextStreamReader reader)
        {
            // Version 1 had a single banner line. A blank line leaves Banners as the constructor's
            // empty list.
            var topBanner = reader.ReadLine();
            if (!String.IsNullOrWhiteSpace(topBanner))
            {
                Banners.Add(topBanner);
            }
            reader.ReadLineInt32();
            // Version 1 has no best/worst type or precision, so the constructor defaults stay in
            // place.
            LevelsOfAnalysis = new SortedSet<int>(reader.ReadLineInt32Array());
        }

        #endregion

        #endregion

        #region ISerializeSettings implementation

        /// <summary>
        /// Gets the settings used from this type as key-string pairs of setting values.
        /// The serialization methods <see cref="SerializationSettingHelpers" >SerializationSettingHelpers</see>
        /// are recommended for implementation.
        /// </summary>
        /// <param name="key">The key to serialize the Settings type with.</param>
        /// <param name="dependencies">These are dependencies required for reading/writing serialized settings.</param>
        /// <returns>A dictionary containing setting keys and values that represent the type.</returns>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var settings = new Dictionary<string, string>();

            var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            // The dictionary format has its own version number, which is separate from
            // CurrentFileVersion.
            settings[versionKey] = "1";

            var banners = SerializationSettingHelpers.CreateKey(key, "Banners");
            settings[banners] = SerializationSettingHelpers.Serialize(Banners);

            var bestWorstTaskType = SerializationSettingHelpers.CreateKey(key, "BestWorstTaskType");
            settings[bestWorstTaskType] = SerializationSettingHelpers.Serialize(BestWorstTaskType);

            var analysisLevels = SerializationSettingHelpers.CreateKey(key, "LevelsOfAnalysis");
            settings[analysisLevels] = SerializationSettingHelpers.Serialize(LevelsOfAnalysis);

            var percision = SerializationSettingHelpers.CreateKey(key, "Precision");
            settings[percision] = SerializationSettingHelpers.Serialize(Precision);

            return settings;
        }

        /// <summary>
        /// Loads the type from a deserialized settings dictionary.
        /// The deserialization methods <see cref="SerializationSettingHelpers" >SerializationSettingHelpers</see>
        /// are recommended for implementation.
        /// </summary>
        /// <param name="key">The key to deserialize the Settings type with.</param>
        /// <param name="settings">A dictionary of keys and string values that represent the serialized settings for this type.</param>
        /// <param name="dependencies">These are dependencies required for reading/writing serialized settings.</param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            Banners = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "Banners")).ToList();
            BestWorstTaskType = SerializationSettingHelpers.Get<CbcBestWorstBuildOptions>(settings, SerializationSettingHelpers.CreateKey(key, "BestWorstTaskType"));
            LevelsOfAnalysis = new SortedSet<int>(SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "LevelsOfAnalysis")));
            // If the precision key is missing, Precision becomes int.MinValue instead of the
            // constructor default of 3.
            Precision = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "Precision"), int.MinValue);
        }

        #endregion
    }
}
