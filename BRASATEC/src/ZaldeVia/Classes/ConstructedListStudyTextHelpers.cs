using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Provides methods for extracting and applying study texts from constructed lists.
	/// </summary>
	/// <remarks>
	/// Study text extraction steps:
	///     Get the sole constructed list texts as ProjectTextNodes
	///     The returned ProjectTextNodes pairs ids with values to get used by ProjectEditor
	///         Ids are unique strings that encode a path to the constructed list in the form "[type number].[index]...[propertyPath]"
	///             See ListNodeIds class for id construction methodology
	///         Values are the string of text to edit (val both ref and orig)
	///     
	/// Study text application (might better be called template injection) steps:
	///     Accept the constructed list to have study text applied and a dictionary of string ids mapped to a tuple of 
	///         string value and string syntax language. The ids are the same used to construct project text nodes 
	///         in GetStudyTexts. The string syntax language is to be passed into SyntaxEditor->Document->CurrentLanguage
	///     Spin through including sole key, check for existence of text values in constructed list
	///     Apply/inject new study texts into constructed list
	/// </remarks>
	public static class ConstructedListStudyTextHelpers
	{
		//
		// Study text extraction
		//

		/// <summary>
		/// Gets constructed list script as collection of project text node, each with a unique ID and corresponding text value.
		/// </summary>
		/// <param name="constructedList">The constructed list from which to extract texts.</param>
		/// <returns>A collection of project text nodes containing the constructed list texts.</returns>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(ConstructedList constructedList)
		{
			// A constructed list yields exactly one node, its script, edited as Calvavel
			// and passing false as the third argument.
			yield return new ProjectTextNode(ListNodeIds.GetListInstructionsId(constructedList), constructedList.Script, false, SyntaxLanguage.CalvaVel);
		}

		//
		// Study text injection
		//

		/// <summary>
		/// Sets study texts in constructed list from dictionary of texts keyed by their unique IDs.
		/// </summary>
		/// <param name="constructedList">The constructed list to which to apply the study texts.</param>
		/// <param name="studyTexts">The dictionary of study texts/IDs.</param>
		/// <remarks>
		/// Iteration removes texts from the dictionary as they are set into the constructed list. Texts remaining in the dictionary after execution are ignored.
		/// </remarks>
		public static void SetStudyTexts(ConstructedList constructedList, IDictionary<string, (int order, string text)> studyTexts)
		{
			// The single id is removed once applied, so any other keys in the dictionary are left
			// for other helpers to handle.
			var instructionsId = ListNodeIds.GetListInstructionsId(constructedList);
			if (studyTexts.ContainsKey(instructionsId))
			{
				constructedList.Script = studyTexts[instructionsId].text;
				studyTexts.Remove(instructionsId);
			}
		}
	}
}
