/*
 * Holds the display and scale settings of a calibration-question template and turns them into a
 * question object of type ACACAL. GetQstObject maps each property to a keyed item and leaves out
 * empty strings and default alignments. Load and Save persist the same properties as a line-based
 * study file whose first line is a format version. The ISerializable members store values under
 * named string keys, Clone copies the settings with fresh FormattedText instances, and StudyVerify
 * checks the script markup embedded in the texts. As an IStudyNode it is a leaf that hands itself
 * to visitors.
 */
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Marked serializable so the formatter accepts the type; the custom ISerializable members
    /// below decide which values are actually stored.
    /// </summary>
    [Serializable()]
    public class CACACalTemplate : IStudyNode, BRASATEC.ZaldeVia.Interfaces.IPersistant, ISerializable, BRASATEC.ZaldeVia.Interfaces.ICloneable<CACACalTemplate>, ICloneable
    {
        private const int CurrentVersion = 3;

        /// <summary>
        /// Sets every string setting to empty so GetQstObject skips those items until a value is
        /// given, and sets both alignments to DEFAULT so their items are skipped too. The scale
        /// maximum becomes 100, and CalAnchorMin keeps the int default 0, which gives a 0 to 100
        /// scale.
        /// </summary>
        public CACACalTemplate()
        {
            this.QuestWidth = "";
            this.LevelBorder = "";
            this.TaskAlign = EAlign.Enum.DEFAULT;
            this.LevelText = new FormattedText();
            this.Layout = EQuestionLayout.Enum.VERTICAL;
            this.InputBoxAlign = EAlign.Enum.DEFAULT;
            this.Header2Text = new FormattedText()
            {
                Text = "How likely would you be to buy this XXXXXXXX?"
            };
            // The [%...%] markers embed script calls inside the text; StudyVerify checks this
            // markup for Header1Text.
            this.Header1Text = new FormattedText()
            {
                Text = "Please type a number between [%ACACalMin()%] and [%ACACalMax()%] where [%ACACalMin()%] means \"Definitely would NOT buy\" and [%ACACalMax()%] means \"Definitely WOULD buy\"<br>"
            };
            this.FooterText = new FormattedText();
            this.ErrorString = "";
            this.TaskWidth = "";
            this.CellPadding = "";
            this.CalAnchorMax = 100;
            this.AltColor2 = "";
            this.AltColor1 = "";
        }

        /// <summary>
        /// Rebuilds the object from the keys written by GetObjectData, so each key name and type
        /// must match the ones used there or the lookup fails.
        /// </summary>
        public CACACalTemplate(SerializationInfo info, StreamingContext context)
        {
            this.QuestWidth = info.GetString("QuestWidth");
            this.LevelBorder = info.GetString("LevelBorder");
            this.TaskAlign = (EAlign.Enum)info.GetValue("TaskAlign", typeof(EAlign.Enum));
            this.LevelText = (FormattedText)info.GetValue("LevelText", typeof(FormattedText));
            this.Layout = (EQuestionLayout.Enum)info.GetValue("Layout", typeof(EQuestionLayout.Enum));
            this.InputBoxAlign = (EAlign.Enum)info.GetValue("InputBoxAlign", typeof(EAlign.Enum));
            this.Header2Text = (FormattedText)info.GetValue("Header2Text", typeof(FormattedText));
            this.Header1Text = (FormattedText)info.GetValue("Header1Text", typeof(FormattedText));
            this.FooterText = (FormattedText)info.GetValue("FooterText", typeof(FormattedText));
            this.ErrorString = info.GetString("ErrorString");
            this.TaskWidth = info.GetString("TaskWidth");
            this.CellPadding = info.GetString("CellPadding");
            this.CalAnchorMax = info.GetInt32("CalAnchorMax");
            this.AltColor2 = info.GetString("AltColor2");
            this.AltColor1 = info.GetString("AltColor1");
        }

        private void ObjectInvariant()
        {
        }

        /// <summary>
        /// Combined with AltColor2 into the single alt_colors item by GetQstObject.
        /// </summary>
        public string AltColor1 { get; set; }

        public string AltColor2 { get; set; }

        /// <summary>
        /// Upper end of the number scale, emitted as the max item; the study file stores it on the
        /// line before CalAnchorMin.
        /// </summary>
        public int CalAnchorMax { get; set; }

        public int CalAnchorMin { get; set; }

        public string CellPadding { get; set; }

        public string TaskWidth { get; set; }

        public string ErrorString { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public EAlign.Enum InputBoxAlign { get; set; }

        /// <summary>
        /// Emitted as its integer value in the layout item and stored as an integer line in the
        /// study file.
        /// </summary>
        public EQuestionLayout.Enum Layout { get; set; }

        public FormattedText LevelText { get; set; }

        public int QstOffset { get; set; }

        public EAlign.Enum TaskAlign { get; set; }

        public string LevelBorder { get; set; }

        public string QuestWidth { get; set; }

        /// <summary>
        /// A sort_attributes item of 1 is emitted only when this is true; version 1 study files do
        /// not carry it.
        /// </summary>
        public bool SortAttributes { get; set; }

        /// <summary>
        /// A leaf node with no child study nodes, so tree walks stop here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Calls the visitor's Visit overload for this type, so the visitor handles the template
        /// without a type check.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Optional items appear only when set, while min, max, num_concepts, max_atts, layout,
        /// alt_colors and the four text blocks are always added.
        /// </summary>
        public BRASATEC.ZaldeVia.Interfaces.IQstItem GetQstObject(SymbolTables oSymbolTables, AcaExercise oAcaExercise)
        {
            QstItemFactory qstItemFactory = new QstItemFactory();
            QstObject qstObject = new QstObject()
            {
                QstType = "ACACAL"
            };
            // An empty string means unset, so quest_width is left out; the cellpadding,
            // task_width, border and errtxt checks below follow the same rule.
            if (QuestWidth != "")
            {
                qstObject.AddItem("quest_width", qstItemFactory.GetNewString(QuestWidth));
            }
            if (CellPadding != "")
            {
                qstObject.AddItem("cellpadding", qstItemFactory.GetNewString(CellPadding));
            }
            if (TaskWidth != "")
            {
                qstObject.AddItem("task_width", qstItemFactory.GetNewString(TaskWidth));
            }
            // Alignments are written as the lowercased name that EAlign.EnumToString returns, and
            // DEFAULT writes nothing at all.
            if (TaskAlign != EAlign.Enum.DEFAULT)
            {
                qstObject.AddItem("task_align", qstItemFactory.GetNewString(EAlign.EnumToString(TaskAlign).ToLower()));
            }
            qstObject.AddItem("min", qstItemFactory.GetNewLong(CalAnchorMin));
            qstObject.AddItem("max", qstItemFactory.GetNewLong(CalAnchorMax));
            if (InputBoxAlign != EAlign.Enum.DEFAULT)
            {
                qstObject.AddItem("input_align", qstItemFactory.GetNewString(EAlign.EnumToString(InputBoxAlign).ToLower()));
            }
            // Counts the exercise's calibration questions, with null passed as the second
            // argument.
            qstObject.AddItem("num_concepts", qstItemFactory.GetNewLong(oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_CALIBRATION, null)));
            qstObject.AddItem("max_atts", qstItemFactory.GetNewLong(oAcaExercise.CalMaxAtts));
            qstObject.AddItem("layout", qstItemFactory.GetNewLong((int)Layout));
            if (SortAttributes)
            {
                qstObject.AddItem("sort_attributes", qstItemFactory.GetNewLong(1));
            }
            if (LevelBorder != "")
            {
                qstObject.AddItem("border", qstItemFactory.GetNewString(LevelBorder));
            }
            if (ErrorString != "")
            {
                // The error text goes through ScriptMethods.ESTEP with the symbol tables before it
                // is stored as an item.
                qstObject.AddItem("errtxt", qstItemFactory.GetNewString(ScriptMethods.ESTEP(ErrorString, oSymbolTables)));
            }
            qstObject.AddItem("alt_colors", qstItemFactory.GetNewAltColors(AltColor1, AltColor2));
            qstObject.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));
            qstObject.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));
            // The level header uses the flag format rather than the text format used for both
            // headers and the footer.
            qstObject.AddItem("level_header", LevelText.GetQstObjectFlagFormat(oSymbolTables));
            qstObject.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));
            return qstObject;
        }

        /// <summary>
        /// Reads the version line first and picks a reader for it. Versions 1 and 2 are converted
        /// only if studyFile.ShouldConvert approves; otherwise StudyConversionCancelException stops
        /// the load before any field is read. Any other version throws an exception that names the
        /// stream's current line.
        /// </summary>
        public void Load(StudyFile studyFile)
        {
            int version = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> readStudyFile;

            bool needsConversion = true;
            switch (version)
            {
                case 3:
                    readStudyFile = new Action<StudyFile>(ReadStudyFileCurrentVersion);
                    needsConversion = false;
                    break;

                case 2:
                    readStudyFile = new Action<StudyFile>(ReadStudyFileVersion2);
                    break;

                case 1:
                    readStudyFile = new Action<StudyFile>(ReadStudyFileVersion1);
                    break;

                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (needsConversion && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFile(studyFile);
        }

        public void Save(StudyFile studyFile)
        {
            // The version written must be 3 to match the case in Load that picks
            // ReadStudyFileCurrentVersion. The order of the writes below is the file format, so
            // any change here needs the same change in that reader and a new version number.
            studyFile.Stream.WriteLine(3);
            studyFile.Stream.WriteLine(this.SortAttributes);
            studyFile.Stream.WriteLine((int)this.InputBoxAlign);
            studyFile.Stream.WriteLine((int)this.Layout);
            studyFile.Stream.WriteLine((int)this.TaskAlign);
            studyFile.Stream.WriteLine(this.CellPadding);
            studyFile.Stream.WriteLine(this.TaskWidth);
            studyFile.Stream.WriteLine(this.LevelBorder);
            studyFile.Stream.WriteLine(this.QuestWidth);
            studyFile.Stream.WriteLine(this.CalAnchorMax);
            studyFile.Stream.WriteLine(this.CalAnchorMin);
            studyFile.Stream.WriteLine(this.AltColor1);
            studyFile.Stream.WriteLine(this.AltColor2);
            // Each FormattedText writes its own lines into the same stream, in the order the
            // readers load them back.
            this.FooterText.Save(studyFile);
            this.Header1Text.Save(studyFile);
            this.Header2Text.Save(studyFile);
            this.LevelText.Save(studyFile);
            studyFile.Stream.WriteLine(this.ErrorString);
        }

        /// <summary>
        /// Mirrors Save line for line after the version line; reading one field out of order shifts
        /// every later value.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            this.SortAttributes = oStudyFile.Stream.ReadLineBoolean();
            this.InputBoxAlign = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
            this.Layout = (EQuestionLayout.Enum)oStudyFile.Stream.ReadLineInt32();
            this.TaskAlign = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
            this.CellPadding = oStudyFile.Stream.ReadLine();
            this.TaskWidth = oStudyFile.Stream.ReadLine();
            this.LevelBorder = oStudyFile.Stream.ReadLine();
            this.QuestWidth = oStudyFile.Stream.ReadLine();
            this.CalAnchorMax = oStudyFile.Stream.ReadLineInt32();
            this.CalAnchorMin = oStudyFile.Stream.ReadLineInt32();
            this.AltColor1 = oStudyFile.Stream.ReadLine();
            this.AltColor2 = oStudyFile.Stream.ReadLine();
            this.FooterText.Load(oStudyFile);
            this.Header1Text.Load(oStudyFile);
            this.Header2Text.Load(oStudyFile);
            this.LevelText.Load(oStudyFile);
            this.ErrorString = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Version 1 keeps only Layout and the four formatted texts. The other lines are read and
        /// dropped to advance the stream, and the remaining properties keep the values the object
        /// already holds.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineInt32();
            this.Layout = (EQuestionLayout.Enum)oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLine();
            this.FooterText.Load(oStudyFile);
            this.Header1Text.Load(oStudyFile);
            this.Header2Text.Load(oStudyFile);
            this.LevelText.Load(oStudyFile);
        }

        /// <summary>
        /// Version 2 is the version 1 layout with a SortAttributes line in front; after that first
        /// line the reads match ReadStudyFileVersion1 one for one.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            this.SortAttributes = oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineBoolean();
            oStudyFile.Stream.ReadLineInt32();
            this.Layout = (EQuestionLayout.Enum)oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLine();
            this.FooterText.Load(oStudyFile);
            this.Header1Text.Load(oStudyFile);
            this.Header2Text.Load(oStudyFile);
            this.LevelText.Load(oStudyFile);
        }

        /// <summary>
        /// Checks script markup in both headers, the footer and the error text, and labels each
        /// result with a prefix. For example, strPrefix "Study - " gives "Study - Calibration
        /// Questions - Header 1 - ". The += changes only the local copy, not the caller's string.
        /// </summary>
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
        {
            strPrefix += "Calibration Questions - ";
            ScriptMethods.VerifyScriptInText(this.Header1Text.Text, oSymbolTables, oResults, strPrefix + "Header 1 - ");
            ScriptMethods.VerifyScriptInText(this.Header2Text.Text, oSymbolTables, oResults, strPrefix + "Header 2 - ");
            ScriptMethods.VerifyScriptInText(this.FooterText.Text, oSymbolTables, oResults, strPrefix + "Footer - ");
            ScriptMethods.VerifyScriptInText(this.ErrorString, oSymbolTables, oResults, strPrefix + "Error Text - ");
        }

        /// <summary>
        /// Copies the settings into a new template. The FormattedText members are cloned, so
        /// editing the copy's texts leaves this one unchanged, while strings are shared because
        /// they cannot change.
        /// </summary>
        public CACACalTemplate Clone()
        {
            return new CACACalTemplate()
            {
                AltColor1 = this.AltColor1,
                AltColor2 = this.AltColor2,
                CalAnchorMax = this.CalAnchorMax,
                CalAnchorMin = this.CalAnchorMin,
                CellPadding = this.CellPadding,
                TaskWidth = this.TaskWidth,
                ErrorString = this.ErrorString,
                FooterText = this.FooterText.Clone(),
                Header1Text = this.Header1Text.Clone(),
                Header2Text = this.Header2Text.Clone(),
                InputBoxAlign = this.InputBoxAlign,
                Layout = this.Layout,
                LevelText = this.LevelText.Clone(),
                TaskAlign = this.TaskAlign,
                LevelBorder = this.LevelBorder,
                QuestWidth = this.QuestWidth,
                SortAttributes = this.SortAttributes
            };
        }

        /// <summary>
        /// This explicit ICloneable member returns the same typed clone, typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Writes values under the key names the serialization constructor reads; renaming a key
        /// here breaks loading of data stored with the old name.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("QuestWidth", this.QuestWidth);
            info.AddValue("LevelBorder", this.LevelBorder);
            info.AddValue("TaskAlign", this.TaskAlign);
            info.AddValue("LevelText", this.LevelText);
            info.AddValue("Layout", this.Layout);
            info.AddValue("InputBoxAlign", this.InputBoxAlign);
            info.AddValue("Header2Text", this.Header2Text);
            info.AddValue("Header1Text", this.Header1Text);
            info.AddValue("FooterText", this.FooterText);
            info.AddValue("ErrorString", this.ErrorString);
            info.AddValue("TaskWidth", this.TaskWidth);
            info.AddValue("CellPadding", this.CellPadding);
            info.AddValue("CalAnchorMax", this.CalAnchorMax);
            info.AddValue("AltColor2", this.AltColor2);
            info.AddValue("AltColor1", this.AltColor1);
        }
    }
}
