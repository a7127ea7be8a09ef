/*
 * Design methods. Zero is Undefined, the value an unassigned field of this type holds.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum AcbcDesignMethod
    {
        Undefined = 0,
        AttributeBalance = 1,
        Mixed = 2
    }
}
