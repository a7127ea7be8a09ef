/*
 * Combines three optional design-constraint parts (alternative-specific rules, prohibited
 * combinations and null-level prohibitions) into one settings dictionary. Each part is handed to
 * its own wrapper under a named sub-key, and loading reverses the process. Writing skips any part
 * that is null. Loading treats a part as stored only if some settings key starts with that part's
 * composed prefix. When a part is found, a new instance of the matching type parameter is created,
 * assigned to DesignConstraints and filled by the part's wrapper, so the generic arguments decide
 * which concrete types loading produces.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
	/// <summary>
	/// The type parameters are used only when loading; the new() constraints let each found part be
	/// created before its wrapper fills it.
	/// </summary>
	public class DesignConstraintsInfoSerializationWrapper<TAltSpec, TProhibs,TNullLevels> : ISerializeSettings where TAltSpec: 
        IAlternativeSpecificRuleInfo, new() where TProhibs: IProhibitedCombinationInfo, new() where TNullLevels: INullLevelProhibitionInfo, new()
	{
		/// <summary>
		/// Gets or sets the design constraints.
		/// </summary>
		/// <value>The design constraints.</value>
		public IDesignConstraintInfo DesignConstraints { get; set; }

		/// <summary>
		/// Converts to a system settings dictionary.
		/// </summary>
		/// <returns>The settings dictionary.</returns>
		/// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
		{
			// Both directions need DesignConstraints assigned; a null target raises
			// NullReferenceException.
			if (DesignConstraints == null)
			{
				throw new NullReferenceException ("The settings is null");
			}

            System.Collections.Generic.Dictionary<string, string> retVal;
			retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" }
            };

			// A null part writes no keys at all, and that absence is what the loader's prefix test
			// detects.
			if (DesignConstraints.AlternativeSpecificRuleInfo != null)
			{
				AlternativeSpecificRuleInfoSerializationWrapper wrapper = new AlternativeSpecificRuleInfoSerializationWrapper ()
				{ AltSpecInfo = DesignConstraints.AlternativeSpecificRuleInfo };
                // Each child wrapper writes under key plus its part name, and its entries are
                // merged into this dictionary.
                retVal.AddRange(wrapper.ToSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "AlternativeSpecificRuleInfo"), dependencies));
			}
			if (DesignConstraints.ProhibitionInfo != null)
			{
				ProhibitedCombinationInfoSerializationWrapper wrapper = new ProhibitedCombinationInfoSerializationWrapper ()
				{ ProhibitionInfo = DesignConstraints.ProhibitionInfo };
                retVal.AddRange(wrapper.ToSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "ProhibitionInfo"), dependencies));
			}
			if (DesignConstraints.NullLevelProhibitionInfo != null)
			{
				NullLevelProhibitionInfoSerializationWrapper wrapper = new NullLevelProhibitionInfoSerializationWrapper ()
				{ NullLevelInfo = DesignConstraints.NullLevelProhibitionInfo };
                retVal.AddRange(wrapper.ToSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "NullLevelProhibitionInfo"), dependencies));
			}

			return retVal;
		}

		/// <summary>
		/// Loads from settings dictionary.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="settings">Settings.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public void LoadFromSettingsDictionary(string key, System.Collections.Generic.IDictionary<string, string> settings, params object[] dependencies)
		{
			if (DesignConstraints == null)
			{
				throw new NullReferenceException ("The settings is null");
			}

			var version = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "Version"), "");
			// This is a plain prefix match on every key; if no key matches, the existing
			// AlternativeSpecificRuleInfo is left untouched rather than set to null.
			if (settings.Keys.Any (k => k.StartsWith (SerializationSettingHelpers.CreateKey (key, "AlternativeSpecificRuleInfo"))))
			{
                // When found, a new TAltSpec always replaces whatever object was there before, and
                // the child wrapper then clears and fills it.
                DesignConstraints.AlternativeSpecificRuleInfo = new TAltSpec () as IAlternativeSpecificRuleInfo;
				AlternativeSpecificRuleInfoSerializationWrapper wrapper = new AlternativeSpecificRuleInfoSerializationWrapper () { AltSpecInfo = DesignConstraints.AlternativeSpecificRuleInfo };
                wrapper.LoadFromSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "AlternativeSpecificRuleInfo"), settings, dependencies);
			}
			if (settings.Keys.Any (k => k.StartsWith (SerializationSettingHelpers.CreateKey (key, "ProhibitionInfo"))))
			{
                // The same pattern applies: a new TProhibs replaces the old prohibition info only
                // when a key with its prefix exists.
                DesignConstraints.ProhibitionInfo = new TProhibs () as IProhibitedCombinationInfo;
				ProhibitedCombinationInfoSerializationWrapper wrapper = new ProhibitedCombinationInfoSerializationWrapper () { ProhibitionInfo = DesignConstraints.ProhibitionInfo };
                wrapper.LoadFromSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "ProhibitionInfo"), settings, dependencies);
			}
			if (settings.Keys.Any (k => k.StartsWith (SerializationSettingHelpers.CreateKey (key, "NullLevelProhibitionInfo"))))
			{
                // A new TNullLevels is created only when a key with its prefix exists; its wrapper
                // then fills it in place.
                DesignConstraints.NullLevelProhibitionInfo = new TNullLevels () as INullLevelProhibitionInfo;
				NullLevelProhibitionInfoSerializationWrapper wrapper = new NullLevelProhibitionInfoSerializationWrapper () { NullLevelInfo = DesignConstraints.NullLevelProhibitionInfo };
                wrapper.LoadFromSettingsDictionary (SerializationSettingHelpers.CreateKey (key, "NullLevelProhibitionInfo"), settings, dependencies);
			}
		}
	}
}
