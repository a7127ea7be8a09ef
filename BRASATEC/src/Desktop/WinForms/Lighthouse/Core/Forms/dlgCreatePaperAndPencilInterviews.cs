/*
 * Shows a confirmation dialog for creating paper-and-pencil interview files. The caller fills the
 * exercise details through properties before showing it. The Load handler copies those values into
 * the labels and builds the title and the example file name. OK and Cancel only set DialogResult,
 * which ends the modal dialog; Enter and Esc reach them through AcceptButton and CancelButton. F1
 * opens the help topic named by HelpContextId.
 */
using System;
using System.Windows.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class dlgCreatePaperAndPencilInterviews : System.Windows.Forms.Form
    {

        #region " Windows Form Designer generated code "

        public dlgCreatePaperAndPencilInterviews() : base()
        {

            //This call is required by the Windows Form Designer.
            InitializeComponent();

        }
        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                // `is object` is a null test, so Dispose is skipped when no component container
                // was created.
                if (components is object)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTipMain;

        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Label lblOutputFolder;
        private System.Windows.Forms.Label lblVersionFileNameNote2;
        private System.Windows.Forms.Label lblFileNameExample;
        private System.Windows.Forms.Label lblVersionFileNameNote1;
        private System.Windows.Forms.GroupBox fraOutput;
        private System.Windows.Forms.Label lblNumVersions;
        private System.Windows.Forms.Label lblDesignSeed;
        private System.Windows.Forms.GroupBox fraExercise;
        private System.Windows.Forms.Label lblOutputFolderValue;
        private System.Windows.Forms.Label lblNumVersionsValue;
        private System.Windows.Forms.Label lblDesignSeedValue;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ToolTipMain = new System.Windows.Forms.ToolTip(components);
            cmdOK = new System.Windows.Forms.Button();
            cmdCancel = new System.Windows.Forms.Button();
            fraOutput = new System.Windows.Forms.GroupBox();
            lblOutputFolderValue = new System.Windows.Forms.Label();
            lblOutputFolder = new System.Windows.Forms.Label();
            lblVersionFileNameNote2 = new System.Windows.Forms.Label();
            lblFileNameExample = new System.Windows.Forms.Label();
            lblVersionFileNameNote1 = new System.Windows.Forms.Label();
            fraExercise = new System.Windows.Forms.GroupBox();
            lblNumVersionsValue = new System.Windows.Forms.Label();
            lblDesignSeedValue = new System.Windows.Forms.Label();
            lblNumVersions = new System.Windows.Forms.Label();
            lblDesignSeed = new System.Windows.Forms.Label();
            fraOutput.SuspendLayout();
            fraExercise.SuspendLayout();
            SuspendLayout();
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(368, 424);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 2;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new System.EventHandler(cmdOK_Click);
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(472, 424);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
            fraOutput.Controls.Add(lblOutputFolderValue);
            fraOutput.Controls.Add(lblOutputFolder);
            fraOutput.Controls.Add(lblVersionFileNameNote2);
            fraOutput.Controls.Add(lblFileNameExample);
            fraOutput.Controls.Add(lblVersionFileNameNote1);
            fraOutput.Location = new System.Drawing.Point(16, 112);
            fraOutput.Name = "fraOutput";
            fraOutput.Size = new System.Drawing.Size(545, 297);
            fraOutput.TabIndex = 1;
            fraOutput.TabStop = false;
            fraOutput.Text = "Send output to";
            lblOutputFolderValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblOutputFolderValue.Location = new System.Drawing.Point(40, 136);
            lblOutputFolderValue.Name = "lblOutputFolderValue";
            lblOutputFolderValue.Size = new System.Drawing.Size(490, 143);
            lblOutputFolderValue.TabIndex = 5;
            lblOutputFolderValue.Text = "label1";
            lblOutputFolder.BackColor = System.Drawing.SystemColors.Control;
            lblOutputFolder.Cursor = System.Windows.Forms.Cursors.Default;
            lblOutputFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblOutputFolder.ForeColor = System.Drawing.SystemColors.ControlText;
            lblOutputFolder.Location = new System.Drawing.Point(16, 112);
            lblOutputFolder.Name = "lblOutputFolder";
            lblOutputFolder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblOutputFolder.Size = new System.Drawing.Size(233, 17);
            lblOutputFolder.TabIndex = 3;
            lblOutputFolder.Text = "Files will be saved to the following folder:";
            lblVersionFileNameNote2.BackColor = System.Drawing.SystemColors.Control;
            lblVersionFileNameNote2.Cursor = System.Windows.Forms.Cursors.Default;
            lblVersionFileNameNote2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblVersionFileNameNote2.ForeColor = System.Drawing.SystemColors.ControlText;
            lblVersionFileNameNote2.Location = new System.Drawing.Point(16, 72);
            lblVersionFileNameNote2.Name = "lblVersionFileNameNote2";
            lblVersionFileNameNote2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblVersionFileNameNote2.Size = new System.Drawing.Size(369, 33);
            lblVersionFileNameNote2.TabIndex = 2;
            lblVersionFileNameNote2.Text = "Where the # character stands for the version number that the particular file contains.";
            lblFileNameExample.BackColor = System.Drawing.SystemColors.Control;
            lblFileNameExample.Cursor = System.Windows.Forms.Cursors.Default;
            lblFileNameExample.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblFileNameExample.ForeColor = System.Drawing.SystemColors.ControlText;
            lblFileNameExample.Location = new System.Drawing.Point(40, 48);
            lblFileNameExample.Name = "lblFileNameExample";
            lblFileNameExample.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblFileNameExample.Size = new System.Drawing.Size(489, 17);
            lblFileNameExample.TabIndex = 1;
            lblFileNameExample.Text = "STUDYNAME_EXERCISENAME_V#.htm";
            lblVersionFileNameNote1.BackColor = System.Drawing.SystemColors.Control;
            lblVersionFileNameNote1.Cursor = System.Windows.Forms.Cursors.Default;
            lblVersionFileNameNote1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblVersionFileNameNote1.ForeColor = System.Drawing.SystemColors.ControlText;
            lblVersionFileNameNote1.Location = new System.Drawing.Point(16, 24);
            lblVersionFileNameNote1.Name = "lblVersionFileNameNote1";
            lblVersionFileNameNote1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblVersionFileNameNote1.Size = new System.Drawing.Size(361, 33);
            lblVersionFileNameNote1.TabIndex = 0;
            lblVersionFileNameNote1.Text = "Each version will be saved to a separate file.  The names of the files will be:";
            fraExercise.Controls.Add(lblNumVersionsValue);
            fraExercise.Controls.Add(lblDesignSeedValue);
            fraExercise.Controls.Add(lblNumVersions);
            fraExercise.Controls.Add(lblDesignSeed);
            fraExercise.Location = new System.Drawing.Point(16, 16);
            fraExercise.Name = "fraExercise";
            fraExercise.Size = new System.Drawing.Size(545, 81);
            fraExercise.TabIndex = 0;
            fraExercise.TabStop = false;
            fraExercise.Text = "Exercise";
            lblNumVersionsValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblNumVersionsValue.Location = new System.Drawing.Point(160, 50);
            lblNumVersionsValue.Name = "lblNumVersionsValue";
            lblNumVersionsValue.Size = new System.Drawing.Size(62, 16);
            lblNumVersionsValue.TabIndex = 6;
            lblNumVersionsValue.Text = "label1";
            lblNumVersionsValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblDesignSeedValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblDesignSeedValue.Location = new System.Drawing.Point(160, 27);
            lblDesignSeedValue.Name = "lblDesignSeedValue";
            lblDesignSeedValue.Size = new System.Drawing.Size(62, 17);
            lblDesignSeedValue.TabIndex = 5;
            lblDesignSeedValue.Text = "label2";
            lblDesignSeedValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblNumVersions.BackColor = System.Drawing.SystemColors.Control;
            lblNumVersions.Cursor = System.Windows.Forms.Cursors.Default;
            lblNumVersions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblNumVersions.ForeColor = System.Drawing.SystemColors.ControlText;
            lblNumVersions.Location = new System.Drawing.Point(17, 50);
            lblNumVersions.Name = "lblNumVersions";
            lblNumVersions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNumVersions.Size = new System.Drawing.Size(129, 17);
            lblNumVersions.TabIndex = 3;
            lblNumVersions.Text = "Number of versions:";
            lblNumVersions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblDesignSeed.BackColor = System.Drawing.SystemColors.Control;
            lblDesignSeed.Cursor = System.Windows.Forms.Cursors.Default;
            lblDesignSeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            lblDesignSeed.ForeColor = System.Drawing.SystemColors.ControlText;
            lblDesignSeed.Location = new System.Drawing.Point(16, 27);
            lblDesignSeed.Name = "lblDesignSeed";
            lblDesignSeed.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblDesignSeed.Size = new System.Drawing.Size(129, 17);
            lblDesignSeed.TabIndex = 1;
            lblDesignSeed.Text = "Design Seed:";
            lblDesignSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            CancelButton = cmdCancel;
            ClientSize = new System.Drawing.Size(578, 457);
            ControlBox = false;
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            Controls.Add(fraOutput);
            Controls.Add(fraExercise);
            Cursor = System.Windows.Forms.Cursors.Default;
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "dlgCreatePaperAndPencilInterviews";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Create Paper-and-Pencil Interview";
            Load += new System.EventHandler(dlgCreatePaperAndPencilInterviews_Load);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(dlgCreatePaperAndPencilInterviews_HelpRequested);
            fraOutput.ResumeLayout(false);
            fraExercise.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        /// <summary>
        /// Most of these properties have private getters: the caller can only write them, and only
        /// this form reads them. They must be set before the form loads, since Load reads them
        /// once.
        /// </summary>
        public int DesignSeed { private get; set; }
        public int CurExercise { private get; set; }
        public IExercise Exercise { get; set; }
        public string ExerciseName { private get; set; }
        public int MaxExercise { private get; set; }

        public int NumberOfVersions { private get; set; }
        public string OutputFolder { private get; set; }
        public Study Study { private get; set; }
        public string StudyName { private get; set; }
        public string HelpContextId { get; set; }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modally shown form closes it and returns Cancel to the
            // caller.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Returns OK to the caller and closes the modal dialog; nothing here validates or uses
            // the entered values.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void dlgCreatePaperAndPencilInterviews_Load(object sender, EventArgs e)
        {
            // The title gets a counter only when there is more than one exercise. For example,
            // CurExercise 2 and MaxExercise 3 give "(Exercise 2 of 3)". With 0 or 1, the designer
            // title stays.
            if (MaxExercise > 1)
            {
                Text = string.Format("Create Paper-and-Pencil Interview (Exercise {0} of {1})", CurExercise, MaxExercise);
            }
            fraExercise.Text = "Exercise " + ExerciseName;
            lblDesignSeedValue.Text = DesignSeed.ToString();
            lblNumVersionsValue.Text = NumberOfVersions.ToString();
            // A null OutputFolder leaves the label empty.
            lblOutputFolderValue.Text = OutputFolder;
            // Replaces the designer placeholder. StudyName "S1" and ExerciseName "E2" give
            // "S1_E2_V#.html"; null names concatenate as empty text.
            lblFileNameExample.Text = StudyName + "_" + ExerciseName + "_V#.html";
        }

        private void dlgCreatePaperAndPencilInterviews_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops the help request from passing on to parent controls.
            hlpevent.Handled = true;
        }
    }
}
