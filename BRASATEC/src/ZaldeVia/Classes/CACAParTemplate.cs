/*
 * Holds the layout settings and texts of a pairs question template and turns them into a QstObject
 * of type "ACAPAR" for output. The parameterless constructor supplies defaults. The values are
 * then kept in two ways: a line-based study file layout that starts with a version number, and
 * .NET ISerializable key/value data. Load reads the version and sends the rest of the stream to a
 * reader for that layout, asking the StudyFile before converting an older one; Save writes only
 * the current layout. StudyVerify checks the script in each user text, and Clone copies the nested
 * text objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.Serialization;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Because the class is [Serializable] and implements ISerializable, the formatter goes through
    /// GetObjectData and the (SerializationInfo, StreamingContext) constructor, so the key names in
    /// those two members must stay identical.
    /// </summary>
    [Serializable]
    public class CACAParTemplate : IStudyNode, IPersistant, ICloneable<CACAParTemplate>, ISerializable
    {
        /// <summary>
        /// Save writes this number first, and Load accepts it alongside the older layouts 1 and 2;
        /// raising it needs a new reader case, and the older cases must remain so old files still
        /// open.
        /// </summary>
        private const int CurrentVersion = 3;
        /// <summary>
        /// Every string starts as "" rather than null, which lets GetQstObject leave out unset
        /// settings with its != "" checks. The anchors get nine default entries: five labels from
        /// "Strongly Prefer Left" to "Strongly Prefer Right", with a "&lt;hr&gt;" entry between
        /// each pair. All text objects are created here because the study file readers call Load on
        /// existing instances instead of creating new ones.
        /// </summary>
        public CACAParTemplate()
        {
            QuestWidth = "";
            AltColor1 = "";
            AltColor2 = "";
            ErrorString = "";
            CellPadding = "";
            LevelBorder = "";
            SortAttributes = false;
            Anchors = new AnchorCollection();
            Anchors.AddNewAnchor("Strongly Prefer Left", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Somewhat Prefer Left", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Indifferent", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Somewhat Prefer Right", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Strongly Prefer Right", EAlign.Enum.DEFAULT);
            Header1Text = new FormattedText() { Text = "If these XXXXXXXXs were identical in <u>all other ways</u>, which would you prefer?" };
            Header2Text = new FormattedText();
            AnchorText = new FormattedText();
            LevelText = new FormattedText();
            OrText = new FormattedText() { Text = "or" };
            FooterText = new FormattedText();
        }

        /// <summary>
        /// The formatter calls this instead of the default constructor, so no default anchors are
        /// built and every value comes from the stored data, while QstOffset stays 0.
        /// SerializationInfo throws when a key is absent, so these names must match GetObjectData.
        /// </summary>
        public CACAParTemplate(SerializationInfo info, StreamingContext context)
        {
            QuestWidth = info.GetString("QuestWidth");
            AltColor1 = info.GetString("AltColor1");
            AltColor2 = info.GetString("AltColor2");
            ErrorString = info.GetString("ErrorString");
            CellPadding = info.GetString("CellPadding");
            LevelBorder = info.GetString("LevelBorder");
            SortAttributes = info.GetBoolean("SortAttributes");
            Anchors = (AnchorCollection) info.GetValue("Anchors", typeof(AnchorCollection));
            Header1Text = (FormattedText) info.GetValue("Header1Text", typeof(FormattedText));
            Header2Text = (FormattedText) info.GetValue("Header2Text", typeof(FormattedText));
            AnchorText = (FormattedText) info.GetValue("AnchorText", typeof(FormattedText));
            LevelText = (FormattedText) info.GetValue("LevelText", typeof(FormattedText));
            OrText = (FormattedText) info.GetValue("OrText", typeof(FormattedText));
            FooterText = (FormattedText) info.GetValue("FooterText", typeof(FormattedText));
        }
        
        [ContractInvariantMethod]
        private void ObjectInvariant()
        {
        }

        public string AltColor1 { get; set; }

        public string AltColor2 { get; set; }

        public AnchorCollection Anchors { get; set; }

        public FormattedText AnchorText { get; set; }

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

        /// <summary>
        /// The template is a leaf in the study node tree, so a walk over children ends here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Double dispatch: the compiler picks the visitor's Visit overload from the static type
        /// CACAParTemplate.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds the output object item by item. QuestWidth, CellPadding and LevelBorder are added
        /// only when non-empty: for example, QuestWidth "600" gives a "quest_width" item of "600",
        /// while "" adds no key at all. Each FormattedText converts itself with the symbol tables,
        /// and the anchors are grouped in a nested object.
        /// </summary>
        public IQstItem GetQstObject(SymbolTables oSymbolTables, AcaExercise oAcaExercise)
        {
            QstItemFactory oItemFactory = new QstItemFactory();
            var oTemplateObject = new QstObject() {QstType = "ACAPAR"};

            if (QuestWidth != "")
            {
                oTemplateObject.AddItem("quest_width", oItemFactory.GetNewString(QuestWidth));
            }
            if (CellPadding != "")
            {
                oTemplateObject.AddItem("cellpadding", oItemFactory.GetNewString(CellPadding));
            }
            if (LevelBorder != "")
            {
                oTemplateObject.AddItem("border", oItemFactory.GetNewString(LevelBorder));
            }

            // These five numbers come from the AcaExercise rather than from the template, so one
            // template gives different output for different exercises; num_pairs is the exercise's
            // count of ACA_PAIR questions.
            oTemplateObject.AddItem("max_atts", oItemFactory.GetNewLong(oAcaExercise.ParMaxAtts));
            oTemplateObject.AddItem("num_pairs", oItemFactory.GetNewLong(oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_PAIR, null)));
            oTemplateObject.AddItem("pairs_per_stage", oItemFactory.GetNewLong(oAcaExercise.ParNumPairsPerStage));
            oTemplateObject.AddItem("atts_first_stage", oItemFactory.GetNewLong(oAcaExercise.ParNumAttsAtFirstStage));
            oTemplateObject.AddItem("atts_last_stage", oItemFactory.GetNewLong(oAcaExercise.ParNumAttsAtLastStage));

            // The error text is passed through ScriptMethods.ESTEP with the symbol tables before
            // it is stored, unlike the plain layout strings above.
            if (ErrorString != "")
            {
                oTemplateObject.AddItem("errtxt", oItemFactory.GetNewString(ScriptMethods.ESTEP(ErrorString, oSymbolTables)));
            }

            // The flag is written as the long value 1 only when it is set; false leaves the key
            // out rather than writing 0.
            if (SortAttributes)
            {
                oTemplateObject.AddItem("sort_attributes", oItemFactory.GetNewLong(1));
            }

            // Added even when both colors are "", unlike the optional strings above.
            oTemplateObject.AddItem("alt_colors", oItemFactory.GetNewAltColors(AltColor1, AltColor2));
            oTemplateObject.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));
            oTemplateObject.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));

            // The anchor labels, their alignments and the shared anchor formatting go into a
            // nested "AnchorFormat" object stored under "anchor_header", not as top-level items.
            var oAnchorObject = new QstObject() {QstType = "AnchorFormat"};
            oAnchorObject.AddItem("anchors", Anchors.GetQstObjectText(oSymbolTables));
            oAnchorObject.AddItem("align", Anchors.GetQstObjectAlign(oSymbolTables));
            oAnchorObject.AddItem("formatting", AnchorText.GetQstObjectFormat(oSymbolTables));
            oTemplateObject.AddItem("anchor_header", oAnchorObject);

            // The level header uses the flag-format conversion, while the header, "or" and footer
            // texts use the text-format one.
            oTemplateObject.AddItem("level_header", LevelText.GetQstObjectFlagFormat(oSymbolTables));
            oTemplateObject.AddItem("or_header", OrText.GetQstObjectTextFormat(oSymbolTables));
            oTemplateObject.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));
            return oTemplateObject;
        }

        /// <summary>
        /// Reads the version line first. Version 3 goes straight to the current reader. For 2 and
        /// 1, studyFile.ShouldConvert is asked first, and a false answer throws
        /// StudyConversionCancelException before any more lines are read. Any other number throws
        /// an exception naming the stream's current line. Keeping the reader as a delegate lets the
        /// conversion check sit between reading the version and reading the body.
        /// </summary>
        public void Load(StudyFile studyFile)
        {
            int version = studyFile.Stream.ReadLineInt32();
            
            bool shouldConvert = true;
            Action<StudyFile> readMethod;
            switch (version)
            {
                case CurrentVersion:
                    readMethod = ReadStudyFileCurrentVersion;
                    shouldConvert = false;
                    break;
                case 2:
                    readMethod = ReadStudyFileVersion2;
                    break;
                case 1:
                    readMethod = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            // shouldConvert is true only for older layouts, so the && short-circuits and
            // ShouldConvert is never called when the current version loads.
            if (shouldConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readMethod(studyFile);
        }

        /// <summary>
        /// The stream holds bare lines without keys, so ReadStudyFileCurrentVersion must read in
        /// exactly this order; swapping any two writes shifts every later value. A file loaded from
        /// layout 1 or 2 is written back in layout 3 on its next save. The nested objects write
        /// their own lines through their Save methods.
        /// </summary>
        public void Save(StudyFile studyFile)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(SortAttributes);
            studyFile.Stream.WriteLine(CellPadding);
            studyFile.Stream.WriteLine(LevelBorder);
            studyFile.Stream.WriteLine(QuestWidth);
            studyFile.Stream.WriteLine(AltColor1);
            studyFile.Stream.WriteLine(AltColor2);

            Anchors.Save(studyFile);
            AnchorText.Save(studyFile);
            FooterText.Save(studyFile);
            Header1Text.Save(studyFile);
            Header2Text.Save(studyFile);
            LevelText.Save(studyFile);
            OrText.Save(studyFile);

            studyFile.Stream.WriteLine(ErrorString);
        }
        
        /// <summary>
        /// Load has already consumed the version line. The nested objects load into the instances
        /// this object already holds, so they must not be null when this runs.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            SortAttributes = oStudyFile.Stream.ReadLineBoolean();
            CellPadding = oStudyFile.Stream.ReadLine();
            LevelBorder = oStudyFile.Stream.ReadLine();
            QuestWidth = oStudyFile.Stream.ReadLine();
            AltColor1 = oStudyFile.Stream.ReadLine();
            AltColor2 = oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            OrText.Load(oStudyFile);

            ErrorString = oStudyFile.Stream.ReadLine();
        }
        
        /// <summary>
        /// Layout 1 holds one boolean, five integers and one string line before the nested objects.
        /// These are read and discarded only to move the stream to the line where Anchors begins.
        /// No simple property is assigned, so each keeps the value the object already had, and this
        /// reader stops after OrText without reading ErrorString.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            oStudyFile.Stream.ReadLineBoolean();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            OrText.Load(oStudyFile);
        }
        
        /// <summary>
        /// Layout 2 is layout 1 with SortAttributes added at the front. After that first boolean is
        /// kept, the same boolean, five integers and string line are skipped, and the nested
        /// objects follow in the same order.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            SortAttributes = oStudyFile.Stream.ReadLineBoolean();
            
            oStudyFile.Stream.ReadLineBoolean();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            OrText.Load(oStudyFile);
        }
        
        //------------------------------------------------
        // Script Verification
        //------------------------------------------------
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
        {
            // The prefix labels each verify result. For example, a caller's "Exercise - " becomes
            // "Exercise - Pairs Questions - Header 1 - " for the first check. Only the local
            // parameter changes, not the caller's string.
            strPrefix += "Pairs Questions - ";
            ScriptMethods.VerifyScriptInText(Header1Text.Text, oSymbolTables, oResults, strPrefix + "Header 1 - ");
            ScriptMethods.VerifyScriptInText(Header2Text.Text, oSymbolTables, oResults, strPrefix + "Header 2 - ");
            ScriptMethods.VerifyScriptInText(OrText.Text, oSymbolTables, oResults, strPrefix + "Or Text - ");
            ScriptMethods.VerifyScriptInText(FooterText.Text, oSymbolTables, oResults, strPrefix + "Footer - ");
            Anchors.StudyVerify(oStudy, oSymbolTables, oResults,strPrefix+"Anchor Text - ");
            ScriptMethods.VerifyScriptInText(ErrorString, oSymbolTables, oResults, strPrefix + "Error Text - ");
        }
        
        /// <summary>
        /// Starts from the default constructor, whose default anchors and texts are then replaced
        /// with clones of this instance's, so editing the copy's nested objects leaves the original
        /// untouched. Strings are assigned directly, and since .NET strings are immutable, a later
        /// assignment on one copy does not change the other.
        /// </summary>
        public CACAParTemplate Clone()
        {
            return new CACAParTemplate()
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
                SortAttributes = SortAttributes,
            };
        }

        /// <summary>
        /// An explicit ICloneable implementation, so a caller holding only the non-generic
        /// interface gets the same copy, typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The keys must match the ones the serialization constructor reads. The nested anchor and
        /// text objects are handed to the formatter whole, so their own types must be serializable
        /// too.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("QuestWidth", QuestWidth);
            info.AddValue("AltColor1", AltColor1);
            info.AddValue("AltColor2", AltColor2);
            info.AddValue("ErrorString", ErrorString);
            info.AddValue("CellPadding", CellPadding);
            info.AddValue("LevelBorder", LevelBorder);
            info.AddValue("SortAttributes", SortAttributes);
            info.AddValue("Anchors", Anchors);
            info.AddValue("Header1Text", Header1Text);
            info.AddValue("Header2Text", Header2Text);
            info.AddValue("AnchorText", AnchorText);
            info.AddValue("LevelText", LevelText);
            info.AddValue("OrText", OrText);
            info.AddValue("FooterText", FooterText);
        }
    }
}
