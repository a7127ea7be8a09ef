// Stand-in for Infragistics.Controls.Editors: a masked input that is a plain text box; it keeps
// its mask but does not apply it, so it never raises InvalidChar.
using System;
using System.Windows.Controls;

namespace Infragistics.Controls.Editors
{
    public class InvalidCharEventArgs : EventArgs
    {
        public InvalidCharEventArgs(char character)
        {
            Character = character;
        }

        public char Character { get; }
    }

    public class XamMaskedInput : TextBox
    {
        public string Mask { get; set; }

        public string DisplayText => Text;

        public event EventHandler<InvalidCharEventArgs> InvalidChar;
    }
}
