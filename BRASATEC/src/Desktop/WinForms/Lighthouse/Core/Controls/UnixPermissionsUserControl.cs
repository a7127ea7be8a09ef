/*
 * Edits one permission digit through read, write and execute check boxes worth 4, 2 and 1. Octal
 * sums the checked boxes, so read plus execute reads as 5, and setting Octal checks boxes from the
 * low three bits.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	[ExcludeFromCodeCoverage]
	public partial class UnixPermissionsUserControl : UserControl
	{
		private bool _suppressPermissionChangedEvent;

		public UnixPermissionsUserControl()
		{
			InitializeComponent();
		}

		public string Title
		{
			get
			{
				return _permissionsGroupBox.Text;
			}
			set
			{
				_permissionsGroupBox.Text = value;
			}
		}

		public int Octal
		{
			get
			{
				return (_readCheckBox.Checked ? 4 : 0) +
					   (_writeCheckBox.Checked ? 2 : 0) +
					   (_executeCheckBox.Checked ? 1 : 0);
			}
			set
			{
				try
				{
					_suppressPermissionChangedEvent = true;
					// Only bits 4, 2 and 1 are tested, so 13 (binary 1101) checks read and execute
					// and leaves write clear.
					_readCheckBox.Checked = (value & 0x0004) == 0x0004;
					_writeCheckBox.Checked = (value & 0x0002) == 0x0002;
					_executeCheckBox.Checked = (value & 0x0001) == 0x0001;
					FireCheckChanged(value);
				}
				finally
				{
					// Cleared in finally so an exception from a handler does not leave the
					// checkbox events muted.
					_suppressPermissionChangedEvent = false;
				}
			}
		}

		public delegate void PermissionsChangedHandler(int octal);
		public event PermissionsChangedHandler? PermissionsChanged;

		private void ReadCheckBox_CheckedChanged(object? a, EventArgs e)
		{
			FireCheckChanged(0x0004);
		}

		private void WriteCheckBox_CheckedChanged(object? a, EventArgs e)
		{
			// Passes the bit of the box that changed, not the new total: toggling Write raises 2
			// whether it became checked or unchecked.
			FireCheckChanged(0x0002);
		}

		private void ExecuteCheckBox_CheckedChanged(object? a, EventArgs e)
		{
			FireCheckChanged(0x0001);
		}

		private void FireCheckChanged(int octal)
		{
			if (!_suppressPermissionChangedEvent)
				PermissionsChanged?.Invoke(octal);
		}
	}
}
