using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// Decides whether each flag is on or off right now.
    /// </summary>
    /// <remarks>
    /// A value gets in three ways, and the first one present in this list is the one used:
    /// <list type="number">
    ///   <item>An environment variable <c>LHS_FLAG_&lt;Key&gt;</c> (<c>true</c>/<c>false</c>) - for one-off
    ///   overrides by support, dev, or automated tests.</item>
    ///   <item>An override set through the in-app settings tab, stored in a JSON file.</item>
    ///   <item>The application's settings - when a release needs to revert or change a flag.</item>
    /// </list>
    ///
    /// Everything else falls through to <see cref="FeatureFlag.GetDefaultValue(bool)"/>: on for every flag
    /// in a developer build, and otherwise the declared default of a <see cref="FeatureStage.Released"/>
    /// flag, off in every other case.
    /// </remarks>
    public sealed class FeatureFlagResolver
    {
        private readonly IReadOnlyList<FeatureFlag> _orderedFlags;
        private readonly Dictionary<string, FeatureFlag> _flags;
        private readonly IFeatureFlagOverrideStore _overrideStore;
        private readonly Func<string, string> _appSettingReader;
        private readonly Func<string, string> _environmentReader;
        private readonly bool _isDeveloperBuild;
        private readonly HashSet<FeatureStage> _visibleStages;

        /// <summary>
        /// An *optional* setting naming which stages of experimental feature to show, as a list of
        /// stage names: e.g. <c>Beta</c>, or <c>Beta,Internal</c>.
        ///
        /// A build that does not carry it decides by whether it is a developer build -
        /// showing every stage on a developer build and nothing otherwise.
        /// </summary>
        public const string VisibleStagesAppSettingKey = "ExperimentalFeatureStages";

        /// <summary>
        /// Keyed by the registered key and case-insensitive, matching _flags. Once a flag is
        /// resolved, its value is fixed for this resolver until ClearCache. A later change to an
        /// environment variable, a setting or the override file is not seen before then.
        /// </summary>
        private readonly Dictionary<string, bool> _cache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly object _gate = new object();

        /// <param name="flags">Every flag, in display order.</param>
        /// <param name="overrideStore">The JSON store, or <c>null</c> for none.</param>
        /// <param name="appSettingReader">
        /// Reads a key from the application's settings, or returns <c>null</c> when not set.
        /// </param>
        /// <param name="environmentReader">Reads an environment variable by full name, or <c>null</c>.</param>
        /// <param name="isDeveloperBuild">
        /// Whether this build is a developer or support build, which is what makes every flag on by default.
        /// </param>
        public FeatureFlagResolver(IEnumerable<FeatureFlag> flags,
            IFeatureFlagOverrideStore overrideStore,
            Func<string, string> appSettingReader,
            Func<string, string> environmentReader,
            bool isDeveloperBuild)
        {
            if (flags == null)
            {
                throw new ArgumentNullException(nameof(flags));
            }

            _orderedFlags = flags.ToList();
            // Throws ArgumentException on a duplicate key, including keys differing only in case,
            // so the registry must keep keys unique under OrdinalIgnoreCase.
            _flags = _orderedFlags.ToDictionary(x => x.Key, StringComparer.OrdinalIgnoreCase);
            _overrideStore = overrideStore;
            _appSettingReader = appSettingReader;
            _environmentReader = environmentReader;
            _isDeveloperBuild = isDeveloperBuild;
            // The visible stages are read once, here. Changing ExperimentalFeatureStages
            // afterwards needs a new resolver; ClearCache does not re-read it.
            _visibleStages = ParseVisibleStages(appSettingReader?.Invoke(VisibleStagesAppSettingKey), isDeveloperBuild);
        }

        /// <summary>
        /// Whether this build has every flag on by default.
        /// Independent of <see cref="VisibleStages"/>: a developer build defaults to showing every stage,
        /// but a setting can still narrow that.
        /// </summary>
        public bool IsDeveloperBuild => _isDeveloperBuild;

        public IReadOnlyList<FeatureFlag> Flags => _orderedFlags;

        /// <summary>
        /// The stages shown here, whether read from <see cref="VisibleStagesAppSettingKey"/> or worked
        /// out from <see cref="IsDeveloperBuild"/> - so the UI never has to reason about which it was.
        /// </summary>
        public IReadOnlyCollection<FeatureStage> VisibleStages => _visibleStages;

        /// <summary>
        /// Whether this build shows any experimental features at all.
        /// </summary>
        public bool AreExperimentalFeaturesAvailable => _visibleStages.Count > 0;

        /// <summary>
        /// The flags this build should show, in display order.
        /// </summary>
        /// <remarks>
        /// A hidden flag is still resolvable - <see cref="IsEnabled(string)"/> does not change. Hiding is a
        /// presentation decision, not a decision about behaviour.
        /// </remarks>
        public IReadOnlyList<FeatureFlag> VisibleFlags => _orderedFlags.Where(IsVisible).ToList();

        public FeatureFlag Find(string key)
        {
            if (key == null)
            {
                return null;
            }

            // A missing key leaves flag null. IsEnabled turns that into an exception; GetOverride
            // and SetOverride treat it as nothing to do.
            _flags.TryGetValue(key, out var flag);
            return flag;
        }

        /// <summary>
        /// Whether the flag is on.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// No such flag has been registered. Failing here is what makes a typo, or a name changed in one
        /// place but not the others, show up rather than as a setting that quietly stops working.
        /// </exception>
        public bool IsEnabled(string key)
        {
            var flag = Find(key);
            if (flag == null)
            {
                throw new ArgumentException($"'{key}' is not a registered feature flag. Declare it in {nameof(FeatureFlagRegistry)}.", nameof(key));
            }

            // Lookup, resolution and storing happen under one lock, so concurrent first calls
            // resolve a flag once and all see the same value.
            lock (_gate)
            {
                if (_cache.TryGetValue(flag.Key, out var cached))
                {
                    return cached;
                }

                var value = Resolve(flag);
                _cache[flag.Key] = value;
                return value;
            }
        }

        /// <summary>
        /// The override for a flag as set through the in-app settings tab, or
        /// <see cref="FeatureFlagState.Default"/> if it has none.
        /// </summary>
        public FeatureFlagState GetOverride(string key)
        {
            var flag = Find(key);
            if (flag == null || _overrideStore == null)
            {
                return FeatureFlagState.Default;
            }

            // The registered spelling of the key is passed rather than the caller's, so the store
            // always sees one casing per flag.
            return _overrideStore.Get(flag.Key);
        }

        /// <summary>
        /// Sets the in-app override for a flag: <see cref="FeatureFlagState.Enabled"/> or
        /// <see cref="FeatureFlagState.Disabled"/> record an explicit answer, which then wins over
        /// the application's settings. Only <see cref="FeatureFlagState.Default"/> removes one, handing the
        /// value back to the configuration.
        /// </summary>
        public void SetOverride(string key, FeatureFlagState state)
        {
            var flag = Find(key);
            if (flag == null || _overrideStore == null)
            {
                return;
            }

            // The cached value from IsEnabled is left as it is, so IsEnabled keeps returning the
            // earlier answer until ClearCache is called.
            _overrideStore.Set(flag.Key, state);
        }

        /// <summary>
        /// Clears the per-flag cache and makes the override store look at its file from the start
        /// again, for when either may have changed - a test driving a flag through its own file, or a
        /// restore written from outside this process.
        /// </summary>
        public void ClearCache()
        {
            lock (_gate)
            {
                // The cache is cleared before the store reloads. A value resolved in between can
                // therefore still come from the old overrides already held in the store.
                _cache.Clear();
            }

            _overrideStore?.Reload();
        }

        /// <summary>
        /// Whether <paramref name="flag"/> belongs to a stage this build shows.
        /// </summary>
        public bool IsVisible(FeatureFlag flag)
        {
            return flag != null && _visibleStages.Contains(flag.Stage);
        }

        /// <summary>
        /// An empty value is the same as not set at all. A configured value that names no known stage
        /// hides everything. Tokens must start with a letter, so a number is never read as a stage.
        /// </summary>
        private static HashSet<FeatureStage> ParseVisibleStages(string configured, bool isDeveloperBuild)
        {
            var stages = new HashSet<FeatureStage>();

            if (string.IsNullOrWhiteSpace(configured))
            {
                if (isDeveloperBuild)
                {
                    // With no setting, a developer build shows every stage, including any added to
                    // FeatureStage later. Any other build shows none.
                    foreach (FeatureStage stage in Enum.GetValues(typeof(FeatureStage)))
                    {
                        stages.Add(stage);
                    }
                }

                return stages;
            }

            // Commas, semicolons, spaces and tabs all separate stages, and empty pieces are
            // dropped. "Beta; internal" gives {Beta, Internal}.
            foreach (var token in configured.Split(new[] { ',', ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Enum.TryParse also accepts numbers ("2" would map to a stage), and IsDefined
                // rejects values outside the enum. A value like "Alpha" adds nothing, so a setting
                // that names no known stage hides everything, even on a developer build.
                if (char.IsLetter(token[0]) && Enum.TryParse(token, ignoreCase: true, out FeatureStage stage) && Enum.IsDefined(typeof(FeatureStage), stage))
                {
                    stages.Add(stage);
                }
            }

            return stages;
        }

        private bool Resolve(FeatureFlag flag)
        {
            // Environment variables are meant for support, dev, or automated tests.
            if (TryParseFlagValue(_environmentReader?.Invoke(flag.EnvironmentVariableName), out var fromEnvironment))
            {
                return fromEnvironment;
            }

            // An explicit answer recorded through the in-app settings tab wins over the application's
            // settings, whichever way it is cast. Only Default falls through.
            if ((_overrideStore?.Get(flag.Key) ?? FeatureFlagState.Default) is var state && state != FeatureFlagState.Default)
            {
                return state == FeatureFlagState.Enabled;
            }

            // An unparsable setting such as "maybe" is treated like no setting and falls through
            // to the default.
            if (TryParseFlagValue(_appSettingReader?.Invoke(flag.AppSettingKey), out var fromApplicationSettings))
            {
                return fromApplicationSettings;
            }

            // Reached only when no source gave a usable value.
            return flag.GetDefaultValue(_isDeveloperBuild);
        }

        /// <summary>
        /// Accepts the spellings a person is likely to reach for, since environment variables get set by
        /// hand, by scripts, and by dev machines more often than by anything checking.
        /// </summary>
        internal static bool TryParseFlagValue(string value, out bool result)
        {
            result = false;
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            // Trimmed and lower-cased, so " TRUE " and "On" both count. Anything not listed is
            // treated as unset rather than as false.
            switch (value.Trim().ToLowerInvariant())
            {
                case "true":
                case "yes":
                case "on":
                case "1":
                    result = true;
                    return true;
                case "false":
                case "no":
                case "off":
                case "0":
                    result = false;
                    return true;
                default:
                    return false;
            }
        }
    }
}
