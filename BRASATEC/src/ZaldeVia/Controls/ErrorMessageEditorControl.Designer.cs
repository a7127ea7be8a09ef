using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using LighthouseStudio.Core;
using ActiproSoftware.SyntaxEditor;

namespace BRASATEC.ZaldeVia.Controls
{
	partial class ErrorMessageEditorControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolTip ToolTipMain;

		
		private System.Windows.Forms.Button cmdEditText;
		private ActiproSoftware.SyntaxEditor.SyntaxEditor txtErrorMsg;
		private System.Windows.Forms.GroupBox fraErrorMsg;
		private System.Windows.Forms.ListBox lstErrors;
		private System.Windows.Forms.GroupBox fraErrors;
		private TextFormatEditor ctlFormat;
		private System.Windows.Forms.Label lblErrorMessageFormatNote;
		private System.Windows.Forms.GroupBox fraErrorFormat;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose( bool Disposing )
		{
			if (Disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(Disposing);
		}


		#region Windows.Forms Designer generated code
		/// <summary>
		/// This method is required by the Windows.Forms Designer.
		/// It can be modified using the Windows.Forms Designer.  
		/// Do not modify it using the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdEditText = new System.Windows.Forms.Button();
			this.fraErrorMsg = new System.Windows.Forms.GroupBox();
			this.txtErrorMsg = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.fraErrors = new System.Windows.Forms.GroupBox();
			this.lstErrors = new System.Windows.Forms.ListBox();
			this.fraErrorFormat = new System.Windows.Forms.GroupBox();
			this.ctlFormat = new TextFormatEditor();
			this.lblErrorMessageFormatNote = new System.Windows.Forms.Label();
			this.fraErrorMsg.SuspendLayout();
			this.fraErrors.SuspendLayout();
			this.fraErrorFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdEditText
			// 
			this.cmdEditText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdEditText.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditText.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditText.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
			this.cmdEditText.Location = new System.Drawing.Point(440, 88);
			this.cmdEditText.Name = "cmdEditText";
			this.cmdEditText.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditText.Size = new System.Drawing.Size(33, 33);
			this.cmdEditText.TabIndex = 1;
			this.cmdEditText.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdEditText.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
			this.cmdEditText.UseVisualStyleBackColor = true;
			this.cmdEditText.Click += new System.EventHandler(this.cmdEditText_Click);
			// 
			// fraErrorMsg
			// 
			this.fraErrorMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.fraErrorMsg.Controls.Add(this.cmdEditText);
			this.fraErrorMsg.Controls.Add(this.txtErrorMsg);
			this.fraErrorMsg.Location = new System.Drawing.Point(248, 8);
			this.fraErrorMsg.Name = "fraErrorMsg";
			this.fraErrorMsg.Size = new System.Drawing.Size(489, 281);
			this.fraErrorMsg.TabIndex = 1;
			this.fraErrorMsg.TabStop = false;
			this.fraErrorMsg.Text = "Error Message";
			// 
			// txtErrorMsg
			// 
			this.txtErrorMsg.AcceptsTab = false;
			this.txtErrorMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtErrorMsg.BracketHighlightingInclusive = true;
			this.txtErrorMsg.BracketHighlightingVisible = true;
			this.txtErrorMsg.Document = document1;
			this.txtErrorMsg.HideSelection = true;
			this.txtErrorMsg.IndicatorMarginVisible = false;
			this.txtErrorMsg.Location = new System.Drawing.Point(16, 20);
			this.txtErrorMsg.Name = "txtErrorMsg";
			this.txtErrorMsg.ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
			this.txtErrorMsg.SelectionMarginWidth = 5;
			this.txtErrorMsg.Size = new System.Drawing.Size(417, 249);
			this.txtErrorMsg.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.OneVertical;
			this.txtErrorMsg.TabIndex = 0;
			this.txtErrorMsg.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Word;
			// 
			// fraErrors
			// 
			this.fraErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.fraErrors.Controls.Add(this.lstErrors);
			this.fraErrors.Location = new System.Drawing.Point(0, 8);
			this.fraErrors.Name = "fraErrors";
			this.fraErrors.Size = new System.Drawing.Size(233, 281);
			this.fraErrors.TabIndex = 0;
			this.fraErrors.TabStop = false;
			this.fraErrors.Text = "Errors";
			// 
			// lstErrors
			// 
			this.lstErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lstErrors.BackColor = System.Drawing.SystemColors.Window;
			this.lstErrors.Cursor = System.Windows.Forms.Cursors.Default;
			this.lstErrors.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstErrors.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lstErrors.Location = new System.Drawing.Point(16, 20);
			this.lstErrors.Name = "lstErrors";
			this.lstErrors.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lstErrors.Size = new System.Drawing.Size(201, 251);
			this.lstErrors.TabIndex = 0;
			this.lstErrors.SelectedIndexChanged += new System.EventHandler(this.lstErrors_SelectedIndexChanged);
			// 
			// fraErrorFormat
			// 
			this.fraErrorFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.fraErrorFormat.Controls.Add(this.ctlFormat);
			this.fraErrorFormat.Controls.Add(this.lblErrorMessageFormatNote);
			this.fraErrorFormat.Location = new System.Drawing.Point(0, 296);
			this.fraErrorFormat.Name = "fraErrorFormat";
			this.fraErrorFormat.Size = new System.Drawing.Size(737, 65);
			this.fraErrorFormat.TabIndex = 2;
			this.fraErrorFormat.TabStop = false;
			this.fraErrorFormat.Text = "Error Message Format";
			// 
			// ctlFormat
			// 
			this.ctlFormat.AutoSize = true;
			this.ctlFormat.Location = new System.Drawing.Point(24, 20);
			this.ctlFormat.Name = "ctlFormat";
			this.ctlFormat.ShowLabel = false;
			this.ctlFormat.Size = new System.Drawing.Size(33, 33);
			this.ctlFormat.TabIndex = 0;
			// 
			// lblErrorMessageFormatNote
			// 
			this.lblErrorMessageFormatNote.BackColor = System.Drawing.SystemColors.Control;
			this.lblErrorMessageFormatNote.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblErrorMessageFormatNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblErrorMessageFormatNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblErrorMessageFormatNote.Location = new System.Drawing.Point(64, 28);
			this.lblErrorMessageFormatNote.Name = "lblErrorMessageFormatNote";
			this.lblErrorMessageFormatNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblErrorMessageFormatNote.Size = new System.Drawing.Size(617, 17);
			this.lblErrorMessageFormatNote.TabIndex = 1;
			this.lblErrorMessageFormatNote.Text = "NOTE:  This Error Message Format will be applied to ALL Error Messages!";
			// 
			// ErrorMessageEditorControl
			// 
			this.Controls.Add(this.fraErrorMsg);
			this.Controls.Add(this.fraErrors);
			this.Controls.Add(this.fraErrorFormat);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ErrorMessageEditorControl";
			this.Size = new System.Drawing.Size(739, 367);
			this.fraErrorMsg.ResumeLayout(false);
			this.fraErrors.ResumeLayout(false);
			this.fraErrorFormat.ResumeLayout(false);
			this.fraErrorFormat.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
