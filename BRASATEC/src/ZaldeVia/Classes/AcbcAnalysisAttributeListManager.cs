/*
 * Holds ACBC analysis settings: the constructed attribute list, interaction effects, the
 * unavailable part-worth value, and flags for using constraints and interactions. Objects are
 * compared by value and deep-copied through the nested objects' own Clone methods. They are stored
 * in two ways: as versioned positional lines through Load and Save, and as a flat key/value
 * settings dictionary. Load must read exactly what the matching version wrote, while Save writes
 * only the current version.
 */
using System;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcAnalysisAttributeListManager : BRASATEC.Extensions.Core.ICloneable<AcbcAnalysisAttributeListManager>, IPersistProjectData, Shared.Serialization.Dictionary.ISerializeSettings
    {
        #region Constants

        /// <summary>
        /// Load accepts versions 1 through 3; versions below 3 also need the reader's confirmation
        /// before they are converted.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #endregion

        #region Properties

        public AcbcConstructedConjointAttributeList AttributeList
        {
            get;
            set;
        }

        public ConjointEffects Interactions
        {
            get;
            set;
        }

        public double UnavailablePartWorthValue
        {
            get;
            set;
        }

        public bool UseConstraints
        {
            get;
            set;
        }

        public bool UseInteractions
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A fresh object has an unavailable part-worth of -10, but LoadFromSettingsDictionary
        /// falls back to NaN, not -10, when that key is absent.
        /// </summary>
        public AcbcAnalysisAttributeListManager()
        {
            this.AttributeList = new AcbcConstructedConjointAttributeList();
            this.Interactions = new ConjointEffects();
            this.UnavailablePartWorthValue = -10;
            this.UseConstraints = false;
            this.UseInteractions = false;
        }

        #endregion

        #region Methods

        #region Overrides

        /// <summary>
        /// Value equality over all five properties. Doubles are compared with ==, so a NaN
        /// part-worth is never equal, not even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherObj = obj as AcbcAnalysisAttributeListManager;
            return otherObj != null &&
                this.UnavailablePartWorthValue == otherObj.UnavailablePartWorthValue &&
                this.AttributeList.Equals(otherObj.AttributeList) &&
                this.UseConstraints == otherObj.UseConstraints &&
                this.UseInteractions == otherObj.UseInteractions &&
                this.Interactions.Equals(otherObj.Interactions);
        }

        /// <summary>
        /// Combines the same five properties as Equals with multiply-by-31 steps that wrap on
        /// overflow in the default unchecked context. Equal objects get equal hashes only if
        /// AttributeList and Interactions hash consistently with their own Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + UnavailablePartWorthValue.GetHashCode();
            hash = hash * 31 + AttributeList.GetHashCode();
            hash = hash * 31 + UseConstraints.GetHashCode();
            hash = hash * 31 + UseInteractions.GetHashCode();
            hash = hash * 31 + Interactions.GetHashCode();

            return hash;
        }

        #endregion

        public AcbcAnalysisAttributeListManager Clone()
        {
            return new AcbcAnalysisAttributeListManager()
            {
                AttributeList = this.AttributeList.Clone(),
                UseConstraints = this.UseConstraints,
                UnavailablePartWorthValue = this.UnavailablePartWorthValue,
                UseInteractions = this.UseInteractions,
                Interactions = this.Interactions.Clone()
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region IPersistProjectData

        /// <summary>
        /// A version below 3 that the user declines throws before any field is read; an unknown
        /// version throws InvalidFileVersionException with the current line.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            if (version < 3 && reader.ShouldConvert() == false)
                throw new ProjectConversionCanceledException();

            System.Action converter = version switch {
                3 =>
                    () =>
                    {
                        this.AttributeList.Load(reader, projectConversion, dependencies);
                        this.UnavailablePartWorthValue = reader.ReadLineDouble();
                        this.UseConstraints = reader.ReadLineBoolean();
                        this.UseInteractions = reader.ReadLineBoolean();
                        this.Interactions.Load(reader, projectConversion, dependencies);
                    },
                2 =>
                    () =>
                    {
                        // Version 2 has two extra integer lines between the constraint flag and
                        // the interaction flag, and both are read and dropped.
                        this.AttributeList.Load(reader, projectConversion, dependencies);
                        this.UnavailablePartWorthValue = reader.ReadLineDouble();
                        this.UseConstraints = reader.ReadLineBoolean();
                        reader.ReadLineInt32();// InteractionType was temporarily added in version 2
                        reader.ReadLineInt32();// InteractionType was temporarily added in version 2
                        this.UseInteractions = reader.ReadLineBoolean();
                        this.Interactions.Load(reader, projectConversion, dependencies);
                    },
                1 =>
                    () =>
                    {
                        // Version 1 has no constraint or interaction data, so UseConstraints,
                        // UseInteractions and Interactions keep the values they had before Load.
                        // On a fresh object these are the constructor defaults.
                        this.AttributeList.Load(reader, projectConversion, dependencies);
                        this.UnavailablePartWorthValue = reader.ReadLineDouble();
                        reader.ReadLineInt32(); // UtilityParameterization
                        reader.ReadLineInt32();// Delimiter
                    },
                _ => throw new InvalidFileVersionException(reader.Line)
            };

            converter();
        }

        /// <summary>
        /// Writes the version 3 layout in the same order that the version 3 branch of Load reads
        /// it.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(AcbcAnalysisAttributeListManager.CurrentFileVersion.ToString());

            this.AttributeList.Save(writer, dependencies);
            writer.WriteLine(this.UnavailablePartWorthValue);
            writer.WriteLine(this.UseConstraints);
            writer.WriteLine(this.UseInteractions);
            this.Interactions.Save(writer, dependencies);
        }

        #endregion

        #region ISerializeSettings

        /// <summary>
        /// Each key is built from the caller's key with CreateKey. The Version entry is always "1",
        /// separate from the file version, and the nested list and interactions add their own
        /// entries under their sub-keys.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var result = new Dictionary<string, string>() { { SerializationSettingHelpers.CreateKey(key, "Version"), "1" } };

            result.AddRange(AttributeList.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "AttributeList"), dependencies));
            result.AddRange(Interactions.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "Interactions"), dependencies));
            // Assigning through the indexer replaces any entry with the same key rather than
            // throwing, as Dictionary.Add would.
            result[SerializationSettingHelpers.CreateKey(key, "UnavailablePartWorthValue")] = SerializationSettingHelpers.Serialize(UnavailablePartWorthValue);
            result[SerializationSettingHelpers.CreateKey(key, "UseConstraints")] = SerializationSettingHelpers.Serialize(UseConstraints);
            result[SerializationSettingHelpers.CreateKey(key, "UseInteractions")] = SerializationSettingHelpers.Serialize(UseInteractions);

            return result;
        }

        /// <summary>
        /// Reads the keys that ToSettingsDictionary writes; the Version entry is not read. Missing
        /// scalar keys fall back to NaN for the part-worth and false for both flags.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            AttributeList.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "AttributeList"), settings, dependencies);
            Interactions.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "Interactions"), settings, dependencies);
            UnavailablePartWorthValue = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "UnavailablePartWorthValue"), double.NaN);
            UseConstraints = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseConstraints"), false);
            UseInteractions = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseInteractions"), false);
        }
        #endregion

        #endregion //Methods
    } //End class AcbcAnalysisAttributeListManager
} //End namespace
