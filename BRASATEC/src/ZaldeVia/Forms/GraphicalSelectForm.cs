/*
 * Shows a modal dialog for choosing four graphic strings, for the selected and unselected states
 * of radio buttons and check boxes, plus a width and a height. The caller sets the six properties,
 * and the Load handler copies them into the fields. The user fills each field by picking a file
 * through GraphicClick or by editing it through EditClick. OK writes the trimmed text back into
 * the properties and closes the dialog, while Cancel closes it without writing them. GetControls
 * exposes the form and its controls to scripts under fixed names.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;
using BRASATEC.LighthouseStudio.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// Implements IJintControlProviderForm, so a script host can list the controls through
	/// GetControls and open the form through the explicit ShowDialog members at the end.
	/// </summary>
	public class GraphicalSelectForm : Form, IJintControlProviderForm
	{
		#region Properties

		/// <summary>
		/// The six properties are hidden from the designer's property grid. They carry the dialog's
		/// input and output.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string GraphicalCheckbox { get; set; }

		/// <summary>
		/// Paired with txtGraphicalCheckboxChecked, which is the upper "Selected" row of the
		/// Checkbox group, not the "Unselected" one.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string GraphicalCheckboxChecked { get; set; }

		/// <summary>
		/// Paired with txtGraphicalRadioButton, which is the lower "Unselected" row of the Radio
		/// Button group. The upper row belongs to GraphicalRadioButtonSelected.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string GraphicalRadioButton { get; set; }

		[System.ComponentModel.Browsable(false)]
		public string GraphicalRadioButtonSelected { get; set; }

		/// <summary>
		/// Paired with ctlGraphicHeight, which accepts at most four characters. Any conversion to a
		/// number is left to the caller.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string GraphicalSelectHeight { get; set; }

		[System.ComponentModel.Browsable(false)]
		public string GraphicalSelectWidth { get; set; }

		#endregion


  /// <summary>
  /// The form sets no CancelButton, so Escape does not run this handler. It runs on a click or
  /// through the C mnemonic from the "&amp;Cancel" text.
  /// </summary>
  private void cmdCancel_Click(System.Object sender, System.EventArgs e)
  {
    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
  }

  /// <summary>
  /// Each of the four edit handlers passes EditClick the text box in the same row as its button.
  /// For example, the upper pencil button in the Checkbox group edits txtGraphicalCheckboxChecked.
  /// Pointing a handler at another box would make OK store the edit in the wrong property.
  /// </summary>
  private void cmdEditGraphicalCheckbox_Click(System.Object sender, System.EventArgs e)
  {
    this.EditClick(this.txtGraphicalCheckbox);
  }

  private void cmdEditGraphicalCheckboxChecked_Click(System.Object sender, System.EventArgs e)
  {
    this.EditClick(this.txtGraphicalCheckboxChecked);
  }

  private void cmdEditGraphicalRadioButton_Click(System.Object sender, System.EventArgs e)
  {
    this.EditClick(this.txtGraphicalRadioButton);
  }

  private void cmdEditGraphicalRadioButtonSelected_Click(System.Object sender, System.EventArgs e)
  {
    this.EditClick(this.txtGraphicalRadioButtonSelected);
  }

  /// <summary>
  /// The four pick handlers use the same row pairing with GraphicClick, so a picked file lands in
  /// the field beside the search button that was pressed.
  /// </summary>
  private void cmdGraphicalCheckboxCheckedGraphic_Click(System.Object sender, System.EventArgs e)
  {
    this.GraphicClick(this.txtGraphicalCheckboxChecked);
  }

  private void cmdGraphicalCheckboxGraphic_Click(System.Object sender, System.EventArgs e)
  {
    this.GraphicClick(this.txtGraphicalCheckbox);
  }

  private void cmdGraphicalRadioButtonGraphic_Click(System.Object sender, System.EventArgs e)
  {
    this.GraphicClick(this.txtGraphicalRadioButton);
  }

  private void cmdGraphicalRadioButtonSelectedGraphic_Click(System.Object sender, System.EventArgs e)
  {
    this.GraphicClick(this.txtGraphicalRadioButtonSelected);
  }

  /// <summary>
  /// Every field is trimmed on the way out, so text of only whitespace is saved as an empty string,
  /// which the note label treats as "use the default graphic". Width and height are passed back as
  /// text, not parsed numbers.
  /// </summary>
  private void cmdOK_Click(System.Object sender, System.EventArgs e)
  {
    //-- Get selected graphics --//
    this.GraphicalRadioButton = txtGraphicalRadioButton.Text.Trim();
    this.GraphicalRadioButtonSelected = txtGraphicalRadioButtonSelected.Text.Trim();
    this.GraphicalCheckbox = txtGraphicalCheckbox.Text.Trim();
    this.GraphicalCheckboxChecked = txtGraphicalCheckboxChecked.Text.Trim();

    //-- Get graphic size --//
    this.GraphicalSelectWidth = ctlGraphicWidth.Text.Trim();
    this.GraphicalSelectHeight = ctlGraphicHeight.Text.Trim();

    // Setting DialogResult closes the modal dialog. The properties are written before this, so the
    // caller sees them only on OK. On Cancel they keep the values passed in.
    this.DialogResult = System.Windows.Forms.DialogResult.OK;
  }

  /// <summary>
  /// The caller sets the six properties before showing the dialog. A property left null loads as an
  /// empty field.
  /// </summary>
  private void GraphicalSelectForm_Load(System.Object sender, System.EventArgs e)
  {
    //-- Set url --//
    this.txtGraphicalRadioButton.Text = this.GraphicalRadioButton;
    this.txtGraphicalRadioButtonSelected.Text = this.GraphicalRadioButtonSelected;
    this.txtGraphicalCheckbox.Text = this.GraphicalCheckbox;
    this.txtGraphicalCheckboxChecked.Text = this.GraphicalCheckboxChecked;

    //-- Set graphic size --//
    this.ctlGraphicWidth.AllowEmpty = true;
    this.ctlGraphicWidth.Text = this.GraphicalSelectWidth;

    this.ctlGraphicHeight.AllowEmpty = true;
    this.ctlGraphicHeight.Text = this.GraphicalSelectHeight;
  }

  /// <summary>
  /// Replaces the whole field and drops any markup typed there. If the picker returns "check.png",
  /// the field becomes "[%GraphicsPath()%]check.png", and after OK that string is the property
  /// value.
  /// </summary>
  private void GraphicClick(System.Windows.Forms.TextBox sender)
  {
    //-- Show graphics select dialog box --//
    var fname = "";

    // The dialog title names radio buttons for all four fields, check boxes included. The filter
    // admits gif, jpeg variants, png and svg.
    if (StudyHelpers.AddToGraphicsFolder(LighthouseApplicationSingleton.Instance.DialogService, this, "Graphical Radio Button Graphic", "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg", out fname))
    {
      // Stores the picked file name behind the literal prefix "[%GraphicsPath()%]", so the field
      // holds a path relative to whatever that expression yields, not an absolute file path.
      // Nothing changes when the pick is cancelled.
      sender.Text = "[%GraphicsPath()%]" + fname;
    }
  }

  /// <summary>
  /// Opens the syntax editor on the field's current text, with the HTML language and no HTML
  /// toolbar, owned by this form. This lets a field hold free markup rather than only a picked
  /// path.
  /// </summary>
  private void EditClick(System.Windows.Forms.TextBox sender)
  {
    //-- Show editor --//
    var editor = new SyntaxEditorForm();
    // The editor receives the raw text, including any "[%GraphicsPath()%]" prefix that
    // GraphicClick added.
    editor.EditText = sender.Text;
    editor.HtmlToolBar = false;
    editor.Language = GlobalVariablesSingleton.HtmlLanguage;

    // The field is overwritten only on OK. Cancelling the editor leaves the field's current text
    // as it was.
    if (JintMethods.ShowDialog(editor, this) == System.Windows.Forms.DialogResult.OK)
    {
      sender.Text = editor.EditText;
    }
  }

  /// <summary>
  /// Each control is yielded under a fixed name. Scripts find controls by these names, so renaming
  /// one breaks any script that uses the old name. The form itself comes first.
  /// </summary>
  public IEnumerable<IJintControl> GetControls()
  {
    // Script names follow the row labels, not the field names. The Checked text box is
    // TextboxCheckboxSelected and the plain Checkbox text box is TextboxCheckboxUnselected. The
    // radio fields are named the same way.
    yield return new JintWinFormsForm(this, "FormGraphicalSelect");

    yield return new JintWinFormsTextBox(txtGraphicalRadioButtonSelected, "TextboxRadioSelected");
    yield return new JintWinFormsButton(cmdGraphicalRadioButtonSelectedGraphic, "ButtonRadioSelectedGraphic");
    yield return new JintWinFormsButton(cmdEditGraphicalRadioButtonSelected, "ButtonEditRadioSelected");

    yield return new JintWinFormsTextBox(txtGraphicalRadioButton, "TextboxRadioUnselected");
    yield return new JintWinFormsButton(cmdGraphicalRadioButtonGraphic, "ButtonRadioUnselectedGraphic");
    yield return new JintWinFormsButton(cmdEditGraphicalRadioButton, "ButtonEditRadioUnselected");

    yield return new JintWinFormsTextBox(txtGraphicalCheckboxChecked, "TextboxCheckboxSelected");
    yield return new JintWinFormsButton(cmdGraphicalCheckboxCheckedGraphic, "ButtonCheckboxSelectedGraphic");
    yield return new JintWinFormsButton(cmdEditGraphicalCheckboxChecked, "ButtonEditCheckboxSelected");

    yield return new JintWinFormsTextBox(txtGraphicalCheckbox, "TextboxCheckboxUnselected");
    yield return new JintWinFormsButton(cmdGraphicalCheckboxGraphic, "ButtonCheckboxUnselectedGraphic");
    yield return new JintWinFormsButton(cmdEditGraphicalCheckbox, "ButtonEditCheckboxUnselected");

    yield return new JintWinFormsTextBox(ctlGraphicWidth, "TextboxWidth");
    yield return new JintWinFormsTextBox(ctlGraphicHeight, "TextboxHeight");

    yield return new JintWinFormsButton(cmdOK, "ButtonOK");
    yield return new JintWinFormsButton(cmdCancel, "ButtonCancel");
  }

  /// <summary>
  /// InitializeComponent builds the controls and attaches the Click and Load handlers. The six
  /// properties stay null until the caller sets them before showing the form.
  /// </summary>
  public GraphicalSelectForm()
  {
    InitializeComponent();
  }

  //Form overrides dispose to clean up the component list.
  protected override void Dispose(bool Disposing)
  {
    // The components container owns ToolTipMain, so disposing it releases the tooltip.
    if (Disposing && components != null)
      components.Dispose();

    base.Dispose(Disposing);
  }

  /// <summary>
  /// Created first in InitializeComponent so that ToolTipMain can be registered with it.
  /// </summary>
  private System.ComponentModel.IContainer components;
  public System.Windows.Forms.ToolTip ToolTipMain;
  /// <summary>
  /// Starts as "0" from the designer until Load puts the caller's width in its place. A MaxLength
  /// of 4 limits the entry to four characters.
  /// </summary>
  public BRASATEC.ZaldeVia.Components.NumericTextBox ctlGraphicWidth;
  public BRASATEC.ZaldeVia.Components.NumericTextBox ctlGraphicHeight;
  public System.Windows.Forms.GroupBox fraGraphicSize;
  public System.Windows.Forms.Button cmdOK;
  public System.Windows.Forms.Button cmdCancel;
  public System.Windows.Forms.Button cmdEditGraphicalCheckbox;
  public System.Windows.Forms.Button cmdGraphicalCheckboxGraphic;
  public System.Windows.Forms.Button cmdGraphicalCheckboxCheckedGraphic;
  public System.Windows.Forms.Button cmdEditGraphicalCheckboxChecked;
  public System.Windows.Forms.TextBox txtGraphicalCheckbox;
  public System.Windows.Forms.TextBox txtGraphicalCheckboxChecked;
  /// <summary>
  /// Tab order runs through the Radio Button group, the Checkbox group, the size group, OK and then
  /// Cancel. Inside each choice group it goes through the label, the Selected field and its pick
  /// and edit buttons, then the Unselected label, field and buttons.
  /// </summary>
  public System.Windows.Forms.GroupBox fraCheckbox;
  public System.Windows.Forms.Button cmdGraphicalRadioButtonGraphic;
  public System.Windows.Forms.Button cmdEditGraphicalRadioButton;
  public System.Windows.Forms.Button cmdEditGraphicalRadioButtonSelected;
  public System.Windows.Forms.Button cmdGraphicalRadioButtonSelectedGraphic;
  public System.Windows.Forms.TextBox txtGraphicalRadioButton;
  public System.Windows.Forms.TextBox txtGraphicalRadioButtonSelected;
  public System.Windows.Forms.GroupBox fraRadioButton;
  /// <summary>
  /// Its text tells the user that blank fields fall back to default graphics. The form itself fills
  /// in no default and only trims.
  /// </summary>
  public System.Windows.Forms.Label lblNote;
  /// <summary>
  /// Shows "Selected" beside txtGraphicalCheckboxChecked in the upper Checkbox row.
  /// </summary>
  private System.Windows.Forms.Label Label2;
  /// <summary>
  /// Shows "Unselected" and sits beside txtGraphicalCheckbox in the lower Checkbox row.
  /// </summary>
  private System.Windows.Forms.Label lblGraphicalCheckboxChecked;
  /// <summary>
  /// Shows "Selected" beside txtGraphicalRadioButtonSelected in the upper Radio Button row.
  /// </summary>
  private System.Windows.Forms.Label Label1;
  /// <summary>
  /// Shows "Unselected" and sits beside txtGraphicalRadioButton in the lower Radio Button row.
  /// </summary>
  private System.Windows.Forms.Label lblGraphicalRadioButtonSelected;
  private System.Windows.Forms.Label lblGraphicHeight;
  private System.Windows.Forms.Label lblGraphicWidth;
	//NOTE: The following procedure is required by the Windows Form Designer
	//It can be modified using the Windows Form Designer.  
	//Do not modify it using the code editor.
	[System.Diagnostics.DebuggerStepThrough()]
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    ToolTipMain = new System.Windows.Forms.ToolTip(components);
    this.fraGraphicSize = new System.Windows.Forms.GroupBox();
    this.ctlGraphicWidth = new BRASATEC.ZaldeVia.Components.NumericTextBox();
    this.ctlGraphicHeight = new BRASATEC.ZaldeVia.Components.NumericTextBox();
    this.lblGraphicHeight = new System.Windows.Forms.Label();
    this.lblGraphicWidth = new System.Windows.Forms.Label();
    this.cmdOK = new System.Windows.Forms.Button();
    this.cmdCancel = new System.Windows.Forms.Button();
    this.fraCheckbox = new System.Windows.Forms.GroupBox();
    this.cmdEditGraphicalCheckbox = new System.Windows.Forms.Button();
    this.cmdGraphicalCheckboxGraphic = new System.Windows.Forms.Button();
    this.cmdGraphicalCheckboxCheckedGraphic = new System.Windows.Forms.Button();
    this.cmdEditGraphicalCheckboxChecked = new System.Windows.Forms.Button();
    this.txtGraphicalCheckbox = new System.Windows.Forms.TextBox();
    this.txtGraphicalCheckboxChecked = new System.Windows.Forms.TextBox();
    this.Label2 = new System.Windows.Forms.Label();
    this.lblGraphicalCheckboxChecked = new System.Windows.Forms.Label();
    this.fraRadioButton = new System.Windows.Forms.GroupBox();
    this.cmdGraphicalRadioButtonGraphic = new System.Windows.Forms.Button();
    this.cmdEditGraphicalRadioButton = new System.Windows.Forms.Button();
    this.cmdEditGraphicalRadioButtonSelected = new System.Windows.Forms.Button();
    this.cmdGraphicalRadioButtonSelectedGraphic = new System.Windows.Forms.Button();
    this.txtGraphicalRadioButton = new System.Windows.Forms.TextBox();
    this.txtGraphicalRadioButtonSelected = new System.Windows.Forms.TextBox();
    this.Label1 = new System.Windows.Forms.Label();
    this.lblGraphicalRadioButtonSelected = new System.Windows.Forms.Label();
    this.lblNote = new System.Windows.Forms.Label();
    this.fraGraphicSize.SuspendLayout();
    this.fraCheckbox.SuspendLayout();
    this.fraRadioButton.SuspendLayout();
    this.SuspendLayout();
    //
    //fraGraphicSize
    //
    this.fraGraphicSize.Controls.Add(this.ctlGraphicWidth);
    this.fraGraphicSize.Controls.Add(this.ctlGraphicHeight);
    this.fraGraphicSize.Controls.Add(this.lblGraphicHeight);
    this.fraGraphicSize.Controls.Add(this.lblGraphicWidth);
    this.fraGraphicSize.Location = new System.Drawing.Point(8, 240);
    this.fraGraphicSize.Name = "fraGraphicSize";
    this.fraGraphicSize.Size = new System.Drawing.Size(417, 49);
    this.fraGraphicSize.TabIndex = 3;
    this.fraGraphicSize.TabStop = false;
    this.fraGraphicSize.Text = "Graphic Size";
    //
    //ctlGraphicWidth
    //
    this.ctlGraphicWidth.Location = new System.Drawing.Point(96, 19);
    this.ctlGraphicWidth.MaxLength = 4;
    this.ctlGraphicWidth.Name = "ctlGraphicWidth";
    this.ctlGraphicWidth.Size = new System.Drawing.Size(41, 20);
    this.ctlGraphicWidth.TabIndex = 1;
    this.ctlGraphicWidth.Text = "0";
    //
    //ctlGraphicHeight
    //
    this.ctlGraphicHeight.Location = new System.Drawing.Point(224, 19);
    this.ctlGraphicHeight.MaxLength = 4;
    this.ctlGraphicHeight.Name = "ctlGraphicHeight";
    this.ctlGraphicHeight.Size = new System.Drawing.Size(41, 20);
    this.ctlGraphicHeight.TabIndex = 3;
    this.ctlGraphicHeight.Text = "0";
    //
    //lblGraphicHeight
    //
    this.lblGraphicHeight.BackColor = System.Drawing.SystemColors.Control;
    this.lblGraphicHeight.Cursor = System.Windows.Forms.Cursors.Default;
    this.lblGraphicHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.lblGraphicHeight.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblGraphicHeight.Location = new System.Drawing.Point(143, 22);
    this.lblGraphicHeight.Name = "lblGraphicHeight";
    this.lblGraphicHeight.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.lblGraphicHeight.Size = new System.Drawing.Size(79, 17);
    this.lblGraphicHeight.TabIndex = 2;
    this.lblGraphicHeight.Text = "Height (pixels)";
    this.lblGraphicHeight.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //lblGraphicWidth
    //
    this.lblGraphicWidth.BackColor = System.Drawing.SystemColors.Control;
    this.lblGraphicWidth.Cursor = System.Windows.Forms.Cursors.Default;
    this.lblGraphicWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.lblGraphicWidth.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblGraphicWidth.Location = new System.Drawing.Point(11, 22);
    this.lblGraphicWidth.Name = "lblGraphicWidth";
    this.lblGraphicWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.lblGraphicWidth.Size = new System.Drawing.Size(83, 17);
    this.lblGraphicWidth.TabIndex = 0;
    this.lblGraphicWidth.Text = "Width (pixels)";
    this.lblGraphicWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //cmdOK
    //
    this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
    this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdOK.Location = new System.Drawing.Point(256, 304);
    this.cmdOK.Name = "cmdOK";
    this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdOK.Size = new System.Drawing.Size(81, 25);
    this.cmdOK.TabIndex = 4;
    this.cmdOK.Text = "&OK";
    this.cmdOK.UseVisualStyleBackColor = true;
    this.cmdOK.Click += new System.EventHandler(cmdOK_Click);
    //
    //cmdCancel
    //
    this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
    this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdCancel.Location = new System.Drawing.Point(344, 304);
    this.cmdCancel.Name = "cmdCancel";
    this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdCancel.Size = new System.Drawing.Size(81, 25);
    this.cmdCancel.TabIndex = 5;
    this.cmdCancel.Text = "&Cancel";
    this.cmdCancel.UseVisualStyleBackColor = true;
    this.cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
    //
    //fraCheckbox
    //
    this.fraCheckbox.Controls.Add(this.cmdEditGraphicalCheckbox);
    this.fraCheckbox.Controls.Add(this.cmdGraphicalCheckboxGraphic);
    this.fraCheckbox.Controls.Add(this.cmdGraphicalCheckboxCheckedGraphic);
    this.fraCheckbox.Controls.Add(this.cmdEditGraphicalCheckboxChecked);
    this.fraCheckbox.Controls.Add(this.txtGraphicalCheckbox);
    this.fraCheckbox.Controls.Add(this.txtGraphicalCheckboxChecked);
    this.fraCheckbox.Controls.Add(this.Label2);
    this.fraCheckbox.Controls.Add(this.lblGraphicalCheckboxChecked);
    this.fraCheckbox.Location = new System.Drawing.Point(8, 136);
    this.fraCheckbox.Name = "fraCheckbox";
    this.fraCheckbox.Size = new System.Drawing.Size(417, 89);
    this.fraCheckbox.TabIndex = 2;
    this.fraCheckbox.TabStop = false;
    this.fraCheckbox.Text = "Checkbox";
    //
    //cmdEditGraphicalCheckbox
    //
    this.cmdEditGraphicalCheckbox.BackColor = System.Drawing.SystemColors.Control;
    this.cmdEditGraphicalCheckbox.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdEditGraphicalCheckbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdEditGraphicalCheckbox.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdEditGraphicalCheckbox.Image = Resources.tool_pencil_16;
    this.cmdEditGraphicalCheckbox.Location = new System.Drawing.Point(384, 48);
    this.cmdEditGraphicalCheckbox.Name = "cmdEditGraphicalCheckbox";
    this.cmdEditGraphicalCheckbox.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdEditGraphicalCheckbox.Size = new System.Drawing.Size(25, 25);
    this.cmdEditGraphicalCheckbox.TabIndex = 7;
    this.cmdEditGraphicalCheckbox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdEditGraphicalCheckbox.UseVisualStyleBackColor = true;
    this.cmdEditGraphicalCheckbox.Click += new System.EventHandler(cmdEditGraphicalCheckbox_Click);
    //
    //cmdGraphicalCheckboxGraphic
    //
    this.cmdGraphicalCheckboxGraphic.BackColor = System.Drawing.SystemColors.Control;
    this.cmdGraphicalCheckboxGraphic.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdGraphicalCheckboxGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdGraphicalCheckboxGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdGraphicalCheckboxGraphic.Image = Resources.search_16;
    this.cmdGraphicalCheckboxGraphic.Location = new System.Drawing.Point(352, 48);
    this.cmdGraphicalCheckboxGraphic.Name = "cmdGraphicalCheckboxGraphic";
    this.cmdGraphicalCheckboxGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdGraphicalCheckboxGraphic.Size = new System.Drawing.Size(25, 25);
    this.cmdGraphicalCheckboxGraphic.TabIndex = 6;
    this.cmdGraphicalCheckboxGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdGraphicalCheckboxGraphic.UseVisualStyleBackColor = true;
    this.cmdGraphicalCheckboxGraphic.Click += new System.EventHandler(cmdGraphicalCheckboxGraphic_Click);
    //
    //cmdGraphicalCheckboxCheckedGraphic
    //
    this.cmdGraphicalCheckboxCheckedGraphic.BackColor = System.Drawing.SystemColors.Control;
    this.cmdGraphicalCheckboxCheckedGraphic.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdGraphicalCheckboxCheckedGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdGraphicalCheckboxCheckedGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdGraphicalCheckboxCheckedGraphic.Image = Resources.search_16;
    this.cmdGraphicalCheckboxCheckedGraphic.Location = new System.Drawing.Point(352, 16);
    this.cmdGraphicalCheckboxCheckedGraphic.Name = "cmdGraphicalCheckboxCheckedGraphic";
    this.cmdGraphicalCheckboxCheckedGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdGraphicalCheckboxCheckedGraphic.Size = new System.Drawing.Size(25, 25);
    this.cmdGraphicalCheckboxCheckedGraphic.TabIndex = 2;
    this.cmdGraphicalCheckboxCheckedGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdGraphicalCheckboxCheckedGraphic.UseVisualStyleBackColor = true;
    this.cmdGraphicalCheckboxCheckedGraphic.Click += new System.EventHandler(cmdGraphicalCheckboxCheckedGraphic_Click);
    //
    //cmdEditGraphicalCheckboxChecked
    //
    this.cmdEditGraphicalCheckboxChecked.BackColor = System.Drawing.SystemColors.Control;
    this.cmdEditGraphicalCheckboxChecked.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdEditGraphicalCheckboxChecked.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdEditGraphicalCheckboxChecked.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdEditGraphicalCheckboxChecked.Image = Resources.tool_pencil_16;
    this.cmdEditGraphicalCheckboxChecked.Location = new System.Drawing.Point(384, 16);
    this.cmdEditGraphicalCheckboxChecked.Name = "cmdEditGraphicalCheckboxChecked";
    this.cmdEditGraphicalCheckboxChecked.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdEditGraphicalCheckboxChecked.Size = new System.Drawing.Size(25, 25);
    this.cmdEditGraphicalCheckboxChecked.TabIndex = 3;
    this.cmdEditGraphicalCheckboxChecked.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdEditGraphicalCheckboxChecked.UseVisualStyleBackColor = true;
    this.cmdEditGraphicalCheckboxChecked.Click += new System.EventHandler(cmdEditGraphicalCheckboxChecked_Click);
    //
    //txtGraphicalCheckbox
    //
    this.txtGraphicalCheckbox.Location = new System.Drawing.Point(88, 51);
    this.txtGraphicalCheckbox.Name = "txtGraphicalCheckbox";
    this.txtGraphicalCheckbox.Size = new System.Drawing.Size(257, 20);
    this.txtGraphicalCheckbox.TabIndex = 5;
    //
    //txtGraphicalCheckboxChecked
    //
    this.txtGraphicalCheckboxChecked.Location = new System.Drawing.Point(88, 19);
    this.txtGraphicalCheckboxChecked.Name = "txtGraphicalCheckboxChecked";
    this.txtGraphicalCheckboxChecked.Size = new System.Drawing.Size(257, 20);
    this.txtGraphicalCheckboxChecked.TabIndex = 1;
    //
    //Label2
    //
    this.Label2.BackColor = System.Drawing.SystemColors.Control;
    this.Label2.Cursor = System.Windows.Forms.Cursors.Default;
    this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.Label2.ForeColor = System.Drawing.SystemColors.ControlText;
    this.Label2.Location = new System.Drawing.Point(9, 22);
    this.Label2.Name = "Label2";
    this.Label2.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.Label2.Size = new System.Drawing.Size(72, 17);
    this.Label2.TabIndex = 0;
    this.Label2.Text = "Selected";
    this.Label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //lblGraphicalCheckboxChecked
    //
    this.lblGraphicalCheckboxChecked.BackColor = System.Drawing.SystemColors.Control;
    this.lblGraphicalCheckboxChecked.Cursor = System.Windows.Forms.Cursors.Default;
    this.lblGraphicalCheckboxChecked.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.lblGraphicalCheckboxChecked.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblGraphicalCheckboxChecked.Location = new System.Drawing.Point(6, 53);
    this.lblGraphicalCheckboxChecked.Name = "lblGraphicalCheckboxChecked";
    this.lblGraphicalCheckboxChecked.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.lblGraphicalCheckboxChecked.Size = new System.Drawing.Size(75, 17);
    this.lblGraphicalCheckboxChecked.TabIndex = 4;
    this.lblGraphicalCheckboxChecked.Text = "Unselected";
    this.lblGraphicalCheckboxChecked.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //fraRadioButton
    //
    this.fraRadioButton.Controls.Add(this.cmdGraphicalRadioButtonGraphic);
    this.fraRadioButton.Controls.Add(this.cmdEditGraphicalRadioButton);
    this.fraRadioButton.Controls.Add(this.cmdEditGraphicalRadioButtonSelected);
    this.fraRadioButton.Controls.Add(this.cmdGraphicalRadioButtonSelectedGraphic);
    this.fraRadioButton.Controls.Add(this.txtGraphicalRadioButton);
    this.fraRadioButton.Controls.Add(this.txtGraphicalRadioButtonSelected);
    this.fraRadioButton.Controls.Add(this.Label1);
    this.fraRadioButton.Controls.Add(this.lblGraphicalRadioButtonSelected);
    this.fraRadioButton.Location = new System.Drawing.Point(8, 32);
    this.fraRadioButton.Name = "fraRadioButton";
    this.fraRadioButton.Size = new System.Drawing.Size(417, 89);
    this.fraRadioButton.TabIndex = 1;
    this.fraRadioButton.TabStop = false;
    this.fraRadioButton.Text = "Radio Button";
    //
    //cmdGraphicalRadioButtonGraphic
    //
    this.cmdGraphicalRadioButtonGraphic.BackColor = System.Drawing.SystemColors.Control;
    this.cmdGraphicalRadioButtonGraphic.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdGraphicalRadioButtonGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdGraphicalRadioButtonGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdGraphicalRadioButtonGraphic.Image = Resources.search_16;
    this.cmdGraphicalRadioButtonGraphic.Location = new System.Drawing.Point(352, 48);
    this.cmdGraphicalRadioButtonGraphic.Name = "cmdGraphicalRadioButtonGraphic";
    this.cmdGraphicalRadioButtonGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdGraphicalRadioButtonGraphic.Size = new System.Drawing.Size(25, 25);
    this.cmdGraphicalRadioButtonGraphic.TabIndex = 6;
    this.cmdGraphicalRadioButtonGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdGraphicalRadioButtonGraphic.UseVisualStyleBackColor = true;
    this.cmdGraphicalRadioButtonGraphic.Click += new System.EventHandler(cmdGraphicalRadioButtonGraphic_Click);
    //
    //cmdEditGraphicalRadioButton
    //
    this.cmdEditGraphicalRadioButton.BackColor = System.Drawing.SystemColors.Control;
    this.cmdEditGraphicalRadioButton.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdEditGraphicalRadioButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdEditGraphicalRadioButton.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdEditGraphicalRadioButton.Image = Resources.tool_pencil_16;
    this.cmdEditGraphicalRadioButton.Location = new System.Drawing.Point(384, 48);
    this.cmdEditGraphicalRadioButton.Name = "cmdEditGraphicalRadioButton";
    this.cmdEditGraphicalRadioButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdEditGraphicalRadioButton.Size = new System.Drawing.Size(25, 25);
    this.cmdEditGraphicalRadioButton.TabIndex = 7;
    this.cmdEditGraphicalRadioButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdEditGraphicalRadioButton.UseVisualStyleBackColor = true;
    this.cmdEditGraphicalRadioButton.Click += new System.EventHandler(cmdEditGraphicalRadioButton_Click);
    //
    //cmdEditGraphicalRadioButtonSelected
    //
    this.cmdEditGraphicalRadioButtonSelected.BackColor = System.Drawing.SystemColors.Control;
    this.cmdEditGraphicalRadioButtonSelected.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdEditGraphicalRadioButtonSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdEditGraphicalRadioButtonSelected.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdEditGraphicalRadioButtonSelected.Image = Resources.tool_pencil_16;
    this.cmdEditGraphicalRadioButtonSelected.Location = new System.Drawing.Point(384, 16);
    this.cmdEditGraphicalRadioButtonSelected.Name = "cmdEditGraphicalRadioButtonSelected";
    this.cmdEditGraphicalRadioButtonSelected.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdEditGraphicalRadioButtonSelected.Size = new System.Drawing.Size(25, 25);
    this.cmdEditGraphicalRadioButtonSelected.TabIndex = 3;
    this.cmdEditGraphicalRadioButtonSelected.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdEditGraphicalRadioButtonSelected.UseVisualStyleBackColor = true;
    this.cmdEditGraphicalRadioButtonSelected.Click += new System.EventHandler(cmdEditGraphicalRadioButtonSelected_Click);
    //
    //cmdGraphicalRadioButtonSelectedGraphic
    //
    this.cmdGraphicalRadioButtonSelectedGraphic.BackColor = System.Drawing.SystemColors.Control;
    this.cmdGraphicalRadioButtonSelectedGraphic.Cursor = System.Windows.Forms.Cursors.Default;
    this.cmdGraphicalRadioButtonSelectedGraphic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.cmdGraphicalRadioButtonSelectedGraphic.ForeColor = System.Drawing.SystemColors.ControlText;
    this.cmdGraphicalRadioButtonSelectedGraphic.Image = Resources.search_16;
    this.cmdGraphicalRadioButtonSelectedGraphic.Location = new System.Drawing.Point(352, 16);
    this.cmdGraphicalRadioButtonSelectedGraphic.Name = "cmdGraphicalRadioButtonSelectedGraphic";
    this.cmdGraphicalRadioButtonSelectedGraphic.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.cmdGraphicalRadioButtonSelectedGraphic.Size = new System.Drawing.Size(25, 25);
    this.cmdGraphicalRadioButtonSelectedGraphic.TabIndex = 2;
    this.cmdGraphicalRadioButtonSelectedGraphic.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
    this.cmdGraphicalRadioButtonSelectedGraphic.UseVisualStyleBackColor = true;
    this.cmdGraphicalRadioButtonSelectedGraphic.Click += new System.EventHandler(cmdGraphicalRadioButtonSelectedGraphic_Click);
    //
    //txtGraphicalRadioButton
    //
    this.txtGraphicalRadioButton.Location = new System.Drawing.Point(88, 51);
    this.txtGraphicalRadioButton.Name = "txtGraphicalRadioButton";
    this.txtGraphicalRadioButton.Size = new System.Drawing.Size(257, 20);
    this.txtGraphicalRadioButton.TabIndex = 5;
    //
    //txtGraphicalRadioButtonSelected
    //
    this.txtGraphicalRadioButtonSelected.Location = new System.Drawing.Point(88, 19);
    this.txtGraphicalRadioButtonSelected.Name = "txtGraphicalRadioButtonSelected";
    this.txtGraphicalRadioButtonSelected.Size = new System.Drawing.Size(257, 20);
    this.txtGraphicalRadioButtonSelected.TabIndex = 1;
    //
    //Label1
    //
    this.Label1.BackColor = System.Drawing.SystemColors.Control;
    this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
    this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
    this.Label1.Location = new System.Drawing.Point(8, 22);
    this.Label1.Name = "Label1";
    this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.Label1.Size = new System.Drawing.Size(73, 17);
    this.Label1.TabIndex = 0;
    this.Label1.Text = "Selected";
    this.Label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //lblGraphicalRadioButtonSelected
    //
    this.lblGraphicalRadioButtonSelected.BackColor = System.Drawing.SystemColors.Control;
    this.lblGraphicalRadioButtonSelected.Cursor = System.Windows.Forms.Cursors.Default;
    this.lblGraphicalRadioButtonSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.lblGraphicalRadioButtonSelected.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblGraphicalRadioButtonSelected.Location = new System.Drawing.Point(8, 53);
    this.lblGraphicalRadioButtonSelected.Name = "lblGraphicalRadioButtonSelected";
    this.lblGraphicalRadioButtonSelected.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.lblGraphicalRadioButtonSelected.Size = new System.Drawing.Size(73, 17);
    this.lblGraphicalRadioButtonSelected.TabIndex = 4;
    this.lblGraphicalRadioButtonSelected.Text = "Unselected";
    this.lblGraphicalRadioButtonSelected.TextAlign = System.Drawing.ContentAlignment.TopRight;
    //
    //lblNote
    //
    this.lblNote.BackColor = System.Drawing.SystemColors.Control;
    this.lblNote.Cursor = System.Windows.Forms.Cursors.Default;
    this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.lblNote.ForeColor = System.Drawing.SystemColors.ControlText;
    this.lblNote.Location = new System.Drawing.Point(16, 8);
    this.lblNote.Name = "lblNote";
    this.lblNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.lblNote.Size = new System.Drawing.Size(401, 17);
    this.lblNote.TabIndex = 0;
    this.lblNote.Text = "Note: Default graphics will be used if the fields are left blank.";
    //
    //GraphicalSelectForm
    //
    this.AcceptButton = this.cmdOK;
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
    this.BackColor = System.Drawing.SystemColors.Control;
    this.ClientSize = new System.Drawing.Size(431, 337);
    this.ControlBox = false;
    this.Controls.Add(this.fraGraphicSize);
    this.Controls.Add(this.cmdOK);
    this.Controls.Add(this.cmdCancel);
    this.Controls.Add(this.fraCheckbox);
    this.Controls.Add(this.fraRadioButton);
    this.Controls.Add(this.lblNote);
    this.Cursor = System.Windows.Forms.Cursors.Default;
    this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    this.Name = "GraphicalSelectForm";
    this.RightToLeft = System.Windows.Forms.RightToLeft.No;
    this.ShowInTaskbar = false;
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    this.Text = "Graphical Select";
    this.fraGraphicSize.ResumeLayout(false);
    this.fraGraphicSize.PerformLayout();
    this.fraCheckbox.ResumeLayout(false);
    this.fraCheckbox.PerformLayout();
    this.fraRadioButton.ResumeLayout(false);
    this.fraRadioButton.PerformLayout();
    this.Load += new System.EventHandler(GraphicalSelectForm_Load);
    this.ResumeLayout(false);
  }


  /// <summary>
  /// Explicit interface members forward to Form.ShowDialog, so script hosts can open the form
  /// modally with or without an owner window.
  /// </summary>
  DialogResult IJintControlProviderForm.ShowDialog()
  {
    return ShowDialog();
  }

  DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
  {
    return ShowDialog(parent);
  }

  /// <summary>
  /// Exposes the form's control Name, which is "GraphicalSelectForm", not the script name
  /// "FormGraphicalSelect".
  /// </summary>
  string IJintControlProvider.Name
  {
    get { return Name; }
  }

  }
}
