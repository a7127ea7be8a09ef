using System;

namespace BRASATEC.Analysis.Build.Cbc.Abstractions
{
	/// <summary>
	/// How the tasks of a respondent are changed before they are coded. Flags can be combined,
	/// for example RemoveNone | RemoveWorst is 3; None (0) means no removal.
	/// </summary>
	[Flags]
	public enum CbcBuildRespondentOptions
	{
		None = 0,
		RemoveNone = 1,
		RemoveWorst = 2,
		RemoveBest = 4
	}

	/// <summary>
	/// Which responses of best-worst tasks are built into the estimation data.
	/// </summary>
	public enum CbcBestWorstBuildOptions
	{
		BestAndWorst,
		BestOnly,
		WorstOnly
	}
}
