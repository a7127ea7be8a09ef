/*
 * Holds the layout and text settings for ACA importance questions: headers, level text, scale
 * header, anchors, footer, widths, padding, alternating colors and error text. GetQstObject turns
 * these settings into a QstObject tree of type "ACAIMP", and StudyVerify checks the script
 * embedded in the texts. The settings persist in three ways: a line-based study file through Save
 * and Load with a version number, .NET ISerializable through named values, and in-memory Clone.
 * The line order written by Save must match what ReadStudyFileCurrentVersion reads, and the keys
 * in GetObjectData must match the deserialization constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes {
    [Serializable]
    public class CACAImpTemplate : IStudyNode, IPersistant, ISerializable, ICloneable<CACAImpTemplate>, System.ICloneable {
        #region Constructor for initialization and file load operations

        /// <summary>
        /// Default constructor; every text section starts as a FormattedText object, not null,
        /// because GetQstObject, Save and StudyVerify dereference them without checks.
        /// </summary>
        public CACAImpTemplate() {
            ScaleHeaderText = new FormattedText();

            RowLabelWidth = "";
            QuestWidth = "";

            LevelText = new FormattedText() { Text = "[%ACABest()%]<br><i>---instead of---</i><br>[%ACAWorst()%]" };
            Header2Text = new FormattedText();
            Header1Text = new FormattedText() { Text = "If two XXXXXXXXs were acceptable in <u>all other ways</u>, how important would <u>this difference</u> be to you?" };
            FooterText = new FormattedText();

            ErrorString = "";
            CellPadding = "";

            AnchorText = new FormattedText();
            Anchors = new AnchorCollection();

            AltColor2 = "";
            AltColor1 = "";

            // Seven default anchors: four scale labels with an "<hr>" entry between each pair.
            Anchors.AddNewAnchor("Not Important", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Somewhat Important", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Very Important", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("<hr>", EAlign.Enum.DEFAULT);
            Anchors.AddNewAnchor("Extremely Important", EAlign.Enum.DEFAULT);
        }

        /// <summary>
        /// Reads the same thirteen keys that GetObjectData writes; renaming a key on only one side
        /// breaks deserialization.
        /// </summary>
        public CACAImpTemplate(SerializationInfo info, StreamingContext context) {
            ScaleHeaderText = (FormattedText)info.GetValue("ScaleHeaderText", typeof(FormattedText));
            RowLabelWidth = info.GetString("RowLabelWidth");
            QuestWidth = info.GetString("QuestWidth");
            LevelText = (FormattedText)info.GetValue("LevelText", typeof(FormattedText));
            Header2Text = (FormattedText)info.GetValue("Header2Text", typeof(FormattedText));
            Header1Text = (FormattedText)info.GetValue("Header1Text", typeof(FormattedText));
            FooterText = (FormattedText)info.GetValue("FooterText", typeof(FormattedText));
            ErrorString = info.GetString("ErrorString");
            CellPadding = info.GetString("CellPadding");
            AnchorText = (FormattedText)info.GetValue("AnchorText", typeof(FormattedText));
            Anchors = (AnchorCollection)info.GetValue("Anchors", typeof(AnchorCollection));
            AltColor2 = info.GetString("AltColor2");
            AltColor1 = info.GetString("AltColor1");
        }
        #endregion

        public string ErrorString { get; set; }
        public string AltColor2 { get; set; }
        public string AltColor1 { get; set; }
        public string CellPadding { get; set; }
        public string QuestWidth { get; set; }
        public string RowLabelWidth { get; set; }
        public int QstOffset { get; set; }
        public AnchorCollection Anchors { get; set; }
        public FormattedText AnchorText { get; set; }
        public FormattedText LevelText { get; set; }
        public FormattedText Header2Text { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText ScaleHeaderText { get; set; }

        public IEnumerable<IStudyNode> GetStudyNodeChildren() {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor) {
            visitor.Visit(this);
        }

        /// <summary>
        /// Builds the question object tree; string settings are added only when non-empty, so an
        /// empty width or padding is left out instead of written as "".
        /// </summary>
        public IQstItem GetQstObject(SymbolTables oSymbolTables) {
            const string CAcaImpTemplate = "ACAIMP";
            QstObject oQstObject;
            QstObject oLocalQstObject;
            QstItemFactory oQstItemFactory = new QstItemFactory();

            oQstObject = new QstObject();
            oQstObject.QstType = CAcaImpTemplate;

            if (QuestWidth != "") {
                oQstObject.AddItem("quest_width", oQstItemFactory.GetNewString(QuestWidth));
            }
            if (RowLabelWidth != "") {
                oQstObject.AddItem("label_width", oQstItemFactory.GetNewString(RowLabelWidth));
            }
            if (CellPadding != "") {
                oQstObject.AddItem("cellpadding", oQstItemFactory.GetNewString(CellPadding));
            }
            // Unlike the other strings, the error text is run through ScriptMethods.ESTEP with the
            // symbol tables before it is added.
            if (ErrorString != "") {
                oQstObject.AddItem("errtxt", oQstItemFactory.GetNewString(ScriptMethods.ESTEP(ErrorString, oSymbolTables)));
            }

            // The ALT_COLORS sub-object exists only if at least one color is set and holds only
            // the colors given; for example, AltColor1 "#EEEEEE" with an empty AltColor2 yields
            // just bgcolor1.
            if (AltColor1 != "" || AltColor2 != "") {
                oLocalQstObject = new QstObject();
                oLocalQstObject.QstType = "ALT_COLORS";
                if (AltColor1 != "") {
                    oLocalQstObject.AddItem("bgcolor1", oQstItemFactory.GetNewString(AltColor1));
                }
                if (AltColor2 != "") {
                    oLocalQstObject.AddItem("bgcolor2", oQstItemFactory.GetNewString(AltColor2));
                }
                oQstObject.AddItem("alt_colors", oLocalQstObject);
            }

            // The text sections are added unconditionally, even when their text is empty.
            oQstObject.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));
            oQstObject.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));
            oQstObject.AddItem("scale_header", ScaleHeaderText.GetQstObjectTextFormat(oSymbolTables));
            // The anchor_header sub-object groups the anchor texts, the shared AnchorText
            // formatting and the alignment of each anchor.
            oLocalQstObject = new QstObject();
            oLocalQstObject.QstType = "AnchorFormat";
            oLocalQstObject.AddItem("anchors", Anchors.GetQstObjectText(oSymbolTables));
            oLocalQstObject.AddItem("formatting", AnchorText.GetQstObjectFormat(oSymbolTables));
            oLocalQstObject.AddItem("align", Anchors.GetQstObjectAlign(oSymbolTables));
            oQstObject.AddItem("anchor_header", oLocalQstObject);
            oQstObject.AddItem("level_header", LevelText.GetQstObjectTextFormat(oSymbolTables));
            oQstObject.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));

            return oQstObject;
        }

        /// <summary>
        /// The version line is read first; version 1 is converted only if the user agrees through
        /// ShouldConvert, otherwise a cancel exception is thrown before any field is read. Version
        /// 2 is read directly, and any other number throws with the current stream line.
        /// </summary>
        public void Load(StudyFile studyFile) {
            int nVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> action;
            bool showConversion = true;

            switch (nVersion) {
                case 1:
                    action = ReadStudyFileVersion1;
                    break;
                case 2:
                    action = ReadStudyFileCurrentVersion;
                    showConversion = false;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (showConversion && !studyFile.ShouldConvert()) {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            action(studyFile);
        }

        /// <summary>
        /// Writes the version, then five strings, seven sub-objects and the error string, in the
        /// exact order ReadStudyFileCurrentVersion expects; reordering either side misaligns every
        /// later line.
        /// </summary>
        public void Save(StudyFile studyFile) {
            studyFile.Stream.WriteLine(CurrentVersion);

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
        /// Mirror of Save after the version line: CellPadding, QuestWidth, RowLabelWidth, AltColor1
        /// and AltColor2, then the seven sub-objects, then ErrorString.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile) {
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
        /// The version 1 layout starts with six lines that are read and discarded, so the string
        /// settings come from the constructor rather than the file. Version 1 has no error string
        /// line after the seven sub-objects.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile) {
            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();
            oStudyFile.Stream.ReadLine();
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
        /// The prefix is extended so each verify result names the section it came from; the five
        /// text sections, the anchors and the error text are checked.
        /// </summary>
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix) {
            strPrefix += "Importance Questions - ";
            ScriptMethods.VerifyScriptInText(Header1Text.Text, oSymbolTables, oResults, strPrefix + "Header 1 - ");
            ScriptMethods.VerifyScriptInText(Header2Text.Text, oSymbolTables, oResults, strPrefix + "Header 2 - ");
            ScriptMethods.VerifyScriptInText(ScaleHeaderText.Text, oSymbolTables, oResults, strPrefix + "Scale Header - ");
            ScriptMethods.VerifyScriptInText(LevelText.Text, oSymbolTables, oResults, strPrefix + "Level Text - ");
            ScriptMethods.VerifyScriptInText(FooterText.Text, oSymbolTables, oResults, strPrefix + "Footer - ");
            Anchors.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Anchor Text - ");
            ScriptMethods.VerifyScriptInText(ErrorString, oSymbolTables, oResults, strPrefix + "Error Text - ");
        }

        #region ICloneable<CACAImpTemplate>, ICloneable Members

        /// <summary>
        /// The object initializer runs after the default constructor, so default anchors are
        /// created and then replaced. Sub-objects are copied through their own Clone, while strings
        /// are shared, which works because strings are immutable.
        /// </summary>
        public CACAImpTemplate Clone() {
            return new CACAImpTemplate {
                AltColor1 = AltColor1,
                AltColor2 = AltColor2,
                Anchors = Anchors.Clone(),
                AnchorText = AnchorText.Clone(),
                CellPadding = CellPadding,
                ErrorString = ErrorString,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                LevelText = LevelText.Clone(),
                QuestWidth = QuestWidth,
                RowLabelWidth = RowLabelWidth,
                ScaleHeaderText = ScaleHeaderText.Clone(),
            };
        }

        /// <summary>
        /// The non-generic interface forwards to the typed Clone, so both give the same copy.
        /// </summary>
        object System.ICloneable.Clone() {
            return Clone();
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The key names here are the contract with the deserialization constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("ScaleHeaderText", ScaleHeaderText);
            info.AddValue("RowLabelWidth", RowLabelWidth);
            info.AddValue("QuestWidth", QuestWidth);
            info.AddValue("LevelText", LevelText);
            info.AddValue("Header2Text", Header2Text);
            info.AddValue("Header1Text", Header1Text);
            info.AddValue("FooterText", FooterText);
            info.AddValue("ErrorString", ErrorString);
            info.AddValue("CellPadding", CellPadding);
            info.AddValue("AnchorText", AnchorText);
            info.AddValue("Anchors", Anchors);
            info.AddValue("AltColor2", AltColor2);
            info.AddValue("AltColor1", AltColor1);
        }

        #endregion

        /// <summary>
        /// Must stay equal to the case in Load that selects ReadStudyFileCurrentVersion; changing
        /// the layout needs a new number and a reader for the old one.
        /// </summary>
        private const int CurrentVersion = 2;
    }
}
