using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Shared.Serialization.Dictionary;
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// Manages settings modified by modules in Analysis > ACBC > Counts
    /// </summary>
    public class AcbcCountsSettings : ICloneable<AcbcCountsSettings>, IClipboardXml, IPersistProjectData, ISerializeSettings
    {
        /// <summary>
        /// Gets the Xml element name for this clipboard item.
        /// </summary>
        /// <value>
        /// The XML element name.
        /// </value>
        public const string ClipboardXmlElementName = "acbccountssettings";

        /// <summary>
        /// The current Xml version
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// The current file version
        /// </summary>
        private const int CurrentFileVersion = 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="AcbcCountsSettings"/> class.
        /// </summary>
        public AcbcCountsSettings()
        {
            // Every question type is counted by default, so a new instance (and any dictionary
            // load that starts from one) includes all four kinds of design question until a
            // setting turns one off.
            this.IncludeByo = true;
            this.IncludeMustHaveAndUnacceptables = true;
            this.IncludeScreeners = true;
            this.IncludeTournament = true;
            // Missing-code defaults differ by section: partially missing levels in Must Have and
            // Unacceptables questions count as Unacceptable, in BYO and tournament questions they
            // count as Zero, and entirely missing attributes count as Missing in all three.
            this.ByoPartiallyMissingLevels = AcbcCountsMissingCode.Zero;
            this.ByoEntirelyMissingAttributes = AcbcCountsMissingCode.Missing;
            this.MustHaveAndUnacceptablesPartiallyMissingLevels = AcbcCountsMissingCode.Unacceptable;
            this.MustHaveAndUnacceptablesEntirelyMissingAttributes = AcbcCountsMissingCode.Missing;
            this.TournamentPartiallyMissingLevels = AcbcCountsMissingCode.Zero;
            this.TournamentEntirelyMissingAttributes = AcbcCountsMissingCode.Missing;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to include counts for Build Your Own design questions.
        /// </summary>
        public bool IncludeByo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include counts for Must Have and Unacceptables design questions.
        /// </summary>
        public bool IncludeMustHaveAndUnacceptables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include counts for screener design questions.
        /// </summary>
        public bool IncludeScreeners { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include counts for tournament design questions.
        /// </summary>
        public bool IncludeTournament { get; set; }

        /// <summary>
        /// Gets or sets the code to use for partially missing levels in Build Your Own design generation.
        /// </summary>
        public AcbcCountsMissingCode ByoPartiallyMissingLevels { get; set; }

        /// <summary>
        /// Gets or sets the code to use for entirely missing attributes in Build Your Own design generation.
        /// </summary>
        public AcbcCountsMissingCode ByoEntirelyMissingAttributes { get; set; }

        /// <summary>
        /// Gets or sets the code to use for partially missing levels in Must Have and Unacceptables design generation.
        /// </summary>
        public AcbcCountsMissingCode MustHaveAndUnacceptablesPartiallyMissingLevels { get; set; }

        /// <summary>
        /// Gets or sets the code to use for entirely missing attributes in Must Have and Unacceptables design generation.
        /// </summary>
        public AcbcCountsMissingCode MustHaveAndUnacceptablesEntirelyMissingAttributes { get; set; }

        /// <summary>
        /// Gets or sets the code to use for partially missing levels in tournament design generation.
        /// </summary>
        public AcbcCountsMissingCode TournamentPartiallyMissingLevels { get; set; }

        /// <summary>
        /// Gets or sets the code to use for entirely missing attributes in tournament design generation.
        /// </summary>
        public AcbcCountsMissingCode TournamentEntirelyMissingAttributes { get; set; }

        /// <summary>
        /// The analysis settings summary.
        /// </summary>
        /// <returns>
        /// The <see cref="IDictionary{TKey, TValue}" />.
        /// </returns>
        public IDictionary<string, string> GetAnalysisSettingsSummary()
        {
            // Keys are display labels, not serialization keys, so renaming one changes only the
            // summary text and never stored data.
            return new Dictionary<string, string>
            {
                { "Include BYO", this.IncludeByo ? "Yes" : "No" },
                { "Include Must Haves and Unacceptables", this.IncludeMustHaveAndUnacceptables ? "Yes" : "No" },
                { "Include Screeners", this.IncludeScreeners ? "Yes" : "No" },
                { "Include Tournament", this.IncludeTournament ? "Yes" : "No" },
                { "BYO partially missing levels behavior", this.ByoPartiallyMissingLevels.ToDescription() },
                { "BYO entirely missing attributes behavior", this.ByoEntirelyMissingAttributes.ToDescription() },
                { "Must Haves and Unacceptables partially missing levels behavior", this.MustHaveAndUnacceptablesPartiallyMissingLevels.ToDescription() },
                { "Must Haves and Unacceptables entirely missing attributes behavior", this.MustHaveAndUnacceptablesEntirelyMissingAttributes.ToDescription() },
                { "Tournament partially missing levels behavior", this.TournamentPartiallyMissingLevels.ToDescription() },
                { "Tournament entirely missing attributes behavior", this.TournamentEntirelyMissingAttributes.ToDescription() }
            };
        }

        /// <summary>
        /// Returns whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare to this instance.</param>
        /// <returns>Returns whether the specified <see cref="object"/> is equal to this instance.</returns>
        public override bool Equals(object obj)
        {
            // Any change to the set of properties must be made here, in GetHashCode, Clone,
            // GetElement, SetElement, Load, Save and both dictionary methods together, or copies
            // and round trips silently drop the new value.
            var acbcCountSettings = obj as AcbcCountsSettings;
            return acbcCountSettings != null &&
                this.IncludeByo == acbcCountSettings.IncludeByo &&
                this.IncludeMustHaveAndUnacceptables == acbcCountSettings.IncludeMustHaveAndUnacceptables &&
                this.IncludeScreeners == acbcCountSettings.IncludeScreeners &&
                this.IncludeTournament == acbcCountSettings.IncludeTournament &&
                this.ByoPartiallyMissingLevels == acbcCountSettings.ByoPartiallyMissingLevels &&
                this.ByoEntirelyMissingAttributes == acbcCountSettings.ByoEntirelyMissingAttributes &&
                this.MustHaveAndUnacceptablesPartiallyMissingLevels == acbcCountSettings.MustHaveAndUnacceptablesPartiallyMissingLevels &&
                this.MustHaveAndUnacceptablesEntirelyMissingAttributes == acbcCountSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes &&
                this.TournamentPartiallyMissingLevels == acbcCountSettings.TournamentPartiallyMissingLevels &&
                this.TournamentEntirelyMissingAttributes == acbcCountSettings.TournamentEntirelyMissingAttributes;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>Returns a hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Multiplying by 31 at each step can exceed int range, so the arithmetic is unchecked
            // and wraps instead of throwing OverflowException in a checked build.
            unchecked
            {
                var hash = 17;
                hash = (hash * 31) + this.IncludeByo.GetHashCode();
                hash = (hash * 31) + this.IncludeMustHaveAndUnacceptables.GetHashCode();
                hash = (hash * 31) + this.IncludeScreeners.GetHashCode();
                hash = (hash * 31) + this.IncludeTournament.GetHashCode();
                hash = (hash * 31) + this.ByoPartiallyMissingLevels.GetHashCode();
                hash = (hash * 31) + this.ByoEntirelyMissingAttributes.GetHashCode();
                hash = (hash * 31) + this.MustHaveAndUnacceptablesPartiallyMissingLevels.GetHashCode();
                hash = (hash * 31) + this.MustHaveAndUnacceptablesEntirelyMissingAttributes.GetHashCode();
                hash = (hash * 31) + this.TournamentPartiallyMissingLevels.GetHashCode();
                hash = (hash * 31) + this.TournamentEntirelyMissingAttributes.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns a deep-copy clone of this element.</returns>
        public AcbcCountsSettings Clone()
        {
            // All properties are bools or enum values, so copying each one gives a fully
            // independent copy.
            return new AcbcCountsSettings
            {
                IncludeByo = this.IncludeByo,
                IncludeMustHaveAndUnacceptables = this.IncludeMustHaveAndUnacceptables,
                IncludeScreeners = this.IncludeScreeners,
                IncludeTournament = this.IncludeTournament,
                ByoPartiallyMissingLevels = this.ByoPartiallyMissingLevels,
                ByoEntirelyMissingAttributes = this.ByoEntirelyMissingAttributes,
                MustHaveAndUnacceptablesPartiallyMissingLevels = this.MustHaveAndUnacceptablesPartiallyMissingLevels,
                MustHaveAndUnacceptablesEntirelyMissingAttributes = this.MustHaveAndUnacceptablesEntirelyMissingAttributes,
                TournamentPartiallyMissingLevels = this.TournamentPartiallyMissingLevels,
                TournamentEntirelyMissingAttributes = this.TournamentEntirelyMissingAttributes
            };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns a deep-copy clone of this element.</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Gets the name of the XML element.
        /// </summary>
        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Gets this instance as an XML element.
        /// </summary>
        /// <returns>
        /// Returns this instance as an XML element.
        /// </returns>
        public XElement GetElement()
        {
            // Enum values are written through XElement's content conversion, so they appear as
            // their names rather than their numbers.
            return new XElement(
                ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("includebyo", this.IncludeByo),
                new XElement("includemhunacc", this.IncludeMustHaveAndUnacceptables),
                new XElement("includescreeners", this.IncludeScreeners),
                new XElement("includetournament", this.IncludeTournament),
                new XElement("byopartiallymissinglevs", this.ByoPartiallyMissingLevels),
                new XElement("byoentirelymissingatts", this.ByoEntirelyMissingAttributes),
                new XElement("mhunaccpartiallymissinglevs", this.MustHaveAndUnacceptablesPartiallyMissingLevels),
                new XElement("mhunaccentirelymissingatts", this.MustHaveAndUnacceptablesEntirelyMissingAttributes),
                new XElement("tournamentpartiallymissinglevs", this.TournamentPartiallyMissingLevels),
                new XElement("tournamententirelymissingatts", this.TournamentEntirelyMissingAttributes));
        }

        /// <summary>
        /// Sets this instance to the data of the specified Xml element.
        /// </summary>
        /// <param name="xml">The Xml representation of the data.</param>
        public void SetElement(XElement xml)
        {
            // An element with another name or version is ignored and leaves every property
            // unchanged; a missing version attribute throws NullReferenceException instead.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The explicit conversions throw ArgumentNullException when a child element is
                // absent, and a failure partway leaves the earlier properties already overwritten.
                this.IncludeByo = (bool)xml.Element("includebyo");
                this.IncludeMustHaveAndUnacceptables = (bool)xml.Element("includemhunacc");
                this.IncludeScreeners = (bool)xml.Element("includescreeners");
                this.IncludeTournament = (bool)xml.Element("includetournament");
                // The enums are parsed from their text, which accepts both the names GetElement
                // writes and numeric values.
                this.ByoPartiallyMissingLevels = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("byopartiallymissinglevs"));
                this.ByoEntirelyMissingAttributes = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("byoentirelymissingatts"));
                this.MustHaveAndUnacceptablesPartiallyMissingLevels = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("mhunaccpartiallymissinglevs"));
                this.MustHaveAndUnacceptablesEntirelyMissingAttributes = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("mhunaccentirelymissingatts"));
                this.TournamentPartiallyMissingLevels = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("tournamentpartiallymissinglevs"));
                this.TournamentEntirelyMissingAttributes = (AcbcCountsMissingCode)Enum.Parse(typeof(AcbcCountsMissingCode), (string)xml.Element("tournamententirelymissingatts"));
            }
        }

        /// <summary>
        /// Loads the data from a project file into this instance.
        /// </summary>
        /// <param name="reader">The reader to use to read the project file.</param>
        /// <param name="projectConversion">Provides information about a project conversion.</param>
        /// <param name="dependencies">Dependencies used when loading.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();
            // Older files are read only with the reader's consent to convert; without it the load
            // stops before any property is touched.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The switch only picks a read sequence and rejects unknown versions; nothing is read
            // until loadAction runs below.
            Action loadAction;
            switch (fileVersion)
            {
                // Versions 1 and 2 share the same ten fields in the same order as Save writes
                // them, so the order here must match Save exactly.
                case 2:
                case 1:
                    loadAction = () =>
                    {
                        this.IncludeByo = reader.ReadLineBoolean();
                        this.IncludeMustHaveAndUnacceptables = reader.ReadLineBoolean();
                        this.IncludeScreeners = reader.ReadLineBoolean();
                        this.IncludeTournament = reader.ReadLineBoolean();
                        // A raw int is cast with no range check, so an undefined number in the
                        // file becomes an enum value that matches no named member.
                        this.ByoPartiallyMissingLevels = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        this.ByoEntirelyMissingAttributes = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        this.MustHaveAndUnacceptablesPartiallyMissingLevels = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        this.MustHaveAndUnacceptablesEntirelyMissingAttributes = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        this.TournamentPartiallyMissingLevels = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        this.TournamentEntirelyMissingAttributes = (AcbcCountsMissingCode)reader.ReadLineInt32();
                        // Version 1 files carry one more trailing line after the ten fields; it is
                        // read and discarded so the next reader starts in the right place.
                        if (fileVersion == 1)
                        {
                            _ = reader.ReadLine();
                        }
                    };
                    break;
                default:
                    // Any version above CurrentFileVersion, or below 1, ends here, including files
                    // written by a newer format.
                    throw new InvalidFileVersionException(reader.Line);
            }

            loadAction();
        }

        /// <summary>
        /// Saves the data managed by this instance into a project file.
        /// </summary>
        /// <param name="writer">The writer to use to write the project file.</param>
        /// <param name="dependencies">Dependencies used when saving.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version line must come first because Load reads it before anything else; raise
            // CurrentFileVersion and add a case in Load whenever the field list changes.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.IncludeByo);
            writer.WriteLine(this.IncludeMustHaveAndUnacceptables);
            writer.WriteLine(this.IncludeScreeners);
            writer.WriteLine(this.IncludeTournament);
            // Enums are saved as their underlying ints, so reordering or renumbering
            // AcbcCountsMissingCode members changes what existing project files mean.
            writer.WriteLine((int)this.ByoPartiallyMissingLevels);
            writer.WriteLine((int)this.ByoEntirelyMissingAttributes);
            writer.WriteLine((int)this.MustHaveAndUnacceptablesPartiallyMissingLevels);
            writer.WriteLine((int)this.MustHaveAndUnacceptablesEntirelyMissingAttributes);
            writer.WriteLine((int)this.TournamentPartiallyMissingLevels);
            writer.WriteLine((int)this.TournamentEntirelyMissingAttributes);
        }

        /// <summary>
        /// Gets this instance encoded as a serializable settings dictionary.
        /// </summary>
        /// <param name="key">The key to use to store settings in the settings dictionary.</param>
        /// <param name="dependencies">Dependencies needed by this instance to encode the serialization dictionary.</param>
        /// <returns>
        /// Returns this instance encoded as a serializable settings dictionary.
        /// </returns>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var dictionary = new Dictionary<string, string>();
            var versionKeyName = SerializationSettingHelpers.CreateKey(key, "Version");
            // The version value stored here is the clipboard XML version string, not
            // CurrentFileVersion, and LoadFromSettingsDictionary does not read it back.
            dictionary[versionKeyName] = ClipboardXmlCurrentVersion;
            var includeByoKeyName = SerializationSettingHelpers.CreateKey(key, "IncludeByo");
            dictionary[includeByoKeyName] = SerializationSettingHelpers.Serialize(this.IncludeByo);
            var includeMhunaccKeyName = SerializationSettingHelpers.CreateKey(key, "IncludeMustHaveAndUnacceptables");
            dictionary[includeMhunaccKeyName] = SerializationSettingHelpers.Serialize(this.IncludeMustHaveAndUnacceptables);
            var includeScreenersKeyName = SerializationSettingHelpers.CreateKey(key, "IncludeScreeners");
            dictionary[includeScreenersKeyName] = SerializationSettingHelpers.Serialize(this.IncludeScreeners);
            var includeTournamentKeyName = SerializationSettingHelpers.CreateKey(key, "IncludeTournament");
            dictionary[includeTournamentKeyName] = SerializationSettingHelpers.Serialize(this.IncludeTournament);
            var byoPartiallyMissingLevelsKeyName = SerializationSettingHelpers.CreateKey(key, "ByoPartiallyMissingLevels");
            dictionary[byoPartiallyMissingLevelsKeyName] = SerializationSettingHelpers.Serialize(this.ByoPartiallyMissingLevels);
            var byoEntirelyMissingAttributesKeyName = SerializationSettingHelpers.CreateKey(key, "ByoEntirelyMissingAttributes");
            dictionary[byoEntirelyMissingAttributesKeyName] = SerializationSettingHelpers.Serialize(this.ByoEntirelyMissingAttributes);
            var mhunaccPartiallyMissingLevelsKeyName = SerializationSettingHelpers.CreateKey(key, "MustHaveAndUnacceptablesPartiallyMissingLevels");
            dictionary[mhunaccPartiallyMissingLevelsKeyName] = SerializationSettingHelpers.Serialize(this.MustHaveAndUnacceptablesPartiallyMissingLevels);
            var mhunaccEntirelyMissingAttributesKeyName = SerializationSettingHelpers.CreateKey(key, "MustHaveAndUnacceptablesEntirelyMissingAttributes");
            dictionary[mhunaccEntirelyMissingAttributesKeyName] = SerializationSettingHelpers.Serialize(this.MustHaveAndUnacceptablesEntirelyMissingAttributes);
            var tournamentPartiallyMissingLevelsKeyName = SerializationSettingHelpers.CreateKey(key, "TournamentPartiallyMissingLevels");
            dictionary[tournamentPartiallyMissingLevelsKeyName] = SerializationSettingHelpers.Serialize(this.TournamentPartiallyMissingLevels);
            var tournamentEntirelyMissingAttributesKeyName = SerializationSettingHelpers.CreateKey(key, "TournamentEntirelyMissingAttributes");
            dictionary[tournamentEntirelyMissingAttributesKeyName] = SerializationSettingHelpers.Serialize(this.TournamentEntirelyMissingAttributes);
            return dictionary;
        }

        /// <summary>
        /// Loads the state of this instance from a serializable settings dictionary.
        /// </summary>
        /// <param name="key">The key to use to load settings from the settings dictionary.</param>
        /// <param name="settings">The settings dictionary.</param>
        /// <param name="dependencies">Dependencies used when loading from dictionary.</param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // Missing boolean keys fall back to false, not to the constructor default of true, so
            // a dictionary without these keys turns every question type off.
            this.IncludeByo = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeByo"), false);
            this.IncludeMustHaveAndUnacceptables = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeMustHaveAndUnacceptables"), false);
            this.IncludeScreeners = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeScreeners"), false);
            this.IncludeTournament = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "IncludeTournament"), false);
            // Missing code values come back from the Get helper, whose result for an absent key
            // decides what these properties become.
            this.ByoPartiallyMissingLevels = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "ByoPartiallyMissingLevels"));
            this.ByoEntirelyMissingAttributes = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "ByoEntirelyMissingAttributes"));
            this.MustHaveAndUnacceptablesPartiallyMissingLevels = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "MustHaveAndUnacceptablesPartiallyMissingLevels"));
            this.MustHaveAndUnacceptablesEntirelyMissingAttributes = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "MustHaveAndUnacceptablesEntirelyMissingAttributes"));
            this.TournamentPartiallyMissingLevels = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "TournamentPartiallyMissingLevels"));
            this.TournamentEntirelyMissingAttributes = SerializationSettingHelpers.Get<AcbcCountsMissingCode>(settings, SerializationSettingHelpers.CreateKey(key, "TournamentEntirelyMissingAttributes"));
        }
    }
}
