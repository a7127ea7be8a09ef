using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Represents a formatted text object.
    /// </summary>
	public class FormattedText : IPersistProjectData, IClipboardXml, ICloneable<FormattedText>, ICloneable, IEquatable<FormattedText>
	{
		/// <summary>
		/// The new file version.
		/// </summary>
		private const int CurrentFileVersion = 3;

        /// <summary>
        /// Version written into the clipboard XML root; SetElement ignores any element whose
        /// version attribute differs from this value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// Root element name of the clipboard XML; SetElement leaves the object unchanged when the
        /// name does not match.
        /// </summary>
        public const string ClipboardXmlElementName = "formattedText";

        /// <summary>
        /// Constructor. Initializes values.
        /// </summary>
        /// <param name="text">The text to inserted as default text.</param>
        public FormattedText(string text = "")
		{
			// A null colour, empty size and the DEFAULT values mean no formatting;
			// GetQstObjectFormat compares against a freshly built instance with these values to
			// decide whether to emit anything.
			Color = null;
			Size = string.Empty;
			Bold = DefaultableYesNo.DEFAULT;
			Italic = DefaultableYesNo.DEFAULT;
			Underline = DefaultableYesNo.DEFAULT;
			Alignment = ElementAlignment.DEFAULT;
			Text = text;
		}

        /// <summary>
        ///  creation function to get a copy of this
        ///  object.
        /// </summary>
        /// <returns>
        /// A deep copy of this object.
        /// </returns>
        public FormattedText Clone()
        {
            // create a local init function
            static Color? CloneColor(Color? color)
            {
                if (color is null)
                {
                    return null;
                }

                // Builds a new Color from the same channels, so the copy keeps alpha as well as
                // RGB.
                return System.Windows.Media.Color.FromArgb(color.Value.A, color.Value.R, color.Value.G, color.Value.B);
            }

            // Text and Size are strings and the flags are enums, so copying the references is
            // enough for a deep copy.
            return new FormattedText
            {
                Color = CloneColor(Color),
                Size = Size,
                Bold = Bold,
                Italic = Italic,
                Underline = Underline,
                Alignment = Alignment,
                Text = Text,
            };
        }

        /// <summary>
        /// Gets or sets the color. Null means no format.
        /// </summary>
        public Color? Color { get; set; }

		/// <summary>
		/// Gets or sets the size. Empty means no size specified.
		/// </summary>
		public string Size { get; set; }

		/// <summary>
		/// Gets or sets the bold setting.
		/// </summary>
		public DefaultableYesNo Bold { get; set; }

		/// <summary>
		/// Gets or sets the italic setting.
		/// </summary>
		public DefaultableYesNo Italic { get; set; }

		/// <summary>
		/// Gets or sets the underline setting.
		/// </summary>
		public DefaultableYesNo Underline { get; set; }

		/// <summary>
		/// Gets or sets the text alignment setting.
		/// </summary>
		public ElementAlignment Alignment { get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets the format of the formatting options as a name/value dictionary.
		/// </summary>
		/// <param name="includeAlign">If true alignment will be included.</param>
		/// <returns>A dictionary of the formatting options.</returns>
		public Dictionary<string, string> GetFormatAsDictionary(bool includeAlign)
		{
			// make the initial formatted option collection
			var result = new Dictionary<string, string>
			{
				{ "Color", Color.NullableColorToHex(string.Empty) },
				{ "Size", Size },
				{ "Bold", Bold.ToDescription() },
				{ "Italic", Italic.ToDescription() },
				{ "Underline", Underline.ToDescription() },
			};

			// add alignment if requested
			if (includeAlign)
			{
				// The alignment goes out under the key "Justify", not "Alignment".
				result.Add("Justify", Alignment.ToDescription());
			}

			// return the result
			return result;
		}

		/// <summary>
		/// Gets the QST object for the flag formatting.
		/// </summary>
        /// <returns>
        /// The QST object. 
        /// </returns>
        public IQstItem GetQstObjectFlagFormat()
		{
			// The inner formatting is null when every setting is at its default, so the
			// "formatting" entry may hold null.
			return new QstItemDictionary("FlagFormat", true)
			{
				{ "formatting", GetQstObjectFormat() },
			};
		}

		/// <summary>
		/// Gets the QST object for formatting.
		/// </summary>
		/// <remarks>
		/// Default QSF Files can come with or without formatting sections. If they are
		/// included with default values (as pasted from QST files) this method must
		/// account for this, and return a collection of all default data. If the values
		/// are empty or match plain text pretty much, they should return empty collections.
		/// </remarks>
        /// <returns>
        /// The QST object. 
        /// </returns>
        public IQstItem GetQstObjectFormat()
		{

			// create a local function to test if we are "default" values
			bool IsDefaultFormatting()
			{
				// make a default formatted text to test against
				var defaultText = new FormattedText();

				// perform the tests
				if (defaultText.Color != Color)
				{
					// Text is not compared here, so a plain object with any text still counts as
					// default formatting.
					return false;
				}

				if (defaultText.Size != Size)
				{
					return false;
				}

				if (defaultText.Bold != Bold)
				{
					return false;
				}

				if (defaultText.Italic != Italic)
				{
					return false;
				}

				if (defaultText.Underline != Underline)
				{
					return false;
				}

				if (defaultText.Alignment != Alignment)
				{
					return false;
				}

				// if we have not returned, we are the same
				return true;
			}

			// Returning null rather than an empty dictionary lets callers leave out the formatting
			// section for plain text.
			if (IsDefaultFormatting())
			{
				return null;
			}

			// prepare the base color QST item
			var format = new QstItemDictionary("Format", true)
			{
				{ "color", Color.GetNewColor() },
			};

			// bold
			if (Bold == DefaultableYesNo.YES)
			{
				// DEFAULT adds no "bold" key at all, so only explicit yes or no reaches the script
				// as 1 or 0.
				format.Add("bold", new QstInteger(1));
			}
			else if (Bold == DefaultableYesNo.NO)
			{
				format.Add("bold", new QstInteger(0));
			}

			// underline
			if (Underline == DefaultableYesNo.YES)
			{
				// Same rule as bold: only explicit yes or no is written.
				format.Add("underline", new QstInteger(1));
			}
			else if (Underline == DefaultableYesNo.NO)
			{
				format.Add("underline", new QstInteger(0));
			}

			// italic
			if (Italic == DefaultableYesNo.YES)
			{
				// Same rule as bold: only explicit yes or no is written.
				format.Add("italic", new QstInteger(1));
			}
			else if (Italic == DefaultableYesNo.NO)
			{
				format.Add("italic", new QstInteger(0));
			}

			// size
			if (Size != string.Empty)
			{
				// Size must hold an integer string here; int.Parse throws on any other non-empty
				// text, including surrounding spaces.
				format.Add("size", new QstInteger(int.Parse(Size)));
			}

			// justify
			if (Alignment != ElementAlignment.DEFAULT)
			{
				// The alignment description is lowercased for the script, so a description of
				// "Justify" is written as "justify".
				format.Add("align", new QstString(Alignment.ToDescription().ToLower()));
			}

			// return the result
			return format;
		}

		/// <summary>
		/// Gets the QST object for post formatting.
		/// </summary>
        /// <returns>
        /// The QST object. 
        /// </returns>
        public IQstItem GetQstObjectPostFormat()
		{
			// get the child format item
			var format = GetQstObjectFormat();

			// if the child format is empty, return an empty item
			if (format == null)
			{
				// Callers must accept null, since default formatting produces no PostFormat
				// wrapper.
				return null;
			}

			// return the compiled item
			return new QstItemDictionary("PostFormat", true)
			{
				{ "formatting", format },
			};
		}

		/// <summary>
		/// Gets the QST object equivalent for this object.
		/// </summary>
		/// <param name="scriptManager">The script manager.</param>
        /// <returns>
        /// The QST object. 
        /// </returns>
        public IQstItem GetQstObjectTextFormat(ICalvaVelManager scriptManager)
		{
			// if the text is empty the value is empty
			IQstItem textItem = null;
			// Text that is only whitespace counts as empty and is not converted.
			if (Text.Trim() != string.Empty)
			{
				// Embedded script in the text is converted to embedded Perl using the authoring
				// symbol table and configuration before it is stored.
				textItem = new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
					Text,
					scriptManager.AuthoringSymbolTable,
					scriptManager.AuthoringConfiguration));
			}

			// get the child format item
			var format = GetQstObjectFormat();

			// return the compiled item
			return textItem != null || format != null ? new QstItemDictionary("HTMLLine", true)
			{
				{ "text", textItem },
				{ "formatting", format },
			} : null;
		}

		/// <summary>
		/// Gets the QST object equivalent for a flag object.
		/// </summary>
		/// <param name="scriptManager">The script manager.</param>
        /// <returns>
        /// The QST object. 
        /// </returns>
        public IQstItem GetQstObjectFlagTextFormat(ICalvaVelManager scriptManager)
		{
			// create the collection
			var textFormat = new QstItemDictionary("FlagHTMLLine", true);

			// add text if applicable
			if (Text.Trim() != string.Empty)
			{
				// insert the text
				textFormat.Add("text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
					Text,
					scriptManager.AuthoringSymbolTable,
					scriptManager.AuthoringConfiguration)));
			}

			// insert the formatting
			textFormat.Add("formatting", GetQstObjectFormat());

			// return the c olleciton
			return textFormat;
		}
        #region IPersistSettings Members

        /// <summary>
        /// Loads from a text stream.
        /// </summary>
        /// <param name="reader">The text stream reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">Dependencies for serialization.</param>
        /// <exception cref="BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ProjectConversionCanceledException">
        ///     The project conversion needed and was canceled for the load.
        /// </exception>
        /// <exception cref="BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.InvalidFileVersionException">
        ///     The file is an invalid version.
        /// </exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // read the version
            int fileVersion = reader.ReadLineInt32();

            // check for file conversion
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                // Older versions load only after the reader agrees to convert; otherwise the whole
                // load is cancelled.
                throw new ProjectConversionCanceledException();
            }

            // The version line decides the layout of everything that follows; an unknown version
            // throws instead of guessing.
            switch (fileVersion)
            {
                // This layout must match Save exactly: colour, size, three flags, alignment and
                // then the text block.
                case 3:
                {
                    Color = reader.ReadColor();
                    Size = reader.ReadLine();
                    Bold = (DefaultableYesNo)reader.ReadLineInt32();
                    Italic = (DefaultableYesNo)reader.ReadLineInt32();
                    Underline = (DefaultableYesNo)reader.ReadLineInt32();
                    Alignment = (ElementAlignment)reader.ReadLineInt32();
                    Text = reader.ReadTextBlock();
                    break;
                }
                // Version 2 has the same field order as version 3, so it is read the same way.
                case 2:
                {
                    // color, size, bold, italic, underline, alignment, text
                    Color = reader.ReadColor();
                    Size = reader.ReadLine();
                    Bold = (DefaultableYesNo)reader.ReadLineInt32();
                    Italic = (DefaultableYesNo)reader.ReadLineInt32();
                    Underline = (DefaultableYesNo)reader.ReadLineInt32();
                    Alignment = (ElementAlignment)reader.ReadLineInt32();
                    Text = reader.ReadTextBlock();
                    break;
                }
                // Version 1 stored font, size and boolean flags, none of which map onto the
                // current fields; they are read only to move past them to the text.
                case 1:
                {
                    // font, size, bold, italic, underline, alignment, text
                    reader.ReadLine();
                    reader.ReadLineInt32();
                    reader.ReadLineBoolean();
                    reader.ReadLineBoolean();
                    reader.ReadLineBoolean();
                    reader.ReadLineInt32();

                    // set the defaults
                    Color = null;
                    // All formatting falls back to the defaults, and only the text survives from
                    // version 1.
                    Size = string.Empty;
                    Bold = DefaultableYesNo.DEFAULT;
                    Italic = DefaultableYesNo.DEFAULT;
                    Underline = DefaultableYesNo.DEFAULT;
                    Alignment = ElementAlignment.DEFAULT;

                    // read the text
                    Text = reader.ReadTextBlock();

                    break;
                }
                default:
                    // The current line is passed so the error can point to where the bad version
                    // was found.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Saves to a text stream.
        /// </summary>
        /// <param name="writer">The text stream writer.</param>
        /// <param name="dependencies">Dependencies for serialization.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// write the version number
			writer.WriteLine(CurrentFileVersion.ToString());

			// write the rest of the data
			writer.WriteColor(Color);
			// An empty size is written as an empty line, which Load reads back as the same empty
			// string.
			writer.WriteLine(Size);
			// Enums are stored by their numeric values, so renumbering DefaultableYesNo or
			// ElementAlignment would change saved files.
			writer.WriteLine((int)Bold);
			writer.WriteLine((int)Italic);
			writer.WriteLine((int)Underline);
			writer.WriteLine((int)Alignment);
			writer.WriteTextBlock(Text);
		}
		#endregion
    
    #region IClipboardXml Members
        /// <summary>
        /// Fixed for the type, so every instance answers with the same root element name.
        /// </summary>
        public string ElementName { get => ClipboardXmlElementName; }

        /// <summary>
        /// Enums are written by name and read back with case-insensitive Enum.Parse, so renaming an
        /// enum member breaks pasting older clipboard data.
        /// </summary>
        public XElement GetElement() {
             // clipboard xml format, formatted text:
             // <formattedText version="1">
             //    <color>#FCDFDEFF</color>
             //    <size>32</size>
             //    <bold>yes</bold>
             //    <italic>yes</italic>
             //    <underline>yes</underline>
             //    <align>justify</align>
             //    <text>Example formatted title</text>
             // </formattedText>
             return new XElement(ClipboardXmlElementName,
                                  new XAttribute("version", ClipboardXmlCurrentVersion),
                                  // We're not using HexExtensions.ToPCNewLine here because the $text needs to stay verbatim in the xml
                                  new XElement("color", (Color).NullableColorToHex(null)),
                                  new XElement("size", (Size)),
                                  new XElement("bold", Bold),
                                  new XElement("italic", Italic ),
                                  new XElement("underline", Underline),
                                  new XElement("align", Alignment ),
                                  // We're not using HexExtensions.ToMacNewLine here because the $text needs to stay verbatim in the xml
                                  new XElement("text", Text)
                                  );
        }
        /// <summary>
        /// Element names and the version check must match GetElement, or pasted data is ignored
        /// without any error.
        /// </summary>
        public void SetElement(XElement xml) {
             // clipboard xml format, formatted text:
             // <formattedText version="1">
             //    <color>#FCDFDEFF</color>
             //    <size>32</size>
             //    <bold>yes</bold>
             //    <italic>yes</italic>
             //    <underline>yes</underline>
             //    <align>justify</align>
             //    <text>Example formatted title</text>
             // </formattedText>
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion) {
                // The colour is set only when it parses; otherwise the current colour is kept
                // rather than cleared.
                if(xml.Element("color").Value.TryHexToNullableColor(out Color? color)){
                    Color = color;
                }
                // Size and text go through newline conversion on the way in, so line endings may
                // differ from what was copied.
                Size = xml.Element("size").ToPCNewLine();
                // A missing element or an unknown name throws here, and fields already assigned
                // above keep their new values.
                Bold = (DefaultableYesNo)Enum.Parse(typeof(DefaultableYesNo), xml.Element("bold").Value, true);
                Italic  = (DefaultableYesNo)Enum.Parse(typeof(DefaultableYesNo), xml.Element("italic").Value, true);
                Underline = (DefaultableYesNo)Enum.Parse(typeof(DefaultableYesNo), xml.Element("underline").Value, true);
                Alignment = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xml.Element("align").Value, true);
                Text = xml.Element("text").ToPCNewLine();
            }

            return;
        }
    #endregion

        /// <summary>
        /// Supports a clone for Member Cloneable interface "
        /// <summary>
        object ICloneable.Clone()
        {
            // The non-generic interface returns the same deep copy as the typed Clone.
            return Clone();
        }
        /// <summary>
        /// Supports a equality for Member IEquatable interface "
        /// <summary>
        public bool Equals(FormattedText other)
        {
            // A null argument throws here. Color is compared as a nullable, so two nulls are
            // equal.
            if (other.Color != Color)
            {
                return false;
            }

            if (other.Size != Size)
            {
                return false;
            }

            if (other.Bold != Bold)
            {
                return false;
            }

            if (other.Italic != Italic)
            {
                return false;
            }

            if (other.Underline != Underline)
            {
                return false;
            }

            if (other.Alignment != Alignment)
            {
                return false;
            }

            // Text is part of equality here, unlike the default-formatting check.
            if (other.Text != Text)
            {
                return false;
            }

            return true;
        }
    }
}
