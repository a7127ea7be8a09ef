/*
 * Lets the user pick an error from lstErrors, edit its message in an HTML syntax editor, and set
 * one format shared by all messages. m_lCurrentErrorIdx tracks which entry's text sits in
 * txtErrorMsg. Changing the selection writes the editor text back to that entry before loading the
 * next one. Reading ErrMsgManager saves pending edits first, and assigning it reloads the list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Controls
{
	public partial class ErrorMessageEditorControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// -1 means no entry is loaded yet, so nothing is written back.
		/// </summary>
		private int m_lCurrentErrorIdx = -1;
		private ErrorMessageManager m_oErrMsgManager = new ErrorMessageManager();

		[Browsable(false)]
		public ErrorMessageManager ErrMsgManager
		{
			get 
			{
				// Callers get the editor's unsaved text and the current format, not stale values.
				Save();
				return m_oErrMsgManager; 
			}
			set 
			{
				// Reset before InitializeControl selects row 0, so the selection handler does not
				// write the old editor text into the new manager.
				m_lCurrentErrorIdx = -1;
				m_oErrMsgManager = value; 
				InitializeControl();
			}
		}

		public bool Verify()
		{
			return true;
		}

		public ErrorMessageEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_lCurrentErrorIdx = -1;

			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && !this.DesignMode)
			{
				this.txtErrorMsg.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
			}

		}

		void InitializeControl()
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && !this.DesignMode)
			{
				if (m_oErrMsgManager != null)
				{
					this.lstErrors.Items.Clear();

					// Rows follow the manager's enumeration order, and the handlers map a row back
					// with ElementAt, so both orders must match.
					for (int i = 0; i < m_oErrMsgManager.Count; i++)
						this.lstErrors.Items.Add(m_oErrMsgManager.ElementAt(i).Value.Label);

					this.lstErrors.SetSelected(0, true);
					this.ctlFormat.FormattedText = m_oErrMsgManager.Format;
				}
			}
		}

		void Save()
		{
			if (LicenseManager.UsageMode == LicenseUsageMode.Runtime && !this.DesignMode)
			{
				if (m_lCurrentErrorIdx != -1)
					m_oErrMsgManager.ElementAt(m_lCurrentErrorIdx).Value.Message = this.txtErrorMsg.Text;

				m_oErrMsgManager.Format = ctlFormat.FormattedText;
			}
		}

		private void cmdEditText_Click(object sender, System.EventArgs e)
		{
			using (Forms.SyntaxEditorForm dlg = new Forms.SyntaxEditorForm())
			{
				dlg.EditText = this.txtErrorMsg.Text;
				// Every error message is page text, edited with the HTML toolbar.
				dlg.HtmlToolBar = true;
				dlg.Language = GlobalVariablesSingleton.HtmlLanguage;

				if(LighthouseStudio.Modules.JintMethods.ShowDialog(dlg, null) == DialogResult.OK)
				{
					// A cancelled dialog leaves the editor text unchanged.
					this.txtErrorMsg.Text = dlg.EditText;
				}
			}

		}

		private void lstErrors_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_lCurrentErrorIdx != -1)
				m_oErrMsgManager.ElementAt(m_lCurrentErrorIdx).Value.Message = this.txtErrorMsg.Text;			

			m_lCurrentErrorIdx = this.lstErrors.SelectedIndex;

			this.txtErrorMsg.Text = m_oErrMsgManager.ElementAt(m_lCurrentErrorIdx).Value.Message;
		}	

	}
}
