/*
 * Lets the user choose a CBC data layout, pick the data and response files, and set the response
 * type and none option. Every choice is written straight into the ICBCData object passed to
 * Initialize, which must run before any handler because every handler uses that object. Initialize
 * selects a radio button and combo entries, and the control's change handlers then run and store
 * those same values back. The layout handlers show or hide the response file browser and the info
 * group, resize the control and report the height change. File name changes update the model and
 * raise DataFileChanged, and the context menu items raise file operation events after checking
 * that the file exists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Data.Cbc
{
    [ExcludeFromCodeCoverage]
    public partial class CBCDataFileView : UserControl
    {
        #region Members
        /// <summary>
        /// Holds null until Initialize runs, so a handler that fires before then throws a
        /// NullReferenceException when it calls into the model.
        /// </summary>
        private ICBCData _cbcData = null;
        #endregion

        #region Events
        /// <summary>
        /// Raised only when the data file name changes. It carries the model's file type, the new
        /// data file name and the model's stored respondent file.
        /// </summary>
        public delegate void DataFileChangedHandler(DataFileTypes enumType, string strDataFile, string strResponseFile);
        public event DataFileChangedHandler DataFileChanged;

        public delegate void FileOperationHandler(string strFile);
        public event FileOperationHandler EditDataFile;
        public event FileOperationHandler EditResponseFile;
        public event FileOperationHandler SummaryDataFile;
        public event FileOperationHandler ExtractDemographics;

        /// <summary>
        /// Receives this control and the new height minus the old one, which is negative when the
        /// control shrinks.
        /// </summary>
        public event HeightChangedHandler HeightChanged;
        #endregion
        #region Constructor

        public CBCDataFileView()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Setting the radio button first runs that layout's CheckedChanged handler, which sets the
        /// browser filters and visibility before the file names are assigned below. A value outside
        /// the listed enum cases leaves the matching control unchanged.
        /// </summary>
        public void Initialize(ICBCData cbcData)
        {
            _cbcData = cbcData;

            switch (_cbcData.GetFileType())
            {
                case DataFileTypes.LegacyChoice:
                    rdLegacyCho.Checked = true;
                    break;
                case DataFileTypes.SingleCSV:
                    rdSingleCSV.Checked = true;
                    break;
                case DataFileTypes.DualCSV:
                    rdDualCSV.Checked = true;
                    break;
            }

            // Both names are assigned whatever the layout is, so a hidden response browser still
            // holds the stored respondent file.
            browserDataFile.FileName = _cbcData.GetDataFile();
            browserResponseFile.FileName = _cbcData.GetRespondentFile();

            // Combo indices follow the designer's item order: 0 PerTask, 1 PerConcept, 2
            // BestWorst. In the legacy layout the SelectedIndexChanged handlers return early, so
            // these assignments are not written back.
            switch (_cbcData.GetResponseType())
            {
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.PerTask:
                    cbResponseType.SelectedIndex = 0;
                    break;
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.PerConcept:
                    cbResponseType.SelectedIndex = 1;
                    break;
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.BestWorst:
                    cbResponseType.SelectedIndex = 2;
                    break;
            }

            switch (_cbcData.GetNoneOption())
            {
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent:
                    cbNoneOption.SelectedIndex = 0;
                    break;
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.Present:
                    cbNoneOption.SelectedIndex = 1;
                    break;
                case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.DualResponse:
                    cbNoneOption.SelectedIndex = 2;
                    break;
            }
        }

        #endregion

        #region Event handlers

        private void LegacyCho_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button that is cleared and the one that is checked.
            // This guard lets only the newly checked layout's body run.
            if (rdLegacyCho.Checked)
            {
                // Set a file type
                _cbcData.SetFileType(DataFileTypes.LegacyChoice);

                // Setup data file browsing
                lblDataFile.Visible = true;
                lblDataFile.Text = "Data file";
                browserDataFile.Visible = true;
                browserDataFile.FileFilter = _cbcData.GetFileFilter(DataFileTypes.LegacyChoice);
                // Summary and extract are available only in the legacy layout, and only while the
                // data file is valid.
                menuDataEdit.Enabled = browserDataFile.IsValid;
                menuDataSummary.Enabled = browserDataFile.IsValid;
                menuDataExtract.Enabled = browserDataFile.IsValid;

                // Hide respondent file
                lblResponseFile.Visible = false;
                browserResponseFile.Visible = false;

                // Hide data info
                groupDataInfo.Visible = false;

                // Resize
                int iPreviousBottom = Height;
                // Shrinks the control to just below the data browser, cutting off the hidden
                // controls. With the designer sizes, the bottom is 96 + 20 = 116, so the height
                // becomes 117 and HeightChanged gets 117 - 245 = -128.
                Height = browserDataFile.Bottom + 1;
                HeightChanged?.Invoke(this, Height - iPreviousBottom);
            }
        }

        private void SingleCSV_CheckedChanged(object sender, EventArgs e)
        {
            if (rdSingleCSV.Checked)
            {
                // Set a file type
                _cbcData.SetFileType(DataFileTypes.SingleCSV);

                // Setup data file browsing
                lblDataFile.Visible = true;
                lblDataFile.Text = "Data file";
                browserDataFile.Visible = true;
                browserDataFile.FileFilter = _cbcData.GetFileFilter(DataFileTypes.SingleCSV);
                menuDataEdit.Enabled = browserDataFile.IsValid;
                // CSV layouts always disable summary and extract, whatever the file's validity.
                menuDataSummary.Enabled = false;
                menuDataExtract.Enabled = false;

                // Hide respondent file
                lblResponseFile.Visible = false;
                browserResponseFile.Visible = false;

                // Hide data info
                groupDataInfo.Visible = false;

                // Resize
                int iPreviousBottom = this.Height;
                this.Height = browserDataFile.Bottom + 1;
                HeightChanged?.Invoke(this, Height - iPreviousBottom);
            }
        }

        private void DualCSV_CheckedChanged(object sender, EventArgs e)
        {
            if (rdDualCSV.Checked)
            {
                // Set a file type
                _cbcData.SetFileType( DataFileTypes.DualCSV);

                // Setup design file browsing
                lblDataFile.Visible = true;
                lblDataFile.Text = "Design file";
                browserDataFile.Visible = true;
                // The design file and the response file both use the DualCSV filter.
                browserDataFile.FileFilter = _cbcData.GetFileFilter(DataFileTypes.DualCSV);
                menuDataEdit.Enabled = browserDataFile.IsValid;
                menuDataSummary.Enabled = false;
                menuDataExtract.Enabled = false;

                // Setup response file browsing
                lblResponseFile.Visible = true;
                browserResponseFile.Visible = true;
                browserResponseFile.FileFilter = _cbcData.GetFileFilter(DataFileTypes.DualCSV);
                menuResponseEdit.Enabled = browserResponseFile.IsValid;

                // Show additional data info
                groupDataInfo.Visible = true;
                // Moves the group 5 px below the response browser: 138 + 20 + 5 = 163. The control
                // height then becomes the group's bottom, 163 + 80 = 243.
                groupDataInfo.Top = browserResponseFile.Bottom + 5;

                // Resize
                int iPreviousBottom = this.Height;
                this.Height = groupDataInfo.Bottom;
                HeightChanged?.Invoke(this, Height - iPreviousBottom);
            }
        }

        private void BrowserDataFile_FileNameChanged(string strFileName)
        {
            _cbcData.SetDataFile(strFileName);
            // Raised on every change with no validity check, so invalid names are reported too.
            // The respondent file comes from the model and may have been set under another layout.
            DataFileChanged?.Invoke(_cbcData.GetFileType(),
                                    strFileName,
                                    _cbcData.GetRespondentFile());
            menuDataEdit.Enabled = browserDataFile.IsValid;

            // Summary and extract are re-enabled only in the legacy layout, and the CSV layouts
            // leave them disabled.
            if (rdLegacyCho.Checked)
            {
                menuDataSummary.Enabled = browserDataFile.IsValid;
                menuDataExtract.Enabled = browserDataFile.IsValid;
            }
        }

        private void BrowserResponseFile_FileNameChanged(string strFileName)
        {
            // A response file change updates only the model and its menu item, and raises no
            // DataFileChanged.
            _cbcData.SetRespondentFile(strFileName);
            menuResponseEdit.Enabled = browserResponseFile.IsValid;
        }

        private void MenuDataBrowse_Click(object sender, EventArgs e)
        {
            browserDataFile.Browse();
        }

        private void MenuDataEdit_Click(object sender, EventArgs e)
        {
            string strDataFileName = browserDataFile.FileName;

            // Existence is checked again at click time, apart from the enabled state that was set
            // from IsValid.
            if (strDataFileName.Length > 0 &&
                System.IO.File.Exists(strDataFileName))
            {
                EditDataFile?.Invoke(strDataFileName);
            }
        }

        private void MenuDataSummary_Click(object sender, EventArgs e)
        {
            string strDataFileName = browserDataFile.FileName;

            // Uses the same empty-name and existence check as the edit item before raising the
            // event.
            if (strDataFileName.Length > 0 &&
                System.IO.File.Exists(strDataFileName))
            {
                SummaryDataFile?.Invoke(strDataFileName);
            }
        }

        private void MenuResponseBrowse_Click(object sender, EventArgs e)
        {
            browserResponseFile.Browse();
        }

        private void MenuResponseEdit_Click(object sender, EventArgs e)
        {
            string strRespondentFileName = browserResponseFile.FileName;

            // Uses the same empty-name and existence check for the response file.
            if (strRespondentFileName.Length > 0 &&
                System.IO.File.Exists(strRespondentFileName))
            {
                EditResponseFile?.Invoke(strRespondentFileName);
            }
        }

        private void MenuDataExtract_Click(object sender, EventArgs e)
        {
            string strDataFileName = browserDataFile.FileName;

            if (strDataFileName.Length > 0 &&
                System.IO.File.Exists(strDataFileName))
            {
                ExtractDemographics?.Invoke(strDataFileName);
            }
        }

        private void ResponseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes are not stored while the legacy layout is selected, so the model
            // keeps its previous response type.
            if(rdLegacyCho.Checked)
            {
                return;
            }

            // Index -1 or any other unlisted index matches no case, and nothing is stored.
            switch (cbResponseType.SelectedIndex)
            {
                case 0:
                    _cbcData.SetResponseType(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.PerTask);
                    break;
                case 1:
                    _cbcData.SetResponseType(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.PerConcept);
                    break;
                case 2:
                    _cbcData.SetResponseType(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskResponseType.BestWorst);
                    break;
            }
        }

        private void NoneOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Like the response type, the none option is left untouched in the model under the
            // legacy layout.
            if (rdLegacyCho.Checked)
            {
                return;
            }

            switch (cbNoneOption.SelectedIndex)
            {
                case 0:
                    _cbcData.SetNoneOption(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent);
                    break;
                case 1:
                    _cbcData.SetNoneOption(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.Present);
                    break;
                case 2:
                    _cbcData.SetNoneOption(BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.DualResponse);
                    break;
            }
        }

        #endregion

    }
}
