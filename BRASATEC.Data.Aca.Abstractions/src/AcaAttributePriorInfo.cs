namespace BRASATEC.Data.Aca.Abstractions
{

    /// <summary>
    /// Represents a respondent's prior information about the relative importance 
    /// of an attribute in an Adaptive Conjoint Analysis.
    /// </summary>
    public class AcaAttributePriorInfo
    {

        /// <summary>
        /// Gets or sets the respondent's ratings of each of the attribute's levels 
        /// between 0.0 and 1.0, where 0.0 is "not appealing at all" and 
        /// 1.0 is "extremely appealing".
        /// </summary>
        /// <value>The level ratings.</value>
        public double[] LevelRatings { get; set; }


        /// <summary>
        /// Gets or sets the level the respondent says is most important 
        /// for the improvement of <see cref="Importance"/>.
        /// </summary>
        /// <value>The most important level.</value>
        public int MostImportantLevel { get; set; } = -1;

        /// <summary>
        /// Gets or sets the level the respondent says is least important 
        /// for the improvement of <see cref="Importance"/>.
        /// </summary>
        /// <value>The least important level.</value>
        public int LeastImportantLevel { get; set; } = -1;


        /// <summary>
        /// Gets or sets the respondent's stated importance of this attribute, 
        /// between 0.0 and 1.0, where 0.0 is "not important at all" and 
        /// 1.0 is "extremely important".
        /// </summary>
        /// <value>The stated importance.</value>
        public double Importance { get; set; }

    }

}
