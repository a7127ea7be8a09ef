/*
 * Holds a text and its alignment, which can be copied and saved to or loaded from a line-based
 * project stream. Save writes a version number, the alignment as an integer and then the text
 * block. Load reads the version first and then picks the matching field layout.
 */
using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Modules;

    using System;
    using System.Collections.Generic;

    public class Anchor : ICloneable<Anchor>, IPersistProjectData
    {
        /// <summary>
        /// A new anchor starts with empty text and the default alignment.
        /// </summary>
        public Anchor()
        {
            Text = string.Empty;
            Align = ElementAlignment.DEFAULT;
        }

        public string Text { get; set; }

        public ElementAlignment Align { get; set; }

        object ICloneable.Clone() => Clone();

        public Anchor Clone()
        {
            return new()
            {
                Align = Align,
                Text = Text
            };
        }

        #region ISerialize Implementation

        private const int CurrentFileVersion = 2;

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();
            // Version-1 data is loaded only if the reader agrees to convert; declining throws
            // ProjectConversionCanceledException before any further field is read.
            if (fileVersion < 2)
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            switch (fileVersion)
            {
                case 1:
                    void Version1()
                    {
                        // Version 1 stores an integer where version 2 stores the alignment, but it
                        // is read and discarded, so Align keeps its default.
                        reader.ReadLineInt32();
                        Text = reader.ReadTextBlock();
                    }
                    Version1();
                    break;

                case 2:
                    void Version2()
                    {
                        Align = (ElementAlignment)reader.ReadLineInt32();
                        Text = reader.ReadTextBlock();
                    }
                    Version2();
                    break;

                default:
                    // Any other version, including one newer than CurrentFileVersion, throws with
                    // the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The write order must match what Version2 in Load reads: version, alignment, then
            // text.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)Align);
            writer.WriteTextBlock(Text);
        }

        #endregion ISerialize Implementation
    }
}
