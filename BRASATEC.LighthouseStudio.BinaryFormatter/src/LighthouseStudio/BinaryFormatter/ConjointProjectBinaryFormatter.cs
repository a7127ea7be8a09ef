/*
 * Persists a list of exercises, the label of the selected exercise and a project-level settings
 * dictionary through ISerializable. GetObjectData writes version 3, storing the exercise list
 * directly so each exercise goes through its own GetObjectData, while the settings dictionary
 * becomes an XML string. The deserializing constructor reads the version, then only the entries
 * that version contains, leaving missing ones at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Shared.SpecializedDictionaries;


namespace BRASATEC.LighthouseStudio.BinaryFormatter
{

    [Serializable]
    public class ConjointProjectBinaryFormatter : ISerializable
    {
        #region ISerializable Members

        private const int CurrentVersion = 3;

        public List<ConjointExerciseInfoBinaryFormatter> SerializedExercises { get; set; } = new List<ConjointExerciseInfoBinaryFormatter>();
        public string SelectedExerciseLabel { get; set; }

        public SerializableDictionary<string, string> AdditionalSettings { get; set; }=new SerializableDictionary<string, string>();

        #region ISerializable Members
        // The special constructor is used to deserialize values.
        public ConjointProjectBinaryFormatter(
            SerializationInfo info, StreamingContext context)
        {
            // Zero when no version entry exists, since the thrown exception is swallowed; version
            // 0 then reads only the exercise list.
            int nVersion = 0;
            try
            {
                nVersion = info.GetInt32("version");
            }
            catch(Exception)
          {}

            // The runtime type of the initializer's list is passed as the expected type; each
            // element is rebuilt through the exercise class's own deserializing constructor.
            SerializedExercises=(List<ConjointExerciseInfoBinaryFormatter>)info.GetValue("m_lstExercises",SerializedExercises.GetType());
            if (nVersion > 0)
            {
                SelectedExerciseLabel = info.GetString("SelectedExerciseLabel");
            }
            // Version 1 and older leave AdditionalSettings as the empty dictionary from its
            // initializer.
            if (nVersion > 1)
            {
                this.AdditionalSettings = XmlSerializer<SerializableDictionary<string, string>>.ReadFromString( info.GetString("AdditionalSettings") );
            }
        }

        public ConjointProjectBinaryFormatter()
        {

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("version", CurrentVersion);
            info.AddValue("m_lstExercises", SerializedExercises);
            info.AddValue("SelectedExerciseLabel", SelectedExerciseLabel);
            info.AddValue("AdditionalSettings",XmlSerializer<SerializableDictionary<string,string>>.WriteToString(AdditionalSettings)); //version 2
        }
   
        #endregion

        #endregion


    }

}
