/*
 * Builds the id of an error message from the fixed parts "Survey Settings" and "Error Messages",
 * followed by the message's own Label.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class ErrorMessageNodeIds
    {
        private const string ErrorMessagesId = "Error Messages";

        /// <summary>
        /// Reads errorMessage.Label, so a null errorMessage throws a NullReferenceException.
        /// </summary>
        public static string GetErrorMessageId(ErrorMessage errorMessage)
        {

            var ids = new List<string>
            {
                "Survey Settings",
                ErrorMessagesId,
                errorMessage.Label
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
