using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    /// <summary>
    /// Stores the project labels and any additional settings under the given key.
    /// </summary>
    public class ConjointSimulationProjectSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>The project.</value>
        public IConjointSimulationProject Project { get; set; }

        /// <summary>
        /// Converts to a system settings dictionary.
        /// </summary>
        /// <returns>The settings dictionary.</returns>
        /// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (Project == null)
            {
                throw new NullReferenceException("The project is null");
            }

            System.Collections.Generic.Dictionary<string, string> retVal;
            retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey (key, "ProjectLabel"), SerializationSettingHelpers.Serialize (Project.ProjectLabel) }
            };

            retVal[SerializationSettingHelpers.CreateKey(key, "SelectedExerciseLabel")] = 
                SerializationSettingHelpers.Serialize (Project.SelectedExerciseLabel);

            // Additional settings are skipped when null, so on load they may be entirely absent.
            if (Project.AdditionalSettings != null)
            {
                SerializationSettingHelpers.Serialize(retVal, SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"), Project.AdditionalSettings);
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
            if (Project == null)
            {
                throw new NullReferenceException("The project is null");
            }

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"), "");
            Project.ProjectLabel = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ProjectLabel"), "");
            Project.SelectedExerciseLabel = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "SelectedExerciseLabel"), "");
            // A saved project with no additional settings yields nothing here, and the block below
            // leaves the project's collection untouched.
            var additionalSettings = SerializationSettingHelpers.GetDictionary(settings, SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"));
            if (additionalSettings != null && additionalSettings.Any())
            {
                // The entries are appended to the existing collection rather than replacing it.
                Project.AdditionalSettings.AddRange(additionalSettings);
            }
        }
    }
}
