/*
 * Holds the settings of a must-have question: its texts, its layout options, and the at-least and
 * at-most labels with their left or right locations. The labels are kept as three parallel compact
 * lists. Each list has one entry per Normal attribute whose SequenceOrder is not zero.
 * ProcessMessage keeps these lists aligned when attributes are added, deleted or moved, or when
 * the parent list changes. It spreads them into arrays indexed by attribute position, adjusts
 * those arrays, and compacts them again. StudyVerify passes the header, footer, body, error,
 * side-panel and label texts to script verification. GetQstObject turns the settings into a
 * question dictionary and converts free texts to embedded Perl. Save writes fields in exactly the
 * order LoadVersion4 reads them, while older versions fill the per-attribute lists from the single
 * all-attribute labels, sized by the attributeCount dependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using QstString = BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstString;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// One instance acts at once as message listener, persisted project data, study node and
    /// preview participant, so its label lists are state shared across all these roles.
    /// </summary>
    public class AcbcMustHaveQuestionSettings : IAcbcQuestionSettings, IMessageEventListener, IPersistProjectData,
        IStudyNode, ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Starts with the default texts and alignments. The per-attribute lists start empty, and
        /// AttributesWithSequenceOrder stays null until the first ProcessMessage builds it from the
        /// attribute list.
        /// </summary>
        public AcbcMustHaveQuestionSettings()
        {
            ShowAttributeLabel = DefaultableYesNo.DEFAULT;
            SidePanelPosition = ElementAlignment.LEFT;
            TaskAlign = ElementAlignment.DEFAULT;
            QuestionWidth = "";
            TaskWidth = "";
            OptionDisplay = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            // Header 1 defaults to an embedded script call between [% %] markers rather than
            // literal text, so it goes through StudyVerify's script check like any typed text.
            Header1Text = new FormattedText("") { Text = "[%ACBCMustHaveText()%]" };
            Header2Text = new FormattedText("");
            AtLeastLabelsAllAtts = "";
            AtMostLabelsAllAtts = "";
            AtLeastLabels = new List<string>();
            AtMostLabels = new List<string>();
            LabelSeparator = " - ";
            NoneOfTheAbove = "None of these is an absolute requirement.";
            NoRulesExistLabel =
                "We don't want to jump to conclusions, but we've noticed that you've selected XXXXXXs with certain characteristics shown below. If any of these is an <b>absolute requirement</b>, it would be helpful to know.  If so, please check the <b>one most important</b> feature, so we can just focus on XXXXXXs that meet your needs.";
            // This default embeds a script call between [% %] markers, so it is verified and
            // converted to embedded Perl like the other labels.
            RulesExistLabel =
                "In addition to:<br><br>[%ACBCMustHaveRules()%]<br><br>Are there any other absolute requirements?";

            BodyText = new FormattedText("");
            SidePanel = "This is a side panel for text and/or graphics.";

            // Per-attribute mode is off by default, so StudyVerify checks the two all-attribute
            // label texts rather than the lists.
            LeastMostLabelPerAttributeMode = false;
            LeastMostLabelLocations = new List<ElementAlignment>();
            LeastMostLabelLocationAllAtts = ElementAlignment.LEFT;
        }

        /// <summary>
        /// Lists and formatted texts are copied so edits to the clone do not reach the original. A
        /// null AttributesWithSequenceOrder stays null, so ProcessMessage on the clone builds it
        /// from the attributes.
        /// </summary>
        public AcbcMustHaveQuestionSettings Clone()
        {
            return new AcbcMustHaveQuestionSettings
            {
                ErrorText = ErrorText,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                OptionDisplay = OptionDisplay.Clone(),
                AttributesWithSequenceOrder = AttributesWithSequenceOrder != null
                    ? new List<int>(AttributesWithSequenceOrder)
                    : null,
                AtLeastLabelsAllAtts = AtLeastLabelsAllAtts,
                AtMostLabelsAllAtts = AtMostLabelsAllAtts,
                AtLeastLabels = AtLeastLabels.ToList(),
                AtMostLabels = AtMostLabels.ToList(),
                LabelSeparator = LabelSeparator,
                NoneOfTheAbove = NoneOfTheAbove,
                NoRulesExistLabel = NoRulesExistLabel,
                RulesExistLabel = RulesExistLabel,
                BodyText = BodyText.Clone(),
                SidePanel = SidePanel,
                QuestionWidth = QuestionWidth,
                ShowAttributeLabel = ShowAttributeLabel,
                SidePanelPosition = SidePanelPosition,
                TaskAlign = TaskAlign,
                TaskWidth = TaskWidth,
                LeastMostLabelPerAttributeMode = LeastMostLabelPerAttributeMode,
                LeastMostLabelLocations = LeastMostLabelLocations.ToList(),
                LeastMostLabelLocationAllAtts = LeastMostLabelLocationAllAtts
                
            };
        }

        /// <summary>
        /// Entry i is the attribute-list position that AtLeastLabels[i], AtMostLabels[i] and
        /// LeastMostLabelLocations[i] belong to.
        /// </summary>
        public List<int> AttributesWithSequenceOrder { get; set; }
        /// <summary>
        /// A compact list, parallel to AtMostLabels and LeastMostLabelLocations, in the order of
        /// AttributesWithSequenceOrder rather than the full attribute list. Example: with positions
        /// [0, 3], entry 1 labels the attribute at position 3.
        /// </summary>
        public List<string> AtLeastLabels { get; set; }
        /// <summary>
        /// A single at-least text, checked instead of the list when LeastMostLabelPerAttributeMode
        /// is false. File versions 1 to 3 copy it into every list entry on load.
        /// </summary>
        public string AtLeastLabelsAllAtts { get; set; }
        public List<string> AtMostLabels { get; set; }
        public string AtMostLabelsAllAtts { get; set; }
        /// <summary>
        /// Chooses between the per-attribute lists and the two all-attribute texts in StudyVerify.
        /// A parent-list change switches it back to false.
        /// </summary>
        public bool LeastMostLabelPerAttributeMode { get; set; }
        /// <summary>
        /// Saved as 0 or 1, so only LEFT and RIGHT survive a save. ReturnListOfLabels turns DEFAULT
        /// into LEFT.
        /// </summary>
        public List<ElementAlignment> LeastMostLabelLocations { get; set; }
        /// <summary>
        /// Saved as its raw integer value, unlike the per-attribute locations, so DEFAULT survives
        /// a save here.
        /// </summary>
        public ElementAlignment LeastMostLabelLocationAllAtts { get; set; }
        public FormattedText BodyText { get; set; }
        public string LabelSeparator { get; set; }
        public string NoneOfTheAbove { get; set; }
        public string NoRulesExistLabel { get; set; }
        public FormattedText OptionDisplay { get; set; }
        /// <summary>
        /// An empty string keeps quest_width out of the output dictionary, as an empty TaskWidth
        /// does for task_width. Non-empty widths are passed through as typed, without script
        /// conversion.
        /// </summary>
        public string QuestionWidth { get; set; }
        public string RulesExistLabel { get; set; }
        /// <summary>
        /// DEFAULT defers to the exercise's ShowAttLabels in GetQstObject. YES always shows labels,
        /// and any other value hides them.
        /// </summary>
        public DefaultableYesNo ShowAttributeLabel { get; set; }
        /// <summary>
        /// When this is empty, GetQstObject leaves out both the side panel text and its position.
        /// </summary>
        public string SidePanel { get; set; }
        public ElementAlignment SidePanelPosition { get; set; }
        public ElementAlignment TaskAlign { get; set; }
        public string TaskWidth { get; set; }

        /// <summary>
        /// Fallback label texts. They are used for attribute slots with no carried-over label in
        /// ReturnListOfLabels, for empty lists in version 4 files, and after a parent-list change.
        /// </summary>
        public const string AtLeastLabelDefaultText = "At least: ";
        public const string AtMostLabelDefaultText = "At most: ";

        /// <summary>
        /// Written first by Save and compared by Load. A file with any other number is read only
        /// through the conversion path.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// Appends verification results to errorQueryResults for each text that can hold script,
        /// using a location prefix built from the incoming errorPrefix. Example: an incoming prefix
        /// "P - " yields "P - " plus the description of QuestionType.AcbcMustHave plus " Questions
        /// - Header 1 - " for Header 1. OptionDisplay and the width fields are not checked.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults,
            string errorPrefix)
        {
            // errorPrefix is a by-value string parameter, so extending it here leaves the caller's
            // string unchanged.
            errorPrefix += EnumerationExtensions.ToDescription(QuestionType.AcbcMustHave) + " Questions - ";

            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, Header1Text.Text,
                    errorPrefix + "Header 1 - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, Header2Text.Text,
                    errorPrefix + "Header 2 - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, FooterText.Text, errorPrefix + "Footer - "));

            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, this.BodyText.Text, errorPrefix + "Question Body - Body Text - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, ErrorText, errorPrefix + "Error Text - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, SidePanel,
                    errorPrefix + "Side Panel (for displaying optional graphic) - Side Panel Text - "));

            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, this.NoRulesExistLabel, errorPrefix + "Question Body - No Rules Exist Label - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, this.RulesExistLabel, errorPrefix + "Question Body - Rules Exist Label - "));
            // Only the active label set is checked. In per-attribute mode that is the two lists;
            // otherwise it is the two all-attribute texts.
            if (this.LeastMostLabelPerAttributeMode == true)
            {
                for (int i = 0; i < this.AtLeastLabels.Count; i++)
                {
                    // The attribute number is i + 1, a position in the compact list. So "Attribute
                    // 1" is the first attribute that has labels, not necessarily the first in the
                    // attribute list.
                    errorQueryResults.AddRange(
                        CalvaVelExtensions.VerifyScript(lighthouseProject, this.AtLeastLabels[i], errorPrefix + "Attribute Level Settings" + " - At Least Label - " + $"Attribute {i + 1}"));
                }
                for (int i = 0; i < this.AtMostLabels.Count; i++)
                {
                    errorQueryResults.AddRange(
                        CalvaVelExtensions.VerifyScript(lighthouseProject, this.AtMostLabels[i], errorPrefix + "Attribute Level Settings" + " - At Most Label - " + $"Attribute {i + 1}"));
                }
            }
            else
            {
                errorQueryResults.AddRange(
                    CalvaVelExtensions.VerifyScript(lighthouseProject, this.AtLeastLabelsAllAtts, errorPrefix + "Attribute Level Settings" + " - At Least Label"));
                errorQueryResults.AddRange(
                    CalvaVelExtensions.VerifyScript(lighthouseProject, this.AtMostLabelsAllAtts, errorPrefix + "Attribute Level Settings" + " - At Most Label"));
            }
            // The separator and the none-of-the-above text are checked in either mode.
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, this.LabelSeparator, errorPrefix + "Attribute Level Settings" + " - Label Separator - "));
            errorQueryResults.AddRange(
                CalvaVelExtensions.VerifyScript(lighthouseProject, this.NoneOfTheAbove, errorPrefix + "Attribute Level Settings" + " - None of the Above Label - "));

        }

        /// <summary>
        /// Builds a dictionary named ACBCMustHave. Width, task alignment, side panel and error text
        /// keys are added only when set. Free texts are converted from embedded script to embedded
        /// Perl with the authoring symbol table and configuration of scriptManager.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager, AcbcExercise oExercise)
        {
            var dict = new QstItemDictionary("ACBCMustHave");

            if (QuestionWidth != "")
            {
                dict.Add("quest_width", new QstString(QuestionWidth));
            }

            if (TaskWidth != "")
            {
                dict.Add("task_width", new QstString(TaskWidth));
            }

            // The alignment goes out as its lowercased enum description. DEFAULT adds no key.
            if (TaskAlign != ElementAlignment.DEFAULT)
            {
                dict.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
            }
            
            // The none-of-the-above text and the two rule labels are always emitted, even when
            // empty.
            dict.Add("none_above",
                new QstString(NoneOfTheAbove.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                    scriptManager.AuthoringConfiguration)));

            dict.Add("no_rules_text",
                new QstString(NoRulesExistLabel.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                    scriptManager.AuthoringConfiguration)));

            dict.Add("rules_exist_text",
                new QstString(RulesExistLabel.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                    scriptManager.AuthoringConfiguration)));

            // Example: with ShowAttributeLabel DEFAULT and oExercise.ShowAttLabels true, labels
            // are shown. With a value other than DEFAULT or YES they are hidden whatever the
            // exercise says.
            if ((ShowAttributeLabel == DefaultableYesNo.DEFAULT && oExercise.ShowAttLabels) ||
                (ShowAttributeLabel == DefaultableYesNo.YES))
            {
                dict.Add("show_att_labels", new QstInteger(1));
                // The separator is emitted only together with show_att_labels.
                dict.Add("label_separator",
                    new QstString(LabelSeparator.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                        scriptManager.AuthoringConfiguration)));
            }
            
            if (SidePanel != "")
            {
                dict.Add("side_panel_text",
                    new QstString(SidePanel.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                        scriptManager.AuthoringConfiguration)));
                // The position is sent only together with side panel text, so a panel without text
                // adds neither key.
                dict.Add("side_panel_position", new QstString(SidePanelPosition.ToDescription().ToLower()));
            }

            // An empty error text adds no errtxt key.
            if (ErrorText != "")
            {
                dict.Add("errtxt",
                    new QstString(ErrorText.EmbeddedScriptToEmbeddedPerl(scriptManager.AuthoringSymbolTable,
                        scriptManager.AuthoringConfiguration)));
            }

            // The four formatted texts are always added, even when empty. OptionDisplay goes out
            // in its flag format, which takes no script manager.
            dict.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
            dict.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
            dict.Add("body", BodyText.GetQstObjectTextFormat(scriptManager));
            dict.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
            dict.Add("options", OptionDisplay.GetQstObjectFlagFormat());

            return dict;
        }

        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public FormattedText FooterText { get; set; }
        public string ErrorText { get; set; }
        
        /// <summary>
        /// Explicit interface member: the listener is identified by the runtime type name, so a
        /// subclass gets its own id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Handles attribute-list events by remapping the stored labels to the new attribute
        /// positions. Other message types only trigger the first-time build of
        /// AttributesWithSequenceOrder. dependencies must hold an ILighthouseProject under
        /// "ILighthouseProject" and an AcbcAttributeListManager under "AcbcAttributeListManager". A
        /// new MessageEventResponse is returned in every case.
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            var attributeListManager = (AcbcAttributeListManager)dependencies["AcbcAttributeListManager"];
            // Built on the first message and rebuilt by ReturnListOfLabels after each change. It
            // holds the positions of Normal attributes whose SequenceOrder is not zero, in list
            // order. Every handler below maps labels through these positions.
            if (AttributesWithSequenceOrder == null)
            {
                this.AttributesWithSequenceOrder = new List<int>();
                for (int i = 0; i < attributeListManager.Attributes.Count; i++)
                    if (attributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal &&
                        ((AcbcAttribute)attributeListManager.Attributes[i]).SequenceOrder != 0)
                        this.AttributesWithSequenceOrder.Add(i);
            }

            // Matches on the runtime type of the event. The local functions below read
            // messageEvent, lighthouseProject and attributeListManager as captured from this call.
            switch (messageEvent)
            {
                case ListItemsAddedEvent listItemsAddedEvent:
                    HandleAddEvent();
                    break;

                case ListItemsDeletedEvent listItemsDeletedEvent:
                    HandleDeleteEvent();
                    break;

                case ListItemsMovedEvent listItemsMovedEvent:
                    HandleMovedEvent();
                    break;

                case ParentListChangedEvent parentListChangedEvent:
                    HandleParentListChange();
                    break;
            }

            return new MessageEventResponse();

            // Spreads the compact lists into arrays indexed by attribute-list position, sized to
            // the current attribute count. Example: positions [0, 3] with at-least labels [A, B]
            // and four attributes give fullAtLeast [A, null, null, B].
            void FillFullArrays(out string[] fullAtLeast, out string[] fullAtMost, out ElementAlignment[] fullLocations)
            {
                fullAtLeast = new string[attributeListManager.Attributes.Count];
                fullAtMost = new string[attributeListManager.Attributes.Count];
                fullLocations = new ElementAlignment[attributeListManager.Attributes.Count];
                for (var i = 0; i < AttributesWithSequenceOrder.Count; i++)
                {
                    // An entry of AttributesWithSequenceOrder that has no stored label is left
                    // empty here. ReturnListOfLabels then gives it the default texts. The same
                    // index is also read from AtMostLabels and LeastMostLabelLocations, so all
                    // three lists must be at least as long as AtLeastLabels. A position of -1 belongs
                    // to a deleted attribute, whose labels are dropped.
                    if (i >= this.AtLeastLabels.Count || AttributesWithSequenceOrder[i] < 0)
                        continue;
                    fullAtLeast[AttributesWithSequenceOrder[i]] = this.AtLeastLabels[i];
                    fullAtMost[AttributesWithSequenceOrder[i]] = this.AtMostLabels[i];
                    fullLocations[AttributesWithSequenceOrder[i]] = this.LeastMostLabelLocations[i];
                }
            }

            // Rebuilds AttributesWithSequenceOrder from the attributes as they now stand, then the
            // three compact lists in its order. Empty slots get the default "At least: " and "At
            // most: " texts, and a DEFAULT alignment becomes LEFT. Afterwards all three lists have
            // exactly AttributesWithSequenceOrder.Count entries.
            void ReturnListOfLabels(string[] fullAtLeast, string[] fullAtMost, ElementAlignment[] fullLocations)
            {
                // Positions come from the attributes as they now stand, not from the adjusted
                // stored positions. So an attribute whose SequenceOrder became zero or non-zero
                // loses or gains its slot here.
                AttributesWithSequenceOrder = Enumerable.Range(0, attributeListManager.Attributes.Count).Where(i => attributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal &&
                    ((AcbcAttribute)attributeListManager.Attributes[i]).SequenceOrder != 0).ToList();
                AtLeastLabels.Clear();
                AtMostLabels.Clear();
                LeastMostLabelLocations.Clear();

                foreach (var itr in this.AttributesWithSequenceOrder)
                {
                    AtLeastLabels.Add(fullAtLeast[itr] ?? AtLeastLabelDefaultText);
                    AtMostLabels.Add(fullAtMost[itr] ?? AtMostLabelDefaultText);
                    LeastMostLabelLocations.Add(fullLocations[itr] == ElementAlignment.DEFAULT
                        ? ElementAlignment.LEFT
                        : fullLocations[itr]);
                }
            }

            void HandleAddEvent()
            {
                // Events for any other list are ignored, so labels only follow changes to the
                // attribute list or its parent list, as the attributes do.
                if (!lighthouseProject.ListManager.IsListOrIsParentList(((ListItemsAddedEvent)messageEvent).ListName, attributeListManager.AttributeListName))
                    return;

                // The attributes are already inserted, so stored positions at or after the insert
                // move up with their attributes before the labels are expanded.
                AttributesWithSequenceOrder = AttributesWithSequenceOrder.Select(p => p >= ((ListItemsAddedEvent)messageEvent).InsertIndex ? p + ((ListItemsAddedEvent)messageEvent).InsertCount : p).ToList();
                // Example: stored positions [0, 1, 4] with InsertIndex 1 and InsertCount 2 become
                // [0, 3, 6]. The new attributes at 1 and 2 have no labels, so they get the
                // defaults if they qualify.
                FillFullArrays(out var fullAtLeast, out var fullAtMost, out var fullLocations);

                ReturnListOfLabels(fullAtLeast, fullAtMost, fullLocations);
            }

            void HandleDeleteEvent()
            {
                if (!lighthouseProject.ListManager.IsListOrIsParentList(((ListItemsDeletedEvent)messageEvent).ListName, attributeListManager.AttributeListName))
                    return;

                // The attributes are already removed, so stored positions move down past the
                // deleted ones, and a deleted attribute's position becomes -1.
                var deletedItems = ((ListItemsDeletedEvent)messageEvent).Items;
                // Example: stored positions [0, 2, 3] with item 2 deleted become [0, -1, 2].
                // Position 3 drops by one because one deleted index lies below it, and the labels
                // stored for old position 2 are dropped.
                AttributesWithSequenceOrder = AttributesWithSequenceOrder.Select(p => deletedItems.Contains(p) ? -1 : p - deletedItems.Count(d => d < p)).ToList();
                FillFullArrays(out var fullAtLeast, out var fullAtMost, out var fullLocations);

                ReturnListOfLabels(fullAtLeast, fullAtMost, fullLocations);
                
            }

            // Only Up and Down are handled, and any other direction leaves the labels unchanged.
            // Unlike add and delete, the list name must equal the attribute list name exactly, so
            // moves in a parent list are ignored.
            void HandleMovedEvent()
            {
                switch (((ListItemsMovedEvent)messageEvent).Direction)
                {
                    case MoveDirection.Up:
                        {
                            MoveUp();
                            break;
                        }
                    case MoveDirection.Down:
                        {
                            MoveDown();
                            break;
                        }
                }

                void MoveUp()
                {
                    if (attributeListManager.AttributeListName !=
                        ((ListItemsMovedEvent)messageEvent).ListName)
                        return;

                    // Only the first moved item is used. The stored positions are not shifted
                    // first: the labels are spread at their old positions and then swapped with
                    // the neighbour above, so they follow the moved attribute.
                    var moveIdx = ((ListItemsMovedEvent)messageEvent).Items.First();
                    FillFullArrays(out var fullAtLeast, out var fullAtMost, out var fullLocations);

                    // Example: label X at position 1 and Y at position 2, with item 2 moved up,
                    // end as Y at 1 and X at 2. ReturnListOfLabels then compacts them in that new
                    // order.
                    fullAtLeast.Swap(moveIdx, moveIdx - 1);
                    fullAtMost.Swap(moveIdx, moveIdx - 1);
                    fullLocations.Swap(moveIdx, moveIdx - 1);

                    ReturnListOfLabels(fullAtLeast, fullAtMost, fullLocations);
                }
                
                void MoveDown()
                {
                    if (attributeListManager.AttributeListName !=
                        ((ListItemsMovedEvent)messageEvent).ListName)
                        return;

                    // Works like MoveUp, but swaps with the following position, moveIdx + 1.
                    var moveIdx = ((ListItemsMovedEvent)messageEvent).Items.First();
                    FillFullArrays(out var fullAtLeast, out var fullAtMost,out var fullLocations);

                    fullAtLeast.Swap(moveIdx, moveIdx + 1);
                    fullAtMost.Swap(moveIdx, moveIdx + 1);
                    fullLocations.Swap(moveIdx, moveIdx + 1);

                    ReturnListOfLabels(fullAtLeast, fullAtMost, fullLocations);
                }
            }

            // Resets all three lists to defaults sized by the parent list's Count and turns
            // per-attribute mode off, so any custom per-attribute labels are discarded. The
            // event's list name must equal the attribute list name exactly.
            void HandleParentListChange()
            {
                if (((ParentListChangedEvent)messageEvent).ListName != attributeListManager.AttributeListName)
                    return;
                var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(((ParentListChangedEvent)messageEvent).ListName);
                AtLeastLabels.Clear();
                AtLeastLabels.Fill(AtLeastLabelDefaultText, parentList.Count);
                AtMostLabels.Clear();
                AtMostLabels.Fill(AtMostLabelDefaultText, parentList.Count);
                LeastMostLabelLocations.Clear();
                LeastMostLabelLocations.Fill(ElementAlignment.LEFT, parentList.Count);
                
                LeastMostLabelPerAttributeMode = false;
            }
        }

        /// <summary>
        /// Reads the version number first, then the fields of that version. attributeCount must be
        /// in dependencies, and it sizes the per-attribute lists where a file has no per-attribute
        /// data. A version other than the current one is read only if reader.ShouldConvert()
        /// agrees. Otherwise ProjectConversionCanceledException is thrown before the version is
        /// checked, so an unknown version then ends as a cancel rather than as
        /// InvalidFileVersionException.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            var attributeCount = (int)dependencies["attributeCount"];

            var version = reader.ReadLineInt32();
            if (version != CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 4:
                    LoadVersion4();
                    break;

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
                    // Reached only for versions other than 1 to 4 once conversion was accepted.
                    // reader.Line is passed to the exception.
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Reads fields in exactly the order Save writes them, so a change to one must be made
            // to the other. Here the two all-attribute texts are single lines, not text blocks.
            void LoadVersion4()
            {
                ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
                SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
                QuestionWidth = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                OptionDisplay.Load(reader, projectConversion, dependencies);
                AtLeastLabelsAllAtts = reader.ReadLine();
                AtMostLabelsAllAtts = reader.ReadLine();
                AtLeastLabels = reader.ReadLineList();
                // An empty stored list is replaced by default texts sized by attributeCount, so an
                // empty saved list does not leave the question without labels.
                if (AtLeastLabels.Count == 0)
                {
                    this.AtLeastLabels.Fill(AtLeastLabelDefaultText, attributeCount);
                }
                AtMostLabels = reader.ReadLineList();
                if (AtMostLabels.Count == 0)
                {
                    this.AtMostLabels.Fill(AtMostLabelDefaultText, attributeCount);
                }
                this.LabelSeparator = reader.ReadTextBlock();
                this.NoneOfTheAbove = reader.ReadTextBlock();
                this.NoRulesExistLabel = reader.ReadTextBlock();
                this.RulesExistLabel = reader.ReadTextBlock();
                this.SidePanel = reader.ReadTextBlock();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                BodyText.Load(reader, projectConversion, dependencies);
                ErrorText = reader.ReadLine();
                LeastMostLabelPerAttributeMode = reader.ReadLineBoolean();
                // A shorter location array is padded with zeros, which LrOptionToEnum maps to
                // LEFT, while a longer one is kept whole. Example: [1, 0] with five at-least
                // labels becomes [1, 0, 0, 0, 0], that is RIGHT followed by four LEFT.
                var lmLocationIntArray = reader.ReadLineInt32Array();
                if (lmLocationIntArray.Length < AtLeastLabels.Count)
                {
                    var intArrayToCopyInto = new int[AtLeastLabels.Count];
                    lmLocationIntArray.CopyTo(intArrayToCopyInto, 0);
                    lmLocationIntArray = new int[AtLeastLabels.Count];
                    intArrayToCopyInto.CopyTo(lmLocationIntArray, 0);
                }
                LeastMostLabelLocations = lmLocationIntArray.Select(LrOptionToEnum).ToList();
                LeastMostLabelLocationAllAtts = (ElementAlignment)reader.ReadLineInt32();
            }

            // Version 3 has only the all-attribute texts, stored as text blocks, and each of the
            // attributeCount list entries gets a copy of them. Per-attribute mode and the
            // all-attribute location are not read and keep their current values, and locations are
            // filled with LEFT.
            void LoadVersion3()
            {
                ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
                SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
                QuestionWidth = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                this.OptionDisplay.Load(reader, projectConversion, dependencies);
                this.AtLeastLabelsAllAtts = reader.ReadTextBlock();
                this.AtMostLabelsAllAtts = reader.ReadTextBlock();
                AtLeastLabels.Clear();
                AtMostLabels.Clear();
                for (var i = 0; i < attributeCount; i++)
                {
                    AtLeastLabels.Add(AtLeastLabelsAllAtts);
                    AtMostLabels.Add(AtMostLabelsAllAtts);
                }
                this.LabelSeparator = reader.ReadTextBlock();
                this.NoneOfTheAbove = reader.ReadTextBlock();
                this.NoRulesExistLabel = reader.ReadTextBlock();
                this.RulesExistLabel = reader.ReadTextBlock();
                this.SidePanel = reader.ReadTextBlock();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                BodyText.Load(reader, projectConversion, dependencies);
                ErrorText = reader.ReadLine();
                LeastMostLabelLocations = new List<ElementAlignment>();
                LeastMostLabelLocations.Fill(ElementAlignment.LEFT, attributeCount);
            }

            // Two leading integers and a later one are read only to advance the reader, then
            // discarded. Body text is a plain text block read before the side panel and assigned
            // to BodyText.Text, followed by one skipped line. Widths and task alignment are not
            // read and keep their current values.
            void LoadVersion2()
            {
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
                SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
                reader.ReadLineInt32();
                OptionDisplay.Load(reader, projectConversion, dependencies);
                AtLeastLabelsAllAtts = reader.ReadTextBlock();
                AtMostLabelsAllAtts = reader.ReadTextBlock();
                AtLeastLabels.Clear();
                AtMostLabels.Clear();
                for (var i = 0; i < attributeCount; i++)
                {
                    AtLeastLabels.Add(AtLeastLabelsAllAtts);
                    AtMostLabels.Add(AtMostLabelsAllAtts);
                }
                LabelSeparator = reader.ReadTextBlock();
                NoneOfTheAbove = reader.ReadTextBlock();
                NoRulesExistLabel = reader.ReadTextBlock();
                RulesExistLabel = reader.ReadTextBlock();
                this.BodyText.Text = reader.ReadTextBlock();
                SidePanel = reader.ReadTextBlock();
                reader.ReadLine();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                ErrorText = reader.ReadLine();
                LeastMostLabelLocations = new List<ElementAlignment>();
                LeastMostLabelLocations.Fill(ElementAlignment.LEFT, attributeCount);
            }

            // Same layout as version 2 but without the trailing error text, so ErrorText keeps its
            // current value.
            void LoadVersion1()
            {
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                ShowAttributeLabel = (DefaultableYesNo)reader.ReadLineInt32();
                SidePanelPosition = (ElementAlignment)reader.ReadLineInt32();
                reader.ReadLineInt32();
                OptionDisplay.Load(reader, projectConversion, dependencies);
                AtLeastLabelsAllAtts = reader.ReadTextBlock();
                AtMostLabelsAllAtts = reader.ReadTextBlock();
                AtLeastLabels.Clear();
                AtMostLabels.Clear();
                for (var i = 0; i < attributeCount; i++)
                {
                    AtLeastLabels.Add(AtLeastLabelsAllAtts);
                    AtMostLabels.Add(AtMostLabelsAllAtts);
                }
                LabelSeparator = reader.ReadTextBlock();
                NoneOfTheAbove = reader.ReadTextBlock();
                NoRulesExistLabel = reader.ReadTextBlock();
                RulesExistLabel = reader.ReadTextBlock();
                BodyText.Text = reader.ReadTextBlock();
                SidePanel = reader.ReadTextBlock();
                reader.ReadLine();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                LeastMostLabelLocations = new List<ElementAlignment>();
                LeastMostLabelLocations.Fill(ElementAlignment.LEFT, attributeCount);
            }
        }

        /// <summary>
        /// Writes the version 4 layout that LoadVersion4 reads. Nothing about
        /// AttributesWithSequenceOrder is stored, so after a load it is rebuilt from the attributes
        /// on the first message.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine((int)ShowAttributeLabel);
            writer.WriteLine((int)SidePanelPosition);
            writer.WriteLine(QuestionWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine((int)TaskAlign);
            OptionDisplay.Save(writer, dependencies);
            writer.WriteLine(AtLeastLabelsAllAtts);
            writer.WriteLine(AtMostLabelsAllAtts);
            writer.WriteLineList(AtLeastLabels);
            writer.WriteLineList(AtMostLabels);
            writer.WriteTextBlock(LabelSeparator);
            writer.WriteTextBlock(NoneOfTheAbove);
            writer.WriteTextBlock(NoRulesExistLabel);
            writer.WriteTextBlock(RulesExistLabel);
            writer.WriteTextBlock(SidePanel);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            BodyText.Save(writer, dependencies);
            writer.WriteLine(ErrorText);
            writer.WriteLine(LeastMostLabelPerAttributeMode);
            // Locations are stored as 0 for LEFT and 1 for RIGHT. Any other alignment is written
            // as 0 and comes back as LEFT.
            writer.WriteLineInt32Array(LeastMostLabelLocations.Select(EnumToLrOption).ToArray());
            writer.WriteLine((int)this.LeastMostLabelLocationAllAtts);
        }

        /// <summary>
        /// A leaf in the study tree: it has no child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Overload resolution uses the static type here, so the visitor's Visit overload for
            // this settings type is the one called.
            visitor.Visit(this);
        }

        /// <summary>
        /// Restores the constructor defaults for the display settings and texts before a preview.
        /// The label lists, the all-attribute texts, the all-attribute location and
        /// AttributesWithSequenceOrder are not reset, so the preview keeps the current
        /// per-attribute labels while per-attribute mode is switched off.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ShowAttributeLabel = DefaultableYesNo.DEFAULT;
            SidePanelPosition = ElementAlignment.LEFT;
            TaskAlign = ElementAlignment.DEFAULT;
            QuestionWidth = "";
            TaskWidth = "";
            OptionDisplay = new FormattedText("");
            ErrorText = "";
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("") { Text = "[%ACBCMustHaveText()%]" };
            Header2Text = new FormattedText("");
            LabelSeparator = " - ";
            NoneOfTheAbove = "None of these is an absolute requirement.";
            NoRulesExistLabel =
                "We don't want to jump to conclusions, but we've noticed that you've selected XXXXXXs with certain characteristics shown below. If any of these is an <b>absolute requirement</b>, it would be helpful to know.  If so, please check the <b>one most important</b> feature, so we can just focus on XXXXXXs that meet your needs.";
            RulesExistLabel =
                "In addition to:<br><br>[%ACBCMustHaveRules()%]<br><br>Are there any other absolute requirements?";

            BodyText = new FormattedText("");
            SidePanel = "This is a side panel for text and/or graphics.";

            LeastMostLabelPerAttributeMode = false;
        }

        /// <summary>
        /// Maps an alignment to the saved 0/1 code: RIGHT is 1, and every other value, DEFAULT
        /// included, is 0.
        /// </summary>
        public static int EnumToLrOption(ElementAlignment enumValue)
        {
            switch (enumValue)
            {
                case ElementAlignment.LEFT:
                    return 0;
                case ElementAlignment.RIGHT:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The inverse of EnumToLrOption: 1 is RIGHT and every other integer is LEFT, so an
        /// out-of-range saved value loads as LEFT.
        /// </summary>
        public static ElementAlignment LrOptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return ElementAlignment.LEFT;
                case 1:
                    return ElementAlignment.RIGHT;
                default:
                    return ElementAlignment.LEFT;
            }
        }
    }
}
