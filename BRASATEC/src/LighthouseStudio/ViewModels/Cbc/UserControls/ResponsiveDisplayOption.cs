/*
 * Display options for CBC user controls.
 */
namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public enum ResponsiveDisplayMode
    {
        None,
        Horizontal,
        Vertical
    }

    public enum AttributeLabelLocation
    {
        /// <summary>
        /// Starts at 1, so default(AttributeLabelLocation) is 0, which names no member.
        /// </summary>
        Left = 1,
        Inside = 2
    }
    
}
