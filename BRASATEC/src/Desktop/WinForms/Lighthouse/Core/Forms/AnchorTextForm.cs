/*
 * Edits a list of scale points, each a text and an alignment, across nine fixed rows of label,
 * alignment combo box, single-line HTML editor and edit button. Initialize must run before the
 * form is shown: it stores the project and the AnchorList, copies each anchor into its row and
 * sets the count. The count spinner enables only the first N rows through RefreshAnchorControls.
 * OK clears Anchors and refills it from the enabled rows; Cancel leaves it untouched. Text is kept
 * single-line in the rows and converted with MultiToSingleLine and SingleToMultiLine on the way in
 * and out, and combo indexes map to ElementAlignment through EnumToLcrOption and LcrOptionToEnum.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class AnchorTextForm : Form
    {
        #region Fields

        /// <summary>The minimum anchors.</summary>
        private const int MinimumAnchors = 2;

        /// <summary>The maximum anchors.</summary>
        private const int MaximumAnchors = 9;

        /// <summary>The anchor text labels.</summary>
        private readonly Label[] _anchorTextLabels;

        /// <summary>The anchor align combo boxes.</summary>
        private readonly ComboBox[] _anchorAlignComboBoxes;

        /// <summary>The anchor text boxes.</summary>
        private readonly SyntaxEditor[] _anchorTextBoxes;

        /// <summary>The anchor edit text buttons.</summary>
        private readonly Button[] _anchorEditTextButtons;

        /// <summary>The lighthouse project.</summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>The help topic.</summary>
        private string _helpTopic;

        /// <summary>The show align.</summary>
        private bool _showAlign;

        #endregion
        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="AnchorTextForm"/> class.</summary>
        public AnchorTextForm()
        {
            this.InitializeComponent();

            // When DesignMode is true, the constructor returns here, so the four control arrays
            // below stay null and the count limits keep their designer values.
            if (this.DesignMode)
            {
                return;
            }

            // The range 2 to 9 matches the nine rows in each array, so a count from the spinner is
            // always a valid row bound in RefreshAnchorControls and OkButton_Click.
            this._anchorCountNumericUpDown.Minimum = MinimumAnchors;
            this._anchorCountNumericUpDown.Maximum = MaximumAnchors;

            // Each array lists its controls in row order, so index i means the same row in all
            // four arrays; EditTextButton_Click relies on this to find a button's text box.
            this._anchorTextLabels = new[]
                                     {
                                         this._lblAnchor_0, this._lblAnchor_1, this._lblAnchor_2, this._lblAnchor_3,
                                         this._lblAnchor_4, this._lblAnchor_5, this._lblAnchor_6, this._lblAnchor_7,
                                         this._lblAnchor_8
                                     };
            this._anchorAlignComboBoxes = new[]
                                         {
                                             this._cboAlign_0, this._cboAlign_1, this._cboAlign_2, this._cboAlign_3,
                                             this._cboAlign_4, this._cboAlign_5, this._cboAlign_6, this._cboAlign_7,
                                             this._cboAlign_8
                                         };
            this._anchorTextBoxes = new[]
                                   {
                                       this._txtAnchor_0, this._txtAnchor_1, this._txtAnchor_2, this._txtAnchor_3,
                                       this._txtAnchor_4, this._txtAnchor_5, this._txtAnchor_6, this._txtAnchor_7,
                                       this._txtAnchor_8
                                   };

            foreach (SyntaxEditor textBox in this._anchorTextBoxes)
            {
                // Every row editor gets the HTML language so its text is highlighted like the full
                // editor opened from the row's button.
                textBox.Document.Language = (SyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage;
            }

            this._anchorEditTextButtons = new[]
                                          {
                                              this._cmdEditText_0, this._cmdEditText_1, this._cmdEditText_2,
                                              this._cmdEditText_3, this._cmdEditText_4, this._cmdEditText_5,
                                              this._cmdEditText_6, this._cmdEditText_7, this._cmdEditText_8
                                          };
        }

        #endregion

        #region Properties

        /// <summary>Gets the anchors.</summary>
        public AnchorList Anchors { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>The initialize.</summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="anchorList">The anchor list.</param>
        /// <param name="helpTopic">The help topic.</param>
        /// <param name="showAlign">The show align.</param>
        /// <param name="instructions">The instructions.</param>
        public void Initialize(ILighthouseProject lighthouseProject, AnchorList anchorList, string helpTopic, bool showAlign = true, string instructions = "")
        {
            this._lighthouseProject = lighthouseProject;
            this.Anchors = anchorList;
            this._helpTopic = helpTopic;
            this._showAlign = showAlign;
            this._instructionsLabel.Text = instructions;

            // Setting Value raises ValueChanged, which refreshes the rows; a Count outside 2 to 9
            // makes NumericUpDown throw, so Count must already be in range.
            this._anchorCountNumericUpDown.Value = this.Anchors.Count;

            for (int anchor = 0; anchor < this.Anchors.Count; anchor++)
            {
                if (this._showAlign)
                {
                    // The index picks one of the items blank, Left, Center, Right; for example
                    // CENTER maps to 2, which selects Center.
                    this._anchorAlignComboBoxes[anchor].SelectedIndex = EnumToLcrOption(this.Anchors[anchor].Align);
                }
                else
                {
                    // RefreshAnchorControls also sets Visible from _showAlign on all nine rows, so
                    // this line and that one always agree.
                    this._anchorAlignComboBoxes[anchor].Visible = false;
                }

                // Only rows below Count are filled; rows after them keep whatever text they
                // already hold.
                this._anchorTextBoxes[anchor].Text = this.Anchors[anchor].Text.MultiToSingleLine();
            }

            // Called directly because ValueChanged does not fire when the value is unchanged, for
            // example when Count is 2 and the spinner already shows 2.
            this.RefreshAnchorControls();
        }

        /// <summary>The anchor text form_ help requested.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="hlpevent">The hlpevent.</param>
        private void AnchorTextForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the topic passed to Initialize, and Handled stops the help request from being
            // processed any further.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this._helpTopic);
            hlpevent.Handled = true;
        }

        /// <summary>The anchor count numeric up down_ value changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void AnchorCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            this.RefreshAnchorControls();
        }

        /// <summary>The edit text button_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void EditTextButton_Click(object sender, EventArgs e)
        {
            // All nine buttons share this handler, so the row is found by locating the sender in
            // the button array.
            int index = Array.IndexOf(this._anchorEditTextButtons, sender);

            // The row text is expanded to multi-line for the full editor; only a true result
            // writes the edited text back as a single line, so false or null leaves the row
            // unchanged.
            SyntaxEditorForm form = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = this._anchorTextBoxes[index].Text.SingleToMultiLine(), Language = (SyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
            {
                this._anchorTextBoxes[index].Text = form.EditText.MultiToSingleLine();
            }
        }

        /// <summary>The ok button_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Only the first anchorsNeeded rows are saved; if the count drops from 5 to 3, rows 3
            // and 4 are dropped even though their editors still hold text.
            int anchorsNeeded = (int)this._anchorCountNumericUpDown.Value;

            this.Anchors.Clear();
            for (int anchorIndex = 0; anchorIndex < anchorsNeeded; anchorIndex++)
            {
                // Row text is converted back to multi-line and trimmed before it is stored.
                string anchorText = this._anchorTextBoxes[anchorIndex].Text.SingleToMultiLine().Trim();
                // With alignment hidden, every anchor gets DEFAULT whatever its combo box holds.
                ElementAlignment align = this._showAlign ? LcrOptionToEnum(this._anchorAlignComboBoxes[anchorIndex].SelectedIndex) : ElementAlignment.DEFAULT;
                this.Anchors.Add(anchorText, align);
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>The cancel button_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // No DialogResult is set in code; the designer gives this button DialogResult.Cancel,
            // and Anchors is not touched.
            this.Close();
        }

        /// <summary>The refresh anchor controls.</summary>
        private void RefreshAnchorControls()
        {
            // Rows below the count are enabled and the rest disabled but still shown; with a count
            // of 4, rows 0 to 3 are enabled and rows 4 to 8 are disabled.
            int anchorsNeeded = (int)this._anchorCountNumericUpDown.Value;

            for (int anchorId = 0; anchorId < MaximumAnchors; anchorId++)
            {
                this._anchorTextLabels[anchorId].Enabled = anchorId < anchorsNeeded;
                this._anchorAlignComboBoxes[anchorId].Enabled = anchorId < anchorsNeeded;
                this._anchorAlignComboBoxes[anchorId].Visible = this._showAlign;
                this._anchorTextBoxes[anchorId].Enabled = anchorId < anchorsNeeded;
                this._anchorEditTextButtons[anchorId].Enabled = anchorId < anchorsNeeded;
            }
        }

        /// <summary>The enum to lcr option.</summary>
        /// <param name="enumValue">The enum value.</param>
        public static int EnumToLcrOption(ElementAlignment enumValue)
        {
            // DEFAULT and any value not listed fall to the default arm and map to 0, the blank
            // item; the other cases are the inverse of LcrOptionToEnum.
            switch (enumValue)
            {
                default: return 0;
                case ElementAlignment.LEFT: return 1;
                case ElementAlignment.CENTER: return 2;
                case ElementAlignment.RIGHT: return 3;
            }
        }

        /// <summary>
        /// The lcr option to enum.
        /// </summary>
        /// <param name="lValue">
        /// The l value.
        /// </param>
        /// <returns>
        /// The <see cref="ElementAlignment"/>.
        /// </returns>
        public static ElementAlignment LcrOptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0: return ElementAlignment.DEFAULT;
                case 1: return ElementAlignment.LEFT;
                case 2: return ElementAlignment.CENTER;
                case 3: return ElementAlignment.RIGHT;
                // Any index outside 0 to 3, such as -1 when nothing is selected, becomes DEFAULT.
                default: return ElementAlignment.DEFAULT;
            }
        }
        #endregion
    }
}
