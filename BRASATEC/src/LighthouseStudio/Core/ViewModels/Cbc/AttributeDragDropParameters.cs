/*
 * Values for where an attribute label sits and responsive layout direction.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
	public enum AttributeLabelLocation
	{
		Left = 1,
		Inside = 2
	}

	public enum ResponsiveDisplayMode
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2
	}
}
