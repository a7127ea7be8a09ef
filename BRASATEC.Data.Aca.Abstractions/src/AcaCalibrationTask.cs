namespace BRASATEC.Data.Aca.Abstractions
{

    /// <summary>
    /// Represents a specified calibration concept to be directly 
    /// rated by a respondent in an Adaptive Conjoint Analysis.
    /// </summary>
    public class AcaCalibrationTask
    {

        /// <summary>
        /// Gets or sets a collection containing the attributes and levels 
        /// that make up this concept.
        /// </summary>
        /// <value>The concept.</value>
        public AcaAttributeLevelPair[] Concept { get; set; }


        /// <summary>
        /// Gets or sets the respondent's recorded response (rating) for this task, 
        /// ranging from 0.0 to 1.0. 
        /// (0.0 corresponds to 0% and 1.0 to 100%.)
        /// </summary>
        /// <value>The response.</value>
        public double Response { get; set; }

    }

}
