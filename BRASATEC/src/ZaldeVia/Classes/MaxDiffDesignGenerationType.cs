/*
 * Enumerates two MaxDiff design generation choices with explicit values 0 and 1.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public enum MaxDiffDesignGenerationType
	{
		Pregenerated = 0,
		OnTheFly = 1
	}

}
