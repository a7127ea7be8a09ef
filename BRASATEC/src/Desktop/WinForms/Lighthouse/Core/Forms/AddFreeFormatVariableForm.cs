/*
 * Edits one or more free-format variables in a modal dialog, where the type drop-down picks which
 * settings page of the multi-panel is shown. On load, every page first gets the defaults of a
 * newly created variable of its type. The page for the variables' common type is then overwritten
 * from the first variable, and any field where later variables disagree is blanked or set
 * indeterminate. OK runs Verify, which checks the name (single edit only) and the controls of the
 * selected type. Save then writes the controls back, replacing any variable whose type changed
 * with a new instance that keeps its name. Callers set Variables, QuestionNamePrefix and
 * NameManager before showing the form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class AddFreeFormatVariableForm : Form
    {
        #region Properties

        /// <summary>
        /// Shown as fixed text in the name box. It is stripped from the loaded name and prepended
        /// again on save, so the user edits only the part after it.
        /// </summary>
        public string QuestionNamePrefix { get; set; }
        /// <summary>
        /// Used only in single edit, to validate the typed part of the name without the prefix
        /// before anything is saved.
        /// </summary>
        public NameManager NameManager { get; set; }
        /// <summary>
        /// The variables being edited in place. Save writes attributes into these objects and may
        /// replace array elements with new instances of another type, so the caller reads results
        /// from this same array after OK. Load reads Variables[0] in single edit, so at least one
        /// element is needed there.
        /// </summary>
        public IFreeFormatVariable[] Variables { get; set; }
        /// <summary>
        /// Drives every multi-edit rule in the form. With two or more variables the name cannot be
        /// edited, and on save blank text fields, indeterminate check boxes and an unchecked radio
        /// pair leave each variable's own value untouched.
        /// </summary>
        private bool MultiSelectEdit => Variables.Length > 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Used only by VerifyIsNumeric for the checkbox option count. Its settings are fixed once
        /// in the constructor, and only Text and Description change per call.
        /// </summary>
        private readonly NumericValidator oValidator = new NumericValidator();

        /// <summary>
        /// Private, so instances come through the project-taking constructor, which chains here to
        /// build the controls before storing the project.
        /// </summary>
        private AddFreeFormatVariableForm()
        {
            InitializeComponent();

            // The validator rejects an empty entry, decimals and negatives. A checkbox
            // count like "3" passes, while "2.5" or "-1" is reported through LastError.
            oValidator.AllowEmpty = false;
            oValidator.AllowDecimal = false;
            oValidator.AllowNegative = false;
        }

        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// The project is kept for the Initialize calls on the script text boxes during Load.
        /// </summary>
        public AddFreeFormatVariableForm(ILighthouseProject lighthouseProject) : this()
        {
            _lighthouseProject = lighthouseProject;
        }

        #endregion

        #region Event Handlers

        private void AddFreeFormatVariableForm_Load(object sender, EventArgs e)
        {
            // Gives the error text editor HTML syntax highlighting; the designer made its document
            // single-line.
            txtErrName.Document.Language = (SyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage;

            //CHECKBOX CONTROLS
            var varCheckbox = new FreeFormatVariableCheckBox();
            // Each settings page is filled from a new variable of its type, so switching the type
            // drop-down later shows default settings rather than empty controls. The Initialize*
            // call chosen below overwrites only the page of the loaded type.
            txtNumCheckboxes.Text   = varCheckbox.NumChecks.ToString();
            // Both radio buttons raise rdCheckRange_CheckedChanged, so the min/max fields end up
            // enabled exactly when the default forces a range.
            rdCheckNoRange.Checked  = !varCheckbox.ForceChecks;
            rdCheckRange.Checked    = varCheckbox.ForceChecks;
            txtMinChecks.Text       = varCheckbox.MinChecks;
            txtMaxChecks.Text       = varCheckbox.MaxChecks;
            // Initialize runs after Text is assigned on each script box, and every scripted box on
            // every page gets the same project.
            txtMaxChecks.Initialize(_lighthouseProject);
            txtMinChecks.Initialize(_lighthouseProject);

            var varCombo = new FreeFormatVariableComboBox();
            ckRequireCombo.Checked = varCombo.Required;
            // DataTypeToIdx turns the default data type into a drop-down position, or -1 for no
            // selection.
            cboComboDataType.SelectedIndex = DataTypeToIdx(varCombo.DataType);

            //NUMERIC TEXT CONTROLS
            var varNumeric = new FreeFormatVariableNumeric();
            txtNumericMin.Text = varNumeric.MinValue;
            txtNumericMax.Text = varNumeric.MaxValue;
            txtNumericNA.Text = varNumeric.NAValue;
            ckNumRequireResponse.Checked = varNumeric.Required;
            ckAllowDecimal.Checked = varNumeric.AllowDecimals;
            txtNumericNA.Initialize(_lighthouseProject);
            txtNumericMin.Initialize(_lighthouseProject);
            txtNumericMax.Initialize(_lighthouseProject);

            //RADIO CONTROLS
            var varRadio = new FreeFormatVariableRadio();
            ckRadioRequireResponse.Checked = varRadio.Required;
            cboRadioDataType.SelectedIndex = DataTypeToIdx(varRadio.DataType);

            //TEXTBOX CONTROLS
            var varText = new FreeFormatVariableText();
            ckTextRequireResponse.Checked = varText.Required;
            txtTextMinChars.Text = varText.MinChars;            
            txtTextMaxChars.Text = varText.MaxChars;
            txtTextMaxChars.Initialize(_lighthouseProject);
            txtTextMinChars.Initialize(_lighthouseProject);

            //TEXTAREA CONTROLS
            var varTextArea = new FreeFormatVariableTextArea();
            ckTextAreaRequireResponse.Checked = varTextArea.Required;
            txtTextAreaMinChars.Text = varTextArea.MinChars;
            txtTextAreaMaxChars.Text = varTextArea.MaxChars;
            txtTextAreaMinChars.Initialize(_lighthouseProject);
            txtTextAreaMaxChars.Initialize(_lighthouseProject);

            //HIDDEN CONTROLS
            var varHidden = new FreeFormatVariableHidden();
            cboHiddenDataType.SelectedIndex = DataTypeToIdx(varHidden.DataType);


            //VARIABLE STATE
            var enumVarType = FreeFormatVariableInputType.Undefined;
            // The common type comes from the first variable and falls back to Undefined if any
            // later variable differs. For example, RADIO, RADIO, TEXT gives Undefined, so the type
            // drop-down is cleared and no page is loaded from the variables. A null or empty array
            // also stays Undefined.
            if (Variables != null)
            {
                if (Variables.Length > 0)
                    enumVarType = Variables[0].VariableType;

                if (Variables.Skip(1).Count(x => x.VariableType != enumVarType) > 0)
                    enumVarType = FreeFormatVariableInputType.Undefined;
            }

            //NAME CONTROLS            
            txtVariableName.Prefix = QuestionNamePrefix;
            txtVariableName.MaxLength = 49;
            // In multi-edit the name box and its label are disabled and the box is emptied, since
            // one name cannot be written to several variables. Verify and Save skip the name in
            // that case too.
            txtVariableName.Enabled = !MultiSelectEdit;
            lblName.Enabled = !MultiSelectEdit;

            // Single edit shows the stored name without the prefix. string.Replace removes every
            // occurrence, so with prefix Q1_ the name Q1_age shows as age. The prefix must be
            // non-empty here, because Replace rejects a null or empty search value.
            if (MultiSelectEdit)
                txtVariableName.Text = string.Empty;
            else
                txtVariableName.Text = Variables[0].Name.Replace(QuestionNamePrefix, "");

            // SetVariableType selects the drop-down entry and shows the matching page before that
            // page is filled. Undefined matches no case below, so the pages keep their defaults.
            SetVariableType(enumVarType);
            switch (enumVarType)
            {
                case FreeFormatVariableInputType.COMBO:
                    InitializeComboControls();
                    break;

                case FreeFormatVariableInputType.TEXT_AREA:
                    InitializeTextAreaControls();
                    break;

                case FreeFormatVariableInputType.TEXT:
                    InitializeTextControls();
                    break;

                case FreeFormatVariableInputType.NUMERIC:
                    InitializeNumericControls();
                    break;

                case FreeFormatVariableInputType.CHECK_BOX:
                    InitializeCheckBoxControls();
                    break;

                case FreeFormatVariableInputType.RADIO:
                    InitializeRadioControls();
                    break;

                case FreeFormatVariableInputType.Hidden:
                    InitializeHiddenControls();
                    break;

            }
        }
        
        /// <summary>
        /// Assigning DialogResult closes the modal form. Save is not called, so the variables keep
        /// their previous values.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void btOK_Click(object sender, EventArgs e)
        {

            // Verify shows its own message and focuses the offending control, so a failed check
            // simply keeps the dialog open with nothing saved.
            if (Verify() == false)
                return;

            // Save runs only after Verify passed. This matters because Save converts the checkbox
            // count with Convert.ToInt32 and maps data type positions with no fallback case.
            Save();

            // Setting OK closes the modal dialog; the caller then reads the edited Variables
            // array.
            DialogResult = DialogResult.OK;
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Error text is disabled for hidden variables and when no type is selected. SaveHidden
            // never writes ErrorText, so the two stay consistent.
            var enumVarType = GetVariableType();
            txtErrName.Enabled = enumVarType != FreeFormatVariableInputType.Hidden && enumVarType != FreeFormatVariableInputType.Undefined;
            lblErrName.Enabled = enumVarType != FreeFormatVariableInputType.Hidden && enumVarType != FreeFormatVariableInputType.Undefined;

            // For Undefined no case matches, so the multi-panel keeps whichever page it already
            // shows.
            switch (enumVarType)
            {
                case FreeFormatVariableInputType.COMBO:
                    multiPanel1.SelectedPage = panelSelectSettings;
                    break;

                case FreeFormatVariableInputType.TEXT_AREA:
                    multiPanel1.SelectedPage = panelTextAreaSettings;
                    break;

                case FreeFormatVariableInputType.TEXT:
                    multiPanel1.SelectedPage = panelTextboxSettings;
                    break;

                case FreeFormatVariableInputType.NUMERIC:
                    multiPanel1.SelectedPage = panelNumericTextSettings;
                    break;

                case FreeFormatVariableInputType.CHECK_BOX:
                    multiPanel1.SelectedPage = panelCheckboxSettings;
                    break;

                case FreeFormatVariableInputType.RADIO:
                    multiPanel1.SelectedPage = panelRadioSettings;
                    break;

                case FreeFormatVariableInputType.Hidden:
                    multiPanel1.SelectedPage = panelHiddenSettings;
                    break;
            }
        }

        /// <summary>
        /// The minimum only applies to a required text area, matching VerifyTextAreaControls, which
        /// checks the minimum only while this box is checked. SaveTextArea still writes the minimum
        /// even when the field is disabled.
        /// </summary>
        private void ckTextAreaRequireResponse_CheckedChanged(object sender, EventArgs e)
        {
            lblTextAreaMinChars.Enabled = ckTextAreaRequireResponse.Checked;
            txtTextAreaMinChars.Enabled = ckTextAreaRequireResponse.Checked;
        }
        
        /// <summary>
        /// Same rule as for the text area: the minimum field is usable only while a response is
        /// required, which matches VerifyTextControls.
        /// </summary>
        private void ckTextRequireResponse_CheckedChanged(object sender, EventArgs e)
        {
            lblTextMinChars.Enabled = ckTextRequireResponse.Checked;
            txtTextMinChars.Enabled = ckTextRequireResponse.Checked;
        }

        /// <summary>
        /// Both radio buttons share this handler, so the range fields follow rdCheckRange whichever
        /// button changed. After a mixed multi-edit leaves neither button checked, the range fields
        /// are disabled.
        /// </summary>
        private void rdCheckRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinChecks.Enabled = rdCheckRange.Checked;
            txtMaxChecks.Enabled = rdCheckRange.Checked;
            lblMinChecks.Enabled = rdCheckRange.Checked;
            lblMaxChecks.Enabled = rdCheckRange.Checked;
        }

        #endregion

        #region Private Functions

        #region UI Helpers

        /// <summary>
        /// Maps a variable type to its position in cbType, whose items are radio, checkbox, select,
        /// numeric text, text box, textarea and hidden in that order. GetVariableType is the exact
        /// inverse, so both methods must change together with the item list. Any other type clears
        /// the selection.
        /// </summary>
        private void SetVariableType(FreeFormatVariableInputType enumType)
        {
            switch (enumType)
            {
                case FreeFormatVariableInputType.RADIO:
                    cbType.SelectedIndex = 0;
                    break;

                case FreeFormatVariableInputType.CHECK_BOX:
                    cbType.SelectedIndex = 1;
                    break;

                case FreeFormatVariableInputType.COMBO:
                    cbType.SelectedIndex = 2;
                    break;

                case FreeFormatVariableInputType.NUMERIC:
                    cbType.SelectedIndex = 3;
                    break;

                case FreeFormatVariableInputType.TEXT:
                    cbType.SelectedIndex = 4;
                    break;

                case FreeFormatVariableInputType.TEXT_AREA:
                    cbType.SelectedIndex = 5;
                    break;

                case FreeFormatVariableInputType.Hidden:
                    cbType.SelectedIndex = 6;
                    break;

                default:
                    cbType.SelectedIndex = -1;
                    break;
            }

            // The handler is called directly, so the error-text enabling and the page choice are
            // applied even when the index did not change. For example, staying at -1 raises no
            // SelectedIndexChanged event.
            cbType_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the type back from the drop-down position. -1, or any position without a case,
        /// yields Undefined, which Verify accepts and Save treats as a rename only.
        /// </summary>
        private FreeFormatVariableInputType GetVariableType()
        {
            switch (cbType.SelectedIndex)
            {
                case 0:
                    return FreeFormatVariableInputType.RADIO;

                case 1:
                    return FreeFormatVariableInputType.CHECK_BOX;

                case 2:
                    return FreeFormatVariableInputType.COMBO;

                case 3:
                    return FreeFormatVariableInputType.NUMERIC;

                case 4:
                    return FreeFormatVariableInputType.TEXT;
                
                case 5:
                    return FreeFormatVariableInputType.TEXT_AREA;

                case 6:
                    return FreeFormatVariableInputType.Hidden;

                default:
                    return FreeFormatVariableInputType.Undefined;
            }
        }

        #endregion

        #region Controls / Variable

        //CHECKBOX CONTROLS
        private void InitializeCheckBoxControls()
        {

            // The cast relies on Load having found that every variable has this type. The other
            // Initialize methods rely on the same condition for their own casts.
            var variable = (FreeFormatVariableCheckBox)Variables[0];

            //Error text
            txtErrName.Text = variable.ErrorText;
            txtNumCheckboxes.Text = variable.NumChecks.ToString();
            if (!variable.ForceChecks)
                rdCheckNoRange.Checked = true;
            else
                rdCheckRange.Checked = true;

            txtMinChecks.Text = variable.MinChecks;
            txtMaxChecks.Text = variable.MaxChecks;

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                // Each later variable is compared with what the controls currently show, and any
                // difference blanks that field. Once blank, a field stays blank unless a later
                // variable's value is itself empty. Trimmed box text is compared with the raw
                // stored value.
                var itemCheckbox = (FreeFormatVariableCheckBox)item;

                if (!txtErrName.Text.Trim().Equals(itemCheckbox.ErrorText))
                    txtErrName.Text = "";

                // The count is compared as text, using the untrimmed box content and the number's
                // ToString form.
                if (!txtNumCheckboxes.Text.Equals(itemCheckbox.NumChecks.ToString()))
                    txtNumCheckboxes.Text = "";

                if (!txtMinChecks.Text.Trim().Equals(itemCheckbox.MinChecks))
                    txtMinChecks.Text = "";

                if (!txtMaxChecks.Text.Trim().Equals(itemCheckbox.MaxChecks))
                    txtMaxChecks.Text = "";

                // Mixed ForceChecks values uncheck whichever radio button is set, leaving neither
                // checked, and SaveCheckBox then keeps each variable's own ForceChecks. Example:
                // if the first variable forces a range and the second does not, rdCheckRange is
                // cleared and the range fields become disabled.
                if (!itemCheckbox.ForceChecks)
                {
                    if (rdCheckRange.Checked)
                        rdCheckRange.Checked = false;
                }
                else if (rdCheckNoRange.Checked)
                    rdCheckNoRange.Checked = false;
            }
        }

        //COMBO CONTROLS
        private void InitializeComboControls()
        {

            // Loads the select page from the first variable, then marks disagreements with later
            // variables.
            var variable = (FreeFormatVariableComboBox)Variables[0];

            //Error text
            txtErrName.Text = variable.ErrorText;
            ckRequireCombo.Checked = variable.Required;
            ComboToControl(variable.DataType);
            

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemComboBox = (FreeFormatVariableComboBox)item;

                if (!txtErrName.Text.Trim().Equals(itemComboBox.ErrorText))
                    txtErrName.Text = "";                    

                // Differing Required values put the box in the indeterminate state, which
                // SaveCombo treats as "leave unchanged".
                if (ckRequireCombo.Checked != itemComboBox.Required)
                    ckRequireCombo.CheckState = CheckState.Indeterminate;

                // The drop-down keeps the first variable's data type unless some later variable
                // has an undefined one, which clears the selection. VerifyComboControls then
                // demands a choice before saving.
                if (itemComboBox.DataType == LegacyDataType.Undefined)
                    cboComboDataType.SelectedIndex = -1;
            }
            
        }

        private void ComboToControl(LegacyDataType type)
        {
            cboComboDataType.SelectedIndex = DataTypeToIdx(type);
        }

        //NUMERIC CONTROLS
        private void InitializeNumericControls()
        {

            // Loads the numeric page from the first variable, then blanks text fields or sets
            // check boxes indeterminate where later variables differ.
            var variable = (FreeFormatVariableNumeric)Variables[0];
            txtErrName.Text = variable.ErrorText;
            txtNumericMin.Text = variable.MinValue;
            txtNumericMax.Text = variable.MaxValue;
            txtNumericNA.Text = variable.NAValue;
            ckNumRequireResponse.Checked = variable.Required;
            ckAllowDecimal.Checked = variable.AllowDecimals;

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemNumeric = (FreeFormatVariableNumeric)item;

                if (!txtErrName.Text.Trim().Equals(itemNumeric.ErrorText))
                    txtErrName.Text = "";

                if (!txtNumericMin.Text.Trim().Equals(itemNumeric.MinValue))
                    txtNumericMin.Text = "";

                if (!txtNumericMax.Text.Trim().Equals(itemNumeric.MaxValue))
                    txtNumericMax.Text = "";

                if (!txtNumericNA.Text.Trim().Equals(itemNumeric.NAValue))
                    txtNumericNA.Text = "";

                if (ckNumRequireResponse.Checked != itemNumeric.Required)
                    ckNumRequireResponse.CheckState = CheckState.Indeterminate;

                // An indeterminate decimal setting also makes VerifyNumericControls accept only
                // whole numbers or scripts for min, max and N/A.
                if (ckAllowDecimal.Checked != itemNumeric.AllowDecimals)
                    ckAllowDecimal.CheckState = CheckState.Indeterminate;
            }
        }

        //RADIO CONTROLS
        private void InitializeRadioControls()
        {

            // Loads the radio page. Data type disagreement is handled only through the Undefined
            // check below, as on the select page.
            var variable = (FreeFormatVariableRadio)Variables[0];
            txtErrName.Text = variable.ErrorText;
            ckRadioRequireResponse.Checked = variable.Required;
            RadioToControl(variable.DataType);

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemRadio = (FreeFormatVariableRadio)item;

                if (!txtErrName.Text.Trim().Equals(itemRadio.ErrorText))
                    txtErrName.Text = "";

                if (ckRadioRequireResponse.Checked != itemRadio.Required)
                    ckRadioRequireResponse.CheckState = CheckState.Indeterminate;

                if (itemRadio.DataType == LegacyDataType.Undefined)
                    cboRadioDataType.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Converts a stored data type into a position in the Whole Number, Decimal Number, Text
        /// drop-downs through the DataType enum: Integer gives 0, Numeric gives 1 and Text gives 2.
        /// Undefined and any other value give -1, which shows no selection. The Save methods apply
        /// the reverse mapping.
        /// </summary>
        private int DataTypeToIdx(LegacyDataType type)
        {
            switch (type)
            {
                case LegacyDataType.Undefined:
                    return -1;
                case LegacyDataType.Text:
                    return (int)DataType.Text;
                case LegacyDataType.Integer:
                    return (int)DataType.Integer;
                case LegacyDataType.Numeric:
                    return (int)DataType.Decimal;
                default:
                    return -1;
            }
        }

        private void RadioToControl(LegacyDataType type)
        {
            cboRadioDataType.SelectedIndex = DataTypeToIdx(type);
        }

        //TEXT CONTROLS
        private void InitializeTextControls()
        {

            // Loads the text box page. Assigning Checked raises
            // ckTextRequireResponse_CheckedChanged, so the minimum field's enabled state follows
            // the loaded value.
            var variable = (FreeFormatVariableText)Variables[0];
            txtErrName.Text = variable.ErrorText;
            ckTextRequireResponse.Checked = variable.Required;
            txtTextMinChars.Text = variable.MinChars;            
            txtTextMaxChars.Text = variable.MaxChars;

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemText = (FreeFormatVariableText)item;

                if (!txtErrName.Text.Trim().Equals(itemText.ErrorText))
                    txtErrName.Text = "";

                if (ckTextRequireResponse.Checked != itemText.Required)
                    ckTextRequireResponse.CheckState = CheckState.Indeterminate;              

                if (!txtTextMinChars.Text.Trim().Equals(itemText.MinChars))
                    txtTextMinChars.Text = "";

                if (!txtTextMaxChars.Text.Trim().Equals(itemText.MaxChars))
                    txtTextMaxChars.Text = "";
                
            }

        }
        
        //TEXTAREA CONTROLS
        private void InitializeTextAreaControls()
        {

            // Loads the text area page. The Required assignment enables or disables the minimum
            // field through its CheckedChanged handler.
            var variable = (FreeFormatVariableTextArea)Variables[0];
            txtErrName.Text = variable.ErrorText;
            ckTextAreaRequireResponse.Checked = variable.Required;
            txtTextAreaMinChars.Text = variable.MinChars;
            txtTextAreaMaxChars.Text = variable.MaxChars;

            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemTextArea = (FreeFormatVariableTextArea)item;

                if (!txtErrName.Text.Trim().Equals(itemTextArea.ErrorText))
                    txtErrName.Text = "";

                if (ckTextAreaRequireResponse.Checked != itemTextArea.Required)
                    ckTextAreaRequireResponse.CheckState = CheckState.Indeterminate;

                if (!txtTextAreaMinChars.Text.Trim().Equals(itemTextArea.MinChars))
                    txtTextAreaMinChars.Text = "";

                if (!txtTextAreaMaxChars.Text.Trim().Equals(itemTextArea.MaxChars))
                    txtTextAreaMaxChars.Text = "";
            }
        }

        //Hidden Controls
        private void InitializeHiddenControls()
        {
            // Hidden variables carry only a data type here. No error text or required flag is
            // loaded for them.
            var variable = (FreeFormatVariableHidden) Variables[0];
            HiddenToControl(variable.DataType);
           
            //Multi Select
            foreach (var item in Variables.Skip(1).ToArray())
            {
                var itemHidden = (FreeFormatVariableHidden) item;

                if (itemHidden.DataType == LegacyDataType.Undefined)
                    cboHiddenDataType.SelectedIndex = -1;

            }
        }



        private void HiddenToControl(LegacyDataType type)
        {
            cboHiddenDataType.SelectedIndex = DataTypeToIdx(type);
        }


        #endregion

        #endregion

        #region Save

        /// <summary>
        /// Writes the controls into Variables for the type currently selected, which may differ
        /// from the type that was loaded.
        /// </summary>
        private void Save()
        {

            // Only a single edit renames. The trimmed fixed prefix is joined to the trimmed typed
            // text, so prefix Q1_ and text " age " store Q1_age. This happens before any type
            // conversion, and the conversion below carries the new name over.
            if(!MultiSelectEdit)
                Variables[0].Name = txtVariableName.Prefix.Trim() + txtVariableName.Text.Trim();

            switch (GetVariableType())
            {
                case FreeFormatVariableInputType.CHECK_BOX:
                    SaveCheckBox();
                    break;

                case FreeFormatVariableInputType.COMBO:
                    SaveCombo();
                    break;

                case FreeFormatVariableInputType.Hidden:
                    SaveHidden();
                    break;

                case FreeFormatVariableInputType.NUMERIC:
                    SaveNumeric();
                    break;

                case FreeFormatVariableInputType.RADIO:
                    SaveRadio();
                    break;

                case FreeFormatVariableInputType.TEXT:
                    SaveText();
                    break;

                case FreeFormatVariableInputType.TEXT_AREA:
                    SaveTextArea();
                    break;

                // With no type selected only the rename above happens, so variables of mixed types
                // keep their own types and settings.
                case FreeFormatVariableInputType.Undefined:
                    break;

            }

        }

        private void SaveCheckBox()
        {

            FreeFormatVariableCheckBox variable = null;
            var questionName = "";

            // A variable of another type is replaced by a new CHECK_BOX instance from ToVariable.
            // Only its name is copied across, so every setting not written below starts from that
            // type's defaults. The same pattern repeats in each Save method.
            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.CHECK_BOX)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.CHECK_BOX.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableCheckBox)Variables[i];

                // In multi-edit, empty error text means "leave as is", so error text cannot be
                // cleared on several variables at once.
                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;
                // The option count is written only in single edit, even if one was typed in
                // multi-edit. Verify has already confirmed the text is a non-empty, non-negative
                // whole number, so the conversion succeeds.
                if (!MultiSelectEdit) variable.NumChecks = Convert.ToInt32(txtNumCheckboxes.Text);
                // When neither radio button is checked (mixed values in multi-edit), ForceChecks
                // is left alone. A single edit always writes it.
                if (!MultiSelectEdit || rdCheckNoRange.Checked || rdCheckRange.Checked) variable.ForceChecks = rdCheckRange.Checked;

                // Min and max are stored only when a range is forced. Choosing "any number" keeps
                // the old range values on the variable.
                if (rdCheckRange.Checked)
                {
                    if (!MultiSelectEdit || !txtMinChecks.IsEmpty())
                        variable.MinChecks = txtMinChecks.Text;

                    if (!MultiSelectEdit || !txtMaxChecks.IsEmpty()) variable.MaxChecks = txtMaxChecks.Text;
                }
            }
        }

        private void SaveCombo()
        {

            FreeFormatVariableComboBox variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.COMBO)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.COMBO.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableComboBox)Variables[i];

                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;

                // Required becomes true only in the fully checked state. In multi-edit, the
                // indeterminate state skips the write entirely.
                if (!MultiSelectEdit || ckRequireCombo.CheckState != CheckState.Indeterminate) variable.Required = ckRequireCombo.CheckState == CheckState.Checked;

                // VerifyComboControls has ensured a position of 0 to 2, so one case always
                // applies. The mapping reverses DataTypeToIdx, with Decimal stored as Numeric.
                switch (cboComboDataType.SelectedIndex)
                {
                    case (int)DataType.Integer:
                        variable.DataType = LegacyDataType.Integer;
                        break;
                    case (int)DataType.Decimal:
                        variable.DataType = LegacyDataType.Numeric;
                        break;
                    case (int)DataType.Text:
                        variable.DataType = LegacyDataType.Text;
                        break;
                }
            }
        }

        private void SaveHidden()
        {

            // Hidden variables get only their data type, with the same conversion and mapping as
            // the select page. They have no error text or required setting.
            FreeFormatVariableHidden variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.Hidden)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.Hidden.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableHidden)Variables[i];
                // VerifyHiddenControls rejects a missing selection, so the switch always finds a
                // case here.
                switch (cboHiddenDataType.SelectedIndex)
                {
                    case (int)DataType.Integer:
                        variable.DataType = LegacyDataType.Integer;
                        break;
                    case (int)DataType.Decimal:
                        variable.DataType = LegacyDataType.Numeric;
                        break;
                    case (int)DataType.Text:
                        variable.DataType = LegacyDataType.Text;
                        break;
                }
            }
        }

        private void SaveNumeric()
        {

            FreeFormatVariableNumeric variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.NUMERIC)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.NUMERIC.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableNumeric)Variables[i];

                // In a single edit every field is written, including empty ones. In multi-edit,
                // blank text and indeterminate boxes keep each variable's value.
                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;
                if (!MultiSelectEdit || !txtNumericMin.IsEmpty()) variable.MinValue = txtNumericMin.Text;
                if (!MultiSelectEdit || !txtNumericMax.IsEmpty()) variable.MaxValue = txtNumericMax.Text;
                if (!MultiSelectEdit || !txtNumericNA.IsEmpty()) variable.NAValue = txtNumericNA.Text;
                // The indeterminate state is excluded first in multi-edit, so Checked here
                // reflects a definite user choice.
                if (!MultiSelectEdit || ckNumRequireResponse.CheckState != CheckState.Indeterminate) variable.Required = ckNumRequireResponse.Checked;
                if (!MultiSelectEdit || ckAllowDecimal.CheckState != CheckState.Indeterminate) variable.AllowDecimals = ckAllowDecimal.Checked;
            }
        }

        private void SaveRadio()
        {

            FreeFormatVariableRadio variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.RADIO)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.RADIO.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableRadio)Variables[i];

                // Radio variables follow the same rules as the select page for error text,
                // required flag and data type.
                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;
                if (!MultiSelectEdit || ckRadioRequireResponse.CheckState != CheckState.Indeterminate) variable.Required = ckRadioRequireResponse.Checked;
                switch (cboRadioDataType.SelectedIndex)
                {
                    case (int)DataType.Integer:
                        variable.DataType = LegacyDataType.Integer;
                        break;
                    case (int)DataType.Decimal:
                        variable.DataType = LegacyDataType.Numeric;
                        break;
                    case (int)DataType.Text:
                        variable.DataType = LegacyDataType.Text;
                        break;
                }
            }
        }

        private void SaveText()
        {

            FreeFormatVariableText variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.TEXT)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.TEXT.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableText)Variables[i];

                // In multi-edit, blank error text and limits and an indeterminate required box
                // leave each text variable's values unchanged.
                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;
                if (!MultiSelectEdit || ckTextRequireResponse.CheckState != CheckState.Indeterminate) variable.Required = ckTextRequireResponse.Checked;
                // MinChars is saved even while its field is disabled because no response is
                // required.
                if (!MultiSelectEdit || !txtTextMinChars.IsEmpty()) variable.MinChars = txtTextMinChars.Text;
                if (!MultiSelectEdit || !txtTextMaxChars.IsEmpty()) variable.MaxChars = txtTextMaxChars.Text;
            }
        }

        private void SaveTextArea()
        {

            FreeFormatVariableTextArea variable = null;
            var questionName = "";

            for (var i = 0; i < Variables.Length; i++)
            {
                //Check if variable type has been changed from another type
                if (Variables[i].VariableType != FreeFormatVariableInputType.TEXT_AREA)
                {
                    //Get Name before it gets overwritten by the conversion
                    questionName = Variables[i].Name;

                    //Convert from prev variable type
                    Variables[i] = FreeFormatVariableInputType.TEXT_AREA.ToVariable();

                    //Restore Name
                    Variables[i].Name = questionName;
                }

                //Set Attributes
                variable = (FreeFormatVariableTextArea)Variables[i];

                // Same save rules as the text box, written to a text area variable.
                if (!MultiSelectEdit || txtErrName.Text != "") variable.ErrorText = txtErrName.Text;
                if (!MultiSelectEdit || ckTextAreaRequireResponse.CheckState != CheckState.Indeterminate) variable.Required = ckTextAreaRequireResponse.Checked;
                if (!MultiSelectEdit || !txtTextAreaMinChars.IsEmpty()) variable.MinChars = txtTextAreaMinChars.Text;
                if (!MultiSelectEdit || !txtTextAreaMaxChars.IsEmpty()) variable.MaxChars = txtTextAreaMaxChars.Text;
            }
        }

        #endregion

        #region Validation Helpers

        /// <summary>
        /// The name check runs first and returns at once on failure, and then only the selected
        /// type's controls are checked. Undefined passes, so OK with no type selected still allows
        /// the rename.
        /// </summary>
        private bool Verify()
        {

            bool bSuccess = false;

            //Verify Variable Name            
            if (!MultiSelectEdit)
            {
                string errorMessage = string.Empty;
                string strQuestion = txtVariableName.Text.Trim();
                // Only the typed part, without the prefix, is validated as a question name. The
                // validator's message is appended to the dialog text and focus returns to the name
                // box.
                if (!NameManager.Validate(strQuestion, NameType.Question, out errorMessage))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"The variable name '{strQuestion}' is invalid.  {errorMessage}", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                    txtVariableName.Focus();
                    return false;
                }
            }

            //Verify Variable Controls
            switch (GetVariableType())
            {
                case FreeFormatVariableInputType.CHECK_BOX:
                    bSuccess = VerifyCheckBoxControls();
                    break;

                case FreeFormatVariableInputType.COMBO:
                    bSuccess = VerifyComboControls();
                    break;

                case FreeFormatVariableInputType.Hidden:
                    bSuccess = VerifyHiddenControls();
                    break;

                case FreeFormatVariableInputType.NUMERIC:
                    bSuccess = VerifyNumericControls();
                    break;

                case FreeFormatVariableInputType.RADIO:
                    bSuccess = VerifyRadioControls();
                    break;

                case FreeFormatVariableInputType.TEXT:
                    bSuccess = VerifyTextControls();
                    break;

                case FreeFormatVariableInputType.TEXT_AREA:
                    bSuccess = VerifyTextAreaControls();
                    break;

                case FreeFormatVariableInputType.Undefined:
                    bSuccess = true;
                    break;
            }

            return bSuccess;
        }

        private bool VerifyCheckBoxControls()
        {
            // A single edit always checks the count; multi-edit checks it whenever it was entered,
            // because the maximum check below converts it.
            if ((!MultiSelectEdit || txtNumCheckboxes.Text != "") && !VerifyIsNumeric(txtNumCheckboxes.Text, lblNumCheckboxes.Text))
            {
                txtNumCheckboxes.Focus();
                return false;
            }

            // Range rules apply only when a range is forced: min at least 0, max at least 1, max
            // not below a literal min, and max not above the option count. Example: 5 options with
            // min 2 and max 6 fails the last rule, and min 3 with max 2 fails the third.
            if (rdCheckRange.Checked)
            {
                // In multi-edit, the min/max rules run only when both fields were filled in.
                if (!MultiSelectEdit || (!txtMinChecks.IsEmpty() && !txtMaxChecks.IsEmpty()))
                {
                    if (!txtMinChecks.VerifyGreaterThanOrEqual(lblMinChecks.Text, 0))
                    {
                        txtMinChecks.Focus();
                        return false;
                    }

                    if (!txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, 1))
                    {
                        txtMaxChecks.Focus();
                        return false;
                    }

                    // IsNumericValue guards Convert.ToInt32, so a scripted minimum skips this
                    // comparison.
                    if (txtMinChecks.IsNumericValue() && !txtMaxChecks.VerifyGreaterThanOrEqual(lblMaxChecks.Text, Convert.ToInt32(txtMinChecks.Text)))
                    {
                        txtMaxChecks.Focus();
                        return false;
                    }
                }

                // In multi-edit this branch also needs the count to be non-empty. The first check
                // then already accepted that text, so Convert.ToInt32 below receives a valid whole
                // number.
                if (!MultiSelectEdit || (!txtMaxChecks.IsEmpty() && txtNumCheckboxes.Text != ""))
                {
                    if (!txtMaxChecks.VerifyLessThanOrEqual(lblMaxChecks.Text, Convert.ToInt32(txtNumCheckboxes.Text)))
                    {
                        txtMaxChecks.Focus();
                        return false;
                    }
                }
            }
            return true;
        }

        private bool VerifyComboControls()
        {
            // Any position other than the three data type entries, including -1 after a mixed
            // multi-edit, shows a message and blocks saving.
            var selectedIndex = cboComboDataType.SelectedIndex;
            switch (selectedIndex)
            {
                case (int)DataType.Integer:
                    break;
                case (int)DataType.Decimal:
                    break;
                case (int)DataType.Text:
                    break;
                default:
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a data type to continue.", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
            }
            return true;
        }

        private bool VerifyNumericControls()
        {
            if (!MultiSelectEdit || !txtNumericMin.IsEmpty())
            {
                // The decimal rule for min, max and N/A follows the "Allow decimal" box at check
                // time. An indeterminate box counts as not allowed.
                txtNumericMin.AllowDecimal = ckAllowDecimal.CheckState == CheckState.Checked;
                if (!txtNumericMin.VerifyIsNumericOrScript(lblNumericMin.Text))
                {
                    txtNumericMin.Focus();
                    return false;
                }
            }

            if (!MultiSelectEdit || !txtNumericMax.IsEmpty())
            {
                txtNumericMax.AllowDecimal = ckAllowDecimal.CheckState == CheckState.Checked;
                if (!txtNumericMax.VerifyIsNumericOrScript(lblNumericMax.Text))
                {
                    txtNumericMax.Focus();
                    return false;
                }
            }

            if (!MultiSelectEdit || !txtNumericNA.IsEmpty())
            {
                txtNumericNA.AllowDecimal = ckAllowDecimal.CheckState == CheckState.Checked;
                // Only N/A may be empty, so a blank N/A passes. Min and max keep the AllowEmpty
                // false set in the designer.
                txtNumericNA.AllowEmpty = true;
                if (!txtNumericNA.VerifyIsNumericOrScript(lblNumericNA.Text))
                {
                    txtNumericNA.Focus();
                    return false;
                }
            }

            if (!MultiSelectEdit || (!txtNumericMin.IsEmpty() && !txtNumericMax.IsEmpty()))
            {
                // Max must be at least min only when min is a literal number. A scripted min fails
                // IsDouble, so the check is skipped.
                if (NumericHelpers.IsDouble(txtNumericMin.Text, out var numericMin) && !txtNumericMax.VerifyGreaterThanOrEqual(lblNumericMax.Text, numericMin))
                {
                    txtNumericMax.Focus();
                    return false;
                }
            }

            if (!MultiSelectEdit || (!txtNumericMin.IsEmpty() && !txtNumericMax.IsEmpty() && !txtNumericNA.IsEmpty()))
            {
                // When all three are literal numbers, the N/A value must lie outside the min-max
                // range. With min 0 and max 10, an N/A of 99 passes and 5 fails.
                if (NumericHelpers.IsDouble(txtNumericMin.Text, out var numericMin) && NumericHelpers.IsDouble(txtNumericMax.Text, out var numericMax) && NumericHelpers.IsDouble(txtNumericNA.Text, out var numericNA) && !txtNumericNA.VerifyNotBetween(lblNumericNA.Text, numericMin, numericMax))
                {
                    txtNumericNA.Focus();
                    return false;
                }
            }

            return true;
        }

        private bool VerifyRadioControls()
        {
            var selectedIndex = cboRadioDataType.SelectedIndex;
            switch (selectedIndex)
            {
                case (int)DataType.Integer:
                    break;
                case (int)DataType.Decimal:
                    break;
                case (int)DataType.Text:
                    break;
                default:
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a data type to continue.", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
            }
            return true;
        }

        private bool VerifyTextControls()
        {
            if (!MultiSelectEdit || !txtTextMinChars.IsEmpty())
            {
                // The minimum is checked only while a response is required, matching the field's
                // enabled state.
                if (ckTextRequireResponse.Checked)
                {
                    if (!txtTextMinChars.VerifyIsNumericOrScript(lblTextMinChars.Text))
                    {
                        txtTextMinChars.Focus();
                        return false;
                    }
                    // A literal minimum of 0 is rejected while a response is required.
                    // Convert.ToInt32 relies on the numeric check just above having accepted the
                    // text.
                    if (!txtTextMinChars.IsScript() && Convert.ToInt32(txtTextMinChars.Text) == 0)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("If \"" + ckTextRequireResponse.Text + "\" is checked then the value for \"" + lblTextMinChars.Text + "\" must be greater than zero.", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                        txtTextMinChars.Focus();
                        return false;
                    }
                }
            }
            if (!MultiSelectEdit || !txtTextMaxChars.IsEmpty())
            {
                if (!txtTextMaxChars.VerifyIsNumericOrScript(lblTextMaxChars.Text))
                {
                    txtTextMaxChars.Focus();
                    return false;
                }
            }
            if (!MultiSelectEdit || (!txtTextMinChars.IsEmpty() && !txtTextMaxChars.IsEmpty()))
            {
                // Max must not be below min only when neither field holds a script and min parses
                // as a number. For example, min 10 with max 5 fails.
                if (!txtTextMinChars.IsScript() && !txtTextMaxChars.IsScript() && NumericHelpers.IsDouble(txtTextMinChars.Text, out double number) && !txtTextMaxChars.VerifyGreaterThanOrEqual(lblTextMaxChars.Text, number))
                {
                    txtTextMaxChars.Focus();
                    return false;
                }
            }
            return true;
            
        }

        private bool VerifyTextAreaControls()
        {
            if (!MultiSelectEdit || !txtTextAreaMinChars.IsEmpty())
            {
                if (ckTextAreaRequireResponse.Checked)
                {
                    if (!txtTextAreaMinChars.VerifyIsNumericOrScript(lblTextAreaMinChars.Text))
                    {
                        txtTextAreaMinChars.Focus();
                        return false;
                    }
                    if (!txtTextAreaMinChars.IsScript())
                    {
                        // While a response is required, a literal text area minimum may not exceed
                        // 1000 characters and may not be zero.
                        if (!txtTextAreaMinChars.VerifyLessThanOrEqual(lblTextAreaMinChars.Text, 1000))
                        {
                            txtTextAreaMinChars.Focus();
                            return false;
                        }
                        if (Convert.ToInt32(txtTextAreaMinChars.Text) == 0)
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present("If \"" + ckTextAreaRequireResponse.Text + "\" is checked then the value for \"" + lblTextAreaMinChars.Text + "\" must be greater than zero.", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                            txtTextAreaMinChars.Focus();
                            return false;
                        }
                    }
                }
            }

            if (!MultiSelectEdit || !txtTextAreaMaxChars.IsEmpty())
            {
                if (!txtTextAreaMaxChars.VerifyIsNumericOrScript(lblTextAreaMaxChars.Text))
                {
                    txtTextAreaMaxChars.Focus();
                    return false;
                }
                if (!txtTextAreaMaxChars.IsScript())
                {
                    // A literal text area maximum may not exceed 10000 characters; a script skips
                    // this cap.
                    if (!txtTextAreaMaxChars.VerifyLessThanOrEqual(lblTextAreaMaxChars.Text, 10000))
                    {
                        txtTextAreaMaxChars.Focus();
                        return false;
                    }
                }
            }
            if (!MultiSelectEdit || (!txtTextAreaMinChars.IsEmpty() && !txtTextAreaMaxChars.IsEmpty()))
            {
                // Same max-not-below-min rule as the text box, skipped when either field holds a
                // script.
                if (!txtTextAreaMinChars.IsScript() && !txtTextAreaMaxChars.IsScript() && NumericHelpers.IsDouble(txtTextAreaMinChars.Text, out double number) && !txtTextAreaMaxChars.VerifyGreaterThanOrEqual(lblTextAreaMaxChars.Text, number))
                {
                    txtTextAreaMaxChars.Focus();
                    return false;
                }
            }
            return true;
        }

        private bool VerifyHiddenControls()
        {
            // Blocks saving until a hidden data type is chosen, as for the select and radio pages.
            var selectedIndex = cboHiddenDataType.SelectedIndex;
            switch (selectedIndex)
            {
                case (int)DataType.Integer:
                    break;
                case (int)DataType.Decimal:
                    break;
                case (int)DataType.Text:
                    break;
                default:
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a data type to continue.", "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reuses the form's single NumericValidator, overwriting its Text and Description on each
        /// call. A failure shows the validator's LastError in a dialog and returns false, leaving
        /// focus handling to the caller.
        /// </summary>
        private bool VerifyIsNumeric(string strText, string strDescription)
        {

            oValidator.Text = strText;
            oValidator.Description = strDescription;
                    
            if (oValidator.Verify()==false)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(oValidator.LastError, "Lighthouse Studio",
UserInteractionOption.OK, UserInteractionIcon.Information);
                return false;
            }

            return true;

        }

        #endregion

        /// <summary>
        /// Item positions of the data type drop-downs: Whole Number, Decimal Number, Text.
        /// </summary>
        private enum DataType
        {
            Integer,
            Decimal,
            Text
        }

    }
}
