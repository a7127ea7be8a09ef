/*
 * Shows a small format button, with an optional label, that opens a format dialog on a copy of the
 * held FormattedText and keeps the dialog's result only when the user confirms with OK. Initialize
 * or the AlignEnums setter supply the alignment list, ShowAlign is passed on to the dialog, and
 * the optional dialog service decides how the dialog is shown. Hovering the button builds a
 * tooltip that sums up the current format. ShowLabel slides the button into the label's space when
 * the label is hidden.
 */
using System;
using BRASATEC.LighthouseStudio.Interfaces;
using AldeTix.Wcf.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Forms;
using System.ComponentModel;
using System.Linq;

namespace BRASATEC.ZaldeVia.Controls
{
	public class FormatEditorSmall : UserControl
	{
		private bool m_bShowAlign;
		private bool m_bShowLabel;
		private List<Int32> m_oAlignEnums;
		/// <summary>
		/// The click handler replaces this reference with the dialog's object on OK, so callers
		/// should read FormattedText again after an edit.
		/// </summary>
		private FormattedText m_oFormattedText;
		/// <summary>
		/// When null, the click handler falls back to JintMethods.ShowDialog.
		/// </summary>
		private BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService m_oDialogService;

		internal System.Windows.Forms.Button cmdFormat;
		internal System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.ToolTip tipMain;
		private System.ComponentModel.IContainer components;

		public FormatEditorSmall()
		{
			InitializeComponent();

			m_bShowAlign = true;
			m_bShowLabel = true;
			m_oAlignEnums = null;
		}

		/// <summary>
		/// Sets the dialog service the format dialog is shown through, and the alignments it
		/// offers (null keeps the dialog's own list).
		/// </summary>
		public void Initialize(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, List<Int32> alignEnums)
		{
			m_oDialogService = dialogService;
			m_oAlignEnums = alignEnums;
		}

		[Browsable(false)]
		public List<Int32> AlignEnums
		{
			set
			{
				// Write-only, and the same field that Initialize sets, so whichever runs last
				// wins.
				m_oAlignEnums = value;
			}
		}

		[Browsable(false)]
		public FormattedText FormattedText
		{
			get
			{
				return m_oFormattedText;
			}
			set
			{
				m_oFormattedText = value;
			}
		}

		[Description("Label for the text editor"),
		Category("Custom"),
		DefaultValue("Label"),
		Browsable(true)]
		public string Label
		{
			get
			{
				return lblLabel.Text;
			}
			set
			{
				lblLabel.Text = value;
			}
		}

		[Description("Allow the user to set the alignment"),
		Category("Custom"),
		DefaultValue(true),
		Browsable(true)]
		public bool ShowAlign
		{
			get
			{
				return m_bShowAlign;
			}
			set
			{
				m_bShowAlign = value;
			}
		}

		[Description("Show the label"),
		Category("Custom"),
		DefaultValue(true),
		Browsable(true)]
		public bool ShowLabel
		{
			get
			{
				return m_bShowLabel;
			}
			set
			{
				int lChange = 0;

				// The change check keeps repeated sets from shifting the button twice. The shift
				// of 88 matches the button's designed left of 88, so hiding the label moves it
				// from x=88 to x=0 and showing the label moves it back.
				if (value != m_bShowLabel)
				{
					if (m_bShowLabel)
					{
						lChange = -88;
					}
					else
					{
						lChange = 88;
					}

					cmdFormat.Left += lChange;
					lblLabel.Visible = value;

					m_bShowLabel = value;
				}
			}
		}

		private void cmdFormat_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			using (dlgFormatEditor dlg = new dlgFormatEditor())
			{
				// The dialog works on a clone, so Cancel leaves the held format as it was.
				// FormattedText must be set before the button is clicked.
				dlg.FormattedText = m_oFormattedText.Clone();

				// Null keeps the dialog's own alignment list.
				if (m_oAlignEnums != null)
				{
					dlg.AlignEnums = m_oAlignEnums;
				}

				dlg.ShowAlign = m_bShowAlign;

				if (m_oDialogService != null)
				{
					m_oDialogService.Show(dlg, true);
				}
				else
				{
					JintMethods.ShowDialog((IJintControlProviderForm)dlg);
				}

				// Only OK adopts the dialog's object; any other result discards it.
				if (dlg.DialogResult == DialogResult.OK)
				{
					m_oFormattedText = dlg.FormattedText;
				}
			}
		}

		private void cmdFormat_MouseHover(object sender, EventArgs e)
		{
			// The tooltip is rebuilt on each hover, so it reflects edits made since the last one.
			tipMain.SetToolTip(cmdFormat, GetFormatDescription());
		}

		private string GetFormatDescription()
		{
			// The text starts with "Format" and adds one line per entry whose value is non-empty.
			// For example, key A with value 12 and key B with an empty value give "Format\r\nA:
			// 12".
			return FormattedText.GetFormatAsDictionary(ShowAlign).Where(kvp => kvp.Value != "").Aggregate("Format", (current, kvp) => current + "\r\n" + kvp.Key + ": " + kvp.Value);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdFormat = new System.Windows.Forms.Button();
			this.lblLabel = new System.Windows.Forms.Label();
			this.tipMain = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			//
			// cmdFormat
			//
			this.cmdFormat.BackColor = SystemColors.Control;
			this.cmdFormat.Cursor = Cursors.Default;
			this.cmdFormat.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdFormat.ForeColor = SystemColors.ControlText;
			this.cmdFormat.Image = global::LighthouseStudio.Core.Properties.Resources.tool_brush_16;
			this.cmdFormat.Location = new Point(88, 0);
			this.cmdFormat.Name = "cmdFormat";
			this.cmdFormat.RightToLeft = RightToLeft.No;
			this.cmdFormat.Size = new Size(25, 25);
			this.cmdFormat.TabIndex = 1;
			this.cmdFormat.TextAlign = ContentAlignment.BottomCenter;
			this.cmdFormat.TextImageRelation = TextImageRelation.ImageAboveText;
			this.cmdFormat.UseVisualStyleBackColor = true;
			this.cmdFormat.Click += new System.EventHandler(this.cmdFormat_Click);
			this.cmdFormat.MouseHover += new System.EventHandler(this.cmdFormat_MouseHover);
			//
			// lblLabel
			//
			this.lblLabel.BackColor = SystemColors.Control;
			this.lblLabel.Cursor = Cursors.Default;
			this.lblLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblLabel.ForeColor = SystemColors.ControlText;
			this.lblLabel.Location = new Point(0, 4);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.RightToLeft = RightToLeft.No;
			this.lblLabel.Size = new Size(81, 17);
			this.lblLabel.TabIndex = 0;
			this.lblLabel.Text = "Label";
			this.lblLabel.TextAlign = ContentAlignment.TopRight;
			//
			// FormatEditorSmall
			//
			this.Controls.Add(this.cmdFormat);
			this.Controls.Add(this.lblLabel);
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "FormatEditorSmall";
			this.Size = new Size(133, 41);
			this.ResumeLayout(false);
		}
	}
}
