/*
 * Stores an HTML panel's text, horizontal and vertical alignment and width, and turns them into a
 * script object of type HTMLPanel. GetQstObject converts the embedded script in the text using the
 * given symbol table. It adds each optional entry only when that value differs from the
 * constructor's default. Save writes format version 2. Load also reads version 1 after asking
 * whether to convert, and keeps only the text from that format.
 */
using System;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;


namespace BRASATEC.ZaldeVia.Classes {

    public class Panel : StorableModel<Panel>, IEquatable<Panel>
    {

        #region Serialization

        /// <summary>
        /// Written first by Save; Load accepts this version and version 1.
        /// </summary>
        const int CurrentVersion = 2;

        public IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration) {
            string strText = "";

            var qstBuilder = new QstItemFactory();
            var qstPanel = new QstObject { QstType = "HTMLPanel" };
            strText += Text;
            // Text that is empty or only whitespace adds no text entry at all.
            if (Text.Trim() != "")
            {
                qstPanel.AddItem("text", qstBuilder.GetNewString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(strText, symbolTable, configuration)));
            }
            // The cast maps by numeric value, so each EAlign value becomes the ElementAlignment
            // with the same number.
            if (HAlignment != EAlign.Enum.DEFAULT) {
                FormattedText formattedText = new FormattedText { Alignment = (ElementAlignment)HAlignment };
                qstPanel.AddItem("formatting", formattedText.GetQstObjectFormat());
            }
            if (VAlignment != EAlign.Enum.DEFAULT) {
                // Vertical alignment is written as the lower-case name of the enum value.
                qstPanel.AddItem("valign", qstBuilder.GetNewString(EAlign.EnumToString(VAlignment).ToLower()));
            }
            if (Width != "")
            {
                qstPanel.AddItem("width", qstBuilder.GetNewString(Width));
            }

            return qstPanel;
        }

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] args)
        {

            int lVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile> readStudyFile;
            var convert = true;
            // Unknown versions throw. Version 1 needs the user's consent through ShouldConvert,
            // and a refusal throws StudyConversionCancelException before any field is read.
            switch (lVersion)
            {
                case 1:
                    readStudyFile = ReadStudyFileVersion1;
                    break;
                case 2:
                    readStudyFile = ReadStudyFileCurrentVersion;
                    convert = false;
                    break;
                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }
            if (convert && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            // The chosen reader runs only after the conversion check has passed.
            readStudyFile(studyFile);

        }

        public override void Save(StudyFile studyFile, params object[] args) {

            // The field order here must match ReadStudyFileCurrentVersion. The text is written as
            // a block because it may span several lines.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine((int)HAlignment);
            studyFile.Stream.WriteLine((int)VAlignment);
            studyFile.Stream.WriteLine(Width);
            studyFile.Stream.WriteTextBlock(Text);

        }

        void ReadStudyFileCurrentVersion(StudyFile oStudyFile) {

            HAlignment = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
            VAlignment = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
            Width = oStudyFile.Stream.ReadLine();
            Text = oStudyFile.Stream.ReadTextBlock();

        }

        void ReadStudyFileVersion1(StudyFile oStudyFile) {

            // Reads and discards the two integer lines and one text line of this format. Alignment
            // and width keep whatever values the object already had; only the text is taken.
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLineInt32();
            oStudyFile.Stream.ReadLine();
            Text = oStudyFile.Stream.ReadTextBlock();

        }

        #endregion Serialization

        public void StudyVerify(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, string strErrorPrefix)
        {
            // Checks the embedded script in Text against the symbol table and adds any problems to
            // oResults under the given prefix.
            ScriptMethods.VerifyScriptInText(Text, symbolTable, configuration, oResults, strErrorPrefix);
        }


        #region Properties

        public EAlign.Enum HAlignment { get; set; }

        public string Text { get; set; }

        public EAlign.Enum VAlignment { get; set; }

        public string Width { get; set; }

        #endregion Properties

        #region Interface Implementation

        public override Panel Clone() {
            return new Panel() {
                HAlignment = HAlignment,
                VAlignment = VAlignment,
                Text = Text,
                Width = Width
            };
        }

        public bool Equals(Panel oPanel) {

            // Returns false for null. Strings compare by value, so two panels with the same four
            // values are equal.
            return oPanel != null
                && oPanel.HAlignment == HAlignment
                && oPanel.VAlignment == VAlignment
                && oPanel.Text == Text
                && oPanel.Width == Width;

        }

        #endregion Interface Implementation

        #region C'tors

        #region Default C'tor

        public Panel() {

            // Empty width and text and DEFAULT alignments are exactly the values that GetQstObject
            // leaves out of its output.
            Width = "";
            HAlignment = EAlign.Enum.DEFAULT;
            VAlignment = EAlign.Enum.DEFAULT;
            Text = "";

        }

        #endregion Default C'tor

        #endregion C'tors

    }

}
