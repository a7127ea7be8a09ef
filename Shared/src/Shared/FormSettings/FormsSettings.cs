/*
 * Keeps application settings as one JSON object in memory, read from and written to a fixed file
 * under the user's application data folder. Keys are dotted paths resolved with SelectToken, and
 * SetSetting builds any missing objects along a path. Load must run first: until then the object
 * is null, so GetSetting returns its default and the other accessors throw. Changes stay in memory
 * until Save writes the whole object back.
 */
namespace Shared.FormSettings
{
    using System;
    using System.IO;
    using System.Windows;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Shared.FileHelpers;
    using File = Alphaleonis.Win32.Filesystem.File;
    using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
    using FileMode = System.IO.FileMode;
    using FileShare = System.IO.FileShare;
    using Path = Alphaleonis.Win32.Filesystem.Path;

    public class FormsSettings : IFormsSettings
    {
        private readonly string _formSettingsFile;

        /// <summary>
        /// Replaced as a whole on every Load, so any changes not yet saved are dropped.
        /// </summary>
        private JObject _jObject;

        public FormsSettings()
        {
            _formSettingsFile = Path.Combine(FileMethods.GetSpecialFolder(Environment.SpecialFolder.ApplicationData),
                "Valletec Software, Inc\\Lighthouse Studio", "LighthouseStudio_Forms.settings");
        }

        public void Load()
        {
            var fileFormSettings = new FileInfo(_formSettingsFile);
            if (fileFormSettings.Exists)
            {
                try
                {
                    // Check for zero length file and assume default
                    if (fileFormSettings.Length == 0)
                    {
                        // Throwing here sends an empty file to the same catch as unreadable JSON,
                        // so it gets the same warning and empty defaults.
                        throw new Exception();
                    }

                    // FileShare.ReadWrite lets the read succeed while another handle has the file
                    // open for writing; true makes the reader detect the encoding from a byte
                    // order mark.
                    using (StreamReader sr = new StreamReader(File.Open(_formSettingsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true))
                    {
                        _jObject = JObject.Parse(sr.ReadToEnd());
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(
                        "Lighthouse Studio is unable to read the application settings. The default settings will be assumed.",
                        "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    _jObject = new JObject();
                }
            }
            else
            {
                // A missing file is not an error: settings start empty with no message, and every
                // GetSetting returns its default.
                _jObject = new JObject();
            }
        }

        public void Save()
        {
            var fileFormSettings = new FileInfo(_formSettingsFile);
            // A read-only file makes Save do nothing, so changes last only for this session.
            if (fileFormSettings.Exists && fileFormSettings.IsReadOnly)
            {
                return;
            }

            // The folder is created only when it is missing; if creation returns false, nothing is
            // written. Otherwise the file is overwritten with indented JSON.
            if (fileFormSettings.Directory.Exists || FileMethods.CreateFolderAndParentFolders(fileFormSettings.DirectoryName))
            {
                using (StreamWriter file = new StreamWriter(_formSettingsFile))
                {
                    file.Write(_jObject.ToString(Formatting.Indented));
                }
            }
        }

        public bool SettingsExist(string strLocation)
        {
            return (_jObject.SelectToken(strLocation) != null);
        }

        public T GetSetting<T>(string strLocation, T defaultValue)
        {
            try
            {
                var value = _jObject.SelectToken(strLocation);
                // A stored value that cannot convert to T throws inside ToObject and is caught
                // below, so a wrongly typed entry yields the default.
                return value == null ? defaultValue : value.ToObject<T>();
            }
            catch
            {
                // this could be as trivial as a type conversion ex. string to double
                return defaultValue;
            }
        }

        public void RemoveSetting(string strLocation)
        {
            if (SettingsExist(strLocation))
            {
                var token = _jObject.SelectToken(strLocation);
                // For a value held by a property, removing the JProperty drops both key and value;
                // other tokens, such as array items, are removed directly.
                if (token.Parent is JProperty property)
                {
                    property.Remove();
                }
                else
                {
                    token.Remove();
                }
            }
        }

        public void SetSetting<T>(string strLocation, T oValue)
        {
            var row = _jObject.SelectToken(strLocation);

            if (row == null)
            {
                // Is there a node path?
                var jNodePath = new System.Text.StringBuilder();
                string[] setting = strLocation.Split('.');
                int index = 0;
                // Finds the longest existing prefix of the path. For "A.B.C" with only A present,
                // index 0 appends "A.", "A.B" is missing at index 1, and the loop stops with index
                // 1.
                for (; index < setting.Length; ++index)
                {
                    if (_jObject.SelectToken(jNodePath + setting[index]) == null)
                    {
                        break;
                    }

                    jNodePath.Append(setting[index]);
                    jNodePath.Append(".");
                }

                JObject jParent;

                if (jNodePath.Length > 0)
                {
                    jNodePath.Remove(jNodePath.Length - 1, 1);
                    // An existing segment that holds a value, not an object, is replaced by an
                    // empty object for the new levels.
                    jParent = _jObject.SelectToken(jNodePath.ToString()) as JObject;
                    if (jParent == null)
                    {
                        jParent = new JObject();
                        _jObject.SelectToken(jNodePath.ToString()).Replace(jParent);
                    }
                }
                else
                {
                    jParent = _jObject;
                }

                // Adds an empty object for each segment between the prefix and the last one; in
                // the example it adds B under A and leaves index 2 for C.
                while (index < setting.Length - 1)
                {
                    JObject oNew = new JObject();
                    jParent.Add(setting[index], oNew);
                    jParent = oNew;
                    ++index;
                }

                // Arrays are stored as a JSON array and any other value as a single JValue under
                // the last segment.
                if (oValue.GetType().IsArray)
                {
                    jParent.Add(setting[index], new JArray(oValue));
                }
                else
                {
                    jParent.Add(setting[index], new JValue(oValue));
                }
            }
            else
            {
                // The existing token is replaced in place, whatever its type, so it keeps its
                // position in its parent.
                if (oValue.GetType().IsArray)
                {
                    row.Replace(new JArray(oValue));
                }
                else
                {
                    row.Replace(new JValue(oValue));
                }
            }
        }

    }
}
