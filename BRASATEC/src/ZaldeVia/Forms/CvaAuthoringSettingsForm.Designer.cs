using ActiproSoftware.SyntaxEditor;
using LegacyData;
using LumenWorks.Framework.IO.Csv;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class CvaAuthoringSettingsForm : Form
	{

		#region Windows Form Designer generated code
		
		public CvaAuthoringSettingsForm(IDialogService dialogService, global::ZalmeRex.Core.ILicenseManager licenseManager) : base()
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;

			//This call is required by the Windows Form Designer.
			m_bIsInitializingComponent = true;
			InitializeComponent();
			txtSingleInputLabel.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
			DefaultTab = m_lQuestionTextTab;
			PreferredQIdx = -1;
			m_bIsInitializingComponent = false;
		}
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			if (Disposing)
			{
				if ((components != null))
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}

        private void cmdEditSingleInputLabel_Click(object sender, EventArgs e)
        {
            using (SyntaxEditorForm myForm = new SyntaxEditorForm())
            {
                myForm.EditText = StringHelpers.SingleToMultiLine(txtSingleInputLabel.Text);
                myForm.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (JintMethods.ShowDialog(myForm, null) == DialogResult.OK)
                {
                    txtSingleInputLabel.Text = StringHelpers.MultiToSingleLine(myForm.EditText);
                }
            }
        }
	
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private BRASATEC.ZaldeVia.Controls.Attributes ctlAttributes;
		private System.Windows.Forms.Button cmdRename;
		private ComboBox cboSingleInputAlignment;
		private Button cmdSingleAnchorText;
		private RadioButton optSingleNumericInput;
		private CheckBox chkThrowOutObviousTasks;
		private Button cmdShowAdvanced;
		private NumericTextBox ctlNumTasks;
		private NumericTextBox ctlNumVersions;
		private NumericTextBox ctlDesignSeed;
		private NumericTextBox ctlTaskPoolMultiplier;
		private NumericTextBox ctlVersionPoolMultiplier;
		private System.Windows.Forms.Label lblVersionPoolMultiplier;
		private System.Windows.Forms.Label lblTaskPoolMultiplier;
		private System.Windows.Forms.Label lblNumTasks;
		private System.Windows.Forms.Label lblNumVersions;
		private System.Windows.Forms.Label lblDesignSeed;
		private System.Windows.Forms.GroupBox fraDesignSettings;
		private Button cmdGenerateDesign;
		private Button cmdTestDesign;
		private System.Windows.Forms.Label lblDesignHelp;
		private System.Windows.Forms.GroupBox fraHelp;
		private System.Windows.Forms.Label lblSkipLogic;
		private TabPage _tabSettings_Tab1;
		private TabPage _tabSettings_Tab2;
		private TabPage _tabSettings_Tab3;
		private TabPage _tabSettings_Tab4;
		private TabPage _tabSettings_Tab5;
		private TabControl tabSettings;
		private RadioButton optSingleTasks;
		private RadioButton optPairwiseTasks;
		private RadioButton optSingleRadioInput;
		private Button cmdEditSingleInputLabel;
		private ComboBox cboSingleInputLabelPosition;
		private FormatEditor ctlSingleAnchorText;
		private NumericTextBox ctlSingleMin;
		private NumericTextBox ctlSingleMax;
		private Label lblSingleInputLabelPositionPost;
		private GroupBox fraSingleInput;
		private Button cmdPairwiseAnchorText;
		private FormatEditor ctlPairwiseAnchorText;
		private GroupBox fraPairwiseInput;
		private ComboBox cboTaskAlign;
		private ColorPicker ctrlColor1;
		private CheckBox chkIncludeAttLabels;
		private NumericTextBox ctlQuestWidth;
		private NumericTextBox ctlTaskWidth;
		private NumericTextBox ctlCellPadding;
		private NumericTextBox ctlLevelBorder;
		private NumericTextBox ctlAttLabelWidth;
		private Label lblTaskAlign;
		private Label lblAttLabelWidth;
		private Label lblCellPadding;
		private Label lblLevelBorder;
		private Label lblQuestWidth;
		private Label lblTaskWidth;
		private GroupBox fraQuestFormat;
		private Button cmdPreview;
		private Button cmdOK;
		private Button cmdCancel;
		private Button cmdAdvanced;
		private ColorPicker ctrlColor2;
		private Button cmdImportExportDesign;
		private RandAtts ctlRandAtts;
		private FormattedTextEditor ctlHeader1;
		private FormattedTextEditor ctlHeader2;
		private FormattedTextEditor ctlFooter;
		private GroupBox fraRandomizeAtts;
		private FormattedTextEditor ctlOrText;
		private Label lblSingleInputAlignment;
		private Label lblSingleMax;
		private Label lblSingleMin;
		private Label lblSingleInputLabel;
		private Label lblSingleInputLabelPositionPre;
		private FormatEditor ctlAttLabels;
		private FormatEditor ctlLevelText;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtSingleInputLabel;
		private System.Windows.Forms.Label lblAttributeLabels;
		private System.Windows.Forms.Label lblLevelText;
		private System.Windows.Forms.Label lblNote;

		#endregion
	}
}
