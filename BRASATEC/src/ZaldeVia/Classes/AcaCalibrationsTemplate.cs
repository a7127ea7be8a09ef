/*
 * Holds the settings for one block of calibration questions: display options, an anchor range and
 * four formatted texts. GetQstObject turns these settings into an "ACACAL" item dictionary, and
 * StudyVerify checks the text that can carry script. Clone makes copies for editing. Save and Load
 * persist the object as a sequence of text lines, starting with a version number. Load reads
 * fields in the exact order Save writes them, so the two methods must change together.
 */
namespace BRASATEC.ZaldeVia.Classes;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Linq;

/// <summary>
/// Has no child nodes, so it is a leaf in the study tree.
/// </summary>
public class AcaCalibrationsTemplate : ICloneable<AcaCalibrationsTemplate>, IPersistProjectData, IStudyNode
{
    /// <summary>
    /// Empty strings and DEFAULT alignments mean "not set", and GetQstObject leaves those keys out.
    /// CalAnchorMin keeps its zero default, so a new template starts with a range of 0 to 100.
    /// </summary>
    public AcaCalibrationsTemplate()
    {
        QuestWidth = "";
        LevelBorder = "";
        TaskAlign = ElementAlignment.DEFAULT;
        LevelText = new FormattedText("");
        Layout = AcaCalibrationQuestionLayout.Vertical;
        InputBoxAlign = ElementAlignment.DEFAULT;
        // The text is assigned through an initializer after construction, so it replaces the empty
        // text passed to the constructor.
        Header2Text = new FormattedText("")
        {
            Text = "How likely would you be to buy this XXXXXXXX?",
        };
        // The [% %] spans embed script calls, and StudyVerify checks them against the project.
        Header1Text = new FormattedText("")
        {
            Text =
                "Please type a number between [%ACACalMin()%] and [%ACACalMax()%] where [%ACACalMin()%] means \"Definitely would NOT buy\" and [%ACACalMax()%] means \"Definitely WOULD buy\"<br>",
        };
        FooterText = new FormattedText("");
        ErrorString = "";
        TaskWidth = "";
        CellPadding = "";
        CalAnchorMax = 100;
        AltColor2 = "";
        AltColor1 = "";
    }

    public string AltColor1 { get; set; }
    public string AltColor2 { get; set; }
    public int CalAnchorMax { get; set; }
    public int CalAnchorMin { get; set; }
    public string CellPadding { get; set; }
    public string TaskWidth { get; set; }
    public string ErrorString { get; set; }
    public FormattedText FooterText { get; set; }
    public FormattedText Header1Text { get; set; }
    public FormattedText Header2Text { get; set; }

    public ElementAlignment InputBoxAlign { get; set; }

    public AcaCalibrationQuestionLayout Layout { get; set; }

    public FormattedText LevelText { get; set; }

    public int QstOffset { get; set; }

    public ElementAlignment TaskAlign { get; set; }

    public string LevelBorder { get; set; }

    public string QuestWidth { get; set; }
    public bool SortAttributes { get; set; }

    /// <summary>
    /// Appends to errorQueryResults without clearing it, so results from earlier nodes are kept.
    /// Each message is prefixed with a path. For example, a caller prefix of "Ex 1 - " becomes "Ex
    /// 1 - Calibration Questions - Header 1 - ". Reassigning errorPrefix changes only the local
    /// copy of the string.
    /// </summary>
    public void StudyVerify(
        ILighthouseProject lighthouseProject,
        ErrorQueryResultList errorQueryResults,
        string errorPrefix
    )
    {
        errorPrefix += "Calibration Questions - ";
        // Only the two headers, the footer and ErrorString are passed to script verification.
        errorQueryResults.AddRange(
            lighthouseProject.VerifyScript(
                Header1Text.Text,
                errorPrefix + "Header 1 - ",
                true
            )
        );
        errorQueryResults.AddRange(
            lighthouseProject.VerifyScript(
                Header2Text.Text,
                errorPrefix + "Header 2 - ",
                true
            )
        );
        errorQueryResults.AddRange(
            lighthouseProject.VerifyScript(
                FooterText.Text,
                errorPrefix + "Footer - ",
                true
            )
        );
        errorQueryResults.AddRange(
            lighthouseProject.VerifyScript(
                ErrorString,
                errorPrefix + "Error Text - ",
                true
            )
        );
    }

