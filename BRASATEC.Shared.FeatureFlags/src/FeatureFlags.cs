using System;
using System.Collections.Generic;

namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// Entry point for checking feature flags. Call <see cref="Initialize(IFeatureFlagOverrideStore, Func{string,string}, bool)"/>
    /// once at startup, before anything calls <see cref="IsEnabled(string)"/>.
    /// </summary>
    public static class FeatureFlags
    {
        private static readonly object _gate = new object();
        private static FeatureFlagResolver _resolver;

        /// <summary>
        /// The resolver in use, lazily created with the defaults described on <see cref="FeatureFlagResolver"/>.
        /// </summary>
        public static FeatureFlagResolver Current
        {
            get
            {
                lock (_gate)
                {
                    // Before Initialize, only environment variables and the declared defaults of
                    // Released flags apply. No stage is visible, and no override can be read or
                    // saved.
                    return _resolver ?? (_resolver = new FeatureFlagResolver(
                        FeatureFlagRegistry.CreateAll(),
                        overrideStore: null,
                        appSettingReader: null,
                        environmentReader: Environment.GetEnvironmentVariable,
                        isDeveloperBuild: false));
                }
            }
        }

        /// <summary>
        /// Replaces the resolver with one using the given override store and setting reader.
        /// Until then <see cref="Current"/> answers from the defaults rather than refusing to answer,
        /// so a call-site that runs before initialization cannot throw.
        /// </summary>
        public static void Initialize(IFeatureFlagOverrideStore overrideStore,
            Func<string, string> appSettingReader,
            bool isDeveloperBuild)
        {
            // The registry is rebuilt here, so any invalid entry throws at startup rather than at
            // first use.
            Initialize(new FeatureFlagResolver(
                FeatureFlagRegistry.CreateAll(),
                overrideStore,
                appSettingReader,
                Environment.GetEnvironmentVariable,
                isDeveloperBuild));
        }

        /// <summary>
        /// Installs an already-built resolver, for example one built by a test.
        /// </summary>
        public static void Initialize(FeatureFlagResolver resolver)
        {
            lock (_gate)
            {
                // The old resolver's cache goes with it. Code still holding a reference to the old
                // Current keeps its answers.
                _resolver = resolver;
            }
        }

        public static bool IsEnabled(string key)
        {
            return Current.IsEnabled(key);
        }

        /// <summary>
        /// The flags this build should show.
        /// </summary>
        public static IReadOnlyList<FeatureFlag> VisibleFlags => Current.VisibleFlags;

        /// <summary>
        /// Whether this build shows any experimental features - hides the settings area when it does not.
        /// </summary>
        public static bool AreExperimentalFeaturesAvailable => Current.AreExperimentalFeaturesAvailable;

        /// <summary>
        /// The in-app override for a flag, through the current resolver.
        /// </summary>
        public static FeatureFlagState GetOverride(string key)
        {
            return Current.GetOverride(key);
        }

        public static void SetOverride(string key, FeatureFlagState state)
        {
            Current.SetOverride(key, state);
        }

        /// <summary>
        /// Where the override file lives for this user. Roaming rather than local, so an override picks up
        /// on whichever machine someone logs in to next.
        /// </summary>
        public static string GetDefaultOverrideFilePath()
        {
            // ApplicationData is the roaming profile folder on Windows, which is what makes the
            // override follow the user between machines.
            return System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"Northwind Software, Inc\Lighthouse Studio",
                JsonFileFeatureFlagOverrideStore.DefaultFileName);
        }
    }
}
