using System;
using System.IO;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Asks which target language of a translation file holding several is imported. Set
    /// Languages before showing; SelectedLanguage is the picked one after OK.
    /// </summary>
    public class ImportLanguagePickerForm : Form
    {
        private Label _promptLabel;
        private ListBox _languagesListBox;
        private Panel _buttonsPanel;
        private Button _okButton;
        private Button _cancelButton;

        public ImportLanguagePickerForm(string translationFilePath)
        {
            InitializeComponent();
            _promptLabel.Text = "The file " + Path.GetFileName(translationFilePath) + " holds several target languages. Choose the language to import:";
        }

        public string[] Languages
        {
            set
            {
                _languagesListBox.Items.Clear();
                _languagesListBox.Items.AddRange(value);
                if (_languagesListBox.Items.Count > 0)
                {
                    // Preselect the first language so OK works at once; an empty array leaves
                    // nothing selected.
                    _languagesListBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string SelectedLanguage => _languagesListBox.SelectedItem as string;

        private void OkButton_Click(object sender, EventArgs e)
        {
            // A list double-click also runs this handler. With nothing selected the dialog stays
            // open instead of returning a null language.
            if (_languagesListBox.SelectedItem == null)
            {
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            _promptLabel = new Label();
            _languagesListBox = new ListBox();
            _buttonsPanel = new Panel();
            _okButton = new Button();
            _cancelButton = new Button();
            _buttonsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _promptLabel
            // 
            _promptLabel.Dock = DockStyle.Top;
            _promptLabel.Height = 40;
            _promptLabel.Name = "_promptLabel";
            _promptLabel.Padding = new Padding(6);
            // 
            // _languagesListBox
            // 
            _languagesListBox.Dock = DockStyle.Fill;
            _languagesListBox.Name = "_languagesListBox";
            _languagesListBox.TabIndex = 0;
            _languagesListBox.DoubleClick += new EventHandler(OkButton_Click);
            // 
            // _buttonsPanel
            // 
            _buttonsPanel.Controls.Add(_okButton);
            _buttonsPanel.Controls.Add(_cancelButton);
            _buttonsPanel.Dock = DockStyle.Bottom;
            _buttonsPanel.Height = 40;
            _buttonsPanel.Name = "_buttonsPanel";
            // 
            // _okButton
            // 
            _okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _okButton.Location = new System.Drawing.Point(144, 8);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 0;
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(OkButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancelButton.Location = new System.Drawing.Point(239, 8);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 1;
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // ImportLanguagePickerForm
            // 
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(340, 260);
            Controls.Add(_languagesListBox);
            Controls.Add(_promptLabel);
            Controls.Add(_buttonsPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ImportLanguagePickerForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Choose Language";
            _buttonsPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
