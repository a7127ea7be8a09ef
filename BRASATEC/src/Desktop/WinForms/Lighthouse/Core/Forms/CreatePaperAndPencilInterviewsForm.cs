/*
 * Shows a modal, read-only summary of how paper-and-pencil interview files will be written for one
 * exercise: its design seed, number of versions, an example file name and the output folder. The
 * caller constructs the form, calls Initialize to fill the labels and then shows it modally. OK or
 * Cancel sets DialogResult for the caller to act on, and F1 opens help using the id stored by
 * Initialize.
 */
using System;
using Application = BRASATEC.Desktop.Wpf.Application;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public class CreatePaperAndPencilInterviewsForm : Form
    {
        /// <summary>
        /// Stays null until Initialize runs.
        /// </summary>
        private string _helpContextId;

        /// <summary>
        /// Owns the tooltip, so disposing it in Dispose also releases the tooltip.
        /// </summary>
        private IContainer components;
        private ToolTip _toolTip;
        private Button _okButton;
        private Button _cancelButton;
        private Label _outputFolderLabel;
        private Label _versionFileNameNote2Label;
        private Label _fileNameExampleLabel;
        private Label _versionFileNameNote1Label;
        private GroupBox _outputGroupBox;
        private Label _versionCountLabel;
        private Label _designSeedLabel;
        private GroupBox _exerciseGroupBox;
        private Label _outputFolderValueLabel;
        private Label _versionCountValueLabel;
        private Label _designSeedValueLabel;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _exerciseTableLayoutPanel;
        private TableLayoutPanel _outputTableLayoutPanel;

        public CreatePaperAndPencilInterviewsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this after construction and before showing the form, or the value labels keep their
        /// designer placeholder text. The project and exercise are dereferenced here, so a null for
        /// either throws.
        /// </summary>
        public void Initialize(
            ILighthouseProject lighthouseProject,
            IExercise exercise,
            int currentExercise,
            int exerciseCount,
            int designSeed,
            int versionCount,
            string outputFolder,
            string helpContextId)
        {
            // Kept so the F1 handler can open the topic for this exercise; it has to be set before
            // the dialog is shown or help opens with no topic id.
            _helpContextId = helpContextId;

            // With a single exercise the designer caption stays as is, so the "of N" counter only
            // appears when there is more than one exercise to step through.
            if (exerciseCount > 1)
            {
                Text = $"Create Paper-and-Pencil Interview (Exercise {currentExercise} of {exerciseCount})";
            }

            // Replaces the designer caption "Exercise" with the exercise's name.
            _exerciseGroupBox.Text = $"Exercise {exercise.Name}";
            _designSeedValueLabel.Text = designSeed.ToString();
            _versionCountValueLabel.Text = versionCount.ToString();

            // The literal "V#" is kept on purpose: the note label below tells the user that #
            // stands for each version number, so one example covers every file.
            _fileNameExampleLabel.Text =
                $"{lighthouseProject.GetProjectLabel()}_{exercise.Name}_V#.html";

            // The label is docked into the table's only stretching row and is not auto-sized, so a
            // long path wraps inside it rather than widening the dialog.
            _outputFolderValueLabel.Text = outputFolder;
        }

        private void CreatePaperAndPencilInterviewsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Wpf.Application.HelpProvider.ShowHelpTopic(_helpContextId);
            // Marks F1 as handled so the event does not bubble to the owner form and open a second
            // help topic.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Also runs on Enter, because this button is the form's AcceptButton.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal dialog; ShowDialog then returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Esc and a click both end with Cancel. The button's own DialogResult and the form's
        /// CancelButton already give that result, so this handler only repeats it.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a three-column table in which both group boxes span every column and the
        /// buttons sit in the last two columns of the bottom row. Layout is suspended while
        /// controls are added and resumed at the end. ControlBox is off, so the buttons and keys
        /// are the only way to close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _toolTip = new ToolTip(components);
            _okButton = new Button();
            _cancelButton = new Button();
            _outputGroupBox = new GroupBox();
            _outputFolderValueLabel = new Label();
            _outputFolderLabel = new Label();
            _versionFileNameNote2Label = new Label();
            _fileNameExampleLabel = new Label();
            _versionFileNameNote1Label = new Label();
            _exerciseGroupBox = new GroupBox();
            _versionCountValueLabel = new Label();
            _designSeedValueLabel = new Label();
            _versionCountLabel = new Label();
            _designSeedLabel = new Label();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _exerciseTableLayoutPanel = new TableLayoutPanel();
            _outputTableLayoutPanel = new TableLayoutPanel();
            _outputGroupBox.SuspendLayout();
            _exerciseGroupBox.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            _exerciseTableLayoutPanel.SuspendLayout();
            _outputTableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _okButton.Location = new Point(380, 323);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(89, 25);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += OkButton_Click;

            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(475, 323);
            _cancelButton.Margin = new Padding(3, 3, 10, 3);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new Size(89, 25);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += CancelButton_Click;

            _mainTableLayoutPanel.SetColumnSpan(_outputGroupBox, 3);
            _outputGroupBox.Controls.Add(_outputTableLayoutPanel);
            _outputGroupBox.Dock = DockStyle.Fill;
            _outputGroupBox.Location = new Point(3, 78);
            _outputGroupBox.Name = "_outputGroupBox";
            _outputGroupBox.Padding = new Padding(10);
            _outputGroupBox.Size = new Size(568, 239);
            _outputGroupBox.TabIndex = 1;
            _outputGroupBox.TabStop = false;
            _outputGroupBox.Text = "Send output to";

            _outputFolderValueLabel.Dock = DockStyle.Fill;
            _outputFolderValueLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _outputFolderValueLabel.Location = new Point(20, 72);
            _outputFolderValueLabel.Margin = new Padding(20, 0, 3, 0);
            _outputFolderValueLabel.Name = "_outputFolderValueLabel";
            _outputFolderValueLabel.Size = new Size(525, 134);
            _outputFolderValueLabel.TabIndex = 4;
            _outputFolderValueLabel.Text = "label1";

            _outputFolderLabel.AutoSize = true;
            _outputFolderLabel.Dock = DockStyle.Fill;
            _outputFolderLabel.Location = new Point(3, 54);
            _outputFolderLabel.Margin = new Padding(3, 0, 3, 5);
            _outputFolderLabel.Name = "_outputFolderLabel";
            _outputFolderLabel.Size = new Size(542, 13);
            _outputFolderLabel.TabIndex = 3;
            _outputFolderLabel.Text = "Files will be saved to the following folder:";

            _versionFileNameNote2Label.AutoSize = true;
            _versionFileNameNote2Label.Dock = DockStyle.Fill;
            _versionFileNameNote2Label.Location = new Point(3, 36);
            _versionFileNameNote2Label.Margin = new Padding(3, 0, 3, 5);
            _versionFileNameNote2Label.Name = "_versionFileNameNote2Label";
            _versionFileNameNote2Label.Size = new Size(542, 13);
            _versionFileNameNote2Label.TabIndex = 2;
            _versionFileNameNote2Label.Text = "Where the # character stands for the version number that the particular file contains.";

            _fileNameExampleLabel.AutoSize = true;
            _fileNameExampleLabel.Dock = DockStyle.Fill;
            _fileNameExampleLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _fileNameExampleLabel.Location = new Point(20, 18);
            _fileNameExampleLabel.Margin = new Padding(20, 0, 3, 5);
            _fileNameExampleLabel.Name = "_fileNameExampleLabel";
            _fileNameExampleLabel.Size = new Size(525, 13);
            _fileNameExampleLabel.TabIndex = 1;
            _fileNameExampleLabel.Text = "STUDYNAME_EXERCISENAME_V#.htm";

            _versionFileNameNote1Label.AutoSize = true;
            _versionFileNameNote1Label.Dock = DockStyle.Fill;
            _versionFileNameNote1Label.Location = new Point(3, 0);
            _versionFileNameNote1Label.Margin = new Padding(3, 0, 3, 5);
            _versionFileNameNote1Label.Name = "_versionFileNameNote1Label";
            _versionFileNameNote1Label.Size = new Size(542, 13);
            _versionFileNameNote1Label.TabIndex = 0;
            _versionFileNameNote1Label.Text = "Each version will be saved to a separate file. The names of the files will be:";

            _exerciseGroupBox.AutoSize = true;
            _exerciseGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _mainTableLayoutPanel.SetColumnSpan(_exerciseGroupBox, 3);
            _exerciseGroupBox.Controls.Add(_exerciseTableLayoutPanel);
            _exerciseGroupBox.Dock = DockStyle.Fill;
            _exerciseGroupBox.Location = new Point(3, 3);
            _exerciseGroupBox.Name = "_exerciseGroupBox";
            _exerciseGroupBox.Padding = new Padding(10);
            _exerciseGroupBox.Size = new Size(568, 69);
            _exerciseGroupBox.TabIndex = 0;
            _exerciseGroupBox.TabStop = false;
            _exerciseGroupBox.Text = "Exercise";

            _versionCountValueLabel.AutoSize = true;
            _versionCountValueLabel.Dock = DockStyle.Fill;
            _versionCountValueLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _versionCountValueLabel.Location = new Point(110, 18);
            _versionCountValueLabel.Name = "_versionCountValueLabel";
            _versionCountValueLabel.Size = new Size(41, 18);
            _versionCountValueLabel.TabIndex = 3;
            _versionCountValueLabel.Text = "label1";

            _designSeedValueLabel.AutoSize = true;
            _designSeedValueLabel.Dock = DockStyle.Fill;
            _designSeedValueLabel.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            _designSeedValueLabel.Location = new Point(110, 0);
            _designSeedValueLabel.Margin = new Padding(3, 0, 3, 5);
            _designSeedValueLabel.Name = "_designSeedValueLabel";
            _designSeedValueLabel.Size = new Size(41, 13);
            _designSeedValueLabel.TabIndex = 1;
            _designSeedValueLabel.Text = "label2";

            _versionCountLabel.AutoSize = true;
            _versionCountLabel.Dock = DockStyle.Fill;
            _versionCountLabel.Location = new Point(3, 18);
            _versionCountLabel.Name = "_versionCountLabel";
            _versionCountLabel.Size = new Size(101, 18);
            _versionCountLabel.TabIndex = 2;
            _versionCountLabel.Text = "Number of versions:";
            _versionCountLabel.TextAlign = ContentAlignment.TopRight;

            _designSeedLabel.AutoSize = true;
            _designSeedLabel.Dock = DockStyle.Fill;
            _designSeedLabel.Location = new Point(3, 0);
            _designSeedLabel.Margin = new Padding(3, 0, 3, 5);
            _designSeedLabel.Name = "_designSeedLabel";
            _designSeedLabel.Size = new Size(101, 13);
            _designSeedLabel.TabIndex = 0;
            _designSeedLabel.Text = "Design Seed:";
            _designSeedLabel.TextAlign = ContentAlignment.TopRight;

            _mainTableLayoutPanel.ColumnCount = 3;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _mainTableLayoutPanel.Controls.Add(_okButton, 1, 2);
            _mainTableLayoutPanel.Controls.Add(_outputGroupBox, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_cancelButton, 2, 2);
            _mainTableLayoutPanel.Controls.Add(_exerciseGroupBox, 0, 0);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(5, 5);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 3;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(574, 351);
            _mainTableLayoutPanel.TabIndex = 0;

            _exerciseTableLayoutPanel.AutoSize = true;
            _exerciseTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _exerciseTableLayoutPanel.ColumnCount = 3;
            _exerciseTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _exerciseTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _exerciseTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _exerciseTableLayoutPanel.Controls.Add(_designSeedLabel, 0, 0);
            _exerciseTableLayoutPanel.Controls.Add(_versionCountValueLabel, 1, 1);
            _exerciseTableLayoutPanel.Controls.Add(_designSeedValueLabel, 1, 0);
            _exerciseTableLayoutPanel.Controls.Add(_versionCountLabel, 0, 1);
            _exerciseTableLayoutPanel.Dock = DockStyle.Fill;
            _exerciseTableLayoutPanel.Location = new Point(10, 23);
            _exerciseTableLayoutPanel.Name = "_exerciseTableLayoutPanel";
            _exerciseTableLayoutPanel.RowCount = 2;
            _exerciseTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            _exerciseTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            _exerciseTableLayoutPanel.Size = new Size(548, 36);
            _exerciseTableLayoutPanel.TabIndex = 0;

            _outputTableLayoutPanel.ColumnCount = 1;
            _outputTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _outputTableLayoutPanel.Controls.Add(_versionFileNameNote1Label, 0, 0);
            _outputTableLayoutPanel.Controls.Add(_outputFolderValueLabel, 0, 4);
            _outputTableLayoutPanel.Controls.Add(_fileNameExampleLabel, 0, 1);
            _outputTableLayoutPanel.Controls.Add(_outputFolderLabel, 0, 3);
            _outputTableLayoutPanel.Controls.Add(_versionFileNameNote2Label, 0, 2);
            _outputTableLayoutPanel.Dock = DockStyle.Fill;
            _outputTableLayoutPanel.Location = new Point(10, 23);
            _outputTableLayoutPanel.Name = "_outputTableLayoutPanel";
            _outputTableLayoutPanel.RowCount = 5;
            _outputTableLayoutPanel.RowStyles.Add(new RowStyle());
            _outputTableLayoutPanel.RowStyles.Add(new RowStyle());
            _outputTableLayoutPanel.RowStyles.Add(new RowStyle());
            _outputTableLayoutPanel.RowStyles.Add(new RowStyle());
            _outputTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            _outputTableLayoutPanel.Size = new Size(548, 206);
            _outputTableLayoutPanel.TabIndex = 0;

            AcceptButton = _okButton;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = _cancelButton;
            ClientSize = new Size(584, 361);
            ControlBox = false;
            Controls.Add(_mainTableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "CreatePaperAndPencilInterviewsForm";
            Padding = new Padding(5);
            RightToLeft = RightToLeft.No;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Create Paper-and-Pencil Interview";
            HelpRequested += CreatePaperAndPencilInterviewsForm_HelpRequested;

            _outputGroupBox.ResumeLayout(false);
            _exerciseGroupBox.ResumeLayout(false);
            _exerciseGroupBox.PerformLayout();
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _exerciseTableLayoutPanel.ResumeLayout(false);
            _exerciseTableLayoutPanel.PerformLayout();
            _outputTableLayoutPanel.ResumeLayout(false);
            _outputTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
