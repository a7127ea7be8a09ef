/*
 * Holds the survey-wide page, navigation, input-graphic, tracking and security settings of a
 * study, and turns them into a keyed settings dictionary that the survey output is built from.
 * GetQstObject reads the current property values, runs author-entered text through the project's
 * script conversion, and adds only the keys whose settings are switched on or non-empty.
 * StudyVerify walks the same branches to report script errors and non-integer sizes. Load and Save
 * keep the values in a line-oriented stream whose field order is fixed per file version. Load
 * reads several older layouts, discarding obsolete fields and adding conversion notes. The
 * print-tree methods build and then consume check nodes in one fixed order that both sides must
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.LighthouseStudio.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using TextStreamReader = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.TextStreamReader;
using TextStreamWriter = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.TextStreamWriter;


namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implements typed and untyped cloning, stream persistence, survey printing, study-tree
    /// visiting and preview preparation. Most state is plain auto-properties. The FormattedText,
    /// PrintSettings, ProgressBarSettings and ErrorMessageManager members are objects that Load
    /// fills in place, so the constructor must create them before Load runs.
    /// </summary>
    public class FormatSettings : ICloneable<FormatSettings>, ICloneable, IPersistProjectData, IPrintSurvey, IStudyNode, ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Stored with a single WriteLine/ReadLine pair rather than a text block, so a multi-line
        /// value would not read back intact. It is emitted as logo_graphic only when it is not
        /// blank or whitespace, after script conversion.
        /// </summary>
        public string Logo { get; set; } = string.Empty;

        /// <summary>
        /// Conversion note added for file versions 1 through 6 when the boolean read right after
        /// the skipped one is false.
        /// </summary>
        private const string ConversionOldJavaScript = "'Use JavaScript 1.2' was unchecked in this study and is no longer available. See new setting 'Require respondents to have JavaScript-enabled browsers'.";
        /// <summary>
        /// Conversion note added unconditionally at the end of every version 1 through 6 load,
        /// whatever the stored flags were.
        /// </summary>
        private const string ConversionNewJavaScript = "Lighthouse Studio now includes a setting that permits you to require that respondents have JavaScript-enabled browsers. This study now requires JavaScript and the setting has been checked for you. To change this setting, go to Compose | Survey Settings... | Advanced | Additional Settings | 'Require respondents to have JavaScript-enabled browsers'.";

        /// <summary>
        /// Added by ReadStyleSettings, so every file of version 9 or lower gets this note once.
        /// </summary>
        private const string Version980CustomStyle = "Lighthouse Studio has a new way of configuring survey styles. The previous style is still being used. There may be some changes to the look of your survey.";

        /// <summary>
        /// Save always writes this number first, and Load reads a file of this version with no
        /// conversion prompt. Raising it means changing Save and adding a matching case to Load,
        /// keeping the old case for files already written.
        /// </summary>
        private const int CurrentFileVersion = 11;

        #region Constructors

        /// <summary>
        /// Sets the defaults a new study starts with and that older file versions keep for any
        /// field they lack. The background and alternate colors and RemoveMetaTags are not set
        /// here, so they start as null and false. Every FormattedText and PrintSettings is created
        /// here because Load calls Load on these existing instances instead of replacing them.
        /// </summary>
        public FormatSettings()
        {
            // With the default SurveyStyle this color is sent as primary_color. Files of version 9
            // and below never read it, so they keep this value.
            this.SurveyColor = ColorConstants.ColorPickerBlue3;
            this.FontFace = "";
            this.FontFormat = new FormattedText("");
            this.PageAlign = ElementAlignment.DEFAULT;
            this.QuestAlign = ElementAlignment.DEFAULT;
            this.PageWidth = "";
            this.PageBorder = "";
            this.QuestWidth = "";
            this.QuestIndentWidth = "";
            this.SpaceBetweenQuestions = "";
            this.QuestHeader1 = new FormattedText("");
            this.QuestHeader2 = new FormattedText("");
            this.QuestFooter = new FormattedText("");
            this.QuestQuestion = new FormattedText("");
            this.NavButtonStyle = SurveySubmitButtonStyle.Buttons;
            // Back text and graphic are both on by default, so a new study gets previous_button
            // whichever navigation style is chosen.
            this.UsePreviousButtonText = true;
            this.PreviousButtonText = "Back";
            this.SubmitButtonText = "Next";
            this.PreviousButtonGraphic = "";
            this.UsePreviousButtonGraphic = true;
            this.SubmitButtonGraphic = "";
            this.NavGraphicHeight = "";
            this.NavGraphicWidth = "";
            this.SubmitAlign = ElementAlignment.DEFAULT;
            this.UseGraphicalSelect = true;
            this.GraphicalCheckbox = "";
            this.GraphicalCheckboxChecked = "";
            this.GraphicalRadioButton = "";
            this.GraphicalRadioButtonSelected = "";
            this.GraphicalSelectHeight = "";
            this.GraphicalSelectWidth = "";
            this.UseSelectionHighlight = true;
            this.SelectionHighlightColor = "";
            this.PageHeader = new FormattedText("");
            this.PageFooter = new FormattedText("");
            this.HtmlHead = "";
            this.AllowCommaAsDecimal = false;
            // True means no allow_unsupported_browsers key is emitted. Version 7 and 8 files
            // discard their stored value and keep this default.
            this.RequireModernBrowsers = true;
            this.UseCustomHtmlDocType = false;
            this.BrowserTitle = "";
            this.CustomDocType = "";

            this.ProgressBarSettings = new ProgressBarSettings();

            this.DisableBrowserBackButton = false;
            this.ErrMsgManager = new ErrorMessageManager();
            this.GlobalInfoPS = new PrintSettings();
            this.NextButtonAndFontPS = new PrintSettings();
            this.PageHeaderPS = new PrintSettings();
            this.PageFooterPS = new PrintSettings();
            this.GlobalHeadTagPS = new PrintSettings();
            // Tracking defaults: user agent and time per page on, IP address off. Older file
            // versions without these fields keep them.
            this.SaveUserAgent = true;
            this.SaveIpAddress = false;
            this.SaveTimePerPage = true;
            this.DisableTextEditorHighlighting = false;
            this.DisableTextEditorPrompting = false;
            this.DisableTextEditorPromptingKeepBRASATEC = false;
            // The Windows-style id of the machine creating the settings. GetQstObject converts it
            // with DateTimeHelpers.TimeZoneIdToIana before output. Versions 7 and below have no
            // time zone field, so they keep this local id.
            this.TimeZoneId = TimeZoneInfo.Local.Id;
            // DefaultStyle makes GetQstObject emit style1 and primary_color. Older files replace
            // it through ReadStyleSettings.
            this.SurveyStyle = SurveyStyle.DefaultStyle;
            this.CustomStyle = string.Empty;
            // Starts empty rather than null. GetQstObject still treats a null dictionary as all
            // defaults through its null-conditional reads.
            this.SecuritySettings = new Dictionary<string, string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Nullable, so an unset color is carried through GetNewColor as null. It is output only
        /// when SurveyStyle is DefaultStyle.
        /// </summary>
        public Color? SurveyColor { get; set; }

        /// <summary>
        /// Paired with AltColor2 into one alt_colors item by GetNewAltColors, which is always added
        /// even when both are null.
        /// </summary>
        public Color? AltColor1 { get; set; }

        public Color? AltColor2 { get; set; }

        /// <summary>
        /// Path or script text for the unselected checkbox image. Like the next three, it is only
        /// emitted or verified when UseGraphicalSelect is true, and an exact empty string is left
        /// out.
        /// </summary>
        public string GraphicalCheckbox { get; set; }

        public string GraphicalCheckboxChecked { get; set; }

        public string GraphicalRadioButton { get; set; }

        public string GraphicalRadioButtonSelected { get; set; }

        /// <summary>
        /// Kept as text. StudyVerify requires a whole number when it is not blank, and GetQstObject
        /// passes the string through unchanged.
        /// </summary>
        public string GraphicalSelectHeight { get; set; }

        public string GraphicalSelectWidth { get; set; }

        /// <summary>
        /// Buttons selects the text branch in GetQstObject, StudyVerify and PrintToFile. Any other
        /// value takes the graphic branch. Version 1 files force Buttons because they store no
        /// style.
        /// </summary>
        public SurveySubmitButtonStyle NavButtonStyle { get; set; }

        /// <summary>
        /// Raw text size for graphical navigation buttons, emitted as graphical_submit_height only
        /// in the graphic branch and checked to be an integer there.
        /// </summary>
        public string NavGraphicHeight { get; set; }

        public string NavGraphicWidth { get; set; }

        /// <summary>
        /// Null means no color. GetQstObject still adds page_bgcolor, because GetNewColor receives
        /// the nullable value.
        /// </summary>
        public Color? PageBackgroundColor { get; set; }

        public Color? QuestBackgroundColor { get; set; }

        public Color? ScreenBackgroundColor { get; set; }

        /// <summary>
        /// When true, GetQstObject adds no_back = 1. Every file version reads this flag.
        /// </summary>
        public bool DisableBrowserBackButton { get; set; }

        /// <summary>
        /// These three editor flags are copied by Clone but are not written by Save or read by
        /// Load.
        /// </summary>
        public bool DisableTextEditorHighlighting { get; set; }

        public bool DisableTextEditorPrompting { get; set; }

        public bool DisableTextEditorPromptingKeepBRASATEC { get; set; }

        /// <summary>
        /// Tested with Trim, so whitespace alone emits no font key, while StudyVerify still checks
        /// it as script.
        /// </summary>
        public string FontFace { get; set; }

        /// <summary>
        /// Emitted as text_formatting through GetQstObjectPostFormat. Loaded in place for versions
        /// 5 and up. Older files leave the constructor's empty instance.
        /// </summary>
        public FormattedText FontFormat { get; set; }

        /// <summary>
        /// DEFAULT emits nothing. Other values emit their description in lower case, as page_align.
        /// </summary>
        public ElementAlignment PageAlign { get; set; }

        /// <summary>
        /// Whole-number text once verified, sent raw as page_border when not exactly empty.
        /// </summary>
        public string PageBorder { get; set; }

        public string PageWidth { get; set; }

        public ElementAlignment QuestAlign { get; set; }

        /// <summary>
        /// The four question-level format items are always emitted through GetQstObjectPostFormat.
        /// Files of version 4 and below do not contain them.
        /// </summary>
        public FormattedText QuestHeader1 { get; set; }

        public FormattedText QuestHeader2 { get; set; }

        public FormattedText QuestFooter { get; set; }

        public FormattedText QuestQuestion { get; set; }

        /// <summary>
        /// Emitted as indent_width. StudyVerify checks it as an integer when it is not blank.
        /// </summary>
        public string QuestIndentWidth { get; set; }

        public string QuestWidth { get; set; }

        /// <summary>
        /// Sent raw as quest_spacing when not exactly empty. StudyVerify does not parse it.
        /// </summary>
        public string SpaceBetweenQuestions { get; set; }

        /// <summary>
        /// Script text or path for the Back graphic, used only in the graphic branch when
        /// UsePreviousButtonGraphic is true.
        /// </summary>
        public string PreviousButtonGraphic { get; set; }

        public string PreviousButtonText { get; set; }

        /// <summary>
        /// Versions 2 to 4 stored HTML here, and ResetSubmitButtonGraphic clears it on load, so
        /// only a path remains in current files.
        /// </summary>
        public string SubmitButtonGraphic { get; set; }

        /// <summary>
        /// Next button text, emitted as next_text after script conversion in the Buttons branch.
        /// Versions 1 to 4 read it as a single line, newer versions as a text block.
        /// </summary>
        public string SubmitButtonText { get; set; }

        /// <summary>
        /// Same DEFAULT rule as PageAlign. It is output as submit_align.
        /// </summary>
        public ElementAlignment SubmitAlign { get; set; }

        /// <summary>
        /// Page header and footer go through GetQstObjectTextFormat with the project's
        /// CalvaVelManager, unlike the question items, which use GetQstObjectPostFormat.
        /// </summary>
        public FormattedText PageHeader { get; set; }

        public FormattedText PageFooter { get; set; }

        /// <summary>
        /// Custom content for the HTML head, emitted as global_head_tag when not blank. After every
        /// load it is scanned by HtmlHeadCheck.
        /// </summary>
        public string HtmlHead { get; set; }

        /// <summary>
        /// When true, GetQstObject adds decimal = 1.
        /// </summary>
        public bool AllowCommaAsDecimal { get; set; }

        /// <summary>
        /// Output in inverted form: false adds allow_unsupported_browsers = 1.
        /// </summary>
        public bool RequireModernBrowsers { get; set; }

        /// <summary>
        /// When true, CustomDocType is emitted as is, without script conversion, but StudyVerify
        /// still verifies it as script.
        /// </summary>
        public bool UseCustomHtmlDocType { get; set; }

        public string CustomDocType { get; set; }

        public bool RemoveMetaTags { get; set; }

        /// <summary>
        /// Script text for the browser title, emitted as title when not exactly empty and always
        /// verified.
        /// </summary>
        public string BrowserTitle { get; set; }

        /// <summary>
        /// Produces its own progress_bar item and verifies itself with the "Survey Settings - "
        /// prefix passed in by StudyVerify.
        /// </summary>
        public ProgressBarSettings ProgressBarSettings { get; set; }

        /// <summary>
        /// Raw color text, emitted as highlight_color only when UseSelectionHighlight is true and
        /// the text is non-empty.
        /// </summary>
        public string SelectionHighlightColor { get; set; }

        /// <summary>
        /// The only study-tree child of this object. It also supplies its own print nodes, print
        /// output, verification and preview preparation.
        /// </summary>
        public ErrorMessageManager ErrMsgManager { get; set; }

        /// <summary>
        /// Gates the whole print section: unless it is checked or printing is forced, PrintToFile
        /// writes nothing, the error messages included. Its node is the root returned by
        /// GetTreeViewNodes.
        /// </summary>
        public PrintSettings GlobalInfoPS { get; set; }

        /// <summary>
        /// The four PrintSettings below each own one child node of the print tree, in the order
        /// declared here, and gate one section of PrintToFile.
        /// </summary>
        public PrintSettings NextButtonAndFontPS { get; set; }

        public PrintSettings PageHeaderPS { get; set; }

        public PrintSettings PageFooterPS { get; set; }

        public PrintSettings GlobalHeadTagPS { get; set; }

        /// <summary>
        /// The three tracking flags each add an integer key set to 1 when true, and are left out
        /// when false.
        /// </summary>
        public bool SaveUserAgent { get; set; }

        public bool SaveIpAddress { get; set; }

        public bool SaveTimePerPage { get; set; }

        /// <summary>
        /// Written and read as a single line for versions 8 and up. GetQstObject always emits it,
        /// converted to an IANA name.
        /// </summary>
        public string TimeZoneId { get; set; }

        /// <summary>
        /// Turns on graphical_select and the checkbox and radio image and size keys, together with
        /// their verification.
        /// </summary>
        public bool UseGraphicalSelect { get; set; }

        public bool UsePreviousButtonGraphic { get; set; }

        public bool UsePreviousButtonText { get; set; }

        public bool UseSelectionHighlight { get; set; }

        /// <summary>
        /// DefaultStyle emits style1 and primary_color. CustomStyle emits custom_style. NoStyle,
        /// which ReadStyleSettings sets for old files without a style, emits neither.
        /// </summary>
        public SurveyStyle SurveyStyle { get; set; }

        /// <summary>
        /// Free text sent as custom_style only under CustomStyle. ReadStyleSettings fills it from
        /// the old style line.
        /// </summary>
        public string CustomStyle { get; set; }
        /// <summary>
        /// String pairs read by key. UseHeadersInLocalhost and UseCSRFToken are looked up by name,
        /// and the whole dictionary goes to SecuritySettingsProcessor.GetHeaders. It may be null,
        /// and every read guards against that.
        /// </summary>
        public IDictionary<string, string> SecuritySettings { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the settings dictionary in a fixed sequence. Most keys are added only when their
        /// feature is on or their text is non-empty. Author text that may hold script goes through
        /// ScriptMethods.EmbeddedScriptToEmbeddedPerl with the project's authoring symbol table and
        /// configuration, while sizes and colors pass through raw. isLicensed controls a temporary
        /// footer append, isPreview sets the default for localhost security headers, and the other
        /// two flags add their own keys.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject, bool isLicensed, bool isPreview, bool hasBanditMaxDiff, bool hasLoginQuestion)
        {
            // Keeps the author's own footer text while the demo notice is appended, so it can be
            // put back after the footer item is built.
            string strTempSave = "";

            QstItemDictionary oDict = new QstItemDictionary("HTMLSettings", true);
            // Only DefaultStyle sends a named style and primary color. A custom style is sent near
            // the end, and NoStyle sends neither.
            if (this.SurveyStyle == SurveyStyle.DefaultStyle)
            {
                oDict.Add("style", new QstString("style1"));
                oDict.Add("primary_color", this.SurveyColor.GetNewColor());
            }

            // IsNullOrWhiteSpace is used here, so a logo of only spaces is left out. Most later
            // checks compare with "" and only drop exactly empty text.
            if (!String.IsNullOrWhiteSpace(this.Logo))
            {
                oDict.Add("logo_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.Logo, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // Added unconditionally. For example, a TimeZoneId such as "Eastern Standard Time" is
            // handed to TimeZoneIdToIana and the converted name is stored.
            oDict.Add("time_zone", new QstString(DateTimeHelpers.TimeZoneIdToIana(TimeZoneId)));
            // A flag key is written as integer 1 when on and left out when off. Only
            // use_csrf_token further down also writes 0.
            if (this.SaveTimePerPage)
            {
                oDict.Add("time_per_page", new QstInteger(1));
            }

            // Only one set of navigation keys is produced: text keys for Buttons, graphic keys and
            // sizes for any other style. The unused set stays in memory and in the saved file.
            if (this.NavButtonStyle == SurveySubmitButtonStyle.Buttons)
            {
                // Only an exactly empty string is skipped. Text made only of spaces is still
                // converted and emitted.
                if (this.SubmitButtonText != "")
                {
                    oDict.Add("next_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.SubmitButtonText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                // previous_button marks that a Back control is shown. The text branch and the
                // graphic branch both use this key, each under its own Use flag.
                if (this.UsePreviousButtonText == true)
                {
                    oDict.Add("previous_button", new QstInteger(1));
                    if (this.PreviousButtonText != "")
                    {
                        oDict.Add("previous_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.PreviousButtonText, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                }
            }
            else
            {
                // graphical_submit is set even when no graphic path is given. In that case
                // next_graphic is simply absent.
                oDict.Add("graphical_submit", new QstInteger(1));
                if (this.SubmitButtonGraphic != "")
                {
                    oDict.Add("next_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.SubmitButtonGraphic, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (this.UsePreviousButtonGraphic == true)
                {
                    oDict.Add("previous_button", new QstInteger(1));
                    if (this.PreviousButtonGraphic != "")
                    {
                        oDict.Add("previous_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.PreviousButtonGraphic, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    }
                }
                // Width and height are copied as typed with no script conversion. StudyVerify is
                // what requires them to be integers.
                if (this.NavGraphicWidth != "")
                {
                    oDict.Add("graphical_submit_width", new QstString(this.NavGraphicWidth));
                }
                if (this.NavGraphicHeight != "")
                {
                    oDict.Add("graphical_submit_height", new QstString(this.NavGraphicHeight));
                }
            }

            // graphical_select is added once. Each of the four images and two sizes follows only
            // if its own text is non-empty.
            if (this.UseGraphicalSelect == true)
            {
                oDict.Add("graphical_select", new QstInteger(1));
                if (this.GraphicalCheckbox != "")
                {
                    oDict.Add("checkbox_unselected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.GraphicalCheckbox, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (this.GraphicalCheckboxChecked != "")
                {
                    oDict.Add("checkbox_selected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.GraphicalCheckboxChecked, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (this.GraphicalRadioButton != "")
                {
                    oDict.Add("radio_unselected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.GraphicalRadioButton, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (this.GraphicalRadioButtonSelected != "")
                {
                    oDict.Add("radio_selected_graphic", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.GraphicalRadioButtonSelected, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                }
                if (this.GraphicalSelectWidth != "")
                {
                    oDict.Add("graphical_select_width", new QstString(this.GraphicalSelectWidth));
                }
                if (this.GraphicalSelectHeight != "")
                {
                    oDict.Add("graphical_select_height", new QstString(this.GraphicalSelectHeight));
                }
            }

            // The highlight color key depends on both this flag and a non-empty color string.
            if (this.UseSelectionHighlight == true)
            {
                oDict.Add("highlight_select", new QstInteger(1));
                if (this.SelectionHighlightColor != "")
                {
                    oDict.Add("highlight_color", new QstString(this.SelectionHighlightColor));
                }
            }
            // Added unconditionally. Both nullable colors go to GetNewAltColors together, even
            // when neither is set.
            oDict.Add("alt_colors", QstItemExtensions.GetNewAltColors(this.AltColor1, this.AltColor2));
            // ElementAlignment.DEFAULT is left out. Other values use their description text in
            // lower case, so a value whose description is "Center" becomes "center".
            if (this.SubmitAlign != ElementAlignment.DEFAULT)
            {
                oDict.Add("submit_align", new QstString(this.SubmitAlign.ToDescription().ToLower()));
            }
            // Added whether or not a color is set, since GetNewColor takes the nullable value
            // itself.
            oDict.Add("page_bgcolor", this.PageBackgroundColor.GetNewColor());

            if (this.PageWidth != "")
            {
                oDict.Add("page_width", new QstString(this.PageWidth));
            }
            if (this.PageBorder != "")
            {
                oDict.Add("page_border", new QstString(this.PageBorder));
            }
            if (this.PageAlign != ElementAlignment.DEFAULT)
            {
                oDict.Add("page_align", new QstString(this.PageAlign.ToDescription().ToLower()));
            }
            // Like page_bgcolor, always present, possibly carrying a null color.
            oDict.Add("screen_bgcolor", this.ScreenBackgroundColor.GetNewColor());

            if (DisableBrowserBackButton == true)
            {
                oDict.Add("no_back", new QstInteger(1));
            }

            if (this.AllowCommaAsDecimal == true)
            {
                oDict.Add("decimal", new QstInteger(1));
            }

            // Inverted flag: with RequireModernBrowsers false the output allows unsupported
            // browsers.
            if (!this.RequireModernBrowsers)
            {
                oDict.Add("allow_unsupported_browsers", new QstInteger(1));
            }

            if (this.SaveUserAgent)
            {
                oDict.Add("user_agent", new QstInteger(1));
            }
            if (this.SaveIpAddress)
            {
                oDict.Add("ip_address", new QstInteger(1));
            }

            // The custom doc type is sent verbatim, without the script conversion used for titles
            // and graphics.
            if (this.UseCustomHtmlDocType == true)
            {
                oDict.Add("custom_doc_type", new QstString(this.CustomDocType));
            }

            if (this.RemoveMetaTags == true)
            {
                oDict.Add("remove_meta_tags", new QstInteger(1));
            }

            // The four question-level items are always added, using post-format conversion without
            // the project's CalvaVelManager.
            oDict.Add("quest_header1", this.QuestHeader1.GetQstObjectPostFormat());
            oDict.Add("quest_header2", this.QuestHeader2.GetQstObjectPostFormat());
            oDict.Add("quest_question", this.QuestQuestion.GetQstObjectPostFormat());
            oDict.Add("quest_footer", this.QuestFooter.GetQstObjectPostFormat());
            if (this.QuestIndentWidth != "")
            {
                oDict.Add("indent_width", new QstString(this.QuestIndentWidth));
            }
            if (this.QuestWidth != "")
            {
                oDict.Add("quest_width", new QstString(this.QuestWidth));
            }
            if (this.QuestAlign != ElementAlignment.DEFAULT)
            {
                oDict.Add("quest_align", new QstString(this.QuestAlign.ToDescription().ToLower()));
            }
            oDict.Add("quest_bgcolor", this.QuestBackgroundColor.GetNewColor());

            // Trim makes a whitespace-only font count as empty here.
            if (this.FontFace.Trim() != "")
            {
                oDict.Add("font", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.FontFace, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            oDict.Add("text_formatting", this.FontFormat.GetQstObjectPostFormat());

            if (this.SpaceBetweenQuestions != "")
            {
                oDict.Add("quest_spacing", new QstString(this.SpaceBetweenQuestions));
            }
            // Whitespace-only head content is dropped, like the logo, and unlike the title just
            // below.
            if (!string.IsNullOrWhiteSpace(this.HtmlHead))
            {
                oDict.Add("global_head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }
            if (this.BrowserTitle != "")
            {
                oDict.Add("title", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.BrowserTitle, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            // The header and footer use text-format conversion with the project's CalvaVelManager,
            // and are always added.
            oDict.Add("header", this.PageHeader.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            // For an unlicensed build a fixed block of HTML demo notice is appended to the live
            // PageFooter text, the footer item is built from it, and the text is then restored.
            // For example, a footer of "Thanks" is built as "Thanks" followed by the notice and
            // then set back to "Thanks". The append and the restore must enclose the footer Add,
            // or the notice would be lost or left in the study.
            if (isLicensed == false)
            {
                strTempSave = this.PageFooter.Text;
                this.PageFooter.Text = strTempSave + "<div style=\"background-color:#ffffff; text-align:center; font-family:arial; font-size: 12px; color: #000000; padding:5px; margin-top:30px\">This questionnaire was created with a demo version of Northwind Research's Lighthouse Studio program.  This demo version may not be used for commercial purposes. &nbsp;&nbsp;<a href = \"http://www.surveyvendor.example\" style=\"color:#0000ff;\">www.surveyvendor.example</a></div>";
            }

            // Built from PageFooter.Text as it stands at this point, which includes the demo
            // notice when unlicensed.
            oDict.Add("footer", this.PageFooter.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            if (isLicensed == false)
            {
                this.PageFooter.Text = strTempSave;
            }

            // The progress bar builds its own item from the project and is always added.
            oDict.Add("progress_bar", this.ProgressBarSettings.GetQstObject(lighthouseProject));

            if (SurveyStyle == SurveyStyle.CustomStyle)
            {
                oDict.Add("custom_style", new QstString(CustomStyle));
            }

            // Set only when the caller reports a bandit MaxDiff exercise in the study.
            if (hasBanditMaxDiff)
            {
                oDict.Add("bandit_maxdiff", new QstInteger(1));
            }

            // The default is !isPreview: a published survey uses security headers on localhost
            // unless the setting says otherwise, and a preview does not. When SecuritySettings is
            // null, ?? supplies that default directly. Otherwise GetValueAsType gets it as its
            // second argument.
            if (SecuritySettings?.GetValueAsType("UseHeadersInLocalhost", !isPreview) ?? !isPreview)
            {
                oDict.Add("use_security_headers_in_localhost", new QstInteger(1));
            }

            // Header text is derived from the whole settings dictionary and added only when it is
            // non-blank.
            var headerList = SecuritySettingsProcessor.GetHeaders(SecuritySettings);
            if(!string.IsNullOrWhiteSpace(headerList))
            {
                oDict.Add("security_headers", new QstString(headerList));
            }

            // A missing dictionary or missing key means true. Unlike the other flags, this key is
            // always written, as 1 or 0, so a false setting reaches the output explicitly.
            bool useCsrfToken = SecuritySettings?.GetValueAsType("UseCSRFToken", true) ?? true;
            oDict.Add("use_csrf_token", useCsrfToken ? new QstInteger(1) : new QstInteger(0));

            // A login page is requested when the study has any link variable, any respondent
            // identifier, or a login question reported by the caller. If all three are absent, the
            // key is left out.
            var anyLinkVariable = lighthouseProject.SurveyAccessManager.LinkVariables.Any();
            var anyRespondentIdentifier = lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any();
            if (anyLinkVariable || anyRespondentIdentifier || hasLoginQuestion)
            {
                oDict.Add("use_login_page", new QstInteger(1));
            }

            return oDict;
        }

        /// <summary>
        /// Appends problems to errorQueryResults and does not stop at the first one. Script fields
        /// are passed to the project's VerifyScript with a "Survey Settings - ..." prefix naming
        /// the field. Size fields must parse as int when they are not blank. It follows the same
        /// branches as GetQstObject, so only the navigation style and graphics actually in use are
        /// checked. The progress bar and error messages verify themselves last.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
            // Receives the parsed value of each int.TryParse, which is only used as a yes or no.
            int iDummy;

            // Title and font are verified as script whatever their content, empty included,
            // because VerifyScript is called without a blank check.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.BrowserTitle, "Survey Settings - Browser Title - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.FontFace, "Survey Settings - Font - "));

            // Only the branch matching NavButtonStyle is checked, so errors in unused button text
            // or graphics are not reported.
            if (this.NavButtonStyle == SurveySubmitButtonStyle.Buttons)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.SubmitButtonText, "Survey Settings - Submit Button Text - "));
                if (this.UsePreviousButtonText)
                {
                    errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.PreviousButtonText, "Survey Settings - Previous Button Text - "));
                }
            }
            else
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.SubmitButtonGraphic, "Survey Settings - Submit Button Graphic - "));
                if (this.UsePreviousButtonGraphic)
                {
                    errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.PreviousButtonGraphic, "Survey Settings - Previous Button Graphic - "));
                }
                // Blank means unset and is accepted. For example, "120" parses, "120px" adds an
                // Error, and "  " is skipped by IsNullOrWhiteSpace before parsing.
                if (!string.IsNullOrWhiteSpace(this.NavGraphicWidth) && !int.TryParse(this.NavGraphicWidth, out iDummy))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - The graphic navigation button width must be an integer."));
                }
                if (!string.IsNullOrWhiteSpace(this.NavGraphicHeight) && !int.TryParse(this.NavGraphicHeight, out iDummy))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - The graphic navigation button height must be an integer."));
                }
            }

            // All four image fields are verified as script even when empty, while the two sizes
            // are only checked when not blank.
            if (this.UseGraphicalSelect)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.GraphicalRadioButton, "Survey Settings - Graphical Radio Button - "));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.GraphicalRadioButtonSelected, "Survey Settings - Graphical Radio Button Selected - "));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.GraphicalCheckbox, "Survey Settings - Graphical Checkbox - "));
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.GraphicalCheckboxChecked, "Survey Settings - Graphical Checkbox Checked - "));

                if (!string.IsNullOrWhiteSpace(this.GraphicalSelectWidth) && !int.TryParse(this.GraphicalSelectWidth, out iDummy))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - The graphic input button width must be an integer."));
                }
                if (!string.IsNullOrWhiteSpace(this.GraphicalSelectHeight) && !int.TryParse(this.GraphicalSelectHeight, out iDummy))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - The graphic input button height must be an integer."));
                }
            }

            // The custom doc type is checked only when it is in use, matching its conditional
            // output.
            if (this.UseCustomHtmlDocType)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.CustomDocType, "Survey Settings - Custom Html Doc Type - "));
            }
            // The page header, footer and head content are always verified, as their output is not
            // gated by a flag here.
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.PageHeader.Text, "Survey Settings - Page Header - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.PageFooter.Text, "Survey Settings - Page Footer - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(this.HtmlHead, "Survey Settings - <HEAD> Tag - "));

            // The page and question sizes are checked whatever the style settings, with the same
            // blank rule as the button sizes.
            if (!string.IsNullOrWhiteSpace(this.PageWidth) && !int.TryParse(this.PageWidth, out iDummy))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - Page width must be an integer."));
            }
            if (!string.IsNullOrWhiteSpace(this.PageBorder) && !int.TryParse(this.PageBorder, out iDummy))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - Page border must be an integer."));
            }
            if (!string.IsNullOrWhiteSpace(this.QuestWidth) && !int.TryParse(this.QuestWidth, out iDummy))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - Question width must be an integer."));
            }
            if (!string.IsNullOrWhiteSpace(this.QuestIndentWidth) && !int.TryParse(this.QuestIndentWidth, out iDummy))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Survey Settings - Question indent must be an integer."));
            }

            // Nested settings add their own results to the same list. The progress bar receives
            // the prefix so its messages read like the ones above.
            this.ProgressBarSettings.StudyVerify(lighthouseProject, errorQueryResults, "Survey Settings - ");
            ErrMsgManager.StudyVerify(lighthouseProject, errorQueryResults);
        }

        /// <summary>
        /// Returns a new default instance rather than a copy of this one, with the three tracking
        /// flags, graphical select and the modern-browser requirement all turned off.
        /// </summary>
        public FormatSettings GetTestClone()
        {
            return new FormatSettings { SaveTimePerPage = false, SaveIpAddress = false, SaveUserAgent = false, UseGraphicalSelect = false, RequireModernBrowsers = false };
        }

        #endregion

        #region ICloneable
        /// <summary>
        /// The constructor runs first and the initializer then overwrites every field it names.
        /// FormattedText, PrintSettings, ProgressBarSettings and ErrMsgManager are copied through
        /// their own Clone, so edits to the copy do not reach these objects. Strings and nullable
        /// colors are assigned directly, which is enough since strings cannot be changed and Color?
        /// is a value type. SecuritySettings is rebuilt as a new Dictionary through ToDictionary,
        /// and a null dictionary stays null.
        /// </summary>
        public FormatSettings Clone()
        {
            return new FormatSettings
            {
                SurveyColor = this.SurveyColor,
                Logo = this.Logo,
                ScreenBackgroundColor = this.ScreenBackgroundColor,
                FontFace = this.FontFace,
                FontFormat = this.FontFormat.Clone(),
                PageWidth = this.PageWidth,
                PageBorder = this.PageBorder,
                PageAlign = this.PageAlign,
                SpaceBetweenQuestions = this.SpaceBetweenQuestions,
                QuestWidth = this.QuestWidth,
                QuestIndentWidth = this.QuestIndentWidth,
                QuestAlign = this.QuestAlign,
                PageBackgroundColor = this.PageBackgroundColor,
                QuestBackgroundColor = this.QuestBackgroundColor,
                AltColor1 = this.AltColor1,
                AltColor2 = this.AltColor2,
                QuestHeader1 = this.QuestHeader1.Clone(),
                QuestHeader2 = this.QuestHeader2.Clone(),
                QuestFooter = this.QuestFooter.Clone(),
                QuestQuestion = this.QuestQuestion.Clone(),
                NavButtonStyle = this.NavButtonStyle,
                SubmitButtonText = this.SubmitButtonText,
                UsePreviousButtonText = this.UsePreviousButtonText,
                PreviousButtonText = this.PreviousButtonText,
                SubmitButtonGraphic = this.SubmitButtonGraphic,
                UsePreviousButtonGraphic = this.UsePreviousButtonGraphic,
                PreviousButtonGraphic = this.PreviousButtonGraphic,
                NavGraphicHeight = this.NavGraphicHeight,
                NavGraphicWidth = this.NavGraphicWidth,
                SubmitAlign = this.SubmitAlign,
                UseGraphicalSelect = this.UseGraphicalSelect,
                GraphicalCheckbox = this.GraphicalCheckbox,
                GraphicalCheckboxChecked = this.GraphicalCheckboxChecked,
                GraphicalRadioButton = this.GraphicalRadioButton,
                GraphicalRadioButtonSelected = this.GraphicalRadioButtonSelected,
                GraphicalSelectHeight = this.GraphicalSelectHeight,
                GraphicalSelectWidth = this.GraphicalSelectWidth,
                UseSelectionHighlight = this.UseSelectionHighlight,
                SelectionHighlightColor = this.SelectionHighlightColor,
                PageHeader = this.PageHeader.Clone(),
                PageFooter = this.PageFooter.Clone(),
                HtmlHead = this.HtmlHead,
                AllowCommaAsDecimal = this.AllowCommaAsDecimal,
                RequireModernBrowsers = this.RequireModernBrowsers,
                UseCustomHtmlDocType = this.UseCustomHtmlDocType,
                RemoveMetaTags = this.RemoveMetaTags,
                CustomDocType = this.CustomDocType,
                BrowserTitle = this.BrowserTitle,
                ProgressBarSettings = this.ProgressBarSettings.Clone(),
                DisableBrowserBackButton = this.DisableBrowserBackButton,
                ErrMsgManager = this.ErrMsgManager.Clone(),
                SaveUserAgent = this.SaveUserAgent,
                SaveIpAddress = this.SaveIpAddress,
                SaveTimePerPage = this.SaveTimePerPage,
                GlobalInfoPS = this.GlobalInfoPS.Clone(),
                NextButtonAndFontPS = this.NextButtonAndFontPS.Clone(),
                PageHeaderPS = this.PageHeaderPS.Clone(),
                PageFooterPS = this.PageFooterPS.Clone(),
                GlobalHeadTagPS = this.GlobalHeadTagPS.Clone(),
                DisableTextEditorHighlighting = this.DisableTextEditorHighlighting,
                DisableTextEditorPrompting = this.DisableTextEditorPrompting,
                DisableTextEditorPromptingKeepBRASATEC = this.DisableTextEditorPromptingKeepBRASATEC,
                TimeZoneId = this.TimeZoneId,
                SurveyStyle = this.SurveyStyle,
                CustomStyle = this.CustomStyle,
                SecuritySettings = this.SecuritySettings?.ToDictionary(kv => kv.Key, entry => entry.Value)
            };
        }

        /// <summary>
        /// Untyped ICloneable entry point that returns the same object as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IPersistProjectData

        /// <summary>
        /// Reads the version number and then exactly the fields that version wrote, in the same
        /// order, because each read takes the next line or block from the shared stream. One read
        /// too many or too few shifts every later field and corrupts the nested objects. Nested
        /// objects are loaded in place. Fields a version lacks keep their constructor defaults.
        /// Versions 1 to 6 and 9 and below add conversion notes, and every case ends with
        /// HtmlHeadCheck.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The version line Save writes first. It decides which case reads the rest of the
            // stream.
            int iFileVersion = reader.ReadLineInt32();
            // Any version other than the current one needs the reader's consent to convert. A
            // refusal throws ProjectConversionCanceledException before anything else is read, so
            // no field has changed yet. An unknown version that is agreed to still fails in the
            // default case.
            if (iFileVersion != CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (iFileVersion)
            {
                // The current layout. Its sequence of reads must stay identical to Save, field for
                // field.
                case 11:
                    {
                        this.SurveyColor = reader.ReadColor();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        this.RequireModernBrowsers = reader.ReadLineBoolean();
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.Logo = reader.ReadLine();
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        this.TimeZoneId = reader.ReadLine();
                        this.SurveyStyle = (SurveyStyle)reader.ReadLineInt32();
                        this.CustomStyle = reader.ReadLine();
                        // Pairs with WriteSettingsDictionary, the last thing Save writes.
                        this.SecuritySettings = reader.ReadSettingsDictionary();

                        // Every case ends with this check, so the note depends only on the loaded
                        // head content, not on the version.
                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Same layout as version 11 but without the trailing security dictionary. The
                // dictionary is reset to empty so that values from an earlier state do not remain.
                case 10:
                    {
                        this.SecuritySettings = new Dictionary<string, string>();
                        this.SurveyColor = reader.ReadColor();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        this.RequireModernBrowsers = reader.ReadLineBoolean();
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.Logo = reader.ReadLine();
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        this.TimeZoneId = reader.ReadLine();
                        this.SurveyStyle = (SurveyStyle)reader.ReadLineInt32();
                        this.CustomStyle = reader.ReadLine();

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Version 9 opens with the old style line and a flag, read by ReadStyleSettings,
                // instead of SurveyColor, which therefore keeps its default. It also has an extra
                // boolean after AllowCommaAsDecimal, no Logo line, an obsolete timeout block and
                // an extra print setting. SurveyStyle and CustomStyle are not at the end, since
                // ReadStyleSettings already set them.
                case 9:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        // This boolean has no current property. It is read only to move past it.
                        reader.ReadLineBoolean();
                        this.RequireModernBrowsers = reader.ReadLineBoolean();
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        // Skips the obsolete timeout block that sits between the progress bar and
                        // the error messages in versions 1 to 9.
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        // A throwaway PrintSettings consumes the obsolete timeout print node so
                        // the tracking flags that follow line up.
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        this.TimeZoneId = reader.ReadLine();

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Like version 9, except that the RequireModernBrowsers line is also discarded, so
                // that setting keeps its constructor default of true.
                case 8:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        this.TimeZoneId = reader.ReadLine();

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Like version 8 but with no time zone line at the end, so TimeZoneId stays the
                // local machine's id from the constructor.
                case 7:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Like version 7, but the second skipped boolean is tested: false adds the old
                // JavaScript note. The new JavaScript note is always added at the end.
                case 6:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        // The value is read only for this test and is not stored anywhere.
                        if (!reader.ReadLineBoolean())
                        {
                            projectConversion.AddConversionNote(ConversionOldJavaScript);
                        }
                        this.UseCustomHtmlDocType = reader.ReadLineBoolean();
                        this.CustomDocType = reader.ReadTextBlock();
                        this.RemoveMetaTags = reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        // Added after all reads, so it appears whatever the JavaScript flags held.
                        projectConversion.AddConversionNote(ConversionNewJavaScript);

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Version 5 has no CustomDocType or RemoveMetaTags fields, which keep their
                // defaults. Its doc-type flag is stored inverted, and eleven obsolete lines follow
                // the tracking flags.
                case 5:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        this.ScreenBackgroundColor = reader.ReadColor();
                        this.PageWidth = reader.ReadLine();
                        this.PageBorder = reader.ReadLine();
                        this.PageAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.PageBackgroundColor = reader.ReadColor();
                        this.QuestBackgroundColor = reader.ReadColor();
                        this.AltColor1 = reader.ReadColor();
                        this.AltColor2 = reader.ReadColor();
                        this.QuestWidth = reader.ReadLine();
                        this.QuestIndentWidth = reader.ReadLine();
                        this.SpaceBetweenQuestions = reader.ReadLine();
                        this.QuestAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.SubmitAlign = (ElementAlignment)reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        if (!reader.ReadLineBoolean())
                        {
                            projectConversion.AddConversionNote(ConversionOldJavaScript);
                        }
                        // The stored value is negated: true in the file gives false for
                        // UseCustomHtmlDocType. Versions 2 to 4 read it the same way.
                        this.UseCustomHtmlDocType = !reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        this.FontFace = reader.ReadLine();
                        this.FontFormat.Load(reader, projectConversion, dependencies);
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadTextBlock();
                        this.UsePreviousButtonText = reader.ReadLineBoolean();
                        this.PreviousButtonText = reader.ReadTextBlock();
                        this.SubmitButtonGraphic = reader.ReadTextBlock();
                        this.UsePreviousButtonGraphic = reader.ReadLineBoolean();
                        this.PreviousButtonGraphic = reader.ReadTextBlock();
                        this.NavGraphicWidth = reader.ReadLine();
                        this.NavGraphicHeight = reader.ReadLine();
                        this.UseGraphicalSelect = reader.ReadLineBoolean();
                        this.GraphicalRadioButton = reader.ReadTextBlock();
                        this.GraphicalRadioButtonSelected = reader.ReadTextBlock();
                        this.GraphicalCheckbox = reader.ReadTextBlock();
                        this.GraphicalCheckboxChecked = reader.ReadTextBlock();
                        this.GraphicalSelectWidth = reader.ReadLine();
                        this.GraphicalSelectHeight = reader.ReadLine();
                        this.UseSelectionHighlight = reader.ReadLineBoolean();
                        this.SelectionHighlightColor = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.QuestHeader1.Load(reader, projectConversion, dependencies);
                        this.QuestHeader2.Load(reader, projectConversion, dependencies);
                        this.QuestQuestion.Load(reader, projectConversion, dependencies);
                        this.QuestFooter.Load(reader, projectConversion, dependencies);
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        this.SaveTimePerPage = reader.ReadLineBoolean();
                        // Obsolete lines that are read and discarded so the stream ends where
                        // version 5 wrote it.
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        new SelfHostedSurveyConnectionInfoList((IEnumerable<SelfHostedSurveyConnectionInfo>)null).Load();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        projectConversion.AddConversionNote(ConversionNewJavaScript);

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Version 4 discards the page layout lines (five lines, an int, a boolean and two
                // ints) and the two font lines, so those settings keep their defaults. It has no
                // Back button, graphical input or question items. Submit text and graphic are
                // single lines, and the graphic is cleared afterwards. It ends after
                // SaveIpAddress, so SaveTimePerPage and the time zone keep their defaults.
                case 4:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLineInt32();
                        reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        if (!reader.ReadLineBoolean())
                        {
                            projectConversion.AddConversionNote(ConversionOldJavaScript);
                        }
                        this.UseCustomHtmlDocType = !reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        reader.ReadLine();
                        reader.ReadLine();
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        // In versions 1 to 4 the submit text is one line rather than a text block.
                        this.SubmitButtonText = reader.ReadLine();
                        this.SubmitButtonGraphic = reader.ReadLine();
                        // Must run after NavButtonStyle is read, because it only adds the note
                        // when that style is Graphics. The graphic is cleared in every case.
                        ResetSubmitButtonGraphic(projectConversion);
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        this.SaveUserAgent = reader.ReadLineBoolean();
                        this.SaveIpAddress = reader.ReadLineBoolean();
                        projectConversion.AddConversionNote(ConversionNewJavaScript);

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Versions 3 and 2 share one layout: the version 4 layout without the two tracking
                // flags at the end, which keep their defaults of true and false.
                case 3:
                case 2:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLineInt32();
                        reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        if (!reader.ReadLineBoolean())
                        {
                            projectConversion.AddConversionNote(ConversionOldJavaScript);
                        }
                        this.UseCustomHtmlDocType = !reader.ReadLineBoolean();
                        this.BrowserTitle = reader.ReadTextBlock();
                        reader.ReadLine();
                        reader.ReadLine();
                        this.NavButtonStyle = (SurveySubmitButtonStyle)reader.ReadLineInt32();
                        this.SubmitButtonText = reader.ReadLine();
                        this.SubmitButtonGraphic = reader.ReadLine();
                        ResetSubmitButtonGraphic(projectConversion);
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        this.GlobalInfoPS.Load(reader, projectConversion, dependencies);
                        this.NextButtonAndFontPS.Load(reader, projectConversion, dependencies);
                        this.PageHeaderPS.Load(reader, projectConversion, dependencies);
                        this.PageFooterPS.Load(reader, projectConversion, dependencies);
                        this.GlobalHeadTagPS.Load(reader, projectConversion, dependencies);
                        var timeoutPrintSettings = new PrintSettings();
                        timeoutPrintSettings.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote(ConversionNewJavaScript);

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // The oldest layout has no navigation style field, so Buttons is set directly. It
                // stops after the error messages, and no PrintSettings or tracking flags are read,
                // so all of them keep their defaults.
                case 1:
                    {
                        ReadStyleSettings(reader, projectConversion);

                        this.SecuritySettings = new Dictionary<string, string>();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLineInt32();
                        reader.ReadLineBoolean();
                        reader.ReadLineInt32();
                        reader.ReadLineInt32();
                        this.AllowCommaAsDecimal = reader.ReadLineBoolean();
                        reader.ReadLineBoolean();
                        if (!reader.ReadLineBoolean())
                        {
                            projectConversion.AddConversionNote(ConversionOldJavaScript);
                        }
                        // Two obsolete lines come right before the submit text in this version.
                        reader.ReadLine();
                        reader.ReadLine();
                        this.NavButtonStyle = SurveySubmitButtonStyle.Buttons;
                        this.SubmitButtonText = reader.ReadLine();
                        this.DisableBrowserBackButton = reader.ReadLineBoolean();
                        this.HtmlHead = reader.ReadTextBlock();
                        this.PageHeader.Load(reader, projectConversion, dependencies);
                        this.PageFooter.Load(reader, projectConversion, dependencies);
                        this.ProgressBarSettings.Load(reader, projectConversion, dependencies);
                        LoadTimeout(reader, projectConversion, dependencies);
                        ErrMsgManager.Load(reader, projectConversion, dependencies);
                        projectConversion.AddConversionNote(ConversionNewJavaScript);

                        HtmlHeadCheck(projectConversion);
                        break;
                    }
                // Any version number without a case is an error, with the reader's current line
                // position reported.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Always writes the current version 11 layout. The sequence here is the contract for case
        /// 11 in Load. Adding, removing or reordering a write means raising CurrentFileVersion and
        /// keeping the old case for files already written.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            //Data file writing current file version
            writer.WriteLine(CurrentFileVersion);
            // SurveyColor comes right after the version number. Versions 9 and below had the style
            // line here instead.
            writer.WriteColor(this.SurveyColor);
            writer.WriteColor(this.ScreenBackgroundColor);
            writer.WriteLine(this.PageWidth);
            writer.WriteLine(this.PageBorder);
            writer.WriteLine((int)this.PageAlign);
            writer.WriteColor(this.PageBackgroundColor);
            writer.WriteColor(this.QuestBackgroundColor);
            writer.WriteColor(this.AltColor1);
            writer.WriteColor(this.AltColor2);
            writer.WriteLine(this.QuestWidth);
            writer.WriteLine(this.QuestIndentWidth);
            writer.WriteLine(this.SpaceBetweenQuestions);
            writer.WriteLine((int)this.QuestAlign);
            writer.WriteLine((int)this.SubmitAlign);
            writer.WriteLine(this.AllowCommaAsDecimal);
            // Written as the real flag, unlike versions 2 to 5, whose doc-type flag Load negates.
            writer.WriteLine(this.RequireModernBrowsers);
            writer.WriteLine(this.UseCustomHtmlDocType);
            writer.WriteTextBlock(this.CustomDocType);
            writer.WriteLine(this.RemoveMetaTags);
            writer.WriteTextBlock(this.BrowserTitle);
            writer.WriteLine(this.FontFace);
            // Nested objects write their own lines at this point, and Load must call their Load at
            // the matching point.
            this.FontFormat.Save(writer, dependencies);
            writer.WriteLine((int)this.NavButtonStyle);
            writer.WriteTextBlock(this.SubmitButtonText);
            writer.WriteLine(this.UsePreviousButtonText);
            writer.WriteTextBlock(this.PreviousButtonText);
            writer.WriteTextBlock(this.SubmitButtonGraphic);
            writer.WriteLine(this.UsePreviousButtonGraphic);
            writer.WriteTextBlock(this.PreviousButtonGraphic);
            writer.WriteLine(this.NavGraphicWidth);
            writer.WriteLine(this.NavGraphicHeight);
            writer.WriteLine(this.UseGraphicalSelect);
            writer.WriteTextBlock(this.GraphicalRadioButton);
            writer.WriteTextBlock(this.GraphicalRadioButtonSelected);
            writer.WriteTextBlock(this.GraphicalCheckbox);
            writer.WriteTextBlock(this.GraphicalCheckboxChecked);
            writer.WriteLine(this.GraphicalSelectWidth);
            writer.WriteLine(this.GraphicalSelectHeight);
            writer.WriteLine(this.UseSelectionHighlight);
            writer.WriteLine(this.SelectionHighlightColor);
            writer.WriteLine(this.DisableBrowserBackButton);
            writer.WriteTextBlock(this.HtmlHead);
            this.QuestHeader1.Save(writer, dependencies);
            this.QuestHeader2.Save(writer, dependencies);
            this.QuestQuestion.Save(writer, dependencies);
            this.QuestFooter.Save(writer, dependencies);
            this.PageHeader.Save(writer, dependencies);
            this.PageFooter.Save(writer, dependencies);
            // Written as a single line after the page footer. Versions 9 and below have no such
            // line.
            writer.WriteLine(this.Logo);
            this.ProgressBarSettings.Save(writer, dependencies);
            ErrMsgManager.Save(writer, dependencies);
            this.GlobalInfoPS.Save(writer, dependencies);
            this.NextButtonAndFontPS.Save(writer, dependencies);
            this.PageHeaderPS.Save(writer, dependencies);
            this.PageFooterPS.Save(writer, dependencies);
            this.GlobalHeadTagPS.Save(writer, dependencies);
            writer.WriteLine(this.SaveUserAgent);
            writer.WriteLine(this.SaveIpAddress);
            writer.WriteLine(this.SaveTimePerPage);
            // Time zone, style and custom style come last before the security dictionary. This
            // tail is what separates versions 9, 10 and 11.
            writer.WriteLine(this.TimeZoneId);
            writer.WriteLine((int)this.SurveyStyle);
            writer.WriteLine(this.CustomStyle);
            // The trailing block read back by ReadSettingsDictionary in version 11 only.
            writer.WriteSettingsDictionary(this.SecuritySettings);
        }

        /// <summary>
        /// Old files kept full HTML in the submit graphic, while the current output expects only a
        /// path. When the study used graphic buttons, the old HTML is quoted in a conversion note.
        /// In every case the field is cleared, so that old HTML is never emitted as a path.
        /// </summary>
        private void ResetSubmitButtonGraphic(IProjectConversion projectConversion)
        {
            if (this.NavButtonStyle == SurveySubmitButtonStyle.Graphics)
            {
                projectConversion.AddConversionNote("The graphical submit button has been reset.  Previously, the study used the following HTML for the submit button: \"" + this.SubmitButtonGraphic + "\".  The new format requires only the path to the graphic, for example: \"[%GraphicsPath%]MyGraphic.gif\".");
            }
            this.SubmitButtonGraphic = "";
        }

        /// <summary>
        /// Reads and discards the obsolete timeout block of versions 1 to 9: an int, two booleans,
        /// two ints, a line and four formatted texts. The four texts are loaded into one throwaway
        /// instance, each replacing the last. Only moving the reader forward matters, so this
        /// sequence must stay as it is.
        /// </summary>
        private void LoadTimeout(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            reader.ReadLineInt32();
            reader.ReadLineBoolean();
            reader.ReadLineBoolean();
            reader.ReadLineInt32();
            reader.ReadLineInt32();
            reader.ReadLine();
            var timeoutText = new FormattedText("");
            timeoutText.Load(reader, projectConversion, dependencies);
            timeoutText.Load(reader, projectConversion, dependencies);
            timeoutText.Load(reader, projectConversion, dependencies);
            timeoutText.Load(reader, projectConversion, dependencies);
        }

        /// <summary>
        /// Reads the old style line and a boolean that is dropped. A non-blank style line becomes
        /// CustomStyle with that text. For example, "mystyle.css" gives CustomStyle with
        /// CustomStyle set to "mystyle.css", while an empty or blank line gives NoStyle and leaves
        /// CustomStyle as it was. The note is added either way.
        /// </summary>
        private void ReadStyleSettings(TextStreamReader reader, IProjectConversion projectConversion)
        {
            projectConversion.AddConversionNote(Version980CustomStyle);
            string oldStyle = reader.ReadLine();
            reader.ReadLineBoolean();
            if (!string.IsNullOrWhiteSpace(oldStyle))
            {
                this.SurveyStyle = SurveyStyle.CustomStyle;
                this.CustomStyle = oldStyle;
                return;
            }
            this.SurveyStyle = SurveyStyle.NoStyle;
        }

        /// <summary>
        /// projectConversion is checked for null before use. A note is added only when
        /// ScriptMethods.ContainsBLLSignature finds its signature in the loaded head content.
        /// </summary>
        private void HtmlHeadCheck(IProjectConversion projectConversion)
        {
            if (projectConversion != null && ScriptMethods.ContainsBLLSignature(this.HtmlHead))
            {
                projectConversion.AddConversionNote("The HTML Head appears to contain an old version of the Better Lighthouse Library. Please see the documentation about using the Better Lighthouse Library in this version.");
            }
        }

        #endregion

        #region IPrintSurvey

        /// <summary>
        /// Only the Text print method produces nodes. Any other method yields nothing. The single
        /// root comes from GlobalInfoPS, with four children in fixed order (Next Button and Font,
        /// Page Header, Page Footer, HTML head) followed by the error-message nodes.
        /// SetTreeViewNodes reads them back by position, so the two must keep the same order. Being
        /// an iterator, the nodes are built only when the result is enumerated.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            if (enumMethod == PrintSurveyMethod.Text)
            {
                var ctvnbSurveySettings = GlobalInfoPS.GetCheckTreeViewNode();
                ctvnbSurveySettings.Name = "Study Settings";

                //Next Button & Font
                CheckTreeViewNode ctvnbTemp = NextButtonAndFontPS.GetCheckTreeViewNode();
                ctvnbTemp.Name = "Next Button and Font";
                ctvnbSurveySettings.Children.Add(ctvnbTemp);

                //Page Header
                ctvnbTemp = PageHeaderPS.GetCheckTreeViewNode();
                ctvnbTemp.Name = "Page Header";
                ctvnbSurveySettings.Children.Add(ctvnbTemp);

                //Page Footer
                ctvnbTemp = PageFooterPS.GetCheckTreeViewNode();
                ctvnbTemp.Name = "Page Footer";
                ctvnbSurveySettings.Children.Add(ctvnbTemp);

                //HTML <head> Tag
                ctvnbTemp = GlobalHeadTagPS.GetCheckTreeViewNode();
                ctvnbTemp.Name = "HTML <head> Tag";
                ctvnbSurveySettings.Children.Add(ctvnbTemp);

                //Error Messages
                var printSurvey = (IPrintSurvey)ErrMsgManager;
                // Every error-message node becomes a further child of the same root, after the
                // four fixed ones.
                foreach (CheckTreeViewNode ctvn in printSurvey.GetTreeViewNodes(enumMethod))
                {
                    ctvnbSurveySettings.Children.Add(ctvn);
                }

                yield return ctvnbSurveySettings;
            }
        }

        /// <summary>
        /// Consumes nodes by position in the shape GetTreeViewNodes produced. The first node of the
        /// shared list is taken and removed, so later readers find their own node at index 0. Its
        /// first four children are then taken and removed in the same order. Whatever children
        /// remain go to the error manager. Returns true if any part reported a change. |= does not
        /// short-circuit, so every part is updated.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bModified = false;
            if (enumMethod == PrintSurveyMethod.Text)
            {
                // Assumes the list starts with this object's root. An empty list or a different
                // order would give nodes to the wrong settings or fail.
                CheckTreeViewNode senSurveySettings = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                //Study Settings
                bModified |= GlobalInfoPS.SetCheckTreeViewNode(senSurveySettings);

                //Next Button & Font
                CheckTreeViewNode senTemp = senSurveySettings.Children[0];
                // Removing each child after reading it puts the next expected child at index 0.
                senSurveySettings.Children.RemoveAt(0);
                bModified |= NextButtonAndFontPS.SetCheckTreeViewNode(senTemp);

                //Page Header
                senTemp = senSurveySettings.Children[0];
                senSurveySettings.Children.RemoveAt(0);
                bModified |= PageHeaderPS.SetCheckTreeViewNode(senTemp);

                //Page Footer
                senTemp = senSurveySettings.Children[0];
                senSurveySettings.Children.RemoveAt(0);
                bModified |= PageFooterPS.SetCheckTreeViewNode(senTemp);

                //HTML <head> Tag
                senTemp = senSurveySettings.Children[0];
                senSurveySettings.Children.RemoveAt(0);
                bModified |= GlobalHeadTagPS.SetCheckTreeViewNode(senTemp);

                //Error Messages
                var printSurvey = (IPrintSurvey)ErrMsgManager;
                // Only the children left after the four removals are passed on, so the error
                // manager sees exactly the nodes it supplied.
                bModified |= printSurvey.SetTreeViewNodes(senSurveySettings.Children, enumMethod);
            }
            return bModified;
        }
        /// <summary>
        /// bForce prints every section whatever the checkboxes. Otherwise nothing is printed unless
        /// GlobalInfoPS is checked, and each subsection needs its own PrintSettings checked. The
        /// navigation part follows the same Buttons or graphic branch as GetQstObject. The error
        /// manager is called last with the same force flag and settings table, and applies its own
        /// checks.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            if (!this.GlobalInfoPS.Checked && !bForce)
            {
                return;
            }
            oFile.Header1("Study Settings");

            if (this.NextButtonAndFontPS.Checked || bForce)
            {
                oFile.Header2("Next Button and Font");
                if (NavButtonStyle == SurveySubmitButtonStyle.Buttons)
                {
                    // Label and value are written as a pair: each Label2 is followed by the line
                    // it labels.
                    oFile.Label2("Submit Button Text"); oFile.WriteLine(SubmitButtonText);
                    if (UsePreviousButtonText == true)
                    {
                        oFile.Label2("Previous Button Text"); oFile.WriteLine(PreviousButtonText);
                    }
                }
                else
                {
                    oFile.Label2("Submit Button Graphic"); oFile.WriteLine(SubmitButtonGraphic);
                    if (UsePreviousButtonGraphic == true)
                    {
                        oFile.Label2("Previous Button Graphic"); oFile.WriteLine(PreviousButtonGraphic);
                    }
                }
                // The font is printed in both branches, after the navigation details.
                oFile.Label2("Font"); oFile.WriteLine(FontFace);
            }

            if (PageHeaderPS.Checked || bForce)
            {
                oFile.Header2("Page Header");
                // Prints the author's own header text, not the converted item.
                oFile.WriteLine(PageHeader.Text);
            }
            if (PageFooterPS.Checked || bForce)
            {
                oFile.Header2("Page Footer");
                // Prints only the stored footer text. The demo notice exists only inside
                // GetQstObject.
                oFile.WriteLine(PageFooter.Text);
            }
            if (GlobalHeadTagPS.Checked || bForce)
            {
                oFile.Header2("HTML <head> Tag");
                oFile.WriteLine(HtmlHead);
            }

            ((IPrintSurvey) this.ErrMsgManager).PrintToFile(oFile, dependencies, bForce, ref dictSettings);
        }

        #endregion

        #region IStudyNode

        /// <summary>
        /// The error manager is the only child reported to study-tree walkers.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            yield return ErrMsgManager;
        }

        /// <summary>
        /// Visits only this object. Children are reached through GetStudyNodeChildren by whoever
        /// walks the tree.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode implementation

        /// <summary>
        /// Only the error manager is prepared for preview. The settings themselves pass isPreview
        /// straight to GetQstObject.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            ErrMsgManager.PrepareForPreview(dependencies);
        }

        #endregion ISupportSurveyPreviewMode implementation
    }
}
