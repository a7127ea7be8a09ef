using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// use .NET framework bool? to represent weak bools (e.g. Yes, No, seldom used as optional)
    /// </summary>
    [System.Obsolete("Replace with bool?")]
    public enum DefaultableYesNo
    {
        /// <summary>
        /// Starts at one, so a zeroed value matches none of the members.
        /// </summary>
        [Description("DEFAULT")] DEFAULT = 1,
        [Description("Yes")] YES = 2,
        [Description("No")] NO = 3
    };
}
