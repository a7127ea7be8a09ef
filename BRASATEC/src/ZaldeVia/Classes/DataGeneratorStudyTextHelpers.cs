using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Provides methods for extracting and applying study texts from and to data generator settings.
	/// </summary>
	/// <remarks>
	/// Study text extraction steps:
	///     Get various settings texts as ProjectTextNodes
	///     The returned ProjectTextNodes pairs ids with values to get used by ProjectEditor
	///         Ids are unique strings that encode a path to the settings property in the form "[type number].[property name].[key name]"
	///         In this case having no need for index reference to a specific structure to determine piped texts locations - the settings has enough representation by pairing "type number" with property name
	///         Values are the string of text to edit (val both ref and orig)
	///     
	///     Only called on prompt for a data generator settings study text - all others are omitted.
	///     
	/// Study text application steps:
	///     Accept the data generator settings to have study text applied and a dictionary of string ids mapped to a tuple of 
	///         string value and string syntax language. The ids are the same used to construct project text nodes 
	///         in GetStudyTexts. The string syntax language is to be passed into SyntaxEditor->Document->CurrentLanguage
	///     Spin through various keys, check for existence of text values in data generator settings
	///     Apply/inject new study texts into data generator settings
	/// </remarks>
	public static class DataGeneratorStudyTextHelpers
	{
		//
		// Study text extraction
		//

		/// <summary>
		/// Gets all texts from data generator settings as collection of project text nodes, each with a unique ID and corresponding text value.
		/// </summary>
		/// <param name="dataGeneratorSettings">The data generator settings from which to extract texts.</param>
		/// <returns>A collection of project text nodes containing the settings texts.</returns>
		/// <remarks>
		/// IDs are structured as "[object type number].[property name].[key name]".
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(DataGeneratorSettings dataGeneratorSettings)
		{
			// The URL id takes no arguments, so it is the same for every settings instance.
			yield return new ProjectTextNode(DataGeneratorNodeIds.GetDataGeneratorUrlId(), dataGeneratorSettings.Url, false, SyntaxLanguage.None);
			// Defined values are offered only while they are in use, but SetStudyTexts applies
			// matching ids regardless of that flag.
			if (dataGeneratorSettings.UseDefinedValues)
				foreach (var kvp in dataGeneratorSettings.DefinedValues)
					yield return new ProjectTextNode(DataGeneratorNodeIds.GetDataGeneratorDefinedValueId(kvp.Key), kvp.Value, false, SyntaxLanguage.DataGenerator);
		}

		//
		// Study text injection
		//

		/// <summary>
		/// Sets study texts in data generator settings from dictionary of texts keyed by their unique IDs.
		/// </summary>
		/// <param name="dataGeneratorSettings">The data generator settings to which to apply the study texts.</param>
		/// <param name="studyTexts">The dictionary of study texts/IDs.</param>
		/// <remarks>
		/// Iteration removes texts from the dictionary as they are set into the settings. Texts remaining in the dictionary after execution are ignored.
		/// </remarks>
		public static void SetStudyTexts(DataGeneratorSettings dataGeneratorSettings, IDictionary<string, (int order, string text)> studyTexts)
		{
			// Handle regular retained text keys
			var dataGeneratorUrlTextId = DataGeneratorNodeIds.GetDataGeneratorUrlId();
			if (studyTexts.ContainsKey(dataGeneratorUrlTextId))
			{
				dataGeneratorSettings.Url = studyTexts[dataGeneratorUrlTextId].text;
				studyTexts.Remove(dataGeneratorUrlTextId);
			}
			// The keys are copied into a new list first, because assigning to the dictionary
			// during a direct enumeration of its Keys would invalidate the enumerator. Only keys
			// that already exist get updated, so no new defined value is ever added here.
			foreach (var key in new List<string>(dataGeneratorSettings.DefinedValues.Keys))
			{
				var definedTextId = DataGeneratorNodeIds.GetDataGeneratorDefinedValueId(key);
				if (studyTexts.ContainsKey(definedTextId))
				{
					dataGeneratorSettings.DefinedValues[key] = studyTexts[definedTextId].text;
					studyTexts.Remove(definedTextId);
				}
			}
		}
	}
}
