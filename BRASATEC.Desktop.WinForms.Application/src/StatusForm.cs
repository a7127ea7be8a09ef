/*
 * Shows a single centered text message in a small borderless-caption window that serves as a
 * status display and as a minimal progress meter. Begin shows it without blocking and End hides
 * it, so the same instance can be shown again. A default message can be stored and later restored.
 * Only Begin and End of the progress members are implemented; the others throw
 * NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.WinForms.Application
{
	[ExcludeFromCodeCoverage]  // Unable to test in automated build
	public class StatusForm : System.Windows.Forms.Form, IStatus, IProgressMeter
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblMessage;
		/// <summary>
		/// Starts empty, so RestoreDefaultMessage before any SetDefaultMessage clears the label.
		/// </summary>
		private string strDefaultMessage = string.Empty;

		public StatusForm()
		{
			InitializeComponent();
		}

		#region "IStatus Members"

		///////////////////////////////////////////////////////////////////
		// Interface Methods.
		public void SetDefaultMessage(string strMsg)
		{
			strDefaultMessage = strMsg;
		}

		public void RestoreDefaultMessage()
		{
			SetMessage(strDefaultMessage);
		}

		public string GetMessage()
		{
			return lblMessage.Text;
		}

		public void SetMessage(string strMsg)
		{
			lblMessage.Text = strMsg;
		}

		public void SetMessage(string strFormat, params object[] oParams)
		{
			// Formats with string.Format before display, for example ("Loading {0} of {1}", 3, 10)
			// shows "Loading 3 of 10"; a malformed format string raises FormatException.
			SetMessage(string.Format(strFormat,oParams));
		}

		#endregion

		#region "IProgressMeter Members"

		public void Begin()
		{
			// Show is modeless, so the caller keeps running while the message is displayed.
			Show();
		}

		public void End()
		{
			// Hiding rather than closing keeps the form and its label alive for the next Begin.
			Hide();
		}

		public void EnableVisualProgress(bool bEnable)
		{
			throw new NotSupportedException();
		}

		public bool EnableCancel(bool bEnable)
		{
			throw new NotSupportedException();
		}

		public void SetParameters(int iMin, int iMax, int iIncrement)
		{
			throw new NotSupportedException();
		}

		public void SetPosition(int iPosition, string strMsg)
		{
			throw new NotSupportedException();
		}

		public void IncrementPosition(string strMsg)
		{
			throw new NotSupportedException();
		}

		public bool CheckForCancel()
		{
			throw new NotSupportedException();
		}
		#endregion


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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMessage.Location = new System.Drawing.Point(0, 0);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Padding = new System.Windows.Forms.Padding(80, 37, 80, 37);
            this.lblMessage.Size = new System.Drawing.Size(4392, 561);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message goes here";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // StatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(4392, 561);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.Name = "StatusForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Status";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
