/*
 * Defines option enums for building respondent data: which best/worst tasks to include, and
 * combinable flags that drop the none option or best or worst responses.
 */
namespace BRASATEC.Analysis.CBC
{
	using System;
	using BRASATEC.Data.CBC;
	using BRASATEC.Data.Conjoint;
	using BRASATEC.Data.Legacy;
	using BRASATEC.Data.Utility;

	public enum BestWorstBuildOptions
	{
        [System.ComponentModel.Description("Best & worst tasks")]
		BestAndWorst,
        [System.ComponentModel.Description("Best tasks only")]
		BestOnly,
        [System.ComponentModel.Description("Worst tasks only")]
		WorstOnly
	}
	[Flags]
    public enum BuildRespondentOptions
	{
		/// <summary>
		/// Zero means no flag is set; the other values are distinct bits, so RemoveNoneOption |
		/// RemoveWorstResponses is 3.
		/// </summary>
		Reserved = 0,
		RemoveNoneOption = 1,
		RemoveWorstResponses = 2,
		RemoveBestResponses = 4
	}
}
