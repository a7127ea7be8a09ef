namespace BRASATEC.Data.Aca.Abstractions
{

    /// <summary>
    /// Represents an individual survey respondent's responses in 
    /// an Adaptive Conjoint Analysis survey.
    /// </summary>
    public class AcaRespondent
    {

        /// <summary>
        /// Gets or sets an arbitrary string value that may help 
        /// identify or label this respondent.
        /// </summary>
        /// <value>The respondent's ID.</value>
        public string ID { get; set; }


        /// <summary>
        /// Gets or sets a collection of the respondent's prior 
        /// information about the attributes of the ACA. <br />
        /// This is a <b>required</b> value.
        /// </summary>
        /// <value>Attribute prior information.</value>
        public AcaAttributePriorInfo[] PriorInfo { get; set; }


        /// <summary>
        /// Gets or sets a collection of comparison tasks the respondent 
        /// was asked and was to (optionally) rate or indicate preference. <br />
        /// This is a <b>required</b> value.
        /// </summary>
        /// <value>The collection of pair tasks.</value>
        public AcaPairTask[] PairTasks { get; set; }


        /// <summary>
        /// Gets or sets a collection of calibration tasks the respondent 
        /// was asked to directly rate individually. <br />
        /// This is an optional value that may be <b>null</b> or empty.
        /// </summary>
        /// <value>The collection of calibration tasks.</value>
        public AcaCalibrationTask[] CalibrationTasks { get; set; }

    }

}
