/*
 * Holds one HTML panel's text, width, and horizontal and vertical alignment, and turns them into a
 * Qst dictionary. It also saves and loads them as a versioned text record. Save always writes the
 * version 2 layout, and Load reads either that layout or the older version 1 layout, which carries
 * only the text. Clone and Equals both cover the same four properties, so a new property must be
 * added to each of them as well as to Save and Load.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using ExtensionsStringManager = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;
using QstString = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstString;


namespace BRASATEC.ZaldeVia.Models
{
    public class AcbcByoPanel : ICloneable<AcbcByoPanel>, ICloneable, IEquatable<AcbcByoPanel>, IPersistProjectData
    {

        /// <summary>
        /// Save writes this value first and Load compares against it, so raising it requires a new
        /// case in Load that reads the matching layout.
        /// </summary>
        private const int CurrentFileVersion = 2;

        public AcbcByoPanel()
        {
            Text = string.Empty;
            Width = string.Empty;
            HAlignment = ElementAlignment.DEFAULT;
            VAlignment = ElementAlignment.DEFAULT;
        }

        public string Text { get; set; }
        public string Width { get; set; }
        public ElementAlignment HAlignment { get; set; }
        public ElementAlignment VAlignment { get; set; }


        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Only the text holds script; the width and alignments are not checked.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Text, errorPrefix: errorPrefix));
        }

        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var textWithAttributeImage = "";
            var qstPanel = new QstItemDictionary("HTMLPanel", true);

            textWithAttributeImage += Text;

            // Blank or whitespace-only text adds no text entry at all. Any non-blank text goes
            // through the embedded-script conversion, using the manager's authoring symbol table
            // and configuration.
            if (Text.Trim() != "")
            {
                qstPanel.Add("text", new QstString(ExtensionsStringManager.EmbeddedScriptToEmbeddedPerl(textWithAttributeImage, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            // Each optional key is emitted only when it differs from its default, so a panel left
            // at its defaults yields a bare HTMLPanel dictionary.
            if (HAlignment != ElementAlignment.DEFAULT)
            {
                // Horizontal alignment travels inside a formatting object, built from an empty
                // FormattedText that carries only the alignment.
                var textFormat = new FormattedText("") { Alignment = HAlignment };
                qstPanel.Add("formatting", textFormat.GetQstObjectFormat());
            }
            if (VAlignment != ElementAlignment.DEFAULT)
            {
                qstPanel.Add("valign", new QstString(VAlignment.ToDescription().ToLower()));
            }

            if (Width != "")
            {
                qstPanel.Add("width", new QstString(Width));
            }

            return qstPanel;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public AcbcByoPanel Clone()
        {
            return new AcbcByoPanel
            {
                HAlignment = HAlignment,
                VAlignment = VAlignment,
                Text = Text,
                Width = Width
            };
        }

        public bool Equals(AcbcByoPanel other)
        {
            return other != null && other.Text == Text && other.Width == Width && other.HAlignment == HAlignment && other.VAlignment == VAlignment;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // An older version is read only after the reader agrees to convert, and otherwise
            // loading stops with a conversion-cancelled exception. A version below 1 passes this
            // check and then fails in the default case.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 1: //backwards compatable
                    {
                        void deserialize()
                        {
                            // Version 1 stored two integers and a line before the text. They are
                            // read only to move past them, and the width and alignments keep their
                            // current values.
                            reader.ReadLineInt32(); //ValueColumns
                            reader.ReadLineInt32(); //PanelColumns
                            reader.ReadLine(); //ColumnWidth
                            Text = reader.ReadTextBlock();

                        }

                        deserialize();
                    }

                    break;

                case 2:
                    {
                        void deserialize()
                        {
                            HAlignment = (ElementAlignment)reader.ReadLineInt32();
                            VAlignment = (ElementAlignment)reader.ReadLineInt32();
                            Width = reader.ReadLine();
                            Text = reader.ReadTextBlock();
                        }

                        deserialize();
                    }

                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The field order here must match the version 2 case in Load exactly.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)HAlignment);
            writer.WriteLine((int)VAlignment);
            writer.WriteLine(Width);

            writer.WriteTextBlock(Text);
        }


    }
}
