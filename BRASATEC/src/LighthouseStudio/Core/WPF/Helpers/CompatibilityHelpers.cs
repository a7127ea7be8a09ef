/*
 * Supplies WPF font defaults: the family is built from the system default font's name, and the
 * size is a fixed constant.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace LighthouseStudio.Core.WPF.Helpers
{
	[ExcludeFromCodeCoverage]
	internal static class CompatibilityHelpers
	{
		public static FontFamily DefaultWpfFontFamily
		{
			get { return new FontFamily(System.Drawing.SystemFonts.DefaultFont.FontFamily.Name); }
		}

		public static float DefaultWpfFontSize
		{
			get { return 10.666667f; }
		}
	}
}
