using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;

namespace BRASATEC.Analysis.Cva.Ols.Abstractions
{
	/// <summary>
	/// Represents the result of a <see cref="Core.CvaOls"/> analysis.
	/// </summary>
	public class CvaOlsResult
	{
		/// <summary>
		/// Refers to the CvaOls instance that produced this result, so utilities are read back
		/// through it.
		/// </summary>
		public IConjointUtilityProvider Utilities { get; set; }
		/// <summary>
		/// One entry per respondent skipped or left unestimated; those respondents keep whatever
		/// the utility store holds by default.
		/// </summary>
		public IEnumerable<string> Warnings { get; set; }
	}
}
