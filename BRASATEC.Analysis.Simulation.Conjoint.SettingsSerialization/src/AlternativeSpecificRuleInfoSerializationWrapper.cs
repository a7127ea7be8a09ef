/*
 * Flattens a collection of alternative-specific rules into a flat string-to-string settings
 * dictionary and rebuilds it from one. Each rule is written under a one-based numbered sub-key
 * (Rule1, Rule2, ...) holding its primary attribute, followed by a count and numbered Key/Value
 * entries for its level-to-attributes map. Loading reads the same counts back and loops up to
 * them. Both directions work on the object assigned to AltSpecInfo, which must be set before the
 * call; loading clears and refills that object in place rather than replacing it.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
	public class AlternativeSpecificRuleInfoSerializationWrapper : ISerializeSettings
	{
		/// <summary>
		/// Gets or sets the alternative specific rule info.
		/// </summary>
		/// <value>The alternative specific rule info.</value>
		public IAlternativeSpecificRuleInfo AltSpecInfo { get; set; }

		/// <summary>
		/// Converts to a system settings dictionary.
		/// </summary>
		/// <returns>The settings dictionary.</returns>
		/// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
		/// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
		public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
		{
			// Both directions need AltSpecInfo assigned; a null target raises
			// NullReferenceException instead of producing an empty dictionary.
			if (AltSpecInfo == null)
			{
				throw new NullReferenceException ("The settings is null");
			}

            System.Collections.Generic.Dictionary<string, string> retVal;
			// The rule count is written next to the version so the loader knows how many Rule
			// groups to read back.
			retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey (key, "RuleCount"), SerializationSettingHelpers.Serialize (AltSpecInfo.Count) }
            };

			for (int i = 0; i < AltSpecInfo.Count; i++)
			{
				// Numbering is one-based: index 0 is stored as Rule1, and the loader uses the same
				// i + 1 so both sides line up.
				var key1 = SerializationSettingHelpers.CreateKey (key, "Rule" + (i + 1).ToString());
				var rule = AltSpecInfo [i];
				retVal [SerializationSettingHelpers.CreateKey (key1, "PrimaryAttribute")] = 
					SerializationSettingHelpers.Serialize (rule.PrimaryAttribute);
				retVal[SerializationSettingHelpers.CreateKey (key1, "ConditionalAttsByLevelCount")] = 
					SerializationSettingHelpers.Serialize (rule.ConditionalAttsByLevel.Count);
				// Entries get a running position because the map's own keys (levels) need not be
				// contiguous; for example, levels 2 and 5 become ConditionalAttsByLevel1 and
				// ConditionalAttsByLevel2.
				int cnt1 = 1;
				foreach (var pair in rule.ConditionalAttsByLevel)
				{
					retVal[SerializationSettingHelpers.CreateKey(key1, "ConditionalAttsByLevel" + cnt1, "Key")] = 
						SerializationSettingHelpers.Serialize (pair.Key);
					retVal[SerializationSettingHelpers.CreateKey(key1, "ConditionalAttsByLevel" + cnt1, "Value")] = 
						SerializationSettingHelpers.Serialize (pair.Value);
					cnt1++;
				}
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
			if (AltSpecInfo == null)
			{
				throw new NullReferenceException ("The settings is null");
			}

			var version = SerializationSettingHelpers.GetString (settings, SerializationSettingHelpers.CreateKey (key, "Version"), "");
			// A missing RuleCount yields int.MinValue, so the loop below runs zero times and the
			// target is left empty after the Clear.
			var ruleCount = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key, "RuleCount"), int.MinValue);
			// Clearing first makes the loaded rules replace the existing contents rather than
			// append to them.
			AltSpecInfo.Clear ();
			for (int i = 0; i < ruleCount; i++)
			{
				var key1 = SerializationSettingHelpers.CreateKey (key, "Rule" + (i + 1).ToString());
				var rule = new AlternativeSpecificRule();
				rule.PrimaryAttribute = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key1, "PrimaryAttribute"), int.MinValue);
                // As with RuleCount, a missing entry count defaults to int.MinValue, and the rule
                // is added with an empty level map.
                var nCalbl = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key1, "ConditionalAttsByLevelCount"), int.MinValue);
				for (int j = 0; j < nCalbl; j++)
				{
					var level = SerializationSettingHelpers.GetInt32 (settings, SerializationSettingHelpers.CreateKey (key1, "ConditionalAttsByLevel" + (j+1).ToString(), "Key"), int.MinValue);
                    var conAvalues =
                        SerializationSettingHelpers.GetInt32Collection (settings, SerializationSettingHelpers.CreateKey (key1, "ConditionalAttsByLevel" + (j+1).ToString(), "Value"));
                    // The stored collection is copied into a new SortedSet, so repeated values
                    // collapse and the order becomes ascending; a level read twice overwrites the
                    // earlier set.
                    rule.ConditionalAttsByLevel [level] = new System.Collections.Generic.SortedSet<int>(conAvalues);
				}
				AltSpecInfo.Add (rule);
			}
		}
	}
}
