/*
 * Wraps a single-line syntax editor and a pencil button into one input whose text is stored on one
 * line but read back as multi-line, trimmed text. Edits typed into the editor or made in the
 * larger SyntaxEditorForm dialog raise Change, while writes through the Text property stay silent.
 * The Verify methods build a NumericValidator from the current text and the Allow flags. When a
 * check fails they show its LastError in a message box and return false, so callers only need to
 * test the boolean.
 */
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    [ToolboxItem(false)]
    public partial class ScriptTextBox : UserControl
    {
        /// <summary>
        /// Passed to the edit dialog as its HtmlToolBar setting when the pencil button is clicked.
        /// </summary>
        private bool m_bHtmlToolbar;
        /// <summary>
        /// Set only while the Text setter writes the editor, so txtValue_TextChanged does not raise
        /// Change for those writes.
        /// </summary>
        private bool m_bIgnoreEvents;

        public ScriptTextBox()
        {
            InitializeComponent();

            // The language is assigned only at run time, so hosting the control in the designer
            // does not touch GlobalVariablesSingleton.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && !DesignMode)
            {
                txtValue.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            }
        }

        #region "Events"
        /// <summary>
        /// Keeps the event's backing delegate field out of serialization, so subscribers are not
        /// serialized with the control.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler Change;
        #endregion

        #region "Properties"
        [Browsable(true)]
        public bool AllowDecimal { get; set; }

        [Browsable(true)]
        public bool AllowEmpty { get; set; }

        [Browsable(true)]
        public bool AllowNegative { get; set; }

        [Browsable(true)]
        public bool HtmlToolbar
        {
            get => m_bHtmlToolbar;
            // Stores the flag and assigns the same HTML language again, only outside the designer.
            set
            {
                m_bHtmlToolbar = value;
                if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && !DesignMode)
                {
                    txtValue.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
                }
            }
        }

        [Browsable(true)]
        public bool Numeric { get; set; }

        [Browsable(true)]
        public override string Text
        {
            // Converts the editor's one-line form back to multi-line text and drops leading and
            // trailing whitespace, so a value of only spaces reads as an empty string.
            get => StringHelpers.SingleToMultiLine(txtValue.Text).Trim();
            set
            {
                // The flag around the write suppresses Change, and the text is collapsed to one
                // line because the editor's document is single-line.
                m_bIgnoreEvents = true;
                txtValue.Text = StringHelpers.MultiToSingleLine(value);
                m_bIgnoreEvents = false;
            }
        }
        #endregion

        #region Public Methods
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HelpContextId { get; set; }

        /// <summary>
        /// Uses the trimmed Text, so whitespace-only input counts as empty.
        /// </summary>
        public bool IsEmpty() => Text.Length == 0;

        public bool IsNumericValue() => NumericHelpers.IsDouble(Text, false);

        public bool IsScript() => ScriptMethods.IsTaggedScript(Text);

        /// <summary>
        /// With Numeric set, the numeric-or-script check replaces the empty check; otherwise only
        /// emptiness is tested, e.g. AllowEmpty false and text "  " trims to "" and fails with a
        /// message box.
        /// </summary>
        public bool Verify(string strCaption)
        {
            if (Numeric)
            {
                return VerifyIsNumericOrScript(strCaption);
            }
            if (!AllowEmpty && IsEmpty())
            {
                MessageBox.Show("The value for \"" + strCaption + "\" is not valid.  The value cannot be empty.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every Verify method from here on has the same shape: a fresh validator built from the
        /// current Text and flags, the comparison handed to it, and its LastError shown when the
        /// check fails.
        /// </summary>
        public bool VerifyBetween(string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyBetween(dLowInclusiveValue, dHighInclusiveValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyNotBetween(string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyNotBetween(dLowInclusiveValue, dHighInclusiveValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyGreaterThan(string strCaption, double dValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyGreaterThan(dValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyGreaterThanOrEqual(string strCaption, double dValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyGreaterThanOrEqual(dValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyLessThan(string strCaption, double dValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyLessThan(dValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyLessThanOrEqual(string strCaption, double dValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyLessThanOrEqual(dValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        public bool VerifyNotEqual(string strCaption, double dValue)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.VerifyNotEqual(dValue))
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the validator's general check with no bounds; Verify calls this when Numeric is
        /// set.
        /// </summary>
        public bool VerifyIsNumericOrScript(string strCaption)
        {
            var cLtNumericValidator = CreateNumericValidator(strCaption);
            if (!cLtNumericValidator.Verify())
            {
                MessageBox.Show(cLtNumericValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The dialog edits the multi-line form of the text. The result is written back only on OK
        /// with Modified set, collapsed to one line, and Change is raised.
        /// </summary>
        private void cmdEdit_Click(object sender, EventArgs e)
        {
            using (var dlgSyntaxEditor = new SyntaxEditorForm())
            {
                dlgSyntaxEditor.HtmlToolBar = m_bHtmlToolbar;
                dlgSyntaxEditor.EditText = Text;
                dlgSyntaxEditor.Language = GlobalVariablesSingleton.HtmlLanguage;
                if (JintMethods.ShowDialog(dlgSyntaxEditor, null) == DialogResult.OK)
                {
                    if (dlgSyntaxEditor.Modified)
                    {
                        txtValue.Text = StringHelpers.MultiToSingleLine(dlgSyntaxEditor.EditText);
                        Change?.Invoke(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards user edits as Change unless the Text setter is doing the writing.
        /// </summary>
        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents)
            {
                return;
            }
            Change?.Invoke(this, null);
        }

        #endregion

        #region "Helpers"
        /// <summary>
        /// Reads Text and the Allow flags at call time, so each verification sees the current
        /// value; AllowScript is set to true regardless of Numeric.
        /// </summary>
        private NumericValidator CreateNumericValidator(string strCaption) => new NumericValidator
        {
            AllowDecimal = AllowDecimal,
            AllowNegative = AllowNegative,
            AllowScript = true,
            AllowEmpty = AllowEmpty,
            Description = strCaption,
            Text = Text
        };
        #endregion
    }
}
