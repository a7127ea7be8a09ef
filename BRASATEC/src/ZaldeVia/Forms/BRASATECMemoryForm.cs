using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Forms
{
	/// <summary>
	/// A form that remembers its position and size in the form settings under MemoryFormName:
	/// they are read when the form loads and written when it closes.
	/// </summary>
	public class BRASATECMemoryForm : Form
	{
		/// <summary>
		/// The settings section the window is stored under; the form's Name unless overridden.
		/// </summary>
		protected virtual string MemoryFormName()
		{
			return Name;
		}

		protected virtual void LoadWinProperties()
		{
			if (GlobalVariablesSingleton.FormSettings != null)
			{
				GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(MemoryFormName(), out int top, out int left, out int height, out int width, true);
				if (top != int.MinValue) Top = top;
				if (left != int.MinValue) Left = left;
				if (width != int.MinValue) Width = width;
				if (height != int.MinValue) Height = height;
			}
		}

		protected virtual void SaveWinProperties()
		{
			if (GlobalVariablesSingleton.FormSettings != null)
			{
				// A maximized or minimized window is stored with its normal bounds.
				var bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
				GlobalVariablesSingleton.FormSettingsHelper.SaveWindowSettings(MemoryFormName(), bounds.Top, bounds.Left, bounds.Height, bounds.Width);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode)
			{
				LoadWinProperties();
			}
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (!DesignMode)
			{
				SaveWinProperties();
			}
			base.OnFormClosed(e);
		}
	}
}
