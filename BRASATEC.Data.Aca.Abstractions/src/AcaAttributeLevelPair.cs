namespace BRASATEC.Data.Aca.Abstractions
{

    /// <summary>
    /// Represents a specified attribute-level pair for an ACA concept to be 
    /// rated by a respondent. This can be attached to <see cref="AcaPairTask"/>s, 
    /// <see cref="AcaCalibrationTask"/>s for an <see cref="AcaRespondent"/>.
    /// </summary>
    public class AcaAttributeLevelPair
    {

        /// <summary>
        /// Gets or sets the index of the attribute being rated.
        /// </summary>
        /// <value>The attribute index.</value>
        public int Attribute { get; set; } = -1;


        /// <summary>
        /// Gets or sets the index of the attribute level being rated.
        /// </summary>
        /// <value>The attribute level.</value>
        public int Level { get; set; } = -1;

    }

}
