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
		[System.ComponentModel.Description("Best & worst tasks")]
		BestAndWorst,
		[System.ComponentModel.Description("Best tasks only")]
		BestOnly,
		[System.ComponentModel.Description("Worst tasks only")]
		WorstOnly,
		// no best-worst task type chosen (the counts and latent class settings' default)
		None
	}
}
