using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Application.Properties
{
    /// <summary>
    /// The project's images were not in the tree; each is a blank placeholder of the size the
    /// forms draw it at.
    /// </summary>
    internal static class Resources
    {
        internal static Icon Error => Blank(16);

        internal static Icon Warning => Blank(16);

        internal static Icon Info => Blank(16);

        internal static Icon OK => Blank(16);

        internal static Bitmap splash_530x360 => new Bitmap(530, 360);

        private static Icon Blank(int size) => Icon.FromHandle(new Bitmap(size, size).GetHicon());
    }
}
