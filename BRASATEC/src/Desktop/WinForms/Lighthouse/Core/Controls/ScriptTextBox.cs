/*
 * A one-line HTML/script input field with an edit button that opens a larger editor dialog, plus
 * validation helpers that report failures through the application's dialog service. Text is kept
 * in single-line form inside the embedded editor and turned back into multi-line form whenever it
 * is read. Callers are expected to call Initialize before the edit button is used, because that
 * call supplies the project the editor dialog works against and sets the HTML language. Each
 * Verify method builds a NumericValidator from the current flags and text, or checks emptiness
 * directly, and shows the validator's or its own message on failure.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class ScriptTextBox : UserControl
    {
        public ScriptTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The height passed in by layout or the designer is ignored and replaced with the embedded
        /// editor's height, so the control stays one text line tall; for example, SetBounds(0, 0,
        /// 300, 100) yields 300×22 with the designer's default editor size.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, _syntaxEditor.Height, specified);
        }

        /// <summary>
        /// Set only for the duration of the Text setter, so assigning Text from code does not raise
        /// Change.
        /// </summary>
        private bool _ignoreEvents = false;
        /// <summary>
        /// Null until Initialize runs; it is handed to SyntaxEditorForm when the edit button is
        /// clicked.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Raised when the embedded editor's text changes outside the Text setter, and after the
        /// edit dialog is accepted.
        /// </summary>
        public event EventHandler Change;

        [Browsable(true)]
        public bool AllowDecimal { get; set; }

        [Browsable(true)]
        public bool AllowEmpty { get; set; }

        [Browsable(true)]
        public bool AllowNegative { get; set; }

        [Browsable(true)]
        public bool HtmlToolbar { get; set; }

        [Browsable(true)]
        public bool Numeric { get; set; }

        [Browsable(true)]
        public override string Text
        {
            // The editor holds a single-line document, so the stored text is converted back to
            // multi-line form for callers.
            get => _syntaxEditor.Text.SingleToMultiLine();
            set
            {
                _ignoreEvents = true;
                _syntaxEditor.Text = value.MultiToSingleLine();
                _ignoreEvents = false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HelpContextId { get; set; }

        /// <summary>
        /// Overwrites any flag values set in the designer, and switches the embedded editor's
        /// document to the HTML language.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, bool allowDecimal = false, bool allowEmpty = false, bool allowNegative = false, bool htmlToolbar = false, bool numeric = false)
        {
            _lighthouseProject = lighthouseProject;
            AllowDecimal = allowDecimal;
            AllowEmpty = allowEmpty;
            AllowNegative = allowNegative;
            HtmlToolbar = htmlToolbar;
            Numeric = numeric;
            _syntaxEditor.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        }

        /// <summary>
        /// Tests the converted Text, so text made only of spaces counts as not empty.
        /// </summary>
        public bool IsEmpty()
        {
            return this.Text.Length == 0;
        }

        public bool IsNumericValue()
        {
            return this.Text.IsDouble();
        }

        public bool IsScript()
        {
            return this.Text.IsTaggedScript();
        }

        /// <summary>
        /// When Numeric is set, the numeric-or-script check decides the result and the explicit
        /// empty check below is skipped; the validator still receives AllowEmpty. Otherwise the
        /// only failure is empty text while AllowEmpty is false.
        /// </summary>
        public bool Verify(string strCaption)
        {
            if (Numeric)
            {
                return this.VerifyIsNumericOrScript(strCaption);
            }

            if (!AllowEmpty && this.IsEmpty())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The value for \"" + strCaption + "\" is not valid.  The value cannot be empty.", "Lighthouse Studio");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This and the following Verify methods all follow the same pattern: NumericValidator does
        /// the comparison, and on failure its LastError is shown before returning false.
        /// </summary>
        public bool VerifyBetween(string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyBetween(dLowInclusiveValue, dHighInclusiveValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyNotBetween(string strCaption, double dLowInclusiveValue, double dHighInclusiveValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyNotBetween(dLowInclusiveValue, dHighInclusiveValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyGreaterThan(string strCaption, double dValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyGreaterThan(dValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyGreaterThanOrEqual(string strCaption, double dValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyGreaterThanOrEqual(dValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyLessThan(string strCaption, double dValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyLessThan(dValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyLessThanOrEqual(string strCaption, double dValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyLessThanOrEqual(dValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        public bool VerifyNotEqual(string strCaption, double dValue)
        {
            NumericValidator validator = this.CreateNumericValidator(strCaption);
            if (!validator.VerifyNotEqual(dValue))
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Because CreateNumericValidator sets AllowScript, tagged script text can pass as well as
        /// a number.
        /// </summary>
        public bool VerifyIsNumericOrScript(string strCaption)
        {
            NumericValidator validator = CreateNumericValidator(strCaption);
            if (!validator.Verify())
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(validator.LastError, "Lighthouse Studio");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing in design mode, so clicking the button inside the designer never opens the
        /// dialog.
        /// </summary>
        private void Edit_Click(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }

            // Initialize must have been called first, because the editor adds graphics to the
            // project set there.
            SyntaxEditorForm syntaxEditorForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = Text, Language = LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = HtmlToolbar };
            // Show returns a nullable bool, so only an explicit true accepts the edit; false or
            // null leaves the current text untouched.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(syntaxEditorForm, true)==true)
            {
                // The dialog edits multi-line text, which must be collapsed again because the
                // embedded document is single-line.
                _syntaxEditor.Text = syntaxEditorForm.EditText.MultiToSingleLine();
                Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ignored in design mode, and suppressed while the Text setter is assigning a value from
        /// code.
        /// </summary>
        private void Value_TextChanged(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }

            if (!_ignoreEvents)
            {
                Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Takes a snapshot of the current text and flags; a fresh validator is built on every
        /// call, so later edits never affect a validator that already exists.
        /// </summary>
        private NumericValidator CreateNumericValidator(string caption)
        {
            return new NumericValidator()
            {
                AllowDecimal = this.AllowDecimal,
                AllowNegative = this.AllowNegative,
                AllowScript = true,
                AllowEmpty = this.AllowEmpty,
                Description = caption,
                Text = this.Text
            };
        }
    }
}
