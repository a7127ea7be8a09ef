namespace BRASATEC.Analysis.Build.Cva.Abstractions
{
	/// <summary>
	/// How CVA ratings are recoded before estimation: None keeps them as given,
	/// ZeroCentered subtracts the scale midpoint, Logit takes the logit of the scale position;
	/// Rank marks responses that are ranks, which the OLS estimation does not rescale.
	/// Rank comes last, so the members before it keep their values.
	/// </summary>
	public enum CvaResponseCoding
	{
		None,
		ZeroCentered,
		Logit,
		Rank
	}
}
