namespace BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions
{
    /// <summary>
    /// Results of interaction search (one of potential interactions)
    /// </summary>
    public class AcbcInteractionSearchChart
    {
        /// <summary>
        /// Name of the primary attribute
        /// </summary>
        public string Attribute1 { get; set; }
        /// <summary>
        /// Levels of the primary attribute
        /// </summary>
        public string[] Levels1 { get; set; }
        /// <summary>
        /// Name of the secondary (moderating) attribute
        /// </summary>
        public string Attribute2 { get; set; }
        /// <summary>
        /// Levels of the secondary attribute
        /// </summary>
        public string[] Levels2 { get; set; }
        /// <summary>
        /// P-value of the potential interaction
        /// </summary>
        public double PValue { get; set; }
        /// <summary>
        /// multidimensional array of main effects of the primary attribute
        /// </summary>
        public double[,] Effects { get; set; }
    }
}
