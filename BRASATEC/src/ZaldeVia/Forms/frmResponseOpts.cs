/*
 * Hosts a QuestionListManager in a resizable dialog and forwards settings to it through
 * properties, most of them write-only. Initialize or the individual setters configure the control.
 * cmdOK_Click saves only after the control's own Verify passes, and Cancel closes without calling
 * Save.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using Panel = System.Windows.Forms.Panel;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Picks or edits the response-option list of a grid variable: the list editor of the question
    /// forms (QuestionListManager) in a dialog. OK verifies and saves the list into ListManager;
    /// callers read ListManager and ListName back after the dialog closes.
    /// </summary>
    public class frmResponseOpts : Form
    {
        private QuestionListManager ctrlList;
        private Panel panelButtons;
        private Button cmdOK;
        private Button cmdCancel;

        public frmResponseOpts()
        {
            InitializeComponent();
            // Runs once, right after the controls are built and before any caller setting reaches
            // the control.
            ctrlList.UserControl_Initialize(0, "");
        }

        public bool AllowHtml
        {
            set { ctrlList.AllowHtml = value; }
        }

        public string ListItemFrameText
        {
            set { ctrlList.ListItemFrameText = value; }
        }

        public ListManager ListManager
        {
            get { return ctrlList.ListManager; }
            set { ctrlList.ListManager = value; }
        }

        public string ListName
        {
            get { return ctrlList.ListName; }
            set { ctrlList.ListName = value; }
        }

        public string ListSuffix
        {
            set { ctrlList.ListSuffix = value; }
        }

        public string QuestName
        {
            set { ctrlList.QuestionName = value; }
        }

        public ArrayList ReadOnlyLists
        {
            set { ctrlList.ReadOnlyLists = value; }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!ctrlList.Verify())
            {
                // A failed Verify returns with the dialog still open and nothing saved.
                return;
            }
            ctrlList.Save();
            this.DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// ctrlList is added before panelButtons, so it is docked last and fills only the space the
        /// bottom panel leaves. The buttons are anchored right and follow that edge when the form
        /// is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrlList = new QuestionListManager();
            this.panelButtons = new Panel();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrlList
            // 
            this.ctrlList.Dock = DockStyle.Fill;
            this.ctrlList.Name = "ctrlList";
            this.ctrlList.TabIndex = 0;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.cmdOK);
            this.panelButtons.Controls.Add(this.cmdCancel);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Height = 41;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdOK.Location = new System.Drawing.Point(504, 8);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(89, 25);
            this.cmdOK.TabIndex = 0;
            this.cmdOK.Text = "&OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCancel.Location = new System.Drawing.Point(600, 8);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // frmResponseOpts
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(697, 481);
            this.Controls.Add(this.ctrlList);
            this.Controls.Add(this.panelButtons);
            this.MinimizeBox = false;
            this.Name = "frmResponseOpts";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Response Options";
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Edits the lists of the given project (callers pass a clone and merge it back on OK).
        /// </summary>
        public void Initialize(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, string listName, string questionName,
            bool allowHtml, string listSuffix, string listItemFrameText, IEnumerable<string> readOnlyLists = null)
        {
            // This is an explicit cast, so a project whose ListManager is some other
            // implementation throws InvalidCastException here.
            ListManager = (ListManager)lighthouseProject.ListManager;
            QuestName = questionName;
            AllowHtml = allowHtml;
            ListSuffix = listSuffix;
            ListItemFrameText = listItemFrameText;
            // A null sequence becomes an empty ArrayList, so ReadOnlyLists is always given a list.
            ReadOnlyLists = new ArrayList((readOnlyLists ?? Enumerable.Empty<string>()).ToList());
            // ListName is set after every other setting, so the control already holds the list
            // manager when the name arrives.
            ListName = listName;
        }

        public string ListLabel => ListName;
    }
}
