/*
 * Keeps application settings as one in-memory JSON object, read from a file on construction and
 * written back on Save only after a change. Keys are JSON paths resolved with SelectToken, usually
 * dotted, such as Application_Settings.LibraryFolder; SetSetting creates any missing intermediate
 * objects along a dotted key. A missing, empty or unparseable file yields an empty object, so
 * reads fall back to their defaults rather than failing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using Shared.FormSettings;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    /// <summary>
    /// The file LighthouseStudio_Forms.settings; also the older forms' IFormsSettings (Shared's FormsSettings names
    /// the same file).
    /// </summary>
    public class LighthouseApplicationSettings : ILighthouseApplicationSettings, IFormsSettings
    {
        /// <summary>
        /// Default location under the roaming application data folder; GetSpecialFolder creates
        /// that base folder when the type is initialised.
        /// </summary>
        private static readonly string _defaultSettingsFileName = Path.Combine(GetSpecialFolder(Environment.SpecialFolder.ApplicationData), "Brightfield Analytics Co\\Lighthouse Studio", "LighthouseStudio_Forms.settings");

        private readonly string _settingsFileName;
        private JObject _jObject;
        /// <summary>
        /// Set by SetSetting and RemoveSetting, and cleared by Load and by a successful Save.
        /// </summary>
        private bool _isDirty;

        public LighthouseApplicationSettings(string settingsFileName = null)
        {
            _settingsFileName = settingsFileName ?? _defaultSettingsFileName;

            Load();
        }

        public void Load()
        {
            var settingsFile = new FileInfo(_settingsFileName);
            if (settingsFile.Exists && settingsFile.Length > 0)
            {
                try
                {
                    string fileText = File.ReadAllText(_settingsFileName);
                    _jObject = JObject.Parse(fileText);
                }
                catch (Exception)
                {
                    // Corrupt JSON is discarded without notice; the next Save after a change
                    // overwrites the file.
                    _jObject = new JObject();
                }
            }
            else
            {
                _jObject = new JObject();
            }
            _isDirty = false;
        }

        public void Save()
        {
            if (_isDirty)
            {
                FileInfo file = new FileInfo(_settingsFileName);
                // A read-only file is skipped without clearing _isDirty, so a later Save tries
                // again.
                if (file.Exists && file.IsReadOnly)
                {
                    Trace.WriteLine(_settingsFileName + " is readonly");
                    return;
                }

                Directory.CreateDirectory(file.DirectoryName);
                File.WriteAllText(_settingsFileName, _jObject.ToString(Formatting.Indented));
                _isDirty = false;
            }
        }

        public bool SettingExists(string key) => (_jObject.SelectToken(key) != null);

        bool IFormsSettings.SettingsExist(string key) => SettingExists(key);

        public T GetSetting<T>(string key, T defaultValue = default(T))
        {
            try
            {
                JToken token = _jObject.SelectToken(key);
                // A missing key and a value that cannot be converted to T both return
                // defaultValue.
                return (token == null) ? defaultValue : token.ToObject<T>();
            }
            catch
            {
                return defaultValue;
            }
        }

        public void RemoveSetting(string key)
        {
            if (SettingExists(key))
            {
                JToken token = _jObject.SelectToken(key);
                (token.Parent as JProperty ?? token).Remove();
                _isDirty = true;
            }
        }

        public void SetSetting<T>(string key, T value)
        {
            JToken token = _jObject.SelectToken(key);
            if (token != null)
            {
                // A null value throws here, because GetType is called on it.
                if (value.GetType().IsArray)
                {
                    token.Replace(new JArray(value));
                }
                else
                {
                    token.Replace(new JValue(value));
                }
            }
            else
            {
                // find child that can hold what we need to associate
                StringBuilder buildableToken = new StringBuilder();
                string[] tokenNames = key.Split('.');
                int index = 0;

                // Finds the longest existing prefix of the key. Example: for key A.B.C with only A
                // present, the loop stops at index 1 with buildableToken "A.".
                while (index < tokenNames.Length)
                {
                    string currentKey = buildableToken?.ToString() + tokenNames[index];
                    token = _jObject.SelectToken(currentKey);
                    if (token == null)
                    {
                        break;
                    }
                    buildableToken.Append(tokenNames[index] + ".");
                    ++index;
                }

                // obj to associate token with
                JObject cache;
                string temp = buildableToken.ToString().TrimEnd('.');
                if (string.IsNullOrWhiteSpace(temp))
                {
                    cache = _jObject;
                }
                else if ((cache = _jObject.SelectToken(temp) as JObject) == null)
                {
                    cache = new JObject();
                    _jObject.SelectToken(temp).Replace(cache);
                }

                // Creates an object for each missing middle segment. In the example, B is added
                // under A and the loop ends at index 2, where C receives the value.
                for (; index < tokenNames.Length - 1; ++index)
                {
                    JObject resolvedToken = new JObject();
                    cache.Add(tokenNames[index], resolvedToken);
                    cache = resolvedToken;
                }

                if (value.GetType().IsArray)
                {
                    cache.Add(tokenNames[index], new JArray(value));
                }
                else
                {
                    cache.Add(tokenNames[index], new JValue(value));
                }
            }
            _isDirty = true;
        }

        static private string GetSpecialFolder(Environment.SpecialFolder specialFolder)
        {
            string path = Environment.GetFolderPath(specialFolder);

            Directory.CreateDirectory(path);

            return path;
        }
    }
}
