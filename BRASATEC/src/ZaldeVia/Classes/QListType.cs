/*
 * Two-member enum with no explicit values, so Predefined is 0 and Constructed is 1.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public enum QListType
	{
		Predefined,
		Constructed,
	}
}
