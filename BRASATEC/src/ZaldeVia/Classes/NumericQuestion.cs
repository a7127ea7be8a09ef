/*
 * Models a survey question that takes one numeric answer, and carries it through every stage the
 * authoring side needs: editing defaults, copy and paste as XML, versioned text-stream load and
 * save, printed reports, script verification, upload symbols with their export layout, and the
 * nested Qst dictionaries emitted for the generated survey. The min, max and N/A limits are
 * strings that hold either numeric constants or script expressions, so each stage either tests
 * them with NumericHelpers.IsDouble or hands them to a script converter or verifier. The skip list
 * is the one owned collection that most stages pass along, and the Skips getter re-stamps it with
 * the question name before returning it. Load reads fields in exactly the order Save writes them,
 * and converts older layouts on the way in.
 */
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Every contract below reads and writes the same flat set of properties, so a new property has
    /// to be added to Clone, GetElement, SetElement, Save and the newest loader, and where it
    /// matters to the print and Qst output, for it to survive each of those paths.
    /// </summary>
    public class NumericQuestion : IQuestion,
                                   IMessageEventListener,
                                   IClipboardXml,
                                   IPrintSurvey,
                                   IPersistProjectData,
                                   IStudyNode,
                                   ISupportSurveyPreviewMode,
                                   IDataOwner
    {
        #region private
        /// <summary>
        /// Pre- and post-skips together. The constructor creates it and the Skips setter can
        /// replace it; most members read this field directly, without the name re-stamp that the
        /// Skips getter applies.
        /// </summary>
        private SkipList _skipList;

        /// <summary>
        /// GetElement writes this as the version attribute, and SetElement ignores any element
        /// whose version attribute differs from this string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// Root element name for clipboard XML, returned by ElementName and checked by SetElement.
        /// </summary>
        public const string ClipboardXmlElementName = "numericQuestion";

        /// <summary>
        /// Newest text-stream layout number; Save writes the literal 4 and Load treats anything
        /// below 4 as needing conversion, so all three have to change together.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #endregion

        #region Constructors

        /// <summary>
        /// default constructor
        /// </summary>
        public NumericQuestion()
        {
            // The defaults give a question that requires an answer, accepts whole numbers only,
            // runs any custom JavaScript after the built-in checks, and allows 0 to 100 with no
            // N/A value.
            QstOffset = 0;

            AllowDecimal = false;
            CallJavaScript = false;
            RequireResponse = true;
            JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
            QuestionPosition = ElementAlignment.LEFT;

            // Each text and the print settings get their own instance here; Clone, SetElement,
            // Load and PrintToFile call members on them without null checks.
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            QuestionPS = new PrintSettings();
            QuestionText = new FormattedText("");
            _skipList = new SkipList();

            // Strings start empty rather than null, so the Trim() calls in GetQstObject and the !=
            // "" tests in PrintToFile work on a fresh question.
            ErrorString = "";
            HtmlHead = "";
            InputBoxWidth = "";
            JavaScript = "";

             // Added default values for min and max
            MaxValue = "100";
            // This is the same 0 to 100 range that PrepareForPreview falls back to for non-numeric
            // limits.
            MinValue = "0";
            NAValue = "";
            Name = "";
            QuestWidth = "";
        }

        #endregion

        #region public

        /// <summary>
        /// allow decimal answers
        /// </summary>
        public bool AllowDecimal { get; set; }

        /// <summary>
        /// call the Verify JavaScript function
        /// </summary>
        public bool CallJavaScript { get; set; }

        /// <summary>
        /// error text shown
        /// when this question does not verify
        /// </summary>
        public string ErrorString { get; set; }

        /// <summary>
        /// the text shown below the question box
        /// </summary>
        public FormattedText FooterText { get; set; }

        /// <summary>
        /// the top text in the question box
        /// </summary>
        public FormattedText Header1Text { get; set; }

        /// <summary>
        /// the top second text in the question box
        /// </summary>
        public FormattedText Header2Text { get; set; }

        /// <summary>
        /// HTML <head> tag used for question, not individual labels
        /// </summary>
        public string HtmlHead { get; set; }

        /// <summary>
        /// width of text box where response is typed (in characters)
        /// blank
        /// </summary>
        public string InputBoxWidth { get; set; }

        /// <summary>
        /// JavaScript used to verify answers
        /// </summary>
        public string JavaScript { get; set; }

        /// <summary>
        /// Whether or not to call the JavaScript before or after AR1
        /// </summary>
        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }

        /// <summary>
        /// maximum acceptable answer - inclusive
        /// this value is either a CalvaVel formatted
        /// expression, or a numeric constant.
        /// </summary>
        public string MaxValue { get; set; }

        /// <summary>
        /// minimum acceptable answer - inclusive
        /// this value is either a CalvaVel formatted
        /// expression, or a numeric constant.
        /// </summary>
        public string MinValue { get; set; }

        /// <summary>
        /// 99 is a  valid response value - leave blank for none
        /// this value is either a CalvaVel formatted
        /// expression, or a numeric constant.
        /// </summary>
        public string NAValue { get; set; }

        /// <summary>
        /// width of question box
        /// blank
        /// </summary>
        public string QuestWidth { get; set; }

        /// <summary>
        /// left or right position of the question box
        /// </summary>
        public ElementAlignment QuestionPosition { get; set; }

        /// <summary>
        /// print settings
        /// </summary>
        public PrintSettings QuestionPS { get; set; }

        /// <summary>
        /// the text within the question box
        /// </summary>
        public FormattedText QuestionText { get; set; }

        /// <summary>
        /// does this question require a response
        /// </summary>
        public bool RequireResponse { get; set; }

        /// <summary>
        /// Beginning with version 17.03.12.10, the longest text portion of the question
        /// (either low, high, or NA) is used to define the width of the response box if
        /// inputBoxWidth is left blank.
        /// </summary>
        internal static int ComputeNumericInputBoxWidth(string strMinValue, string strMaxValue, string strNaValue, bool bAllowDecimal)
        {
            // Returns a character count and never validates the limits themselves; the caller
            // turns it into a string for the input_width entry.
            int iInputBoxWidth;
            // The first criteria to get the new width is that all parts of the question must be constants (there can be no embedded variables,
            // piped or coded fills, hyperlink custom fills, etc.)  If any
            // part of it is a variable or other embedded scripting, default back to using the ISIS algorithm so we don't break existing
            // projects that use these kind of script fills because we don't know what they will evaluate to.  This way we don't break
            // existing projects, but we can still compute a reasonable width for all future projects.

            if (NumericHelpers.IsDouble(strMinValue) && NumericHelpers.IsDouble(strMaxValue) && (strNaValue == "" || NumericHelpers.IsDouble(strNaValue)))
            {
                // Reached only when min and max parse as numbers and N/A is empty or numeric.
                // Lengths are counted on the strings as typed, so a leading minus sign or leading
                // zeros add to the width, e.g. "-50" counts as 3.
                int lenMin;
                int lenMax;
                int lenNA;
                if (bAllowDecimal)
                {
                    // IndexOf returns -1 when there is no '.', so decimalPlace is 0 and the whole
                    // string length is used; otherwise only the characters before the point count.
                    // In both cases 3 is added, e.g. "12.5" gives 2 + 3 = 5 and "100" gives 3 + 3
                    // = 6.
                    int decimalPlace = strMinValue.IndexOf('.') + 1;
                    if (decimalPlace > 0)
                        lenMin = decimalPlace - 1 + 3;
                    else
                        lenMin = strMinValue.Length + 3;

                    decimalPlace = strMaxValue.IndexOf('.') + 1;
                    if (decimalPlace > 0)
                        lenMax = decimalPlace - 1 + 3;
                    else
                        lenMax = strMaxValue.Length + 3;

                    // An empty N/A value has no '.', so in decimal mode it contributes 0 + 3 = 3,
                    // whereas whole-number mode counts it as 0.
                    decimalPlace = strNaValue.IndexOf('.') + 1;
                    if (decimalPlace > 0)
                        lenNA = decimalPlace - 1 + 3;
                    else
                        lenNA = strNaValue.Length + 3;
                }
                else
                {
                    // Whole-number mode uses plain string lengths, e.g. min "0", max "100", N/A
                    // "99" gives max(1, 3, 2) = 3, and the same limits with decimals give max(4,
                    // 6, 5) = 6.
                    lenMin = strMinValue.Length;
                    lenMax = strMaxValue.Length;
                    lenNA = strNaValue.Length;
                }
                // Variable width will be the max width of the min, max, and na values, plus possibly a decimal
                iInputBoxWidth = Math.Max(Math.Max(lenMin, lenMax), lenNA);
            }
            else
            {
                // v17.03.12.10 and beyond
                if (bAllowDecimal)
                {
                    // No min/max constants available.  Will default to 3.0 per ISIS logic.
                    iInputBoxWidth = 6;
                }
                else
                {
                    // No min/max constants available.  Will default to 3 per ISIS logic.
                    iInputBoxWidth = 3;
                }
            }
            // When a limit is an expression the result is fixed at 6 or 3, whatever the expression
            // later evaluates to.
            return iInputBoxWidth;
        }
        #endregion

        #region IQuestion Members

        /// <summary>
        /// The explicit ICloneable implementation forwards to the typed Clone, so both paths
        /// produce the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// FormattedText values, the skip list and the print settings are copied through their own
        /// Clone methods. Strings, bools and enums are assigned directly because they are immutable
        /// or value types. The copied skip list goes in through the Skips setter.
        /// </summary>
        public IQuestion Clone()
        {
            NumericQuestion clone = new NumericQuestion
            {
                AllowDecimal = this.AllowDecimal,
                CallJavaScript = this.CallJavaScript,
                ErrorString = this.ErrorString,
                FooterText = this.FooterText.Clone(),
                Header1Text = this.Header1Text.Clone(),
                Header2Text = this.Header2Text.Clone(),
                HtmlHead = this.HtmlHead,
                InputBoxWidth = this.InputBoxWidth,
                JavaScript = this.JavaScript,
                JavaScriptCallOrder = this.JavaScriptCallOrder,
                MaxValue = this.MaxValue,
                MinValue = this.MinValue,
                NAValue = this.NAValue,
                Name = this.Name,
                QuestWidth = this.QuestWidth,
                QuestionPosition = this.QuestionPosition,
                QuestionText = this.QuestionText.Clone(),
                RequireResponse = this.RequireResponse,
                Skips = this._skipList.Clone(),
                QuestionPS = this.QuestionPS.Clone(),
            };

            return clone;
        }

        #endregion

        #region IMessageEventListener Members

        string IMessageEventListener.Id
        {
            get
            {
                // Uses the runtime type name, so instances of this exact class all report the same
                // Id.
                return GetType().Name;
            }
        }
        /// <summary>
        /// Only the skip list reacts to message events. A failed response goes back unchanged so
        /// the caller sees its details; a successful one is replaced by a fresh default response,
        /// so anything else it carried is dropped.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            MessageEventResponse msg = _skipList.ProcessMessage(messageEvent, dependencies);
            if (!msg.Success)
            {
                return msg;
            }
            return new MessageEventResponse();
        }
        #endregion

        #region IClipboardXml Members

        public string ElementName { get { return ClipboardXmlElementName; } }

        /// <summary>
        /// Serializes every editable property under the root name with the current version
        /// attribute. Bools and enums are written in their ToString form, which SetElement reads
        /// back with the XElement bool cast and a case-insensitive Enum.Parse.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                            new XAttribute("version", ClipboardXmlCurrentVersion),
                            new XElement("name", Name),
                            new XElement("header1Text", Header1Text.GetElement()),
                            new XElement("header2Text", Header2Text.GetElement()),
                            new XElement("questionText", QuestionText.GetElement()),
                            new XElement("footerText", FooterText.GetElement()),
                            _skipList.GetElement(),
                            QuestionPS.GetElement(),
                            new XElement("htmlHead", HtmlHead),
                            new XElement("callJavaScript", CallJavaScript),
                            new XElement("javaScriptCallOrder", JavaScriptCallOrder),
                            new XElement("javaScript", JavaScript),
                            new XElement("errorString", ErrorString),
                            new XElement("questionWidth", QuestWidth),
                            new XElement("questionPosition", QuestionPosition),
                            new XElement("requireResponse", RequireResponse),
                            new XElement("allowDecimal", AllowDecimal),
                            new XElement("inputBoxWidth", InputBoxWidth),
                            new XElement("minValue", MinValue),
                            new XElement("maxValue", MaxValue),
                            new XElement("naValue", NAValue)
                            );
        }

        public void SetElement(XElement xml)
        {
            // Acts only when both the root name and the version match; any other element is
            // ignored without error and leaves the question untouched. Inside the match, every
            // child read here must exist, because Element returns null for a missing name and the
            // member access that follows throws; fields assigned before that point stay changed.
            if ((xml.Name == ClipboardXmlElementName) &&
                (xml.Attribute("version").Value == ClipboardXmlCurrentVersion))
            {
                Name = xml.Element("name").ToPCNewLine();
                // Each FormattedText is restored from the "formattedText" child of its wrapper
                // element, which mirrors the extra wrapper GetElement places around it.
                Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                QuestionText.SetElement(xml.Element("questionText").Element("formattedText"));
                FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                _skipList.SetElement(xml.Element("skips"));
                QuestionPS.SetElement(xml.Element("printSettings"));

                HtmlHead = xml.Element("htmlHead").ToPCNewLine();
                CallJavaScript = (bool)xml.Element("callJavaScript");
                // With ignoreCase true, Enum.Parse accepts the member name GetElement wrote; an
                // unknown name throws ArgumentException.
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
                JavaScript = xml.Element("javaScript").ToPCNewLine();

                ErrorString = xml.Element("errorString").ToPCNewLine();
                QuestWidth = xml.Element("questionWidth").ToPCNewLine();
                QuestionPosition = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xml.Element("questionPosition").Value, true);
                RequireResponse = (bool)xml.Element("requireResponse");
                AllowDecimal = (bool)xml.Element("allowDecimal");
                InputBoxWidth = xml.Element("inputBoxWidth").ToPCNewLine();
                MinValue = xml.Element("minValue").ToPCNewLine();
                MaxValue = xml.Element("maxValue").ToPCNewLine();
                NAValue = xml.Element("naValue").ToPCNewLine();
            }
        }

        #endregion

        #region IPrintSurvey Members

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod method)
        {
            // this is a single node type
            CheckTreeViewNode node = QuestionPS.GetCheckTreeViewNode();
            // A numeric question contributes exactly one node, built from its print settings and
            // labelled with the question name. Because this is an iterator, Name is read when the
            // sequence is enumerated, not when the method is called.
            node.Name = Name;
            yield return node;
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bStatus = false;

            // Consumes and removes the first node of the shared list, so the list must hold nodes
            // in the order GetTreeViewNodes produced them, one per question. An empty list throws
            // ArgumentOutOfRangeException. The result is whatever QuestionPS.SetCheckTreeViewNode
            // reports.
            CheckTreeViewNode colNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            // we're coming from the treeview, so set the topic's items,
            // but no need to transfer the CurQuestion object - it's the
            // same one referenced by the tree view
            if (QuestionPS.SetCheckTreeViewNode(colNode))
                bStatus = true;

            return bStatus;
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            // Writes this question's section only when its print checkbox is set or bForce is
            // true. Each optional part depends on whether its key is present in dictSettings, not
            // on the value stored under it. The order is fixed: type, details, separator,
            // pre-skips, texts, post-skips, then error text, head tag and JavaScript.
            if (!QuestionPS.Checked && !bForce)
                return;

            oFile.Header3("Question Name: " + Name);
            oFile.Label2("Type");
            // The type line is the description text of QuestionType.Numeric.
            oFile.WriteLine(QuestionType.Numeric.ToDescription());

            //
            // question details settings
            //
            object objKey = PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS;
            // The details part prints the required flag and any limits that are not empty.
            if (dictSettings.Contains(objKey))
            {
                oFile.Label2("Required");
                oFile.WriteLine(RequireResponse ? "YES" : "NO");

                // Empty limits are left out of the printout. Non-empty limits go through
                // BRASATECScript because they may be expressions.
                if (MinValue != "")
                {
                    oFile.Label2("Min Value");
                    oFile.BRASATECScript(MinValue);
                    oFile.WriteLine("");
                }

                if (MaxValue != "")
                {
                    oFile.Label2("Max Value");
                    oFile.BRASATECScript(MaxValue);
                    oFile.WriteLine("");
                }

                if (NAValue != "")
                {
                    oFile.Label2("N/A Value");
                    oFile.BRASATECScript(NAValue);
                    oFile.WriteLine("");
                }
            }

            // The separator is written even when the details part is turned off.
            oFile.ShortSeparator();

            //
            // pre-skip logic
            //
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);

            //
            // question text stuffs
            //
            bool bLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
            // An empty text is left out entirely. With header labels off, a blank line takes the
            // place of the label so that consecutive texts stay apart.
            if (Header1Text.Text != "")
            {
                if (bLabels)
                    oFile.Label1("Header 1");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(Header1Text.Text);
            }

            if (Header2Text.Text != "")
            {
                if (bLabels)
                    oFile.Label1("Header 2");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(Header2Text.Text);
            }

            if (QuestionText.Text != "")
            {
                if (bLabels)
                    oFile.Label1("Question");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(QuestionText.Text);
            }

            if (FooterText.Text != "")
            {
                if (bLabels)
                    oFile.Label1("Footer");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(FooterText.Text);
            }

            //
            // post-skip logic
            //
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);

            //
            // advanced settings - error text
            //
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && ErrorString != "")
            {
                oFile.Label1("Error Text");
                oFile.WriteLine(ErrorString);
            }

            //
            // advanced settings - head tag
            //
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && HtmlHead != "")
            {
                oFile.Label1("HTML <head> Tag");
                oFile.WriteLine(HtmlHead);
            }

            //
            // advanced settings - javascript
            //
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION) &&
                CallJavaScript && JavaScript != "")
            {
                // Printed only when the key is present, the call is enabled and there is code. A
                // call-order value other than BEFORE or AFTER prints no order text, only the blank
                // line.
                oFile.Label1("JavaScript Verification");

                oFile.Label2("Call Order");
                switch (JavaScriptCallOrder)
                {
                    case JavaScriptVerificationCallOrder.BEFORE: oFile.WriteLine("Before other verification"); break;
                    case JavaScriptVerificationCallOrder.AFTER: oFile.WriteLine("After other verification"); break;
                }
                oFile.WriteLine("");

                oFile.WriteLine(JavaScript);
            }
        }


        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Reads the layout number first, then that layout's fields. For numbers below 4 the
            // reader's ShouldConvert must agree, or ProjectConversionCanceledException ends the
            // load before any field is read. Any number other than 1 to 4 ends in
            // InvalidFileVersionException carrying the reader's current line; below 1 this happens
            // after the conversion prompt. The local functions share reader, projectConversion and
            // dependencies through the closure.
            int fileVersion = reader.ReadLineInt32();
            if (fileVersion < 4)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            /* {{For v15}} Added FileVersion to indicate a change in Load/Save */
            switch (fileVersion)
            {
                case 4:
                    LoadFileVersion4();
                    break;
                case 3:
                    LoadFileVersion3();
                    break;
                case 2:
                    LoadFileVersion2();
                    break;
                case 1:
                    LoadFileVersion1();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            void LoadFileVersion4()
            {
                // Mirrors Save field for field; a change to one has to be made in the other, or
                // every later field is read from the wrong position.
                AllowDecimal = reader.ReadLineBoolean();
                CallJavaScript = reader.ReadLineBoolean();
                // Alignment and call order are stored as integer enum values, so renumbering those
                // enums would change what existing files mean.
                QuestionPosition = (ElementAlignment)reader.ReadLineInt32();
                RequireResponse = reader.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                InputBoxWidth = reader.ReadTextBlock();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                QuestionText.Load(reader, projectConversion, dependencies);
                _skipList.Load(reader, projectConversion, dependencies);
                // ErrorString, Name and QuestWidth are single lines, while HtmlHead, JavaScript
                // and the limits are text blocks; reading one with the other's method would
                // misalign the stream.
                ErrorString = reader.ReadLine();
                HtmlHead = reader.ReadTextBlock();
                JavaScript = reader.ReadTextBlock();
                MaxValue = reader.ReadTextBlock();
                MinValue = reader.ReadTextBlock();
                NAValue = reader.ReadTextBlock();
                Name = reader.ReadLine();
                QuestionPS.Load(reader, projectConversion, dependencies);
                QuestWidth = reader.ReadLine();
            }

            // Same as layout 4 without the N/A value, which keeps whatever the question already
            // held: the empty default on a new question.
            void LoadFileVersion3()
            {
                AllowDecimal = reader.ReadLineBoolean();
                CallJavaScript = reader.ReadLineBoolean();
                QuestionPosition = (ElementAlignment)reader.ReadLineInt32();
                RequireResponse = reader.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                InputBoxWidth = reader.ReadTextBlock();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                QuestionText.Load(reader, projectConversion, dependencies);
                _skipList.Load(reader, projectConversion, dependencies);
                ErrorString = reader.ReadLine();
                HtmlHead = reader.ReadTextBlock();
                JavaScript = reader.ReadTextBlock();
                MaxValue = reader.ReadTextBlock();
                MinValue = reader.ReadTextBlock();
                Name = reader.ReadLine();
                QuestionPS.Load(reader, projectConversion, dependencies);
                QuestWidth = reader.ReadLine();
            }

            // Layout 2 stores a boolean where later layouts store the alignment: true becomes
            // RIGHT and false LEFT. QuestWidth is absent and keeps its prior value.
            void LoadFileVersion2()
            {
                AllowDecimal = reader.ReadLineBoolean();
                CallJavaScript = reader.ReadLineBoolean();
                var questionexists = reader.ReadLineBoolean();
                QuestionPosition = questionexists ? ElementAlignment.RIGHT : ElementAlignment.LEFT;
                RequireResponse = reader.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                InputBoxWidth = reader.ReadTextBlock();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                QuestionText.Load(reader, projectConversion, dependencies);
                _skipList.Load(reader, projectConversion, dependencies);
                ErrorString = reader.ReadLine();
                HtmlHead = reader.ReadTextBlock();
                JavaScript = reader.ReadTextBlock();
                MaxValue = reader.ReadTextBlock();
                MinValue = reader.ReadTextBlock();
                Name = reader.ReadLine();
                QuestionPS.Load(reader, projectConversion, dependencies);
            }

            // Oldest layout. Limits are single lines rather than text blocks, there is no N/A
            // value, and instead of an input width it stores two integers used to derive one.
            void LoadFileVersion1()
            {
                AllowDecimal = reader.ReadLineBoolean();
                CallJavaScript = reader.ReadLineBoolean();
                var questionexists = reader.ReadLineBoolean();
                QuestionPosition = questionexists ? ElementAlignment.RIGHT : ElementAlignment.LEFT;
                RequireResponse = reader.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader.ReadLineInt32();

                // Read only for the width derivation below; neither is kept on the question.
                int maxmax = reader.ReadLineInt32();
                int maxdecs = reader.ReadLineInt32();

                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                QuestionText.Load(reader, projectConversion, dependencies);
                _skipList.Load(reader, projectConversion, dependencies);

                ErrorString = reader.ReadLine();
                HtmlHead = reader.ReadTextBlock();
                JavaScript = reader.ReadTextBlock();
                MaxValue = reader.ReadLine();
                MinValue = reader.ReadLine();
                Name = reader.ReadLine();

                // If either limit is not a number, the old integer sizes become an explicit width,
                // e.g. maxmax 5 and maxdecs 2 give 5 + 2 + 1 = 8 with decimals, or 5 without. When
                // both limits are numbers, the width is left blank so that GetQstObject computes
                // it from the limits.
                if ((NumericHelpers.IsDouble(MinValue) == false) || (NumericHelpers.IsDouble(MaxValue) == false))
                {
                    if (AllowDecimal == true)
                        InputBoxWidth = (maxmax + maxdecs + 1).ToString();
                    else
                        InputBoxWidth = maxmax.ToString();
                }
                else
                {
                    InputBoxWidth = "";
                }
                // The IsDouble tests above ran on the untagged strings. Only now are non-numeric
                // limits wrapped with TagScript; numeric ones stay plain constants.
                if (!NumericHelpers.IsDouble(MaxValue))
                    MaxValue = ScriptMethods.TagScript(MaxValue);

                if (!NumericHelpers.IsDouble(MinValue))
                    MinValue = ScriptMethods.TagScript(MinValue);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes layout 4. The FormattedText values, the skip list and the print
            // settings write their own nested data at their positions in the sequence.
            writer.WriteLine(4);
            writer.WriteLine(AllowDecimal);
            writer.WriteLine(CallJavaScript);
            writer.WriteLine((int)QuestionPosition);
            writer.WriteLine(RequireResponse);
            writer.WriteLine((int)JavaScriptCallOrder);
            writer.WriteTextBlock(InputBoxWidth);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            QuestionText.Save(writer, dependencies);
            _skipList.Save(writer, dependencies);
            writer.WriteLine(ErrorString);
            writer.WriteTextBlock(HtmlHead);
            writer.WriteTextBlock(JavaScript);
            writer.WriteTextBlock(MaxValue);
            writer.WriteTextBlock(MinValue);
            writer.WriteTextBlock(NAValue);
            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
            writer.WriteLine(QuestWidth);
        }

        #endregion

        #region IStudyNode

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Exposes each skip as a child node so that walkers of the study tree reach the skip
            // logic. The list is read during enumeration, not when the method is called.
            foreach (Skip skip in _skipList)
                yield return skip;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Hands only this question to the visitor; children are not visited from here.
            visitor.Visit(this);
        }

        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // Changes this instance in place: error text is cleared, non-numeric min and max fall
            // back to 0 and 100, a non-numeric N/A becomes empty, custom JavaScript is switched
            // off and every skip is removed.
            ErrorString = "";

            if (NumericHelpers.IsDouble(MinValue) == false)
            {
                MinValue = "0";
            }

            if (NumericHelpers.IsDouble(MaxValue) == false)
            {
                MaxValue = "100";
            }

            if (NumericHelpers.IsDouble(NAValue) == false)
            {
                NAValue = "";
            }

            CallJavaScript = false;
            // Goes through the Skips getter, so the list is stamped with the current name before
            // it is cleared.
            Skips.Clear();
        }
        #endregion

        #region IQuestion

        /// <summary>
        /// type of question
        /// </summary>
        public QuestionType QuestionType
        {
            get
            {
                // The type is fixed to Numeric, and assigning it throws NotSupportedException.
                return QuestionType.Numeric;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public bool IsClipboardable { get { return true; } }

        public string Name { get; set; }

        /// <summary>
        /// skip list (pre- & post- combines)
        /// </summary>
        public SkipList Skips
        {
            get
            {
                // Every read stamps the skips with the current Name, so a rename shows up the next
                // time the list is fetched. The setter stores the list as given, without stamping.
                _skipList.SetSkipsFrom(Name);
                return _skipList;
            }
            set { _skipList = value; }
        }

        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            // A numeric question owns one data variable.
            return 1;
        }

        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            // That variable has exactly the question's name; loop suffixes are added only in
            // LoadUploadSymbols.
            yield return Name;
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            // Registers Name in the script symbol table, passing CalvaVelType.String and an array
            // holding CalvaVelType.Number to AddVariableDeclaration.
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.String,
                new[] { CalvaVelType.Number });
        }

        /// <summary>
        /// this will load the symbol table parameter with all
        /// symbols that will be used by the actual program to upload
        /// an BRASATEC Web study.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable,
            SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // Loop iterations are told apart by suffix, e.g. question "Q5" with suffix "_3"
            // uploads as "Q5_3"; the default empty suffix gives the bare name.
            var updateName = this.Name + strLoopSuffix;

            // The verifier receives the limits as stored strings, expressions included. The field
            // type text gets a "Required" line after a CR LF only when a response is required.
            var oSymbol = new UploadSymbol
            {
                SymbolUse = enumType,
                Name = updateName,
                UploadType = this.AllowDecimal ? "double" : "int",
                IsGeneratable = true,
                Owner = this,
                Verifier = new NumericVerifier
                {
                    Decimal = this.AllowDecimal,
                    NaValue = this.NAValue,
                    Min = this.MinValue,
                    Max = this.MaxValue,
                    FieldType = QuestionType.Numeric.ToDescription() + (RequireResponse == true ? "\r\nRequired" : "")
                }
            };

            // Progress reporting is optional; a null reporter is skipped by the null-conditional
            // call.
            progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {updateName}"));


            // The suffix is stored in ToExportSymbolArgs, and the delegate reads its suffix from
            // oValues[0]. The delegate captures this, so an export uses the question's property
            // values at the time it runs, not those from when the symbol was loaded.
            oSymbol.ToExportSymbolArgs = new object[] { strLoopSuffix };
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                var loopSuffix = (string)oValues[0];

                var oExportSymbol = new ExportSymbol
                {
                    Name = this.Name + loopSuffix,
                    ExportType = ExportFieldType.Numeric
                };

                // With a recode map, the map supplies the suffix for this question, so the export
                // name can differ from the upload name.
                if (oRecodeMap != null)
                {
                    oExportSymbol.Name = this.Name + oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, loopSuffix);
                }

                // Decimal answers export with 15 decimal places and, under fixed widths, take 25
                // characters; whole numbers take 9.
                if (AllowDecimal)
                {
                    oExportSymbol.NumDecimalPlaces = 15;
                }

                if (oJob.FixedWidths == true)
                {
                    if (this.AllowDecimal == true)
                        oExportSymbol.Width = 25;
                    else
                        oExportSymbol.Width = 9;
                }

                // The label starts as e.g. "Q5_3 - " and each selected text is appended with a
                // trailing space. With no source flags set, it is just the name and the dash.
                var variableLabel = Name + loopSuffix + " - ";

                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                    variableLabel += Header1Text.Text + " ";
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                    variableLabel += Header2Text.Text + " ";
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Question))
                    variableLabel += QuestionText.Text + " ";

                if (oJob.StripHtmlFromLabels == true)
                {
                    variableLabel = variableLabel.StripHtml(true);
                }

                oExportSymbol.VariableLabel = variableLabel;

                // The data tag is built from the suffix before any recoding, even when the export
                // name was recoded. Each call returns a single export column.
                oExportSymbol.DataTags.Add(Name + loopSuffix);
                return new[] { oExportSymbol }.ToList();
            };

            oSymbolTable.Add(oSymbol);
        }

        /// <summary>
        /// A numeric question manages no names beyond its own, so both hooks do nothing.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes) { }
        public void RenameAdditionalNames(Hashtable oNames) { }

        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
        {
            // Collects errors without stopping. Texts are checked as script and limits as numeric
            // expressions, and each message is prefixed with the question name and the field. Min
            // and max are checked even when empty. N/A, input width and JavaScript are checked
            // only when set, and input width treats whitespace as unset, which matches the Trim
            // test in GetQstObject.
            var oQuestion = "Question '" + Name + "' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, oQuestion + "Header 1 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, oQuestion + "Header 2 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, oQuestion + "Body Text - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, oQuestion + "Footer - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, oQuestion + "Error Text - "));

            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinValue, oQuestion + "Minimum Value - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxValue, oQuestion + "Maximum Value - "));

            if (string.IsNullOrEmpty(NAValue) == false)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(NAValue, oQuestion + "N/A Value - "));
            }

            if (string.IsNullOrWhiteSpace(InputBoxWidth) == false)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(InputBoxWidth, oQuestion + "Input Box Width - "));
            }

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, oQuestion + "HTML <head> Tag - "));

            if (CallJavaScript)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, oQuestion + "JavaScript - "));
            }

            // Skips are stamped with the current name before they are verified, as the Skips
            // getter would do, and the same prefix labels their errors.
            _skipList.SetSkipsFrom(Name);
            _skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, oQuestion);
        }

        /// <summary>
        /// returns whether or not the GetQstObject method
        /// will do something or not.
        /// </summary>
        public bool HasQstObject
        {
            get
            {
                // GetQstObject builds a dictionary for every numeric question.
                return true;
            }
        }

        /// <summary>
        /// what the question offset is within the quest.project file
        /// </summary>
        public int QstOffset { get; set; }

        /// <summary>
        /// returns an object representing the
        /// QstObject specification.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {

            #region Input Box Width Definition

            string strInputBoxWidth;


            // A blank or whitespace-only width is computed from the limits. A typed width is used
            // as entered and, like the computed one, is passed through the script converter below,
            // so an expression is accepted.
            if (InputBoxWidth.Trim() == "")
            {
                // v17.03.12.10 and beyond
                // New algorithm for determining the width of the "typing" box in a numeric question when the inputBoxWidth parameter is left blank.
                strInputBoxWidth = ComputeNumericInputBoxWidth(MinValue, MaxValue, NAValue, AllowDecimal).ToString();
            }
            else
            {
                strInputBoxWidth = InputBoxWidth;
            }

            #endregion

            // Keys are added in a fixed order, and optional keys are left out rather than written
            // empty: required, na, quest_width, js_custom, head_tag, decimal and errtxt appear
            // only when their setting is on or non-blank.
            var numeric = new QstItemDictionary("Numeric", true);

            if (RequireResponse)
            {
                // The required flag is written as the integer 1; without RequireResponse the key
                // is absent.
                numeric.Add("required", new QstInteger(1, -1));
            }

            // Limits can be expressions or constants, so they go through ScriptToEmbeddedPerl with
            // the project's authoring symbol table and configuration; min and max are written even
            // when empty.
            numeric.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MinValue, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            numeric.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MaxValue, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            if (NAValue != "")
            {
                numeric.Add("na", new QstString(ScriptMethods.ScriptToEmbeddedPerl(NAValue, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            numeric.Add("input_width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(strInputBoxWidth, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // OPTIONAL PARAMETERS

            if (QuestWidth != "")
            {
                // The question width is copied as entered, with no script conversion.
                numeric.Add("quest_width", new QstString(QuestWidth));
            }

            if (CallJavaScript)
            {
                // JavaScript is nested as its own dictionary whenever CallJavaScript is set, even
                // when the code is empty. Free text with embedded script uses
                // EmbeddedScriptToEmbeddedPerl, unlike the expression-only fields above.
                var javascriptSubItems = new QstItemDictionary("Jscript", true);

                javascriptSubItems.Add("call_order", new QstString(JavaScriptCallOrder.ToDescription()));
                javascriptSubItems.Add("code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                numeric.Add("js_custom", javascriptSubItems);
            }

            if (HtmlHead.Trim() != "")
            {
                numeric.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            if (AllowDecimal)
            {
                numeric.Add("decimal", new QstInteger(1, -1));
            }

            // label_position takes the alignment's description in lower case.
            numeric.Add("label_position", new QstString(QuestionPosition.ToDescription().ToLower()));

            if (ErrorString.Trim() != "")
            {
                numeric.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // All four texts are always added, empty ones included, each in the format produced by
            // its FormattedText.
            numeric.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            numeric.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            numeric.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            numeric.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));


            return numeric;
        }


        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // Builds the page-list entry as a named dictionary keyed by a lookup expression that
            // embeds the question name, e.g. $authlib::GlobalQuestNameLookup{"Q5"} for question
            // Q5, followed by the name, type code and offset. Pre- and post-skips are added only
            // when at least one of that kind exists. The skip list is read directly here, without
            // the name re-stamp the Skips getter does.
            var question = new QstNamedItemDictionary("Quest",
                "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}");


            question.Add("name", new QstString(Name));
            question.Add("type", new QstInteger(QuestionType.Numeric.ToQstType(), -1));
            // QstOffset starts at 0 from the constructor and this class never assigns it anywhere
            // else.
            question.Add("offset", new QstOffset(QstOffset));

            SkipList skipLogic;

            skipLogic = _skipList.GetSkips(SkipType.PRE_SKIP);
            if (skipLogic.Count > 0)
            {
                question.Add("pre_skip", skipLogic.GetQstObject(scriptManager));
            }

            skipLogic = _skipList.GetSkips(SkipType.POST_SKIP);
            if (skipLogic.Count > 0)
            {
                question.Add("post_skip", skipLogic.GetQstObject(scriptManager));
            }

            return question;
        }

        public DataCategory Category { get => DataCategory.Numeric; }

        /// <summary>
        /// Numeric answers have no value labels, so null is returned rather than an empty list, and
        /// callers have to handle null.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName) { return null; }

        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject,
            string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // Export symbols for this type come from the ToExportSymbols delegate set in
            // LoadUploadSymbols, and this entry point throws NotSupportedException.
            throw new NotSupportedException();
        }
        #endregion
    }
}
