namespace BRASATEC.Analysis.Build.Cva.Abstractions
{
	/// <summary>
	/// How CVA ratings are recoded before estimation: None keeps them as given (ranks too),
	/// ZeroCentered subtracts the scale midpoint, Logit takes the logit of the scale position.
	/// </summary>
	public enum CvaResponseCoding
	{
		None,
		ZeroCentered,
		Logit
	}
}
