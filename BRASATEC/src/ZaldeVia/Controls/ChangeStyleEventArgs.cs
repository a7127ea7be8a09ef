using System;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// Names the style folder an event of the StylePicker is about.
	/// </summary>
	public class ChangeStyleEventArgs : EventArgs
	{
		public ChangeStyleEventArgs(string strStylePath)
		{
			StylePath = strStylePath;
		}

		public string StylePath { get; }
	}
}
