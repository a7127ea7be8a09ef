/*
 * A modal Windows Forms dialog that edits one setting, the multiple-response export format, on an
 * ExportStandard object supplied by the caller. On load, the stored format decides which of the
 * three radio buttons starts checked. OK writes the checked button back into that same object, and
 * Cancel closes without writing anything. The caller must assign ExportStandard before showing the
 * form.
 */
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class FormattingOptionsWindow : System.Windows.Forms.Form
{
    #region Fields

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// groupBox1 and its three text-replacement check boxes are hidden and never read.
    /// </summary>
    private GroupBox fraMultipleResponseQuestions;
    private RadioButton optMultiResponseItemNumbersOneColumn;
    private RadioButton optMultiResponseCheckedUnchecked;
    private RadioButton optMultiResponseItemNumbers;
    private Label lblMultipleResponseQuestions;
    private GroupBox groupBox1;
    private CheckBox checkBox1;
    private CheckBox chkCsvLabels;
    private Button cmdCancel;
    private Button cmdOK;
    private CheckBox checkBox2;

    #endregion

    #region Constructors and Destructor

    public FormattingOptionsWindow()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Because the OK handler assigns a member through this property, ExportStandard must be a
    /// class, so the edit lands in the caller's own instance. After Cancel, that instance is
    /// untouched.
    /// </summary>
    public ExportStandard ExportStandard { get; set; }

    #endregion
    #region Event Handlers + Methods

    /// <summary>
    /// Any stored format other than the three shown, for example Undefined on load, leaves every
    /// button unchecked, so OK writes Undefined.
    /// </summary>
    private void cmdOK_Click(object sender, System.EventArgs e)
    {
        // When none of the three option buttons is checked, Undefined is stored, so a format
        // with no button of its own comes back unchanged after OK.
        ExportStandard.MultipleResponseFormat = optMultiResponseCheckedUnchecked.Checked
                                                    ? ExportMultipleResponseFormat.CHECKED_UNCHECKED
                                                    : optMultiResponseItemNumbers.Checked
                                                        ? ExportMultipleResponseFormat.ITEM_NUMBERS
                                                        : optMultiResponseItemNumbersOneColumn.Checked
                                                            ? ExportMultipleResponseFormat.ITEM_NUMBERS_ONE_COLUMN
                                                            : ExportMultipleResponseFormat.Undefined;

        // Close only; the DialogResult comes from the button's DialogResult property, which is OK
        // here and Cancel on the cancel button.
        Close();
    }

    private void cmdCancel_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// ExportStandard must be set before the form is shown, otherwise this and the OK handler both
    /// throw.
    /// </summary>
    private void FormattingOptionsWindow_Load(object sender, System.EventArgs e)
    {
        // If the stored format has no matching button, none is checked, and pressing OK then
        // stores SET_MEMBERSHIP.
        optMultiResponseCheckedUnchecked.Checked = ExportStandard.MultipleResponseFormat == ExportMultipleResponseFormat.CHECKED_UNCHECKED;
        // The three buttons share one group box, so checking one clears the others. Assigning
        // false to the two non-matching buttons leaves the earlier true in place.
        optMultiResponseItemNumbers.Checked = ExportStandard.MultipleResponseFormat == ExportMultipleResponseFormat.ITEM_NUMBERS;
        optMultiResponseItemNumbersOneColumn.Checked = ExportStandard.MultipleResponseFormat == ExportMultipleResponseFormat.ITEM_NUMBERS_ONE_COLUMN;
    }

    #endregion

    #region Designer

    private static Font CreateDefaultFont()
    {
        // A new Font is created on each call, so every control gets its own instance. The final 0
        // is the GDI character set argument.
        return new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
    }

    /// <summary>
    /// Shared look for the radio buttons and check boxes: AutoSize, system colours and the default
    /// font, so every option matches.
    /// </summary>
    private static void ApplyOptionStyle(ButtonBase control, string name, Point location, Size size, int tabIndex, string text)
    {
        // With AutoSize on, the control sizes itself to its text and font, so the Size passed in
        // is only a starting value.
        control.AutoSize = true;
        control.BackColor = SystemColors.Control;
        control.Cursor = Cursors.Default;
        control.Font = CreateDefaultFont();
        control.ForeColor = SystemColors.ControlText;
        control.Location = location;
        control.Name = name;
        control.RightToLeft = RightToLeft.No;
        control.Size = size;
        control.TabIndex = tabIndex;
        control.Text = text;
        control.UseVisualStyleBackColor = true;
    }

    /// <summary>
    /// Tab order inside the format group is 1 for Item Numbers, 2 for Checked / Unchecked and 3 for
    /// single column, which differs from top-to-bottom order. ControlBox is off, so the title bar
    /// has no close box and the buttons close the form.
    /// </summary>
    private void InitializeComponent()
    {
        this.fraMultipleResponseQuestions = new GroupBox();
        this.optMultiResponseItemNumbersOneColumn = new RadioButton();
        this.optMultiResponseCheckedUnchecked = new RadioButton();
        this.optMultiResponseItemNumbers = new RadioButton();
        this.lblMultipleResponseQuestions = new Label();
        this.groupBox1 = new GroupBox();
        this.checkBox2 = new CheckBox();
        this.checkBox1 = new CheckBox();
        this.chkCsvLabels = new CheckBox();
        this.cmdCancel = new Button();
        this.cmdOK = new Button();
        this.fraMultipleResponseQuestions.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        //
        // fraMultipleResponseQuestions
        //
        this.fraMultipleResponseQuestions.Controls.Add(this.optMultiResponseItemNumbersOneColumn);
        this.fraMultipleResponseQuestions.Controls.Add(this.optMultiResponseCheckedUnchecked);
        this.fraMultipleResponseQuestions.Controls.Add(this.optMultiResponseItemNumbers);
        this.fraMultipleResponseQuestions.Controls.Add(this.lblMultipleResponseQuestions);
        this.fraMultipleResponseQuestions.Location = new Point(9, 12);
        this.fraMultipleResponseQuestions.Name = "fraMultipleResponseQuestions";
        this.fraMultipleResponseQuestions.Size = new Size(334, 136);
        this.fraMultipleResponseQuestions.TabIndex = 47;
        this.fraMultipleResponseQuestions.TabStop = false;
        this.fraMultipleResponseQuestions.Text = "Multiple-Response Question Format";
        //
        // optMultiResponseItemNumbersOneColumn
        //
        ApplyOptionStyle(this.optMultiResponseItemNumbersOneColumn, "optMultiResponseItemNumbersOneColumn", new Point(11, 106), new Size(240, 17), 3, "Item Numbers (single column of chosen items)");
        this.optMultiResponseItemNumbersOneColumn.TabStop = true;
        //
        // optMultiResponseCheckedUnchecked
        //
        ApplyOptionStyle(this.optMultiResponseCheckedUnchecked, "optMultiResponseCheckedUnchecked", new Point(11, 44), new Size(217, 17), 2, "Checked / Unchecked (one per column)");
        this.optMultiResponseCheckedUnchecked.TabStop = true;
        //
        // optMultiResponseItemNumbers
        //
        ApplyOptionStyle(this.optMultiResponseItemNumbers, "optMultiResponseItemNumbers", new Point(11, 74), new Size(172, 17), 1, "Item Numbers (one per column)");
        this.optMultiResponseItemNumbers.TabStop = true;
        //
        // lblMultipleResponseQuestions
        //
        this.lblMultipleResponseQuestions.AutoSize = true;
        this.lblMultipleResponseQuestions.BackColor = SystemColors.Control;
        this.lblMultipleResponseQuestions.Cursor = Cursors.Default;
        this.lblMultipleResponseQuestions.Font = CreateDefaultFont();
        this.lblMultipleResponseQuestions.ForeColor = SystemColors.ControlText;
        this.lblMultipleResponseQuestions.Location = new Point(8, 20);
        this.lblMultipleResponseQuestions.Name = "lblMultipleResponseQuestions";
        this.lblMultipleResponseQuestions.RightToLeft = RightToLeft.No;
        this.lblMultipleResponseQuestions.Size = new Size(183, 13);
        this.lblMultipleResponseQuestions.TabIndex = 0;
        this.lblMultipleResponseQuestions.Text = "Export multiple-response questions as";
        //
        // groupBox1
        //
        this.groupBox1.Controls.Add(this.checkBox2);
        this.groupBox1.Controls.Add(this.checkBox1);
        this.groupBox1.Controls.Add(this.chkCsvLabels);
        this.groupBox1.Location = new Point(9, 154);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new Size(334, 107);
        this.groupBox1.TabIndex = 48;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Text Replacement";
        this.groupBox1.Visible = false;
        //
        // checkBox2
        //
        ApplyOptionStyle(this.checkBox2, "checkBox2", new Point(33, 51), new Size(186, 17), 43, "Replace spaces with underscores");
        //
        // checkBox1
        //
        ApplyOptionStyle(this.checkBox1, "checkBox1", new Point(11, 79), new Size(171, 17), 42, "Replace cell values with labels");
        //
        // chkCsvLabels
        //
        ApplyOptionStyle(this.chkCsvLabels, "chkCsvLabels", new Point(11, 28), new Size(188, 17), 41, "Replace header values with labels");
        //
        // cmdCancel
        //
        this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cmdCancel.DialogResult = DialogResult.Cancel;
        this.cmdCancel.Location = new Point(254, 272);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new Size(89, 25);
        this.cmdCancel.TabIndex = 50;
        this.cmdCancel.Text = "&Cancel";
        this.cmdCancel.UseVisualStyleBackColor = true;
        this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
        //
        // cmdOK
        //
        this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.cmdOK.DialogResult = DialogResult.OK;
        this.cmdOK.Location = new Point(159, 272);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new Size(89, 25);
        this.cmdOK.TabIndex = 49;
        this.cmdOK.Text = "&OK";
        this.cmdOK.UseVisualStyleBackColor = true;
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        //
        // FormattingOptionsWindow
        //
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = SystemColors.Control;
        this.ClientSize = new Size(355, 309);
        this.ControlBox = false;
        this.Controls.Add(this.cmdCancel);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.fraMultipleResponseQuestions);
        this.Name = "FormattingOptionsWindow";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Formatting Options";
        this.Load += new System.EventHandler(this.FormattingOptionsWindow_Load);
        this.fraMultipleResponseQuestions.ResumeLayout(false);
        this.fraMultipleResponseQuestions.PerformLayout();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);
    }

    #endregion
}
