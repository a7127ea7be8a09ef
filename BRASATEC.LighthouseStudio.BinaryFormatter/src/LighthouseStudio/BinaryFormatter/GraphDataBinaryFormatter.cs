namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     Specifies the graph data options.
    /// </summary>
    public enum GraphDataBinaryFormatter
    {
        /// <summary>
        ///     undefined
        /// </summary>
        Undefined,

        /// <summary>
        ///     normal
        /// </summary>
        Normal,

        /// <summary>
        ///     exponential
        /// </summary>
        ExponentialAverages
    }
}
