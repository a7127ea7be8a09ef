namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Attribute type.
    /// </summary>
    public enum AcbcAttributeType
    {
        /// <summary>
        /// Undefined attribute type.
        /// </summary>
        Undefined,

        /// <summary>
        /// Undefined is the first member, so it is the default value.
        /// </summary>
        Placeholder,

        Normal,

        SummedPrice
    }
}
