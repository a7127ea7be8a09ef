/*
 * Alignment values that IGridVariable uses for cell text, vertical cell text and input label
 * position.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Horizontal or vertical alignment. 
    /// </summary>
    [System.Obsolete("This is a catch all where consumers only use a subset of the options. It is recommended to refactor to more specific alignment enums instead.")]
    public enum ElementAlignment
    {
        [Description("Left")]       LEFT       = 0,
        [Description("Center")]     CENTER     = 1,
        [Description("Right")]      RIGHT      = 2,
        [Description("Top")]        TOP        = 3,
        [Description("Middle")]     MIDDLE     = 4,
        [Description("Bottom")]     BOTTOM     = 5,
        /// <summary>
        /// LEFT_RIGHT is 7, not 6. No member has value 6, so a cast from 6 yields an unnamed value.
        /// </summary>
        [Description("Left - Right")] LEFT_RIGHT = 7,
        [Description("")]           DEFAULT = 8,
    };
}
