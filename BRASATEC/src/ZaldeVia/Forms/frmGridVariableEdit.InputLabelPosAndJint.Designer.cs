namespace BRASATEC.ZaldeVia.Forms
{
	partial class frmGridVariableEdit : System.Windows.Forms.Form, AldeTix.Wcf.Interfaces.IJintControlProviderForm, AldeTix.Wcf.Interfaces.IJintControlProvider
	{
		private void InitializelblInputLabelPos()
		{
			this.lblInputLabelPos[1] = _lblInputLabelPos_1;
			this.lblInputLabelPos[0] = _lblInputLabelPos_0;
		}
		private System.Windows.Forms.Label _lblInputLabelPos_1;
		private System.Windows.Forms.Label _lblInputLabelPos_0;
		private System.Windows.Forms.Label[] lblInputLabelPos = new System.Windows.Forms.Label[2];
		#region IJintControlProviderForm Members

		System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog()
		{
			return this.ShowDialog();
		}

		System.Windows.Forms.DialogResult AldeTix.Wcf.Interfaces.IJintControlProviderForm.ShowDialog(System.Windows.Forms.IWin32Window parent)
		{
			return this.ShowDialog(parent);
		}

		#endregion
		#region IJintControlProvider Members

		string AldeTix.Wcf.Interfaces.IJintControlProvider.Name
		{
			get
			{
				return this.Name;
			}
		}

		#endregion
	}
}
