namespace BRASATEC.Data.Aca.Abstractions
{

    /// <summary>
    /// Represents a specified pair-of-concepts task to be rated by a 
    /// respondent in an Adaptive Conjoint Analysis.
    /// </summary>
    public class AcaPairTask
    {

        /// <summary>
        /// Gets or sets a collection of attribute-level pairings 
        /// that make up the concept on the left.
        /// </summary>
        /// <value>The left concept.</value>
        public AcaAttributeLevelPair[] LeftConcept { get; set; }
        
        /// <summary>
        /// Gets or sets a collection of attribute-level pairings 
        /// that make up the concept on the right.
        /// </summary>
        /// <value>The right concept.</value>
        public AcaAttributeLevelPair[] RightConcept { get; set; }


        /// <summary>
        /// Gets or sets the respondent's recorded response to this task, either: <br />
        /// -1.0 for "I prefer the (left) concept on the left"<br />
        /// 0.0 for "I don't care about either concept"<br />
        /// 1.0 for "I prefer the (right) concept on the right"<br />
        /// Or <see cref="MissingResponse"/> for a respondent who didn't answer.
        /// </summary>
        /// <value>The response.</value>
        public double Response { get; set; }


        /// <summary>
        /// Represents the <see cref="Response"/> value used for when 
        /// a respondent didn't actually answer this task.
        /// </summary>
        public const double MissingResponse = double.Epsilon;

    }

}
