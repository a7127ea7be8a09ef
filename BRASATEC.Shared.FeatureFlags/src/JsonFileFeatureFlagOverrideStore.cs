using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace BRASATEC.Shared.FeatureFlags
{
    /// <summary>
    /// A flag's override as set from the in-app settings tab.
    /// </summary>
    public enum FeatureFlagState
    {
        /// <summary>There is no in-app override, so what the configuration has is what there is.</summary>
        Default,
        /// <summary>An in-app override of on, which wins over the application's settings either way.</summary>
        Enabled,
        /// <summary>An in-app override of off, which wins over the application's settings either way.</summary>
        Disabled,
    }

    /// <summary>
    /// A store that remembers what each flag is set to per user, so a setting can be changed without re-installing anything.
    /// </summary>
    public interface IFeatureFlagOverrideStore
    {
        FeatureFlagState Get(string key);
        void Set(string key, FeatureFlagState state);

        /// <summary>
        /// Makes the store look at its backing file again, as if by a fresh process.
        /// </summary>
        void Reload();
    }

    /// <summary>
    /// Keeps the in-app overrides in a JSON file mapping each flag key to true or false.
    /// </summary>
    public sealed class JsonFileFeatureFlagOverrideStore : IFeatureFlagOverrideStore
    {
        public const string DefaultFileName = "flags.json";

        private readonly string _filePath;
        private readonly object _gate = new object();
        /// <summary>
        /// Null means not loaded yet. Reload sets it back to null, so the next Get or Set re-reads
        /// the file.
        /// </summary>
        private Dictionary<string, bool> _overrides;

        public JsonFileFeatureFlagOverrideStore(string filePath)
        {
            _filePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
        }

        public string FilePath => _filePath;

        public FeatureFlagState Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return FeatureFlagState.Default;
            }

            lock (_gate)
            {
                // Loading happens lazily under the lock, so the file is read at most once between
                // reloads even when calls run concurrently.
                EnsureLoaded();
                return _overrides.TryGetValue(key, out var value)
                    ? (value ? FeatureFlagState.Enabled : FeatureFlagState.Disabled)
                    : FeatureFlagState.Default;
            }
        }

        public void Set(string key, FeatureFlagState state)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            lock (_gate)
            {
                EnsureLoaded();
                if (state == FeatureFlagState.Default)
                {
                    _overrides.Remove(key);
                }
                else
                {
                    _overrides[key] = state == FeatureFlagState.Enabled;
                }

                // The whole map is rewritten on every Set. The write happens while holding the
                // lock, so two saves cannot interleave.
                Save();
            }
        }

        public void Reload()
        {
            lock (_gate)
            {
                _overrides = null;
            }
        }

        private void EnsureLoaded()
        {
            if (_overrides != null)
            {
                return;
            }

            // Assigned before reading, so a missing, empty or unreadable file leaves an empty map.
            // It is not retried until Reload.
            _overrides = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            try
            {
                if (!File.Exists(_filePath))
                {
                    return;
                }

                // Values must be JSON booleans. A value such as "yes" or 1 makes deserialization
                // throw, and then the whole file is ignored, not just that entry.
                var parsed = JsonConvert.DeserializeObject<Dictionary<string, bool>>(File.ReadAllText(_filePath));
                if (parsed == null)
                {
                    return;
                }

                foreach (var pair in parsed)
                {
                    // Copying into a case-insensitive map means keys differing only in case
                    // collapse, and the later entry wins.
                    _overrides[pair.Key] = pair.Value;
                }
            }
            catch (Exception)
            {
                // A flag file that cannot be read must not decide whether someone gets an application at all.
            }
        }

        private void Save()
        {
            try
            {
                var directory = Path.GetDirectoryName(_filePath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                var content = JsonConvert.SerializeObject(_overrides, Formatting.Indented);
                // Writing to a temporary file first and then swapping means an interrupted write
                // leaves the previous file intact. A temporary file left over from an earlier
                // failure is removed first.
                var temporaryPath = _filePath + ".tmp";
                if (File.Exists(temporaryPath))
                {
                    File.Delete(temporaryPath);
                }

                File.WriteAllText(temporaryPath, content);
                if (File.Exists(_filePath))
                {
                    // File.Replace requires the destination to exist, so a first save uses Move
                    // instead.
                    File.Replace(temporaryPath, _filePath, destinationBackupFileName: null);
                }
                else
                {
                    File.Move(temporaryPath, _filePath);
                }
            }
            catch (Exception)
            {
                // A file that cannot be written leaves the override in memory only.
            }
        }
    }
}
