/*
 * Models one ranking question of a survey study: its settings for a list-based rank widget (combo,
 * numeric or one of three drag-and-drop layouts), with the texts, skips and print settings that go
 * with it. The same field set is copied by Clone, written and read as clipboard XML, saved and
 * loaded as versioned line text, printed, verified and turned into a QST item tree.
 * RespOptsListName is the link to the project's list manager, and nearly every project-facing
 * method resolves it again on each call. The private skip list is shared by message handling,
 * persistence, printing, verification and the page-list QST output. Load must read the fields in
 * exactly the order Save writes them.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using LighthouseStudio.Core.Classes.Scripting;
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
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A ranking question holds its response list by name only, never the list object, so the name
    /// has to stay in step with list renames and deletions through ProcessMessage.
    /// </summary>
    public class RankingQuestion : IQListQuestion, IDataOwner
    {
        /// <summary>
        /// Every reference-typed member is created here, and all string members start as empty text
        /// rather than null. Clone, GetElement, SetElement, Load, Save and the print and QST code
        /// all call into these members without null checks, so a new instance can be used by any of
        /// them straight away. The defaults are a drag-and-drop container widget, ranking all
        /// items, with a required response.
        /// </summary>
        public RankingQuestion()
        {
            CallJavaScript = false;
            RandomizeRespOpts = false;
            // RankAllItems drives the combo and numeric types, and DragAndDropRankAllItems drives
            // the three drag types. IsDragAndDropRankType picks which one a method reads, so both
            // can hold different values at the same time.
            RankAllItems = true;
            RequireResponse = true;
            JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
            // The default must be one of the three values IsDragAndDropRankType accepts, so a
            // fresh question uses the drag-and-drop settings below rather than the min/max pair.
            RankType = RankingQuestionInputType.DRAG_AND_DROP_CONTAINER;
            NumColumns = 1;
            // The min and max are kept as text, not numbers, because StudyVerify passes them to
            // VerifyNumericExpression and GetQstObject passes them to ScriptToEmbeddedPerl. They
            // can hold a script expression as well as a literal such as "1" or "5".
            MinRankNumItems = "1";
            MaxRankNumItems = "5";

            // The offset is not set anywhere else in this class and Clone does not copy it;
            // GetQstObjectForPageListSection writes it as the "offset" entry.
            QstOffset = 0;

            //initialize other elements
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            QuestionText = new FormattedText("");
            // The skip list is created directly on the field; the Skips getter would also stamp
            // the current Name, which is still null at this point.
            _skipList = new SkipList();
            QuestionPS = new PrintSettings();
            RespOptFormat = new FormattedText("");

            ComboDefaultText = "";
            ErrorString = "";
            HtmlHead = "";
            JavaScript = "";
            Name = "";
            QuestWidth = "";
            RespOptsListName = "";

            // A fresh question lets the first click rank every item and asks for all items to be
            // ranked; both flags matter only for drag-and-drop types.
            DragAndDropOneClickRank = true;
            DragAndDropRankAllItems = true;
            // An empty partial count is not a number, so GetCiWVariableCount and StudyVerify skip
            // their numeric checks for it until a value is set.
            DragAndDropRankPartialItemsCount = "";
            // The three labels get visible default text through the Text setter after
            // construction; Clone, SetElement and Load overwrite them later.
            DragAndDropLeftSideLabel = new FormattedText("") { Text = "Items to Rank" };
            DragAndDropRightSideTopLabel = new FormattedText("") { Text = "Most Preferred" };
            DragAndDropRightSideBottomLabel = new FormattedText("") { Text = "Least Preferred" };
            DragAndDropUnrankedOpacity = "";
            DragAndDropResponseOptionHeight = "";
            DragAndDropResponseOptionWidth = "";
            // DEFAULT is the value GetQstObject treats as "send no justification".
            DragAndDropResponseOptionJustification = ElementAlignment.DEFAULT;
            DragAndDropResponseOptionPadding = "";
            DragAndDropDisplayRankNumber = true;
            DragAndDropRankNumberBackgroundColor = "";
            DragAndDropRankNumberBorderWidth = "";
            DragAndDropRankNumberBorderColor = "";
            DragAndDropRankNumberTextColor = "";
            DragAndDropDisplayItemBackgroundBorder = false;
            DragAndDropItemBackgroundColor = "";
            DragAndDropItemBorderColor = "";
            DragAndDropItemBorderWidth = "";
            DragAndDropDisplayLeftContainerBackgroundBorder = false;
            DragAndDropLeftContainerBackgroundColor = "";
            DragAndDropLeftContainerBorderColor = "";
            DragAndDropLeftContainerBorderWidth = "";
            // Only the right container shows its background and border by default; GetQstObject
            // adds "hide_container" for the left one until this changes.
            DragAndDropDisplayRightContainerBackgroundBorder = true;
            DragAndDropRightContainerBackgroundColor = "";
            DragAndDropRightContainerBorderColor = "";
            DragAndDropRightContainerBorderWidth = "";
            DragAndDropContainerWidth = "";
        }

        /// <summary>Determines whether the custom JavaScript verification is used.</summary>
        public bool CallJavaScript { get; set; }

        /// <summary>Default dropdown listbox text</summary>
        public string ComboDefaultText { get; set; }

        /// <summary>Defines which element to use if an error is encountered while verifying the respondents answers. If no error element is defined, this field will be ignored.</summary>
        public string ErrorString { get; set; }

        /// <summary>Formatted text displayed under the response options.</summary>
        public FormattedText FooterText { get; set; }

        /// <summary>Formatted text displayed above the question.</summary>
        public FormattedText Header1Text { get; set; }

        /// <summary>Formatted text displayed above header 1 or question.</summary>
        public FormattedText Header2Text { get; set; }

        /// <summary>HTML that gets inserted into the <head></head> section of the HTML file when this question is used</summary>
        public string HtmlHead { get; set; }

        /// <summary>BRASATECScript text to execute and if needed to use in validating the respondents answers.</summary>
        public string JavaScript { get; set; }

        /// <summary>The order to execute the JavaScript: Before or after other verification.</summary>
        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }

        /// <summary>Number of columns used to display the items.</summary>
        public int NumColumns { get; set; }

        /// <summary>The min number of items to rank.</summary>
        public string MinRankNumItems { get; set; }

        /// <summary>The max number of items to rank.</summary>
        public string MaxRankNumItems { get; set; }

        /// <summary>Print settings used to control whether the question is printed out and which components of the question to print.</summary>
        public PrintSettings QuestionPS { get; set; }

        /// <summary>Has formatted text properties about the question text as well as the Values for the text</summary>
        public FormattedText QuestionText { get; set; }

        /// <summary>Defines the width of <table> element when the question is presented to the respondent. It also defines the width of the outer cell of every question. If no width is set, the width display size will be set automatically set between 1 to 100 percent.</summary>
        public string QuestWidth { get; set; }

        /// <summary>Specifies whether to show the response options in a random order. If randomization is needed on the question-level, this setting or the List Randomized print output is used. </summary>
        public bool RandomizeRespOpts { get; set; }

        /// <summary>Used to specify whether respondent is forced to rank all the items listed in the question list.</summary>
        public bool RankAllItems { get; set; }

        /// <summary>Used to specify the type of rank array to use.</summary>
        public RankingQuestionInputType RankType { get; set; }

        /// <summary>Determines whether respondent is required to answer with the response widget or not.</summary>
        public bool RequireResponse { get; set; }

        /// <summary>Question-level formatting of each response option. This field is ignored if a custom list is arranged in a numeric or a combobox array.</summary>
        public FormattedText RespOptFormat { get; set; }

        /// <summary>Determines the name of the response list that contains all the response options.</summary>
        public string RespOptsListName { get; set; }

        //drag and drop attributes
        /// <summary>Used to specify whether the respondent must rank all the items in a drag and drop question.</summary>
        public bool DragAndDropRankAllItems { get; set; }

        /// <summary>Defines the number of items that should be ranked.</summary>
        public string DragAndDropRankPartialItemsCount { get; set; }

        /// <summary>Displays rank number on buttons that have been ranked.</summary>
        public bool DragAndDropDisplayRankNumber { get; set; }

        /// <summary>Displays a background and border around item buttons.</summary>
        public bool DragAndDropDisplayItemBackgroundBorder { get; set; }

        /// <summary>Defines the back-ground color of unranked and ranked items unless Unranked Opacity is being used.</summary>
        public string DragAndDropItemBackgroundColor { get; set; }

        /// <summary>Defines the border width of the item buttons.</summary>
        public string DragAndDropItemBorderWidth { get; set; }

        /// <summary>Defines the border color of the item buttons.</summary>
        public string DragAndDropItemBorderColor { get; set; }

        /// <summary>Displays a background and border around the left side, unranked containers.</summary>
        public bool DragAndDropDisplayLeftContainerBackgroundBorder { get; set; }

        /// <summary>Defines the back-ground color of the drag and drop container.</summary>
        public string DragAndDropLeftContainerBackgroundColor { get; set; }

        /// <summary>Defines the border width of the drag and drop container.</summary>
        public string DragAndDropLeftContainerBorderWidth { get; set; }

        /// <summary>Defines the border color of the drag and drop container.</summary>
        public string DragAndDropLeftContainerBorderColor { get; set; }

        /// <summary>Displays a background and border around the right side, ranked containers.</summary>
        public bool DragAndDropDisplayRightContainerBackgroundBorder { get; set; }

        /// <summary>Defines the back-ground color of the ranked container.</summary>
        public string DragAndDropRightContainerBackgroundColor { get; set; }

        /// <summary>Defines the border width of the ranked container.</summary>
        public string DragAndDropRightContainerBorderWidth { get; set; }

        /// <summary>Defines the border color of the ranked container.</summary>
        public string DragAndDropRightContainerBorderColor { get; set; }

        /// <summary>Defines the width of both the unranked and ranked containers.</summary>
        public string DragAndDropContainerWidth { get; set; }

        /// <summary>Defines the color of the drag and drop number buttons.</summary>
        public string DragAndDropRankNumberBackgroundColor { get; set; }

        /// <summary>Defines the number button border width.</summary>
        public string DragAndDropRankNumberBorderWidth { get; set; }

        /// <summary>Defines the number button border color.</summary>
        public string DragAndDropRankNumberBorderColor { get; set; }

        /// <summary>Defines the number button text color.</summary>
        public string DragAndDropRankNumberTextColor { get; set; }

        /// <summary>Defines the visual appearance of unranked item blocks separate from ranked ones.</summary>
        public string DragAndDropUnrankedOpacity { get; set; }

        /// <summary>Defines the height of each item button. A range of numeric values and measurements can be used. In absence of other styles, the default is 'auto'.</summary>
        public string DragAndDropResponseOptionHeight { get; set; }

        /// <summary>Defines the width of each item button. A range of numeric values and measurements can be used. In absence of other styles, the default is 'auto'.</summary>
        public string DragAndDropResponseOptionWidth { get; set; }

        /// <summary>Defines the horizontal/vertical justification of the items label/title inside the item button.</summary>
        public ElementAlignment DragAndDropResponseOptionJustification { get; set; }

        /// <summary>Defines the padding of the items label/title from the button area. No padding will be applied until size is set.</summary>
        public string DragAndDropResponseOptionPadding { get; set; }

        /// <summary>Allows the respondent to rank all items by clicking just one time on the button of an item.</summary>
        public bool DragAndDropOneClickRank { get; set; }

        /// <summary>Defines the top label of the left side container.</summary>
        public FormattedText DragAndDropLeftSideLabel { get; set; }

        /// <summary>Specifies the topmost label of the right hand container.</summary>
        public FormattedText DragAndDropRightSideTopLabel { get; set; }

        /// <summary>Specifies the bottom most label of the right hand container.</summary>
        public FormattedText DragAndDropRightSideBottomLabel { get; set; }

        /// <summary>
        /// This field backs Skips. Most methods use it directly, which skips the SetSkipsFrom(Name)
        /// call the getter makes; StudyVerify makes that call itself before verifying.
        /// </summary>
        private SkipList _skipList;

        /// <summary>
        /// Save writes this as the first line. Load asks the reader for conversion consent on any
        /// lower number, and its switch must contain a case with this exact value. Raising it means
        /// adding a matching case to Load and keeping the older cases readable.
        /// </summary>
        private const int CurrentFileVersion = 5;

        #region ICloneable Members

        /// <summary>Implementation of ICloneable.Clone()</summary>
        /// <returns>Cloned Version</returns>
        object ICloneable.Clone()
                {
            // The untyped ICloneable call delegates to the typed Clone, so both return the same
            // kind of deep copy.
            return Clone();
        }
        /// <summary>
        /// copy constructor for ranking question
        /// </summary>
        /// <returns></returns>
        public IQuestion Clone()
        {
            // The constructor defaults are built first and then overwritten. Strings, flags and
            // enums are assigned directly. The FormattedText, SkipList and PrintSettings members
            // each receive their own Clone result rather than the original reference, so editing
            // the copy's texts or skips goes through separate objects. QstOffset is not among the
            // copied members, so the copy keeps the constructor's 0.
            RankingQuestion newRankingQuestion = new RankingQuestion();

            //By Default all properties will be copied and overriden if the item is a reference object.
            newRankingQuestion.CallJavaScript = CallJavaScript;
            newRankingQuestion.ComboDefaultText = ComboDefaultText;
            newRankingQuestion.ErrorString = ErrorString;
            newRankingQuestion.FooterText = FooterText.Clone();
            newRankingQuestion.Header1Text = Header1Text.Clone();
            newRankingQuestion.Header2Text = Header2Text.Clone();
            newRankingQuestion.HtmlHead = HtmlHead;
            newRankingQuestion.JavaScript = JavaScript;
            newRankingQuestion.JavaScriptCallOrder = JavaScriptCallOrder;
            newRankingQuestion.Name = Name;
            newRankingQuestion.NumColumns = NumColumns;
            newRankingQuestion.MinRankNumItems = MinRankNumItems;
            newRankingQuestion.MaxRankNumItems = MaxRankNumItems;
            newRankingQuestion.QuestionText = QuestionText.Clone();
            newRankingQuestion.RandomizeRespOpts = RandomizeRespOpts;
            newRankingQuestion.RankAllItems = RankAllItems;
            newRankingQuestion.RankType = RankType;
            newRankingQuestion.RequireResponse = RequireResponse;
            newRankingQuestion.RespOptsListName = RespOptsListName;
            // The Skips setter replaces the copy's own skip list with the cloned one, with no call
            // to SetSkipsFrom; the getter stamps the name the next time it runs.
            newRankingQuestion.Skips = _skipList.Clone();
            newRankingQuestion.QuestionPS = QuestionPS.Clone();
            newRankingQuestion.QuestWidth = QuestWidth;
            newRankingQuestion.RespOptFormat = RespOptFormat.Clone();

            newRankingQuestion.DragAndDropOneClickRank = DragAndDropOneClickRank;
            newRankingQuestion.DragAndDropRankAllItems = DragAndDropRankAllItems;
            newRankingQuestion.DragAndDropRankPartialItemsCount = DragAndDropRankPartialItemsCount;
            newRankingQuestion.DragAndDropLeftSideLabel = DragAndDropLeftSideLabel.Clone();
            newRankingQuestion.DragAndDropRightSideTopLabel = DragAndDropRightSideTopLabel.Clone();
            newRankingQuestion.DragAndDropRightSideBottomLabel = DragAndDropRightSideBottomLabel.Clone();

            newRankingQuestion.DragAndDropUnrankedOpacity = DragAndDropUnrankedOpacity;
            newRankingQuestion.DragAndDropResponseOptionHeight = DragAndDropResponseOptionHeight;
            newRankingQuestion.DragAndDropResponseOptionWidth = DragAndDropResponseOptionWidth;
            newRankingQuestion.DragAndDropResponseOptionJustification = DragAndDropResponseOptionJustification;
            newRankingQuestion.DragAndDropResponseOptionPadding = DragAndDropResponseOptionPadding;
            newRankingQuestion.DragAndDropDisplayRankNumber = DragAndDropDisplayRankNumber;
            newRankingQuestion.DragAndDropRankNumberBackgroundColor = DragAndDropRankNumberBackgroundColor;
            newRankingQuestion.DragAndDropRankNumberBorderWidth = DragAndDropRankNumberBorderWidth;
            newRankingQuestion.DragAndDropRankNumberBorderColor = DragAndDropRankNumberBorderColor;
            newRankingQuestion.DragAndDropRankNumberTextColor = DragAndDropRankNumberTextColor;
            newRankingQuestion.DragAndDropDisplayItemBackgroundBorder = DragAndDropDisplayItemBackgroundBorder;
            newRankingQuestion.DragAndDropItemBackgroundColor = DragAndDropItemBackgroundColor;
            newRankingQuestion.DragAndDropItemBorderWidth = DragAndDropItemBorderWidth;
            newRankingQuestion.DragAndDropItemBorderColor = DragAndDropItemBorderColor;
            newRankingQuestion.DragAndDropDisplayLeftContainerBackgroundBorder = DragAndDropDisplayLeftContainerBackgroundBorder;
            newRankingQuestion.DragAndDropLeftContainerBackgroundColor = DragAndDropLeftContainerBackgroundColor;
            newRankingQuestion.DragAndDropLeftContainerBorderColor = DragAndDropLeftContainerBorderColor;
            newRankingQuestion.DragAndDropLeftContainerBorderWidth = DragAndDropLeftContainerBorderWidth;
            newRankingQuestion.DragAndDropDisplayRightContainerBackgroundBorder = DragAndDropDisplayRightContainerBackgroundBorder;
            newRankingQuestion.DragAndDropRightContainerBackgroundColor = DragAndDropRightContainerBackgroundColor;
            newRankingQuestion.DragAndDropRightContainerBorderColor = DragAndDropRightContainerBorderColor;
            newRankingQuestion.DragAndDropRightContainerBorderWidth = DragAndDropRightContainerBorderWidth;
            newRankingQuestion.DragAndDropContainerWidth = DragAndDropContainerWidth;

            return newRankingQuestion;
        }

        #endregion

        #region IMessageListener Members

        /// <summary>
        /// The id comes from the runtime type name, so every instance of this class reports the
        /// same id and not its question name.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Handles list-management events in three ways. It vetoes item edits or list deletion
        /// while this question uses the list, by returning an "isused" response with a false flag.
        /// It follows a list rename. It clears its list name when that list is deleted. When none
        /// of its own checks vetoed, the event is handed to the skip list, so skip conditions get a
        /// say in the same decision.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // The project is fetched before any event type is checked, so the dependencies
            // dictionary needs an entry under the ILighthouseProject type name for every call,
            // even for events that never use it.
            ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];
            // Reports whether this question depends on the given list: either its own list name
            // matches, or the name of the list GetParentListByNameOrDefault returns for it
            // matches. Both comparisons ignore case. For example, with RespOptsListName "BrandsA"
            // whose parent is "Brands", a check for "brands" returns true. An empty list name
            // always gives false, and so does a parent lookup that returns null.
            bool IsListUsed(string strListName)
            {
                bool bRet = false;
                if (RespOptsListName != "")
                {
                    if (string.Compare(RespOptsListName, strListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bRet = true;
                    }
                    else
                    {
                        PredefinedList oParent = lighthouseProject.ListManager.GetParentListByNameOrDefault(RespOptsListName);
                        if (oParent != null)
                        {
                            if (string.Compare(oParent.Name, strListName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                bRet = true;
                            }
                        }
                    }
                }
                return bRet;
            }

            if (messageEvent is ListItemsCanAddEvent)
            {
                ListItemsCanAddEvent evt = (ListItemsCanAddEvent)messageEvent;
                // Item adds raised for this same question, matched by name without regard to case,
                // are let through. The veto only applies to edits made from some other question
                // that share this question's list or parent list.
                if ((string.Compare(evt.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0) && IsListUsed(evt.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListItemsCanDeleteEvent)
            {
                ListItemsCanDeleteEvent evt = (ListItemsCanDeleteEvent)messageEvent;
                // The same rule as for adding: an item delete from another question is refused
                // while this question uses that list or its parent.
                if ((string.Compare(evt.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0) && IsListUsed(evt.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListItemsCanMoveEvent)
            {
                ListItemsCanMoveEvent evt = (ListItemsCanMoveEvent)messageEvent;
                // Moving items changes their order and position, so it is refused on the same
                // terms as adding or deleting them.
                if ((string.Compare(evt.QuestionName, Name, StringComparison.OrdinalIgnoreCase) != 0) && IsListUsed(evt.ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }
            else if (messageEvent is ListNameChangedEvent)
            {
                ListNameChangedEvent evt = (ListNameChangedEvent)messageEvent;
                // Only a direct match on the question's own list name is followed; renaming a
                // parent list leaves RespOptsListName unchanged. The event then still reaches the
                // skip list below.
                if (string.Compare(evt.OldListName, RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    RespOptsListName = evt.NewListName;
                }
            }
            else if (messageEvent is ListsCanDeleteEvent)
            {
                // Unlike the item events, list deletion only checks the direct name and not the
                // parent list, and the question's own name plays no part. The first match vetoes
                // the deletion.
                foreach (string strListName in ((ListsCanDeleteEvent)messageEvent).Items)
                {
                    if (string.Compare(strListName, RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return new MessageEventResponse("isused", this, false);
                    }
                }
            }
            else if (messageEvent is ListsDeletedEvent)
            {
                // Once a list has actually been deleted, the question keeps no dangling name. The
                // loop stops at the first match because the name can match only once.
                foreach (string strListName in ((ListsDeletedEvent)messageEvent).Items)
                {
                    if (string.Compare(strListName, RespOptsListName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        RespOptsListName = string.Empty;
                        break;
                    }
                }
            }
            else if (messageEvent is ParentListCanChangeEvent)
            {
                // A parent-list change is refused when the list is this question's own list or its
                // current parent, because either change would alter the items this question ranks.
                if (IsListUsed(((ParentListCanChangeEvent)messageEvent).ListName))
                {
                    return new MessageEventResponse("isused", this, false);
                }
            }

            // This point is reached only when no veto was returned above, including after a rename
            // or delete update. A failed skip-list response is passed back unchanged. Otherwise a
            // fresh default response stands for success.
            MessageEventResponse msg = _skipList.ProcessMessage(messageEvent, dependencies);
            if (msg.Success == false)
            {
                return msg;
            }

            return new MessageEventResponse();
        }

        #endregion

        #region IClipboardXml Members
        /// <summary>
        /// GetElement always writes version "2". SetElement also reads "1", which has the same
        /// elements without the drag-and-drop ones.
        /// </summary>
        const string ClipboardXmlCurrentVersion = "2";
        public const string ClipboardXmlElementName = "rankingQuestion";

        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Writes every persisted member as a named child element; the skip list and print settings
        /// add their own elements directly, with no wrapper. Boolean and enum values go in as
        /// element text, with enums by name, which is the form the Enum.Parse and bool casts in
        /// SetVersion2 read back. Adding a member here needs a matching read in SetVersion2 under
        /// the same element name.
        /// </summary>
        public XElement GetElement()
        {
            //Always write out the current supported version
            XElement xmlNode = new XElement(ClipboardXmlElementName,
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
                                        new XElement("randomizeResponseOptions", RandomizeRespOpts),
                                        new XElement("responseOptionsFormat", RespOptFormat.GetElement()),
                                        new XElement("requireResponse", RequireResponse),
                                        new XElement("listName", RespOptsListName),
                                        new XElement("rankType", RankType),
                                        new XElement("rankAllItems", RankAllItems),
                                        new XElement("numColumns", NumColumns),
                                        new XElement("minRankNumItems", MinRankNumItems),
                                        new XElement("maxRankNumItems", MaxRankNumItems),
                                        new XElement("comboDefaultText", ComboDefaultText),
                                            
                                        new XElement("ddOneClickRank", DragAndDropOneClickRank),
                                        new XElement("ddRankAllItems", DragAndDropRankAllItems),
                                        new XElement("ddRankPartialItemsCount", DragAndDropRankPartialItemsCount),
                                        new XElement("ddLeftSideLabel", DragAndDropLeftSideLabel.GetElement()),
                                        new XElement("ddRightSideTopLabel", DragAndDropRightSideTopLabel.GetElement()),
                                        new XElement("ddRightSideBottomLabel", DragAndDropRightSideBottomLabel.GetElement()),
                                        new XElement("ddUnrankedOpacity", DragAndDropUnrankedOpacity),
                                        new XElement("ddResponseOptionHeight", DragAndDropResponseOptionHeight),
                                        new XElement("ddResponseOptionWidth", DragAndDropResponseOptionWidth),
                                        new XElement("ddResponseOptionJustification", DragAndDropResponseOptionJustification),
                                        new XElement("ddResponseOptionPadding", DragAndDropResponseOptionPadding),
                                        new XElement("ddDisplayRankNumber", DragAndDropDisplayRankNumber),
                                        new XElement("ddRankNumberTextColor", DragAndDropRankNumberTextColor),
                                        new XElement("ddRankNumberBackgroundColor", DragAndDropRankNumberBackgroundColor),
                                        new XElement("ddRankNumberBorderWidth", DragAndDropRankNumberBorderWidth),
                                        new XElement("ddRankNumberBorderColor", DragAndDropRankNumberBorderColor),
                                        new XElement("ddDisplayItemBackgroundBorder", DragAndDropDisplayItemBackgroundBorder),
                                        new XElement("ddItemBackgroundColor", DragAndDropItemBackgroundColor),
                                        new XElement("ddItemBorderColor", DragAndDropItemBorderColor),
                                        new XElement("ddItemBorderWidth", DragAndDropItemBorderWidth),
                                        new XElement("ddDisplayLeftContainerBackgroundBorder", DragAndDropDisplayLeftContainerBackgroundBorder),
                                        new XElement("ddLeftContainerBackgroundColor", DragAndDropLeftContainerBackgroundColor),
                                        new XElement("ddLeftContainerBorderColor", DragAndDropLeftContainerBorderColor),
                                        new XElement("ddLeftContainerBorderWidth", DragAndDropLeftContainerBorderWidth),
                                        new XElement("ddDisplayRightContainerBackgroundBorder", DragAndDropDisplayRightContainerBackgroundBorder),
                                        new XElement("ddRightContainerBackgroundColor", DragAndDropRightContainerBackgroundColor),
                                        new XElement("ddRightContainerBorderColor", DragAndDropRightContainerBorderColor),
                                        new XElement("ddRightContainerBorderWidth", DragAndDropRightContainerBorderWidth),
                                        new XElement("ddContainerWidth", DragAndDropContainerWidth)
                                );
            // The element is built fresh on each call and nothing in it references this question
            // afterwards.
            return xmlNode;
        }

        /// <summary>
        /// Only an element named "rankingQuestion" is read. A different name, or a version other
        /// than "2" or "1", returns with no change and no error. The version attribute is required:
        /// when it is absent, Attribute returns null and reading its Value fails.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName)
            {
                switch (xml.Attribute("version").Value)
                {
                    // The case label is the same constant GetElement writes, so raising the
                    // clipboard version moves this branch along with it.
                    case ClipboardXmlCurrentVersion:
                    {
                        SetVersion2(xml);
                            break;
                        }
                    case "1":
                        SetVersion1(xml);
                        break;
                    default:
                        break;
                }
            }
            return;

            //local method
            void SetVersion2(XElement xmlElement)
            {

                // Elements are looked up by name, so their order in the XML does not matter. A
                // missing element does matter: Element returns null, and the chained Element call
                // or the explicit cast on it then fails. Version 2 input therefore has to carry
                // every element GetElement writes.
                Name = xmlElement.Element("name").ToPCNewLine();
                Header1Text.SetElement(xmlElement.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xmlElement.Element("header2Text").Element("formattedText"));
                QuestionText.SetElement(xmlElement.Element("questionText").Element("formattedText"));
                FooterText.SetElement(xmlElement.Element("footerText").Element("formattedText"));
                // SetElement on the skip list and print settings is handed their own child
                // elements by the names "skips" and "printSettings", so those elements must carry
                // exactly those names.
                _skipList.SetElement(xmlElement.Element("skips"));
                QuestionPS.SetElement(xmlElement.Element("printSettings"));
                HtmlHead = xmlElement.Element("htmlHead").ToPCNewLine();
                // The explicit bool conversion parses the element text as an XML boolean, such as
                // "true" or "false".
                CallJavaScript = (bool)xmlElement.Element("callJavaScript");
                // Enum.Parse is told to ignore case, so it accepts the enum names GetElement wrote
                // and also differently cased forms of them. Text that names no member throws.
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xmlElement.Element("javaScriptCallOrder").Value, true);
                JavaScript = xmlElement.Element("javaScript").ToPCNewLine();
                ErrorString = xmlElement.Element("errorString").ToPCNewLine();
                QuestWidth = xmlElement.Element("questionWidth").ToPCNewLine();
                RandomizeRespOpts = (bool)xmlElement.Element("randomizeResponseOptions");
                RespOptFormat.SetElement(xmlElement.Element("responseOptionsFormat").Element("formattedText"));
                RequireResponse = (bool)xmlElement.Element("requireResponse");
                RespOptsListName = xmlElement.Element("listName").ToPCNewLine();
                RankType = (RankingQuestionInputType)Enum.Parse(typeof(RankingQuestionInputType), xmlElement.Element("rankType").Value, true);
                RankAllItems = (bool)xmlElement.Element("rankAllItems");
                NumColumns = (int)xmlElement.Element("numColumns");
                MinRankNumItems = xmlElement.Element("minRankNumItems").ToPCNewLine();
                MaxRankNumItems = xmlElement.Element("maxRankNumItems").ToPCNewLine();
                ComboDefaultText = xmlElement.Element("comboDefaultText").ToPCNewLine();

                // The drag-and-drop block exists only in version 2 elements; the version 1 reader
                // leaves all of these members as they were.
                DragAndDropOneClickRank = (bool)xmlElement.Element("ddOneClickRank");
                DragAndDropRankAllItems = (bool)xmlElement.Element("ddRankAllItems");
                DragAndDropRankPartialItemsCount = xmlElement.Element("ddRankPartialItemsCount").ToPCNewLine();
                DragAndDropLeftSideLabel.SetElement(xmlElement.Element("ddLeftSideLabel").Element("formattedText"));
                DragAndDropRightSideTopLabel.SetElement(xmlElement.Element("ddRightSideTopLabel").Element("formattedText"));
                DragAndDropRightSideBottomLabel.SetElement(xmlElement.Element("ddRightSideBottomLabel").Element("formattedText"));
                DragAndDropUnrankedOpacity = xmlElement.Element("ddUnrankedOpacity").ToPCNewLine();
                DragAndDropResponseOptionHeight = xmlElement.Element("ddResponseOptionHeight").ToPCNewLine();
                DragAndDropResponseOptionWidth = xmlElement.Element("ddResponseOptionWidth").ToPCNewLine();
                // The justification is stored by name like the other enums. Any name
                // ElementAlignment defines loads, and other text throws.
                DragAndDropResponseOptionJustification = (ElementAlignment)Enum.Parse(typeof(ElementAlignment), xmlElement.Element("ddResponseOptionJustification").Value, true);
                DragAndDropResponseOptionPadding = xmlElement.Element("ddResponseOptionPadding").ToPCNewLine();
                DragAndDropDisplayRankNumber = (bool)xmlElement.Element("ddDisplayRankNumber");
                DragAndDropRankNumberTextColor = xmlElement.Element("ddRankNumberTextColor").ToPCNewLine();
                DragAndDropRankNumberBackgroundColor = xmlElement.Element("ddRankNumberBackgroundColor").ToPCNewLine();
                DragAndDropRankNumberBorderWidth = xmlElement.Element("ddRankNumberBorderWidth").ToPCNewLine();
                DragAndDropRankNumberBorderColor = xmlElement.Element("ddRankNumberBorderColor").ToPCNewLine();
                DragAndDropDisplayItemBackgroundBorder = (bool)xmlElement.Element("ddDisplayItemBackgroundBorder");
                DragAndDropItemBackgroundColor = xmlElement.Element("ddItemBackgroundColor").ToPCNewLine();
                DragAndDropItemBorderColor = xmlElement.Element("ddItemBorderColor").ToPCNewLine();
                DragAndDropItemBorderWidth = xmlElement.Element("ddItemBorderWidth").ToPCNewLine();
                DragAndDropDisplayLeftContainerBackgroundBorder = (bool)xmlElement.Element("ddDisplayLeftContainerBackgroundBorder");
                DragAndDropLeftContainerBackgroundColor = xmlElement.Element("ddLeftContainerBackgroundColor").ToPCNewLine();
                DragAndDropLeftContainerBorderColor = xmlElement.Element("ddLeftContainerBorderColor").ToPCNewLine();
                DragAndDropLeftContainerBorderWidth = xmlElement.Element("ddLeftContainerBorderWidth").ToPCNewLine();
                DragAndDropDisplayRightContainerBackgroundBorder = (bool)xmlElement.Element("ddDisplayRightContainerBackgroundBorder");
                DragAndDropRightContainerBackgroundColor = xmlElement.Element("ddRightContainerBackgroundColor").ToPCNewLine();
                DragAndDropRightContainerBorderColor = xmlElement.Element("ddRightContainerBorderColor").ToPCNewLine();
                DragAndDropRightContainerBorderWidth = xmlElement.Element("ddRightContainerBorderWidth").ToPCNewLine();
                DragAndDropContainerWidth = xmlElement.Element("ddContainerWidth").ToPCNewLine();

                return;
            }

            // Version 1 has the same shared fields as version 2 and nothing after
            // comboDefaultText. The drag-and-drop members keep the values this instance already
            // had, which are the constructor defaults for a freshly built question.
            void SetVersion1(XElement xmlElement)
            {
                Name = xmlElement.Element("name").ToPCNewLine();
                Header1Text.SetElement(xmlElement.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xmlElement.Element("header2Text").Element("formattedText"));
                QuestionText.SetElement(xmlElement.Element("questionText").Element("formattedText"));
                FooterText.SetElement(xmlElement.Element("footerText").Element("formattedText"));
                _skipList.SetElement(xmlElement.Element("skips"));
                QuestionPS.SetElement(xmlElement.Element("printSettings"));
                HtmlHead = xmlElement.Element("htmlHead").ToPCNewLine();
                CallJavaScript = (bool)xmlElement.Element("callJavaScript");
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xmlElement.Element("javaScriptCallOrder").Value, true);
                JavaScript = xmlElement.Element("javaScript").ToPCNewLine();
                ErrorString = xmlElement.Element("errorString").ToPCNewLine();
                QuestWidth = xmlElement.Element("questionWidth").ToPCNewLine();
                RandomizeRespOpts = (bool)xmlElement.Element("randomizeResponseOptions");
                RespOptFormat.SetElement(xmlElement.Element("responseOptionsFormat").Element("formattedText"));
                RequireResponse = (bool)xmlElement.Element("requireResponse");
                RespOptsListName = xmlElement.Element("listName").ToPCNewLine();
                RankType = (RankingQuestionInputType)Enum.Parse(typeof(RankingQuestionInputType), xmlElement.Element("rankType").Value, true);
                RankAllItems = (bool)xmlElement.Element("rankAllItems");
                NumColumns = (int)xmlElement.Element("numColumns");
                MinRankNumItems = xmlElement.Element("minRankNumItems").ToPCNewLine();
                MaxRankNumItems = xmlElement.Element("maxRankNumItems").ToPCNewLine();
                ComboDefaultText = xmlElement.Element("comboDefaultText").ToPCNewLine();
            }
        }

        #endregion

        #region IPrintSurvey Implementation

        /// <summary>
        /// A question contributes exactly one tree node, taken from its print settings and titled
        /// with the question name; SetTreeViewNodes relies on that count.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            CheckTreeViewNode oNode = QuestionPS.GetCheckTreeViewNode();
            oNode.Name = Name;
            yield return oNode;
        }

        /// <summary>
        /// Consumes the node GetTreeViewNodes produced by taking the head of the shared list and
        /// removing it, so the next study item finds its own node first. The list must not be empty
        /// when this runs. The method returns true only when the print settings report a change.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool changed = false;
            CheckTreeViewNode oNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            if (QuestionPS.SetCheckTreeViewNode(oNode))
            {
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Writes a readable description of the question when its print box is checked or when
        /// bForce is set. Each optional section appears only when its key is present in
        /// dictSettings. The Hashtable is shared with the caller and passed on to the list printer,
        /// and this method adds keys for that nested call and removes them again before returning.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            ILighthouseProject lighthouseProject = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];
            IQList cbxPreDefinedList;

            if (QuestionPS.Checked || bForce)
            {
                //question name
                oFile.Header3("Question Name: " + Name);

                //question type
                oFile.Label2("Type");
                // The type line is the ranking description followed by the rank widget description
                // in parentheses, for example a ranking entry with its combo or drag type.
                oFile.WriteText(QuestionType.Ranking.ToDescription());
                oFile.WriteLine(" (" + RankType.ToDescription() + ")");

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
                {
                    oFile.Label2("Required");
                    oFile.WriteLine((RequireResponse) ? "YES" : "NO");

                    oFile.Label2("Number of Items to Rank");

                    // Combo and numeric types print either "ALL" or the min and max expressions as
                    // a range; for example, min "2" and max "4" print as "2 - 4". Drag types print
                    // "ALL" or their single partial count instead.
                    if (!IsDragAndDropRankType())
                    {
                        if (RankAllItems)
                        {
                            oFile.WriteLine("ALL");
                        }
                        else
                        {
                            oFile.BRASATECScript(MinRankNumItems);
                            oFile.WriteText(" - ");
                            oFile.BRASATECScript(MaxRankNumItems);
                            oFile.WriteLine("");
                        }
                    }
                    else
                    {
                        if (DragAndDropRankAllItems)
                        {
                            oFile.WriteLine("ALL");
                        }
                        else
                        {
                            oFile.BRASATECScript(DragAndDropRankPartialItemsCount);
                            oFile.WriteLine("");
                        }
                    }

                    // The default text is shown only for the combo type and only when it is not
                    // empty, the same condition GetQstObject uses, apart from trimming.
                    if (RankType == RankingQuestionInputType.COMBO && ComboDefaultText != "")
                    {
                        oFile.Label2("Default Text");
                        oFile.WriteLine(ComboDefaultText);
                    }

                    if (IsDragAndDropRankType())
                    {
                        // The one-click option is printed for the two button layouts, and the
                        // three labels only for the container layout, matching where GetQstObject
                        // sends each setting.
                        if (RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL || RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL)
                        {
                            oFile.Label2("First Click Ranks All Items");
                            oFile.WriteLine((DragAndDropOneClickRank) ? "YES" : "NO");
                        }

                        if (RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
                        {
                            oFile.Label2("Left Side Label (Unranked Items)");
                            oFile.WriteLine(DragAndDropLeftSideLabel.Text);

                            oFile.Label2("Right Side Top Label (Ranked Items)");
                            oFile.WriteLine(DragAndDropRightSideTopLabel.Text);

                            oFile.Label2("Right Side Bottom Label (Ranked Items)");
                            oFile.WriteLine(DragAndDropRightSideBottomLabel.Text);
                        }
                    }
                }

                // The separator is written whether or not the details section appeared, so it
                // always ends the question header block.
                oFile.ShortSeparator();

                // Pre-skips are printed before the question texts, and post-skips after the
                // footer, so the output reads in the order the skips run.
                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                {
                    _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
                }

                // Without the header-labels key, each non-empty text is preceded by a blank line
                // rather than a label, which keeps the texts apart.
                bool print_headings = dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

                //question text
                if (Header1Text.Text != "")
                {
                    if (print_headings)
                    {
                        oFile.Label1("Header 1");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(Header1Text.Text);
                }
                if (Header2Text.Text != "")
                {
                    if (print_headings)
                    {
                        oFile.Label1("Header 2");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(Header2Text.Text);
                }
                if (QuestionText.Text != "")
                {
                    if (print_headings)
                    {
                        oFile.Label1("Question");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(QuestionText.Text);
                }

                //response options
                oFile.Label1("Response Options");

                // This lookup compares list names exactly, with case sensitivity, unlike the
                // case-insensitive comparisons in ProcessMessage. It also finds the list itself,
                // not its parent, so a differently cased name prints as "Undefined".
                cbxPreDefinedList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RespOptsListName);

                if (cbxPreDefinedList == null)
                {
                    oFile.ErrorText("Undefined");
                    oFile.WriteLine("");
                }
                else
                {
                    // The list found by name is printed through its own IPrintSurvey
                    // implementation with bForce set to true, so it appears even when its own
                    // print box is unchecked.
                    IPrintSurvey printSurvey = (IPrintSurvey)cbxPreDefinedList;

                    // Hashtable.Add throws when the key is already present, so these keys must be
                    // absent on entry. The matching Remove calls after the list has printed keep
                    // that true for the next question that prints a list.
                    if (RandomizeRespOpts)
                    {
                        dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED, null);
                    }

                    // The question-view key is added for the nested list print and removed right
                    // after it, so it is present only for that call.
                    dictSettings.Add(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                    printSurvey.PrintToFile(oFile, dependencies, true, ref dictSettings);
                    dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);


                    if (RandomizeRespOpts)
                    {
                        dictSettings.Remove(ENUM_PRINT_STUDY_KEYS.PS_LIST_RANDOMIZED);
                    }

                }

                if (FooterText.Text != "")
                {
                    if (print_headings)
                    {
                        oFile.Label1("Footer");
                    }
                    else
                    {
                        oFile.WriteLine("");
                    }
                    oFile.WriteLine(FooterText.Text);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                {
                    _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT) && (ErrorString != ""))
                {
                    oFile.Label1("Error Text");
                    oFile.WriteLine(ErrorString);
                }

                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && (HtmlHead != ""))
                {
                    oFile.Label1("HTML <head> Tag");
                    oFile.WriteLine(HtmlHead);
                }

                // The script block prints only when verification is switched on and the script is
                // not empty. Only BEFORE and AFTER have call-order wording, so any other enum
                // value leaves that line blank before the script text.
                if (dictSettings.Contains(ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION) && (CallJavaScript && JavaScript != ""))
                {
                    oFile.Label1("JavaScript Verification");
                    oFile.Label2("Call Order");
                    switch (JavaScriptCallOrder)
                    {
                        case JavaScriptVerificationCallOrder.BEFORE:
                            oFile.WriteLine("Before other verification");
                            break;
                        case JavaScriptVerificationCallOrder.AFTER:
                            oFile.WriteLine("After other verification");
                            break;
                    }
                    oFile.WriteLine("");
                    oFile.WriteLine(JavaScript);

                }
            }
        }


        #endregion

        #region IPersistProjectData Members

        /// <summary>
        /// Reads one question in the line format of the version number on its first line. Each case
        /// reads the members that version had, in the order Save wrote them, and the nested objects
        /// consume their own lines through their Load calls. Members a version lacks keep the
        /// values already on the instance, normally the constructor defaults. A version below 5
        /// needs the reader's consent to convert, and a version with no case throws
        /// InvalidFileVersionException carrying the reader's current line.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();

            // This check runs before the switch, so zero, a negative number or any unknown number
            // below 5 first asks for conversion consent and then reaches the default branch and
            // throws.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 5:
                    // Each version's reads sit in a lambda that is invoked at once, so they run
                    // exactly as if they were written inline in the case.
                    Action taskVersion5 = () =>
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        RandomizeRespOpts = reader.ReadLineBoolean();
                        RankAllItems = reader.ReadLineBoolean();
                        RequireResponse = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        RankType = (RankingQuestionInputType)reader.ReadLineInt32();
                        NumColumns = reader.ReadLineInt32();
                        // Values written with WriteTextBlock are read with ReadTextBlock, and
                        // single-line values with ReadLine. Swapping a pair breaks every read
                        // after it, because the reader then stands on the wrong line.
                        MinRankNumItems = reader.ReadTextBlock();
                        MaxRankNumItems = reader.ReadTextBlock();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        QuestionText.Load(reader, projectConversion, dependencies);
                        // The nested Load calls consume however many lines their own Save wrote;
                        // that is why their position in this sequence must match Save.
                        _skipList.Load(reader, projectConversion, dependencies);
                        ComboDefaultText = reader.ReadLine();
                        ErrorString = reader.ReadLine();
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        RespOptsListName = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                        QuestWidth = reader.ReadLine();
                        RespOptFormat.Load(reader, projectConversion, dependencies);

                        // Version 5 adds the drag-and-drop block after RespOptFormat, in the same
                        // order as the writes that follow RespOptFormat.Save in Save.
                        DragAndDropOneClickRank = reader.ReadLineBoolean();
                        DragAndDropRankAllItems = reader.ReadLineBoolean();
                        DragAndDropRankPartialItemsCount = reader.ReadTextBlock();
                        DragAndDropLeftSideLabel.Load(reader, projectConversion, dependencies);
                        DragAndDropRightSideTopLabel.Load(reader, projectConversion, dependencies);
                        DragAndDropRightSideBottomLabel.Load(reader, projectConversion, dependencies);
                        DragAndDropUnrankedOpacity = reader.ReadLine();
                        DragAndDropResponseOptionHeight = reader.ReadLine();
                        DragAndDropResponseOptionWidth = reader.ReadLine();
                        // The justification is stored as its integer value, so changing the
                        // numbering of ElementAlignment would change which alignment older files
                        // load as.
                        DragAndDropResponseOptionJustification = (ElementAlignment)reader.ReadLineInt32();
                        DragAndDropResponseOptionPadding = reader.ReadLine();
                        DragAndDropDisplayRankNumber = reader.ReadLineBoolean();
                        DragAndDropRankNumberTextColor = reader.ReadLine();
                        DragAndDropRankNumberBackgroundColor = reader.ReadLine();
                        DragAndDropRankNumberBorderWidth = reader.ReadLine();
                        DragAndDropRankNumberBorderColor = reader.ReadLine();
                        DragAndDropDisplayItemBackgroundBorder = reader.ReadLineBoolean();
                        DragAndDropItemBackgroundColor = reader.ReadLine();
                        DragAndDropItemBorderColor = reader.ReadLine();
                        DragAndDropItemBorderWidth = reader.ReadLine();
                        DragAndDropDisplayLeftContainerBackgroundBorder = reader.ReadLineBoolean();
                        DragAndDropLeftContainerBackgroundColor = reader.ReadLine();
                        DragAndDropLeftContainerBorderColor = reader.ReadLine();
                        DragAndDropLeftContainerBorderWidth = reader.ReadLine();
                        DragAndDropDisplayRightContainerBackgroundBorder = reader.ReadLineBoolean();
                        DragAndDropRightContainerBackgroundColor = reader.ReadLine();
                        DragAndDropRightContainerBorderColor = reader.ReadLine();
                        DragAndDropRightContainerBorderWidth = reader.ReadLine();
                        DragAndDropContainerWidth = reader.ReadLine();
                    };
                    taskVersion5();
                    break;
                // Version 4 has the same layout as version 5 up to RespOptFormat and no
                // drag-and-drop block, so those settings keep their defaults, including the
                // container rank type's labels.
                case 4:
                    Action taskVersion4 = () =>
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        RandomizeRespOpts = reader.ReadLineBoolean();
                        RankAllItems = reader.ReadLineBoolean();
                        RequireResponse = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        RankType = (RankingQuestionInputType)reader.ReadLineInt32();
                        NumColumns = reader.ReadLineInt32();
                        MinRankNumItems = reader.ReadTextBlock();
                        MaxRankNumItems = reader.ReadTextBlock();
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        QuestionText.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        ComboDefaultText = reader.ReadLine();
                        ErrorString = reader.ReadLine();
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        RespOptsListName = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                        QuestWidth = reader.ReadLine();
                        RespOptFormat.Load(reader, projectConversion, dependencies);
                    };
                    taskVersion4();
                    break;
                case 3:
                    Action taskVersion3 = () =>
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        RandomizeRespOpts = reader.ReadLineBoolean();
                        RankAllItems = reader.ReadLineBoolean();
                        RequireResponse = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        RankType = (RankingQuestionInputType)reader.ReadLineInt32();
                        NumColumns = reader.ReadLineInt32();
                        MinRankNumItems = reader.ReadTextBlock();
                        // Versions before 4 stored a single rank count, so it is used for both the
                        // minimum and the maximum; a stored "3" loads as min "3" and max "3".
                        MaxRankNumItems = MinRankNumItems;
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        QuestionText.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        ComboDefaultText = reader.ReadLine();
                        ErrorString = reader.ReadLine();
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        RespOptsListName = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                        QuestWidth = reader.ReadLine();
                        RespOptFormat.Load(reader, projectConversion, dependencies);
                    };
                    taskVersion3();
                    break;
                // Version 2 ends after the print settings; QuestWidth and RespOptFormat keep their
                // defaults.
                case 2:
                    Action taskVersion2 = () =>
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        RandomizeRespOpts = reader.ReadLineBoolean();
                        RankAllItems = reader.ReadLineBoolean();
                        RequireResponse = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        RankType = (RankingQuestionInputType)reader.ReadLineInt32();
                        NumColumns = reader.ReadLineInt32();
                        MinRankNumItems = reader.ReadTextBlock();
                        MaxRankNumItems = MinRankNumItems;
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        QuestionText.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        ComboDefaultText = reader.ReadLine();
                        ErrorString = reader.ReadLine();
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        RespOptsListName = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                    };
                    taskVersion2();
                    break;
                case 1:
                    Action taskVersion1 = () =>
                    {
                        //read all attribute values
                        CallJavaScript = reader.ReadLineBoolean();
                        RandomizeRespOpts = reader.ReadLineBoolean();
                        RankAllItems = reader.ReadLineBoolean();
                        RequireResponse = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        RankType = (RankingQuestionInputType)reader.ReadLineInt32();
                        NumColumns = reader.ReadLineInt32();
                        // Version 1 stored the rank count as a single line, not a text block, and
                        // has no print settings, so QuestionPS keeps its default.
                        MinRankNumItems = reader.ReadLine();
                        MaxRankNumItems = MinRankNumItems;
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        QuestionText.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        ComboDefaultText = reader.ReadLine();
                        ErrorString = reader.ReadLine();
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        RespOptsListName = reader.ReadLine();
                    };
                    taskVersion1();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Always writes the current layout, version 5. A change to this order must be mirrored in
        /// case 5 of Load, and a different layout needs a new version number and a new Load case,
        /// so that older files still read.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            //order and overall format of this answer has changed greatly so a new file format
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(CallJavaScript);
            writer.WriteLine(RandomizeRespOpts);
            writer.WriteLine(RankAllItems);
            writer.WriteLine(RequireResponse);

            // Enums are saved by integer value here, while the clipboard XML stores them by name,
            // so the two formats react differently when enum members are renumbered or renamed.
            writer.WriteLine((int)JavaScriptCallOrder);
            writer.WriteLine((int)RankType);
            writer.WriteLine(NumColumns);
            writer.WriteTextBlock(MinRankNumItems);
            writer.WriteTextBlock(MaxRankNumItems);

            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            QuestionText.Save(writer, dependencies);
            // The skip list writes itself through its own Save call, which is why Load reads it at
            // this exact position.
            _skipList.Save(writer, dependencies);

            writer.WriteLine(ComboDefaultText);
            writer.WriteLine(ErrorString);
            writer.WriteTextBlock(HtmlHead);
            writer.WriteTextBlock(JavaScript);
            writer.WriteLine(Name);
            writer.WriteLine(RespOptsListName);
            QuestionPS.Save(writer, dependencies);
            writer.WriteLine(QuestWidth);
            RespOptFormat.Save(writer, dependencies);

            writer.WriteLine(DragAndDropOneClickRank);
            writer.WriteLine(DragAndDropRankAllItems);
            // The partial count is a text block like the min and max, so it can hold an
            // expression.
            writer.WriteTextBlock(DragAndDropRankPartialItemsCount);
            DragAndDropLeftSideLabel.Save(writer, dependencies);
            DragAndDropRightSideTopLabel.Save(writer, dependencies);
            DragAndDropRightSideBottomLabel.Save(writer, dependencies);
            writer.WriteLine(DragAndDropUnrankedOpacity);
            writer.WriteLine(DragAndDropResponseOptionHeight);
            writer.WriteLine(DragAndDropResponseOptionWidth);
            writer.WriteLine((int)DragAndDropResponseOptionJustification);
            writer.WriteLine(DragAndDropResponseOptionPadding);
            writer.WriteLine(DragAndDropDisplayRankNumber);
            writer.WriteLine(DragAndDropRankNumberTextColor);
            writer.WriteLine(DragAndDropRankNumberBackgroundColor);
            writer.WriteLine(DragAndDropRankNumberBorderWidth);
            writer.WriteLine(DragAndDropRankNumberBorderColor);
            writer.WriteLine(DragAndDropDisplayItemBackgroundBorder);
            writer.WriteLine(DragAndDropItemBackgroundColor);
            writer.WriteLine(DragAndDropItemBorderColor);
            writer.WriteLine(DragAndDropItemBorderWidth);
            writer.WriteLine(DragAndDropDisplayLeftContainerBackgroundBorder);
            writer.WriteLine(DragAndDropLeftContainerBackgroundColor);
            writer.WriteLine(DragAndDropLeftContainerBorderColor);
            writer.WriteLine(DragAndDropLeftContainerBorderWidth);
            writer.WriteLine(DragAndDropDisplayRightContainerBackgroundBorder);
            writer.WriteLine(DragAndDropRightContainerBackgroundColor);
            writer.WriteLine(DragAndDropRightContainerBorderColor);
            writer.WriteLine(DragAndDropRightContainerBorderWidth);
            writer.WriteLine(DragAndDropContainerWidth);
        }

        #endregion

        #region IStudyNode Members

        /// <summary>
        /// Get a list of all the child nodes that can be used to verify survey logic
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // The skip list is enumerated directly through the field, so SetSkipsFrom is not
            // called here; each skip is yielded as a study node to whoever checks the survey
            // logic.
            foreach (Skip skip in _skipList)
            {
                yield return skip;
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // The visitor is given this question; this method does not itself descend into the
            // skips.
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode Members
        /// <summary>
        /// The changes are made in place on this instance: the error text is cleared, custom script
        /// verification is switched off and every skip is removed. Nothing here restores them.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrorString = string.Empty;
            CallJavaScript = false;

            // The skips are cleared through the Skips getter, so SetSkipsFrom(Name) runs first on
            // the list being cleared.
            Skips.Clear();
        }
        #endregion

        #region IQuestion Members

        /// <summary>
        /// The type is fixed for this class; assigning it throws NotSupportedException.
        /// </summary>
        public ZaldeVia.Modules.QuestionType QuestionType
        {
            get
            {
                return QuestionType.Ranking;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsClipboardable
        {
            get { return true; }
        }

        public string Name { get; set; }

        /// <summary>
        /// Each read stamps the current question name on the skip list first, so a rename shows in
        /// the skips at the next access. The setter replaces the list without stamping it.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                _skipList.SetSkipsFrom(Name);
                return _skipList;
            }
            set { _skipList = value; }
        }

        /// <summary>
        /// Returns how many ranked variables the question yields. A partial ranking whose count
        /// text parses as a number uses that count. For example, a drag type with
        /// DragAndDropRankAllItems false and "3" gives 3, and a combo with RankAllItems false and
        /// max "4" gives 4. Otherwise the count is the list's items plus its other-specify entries,
        /// so 6 items with one other-specify entry give 7, and a missing list gives 0. A count held
        /// as an expression is not a number and falls through to the list count.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            if (IsDragAndDropRankType())
            {
                if (!DragAndDropRankAllItems && NumericHelpers.IsDouble(DragAndDropRankPartialItemsCount))
                {
                    return (int.Parse(DragAndDropRankPartialItemsCount));
                }
            }
            else if (!RankAllItems && NumericHelpers.IsDouble(MaxRankNumItems))
            {
                    return (int.Parse(MaxRankNumItems));
            }

            int numItems = -1;
            // The list used is the one GetParentListByNameOrDefault returns for the question's
            // list name, not a lookup by exact name.
            PredefinedList list = (PredefinedList)lighthouseProject.ListManager.GetParentListByNameOrDefault(RespOptsListName);
            numItems = 0;
            if (list != null)
            {
                numItems = list.Count;
                numItems += list.OtherSpecifyIndexes.Count();
            }

            return numItems;
        }

        /// <summary>
        /// Yields the variable names in a fixed order: the question name, then one name per list
        /// item, with an "_other" name after each respondent-specify item. For example, Q5 over 3
        /// items whose second is a specify item gives Q5, Q5_1, Q5_2, Q5_2_other, Q5_3. With no
        /// list, nothing is yielded, not even the question name.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            PredefinedList list = (PredefinedList)lighthouseProject.ListManager.GetParentListByNameOrDefault(RespOptsListName);
            if (list != null)
            {
                yield return Name;
                for (int i = 0; i < list.Count; i++)
                {
                    yield return string.Format("{0}_{1}", Name, i + 1);
                    if (list[i].IsRespondentSpecify)
                    {
                        yield return string.Format("{0}_{1}_other", Name, i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Declares the question name as a numeric array even when there is no list, then one
        /// numeric variable per item and a string variable per respondent-specify item. The names
        /// follow the same pattern as GetVariableSymbolNames, so the two methods must change
        /// together.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.NUMERICARRAY);

            PredefinedList list = (PredefinedList)lighthouseProject.ListManager.GetParentListByNameOrDefault(RespOptsListName);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, i + 1), CalvaVelType.NUMERIC, CalvaVelType.NUMERICVALUE);
                    if (list[i].IsRespondentSpecify)
                    {
                        symbolTable.AddVariableDeclaration(string.Format("{0}_{1}_other", Name, i + 1), CalvaVelType.STRING, CalvaVelType.STRINGVALUE);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one integer upload symbol per list item and one text symbol per other-specify
        /// index, all named with strLoopSuffix at the end. Each entry carries a ToExportSymbols
        /// delegate and an argument array, and the delegate builds the export symbol later from
        /// those arguments and an optional recode map. With no list, nothing is added.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            PredefinedList oPList = (PredefinedList)lighthouseProject.ListManager.GetParentListByNameOrDefault(RespOptsListName);

            int lNumItems = oPList == null ? 0 : oPList.Count;

            if (oPList != null)
            {
                // The field type text is the question description, with "Required" on a new line
                // when a response is required; the other-specify verifiers reuse it with extra
                // text.
                string strType = QuestionType.ToDescription();
                if (RequireResponse)
                {
                    strType += "\r\nRequired";
                }

                // One verifier instance is shared by every plain item. The rank settings are
                // passed as text and the allowed values run from 1 to the list length. Only
                // respondent-specify items get a clone, so that changing their FieldType does not
                // alter the shared one.
                RankVerifier oVerifierBase = new RankVerifier()
                {
                    MinRank = MinRankNumItems,
                    MaxRank = MaxRankNumItems,
                    RankAll = RankAllItems,
                    Min = 1,
                    Max = oPList.Count,
                    FieldType = strType
                };

                // i counts items from 1 for the symbol name, while the list itself is indexed with
                // i - 1.
                for (int i = 1; i <= lNumItems; i++)
                {
                    RankVerifier oVerifierCloned = null;
                    
                    if (oPList[i - 1].IsRespondentSpecify)
                    {
                        oVerifierCloned = (RankVerifier)oVerifierBase.Clone();
                        oVerifierCloned.FieldType = strType + "\r\nOther Specify";
                    }

                    var oEntry = new UploadSymbol()
                    {

                        SymbolUse = enumType,
                        Name = Name + "_" + i + strLoopSuffix,
                        UploadType = "int",
                        IsGeneratable = true,
                        Verifier = oVerifierCloned ?? oVerifierBase,
                        Owner = this
                    };

                    progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {oEntry.Name}"));

                    // The delegate reads its inputs back from this array by position rather than
                    // from the loop variables: raw name, list, zero-based item index and loop
                    // suffix. The array layout and the casts in the delegate must stay in step.
                    oEntry.ToExportSymbolArgs = new object[] { oEntry.Name, oPList, i - 1, strLoopSuffix };

                    // Define to export symbol method
                    oEntry.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strRawName = (string)oValues[0];
                        PredefinedList oMainList = (PredefinedList)oValues[1];
                        int idx = (int)oValues[2];
                        string strLoopSuffixLocal = (string)oValues[3];

                        var oSymbol = new ExportSymbol();

                        // For recode file
                        int iRawIdx = idx + 1;
                        // Without a recode map, the number in the name is the item index plus one.
                        // With one, both the number and the loop suffix are replaced by the
                        // recoded values.
                        if (oRecodeMap != null)
                        {
                            iRawIdx = oRecodeMap.GetRecodeValue(oMainList, Name, idx).RecodeValue;
                            strLoopSuffixLocal = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopSuffixLocal);
                        }

                        // For example, question Q5, zero-based index 2, no recode map and an empty
                        // suffix give "Q5_3".
                        oSymbol.Name = $"{Name}_{iRawIdx}{strLoopSuffixLocal}";
                        oSymbol.ExportType = ExportFieldType.Numeric;

                        if (oJob.FixedWidths)
                        {
                            // Fixed widths use 9 when a recode map is given; otherwise they use
                            // the number of digits in the list length, so a 12-item list gives a
                            // width of 2.
                            oSymbol.Width = oRecodeMap != null ? 9 : oMainList.Count.ToString().Length;
                        }

                        // The label's extra text is the item's internal label or display text
                        // followed by a space, and it is added only when the job's label sources
                        // include Additional.
                        oSymbol.VariableLabel = MakeVarLabel(oJob, oMainList[idx].GetInternalLabelOrDisplayText() + " ");
                        oSymbol.DataTags.Add(strRawName);

                        return new List<ExportSymbol> { oSymbol };
                    };

                    oSymbolTable.Add(oEntry);
                }

                // Other-specify indexes are zero-based positions in the same list; an index of 1
                // on question Q5 gives the name "Q5_2_other" plus the loop suffix.
                foreach (int idxOtherSpecify in oPList.OtherSpecifyIndexes)
                {
                    string strOtherSpecifyText = strType + " Other Specify";

                    var oEntry = new UploadSymbol()
                    {
                        SymbolUse = enumType,
                        Name = Name + "_" + (idxOtherSpecify + 1) + "_other" + strLoopSuffix,
                        UploadType = "text",
                        IsGeneratable = true,
                        Verifier = new OtherSpecifyVerifier(strOtherSpecifyText, oPList[idxOtherSpecify]),
                        Owner = this
                    };

                    progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {oEntry.Name}"));
                    // This argument array uses the same layout as the one above, but its index is
                    // the other-specify position rather than the loop counter.
                    oEntry.ToExportSymbolArgs = new object[] { oEntry.Name, oPList, idxOtherSpecify, strLoopSuffix };

                    // Define to export symbol method
                    oEntry.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                    {
                        string strRawName = (string)oValues[0];
                        PredefinedList oMainList = (PredefinedList)oValues[1];
                        int idx = (int)oValues[2];
                        string strLoopSuffixLocal = (string)oValues[3];

                        var oSymbol = new ExportSymbol();

                        // For recode file
                        int iRawIdx = idx + 1;
                        if (oRecodeMap != null)
                        {
                            iRawIdx = oRecodeMap.GetRecodeValue(oMainList, Name, idx).RecodeValue;
                            strLoopSuffixLocal = oRecodeMap.RecodeLoopSuffix(lighthouseProject, Name, strLoopSuffixLocal);
                        }

                        oSymbol.Name = $"{Name}_{iRawIdx}_other{strLoopSuffixLocal}";
                        oSymbol.ExportType = ExportFieldType.String;

                        if (oJob.FixedWidths)
                        {
                            // A fixed-width text field takes its width from the item's maximum
                            // respondent-specify length.
                            oSymbol.Width = oMainList[idx].RespondentSpecifyMaxChars;
                        }

                        oSymbol.VariableLabel = MakeVarLabel(oJob, oMainList[idx].GetInternalLabelOrDisplayText() + " ");
                        oSymbol.DataTags.Add(strRawName);

                        return new List<ExportSymbol> { oSymbol };
                    };

                    oSymbolTable.Add(oEntry);
                }
            }

            //local method
            string MakeVarLabel(ICreateExportSymbols oJob, string strAdditionalText)
            {
                string strLabel = Name + " - ";
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header1))
                {
                    strLabel += Header1Text.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Header2))
                {
                    strLabel += Header2Text.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Question))
                {
                    strLabel += QuestionText.Text + " ";
                }
                if (oJob.SPSSVariableLabelSource.HasFlag(ExportVariableLabelSources.Additional))
                {
                    strLabel += strAdditionalText;
                }
                if (oJob.StripHtmlFromLabels)
                {
                    strLabel = HtmlStringHelpers.StripHtml(strLabel, true);
                }
                return strLabel;
            }
        }

        /// <summary>
        /// This question reports no additional managed names, so both lists are left as passed in.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {

        }

        /// <summary>
        /// There are no additional names to rename, so the table is not read.
        /// </summary>
        public void RenameAdditionalNames(Hashtable oNames)
        {
        }

        /// <summary>
        /// Adds verification results in a fixed order: script checks on the texts, the list check,
        /// the count limits against the list size, the numeric-expression checks, type-specific
        /// labels, the head tag, the custom script, and then the skip list. The texts are checked
        /// whatever the rank type, and every message is prefixed with the question name.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int page, ErrorQueryResultList errorQueryResults)
        {
            string strCustomPrefix = "Question '" + Name + "' - ";
            bool fValidMainList = true;

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, strCustomPrefix + "Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, strCustomPrefix + "Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, strCustomPrefix + "Question Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, strCustomPrefix + "Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, strCustomPrefix + "Error Text - ", true));

            //response options verification 
            PredefinedList cbxPreDefinedList = null;
            IListManager listManager = lighthouseProject.ListManager;
            // The list is found by exact name. When none matches, a single "A list must be
            // specified." error is added and every size check below is skipped.
            IQList question = listManager.FirstOrDefault(x => x.Name == RespOptsListName);

            if (question != null)
            {
                errorQueryResults.AddRange(question.CheckEmptyQuestionList(Name, lighthouseProject.ListManager));
                // The size checks compare against the list GetParentListByNameOrDefault returns
                // for the found list's name. When that returns null, the size checks are skipped
                // without any error of their own.
                cbxPreDefinedList = (PredefinedList)listManager.GetParentListByNameOrDefault(question.Name);
                if (cbxPreDefinedList == null)
                {
                    fValidMainList = false;
                }
            }
            else
            {
                fValidMainList = false;
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strCustomPrefix + "A list must be specified."));
            }

            if (fValidMainList)
            {
                if (IsDragAndDropRankType())
                {
                    // A numeric partial count above the list size is an error; for example, "6"
                    // against a 5-item list. A count held as an expression is skipped here and
                    // only checked by VerifyNumericExpression further down.
                    if (!DragAndDropRankAllItems && NumericHelpers.IsDouble(DragAndDropRankPartialItemsCount) &&
                        NumericHelpers.ToDouble(DragAndDropRankPartialItemsCount) > cbxPreDefinedList.Count)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                                                                   strCustomPrefix +
                                                                   "The number of items ranked must be less than or equal to the number of items in the list (or parent list)."));
                    }
                }
                else if (!RankAllItems)
                {
                    // The min and the max are checked on their own; neither is compared with the
                    // other.
                    if (NumericHelpers.IsDouble(MaxRankNumItems) &&
                        NumericHelpers.ToDouble(MaxRankNumItems) > cbxPreDefinedList.Count)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                                                                   strCustomPrefix +
                                                                   "The maximum number of items ranked must be less than or equal to the number of items in the list (or parent list)."));
                    }

                    if (NumericHelpers.IsDouble(MinRankNumItems) &&
                        NumericHelpers.ToDouble(MinRankNumItems) > cbxPreDefinedList.Count)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                                                                   strCustomPrefix +
                                                                   "The minimum number of items ranked must be less than or equal to the number of items in the list (or parent list)."));
                    }
                }

                // The column count only affects combo and numeric layouts, so drag types are
                // exempt from this check.
                if (!IsDragAndDropRankType() && NumColumns > cbxPreDefinedList.Count)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                                                               strCustomPrefix +
                                                               "Settings - The number of columns must be less than or equal to the number of items in the list (or parent list)."));
                }
            }

            // The expression checks run even when the list check failed, so a bad min, max or
            // partial count is still reported.
            if (!IsDragAndDropRankType() && !RankAllItems)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MinRankNumItems, strCustomPrefix + "Minimum Number of Items to Rank - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(MaxRankNumItems, strCustomPrefix + "Maximum Number of Items to Rank - ", true));
            }

            if (IsDragAndDropRankType() && !DragAndDropRankAllItems)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(DragAndDropRankPartialItemsCount, strCustomPrefix + "Number of Items to Rank - ", true));
            }

            // The three container labels are checked only for the container layout, the only
            // layout that sends them in GetQstObject.
            if (RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(DragAndDropLeftSideLabel.Text, strCustomPrefix + "Left Side Label (Unranked Items) - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(DragAndDropRightSideTopLabel.Text, strCustomPrefix + "Right Side Top Label (Ranked Items) - ", true));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(DragAndDropRightSideBottomLabel.Text, strCustomPrefix + "Right Side Bottom Label (Ranked Items) - ", true));
            }

            if (RankType == RankingQuestionInputType.COMBO)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(ComboDefaultText, strCustomPrefix + "Dropdown Default Text - ", true));
            }

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, strCustomPrefix + "HTML <head> Tag - ", true));
            if (CallJavaScript)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, strCustomPrefix + "JavaScript - ", true));
            }

            //descend into skip list to validate skip logic
            _skipList.SetSkipsFrom(Name);
            _skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, strCustomPrefix);
        }
        #endregion

        #region IProjectQstable Members

        /// <summary>
        /// Every ranking question produces a QST object, through GetQstObject.
        /// </summary>
        public bool HasQstObject => true;

        public int QstOffset { get; set; }

        /// <summary>
        /// Builds the "Rank" QST dictionary, with its list name and type always present. Most other
        /// keys appear only when their setting is in use. Script-bearing texts are converted
        /// through ScriptMethods with the authoring symbol table and configuration from
        /// CalvaVelManager, and the four text blocks are always added at the end.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            //Create the "Rank" object
            IQstItemList rankQstObject = new QstItemDictionary("Rank", true)
                {
                    { "list_name", new QstString(RespOptsListName) }
                };

            // The column count is sent only for combo and numeric layouts, the same ones
            // StudyVerify checks it for.
            if (RankType == RankingQuestionInputType.COMBO || RankType == RankingQuestionInputType.NUMERIC)
            {
                rankQstObject.Add("cols", new QstInteger(NumColumns));
            }

            string type;
            // Horizontal and vertical drag types both map to "dragAndDrop"; they are told apart by
            // the "drag_horizontal" flag added further down.
            switch (RankType)
            {
                case RankingQuestionInputType.COMBO: type = "combo"; break;
                case RankingQuestionInputType.NUMERIC: type = "numeric"; break;
                case RankingQuestionInputType.DRAG_AND_DROP_CONTAINER: type = "containers"; break;
                default: type = "dragAndDrop"; break;
            }
            rankQstObject.Add("type", new QstString(type));

            //Code for Javascript verification
            if (CallJavaScript)
            {
                IQstItemList jscriptQstObject = new QstItemDictionary("Jscript", true)
                {
                    { "call_order", new QstString(JavaScriptCallOrder.ToDescription()) },
                    { "code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)) }
                };
                // The custom script block is sent only when it is switched on; it then carries
                // both the call-order description and the converted script, even when the script
                // is empty.
                rankQstObject.Add("js_custom", jscriptQstObject);
            }

            //Javascript Head
            if (HtmlHead.Trim() != "")
            {
                rankQstObject.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            //combo
            if (RankType == RankingQuestionInputType.COMBO || RankType == RankingQuestionInputType.NUMERIC)
            {
                //<rank min="#" max="#"
                if (!RankAllItems)
                {
                    // The min and max go out only for combo and numeric layouts with partial
                    // ranking; they are converted as plain scripts, not as embedded scripts inside
                    // text.
                    rankQstObject.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MinRankNumItems, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    rankQstObject.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(MaxRankNumItems, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
            }

            if (IsDragAndDropRankType())
            {
                if (!DragAndDropRankAllItems)
                {
                    // Drag types send only a "max", taken from the partial count. For these types
                    // the min and max properties are never sent.
                    rankQstObject.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(DragAndDropRankPartialItemsCount, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
            }

            //required attribute
            if (RequireResponse)
            {
                rankQstObject.Add("required", new QstInteger(1));
            }

            //question width
            if (QuestWidth != "")
            {
                rankQstObject.Add("quest_width", new QstString(QuestWidth));
            }

            //errors
            if (ErrorString.Trim() != "")
            {
                rankQstObject.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // Rand Resp Opts
            if (RandomizeRespOpts)
            {
                // Randomizing is sent only for a predefined list; a missing list sends none.
                if ((int?)(lighthouseProject.ListManager.FirstOrDefault(x => x.Name == RespOptsListName)?.ListType) == (int)QListType.Predefined)
                {
                    // Passing a nullable int means a missing list gives null, which never equals
                    // the predefined value, so no randomizing key is sent.
                    rankQstObject.Add("rand_resp_opts", new QstInteger(1));
                }
            }

            if (RankType == RankingQuestionInputType.COMBO && ComboDefaultText.Trim() != "")
            {
                rankQstObject.Add("default_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ComboDefaultText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            //options format
            rankQstObject.Add("options_format", RespOptFormat.GetQstObjectPostFormat());

            if (IsDragAndDropRankType())
            {
                if (RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
                {
                    // Vertical is the form drag-and-drop takes when this flag is absent.
                    rankQstObject.Add("drag_horizontal", new QstInteger(1));
                }

                if (!DragAndDropDisplayRankNumber)
                {
                    rankQstObject.Add("hide_rank", new QstInteger(1));
                }

                // The button format is sent only when item backgrounds and borders are shown. The
                // border width is included only when it is not blank, while the background and
                // border colors always go through GetNewColor.
                if (DragAndDropDisplayItemBackgroundBorder)
                {
                    // Item format
                    IQstItemList dragAndDropItemRankFormatQstObject = new QstItemDictionary("ButtonOptions", true)
                    {
                        { "background_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropItemBackgroundColor) }
                    };

                    if (!string.IsNullOrWhiteSpace(DragAndDropItemBorderWidth))
                    {
                        dragAndDropItemRankFormatQstObject.Add("border_width", new QstString(DragAndDropItemBorderWidth));
                    }

                    dragAndDropItemRankFormatQstObject.Add("border_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropItemBorderColor));

                    rankQstObject.Add("button_format", dragAndDropItemRankFormatQstObject);
                }

                // The rank-number format is sent only when rank numbers are shown; when they are
                // hidden, "hide_rank" is sent instead.
                if (DragAndDropDisplayRankNumber)
                {
                    // Rank number format
                    IQstItemList dragAndDropNumberFormatQstObject = new QstItemDictionary("RankFormat", true)
                    {
                        { "background_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropRankNumberBackgroundColor) }
                    };

                    if (!string.IsNullOrWhiteSpace(DragAndDropRankNumberBorderWidth))
                    {
                        dragAndDropNumberFormatQstObject.Add("border_width", new QstString(DragAndDropRankNumberBorderWidth));
                    }

                    dragAndDropNumberFormatQstObject.Add("border_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropRankNumberBorderColor));
                    dragAndDropNumberFormatQstObject.Add("text_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropRankNumberTextColor));

                    if (dragAndDropNumberFormatQstObject.Count == 0)
                    {
                        dragAndDropNumberFormatQstObject = null;
                    }

                    rankQstObject.Add("rank_format", dragAndDropNumberFormatQstObject);
                }

                // Unranked opacity and item width apply only to the two button layouts, while
                // height, justification and padding below apply to all three drag types.
                if (RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL || RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
                {
                    if (DragAndDropUnrankedOpacity != "")
                    {
                        rankQstObject.Add("unranked_opacity", new QstString(DragAndDropUnrankedOpacity));
                    }
                }

                if (DragAndDropResponseOptionHeight != "")
                {
                    rankQstObject.Add("draggable_height", new QstString(DragAndDropResponseOptionHeight));
                }

                if (RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL || RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
                {
                    if (DragAndDropResponseOptionWidth != "")
                    {
                        rankQstObject.Add("draggable_width", new QstString(DragAndDropResponseOptionWidth));
                    }
                }

                if (DragAndDropResponseOptionJustification != ElementAlignment.DEFAULT)
                {
                    // The justification is sent as its description in lower case, and only when it
                    // is not DEFAULT.
                    rankQstObject.Add("draggable_justification", new QstString(DragAndDropResponseOptionJustification.ToDescription().ToLower()));
                }

                if (DragAndDropResponseOptionPadding != "")
                {
                    rankQstObject.Add("draggable_padding", new QstString(DragAndDropResponseOptionPadding));
                }

                // One-click ranking goes out only for the button layouts, the same ones
                // PrintToFile shows that option for.
                if (RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL || RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
                {
                    if (DragAndDropOneClickRank)
                    {
                        rankQstObject.Add("one_click_rank", new QstInteger(1));
                    }

                }

                // The container layout sends its width and two container dictionaries. Each
                // container carries its labels and either "hide_container" or, when its background
                // and border are shown, a non-blank border width and the two colors.
                if (RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
                {
                    if (DragAndDropContainerWidth != "")
                    {
                        rankQstObject.Add("container_width", new QstString(DragAndDropContainerWidth));
                    }

                    // Left/Unused Container
                    IQstItemList ddUnusedContainerQstObject = new QstItemDictionary("UnusedContainer", true)
                    {
                        { "label", DragAndDropLeftSideLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager) }
                    };

                    if (!DragAndDropDisplayLeftContainerBackgroundBorder)
                    {
                        ddUnusedContainerQstObject.Add("hide_container", new QstInteger(1));
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DragAndDropLeftContainerBorderWidth))
                        {
                            ddUnusedContainerQstObject.Add("border_width", new QstString(DragAndDropLeftContainerBorderWidth));
                        }
                        ddUnusedContainerQstObject.Add("border_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropLeftContainerBorderColor));
                        ddUnusedContainerQstObject.Add("background_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropLeftContainerBackgroundColor));
                    }

                    if (ddUnusedContainerQstObject.Count == 0)
                    {
                        ddUnusedContainerQstObject = null;
                    }

                    rankQstObject.Add("unused_container", ddUnusedContainerQstObject);

                    // Right/Ranked Container
                    IQstItemList ddRankedContainerQstObject = new QstItemDictionary("RankedContainer", true)
                    {
                        { "top_label", DragAndDropRightSideTopLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager) },
                        { "bottom_label", DragAndDropRightSideBottomLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager) }
                    };

                    if (!DragAndDropDisplayRightContainerBackgroundBorder)
                    {
                        ddRankedContainerQstObject.Add("hide_container", new QstInteger(1));
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(DragAndDropRightContainerBorderWidth))
                        {
                            ddRankedContainerQstObject.Add("border_width", new QstString(DragAndDropRightContainerBorderWidth));
                        }
                        ddRankedContainerQstObject.Add("border_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropRightContainerBorderColor));
                        ddRankedContainerQstObject.Add("background_color", ZaldeVia.Extensions.QstItemExtensions.GetNewColor(DragAndDropRightContainerBackgroundColor));
                    }

                    if (ddRankedContainerQstObject.Count == 0)
                    {
                        ddRankedContainerQstObject = null;
                    }

                    rankQstObject.Add("ranked_container", ddRankedContainerQstObject);
                }
            }

            //header
            //question header 1 <header1>
            rankQstObject.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            //question header 2 <header2>
            rankQstObject.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            //question text <body>
            rankQstObject.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            //footer <footer>
            rankQstObject.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return rankQstObject;
        }

        /// <summary>
        /// Gets the QST object for this question.
        /// </summary>
        /// <returns>Qst value.</returns>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            IQstItemList questQstObject = new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}")
            {
                { "name", new QstString(Name) },
                { "type", new QstInteger(QuestionType.ToQstType()) },
                { "offset", new QstOffset(QstOffset) },
            };

            //Add the skips if applicable
            var skipList = _skipList.GetSkips(SkipType.PRE_SKIP);
            // The skips are read through the field, so the name last stamped on the list is used,
            // not necessarily the current one.
            if (skipList.Count > 0)
            {
                questQstObject.Add("pre_skip", skipList.GetQstObject(scriptManager));
            }

            skipList = _skipList.GetSkips(SkipType.POST_SKIP);
            if (skipList.Count > 0)
            {
                questQstObject.Add("post_skip", skipList.GetQstObject(scriptManager));
            }

            return questQstObject;
        }

        public string GetListName(ILighthouseProject p, string symbol)
        {
            // The same list name is returned whatever symbol is asked for, because every variable
            // of this question comes from one list.
            return RespOptsListName;
        }

        public IEnumerable<string> GetUsedLists()
        {
            // The list name is yielded even when it is empty, so callers receive exactly one
            // entry.
            yield return RespOptsListName;
        }

        /// <summary>
        ///Gets the category type for the export Symbol's question Type
        /// </summary>
        /// <returns> Question Category </returns>
        public DataCategory Category
        {
            get { return DataCategory.Ranking; }
        }

        /// <summary>
        /// Returns the Value Labels in an IList of Objects
        /// </summary>
        /// <returns>List of value labels</returns>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject p, string exportName)
        {
            // Callers receive null rather than an empty list.
            return null;
        }


        /// <summary>
        /// Export symbols for this question are created through its upload symbols; this lookup is not supported.
        /// </summary>
        /// <param name="lighthouseProject"></param>
        /// <param name="strExportName">Export Symbol Name</param>
        /// <param name="oProfile">Job Info Interface</param>
        /// <returns>Updated Export Symbol</returns>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Is the specified question type one of the new Drag and Drop types
        /// </summary>
        /// <returns></returns>
        private bool IsDragAndDropRankType()
        {
            // COMBO, NUMERIC and any other value count as non-drag types; every branch between the
            // min/max settings and the drag-and-drop settings goes through this test.
            if (RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER || RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL || RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
