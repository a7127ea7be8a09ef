/*
 * Converts a conjoint exercise's settings to and from a SerializationInfo bag through
 * ISerializable, storing most nested models as XML strings rather than as object graphs.
 * GetObjectData writes every entry under version 4, turning each model into text with
 * XmlSerializer<T>.WriteToString, several of them with an explicit XML root name. The
 * deserializing constructor first reads the stored version, then reads only the entries that
 * version carried and fills the rest with fresh defaults, so older data loads with empty price
 * tables, constraints or pricing. Settings that older versions stored as separate booleans are
 * folded into the AdditionalSettings string dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Shared.SpecializedDictionaries;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Contains all of the data for exercise specific attributes (i.e., <see cref="AttributeModel"/>, <see cref="Scenarios" />,
    /// and <see cref="DesignConstraintInfo" />, etc).
    /// </summary>
    [Serializable]
    public class ConjointExerciseInfoBinaryFormatter : ISerializable
    {
        #region ISerializable Members

        /// <summary>
        /// Written as the "version" entry on every save; the deserializing constructor compares the
        /// stored number with thresholds to decide which entries exist, so raising it needs a
        /// matching branch there.
        /// </summary>
        private const int CurrentVersion = 4;

        #endregion

        #region Properties
        /// <summary>
        /// Every model starts as an empty instance, which GetObjectData depends on because it
        /// dereferences them, including DesignConstraintInfo.ProhibitionInfo, without null checks.
        /// </summary>
        public AttributeModelBinaryFormatter AttributeModel { get; set; } = new AttributeModelBinaryFormatter();
        public ConditionalPriceInfoBinaryFormatter ConditionalPriceInfo { get; set; } = new ConditionalPriceInfoBinaryFormatter();
        /// <summary>
        /// The read-only copies are stored under their own "Readonly..." keys and loaded by the
        /// same rules as the editable ones.
        /// </summary>
        public ConditionalPriceInfoBinaryFormatter ReadOnlyConditionalPriceInfo { get; set; } = new ConditionalPriceInfoBinaryFormatter();
        public PricingInfoBinaryFormatter PricingInfo { get; set; } = new PricingInfoBinaryFormatter();
        public DesignConstraintInfoBinaryFormatter DesignConstraintInfo { get; set; } = new DesignConstraintInfoBinaryFormatter();
        public DesignConstraintInfoBinaryFormatter ReadOnlyDesignConstraintInfo { get; set; } = new DesignConstraintInfoBinaryFormatter();
        public List<ConjointScenarioBinaryFormatter> Scenarios { get; set; } = new List<ConjointScenarioBinaryFormatter>();
        /// <summary>
        /// Declared as IDictionary, but GetObjectData casts it to SerializableDictionary&lt;string,
        /// string&gt;, so any other dictionary type assigned here makes saving throw
        /// InvalidCastException.
        /// </summary>
        public IDictionary<string, string> AdditionalSettings { get; set; } = new SerializableDictionary<string, string>();
        public string ExerciseName { get; set; }
        public string ExerciseLabel { get; set; }
        public bool NoneParameter { get; set; }

        #endregion

        public ConjointExerciseInfoBinaryFormatter()
        {
        }

        #region ISerializable Members
        /// <summary>
        /// The bag ends up holding only strings, one bool, one int and a list of strings; the
        /// trailing remarks on each entry name the format version that introduced it.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);
            info.AddValue("m_info", XmlSerializer<AttributeModelBinaryFormatter>.WriteToString(AttributeModel));
            info.AddValue("m_bNone", NoneParameter);
            info.AddValue("m_strExName", ExerciseName);
            info.AddValue("m_strRunName", ExerciseLabel);
            // Each scenario is serialized on its own, giving a List<string>; a null Scenarios list
            // stores null, which the constructor reads back as a null list.
            info.AddValue("Scenarios",
                          Scenarios?.Select(v =>
                                                XmlSerializer<ConjointScenarioBinaryFormatter>.WriteToString(v)).ToList());
            // The root name given here must equal the one passed to ReadFromString in the
            // constructor, otherwise the stored XML cannot be read back into this type.
            info.AddValue("ConditionalPriceInfo", XmlSerializer<ConditionalPriceInfoBinaryFormatter>.WriteToString( ConditionalPriceInfo, new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable") )); // version 3
            info.AddValue("ReadonlyConditionalPriceInfo", XmlSerializer<ConditionalPriceInfoBinaryFormatter>.WriteToString( ReadOnlyConditionalPriceInfo, new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable") )); // version 3
            // Both DesignConstraintInfo and ReadOnlyDesignConstraintInfo must be non-null here,
            // since their ProhibitionInfo and AlternativeSpecificRuleInfo are read directly.
            info.AddValue("ProhibitionPriceInfo", XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.WriteToString( DesignConstraintInfo.ProhibitionInfo, new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination") )); // version 3
            info.AddValue("ReadonlyProhibitionPriceInfo", XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.WriteToString( ReadOnlyDesignConstraintInfo.ProhibitionInfo, new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination") )); // version 3
            info.AddValue("AlternativeSpecificRuleInfo",
                   XmlSerializer<AlternativeSpecificRuleInfoBinaryFormatter>.WriteToString(
                       DesignConstraintInfo.AlternativeSpecificRuleInfo,
                       new Type[0], new XmlRootAttribute("ArrayOfAlternativeSpecificRule"))); //version 4
            info.AddValue("ReadonlyAlternativeSpecificRuleInfo",
                   XmlSerializer<AlternativeSpecificRuleInfoBinaryFormatter>.WriteToString(
                       ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo,
                       new Type[0], new XmlRootAttribute("ArrayOfAlternativeSpecificRule"))); //version 4
            info.AddValue("PricingInfo", XmlSerializer<PricingInfoBinaryFormatter>.WriteToString(PricingInfo, new Type[0], new XmlRootAttribute("PricingInfo"))); //version 1
            info.AddValue("AdditionalSettings", XmlSerializer<SerializableDictionary<string, string>>.WriteToString(
                              (SerializableDictionary<string, string>)AdditionalSettings)); //version 2
        }

        // The special constructor is used to deserialize values.
        public ConjointExerciseInfoBinaryFormatter(
			SerializationInfo info, StreamingContext context) : this()
		{
			// Stays 0 when the entry is missing, because GetInt32 throws for an absent name and
			// the catch swallows it; a stream without a version is then handled as the oldest
			// format.
			int version = 0;
			try
			{
				version = info.GetInt32("version");
			}
			catch (Exception)
			{
				// Ignore
			}

            // The "&#xB;" character reference (vertical tab) is removed, because XML 1.0 does not
            // allow that character.
            AttributeModel = XmlSerializer<AttributeModelBinaryFormatter>.ReadFromString( info.GetString("m_info").Replace("&#xB;", "") );
			// These entries are read for every version, so every stored stream must contain them
			// or the Get calls throw.
			NoneParameter = info.GetBoolean("m_bNone");
			ExerciseName = info.GetString("m_strExName");
			ExerciseLabel = info.GetString("m_strRunName");
			// A null list written by GetObjectData comes back as null, and the null-conditional
			// Select then leaves Scenarios null instead of an empty list.
			var scenarios = (List<string>)info.GetValue("Scenarios", typeof(List<string>));
            Scenarios = scenarios?.Select(v =>
                XmlSerializer<ConjointScenarioBinaryFormatter>.ReadFromString(v)).ToList();


            // Versions 0 to 2 stored no price tables or constraints, so empty instances stand in.
            // Example: a version 2 stream takes this branch yet still reads PricingInfo and
            // AdditionalSettings further down.
            if (version < 3)
            {
                ConditionalPriceInfo = new ConditionalPriceInfoBinaryFormatter();
                ReadOnlyConditionalPriceInfo = new ConditionalPriceInfoBinaryFormatter();
                DesignConstraintInfo = new DesignConstraintInfoBinaryFormatter();
                ReadOnlyDesignConstraintInfo = new DesignConstraintInfoBinaryFormatter();
            }
            else if (version == 3)
            {
                // When ReadFromString yields null, the ?? substitutes an empty table so the
                // property is not left null.
                ConditionalPriceInfo = XmlSerializer<ConditionalPriceInfoBinaryFormatter>.ReadFromString(info.GetString("ConditionalPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable")) ?? new ConditionalPriceInfoBinaryFormatter();
                ReadOnlyConditionalPriceInfo = XmlSerializer<ConditionalPriceInfoBinaryFormatter>.ReadFromString(info.GetString("ReadonlyConditionalPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable")) ?? new ConditionalPriceInfoBinaryFormatter();

                // Version 3 stored prohibitions but no alternative-specific rules, so only ProhibitionInfo is read.
                DesignConstraintInfo = new DesignConstraintInfoBinaryFormatter();
                ReadOnlyDesignConstraintInfo = new DesignConstraintInfoBinaryFormatter();
                DesignConstraintInfo.ProhibitionInfo =
                    XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.ReadFromString(
                        info.GetString("ProhibitionPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination")) ?? new ProhibitedCombinationInfoBinaryFormatter();
                ReadOnlyDesignConstraintInfo.ProhibitionInfo =
                    XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.ReadFromString(
                        info.GetString("ReadonlyProhibitionPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination")) ?? new ProhibitedCombinationInfoBinaryFormatter();
            }
            else
            {
                ConditionalPriceInfo = XmlSerializer<ConditionalPriceInfoBinaryFormatter>.ReadFromString(info.GetString("ConditionalPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable")) ?? new ConditionalPriceInfoBinaryFormatter();
                ReadOnlyConditionalPriceInfo = XmlSerializer<ConditionalPriceInfoBinaryFormatter>.ReadFromString(info.GetString("ReadonlyConditionalPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfConditionalPriceTable")) ?? new ConditionalPriceInfoBinaryFormatter();

                // Unlike the version 3 branch, the constraint objects are not recreated; the
                // instances from the property initializers receive the loaded prohibitions here
                // and the alternative-specific rules below.
                DesignConstraintInfo.ProhibitionInfo =
                    XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.ReadFromString(
                        info.GetString("ProhibitionPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination")) ?? new ProhibitedCombinationInfoBinaryFormatter();
                ReadOnlyDesignConstraintInfo.ProhibitionInfo =
                    XmlSerializer<ProhibitedCombinationInfoBinaryFormatter>.ReadFromString(
                        info.GetString("ReadonlyProhibitionPriceInfo"), new Type[0], new XmlRootAttribute("ArrayOfProhibitedCombination")) ?? new ProhibitedCombinationInfoBinaryFormatter();
            }


            // Alternative-specific rules are read only from version 4 on, the versions that
            // GetObjectData labels as storing these entries.
            if (version > 3)
			{
				// Both the editable and the read-only rule sets fall back to an empty instance
				// when ReadFromString yields null.
				DesignConstraintInfo.AlternativeSpecificRuleInfo =
					XmlSerializer<AlternativeSpecificRuleInfoBinaryFormatter>.ReadFromString(
						info.GetString("AlternativeSpecificRuleInfo"), new Type[0], new XmlRootAttribute("ArrayOfAlternativeSpecificRule")) ?? new AlternativeSpecificRuleInfoBinaryFormatter();
				ReadOnlyDesignConstraintInfo.AlternativeSpecificRuleInfo =
					XmlSerializer<AlternativeSpecificRuleInfoBinaryFormatter>.ReadFromString(
						info.GetString("ReadonlyAlternativeSpecificRuleInfo"), new Type[0], new XmlRootAttribute("ArrayOfAlternativeSpecificRule")) ?? new AlternativeSpecificRuleInfoBinaryFormatter();
			}

			// PricingInfo exists from version 1 on; version 0, including a stream with no version
			// entry, gets an empty one.
			if (version > 0)
			{
                PricingInfo = XmlSerializer<PricingInfoBinaryFormatter>.ReadFromString(info.GetString("PricingInfo"), new Type[0], new XmlRootAttribute("PricingInfo"));
			}
			else
			{
				PricingInfo = new PricingInfoBinaryFormatter();
			}

			// Example: a version 1 stream has no AdditionalSettings entry, so its six booleans are
			// converted; a stored ShareExponent of true becomes the entry "ShareExponent" →
			// "True". Each of these names must exist in such a stream, or GetBoolean throws.
			if (version < 2)
			{
				//create the AdditionalSettings here by reading in the Boolean values that are specific per exercise
				bool m_bShareRFCSettings = info.GetBoolean("ShareRFCSettings");
				bool m_bShareSOPSettings = info.GetBoolean("ShareSoPSettings");
				bool m_bShareExponent = info.GetBoolean("ShareExponent");
				bool m_bShowErrorForProhibitions = info.GetBoolean("ShowErrorForProhibitions");
				bool m_bExcludeProhibitionLevelsFromSearch = info.GetBoolean("ExcludeProhibitionsFromSearch");
				bool m_bShowRFCAttributeCorrelatedErrorWarning = info.GetBoolean("ShowRFCAttributeCorrelatedErrorWarning");
				// ShareReportingObjectives has no stored value and is set to "True" in every case;
				// invariant-culture formatting yields "True" or "False" whatever the machine's
				// culture.
				AdditionalSettings["ShareReportingObjectives"] = (true).ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ShareExponent"] = m_bShareExponent.ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ShareSoPSettings"] = m_bShareSOPSettings.ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ShareRFCSettings"] = m_bShareRFCSettings.ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ShowErrorForProhibitions"] = m_bShowErrorForProhibitions.ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ExcludeProhibitionsFromSearch"] = m_bExcludeProhibitionLevelsFromSearch.ToString(System.Globalization.CultureInfo.InvariantCulture);
				AdditionalSettings["ShowRFCAttributeCorrelatedErrorWarning"] = m_bShowRFCAttributeCorrelatedErrorWarning.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			else
			{
				// From version 2 on, the stored dictionary replaces the initializer's empty
				// instance wholesale.
				AdditionalSettings = XmlSerializer<SerializableDictionary<string, string>>.ReadFromString(info.GetString("AdditionalSettings"));
			}
		}
        #endregion
    }
}
