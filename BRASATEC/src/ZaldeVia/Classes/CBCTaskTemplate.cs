/*
 * Holds the display settings for choice-based tasks and turns them, together with an exercise and
 * a project, into a nested QST dictionary of survey settings. GetQstObject reads the template's
 * own properties, the exercise's attribute, none-option, response-type and shelf settings, and the
 * project's study mode and script manager. It adds many keys only when the matching setting is
 * present or applies. Load and Save keep the template in a line-oriented project text file whose
 * field order is fixed by a version number; Save writes the newest layout, and Load also reads
 * older layouts once the reader agrees to convert. Clone copies the template, and the IStudyNode
 * members make it a leaf in the study tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using System.Windows.Media;



using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;

using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.LighthouseStudio.Models;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// A mutable settings object shared by the designer, project persistence and QST export. String
    /// properties use string.Empty to mean "not set", and GetQstObject leaves the matching key out
    /// for them. FormattedText properties are replaced on Load only through their own Load calls,
    /// so the instances created by the initializers live as long as the template.
    /// </summary>
    public class CbcTaskTemplate : ICloneable<CbcTaskTemplate>, IPersistProjectData, IStudyNode {
        /// <summary>
        /// Save writes this number first. Load treats a smaller number as an older layout that
        /// needs the user's consent to convert, and throws on any number with no case. A new field
        /// therefore needs a higher number, a new Save line and a new Load case that reads fields
        /// in the same order.
        /// </summary>
        private const int CurrentFileVersion = 9;

        #region Properties
        /// <summary>
        /// Exported as header1 through GetQstObjectTextFormat with the project's manager; the
        /// initializer only supplies the text a new template starts with.
        /// </summary>
        public FormattedText Header1 { get; set; } = new FormattedText("") { Text = "If these were your only options, which would you choose?" };
        /// <summary>
        /// The default text carries embedded script markers for the current and total task counts
        /// and is exported as header2 in the same way as Header1.
        /// </summary>
        public FormattedText Header2 { get; set; } = new FormattedText("") { Text = "([%CBCCurrentTask()%] of [%CBCTotalTasks()%])" };
        public FormattedText Footer { get; set; } = new FormattedText("");
        public FormattedText DiscreteLabel { get; set; } = new FormattedText("") { Text = "Select" };
        /// <summary>
        /// Only when this is true does GetQstObject emit use_selected_graphic and the selected
        /// graphic with its width and height; otherwise the three strings below are kept but not
        /// exported.
        /// </summary>
        public bool DiscreteUseGraphicWhenSelected { get; set; } = true;
        public string DiscreteSelectedGraphic { get; set; } = string.Empty;
        public string DiscreteGraphicHeight { get; set; } = string.Empty;
        public string DiscreteGraphicWidth { get; set; } = string.Empty;
        /// <summary>
        /// The best and worst graphic strings and sizes are exported only when the exercise's
        /// response type is BestWorst and BestWorstUseGraphicsWhenSelected is set, each one only if
        /// it is non-empty.
        /// </summary>
        public string BestButtonSelectedGraphic { get; set; } = string.Empty;
        public FormattedText BestLabel { get; set; } = new FormattedText("") { Text = "Best" };
        public string BestWorstGraphicHeight { get; set; } = string.Empty;
        public string BestWorstGraphicWidth { get; set; } = string.Empty;
        public string WorstButtonSelectedGraphic { get; set; } = string.Empty;
        public FormattedText WorstLabel { get; set; } = new FormattedText("") { Text = "Worst" };
        /// <summary>
        /// Exported only when ShowConceptLabelsChecked is set and shelf facing is off. An empty
        /// list makes GetQstObject generate numbered "Option n" labels instead of exporting
        /// nothing.
        /// </summary>
        public List<string> ConceptLabels { get; set; } = new List<string>();
        public FormattedText ConceptLabelsFormatting { get; set; } = new FormattedText("");
        /// <summary>
        /// When false, att_label_position is exported as 0 whatever AttributeLabelLocation holds,
        /// and the labels key is left out.
        /// </summary>
        public bool IncludeAttLabels { get; set; } = true;
        public FormattedText AttLabels { get; set; } = new FormattedText("");
        /// <summary>
        /// The enum's integer value is written both to the QST output and to the saved file, so the
        /// numbering of its members is part of both formats.
        /// </summary>
        public CbcAttributeLabelLocation AttributeLabelLocation { get; set; } = CbcAttributeLabelLocation.Left;
        public string AttLabelWidth { get; set; } = string.Empty;
        /// <summary>
        /// Exported as its integer value under layout and saved as an integer.
        /// </summary>
        public CbcResponsiveDisplayMode ResponsiveDisplayMode { get; set; } = CbcResponsiveDisplayMode.Horizontal;
        public FormattedText LevelText { get; set; } = new FormattedText("");
        public string ErrorString { get; set; } = string.Empty;
        /// <summary>
        /// Parsed with int.Parse only when DisplayConceptsOnMultipleRows is on and the string is
        /// non-empty; a non-numeric value then makes GetQstObject throw FormatException.
        /// </summary>
        public string MaxConceptsPerRow { get; set; } = string.Empty;
        public string SpaceBetweenRows { get; set; } = string.Empty;
        /// <summary>
        /// Both colors are handed to GetNewAltColors only when UseAlternatingBackgroundColors is
        /// set and shelf facing is off.
        /// </summary>
        public string AlternatingColor1 { get; set; } = string.Empty;
        public string AlternatingColor2 { get; set; } = string.Empty;
        public FormattedText TopCornerLabel { get; set; } = new FormattedText("");
        public FormattedText BottomCornerLabel { get; set; } = new FormattedText("");
        public string QuestionWidth { get; set; } = string.Empty;
        public string TaskWidth { get; set; } = string.Empty;
        public string SpaceBetweenConcepts { get; set; } = string.Empty;
        public string ConceptBorder { get; set; } = string.Empty;
        public string LevelBorder { get; set; } = string.Empty;
        public string CellPadding { get; set; } = string.Empty;
        /// <summary>
        /// Nullable; the value is passed as-is to GetNewColor on export and to WriteColor on save,
        /// including null.
        /// </summary>
        public Color? DiscreteConceptSelectionColor { get; set; }
        public Color? BestConceptSelectionColor { get; set; }
        public bool BestWorstUseGraphicsWhenSelected { get; set; }
        public Color? WorstConceptSelectionColor { get; set; }
        public bool ShowConceptLabelsChecked { get; set; }
        public bool RepeatConceptLabels { get; set; }
        public int QstOffset { get; set; }
        /// <summary>
        /// These two setters are internal, so code outside this assembly can read them but cannot
        /// assign them; Load and Clone assign them here.
        /// </summary>
        public bool DisplayConceptsOnMultipleRows { get; internal set; }
        public bool UseAlternatingBackgroundColors { get; internal set; }
        #endregion

        #region QST

        /// <summary>
        /// Builds the "CBC" dictionary for one exercise. Keys are added in a fixed sequence, and
        /// many depend on non-empty strings, the design type, the response type, the none option
        /// and whether differential shelf facing is on. Any null among oExercise, its managers or
        /// the template's FormattedText properties surfaces as a NullReferenceException at the
        /// first access.
        /// </summary>
        public IQstItem GetQstObject(Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, CbcExercise oExercise)
        {
            // Zero is kept when RandomizeAttributes matches none of the three handled cases, so
            // rand_atts_min and rand_atts_max are then both 0.
            int randomizeAttMin = 0;
            int randomizeAttMax = 0;
            // Stays 0 for any design type the switch below does not list.
            int iAdmMode = 0;

            // -> Attributes
            AttributeManager oAttManager = oExercise.AttManager;
            // The root dictionary that every later step adds to and that the method returns.
            QstItemDictionary taskSettings = new QstItemDictionary("CBC", true);

            // The attribute list comes first and is converted with the project's manager so its
            // texts use the same script settings as the rest of the output.
            taskSettings.Add("attributes", oAttManager.GetQstObject(lighthouseProject.CalvaVelManager));
            taskSettings.Add("exercise_id", new QstString(oExercise.ExerciseId));
            // The design id is exported as its string form rather than as a QstInteger.
            taskSettings.Add("design_id", new QstString(oExercise.DesignId.ToString()));

            // dsgn_bytes stays 0 in preview mode, when there are no random tasks, or when the
            // design file does not exist yet. The size is converted to int, so a design file of 2
            // GB or more would overflow the conversion and throw.
            int iDsgnBytes = 0;
            if (lighthouseProject.StudyMode != Desktop.Data.Lighthouse.Project.Abstractions.ProjectMode.Preview)
            {
                if (oExercise.GetTaskCount(QuestionType.CbcRandom) > 0)
                {
                    string designFilePath = oExercise.GetDesignFilePath(false);
                    if (File.Exists(designFilePath))
                    {
                        iDsgnBytes = Convert.ToInt32(new FileInfo(designFilePath).Length);
                    }
                }
            }
            taskSettings.Add("dsgn_bytes", new QstInteger(iDsgnBytes));

            // Empty means the key is left out; a non-empty value is copied as plain text with no
            // script conversion.
            if (SpaceBetweenConcepts != String.Empty)
            {
                taskSettings.Add("space_between_concepts", new QstString(SpaceBetweenConcepts));     /*     space between concepts   */
            }
            // SpaceBetweenRows is ignored unless concepts are shown on multiple rows, even when it
            // holds a value.
            if (DisplayConceptsOnMultipleRows)
            {
                if (SpaceBetweenRows != string.Empty)
                {
                    taskSettings.Add("space_between_concept_rows", new QstString(SpaceBetweenRows));
                }
            }
            // The enum is cast to its integer value, so the numbering of CbcResponsiveDisplayMode
            // decides the exported layout number.
            taskSettings.Add("layout", new QstInteger((int)this.ResponsiveDisplayMode));

            // input_label and selected_color are added for every response type, not only for
            // single-choice tasks.
            taskSettings.Add("input_label", DiscreteLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            taskSettings.Add("selected_color", DiscreteConceptSelectionColor.GetNewColor());
            // Each graphic string goes through EmbeddedScriptToEmbeddedPerl with the project's
            // authoring symbol table and configuration; empty strings are skipped so their keys
            // are omitted.
            if (DiscreteUseGraphicWhenSelected)
            {
                taskSettings.Add("use_selected_graphic", new QstInteger(1));
                if (DiscreteSelectedGraphic != string.Empty)
                {
                    taskSettings.Add("selected_graphic", new QstString(DiscreteSelectedGraphic.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (DiscreteGraphicWidth != string.Empty)
                {
                    taskSettings.Add("selected_graphic_width", new QstString(DiscreteGraphicWidth.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (DiscreteGraphicHeight != string.Empty)
                {
                    taskSettings.Add("selected_graphic_height", new QstString(DiscreteGraphicHeight.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
            }

            // For example, IncludeAttLabels false gives 0 even with AttributeLabelLocation set to
            // Left; when true, the enum's integer value is exported.
            int attributeLabelLocation = 0;
            if (IncludeAttLabels) attributeLabelLocation = (int)AttributeLabelLocation;
            taskSettings.Add("att_label_position", new QstInteger(attributeLabelLocation));

            // The survey uses 1, 2 and 3 for the standard, alternative-specific and partial-profile
            // design types. Any other design type leaves adm_mode at 0.
            CbcDesignType mAdmMode = oExercise.DesignType;
            switch (mAdmMode)
            {
                case CbcDesignType.Standard:
                    iAdmMode = 1;
                    break;
                case CbcDesignType.AlternativeSpecific:
                    iAdmMode = 2;
                    break;
                case CbcDesignType.PartialProfile:
                    iAdmMode = 3;
                    break;
            }
            taskSettings.Add("adm_mode", new QstInteger(iAdmMode));
            // align_common_attributes is set to 1 when the exercise has no alternative-specific
            // attribute rules or when AlternativeSpecificAlign is on; otherwise the key is absent.
            if (oExercise.AlternativeSpecificManager.Rules.AttributeRules.Count == 0 || oExercise.AlternativeSpecificAlign)
            {
                taskSettings.Add("align_common_attributes", new QstInteger(1));
            }
            // Like the other size strings, the width is passed as raw text, so units or percent
            // signs are kept as typed.
            if (QuestionWidth != string.Empty)
            {
                taskSettings.Add("quest_width", new QstString(QuestionWidth));
            }   /*    question width           */
            // With differential shelf facing, the grid and label widths are not exported even if
            // set.
            if (!oExercise.UseDifferentialShelfFacing)
            {
                if (TaskWidth != string.Empty)
                {
                    taskSettings.Add("task_width", new QstString(TaskWidth));
                }            /*    Width of grid          */
                if (AttLabelWidth != string.Empty)
                {
                    taskSettings.Add("label_width", new QstString(AttLabelWidth));
                }       /*    attribute label width    */
            }
            if (CellPadding != string.Empty)
            {
                taskSettings.Add("cellpadding", new QstString(CellPadding));
            }           /*    cell padding             */

            // The none concept adds a column only for a traditional none placed as the last
            // concept.
            if (!oExercise.UseDifferentialShelfFacing)
            {
                bool addNoneConceptForTraditionalAndDualResponse = oExercise.NoneOptionSettings.NoneOptTrad && oExercise.NoneOptionSettings.NoneLocation == CbcNoneOptionLocation.LastConcept;
                // Uses the concept count, plus one for that none concept, unless multiple rows are
                // on and MaxConceptsPerRow is filled. Example: 3 concepts with a last-concept
                // traditional none give 4; with multiple rows and MaxConceptsPerRow "2" the result
                // is 2.
                int iConsPerRow = (DisplayConceptsOnMultipleRows && MaxConceptsPerRow == string.Empty) || !DisplayConceptsOnMultipleRows ? oExercise.ConceptsPerTask + (addNoneConceptForTraditionalAndDualResponse ? 1 : 0) : int.Parse(MaxConceptsPerRow);
                taskSettings.Add("concepts_per_row", new QstInteger(iConsPerRow));
            }
            // This is the plain ConceptsPerTask value, without the extra none concept counted
            // above.
            taskSettings.Add("concepts", new QstInteger(oExercise.ConceptsPerTask));

            // Maps each question name that starts with the exercise name and an underscore to its
            // 1-based position in the order GetQuestionNamesWithPrefix returns.
            QstItemDictionary taskOrder = new QstItemDictionary("", false);
            int i = 1;
            if (lighthouseProject.StudyMode == Desktop.Data.Lighthouse.Project.Abstractions.ProjectMode.Preview)
            {
                foreach (string questionName in lighthouseProject.QuestionManager.GetQuestionNamesWithPrefix($"{oExercise.Name}_"))
                {
                    // Example: exercise "Cars" with questions "Cars_Random1" and "Cars_Random2"
                    // gives Random1 = 1 and Random2 = 2; the prefix is cut off by its length.
                    taskOrder.Add(questionName.Substring($"{oExercise.Name}_".Length), new QstInteger(i));
                    i++;
                }
            }
            else
            {
                foreach (string questionName in lighthouseProject.QuestionManager.GetQuestionNamesWithPrefix($"{oExercise.Name}_"))
                {
                    taskOrder.Add(questionName.Substring($"{oExercise.Name}_".Length), new QstInteger(i));
                    i++;
                }
            }
            taskSettings.Add("task_order", taskOrder);
            // LevelBorder is exported under the key cell_border, and ConceptBorder under
            // concept_border.
            if (LevelBorder != string.Empty)
            {
                taskSettings.Add("cell_border", new QstString(LevelBorder));
            }        /*    level border             */
            if (ConceptBorder != string.Empty)
            {
                taskSettings.Add("concept_border", new QstString(ConceptBorder));
            }   /*    concept border           */

            // Range positions are stored zero-based and exported one-based. For example,
            // FirstRandomAttribute 0 and LastRandomAttribute 2 give 1 and 3; All gives 1 to the
            // attribute count, and None gives 0 and 0.
            switch (oExercise.RandomizeAttributes)                         /*   attribute randomization   */
            {
                case RandomizationType.None:
                    randomizeAttMin = 0;
                    randomizeAttMax = 0;
                    break;
                case RandomizationType.All:
                    randomizeAttMin = 1;
                    randomizeAttMax = oAttManager.Count;
                    break;
                case RandomizationType.Range:
                    randomizeAttMin = (oExercise.FirstRandomAttribute + 1);
                    randomizeAttMax = (oExercise.LastRandomAttribute + 1);
                    break;
            }
            taskSettings.Add("rand_atts_min", new QstInteger(randomizeAttMin));        /*   rand_atts start  */
            taskSettings.Add("rand_atts_max", new QstInteger(randomizeAttMax));        /*   rand_atts end    */

            // The error text goes through the same embedded-script conversion as the graphics;
            // empty leaves errtxt out.
            if (ErrorString != string.Empty)
            {
                taskSettings.Add("errtxt", new QstString(ErrorString.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // Alternating colors apply only to the grid layout, so shelf facing suppresses them
            // even when enabled.
            if (!oExercise.UseDifferentialShelfFacing && UseAlternatingBackgroundColors)
            {
                taskSettings.Add("alt_colors", QstItemExtensions.GetNewAltColors(AlternatingColor1, AlternatingColor2));
            }

            // Both headers are added on every call, even when their text is empty.
            taskSettings.Add("header1", Header1.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            taskSettings.Add("header2", Header2.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            // Present adds a traditional_none HTMLLine, DualResponse adds a dual_response_none
            // block, and any other none option adds neither.
            if (oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present)
            {
                var traditionalNone = new QstItemDictionary("HTMLLine", true);
                traditionalNone.Add("text", new QstString(oExercise.NoneOptionSettings.NoneOptTradText.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                // valign is added only for a non-default alignment and uses the alignment's
                // description in lower case.
                if (oExercise.NoneOptionSettings.NoneOptTradAlign != ElementAlignment.DEFAULT)
                {
                    traditionalNone.Add("valign", new QstString(oExercise.NoneOptionSettings.NoneOptTradAlign.ToDescription().ToLower()));
                }
                // The none location's integer value tells where the none text is placed.
                traditionalNone.Add("position", new QstInteger((int)oExercise.NoneOptionSettings.NoneLocation));
                taskSettings.Add("traditional_none", traditionalNone);
            }
            else if (oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
            {
                var dualNone = new QstItemDictionary("dual_response_none", true);
                // The dual-response question text uses the text format with the project's manager,
                // while the yes/no formatting uses the post format, which takes no manager.
                dualNone.Add("none_text", oExercise.NoneOptionSettings.NoneOptDualText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
                dualNone.Add("response_formatting", oExercise.NoneOptionSettings.NoneOptDualYesNoFormat.GetQstObjectPostFormat());
                dualNone.Add("would_buy_text", new QstString(oExercise.NoneOptionSettings.NoneOptDualYesText.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                dualNone.Add("would_not_buy_text", new QstString(oExercise.NoneOptionSettings.NoneOptDualNoText.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                // The dual-response error text is optional, separate from the task-level errtxt,
                // and nested inside dual_response_none.
                if (oExercise.NoneOptionSettings.NoneOptDualErrorString != string.Empty)
                {
                    dualNone.Add("errtxt", new QstString(oExercise.NoneOptionSettings.NoneOptDualErrorString.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                taskSettings.Add("dual_response_none", dualNone);
            }

            // level is always added; labels are added only when attribute labels are included and
            // shelf facing is off.
            taskSettings.Add("level", this.LevelText.GetQstObjectFlagFormat());
            if (!oExercise.UseDifferentialShelfFacing)
            {
                if (IncludeAttLabels)
                {
                    taskSettings.Add("labels", this.AttLabels.GetQstObjectFlagFormat());
                }
            }
            // The footer is added on every call, like the headers.
            taskSettings.Add("footer", Footer.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            // Corner labels are skipped when their Text is empty or shelf facing is on.
            if (!oExercise.UseDifferentialShelfFacing && TopCornerLabel.Text != string.Empty)
            {
                taskSettings.Add("top_corner_label", TopCornerLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            }

            if (!oExercise.UseDifferentialShelfFacing && BottomCornerLabel.Text != string.Empty)
            {
                taskSettings.Add("bottom_corner_label", BottomCornerLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            }

            if (!oExercise.UseDifferentialShelfFacing)
            {
                if (ShowConceptLabelsChecked)
                {
                    // Concept labels form one FlagFormat dictionary holding the label list, its
                    // formatting and an optional repeat flag.
                    var conceptLabelSettings = new QstItemDictionary("FlagFormat", true);

                    var conceptLabelList = new QstItemList();
                    foreach (string conceptLabel in ConceptLabels)
                    {
                        // Each saved label is script-converted on its own, in list order, so label
                        // n belongs to concept n.
                        conceptLabelList.Add(new QstString(conceptLabel.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }

                    // Fallback when no labels are stored: numbered labels are generated so the
                    // survey still receives a list.
                    if (conceptLabelList.Count == 0)
                    {
                        // Counts one extra concept for a present none option at any location other
                        // than OutsideConcept. Example: 3 concepts with the none as last concept
                        // give Option 1 to Option 4; with the none outside the concepts, Option 1
                        // to Option 3.
                        int totalConcepts = oExercise.ConceptsPerTask + ((oExercise.NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present && oExercise.NoneOptionSettings.NoneLocation != CbcNoneOptionLocation.OutsideConcept) ? 1 : 0);
                        for (int x = 0; x < totalConcepts; x++)
                        {
                            conceptLabelList.Add(new QstString($"Option {x + 1}"));
                        }
                    }

                    conceptLabelSettings.Add("labels", conceptLabelList);

                    // The formatting is exported with GetQstObjectFormat, which takes no project
                    // manager, unlike the text-format calls above.
                    conceptLabelSettings.Add("formatting", ConceptLabelsFormatting.GetQstObjectFormat());

                    // repeat_labels is present only when set; when it is clear, the key is absent
                    // rather than 0.
                    if (RepeatConceptLabels)
                    {
                        conceptLabelSettings.Add("repeat_labels", new QstInteger(1));
                    }

                    taskSettings.Add("concept_labels", conceptLabelSettings);
                }
            }
            
            // A PerConcept response type adds the constant-sum block; the total, minimum and
            // maximum go through ScriptToEmbeddedPerl rather than the embedded-script variant used
            // for labels.
            if (oExercise.ResponseType == CbcChoiceTaskResponseType.PerConcept)
            {
                var constantSumSettings = new QstItemDictionary("constant_sum", true);
                constantSumSettings.Add("consum", new QstString(oExercise.ConstantSumSettings.Total.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                constantSumSettings.Add("min", new QstString(oExercise.ConstantSumSettings.ErrorUnder.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                constantSumSettings.Add("max", new QstString(oExercise.ConstantSumSettings.ErrorOver.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                string width;
                // With no explicit width, a default is derived from the Total text and then capped
                // at 8.
                if (oExercise.ConstantSumSettings.InputBoxWidth == String.Empty)
                {
                    int defaultWidth;
                    // When NumericHelpers.IsDouble accepts Total, the width follows its digits;
                    // otherwise a fixed 6 with decimals or 3 without is used.
                    if (NumericHelpers.IsDouble(oExercise.ConstantSumSettings.Total))
                    {
                        if (oExercise.ConstantSumSettings.AllowDecimals)
                        {
                            // IndexOf returns -1 when there is no point, so decimalPos is 0 then.
                            // Example: "12.5" gives decimalPos 3 and width 2 + 3 = 5; "100" with
                            // decimals gives 3 + 3 = 6.
                            int decimalPos = oExercise.ConstantSumSettings.Total.IndexOf('.') + 1;
                            defaultWidth = decimalPos > 0 ? (decimalPos - 1) + 3 : oExercise.ConstantSumSettings.Total.Length + 3;
                        }
                        else
                        {
                            // Without decimals the width is the Total text length, for example
                            // "100" gives 3.
                            defaultWidth = oExercise.ConstantSumSettings.Total.Length;
                        }
                    }
                    else
                    {
                        defaultWidth = oExercise.ConstantSumSettings.AllowDecimals ? 6 : 3;
                    }

                    // The cap keeps long totals narrow; for example, a nine-character Total
                    // without decimals gives 9, which becomes 8.
                    width = Math.Min(defaultWidth, 8).ToString();
                }
                else
                {
                    // An explicit width is used as entered and is not capped; it still passes
                    // through ScriptToEmbeddedPerl below.
                    width = oExercise.ConstantSumSettings.InputBoxWidth;
                }
                constantSumSettings.Add("input_width", new QstString(width.ScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

                if (oExercise.ConstantSumSettings.LeftInputLabel != String.Empty)
                {
                    constantSumSettings.Add("left_input_label", new QstString(oExercise.ConstantSumSettings.LeftInputLabel.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (oExercise.ConstantSumSettings.RightInputLabel != String.Empty)
                {
                    constantSumSettings.Add("right_input_label", new QstString(oExercise.ConstantSumSettings.RightInputLabel.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }

                // decimal and wholereq are present only when their settings are on and are never
                // written as 0.
                if (oExercise.ConstantSumSettings.AllowDecimals)
                {
                    constantSumSettings.Add("decimal", new QstInteger(1));
                }

                if (oExercise.ConstantSumSettings.RequireSubResponse)
                {
                    constantSumSettings.Add("wholereq", new QstInteger(1));
                }

                // The totals box alignment is exported only when a total is shown, as the
                // alignment's description in lower case, with its optional labels.
                if (oExercise.ConstantSumSettings.IncludeTotal)
                {
                    constantSumSettings.Add("totals_box_align", new QstString(oExercise.ConstantSumSettings.TotalAlignment.ToDescription().ToLower()));
                    if (oExercise.ConstantSumSettings.LeftTotalLabel != String.Empty)
                    {
                        constantSumSettings.Add("left_total_label", new QstString(oExercise.ConstantSumSettings.LeftTotalLabel.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    if (oExercise.ConstantSumSettings.RightTotalLabel != String.Empty)
                    {
                        constantSumSettings.Add("right_total_label", new QstString(oExercise.ConstantSumSettings.RightTotalLabel.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                }

                taskSettings.Add("constant_sum", constantSumSettings);
            }

            // A BestWorst response type adds a best_worst block; labels with empty text are
            // omitted.
            if (oExercise.ResponseType == CbcChoiceTaskResponseType.BestWorst)
            {
                var bestWorstSettings = new QstItemDictionary("best_worst", true);
                if (BestLabel.Text != string.Empty) {
                    bestWorstSettings.Add("best_label", this.BestLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
                }
                if (WorstLabel.Text != string.Empty) {
                    bestWorstSettings.Add("worst_label", this.WorstLabel.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
                }

                // Both selection colors are always added inside the block, even when null.
                bestWorstSettings.Add("selected_best_color", BestConceptSelectionColor.GetNewColor());
                bestWorstSettings.Add("selected_worst_color", WorstConceptSelectionColor.GetNewColor());

                // The graphic flag and the four optional graphic settings follow the same pattern
                // as the discrete graphics above.
                if (BestWorstUseGraphicsWhenSelected)
                {
                    bestWorstSettings.Add("use_best_worst_graphics", new QstInteger(1));
                    if (BestButtonSelectedGraphic != string.Empty)
                    {
                        bestWorstSettings.Add("best_selected_graphic", new QstString(BestButtonSelectedGraphic.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    if (WorstButtonSelectedGraphic != string.Empty)
                    {
                        bestWorstSettings.Add("worst_selected_graphic", new QstString(WorstButtonSelectedGraphic.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    if (BestWorstGraphicWidth != string.Empty)
                    {
                        bestWorstSettings.Add("graphical_select_width", new QstString(BestWorstGraphicWidth.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                    if (BestWorstGraphicHeight != string.Empty)
                    {
                        bestWorstSettings.Add("graphical_select_height", new QstString(BestWorstGraphicHeight.EmbeddedScriptToEmbeddedPerl(lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                }

                taskSettings.Add("best_worst", bestWorstSettings);
            }

            // Shelf facing replaces the grid settings suppressed above with its own colors and row
            // layout.
            if (oExercise.UseDifferentialShelfFacing)
            {
                var shelfSetting = new QstItemDictionary("shelf_settings", true);
                // Each shelf color is converted with GetNewColor only when its string is
                // non-empty.
                if (oExercise.ShelfFacingDisplaySettings.TopColor != string.Empty)
                {
                    shelfSetting.Add("shelf_top_color", oExercise.ShelfFacingDisplaySettings.TopColor.GetNewColor());
                }

                if (oExercise.ShelfFacingDisplaySettings.FrontColor != String.Empty)
                {
                    shelfSetting.Add("shelf_front_color", oExercise.ShelfFacingDisplaySettings.FrontColor.GetNewColor());
                }

                QstItemList rowList = new QstItemList();
                // One integer per shelf row, in stored order, giving how many concepts that row
                // holds.
                foreach (int num in oExercise.ShelfFacingDisplaySettings.NumberOfConceptsPerRow)
                {
                    rowList.Add(new QstInteger(num));
                }
                shelfSetting.Add("rows", rowList);

                taskSettings.Add("shelf_display", shelfSetting);
            }

            // Conditional relationships are built by their own manager; the result is cast to
            // QstItemDictionary, so any other returned type throws InvalidCastException.
            if (oAttManager.CondRelManager.Count > 0)                        /*   conditional relationships  */
            {
                var condRelList = (QstItemDictionary)oAttManager.CondRelManager.GetQstObject(oAttManager, lighthouseProject.CalvaVelManager, oExercise);
                taskSettings.Add("conditional_text", condRelList);
            }

            // Any sort method other than SORT_NONE adds concept_sorting; the zero-based sort
            // attribute is exported one-based, and randomize is added only for SORT_RANDOM.
            if (!(oExercise.ConceptSort == CbcConceptSortingMethod.SORT_NONE))             /*   concept sort lists   */
            {
                var qConSort = new QstItemDictionary("concept_sorting", true);

                qConSort.Add("attribute", new QstInteger(oExercise.ConceptSortAttribute + 1));
                if (oExercise.ConceptSort == CbcConceptSortingMethod.SORT_RANDOM)
                {
                    qConSort.Add("randomize", new QstInteger(1));
                }
                taskSettings.Add("concept_sorting", qConSort);
            }

            // Emitted only when null levels are used without aligning common attributes.
            if (oAttManager.ProhibitionManager.UseNullLevels && !oAttManager.ProhibitionManager.NullLevelsAlignCommonAttribs)
            {
                var shiftNullLevels = new QstItemList();
                // One entry per attribute in attribute order: its null level, or -1 when it has
                // none. Example: three attributes where only the second has null level 4 give [-1,
                // 4, -1].
                for (int z = 0; z <= oAttManager.Count - 1; z++)
                {
                    if (oAttManager[z].HasNullLevel())
                    {
                        shiftNullLevels.Add(new QstInteger(oAttManager[z].GetNullLevel()));
                    }
                    else
                    {
                        shiftNullLevels.Add(new QstInteger(-1));
                    }
                }
                taskSettings.Add("shift_null_levels", shiftNullLevels);
            }

            // Fixed tasks are looked up with the prefix of the CbcFixed question type and the
            // exercise name; a null result means no fixed_designs key.
            IQstItem fixedTasks = oExercise.CbcFixedTaskDesignManager.GetQstObject(QuestionType.CbcFixed.GetQuestionPrefix(oExercise.Name));
            if (fixedTasks != null)   /*   add fixed tasks list     */
            {
                taskSettings.Add("fixed_designs", fixedTasks);
            }

            // Merged rows are exported only when at least one exists.
            if (oExercise.MergedRowManager.Count > 0)
            {
                taskSettings.Add("merged_rows", oExercise.MergedRowManager.GetQstObject(lighthouseProject.CalvaVelManager));
            }

            return taskSettings;
        }
        #endregion QST

        #region ICLone<T>, ICloneable
        /// <summary>
        /// Each FormattedText is copied through its own Clone, and ConceptLabels gets a new list,
        /// so editing the copy's list leaves the original unchanged. Strings and nullable Color
        /// values are assigned directly, since strings are immutable and Color is a struct.
        /// </summary>
        public CbcTaskTemplate Clone()
        {
            return new CbcTaskTemplate
            {
                AttLabels = this.AttLabels.Clone(),
                AttLabelWidth = this.AttLabelWidth,
                ErrorString = this.ErrorString,
                Footer = this.Footer.Clone(),
                Header1 = this.Header1.Clone(),
                Header2 = this.Header2.Clone(),
                IncludeAttLabels = this.IncludeAttLabels,
                LevelText = this.LevelText.Clone(),
                BestConceptSelectionColor = this.BestConceptSelectionColor,
                BestButtonSelectedGraphic = this.BestButtonSelectedGraphic,
                BestLabel = this.BestLabel.Clone(),
                BestWorstUseGraphicsWhenSelected = this.BestWorstUseGraphicsWhenSelected,
                BestWorstGraphicHeight = this.BestWorstGraphicHeight,
                BestWorstGraphicWidth = this.BestWorstGraphicWidth,
                WorstConceptSelectionColor = this.WorstConceptSelectionColor,
                WorstButtonSelectedGraphic = this.WorstButtonSelectedGraphic,
                WorstLabel = this.WorstLabel.Clone(),
                TopCornerLabel = this.TopCornerLabel.Clone(),
                BottomCornerLabel = this.BottomCornerLabel.Clone(),
                ConceptLabels = new List<string>(this.ConceptLabels),
                ShowConceptLabelsChecked = ShowConceptLabelsChecked,
                ConceptLabelsFormatting = this.ConceptLabelsFormatting.Clone(),
                RepeatConceptLabels = this.RepeatConceptLabels,
                ResponsiveDisplayMode = this.ResponsiveDisplayMode,
                DiscreteConceptSelectionColor = this.DiscreteConceptSelectionColor,
                DiscreteLabel = this.DiscreteLabel.Clone(),
                DiscreteUseGraphicWhenSelected = this.DiscreteUseGraphicWhenSelected,
                DiscreteSelectedGraphic = this.DiscreteSelectedGraphic,
                DiscreteGraphicHeight = this.DiscreteGraphicHeight,
                DiscreteGraphicWidth = this.DiscreteGraphicWidth,
                AttributeLabelLocation = AttributeLabelLocation,
                CellPadding = this.CellPadding,
                UseAlternatingBackgroundColors = this.UseAlternatingBackgroundColors,
                AlternatingColor1 = this.AlternatingColor1,
                AlternatingColor2 = this.AlternatingColor2,
                DisplayConceptsOnMultipleRows = this.DisplayConceptsOnMultipleRows,
                MaxConceptsPerRow = this.MaxConceptsPerRow,
                SpaceBetweenConcepts = this.SpaceBetweenConcepts,
                SpaceBetweenRows = this.SpaceBetweenRows,
                LevelBorder = this.LevelBorder,
                ConceptBorder = this.ConceptBorder,
                QuestionWidth = this.QuestionWidth,
                TaskWidth = this.TaskWidth
            };
        }
        /// <summary>
        /// The non-generic ICloneable entry point returns the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

        #region File
        /// <summary>
        /// Reads the version line, then the fields of that version's layout in the exact order they
        /// were written. Fields that an older layout lacks are not touched and keep their current
        /// values, which are the initializer defaults on a new instance. The FormattedText
        /// properties load into their existing instances.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int fileVersion = reader.ReadLineInt32();

            // Any older layout needs the reader's consent to convert; a refusal aborts loading
            // with ProjectConversionCanceledException before any field is read.
            if (fileVersion < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (fileVersion)
            {
                // Versions 8 and 9 share one layout, the one Save writes, with
                // AttributeLabelLocation after IncludeAttLabels and the layout fields from
                // SpaceBetweenConcepts to ConceptBorder at the end.
                case 9:
                case 8:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    AttributeLabelLocation = (CbcAttributeLabelLocation)reader.ReadLineInt32();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    AttLabelWidth = reader.ReadLine();
                    BestConceptSelectionColor = reader.ReadColor();
                    BestButtonSelectedGraphic = reader.ReadTextBlock();
                    BestLabel.Load(reader, projectConversion, dependencies);
                    BestWorstUseGraphicsWhenSelected = reader.ReadLineBoolean();
                    BestWorstGraphicHeight = reader.ReadLine();
                    BestWorstGraphicWidth = reader.ReadLine();
                    WorstConceptSelectionColor = reader.ReadColor();
                    WorstButtonSelectedGraphic = reader.ReadTextBlock();
                    WorstLabel.Load(reader, projectConversion, dependencies);
                    TopCornerLabel.Load(reader, projectConversion, dependencies);
                    BottomCornerLabel.Load(reader, projectConversion, dependencies);
                    ShowConceptLabelsChecked = reader.ReadLineBoolean();
                    RepeatConceptLabels = reader.ReadLineBoolean();
                    ConceptLabelsFormatting.Load(reader, projectConversion, dependencies);
                    // The stored count becomes the list's capacity, and the loop runs to that
                    // capacity; adding exactly that many items does not grow it, so count 3 reads
                    // three text blocks. A negative count makes the List constructor throw
                    // ArgumentOutOfRangeException.
                    ConceptLabels = new List<string>(reader.ReadLineInt32());
                    for (int i = 0; i < ConceptLabels.Capacity; i++)
                    {
                        ConceptLabels.Add(reader.ReadTextBlock());
                    }
                    ResponsiveDisplayMode = (global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode)reader.ReadLineInt32();
                    DiscreteConceptSelectionColor = reader.ReadColor();
                    DiscreteLabel.Load(reader, projectConversion, dependencies);
                    DiscreteUseGraphicWhenSelected = reader.ReadLineBoolean();
                    DiscreteSelectedGraphic = reader.ReadLine();
                    DiscreteGraphicHeight = reader.ReadLine();
                    DiscreteGraphicWidth = reader.ReadLine();
                    SpaceBetweenConcepts = reader.ReadLine();
                    DisplayConceptsOnMultipleRows = reader.ReadLineBoolean();
                    SpaceBetweenRows = reader.ReadLine();
                    CellPadding = reader.ReadLine();
                    QuestionWidth = reader.ReadLine();
                    TaskWidth = reader.ReadLine();
                    MaxConceptsPerRow = reader.ReadLine();
                    UseAlternatingBackgroundColors = reader.ReadLineBoolean();
                    AlternatingColor1 = reader.ReadLine();
                    AlternatingColor2 = reader.ReadLine();
                    LevelBorder = reader.ReadLine();
                    ConceptBorder = reader.ReadLine();
                    break;
                // Version 7 has no AttributeLabelLocation and ends after the discrete graphic
                // width, so the later layout fields keep their current values.
                case 7:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    AttLabelWidth = reader.ReadLine();
                    BestConceptSelectionColor = reader.ReadColor();
                    BestButtonSelectedGraphic = reader.ReadTextBlock();
                    BestLabel.Load(reader, projectConversion, dependencies);
                    BestWorstUseGraphicsWhenSelected = reader.ReadLineBoolean();
                    BestWorstGraphicHeight = reader.ReadLine();
                    BestWorstGraphicWidth = reader.ReadLine();
                    WorstConceptSelectionColor = reader.ReadColor();
                    WorstButtonSelectedGraphic = reader.ReadTextBlock();
                    WorstLabel.Load(reader, projectConversion, dependencies);
                    TopCornerLabel.Load(reader, projectConversion, dependencies);
                    BottomCornerLabel.Load(reader, projectConversion, dependencies);
                    ShowConceptLabelsChecked = reader.ReadLineBoolean();
                    RepeatConceptLabels = reader.ReadLineBoolean();
                    ConceptLabelsFormatting.Load(reader, projectConversion, dependencies);
                    ConceptLabels = new List<string>(reader.ReadLineInt32());
                    for (int i = 0; i < ConceptLabels.Capacity; i++)
                    {
                        ConceptLabels.Add(reader.ReadTextBlock());
                    }
                    ResponsiveDisplayMode = (global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode)reader.ReadLineInt32();
                    DiscreteConceptSelectionColor = reader.ReadColor();
                    DiscreteLabel.Load(reader, projectConversion, dependencies);
                    DiscreteUseGraphicWhenSelected = reader.ReadLineBoolean();
                    DiscreteSelectedGraphic = reader.ReadLine();
                    DiscreteGraphicHeight = reader.ReadLine();
                    DiscreteGraphicWidth = reader.ReadLine();
                    break;
                // Version 6 is version 7 without the discrete selection color, and with an unnamed
                // line in place of AttLabelWidth.
                case 6:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    // The line is read only to keep the stream aligned; its content is discarded
                    // and AttLabelWidth keeps its current value.
                    reader.ReadLine();
                    BestConceptSelectionColor = reader.ReadColor();
                    BestButtonSelectedGraphic = reader.ReadTextBlock();
                    BestLabel.Load(reader, projectConversion, dependencies);
                    BestWorstUseGraphicsWhenSelected = reader.ReadLineBoolean();
                    BestWorstGraphicHeight = reader.ReadLine();
                    BestWorstGraphicWidth = reader.ReadLine();
                    WorstConceptSelectionColor = reader.ReadColor();
                    WorstButtonSelectedGraphic = reader.ReadTextBlock();
                    WorstLabel.Load(reader, projectConversion, dependencies);
                    TopCornerLabel.Load(reader, projectConversion, dependencies);
                    BottomCornerLabel.Load(reader, projectConversion, dependencies);
                    ShowConceptLabelsChecked = reader.ReadLineBoolean();
                    RepeatConceptLabels = reader.ReadLineBoolean();
                    ConceptLabelsFormatting.Load(reader, projectConversion, dependencies);
                    ConceptLabels = new List<string>(reader.ReadLineInt32());
                    for (int i = 0; i < ConceptLabels.Capacity; i++)
                    {
                        ConceptLabels.Add(reader.ReadTextBlock());
                    }
                    ResponsiveDisplayMode = (global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode)reader.ReadLineInt32();
                    DiscreteLabel.Load(reader, projectConversion, dependencies);
                    DiscreteUseGraphicWhenSelected = reader.ReadLineBoolean();
                    DiscreteSelectedGraphic = reader.ReadLine();
                    DiscreteGraphicHeight = reader.ReadLine();
                    DiscreteGraphicWidth = reader.ReadLine();
                    break;
                // Version 5 has a text block after each of BestLabel and WorstLabel that is read
                // and discarded, and it has no DiscreteUseGraphicWhenSelected line.
                case 5:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    reader.ReadLine();
                    BestConceptSelectionColor = reader.ReadColor();
                    BestButtonSelectedGraphic = reader.ReadTextBlock();
                    BestLabel.Load(reader, projectConversion, dependencies);
                    // Discarded text block; skipping it keeps the following boolean on the right
                    // line.
                    reader.ReadTextBlock();
                    BestWorstUseGraphicsWhenSelected = reader.ReadLineBoolean();
                    BestWorstGraphicHeight = reader.ReadLine();
                    BestWorstGraphicWidth = reader.ReadLine();
                    WorstConceptSelectionColor = reader.ReadColor();
                    WorstButtonSelectedGraphic = reader.ReadTextBlock();
                    WorstLabel.Load(reader, projectConversion, dependencies);
                    reader.ReadTextBlock();
                    TopCornerLabel.Load(reader, projectConversion, dependencies);
                    BottomCornerLabel.Load(reader, projectConversion, dependencies);
                    ShowConceptLabelsChecked = reader.ReadLineBoolean();
                    RepeatConceptLabels = reader.ReadLineBoolean();
                    ConceptLabelsFormatting.Load(reader, projectConversion, dependencies);
                    ConceptLabels = new List<string>(reader.ReadLineInt32());
                    for (int i = 0; i < ConceptLabels.Capacity; i++)
                    {
                        ConceptLabels.Add(reader.ReadTextBlock());
                    }
                    ResponsiveDisplayMode = (global::LighthouseStudio.Core.Abstractions.CbcResponsiveDisplayMode)reader.ReadLineInt32();
                    DiscreteLabel.Load(reader, projectConversion, dependencies);
                    DiscreteSelectedGraphic = reader.ReadLine();
                    DiscreteGraphicHeight = reader.ReadLine();
                    DiscreteGraphicWidth = reader.ReadLine();
                    break;
                // Version 4 matches version 5 up to the concept labels and stops there, so display
                // mode and discrete settings keep their current values.
                case 4:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    reader.ReadLine();
                    BestConceptSelectionColor = reader.ReadColor();
                    BestButtonSelectedGraphic = reader.ReadTextBlock();
                    BestLabel.Load(reader, projectConversion, dependencies);
                    reader.ReadTextBlock();
                    BestWorstUseGraphicsWhenSelected = reader.ReadLineBoolean();
                    BestWorstGraphicHeight = reader.ReadLine();
                    BestWorstGraphicWidth = reader.ReadLine();
                    WorstConceptSelectionColor = reader.ReadColor();
                    WorstButtonSelectedGraphic = reader.ReadTextBlock();
                    WorstLabel.Load(reader, projectConversion, dependencies);
                    reader.ReadTextBlock();
                    TopCornerLabel.Load(reader, projectConversion, dependencies);
                    BottomCornerLabel.Load(reader, projectConversion, dependencies);
                    ShowConceptLabelsChecked = reader.ReadLineBoolean();
                    RepeatConceptLabels = reader.ReadLineBoolean();
                    ConceptLabelsFormatting.Load(reader, projectConversion, dependencies);
                    ConceptLabels = new List<string>(reader.ReadLineInt32());
                    for (int i = 0; i < ConceptLabels.Capacity; i++)
                    {
                        ConceptLabels.Add(reader.ReadTextBlock());
                    }
                    break;
                // Version 3 holds only the label flag, the five FormattedText blocks, the error
                // string and one discarded line.
                case 3:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    reader.ReadLine();
                    break;
                // Version 2 ends with the error string; version 1 ends after the footer.
                case 2:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    ErrorString = reader.ReadLine();
                    break;
                case 1:
                    IncludeAttLabels = reader.ReadLineBoolean();
                    Header1.Load(reader, projectConversion, dependencies);
                    Header2.Load(reader, projectConversion, dependencies);
                    LevelText.Load(reader, projectConversion, dependencies);
                    AttLabels.Load(reader, projectConversion, dependencies);
                    Footer.Load(reader, projectConversion, dependencies);
                    break;
                // Any version with no case, including numbers above CurrentFileVersion, throws
                // InvalidFileVersionException with the reader's current line.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the CurrentFileVersion layout field by field in the order the case 9 and 8 branch
        /// of Load reads it, so both must change together.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(IncludeAttLabels);
            writer.WriteLine((int)AttributeLabelLocation);
            Header1.Save(writer, dependencies);
            Header2.Save(writer, dependencies);
            LevelText.Save(writer, dependencies);
            AttLabels.Save(writer, dependencies);
            Footer.Save(writer, dependencies);
            writer.WriteLine(ErrorString);
            writer.WriteLine(AttLabelWidth);
            writer.WriteColor(BestConceptSelectionColor);
            writer.WriteTextBlock(BestButtonSelectedGraphic);
            BestLabel.Save(writer, dependencies);
            writer.WriteLine(BestWorstUseGraphicsWhenSelected);
            writer.WriteLine(BestWorstGraphicHeight);
            writer.WriteLine(BestWorstGraphicWidth);
            writer.WriteColor(WorstConceptSelectionColor);
            writer.WriteTextBlock(WorstButtonSelectedGraphic);
            WorstLabel.Save(writer, dependencies);
            TopCornerLabel.Save(writer, dependencies);
            BottomCornerLabel.Save(writer, dependencies);
            writer.WriteLine(ShowConceptLabelsChecked);
            writer.WriteLine(RepeatConceptLabels);
            ConceptLabelsFormatting.Save(writer, dependencies);
            // The count comes before the text blocks because Load uses it to know how many blocks
            // to read.
            writer.WriteLine(ConceptLabels.Count);
            foreach (string conceptLabel in ConceptLabels)
            {
                writer.WriteTextBlock(conceptLabel);
            }
            writer.WriteLine((int)ResponsiveDisplayMode);
            writer.WriteColor(DiscreteConceptSelectionColor);
            DiscreteLabel.Save(writer, dependencies);
            writer.WriteLine(DiscreteUseGraphicWhenSelected);
            writer.WriteLine(DiscreteSelectedGraphic);
            writer.WriteLine(DiscreteGraphicHeight);
            writer.WriteLine(DiscreteGraphicWidth);
            writer.WriteLine(SpaceBetweenConcepts);
            writer.WriteLine(DisplayConceptsOnMultipleRows);
            writer.WriteLine(SpaceBetweenRows);
            writer.WriteLine(CellPadding);
            writer.WriteLine(QuestionWidth);
            writer.WriteLine(TaskWidth);
            writer.WriteLine(MaxConceptsPerRow);
            writer.WriteLine(UseAlternatingBackgroundColors);
            writer.WriteLine(AlternatingColor1);
            writer.WriteLine(AlternatingColor2);
            writer.WriteLine(LevelBorder);
            writer.WriteLine(ConceptBorder);
        }
        #endregion

        #region IStudyNode
        /// <summary>
        /// The template has no child nodes in the study tree, so traversals stop here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Double dispatch: the visitor's Visit overload for this type handles the template.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion
    }
}
