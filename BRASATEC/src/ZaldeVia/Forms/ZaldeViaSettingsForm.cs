/*
 * A modal settings dialog that edits folder paths, the local test server port and the update-check
 * choice. The caller sets the public properties first, Load copies them into the controls, and OK
 * runs Verify and then Save, which copies the edited values back into the properties before
 * setting DialogResult. Cancel closes the dialog without running Save, so the properties keep
 * their incoming values. The Browse buttons open a folder picker for their text box, and
 * GetControls exposes the controls to Jint scripting under fixed names.
 */
namespace BRASATEC.ZaldeVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AldeTix.Wcf.Classes;
    using AldeTix.Wcf.Interfaces;
    using global::WPF.Core;

    public partial class ZaldeViaSettingsForm : Form, IJintControlProviderForm
    {
        /// <summary>
        /// Used only by the custom message box that asks for confirmation of a non-dynamic port in
        /// Verify.
        /// </summary>
        private readonly IDialogService _dialogService;

        public ZaldeViaSettingsForm(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The four folder properties are both input and output: Load shows them, Save overwrites
        /// them only after Verify passes, and BrowseClick uses them as the picker's start folder
        /// when the text box holds no existing directory.
        /// </summary>
        [Browsable(false)]
        public string DefaultStudiesFolder { get; set; }

        [Browsable(false)]
        public string GraphicsLibraryFolder { get; set; }

        [Browsable(false)]
        public string LibraryFolder { get; set; }

        [Browsable(false)]
        public string StylesLibraryFolder { get; set; }

        /// <summary>
        /// Load always overwrites this value, so any value a caller sets before showing the dialog
        /// is replaced.
        /// </summary>
        [Browsable(false)]
        public string HelpContextId { get; set; }

        [Browsable(false)]
        public bool AutoCheckUpdates { get; set; } = false;

        /// <summary>
        /// Verify compares the typed port against this value, so re-accepting an unchanged port
        /// never triggers the dynamic-range prompt.
        /// </summary>
        [Browsable(false)]
        public int PortNumber { get; set; } = 0;

        [Browsable(false)]
        public bool CheckForRandomPort { get; set; } = false;

        /// <summary>
        /// Only the three options handled in UpdateCheckToUI have a combo entry; any other value
        /// leaves the combo without a new selection.
        /// </summary>
        [Browsable(false)]
        public BRASATEC.Application.WebUpdateCheckOptions UpdateCheck { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each Browse handler passes its own text box, a picker title and the matching property as
        /// the fallback start folder.
        /// </summary>
        private void cmdDefaultStudiesFolderBrowse_Click(System.Object sender, System.EventArgs e)
        {
            BrowseClick(txtDefaultStudiesFolder, "Choose a New Default Studies Folder", DefaultStudiesFolder);
        }

        private void cmdGraphicsLibraryFolderBrowse_Click(System.Object sender, System.EventArgs e)
        {
            BrowseClick(txtGraphicsLibraryFolder, "Choose a New Graphics Library Folder", GraphicsLibraryFolder);
        }

        private void cmdLibraryFolderBrowse_Click(System.Object sender, System.EventArgs e)
        {
            BrowseClick(txtLibraryFolder, "Choose a New Question Library Folder", LibraryFolder);
        }

        /// <summary>
        /// cmdOk has no DialogResult set in the designer, so the dialog stays open after a failed
        /// Verify; only the assignment below closes it.
        /// </summary>
        private void cmdOk_Click(System.Object sender, System.EventArgs e)
        {
            // If the verify fails, don't bother with the rest
            if (!Verify())
            {
                return;
            }

            Save();
            DialogResult = DialogResult.OK;
        }

        private void cmdStylesLibraryFolderBrowse_Click(System.Object sender, System.EventArgs e)
        {
            BrowseClick(txtStylesLibraryFolder, "Choose a New Styles Library Folder", StylesLibraryFolder);
        }

        /// <summary>
        /// Runs once when the form loads, after the caller has set the properties; AllowDecimal is
        /// turned off here so the port box accepts whole numbers only.
        /// </summary>
        private void dlgZaldeViaSettings_Load(System.Object sender, System.EventArgs e)
        {
            HelpContextId = "HID_WEB_SETTINGS_2";
            txtDefaultStudiesFolder.Text = DefaultStudiesFolder;
            txtStylesLibraryFolder.Text = StylesLibraryFolder;
            txtGraphicsLibraryFolder.Text = GraphicsLibraryFolder;
            txtLibraryFolder.Text = LibraryFolder;
            txtLocalTestServerPortNumber.Text = PortNumber.ToString();
            txtLocalTestServerPortNumber.AllowDecimal = false;
            chkRandomPort.Checked = CheckForRandomPort;
            UpdateCheckToUI();
        }

        /// <summary>
        /// Handled is set so the default help processing does not also run after the topic is
        /// shown.
        /// </summary>
        private void ZaldeViaSettingsForm_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }

        #endregion
        
        /// <summary>
        /// TrimEnd removes every trailing backslash, e.g. "C:\Studies\\" becomes "C:\Studies" and a
        /// drive root "D:\" becomes "D:".
        /// </summary>
        private void Save()
        {
            DefaultStudiesFolder = txtDefaultStudiesFolder.Text.TrimEnd(new char[]{'\\'});
            StylesLibraryFolder = txtStylesLibraryFolder.Text.TrimEnd(new char[]{'\\'});
            GraphicsLibraryFolder = txtGraphicsLibraryFolder.Text.TrimEnd(new char[]{'\\'});
            LibraryFolder = txtLibraryFolder.Text.TrimEnd(new char[]{'\\'});
            CheckForRandomPort = chkRandomPort.Checked;
            PortNumber = txtLocalTestServerPortNumber.TextAsLong;
            UIToUpdateCheck();
        }

        /// <summary>
        /// The checks stop at the first failure, but each VerifyTextBox call can create folders on
        /// disk, so earlier folders may already exist when a later check fails. Because
        /// VerifyTextBox rewrites each text box to its full path first, the styles comparison
        /// further down sees the normalized path.
        /// </summary>
        private bool Verify()
        {
            // Make sure the folder is valid
            if (!VerifyTextBox(txtDefaultStudiesFolder, fraDefaultStudiesFolder))
                return false;

            // Make sure the folder is valid
            if (!VerifyTextBox(txtStylesLibraryFolder, fraStylesLibraryFolder))
                return false;

            // Make sure the folder is valid
            if (!VerifyTextBox(txtGraphicsLibraryFolder, fraGraphicsLibraryFolder))
                return false;

            // Make sure the folder is valid
            if (!VerifyTextBox(txtLibraryFolder, fraLibraryFolder))
                return false;

            // The comparison ignores case, so a styles folder that differs from ApplicationPath +
            // "\Styles" only in letter case is still rejected.
            if ((string.Compare(txtStylesLibraryFolder.Text.Trim(), BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.ApplicationPath + "\\Styles", StringComparison.OrdinalIgnoreCase) == 0))
            {
                MessageBox.Show("The " + fraStylesLibraryFolder.Text + " cannot be the system styles folder.  Please enter a different folder name.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtStylesLibraryFolder.Focus();
                return false;
            }

            // When the value is outside 1 to 65535, focus returns to the port box and the dialog
            // stays open.
            if (!txtLocalTestServerPortNumber.VerifyBetween(fraLocalTestServerPortNumber.Text, 1, 65535))
            {
                txtLocalTestServerPortNumber.Focus();
                return false;
            }

            // The prompt appears only for a changed port below 49152: with PortNumber 8080,
            // keeping 8080 passes silently, 8081 prompts, and 50000 passes.
            if (txtLocalTestServerPortNumber.TextAsLong != PortNumber && txtLocalTestServerPortNumber.TextAsLong < 49152)
            {
                // Dynamic ports start at 49152 as of IANA, even though Windows still uses the older defaults
                // for netstat
                const int cmdOk = 2;
                string msg = string.Format("The value for \"{0}\" is not a dynamic port number.  Although you may not experience problems with this port, dynamic port numbers are preferred.  Dynamic port numbers range from {1} to {2}.\n\nAre you sure you want to use a non-dynamic port number?", fraLocalTestServerPortNumber.Text, 49152, 65535);
                // A result equal to 2 rejects the port and keeps the dialog open; any other result
                // accepts it.
                if (BRASATEC.ZaldeVia.Modules.CustomMessageBoxGlobals.MsgBoxCustom(_dialogService, msg, MessageBoxIcon.Exclamation, "&Use Non-Dynamic Port", "Cancel", "", cmdOk) == cmdOk)
                {
                    return false;
                }
            }

            return true;
        }

        #region UI Updates

        /// <summary>
        /// Maps each option to the position of its text in the combo's item list, so the order of
        /// the designer items must match these indexes.
        /// </summary>
        private void UpdateCheckToUI()
        {
            switch (UpdateCheck)
            {
                case BRASATEC.Application.WebUpdateCheckOptions.MustAndSuggestedUpdate:
                    cboUpdates.SelectedIndex = 0;
                    break;

                case BRASATEC.Application.WebUpdateCheckOptions.MustUpdateOnly:
                    cboUpdates.SelectedIndex = 1;
                    break;

                case BRASATEC.Application.WebUpdateCheckOptions.NeverCheck:
                    cboUpdates.SelectedIndex = 2;
                    break;
            }
        }

        /// <summary>
        /// The combo is a DropDownList, so its index is 0 to 2 unless nothing is selected; at -1 no
        /// case matches and UpdateCheck keeps its previous value.
        /// </summary>
        private void UIToUpdateCheck()
        {
            switch (cboUpdates.SelectedIndex)
            {
                case 0:
                    UpdateCheck = BRASATEC.Application.WebUpdateCheckOptions.MustAndSuggestedUpdate;
                    break;

                case 1:
                    UpdateCheck = BRASATEC.Application.WebUpdateCheckOptions.MustUpdateOnly;
                    break;

                case 2:
                    UpdateCheck = BRASATEC.Application.WebUpdateCheckOptions.NeverCheck;
                    break;
            }
        }


        #endregion

        /// <summary>
        /// The text box keeps its current text unless the picker returns Ok. The form's Handle is
        /// passed as the owner window of the picker.
        /// </summary>
        private void BrowseClick(TextBox txtFolder, string strDescription, string strDefaultValue)
        {
            string folder;

            // Start out in the selected folder
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(txtFolder.Text))
            {
                folder = txtFolder.Text;
            }
            else
            {
                folder = strDefaultValue;
            }

            using (var browseFolder = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog())
            {
                browseFolder.IsFolderPicker = true;
                browseFolder.Title = strDescription;
                browseFolder.InitialDirectory = folder;

                // Result will be OK if the user chose a folder, or Cancel if the user cancelled.
                if ( BRASATEC.LighthouseStudio.Modules.JintMethods.ShowDialog(browseFolder, Handle) == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                {
                    txtFolder.Text = browseFolder.FileName; // folder chosen!
                }
            }
        }

        /// <summary>
        /// Creating the folder and its parents doubles as the validity test. The group box caption
        /// fills both {0} placeholders in the error text, and on failure focus moves to the
        /// offending text box.
        /// </summary>
        private static bool VerifyTextBox(TextBox txtFolder, GroupBox fraFolder)
        {
            string strTitle = fraFolder.Text;
            if (global::Shared.FileHelpers.FileMethods.CreateFolderAndParentFolders(txtFolder.Text) == false)
            {
                BRASATEC.LighthouseStudio.Modules.JintMethods.ShowMessageBox(
                    null, string.Format("The {0} ({1}) could not be created.  Please specify a valid path for the {0}.", strTitle, txtFolder.Text),
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                txtFolder.Focus();
                return false;
            }
            else
            {
                // Clean the text up (full path, etc.)
                txtFolder.Text = new Alphaleonis.Win32.Filesystem.DirectoryInfo(txtFolder.Text).FullName;
                return true;
            }
        }

        /// <summary>
        /// The iterator builds new wrapper objects on each enumeration, pairing each control with
        /// the fixed name string it is exposed under.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormZaldeViaSettings");
            yield return new JintWinFormsTextBox(txtDefaultStudiesFolder, "TextBoxDefaultStudies");
            yield return new JintWinFormsButton(cmdDefaultStudiesFolderBrowse, "ButtonDefaultStudiesBrowse");
            yield return new JintWinFormsTextBox(txtStylesLibraryFolder, "TextBoxUserStylesLibrary");
            yield return new JintWinFormsButton(cmdStylesLibraryFolderBrowse, "ButtonUserStylesLibraryBrowse");
            yield return new JintWinFormsTextBox(txtGraphicsLibraryFolder, "TextBoxGraphicsLibrary");
            yield return new JintWinFormsButton(cmdGraphicsLibraryFolderBrowse, "ButtonGraphicsLibraryBrowse");
            yield return new JintWinFormsTextBox(txtLocalTestServerPortNumber, "TextBoxPort");
            yield return new JintWinFormsCheckBox(chkRandomPort, "CheckboxRandomPort");
            yield return new JintWinFormsComboBox(cboUpdates, "ComboboxUpdates");
            yield return new JintWinFormsButton(cmdOk, "ButtonOK");
            yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
        }

        /// <summary>
        /// These explicit interface members forward to the Form's own Name and ShowDialog.
        /// </summary>
        string IJintControlProvider.Name => Name;
        DialogResult IJintControlProviderForm.ShowDialog() => ShowDialog();
        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent) => ShowDialog(parent);
    }
}
