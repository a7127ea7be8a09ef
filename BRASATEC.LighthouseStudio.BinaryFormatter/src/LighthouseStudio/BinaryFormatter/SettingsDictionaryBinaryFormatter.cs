using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    /// Used by binary formatter to deserialize an old CMD file.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class SettingsDictionaryBinaryFormatter : ISerializable
    {
        /// <summary>
        /// The layout version for serializing this class.  Increment the version after making any change to the serialization layout.
        /// </summary>
        private const int LayoutVersion = 1;

        /// <summary>
        /// Gets and sets the dictionary of settings.
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }

        /// <summary>
        /// Instantiates a new SettingsDictionary object.
        /// </summary>
        public SettingsDictionaryBinaryFormatter()
        {
            // Created here so that Settings is never null, even when the count is zero or the
            // constructor below runs first.
            Settings = new Dictionary<string, string>();
        }

        /// <summary>
        /// Instatiates a SettingsDictionary object from a SerializationInfo object.
        /// </summary>
        /// <param name="info">SerializationInfo object from which
        /// to populate the SettingsDictionary object.</param>
        /// <param name="context">StreamingContext object from which
        /// to populate the SettingsDictionary object.</param>
        public SettingsDictionaryBinaryFormatter(SerializationInfo info, StreamingContext context)
            : this()
        {
            // Every supported layout needs its own case. An unknown version fails with
            // NotImplementedException instead of being read with the wrong layout.
            switch (info.GetInt32("Version"))
            {
                case 1:
                    void ReadVersion1(SerializationInfo versionInfo, StreamingContext versionContext)
                    {
                        int count = versionInfo.GetInt32("SettingsCount");

                        // Entry numbers start at 1 and end at count inclusive. If count is 2, the
                        // names read are Settings1Key, Settings1Value, Settings2Key and
                        // Settings2Value.
                        for (int i = 1; i <= count; i++)
                        {
                            // If an entry named here is missing from info, SerializationInfo
                            // throws, which stops the whole load.
                            string key = versionInfo.GetString(string.Format("Settings{0}Key", i));
                            string value = versionInfo.GetString(string.Format("Settings{0}Value", i));

                            // The indexer is used so a repeated key keeps the last value instead
                            // of throwing.
                            Settings[key] = value;
                        }
                    }

                    ReadVersion1(info, context);
                    break;

                default:
                    throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Populates a SerializationInfo object with the data needed to serialize the
        /// SettingsDictionary object.
        /// </summary>
        /// <param name="info">SerializationInfo object to populate.</param>
        /// <param name="context">StreamingContext object to use for serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Throwing here makes any attempt to save in the old format fail, so only reading is
            // possible.
            throw new NotSupportedException("Writing to binary formatter is no longer supported.");
        }
    }
}
