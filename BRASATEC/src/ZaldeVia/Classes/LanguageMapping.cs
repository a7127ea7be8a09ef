using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A class that allows us to map a specific source language in the project file to a target language from the Localization Inventory project file
    /// </summary>
    public class LanguageMapping : ICloneable<LanguageMapping>, IPersistProjectData
    {
        /// <summary>
        /// Load accepts only the version numbers listed in its switch. Save always writes this
        /// value, so raising it needs a matching case in Load.
        /// </summary>
        private const int CurrentFileVersion = 1;

        /// <summary>
        /// The constructor
        /// </summary>
        public LanguageMapping()
        {
            // Both languages start as empty strings rather than null, so Save writes empty lines
            // for an unset mapping.
            Target = string.Empty;
            Source = string.Empty;
        }

        /// <summary>
        /// The source language
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// The target language
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns>Returns a new instance of <see cref="LanguageMapping"/></returns>
        public LanguageMapping Clone()
        {
            return new LanguageMapping { Source = Source, Target = Target };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The method that loads the data
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The file format is one line each for the version, Source and Target, in that order,
            // and the reads must follow the same order as Save.
            int fileVersion = reader.ReadLineInt32();
            // An older version asks the reader whether to convert. Declining aborts the load with
            // ProjectConversionCanceledException before anything is read.
            if (fileVersion < CurrentFileVersion &&
                !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 1:
                    {
                        Source = reader.ReadLine();
                        Target = reader.ReadLine();
                        break;
                    }
                // Any version not handled, newer ones included, is rejected using the reader's
                // current line for the message.
                default:
                    {
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        /// <summary>
        /// The method that saves the data
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Source);
            writer.WriteLine(Target);
        }
    }
}
