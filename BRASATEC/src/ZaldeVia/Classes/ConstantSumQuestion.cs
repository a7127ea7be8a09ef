/*
 * Models a constant-sum question: a response list whose items get numbers meant to add up to a
 * total, within allowed amounts above and below it. The settings are carried by several forms: a
 * versioned text stream (Save and Load), clipboard XML (GetElement and SetElement), a printed
 * listing, verification, and a survey dictionary from GetQstObject. The list is held only by name
 * and resolved through the project's list manager, and ProcessMessage keeps that name current and
 * refuses list edits while it is in use. Skips live in _skipList.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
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
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ConstantSumQuestion : IQListQuestion, IDataOwner
    {
        #region Fields
        /// <summary>
        /// Root element name that GetElement writes; SetElement leaves the question unchanged for
        /// an element with any other name.
        /// </summary>
        public const string ClipboardXmlElementName = "constantSumQuestion";
        /// <summary>
        /// Written as the version attribute; SetElement reads input only when its version equals
        /// this string exactly.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Save writes this first and Load switches on it. Versions 1 and 2 are converted as they
        /// are read, after ShouldConvert agrees. Any value outside 1 to 3 ends in
        /// InvalidFileVersionException.
        /// </summary>
        private const int CurrentFileVersion = 3;
        /// <summary>
        /// Code inside the class uses this field directly, while the public Skips getter first
        /// stamps the current Name on every skip.
        /// </summary>
        private SkipList _skipList;
        #endregion
        #region Constructors
        /// <summary>
        /// Every text property starts as a non-null string, and every FormattedText, SkipList and
        /// PrintSettings as a new object, because Clone, GetElement, PrintToFile and GetQstObject
        /// call members on them without null checks. A new question asks for a total of 100 with
        /// both allowances at 0. It also starts required, with a total row labelled Total, and in
        /// one column.
        /// </summary>
        public ConstantSumQuestion()
        {
            AllowDecimalValues = false;
            CallJavaScript = false;
            IncludeTotal = true;
            RandomizeRespOpts = false;
            RequireResponse = true;
            RequireSubResponse = false;
            // When turned on, JavaScript verification runs after the other checks by default;
            // PrintToFile shows this value as "After other verification".
            JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;

            NumColumns = 1;
            QstOffset = 0;

            FooterText = new FormattedText();
            Header1Text = new FormattedText();
            Header2Text = new FormattedText();
            QuestionText = new FormattedText();
            _skipList = new SkipList();
            QuestionPS = new PrintSettings();
            RespOptFormat = new FormattedText();




            ErrorOver = "0";
            ErrorString = "";
            ErrorUnder = "0";
            HtmlHead = "";

            InputBoxWidth = "";

            JavaScript = "";

            Name = "";
            QuestWidth = "";
            RespOptsListName = "";

            // Total is text rather than a number because it may hold a script expression;
            // GetQstObject converts it and StudyVerify checks it as a numeric expression.
            Total = "100";
            TotalLabel = "Total";
        }
        #endregion
        #region Properties

        public bool AllowDecimalValues { get; set; }
        public bool CallJavaScript { get; set; }
        /// <summary>
        /// ErrorOver and ErrorUnder are the amounts allowed above and below Total. Like Total they
        /// are text that may hold script, and they are sent to the survey as max and min.
        /// </summary>
        public string ErrorOver { get; set; }
        public string ErrorString { get; set; }
        public string ErrorUnder { get; set; }

        public FormattedText FooterText { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public string HtmlHead { get; set; }

        public bool IncludeTotal { get; set; }
        /// <summary>
        /// A blank width is derived from Total in GetQstObject; any other value is verified as a
        /// numeric expression and passed on as script.
        /// </summary>
        public string InputBoxWidth { get; set; }
        public string JavaScript { get; set; }
        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }
        /// <summary>
        /// Written as cols; StudyVerify reports an error when it is larger than the item count of
        /// the parent list.
        /// </summary>
        public int NumColumns { get; set; }

        public FormattedText QuestionText { get; set; }
        /// <summary>
        /// Its checked state decides whether PrintToFile prints this question when printing is not
        /// forced.
        /// </summary>
        public PrintSettings QuestionPS { get; set; }
        /// <summary>
        /// Written as quest_width only when it is not empty; loading a version 1 or 2 file leaves
        /// it as "".
        /// </summary>
        public string QuestWidth { get; set; }

        public bool RandomizeRespOpts { get; set; }
        public bool RequireResponse { get; set; }
        public bool RequireSubResponse { get; set; }
        public FormattedText RespOptFormat { get; set; }
        /// <summary>
        /// List events may rename this or clear it to "", and StudyVerify then reports that a list
        /// must be specified.
        /// </summary>
        public string RespOptsListName { get; set; }
        public string Total { get; set; }
        public string TotalLabel { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Clone of a Constant Sum Question
        /// </summary>
        object ICloneable.Clone()
        {
            // The explicit ICloneable member returns the same copy as the public Clone.
            return Clone();
        }
        /// <summary>
        /// Clone of a Constant Sum Question.
        /// </summary>
        public IQuestion Clone()
        {
            // Strings and plain values are assigned directly, while the formatted texts, print
            // settings and skip list go through their own Clone methods. QstOffset is not set, so
            // the copy starts with the constructor's 0. The skip list is cloned from the field, so
            // reading it does not stamp Name on the original's skips.
            return new ConstantSumQuestion
            {
                AllowDecimalValues = this.AllowDecimalValues,
                CallJavaScript = this.CallJavaScript,

                ErrorOver = this.ErrorOver,
                ErrorString = this.ErrorString,
                ErrorUnder = this.ErrorUnder,

                FooterText = this.FooterText.Clone(),
                Header1Text = this.Header1Text.Clone(),
                Header2Text = this.Header2Text.Clone(),
                HtmlHead = this.HtmlHead,

                IncludeTotal = this.IncludeTotal,

                InputBoxWidth = this.InputBoxWidth,
                JavaScript = this.JavaScript,
                JavaScriptCallOrder = this.JavaScriptCallOrder,

                Name = this.Name,

                NumColumns = this.NumColumns,

                QuestionText = this.QuestionText.Clone(),

                RandomizeRespOpts = this.RandomizeRespOpts,
                RequireResponse = this.RequireResponse,
                RequireSubResponse = this.RequireSubResponse,

                RespOptsListName = this.RespOptsListName,
                Skips = _skipList.Clone(),

                Total = this.Total,
                TotalLabel = this.TotalLabel,

                QuestionPS = this.QuestionPS.Clone(),

                QuestWidth = this.QuestWidth,
                RespOptFormat = this.RespOptFormat.Clone(),
            };
        }
        #endregion
        #region IMessageEventlistener Members

        /// <summary>
        /// The type name serves as the listener id, so every constant-sum question reports the same
        /// id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Each list event is checked against RespOptsListName. A refusal returns a failed response
        /// tagged "isused" with this question as its source, and events that pass are handed to the
        /// skip list. dependencies must hold the project under the key ILighthouseProject, which
        /// IsListUsed needs for parent lookups.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            ILighthouseProject project = (ILighthouseProject)dependencies["ILighthouseProject"];
            // A list counts as used when it is this question's list, or the parent of that list,
            // compared case-insensitively on the direct match.
            bool IsListUsed(string strListName)
            {
                bool blnUsed = false;

                // With no list name set, no list counts as used, so a question without a list
                // never blocks list edits.
                if (this.RespOptsListName != "")
                {
                    //Is the list used directly?
                    if (string.Compare(this.RespOptsListName, strListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        blnUsed = true;
                    }
                    else
                    {
                        //Is the parent using the list directly
                        var parentList = project.ListManager.GetParentListByNameOrDefault(this.RespOptsListName);
                        // The parent name is compared with ==, so this branch, unlike the direct
                        // match, is case-sensitive.
                        if (parentList != null && parentList.Name == strListName)
                        {
                            blnUsed = true;
                        }
                    }
                }
                return blnUsed;
            }
            switch (messageEvent)
            {
                // Item edits requested from another question are refused while this question shows
                // the list; requests made by this question itself are not blocked here.
                case ListItemsCanAddEvent oListItemsCanAdd:
                    if (string.Compare(oListItemsCanAdd.QuestionName, this.Name, StringComparison.OrdinalIgnoreCase) != 0)  //Not the current question
                        if (IsListUsed(oListItemsCanAdd.ListName))                          //Used directly or is parent used
                            return new MessageEventResponse("isused", this, false); //Not allowed, list used
                    break;

                // Item deletes and moves follow the same rule as adds.
                case ListItemsCanDeleteEvent oListItemsCanDelete:
                    if (string.Compare(oListItemsCanDelete.QuestionName, this.Name, StringComparison.OrdinalIgnoreCase) != 0)  //Not the current question
                        if (IsListUsed(oListItemsCanDelete.ListName))                          //Used directly or is parent used
                            return new MessageEventResponse("isused", this, false); //Not allowed, list used
                    break;

                case ListItemsCanMoveEvent oListItemsCanMove:
                    if (string.Compare(oListItemsCanMove.QuestionName, this.Name, StringComparison.OrdinalIgnoreCase) != 0)  //Not the current question
                        if (IsListUsed(oListItemsCanMove.ListName))                          //Used directly or is parent used
                            return new MessageEventResponse("isused", this, false); //Not allowed, list used
                    break;

                // Keeps the reference valid after a rename; the match ignores case, as list names
                // do elsewhere in this handler.
                case ListNameChangedEvent oListNameChanged:
                    if (string.Compare(oListNameChanged.OldListName, this.RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)
                        this.RespOptsListName = oListNameChanged.NewListName;
                    break;

                // Deleting whole lists is refused when any list in the batch is this question's
                // list by direct name, ignoring case; parent lists are not checked here.
                case ListsCanDeleteEvent oListsCanDelete:
                    foreach (string strListName in oListsCanDelete.Items)
                        if (string.Compare(strListName, this.RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)  //list is used
                            return new MessageEventResponse("isused", this, false); //Not allowed, list used
                    break;

                // Clears the reference when its list is deleted, so the question keeps no dangling
                // list name; StudyVerify then reports that a list must be specified.
                case ListsDeletedEvent oListsDeleted:
                    foreach (string strListName in oListsDeleted.Items)
                        if (string.Compare(strListName, this.RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)  //list is used
                        {
                            this.RespOptsListName = string.Empty;  //Set to empty
                            // This break leaves only the foreach; the break below then leaves the
                            // switch, and the skip list still sees the event.
                            break;
                        }
                    break;

                // A change of list type is refused whenever this question uses the list directly
                // or through its parent; no question name is checked here.
                case ParentListCanChangeEvent oCanChangeListType:
                    if (IsListUsed(oCanChangeListType.ListName))                          //Used directly or is parent used
                        return new MessageEventResponse("isused", this, false); //Not allowed, list used
                    break;
                default:
                    break;
            }
            // Skip logic gets every event only after the list checks pass; a refusal from the list
            // checks returns before the skips are asked.
            MessageEventResponse oSkipResponse = this._skipList.ProcessMessage(messageEvent, dependencies);
            if (!(oSkipResponse.Success))
                return oSkipResponse;

            // A default response means approval: both the list checks and the skips let the event
            // through.
            return new MessageEventResponse();
        }


        #endregion
        #region IClipboardXml Members

        /// <summary>
        /// Returns the same name as ClipboardXmlElementName, so callers can match elements before
        /// calling SetElement.
        /// </summary>
        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// SetElement finds children by name, so their order is free, but each child name here must
        /// match the name SetElement looks up. Booleans and integers are written through XElement's
        /// text conversion, and the call order as its enum name. The skip list and print settings
        /// add their own elements, which SetElement reads as skips and printSettings.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),

                new XElement("name", this.Name),

                new XElement("header1Text", this.Header1Text.GetElement()),
                new XElement("header2Text", this.Header2Text.GetElement()),
                new XElement("questionText", this.QuestionText.GetElement()),
                new XElement("footerText", this.FooterText.GetElement()),

                this._skipList.GetElement(),
                 this.QuestionPS.GetElement(),

                new XElement("htmlHead", this.HtmlHead),
                new XElement("callJavaScript", this.CallJavaScript),
                new XElement("javaScriptCallOrder", this.JavaScriptCallOrder),
                new XElement("javaScript", this.JavaScript),

                new XElement("errorString", this.ErrorString),
                new XElement("questionWidth", this.QuestWidth),

                new XElement("randomizeResponseOptions", this.RandomizeRespOpts),
                new XElement("responseOptionsFormat", this.RespOptFormat.GetElement()),
                new XElement("requireResponse", this.RequireResponse),
                new XElement("requireSubResponse", this.RequireSubResponse),

                new XElement("allowDecimalValues", this.AllowDecimalValues),
                new XElement("includeTotal", this.IncludeTotal),

                new XElement("errorOver", this.ErrorOver),
                new XElement("errorUnder", this.ErrorUnder),
                new XElement("numColumns", this.NumColumns),
                new XElement("inputBoxWidth", this.InputBoxWidth),
                new XElement("responseOptionsListName", this.RespOptsListName),
                new XElement("total", this.Total),
                new XElement("totalLabel", this.TotalLabel)
            );
        }

        public void SetElement(XElement xml)
        {
            // Input with another element name or clipboard version is ignored and leaves this
            // question unchanged; every listed child element must be present, or the Element
            // lookups and casts throw.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Plain strings are read through ToPCNewLine, and structured children are handed
                // to their own SetElement methods.
                this.Name = xml.Element("name").ToPCNewLine();

                // Each formatted text sits inside a named wrapper element, so the formattedText
                // element within it is what gets passed on.
                this.Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                this.Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                this.QuestionText.SetElement(xml.Element("questionText").Element("formattedText"));
                this.FooterText.SetElement(xml.Element("footerText").Element("formattedText"));

                this._skipList.SetElement(xml.Element("skips"));
                this.QuestionPS.SetElement(xml.Element("printSettings"));

                this.HtmlHead = xml.Element("htmlHead").ToPCNewLine();
                // The explicit XElement casts parse the text written by GetElement and throw on a
                // missing element or unparseable text.
                this.CallJavaScript = (bool)xml.Element("callJavaScript");
                // Parsing ignores case, so the enum name written by GetElement reads back whatever
                // its casing.
                this.JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
                this.JavaScript = xml.Element("javaScript").ToPCNewLine();

                this.ErrorString = xml.Element("errorString").ToPCNewLine();
                this.QuestWidth = xml.Element("questionWidth").ToPCNewLine();

                this.RandomizeRespOpts = (bool)xml.Element("randomizeResponseOptions");
                this.RespOptFormat.SetElement(xml.Element("responseOptionsFormat").Element("formattedText"));
                this.RequireResponse = (bool)xml.Element("requireResponse");
                this.RequireSubResponse = (bool)xml.Element("requireSubResponse");

                this.AllowDecimalValues = (bool)xml.Element("allowDecimalValues");
                this.IncludeTotal = (bool)xml.Element("includeTotal");

                this.ErrorOver = xml.Element("errorOver").ToPCNewLine();
                this.ErrorUnder = xml.Element("errorUnder").ToPCNewLine();
                // The int cast throws when numColumns does not parse as an integer.
                this.NumColumns = (int)xml.Element("numColumns");
                this.InputBoxWidth = xml.Element("inputBoxWidth").ToPCNewLine();
                this.RespOptsListName = xml.Element("responseOptionsListName").ToPCNewLine();
                this.Total = xml.Element("total").ToPCNewLine();
                this.TotalLabel = xml.Element("totalLabel").ToPCNewLine();
            }
        }
        #endregion
        #region IPrintSurvey Member

        /// <summary>
        /// Yields exactly one check node for the question, taken from its print settings and named
        /// after it; SetTreeViewNodes takes that node back.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            CheckTreeViewNode oQuestionNode = this.QuestionPS.GetCheckTreeViewNode();
            oQuestionNode.Name = this.Name;
            yield return oQuestionNode;

        }

        /// <summary>
        /// The first node in the shared list belongs to this question and is removed, so the caller
        /// can pass the rest on to the next item in the order GetTreeViewNodes gave them. Returns
        /// what applying that node to the print settings returns.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool blnNodeChecked = false;
            CheckTreeViewNode oQuestionNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            if (this.QuestionPS.SetCheckTreeViewNode(oQuestionNode))
                blnNodeChecked = true;

            return blnNodeChecked;
        }

        /// <summary>
        /// Nothing is printed when the question is unchecked in its print settings and bForce is
        /// false. Most optional sections need their key in dictSettings, and text sections also
        /// need text that is not empty.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            if (!this.QuestionPS.Checked && !(bForce))
                return;

            oFile.Header3("Question Name: " + this.Name);

            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ConstantSum.ToDescription());

            // Total and the allowances are printed as script, and only when not empty; with the
            // defaults this prints Total 100, Allowed Below 0 and Allowed Above 0.
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                //Required
                oFile.Label2("Required");
                oFile.WriteLine(this.RequireResponse ? "YES" : "NO");
                oFile.Label2("Require Response to All");
                oFile.WriteLine(this.RequireSubResponse ? "YES" : "NO");

                if (this.Total != "")
                {
                    oFile.Label2("Total");
                    oFile.BRASATECScript(this.Total);
                    oFile.WriteLine();
                }

                if (this.ErrorUnder != "")
                {
                    oFile.Label2("Allowed Below");
                    oFile.BRASATECScript(this.ErrorUnder);
                    oFile.WriteLine();
                }

                if (this.ErrorOver != "")
                {
                    oFile.Label2("Allowed Above");
                    oFile.BRASATECScript(this.ErrorOver);
                    oFile.WriteLine();
                }
            }

            // The total label prints whenever it is not empty, even with IncludeTotal off and
            // without the details key.
            if (this.TotalLabel != "")
            {
                oFile.Label2("Total Label");
                oFile.WriteLine(this.TotalLabel);
            }
            oFile.ShortSeparator();

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                this._skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);

            // With the header-labels key each text gets a heading; without it, a blank line
            // separates the texts instead.
            bool isLabeled = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
            if (this.Header1Text.Text != "")
            {
                if (isLabeled)
                    oFile.Label1("Header 1");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.Header1Text.Text);
            }

            if (this.Header2Text.Text != "")
            {
                if (isLabeled)
                    oFile.Label1("Header 2");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.Header2Text.Text);
            }
            if (this.QuestionText.Text != "")
            {
                if (isLabeled)
                    oFile.Label1("Question");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.QuestionText.Text);
            }

            oFile.Label1("Response Options");
            
            // The list lookup here is case-sensitive, unlike the case-insensitive checks in
            // ProcessMessage.
            var oList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RespOptsListName);
            // A name that matches no list prints Undefined in error style in place of the options.
            if (oList == null)
            {
                oFile.ErrorText("Undefined");
                oFile.WriteLine("");
            }
            else
            {
                // The list prints itself with true passed as bForce, using the same dependencies
                // and settings table.
                IPrintSurvey oPrintSurvey = (IPrintSurvey)oList;
                // The randomized and question-view flags are added only around the list print and
                // removed right after, so the shared settings table is the same for later
                // questions; Hashtable.Add throws if a key is already there.
                if (this.RandomizeRespOpts)
                    dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);


                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                oPrintSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
                dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                if (this.RandomizeRespOpts)
                    dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
            }


            if (this.FooterText.Text != "")
            {
                if (isLabeled)
                    oFile.Label1("Footer");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(this.FooterText.Text);
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                this._skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT))
            {
                if (this.ErrorString != "")
                {
                    oFile.Label1("Error Text");
                    oFile.WriteLine(this.ErrorString);
                }
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG))
            {
                if (this.HtmlHead != "")
                {
                    oFile.Label1("HTML <head> Tag");
                    oFile.WriteLine(this.HtmlHead);
                }
            }


            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION))
            {
                if (this.CallJavaScript && this.JavaScript != "")
                {
                    oFile.Label1("JavaScript Verification");
                    oFile.Label2("Call Order");
                    // Only BEFORE and AFTER write a call order; any other value leaves nothing
                    // after the Call Order label.
                    switch (this.JavaScriptCallOrder)
                    {
                        case JavaScriptVerificationCallOrder.BEFORE:
                            oFile.WriteLine("Before other verification");
                            break;

                        case JavaScriptVerificationCallOrder.AFTER:
                            oFile.WriteLine("After other verification");
                            break;
                    }
                    oFile.WriteLine("");
                    oFile.WriteLine(this.JavaScript);
                }
            }
        }

        #endregion
        #region IPersistProjectData Members

        /// <summary>
        /// The version line decides which local reader runs. Each reader reads its version's fields
        /// in order from the same reader and fills the properties it knows; any other properties
        /// keep their current values.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int intFileVersion = reader.ReadLineInt32();

            // Older file versions are converted in memory; if the reader declines conversion the
            // load is abandoned with ProjectConversionCanceledException before any field is
            // changed.
            if (intFileVersion < CurrentFileVersion)
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();

            switch (intFileVersion)
            {
                case 3:
                    LoadVersion3();
                    break;
                case 2:
                    LoadVersion2();
                    break;

                case 1:
                    LoadVersion1();
                    break;

                default:
                    // Values above 3 or below 1 end here with the reader's line; values below 1
                    // have already been through ShouldConvert.
                    throw new InvalidFileVersionException(reader.Line);

            }

            // Fields are read in exactly the order Save writes them; any change to Save must be
            // mirrored here, and a new layout needs a new CurrentFileVersion and a new case.
            void LoadVersion3()
            {
                this.AllowDecimalValues = reader.ReadLineBoolean();
                this.CallJavaScript = reader.ReadLineBoolean();

                this.IncludeTotal = reader.ReadLineBoolean();
                this.RandomizeRespOpts = reader.ReadLineBoolean();
                this.RequireResponse = reader.ReadLineBoolean();
                this.RequireSubResponse = reader.ReadLineBoolean();


                // ErrorOver, ErrorUnder, InputBoxWidth, HtmlHead, JavaScript, Total and TotalLabel
                // are text blocks, while ErrorString, Name, RespOptsListName and QuestWidth are
                // single lines. Reading a field the wrong way shifts every later field.
                this.ErrorOver = reader.ReadTextBlock();
                this.ErrorUnder = reader.ReadTextBlock();
                // The call order is stored as its integer value, matching the cast in Save.
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();

                this.NumColumns = reader.ReadLineInt32();

                this.InputBoxWidth = reader.ReadTextBlock();


                // Child objects read their own sections in the order Save writes them: footer,
                // header 1, header 2, question, then skips.
                this.FooterText.Load(reader, projectConversion, dependencies);
                this.Header1Text.Load(reader, projectConversion, dependencies);
                this.Header2Text.Load(reader, projectConversion, dependencies);
                this.QuestionText.Load(reader, projectConversion, dependencies);
                this._skipList.Load(reader, projectConversion, dependencies);

                this.ErrorString = reader.ReadLine();
                this.HtmlHead = reader.ReadTextBlock();

                this.JavaScript = reader.ReadTextBlock();

                this.Name = reader.ReadLine();

                this.RespOptsListName = reader.ReadLine();

                this.Total = reader.ReadTextBlock();

                this.TotalLabel = reader.ReadTextBlock();


                this.QuestionPS.Load(reader, projectConversion, dependencies);


                this.QuestWidth = reader.ReadLine();
                this.RespOptFormat.Load(reader, projectConversion, dependencies);

            }
            // Version 2 matches version 3 up to the print settings and has no question width or
            // option format, which keep their constructor defaults of "" and an empty
            // FormattedText.
            void LoadVersion2()
            {

                this.AllowDecimalValues = reader.ReadLineBoolean();
                this.CallJavaScript = reader.ReadLineBoolean();

                this.IncludeTotal = reader.ReadLineBoolean();
                this.RandomizeRespOpts = reader.ReadLineBoolean();
                this.RequireResponse = reader.ReadLineBoolean();
                this.RequireSubResponse = reader.ReadLineBoolean();


                this.ErrorOver = reader.ReadTextBlock();
                this.ErrorUnder = reader.ReadTextBlock();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();

                this.NumColumns = reader.ReadLineInt32();

                this.InputBoxWidth = reader.ReadTextBlock();


                this.FooterText.Load(reader, projectConversion, dependencies);
                this.Header1Text.Load(reader, projectConversion, dependencies);
                this.Header2Text.Load(reader, projectConversion, dependencies);
                this.QuestionText.Load(reader, projectConversion, dependencies);
                this._skipList.Load(reader, projectConversion, dependencies);

                this.ErrorString = reader.ReadLine();
                this.HtmlHead = reader.ReadTextBlock();

                this.JavaScript = reader.ReadTextBlock();

                this.Name = reader.ReadLine();

                this.RespOptsListName = reader.ReadLine();

                this.Total = reader.ReadTextBlock();

                this.TotalLabel = reader.ReadTextBlock();


                this.QuestionPS.Load(reader, projectConversion, dependencies);

            }

            // Version 1 stores ErrorOver, ErrorUnder and Total as single lines rather than text
            // blocks, and has two integer widths where later versions store InputBoxWidth.
            void LoadVersion1()
            {
                // These two widths exist only in version 1 files and serve only to derive
                // InputBoxWidth below.
                int intWpColWidth;
                int intValueWidth;

                this.AllowDecimalValues = reader.ReadLineBoolean();
                this.CallJavaScript = reader.ReadLineBoolean();

                this.IncludeTotal = reader.ReadLineBoolean();
                this.RandomizeRespOpts = reader.ReadLineBoolean();
                this.RequireResponse = reader.ReadLineBoolean();
                this.RequireSubResponse = reader.ReadLineBoolean();


                this.ErrorOver = reader.ReadLine();
                this.ErrorUnder = reader.ReadLine();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();

                this.NumColumns = reader.ReadLineInt32();
                intWpColWidth = reader.ReadLineInt32();
                intValueWidth = reader.ReadLineInt32();

                this.FooterText.Load(reader, projectConversion, dependencies);
                this.Header1Text.Load(reader, projectConversion, dependencies);
                this.Header2Text.Load(reader, projectConversion, dependencies);
                this.QuestionText.Load(reader, projectConversion, dependencies);
                this._skipList.Load(reader, projectConversion, dependencies);


                this.ErrorString = reader.ReadLine();
                this.HtmlHead = reader.ReadTextBlock();

                this.JavaScript = reader.ReadTextBlock();

                this.Name = reader.ReadLine();

                this.RespOptsListName = reader.ReadLine();

                this.Total = reader.ReadLine();

                this.TotalLabel = reader.ReadTextBlock();


                //file only had these, need the new ones
                if (!Total.IsDouble())
                {
                    // A script Total gets its width from the stored sizes: value width 5 and
                    // column width 2 give "8" with decimals, or "5" without. A numeric Total
                    // leaves the width blank, so GetQstObject derives it from the total.
                    if (this.AllowDecimalValues)
                        InputBoxWidth = (intValueWidth + intWpColWidth + 1).ToString();
                    else
                        InputBoxWidth = intValueWidth.ToString();
                }
                else
                    InputBoxWidth = "";

                // A non-numeric Total from a version 1 file was raw script text, so it is wrapped
                // with TagScript to match the tagged form that later versions store and verify.
                if (!Total.IsDouble())
                    Total = ScriptMethods.TagScript(Total);
            }
        }

        /// <summary>
        /// The write order is the file format read back by LoadVersion3; the version number must
        /// come first because Load switches on it.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version is written as text so that Load's ReadLineInt32 can read it back.
            writer.WriteLine(CurrentFileVersion.ToString());

            writer.WriteLine(this.AllowDecimalValues);
            writer.WriteLine(this.CallJavaScript);

            writer.WriteLine(this.IncludeTotal);
            writer.WriteLine(this.RandomizeRespOpts);
            writer.WriteLine(this.RequireResponse);
            writer.WriteLine(this.RequireSubResponse);

            writer.WriteTextBlock(this.ErrorOver);
            writer.WriteTextBlock(this.ErrorUnder);
            // The enum is stored as its integer value, so renumbering
            // JavaScriptVerificationCallOrder would change how existing files load.
            writer.WriteLine(((int)JavaScriptCallOrder).ToString());

            writer.WriteLine(this.NumColumns.ToString());

            writer.WriteTextBlock(this.InputBoxWidth);

            this.FooterText.Save(writer, dependencies);
            this.Header1Text.Save(writer, dependencies);
            this.Header2Text.Save(writer, dependencies);
            this.QuestionText.Save(writer, dependencies);
            this._skipList.Save(writer, dependencies);


            // WriteLine here pairs with ReadLine in every reader, and WriteTextBlock with
            // ReadTextBlock.
            writer.WriteLine(this.ErrorString);
            writer.WriteTextBlock(this.HtmlHead);

            writer.WriteTextBlock(this.JavaScript);

            writer.WriteLine(this.Name);

            writer.WriteLine(this.RespOptsListName);
            writer.WriteTextBlock(this.Total);
            writer.WriteTextBlock(this.TotalLabel);

            // Version 3 alone has the question width and option format, and version 1 also has no
            // print settings.
            this.QuestionPS.Save(writer, dependencies);

            writer.WriteLine(this.QuestWidth);
            this.RespOptFormat.Save(writer, dependencies);
        }

        #endregion
        #region IStudyNode Members

        /// <summary>
        /// Skips are enumerated from the field, without the Name stamping that the Skips getter
        /// does.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (IStudyNode oSkip in this._skipList)
            {
                yield return oSkip;
            }

        }

        /// <summary>
        /// The visitor is given only this question; GetStudyNodeChildren supplies the skips
        /// separately.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode Members
        /// <summary>
        /// Preview has no respondent data, so a piped or scripted Total falls back to 100, and
        /// JavaScript, error text and skips are turned off so the page shows without them.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorString = "";
            if (!this.Total.IsDouble())
                this.Total = "100"; //Reset as this may be Piped or Randomized

            this.CallJavaScript = false;

            // This goes through the Skips getter, so the skips are stamped with Name and then
            // emptied.
            this.Skips.Clear();
        }
        #endregion
        #region IQuestion Members

        public QuestionType QuestionType
        {
            get { return QuestionType.ConstantSum; }
            // The type is fixed; any attempt to set it throws NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public bool IsClipboardable
        {
            get { return true; }
        }

        /// <summary>
        /// Name is the base of every variable and export name, such as Name_1 and Name_1_other, and
        /// list events compare it with question names ignoring case.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Reading Skips first stamps the question's current name on every skip, so a renamed
        /// question yields skips with the right source.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                this._skipList.SetSkipsFrom(Name);
                return this._skipList;
            }
            // Setting replaces the list without stamping it; the next read through the getter does
            // the stamping.
            set { _skipList = value; }
        }

        /// <summary>
        /// One data field per parent list item plus one more for each other-specify item, e.g. 5
        /// items with 1 other-specify give 6; no parent list gives 0.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(this.RespOptsListName);
            int count = 0;
            if (parentList != null)
            {
                count = parentList.Count;
                count += parentList.OtherSpecifyIndexes.Count();
            }

            return count;
        }

        /// <summary>
        /// Gives the question name, then name_1..name_n in list order, each other-specify item
        /// followed by name_i_other; nothing is returned when there is no parent list.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(this.RespOptsListName);
            if (parentList != null)
            {
                yield return Name;
                for (int i = 0; i < parentList.Count; i++)
                {
                    yield return string.Format("{0}_{1}", Name, (i + 1));
                    if (parentList[i].IsRespondentSpecify)
                        yield return string.Format("{0}_{1}_other", Name, (i + 1));
                }
            }
        }

        /// <summary>
        /// The question name is declared as a constsum variable even when there is no parent list;
        /// item variables follow only when a parent list exists. For example, Q1 over three items,
        /// with item 2 as other-specify, declares Q1, Q1_1, Q1_2, Q1_2_other and Q1_3.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.constsum, new CalvaVelType[] { });
            var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(this.RespOptsListName);
            if (parentList != null)
            {
                for (int i = 0; i < parentList.Count; i++)
                {
                    symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, (i + 1)), CalvaVelType.number, new[] { CalvaVelType.texttype });
                    if (parentList[i].IsRespondentSpecify)
                        symbolTable.AddVariableDeclaration(string.Format("{0}_{1}_other", Name, (i + 1)), CalvaVelType.text, new[] { CalvaVelType.other });
                }
            }
        }

        /// <summary>
        /// Declares one numeric upload field per parent list item, with a text field after each
        /// other-specify item; names use the 1-based item position plus the loop suffix, e.g. Q1_3
        /// and Q1_3_other.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, string strLoopSuffix = "")
        {
            var oPList = lighthouseProject.ListManager.GetParentListByNameOrDefault(this.RespOptsListName);
            if (oPList != null)
            {
                //Consum question, would have all integers unless decimal is allowed then all integers or text
                string strModifier = this.QuestionType.ToDescription();
                if (this.RequireSubResponse)
                    strModifier += Environment.NewLine + "Each Item Required";
                else if (this.RequireResponse)
                    strModifier += Environment.NewLine + "Required";

                // One verifier is shared by all plain items, and UploadType below follows
                // AllowDecimalValues as double or int.
                ConstSumVerifier oVerifier = new ConstSumVerifier()
                {
                    FieldType = strModifier,
                    Decimal = this.AllowDecimalValues,
                    Total = this.Total
                };

                // Other-specify items get their own verifier copy with the extra label, so the
                // shared verifier of the other items keeps its label.
                for (int intItemIndex = 0; intItemIndex < oPList.Count; intItemIndex++)
                {
                    // Stays null for plain items, so the ?? below falls back to the shared
                    // verifier.
                    ConstSumVerifier oTempVerifier = null;

                    if (oPList[intItemIndex].IsRespondentSpecify)
                    {
                        oTempVerifier = (ConstSumVerifier)oVerifier.Clone();
                        oTempVerifier.FieldType += Environment.NewLine + "Other Specify";
                    }

                    // Upload names use the 1-based position as it stands, so item index 2 with
                    // suffix _L1 is Q1_3_L1; the export name can differ after recoding.
                    UploadSymbol oSymbol = new UploadSymbol()
                    {
                        SymbolUse = enumType,
                        Name = this.Name + "_" + (intItemIndex + 1).ToString() + strLoopSuffix,
                        UploadType = this.AllowDecimalValues ? "double" : "int",
                        Verifier = oTempVerifier ?? oVerifier,
                        IsGeneratable = true, //Assume all are generateable
                        Owner = this,
                    };
                    // progress may be null; each report carries 0.0 and the symbol name.
                    progress?.Report(new(0.0, $"Loading upload symbol {oSymbol.Name}"));

                    // Name, index, list and suffix are passed in as arguments and read back in the
                    // delegate, so export does not rest on the loop variables.
                    oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, intItemIndex, oPList, strLoopSuffix };
                    // The delegate reads its inputs back from oValues but still captures this and
                    // lighthouseProject, so a Name changed before export changes the exported
                    // name.
                    oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string valueName = (string)oValues[0];
                        int itemIndex = (int)oValues[1];
                        var oPList = (PredefinedList)oValues[2];
                        string strLoopSuffix = (string)oValues[3];

                        ExportSymbol oESymbol = new ExportSymbol();
                        int recodeValue = itemIndex + 1;
                        // With a recode map the exported number and loop suffix come from the map,
                        // otherwise the 1-based position is used, e.g. item index 2 exports as _3.
                        if (oRecodeMap != null)
                        {
                            recodeValue = oRecodeMap.GetRecodeValue(oPList, this.Name, itemIndex).RecodeValue;
                            strLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, this.Name, strLoopSuffix);
                        }
                        oESymbol.Name = this.Name + "_" + recodeValue + strLoopSuffix;
                        oESymbol.ExportType = ExportFieldType.Numeric;
                        // Decimal answers export with 15 decimal places and width 25 in
                        // fixed-width files or 16 otherwise; integer answers take width 9 only in
                        // fixed-width files.
                        if (this.AllowDecimalValues)
                            oESymbol.NumDecimalPlaces = 15;
                        if (oJob.FixedWidths)
                        {
                            if (this.AllowDecimalValues)
                                oESymbol.Width = 25;
                            else
                                oESymbol.Width = 9;
                        }
                        else if (this.AllowDecimalValues)
                            oESymbol.Width = 16;

                        // The label is built from the export name after recoding and from the item
                        // at the original index.
                        oESymbol.VariableLabel = GetExportLabel(oJob, oPList[itemIndex], oESymbol.Name);
                        oESymbol.DataTags.Add(valueName);
                        return new[] { oESymbol }.ToList();
                    };
                    oSymbolTable.Add(oSymbol);

                    //Check for other specify
                    if (oPList[intItemIndex].IsRespondentSpecify)
                    {
                        // The other-specify text gets its own text symbol right after its item,
                        // with an OtherSpecifyVerifier built from the same modifier plus Other
                        // Specify.
                        UploadSymbol oSymbolOther = new UploadSymbol()
                        {
                            SymbolUse = enumType,
                            Name = this.Name + "_" + (intItemIndex + 1).ToString() + "_other" + strLoopSuffix,
                            UploadType = "text",
                            Verifier = new OtherSpecifyVerifier(strModifier + Environment.NewLine + "Other Specify", oPList[intItemIndex]),
                            IsGeneratable = true, //Assume all are generateable
                            Owner = this,
                        };
                        oSymbolOther.ToExportSymbolArgs = new object[] { oSymbolOther.Name, intItemIndex, oPList, strLoopSuffix };
                        oSymbolOther.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            string valueName = (string)oValues[0];
                            int itemIndex = (int)oValues[1];
                            var oPList = (PredefinedList)oValues[2];
                            string strLoopSuffix = (string)oValues[3];

                            ExportSymbol oESymbol = new ExportSymbol();
                            int recodeValue = itemIndex + 1;
                            // Recoding works the same way as for the numeric field, so an item's
                            // number and text fields share one number and suffix.
                            if (oRecodeMap != null)
                            {
                                recodeValue = oRecodeMap.GetRecodeValue(oPList, this.Name, itemIndex).RecodeValue;
                                strLoopSuffix = oRecodeMap.RecodeLoopSuffix(lighthouseProject, this.Name, strLoopSuffix);
                            }

                            oESymbol.Name = this.Name + "_" + recodeValue + "_other" + strLoopSuffix;

                            // Exported as a string; a width is set only for fixed-width files.
                            oESymbol.ExportType = ExportFieldType.String;

                            // Fixed-width files size the other-specify text field to that item's
                            // maximum character count.
                            if (oJob.FixedWidths)
                                oESymbol.Width = oPList[itemIndex].RespondentSpecifyMaxChars;

                            oESymbol.VariableLabel = GetExportLabel(oJob, oPList[itemIndex], oESymbol.Name);

                            oESymbol.DataTags.Add(valueName);

                            return new[] { oESymbol }.ToList();

                        };
                        oSymbolTable.Add(oSymbolOther);
                    }
                }
            }
        }

        /// <summary>
        /// The label starts with the export name and appends each chosen text source in header1,
        /// header2, question, item order, each followed by a space.
        /// </summary>
        string GetExportLabel(ICreateExportSymbols oJob, ListItem oPListItem, string strExportName)
        {
            // For example, with the Header1 and Question sources and texts Intro and Share, the
            // label is "Q1_3 - Intro Share ", ending in a space.
            var strText = strExportName + " - ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                strText += this.Header1Text.Text + " ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                strText += this.Header2Text.Text + " ";

            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Question))
                strText += this.QuestionText.Text + " ";

            // Item text needs a non-null item, and the finished label is stripped of HTML only
            // when the job asks for it.
            if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional) && oPListItem is not null)
                strText += oPListItem.GetInternalLabelOrDisplayText() + " ";

            if (oJob.StripHtmlFromLabels)
                strText = strText.StripHtml(true);

            return strText;

        }

        /// <summary>
        /// Adds nothing to either collection.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
            //Unmanaged name collections needed for verification

        }

        /// <summary>
        /// Renames nothing.
        /// </summary>
        public void RenameAdditionalNames(System.Collections.Hashtable oNames)
        {
        }

        /// <summary>
        /// Results are added to errorQueryResults as they are found; blnNoErrors only decides
        /// whether the column check can run.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
        {
            string strOriginHeader = "Question '" + this.Name + "' - ";
            bool blnNoErrors = true;

            // Each text is checked as script, with an origin prefix naming the question and field,
            // such as "Question 'Q1' - Header 1 - ".
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, strOriginHeader + "Header 1 - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, strOriginHeader + "Header 2 - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, strOriginHeader + "Question Text - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, strOriginHeader + "Footer - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, strOriginHeader + "Error Text - ", true));

            // The total label is checked only when the total row is shown.
            if (this.IncludeTotal)
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.TotalLabel, strOriginHeader + "Total Label - ", true));

            // The list must exist by exact name and have a parent list; when the parent lookup
            // fails no message is added here, but the column check is skipped.
            PredefinedList oPList = null;
            var listManager = lighthouseProject.ListManager;
            // The list is found by exact name with ==, while ProcessMessage matches list names
            // ignoring case.
            var listName = listManager.FirstOrDefault(x => x.Name == this.RespOptsListName);
            if (listName != null)
            {
                oPList = listManager.GetParentListByNameOrDefault(listName.Name);
                if (oPList == null)
                    blnNoErrors = false; //Q failure
            }
            else
            {
                blnNoErrors = false; //Q failure
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strOriginHeader + "A list must be specified."));
            }

            // The column check needs a resolved parent list, which blnNoErrors guarantees.
            if (blnNoErrors)
                if (this.NumColumns > oPList.Count)
                {
                    // For example, 4 columns over a parent list of 3 items is reported, while 3
                    // columns passes.
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strOriginHeader + "Settings - The number of columns must be less than or equal to the number of items in the list (or parent list)."));
                }

            // Total and both allowances are verified as numeric expressions, so scripted values
            // must yield numbers; these checks run even when the list checks failed.
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.Total, strOriginHeader + "Total - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.ErrorOver, strOriginHeader + "Amount over the Total value allowable - ", true));

            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.ErrorUnder, strOriginHeader + "Amount below the Total value allowable - ", true));

            // A blank input width is allowed and derived in GetQstObject, so only a given value is
            // checked.
            if (InputBoxWidth.Trim() != "")
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(this.InputBoxWidth, strOriginHeader + "Input Box Width - ", true));


            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, strOriginHeader + "HTML <head> Tag - ", true));

            // JavaScript is checked only when it is turned on.
            if (this.CallJavaScript)
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, strOriginHeader + "JavaScript - ", true));

            // Skips are stamped with the current name before they are checked, as the Skips getter
            // does.
            _skipList.SetSkipsFrom(Name);
            this._skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, strOriginHeader);
        }


        #endregion
        #region IQuestLang Members

        /// <summary>
        /// A constant-sum question always produces a survey entry.
        /// </summary>
        public bool HasQstObject
        {
            get { return true; }
        }

        /// <summary>
        /// Written into the page list entry; Save, Load and Clone do not carry it, so a new or
        /// cloned question has 0.
        /// </summary>
        public int QstOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Builds the ConstantSum dictionary for the survey. Script-bearing values pass through the
        /// script converters with the project's authoring symbol table and configuration. Optional
        /// keys are added only when their setting is on or their text is not blank, and the four
        /// texts come last.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            var strInputBoxWidth = "";

            // min comes from ErrorUnder and max from ErrorOver, and list_name is the stored name
            // rather than the resolved parent.
            QstItemDictionary cs_entry = new QstItemDictionary("ConstantSum", true)
            {
                {"list_name", new QstString(this.RespOptsListName)},
                {"cols", new QstInteger(this.NumColumns)},
                {"min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(ErrorUnder, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration))},
                {"max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(ErrorOver, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration))},
                {"consum", new QstString(ScriptMethods.ScriptToEmbeddedPerl(Total, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration))},

            };

            //input width
            if (InputBoxWidth.Trim() == "")
            {
                // A blank input width is derived from a literal numeric Total; when Total is a
                // script expression its length says nothing, so fixed widths of 6 with decimals or
                // 3 without are used.
                if (Total.IsDouble())
                {
                    // Without decimals the width is the whole text length of Total, so a literal
                    // "100.5" gives 5.
                    if (this.AllowDecimalValues)
                    {
                        // With decimals allowed, width is the integer digits plus three, so
                        // "100.5" gives IndexOf('.') = 3, index 4, width 3 + 3 = 6, and "100" with
                        // no point gives 3 + 3 = 6; without decimals "100" gives width 3.
                        int decimalSeparatorIndex = Total.IndexOf('.') + 1;
                        if (decimalSeparatorIndex > 0)
                            strInputBoxWidth = ((decimalSeparatorIndex - 1) + 3).ToString();
                        else
                            strInputBoxWidth = (Total.Length + 3).ToString();
                    }
                    else
                        strInputBoxWidth = (Total.Length).ToString();
                }
                else if (this.AllowDecimalValues)
                    strInputBoxWidth = "6";
                else
                    strInputBoxWidth = "3";
            }
            else
                strInputBoxWidth = InputBoxWidth;

            // A given or derived width is converted like the other script values.
            cs_entry.Add("input_width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(strInputBoxWidth, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // question width
            if (this.QuestWidth != "")
                cs_entry.Add("quest_width", new QstString(this.QuestWidth));


            //javascript
            if (CallJavaScript)
            {
                // JavaScript goes into a nested Jscript entry under js_custom, holding the call
                // order's description and the converted code.
                QstItemDictionary jscript_entry = new QstItemDictionary("Jscript", true)
                {
                    {"call_order", new QstString(JavaScriptCallOrder.ToDescription())},
                    {"code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration))}
                };
                cs_entry.Add("js_custom", jscript_entry);
            }

            //html head
            if (HtmlHead.Trim() != "")
                cs_entry.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            //Randomized resp opts
            if (this.RandomizeRespOpts)
            {
                // Option randomizing is written only for predefined lists; a missing list writes
                // none.
                var oList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RespOptsListName);
                if (oList?.ListType == QListType.Predefined)
                    cs_entry.Add("rand_resp_opts", new QstInteger(1));
            }

            //required
            if (this.RequireResponse)
                cs_entry.Add("required", new QstInteger(1));


            //Require answer to each cell
            if (this.RequireSubResponse)
                cs_entry.Add("wholereq", new QstInteger(1));

            // Allow decimal values
            if (this.AllowDecimalValues)
                cs_entry.Add("decimal", new QstInteger(1));

            // error text
            if (this.ErrorString.Trim() != "")
                cs_entry.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // total label
            if (this.IncludeTotal)
                cs_entry.Add("totals_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.TotalLabel, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));


            // The option format is added in every case, then header1, header2, body and footer are
            // formatted through the script manager.
            cs_entry.Add("options_format", RespOptFormat.GetQstObjectPostFormat());



            // labels
            cs_entry.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            cs_entry.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            cs_entry.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            cs_entry.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return cs_entry;
        }

        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // The entry is keyed through the survey's global question lookup by name, so Name must
            // be the name the web survey uses.
            var qst_entry = new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}");
            // type is the constant-sum number from ToQstType, and name repeats the name used in
            // the lookup key.
            qst_entry.Add("name", new QstString(Name));
            qst_entry.Add("type", new QstInteger(QuestionType.ConstantSum.ToQstType()));
            // The offset set through QstOffset, 0 unless a caller sets it.
            qst_entry.Add("offset", new QstOffset(QstOffset));


            // Pre-skips and post-skips come from the field without stamping Name, and each key is
            // added only when there are skips of that kind.
            var presks = this._skipList.GetSkips(SkipType.PRE_SKIP);
            if (presks.Count > 0)
            {
                qst_entry.Add("pre_skip", presks.GetQstObject(scriptManager));
            }

            var postsks = this._skipList.GetSkips(SkipType.POST_SKIP);
            if (postsks.Count > 0)
            {
                qst_entry.Add("post_skip", postsks.GetQstObject(scriptManager));
            }


            return qst_entry;
        }
        #endregion

        #region IListUserQuestion Members

        /// <summary>
        /// Returns the response list name whatever project and symbol are passed.
        /// </summary>
        public string GetListName(ILighthouseProject a, string symbol)
        {
            return this.RespOptsListName;
        }

        public IEnumerable<string> GetUsedLists()
        {
            // Yields the name even when it is empty, so callers always get one entry.
            yield return RespOptsListName;
        }

        public DataCategory Category => DataCategory.ConstantSum;

        /// <summary>
        /// This question gives no value labels; callers get null rather than an empty list.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject a, string exportName)
        {
            return null;
        }

        /// <summary>
        /// Export fields for this question come from LoadUploadSymbols; asking for one by name is
        /// not supported.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
