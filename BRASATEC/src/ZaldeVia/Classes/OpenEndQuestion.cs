/*
 * Models an open-ended text question of a survey study and carries it through the forms the
 * program needs: deep copies, clipboard XML, a line-based project file, a printed description,
 * verification, upload and export symbols, and QST dictionaries. Its state is plain properties
 * plus four FormattedText blocks, a PrintSettings and a private skip list, and the question hands
 * these to its own serialize, print, verify and QST routines. The Skips getter and StudyVerify
 * both call SetSkipsFrom(Name) before using the skip list, so a renamed question passes its
 * current name to the skips there. Save writes the version-3 field order that Load's case 3 reads
 * back, so the two must change together. Files of versions 1 and 2 are converted on load, with
 * Required and MultiLine derived from stored numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using FarPoint.Win.Spread.CellType;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Each region below serves one interface, and they all read and write the same properties. A
    /// new field therefore usually needs adding to the constructor, Clone, GetElement, SetElement,
    /// Save and Load, and possibly to PrintToFile and GetQstObject.
    /// </summary>
    public class OpenEndQuestion: IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener, IClipboardXml,
        IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// Skip list owned by this question and used by persistence, printing, verification,
        /// messaging and QST output. NonSerialized keeps it out of runtime field serialization,
        /// while Save, Load, GetElement and SetElement persist it explicitly. Code inside the class
        /// reads the field directly, which bypasses the SetSkipsFrom call made by the Skips getter.
        /// </summary>
        [NonSerialized]
        private SkipList _skipList;

        /// <summary>
        /// Save writes this number first, and it must equal the case in Load that reads the current
        /// field order, here case 3.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #region constructors

        /// <summary>
        /// Gives the settable properties non-null starting values, so Clone, printing, Load and
        /// SetElement can call into the FormattedText, PrintSettings and skip list objects without
        /// null checks.
        /// </summary>
        public OpenEndQuestion()
        {
            this.CallJavaScript = false;
            this.JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
            this.MultiLine = true;
            // A new question requires an answer of 1 to 3000 characters. While Required is true,
            // GetQstObject emits MinChars as the minimum.
            this.Required = true;
            this.MaxChars = 3000;
            this.MinChars = 1;
            this.Width = @"";
            this.Height = @"";
            this.QstOffset = 0;
            this.FooterText = new FormattedText(@"");
            this.Header1Text = new FormattedText(@"");
            this.Header2Text = new FormattedText(@"");
            this.QuestionPS = new PrintSettings();
            this.QuestionText = new FormattedText(@"");
            // Assigned to the field rather than through Skips, so SetSkipsFrom is not called; Name
            // is not yet set at this point.
            this._skipList = new SkipList();
            this.ErrorString = @"";
            this.HtmlHead = @"";
            this.JavaScript = @"";
            this.Name = @"";
            this.QuestWidth = @"";
        }
        
        #endregion

        #region methods
        object ICloneable.Clone()
        {
            // The non-generic clone forwards to the typed Clone, so both interfaces return the
            // same kind of copy.
            return this.Clone();
        }
        
        /// <summary>
        /// Copies this question, and returns the copy.
        /// </summary>
        /// <returns>The copy of this question.</returns>
        public IQuestion Clone()
        {
            //make a new question and copy to it all the members of this one
            OpenEndQuestion newQuestion = new OpenEndQuestion();
		
            //copy all local members
            newQuestion.CallJavaScript = this.CallJavaScript;
            // Strings and value types are assigned directly. The FormattedText, PrintSettings and
            // skip list objects go through their own Clone methods rather than being shared with
            // the copy.
            newQuestion.ErrorString = this.ErrorString;
            newQuestion.FooterText = this.FooterText.Clone();
            newQuestion.Header1Text = this.Header1Text.Clone();
            newQuestion.Header2Text = this.Header2Text.Clone();
            newQuestion.HtmlHead = this.HtmlHead;
            newQuestion.JavaScript = this.JavaScript;
            newQuestion.JavaScriptCallOrder = this.JavaScriptCallOrder;
            newQuestion.MaxChars = this.MaxChars;
            newQuestion.MinChars = this.MinChars;
            newQuestion.Name = this.Name;
            newQuestion.QuestWidth = this.QuestWidth;
            newQuestion.Width = this.Width;
            newQuestion.Height = this.Height;
            newQuestion.Required = this.Required;
            newQuestion.MultiLine = this.MultiLine;
            newQuestion.QuestionText = this.QuestionText.Clone();
            // Clones the field rather than going through the Skips getter, so SetSkipsFrom is not
            // run on the source. The Skips setter then stores the clone as given.
            newQuestion.Skips = this._skipList.Clone();
            newQuestion.QuestionPS = this.QuestionPS.Clone();
            return newQuestion;
        }

        #region IMessageEventListener Implementation
        string BRASATEC.Shared.MessageEvents.IMessageEventListener.Id
        {
            // The listener id is the runtime type name, so every OpenEndQuestion instance reports
            // the same id.
            get { return this.GetType().Name; }
        }

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Only the skip list handles messages for this question, and a failed response from it
            // is passed back unchanged.
            MessageEventResponse myResult = _skipList.ProcessMessage(messageEvent, dependencies);
            // On success the skip list's response is discarded and a new empty response is
            // returned, so nothing in a successful skip-list response reaches the caller.
            if (!myResult.Success)
            {
                return myResult;
            }

            // no change requested
            return new MessageEventResponse();
        }
        #endregion
        #endregion
        #region IClipboardXml Implementation

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }
        
        /// <summary>
        /// SetElement ignores any element whose version attribute differs from this string, so
        /// changing it makes earlier clipboard content unreadable by this class.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Shared by GetElement, ElementName and the name check in SetElement.
        /// </summary>
        public const string ClipboardXmlElementName = "openEndQuestion";

        /// <summary>
        /// Builds the clipboard form: the version attribute checked by SetElement plus the
        /// question's settings as named children.
        /// </summary>
        public XElement GetElement()
        {
            XElement xml = new XElement(ClipboardXmlElementName);
            // SetElement looks each child up by name, so the order here only affects readability.
            // The skip list and print settings add their own elements, which SetElement reads back
            // as skips and printSettings. The call order enum is written through its member name.
            xml.Add(
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", this.Name),
                new XElement("header1Text", this.Header1Text.GetElement()),
                new XElement("header2Text", this.Header2Text.GetElement()),
                new XElement("questionText", this.QuestionText.GetElement()),
                new XElement("footerText", this.FooterText.GetElement()),
                _skipList.GetElement(),
                this.QuestionPS.GetElement(),
                new XElement("htmlHead", this.HtmlHead),
                new XElement("callJavaScript", this.CallJavaScript),
                new XElement("javaScriptCallOrder", this.JavaScriptCallOrder),
                new XElement("javaScript", this.JavaScript),
                new XElement("errorString", this.ErrorString),
                new XElement("questionWidth", this.QuestWidth),
                new XElement("requireResponse", this.Required),
                new XElement("multiLine", this.MultiLine),
                new XElement("minChars", this.MinChars),
                new XElement("maxChars", this.MaxChars),
                new XElement("width", this.Width),
                new XElement("height", this.Height)
            );
            return xml;
        }
        
        /// <summary>
        /// Overwrites this question's fields in place from XML produced by GetElement. The text,
        /// skip and print settings objects are updated through their own SetElement rather than
        /// replaced.
        /// </summary>
        public void SetElement(XElement xml)
        {
            // Returns silently, leaving the question unchanged, when the element has another name
            // or another clipboard version; the caller gets no signal either way.
            if ((xml.Name != ClipboardXmlElementName) ||
                (xml.Attribute("version").Value != ClipboardXmlCurrentVersion))
            {
                return;
            }
            
            // Children are fetched by name, so each one written by GetElement has to be present.
            // The four text blocks sit one level deeper, under a formattedText element.
            this.Name = xml.Element("name").ToPCNewLine();
            this.Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
            this.Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
            this.QuestionText.SetElement(xml.Element("questionText").Element("formattedText"));
            this.FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
            _skipList.SetElement(xml.Element("skips"));
            this.QuestionPS.SetElement(xml.Element("printSettings"));
            this.HtmlHead = xml.Element("htmlHead").ToPCNewLine();
            this.CallJavaScript = (Boolean)xml.Element("callJavaScript");
            // Parses the enum member name that GetElement wrote, ignoring case.
            this.JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
            this.JavaScript = xml.Element("javaScript").ToPCNewLine();
            this.ErrorString = xml.Element("errorString").ToPCNewLine();
            this.QuestWidth = xml.Element("questionWidth").ToPCNewLine();
            this.Required = (Boolean)xml.Element("requireResponse");
            this.MultiLine = (Boolean)xml.Element("multiLine");
            // The explicit XElement conversions parse the element text as int, as the Boolean
            // casts above do for bool.
            this.MinChars = (int)xml.Element("minChars");
            this.MaxChars = (int)xml.Element("maxChars");
            this.Width = xml.Element("width").ToPCNewLine();
            this.Height = xml.Element("height").ToPCNewLine();
        }
        #endregion

        
        #region IPrint methods
        /// <summary>
        /// Returns the print settings node of this question,
        /// named after the question.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // Returns a single node per question, and the enumMethod argument does not change what
            // is returned.
            CheckTreeViewNode node = QuestionPS.GetCheckTreeViewNode();
            // fix name to be question name
            node.Name = this.Name;
            // This is an iterator, so the node is fetched and renamed only when the caller
            // enumerates the result.
            yield return node;
        }
        
        /// <summary>
        /// Takes the first entry of the list, removes it from the list and
        /// applies it to the print settings of this question.
        /// </summary>
        /// <param name="colTreeViewNodes">colTreeViewNodes a list of items checked by the caller, ordered.</param>
        /// <param name="enumMethod">the printing method</param>
        /// <returns>true if the print settings changed.</returns>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool modified = false;

            // Consumes exactly one node from the front of the caller's list, matching the single
            // node GetTreeViewNodes yields. The next item in the caller's sequence then finds its
            // own node at index 0. The caller must pass a non-empty list, otherwise the indexer
            // throws.
            CheckTreeViewNode node = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            // The return value reports whether the print settings accepted a change from the node.
            if (QuestionPS.SetCheckTreeViewNode(node))
                modified = true;

            return modified;
        }
        
        /// <summary>
        /// Prints the question to a user facing print out of the survey.
        /// </summary>
        /// <param name="oFile">File print writer</param>
        /// <param name="dependencies">dependencies</param>
        /// <param name="bForce">if true, print the item regardless of QuestionPS.Checked.  If false only print when QuestionPS.Checked is set.</param>
        /// <param name="dictSettings">print settings</param>
        public void PrintToFile(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // if question is not set for print, then exit
            if (!this.QuestionPS.Checked && !bForce)
            {
                return;
            }

            // Output order is name and type, optional settings, separator, pre-skips, the four
            // text blocks, post-skips, then error text, head tag and JavaScript. This method gates
            // each optional block only on whether its key is present in dictSettings.
            oFile.Header3(@"Question Name: " + Name);

            oFile.Label2(@"Type");
            oFile.WriteText(QuestionType.OpenEnd.ToDescription());

            // Completes the type line with the line mode; for example, MultiLine false gives the
            // type description followed by " (single line)".
            oFile.WriteLine((this.MultiLine == true ? " (multiple lines)" : " (single line)"));

            // #2) Show Settings
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2(@"Required");

                // Min Characters is printed only for required questions, while Max Characters is
                // printed in both cases.
                if (this.Required == true)
                {
                    oFile.WriteLine(@"YES");
                    oFile.Label2(@"Min Characters");
                    oFile.WriteLine(MinChars.ToString());
                }

                else oFile.WriteLine(@"NO");
                oFile.Label2(@"Max Characters");
                oFile.WriteLine(MaxChars.ToString());
            }

            // The separator is printed whatever settings are chosen.
            oFile.ShortSeparator();

            //box: Pre-Skip
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
            {
                //use our local skiplist object to print the skips
                this._skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
            }

            // #3) Show Header/text
            bool useAnnotation = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            // Empty text blocks are left out entirely. A non-empty block gets a Label1 heading
            // when header labels are requested, or a blank line in its place.
            if (this.Header1Text.Text != "")
            {
                if (useAnnotation)
                    oFile.Label1(@"Header 1");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.Header1Text.Text);
            }

            if (this.Header2Text.Text != "")
            {
                if (useAnnotation)
                    oFile.Label1(@"Header 2");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.Header2Text.Text);
            }

            if (this.QuestionText.Text != "")
            {
                if (useAnnotation)
                    oFile.Label1(@"Question");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.QuestionText.Text);
            }

            if (this.FooterText.Text != "")
            {
                if (useAnnotation)
                    oFile.Label1(@"Footer");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.FooterText.Text);
            }

            //box: Post-Skip
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
            {
                // Same call as the pre-skip block but with POST_SKIP, so skips print before or
                // after the question text according to their type.
                this._skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
            }

            // #4) Show Rest
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT))
            {
                // Error text, head tag and JavaScript each need both their settings key and a
                // non-empty value.
                if (this.ErrorString != "")
                {
                    oFile.Label1(@"Error Text");
                    oFile.WriteLine(this.ErrorString);
                }
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG))
            {
                if (this.HtmlHead != "")
                {
                    oFile.Label1(@"HTML <head> Tag");
                    oFile.WriteLine(this.HtmlHead);
                }
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION))
            {
                // The JavaScript prints only when it is enabled and its text is non-empty.
                if (this.CallJavaScript)
                {
                    if (this.JavaScript != "")
                    {
                        oFile.Label1(@"JavaScript Verification");
                        oFile.Label2(@"Call Order");
                        
                        // A call order other than BEFORE or AFTER writes no value, leaving the
                        // Call Order label followed directly by the blank line.
                        switch (this.JavaScriptCallOrder)
                        {
                            case JavaScriptVerificationCallOrder.BEFORE:
                                oFile.WriteLine(@"Before other verification");
                                break;
                            case JavaScriptVerificationCallOrder.AFTER:
                                oFile.WriteLine(@"After other verification");
                                break;
                        }
                        
                        oFile.WriteLine("");
                        oFile.WriteLine(this.JavaScript);
                    }
                }
            }
        }
        #endregion
        
        #region IPersistProjectData Methods

        /// <summary>
        /// Reads the fields in the order Save wrote them for the file's version. Each case only
        /// builds a closure, and the single call at the end runs it, so the version check and the
        /// conversion prompt happen before any field is touched.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {           
            var version = reader.ReadLineInt32();
            // Versions below 3 need consent to convert. If ShouldConvert returns false,
            // ProjectConversionCanceledException aborts the load before any field is read.
            if (version < 3 && reader.ShouldConvert() == false)
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadFunction;
            switch (version)
            {
                // This is the current layout and mirrors Save line for line. Reordering either
                // method without the other shifts every later read.
                case 3:
                    {
                        loadFunction = () => 
                        {
                            CallJavaScript = reader.ReadLineBoolean();
                            JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                            Required = reader.ReadLineBoolean();
                            MultiLine = reader.ReadLineBoolean();
                            MaxChars = reader.ReadLineInt32();
                            MinChars = reader.ReadLineInt32();
                            // Width, Height and QuestWidth are read as raw lines, so an empty
                            // string round-trips as an empty line.
                            Width = reader.ReadLine();
                            Height = reader.ReadLine();
                            QuestWidth = reader.ReadLine();
                            FooterText.Load(reader, projectConversion, dependencies);
                            Header1Text.Load(reader, projectConversion, dependencies);
                            Header2Text.Load(reader, projectConversion, dependencies);
                            QuestionText.Load(reader, projectConversion, dependencies);
                            _skipList.Load(reader, projectConversion, dependencies);
                            ErrorString = reader.ReadLine();
                            // Read as text blocks, matching WriteTextBlock in Save, so multi-line
                            // content comes back intact.
                            HtmlHead = reader.ReadTextBlock();
                            JavaScript = reader.ReadTextBlock();
                            Name = reader.ReadLine();
                            QuestionPS.Load(reader, projectConversion, dependencies);
                        };
                        break;
                    }
                // Version 2 stores a type code in place of the line-mode flag and has no required
                // flag, so both are derived here.
                case 2:
                    {
                        loadFunction = () =>
                        {
                            CallJavaScript = reader.ReadLineBoolean();
                            JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();

                            var iType = reader.ReadLineInt32();
                            // A type code of 1 gives MultiLine false, and any other value gives
                            // true.
                            MultiLine = iType != 1;

                            MaxChars = reader.ReadLineInt32();
                            MinChars = reader.ReadLineInt32();
                            // Required is inferred from the minimum: for example, MinChars 0 gives
                            // Required false, and MinChars 5 gives Required true.
                            Required = MinChars != 0;

                            // The old width and height were stored as integers. They are read to
                            // move the reader past them and then dropped, so Width and Height keep
                            // their current values, the empty strings from the constructor on a
                            // new question.
                            var unusedWidth = reader.ReadLineInt32();
                            var unusedHeight = reader.ReadLineInt32();

                            FooterText.Load(reader, projectConversion, dependencies);
                            Header1Text.Load(reader, projectConversion, dependencies);
                            Header2Text.Load(reader, projectConversion, dependencies);
                            QuestionText.Load(reader, projectConversion, dependencies);
                            _skipList.Load(reader, projectConversion, dependencies);
                            ErrorString = reader.ReadLine();
                            HtmlHead = reader.ReadTextBlock();
                            JavaScript = reader.ReadTextBlock();
                            Name = reader.ReadLine();
                            QuestionPS.Load(reader, projectConversion, dependencies);
                        };
                        break;
                    }
                // Matches version 2 except that nothing is read after Name, so QuestionPS keeps
                // its current value.
                case 1:
                    {
                        loadFunction = () =>
                        {
                            CallJavaScript = reader.ReadLineBoolean();
                            JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();

                            var iType = reader.ReadLineInt32();
                            MultiLine = iType != 1;

                            MaxChars = reader.ReadLineInt32();
                            MinChars = reader.ReadLineInt32();
                            Required = MinChars != 0;

                            var unusedWidth = reader.ReadLineInt32();
                            var unusedHeight = reader.ReadLineInt32();

                            FooterText.Load(reader, projectConversion, dependencies);
                            Header1Text.Load(reader, projectConversion, dependencies);
                            Header2Text.Load(reader, projectConversion, dependencies);
                            QuestionText.Load(reader, projectConversion, dependencies);
                            _skipList.Load(reader, projectConversion, dependencies);
                            ErrorString = reader.ReadLine();
                            HtmlHead = reader.ReadTextBlock();
                            JavaScript = reader.ReadTextBlock();
                            Name = reader.ReadLine();
                        };
                        break;
                    }
                default:
                    // Any other version aborts with InvalidFileVersionException carrying
                    // reader.Line; this includes versions above CurrentFileVersion.
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Runs the chosen reader closure. This is the first point at which fields change.
            loadFunction();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes the current layout; nothing here produces the version 1 or 2 formats.
            writer.WriteLine(OpenEndQuestion.CurrentFileVersion);
            // Booleans, the enum as its integer value and the counts each go on their own line, in
            // the exact order that Load case 3 reads them.
            writer.WriteLine(CallJavaScript);
            writer.WriteLine((int)JavaScriptCallOrder);
            writer.WriteLine(Required);
            writer.WriteLine(MultiLine);
            writer.WriteLine(MaxChars);
            writer.WriteLine(MinChars);
            writer.WriteLine(Width);
            writer.WriteLine(Height);
            writer.WriteLine(QuestWidth);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            QuestionText.Save(writer, dependencies);
            // Nested objects write their own sections inline, so their formats are part of this
            // file's layout too.
            _skipList.Save(writer, dependencies);
            writer.WriteLine(ErrorString);
            writer.WriteTextBlock(HtmlHead);
            writer.WriteTextBlock(JavaScript);
            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
        }
        #endregion
        
        #region IStudyNode Implementation
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Enumerates the field lazily, so the result reflects the list at enumeration time and
            // does not call SetSkipsFrom. The foreach casts each element to Skip.
            foreach (Skip skip in _skipList)
            {
                yield return skip;
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Double dispatch: the visitor's overload for this type handles the question, and no
            // children are visited here.
            visitor.Visit(this);
        }
        #endregion

        #region ISupportSurveyPreviewMode Members
        /// <summary>
        /// Prepares the question for preview by dropping the error text, disabling the JavaScript
        /// call and removing the skips. The JavaScript text itself stays but is not emitted,
        /// because GetQstObject adds it only while CallJavaScript is true.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // remove any unnecessary project data from the object
            this.ErrorString = string.Empty;
            this.CallJavaScript = false;
            // Goes through the Skips getter, so SetSkipsFrom(Name) runs before the list is
            // emptied.
            this.Skips.Clear();
        }
        #endregion

        #region properties
        public bool CallJavaScript { get; set; }

        public string ErrorString { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public string Height { get; set; }

        public string HtmlHead { get; set; }

        public string JavaScript { get; set; }

        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }

        public int MaxChars { get; set; }

        public int MinChars { get; set; }

        public bool MultiLine { get; set; }

        /// <summary>
        /// Type of this question
        /// </summary>
        public QuestionType QuestionType
        {
            get { return QuestionType.OpenEnd; }
            // The type is fixed for this class, so assigning it throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public PrintSettings QuestionPS { get; set; }

        public FormattedText QuestionText { get; set; }

        public string QuestWidth { get; set; }

        public bool Required { get; set; }

        public string Width { get; set; }

        public bool IsClipboardable
        {
            get
            {
                // Open-end questions can always be copied to the clipboard.
                return true;
            }
        }

        /// <summary>
        /// The skips of this question.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                // Every read of Skips first calls SetSkipsFrom(Name), so a caller gets a list set
                // from the current name even after a rename. The setter stores the given list
                // without that call.
                this._skipList.SetSkipsFrom(this.Name);
                return this._skipList;
            }
            set { this._skipList = value; }
        }

        /// <summary>
        /// Name of the variable.
        /// </summary>
        public string Name { get; set; }

        #endregion

        #region Verify Study

        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            // One variable per question, matching the single name yielded by
            // GetVariableSymbolNames.
            return 1;
        }

        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            // The question name is the only symbol name.
            yield return this.Name;
        }

        /// <summary>
        /// Adds the variables on this question to the given symboltable.
        /// </summary>
        /// <param name="symbolTable"></param>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            // Declares the question name with the types CalvaVelType.Array and CalvaVelType.Text.
            // The ref parameter is not reassigned here.
            symbolTable.AddVariableDeclaration(this.Name, CalvaVelType.Array, CalvaVelType.Text);
        }

        /// <summary>
        /// Adds the upload symbol of this question.
        /// </summary>
        /// <param name="oSymbolTable">the list of upload symbols to add to.</param>
        /// <param name="strLoopSuffix">suffix appended to the question name.</param>
        public void LoadUploadSymbols(
            ILighthouseProject lighthouseProject, 
            IList<UploadSymbol> oSymbolTable, 
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress,
            string strLoopSuffix = "")
        {
            // The condition text starts from the open-end type description and gains a CRLF and
            // "Required" for required questions.
            string myConditionText = QuestionType.OpenEnd.ToDescription();

            if (this.Required)
            {
                myConditionText += "\r\nRequired";
            }

            // The loop suffix is appended directly: for example, Name "Q5" with suffix "_2" gives
            // "Q5_2", and the default empty suffix leaves the name unchanged.
            string name = this.Name + strLoopSuffix;
            // The verifier carries the character limits and line mode as currently set. Unlike
            // GetQstObject, Min here is MinChars even when Required is false.
            UploadSymbol symbol = new UploadSymbol
                                      {
                                          SymbolUse = enumType,
                                          Name = name,
                                          UploadType = "text",
                                          IsGeneratable = true,
                                          Verifier =
                                              new TextVerifier
                                                  {
                                                      FieldType = myConditionText,
                                                      Min = MinChars,
                                                      Max = MaxChars,
                                                      MultiLine = MultiLine
                                                  },
                                          Owner = this
                                      };
            // Progress reporting is optional, and a null progress skips it.
            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0, String.Format("Loading upload symbol {0}", name)));
            }
            // only set the export symbol args, we'll make the full export symbol later
            symbol.ToExportSymbolArgs = new object[] { symbol.Name, strLoopSuffix };
            // The export symbol is built later from the stored args. The closure captures this
            // question, so Name, MaxChars and the texts are read when it runs, not when the upload
            // symbol is created.
            symbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                {
                    // Rebind the arguments we got
                    var exportName = (string)oValues[0];
                    // The args arrive as objects in the order set in ToExportSymbolArgs: the name
                    // first, the suffix second.
                    var loopSuffix = (string)oValues[1];

                    ExportSymbol myExportSymbol = new ExportSymbol
                        {
                            Name = exportName,
                            ExportType = ExportFieldType.String
                        };
                    if (oRecodeMap != null)
                    {
                        // With a recode map, the suffix is recoded and the export name is rebuilt
                        // from Name plus the new suffix. DataTags still receives the original
                        // exportName.
                        loopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, this.Name, loopSuffix);
                        myExportSymbol.Name = this.Name + loopSuffix;
                    }

                    if (oJob.FixedWidths)
                    {
                        // Fixed-width exports size the string field to MaxChars; otherwise no
                        // width is set here.
                        myExportSymbol.Width = this.MaxChars;
                    }

                    // Example: Name Q5 with suffix _2, only the Question flag set and question
                    // text "Why?" gives "Q5_2 - Why? ", trailing space kept. With no flags set the
                    // label is "Q5_2 - ".
                    string labelname = this.Name + loopSuffix + " - ";

                    if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                        labelname += (this.Header1Text.Text + " ");

                    if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                        labelname += (this.Header2Text.Text + " ");

                    if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Question))
                        labelname += (this.QuestionText.Text + " ");

                    // HTML stripping, when requested, applies to the whole assembled label,
                    // including the name prefix.
                    if (oJob.StripHtmlFromLabels)
                        labelname = labelname.StripHtml(true);

                    myExportSymbol.VariableLabel = labelname;
                    myExportSymbol.DataTags.Add(exportName);

                    // One export symbol per question instance and loop suffix.
                    return new List<ExportSymbol> { myExportSymbol };
                };
            oSymbolTable.Add(symbol);
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
            //none, this question prints names only
        }

        /// <summary>
        /// Changes names found in managed names to the names in
        /// the strings in oNames.
        /// </summary>
        /// <param name="oNames">hashable table containing pairs of known old and corresponding new names</param>
        public void RenameAdditionalNames(Hashtable oNames)
        {
            //none, this question prints names only
        }

        /// <summary>
        /// Verifies the scripts and skips of this question.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
        {
            // Every location starts with the question name: for example, Name Q5 gives "Question
            // 'Q5' - Header 1 - " for the first check.
            string strLocation = string.Format("Question '{0}' - ", this.Name);

            // The text blocks, error text and head tag are verified whatever the print or call
            // settings, and results are appended to the caller's list.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.Header1Text.Text, strLocation + "Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.Header2Text.Text, strLocation + "Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.QuestionText.Text, strLocation + "Body Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.FooterText.Text, strLocation + "Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.ErrorString, strLocation + "Error Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.HtmlHead, strLocation + "HTML <head> Tag - ", true));

            // JavaScript is verified only when it is called, matching GetQstObject, which emits it
            // only in that case.
            if (this.CallJavaScript)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.JavaScript, strLocation + "JavaScript - ", true));
            }

            // Calls SetSkipsFrom with the current name before verifying, as the Skips getter does,
            // so the skips carry the current name during verification.
            this._skipList.SetSkipsFrom(this.Name);
            this._skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, strLocation);
        }
        #endregion

        #region QST Output
        public bool HasQstObject
        {
            // Open-end questions always produce a QST object.
            get { return true; }
        }

        /// <summary>
        /// Passed into the page-list entry as a QstOffset. It is not written by Save or GetElement.
        /// </summary>
        public int QstOffset { get; set; }

        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            // MultiLine picks "free" or "fixed". min falls to 0 when the answer is optional:
            // Required false with MinChars 5 emits min 0. max always emits MaxChars.
            var questHash = new QstItemDictionary("Openend", true)
                            {
                                {"type", new QstString(this.MultiLine ? "free" : "fixed")},
                                {"min", this.Required ? (IQstItem)new QstInteger(this.MinChars, -1) : new QstInteger(0, -1)},
                                {"max", new QstInteger(this.MaxChars, -1)},
                            };

            // Size keys are added only for non-empty strings. input_height also needs MultiLine,
            // so a single-line question never emits a height.
            if (this.Width != "")
            {
                questHash.Add("input_width", new QstString(this.Width));
            }

            if (this.MultiLine && this.Height != "")
            {
                questHash.Add("input_height", new QstString(this.Height));
            }

            if (this.QuestWidth != "")
            {
                questHash.Add("quest_width", new QstString(this.QuestWidth));
            }

            // NOTE: switched order to cause JAVASCRIPT to be in right order.
            // It is important that this stays up here to make sure that customjavavalidate is first!
            if (this.CallJavaScript)
            {
                // The custom validation dictionary holds the call order by its description and the
                // script converted with the project's authoring symbol table and configuration.
                var qstJScript = new QstItemDictionary("Jscript", true)
                                 {
                                     {"call_order",
                                      new QstString(this.JavaScriptCallOrder.ToDescription())},
                                     {"code",
                                      new QstString(this.JavaScript.EmbeddedScriptToEmbeddedPerl(
                                          lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                          lighthouseProject.CalvaVelManager.AuthoringConfiguration))}
                                 };
                questHash.Add("js_custom", qstJScript);
            }

            // HtmlHead and ErrorString are tested after Trim, so whitespace-only values are left
            // out, whereas the size strings above are compared untrimmed. Both are converted the
            // same way as the JavaScript before being stored.
            if (this.HtmlHead.Trim() != "")
            {
                questHash.Add("head_tag",
                              new QstString(this.HtmlHead.EmbeddedScriptToEmbeddedPerl(
                                  lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                  lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            if (this.ErrorString.Trim() != "")
            {
                questHash.Add("errtxt",
                              new QstString(this.ErrorString.EmbeddedScriptToEmbeddedPerl(
                                  lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                  lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // NOTE: We are inconsistent here with the section order. Perl expects this order, but this is not written into the file in
            // this order. Keep in mind that we can't just throw the next part up here,
            // it must remain after the 'JavaScript' block above in order for it to process correctly.
            questHash.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            // The text blocks are converted by their own FormattedText routine with the script
            // manager, rather than through EmbeddedScriptToEmbeddedPerl directly.
            questHash.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            questHash.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            questHash.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return questHash;
        }

        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // The page-list entry is keyed by a lookup expression built from the name: for
            // example, Name Q5 gives $authlib::GlobalQuestNameLookup{"Q5"}.
            var questHash =
                new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + this.Name + "\"}")
                {
                    {"name", new QstString(this.Name)},
                    {"type", new QstInteger(QuestionType.OpenEnd.ToQstType(), -1)},
                    {"offset", new QstOffset(this.QstOffset)}
                };

            // No change needed here for $authlib::GlobalSkipNameLookup, as validations that impact Question Names are halted
            SkipList list;

            // Pre- and post-skip keys are added only when the matching subset is non-empty. The
            // field is read directly, so SetSkipsFrom is not called here.
            list = this._skipList.GetSkips(SkipType.PRE_SKIP);
            if (list.Count > 0)
                questHash.Add("pre_skip", list.GetQstObject(scriptManager));

            list = this._skipList.GetSkips(SkipType.POST_SKIP);
            if (list.Count > 0)
                questHash.Add("post_skip", list.GetQstObject(scriptManager));

            return questHash;
        }
        #endregion

        #region IGet_export_OpenEndQuestion_InfoData Members

        public DataCategory Category
        {
            // The data category is fixed to OpenEnd for this class.
            get { return DataCategory.OpenEnd; }
        }

        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            // Callers receive null rather than an empty list for this question.
            return null;
        }

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // Always throws NotSupportedException. This question's export symbol is built by the
            // ToExportSymbols delegate set up in LoadUploadSymbols.
            throw new NotSupportedException();
        }

        #endregion
    }
}