    public IQstItem GetQstObject(
        ICalvaVelManager scriptManager,
        AcaExercise oAcaExercise
    )
    {
        // Builds the keyed item for this question block. Output also depends on oAcaExercise, so
        // two exercises can give different results from the same template.
        var aqqDoc = new QstItemDictionary("ACACAL", true);
        // Empty string settings add no key.
        if (QuestWidth != "")
        {
            aqqDoc.Add("quest_width", new QstString(QuestWidth));
        }

        if (CellPadding != "")
        {
            aqqDoc.Add("cellpadding", new QstString(CellPadding));
        }

        if (TaskWidth != "")
        {
            aqqDoc.Add("task_width", new QstString(TaskWidth));
        }

        if (TaskAlign != ElementAlignment.DEFAULT)
        {
            // Alignments are written as the lowercased description text of the enum value, not as
            // its number.
            aqqDoc.Add("task_align", new QstString(TaskAlign.ToDescription().ToLower()));
        }

        // The anchor range is always written, even when it is left at its defaults.
        aqqDoc.Add("min", new QstInteger(CalAnchorMin, -1));
        aqqDoc.Add("max", new QstInteger(CalAnchorMax, -1));
        if (InputBoxAlign != ElementAlignment.DEFAULT)
        {
            aqqDoc.Add("input_align", new QstString(InputBoxAlign.ToDescription().ToLower()));
        }

        // The concept count comes from the exercise's number of calibration questions, not from
        // this template.
        aqqDoc.Add(
            "num_concepts",
            new QstInteger(
                oAcaExercise.GetNumQuestions(QuestionType.AcaCalibration),
                -1
            )
        );
        aqqDoc.Add("max_atts", new QstInteger(oAcaExercise.CalMaxAtts, -1));
        // Layout is stored as the enum's underlying integer.
        aqqDoc.Add("layout", new QstInteger((int)Layout, -1));
        if (SortAttributes)
        {
            // The key exists only when sorting is on, and then its value is 1.
            aqqDoc.Add("sort_attributes", new QstInteger(1, -1));
        }

        if (LevelBorder != "")
        {
            aqqDoc.Add("border", new QstString(LevelBorder));
        }

        if (ErrorString != "")
        {
            // Embedded script in the error text is converted to its Perl form, using the script
            // manager's authoring symbol table and configuration.
            aqqDoc.Add(
                "errtxt",
                new QstString(
                    ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                        ErrorString,
                        scriptManager.AuthoringSymbolTable,
                        scriptManager.AuthoringConfiguration
                    )
                )
            );
        }

