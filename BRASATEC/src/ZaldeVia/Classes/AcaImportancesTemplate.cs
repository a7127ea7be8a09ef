using LighthouseStudio.Core.Classes.Scripting;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes {
  /// <summary>
  /// Represents an enumeration of importance questions managed by an ItemManager.
  /// </summary>
  public class AcaImportancesTemplate :
    IStudyNode,
    IPersistProjectData,
    ICloneable<AcaImportancesTemplate> {
    #region Constants

    /// <summary>
    /// This is written first by Save. Load reads version 1 and 2 and rejects any other version.
    /// Raising it needs a new case in Load.
    /// </summary>
    private const int CurrentFileVersion = 2;

    #endregion

    #region Fields

    /// <summary>
    /// Alternateing background colors of the table.
    /// </summary>
    private string altColor1;

    /// <summary>
    /// Alternateing background colors of the table.
    /// </summary>
    private string altColor2;

    /// <summary>
    /// The anchors used to rate this item.
    /// </summary>
    private AnchorList anchors = null;

    /// <summary>
    /// Anchor text that is displayed in the resulting survey along with the proper coloring.
    /// </summary>
    private FormattedText anchorText;

    /// <summary>
    /// Cell padding from one item to the next in pixels.
    /// </summary>
    private string cellPadding;

    /// <summary>
    /// String to display to the respondent when no response has been indicated when required.
    /// </summary>
    private string errorString;

    /// <summary>
    /// Text that is displayed in the final table footer in the resulting survey.
    /// </summary>
    private FormattedText footerText;

    /// <summary>
    /// Header of the exercise itself.
    /// </summary>
    private FormattedText header1Text;

    /// <summary>
    /// Second header of the ACA section.
    /// </summary>
    private FormattedText header2Text;

    /// <summary>
    /// Text of the importance level displayed.
    /// </summary>
    private FormattedText levelText;

    /// <summary>
    /// Width of the row labels.
    /// </summary>
    private string rowLabelWidth;

    /// <summary>
    /// Header of the anchor columns in the final importance question table.
    /// </summary>
    private FormattedText scaleHeaderText;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Constructor that initailizes a new instance of the <see cref="AcaImportancesTemplate"/> class.
    /// </summary>
    public AcaImportancesTemplate() {
      // Add defaults.
      ScaleHeaderText = new FormattedText("");
      RowLabelWidth = "";
      QuestWidth = "";
      // These are the defaults for a new template. The bracketed text is script that the survey
      // engine evaluates, and StudyVerify checks it.
      LevelText = new FormattedText("") { Text = "[%ACABest()%]<br><i>---instead of---</i><br>[%ACAWorst()%]" };
      Header2Text = new FormattedText("");
      Header1Text = new FormattedText("") { Text = "If two XXXXXXXXs were acceptable in <u>all other ways</u>, how important would <u>this difference</u> be to you?" };
      FooterText = new FormattedText("");
      ErrorString = "";
      CellPadding = "";
      AltColor2 = "";
      AltColor1 = "";
      AnchorText = new FormattedText("");
      // The default scale has four ratings with "<hr>" separators between them, which makes seven
      // anchor entries.
      Anchors = new AnchorList {
        {"Not Important", ElementAlignment.DEFAULT},
        {"<hr>", ElementAlignment.DEFAULT},
        {"Somewhat Important", ElementAlignment.DEFAULT},
        {"<hr>", ElementAlignment.DEFAULT},
        {"Very Important", ElementAlignment.DEFAULT},
        {"<hr>", ElementAlignment.DEFAULT},
        {"Extremely Important", ElementAlignment.DEFAULT}
      };
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Alternateing background colors of the table.
    /// </summary>
    public string AltColor1 {
      get { return this.altColor1; }

      set { this.altColor1 = value; }
    }

    /// <summary>
    /// Alternateing background colors of the table.
    /// </summary>
    [JsonProperty]
    public string AltColor2 {
      get { return this.altColor2; }

      set { this.altColor2 = value; }
    }

    /// <summary>
    /// The anchors used to rate this item.
    /// </summary>
    public AnchorList Anchors {
      get { return this.anchors; }

      set { this.anchors = value; }
    }

    /// <summary>
    /// Anchor text that is displayed in the resulting survey along with the proper coloring.
    /// </summary>
    public FormattedText AnchorText {
      get { return this.anchorText; }

      set { this.anchorText = value; }
    }

    /// <summary>
    /// Cell padding from one item to the next in pixels.
    /// </summary>
    [JsonProperty]
    public string CellPadding {
      get { return this.cellPadding; }

      set { this.cellPadding = value; }
    }

    /// <summary>
    /// String to display to the respondent when no response has been indicated when required.
    /// </summary>
    [JsonProperty]
    public string ErrorString {
      get { return this.errorString; }

      set { this.errorString = value; }
    }

    /// <summary>
    /// Text that is displayed in the final table footer in the resulting survey.
    /// </summary>
    public FormattedText FooterText {
      get { return this.footerText; }

      set { this.footerText = value; }
    }

    /// <summary>
    /// Header of the exercise itself.
    /// </summary>
    public FormattedText Header1Text {
      get { return this.header1Text; }

      set { this.header1Text = value; }
    }

    /// <summary>
    /// Second header of the ACA section.
    /// </summary>
    public FormattedText Header2Text {
      get { return this.header2Text; }

      set { this.header2Text = value; }
    }

    /// <summary>
    /// Text of the importance level displayed.
    /// </summary>
    public FormattedText LevelText {
      get { return this.levelText; }

      set { this.levelText = value; }
    }

    /// <summary>
    /// Qst Offset.
    /// </summary>
    [JsonProperty]
    public int QstOffset { get; set; }

    /// <summary>
    /// Width of the table questions in pixels / percent.
    /// </summary>
    [JsonProperty]
    [JsonConverter(typeof(NormalizeDecimalConverter), NormalizeDecimalConverter.PrefixString)]
    public string QuestWidth { get; set; }

    /// <summary>
    /// Width of the row labels.
    /// </summary>
    [JsonProperty]
    [JsonConverter(typeof(NormalizeDecimalConverter), NormalizeDecimalConverter.PrefixString)]
    public string RowLabelWidth {
      get { return this.rowLabelWidth; }

      set { this.rowLabelWidth = value; }
    }

    /// <summary>
    /// Header of the anchor columns in the final importance question table.
    /// </summary>
    public FormattedText ScaleHeaderText {
      get { return this.scaleHeaderText; }

      set { this.scaleHeaderText = value; }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets an enumerator over the children of the node.
    /// </summary>
    /// <returns>
    /// An enumerator over the children of the node.
    /// </returns>
    public IEnumerable<IStudyNode> GetStudyNodeChildren() {
      return Enumerable.Empty<IStudyNode>();
    }

    /// <summary>
    /// Accepts a study node visitor.
    /// </summary>
    /// <param name="visitor">The visitor that will visit properties of this study node before its children. Should not visit children.</param>
    public void AcceptVisitor(IStudyNodeVisitor visitor) {
      visitor.Visit(this);
    }
    /// <summary>
    /// Returns an object Data.SDIF.QstItem that represents this instance in a qst file.
    /// </summary>
    public IQstItem GetQstObject(ICalvaVelManager scriptManager) {
      var oQstItem = new QstItemDictionary("ACAIMP");

      // An empty string means not set, and in that case the key is left out of the export. A null
      // value would still be exported here, because the check compares only against "".
      if (QuestWidth != "") {
        oQstItem.Add("quest_width", new QstString(QuestWidth));
      }

      if (RowLabelWidth != "") {
        oQstItem.Add("label_width", new QstString(RowLabelWidth));
      }

      if (CellPadding != "") {
        oQstItem.Add("cellpadding", new QstString(CellPadding));
      }

      if (ErrorString != "") {
        // The error text may contain embedded script, so it is converted to the engine's form with
        // the authoring symbol table before export.
        oQstItem.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ErrorString, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
      }

      // Both alternating colours are exported as one combined value.
      oQstItem.Add("alt_colors", AltColor1.GetNewAltColors(AltColor2));

      oQstItem.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
      oQstItem.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
      oQstItem.Add("scale_header", ScaleHeaderText.GetQstObjectTextFormat(scriptManager));

      // The anchor texts, their shared formatting and their alignments go together under one
      // "AnchorFormat" item.
      var colAnchors = new QstItemDictionary("AnchorFormat") { { "anchors", Anchors.GetQstObjectText(scriptManager) }, { "formatting", AnchorText.GetQstObjectFormat() }, { "align", Anchors.GetQstObjectAlign() } };

      oQstItem.Add("anchor_header", colAnchors);

      oQstItem.Add("level_header", LevelText.GetQstObjectTextFormat(scriptManager));

      oQstItem.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));

      return oQstItem;
    }

    /// <summary>
    /// Loads the class from a text stream.
    /// </summary>
    /// <param name="reader">The text reader to read from.</param>
    /// <param name="dependencies"><see cref="T:System.Collections.Generic.IDictionary`2"/> to
    /// <see cref="T:System.Object" /> of the dependencies this type requires. Keys represent the
    /// lower case names of the interfaces, or nouns, the dependencies provide. Values represent the
    /// actual dependency.</param>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies) {
      var fileVersion = reader.ReadLineInt32();

      // An older file is converted only when the reader allows it. Otherwise loading stops with a
      // cancellation exception, which is kept apart from a corrupt file.
      if (fileVersion < CurrentFileVersion && !reader.ShouldConvert()) {
        throw new ProjectConversionCanceledException();
      }

      // The lambda is built inside the switch and then run after it, so an unknown version throws
      // before any field changes.
      Action action;
      switch (fileVersion) {
        case 2:
          action = () => {
            // This read order has to match Save exactly, field by field, because the stream has no
            // field names.
            CellPadding = reader.ReadLine();
            QuestWidth = reader.ReadLine();
            RowLabelWidth = reader.ReadLine();

            AltColor1 = reader.ReadLine();
            AltColor2 = reader.ReadLine();

            Anchors.Load(reader, projectConversion, dependencies);
            AnchorText.Load(reader, projectConversion, dependencies);
            FooterText.Load(reader, projectConversion, dependencies);
            Header1Text.Load(reader, projectConversion, dependencies);
            Header2Text.Load(reader, projectConversion, dependencies);
            LevelText.Load(reader, projectConversion, dependencies);
            ScaleHeaderText.Load(reader, projectConversion, dependencies);

            ErrorString = reader.ReadLine();
          };
          break;
        case 1:
          action = () => {
            // Version 1 has six single lines in the same places as the version 2 scalar fields.
            // They are read and discarded, so the constructor defaults stay in place.
            reader.ReadLine();

            reader.ReadLine();
            reader.ReadLine();
            reader.ReadLine();

            reader.ReadLine();
            reader.ReadLine();

            // The object sub-items load into the existing instances. Those instances come from the
            // constructor, which must therefore create them before Load is called.
            Anchors.Load(reader, projectConversion, dependencies);
            AnchorText.Load(reader, projectConversion, dependencies);
            FooterText.Load(reader, projectConversion, dependencies);
            Header1Text.Load(reader, projectConversion, dependencies);
            Header2Text.Load(reader, projectConversion, dependencies);
            LevelText.Load(reader, projectConversion, dependencies);
            ScaleHeaderText.Load(reader, projectConversion, dependencies);
            // Do not read error string.
          };
          break;
        default:
          throw new InvalidFileVersionException(reader.Line);
      }

      action();
    }

    /// <summary>
    /// Saves the class to a text stream.
    /// </summary>
    /// <param name="writer">The text writer to write to.</param>
    /// <param name="dependencies"><see cref="T:System.Collections.Generic.IDictionary`2"/> to
    /// <see cref="T:System.Object" /> of the dependencies this type requires. Keys represent the
    /// lower case names of the interfaces, or nouns, the dependencies provide. Values represent the
    /// actual dependency.</param>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
      // Writing follows version 2 layout. Any change here needs CurrentFileVersion raised and a
      // matching Load case.
      writer.WriteLine(CurrentFileVersion);

      writer.WriteLine(CellPadding);
      writer.WriteLine(QuestWidth);
      writer.WriteLine(RowLabelWidth);

      writer.WriteLine(AltColor1);
      writer.WriteLine(AltColor2);

      Anchors.Save(writer, dependencies);
      AnchorText.Save(writer, dependencies);
      FooterText.Save(writer, dependencies);
      Header1Text.Save(writer, dependencies);
      Header2Text.Save(writer, dependencies);
      LevelText.Save(writer, dependencies);
      ScaleHeaderText.Save(writer, dependencies);

      writer.WriteLine(ErrorString);
    }

    /// <summary>
    /// Verifies that the item can be verified by calvavel.
    /// </summary>
    /// <param name="lighthouseProject">Lighthouse project</param>
    /// <param name="errorQueryResults">List that errors should be added to.</param>
    /// <param name="errorPrefix">Prefix to add to any error messages.</param>
    public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix) {
      // Each error message gets a path such as "<prefix>Importance Questions - Header 1 - " so the
      // user can find the field.
      errorPrefix += "Importance Questions - ";

      errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - ", true));
      errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - ", true));
      errorQueryResults.AddRange(lighthouseProject.VerifyScript(ScaleHeaderText.Text, errorPrefix + "Scale Header - ", true));
      errorQueryResults.AddRange(lighthouseProject.VerifyScript(LevelText.Text, errorPrefix + "Level Text - ", true));
      errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - ", true));
      Anchors.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix + "Anchor Text - ");
      errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, errorPrefix + "Error Text - ", true));
    }

    public AcaImportancesTemplate Clone() {
      // The FormattedText and anchor members are cloned so the copy can be edited without touching
      // this template. QstOffset is not copied.
      return new AcaImportancesTemplate { AltColor1 = AltColor1, AltColor2 = AltColor2, Anchors = Anchors.Clone(), AnchorText = AnchorText.Clone(), CellPadding = CellPadding, ErrorString = ErrorString, FooterText = FooterText.Clone(), Header1Text = Header1Text.Clone(), Header2Text = Header2Text.Clone(), LevelText = LevelText.Clone(), QuestWidth = QuestWidth, RowLabelWidth = RowLabelWidth, ScaleHeaderText = ScaleHeaderText.Clone() };
    }

    object ICloneable.Clone() {
      return Clone();
    }

    #endregion
  }
}
