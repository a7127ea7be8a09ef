/*
 * A modal dialog for editing the display settings of drag-and-drop ranking questions, exchanged
 * through its public string, bool and enum properties. The caller sets RankType and the
 * DragAndDrop* properties before showing the form. Load copies those values into the controls,
 * hides the controls that don't apply to the rank type and sets which controls are enabled. OK
 * runs Verify and then Save, which copies the control values back into the properties. Cancel
 * closes without copying, so the properties keep what the caller put in. One dialog service is
 * shared by every color picker and by the opacity check.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public class AdditionalDragAndDropRankingSettings : Form
	{
		/// <summary>
		/// Stored by the constructor and used only after load: each ColorPicker gets it through
		/// Initialize, and Verify passes it to VerifyBetween.
		/// </summary>
		readonly Wpf.Lighthouse.DialogService.Abstractions.IDialogService _dialogService;
		private IContainer components;
		private NumericTextBox ctlUnrankedOpacity;
		private Label lblUnrankedOpacity;
		private NumericTextBox ctlItemBorderWidth;
		private Label lblItemBorderWidth;
		private ColorPicker ctlItemBorderColor;
		private ColorPicker ctlItemBackgroundColor;
		private ColorPicker ctlRankNumberTextColor;
		private NumericTextBox ctlRankNumberBorderWidth;
		private Label lblRankNumberBorderWidth;
		private ColorPicker ctlRankNumberBorderColor;
		private ColorPicker ctlRankNumberBackgroundColor;
		private ComboBox cboResponseOptionJustification;
		private Label lblAlign;
		private NumericTextBox ctlResponseOptionPadding;
		private Label label4;
		private NumericTextBox ctlResponseOptionWidth;
		private Label lblResponseOptionWidth;
		private NumericTextBox ctlResponseOptionHeight;
		private Label label2;
		private Button cmdOK;
		private Button cmdCancel;
		private CheckBox chkDisplayRankNumber;
		private CheckBox chkItemBackgroundBorder;
		private CheckBox chkRightContainerBackgroundBorder;
		private NumericTextBox ctlRightContainerBorderWidth;
		private Label lblRightContainerBorderWidth;
		private ColorPicker ctlRightContainerBorderColor;
		private ColorPicker ctlRightContainerBackgroundColor;
		private CheckBox chkLeftContainerBackgroundBorder;
		private NumericTextBox ctlLeftContainerBorderWidth;
		private Label lblLeftContainerBorderWidth;
		private ColorPicker ctlLeftContainerBorderColor;
		private ColorPicker ctlLeftContainerBackgroundColor;
		private NumericTextBox ctlContainerWidth;
		private Label lblContainerWidth;
		/// <summary>
		/// Holds the left and right container controls. Load hides it, and takes its height off the
		/// form, for every rank type except the container type.
		/// </summary>
		private BRASATEC.Desktop.WinForms.Core.MultiPanel panelContainer;
		private BRASATEC.Desktop.WinForms.Core.MultiPanelPage multiPanelPage1;
        /// <summary>
        /// Load and Save both branch on this, so it must be set before the form is shown. The
        /// container type uses the container width and panel; every other type uses the item width
        /// and unranked opacity.
        /// </summary>
        public ERankingType.Enum RankType { private get; set; }
        /// <summary>
        /// Sizes and colors are kept as strings and passed straight to and from control Text or
        /// Color with no parsing here. Verify checks only the opacity value.
        /// </summary>
        public string DragAndDropResponseOptionHeight { get; set; }
		public string DragAndDropResponseOptionWidth { get; set; }
		public EAlign.Enum DragAndDropResponseOptionJustification { get; set; }
		public string DragAndDropResponseOptionPadding { get; set; }
		public string DragAndDropUnrankedOpacity { get; set; }
		public string DragAndDropRankNumberBackgroundColor { get; set; }
		public string DragAndDropRankNumberBorderWidth { get; set; }
		public string DragAndDropRankNumberBorderColor { get; set; }
		public string DragAndDropRankNumberTextColor { get; set; }
		public string DragAndDropItemBackgroundColor { get; set; }
		public string DragAndDropItemBorderColor { get; set; }
		public string DragAndDropItemBorderWidth { get; set; }
		public bool DragAndDropDisplayRankNumber { get; set; }
		public bool DragAndDropDisplayItemBackgroundBorder { get; set; }
		public bool DragAndDropDisplayLeftContainerBackgroundBorder { get; set; }
		public string DragAndDropLeftContainerBackgroundColor { get; set; }
		public string DragAndDropLeftContainerBorderColor { get; set; }
		public string DragAndDropLeftContainerBorderWidth { get; set; }
		public bool DragAndDropDisplayRightContainerBackgroundBorder { get; set; }
		public string DragAndDropRightContainerBackgroundColor { get; set; }
		public string DragAndDropRightContainerBorderColor { get; set; }
		public string DragAndDropRightContainerBorderWidth { get; set; }
		public string DragAndDropContainerWidth { get; set; }

        /// <summary>
        /// InitializeComponent builds the controls, but the color pickers get the dialog service
        /// only later, in the Load handler.
        /// </summary>
        public AdditionalDragAndDropRankingSettings(IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }

		private void AdditionalDragAndDropRankingSettings_Load(object sender, EventArgs e)
		{
			ctlRightContainerBorderColor.Initialize(_dialogService);
			ctlLeftContainerBackgroundColor.Initialize(_dialogService);
			ctlLeftContainerBorderColor.Initialize(_dialogService);
			ctlRightContainerBackgroundColor.Initialize(_dialogService);
			ctlRankNumberTextColor.Initialize(_dialogService);
			ctlItemBorderColor.Initialize(_dialogService);
			ctlItemBackgroundColor.Initialize(_dialogService);
			ctlRankNumberBorderColor.Initialize(_dialogService);
			ctlRankNumberBackgroundColor.Initialize(_dialogService);


			ctlResponseOptionHeight.Text = DragAndDropResponseOptionHeight;
            ctlResponseOptionPadding.Text = DragAndDropResponseOptionPadding;

            // Items are added on each load. SelectedIndex comes from EnumToLcrOption, and Save
            // turns it back with LcrOptionToEnum, so the two mappings must stay inverse to each
            // other.
            cboResponseOptionJustification.Items.AddRange(EAlign.GetLcrOptions());
            cboResponseOptionJustification.SelectedIndex = EAlign.EnumToLcrOption(DragAndDropResponseOptionJustification);
            // Width and opacity fields are exclusive by type. ctlContainerWidth and
            // ctlResponseOptionWidth sit at the same spot, so only one of the pair may stay
            // visible.
            if (RankType == ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
                ctlContainerWidth.Text = DragAndDropContainerWidth;

                // container widths are dynamic, so you can't set coords.
                // Hide item width and unranked opacity
                lblResponseOptionWidth.Visible = false;
                ctlResponseOptionWidth.Visible = false;
                lblUnrankedOpacity.Visible = false;
                ctlUnrankedOpacity.Visible = false;
            }
            else
            {
                ctlResponseOptionWidth.Text = DragAndDropResponseOptionWidth;

                // Format is not container
                lblContainerWidth.Visible = false;
                ctlContainerWidth.Visible = false;

                ctlUnrankedOpacity.Text = DragAndDropUnrankedOpacity;
            }

            chkDisplayRankNumber.Checked = DragAndDropDisplayRankNumber;
            // Setting Checked raises CheckedChanged only when the value changes. With a stored
            // false, which is the designer default, the handler would never run, so it is called
            // directly to make the enabled state match the box.
            chkDisplayRankNumber_CheckedChanged(null, null);

            ctlRankNumberTextColor.Color = DragAndDropRankNumberTextColor;
            ctlRankNumberBackgroundColor.Color = DragAndDropRankNumberBackgroundColor;
            ctlRankNumberBorderColor.Color = DragAndDropRankNumberBorderColor;
            ctlRankNumberBorderWidth.Text = DragAndDropRankNumberBorderWidth;

            chkItemBackgroundBorder.Checked = DragAndDropDisplayItemBackgroundBorder;
            chkItemBackgroundBorder_CheckedChanged(null, null);

            ctlItemBackgroundColor.Color = DragAndDropItemBackgroundColor;
            ctlItemBorderColor.Color = DragAndDropItemBorderColor;
            ctlItemBorderWidth.Text = DragAndDropItemBorderWidth;

            // For other types the left and right container properties are never read, and Save
            // never writes them, so they pass through unchanged.
            if (RankType == ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
                chkLeftContainerBackgroundBorder.Checked = DragAndDropDisplayLeftContainerBackgroundBorder;
                chkLeftContainerBackgroundBorder_CheckedChanged(null, null);

                ctlLeftContainerBackgroundColor.Color = DragAndDropLeftContainerBackgroundColor;
                ctlLeftContainerBorderColor.Color = DragAndDropLeftContainerBorderColor;
                ctlLeftContainerBorderWidth.Text = DragAndDropLeftContainerBorderWidth;

                chkRightContainerBackgroundBorder.Checked = DragAndDropDisplayRightContainerBackgroundBorder;
                chkRightContainerBackgroundBorder_CheckedChanged(null, null);

                ctlRightContainerBackgroundColor.Color = DragAndDropRightContainerBackgroundColor;
                ctlRightContainerBorderColor.Color = DragAndDropRightContainerBorderColor;
                ctlRightContainerBorderWidth.Text = DragAndDropRightContainerBorderWidth;
            }
            else
            {
                // Hide Container Settings if not drag and drop container
                panelContainer.Visible = false;
                // The panel is 173 high, so the client height drops from 572 to 399. OK and Cancel
                // are anchored to the bottom and move up with the edge.
                this.Height -= panelContainer.Height;
            }
        }

		/// <summary>
		/// An invalid value keeps the dialog open with nothing saved. DialogResult is set to OK
		/// only after Save has filled the properties.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (!Verify()) {return;}
			Save();
			this.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// No Save here, so the caller's values stay as they were. DialogResult is never set to OK
		/// on this path.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Only the fields that apply to RankType are written, matching what Load filled. A hidden
		/// control's value never replaces the incoming property.
		/// </summary>
		private void Save()
		{
			DragAndDropResponseOptionHeight = ctlResponseOptionHeight.Text;
            DragAndDropResponseOptionPadding = ctlResponseOptionPadding.Text;
            DragAndDropResponseOptionJustification = EAlign.LcrOptionToEnum(cboResponseOptionJustification.SelectedIndex);

            if (RankType == ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
                DragAndDropContainerWidth = ctlContainerWidth.Text;
            }
            else
            {
                DragAndDropResponseOptionWidth = ctlResponseOptionWidth.Text;
                DragAndDropUnrankedOpacity = ctlUnrankedOpacity.Text;
            }

			DragAndDropRankNumberTextColor = ctlRankNumberTextColor.Color;
			DragAndDropRankNumberBackgroundColor = ctlRankNumberBackgroundColor.Color;
			DragAndDropRankNumberBorderColor = ctlRankNumberBorderColor.Color;
			DragAndDropRankNumberBorderWidth = ctlRankNumberBorderWidth.Text;

			DragAndDropItemBackgroundColor = ctlItemBackgroundColor.Color;
			DragAndDropItemBorderColor = ctlItemBorderColor.Color;
			DragAndDropItemBorderWidth = ctlItemBorderWidth.Text;

			DragAndDropDisplayRankNumber = chkDisplayRankNumber.Checked;
			DragAndDropDisplayItemBackgroundBorder = chkItemBackgroundBorder.Checked;
			if (RankType == ERankingType.Enum.DRAG_AND_DROP_CONTAINER)
            {
                DragAndDropDisplayLeftContainerBackgroundBorder = chkLeftContainerBackgroundBorder.Checked;
				DragAndDropLeftContainerBackgroundColor = ctlLeftContainerBackgroundColor.Color;
				DragAndDropLeftContainerBorderColor = ctlLeftContainerBorderColor.Color;
				DragAndDropLeftContainerBorderWidth = ctlLeftContainerBorderWidth.Text;

				DragAndDropDisplayRightContainerBackgroundBorder = chkRightContainerBackgroundBorder.Checked;
				DragAndDropRightContainerBackgroundColor = ctlRightContainerBackgroundColor.Color;
				DragAndDropRightContainerBorderColor = ctlRightContainerBorderColor.Color;
				DragAndDropRightContainerBorderWidth = ctlRightContainerBorderWidth.Text;
            }
		}

		/// <summary>
		/// Only unranked opacity is checked, and only when it is visible and not empty. It is
		/// hidden for the container type, so that type always passes. For other types an entry such
		/// as 150 is tested against 0–100 using the label's text. If VerifyBetween returns false,
		/// focus goes back to the box and OK stops.
		/// </summary>
		private bool Verify()
		{
			if (ctlUnrankedOpacity.Visible && ctlUnrankedOpacity.Text != "")
			{
				if (!ctlUnrankedOpacity.VerifyBetween(_dialogService, lblUnrankedOpacity.Text, 0, 100))
				{
					ctlUnrankedOpacity.Focus();
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Turns the rank number color pickers and the border size label and box on or off together
		/// with the checkbox. Load calls it with null arguments, which it doesn't read.
		/// </summary>
		private void chkDisplayRankNumber_CheckedChanged(object sender, EventArgs e)
		{
			var b = false;
			if (chkDisplayRankNumber.Checked)
			{
				b = true;
			}

			ctlRankNumberTextColor.Enabled = b;
			ctlRankNumberBackgroundColor.Enabled = b;
			ctlRankNumberBorderColor.Enabled = b;
			lblRankNumberBorderWidth.Enabled = b;
			ctlRankNumberBorderWidth.Enabled = b;
		}

		/// <summary>
		/// Same pattern for the item background color, border color and border size controls.
		/// </summary>
		private void chkItemBackgroundBorder_CheckedChanged(object sender, EventArgs e)
		{
			var b = false;
			if (chkItemBackgroundBorder.Checked)
			{
				b = true;
			}

			ctlItemBackgroundColor.Enabled = b;
			ctlItemBorderColor.Enabled = b;
			lblItemBorderWidth.Enabled = b;
			ctlItemBorderWidth.Enabled = b;
		}

		/// <summary>
		/// Same pattern for the left container group inside panelContainer.
		/// </summary>
		private void chkLeftContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
		{
			var b = false;
			if (chkLeftContainerBackgroundBorder.Checked)
			{
				b = true;
			}

			ctlLeftContainerBackgroundColor.Enabled = b;
			ctlLeftContainerBorderColor.Enabled = b;
			lblLeftContainerBorderWidth.Enabled = b;
			ctlLeftContainerBorderWidth.Enabled = b;
		}

		/// <summary>
		/// Same pattern for the right container group. Load calls it only for the container rank
		/// type.
		/// </summary>
		private void chkRightContainerBackgroundBorder_CheckedChanged(object sender, EventArgs e)
		{
			var b = false;
			if (chkRightContainerBackgroundBorder.Checked)
			{
				b = true;
			}

			ctlRightContainerBackgroundColor.Enabled = b;
			ctlRightContainerBorderColor.Enabled = b;
			lblRightContainerBorderWidth.Enabled = b;
			ctlRightContainerBorderWidth.Enabled = b;
		}

		/// <summary>
		/// Disposes the components container when it exists; the controls are released by the base
		/// Form dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed layout: a 784×572 fixed dialog centered on its parent, with no control
		/// box, so OK and Cancel are the ways to close it. lblContainerWidth and
		/// lblResponseOptionWidth share a row, as do their number boxes. Load keeps only one pair
		/// visible. The designer default of false for each checkbox is why Load calls the handlers
		/// directly.
		/// </summary>
		private void InitializeComponent()
		{
            lblUnrankedOpacity = new Label();
            lblItemBorderWidth = new Label();
            lblRankNumberBorderWidth = new Label();
            cboResponseOptionJustification = new ComboBox();
            lblAlign = new Label();
            label4 = new Label();
            lblResponseOptionWidth = new Label();
            label2 = new Label();
            cmdOK = new Button();
            cmdCancel = new Button();
            chkDisplayRankNumber = new CheckBox();
            chkItemBackgroundBorder = new CheckBox();
            panelContainer = new BRASATEC.Desktop.WinForms.Core.MultiPanel();
            multiPanelPage1 = new BRASATEC.Desktop.WinForms.Core.MultiPanelPage();
            lblLeftContainerBorderWidth = new Label();
            ctlContainerWidth = new NumericTextBox();
            ctlRightContainerBorderColor = new ColorPicker();
            lblContainerWidth = new Label();
            ctlLeftContainerBackgroundColor = new ColorPicker();
            chkRightContainerBackgroundBorder = new CheckBox();
            ctlLeftContainerBorderColor = new ColorPicker();
            ctlRightContainerBorderWidth = new NumericTextBox();
            ctlLeftContainerBorderWidth = new NumericTextBox();
            lblRightContainerBorderWidth = new Label();
            chkLeftContainerBackgroundBorder = new CheckBox();
            ctlRightContainerBackgroundColor = new ColorPicker();
            ctlItemBorderWidth = new NumericTextBox();
            ctlRankNumberTextColor = new ColorPicker();
            ctlItemBorderColor = new ColorPicker();
            ctlItemBackgroundColor = new ColorPicker();
            ctlRankNumberBorderWidth = new NumericTextBox();
            ctlRankNumberBorderColor = new ColorPicker();
            ctlUnrankedOpacity = new NumericTextBox();
            ctlRankNumberBackgroundColor = new ColorPicker();
            ctlResponseOptionPadding = new NumericTextBox();
            ctlResponseOptionWidth = new NumericTextBox();
            ctlResponseOptionHeight = new NumericTextBox();
            panelContainer.SuspendLayout();
            multiPanelPage1.SuspendLayout();
            SuspendLayout();
            lblUnrankedOpacity.BackColor = System.Drawing.SystemColors.Control;
            lblUnrankedOpacity.Cursor = Cursors.Default;
            lblUnrankedOpacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblUnrankedOpacity.ForeColor = System.Drawing.SystemColors.ControlText;
            lblUnrankedOpacity.Location = new System.Drawing.Point(3, 127);
            lblUnrankedOpacity.Name = "lblUnrankedOpacity";
            lblUnrankedOpacity.RightToLeft = RightToLeft.No;
            lblUnrankedOpacity.Size = new System.Drawing.Size(214, 17);
            lblUnrankedOpacity.TabIndex = 10;
            lblUnrankedOpacity.Text = "Unranked Opacity (percent)";
            lblUnrankedOpacity.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblItemBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            lblItemBorderWidth.Cursor = Cursors.Default;
            lblItemBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblItemBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblItemBorderWidth.Location = new System.Drawing.Point(422, 272);
            lblItemBorderWidth.Name = "lblItemBorderWidth";
            lblItemBorderWidth.RightToLeft = RightToLeft.No;
            lblItemBorderWidth.Size = new System.Drawing.Size(139, 17);
            lblItemBorderWidth.TabIndex = 21;
            lblItemBorderWidth.Text = "Border Size (pixels)";
            lblItemBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblRankNumberBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            lblRankNumberBorderWidth.Cursor = Cursors.Default;
            lblRankNumberBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblRankNumberBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblRankNumberBorderWidth.Location = new System.Drawing.Point(77, 304);
            lblRankNumberBorderWidth.Name = "lblRankNumberBorderWidth";
            lblRankNumberBorderWidth.RightToLeft = RightToLeft.No;
            lblRankNumberBorderWidth.Size = new System.Drawing.Size(142, 17);
            lblRankNumberBorderWidth.TabIndex = 16;
            lblRankNumberBorderWidth.Text = "Border Size (pixels)";
            lblRankNumberBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            cboResponseOptionJustification.BackColor = System.Drawing.SystemColors.Window;
            cboResponseOptionJustification.Cursor = Cursors.Default;
            cboResponseOptionJustification.DropDownStyle = ComboBoxStyle.DropDownList;
            cboResponseOptionJustification.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboResponseOptionJustification.ForeColor = System.Drawing.SystemColors.WindowText;
            cboResponseOptionJustification.Location = new System.Drawing.Point(224, 99);
            cboResponseOptionJustification.Name = "cboResponseOptionJustification";
            cboResponseOptionJustification.RightToLeft = RightToLeft.No;
            cboResponseOptionJustification.Size = new System.Drawing.Size(81, 21);
            cboResponseOptionJustification.TabIndex = 9;
            lblAlign.BackColor = System.Drawing.SystemColors.Control;
            lblAlign.Cursor = Cursors.Default;
            lblAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblAlign.ForeColor = System.Drawing.SystemColors.ControlText;
            lblAlign.Location = new System.Drawing.Point(3, 102);
            lblAlign.Name = "lblAlign";
            lblAlign.RightToLeft = RightToLeft.No;
            lblAlign.Size = new System.Drawing.Size(214, 17);
            lblAlign.TabIndex = 8;
            lblAlign.Text = "Response Option Justify";
            lblAlign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            label4.BackColor = System.Drawing.SystemColors.Control;
            label4.Cursor = Cursors.Default;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label4.ForeColor = System.Drawing.SystemColors.ControlText;
            label4.Location = new System.Drawing.Point(3, 74);
            label4.Name = "label4";
            label4.RightToLeft = RightToLeft.No;
            label4.Size = new System.Drawing.Size(214, 17);
            label4.TabIndex = 6;
            label4.Text = "Response Option Padding (pixels)";
            label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblResponseOptionWidth.BackColor = System.Drawing.SystemColors.Control;
            lblResponseOptionWidth.Cursor = Cursors.Default;
            lblResponseOptionWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblResponseOptionWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblResponseOptionWidth.Location = new System.Drawing.Point(3, 47);
            lblResponseOptionWidth.Name = "lblResponseOptionWidth";
            lblResponseOptionWidth.RightToLeft = RightToLeft.No;
            lblResponseOptionWidth.Size = new System.Drawing.Size(214, 17);
            lblResponseOptionWidth.TabIndex = 2;
            lblResponseOptionWidth.Text = "Response Option Width (pixels)";
            lblResponseOptionWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            label2.BackColor = System.Drawing.SystemColors.Control;
            label2.Cursor = Cursors.Default;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.ForeColor = System.Drawing.SystemColors.ControlText;
            label2.Location = new System.Drawing.Point(3, 21);
            label2.Name = "label2";
            label2.RightToLeft = RightToLeft.No;
            label2.Size = new System.Drawing.Size(214, 17);
            label2.TabIndex = 0;
            label2.Text = "Response Option Height (pixels)";
            label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            cmdOK.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            cmdOK.BackColor = System.Drawing.SystemColors.Control;
            cmdOK.Cursor = Cursors.Default;
            cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdOK.Location = new System.Drawing.Point(587, 535);
            cmdOK.Name = "cmdOK";
            cmdOK.RightToLeft = RightToLeft.No;
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 24;
            cmdOK.Text = "&OK";
            cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            cmdCancel.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            cmdCancel.Location = new System.Drawing.Point(683, 535);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 25;
            cmdCancel.Text = "&Cancel";
            cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            chkDisplayRankNumber.AutoSize = true;
            chkDisplayRankNumber.Location = new System.Drawing.Point(148, 179);
            chkDisplayRankNumber.Name = "chkDisplayRankNumber";
            chkDisplayRankNumber.Size = new System.Drawing.Size(129, 17);
            chkDisplayRankNumber.TabIndex = 12;
            chkDisplayRankNumber.Text = "Display Rank Number";
            chkDisplayRankNumber.UseVisualStyleBackColor = true;
            chkDisplayRankNumber.CheckedChanged += chkDisplayRankNumber_CheckedChanged;
            chkItemBackgroundBorder.AutoSize = true;
            chkItemBackgroundBorder.Location = new System.Drawing.Point(444, 179);
            chkItemBackgroundBorder.Name = "chkItemBackgroundBorder";
            chkItemBackgroundBorder.Size = new System.Drawing.Size(199, 17);
            chkItemBackgroundBorder.TabIndex = 18;
            chkItemBackgroundBorder.Text = "Display Item Background and Border";
            chkItemBackgroundBorder.UseVisualStyleBackColor = true;
            chkItemBackgroundBorder.CheckedChanged += chkItemBackgroundBorder_CheckedChanged;
            panelContainer.Controls.Add(multiPanelPage1);
            panelContainer.Location = new System.Drawing.Point(6, 356);
            panelContainer.Name = "panelContainer";
            panelContainer.SelectedPage = multiPanelPage1;
            panelContainer.Size = new System.Drawing.Size(777, 173);
            panelContainer.TabIndex = 23;
            multiPanelPage1.Controls.Add(lblLeftContainerBorderWidth);
            multiPanelPage1.Controls.Add(ctlRightContainerBorderColor);
            multiPanelPage1.Controls.Add(ctlLeftContainerBackgroundColor);
            multiPanelPage1.Controls.Add(chkRightContainerBackgroundBorder);
            multiPanelPage1.Controls.Add(ctlLeftContainerBorderColor);
            multiPanelPage1.Controls.Add(ctlRightContainerBorderWidth);
            multiPanelPage1.Controls.Add(ctlLeftContainerBorderWidth);
            multiPanelPage1.Controls.Add(lblRightContainerBorderWidth);
            multiPanelPage1.Controls.Add(chkLeftContainerBackgroundBorder);
            multiPanelPage1.Controls.Add(ctlRightContainerBackgroundColor);
            multiPanelPage1.Dock = DockStyle.Fill;
            multiPanelPage1.Location = new System.Drawing.Point(0, 0);
            multiPanelPage1.Name = "multiPanelPage1";
            multiPanelPage1.Size = new System.Drawing.Size(777, 173);
            multiPanelPage1.TabIndex = 0;
            multiPanelPage1.Text = "multiPanelPage1";
            lblLeftContainerBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            lblLeftContainerBorderWidth.Cursor = Cursors.Default;
            lblLeftContainerBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblLeftContainerBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblLeftContainerBorderWidth.Location = new System.Drawing.Point(48, 101);
            lblLeftContainerBorderWidth.Name = "lblLeftContainerBorderWidth";
            lblLeftContainerBorderWidth.RightToLeft = RightToLeft.No;
            lblLeftContainerBorderWidth.Size = new System.Drawing.Size(165, 17);
            lblLeftContainerBorderWidth.TabIndex = 3;
            lblLeftContainerBorderWidth.Text = "Border Size (pixels)";
            lblLeftContainerBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            ctlContainerWidth.Location = new System.Drawing.Point(224, 46);
            ctlContainerWidth.MaxLength = 4;
            ctlContainerWidth.Name = "ctlContainerWidth";
            ctlContainerWidth.Size = new System.Drawing.Size(41, 20);
            ctlContainerWidth.TabIndex = 5;
            ctlContainerWidth.Text = "0";
            ctlRightContainerBorderColor.AutoSize = true;
            ctlRightContainerBorderColor.Caption = "Border Color";
            ctlRightContainerBorderColor.Color = "";
            ctlRightContainerBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRightContainerBorderColor.Location = new System.Drawing.Point(420, 67);
            ctlRightContainerBorderColor.Name = "ctlRightContainerBorderColor";
            ctlRightContainerBorderColor.Size = new System.Drawing.Size(197, 29);
            ctlRightContainerBorderColor.TabIndex = 7;
            lblContainerWidth.BackColor = System.Drawing.SystemColors.Control;
            lblContainerWidth.Cursor = Cursors.Default;
            lblContainerWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblContainerWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblContainerWidth.Location = new System.Drawing.Point(60, 47);
            lblContainerWidth.Name = "lblContainerWidth";
            lblContainerWidth.RightToLeft = RightToLeft.No;
            lblContainerWidth.Size = new System.Drawing.Size(157, 17);
            lblContainerWidth.TabIndex = 3;
            lblContainerWidth.Text = "Container Width (pixels)";
            lblContainerWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            ctlLeftContainerBackgroundColor.AutoSize = true;
            ctlLeftContainerBackgroundColor.Caption = "Background Color";
            ctlLeftContainerBackgroundColor.Color = "";
            ctlLeftContainerBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlLeftContainerBackgroundColor.Location = new System.Drawing.Point(45, 35);
            ctlLeftContainerBackgroundColor.Name = "ctlLeftContainerBackgroundColor";
            ctlLeftContainerBackgroundColor.Size = new System.Drawing.Size(230, 29);
            ctlLeftContainerBackgroundColor.TabIndex = 1;
            chkRightContainerBackgroundBorder.AutoSize = true;
            chkRightContainerBackgroundBorder.Location = new System.Drawing.Point(418, 12);
            chkRightContainerBackgroundBorder.Name = "chkRightContainerBackgroundBorder";
            chkRightContainerBackgroundBorder.Size = new System.Drawing.Size(252, 17);
            chkRightContainerBackgroundBorder.TabIndex = 5;
            chkRightContainerBackgroundBorder.Text = "Display Right Container Background and Border";
            chkRightContainerBackgroundBorder.UseVisualStyleBackColor = true;
            chkRightContainerBackgroundBorder.CheckedChanged += chkRightContainerBackgroundBorder_CheckedChanged;
            ctlLeftContainerBorderColor.AutoSize = true;
            ctlLeftContainerBorderColor.Caption = "Border Color";
            ctlLeftContainerBorderColor.Color = "";
            ctlLeftContainerBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlLeftContainerBorderColor.Location = new System.Drawing.Point(78, 67);
            ctlLeftContainerBorderColor.Name = "ctlLeftContainerBorderColor";
            ctlLeftContainerBorderColor.Size = new System.Drawing.Size(197, 29);
            ctlLeftContainerBorderColor.TabIndex = 2;
            ctlRightContainerBorderWidth.Location = new System.Drawing.Point(561, 102);
            ctlRightContainerBorderWidth.MaxLength = 4;
            ctlRightContainerBorderWidth.Name = "ctlRightContainerBorderWidth";
            ctlRightContainerBorderWidth.Size = new System.Drawing.Size(41, 20);
            ctlRightContainerBorderWidth.TabIndex = 9;
            ctlRightContainerBorderWidth.Text = "0";
            ctlLeftContainerBorderWidth.Location = new System.Drawing.Point(219, 102);
            ctlLeftContainerBorderWidth.MaxLength = 4;
            ctlLeftContainerBorderWidth.Name = "ctlLeftContainerBorderWidth";
            ctlLeftContainerBorderWidth.Size = new System.Drawing.Size(41, 20);
            ctlLeftContainerBorderWidth.TabIndex = 4;
            ctlLeftContainerBorderWidth.Text = "0";
            lblRightContainerBorderWidth.BackColor = System.Drawing.SystemColors.Control;
            lblRightContainerBorderWidth.Cursor = Cursors.Default;
            lblRightContainerBorderWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblRightContainerBorderWidth.ForeColor = System.Drawing.SystemColors.ControlText;
            lblRightContainerBorderWidth.Location = new System.Drawing.Point(390, 105);
            lblRightContainerBorderWidth.Name = "lblRightContainerBorderWidth";
            lblRightContainerBorderWidth.RightToLeft = RightToLeft.No;
            lblRightContainerBorderWidth.Size = new System.Drawing.Size(165, 17);
            lblRightContainerBorderWidth.TabIndex = 8;
            lblRightContainerBorderWidth.Text = "Border Size (pixels)";
            lblRightContainerBorderWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            chkLeftContainerBackgroundBorder.AutoSize = true;
            chkLeftContainerBackgroundBorder.Location = new System.Drawing.Point(77, 12);
            chkLeftContainerBackgroundBorder.Name = "chkLeftContainerBackgroundBorder";
            chkLeftContainerBackgroundBorder.Size = new System.Drawing.Size(245, 17);
            chkLeftContainerBackgroundBorder.TabIndex = 0;
            chkLeftContainerBackgroundBorder.Text = "Display Left Container Background and Border";
            chkLeftContainerBackgroundBorder.UseVisualStyleBackColor = true;
            chkLeftContainerBackgroundBorder.CheckedChanged += chkLeftContainerBackgroundBorder_CheckedChanged;
            ctlRightContainerBackgroundColor.AutoSize = true;
            ctlRightContainerBackgroundColor.Caption = "Background Color";
            ctlRightContainerBackgroundColor.Color = "";
            ctlRightContainerBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRightContainerBackgroundColor.Location = new System.Drawing.Point(387, 35);
            ctlRightContainerBackgroundColor.Name = "ctlRightContainerBackgroundColor";
            ctlRightContainerBackgroundColor.Size = new System.Drawing.Size(230, 29);
            ctlRightContainerBackgroundColor.TabIndex = 6;
            ctlItemBorderWidth.Location = new System.Drawing.Point(567, 269);
            ctlItemBorderWidth.MaxLength = 4;
            ctlItemBorderWidth.Name = "ctlItemBorderWidth";
            ctlItemBorderWidth.Size = new System.Drawing.Size(41, 20);
            ctlItemBorderWidth.TabIndex = 22;
            ctlItemBorderWidth.Text = "0";
            ctlRankNumberTextColor.AutoSize = true;
            ctlRankNumberTextColor.Caption = "Text Color";
            ctlRankNumberTextColor.Color = "";
            ctlRankNumberTextColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRankNumberTextColor.Location = new System.Drawing.Point(110, 202);
            ctlRankNumberTextColor.Name = "ctlRankNumberTextColor";
            ctlRankNumberTextColor.Size = new System.Drawing.Size(171, 29);
            ctlRankNumberTextColor.TabIndex = 13;
            ctlItemBorderColor.AutoSize = true;
            ctlItemBorderColor.Caption = "Border Color";
            ctlItemBorderColor.Color = "";
            ctlItemBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlItemBorderColor.Location = new System.Drawing.Point(452, 234);
            ctlItemBorderColor.Name = "ctlItemBorderColor";
            ctlItemBorderColor.Size = new System.Drawing.Size(171, 29);
            ctlItemBorderColor.TabIndex = 20;
            ctlItemBackgroundColor.AutoSize = true;
            ctlItemBackgroundColor.Caption = "Background Color";
            ctlItemBackgroundColor.Color = "";
            ctlItemBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlItemBackgroundColor.Location = new System.Drawing.Point(419, 202);
            ctlItemBackgroundColor.Name = "ctlItemBackgroundColor";
            ctlItemBackgroundColor.Size = new System.Drawing.Size(204, 29);
            ctlItemBackgroundColor.TabIndex = 19;
            ctlRankNumberBorderWidth.Location = new System.Drawing.Point(225, 301);
            ctlRankNumberBorderWidth.MaxLength = 4;
            ctlRankNumberBorderWidth.Name = "ctlRankNumberBorderWidth";
            ctlRankNumberBorderWidth.Size = new System.Drawing.Size(41, 20);
            ctlRankNumberBorderWidth.TabIndex = 17;
            ctlRankNumberBorderWidth.Text = "0";
            ctlRankNumberBorderColor.AutoSize = true;
            ctlRankNumberBorderColor.Caption = "Border Color";
            ctlRankNumberBorderColor.Color = "";
            ctlRankNumberBorderColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRankNumberBorderColor.Location = new System.Drawing.Point(110, 267);
            ctlRankNumberBorderColor.Name = "ctlRankNumberBorderColor";
            ctlRankNumberBorderColor.Size = new System.Drawing.Size(171, 29);
            ctlRankNumberBorderColor.TabIndex = 15;
            ctlUnrankedOpacity.Location = new System.Drawing.Point(223, 126);
            ctlUnrankedOpacity.MaxLength = 4;
            ctlUnrankedOpacity.Name = "ctlUnrankedOpacity";
            ctlUnrankedOpacity.Size = new System.Drawing.Size(41, 20);
            ctlUnrankedOpacity.TabIndex = 11;
            ctlUnrankedOpacity.Text = "0";
            ctlRankNumberBackgroundColor.AutoSize = true;
            ctlRankNumberBackgroundColor.Caption = "Background Color";
            ctlRankNumberBackgroundColor.Color = "";
            ctlRankNumberBackgroundColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            ctlRankNumberBackgroundColor.Location = new System.Drawing.Point(77, 234);
            ctlRankNumberBackgroundColor.Name = "ctlRankNumberBackgroundColor";
            ctlRankNumberBackgroundColor.Size = new System.Drawing.Size(204, 29);
            ctlRankNumberBackgroundColor.TabIndex = 14;
            ctlResponseOptionPadding.Location = new System.Drawing.Point(224, 73);
            ctlResponseOptionPadding.MaxLength = 4;
            ctlResponseOptionPadding.Name = "ctlResponseOptionPadding";
            ctlResponseOptionPadding.Size = new System.Drawing.Size(41, 20);
            ctlResponseOptionPadding.TabIndex = 7;
            ctlResponseOptionPadding.Text = "0";
            ctlResponseOptionWidth.Location = new System.Drawing.Point(224, 46);
            ctlResponseOptionWidth.MaxLength = 4;
            ctlResponseOptionWidth.Name = "ctlResponseOptionWidth";
            ctlResponseOptionWidth.Size = new System.Drawing.Size(41, 20);
            ctlResponseOptionWidth.TabIndex = 3;
            ctlResponseOptionWidth.Text = "0";
            ctlResponseOptionHeight.Location = new System.Drawing.Point(224, 20);
            ctlResponseOptionHeight.MaxLength = 4;
            ctlResponseOptionHeight.Name = "ctlResponseOptionHeight";
            ctlResponseOptionHeight.Size = new System.Drawing.Size(41, 20);
            ctlResponseOptionHeight.TabIndex = 1;
            ctlResponseOptionHeight.Text = "0";
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new System.Drawing.Size(784, 572);
            ControlBox = false;
            Controls.Add(panelContainer);
            Controls.Add(ctlContainerWidth);
            Controls.Add(chkItemBackgroundBorder);
            Controls.Add(lblContainerWidth);
            Controls.Add(chkDisplayRankNumber);
            Controls.Add(ctlItemBorderWidth);
            Controls.Add(ctlRankNumberTextColor);
            Controls.Add(lblItemBorderWidth);
            Controls.Add(ctlItemBorderColor);
            Controls.Add(cmdOK);
            Controls.Add(ctlItemBackgroundColor);
            Controls.Add(ctlRankNumberBorderWidth);
            Controls.Add(lblRankNumberBorderWidth);
            Controls.Add(cmdCancel);
            Controls.Add(ctlRankNumberBorderColor);
            Controls.Add(ctlUnrankedOpacity);
            Controls.Add(ctlRankNumberBackgroundColor);
            Controls.Add(lblUnrankedOpacity);
            Controls.Add(cboResponseOptionJustification);
            Controls.Add(lblAlign);
            Controls.Add(ctlResponseOptionPadding);
            Controls.Add(label4);
            Controls.Add(ctlResponseOptionWidth);
            Controls.Add(lblResponseOptionWidth);
            Controls.Add(ctlResponseOptionHeight);
            Controls.Add(label2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "AdditionalDragAndDropRankingSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Drag and Drop Ranking Format Settings";
            Load += AdditionalDragAndDropRankingSettings_Load;
            panelContainer.ResumeLayout(false);
            multiPanelPage1.ResumeLayout(false);
            multiPanelPage1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
		}
	}
}
