/*
 * Lets the user choose which parts of a study to print, as text or as a graphical PDF or HTML
 * file, writes the result into a "Print Study" folder under the project folder, and can open it
 * with a shell verb. The checkable tree is filled from the study for the current print method, and
 * it is written back to the study before each method switch, print or close. m_bModified tracks
 * whether the settings still need saving to the study file. Study must be set before the form
 * loads, because Load restores the saved settings and that fires the radio handlers that fill the
 * tree. QuickPrint is a separate path that asks for a file name and writes a text print through a
 * caller's IQuickPrint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using AldeTix.Wcf.Interfaces;
using AlphaFSDirectory = Alphaleonis.Win32.Filesystem.Directory;
using AlphaFSFile = Alphaleonis.Win32.Filesystem.File;
using AlphaFSFileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using AlphaFSPath = Alphaleonis.Win32.Filesystem.Path;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.ZaldeVia.Forms
{
    public class PrintStudySettingsForm: Form, IJintControlProviderForm, global::LighthouseStudio.Core.Interfaces.IPrintStudyProgress
    {
        readonly global::WPF.Core.IDialogService _dialogService;
        readonly ZalmeRex.Core.ILicenseManager _licenseManager;
        /// <summary>
        /// Set by the checkbox handler, by method switches and by SaveTreeView when the study
        /// reports a change; cleared only by Load and by a successful Save.
        /// </summary>
        bool m_bModified = false;
        /// <summary>
        /// Stays 0 until the first LoadTreeView call, so the radio handlers can tell that there is
        /// no tree yet to save back.
        /// </summary>
        EPrintMethod.Enum m_enumPrintMethod;
        /// <summary>
        /// Full form height with the progress bar visible, captured in Load.
        /// </summary>
        private int m_lShowStatus;
        /// <summary>
        /// Form height with the strip from the progress bar's top to the client bottom cut off,
        /// captured in Load.
        /// </summary>
        private int m_lHideStatus;
        private readonly bool m_isInitializingComponent;

        private IContainer components;
        public ToolTip ToolTipMain;
        public ProgressBar pbProgress;
        public Button cmdPrintToFile;
        public Button cmdClose;
        public CheckBox chkOpenFile;
        public brasatecCheckTreeView tvPrint;
        public RadioButton optGraphicalView;
        public RadioButton optTextView;
        public GroupBox frmPrintMethod;
        public RadioButton optGraphicalHtml;
        public RadioButton optGraphicalPdf;
        private Panel panel1;

        public PrintStudySettingsForm( global::WPF.Core.IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager )
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            // Set the initialization flag to True BEFORE InitializeComponent
            // to prevent a flow of events that interfere with initialization and startup performance.
            m_isInitializingComponent = true;
            InitializeComponent();
            // Set the initialization flag to False AFTER InitializeComponent.
            // Refer to the note above about performance.
            m_isInitializingComponent = false;
        }

        public string HelpContextId { get; set; }


        public BRASATEC.ZaldeVia.Classes.Study Study { get; set; }

        #region IPrintStudyProgress Members

        /// <summary>
        /// Write-only. true resets the bar, grows the form to reveal it and disables the whole form
        /// so no input arrives during a print; false shrinks the form back and re-enables it.
        /// </summary>
        public bool ShowProgress
        {
            set
            {
                pbProgress.Value = 0;
                pbProgress.Enabled = value;
                Height = value ? m_lShowStatus : m_lHideStatus ;
                Enabled = !value;
            }
        }

        /// <summary>
        /// Expects a fraction from 0 to 1 and scales it to the bar's default 0 to 100 range, e.g.
        /// 0.425 becomes 42. DoEvents lets the bar repaint while the print runs on the UI thread.
        /// </summary>
        public double Progress
        {
            set
            {
                pbProgress.Value = (int)(value * 100);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        #endregion

        void cmdClose_Click( object sender, EventArgs e )
        {
            Close();
        }

        /// <summary>
        /// Pushes the tree into the study, then saves the study file, then prints in the current
        /// method; the Save result is not checked, so a failed save does not stop the print.
        /// </summary>
        void cmdPrintToFile_Click( object sender, EventArgs e )
        {
            string strShellOperation = "";
            bool bPrinted = false;
            string strShellError = "";

            SaveTreeView();

            try
            {
                // Output always goes to a "Print Study" subfolder of the project folder, created
                // on first use.
                string strPath = AlphaFSPath.Combine( Study.GetProjectFolder(true), "Print Study" );
                if( !AlphaFSDirectory.Exists( strPath ) )
                    AlphaFSDirectory.CreateDirectory( strPath );

                string strFileToShell = "";
                Save();

                if( m_enumPrintMethod == EPrintMethod.Enum.TEXT )
                {
                    Cursor = Cursors.WaitCursor;

                    IPrintToFile oPrintToFile = new PrintToText();
                    // The text print is always named after the study, e.g. a study "Brand" gives
                    // "...\Print Study\Brand.txt", overwriting any earlier print.
                    strFileToShell = strPath + "\\" + Study.Name + ".txt";
                    oPrintToFile.StartPrint(strFileToShell, Study.Name);

                    ((IPrintStudy)Study).PrintToFile(oPrintToFile, null, false);

                    oPrintToFile.EndPrint();
                    bPrinted = true;
                    strShellOperation = oPrintToFile.ShellOperation;
                    Cursor = Cursors.Default;
                }
                else if( m_enumPrintMethod == EPrintMethod.Enum.GRAPHICAL )
                {
                    ShowProgress = true;
                    // Progress<T> captures the UI synchronization context here, so each update
                    // runs on the UI thread and goes through the Progress setter. A null return
                    // means nothing was produced and leaves bPrinted false.
                    string sFoundFile = Study.PrintGraphical(TypeFromCombo(), strPath, new Progress<ProgressUpdate>(p => Progress = p.Value));
                    ShowProgress = false;
                    bPrinted = sFoundFile != null;
                    strFileToShell = sFoundFile;
                    strShellOperation = "Open";
                }

                if( bPrinted && chkOpenFile.CheckState == CheckState.Checked )
                {
                    // ShellOperation may list several '|'-separated verbs. Each verb is tried in
                    // turn until one returns an empty error string, and only the last error is
                    // shown if none succeeds.
                    var actions = strShellOperation.Split('|');

                    foreach( var action in actions )
                    {
                        strShellError = SystemHelpers.ShellExecute( action, strFileToShell, ProcessWindowStyle.Normal, "", "" );
                        if( strShellError.Length == 0 )
                            break;
                    }

                    if( strShellError.Length > 0 )
                        JintMethods.ShowMessageBox(this,
                            String.Format( GlobalStrings.STR_SHELL_EXEC_FAILED, strFileToShell, strShellError ),
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1 );
                }
            }
            catch( Exception e2 )
            {
                // Restores the cursor and shrinks the progress strip, because either branch may
                // have changed them before throwing.
                Cursor = Cursors.Default;
                ShowProgress = false;
                JintMethods.ShowMessageBox(this, "The following error occurred while printing to file:\n\n" + e2.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Maps the graphical sub-option to a print method. When neither radio is checked, for
        /// example after a study saved as Text, this gives Pdf.
        /// </summary>
        BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod TypeFromCombo()
        {
            // PDF is returned unless HTML is checked.
            if (optGraphicalHtml.Checked)
                return BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Html;
            return BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Pdf;
        }


        /// <summary>
        /// Does nothing without a Study, which leaves the controls at their designer state.
        /// Checking a radio here fires its CheckedChanged handler, which loads the tree for that
        /// method.
        /// </summary>
        void dlgPrintStudy_Load( object sender, EventArgs e )
        {
            if( Study == null )
                return;

            HelpContextId = "HID_WEB_PrintSurvey";

            tvPrint.HelpContextId = HelpContextId;

            chkOpenFile.CheckState = Study.PrintSettings.AutoOpenFile ? CheckState.Checked : CheckState.Unchecked;
            optGraphicalPdf.Checked = (Study.PrintSettings.PrintMethod == BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Pdf);
            optGraphicalHtml.Checked = (Study.PrintSettings.PrintMethod == BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Html);
            // Text disables the PDF/HTML choices. Any other method selects the graphical view,
            // which leaves the sub-radios as set above.
            if( Study.PrintSettings.PrintMethod == BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Text )
            {
                optTextView.Checked = true;
                optGraphicalPdf.Enabled = optGraphicalHtml.Enabled = false;
            }
            else
            {
                optGraphicalView.Checked = true;
                optGraphicalPdf.Enabled = optGraphicalHtml.Enabled = true;
            }

            // The assignments above fire the checkbox and radio handlers, which set the flag, so
            // it is cleared here to open the form unmodified.
            m_bModified = false;
            m_lShowStatus = Height;
            // At the designer sizes, ClientSize.Height 498 minus pbProgress.Top 475 removes 23
            // pixels, which hides the bar below the buttons.
            m_lHideStatus = Height - ( ClientSize.Height - pbProgress.Top );
            ShowProgress = false;
        }


        /// <summary>
        /// SaveTreeView runs first so that edits made in the tree since the last switch count
        /// toward the prompt. If nothing changed, the result stays None, no case matches and the
        /// form closes.
        /// </summary>
        void dlgPrintStudy_FormClosing( System.Object eventSender, System.Windows.Forms.FormClosingEventArgs eventArgs )
        {
            DialogResult ResultOfDialog = DialogResult.None;

            if( Study == null )
                return;

            SaveTreeView();

            if( m_bModified )
                ResultOfDialog = JintMethods.ShowMessageBox(this, "Save Changes?", "Lighthouse Studio", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            try
            {
                switch ( ResultOfDialog )
                {
                    case DialogResult.Yes:
                        if( Save() == false )
                            break;
                        break;
                    case DialogResult.No:
                        // No reopens the study from its own file through OpenExisting instead of
                        // keeping the unsaved settings.
                        Study.OpenExisting( Study.Filename );
                        break;
                    case DialogResult.Cancel:
                        eventArgs.Cancel = true;
                        break;
                }
            }
            catch (StudyConversionCancelException)
            {
                eventArgs.Cancel = true;
            }
            catch( Exception e )
            {
                JintMethods.ShowMessageBox(this, "A study file error occurred:\n\n" + e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                eventArgs.Cancel = true;
            }
        }

        /// <summary>
        /// Runs for both checking and unchecking, and only the checked branch respects the
        /// initialization guard. The PDF/HTML sub-choices follow this radio's state.
        /// </summary>
        void optGraphicalView_CheckedChanged( System.Object sender, System.EventArgs e )
        {
            if( ( ( RadioButton ) sender ).Checked )
            {
                if (m_isInitializingComponent)
                    return;

                // The old tree is saved under the old method before LoadTreeView overwrites
                // m_enumPrintMethod. In the reverse order the nodes would be stored under the new
                // method.
                if( m_enumPrintMethod != 0 )
                {
                    m_bModified = true;
                    SaveTreeView();
                }
                LoadTreeView( EPrintMethod.Enum.GRAPHICAL );

                optGraphicalPdf.Enabled = optGraphicalHtml.Enabled = true;
            }
            else
            {
                optGraphicalPdf.Enabled = optGraphicalHtml.Enabled = false;
            }
        }



        private void chkOpenFile_CheckStateChanged( object sender, EventArgs e )
        {
            m_bModified = true;
        }

        /// <summary>
        /// Mirrors the graphical handler. The sub-radios are disabled by the graphical handler's
        /// unchecked branch, because checking this radio unchecks that one.
        /// </summary>
        void optTextView_CheckedChanged( System.Object sender, System.EventArgs e )
        {
            if( ( ( RadioButton ) sender ).Checked )
            {
                if (m_isInitializingComponent)
                    return;

                if( m_enumPrintMethod != 0 )
                {
                    m_bModified = true;
                    SaveTreeView();
                }
                LoadTreeView( EPrintMethod.Enum.TEXT );
            }
        }


        /// <summary>
        /// Asks for a target file, updates the study's print path, file name and text type from the
        /// choice, then writes the caller's content with the chosen printer and optionally opens
        /// the result. Errors, including a read-only target, are caught and shown in a message box.
        /// </summary>
        public void QuickPrint( string strTitle, BRASATEC.ZaldeVia.Classes.Study oStudy, IQuickPrint oQuickPrint )
        {
            string strFileExt = "";
            string strFilter;
            StringBuilder sbFilters = new StringBuilder();
            int i1Counter = 0;

            IPrintToFile[] oPrintToFiles = {new PrintToText()};

            string strFile = "";
            string strShellError = "";
            string strDlgTitle = "Print Study to File - " + strTitle;

            // The bound of 0 means a single pass over index 0, the only entry in oPrintToFiles.
            for ( int i1NextFilter = 0; i1NextFilter <= 0; i1NextFilter++ )
            {
                if( sbFilters.ToString() != "" )
                    sbFilters.Append("|");

                strFilter = oPrintToFiles[i1NextFilter].Filter;
                if ( i1NextFilter == ( int ) oStudy.PrintSettings.TextType)
                {
                    i1Counter = i1NextFilter;
                    // Takes the filter text from its last '.' onward as the default extension,
                    // e.g. a filter ending in "*.txt" gives ".txt".
                    strFileExt = strFilter.Substring( (strFilter == "" ? 0: strFilter.LastIndexOf('.') + 1)-1 );
                }
                sbFilters.Append(strFilter);
            }

            string strFileName = oStudy.PrintSettings.TextFile;
            string strDirectory = oStudy.PrintSettings.Path;
            // The stored path is concatenated directly with the file name, so it is expected to
            // end in a backslash, as the dir stored below does.
            if( AlphaFSDirectory.Exists( strDirectory ) == false )
                strDirectory = GlobalVariablesSingleton.CurrentDirectory + "\\";

            if ( strFileName ==  "" )
                strFileName = "Print Study" + strFileExt;

            string strFullName = strDirectory + strFileName;
            try
            {
                // Prompt for the output format
                using ( SaveFileDialog SaveDialog = new SaveFileDialog
                {
                    FileName        = strFileName,
                    InitialDirectory= strDirectory,
                    Title           = strDlgTitle,
                    Filter          = sbFilters.ToString(),
                    FilterIndex     = i1Counter - 1,
                    OverwritePrompt = false
                } )
                {

                    if ( JintMethods.ShowDialog( SaveDialog, this ) == DialogResult.Cancel )
                        return;

                    strFullName = SaveDialog.FileName;
                    // Splits the chosen path. For "C:\out\report.txt", dir is "C:\out\" (7
                    // characters), offset is 8 and dotPos is 14, so strFileName is "report" and
                    // strFileExt is ".txt".
                    string dir = strFullName.Substring( 0, strFullName == "" ? 0 : strFullName.LastIndexOf( '\\' ) + 1 );
                    int offset = 1 + dir.Length;
                    int dotPos = strFullName == "" ? 0 : strFullName.LastIndexOf( '.' ) + 1;

                    strFileName = strFullName.Substring( offset - 1, dotPos - offset );

                    strFileExt = strFullName.Substring( dotPos - 1 );

                    strFilter = oPrintToFiles[SaveDialog.FilterIndex - 1].Filter;
                    var extensions = FileFilters.GetExtensions( strFilter );
                    var primaryExtension = FileFilters.GetPrimaryExtension( strFilter );

                    // The extension is matched against every extension of the selected filter,
                    // ignoring case. If none matches, the primary extension is appended after the
                    // typed one rather than replacing it.
                    bool bFileExtHasAnyExtension = false;
                    for ( int i1ExtLoopIndex = extensions.GetLowerBound( 0 ); i1ExtLoopIndex <= extensions.GetUpperBound( 0 ); i1ExtLoopIndex++ )
                    {
                        if ( string.Compare( strFileExt, extensions[i1ExtLoopIndex], StringComparison.OrdinalIgnoreCase) == 0 )
                        {
                            bFileExtHasAnyExtension = true;
                            break;
                        }
                    }

                    if ( !bFileExtHasAnyExtension )
                        strFileExt = strFileExt + primaryExtension;

                    strFullName = dir + strFileName + strFileExt;

                    // OverwritePrompt is off in the dialog, so the overwrite question is asked
                    // here, after the extension fix-up has settled the final name. The old file is
                    // deleted before printing.
                    if ( AlphaFSFile.Exists( strFullName ) )
                    {
                        if ( JintMethods.ShowMessageBox(this, "The following file already exists on your computer:\n\n" + strFullName + "\n\nWould you like to overwrite this file?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No )
                            return;

                        AlphaFSFileInfo oFileInfo = new AlphaFSFileInfo( strFullName );
                        if ( oFileInfo.IsReadOnly )
                            throw new Exception("The following file is currently a read-only file:\n\n" + strFullName + "\n\nPlease make the file writable, or choose another file." );

                        oFileInfo.Delete();
                    }

                    oStudy.PrintSettings.Path = dir;
                    oStudy.PrintSettings.TextFile = strFileName + strFileExt;
                    // FilterIndex is 1-based while TextType indexes oPrintToFiles from 0, hence
                    // the minus one.
                    oStudy.PrintSettings.TextType = ( BRASATEC.ZaldeVia.Modules.EPrintToTextFileType.Enum ) ( SaveDialog.FilterIndex - 1 );
                }

                Cursor = Cursors.WaitCursor;
                // The printer is chosen by the stored TextType, so the value saved just above
                // decides the output format.
                IPrintToFile oPrintToFile = oPrintToFiles[( int ) oStudy.PrintSettings.TextType];
                var options = new Hashtable();
                oPrintToFile.ShowIndex = false;

                // StartPrint, QuickPrint and EndPrint must run in this order, so that the content
                // is written between opening and closing the output file.
                oPrintToFile.StartPrint(strFullName, oStudy.Name);
                oQuickPrint.QuickPrint(oPrintToFile, options);
                oPrintToFile.EndPrint();

                string strShellOperation = oPrintToFile.ShellOperation;
                Cursor = Cursors.Default;

                // Auto-open here reads the stored study setting, not the form's checkbox.
                if ( oStudy.PrintSettings.AutoOpenFile )
                {
                    foreach ( string operation in strShellOperation.Split( '|' ) )
                    {
                        strShellError = SystemHelpers.ShellExecute( operation, strFullName, ProcessWindowStyle.Normal, "", "" );
                        if ( strShellError.Length == 0 )
                            break;
                    }

                    if ( strShellError.Length > 0 )
                        JintMethods.ShowMessageBox(this,
                            String.Format( GlobalStrings.STR_SHELL_EXEC_FAILED, strFullName, strShellError ),
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1 );
                }
            }
            catch( Exception e )
            {
                Cursor = Cursors.Default;
                JintMethods.ShowMessageBox(this, "The following error occurred while printing to file:\n\n" + e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }


        /// <summary>
        /// Uses the help id that Load assigns. Handled stops the request from also reaching parent
        /// controls.
        /// </summary>
        void dlgPrintStudy_HelpRequested( object sender, HelpEventArgs hlpevent )
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic( HelpContextId );
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Fills the tree from the study for the given method and only then records that method,
        /// which SaveTreeView later uses as the key.
        /// </summary>
        void LoadTreeView( EPrintMethod.Enum enumMethod )
        {
            BRASATEC.ZaldeVia.Classes.Study oStudy = Study;
            ArrayList alNodes = new ArrayList();

            ((IPrintStudy)oStudy).GetTreeViewNodes( alNodes, enumMethod );

            tvPrint.SetCheckTreeViewNodes( alNodes );

            m_enumPrintMethod = enumMethod;
        }

        void SaveTreeView()
        {
            ArrayList alNodes = new ArrayList();
            tvPrint.GetCheckTreeViewNodes( alNodes );

            // The study reports whether the node states differ from what it held; only then is the
            // form marked modified.
            if( ((IPrintStudy)Study).SetTreeViewNodes( alNodes, m_enumPrintMethod) )
                m_bModified = true;
        }

        /// <summary>
        /// Copies the checkbox and method into PrintSettings before writing, so the file holds the
        /// form's current choices. The graphical choice comes from the PDF/HTML radios. The flag is
        /// cleared only when the write succeeds.
        /// </summary>
        bool Save()
        {       
            Study.PrintSettings.AutoOpenFile = chkOpenFile.CheckState == CheckState.Checked;
            Study.PrintSettings.PrintMethod = m_enumPrintMethod == EPrintMethod.Enum.TEXT ? BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.PrintSurveyMethod.Text : TypeFromCombo();

            bool bRet  = false;
            var oStudyFile = new StudyFile( BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.Version );

            if( oStudyFile.Save( Study.Filename, Study ) )
            {   
                bRet  = true;
                m_bModified = false;
            }
            return bRet;
        }

        /// <summary>
        /// Exposes each control under a fixed string name for Jint access. The two radio groups
        /// pair the text/graphical choice and the PDF/HTML choice, so changing a name changes how
        /// that control is addressed.
        /// </summary>
        public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            yield return new AldeTix.Wcf.Classes.JintWinFormsForm( this , "FormPrintStudy");
            yield return new AldeTix.Wcf.Classes.JintRadioGroup( "RadioGroupPrintMethod",
                new AldeTix.Wcf.Classes.JintWinFormsRadioButton( optTextView, "RadioButtonTextView" ),
                new AldeTix.Wcf.Classes.JintWinFormsRadioButton( optGraphicalView, "RadioButtonGraphicalView" )
            );
            yield return new AldeTix.Wcf.Classes.JintRadioGroup( "RadioGroupGraphicalView",
                new AldeTix.Wcf.Classes.JintWinFormsRadioButton( optGraphicalPdf, "RadioButtonGraphicalPDF" ),
                new AldeTix.Wcf.Classes.JintWinFormsRadioButton( optGraphicalHtml, "RadioButtonGraphicalHtml" )
            );
            yield return new AldeTix.Wcf.Classes.JintWinFormsTreeView(tvPrint.TreeView, "TreeViewPrintStudy");
            yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkOpenFile, "CheckBoxOpenFile");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdPrintToFile, "ButtonPrintToFile");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdClose, "ButtonClose");
        }

        protected override void Dispose( bool Disposing )
        {
            if( Disposing && components != null )
                components.Dispose();
            base.Dispose( Disposing );
        }

        /// <summary>
        /// Designer layout. The progress bar sits below the buttons so that shrinking the form
        /// hides it. With ControlBox off, cmdClose, which is also the CancelButton for Escape, is
        /// the way to close.
        /// </summary>
        [DebuggerStepThrough]
        void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager( typeof( PrintStudySettingsForm ) );
            ToolTipMain = new ToolTip( components );
            pbProgress = new ProgressBar();
            cmdPrintToFile = new Button();
            cmdClose = new Button();
            chkOpenFile = new CheckBox();
            frmPrintMethod = new GroupBox();
            panel1 = new Panel();
            optGraphicalHtml = new RadioButton();
            optGraphicalPdf = new RadioButton();
            optGraphicalView = new RadioButton();
            optTextView = new RadioButton();
            tvPrint = new brasatecCheckTreeView();
            frmPrintMethod.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            //
            // pbProgress
            //
            pbProgress.Location = new Point( 8, 475 );
            pbProgress.Name = "pbProgress";
            pbProgress.Size = new Size( 417, 17 );
            pbProgress.TabIndex = 5;
            //
            // cmdPrintToFile
            //
            cmdPrintToFile.BackColor = SystemColors.Control;
            cmdPrintToFile.Cursor = Cursors.Default;
            cmdPrintToFile.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmdPrintToFile.ForeColor = SystemColors.ControlText;
            cmdPrintToFile.Location = new Point( 232, 440 );
            cmdPrintToFile.Name = "cmdPrintToFile";
            cmdPrintToFile.RightToLeft = RightToLeft.No;
            cmdPrintToFile.Size = new Size( 89, 25 );
            cmdPrintToFile.TabIndex = 3;
            cmdPrintToFile.Text = "Print to File...";
            cmdPrintToFile.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdPrintToFile.UseVisualStyleBackColor = true;
            cmdPrintToFile.Click += new EventHandler( cmdPrintToFile_Click );
            //
            // cmdClose
            //
            cmdClose.BackColor = SystemColors.Control;
            cmdClose.Cursor = Cursors.Default;
            cmdClose.DialogResult = DialogResult.Cancel;
            cmdClose.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmdClose.ForeColor = SystemColors.ControlText;
            cmdClose.Location = new Point( 336, 440 );
            cmdClose.Name = "cmdClose";
            cmdClose.RightToLeft = RightToLeft.No;
            cmdClose.Size = new Size( 89, 25 );
            cmdClose.TabIndex = 4;
            cmdClose.Text = "Close";
            cmdClose.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdClose.UseVisualStyleBackColor = true;
            cmdClose.Click += new EventHandler( cmdClose_Click );
            //
            // chkOpenFile
            //
            chkOpenFile.BackColor = SystemColors.Control;
            chkOpenFile.Cursor = Cursors.Default;
            chkOpenFile.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            chkOpenFile.ForeColor = SystemColors.ControlText;
            chkOpenFile.Location = new Point( 8, 440 );
            chkOpenFile.Name = "chkOpenFile";
            chkOpenFile.RightToLeft = RightToLeft.No;
            chkOpenFile.Size = new Size( 161, 17 );
            chkOpenFile.TabIndex = 2;
            chkOpenFile.Text = "Automatically open file";
            chkOpenFile.UseVisualStyleBackColor = true;
            chkOpenFile.CheckStateChanged += new EventHandler( chkOpenFile_CheckStateChanged );
            //
            // frmPrintMethod
            //
            frmPrintMethod.BackColor = SystemColors.Control;
            frmPrintMethod.Controls.Add( panel1 );
            frmPrintMethod.Controls.Add( optGraphicalView );
            frmPrintMethod.Controls.Add( optTextView );
            frmPrintMethod.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            frmPrintMethod.ForeColor = SystemColors.ControlText;
            frmPrintMethod.Location = new Point( 8, 8 );
            frmPrintMethod.Name = "frmPrintMethod";
            frmPrintMethod.RightToLeft = RightToLeft.No;
            frmPrintMethod.Size = new Size( 417, 131 );
            frmPrintMethod.TabIndex = 0;
            frmPrintMethod.TabStop = false;
            frmPrintMethod.Text = "Print Method";
            //
            // panel1
            //
            panel1.Controls.Add( optGraphicalHtml );
            panel1.Controls.Add( optGraphicalPdf );
            panel1.Location = new Point( 37, 65 );
            panel1.Name = "panel1";
            panel1.Size = new Size( 374, 60 );
            panel1.TabIndex = 4;
            //
            // optGraphicalHtml
            //
            optGraphicalHtml.BackColor = SystemColors.Control;
            optGraphicalHtml.Cursor = Cursors.Default;
            optGraphicalHtml.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            optGraphicalHtml.ForeColor = SystemColors.ControlText;
            optGraphicalHtml.Location = new Point( 11, 34 );
            optGraphicalHtml.Name = "optGraphicalHtml";
            optGraphicalHtml.RightToLeft = RightToLeft.No;
            optGraphicalHtml.Size = new Size( 153, 25 );
            optGraphicalHtml.TabIndex = 3;
            optGraphicalHtml.TabStop = true;
            optGraphicalHtml.Text = "HTML";
            optGraphicalHtml.UseVisualStyleBackColor = true;
            //
            // optGraphicalPdf
            //
            optGraphicalPdf.BackColor = SystemColors.Control;
            optGraphicalPdf.Cursor = Cursors.Default;
            optGraphicalPdf.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            optGraphicalPdf.ForeColor = SystemColors.ControlText;
            optGraphicalPdf.Location = new Point( 11, 3 );
            optGraphicalPdf.Name = "optGraphicalPdf";
            optGraphicalPdf.RightToLeft = RightToLeft.No;
            optGraphicalPdf.Size = new Size( 153, 25 );
            optGraphicalPdf.TabIndex = 2;
            optGraphicalPdf.TabStop = true;
            optGraphicalPdf.Text = "PDF";
            optGraphicalPdf.UseVisualStyleBackColor = true;
            //
            // optGraphicalView
            //
            optGraphicalView.BackColor = SystemColors.Control;
            optGraphicalView.Cursor = Cursors.Default;
            optGraphicalView.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            optGraphicalView.ForeColor = SystemColors.ControlText;
            optGraphicalView.Location = new Point( 24, 40 );
            optGraphicalView.Name = "optGraphicalView";
            optGraphicalView.RightToLeft = RightToLeft.No;
            optGraphicalView.Size = new Size( 272, 25 );
            optGraphicalView.TabIndex = 1;
            optGraphicalView.TabStop = true;
            optGraphicalView.Text = "Graphical View";
            optGraphicalView.UseVisualStyleBackColor = true;
            optGraphicalView.CheckedChanged += new EventHandler( optGraphicalView_CheckedChanged );
            //
            // optTextView
            //
            optTextView.BackColor = SystemColors.Control;
            optTextView.Cursor = Cursors.Default;
            optTextView.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            optTextView.ForeColor = SystemColors.ControlText;
            optTextView.Location = new Point( 24, 16 );
            optTextView.Name = "optTextView";
            optTextView.RightToLeft = RightToLeft.No;
            optTextView.Size = new Size( 289, 25 );
            optTextView.TabIndex = 0;
            optTextView.TabStop = true;
            optTextView.Text = "Text and Settings View";
            optTextView.UseVisualStyleBackColor = true;
            optTextView.CheckedChanged += new EventHandler( optTextView_CheckedChanged );
            //
            // tvPrint
            //
            tvPrint.Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            tvPrint.HelpContextId = null;
            tvPrint.Location = new Point( 8, 145 );
            tvPrint.Name = "tvPrint";
            tvPrint.Size = new Size( 417, 279 );
            tvPrint.TabIndex = 1;
            //
            // PrintStudySettingsForm
            //
            AutoScaleBaseSize = new Size( 5, 13 );
            BackColor = SystemColors.Control;
            CancelButton = cmdClose;
            ClientSize = new Size( 433, 498 );
            ControlBox = false;
            Controls.Add( pbProgress );
            Controls.Add( cmdPrintToFile );
            Controls.Add( cmdClose );
            Controls.Add( chkOpenFile );
            Controls.Add( tvPrint );
            Controls.Add( frmPrintMethod );
            Cursor = Cursors.Default;
            Font = new Font( "Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject( "$this.Icon" );
            Name = "PrintStudySettingsForm";
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Print Study";
            FormClosing += new FormClosingEventHandler( dlgPrintStudy_FormClosing );
            Load += new EventHandler( dlgPrintStudy_Load );
            HelpRequested += new HelpEventHandler( dlgPrintStudy_HelpRequested );
            frmPrintMethod.ResumeLayout( false );
            panel1.ResumeLayout( false );
            ResumeLayout( false );
        }
    }
}
