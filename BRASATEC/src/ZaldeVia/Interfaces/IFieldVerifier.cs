/*
 * Declares a bool check on an object value, plus a DefinedValidString property.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IFieldVerifier
	{
		string DefinedValidString { get; }
		bool Verify( object value );
	}
}
