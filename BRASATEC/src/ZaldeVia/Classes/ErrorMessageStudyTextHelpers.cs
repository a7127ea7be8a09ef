using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// This class provides some simple helper methods used to manage the custom text in an <see cref="ErrorMessage"/>.
	/// </summary>
	public static class ErrorMessageStudyTextHelpers
	{
		/// <summary>
		/// This method returns a collection of "node texts" associated with the require custom
		/// text in an <see cref="ErrorMessage"/>.
		/// </summary>
		/// <param name="errorMessage">
		/// An <see cref="ErrorMessage"/> that might possibly contain some form of custom text.
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		/// <remarks>
		/// This method is used to exchange custom text between BRASATEC Web objects and a clients in Lighthouse
		/// Studio using the <see cref="ProjectTextNodes"/>.
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(ErrorMessage errorMessage)
		{
			// The error message yields exactly one node, flagged as HTML; an iterator, so nothing
			// runs until the caller enumerates it.
			yield return new ProjectTextNode(ErrorMessageNodeIds.GetErrorMessageId(errorMessage), errorMessage.Message, true, SyntaxLanguage.Html);
		}
		/// <summary>
		/// This method sets the custom text associated with a specific <see cref="ErrorMessage"/>
		/// using a collection of <see cref="ProjectTextNode"/> instances.
		/// </summary>
		/// <param name="errorMessage">
		/// An <see cref="ErrorMessage"/> instance that may contain custom text.
		/// </param>
		/// <param name="studyTexts">
		/// A collection of node texts received from a client in Lighthouse Studio.
		/// </param>
		/// <remarks>
		/// This method removes the recognized node texts from <paramref name="studyTexts"/>.
		/// </remarks>
		public static void SetStudyTexts(ErrorMessage errorMessage, IDictionary<string,(int VoidFlag, string DisplayText)> studyTexts)
		{
			// The id must come from the same function used when reading, or the edited text is
			// never matched and the entry stays in the dictionary.
			string errorMessageId = ErrorMessageNodeIds.GetErrorMessageId(errorMessage);

			if (studyTexts.TryGetValue(errorMessageId, out var studyText))
			{
				errorMessage.Message = studyText.DisplayText;
				// Removing the applied entry leaves only unrecognized ids in the dictionary, so
				// callers can tell which texts no object claimed.
				studyTexts.Remove(errorMessageId);
			}
		}
	}
}
