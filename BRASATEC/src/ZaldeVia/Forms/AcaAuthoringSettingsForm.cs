/*
 * Dialog for editing an ACA exercise's settings on two tabs, Attributes and Design. The caller
 * sets Exercise, and optionally NewExercise and PreferredQIdx, before showing it. Load pushes
 * these into the two child controls and initializes them. OK runs Verify, then Save, and closes
 * with DialogResult.OK. Cancel closes without saving. Tab changes pick the help topic that F1
 * opens.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Interfaces;
using BRASATEC.Windows.Application;
using BRASATEC.ZaldeVia.Controls;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public class AcaAuthoringSettingsForm : Form, IJintControlProviderForm
	{
		private const string m_strAttributesTabHelpId = "HID_WEB_ACA_CVA_ATTS"; 
		private const string m_strAcaDesignTabHelpId = "HID_WEB_ACAPARAM";

		/// <summary>
		/// Stays -1 unless the caller sets PreferredQIdx, and is handed unchanged to the design
		/// control on Load.
		/// </summary>
		private int m_lPreferredQIdx = -1;
		/// <summary>
		/// These tab indexes must match the order the pages are added in InitializeComponent
		/// (Attributes, then Design). Verify and the help switch both select pages by them.
		/// </summary>
		private const int m_lAttributesTab = 0;
		private const int m_lDesignTab = 1;
		private bool m_bNewExercise;
		private AcaExercise m_oExercise;
		private readonly IDialogService _dialogService;
		private readonly ILicenseManager _licenseManager;

		public AcaAuthoringSettingsForm(IDialogService dialogService, ILicenseManager licenseManager)
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;
			InitializeComponent();		}

		/// <summary>
		/// Must be non-null before the form loads, because Load, Rename and Verify all dereference
		/// it.
		/// </summary>
		public AcaExercise Exercise 
		{
			get
			{
				return m_oExercise;
			}
			set
			{
				m_oExercise = value;
			}
		}

		/// <summary>
		/// Read only in Load, so setting it after the form has loaded has no effect.
		/// </summary>
		public bool NewExercise
		{
			set
			{
				m_bNewExercise = value;
			}
		}

		public int PreferredQIdx
		{
			set
			{
				m_lPreferredQIdx = value;
			}
		}

		/// <summary>
		/// Written by the tab handler and read by the F1 handler.
		/// </summary>
		public string HelpContextId { get; set; }

		private void cmdCancel_Click(Object sender, EventArgs e)
		{
			Close();
		}
		
		private void cmdOK_Click(Object sender, EventArgs e)
		{
			// Verification runs first, so invalid input keeps the dialog open on the failing tab.
			if (!Verify())
			{
				return;
			}

			Save();
			DialogResult = DialogResult.OK;
			Close();
		}
		
		private void cmdRename_Click(Object sender, EventArgs e)
		{
			// A temporary question carries the exercise name and the ACA_RATING type to the rename
			// helper. The title is then rebuilt from m_oExercise.Name.
			AcaQuestion oAcaQuestion = new AcaQuestion();
			oAcaQuestion.Name = m_oExercise.Name;
			oAcaQuestion.QuestionType = EQuestionType.Enum.ACA_RATING;

			StudyHelpers.RenameQuestion(this, oAcaQuestion);
			this.Text = "ACA Exercise Settings - " + m_oExercise.Name;
		}

		private void dlgAca_Load(Object sender, EventArgs e)
		{
			this.Text = "ACA Exercise Settings - " + m_oExercise.Name;
            
            // Every attribute-control property is set before Initialize runs. The exercise serves
            // as both the attributes and the prohibitions UI user, and no conditional-relationship
            // user is given.
            ctlAttributes.ExerciseKey = m_oExercise.ExerciseKey;
            ctlAttributes.AttributeManager = m_oExercise.AttManager;
            ctlAttributes.AttributesUIUser = m_oExercise;
            ctlAttributes.CondRelUIUser = null;
            ctlAttributes.ProhibitionsUIUser = m_oExercise;
            ctlAttributes.AllowLevelRanking = true;
			ctlAttributes.Initialize(_dialogService, _licenseManager);

			ctlAcaDesign.AcaExercise = m_oExercise;
			ctlAcaDesign.NewExercise = m_bNewExercise;
			ctlAcaDesign.PreferredQIdx = m_lPreferredQIdx;
			ctlAcaDesign.Initialize();
			
			// Called directly so HelpContextId gets a value before any tab change. With the
			// initial SelectedIndex 0, this yields the Attributes help id.
			tabSettings_SelectedIndexChanged(tabSettings, new EventArgs());
		}

		private void dlgAca_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}
		
		private void Save()
		{
			// Only the design control is asked to save.
			ctlAcaDesign.Save();
			// No need to save m_lPreferredQIdx because the dlg is closed
		}

		/// <summary>
		/// Checks run in order, and the first failure switches to its tab, focuses it and returns
		/// false. For example, an exercise with one attribute shows the message on the Attributes
		/// tab, and the design check never runs.
		/// </summary>
		private bool Verify()
		{
			if (m_oExercise.AttManager.Count < 2)
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lAttributesTab];
				ctlAttributes.Focus();
				_ = MessageBox.Show("Not enough attributes have been specified.  Please specify a minimum of " + 2 + " attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if (!ctlAcaDesign.Verify())
			{
				tabSettings.SelectedTab = tabSettings.TabPages[m_lDesignTab];
				ctlAcaDesign.Focus();
				return false;
			}
			
			return true;
		}
		
		private void tabSettings_SelectedIndexChanged(Object sender, EventArgs e)
		{
            // An index other than 0 or 1 leaves HelpContextId unchanged.
            switch (tabSettings.SelectedIndex)
			{
                case m_lAttributesTab:
					{
						HelpContextId = m_strAttributesTabHelpId;
						break;
					}

                case m_lDesignTab:
					{
                        HelpContextId = m_strAcaDesignTabHelpId;
						break;
					}
			}
		}

        public IEnumerable<IJintControl> GetControls()
        {
            // Callers get null, not an empty sequence.
            return null;
        }

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		#region "Windows Form Designer generated code "

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private BRASATEC.ZaldeVia.Controls.Attributes ctlAttributes;
		private AcaDesign ctlAcaDesign;
	
		private Button cmdCancel;
		private Button cmdOK;
		private Button cmdRename;
		private TabPage _tabSettings_Tab1;
		private TabPage _tabSettings_Tab2;
		private TabControl tabSettings;
		[System.Diagnostics.DebuggerStepThrough]private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdRename = new System.Windows.Forms.Button();
            this.tabSettings = new System.Windows.Forms.TabControl();
            this._tabSettings_Tab1 = new System.Windows.Forms.TabPage();
            this.ctlAttributes = new BRASATEC.ZaldeVia.Controls.Attributes();
            this._tabSettings_Tab2 = new System.Windows.Forms.TabPage();
            this.ctlAcaDesign = new BRASATEC.ZaldeVia.Controls.AcaDesign();
            this.tabSettings.SuspendLayout();
            this._tabSettings_Tab1.SuspendLayout();
            this._tabSettings_Tab2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(696, 544);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(592, 544);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdRename
            // 
            this.cmdRename.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRename.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdRename.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdRename.Location = new System.Drawing.Point(8, 544);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdRename.Size = new System.Drawing.Size(89, 25);
            this.cmdRename.TabIndex = 1;
            this.cmdRename.Text = "&Rename";
            this.cmdRename.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdRename.UseVisualStyleBackColor = true;
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this._tabSettings_Tab1);
            this.tabSettings.Controls.Add(this._tabSettings_Tab2);
            this.tabSettings.Location = new System.Drawing.Point(8, 9);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(777, 529);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.SelectedIndexChanged += new System.EventHandler(this.tabSettings_SelectedIndexChanged);
            // 
            // _tabSettings_Tab1
            // 
            this._tabSettings_Tab1.Controls.Add(this.ctlAttributes);
            this._tabSettings_Tab1.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab1.Name = "_tabSettings_Tab1";
            this._tabSettings_Tab1.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab1.TabIndex = 0;
            this._tabSettings_Tab1.Text = "Attributes";
            // 
            // ctlAttributes
            // 
            this.ctlAttributes.AllowLevelRanking = false;
            this.ctlAttributes.AttributeManager = null;
            this.ctlAttributes.AttributesUIUser = null;
            this.ctlAttributes.CondRelUIUser = null;
            this.ctlAttributes.ExerciseKey = null;
            this.ctlAttributes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAttributes.Location = new System.Drawing.Point(0, 0);
            this.ctlAttributes.Name = "ctlAttributes";
            this.ctlAttributes.ProhibitionsUIUser = null;
            this.ctlAttributes.Size = new System.Drawing.Size(761, 497);
            this.ctlAttributes.TabIndex = 0;
            // 
            // _tabSettings_Tab2
            // 
            this._tabSettings_Tab2.Controls.Add(this.ctlAcaDesign);
            this._tabSettings_Tab2.Location = new System.Drawing.Point(4, 22);
            this._tabSettings_Tab2.Name = "_tabSettings_Tab2";
            this._tabSettings_Tab2.Size = new System.Drawing.Size(769, 503);
            this._tabSettings_Tab2.TabIndex = 1;
            this._tabSettings_Tab2.Text = "Design";
            // 
            // ctlAcaDesign
            // 
            this.ctlAcaDesign.AcaExercise = null;
            this.ctlAcaDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlAcaDesign.Location = new System.Drawing.Point(0, 0);
            this.ctlAcaDesign.Name = "ctlAcaDesign";
            this.ctlAcaDesign.Size = new System.Drawing.Size(761, 497);
            this.ctlAcaDesign.TabIndex = 0;
            // 
            // AcaAuthoringSettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(794, 575);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.tabSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AcaAuthoringSettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ACA Exercise Settings";
            this.Load += new System.EventHandler(this.dlgAca_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgAca_HelpRequested);
            this.tabSettings.ResumeLayout(false);
            this._tabSettings_Tab1.ResumeLayout(false);
            this._tabSettings_Tab2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// These interface members forward to the Form's own modal ShowDialog and Name. Name is
		/// "AcaAuthoringSettingsForm", as set in InitializeComponent.
		/// </summary>
		DialogResult IJintControlProviderForm.ShowDialog()
        {
            return this.ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(System.Windows.Forms.IWin32Window parent)
        {
            return this.ShowDialog(parent);
        }

        string IJintControlProvider.Name
        {
            get
            {
                return this.Name;
            }
        }
    }
}
