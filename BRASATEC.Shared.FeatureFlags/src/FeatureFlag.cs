using System;

namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// A single feature flag and everything needed to decide whether it is on.
    /// </summary>
    /// <remarks>
    /// This is pure data with no dependency on Lighthouse, so it can be registered and
    /// unit tested without any UI running.
    /// </remarks>
    public sealed class FeatureFlag
    {
        /// <summary>
        /// Null exactly when Stage is not Released. The constructor enforces this, which is what
        /// lets CustomerDefault read .Value without checking for null first.
        /// </summary>
        private readonly bool? _defaultValue;

        /// <summary>
        /// Creates a registry entry. A <see cref="FeatureStage.Released"/> flag must supply a
        /// <paramref name="defaultValue"/> saying whether it ships switched on or off; a flag at
        /// any other stage must not, because a feature that has not been released is off for
        /// customers and on for developers.
        /// </summary>
        public FeatureFlag(string key,
            string name,
            string description,
            FeatureStage stage,
            string addedInRelease,
            bool? defaultValue = null)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("A feature flag needs a key.", nameof(key));
            }

            if (string.IsNullOrWhiteSpace(addedInRelease))
            {
                throw new ArgumentException("A feature flag needs the release it was added in so it can be aged out.", nameof(addedInRelease));
            }

            // These two checks together keep the rule that a default exists if and only if the
            // stage is Released. Break either one and CustomerDefault can throw, or a non-released
            // flag can silently ship on.
            if (stage == FeatureStage.Released && defaultValue == null)
            {
                throw new ArgumentException($"Released flag '{key}' must say whether it ships on or off.", nameof(defaultValue));
            }

            if (stage != FeatureStage.Released && defaultValue != null)
            {
                throw new ArgumentException($"{stage} flag '{key}' cannot declare a default; a feature that has not been released is off for customers and on for developers.", nameof(defaultValue));
            }

            Key = key;
            Name = name;
            Description = description;
            Stage = stage;
            AddedInRelease = addedInRelease;
            _defaultValue = defaultValue;
        }

        public string Key { get; }

        /// <summary>
        /// Short label shown on the settings tab.
        /// </summary>
        public string Name { get; }

        public string Description { get; }
        public FeatureStage Stage { get; }

        /// <summary>
        /// The release in which this was registered.
        /// </summary>
        /// <remarks>
        /// Aging is measured by <see cref="GetReleaseAge(string)"/> against a given current release.
        /// </remarks>
        public string AddedInRelease { get; }

        /// <summary>
        /// What a customer-visible build sees when nothing has been configured.
        /// Always false for anything not yet released.
        /// </summary>
        public bool CustomerDefault => Stage == FeatureStage.Released && _defaultValue.Value;

        /// <summary>
        /// Whether a flag that has never been explicitly configured is on in this build.
        /// </summary>
        /// <remarks>
        /// A developer build gets every flag on, so nobody has to turn a flag on to finish working on it.
        /// </remarks>
        public bool GetDefaultValue(bool isDeveloperBuild)
        {
            // A developer build wins even over a Released flag declared off. Only an explicit
            // environment, override or setting value can switch a flag off there.
            return isDeveloperBuild || CustomerDefault;
        }

        /// <summary>
        /// Number of minor releases since this flag was added, measured on <paramref name="currentRelease"/>.
        ///
        /// Returns <see cref="int.MaxValue"/> when this cannot be measured, and that deliberately reads as
        /// "no longer young". Different major versions are treated the same way.
        /// </summary>
        public int GetReleaseAge(string currentRelease)
        {
            // Version.TryParse needs at least major.minor, so a value like "9" or "v9.17" fails
            // and the flag reads as maximally old.
            if (!Version.TryParse(AddedInRelease, out var added) || !Version.TryParse(currentRelease, out var current))
            {
                return int.MaxValue;
            }

            // Minor numbers from different majors cannot be compared. Comparing 9.17 with 10.1,
            // for example, would give a negative age, so any major change counts as old.
            if (added.Major != current.Major)
            {
                return int.MaxValue;
            }

            return current.Minor - added.Minor;
        }

        /// <summary>
        /// The key used in the application's settings.
        /// </summary>
        public string AppSettingKey => "Enable" + Key;

        /// <summary>
        /// The name of the environment variable that overrides this flag.
        /// </summary>
        public string EnvironmentVariableName => "LHS_FLAG_" + Key;
    }
}