        // Added unconditionally, even when both colours are empty.
        aqqDoc.Add("alt_colors", AltColor1.GetNewAltColors(AltColor2));
        // Headers and footer go through the script-aware text format. The level header uses the
        // flag format, which takes no script manager.
        aqqDoc.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
        aqqDoc.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
        aqqDoc.Add("level_header", LevelText.GetQstObjectFlagFormat());
        aqqDoc.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
        return aqqDoc;
    }

    /// <summary>
    /// FormattedText members are cloned so edits to the copy don't reach the original. Strings and
    /// enums are copied by value or are immutable.
    /// </summary>
    public AcaCalibrationsTemplate Clone()
    {
        return new AcaCalibrationsTemplate
        {
            AltColor1 = AltColor1,
            AltColor2 = AltColor2,
            CalAnchorMax = CalAnchorMax,
            CalAnchorMin = CalAnchorMin,
            CellPadding = CellPadding,
            TaskWidth = TaskWidth,
            ErrorString = ErrorString,
            FooterText = FooterText.Clone(),
            Header1Text = Header1Text.Clone(),
            Header2Text = Header2Text.Clone(),
            InputBoxAlign = InputBoxAlign,
            Layout = Layout,
            LevelText = LevelText.Clone(),
            TaskAlign = TaskAlign,
            LevelBorder = LevelBorder,
            QuestWidth = QuestWidth,
            SortAttributes = SortAttributes,
        };
    }

    /// <summary>
    /// Satisfies the non-generic interface by returning the typed clone.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Save always writes this number, and Load accepts only 1, 2 or this value.
    /// </summary>
    private const int CurrentFileVersion = 3;

    public void Load(
        TextStreamReader reader,
        IProjectConversion projectConversion,
        IDictionary<string, object> dependencies
    )
    {
        var iVersion = reader.ReadLineInt32();

        // Older files need the reader's approval to convert; otherwise loading stops with a
        // cancellation exception. Files with a higher version skip this check and reach the
        // default case.
        if (iVersion < CurrentFileVersion && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        switch (iVersion)
        {
            // Reads in exactly Save's order: flag, three enums, four strings, max, min, two
            // colours, four text blocks, then the error text.
            case CurrentFileVersion:
            {
                SortAttributes = reader.ReadLineBoolean();
                InputBoxAlign = (ElementAlignment)reader.ReadLineInt32();
                Layout = (AcaCalibrationQuestionLayout)reader.ReadLineInt32();
                TaskAlign = (ElementAlignment)reader.ReadLineInt32();
                CellPadding = reader.ReadLine();
                TaskWidth = reader.ReadLine();
                LevelBorder = reader.ReadLine();
                QuestWidth = reader.ReadLine();
                CalAnchorMax = reader.ReadLineInt32();
                CalAnchorMin = reader.ReadLineInt32();
                AltColor1 = reader.ReadLine();
                AltColor2 = reader.ReadLine();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                LevelText.Load(reader, projectConversion, dependencies);
                ErrorString = reader.ReadLine();
                break;
            }

            // Version 2 files have a different layout. Only SortAttributes, Layout and the four
            // text blocks are kept. The other lines are read and discarded so the reader stays
            // aligned, and the remaining properties keep their constructor defaults.
            case 2:
            {
                SortAttributes = reader.ReadLineBoolean();
                // Discarded values are still read so later lines line up.
                reader.ReadLineBoolean();
                reader.ReadLineInt32();
                Layout = (AcaCalibrationQuestionLayout)reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLine();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                LevelText.Load(reader, projectConversion, dependencies);
                break;
            }

            // Same as version 2 but without the leading SortAttributes line, so that property
            // stays false.
            case 1:
            {
                reader.ReadLineBoolean();
                reader.ReadLineInt32();
                Layout = (AcaCalibrationQuestionLayout)reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLineInt32();
                reader.ReadLine();
                FooterText.Load(reader, projectConversion, dependencies);
                Header1Text.Load(reader, projectConversion, dependencies);
                Header2Text.Load(reader, projectConversion, dependencies);
                LevelText.Load(reader, projectConversion, dependencies);
                break;
            }

            default:
                // Reports the reader's current line so a bad or newer file can be located.
                throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Any change to this order needs a new version number, a matching case in Load, and a branch
    /// for files in the old format.
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(SortAttributes);
        writer.WriteLine((int)InputBoxAlign);
        writer.WriteLine((int)Layout);
        writer.WriteLine((int)TaskAlign);
        writer.WriteLine(CellPadding);
        writer.WriteLine(TaskWidth);
        writer.WriteLine(LevelBorder);
        writer.WriteLine(QuestWidth);
        writer.WriteLine(CalAnchorMax);
        writer.WriteLine(CalAnchorMin);
        writer.WriteLine(AltColor1);
        writer.WriteLine(AltColor2);
        // Each FormattedText writes its own lines, and Load reads them back in the same footer,
        // header 1, header 2, level order.
        FooterText.Save(writer, dependencies);
        Header1Text.Save(writer, dependencies);
        Header2Text.Save(writer, dependencies);
        LevelText.Save(writer, dependencies);
        // ErrorString is written last, after the text blocks, and version 3 Load reads it in the
        // same place.
        writer.WriteLine(ErrorString);
    }

    public IEnumerable<IStudyNode> GetStudyNodeChildren() => Enumerable.Empty<IStudyNode>();
    /// <summary>
    /// Dispatches to the visitor's overload for this type.
    /// </summary>
    public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);
}
