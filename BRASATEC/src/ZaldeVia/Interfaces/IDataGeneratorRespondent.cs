/*
 * Declares a generated respondent with a number, XML data fields and string answers, and page
 * stepping through GetNextPage and InvalidatePage.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IDataGeneratorRespondent
	{
		int RespondentNumber { get; }
		List<XElement> DataFields { get; }
		IDictionary<string, string> DataAnswers { get; }
		bool GetNextPage();
		void InvalidatePage();
	}
}
