/*
 * Edits one or more free-format variables of a question in a modal dialog; the caller must set
 * Variables and QuestionNamePrefix, and NameManager when one variable is edited. Load first fills
 * every type's settings page from fresh default instances, then finds the type shared by all
 * variables, selects it in cbType and fills that page from the variables, blanking fields or
 * setting checkboxes indeterminate where the variables differ. OK runs Verify, which checks the
 * name in single mode and then the page of the chosen type; only if it passes does Save write the
 * name and that page back to every variable. The cbType index, read through GetVariableType,
 * decides which Initialize, Verify and Save methods run and which controls GetControls exposes to
 * scripts. Editing two or more variables at once switches many rules to "a blank or indeterminate
 * field keeps each variable's own value".
 */
namespace BRASATEC.ZaldeVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using ActiproSoftware.SyntaxEditor;

    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Components;
    using BRASATEC.ZaldeVia.Controls;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;

    using AldeTix.Wcf.Classes;
    using AldeTix.Wcf.Interfaces;

    /// <summary>
    ///     Summary description for AddFreeFormatVariableForm.
    /// </summary>
    public class AddFreeFormatVariableForm : Form, IJintControlProviderForm
    {
        /// <summary>
        ///     Validator for the number of response options.
        /// </summary>
        private readonly NumericValidator oValidator = new NumericValidator();

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private Container components = null;

      #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref = "AddFreeFormatVariableForm" /> class.
        /// </summary>
        public AddFreeFormatVariableForm()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            // Number of response options must be a whole number of zero or more; an empty entry is
            // rejected.
            this.oValidator.AllowEmpty = false;
            this.oValidator.AllowDecimal = false;
            // These three settings stay fixed for the form's lifetime; VerifyIsNumeric later
            // changes only the validator's Text and Description before each check.
            this.oValidator.AllowNegative = false;
        }

      #endregion

      #region Public Properties

        /// <summary>
        ///     Gets or sets the question name prefix.
        /// </summary>
        /// <value>The question name prefix.</value>
        public string QuestionNamePrefix { get; set; }

        /// <summary>
        ///     Gets or sets the name manager.
        /// </summary>
        /// <value>The name manager.</value>
        public NameManager NameManager { get; set; }

        /// <summary>
        ///     Gets or sets the variables.
        /// </summary>
        /// <value>The variables.</value>
        public IFreeFormatVariable[] Variables { get; set; }

        /// <summary>
        ///     Gets a value indicating whether [multi select edit].
        /// </summary>
        /// <value><c>true</c> if [multi select edit]; otherwise, <c>false</c>.</value>
        private bool MultiSelectEdit
        {
            // Callers must set Variables before the form loads; a null array throws here.
            get
            {
                // True for two or more variables. In that mode, empty fields and indeterminate
                // checkboxes mean "leave each variable's value unchanged" on save.
                return this.Variables.Length > 1;
            }
        }

      #endregion

      #region Methods

        /// <summary>
        ///     The add free format variable form_ load.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void AddFreeFormatVariableForm_Load(object sender, EventArgs e)
        {
            #region Setup syntax editors...

            // The error text box is a single-line SyntaxEditor, and giving it the shared HTML
            // language makes error text edited as HTML; the cast turns the shared language object
            // into the editor's SyntaxLanguage type.
            this.txtErrName.Document.Language = (SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;

            #endregion

            #region Setup controls...

            // Fresh default instances fill every settings page first, so switching the type combo
            // shows sensible defaults rather than blank fields. The Initialize* call further down
            // then overwrites only the page for the current type.
            var oFreeControl = new FreeFormatVariableCheckBox();
            // The count is shown as text because txtNumCheckboxes is a plain TextBox; Verify later
            // parses it back through the numeric validator.
            this.txtNumCheckboxes.Text = oFreeControl.NumChecks.ToString();
            // The two radio buttons are set from one value so exactly one of them starts checked,
            // and rdCheckRange_CheckedChanged, wired to both, updates the min and max fields to
            // match.
            this.rdCheckNoRange.Checked = !oFreeControl.ForceChecks;
            this.rdCheckRange.Checked = oFreeControl.ForceChecks;
            // Minimum and maximum checks are held as strings, so they can be copied straight into
            // the script text boxes.
            this.txtMinChecks.Text = oFreeControl.MinChecks;
            this.txtMaxChecks.Text = oFreeControl.MaxChecks;

            // Each type gets its own throwaway default instance; nothing here is written back to
            // Variables.
            var oComboControl = new FreeFormatVariableComboBox();
            this.ckRequireCombo.Checked = oComboControl.Required;
            // DataTypeToIdx turns the default data type into a position in the three-item list, or
            // -1 for no selection.
            this.cboComboDataType.SelectedIndex = this.DataTypeToIdx(oComboControl.DataType);

            // The numeric page keeps its bounds and N/A value as text, which may later be plain
            // numbers or scripts.
            var oNumericControl = new FreeFormatVariableNumeric();
            this.txtNumericMin.Text = oNumericControl.MinValue;
            this.txtNumericMax.Text = oNumericControl.MaxValue;
            this.txtNumericNA.Text = oNumericControl.NAValue;
            // Setting Checked here leaves the box two-state; it only becomes indeterminate later
            // if differing variables are loaded.
            this.ckNumRequireResponse.Checked = oNumericControl.Required;
            this.ckAllowDecimal.Checked = oNumericControl.AllowDecimals;

            // The radio page has only a Required flag and a data type to fill.
            var oRadioControl = new FreeFormatVariableRadio();
            this.ckRadioRequireResponse.Checked = oRadioControl.Required;
            this.cboRadioDataType.SelectedIndex = this.DataTypeToIdx(oRadioControl.DataType);

            // Setting the Required checkbox raises its CheckedChanged handler only when the value
            // actually changes, and that handler enables or disables the minimum length field.
            var oTextControl = new FreeFormatVariableText();
            this.ckTextRequireResponse.Checked = oTextControl.Required;
            this.txtTextMinChars.Text = oTextControl.MinChars;
            this.txtTextMaxChars.Text = oTextControl.MaxChars;

            // The text area page uses the same three settings as the text box page, with its own
            // controls.
            var oTextAreaControl = new FreeFormatVariableTextArea();
            this.ckTextAreaRequireResponse.Checked = oTextAreaControl.Required;
            this.txtTextAreaMinChars.Text = oTextAreaControl.MinChars;
            this.txtTextAreaMaxChars.Text = oTextAreaControl.MaxChars;

            // Hidden defaults are mapped by their own switch rather than by DataTypeToIdx.
            var oHiddenControl = new FreeFormatVariableHidden();
            switch (oHiddenControl.DataType)
            {
                // INTEGER maps to index 0, Whole Number, the same position DataTypeToIdx gives it.
                case EDataType.Enum.INTEGER:
                    this.cboHiddenDataType.SelectedIndex = 0;
                    break;
                case EDataType.Enum.NUMERIC:
                    this.cboHiddenDataType.SelectedIndex = 1;
                    break;
                // Unlike DataTypeToIdx, any other value here, UNDEFINED included, selects index 2,
                // Text, so the hidden page never starts without a selection.
                default:
                    this.cboHiddenDataType.SelectedIndex = 2;
                    break;
            }

            #endregion

            // The type stays UNDEFINED when Variables is null or empty, so no settings page is
            // filled from variable data.
            var enumVarType = EFreeFormatVariableType.Enum.UNDEFINED;
            if (this.Variables != null && this.Variables.Length > 0)
            {
                // The first variable is the reference that every later one is compared against.
                enumVarType = this.Variables[0].VariableType;

                // If any selected variable differs in type from the first, the type counts as
                // UNDEFINED. No type combo entry is then selected and no type-specific page is
                // filled from the variables.
                if (this.Variables.Skip(1).Count(x => !x.VariableType.Equals(enumVarType)) > 0)
                {
                    // For example, with RADIO, RADIO and TEXT variables, one later item differs,
                    // the count is 1, and the type becomes UNDEFINED.
                    enumVarType = EFreeFormatVariableType.Enum.UNDEFINED;
                }
            }

            // The prefix is shown as a fixed part of the name box. The user edits only the
            // remainder, and Save joins the two again.
            this.txtVariableName.Prefix = this.QuestionNamePrefix;
            // The user part of the name is capped at 49 characters.
            this.txtVariableName.MaxLength = 49;
            // A name cannot be shared by several variables, so name editing is disabled in
            // multi-select mode.
            this.txtVariableName.Enabled = !this.MultiSelectEdit;
            // The label is disabled along with the name box so the greyed state is visible.
            this.lblName.Enabled = !this.MultiSelectEdit;
            // Replace strips every occurrence of the prefix, not only the leading one. This line
            // relies on Variables holding at least one item.
            this.txtVariableName.Text = this.MultiSelectEdit ? string.Empty : this.Variables[0].Name.Replace(this.QuestionNamePrefix, string.Empty);

            // This runs before the Initialize* switch so the matching settings page and the error
            // text enablement are in place first.
            this.SetVariableType(enumVarType); // Set Variable Type ComboBox and update visible controls

            // UNDEFINED matches no case, so the pages keep the defaults set above.
            switch (enumVarType)
            {
                // Each Initialize method casts every variable to the type named by its case, which
                // holds because this switch is reached only when all variables share that type.
                case EFreeFormatVariableType.Enum.COMBO:
                    this.InitializeComboControls();
                    break;
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    this.InitializeTextAreaControls();
                    break;
                case EFreeFormatVariableType.Enum.TEXT:
                    this.InitializeTextControls();
                    break;
                case EFreeFormatVariableType.Enum.NUMERIC:
                    this.InitializeNumericControls();
                    break;
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    this.InitializeCheckBoxControls();
                    break;
                case EFreeFormatVariableType.Enum.RADIO:
                    this.InitializeRadioControls();
                    break;
                // The hidden case fills only the data type; the error text box keeps whatever it
                // had, and SetVariableType has already disabled it.
                case EFreeFormatVariableType.Enum.HIDDEN:
                    this.InitializeHiddenControls();
                    break;
            }
        }

        /// <summary>
        ///     The bt cancel_ click.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it without Verify or Save, so Variables
            // keeps its original contents; btCancel also carries DialogResult.Cancel from the
            // designer.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        ///     The bt ok_ click.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void btOK_Click(object sender, EventArgs e)
        {
            // Validation runs before anything is written, so a rejected input leaves all variables
            // untouched and keeps the dialog open.
            if (!this.Verify())
            {
                return;
            }

            // Save may replace items in Variables with new instances, so callers must read the
            // array back after an OK result.
            this.Save();

            // Setting DialogResult closes the modal dialog, and the caller's ShowDialog call then
            // returns OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        ///     The cb type_ selected index changed.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Get Variable Type ComboBox selection and update visible controls
            var enumType = this.GetVariableType();
            // Hidden variables have no error text, and with mixed types there is no single error
            // text to edit.
            this.txtErrName.Enabled = !(enumType == EFreeFormatVariableType.Enum.HIDDEN || enumType == EFreeFormatVariableType.Enum.UNDEFINED);
            // The label's enabled state mirrors the error text editor so both grey out together.
            this.lblErrName.Enabled = !(enumType == EFreeFormatVariableType.Enum.HIDDEN || enumType == EFreeFormatVariableType.Enum.UNDEFINED);
            // UNDEFINED matches no case, so the previously selected page stays visible.
            switch (enumType)
            {
                case EFreeFormatVariableType.Enum.COMBO:
                    // Only the visible page changes; no control on any page is written, so values
                    // typed on other pages are kept if the user switches back.
                    this.multiPanel1.SelectedPage = this.panelSelectSettings;
                    break;
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    this.multiPanel1.SelectedPage = this.panelTextAreaSettings;
                    break;
                case EFreeFormatVariableType.Enum.TEXT:
                    this.multiPanel1.SelectedPage = this.panelTextboxSettings;
                    break;
                case EFreeFormatVariableType.Enum.NUMERIC:
                    this.multiPanel1.SelectedPage = this.panelNumericTextSettings;
                    break;
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    this.multiPanel1.SelectedPage = this.panelCheckboxSettings;
                    break;
                case EFreeFormatVariableType.Enum.RADIO:
                    this.multiPanel1.SelectedPage = this.panelRadioSettings;
                    break;
                case EFreeFormatVariableType.Enum.HIDDEN:
                    this.multiPanel1.SelectedPage = this.panelHiddenSettings;
                    break;
            }
        }

        /// <summary>
        ///     The ck text area require response_ checked changed.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void ckTextAreaRequireResponse_CheckedChanged(object sender, EventArgs e)
        {
            // A minimum length only matters for a required answer, so it is editable only while
            // Require response is checked.
            this.lblTextAreaMinChars.Enabled = this.ckTextAreaRequireResponse.Checked;
            // The label is toggled with the box so the disabled state is visible beside the field.
            this.txtTextAreaMinChars.Enabled = this.ckTextAreaRequireResponse.Checked;
        }

        /// <summary>
        ///     The ck text require response_ checked changed.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void ckTextRequireResponse_CheckedChanged(object sender, EventArgs e)
        {
            // A minimum length only matters for a required answer, so it is editable only while
            // Require response is checked.
            this.lblTextMinChars.Enabled = this.ckTextRequireResponse.Checked;
            // Same rule as the text area page, applied to the text box page's own controls.
            this.txtTextMinChars.Enabled = this.ckTextRequireResponse.Checked;
        }

        /// <summary>
        ///     The rd check range_ checked changed.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        private void rdCheckRange_CheckedChanged(object sender, EventArgs e)
        {
            // Both range radio buttons are wired to this handler, so it runs on either change and
            // follows the range button's state.
            this.txtMinChecks.Enabled = this.rdCheckRange.Checked;
            // Enabling follows rdCheckRange alone, so when neither button is checked, as after
            // loading variables with mixed ForceChecks, the range fields are disabled.
            this.txtMaxChecks.Enabled = this.rdCheckRange.Checked;
            this.lblMinChecks.Enabled = this.rdCheckRange.Checked;
            this.lblMaxChecks.Enabled = this.rdCheckRange.Checked;
        }

        /// <summary>
        ///     The set variable type.
        /// </summary>
        /// <param name="enumType">
        ///     The enum type.
        /// </param>
        private void SetVariableType(EFreeFormatVariableType.Enum enumType)
        {
            // These indexes must match the order of the items in cbType and the switch in
            // GetVariableType.
            switch (enumType)
            {
                case EFreeFormatVariableType.Enum.RADIO:
                    // Changing the index also raises SelectedIndexChanged on its own, so in that
                    // case the handler runs twice, and the second run only repeats the same page
                    // and enablement.
                    this.cbType.SelectedIndex = 0;
                    break;
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    this.cbType.SelectedIndex = 1;
                    break;
                case EFreeFormatVariableType.Enum.COMBO:
                    this.cbType.SelectedIndex = 2;
                    break;
                case EFreeFormatVariableType.Enum.NUMERIC:
                    this.cbType.SelectedIndex = 3;
                    break;
                case EFreeFormatVariableType.Enum.TEXT:
                    this.cbType.SelectedIndex = 4;
                    break;
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    this.cbType.SelectedIndex = 5;
                    break;
                case EFreeFormatVariableType.Enum.HIDDEN:
                    this.cbType.SelectedIndex = 6;
                    break;
                default:
                    // Index -1 leaves the combo with no selection, which GetVariableType reads
                    // back as UNDEFINED.
                    this.cbType.SelectedIndex = -1;
                    break;
            }

            // Setting SelectedIndex to its current value raises no event, so the handler is called
            // directly to keep the page and enablement in step.
            this.cbType_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        ///     The get variable type.
        /// </summary>
        /// <returns>
        ///     The <see cref="EFreeFormatVariableType.Enum" />.
        /// </returns>
        private EFreeFormatVariableType.Enum GetVariableType()
        {
            // This is the inverse of SetVariableType. Any index without a case, including -1,
            // gives UNDEFINED.
            switch (this.cbType.SelectedIndex)
            {
                // Index 0 is the first item in cbType, "radio".
                case 0:
                    return EFreeFormatVariableType.Enum.RADIO;
                case 1:
                    return EFreeFormatVariableType.Enum.CHECK_BOX;
                case 2:
                    return EFreeFormatVariableType.Enum.COMBO;
                case 3:
                    return EFreeFormatVariableType.Enum.NUMERIC;
                case 4:
                    return EFreeFormatVariableType.Enum.TEXT;
                case 5:
                    return EFreeFormatVariableType.Enum.TEXT_AREA;
                case 6:
                    // Index 6 is the last of the seven items, "hidden".
                    return EFreeFormatVariableType.Enum.HIDDEN;
                default:
                    return EFreeFormatVariableType.Enum.UNDEFINED;
            }
        }

        /// <summary>
        ///     The initialize check box controls.
        /// </summary>
        private void InitializeCheckBoxControls()
        {
            // The first variable supplies the starting values. Each later variable blanks any
            // field whose value differs from them.
            var oVariable = (FreeFormatVariableCheckBox)this.Variables[0];
            // Check box variables also carry error text, which Load left enabled for this type.
            this.txtErrName.Text = oVariable.ErrorText;
            // Text comparison is used so it matches the per-variable check below. An empty box in
            // multi-select mode marks differing counts.
            this.txtNumCheckboxes.Text = oVariable.NumChecks.ToString();
            // Checking one radio button unchecks the other, because both sit in groupCheckbox and
            // WinForms radio buttons in one container exclude each other.
            if (!oVariable.ForceChecks)
            {
                this.rdCheckNoRange.Checked = true;
            }
            else
            {
                this.rdCheckRange.Checked = true;
            }

            // The range values are loaded even when ForceChecks is off; the fields then show them
            // but stay disabled.
            this.txtMinChecks.Text = oVariable.MinChecks;
            this.txtMaxChecks.Text = oVariable.MaxChecks;

            // The cast is valid because Load only calls this when all variables share the
            // CHECK_BOX type.
            foreach (FreeFormatVariableCheckBox x in this.Variables.Skip(1))
            {
                // Once a field is blanked it stays blank for the rest of the loop, since the only
                // change made here is to empty it.
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                // Both sides are ToString output of the count, so no Trim is needed for this
                // comparison.
                if (!this.txtNumCheckboxes.Text.Equals(x.NumChecks.ToString()))
                {
                    this.txtNumCheckboxes.Text = string.Empty;
                }

                if (!this.txtMinChecks.Text.Trim().Equals(x.MinChecks))
                {
                    this.txtMinChecks.Text = string.Empty;
                }

                if (!this.txtMaxChecks.Text.Trim().Equals(x.MaxChecks))
                {
                    this.txtMaxChecks.Text = string.Empty;
                }

                // With mixed ForceChecks values both radio buttons end up unchecked, and
                // SaveCheckBox then leaves ForceChecks as it was on each variable.
                if (!x.ForceChecks)
                {
                    // For example, if the first variable forces checks, rdCheckRange starts
                    // checked; a later variable that does not force them unchecks it, leaving
                    // neither button checked.
                    if (this.rdCheckRange.Checked)
                    {
                        this.rdCheckRange.Checked = false;
                    }
                }
                else
                {
                    if (this.rdCheckNoRange.Checked)
                    {
                        this.rdCheckNoRange.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        ///     The initialize combo controls.
        /// </summary>
        private void InitializeComboControls()
        {
            // The combo's data type is shown through ComboToControl, which uses the same mapping
            // as the default setup in Load.
            var oVariable = (FreeFormatVariableComboBox)this.Variables[0];
            this.txtErrName.Text = oVariable.ErrorText;
            // Setting Checked gives a two-state value first; the loop below can only move it to
            // indeterminate.
            this.ckRequireCombo.Checked = oVariable.Required;
            this.ComboToControl(oVariable.DataType);

            foreach (FreeFormatVariableComboBox x in this.Variables.Skip(1))
            {
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                // Indeterminate marks mixed Required values. The Save methods skip Required while
                // it stays indeterminate.
                if (this.ckRequireCombo.Checked != x.Required)
                {
                    // Once indeterminate, the box's Checked property reads true, so later
                    // comparisons can only set indeterminate again and the state never returns to
                    // a plain value.
                    this.ckRequireCombo.CheckState = CheckState.Indeterminate;
                }

                // Only an UNDEFINED data type on a later variable clears the selection. Other
                // differing data types keep the first variable's entry.
                if (x.DataType == EDataType.Enum.UNDEFINED)
                {
                    // Setting SelectedIndex to -1 clears the selection, and VerifyComboControls
                    // then refuses OK until a data type is chosen.
                    this.cboComboDataType.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        ///     The combo to control.
        /// </summary>
        /// <param name="type">
        ///     The type.
        /// </param>
        private void ComboToControl(EDataType.Enum type)
        {
            // This wraps DataTypeToIdx so an UNDEFINED or unmapped type leaves the combo with no
            // selection.
            this.cboComboDataType.SelectedIndex = this.DataTypeToIdx(type);
        }

        /// <summary>
        ///     The initialize numeric controls.
        /// </summary>
        private void InitializeNumericControls()
        {
            // The first variable supplies the starting values. Any later variable that differs
            // blanks the text field or sets the checkbox to indeterminate.
            var oVariable = (FreeFormatVariableNumeric)this.Variables[0];
            // The numeric page has three text fields and two checkboxes, all seeded from the first
            // variable.
            this.txtErrName.Text = oVariable.ErrorText;
            this.txtNumericMin.Text = oVariable.MinValue;
            this.txtNumericMax.Text = oVariable.MaxValue;
            this.txtNumericNA.Text = oVariable.NAValue;
            this.ckNumRequireResponse.Checked = oVariable.Required;
            // Allow decimal is later read by VerifyNumericControls to decide whether the bound
            // fields may hold decimals.
            this.ckAllowDecimal.Checked = oVariable.AllowDecimals;

            foreach (FreeFormatVariableNumeric x in this.Variables.Skip(1))
            {
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                // A blank bound in multi-select mode is skipped by both VerifyNumericControls and
                // SaveNumeric, so the differing values survive.
                if (!this.txtNumericMin.Text.Trim().Equals(x.MinValue))
                {
                    this.txtNumericMin.Text = string.Empty;
                }

                if (!this.txtNumericMax.Text.Trim().Equals(x.MaxValue))
                {
                    this.txtNumericMax.Text = string.Empty;
                }

                if (!this.txtNumericNA.Text.Trim().Equals(x.NAValue))
                {
                    this.txtNumericNA.Text = string.Empty;
                }

                // For example, Required false on the first variable and true on the second sets
                // indeterminate, and SaveNumeric then leaves Required unchanged on all of them.
                if (this.ckNumRequireResponse.Checked != x.Required)
                {
                    this.ckNumRequireResponse.CheckState = CheckState.Indeterminate;
                }

                // An indeterminate Allow decimal box is treated as unchecked by
                // VerifyNumericControls when it checks the bounds.
                if (this.ckAllowDecimal.Checked != x.AllowDecimals)
                {
                    this.ckAllowDecimal.CheckState = CheckState.Indeterminate;
                }
            }
        }

        /// <summary>
        ///     The initialize radio controls.
        /// </summary>
        private void InitializeRadioControls()
        {
            // Radio variables are filled like combo variables: error text, Required and a data
            // type.
            var oVariable = (FreeFormatVariableRadio)this.Variables[0];
            this.txtErrName.Text = oVariable.ErrorText;
            this.ckRadioRequireResponse.Checked = oVariable.Required;
            // RadioToControl maps the data type through DataTypeToIdx into cboRadioDataType.
            this.RadioToControl(oVariable.DataType);

            foreach (FreeFormatVariableRadio x in this.Variables.Skip(1))
            {
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                if (this.ckRadioRequireResponse.Checked != x.Required)
                {
                    // The indeterminate state is what SaveRadio tests to leave Required alone on
                    // each variable.
                    this.ckRadioRequireResponse.CheckState = CheckState.Indeterminate;
                }

                if (x.DataType == EDataType.Enum.UNDEFINED)
                {
                    // A cleared selection blocks OK in VerifyRadioControls until the user picks a
                    // data type.
                    this.cboRadioDataType.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// The returned indexes follow the item order of the data type combos: Whole Number,
        /// Decimal Number, Text. -1 means no selection.
        /// </summary>
        private int DataTypeToIdx(EDataType.Enum type)
        {
            switch (type)
            {
                // UNDEFINED and any value without a case both give -1, which a ComboBox accepts as
                // no selection.
                case EDataType.Enum.UNDEFINED:
                    return -1;
                case EDataType.Enum.TEXT:
                    return 2;
                case EDataType.Enum.INTEGER:
                    return 0;
                case EDataType.Enum.NUMERIC:
                    return 1;
                default:
                    return -1;
            }
        }

        /// <summary>
        ///     The radio to control.
        /// </summary>
        /// <param name="type">
        ///     The type.
        /// </param>
        private void RadioToControl(EDataType.Enum type)
        {
            // Same mapping as ComboToControl and HiddenToControl, each writing its own page's
            // combo.
            this.cboRadioDataType.SelectedIndex = this.DataTypeToIdx(type);
        }

        /// <summary>
        ///     The initialize text controls.
        /// </summary>
        private void InitializeTextControls()
        {
            // The text box page is filled from the first variable, then narrowed by each later
            // one.
            var oVariable = (FreeFormatVariableText)this.Variables[0];
            this.txtErrName.Text = oVariable.ErrorText;
            // Setting Required may fire ckTextRequireResponse_CheckedChanged, which enables the
            // minimum length field only when a response is required.
            this.ckTextRequireResponse.Checked = oVariable.Required;
            this.txtTextMinChars.Text = oVariable.MinChars;
            this.txtTextMaxChars.Text = oVariable.MaxChars;

            foreach (FreeFormatVariableText x in this.Variables.Skip(1))
            {
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                if (this.ckTextRequireResponse.Checked != x.Required)
                {
                    // An indeterminate box reads as checked, so the minimum length field
                    // enablement does not change at this point.
                    this.ckTextRequireResponse.CheckState = CheckState.Indeterminate;
                }

                if (!this.txtTextMinChars.Text.Trim().Equals(x.MinChars))
                {
                    this.txtTextMinChars.Text = string.Empty;
                }

                // A blank maximum in multi-select mode tells SaveText to keep each variable's own
                // maximum.
                if (!this.txtTextMaxChars.Text.Trim().Equals(x.MaxChars))
                {
                    this.txtTextMaxChars.Text = string.Empty;
                }
            }
        }

        /// <summary>
        ///     The initialize text area controls.
        /// </summary>
        private void InitializeTextAreaControls()
        {
            // The text area page follows the same pattern as the text box page, with its own
            // controls and limits.
            var oVariable = (FreeFormatVariableTextArea)this.Variables[0];
            this.txtErrName.Text = oVariable.ErrorText;
            this.ckTextAreaRequireResponse.Checked = oVariable.Required;
            this.txtTextAreaMinChars.Text = oVariable.MinChars;
            // These values are later checked against the text area limits of 1000 for the minimum
            // and 10000 for the maximum.
            this.txtTextAreaMaxChars.Text = oVariable.MaxChars;

            foreach (FreeFormatVariableTextArea x in this.Variables.Skip(1))
            {
                if (!this.txtErrName.Text.Trim().Equals(x.ErrorText))
                {
                    this.txtErrName.Text = string.Empty;
                }

                if (this.ckTextAreaRequireResponse.Checked != x.Required)
                {
                    this.ckTextAreaRequireResponse.CheckState = CheckState.Indeterminate;
                }

                if (!this.txtTextAreaMinChars.Text.Trim().Equals(x.MinChars))
                {
                    this.txtTextAreaMinChars.Text = string.Empty;
                }

                if (!this.txtTextAreaMaxChars.Text.Trim().Equals(x.MaxChars))
                {
                    this.txtTextAreaMaxChars.Text = string.Empty;
                }
            }
        }

        /// <summary>
        ///     The initialize hidden controls.
        /// </summary>
        private void InitializeHiddenControls()
        {
            // Hidden variables have only a data type, and no error text, to show.
            var oVariable = (FreeFormatVariableHidden)this.Variables[0];
            // HiddenToControl uses DataTypeToIdx, so a loaded UNDEFINED type gives no selection
            // even though the default setup in Load would have chosen Text.
            this.HiddenToControl(oVariable.DataType);

            foreach (FreeFormatVariableHidden x in this.Variables.Skip(1))
            {
                // As for the other types, only UNDEFINED clears the selection; differing defined
                // types keep the first variable's entry.
                if (x.DataType == EDataType.Enum.UNDEFINED)
                {
                    // With no selection, VerifyHiddenControls rejects OK until a data type is
                    // chosen.
                    this.cboHiddenDataType.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        ///     The hidden to control.
        /// </summary>
        /// <param name="type">
        ///     The type.
        /// </param>
        private void HiddenToControl(EDataType.Enum type)
        {
            // This writes cboHiddenDataType, whose three items follow the order used by
            // DataTypeToIdx.
            this.cboHiddenDataType.SelectedIndex = this.DataTypeToIdx(type);
        }

        /// <summary>
        ///     The save.
        /// </summary>
        private void Save()
        {
            #region Save base attributes...

            // The name is written only for a single variable because the name box is disabled in
            // multi-select mode.
            if (!this.MultiSelectEdit)
            {
                // The stored name is the fixed prefix plus the user part, both trimmed.
                this.Variables[0].Name = this.txtVariableName.Prefix.Trim() + this.txtVariableName.Text.Trim();
            }

            #endregion

            // With UNDEFINED no case runs, so in multi-select mode with mixed types nothing is
            // changed.
            switch (this.GetVariableType())
            {
                // Save runs only after Verify passed for the same cbType index, so each Save
                // method works on a page that has already been checked.
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    this.SaveCheckBox();
                    break;
                case EFreeFormatVariableType.Enum.COMBO:
                    this.SaveCombo();
                    break;
                // Hidden variables get only a data type; SaveHidden writes no error text or
                // Required flag.
                case EFreeFormatVariableType.Enum.HIDDEN:
                    this.SaveHidden();
                    break;
                case EFreeFormatVariableType.Enum.NUMERIC:
                    this.SaveNumeric();
                    break;
                case EFreeFormatVariableType.Enum.RADIO:
                    this.SaveRadio();
                    break;
                case EFreeFormatVariableType.Enum.TEXT:
                    this.SaveText();
                    break;
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    this.SaveTextArea();
                    break;
            }
        }

        /// <summary>
        ///     The save check box.
        /// </summary>
        private void SaveCheckBox()
        {
            // Every Save* method follows the same pattern. A variable of another type is replaced
            // by a new instance of the chosen type, and only its name is carried over. All other
            // settings start from the factory defaults and are then overwritten from the form.
            FreeFormatVariableCheckBox iVariable = null;
            // The saved name carries over into the replacement object made by the factory.
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.CHECK_BOX)
                {
                    // The name is read before the element is replaced, since it is the one setting
                    // kept from the old variable.
                    tempName = this.Variables[i].Name;
                    // This replaces the array element in place, so the old object is no longer
                    // referenced from Variables.
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.CHECK_BOX);
                    // Setting the name again is needed because the factory returns an instance
                    // with its own defaults.
                    this.Variables[i].Name = tempName;
                }

                // After the conversion above this cast always holds.
                iVariable = (FreeFormatVariableCheckBox)this.Variables[i];

                // In multi-select mode an empty error text means "keep each variable's own text",
                // so error text cannot be cleared for several variables at once.
                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    // In single mode the text is written even when empty, so a single variable's
                    // error text can be cleared.
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                if (!this.MultiSelectEdit)
                {
                    // This relies on Verify having checked the count. Unparsable text would throw
                    // here.
                    iVariable.NumChecks = Convert.ToInt32(this.txtNumCheckboxes.Text);
                }

                // In multi-select mode, neither radio button being checked means the variables
                // differ, so ForceChecks is left alone.
                if (!this.MultiSelectEdit || this.rdCheckNoRange.Checked || this.rdCheckRange.Checked)
                {
                    // In single mode one button is always checked, so ForceChecks is true exactly
                    // when the range button is selected.
                    iVariable.ForceChecks = this.rdCheckRange.Checked;
                }

                // Minimum and maximum are stored only when a range is enforced. With no range, the
                // earlier values stay on the variable.
                if (this.rdCheckRange.Checked)
                {
                    if (!this.MultiSelectEdit || !this.txtMinChecks.IsEmpty())
                    {
                        // The text is stored as typed, so a script in the minimum field is kept as
                        // script text.
                        iVariable.MinChecks = this.txtMinChecks.Text;
                    }

                    if (!this.MultiSelectEdit || !this.txtMaxChecks.IsEmpty())
                    {
                        iVariable.MaxChecks = this.txtMaxChecks.Text;
                    }
                }
            }
        }

        /// <summary>
        ///     The save combo.
        /// </summary>
        private void SaveCombo()
        {
            // SaveCombo follows the same replace-then-write loop as SaveCheckBox, for COMBO
            // variables.
            FreeFormatVariableComboBox iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.COMBO)
                {
                    // A variable of another type keeps only its name; its old type-specific
                    // settings are dropped.
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.COMBO);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableComboBox)this.Variables[i];

                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    // The same error text is written to every variable when it is non-empty.
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                // An indeterminate Required state in multi-select mode keeps each variable's own
                // value.
                if (!this.MultiSelectEdit || this.ckRequireCombo.CheckState != CheckState.Indeterminate)
                {
                    // Comparing CheckState rather than Checked means an indeterminate box, which
                    // Checked would read as true, would store false here.
                    iVariable.Required = this.ckRequireCombo.CheckState == CheckState.Checked;
                }

                // Index -1 matches no case, so the data type keeps its previous or default value.
                // Verify normally blocks that state.
                switch (this.cboComboDataType.SelectedIndex)
                {
                    // Case values follow the item order Whole Number, Decimal Number, Text in
                    // cboComboDataType.
                    case 0:
                        iVariable.DataType = EDataType.Enum.INTEGER;
                        break;
                    case 1:
                        iVariable.DataType = EDataType.Enum.NUMERIC;
                        break;
                    case 2:
                        iVariable.DataType = EDataType.Enum.TEXT;
                        break;
                }
            }
        }

        private void SaveHidden()
        {
            // SaveHidden writes the data type in every mode, because VerifyHiddenControls has
            // already required a selection.
            FreeFormatVariableHidden iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.HIDDEN)
                {
                    // As in the other Save methods, the name is the only value carried into the
                    // new hidden instance.
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.HIDDEN);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableHidden)this.Variables[i];

                // The data type indexes follow the same item order as DataTypeToIdx.
                switch (this.cboHiddenDataType.SelectedIndex)
                {
                    // Index 0 is Whole Number, stored as INTEGER.
                    case 0:
                        iVariable.DataType = EDataType.Enum.INTEGER;
                        break;
                    case 1:
                        iVariable.DataType = EDataType.Enum.NUMERIC;
                        break;
                    case 2:
                        iVariable.DataType = EDataType.Enum.TEXT;
                        break;
                }
            }
        }

        /// <summary>
        ///     The save numeric.
        /// </summary>
        private void SaveNumeric()
        {
            // SaveNumeric writes five settings per variable, each behind its own multi-select
            // guard.
            FreeFormatVariableNumeric iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.NUMERIC)
                {
                    // A converted variable gets factory defaults for every numeric setting not
                    // written below, such as fields left blank in multi-select mode.
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.NUMERIC);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableNumeric)this.Variables[i];

                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                // In multi-select mode an empty field means the variables differ, so it is not
                // written.
                if (!this.MultiSelectEdit || !this.txtNumericMin.IsEmpty())
                {
                    // Values are stored as the text typed, so a bound may be a script rather than
                    // a number.
                    iVariable.MinValue = this.txtNumericMin.Text;
                }

                if (!this.MultiSelectEdit || !this.txtNumericMax.IsEmpty())
                {
                    iVariable.MaxValue = this.txtNumericMax.Text;
                }

                if (!this.MultiSelectEdit || !this.txtNumericNA.IsEmpty())
                {
                    // In single mode an empty N/A value is stored as empty, which
                    // VerifyNumericControls allows.
                    iVariable.NAValue = this.txtNumericNA.Text;
                }

                // In single mode an indeterminate box can't arise from loading; Checked is stored
                // as the value.
                if (!this.MultiSelectEdit || this.ckNumRequireResponse.CheckState != CheckState.Indeterminate)
                {
                    iVariable.Required = this.ckNumRequireResponse.Checked;
                }

                if (!this.MultiSelectEdit || this.ckAllowDecimal.CheckState != CheckState.Indeterminate)
                {
                    // Checked is used here, so only a two-state value reaches AllowDecimals.
                    iVariable.AllowDecimals = this.ckAllowDecimal.Checked;
                }
            }
        }

        /// <summary>
        ///     The save radio.
        /// </summary>
        private void SaveRadio()
        {
            // SaveRadio writes error text, Required and data type to each variable.
            FreeFormatVariableRadio iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.RADIO)
                {
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.RADIO);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableRadio)this.Variables[i];

                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                if (!this.MultiSelectEdit || this.ckRadioRequireResponse.CheckState != CheckState.Indeterminate)
                {
                    // An indeterminate box in multi-select mode skips this write, so each variable
                    // keeps its own Required value.
                    iVariable.Required = this.ckRadioRequireResponse.Checked;
                }

                // Index -1 matches no case, but VerifyRadioControls has already blocked OK in that
                // state.
                switch (this.cboRadioDataType.SelectedIndex)
                {
                    case 0:
                        iVariable.DataType = EDataType.Enum.INTEGER;
                        break;
                    case 1:
                        iVariable.DataType = EDataType.Enum.NUMERIC;
                        break;
                    case 2:
                        iVariable.DataType = EDataType.Enum.TEXT;
                        break;
                }
            }
        }

        /// <summary>
        ///     The save text.
        /// </summary>
        private void SaveText()
        {
            // SaveText writes the text box page to every variable, converting those of other types
            // first.
            FreeFormatVariableText iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.TEXT)
                {
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.TEXT);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableText)this.Variables[i];

                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                if (!this.MultiSelectEdit || this.ckTextRequireResponse.CheckState != CheckState.Indeterminate)
                {
                    // Required is taken from Checked, which is safe here because the multi-select
                    // guard has excluded the indeterminate state.
                    iVariable.Required = this.ckTextRequireResponse.Checked;
                }

                if (!this.MultiSelectEdit || !this.txtTextMinChars.IsEmpty())
                {
                    // The minimum is written even when Require response is unchecked and its field
                    // is disabled, so the shown text is stored either way.
                    iVariable.MinChars = this.txtTextMinChars.Text;
                }

                if (!this.MultiSelectEdit || !this.txtTextMaxChars.IsEmpty())
                {
                    iVariable.MaxChars = this.txtTextMaxChars.Text;
                }
            }
        }

        /// <summary>
        ///     The save text area.
        /// </summary>
        private void SaveTextArea()
        {
            // SaveTextArea mirrors SaveText for TEXT_AREA variables and their own controls.
            FreeFormatVariableTextArea iVariable = null;
            string tempName = string.Empty;
            for (int i = 0; i < this.Variables.Length; i++)
            {
                if (this.Variables[i].VariableType != EFreeFormatVariableType.Enum.TEXT_AREA)
                {
                    tempName = this.Variables[i].Name;
                    this.Variables[i] = FreeFormatVariableFactory.EnumToVariable(EFreeFormatVariableType.Enum.TEXT_AREA);
                    this.Variables[i].Name = tempName;
                }

                iVariable = (FreeFormatVariableTextArea)this.Variables[i];

                if (!this.MultiSelectEdit || this.txtErrName.Text != string.Empty)
                {
                    iVariable.ErrorText = this.txtErrName.Text;
                }

                if (!this.MultiSelectEdit || this.ckTextAreaRequireResponse.CheckState != CheckState.Indeterminate)
                {
                    // As in SaveText, only a two-state Required value is written.
                    iVariable.Required = this.ckTextAreaRequireResponse.Checked;
                }

                if (!this.MultiSelectEdit || !this.txtTextAreaMinChars.IsEmpty())
                {
                    iVariable.MinChars = this.txtTextAreaMinChars.Text;
                }

                if (!this.MultiSelectEdit || !this.txtTextAreaMaxChars.IsEmpty())
                {
                    // The maximum is stored as typed, after VerifyTextAreaControls has capped
                    // plain numbers at 10000.
                    iVariable.MaxChars = this.txtTextAreaMaxChars.Text;
                }
            }
        }

        /// <summary>
        ///     The verify.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool Verify()
        {
            // bReturn starts false, so a type without a case below would fail verification.
            bool bReturn = false;
            // NameManager.Verify fills this through ref with the reason a name is rejected.
            var sError = string.Empty;
            string sWhole = string.Empty;
            // The name is checked only in single mode, where it is editable.
            if (!this.MultiSelectEdit)
            {
                #region Verify and set the Variable Name...

                // Trimming here matches Save, which also trims the user part before storing it, so
                // surrounding spaces never reach the stored name.
                sWhole = this.txtVariableName.Text.Trim();
                // Only the user part, without the prefix, goes to the name manager. On failure
                // sError holds the reason, which is shown to the user.
                if (!this.NameManager.Verify(sWhole, ENameType.Enum.QUESTION, ref sError))
                {
                    // The message quotes the trimmed name and appends the name manager's reason.
                    MessageBox.Show("The variable name '" + sWhole + "' is invalid.  " + sError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Focus returns to the name box so the user can correct it right away.
                    this.txtVariableName.Focus();
                    return false;
                }

                #endregion
            }

            // The same cbType index decides both which page is checked here and which page Save
            // writes afterwards.
            switch (this.GetVariableType())
            {
                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    // Each Verify method shows its own message and sets focus before returning
                    // false.
                    bReturn = this.VerifyCheckBoxControls();
                    break;
                case EFreeFormatVariableType.Enum.COMBO:
                    bReturn = this.VerifyComboControls();
                    break;
                case EFreeFormatVariableType.Enum.HIDDEN:
                    bReturn = this.VerifyHiddenControls();
                    break;
                case EFreeFormatVariableType.Enum.NUMERIC:
                    bReturn = this.VerifyNumericControls();
                    break;
                case EFreeFormatVariableType.Enum.RADIO:
                    bReturn = this.VerifyRadioControls();
                    break;
                case EFreeFormatVariableType.Enum.TEXT:
                    bReturn = this.VerifyTextControls();
                    break;
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    bReturn = this.VerifyTextAreaControls();
                    break;
                // Mixed types with no type chosen pass, and Save then changes nothing
                // type-specific.
                case EFreeFormatVariableType.Enum.UNDEFINED:
                    bReturn = true;
                    break;
            }

            // The result of the type-specific check is passed straight back to btOK_Click.
            return bReturn;
        }

        /// <summary>
        ///     The verify check box controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyCheckBoxControls()
        {
            #region Check whether tyes are correct...

            // The count of response options is checked for a single variable, and in multi-select
            // mode whenever it was entered.
            if (!this.MultiSelectEdit || this.txtNumCheckboxes.Text != string.Empty)
            {
                // The label text goes to the validator as its Description, so the message names
                // the field as the user sees it.
                if (!this.VerifyIsNumeric(this.txtNumCheckboxes.Text, this.lblNumCheckboxes.Text))
                {
                    // Focus moves to the count field so the user sees which value failed.
                    this.txtNumCheckboxes.Focus();
                    return false;
                }
            }

            // With no range enforced, the min and max fields are not checked at all, and
            // SaveCheckBox does not write them either.
            if (this.rdCheckRange.Checked)
            {
                // In multi-select mode the range is checked only when both bounds were entered. A
                // blank field means the stored values differ and are kept.
                if (!this.MultiSelectEdit || (!this.txtMinChecks.IsEmpty() && !this.txtMaxChecks.IsEmpty()))
                {
                    // Minimum checks must be zero or more and maximum checks one or more.
                    if (!this.txtMinChecks.VerifyGreaterThanOrEqual(this.lblMinChecks.Text, 0))
                    {
                        // A failing minimum stops verification before the maximum is looked at.
                        this.txtMinChecks.Focus();
                        return false;
                    }

                    // The maximum must be at least 1, so a range of 0 to 0 is rejected.
                    if (!this.txtMaxChecks.VerifyGreaterThanOrEqual(this.lblMaxChecks.Text, 1))
                    {
                        this.txtMaxChecks.Focus();
                        return false;
                    }

                    // The minimum may be a script expression. It is compared with the maximum only
                    // when it is a plain number, so Convert cannot fail.
                    if (this.txtMinChecks.IsNumericValue() && !this.txtMaxChecks.VerifyGreaterThanOrEqual(this.lblMaxChecks.Text, Convert.ToInt32(this.txtMinChecks.Text)))
                    {
                        // For example, a minimum of 3 with a maximum of 2 fails here and focus
                        // goes to the maximum.
                        this.txtMaxChecks.Focus();
                        return false;
                    }
                }

                // The maximum cannot exceed the number of response options. For example, with 5
                // options a maximum of 6 is rejected.
                if (!this.MultiSelectEdit || (!this.txtMaxChecks.IsEmpty() && this.txtNumCheckboxes.Text != string.Empty))
                {
                    // Convert is reached only after txtNumCheckboxes passed VerifyIsNumeric above
                    // in either mode, so the text is a whole number here.
                    if (!this.txtMaxChecks.VerifyLessThanOrEqual(this.lblMaxChecks.Text, Convert.ToInt32(this.txtNumCheckboxes.Text)))
                    {
                        this.txtMaxChecks.Focus();
                        return false;
                    }
                }
            }

            #endregion

            // Passing here lets SaveCheckBox run, which then parses the count with Convert.ToInt32
            // in single mode.
            return true;
        }

        /// <summary>
        ///     The verify combo controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyComboControls()
        {
            // Indexes 0 to 2 are the three data type entries. Anything else, such as -1 from mixed
            // or undefined types, must be chosen first.
            switch (this.cboComboDataType.SelectedIndex)
            {
                // The three valid indexes match the Whole Number, Decimal Number and Text items.
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    // No focus is set; the message alone asks for a data type.
                    MessageBox.Show("Please select a data type to continue.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     The verify numeric controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyNumericControls()
        {
            #region Check whether numerics are correct...

            // A blank minimum in multi-select mode skips the check because SaveNumeric will not
            // write it.
            if (!this.MultiSelectEdit || !this.txtNumericMin.IsEmpty())
            {
                // An indeterminate Allow decimal box counts as not allowing decimals for these
                // checks.
                this.txtNumericMin.AllowDecimal = this.ckAllowDecimal.CheckState == CheckState.Checked;
                // The decimal setting must be applied to the field before its check, because it
                // comes from the checkbox at the moment OK is pressed.
                if (!this.txtNumericMin.VerifyIsNumericOrScript(this.lblNumericMin.Text))
                {
                    this.txtNumericMin.Focus();
                    return false;
                }
            }

            if (!this.MultiSelectEdit || !this.txtNumericMax.IsEmpty())
            {
                // The maximum follows the same decimal rule as the minimum.
                this.txtNumericMax.AllowDecimal = this.ckAllowDecimal.CheckState == CheckState.Checked;
                if (!this.txtNumericMax.VerifyIsNumericOrScript(this.lblNumericMax.Text))
                {
                    this.txtNumericMax.Focus();
                    return false;
                }
            }

            if (!this.MultiSelectEdit || !this.txtNumericNA.IsEmpty())
            {
                this.txtNumericNA.AllowDecimal = this.ckAllowDecimal.CheckState == CheckState.Checked;
                // The N/A value is optional even in single mode.
                this.txtNumericNA.AllowEmpty = true;
                // A failing N/A value keeps the dialog open with focus on that field.
                if (!this.txtNumericNA.VerifyIsNumericOrScript(this.lblNumericNA.Text))
                {
                    this.txtNumericNA.Focus();
                    return false;
                }
            }

            #endregion

            #region Check whether ranges are OK...

            // && binds tighter than ||, so in multi-select mode both bounds must be present before
            // they are compared.
            if (!this.MultiSelectEdit || !this.txtNumericMin.IsEmpty() && !this.txtNumericMax.IsEmpty())
            {
                // min receives the parsed minimum and is then the lower limit the maximum must
                // reach or exceed.
                var min = default(double);

                // The comparison runs only when the minimum parses as a number. A script minimum
                // skips it.
                if (NumericHelpers.IsDouble(this.txtNumericMin.Text, out min, false) && !this.txtNumericMax.VerifyGreaterThanOrEqual(this.lblNumericMax.Text, min))
                {
                    this.txtNumericMax.Focus();
                    return false;
                }
            }

            // The N/A value must lie outside the minimum-to-maximum range. For example, with 1 to
            // 10, 99 passes and 5 is rejected. The check runs only when all three parse as
            // numbers.
            if (!this.MultiSelectEdit || !this.txtNumericMin.IsEmpty() && !this.txtNumericMax.IsEmpty() && !this.txtNumericNA.IsEmpty())
            {
                // All three values must parse before the range test; any script among them skips
                // it.
                var minValue = default(double);
                var maxValue = default(double);
                var naValue = default(double);

                // VerifyNotBetween receives the parsed minimum and maximum as the range the N/A
                // value must avoid.
                if (NumericHelpers.IsDouble(this.txtNumericMin.Text, out minValue, false) && NumericHelpers.IsDouble(this.txtNumericMax.Text, out maxValue, false) && NumericHelpers.IsDouble(this.txtNumericNA.Text, out naValue, false) && !this.txtNumericNA.VerifyNotBetween(this.lblNumericNA.Text, minValue, maxValue))
                {
                    this.txtNumericNA.Focus();
                    return false;
                }
            }

            #endregion

            return true;
        }

        /// <summary>
        ///     The verify radio controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyRadioControls()
        {
            // Radio variables need one of the three data types, just like combo variables.
            switch (this.cboRadioDataType.SelectedIndex)
            {
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    // The message is the same as for the select and hidden pages.
                    MessageBox.Show("Please select a data type to continue.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     The verify text controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyTextControls()
        {
            #region Check whether numerics are correct...

            // The minimum length is checked only when it could be saved, matching the guard in
            // SaveText.
            if (!this.MultiSelectEdit || !this.txtTextMinChars.IsEmpty())
            {
                // The minimum length is checked only for a required answer, matching its enabled
                // state.
                if (this.ckTextRequireResponse.Checked)
                {
                    // A script passes this check, and the zero test below is skipped for it.
                    if (!this.txtTextMinChars.VerifyIsNumericOrScript(this.lblTextMinChars.Text))
                    {
                        this.txtTextMinChars.Focus();
                        return false;
                    }

                    // A required answer needs a minimum of at least 1, since 0 would let an empty
                    // answer through. Script values skip this test.
                    if (!this.txtTextMinChars.IsScript() && Convert.ToInt32(this.txtTextMinChars.Text) == 0)
                    {
                        MessageBox.Show("If \"" + this.ckTextRequireResponse.Text + "\" is checked then the value for \"" + this.lblTextMinChars.Text + "\" must be greater than zero.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.txtTextMinChars.Focus();
                        return false;
                    }
                }
            }

            if (!this.MultiSelectEdit || !this.txtTextMaxChars.IsEmpty())
            {
                // The maximum is checked whether or not a response is required.
                if (!this.txtTextMaxChars.VerifyIsNumericOrScript(this.lblTextMaxChars.Text))
                {
                    this.txtTextMaxChars.Focus();
                    return false;
                }
            }

            #endregion

            // && binds tighter than ||, so multi-select mode compares only when both bounds were
            // entered.
            if (!this.MultiSelectEdit || !this.txtTextMinChars.IsEmpty() && !this.txtTextMaxChars.IsEmpty())
            {
                // min holds the parsed minimum length that the maximum must reach.
                double min = default(double);
                // Lengths given as scripts cannot be compared here, so the order check runs only
                // for two plain numbers.
                if (!this.txtTextMinChars.IsScript() && !this.txtTextMaxChars.IsScript() && NumericHelpers.IsDouble(this.txtTextMinChars.Text, out min, false) && !this.txtTextMaxChars.VerifyGreaterThanOrEqual(this.lblTextMaxChars.Text, min))
                {
                    // For example, a minimum of 10 with a maximum of 5 fails here and focus goes
                    // to the maximum.
                    this.txtTextMaxChars.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     The verify text area controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyTextAreaControls()
        {
            #region Check whether numerics are correct...

            // Same structure as VerifyTextControls, with extra upper limits for text areas.
            if (!this.MultiSelectEdit || !this.txtTextAreaMinChars.IsEmpty())
            {
                if (this.ckTextAreaRequireResponse.Checked)
                {
                    if (!this.txtTextAreaMinChars.VerifyIsNumericOrScript(this.lblTextAreaMinChars.Text))
                    {
                        this.txtTextAreaMinChars.Focus();
                        return false;
                    }

                    // The numeric limits apply only to plain values. A text area minimum may be at
                    // most 1000 and must be greater than 0.
                    if (!this.txtTextAreaMinChars.IsScript())
                    {
                        // For example, 1001 fails here, while 1000 passes and goes on to the zero
                        // test.
                        if (!this.txtTextAreaMinChars.VerifyLessThanOrEqual(this.lblTextAreaMinChars.Text, 1000))
                        {
                            this.txtTextAreaMinChars.Focus();
                            return false;
                        }

                        // Convert is safe because the value passed the numeric check and is not a
                        // script.
                        if (Convert.ToInt32(this.txtTextAreaMinChars.Text) == 0)
                        {
                            MessageBox.Show("If \"" + this.ckTextAreaRequireResponse.Text + "\" is checked then the value for \"" + this.lblTextAreaMinChars.Text + "\" must be greater than zero.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            this.txtTextAreaMinChars.Focus();
                            return false;
                        }
                    }
                }
            }

            if (!this.MultiSelectEdit || !this.txtTextAreaMaxChars.IsEmpty())
            {
                // The maximum is checked in single mode and, in multi-select mode, whenever it was
                // entered.
                if (!this.txtTextAreaMaxChars.VerifyIsNumericOrScript(this.lblTextAreaMaxChars.Text))
                {
                    this.txtTextAreaMaxChars.Focus();
                    return false;
                }

                // A text area maximum of more than 10000 characters is rejected unless it is a
                // script.
                if (!this.txtTextAreaMaxChars.IsScript() && !this.txtTextAreaMaxChars.VerifyLessThanOrEqual(this.lblTextAreaMaxChars.Text, 10000))
                {
                    // For example, 10001 is rejected and 10000 passes.
                    this.txtTextAreaMaxChars.Focus();
                    return false;
                }
            }

            #endregion

            if (!this.MultiSelectEdit || !this.txtTextAreaMinChars.IsEmpty() && !this.txtTextAreaMaxChars.IsEmpty())
            {
                double min = default(double);

                // Lengths given as scripts cannot be compared here, so the order check runs only
                // for two plain numbers.
                if (!this.txtTextAreaMinChars.IsScript() && !this.txtTextAreaMaxChars.IsScript() && NumericHelpers.IsDouble(this.txtTextAreaMinChars.Text, out min, false) && !this.txtTextAreaMaxChars.VerifyGreaterThanOrEqual(this.lblTextAreaMaxChars.Text, min))
                {
                    // Focus goes to the maximum field, the one the user is asked to raise.
                    this.txtTextAreaMaxChars.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     The verify hidden controls.
        /// </summary>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyHiddenControls()
        {
            // Indexes 0 to 2 are the three data type entries. Anything else means no data type was
            // chosen.
            switch (this.cboHiddenDataType.SelectedIndex)
            {
                // Hidden variables have no other settings, so the data type is all there is to
                // check.
                case 0:
                case 1:
                case 2:
                    break;
                default:
                    // Without a selection SaveHidden would leave the data type unchanged, so OK is
                    // refused instead.
                    MessageBox.Show("Please select a data type to continue.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
            }

            return true;
        }

        /// <summary>
        ///     The verify is numeric.
        /// </summary>
        /// <param name="strText">
        ///     The str text.
        /// </param>
        /// <param name="strDescription">
        ///     The str description.
        /// </param>
        /// <returns>
        ///     The <see cref="bool" />.
        /// </returns>
        private bool VerifyIsNumeric(string strText, string strDescription)
        {
            // The one shared validator is reused for each call by swapping in the text and its
            // field name.
            this.oValidator.Text = strText;
            this.oValidator.Description = strDescription;

            // On failure the validator's LastError, which names the field through Description, is
            // shown to the user.
            if (!this.oValidator.Verify())
            {
                // This message uses an information icon, unlike the exclamation icon used by the
                // other checks.
                MessageBox.Show(this.oValidator.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Get all controls
        /// </summary>
        /// <returns>The controls as IJintControl items</returns>
        public IEnumerable<IJintControl> GetControls()
        {
            // These are the controls exposed to Jint scripting, under fixed names that scripts
            // refer to. Renaming them would break such scripts.
            yield return new JintWinFormsForm(this, "FormFreeFormatVariable");

            // The type combo is always exposed, whatever the selected type.
            yield return new JintWinFormsComboBox(this.cbType, "ComboboxVariableType");

            // Only the controls of the current type's page are exposed. Pages reuse names such as
            // CheckboxRequireResponse, so a name always refers to the visible page.
            switch (this.GetVariableType())
            {
                // The radio page exposes its Required box and data type combo.
                case EFreeFormatVariableType.Enum.RADIO:
                    yield return new JintWinFormsCheckBox(this.ckRadioRequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsComboBox(this.cboRadioDataType, "ComboboxDataType");
                    break;

                case EFreeFormatVariableType.Enum.CHECK_BOX:
                    // The option count is a plain TextBox, so the text box itself is exposed, not
                    // an edit button.
                    yield return new JintWinFormsTextBox(this.txtNumCheckboxes, "TextboxNumberOfResponses");
                    yield return new JintWinFormsRadioButton(this.rdCheckNoRange, "RadioNoVerify");
                    yield return new JintWinFormsRadioButton(this.rdCheckRange, "RadioVerify");
                    // For script text boxes, the edit button is what is exposed, not the text
                    // field.
                    yield return new JintWinFormsButton(this.txtMinChecks.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(this.txtMaxChecks.cmdEdit, "ButtonEditMaximum");
                    break;

                // The select page exposes the same two names as the radio page, pointing at its
                // own controls.
                case EFreeFormatVariableType.Enum.COMBO:
                    yield return new JintWinFormsCheckBox(this.ckRequireCombo, "CheckboxRequireResponse");
                    yield return new JintWinFormsComboBox(this.cboComboDataType, "ComboboxDataType");
                    break;

                case EFreeFormatVariableType.Enum.NUMERIC:
                    yield return new JintWinFormsCheckBox(this.ckNumRequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsCheckBox(this.ckAllowDecimal, "CheckboxAllowDecimal");
                    yield return new JintWinFormsButton(this.txtNumericMin.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(this.txtNumericMax.cmdEdit, "ButtonEditMaximum");
                    // The N/A field gets its own name, used only on the numeric page.
                    yield return new JintWinFormsButton(this.txtNumericNA.cmdEdit, "ButtonEditNotApplicable");
                    break;

                case EFreeFormatVariableType.Enum.TEXT:
                    yield return new JintWinFormsCheckBox(this.ckTextRequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsButton(this.txtTextMinChars.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(this.txtTextMaxChars.cmdEdit, "ButtonEditMaximum");
                    break;

                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    yield return new JintWinFormsCheckBox(this.ckTextAreaRequireResponse, "CheckboxRequireResponse");
                    yield return new JintWinFormsButton(this.txtTextAreaMinChars.cmdEdit, "ButtonEditMinimum");
                    yield return new JintWinFormsButton(this.txtTextAreaMaxChars.cmdEdit, "ButtonEditMaximum");
                    break;

                // Only the data type combo is exposed for hidden variables.
                case EFreeFormatVariableType.Enum.HIDDEN:
                    yield return new JintWinFormsComboBox(this.cboHiddenDataType, "ComboboxDataType");
                    break;
            }

            // The OK and Cancel buttons are exposed after the type-specific controls, whatever the
            // type.
            yield return new JintWinFormsButton(this.btOK, "ButtonOK");

            yield return new JintWinFormsButton(this.btCancel, "ButtonCancel");
        }

      #endregion

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            // Only disposing calls release the designer container. The finalizer path goes
            // straight to the base class.
            if (Disposing)
            {
                // The designer container holds components such as tipMain, so disposing it
                // releases them with the form.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            // The base call runs in both paths and disposes the form's controls.
            base.Dispose(Disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddFreeFormatVariableForm));
            this.tipMain = new System.Windows.Forms.ToolTip(this.components);
            this.txtErrName = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblErrName = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.multiPanel1 = new BRASATEC.ZaldeVia.Components.MultiPanel();
            this.panelRadioSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupRadio = new System.Windows.Forms.GroupBox();
            this.lblDataTypeRadio = new System.Windows.Forms.Label();
            this.cboRadioDataType = new System.Windows.Forms.ComboBox();
            this.ckRadioRequireResponse = new System.Windows.Forms.CheckBox();
            this.panelCheckboxSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupCheckbox = new System.Windows.Forms.GroupBox();
            this.lblNumCheckboxes = new System.Windows.Forms.Label();
            this.txtNumCheckboxes = new System.Windows.Forms.TextBox();
            this.txtMaxChecks = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtMinChecks = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.rdCheckRange = new System.Windows.Forms.RadioButton();
            this.rdCheckNoRange = new System.Windows.Forms.RadioButton();
            this.lblMaxChecks = new System.Windows.Forms.Label();
            this.lblMinChecks = new System.Windows.Forms.Label();
            this.panelSelectSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupSelect = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboComboDataType = new System.Windows.Forms.ComboBox();
            this.ckRequireCombo = new System.Windows.Forms.CheckBox();
            this.lblDefResponseDef = new System.Windows.Forms.Label();
            this.panelNumericTextSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupNumeric = new System.Windows.Forms.GroupBox();
            this.txtNumericNA = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblNumericNA = new System.Windows.Forms.Label();
            this.txtNumericMax = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtNumericMin = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ckNumRequireResponse = new System.Windows.Forms.CheckBox();
            this.ckAllowDecimal = new System.Windows.Forms.CheckBox();
            this.lblNumericMax = new System.Windows.Forms.Label();
            this.lblNumericMin = new System.Windows.Forms.Label();
            this.panelTextboxSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupText = new System.Windows.Forms.GroupBox();
            this.txtTextMaxChars = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtTextMinChars = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.lblTextMaxChars = new System.Windows.Forms.Label();
            this.lblTextMinChars = new System.Windows.Forms.Label();
            this.ckTextRequireResponse = new System.Windows.Forms.CheckBox();
            this.panelTextAreaSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupTextArea = new System.Windows.Forms.GroupBox();
            this.txtTextAreaMaxChars = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.txtTextAreaMinChars = new BRASATEC.ZaldeVia.Controls.ScriptTextBox();
            this.ckTextAreaRequireResponse = new System.Windows.Forms.CheckBox();
            this.lblTextAreaMinChars = new System.Windows.Forms.Label();
            this.lblTextAreaMaxChars = new System.Windows.Forms.Label();
            this.panelHiddenSettings = new BRASATEC.ZaldeVia.Components.MultiPanelPage();
            this.groupHidden = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboHiddenDataType = new System.Windows.Forms.ComboBox();
            this.txtVariableName = new BRASATEC.ZaldeVia.Components.FixedPrefixTextBox();
            this.multiPanel1.SuspendLayout();
            this.panelRadioSettings.SuspendLayout();
            this.groupRadio.SuspendLayout();
            this.panelCheckboxSettings.SuspendLayout();
            this.groupCheckbox.SuspendLayout();
            this.panelSelectSettings.SuspendLayout();
            this.groupSelect.SuspendLayout();
            this.panelNumericTextSettings.SuspendLayout();
            this.groupNumeric.SuspendLayout();
            this.panelTextboxSettings.SuspendLayout();
            this.groupText.SuspendLayout();
            this.panelTextAreaSettings.SuspendLayout();
            this.groupTextArea.SuspendLayout();
            this.panelHiddenSettings.SuspendLayout();
            this.groupHidden.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtErrName
            // 
            this.txtErrName.AcceptsTab = false;
            this.txtErrName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtErrName.BracketHighlightingInclusive = true;
            this.txtErrName.BracketHighlightingVisible = true;
            document1.Multiline = false;
            this.txtErrName.Document = document1;
            this.txtErrName.IndicatorMarginVisible = false;
            this.txtErrName.Location = new System.Drawing.Point(12, 122);
            this.txtErrName.Name = "txtErrName";
            this.txtErrName.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.None;
            this.txtErrName.SelectionMarginWidth = 5;
            this.txtErrName.Size = new System.Drawing.Size(470, 22);
            this.txtErrName.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
            this.txtErrName.TabIndex = 5;
            // 
            // cbType
            // 
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.Items.AddRange(new object[] {
            "radio",
            "checkbox",
            "select (Dropdown)",
            "text (Numeric)",
            "text (Text Box)",
            "textarea",
            "hidden"});
            this.cbType.Location = new System.Drawing.Point(12, 25);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(169, 21);
            this.cbType.TabIndex = 1;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 60);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(76, 13);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Variable Name";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(12, 9);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(72, 13);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Variable Type";
            // 
            // lblErrName
            // 
            this.lblErrName.AutoSize = true;
            this.lblErrName.Location = new System.Drawing.Point(12, 106);
            this.lblErrName.Name = "lblErrName";
            this.lblErrName.Size = new System.Drawing.Size(53, 13);
            this.lblErrName.TabIndex = 4;
            this.lblErrName.Text = "Error Text";
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(393, 335);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(89, 25);
            this.btCancel.TabIndex = 8;
            this.btCancel.Text = "&Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(298, 335);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(89, 25);
            this.btOK.TabIndex = 7;
            this.btOK.Text = "&OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // multiPanel1
            // 
            this.multiPanel1.Controls.Add(this.panelRadioSettings);
            this.multiPanel1.Controls.Add(this.panelCheckboxSettings);
            this.multiPanel1.Controls.Add(this.panelSelectSettings);
            this.multiPanel1.Controls.Add(this.panelNumericTextSettings);
            this.multiPanel1.Controls.Add(this.panelTextboxSettings);
            this.multiPanel1.Controls.Add(this.panelTextAreaSettings);
            this.multiPanel1.Controls.Add(this.panelHiddenSettings);
            this.multiPanel1.Location = new System.Drawing.Point(12, 162);
            this.multiPanel1.Name = "multiPanel1";
            this.multiPanel1.SelectedPage = this.panelHiddenSettings;
            this.multiPanel1.Size = new System.Drawing.Size(470, 167);
            this.multiPanel1.TabIndex = 6;
            // 
            // panelRadioSettings
            // 
            this.panelRadioSettings.Controls.Add(this.groupRadio);
            this.panelRadioSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRadioSettings.Location = new System.Drawing.Point(0, 0);
            this.panelRadioSettings.Name = "panelRadioSettings";
            this.panelRadioSettings.Size = new System.Drawing.Size(470, 167);
            this.panelRadioSettings.TabIndex = 0;
            this.panelRadioSettings.Text = "multiPanelPage1";
            // 
            // groupRadio
            // 
            this.groupRadio.Controls.Add(this.lblDataTypeRadio);
            this.groupRadio.Controls.Add(this.cboRadioDataType);
            this.groupRadio.Controls.Add(this.ckRadioRequireResponse);
            this.groupRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupRadio.Location = new System.Drawing.Point(0, 0);
            this.groupRadio.Name = "groupRadio";
            this.groupRadio.Size = new System.Drawing.Size(470, 167);
            this.groupRadio.TabIndex = 0;
            this.groupRadio.TabStop = false;
            this.groupRadio.Text = "RADIO Parameters";
            // 
            // lblDataTypeRadio
            // 
            this.lblDataTypeRadio.Location = new System.Drawing.Point(12, 40);
            this.lblDataTypeRadio.Name = "lblDataTypeRadio";
            this.lblDataTypeRadio.Size = new System.Drawing.Size(172, 23);
            this.lblDataTypeRadio.TabIndex = 2;
            this.lblDataTypeRadio.Text = "Data Type";
            this.lblDataTypeRadio.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboRadioDataType
            // 
            this.cboRadioDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRadioDataType.FormattingEnabled = true;
            this.cboRadioDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboRadioDataType.Location = new System.Drawing.Point(30, 66);
            this.cboRadioDataType.Name = "cboRadioDataType";
            this.cboRadioDataType.Size = new System.Drawing.Size(154, 21);
            this.cboRadioDataType.TabIndex = 1;
            // 
            // ckRadioRequireResponse
            // 
            this.ckRadioRequireResponse.AutoSize = true;
            this.ckRadioRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckRadioRequireResponse.Name = "ckRadioRequireResponse";
            this.ckRadioRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckRadioRequireResponse.TabIndex = 0;
            this.ckRadioRequireResponse.Text = "Require response";
            this.ckRadioRequireResponse.UseVisualStyleBackColor = true;
            // 
            // panelCheckboxSettings
            // 
            this.panelCheckboxSettings.Controls.Add(this.groupCheckbox);
            this.panelCheckboxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCheckboxSettings.Location = new System.Drawing.Point(0, 0);
            this.panelCheckboxSettings.Name = "panelCheckboxSettings";
            this.panelCheckboxSettings.Size = new System.Drawing.Size(470, 167);
            this.panelCheckboxSettings.TabIndex = 1;
            this.panelCheckboxSettings.Text = "multiPanelPage1";
            // 
            // groupCheckbox
            // 
            this.groupCheckbox.Controls.Add(this.lblNumCheckboxes);
            this.groupCheckbox.Controls.Add(this.txtNumCheckboxes);
            this.groupCheckbox.Controls.Add(this.txtMaxChecks);
            this.groupCheckbox.Controls.Add(this.txtMinChecks);
            this.groupCheckbox.Controls.Add(this.rdCheckRange);
            this.groupCheckbox.Controls.Add(this.rdCheckNoRange);
            this.groupCheckbox.Controls.Add(this.lblMaxChecks);
            this.groupCheckbox.Controls.Add(this.lblMinChecks);
            this.groupCheckbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupCheckbox.Location = new System.Drawing.Point(0, 0);
            this.groupCheckbox.Name = "groupCheckbox";
            this.groupCheckbox.Size = new System.Drawing.Size(470, 167);
            this.groupCheckbox.TabIndex = 0;
            this.groupCheckbox.TabStop = false;
            this.groupCheckbox.Text = "CHECKBOX Parameters";
            // 
            // lblNumCheckboxes
            // 
            this.lblNumCheckboxes.AutoSize = true;
            this.lblNumCheckboxes.Location = new System.Drawing.Point(12, 23);
            this.lblNumCheckboxes.Name = "lblNumCheckboxes";
            this.lblNumCheckboxes.Size = new System.Drawing.Size(139, 13);
            this.lblNumCheckboxes.TabIndex = 0;
            this.lblNumCheckboxes.Text = "Number of response options";
            // 
            // txtNumCheckboxes
            // 
            this.txtNumCheckboxes.Location = new System.Drawing.Point(157, 20);
            this.txtNumCheckboxes.Name = "txtNumCheckboxes";
            this.txtNumCheckboxes.Size = new System.Drawing.Size(50, 20);
            this.txtNumCheckboxes.TabIndex = 1;
            // 
            // txtMaxChecks
            // 
            this.txtMaxChecks.AllowDecimal = false;
            this.txtMaxChecks.AllowEmpty = false;
            this.txtMaxChecks.AllowNegative = true;
            this.txtMaxChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaxChecks.HtmlToolbar = false;
            this.txtMaxChecks.Location = new System.Drawing.Point(255, 92);
            this.txtMaxChecks.Name = "txtMaxChecks";
            this.txtMaxChecks.Numeric = false;
            this.txtMaxChecks.Size = new System.Drawing.Size(65, 25);
            this.txtMaxChecks.TabIndex = 7;
            // 
            // txtMinChecks
            // 
            this.txtMinChecks.AllowDecimal = false;
            this.txtMinChecks.AllowEmpty = false;
            this.txtMinChecks.AllowNegative = true;
            this.txtMinChecks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMinChecks.HtmlToolbar = false;
            this.txtMinChecks.Location = new System.Drawing.Point(103, 92);
            this.txtMinChecks.Name = "txtMinChecks";
            this.txtMinChecks.Numeric = false;
            this.txtMinChecks.Size = new System.Drawing.Size(65, 25);
            this.txtMinChecks.TabIndex = 5;
            // 
            // rdCheckRange
            // 
            this.rdCheckRange.AutoSize = true;
            this.rdCheckRange.Location = new System.Drawing.Point(15, 69);
            this.rdCheckRange.Name = "rdCheckRange";
            this.rdCheckRange.Size = new System.Drawing.Size(442, 17);
            this.rdCheckRange.TabIndex = 3;
            this.rdCheckRange.TabStop = true;
            this.rdCheckRange.Text = "Force Respondent to check a certain number of checkboxes (within the specified ran" +
    "ge)";
            this.rdCheckRange.UseVisualStyleBackColor = true;
            this.rdCheckRange.CheckedChanged += new System.EventHandler(this.rdCheckRange_CheckedChanged);
            // 
            // rdCheckNoRange
            // 
            this.rdCheckNoRange.AutoSize = true;
            this.rdCheckNoRange.Location = new System.Drawing.Point(15, 46);
            this.rdCheckNoRange.Name = "rdCheckNoRange";
            this.rdCheckNoRange.Size = new System.Drawing.Size(406, 17);
            this.rdCheckNoRange.TabIndex = 2;
            this.rdCheckNoRange.TabStop = true;
            this.rdCheckNoRange.Text = "Allow Respondent to check any number of checkboxes (from none to all of them)";
            this.rdCheckNoRange.UseVisualStyleBackColor = true;
            this.rdCheckNoRange.CheckedChanged += new System.EventHandler(this.rdCheckRange_CheckedChanged);
            // 
            // lblMaxChecks
            // 
            this.lblMaxChecks.AutoSize = true;
            this.lblMaxChecks.Location = new System.Drawing.Point(183, 98);
            this.lblMaxChecks.Name = "lblMaxChecks";
            this.lblMaxChecks.Size = new System.Drawing.Size(66, 13);
            this.lblMaxChecks.TabIndex = 6;
            this.lblMaxChecks.Text = "Max Checks";
            this.lblMaxChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMinChecks
            // 
            this.lblMinChecks.AutoSize = true;
            this.lblMinChecks.Location = new System.Drawing.Point(35, 98);
            this.lblMinChecks.Name = "lblMinChecks";
            this.lblMinChecks.Size = new System.Drawing.Size(63, 13);
            this.lblMinChecks.TabIndex = 4;
            this.lblMinChecks.Text = "Min Checks";
            this.lblMinChecks.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelSelectSettings
            // 
            this.panelSelectSettings.Controls.Add(this.groupSelect);
            this.panelSelectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSelectSettings.Location = new System.Drawing.Point(0, 0);
            this.panelSelectSettings.Name = "panelSelectSettings";
            this.panelSelectSettings.Size = new System.Drawing.Size(470, 167);
            this.panelSelectSettings.TabIndex = 2;
            this.panelSelectSettings.Text = "multiPanelPage1";
            // 
            // groupSelect
            // 
            this.groupSelect.Controls.Add(this.label1);
            this.groupSelect.Controls.Add(this.cboComboDataType);
            this.groupSelect.Controls.Add(this.ckRequireCombo);
            this.groupSelect.Controls.Add(this.lblDefResponseDef);
            this.groupSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupSelect.Location = new System.Drawing.Point(0, 0);
            this.groupSelect.Name = "groupSelect";
            this.groupSelect.Size = new System.Drawing.Size(470, 167);
            this.groupSelect.TabIndex = 0;
            this.groupSelect.TabStop = false;
            this.groupSelect.Text = "SELECT Parameters";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Data Type";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboComboDataType
            // 
            this.cboComboDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboComboDataType.FormattingEnabled = true;
            this.cboComboDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboComboDataType.Location = new System.Drawing.Point(100, 130);
            this.cboComboDataType.Name = "cboComboDataType";
            this.cboComboDataType.Size = new System.Drawing.Size(154, 21);
            this.cboComboDataType.TabIndex = 2;
            // 
            // ckRequireCombo
            // 
            this.ckRequireCombo.AutoSize = true;
            this.ckRequireCombo.Location = new System.Drawing.Point(15, 20);
            this.ckRequireCombo.Name = "ckRequireCombo";
            this.ckRequireCombo.Size = new System.Drawing.Size(109, 17);
            this.ckRequireCombo.TabIndex = 0;
            this.ckRequireCombo.Text = "Require response";
            this.ckRequireCombo.UseVisualStyleBackColor = true;
            // 
            // lblDefResponseDef
            // 
            this.lblDefResponseDef.Location = new System.Drawing.Point(34, 40);
            this.lblDefResponseDef.Name = "lblDefResponseDef";
            this.lblDefResponseDef.Size = new System.Drawing.Size(417, 81);
            this.lblDefResponseDef.TabIndex = 1;
            this.lblDefResponseDef.Text = resources.GetString("lblDefResponseDef.Text");
            // 
            // panelNumericTextSettings
            // 
            this.panelNumericTextSettings.Controls.Add(this.groupNumeric);
            this.panelNumericTextSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelNumericTextSettings.Location = new System.Drawing.Point(0, 0);
            this.panelNumericTextSettings.Name = "panelNumericTextSettings";
            this.panelNumericTextSettings.Size = new System.Drawing.Size(470, 167);
            this.panelNumericTextSettings.TabIndex = 3;
            this.panelNumericTextSettings.Text = "multiPanelPage1";
            // 
            // groupNumeric
            // 
            this.groupNumeric.Controls.Add(this.txtNumericNA);
            this.groupNumeric.Controls.Add(this.lblNumericNA);
            this.groupNumeric.Controls.Add(this.txtNumericMax);
            this.groupNumeric.Controls.Add(this.txtNumericMin);
            this.groupNumeric.Controls.Add(this.ckNumRequireResponse);
            this.groupNumeric.Controls.Add(this.ckAllowDecimal);
            this.groupNumeric.Controls.Add(this.lblNumericMax);
            this.groupNumeric.Controls.Add(this.lblNumericMin);
            this.groupNumeric.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupNumeric.Location = new System.Drawing.Point(0, 0);
            this.groupNumeric.Name = "groupNumeric";
            this.groupNumeric.Size = new System.Drawing.Size(470, 167);
            this.groupNumeric.TabIndex = 0;
            this.groupNumeric.TabStop = false;
            this.groupNumeric.Text = "TEXT (Numeric) Parameters";
            // 
            // txtNumericNA
            // 
            this.txtNumericNA.AllowDecimal = false;
            this.txtNumericNA.AllowEmpty = false;
            this.txtNumericNA.AllowNegative = true;
            this.txtNumericNA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericNA.HtmlToolbar = false;
            this.txtNumericNA.Location = new System.Drawing.Point(96, 128);
            this.txtNumericNA.Name = "txtNumericNA";
            this.txtNumericNA.Numeric = false;
            this.txtNumericNA.Size = new System.Drawing.Size(193, 25);
            this.txtNumericNA.TabIndex = 7;
            // 
            // lblNumericNA
            // 
            this.lblNumericNA.AutoSize = true;
            this.lblNumericNA.Location = new System.Drawing.Point(33, 134);
            this.lblNumericNA.Name = "lblNumericNA";
            this.lblNumericNA.Size = new System.Drawing.Size(57, 13);
            this.lblNumericNA.TabIndex = 6;
            this.lblNumericNA.Text = "N/A Value";
            // 
            // txtNumericMax
            // 
            this.txtNumericMax.AllowDecimal = false;
            this.txtNumericMax.AllowEmpty = false;
            this.txtNumericMax.AllowNegative = true;
            this.txtNumericMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericMax.HtmlToolbar = false;
            this.txtNumericMax.Location = new System.Drawing.Point(96, 97);
            this.txtNumericMax.Name = "txtNumericMax";
            this.txtNumericMax.Numeric = false;
            this.txtNumericMax.Size = new System.Drawing.Size(193, 25);
            this.txtNumericMax.TabIndex = 5;
            // 
            // txtNumericMin
            // 
            this.txtNumericMin.AllowDecimal = false;
            this.txtNumericMin.AllowEmpty = false;
            this.txtNumericMin.AllowNegative = true;
            this.txtNumericMin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNumericMin.HtmlToolbar = false;
            this.txtNumericMin.Location = new System.Drawing.Point(96, 66);
            this.txtNumericMin.Name = "txtNumericMin";
            this.txtNumericMin.Numeric = false;
            this.txtNumericMin.Size = new System.Drawing.Size(193, 25);
            this.txtNumericMin.TabIndex = 3;
            // 
            // ckNumRequireResponse
            // 
            this.ckNumRequireResponse.AutoSize = true;
            this.ckNumRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckNumRequireResponse.Name = "ckNumRequireResponse";
            this.ckNumRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckNumRequireResponse.TabIndex = 0;
            this.ckNumRequireResponse.Text = "Require response";
            this.ckNumRequireResponse.UseVisualStyleBackColor = true;
            // 
            // ckAllowDecimal
            // 
            this.ckAllowDecimal.AutoSize = true;
            this.ckAllowDecimal.Location = new System.Drawing.Point(15, 43);
            this.ckAllowDecimal.Name = "ckAllowDecimal";
            this.ckAllowDecimal.Size = new System.Drawing.Size(132, 17);
            this.ckAllowDecimal.TabIndex = 1;
            this.ckAllowDecimal.Text = "Allow decimal answers";
            this.ckAllowDecimal.UseVisualStyleBackColor = true;
            // 
            // lblNumericMax
            // 
            this.lblNumericMax.AutoSize = true;
            this.lblNumericMax.Location = new System.Drawing.Point(9, 103);
            this.lblNumericMax.Name = "lblNumericMax";
            this.lblNumericMax.Size = new System.Drawing.Size(81, 13);
            this.lblNumericMax.TabIndex = 4;
            this.lblNumericMax.Text = "Maximum Value";
            // 
            // lblNumericMin
            // 
            this.lblNumericMin.AutoSize = true;
            this.lblNumericMin.Location = new System.Drawing.Point(12, 72);
            this.lblNumericMin.Name = "lblNumericMin";
            this.lblNumericMin.Size = new System.Drawing.Size(78, 13);
            this.lblNumericMin.TabIndex = 2;
            this.lblNumericMin.Text = "Minimum Value";
            // 
            // panelTextboxSettings
            // 
            this.panelTextboxSettings.Controls.Add(this.groupText);
            this.panelTextboxSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTextboxSettings.Location = new System.Drawing.Point(0, 0);
            this.panelTextboxSettings.Name = "panelTextboxSettings";
            this.panelTextboxSettings.Size = new System.Drawing.Size(470, 167);
            this.panelTextboxSettings.TabIndex = 4;
            this.panelTextboxSettings.Text = "multiPanelPage1";
            // 
            // groupText
            // 
            this.groupText.Controls.Add(this.txtTextMaxChars);
            this.groupText.Controls.Add(this.txtTextMinChars);
            this.groupText.Controls.Add(this.lblTextMaxChars);
            this.groupText.Controls.Add(this.lblTextMinChars);
            this.groupText.Controls.Add(this.ckTextRequireResponse);
            this.groupText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupText.Location = new System.Drawing.Point(0, 0);
            this.groupText.Name = "groupText";
            this.groupText.Size = new System.Drawing.Size(470, 167);
            this.groupText.TabIndex = 0;
            this.groupText.TabStop = false;
            this.groupText.Text = "TEXT (Text Box) Parameters";
            // 
            // txtTextMaxChars
            // 
            this.txtTextMaxChars.AllowDecimal = false;
            this.txtTextMaxChars.AllowEmpty = false;
            this.txtTextMaxChars.AllowNegative = true;
            this.txtTextMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextMaxChars.HtmlToolbar = false;
            this.txtTextMaxChars.Location = new System.Drawing.Point(125, 73);
            this.txtTextMaxChars.Name = "txtTextMaxChars";
            this.txtTextMaxChars.Numeric = false;
            this.txtTextMaxChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextMaxChars.TabIndex = 4;
            // 
            // txtTextMinChars
            // 
            this.txtTextMinChars.AllowDecimal = false;
            this.txtTextMinChars.AllowEmpty = false;
            this.txtTextMinChars.AllowNegative = true;
            this.txtTextMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextMinChars.HtmlToolbar = false;
            this.txtTextMinChars.Location = new System.Drawing.Point(125, 42);
            this.txtTextMinChars.Name = "txtTextMinChars";
            this.txtTextMinChars.Numeric = false;
            this.txtTextMinChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextMinChars.TabIndex = 2;
            // 
            // lblTextMaxChars
            // 
            this.lblTextMaxChars.AutoSize = true;
            this.lblTextMaxChars.Location = new System.Drawing.Point(12, 79);
            this.lblTextMaxChars.Name = "lblTextMaxChars";
            this.lblTextMaxChars.Size = new System.Drawing.Size(104, 13);
            this.lblTextMaxChars.TabIndex = 3;
            this.lblTextMaxChars.Text = "Maximum characters";
            // 
            // lblTextMinChars
            // 
            this.lblTextMinChars.AutoSize = true;
            this.lblTextMinChars.Location = new System.Drawing.Point(12, 48);
            this.lblTextMinChars.Name = "lblTextMinChars";
            this.lblTextMinChars.Size = new System.Drawing.Size(101, 13);
            this.lblTextMinChars.TabIndex = 1;
            this.lblTextMinChars.Text = "Minimum characters";
            // 
            // ckTextRequireResponse
            // 
            this.ckTextRequireResponse.AutoSize = true;
            this.ckTextRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckTextRequireResponse.Name = "ckTextRequireResponse";
            this.ckTextRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckTextRequireResponse.TabIndex = 0;
            this.ckTextRequireResponse.Text = "Require response";
            this.ckTextRequireResponse.UseVisualStyleBackColor = true;
            this.ckTextRequireResponse.CheckedChanged += new System.EventHandler(this.ckTextRequireResponse_CheckedChanged);
            // 
            // panelTextAreaSettings
            // 
            this.panelTextAreaSettings.Controls.Add(this.groupTextArea);
            this.panelTextAreaSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTextAreaSettings.Location = new System.Drawing.Point(0, 0);
            this.panelTextAreaSettings.Name = "panelTextAreaSettings";
            this.panelTextAreaSettings.Size = new System.Drawing.Size(470, 167);
            this.panelTextAreaSettings.TabIndex = 5;
            this.panelTextAreaSettings.Text = "multiPanelPage1";
            // 
            // groupTextArea
            // 
            this.groupTextArea.Controls.Add(this.txtTextAreaMaxChars);
            this.groupTextArea.Controls.Add(this.txtTextAreaMinChars);
            this.groupTextArea.Controls.Add(this.ckTextAreaRequireResponse);
            this.groupTextArea.Controls.Add(this.lblTextAreaMinChars);
            this.groupTextArea.Controls.Add(this.lblTextAreaMaxChars);
            this.groupTextArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTextArea.Location = new System.Drawing.Point(0, 0);
            this.groupTextArea.Name = "groupTextArea";
            this.groupTextArea.Size = new System.Drawing.Size(470, 167);
            this.groupTextArea.TabIndex = 0;
            this.groupTextArea.TabStop = false;
            this.groupTextArea.Text = "TEXTAREA Parameters";
            // 
            // txtTextAreaMaxChars
            // 
            this.txtTextAreaMaxChars.AllowDecimal = false;
            this.txtTextAreaMaxChars.AllowEmpty = false;
            this.txtTextAreaMaxChars.AllowNegative = true;
            this.txtTextAreaMaxChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextAreaMaxChars.HtmlToolbar = false;
            this.txtTextAreaMaxChars.Location = new System.Drawing.Point(125, 76);
            this.txtTextAreaMaxChars.Name = "txtTextAreaMaxChars";
            this.txtTextAreaMaxChars.Numeric = false;
            this.txtTextAreaMaxChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextAreaMaxChars.TabIndex = 4;
            // 
            // txtTextAreaMinChars
            // 
            this.txtTextAreaMinChars.AllowDecimal = false;
            this.txtTextAreaMinChars.AllowEmpty = false;
            this.txtTextAreaMinChars.AllowNegative = true;
            this.txtTextAreaMinChars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextAreaMinChars.HtmlToolbar = false;
            this.txtTextAreaMinChars.Location = new System.Drawing.Point(125, 43);
            this.txtTextAreaMinChars.Name = "txtTextAreaMinChars";
            this.txtTextAreaMinChars.Numeric = false;
            this.txtTextAreaMinChars.Size = new System.Drawing.Size(193, 25);
            this.txtTextAreaMinChars.TabIndex = 2;
            // 
            // ckTextAreaRequireResponse
            // 
            this.ckTextAreaRequireResponse.AutoSize = true;
            this.ckTextAreaRequireResponse.Location = new System.Drawing.Point(15, 20);
            this.ckTextAreaRequireResponse.Name = "ckTextAreaRequireResponse";
            this.ckTextAreaRequireResponse.Size = new System.Drawing.Size(109, 17);
            this.ckTextAreaRequireResponse.TabIndex = 0;
            this.ckTextAreaRequireResponse.Text = "Require response";
            this.ckTextAreaRequireResponse.UseVisualStyleBackColor = true;
            this.ckTextAreaRequireResponse.CheckedChanged += new System.EventHandler(this.ckTextAreaRequireResponse_CheckedChanged);
            // 
            // lblTextAreaMinChars
            // 
            this.lblTextAreaMinChars.AutoSize = true;
            this.lblTextAreaMinChars.Location = new System.Drawing.Point(12, 49);
            this.lblTextAreaMinChars.Name = "lblTextAreaMinChars";
            this.lblTextAreaMinChars.Size = new System.Drawing.Size(102, 13);
            this.lblTextAreaMinChars.TabIndex = 1;
            this.lblTextAreaMinChars.Text = "Minimum Characters";
            this.lblTextAreaMinChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTextAreaMaxChars
            // 
            this.lblTextAreaMaxChars.AutoSize = true;
            this.lblTextAreaMaxChars.Location = new System.Drawing.Point(12, 82);
            this.lblTextAreaMaxChars.Name = "lblTextAreaMaxChars";
            this.lblTextAreaMaxChars.Size = new System.Drawing.Size(105, 13);
            this.lblTextAreaMaxChars.TabIndex = 3;
            this.lblTextAreaMaxChars.Text = "Maximum Characters";
            this.lblTextAreaMaxChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelHiddenSettings
            // 
            this.panelHiddenSettings.Controls.Add(this.groupHidden);
            this.panelHiddenSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHiddenSettings.Location = new System.Drawing.Point(0, 0);
            this.panelHiddenSettings.Name = "panelHiddenSettings";
            this.panelHiddenSettings.Size = new System.Drawing.Size(470, 167);
            this.panelHiddenSettings.TabIndex = 6;
            this.panelHiddenSettings.Text = "";
            // 
            // groupHidden
            // 
            this.groupHidden.Controls.Add(this.label2);
            this.groupHidden.Controls.Add(this.cboHiddenDataType);
            this.groupHidden.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupHidden.Location = new System.Drawing.Point(0, 0);
            this.groupHidden.Name = "groupHidden";
            this.groupHidden.Size = new System.Drawing.Size(470, 167);
            this.groupHidden.TabIndex = 0;
            this.groupHidden.TabStop = false;
            this.groupHidden.Text = "HIDDEN Parameters";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Data Type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboHiddenDataType
            // 
            this.cboHiddenDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHiddenDataType.FormattingEnabled = true;
            this.cboHiddenDataType.Items.AddRange(new object[] {
            "Whole Number",
            "Decimal Number",
            "Text"});
            this.cboHiddenDataType.Location = new System.Drawing.Point(26, 51);
            this.cboHiddenDataType.Name = "cboHiddenDataType";
            this.cboHiddenDataType.Size = new System.Drawing.Size(154, 21);
            this.cboHiddenDataType.TabIndex = 3;
            // 
            // txtVariableName
            // 
            this.txtVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariableName.Location = new System.Drawing.Point(12, 76);
            this.txtVariableName.Multiline = false;
            this.txtVariableName.Name = "txtVariableName";
            this.txtVariableName.Prefix = "Prefix_";
            this.txtVariableName.PrefixColor = System.Drawing.SystemColors.GrayText;
            this.txtVariableName.Size = new System.Drawing.Size(470, 19);
            this.txtVariableName.TabIndex = 3;
            this.txtVariableName.Text = "";
            // 
            // AddFreeFormatVariableForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(494, 372);
            this.ControlBox = false;
            this.Controls.Add(this.multiPanel1);
            this.Controls.Add(this.txtErrName);
            this.Controls.Add(this.lblErrName);
            this.Controls.Add(this.txtVariableName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddFreeFormatVariableForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Free Format Variable";
            this.Load += new System.EventHandler(this.AddFreeFormatVariableForm_Load);
            this.multiPanel1.ResumeLayout(false);
            this.panelRadioSettings.ResumeLayout(false);
            this.groupRadio.ResumeLayout(false);
            this.groupRadio.PerformLayout();
            this.panelCheckboxSettings.ResumeLayout(false);
            this.groupCheckbox.ResumeLayout(false);
            this.groupCheckbox.PerformLayout();
            this.panelSelectSettings.ResumeLayout(false);
            this.groupSelect.ResumeLayout(false);
            this.groupSelect.PerformLayout();
            this.panelNumericTextSettings.ResumeLayout(false);
            this.groupNumeric.ResumeLayout(false);
            this.groupNumeric.PerformLayout();
            this.panelTextboxSettings.ResumeLayout(false);
            this.groupText.ResumeLayout(false);
            this.groupText.PerformLayout();
            this.panelTextAreaSettings.ResumeLayout(false);
            this.groupTextArea.ResumeLayout(false);
            this.groupTextArea.PerformLayout();
            this.panelHiddenSettings.ResumeLayout(false);
            this.groupHidden.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Created with the designer container, so it is disposed with components.
        /// </summary>
        private ToolTip tipMain;
        private CheckBox ckTextAreaRequireResponse;
        private Label lblTextAreaMinChars;
        private Label lblTextAreaMaxChars;
        private GroupBox groupTextArea;
        /// <summary>
        /// A SyntaxEditor rather than a TextBox, holding a single-line document; Load gives it the
        /// HTML language.
        /// </summary>
        private SyntaxEditor txtErrName;
        /// <summary>
        /// Keeps the prefix apart from the editable text; Load replaces the designer prefix with
        /// QuestionNamePrefix.
        /// </summary>
        private FixedPrefixTextBox txtVariableName;
        /// <summary>
        /// Its seven designer items, radio through hidden, give the indexes 0 to 6 used by
        /// SetVariableType and GetVariableType.
        /// </summary>
        private ComboBox cbType;
        private Label lblName;
        private Label lblType;
        private Label lblErrName;
        private CheckBox ckRequireCombo;
        private Label lblDefResponseDef;
        private GroupBox groupSelect;
        private CheckBox ckTextRequireResponse;
        private GroupBox groupText;
        /// <summary>
        /// ScriptTextBox fields may hold a script instead of a number; GetControls exposes their
        /// cmdEdit buttons rather than the fields.
        /// </summary>
        private ScriptTextBox txtMaxChecks;
        private ScriptTextBox txtMinChecks;
        /// <summary>
        /// Both range radio buttons share rdCheckRange_CheckedChanged, which enables the min and
        /// max fields.
        /// </summary>
        private RadioButton rdCheckRange;
        private RadioButton rdCheckNoRange;
        private Label lblMinChecks;
        private Label lblMaxChecks;
        private Button btCancel;
        private Button btOK;
        private ScriptTextBox txtNumericMax;
        private ScriptTextBox txtNumericMin;
        private CheckBox ckNumRequireResponse;
        private CheckBox ckAllowDecimal;
        private Label lblNumericMax;
        private Label lblNumericMin;
        private GroupBox groupNumeric;
        private GroupBox groupCheckbox;
        /// <summary>
        /// Holds one settings page per variable type; the designer starts it on the hidden page,
        /// and cbType_SelectedIndexChanged switches pages.
        /// </summary>
        private MultiPanel multiPanel1;
        private MultiPanelPage panelCheckboxSettings;
        private MultiPanelPage panelSelectSettings;
        private MultiPanelPage panelNumericTextSettings;
        private MultiPanelPage panelTextboxSettings;
        private MultiPanelPage panelTextAreaSettings;
        private Label lblTextMaxChars;
        private Label lblTextMinChars;
        private Label lblNumCheckboxes;
        /// <summary>
        /// A plain TextBox checked through oValidator, unlike the ScriptTextBox fields on the other
        /// pages.
        /// </summary>
        private TextBox txtNumCheckboxes;
        private MultiPanelPage panelHiddenSettings;
        /// <summary>
        /// The N/A value field; VerifyNumericControls allows it to be empty.
        /// </summary>
        private ScriptTextBox txtNumericNA;
        private Label lblNumericNA;
        private ScriptTextBox txtTextMinChars;
        private ScriptTextBox txtTextMaxChars;
        private ScriptTextBox txtTextAreaMaxChars;
        private ScriptTextBox txtTextAreaMinChars;
        private MultiPanelPage panelRadioSettings;
        private GroupBox groupRadio;
        /// <summary>
        /// The three data type combos share the item order Whole Number, Decimal Number, Text,
        /// which DataTypeToIdx and the Save switches rely on.
        /// </summary>
        private ComboBox cboRadioDataType;
        private CheckBox ckRadioRequireResponse;
        private ComboBox cboComboDataType;
        private GroupBox groupHidden;
        private ComboBox cboHiddenDataType;
        private Label lblDataTypeRadio;
        private Label label1;
        private Label label2;
    }
}
