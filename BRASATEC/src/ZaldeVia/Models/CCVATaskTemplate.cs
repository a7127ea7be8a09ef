/*
 * Describes one task-page layout: its headers, widths, colours, anchor scales, attribute
 * randomisation and single-concept input settings. It turns them into a nested QstItem dictionary
 * for the Perl writer, load them from a study file and save them back. GetQstObject combines these
 * fields with live exercise state, such as the attribute manager, design parameters and the design
 * file on disk. Load reads a version number first and sends the stream to one of three readers.
 * Save always writes the newest version, in exactly the field order Load_V3 reads. The constructor
 * fills every text and anchor object, so Load can fill them in place and Clone can copy them
 * without null checks.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

// ReSharper disable ArrangeTypeMemberModifiers
namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// The base class chains its Load and Save overloads together. This class overrides the
    /// dependency-dictionary forms of both, so every other overload reaches these two.
    /// </summary>
    public class CCVATaskTemplate : StorableModel<CCVATaskTemplate>
    {
        /// <summary>
        /// Save writes this number first. Load treats any lower number as an older format, whose
        /// layout is read by Load_V1 or Load_V2.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Builds a dictionary named "CVA" whose keys are added in call order. Most optional keys
        /// are added only when their setting is non-empty or not DEFAULT. Other keys depend on the
        /// exercise's task type, so the result differs between pairwise and single-concept
        /// exercises.
        /// </summary>
        public Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(ILighthouseProject lighthouseProject, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration,
            CvaExercise oExercise)
        {
            // These stay 0 if RandomizeAttributes holds a value the switch does not list, so the
            // output then matches NONE.
            int MinRandom = 0;
            int MaxRandom = 0;

            AttributeManager aAtts = oExercise.AttManager;
            QstItemDictionary value = new QstItemDictionary("CVA", true);

            value.Add("attributes", aAtts.GetQstObject(symbolTable, configuration));

            // An empty string means the width is unset, and the key is left out entirely rather
            // than written blank.
            if (QuestWidth != "")
            {
                value.Add("quest_width", new QstString(QuestWidth));
            }

            if (TaskWidth != "")
            {
                value.Add("task_width", new QstString(TaskWidth));
            }

            if (TaskAlign != EAlign.Enum.DEFAULT)
            {
                // The enum's string form is lower-cased before output, so the value is written in
                // lower case whatever EnumToString returns.
                value.Add("task_align", new QstString(EAlign.EnumToString(TaskAlign).ToLower()));
            }

            if (CellPadding != "")
            {
                value.Add("cellpadding", new QstString(CellPadding));
            }

            value.Add("exercise_id", new QstString(oExercise.ExerciseId));
            value.Add("design_id", new QstString(oExercise.DesignParams.DesignId.ToString()));

            int size = 0;
            // The design file size is measured only outside Preview mode and only when the design
            // has tasks. In every other case, including a missing file, dsgn_bytes is written as
            // 0. Convert.ToInt32 throws OverflowException if the file is larger than int.MaxValue
            // bytes.
            if ((lighthouseProject.StudyMode != StudyMode.Preview) && oExercise.DesignParams.TaskCount > 0)
            {
                string path = oExercise.GetDesignFilePath(false);
                if (Alphaleonis.Win32.Filesystem.File.Exists(path))
                {
                    size = Convert.ToInt32(new Alphaleonis.Win32.Filesystem.FileInfo(path).Length);
                }
            }

            value.Add("dsgn_bytes", new QstInteger(size));
            value.Add("alt_colors", QstItemExtensions.GetNewAltColors(Color1, Color2));

            if (LevelBorder != "")
            {
                value.Add("border", new QstString(LevelBorder));
            }

            // Translates the randomisation setting into a 1-based inclusive range. With NONE the
            // range is 0..0. With ALL and 6 attributes it is 1..6. With RANGE and
            // FirstRandomAttribute 2, LastRandomAttribute 4, the stored zero-based indices become
            // 3..5.
            switch (RandomizeAttributes)
            {
                case ERandType.Enum.NONE:
                    MinRandom = 0;
                    MaxRandom = 0;
                    break;
                case ERandType.Enum.ALL:
                    MinRandom = 1;
                    MaxRandom = aAtts.Count;
                    break;
                case ERandType.Enum.RANGE:
                    MinRandom = FirstRandomAttribute + 1;
                    MaxRandom = LastRandomAttribute + 1;
                    break;
            }

            value.Add("rand_atts_min", new QstInteger(MinRandom));
            value.Add("rand_atts_max", new QstInteger(MaxRandom));

            // Radio input writes only its type. Numeric input adds min and max, plus align when it
            // is not DEFAULT. The label and its position are written together, and only when the
            // label is non-empty.
            if (oExercise.DesignParams.TaskType == global::LighthouseStudio.Core.Abstractions.CvaTaskType.SingleConcept)
            {
                QstItemDictionary subDictionary = new QstItemDictionary("SingleConcept", true);

                if (SingleInputType == EInputType.Enum.RADIO)
                {
                    subDictionary.Add("type", new QstString("radio"));
                }
                else
                {
                    subDictionary.Add("type", new QstString("numeric"));
                    subDictionary.Add("min", new QstInteger(SingleMin));
                    subDictionary.Add("max", new QstInteger(SingleMax));

                    if (SingleInputAlignment != EAlign.Enum.DEFAULT)
                    {
                        subDictionary.Add("align", new QstString(EAlign.EnumToString(SingleInputAlignment).ToLower()));
                    }

                    if (SingleInputLabel != "")
                    {
                        // The label may hold embedded script, which is rewritten as embedded Perl
                        // against the symbol table before output.
                        subDictionary.Add("input_box_label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(SingleInputLabel, symbolTable, configuration)));
                        subDictionary.Add("label_position", new QstString(EInputLabelPosition.EnumToString(SingleInputLabelPosition)));
                    }
                }

                value.Add("single_concept", subDictionary);
            }

            if (ErrorString != "")
            {
                value.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, symbolTable, configuration)));
            }

            // Both headers and the level formatting are always added, even when their text is
            // empty.
            value.Add("header1", Header1.GetQstObjectTextFormat(symbolTable, configuration));
            value.Add("header2", Header2.GetQstObjectTextFormat(symbolTable, configuration));
            value.Add("level", LevelText.GetQstObjectFlagFormat());

            // Only one anchor_header is ever added. Pairwise tasks use the pairwise anchors, and
            // radio single-concept tasks use the single anchors. Numeric single-concept tasks and
            // other task types get none.
            if (oExercise.DesignParams.TaskType == global::LighthouseStudio.Core.Abstractions.CvaTaskType.PairwiseComparison)
            {
                QstItemDictionary dictionary = new QstItemDictionary("AnchorFormat", true);

                dictionary.Add("anchors", PairwiseAnchors.GetQstObjectText(symbolTable, configuration));
                dictionary.Add("formatting", PairwiseAnchorText.GetQstObjectFormat());
                dictionary.Add("align", PairwiseAnchors.GetQstObjectAlign());

                value.Add("anchor_header", dictionary);
            }
            else if ((oExercise.DesignParams.TaskType == global::LighthouseStudio.Core.Abstractions.CvaTaskType.SingleConcept) && (SingleInputType == EInputType.Enum.RADIO))
            {
                QstItemDictionary dictionary = new QstItemDictionary("AnchorFormat", true);
                
                dictionary.Add("anchors", SingleAnchors.GetQstObjectText(symbolTable, configuration));
                dictionary.Add("formatting", SingleAnchorText.GetQstObjectFormat());
                dictionary.Add("align", SingleAnchors.GetQstObjectAlign());

                value.Add("anchor_header", dictionary);
            }

            if (oExercise.DesignParams.TaskType == global::LighthouseStudio.Core.Abstractions.CvaTaskType.PairwiseComparison)
            {
                // The text shown between the two concepts is only meaningful for pairwise tasks,
                // so it is omitted for every other type.
                value.Add("or_header", OrText.GetQstObjectTextFormat(symbolTable, configuration));
            }

            value.Add("footer", Footer.GetQstObjectTextFormat(symbolTable, configuration));

            // Conditional text is added only when at least one relationship exists. The cast
            // throws InvalidCastException if that GetQstObject returns anything other than a
            // QstItemDictionary.
            if (oExercise.AttManager.CondRelManager.Count > 0)
            {
                QstItemDictionary dictionary = (QstItemDictionary)oExercise.AttManager.CondRelManager.GetQstObject(oExercise.AttManager, symbolTable, configuration, oExercise);
                value.Add("conditional_text", dictionary);
            }

            // One entry is written per attribute, in enumeration order: the null level index, or
            // -1 when the attribute has none. For three attributes where only the second has null
            // level 4, the list is [-1, 4, -1].
            if (aAtts.ProhibitionManager.UseNullLevels && !aAtts.ProhibitionManager.NullLevelsAlignCommonAttribs)
            {
                QstItemList curData = new QstItemList();
                foreach (LhsConjointAttribute t in aAtts)
                {
                    curData.Add(t.HasNullLevel()
                        ? new QstInteger(t.GetNullLevel())
                        : new QstInteger(-1));
                }

                value.Add("shift_null_levels", curData);
            }

            return value;
        }

        /// <summary>
        /// Reads the format version and dispatches to the matching reader. Each reader consumes the
        /// stream in its own fixed order, so the stream ends positioned after this template's data.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int currentFileVersion = studyFile.Stream.ReadLineInt32();
            // An older file is abandoned here, before any field is read, when the study will not
            // be converted. A version above 3 passes this check and fails in the default branch
            // instead.
            if (currentFileVersion < CurrentFileVersion && studyFile.ShouldConvert(projectConversion) == false)
            {
                // Try to save time by canceling conversion if the study will not be saved later.
                throw new Classes.StudyConversionCancelException("The study load has been canceled.");
            }
            switch (currentFileVersion)
            {
                case 3:
                    Load_V3(studyFile, projectConversion, dependencies);
                    break;
                case 2:
                    Load_V2(studyFile, projectConversion, dependencies);
                    break;
                case 1:
                    Load_V1(studyFile, projectConversion, dependencies);
                    break;
                default:
                    // The message carries the stream's current line, which now points just after
                    // the version line that was read.
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }
        }

        /// <summary>
        /// Reads the current layout. Its order must match Save field for field; adding or moving a
        /// field means changing both and raising CurrentFileVersion.
        /// </summary>
        private void Load_V3(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Header1.Load(studyFile, projectConversion, dependencies);
            Header2.Load(studyFile, projectConversion, dependencies);
            OrText.Load(studyFile, projectConversion, dependencies);
            Footer.Load(studyFile, projectConversion, dependencies);
            QuestWidth = studyFile.Stream.ReadLine();
            TaskWidth = studyFile.Stream.ReadLine();
            CellPadding = studyFile.Stream.ReadLine();
            LevelBorder = studyFile.Stream.ReadLine();
            Color1 = studyFile.Stream.ReadLine();
            Color2 = studyFile.Stream.ReadLine();
            TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
            LevelText.Load(studyFile, projectConversion, dependencies);
            RandomizeAttributes = (ERandType.Enum)studyFile.Stream.ReadLineInt32();
            FirstRandomAttribute = studyFile.Stream.ReadLineInt32();
            LastRandomAttribute = studyFile.Stream.ReadLineInt32();
            PairwiseAnchorText.Load(studyFile, projectConversion, dependencies);
            PairwiseAnchors.Load(studyFile, projectConversion, dependencies);

            SingleInputType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
            SingleMin = studyFile.Stream.ReadLineInt32();
            SingleMax = studyFile.Stream.ReadLineInt32();
            SingleInputAlignment = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
            // The label is read as a text block rather than a single line, pairing with
            // WriteTextBlock in Save so it can span several lines.
            SingleInputLabel = studyFile.Stream.ReadTextBlock();
            SingleInputLabelPosition = (EInputLabelPosition.Enum)studyFile.Stream.ReadLineInt32();

            SingleAnchorText.Load(studyFile, projectConversion, dependencies);
            SingleAnchors.Load(studyFile, projectConversion, dependencies);

            ErrorString = studyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Identical to Load_V3 except that three retired values sit between LevelText and
        /// RandomizeAttributes. They are read and discarded so every later field lands in the right
        /// place.
        /// </summary>
        private void Load_V2(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Header1.Load(studyFile, projectConversion, dependencies);
            Header2.Load(studyFile, projectConversion, dependencies);
            OrText.Load(studyFile, projectConversion, dependencies);
            Footer.Load(studyFile, projectConversion, dependencies);
            QuestWidth = studyFile.Stream.ReadLine();
            TaskWidth = studyFile.Stream.ReadLine();
            CellPadding = studyFile.Stream.ReadLine();
            LevelBorder = studyFile.Stream.ReadLine();
            Color1 = studyFile.Stream.ReadLine();
            Color2 = studyFile.Stream.ReadLine();
            TaskAlign = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
            LevelText.Load(studyFile, projectConversion, dependencies);

            // Values no longer used.
            studyFile.Stream.ReadLineBoolean();
            studyFile.Stream.ReadLine();
            // A throwaway FormattedText consumes the retired block, however many lines it spans,
            // without touching any property.
            new FormattedText().Load(studyFile, projectConversion, dependencies);

            RandomizeAttributes = (ERandType.Enum)studyFile.Stream.ReadLineInt32();
            FirstRandomAttribute = studyFile.Stream.ReadLineInt32();
            LastRandomAttribute = studyFile.Stream.ReadLineInt32();
            PairwiseAnchorText.Load(studyFile, projectConversion, dependencies);
            PairwiseAnchors.Load(studyFile, projectConversion, dependencies);

            SingleInputType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
            SingleMin = studyFile.Stream.ReadLineInt32();
            SingleMax = studyFile.Stream.ReadLineInt32();
            SingleInputAlignment = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
            SingleInputLabel = studyFile.Stream.ReadTextBlock();
            SingleInputLabelPosition = (EInputLabelPosition.Enum)studyFile.Stream.ReadLineInt32();

            SingleAnchorText.Load(studyFile, projectConversion, dependencies);
            SingleAnchors.Load(studyFile, projectConversion, dependencies);

            ErrorString = studyFile.Stream.ReadLine();
        }

        /// <summary>
        /// The oldest layout has no widths, padding, border, colours or task alignment. Nine
        /// retired values are skipped in their place, and those properties keep whatever values
        /// they held before Load, which for a new instance are the constructor defaults.
        /// </summary>
        private void Load_V1(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Header1.Load(studyFile, projectConversion, dependencies);
            Header2.Load(studyFile, projectConversion, dependencies);
            OrText.Load(studyFile, projectConversion, dependencies);
            Footer.Load(studyFile, projectConversion, dependencies);

            // Values no longer used.
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineInt32();
            studyFile.Stream.ReadLineBoolean();
            studyFile.Stream.ReadLine();
            studyFile.Stream.ReadLine();
            studyFile.Stream.ReadLine();

            LevelText.Load(studyFile, projectConversion, dependencies);

            // Values no longer used.
            studyFile.Stream.ReadLineBoolean();
            studyFile.Stream.ReadLineInt32();
            // This retired block is consumed the same way as in Load_V2, keeping the stream
            // aligned for the randomisation fields.
            new FormattedText().Load(studyFile, projectConversion, dependencies);

            RandomizeAttributes = (ERandType.Enum)studyFile.Stream.ReadLineInt32();
            FirstRandomAttribute = studyFile.Stream.ReadLineInt32();
            LastRandomAttribute = studyFile.Stream.ReadLineInt32();
            PairwiseAnchorText.Load(studyFile, projectConversion, dependencies);
            PairwiseAnchors.Load(studyFile, projectConversion, dependencies);

            SingleInputType = (EInputType.Enum)studyFile.Stream.ReadLineInt32();
            SingleMin = studyFile.Stream.ReadLineInt32();
            SingleMax = studyFile.Stream.ReadLineInt32();
            // No alignment line exists in this version, so SingleInputAlignment is not assigned
            // and keeps its prior value.
            SingleInputLabel = studyFile.Stream.ReadTextBlock();
            SingleInputLabelPosition = (EInputLabelPosition.Enum)studyFile.Stream.ReadLineInt32();

            SingleAnchorText.Load(studyFile, projectConversion, dependencies);
            SingleAnchors.Load(studyFile, projectConversion, dependencies);

            ErrorString = studyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Always writes version 3, so any loaded file is saved in the newest layout. Every line
        /// here must stay in step with Load_V3.
        /// </summary>
        public override void Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(CurrentFileVersion);

            Header1.Save(studyFile, dependencies);
            Header2.Save(studyFile, dependencies);
            OrText.Save(studyFile, dependencies);
            Footer.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine(QuestWidth);
            studyFile.Stream.WriteLine(TaskWidth);
            studyFile.Stream.WriteLine(CellPadding);
            studyFile.Stream.WriteLine(LevelBorder);
            studyFile.Stream.WriteLine(Color1);
            studyFile.Stream.WriteLine(Color2);
            studyFile.Stream.WriteLine((int)TaskAlign);
            LevelText.Save(studyFile, dependencies);
            studyFile.Stream.WriteLine((int)RandomizeAttributes);
            studyFile.Stream.WriteLine(FirstRandomAttribute);
            studyFile.Stream.WriteLine(LastRandomAttribute);
            PairwiseAnchorText.Save(studyFile, dependencies);
            PairwiseAnchors.Save(studyFile, dependencies);

            studyFile.Stream.WriteLine((int)SingleInputType);
            studyFile.Stream.WriteLine(SingleMin);
            studyFile.Stream.WriteLine(SingleMax);
            studyFile.Stream.WriteLine((int)SingleInputAlignment);
            // Written as a text block so a multi-line label survives the round trip through
            // ReadTextBlock.
            studyFile.Stream.WriteTextBlock(Convert.ToString(SingleInputLabel));
            studyFile.Stream.WriteLine((int)SingleInputLabelPosition);

            SingleAnchorText.Save(studyFile, dependencies);
            SingleAnchors.Save(studyFile, dependencies);

            // Written with WriteLine and read back with ReadLine, so the error text is stored as a
            // single line.
            studyFile.Stream.WriteLine(ErrorString);
        }

        /// <summary>
        /// Load fills these objects in place instead of replacing them, so they must be non-null
        /// before Load runs.
        /// </summary>
        public FormattedText Footer { get; set; }
        public FormattedText Header1 { get; set; }
        public FormattedText Header2 { get; set; }
        public FormattedText OrText { get; set; }

        public string QuestWidth { get; set; }
        public string TaskWidth { get; set; }
        public string CellPadding { get; set; }
        public string LevelBorder { get; set; }
        public EAlign.Enum TaskAlign { get; set; }
        public string Color1 { get; set; }
        public string Color2 { get; set; }
        public FormattedText LevelText { get; set; }

        /// <summary>
        /// Selects the randomisation mode that GetQstObject maps to rand_atts_min and
        /// rand_atts_max.
        /// </summary>
        public ERandType.Enum RandomizeAttributes { get; set; }
        /// <summary>
        /// Zero-based attribute indices, used only when RandomizeAttributes is RANGE; GetQstObject
        /// adds one to each.
        /// </summary>
        public int FirstRandomAttribute { get; set; }
        public int LastRandomAttribute { get; set; }

        public FormattedText PairwiseAnchorText { get; set; }
        /// <summary>
        /// Anchor labels with their alignments, emitted as anchor_header for pairwise tasks.
        /// </summary>
        public AnchorList PairwiseAnchors { get; set; }

        public EAlign.Enum SingleInputAlignment { get; set; }
        public EInputType.Enum SingleInputType { get; set; }
        /// <summary>
        /// Bounds for numeric single-concept input, written as min and max only when
        /// SingleInputType is not RADIO.
        /// </summary>
        public int SingleMin { get; set; }
        public int SingleMax { get; set; }
        public string SingleInputLabel { get; set; }
        public EInputLabelPosition.Enum SingleInputLabelPosition { get; set; }

        public FormattedText SingleAnchorText { get; set; }
        /// <summary>
        /// Anchor labels used instead of the pairwise set when a single-concept task uses radio
        /// input.
        /// </summary>
        public AnchorList SingleAnchors { get; set; }
        public string ErrorString { get; set; }

        /// <summary>
        /// Text and anchor members are copied through their own Clone methods rather than shared
        /// with the original. Strings and enum values are assigned directly.
        /// </summary>
        public override CCVATaskTemplate Clone()
        {
            CCVATaskTemplate newData = new CCVATaskTemplate
            {
                Footer = Footer.Clone(),
                Header1 = Header1.Clone(),
                Header2 = Header2.Clone(),
                OrText = OrText.Clone(),

                QuestWidth = QuestWidth,
                TaskWidth = TaskWidth,
                CellPadding = CellPadding,
                LevelBorder = LevelBorder,
                Color1 = Color1,
                Color2 = Color2,
                TaskAlign = TaskAlign,
                LevelText = LevelText.Clone(),

                RandomizeAttributes = RandomizeAttributes,
                FirstRandomAttribute = FirstRandomAttribute,
                LastRandomAttribute = LastRandomAttribute,

                PairwiseAnchorText = PairwiseAnchorText.Clone(),
                PairwiseAnchors = PairwiseAnchors.Clone(),

                SingleInputAlignment = SingleInputAlignment,
                SingleInputType = SingleInputType,
                SingleMin = SingleMin,
                SingleMax = SingleMax,
                SingleInputLabel = SingleInputLabel,
                SingleInputLabelPosition = SingleInputLabelPosition,

                SingleAnchorText = SingleAnchorText.Clone(),
                SingleAnchors = SingleAnchors.Clone(),

                ErrorString = ErrorString
            };

            return newData;
        }

        /// <summary>
        /// Sets the defaults a new template starts with, and that Load_V1 relies on for fields the
        /// oldest layout lacks.
        /// </summary>
        public CCVATaskTemplate()
        {
            // The first header holds the pairwise question plus an HTML comment suggesting
            // single-concept wording, which the rendered page will not show.
            Header1 = new FormattedText() { Text = "Which of the following would you prefer?" + Environment.NewLine + "<!-- Single Concept Text: How likely would you be to buy the following? -->" };
            Header2 = new FormattedText();
            OrText = new FormattedText() { Text = "or" };
            Footer = new FormattedText();
            QuestWidth = "";
            TaskWidth = "";
            CellPadding = "";
            LevelBorder = "";
            TaskAlign = EAlign.Enum.DEFAULT;
            Color1 = "";
            Color2 = "";
            LevelText = new FormattedText();
            RandomizeAttributes = ERandType.Enum.NONE;
            FirstRandomAttribute = 0;
            LastRandomAttribute = 0;
            PairwiseAnchorText = new FormattedText();
            // Five scale labels alternate with "<hr>" entries, giving nine anchors from strongly
            // left to strongly right.
            PairwiseAnchors = new AnchorList
            {
                { "Strongly Prefer Left", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Somewhat Prefer Left", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Indifferent", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Somewhat Prefer Right", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Strongly Prefer Right", EAlign.Enum.DEFAULT }
            };

            // New templates default to numeric input from 0 to 100, with any label placed to the
            // right.
            SingleInputType = EInputType.Enum.NUMERIC;
            SingleMin = 0;
            SingleMax = 100;
            SingleInputLabel = "";
            SingleInputAlignment = EAlign.Enum.DEFAULT;
            SingleInputLabelPosition = EInputLabelPosition.Enum.RIGHT;
            SingleAnchorText = new FormattedText();
            // The same alternating pattern as the pairwise anchors: five purchase-likelihood
            // labels separated by "<hr>" entries.
            SingleAnchors = new AnchorList
            {
                { "Definitely Would Not Buy", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Probably Would Not Buy", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Might or Might Not Buy", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Probably Would Buy", EAlign.Enum.DEFAULT },
                { @"<hr>", EAlign.Enum.DEFAULT },
                { "Definitely Would Buy", EAlign.Enum.DEFAULT },
            };

            ErrorString = "";
        }
    }
}
