using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Core.Properties
{
    /// <summary>
    /// The project's images were not in the tree; each is a blank placeholder of the size the
    /// controls draw it at.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap plus => new Bitmap(9, 9);

        internal static Bitmap minus => new Bitmap(9, 9);

        internal static Icon Help => Icon.FromHandle(new Bitmap(16, 16).GetHicon());
    }
}
