/*
 * Holds the display settings for the pairs questions of an ACA exercise: header, anchor, level,
 * "or" and footer texts, alternating colours, cell sizes, an error message and an
 * attribute-sorting flag. The constructor fills in defaults, Load replaces them from a project
 * stream, and Save writes them back in the same order, so the two methods must change together.
 * GetQstObject combines these settings with stage and pair counts taken from the exercise into one
 * nested question dictionary. StudyVerify checks the script-bearing texts, and Clone gives each
 * copy its own text and anchor objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// provides all the information about how to format the pairs questions of an ACA exercise
    /// </summary>
    public class AcaPairsTemplate : IStudyNode, IPersistProjectData, ICloneable<AcaPairsTemplate>
    {
        /// <summary>
        /// Save writes this number as the first line of the block; Load takes 1 to 3 and sends
        /// anything below it through the conversion prompt.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #region Properties

        public AnchorList Anchors { get; set; }
        public FormattedText AnchorText { get; set; }
        public string AltColor1 { get; set; }
        public string AltColor2 { get; set; }
        public string CellPadding { get; set; }
        public string ErrorString { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public FormattedText LevelText { get; set; }
        public FormattedText OrText { get; set; }
        public int QstOffset { get; set; }
        public string LevelBorder { get; set; }
        public string QuestWidth { get; set; }

        public bool SortAttributes { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts every string setting as empty, so GetQstObject leaves out the matching keys until
        /// a value is set.
        /// </summary>
        public AcaPairsTemplate()
        {
            QuestWidth = "";
            AltColor1 = "";
            AltColor2 = "";
            ErrorString = "";
            CellPadding = "";
            LevelBorder = "";
            SortAttributes = false;
            // Five anchor labels with an "<hr>" entry between each pair, which makes nine entries
            // in all.
            Anchors = new AnchorList
            {
                {"Strongly Prefer Left", ElementAlignment.DEFAULT},
                {"<hr>", ElementAlignment.DEFAULT},
                {"Somewhat Prefer Left", ElementAlignment.DEFAULT},
                {"<hr>", ElementAlignment.DEFAULT},
                {"Indifferent", ElementAlignment.DEFAULT},
                {"<hr>", ElementAlignment.DEFAULT},
                {"Somewhat Prefer Right", ElementAlignment.DEFAULT},
                {"<hr>", ElementAlignment.DEFAULT},
                {"Strongly Prefer Right", ElementAlignment.DEFAULT}
            };
            Header1Text = new FormattedText("") { Text = "If these XXXXXXXXs were identical in <u>all other ways</u>, which would you prefer?" };
            Header2Text = new FormattedText("");
            AnchorText = new FormattedText("");
            LevelText = new FormattedText("");
            OrText = new FormattedText("") { Text = "or" };
            FooterText = new FormattedText("");
        }

        #endregion

        #region Methods

        /// <summary>
        /// This node is a leaf, so a traversal of the study tree stops here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for this type decides what is done with the
        /// template.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds the "ACAPAR" dictionary from this template and the exercise. Optional string
        /// settings become keys only when non-empty, sort_attributes is added only when true, and
        /// the anchor settings go into a nested "AnchorFormat" dictionary under anchor_header.
        /// </summary>
        public BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(ICalvaVelManager scriptManager, AcaExercise oAcaExercise)
        {
            var qstDict = new QstItemDictionary("ACAPAR", true);
            // An empty string means "not set", so the key is left out instead of being sent as an
            // empty value.
            if (QuestWidth != "")
                qstDict.Add("quest_width", new QstString(QuestWidth));
            if (CellPadding != "")
                qstDict.Add("cellpadding", new QstString(CellPadding));
            if (LevelBorder != "")
                qstDict.Add("border", new QstString(LevelBorder));
            // These counts come from the exercise and not from the template, so one template can
            // serve exercises with different stage layouts.
            qstDict.Add("max_atts", new QstInteger(oAcaExercise.ParMaxAtts));
            qstDict.Add("num_pairs", new QstInteger(oAcaExercise.GetNumQuestions(QuestionType.AcaPair)));
            qstDict.Add("pairs_per_stage", new QstInteger(oAcaExercise.ParNumPairsPerStage));
            qstDict.Add("atts_first_stage", new QstInteger(oAcaExercise.ParNumAttsAtFirstStage));
            qstDict.Add("atts_last_stage", new QstInteger(oAcaExercise.ParNumAttsAtLastStage));
            // Embedded script in the error text is converted with the authoring symbol table and
            // configuration before it is stored, and only when the text is non-empty.
            if (ErrorString != "")
                qstDict.Add("errtxt", new QstString(global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            // Added as the integer 1 only when true. When false, the key is left out entirely.
            if (SortAttributes)
                qstDict.Add("sort_attributes", new QstInteger(1));
            // AltColor1 and AltColor2 are passed as a pair, and empty strings are passed on
            // unchanged.
            qstDict.Add("alt_colors", AltColor1.GetNewAltColors(AltColor2));
            qstDict.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
            qstDict.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
            // Groups the anchor labels, their alignments and the anchor text formatting into one
            // nested dictionary.
            var anchorFormatItem = new QstItemDictionary("AnchorFormat", true);
            anchorFormatItem.Add("anchors", Anchors.GetQstObjectText(scriptManager));
            anchorFormatItem.Add("align", Anchors.GetQstObjectAlign());
            anchorFormatItem.Add("formatting", AnchorText.GetQstObjectFormat());
            qstDict.Add("anchor_header", anchorFormatItem);
            // Unlike the other texts, the level header uses the flag-format form and is not given
            // the script manager.
            qstDict.Add("level_header", LevelText.GetQstObjectFlagFormat());
            qstDict.Add("or_header", OrText.GetQstObjectTextFormat(scriptManager));
            qstDict.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
            return qstDict;
        }

        /// <summary>
        /// Reads a block written by Save or by an older format. The first line is the version. Each
        /// branch consumes its own layout so that the stream is left at the next block for the
        /// caller.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            // Any version below 3 asks through the reader whether to convert, and a refusal aborts
            // the whole load. This check runs before the switch, so a version of 0 or below still
            // prompts before it is rejected as invalid.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();
            switch (version)
            {
                case 3:
                    // Mirrors Save field for field. Reordering either method would feed later
                    // values into the wrong properties.
                    Action versionThreeLoad = () =>
                    {
                        SortAttributes = reader.ReadLineBoolean();
                        CellPadding = reader.ReadLine();
                        LevelBorder = reader.ReadLine();
                        QuestWidth = reader.ReadLine();
                        AltColor1 = reader.ReadLine();
                        AltColor2 = reader.ReadLine();
                        Anchors.Load(reader, projectConversion, dependencies);
                        AnchorText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        LevelText.Load(reader, projectConversion, dependencies);
                        OrText.Load(reader, projectConversion, dependencies);
                        ErrorString = reader.ReadLine();
                    };
                    versionThreeLoad();
                    break;
                case 2:
                    Action versionTwoLoad = () =>
                    {
                        // Version 2 stored the sort flag, but the seven lines after it have no
                        // matching property and are read only to move past them.
                        SortAttributes = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLine();
                        // For versions 1 and 2 the cell padding, border, width, colour and error
                        // strings are never read, so they keep their current values (empty on a
                        // new instance).
                        Anchors.Load(reader, projectConversion, dependencies);
                        AnchorText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        LevelText.Load(reader, projectConversion, dependencies);
                        OrText.Load(reader, projectConversion, dependencies);
                    };
                    versionTwoLoad();
                    break;
                case 1:
                    Action versionOneLoad = () =>
                    {
                        // Version 1 has no sort flag, so its first boolean is skipped and
                        // SortAttributes keeps its current value.
                        reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        reader.ReadLine();
                        Anchors.Load(reader, projectConversion, dependencies);
                        AnchorText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        LevelText.Load(reader, projectConversion, dependencies);
                        OrText.Load(reader, projectConversion, dependencies);
                    };
                    versionOneLoad();
                    break;
                default:
                    // Versions above 3, and 0 or below, end up here and report the reader's
                    // current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version 3 layout. Loading reads fields back strictly in this order, and
        /// ErrorString comes last because older layouts stopped before it.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(SortAttributes);
            writer.WriteLine(CellPadding);
            writer.WriteLine(LevelBorder);
            writer.WriteLine(QuestWidth);
            writer.WriteLine(AltColor1);
            writer.WriteLine(AltColor2);
            Anchors.Save(writer, dependencies);
            AnchorText.Save(writer, dependencies);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            LevelText.Save(writer, dependencies);
            OrText.Save(writer, dependencies);
            writer.WriteLine(ErrorString);
        }

        /// <summary>
        /// Appends to the caller's results. The reassigned prefix is local, so the caller's string
        /// is not changed. Example: a prefix of "Exercise A - " produces messages starting
        /// "Exercise A - Pairs Questions - Header 1 - ".
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            errorPrefix += "Pairs Questions - ";
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(OrText.Text, errorPrefix + "Or Header - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - "));
            // Anchors check their own labels and add their results directly, instead of returning
            // a list for AddRange.
            Anchors.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix + "Anchor Text - ");
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, errorPrefix + "Error Text - "));
        }

        /// <summary>
        /// Text and anchor objects are cloned so that editing the copy does not change the
        /// original. Strings are immutable, so they are shared as they are. The object initializer
        /// replaces the defaults set by the constructor.
        /// </summary>
        public AcaPairsTemplate Clone()
        {
            return new AcaPairsTemplate
            {
                Anchors = Anchors.Clone(),
                AnchorText = AnchorText.Clone(),
                AltColor1 = AltColor1,
                AltColor2 = AltColor2,
                CellPadding = CellPadding,
                ErrorString = ErrorString,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                LevelText = LevelText.Clone(),
                OrText = OrText.Clone(),
                LevelBorder = LevelBorder,
                QuestWidth = QuestWidth,
                SortAttributes = SortAttributes
            };
        }

        /// <summary>
        /// Satisfies the non-generic interface by returning the typed clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
