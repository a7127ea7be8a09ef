/*
 * Response formats for CBC tasks; UNDEFINED is 0, so an unset value reads as undefined.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public enum CbcResponseType
	{
		UNDEFINED,
		DISCRETE_CHOICE,
		CONSTANT_SUM,
		BEST_WORST
	}
}
