/*
 * Holds one shared grid renderer whose gray area is drawn in a mid gray, each RGB channel being
 * 255 - 84 = 171.
 */
using FarPoint.Win.Spread;

using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    internal static class FarPointInterfaceRendererSingleton
    {
        public static EnhancedInterfaceRenderer SawtoothInterfaceRenderer = new EnhancedInterfaceRenderer
        {
            GrayAreaColor = Color.FromArgb(255 - 84, 255 - 84, 255 - 84)
        };
    }
}
