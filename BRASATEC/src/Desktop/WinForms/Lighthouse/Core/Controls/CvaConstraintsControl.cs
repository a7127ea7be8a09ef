/*
 * Lets the user switch constraints on or off and choose between a priori rankings taken from the
 * attributes or a custom list of constraint tuples. The host must set AttMgr and Constraints
 * before the control loads, because Load reads both to fill the list view and to set which
 * controls are enabled. Add, Delete and Delete All change the tuple array and the list view
 * together. Each list item keeps its tuple in Tag, so a deletion can find that same tuple in the
 * array by reference. Save writes the radio choice into ConstraintsFromStudy, which GetStatus then
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	public class CvaConstraintsControl : UserControl
	{
		private readonly IDialogService _dialogService;

		private System.ComponentModel.IContainer components = null;
		private CheckBox chkUseConstraints;
		private Button cmdDeleteAll;
		private Button cmdAdd;
		private Button cmdDelete;
		private ListView lvConstraints;
		private ColumnHeader columnHeader1;
		private RadioButton optCustomConstraints;
		private RadioButton optAPrioriConstraints;

		public CvaConstraintsControl(
			IDialogService dialogService)
		{
			_dialogService = dialogService;
			InitializeComponent();
		}

		/// <summary>
		/// Write-only. The list text, the a priori seeding and the add dialog all read attributes
		/// and levels by index from this manager.
		/// </summary>
		public AttributeManager AttMgr { set { m_oAttMgr = value; } }

		/// <summary>
		/// Hands out and takes the same array field that the Add and Delete handlers change in
		/// place.
		/// </summary>
		public CTupleArray Constraints
		{
			get { return m_oConstraints; }
			set { m_oConstraints = value; }
		}

		public bool ConstraintsFromStudy
		{
			get { return m_bConstraintsFromStudy; }
			set { m_bConstraintsFromStudy = value;}
		}

		/// <summary>
		/// The help context id.
		/// </summary>
		public string HelpContextId { get; set; }

		/// <summary>
		/// Maps straight onto the check box. Setting a new value raises CheckStateChanged, which
		/// reruns RefreshConstraints.
		/// </summary>
		public bool UseConstraints
		{
			get { return chkUseConstraints.Checked; }
			set { chkUseConstraints.Checked = value; }
		}

		private void cmdAdd_Click(object sender, EventArgs e)
		{
			AddCvaConstraintForm f = new AddCvaConstraintForm();
			// The dialog gets a clone of the attribute manager rather than the field itself.
			f.Initialize(m_oAttMgr.Clone());

			using (AddCvaConstraintForm dlg = f)
			{
				if (_dialogService.Show(f, true) == true)
				{
					// The dialog gives its constraint as an integer list; it is copied into a tuple
					// of the same values.
					CTuple oNewConstraint = new CTuple();
					oNewConstraint.Initialize(dlg.Constraint.Count);
					for (int i = 0; i < dlg.Constraint.Count; i++)
					{
						oNewConstraint[i] = dlg.Constraint[i];
					}
					// The tuple is appended even when UIAddTupleAsConstraint later declines to
					// list it, so the array can hold entries that the list view does not show.
					m_oConstraints.Add(oNewConstraint);
					UIAddTupleAsConstraint(oNewConstraint, true);
				}
			}
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			var result = UserInteractionResult.OK;

			if (lvConstraints.SelectedIndices.Count == 0)
			{
				_dialogService.Present("Please select one or more constraints to delete.", "Lighthouse Studio", UserInteractionOption.OK);
				return;
			}
			else if (lvConstraints.SelectedIndices.Count == 1)
			{
				result = _dialogService.Present("Are you sure you would like to delete the selected constraint?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
			}
			else
			{
				result = _dialogService.Present(string.Format("Are you sure you would like to delete all {0} selected constraints?", lvConstraints.SelectedIndices.Count), "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question);
			}
			if (result == UserInteractionResult.Yes)
			{
				int[] iIdxs = new int[lvConstraints.SelectedIndices.Count];
				lvConstraints.SelectedIndices.CopyTo(iIdxs, 0);

				// Items are removed from the last copied index down, so the lower indices still to
				// be removed stay valid. With indices 1 and 3 selected, index 3 is removed first
				// and index 1 still points at the same item.
				for (int i = iIdxs.Length - 1; i >= 0; i--)
				{
					CTuple oSelected = lvConstraints.Items[iIdxs[i]].Tag as CTuple;
					lvConstraints.Items.RemoveAt(iIdxs[i]);
					// The Tag holds the same object that was stored in the array, so a reference
					// match finds it. Only the first match is removed.
					for (int j = 0; j < m_oConstraints.Count; j++)
					{
						if (object.ReferenceEquals(m_oConstraints[j], oSelected))
						{
							m_oConstraints.Remove(j);
							break;
						}
					}
				}
			}
		}

		private void cmdDeleteAll_Click(object sender, EventArgs e)
		{
			// Only an explicit No cancels. Any other result clears both the array and the list.
			if(UserInteractionResult.No == _dialogService.Present("Are you sure you want to delete ALL the constraints?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question))
			{
				return;
			}
			m_oConstraints.RemoveAll();
			lvConstraints.Items.Clear();
		}

		private void dlgConstraints_Load(object sender, EventArgs e)
		{
			HelpContextId = "ID_CVAESTIMATE";

			// Setting Checked raises that button's CheckedChanged handler. Choosing custom with an
			// empty array can prompt the user to seed it.
			if ( m_bConstraintsFromStudy )
			{
				optAPrioriConstraints.Checked = true;
			}
			else
			{
				optCustomConstraints.Checked = true;
			}

			// Sizes the single column to the list width less 20 pixels.
			lvConstraints.Columns[0].Width = lvConstraints.Width-20;
			RefreshCustomConstraintControls();
			// Runs after RefreshCustomConstraintControls, so when Use Constraints is unchecked the
			// list and buttons end up disabled whatever the radio choice is.
			RefreshConstraints();
		}

		private void optAPrioriConstraints_CheckedChanged(object sender, EventArgs e)
		{
			if ( optAPrioriConstraints.Checked )
			{
				RefreshCustomConstraintControls();
			}
		}

		private void optCustomConstraints_CheckedChanged(object sender, EventArgs e)
		{
			if ( optCustomConstraints.Checked )
			{
				List<int> iIdxs = null;
				CTuple oTuple = null;

				// Seeding is offered only when the array is empty, so switching back to custom
				// never duplicates entries. If attributes 0 and 2 have rankings, the array gets
				// the tuples (0, rank0) and (2, rank2).
				if ( m_oConstraints.Count == 0 )
				{
					iIdxs = new List<int>();

					for ( int i = 0; i < m_oAttMgr.Count; i++ )
					{
						if ( m_oAttMgr[i].APrioriRanking != AttributeRankOrder.None )
						{
							iIdxs.Add(i);
						}
					}

					if ( iIdxs.Count > 0 )
					{
						if (_dialogService.Present("Would you like the custom constraint list initialized with the attribute a priori rankings pre-specified in the exercise?", "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.Yes)
						{
							for ( int i = 0; i < iIdxs.Count; i++)
							{
								oTuple = new CTuple();
								oTuple.Initialize(2);
								oTuple[0] = iIdxs[i];
								oTuple[1] = (int)m_oAttMgr[iIdxs[i]].APrioriRanking;

								m_oConstraints.Add(oTuple);
							}
						}
					}
				}

				RefreshCustomConstraintControls();
			}
		}

		private void dlgConstraints_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Rebuilds the list from the array without selecting anything. The list and buttons are
		/// enabled here by the radio choice alone.
		/// </summary>
		private void RefreshCustomConstraintControls()
		{
			lvConstraints.Items.Clear();

			for ( int i = 0; i < m_oConstraints.Count; i++ )
			{
				UIAddTupleAsConstraint(m_oConstraints[i], false);
			}

			bool isEnabled = optCustomConstraints.Checked;

			lvConstraints.Enabled = isEnabled;
			cmdAdd.Enabled = isEnabled;
			cmdDelete.Enabled = isEnabled;
			cmdDeleteAll.Enabled = isEnabled;
		}

		/// <summary>
		/// Until this runs, the radio choice is not reflected in ConstraintsFromStudy or GetStatus.
		/// </summary>
		public void Save()
		{
			if (optAPrioriConstraints.Checked)
			{
				m_bConstraintsFromStudy = true;
			}
			else
			{
				m_bConstraintsFromStudy = false;
			}

		}
		/// <summary>
		/// The first value is an attribute index. A 2-value tuple means a rank order and is shown
		/// with the first and last level names. A 3-value tuple means the level at position 1 is
		/// preferred to the level at position 2. Other lengths, indices out of range, attributes
		/// with fewer than two levels, and rank values other than the two handled are skipped
		/// without a message.
		/// </summary>
		private void UIAddTupleAsConstraint(CTuple oTuple, bool bSelect)
		{
			int iAtt = oTuple[0];
			if ( iAtt >= m_oAttMgr.Count )
				return;

			var oAtt = m_oAttMgr[iAtt];
			if ( oAtt.LevelCount < 2 )
				return;

			string constraintText = "\"" + oAtt.FriendlyLabelOrDisplayTextIfNone + "\"";
			if ( oTuple.Count == 2 )
			{
				AttributeRankOrder iRankOrder = (AttributeRankOrder)oTuple[1];
				if (iRankOrder == AttributeRankOrder.WorstToBest)
				{
					constraintText += " worst to best";
				}
				else if (iRankOrder == AttributeRankOrder.BestToWorst)
				{
					constraintText += " best to worst";
				}
				else
				{
					return;
				}

				constraintText = constraintText + " (\"" + oAtt.GetLevel(0).FriendlyLabelOrDisplayTextIfNone + "\" to \"" + oAtt.GetLevel(oAtt.LevelCount-1).FriendlyLabelOrDisplayTextIfNone+ "\")";
			}
			else if ( oTuple.Count == 3 )
			{
				int iLeftLevel = oTuple[1];
				int iRightLevel = oTuple[2];

				if ( iLeftLevel >= oAtt.LevelCount || iRightLevel >= oAtt.LevelCount )
					return;

				constraintText = constraintText + ", \"" + oAtt.GetLevel(iLeftLevel).FriendlyLabelOrDisplayTextIfNone + "\" is preferred to \"" + oAtt.GetLevel(iRightLevel).FriendlyLabelOrDisplayTextIfNone + "\"";
			}
			else
			{
				return;
			}

			ListViewItem oItem = lvConstraints.Items.Add(constraintText);
			oItem.Tag = oTuple;
			if ( bSelect )
			{
				// Clears any earlier selection so only the new item is selected and scrolled into
				// view.
				lvConstraints.SelectedItems.Clear();
				oItem.Selected = true;
				oItem.EnsureVisible();
				lvConstraints.Select();
			}
		}

		/// <summary>
		/// Checking the a priori option raises its handler, which rebuilds the list.
		/// ConstraintsFromStudy stays unchanged until Save.
		/// </summary>
		public void Reset()
		{
			UseConstraints = false;
			optAPrioriConstraints.Checked = true;
		}

		/// <summary>
		/// Reads the stored flag, not the radio buttons, so it reflects the last Save or setter
		/// call.
		/// </summary>
		public string GetStatus()
		{
			if (UseConstraints == false)
			{
				return "None";
			}
			else
			{
				return "Enabled - "  + (m_bConstraintsFromStudy? "A priori" : "Custom");
			}
		}

		private void chkUseConstraints_CheckStateChanged(object sender, EventArgs e)
		{
			RefreshConstraints();
		}

		/// <summary>
		/// The enabled state here comes only from the check box. The radio buttons are enabled
		/// together with the list and buttons.
		/// </summary>
		private void RefreshConstraints()
		{
			bool isEnabled = chkUseConstraints.Checked;

			optAPrioriConstraints.Enabled = isEnabled;
			optCustomConstraints.Enabled = isEnabled;
			lvConstraints.Enabled = isEnabled;
			cmdAdd.Enabled = isEnabled;
			cmdDelete.Enabled = isEnabled;
			cmdDeleteAll.Enabled = isEnabled;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkUseConstraints = new System.Windows.Forms.CheckBox();
			this.cmdDeleteAll = new System.Windows.Forms.Button();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.lvConstraints = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.optCustomConstraints = new System.Windows.Forms.RadioButton();
			this.optAPrioriConstraints = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//
			// chkUseConstraints
			//
			this.chkUseConstraints.BackColor = System.Drawing.SystemColors.Control;
			this.chkUseConstraints.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkUseConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkUseConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkUseConstraints.Location = new System.Drawing.Point(20, 25);
			this.chkUseConstraints.Name = "chkUseConstraints";
			this.chkUseConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkUseConstraints.Size = new System.Drawing.Size(180, 17);
			this.chkUseConstraints.TabIndex = 12;
			this.chkUseConstraints.Text = "Use Constraints";
			this.chkUseConstraints.UseVisualStyleBackColor = true;
			this.chkUseConstraints.CheckStateChanged += new System.EventHandler(this.chkUseConstraints_CheckStateChanged);
			//
			// cmdDeleteAll
			//
			this.cmdDeleteAll.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDeleteAll.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdDeleteAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdDeleteAll.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDeleteAll.Location = new System.Drawing.Point(261, 410);
			this.cmdDeleteAll.Name = "cmdDeleteAll";
			this.cmdDeleteAll.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdDeleteAll.Size = new System.Drawing.Size(89, 25);
			this.cmdDeleteAll.TabIndex = 18;
			this.cmdDeleteAll.Text = "Delete All";
			this.cmdDeleteAll.UseVisualStyleBackColor = true;
			this.cmdDeleteAll.Click += new System.EventHandler(this.cmdDeleteAll_Click);
			//
			// cmdAdd
			//
			this.cmdAdd.BackColor = System.Drawing.SystemColors.Control;
			this.cmdAdd.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdAdd.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdAdd.Location = new System.Drawing.Point(69, 410);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdAdd.Size = new System.Drawing.Size(81, 25);
			this.cmdAdd.TabIndex = 16;
			this.cmdAdd.Text = "&Add...";
			this.cmdAdd.UseVisualStyleBackColor = true;
			this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
			//
			// cmdDelete
			//
			this.cmdDelete.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDelete.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdDelete.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDelete.Location = new System.Drawing.Point(165, 410);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdDelete.Size = new System.Drawing.Size(81, 25);
			this.cmdDelete.TabIndex = 17;
			this.cmdDelete.Text = "&Delete";
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			//
			// lvConstraints
			//
			this.lvConstraints.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.lvConstraints.FullRowSelect = true;
			this.lvConstraints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvConstraints.HideSelection = false;
			this.lvConstraints.Location = new System.Drawing.Point(69, 106);
			this.lvConstraints.Name = "lvConstraints";
			this.lvConstraints.Size = new System.Drawing.Size(446, 297);
			this.lvConstraints.TabIndex = 15;
			this.lvConstraints.UseCompatibleStateImageBehavior = false;
			this.lvConstraints.View = System.Windows.Forms.View.Details;
			//
			// optCustomConstraints
			//
			this.optCustomConstraints.BackColor = System.Drawing.SystemColors.Control;
			this.optCustomConstraints.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCustomConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optCustomConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCustomConstraints.Location = new System.Drawing.Point(45, 82);
			this.optCustomConstraints.Name = "optCustomConstraints";
			this.optCustomConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCustomConstraints.Size = new System.Drawing.Size(361, 17);
			this.optCustomConstraints.TabIndex = 14;
			this.optCustomConstraints.TabStop = true;
			this.optCustomConstraints.Text = "Custom Constraints";
			this.optCustomConstraints.UseVisualStyleBackColor = true;
			this.optCustomConstraints.CheckedChanged += new System.EventHandler(this.optCustomConstraints_CheckedChanged);
			//
			// optAPrioriConstraints
			//
			this.optAPrioriConstraints.BackColor = System.Drawing.SystemColors.Control;
			this.optAPrioriConstraints.Cursor = System.Windows.Forms.Cursors.Default;
			this.optAPrioriConstraints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optAPrioriConstraints.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optAPrioriConstraints.Location = new System.Drawing.Point(45, 58);
			this.optAPrioriConstraints.Name = "optAPrioriConstraints";
			this.optAPrioriConstraints.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optAPrioriConstraints.Size = new System.Drawing.Size(361, 17);
			this.optAPrioriConstraints.TabIndex = 13;
			this.optAPrioriConstraints.TabStop = true;
			this.optAPrioriConstraints.Text = "Constrain to the a priori rankings pre-specified on the Attributes dialog";
			this.optAPrioriConstraints.UseVisualStyleBackColor = true;
			this.optAPrioriConstraints.CheckedChanged += new System.EventHandler(this.optAPrioriConstraints_CheckedChanged);
			//
			// CvaConstraintsControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.cmdDeleteAll);
			this.Controls.Add(this.cmdAdd);
			this.Controls.Add(this.cmdDelete);
			this.Controls.Add(this.lvConstraints);
			this.Controls.Add(this.optCustomConstraints);
			this.Controls.Add(this.optAPrioriConstraints);
			this.Controls.Add(this.chkUseConstraints);
			this.Name = "CvaConstraintsControl";
			this.Size = new System.Drawing.Size(568, 467);
			this.Load += new System.EventHandler(this.dlgConstraints_Load);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// ConstraintsFromStudy is exchanged with the host, while the manager and tuple array are
		/// supplied by the host through the properties above.
		/// </summary>
		private bool m_bConstraintsFromStudy;
		private AttributeManager m_oAttMgr;
		private CTupleArray m_oConstraints;
	}
}
