/*
 * Shows a square grid of per-attribute checkboxes in which the user picks main effects on the
 * diagonal and two-way interactions below it, for a ConjointEffects list. The caller must call
 * Initialize before the form loads, because Load reads the labels and effects stored there. Load
 * copies the existing effects into the grid, or checks every diagonal cell when the list is empty.
 * On OK, Verify must pass before Save clears that same ConjointEffects instance and refills it
 * from the grid, so the caller's object changes in place and GetEffects returns it. Cancel closes
 * without touching the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	public class EffectsForm : System.Windows.Forms.Form {

		private IDialogService _dialogService;
		private string _helpContextId;
		private IList<string> _attributeLabels;
		/// <summary>
		/// Supplied by the caller and refilled in place by Save; GetEffects hands back this same
		/// instance.
		/// </summary>
		private ConjointEffects _effects;

		private IContainer components;
		private ToolTip ToolTipMain;
		private Button cmdOK;
		private Button cmdCancel;
		private Label lblInstructions;
		private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.EffectsGrid EffectsGrid;

		public EffectsForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Must run before the form is shown, since the Load handler reads the labels and effects
		/// stored here.
		/// </summary>
		public void Initialize(IDialogService dialogService, string helpContextId, IList<string> attributeLabels, ConjointEffects effects)
		{
			_dialogService = dialogService;
			_helpContextId = helpContextId;
			_attributeLabels = attributeLabels;
			_effects = effects;
		}

		public ConjointEffects GetEffects() {
			return _effects;
		}

		private void EffectsForm_Load(object sender, EventArgs e) {
			// Populate the grid columns/rows and header text.
			EffectsGrid.InitializeAttributes(_attributeLabels.ToArray());

			// If an effects table has not previously been specified (an empty table has
			// been passed in) then build an effects table using main effects -- no
			// two-way interactions.
			if (_effects.Count == 0) {
				// With three labels this checks (0,0), (1,1) and (2,2): every main effect and no
				// interactions.
				for (int a = 0; a < _attributeLabels.Count; a++) {
					EffectsGrid.SetCell(a, a, true);
				}
			} else {
				// Display the current effects table.
				for (int i = 0; i < _effects.Count; i++) {
					// Each stored pair lands in the lower triangle whatever its order, so (0,2)
					// and (2,0) both check row 2, column 0.
					var (source, destination) = _effects[i];
					
					// Get order for matrix population
					if (source >= destination)
						EffectsGrid.SetCell(source, destination, true);
					else
						EffectsGrid.SetCell(destination, source, true);
				}
			}
		}

		private void EffectsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Handled is set so the F1 request is not passed on to the parent's help handling.
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_helpContextId);
			hlpevent.Handled = true;
		}

		private void OK_Click(System.Object sender, System.EventArgs e) {
			if (Verify() == false) {
				return;
			}

			Save();

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void Cancel_Click(System.Object sender, System.EventArgs e) {
			// cmdCancel also carries DialogResult.Cancel and is the form's CancelButton, so Escape
			// ends the dialog the same way without saving.
			this.Close();
		}

		//Save the effects.
		private void Save() {

			// Clearing first lets unchecked cells drop out; cells above the diagonal are never
			// read, so any checks there are discarded.
			_effects.Clear();

			for (int row = 0; row < _attributeLabels.Count; row++) {
				// Only the lower left triangle of the effects table is used.
				// So col needs to always be less than or equal to row.  col=row indicates a main effect, col<row indicates a two way interaction.
				for (int col = 0; col <= row; col++) {
					if (EffectsGrid.GetCell(row, col)) {
						// The first attribute for any effect must be less than the second, so swap if needed.
						int source = Math.Min(row, col);
						int destination = Math.Max(row, col);
						// Cells are read row by row, so with (0,0), (1,0) and (1,1) checked the
						// list becomes (0,0), (0,1), (1,1).
						_effects.AddEffect(source, destination);
					}
				}
			}
		}

		//Make sure that at least one main effect is checked and that every two-way interaction
		//has main effects for both of its attributes.
		private bool Verify() {
			// Indexed by attribute; records which diagonal cells are checked so the interaction
			// pass below can look them up.
			bool[] mainEffect = new bool[_attributeLabels.Count];
			bool mainEffectExists = false;

			// First check to see if there are any main effects.
			for (int i = 0; i < _attributeLabels.Count; i++) {
				if (EffectsGrid.GetCell(i, i)) {
					mainEffectExists = true;
					mainEffect[i] = true;
				}
			}

			if (!mainEffectExists) {
				_dialogService.Present("At least one main effect must be checked.  (Main effects are those on the diagonal.)", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation, null);
				return false;
			}

			// Now look for two-way interactions where there are not main effects for both attributes.
			for (int i = 1; i < _attributeLabels.Count; i++) {
				for (int j = 0; j < i; j++) {
					if (EffectsGrid.GetCell(i, j)) {
						// A two-way interaction has been specified.
						// Check to see if both attributes have main effects.  If not, generate an error.
						if (!mainEffect[i] || !mainEffect[j]) {
							// Selects the offending cell before showing the message. Example:
							// (2,0) checked with (0,0) unchecked reports Attribute 3 and Attribute
							// 1, since indexes are shown one-based.
							EffectsGrid.SetActiveCell(i, j);
							_dialogService.Present("An interaction was specified (" + "Attribute " + (i + 1) + " and " + "Attribute " + (j + 1) + ")" + 
							" without specifying main effects for both attributes.  (Main effects are those on the diagonal.)  " + 
							"Please correct this problem to continue.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation, null);
							return false;
						}
					}
				}
			}

			return true;

		}

		/// <summary>
		/// Disposes the components container, which holds the tooltip, before the base form's own
		/// cleanup.
		/// </summary>
		protected override void Dispose(bool Disposing) {
			if (Disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Creates the grid, the instructions label and the buttons, and wires Load, HelpRequested
		/// and the button clicks; the grid is set up between BeginInit and EndInit.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent() {
			this.components = new Container();
			this.ToolTipMain = new ToolTip(this.components);
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.lblInstructions = new Label();
			this.EffectsGrid = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.EffectsGrid(this.components);
			((ISupportInitialize)(this.EffectsGrid)).BeginInit();
			this.SuspendLayout();
			//
			// cmdOK
			//
			this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdOK.BackColor = SystemColors.Control;
			this.cmdOK.Cursor = Cursors.Default;
			this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Location = new Point(288, 526);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = RightToLeft.No;
			this.cmdOK.Size = new Size(89, 25);
			this.cmdOK.TabIndex = 2;
			this.cmdOK.Text = "&OK";
			this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.OK_Click);
			//
			// cmdCancel
			//
			this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmdCancel.BackColor = SystemColors.Control;
			this.cmdCancel.Cursor = Cursors.Default;
			this.cmdCancel.DialogResult = DialogResult.Cancel;
			this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Location = new Point(392, 526);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new Size(89, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new EventHandler(this.Cancel_Click);
			//
			// lblInstructions
			//
			this.lblInstructions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblInstructions.BackColor = SystemColors.Control;
			this.lblInstructions.Cursor = Cursors.Default;
			this.lblInstructions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblInstructions.ForeColor = SystemColors.ControlText;
			this.lblInstructions.Location = new Point(8, 9);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.RightToLeft = RightToLeft.No;
			this.lblInstructions.Size = new Size(444, 33);
			this.lblInstructions.TabIndex = 0;
			this.lblInstructions.Text = "Specify main effects by putting checks down the diagonal of the grid below.  Checks off the diagonal specify two-way interaction effects.";
			//
			// EffectsGrid
			//
			this.EffectsGrid.AllowUserToAddRows = false;
			this.EffectsGrid.AllowUserToDeleteRows = false;
			this.EffectsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.EffectsGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			this.EffectsGrid.GridColor = SystemColors.Control;
			this.EffectsGrid.Location = new Point(11, 46);
			this.EffectsGrid.Name = "EffectsGrid";
			this.EffectsGrid.ShowEditingIcon = false;
			this.EffectsGrid.Size = new Size(470, 470);
			this.EffectsGrid.TabIndex = 1;
			//
			// EffectsForm
			//
			this.BackColor = SystemColors.Control;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new Size(492, 563);
			this.ControlBox = false;
			this.Controls.Add(this.EffectsGrid);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lblInstructions);
			this.Cursor = Cursors.Default;
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.MinimumSize = new Size(508, 601);
			this.Name = "dlgEffects";
			this.RightToLeft = RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Effects";
			this.Load += new EventHandler(this.EffectsForm_Load);
			this.HelpRequested += new HelpEventHandler(this.EffectsForm_HelpRequested);
			((ISupportInitialize)(this.EffectsGrid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
