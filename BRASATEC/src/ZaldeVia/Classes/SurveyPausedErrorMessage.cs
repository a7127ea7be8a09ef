/*
 * Defines the survey-paused error with Id 19 and code survey_paused, and its fixed default text
 * for the base class.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class SurveyPausedErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 19;

        public override string Name { get; } = "Survey Paused";

        public override string QstCode { get; } = "survey_paused";

        public SurveyPausedErrorMessage() : base("The survey is currently being updated.  Please try again in a few seconds.")
        {
        }

        /// <summary>
        /// Copies Message; the other values are set by the class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new SurveyPausedErrorMessage()
            {
                Message = Message
            };
        }
    }
}
