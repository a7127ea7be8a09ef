/*
 * Five syntax kinds, numbered 0 to 4 implicitly, so None is the default value.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public enum SyntaxLanguage
	{
		None,
		Html,
		JavaScript,
		CalvaVel,
		DataGenerator
	}
}
