/*
 * Holds one answer choice of a list question, with optional respondent-specify ("other, please
 * type") text-box settings, and moves it between several forms: a question-item dictionary for
 * survey output, clipboard XML, and a line-by-line project file. Every property setter flags
 * IsDirty on a real change, while loading, clipboard pasting, saving and cloning write fields
 * directly or reset the flag so freshly read or written data counts as clean. The line order used
 * by Save must match LoadVersion3 exactly, and older file layouts are read by their own local
 * loaders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using XElementExtensions = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ListItem : IFriendlyDisplayable, ICloneable<ListItem>, IClipboardXml, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode
    {
        #region Fields
        /// <summary>
        /// Backing fields are written directly by SetElement, Load and PrepareForPreview, so those
        /// paths change data without raising IsDirty.
        /// </summary>
        private bool _isExclusive;
        private bool _isRespondentSpecify;
        private bool _isRespondentSpecifyRequired;
        private bool _isRespondentSpecifyMultiLine;
        private int _respondentSpecifyMinChars;
        private int _respondentSpecifyMaxChars;
        private string _respondentSpecifyWidth;
        private string _respondentSpecifyHeight;
        private string _errorMessage;
        private string _displayText;
        private string _friendlyLabel;
        #endregion

        /// <summary>
        /// Defaults give a plain, non-exclusive choice; if respondent-specify is turned on later,
        /// its box is required with 1 to 100 characters.
        /// </summary>
        public ListItem()
        {
            _isExclusive = false;
            _isRespondentSpecify = false;
            _isRespondentSpecifyRequired = true;
            _isRespondentSpecifyMultiLine = false;
            _respondentSpecifyMinChars = 1;
            _respondentSpecifyMaxChars = 100;
            _respondentSpecifyWidth = string.Empty;
            _respondentSpecifyHeight = string.Empty;
            _errorMessage = string.Empty;

            // A newly built item starts clean; only later property changes mark it dirty.
            IsDirty = false;

            _displayText = string.Empty;
            _friendlyLabel = string.Empty;
        }

        #region Properties
        /// <summary>
        /// Each setter below compares against the stored value first, so assigning the same value
        /// leaves IsDirty untouched.
        /// </summary>
        public bool IsExclusive
        {
            get
            {
                return _isExclusive;
            }
            set
            {
                if (value != _isExclusive)
                {
                    _isExclusive = value;
                    IsDirty = true;
                }
            }
        }
        public bool IsRespondentSpecify
        {
            get
            {
                return _isRespondentSpecify;
            }
            set
            {
                if (value != _isRespondentSpecify)
                {
                    _isRespondentSpecify = value;
                    IsDirty = true;
                }
            }
        }
        public bool IsRespondentSpecifyRequired
        {
            get
            {
                return _isRespondentSpecifyRequired;
            }
            set
            {
                if (value != _isRespondentSpecifyRequired)
                {
                    _isRespondentSpecifyRequired = value;
                    IsDirty = true;
                }
            }
        }
        public bool IsRespondentSpecifyMultiLine
        {
            get
            {
                return _isRespondentSpecifyMultiLine;
            }
            set
            {
                if (value != _isRespondentSpecifyMultiLine)
                {
                    _isRespondentSpecifyMultiLine = value;
                    IsDirty = true;
                }
            }
        }
        public int RespondentSpecifyMinChars
        {
            get
            {
                return _respondentSpecifyMinChars;
            }
            set
            {
                if (value != _respondentSpecifyMinChars)
                {
                    _respondentSpecifyMinChars = value;
                    IsDirty = true;
                }
            }
        }
        public int RespondentSpecifyMaxChars
        {
            get
            {
                return _respondentSpecifyMaxChars;
            }
            set
            {
                if (value != _respondentSpecifyMaxChars)
                {
                    _respondentSpecifyMaxChars = value;
                    IsDirty = true;
                }
            }
        }
        public string RespondentSpecifyWidth
        {
            get
            {
                return _respondentSpecifyWidth;
            }
            set
            {
                if (value != _respondentSpecifyWidth)
                {
                    _respondentSpecifyWidth = value;
                    IsDirty = true;
                }
            }
        }
        public string RespondentSpecifyHeight
        {
            get
            {
                return _respondentSpecifyHeight;
            }
            set
            {
                if (value != _respondentSpecifyHeight)
                {
                    _respondentSpecifyHeight = value;
                    IsDirty = true;
                }
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (value != _errorMessage)
                {
                    _errorMessage = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Set to true by any property change and cleared by the constructor, Clone, Load and Save;
        /// callers outside the assembly can only read it.
        /// </summary>
        public bool IsDirty { get; internal set; }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Builds a dictionary keyed by output names; the display text and error text pass through
        /// the script converter, while the label, width and height are copied as they are.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            var itemDict = new QstItemDictionary();
            itemDict.Add("text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DisplayText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            // The admin label is emitted only when one was given, so an empty label adds no key.
            if (FriendlyLabel != string.Empty)
            {
                itemDict.Add("admin_label", new QstString(FriendlyLabel));
            }
            // The "other" sub-dictionary exists only for respondent-specify choices; none of its
            // settings are written otherwise.
            if (IsRespondentSpecify)
            {
                var otherDict = new QstItemDictionary();
                // An optional box gets a minimum of 0 whatever RespondentSpecifyMinChars holds;
                // for example, MinChars 5 with Required false emits min 0, and with Required true
                // emits min 5.
                if (IsRespondentSpecifyRequired)
                {
                    otherDict.Add("min", new QstInteger(RespondentSpecifyMinChars));
                }
                else
                {
                    otherDict.Add("min", new QstInteger(0));
                }
                otherDict.Add("max", new QstInteger(RespondentSpecifyMaxChars));
                if (RespondentSpecifyWidth != string.Empty)
                {
                    otherDict.Add("width", new QstString(RespondentSpecifyWidth));
                }
                // Height is written only for multi-line boxes, so a height set on a single-line
                // box is dropped, while width is written for either kind.
                if (IsRespondentSpecifyMultiLine)
                {
                    otherDict.Add("multiline", new QstInteger(1));
                    if (RespondentSpecifyHeight != string.Empty)
                    {
                        otherDict.Add("height", new QstString(RespondentSpecifyHeight));
                    }
                }
                // The text is trimmed only for this test, so an all-space message is skipped, but
                // a non-blank message is sent untrimmed.
                if (ErrorMessage.Trim() != string.Empty)
                {
                    otherDict.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorMessage, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                }
                itemDict.Add("other", otherDict);
            }
            // Exclusive choices are marked with the integer 1; non-exclusive ones leave the key
            // out rather than writing 0.
            if (IsExclusive)
            {
                itemDict.Add("none_above", new QstInteger(1));
            }
            return itemDict;
        }

        /// <summary>
        /// Adds script-check results to the shared list; the error text is checked only when it can
        /// be used, with " Error Text - " style text added after the caller's prefix to tell the
        /// two apart.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(_displayText, errorPrefix, true));
            if (_isRespondentSpecify)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(_errorMessage, errorPrefix + "Error Text - ", true));
            }
        }

        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                if (value != _displayText)
                {
                    _displayText = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// The dirty flag is raised only on a real change, but the value is stored either way.
        /// </summary>
        public string FriendlyLabel
        {
            get
            {
                return _friendlyLabel;
            }
            set
            {
                if (value != _friendlyLabel)
                {
                    IsDirty = true;
                }
                _friendlyLabel = value;
            }
        }
        #endregion

        #region ICloneable Implementation
        /// <summary>
        /// Delegates to an extension method that chooses between the label and the display text.
        /// </summary>
        public string FriendlyLabelOrDisplayTextIfNone => this.GetInternalLabelOrDisplayText();

        /// <summary>
        /// Object-initializer assignments run in the order listed, so the property setters may
        /// raise IsDirty, and the final IsDirty = false then leaves the copy clean; moving that
        /// line up would leave clones dirty.
        /// </summary>
        public ListItem Clone()
        {
            return new ListItem
                   {
                       ErrorMessage = _errorMessage,
                       IsExclusive = _isExclusive,
                       IsRespondentSpecify = _isRespondentSpecify,
                       RespondentSpecifyMaxChars = _respondentSpecifyMaxChars,
                       RespondentSpecifyMinChars = _respondentSpecifyMinChars,
                       IsRespondentSpecifyRequired = _isRespondentSpecifyRequired,
                       IsRespondentSpecifyMultiLine = _isRespondentSpecifyMultiLine,
                       RespondentSpecifyWidth = _respondentSpecifyWidth,
                       RespondentSpecifyHeight = _respondentSpecifyHeight,
                       _displayText = _displayText,
                       _friendlyLabel = _friendlyLabel,
                       IsDirty = false
                   };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region IClipboardXml Implementation
        /// <summary>
        /// Stored as a string because SetElement compares it with the text of the version
        /// attribute.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "listItem";

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Booleans and integers are written as XML element text, and SetElement reads them back
        /// with explicit XElement casts, so both methods must keep the same element names.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName, new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("text", _displayText),
                new XElement("label", _friendlyLabel),
                new XElement("respondentSpecify", _isRespondentSpecify),
                new XElement("respondentSpecifyRequired", _isRespondentSpecifyRequired),
                new XElement("respondentSpecifyMinChars", _respondentSpecifyMinChars),
                new XElement("respondentSpecifyMaxChars", _respondentSpecifyMaxChars),
                new XElement("respondentSpecifyMultiLine", _isRespondentSpecifyMultiLine),
                new XElement("respondentSpecifyWidth", _respondentSpecifyWidth),
                new XElement("respondentSpecifyHeight", _respondentSpecifyHeight),
                new XElement("exclusive", _isExclusive),
                new XElement("errorString", _errorMessage));
        }

        /// <summary>
        /// An element with another name or another version is ignored silently, and the item keeps
        /// its current values.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Text fields go through ToPCNewLine, while the boolean and integer fields rely on
                // XElement casts.
                _displayText = XElementExtensions.ToPCNewLine(xml.Element("text"));
                _friendlyLabel = XElementExtensions.ToPCNewLine(xml.Element("label"));
                _isRespondentSpecify = (bool)xml.Element("respondentSpecify");
                _isRespondentSpecifyRequired = (bool)xml.Element("respondentSpecifyRequired");
                _respondentSpecifyMinChars = (int)xml.Element("respondentSpecifyMinChars");
                _respondentSpecifyMaxChars = (int)xml.Element("respondentSpecifyMaxChars");
                _isRespondentSpecifyMultiLine = (bool)xml.Element("respondentSpecifyMultiLine");
                _respondentSpecifyWidth = XElementExtensions.ToPCNewLine(xml.Element("respondentSpecifyWidth"));
                _respondentSpecifyHeight = XElementExtensions.ToPCNewLine(xml.Element("respondentSpecifyHeight"));
                _isExclusive = (bool)xml.Element("exclusive");
                _errorMessage = XElementExtensions.ToPCNewLine(xml.Element("errorString"));
            }
        }
        #endregion

        #region IPersistProjectData Implementation
        /// <summary>
        /// Save always writes this version; Load accepts it and versions 1 and 2.
        /// </summary>
        private const int CurrentFileVersion = 3;

        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
                         IDictionary<string, object> dependencies)
        {
            // The first line of each saved item holds its layout version, and it picks the loader
            // below.
            var version = reader.ReadLineInt32();
            // Older layouts are loaded only if the reader agrees to convert; otherwise the whole
            // load is cancelled by the exception.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case CurrentFileVersion:
                    {
                        #region File Version 3
                        LoadVersion3();
                        #endregion

                        break;
                    }
                case 2:
                    {
                        #region File Version 2
                        LoadVersion2();
                        #endregion

                        break;
                    }
                case 1:
                    {
                        #region File Version 1
                        LoadVersion1();
                        #endregion

                        break;
                    }
                // Versions above 3 or below 1 are rejected with the reader's current line for the
                // error report.
                default:
                    {
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }

            // Loaded data matches what is on disk, so the item starts clean whichever layout was
            // read.
            IsDirty = false;

            #region File Version Action Methods
            // Reads fields in exactly the order Save writes them; each read uses up one line, or a
            // block for the display text, so any change to one method must be made in both.
            void LoadVersion3()
            {
                _displayText = reader.ReadTextBlock();
                _friendlyLabel = reader.ReadLine();
                _isRespondentSpecify = reader.ReadLineBoolean();
                _isRespondentSpecifyRequired = reader.ReadLineBoolean();
                _respondentSpecifyMinChars = reader.ReadLineInt32();
                _respondentSpecifyMaxChars = reader.ReadLineInt32();
                _isRespondentSpecifyMultiLine = reader.ReadLineBoolean();
                _respondentSpecifyWidth = reader.ReadLine();
                _respondentSpecifyHeight = reader.ReadLine();
                _isExclusive = reader.ReadLineBoolean();
                _errorMessage = reader.ReadLine();
            }
            // Version 2 has no friendly-label line, so _friendlyLabel keeps its earlier value.
            void LoadVersion2()
            {
                _displayText = reader.ReadTextBlock();
                _isRespondentSpecify = reader.ReadLineBoolean();
                _isRespondentSpecifyRequired = reader.ReadLineBoolean();
                _respondentSpecifyMinChars = reader.ReadLineInt32();
                _respondentSpecifyMaxChars = reader.ReadLineInt32();
                _isRespondentSpecifyMultiLine = reader.ReadLineBoolean();
                _respondentSpecifyWidth = reader.ReadLine();
                _respondentSpecifyHeight = reader.ReadLine();
                _isExclusive = reader.ReadLineBoolean();

                // Read in the error string from the file
                _errorMessage = reader.ReadLine();
            }
            // Version 1 also lacks the multi-line, width and height lines; those fields, like the
            // label, keep their constructor defaults on a new item.
            void LoadVersion1()
            {
                _displayText = reader.ReadTextBlock();
                _isRespondentSpecify = reader.ReadLineBoolean();
                _isRespondentSpecifyRequired = reader.ReadLineBoolean();
                _respondentSpecifyMinChars = reader.ReadLineInt32();
                _respondentSpecifyMaxChars = reader.ReadLineInt32();
                _isExclusive = reader.ReadLineBoolean();

                // Read in the error string from the file
                _errorMessage = reader.ReadLine();
            }
            #endregion
        }

        /// <summary>
        /// Writes the version number and then the version-3 layout, one value per line with the
        /// display text as a block, and finally marks the item clean.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            writer.WriteTextBlock(_displayText);
            writer.WriteLine(_friendlyLabel);
            writer.WriteLine(_isRespondentSpecify);
            writer.WriteLine(_isRespondentSpecifyRequired);
            writer.WriteLine(_respondentSpecifyMinChars);
            writer.WriteLine(_respondentSpecifyMaxChars);
            writer.WriteLine(_isRespondentSpecifyMultiLine);
            writer.WriteLine(_respondentSpecifyWidth);
            writer.WriteLine(_respondentSpecifyHeight);
            writer.WriteLine(_isExclusive);
            writer.WriteLine(_errorMessage);

            IsDirty = false;
        }
        #endregion

        #region IStudyNode Implementation
        /// <summary>
        /// A list item is a leaf in the study tree and has no child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() => Enumerable.Empty<IStudyNode>();
        /// <summary>
        /// Double dispatch: the visitor's overload for ListItem handles this node.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);
        #endregion

        #region ISupportSurveyPreviewMode Implementation
        /// <summary>
        /// For preview, the error text of a respondent-specify choice is cleared straight in the
        /// field, so GetQstObject then emits no errtxt, and IsDirty is not raised.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            if (_isRespondentSpecify)
            {
                _errorMessage = string.Empty;
            }
        }
        #endregion
    }
}
