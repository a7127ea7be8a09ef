/*
 * Edits a study's format settings and server settings in a tabbed modal dialog and writes them
 * back to the FormatSettings and ServerSettings objects the caller assigns before showing it.
 * GlobalSettingsForm_Load copies every stored value into the controls, and the CheckStateChanged
 * and CheckedChanged handlers keep dependent controls enabled or disabled as the user edits. OK
 * and Preview both run Verify first and then Save, which copies the control values back into the
 * same objects. Preview then builds cloned preview studies, verifies them and shows the result.
 * The selected tab is remembered between openings through the shared form-settings store.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;

using ZalmeRex.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class GlobalSettingsForm : BRASATECMemoryForm, IJintControlProviderForm, IJintControlProvider, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
	{
		/// <summary>
		/// Help topic ids, one per tab; tabSettings_SelectedIndexChanged picks one of these to
		/// store in HelpContextId.
		/// </summary>
		private const string m_strStyleTabHelpId = "HID_WEB_LAYOUT_1";
        private const string m_strGeneralFormatTabHelpId = "HID_WEB_Styles_2";
        private const string m_strHeadersAndFootersTabHelpId = "HID_WEB_LAYOUT_3";
        private const string m_strPageFormatTabHelpId = "HID_WEB_LAYOUT_2";
        private const string m_strProgressBarTabHelpId = "HID_WEB_PROGRESS_BAR";
        private const string m_strBrowserSettingsTabHelpId = "HID_WEB_SIMPLE_BROWSER";
        private const string m_strErrorMessagesTabHelpId = "HID_WEB_ERROR";
        private const string m_strAdvancedTabHelpId = "HID_WEB_ADVANCED_SETTINGS";
		
		/// <summary>
		/// Tab indexes, matching the order the tab pages are added to tabSettings: Style, General
		/// Settings, Page Format, Headers and Footers, Progress Bar, Browser Settings, Error
		/// Messages, Advanced.
		/// </summary>
		private const int m_lFirstTab = 0;
		private const int m_lStyleTab = 0;
		private const int m_lGeneralFormatTab = 1;
		private const int m_lPageFormatTab = 2;
		private const int m_lHeadersAndFootersTab = 3;
		private const int m_lProgressBarTab = 4;
		private const int m_lBrowserSettingsTab = 5;
		private const int m_lErrorMessagesTab = 6;
		private const int m_lAdvancedTab = 7;
		/// <summary>
		/// The Advanced page has index 7 because it is the eighth page added, even though its
		/// control is named Tab9.
		/// </summary>
		private const int m_lLastTab = 7;

        /// <summary>
        /// Set to true only while Load assigns the two checkboxes whose handlers show warnings, so
        /// those warnings appear only for changes the user makes.
        /// </summary>
        private bool m_bIgnoreEvents;
        /// <summary>
        /// Passed in through the constructor and handed to PreviewManager in ShowPreview.
        /// </summary>
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// Root folder for built-in styles, set by the caller before the form loads; used for the
        /// style picker and as the copy source for system styles.
        /// </summary>
        public string SystemStylesFolder { private get; set; } = "";

        /// <summary>
        /// Root folder for user styles, used the same way as SystemStylesFolder when the picker
        /// reports a user style.
        /// </summary>
        public string UserStylesFolder { private get; set; } = "";

        /// <summary>
        /// Must be assigned before the form is shown: Load reads from it and Save, the sub-dialog
        /// handlers and the style buttons write straight into this same instance.
        /// </summary>
        public FormatSettings FormatSettings { get; set; }
        /// <summary>
        /// Help topic for the current tab; read by the Help button and by the F1 HelpRequested
        /// handler.
        /// </summary>
        public string HelpContextId { get; set; }
        /// <summary>
        /// Holds the two Advanced-tab server values; like FormatSettings, it must be set before
        /// Load.
        /// </summary>
        public ServerSettings ServerSettings { get; set; }

        #region Controls events
        private void chkUseModernBrowsers_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The warning appears only when the box becomes unchecked by the user; re-checking it,
            // or assigning it during Load, shows nothing.
            if (!chkRequireModernBrowsers.Checked && !m_bIgnoreEvents)
            {
                System.Windows.Forms.MessageBox.Show(this, "Warning: Unchecking '" + chkRequireModernBrowsers.Text + "' will allow respondents with older browsers (IE 10 and lower) to take the survey. Many questions and features in the survey may not work correctly for these respondents.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void chkUseGraphicalSelect_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The settings button works only while graphical radio buttons and checkboxes are
            // turned on.
            cmdGraphicalSelectSettings.Enabled = chkUseGraphicalSelect.Checked;
        }

        private void chkUseSelectionHighlight_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The color picker is disabled while highlighting is off; Save then leaves the stored
            // highlight color unchanged.
            ctlSelectionHighlightColor.Enabled = chkUseSelectionHighlight.Checked;
        }

        private void chkShowProgBar_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            cboProgBarPosition.Enabled = chkShowProgBar.Checked;
        }

        private void chkUseSimpleBrowser_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Delegates to EnableUseSimpleBrowser so the options and size fields follow the main
            // checkbox.
            EnableUseSimpleBrowser(chkUseSimpleBrowser.Checked);
        }

        private void cmdCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Only sets the result; values already written into FormatSettings by the sub-dialog
            // buttons or by Preview's Save stay in place.
            DialogResult = DialogResult.Cancel;
        }

        private void cmdEditBrowserTitle_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The title is kept on one line in its box but is edited in a multi-line HTML editor,
            // so it is converted on the way in and back to a single line on OK.
            var syntaxEditForm = new SyntaxEditorForm
            {
                EditText = StringHelpers.SingleToMultiLine(txtBrowserTitle.Text),
                HtmlToolBar = false,
                Language = GlobalVariablesSingleton.HtmlLanguage
            };
            if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(syntaxEditForm, this) == DialogResult.OK)
            {
                txtBrowserTitle.Text = StringHelpers.MultiToSingleLine(syntaxEditForm.EditText);
            }
        }

        private void cmdEditText_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The head section is multi-line already, so its text goes to the HTML editor and
            // comes back with no conversion.
            var syntaxEditForm = new SyntaxEditorForm
            {
                EditText = txtHtmlHead.Text,
                Language = GlobalVariablesSingleton.HtmlLanguage
            };

            if (BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(syntaxEditForm, this) == DialogResult.OK)
            {
                txtHtmlHead.Text = syntaxEditForm.EditText;
            }
        }

        private void cmdGraphicalSelectSettings_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Loads the six graphical-select values into the dialog and copies them back into
            // FormatSettings only when it returns OK.
            var frm = new GraphicalSelectForm();
            frm.GraphicalRadioButton = FormatSettings.GraphicalRadioButton;
            frm.GraphicalRadioButtonSelected = FormatSettings.GraphicalRadioButtonSelected;
            frm.GraphicalCheckbox = FormatSettings.GraphicalCheckbox;
            frm.GraphicalCheckboxChecked = FormatSettings.GraphicalCheckboxChecked;
            frm.GraphicalSelectHeight = FormatSettings.GraphicalSelectHeight;
            frm.GraphicalSelectWidth = FormatSettings.GraphicalSelectWidth;
            BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frm, this);
            if (frm.DialogResult == DialogResult.OK)
            {
                FormatSettings.GraphicalRadioButton = frm.GraphicalRadioButton;
                FormatSettings.GraphicalRadioButtonSelected = frm.GraphicalRadioButtonSelected;
                FormatSettings.GraphicalCheckbox = frm.GraphicalCheckbox;
                FormatSettings.GraphicalCheckboxChecked = frm.GraphicalCheckboxChecked;
                FormatSettings.GraphicalSelectHeight = frm.GraphicalSelectHeight;
                FormatSettings.GraphicalSelectWidth = frm.GraphicalSelectWidth;
            }
        }

        private void cmdHelp_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        }

        private void cmdNavSettings_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Which set of FormatSettings fields is edited depends on the Graphics/Buttons option
            // at the time of the click; the graphic set also carries the graphic width and height,
            // while the text set has no size.
            var frm = new NavigationButtonsForm();
            if (optNavGraphics.Checked)
            {
                frm.GraphicalNav = true;
                frm.UsePreviousButton = FormatSettings.UsePreviousButtonGraphic;
                frm.Submit = FormatSettings.SubmitButtonGraphic;
                frm.Previous = FormatSettings.PreviousButtonGraphic;
                frm.NavGraphicWidth = FormatSettings.NavGraphicWidth;
                frm.NavGraphicHeight = FormatSettings.NavGraphicHeight;
            }
            else
            {
                frm.GraphicalNav = false;
                frm.Submit = FormatSettings.SubmitButtonText;
                frm.UsePreviousButton = FormatSettings.UsePreviousButtonText;
                frm.Previous = FormatSettings.PreviousButtonText;
            }

            BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frm, this);
            if (frm.DialogResult == DialogResult.OK)
            {
                // Checks the option again when the dialog closes, so the values return to the same
                // field set they were read from.
                if (optNavGraphics.Checked)
                {
                    FormatSettings.UsePreviousButtonGraphic = frm.UsePreviousButton;
                    FormatSettings.SubmitButtonGraphic = frm.Submit;
                    FormatSettings.PreviousButtonGraphic = frm.Previous;
                    FormatSettings.NavGraphicWidth = frm.NavGraphicWidth;
                    FormatSettings.NavGraphicHeight = frm.NavGraphicHeight;
                }
                else
                {
                    FormatSettings.SubmitButtonText = frm.Submit;
                    FormatSettings.UsePreviousButtonText = frm.UsePreviousButton;
                    FormatSettings.PreviousButtonText = frm.Previous;
                }
            }
        }

        private void cmdNoStyle_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // An empty Style with IsUserStyle false means no style; the label shows the button's
            // own caption, which Load and the DeleteStyle handler also use as the no-style text.
            FormatSettings.Style = "";
            FormatSettings.IsUserStyle = false;
            lblCurrentStyleValue.Text = cmdNoStyle.Text;
            ctlStylePicker.SelectStyle(FormatSettings.Style, FormatSettings.IsUserStyle);
        }

        private void cmdOK_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Save runs only when every check in Verify passes; setting DialogResult then closes
            // the modal dialog.
            if (!Verify())
            {
                return;
            }
            Save();
            DialogResult = DialogResult.OK;
        }

        private void cmdPreview_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Verify and Save commit the current values to FormatSettings before the preview is
            // built from it; any exception from these steps or from the preview is shown as a
            // message instead of escaping.
            try
            {
                if (!Verify())
                {
                    return;
                }
                Save();
                ShowPreview();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void cmdTransitionPage_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The dialog gets clones of the four transition page texts, so edits reach
            // FormatSettings only when it returns OK.
            var frm = new dlgTransitionPage();
            frm.Body = FormatSettings.SimpleBrowser.Body.Clone();
            frm.Footer = FormatSettings.SimpleBrowser.Footer.Clone();
            frm.Header1 = FormatSettings.SimpleBrowser.Header1.Clone();
            frm.Header2 = FormatSettings.SimpleBrowser.Header2.Clone();
            // Shown with a null owner, unlike the other sub-dialogs, which are shown with this
            // form as owner.
            BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(frm, null);
            if (frm.DialogResult == DialogResult.OK)
            {
                FormatSettings.SimpleBrowser.Body = frm.Body;
                FormatSettings.SimpleBrowser.Footer = frm.Footer;
                FormatSettings.SimpleBrowser.Header1 = frm.Header1;
                FormatSettings.SimpleBrowser.Header2 = frm.Header2;
            }
        }

        private void cmdUseSelectedStyle_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // An empty Style from the picker means nothing is selected.
            if (ctlStylePicker.Style == "")
            {
                System.Windows.Forms.MessageBox.Show("Please select a style to use.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                string strPath = ctlStylePicker.Style;
                Cursor = Cursors.WaitCursor;
                // The style is copied into the study's graphics folder under the style's own path,
                // for example Study.Path\graphics\Modern for a style named Modern.
                string strDestFolder = GlobalVariablesSingleton.Study.Path + "\\graphics\\" + strPath;

                // If the folder cannot be created, the cursor is restored and nothing is recorded,
                // so FormatSettings keeps its previous style.
                if (!Shared.FileHelpers.FileMethods.CreateFolderAndParentFolders(strDestFolder))
                {
                    Cursor = Cursors.Default;
                    System.Windows.Forms.MessageBox.Show("The style folder (" + strDestFolder + ") could not be created.  Please contact Valletec Software for assistance.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return;
                }

                bool bUserStyle = ctlStylePicker.IsUserStyle;
                string strSourceFolder;
                // The copy source is chosen by whether the picker's selection came from the user
                // folder or the system folder.
                if (bUserStyle)
                {
                    strSourceFolder = UserStylesFolder + "\\" + strPath;
                }
                else
                {
                    strSourceFolder = SystemStylesFolder + "\\" + strPath;
                }

                Shared.FileHelpers.FileMethods.CopyFolder(new Alphaleonis.Win32.Filesystem.DirectoryInfo(strSourceFolder), new Alphaleonis.Win32.Filesystem.DirectoryInfo(strDestFolder), true);
                // FormatSettings and the label are updated only after the copy returns; an
                // exception in the copy skips them and goes to the catch block.
                FormatSettings.Style = strPath;
                FormatSettings.IsUserStyle = bUserStyle;
                lblCurrentStyleValue.Text = strPath;
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                // The wait cursor is reset on the error path as well as on the normal path.
                Cursor = Cursors.Default;
                System.Windows.Forms.MessageBox.Show("The following error occurred while copying the style:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void GlobalSettingsForm_Load(System.Object eventSender, System.EventArgs eventArgs)
        {
            // The three syntax editors get the HTML language before any text is assigned to them.
            txtBrowserTitle.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            txtHtmlHead.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            txtCloseText.Document.Language = GlobalVariablesSingleton.HtmlLanguage;

            HelpContextId = m_strStyleTabHelpId;
            m_bIgnoreEvents = false;

            //Style picker
            ctlStylePicker.HelpContextId = m_strStyleTabHelpId;

            ctlStylePicker.SystemFolder = SystemStylesFolder;
            ctlStylePicker.UserFolder = UserStylesFolder;
            ctlStylePicker.Refresh();
            // The picker needs its folders set and a Refresh before SelectStyle can find the
            // stored style.
            ctlStylePicker.SelectStyle(FormatSettings.Style, FormatSettings.IsUserStyle);
            ctlStylePicker.DeleteStyle += (sender, ex) =>
            {
                // If the deleted style's path ends with the current label text, the label falls
                // back to the no-style caption; for example, deleting ...\Modern while the label
                // reads Modern resets it. Only the label changes; FormatSettings.Style keeps its
                // value.
                if (ex.StylePath.EndsWith(lblCurrentStyleValue.Text))
                {
                    lblCurrentStyleValue.Text = cmdNoStyle.Text;
                }
            };

            lblCurrentStyleValue.Text = FormatSettings.Style == "" ? cmdNoStyle.Text : FormatSettings.Style;

            //Display
            txtBrowserTitle.Text = FormatSettings.BrowserTitle;
            ctlScreenBackgroundColor.Color = FormatSettings.ScreenBackgroundColor;
            txtFont.Text = FormatSettings.FontFace;
            ctlFontFormat.FormattedText = FormatSettings.FontFormat;
            chkLogo.Checked = FormatSettings.ShowBRASATECLogo;

            //Navigation buttons
            if (FormatSettings.NavButtonStyle == ESubmitStyle.Enum.GRAPHIC)
            {
                optNavGraphics.Checked = true;
            }
            else
            {
                optNavText.Checked = true;
            }
            // cboNavAlign items are "", Left, Center, Right, so DEFAULT maps to index 0 and LEFT,
            // CENTER and RIGHT map to 1, 2 and 3; any other value leaves the combo with no
            // selection.
            switch (FormatSettings.SubmitAlign)
            {
                case EAlign.Enum.LEFT:
                    cboNavAlign.SelectedIndex = 1;
                    break;
                case EAlign.Enum.CENTER:
                    cboNavAlign.SelectedIndex = 2;
                    break;
                case EAlign.Enum.RIGHT:
                    cboNavAlign.SelectedIndex = 3;
                    break;
                case EAlign.Enum.DEFAULT:
                    cboNavAlign.SelectedIndex = 0;
                    break;
            }

            //Respondent input
            chkUseGraphicalSelect.Checked = FormatSettings.UseGraphicalSelect;
            // Set directly because assigning Checked raises the handler only when the value
            // actually changes.
            cmdGraphicalSelectSettings.Enabled = chkUseGraphicalSelect.Checked;
            chkUseSelectionHighlight.Checked = FormatSettings.UseSelectionHighlight;
            ctlSelectionHighlightColor.Color = FormatSettings.SelectionHighlightColor;

            var timeZones = TimeZoneInfo.GetSystemTimeZones();
            // Uses the saved time zone id when it matches a system zone; otherwise the local zone
            // is selected.
            var selectedTimeZone = timeZones.SingleOrDefault(x => x.Id == FormatSettings.TimeZoneId)
                ?? timeZones.Single(v => v.Id == TimeZoneInfo.Local.Id);

            cboTimeZone.DataSource = timeZones;
            cboTimeZone.SelectedItem = selectedTimeZone;

            //Page header
            ctlPageHeader.Initialize(FormatSettings.PageHeader, this, (string newValue) => { FormatSettings.PageHeader.Text = newValue; });
            ctlPageFooter.Initialize(FormatSettings.PageFooter, this, (string newValue) => { FormatSettings.PageFooter.Text = newValue; });

            //Page header and footer
            txtHtmlHead.Text = FormatSettings.HtmlHead;

            //Page format
            ctlPageWidth.AllowEmpty = true;
            ctlPageWidth.Text = FormatSettings.PageWidth;
            ctlPageBorder.AllowEmpty = true;
            ctlPageBorder.Text = FormatSettings.PageBorder;
            cboPageAlign.SelectedIndex = EAlign.EnumToLcrOption(FormatSettings.PageAlign);

            ctlSpaceBetweenQuestions.AllowEmpty = true;
            ctlSpaceBetweenQuestions.Text = FormatSettings.SpaceBetweenQuestions;
            ctlQuestWidth.AllowEmpty = true;
            ctlQuestWidth.Text = FormatSettings.QuestWidth;
            ctlQuestIndentWidth.AllowEmpty = true;
            ctlQuestIndentWidth.Text = FormatSettings.QuestIndentWidth;
            cboQuestAlign.SelectedIndex = EAlign.EnumToLcrOption(FormatSettings.QuestAlign);

            ctlPageBackgroundColor.Color = FormatSettings.PageBackgroundColor;
            ctlQuestBackgroundColor.Color = FormatSettings.QuestBackgroundColor;
            ctlAltColor1.Color = FormatSettings.AltColor1;
            ctlAltColor2.Color = FormatSettings.AltColor2;

            ctlQuestHeader1.FormattedText = FormatSettings.QuestHeader1;
            ctlQuestHeader2.FormattedText = FormatSettings.QuestHeader2;
            ctlQuestQuestion.FormattedText = FormatSettings.QuestQuestion;
            ctlQuestFooter.FormattedText = FormatSettings.QuestFooter;

            //Progress bar
            if (FormatSettings.ProgressBarSettings.Position == ZaldeVia.Modules.EProgressBarPosition.Enum.TOP)
            {
                chkShowProgBar.Checked = true;
                cboProgBarPosition.SelectedIndex = 0;
            }
            else if (FormatSettings.ProgressBarSettings.Position == ZaldeVia.Modules.EProgressBarPosition.Enum.BOTTOM)
            {
                chkShowProgBar.Checked = true;
                cboProgBarPosition.SelectedIndex = 1;
            }
            else
            {
                // For any other position the checkbox is not changed, so its handler would not
                // fire; calling it directly disables the combo, which is preset to Page Footer for
                // when the user turns the bar on.
                cboProgBarPosition.SelectedIndex = 1;
                chkShowProgBar_CheckStateChanged(chkShowProgBar, EventArgs.Empty);
            }

            cboProgBarAlign.SelectedIndex = EAlign.EnumToLcrOption(FormatSettings.ProgressBarSettings.Align);

            ctlProgBarWidth.AllowEmpty = true;
            ctlProgBarWidth.Text = FormatSettings.ProgressBarSettings.Width;
            ctlProgBarStart.Text = FormatSettings.ProgressBarSettings.StartPercent;
            ctlProgBarEnd.Text = FormatSettings.ProgressBarSettings.EndPercent;

            // The two options form one group, so checking one clears the other, and both handlers
            // call UpdateProgBarPercentSee.
            if (FormatSettings.ProgressBarSettings.UsePercentToSee)
            {
                optProgressOnQuestionsSeen.Checked = true;
            }
            else
            {
                optProgressOnQuestionPosition.Checked = true;
            }
            ctlProgBarPercentSee.Text = FormatSettings.ProgressBarSettings.PercentToSee;
            // Called once more here so the percent field's enabled state also matches after the
            // text is loaded.
            UpdateProgBarPercentSee();

            ctlProgBarBackgroundColor.Color = FormatSettings.ProgressBarSettings.BackGroundColor;
            ctlProgBarBarColor.Color = FormatSettings.ProgressBarSettings.BarColor;
            ctlProgBarBarBackgroundColor.Color = FormatSettings.ProgressBarSettings.BarBackGroundColor;
            ctlProgBarTextColor.Color = FormatSettings.ProgressBarSettings.TextColor;

            //Browser settings
            chkDisableBackButton.Checked = FormatSettings.DisableBrowserBackButton;
            chkUseSimpleBrowser.Checked = FormatSettings.SimpleBrowser.UseSimpleBrowser;
            // These option assignments raise their handlers while the enabled state may not yet
            // match the main checkbox; EnableUseSimpleBrowser below applies the final state.
            optFullScreen.Checked = FormatSettings.SimpleBrowser.UseFullScreen;
            txtCloseText.Text = FormatSettings.SimpleBrowser.CloseText;
            optWindowSize.Checked = !FormatSettings.SimpleBrowser.UseFullScreen;
            ctlSimpleBrowserWidth.TextAsLong = FormatSettings.SimpleBrowser.ScreenWidth;
            ctlSimpleBrowserHeight.TextAsLong = FormatSettings.SimpleBrowser.ScreenHeight;
            EnableUseSimpleBrowser(chkUseSimpleBrowser.Checked);

            //Error messages
            ctlErrorMessages.ErrMsgManager = FormatSettings.ErrMsgManager.Clone();

            //Advanced
            chkSaveUserAgent.Checked = FormatSettings.SaveUserAgent;
            chkSaveIpAddress.Checked = FormatSettings.SaveIpAddress;
            chkSaveTimePerPage.Checked = FormatSettings.SaveTimePerPage;

            // Suppresses the two warning dialogs while stored values are being loaded.
            m_bIgnoreEvents = true;
            chkRequireModernBrowsers.Checked = FormatSettings.RequireModernBrowsers;
            chkRemoteMetaTags.Checked = FormatSettings.RemoveMetaTags;
            m_bIgnoreEvents = false;

            // Checking this enables the custom doctype box through chkHtmlDocType_CheckedChanged;
            // it is disabled until then.
            chkHtmlDocType.Checked = FormatSettings.UseCustomHtmlDocType;
            txtCustomDocType.Text = FormatSettings.CustomDocType;

            cboDecimalComma.SelectedIndex = FormatSettings.AllowCommaAsDecimal ? 1 : 0;

            // An empty stored value shows 300 so that the 80 to 5000 range check in Verify has a
            // number to test.
            txtMaxFieldsPerTable.Text = string.IsNullOrEmpty(ServerSettings.MaxDatabaseFields) ? "300" : ServerSettings.MaxDatabaseFields;
            txtRespondentNumberStart.Text = ServerSettings.RespNumStart;

            //Select appropriate starting tab
            var tabIndex = GlobalVariablesSingleton.FormSettings.GetSetting("Study_Settings.TabIndex", -1);
            if (tabIndex >= 0 && tabIndex < tabSettings.TabCount)
            {
                tabSettings.SelectedIndex = tabIndex;
            }

            //place the combo boxes and color picker right after their captions
            cboProgBarPosition.Left = chkShowProgBar.Right + 10;
            cboDecimalComma.Left = lblNumericFormatting.Right + 10;
            cboNavAlign.Left = _lblNavAlign_1.Right + 10;
            ctlSelectionHighlightColor.Left = chkUseSelectionHighlight.Right + 10;

            // give it a little more width
            this.Height = 620;
            this.Width = 820;
        }

        private void optFullScreen_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            // Changing the option raises CheckedChanged on both radio buttons; acting only on the
            // one that became checked applies the change once.
            if (optFullScreen.Checked)
            {
                EnableOptFullScreen(optFullScreen.Checked);
                EnableOptWindowSize(!optFullScreen.Checked);
            }
        }

        private void optWindowSize_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            if (optWindowSize.Checked)
            {
                EnableOptFullScreen(!optWindowSize.Checked);
                EnableOptWindowSize(optWindowSize.Checked);
            }
        }

        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index outside the eight cases leaves HelpContextId unchanged.
            switch (tabSettings.SelectedIndex)
            {
                case m_lStyleTab:
                    HelpContextId = m_strStyleTabHelpId;
                    break;


                case m_lGeneralFormatTab:
                    HelpContextId = m_strGeneralFormatTabHelpId;
                    break;


                case m_lPageFormatTab:
                    HelpContextId = m_strPageFormatTabHelpId;
                    break;


                case m_lHeadersAndFootersTab:
                    HelpContextId = m_strHeadersAndFootersTabHelpId;
                    break;

                case m_lProgressBarTab:
                    HelpContextId = m_strProgressBarTabHelpId;
                    break;

                case m_lBrowserSettingsTab:
                    HelpContextId = m_strBrowserSettingsTabHelpId;
                    break;

                case m_lErrorMessagesTab:
                    HelpContextId = m_strErrorMessagesTabHelpId;
                    break;

                case m_lAdvancedTab:
                    HelpContextId = m_strAdvancedTabHelpId;
                    break;
            }
        }

        private void GlobalSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from being passed on after the topic is shown.
            hlpevent.Handled = true;
        }
        #endregion

            private void chkHtmlDocType_CheckedChanged(object sender, EventArgs e)
            {
                // The doctype box is editable, and is checked by Verify, only while the custom
                // doctype option is on.
                txtCustomDocType.Enabled = chkHtmlDocType.Checked;
            }

        private void chkRemoteMetaTags_CheckedChanged(object sender, EventArgs e)
        {
            //if this is being checked, then warn user.
            if(chkRemoteMetaTags.Checked && !m_bIgnoreEvents) 
            {
                    System.Windows.Forms.MessageBox.Show(this, "Warning: This will remove all system meta tags from the html head section.  Please add any custom meta tags to the HTML <head> tag section.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Both progress-mode options share this update, so the percent field follows whichever
        /// option is checked.
        /// </summary>
        private void optProgressOnQuestionPosition_CheckedChanged(object sender, EventArgs e)
        {
            UpdateProgBarPercentSee();
        }

        private void optProgressOnQuestionsSeen_CheckedChanged(object sender, EventArgs e)
        {
            UpdateProgBarPercentSee();
        }

		public GlobalSettingsForm(ILicenseManager licenseManager)
		{
            // The license manager is stored before InitializeComponent; Load does the rest of the
            // set-up.
            _licenseManager = licenseManager;
            InitializeComponent();
		}

        /// <summary>
        /// Close text applies only to the full-screen window, so it is enabled with that option.
        /// </summary>
        private void EnableOptFullScreen(bool bEnabled)
        {
            //Full screen
            lblCloseText.Enabled = bEnabled;
            txtCloseText.Enabled = bEnabled;
        }

        /// <summary>
        /// Width and height apply only to the sized window, so they follow that option.
        /// </summary>
        private void EnableOptWindowSize(bool bEnabled)
        {
            //Specify size
            lblSimpleBrowserWidth.Enabled = bEnabled;
            ctlSimpleBrowserWidth.Enabled = bEnabled;
            lblSimpleBrowserHeight.Enabled = bEnabled;
            ctlSimpleBrowserHeight.Enabled = bEnabled;
        }

        /// <summary>
        /// Each sub-control needs both the main checkbox and its own option to be enabled; for
        /// example, with the simple browser checked and full screen selected, the close text is
        /// enabled and the size boxes are disabled.
        /// </summary>
        private void EnableUseSimpleBrowser(bool bEnabled)
        {
            //Use simple browser?
            optWindowSize.Enabled = bEnabled;
            EnableOptWindowSize(bEnabled && optWindowSize.Checked);
            optFullScreen.Enabled = bEnabled;
            EnableOptFullScreen(bEnabled && optFullScreen.Checked);
            lblTransitionPage.Enabled = bEnabled;
            cmdTransitionPage.Enabled = bEnabled;
        }

        /// <summary>
        /// Copies every control value back into FormatSettings and ServerSettings in place; callers
        /// run Verify first, as cmdOK_Click and cmdPreview_Click do.
        /// </summary>
        public void Save()
        {
            //Display
            FormatSettings.BrowserTitle = txtBrowserTitle.Text.Trim();
            FormatSettings.FontFace = txtFont.Text.Trim();
            FormatSettings.FontFormat = ctlFontFormat.FormattedText;
            FormatSettings.ShowBRASATECLogo = chkLogo.Checked;

            //Navigation buttons
            FormatSettings.NavButtonStyle = (optNavGraphics.Checked ? ESubmitStyle.Enum.GRAPHIC : ESubmitStyle.Enum.TEXT);
            FormatSettings.SubmitAlign = EAlign.LcrOptionToEnum(cboNavAlign.SelectedIndex);

            //Respondent input
            FormatSettings.UseGraphicalSelect = chkUseGraphicalSelect.Checked;
            // When highlighting is off only the flag is cleared and the stored color is kept.
            if (chkUseSelectionHighlight.Checked)
            {
                FormatSettings.UseSelectionHighlight = true;
                FormatSettings.SelectionHighlightColor = ctlSelectionHighlightColor.Color;
            }
            else
            {
                FormatSettings.UseSelectionHighlight = false;
            }

            // The combo's data source is the list of system TimeZoneInfo objects, so the selected
            // item is cast back to read its id.
            FormatSettings.TimeZoneId = ((TimeZoneInfo)cboTimeZone.SelectedItem).Id;

            //Page format
            FormatSettings.PageWidth = ctlPageWidth.Text;
            FormatSettings.PageBorder = ctlPageBorder.Text;
            FormatSettings.PageAlign = EAlign.LcrOptionToEnum(cboPageAlign.SelectedIndex);
            FormatSettings.SpaceBetweenQuestions = ctlSpaceBetweenQuestions.Text;
            FormatSettings.QuestWidth = ctlQuestWidth.Text;
            FormatSettings.QuestIndentWidth = ctlQuestIndentWidth.Text;
            FormatSettings.QuestAlign = EAlign.LcrOptionToEnum(cboQuestAlign.SelectedIndex);
            FormatSettings.ScreenBackgroundColor = ctlScreenBackgroundColor.Color;
            FormatSettings.PageBackgroundColor = ctlPageBackgroundColor.Color;
            FormatSettings.QuestBackgroundColor = ctlQuestBackgroundColor.Color;
            FormatSettings.AltColor1 = ctlAltColor1.Color;
            FormatSettings.AltColor2 = ctlAltColor2.Color;

            //Headers and footers
            FormatSettings.QuestHeader1 = ctlQuestHeader1.FormattedText;
            FormatSettings.QuestHeader2 = ctlQuestHeader2.FormattedText;
            FormatSettings.QuestQuestion = ctlQuestQuestion.FormattedText;
            FormatSettings.QuestFooter = ctlQuestFooter.FormattedText;
            // The page header and footer editors also write text through the callbacks given in
            // Load; these lines assign their current FormattedText objects.
            FormatSettings.PageHeader = ctlPageHeader.FormattedText;
            FormatSettings.PageFooter = ctlPageFooter.FormattedText;
            FormatSettings.HtmlHead = txtHtmlHead.Text.Trim();

            //Progress bar
            if (chkShowProgBar.Checked)
            {
                if (cboProgBarPosition.SelectedIndex == 0)
                {
                    FormatSettings.ProgressBarSettings.Position = ZaldeVia.Modules.EProgressBarPosition.Enum.TOP;
                }
                else
                {
                    FormatSettings.ProgressBarSettings.Position = ZaldeVia.Modules.EProgressBarPosition.Enum.BOTTOM;
                }
            }
            else
            {
                FormatSettings.ProgressBarSettings.Position = ZaldeVia.Modules.EProgressBarPosition.Enum.NONE;
            }

            FormatSettings.ProgressBarSettings.StartPercent = ctlProgBarStart.Text;
            FormatSettings.ProgressBarSettings.EndPercent = ctlProgBarEnd.Text;

            FormatSettings.ProgressBarSettings.UsePercentToSee = optProgressOnQuestionsSeen.Checked;
            // The percent value is stored only in questions-seen mode; in position mode the
            // previous PercentToSee is kept.
            if (optProgressOnQuestionsSeen.Checked)
            {
                FormatSettings.ProgressBarSettings.PercentToSee = ctlProgBarPercentSee.Text;
            }
            FormatSettings.ProgressBarSettings.Align = EAlign.LcrOptionToEnum(cboProgBarAlign.SelectedIndex);
            FormatSettings.ProgressBarSettings.Width = ctlProgBarWidth.Text;
            FormatSettings.ProgressBarSettings.BackGroundColor = ctlProgBarBackgroundColor.Color;
            FormatSettings.ProgressBarSettings.BarColor = ctlProgBarBarColor.Color;
            FormatSettings.ProgressBarSettings.BarBackGroundColor = ctlProgBarBarBackgroundColor.Color;
            FormatSettings.ProgressBarSettings.TextColor = ctlProgBarTextColor.Color;

            //Browser settings
            FormatSettings.DisableBrowserBackButton = chkDisableBackButton.Checked;
            FormatSettings.SimpleBrowser.UseSimpleBrowser = chkUseSimpleBrowser.Checked;
            FormatSettings.SimpleBrowser.UseFullScreen = optFullScreen.Checked;
            FormatSettings.SimpleBrowser.ScreenWidth = ctlSimpleBrowserWidth.TextAsLong;
            FormatSettings.SimpleBrowser.ScreenHeight = ctlSimpleBrowserHeight.TextAsLong;
            FormatSettings.SimpleBrowser.CloseText = txtCloseText.Text;

            //Error messages
            FormatSettings.ErrMsgManager = ctlErrorMessages.ErrMsgManager;

            //Advanced tab
            FormatSettings.SaveUserAgent = chkSaveUserAgent.Checked;
            FormatSettings.SaveIpAddress = chkSaveIpAddress.Checked;
            FormatSettings.SaveTimePerPage = chkSaveTimePerPage.Checked;
            FormatSettings.RequireModernBrowsers = chkRequireModernBrowsers.Checked;
            FormatSettings.UseCustomHtmlDocType = chkHtmlDocType.Checked;
            FormatSettings.CustomDocType = txtCustomDocType.Text;
            FormatSettings.RemoveMetaTags = chkRemoteMetaTags.Checked;
            // Index 0 is Period and index 1 is Comma or Period.
            FormatSettings.AllowCommaAsDecimal = (cboDecimalComma.SelectedIndex == 1);

            //Server Settings
            ServerSettings.MaxDatabaseFields = txtMaxFieldsPerTable.Text;
            ServerSettings.RespNumStart = txtRespondentNumberStart.Text;
        }

        /// <summary>
        /// Works in two passes on preview clones of the current study, so the study itself is not
        /// changed. The first pass checks the format settings against a study containing only one
        /// new text question; the second pass checks the real questions.
        /// </summary>
        public void ShowPreview()
        {
            //Verify styles
            Study studyPreviewStyle = GlobalVariablesSingleton.Study.GetPreviewClone();
            studyPreviewStyle.FormatSettings = FormatSettings.GetPreviewClone();
            studyPreviewStyle.QuestionManager.Add(new TextQuestion());
            studyPreviewStyle.PreparePreviewStudy(GlobalVariablesSingleton.Study);
            VerifyResultCollection verifyResults;
            // A false return from StudyVerify stops the preview with no further message from this
            // method.
            if (!studyPreviewStyle.StudyVerify(out verifyResults))
            {
                return;
            }

            // Errors found with only the single test question are shown before the full question
            // list is built.
            if (verifyResults.ErrorCount > 0)
            {
                studyPreviewStyle.ShowVerifyForm(verifyResults, false, false, null, null);
                return;
            }

            //Verify study
            studyPreviewStyle = GlobalVariablesSingleton.Study.GetPreviewClone();
            studyPreviewStyle.FormatSettings = FormatSettings.GetPreviewClone();
            // Each question is cloned into the preview study; the index runs from 0 to Count - 1.
            for (int i = 0; i <= GlobalVariablesSingleton.Study.QuestionManager.Count - 1; i++)
            {
                studyPreviewStyle.QuestionManager.Add(GlobalVariablesSingleton.Study.QuestionManager[i].Clone());
            }
            StudyHelpers.AddPreviewStudyComponents(studyPreviewStyle, GlobalVariablesSingleton.Study);
            studyPreviewStyle.PreparePreviewStudy(GlobalVariablesSingleton.Study);
            if (!studyPreviewStyle.StudyVerify(out verifyResults))
            {
                return;
            }

            // The whole study is previewed only when the second pass finds no errors; otherwise
            // its verify results are shown instead.
            if (verifyResults.ErrorCount == 0)
            {
                //and preview.
                var previewManager = new PreviewManager(_licenseManager);
                previewManager.PreviewStudy(studyPreviewStyle, EPreviewType.Enum.STUDY, 0);
            }
            else
            {
                studyPreviewStyle.ShowVerifyForm(verifyResults, false, false, null, null);
            }
        }

        /// <summary>
        /// Runs the checks in tab order and stops at the first failure, selecting that tab and, for
        /// most checks, focusing the field before returning false.
        /// </summary>
        public bool Verify()
        {
            // The beginning value must lie from 0 to 100 and the ending value must be at most 100.
            if (!ctlProgBarStart.VerifyBetween(lblProgBarStart.Text, 0, 100))
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lProgressBarTab];
                ctlProgBarStart.Focus();
                return false;
            }

            if (!ctlProgBarEnd.VerifyLessThanOrEqual(lblProgBarEnd.Text, 100))
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lProgressBarTab];
                ctlProgBarEnd.Focus();
                return false;
            }

            // Start is compared with end only when end parses as a number; for example, start 20
            // and end 10 fail here, while start 10 and end 20 pass.
            if (ctlProgBarEnd.IsNumericValue() && !ctlProgBarStart.VerifyLessThanOrEqual(lblProgBarStart.Text, NumericHelpers.StringToDouble(ctlProgBarEnd.Text, false)))
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lProgressBarTab];
                ctlProgBarStart.Focus();
                return false;
            }

            // The percent field is checked only in questions-seen mode, the only mode in which
            // Save stores it.
            if (optProgressOnQuestionsSeen.Checked && !ctlProgBarPercentSee.VerifyBetween(lblProgBarPercentSee.Text, 0, 100))
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lProgressBarTab];
                ctlProgBarPercentSee.Focus();
                return false;
            }

            // The size boxes are checked only while enabled, which EnableUseSimpleBrowser allows
            // only when the simple browser is on and the window-size option is selected.
            if (ctlSimpleBrowserWidth.Enabled)
            {
                if (!ctlSimpleBrowserWidth.VerifyIsNumeric(lblSimpleBrowserWidth.Text))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lBrowserSettingsTab];
                    ctlSimpleBrowserWidth.Focus();
                    return false;
                }
            }

            if (ctlSimpleBrowserHeight.Enabled)
            {
                if (!ctlSimpleBrowserHeight.VerifyIsNumeric(lblSimpleBrowserHeight.Text))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lBrowserSettingsTab];
                    ctlSimpleBrowserHeight.Focus();
                    return false;
                }
            }

            if (!ctlErrorMessages.Verify())
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lErrorMessagesTab];
                return false;
            }

            // The custom doctype is checked only while its option is on.
            if (chkHtmlDocType.Checked)
            {
                if (!txtCustomDocType.Verify("Custom HTML Doc Type"))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lAdvancedTab];
                    return false;
                }
            }

            // Values from 80 to 5000 inclusive pass; for example, 79 and 5001 fail, while 80 and
            // 5000 pass.
            if (txtMaxFieldsPerTable.TextAsDouble < 80 ||
                txtMaxFieldsPerTable.TextAsDouble > 5000)
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lAdvancedTab];
                txtMaxFieldsPerTable.Focus();
                System.Windows.Forms.MessageBox.Show(this, "The value for 'Max Fields Per Database Table' must be greater than 80 and less than 5000 (default is 300).", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // A blank respondent start is accepted; otherwise it must lie from 1 to 99999999
            // inclusive.
            if (txtRespondentNumberStart.Text != "")
            {
                if (txtRespondentNumberStart.TextAsDouble < 1 ||
                    txtRespondentNumberStart.TextAsDouble > 99999999)
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lAdvancedTab];
                    txtRespondentNumberStart.Focus();
                    System.Windows.Forms.MessageBox.Show(this, "The value for 'Respondent Number Start' must be greater than 0 and less than 99999999 (default is blank).", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            return true;
        }

        private void UpdateProgBarPercentSee()
        {
            // The estimated-percent caption and field are usable only in questions-seen mode.
            lblProgBarPercentSee.Enabled = optProgressOnQuestionsSeen.Checked;
            ctlProgBarPercentSee.Enabled = optProgressOnQuestionsSeen.Checked;
        }

        public IEnumerable<IJintControl> GetControls()
        {
            return null;
        }

        private void GlobalSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //save start and stop positions
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting("Study_Settings.TabIndex", tabSettings.SelectedIndex);
            GlobalVariablesSingleton.FormSettings.Save();
        }
    }
}
