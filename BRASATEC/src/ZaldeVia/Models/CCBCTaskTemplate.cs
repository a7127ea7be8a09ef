/*
 * Turns one choice-task display template into the nested "CBC" qst dictionary used downstream, and
 * keeps that template in a versioned, line-oriented study file. GetQstObject reads the template's
 * own properties together with the exercise and project it is given. It adds each setting under a
 * fixed string key, leaves out keys whose setting is empty or switched off, and swaps a set of
 * layout keys for a shelf block when differential shelf facing is on. Load must be called with the
 * stream placed at the version number that Save writes first. Its per-version reads must match the
 * exact order in which Save writes fields. Clone copies every stored setting into a new instance,
 * giving it its own copies of the formatted-text objects and the label list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels.Cbc;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Models;

/// <summary>
/// As an IStudyNode this template is a leaf: it reports no children and hands itself to a visitor.
/// </summary>
public class CCBCTaskTemplate : StorableModel<CCBCTaskTemplate>, IStudyNode
{
    /// <summary>
    /// Save writes this number first. Load asks the caller's conversion consent for any smaller
    /// number, has a case for each version from 1 up to this one, and rejects anything else.
    /// </summary>
    private const int CurrentFileVersion = 9;

    /// <summary>
    ///     Since the Question Object testing views need to not modify the model when we generate the qst object since it calls
    ///     it more than once we need to do offseting
    /// </summary>
    public int QstOffset { get; set; }

    #region Properties

    /// <summary>
    /// The three nullable selection colors go through ReadColor and WriteColor and are handed to
    /// GetNewColor. The discrete color is always emitted as selected_color; the best and worst
    /// colors are emitted only for best-worst response tasks.
    /// </summary>
    public System.Windows.Media.Color? DiscreteConceptSelectionColor { get; set; }

    public System.Windows.Media.Color? BestConceptSelectionColor { get; set; }

    /// <summary>
    /// Gates the use_best_worst_graphics flag and the four optional best/worst graphic and size
    /// keys inside the best_worst block.
    /// </summary>
    public bool BestWorstUseGraphicsWhenSelected { get; set; }

    public System.Windows.Media.Color? WorstConceptSelectionColor { get; set; }

    public bool ShowConceptLabelsChecked { get; set; }

    public bool RepeatConceptLabels { get; set; }

    /// <summary>
    /// The setter is internal, so only code in this assembly can change it. When it is false,
    /// SpaceBetweenRows is not emitted and concepts_per_row falls back to the task's concept count.
    /// </summary>
    public bool DisplayConceptsOnMultipleRows { get; internal set; }

    /// <summary>
    /// Emits alt_colors from AlternatingColor1 and AlternatingColor2 only when it is true and shelf
    /// facing is off.
    /// </summary>
    public bool UseAlternatingBackgroundColors { get; internal set; }

    /// <summary>
    /// An empty string means no root errtxt key. Otherwise the text is converted with
    /// EmbeddedScriptToEmbeddedPerl first.
    /// </summary>
    public string ErrorString { get; set; } = "";

    public FormattedText Footer { get; set; } = new FormattedText();

    /// <summary>
    /// These initializers only matter for a new instance. Every file version reloads Header1,
    /// Header2, LevelText, AttLabels and Footer.
    /// </summary>
    public FormattedText Header1 { get; set; } = new FormattedText { Text = "If these were your only options, which would you choose?" };

    /// <summary>
    /// The default text contains script tags. Like Header1, it goes through GetQstObjectTextFormat
    /// with the symbol table and configuration when emitted.
    /// </summary>
    public FormattedText Header2 { get; set; } = new FormattedText { Text = "([%CBCCurrentTask()%] of [%CBCTotalTasks()%])" };

    /// <summary>
    /// Files of version 4 and earlier never load DiscreteLabel, so it keeps its current value,
    /// which is this default on a new instance.
    /// </summary>
    public FormattedText DiscreteLabel { get; set; } = new FormattedText { Text = "Select" };

    /// <summary>
    /// Files of version 5 and earlier do not store this flag, so loading them leaves it as it was,
    /// which is true on a new instance.
    /// </summary>
    public bool DiscreteUseGraphicWhenSelected { get; set; } = true;

    /// <summary>
    /// The discrete graphic and its size are stored with ReadLine and WriteLine, while the best and
    /// worst button graphics use text blocks. An empty value leaves the matching key out.
    /// </summary>
    public string DiscreteSelectedGraphic { get; set; } = "";

    public string DiscreteGraphicHeight { get; set; } = "";

    public string DiscreteGraphicWidth { get; set; } = "";

    /// <summary>
    /// Stored as a text block, not a single line, in every version that has it.
    /// </summary>
    public string BestButtonSelectedGraphic { get; set; } = "";

    public FormattedText BestLabel { get; set; } = new FormattedText { Text = "Best" };

    public string BestWorstGraphicHeight { get; set; } = "";

    public string BestWorstGraphicWidth { get; set; } = "";

    public string WorstButtonSelectedGraphic { get; set; } = "";

    public FormattedText WorstLabel { get; set; } = new FormattedText { Text = "Worst" };

    /// <summary>
    /// Saved as a count followed by one text block per label. When the list is empty and concept
    /// labels are shown, GetQstObject emits generated "Option n" labels.
    /// </summary>
    public List<string> ConceptLabels { get; set; } = new List<string>();

    public FormattedText ConceptLabelsFormatting { get; set; } = new FormattedText();

    /// <summary>
    /// When false, att_label_position is forced to 0 and the labels key is dropped, whatever
    /// AttributeLabelLocation holds.
    /// </summary>
    public bool IncludeAttLabels { get; set; } = true;

    public FormattedText AttLabels { get; set; } = new FormattedText();

    /// <summary>
    /// Written as its int value. Files before version 8 do not store it, so loading them leaves the
    /// current value.
    /// </summary>
    public AttributeLabelLocation AttributeLabelLocation { get; set; } = AttributeLabelLocation.Left;

    public string AttLabelWidth { get; set; } = "";

    /// <summary>
    /// Its int value becomes the layout key.
    /// </summary>
    public ResponsiveDisplayMode ResponsiveDisplayMode { get; set; } = ResponsiveDisplayMode.Horizontal;

    public FormattedText LevelText { get; set; } = new FormattedText();

    /// <summary>
    /// Kept as a string. When DisplayConceptsOnMultipleRows is true and this is not empty,
    /// GetQstObject reads it with int.Parse, so it must hold an integer then or a FormatException
    /// is thrown.
    /// </summary>
    public string MaxConceptsPerRow { get; set; } = "";

    public string SpaceBetweenRows { get; set; } = "";

    /// <summary>
    /// AlternatingColor1 and AlternatingColor2 are passed together to GetNewAltColors. Neither is
    /// checked for emptiness first.
    /// </summary>
    public string AlternatingColor1 { get; set; } = "";

    public string AlternatingColor2 { get; set; } = "";

    public FormattedText TopCornerLabel { get; set; } = new FormattedText();

    public FormattedText BottomCornerLabel { get; set; } = new FormattedText();

    /// <summary>
    /// The width, padding, spacing and border strings are wrapped in QstString as entered, without
    /// the script conversion that graphics and error text get.
    /// </summary>
    public string QuestionWidth { get; set; } = "";

    public string TaskWidth { get; set; } = "";

    public string SpaceBetweenConcepts { get; set; } = "";

    public string ConceptBorder { get; set; } = "";

    /// <summary>
    /// Emitted under the key cell_border, while ConceptBorder goes under concept_border.
    /// </summary>
    public string LevelBorder { get; set; } = "";

    public string CellPadding { get; set; } = "";

    #endregion

    /// <summary>
    /// Builds the root "CBC" dictionary by adding keys in a fixed order, reading this template's
    /// properties but never assigning any of them. Optional keys are added only when their setting
    /// is non-empty or switched on. Nested dictionaries and lists are built for none options,
    /// constant sum, best-worst, shelf display, concept labels and sorting. The symbol table and
    /// configuration are passed on to every script-to-Perl conversion and to the attribute,
    /// conditional-text and merged-row builders.
    /// </summary>
    public IQstItem GetQstObject(
        ILighthouseProject lighthouseProject,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        CbcExercise oExercise)
    {
        // nMin, nMax and nAdmMode start at 0, and an enum value not matched by the switches below
        // leaves them at 0 in the output.
        var nMin = 0;
        var nMax = 0;
        var nAdmMode = 0;

        var root = new QstItemDictionary("CBC", true);
        var attributeManager = oExercise.AttManager;
        // The attribute manager builds its own attribute and level dictionary with the same symbol
        // table and configuration. It is added first, under attributes.
        var attributesDictionary = attributeManager.GetQstObject(symbolTable, configuration);
        root.Add("attributes", attributesDictionary); // stores all of the attribute/level info

        root.Add("exercise_id", new QstString(oExercise.ExerciseId));
        // DesignId is emitted as its string form, not as an integer.
        root.Add("design_id", new QstString(oExercise.DesignId.ToString()));

        // nDsgnBytes stays 0 in preview mode, when the exercise has no random choice tasks, or
        // when the design file does not exist.
        var nDsgnBytes = 0;
        if (lighthouseProject.StudyMode != StudyMode.Preview && oExercise.GetNumChoiceTasks(EQuestionType.Enum.CBC_RANDOM_TASK) > 0)
        {
            var sFile = oExercise.GetDesignFilePath(false);
            if (Alphaleonis.Win32.Filesystem.File.Exists(sFile))
            {
                // Convert.ToInt32 throws an OverflowException for a design file longer than
                // int.MaxValue (2,147,483,647) bytes.
                nDsgnBytes = Convert.ToInt32(new Alphaleonis.Win32.Filesystem.FileInfo(sFile).Length);
            }
        }

        root.Add("dsgn_bytes", new QstInteger(nDsgnBytes));

        // Empty means the spacing is not set, so the key is left out.
        if (SpaceBetweenConcepts != string.Empty)
        {
            root.Add("space_between_concepts", new QstString(SpaceBetweenConcepts));
        }

        // The logic here might be odd because the UI was designed to make it so that you can set space between rows without setting max concepts per row.
        // Because of this, we need to default a value for concepts in each case.
        if (DisplayConceptsOnMultipleRows && SpaceBetweenRows != string.Empty)
        {
            // Rows can have spacing without a row limit. This key depends only on the
            // multiple-rows flag and SpaceBetweenRows, while the row size is worked out separately
            // further down.
            root.Add("space_between_concept_rows", new QstString(SpaceBetweenRows));
        }

        root.Add("layout", new QstInteger((int)ResponsiveDisplayMode));

        // The discrete label goes through GetQstObjectTextFormat, which takes the symbol table.
        // LevelText and AttLabels use the flag format further down, which takes neither.
        root.Add("input_label", DiscreteLabel.GetQstObjectTextFormat(symbolTable, configuration));

        // write out the selected color
        root.Add("selected_color", DiscreteConceptSelectionColor.GetNewColor());

        // Emits a 1 flag when selected graphics are on. Each of the three graphic values is then
        // added only if non-empty, after conversion with EmbeddedScriptToEmbeddedPerl.
        if (DiscreteUseGraphicWhenSelected)
        {
            root.Add("use_selected_graphic", new QstInteger(1));

            if (DiscreteSelectedGraphic != "")
            {
                root.Add("selected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DiscreteSelectedGraphic, symbolTable, configuration)));
            }

            if (DiscreteGraphicWidth != "")
            {
                root.Add("selected_graphic_width", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DiscreteGraphicWidth, symbolTable, configuration)));
            }

            if (DiscreteGraphicHeight != "")
            {
                root.Add("selected_graphic_height", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DiscreteGraphicHeight, symbolTable, configuration)));
            }
        }

        // For example, with IncludeAttLabels false the position is 0 even if
        // AttributeLabelLocation is Left. With it true, the enum's int value is used.
        var locationEnum = 0;
        if (IncludeAttLabels)
        {
            locationEnum = (int)AttributeLabelLocation;
        }

        root.Add("att_label_position", new QstInteger(locationEnum));

        // 1 = Traditional conjoint profile viewing
        // 2 = Alternative Specific
        // 3 = Subset (PartialProfile)
        switch (oExercise.DesignType)
        {
            case ECbcDesignType.Enum.TRADITIONAL:
                nAdmMode = 1;
                break;
            case ECbcDesignType.Enum.ALT_SPECIFIC:
                nAdmMode = 2;
                break;
            case ECbcDesignType.Enum.PARTIAL_PROFILE:
                nAdmMode = 3;
                break;
        }

        // A design type other than the three mapped above emits adm_mode 0.
        root.Add("adm_mode", new QstInteger(nAdmMode));

        // The 1 flag is added when there are no alternative-specific attribute rules, or when
        // aligning is turned on for the exercise. Otherwise the key is absent rather than 0.
        if (oExercise.AlternativeSpecificManager.Rules.AttributeRules.Count == 0 || oExercise.AlternativeSpecificAlign)
        {
            root.Add("align_common_attributes", new QstInteger(1));
        }

        if (QuestionWidth != "")
        {
            root.Add("quest_width", new QstString(QuestionWidth));
        }

        // task_width, label_width and concepts_per_row, as well as alt_colors, labels, corner
        // labels and concept_labels, are all skipped when differential shelf facing is on. Shelf
        // facing adds shelf_display instead.
        if (!oExercise.UseDifferentialShelfFacing && TaskWidth != "")
        {
            root.Add("task_width", new QstString(TaskWidth));
        }

        if (!oExercise.UseDifferentialShelfFacing && AttLabelWidth != "")
        {
            root.Add("label_width", new QstString(AttLabelWidth));
        }

        if (CellPadding != "")
        {
            root.Add("cellpadding", new QstString(CellPadding));
        }

        if (!oExercise.UseDifferentialShelfFacing)
        {
            // isTrad and inConcept together decide whether a traditional none option adds one
            // extra slot to a row.
            var isTrad = oExercise.NoneOptionSettings.NoneOptTrad;
            var inConcept = oExercise.NoneOptionSettings.NoneLocation == CbcNoneOptionLocation.LastConcept;
            // && binds tighter than ||, so the count is used when rows are off, or when rows are
            // on with no maximum. For example, 3 concepts with a traditional none placed as the
            // last concept gives 4. If rows are on and MaxConceptsPerRow is "2", the result is 2.
            var pConceptsPerRow = DisplayConceptsOnMultipleRows && MaxConceptsPerRow == string.Empty || DisplayConceptsOnMultipleRows == false
                ? oExercise.ConceptsPerTask + (isTrad && inConcept ? 1 : 0)
                : int.Parse(MaxConceptsPerRow);
            root.Add("concepts_per_row", new QstInteger(pConceptsPerRow)); // tasks setting
        }

        // Unlike concepts_per_row, this is always the plain concept count, with no slot added for
        // a none option.
        root.Add("concepts", new QstInteger(oExercise.ConceptsPerTask)); // tasks setting

        // Create a mapping so that each type of concept question gets a different number assigned.
        var taskOrderDictionary = new QstItemDictionary("", false);

        // Every project question whose name starts with the exercise name and an underscore is
        // numbered from 1 in the order returned.
        var questionNames = lighthouseProject.QuestionManager.GetQuestionNamesWithPrefix(oExercise.Name + "_");
        var numLoops = 1;
        foreach (var sKeyName in questionNames)
        {
            // The prefix is cut off before the name is used as a key. For example, with exercise
            // "CBC1" and names "CBC1_Random1" and "CBC1_Fixed1", the keys become Random1 → 1 and
            // Fixed1 → 2.
            taskOrderDictionary.Add(sKeyName.Substring((oExercise.Name + "_").Length), new QstInteger(numLoops)); // stores the keys: Q1_TASK_7, etc
            numLoops++;
        }

        root.Add("task_order", taskOrderDictionary); // specifies the order of tasks to display

        if (LevelBorder != "")
        {
            root.Add("cell_border", new QstString(LevelBorder));
        }

        if (ConceptBorder != "")
        {
            root.Add("concept_border", new QstString(ConceptBorder));
        }

        // Attribute positions are stored zero-based but emitted one-based. NONE gives 0–0 and ALL
        // gives 1 up to the attribute count. RANGE with first 2 and last 4 gives 3–5.
        switch (oExercise.RandomizeAttributes)
        {
            case ERandType.Enum.NONE:
                nMin = 0;
                nMax = 0;
                break;
            case ERandType.Enum.ALL:
                nMin = 1;
                nMax = attributeManager.Count;
                break;
            case ERandType.Enum.RANGE:
                nMin = oExercise.FirstRandomAttribute + 1;
                nMax = oExercise.LastRandomAttribute + 1;
                break;
        }

        root.Add("rand_atts_min", new QstInteger(nMin));
        root.Add("rand_atts_max", new QstInteger(nMax));

        // The task-level error text. The dual-response none option has its own errtxt nested in
        // its dictionary.
        if (ErrorString != "")
        {
            root.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, symbolTable, configuration)));
        }

        if (!oExercise.UseDifferentialShelfFacing && UseAlternatingBackgroundColors)
        {
            // Built only when the alternating-colors flag is set and shelf facing is off.
            root.Add("alt_colors", QstItemExtensions.GetNewAltColors(AlternatingColor1, AlternatingColor2));
        }

        root.Add("header1", Header1.GetQstObjectTextFormat(symbolTable, configuration));
        root.Add("header2", Header2.GetQstObjectTextFormat(symbolTable, configuration));

        // A traditional none option and a dual-response none option are exclusive branches. Any
        // other none setting adds neither key.
        if (oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
        {
            //"traditional_none"
            var tradDict = new QstItemDictionary("HTMLLine", true);
            tradDict.Add("text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.NoneOptionSettings.NoneOptTradText, symbolTable, configuration)));
            // The alignment name is lowercased before it is emitted. The default alignment omits
            // valign entirely.
            if (oExercise.NoneOptionSettings.NoneOptTradAlign != EAlign.Enum.DEFAULT) // if not default, we'll set the value. else, leave it out.
            {
                tradDict.Add("valign", new QstString(EAlign.EnumToString(oExercise.NoneOptionSettings.NoneOptTradAlign).ToLower()));
            }

            // position is the int value of NoneLocation. The same setting also decides the extra
            // row slot and the generated label count.
            tradDict.Add("position", new QstInteger((int)oExercise.NoneOptionSettings.NoneLocation));

            root.Add("traditional_none", tradDict);
        }
        else if (oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.DUAL_RESPONSE)
        {
            //"dual_response_none"
            var dualDict = new QstItemDictionary("dual_response_none", true);
            // The none text uses the text format with script conversion, while the yes/no
            // formatting uses the post format with no symbol table.
            dualDict.Add("none_text", oExercise.NoneOptionSettings.NoneOptDualText.GetQstObjectTextFormat(symbolTable, configuration));

            dualDict.Add("response_formatting", oExercise.NoneOptionSettings.NoneOptDualYesNoFormat.GetQstObjectPostFormat());

            dualDict.Add("would_buy_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.NoneOptionSettings.NoneOptDualYesText, symbolTable, configuration)));
            dualDict.Add("would_not_buy_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.NoneOptionSettings.NoneOptDualNoText, symbolTable, configuration)));
            // The nested errtxt is added only when the dual-response error string is non-empty.
            if(oExercise.NoneOptionSettings.NoneOptDualErrorString != "")
            {
                dualDict.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.NoneOptionSettings.NoneOptDualErrorString, symbolTable, configuration)));
            }
            
            root.Add("dual_response_none", dualDict);
        }

        // level is always emitted, using the flag format, which takes no symbol table or
        // configuration.
        root.Add("level", LevelText.GetQstObjectFlagFormat());

        if (!oExercise.UseDifferentialShelfFacing && IncludeAttLabels)
        {
            root.Add("labels", AttLabels.GetQstObjectFlagFormat());
        }

        root.Add("footer", Footer.GetQstObjectTextFormat(symbolTable, configuration));

        // The top and bottom corner labels are checked on their Text and emitted only when
        // non-empty and shelf facing is off.
        if (!oExercise.UseDifferentialShelfFacing && TopCornerLabel.Text != "")
        {
            root.Add("top_corner_label", TopCornerLabel.GetQstObjectTextFormat(symbolTable, configuration));
        }

        if (!oExercise.UseDifferentialShelfFacing && BottomCornerLabel.Text != "")
        {
            root.Add("bottom_corner_label", BottomCornerLabel.GetQstObjectTextFormat(symbolTable, configuration));
        }

        if (!oExercise.UseDifferentialShelfFacing && ShowConceptLabelsChecked)
        {
            // Wraps the label list, its formatting and an optional repeat flag in one FlagFormat
            // dictionary.
            var txtFormatDict = new QstItemDictionary("FlagFormat", true);

            var labels = new QstItemList();
            foreach (var label in ConceptLabels)
            {
                labels.Add(new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(label, symbolTable, configuration)));
            }

            // Labels are generated only when the stored list is empty. A non-empty list is emitted
            // as is, even if its length differs from the concept count.
            if (labels.Count == 0)
            {
                // For example, 3 concepts with a traditional none option not placed outside the
                // concepts gives 4 labels, "Option 1" to "Option 4". A none option outside the
                // concepts gives only 3.
                var nValues = oExercise.ConceptsPerTask + (oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL && oExercise.NoneOptionSettings.NoneLocation != CbcNoneOptionLocation.OutsideConcept ? 1 : 0);
                for (var i = 0; i < nValues; i++)
                {
                    labels.Add(new QstString(string.Format("Option {0}", i + 1)));
                }
            }

            txtFormatDict.Add("labels", labels);

            // Concept label formatting uses GetQstObjectFormat, a third variant next to the text
            // and flag formats used elsewhere.
            txtFormatDict.Add("formatting", ConceptLabelsFormatting.GetQstObjectFormat());
            if (RepeatConceptLabels)
            {
                txtFormatDict.Add("repeat_labels", new QstInteger(1));
            }

            root.Add("concept_labels", txtFormatDict);
        }

        // Task = 1 ‘Constant Sum
        if (oExercise.ResponseType == CbcChoiceTaskResponseType.CBC_CHOICE_TASK_CONST_SUM)
        {
            // The total, the under/over limits and the input width are converted with
            // ScriptToEmbeddedPerl, while the input and total labels use
            // EmbeddedScriptToEmbeddedPerl.
            var constDict = new QstItemDictionary("constant_sum", true);

            constDict.Add("consum", new QstString(ScriptMethods.ScriptToEmbeddedPerl(oExercise.ConstantSumSettings.Total, symbolTable, configuration)));
            constDict.Add("min", new QstString(ScriptMethods.ScriptToEmbeddedPerl(oExercise.ConstantSumSettings.ErrorUnder, symbolTable, configuration)));
            constDict.Add("max", new QstString(ScriptMethods.ScriptToEmbeddedPerl(oExercise.ConstantSumSettings.ErrorOver, symbolTable, configuration)));

            string sWidth;
            // An explicit input box width is used exactly as entered and is not capped at 8 like a
            // computed width.
            if (oExercise.ConstantSumSettings.InputBoxWidth != "")
            {
                sWidth = oExercise.ConstantSumSettings.InputBoxWidth;
            }
            else
            {
                // no input width is set, so we need to determine what we are using.
                int nInputWidth;
                if (NumericHelpers.IsDouble(oExercise.ConstantSumSettings.Total, false)) // if the total is set to a number, use that.
                {
                    if (oExercise.ConstantSumSettings.AllowDecimals) // allow 2 digits after the decimal, and room for a '.'
                    {
                        // IndexOf returns -1 when there is no '.', so pointsToZero is 0 for a
                        // whole number and the digit count plus 1 otherwise.
                        var pointsToZero = oExercise.ConstantSumSettings.Total.IndexOf('.') + 1;

                        if (pointsToZero > 0) // there's a decimal
                        {
                            // For example, total "100.5" gives IndexOf 3 and pointsToZero 4, so
                            // the width is 4 − 1 + 3 = 6: three integer digits plus the point and
                            // two decimals.
                            nInputWidth = pointsToZero - 1 + 3;
                        }
                        else
                        {
                            // For example, total "100" with decimals allowed has no '.', so the
                            // width is 3 + 3 = 6.
                            nInputWidth = oExercise.ConstantSumSettings.Total.Length + 3;
                        }
                    }
                    else // input width = length of total
                    {
                        // For example, total "100" with decimals not allowed gives a width of 3.
                        nInputWidth = oExercise.ConstantSumSettings.Total.Length;
                    }
                }
                else
                {
                    // total is not a fixed number, so we'll put a reasonable input width in.
                    if (oExercise.ConstantSumSettings.AllowDecimals)
                    {
                        // A total that IsDouble rejects, such as a script expression, gets a fixed
                        // width: 6 with decimals allowed, 3 without.
                        nInputWidth = 6;
                    }
                    else
                    {
                        nInputWidth = 3;
                    }
                }

                // The computed width is capped at 8. For example, total "1000000" with decimals
                // gives 7 + 3 = 10, which becomes 8.
                sWidth = Math.Min(nInputWidth, 8).ToString();
            }

            // Explicit and computed widths both pass through ScriptToEmbeddedPerl before they are
            // added.
            constDict.Add("input_width", new QstString(ScriptMethods.ScriptToEmbeddedPerl(sWidth, symbolTable, configuration)));

            if (oExercise.ConstantSumSettings.LeftInputLabel != "")
            {
                constDict.Add("left_input_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.ConstantSumSettings.LeftInputLabel, symbolTable, configuration)));
            }

            if (oExercise.ConstantSumSettings.RightInputLabel != "")
            {
                constDict.Add("right_input_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.ConstantSumSettings.RightInputLabel, symbolTable, configuration)));
            }

            if (oExercise.ConstantSumSettings.AllowDecimals)
            {
                constDict.Add("decimal", new QstInteger(1));
            }

            if (oExercise.ConstantSumSettings.RequireSubResponse)
            {
                constDict.Add("wholereq", new QstInteger(1));
            }

            if (oExercise.ConstantSumSettings.IncludeTotal)
            {
                // totals_box_align and the two optional total labels are emitted only when the
                // total box is included.
                constDict.Add("totals_box_align", new QstString(EAlign.EnumToString(oExercise.ConstantSumSettings.TotalAlignment).ToLower()));

                if (oExercise.ConstantSumSettings.LeftTotalLabel != "")
                {
                    constDict.Add("left_total_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.ConstantSumSettings.LeftTotalLabel, symbolTable, configuration)));
                }

                if (oExercise.ConstantSumSettings.RightTotalLabel != "")
                {
                    constDict.Add("right_total_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oExercise.ConstantSumSettings.RightTotalLabel, symbolTable, configuration)));
                }
            }

            root.Add("constant_sum", constDict);
        }

        if (oExercise.ResponseType == CbcChoiceTaskResponseType.CBC_CHOICE_TASK_BEST_WORST)
        {
            // The constant-sum and best-worst blocks test ResponseType separately, so at most one
            // of them is added for a given response type.
            var bestWorstDict = new QstItemDictionary("best_worst", true);

            if (BestLabel.Text != "")
            {
                bestWorstDict.Add("best_label", BestLabel.GetQstObjectTextFormat(symbolTable, configuration));
            }

            if (WorstLabel.Text != "")
            {
                bestWorstDict.Add("worst_label", WorstLabel.GetQstObjectTextFormat(symbolTable, configuration));
            }

            // Both selection colors are always added in this branch, even when graphics are
            // switched off.
            bestWorstDict.Add("selected_best_color", BestConceptSelectionColor.GetNewColor());
            bestWorstDict.Add("selected_worst_color", WorstConceptSelectionColor.GetNewColor());

            if (BestWorstUseGraphicsWhenSelected)
            {
                bestWorstDict.Add("use_best_worst_graphics", new QstInteger(1));

                if (BestButtonSelectedGraphic != string.Empty)
                {
                    bestWorstDict.Add("best_selected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(BestButtonSelectedGraphic, symbolTable, configuration)));
                }

                if (WorstButtonSelectedGraphic != string.Empty)
                {
                    bestWorstDict.Add("worst_selected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(WorstButtonSelectedGraphic, symbolTable, configuration)));
                }

                if (BestWorstGraphicWidth != string.Empty)
                {
                    bestWorstDict.Add("graphical_select_width", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(BestWorstGraphicWidth, symbolTable, configuration)));
                }

                if (BestWorstGraphicHeight != string.Empty)
                {
                    bestWorstDict.Add("graphical_select_height", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(BestWorstGraphicHeight, symbolTable, configuration)));
                }
            }

            root.Add("best_worst", bestWorstDict);
        }

        // Shelf facing adds shelf_display. The shelf colors are strings here, converted through
        // the string overload of GetNewColor, and each is skipped when empty.
        if (oExercise.UseDifferentialShelfFacing)
        {
            //shelf_settings
            var shelfSettingsDict = new QstItemDictionary("shelf_settings", true);

            if (oExercise.ShelfFacingDisplaySettings.TopColor != string.Empty)
            {
                shelfSettingsDict.Add("shelf_top_color", oExercise.ShelfFacingDisplaySettings.TopColor.GetNewColor());
            }

            if (oExercise.ShelfFacingDisplaySettings.FrontColor != string.Empty)
            {
                shelfSettingsDict.Add("shelf_front_color", oExercise.ShelfFacingDisplaySettings.FrontColor.GetNewColor());
            }

            // The list keeps one integer per entry of NumberOfConceptsPerRow, in the same order.
            // An empty setting yields an empty rows list.
            var rowNumbersList = new QstItemList();
            foreach (var number in oExercise.ShelfFacingDisplaySettings.NumberOfConceptsPerRow)
            {
                rowNumbersList.Add(new QstInteger(number));
            }

            shelfSettingsDict.Add("rows", rowNumbersList);

            root.Add("shelf_display", shelfSettingsDict);
        }

        if (attributeManager.CondRelManager.Count > 0)
        {
            // The conditional-relationship manager's result is cast to QstItemDictionary, so any
            // other item type throws an InvalidCastException here.
            var condTextDictionary = (QstItemDictionary)attributeManager.CondRelManager.GetQstObject(attributeManager, symbolTable, configuration, oExercise);
            root.Add("conditional_text", condTextDictionary);
        }

        // The sort attribute is stored zero-based and emitted one-based. The randomize flag is
        // added only for random sorting.
        if (oExercise.ConceptSort != EConceptSortType.Enum.SORT_NONE)
        {
            var sortConceptsDict = new QstItemDictionary("concept_sorting", true);
            sortConceptsDict.Add("attribute", new QstInteger(oExercise.ConceptSortAttribute + 1));
            if (oExercise.ConceptSort == EConceptSortType.Enum.SORT_RANDOM)
            {
                sortConceptsDict.Add("randomize", new QstInteger(1));
            }

            root.Add("concept_sorting", sortConceptsDict);
        }

        // Dont sent shift_null_levels array if no nulls or align_common... exists
        if (attributeManager.ProhibitionManager.UseNullLevels && !attributeManager.ProhibitionManager.NullLevelsAlignCommonAttribs)
        {
            //shift_null_levels
            var shiftAttList = new QstItemList();
            // Adds one entry per attribute, in attribute order. For example, with three attributes
            // where only the second has a null level at 2, the list is [-1, 2, -1].
            for (var i = 0; i <= attributeManager.Count - 1; i++)
            {
                if (attributeManager[i].HasNullLevel())
                {
                    shiftAttList.Add(new QstInteger(attributeManager[i].GetNullLevel()));
                }
                else
                {
                    shiftAttList.Add(new QstInteger(-1));
                }
            }

            root.Add("shift_null_levels", shiftAttList);
        }

        // The fixed-task design manager builds its dictionary from the fixed-task question prefix
        // for this exercise. A null result leaves fixed_designs out.
        var fixedDesignsDictionary = oExercise.CbcFixedTaskDesignManager.GetQstObject(EQuestionType.Enum.CBC_FIXED_TASK.GetQuestionPrefix(oExercise.Name)); 
        
        if(fixedDesignsDictionary != null)
        {
            root.Add("fixed_designs", fixedDesignsDictionary);
        }

        // merged_rows is added only when at least one merged row exists.
        if(oExercise.MergedRowManager.Count > 0)
        {
            root.Add("merged_rows", oExercise.MergedRowManager.GetQstObject(symbolTable, configuration));
        }

        return root;
    }

    #region Save/Load

    // Legacy support for editing qst

    public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<String, object> dependencies)
    {
        // The first line of the template's block is its version number, and it chooses which
        // layout is read next.
        var fileVersion = studyFile.Stream.ReadLineInt32();

        // For an older version the caller is asked via ShouldConvert. A refusal throws before any
        // property changes. A version above the current one skips this check and is rejected by
        // the default case.
        if (fileVersion < CurrentFileVersion && !studyFile.ShouldConvert(projectConversion))
        {
            throw new StudyConversionCancelException("The study load has been canceled.");
        }

        // Each case reads exactly the fields that version wrote, in the order it wrote them.
        // Properties a version does not store keep their current values, which are the initializer
        // defaults on a new instance.
        switch (fileVersion)
        {
            // Version 9 is the layout Save writes, read field for field in the same order.
            case 9: //FileVersioning::VERSION9
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean();
                AttributeLabelLocation = (AttributeLabelLocation)studyFile.Stream.ReadLineInt32();

                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                AttLabelWidth = studyFile.Stream.ReadLine();

                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                // List<string>(n) sets Capacity to exactly n, so the loop reads n text blocks. For
                // example, a stored count of 2 reads two labels, and 0 reads none.
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }

                ResponsiveDisplayMode = (ResponsiveDisplayMode)studyFile.Stream.ReadLineInt32();

                // Discrete Choice settings
                DiscreteConceptSelectionColor = studyFile.Stream.ReadColor();
                DiscreteLabel.Load(studyFile, projectConversion, dependencies);
                DiscreteUseGraphicWhenSelected = studyFile.Stream.ReadLineBoolean();
                DiscreteSelectedGraphic = studyFile.Stream.ReadLine();
                DiscreteGraphicHeight = studyFile.Stream.ReadLine();
                DiscreteGraphicWidth = studyFile.Stream.ReadLine();

                SpaceBetweenConcepts = studyFile.Stream.ReadLine();
                DisplayConceptsOnMultipleRows = studyFile.Stream.ReadLineBoolean();
                SpaceBetweenRows = studyFile.Stream.ReadLine();
                CellPadding = studyFile.Stream.ReadLine();
                QuestionWidth = studyFile.Stream.ReadLine();
                TaskWidth = studyFile.Stream.ReadLine();
                MaxConceptsPerRow = studyFile.Stream.ReadLine();
                UseAlternatingBackgroundColors = studyFile.Stream.ReadLineBoolean();
                AlternatingColor1 = studyFile.Stream.ReadLine();
                AlternatingColor2 = studyFile.Stream.ReadLine();
                LevelBorder = studyFile.Stream.ReadLine();
                ConceptBorder = studyFile.Stream.ReadLine();
                break;

            // The version 8 layout reads the same fields in the same order as version 9.
            case 8: //FileVersioning::VERSION8
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean();
                AttributeLabelLocation = (AttributeLabelLocation)studyFile.Stream.ReadLineInt32();

                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                AttLabelWidth = studyFile.Stream.ReadLine();

                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }

                ResponsiveDisplayMode = (ResponsiveDisplayMode)studyFile.Stream.ReadLineInt32();

                // Discrete Choice settings
                DiscreteConceptSelectionColor = studyFile.Stream.ReadColor();
                DiscreteLabel.Load(studyFile, projectConversion, dependencies);
                DiscreteUseGraphicWhenSelected = studyFile.Stream.ReadLineBoolean();
                DiscreteSelectedGraphic = studyFile.Stream.ReadLine();
                DiscreteGraphicHeight = studyFile.Stream.ReadLine();
                DiscreteGraphicWidth = studyFile.Stream.ReadLine();

                SpaceBetweenConcepts = studyFile.Stream.ReadLine();
                DisplayConceptsOnMultipleRows = studyFile.Stream.ReadLineBoolean();
                SpaceBetweenRows = studyFile.Stream.ReadLine();
                CellPadding = studyFile.Stream.ReadLine();
                QuestionWidth = studyFile.Stream.ReadLine();
                TaskWidth = studyFile.Stream.ReadLine();
                MaxConceptsPerRow = studyFile.Stream.ReadLine();
                UseAlternatingBackgroundColors = studyFile.Stream.ReadLineBoolean();
                AlternatingColor1 = studyFile.Stream.ReadLine();
                AlternatingColor2 = studyFile.Stream.ReadLine();
                LevelBorder = studyFile.Stream.ReadLine();
                ConceptBorder = studyFile.Stream.ReadLine();
                break;

            // Version 7 has no AttributeLabelLocation and ends after MaxConceptsPerRow. The
            // alternating-color and border settings are not read.
            case 7: //FileVersioning::VERSION7
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean();
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                AttLabelWidth = studyFile.Stream.ReadLine();

                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }

                ResponsiveDisplayMode = (ResponsiveDisplayMode)studyFile.Stream.ReadLineInt32();

                // Discrete Choice settings
                DiscreteConceptSelectionColor = studyFile.Stream.ReadColor();
                DiscreteLabel.Load(studyFile, projectConversion, dependencies);
                DiscreteUseGraphicWhenSelected = studyFile.Stream.ReadLineBoolean();
                DiscreteSelectedGraphic = studyFile.Stream.ReadLine();
                DiscreteGraphicHeight = studyFile.Stream.ReadLine();
                DiscreteGraphicWidth = studyFile.Stream.ReadLine();

                SpaceBetweenConcepts = studyFile.Stream.ReadLine();
                DisplayConceptsOnMultipleRows = studyFile.Stream.ReadLineBoolean();
                SpaceBetweenRows = studyFile.Stream.ReadLine();
                CellPadding = studyFile.Stream.ReadLine();
                QuestionWidth = studyFile.Stream.ReadLine();
                TaskWidth = studyFile.Stream.ReadLine();
                MaxConceptsPerRow = studyFile.Stream.ReadLine();
                break;

            // Versions 4 to 6 contain three entries no property uses. They are read and dropped so
            // the later fields stay aligned.
            case 6: //FileVersioning::VERSION6
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                // Removed the Single Level per Attribute in 8.5.0
                studyFile.Stream.ReadLine();

                // The line read and dropped just before sits where AttLabelWidth later lives, so
                // AttLabelWidth is not loaded for this version.
                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                // Removed the Num Colors in 8.5.0
                studyFile.Stream.ReadLineBoolean();
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                // Removed the Alternative Display in 8.5.0
                studyFile.Stream.ReadTextBlock();
                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }

                ResponsiveDisplayMode = (ResponsiveDisplayMode)studyFile.Stream.ReadLineInt32();

                // Discrete Choice settings
                DiscreteLabel.Load(studyFile, projectConversion, dependencies);

                DiscreteUseGraphicWhenSelected = studyFile.Stream.ReadLineBoolean();
                DiscreteSelectedGraphic = studyFile.Stream.ReadLine();
                DiscreteGraphicHeight = studyFile.Stream.ReadLine();
                DiscreteGraphicWidth = studyFile.Stream.ReadLine();
                break;

            case 5: //FileVersioning::VERSION5
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                // Removed the Single Level per Attribute in 8.5.0
                studyFile.Stream.ReadLine();

                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                // Removed the Num Colors in 8.5.0
                studyFile.Stream.ReadLineBoolean();
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                // Removed the Alternative Display in 8.5.0
                studyFile.Stream.ReadTextBlock();
                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }

                ResponsiveDisplayMode = (ResponsiveDisplayMode)studyFile.Stream.ReadLineInt32();
                // Version 5 stores no DiscreteUseGraphicWhenSelected line, so the graphic path
                // follows the label directly and the flag keeps its current value.
                DiscreteLabel.Load(studyFile, projectConversion, dependencies);
                DiscreteSelectedGraphic = studyFile.Stream.ReadLine();
                DiscreteGraphicHeight = studyFile.Stream.ReadLine();
                DiscreteGraphicWidth = studyFile.Stream.ReadLine();
                break;

            // Version 4 ends after the concept labels. ResponsiveDisplayMode and all discrete
            // settings are not read.
            case 4: //FileVersioning::VERSION4
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                // Removed the Single Level per Attribute in 8.5.0
                studyFile.Stream.ReadLine();

                BestConceptSelectionColor = studyFile.Stream.ReadColor();
                BestButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                BestLabel.Load(studyFile, projectConversion, dependencies);
                // Removed the Num Colors in 8.5.0
                studyFile.Stream.ReadLineBoolean();
                BestWorstUseGraphicsWhenSelected = studyFile.Stream.ReadLineBoolean();
                BestWorstGraphicHeight = studyFile.Stream.ReadLine();
                BestWorstGraphicWidth = studyFile.Stream.ReadLine();

                WorstConceptSelectionColor = studyFile.Stream.ReadColor();
                WorstButtonSelectedGraphic = studyFile.Stream.ReadTextBlock();
                WorstLabel.Load(studyFile, projectConversion, dependencies);

                // Removed the Alternative Display in 8.5.0
                studyFile.Stream.ReadTextBlock();
                TopCornerLabel.Load(studyFile, projectConversion, dependencies);
                BottomCornerLabel.Load(studyFile, projectConversion, dependencies);
                ShowConceptLabelsChecked = studyFile.Stream.ReadLineBoolean();
                RepeatConceptLabels = studyFile.Stream.ReadLineBoolean();
                ConceptLabelsFormatting.Load(studyFile, projectConversion, dependencies);
                ConceptLabels = new List<string>(studyFile.Stream.ReadLineInt32());
                for (var i = 0; i < ConceptLabels.Capacity; ++i)
                {
                    ConceptLabels.Add(studyFile.Stream.ReadTextBlock());
                }
                break;

            // Version 3 ends after the error string and one discarded line. The best/worst, corner
            // and concept-label settings are not read.
            case 3: //FileVersioning::VERSION3
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                // Removed the Single Level per Attribute in 8.5.0
                studyFile.Stream.ReadLine();
                break;

            // Version 2 ends after the error string.
            case 2: //FileVersioning::VERSION2
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                ErrorString = studyFile.Stream.ReadLine();
                break;

            // Version 1 holds only the attribute-label flag and five formatted texts.
            case 1:
                IncludeAttLabels = studyFile.Stream.ReadLineBoolean(); //fileEQsfVersion dependency removed
                Header1.Load(studyFile, projectConversion, dependencies);
                Header2.Load(studyFile, projectConversion, dependencies);
                LevelText.Load(studyFile, projectConversion, dependencies);
                AttLabels.Load(studyFile, projectConversion, dependencies);
                Footer.Load(studyFile, projectConversion, dependencies);
                break;

            // Version 0, a negative number, or a number above CurrentFileVersion ends the load
            // with an exception naming the current stream line.
            default:
                throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
        }
    }

    /// <summary>
    /// Save always writes the CurrentFileVersion layout. The field order here must stay identical
    /// to the case 9 reads in Load, or later fields would be read into the wrong properties.
    /// </summary>
    public override void Save(StudyFile studyFile, IDictionary<String, object> dependencies)
    {
        studyFile.Stream.WriteLine(CurrentFileVersion);
        studyFile.Stream.WriteLine(IncludeAttLabels);
        studyFile.Stream.WriteLine((int)AttributeLabelLocation);
        Header1.Save(studyFile, dependencies);
        Header2.Save(studyFile, dependencies);
        LevelText.Save(studyFile, dependencies);
        AttLabels.Save(studyFile, dependencies);
        Footer.Save(studyFile, dependencies);
        studyFile.Stream.WriteLine(ErrorString);
        studyFile.Stream.WriteLine(AttLabelWidth);

        studyFile.Stream.WriteColor(BestConceptSelectionColor);
        studyFile.Stream.WriteTextBlock(BestButtonSelectedGraphic);
        BestLabel.Save(studyFile, dependencies);
        studyFile.Stream.WriteLine(BestWorstUseGraphicsWhenSelected);
        studyFile.Stream.WriteLine(BestWorstGraphicHeight);
        studyFile.Stream.WriteLine(BestWorstGraphicWidth);

        studyFile.Stream.WriteColor(WorstConceptSelectionColor);
        studyFile.Stream.WriteTextBlock(WorstButtonSelectedGraphic);
        WorstLabel.Save(studyFile, dependencies);

        TopCornerLabel.Save(studyFile, dependencies);
        BottomCornerLabel.Save(studyFile, dependencies);
        studyFile.Stream.WriteLine(ShowConceptLabelsChecked);
        studyFile.Stream.WriteLine(RepeatConceptLabels);
        ConceptLabelsFormatting.Save(studyFile, dependencies);
        // The count is written before the labels, and Load uses it as the list capacity that
        // bounds its read loop.
        studyFile.Stream.WriteLine(ConceptLabels.Count);
        foreach (var conceptLabel in ConceptLabels)
        {
            studyFile.Stream.WriteTextBlock(conceptLabel);
        }

        studyFile.Stream.WriteLine((int)ResponsiveDisplayMode);

        // Discrete Choice settings
        studyFile.Stream.WriteColor(DiscreteConceptSelectionColor);
        // The discrete selection color is written just above this label, matching the version 7 to
        // 9 reads.
        DiscreteLabel.Save(studyFile, dependencies);
        studyFile.Stream.WriteLine(DiscreteUseGraphicWhenSelected);
        studyFile.Stream.WriteLine(DiscreteSelectedGraphic);
        studyFile.Stream.WriteLine(DiscreteGraphicHeight);
        studyFile.Stream.WriteLine(DiscreteGraphicWidth);

        studyFile.Stream.WriteLine(SpaceBetweenConcepts);
        studyFile.Stream.WriteLine(DisplayConceptsOnMultipleRows);

        studyFile.Stream.WriteLine(SpaceBetweenRows);
        studyFile.Stream.WriteLine(CellPadding);
        studyFile.Stream.WriteLine(QuestionWidth);
        studyFile.Stream.WriteLine(TaskWidth);
        studyFile.Stream.WriteLine(MaxConceptsPerRow);
        studyFile.Stream.WriteLine(UseAlternatingBackgroundColors);
        studyFile.Stream.WriteLine(AlternatingColor1);
        studyFile.Stream.WriteLine(AlternatingColor2);
        studyFile.Stream.WriteLine(LevelBorder);
        studyFile.Stream.WriteLine(ConceptBorder);
    }

    #endregion

    #region IStudyNode

    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
        // A leaf node, so traversal through GetStudyNodeChildren stops here.
        return Enumerable.Empty<IStudyNode>();
    }

    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
        // Double dispatch: the visitor's Visit overload for this type handles the template.
        visitor.Visit(this);
    }

    #endregion

    #region Clone

    public override CCBCTaskTemplate Clone()
    {
        // The formatted texts are cloned and ConceptLabels is copied into a new list, so editing
        // the clone leaves this template unchanged. Strings, flags, enums and nullable colors are
        // assigned directly. QstOffset is not set, so a clone starts with 0.
        return new CCBCTaskTemplate
        {
            AttLabels = AttLabels.Clone(),
            AttLabelWidth = AttLabelWidth,
            ErrorString = ErrorString,
            Footer = Footer.Clone(),
            Header1 = Header1.Clone(),
            Header2 = Header2.Clone(),
            IncludeAttLabels = IncludeAttLabels,
            LevelText = LevelText.Clone(),

            BestConceptSelectionColor = BestConceptSelectionColor,
            BestButtonSelectedGraphic = BestButtonSelectedGraphic,
            BestLabel = BestLabel.Clone(),
            BestWorstUseGraphicsWhenSelected = BestWorstUseGraphicsWhenSelected,
            BestWorstGraphicHeight = BestWorstGraphicHeight,
            BestWorstGraphicWidth = BestWorstGraphicWidth,
            WorstConceptSelectionColor = WorstConceptSelectionColor,
            WorstButtonSelectedGraphic = WorstButtonSelectedGraphic,
            WorstLabel = WorstLabel.Clone(),
            TopCornerLabel = TopCornerLabel.Clone(),
            BottomCornerLabel = BottomCornerLabel.Clone(),

            ConceptLabels = new List<string>(ConceptLabels),
            ShowConceptLabelsChecked = ShowConceptLabelsChecked,
            ConceptLabelsFormatting = ConceptLabelsFormatting.Clone(),
            RepeatConceptLabels = RepeatConceptLabels,
            ResponsiveDisplayMode = ResponsiveDisplayMode,

            // Discrete Choice settings
            DiscreteConceptSelectionColor = DiscreteConceptSelectionColor,
            DiscreteLabel = DiscreteLabel.Clone(),
            DiscreteUseGraphicWhenSelected = DiscreteUseGraphicWhenSelected,
            DiscreteSelectedGraphic = DiscreteSelectedGraphic,
            DiscreteGraphicHeight = DiscreteGraphicHeight,
            DiscreteGraphicWidth = DiscreteGraphicWidth,

            AttributeLabelLocation = AttributeLabelLocation,
            CellPadding = CellPadding,
            UseAlternatingBackgroundColors = UseAlternatingBackgroundColors,
            AlternatingColor1 = AlternatingColor1,
            AlternatingColor2 = AlternatingColor2,
            DisplayConceptsOnMultipleRows = DisplayConceptsOnMultipleRows,
            MaxConceptsPerRow = MaxConceptsPerRow,
            SpaceBetweenConcepts = SpaceBetweenConcepts,
            SpaceBetweenRows = SpaceBetweenRows,
            LevelBorder = LevelBorder,
            ConceptBorder = ConceptBorder,
            QuestionWidth = QuestionWidth,
            TaskWidth = TaskWidth,
        };
    }

    #endregion
}
