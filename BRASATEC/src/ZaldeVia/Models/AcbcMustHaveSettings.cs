/*
 * Holds the settings of an ACBC must-have question and moves them between the settings view, the
 * study file, the output dictionary and the script checks. Most values are texts and layout
 * choices. The at least / at most labels and their positions are kept either once for all
 * attributes or per attribute. Per attribute, they sit in three parallel lists whose position i
 * belongs to the attribute index at position i of AttributesWithSequenceOrder. Populate fills the
 * view and Save(UserControl) reads it back, with Verify guarding per-attribute mode.
 * ProcessMessage keeps the parallel lists in step with attribute edits, and Load reads file
 * versions 1 to 4 while Save(StudyFile) writes version 4 in the same field order.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Modules.EAlign;
using BRASATEC.ZaldeVia.Modules.EYesNo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// One instance serves every role named by its interfaces. The lists the view edits are
    /// therefore the same lists that list events rewrite and that Save(StudyFile) writes, and
    /// Save(UserControl) later replaces them with new lists built from the view.
    /// </summary>
    public class AcbcMustHaveSettings : IAcbcQuestionTemplate, IMessageEventListener,
        IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Default per-attribute labels: used when a version 4 file has an empty list, after a
        /// parent list change, and for sequenced attributes with no stored label when
        /// SubsetFullArraysToCurrentSequenced rebuilds the lists.
        /// </summary>
        public const string AtLeastLabelDefaultText = "At least: ";
        public const string AtMostLabelDefaultText = "At most: ";
        /// <summary>
        /// Written first by Save(StudyFile). Load reads any other number only if the study file
        /// agrees to convert, and a number outside 1 to 4 then fails in the default case.
        /// </summary>
        private const int CurrentFileVersion = 4;

        /// <summary>
        /// AttributesWithSequenceOrder is left null here, and Populate or the first ProcessMessage
        /// call builds it from the attributes. The per-attribute lists start empty and get their
        /// entries from Load, list events or Save(UserControl).
        /// </summary>
        public AcbcMustHaveSettings()
        {
            ShowAttributeLabel = EYesNo.Enum.DEFAULT;
            SidePanelPosition = EAlign.Enum.LEFT;
            TaskAlign = EAlign.Enum.DEFAULT;
            QuestionWidth = "";
            TaskWidth = "";
            OptionDisplay = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            // PrepareForPreview sets Header1Text and the texts below to these same values, so a
            // default changed here has a twin there.
            Header1Text = new FormattedText
            {
                Text = "[%ACBCMustHaveText()%]"
            };
            Header2Text = new FormattedText();
            AtLeastLabelsAllAtts = "";
            AtMostLabelsAllAtts = "";
            AtLeastLabels = new List<string>();
            AtMostLabels = new List<string>();
            LabelSeparator = " - ";
            NoneOfTheAbove = "None of these is an absolute requirement.";
            NoRulesExistLabel = "We don't want to jump to conclusions, but we've noticed that you've selected XXXXXXs with certain characteristics shown below. If any of these is an <b>absolute requirement</b>, it would be helpful to know.  If so, please check the <b>one most important</b> feature, so we can just focus on XXXXXXs that meet your needs.";
            RulesExistLabel = "In addition to:<br><br>[%ACBCMustHaveRules()%]<br><br>Are there any other absolute requirements?";
            BodyText = new FormattedText();
            SidePanel = "This is a side panel for text and/or graphics.";

            LeastMostLabelPerAttributeMode = false;
            LeastMostLabelLocations = new List<EAlign.Enum>();
            LeastMostLabelLocationAllAtts = EAlign.Enum.LEFT;
        }

        /// <summary>
        /// A null AttributesWithSequenceOrder stays null, so ProcessMessage on the clone builds it
        /// from the attributes. The other lists are copied, so the clone can be edited without
        /// changing this instance.
        /// </summary>
        public AcbcMustHaveSettings Clone()
        {
            // The initializer runs after the constructor, so each default the constructor sets is
            // replaced by this instance's value.
            return new AcbcMustHaveSettings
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
        /// Indices into the attribute list of ACBC attributes with a non-zero SequenceOrder, built
        /// in ascending order. During an add or delete event it briefly holds shifted values, with
        /// -1 for deleted attributes, until SubsetFullArraysToCurrentSequenced rebuilds it.
        /// </summary>
        public List<int> AttributesWithSequenceOrder { get; set; }

        /// <summary>
        /// Entry i is the at least label of the attribute whose index sits at position i of
        /// AttributesWithSequenceOrder. It is used in per-attribute mode; otherwise
        /// AtLeastLabelsAllAtts stands for every attribute.
        /// </summary>
        public List<string> AtLeastLabels { get; set; }
        public string AtLeastLabelsAllAtts { get; set; }
        /// <summary>
        /// Same layout as AtLeastLabels, for the at most label.
        /// </summary>
        public List<string> AtMostLabels { get; set; }
        public string AtMostLabelsAllAtts { get; set; }
        /// <summary>
        /// Chooses which labels StudyVerify checks and which mode the view opens in.
        /// Save(UserControl) sets it last, from index 1 of the view's mode combo.
        /// </summary>
        public bool LeastMostLabelPerAttributeMode { get; set; }
        /// <summary>
        /// Third parallel list, one position per sequenced attribute; LeastMostLabelLocationAllAtts
        /// is used instead when not in per-attribute mode.
        /// </summary>
        public List<EAlign.Enum> LeastMostLabelLocations { get; set; }
        public EAlign.Enum LeastMostLabelLocationAllAtts { get; set; }

        public FormattedText BodyText { get; set; }
        public string LabelSeparator { get; set; }
        public string NoneOfTheAbove { get; set; }
        public string NoRulesExistLabel { get; set; }
        public FormattedText OptionDisplay { get; set; }
        /// <summary>
        /// An empty QuestionWidth or TaskWidth leaves the matching key out of the output
        /// dictionary.
        /// </summary>
        public string QuestionWidth { get; set; }
        public string RulesExistLabel { get; set; }
        /// <summary>
        /// DEFAULT defers to the exercise's ShowAttLabels in GetQstObject. YES always shows labels
        /// and the separator, and any other value never does.
        /// </summary>
        public EYesNo.Enum ShowAttributeLabel { get; set; }
        /// <summary>
        /// An empty side panel drops both its text and its position from the output.
        /// </summary>
        public string SidePanel { get; set; }
        public EAlign.Enum SidePanelPosition { get; set; }
        /// <summary>
        /// DEFAULT leaves task_align out of the output. The view fills its combo from
        /// EAlign.GetLcrOptions and maps the index back with EAlign.LcrOptionToEnum.
        /// </summary>
        public EAlign.Enum TaskAlign { get; set; }
        public string TaskWidth { get; set; }

        /// <summary>
        /// Runs script checks on every script-bearing text and adds results to oResults under a
        /// label built from strPrefix, the question type name and the setting's place in the view.
        /// Only the labels of the current mode are checked: each list entry in per-attribute mode,
        /// or the two all-attribute labels otherwise. QuestionWidth, TaskWidth and OptionDisplay
        /// are not checked.
        /// </summary>
        public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration,
            ErrorQueryList oResults, string strPrefix)
        {
            strPrefix = strPrefix + EQuestionType.EnumToString(EQuestionType.Enum.ACBC_MUST_HAVE) + " Questions - ";
            // Each FormattedText checks itself with the prefix extended by its section name.
            Header1Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 1 - ");
            Header2Text.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Header 2 - ");
            FooterText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Footer - ");
            ScriptMethods.VerifyScriptInText(ErrorText, symbolTable, configuration, oResults, strPrefix + "Error Text - ");
            ScriptMethods.VerifyScriptInText(SidePanel, symbolTable, configuration, oResults,
                strPrefix + "Side Panel (for displaying optional graphic) - Side Panel Text - ");

            BodyText.StudyVerify(symbolTable, configuration, oResults, strPrefix + "Question Body - Body Text - ");
            ScriptMethods.VerifyScriptInText(NoRulesExistLabel, symbolTable, configuration, oResults,
                strPrefix + "Question Body - No Rules Exist Label - ");
            ScriptMethods.VerifyScriptInText(RulesExistLabel, symbolTable, configuration, oResults,
                strPrefix + "Question Body - Rules Exist Label - ");

            if (LeastMostLabelPerAttributeMode)
            {
                // Entries are numbered from 1 by list position, not by attribute index. For
                // example, with sequence order [1, 3], the label of attribute index 3 sits at
                // position 1 and is reported as Attribute 2.
                for (var i = 0; i < AtLeastLabels.Count; i++)
                {
                    ScriptMethods.VerifyScriptInText(AtLeastLabels[i], symbolTable, configuration, oResults,
                        strPrefix + "Attribute Level Settings - At Least Label - Attribute " + (i + 1));
                }

                for (var i = 0; i < AtMostLabels.Count; i++)
                {
                    ScriptMethods.VerifyScriptInText(AtMostLabels[i], symbolTable, configuration, oResults,
                        strPrefix + "Attribute Level Settings - At Most Label - Attribute " + (i + 1));
                }

            }
            else
            {
                ScriptMethods.VerifyScriptInText(AtLeastLabelsAllAtts, symbolTable, configuration, oResults,
                            strPrefix + "Attribute Level Settings - At Least Label");
                ScriptMethods.VerifyScriptInText(AtMostLabelsAllAtts, symbolTable, configuration, oResults,
                    strPrefix + "Attribute Level Settings - At Most Label");
            }

            ScriptMethods.VerifyScriptInText(LabelSeparator, symbolTable, configuration, oResults, strPrefix + "Attribute Level Settings - Label Separator - ");
            ScriptMethods.VerifyScriptInText(NoneOfTheAbove, symbolTable, configuration, oResults, strPrefix + "Attribute Level Settings - None of the Above Label - ");
        }

        /// <summary>
        /// Builds the dictionary the question sends to its output, converting embedded script in
        /// each text with the symbol table and configuration. Optional keys are left out when their
        /// setting is empty or DEFAULT. none_above, no_rules_text, rules_exist_text, header1,
        /// header2, body, footer and options are added on every call.
        /// </summary>
        public IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration,
            AcbcExercise oExercise)
        {
            var oQstHash = new QstItemDictionary("ACBCMustHave", true);

            if (QuestionWidth != "")
                oQstHash.Add("quest_width", new QstString(QuestionWidth));
            if (TaskWidth != "")
                oQstHash.Add("task_width", new QstString(TaskWidth));
            // The value is the enum's string name in lower case.
            if (TaskAlign != EAlign.Enum.DEFAULT)
                oQstHash.Add("task_align", new QstString(TaskAlign.EnumToString().ToLower()));

            // These three texts are sent even when empty.
            oQstHash.Add("none_above", new QstString(NoneOfTheAbove.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            oQstHash.Add("no_rules_text", new QstString(NoRulesExistLabel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            oQstHash.Add("rules_exist_text", new QstString(RulesExistLabel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            // && binds tighter than ||, so this reads (DEFAULT and the exercise shows labels) or
            // YES. For example, DEFAULT with ShowAttLabels false adds neither key, so the
            // separator is only sent when labels show.
            if (ShowAttributeLabel == EYesNo.Enum.DEFAULT && oExercise.ShowAttLabels || ShowAttributeLabel == EYesNo.Enum.YES)
            {
                oQstHash.Add("show_att_labels", new QstInteger(1, -1));
                oQstHash.Add("label_separator", new QstString(LabelSeparator.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
            }
            // The position is only sent alongside non-empty side panel text.
            if (SidePanel != "")
            {
                oQstHash.Add("side_panel_text", new QstString(SidePanel.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));
                oQstHash.Add("side_panel_position", new QstString(SidePanelPosition.EnumToString().ToLower()));
            }

            if (ErrorText != "")
                oQstHash.Add("errtxt", new QstString(ErrorText.EmbeddedScriptToEmbeddedPerl(symbolTable, configuration)));

            // Text blocks use the text format of FormattedText, while options uses its flag
            // format.
            oQstHash.Add("header1", Header1Text.GetQstObjectTextFormat(symbolTable, configuration));
            oQstHash.Add("header2", Header2Text.GetQstObjectTextFormat(symbolTable, configuration));
            oQstHash.Add("body", BodyText.GetQstObjectTextFormat(symbolTable, configuration));
            oQstHash.Add("footer", FooterText.GetQstObjectTextFormat(symbolTable, configuration));
            oQstHash.Add("options", OptionDisplay.GetQstObjectFlagFormat());

            return oQstHash;
        }

        public string ErrorText { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }

        public string HelpId => "acbc-must-have-question-settings";

        /// <summary>
        /// Returns a fresh view initialized with the project and dialog service. Populate,
        /// Save(UserControl) and Verify cast their control to this same view type, so another
        /// control type fails at the cast.
        /// </summary>
        public UserControl GetSettingsUI(ILighthouseProject lighthouseProject, IDialogService dialogService)
        {
            var ctlAcbcMustHaveSettingsView = new AcbcMustHaveSettingsView();
            ctlAcbcMustHaveSettingsView.Initialize(lighthouseProject, dialogService);
            return ctlAcbcMustHaveSettingsView;
        }

        /// <summary>
        /// Fills a view made by GetSettingsUI from this model. It first rebuilds
        /// AttributesWithSequenceOrder from the attribute list. It then turns the three parallel
        /// lists into dictionaries keyed by attribute index, the form Save(UserControl) reads back.
        /// </summary>
        public void Populate(ILighthouseProject lighthouseProject, IDialogService dialogService,
            UserControl ctlSettingsUI, AcbcAttributeListManager oAttributeListManager)
        {
            // Example: attributes 0 to 4 where only 1 and 3 are ACBC with a non-zero SequenceOrder
            // give [1, 3].
            AttributesWithSequenceOrder = new List<int>();
            for (int i = 0; i < oAttributeListManager.Attributes.Count; i++)
            {
                if (oAttributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.ACBC)
                {
                    if (((AcbcAttribute)oAttributeListManager.Attributes[i]).SequenceOrder != 0)

                    {
                        AttributesWithSequenceOrder.Add(i);
                    }
                }
            }

            // The view keeps a reference to this instance through Template.
            var ctlSettingsView = (AcbcMustHaveSettingsView)ctlSettingsUI;
            ctlSettingsView.Template = this;
            ctlSettingsView.txtQuestionWidth.Text = QuestionWidth;
            ctlSettingsView.txtTaskWidth.Text = TaskWidth;
            ctlSettingsView.cboTaskAlign.Items.AddRange(EAlign.GetLcrOptions());
            ctlSettingsView.cboTaskAlign.SelectedIndex = TaskAlign.EnumToLcrOption();
            ctlSettingsView.ctlSidePanel.Text = SidePanel;
            ctlSettingsView.cboSidePanelPosition.Items.AddRange(EAlign.GetLrOptions());
            ctlSettingsView.cboSidePanelPosition.SelectedIndex = SidePanelPosition.EnumToLrOption();

            ctlSettingsView.ctlBodyText.Initialize(BodyText, lighthouseProject, dialogService, null, null);
            ctlSettingsView.ctlNoRulesExistLabel.Text = NoRulesExistLabel;
            ctlSettingsView.ctlRulesExistLabel.Text = RulesExistLabel;

            ctlSettingsView.PreviouslySelectedIdx = -1;

            ctlSettingsView.LeastLabelAllAtts = AtLeastLabelsAllAtts;
            ctlSettingsView.MostLabelAllAtts = AtMostLabelsAllAtts;
            ctlSettingsView.LeastLabels = new Dictionary<int, string>();
            ctlSettingsView.MostLabels = new Dictionary<int, string>();
            ctlSettingsView.LeastMostLabelPosition = new Dictionary<int, EAlign.Enum>();
            for (var i = 0; i < AttributesWithSequenceOrder.Count; i++)
            {
                // A list shorter than the sequenced attributes falls back to the all-attribute
                // value. With [1, 3] and one stored at least label, LeastLabels becomes {1: that
                // label, 3: AtLeastLabelsAllAtts}.
                if (i < AtLeastLabels.Count)
                {
                    ctlSettingsView.LeastLabels[AttributesWithSequenceOrder[i]] = AtLeastLabels[i];
                }
                else
                {
                    ctlSettingsView.LeastLabels[AttributesWithSequenceOrder[i]] = AtLeastLabelsAllAtts;
                }

                if (i < AtMostLabels.Count)
                {
                    ctlSettingsView.MostLabels[AttributesWithSequenceOrder[i]] = AtMostLabels[i];
                }
                else
                {
                    ctlSettingsView.MostLabels[AttributesWithSequenceOrder[i]] = AtMostLabelsAllAtts;
                }

                if (i < LeastMostLabelLocations.Count)
                {
                    ctlSettingsView.LeastMostLabelPosition[AttributesWithSequenceOrder[i]] = LeastMostLabelLocations[i];
                }
                else
                {
                    ctlSettingsView.LeastMostLabelPosition[AttributesWithSequenceOrder[i]] = LeastMostLabelLocationAllAtts;
                }
            }
            // Clearing first keeps a second Populate from doubling these entries. The entries
            // follow parent list order, filtered to the indices in AttributesWithSequenceOrder, so
            // both run ascending.
            ctlSettingsView.cboLeastMostAttributes.Items.Clear();
            ctlSettingsView.cboLeastMostAttributes.Items.AddRange(
                lighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeListManager.AttributeListName)
                    .Where((t, i) => AttributesWithSequenceOrder.Contains(i))
                    .Select(v => v.FriendlyLabelOrDisplayTextIfNone)
                    .ToArray());
            ctlSettingsView.cboLeastMostLabelPosition.Items.AddRange(EAlign.GetLrOptions());
            // This reads the first stored location, or the all-attributes one when
            // LeastMostLabelLocations is empty.
            ctlSettingsView.cboLeastMostLabelPosition.SelectedIndex = (LeastMostLabelLocations.Count > 0 ? LeastMostLabelLocations[0] : LeastMostLabelLocationAllAtts).EnumToLrOption();
            ctlSettingsView.LeastMostLabelPositionAllAtts = LeastMostLabelLocationAllAtts;
            // With no sequenced attributes, no attribute is selected (-1), the state Verify
            // rejects in per-attribute mode.
            ctlSettingsView.cboLeastMostAttributes.SelectedIndex = AttributesWithSequenceOrder.Count == 0 ? -1 : 0;

            // Events are ignored while the mode combo is set, so loading the stored mode does not
            // run the view's change handling.
            ctlSettingsView.IgnoreEvents = true;
            ctlSettingsView.cboLeastMostType.SelectedIndex = LeastMostLabelPerAttributeMode ? 1 : 0;
            ctlSettingsView.IgnoreEvents = false;

            ctlSettingsView.cboShowAttributeLabels.Items.AddRange(EYesNo.GetOptions());
            ctlSettingsView.cboShowAttributeLabels.SelectedIndex = EYesNo.EnumToOption(ShowAttributeLabel);
            ctlSettingsView.ctlLabelSeparator.Text = LabelSeparator;
            ctlSettingsView.ctlNoneOfTheAbove.Text = NoneOfTheAbove;
            ctlSettingsView.ctlOptionDisplay.FormattedText = OptionDisplay;
        }

        /// <summary>
        /// Copies the view back into the model. The three per-attribute lists are rebuilt from the
        /// view's dictionary values in the dictionary's enumeration order. The label boxes then
        /// overwrite one entry or the all-attribute values; they show either the selected attribute
        /// or the all-attribute values.
        /// </summary>
        public void Save(UserControl ctlSettingsUI)
        {
            var ctlSettingsView = (AcbcMustHaveSettingsView)ctlSettingsUI;
            QuestionWidth = ctlSettingsView.txtQuestionWidth.Text;
            TaskWidth = ctlSettingsView.txtTaskWidth.Text;
            // Combo indices go back through the same EAlign helpers Populate used to select them,
            // so both sides rely on the same option order.
            TaskAlign = EAlign.LcrOptionToEnum(ctlSettingsView.cboTaskAlign.SelectedIndex);
            SidePanel = ctlSettingsView.ctlSidePanel.Text;
            SidePanelPosition = EAlign.LrOptionToEnum(ctlSettingsView.cboSidePanelPosition.SelectedIndex);

            BodyText = ctlSettingsView.ctlBodyText.FormattedText;
            NoRulesExistLabel = ctlSettingsView.ctlNoRulesExistLabel.Text;
            RulesExistLabel = ctlSettingsView.ctlRulesExistLabel.Text;

            // These become new List instances on each call, so references taken to the old lists
            // no longer see later edits.
            AtLeastLabels = ctlSettingsView.LeastLabels.Values.ToList();
            AtLeastLabelsAllAtts = ctlSettingsView.LeastLabelAllAtts;
            AtMostLabels = ctlSettingsView.MostLabels.Values.ToList();
            AtMostLabelsAllAtts = ctlSettingsView.MostLabelAllAtts;
            LeastMostLabelLocations = ctlSettingsView.LeastMostLabelPosition.Values.ToList();
            LeastMostLabelLocationAllAtts = ctlSettingsView.LeastMostLabelPositionAllAtts;

            // Index 1 of cboLeastMostType is per-attribute mode and 0 the all-attribute mode, as
            // Populate sets them.
            bool perAttributeMode = ctlSettingsView.cboLeastMostType.SelectedIndex == 1;

            if (perAttributeMode)
            {
                // idx is the selected combo position, used directly as a list position. Verify
                // rejects per-attribute mode when it is -1.
                int idx = ctlSettingsView.cboLeastMostAttributes.SelectedIndex;
                AtLeastLabels[idx] = ctlSettingsView.ctlAtLeastLabel.Text;
                AtMostLabels[idx] = ctlSettingsView.ctlAtMostLabel.Text;
                LeastMostLabelLocations[idx] = EAlign.LrOptionToEnum(ctlSettingsView.cboLeastMostLabelPosition.SelectedIndex);
            }
            else
            {
                AtLeastLabelsAllAtts = ctlSettingsView.ctlAtLeastLabel.Text;
                AtMostLabelsAllAtts = ctlSettingsView.ctlAtMostLabel.Text;
                LeastMostLabelLocationAllAtts = EAlign.LrOptionToEnum(ctlSettingsView.cboLeastMostLabelPosition.SelectedIndex);
            }

            ShowAttributeLabel = EYesNo.OptionToEnum(ctlSettingsView.cboShowAttributeLabels.SelectedIndex);
            LabelSeparator = ctlSettingsView.ctlLabelSeparator.Text;
            NoneOfTheAbove = ctlSettingsView.ctlNoneOfTheAbove.Text;
            OptionDisplay = ctlSettingsView.ctlOptionDisplay.FormattedText;

            LeastMostLabelPerAttributeMode = perAttributeMode;
        }

        /// <summary>
        /// Runs a single check: per-attribute mode needs a selected attribute, and one exists only
        /// when some attribute has a sequence order. On failure it points at the mode combo and
        /// returns the message; any other state passes.
        /// </summary>
        public bool Verify(UserControl ctlSettingsUI, ref Control oFailedControl, ref string strReasonFailed)
        {
            var ctlSettingsView = (AcbcMustHaveSettingsView) ctlSettingsUI;
            if (ctlSettingsView.cboLeastMostType.SelectedIndex == 1 && ctlSettingsView.cboLeastMostAttributes.SelectedIndex == -1)
            {
                oFailedControl = ctlSettingsView.cboLeastMostType;
                strReasonFailed =
                    "To use per attribute mode with at least / at most labels, you must specify attributes with a sequence order.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both are empty, so calls have no effect.
        /// </summary>
        public void LoadControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
        }

        public void SaveControlProperties(UserControl ctlSettingsUI, string strSection, string strControlId)
        {
        }

        /// <summary>
        /// Explicit implementation, so this Id is only reachable through IMessageEventListener.
        /// </summary>
        string IMessageEventListener.Id => "AcbcMustHaveSettings";

        /// <summary>
        /// Keeps the per-attribute lists aligned with the attribute list after list edits.
        /// dependencies must hold the project under "ILighthouseProject" and the attribute list
        /// manager under "AcbcAttributeListManager". Each path returns an empty response. Events
        /// about other lists leave the settings alone, apart from the null sequence list being
        /// built.
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            var attributeListManager = (AcbcAttributeListManager)dependencies["AcbcAttributeListManager"];

            // Built here, with the same rule as Populate, for instances Populate has not yet seen,
            // such as a clone whose source had no list.
            if (AttributesWithSequenceOrder == null)
            {
                AttributesWithSequenceOrder = new List<int>();
                for (int i = 0; i < attributeListManager.Attributes.Count; i++)
                {
                    if (attributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.ACBC)
                    {
                        if (((AcbcAttribute)attributeListManager.Attributes[i]).SequenceOrder != 0)

                        { AttributesWithSequenceOrder.Add(i); }
                    }
                }
            }

            var listItemsAddedEvent = messageEvent as ListItemsAddedEvent;
            if (listItemsAddedEvent != null)
            {
                if (!lighthouseProject.ListManager.IsListOrIsParentList(listItemsAddedEvent.ListName, attributeListManager.AttributeListName))
                {
                    return new MessageEventResponse();
                }
                // The attributes are already inserted, so stored indices at or after the insert
                // move up with their attributes.
                AttributesWithSequenceOrder = AttributesWithSequenceOrder.Select(a => a >= listItemsAddedEvent.InsertIndex ? a + listItemsAddedEvent.InsertCount : a).ToList();
                // Example: stored [1, 3] with two attributes inserted at index 2 becomes [1, 5],
                // so the labels of the old attribute 3 land in full array slot 5.
                string[] fullAtLeast;
                string[] fullAtMost;
                EAlign.Enum[] fullLocations;
                TranslateCurrentArraysToFull(out fullAtLeast, out fullAtMost, out fullLocations, attributeListManager);


                // The rebuild reads the sequenced set from the attributes as they now stand, so
                // each entry is placed by its attribute's new index.
                SubsetFullArraysToCurrentSequenced(fullAtLeast, fullAtMost, fullLocations, attributeListManager);

                return new MessageEventResponse();
            }

            var listItemsDeletedEvent = messageEvent as ListItemsDeletedEvent;
            if (listItemsDeletedEvent != null)
            {
                if (!lighthouseProject.ListManager.IsListOrIsParentList(listItemsDeletedEvent.ListName, attributeListManager.AttributeListName))
                {
                    return new MessageEventResponse();
                }
                // The attributes are already removed, so stored indices move down past the deleted
                // ones, and a deleted attribute's index becomes -1.
                AttributesWithSequenceOrder = AttributesWithSequenceOrder.Select(a => listItemsDeletedEvent.Items.Contains(a) ? -1 : a - listItemsDeletedEvent.Items.Count(d => d < a)).ToList();
                // Example: stored [1, 3, 5] with items {0, 3} deleted gives [0, -1, 3]: 1 drops by
                // one, 3 was deleted, and 5 drops by two.
                string[] fullAtLeast;
                string[] fullAtMost;
                EAlign.Enum[] fullLocations;
                TranslateCurrentArraysToFull(out fullAtLeast, out fullAtMost, out fullLocations, attributeListManager);

                SubsetFullArraysToCurrentSequenced(fullAtLeast, fullAtMost, fullLocations, attributeListManager);

                return new MessageEventResponse();
            }

            // Only the first moved item is handled, and only as a move of one place, by swapping
            // its slot with its neighbour's in the full arrays. Unlike add and delete, the event's
            // list name must equal the attribute list's own name. A direction other than Up or
            // Down falls through to the later checks, which do nothing for this event.
            var listItemsMovedEvent = messageEvent as ListItemsMovedEvent;
            if (listItemsMovedEvent != null)
            {
                string attList = listItemsMovedEvent.ListName;
                if (listItemsMovedEvent.Direction == MoveDirection.Up)
                {
                    string[] fullAtLeast;
                    string[] fullAtMost;
                    EAlign.Enum[] fullLocations;
                    // moveIdx is read before the list check, so Items needs at least one entry
                    // even for events on other lists.
                    int moveIdx = listItemsMovedEvent.Items.First();

                    if (attributeListManager.AttributeListName != attList)
                        return new MessageEventResponse();

                    TranslateCurrentArraysToFull(out fullAtLeast, out fullAtMost, out fullLocations, attributeListManager);
                    // Example: with item 2 moved up, slots 2 and 1 trade places, so the settings
                    // follow the attribute to index 1 before the rebuild re-reads the sequence.
                    fullAtLeast.Swap(moveIdx, moveIdx - 1);
                    fullAtMost.Swap(moveIdx, moveIdx - 1);
                    fullLocations.Swap(moveIdx, moveIdx - 1);
                    SubsetFullArraysToCurrentSequenced(fullAtLeast, fullAtMost, fullLocations, attributeListManager);

                    return new MessageEventResponse();
                }
                else if (listItemsMovedEvent.Direction == MoveDirection.Down)
                {
                    string[] fullAtLeast;
                    string[] fullAtMost;
                    EAlign.Enum[] fullLocations;
                    int moveIdx = listItemsMovedEvent.Items.First();

                    if (attributeListManager.AttributeListName != attList)
                        return new MessageEventResponse();

                    TranslateCurrentArraysToFull(out fullAtLeast, out fullAtMost, out fullLocations, attributeListManager);
                    fullAtLeast.Swap(moveIdx, moveIdx + 1);
                    fullAtMost.Swap(moveIdx, moveIdx + 1);
                    fullLocations.Swap(moveIdx, moveIdx + 1);
                    SubsetFullArraysToCurrentSequenced(fullAtLeast, fullAtMost, fullLocations, attributeListManager);

                    return new MessageEventResponse();
                }
            }

            // A parent list change clears all three lists and refills them with defaults, sized to
            // the new parent list's item count. It also returns to the all-attribute mode.
            var parentListChangedEvent = messageEvent as ParentListChangedEvent;
            if (parentListChangedEvent != null)
            {
                if (parentListChangedEvent.ListName != attributeListManager.AttributeListName)
                {
                    return new MessageEventResponse();
                }
                var newParentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(parentListChangedEvent.ListName);
                AtLeastLabels.Clear();
                AtLeastLabels.Fill(AtLeastLabelDefaultText, newParentList.Count);
                AtMostLabels.Clear();
                AtMostLabels.Fill(AtMostLabelDefaultText, newParentList.Count);
                LeastMostLabelLocations.Clear();
                LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, newParentList.Count);

                LeastMostLabelPerAttributeMode = false;
            }

            return new MessageEventResponse();
        }

        /// <summary>
        /// Spreads the three parallel lists into arrays indexed by attribute, each sized to the
        /// current attribute count. Slots with no stored entry keep null labels, which the rebuild
        /// turns into the default texts. It expects AttributesWithSequenceOrder to already hold
        /// shifted indices below that count, or -1.
        /// </summary>
        private void TranslateCurrentArraysToFull(out string[] fullAtLeast, out string[] fullAtMost,
            out EAlign.Enum[] fullLocations, AcbcAttributeListManager attributeListManager)
        {
            fullAtLeast = new string[attributeListManager.Attributes.Count];
            fullAtMost = new string[attributeListManager.Attributes.Count];
            fullLocations = new EAlign.Enum[attributeListManager.Attributes.Count];
            for (int i = 0; i < AttributesWithSequenceOrder.Count; i++)
            {
                // Positions past the end of AtLeastLabels are skipped. The other two lists are
                // read at the same position, so they must be at least as long. An index of -1
                // belongs to a deleted attribute, whose settings are dropped.
                if (i >= AtLeastLabels.Count || AttributesWithSequenceOrder[i] < 0)
                    continue;
                fullAtLeast[AttributesWithSequenceOrder[i]] = AtLeastLabels[i];
                fullAtMost[AttributesWithSequenceOrder[i]] = AtMostLabels[i];
                fullLocations[AttributesWithSequenceOrder[i]] = LeastMostLabelLocations[i];
            }
        }

        /// <summary>
        /// Rebuilds AttributesWithSequenceOrder from the attributes as they now stand, then the
        /// three lists in its order. A null label becomes the default text, and a DEFAULT location
        /// becomes LEFT.
        /// </summary>
        private void SubsetFullArraysToCurrentSequenced(string[] fullAtLeast, string[] fullAtMost,
            EAlign.Enum[] fullLocations, AcbcAttributeListManager attributeListManager)
        {
            // Same ACBC and non-zero SequenceOrder rule as Populate, so the indices come out
            // ascending.
            AttributesWithSequenceOrder = Enumerable.Range(0, attributeListManager.Attributes.Count).Where(i => attributeListManager.Attributes[i].AttributeType == EAttributeType.Enum.ACBC &&
                ((AcbcAttribute)attributeListManager.Attributes[i]).SequenceOrder != 0).ToList();
            // The lists are cleared in place, so they keep their identity while every entry is
            // replaced.
            AtLeastLabels.Clear();
            AtMostLabels.Clear();
            LeastMostLabelLocations.Clear();
            foreach (int a in AttributesWithSequenceOrder)
            {
                // Example: a newly inserted sequenced attribute has null slots, so it gets
                // AtLeastLabelDefaultText and AtMostLabelDefaultText.
                AtLeastLabels.Add(fullAtLeast[a] ?? AtLeastLabelDefaultText);
                AtMostLabels.Add(fullAtMost[a] ?? AtMostLabelDefaultText);
                LeastMostLabelLocations.Add(fullLocations[a] == EAlign.Enum.DEFAULT ? EAlign.Enum.LEFT : fullLocations[a]);
            }
        }

        /// <summary>
        /// Reads the fields in the order the matching version of Save(StudyFile) wrote them.
        /// dependencies must hold "attributeCount" as an int, which sizes the per-attribute lists
        /// when the file has none. A version other than 4 is read only if the study file agrees to
        /// convert; otherwise loading is cancelled with StudyConversionCancelException.
        /// </summary>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int attributeCount = (int) dependencies["attributeCount"];
            int intFileVersion = studyFile.Stream.ReadLineInt32();
            if (intFileVersion != CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            switch (intFileVersion)
            {
                // Version 4 stores the per-attribute lists. An empty label list is replaced by
                // attributeCount default labels, and locations are stored as left/right option
                // indices that go back through EAlign.LrOptionToEnum.
                case 4:
                    {
                        ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        QuestionWidth = studyFile.Stream.ReadLine();
                        TaskWidth = studyFile.Stream.ReadLine();
                        TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        AtLeastLabelsAllAtts = studyFile.Stream.ReadLine();
                        AtMostLabelsAllAtts = studyFile.Stream.ReadLine();
                        AtLeastLabels = studyFile.Stream.ReadLineList();
                        if (AtLeastLabels.Count == 0)
                        {
                            AtLeastLabels.Fill(AtLeastLabelDefaultText, attributeCount);
                        }
                        AtMostLabels = studyFile.Stream.ReadLineList();
                        if (AtMostLabels.Count == 0)
                        {
                            AtMostLabels.Fill(AtMostLabelDefaultText, attributeCount);
                        }
                        LabelSeparator = studyFile.Stream.ReadTextBlock();
                        NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        SidePanel = studyFile.Stream.ReadTextBlock();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        BodyText.Load(studyFile, projectConversion, dependencies);
                        ErrorText = studyFile.Stream.ReadLine();
                        LeastMostLabelPerAttributeMode = studyFile.Stream.ReadLineBoolean();
                        var locations = studyFile.Stream.ReadLineInt32Array();
                        // A short location array is padded with zeros up to the at least label
                        // count; for example, three labels with stored locations [1] give [1, 0,
                        // 0].
                        if (locations.Length < AtLeastLabels.Count)
                        {
                            int[] temp = new int[AtLeastLabels.Count];
                            locations.CopyTo(temp, 0);
                            locations = new int[AtLeastLabels.Count];
                            temp.CopyTo(locations, 0);
                        }
                        LeastMostLabelLocations = locations.Select(EAlign.LrOptionToEnum).ToList();
                        // Unlike the list, the all-attribute location is stored as the raw enum
                        // value, as Save(StudyFile) writes it.
                        LeastMostLabelLocationAllAtts = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        return;
                    }
                // Version 3 stores only the all-attribute labels, as text blocks, and copies them
                // into attributeCount per-attribute entries. Every location becomes LEFT. The
                // per-attribute mode flag and the all-attribute location are not in the file and
                // keep their current values.
                case 3:
                    {
                        ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        QuestionWidth = studyFile.Stream.ReadLine();
                        TaskWidth = studyFile.Stream.ReadLine();
                        TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        AtLeastLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtMostLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtLeastLabels.Clear();
                        AtMostLabels.Clear();
                        for (var a = 0; a < attributeCount; a++)
                        {
                            AtLeastLabels.Add(AtLeastLabelsAllAtts);
                            AtMostLabels.Add(AtMostLabelsAllAtts);
                        }
                        LabelSeparator = studyFile.Stream.ReadTextBlock();
                        NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        SidePanel = studyFile.Stream.ReadTextBlock();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        BodyText.Load(studyFile, projectConversion, dependencies);
                        ErrorText = studyFile.Stream.ReadLine();
                        LeastMostLabelLocations = new List<EAlign.Enum>();
                        LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
                        return;
                    }
                 // Version 2 reads and drops three integers around ShowAttributeLabel and
                 // SidePanelPosition so the stream stays in step, and does not read QuestionWidth,
                 // TaskWidth or TaskAlign. The body is a plain text block assigned to
                 // BodyText.Text, followed by a dropped line.
                 case 2:
                    {
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        AtLeastLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtMostLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtLeastLabels.Clear();
                        AtMostLabels.Clear();
                        for (var a = 0; a < attributeCount; a++)
                        {
                            AtLeastLabels.Add(AtLeastLabelsAllAtts);
                            AtMostLabels.Add(AtMostLabelsAllAtts);
                        }
                        LabelSeparator = studyFile.Stream.ReadTextBlock();
                        NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        BodyText.Text = studyFile.Stream.ReadTextBlock();
                        SidePanel = studyFile.Stream.ReadTextBlock();
                        studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        ErrorText = studyFile.Stream.ReadLine();
                        LeastMostLabelLocations = new List<EAlign.Enum>();
                        LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
                        return;
                    }

                // Version 1 matches version 2 except that it ends before ErrorText, which keeps
                // its current value.
                case 1:
                    {
                        studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        ShowAttributeLabel = (EYesNo.Enum)studyFile.Stream.ReadLineInt32();
                        SidePanelPosition = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                        studyFile.Stream.ReadLineInt32();
                        OptionDisplay.Load(studyFile, projectConversion, dependencies);
                        AtLeastLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtMostLabelsAllAtts = studyFile.Stream.ReadTextBlock();
                        AtLeastLabels.Clear();
                        AtMostLabels.Clear();
                        for (var a = 0; a < attributeCount; a++)
                        {
                            AtLeastLabels.Add(AtLeastLabelsAllAtts);
                            AtMostLabels.Add(AtMostLabelsAllAtts);
                        }
                        LabelSeparator = studyFile.Stream.ReadTextBlock();
                        NoneOfTheAbove = studyFile.Stream.ReadTextBlock();
                        NoRulesExistLabel = studyFile.Stream.ReadTextBlock();
                        RulesExistLabel = studyFile.Stream.ReadTextBlock();
                        BodyText.Text = studyFile.Stream.ReadTextBlock();
                        SidePanel = studyFile.Stream.ReadTextBlock();
                        studyFile.Stream.ReadLine();
                        FooterText.Load(studyFile, projectConversion, dependencies);
                        Header1Text.Load(studyFile, projectConversion, dependencies);
                        Header2Text.Load(studyFile, projectConversion, dependencies);
                        LeastMostLabelLocations = new List<EAlign.Enum>();
                        LeastMostLabelLocations.Fill(EAlign.Enum.LEFT, attributeCount);
                        return;
                    }
                // Reached only for a version outside 1 to 4 after conversion was allowed.
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }
        }

        /// <summary>
        /// Writes version 4 in the order the case 4 branch of Load reads it. Any change here must
        /// be mirrored there, or files with the same version number will be misread.
        /// </summary>
        public void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);
            studyFile.Stream.WriteLine((int)ShowAttributeLabel);
            studyFile.Stream.WriteLine((int)SidePanelPosition);
            studyFile.Stream.WriteLine(QuestionWidth);
            studyFile.Stream.WriteLine(TaskWidth);
            studyFile.Stream.WriteLine((int)TaskAlign);
            OptionDisplay.Save(studyFile, dependencies);
            // The all-attribute labels go out as single lines, matching the ReadLine calls of
            // version 4; version 3 files held them as text blocks.
            studyFile.Stream.WriteLine(AtLeastLabelsAllAtts);
            studyFile.Stream.WriteLine(AtMostLabelsAllAtts);
            studyFile.Stream.WriteLineList(AtLeastLabels);
            studyFile.Stream.WriteLineList(AtMostLabels);
            studyFile.Stream.WriteTextBlock(LabelSeparator);
            studyFile.Stream.WriteTextBlock(NoneOfTheAbove);
            studyFile.Stream.WriteTextBlock(NoRulesExistLabel);
            studyFile.Stream.WriteTextBlock(RulesExistLabel);
            studyFile.Stream.WriteTextBlock(SidePanel);
            FooterText.Save(studyFile, dependencies);
            Header1Text.Save(studyFile, dependencies);
            Header2Text.Save(studyFile, dependencies);
            BodyText.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(ErrorText);
            studyFile.Stream.WriteLine(LeastMostLabelPerAttributeMode);
            // Locations are written as EAlign.EnumToLrOption indices, which Load maps back with
            // EAlign.LrOptionToEnum.
            studyFile.Stream.WriteLineInt32Array(LeastMostLabelLocations.Select(EAlign.EnumToLrOption).ToArray());
            studyFile.Stream.WriteLine((int)LeastMostLabelLocationAllAtts);
        }

        /// <summary>
        /// A leaf node: it reports no children, so a walk of the study goes no deeper here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Resets the display texts and layout to the constructor's values and returns to the
        /// all-attribute mode for a preview. The label lists, the all-attribute labels and
        /// location, and AttributesWithSequenceOrder are left as they are.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ShowAttributeLabel = EYesNo.Enum.DEFAULT;
            SidePanelPosition = EAlign.Enum.LEFT;
            TaskAlign = EAlign.Enum.DEFAULT;
            QuestionWidth = "";
            TaskWidth = "";
            OptionDisplay = new FormattedText();
            ErrorText = "";
            FooterText = new FormattedText();
            Header1Text = new FormattedText
            {
                Text = "[%ACBCMustHaveText()%]"
            };
            Header2Text = new FormattedText();
            LabelSeparator = " - ";
            NoneOfTheAbove = "None of these is an absolute requirement.";
            NoRulesExistLabel = "We don't want to jump to conclusions, but we've noticed that you've selected XXXXXXs with certain characteristics shown below. If any of these is an <b>absolute requirement</b>, it would be helpful to know.  If so, please check the <b>one most important</b> feature, so we can just focus on XXXXXXs that meet your needs.";
            RulesExistLabel = "In addition to:<br><br>[%ACBCMustHaveRules()%]<br><br>Are there any other absolute requirements?";
            BodyText = new FormattedText();
            SidePanel = "This is a side panel for text and/or graphics.";
            LeastMostLabelPerAttributeMode = false;
        }
    }
}
