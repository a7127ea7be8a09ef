/*
 * Holds the layout settings and texts of a rating question template and turns them into a
 * QstObject of type "ACARAT" for output. It follows the same scheme as the pairs template: the
 * parameterless constructor sets defaults, Load picks a reader from the version line and asks
 * before converting an old layout, Save writes only the current layout, and there is also
 * ISerializable key/value data. Its own parts are a row label width, a scale header text and a
 * flag for randomizing levels. Its output depends only on the template and the symbol tables, with
 * no exercise-wide counts.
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
    /// [Serializable] together with ISerializable routes the formatter through GetObjectData and
    /// the (SerializationInfo, StreamingContext) constructor, whose key names must match.
    /// </summary>
    [Serializable]
    public class CACARatTemplate : IStudyNode, IPersistant, ICloneable<CACARatTemplate>, ISerializable
    {
        /// <summary>
        /// The version number written first by Save. Load also accepts the older layouts 1 and 2,
        /// so those readers must remain after any change to this number.
        /// </summary>
        private const int CurrentVersion = 3;
        /// <summary>
        /// Strings start as "" so GetQstObject can skip unset settings. The seven default anchors
        /// are four labels from "Not Desirable" to "Extremely Desirable", with a "&lt;hr&gt;" entry
        /// between each pair. The default first header contains a [% %] script expression, which
        /// StudyVerify checks like the other texts. The nested objects exist from the start because
        /// the study file readers load into them.
        /// </summary>
        public CACARatTemplate()
        {
            QuestWidth = "";
            RowLabelWidth = "";
            CellPadding = "";
            AltColor1 = "";
            AltColor2 = "";
            ErrorString = "";
            Anchors = new AnchorCollection();
            Anchors.AddNewAnchor("Not Desirable", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Somewhat Desirable", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Very Desirable", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Extremely Desirable", EAlign.Enum.DEFAULT);
            Header1Text = new FormattedText() { Text = "Please rate the following [%ACAAttribute()%]s in terms of how desirable they are." };
            Header2Text = new FormattedText();
            ScaleHeaderText = new FormattedText();
            AnchorText = new FormattedText();
            LevelText = new FormattedText();
            FooterText = new FormattedText();
        }

        /// <summary>
        /// Used by the formatter in place of the default constructor, so every value comes from
        /// stored keys. RandomizeLevelOrder and QstOffset are not among the keys read, so here they
        /// keep false and 0.
        /// </summary>
        public CACARatTemplate(SerializationInfo info, StreamingContext context)
        {
            QuestWidth = info.GetString("QuestWidth");
            RowLabelWidth = info.GetString("RowLabelWidth");
            CellPadding = info.GetString("CellPadding");
            AltColor1 = info.GetString("AltColor1");
            AltColor2 = info.GetString("AltColor2");
            ErrorString = info.GetString("ErrorString");
            Anchors = (AnchorCollection) info.GetValue("Anchors", typeof(AnchorCollection));
            Header1Text = (FormattedText) info.GetValue("Header1Text", typeof(FormattedText));
            Header2Text = (FormattedText) info.GetValue("Header2Text", typeof(FormattedText));
            ScaleHeaderText = (FormattedText) info.GetValue("ScaleHeaderText", typeof(FormattedText));
            AnchorText = (FormattedText) info.GetValue("AnchorText", typeof(FormattedText));
            LevelText = (FormattedText) info.GetValue("LevelText", typeof(FormattedText));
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

        public int QstOffset { get; set; }

        public string QuestWidth { get; set; }

        public bool RandomizeLevelOrder { get; set; }

        public string RowLabelWidth { get; set; }

        public FormattedText ScaleHeaderText { get; set; }

        /// <summary>
        /// A leaf in the study node tree, so a walk over children ends here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// The visitor overload is chosen from the static type CACARatTemplate.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Unlike the pairs template, this takes no exercise. QuestWidth, RowLabelWidth and
        /// CellPadding are added only when non-empty: RowLabelWidth "150" gives "label_width" =
        /// "150", while "" leaves the key out.
        /// </summary>
        public IQstItem GetQstObject(SymbolTables oSymbolTables)
        {
            QstItemFactory oItemFactory = new QstItemFactory();
            var oTemplateObject = new QstObject() {QstType = "ACARAT"};

            if (QuestWidth != "")
            {
                oTemplateObject.AddItem("quest_width", oItemFactory.GetNewString(QuestWidth));
            }
            if (RowLabelWidth != "")
            {
                oTemplateObject.AddItem("label_width", oItemFactory.GetNewString(RowLabelWidth));
            }
            if (CellPadding != "")
            {
                oTemplateObject.AddItem("cellpadding", oItemFactory.GetNewString(CellPadding));
            }

            // Error
            if (ErrorString != "")
            {
                // ScriptMethods.ESTEP processes the error text with the symbol tables before it is
                // stored.
                oTemplateObject.AddItem("errtxt", oItemFactory.GetNewString(ScriptMethods.ESTEP(ErrorString, oSymbolTables)));
            }
            // Written as the long value 1 only when set; false adds no key.
            if (RandomizeLevelOrder)
            {
                oTemplateObject.AddItem("randomize_levels", oItemFactory.GetNewLong(1));
            }
            // Alternate colors are always added, even when both are "".
            oTemplateObject.AddItem("alt_colors", oItemFactory.GetNewAltColors(AltColor1, AltColor2));
            oTemplateObject.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));
            oTemplateObject.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));
            // The scale header is the one header this template has and the pairs template lacks;
            // it is converted like the other headers.
            oTemplateObject.AddItem("scale_header", ScaleHeaderText.GetQstObjectTextFormat(oSymbolTables));

            // Anchors
            var oAnchorObject = new QstObject() {QstType = "AnchorFormat"};
            // Labels, alignments and the shared anchor formatting are nested in one "AnchorFormat"
            // object stored under "anchor_header".
            oAnchorObject.AddItem("anchors", Anchors.GetQstObjectText(oSymbolTables));
            oAnchorObject.AddItem("align", Anchors.GetQstObjectAlign(oSymbolTables));
            oAnchorObject.AddItem("formatting", AnchorText.GetQstObjectFormat(oSymbolTables));
            oTemplateObject.AddItem("anchor_header", oAnchorObject);
            // The level header uses the flag-format conversion, while the footer and headers use
            // text-format.
            oTemplateObject.AddItem("level_header", LevelText.GetQstObjectFlagFormat(oSymbolTables));
            oTemplateObject.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));
            return oTemplateObject;
        }

        /// <summary>
        /// Reads the version, then picks the reader. Layouts 2 and 1 first need
        /// studyFile.ShouldConvert to return true; otherwise StudyConversionCancelException is
        /// thrown before the body is read. An unknown number throws an exception naming the current
        /// stream line.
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

            // The && short-circuits, so a current-version load never asks about conversion.
            if (shouldConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readMethod(studyFile);
        }

        /// <summary>
        /// Lines carry no keys, so ReadStudyFileCurrentVersion must read in this exact order.
        /// RandomizeLevelOrder comes first, matching its place in layout 2. Files loaded from older
        /// layouts are rewritten in this layout on their next save.
        /// </summary>
        public void Save(StudyFile studyFile)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(RandomizeLevelOrder);
            studyFile.Stream.WriteLine(CellPadding);
            studyFile.Stream.WriteLine(QuestWidth);
            studyFile.Stream.WriteLine(RowLabelWidth);
            studyFile.Stream.WriteLine(AltColor1);
            studyFile.Stream.WriteLine(AltColor2);

            Anchors.Save(studyFile);
            AnchorText.Save(studyFile);
            FooterText.Save(studyFile);
            Header1Text.Save(studyFile);
            Header2Text.Save(studyFile);
            LevelText.Save(studyFile);
            ScaleHeaderText.Save(studyFile);

            studyFile.Stream.WriteLine(ErrorString);
        }
        
        /// <summary>
        /// The version line is already consumed by Load. The nested objects load into existing
        /// instances, so they must be non-null.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            RandomizeLevelOrder = oStudyFile.Stream.ReadLineBoolean();
            CellPadding = oStudyFile.Stream.ReadLine();
            QuestWidth = oStudyFile.Stream.ReadLine();
            RowLabelWidth = oStudyFile.Stream.ReadLine();
            AltColor1 = oStudyFile.Stream.ReadLine();
            AltColor2 = oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            ScaleHeaderText.Load(oStudyFile);

            ErrorString = oStudyFile.Stream.ReadLine();
        }
        
        /// <summary>
        /// Layout 1 has an integer, a string, an integer and three strings before the anchors.
        /// These are read and dropped only to align the stream. No simple property is assigned and
        /// ErrorString is not read, so those keep the values the object already holds.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            ScaleHeaderText.Load(oStudyFile);
        }
        
        /// <summary>
        /// Layout 2 is layout 1 with RandomizeLevelOrder added in front. That boolean is kept, then
        /// the same six lines as layout 1 are skipped before the nested objects.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            RandomizeLevelOrder = oStudyFile.Stream.ReadLineBoolean();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();

            oStudyFile.Stream.ReadLineInt32();

            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();

            Anchors.Load(oStudyFile);
            AnchorText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            LevelText.Load(oStudyFile);
            ScaleHeaderText.Load(oStudyFile);
        }
        
        //---------------------------------------
        // Script Verification
        //---------------------------------------
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
        {
            // A caller's "Exercise - " becomes "Exercise - Rating Questions - Footer - " for the
            // footer check. The change is local to this parameter.
            strPrefix += "Rating Questions - ";
            ScriptMethods.VerifyScriptInText(Header1Text.Text, oSymbolTables, oResults, strPrefix + "Header 1 - ");
            ScriptMethods.VerifyScriptInText(Header2Text.Text, oSymbolTables, oResults, strPrefix + "Header 2 - ");
            ScriptMethods.VerifyScriptInText(ScaleHeaderText.Text, oSymbolTables, oResults, strPrefix + "Scale Header - ");
            ScriptMethods.VerifyScriptInText(FooterText.Text, oSymbolTables, oResults, strPrefix + "Footer - ");
            Anchors.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Anchor Text - ");
            ScriptMethods.VerifyScriptInText(ErrorString, oSymbolTables, oResults, strPrefix + "Error Text - ");
        }
        
        /// <summary>
        /// The default constructor's anchors and texts are replaced by clones of this instance's,
        /// so nested edits on the copy leave the original untouched. Strings are immutable, so
        /// assigning them directly still gives independent values.
        /// </summary>
        public CACARatTemplate Clone()
        {
            return new CACARatTemplate()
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
                QuestWidth = QuestWidth,
                RandomizeLevelOrder = RandomizeLevelOrder,
                RowLabelWidth = RowLabelWidth,
                ScaleHeaderText = ScaleHeaderText.Clone()
            };
        }

        /// <summary>
        /// An explicit ICloneable implementation, so callers holding only the non-generic interface
        /// get the same copy, typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The keys must match the serialization constructor. RandomizeLevelOrder is not among
        /// them, and the nested objects are passed to the formatter whole, so their types must be
        /// serializable.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("QuestWidth", QuestWidth);
            info.AddValue("RowLabelWidth", RowLabelWidth);
            info.AddValue("CellPadding", CellPadding);
            info.AddValue("AltColor1", AltColor1);
            info.AddValue("AltColor2", AltColor2);
            info.AddValue("ErrorString", ErrorString);
            info.AddValue("Anchors", Anchors);
            info.AddValue("Header1Text", Header1Text);
            info.AddValue("Header2Text", Header2Text);
            info.AddValue("ScaleHeaderText", ScaleHeaderText);
            info.AddValue("AnchorText", AnchorText);
            info.AddValue("LevelText", LevelText);
            info.AddValue("FooterText", FooterText);
        }
    }
}
